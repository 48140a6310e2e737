/*
 * Contract for a sign graph: short samples in Data, a fore color and MinX..MaxY bounds, with no
 * draw-suspension members.
 */
using System.Drawing;

namespace CustomControls.Graph.ImageDraw
{
    public interface ISignGraph
    {
        short[] Data { get; set; }
        Color ForeColor { get; set; }
       
        float MaxX { get; set; }
        float MaxY { get; set; }

        float MinX { get; set; }
        float MinY { get; set; }
    }
}
