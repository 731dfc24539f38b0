/*
 * Dialog that asks for a mixer's input and output counts, a module id and a device IP address, and
 * returns them through public fields once OK succeeds. A count above Constants.DEFAULT_MIXER or
 * invalid IP text shows an error popup and keeps the dialog open. Cancel sets DialogResult to
 * false.
 */
namespace quadaNix.UI.Dialogs {
    using System;
    using System.Windows;
    using System.Windows.Markup;
    using System.Windows.Controls;
    
    
    /// <summary>
    /// wnd_setMixer
    /// </summary>
    public partial class wnd_setMixer : quadaNix.Theme.QuadaNixWindow {
        
        public int ReInputNum;
        
        public int ReOutputNum;
        
        public string ReModuleID;
        
        public int LineMargin_X;
        
        public int LintMargin_Y;
        
        public System.Net.IPAddress IPAddr;
        
        public wnd_setMixer(quadaNix.GFigure.Drawing drawing) {
            // These defaults stay in the fields if the dialog is cancelled: 8 inputs, 8 outputs,
            // an empty module id and margins of 1.
            this.ReInputNum = 8;
            this.ReOutputNum = 8;
            this.ReModuleID = string.Empty;
            this.LineMargin_X = 1;
            this.LintMargin_Y = 1;
            // The starting address is the text returned by Strings.JsonKeyLookup.Qt3DdKYG62(0),
            // parsed as an IP address.
            this.IPAddr = System.Net.IPAddress.Parse(Strings.JsonKeyLookup.Qt3DdKYG62(0));
            this.InitializeComponent();
        }
        
        private void btn_ok_Click(object sender, System.Windows.RoutedEventArgs e) {
            try {
                // Each field is trimmed and then parsed, so " 12 " gives 12. Non-numeric text
                // throws at int.Parse and the exception is caught below, which leaves the dialog
                // open with no message. A field assigned before the failing parse keeps its new
                // value, and later fields keep their old ones.
                this.ReInputNum = int.Parse(this.cbox_input.Text.Trim());
                this.ReOutputNum = int.Parse(this.cbox_output.Text.Trim());
                this.ReModuleID = this.tBox_moduleId.Text.Trim();
                // Either count alone over the limit causes rejection. The count check runs before
                // the IP check, so the IP is not examined while a count is out of range.
                if (this.ReOutputNum > quadaNix.Common.Constants.DEFAULT_MIXER || this.ReInputNum > quadaNix.Common.Constants.DEFAULT_MIXER) {
                    quadaNix.Theme.PopupWindow wnd = new quadaNix.Theme.PopupWindow();
                    wnd.Owner = this;
                    string tip = this.TryFindResource(Strings.JsonKeyLookup.Qt3DdKYG62(22)).ToString();
                    wnd.ShowMessage(tip, quadaNix.Theme.EnumButtonStyle.OK, quadaNix.Theme.EnumWndMessageType.ERROR);
                    return;
                }
                if (quadaNix.Common.Lib.IsValidIP(this.tBox_ip.Text.Trim())) {
                    this.IPAddr = System.Net.IPAddress.Parse(this.tBox_ip.Text.Trim());
                    // Setting DialogResult to true closes a dialog opened with ShowDialog and
                    // makes that call return true.
                    this.DialogResult = true;
                }
                else {
                    quadaNix.Theme.PopupWindow wnd = new quadaNix.Theme.PopupWindow();
                    wnd.Owner = this;
                    string tip = this.TryFindResource(Strings.JsonKeyLookup.Qt3DdKYG62(86)).ToString();
                    wnd.ShowMessage(tip, quadaNix.Theme.EnumButtonStyle.OK, quadaNix.Theme.EnumWndMessageType.ERROR);
                }
            }
            catch (Exception) {
            }
        }
        
        private void btn_cancel_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.DialogResult = false;
        }
    }
}
