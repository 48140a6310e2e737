/*
 * Contract for the TandF graph. Eight frame-size values, from Down64 through the F...T... ranges
 * to Up1518, each have a matching color. Size1String..Size8String give eight labels, the same
 * count as the size values. Unicast, Multicast, Broadcast and Pause each pair a value with a color
 * and a label string. Test, NonTest and VLAN pair only a value with a color. ShowFramesSize,
 * ShowFramesType and ShowTrafficType are three display toggles. Font, fore color, bounds and draw
 * controls complete the contract.
 */
using System.Drawing;

namespace CustomControls.Graph.ImageDraw
{
    public interface ITandFGraph
    {
        bool AutoRefresh { get; set; }
        float Broadcast { get; set; }
        Color BroadcastColor { get; set; }
        string BroadcastString { get; set; }
        float Down64 {get;set; }
        Color Down64Color {get;set; }
        float F1024T1279 {get;set; }
        Color F1024T1279Color {get;set; }
        float F1280T1518 {get;set; }
        Color F1280T1518Color {get; set; }
        float F128T255 {get; set; }
        Color F128T255Color {get;set; }
        float F256T511 {get; set; }
        Color F256T511Color {get;set; }
        float F512T1023 { get; set; }
        Color F512T1023Color { get; set; }
        float F64T127 { get; set; }
        Color F64T127Color { get; set; }
        Font Font { get; set; }
        Color ForeColor { get; set; }
        float MaxX { get; set; }
        float MaxY { get; set; }
        float MinX { get; set; }
        float MinY { get; set; }
        float Multicast { get; set; }
        Color MulticastColor { get; set; }
        string MulticastString { get; set; }
        float NonTest { get; set; }
        Color NonTestColor { get; set; }
        float Pause { get; set; }
        Color PauseColor { get; set; }
        string PauseString { get; set; }
        void ResumeDraw();
        bool ShowFramesSize { get; set; }
        bool ShowFramesType { get; set; }
        bool ShowTrafficType { get; set; }
        string Size1String { get; set; }
        string Size2String { get; set; }
        string Size3String { get; set; }
        string Size4String { get; set; }
        string Size5String { get; set; }
        string Size6String { get; set; }
        string Size7String { get; set; }
        string Size8String { get; set; }
        void SuspendDraw();
        float Test { get; set; }
        Color TestColor { get; set; }
        float Unicast { get; set; }
        Color UnicastColor { get; set; }
        string UnicastString { get; set; }
        float Up1518 { get; set; }
        Color Up1518Color { get; set; }
        float VLAN { get; set; }
        Color VLANColor { get; set; }
    }
}
