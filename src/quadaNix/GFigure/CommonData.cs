using System.Windows;

namespace quadaNix.GFigure
{
    public static class CommonData
    {
        /// <summary>The designer's shared color picker window; the run-time panel only hides and closes it.</summary>
        public static Window WndColorPicker { get; private set; }

        public static void Init()
        {
            WndColorPicker = new Window { WindowStyle = WindowStyle.ToolWindow, ShowInTaskbar = false };
        }
    }
}
