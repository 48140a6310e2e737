/*
 * A Label that draws as a filled red circle. The constructor turns on user painting and a red
 * background, and each paint clips the control's Region to an ellipse that fills its current size.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace RemoteControlPluginComponent
{
    /// <summary>
    /// 红色圆点
    /// </summary>
    public partial class RedDot : Label
    {
        public RedDot()
        {
            InitializeComponent();
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.BackColor = Color.Red;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            GraphicsPath shape = new GraphicsPath();
            Rectangle rc = new Rectangle(new Point(0, 0), this.Size);
            shape.AddEllipse(rc);
            this.Region = new Region(shape);
        }
    }
}
