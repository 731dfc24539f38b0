using System.Windows;
using quadaNix.GFigure.Models;

namespace quadaNix.GFigure.Controls
{
    /// <summary>The level meter of a module: one bar for each level it receives, on a -98..0 dB scale.</summary>
    public class Meter : DSPProgressBar, IMeterReciver
    {
        public static readonly DependencyProperty LevelsProperty = DependencyProperty.Register(nameof(Levels), typeof(float[]), typeof(Meter));

        static Meter()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Meter), new FrameworkPropertyMetadata(typeof(Meter)));
        }

        public float[] Levels
        {
            get { return (float[])GetValue(LevelsProperty); }
            set { SetValue(LevelsProperty, value); }
        }

        /// <summary>A meter shows what the device measures, not a value the panel sets.</summary>
        public override void BindData(BaseParam param)
        {
        }

        public void ReceiveMeter(float[] levels)
        {
            Levels = levels;
        }
    }
}
