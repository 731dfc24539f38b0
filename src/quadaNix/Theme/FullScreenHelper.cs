using System.Windows;

namespace quadaNix.Theme
{
    public static class FullScreenHelper
    {
        /// <summary>The window, without its frame, covers the whole screen.</summary>
        public static void StartFullScreen(Window window)
        {
            window.WindowStyle = WindowStyle.None;
            // Maximizing again after the frame is gone makes the window cover the task bar too.
            window.WindowState = WindowState.Normal;
            window.WindowState = WindowState.Maximized;
        }

        public static void EndFullScreen(Window window)
        {
            window.WindowStyle = WindowStyle.SingleBorderWindow;
            window.WindowState = WindowState.Normal;
        }
    }
}
