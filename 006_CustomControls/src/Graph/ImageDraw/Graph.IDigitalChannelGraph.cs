/*
 * Contract for a digital channel graph, laid out like the analog one but with two values, QAM and
 * Adj. Each has Min and Max limits, an AnotherMin and AnotherMax pair, a visibility flag and a
 * location-marker flag. Caption and Caption1 are two text settings, and the four colors match the
 * analog contract. MinX..MaxY, AutoRefresh, SuspendDraw and ResumeDraw complete it.
 */
namespace CustomControls.Graph.ImageDraw
{
    public interface IDigitalChannelGraph
    {
        float Adj { get; set; }
        bool AdjLocationVisible { get; set; }
        bool AdjVisible { get; set; }
        System.Drawing.Color AnotherLocatoinColor { get; set; }
        float AnotherMaxAdj { get; set; }
        float AnotherMaxQAM { get; set; }
        float AnotherMinAdj { get; set; }
        float AnotherMinQAM { get; set; }
        bool AutoRefresh { get; set; }
        string Caption { get; set; }
        string Caption1 { get; set; }
        
        System.Drawing.Color FailedColor { get; set; }
        System.Drawing.Color LocationColor { get; set; }
        float MaxAdj { get; set; }
        float MaxQAM { get; set; }
        float MaxX { get; set; }
        float MaxY { get; set; }
        float MinAdj { get; set; }
        float MinQAM { get; set; }
        float MinX { get; set; }
        float MinY { get; set; }
        System.Drawing.Color NormalColor { get; set; }
        float QAM { get; set; }
        bool QAMLocationVisible { get; set; }
        bool QAMVisible { get; set; }
        void ResumeDraw();
        bool ShowAnotherLocation { get; set; }
        void SuspendDraw();
        System.Drawing.Color WarningColor { get; set; }

    }
}
