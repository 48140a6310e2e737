/*
 * A Windows Forms user control for entering an IPv6-style address as eight hexadecimal groups,
 * each in its own borderless text box, with an optional port box after them. The IP property joins
 * the groups with ':' and, when ShowPort is on, appends '-port'. Its setter parses full or
 * '::'-compressed text, fills missing groups with DefaultIP and normalizes each group through
 * GetValidIP. KeyPress handlers filter input, move focus between boxes and clamp the port to
 * 1..65535. Any text change raises IPChanged, and Enter raises EnterKeyPress. TextAlign, resize
 * and font handlers keep the inner panel sized and positioned.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using CustomControls.Base;

namespace CustomControls
{
	[DefaultProperty("IP")]
	[DefaultEvent("IPChanged")]
	public class IPV6Box : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Text used for a group that is missing, empty on leave, or not valid hexadecimal.
		/// </summary>
		private static readonly string DefaultIP = "0";
		/// <summary>
		/// Lowest port the control accepts; also the reset value when IP is set to null or empty.
		/// </summary>
		private static readonly string DefaultPort = "1";
		/// <summary>
		/// Read by both the TextAlign setter and IPBox_Resize to place panel1 horizontally.
		/// </summary>
		private HorizontalAlignment _textAlign;
		/// <summary>
		/// Controls both the '-port' suffix in the IP getter and the visibility of tbPort and
		/// label4; it starts false, matching their designer Visible=false.
		/// </summary>
		private bool _showPort;
		private System.ComponentModel.IContainer components;
		private CustomControls.Base.Panel panel1;
		private System.Windows.Forms.TextBox tbIP4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox tbIP3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox tbIP2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox tbIP1;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox tbPort;
		private System.Windows.Forms.TextBox tbIP8;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.TextBox tbIP7;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox tbIP6;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox tbIP5;
		private System.Windows.Forms.Label label5;
		public IPV6Box()
		{
			InitializeComponent();
		}

		[Description("The IP Address.")]
		[Category("IP Address")]
		public string IP
		{		
			get
			{
				// Port text that does not parse falls back to 1, so the suffix is always numeric,
				// e.g. "FE80:0:0:0:0:0:0:1-8080", or "...-1" when the port box is empty.
				int port;
				if(!int.TryParse(tbPort.Text, out port))
					port = 1;
				return tbIP1.Text + ":" + tbIP2.Text + ":" + tbIP3.Text + ":" + tbIP4.Text +
					":" + tbIP5.Text + ":" + tbIP6.Text + ":" + tbIP7.Text + ":" + tbIP8.Text + 
					(_showPort ? "-" + port.ToString() : string.Empty);
			}
			set
			{
				// Null and empty input both reset all eight groups to "0" and the port to "1".
				if(value != null)
				{
					if(value.Length > 0)
					{
						// Uppercasing here keeps parsed groups in the same case that the key
						// handler forces when the user types.
						value = value.ToUpper();
						int port;
						// Text after the last '-' becomes the port, even while ShowPort is off. A
						// failed parse yields 0, which is raised to 1. For example, "::1-80" sets
						// the port to 80 and leaves "::1".
						if(value.Contains("-"))
						{
							string[] subValues = value.Split('-');
							int.TryParse(subValues[subValues.Length-1], out port);
							if(port < 1) port = 1;
							tbPort.Text = port.ToString();
							value = value.Substring(0, value.LastIndexOf("-"));
						}
						string[] ips = new string[8];
						// Splitting on "::" with empty entries removed yields one piece when "::"
						// is at either end, two when it is in the middle, and zero or three or
						// more otherwise.
						if(value.Contains("::"))//compact form of IP
						{
							string[] temp = value.Split(new string[] {"::"}, StringSplitOptions.RemoveEmptyEntries);
							if(temp.Length == 1)
							{
								// The split is limited to 8 pieces so the eight-slot array can
								// hold them.
								temp = temp[0].Split(":".ToCharArray(), 8);
								// A leading "::" right-aligns the groups. For example, "::1" gives
								// "0" in slots 0..6 and "1" in slot 7.
								if(value.StartsWith("::"))
								{
									for(int i = 0; i < 8 - temp.Length; i++)
										ips[i] = DefaultIP;
									for(int i = 8 - temp.Length; i < 8; i++)
										ips[i] = temp[i - (8 - temp.Length)];
								}
								else
								{									
									// A trailing "::" left-aligns the groups. For example,
									// "FE80::" gives "FE80" in slot 0 and "0" in the rest.
									for(int i = 0; i < temp.Length; i++)
										ips[i] = temp[i];
									for(int i = temp.Length; i < 8; i++)
										ips[i] = DefaultIP;
								}
							}
							else if(temp.Length == 2)
							{
								// The left half fills from slot 0 and the right half fills up to
								// slot 7, with zeros between. For example, "FE80::1" gives FE80,
								// six zeros, then 1.
								string[] temp1 = temp[0].Split(":".ToCharArray(), 8);
								string[] temp2 = temp[1].Split(":".ToCharArray(), 8);
								for(int i = 0; i < temp1.Length; i++)
									ips[i] = temp1[i];
								for(int i = temp1.Length; i < 8 - temp2.Length; i++)
									ips[i] = DefaultIP;
								for(int i = 8 - temp2.Length; i < 8; i++)
									ips[i] = temp2[i - (8 - temp2.Length)];
							}
							else
							{
								// A bare "::" and any text with more than one "::" both produce
								// all zeros.
								for(int i = 0; i < 8; i++)
									ips[i] = DefaultIP;
							}
						}
						else 
						{
							// In full form, slots beyond the pieces present stay null, and
							// GetValidIP turns them into "0".
							string[] temp = value.Split(":".ToCharArray(), 8);
							for(int i = 0; i < 8; i++)
							{
								if(i < temp.Length)
									ips[i] = temp[i];
							}
						}
						// Every slot goes through GetValidIP, so each box receives at most four
						// uppercase hex characters or "0".
						tbIP1.Text = GetValidIP(ips[0]);
						tbIP2.Text = GetValidIP(ips[1]);
						tbIP3.Text = GetValidIP(ips[2]);
						tbIP4.Text = GetValidIP(ips[3]);
						tbIP5.Text = GetValidIP(ips[4]);
						tbIP6.Text = GetValidIP(ips[5]);
						tbIP7.Text = GetValidIP(ips[6]);
						tbIP8.Text = GetValidIP(ips[7]);
					}
					else
					{
						tbIP1.Text = DefaultIP;
						tbIP2.Text = DefaultIP;
						tbIP3.Text = DefaultIP;
						tbIP4.Text = DefaultIP;
						tbIP5.Text = DefaultIP;
						tbIP6.Text = DefaultIP;
						tbIP7.Text = DefaultIP;
						tbIP8.Text = DefaultIP;
						tbPort.Text = DefaultPort;
					}
				}
				else
				{
					tbIP1.Text = DefaultIP;
					tbIP2.Text = DefaultIP;
					tbIP3.Text = DefaultIP;
					tbIP4.Text = DefaultIP;
					tbIP5.Text = DefaultIP;
					tbIP6.Text = DefaultIP;
					tbIP7.Text = DefaultIP;
					tbIP8.Text = DefaultIP;
					tbPort.Text = DefaultPort;
				}
			}
		}

		public HorizontalAlignment TextAlign
		{
			get{return _textAlign;}
			// The panel moves at once here; IPBox_Resize repeats this placement whenever the
			// control's size changes. For example, with a width of 343 and a panel of 337, Center
			// gives Left = 3.
			set
			{
				_textAlign = value;
				switch(_textAlign)
				{
					case HorizontalAlignment.Left:				
						panel1.Left = 0;
						break;
					case HorizontalAlignment.Right:
						panel1.Left = this.Width - panel1.Width;
						break;
					case HorizontalAlignment.Center:
						panel1.Left = (this.Width - panel1.Width)/2;
						break;
				}
			}
		}

		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				// Transparent is ignored, and the previous color stays.
				if(value != Color.Transparent)
					base.BackColor = value;
			}
		}
		public override Color ForeColor
		{
			get
			{
				return base.ForeColor;
			}
			set
			{
				if(value != Color.Transparent)
					base.ForeColor = value;
			}
		}
		public bool ShowPort
		{
			get
			{
				return _showPort;
			}
			set
			{
				// Visibility is toggled only on an actual change, and the port box and its
				// separator label always change together.
				if(_showPort != value)
				{
					_showPort = value;
					tbPort.Visible = value;
					label4.Visible = value;
				}
			}
		}
		/// <summary>
		/// Each child gets the color before the base call raises ForeColorChanged, so handlers see
		/// the children already updated.
		/// </summary>
		protected  override void OnForeColorChanged(EventArgs e)
		{
			label1.ForeColor = this.ForeColor;
			label2.ForeColor = this.ForeColor;
			label3.ForeColor = this.ForeColor;
			label4.ForeColor = this.ForeColor;
			label5.ForeColor = this.ForeColor;
			label6.ForeColor = this.ForeColor;
			label7.ForeColor = this.ForeColor;
			label8.ForeColor = this.ForeColor;
			panel1.ForeColor = this.ForeColor;
			tbIP1.ForeColor = this.ForeColor;
			tbIP2.ForeColor = this.ForeColor;
			tbIP3.ForeColor = this.ForeColor;
			tbIP4.ForeColor = this.ForeColor;
			tbIP5.ForeColor = this.ForeColor;
			tbIP6.ForeColor = this.ForeColor;
			tbIP7.ForeColor = this.ForeColor;
			tbIP8.ForeColor = this.ForeColor;
			tbPort.ForeColor = this.ForeColor;
			base.OnForeColorChanged (e);
		}
		protected override void OnBackColorChanged(EventArgs e)
		{			
			label1.BackColor = this.BackColor;
			label2.BackColor = this.BackColor;
			label3.BackColor = this.BackColor;
			label4.BackColor = this.BackColor;
			label5.BackColor = this.BackColor;
			label6.BackColor = this.BackColor;
			label7.BackColor = this.BackColor;
			label8.BackColor = this.BackColor;
			panel1.BackColor = this.BackColor;
			tbIP1.BackColor = this.BackColor;
			tbIP2.BackColor = this.BackColor;
			tbIP3.BackColor = this.BackColor;
			tbIP4.BackColor = this.BackColor;
			tbIP5.BackColor = this.BackColor;
			tbIP6.BackColor = this.BackColor;
			tbIP7.BackColor = this.BackColor;
			tbIP8.BackColor = this.BackColor;
			tbPort.BackColor = this.BackColor;
			base.OnBackColorChanged (e);
		}
		/// <summary>
		/// Each group box is sized to fit "FFFF" and the port box to fit "65536". Separators get
		/// the width of ':' or '-' plus one pixel, and label heights match tbIP1. The control is
		/// then made at least 5 pixels wider than the panel and 4 pixels taller than a text box.
		/// </summary>
		protected override void OnFontChanged(EventArgs e)
		{
			int w1, w2, w3, w1a;
			w1 = TextRenderer.MeasureText("FFFF", this.Font).Width;	
			w2 = TextRenderer.MeasureText(":", this.Font).Width;
			w3 = TextRenderer.MeasureText("65536", this.Font).Width;
			w1a = TextRenderer.MeasureText("-", this.Font).Width;

			tbIP1.Width = tbIP2.Width = tbIP3.Width = tbIP4.Width = tbIP5.Width = tbIP6.Width = tbIP7.Width = tbIP8.Width = w1;
			tbPort.Width = w3;
			label1.Width = label2.Width = label3.Width = label5.Width = label6.Width = label7.Width = label8.Width = w2 + 1;
			label4.Width = w1a + 1;
			label1.Height = label2.Height = label3.Height = label4.Height = label5.Height = label6.Height = label7.Height = label8.Height = tbIP1.Height;
			if(this.Width < panel1.Width + 5)
				this.Width = panel1.Width + 5;
			this.Height = panel1.Height = tbIP1.Height + 4;
			base.OnFontChanged (e);
		}
		private void IPBox_Resize(object sender, System.EventArgs e)
		{
			// Height is locked to the panel, so a vertical resize of the control does not take
			// effect.
			this.Height = panel1.Height;
			switch(_textAlign)
			{
				case HorizontalAlignment.Left:				
					panel1.Left = 0;
					break;
				case HorizontalAlignment.Right:
					panel1.Left = this.Width - panel1.Width;
					break;
				case HorizontalAlignment.Center:
					panel1.Left = (this.Width - panel1.Width)/2;
					break;
			}
		}
		private void tbIP1_Resize(object sender, System.EventArgs e)
		{
			// Keeps the control 4 pixels taller than the first group box whenever that box changes
			// height, for example after a font change.
			this.Height = panel1.Height = tbIP1.Height + 4;
		}
		private void tbIP_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Enter raises EnterKeyPress and then falls through; '\r' is not an allowed character,
			// so it is swallowed below.
			if(e.KeyChar == '\r' && _enterkeypress != null)
				_enterkeypress(this, new EventArgs());
			// Lowercase a-f are converted to uppercase before filtering. Only '.', digits,
			// backspace (8) and A-F get past the filter.
			e.KeyChar = Char.ToUpper(e.KeyChar);
			if(e.KeyChar != '.' && !Char.IsDigit(e.KeyChar) && 
				e.KeyChar != 8 && e.KeyChar != 'A' && e.KeyChar != 'B' &&
				e.KeyChar != 'C' && e.KeyChar != 'D' && e.KeyChar != 'E' &&
				e.KeyChar != 'F')
			{
				e.Handled = true;
				return;
			}
			TextBox tb = (TextBox)sender;
			// '.' is never inserted. It moves focus to the next group only if the current one has
			// text, and from tbIP8 it moves only when the port box is shown.
			if(e.KeyChar == '.')
			{
				if(tb.Text.Length > 0)
				{
					switch(tb.Name)
					{
						case "tbIP1":
							tbIP2.Focus();
							break;
						case "tbIP2":
							tbIP3.Focus();
							break;
						case "tbIP3":
							tbIP4.Focus();
							break;
						case "tbIP4":
							tbIP5.Focus();
							break;
						case "tbIP5":
							tbIP6.Focus();
							break;
						case "tbIP6":
							tbIP7.Focus();
							break;
						case "tbIP7":
							tbIP8.Focus();
							break;
						case "tbIP8":
							if(_showPort)
								tbPort.Focus();
							break;
					}
				}
				e.Handled = true;
				return;
			}			
			
			// This branch runs when part or none of the text is selected. A non-backspace key
			// typed into a box that still keeps three unselected characters, for example "FE8"
			// with the caret at the end, sends focus to the next group.
			if(tb.SelectionLength != tb.Text.Length)
			{
				if(tb.Text.Length >= 3 && e.KeyChar != 8 && tb.Text.Length - tb.SelectionLength >= 3)
				{
					switch(tb.Name)
					{
						case "tbIP1":
							tbIP2.Focus();
							break;
						case "tbIP2":
							tbIP3.Focus();
							break;
						case "tbIP3":
							tbIP4.Focus();
							break;
						case "tbIP4":
							tbIP5.Focus();
							break;
						case "tbIP5":
							tbIP6.Focus();
							break;
						case "tbIP6":
							tbIP7.Focus();
							break;
						case "tbIP7":
							tbIP8.Focus();
							break;
						case "tbIP8":
							if(_showPort)
								tbPort.Focus();
							break;
					}
				}
			}
			else
			{
				// An empty box counts as fully selected (0 == 0), so backspace there moves to the
				// previous group and the key is swallowed.
				if(e.KeyChar == 8 && tb.Text.Length == 0)
				{
					switch(tb.Name)
					{
						case "tbIP2":
							tbIP1.Focus();
							break;
						case "tbIP3":
							tbIP2.Focus();
							break;
						case "tbIP4":
							tbIP3.Focus();
							break;
						case "tbIP5":
							tbIP4.Focus();
							break;
						case "tbIP6":
							tbIP5.Focus();
							break;
						case "tbIP7":
							tbIP6.Focus();
							break;
						case "tbIP8":
							tbIP7.Focus();
							break;
					}
					e.Handled = true;
				}
			}
		}

		private void tbPort_KeyPress(object sender, KeyPressEventArgs e)
		{
			if(e.KeyChar == '\r' && _enterkeypress != null)
				_enterkeypress(this, new EventArgs());
			// Only digits and backspace reach the port box.
			if(!Char.IsDigit(e.KeyChar) && e.KeyChar != 8)
			{
				e.Handled = true;
				return;
			}
			// The value check runs only when the box already holds at least 4 characters, so
			// shorter entries are not clamped while typing.
			if(this.tbPort.SelectionLength != tbPort.Text.Length && tbPort.Text.Length >= 4 && e.KeyChar != 8)
			{
				int num;
				// With a selection, the key replaces it. Without one, the key is inserted at the
				// caret, and a box already holding 5 characters is left to MaxLength. For example,
				// "6553" plus '6' gives 65536, which is replaced by "65535" and selected.
				if(tbPort.SelectedText.Length != 0)
				{
					int selStart = this.tbPort.SelectionStart;
					int selLength = this.tbPort.SelectionLength;
					num = int.Parse(this.tbPort.Text.Remove(selStart, selLength).Insert(selStart, e.KeyChar.ToString()));
				}
				else
				{
					if(tbPort.Text.Length > 4)
						return;
					num = int.Parse(this.tbPort.Text.Substring(0, this.tbPort.SelectionStart) + e.KeyChar.ToString() + this.tbPort.Text.Substring(this.tbPort.SelectionStart, this.tbPort.Text.Length - this.tbPort.SelectionStart));
				}
				if(num > 65535)
				{
					tbPort.Text = "65535";
					tbPort.SelectAll();
					e.Handled = true;
					return;
				}
				if(num < 1)
				{
					tbPort.Text = "1";
					tbPort.SelectAll();
					e.Handled = true;
					return;
				}
			}
		}

		private void tbIP_TextChanged(object sender, System.EventArgs e)
		{
			// This fires once for every box whose text changes, so one IP assignment can raise
			// IPChanged up to nine times.
			if(this._ipchanged != null)
				_ipchanged(this, new EventArgs());
		}
		private void tbPort_TextChanged(object sender, System.EventArgs e)
		{
			if(this._ipchanged != null)
				_ipchanged(this, new EventArgs());
		}
		/// <summary>
		/// Null becomes "0". Text longer than 4 characters is cut to its first 4, e.g. "12345"
		/// becomes "1234". Text that Convert.ToInt32 cannot read as base 16 becomes "0", e.g. "G1".
		/// </summary>
		private string GetValidIP(string sourceIP)
		{
			if(sourceIP == null)
				return DefaultIP;
			if(sourceIP.Length > 4)
				sourceIP = sourceIP.Substring(0, 4);
			try
			{
				Convert.ToInt32(sourceIP, 16);
			}
			catch
			{
				sourceIP = DefaultIP;
			}
			return sourceIP.ToUpper();
		}
		public void StartEdit()
		{
			// Focuses the first group and selects its text so typing replaces it.
			this.tbIP1.Select();
			this.tbIP1.SelectAll();
		}
		
		/// <summary>
		/// The backing delegate for IPChanged; the public accessors below combine handlers into it
		/// and remove them from it.
		/// </summary>
		private event EventHandler _ipchanged;
		public event EventHandler IPChanged {
			add
			{
				_ipchanged = (EventHandler)Delegate.Combine(_ipchanged, value);
			}
			remove
			{
				_ipchanged = (EventHandler)Delegate.Remove(_ipchanged, value);
			}
		}		
		/// <summary>
		/// The backing delegate for EnterKeyPress, maintained the same way as _ipchanged.
		/// </summary>
		private event EventHandler _enterkeypress;
		public event EventHandler EnterKeyPress {
			add
			{
				_enterkeypress = (EventHandler)Delegate.Combine(_enterkeypress, value);
			}
			remove
			{
				_enterkeypress = (EventHandler)Delegate.Remove(_enterkeypress, value);
			}
		}		

		private void tbIP_Leave(object sender, System.EventArgs e)
		{
			TextBox tb = (TextBox)sender;
			// An emptied group becomes "0" when focus leaves, so the getter does not join an empty
			// group from a box the user has left.
			if(tb.Text.Length == 0)
				tb.Text = "0";
		}
		private void tbPort_Leave(object sender, System.EventArgs e)
		{
			// An emptied port box becomes "1" when focus leaves.
			if(tbPort.Text.Length == 0)
				tbPort.Text = "1";
		}
		private void tbIP_Enter(object sender, System.EventArgs e)
		{
			TextBox tb = (TextBox)sender;
			// Selecting all on entry makes the next key replace the group, and puts KeyPress in
			// its whole-selection branch.
			tb.SelectAll();
		}
		private void tbPort_Enter(object sender, System.EventArgs e)
		{
			tbPort.SelectAll();
		}
		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes designer-held components only on an explicit dispose, not on finalization.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}		
		/// <summary>
		/// Required method for Designer support - do not modify the
		/// contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.panel1 = new CustomControls.Base.Panel();
			this.tbPort = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.tbIP8 = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.tbIP7 = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.tbIP6 = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.tbIP5 = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.tbIP4 = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.tbIP3 = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.tbIP2 = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.tbIP1 = new System.Windows.Forms.TextBox();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.AutoSize = true;
			this.panel1.BackColor = System.Drawing.Color.White;
			this.panel1.BackColor2 = System.Drawing.Color.Empty;
			this.panel1.BorderColor = System.Drawing.Color.FromArgb(((System.Byte)(43)), ((System.Byte)(139)), ((System.Byte)(245)));
			this.panel1.BorderWidth = 1;
			this.panel1.Caption = "";
			this.panel1.Controls.Add(this.tbPort);
			this.panel1.Controls.Add(this.label4);
			this.panel1.Controls.Add(this.tbIP8);
			this.panel1.Controls.Add(this.label8);
			this.panel1.Controls.Add(this.tbIP7);
			this.panel1.Controls.Add(this.label7);
			this.panel1.Controls.Add(this.tbIP6);
			this.panel1.Controls.Add(this.label6);
			this.panel1.Controls.Add(this.tbIP5);
			this.panel1.Controls.Add(this.label5);
			this.panel1.Controls.Add(this.tbIP4);
			this.panel1.Controls.Add(this.label3);
			this.panel1.Controls.Add(this.tbIP3);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Controls.Add(this.tbIP2);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.tbIP1);
			this.panel1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.MultiBackColor = false;
			this.panel1.MultiColorMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(337, 18);
			this.panel1.TabIndex = 0;
			this.panel1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.panel1.UserDefinedBorder = false;
			// 
			// tbPort
			// 
			this.tbPort.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.tbPort.Dock = System.Windows.Forms.DockStyle.Left;
			this.tbPort.Location = new System.Drawing.Point(304, 0);
			this.tbPort.MaxLength = 5;
			this.tbPort.Name = "tbPort";
			this.tbPort.Size = new System.Drawing.Size(33, 14);
			this.tbPort.TabIndex = 24;
			this.tbPort.Text = "65535";
			this.tbPort.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.tbPort.Visible = false;
			this.tbPort.Enter += new System.EventHandler(this.tbPort_Enter);
			this.tbPort.Leave += new System.EventHandler(this.tbPort_Leave);
			this.tbPort.TextChanged += new System.EventHandler(this.tbPort_TextChanged);
			this.tbPort.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbPort_KeyPress);
			// 
			// label4
			// 
			this.label4.Dock = System.Windows.Forms.DockStyle.Left;
			this.label4.Location = new System.Drawing.Point(296, 0);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(8, 18);
			this.label4.TabIndex = 13;
			this.label4.Text = ".";
			this.label4.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.label4.Visible = false;
			// 
			// tbIP8
			// 
			this.tbIP8.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.tbIP8.Dock = System.Windows.Forms.DockStyle.Left;
			this.tbIP8.Location = new System.Drawing.Point(266, 0);
			this.tbIP8.MaxLength = 4;
			this.tbIP8.Name = "tbIP8";
			this.tbIP8.Size = new System.Drawing.Size(30, 14);
			this.tbIP8.TabIndex = 22;
			this.tbIP8.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.tbIP8.Enter += new System.EventHandler(this.tbIP_Enter);
			this.tbIP8.Leave += new System.EventHandler(this.tbIP_Leave);
			this.tbIP8.TextChanged += new System.EventHandler(this.tbIP_TextChanged);
			this.tbIP8.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbIP_KeyPress);
			// 
			// label8
			// 
			this.label8.Dock = System.Windows.Forms.DockStyle.Left;
			this.label8.Location = new System.Drawing.Point(258, 0);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(8, 18);
			this.label8.TabIndex = 21;
			this.label8.Text = ":";
			this.label8.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// tbIP7
			// 
			this.tbIP7.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.tbIP7.Dock = System.Windows.Forms.DockStyle.Left;
			this.tbIP7.Location = new System.Drawing.Point(228, 0);
			this.tbIP7.MaxLength = 4;
			this.tbIP7.Name = "tbIP7";
			this.tbIP7.Size = new System.Drawing.Size(30, 14);
			this.tbIP7.TabIndex = 20;
			this.tbIP7.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.tbIP7.Enter += new System.EventHandler(this.tbIP_Enter);
			this.tbIP7.Leave += new System.EventHandler(this.tbIP_Leave);
			this.tbIP7.TextChanged += new System.EventHandler(this.tbIP_TextChanged);
			this.tbIP7.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbIP_KeyPress);
			// 
			// label7
			// 
			this.label7.Dock = System.Windows.Forms.DockStyle.Left;
			this.label7.Location = new System.Drawing.Point(220, 0);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(8, 18);
			this.label7.TabIndex = 19;
			this.label7.Text = ":";
			this.label7.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// tbIP6
			// 
			this.tbIP6.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.tbIP6.Dock = System.Windows.Forms.DockStyle.Left;
			this.tbIP6.Location = new System.Drawing.Point(190, 0);
			this.tbIP6.MaxLength = 4;
			this.tbIP6.Name = "tbIP6";
			this.tbIP6.Size = new System.Drawing.Size(30, 14);
			this.tbIP6.TabIndex = 18;
			this.tbIP6.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.tbIP6.Enter += new System.EventHandler(this.tbIP_Enter);
			this.tbIP6.Leave += new System.EventHandler(this.tbIP_Leave);
			this.tbIP6.TextChanged += new System.EventHandler(this.tbIP_TextChanged);
			this.tbIP6.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbIP_KeyPress);
			// 
			// label6
			// 
			this.label6.Dock = System.Windows.Forms.DockStyle.Left;
			this.label6.Location = new System.Drawing.Point(182, 0);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(8, 18);
			this.label6.TabIndex = 17;
			this.label6.Text = ":";
			this.label6.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// tbIP5
			// 
			this.tbIP5.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.tbIP5.Dock = System.Windows.Forms.DockStyle.Left;
			this.tbIP5.Location = new System.Drawing.Point(152, 0);
			this.tbIP5.MaxLength = 4;
			this.tbIP5.Name = "tbIP5";
			this.tbIP5.Size = new System.Drawing.Size(30, 14);
			this.tbIP5.TabIndex = 16;
			this.tbIP5.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.tbIP5.Enter += new System.EventHandler(this.tbIP_Enter);
			this.tbIP5.Leave += new System.EventHandler(this.tbIP_Leave);
			this.tbIP5.TextChanged += new System.EventHandler(this.tbIP_TextChanged);
			this.tbIP5.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbIP_KeyPress);
			// 
			// label5
			// 
			this.label5.Dock = System.Windows.Forms.DockStyle.Left;
			this.label5.Location = new System.Drawing.Point(144, 0);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(8, 18);
			this.label5.TabIndex = 15;
			this.label5.Text = ":";
			this.label5.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// tbIP4
			// 
			this.tbIP4.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.tbIP4.Dock = System.Windows.Forms.DockStyle.Left;
			this.tbIP4.Location = new System.Drawing.Point(114, 0);
			this.tbIP4.MaxLength = 4;
			this.tbIP4.Name = "tbIP4";
			this.tbIP4.Size = new System.Drawing.Size(30, 14);
			this.tbIP4.TabIndex = 12;
			this.tbIP4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.tbIP4.Enter += new System.EventHandler(this.tbIP_Enter);
			this.tbIP4.Leave += new System.EventHandler(this.tbIP_Leave);
			this.tbIP4.TextChanged += new System.EventHandler(this.tbIP_TextChanged);
			this.tbIP4.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbIP_KeyPress);
			// 
			// label3
			// 
			this.label3.Dock = System.Windows.Forms.DockStyle.Left;
			this.label3.Location = new System.Drawing.Point(106, 0);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(8, 18);
			this.label3.TabIndex = 11;
			this.label3.Text = ":";
			this.label3.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// tbIP3
			// 
			this.tbIP3.BackColor = System.Drawing.Color.White;
			this.tbIP3.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.tbIP3.Dock = System.Windows.Forms.DockStyle.Left;
			this.tbIP3.Location = new System.Drawing.Point(76, 0);
			this.tbIP3.MaxLength = 4;
			this.tbIP3.Name = "tbIP3";
			this.tbIP3.Size = new System.Drawing.Size(30, 14);
			this.tbIP3.TabIndex = 10;
			this.tbIP3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.tbIP3.Enter += new System.EventHandler(this.tbIP_Enter);
			this.tbIP3.Leave += new System.EventHandler(this.tbIP_Leave);
			this.tbIP3.TextChanged += new System.EventHandler(this.tbIP_TextChanged);
			this.tbIP3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbIP_KeyPress);
			// 
			// label2
			// 
			this.label2.Dock = System.Windows.Forms.DockStyle.Left;
			this.label2.Location = new System.Drawing.Point(68, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(8, 18);
			this.label2.TabIndex = 9;
			this.label2.Text = ":";
			this.label2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// tbIP2
			// 
			this.tbIP2.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.tbIP2.Dock = System.Windows.Forms.DockStyle.Left;
			this.tbIP2.Location = new System.Drawing.Point(38, 0);
			this.tbIP2.MaxLength = 4;
			this.tbIP2.Name = "tbIP2";
			this.tbIP2.Size = new System.Drawing.Size(30, 14);
			this.tbIP2.TabIndex = 8;
			this.tbIP2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.tbIP2.Enter += new System.EventHandler(this.tbIP_Enter);
			this.tbIP2.Leave += new System.EventHandler(this.tbIP_Leave);
			this.tbIP2.TextChanged += new System.EventHandler(this.tbIP_TextChanged);
			this.tbIP2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbIP_KeyPress);
			// 
			// label1
			// 
			this.label1.Dock = System.Windows.Forms.DockStyle.Left;
			this.label1.Location = new System.Drawing.Point(30, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(8, 18);
			this.label1.TabIndex = 7;
			this.label1.Text = ":";
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// tbIP1
			// 
			this.tbIP1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.tbIP1.Dock = System.Windows.Forms.DockStyle.Left;
			this.tbIP1.Location = new System.Drawing.Point(0, 0);
			this.tbIP1.MaxLength = 4;
			this.tbIP1.Name = "tbIP1";
			this.tbIP1.Size = new System.Drawing.Size(30, 14);
			this.tbIP1.TabIndex = 2;
			this.tbIP1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.tbIP1.Enter += new System.EventHandler(this.tbIP_Enter);
			this.tbIP1.Leave += new System.EventHandler(this.tbIP_Leave);
			this.tbIP1.Resize += new System.EventHandler(this.tbIP1_Resize);
			this.tbIP1.TextChanged += new System.EventHandler(this.tbIP_TextChanged);
			this.tbIP1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbIP_KeyPress);
			// 
			// IPV6Box
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.White;
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Controls.Add(this.panel1);
			this.Name = "IPV6Box";
			this.Size = new System.Drawing.Size(343, 16);
			this.Resize += new System.EventHandler(this.IPBox_Resize);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
