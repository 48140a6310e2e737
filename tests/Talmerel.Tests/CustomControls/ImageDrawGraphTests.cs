/*
 * Draws each ImageDraw graph with sample data into a blank bitmap and checks that enough pixels
 * changed. It then covers edge cases of the control graphs: a curve with no points, missing
 * labels, an assigned Y range, and on-demand points kept when auto refresh starts.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using CustomControls.Graph;
using CustomControls.Graph.ImageDraw;
using Xunit;

namespace Talmerel.Tests.CustomControls
{
    public class ImageDrawGraphTests
    {
        /// <summary>Each ImageDraw graph given sample data, drawing into the bitmap passed.</summary>
        internal static readonly Dictionary<string, Action<Bitmap>> Graphs = new Dictionary<string, Action<Bitmap>>
        {
            { "AnalogChannel", b => { ImageAnalogChannelGraph g = new ImageAnalogChannelGraph(b); g.Video = 10; g.Audio1 = 5; g.Audio2 = 3; g.Adj = 1; g.ResumeDraw(); } },
            { "Constellation", b => { ImageConstellationGraph g = new ImageConstellationGraph(b); g.ColumnsCount = 4; g.RowsCount = 4; g.GridColor = Color.Gray; g.PointColor = Color.Yellow; g.Data = Diagonal(); g.ResumeDraw(); } },
            { "Curve", b => { ImageCurveGraph g = new ImageCurveGraph(b); g.Max = 10; g.Values = new float[] { 1, 5, 3, 7 }; g.Labels = new[] { "a", "b", "c", "d" }; g.ResumeDraw(); } },
            { "DigitalChannel", b => { ImageDigitalChannelGraph g = new ImageDigitalChannelGraph(b); g.QAM = 30; g.Adj = 2; g.ResumeDraw(); } },
            { "FrameLoss", b => { ImageFrameLossGraph g = new ImageFrameLossGraph(b); g.LossPercent = 25; g.ResumeDraw(); } },
            { "Histogram", b => { ImageHistogramGraph g = new ImageHistogramGraph(b); g.Max = 10; g.Values = new float[] { 1, 5, 3 }; g.Labels = new[] { "a", "b", "c" }; g.Colors = new[] { Color.Red, Color.Green, Color.Blue }; g.ResumeDraw(); } },
            { "MultiCurve", b => { ImageMultiCurveGraph g = new ImageMultiCurveGraph(b); g.Data = new[] { new CurveData(new[] { new PointF(0, 0), new PointF(5, 5), new PointF(10, 2) }, Color.Red, Color.Blue, "one") }; g.ResumeDraw(); } },
            { "Percent", b => { ImagePercentGraph g = new ImagePercentGraph(b); g.Value = 40; g.ResumeDraw(); } },
            { "Pie", b => { ImagePieGraph g = new ImagePieGraph(b); g.Value = 40; g.ResumeDraw(); } },
            { "Sign", b => { ImageSignGraph g = new ImageSignGraph(b); g.ForeColor = Color.Black; g.Data = new short[] { 10, 110, 100, 200, 200, 150 }; } },
            { "TandF", b => { ImageTandFGraph g = new ImageTandFGraph(b); g.Unicast = 50; g.Test = 30; g.F64T127 = 20; g.ResumeDraw(); } },
        };

        /// <summary>
        /// Sixteen rows of 128 bytes, each holding 0xFF only at index i * 8, from byte 0 in row 0
        /// to byte 120 in row 15.
        /// </summary>
        private static byte[][] Diagonal()
        {
            byte[][] data = new byte[16][];
            for (int i = 0; i < 16; i++)
            {
                data[i] = new byte[128];
                data[i][i * 8] = 0xFF;
            }
            return data;
        }

        [Fact]
        public void EachGraphDrawsIntoTheImage()
        {
            foreach (KeyValuePair<string, Action<Bitmap>> graph in Graphs)
            {
                using (Bitmap bitmap = new Bitmap(320, 240))
                {
                    // Ten of the eleven actions end with ResumeDraw; Sign has none, so its Data
                    // setter alone must draw.
                    graph.Value(bitmap);
                    int drawn = 0;
                    // Every second pixel in each direction is sampled, 160 by 120 = 19200 samples;
                    // a new Bitmap is fully transparent, so any non-zero alpha was drawn, and more
                    // than 100 such samples must appear.
                    for (int y = 0; y < bitmap.Height; y += 2)
                        for (int x = 0; x < bitmap.Width; x += 2)
                            if (bitmap.GetPixel(x, y).A != 0) drawn++;
                    Assert.True(drawn > 100, graph.Key + " drew " + drawn + " sampled pixels");
                }
            }
        }

        [Fact]
        public void MultiCurveDataMayHoldACurveWithoutPoints()
        {
            using (Bitmap bitmap = new Bitmap(320, 240))
            {
                ImageMultiCurveGraph g = new ImageMultiCurveGraph(bitmap);
                // ResumeDraw comes first, so the Data setter meets a curve whose point list is
                // null with drawing already resumed.
                g.ResumeDraw();
                g.Data = new[] { new CurveData(null, Color.Red, Color.Blue, "empty"), new CurveData(new[] { new PointF(5, 5), new PointF(1, 2) }, Color.Red, Color.Blue, "two") };
                // The two points were given as (5, 5) then (1, 2); the test expects them ordered
                // by X, so the first X is 1.
                Assert.Equal(1, g.Data[1].Data[0].X);
            }
        }

        [Fact]
        public void CurveGraphDrawsWithoutLabels()
        {
            using (CurveGraph g = new CurveGraph())
            {
                g.Max = 10;
                g.Values = new float[] { 1, 5, 3 };
                g.Labels = null;
                // Passes by not throwing when Labels is null.
                g.ResumeDraw();
            }
        }

        [Fact]
        public void AnalogChannelGraphKeepsAnAssignedYRange()
        {
            using (AnalogChannelGraph g = new AnalogChannelGraph())
            {
                g.MaxY = 100;
                // MaxY is set before MinY, and both values must be kept as set.
                g.MinY = 10;
                Assert.Equal(new[] { 10f, 100f }, new[] { g.MinY, g.MaxY });
            }
        }

        [Fact]
        public void OnDemandPointsStayWhenAutoRefreshIsTurnedOn()
        {
            using (ConstellationGraph g = new ConstellationGraph())
            {
                g.Size = new Size(296, 296);
                g.ColumnsCount = 4;
                g.RowsCount = 4;
                g.PointColor = Color.Red;
                g.IsOnDemand = true;
                g.ResumeDraw();
                // One on-demand point of (10, 10) is added; turning AutoRefresh on must keep it,
                // so every pixel is scanned for the exact red.
                g.AddOnDemandData(new sbyte[] { 10, 10 });
                g.AutoRefresh = true;
                Bitmap image = (Bitmap)g.Image;
                bool red = false;
                for (int y = 0; y < image.Height; y++)
                    for (int x = 0; x < image.Width; x++)
                        if (image.GetPixel(x, y).ToArgb() == Color.Red.ToArgb()) red = true;
                Assert.True(red);
            }
        }
    }
}
