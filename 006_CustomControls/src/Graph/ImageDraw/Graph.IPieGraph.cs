/*
 * Contract for a pie graph with one Value in the Min..Max range. It also has end labels MinLabel
 * and MaxLabel, a Caption, separate PieColor and PointerColor, and the usual bounds and draw
 * controls.
 */
using System.Drawing;

namespace CustomControls.Graph.ImageDraw
{
    public interface IPieGraph
    {
        bool AutoRefresh { get; set; }
        string Caption { get; set; }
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
        Color PieColor { get; set; }
        Color PointerColor { get; set; }
        void ResumeDraw();
        void SuspendDraw();
        float Value { get; set; }

    }
}
