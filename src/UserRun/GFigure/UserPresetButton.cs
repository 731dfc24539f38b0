/*
 * Extends the preset button so that clicking the template's recall button asks CmdManager to
 * recall the preset named by Title on the device whose address is in IPAddr.
 */
using System.Net;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using quadaNix.GFigure;
using quadaNix.GFigure.Controls;
using quadaNix.Protocol;

namespace UserRun.GFigure
{
	public class UserPresetButton : quadaNix.GFigure.Controls.UserPresetButton
	{
		#region 构造器

		public UserPresetButton() : base()
		{
		}

		public UserPresetButton(quadaNix.GFigure.Drawing drawing) : base(drawing)
		{
		}
		#endregion

		#region 方法

		private System.Windows.Controls.Button btnrecall;
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			btnrecall = this.GetTemplateChild("btnRecall") as Button;
			btnrecall.Click += new RoutedEventHandler(btnrecallClick);
		}

		private void btnrecallClick(object sender,RoutedEventArgs e)
		{
		    IPAddress ip = IPAddress.None;
		// If IPAddr does not parse as an IP address, the click does nothing and no recall command
		// is sent.
		if (  IPAddress.TryParse(IPAddr,out ip))
{
			CmdManager.RecallPreset(ip,this.Title);
}
		}

		#endregion
	}
}
