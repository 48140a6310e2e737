/*
 * Tests for painting of the custom Panel, for the colour dialog FrmChangeColor as SpectrumGraph
 * uses it, for resource loading of several graph controls, and for Escape handling in
 * CustomTrackBar. Controls are either painted off-screen with Paint or shown on a form through
 * Ui.Show, where Ui.Pump lets the message loop run. Private handlers are reached by reflection.
 * The dialog tests set FrmChangeColor's static default colours and texts first, and these stay in
 * force for dialogs opened afterwards.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using CustomControls;
using CustomControls.Graph;
using CustomControls.Graph.Forms;
using Xunit;

namespace Talmerel.Tests.CustomControls
{
    public class PanelAndDialogTests
    {
        /// <summary>
        /// Renders the control through DrawToBitmap into a new bitmap of its size, without showing
        /// it; the caller disposes the bitmap.
        /// </summary>
        private static Bitmap Paint(Control control)
        {
            Bitmap bitmap = new Bitmap(control.Width, control.Height);
            control.DrawToBitmap(bitmap, new Rectangle(0, 0, control.Width, control.Height));
            return bitmap;
        }

        [Fact]
        public void PanelFillsWithBackColorOrTheGradientAndDrawsItsOwnBorder()
        {
            // global:: is needed here because, inside the namespace Talmerel.Tests.CustomControls,
            // a bare CustomControls resolves to that test namespace and not to the library.
            using (global::CustomControls.Base.Panel panel = new global::CustomControls.Base.Panel())
            {
                panel.SetBounds(0, 0, 100, 100);
                panel.BackColor = Color.White;
                panel.BackColor2 = Color.Black;
                using (Bitmap plain = Paint(panel))
                {
                    // With MultiBackColor still off, only BackColor fills the panel, so a pixel
                    // near the bottom stays white although BackColor2 is black.
                    Assert.Equal(Color.White.ToArgb(), plain.GetPixel(50, 95).ToArgb());
                }

                panel.MultiBackColor = true;
                // A vertical gradient runs from BackColor at the top to BackColor2 at the bottom,
                // so the red channel is high near the top and low near the bottom.
                panel.MultiColorMode = LinearGradientMode.Vertical;
                panel.UserDefinedBorder = true;
                panel.BorderColor = Color.Red;
                panel.BorderWidth = 2;
                using (Bitmap gradient = Paint(panel))
                {
                    Assert.True(gradient.GetPixel(50, 5).R > 200);
                    Assert.True(gradient.GetPixel(50, 94).R < 50);
                    // With a border 2 pixels wide, column 1 lies inside the border and must be
                    // exactly the border colour.
                    Assert.Equal(Color.Red.ToArgb(), gradient.GetPixel(1, 50).ToArgb());
                }
            }
        }

        [Fact]
        public void ColourDialogListsTheGraphsColoursAndDefaultRestoresTheDefaults()
        {
            // These are static settings: the two defaults are what the Default button restores,
            // and the texts name the dialog's labels and buttons.
            FrmChangeColor.SetDefaultColors(new[] { Color.Black, Color.Navy });
            FrmChangeColor.SetControlText(SpectrumGraph.Color1, SpectrumGraph.Color2, SpectrumGraph.Color3, SpectrumGraph.Color4,
                SpectrumGraph.Color5, SpectrumGraph.Color6, SpectrumGraph.Color7, SpectrumGraph.OK, SpectrumGraph.Cancel, SpectrumGraph.Default);
            using (FrmChangeColor dialog = new FrmChangeColor())
            {
                dialog.Colors = new[] { Color.White, Color.Gray, Color.Green };
                dialog.Show();
                Ui.Pump();
                string[] labels = dialog.Controls.OfType<Label>().Select(l => l.Text).ToArray();
                // The three colours give three labels, named in slot order.
                Assert.Equal(new[] { "Background", "Background 2", "Font" }, labels);

                // Only two defaults are set, so Default replaces the first two colours (White and
                // Gray become Black and Navy) and leaves the third, Green, unchanged.
                dialog.Controls.OfType<Button>().Single(b => b.Text == SpectrumGraph.Default).PerformClick();

                Assert.Equal(new[] { Color.Black, Color.Navy, Color.Green }, dialog.Colors);
            }
        }

        [Fact]
        public void ConfirmingTheColourDialogGivesEachSeriesTheColourListedForIt()
        {
            PointF[] points = { new PointF(0, 1), new PointF(1, 2) };
            using (SpectrumGraph graph = new SpectrumGraph())
            using (Form owner = Ui.Show(graph))
            using (Timer timer = new Timer())
            {
                graph.SpectrumColorCount = 2;
                graph.Data = new[]
                {
                    new SpectrumData(points, null, SpectrumStyles.Line, true),
                    new SpectrumData(points, new[] { Color.Blue }, SpectrumStyles.Line, true),
                };
                // listed stays null if the dialog never opens, and the later listed[4] then fails
                // the test.
                Color[] listed = null;
                timer.Interval = 100;
                // A Windows Forms timer ticks on the UI thread, so it keeps running while the
                // dialog opened by the handler is up; it reads the colours and presses OK.
                timer.Tick += delegate
                {
                    FrmChangeColor dialog = Application.OpenForms.OfType<FrmChangeColor>().FirstOrDefault();
                    // Ticks before the dialog exists return early and leave the timer running for
                    // the next tick.
                    if (dialog == null) return;
                    timer.Stop();
                    listed = dialog.Colors;
                    dialog.Controls.OfType<Button>().Single(b => b.DialogResult == DialogResult.OK).PerformClick();
                };
                // The timer is started before the handler runs so that it can answer the dialog
                // the handler opens.
                timer.Start();

                typeof(SpectrumGraph).GetMethod("changeColorsToolStripMenuItem_Click", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(graph, new object[] { null, System.EventArgs.Empty });

                // The series without colours is not listed: the first series slot is the second
                // series' colour, and it is confirmed unchanged.
                Assert.Equal(Color.Blue, listed[4]);
                // The series created with null colours keeps null after the dialog is confirmed.
                Assert.Null(graph.Data[0].Colors);
                Assert.Equal(new[] { Color.Blue }, graph.Data[1].Colors);
            }
        }

        [Fact]
        public void FormsFindTheirResources()
        {
            // Constructing each control must not throw while it loads its resources; only
            // NewTable's image is checked beyond that.
            Control[] controls = { new NewTable(), new IngressGraph(), new ScanGraph(), new DelayGraph(), new ToolPannel() };
            Assert.NotNull(((NewTable)controls[0]).TableImage);
            foreach (Control control in controls)
            {
                control.Dispose();
            }
        }

        [Fact]
        public void EscapeOnATrackBarReachesTheFormsCancelButton()
        {
            CustomTrackBar bar = new CustomTrackBar();
            Button cancel = new Button();
            bool cancelled = false;
            cancel.Click += delegate { cancelled = true; };
            using (Form form = Ui.Show(bar, cancel))
            {
                form.CancelButton = cancel;
                // ProcessDialogKey is called directly with Escape, and the test passes only if the
                // form's CancelButton gets clicked as a result.
                typeof(CustomTrackBar).GetMethod("ProcessDialogKey", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(bar, new object[] { Keys.Escape });
                Assert.True(cancelled);
            }
        }
    }
}
