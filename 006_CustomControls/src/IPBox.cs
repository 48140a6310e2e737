/*
 * Edits an IPv4 address as four numeric text boxes separated by dot labels, plus an optional port
 * box after a colon, all docked left inside one bordered panel. The IP property builds an
 * "a.b.c.d" or "a.b.c.d:port" string from the boxes, and its setter splits and clamps an incoming
 * string back into them. Key-press handlers accept only digits, dot and backspace, clamp octets to
 * 0–255 and ports to 1–65535 while typing, and move focus between octet boxes. Font and ShowPort
 * changes measure text to size the boxes and the control, and resizing or TextAlign positions the
 * panel. Text changes in any box raise IPChanged, and the Enter key raises EnterKeyPress.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace CustomControls
{
	/// <summary>
	/// Summary description for IPBox.
	/// </summary>
	[DefaultEvent("IPChanged"),DefaultProperty("IP")]
	public class IPBox : UserControl
	{
		private System.ComponentModel.Container components = null;
		private CustomControls.Base.Panel panel1;
		private System.Windows.Forms.TextBox tbIP4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox tbIP3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox tbIP2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox tbIP1;
		/// <summary>
		/// Sets where the panel sits horizontally when the control is wider than the panel. Both
		/// the TextAlign setter and IPBox_Resize apply it.
		/// </summary>
		private HorizontalAlignment _textAlign = HorizontalAlignment.Left;
		/// <summary>
		/// Decides whether the getter appends the port and whether the computed width leaves room
		/// for the colon and port box.
		/// </summary>
		private bool _showPort = false;
		/// <summary>
		/// When true, a null IP empties the octet boxes and an octet box may be left empty. When
		/// false, both cases fall back to "0".
		/// </summary>
		private bool _canBeNull = false;

		public IPBox()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		#region [ Properties ]
		[Category("IP Address"),Description("The IP Address.")]
		public string IP
		{
			get
			{
				if (tbIP1.Text.Length == 0 &&
					tbIP2.Text.Length == 0 &&
					tbIP3.Text.Length == 0 &&
					tbIP4.Text.Length == 0)
					return null;
				else
				{
					int ip1,ip2,ip3,ip4, iPort;
					if (!int.TryParse(tbIP1.Text, out ip1))	//.389 TryParse bugfix (no exception for empty field)
						ip1 = 0;
					if (!int.TryParse(tbIP2.Text, out ip2))
						ip2 = 0;
					if (!int.TryParse(tbIP3.Text, out ip3))
						ip3 = 0;
					if (!int.TryParse(tbIP4.Text, out ip4))
						ip4 = 0;
					// The port is parsed whether or not it is shown and defaults to 1. It is
					// appended only below, and only when _showPort is set.
					if (!int.TryParse(tbPort.Text, out iPort))
						iPort = 1;
				
				return 	ip1.ToString() + "." + ip2.ToString() + "." +  ip3.ToString() + "." + ip4.ToString() +
					(_showPort ? ":" + iPort.ToString() : string.Empty) ; // .0389 add port if it's set in the field
				}
			}
			set
			{
				if(value != null)
				{
					if(value.Length > 0)
					{

						
						if (value.Contains(":")) // .0389 port number - set in next field if existing in IP string
						{
							string[] addr = value.Split(':');
							int port;
							int.TryParse(addr[addr.Length - 1], out port);
							if (port < 1)
								port = 1;
							tbPort.Text = port.ToString();
							value = addr[0];
						}

						string[] ip = new string[4];
						// The split count of 4 keeps any extra dots in the fourth piece, so
						// "1.2.3.4.5" yields "4.5", which fails to parse and becomes 0. Missing
						// pieces stay null, and TryParse turns them into 0, so "10.1" becomes
						// 10.1.0.0.
						string[] temp = value.ToString().Split(".".ToCharArray(), 4);
						for (int i = 0; i < 4; i++)
						{
							if(i < temp.Length)
							{
								ip[i] = temp[i];
							}
						}

						int ip1,ip2,ip3,ip4;
						int.TryParse(ip[0], out ip1);
						int.TryParse(ip[1], out ip2);
						int.TryParse(ip[2], out ip3);
						int.TryParse(ip[3], out ip4);

						// Clamps each octet to 0..255. For example, "300.-1.2.3" is shown as
						// 255.0.2.3.
						if(ip1 < 0)			ip1 = 0;
						else if (ip1 > 255)	ip1 = 255;
						if(ip2 < 0)			ip2 = 0;
						else if (ip2 > 255) ip2 = 255;
						if(ip3 < 0)			ip3 = 0;
						else if (ip3 > 255) ip3 = 255;
						if(ip4 < 0)			ip4 = 0;
						else if (ip4 > 255) ip4 = 255;

						tbIP1.Text = ip1.ToString();
						tbIP2.Text = ip2.ToString();
						tbIP3.Text = ip3.ToString();
						tbIP4.Text = ip4.ToString();
					}
					else
					{
						tbIP1.Text = "0";
						tbIP2.Text = "0";
						tbIP3.Text = "0";
						tbIP4.Text = "0";
						tbPort.Text = "1";
					}
				}
				else
				{
					// With CanBeNull, the octet boxes are emptied so that the getter returns null
					// again. Otherwise they get zeros.
					if (_canBeNull)
					{
						tbIP1.Clear();
						tbIP2.Clear();
						tbIP3.Clear();
						tbIP4.Clear();
						tbPort.Text = "1";
					}
					else
					{
						tbIP1.Text = "0";
						tbIP2.Text = "0";
						tbIP3.Text = "0";
						tbIP4.Text = "0";
						tbPort.Text = "1";
					}
				}
			}
		}

		/// <summary>
		/// The setter repositions the panel at once, using the same rule as IPBox_Resize. For
		/// example, a control 120 wide with a 104-wide panel gives Left 8 when centered.
		/// </summary>
		public HorizontalAlignment TextAlign
		{
			get
			{
				return _textAlign;
			}
			set
			{
				_textAlign = value;
				switch(_textAlign)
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
		public override Color BackColor 
		{
			get { return base.BackColor; }
			set 
			{
				// Transparent is ignored and the previous color is kept. The same holds for
				// ForeColor below.
				if(value != Color.Transparent)
					base.BackColor = value;
			}
		}

		public override Color ForeColor 
		{
			get{return base.ForeColor;}
			set
			{
				if(value != Color.Transparent)
					base.ForeColor = value;
			}
		}
		private TextBox tbPort;
		private Label label4;
		public bool ShowPort
		{
			get { return _showPort; }
			set 
			{ 
				// The setter only acts on a real change, so assigning the current value neither
				// measures nor resizes.
				if (_showPort != value)
				{
					_showPort = value;

				tbPort.TabStop = _showPort;	// keyboard TAB from tbIP4 will go to btn in controlform!

				int ipwidth;
				int dotwidth;
				int portwidth;
				int colonwidth;

				// .0889 centers the box throwing size to the correct value
				// .0889 there was a bug when appearing to center the last digit
				ipwidth = (TextRenderer.MeasureText("255", this.Font)).Width;
				dotwidth = (TextRenderer.MeasureText(".", this.Font)).Width;
				portwidth = (TextRenderer.MeasureText("65536", this.Font)).Width;
				colonwidth = (TextRenderer.MeasureText(":", this.Font)).Width;
				tbIP1.Width = tbIP2.Width = tbIP3.Width = tbIP4.Width = ipwidth;
				tbPort.Width = portwidth;
				label1.Width = label2.Width = label3.Width = dotwidth + 1;
				label4.Width = colonwidth + 1;
				label1.Height = label2.Height = label3.Height = label4.Height = tbIP1.Height;


				// The width adds 5 pixels of slack to the measured parts. For example, ipwidth 20
				// and dotwidth 8 give 4*20 + 3*8 + 5 = 109 without the port.
				if (_showPort)
					this.Width = panel1.Width = ipwidth * 4 + dotwidth * 3 + portwidth + colonwidth + 5;
				else
					this.Width = panel1.Width = ipwidth * 4 + dotwidth * 3 + 5;
				this.Height = panel1.Height = tbIP1.Height + 4;
				}
			}
		}

		public bool CanBeNull
		{
			get{ return _canBeNull; }
			set{ _canBeNull = value; }
		}
		#endregion [ Properties ]

		#region [ Overides Event functions ]
		/// <summary>
		/// Each child gets the color explicitly, because the designer gives some children their own
		/// colors, for example tbIP3's white background.
		/// </summary>
		protected override void OnForeColorChanged(EventArgs e)
		{
			label1.ForeColor = ForeColor;
			label2.ForeColor = ForeColor;
			label3.ForeColor = ForeColor;
			label4.ForeColor = ForeColor;
			panel1.ForeColor = ForeColor;
			tbIP1.ForeColor = ForeColor;
			tbIP2.ForeColor = ForeColor;
			tbIP3.ForeColor = ForeColor;
			tbIP4.ForeColor = ForeColor;
			tbPort.ForeColor = ForeColor;
			base.OnForeColorChanged(e);
		}
		protected override void OnBackColorChanged(EventArgs e)
		{
			label1.BackColor = BackColor;
			label2.BackColor = BackColor;
			label3.BackColor = BackColor;
			label4.BackColor = BackColor;
			panel1.BackColor = BackColor;
			tbIP1.BackColor = BackColor;
			tbIP2.BackColor = BackColor;
			tbIP3.BackColor = BackColor;
			tbIP4.BackColor = BackColor;
			tbPort.BackColor = BackColor;
			base.OnBackColorChanged (e);
		}

		/// <summary>
		/// Repeats the measuring in the ShowPort setter. The two must stay in step, or the size
		/// after a font change will differ from the size after toggling ShowPort.
		/// </summary>
		protected override void OnFontChanged(EventArgs e)
		{
			int ipwidth;
			int dotwidth;
			int portwidth;
			int colonwidth;

			// .0889 centers the box throwing size to the correct value
			// .0889 there was a bug when appearing to center the last digit
			ipwidth = (TextRenderer.MeasureText("255", this.Font)).Width;
			dotwidth = (TextRenderer.MeasureText(".", this.Font)).Width;
			portwidth = (TextRenderer.MeasureText("65536", this.Font)).Width;
			colonwidth = (TextRenderer.MeasureText(":", this.Font)).Width;
			tbIP1.Width = tbIP2.Width = tbIP3.Width = tbIP4.Width = ipwidth;
			tbPort.Width = portwidth;
			label1.Width = label2.Width = label3.Width = dotwidth + 1;
			label4.Width = colonwidth + 1;
			label1.Height = label2.Height = label3.Height = label4.Height = tbIP1.Height;


			if (_showPort)
				this.Width = panel1.Width = ipwidth * 4 + dotwidth * 3 + portwidth + colonwidth + 5;
			else
				this.Width = panel1.Width = ipwidth * 4 + dotwidth * 3 + 5;
			this.Height = panel1.Height = tbIP1.Height + 4;

			base.OnFontChanged (e);
		}
		#endregion [ Overloads ]

		#region [ Component Event functions ]
		/// <summary>
		/// The height is locked to the panel height, so any height a user sets is undone. The width
		/// stays free, and the panel is realigned inside it.
		/// </summary>
		private void IPBox_Resize(object sender, System.EventArgs e)
		{
			this.Height = panel1.Height;
			switch(_textAlign)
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

		/// <summary>
		/// tbIP1's height follows its font, and the control and panel heights follow tbIP1.
		/// </summary>
		private void tbIP1_Resize(object sender, System.EventArgs e)
		{
			this.Height = panel1.Height = tbIP1.Height + 4;
		}

		/// <summary>
		/// Enter raises EnterKeyPress, and then, not being a digit, it is swallowed like every key
		/// other than '.', a digit or backspace (8).
		/// </summary>
		private void tbIP_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if(e.KeyChar == 13)
				if(_enterkeypress!=null)
					_enterkeypress(this,new EventArgs());

			if(e.KeyChar != 46 && !char.IsDigit(e.KeyChar) && e.KeyChar != 8)
				e.Handled = true;
			else
			{
				TextBox tb = (TextBox)sender;
				// A dot is never inserted. It moves focus to the next box only if the current box
				// has text, and in tbIP4 it does nothing.
				if(e.KeyChar == 46)		//.
				{
					if(tb.Text.Length > 0)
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
					}
					e.Handled = true;

				}
				else if(tb.SelectionLength != tb.Text.Length)
				{
					// If the whole text is selected, the typed key replaces it unchecked.
					// Otherwise, with two or more characters, the number the key would produce is
					// computed first. For example, "25" plus "6" gives 256, so the box becomes a
					// selected "255" and the key is dropped. "25" plus "4" gives 254, which is
					// allowed, and focus moves to the next octet box.
					if(tb.Text.Length >= 2 && e.KeyChar != 8)
					{
						int result;
						if(tb.SelectedText.Length > 0)
						{
							int start = tb.SelectionStart;
							int len = tb.SelectionLength;
							result = int.Parse(tb.Text.Remove(start, len).Insert(start, e.KeyChar.ToString()));
						}
						else if(tb.Text.Length <= 2)
							result = int.Parse(tb.Text.Substring(0, tb.SelectionStart) + 
								e.KeyChar.ToString() + 
								tb.Text.Substring(tb.SelectionStart, tb.Text.Length - tb.SelectionStart));
						else return;
			
						if(result > 255)
						{
							tb.Text = "255";
							tb.SelectAll();
							e.Handled = true;
						}
						else if(result < 0)
						{
							tb.Text = "0";
							tb.SelectAll();
							e.Handled = true;
						}
						else
						{
							if(tb.Text.Length - tb.SelectionLength >= 2)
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
							}

							}
						}
					}
				}
				else if(e.KeyChar == 8 && tb.Text.Length == 0)
				{
					// Backspace in an empty box moves focus to the previous box and is swallowed.
					// In tbIP1 focus stays put.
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
						}
						e.Handled = true;
				}
			}
		}

		/// <summary>
		/// Follows the octet scheme but checks once four characters exist, keeps the range 1..65535
		/// and never moves focus. For example, "6553" plus "6" gives 65536, so the box becomes
		/// "65535", and "0000" plus "0" gives "1".
		/// </summary>
		private void tbPort_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (e.KeyChar == 13)
				if (_enterkeypress != null)
					_enterkeypress(this, new EventArgs());

			if (!char.IsDigit(e.KeyChar) && e.KeyChar != 8)
				e.Handled = true;
			else
			{
				if (tbPort.SelectionLength != tbPort.Text.Length)
				{
					if (tbPort.Text.Length >= 4 && e.KeyChar != 8)
					{
						int result;
						if (tbPort.SelectedText.Length > 0)
						{
							int start = tbPort.SelectionStart;
							int len = tbPort.SelectionLength;
							result = int.Parse(tbPort.Text.Remove(start, len).Insert(start, e.KeyChar.ToString()));
						}
						else if (tbPort.Text.Length <= 4)
							result = int.Parse(tbPort.Text.Substring(0, tbPort.SelectionStart) +
								e.KeyChar.ToString() +
								tbPort.Text.Substring(tbPort.SelectionStart, tbPort.Text.Length - tbPort.SelectionStart));
						else return;

						if (result > 65535)
						{
							tbPort.Text = "65535";
							tbPort.SelectAll();
							e.Handled = true;
						}
						else if (result < 1)
						{
							tbPort.Text = "1";
							tbPort.SelectAll();
							e.Handled = true;
						}
					}
				}
			}
		}

		/// <summary>
		/// Raised from the TextChanged of every box, including writes made by the IP setter, so one
		/// IP assignment can raise it once for each box whose text changes.
		/// </summary>
		private event EventHandler _ipchanged;
		public event EventHandler IPChanged
		{
			add{_ipchanged += value;}
			remove{_ipchanged -= value;}
		}

		private void tbIP_TextChanged(object sender, EventArgs e)
		{
			if(_ipchanged!=null)
				_ipchanged(this,new EventArgs());
		}

		private void tbPort_TextChanged(object sender, EventArgs e)
		{
			if (_ipchanged != null)
				_ipchanged(this, new EventArgs());
		}

		private event EventHandler _enterkeypress;
		public event EventHandler EnterKeyPress
		{
			add{_enterkeypress += value;}
			remove{_enterkeypress -= value;}
		}
		#endregion [ Component Event functions ]

		#region [ User function ]
		/// <summary>
		/// Focuses the first octet and selects its text, so the next digit replaces it.
		/// </summary>
		public void StartEdit()
		{
			tbIP1.Select();
			tbIP1.SelectAll();
		}
		#endregion
		#region Clean up
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion
		#region [ Component Designer generated code ]
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panel1 = new CustomControls.Base.Panel();
			this.tbPort = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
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
			this.panel1.BackColor = System.Drawing.Color.White;
			this.panel1.BackColor2 = System.Drawing.Color.Empty;
			this.panel1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(139)))), ((int)(((byte)(245)))));
			this.panel1.BorderWidth = 1;
			this.panel1.Caption = "";
			this.panel1.Controls.Add(this.tbPort);
			this.panel1.Controls.Add(this.label4);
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
			this.panel1.Size = new System.Drawing.Size(104, 18);
			this.panel1.TabIndex = 0;
			this.panel1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.panel1.UserDefinedBorder = false;
			// 
			// tbPort
			// 
			this.tbPort.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.tbPort.Dock = System.Windows.Forms.DockStyle.Left;
			this.tbPort.Location = new System.Drawing.Point(112, 0);
			this.tbPort.MaxLength = 5;
			this.tbPort.Name = "tbPort";
			this.tbPort.Size = new System.Drawing.Size(33, 14);
			this.tbPort.TabIndex = 14;
			this.tbPort.TabStop = false;
			this.tbPort.Text = "65535";
			this.tbPort.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.tbPort.Enter += new System.EventHandler(this.tbPort_Enter);
			this.tbPort.Leave += new System.EventHandler(this.tbPort_Leave);
			this.tbPort.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbPort_KeyPress);
			this.tbPort.TextChanged += new System.EventHandler(this.tbPort_TextChanged);
			// 
			// label4
			// 
			this.label4.Dock = System.Windows.Forms.DockStyle.Left;
			this.label4.Location = new System.Drawing.Point(104, 0);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(8, 18);
			this.label4.TabIndex = 13;
			this.label4.Text = ":";
			this.label4.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// tbIP4
			// 
			this.tbIP4.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.tbIP4.Dock = System.Windows.Forms.DockStyle.Left;
			this.tbIP4.Location = new System.Drawing.Point(84, 0);
			this.tbIP4.MaxLength = 3;
			this.tbIP4.Name = "tbIP4";
			this.tbIP4.Size = new System.Drawing.Size(20, 14);
			this.tbIP4.TabIndex = 12;
			this.tbIP4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.tbIP4.Enter += new System.EventHandler(this.tbIP_Enter);
			this.tbIP4.Leave += new System.EventHandler(this.tbIP_Leave);
			this.tbIP4.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbIP_KeyPress);
			this.tbIP4.TextChanged += new System.EventHandler(this.tbIP_TextChanged);
			// 
			// label3
			// 
			this.label3.Dock = System.Windows.Forms.DockStyle.Left;
			this.label3.Location = new System.Drawing.Point(76, 0);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(8, 18);
			this.label3.TabIndex = 11;
			this.label3.Text = ".";
			this.label3.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// tbIP3
			// 
			this.tbIP3.BackColor = System.Drawing.Color.White;
			this.tbIP3.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.tbIP3.Dock = System.Windows.Forms.DockStyle.Left;
			this.tbIP3.Location = new System.Drawing.Point(56, 0);
			this.tbIP3.MaxLength = 3;
			this.tbIP3.Name = "tbIP3";
			this.tbIP3.Size = new System.Drawing.Size(20, 14);
			this.tbIP3.TabIndex = 10;
			this.tbIP3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.tbIP3.Enter += new System.EventHandler(this.tbIP_Enter);
			this.tbIP3.Leave += new System.EventHandler(this.tbIP_Leave);
			this.tbIP3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbIP_KeyPress);
			this.tbIP3.TextChanged += new System.EventHandler(this.tbIP_TextChanged);
			// 
			// label2
			// 
			this.label2.Dock = System.Windows.Forms.DockStyle.Left;
			this.label2.Location = new System.Drawing.Point(48, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(8, 18);
			this.label2.TabIndex = 9;
			this.label2.Text = ".";
			this.label2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// tbIP2
			// 
			this.tbIP2.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.tbIP2.Dock = System.Windows.Forms.DockStyle.Left;
			this.tbIP2.Location = new System.Drawing.Point(28, 0);
			this.tbIP2.MaxLength = 3;
			this.tbIP2.Name = "tbIP2";
			this.tbIP2.Size = new System.Drawing.Size(20, 14);
			this.tbIP2.TabIndex = 8;
			this.tbIP2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.tbIP2.Enter += new System.EventHandler(this.tbIP_Enter);
			this.tbIP2.Leave += new System.EventHandler(this.tbIP_Leave);
			this.tbIP2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbIP_KeyPress);
			this.tbIP2.TextChanged += new System.EventHandler(this.tbIP_TextChanged);
			// 
			// label1
			// 
			this.label1.Dock = System.Windows.Forms.DockStyle.Left;
			this.label1.Location = new System.Drawing.Point(20, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(8, 18);
			this.label1.TabIndex = 7;
			this.label1.Text = ".";
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// tbIP1
			// 
			this.tbIP1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.tbIP1.Dock = System.Windows.Forms.DockStyle.Left;
			this.tbIP1.Location = new System.Drawing.Point(0, 0);
			this.tbIP1.MaxLength = 3;
			this.tbIP1.Name = "tbIP1";
			this.tbIP1.Size = new System.Drawing.Size(20, 14);
			this.tbIP1.TabIndex = 2;
			this.tbIP1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.tbIP1.Enter += new System.EventHandler(this.tbIP_Enter);
			this.tbIP1.Leave += new System.EventHandler(this.tbIP_Leave);
			this.tbIP1.Resize += new System.EventHandler(this.tbIP1_Resize);
			this.tbIP1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbIP_KeyPress);
			this.tbIP1.TextChanged += new System.EventHandler(this.tbIP_TextChanged);
			// 
			// IPBox
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.White;
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Controls.Add(this.panel1);
			this.Name = "IPBox";
			this.Size = new System.Drawing.Size(104, 16);
			this.Resize += new System.EventHandler(this.IPBox_Resize);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Selecting everything on entry means the first key replaces the octet, and the KeyPress
		/// range check is skipped for that key.
		/// </summary>
		void tbIP_Enter(object sender, EventArgs e)
		{
			var txt = sender as TextBox;
			txt.SelectAll();
		}

		void tbPort_Enter(object sender, EventArgs e)
		{
			tbPort.SelectAll();
		}

		/// <summary>
		/// An octet left empty becomes "0" unless CanBeNull is set.
		/// </summary>
		void tbIP_Leave(object sender, EventArgs e)
		{
			var txt = sender as TextBox;

			if (txt.Text.Length == 0 && !CanBeNull)
				txt.Text = "0";
		}

		/// <summary>
		/// An empty port always becomes 1, whatever CanBeNull is.
		/// </summary>
		void tbPort_Leave(object sender, EventArgs e)
		{
			if (tbPort.Text.Length == 0)
				tbPort.Text = "1";
		}
		#endregion


	}
}
