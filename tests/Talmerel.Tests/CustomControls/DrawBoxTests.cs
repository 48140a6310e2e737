/*
 * Checks that both graph drawing boxes, the DrawBox control and the bitmap-backed ImageDrawBox,
 * show the same pixels after Optimize and after a later ResumeDraw as they showed before. Each
 * test builds a box with NewDrawBox or NewImageDrawBox, draws shapes, takes a snapshot with
 * Pixels, runs the operation and compares the two pixel arrays element by element. One test
 * instead reads single pixels of an unsmoothed box whose range is narrower than one unit.
 */
using System.Drawing;
using CustomControls.Graph;
using CustomControls.Graph.ImageDraw;
using Xunit;

namespace Talmerel.Tests.CustomControls
{
    public class DrawBoxTests
    {
        /// <summary>
        /// Flattens the bitmap into ARGB values in row-major order, at index y * Width + x, so that
        /// two images compare with one Assert.Equal; the cast throws if the Image is not a Bitmap.
        /// </summary>
        private static int[] Pixels(Image image)
        {
            Bitmap bitmap = (Bitmap)image;
            int[] pixels = new int[bitmap.Width * bitmap.Height];
            for (int y = 0; y < bitmap.Height; y++)
                for (int x = 0; x < bitmap.Width; x++)
                    pixels[y * bitmap.Width + x] = bitmap.GetPixel(x, y).ToArgb();
            return pixels;
        }

        /// <summary>The box (100 x 100 pixels) over the range 0..max both ways, cleared to white.</summary>
        private static DrawBox NewDrawBox(DrawBox box, float max)
        {
            box.MaxX = max;
            box.MaxY = max;
            box.BackColor = Color.White;
            // Clear and ResumeDraw run before any shape is drawn, so every snapshot starts from
            // the white background.
            box.Clear();
            box.ResumeDraw();
            return box;
        }

        /// <summary>
        /// Same setup as NewDrawBox for an ImageDrawBox over a bitmap the caller owns and disposes;
        /// the range 0..100 on both axes matches the 100 x 100 bitmaps the tests pass.
        /// </summary>
        private static ImageDrawBox NewImageDrawBox(Bitmap bitmap)
        {
            ImageDrawBox box = new ImageDrawBox(bitmap);
            box.MaxX = 100;
            box.MaxY = 100;
            box.BackColor = Color.White;
            box.Clear();
            box.ResumeDraw();
            return box;
        }

        [Fact]
        public void OptimizeKeepsEveryShapeThatShows()
        {
            using (DrawBox box = NewDrawBox(new DrawBox(), 100))
            {
                // Earlier shapes beside later ones, a smaller rectangle on a larger one, and a
                // taller cuboid under a shorter one.
                box.FillEllipse(Color.Red, 5, 5, 15, 15);
                box.FillEllipse(Color.Blue, 25, 25, 15, 15);
                box.FillPie(Color.Red, 5, 45, 15, 15, 0, 90);
                box.FillPie(Color.Blue, 25, 65, 15, 15, 0, 90);
                box.FillRectangle(Color.Green, 50, 0, 25, 25);
                box.FillRectangle(Color.Yellow, 55, 5, 10, 10);
                box.DrawCuboid(Color.Black, Color.Green, 1, 80, 40, 10, 10, 50);
                box.DrawCuboid(Color.Black, Color.Yellow, 1, 80, 40, 10, 10, 25);
                // The first snapshot is taken after ResumeDraw, so both sides of the comparison
                // come from the same kind of render.
                box.ResumeDraw();
                int[] before = Pixels(box.BackgroundImage);

                // Optimize may drop shapes, but the exact pixel match below fails if any dropped
                // shape was still visible, such as the smaller rectangle or the shorter cuboid
                // drawn over larger ones.
                box.Optimize();
                box.ResumeDraw();

                Assert.Equal(before, Pixels(box.BackgroundImage));
            }
        }

        [Fact]
        public void ImageOptimizeKeepsEveryShapeThatShows()
        {
            // Same shapes as the DrawBox test; pixels are read straight from the bitmap the box
            // draws on instead of BackgroundImage.
            using (Bitmap bitmap = new Bitmap(100, 100))
            {
                ImageDrawBox box = NewImageDrawBox(bitmap);
                box.FillEllipse(Color.Red, 5, 5, 15, 15);
                box.FillEllipse(Color.Blue, 25, 25, 15, 15);
                box.FillPie(Color.Red, 5, 45, 15, 15, 0, 90);
                box.FillPie(Color.Blue, 25, 65, 15, 15, 0, 90);
                box.FillRectangle(Color.Green, 50, 0, 25, 25);
                box.FillRectangle(Color.Yellow, 55, 5, 10, 10);
                box.DrawCuboid(Color.Black, Color.Green, 1, 80, 40, 10, 10, 50);
                box.DrawCuboid(Color.Black, Color.Yellow, 1, 80, 40, 10, 10, 25);
                box.ResumeDraw();
                int[] before = Pixels(bitmap);

                box.Optimize();
                box.ResumeDraw();

                Assert.Equal(before, Pixels(bitmap));
            }
        }

        [Fact]
        public void ShapesDrawnAfterARotationLookAsTheirReplay()
        {
            using (DrawBox box = NewDrawBox(new DrawBox(), 100))
            {
                box.RotateTransform(30);
                box.FillRectangle(Color.Red, 40, 20, 30, 10);
                box.DrawLine(Color.Blue, 2, 10, 10, 60, 10);
                // This snapshot is taken straight after drawing, before any ResumeDraw, so it
                // holds the shapes as first drawn under the 30-degree rotation.
                int[] drawn = Pixels(box.BackgroundImage);

                box.ResumeDraw();

                // The render after ResumeDraw must apply the rotation exactly as it was in effect
                // when each shape was drawn.
                Assert.Equal(Pixels(box.BackgroundImage), drawn);
            }
        }

        /// <summary>A DrawBox that draws without smoothing, as ConstellationGraph can.</summary>
        private class UnsmoothedDrawBox : DrawBox
        {
            public UnsmoothedDrawBox()
            {
                // Clearing the inherited _smooth flag in the constructor makes every drawing call
                // on this box take the unsmoothed path.
                _smooth = false;
            }
        }

        [Fact]
        public void UnsmoothedShapesAreScaledOverARangeNarrowerThanOne()
        {
            using (DrawBox box = NewDrawBox(new UnsmoothedDrawBox(), 0.5f))
            {
                // With the range 0..0.5 over 100 pixels, one unit is 200 pixels: x 0.1 to 0.3 is
                // columns 20 to 60, and y 0.3 lands on row 100 - 0.3 * 200 = 40, so (58, 38) lies
                // just inside that corner and (62, 42) just outside on both axes.
                box.FillRectangle(Color.Red, 0.1f, 0.3f, 0.2f, 0.2f);

                Bitmap bitmap = (Bitmap)box.BackgroundImage;
                Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(58, 38).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(62, 42).ToArgb());
            }
        }

        [Fact]
        public void ImageShapesDrawnAfterARotationLookAsTheirReplay()
        {
            using (Bitmap bitmap = new Bitmap(100, 100))
            {
                ImageDrawBox box = NewImageDrawBox(bitmap);
                box.RotateTransform(30);
                box.FillRectangle(Color.Red, 40, 20, 30, 10);
                box.DrawLine(Color.Blue, 2, 10, 10, 60, 10);
                // As in the DrawBox rotation test, the snapshot before ResumeDraw is the reference
                // the later render must match.
                int[] drawn = Pixels(bitmap);

                box.ResumeDraw();

                Assert.Equal(Pixels(bitmap), drawn);
            }
        }
    }
}
