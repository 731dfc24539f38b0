using quadaNix.GFigure.Models;

namespace quadaNix.GFigure.Controls
{
    /// <summary>A level meter of a module: it shows the level of its channel (OutIndex, else InIndex, else 0).</summary>
    public class Meter : DSPProgressBar, IMeterReciver
    {
        public Meter()
        {
            Minimum = -98;
            Maximum = 0;
            Value = Minimum;
        }

        /// <summary>A meter shows what the device measures, not a value the panel sets.</summary>
        public override void BindData(BaseParam param)
        {
        }

        public void ReceiveMeter(float[] levels)
        {
            int channel = OutIndex >= 0 ? OutIndex : InIndex >= 0 ? InIndex : 0;
            if (channel < levels.Length)
            {
                Value = levels[channel];
            }
        }
    }
}
