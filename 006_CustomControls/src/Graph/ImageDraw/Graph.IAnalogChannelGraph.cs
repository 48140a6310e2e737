/*
 * Contract for a channel graph with four values: Video, Audio1, Audio2 and Adj. Each value has its
 * own Min and Max limits, a second AnotherMin and AnotherMax pair, a visibility flag and a
 * location-marker flag. ShowAnotherLocation and AnotherLocatoinColor sit beside that second set of
 * limits. NormalColor, WarningColor, FailedColor and LocationColor are its color settings, and
 * MinX..MaxY are a separate set of bounds. SuspendDraw, ResumeDraw and AutoRefresh are its drawing
 * controls, as in most graph contracts here.
 */
namespace CustomControls.Graph.ImageDraw
{
    public interface IAnalogChannelGraph
    {
        float Adj { get; set; }
        bool AdjLocationVisible { get; set; }
        bool AdjVisible { get; set; }
        System.Drawing.Color AnotherLocatoinColor { get; set; }
        float AnotherMaxAdj { get; set; }
        float AnotherMaxAudio1 { get; set; }
        float AnotherMaxAudio2 { get; set; }
        float AnotherMaxVideo { get; set; }
        float AnotherMinAdj { get; set; }
        float AnotherMinAudio1 { get; set; }
        float AnotherMinAudio2 { get; set; }
        float AnotherMinVideo { get; set; }
        float Audio1 { get; set; }
        bool Audio1LocationVisible { get; set; }
        bool Audio1Visible { get; set; }
        float Audio2 { get; set; }
        bool Audio2LocationVisible { get; set; }
        bool Audio2Visible { get; set; }
        bool AutoRefresh { get; set; }
        System.Drawing.Color FailedColor { get; set; }
        System.Drawing.Color LocationColor { get; set; }
        float MaxAdj { get; set; }
        float MaxAudio1 { get; set; }
        float MaxAudio2 { get; set; }
        float MaxVideo { get; set; }
        
        float MaxX { get; set; }
        float MaxY { get; set; }
      
        float MinAdj { get; set; }
        float MinAudio1 { get; set; }
        float MinAudio2 { get; set; }
        float MinVideo { get; set; }
        
        float MinX { get; set; }
        float MinY { get; set; }
        System.Drawing.Color NormalColor { get; set; }
        void ResumeDraw();
        bool ShowAnotherLocation { get; set; }
        void SuspendDraw();
        float Video { get; set; }
        bool VideoLocationVisible { get; set; }
        bool VideoVisible { get; set; }
        System.Drawing.Color WarningColor { get; set; }

    }
}
