/*
 * Contract for a frame-loss graph: a LossPercent value with FrameColor and LossFrameColor, plus
 * font, fore color, bounds and draw controls.
 */
using System.Drawing;

namespace CustomControls.Graph.ImageDraw
{
    public interface IFrameLossGraph
    {
        bool AutoRefresh { get; set; }
        Font Font { get; set; }
        Color ForeColor { get; set; }
        Color FrameColor { get; set; }
        Color LossFrameColor { get; set; }
        float LossPercent { get; set; }
        float MaxX { get; set; }
        float MaxY { get; set; }
        float MinX { get; set; }
        float MinY { get; set; }
        void ResumeDraw();
        void SuspendDraw();
    }
}
