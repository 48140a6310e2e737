/*
 * Draws a clickable button from images in WinForms, with optional text, and switches what it shows
 * by a private state that the mouse, focus and Enabled handlers update. Setting NormalImage or
 * ColorKey calls BuildDefaultImage, which makes a lighter, a darker and a grey copy of the normal
 * image. PaintCore uses these copies when UserImage is false, and the user's own HoverImage,
 * PushedImage and DisabledImage when it is true. PaintCore serves both OnPaint and the Image
 * getter, and it lays out the text against the normal image's size. Clicks are raised only from
 * OnMouseUp, because the OnClick and OnMouseClick overrides are empty.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace CustomControls
{
	/// <summary>
	/// A image button based on control
	/// </summary>
	[DefaultProperty("NormalImage")]
	public class ImageButton : Control
	{
		/// <summary>
		/// Only one state holds at a time. Once the state is Disable, the mouse and focus handlers
		/// return early, so only OnEnabledChanged can leave it.
		/// </summary>
		private enum ButtonState 
		{
			Disable=0,
			MouseEnter=1,
			MouseLeave=2,
			MouseDown=3
		}

		/// <summary>
		/// PaintCore overwrites this on every call with the image picked for the current state. No
		/// other method reads it.
		/// </summary>
		private Image _paintImage=null;
		/// <summary>
		/// Starts as MouseLeave, so the normal image is drawn until the pointer interacts with the
		/// control.
		/// </summary>
		private ButtonState _state=ButtonState.MouseLeave;
		private Image _normalImage=null;
		private Image _hoverImage=null;
		private Image _pushedImage=null;
		private Image _disabledImage=null;
		/// <summary>
		/// The three default images are rebuilt from _normalImage whenever NormalImage or ColorKey
		/// is set. They stay null until a normal image exists.
		/// </summary>
		private Image _defaultHoverImage=null;
		private Image _defaultPushedImage=null;
		private Image _defaultDisabledImage=null;
		/// <summary>
		/// Pixels of exactly this ARGB value are skipped when the default images are built, and
		/// they are dropped as transparent in OnPaint.
		/// </summary>
		private Color _colorKey=Color.Magenta;
		private bool _textVisible=false;
		private DockStyle _imageDock=DockStyle.Fill;
		/// <summary>
		/// When true, PaintCore draws the user's hover, pushed and disabled images. When false, it
		/// draws the generated defaults. The normal state always uses _normalImage.
		/// </summary>
		private bool _userImage=true;
		private TextImageRelation _relation=TextImageRelation.ImageBeforeText;
		private bool _textUnderline=true;

		/// <summary>
		/// Initialize a instance of the ImageButton class
		/// </summary>
		public ImageButton()
		{
			// SupportsTransparentBackColor has to be set before BackColor can be
			// Color.Transparent; WinForms rejects that color otherwise. ResizeRedraw makes the
			// control repaint when resized, since image and text positions depend on Width and
			// Height. Double buffering together with all painting in WM_PAINT reduces flicker.
			this.SetStyle(ControlStyles.UserPaint|ControlStyles.ResizeRedraw|ControlStyles.SupportsTransparentBackColor|ControlStyles.AllPaintingInWmPaint|ControlStyles.OptimizedDoubleBuffer,true);
			this.BackColor = Color.Transparent;
		}

		/// <summary>
		/// Set text whether has underline
		/// </summary>
		[Description("If true, text will show underline")]
		public bool TextUnderline
		{
			get{return _textUnderline;}
			set
			{
				_textUnderline = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Set or get whether the user difine image used
		/// </summary>
		[Description("If true, button will use user difined image")]
		public bool UserImage
		{
			get{return _userImage;}
			set
			{
				_userImage = value;
				this.Invalidate();
			}
		}


		/// <summary>
		/// Set or get the normal image
		/// </summary>
		[Category("Appearance")]
		[Description("The image for the normal state")]
		public Image NormalImage
		{
			get{return _normalImage;}
			set
			{
				_normalImage = value;
				// The defaults are regenerated at once, so the next paint in a hover, pushed or
				// disabled state shows copies of the new image.
				BuildDefaultImage();
				this.Invalidate();
			}
		}

		/// <summary>
		/// Set or get the hover image
		/// </summary>
		[Category("Appearance")]
		[Description("The image for the mouse enter state")]
		public Image HoverImage
		{
			get{return _hoverImage;}
			set
			{
				_hoverImage = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Set or get the pushed image
		/// </summary>
		[Category("Appearance")]
		[Description("The image for the mouse down state")]
		public Image PushedImage
		{
			get{return _pushedImage;}
			set
			{
				_pushedImage = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Set or get the disable image
		/// </summary>
		[Category("Appearance")]
		[Description("The image for the disable state")]
		public Image DisabledImage
		{
			get{return _disabledImage;}
			set
			{
				_disabledImage = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Get the default hover image
		/// </summary>
		[Category("Appearance")]
		[Description("The default image for the mouse enter state")]
		public Image DefaultHoverImage
		{
			get{return _defaultHoverImage;}
		}

		/// <summary>
		/// Get the default pushed image
		/// </summary>
		[Category("Appearance")]
		[Description("The default image for the mouse down state")]
		public Image DefaultPushedImage
		{
			get{return _defaultPushedImage;}
		}

		/// <summary>
		/// Get the default disable image
		/// </summary>
		[Category("Appearance")]
		[Description("The default image for the disable state")]
		public Image DefaultDisabledImage
		{
			get{return _defaultDisabledImage;}
		}

		/// <summary>
		/// Set or get the colorkey
		/// </summary>
		[Category("Appearance")]
		[Description("The color which shows in transparent")]
		public Color ColorKey
		{
			get{return _colorKey;}
			set
			{
				// Colors are compared by ToArgb, so a named color and an unnamed color with the
				// same ARGB value count as equal and do not trigger a rebuild.
				if(_colorKey.ToArgb()!=value.ToArgb())
				{
					_colorKey = value;
					BuildDefaultImage();
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or set background image
		/// </summary>
		[Browsable(false)]
		public override  Image BackgroundImage
		{
			get{return base.BackgroundImage;}
			// Assignments are discarded, so the base background image is never set through this
			// control.
			set
			{
			}
		}

		/// <summary>
		/// Override the base class backgrounbd image layout
		/// </summary>
		[Browsable(false)]
		public override  ImageLayout BackgroundImageLayout
		{
			get{return base.BackgroundImageLayout;}
			// Assignments are discarded, so the layout stays at its base value.
			set
			{
			}
		}

		/// <summary>
		/// Set or get the dock style of the image
		/// </summary>
		[Category("Appearance")]
		[Description("The dock style of the image")]
		[DefaultValue(DockStyle.Fill)]
		public DockStyle ImageDock
		{
			get{return _imageDock;}
			set
			{
				if(_imageDock!=value)
				{
					_imageDock = value;
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Get the image
		/// </summary>
		public Image Image
		{
			get
			{
				// Each read returns a new Bitmap of the control's current size, which belongs to
				// the caller.
				Bitmap bitmap = new Bitmap(Width,Height);
				using(Graphics g = Graphics.FromImage(bitmap))
				{
					// Passing false skips the color key, so key-colored pixels keep their color in
					// the returned bitmap instead of being left out.
					PaintCore(g,false);
				}
				return bitmap;
			}
		}

		/// <summary>
		/// Set or get the visible status of the text
		/// </summary>
		[Category("Appearance")]
		[Description("The visible state for the text")]
		public bool TextVisible
		{
			get{return _textVisible;}
			set
			{
				if(_textVisible!=value)
				{
					_textVisible=value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Set or get the relation of the text to the image
		/// </summary>
		[Category("Appearance")]
		[Description("The relation locations of the image to the text")]
		public TextImageRelation TextImageRelation
		{
			get{return _relation;}
			set
			{
				if(_relation!=value)
				{
					_relation=value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// If text visible is true, the text will repaint
		/// </summary>
		/// <param name="e"></param>
		protected override void OnTextChanged(EventArgs e)
		{
			// Hidden text does not affect painting, so a repaint is only requested when the text
			// is shown.
			if(_textVisible)Invalidate();
			base.OnTextChanged (e);
		}

		/// <summary>
		/// Calculate the default image which will show when mouseenter,mousedown or disable
		/// </summary>
		private void BuildDefaultImage()
		{
			if(_normalImage==null)return;
			// Copying into a new Bitmap leaves _normalImage untouched. It also lets LockBits
			// return 32bpp ARGB data whatever the source format is.
			using(Bitmap bitmap = new Bitmap(_normalImage))
			{
				int xSize = bitmap.Width;
				int ySize = bitmap.Height;
				// Build hover image
				BitmapData data = bitmap.LockBits(new Rectangle(0,0,xSize,ySize),ImageLockMode.ReadWrite,PixelFormat.Format32bppArgb );
				byte[] byteArray = new byte[data.Stride*ySize];
				// byteArray is a copy of the locked bits. Changes to it never reach the locked
				// bitmap, so each pass below reloads the original pixels from Scan0.
				Marshal.Copy(data.Scan0, byteArray, 0, byteArray.Length);
				byte a = this._colorKey.A;
				byte r = this._colorKey.R;
				byte g = this._colorKey.G;
				byte b = this._colorKey.B;
			
				for(int y=0; y<ySize; y++)
					for(int x=0; x<xSize; x++)
					{
						// A pixel is changed only if at least one of its four bytes differs from
						// the color key. Key pixels stay exactly equal to the key, so OnPaint
						// still drops them as transparent.
						if((byteArray[y*data.Stride+x*4+3]!=a) ||
							(byteArray[y*data.Stride+x*4+2]!=r) ||
							(byteArray[y*data.Stride+x*4+1]!=g) ||
							(byteArray[y*data.Stride+x*4]!=b) )
						{
							// Adds 30 to each color channel and stops at 255. For example, 200
							// becomes 230 and 240 becomes 255. Because the test is >225, the
							// largest value that gets +30 is 225, which ends at 255, so a byte
							// never wraps. Alpha is left alone.
							if(byteArray[y*data.Stride+x*4]>225)byteArray[y*data.Stride+x*4]=255;
							else byteArray[y*data.Stride+x*4]+=30;

							if(byteArray[y*data.Stride+x*4+1]>225)byteArray[y*data.Stride+x*4+1]=255;
							else byteArray[y*data.Stride+x*4+1]+=30;

							if(byteArray[y*data.Stride+x*4+2]>225)byteArray[y*data.Stride+x*4+2]=255;
							else byteArray[y*data.Stride+x*4+2]+=30;
						}
					}
				// A Bitmap built on a pointer uses that memory without copying it. So each default
				// image gets its own unmanaged buffer, which has to stay allocated for as long as
				// that bitmap is used.
				IntPtr mem = Marshal.AllocHGlobal(byteArray.Length);
				Marshal.Copy(byteArray, 0, mem, byteArray.Length);
				_defaultHoverImage=new Bitmap(xSize,ySize,data.Stride,PixelFormat.Format32bppArgb,mem);


				// Build pushed image
				Marshal.Copy(data.Scan0, byteArray, 0, byteArray.Length);
				for(int y=0; y<ySize; y++)
					for(int x=0; x<xSize; x++)
					{
						if((byteArray[y*data.Stride+x*4+3]!=a) ||
							(byteArray[y*data.Stride+x*4+2]!=r) ||
							(byteArray[y*data.Stride+x*4+1]!=g) ||
							(byteArray[y*data.Stride+x*4]!=b) )
						{
							// Subtracts 30 from each color channel and stops at 0. For example,
							// 100 becomes 70 and 20 becomes 0, so a byte never wraps below zero.
							if(byteArray[y*data.Stride+x*4]<30)byteArray[y*data.Stride+x*4]=0;
							else byteArray[y*data.Stride+x*4]-=30;

							if(byteArray[y*data.Stride+x*4+1]<30)byteArray[y*data.Stride+x*4+1]=0;
							else byteArray[y*data.Stride+x*4+1]-=30;

							if(byteArray[y*data.Stride+x*4+2]<30)byteArray[y*data.Stride+x*4+2]=0;
							else byteArray[y*data.Stride+x*4+2]-=30;
						}
					}
				mem = Marshal.AllocHGlobal(byteArray.Length);
				Marshal.Copy(byteArray, 0, mem, byteArray.Length);
				_defaultPushedImage=new Bitmap(xSize,ySize,data.Stride,PixelFormat.Format32bppArgb,mem);


				// Build disable image
				Marshal.Copy(data.Scan0, byteArray, 0, byteArray.Length);
				for(int y=0; y<ySize; y++)
					for(int x=0; x<xSize; x++)
					{
						if((byteArray[y*data.Stride+x*4+3]!=a) ||
							(byteArray[y*data.Stride+x*4+2]!=r) ||
							(byteArray[y*data.Stride+x*4+1]!=g) ||
							(byteArray[y*data.Stride+x*4]!=b) )
						{
							// Sets B, G and R to one luma value, 0.299R + 0.587G + 0.114B,
							// truncated to a byte. For example, R=200, G=100, B=50 gives 59.8 +
							// 58.7 + 5.7 = 124.2, so all three channels become 124. The right-hand
							// side is computed before any channel is written. Alpha is kept.
							byteArray[y*data.Stride+x*4]=
								byteArray[y*data.Stride+x*4+1]=
								byteArray[y*data.Stride+x*4+2]=(byte)(0.299*byteArray[y*data.Stride+x*4+2]+0.587*byteArray[y*data.Stride+x*4+1]+0.114*byteArray[y*data.Stride+x*4]);
						}
					}
				mem = Marshal.AllocHGlobal(byteArray.Length);
				Marshal.Copy(byteArray, 0, mem, byteArray.Length);
				_defaultDisabledImage=new Bitmap(xSize,ySize,data.Stride,PixelFormat.Format32bppArgb,mem);
			}
		}


		/// <summary>
		/// Override.OnPaint
		/// </summary>
		/// <param name="pe"></param>
		protected override void OnPaint(PaintEventArgs pe)
		{
			// true applies the color key, so key-colored pixels show what lies behind the
			// transparent control.
			PaintCore(pe.Graphics,true);
			base.OnPaint (pe);
		}

		private void PaintCore(Graphics g,bool transparent)
		{			
			switch(_state)
			{
				case ButtonState.Disable:					
					// If UserImage is true and no user image is set for this state, _paintImage is
					// null and no image is drawn. The text can still be drawn.
					_paintImage = (_userImage?_disabledImage:_defaultDisabledImage);
					break;
				case ButtonState.MouseEnter:					
					_paintImage = (_userImage?_hoverImage:_defaultHoverImage);
					break;
				case ButtonState.MouseLeave:					
					_paintImage = _normalImage;
					break;					
				case ButtonState.MouseDown:			
					_paintImage = (_userImage?_pushedImage:_defaultPushedImage);
					break;
				default:					
					_paintImage = _normalImage;
					break;
			}
			if(_paintImage!=null)
			{
				ImageAttributes attr = new ImageAttributes();
				if(transparent)
				{
					// Setting the same color as both the low and high key makes only that exact
					// color transparent.
					attr.SetColorKey(this._colorKey,this._colorKey);
				}			
				switch(_imageDock)
				{
					case DockStyle.Bottom:
						// Every dock style except Fill draws the image at its own pixel size and
						// centers it on the free axis, using integer division. For example, Width
						// 100 and an image 60 wide give x = 20. An image larger than the control
						// gets a negative offset and is clipped.
						g.DrawImage(_paintImage,new Rectangle((Width-_paintImage.Width)/2,Height-_paintImage.Height,_paintImage.Width,_paintImage.Height),0,0,_paintImage.Width,_paintImage.Height,GraphicsUnit.Pixel,attr);
						break;
					case DockStyle.Fill:						
						// Fill stretches the whole image to the control's client size.
						g.DrawImage(_paintImage,new Rectangle(0,0,Width,Height),0,0,_paintImage.Width,_paintImage.Height,GraphicsUnit.Pixel,attr);
						break;
					case DockStyle.Left:
						g.DrawImage(_paintImage,new Rectangle(0,(Height-_paintImage.Height)/2,_paintImage.Width,_paintImage.Height),0,0,_paintImage.Width,_paintImage.Height,GraphicsUnit.Pixel,attr);
						break;
					case DockStyle.None:
						g.DrawImage(_paintImage,new Rectangle((Width-_paintImage.Width)/2,(Height-_paintImage.Height)/2,_paintImage.Width,_paintImage.Height),0,0,_paintImage.Width,_paintImage.Height,GraphicsUnit.Pixel,attr);
						break;
					case DockStyle.Right:
						g.DrawImage(_paintImage,new Rectangle(Width-_paintImage.Width,(Height-_paintImage.Height)/2,_paintImage.Width,_paintImage.Height),0,0,_paintImage.Width,_paintImage.Height,GraphicsUnit.Pixel,attr);
						break;
					case DockStyle.Top:
						g.DrawImage(_paintImage,new Rectangle((Width-_paintImage.Width)/2,0,_paintImage.Width,_paintImage.Height),0,0,_paintImage.Width,_paintImage.Height,GraphicsUnit.Pixel,attr);
						break;
				}
			}
			// if text visible is true and the text is not empty
			if(_textVisible && Text != null && Text.Length>0)
			{
				using(StringFormat format = new StringFormat())
				{
					RectangleF textRect;
					switch(_relation)
					{
						case TextImageRelation.ImageAboveText:
							format.Alignment = StringAlignment.Center;
							// The text is placed beside the image only when the dock style matches
							// the relation. Otherwise the text spans the whole control and is
							// aligned to the far or near edge. The text area is always sized from
							// _normalImage, even when another state's image is drawn.
							if(_imageDock==DockStyle.Top && _normalImage!=null)
							{
								textRect = new RectangleF(0,_normalImage.Height,Width,Height-_normalImage.Height);
								format.LineAlignment = StringAlignment.Near;
							}
							else
							{
								textRect = new RectangleF(0,0,Width,Height);
								format.LineAlignment = StringAlignment.Far;
							}
							break;
						case TextImageRelation.ImageBeforeText:
							format.LineAlignment = StringAlignment.Center;
							if(_imageDock==DockStyle.Left && _normalImage!=null)
							{
								// Example: with Width 120 and a normal image 32 wide, the text
								// gets x 32 to 120 and is left-aligned next to the image.
								textRect = new RectangleF(_normalImage.Width,0,Width-_normalImage.Width,Height);
								format.Alignment = StringAlignment.Near;
							}
							else
							{
								textRect = new RectangleF(0,0,Width,Height);
								format.Alignment = StringAlignment.Far;
							}
							break;
						case TextImageRelation.Overlay:
							format.Alignment = StringAlignment.Center;
							format.LineAlignment = StringAlignment.Center;							
							textRect = new RectangleF(0,0,Width,Height);
							break;
						case TextImageRelation.TextAboveImage:
							format.Alignment = StringAlignment.Center;
							if(_imageDock == DockStyle.Bottom && _normalImage!=null)
							{
								textRect = new RectangleF(0,0,Width,Height-_normalImage.Height);
								format.LineAlignment = StringAlignment.Far;
							}
							else
							{
								textRect = new RectangleF(0,0,Width,Height);
								format.LineAlignment = StringAlignment.Near;
							}
							break;
						case TextImageRelation.TextBeforeImage:
							format.LineAlignment = StringAlignment.Center;
							if(_imageDock == DockStyle.Right && _normalImage!=null)
							{
								textRect = new RectangleF(0,0,Width-_normalImage.Width,Height);
								format.Alignment = StringAlignment.Far;
							}
							else
							{
								textRect = new RectangleF(0,0,Width,Height);
								format.Alignment = StringAlignment.Near;
							}
							break;
						default:
							format.Alignment = StringAlignment.Center;
							format.LineAlignment = StringAlignment.Center;							
							textRect = new RectangleF(0,0,Width,Height);
							break;
					}
					// Text that does not fit is cut at a character boundary. LineLimit shows only
					// whole lines.
					format.Trimming = StringTrimming.Character;
					format.FormatFlags = StringFormatFlags.LineLimit;
					// Hover and pushed text use an underlined copy of Font when TextUnderline is
					// true. Pushed text is red, and hover text uses ForeColor.
					if(_state==ButtonState.MouseEnter || _state==ButtonState.MouseDown)
					{
						if(_textUnderline)
						{
							using(Font font = new Font(Font,Font.Style|FontStyle.Underline))
							{
								if(_state==ButtonState.MouseDown)
								{
									g.DrawString(Text,font,Brushes.Red,textRect,format);
								}
								else
								{
									using(SolidBrush brush = new SolidBrush(ForeColor))g.DrawString(Text,font,brush,textRect,format);
								}
							}
						}
						else
						{
							if(_state==ButtonState.MouseDown)
							{
								g.DrawString(Text,Font,Brushes.Red,textRect,format);
							}
							else
							{
								using(SolidBrush brush = new SolidBrush(ForeColor))g.DrawString(Text,Font,brush,textRect,format);
							}
						}
					}
					else
					{
						switch(_state)
						{
							case ButtonState.Disable:
								// Disabled text uses the system gray text color. The normal state
								// uses ForeColor.
								using(SolidBrush brush = new SolidBrush(SystemColors.GrayText))g.DrawString(Text,Font,brush,textRect,format);
								break;
							default:
								using(SolidBrush brush = new SolidBrush(ForeColor))g.DrawString(Text,Font,brush,textRect,format);
								break;

						}
					}
				}
			}
		}


		/// <summary>
		/// Override.OnMouseEnter
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseEnter(EventArgs e)
		{
			// The hand cursor and hover state are shown only while the control is enabled.
			if(_state==ButtonState.Disable)return;
			this.Cursor = Cursors.Hand;
			_state = ButtonState.MouseEnter;
			this.Invalidate();
			base.OnMouseEnter (e);
		}

		/// <summary>
		/// Override.OnMouseDown
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if(_state==ButtonState.Disable)return;
			// Pressing the button takes focus. OnMouseUp requires focus before it returns to the
			// hover state.
			Focus();
			_state = ButtonState.MouseDown;
			this.Invalidate();
			base.OnMouseDown (e);
		}

		/// <summary>
		/// Override.OnMouseUp
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if(_state==ButtonState.Disable)return;
			if(_state==ButtonState.MouseDown)
			{
				if(this.IsDisposed)return;
				// The click is raised only if the window under the cursor at release has this
				// control's handle. Releasing the button elsewhere cancels the click.
				if(ControlUtility.WindowFromPoint(Cursor.Position.X,Cursor.Position.Y)==this.Handle)
				{
					// Calling the base methods directly bypasses the empty overrides below. This
					// is the only place where Click and MouseClick are raised.
					base.OnClick(e);
					base.OnMouseClick(e);
					// A Click handler may dispose the control. Reading Handle after that would
					// throw, so the method stops here.
					if(this.IsDisposed)return;
					if(ControlUtility.WindowFromPoint(Cursor.Position.X,Cursor.Position.Y)==this.Handle && Focused)
					{
						// The state goes back to hover only if the cursor is still over the
						// control and it still has focus. Otherwise the state is left as it is.
						_state = ButtonState.MouseEnter;					
					}
				}
			}			
			Invalidate();
			base.OnMouseUp (e);
		}

		/// <summary>
		/// Override.OnMouseLive
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseLeave(EventArgs e)
		{
			if(_state==ButtonState.Disable)return;
			this.Cursor = Cursors.Default;
			_state = ButtonState.MouseLeave;
			this.Invalidate();
			base.OnMouseLeave (e);
		}

		/// <summary>
		/// Override.OnClick
		/// </summary>
		/// <param name="e"></param>
		protected override void OnClick(EventArgs e)
		{			
			
		}

		/// <summary>
		/// Override.OnMouseClick
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseClick(MouseEventArgs e)
		{

		}

		/// <summary>
		/// Override.OnEnabled
		/// </summary>
		/// <param name="e"></param>
		protected override void OnEnabledChanged(EventArgs e)
		{
			if(!Enabled)
			{
				// Disabling puts the control in the state that the mouse and focus handlers
				// ignore. Enabling always returns it to the normal state, wherever the pointer is.
				_state = ButtonState.Disable;
			}
			else
			{
				_state = ButtonState.MouseLeave;
			}
			Invalidate();
			base.OnEnabledChanged (e);
		}
		/// <summary>
		/// Override.OnLostFocus
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLostFocus(EventArgs e)
		{
			if(_state==ButtonState.Disable)return;
			// Losing focus drops a hover or pushed state back to normal.
			_state = ButtonState.MouseLeave;
			base.OnLostFocus (e);
		}


		/// <summary>
		/// Set the size of the control as normal image size
		/// </summary>
		public void SetPerfectSize()
		{
			// Does nothing without a normal image, because every size below is based on it.
			if(_normalImage==null)return;			
			int width=0,height=0;
			switch(_imageDock)
			{
				case DockStyle.Bottom:
					width = _normalImage.Width;
					if(_relation==TextImageRelation.TextAboveImage)
					{
						// Stacks the measured text height above the image height, plus 5 pixels.
						// For example, text 15 high and an image 32 high give a height of 52.
						Size size = TextRenderer.MeasureText(Text,Font);
						height = size.Height+_normalImage.Height+5;
					}
					else
					{
						height = _normalImage.Height;
					}

					break;
				case DockStyle.Fill:
					width = _normalImage.Width;
					height = _normalImage.Height;
					break;
				case DockStyle.Left:
					height = _normalImage.Height;
					if(_relation==TextImageRelation.ImageBeforeText)
					{
						Size size = TextRenderer.MeasureText(Text,Font);
						// Puts the measured text width beside the image width, plus 3 pixels. For
						// example, an image 32 wide and text 50 wide give a width of 85, with the
						// image height kept.
						width = size.Width+_normalImage.Width+3;
					}
					else
					{
						width = _normalImage.Width;
					}
					break;
				case DockStyle.None:					
					Size  size0 = TextRenderer.MeasureText(Text,Font);
					// With no docking, each side is the larger of the text size plus 5 and the
					// image size. For example, text 50x15 and a 32x32 image give 55x32.
					width = Math.Max(size0.Width+5,_normalImage.Width);
					Size  size1 = TextRenderer.MeasureText(Text,Font);
					height = Math.Max(size1.Height+5,_normalImage.Height);
					break;
				case DockStyle.Right:
					height = _normalImage.Height;
					if(_relation==TextImageRelation.ImageBeforeText)
					{
						Size size = TextRenderer.MeasureText(Text,Font);
						width = size.Width+_normalImage.Width+5;
					}
					else
					{
						width = _normalImage.Width;
					}	
					break;
				case DockStyle.Top:
					width = _normalImage.Width;
					if(_relation==TextImageRelation.TextAboveImage)
					{
						Size size = TextRenderer.MeasureText(Text,Font);
						height = size.Height+_normalImage.Height+5;
					}
					else
					{
						height = _normalImage.Height;
					}
					break;
				default:
					width = _normalImage.Width;
					height = _normalImage.Height;
					break;
			}
			// Setting Size resizes the control, and ResizeRedraw then causes a repaint.
			Size=new Size(width,height);
		}
	}
}
