/*
 * Tests ScreenBox, which turns 240 x 320 RGB565 frames into its background bitmap, shows the last
 * frame in grey while disabled, and keeps a bounded buffer of captured frames. Frame builds a
 * frame filled with one 16-bit value and Shown reads one pixel back from the box. The private
 * capture timer handler is invoked by reflection so that capture can be tested without waiting.
 */
using System;
using System.Drawing;
using System.Reflection;
using CustomControls;
using Xunit;

namespace Talmerel.Tests.CustomControls
{
    public class ScreenBoxTests
    {
        /// <summary>A 240x320 RGB565 frame (little-endian words) filled with one value.</summary>
        private static byte[] Frame(ushort pixel)
        {
            // Two bytes per pixel: 240 * 320 * 2 = 153600 bytes.
            byte[] bytes = new byte[240 * 320 * 2];
            for (int i = 0; i < bytes.Length; i += 2)
            {
                // Low byte first, then the high byte, as each little-endian word is laid out.
                bytes[i] = (byte)pixel;
                bytes[i + 1] = (byte)(pixel >> 8);
            }
            return bytes;
        }

        private static Color Shown(ScreenBox box, int x, int y)
        {
            return ((Bitmap)box.BackgroundImage).GetPixel(x, y);
        }

        [Fact]
        public void DataBecomesTheFramesPixels()
        {
            using (ScreenBox box = new ScreenBox())
            {
                byte[] frame = Frame(0xF800);
                // Pixel 1 is green, the last pixel blue and pixel 2 a mid grey.
                frame[2] = 0xE0; frame[3] = 0x07;
                // 0x8410 splits into 16 of 31 for red and blue and 32 of 63 for green, which the
                // assert below expects as 132, 130, 132.
                frame[4] = 0x10; frame[5] = 0x84;
                frame[frame.Length - 2] = 0x1F; frame[frame.Length - 1] = 0x00;
                box.Data = frame;

                Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), Shown(box, 0, 0).ToArgb());
                Assert.Equal(Color.FromArgb(0, 255, 0).ToArgb(), Shown(box, 1, 0).ToArgb());
                Assert.Equal(Color.FromArgb(132, 130, 132).ToArgb(), Shown(box, 2, 0).ToArgb());
                // The last pixel landing at (239, 319) shows row-major order with rows 240 pixels
                // wide.
                Assert.Equal(Color.FromArgb(0, 0, 255).ToArgb(), Shown(box, 239, 319).ToArgb());
            }
        }

        [Fact]
        public void DataOfAnotherLengthThrowsAndNullIsIgnored()
        {
            using (ScreenBox box = new ScreenBox())
            {
                box.Data = Frame(0xF800);
                // Assert.Throws needs the exact type, so a wrong length must raise a plain
                // Exception.
                Assert.Throws<Exception>(() => box.Data = new byte[10]);
                // null is ignored, so the red frame set before stays on screen.
                box.Data = null;
                Assert.Equal(Color.Red.ToArgb(), Shown(box, 0, 0).ToArgb());
            }
        }

        [Fact]
        public void DisabledBoxShowsTheLastFrameInGreyAndIgnoresNewData()
        {
            using (ScreenBox box = new ScreenBox())
            {
                box.Data = Frame(0xF800);
                box.Enabled = false;
                // Red in luma: .299 * 255.
                Assert.Equal(Color.FromArgb(76, 76, 76).ToArgb(), Shown(box, 0, 0).ToArgb());

                // Data set while disabled is dropped: enabling again shows the earlier red frame,
                // not this blue one.
                box.Data = Frame(0x001F);
                box.Enabled = true;
                Assert.Equal(Color.Red.ToArgb(), Shown(box, 0, 0).ToArgb());
            }
        }

        [Fact]
        public void DisposingDuringACaptureStopsTheCapture()
        {
            // Not in a using block, because the test disposes the box itself while capture is
            // running.
            ScreenBox box = new ScreenBox();
            box.Data = Frame(0xF800);
            box.StartCapture();
            box.Dispose();
            // The capture timer ticks every second; a tick after Dispose must not touch the box.
            for (int i = 0; i < 8; i++)
            {
                Ui.Pump();
            }
            Assert.Equal(0, box.CapturedImageCount);
        }

        [Fact]
        public void ACaptureBeyondItsBufferDisposesTheFramesItDrops()
        {
            using (ScreenBox box = new ScreenBox())
            {
                box.Data = Frame(0xF800);
                // With room for two frames, the third tick must push out the first captured frame.
                box.ImageBufferCount = 2;
                MethodInfo tick = typeof(ScreenBox).GetMethod("_timer_Tick", BindingFlags.Instance | BindingFlags.NonPublic);
                tick.Invoke(box, new object[] { null, EventArgs.Empty });
                // Kept from the first tick so that the test can check later that this frame was
                // disposed.
                Bitmap oldest = box.GetImages()[0];
                tick.Invoke(box, new object[] { null, EventArgs.Empty });
                tick.Invoke(box, new object[] { null, EventArgs.Empty });

                Assert.Equal(2, box.CapturedImageCount);
                Assert.DoesNotContain(oldest, box.GetImages());
                // A disposed Bitmap has no size any more.
                Assert.Throws<ArgumentException>(() => oldest.Width);
            }
        }
    }
}
