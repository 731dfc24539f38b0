using System.Windows.Controls;

namespace quadaNix.GFigure.Controls
{
    /// <summary>A text on a page; the run-time panel makes it read-only.</summary>
    public class UserEditLabel : TextBox, IUserBase
    {
        public double Pt_X { get; set; }
        public double Pt_Y { get; set; }
        public int ZIndex { get; set; }
    }
}
