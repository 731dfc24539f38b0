using System.Windows.Controls;
using System.Windows.Media;

namespace quadaNix.GFigure
{
    /// <summary>The canvas of a page, holding its controls.</summary>
    public class DrawingControl : Canvas
    {
        private Enum_ScreenScale screenScale;

        public double DisplayPageWidth { get => Width; set => Width = value; }

        public double DisplayPageHeight { get => Height; set => Height = value; }

        public Brush Bkground { get => Background; set => Background = value; }

        /// <summary>How the page fills the box around it (a DrawingHost's).</summary>
        public Enum_ScreenScale ScreenScale
        {
            get => screenScale;
            set
            {
                screenScale = value;
                if (Parent is Viewbox box)
                {
                    box.Stretch = (Stretch)value;
                }
            }
        }

        public Drawing Drawing { get; private set; }

        /// <summary>Starts a new drawing on the page; clear also removes its controls.</summary>
        public void InitDrawing(bool clear)
        {
            if (clear)
            {
                Children.Clear();
            }
            Drawing = new Drawing();
        }
    }

    /// <summary>How a page is scaled to the screen; the numbers are those of System.Windows.Media.Stretch.</summary>
    public enum Enum_ScreenScale
    {
        NONE,
        FILL,
        UNIFORM
    }
}
