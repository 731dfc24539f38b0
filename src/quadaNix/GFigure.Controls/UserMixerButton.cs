using System.Windows.Data;
using quadaNix.GFigure.Models;

namespace quadaNix.GFigure.Controls
{
    /// <summary>A mixer's crosspoint switch; its DataContext is the crosspoint's NotifyValue&lt;bool&gt;.</summary>
    public class UserMixerButton : DSPToggleButton
    {
        /// <summary>Turning this crosspoint on turns off the others of its output.</summary>
        public bool RowInterlock { get; set; }

        public override void BindData(BaseParam param)
        {
            base.BindData(param);
            DataContext = BindingOperations.GetBinding(this, IsCheckedProperty).Source;
        }
    }
}
