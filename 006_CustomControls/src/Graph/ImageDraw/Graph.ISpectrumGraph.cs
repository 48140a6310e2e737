using System;
using System.Collections.Generic;
using System.Drawing;

namespace CustomControls.Graph.ImageDraw
{
    // Graph.SpectrumData (SpectrumData.cs) is the copy the graphs use; this one stays out of the
    // build.
#if IMAGEDRAW_SPECTRUMDATA
    /// <summary>
    /// One series for the spectrum chart. This is a struct with public fields, so copies share only
    /// the data array.
    /// </summary>
    public struct SpectrumData
    {
        public PointF[] data;
        public Color color;
        public string title;
    }
#endif

    /// <summary>
    /// Contract for the spectrum chart. It supports several series, per-index colors and
    /// visibility, peak and minimum markers, and a time-based X axis.
    /// </summary>
    public interface ISpectrumGraph
    {
        AssistantLine AssistantLine { get; set; }
        Color AssistantLineColor { get; set; }
        Color BackColor { get; set; }
        Color BackColor2 { get; set; }
        Color CoordinateColor { get; set; }
        int CountOfContinuousCuboid { get; set; }
        SpectrumData[] Data { get; set; }
        /// <summary>
        /// Converts data coordinates to screen points for the current axis ranges.
        /// </summary>
        PointF[] Data2Point(PointF[] data);
        PointF Data2Point(PointF data);
        void Dispose();
        Font Font { get; set; }
        Color ForeColor { get; set; }
        string LabelX { get; set; }
        string LabelY { get; set; }
        float MaxX { get; set; }
        float MaxY { get; set; }
        float MinX { get; set; }
        float MinY { get; set; }
        bool MultiBackColor { get; set; }
        void ResumeDraw();
        /// <summary>
        /// The indexs and colors arrays are paired by position.
        /// </summary>
        void SetDataColors(int[] indexs, Color[] colors);
        void SetDataColors(Dictionary<int, Color[]> colors);
        void SetDataVisible(int[] indexs, bool visible);
        /// <summary>
        /// Labels X steps as times, counting from start with secondPerStep seconds per step. This
        /// is used with ShowDateTimeInX.
        /// </summary>
        void SetTimeFormatForXCoordinate(DateTime start, int secondPerStep);
        void SetX(float min, float max);
        void SetY(float min, float max);
        bool ShowDateTimeInX { get; set; }
        bool ShowMin { get; set; }
        bool ShowPeak { get; set; }
        bool ShowXCoordinate { get; set; }
        bool ShowYCoordinate { get; set; }
        bool SmoothCurrent { get; set; }
        int SpectrumColorCount { get; set; }
        void SuspendDraw();
    }
}
