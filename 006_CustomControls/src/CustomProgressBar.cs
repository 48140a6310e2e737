/*
 * Draws a progress bar as a row of image blocks, using three images supplied by the caller: full,
 * half and empty. In normal mode Value is mapped onto Blocks in half-block steps. In Marquee mode
 * a Windows Forms timer advances _marqueeValue every 100 ms, and OnPaint slides a four-block
 * window (mirrored half, two full, half) across the row. Property setters only store their value
 * and invalidate, so all layout is recomputed in OnPaint. Nothing is painted until all three
 * images are set.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;

namespace CustomControls
{
    /// <summary>
    /// 进度条
    /// </summary>
    [DefaultProperty("Value")]
    public class CustomProgressBar : Control
    {
        /// <summary>
        /// Range and current value; the setters keep _minimum below _maximum and clamp _value into
        /// that range when Value is assigned.
        /// </summary>
        private int _maximum;
        private int _minimum;
        private int _value;
        private Image _fillImage;
        private Image _halfFillImage;
        private Image _emptyImage;
        /// <summary>
        /// Horizontally mirrored copy of the half image, made in HalfFillImage and drawn as the
        /// leading edge of the marquee window.
        /// </summary>
        private Image _rotateHaftImage;
        /// <summary>
        /// Number of block slots and the pixel gap between them; a slot's X is its index times
        /// (image width + _blocksSpace).
        /// </summary>
        private int _blocks;
        private int _blocksSpace;
        private bool _marquee;
        /// <summary>
        /// Drives the marquee; _marqueeValue is the window position, cycling from 0 to _blocks + 3
        /// in _timer_Tick.
        /// </summary>
        private Timer _timer;
        private int _marqueeValue;
        /// <summary>
        /// 初始化
        /// </summary>
        public CustomProgressBar()
        {
            // Double buffering with all painting done in WM_PAINT keeps the ten-per-second marquee
            // repaints from flickering.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this._maximum = 10;
            this._minimum = 0;
            this._value = 0;
            this._blocks = 10;
            this._blocksSpace = 5;
            this._marquee = false;
            this._timer = new Timer();
            // The timer is created stopped; only the Marquee setter and OnVisibleChanged start it.
            this._timer.Stop();
            this._timer.Interval = 100;
            this._timer.Tick += new EventHandler(_timer_Tick);
        }
        /// <summary>
        /// 最大值
        /// </summary>
        [DefaultValue(10),Category("Behavior")]
        [Description("The maximum value of the progressbar")]
        public int Maximum
        {
            get
            {
                return _maximum;
            }
            set
            {
                // Values not above the minimum are ignored silently. _value is not re-clamped
                // here, so a Maximum below the current Value makes OnPaint draw nothing in normal
                // mode until Value is set again.
                if (value <= _minimum)
                {
                    return;
                }
                _maximum = value;
                base.Invalidate();
            }
        }
        /// <summary>
        /// 最小值
        /// </summary>
        [DefaultValue(0), Category("Behavior")]
        [Description("The minimum value of the progressbar")]
        public int Minimum
        {
            get
            {
                return _minimum;
            }
            set
            {
                // Values not below the maximum are ignored; as with Maximum, the current value is
                // left as it is.
                if (value >= _maximum)
                {
                    return;
                }
                _minimum = value;
                base.Invalidate();
            }
        }
        /// <summary>
        /// 当前值
        /// </summary>
        [DefaultValue(0), Category("Behavior")]
        [Description("The current value of the progressbar")]
        public int Value
        {
            get
            {
                return _value;
            }
            set
            {
                // Out-of-range input is clamped rather than rejected: with Minimum 0 and Maximum
                // 10, setting 15 stores 10 and setting -3 stores 0.
                if (value > _maximum)
                {
                    _value = _maximum;
                }
                else if (value < _minimum)
                {
                    _value = _minimum;
                }
                else
                {
                    _value = value;
                }
                base.Invalidate();
            }
        }
        /// <summary>
        /// 背景图片
        /// </summary>
        [Description("The image for the whole progress point")]
        public System.Drawing.Image FillImage
        {
            get
            {
                return _fillImage;
            }
            set
            {
                _fillImage = value;
                base.Invalidate();
            }
        }
        /// <summary>
        /// 空态时背景图片
        /// </summary>
        [Description("The image for the empty progress point")]
        public System.Drawing.Image EmptyImage
        {
            get
            {
                return _emptyImage;
            }
            set
            {
                _emptyImage = value;
                base.Invalidate();
            }
        }
        /// <summary>
        /// 半个进度点的图片
        /// </summary>
        [Description("The image for the half progress point")]
        public System.Drawing.Image HalfFillImage
        {
            get
            {
                return _halfFillImage;
            }
            set
            {
                _halfFillImage = value;
                if (value != null)
                {
                    // The mirrored copy is a new Bitmap, so later changes to the assigned image do
                    // not reach it.
                    _rotateHaftImage = new Bitmap(value);
                    _rotateHaftImage.RotateFlip(System.Drawing.RotateFlipType.RotateNoneFlipX);
                }
                base.Invalidate();
            }
        }
        /// <summary>
        /// 进度点的个数
        /// </summary>
        [Description("The number of progress point")]
        public int Blocks
        {
            get
            {
                return _blocks;
            }
            set
            {
                _blocks = value;
                base.Invalidate();
            }
        }
        /// <summary>
        /// 进度点的间距
        /// </summary>
        [Description("The distance between two progress point")]
        public int BlocksSpace
        {
            get
            {
                return _blocksSpace;
            }
            set
            {
                _blocksSpace = value;    
                base.Invalidate();
            }
        }
        /// <summary>
        /// 文本
        /// </summary>
        [Browsable(false)]
        public override string Text
        {
            get
            {
                return base.Text;
            }
            // Writes are discarded; the bar draws no text.
            set
            {
            }
        }
        /// <summary>
        /// 是否为跑马灯
        /// </summary>
        [DefaultValue(false)]
        [Description("If true, the progessbar will be marquee style")]
        public bool Marquee
        {
            get
            {
                return _marquee;
            }
            set
            {
                _marquee = value;
                // Turning marquee on restarts the window from position 0, off the left edge.
                if (value)
                {
                    _marqueeValue = 0;
                    _timer.Start();
                }
                else
                {
                    _timer.Stop();
                }
            }
        }
        /// <summary>
        /// 重载绘图函数
        /// </summary>
        /// <param name="pe"></param>
        protected override void OnPaint(PaintEventArgs pe)
        {
            // Both modes need all three images; if any is missing nothing is painted.
            if (_halfFillImage == null || _fillImage == null || _emptyImage == null)
            {
                return;
            }
            Graphics g = pe.Graphics;
            if (_marquee)
            {
                // Each image is centred vertically using its own height.
                int emptyImageYDrawPoint = (Height - _emptyImage.Height) / 2;
                int fillImageYDrawPoint = (Height - _fillImage.Height) / 2;
                int halfFillImageYDrawPoint = (Height - _halfFillImage.Height) / 2;
                // The mirrored half block sits four slots left of _marqueeValue, followed by two
                // full blocks and a half block, so at position 0 the whole window is left of the
                // control and slides in. Slot spacing uses each image's own width, so the pieces
                // line up only when the three images are equally wide.
                int halfFillImage1XDrawPoitn = (_marqueeValue - 4) * (_emptyImage.Width + _blocksSpace);
                int fillImage1DrawPoitn = halfFillImage1XDrawPoitn + _halfFillImage.Width + _blocksSpace;
                int fillImage2DrawPoitn = fillImage1DrawPoitn + _fillImage.Width + _blocksSpace;
                int halfFillImage2DrawPoitn = fillImage2DrawPoitn + _fillImage.Width + _blocksSpace;
                int emptyImageDrawPoitn = halfFillImage2DrawPoitn + _halfFillImage.Width + _blocksSpace;
                // Empty blocks fill the slots behind the window: for _marqueeValue 6, slots 0 to
                // 2.
                for (int i = 0; i < _marqueeValue - 3; i++)
                {
                    if (_emptyImage != null)
                    {
                        g.DrawImage(_emptyImage, i * (_emptyImage.Width + _blocksSpace), emptyImageYDrawPoint);
                    }
                }
                g.DrawImage(_rotateHaftImage, halfFillImage1XDrawPoitn, halfFillImageYDrawPoint);
                // As the window leaves the right end, its trailing pieces stop being drawn. With
                // 10 blocks, position 11 draws the mirrored half and both full blocks, 12 draws
                // the mirrored half and one full block, and 13 draws only the mirrored half, in
                // slot 9.
                if (_marqueeValue < _blocks + 3 && _fillImage != null)
                {
                    g.DrawImage(_fillImage, fillImage1DrawPoitn, fillImageYDrawPoint);
                }
                if (_marqueeValue < _blocks + 2 && _fillImage != null)
                {
                    g.DrawImage(_fillImage, fillImage2DrawPoitn, fillImageYDrawPoint);
                }
                if (_marqueeValue < _blocks + 1 && _halfFillImage != null)
                {
                    g.DrawImage(_halfFillImage, halfFillImage2DrawPoitn, halfFillImageYDrawPoint);
                }
                // Empty blocks after the window start where it ends and cover slots _marqueeValue
                // to _blocks - 1.
                for (int i = _marqueeValue; i < _blocks; i++)
                {
                    if (_emptyImage != null)
                    {
                        g.DrawImage(_emptyImage, emptyImageDrawPoitn + (i - _marqueeValue) * (_emptyImage.Width + _blocksSpace), emptyImageYDrawPoint);
                    }
                }
            }
            else
            {
                // An invalid range, or a value left outside it by a later Maximum or Minimum
                // change, paints nothing.
                if (_maximum <= _minimum || _value > _maximum || _value < _minimum)
                {
                    return;
                }
                // Progress is counted in half blocks and truncated. With range 0 to 8, Value 3 and
                // 10 blocks, 3/8*10*2 = 7.5 gives 7 halves: 3 full blocks, 1 half block and 6
                // empty blocks.
                int fillblocks = (int)(((double)(_value - _minimum) / (double)(_maximum - _minimum) * _blocks) * 2);
                int fillarea = fillblocks / 2;
                int halffillarea = fillblocks - fillarea * 2;

                if (_fillImage != null)
                {
                    int imageY = (Height - _fillImage.Height) / 2;
                    for (int i = 0; i < fillarea; i++)
                    {
                        g.DrawImage(_fillImage, i * (_fillImage.Width + _blocksSpace), imageY);
                    }
                }

                if (_halfFillImage != null && halffillarea > 0)
                {
                    int imageY = (Height - _halfFillImage.Height) / 2;
                    // The half block follows the full ones and is placed with the full image's
                    // stride.
                    g.DrawImage(_halfFillImage, fillarea * ((_fillImage == null ? 0 : _fillImage.Width) + _blocksSpace), imageY);
                }

                if (_emptyImage != null)
                {
                    int imageY = (Height - _emptyImage.Height) / 2;
                    // Empty blocks begin after the full and half blocks, spaced by the full
                    // image's width, then step by their own width.
                    int shiftX = (fillarea + halffillarea) * ((_fillImage == null ? 0 : _fillImage.Width) + _blocksSpace);
                    for (int i = 0; i < _blocks - fillarea - halffillarea; i++)
                    {
                        g.DrawImage(_emptyImage, shiftX + i * (_emptyImage.Width + _blocksSpace), imageY);
                    }
                }
            }

            base.OnPaint(pe);
        }
        /// <summary>
        /// 计时器事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void _timer_Tick(object sender, EventArgs e)
        {
            // Hiding the control stops the timer; OnVisibleChanged starts it again on showing if
            // Marquee is still on.
            if (!Visible)
            {
                _timer.Stop();
                return;
            }
            // Positions run from 0 to _blocks + 3 and then wrap to 0; at _blocks + 3 the mirrored
            // half has just reached the final slot.
            if (_marqueeValue < _blocks + 3)
            {
                _marqueeValue++;
            }
            else
            {
                _marqueeValue = 0;
            }
            base.Invalidate();
        }
        /// <summary>
        /// 可视性发生改变时
        /// </summary>
        /// <param name="e"></param>
        protected override void OnVisibleChanged(EventArgs e)
        {
            // Pairs with the check in _timer_Tick so the marquee runs only while the control is
            // visible.
            if (Visible)
            {
                if (_marquee)
                {
                    _timer.Start();
                }
            }
            else
            {
                _timer.Stop();
            }
            base.OnVisibleChanged(e);
        }
    }
}
