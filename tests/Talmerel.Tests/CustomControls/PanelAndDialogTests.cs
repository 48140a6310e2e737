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
        /// Renders the control at its own size onto a new bitmap.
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
            using (global::CustomControls.Base.Panel panel = new global::CustomControls.Base.Panel())
            {
                panel.SetBounds(0, 0, 100, 100);
                panel.BackColor = Color.White;
                // BackColor2 has no effect while MultiBackColor is off, so the plain fill stays
                // white even near the bottom.
                panel.BackColor2 = Color.Black;
                using (Bitmap plain = Paint(panel))
                {
                    Assert.Equal(Color.White.ToArgb(), plain.GetPixel(50, 95).ToArgb());
                }

                panel.MultiBackColor = true;
                panel.MultiColorMode = LinearGradientMode.Vertical;
                panel.UserDefinedBorder = true;
                panel.BorderColor = Color.Red;
                panel.BorderWidth = 2;
                using (Bitmap gradient = Paint(panel))
                {
                    // A vertical gradient from white to black: red above 200 near the top, below
                    // 50 near the bottom.
                    Assert.True(gradient.GetPixel(50, 5).R > 200);
                    Assert.True(gradient.GetPixel(50, 94).R < 50);
                    // x=1 lies inside the 2 px user-defined border.
                    Assert.Equal(Color.Red.ToArgb(), gradient.GetPixel(1, 50).ToArgb());
                }
            }
        }

        [Fact]
        public void ColourDialogListsTheGraphsColoursAndDefaultRestoresTheDefaults()
        {
            // These static setters run before the dialog is built, so the defaults and texts are
            // in place when it is constructed.
            FrmChangeColor.SetDefaultColors(new[] { Color.Black, Color.Navy });
            FrmChangeColor.SetControlText(SpectrumGraph.Color1, SpectrumGraph.Color2, SpectrumGraph.Color3, SpectrumGraph.Color4,
                SpectrumGraph.Color5, SpectrumGraph.Color6, SpectrumGraph.Color7, SpectrumGraph.OK, SpectrumGraph.Cancel, SpectrumGraph.Default);
            using (FrmChangeColor dialog = new FrmChangeColor())
            {
                dialog.Colors = new[] { Color.White, Color.Gray, Color.Green };
                dialog.Show();
                Ui.Pump();
                string[] labels = dialog.Controls.OfType<Label>().Select(l => l.Text).ToArray();
                // One label per colour: three colours give three labels.
                Assert.Equal(new[] { "Background", "Background 2", "Font" }, labels);

                dialog.Controls.OfType<Button>().Single(b => b.Text == SpectrumGraph.Default).PerformClick();

                // Default replaces only as many colours as there are defaults; the third has none
                // and keeps Green.
                Assert.Equal(new[] { Color.Black, Color.Navy, Color.Green }, dialog.Colors);
            }
        }

        [Fact]
        public void FormsFindTheirResources()
        {
            // Constructing each control must succeed; for NewTable, its table image must also be
            // loaded.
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
                // ProcessDialogKey is protected, so it is reached by reflection.
                typeof(CustomTrackBar).GetMethod("ProcessDialogKey", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(bar, new object[] { Keys.Escape });
                Assert.True(cancelled);
            }
        }
    }
}
