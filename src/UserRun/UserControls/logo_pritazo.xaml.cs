/*
 * Code-behind for a user control that only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;


namespace UserRun.UserControls
{
	/// <summary>
	/// logo_pritazo.xaml 的交互逻辑
	/// </summary>
	public partial class logo_pritazo : UserControl
	{
		public logo_pritazo()
		{
            InitializeComponent();
		}
	}
}
