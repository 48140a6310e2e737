/*
 * Shows one row per colour, each a label and a flat button whose back colour is that colour, and
 * keeps a working copy of the colours behind them. Setting Colors rebuilds every row and resizes
 * the form. Clicking a swatch opens a ColorDialog and writes the choice back into both the copy
 * and the button. Captions are read from the static texts once, at construction, so SetControlText
 * must come before the dialog is created. Labels are read each time Colors is set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CustomControls.Graph.Forms
{
    /// <summary>
    /// Dialog listing one colour swatch per entry of Colors, in the order the caller gives them
    /// (SpectrumGraph: background, background 2, font, grid lines, then the spectrum colours).
    /// Clicking a swatch picks a new colour; Default restores the colours given to
    /// SetDefaultColors; OK and Cancel close with that result.
    /// </summary>
    public class FrmChangeColor : Form
    {
        /// <summary>
        /// Each row steps down 28 px, and the label and swatch are 24 px tall, so rows are 4 px
        /// apart.
        /// </summary>
        private const int ROW_HEIGHT = 28;

        /// <summary>
        /// Labels of the first seven swatches and the button captions, shared by every dialog.
        /// </summary>
        private static string[] _labels = new string[] { "Background", "Background 2", "Font", "GridLines", "Spectrum 1", "Spectrum 2", "Spectrum 3" };
        private static string _textOK = "&OK";
        private static string _textCancel = "&Cancel";
        private static string _textDefault = "&Default";
        /// <summary>
        /// While this is null, Default changes nothing.
        /// </summary>
        private static Color[] _defaultColors = null;

        /// <summary>
        /// The arrays start empty rather than null, so the BuildSwatches call from
        /// InitializeComponent works before Colors is set.
        /// </summary>
        private Color[] _colors = new Color[0];
        private Button[] _swatches = new Button[0];
        private Label[] _swatchLabels = new Label[0];
        private Button btOK;
        private Button btCancel;
        private Button btDefault;

        public FrmChangeColor()
        {
            InitializeComponent();
        }

        #region Static settings
        /// <summary>
        /// The colours Default restores, by index; a copy is kept.
        /// </summary>
        public static void SetDefaultColors(Color[] colors)
        {
            // The array is copied, so later changes to the caller's array do not alter the
            // defaults.
            _defaultColors = (colors == null) ? null : (Color[])colors.Clone();
        }

        /// <summary>
        /// Sets the seven swatch labels and the OK, Cancel and Default captions of later dialogs.
        /// </summary>
        public static void SetControlText(string color1, string color2, string color3, string color4, string color5,
            string color6, string color7, string ok, string cancel, string defaultText)
        {
            _labels = new string[] { color1, color2, color3, color4, color5, color6, color7 };
            _textOK = ok;
            _textCancel = cancel;
            _textDefault = defaultText;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The colours shown, one swatch each; reading gives the colours as chosen so far.
        /// </summary>
        public Color[] Colors
        {
            get
            {
                // A clone is returned, so a caller cannot change the dialog's colours without
                // going through the swatches.
                return (Color[])_colors.Clone();
            }
            set
            {
                _colors = (value == null) ? new Color[0] : (Color[])value.Clone();
                BuildSwatches();
            }
        }
        #endregion

        #region Swatches
        private void BuildSwatches()
        {
            SuspendLayout();
            // Old rows are removed and disposed before the arrays are replaced, so setting Colors
            // again leaves no stale controls behind.
            foreach (Button b in _swatches)
            {
                Controls.Remove(b);
                b.Dispose();
            }
            foreach (Label l in _swatchLabels)
            {
                Controls.Remove(l);
                l.Dispose();
            }
            _swatches = new Button[_colors.Length];
            _swatchLabels = new Label[_colors.Length];
            for (int i = 0; i < _colors.Length; i++)
            {
                Label label = new Label();
                // Rows beyond the label list get a numbered name; index 7 gives "Color 8".
                label.Text = (i < _labels.Length) ? _labels[i] : "Color " + (i + 1).ToString();
                label.TextAlign = ContentAlignment.MiddleLeft;
                label.SetBounds(12, 12 + i * ROW_HEIGHT, 130, ROW_HEIGHT - 4);
                Button swatch = new Button();
                swatch.FlatStyle = FlatStyle.Flat;
                swatch.BackColor = _colors[i];
                // swatch_Click reads this index back to find the colour it edits.
                swatch.Tag = i;
                swatch.SetBounds(150, 12 + i * ROW_HEIGHT, 90, ROW_HEIGHT - 4);
                swatch.Click += new EventHandler(swatch_Click);
                _swatchLabels[i] = label;
                _swatches[i] = swatch;
                Controls.Add(label);
                Controls.Add(swatch);
            }
            // The buttons sit one row below the last swatch.
            int top = 12 + _colors.Length * ROW_HEIGHT + 8;
            btOK.SetBounds(12, top, 75, 23);
            btCancel.SetBounds(btOK.Right + 6, top, 75, 23);
            btDefault.SetBounds(btCancel.Right + 6, top, 75, 23);
            // For seven colours, top is 12+196+8=216 and the height is 251. OK spans 12–87, Cancel
            // 93–168 and Default 174–249, so the width is max(249,240)+12=261.
            ClientSize = new Size(Math.Max(btDefault.Right, 240) + 12, top + 23 + 12);
            ResumeLayout(false);
        }

        /// <summary>
        /// Every change goes through here, so each colour and its button's back colour stay equal.
        /// </summary>
        private void ShowColor(int index, Color color)
        {
            _colors[index] = color;
            _swatches[index].BackColor = color;
        }

        private void swatch_Click(object sender, EventArgs e)
        {
            int index = (int)((Button)sender).Tag;
            using (ColorDialog dialog = new ColorDialog())
            {
                // The picker opens on the current colour; cancelling it leaves the colour
                // unchanged.
                dialog.Color = _colors[index];
                dialog.FullOpen = true;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    ShowColor(index, dialog.Color);
                }
            }
        }

        private void btDefault_Click(object sender, EventArgs e)
        {
            // Only the entries that have a default change; the others keep their colour.
            if (_defaultColors == null) return;
            // The loop is bounded by both lengths, so a shorter default list resets only the first
            // entries.
            for (int i = 0; i < _colors.Length && i < _defaultColors.Length; i++)
            {
                ShowColor(i, _defaultColors[i]);
            }
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Ends with BuildSwatches so the buttons are placed even with no colours; that gives a 261
        /// x 55 client area.
        /// </summary>
        private void InitializeComponent()
        {
            this.btOK = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.btDefault = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btOK
            // 
            this.btOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(75, 23);
            this.btOK.TabIndex = 1;
            this.btOK.Text = _textOK;
            // 
            // btCancel
            // 
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(75, 23);
            this.btCancel.TabIndex = 2;
            this.btCancel.Text = _textCancel;
            // 
            // btDefault
            // 
            this.btDefault.Name = "btDefault";
            this.btDefault.Size = new System.Drawing.Size(75, 23);
            this.btDefault.TabIndex = 3;
            this.btDefault.Text = _textDefault;
            this.btDefault.Click += new System.EventHandler(this.btDefault_Click);
            // 
            // FrmChangeColor
            // 
            this.AcceptButton = this.btOK;
            this.CancelButton = this.btCancel;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.btOK);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btDefault);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmChangeColor";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.BuildSwatches();
        }
        #endregion
    }
}
