/*
 * An abstract switch tied to one module value: BindData has DSPBinding.Bind bind IsChecked two-way
 * to a mute or, with both indexes, a mixer crosspoint.
 */
using System.Windows.Controls.Primitives;
using quadaNix.GFigure.Models;

namespace quadaNix.GFigure.Controls
{
    /// <summary>A switch of a DSP module: a crosspoint, or a mute.</summary>
    public abstract class DSPToggleButton : ToggleButton, IUserBase, IDSPUserBase
    {
        public double Pt_X { get; set; }
        public double Pt_Y { get; set; }
        public int ZIndex { get; set; }

        public string IPAddr { get; set; }
        public string ModuelID { get; set; }
        public Enum_DSPModuleType DSPModuleType { get; set; }
        public int InIndex { get; set; } = -1;
        /// <summary>
        /// -1 means none; in a mixer, one index picks that input's or output's mute.
        /// </summary>
        public int OutIndex { get; set; } = -1;

        public virtual void BindData(BaseParam param)
        {
            DSPBinding.Bind(this, param, InIndex, OutIndex);
        }
    }
}
