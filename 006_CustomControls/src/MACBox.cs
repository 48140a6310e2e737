/*
 * A Windows Forms user control for entering a six-octet hardware address: six two-character text
 * boxes sit inside a bordered panel, separated by dash labels. Reading MAC joins the boxes with
 * dashes after FormatMAC normalizes each one, and writing MAC splits the value on dashes and fills
 * the boxes the same way. One shared KeyPress handler filters keys, moves focus between boxes by
 * name and raises EnterKeyPress. Every box's text change raises MACChanged. Font changes size the
 * boxes and panel, and TextAlign and Resize position the panel inside the control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace CustomControls
{
	/// <summary>
	/// Summary description for MACBox.
	/// </summary>
	[DefaultProperty("MAC")]
	[DefaultEvent("MACChanged")]
	public class MACBox : System.Windows.Forms.UserControl
	{
		#region Event Delegate Definitions
		/// <summary>
		/// Raised by tbMAC_TextChanged for text changes in any of the six boxes, so one MAC
		/// assignment can raise it several times.
		/// </summary>
		public event EventHandler MACChanged;
		/// <summary>
		/// Raised when a carriage return is typed in any box; the key itself is then discarded by
		/// the filter.
		/// </summary>
		public event EventHandler EnterKeyPress;
		#endregion
		#region Required Designer Attributes
		private System.ComponentModel.IContainer components = null;
		private CustomControls.Base.Panel panel1;
		private System.Windows.Forms.TextBox tbMAC6;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox tbMAC5;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox tbMAC4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox tbMAC3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox tbMAC2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox tbMAC1;
		#endregion
		#region Private Data
		/// <summary>
		/// Defaults to HorizontalAlignment.Left, the enum's zero value; it is applied only in the
		/// TextAlign setter and in MACBox_Resize.
		/// </summary>
		private HorizontalAlignment _textAlign;
		#endregion
		#region Initialization
		/// <summary>
		/// Constructor for MACBox.
		/// </summary>
		public MACBox()
		{
			// Builds the child controls, sets the Name strings the key handler switches on, and
			// wires the shared handlers.
			InitializeComponent();
		}
		#endregion
		#region Public Properties

        /// <summary>
        /// Gets/sets the MAC Address.
        /// </summary>
        [Category("MAC Address"),Description("The MAC Address.")]
        public String MAC
        {
            get
            {
                // Each box is normalized independently, e.g. boxes "0a","1B","C","","ZZ","FF" read
                // as "0A-1B-00-00-00-FF".
                return FormatMAC(tbMAC1.Text) + "-" + FormatMAC(tbMAC2.Text) + "-" + FormatMAC(tbMAC3.Text) + "-" + FormatMAC(tbMAC4.Text) + "-" + FormatMAC(tbMAC5.Text) + "-" + FormatMAC(tbMAC6.Text);
            }
            set
            {
                if (value != null)
                    if (value.Length > 0)
                    {
                        String[] values = new String[6];
                        // The count of 6 keeps extra dashes in the last piece, so
                        // "01-02-03-04-05-06-07" yields "06-07" there, which FormatMAC turns into
                        // "00"; missing pieces stay null, so "AA-BB" becomes "AA-BB-00-00-00-00".
                        String[] pvalues = value.ToString().Split("-".ToCharArray(), 6);
                        for (int i = 0; i < 6; i++)
                        {
                            if (i < pvalues.Length)
                                values[i] = pvalues[i];
                        }
                    
                        tbMAC1.Text = FormatMAC(values[0]);
                        tbMAC2.Text = FormatMAC(values[1]);
                        tbMAC3.Text = FormatMAC(values[2]);
                        tbMAC4.Text = FormatMAC(values[3]);
                        tbMAC5.Text = FormatMAC(values[4]);
                        tbMAC6.Text = FormatMAC(values[5]);
                    }
                    else
                    {
                        // An empty string clears every octet to "00", exactly like null below.
                        tbMAC1.Text = "00";
                        tbMAC2.Text = "00";
                        tbMAC3.Text = "00";
                        tbMAC4.Text = "00";
                        tbMAC5.Text = "00";
                        tbMAC6.Text = "00";
                    }
                else
                {
                    tbMAC1.Text = "00";
                    tbMAC2.Text = "00";
                    tbMAC3.Text = "00";
                    tbMAC4.Text = "00";
                    tbMAC5.Text = "00";
                    tbMAC6.Text = "00";
                }
            }
        }

        public HorizontalAlignment TextAlign
        {
            get
            {
                return _textAlign;
            }
            set
            {
                _textAlign = value;
                // The same placement as MACBox_Resize; Center uses integer division, so an odd
                // leftover pixel goes to the right side.
                switch (this._textAlign)
                {
                    case HorizontalAlignment.Center:
                        panel1.Left = (this.Width - panel1.Width) / 2;
                        break;
                    case HorizontalAlignment.Left:
                        panel1.Left = 0;
                        break;
                    case HorizontalAlignment.Right:
                        panel1.Left = this.Width - panel1.Width;
                        break;
                }
            }
        }

		public override System.Drawing.Color BackColor {
			get {
				return base.BackColor;
			}
			set {
                // Transparent is ignored and the previous color is kept.
                if (value != Color.Transparent)
				    base.BackColor = value;
			}
		}
		public override System.Drawing.Color ForeColor {
			get {
				return base.ForeColor;
			}
			set {
                if (value != Color.Transparent)
				    base.ForeColor = value;
			}
		}
		#endregion
        /// <summary>
        /// Called after the ForeColor property value has changed.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnForeColorChanged(EventArgs e)
        {
            // Children are set explicitly so the labels, panel and boxes follow the control's
            // color.
            label1.ForeColor = ForeColor;
            label2.ForeColor = ForeColor;
            label3.ForeColor = ForeColor;
            label4.ForeColor = ForeColor;
            label5.ForeColor = ForeColor;
            panel1.ForeColor = ForeColor;
            tbMAC1.ForeColor = ForeColor;
            tbMAC2.ForeColor = ForeColor;
            tbMAC3.ForeColor = ForeColor;
            tbMAC4.ForeColor = ForeColor;
            tbMAC5.ForeColor = ForeColor;
            tbMAC6.ForeColor = ForeColor;
            base.OnForeColorChanged(e);
        }

        /// <summary>
        /// Called after the BackColor property value has changed.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnBackColorChanged(EventArgs e)
        {
            label1.BackColor = BackColor;
            label2.BackColor = BackColor;
            label3.BackColor = BackColor;
            label4.BackColor = BackColor;
            label5.BackColor = BackColor;
            panel1.BackColor = BackColor;
            tbMAC1.BackColor = BackColor;
            tbMAC2.BackColor = BackColor;
            tbMAC3.BackColor = BackColor;
            tbMAC4.BackColor = BackColor;
            tbMAC5.BackColor = BackColor;
            tbMAC6.BackColor = BackColor;
            base.OnBackColorChanged(e);
        }

        /// <summary>
        /// Called when the Font property has changed.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnFontChanged(EventArgs e)
        {
        	int textLength, labelLength;
            // "FF" sets the width of one two-character field, and "-" sets the width of a
            // separator.
            textLength = TextRenderer.MeasureText("FF", this.Font).Width;
            labelLength = TextRenderer.MeasureText("-", this.Font).Width;
            tbMAC1.Width = tbMAC2.Width = tbMAC3.Width = tbMAC4.Width = tbMAC5.Width = tbMAC6.Width = textLength;
            label1.Width = label2.Width = label3.Width = label4.Width = label5.Width = labelLength + 1;
            label1.Height = label2.Height = label3.Height = label4.Height = label5.Height = tbMAC1.Height;
            // The five labels are actually one pixel wider each than counted here; e.g. textLength
            // 14 and labelLength 6 give 84 + 30 + 7 = 121.
            this.Width = panel1.Width = (textLength * 6 + labelLength * 5 + 7);
            // The control and the panel are made 4 pixels taller than a text box.
            this.Height = panel1.Height = tbMAC1.Height + 4;
            base.OnFontChanged(e);
        }

        private void MACBox_Resize(object sender, EventArgs e)
        {
            // Height is pinned to the panel, so vertical resizing is undone; the width stays free
            // and only moves the panel.
            this.Height = panel1.Height;
            switch (this._textAlign)
            {
                case HorizontalAlignment.Center:
                    panel1.Left = (this.Width - panel1.Width) / 2;
                    break;
                case HorizontalAlignment.Left:
                    panel1.Left = 0;
                    break;
                case HorizontalAlignment.Right:
                    panel1.Left = this.Width - panel1.Width;
                    break;
            }
        }

        private void tbMAC1_Resize(object sender, EventArgs e)
        {
            // Only tbMAC1 is wired to this, so its height change, e.g. from a font change, drives
            // the panel and control height.
            this.Height = panel1.Height = tbMAC1.Height + 4;
        }

        private void tbMAC_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // 13 is the carriage return typed by the Enter key.
            if (e.KeyChar == (char)13)
            {
                if (EnterKeyPress != null)
                    EnterKeyPress(this, new EventArgs());
            }

            // Uppercasing first makes a-f pass the filter and be inserted as A-F. Only dash,
            // digits, backspace (8) and A-F survive; every other key is swallowed.
            e.KeyChar = Char.ToUpper(e.KeyChar);
            if(e.KeyChar != '-' && !Char.IsDigit(e.KeyChar) && e.KeyChar != 8)
				if(e.KeyChar < 'A' || e.KeyChar > 'F')
				{
					e.Handled = true;
					return;
				}
			TextBox temp = (TextBox)sender;
			int start, length;
			
			// A dash is never inserted. In a non-empty box it moves focus to the next box (tbMAC6
			// has none) and pads a single character with a leading zero; in an empty box it does
			// nothing.
			if(e.KeyChar == '-')
			{
				if(temp.Text.Length > 0)
				{
                    switch (temp.Name)
                    {
                        case "tbMAC1":
                            tbMAC2.Focus();
                            break;
                        case "tbMAC2":
                            tbMAC3.Focus();
                            break;
                        case "tbMAC3":
                            tbMAC4.Focus();
                            break;
                        case "tbMAC4":
                            tbMAC5.Focus();
                            break;
                        case "tbMAC5":
                            tbMAC6.Focus();
                            break;
                    }
					if(temp.Text.Length == 1)
						temp.Text = "0" + temp.Text;
				}
				e.Handled = true;
				return;
			}
			else if(temp.SelectionLength != temp.Text.Length)
			{
				// This branch runs when the text is not fully selected. An empty box has selection
				// and text length both 0, so it skips here; a fully selected box also skips, and
				// the TextBox replaces the selection itself.
				if(temp.Text.Length >= 1 && e.KeyChar != 8)
				{
					if(temp.SelectionLength != 0)
					{
						// The selection is replaced by hand so focus can advance right after, e.g.
						// "AB" with "B" selected plus "C" gives "AC".
						start = temp.SelectionStart;
						length = temp.SelectionLength;
						temp.Text = temp.Text.Remove(start, length).Insert(start, e.KeyChar.ToString());
					}
					else
					{
						// With two characters and no selection the key is left unhandled, and the
						// TextBox's MaxLength of 2 limits the typed text.
						if(temp.Text.Length > 1)
							return;
						// With one character, a caret at 0 prepends the key and any other caret
						// position appends it.
						if(temp.SelectionStart == 0)
							temp.Text = e.KeyChar.ToString() + temp.Text;
						else
							temp.Text += e.KeyChar.ToString();
					}
					e.Handled = true;
					// Once a box holds two characters, focus moves to the next box; tbMAC6 keeps
					// focus.
					if(temp.Text.Length > 1)
						switch(temp.Name)
						{
							case "tbMAC1":
								tbMAC2.Focus();
								break;
							case "tbMAC2":
								tbMAC3.Focus();
								break;
							case "tbMAC3":
								tbMAC4.Focus();
								break;
							case "tbMAC4":
								tbMAC5.Focus();
								break;
							case "tbMAC5":
								tbMAC6.Focus();
								break;
						}
				}
			}
			else if(e.KeyChar == 8 && temp.Text.Length == 0)
			{
				// Backspace in an empty box moves focus to the previous box; tbMAC1 has no
				// previous one.
				switch(temp.Name)
				{
					case "tbMAC2":
						tbMAC1.Focus();
						break;
					case "tbMAC3":
						tbMAC2.Focus();
						break;
					case "tbMAC4":
						tbMAC3.Focus();
						break;
					case "tbMAC5":
						tbMAC4.Focus();
						break;
					case "tbMAC6":
						tbMAC5.Focus();
						break;
				}
				e.Handled = true;
			}
        }

    	/// <summary>
    	/// Returns the octet uppercased if it is exactly two hex digits, otherwise "00", e.g. "3f"
    	/// gives "3F" while "a", "g1" and null give "00".
    	/// </summary>
    	private string FormatMAC( String mac)
		{
			if(mac == null)
				return "00";
			if(mac.Length != 2)
				return "00";
			String text = mac.ToUpper();
			// && binds tighter than ||, so this rejects characters below '0', between '9' and 'A',
			// or above 'F'.
			if(text[0] < '0' || (text[0] > '9' && text[0] < 'A' || text[0] > 'F'))
				return "00";
			if(text[1] < '0' || (text[1] > '9' && text[1] < 'A' || text[1] > 'F'))
				return "00";
			return text;
		}

        private void tbMAC_TextChanged(object sender, EventArgs e)
        {
        	if(MACChanged != null)
        		MACChanged(this, new EventArgs());
        }

        /// <summary>
        /// Selects the MAC Address to allow edit
        /// </summary>
        public void StartEdit()
        {
            // Focuses the first box; tbMAC_Enter also selects all, so typing replaces the whole
            // octet.
            tbMAC1.Select();
            tbMAC1.SelectAll();
        }

		/// <summary>
		/// Pads on exit so a box never stays shorter than two characters: "" becomes "00" and "A"
		/// becomes "0A". The hex check itself is left to the KeyPress filter.
		/// </summary>
		private void tbMAC_Leave(object sender, EventArgs e)
		{
			TextBox temp = (TextBox)sender;
			if(temp.Text.Length == 0)
            {
                temp.Text = "00";
                return;
            }
			if(temp.Text.Length == 1)
				temp.Text = "0" + temp.Text;
		}

		/// <summary>
		/// Selecting everything on entry sends the next key through the fully-selected path of
		/// tbMAC_KeyPress, where the TextBox replaces the octet.
		/// </summary>
		private void tbMAC_Enter(object sender, EventArgs e)
		{
			TextBox temp = (TextBox)sender;
			temp.SelectAll();
		}

        #region Designer Generated Code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Child controls are owned by the control collection and released by base.Dispose;
            // components holds only designer-created extra components.
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panel1 = new CustomControls.Base.Panel();
			this.tbMAC6 = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.tbMAC5 = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.tbMAC4 = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.tbMAC3 = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.tbMAC2 = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.tbMAC1 = new System.Windows.Forms.TextBox();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.SystemColors.Window;
			this.panel1.BackColor2 = System.Drawing.Color.Empty;
			this.panel1.BorderColor = System.Drawing.Color.FromArgb(((System.Byte)(43)), ((System.Byte)(139)), ((System.Byte)(245)));
			this.panel1.BorderWidth = 1;
			this.panel1.Caption = "";
			this.panel1.Controls.Add(this.tbMAC6);
			this.panel1.Controls.Add(this.label5);
			this.panel1.Controls.Add(this.tbMAC5);
			this.panel1.Controls.Add(this.label4);
			this.panel1.Controls.Add(this.tbMAC4);
			this.panel1.Controls.Add(this.label3);
			this.panel1.Controls.Add(this.tbMAC3);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Controls.Add(this.tbMAC2);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.tbMAC1);
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.MultiBackColor = false;
			this.panel1.MultiColorMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(126, 16);
			this.panel1.TabIndex = 0;
			this.panel1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.panel1.UserDefinedBorder = false;
			// 
			// tbMAC6
			// 
			this.tbMAC6.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.tbMAC6.Dock = System.Windows.Forms.DockStyle.Left;
			this.tbMAC6.Location = new System.Drawing.Point(110, 0);
			this.tbMAC6.MaxLength = 2;
			this.tbMAC6.Name = "tbMAC6";
			this.tbMAC6.Size = new System.Drawing.Size(14, 14);
			this.tbMAC6.TabIndex = 34;
			this.tbMAC6.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.tbMAC6.Enter += new System.EventHandler(this.tbMAC_Enter);
			this.tbMAC6.Leave += new System.EventHandler(this.tbMAC_Leave);
			this.tbMAC6.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbMAC_KeyPress);
			this.tbMAC6.TextChanged += new System.EventHandler(this.tbMAC_TextChanged);
			// 
			// label5
			// 
			this.label5.Dock = System.Windows.Forms.DockStyle.Left;
			this.label5.Location = new System.Drawing.Point(102, 0);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(8, 16);
			this.label5.TabIndex = 33;
			this.label5.Text = "-";
			this.label5.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// tbMAC5
			// 
			this.tbMAC5.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.tbMAC5.Dock = System.Windows.Forms.DockStyle.Left;
			this.tbMAC5.Location = new System.Drawing.Point(88, 0);
			this.tbMAC5.MaxLength = 2;
			this.tbMAC5.Name = "tbMAC5";
			this.tbMAC5.Size = new System.Drawing.Size(14, 14);
			this.tbMAC5.TabIndex = 32;
			this.tbMAC5.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.tbMAC5.Enter += new System.EventHandler(this.tbMAC_Enter);
			this.tbMAC5.Leave += new System.EventHandler(this.tbMAC_Leave);
			this.tbMAC5.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbMAC_KeyPress);
			this.tbMAC5.TextChanged += new System.EventHandler(this.tbMAC_TextChanged);
			// 
			// label4
			// 
			this.label4.Dock = System.Windows.Forms.DockStyle.Left;
			this.label4.Location = new System.Drawing.Point(80, 0);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(8, 16);
			this.label4.TabIndex = 31;
			this.label4.Text = "-";
			this.label4.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// tbMAC4
			// 
			this.tbMAC4.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.tbMAC4.Dock = System.Windows.Forms.DockStyle.Left;
			this.tbMAC4.Location = new System.Drawing.Point(66, 0);
			this.tbMAC4.MaxLength = 2;
			this.tbMAC4.Name = "tbMAC4";
			this.tbMAC4.Size = new System.Drawing.Size(14, 14);
			this.tbMAC4.TabIndex = 30;
			this.tbMAC4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.tbMAC4.Enter += new System.EventHandler(this.tbMAC_Enter);
			this.tbMAC4.Leave += new System.EventHandler(this.tbMAC_Leave);
			this.tbMAC4.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbMAC_KeyPress);
			this.tbMAC4.TextChanged += new System.EventHandler(this.tbMAC_TextChanged);
			// 
			// label3
			// 
			this.label3.Dock = System.Windows.Forms.DockStyle.Left;
			this.label3.Location = new System.Drawing.Point(58, 0);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(8, 16);
			this.label3.TabIndex = 29;
			this.label3.Text = "-";
			this.label3.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// tbMAC3
			// 
			this.tbMAC3.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.tbMAC3.Dock = System.Windows.Forms.DockStyle.Left;
			this.tbMAC3.Location = new System.Drawing.Point(44, 0);
			this.tbMAC3.MaxLength = 2;
			this.tbMAC3.Name = "tbMAC3";
			this.tbMAC3.Size = new System.Drawing.Size(14, 14);
			this.tbMAC3.TabIndex = 28;
			this.tbMAC3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.tbMAC3.Enter += new System.EventHandler(this.tbMAC_Enter);
			this.tbMAC3.Leave += new System.EventHandler(this.tbMAC_Leave);
			this.tbMAC3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbMAC_KeyPress);
			this.tbMAC3.TextChanged += new System.EventHandler(this.tbMAC_TextChanged);
			// 
			// label2
			// 
			this.label2.Dock = System.Windows.Forms.DockStyle.Left;
			this.label2.Location = new System.Drawing.Point(36, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(8, 16);
			this.label2.TabIndex = 27;
			this.label2.Text = "-";
			this.label2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// tbMAC2
			// 
			this.tbMAC2.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.tbMAC2.Dock = System.Windows.Forms.DockStyle.Left;
			this.tbMAC2.Location = new System.Drawing.Point(22, 0);
			this.tbMAC2.MaxLength = 2;
			this.tbMAC2.Name = "tbMAC2";
			this.tbMAC2.Size = new System.Drawing.Size(14, 14);
			this.tbMAC2.TabIndex = 26;
			this.tbMAC2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.tbMAC2.Enter += new System.EventHandler(this.tbMAC_Enter);
			this.tbMAC2.Leave += new System.EventHandler(this.tbMAC_Leave);
			this.tbMAC2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbMAC_KeyPress);
			this.tbMAC2.TextChanged += new System.EventHandler(this.tbMAC_TextChanged);
			// 
			// label1
			// 
			this.label1.Dock = System.Windows.Forms.DockStyle.Left;
			this.label1.Location = new System.Drawing.Point(14, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(8, 16);
			this.label1.TabIndex = 25;
			this.label1.Text = "-";
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// tbMAC1
			// 
			this.tbMAC1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.tbMAC1.Dock = System.Windows.Forms.DockStyle.Left;
			this.tbMAC1.Location = new System.Drawing.Point(0, 0);
			this.tbMAC1.MaxLength = 2;
			this.tbMAC1.Name = "tbMAC1";
			this.tbMAC1.Size = new System.Drawing.Size(14, 14);
			this.tbMAC1.TabIndex = 24;
			this.tbMAC1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.tbMAC1.Enter += new System.EventHandler(this.tbMAC_Enter);
			this.tbMAC1.Leave += new System.EventHandler(this.tbMAC_Leave);
			this.tbMAC1.Resize += new System.EventHandler(this.tbMAC1_Resize);
			this.tbMAC1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbMAC_KeyPress);
			this.tbMAC1.TextChanged += new System.EventHandler(this.tbMAC_TextChanged);
			// 
			// MACBox
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Controls.Add(this.panel1);
			this.Name = "MACBox";
			this.Size = new System.Drawing.Size(126, 16);
			this.Resize += new System.EventHandler(this.MACBox_Resize);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
