using System;
using System.Windows.Controls;
using System.Windows.Media;

namespace quadaNix.GFigure.Models
{
    /// <summary>A page as a document shows it: its DrawingControl in a box that scales it.</summary>
    public class DrawingHost : ContentControl, IDisposable
    {
        public DrawingHost(Enum_ComponentType componentType, string id)
        {
            ID = id;
            DrawingControl = new DrawingControl();
            Content = new Viewbox { Stretch = Stretch.None, Child = DrawingControl };
        }

        public string ID { get; }

        public DrawingControl DrawingControl { get; }

        public void Dispose()
        {
            DrawingControl.Children.Clear();
        }
    }
}
