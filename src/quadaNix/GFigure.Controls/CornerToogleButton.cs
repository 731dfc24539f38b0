using System.Windows;

namespace quadaNix.GFigure.Controls
{
    /// <summary>A DSP switch that shows a text, such as a crosspoint's gain.</summary>
    public class CornerToogleButton : DSPToggleButton
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(nameof(Text), typeof(string),
            typeof(CornerToogleButton), new PropertyMetadata(null, (d, e) => ((CornerToogleButton)d).Content = e.NewValue));

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
    }
}
