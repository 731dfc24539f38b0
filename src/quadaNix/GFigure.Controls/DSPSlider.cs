/*
 * An abstract fader tied to one module value: BindData passes its indexes to DSPBinding.Bind,
 * which binds Value two-way to a gain, so moving it sets the module's value.
 */
using System.Windows.Controls;
using quadaNix.GFigure.Models;

namespace quadaNix.GFigure.Controls
{
    /// <summary>A fader of a gain of a DSP module, in dB.</summary>
    public abstract class DSPSlider : Slider, IUserBase, IDSPUserBase
    {
        protected DSPSlider()
        {
            // Moves are limited to the gain range, -72 to +12 dB.
            Minimum = DSPBinding.MIN_GAIN;
            Maximum = DSPBinding.MAX_GAIN;
        }

        public double Pt_X { get; set; }
        public double Pt_Y { get; set; }
        public int ZIndex { get; set; }

        public string IPAddr { get; set; }
        public string ModuelID { get; set; }
        public Enum_DSPModuleType DSPModuleType { get; set; }
        public int InIndex { get; set; } = -1;
        /// <summary>
        /// -1 means no output; a mixer gain needs both indexes.
        /// </summary>
        public int OutIndex { get; set; } = -1;

        public virtual void BindData(BaseParam param)
        {
            DSPBinding.Bind(this, param, InIndex, OutIndex);
        }
    }
}
