using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CustomControls;

namespace Talmerel.Tests.CustomControls
{
    /// <summary>
    /// Shows forms under Xvfb and presses ImageButtons the way the X server would deliver it.
    /// </summary>
    internal static class Ui
    {
        /// <summary>Lets the X server map windows and deliver pending events.</summary>
        public static void Pump()
        {
            for (int i = 0; i < 20; i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Puts the pointer on the middle of pointerOver, then presses and releases the button
        /// there, as the X server delivers a click (no enter or leave while the button is held).
        /// </summary>
        public static void Click(ImageButton button, Control pointerOver)
        {
            Cursor.Position = pointerOver.PointToScreen(new Point(pointerOver.Width / 2, pointerOver.Height / 2));
            Pump();
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, 2, 2, 0);
            Invoke(button, "OnMouseDown", e);
            Invoke(button, "OnMouseUp", e);
        }

        private static void Invoke(Control control, string method, MouseEventArgs e)
        {
            typeof(ImageButton).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
        }

        public static Form Show(params Control[] controls)
        {
            Form form = new Form();
            form.StartPosition = FormStartPosition.Manual;
            form.SetBounds(50, 50, 500, 400);
            form.Controls.AddRange(controls);
            form.Show();
            Pump();
            return form;
        }
    }
}
