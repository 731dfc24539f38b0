using System.Windows.Controls;

namespace quadaNix.GFigure.Controls
{
    /// <summary>
    /// Checked, it shows the inputs (or outputs) StartIndex to EndIndex of a mixer on the page's
    /// crosspoints, mutes and labels.
    /// </summary>
    public class RoutePageButton : RadioButton, IUserBase
    {
        public string ModuelID { get; set; }
        public Enum_InputType InputType { get; set; }
        public int StartIndex { get; set; }
        public int EndIndex { get; set; }

        public double Pt_X { get; set; }
        public double Pt_Y { get; set; }
        public int ZIndex { get; set; }
    }
}
