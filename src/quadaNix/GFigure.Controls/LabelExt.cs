using System.Windows.Controls;

namespace quadaNix.GFigure.Controls
{
    /// <summary>The name of a mixer's input or output on a page.</summary>
    public class LabelExt : Label, IUserBase
    {
        public string ModuelID { get; set; }
        public int InIndex { get; set; } = -1;
        public int OutIndex { get; set; } = -1;

        public string Text
        {
            get { return Content as string; }
            set { Content = value; }
        }

        public double Pt_X { get; set; }
        public double Pt_Y { get; set; }
        public int ZIndex { get; set; }
    }
}
