/*
 * Shows a spectrum plot inside a docked frame, with a top strip for start and end time plus a
 * frame-rate label, and a bottom grid of parameter, marker and peak/min readouts. Series handed to
 * Data get visibility flags stamped on them before they reach the inner IngressGraph, which draws
 * them and raises marker move, enter/leave, peak/min and color events that this control handles.
 * ShowMarkerData reads the marker positions back from the graph, picks one series or several,
 * interpolates the Y value under each vertical marker and writes text into the readout labels.
 * Clicking a readout label opens a hidden NumericUpDown seeded from the graph, and Leave or Enter
 * writes the edited value back. The Show and Search properties switch rows of the bottom grid
 * between 20 and 0 pixels and then resize the grid to the sum of its rows.
 */
namespace CustomControls.Graph
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    /// <summary>
    /// UserControl that owns one IngressGraph and keeps its marker readouts, captions, units and
    /// panel colors in step with it; most public members either forward to the graph or change the
    /// bottom grid's row layout.
    /// </summary>
    public class CX180SpectrumGraph : UserControl
    {
        /// <summary>
        /// Designer-built panels: pnSpan, pnCF, pnRBW and pnDwell hold the parameter rows, pnV1,
        /// pnV2 and panel9 hold the V1 to V3 vertical marker readouts, panel10 and panel11 the
        /// V1/V2 and V1/V3 differences, pnH1 and pnH2 the two horizontal marker readouts, pnST and
        /// pnET the top strip.
        /// </summary>
        private CustomControls.Base.Panel pnH1;
        private CustomControls.Base.Panel pnH2;
        private CustomControls.Base.Panel panel9;
        private CustomControls.Base.Panel pnV2;
        private CustomControls.Base.Panel pnV1;
        private CustomControls.Base.Panel pnCF;
        private CustomControls.Base.Panel pnDwell;
        private CustomControls.Base.Panel pnRBW;
        private CustomControls.Base.Panel pnSpan;
        private Label label2;
        private Label label4;
        private Label lbCF;
        private Label label14;
        private Label lbDwell;
        private Label label10;
        private Label lbST;
        private Label label7;
        private Label lbET;
        private Label label6;
        private Label lbSpan;
        private Label label8;
        private Label lbRB;
        private Label label12;
        private Label lbM4;
        private Label label11;
        private Label lbM5;
        private Label label3;
        private Label lbM3;
        private Label label9;
        private Label lbM2;
        private Label lbM1;
        private Label lbFPS;
        private TableLayoutPanel tableLayoutPanel2;
        private CustomControls.Base.Panel panel10;
        private Label lbM1M2;
        private Label label13;
        private CustomControls.Base.Panel panel11;
        private Label lbM1M3;
        private Label label16;
        /// <summary>
        /// Hidden editors, one per marker; a readout's MouseDown shows its editor, and Leave or
        /// Enter commits the value back to the graph and hides it again.
        /// </summary>
        private NumericUpDown nudM1;
        private NumericUpDown nudM4;
        private NumericUpDown nudM5;
        private NumericUpDown nudM3;
        private NumericUpDown nudM2;
        private TableLayoutPanel tableLayoutPanel1;
        private IngressGraph ingressGraph;
        private CustomControls.Base.Panel pnET;
        private CustomControls.Base.Panel pnST;
        private ContextMenuStrip cmsChangeColors;
        private ToolStripMenuItem changeColorsToolStripMenuItem;
        private ColorDialog colorDialog;
        private CustomControls.Base.Panel pnMin;
        private Label lbMin;
        private Label label15;
        private CustomControls.Base.Panel pnPeak;
        private Label lbPeak;
        private Label label5;
        /// <summary>
        /// Visibility flags for the four series. With three or four series, index 0 is min, 1 is
        /// data, 2 is peak and 3 is avg; with two series, index 0 is data and 1 is peak. The Data
        /// setter and ShowMarkerData both rely on this mapping.
        /// </summary>
        private bool _peakVisible = false;
        private bool _minVisible = false;
        private bool _avgVisible = false;
        private bool _dataVisible = true;
        /// <summary>
        /// Mirrors the visibility of the top strip (tableLayoutPanel1); ShowSTET writes both
        /// together.
        /// </summary>
        private bool _stetVisible = true;
        /// <summary>
        /// Tracks whether rows 0 and 1 of the bottom grid (span, center frequency, resolution
        /// bandwidth, dwell) are shown; starts true because InitializeComponent gives those rows a
        /// height of 20.
        /// </summary>
        private bool _paraVisible = true;
        /// <summary>
        /// Unit switch for every readout: true appends "dBuV", false appends "dBmV".
        /// </summary>
        private bool _uV = false;
        /// <summary>
        /// When true, marker X positions are printed as times, _xStartTime plus markX *
        /// _secondsPerStep seconds, instead of as frequencies in MHz.
        /// </summary>
        private bool _timeFormatX = false;
        private DateTime _xStartTime;
        private int _secondsPerStep;
        /// <summary>
        /// Multi-series readout modes. _show4Value is checked first in ShowMarkerData, and enabling
        /// either one through MarkerShow3Value or MarkerShow4Value clears the other.
        /// </summary>
        private bool _show3Value = false;
        private bool _show4Value = false;
        /// <summary>
        /// Captions written before each series value in the multi-series readout; _value1 goes with
        /// min, _value2 with data, _value3 with peak, _value4 with avg.
        /// </summary>
        private string _value1;
        private string _value2;
        private string _value3;
        private string _value4;
        /// <summary>
        /// Backing delegate for OnColorChanged, written only through the compare-and-swap loops in
        /// the event accessors.
        /// </summary>
        private ColorChangedHandler colorChangedHandler;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Custom accessors make subscribe and unsubscribe lock-free, so handlers can be added from
        /// several threads without losing one to a race.
        /// </summary>
        public event ColorChangedHandler OnColorChanged
        {
            add
            {
                ColorChangedHandler expected;
                ColorChangedHandler current = this.colorChangedHandler;
                // Read, combine, then publish only if the field still holds what was read. If
                // another thread swapped the field in between, CompareExchange returns that newer
                // value, the loop retries from it, and neither subscription is lost.
                do
                {
                    expected = current;
                    // Delegate.Combine builds a new invocation list and leaves the one in the
                    // field untouched, so a reader that already took the old list still invokes a
                    // consistent set.
                    ColorChangedHandler combined =
                        (ColorChangedHandler)Delegate.Combine(expected, value);
                    current = System.Threading.Interlocked.CompareExchange<ColorChangedHandler>(
                        ref this.colorChangedHandler, combined, expected);
                } while (current != expected);
            }
            remove
            {
                ColorChangedHandler expected;
                ColorChangedHandler current = this.colorChangedHandler;
                // Same retry loop with Delegate.Remove; removing a handler that is not subscribed
                // gives back the same list and the exchange succeeds without changing anything.
                do
                {
                    expected = current;
                    ColorChangedHandler combined =
                        (ColorChangedHandler)Delegate.Remove(expected, value);
                    current = System.Threading.Interlocked.CompareExchange<ColorChangedHandler>(
                        ref this.colorChangedHandler, combined, expected);
                } while (current != expected);
            }
        }

        /// <summary>
        /// Sets the painting styles, builds the child controls, then hooks the graph's color event.
        /// </summary>
        public CX180SpectrumGraph()
        {
            // User painting with optimized double buffering, plus a repaint on resize, so the
            // frame is redrawn whole instead of flickering.
            base.SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            // Must run before the next statement: ingressGraph is created inside
            // InitializeComponent, and subscribing earlier would dereference null.
            this.InitializeComponent();
            this.ingressGraph.OnColorChanged +=
                new ColorChangedHandler(this.ingressGraph_OnColorChanged);
        }

        /// <summary>
        /// Mirrors the graph's new colors onto the surrounding panels and then re-raises the change
        /// to this control's own subscribers with the same color array.
        /// </summary>
        private void ingressGraph_OnColorChanged(object sender, Color[] colors)
        {
            // The top strip takes the graph's main background color, while the bottom grid and its
            // readout panels take BackColor2, matching what the GraphBackColor and GraphBackColor2
            // setters do.
            this.tableLayoutPanel1.BackColor = this.pnST.BackColor = this.pnET.BackColor =
                this.ingressGraph.GraphBackColor;
            this.tableLayoutPanel2.BackColor = this.pnSpan.BackColor = this.pnRBW.BackColor =
                this.pnCF.BackColor = this.pnDwell.BackColor = this.pnV1.BackColor =
                this.pnV2.BackColor = this.pnH1.BackColor = this.pnH2.BackColor =
                this.ingressGraph.BackColor2;
            // Copies the field to a local before the null check, so a concurrent unsubscribe
            // cannot empty it between the check and the call.
            ColorChangedHandler handler = this.colorChangedHandler;
            if (handler != null)
            {
                handler(this, colors);
            }
        }

        /// <summary>
        /// Refreshes every marker readout from the graph's current marker positions and series.
        /// Vertical markers go through a multi-series or a single-series overload, horizontal
        /// markers only need their Y position. Any exception, for example from a series index the
        /// current Data array does not have, is swallowed and the labels keep their previous text.
        /// </summary>
        private void ShowMarkerData()
        {
            try
            {
                // Vertical readouts are refreshed only while vertical markers are shown; the
                // horizontal block further down is checked on its own, so either kind can update
                // without the other.
                if (this.ingressGraph.ShowVerticalMarkers)
                {
                    // Four-value mode: each visible series is copied into a fresh array, and
                    // hidden ones stay null so the four-argument overload skips them. This branch
                    // indexes Data[0] to Data[3] directly, so it expects all four series to be
                    // present.
                    if (this._show4Value)
                    {
                        PointF[] minData = null;
                        if (this._minVisible)
                        {
                            // Allocating a new array and copying into it gives the readout its own
                            // snapshot of the points, separate from the array the graph keeps.
                            minData = new PointF[this.ingressGraph.Data[0].Data.Length];
                            this.ingressGraph.Data[0].Data.CopyTo(
                                minData, 0);
                        }
                        PointF[] currentData = null;
                        if (this._dataVisible)
                        {
                            currentData = new PointF[this.ingressGraph.Data[1].Data.Length];
                            this.ingressGraph.Data[1].Data.CopyTo(
                                currentData, 0);
                        }
                        PointF[] peakData = null;
                        if (this._peakVisible)
                        {
                            peakData = new PointF[this.ingressGraph.Data[2].Data.Length];
                            this.ingressGraph.Data[2].Data.CopyTo(
                                peakData, 0);
                        }
                        PointF[] avgData = null;
                        if (this._avgVisible)
                        {
                            avgData = new PointF[this.ingressGraph.Data[3].Data.Length];
                            this.ingressGraph.Data[3].Data.CopyTo(
                                avgData, 0);
                        }
                        // Arguments follow the series mapping: min, data, peak, avg.
                        this.ShowMarkerData(minData, currentData, peakData,
                            avgData);
                    }
                    else if (this._show3Value)
                    {
                        // Three-value mode: same as above but only indices 0 to 2 are read, and
                        // null stands in for the avg series.
                        PointF[] minData = null;
                        if (this._minVisible)
                        {
                            minData = new PointF[this.ingressGraph.Data[0].Data.Length];
                            this.ingressGraph.Data[0].Data.CopyTo(
                                minData, 0);
                        }
                        PointF[] currentData = null;
                        if (this._dataVisible)
                        {
                            currentData = new PointF[this.ingressGraph.Data[1].Data.Length];
                            this.ingressGraph.Data[1].Data.CopyTo(
                                currentData, 0);
                        }
                        PointF[] peakData = null;
                        if (this._peakVisible)
                        {
                            peakData = new PointF[this.ingressGraph.Data[2].Data.Length];
                            this.ingressGraph.Data[2].Data.CopyTo(
                                peakData, 0);
                        }
                        this.ShowMarkerData(minData, currentData, peakData,
                            null);
                    }
                    else
                    {
                        // Single-series mode: one series is chosen by priority peak, then min,
                        // then avg, then data, and its index depends on how many series Data
                        // holds. For example, with two series and peak visible, Data[1] is used;
                        // with two series and nothing but data visible, Data[0] is used. A branch
                        // with no matching series prints the marker position followed by "N/A".
                        PointF[] values;
                        // Time-formatted ladder; the frequency ladder below makes the same series
                        // choices and differs only in how positions are printed.
                        if (this._timeFormatX)
                        {
                            // No data at all: only the marker positions can be shown. The V3
                            // readout and the two difference labels are touched only when the
                            // graph's third marker is enabled.
                            if (this.ingressGraph.Data == null)
                            {
                                // Time text, e.g. Mark1X = 10 and _secondsPerStep = 60 gives
                                // _xStartTime plus 600 seconds, followed by ", N/A".
                                this.lbM1.Text =
                                    this._xStartTime.AddSeconds((double)(this.ingressGraph.Mark1X *
                                    this._secondsPerStep)).ToString() + ", N/A";
                                this.lbM2.Text =
                                    this._xStartTime.AddSeconds((double)(this.ingressGraph.Mark2X *
                                    this._secondsPerStep)).ToString() + ", N/A";
                                if (this.ingressGraph.ShowM3)
                                {
                                    this.lbM3.Text =
                                        this._xStartTime.AddSeconds((double)(this.ingressGraph.Mark3X *
                                        this._secondsPerStep)).ToString() + ", N/A";
                                    this.lbM1M2.Text = "N/A";
                                    this.lbM1M3.Text = "N/A";
                                }
                            }
                            else if (this._peakVisible)
                            {
                                // Peak is index 2 when there are three or four series and index 1
                                // when there are two (see the Data setter); with one series or
                                // none, no peak series exists and the labels fall back to N/A.
                                if (this.ingressGraph.Data.Length == 4)
                                {
                                    values = new PointF[this.ingressGraph.Data[2].Data.Length];
                                    this.ingressGraph.Data[2].Data.CopyTo(values, 0);
                                    this.ShowMarkerData(values);
                                }
                                else if (this.ingressGraph.Data.Length == 3)
                                {
                                    values = new PointF[this.ingressGraph.Data[2].Data.Length];
                                    this.ingressGraph.Data[2].Data.CopyTo(values, 0);
                                    this.ShowMarkerData(values);
                                }
                                else if (this.ingressGraph.Data.Length == 2)
                                {
                                    values = new PointF[this.ingressGraph.Data[1].Data.Length];
                                    this.ingressGraph.Data[1].Data.CopyTo(values, 0);
                                    this.ShowMarkerData(values);
                                }
                                else
                                {
                                    this.lbM1.Text =
                                        this._xStartTime.AddSeconds((double)(this.ingressGraph.Mark1X *
                                        this._secondsPerStep)).ToString() + ", N/A";
                                    this.lbM2.Text =
                                        this._xStartTime.AddSeconds((double)(this.ingressGraph.Mark2X *
                                        this._secondsPerStep)).ToString() + ", N/A";
                                    if (this.ingressGraph.ShowM3)
                                    {
                                        this.lbM3.Text =
                                            this._xStartTime.AddSeconds((double)(this.ingressGraph.Mark3X *
                                            this._secondsPerStep)).ToString() + ", N/A";
                                        this.lbM1M2.Text = "N/A";
                                        this.lbM1M3.Text = "N/A";
                                    }
                                }
                            }
                            else if (this._minVisible)
                            {
                                // A min series exists only at index 0 of a three- or four-series
                                // array; a two-series array has no min, so it falls through to
                                // N/A.
                                if (this.ingressGraph.Data.Length == 4)
                                {
                                    values = new PointF[this.ingressGraph.Data[0].Data.Length];
                                    this.ingressGraph.Data[0].Data.CopyTo(
                                        values, 0);
                                    this.ShowMarkerData(values);
                                }
                                else if (this.ingressGraph.Data.Length == 3)
                                {
                                    values = new PointF[this.ingressGraph.Data[0].Data.Length];
                                    this.ingressGraph.Data[0].Data.CopyTo(
                                        values, 0);
                                    this.ShowMarkerData(values);
                                }
                                else
                                {
                                    this.lbM1.Text =
                                        this._xStartTime.AddSeconds((double)(this.ingressGraph.Mark1X *
                                        this._secondsPerStep)).ToString() + ", N/A";
                                    this.lbM2.Text =
                                        this._xStartTime.AddSeconds((double)(this.ingressGraph.Mark2X *
                                        this._secondsPerStep)).ToString() + ", N/A";
                                    if (this.ingressGraph.ShowM3)
                                    {
                                        this.lbM3.Text =
                                            this._xStartTime.AddSeconds((double)(this.ingressGraph.Mark3X *
                                            this._secondsPerStep)).ToString() + ", N/A";
                                        this.lbM1M2.Text = "N/A";
                                        this.lbM1M3.Text = "N/A";
                                    }
                                }
                            }
                            else if (this._avgVisible)
                            {
                                // Avg is present only as the fourth series, so any other count
                                // shows N/A.
                                if (this.ingressGraph.Data.Length == 4)
                                {
                                    values = new PointF[this.ingressGraph.Data[3].Data.Length];
                                    this.ingressGraph.Data[3].Data.CopyTo(
                                        values, 0);
                                    this.ShowMarkerData(values);
                                }
                                else
                                {
                                    this.lbM1.Text =
                                        this._xStartTime.AddSeconds((double)(this.ingressGraph.Mark1X *
                                        this._secondsPerStep)).ToString() + ", N/A";
                                    this.lbM2.Text =
                                        this._xStartTime.AddSeconds((double)(this.ingressGraph.Mark2X *
                                        this._secondsPerStep)).ToString() + ", N/A";
                                    if (this.ingressGraph.ShowM3)
                                    {
                                        this.lbM3.Text =
                                            this._xStartTime.AddSeconds((double)(this.ingressGraph.Mark3X *
                                            this._secondsPerStep)).ToString() + ", N/A";
                                        this.lbM1M2.Text = "N/A";
                                        this.lbM1M3.Text = "N/A";
                                    }
                                }
                            }
                            else if (this.ingressGraph.Data.Length == 4)
                            {
                                // Nothing but the plain data series is visible: index 1 with three
                                // or four series, index 0 with one or two. An empty array reaches
                                // the N/A branch.
                                values = new PointF[this.ingressGraph.Data[1].Data.Length];
                                this.ingressGraph.Data[1].Data.CopyTo(values, 0);
                                this.ShowMarkerData(values);
                            }
                            else if (this.ingressGraph.Data.Length == 3)
                            {
                                values = new PointF[this.ingressGraph.Data[1].Data.Length];
                                this.ingressGraph.Data[1].Data.CopyTo(values, 0);
                                this.ShowMarkerData(values);
                            }
                            else if (this.ingressGraph.Data.Length == 2)
                            {
                                values = new PointF[this.ingressGraph.Data[0].Data.Length];
                                this.ingressGraph.Data[0].Data.CopyTo(values, 0);
                                this.ShowMarkerData(values);
                            }
                            else if (this.ingressGraph.Data.Length == 1)
                            {
                                values = new PointF[this.ingressGraph.Data[0].Data.Length];
                                this.ingressGraph.Data[0].Data.CopyTo(values, 0);
                                this.ShowMarkerData(values);
                            }
                            else
                            {
                                this.lbM1.Text =
                                    this._xStartTime.AddSeconds((double)(this.ingressGraph.Mark1X *
                                    this._secondsPerStep)).ToString() + ", N/A";
                                this.lbM2.Text =
                                    this._xStartTime.AddSeconds((double)(this.ingressGraph.Mark2X *
                                    this._secondsPerStep)).ToString() + ", N/A";
                                if (this.ingressGraph.ShowM3)
                                {
                                    this.lbM3.Text =
                                        this._xStartTime.AddSeconds((double)(this.ingressGraph.Mark3X *
                                        this._secondsPerStep)).ToString() + ", N/A";
                                    this.lbM1M2.Text = "N/A";
                                    this.lbM1M3.Text = "N/A";
                                }
                            }
                        }
                        else if (this.ingressGraph.Data == null)
                        {
                            // Frequency text with three decimals, e.g. Mark1X = 12.5 prints
                            // "12.500MHz, N/A".
                            this.lbM1.Text = this.ingressGraph.Mark1X.ToString("f3") +
                                "MHz, N/A";
                            this.lbM2.Text = this.ingressGraph.Mark2X.ToString("f3") +
                                "MHz, N/A";
                            if (this.ingressGraph.ShowM3)
                            {
                                this.lbM3.Text = this.ingressGraph.Mark3X.ToString("f3") +
                                    "MHz, N/A";
                                this.lbM1M2.Text = "N/A";
                                this.lbM1M3.Text = "N/A";
                            }
                        }
                        else if (this._peakVisible)
                        {
                            // Same peak choice as the time-formatted ladder: index 2 for three or
                            // four series, index 1 for two.
                            if (this.ingressGraph.Data.Length == 4)
                            {
                                values = new PointF[this.ingressGraph.Data[2].Data.Length];
                                this.ingressGraph.Data[2].Data.CopyTo(values, 0);
                                this.ShowMarkerData(values);
                            }
                            else if (this.ingressGraph.Data.Length == 3)
                            {
                                values = new PointF[this.ingressGraph.Data[2].Data.Length];
                                this.ingressGraph.Data[2].Data.CopyTo(values, 0);
                                this.ShowMarkerData(values);
                            }
                            else if (this.ingressGraph.Data.Length == 2)
                            {
                                values = new PointF[this.ingressGraph.Data[1].Data.Length];
                                this.ingressGraph.Data[1].Data.CopyTo(values, 0);
                                this.ShowMarkerData(values);
                            }
                            else
                            {
                                this.lbM1.Text = this.ingressGraph.Mark1X.ToString("f3") +
                                    "MHz, N/A";
                                this.lbM2.Text = this.ingressGraph.Mark2X.ToString("f3") +
                                    "MHz, N/A";
                                if (this.ingressGraph.ShowM3)
                                {
                                    this.lbM3.Text = this.ingressGraph.Mark3X.ToString("f3") +
                                        "MHz, N/A";
                                    this.lbM1M2.Text = "N/A";
                                    this.lbM1M3.Text = "N/A";
                                }
                            }
                        }
                        else if (this._minVisible)
                        {
                            // Min again only with three or four series, at index 0.
                            if (this.ingressGraph.Data.Length == 4)
                            {
                                values = new PointF[this.ingressGraph.Data[0].Data.Length];
                                this.ingressGraph.Data[0].Data.CopyTo(values, 0);
                                this.ShowMarkerData(values);
                            }
                            else if (this.ingressGraph.Data.Length == 3)
                            {
                                values = new PointF[this.ingressGraph.Data[0].Data.Length];
                                this.ingressGraph.Data[0].Data.CopyTo(values, 0);
                                this.ShowMarkerData(values);
                            }
                            else
                            {
                                this.lbM1.Text = this.ingressGraph.Mark1X.ToString("f3") +
                                    "MHz, N/A";
                                this.lbM2.Text = this.ingressGraph.Mark2X.ToString("f3") +
                                    "MHz, N/A";
                                if (this.ingressGraph.ShowM3)
                                {
                                    this.lbM3.Text = this.ingressGraph.Mark3X.ToString("f3") +
                                        "MHz, N/A";
                                    this.lbM1M2.Text = "N/A";
                                    this.lbM1M3.Text = "N/A";
                                }
                            }
                        }
                        else if (this._avgVisible)
                        {
                            // Avg only when four series exist.
                            if (this.ingressGraph.Data.Length == 4)
                            {
                                values = new PointF[this.ingressGraph.Data[3].Data.Length];
                                this.ingressGraph.Data[3].Data.CopyTo(values, 0);
                                this.ShowMarkerData(values);
                            }
                            else
                            {
                                this.lbM1.Text = this.ingressGraph.Mark1X.ToString("f3") +
                                    "MHz, N/A";
                                this.lbM2.Text = this.ingressGraph.Mark2X.ToString("f3") +
                                    "MHz, N/A";
                                if (this.ingressGraph.ShowM3)
                                {
                                    this.lbM3.Text = this.ingressGraph.Mark3X.ToString("f3") +
                                        "MHz, N/A";
                                    this.lbM1M2.Text = "N/A";
                                    this.lbM1M3.Text = "N/A";
                                }
                            }
                        }
                        else if (this.ingressGraph.Data.Length == 4)
                        {
                            // Plain data series: index 1 for four or three series, index 0 for two
                            // or one.
                            values = new PointF[this.ingressGraph.Data[1].Data.Length];
                            this.ingressGraph.Data[1].Data.CopyTo(values, 0);
                            this.ShowMarkerData(values);
                        }
                        else if (this.ingressGraph.Data.Length == 3)
                        {
                            values = new PointF[this.ingressGraph.Data[1].Data.Length];
                            this.ingressGraph.Data[1].Data.CopyTo(values, 0);
                            this.ShowMarkerData(values);
                        }
                        else if (this.ingressGraph.Data.Length == 2)
                        {
                            values = new PointF[this.ingressGraph.Data[0].Data.Length];
                            this.ingressGraph.Data[0].Data.CopyTo(values, 0);
                            this.ShowMarkerData(values);
                        }
                        else if (this.ingressGraph.Data.Length == 1)
                        {
                            values = new PointF[this.ingressGraph.Data[0].Data.Length];
                            this.ingressGraph.Data[0].Data.CopyTo(values, 0);
                            this.ShowMarkerData(values);
                        }
                        else
                        {
                            this.lbM1.Text = this.ingressGraph.Mark1X.ToString("f3") +
                                "MHz, N/A";
                            this.lbM2.Text = this.ingressGraph.Mark2X.ToString("f3") +
                                "MHz, N/A";
                            if (this.ingressGraph.ShowM3)
                            {
                                this.lbM3.Text = this.ingressGraph.Mark3X.ToString("f3") +
                                    "MHz, N/A";
                                this.lbM1M2.Text = "N/A";
                                this.lbM1M3.Text = "N/A";
                            }
                        }
                    }
                }
                // Horizontal markers carry only a Y level, so their labels show the marker
                // position itself with three decimals and the current unit, without reading any
                // series.
                if (this.ingressGraph.ShowHorizontalMarkers)
                {
                    this.lbM4.Text = this.ingressGraph.Mark4Y.ToString("f3") +
                        (this._uV ? "dBuV" : "dBmV");
                    this.lbM5.Text = this.ingressGraph.Mark5Y.ToString("f3") +
                        (this._uV ? "dBuV" : "dBmV");
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Single-series readout for V1, V2 and, when enabled, V3. For each marker it guesses a
        /// start index from the marker's share of the X range, walks back to the last point at or
        /// left of the marker, walks forward to the first point at or right of it, and interpolates
        /// linearly between that point and the one before it. The points are expected in ascending
        /// X order. The walk is written out three times here; GetMarkValue holds the same algorithm
        /// for the multi-series overload.
        /// </summary>
        private void ShowMarkerData(PointF[] data)
        {
            try
            {
                // Proportional first guess, truncated to an integer, e.g. MinX 5, MaxX 65, 61
                // points and Mark1X 20 gives (15 / 60) * 61 = 15.25, so index 15.
                int index = (int)((((this.ingressGraph.Mark1X - this.ingressGraph.MinX) /
                    (this.ingressGraph.MaxX - this.ingressGraph.MinX)) *
                    data.Length));
                // A marker at or past MaxX gives an index equal to the length (65 in the example
                // above gives 61), so it is clamped to the last point.
                if (index >= data.Length)
                {
                    index = data.Length - 1;
                }
                int lower = index;
                // Steps left until a point's X is not greater than the marker. If every point lies
                // right of the marker, lower ends at -1.
                while (lower >= 0)
                {
                    if (data[lower].X <= this.ingressGraph.Mark1X)
                    {
                        break;
                    }
                    lower--;
                }
                // Starts one past lower. Because data[lower].X is at most the marker, the scan
                // usually stops at once, at the first point at or beyond the marker.
                int upper = lower + 1;
                while (true)
                {
                    if (upper >= data.Length)
                    {
                        break;
                    }
                    if (data[upper].X >= this.ingressGraph.Mark1X)
                    {
                        break;
                    }
                    upper++;
                }
                float slope;
                float intercept;
                float value1;
                // Straight line through the two points around the marker, e.g. (19, -30) and (21,
                // -20) with the marker at 20: slope 5, intercept -20 - 105 = -125, value 5 * 20 -
                // 125 = -25.
                if (upper < data.Length)
                {
                    slope = (data[upper].Y -
                        data[upper - 1].Y) / (data[upper].X -
                        data[upper - 1].X);
                    intercept = data[upper].Y -
                        (slope * data[upper].X);
                    value1 = (slope * this.ingressGraph.Mark1X) +
                        intercept;
                }
                else
                {
                    // No point lies at or right of the marker, so the last point's Y is used as
                    // is.
                    value1 = data[upper - 1].Y;
                }
                // Either the time text built from _xStartTime or the frequency with three
                // decimals, then the value with two decimals and the unit.
                if (this._timeFormatX)
                {
                    this.lbM1.Text = this._xStartTime.AddSeconds(
                        (double)(this.ingressGraph.Mark1X * this._secondsPerStep)).ToString() +
                        ", " + value1.ToString("f2") +
                        (this._uV ? "dBuV" : "dBmV");
                }
                else
                {
                    this.lbM1.Text = this.ingressGraph.Mark1X.ToString("f3") +
                        "MHz, " + value1.ToString("f2") +
                        (this._uV ? "dBuV" : "dBmV");
                }
                // Marker 2 repeats the marker 1 walk and interpolation with Mark2X.
                index = (int)((((this.ingressGraph.Mark2X - this.ingressGraph.MinX) /
                    (this.ingressGraph.MaxX - this.ingressGraph.MinX)) *
                    data.Length));
                if (index >= data.Length)
                {
                    index = data.Length - 1;
                }
                lower = index;
                while (lower >= 0)
                {
                    if (data[lower].X <= this.ingressGraph.Mark2X)
                    {
                        break;
                    }
                    lower--;
                }
                upper = lower + 1;
                while (true)
                {
                    if (upper >= data.Length)
                    {
                        break;
                    }
                    if (data[upper].X >= this.ingressGraph.Mark2X)
                    {
                        break;
                    }
                    upper++;
                }
                float value2;
                if (upper < data.Length)
                {
                    slope = (data[upper].Y -
                        data[upper - 1].Y) / (data[upper].X -
                        data[upper - 1].X);
                    intercept = data[upper].Y -
                        (slope * data[upper].X);
                    value2 = (slope * this.ingressGraph.Mark2X) +
                        intercept;
                }
                else
                {
                    value2 = data[upper - 1].Y;
                }
                if (this._timeFormatX)
                {
                    this.lbM2.Text = this._xStartTime.AddSeconds(
                        (double)(this.ingressGraph.Mark2X * this._secondsPerStep)).ToString() +
                        ", " + value2.ToString("f2") +
                        (this._uV ? "dBuV" : "dBmV");
                }
                else
                {
                    this.lbM2.Text = this.ingressGraph.Mark2X.ToString("f3") +
                        "MHz, " + value2.ToString("f2") +
                        (this._uV ? "dBuV" : "dBmV");
                }
                // The third marker and the two difference labels are updated only while the graph
                // shows it.
                if (this.ingressGraph.ShowM3)
                {
                    index = (int)((((this.ingressGraph.Mark3X - this.ingressGraph.MinX) /
                        (this.ingressGraph.MaxX - this.ingressGraph.MinX)) *
                        data.Length));
                    if (index >= data.Length)
                    {
                        index = data.Length - 1;
                    }
                    lower = index;
                    while (lower >= 0)
                    {
                        if (data[lower].X <= this.ingressGraph.Mark3X)
                        {
                            break;
                        }
                        lower--;
                    }
                    upper = lower + 1;
                    while (true)
                    {
                        if (upper >= data.Length)
                        {
                            break;
                        }
                        if (data[upper].X >= this.ingressGraph.Mark3X)
                        {
                            break;
                        }
                        upper++;
                    }
                    float value3;
                    if (upper < data.Length)
                    {
                        slope = (data[upper].Y -
                            data[upper - 1].Y) / (data[upper].X -
                            data[upper - 1].X);
                        intercept = data[upper].Y -
                            (slope * data[upper].X);
                        value3 = (slope * this.ingressGraph.Mark3X) +
                            intercept;
                    }
                    else
                    {
                        value3 = data[upper - 1].Y;
                    }
                    if (this._timeFormatX)
                    {
                        this.lbM3.Text = this._xStartTime.AddSeconds(
                            (double)(this.ingressGraph.Mark3X * this._secondsPerStep)).ToString() +
                            ", " + value3.ToString("f2") +
                            (this._uV ? "dBuV" : "dBmV");
                    }
                    else
                    {
                        this.lbM3.Text = this.ingressGraph.Mark3X.ToString("f3") +
                            "MHz, " + value3.ToString("f2") +
                            (this._uV ? "dBuV" : "dBmV");
                    }
                    // Differences in dB between V1 and the other markers, e.g. value1 = -25 and
                    // value2 = -31 gives "6.00dB".
                    this.lbM1M2.Text = (value1 - value2).ToString("f2") +
                        "dB";
                    this.lbM1M3.Text = (value1 - value3).ToString("f2") +
                        "dB";
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Multi-series readout: for each vertical marker, every series that is both visible and
        /// non-null is sampled with GetMarkValue, and the label lists each visible series as its
        /// caption followed by the value. Difference labels are set to N/A here because several
        /// series have no single V1 to V2 difference.
        /// </summary>
        private void ShowMarkerData(PointF[] data1, 
            PointF[] data2, PointF[] data3,
            PointF[] data4)
        {
            try
            {
                // All four arrays null means nothing is visible, so the method returns and the
                // labels keep their previous text.
                if ((((data1 == null) && (data2 == null)) &&
                    (data3 == null)) && (data4 == null))
                {
                    return;
                }
                int index;
                // Defaults printed for a series whose flag is set but whose array is null, e.g.
                // _minVisible with data1 = null shows 0.00.
                float m1Min = 0f;
                float m1Data = 0f;
                float m1Peak = 0f;
                float m1Avg = 0f;
                if (this._minVisible && (data1 != null))
                {
                    // Same proportional index guess as the single-series overload, computed per
                    // array because series may have different lengths.
                    index = (int)((((this.ingressGraph.Mark1X - this.ingressGraph.MinX) /
                        (this.ingressGraph.MaxX - this.ingressGraph.MinX)) *
                        data1.Length));
                    m1Min = this.GetMarkValue(data1, index,
                        this.ingressGraph.Mark1X);
                }
                if (this._dataVisible && (data2 != null))
                {
                    index = (int)((((this.ingressGraph.Mark1X - this.ingressGraph.MinX) /
                        (this.ingressGraph.MaxX - this.ingressGraph.MinX)) *
                        data2.Length));
                    m1Data = this.GetMarkValue(data2, index,
                        this.ingressGraph.Mark1X);
                }
                if (this._peakVisible && (data3 != null))
                {
                    index = (int)((((this.ingressGraph.Mark1X - this.ingressGraph.MinX) /
                        (this.ingressGraph.MaxX - this.ingressGraph.MinX)) *
                        data3.Length));
                    m1Peak = this.GetMarkValue(data3, index,
                        this.ingressGraph.Mark1X);
                }
                if (this._avgVisible && (data4 != null))
                {
                    index = (int)((((this.ingressGraph.Mark1X - this.ingressGraph.MinX) /
                        (this.ingressGraph.MaxX - this.ingressGraph.MinX)) *
                        data4.Length));
                    m1Avg = this.GetMarkValue(data4, index,
                        this.ingressGraph.Mark1X);
                }
                // Each part is included only when its visibility flag is set, so the label text
                // grows and shrinks with ShowMin, ShowData, ShowPeak and ShowAvg.
                if (this._timeFormatX)
                {
                    this.lbM1.Text = this._xStartTime.AddSeconds(
                        (double)(this.ingressGraph.Mark1X * this._secondsPerStep)).ToString() + ", " +
                        (this._minVisible ? this._value1 + ": " + m1Min.ToString("f2") +
                        (this._uV ? "dBuV" : "dBmV") + ", " : string.Empty) +
                        (this._dataVisible ? this._value2 + ": " + m1Data.ToString("f2") +
                        (this._uV ? "dBuV" : "dBmV") + ", " : string.Empty) +
                        (this._peakVisible ? this._value3 + ": " + m1Peak.ToString("f2") +
                        (this._uV ? "dBuV" : "dBmV") + ", " : string.Empty) +
                        (this._avgVisible ? this._value4 + ": " + m1Avg.ToString("f2") +
                        (this._uV ? "dBuV" : "dBmV") : string.Empty);
                }
                else
                {
                    this.lbM1.Text = this.ingressGraph.Mark1X.ToString("f3") + "MHz, " +
                        (this._minVisible ? this._value1 + ": " + m1Min.ToString("f2") +
                        (this._uV ? "dBuV" : "dBmV") + ", " : string.Empty) +
                        (this._dataVisible ? this._value2 + ": " + m1Data.ToString("f2") +
                        (this._uV ? "dBuV" : "dBmV") + ", " : string.Empty) +
                        (this._peakVisible ? this._value3 + ": " + m1Peak.ToString("f2") +
                        (this._uV ? "dBuV" : "dBmV") + ", " : string.Empty) +
                        (this._avgVisible ? this._value4 + ": " + m1Avg.ToString("f2") +
                        (this._uV ? "dBuV" : "dBmV") : string.Empty);
                }
                // Marker 2 repeats the same four lookups with Mark2X.
                float m2Min = 0f;
                float m2Data = 0f;
                float m2Peak = 0f;
                float m2Avg = 0f;
                if (this._minVisible && (data1 != null))
                {
                    index = (int)((((this.ingressGraph.Mark2X - this.ingressGraph.MinX) /
                        (this.ingressGraph.MaxX - this.ingressGraph.MinX)) *
                        data1.Length));
                    m2Min = this.GetMarkValue(data1, index,
                        this.ingressGraph.Mark2X);
                }
                if (this._dataVisible && (data2 != null))
                {
                    index = (int)((((this.ingressGraph.Mark2X - this.ingressGraph.MinX) /
                        (this.ingressGraph.MaxX - this.ingressGraph.MinX)) *
                        data2.Length));
                    m2Data = this.GetMarkValue(data2, index,
                        this.ingressGraph.Mark2X);
                }
                if (this._peakVisible && (data3 != null))
                {
                    index = (int)((((this.ingressGraph.Mark2X - this.ingressGraph.MinX) /
                        (this.ingressGraph.MaxX - this.ingressGraph.MinX)) *
                        data3.Length));
                    m2Peak = this.GetMarkValue(data3, index,
                        this.ingressGraph.Mark2X);
                }
                if (this._avgVisible && (data4 != null))
                {
                    index = (int)((((this.ingressGraph.Mark2X - this.ingressGraph.MinX) /
                        (this.ingressGraph.MaxX - this.ingressGraph.MinX)) *
                        data4.Length));
                    m2Avg = this.GetMarkValue(data4, index,
                        this.ingressGraph.Mark2X);
                }
                if (this._timeFormatX)
                {
                    this.lbM2.Text = this._xStartTime.AddSeconds(
                        (double)(this.ingressGraph.Mark2X * this._secondsPerStep)).ToString() + ", " +
                        (this._minVisible ? this._value1 + ": " + m2Min.ToString("f2") +
                        (this._uV ? "dBuV" : "dBmV") + ", " : string.Empty) +
                        (this._dataVisible ? this._value2 + ": " + m2Data.ToString("f2") +
                        (this._uV ? "dBuV" : "dBmV") + ", " : string.Empty) +
                        (this._peakVisible ? this._value3 + ": " + m2Peak.ToString("f2") +
                        (this._uV ? "dBuV" : "dBmV") + ", " : string.Empty) +
                        (this._avgVisible ? this._value4 + ": " + m2Avg.ToString("f2") +
                        (this._uV ? "dBuV" : "dBmV") : string.Empty);
                }
                else
                {
                    this.lbM2.Text = this.ingressGraph.Mark2X.ToString("f3") + "MHz, " +
                        (this._minVisible ? this._value1 + ": " + m2Min.ToString("f2") +
                        (this._uV ? "dBuV" : "dBmV") + ", " : string.Empty) +
                        (this._dataVisible ? this._value2 + ": " + m2Data.ToString("f2") +
                        (this._uV ? "dBuV" : "dBmV") + ", " : string.Empty) +
                        (this._peakVisible ? this._value3 + ": " + m2Peak.ToString("f2") +
                        (this._uV ? "dBuV" : "dBmV") + ", " : string.Empty) +
                        (this._avgVisible ? this._value4 + ": " + m2Avg.ToString("f2") +
                        (this._uV ? "dBuV" : "dBmV") : string.Empty);
                }
                // Marker 3 is read only when the graph shows it.
                if (this.ingressGraph.ShowM3)
                {
                    float m3Min = 0f;
                    float m3Data = 0f;
                    float m3Peak = 0f;
                    float m3Avg = 0f;
                    if (this._minVisible && (data1 != null))
                    {
                        index = (int)((((this.ingressGraph.Mark3X - this.ingressGraph.MinX) / 
                            (this.ingressGraph.MaxX - this.ingressGraph.MinX)) *
                            data1.Length));
                        m3Min = this.GetMarkValue(data1, index,
                            this.ingressGraph.Mark3X);
                    }
                    if (this._dataVisible && (data2 != null))
                    {
                        index = (int)((((this.ingressGraph.Mark3X - this.ingressGraph.MinX) /
                            (this.ingressGraph.MaxX - this.ingressGraph.MinX)) *
                            data2.Length));
                        m3Data = this.GetMarkValue(data2, index,
                            this.ingressGraph.Mark3X);
                    }
                    if (this._peakVisible && (data3 != null))
                    {
                        index = (int)((((this.ingressGraph.Mark3X - this.ingressGraph.MinX) /
                            (this.ingressGraph.MaxX - this.ingressGraph.MinX)) *
                            data3.Length));
                        m3Peak = this.GetMarkValue(data3, index,
                            this.ingressGraph.Mark3X);
                    }
                    if (this._avgVisible && (data4 != null))
                    {
                        index = (int)((((this.ingressGraph.Mark3X - this.ingressGraph.MinX) /
                            (this.ingressGraph.MaxX - this.ingressGraph.MinX)) *
                            data4.Length));
                        m3Avg = this.GetMarkValue(data4, index,
                            this.ingressGraph.Mark3X);
                    }
                    if (this._timeFormatX)
                    {
                        this.lbM3.Text = this._xStartTime.AddSeconds(
                            (double)(this.ingressGraph.Mark3X * this._secondsPerStep)).ToString() + ", " +
                            (this._minVisible ? this._value1 + ": " + m3Min.ToString("f2") +
                            (this._uV ? "dBuV" : "dBmV") + ", " : string.Empty) +
                            (this._dataVisible ? this._value2 + ": " + m3Data.ToString("f2") +
                            (this._uV ? "dBuV" : "dBmV") + ", " : string.Empty) +
                            (this._peakVisible ? this._value3 + ": " + m3Peak.ToString("f2") +
                            (this._uV ? "dBuV" : "dBmV") + ", " : string.Empty) +
                            (this._avgVisible ? this._value4 + ": " + m3Avg.ToString("f2") +
                            (this._uV ? "dBuV" : "dBmV") : string.Empty);
                    }
                    else
                    {
                        this.lbM3.Text = this.ingressGraph.Mark3X.ToString("f3") + "MHz, " +
                            (this._minVisible ? this._value1 + ": " + m3Min.ToString("f2") +
                            (this._uV ? "dBuV" : "dBmV") + ", " : string.Empty) +
                            (this._dataVisible ? this._value2 + ": " + m3Data.ToString("f2") +
                            (this._uV ? "dBuV" : "dBmV") + ", " : string.Empty) +
                            (this._peakVisible ? this._value3 + ": " + m3Peak.ToString("f2") +
                            (this._uV ? "dBuV" : "dBmV") + ", " : string.Empty) +
                            (this._avgVisible ? this._value4 + ": " + m3Avg.ToString("f2") +
                            (this._uV ? "dBuV" : "dBmV") : string.Empty);
                    }
                    // The differences have no single meaning across several series, so they are
                    // shown as N/A in this mode.
                    this.lbM1M2.Text = "N/A";
                    this.lbM1M3.Text = "N/A";
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the Y value of the series at markX, linearly interpolated between the two points
        /// around it. pos is only a starting guess; the walks below correct it in both directions,
        /// so a poor guess costs time but not accuracy. A null series yields 0.
        /// </summary>
        private float GetMarkValue(PointF[] data, int pos, float markX)
        {
            if (data == null)
            {
                return 0f;
            }
            // Only the upper bound is clamped; a guess past the end, e.g. 61 for 61 points,
            // becomes 60.
            if (pos >= data.Length)
            {
                pos = data.Length - 1;
            }
            int lower = pos;
            // Moves left to the last point whose X does not exceed markX.
            while (lower >= 0)
            {
                if (data[lower].X <= markX)
                {
                    break;
                }
                lower--;
            }
            int upper = lower + 1;
            // Moves right to the first point whose X is at least markX, or stops at the end of the
            // array.
            while (true)
            {
                if (upper >= data.Length)
                {
                    break;
                }
                if (data[upper].X >= markX)
                {
                    break;
                }
                upper++;
            }
            // Interpolates on the line through data[upper - 1] and data[upper], the same formula
            // as the single-series overload.
            if (upper < data.Length)
            {
                float slope = (data[upper].Y -
                    data[upper - 1].Y) / (data[upper].X -
                    data[upper - 1].X);
                float intercept = data[upper].Y -
                    (slope * data[upper].X);
                return ((slope * markX) + intercept);
            }
            // markX lies beyond the last point, so that point's Y is returned.
            return data[upper - 1].Y;
        }

        /// <summary>
        /// Stores the origin and step for time-formatted X text. Nothing is redrawn here; the next
        /// ShowMarkerData call (from a marker move, Data or TimeFormatForX) uses the new values.
        /// </summary>
        public void SetTimeFormatForXCoordinate(DateTime start, int secondsPerStep)
        {
            this._xStartTime = start;
            this._secondsPerStep = secondsPerStep;
        }

        /// <summary>
        /// Replaces the fixed English captions with caller-supplied text, adding the colon. The V1
        /// to V3 captions are replaced only while the third marker is shown, otherwise they keep
        /// their designer text; lbFPS and the H1/H2 captions are not touched.
        /// </summary>
        public void SetLabelText(string ST, string ET, string span, string centerFrequency, string resolutionBandwidth, string dwell, string carrier, string ingress, string noise, string changeColor, string peak, string min)
        {
            this.label7.Text = ST + ":";
            this.label6.Text = ET + ":";
            this.label8.Text = span + ":";
            this.label14.Text = centerFrequency + ":";
            this.label12.Text = resolutionBandwidth + ":";
            this.label10.Text = dwell + ":";
            if (this.ingressGraph.ShowM3)
            {
                this.label2.Text = "V1 " + carrier + ":";
                this.label4.Text = "V2 " + ingress + ":";
                this.label9.Text = "V3 " + noise + ":";
            }
            this.changeColorsToolStripMenuItem.Text = changeColor;
            this.label5.Text = peak + ":";
            this.label15.Text = min + ":";
        }

        /// <summary>
        /// Turns the three-value readout on or off and stores its captions. Enabling it clears
        /// four-value mode; disabling leaves four-value mode as it was. Labels are not refreshed
        /// until the next ShowMarkerData call.
        /// </summary>
        public void MarkerShow3Value(bool enabled, string value1, string value2, string value3)
        {
            this._show3Value = enabled;
            if (enabled)
            {
                this._show4Value = false;
            }
            this._value1 = value1;
            this._value2 = value2;
            this._value3 = value3;
        }

        /// <summary>
        /// Four-value counterpart of MarkerShow3Value; since ShowMarkerData tests _show4Value
        /// first, four-value mode wins whenever both flags are set.
        /// </summary>
        public void MarkerShow4Value(bool enabled, string value1, string value2, string value3, string value4)
        {
            if (enabled)
            {
                this._show3Value = false;
            }
            this._show4Value = enabled;
            this._value1 = value1;
            this._value2 = value2;
            this._value3 = value3;
            this._value4 = value4;
        }

        /// <summary>
        /// Builds a snapshot of the whole control. Each read allocates a new Bitmap, which the
        /// caller is responsible for disposing.
        /// </summary>
        public Bitmap Image
        {
            get
            {
                Bitmap image = new Bitmap(this.Width, this.Height);
                // DrawToBitmap captures the frame and labels; the graph area is then painted over
                // with the graph's own full image at the graph's position inside the control.
                this.DrawToBitmap(image, new Rectangle(0, 0, this.Width, this.Height));
                using (Graphics graphics = Graphics.FromImage(image))
                {
                    graphics.DrawImage(this.ingressGraph.WholeImage, this.ingressGraph.Left, this.ingressGraph.Top);
                }
                return image;
            }
        }

        /// <summary>
        /// Changing the X format refreshes the readouts at once; setting the same value again does
        /// nothing.
        /// </summary>
        public bool TimeFormatForX
        {
            get
            {
                return this._timeFormatX;
            }
            set
            {
                if (this._timeFormatX != value)
                {
                    this._timeFormatX = value;
                    this.ShowMarkerData();
                }
            }
        }

        /// <summary>
        /// Write-only setters that put caller-formatted text straight into the value labels;
        /// ClearValues empties the same six labels.
        /// </summary>
        public string ST
        {
            set
            {
                this.lbST.Text = value;
            }
        }

        public string ET
        {
            set
            {
                this.lbET.Text = value;
            }
        }

        public string Span
        {
            set
            {
                this.lbSpan.Text = value;
            }
        }

        public string CenterFrequency
        {
            set
            {
                this.lbCF.Text = value;
            }
        }

        public string ResolutionBandwidth
        {
            set
            {
                this.lbRB.Text = value;
            }
        }

        public string Dwell
        {
            set
            {
                this.lbDwell.Text = value;
            }
        }

        /// <summary>
        /// Getter returns the graph's array itself. The setter stamps the current visibility flags
        /// onto the series before passing the array to the graph, then refreshes the readouts.
        /// </summary>
        public SpectrumData[] Data
        {
            get
            {
                return this.ingressGraph.Data;
            }
            set
            {
                if (value != null)
                {
                    // Four or more series: the first four get min, data, peak and avg; any beyond
                    // the fourth keep their own Visible value.
                    if (value.Length > 3)
                    {
                        value[0].Visible = this._minVisible;
                        value[1].Visible = this._dataVisible;
                        value[2].Visible = this._peakVisible;
                        value[3].Visible = this._avgVisible;
                    }
                    else if (value.Length == 3)
                    {
                        // Three series follow the same mapping without avg.
                        value[0].Visible = this._minVisible;
                        value[1].Visible = this._dataVisible;
                        value[2].Visible = this._peakVisible;
                    }
                    else if (value.Length == 2)
                    {
                        // Two series are treated as data and peak; a single series is passed on
                        // with its Visible value unchanged, and null is passed on as well.
                        value[0].Visible = this._dataVisible;
                        value[1].Visible = this._peakVisible;
                    }
                }
                // The graph receives the array only after visibility is set, so it does not first
                // draw series that are meant to be hidden.
                this.ingressGraph.Data = value;
                this.ShowMarkerData();
            }
        }

        /// <summary>
        /// Read-only pass-throughs of the graph's axis range; these bounds also limit the marker
        /// editors when they are opened.
        /// </summary>
        public float MinX
        {
            get
            {
                return this.ingressGraph.MinX;
            }
        }

        public float MinY
        {
            get
            {
                return this.ingressGraph.MinY;
            }
        }

        public float MaxX
        {
            get
            {
                return this.ingressGraph.MaxX;
            }
        }

        public float MaxY
        {
            get
            {
                return this.ingressGraph.MaxY;
            }
        }

        /// <summary>
        /// Shows or hides the V1/V2 readout row (row 2) together with the vertical markers, and
        /// recomputes the grid height.
        /// </summary>
        public bool ShowVerticalMarkers
        {
            get
            {
                return this.ingressGraph.ShowVerticalMarkers;
            }
            set
            {
                if (this.ingressGraph.ShowVerticalMarkers != value)
                {
                    this.ingressGraph.ShowVerticalMarkers = value;
                    if (value)
                    {
                        // Readouts are refreshed only when markers appear; while hidden, their
                        // text is left unchanged.
                        this.tableLayoutPanel2.RowStyles[2].Height =
                            20f;
                        this.ShowMarkerData();
                    }
                    else
                    {
                        this.tableLayoutPanel2.RowStyles[2].Height =
                            0f;
                    }
                    // The grid is docked to the bottom with absolute rows, so its height must
                    // equal the sum of the row heights. For example, rows 0 and 1 at 20 each plus
                    // row 2 at 20 gives 60.
                    float height = 0f;
                    for (int i = 0; i < this.tableLayoutPanel2.RowStyles.Count; i++)
                    {
                        height += this.tableLayoutPanel2.RowStyles[i].Height;
                    }
                    this.tableLayoutPanel2.Height = (int)height;
                }
            }
        }

        /// <summary>
        /// Same pattern for the H1/H2 row (row 5) and the horizontal markers.
        /// </summary>
        public bool ShowHorizontalMarkers
        {
            get
            {
                return this.ingressGraph.ShowHorizontalMarkers;
            }
            set
            {
                if (this.ingressGraph.ShowHorizontalMarkers != value)
                {
                    this.ingressGraph.ShowHorizontalMarkers = value;
                    if (value)
                    {
                        this.tableLayoutPanel2.RowStyles[5].Height =
                            20f;
                        this.ShowMarkerData();
                    }
                    else
                    {
                        this.tableLayoutPanel2.RowStyles[5].Height =
                            0f;
                    }
                    float height = 0f;
                    for (int i = 0; i < this.tableLayoutPanel2.RowStyles.Count; i++)
                    {
                        height += this.tableLayoutPanel2.RowStyles[i].Height;
                    }
                    this.tableLayoutPanel2.Height = (int)height;
                }
            }
        }

        /// <summary>
        /// True only when both marker kinds are shown. If exactly one is shown, the getter returns
        /// false, so setting false changes nothing, while setting true turns both on and opens both
        /// rows.
        /// </summary>
        public bool ShowMarkers
        {
            get
            {
                return (this.ingressGraph.ShowVerticalMarkers &&
                    this.ingressGraph.ShowHorizontalMarkers);
            }
            set
            {
                if ((this.ingressGraph.ShowVerticalMarkers && this.ingressGraph.ShowHorizontalMarkers) != value)
                {
                    this.ingressGraph.ShowVerticalMarkers = value;
                    this.ingressGraph.ShowHorizontalMarkers = value;
                    if (value)
                    {
                        this.tableLayoutPanel2.RowStyles[2].Height = 20f;
                        this.tableLayoutPanel2.RowStyles[5].Height = 20f;
                        this.ShowMarkerData();
                    }
                    else
                    {
                        this.tableLayoutPanel2.RowStyles[2].Height = 0f;
                        this.tableLayoutPanel2.RowStyles[5].Height = 0f;
                    }
                    float height = 0f;
                    for (int i = 0; i < this.tableLayoutPanel2.RowStyles.Count; i++)
                    {
                        height += this.tableLayoutPanel2.RowStyles[i].Height;
                    }
                    this.tableLayoutPanel2.Height = (int)height;
                }
            }
        }

        /// <summary>
        /// Shows or hides the parameter rows 0 and 1 (span, center frequency, resolution bandwidth,
        /// dwell); marker readouts are not touched.
        /// </summary>
        public bool ShowParas
        {
            get
            {
                return this._paraVisible;
            }
            set
            {
                if (this._paraVisible != value)
                {
                    this._paraVisible = value;
                    if (value)
                    {
                        this.tableLayoutPanel2.RowStyles[0].Height = 20f;
                        this.tableLayoutPanel2.RowStyles[1].Height = 20f;
                    }
                    else
                    {
                        this.tableLayoutPanel2.RowStyles[0].Height = 0f;
                        this.tableLayoutPanel2.RowStyles[1].Height = 0f;
                    }
                    float height = 0f;
                    for (int i = 0; i < this.tableLayoutPanel2.RowStyles.Count; i++)
                    {
                        height += this.tableLayoutPanel2.RowStyles[i].Height;
                    }
                    this.tableLayoutPanel2.Height = (int)height;
                }
            }
        }

        /// <summary>
        /// Row 6 holds both the peak and the min readout. It opens when either search is on and
        /// closes only when both are off; e.g. turning SearchPeak off while SearchMin is on keeps
        /// the row at 20.
        /// </summary>
        public bool SearchPeak
        {
            get
            {
                return this.ingressGraph.SearchPeak;
            }
            set
            {
                if (this.ingressGraph.SearchPeak != value)
                {
                    this.ingressGraph.SearchPeak = value;
                    if (this.ingressGraph.SearchPeak)
                    {
                        this.tableLayoutPanel2.RowStyles[6].Height = 20f;
                    }
                    else if (!this.ingressGraph.SearchMin)
                    {
                        this.tableLayoutPanel2.RowStyles[6].Height = 0f;
                    }
                    float height = 0f;
                    for (int i = 0; i < this.tableLayoutPanel2.RowStyles.Count; i++)
                    {
                        height += this.tableLayoutPanel2.RowStyles[i].Height;
                    }
                    this.tableLayoutPanel2.Height = (int)height;
                }
            }
        }

        /// <summary>
        /// Mirror of SearchPeak for the min search, sharing row 6 under the same rule.
        /// </summary>
        public bool SearchMin
        {
            get
            {
                return this.ingressGraph.SearchMin;
            }
            set
            {
                if (this.ingressGraph.SearchMin != value)
                {
                    this.ingressGraph.SearchMin = value;
                    if (this.ingressGraph.SearchMin)
                    {
                        this.tableLayoutPanel2.RowStyles[6].Height = 20f;
                    }
                    else if (!this.ingressGraph.SearchPeak)
                    {
                        this.tableLayoutPanel2.RowStyles[6].Height = 0f;
                    }
                    float height = 0f;
                    for (int i = 0; i < this.tableLayoutPanel2.RowStyles.Count; i++)
                    {
                        height += this.tableLayoutPanel2.RowStyles[i].Height;
                    }
                    this.tableLayoutPanel2.Height = (int)height;
                }
            }
        }

        /// <summary>
        /// Records the flag and tells the graph. Stamps on an existing Data array and the readout
        /// labels are not changed here; the next Data assignment or marker move applies the new
        /// flag.
        /// </summary>
        public bool ShowPeak
        {
            get
            {
                return this._peakVisible;
            }
            set
            {
                if (this._peakVisible != value)
                {
                    this._peakVisible = value;
                    this.ingressGraph.SetPeakVisible(value);
                }
            }
        }

        /// <summary>
        /// Min counterpart of ShowPeak, with the same deferred effect on readouts.
        /// </summary>
        public bool ShowMin
        {
            get
            {
                return this._minVisible;
            }
            set
            {
                if (this._minVisible != value)
                {
                    this._minVisible = value;
                    this.ingressGraph.SetMinVisible(value);
                }
            }
        }

        /// <summary>
        /// Avg counterpart; it affects readouts only where a fourth series exists.
        /// </summary>
        public bool ShowAvg
        {
            get
            {
                return this._avgVisible;
            }
            set
            {
                if (this._avgVisible != value)
                {
                    this._avgVisible = value;
                    this.ingressGraph.SetAvgVisible(value);
                }
            }
        }

        /// <summary>
        /// Data counterpart; it also decides whether the data series is picked in single-series
        /// mode.
        /// </summary>
        public bool ShowData
        {
            get
            {
                return this._dataVisible;
            }
            set
            {
                if (this._dataVisible != value)
                {
                    this._dataVisible = value;
                    this.ingressGraph.SetDataVisible(value);
                }
            }
        }

        /// <summary>
        /// Write-only; shows the given frame rate as "FPS: n" in the top strip.
        /// </summary>
        public int FPS
        {
            set
            {
                this.lbFPS.Text = "FPS: " + value.ToString();
            }
        }

        /// <summary>
        /// Any assistant-line mode other than None counts as a shown grid; setting true selects the
        /// XY mode.
        /// </summary>
        public bool ShowGrid
        {
            get
            {
                return (this.ingressGraph.AssistantLine != AssistantLine.None);
            }
            set
            {
                if (value)
                {
                    this.ingressGraph.AssistantLine = AssistantLine.AssistantLineXY;
                }
                else
                {
                    this.ingressGraph.AssistantLine = AssistantLine.None;
                }
            }
        }

        /// <summary>
        /// Hides or shows the whole top strip, with the start time, end time and frame-rate labels.
        /// </summary>
        public bool ShowSTET
        {
            get
            {
                return this._stetVisible;
            }
            set
            {
                this._stetVisible = value;
                this.tableLayoutPanel1.Visible = this._stetVisible;
            }
        }

        /// <summary>
        /// Switches the unit and rewrites the suffix in the text the marker labels already show, so
        /// no recomputation is needed. The peak and min labels are not rewritten here and take the
        /// new unit on their next found event.
        /// </summary>
        public bool UsedBuV
        {
            get
            {
                return this._uV;
            }
            set
            {
                this._uV = value;
                if (this._uV)
                {
                    this.lbM1.Text = this.lbM1.Text.Replace("dBmV", "dBuV");
                    this.lbM2.Text = this.lbM2.Text.Replace("dBmV", "dBuV");
                    this.lbM3.Text = this.lbM3.Text.Replace("dBmV", "dBuV");
                    this.lbM4.Text = this.lbM4.Text.Replace("dBmV", "dBuV");
                    this.lbM5.Text = this.lbM5.Text.Replace("dBmV", "dBuV");
                    // The graph's Y-axis caption follows the same unit.
                    this.ingressGraph.LabelY = "dBuV";
                }
                else
                {
                    this.lbM1.Text = this.lbM1.Text.Replace("dBuV", "dBmV");
                    this.lbM2.Text = this.lbM2.Text.Replace("dBuV", "dBmV");
                    this.lbM3.Text = this.lbM3.Text.Replace("dBuV", "dBmV");
                    this.lbM4.Text = this.lbM4.Text.Replace("dBuV", "dBmV");
                    this.lbM5.Text = this.lbM5.Text.Replace("dBuV", "dBmV");
                    this.ingressGraph.LabelY = "dBmV";
                }
            }
        }

        /// <summary>
        /// Pass-through of the graph's Y scale setting.
        /// </summary>
        public int YScale
        {
            get
            {
                return this.ingressGraph.YScale;
            }
            set
            {
                this.ingressGraph.YScale = value;
            }
        }

        /// <summary>
        /// Empties the six parameter labels; marker, peak and min readouts keep their text.
        /// </summary>
        public void ClearValues()
        {
            this.lbST.Text = string.Empty;
            this.lbET.Text = string.Empty;
            this.lbSpan.Text = string.Empty;
            this.lbCF.Text = string.Empty;
            this.lbRB.Text = string.Empty;
            this.lbDwell.Text = string.Empty;
        }

        /// <summary>
        /// ResumeDraw and SuspendDraw only forward to the graph; the readout labels keep updating
        /// either way.
        /// </summary>
        public void ResumeDraw()
        {
            this.ingressGraph.ResumeDraw();
        }

        public void SuspendDraw()
        {
            this.ingressGraph.SuspendDraw();
        }

        /// <summary>
        /// SetX and SetY forward new axis ranges to the graph. The marker editors read these ranges
        /// again each time they are opened.
        /// </summary>
        public void SetX(float min, float max)
        {
            this.ingressGraph.SetX(min, max);
        }

        public void SetY(float min, float max)
        {
            this.ingressGraph.SetY(min, max);
        }

        /// <summary>
        /// Any vertical marker move recomputes all vertical and horizontal readouts, not just the
        /// moved marker's label.
        /// </summary>
        private void ingressGraph_Mark1Move(object sender, EventArgs e)
        {
            this.ShowMarkerData();
        }

        private void ingressGraph_Mark2Move(object sender, EventArgs e)
        {
            this.ShowMarkerData();
        }

        private void ingressGraph_Mark3Move(object sender, EventArgs e)
        {
            this.ShowMarkerData();
        }

        /// <summary>
        /// Horizontal markers need no series lookup, so only their own label is rewritten.
        /// </summary>
        private void ingressGraph_Mark4Move(object sender, EventArgs e)
        {
            this.lbM4.Text = this.ingressGraph.Mark4Y.ToString("f3") +
                (this._uV ? "dBuV" : "dBmV");
        }

        private void ingressGraph_Mark5Move(object sender, EventArgs e)
        {
            this.lbM5.Text = this.ingressGraph.Mark5Y.ToString("f3") +
                (this._uV ? "dBuV" : "dBmV");
        }

        /// <summary>
        /// Enter and Leave pairs highlight the readout of the marker under the pointer. Leave sets
        /// the fixed RGB color that InitializeComponent also uses, not the current ForeColor.
        /// </summary>
        private void ingressGraph_Mark1Enter(object sender, EventArgs e)
        {
            this.lbM1.ForeColor = Color.Red;
        }

        private void ingressGraph_Mark1Leave(object sender, EventArgs e)
        {
            this.lbM1.ForeColor = Color.FromArgb(0x2b, 0x8b, 0xf5);
        }

        private void ingressGraph_Mark2Enter(object sender, EventArgs e)
        {
            this.lbM2.ForeColor = Color.Red;
        }

        private void ingressGraph_Mark2Leave(object sender, EventArgs e)
        {
            this.lbM2.ForeColor = Color.FromArgb(0x2b, 0x8b, 0xf5);
        }

        private void ingressGraph_Mark3Enter(object sender, EventArgs e)
        {
            this.lbM3.ForeColor = Color.Red;
        }

        private void ingressGraph_Mark3Leave(object sender, EventArgs e)
        {
            this.lbM3.ForeColor = Color.FromArgb(0x2b, 0x8b, 0xf5);
        }

        private void ingressGraph_Mark4Enter(object sender, EventArgs e)
        {
            this.lbM4.ForeColor = Color.Red;
        }

        private void ingressGraph_Mark4Leave(object sender, EventArgs e)
        {
            this.lbM4.ForeColor = Color.FromArgb(0x2b, 0x8b, 0xf5);
        }

        private void ingressGraph_Mark5Enter(object sender, EventArgs e)
        {
            this.lbM5.ForeColor = Color.Red;
        }

        private void ingressGraph_Mark5Leave(object sender, EventArgs e)
        {
            this.lbM5.ForeColor = Color.FromArgb(0x2b, 0x8b, 0xf5);
        }

        /// <summary>
        /// Opens the V1 editor. Any other open editor is committed and hidden first, so at most one
        /// editor is visible and no pending edit is lost.
        /// </summary>
        private void lbM1_MouseDown(object sender, MouseEventArgs e)
        {
            if (this.nudM2.Visible)
            {
                this.ingressGraph.Mark2X = (float)this.nudM2.Value;
                this.nudM2.Hide();
            }
            if (this.nudM3.Visible)
            {
                this.ingressGraph.Mark3X = (float)this.nudM3.Value;
                this.nudM3.Hide();
            }
            if (this.nudM4.Visible)
            {
                this.ingressGraph.Mark4Y = (float)this.nudM4.Value;
                this.nudM4.Hide();
            }
            if (this.nudM5.Visible)
            {
                this.ingressGraph.Mark5Y = (float)this.nudM5.Value;
                this.nudM5.Hide();
            }
            // Minimum and Maximum are set before Value because NumericUpDown rejects a Value
            // outside its range; a marker outside MinX..MaxX would make the Value assignment
            // throw.
            this.nudM1.Minimum = (decimal)this.ingressGraph.MinX;
            this.nudM1.Maximum = (decimal)this.ingressGraph.MaxX;
            this.nudM1.Value = (decimal)this.ingressGraph.Mark1X;
            // Focus is needed so that leaving the editor raises Leave, which commits and hides it.
            this.nudM1.Show();
            this.nudM1.Focus();
        }

        /// <summary>
        /// V2 editor, same pattern as V1.
        /// </summary>
        private void lbM2_MouseDown(object sender, MouseEventArgs e)
        {
            if (this.nudM1.Visible)
            {
                this.ingressGraph.Mark1X = (float)this.nudM1.Value;
                this.nudM1.Hide();
            }
            if (this.nudM3.Visible)
            {
                this.ingressGraph.Mark3X = (float)this.nudM3.Value;
                this.nudM3.Hide();
            }
            if (this.nudM4.Visible)
            {
                this.ingressGraph.Mark4Y = (float)this.nudM4.Value;
                this.nudM4.Hide();
            }
            if (this.nudM5.Visible)
            {
                this.ingressGraph.Mark5Y = (float)this.nudM5.Value;
                this.nudM5.Hide();
            }
            this.nudM2.Minimum = (decimal)this.ingressGraph.MinX;
            this.nudM2.Maximum = (decimal)this.ingressGraph.MaxX;
            this.nudM2.Value = (decimal)this.ingressGraph.Mark2X;
            this.nudM2.Show();
            this.nudM2.Focus();
        }

        /// <summary>
        /// V3 editor, same pattern as V1.
        /// </summary>
        private void lbM3_MouseDown(object sender, MouseEventArgs e)
        {
            if (this.nudM2.Visible)
            {
                this.ingressGraph.Mark2X = (float)this.nudM2.Value;
                this.nudM2.Hide();
            }
            if (this.nudM1.Visible)
            {
                this.ingressGraph.Mark1X = (float)this.nudM1.Value;
                this.nudM1.Hide();
            }
            if (this.nudM4.Visible)
            {
                this.ingressGraph.Mark4Y = (float)this.nudM4.Value;
                this.nudM4.Hide();
            }
            if (this.nudM5.Visible)
            {
                this.ingressGraph.Mark5Y = (float)this.nudM5.Value;
                this.nudM5.Hide();
            }
            this.nudM3.Minimum = (decimal)this.ingressGraph.MinX;
            this.nudM3.Maximum = (decimal)this.ingressGraph.MaxX;
            this.nudM3.Value = (decimal)this.ingressGraph.Mark3X;
            this.nudM3.Show();
            this.nudM3.Focus();
        }

        /// <summary>
        /// Horizontal marker editors take their range from the graph's Y axis instead of the X
        /// axis.
        /// </summary>
        private void lbM4_MouseDown(object sender, MouseEventArgs e)
        {
            if (this.nudM2.Visible)
            {
                this.ingressGraph.Mark2X = (float)this.nudM2.Value;
                this.nudM2.Hide();
            }
            if (this.nudM3.Visible)
            {
                this.ingressGraph.Mark3X = (float)this.nudM3.Value;
                this.nudM3.Hide();
            }
            if (this.nudM1.Visible)
            {
                this.ingressGraph.Mark1X = (float)this.nudM1.Value;
                this.nudM1.Hide();
            }
            if (this.nudM5.Visible)
            {
                this.ingressGraph.Mark5Y = (float)this.nudM5.Value;
                this.nudM5.Hide();
            }
            this.nudM4.Minimum = (decimal)this.ingressGraph.MinY;
            this.nudM4.Maximum = (decimal)this.ingressGraph.MaxY;
            this.nudM4.Value = (decimal)this.ingressGraph.Mark4Y;
            this.nudM4.Show();
            this.nudM4.Focus();
        }

        /// <summary>
        /// H2 editor, same as H1 with Mark5Y.
        /// </summary>
        private void lbM5_MouseDown(object sender, MouseEventArgs e)
        {
            if (this.nudM2.Visible)
            {
                this.ingressGraph.Mark2X = (float)this.nudM2.Value;
                this.nudM2.Hide();
            }
            if (this.nudM3.Visible)
            {
                this.ingressGraph.Mark3X = (float)this.nudM3.Value;
                this.nudM3.Hide();
            }
            if (this.nudM4.Visible)
            {
                this.ingressGraph.Mark4Y = (float)this.nudM4.Value;
                this.nudM4.Hide();
            }
            if (this.nudM1.Visible)
            {
                this.ingressGraph.Mark1X = (float)this.nudM1.Value;
                this.nudM1.Hide();
            }
            this.nudM5.Minimum = (decimal)this.ingressGraph.MinY;
            this.nudM5.Maximum = (decimal)this.ingressGraph.MaxY;
            this.nudM5.Value = (decimal)this.ingressGraph.Mark5Y;
            this.nudM5.Show();
            this.nudM5.Focus();
        }

        /// <summary>
        /// Losing focus commits the edited value to the graph and hides the editor; the same
        /// applies to the other four editors below.
        /// </summary>
        private void nudM1_Leave(object sender, EventArgs e)
        {
            this.ingressGraph.Mark1X = (float)this.nudM1.Value;
            this.nudM1.Hide();
        }

        private void nudM2_Leave(object sender, EventArgs e)
        {
            this.ingressGraph.Mark2X = (float)this.nudM2.Value;
            this.nudM2.Hide();
        }

        private void nudM3_Leave(object sender, EventArgs e)
        {
            this.ingressGraph.Mark3X = (float)this.nudM3.Value;
            this.nudM3.Hide();
        }

        private void nudM4_Leave(object sender, EventArgs e)
        {
            this.ingressGraph.Mark4Y = (float)this.nudM4.Value;
            this.nudM4.Hide();
        }

        private void nudM5_Leave(object sender, EventArgs e)
        {
            this.ingressGraph.Mark5Y = (float)this.nudM5.Value;
            this.nudM5.Hide();
        }

        /// <summary>
        /// Enter ('\r') commits as well; Handled stops the NumericUpDown from processing the key
        /// any further.
        /// </summary>
        private void nudM1_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                this.ingressGraph.Mark1X = (float)this.nudM1.Value;
                this.nudM1.Hide();
                e.Handled = true;
            }
        }

        private void nudM2_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                this.ingressGraph.Mark2X = (float)this.nudM2.Value;
                this.nudM2.Hide();
                e.Handled = true;
            }
        }

        private void nudM3_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                this.ingressGraph.Mark3X = (float)this.nudM3.Value;
                this.nudM3.Hide();
                e.Handled = true;
            }
        }

        private void nudM4_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                this.ingressGraph.Mark4Y = (float)this.nudM4.Value;
                this.nudM4.Hide();
                e.Handled = true;
            }
        }

        private void nudM5_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                this.ingressGraph.Mark5Y = (float)this.nudM5.Value;
                this.nudM5.Hide();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Sets all five marker positions directly on the graph. No range check is done here, and
        /// the readouts are refreshed only if the graph reacts to these writes.
        /// </summary>
        public void SetMarkerValue(float m1, float m2, float m3, float m4, float m5)
        {
            this.ingressGraph.Mark1X = m1;
            this.ingressGraph.Mark2X = m2;
            this.ingressGraph.Mark3X = m3;
            this.ingressGraph.Mark4Y = m4;
            this.ingressGraph.Mark5Y = m5;
        }

        /// <summary>
        /// Setter also paints the top strip with the new color, as the color-changed handler does.
        /// </summary>
        public Color GraphBackColor
        {
            get
            {
                return this.ingressGraph.GraphBackColor;
            }
            set
            {
                this.ingressGraph.GraphBackColor = value;
                this.tableLayoutPanel1.BackColor = this.pnST.BackColor = this.pnET.BackColor = this.ingressGraph.GraphBackColor;
            }
        }

        /// <summary>
        /// Setter paints the bottom grid and its readout panels with BackColor2; pnPeak, pnMin,
        /// panel9, panel10 and panel11 are not in the list.
        /// </summary>
        public Color GraphBackColor2
        {
            get
            {
                return this.ingressGraph.BackColor2;
            }
            set
            {
                this.ingressGraph.BackColor2 = value;
                this.tableLayoutPanel2.BackColor = this.pnSpan.BackColor = this.pnRBW.BackColor = this.pnCF.BackColor = this.pnDwell.BackColor = this.pnV1.BackColor = this.pnV2.BackColor = this.pnH1.BackColor = this.pnH2.BackColor = this.ingressGraph.BackColor2;
            }
        }

        public Color GraphForeColor
        {
            get
            {
                return this.ingressGraph.GraphForeColor;
            }
            set
            {
                this.ingressGraph.GraphForeColor = value;
            }
        }

        /// <summary>
        /// Setting this changes both the axis and the assistant-line color; the getter returns only
        /// the axis color.
        /// </summary>
        public Color GraphCoordinateColor
        {
            get
            {
                return this.ingressGraph.CoordinateColor;
            }
            set
            {
                this.ingressGraph.CoordinateColor = this.ingressGraph.AssistantLineColor = value;
            }
        }

        /// <summary>
        /// SpectrumColorCount and SetDataColors forward straight to the graph.
        /// </summary>
        public int SpectrumColorCount
        {
            get
            {
                return this.ingressGraph.SpectrumColorCount;
            }
            set
            {
                this.ingressGraph.SpectrumColorCount = value;
            }
        }

        public void SetDataColors(int[] indexs, Color[] colors)
        {
            this.ingressGraph.SetDataColors(indexs, colors);
        }

        /// <summary>
        /// Pushes the control's ForeColor to the labels listed. lbPeak, lbMin and their captions
        /// (label5, label15) are not listed and keep their own color.
        /// </summary>
        protected override void OnForeColorChanged(EventArgs e)
        {
            this.label10.ForeColor = this.label11.ForeColor = this.label12.ForeColor = this.label13.ForeColor = this.label14.ForeColor = this.label16.ForeColor = this.label2.ForeColor = this.label3.ForeColor = this.label4.ForeColor = this.label6.ForeColor = this.label7.ForeColor = this.label8.ForeColor = this.label9.ForeColor = this.lbCF.ForeColor = this.lbDwell.ForeColor = this.lbET.ForeColor = this.lbFPS.ForeColor = this.lbM1.ForeColor = this.lbM1M2.ForeColor = this.lbM1M3.ForeColor = this.lbM2.ForeColor = this.lbM3.ForeColor = this.lbM4.ForeColor = this.lbM5.ForeColor = this.lbRB.ForeColor = this.lbSpan.ForeColor = this.lbST.ForeColor = this.ForeColor;
            // Labels are updated before the base call, so ForeColorChanged subscribers already see
            // the new label colors.
            base.OnForeColorChanged(e);
        }

        /// <summary>
        /// Context-menu action: the dialog opens on the current ForeColor, and only OK applies the
        /// choice, which goes through OnForeColorChanged.
        /// </summary>
        private void changeColorsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.colorDialog.Color = this.ForeColor;
            if (this.colorDialog.ShowDialog() == DialogResult.OK)
            {
                this.ForeColor = this.colorDialog.Color;
            }
        }

        /// <summary>
        /// Peak and min labels always print X as MHz with three decimals, even while TimeFormatForX
        /// is on.
        /// </summary>
        private void ingressGraph_OnMinFound(object sender, PointF data)
        {
            this.lbMin.Text = data.X.ToString("f3") + "MHz, " + data.Y.ToString("f2") + (this._uV ? "dBuV" : "dBmV");
        }

        private void ingressGraph_OnPeakFound(object sender, PointF data)
        {
            this.lbPeak.Text = data.X.ToString("f3") + "MHz, " + data.Y.ToString("f2") + (this._uV ? "dBuV" : "dBmV");
        }

        /// <summary>
        /// Standard dispose pattern: the designer container with the context menu is disposed only
        /// on explicit disposal, then the base class cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. The bottom grid has seven absolute rows: 0 span and center frequency,
        /// 1 resolution bandwidth and dwell, 2 V1 and V2, 3 V3, 4 the two differences, 5 H1 and H2,
        /// 6 peak and min. Only rows 0 and 1 start at 20, matching the initial grid height of 40.
        /// Every label gets the color-change context menu, the marker editors start hidden, and the
        /// graph is added first with Fill docking so that the later bottom and top panels take
        /// their edges first.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.pnMin = new CustomControls.Base.Panel();
            this.lbMin = new System.Windows.Forms.Label();
            this.cmsChangeColors = new ContextMenuStrip(this.components);
            this.changeColorsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.label15 = new System.Windows.Forms.Label();
            this.pnPeak = new CustomControls.Base.Panel();
            this.lbPeak = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.pnH1 = new CustomControls.Base.Panel();
            this.nudM4 = new System.Windows.Forms.NumericUpDown();
            this.lbM4 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.pnH2 = new CustomControls.Base.Panel();
            this.nudM5 = new System.Windows.Forms.NumericUpDown();
            this.lbM5 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.panel11 = new CustomControls.Base.Panel();
            this.lbM1M3 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.panel10 = new CustomControls.Base.Panel();
            this.lbM1M2 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.panel9 = new CustomControls.Base.Panel();
            this.nudM3 = new System.Windows.Forms.NumericUpDown();
            this.lbM3 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.pnV2 = new CustomControls.Base.Panel();
            this.nudM2 = new System.Windows.Forms.NumericUpDown();
            this.lbM2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.pnV1 = new CustomControls.Base.Panel();
            this.nudM1 = new System.Windows.Forms.NumericUpDown();
            this.lbM1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.pnCF = new CustomControls.Base.Panel();
            this.lbCF = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.pnDwell = new CustomControls.Base.Panel();
            this.lbDwell = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.pnRBW = new CustomControls.Base.Panel();
            this.lbRB = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.pnSpan = new CustomControls.Base.Panel();
            this.lbSpan = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.pnET = new CustomControls.Base.Panel();
            this.lbET = new System.Windows.Forms.Label();
            this.lbFPS = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.pnST = new CustomControls.Base.Panel();
            this.lbST = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.colorDialog = new ColorDialog();
            this.ingressGraph = new IngressGraph();
            this.tableLayoutPanel2.SuspendLayout();
            this.pnMin.SuspendLayout();
            this.cmsChangeColors.SuspendLayout();
            this.pnPeak.SuspendLayout();
            this.pnH1.SuspendLayout();
            this.nudM4.BeginInit();
            this.pnH2.SuspendLayout();
            this.nudM5.BeginInit();
            this.panel11.SuspendLayout();
            this.panel10.SuspendLayout();
            this.panel9.SuspendLayout();
            this.nudM3.BeginInit();
            this.pnV2.SuspendLayout();
            this.nudM2.BeginInit();
            this.pnV1.SuspendLayout();
            this.nudM1.BeginInit();
            this.pnCF.SuspendLayout();
            this.pnDwell.SuspendLayout();
            this.pnRBW.SuspendLayout();
            this.pnSpan.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.pnET.SuspendLayout();
            this.pnST.SuspendLayout();
            base.SuspendLayout();
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            this.tableLayoutPanel2.Controls.Add(this.pnMin, 1, 6);
            this.tableLayoutPanel2.Controls.Add(this.pnPeak, 0, 6);
            this.tableLayoutPanel2.Controls.Add(this.pnH1, 0, 5);
            this.tableLayoutPanel2.Controls.Add(this.pnH2, 0, 5);
            this.tableLayoutPanel2.Controls.Add(this.panel11, 1, 4);
            this.tableLayoutPanel2.Controls.Add(this.panel10, 0, 4);
            this.tableLayoutPanel2.Controls.Add(this.panel9, 0, 3);
            this.tableLayoutPanel2.Controls.Add(this.pnV2, 1, 2);
            this.tableLayoutPanel2.Controls.Add(this.pnV1, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.pnCF, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.pnDwell, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.pnRBW, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.pnSpan, 0, 0);
            this.tableLayoutPanel2.Dock = DockStyle.Bottom;
            this.tableLayoutPanel2.Location = new Point(0, 0x10d);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 7;
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 20f));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 20f));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 0f));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 0f));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 0f));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 0f));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 0f));
            this.tableLayoutPanel2.Size = new Size(0x1fb, 40);
            this.tableLayoutPanel2.TabIndex = 5;
            this.pnMin.BackColor = Color.Black;
            this.pnMin.BackColor2 = Color.Empty;
            this.pnMin.BorderColor = Color.FromArgb(0x2b, 0x8b, 0xf5);
            this.pnMin.BorderWidth = 1;
            this.pnMin.Caption = "";
            this.pnMin.Controls.Add(this.lbMin);
            this.pnMin.Controls.Add(this.label15);
            this.pnMin.Dock = DockStyle.Fill;
            this.pnMin.Location = new Point(0xfd, 40);
            this.pnMin.Margin = new Padding(0);
            this.pnMin.MultiBackColor = false;
            this.pnMin.MultiColorMode = LinearGradientMode.Horizontal;
            this.pnMin.Name = "pnMin";
            this.pnMin.Size = new Size(0xfe, 1);
            this.pnMin.TabIndex = 12;
            this.pnMin.TextAlign = ContentAlignment.MiddleCenter;
            this.pnMin.UserDefinedBorder = false;
            this.lbMin.AutoEllipsis = true;
            this.lbMin.BackColor = Color.Transparent;
            this.lbMin.ContextMenuStrip = this.cmsChangeColors;
            this.lbMin.Dock = DockStyle.Fill;
            this.lbMin.Font = new System.Drawing.Font("Arial", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lbMin.ForeColor = Color.FromArgb(0x2b, 0x8b, 0xf5);
            this.lbMin.Location = new Point(0x22, 0);
            this.lbMin.Name = "lbMin";
            this.lbMin.Size = new Size(220, 1);
            this.lbMin.TabIndex = 2;
            this.cmsChangeColors.Items.AddRange(new ToolStripItem[] { this.changeColorsToolStripMenuItem });
            this.cmsChangeColors.Name = "cmsChangeColors";
            this.cmsChangeColors.Size = new Size(0x99, 0x1a);
            this.changeColorsToolStripMenuItem.Name = "changeColorsToolStripMenuItem";
            this.changeColorsToolStripMenuItem.Size = new Size(0x98, 0x16);
            this.changeColorsToolStripMenuItem.Text = "Change &Colors";
            this.changeColorsToolStripMenuItem.Click += new EventHandler(this.changeColorsToolStripMenuItem_Click);
            this.label15.AutoSize = true;
            this.label15.BackColor = Color.Transparent;
            this.label15.ContextMenuStrip = this.cmsChangeColors;
            this.label15.Dock = DockStyle.Left;
            this.label15.Font = new System.Drawing.Font("Arial", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label15.ForeColor = Color.FromArgb(0x2b, 0x8b, 0xf5);
            this.label15.Location = new Point(0, 0);
            this.label15.Name = "label15";
            this.label15.Size = new Size(0x22, 0x11);
            this.label15.TabIndex = 0;
            this.label15.Text = "Min:";
            this.label15.TextAlign = ContentAlignment.MiddleLeft;
            this.pnPeak.BackColor = Color.Black;
            this.pnPeak.BackColor2 = Color.Empty;
            this.pnPeak.BorderColor = Color.FromArgb(0x2b, 0x8b, 0xf5);
            this.pnPeak.BorderWidth = 1;
            this.pnPeak.Caption = "";
            this.pnPeak.Controls.Add(this.lbPeak);
            this.pnPeak.Controls.Add(this.label5);
            this.pnPeak.Dock = DockStyle.Fill;
            this.pnPeak.Location = new Point(0, 40);
            this.pnPeak.Margin = new Padding(0);
            this.pnPeak.MultiBackColor = false;
            this.pnPeak.MultiColorMode = LinearGradientMode.Horizontal;
            this.pnPeak.Name = "pnPeak";
            this.pnPeak.Size = new Size(0xfd, 1);
            this.pnPeak.TabIndex = 11;
            this.pnPeak.TextAlign = ContentAlignment.MiddleCenter;
            this.pnPeak.UserDefinedBorder = false;
            this.lbPeak.AutoEllipsis = true;
            this.lbPeak.BackColor = Color.Transparent;
            this.lbPeak.ContextMenuStrip = this.cmsChangeColors;
            this.lbPeak.Dock = DockStyle.Fill;
            this.lbPeak.Font = new System.Drawing.Font("Arial", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lbPeak.ForeColor = Color.FromArgb(0x2b, 0x8b, 0xf5);
            this.lbPeak.Location = new Point(0x2d, 0);
            this.lbPeak.Name = "lbPeak";
            this.lbPeak.Size = new Size(208, 1);
            this.lbPeak.TabIndex = 2;
            this.label5.AutoSize = true;
            this.label5.BackColor = Color.Transparent;
            this.label5.ContextMenuStrip = this.cmsChangeColors;
            this.label5.Dock = DockStyle.Left;
            this.label5.Font = new System.Drawing.Font("Arial", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label5.ForeColor = Color.FromArgb(0x2b, 0x8b, 0xf5);
            this.label5.Location = new Point(0, 0);
            this.label5.Name = "label5";
            this.label5.Size = new Size(0x2d, 0x11);
            this.label5.TabIndex = 0;
            this.label5.Text = "Peak:";
            this.label5.TextAlign = ContentAlignment.MiddleLeft;
            this.pnH1.BackColor = Color.Black;
            this.pnH1.BackColor2 = Color.Empty;
            this.pnH1.BorderColor = Color.FromArgb(0x2b, 0x8b, 0xf5);
            this.pnH1.BorderWidth = 1;
            this.pnH1.Caption = "";
            this.pnH1.Controls.Add(this.nudM4);
            this.pnH1.Controls.Add(this.lbM4);
            this.pnH1.Controls.Add(this.label11);
            this.pnH1.Dock = DockStyle.Fill;
            this.pnH1.Location = new Point(0, 40);
            this.pnH1.Margin = new Padding(0);
            this.pnH1.MultiBackColor = false;
            this.pnH1.MultiColorMode = LinearGradientMode.Horizontal;
            this.pnH1.Name = "pnH1";
            this.pnH1.Size = new Size(0xfd, 1);
            this.pnH1.TabIndex = 10;
            this.pnH1.TextAlign = ContentAlignment.MiddleCenter;
            this.pnH1.UserDefinedBorder = false;
            this.nudM4.BorderStyle = BorderStyle.None;
            this.nudM4.DecimalPlaces = 3;
            this.nudM4.Dock = DockStyle.Fill;
            this.nudM4.Font = new System.Drawing.Font("Arial", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            int[] m4Increment = new int[4];
            m4Increment[0] = 1;
            m4Increment[3] = 0x30000;
            this.nudM4.Increment = new decimal(m4Increment);
            this.nudM4.Location = new Point(30, 0);
            this.nudM4.Name = "nudM4";
            this.nudM4.Size = new Size(0xdf, 0x15);
            this.nudM4.TabIndex = 8;
            this.nudM4.Visible = false;
            this.nudM4.Leave += new EventHandler(this.nudM4_Leave);
            this.nudM4.KeyPress += new KeyPressEventHandler(this.nudM4_KeyPress);
            this.lbM4.AutoEllipsis = true;
            this.lbM4.BackColor = Color.Transparent;
            this.lbM4.ContextMenuStrip = this.cmsChangeColors;
            this.lbM4.Dock = DockStyle.Fill;
            this.lbM4.Font = new System.Drawing.Font("Arial", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lbM4.ForeColor = Color.FromArgb(0x2b, 0x8b, 0xf5);
            this.lbM4.Location = new Point(30, 0);
            this.lbM4.Name = "lbM4";
            this.lbM4.Size = new Size(0xdf, 1);
            this.lbM4.TabIndex = 2;
            this.lbM4.MouseDown += new MouseEventHandler(this.lbM4_MouseDown);
            this.label11.AutoSize = true;
            this.label11.BackColor = Color.Transparent;
            this.label11.ContextMenuStrip = this.cmsChangeColors;
            this.label11.Dock = DockStyle.Left;
            this.label11.Font = new System.Drawing.Font("Arial", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label11.ForeColor = Color.FromArgb(0x2b, 0x8b, 0xf5);
            this.label11.Location = new Point(0, 0);
            this.label11.Name = "label11";
            this.label11.Size = new Size(30, 0x11);
            this.label11.TabIndex = 0;
            this.label11.Text = "H1:";
            this.label11.TextAlign = ContentAlignment.MiddleLeft;
            this.pnH2.BackColor = Color.Black;
            this.pnH2.BackColor2 = Color.Empty;
            this.pnH2.BorderColor = Color.FromArgb(0x2b, 0x8b, 0xf5);
            this.pnH2.BorderWidth = 1;
            this.pnH2.Caption = "";
            this.pnH2.Controls.Add(this.nudM5);
            this.pnH2.Controls.Add(this.lbM5);
            this.pnH2.Controls.Add(this.label3);
            this.pnH2.Dock = DockStyle.Fill;
            this.pnH2.Location = new Point(0xfd, 40);
            this.pnH2.Margin = new Padding(0);
            this.pnH2.MultiBackColor = false;
            this.pnH2.MultiColorMode = LinearGradientMode.Horizontal;
            this.pnH2.Name = "pnH2";
            this.pnH2.Size = new Size(0xfe, 1);
            this.pnH2.TabIndex = 9;
            this.pnH2.TextAlign = ContentAlignment.MiddleCenter;
            this.pnH2.UserDefinedBorder = false;
            this.nudM5.BorderStyle = BorderStyle.None;
            this.nudM5.DecimalPlaces = 3;
            this.nudM5.Dock = DockStyle.Fill;
            this.nudM5.Font = new System.Drawing.Font("Arial", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            int[] m5Increment = new int[4];
            m5Increment[0] = 1;
            m5Increment[3] = 0x30000;
            this.nudM5.Increment = new decimal(m5Increment);
            this.nudM5.Location = new Point(30, 0);
            this.nudM5.Name = "nudM5";
            this.nudM5.Size = new Size(0xe0, 0x15);
            this.nudM5.TabIndex = 8;
            this.nudM5.Visible = false;
            this.nudM5.Leave += new EventHandler(this.nudM5_Leave);
            this.nudM5.KeyPress += new KeyPressEventHandler(this.nudM5_KeyPress);
            this.lbM5.AutoEllipsis = true;
            this.lbM5.BackColor = Color.Transparent;
            this.lbM5.ContextMenuStrip = this.cmsChangeColors;
            this.lbM5.Dock = DockStyle.Fill;
            this.lbM5.Font = new System.Drawing.Font("Arial", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lbM5.ForeColor = Color.FromArgb(0x2b, 0x8b, 0xf5);
            this.lbM5.Location = new Point(30, 0);
            this.lbM5.Name = "lbM5";
            this.lbM5.Size = new Size(0xe0, 1);
            this.lbM5.TabIndex = 2;
            this.lbM5.MouseDown += new MouseEventHandler(this.lbM5_MouseDown);
            this.label3.AutoSize = true;
            this.label3.BackColor = Color.Transparent;
            this.label3.ContextMenuStrip = this.cmsChangeColors;
            this.label3.Dock = DockStyle.Left;
            this.label3.Font = new System.Drawing.Font("Arial", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label3.ForeColor = Color.FromArgb(0x2b, 0x8b, 0xf5);
            this.label3.Location = new Point(0, 0);
            this.label3.Name = "label3";
            this.label3.Size = new Size(30, 0x11);
            this.label3.TabIndex = 0;
            this.label3.Text = "H2:";
            this.label3.TextAlign = ContentAlignment.MiddleLeft;
            this.panel11.BackColor = Color.Black;
            this.panel11.BackColor2 = Color.Empty;
            this.panel11.BorderColor = Color.FromArgb(0x2b, 0x8b, 0xf5);
            this.panel11.BorderWidth = 1;
            this.panel11.Caption = "";
            this.panel11.Controls.Add(this.lbM1M3);
            this.panel11.Controls.Add(this.label16);
            this.panel11.Dock = DockStyle.Fill;
            this.panel11.Location = new Point(0xfd, 40);
            this.panel11.Margin = new Padding(0);
            this.panel11.MultiBackColor = false;
            this.panel11.MultiColorMode = LinearGradientMode.Horizontal;
            this.panel11.Name = "panel11";
            this.panel11.Size = new Size(0xfe, 1);
            this.panel11.TabIndex = 8;
            this.panel11.TextAlign = ContentAlignment.MiddleCenter;
            this.panel11.UserDefinedBorder = false;
            this.lbM1M3.AutoEllipsis = true;
            this.lbM1M3.BackColor = Color.Transparent;
            this.lbM1M3.ContextMenuStrip = this.cmsChangeColors;
            this.lbM1M3.Dock = DockStyle.Fill;
            this.lbM1M3.Font = new System.Drawing.Font("Arial", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lbM1M3.ForeColor = Color.FromArgb(0x2b, 0x8b, 0xf5);
            this.lbM1M3.Location = new Point(0x29, 0);
            this.lbM1M3.Name = "lbM1M3";
            this.lbM1M3.Size = new Size(0xd5, 1);
            this.lbM1M3.TabIndex = 2;
            this.label16.AutoSize = true;
            this.label16.BackColor = Color.Transparent;
            this.label16.ContextMenuStrip = this.cmsChangeColors;
            this.label16.Dock = DockStyle.Left;
            this.label16.Font = new System.Drawing.Font("Arial", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label16.ForeColor = Color.FromArgb(0x2b, 0x8b, 0xf5);
            this.label16.Location = new Point(0, 0);
            this.label16.Name = "label16";
            this.label16.Size = new Size(0x29, 14);
            this.label16.TabIndex = 0;
            this.label16.Text = "V1/V3:";
            this.label16.TextAlign = ContentAlignment.MiddleLeft;
            this.panel10.BackColor = Color.Black;
            this.panel10.BackColor2 = Color.Empty;
            this.panel10.BorderColor = Color.FromArgb(0x2b, 0x8b, 0xf5);
            this.panel10.BorderWidth = 1;
            this.panel10.Caption = "";
            this.panel10.Controls.Add(this.lbM1M2);
            this.panel10.Controls.Add(this.label13);
            this.panel10.Dock = DockStyle.Fill;
            this.panel10.Location = new Point(0, 40);
            this.panel10.Margin = new Padding(0);
            this.panel10.MultiBackColor = false;
            this.panel10.MultiColorMode = LinearGradientMode.Horizontal;
            this.panel10.Name = "panel10";
            this.panel10.Size = new Size(0xfd, 1);
            this.panel10.TabIndex = 8;
            this.panel10.TextAlign = ContentAlignment.MiddleCenter;
            this.panel10.UserDefinedBorder = false;
            this.lbM1M2.AutoEllipsis = true;
            this.lbM1M2.BackColor = Color.Transparent;
            this.lbM1M2.ContextMenuStrip = this.cmsChangeColors;
            this.lbM1M2.Dock = DockStyle.Fill;
            this.lbM1M2.Font = new System.Drawing.Font("Arial", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lbM1M2.ForeColor = Color.FromArgb(0x2b, 0x8b, 0xf5);
            this.lbM1M2.Location = new Point(0x29, 0);
            this.lbM1M2.Name = "lbM1M2";
            this.lbM1M2.Size = new Size(0xd4, 1);
            this.lbM1M2.TabIndex = 2;
            this.label13.AutoSize = true;
            this.label13.BackColor = Color.Transparent;
            this.label13.ContextMenuStrip = this.cmsChangeColors;
            this.label13.Dock = DockStyle.Left;
            this.label13.Font = new System.Drawing.Font("Arial", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label13.ForeColor = Color.FromArgb(0x2b, 0x8b, 0xf5);
            this.label13.Location = new Point(0, 0);
            this.label13.Name = "label13";
            this.label13.Size = new Size(0x29, 14);
            this.label13.TabIndex = 0;
            this.label13.Text = "V1/V2:";
            this.label13.TextAlign = ContentAlignment.MiddleLeft;
            this.panel9.BackColor = Color.Black;
            this.panel9.BackColor2 = Color.Empty;
            this.panel9.BorderColor = Color.FromArgb(0x2b, 0x8b, 0xf5);
            this.panel9.BorderWidth = 1;
            this.panel9.Caption = "";
            this.panel9.Controls.Add(this.nudM3);
            this.panel9.Controls.Add(this.lbM3);
            this.panel9.Controls.Add(this.label9);
            this.panel9.Dock = DockStyle.Fill;
            this.panel9.Location = new Point(0, 40);
            this.panel9.Margin = new Padding(0);
            this.panel9.MultiBackColor = false;
            this.panel9.MultiColorMode = LinearGradientMode.Horizontal;
            this.panel9.Name = "panel9";
            this.panel9.Size = new Size(0xfd, 1);
            this.panel9.TabIndex = 8;
            this.panel9.TextAlign = ContentAlignment.MiddleCenter;
            this.panel9.UserDefinedBorder = false;
            this.nudM3.BorderStyle = BorderStyle.None;
            this.nudM3.DecimalPlaces = 3;
            this.nudM3.Dock = DockStyle.Fill;
            this.nudM3.Font = new System.Drawing.Font("Arial", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            int[] m3Increment = new int[4];
            m3Increment[0] = 1;
            m3Increment[3] = 0x30000;
            this.nudM3.Increment = new decimal(m3Increment);
            this.nudM3.Location = new Point(0x18, 0);
            this.nudM3.Name = "nudM3";
            this.nudM3.Size = new Size(0xe5, 0x10);
            this.nudM3.TabIndex = 8;
            this.nudM3.Visible = false;
            this.nudM3.Leave += new EventHandler(this.nudM3_Leave);
            this.nudM3.KeyPress += new KeyPressEventHandler(this.nudM3_KeyPress);
            this.lbM3.AutoEllipsis = true;
            this.lbM3.BackColor = Color.Transparent;
            this.lbM3.ContextMenuStrip = this.cmsChangeColors;
            this.lbM3.Dock = DockStyle.Fill;
            this.lbM3.Font = new System.Drawing.Font("Arial", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lbM3.ForeColor = Color.FromArgb(0x2b, 0x8b, 0xf5);
            this.lbM3.Location = new Point(0x18, 0);
            this.lbM3.Name = "lbM3";
            this.lbM3.Size = new Size(0xe5, 1);
            this.lbM3.TabIndex = 2;
            this.lbM3.MouseDown += new MouseEventHandler(this.lbM3_MouseDown);
            this.label9.AutoSize = true;
            this.label9.BackColor = Color.Transparent;
            this.label9.ContextMenuStrip = this.cmsChangeColors;
            this.label9.Dock = DockStyle.Left;
            this.label9.Font = new System.Drawing.Font("Arial", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label9.ForeColor = Color.FromArgb(0x2b, 0x8b, 0xf5);
            this.label9.Location = new Point(0, 0);
            this.label9.Name = "label9";
            this.label9.Size = new Size(0x18, 14);
            this.label9.TabIndex = 0;
            this.label9.Text = "V3:";
            this.label9.TextAlign = ContentAlignment.MiddleLeft;
            this.pnV2.BackColor = Color.Black;
            this.pnV2.BackColor2 = Color.Empty;
            this.pnV2.BorderColor = Color.FromArgb(0x2b, 0x8b, 0xf5);
            this.pnV2.BorderWidth = 1;
            this.pnV2.Caption = "";
            this.pnV2.Controls.Add(this.nudM2);
            this.pnV2.Controls.Add(this.lbM2);
            this.pnV2.Controls.Add(this.label4);
            this.pnV2.Dock = DockStyle.Fill;
            this.pnV2.Location = new Point(0xfd, 40);
            this.pnV2.Margin = new Padding(0);
            this.pnV2.MultiBackColor = false;
            this.pnV2.MultiColorMode = LinearGradientMode.Horizontal;
            this.pnV2.Name = "pnV2";
            this.pnV2.Size = new Size(0xfe, 1);
            this.pnV2.TabIndex = 8;
            this.pnV2.TextAlign = ContentAlignment.MiddleCenter;
            this.pnV2.UserDefinedBorder = false;
            this.nudM2.BorderStyle = BorderStyle.None;
            this.nudM2.DecimalPlaces = 3;
            this.nudM2.Dock = DockStyle.Fill;
            this.nudM2.Font = new System.Drawing.Font("Arial", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            int[] m2Increment = new int[4];
            m2Increment[0] = 1;
            m2Increment[3] = 0x30000;
            this.nudM2.Increment = new decimal(m2Increment);
            this.nudM2.Location = new Point(0x1d, 0);
            this.nudM2.Name = "nudM2";
            this.nudM2.Size = new Size(0xe1, 0x15);
            this.nudM2.TabIndex = 8;
            this.nudM2.Visible = false;
            this.nudM2.Leave += new EventHandler(this.nudM2_Leave);
            this.nudM2.KeyPress += new KeyPressEventHandler(this.nudM2_KeyPress);
            this.lbM2.AutoEllipsis = true;
            this.lbM2.BackColor = Color.Transparent;
            this.lbM2.ContextMenuStrip = this.cmsChangeColors;
            this.lbM2.Dock = DockStyle.Fill;
            this.lbM2.Font = new System.Drawing.Font("Arial", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lbM2.ForeColor = Color.FromArgb(0x2b, 0x8b, 0xf5);
            this.lbM2.Location = new Point(0x1d, 0);
            this.lbM2.Name = "lbM2";
            this.lbM2.Size = new Size(0xe1, 1);
            this.lbM2.TabIndex = 2;
            this.lbM2.MouseDown += new MouseEventHandler(this.lbM2_MouseDown);
            this.label4.AutoSize = true;
            this.label4.BackColor = Color.Transparent;
            this.label4.ContextMenuStrip = this.cmsChangeColors;
            this.label4.Dock = DockStyle.Left;
            this.label4.Font = new System.Drawing.Font("Arial", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label4.ForeColor = Color.FromArgb(0x2b, 0x8b, 0xf5);
            this.label4.Location = new Point(0, 0);
            this.label4.Name = "label4";
            this.label4.Size = new Size(0x1d, 0x11);
            this.label4.TabIndex = 0;
            this.label4.Text = "V2:";
            this.label4.TextAlign = ContentAlignment.MiddleLeft;
            this.pnV1.BackColor = Color.Black;
            this.pnV1.BackColor2 = Color.Empty;
            this.pnV1.BorderColor = Color.FromArgb(0x2b, 0x8b, 0xf5);
            this.pnV1.BorderWidth = 1;
            this.pnV1.Caption = "";
            this.pnV1.Controls.Add(this.nudM1);
            this.pnV1.Controls.Add(this.lbM1);
            this.pnV1.Controls.Add(this.label2);
            this.pnV1.Dock = DockStyle.Fill;
            this.pnV1.Location = new Point(0, 40);
            this.pnV1.Margin = new Padding(0);
            this.pnV1.MultiBackColor = false;
            this.pnV1.MultiColorMode = LinearGradientMode.Horizontal;
            this.pnV1.Name = "pnV1";
            this.pnV1.Size = new Size(0xfd, 1);
            this.pnV1.TabIndex = 7;
            this.pnV1.TextAlign = ContentAlignment.MiddleCenter;
            this.pnV1.UserDefinedBorder = false;
            this.nudM1.BorderStyle = BorderStyle.None;
            this.nudM1.DecimalPlaces = 3;
            this.nudM1.Dock = DockStyle.Fill;
            this.nudM1.Font = new System.Drawing.Font("Arial", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            int[] m1Increment = new int[4];
            m1Increment[0] = 1;
            m1Increment[3] = 0x30000;
            this.nudM1.Increment = new decimal(m1Increment);
            this.nudM1.Location = new Point(0x1d, 0);
            this.nudM1.Name = "nudM1";
            this.nudM1.Size = new Size(0xe0, 0x15);
            this.nudM1.TabIndex = 7;
            this.nudM1.Visible = false;
            this.nudM1.Leave += new EventHandler(this.nudM1_Leave);
            this.nudM1.KeyPress += new KeyPressEventHandler(this.nudM1_KeyPress);
            this.lbM1.AutoEllipsis = true;
            this.lbM1.BackColor = Color.Transparent;
            this.lbM1.ContextMenuStrip = this.cmsChangeColors;
            this.lbM1.Dock = DockStyle.Fill;
            this.lbM1.Font = new System.Drawing.Font("Arial", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lbM1.ForeColor = Color.FromArgb(0x2b, 0x8b, 0xf5);
            this.lbM1.Location = new Point(0x1d, 0);
            this.lbM1.Name = "lbM1";
            this.lbM1.Size = new Size(0xe0, 1);
            this.lbM1.TabIndex = 2;
            this.lbM1.MouseDown += new MouseEventHandler(this.lbM1_MouseDown);
            this.label2.AutoSize = true;
            this.label2.BackColor = Color.Transparent;
            this.label2.ContextMenuStrip = this.cmsChangeColors;
            this.label2.Dock = DockStyle.Left;
            this.label2.Font = new System.Drawing.Font("Arial", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label2.ForeColor = Color.FromArgb(0x2b, 0x8b, 0xf5);
            this.label2.Location = new Point(0, 0);
            this.label2.Name = "label2";
            this.label2.Size = new Size(0x1d, 0x11);
            this.label2.TabIndex = 0;
            this.label2.Text = "V1:";
            this.label2.TextAlign = ContentAlignment.MiddleLeft;
            this.pnCF.BackColor = Color.Black;
            this.pnCF.BackColor2 = Color.Empty;
            this.pnCF.BorderColor = Color.FromArgb(0x2b, 0x8b, 0xf5);
            this.pnCF.BorderWidth = 1;
            this.pnCF.Caption = "";
            this.pnCF.Controls.Add(this.lbCF);
            this.pnCF.Controls.Add(this.label14);
            this.pnCF.Dock = DockStyle.Fill;
            this.pnCF.Location = new Point(0xfd, 0);
            this.pnCF.Margin = new Padding(0);
            this.pnCF.MultiBackColor = false;
            this.pnCF.MultiColorMode = LinearGradientMode.Horizontal;
            this.pnCF.Name = "pnCF";
            this.pnCF.Size = new Size(0xfe, 20);
            this.pnCF.TabIndex = 3;
            this.pnCF.TextAlign = ContentAlignment.MiddleCenter;
            this.pnCF.UserDefinedBorder = false;
            this.lbCF.AutoEllipsis = true;
            this.lbCF.BackColor = Color.Transparent;
            this.lbCF.ContextMenuStrip = this.cmsChangeColors;
            this.lbCF.Dock = DockStyle.Fill;
            this.lbCF.Font = new System.Drawing.Font("Arial", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lbCF.ForeColor = Color.FromArgb(0x2b, 0x8b, 0xf5);
            this.lbCF.Location = new Point(0x81, 0);
            this.lbCF.Name = "lbCF";
            this.lbCF.Size = new Size(0x7d, 20);
            this.lbCF.TabIndex = 2;
            this.label14.AutoSize = true;
            this.label14.BackColor = Color.Transparent;
            this.label14.ContextMenuStrip = this.cmsChangeColors;
            this.label14.Dock = DockStyle.Left;
            this.label14.Font = new System.Drawing.Font("Arial", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label14.ForeColor = Color.FromArgb(0x2b, 0x8b, 0xf5);
            this.label14.Location = new Point(0, 0);
            this.label14.Name = "label14";
            this.label14.Size = new Size(0x81, 0x11);
            this.label14.TabIndex = 0;
            this.label14.Text = "Center Frequency:";
            this.label14.TextAlign = ContentAlignment.MiddleLeft;
            this.pnDwell.BackColor = Color.Black;
            this.pnDwell.BackColor2 = Color.Empty;
            this.pnDwell.BorderColor = Color.FromArgb(0x2b, 0x8b, 0xf5);
            this.pnDwell.BorderWidth = 1;
            this.pnDwell.Caption = "";
            this.pnDwell.Controls.Add(this.lbDwell);
            this.pnDwell.Controls.Add(this.label10);
            this.pnDwell.Dock = DockStyle.Fill;
            this.pnDwell.Location = new Point(0xfd, 20);
            this.pnDwell.Margin = new Padding(0);
            this.pnDwell.MultiBackColor = false;
            this.pnDwell.MultiColorMode = LinearGradientMode.Horizontal;
            this.pnDwell.Name = "pnDwell";
            this.pnDwell.Size = new Size(0xfe, 20);
            this.pnDwell.TabIndex = 4;
            this.pnDwell.TextAlign = ContentAlignment.MiddleCenter;
            this.pnDwell.UserDefinedBorder = false;
            this.lbDwell.AutoEllipsis = true;
            this.lbDwell.BackColor = Color.Transparent;
            this.lbDwell.ContextMenuStrip = this.cmsChangeColors;
            this.lbDwell.Dock = DockStyle.Fill;
            this.lbDwell.Font = new System.Drawing.Font("Arial", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lbDwell.ForeColor = Color.FromArgb(0x2b, 0x8b, 0xf5);
            this.lbDwell.Location = new Point(0x30, 0);
            this.lbDwell.Name = "lbDwell";
            this.lbDwell.Size = new Size(0xce, 20);
            this.lbDwell.TabIndex = 2;
            this.label10.AutoSize = true;
            this.label10.BackColor = Color.Transparent;
            this.label10.ContextMenuStrip = this.cmsChangeColors;
            this.label10.Dock = DockStyle.Left;
            this.label10.Font = new System.Drawing.Font("Arial", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label10.ForeColor = Color.FromArgb(0x2b, 0x8b, 0xf5);
            this.label10.Location = new Point(0, 0);
            this.label10.Name = "label10";
            this.label10.Size = new Size(0x30, 0x11);
            this.label10.TabIndex = 0;
            this.label10.Text = "Dwell:";
            this.label10.TextAlign = ContentAlignment.MiddleLeft;
            this.pnRBW.BackColor = Color.Black;
            this.pnRBW.BackColor2 = Color.Empty;
            this.pnRBW.BorderColor = Color.FromArgb(0x2b, 0x8b, 0xf5);
            this.pnRBW.BorderWidth = 1;
            this.pnRBW.Caption = "";
            this.pnRBW.Controls.Add(this.lbRB);
            this.pnRBW.Controls.Add(this.label12);
            this.pnRBW.Dock = DockStyle.Fill;
            this.pnRBW.Location = new Point(0, 20);
            this.pnRBW.Margin = new Padding(0);
            this.pnRBW.MultiBackColor = false;
            this.pnRBW.MultiColorMode = LinearGradientMode.Horizontal;
            this.pnRBW.Name = "pnRBW";
            this.pnRBW.Size = new Size(0xfd, 20);
            this.pnRBW.TabIndex = 5;
            this.pnRBW.TextAlign = ContentAlignment.MiddleCenter;
            this.pnRBW.UserDefinedBorder = false;
            this.lbRB.AutoEllipsis = true;
            this.lbRB.BackColor = Color.Transparent;
            this.lbRB.ContextMenuStrip = this.cmsChangeColors;
            this.lbRB.Dock = DockStyle.Fill;
            this.lbRB.Font = new System.Drawing.Font("Arial", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lbRB.ForeColor = Color.FromArgb(0x2b, 0x8b, 0xf5);
            this.lbRB.Location = new Point(0x99, 0);
            this.lbRB.Name = "lbRB";
            this.lbRB.Size = new Size(100, 20);
            this.lbRB.TabIndex = 2;
            this.label12.AutoSize = true;
            this.label12.BackColor = Color.Transparent;
            this.label12.ContextMenuStrip = this.cmsChangeColors;
            this.label12.Dock = DockStyle.Left;
            this.label12.Font = new System.Drawing.Font("Arial", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label12.ForeColor = Color.FromArgb(0x2b, 0x8b, 0xf5);
            this.label12.Location = new Point(0, 0);
            this.label12.Name = "label12";
            this.label12.Size = new Size(0x99, 0x11);
            this.label12.TabIndex = 0;
            this.label12.Text = "Resolution Bandwidth:";
            this.label12.TextAlign = ContentAlignment.MiddleLeft;
            this.pnSpan.BackColor = Color.Black;
            this.pnSpan.BackColor2 = Color.Empty;
            this.pnSpan.BorderColor = Color.FromArgb(0x2b, 0x8b, 0xf5);
            this.pnSpan.BorderWidth = 1;
            this.pnSpan.Caption = "";
            this.pnSpan.Controls.Add(this.lbSpan);
            this.pnSpan.Controls.Add(this.label8);
            this.pnSpan.Dock = DockStyle.Fill;
            this.pnSpan.Location = new Point(0, 0);
            this.pnSpan.Margin = new Padding(0);
            this.pnSpan.MultiBackColor = false;
            this.pnSpan.MultiColorMode = LinearGradientMode.Horizontal;
            this.pnSpan.Name = "pnSpan";
            this.pnSpan.Size = new Size(0xfd, 20);
            this.pnSpan.TabIndex = 3;
            this.pnSpan.TextAlign = ContentAlignment.MiddleCenter;
            this.pnSpan.UserDefinedBorder = false;
            this.lbSpan.AutoEllipsis = true;
            this.lbSpan.BackColor = Color.Transparent;
            this.lbSpan.ContextMenuStrip = this.cmsChangeColors;
            this.lbSpan.Dock = DockStyle.Fill;
            this.lbSpan.Font = new System.Drawing.Font("Arial", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lbSpan.ForeColor = Color.FromArgb(0x2b, 0x8b, 0xf5);
            this.lbSpan.Location = new Point(0x2e, 0);
            this.lbSpan.Name = "lbSpan";
            this.lbSpan.Size = new Size(0xcf, 20);
            this.lbSpan.TabIndex = 2;
            this.label8.AutoSize = true;
            this.label8.BackColor = Color.Transparent;
            this.label8.ContextMenuStrip = this.cmsChangeColors;
            this.label8.Dock = DockStyle.Left;
            this.label8.Font = new System.Drawing.Font("Arial", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label8.ForeColor = Color.FromArgb(0x2b, 0x8b, 0xf5);
            this.label8.Location = new Point(0, 0);
            this.label8.Name = "label8";
            this.label8.Size = new Size(0x2e, 0x11);
            this.label8.TabIndex = 0;
            this.label8.Text = "Span:";
            this.label8.TextAlign = ContentAlignment.MiddleLeft;
            this.tableLayoutPanel1.BackColor = Color.Transparent;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            this.tableLayoutPanel1.Controls.Add(this.pnET, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.pnST, 0, 0);
            this.tableLayoutPanel1.Dock = DockStyle.Top;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            this.tableLayoutPanel1.Size = new Size(0x1fb, 12);
            this.tableLayoutPanel1.TabIndex = 4;
            this.pnET.BackColor = Color.FromArgb(0x40, 0x40, 0x40);
            this.pnET.BackColor2 = Color.Empty;
            this.pnET.BorderColor = Color.FromArgb(0x2b, 0x8b, 0xf5);
            this.pnET.BorderWidth = 1;
            this.pnET.Caption = "";
            this.pnET.Controls.Add(this.lbET);
            this.pnET.Controls.Add(this.lbFPS);
            this.pnET.Controls.Add(this.label6);
            this.pnET.Dock = DockStyle.Fill;
            this.pnET.Location = new Point(0xfd, 0);
            this.pnET.Margin = new Padding(0);
            this.pnET.MultiBackColor = false;
            this.pnET.MultiColorMode = LinearGradientMode.Horizontal;
            this.pnET.Name = "pnET";
            this.pnET.Size = new Size(0xfe, 12);
            this.pnET.TabIndex = 3;
            this.pnET.TextAlign = ContentAlignment.MiddleCenter;
            this.pnET.UserDefinedBorder = false;
            this.lbET.BackColor = Color.Transparent;
            this.lbET.ContextMenuStrip = this.cmsChangeColors;
            this.lbET.Dock = DockStyle.Fill;
            this.lbET.Font = new System.Drawing.Font("Arial", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lbET.ForeColor = Color.FromArgb(0x2b, 0x8b, 0xf5);
            this.lbET.Location = new Point(0x15, 0);
            this.lbET.Name = "lbET";
            this.lbET.Size = new Size(0xe9, 12);
            this.lbET.TabIndex = 2;
            this.lbFPS.AutoSize = true;
            this.lbFPS.BackColor = Color.FromArgb(0x40, 0x40, 0x40);
            this.lbFPS.ContextMenuStrip = this.cmsChangeColors;
            this.lbFPS.Dock = DockStyle.Right;
            this.lbFPS.Font = new System.Drawing.Font("Arial", 7.5f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lbFPS.ForeColor = Color.FromArgb(0x2b, 0x8b, 0xf5);
            this.lbFPS.Location = new Point(0xfe, 0);
            this.lbFPS.Name = "lbFPS";
            this.lbFPS.Size = new Size(0, 13);
            this.lbFPS.TabIndex = 3;
            this.label6.AutoSize = true;
            this.label6.BackColor = Color.Transparent;
            this.label6.ContextMenuStrip = this.cmsChangeColors;
            this.label6.Dock = DockStyle.Left;
            this.label6.Font = new System.Drawing.Font("Arial", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label6.ForeColor = Color.FromArgb(0x2b, 0x8b, 0xf5);
            this.label6.Location = new Point(0, 0);
            this.label6.Name = "label6";
            this.label6.Size = new Size(0x15, 14);
            this.label6.TabIndex = 0;
            this.label6.Text = "ET:";
            this.label6.TextAlign = ContentAlignment.MiddleLeft;
            this.pnST.BackColor = Color.FromArgb(0x40, 0x40, 0x40);
            this.pnST.BackColor2 = Color.Empty;
            this.pnST.BorderColor = Color.FromArgb(0x2b, 0x8b, 0xf5);
            this.pnST.BorderWidth = 1;
            this.pnST.Caption = "";
            this.pnST.Controls.Add(this.lbST);
            this.pnST.Controls.Add(this.label7);
            this.pnST.Dock = DockStyle.Fill;
            this.pnST.Location = new Point(0, 0);
            this.pnST.Margin = new Padding(0);
            this.pnST.MultiBackColor = false;
            this.pnST.MultiColorMode = LinearGradientMode.Horizontal;
            this.pnST.Name = "pnST";
            this.pnST.Size = new Size(0xfd, 12);
            this.pnST.TabIndex = 2;
            this.pnST.TextAlign = ContentAlignment.MiddleCenter;
            this.pnST.UserDefinedBorder = false;
            this.lbST.BackColor = Color.Transparent;
            this.lbST.ContextMenuStrip = this.cmsChangeColors;
            this.lbST.Dock = DockStyle.Fill;
            this.lbST.Font = new System.Drawing.Font("Arial", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lbST.ForeColor = Color.FromArgb(0x2b, 0x8b, 0xf5);
            this.lbST.Location = new Point(0x16, 0);
            this.lbST.Name = "lbST";
            this.lbST.Size = new Size(0xe7, 12);
            this.lbST.TabIndex = 2;
            this.label7.AutoSize = true;
            this.label7.BackColor = Color.Transparent;
            this.label7.ContextMenuStrip = this.cmsChangeColors;
            this.label7.Dock = DockStyle.Left;
            this.label7.Font = new System.Drawing.Font("Arial", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label7.ForeColor = Color.FromArgb(0x2b, 0x8b, 0xf5);
            this.label7.Location = new Point(0, 0);
            this.label7.Name = "label7";
            this.label7.Size = new Size(0x16, 14);
            this.label7.TabIndex = 0;
            this.label7.Text = "ST:";
            this.label7.TextAlign = ContentAlignment.MiddleLeft;
            this.colorDialog.AnyColor = true;
            this.colorDialog.FullOpen = true;
            this.ingressGraph.AssistantLine = AssistantLine.AssistantLineXY;
            this.ingressGraph.AssistantLineColor = Color.DarkOliveGreen;
            this.ingressGraph.BackColor = Color.FromArgb(0x40, 0x40, 0x40);
            this.ingressGraph.BackColor2 = Color.Black;
            this.ingressGraph.CoordinateColor = Color.DarkOliveGreen;
            this.ingressGraph.Data = null;
            this.ingressGraph.Dock = DockStyle.Fill;
            this.ingressGraph.ForeColor = Color.DarkOliveGreen;
            this.ingressGraph.GraphBackColor = Color.FromArgb(0x40, 0x40, 0x40);
            this.ingressGraph.GraphForeColor = Color.DarkOliveGreen;
            this.ingressGraph.LabelX = "";
            this.ingressGraph.LabelY = "";
            this.ingressGraph.Location = new Point(0, 12);
            this.ingressGraph.Mark1X = 5f;
            this.ingressGraph.Mark2X = 5f;
            this.ingressGraph.Mark3X = 5f;
            this.ingressGraph.Mark4Y = 0f;
            this.ingressGraph.Mark5Y = 0f;
            this.ingressGraph.MaxX = 65f;
            this.ingressGraph.MaxY = 5f;
            this.ingressGraph.MinX = 5f;
            this.ingressGraph.MinY = -40f;
            this.ingressGraph.MultiBackColor = true;
            this.ingressGraph.Name = "ingressGraph";
            this.ingressGraph.SearchMin = false;
            this.ingressGraph.SearchPeak = false;
            this.ingressGraph.ShowHorizontalMarkers = false;
            this.ingressGraph.ShowM3 = false;
            this.ingressGraph.ShowVerticalMarkers = false;
            this.ingressGraph.Size = new Size(0x1fb, 0x101);
            this.ingressGraph.SpectrumColorCount = 0;
            this.ingressGraph.TabIndex = 6;
            this.ingressGraph.TypeOfMarker = IngressGraph.MarkerType.T2;
            this.ingressGraph.YScale = 10;
            this.ingressGraph.Mark5Leave += new EventHandler(this.ingressGraph_Mark5Leave);
            this.ingressGraph.Mark1Move += new EventHandler(this.ingressGraph_Mark1Move);
            this.ingressGraph.Mark2Leave += new EventHandler(this.ingressGraph_Mark2Leave);
            this.ingressGraph.Mark4Move += new EventHandler(this.ingressGraph_Mark4Move);
            this.ingressGraph.OnPeakFound += new PeakMinFoundEventHandler(this.ingressGraph_OnPeakFound);
            this.ingressGraph.Mark2Move += new EventHandler(this.ingressGraph_Mark2Move);
            this.ingressGraph.Mark3Enter += new EventHandler(this.ingressGraph_Mark3Enter);
            this.ingressGraph.Mark5Move += new EventHandler(this.ingressGraph_Mark5Move);
            this.ingressGraph.Mark1Enter += new EventHandler(this.ingressGraph_Mark1Enter);
            this.ingressGraph.Mark3Leave += new EventHandler(this.ingressGraph_Mark3Leave);
            this.ingressGraph.Mark4Enter += new EventHandler(this.ingressGraph_Mark4Enter);
            this.ingressGraph.Mark2Enter += new EventHandler(this.ingressGraph_Mark2Enter);
            this.ingressGraph.Mark4Leave += new EventHandler(this.ingressGraph_Mark4Leave);
            this.ingressGraph.Mark1Leave += new EventHandler(this.ingressGraph_Mark1Leave);
            this.ingressGraph.OnMinFound += new PeakMinFoundEventHandler(this.ingressGraph_OnMinFound);
            this.ingressGraph.Mark5Enter += new EventHandler(this.ingressGraph_Mark5Enter);
            this.ingressGraph.Mark3Move += new EventHandler(this.ingressGraph_Mark3Move);
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.Black;
            base.Controls.Add(this.ingressGraph);
            base.Controls.Add(this.tableLayoutPanel2);
            base.Controls.Add(this.tableLayoutPanel1);
            this.ForeColor = Color.FromArgb(0x2b, 0x8b, 0xf5);
            base.Name = "CX180SpectrumGraph";
            base.Size = new Size(0x1fb, 0x135);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.pnMin.ResumeLayout(false);
            this.pnMin.PerformLayout();
            this.cmsChangeColors.ResumeLayout(false);
            this.pnPeak.ResumeLayout(false);
            this.pnPeak.PerformLayout();
            this.pnH1.ResumeLayout(false);
            this.pnH1.PerformLayout();
            this.nudM4.EndInit();
            this.pnH2.ResumeLayout(false);
            this.pnH2.PerformLayout();
            this.nudM5.EndInit();
            this.panel11.ResumeLayout(false);
            this.panel11.PerformLayout();
            this.panel10.ResumeLayout(false);
            this.panel10.PerformLayout();
            this.panel9.ResumeLayout(false);
            this.panel9.PerformLayout();
            this.nudM3.EndInit();
            this.pnV2.ResumeLayout(false);
            this.pnV2.PerformLayout();
            this.nudM2.EndInit();
            this.pnV1.ResumeLayout(false);
            this.pnV1.PerformLayout();
            this.nudM1.EndInit();
            this.pnCF.ResumeLayout(false);
            this.pnCF.PerformLayout();
            this.pnDwell.ResumeLayout(false);
            this.pnDwell.PerformLayout();
            this.pnRBW.ResumeLayout(false);
            this.pnRBW.PerformLayout();
            this.pnSpan.ResumeLayout(false);
            this.pnSpan.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.pnET.ResumeLayout(false);
            this.pnET.PerformLayout();
            this.pnST.ResumeLayout(false);
            this.pnST.PerformLayout();
            base.ResumeLayout(false);
        }
    }
}
