/*
 * Draws a two-part cuboid showing received and lost frames on a 0% to 100% scale, with an arrow
 * and a caption pointing at each part. LossPercent is the lost share as a fraction and is the only
 * value that moves the picture; the coordinate range is fixed by the constructor. Setters repaint
 * through Redraw while AutoRefresh is on, and Redraw paints nothing until ResumeDraw sets the
 * drawing flag.
 */
using System.Drawing;

namespace CustomControls.Graph.ImageDraw
{
    /// <summary> 
    /// Frame Loss Graph.
    /// </summary>
    public class ImageFrameLossGraph : ImageDrawBox, IFrameLossGraph
    {
        /// <summary>
        /// Lost share as a fraction from 0 up to just under 1; 0.25 draws a 75/25 split.
        /// </summary>
        private float _losspercent;
        private Color _framecolor;
        private Color _lossframecolor;
        private bool _autorefresh = true;
        /// <summary>
        /// False until ResumeDraw, so the constructor's Redraw paints nothing.
        /// </summary>
        private bool _candraw = false;
        private Font _font = SystemFonts.DefaultFont;
        private Color _forecolor;
        #region Private Variables

        #endregion

        #region Interface Functions
        /// <summary>
        /// Frame Loss Graph ctor.
        /// </summary>
        public ImageFrameLossGraph(Image img)
            : base(img)
        {
            // Set on the base directly because this class's overrides do not store assigned
            // values.
            base.MinX = -10;
            base.MaxX = 130;
            base.MinY = -10;
            base.MaxY = 60;

            this.Redraw();
        }

        /// <summary>
        /// Auto Refresh.
        /// </summary>
        public bool AutoRefresh
        {
            get { return _autorefresh; }
            set
            {
                _autorefresh = value;
                if (value)
                {
                    Redraw();
                }
            }
        }

        /// <summary>
        /// maxX,minX,minY,maxY
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override float MaxX
        {
            get { return base.MaxX; }
            // The assigned value is not stored and only triggers a repaint, so the range stays as
            // the constructor set it. Browsable(false) hides these properties from the property
            // grid.
            set { if (_autorefresh) Redraw(); }
        }
        [System.ComponentModel.Browsable(false)]
        public override float MinX
        {
            get { return base.MinX; }
            set { if (_autorefresh) Redraw(); }
        }
        [System.ComponentModel.Browsable(false)]
        public override float MinY
        {
            get { return base.MinY; }
            set { if (_autorefresh) Redraw(); }
        }
        [System.ComponentModel.Browsable(false)]
        public override float MaxY
        {
            get { return base.MaxY; }
            set { if (_autorefresh) Redraw(); }
        }

        /// <summary>
        /// Loss Percent value.
        /// </summary>
        public float LossPercent
        {
            get { return this._losspercent; }
            set
            {
                if (float.IsInfinity(value) || float.IsNaN(value) || float.IsNegativeInfinity(value) || float.IsPositiveInfinity(value))
                {
                    return;
                }
                // Negative fractions are rejected, and the next check rejects anything above
                // 0.99999, so the loss part never covers the whole bar.
                if (value < 0)
                {
                    return;
                }
                if (1 - value < 0.00001)
                {
                    return;
                }
                // There is no equality check, so every accepted assignment repaints.
                this._losspercent = value;

                if (_autorefresh)
                {
                    this.Redraw();
                }
            }
        }

        /// <summary>
        /// FrameColor
        /// </summary>
        public Color FrameColor
        {
            get { return this._framecolor; }
            set
            {
                this._framecolor = value;
                if (_autorefresh)
                {
                    this.Redraw();
                }
            }
        }

        /// <summary>
        /// LossFrameColor. 
        /// </summary>
        public Color LossFrameColor
        {
            get { return this._lossframecolor; }
            set
            {
                this._lossframecolor = value;
                if (_autorefresh)
                {
                    this.Redraw();
                }
            }
        }

        /// <summary>
        /// Font       
        /// </summary>
        public Font Font
        {
            get { return this._font; }
            set
            {
                this._font = value;
                if (_autorefresh)
                {
                    this.Redraw();
                }
            }
        }

        /// <summary>
        /// ForeColor 
        /// </summary>
        public Color ForeColor
        {
            get { return this._forecolor; }
            set
            {
                this._forecolor = value;
                if (_autorefresh)
                {
                    this.Redraw();
                }
            }
        }

        /// <summary>
        /// Suspend Drawing, must be cooperated with ResumeDraw() fuction.
        /// </summary>
        public override void SuspendDraw()
        {
            this._candraw = false;
            base.SuspendDraw();
        }

        /// <summary>
        /// Resume Drawing and Regenerate new Graph.
        /// </summary>
        public override void ResumeDraw()
        {
            this._candraw = true;
            this.Redraw();
            base.ResumeDraw();
        }
        #endregion

        #region Private Functions
        private void Redraw()
        {

            if (!this._candraw)
            {
                return;
            }
            this.Clear();

            // Paint Legend and Coordinate.
            this.DrawLine(Color.Black, 1, 0, 0, 100, 0);
            // The ticks at 0, 50 and 100 drop one unit from the scale line, with their percent
            // labels beneath.
            this.DrawLine(Color.Black, 1, 0, 0, 0, -1);
            this.DrawLine(Color.Black, 1, 50, 0, 50, -1);
            this.DrawLine(Color.Black, 1, 100, 0, 100, -1);
            this.DrawString("0%", this.Font, ForeColor, -10, -8, 20, 5);
            this.DrawString("50%", this.Font, ForeColor, 38, -8, 25, 5);
            this.DrawString("100%", this.Font, ForeColor, 85, -8, 30, 5);
            this.DrawCuboid(Color.Black, Color.Gainsboro, 1, 0, 0, 20, 0, 40);
            this.DrawString("Frames Loss %", this.Font, ForeColor, -10, 50, 40, 15);


            // Paint Values. 
            this.DrawCuboid(this._framecolor, this._framecolor, 1, 2, 12f, 16, 100 - 100 * this._losspercent, 16);
            this.DrawCuboid(this._lossframecolor, this._lossframecolor, 1, 102 - 100 * this._losspercent, 12, 16, 100 * this._losspercent, 16);

            PointF[] ps = new PointF[3];
            // This simplifies to 112.5 - 50p, which is 100 at p = 0.25. The arrow tip is at Y 40,
            // the shaft runs from 43 to 46, and the caption starts at 46.
            float x = 114f - 100 * this._losspercent + (100 * this._losspercent - 3) / 2f;
            this.DrawLine(this._lossframecolor, 3, x, 43, x, 46);
            ps[0] = new PointF(x, 40);
            ps[1] = new PointF(x - 2, 43);
            ps[2] = new PointF(x + 2, 43);
            this.FillPolygon(this._lossframecolor, ps);

            // The received arrow's X is 48.5 - 50p, which is 36 at p = 0.25; its tip is at Y 11
            // and its shaft runs from 5 to 8.
            float framex = (100f - 100 * this._losspercent - 3) / 2f;
            this.DrawLine(this._framecolor, 3, framex, 5, framex, 8);
            ps = new PointF[3];
            ps[0] = new PointF(framex, 11);
            ps[1] = new PointF(framex - 2, 8);
            ps[2] = new PointF(framex + 2, 8);
            this.FillPolygon(this._framecolor, ps);

            // The 40-wide caption is centered on the arrow but clamped to start at 0 when it would
            // begin left of that; the loss caption is not clamped.
            framex = framex < 20 ? 0 : framex - 20;
            this.DrawString("Rx Test Frames", this.Font, ForeColor, framex, 0, 40, 5);
            this.DrawString("Lost Frames", this.Font, ForeColor, x - 20, 46, 40, 5);

        }
        #endregion
    }
}
