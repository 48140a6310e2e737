/*
 * Checks ImageButton click handling, ControlUtility.WindowFromPoint and NewTable's cancellable
 * delete on forms shown by Ui, which moves the real pointer and then feeds a mouse down and up to
 * the button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CustomControls;
using Xunit;

namespace Talmerel.Tests.CustomControls
{
    public class ImageButtonTests
    {
        [Fact]
        public void ClickIsRaisedOnlyWhenReleasedWithThePointerOverTheButton()
        {
            ImageButton button = new ImageButton();
            button.SetBounds(20, 20, 80, 30);
            Label elsewhere = new Label();
            // The label sits well clear of the button, so a pointer over it is outside the button.
            elsewhere.SetBounds(200, 20, 80, 30);
            using (Form form = Ui.Show(button, elsewhere))
            {
                int clicks = 0;
                button.Click += delegate { clicks++; };

                Ui.Click(button, button);
                Assert.Equal(1, clicks);

                // The press and release reach the button but the pointer is over the label, so no
                // click is counted.
                Ui.Click(button, elsewhere);
                Assert.Equal(1, clicks);
            }
        }

        [Fact]
        public void WindowFromPointFindsTheDeepestWindowUnderThePoint()
        {
            Panel outer = new Panel();
            outer.SetBounds(10, 10, 200, 150);
            Button inner = new Button();
            inner.SetBounds(20, 20, 60, 30);
            outer.Controls.Add(inner);
            using (Form form = Ui.Show(outer))
            {
                Point overInner = inner.PointToScreen(new Point(5, 5));
                // (150, 100) in outer lies outside inner's 20..80 by 20..50, so outer's own handle
                // is expected there.
                Point overOuter = outer.PointToScreen(new Point(150, 100));
                Assert.Equal(inner.Handle, ControlUtility.WindowFromPoint(overInner.X, overInner.Y));
                Assert.Equal(outer.Handle, ControlUtility.WindowFromPoint(overOuter.X, overOuter.Y));
            }
        }

        [Fact]
        public void NewTableDeletesItselfUnlessTheListenerCancels()
        {
            NewTable table = new NewTable();
            table.SetBounds(10, 10, 280, 30);
            using (Form form = Ui.Show(table))
            {
                // The delete button is reached through NewTable's inner controls by their names.
                ImageButton delete = (ImageButton)table.Controls["panel1"].Controls["ibtDelete"];
                bool cancel = true;
                int asked = 0;
                table.TableDelete += delegate (object sender, TableDeleteEventArgs e) { asked++; e.Cancel = cancel; };

                Ui.Click(delete, delete);
                Assert.Equal(1, asked);
                // The cancelled request leaves the table alive; the second request, not cancelled,
                // disposes it.
                Assert.False(table.IsDisposed);

                cancel = false;
                Ui.Click(delete, delete);
                Assert.Equal(2, asked);
                Assert.True(table.IsDisposed);
            }
        }
    }
}
