/*
 * Draws a set of values as bars, either as cuboids on a gray floor (Solid) or as flat rectangles
 * (the other style), with a labeled Y scale from Min to Max, per-bar labels and colors, a title
 * and an X description. Setters copy their inputs into private lists and fields and repaint
 * through Redraw while AutoRefresh is on. Redraw paints nothing until ResumeDraw sets the drawing
 * flag, and nothing while Max is not above Min. Bars share the 0..100 X span in equal slots with
 * gaps between them, and their heights map Min..Max onto 0..100.
 */
namespace CustomControls.Graph.ImageDraw
{
    using System;
    using System.Drawing;

    using System.Collections.Generic;

    /// <summary>  
    /// Graph Display. 
    /// </summary>
    public class ImageHistogramGraph : ImageDrawBox, IHistogramGraph
    {
        #region Private Variables
        /// <summary>
        /// Y value range; both start at 0, so nothing is drawn until Max is raised above Min.
        /// </summary>
        private float _min;
        private float _max;
        private string _title = string.Empty;
        /// <summary>
        /// Labels, colors and values are matched by index; the label and color lists may be shorter
        /// than the value list.
        /// </summary>
        private List<string> _labels = new List<string>();
        private string _descriptionX = string.Empty;
        private List<Color> _colors = new List<Color>();
        private List<float> _values = new List<float>();
        private bool _autorefresh = true;
        public bool _showvalue = true;
        private int _coordinateYcount = 10;
        private int _coordinatedeciamlplaces = 3;
        /// <summary>
        /// Fixed bar slot count; at zero or below, the slots follow the number of values.
        /// </summary>
        private int _consthistogramcount = -1;
        private HistogramStyles _styles = HistogramStyles.Solid;
        private Font _font = SystemFonts.DefaultFont;
        /// <summary>
        /// False until ResumeDraw, so the constructor's Redraw paints nothing.
        /// </summary>
        private bool _candraw = false;
        private Color _forecolor;
        #endregion

        #region Interface Function
        /// <summary>
        /// Sets the base range to X from -20 to 125 and Y from -20 to 130, leaving margin around
        /// the 0..100 plot area for the scale, labels and title.
        /// </summary>
        public ImageHistogramGraph(Image img)
            : base(img)
        {
            base.MinX = -20;
            base.MaxX = 125;
            base.MinY = -20;
            base.MaxY = 130;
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
                this._autorefresh = value;
                if (value)
                {
                    Redraw();
                }
            }
        }

        [System.ComponentModel.Browsable(false)]
        public override float MaxX
        {
            get { return base.MaxX; }
            // The value is discarded and the assignment only repaints; X range changes come only
            // from the constructor and Styles.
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
        /// Graph Title. 
        /// </summary>
        public string Title
        {
            get { return this._title; }
            set
            {
                if (this._title != value)
                {
                    this._title = value;
                    if(_autorefresh){
                    this.Redraw();
                    }
                }
            }
        }

        /// <summary>
        /// Data Labels, Values display below the figure.      
        /// </summary>
        public string[] Labels
        {
            // Returns a new array, so editing it does not change the graph; assign the property to
            // change the labels.
            get { return this._labels.ToArray(); }
            set
            {
                // A null array leaves the list empty.
                this._labels.Clear();
                if (value != null)
                {
                    this._labels.AddRange(value);
                }
                if(_autorefresh){
                this.Redraw();
                }
            }
        }

        /// <summary>
        /// Description of Data Labels. 
        /// </summary>
        public string DescriptionX
        {
            get { return this._descriptionX; }
            set
            {
                if (this._descriptionX != value)
                {
                    this._descriptionX = value;
                    if(_autorefresh){
                    this.Redraw();
                    }
                }
            }
        }

        /// <summary>
        /// Figure Colors, if values.Length > colors.Length, rest are all Black.
        /// </summary>
        public Color[] Colors
        {
            get { return this._colors.ToArray(); }
            set
            {
                this._colors.Clear();
                if (value != null)
                {
                    this._colors.AddRange(value);
                }
                if(_autorefresh){
                this.Redraw();
                }
            }
        }


        /// <summary>
        /// Values 
        /// </summary>
        public float[] Values
        {
            get { return this._values.ToArray(); }
            set
            {
                // Any NaN or infinite element rejects the whole array before the old values are
                // cleared, so they stay intact.
                if (value != null)
                {
                    //解决数据中由NaN 或者NegativeInfinity或者PositiveInfinity造成的10项完成度中值亮太短的问题
                    foreach (var item in value)
                    {
                        float item_value = (float)item;
                        if (float.IsNaN(item_value) || item_value == float.NegativeInfinity || item_value == float.PositiveInfinity)
                        {
                            return;
                        }
                    }
                }
                this._values.Clear();
                if (value != null)
                {
                    this._values.AddRange(value);
                }
                if(_autorefresh){
                this.Redraw();
                }
            }
        }

        /// <summary>
        /// Minimal value. 
        /// </summary>
        public float Min
        {
            get { return this._min; }
            set
            {
                if (float.IsInfinity(value) || float.IsNaN(value) || float.IsNegativeInfinity(value) || float.IsPositiveInfinity(value))
                {
                    return;
                }
                // Min must stay strictly below Max. From the starting 0 and 0, Min = 10 is
                // rejected until Max is raised first, for example Max = 100 and then Min = 10.
                if (value >= this._max)
                {
                    return;
                }
                if (this._min != value)
                {
                    this._min = value;
                    if(_autorefresh){
                    this.Redraw();
                    }
                }
            }
        }

        /// <summary>
        /// Maximum value. 
        /// </summary>
        public float Max
        {
            get { return this._max; }
            set
            {
                if (float.IsInfinity(value) || float.IsNaN(value) || float.IsNegativeInfinity(value) || float.IsPositiveInfinity(value))
                {
                    return;
                }
                // From the starting 0 and 0, Max = -5 is rejected until Min is lowered below it
                // first.
                if (value <= this._min)
                {
                    return;
                }
                if (this._max != value)
                {
                    this._max = value;
                    if(_autorefresh){
                    this.Redraw();
                    }
                }
            }
        }

        /// <summary>
        /// Figure Values visible. 
        /// </summary>
        public bool ShowValue
        {
            get { return this._showvalue; }
            set
            {
                this._showvalue = value;
                if(_autorefresh){
                this.Redraw();
                }
            }
        }

        /// <summary>
        /// Styles.      
        /// </summary>
        public HistogramStyles Styles
        {
            get { return this._styles; }
            set
            {
                if (this._styles != value)
                {
                    this._styles = value;
                    // Solid sets the right edge to 105 and the other style to 125. Because the
                    // field starts as Solid, assigning Solid first leaves the constructor's 125 in
                    // place.
                    if (value == HistogramStyles.Solid)
                    {
                        base.MaxX = 105;
                    }
                    else
                    {
                        base.MaxX = 125;
                    }
                    if(_autorefresh){
                    this.Redraw();
                    }
                }
            }
        }

        /// <summary>
        /// Coordinate Y Lable Count. 
        /// </summary>
        public int CoordinateYLableCount
        {
            get { return this._coordinateYcount; }
            set
            {
                if (this._coordinateYcount != value)
                {
                    this._coordinateYcount = value;
                    if(_autorefresh){
                    this.Redraw();
                    }
                }
            }
        }

        /// <summary>
        ///  Coordinate Decimal Places. 
        /// </summary>
        public int CoordinateDecimalPlaces
        {
            get { return this._coordinatedeciamlplaces; }
            set
            {
                if (this._coordinatedeciamlplaces != value)
                {
                    this._coordinatedeciamlplaces = value;
                    if(_autorefresh){
                    this.Redraw();
                    }
                }
            }
        }

        /// <summary>
        /// Values Count that Graph Can Display, if this value less then 0, equals all. 
        /// </summary>
        public int ConstHistogramCount
        {
            get { return this._consthistogramcount; }
            set
            {
                // For example, 10 here with 3 values gives narrow bars at the left, leaving room
                // for 7 more.
                if (this._consthistogramcount != value)
                {
                    this._consthistogramcount = value;
                    if(_autorefresh){
                    this.Redraw();
                    }
                }
            }
        }

        /// <summary>
        /// Values font. 
        /// </summary>
        public Font Font
        {
            get { return this._font; }
            set
            {
                this._font = value;
                if(_autorefresh){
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
        public override void SuspendDraw()//false开始生成数据
        {
            this._candraw = false;
            base.SuspendDraw();
        }

        /// <summary>
        /// Resume Drawing and Regenerate new Graph.        
        /// </summary>
        public override void ResumeDraw()//true开始在数据上作图像，显示。
        {
            _candraw = true;
            Redraw();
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

            // An invalid range returns before Clear, leaving the previous image on screen.
            if (this._max <= this._min)
            {
                return;
            }

            // N bars need 2N + 1 equal slots across 100 units, with bars in the odd slots; N = 4
            // gives 100 / 9 ≈ 11.1. A positive ConstHistogramCount fixes the slot count: 10 with 3
            // values gives 100 / 21 ≈ 4.76.
            float width;
            if (_consthistogramcount <= 0)
            {
                if (_values.Count > 0)
                {
                    width = 100f / (_values.Count * 2 + 1);
                }
                else
                {
                    width = 100f;
                }
            }
            else
            {
                width = 100f / (Math.Max(_consthistogramcount, _values.Count) * 2 + 1);
            }
            this.Clear();

            // Solid or Line
            if (this._styles == HistogramStyles.Solid)
            {
                // In Solid style, a gray base cuboid spans the 100-unit X width under the bars.
                this.DrawCuboid(Color.Black, Color.LightGray, 1, 0, 0, width, 100, 0);
            }
            else
            {
                this.DrawLine(Color.Black, 1, 0, 0, 100, 0);

            }


            // Labels      
            if (this._values.Count > 0)
            {

                int i;
                for (i = 0; i < _values.Count; i++)
                {
                    if (i < _labels.Count)
                    {
                        // The label box is two slots wide and starts half a slot before bar i's
                        // slot (2i+1)w, so it centers on that slot; Y -10 puts it on the far side
                        // of the baseline from the bars.
                        this.DrawString(_labels[i], this.Font, ForeColor, (float)(width * (i * 2 + 0.5)), -10, width * 2, 10);
                    }
                }
            }

            // Description
            this.DrawString(_descriptionX, this.Font, ForeColor, -20, -20, MaxX - MinX, 10);

            // Coordinate Lines       
            this.DrawLine(Color.Black, 1, 0, 0, 0, 100);
            // The scale has _coordinateYcount steps, each (max - min) / count in value and 100 /
            // count in position; Min 0, Max 50 and 10 steps give labels 0.000, 5.000, … 50.000
            // every 10 units.
            float widthvalue = (_max - _min) / _coordinateYcount;
            float widthline = 100f / _coordinateYcount;
            int n;
            for (n = 0; n < _coordinateYcount + 1; n++)
            {
                this.DrawLine(Color.Black, 1, 0, n * widthline, -1, n * widthline);
                // Magnitudes of 100000 or more, or below 0.001, use E notation, except exactly
                // zero, which stays fixed-point; 0.0005 with 3 places prints "5.000E-004".
                if (Math.Abs(_min + n * widthvalue) >= 100000 || Math.Abs(_min + n * widthvalue) < 0.001)
                {
                    if ((float)(_min + n * widthvalue) != 0)
                    {
                        this.DrawString(((float)(_min + n * widthvalue)).ToString("E" + this._coordinatedeciamlplaces.ToString()), this.Font, ForeColor, -20, n * widthline - 5, 20, widthline);
                    }
                    else
                    {
                        this.DrawString(((float)(_min + n * widthvalue)).ToString("F" + this._coordinatedeciamlplaces.ToString()), this.Font, ForeColor, -20, n * widthline - 5, 20, widthline);
                    }
                }
                else
                {
                    this.DrawString(((float)(_min + n * widthvalue)).ToString("F" + this._coordinatedeciamlplaces.ToString()), this.Font, ForeColor, -20, n * widthline - 5, 20, widthline);
                }

            }

            // Title         
            if (this._styles == HistogramStyles.Solid)
            {
                // The title's position and box height depend on the style.
                this.DrawString(this._title, this.Font, ForeColor, -20, 120, MaxX - MinX, 10);
            }
            else
            {
                this.DrawString(this._title, this.Font, ForeColor, -20, 100, MaxX - MinX, 30);
            }

            // Values       
            if (this._values.Count == 0)
            {
                return;
            }

            for (int i = 0; i < _values.Count; i++)
            {

                // Bar i sits at the start of slot 2i + 1. y maps the value onto 0..100 and is
                // clamped: with Min 0 and Max 50, a value of 30 gives 60 and a value of 70 gives
                // 100.
                float x = (float)(width * (i * 2 + 1));
                float y = (_values[i] - _min) / (_max - _min) * 100;
                if (y > 100)
                {
                    y = 100;
                }
                if (y < 0)
                {
                    y = 0;
                }

                // Values below Min get neither a bar nor value text.
                if (_values[i] < _min)
                {
                    continue;
                }
                // Figure Color          
                if (i < _colors.Count)
                {
                    if (this._styles == HistogramStyles.Solid)
                    {
                        this.DrawCuboid(_colors[i], _colors[i], 1, x, 0, width, width, y);
                    }
                    else
                    {
                        // In the flat style, the bar is 1.6 slots wide and starts 0.4 slot before
                        // x.
                        this.FillRectangle(_colors[i], x - width * 0.4f, 0, width * 1.6f, y);
                    }
                }
                else
                {
                    if (this._styles == HistogramStyles.Solid)
                    {
                        this.DrawCuboid(Color.Black, Color.Black, 1, x, 0, width, width, y);
                    }
                    else
                    {
                        this.FillRectangle(Color.Black, x - width * 0.4f, 0, width * 1.6f, y);
                    }
                }

                // Figure Value          
                if (this._showvalue)
                {
                    // The value is printed with one decimal, 2 units past the bar's end.
                    this.DrawString(_values[i].ToString("f1"), this.Font, this.ForeColor, x, y + 2, width * 2, 8);
                }

            }

            // The baseline is drawn again last so it lies over the bottoms of the bars.
            this.DrawLine(Color.Black, 1, 0, 0, 100, 0);
        }
        #endregion
    }
}
