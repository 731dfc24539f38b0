using System.Windows;

namespace quadaNix.GFigure.Controls
{
    /// <summary>A mixer's crosspoint (both indexes) or an input's or output's mute (one index).</summary>
    public class EditCornerToggleButton : CornerToogleButton
    {
        /// <summary>True while the crosspoint's menu or gain panel is open on it: it is then outlined.</summary>
        public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register(nameof(IsActive), typeof(bool),
            typeof(EditCornerToggleButton), new PropertyMetadata(false, (d, e) =>
            {
                EditCornerToggleButton button = (EditCornerToggleButton)d;
                if ((bool)e.NewValue)
                {
                    button.BorderBrush = SystemColors.HighlightBrush;
                }
                else
                {
                    button.ClearValue(BorderBrushProperty);
                }
            }));

        public bool IsActive
        {
            get { return (bool)GetValue(IsActiveProperty); }
            set { SetValue(IsActiveProperty, value); }
        }
    }
}
