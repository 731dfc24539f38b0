using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;

namespace quadaNix.GFigure.Controls
{
    /// <summary>
    /// The gain panel's text box. Like SliderExt, it edits the Value of the NotifyValue&lt;float&gt;
    /// that the view model makes the DataContext of the context menu holding the panel; Enter commits the text.
    /// </summary>
    public class TextBoxExt : TextBox
    {
        public TextBoxExt()
        {
            Loaded += (s, e) => GainPanel.Bind(this, TextProperty);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Key == Key.Enter)
            {
                GetBindingExpression(TextProperty)?.UpdateSource();
            }
        }
    }

    /// <summary>The gain panel's slider, over gains from -72 to +12 dB.</summary>
    public class SliderExt : Slider
    {
        public SliderExt()
        {
            Minimum = -72;
            Maximum = 12;
            Loaded += (s, e) => GainPanel.Bind(this, RangeBase.ValueProperty);
        }
    }

    internal static class GainPanel
    {
        /// <summary>Binds the property to the Value of the DataContext of the context menu that holds the control.</summary>
        public static void Bind(FrameworkElement control, DependencyProperty property)
        {
            for (FrameworkElement parent = control.Parent as FrameworkElement; parent != null; parent = parent.Parent as FrameworkElement)
            {
                if (parent is ContextMenu)
                {
                    control.SetBinding(property, new Binding("DataContext.Value") { Source = parent, Mode = BindingMode.TwoWay });
                    return;
                }
            }
        }
    }
}
