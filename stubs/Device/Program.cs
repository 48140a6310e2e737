// Stand-in for the remote-controlled device, which can't be had here. It listens with the
// project's own Talmerel.NetworkConnections.Server and answers the calls the remote-control plugin
// makes through the host (MethodConst codes as frame types, parameters marshalled with
// Common.Utility.Obj2Bytes), keeping an 800x480 screen drawn with GDI+.
// Usage: mono Device.exe [address] [port] [--remote-disabled] [--tx300s]
// (the Server listens on every interface; the address is only reported)
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;
using Common;
using Talmerel.NetworkConnections;
using Talmerel.Plugin;

namespace Talmerel.Device
{
    /// <summary>
    /// Starts the device's stand-in.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            string address = args.Length > 0 && !args[0].StartsWith("--") ? args[0] : "127.0.0.1";
            ushort port = args.Length > 1 && !args[1].StartsWith("--") ? ushort.Parse(args[1]) : DataConst.TP_PORT;
            bool remoteEnabled = Array.IndexOf(args, "--remote-disabled") < 0;
            bool notTx300S = Array.IndexOf(args, "--tx300s") < 0;

            DeviceServer device = new DeviceServer(remoteEnabled, notTx300S);
            if (!device.Start(port))
            {
                Console.Error.WriteLine("device: can't listen on port " + port);
                device.Dispose();
                return 1;
            }
            Console.WriteLine("device: listening on " + address + ":" + port);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }

    /// <summary>
    /// Answers each call frame with a frame of the same type holding the return value.
    /// </summary>
    public class DeviceServer : IDisposable
    {
        #region Fields

        private readonly Server _server = new Server();
        private readonly DeviceScreen _screen = new DeviceScreen();
        private readonly bool _remoteEnabled;
        private readonly bool _notTx300S;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates the device with the answers its options give.
        /// </summary>
        public DeviceServer(bool remoteEnabled, bool notTx300S)
        {
            _remoteEnabled = remoteEnabled;
            _notTx300S = notTx300S;
            _server.OnReceived += OnReceived;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Starts listening on the port.
        /// </summary>
        public bool Start(ushort port)
        {
            return _server.StartListening(port);
        }

        /// <summary>
        /// Stops listening and closes every connection.
        /// </summary>
        public void Dispose()
        {
            _server.Dispose();
        }

        private void OnReceived(object sender, IPEndPoint remote, IPEndPoint local, uint type, byte[] data)
        {
            byte[] answer;
            switch ((int)type)
            {
                case MethodConst.GetScreen:
                    answer = _screen.ToRgb565();
                    break;
                case MethodConst.SendMouseDown:
                case MethodConst.SendMouseUp:
                    _screen.Touch(Utility.BytesTo<int>(data, 0), Utility.BytesTo<int>(data, 4));
                    answer = Utility.Obj2Bytes(true);
                    break;
                case MethodConst.SendKeyDown:
                    _screen.KeyDown(Utility.BytesTo<int>(data, 0));
                    answer = Utility.Obj2Bytes(true);
                    break;
                case MethodConst.SendKeyUp:
                case MethodConst.SetStopWaitingFlag:
                    answer = Utility.Obj2Bytes(true);
                    break;
                case MethodConst.IsRemoteControlEnabled:
                    answer = Utility.Obj2Bytes(_remoteEnabled);
                    break;
                case MethodConst.NotTX300S:
                    answer = Utility.Obj2Bytes(_notTx300S);
                    break;
                default:
                    return;
            }
            _server.Send(remote, type, answer, DataConst.NORMAL_TIME_OUT);
        }

        #endregion
    }

    /// <summary>
    /// The device's screen: a title, a menu with one item highlighted, the last key pressed and a
    /// dot where the last touch went.
    /// </summary>
    public class DeviceScreen
    {
        #region Fields

        public const int Width = 800;
        public const int Height = 480;
        private const int MenuLeft = 40;
        private const int MenuTop = 80;
        private const int ItemWidth = 320;
        private const int ItemHeight = 60;
        private const int ItemGap = 10;

        private static readonly string[] Items = { "Measure", "Channel Plan", "Files", "Settings", "About" };

        private readonly object _locker = new object();
        private int _highlight;
        private int _opened = -1;
        private string _lastKey = "none";
        private Point _dot = new Point(-1, -1);

        #endregion

        #region Methods

        /// <summary>
        /// Moves the highlight (Up, Down), opens the highlighted item (Enter) or goes back (Esc,
        /// Home); every key is shown as the last one pressed.
        /// </summary>
        public void KeyDown(int code)
        {
            lock (_locker)
            {
                switch (code)
                {
                    case 0x67: _lastKey = "Up"; _highlight = Math.Max(0, _highlight - 1); break;
                    case 0x6c: _lastKey = "Down"; _highlight = Math.Min(Items.Length - 1, _highlight + 1); break;
                    case 0x1c: _lastKey = "Enter"; _opened = _highlight; break;
                    case 1: _lastKey = "Esc"; _opened = -1; break;
                    case 0x66: _lastKey = "Home"; _opened = -1; break;
                    case 0x69: _lastKey = "Left"; break;
                    case 0x6a: _lastKey = "Right"; break;
                    case 59: _lastKey = "F1"; break;
                    case 60: _lastKey = "F2"; break;
                    case 0x3d: _lastKey = "F3"; break;
                    case 0x3e: _lastKey = "F4"; break;
                    default: _lastKey = "key " + code; break;
                }
            }
        }

        /// <summary>
        /// Places the dot and highlights the menu item under it.
        /// </summary>
        public void Touch(int x, int y)
        {
            lock (_locker)
            {
                _dot = new Point(x, y);
                for (int i = 0; i < Items.Length; i++)
                {
                    if (ItemBounds(i).Contains(x, y))
                    {
                        _highlight = i;
                    }
                }
            }
        }

        /// <summary>
        /// Draws the screen and returns it as RGB565 (16-bit little-endian, rows top-down).
        /// </summary>
        public byte[] ToRgb565()
        {
            using (Bitmap bitmap = new Bitmap(Width, Height, PixelFormat.Format32bppArgb))
            {
                lock (_locker)
                {
                    Draw(bitmap);
                }
                BitmapData bits = bitmap.LockBits(new Rectangle(0, 0, Width, Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                int[] argb = new int[Width * Height];
                for (int row = 0; row < Height; row++)
                {
                    Marshal.Copy(bits.Scan0 + row * bits.Stride, argb, row * Width, Width);
                }
                bitmap.UnlockBits(bits);

                byte[] screen = new byte[Width * Height * 2];
                for (int i = 0; i < argb.Length; i++)
                {
                    int c = argb[i];
                    int pixel = ((c >> 8) & 0xF800) | ((c >> 5) & 0x07E0) | ((c >> 3) & 0x001F);
                    screen[i * 2] = (byte)pixel;
                    screen[i * 2 + 1] = (byte)(pixel >> 8);
                }
                return screen;
            }
        }

        private static Rectangle ItemBounds(int index)
        {
            return new Rectangle(MenuLeft, MenuTop + index * (ItemHeight + ItemGap), ItemWidth, ItemHeight);
        }

        private void Draw(Bitmap bitmap)
        {
            using (Graphics g = Graphics.FromImage(bitmap))
            using (Font title = new Font(FontFamily.GenericSansSerif, 24, FontStyle.Bold))
            using (Font text = new Font(FontFamily.GenericSansSerif, 16))
            {
                g.Clear(Color.FromArgb(20, 40, 80));
                g.DrawString("Device", title, Brushes.White, MenuLeft, 20);
                for (int i = 0; i < Items.Length; i++)
                {
                    Rectangle bounds = ItemBounds(i);
                    g.FillRectangle(i == _highlight ? Brushes.Orange : Brushes.SteelBlue, bounds);
                    g.DrawString(Items[i], text, Brushes.White, bounds.X + 12, bounds.Y + 16);
                }
                if (_opened >= 0)
                {
                    g.DrawString("Opened: " + Items[_opened], title, Brushes.Yellow, 420, 200);
                }
                g.DrawString("Last key: " + _lastKey, text, Brushes.White, 420, 420);
                if (_dot.X >= 0)
                {
                    g.FillEllipse(Brushes.Red, _dot.X - 6, _dot.Y - 6, 12, 12);
                }
            }
        }

        #endregion
    }
}
