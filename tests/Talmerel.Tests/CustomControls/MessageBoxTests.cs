/*
 * Shows MyMessageBox modally with Yes, No and Cancel. A Windows Forms timer, ticking inside the
 * box's message loop, finds the box by form name, notes its visible buttons and presses No.
 */
using System.Linq;
using System.Windows.Forms;
using CustomControls;
using Xunit;

namespace Talmerel.Tests.CustomControls
{
    public class MessageBoxTests
    {
        [Fact]
        public void ShowReturnsThePressedButtonOfTheButtonsAsked()
        {
            using (Form owner = Ui.Show())
            using (Timer timer = new Timer())
            {
                string[] shown = null;
                timer.Interval = 100;
                timer.Tick += delegate
                {
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Name == "FrmMessageBox");
                    if (box == null) return;
                    // Stopped first so that no later tick acts on the box again.
                    timer.Stop();
                    // Names are sorted so the assert does not depend on control order.
                    shown = box.Controls.Cast<Control>().Where(c => c is Button && c.Visible).Select(c => c.Name).OrderBy(n => n).ToArray();
                    ((Button)box.Controls["btNo"]).PerformClick();
                };
                timer.Start();

                DialogResult result = MyMessageBox.Show(owner, "Delete the file?", "Confirm", MessageBoxButtons.YesNoCancel, MyMessageBoxIcon.Exclamation);

                Assert.Equal(DialogResult.No, result);
                Assert.Equal(new[] { "btCancel", "btNo", "btYes" }, shown);
            }
        }
    }
}
