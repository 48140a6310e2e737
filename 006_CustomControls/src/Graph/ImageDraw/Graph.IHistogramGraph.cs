using System.Drawing;

namespace CustomControls.Graph.ImageDraw
{
    // Graph.CurveData (MultiCurveGraph.cs) is the copy the graphs use; this one stays out of the
    // build.
#if IMAGEDRAW_CURVEDATA
    /// <summary>
    /// One named, colored series of points for multi-curve charts. This is a struct, so copies
    /// share only the points array.
    /// </summary>
    public struct CurveData
    {
        public CurveData(PointF[] vs, Color co, string ti)
        {
            values = vs;
            color = co;
            title = ti;
        }

        public PointF[] values;
        public Color color;
        public string title;
    }
#endif


    /// <summary>
    /// Contract for a bar chart. Colors, Labels and Values line up by index, and Styles picks a
    /// flat or solid look.
    /// </summary>
    public interface IHistogramGraph
    {
        bool AutoRefresh { get; set; }
        Color[] Colors { get; set; }
        int ConstHistogramCount { get; set; }
        int CoordinateDecimalPlaces { get; set; }
        /// <summary>
        /// Sets the number of labels drawn on the Y axis, and CoordinateDecimalPlaces sets their
        /// precision.
        /// </summary>
        int CoordinateYLableCount { get; set; }
        string DescriptionX { get; set; }
        Font Font { get; set; }
        Color ForeColor { get; set; }
        string[] Labels { get; set; }
        float Max { get; set; }

        float MaxX { get; set; }
        float MaxY { get; set; }
        float Min { get; set; }

        float MinX { get; set; }
        float MinY { get; set; }
        void ResumeDraw();
        bool ShowValue { get; set; }
        HistogramStyles Styles { get; set; }
        void SuspendDraw();
        string Title { get; set; }
        float[] Values { get; set; }
    }
}
