/*
 * Contract for a constellation graph. Stored data is a jagged byte array with RowsCount and
 * ColumnsCount. On-demand mode (IsOnDemand) takes signed-byte batches through AddOnDemandData,
 * with ClearOnDemandData and StartOnDemandDraw as its other calls.
 */
using System.Drawing;

namespace CustomControls.Graph.ImageDraw
{
    public interface IConstellationGraph
    {
        void AddOnDemandData(sbyte[] data);
        bool AutoRefresh { get; set; }
        void ClearOnDemandData();
        int ColumnsCount { get; set; }
        byte[][] Data { get; set; }
        Color GridColor { get; set; }
        bool IsOnDemand { get; set; }
        float MaxX { get; set; }
        float MaxY { get; set; }
        float MinX { get; set; }
        float MinY { get; set; }
        Color PointColor { get; set; }
        int PointsX { get; set; }
        int PointsY { get; set; }
        void ResumeDraw();
        int RowsCount { get; set; }
        void StartOnDemandDraw();
        void SuspendDraw();
    }
}
