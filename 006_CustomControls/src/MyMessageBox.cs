using System.Windows.Forms;

namespace CustomControls
{
    /// <summary>
    /// The public entry to the library's message box: shows a FrmMessageBox modally and returns
    /// the button pressed.
    /// </summary>
    public static class MyMessageBox
    {
        /// <summary>
        /// Shows text under caption with the icon and buttons given, centred on owner when it is
        /// visible, and returns the button pressed (Cancel for the close button).
        /// </summary>
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MyMessageBoxIcon icon)
        {
            using (FrmMessageBox box = new FrmMessageBox())
            {
                // SetShow takes the caption first.
                box.SetShow(caption, text, icon, buttons, MessageBoxDefaultButton.Button1);
                return box.ShowDialog(owner);
            }
        }
    }
}
