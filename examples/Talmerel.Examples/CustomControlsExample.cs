/*
 * Builds a demo of the CustomControls library on data generated in code, in two passes. Run first
 * draws each ImageDraw graph onto a blank bitmap and saves it as a PNG, then opens a three-tab
 * window with the live controls. The overloaded Sample methods are the shared step between the two
 * passes: the same values go into a live graph control and into its ImageDraw counterpart, through
 * the interface both implement. Place sizes and adds every control. Two WinForms timers drive the
 * window after it opens: one closes the form after a delay, and one regenerates the ScreenBox
 * frame.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CustomControls;
using CustomControls.Graph;
using CustomControls.Graph.ImageDraw;

namespace Talmerel.Examples
{
    /// <summary>
    /// One window with every control of CustomControls on data made here (three tabs: controls,
    /// graphs, spectra), and every ImageDraw graph saved as a PNG.
    /// Arguments: [png-folder] [--close-after=SECONDS]; the folder defaults to
    /// "customcontrols-png", and --close-after closes the window by itself (for runs under Xvfb).
    /// </summary>
    public static class CustomControlsExample
    {
        /// <summary>
        /// Parses the arguments, writes the PNGs, then blocks in Application.Run until the window
        /// closes, and returns 0. Argument parsing and the PNG pass run before any window exists,
        /// so a failure there stops the run before the UI starts.
        /// </summary>
        public static int Run(string[] args)
        {
            // Any argument that is not a --close-after option replaces the folder, so when several
            // are given the last one wins; 0 for closeAfter means the window stays open.
            string folder = "customcontrols-png";
            int closeAfter = 0;
            foreach (string arg in args)
            {
                // 14 is the length of "--close-after=", so "--close-after=5" parses "5"; a value
                // that is not an integer makes int.Parse throw and ends the run.
                if (arg.StartsWith("--close-after=")) closeAfter = int.Parse(arg.Substring(14));
                else folder = arg;
            }

            // CreateDirectory does nothing when the folder already exists, and existing PNGs of
            // the same name are overwritten.
            Directory.CreateDirectory(folder);
            foreach (string name in SaveImageGraphs(folder))
            {
                Console.WriteLine("saved " + name);
            }

            Application.EnableVisualStyles();
            // The using block disposes the form, and with it its child controls, once
            // Application.Run returns.
            using (Form form = BuildWindow())
            {
                if (closeAfter > 0)
                {
                    // A WinForms Timer raises Tick on the UI thread, so closing the form from the
                    // handler is allowed; Interval is in milliseconds, hence the factor 1000 (5
                    // seconds gives 5000).
                    Timer close = new Timer();
                    close.Interval = closeAfter * 1000;
                    // Stopping first keeps a second Tick from calling Close on a form that is
                    // already closing.
                    close.Tick += delegate { close.Stop(); form.Close(); };
                    close.Start();
                }
                Application.Run(form);
            }
            return 0;
        }

        #region Sample data, shared by the controls and their ImageDraw twins
        /// <summary>
        /// Each overload sets its graph's values and ends with ResumeDraw, with one exception: the
        /// ISignGraph overload sets Data and does not call it.
        /// </summary>
        private static void Sample(IAnalogChannelGraph g) { g.Video = 12; g.Audio1 = 6; g.Audio2 = -3; g.Adj = 1; g.ResumeDraw(); }
        private static void Sample(IDigitalChannelGraph g) { g.QAM = 18; g.Adj = 4; g.ResumeDraw(); }
        private static void Sample(ICurveGraph g) { g.Max = 10; g.Title = "Level"; g.Values = new float[] { 2, 6, 4, 8, 5 }; g.Labels = new[] { "Mon", "Tue", "Wed", "Thu", "Fri" }; g.ForeColor = Color.Black; g.LineColor = Color.SteelBlue; g.PointColor = Color.OrangeRed; g.ResumeDraw(); }
        private static void Sample(IFrameLossGraph g) { g.LossPercent = 0.125f; g.ForeColor = Color.Black; g.FrameColor = Color.SeaGreen; g.LossFrameColor = Color.IndianRed; g.ResumeDraw(); }
        private static void Sample(IHistogramGraph g) { g.Max = 10; g.Title = "Errors"; g.Values = new float[] { 3, 7, 5 }; g.Labels = new[] { "CRC", "Align", "Drop" }; g.Colors = new[] { Color.IndianRed, Color.SeaGreen, Color.SteelBlue }; g.ResumeDraw(); }
        private static void Sample(IPercentGraph g) { g.Value = 64; g.PercentColor = Color.SeaGreen; g.ResumeDraw(); }
        private static void Sample(IPieGraph g) { g.Value = 35; g.Caption = "Load"; g.PieColor = Color.LightSkyBlue; g.PointerColor = Color.Red; g.ResumeDraw(); }
        private static void Sample(ITandFGraph g)
        {
            // Shares from 0 to 1; each group (frames, traffic, sizes) adds up to 1.
            g.Test = 0.40f; g.VLAN = 0.25f; g.NonTest = 0.35f;
            g.Unicast = 0.60f; g.Broadcast = 0.10f; g.Multicast = 0.25f; g.Pause = 0.05f;
            g.F64T127 = 0.30f; g.F512T1023 = 0.50f; g.Up1518 = 0.20f;
            g.ForeColor = Color.Black;
            g.TestColor = Color.SeaGreen; g.VLANColor = Color.Gold; g.NonTestColor = Color.LightSkyBlue;
            g.UnicastColor = Color.SteelBlue; g.BroadcastColor = Color.IndianRed; g.MulticastColor = Color.MediumPurple; g.PauseColor = Color.Orange;
            g.F64T127Color = Color.LightGreen; g.F512T1023Color = Color.CornflowerBlue; g.Up1518Color = Color.Salmon;
            g.ResumeDraw();
        }
        private static void Sample(ISignGraph g) { g.ForeColor = Color.Black; g.Data = Wave(); }

        /// <summary>
        /// Builds a 128 by 128 one-bit image as 16 byte columns of 128 rows each, then hands it to
        /// the graph as Data.
        /// </summary>
        private static void Sample(IConstellationGraph g)
        {
            g.ColumnsCount = 4;
            g.RowsCount = 4;
            g.GridColor = Color.Gray;
            g.PointColor = Color.Yellow;
            // A 16-QAM cloud: 16 points per symbol, bits packed 8 points a byte.
            byte[][] data = new byte[16][];
            // The fixed seed makes the scatter the same on every run.
            Random random = new Random(4);
            for (int x = 0; x < 16; x++) data[x] = new byte[128];
            // 640 samples, 40 for each of the 16 grid points; s % 4 picks the column and s / 4 % 4
            // the row, so the points sit at 16, 48, 80 and 112 on each axis, each jittered by -6
            // to +6.
            for (int s = 0; s < 16 * 40; s++)
            {
                int px = 16 + 32 * (s % 4) + random.Next(-6, 7);
                int py = 16 + 32 * (s / 4 % 4) + random.Next(-6, 7);
                // px / 8 selects the byte column and 7 - px % 8 the bit, most significant first;
                // px = 50 sets bit 5 (mask 0x20) of data[6][py]. Pixel coordinates stay within
                // 10..118, inside the 16 by 128 array.
                data[px / 8][py] |= (byte)(1 << (7 - px % 8));
            }
            g.Data = data;
            g.ResumeDraw();
        }

        /// <summary>
        /// Three sine curves of 20 points each, x from 0 to 95 in steps of 5 and y = 50 ± 30; the
        /// phase shift c separates them. The axis limits of 0..100 hold every point.
        /// </summary>
        private static void Sample(IMultiCurveGraph g)
        {
            CurveData[] curves = new CurveData[3];
            for (int c = 0; c < 3; c++)
            {
                PointF[] points = new PointF[20];
                for (int i = 0; i < 20; i++) points[i] = new PointF(i * 5, 50 + 30 * (float)Math.Sin(i / 3.0 + c));
                // The line colour is black for all three curves; the indexed array gives each
                // curve its own point colour: red, green, blue.
                curves[c] = new CurveData(points, Color.Black, new[] { Color.Red, Color.Green, Color.Blue }[c], "Curve " + (c + 1));
            }
            g.MinXValue = 0;
            g.MaxXValue = 100;
            g.MinYValue = 0;
            g.MaxYValue = 100;
            g.Data = curves;
            g.ResumeDraw();
        }

        /// <summary>x, y pairs of a sine wave inside ImageSignGraph's 3..238 by 100..208 area.</summary>
        private static short[] Wave()
        {
            // Interleaved pairs: element 2i holds x and element 2i + 1 holds y, 120 shorts for 60
            // points.
            short[] data = new short[2 * 60];
            for (int i = 0; i < 60; i++)
            {
                // x starts at 5 and steps by 4; y swings 45 around 154, so it stays within
                // 109..199.
                data[2 * i] = (short)(5 + i * 4);
                data[2 * i + 1] = (short)(154 + 45 * Math.Sin(i / 5.0));
            }
            return data;
        }

        /// <summary>
        /// Two traces over 200 x positions: a live line, plus a point trace drawn 5 above it as a
        /// peak hold.
        /// </summary>
        private static SpectrumData[] Spectrum(int phase)
        {
            PointF[] live = new PointF[200];
            PointF[] peak = new PointF[200];
            for (int i = 0; i < 200; i++)
            {
                // A floor of -70 with a 3 dB ripple, a fixed peak of +25 at x = 140, and a +40
                // peak at 60 + phase % 80 that moves with phase. For phase 30 the moving peak sits
                // at x = 90, near -30.
                double level = -70 + 40 * Math.Exp(-Math.Pow((i - 60 - phase % 80) / 8.0, 2)) + 25 * Math.Exp(-Math.Pow((i - 140) / 5.0, 2)) + 3 * Math.Sin(i * 1.7 + phase);
                live[i] = new PointF(i, (float)level);
                peak[i] = new PointF(i, (float)level + 5);
            }
            return new[]
            {
                new SpectrumData(live, new[] { Color.Gold }, SpectrumStyles.Line, true),
                new SpectrumData(peak, new[] { Color.Red }, SpectrumStyles.Point, true),
            };
        }
        #endregion

        #region ImageDraw graphs
        /// <summary>
        /// Returns the full paths of the saved files, in the same order as graphs.
        /// </summary>
        private static string[] SaveImageGraphs(string folder)
        {
            // The names array below lines up with this list by index, so an entry added to either
            // list needs a matching entry in the other.
            Action<Image>[] graphs =
            {
                b => Sample(new ImageAnalogChannelGraph(b)),
                b => Sample(new ImageConstellationGraph(b)),
                b => Sample(new ImageCurveGraph(b)),
                b => Sample(new ImageDigitalChannelGraph(b)),
                b => Sample(new ImageFrameLossGraph(b)),
                b => Sample(new ImageHistogramGraph(b)),
                b => Sample(new ImageMultiCurveGraph(b)),
                b => Sample(new ImagePercentGraph(b)),
                b => Sample(new ImagePieGraph(b)),
                b => Sample(new ImageSignGraph(b)),
                b => Sample(new ImageTandFGraph(b)),
            };
            string[] names = { "AnalogChannel", "Constellation", "Curve", "DigitalChannel", "FrameLoss", "Histogram", "MultiCurve", "Percent", "Pie", "Sign", "TandF" };
            string[] files = new string[graphs.Length];
            for (int i = 0; i < graphs.Length; i++)
            {
                // Every graph gets its own 400 by 300 bitmap, disposed after saving.
                using (Bitmap bitmap = new Bitmap(400, 300))
                {
                    // A new Bitmap starts transparent, so the white fill gives every PNG an opaque
                    // background before the graph draws on it.
                    using (Graphics g = Graphics.FromImage(bitmap)) g.Clear(Color.White);
                    graphs[i](bitmap);
                    // For example, "Pie" becomes <folder>/ImagePieGraph.png.
                    files[i] = Path.Combine(folder, "Image" + names[i] + "Graph.png");
                    bitmap.Save(files[i], System.Drawing.Imaging.ImageFormat.Png);
                }
            }
            return files;
        }
        #endregion

        #region The window
        /// <summary>
        /// Returns a new bitmap filled with one colour. The caller owns it; the bitmaps built here
        /// stay with the controls that use them and are not disposed.
        /// </summary>
        private static Bitmap Solid(int width, int height, Color color)
        {
            Bitmap bitmap = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bitmap)) g.Clear(color);
            return bitmap;
        }

        /// <summary>An RGB565 frame for ScreenBox: colour bars that scroll with phase.</summary>
        private static byte[] Frame(int width, int height, int phase)
        {
            // Eight RGB565 colours: white, yellow, cyan, green, magenta, red, blue, black.
            ushort[] bars = { 0xFFFF, 0xFFE0, 0x07FF, 0x07E0, 0xF81F, 0xF800, 0x001F, 0x0000 };
            byte[] bytes = new byte[width * height * 2];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    // The x + phase offset scrolls the bars across the width. With width 240 and
                    // phase 0, x = 30 lands in bar 30 * 8 / 240 = 1, yellow; each +4 of phase
                    // shifts the bars 4 pixels left, wrapping through % bars.Length.
                    ushort pixel = bars[((x + phase) * bars.Length / width) % bars.Length];
                    // Below three quarters of the height the bars give way to a ramp: x sets red
                    // from 0 to 30, y % 64 sets green, and blue stays 0.
                    if (y > height * 3 / 4) pixel = (ushort)((x * 31 / width) << 11 | (y % 64) << 5);
                    // Each pixel is stored as two bytes, low byte first.
                    bytes[2 * (y * width + x)] = (byte)pixel;
                    bytes[2 * (y * width + x) + 1] = (byte)(pixel >> 8);
                }
            }
            return bytes;
        }

        /// <summary>
        /// Bounds are set before the control joins its parent. Returning the control as its own
        /// type lets a caller create, place and keep a typed reference in one expression.
        /// </summary>
        private static T Place<T>(Control parent, T control, int x, int y, int width, int height) where T : Control
        {
            control.SetBounds(x, y, width, height);
            parent.Controls.Add(control);
            return control;
        }

        /// <summary>
        /// Builds every tab before returning, so all controls exist before Application.Run shows
        /// the form.
        /// </summary>
        private static Form BuildWindow()
        {
            Form form = new Form();
            form.Text = "CustomControls";
            form.ClientSize = new Size(1100, 720);
            TabControl tabs = Place(form, new TabControl(), 0, 0, 1100, 720);
            tabs.Dock = DockStyle.Fill;
            TabPage controls = new TabPage("Controls");
            TabPage graphs = new TabPage("Graphs");
            TabPage spectra = new TabPage("Spectra");
            tabs.TabPages.AddRange(new[] { controls, graphs, spectra });
            // Only the Controls tab receives the form: it needs one as the owner of its message
            // boxes, and to hook FormClosed for its frame timer.
            AddControls(form, controls);
            AddGraphs(graphs);
            AddSpectra(spectra);
            return form;
        }

        /// <summary>
        /// Lays out the Controls tab. Several handlers capture locals (count, answer, phase), and
        /// those locals live as long as the handlers do.
        /// </summary>
        private static void AddControls(Form form, TabPage page)
        {
            // ImageButton with a click counter.
            Label clicks = Place(page, new Label(), 130, 15, 150, 20);
            clicks.Text = "0 clicks";
            ImageButton button = Place(page, new ImageButton(), 10, 10, 110, 30);
            button.UserImage = true;
            button.NormalImage = Solid(110, 30, Color.LightSteelBlue);
            button.HoverImage = Solid(110, 30, Color.SkyBlue);
            button.PushedImage = Solid(110, 30, Color.SteelBlue);
            button.DisabledImage = Solid(110, 30, Color.LightGray);
            button.Text = "Click me";
            button.TextVisible = true;
            int count = 0;
            // count lives in the closure, so every click increments the same variable.
            button.Click += delegate { count++; clicks.Text = count + " clicks"; };

            // The message box, opened from a button; the answer goes into the label.
            Label answer = Place(page, new Label(), 130, 55, 150, 20);
            Button ask = Place(page, new Button(), 10, 50, 110, 28);
            ask.Text = "Message box";
            ask.Click += delegate
            {
                // The label shows whichever DialogResult the box returns: Yes, No or Cancel.
                answer.Text = "Answer: " + MyMessageBox.Show(form, "Save the changes to the report?", "Report", MessageBoxButtons.YesNoCancel, MyMessageBoxIcon.Question);
            };

            // Address boxes.
            IPBox ip = Place(page, new IPBox(), 10, 95, 150, 18);
            ip.ShowPort = true;
            ip.IP = "192.168.1.20:8080";
            IPV6Box ip6 = Place(page, new IPV6Box(), 10, 120, 300, 18);
            ip6.IP = "fe80:0:0:0:202:b3ff:fe1e:8329";
            MACBox mac = Place(page, new MACBox(), 10, 145, 150, 18);
            mac.MAC = "00-1B-2C-3D-4E-5F";
            Label addresses = Place(page, new Label(), 320, 95, 260, 70);
            // All three change events share one handler, which rebuilds the label from the current
            // values of every box.
            EventHandler showAddresses = delegate { addresses.Text = ip.IP + "\n" + ip6.IP + "\n" + mac.MAC; };
            ip.IPChanged += showAddresses;
            ip6.IPChanged += showAddresses;
            mac.MACChanged += showAddresses;
            // A single call fills the label at startup, before any change event fires.
            showAddresses(null, EventArgs.Empty);

            // ComboBox, PictureBox, track bar and progress bar.
            global::CustomControls.Base.ComboBox combo = Place(page, new global::CustomControls.Base.ComboBox(), 10, 175, 150, 22);
            combo.Items.AddRange(new object[] { "QAM 64", "QAM 256", "Analog" });
            // Index 1 selects "QAM 256".
            combo.SelectedIndex = 1;
            global::CustomControls.Base.PictureBox picture = Place(page, new global::CustomControls.Base.PictureBox(), 170, 175, 64, 64);
            Bitmap logo = Solid(64, 64, Color.White);
            // The logo bitmap also goes to the TitlePanel below; both controls share one instance.
            using (Graphics g = Graphics.FromImage(logo)) g.FillEllipse(Brushes.OrangeRed, 8, 8, 48, 48);
            picture.Image = logo;
            CustomTrackBar track = Place(page, new CustomTrackBar(), 10, 250, 220, 24);
            track.LeftTrackImage = Solid(10, 6, Color.SteelBlue);
            track.RightTrackImage = Solid(10, 6, Color.LightGray);
            track.TrackImage = Solid(12, 20, Color.DimGray);
            track.ButtonSize = new Size(12, 20);
            track.MaxValue = 100;
            track.CurrentValue = 30;
            CustomProgressBar progress = Place(page, new CustomProgressBar(), 10, 285, 220, 14);
            progress.FillImage = Solid(8, 12, Color.LimeGreen);
            progress.HalfFillImage = Solid(8, 12, Color.YellowGreen);
            progress.EmptyImage = Solid(8, 12, Color.Gainsboro);
            progress.Maximum = 100;
            progress.Value = 70;

            // ColorTextView: lines coloured by their start.
            ColorTextView log = Place(page, new ColorTextView(), 10, 310, 300, 120);
            log.SetColor("ERROR", Color.Red);
            log.SetColor("WARN", Color.DarkOrange);
            log.Text = "INFO  connected to 127.0.0.1\r\nWARN  level low on channel 7\r\nERROR no lock on 474 MHz\r\nINFO  scan done";

            // Panels.
            GroupPanel group = Place(page, new GroupPanel(), 600, 10, 220, 90);
            group.Caption = "GroupPanel";
            // The label is placed inside the GroupPanel, so its coordinates are relative to the
            // group.
            Place(group, new Label(), 10, 35, 180, 20).Text = "A group with a caption";
            TitlePanel title = Place(page, new TitlePanel(), 600, 110, 220, 40);
            title.Title = "TitlePanel";
            title.Description = "with a description";
            title.DescriptionVisible = true;
            title.Image = logo;
            title.ImageVisible = true;
            ToolPannel tool = Place(page, new ToolPannel(), 600, 160, 220, 90);
            tool.Title = "ToolPannel";
            global::CustomControls.Base.Panel panel = Place(page, new global::CustomControls.Base.Panel(), 600, 260, 220, 40);
            panel.BackColor = Color.White;
            panel.BackColor2 = Color.SteelBlue;
            panel.MultiBackColor = true;
            panel.Caption = "Base.Panel";
            panel.UserDefinedBorder = true;
            panel.BorderColor = Color.Navy;

            // NewTable: OK counts, delete asks first.
            NewTable table = Place(page, new NewTable(), 600, 310, 280, 30);
            table.TableName = "Channel plan";
            table.TableClick += delegate { answer.Text = "Table opened"; };
            table.TableDelete += delegate (object sender, TableDeleteEventArgs e)
            {
                // Any answer other than Yes, including closing the box, sets Cancel and keeps the
                // table.
                e.Cancel = MyMessageBox.Show(form, "Delete the table?", "Channel plan", MessageBoxButtons.YesNo, MyMessageBoxIcon.Exclamation) != DialogResult.Yes;
            };

            // CustomGrid with cells of several styles; the buttons colour a row and a column.
            CustomGrid grid = Place(page, new CustomGrid(), 600, 360, 420, 110);
            grid.ColumnsCount = 4;
            grid.RowsCount = 5;
            string[] heads = { "Channel", "Level", "On", "Mode" };
            // Row 0 holds the column headings, so data rows run from 1 to 4.
            for (int c = 0; c < 4; c++) grid[0, c].Text = heads[c];
            for (int r = 1; r < 5; r++)
            {
                // Rows 1..4 give CH 7, 14, 21, 28 and levels 42.5, 45.0, 47.5, 50.0; the check box
                // is ticked on the odd rows 1 and 3.
                grid[r, 0].Text = "CH " + (r * 7);
                grid[r, 1].Style = CellStyles.NumericInput;
                grid[r, 1].DecimalPlaces = 1;
                grid[r, 1].Value = 40 + r * 2.5m;
                grid[r, 2].Style = CellStyles.CheckBox;
                grid[r, 2].Checked = r % 2 == 1;
                // The list items are assigned before the cell switches to the List style.
                grid[r, 3].ListItems = new[] { "QAM 64", "QAM 256" };
                grid[r, 3].Style = CellStyles.List;
            }
            grid.SetRowBackColorNoRefresh(0, Color.LightSteelBlue);
            Button flashRow = Place(page, new Button(), 600, 480, 130, 26);
            flashRow.Text = "Flash row 2";
            flashRow.Click += delegate { ControlUtility.TipGridRow(grid, 2); };
            Button flashColumn = Place(page, new Button(), 740, 480, 130, 26);
            flashColumn.Text = "Flash column 1";
            flashColumn.Click += delegate { ControlUtility.TipGridColumn(grid, 1); };

            // ScreenBox with a generated RGB565 frame that scrolls.
            ScreenBox screen = Place(page, new ScreenBox(), 330, 180, 240, 320);
            int phase = 0;
            // The frame size comes from ScreenBox itself, so the byte count is ScreenWidth *
            // ScreenHeight * 2.
            screen.Data = Frame(screen.ScreenWidth, screen.ScreenHeight, phase);
            Timer frames = new Timer();
            frames.Interval = 100;
            // Every 100 ms the bars move 4 pixels and a whole new frame replaces Data.
            frames.Tick += delegate { phase += 4; screen.Data = Frame(screen.ScreenWidth, screen.ScreenHeight, phase); };
            frames.Start();
            // The frame timer is stopped and disposed when the form closes, so no Tick reaches a
            // closed ScreenBox.
            form.FormClosed += delegate { frames.Stop(); frames.Dispose(); };
        }

        private static void AddGraphs(TabPage page)
        {
            // Twelve graph controls in a fixed order; the casts below rely on these indices.
            Control[] graphs =
            {
                new AnalogChannelGraph(), new DigitalChannelGraph(), new CurveGraph(), new HistogramGraph(),
                new MultiCurveGraph(), new PercentGraph(), new PieGraph(), new FrameLossGraph(),
                new TandFGraph(), new ConstellationGraph(), new DelayGraph(), new ThresholdGraph(),
            };
            for (int i = 0; i < graphs.Length; i++)
            {
                // Four per row in 260 by 210 cells, 270 apart horizontally and 220 vertically; i =
                // 5 lands in column 1, row 1, at (275, 225).
                Place(page, graphs[i], 5 + (i % 4) * 270, 5 + (i / 4) * 220, 260, 210);
            }
            Sample((IAnalogChannelGraph)graphs[0]);
            Sample((IDigitalChannelGraph)graphs[1]);
            Sample((ICurveGraph)graphs[2]);
            Sample((IHistogramGraph)graphs[3]);
            Sample((IMultiCurveGraph)graphs[4]);
            Sample((IPercentGraph)graphs[5]);
            Sample((IPieGraph)graphs[6]);
            Sample((IFrameLossGraph)graphs[7]);
            Sample((ITandFGraph)graphs[8]);
            Sample((IConstellationGraph)graphs[9]);
            DelayGraph delay = (DelayGraph)graphs[10];
            delay.Caption = "Delay";
            delay.ScaleUnit = "ms";
            delay.Max = 100;
            delay.FillColor = Color.SteelBlue;
            delay.ResumeDraw();
            ThresholdGraph threshold = (ThresholdGraph)graphs[11];
            threshold.MaxValue = 60;
            threshold.MinValue = 0;
            // The two thresholds differ: Level 42 falls inside 30..55, while MER 28 is below its
            // minimum of 32.
            threshold.Values = new[]
            {
                new ThresholdGraph.Threshold { Name = "Level", Value = 42, Min = 30, Max = 55, Tolerance = 3, ThresholdVisible = true, ToleranceVisible = true },
                new ThresholdGraph.Threshold { Name = "MER", Value = 28, Min = 32, Max = 50, Tolerance = 2, ThresholdVisible = true, ToleranceVisible = true },
            };
            threshold.ResumeDraw();
        }

        /// <summary>
        /// Each of the four spectrum controls gets the same 0..200 by -80..0 axes and its own
        /// phase, so the moving peak appears at x = 60, 90, 110 and 130 in turn. All generated
        /// levels fit in that range.
        /// </summary>
        private static void AddSpectra(TabPage page)
        {
            // Right-click the spectrum for its colour dialog.
            SpectrumGraph.CanChangeColor = true;
            SpectrumGraph spectrum = Place(page, new SpectrumGraph(), 5, 5, 530, 300);
            spectrum.BackColor = Color.Black;
            spectrum.ForeColor = Color.White;
            spectrum.CoordinateColor = Color.Gray;
            // Two, matching the two traces that Spectrum returns.
            spectrum.SpectrumColorCount = 2;
            spectrum.SetX(0, 200);
            spectrum.SetY(-80, 0);
            spectrum.LabelX = "MHz";
            spectrum.LabelY = "dBmV";
            spectrum.Data = Spectrum(0);
            spectrum.ResumeDraw();
            Place(page, new Label(), 5, 310, 530, 20).Text = "Right-click the spectrum to change its colours.";

            ScanGraph scan = Place(page, new ScanGraph(), 545, 5, 530, 330);
            scan.SetX(0, 200);
            scan.SetY(-80, 0);
            scan.Data = Spectrum(30);
            scan.ResumeDraw();

            IngressGraph ingress = Place(page, new IngressGraph(), 5, 340, 530, 330);
            ingress.SetX(0, 200);
            ingress.SetY(-80, 0);
            ingress.Data = Spectrum(50);
            ingress.ResumeDraw();

            CX180SpectrumGraph cx180 = Place(page, new CX180SpectrumGraph(), 545, 340, 530, 330);
            cx180.SetX(0, 200);
            cx180.SetY(-80, 0);
            cx180.Span = "200 MHz";
            cx180.CenterFrequency = "100 MHz";
            cx180.ResolutionBandwidth = "300 kHz";
            cx180.Dwell = "10 ms";
            cx180.Data = Spectrum(70);
            cx180.ResumeDraw();
        }
        #endregion
    }
}
