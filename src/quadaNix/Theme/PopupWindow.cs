using System.Windows;
using System.Windows.Controls;

namespace quadaNix.Theme
{
    /// <summary>A small window that shows a message and waits for the user.</summary>
    public class PopupWindow : QuadaNixWindow
    {
        public PopupWindow()
        {
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
        }

        /// <summary>Shows the message, titled by its type, with the buttons of the style, until one is pressed.</summary>
        public void ShowMessage(string message, EnumButtonStyle buttonStyle, EnumWndMessageType messageType)
        {
            Title = messageType.ToString();
            Button ok = new Button { Content = buttonStyle.ToString(), IsDefault = true, Width = 80, Margin = new Thickness(5), HorizontalAlignment = HorizontalAlignment.Right };
            ok.Click += (s, e) => DialogResult = true;
            Content = new StackPanel
            {
                Margin = new Thickness(10),
                Children = { new TextBlock { Text = message, Margin = new Thickness(5) }, ok }
            };
            ShowDialog();
        }
    }

    public enum EnumButtonStyle
    {
        OK
    }

    public enum EnumWndMessageType
    {
        ERROR
    }
}
