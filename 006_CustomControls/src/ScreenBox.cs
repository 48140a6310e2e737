/*
 * Displays a raw 16-bit framebuffer, two bytes per pixel, as a background image stretched over the
 * control, and can record timed snapshots of it. Setting Data copies a full frame into a private
 * buffer, and BuildImage expands it to 32-bit pixels in the bitmap that serves as BackgroundImage,
 * then repaints. StartCapture clears earlier snapshots and starts a one-second UI timer. Each tick
 * clones the current bitmap into a list trimmed to ImageBufferCount and raises OnCapture, until
 * StopCapture halts it. Disabling swaps in a grayscale copy, and re-enabling restores the colour
 * frame.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace CustomControls
{
    [DefaultProperty("Data")]
    public class ScreenBox : Control
    {
        /// <summary>
        /// Destroys the image list.
        /// </summary>
        /// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The flag makes resource release happen once, while later calls still reach
            // base.Dispose. Resources are released whether disposing is true or false.
            if (!_isDisposed)
            {
                // Stopping the timer first means no further tick clones the frame bitmap after it
                // has been disposed.
                _timer.Stop();
                _timer.Dispose();

                if (_image != null)
                {
                    _image.Dispose();
                }

                if (_disabledImage != null)
                {
                    _disabledImage.Dispose();
                }

                // Stored snapshots belong to the control, including any handed out by GetImages,
                // so arrays callers still hold now reference disposed bitmaps.
                foreach (Bitmap img in _images)
                {
                    if (img != null)
                    {
                        img.Dispose();
                    }
                }

                _images.Clear();
            }

            _isDisposed = true;
            
            base.Dispose(disposing);
        }

        /// <summary>
        /// Raw frame of ScreenWidth * ScreenHeight * 2 bytes. Data must match this length exactly:
        /// 240 x 320 gives 153600.
        /// </summary>
        private byte[] _bytes = null;
        private int _screenWidth = 0;
        private int _screenHeight = 0;
        private Bitmap _image = null;
        private Bitmap _disabledImage = null;
        /// <summary>
        /// Lock object taken wherever _image is replaced, filled with pixels or swapped with its
        /// grayscale copy.
        /// </summary>
        private Object _objImage = new Object();
        /// <summary>
        /// A Windows Forms timer, so ticks run on the UI thread that owns the control.
        /// </summary>
        private Timer _timer = null;
        private bool _isDisposed = false;
        private List<Bitmap> _images = new List<Bitmap>();
        /// <summary>
        /// Snapshot limit. int.MaxValue keeps every capture until StartCapture or Dispose clears
        /// them.
        /// </summary>
        private int _imageBufferCount = int.MaxValue;

        public ScreenBox()
        {
            SetStyle(ControlStyles.UserPaint
                   | ControlStyles.ResizeRedraw
                   | ControlStyles.SupportsTransparentBackColor
                   | ControlStyles.AllPaintingInWmPaint
                   | ControlStyles.OptimizedDoubleBuffer, true);

            _timer = new Timer();
            // One snapshot per second, and the first arrives one interval after StartCapture.
            _timer.Interval = 1000;
            _timer.Stop();
            _timer.Tick += new EventHandler(_timer_Tick);

            _screenWidth = 240;
            _screenHeight = 320;
            _bytes = new byte[_screenWidth * _screenHeight * 2];
            _image = new Bitmap(_screenWidth, _screenHeight);
            // The frame is shown through BackgroundImage stretched to the control, so screen size
            // and control size are independent.
            base.BackgroundImage = _image;
            base.BackgroundImageLayout = ImageLayout.Stretch;
        }

        [Description("The width of the screen")]
        [DefaultValue(240)]
        public int ScreenWidth
        {
            get
            {
                return _screenWidth;
            }
            set
            {
                // Each size change allocates a fresh zeroed buffer and a blank bitmap. The
                // previous frame is lost, Data must then be sent at the new size, and stored
                // snapshots keep their old size.
                _screenWidth = value;
                _bytes = new byte[_screenWidth * _screenHeight * 2];

                lock (_objImage)
                {
                    _image = new Bitmap(_screenWidth, _screenHeight);
                    base.BackgroundImage = _image;
                }
            }
        }

        [DefaultValue(320)]
        [Description("The height of the screen")]
        public int ScreenHeight
        {
            get
            {
                return _screenHeight;
            }
            set
            {
                _screenHeight = value;
                _bytes = new byte[_screenWidth * _screenHeight * 2];

                lock (_objImage)
                {
                    _image = new Bitmap(_screenWidth, _screenHeight);
                    base.BackgroundImage = _image;
                }
            }
        }

        public override Image BackgroundImage
        {
            get
            {
                return base.BackgroundImage;
            }
            set
            {
                // The assigned value is ignored, and any set re-attaches the control's own frame
                // bitmap.
                base.BackgroundImage = _image;
            }
        }

        public byte[] Data
        {
            set
            {
                // Null leaves the current frame in place. A wrong length throws before anything is
                // copied.
                if (value == null)
                {
                    return;
                }

                if (value.Length != _bytes.Length)
                {
                    throw new Exception("Invalid data, array length must the same.");
                }

                // The array is copied, so the caller may reuse it for the next frame.
                Array.Copy(value, _bytes, _bytes.Length);
                BuildImage();
            }
        }

        public int ImageBufferCount
        {
            get
            {
                return _imageBufferCount;
            }
            set
            {
                // The new limit applies at once to stored frames and to every later tick.
                _imageBufferCount = value;

                lock (_images)
                {
                    if (_images.Count > value)
                    {
                        // The list is oldest first, so shrinking disposes and drops the oldest
                        // snapshots.
                        _images.GetRange(0, _images.Count - value).ForEach(b => b.Dispose());
                        _images.RemoveRange(0, _images.Count - value);
                    }
                }
            }
        }

        public int CapturedImageCount
        {
            get
            {
                return _images.Count;
            }
        }

        public void StartCapture()
        {
            // A call while capture is running keeps the existing snapshots instead of clearing
            // them.
            if (_timer.Enabled)
            {
                return;
            }

            lock (_images)
            {
                foreach (Bitmap b in _images)
                {
                    b.Dispose();
                }

                _images.Clear();

                _timer.Start();
            }
        }

        public void StopCapture()
        {
            _timer.Stop();
        }

        public Bitmap[] GetImages()
        {
            // ToArray copies only references. The bitmaps stay owned by the control and are
            // disposed by a later StartCapture, a trim or Dispose.
            return _images.ToArray();
        }

        private void BuildImage()
        {
            // Frames set while disabled are copied into _bytes but not drawn. Re-enabling shows
            // the last frame built until Data is set again.
            if (!Enabled)
            {
                return;
            }

            lock (_objImage)
            {
                // libgdiplus cannot lock RGB565, so each little-endian 5-6-5 pixel is widened to
                // 32 bpp here (top bits repeated into the low ones: 0x1F becomes 0xFF). Rows of 32
                // bpp pixels have no padding, so they are copied back to back.
                int[] pixels = new int[_bytes.Length / 2];
                for (int i = 0; i < pixels.Length; i++)
                {
                    // Example: bytes 0x1F, 0xF8 give v = 0xF81F, so r = 0x1F, g = 0 and b = 0x1F,
                    // which yields the pixel 0xFFFF00FF.
                    int v = _bytes[2 * i] | (_bytes[2 * i + 1] << 8);
                    int r = (v >> 11) & 0x1F, g = (v >> 5) & 0x3F, b = v & 0x1F;
                    pixels[i] = unchecked((int)0xFF000000) | (((r << 3) | (r >> 2)) << 16) | (((g << 2) | (g >> 4)) << 8) | ((b << 3) | (b >> 2));
                }
                BitmapData bmpData = _image.LockBits(new Rectangle(0, 0, _image.Width, _image.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                Marshal.Copy(pixels, 0, bmpData.Scan0, pixels.Length);
                _image.UnlockBits(bmpData);
            }

            // Refresh repaints immediately instead of queueing an invalidation, so each frame is
            // on screen before the Data setter returns.
            Refresh();
        }

        private void _timer_Tick(object sender, EventArgs e)
        {
            // Trim, add and handler run under the same lock that StartCapture and ImageBufferCount
            // take.
            lock (_images)
            {
                if (_images.Count >= _imageBufferCount)
                {
                    // Trims so that after the Add below the buffer holds exactly _imageBufferCount
                    // frames: with a limit of 5 and 5 stored, one oldest frame is disposed and removed.
                    _images.GetRange(0, _images.Count - _imageBufferCount + 1).ForEach(b => b.Dispose());
                    _images.RemoveRange(0, _images.Count - _imageBufferCount + 1);
                }

                // A copy, so later Data does not change stored snapshots; a clone, which libgdiplus
                // can flip when the frames are saved. The handler below runs while the buffer lock
                // is held.
                _images.Add((Bitmap)_image.Clone());
                // Subscribers find the new frame as the last element of GetImages.
                EventHandler handler = OnCapture;

                if (handler != null)
                {
                    handler.Invoke(this, new EventArgs());
                }
            }
        }


        protected override void OnEnabledChanged(EventArgs e)
        {
            // Enabling puts the colour frame back as the background.
            if (Enabled)
            {
                lock (_objImage)
                {
                    base.BackgroundImage = _image;
                }
            }
            else
            {
                lock (_objImage)
                {
                    if (_image != null)
                    {
                        // The grayscale image is built on a copy, so _image keeps the colour frame
                        // for re-enabling and later Data.
                        _disabledImage = new Bitmap(_image);
                        int width = _disabledImage.Width;
                        int height = _disabledImage.Height;

                        // Locking as 24 bpp yields B, G, R byte triples. Stride includes any row
                        // padding, so rows are indexed by Stride rather than width * 3.
                        BitmapData bmpData = _disabledImage.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

                        byte[] bytes = new byte[bmpData.Stride * height];

                        Marshal.Copy(bmpData.Scan0, bytes, 0, bytes.Length);

                        for (int h = 0; h < height; h++)
                        {
                            for (int w = 0; w < width; w++)
                            {
                                // Each pixel becomes its luma, 0.299 R + 0.587 G + 0.114 B,
                                // written into all three channels. For example, pure red with R
                                // 255 gives 76.
                                bytes[(h * bmpData.Stride) + (w * 3) + 0] =
                                    bytes[(h * bmpData.Stride) + (w * 3) + 2] =
                                    bytes[(h * bmpData.Stride) + (w * 3) + 1] = (byte)(.299 * bytes[(h * bmpData.Stride) + (w * 3) + 2]
                                    + .587 * bytes[(h * bmpData.Stride) + (w * 3) + 1] + .114 * bytes[(h * bmpData.Stride) + (w * 3) + 0]);
                            }
                        }

                        Marshal.Copy(bytes, 0, bmpData.Scan0, bytes.Length);

                        _disabledImage.UnlockBits(bmpData);

                        base.BackgroundImage = _disabledImage;
                    }
                }
            }

            // The base call raises EnabledChanged after the background has been swapped.
            base.OnEnabledChanged(e);
        }

        public event EventHandler OnCapture;
    }
}
