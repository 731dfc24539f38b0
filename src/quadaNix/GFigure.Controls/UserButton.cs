/*
 * A plain button and a check box, each carrying the position and stacking order IUserBase asks of
 * any control on a page.
 */
using System.Windows.Controls;

namespace quadaNix.GFigure.Controls
{
    public class UserButton : Button, IUserBase
    {
        public double Pt_X { get; set; }
        public double Pt_Y { get; set; }
        public int ZIndex { get; set; }
    }

    public class UserCheckButton : CheckBox, IUserBase
    {
        public double Pt_X { get; set; }
        public double Pt_Y { get; set; }
        public int ZIndex { get; set; }
    }
}
