/*
 * Contract for a curve graph that holds Values and Labels with a Title and an X description. Min
 * and Max are a value range kept apart from the MinX..MaxY bounds. ConstPointCount and ShowValue
 * are further display settings.
 */
namespace CustomControls.Graph.ImageDraw
{
    public interface ICurveGraph
    {
        bool AutoRefresh { get; set; }
        int ConstPointCount { get; set; }
        string DescriptionX { get; set; }
        System.Drawing.Font Font { get; set; }
        System.Drawing.Color ForeColor { get; set; }
        string[] Labels { get; set; }
        System.Drawing.Color LineColor { get; set; }
        float Max { get; set; }
        
        float MaxX { get; set; }
        float MaxY { get; set; }
        float Min { get; set; }

        float MinX { get; set; }
        float MinY { get; set; }
        System.Drawing.Color PointColor { get; set; }
        void ResumeDraw();
        bool ShowValue { get; set; }
        void SuspendDraw();
        string Title { get; set; }
        float[] Values { get; set; }

    }
}
