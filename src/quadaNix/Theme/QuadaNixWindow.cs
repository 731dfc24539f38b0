using System.Windows;

namespace quadaNix.Theme
{
    /// <summary>The windows of the theme.</summary>
    public class QuadaNixWindow : Window
    {
        public static readonly DependencyProperty ShowMaxRestoreButtonProperty = DependencyProperty.Register(nameof(ShowMaxRestoreButton),
            typeof(bool), typeof(QuadaNixWindow), new PropertyMetadata(true));

        /// <summary>Whether the window offers its maximize and restore button; full screen turns it off.</summary>
        public bool ShowMaxRestoreButton
        {
            get { return (bool)GetValue(ShowMaxRestoreButtonProperty); }
            set { SetValue(ShowMaxRestoreButtonProperty, value); }
        }
    }
}
