/*
 * Declares the drawing-style enums for spectrum and histogram graphs, the assistant-line choices,
 * and two event delegate types.
 */
using System.Drawing;

namespace CustomControls.Graph
{
    public enum SpectrumStyles { Point, Line, Fill, Cuboid, ContinuousCuboid, RectanglePoint, SimplePoint }
    public enum HistogramStyles { Flat, Solid }
    public enum AssistantLine { None, AssistantLineX, AssistantLineY, AssistantLineXY }
    /// <summary>
    /// The handler receives the located point as a PointF.
    /// </summary>
    public delegate void PeakMinFoundEventHandler(object sender, PointF data);
    public delegate void ColorChangedHandler(object sender, Color[] colors);
}
