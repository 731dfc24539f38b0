/*
 * A templated lamp: IsOn, false by default, drives its look, while IPAddr names the device it
 * follows and Pt_X, Pt_Y and ZIndex place it on a page.
 */
using System.Windows;
using System.Windows.Controls;

namespace quadaNix.GFigure.Controls
{
    /// <summary>Lit while the device at IPAddr is connected.</summary>
    public class StatusLED : Control, IUserBase
    {
        public static readonly DependencyProperty IsOnProperty = DependencyProperty.Register(nameof(IsOn), typeof(bool), typeof(StatusLED));

        static StatusLED()
        {
            // Without this, the control would use Control's default style instead of the one keyed
            // by StatusLED.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(StatusLED), new FrameworkPropertyMetadata(typeof(StatusLED)));
        }

        public bool IsOn
        {
            get { return (bool)GetValue(IsOnProperty); }
            set { SetValue(IsOnProperty, value); }
        }

        public string IPAddr { get; set; }

        public double Pt_X { get; set; }
        public double Pt_Y { get; set; }
        public int ZIndex { get; set; }
    }
}
