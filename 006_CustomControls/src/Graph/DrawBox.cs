/*
 * Draws shapes, text and images in a scaled world coordinate space onto an off-screen bitmap that
 * serves as the control's background image. Each public draw call appends a command record to
 * _operates and also paints that shape at once onto _bitmap. A record is an ArrayList whose first
 * element is a DrawCommand and whose other elements are the call's arguments. When the range,
 * colors, font or size change, Draw clears the bitmap and replays the records in order, so the
 * picture can be rebuilt at any scale. World y grows upward, and RotateTransform records add an
 * angle that later shapes follow. Replay stays off until ResumeDraw is called, and _bitmap is only
 * created or replaced in OnResize.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;

namespace CustomControls.Graph
{
	/// <summary>
	/// A control to draw.
	/// </summary>
	public class DrawBox : Control
	{
		/// <summary>
		/// Tags each command record. The element layout after the tag differs per command and is
		/// set by the public method that builds it; Draw and Optimize read the same indices.
		/// </summary>
		private enum DrawCommand
		{
			DrawLine,
			DrawArc,
			DrawImage,
			DrawPie,
			DrawPolygon,
			DrawCuboid,
			DrawRectangle,
			DrawString,
			FillEllipse,
			FillPie,
			FillPolygon,
			FillRectangle,
			RotateTransform,
		}
		/// <summary>
		/// Recorded commands in call order. Order matters on replay: later shapes paint over
		/// earlier ones, and RotateTransform records change the angle for everything that follows.
		/// A line, for example, is stored as [DrawLine, color, pen width, x1, y1, x2, y2].
		/// </summary>
		private ArrayList _operates;
		/// <summary>
		/// The world range mapped onto the client area. It starts at 0..0, and then every Transform
		/// method returns 0 until a range is set.
		/// </summary>
		private float _minX;
		private float _maxX;
		private float _minY;
		private float _maxY;
		/// <summary>
		/// Off-screen image that every shape is painted into, also used as the background image. It
		/// must exist and match the client size, which OnResize ensures, before any draw method
		/// runs.
		/// </summary>
		private Bitmap _bitmap;
		/// <summary>
		/// Sum of all angles passed to RotateTransform, in degrees. Each live draw method rotates
		/// its own fresh Graphics by this total.
		/// </summary>
		private float _rotateAngle;
		/// <summary>
		/// False until ResumeDraw is first called, so Draw does no replay before then. Live draw
		/// calls paint regardless of this flag.
		/// </summary>
		private bool _canDraw;

		private Color _backColor2;
		private bool _multiBackColor;
		/// <summary>
		/// When true, shapes are anti-aliased and sizes keep fractions. When false, TransformWidth
		/// and TransformHeight return whole pixels of at least 1.
		/// </summary>
		protected bool _smooth = true;
		private bool _isDiposed = false;
		/// <summary>
		/// Constructor
		/// </summary>
		public DrawBox()
		{
			// The bitmap reaches the screen only as the background image, stretched by the layout
			// set below.
			SetStyle(ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor
				| ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			_operates = new ArrayList();
			Size = new Size(100,100);
			base.BackgroundImageLayout = ImageLayout.Stretch;
		}

		[Browsable(false)]
		public override Image BackgroundImage
		{
			get { return base.BackgroundImage; }
			// Any assigned image is ignored and the internal bitmap is put back, so the background
			// always shows what this control has drawn.
			set { base.BackgroundImage = _bitmap; }
		}
		[Browsable(false)]
		public override ImageLayout BackgroundImageLayout
		{
            get { return base.BackgroundImageLayout; }
            // Assignments are ignored, so the layout stays at the Stretch set in the constructor.
            set { }
		}
		public virtual float MinX
		{
			get { return _minX; }
			set 
			{
			    // Infinite and NaN values are ignored, so the range stays finite.
			    if(float.IsInfinity(value) || float.IsNaN(value) || float.IsNegativeInfinity(value) || float.IsPositiveInfinity(value))return;
				// A value is taken only if it stays strictly below MaxX, so the order of setting
				// matters. To move from 0..10 to 20..30, set MaxX to 30 first; setting MinX to 20
				// first is ignored, because 20 is not below 10.
				if(_minX != value && value < _maxX)
				{
					_minX = value;
					Draw();
				}
			}
		}
		public virtual float MaxX
		{
			get { return _maxX; }
			set 
			{
			    if(float.IsInfinity(value) || float.IsNaN(value) || float.IsNegativeInfinity(value) || float.IsPositiveInfinity(value))return;
				// Mirror of MinX: a value is accepted only if it is above the current MinX.
				if(_maxX != value && _minX < value)
				{
					_maxX = value;
					Draw();
				}
			}
		}
		public virtual float MinY
		{
			get { return _minY; }
			set 
			{
			    if(float.IsInfinity(value) || float.IsNaN(value) || float.IsNegativeInfinity(value) || float.IsPositiveInfinity(value))return;
				if(_minY != value && _maxY > value)
				{
					_minY = value;
					Draw();
				}
			}
		}
		public virtual float MaxY
		{
			get { return _maxY; }
			set 
			{
			    if(float.IsInfinity(value) || float.IsNaN(value) || float.IsNegativeInfinity(value) || float.IsPositiveInfinity(value))return;
				if(_maxY != value && _minY < value)
				{
					_maxY = value;
					Draw();
				}
			}
		}
		[Browsable(false)]
		public override string Text
		{
			get { return base.Text; }
			// Text assignments are ignored; this control draws only through its own methods.
			set { }
		}
		public Image Image
		{
			// Returns the live bitmap, not a copy. OnResize disposes it and replaces it on the
			// next resize.
			get { return _bitmap; }
		}
		public Color BackColor2
		{
			get{return _backColor2;}
			set
			{
				// Colors are compared by ARGB value, so a named color with the same ARGB as the
				// current one does not cause a redraw.
				if(_backColor2.ToArgb() != value.ToArgb())
				{
					_backColor2 = value;
					Draw();
				}
			}
		}
		/// <summary>
		/// Chooses between a solid BackColor background and a vertical gradient from BackColor to
		/// BackColor2 whenever Draw or Clear repaints.
		/// </summary>
		public bool MultiBackColor
		{
			get{return _multiBackColor;}
			set
			{
				if(_multiBackColor != value)
				{
					_multiBackColor = value;
					Draw();
				}
			}
		}
		/// <summary>
		/// Maps a world y to a bitmap row, flipping the axis so that larger y appears higher.
		/// Example: with range 0..10 and a 200-pixel client height, y = 2.5 gives 200 - 2.5/10*200
		/// = 150. An empty range or a zero-height bitmap returns 0 rather than dividing by zero.
		/// </summary>
		private float TransformY(float y)
		{
			if(_maxY == _minY)return 0;
			if(_bitmap.Height == 0)return 0;
			return _bitmap.Height - (y-_minY)/(_maxY-_minY)*ClientSize.Height;
		}
		/// <summary>
		/// Maps a world x linearly onto the client width. With range 0..10 over 100 pixels, x = 5
		/// lands at 50 and x = -1 at -10, off the left edge. Returns 0 for an empty range or a
		/// zero-width bitmap.
		/// </summary>
		private float TransformX(float x)
		{
			if(_maxX == _minX)return 0;
			if(_bitmap.Width == 0)return 0;
			return (x-_minX)/(_maxX-_minX)*ClientSize.Width;
		}
		/// <summary>
		/// Scales a world length to pixels without the offset used for positions, so only the span
		/// of the range matters. Example: width 2 over range 0..10 at 100 pixels gives 20.
		/// </summary>
		private float TransformWidth(float width)
		{
			if(_maxX == _minX)return 0;
			if(_bitmap.Width == 0)return 0;
			if(_smooth)return width/(_maxX-_minX)*ClientSize.Width;
			// Without smoothing, the scaled width is truncated to whole pixels, and a result of 0
			// becomes 1 so a thin shape still covers one pixel. Example: width 0.05 over range 10
			// at 100 px gives 0.5, truncated to 0, then 1.
			int result = (int)(width*ClientSize.Width/(_maxX-_minX));
			return (result==0)?1:result;
		}

		/// <summary>
		/// Same scaling as TransformWidth, but on the vertical range. No flip is applied because
		/// this is a length; callers subtract it from the transformed y to reach the top edge.
		/// </summary>
		private float TransformHeight(float height)
		{
			if(_maxY == _minY)return 0;
			if(_bitmap.Height == 0)return 0;
			if(_smooth)return height/(_maxY-_minY)*ClientSize.Height;
			int result = (int)(height*ClientSize.Height/(_maxY-_minY));
			return (result==0)?1:result;
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			// A zero-sized client area keeps the old bitmap, since a Bitmap cannot be created with
			// a zero dimension.
			if(ClientSize.Width>0 && ClientSize.Height>0)
			{
				if(_bitmap != null)
				{
					// The background reference is cleared before the old bitmap is disposed, so
					// the control never holds a disposed image.
					base.BackgroundImage = null;
					_bitmap.Dispose();
				}
				// The new bitmap starts blank. Its content comes back only through the replay
				// below, which runs only when replay is enabled and records exist.
				_bitmap = new Bitmap(ClientSize.Width, ClientSize.Height);
				base.BackgroundImage = _bitmap;
				Draw();	
			}
		}
		/// <summary>
		/// Rebuilds the whole picture. It clears to the background, then walks _operates in order,
		/// converting each record's world values with the current range and size and applying
		/// rotations as they are met. Invalidate at the end makes the control repaint from the
		/// refreshed bitmap.
		/// </summary>
		private void Draw()
		{
			if(_canDraw == false)return;
			if(_operates == null)return;
			// With no records, the bitmap is left as it is and is not cleared.
			if(_operates.Count == 0)return;
			using(Graphics g = Graphics.FromImage(_bitmap))
			{
				if(_smooth)g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
				g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
				// The gradient brush spans exactly the bitmap, while the filled rectangle reaches
				// one pixel past every edge so the border pixels are covered too.
				if(_multiBackColor)
				{
					using(System.Drawing.Drawing2D.LinearGradientBrush brush = new System.Drawing.Drawing2D.LinearGradientBrush(
							  new Rectangle(0,0,_bitmap.Width,_bitmap.Height), BackColor,BackColor2,
							  System.Drawing.Drawing2D.LinearGradientMode.Vertical))
					{
						g.FillRectangle(brush, new Rectangle(-1,-1,_bitmap.Width+2, _bitmap.Height+2));
					}
				}
				else
				{
					g.Clear(BackColor);
				}
				// Running rotation for this replay. It starts at 0 because g is new, and it grows
				// as RotateTransform records are met, in step with the rotation applied to g.
				float angle = (float)0.0;
				foreach(ArrayList operate in _operates)
				{
					switch((DrawCommand)operate[0])
					{
						// Lines and polygons use only the range transform; their points turn with
						// g's own rotation, unlike the anchored shapes below.
						case DrawCommand.DrawLine:
							float x1 = TransformX((float)operate[3]);
							float y1 = TransformY((float)operate[4]);
							float x2 = TransformX((float)operate[5]);
							float y2 = TransformY((float)operate[6]);
							using(Pen pen = new Pen((Color)operate[1], (float)operate[2]))
							{
								g.DrawLine(pen, x1, y1, x2, y2);
							}
							break;
						case DrawCommand.DrawArc:
							x1 = TransformX((float)operate[3]);
							y1 = TransformY((float)operate[4]);
							float width = TransformWidth((float)operate[5]);
							float height = TransformHeight((float)operate[6]);
							// Counter-rotates the anchor so that, for angles whose cosine is not
							// negative, it lands back at its unrotated spot after g's rotation. At
							// 0 degrees rx1 = x1 and ry1 = y1; at 90 degrees rx1 = y1 and ry1 =
							// -x1, which g turns back to (x1, y1).
							float rx1 = (float)(y1 * Math.Sin(angle/180*Math.PI) + x1 * Math.Abs(Math.Cos(angle/180*Math.PI)));
							float ry1 = (float)(y1 * Math.Abs(Math.Cos(angle/180*Math.PI)) - x1 * Math.Sin(angle/180*Math.PI));
							using(Pen pen = new Pen((Color)operate[1], (float)operate[2]))
							{
								// The anchor is the world bottom-left corner, so the bounding box
								// starts height pixels above it. The start angle is shifted by 180
								// degrees, so a start of 0 begins at the left side of the ellipse,
								// which GDI+ calls 180.
								g.DrawArc(pen, rx1, ry1-height, width, height, (float)operate[7]+180, (float)operate[8]);
							}
							break;
						// destRect is in world units and srcRect in image pixels. Each transformed
						// value is truncated to int separately, and the top edge is the
						// transformed y minus the transformed height.
						case DrawCommand.DrawImage:
							Image image = (Image)operate[1];
							Rectangle destRect = (Rectangle)operate[2];
							Rectangle srcRect = (Rectangle)operate[3];
							ImageAttributes imageAttrs = (ImageAttributes)operate[4];
							g.DrawImage(image, new Rectangle((int)TransformX(destRect.X), (int)TransformY(destRect.Y) - (int)TransformHeight(destRect.Height), 
								(int)TransformWidth(destRect.Width), (int)TransformHeight(destRect.Height)), 
								srcRect.X, srcRect.Y, srcRect.Width, srcRect.Height, GraphicsUnit.Pixel, imageAttrs);
							break;
						case DrawCommand.DrawPie:
							x1 = TransformX((float)operate[3]);
							y1 = TransformY((float)operate[4]);
							width = TransformWidth((float)operate[5]);
							height = TransformHeight((float)operate[6]);
							rx1 = (float)(y1 * Math.Sin(angle/180*Math.PI) + x1 * Math.Abs(Math.Cos(angle/180*Math.PI)));
							ry1 = (float)(y1 * Math.Abs(Math.Cos(angle/180*Math.PI)) - x1 * Math.Sin(angle/180*Math.PI));
							using(Pen pen = new Pen((Color)operate[1], (float)operate[2]))
							{
								g.DrawPie(pen, rx1, ry1-height, width, height, 
									(float)operate[7]+180, (float)operate[8]);
							}
							break;
						case DrawCommand.DrawPolygon:
							// The points are transformed into a new array, so the recorded world
							// points are not modified.
							PointF[] points = (PointF[])operate[3];
							PointF[] points1 = new PointF[points.Length];
							for(int i=0; i<points.Length; i++)
							{
								points1[i] = new PointF(TransformX(points[i].X), TransformY(points[i].Y));
							}
							using(Pen pen = new Pen((Color)operate[1], (float)operate[2]))
							{
								g.DrawPolygon(pen, points1);
							}
							break;
						// Cuboid records keep the border color at 1, the fill color at 2 and the
						// border width at 3, so their geometry indices are one higher than for
						// other shapes.
						case DrawCommand.DrawCuboid:
							x1 = TransformX((float)operate[4]);
							y1 = TransformY((float)operate[5]);
							// The depth is drawn at 45 degrees. Dividing by the square root of 2
							// splits it into equal world parts, each then scaled on its own axis.
							// Example: length 10 on range 0..100 over 200 pixels gives about 14.1
							// pixels each way.
							float length = TransformWidth((float)operate[6]/(float)Math.Sqrt(2));
							float hlength = TransformHeight((float)operate[6]/(float)Math.Sqrt(2));
							width = TransformWidth((float)operate[7]);
							height = TransformHeight((float)operate[8]);
							rx1 = (float)(y1 * Math.Sin(angle/180*Math.PI) + x1 * Math.Abs(Math.Cos(angle/180*Math.PI)));
							ry1 = (float)(y1 * Math.Abs(Math.Cos(angle/180*Math.PI)) - x1 * Math.Sin(angle/180*Math.PI));	
							//calcute other vertax around a vertax
							points = new PointF[6];
							// The six points trace the outline in screen terms: front top-left,
							// front bottom-left, front bottom-right, then back bottom-right, back
							// top-right and back top-left. Each back point is shifted right by
							// length and up by hlength.
							points[0] = new PointF(rx1,ry1-height);//left bottom vertax
							points[1] = new PointF(rx1, ry1);
							points[2] = new PointF(rx1+width , ry1);
							points[3] = new PointF(rx1+width+length, ry1-hlength);
							points[4] = new PointF(rx1+width+length ,ry1-hlength-height);
							points[5] = new PointF(rx1+length , ry1-hlength-height);
							// p is the top-right corner of the front face, where the three inner
							// edges meet.
							PointF p = new PointF(rx1+width, ry1-height);//center vertax
							// The whole outline is first filled with a darkened fill color. The
							// front face is then painted over it in the plain fill color, which
							// leaves the top and side faces darker.
							using(Brush brush = new SolidBrush((Color)operate[2]))
							{
								using(Brush brush1 = new SolidBrush(ControlPaint.Dark((Color)operate[2])))
								{
									g.FillPolygon(brush1, points);
									g.FillRectangle(brush, rx1, ry1-height, width, height);
								}
							}
							// Draws the outline, then three edges from the front top-right corner:
							// to the front top-left, to the back top-right and to the front
							// bottom-right.
							using(Pen pen = new Pen((Color)operate[1], (float)operate[3]))
							{
								g.DrawPolygon(pen, points);
								g.DrawLine(pen, points[0],p);
								g.DrawLine(pen, p, points[4]);
								g.DrawLine(pen, p, points[2]);
							}
							break;
						case DrawCommand.DrawRectangle:
							x1 = TransformX((float)operate[3]);
							y1 = TransformY((float)operate[4]);
							width = TransformWidth((float)operate[5]);
							height = TransformHeight((float)operate[6]);
							rx1 = (float)(y1 * Math.Sin(angle/180*Math.PI) + x1 * Math.Abs(Math.Cos(angle/180*Math.PI)));
							ry1 = (float)(y1 * Math.Abs(Math.Cos(angle/180*Math.PI)) - x1 * Math.Sin(angle/180*Math.PI));
							using(Pen pen = new Pen((Color)operate[1], (float)operate[2]))
							{
								g.DrawRectangle(pen, rx1, ry1-height, width, height);
							}
							break;
						case DrawCommand.DrawString:
							x1 = TransformX((float)operate[4]);
							y1 = TransformY((float)operate[5]);
							width = TransformWidth((float)operate[6]);
							height = TransformHeight((float)operate[7]);
							// Boxes thinner than a tenth of a pixel are skipped before any font
							// measuring.
							if(width < 0.1 || height < 0.1)break;
							rx1 = (float)(y1 * Math.Sin(angle/180*Math.PI) + x1 * Math.Abs(Math.Cos(angle/180*Math.PI)));
							ry1 = (float)(y1 * Math.Abs(Math.Cos(angle/180*Math.PI)) - x1 * Math.Sin(angle/180*Math.PI));
							Font font = (Font)operate[2];
							string s = (string)operate[1];
							if(s == null)break;
							if(s.Length == 0)break;
							// Element 8 is the vertical flag. Vertical text runs along the box
							// height, so the measured width is compared with the box height and
							// the measured height with the box width.
							if((bool)operate[8])
							{
								SizeF size = g.MeasureString(s, font);
								// Fits the font in two steps. It grows by one point while the text
								// is smaller than the box in either direction, stopping once it
								// overshoots, then shrinks by one point until the text fits or the
								// size reaches 1. Example: text measuring 40x15 at 10 points in a
								// 100x20 box grows; if 14 points first measures taller than 20,
								// growth stops there and shrinking steps back to 13.
								while(size.Width < height || size.Height < width)
								{
									font = new Font(font.Name, font.Size+1, font.Style, font.Unit, 
										font.GdiCharSet, font.GdiVerticalFont);
									size = g.MeasureString(s, font);
									if(size.Width > height || size.Height > width)break;
								}
								// During replay, reaching 1 point only ends the loop, so the text
								// is still drawn, trimmed with an ellipsis if it overflows.
								while(size.Width > height || size.Height > width)
								{
									if(font.Size <= 1)break;
									font = new Font(font.Name, font.Size-1, font.Style, font.Unit,
										font.GdiCharSet, font.GdiVerticalFont);
									size = g.MeasureString(s, font);
								}
							}
							else
							{
								SizeF size = g.MeasureString(s, font);
								while(size.Width < width || size.Height < height)
								{
									font = new Font(font.Name, font.Size+1, font.Style, font.Unit, 
										font.GdiCharSet, font.GdiVerticalFont);
									size = g.MeasureString(s, font);
									if(size.Width > width || size.Height > height)break;
								}
								while(size.Width > width || size.Height > height)
								{
									if(font.Size <= 1)break;
									font = new Font(font.Name, font.Size-1, font.Style, font.Unit,
										font.GdiCharSet, font.GdiVerticalFont);
									size = g.MeasureString(s, font);
								}
							}
							using(Brush brush = new SolidBrush((Color)operate[3]))
							{
								using(StringFormat format = new StringFormat(StringFormatFlags.LineLimit))
								{
									format.Alignment = StringAlignment.Center;
									format.LineAlignment = StringAlignment.Center;
									format.Trimming = StringTrimming.EllipsisCharacter;
									// DirectionVertical is added only when the vertical flag is
									// set; centering and ellipsis trimming apply either way.
									if((bool)operate[8])
										format.FormatFlags |= StringFormatFlags.DirectionVertical;
									g.DrawString(s, font, brush, new RectangleF(rx1, ry1-height, width, height),
										format);
								}
							}
							break;
						// Rotates g for every later record and keeps angle in step for the anchor
						// counter-rotation.
						case DrawCommand.RotateTransform:
							g.RotateTransform((float)operate[1]);
							angle += (float)operate[1];
							break;
						// Fill records have no pen width, so their coordinates start at element 2.
						case DrawCommand.FillEllipse:
							x1 = TransformX((float)operate[2]);
							y1 = TransformY((float)operate[3]);
							width = TransformWidth((float)operate[4]);
							height = TransformHeight((float)operate[5]);
							rx1 = (float)(y1 * Math.Sin(angle/180*Math.PI) + x1 * Math.Abs(Math.Cos(angle/180*Math.PI)));
							ry1 = (float)(y1 * Math.Abs(Math.Cos(angle/180*Math.PI)) - x1 * Math.Sin(angle/180*Math.PI));
							using(Brush brush = new SolidBrush((Color)operate[1]))
							{
								g.FillEllipse(brush, rx1, ry1-height, width, height);
							}
							break;
						case DrawCommand.FillPie:
							x1 = TransformX((float)operate[2]);
							y1 = TransformY((float)operate[3]);
							width = TransformWidth((float)operate[4]);
							height = TransformHeight((float)operate[5]);
							rx1 = (float)(y1 * Math.Sin(angle/180*Math.PI) + x1 * Math.Abs(Math.Cos(angle/180*Math.PI)));
							ry1 = (float)(y1 * Math.Abs(Math.Cos(angle/180*Math.PI)) - x1 * Math.Sin(angle/180*Math.PI));
							using(Brush brush = new SolidBrush((Color)operate[1]))
							{
								g.FillPie(brush, rx1, ry1-height, width, height, 
									(float)operate[6]+180, (float)operate[7]);
							}
							break;
						case DrawCommand.FillPolygon:
							points = (PointF[])operate[2];
							points1 = new PointF[points.Length];
							for(int i=0; i<points.Length; i++)
							{
								points1[i] = new PointF(TransformX(points[i].X), TransformY(points[i].Y));
							}
							using(Brush brush = new SolidBrush((Color)operate[1]))
							{
								g.FillPolygon(brush, points1);
							}
							break;
						case DrawCommand.FillRectangle:
							x1 = TransformX((float)operate[2]);
							y1 = TransformY((float)operate[3]);
							width = TransformWidth((float)operate[4]);
							height = TransformHeight((float)operate[5]);
							rx1 = (float)(y1 * Math.Sin(angle/180*Math.PI) + x1 * Math.Abs(Math.Cos(angle/180*Math.PI)));
							ry1 = (float)(y1 * Math.Abs(Math.Cos(angle/180*Math.PI)) - x1 * Math.Sin(angle/180*Math.PI));
							using(Brush brush = new SolidBrush((Color)operate[1]))
							{
								g.FillRectangle(brush, rx1, ry1-height, width, height);
							}
							break;
					}
				}
			}
			Invalidate();
		}
		/// <summary>
		/// Font and color changes trigger a full replay with the current background colors.
		/// </summary>
		protected override void OnFontChanged(EventArgs e)
		{
			Draw();
			base.OnFontChanged (e);
		}
		protected override void OnForeColorChanged(EventArgs e)
		{
			Draw();
			base.OnForeColorChanged (e);
		}
		protected override void OnBackColorChanged(EventArgs e)
		{
			Draw();	
			base.OnBackColorChanged (e);
		}
		#region public method
		/// <summary>
		/// Dispose drawing before draw a large number of graphics
		/// </summary>
		public virtual void SuspendDraw()
		{
			// Stops only the replay in Draw. Draw methods called in the meantime still paint at
			// once and are still recorded.
			_canDraw = false;
		}
		/// <summary>
		/// Redraw after a large number of graphics
		/// </summary>
		public virtual void ResumeDraw()
		{
			// Enables replay and rebuilds the picture from every recorded command, including those
			// added while suspended.
			_canDraw = true;
			Draw();
		}
		/// <summary>
		/// optimize drawing commands for better performance
		/// </summary>
		public void Optimize()
		{
			// Removes records whose output a later record repaints, which shortens replays. Only
			// _operates changes; the bitmap is untouched.
			if(_operates == null)return;
			if(_operates.Count == 0)return;
			ArrayList operate, operate1;
			bool performed = false;
			// The lock is taken on the list itself, so other code that locks _operates waits while
			// records are removed.
			lock(_operates)
			{
				// For each record i, later records j are scanned. When a j covers i, i is removed,
				// i is decremented and the inner loop breaks, so the outer increment returns to
				// the same index, which now holds the next record. Example: removing record 0 sets
				// i to -1, and the next outer step checks index 0 again.
				for(int i=0; i<_operates.Count; i++)
				{
					operate = (ArrayList)_operates[i];
					for(int j=i+1; j<_operates.Count; j++)
					{
						operate1 = (ArrayList)_operates[j];
						// Only records with the same command and the same element count are
						// compared.
						if(operate.Count == operate1.Count && (DrawCommand)operate[0] == (DrawCommand)operate1[0])switch((DrawCommand)operate[0])
						{
							case DrawCommand.DrawLine:
								// A line is dropped when a later line has the same endpoints and
								// an equal or wider pen; colors are not compared.
								if((float)operate[2] <= (float)operate1[2] && 
									(float)operate[3] == (float)operate1[3] && 
									(float)operate[4] == (float)operate1[4] &&
									(float)operate[5] == (float)operate1[5] &&
									(float)operate[6] == (float)operate1[6])
								{
									_operates.RemoveAt(i);
									i--;
									performed = true;
								}
								break;
							case DrawCommand.DrawArc:
								// Arcs and pies follow the line rule, and their start and sweep
								// angles must match as well.
								if((float)operate[2] <= (float)operate1[2] && 
									(float)operate[3] == (float)operate1[3] && 
									(float)operate[4] == (float)operate1[4] &&
									(float)operate[5] == (float)operate1[5] &&
									(float)operate[6] == (float)operate1[6] &&
									(float)operate[7] == (float)operate1[7] &&
									(float)operate[8] == (float)operate1[8])
								{
									_operates.RemoveAt(i);
									i--;
									performed = true;
								}
								break;
							case DrawCommand.DrawPie:
								if((float)operate[2] <= (float)operate1[2] && 
									(float)operate[3] == (float)operate1[3] && 
									(float)operate[4] == (float)operate1[4] &&
									(float)operate[5] == (float)operate1[5] &&
									(float)operate[6] == (float)operate1[6] &&
									(float)operate[7] == (float)operate1[7] &&
									(float)operate[8] == (float)operate1[8])
								{
									_operates.RemoveAt(i);
									i--;
									performed = true;
								}
								break;
							case DrawCommand.DrawPolygon:
								// Polygons need an equal or wider pen on the later one and the
								// same points in the same order.
								if((float)operate[2] <= (float)operate1[2])
								{
									PointF[] points = (PointF[])operate[3];
									PointF[] points1 = (PointF[])operate1[3];
									if(points.Length == points1.Length)
									{
										int k;
										for(k=0; k<points.Length; k++)
										{
											if(points[k].X != points1[k].X || points[k].Y != points1[k].Y)break;
										}
										if(k == points.Length)
										{
											_operates.RemoveAt(i);
											i--;
											performed = true;
										}
									}
								}
								break;
							case DrawCommand.DrawCuboid:
								// Cuboid indices are shifted by one, so the border width is
								// compared at 3 and the geometry from 4 on; colors are not
								// compared.
								if((float)operate[3] <= (float)operate1[3] && 
									(float)operate[4] == (float)operate1[4] && 
									(float)operate[5] == (float)operate1[5] &&
									(float)operate[6] == (float)operate1[6] &&
									(float)operate[7] == (float)operate1[7] &&
									(float)operate[8] == (float)operate1[8])
								{
									_operates.RemoveAt(i);
									i--;
									performed = true;
								}
								break;
							case DrawCommand.DrawRectangle:
								if((float)operate[2] <= (float)operate1[2] && 
									(float)operate[3] == (float)operate1[3] && 
									(float)operate[4] == (float)operate1[4] &&
									(float)operate[5] == (float)operate1[5] &&
									(float)operate[6] == (float)operate1[6])
								{
									_operates.RemoveAt(i);
									i--;
									performed = true;
								}
								break;
							case DrawCommand.DrawString:
								// Strings match on font name, text and box; color, font size and
								// the vertical flag are not compared.
								if(((Font)operate[2]).Name == ((Font)operate1[2]).Name && (string)operate[1] == (string)operate1[1] &&
									(float)operate[4] == (float)operate1[4] && 
									(float)operate[5] == (float)operate1[5] &&
									(float)operate[6] == (float)operate1[6] &&
									(float)operate[7] == (float)operate1[7])
								{
									_operates.RemoveAt(i);
									i--;
									performed = true;
								}
								break;
							case DrawCommand.FillEllipse:
								// A filled ellipse is dropped when its bounding box lies within
								// the later one's bounding box, whatever the colors.
								if((float)operate[2] >= (float)operate1[2] &&
									(float)operate[3] >= (float)operate1[3] && 
									(float)operate[2]+(float)operate[4] <= (float)operate1[2]+(float)operate1[4] && 
									(float)operate[3]+(float)operate[5] <= (float)operate1[3]+(float)operate1[5])
								{
									_operates.RemoveAt(i);
									i--;
									performed = true;
								}
								break;
							case DrawCommand.FillPie:
								// A filled pie needs the same start angle, an equal or smaller
								// sweep, and a bounding box within the later one's.
								if((float)operate[6] ==(float) operate1[6] && 
									(float)operate[7] <=(float)operate1[7] && 
									(float)operate[2] >= (float)operate1[2] &&
									(float)operate[3] >=(float)operate1[3] && 
									(float)operate[2]+(float)operate[4] <= (float)operate1[2]+(float)operate1[4] && 
									(float)operate[3]+(float)operate[5] <= (float)operate1[3]+(float)operate1[5])
								{
									_operates.RemoveAt(i);
									i--;
									performed = true;
								}
								break;
							case DrawCommand.FillPolygon:
								// Filled polygons match on identical point lists alone.
								PointF[] points2 = (PointF[])operate[2];
								PointF[] points3 = (PointF[])operate1[2];
								if(points2.Length == points3.Length)
								{
									int k;
									for(k=0; k<points2.Length; k++)
									{
										if(points2[k].X != points3[k].X || points2[k].Y != points3[k].Y)break;
									}
									if(k == points2.Length)
									{
										_operates.RemoveAt(i);
										i--;
										performed = true;
									}
								}
								break;
							case DrawCommand.FillRectangle:
								// Rectangles are tested two ways. The first test asks whether i
								// encloses the very next record and has the same color. Example:
								// red (0,0,10,10) followed directly by red (2,2,3,3) removes the
								// second.
								if(j == i+1 && (Color)operate[1] == (Color)operate1[1] &&
									(float)operate[2] <=(float) operate1[2] && 
									(float)operate[3] <=(float) operate1[3] && 
									(float)operate[2]+(float)operate[4] >= (float)operate1[2]+(float)operate1[4] && 
									(float)operate[3]+(float)operate[5] >= (float)operate1[3]+(float)operate1[5])
								{
									// Here the earlier rectangle encloses the later one, drawn
									// right after it in the same colour, so the later one adds
									// nothing and is removed; j is stepped back so the element that
									// shifted into j is still checked. performed stays false
									// because i is unchanged.
									_operates.RemoveAt(j);
									j--;
								}
								else
								if(
									(float)operate[2] >=(float) operate1[2] && 
									(float)operate[3] >=(float) operate1[3] && 
									(float)operate[2]+(float)operate[4] <= (float)operate1[2]+(float)operate1[4] && 
									(float)operate[3]+(float)operate[5] <= (float)operate1[3]+(float)operate1[5])
								{
									// Otherwise, when the earlier rectangle lies within the later
									// one, the earlier one is removed whatever its color.
									_operates.RemoveAt(i);
									i--;
									performed = true;
								}
								break;
							// Rotations are never merged or removed.
							case DrawCommand.RotateTransform:
								break;
						}	
						// After i is removed, scanning j stops, because operate no longer sits at
						// index i.
						if(performed)
						{
							performed = false;
							break;
						}
					}
				}
			}
		}
		/// <summary>
		/// Records the line and paints it at once with the accumulated rotation applied to a fresh
		/// Graphics. The endpoints are not counter-rotated, so they turn with the drawing.
		/// </summary>
		public void DrawLine(Color color, float width, float x1, float y1, float x2, float y2)
		{
			ArrayList operate = new ArrayList();
			operate.Add(DrawCommand.DrawLine);
			operate.Add(color);
			operate.Add(width);
			operate.Add(x1);
			operate.Add(y1);
			operate.Add(x2);
			operate.Add(y2);
			_operates.Add(operate);
			using(Graphics g = Graphics.FromImage(_bitmap))
			{
				g.RotateTransform(_rotateAngle);
				using(Pen pen = new Pen(color, width))
				{
					if(_smooth)g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
					g.DrawLine(pen, TransformX(x1), TransformY(y1), TransformX(x2), TransformY(y2));
					Invalidate();
				}
			}
		}
		public void DrawString(string s, Font font, Color color, float x, float y, float width, float height)
		{
			// Draws horizontal text.
			DrawString(s, font, color, x, y, width, height, false);
		}
		public void DrawString(string s, Font font, Color color, float x, float y, float width, float height, bool vertical)
		{
			// Text records are [DrawString, text, font, color, x, y, width, height, vertical].
			ArrayList operate = new ArrayList();
			operate.Add(DrawCommand.DrawString);
			operate.Add(s);
			operate.Add(font);
			operate.Add(color);
			operate.Add(x);
			operate.Add(y);
			operate.Add(width);
			operate.Add(height);
			operate.Add(vertical);
			_operates.Add(operate);
			using(Graphics g = Graphics.FromImage(_bitmap))
			{
				g.RotateTransform(_rotateAngle);
				width = TransformWidth(width);
				height = TransformHeight(height);
				// Both parts of the anchor are worked out from the caller's x and y.
				float rx = (float)(TransformY(y) * Math.Sin(_rotateAngle/180*Math.PI) + TransformX(x) * Math.Abs(Math.Cos(_rotateAngle/180*Math.PI)));
				y = (float)(TransformY(y) * Math.Abs(Math.Cos(_rotateAngle/180*Math.PI)) - TransformX(x) * Math.Sin(_rotateAngle/180*Math.PI));
				x = rx;
				// A null or empty string is still recorded but paints nothing.
				if(s == null)return;
				if(s.Length == 0)return;
				if(vertical)
				{
					SizeF size = g.MeasureString(s, font);
					while(size.Width < height || size.Height < width)
					{
						font = new Font(font.Name, font.Size+1, font.Style, font.Unit, 
							font.GdiCharSet, font.GdiVerticalFont);
						size = g.MeasureString(s, font);
						if(size.Width > height || size.Height > width)break;
					}
					while(size.Width > height || size.Height > width)
					{
						// Unlike the replay in Draw, the live call paints nothing if shrinking
						// reaches 1 point while the text still overflows; the record stays in the
						// list.
						if(font.Size <= 1)return;
						font = new Font(font.Name, font.Size-1, font.Style, font.Unit,
							font.GdiCharSet, font.GdiVerticalFont);
						size = g.MeasureString(s, font);
					}
				}
				else
				{
					SizeF size = g.MeasureString(s, font);
					while(size.Width < width || size.Height < height)
					{
						font = new Font(font.Name, font.Size+1, font.Style, font.Unit, 
							font.GdiCharSet, font.GdiVerticalFont);
						size = g.MeasureString(s, font);
						if(size.Width > width || size.Height > height)break;
					}
					while(size.Width > width || size.Height > height)
					{
						if(font.Size <= 1)return;
						font = new Font(font.Name, font.Size-1, font.Style, font.Unit,
							font.GdiCharSet, font.GdiVerticalFont);
						size = g.MeasureString(s, font);
					}
				}
				g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
				using(Brush brush = new SolidBrush(color))
				{
					using(StringFormat format = new StringFormat(StringFormatFlags.LineLimit))
					{
						format.Alignment = StringAlignment.Center;
						format.LineAlignment = StringAlignment.Center;
						format.Trimming = StringTrimming.EllipsisCharacter;
						if(vertical)
							format.FormatFlags |= StringFormatFlags.DirectionVertical;
						g.DrawString(s, font, brush, new RectangleF(x, y-height, width, height),
							format);
					}
				}
				Invalidate();
			}
		}
		/// <summary>
		/// Arc records are [DrawArc, color, pen width, x, y, width, height, start, sweep], where x
		/// and y are the world bottom-left corner of the bounding box.
		/// </summary>
		public void DrawArc(Color color, float pwidth, float x, float y,
			float width, float height, float startAngle,
			float sweepAngle)
		{
			ArrayList operate = new ArrayList();
			operate.Add(DrawCommand.DrawArc);
			operate.Add(color);
			operate.Add(pwidth);
			operate.Add(x);
			operate.Add(y);
			operate.Add(width);
			operate.Add(height);
			operate.Add(startAngle);
			operate.Add(sweepAngle);
			_operates.Add(operate);
			using(Graphics g = Graphics.FromImage(_bitmap))
			{
				g.RotateTransform(_rotateAngle);
				width = TransformWidth(width);
				height = TransformHeight(height);
				float rx = (float)(TransformY(y) * Math.Sin(_rotateAngle/180*Math.PI) + TransformX(x) * Math.Abs(Math.Cos(_rotateAngle/180*Math.PI)));
				y = (float)(TransformY(y) * Math.Abs(Math.Cos(_rotateAngle/180*Math.PI)) - TransformX(x) * Math.Sin(_rotateAngle/180*Math.PI));
				x = rx;
				using(Pen pen = new Pen(color, pwidth))
				{
					if(_smooth)g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
					// Uses the same 180-degree start offset as the replay, so live and replayed
					// arcs match.
					g.DrawArc(pen, x, y - height, width, height, 
						startAngle+180, sweepAngle);
					Invalidate();
				}
			}
		}
		/// <summary>
		/// The record keeps the Image and ImageAttributes references, so both must stay undisposed
		/// for later replays.
		/// </summary>
		public void DrawImage(Image image, Rectangle destRect, Rectangle srcRect, ImageAttributes imageAttrs)
		{
			ArrayList operate = new ArrayList();
			operate.Add(DrawCommand.DrawImage);
			operate.Add(image);
			operate.Add(destRect);
			operate.Add(srcRect);
			operate.Add(imageAttrs);
			_operates.Add(operate);
			using(Graphics g = Graphics.FromImage(_bitmap))
			{
				g.RotateTransform(_rotateAngle);
				if(_smooth)g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
				g.DrawImage(image, new Rectangle((int)TransformX(destRect.X), (int)TransformY(destRect.Y)-(int)TransformHeight(destRect.Height), 
					(int)TransformWidth(destRect.Width), (int)TransformHeight(destRect.Height)), 
					srcRect.X, srcRect.Y, srcRect.Width, srcRect.Height, GraphicsUnit.Pixel, imageAttrs);
				Invalidate();
			}
		}
		/// <summary>
		/// Draws a pie outline with the same record layout and angle handling as DrawArc.
		/// </summary>
		public void DrawPie(Color color, float pwidth, float x, float y,
			float width, float height, float startAngle,
			float sweepAngle)
		{
			ArrayList operate = new ArrayList();
			operate.Add(DrawCommand.DrawPie);
			operate.Add(color);
			operate.Add(pwidth);
			operate.Add(x);
			operate.Add(y);
			operate.Add(width);
			operate.Add(height);
			operate.Add(startAngle);
			operate.Add(sweepAngle);
			_operates.Add(operate);
			using(Graphics g = Graphics.FromImage(_bitmap))
			{
				g.RotateTransform(_rotateAngle);
				x = TransformX(x);
				y = TransformY(y);
				width = TransformWidth(width);
				height = TransformHeight(height);
				float rx = (float)(y * Math.Sin(_rotateAngle/180*Math.PI) + x * Math.Abs(Math.Cos(_rotateAngle/180*Math.PI)));
				y = (float)(y * Math.Abs(Math.Cos(_rotateAngle/180*Math.PI)) - x * Math.Sin(_rotateAngle/180*Math.PI));
				x = rx;
				using(Pen pen = new Pen(color, pwidth))
				{
					if(_smooth)g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
					g.DrawPie(pen, x, y - height, width, height, 
						startAngle+180, sweepAngle);
					Invalidate();
				}
			}
		}
		/// <summary>
		/// The record holds the caller's array itself, so changing that array later changes what a
		/// replay draws.
		/// </summary>
		public void DrawPolygon(Color color, float pwidth, PointF[] points)
		{
			ArrayList operate = new ArrayList();
			operate.Add(DrawCommand.DrawPolygon);
			operate.Add(color);
			operate.Add(pwidth);
			operate.Add(points);
			_operates.Add(operate);
			using(Graphics g = Graphics.FromImage(_bitmap))
			{
				g.RotateTransform(_rotateAngle);
				if(_smooth)g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
				PointF[] newPoints = new PointF[points.Length];
				for(int i=0; i<points.Length; i++)
				{
					newPoints[i] = new PointF(TransformX(points[i].X), TransformY(points[i].Y));
				}
				using(Pen pen = new Pen(color, pwidth))
				{
					g.DrawPolygon(pen, newPoints);
					Invalidate();
				}
			}
		}
		/// <summary>
		/// Draws a rectangle outline anchored at its world bottom-left corner; the record is
		/// [DrawRectangle, color, pen width, x, y, width, height].
		/// </summary>
		public void DrawRectangle(Color color, float pwidth, float x, float y,
			float width, float height)
		{
			ArrayList operate = new ArrayList();
			operate.Add(DrawCommand.DrawRectangle);
			operate.Add(color);
			operate.Add(pwidth);
			operate.Add(x);
			operate.Add(y);
			operate.Add(width);
			operate.Add(height);
			_operates.Add(operate);
			using(Graphics g = Graphics.FromImage(_bitmap))
			{
				g.RotateTransform(_rotateAngle);
				if(_smooth)g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
				x = TransformX(x);
				y = TransformY(y);
				width = TransformWidth(width);
				height = TransformHeight(height);
				float rx = (float)(y * Math.Sin(_rotateAngle/180*Math.PI) + x * Math.Abs(Math.Cos(_rotateAngle/180*Math.PI)));
				y = (float)(y * Math.Abs(Math.Cos(_rotateAngle/180*Math.PI)) - x * Math.Sin(_rotateAngle/180*Math.PI));
				x = rx;

				using(Pen pen = new Pen(color, pwidth))
				{
					g.DrawRectangle(pen, x, y-height, width, height);
					Invalidate();
				}
			}		
		}
		/// <summary>
		/// The record is [DrawCuboid, border color, fill color, border width, x, y, length, width,
		/// height]. The live drawing matches the replay branch, with hlength and vlength as the
		/// horizontal and vertical depth offsets.
		/// </summary>
		public void DrawCuboid(Color borderColor, Color fillColor, float borderWidth, 
			float x, float y, float length, float width, float height)
		{
			ArrayList operate = new ArrayList();
			operate.Add(DrawCommand.DrawCuboid);
			operate.Add(borderColor);
			operate.Add(fillColor);
			operate.Add(borderWidth);
			operate.Add(x);
			operate.Add(y);
			operate.Add(length);
			operate.Add(width);
			operate.Add(height);
			_operates.Add(operate);
			using(Graphics g = Graphics.FromImage(_bitmap))
			{
				g.RotateTransform(_rotateAngle);
				if(_smooth)g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
				x = TransformX(x);
				y = TransformY(y);
				float hlength = TransformWidth(length/(float)Math.Sqrt(2));
				float vlength = TransformHeight(length/(float)Math.Sqrt(2));
				width = TransformWidth(width);
				height = TransformHeight(height);
				float rx = (float)(y * Math.Sin(_rotateAngle/180*Math.PI) + x * Math.Abs(Math.Cos(_rotateAngle/180*Math.PI)));
				y = (float)(y * Math.Abs(Math.Cos(_rotateAngle/180*Math.PI)) - x * Math.Sin(_rotateAngle/180*Math.PI));	
				x = rx;
				//calcute other vertax around a vertax
				PointF[] points = new PointF[6];
				points[0] = new PointF(x,y-height);//left bottom vertax
				points[1] = new PointF(x, y);
				points[2] = new PointF(x+width , y);
				points[3] = new PointF(x+width+hlength, y-vlength);
				points[4] = new PointF(x+width+hlength ,y-vlength-height);
				points[5] = new PointF(x+hlength , y-vlength-height);
				PointF point = new PointF(x+width, y-height);//center vertax
				using(Brush brush = new SolidBrush(fillColor))
				{
					using(Brush brush1 = new SolidBrush(ControlPaint.Dark(fillColor)))
					{
						g.FillPolygon(brush1, points);
						g.FillRectangle(brush, x, y-height, width, height);
					}
				}
				using(Pen pen = new Pen(borderColor, borderWidth))
				{
					g.DrawPolygon(pen, points);
					g.DrawLine(pen, points[0],point);
					g.DrawLine(pen, point, points[4]);
					g.DrawLine(pen, point, points[2]);
					Invalidate();
				}
			}
		}
		/// <summary>
		/// Fill records have no pen width: [command, color, x, y, width, height], plus start and
		/// sweep for pies.
		/// </summary>
		public void FillEllipse(Color color, float x, float y,
			float width, float height)
		{
			ArrayList operate = new ArrayList();
			operate.Add(DrawCommand.FillEllipse);
			operate.Add(color);
			operate.Add(x);
			operate.Add(y);
			operate.Add(width);
			operate.Add(height);
			_operates.Add(operate);
			using(Graphics g = Graphics.FromImage(_bitmap))
			{
				g.RotateTransform(_rotateAngle);
				x = TransformX(x);
				y = TransformY(y);
				width = TransformWidth(width);
				height = TransformHeight(height);
				float rx = (float)(y * Math.Sin(_rotateAngle/180*Math.PI) + x * Math.Abs(Math.Cos(_rotateAngle/180*Math.PI)));
				y = (float)(y * Math.Abs(Math.Cos(_rotateAngle/180*Math.PI)) - x * Math.Sin(_rotateAngle/180*Math.PI));
				x = rx;
				using(Brush brush = new SolidBrush(color))
				{
					if(_smooth)g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
					g.FillEllipse(brush, x, y - height, width, height);
					Invalidate();
				}
			}
		}
		public void FillPie(Color color, float x, float y,
			float width, float height, float startAngle,
			float sweepAngle)
		{
			ArrayList operate = new ArrayList();
			operate.Add(DrawCommand.FillPie);
			operate.Add(color);
			operate.Add(x);
			operate.Add(y);
			operate.Add(width);
			operate.Add(height);
			operate.Add(startAngle);
			operate.Add(sweepAngle);
			_operates.Add(operate);
			using(Graphics g = Graphics.FromImage(_bitmap))
			{
				g.RotateTransform(_rotateAngle);
				x = TransformX(x);
				y = TransformY(y);
				width = TransformWidth(width);
				height = TransformHeight(height);
				float rx = (float)(y * Math.Sin(_rotateAngle/180*Math.PI) + x * Math.Abs(Math.Cos(_rotateAngle/180*Math.PI)));
				y = (float)(y * Math.Abs(Math.Cos(_rotateAngle/180*Math.PI)) - x * Math.Sin(_rotateAngle/180*Math.PI));
				x = rx;
				using(Brush brush = new SolidBrush(color))
				{
					if(_smooth)g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
					g.FillPie(brush, x, y - height, width, height, 
						startAngle+180, sweepAngle);
					Invalidate();
				}
			}
		}
		/// <summary>
		/// Fills through transformed copies of the points; the record keeps the caller's array.
		/// </summary>
		public void FillPolygon(Color color, PointF[] points)
		{
			ArrayList operate = new ArrayList();
			operate.Add(DrawCommand.FillPolygon);
			operate.Add(color);
			operate.Add(points);
			_operates.Add(operate);
			using(Graphics g = Graphics.FromImage(_bitmap))
			{
				g.RotateTransform(_rotateAngle);
				PointF[] newPoints = new PointF[points.Length];
				for(int i=0; i<points.Length; i++)
				{
					newPoints[i] = new PointF(TransformX(points[i].X), TransformY(points[i].Y));
				}
				using(Brush brush = new SolidBrush(color))
				{
					if(_smooth)g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
					g.FillPolygon(brush, newPoints);
					Invalidate();
				}
			}
		}
		public void FillRectangle(Color color, float x, float y,
			float width, float height)
		{
			ArrayList operate = new ArrayList();
			operate.Add(DrawCommand.FillRectangle);
			operate.Add(color);
			operate.Add(x);
			operate.Add(y);
			operate.Add(width);
			operate.Add(height);
			_operates.Add(operate);
			using(Graphics g = Graphics.FromImage(_bitmap))
			{
				g.RotateTransform(_rotateAngle);
				x = TransformX(x);
				y = TransformY(y);
				width = TransformWidth(width);
				height = TransformHeight(height);
				float rx = (float)(y * Math.Sin(_rotateAngle/180*Math.PI) + x * Math.Abs(Math.Cos(_rotateAngle/180*Math.PI)));
				y = (float)(y * Math.Abs(Math.Cos(_rotateAngle/180*Math.PI)) - x * Math.Sin(_rotateAngle/180*Math.PI));
				x = rx;
				using(Brush brush = new SolidBrush(color))
				{
					if(_smooth)g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
					g.FillRectangle(brush, x, y-height, width, height);
					Invalidate();
				}
			}
		}
		/// <summary>
		/// Forgets every recorded command and repaints only the background. A later Draw then has
		/// nothing to replay and leaves this background in place.
		/// </summary>
		public void Clear()
		{
			_operates.Clear();
			using(Graphics g = Graphics.FromImage(_bitmap))
			{
				if(_multiBackColor)
				{
					using(System.Drawing.Drawing2D.LinearGradientBrush brush = new System.Drawing.Drawing2D.LinearGradientBrush(
							  new Rectangle(0,0,_bitmap.Width, _bitmap.Height), BackColor,BackColor2,
							  System.Drawing.Drawing2D.LinearGradientMode.Vertical))
					{
						g.FillRectangle(brush, new Rectangle(-1,-1,_bitmap.Width+2, _bitmap.Height+2));
					}
				}
				else
				{
					g.Clear(BackColor);
				}
				Invalidate();
			}
		}
		/// <summary>
		/// Rotating this Graphics has no lasting effect, since it is disposed at once. What
		/// persists is the record, which rotates later shapes during replay, and _rotateAngle,
		/// which later live calls apply.
		/// </summary>
		public void RotateTransform(float angle)
		{
			ArrayList operate = new ArrayList();
			operate.Add(DrawCommand.RotateTransform);
			operate.Add(angle);
			_operates.Add(operate);
			using(Graphics g = Graphics.FromImage(_bitmap))
			{
				if(_smooth)g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
				g.RotateTransform(angle);
				_rotateAngle += angle;
				Invalidate();
			}
		}
		#endregion
		#region protected method
		/// <summary>
		/// Sets both X bounds in one step, which avoids the ordering rule of MinX and MaxX. min
		/// equal to max is accepted, after which TransformX returns 0; min above max is ignored.
		/// </summary>
		protected void SetX(float min, float max)
		{
		        if(float.IsInfinity(min) || float.IsNaN(min) || float.IsNegativeInfinity(min) || float.IsPositiveInfinity(min) || 
			    float.IsInfinity(max) || float.IsNaN(max) || float.IsNegativeInfinity(max) || float.IsPositiveInfinity(max))return;
			if(_minX != min || _maxX != max)
			{
				if(min > max)return;		
				_minX = min;
				_maxX = max;
				Draw();
			}
		}
		/// <summary>
		/// Y counterpart of SetX, with the same checks.
		/// </summary>
		protected void SetY(float min, float max)
		{
		        if(float.IsInfinity(min) || float.IsNaN(min) || float.IsNegativeInfinity(min) || float.IsPositiveInfinity(min) || 
			    float.IsInfinity(max) || float.IsNaN(max) || float.IsNegativeInfinity(max) || float.IsPositiveInfinity(max))return;
			if(_minY != min || _maxY != max)
			{
				if(min > max)return;		
				_minY = min;
				_maxY = max;
				Draw();		
			}
		}
		protected override void Dispose(bool disposing)
		{
		  	// The flag keeps the bitmap from being disposed twice when Dispose runs more than
		  	// once.
		  	if(!_isDiposed && _bitmap!=null)_bitmap.Dispose();
		  	_isDiposed = true;
			base.Dispose(disposing);
		}
		#endregion
	}
}
