/*
 * Contract for a multi-curve graph fed with an array of CurveData series. When IMAGEDRAW_CURVEDATA
 * is undefined, CurveData resolves to the type in the enclosing Graph namespace.
 * MinXValue..MaxYValue are bounds separate from MinX..MaxY.
 */
using System.Drawing;

namespace CustomControls.Graph.ImageDraw
{
    public interface IMultiCurveGraph
    {
        bool AutoRefresh { get; set; }
        CurveData[] Data { get; set; }
        string DescriptionX { get; set; }
        string DescriptionZ { get; set; }
        System.Drawing.Font Font { get; set; }
        System.Drawing.Color ForeColor { get; set; }

        float MaxX { get; set; }
        float MaxXValue { get; set; }
        float MaxY { get; set; }
        float MaxYValue { get; set; }
        float MinX { get; set; }
        float MinXValue { get; set; }
        float MinY { get; set; }
        float MinYValue { get; set; }
        void ResumeDraw();
        void SuspendDraw();
        string Title { get; set; }

    }
}
