/*
 * Contract for a percent graph showing one Value in the Min..Max range, with MinLabel and MaxLabel
 * text, PercentColor, font, bounds and draw controls.
 */
using System.Drawing;

namespace CustomControls.Graph.ImageDraw
{
    public interface IPercentGraph
    {
        bool AutoRefresh { get; set; }
        Font Font { get; set; }
        Color ForeColor { get; set; }
        float Max { get; set; }
        string MaxLabel { get; set; }
        
        float MaxX { get; set; }
        float MaxY { get; set; }
        float Min { get; set; }
        string MinLabel { get; set; }

        float MinX { get; set; }
        float MinY { get; set; }
        Color PercentColor { get; set; }
        void ResumeDraw();
        void SuspendDraw();
        float Value { get; set; }

    }
}
