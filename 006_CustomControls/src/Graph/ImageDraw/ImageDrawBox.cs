/*
 * Records chart-space drawing commands and renders them onto a caller-supplied Image, mapping
 * chart coordinates to pixels through the axis bounds with the Y axis flipped so larger values sit
 * higher. Each public draw method appends a boxed command record to _operates and immediately
 * paints it with a fresh Graphics. Draw() clears the background and replays every record in order
 * whenever a bound or background setting actually changes. Replay runs only after ResumeDraw has
 * set _candraw, and SuspendDraw stops it again. Rotations are recorded like shapes and accumulate
 * in _rotateangle for immediate calls and in a local total during replay, and Optimize prunes
 * records it judges redundant against others.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Collections;
using System.Windows.Forms;

namespace CustomControls.Graph.ImageDraw
{
	public class ImageDrawBox
	{
		/// <summary>
		/// Replay queue in call order: each entry is an ArrayList whose element 0 is a DrawCommand
		/// and whose remaining elements are the call's arguments, boxed. Draw and Optimize read
		/// them back by fixed index with unboxing casts such as (float)Operate[3]. A recording
		/// method, its replay case and its Optimize case must therefore agree on index and exact
		/// type; a boxed double or int in a float slot throws InvalidCastException on replay.
		/// </summary>
		private ArrayList _operates;

		/// <summary>
		/// Visible chart range on each axis. All four start at zero, so every Transform method
		/// returns 0 until a range with min below max is set.
		/// </summary>
		private float _minX;
		private float _maxX;
		private float _minY;
		private float _maxY;
		/// <summary>
		/// Target image passed to the constructor; every Graphics here is created on it, so drawing
		/// changes the caller's image in place.
		/// </summary>
		private Image _bitmap;
		/// <summary>
		/// Sum of all RotateTransform angles, in degrees, applied to each immediate draw call's
		/// Graphics. Draw does not read it; replay rebuilds its own total from the recorded
		/// rotation entries.
		/// </summary>
		private float _rotateangle;
		/// <summary>
		/// Replay gate, false by default, so Draw does nothing until ResumeDraw runs; the immediate
		/// painting in each draw method ignores it.
		/// </summary>
		private bool _candraw;
		private Color _backcolor;
		private Color _backcolor2;
		/// <summary>
		/// When true, backgrounds are painted as a vertical gradient from BackColor at the top to
		/// BackColor2 at the bottom instead of a flat BackColor.
		/// </summary>
		private bool _multibackcolor = false;
		/// <summary>
		/// Tags element 0 of each record. Layouts after the tag: DrawLine color, pen width, x1, y1,
		/// x2, y2; DrawArc and DrawPie color, pen width, x, y, width, height, start, sweep;
		/// DrawImage image, dest, src, attributes; DrawPolygon color, pen width, points; DrawCuboid
		/// border, fill, border width, x, y, length, width, height; DrawRectangle color, pen width,
		/// x, y, width, height; DrawString text, font, color, x, y, width, height, vertical;
		/// FillEllipse and FillRectangle color, x, y, width, height; FillPie adds start and sweep;
		/// FillPolygon color, points; RotateTransform angle.
		/// </summary>
		private enum DrawCommand
		{
			DrawLine = 0,
			DrawArc = 1,
			DrawImage = 2,
			DrawPie = 3,
			DrawPolygon = 4,
			DrawCuboid = 5,
			DrawRectangle = 6,
			DrawString = 7,
			FillEllipse = 8,
			FillPie = 9,
			FillPolygon = 10,
			FillRectangle = 11,
			RotateTransform = 12,
		}
		/// <summary>
		/// The image is held by reference rather than copied. A null image is refused at once,
		/// since every drawing and transform step reads its size.
		/// </summary>
		public ImageDrawBox(Image img)
		{
			if (img == null)
			{
				throw new Exception("img can not be null");
			}
			_operates = new ArrayList();
			_bitmap = img;
		}
		#region #属性Along X axis the minimum visible
		/// <summary>
		/// Setting a bound replays the queue. NaN and infinities are ignored, as is any value that
		/// would not keep MinX strictly below MaxX.
		/// </summary>
		public virtual float MinX
		{
			get { return _minX; }
			set
			{
				if (float.IsInfinity(value) || float.IsNaN(value) || float.IsNegativeInfinity(value) || float.IsPositiveInfinity(value))
				{
					return ;
				}
				// Example: with both bounds at their initial 0, setting MinX to -5 is accepted
				// because -5 < 0, but setting it to 5 is ignored. Raise MaxX first, or use SetX to
				// move both at once.
				if (_minX != value && value < _maxX)
				{
					_minX = value;
					Draw();
				}
			}
		}
		#endregion
		#region #属性Along X axis visible maximum

		/// <summary>
		/// Accepted only when finite, different and strictly above MinX. From the initial 0..0,
		/// MaxX = 100 is taken and MaxX = -1 is dropped.
		/// </summary>
		public virtual float MaxX
		{
			get {return _maxX;}
			set
			{
				if (float.IsInfinity(value) || float.IsNaN(value) || float.IsNegativeInfinity(value) || float.IsPositiveInfinity(value))
				{
					return ;
				}
				if (_maxX != value  && _minX < value)
				{
					_maxX = value;
					Draw();
				}
			}
		}
		#endregion
		#region #属性Along Y axis visible minimum

		public virtual float MinY
		{
			get {return _minY;}
			set
			{
				if (float.IsInfinity(value) || float.IsNaN(value) || float.IsNegativeInfinity(value) || float.IsPositiveInfinity(value))
				{
					return ;
				}
				// Same rule on the Y axis: the new minimum must stay strictly below MaxY, or the
				// assignment is silently dropped and nothing is redrawn.
				if (_minY != value && _maxY > value)
				{
					_minY = value;
					Draw();
				}
			}
		}
		#endregion
		#region #属性Along Y axis of the maximum

		public virtual float MaxY
		{
			get {return _maxY;}
			set
			{
				if (float.IsInfinity(value) || float.IsNaN(value) || float.IsNegativeInfinity(value) || float.IsPositiveInfinity(value))
				{
					return ;
				}
				// Mirror of the MinY check; MaxY must end strictly above MinY.
				if (_maxY != value && _minY < value)
				{
					_maxY = value;
					Draw();
				}
			}
		}
		#endregion
		/// <summary>
		/// #属性背景色(dominant color)
		/// </summary>
		public Color BackColor
		{
			get
			{
				return _backcolor;
			}
			set
			{
				// Compares ARGB values rather than using Color equality. Color.Red and
				// Color.FromArgb(255, 0, 0) count as the same and trigger no replay, while a
				// change only in alpha does.
				if (_backcolor.ToArgb() != value.ToArgb())
				{
					_backcolor = value;
					Draw();
				}
			}
		}
		/// <summary>
		/// #属性Background Color (Color Gradient Blend)
		/// </summary>
		public Color BackColor2
		{
			get
			{
				return _backcolor2;
			}
			set
			{
				// BackColor2 only shows when MultiBackColor is true, but any ARGB change still
				// replays the queue.
				if (_backcolor2.ToArgb() != value.ToArgb())
				{
					_backcolor2 = value;
					Draw();
				}
			}
		}
		#region #属性Nuevo more background (color blend gradient)
		public bool MultiBackColor
		{
			get
			{
				return _multibackcolor;
			}
			set
			{
				// Switching between a flat and a gradient background replays the queue, so the new
				// background appears under the recorded shapes.
				if (_multibackcolor != value)
				{
					_multibackcolor = value;
					Draw();
				}
			}
		}
		#endregion

		#region #方法小区的Y值转换成屏幕y值

		/// <summary>
		/// 将小区的Y值转换成屏幕y值
		/// </summary>
		/// <returns>屏幕上的y坐标</returns>
		private float TransformY(float y)
		{
			// A zero-height range or image would divide by zero or scale by nothing, so every Y
			// collapses to pixel 0.
			if (_maxY == _minY)
			{
				return 0;
			}
			if (_bitmap.Height == 0)
			{
				return 0;
			}
			// Linear map with the axis flipped, because pixel rows grow downward. With MinY 0,
			// MaxY 100 and a 200-pixel image, y = 25 gives 200 - 0.25 * 200 = 150; MinY lands on
			// the bottom edge 200 and MaxY on row 0. Values outside the range map outside the
			// image.
			return _bitmap.Height - (y - _minY) / (_maxY - _minY) * _bitmap.Height;
		}

		#endregion
		#region #方法将值转换成其X屏幕X值

		/// <summary>
		/// 将X的值转换成其屏幕X值
		/// </summary>
		/// <returns>屏幕上的x坐标</returns>
		private float TransformX(float x)
		{
			if (_maxX == _minX)
			{
				return 0;
			}
			if (_bitmap.Width==0)
			{
				return 0;
			}
			// Not flipped: with MinX 0, MaxX 50 and a 400-pixel image, x = 10 gives 10 / 50 * 400
			// = 80.
			return (x - _minX) / (_maxX - _minX) * _bitmap.Width;
		}
		private float TransformWidth(float width)
		{
			if (_maxX == _minX)
			{
				return 0;
			}
			if (_bitmap.Width==0)
			{
				return 0;
			}
			// Scales a length without subtracting MinX, so it suits widths but not positions. With
			// the same 0..50 range over 400 pixels, a width of 5 is 40 pixels wherever the shape
			// sits.
			return width / ( _maxX - _minX) * _bitmap.Width;
		}
		private float TransformHeight(float height)
		{
			if (_maxY == _minY)
			{
				return 0;
			}
			if (_bitmap.Height == 0)
			{
				return 0;
			}
			// Height scales like a length and is not flipped. Callers subtract it from the
			// anchor's pixel Y to reach the top edge, since the chart anchor is the shape's lower
			// side.
			return height / (_maxY - _minY) * _bitmap.Height;
		}
		#endregion
		/// <summary>
		/// Repaints the whole image from the queue: background first, then each record in order
		/// with the same coordinate mapping as the immediate draw methods, so changing bounds or
		/// colors rescales every shape. The Graphics starts unrotated, and rotation is rebuilt from
		/// the recorded entries.
		/// </summary>
		private void Draw()
		{
			if (!_candraw)
			{
				return;
			}
			if (_operates == null)
			{
				return;
			}
			// An empty queue returns before the background is painted, so changing bounds or
			// colors with nothing recorded leaves the image as it is; Clear repaints it instead.
			if (_operates.Count == 0)
			{
				return;
			}
			using (Graphics g = Graphics.FromImage(_bitmap))
			{	
				g.SmoothingMode = SmoothingMode.AntiAlias;
				// Antialiasing and ClearType text are set once for the whole replay; the immediate
				// calls set antialiasing on their own Graphics.
				g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
				if (_multibackcolor)
				{
					using (LinearGradientBrush BgBrush = new LinearGradientBrush(new Rectangle(0, 0, _bitmap.Width, _bitmap.Height), BackColor, BackColor2, LinearGradientMode.Vertical))
					{
						// The fill rectangle extends one pixel past every edge, so the gradient
						// reaches the outermost rows and columns of the image fully.
						g.FillRectangle(BgBrush, new Rectangle(-1, -1, _bitmap.Width + 2, _bitmap.Height + 2));
					}
				}
				else
				{
					g.Clear(BackColor);
				}
				// Running total of replayed rotation angles. It starts at 0 on every replay,
				// matching a Graphics that has no transform yet.
				float rotate = 0;
				float x, y, width, height;
				foreach (ArrayList Operate in _operates)
				{
					// The tag selects the case; the other elements are unboxed at the indexes
					// fixed by the recording methods.
					switch ((ImageDrawBox.DrawCommand)Operate[0])
					{
						case DrawCommand.DrawLine:
							#region //DrawLine
							x = TransformX((float)Operate[3]);
							y = TransformY((float)Operate[4]);
							// For a line, width and height hold the second endpoint's pixel x and
							// y, so all four values go through TransformX and TransformY rather
							// than the length transforms.
							width = TransformX((float)Operate[5]);
							height = TransformY((float)Operate[6]);
							using (Pen p =new Pen((Color)Operate[1], (float)Operate[2]))
							{
								g.DrawLine(p, x,
										y,
										width,
										height);
							}
							break;
							#endregion
						case DrawCommand.DrawArc:
							#region //DrawArc
							x = TransformX((float)Operate[3]);
							y = TransformY((float)Operate[4]);
							width = TransformWidth((float)Operate[5]);
							height = TransformHeight((float)Operate[6]);
							// Moves the pixel anchor into the rotated Graphics' coordinates, so
							// the shape's corner still lands on the mapped point. With rotate 90,
							// x 80 and y 150: nextx = 150 * 1 + 80 * 0 = 150 and nexty = 150 * 0 -
							// 80 = -80, and a Graphics rotated by 90 degrees sends (150, -80) back
							// to device (80, 150). With rotate 0 the anchor is unchanged.
							float nextx = (float)(y * Math.Sin(rotate / 180 * Math.PI) +
								x * Math.Abs(Math.Cos(rotate / 180 * Math.PI)));
							float nexty = (float)(y * Math.Abs(Math.Cos(rotate / 180 * Math.PI)) -
								x * Math.Sin(rotate / 180 * Math.PI));
							using (Pen p = new Pen((Color)Operate[1], (float)Operate[2]))
							{
								// The box's top is nexty - height because the anchor is its lower
								// edge. Stored angles are offset by 180 degrees before reaching
								// GDI+, which measures them clockwise from the positive x axis, so
								// a recorded start of 0 begins at the left side of the ellipse.
								g.DrawArc(p, nextx,
									nexty - height,
									width,
									height,
									(float)Operate[7] + 180,
									(float)Operate[8]);
							}
							break;
							#endregion
						case DrawCommand.DrawImage:
							#region //DrawImage
							Image img = (Image)Operate[1];
							Rectangle destRect = (Rectangle)Operate[2];
							Rectangle srcRect = (Rectangle)Operate[3];
							ImageAttributes imgAttrs = (ImageAttributes)Operate[4];
							// The destination rectangle is in chart units and the source rectangle
							// in pixels of the source image; each mapped value is truncated to int
							// separately. With 0..50 over 400 and 0..100 over 200, dest (10, 50,
							// 5, 25) gives left 80, top 100 - 50 = 50, and size 40 by 50. No
							// rotation anchor adjustment is made here.
							g.DrawImage(img, new Rectangle((int)TransformX(destRect.X), 
									(int)TransformY(destRect.Y) - (int)TransformHeight(destRect.Height),
									(int)TransformWidth(destRect.Width), (int)TransformHeight(destRect.Height)),
								srcRect.X, srcRect.Y, srcRect.Width, srcRect.Height, 
								GraphicsUnit.Pixel, imgAttrs);
							break;
							#endregion
						case DrawCommand.DrawPie:
							#region //drawPie
							x = TransformX((float)Operate[3]);
							y = TransformY((float)Operate[4]);
							width = TransformWidth((float)Operate[5]);
							height = TransformHeight((float)Operate[6]);
							nextx = (float)(y * Math.Sin(rotate / 180 * Math.PI) +
											x * Math.Abs(Math.Cos(rotate / 180 * Math.PI)));
							nexty = (float)(y * Math.Abs(Math.Cos(rotate / 180 * Math.PI)) -
								x * Math.Sin(rotate / 180 * Math.PI));
							using (Pen p = new Pen((Color)Operate[1], (float)Operate[2]))
							{
								g.DrawPie(p, nextx,
									nexty - height,
									width,
									height,
									(float)Operate[7] + 180,
									(float)Operate[8]);
							}
							break;
							#endregion
						case DrawCommand.DrawPolygon:
							#region //DrawPolygon
							// Vertices are mapped one by one into a new array, which leaves the
							// recorded chart-space array untouched for later replays. They do not
							// pass through the rotation anchor adjustment.
							PointF[] points = (PointF[])Operate[3];
							PointF[] points2 = new PointF[points.Length];
							for (int i = 0; i < points.Length; i++)
							{
								points2[i] = new PointF(TransformX(points[i].X), 
									TransformY(points[i].Y));
							}
							using (Pen p = new Pen((Color)Operate[1], (float)Operate[2]))
							{
								g.DrawPolygon(p, points2);
							}
							break;
							#endregion
						case DrawCommand.DrawCuboid:
							#region //DrawCuboid
							PointF pointStar;
							PointF pointSur;
							x = TransformX((float)Operate[4]);
							y = TransformY((float)Operate[5]);
							// The depth offset is length / √2 on each axis, so the back face sits
							// diagonally up and right at 45 degrees in chart units. A length of 2
							// shifts it about 1.414 units in X and in Y before scaling to pixels.
							pointStar=new PointF(TransformWidth((float)Operate[6] / (float)Math.Sqrt(2)),TransformHeight((float)Operate[6] / (float)Math.Sqrt(2)));
							width = TransformWidth((float)Operate[7]);
							height = TransformHeight((float)Operate[8]);
							nextx = (float)(y * Math.Sin(rotate / 180 * Math.PI) +
											x * Math.Abs(Math.Cos(rotate / 180 * Math.PI)));
							nexty = (float)(y * Math.Abs(Math.Cos(rotate / 180 * Math.PI)) -
								x * Math.Sin(rotate / 180 * Math.PI));
							
							// Six-point outline: 0 front top-left, 1 front bottom-left, 2 front
							// bottom-right, 3 back bottom-right, 4 back top-right, 5 back
							// top-left. pointSur is the front top-right corner, which lies inside
							// the outline, so its edges are drawn separately.
							points = new PointF[6];
							points[0] = new PointF(nextx, nexty - height);
							points[1] = new PointF(nextx, nexty);
							points[2] = new PointF(nextx + width, nexty);
							points[3] = new PointF(nextx + width + pointStar.X, nexty - pointStar.Y );
							points[4] = new PointF(nextx + width + pointStar.X,nexty - pointStar.Y- height);
							points[5] = new PointF(nextx + pointStar.X,nexty- pointStar.Y - height);
							pointSur=new PointF(nextx + width,nexty - height);
							using (Brush brush = 
									   new SolidBrush((Color)Operate[2]))
							using (Brush brush2 = 
									   new SolidBrush(ControlPaint.Dark((Color)Operate[2])))
							using (Pen p = new Pen((Color)Operate[1],(float)Operate[3]))
							{
								// Order matters. The whole silhouette is filled with the darkened
								// fill color, then the front face is painted over it in the plain
								// fill color, which leaves only the top and side faces dark. The
								// border pen goes last so no fill covers it.
								g.FillPolygon(brush2, points);
								g.FillRectangle(brush, nextx, nexty - height, 
											width, height);
								g.DrawPolygon(p,points);
								// The three inner edges meet at the front top-right corner,
								// joining it to the front top-left, back top-right and front
								// bottom-right points.
								g.DrawLine(p,points[0],pointSur);
								g.DrawLine(p,pointSur,points[4]);
								g.DrawLine(p,pointSur,points[2]);
							}
							break;
							#endregion
						case DrawCommand.DrawRectangle:
							#region //drawRectangle
							x = TransformX((float)Operate[3]);
							y = TransformY((float)Operate[4]);
							width = TransformWidth((float)Operate[5]);
							height = TransformHeight((float)Operate[6]);
							nextx = (float)(y * Math.Sin(rotate / 180 * Math.PI) +
											x * Math.Abs(Math.Cos(rotate / 180 * Math.PI)));
							nexty = (float)(y * Math.Abs(Math.Cos(rotate / 180 * Math.PI)) -
								x * Math.Sin(rotate / 180 * Math.PI));
							using (Pen p = new Pen((Color)Operate[1], (float)Operate[2]))
							{
								g.DrawRectangle(p, nextx,
									nexty - height,
									width,
									height);
							}
							break;
							#endregion
						case DrawCommand.FillEllipse:
							#region //FillEllipse
							x = TransformX((float)Operate[2]);
							y = TransformY((float)Operate[3]);
							width = TransformWidth((float)Operate[4]);
							height = TransformHeight((float)Operate[5]);
							nextx = (float)(y * Math.Sin(rotate / 180 * Math.PI) +
											x * Math.Abs(Math.Cos(rotate / 180 * Math.PI)));
							nexty = (float)(y * Math.Abs(Math.Cos(rotate / 180 * Math.PI)) -
								x * Math.Sin(rotate / 180 * Math.PI));
							using (Brush b = new SolidBrush((Color)Operate[1]))
							{
								g.FillEllipse(b, nextx,
									nexty - height,
									width,
									height);
							}
							break;
							#endregion
						case DrawCommand.FillPie:
							#region //FillPie
							x = TransformX((float)Operate[2]);
							y = TransformY((float)Operate[3]);
							width = TransformWidth((float)Operate[4]);
							height = TransformHeight((float)Operate[5]);
							nextx = (float)(y * Math.Sin(rotate / 180 * Math.PI) +
											x * Math.Abs(Math.Cos(rotate / 180 * Math.PI)));
							nexty = (float)(y * Math.Abs(Math.Cos(rotate / 180 * Math.PI)) -
								x * Math.Sin(rotate / 180 * Math.PI));
							using (Brush b = new SolidBrush((Color)Operate[1]))
							{
								g.FillPie(b, nextx,
									nexty - height,
									width,
									height,
									(float)Operate[6] + 180,
									(float)Operate[7]);
							}
							break;
							#endregion
						case DrawCommand.FillPolygon:
							#region //FillPolygon
							points = (PointF[])Operate[2];
							points2 = new PointF[points.Length];
							for (int i = 0; i < points.Length; i++)
							{
								points2[i] = new PointF(TransformX(points[i].X), 
									TransformY(points[i].Y));
							}
							using (Brush b = new SolidBrush((Color)Operate[1]))
							{
								g.FillPolygon(b, points2);
							}
							break;
							#endregion
						case DrawCommand.FillRectangle:
							#region //FillRectangle
							x = TransformX((float)Operate[2]);
							y = TransformY((float)Operate[3]);
							width = TransformWidth((float)Operate[4]);
							height = TransformHeight((float)Operate[5]);
							nextx = (float)(y * Math.Sin(rotate / 180 * Math.PI) +
											x * Math.Abs(Math.Cos(rotate / 180 * Math.PI)));
							nexty = (float)(y * Math.Abs(Math.Cos(rotate / 180 * Math.PI)) -
								x * Math.Sin(rotate / 180 * Math.PI));
							using (Brush b = new SolidBrush((Color)Operate[1]))
							{
							g.FillRectangle(b, nextx,
									nexty - height,
									width,
									height);
							}
							break;
							#endregion
						case DrawCommand.DrawString:
							#region //DrawString
							x = TransformX((float)Operate[4]);
							y = TransformY((float)Operate[5]);
							width = TransformWidth((float)Operate[6]);
							height = TransformHeight((float)Operate[7]);
							// Boxes under a tenth of a pixel are skipped, so text whose box has
							// collapsed draws nothing. That happens, for example, when a range has
							// min equal to max and the transforms return 0.
							if (width<0.1||height<0.1)
							{
								break;
							}
							nextx = (float)(y * Math.Sin(rotate / 180 * Math.PI) +
											x * Math.Abs(Math.Cos(rotate / 180 * Math.PI)));
							nexty = (float)(y * Math.Abs(Math.Cos(rotate / 180 * Math.PI)) -
								x * Math.Sin(rotate / 180 * Math.PI));
							Font ft=(Font)Operate[2];
							string text=(string)Operate[1];
							if (text == null)
							{
								break;
							}
							if (text.Length==0)
							{
								break;
							}
							SizeF size;
							// Element 8 is the vertical flag. MeasureString is called without a
							// format, so it measures the horizontal run; for vertical text that
							// run lies along the box height, hence width is compared with height
							// and height with width.
							if ((bool)Operate[8])
							{
								//垂直计算合适的字体大小
								size=g.MeasureString(text,ft);
								//初步增大字体
								while(size.Width<height|| size.Height<width)
								{
									ft=new Font(ft.Name,ft.Size+1,ft.Style,ft.Unit,ft.GdiCharSet,ft.GdiVerticalFont);
									size=g.MeasureString(text,ft);
									// Growth stops at the first size that overflows either side of
									// the box; the shrink loop below then steps back to a size
									// that fits.
									if(size.Width>height || size.Height>width)
									{
										break;
									}
								}
								//不合适则减小
								while(ft.Size>1 && (size.Width>height|| size.Height>width))
								{
									// Replay stops shrinking at size 1 and draws anyway, trimmed
									// by the string format. The immediate DrawString instead draws
									// nothing when size 1 still overflows.
									ft=new Font(ft.Name,ft.Size-1,ft.Style,ft.Unit,ft.GdiCharSet,ft.GdiVerticalFont);
									size=g.MeasureString(text,ft);
								}	
							}
							else
							{
								size=g.MeasureString(text,ft);
								while(size.Width<width || size.Height<height)
								{
									ft=new Font(ft.Name,ft.Size+1,ft.Style,ft.Unit,ft.GdiCharSet,ft.GdiVerticalFont);
									size=g.MeasureString(text,ft);
									// Example: a 100 x 20 pixel box with text measuring 60 x 15 at
									// 10 points grows one point at a time. If 14 points measures
									// 84 x 21, the loop breaks there, and the shrink loop returns
									// to 13.
									if(size.Width>width || size.Height>height)
									{
										break;
									}
								}
								while(ft.Size>1 && (size.Width>width|| size.Height>height))
								{
									ft=new Font(ft.Name,ft.Size-1,ft.Style,ft.Unit,ft.GdiCharSet,ft.GdiVerticalFont);
									size=g.MeasureString(text,ft);
								}
							}
							using (Brush br = new SolidBrush((Color)Operate[3]))
							using (StringFormat format = new StringFormat(StringFormatFlags.LineLimit))
							{
								format.Alignment = StringAlignment.Center;
								format.LineAlignment = StringAlignment.Center;
								// Text is centred both ways in the box. LineLimit shows only whole
								// lines, and text still too long is cut with an ellipsis.
								format.Trimming = StringTrimming.EllipsisCharacter;
								if((bool)Operate[8])
								{
									format.FormatFlags = format.FormatFlags|StringFormatFlags.DirectionVertical;
								}
								g.DrawString(text,
									   ft, br,
										new RectangleF(nextx,
											nexty - height, width, height),format);
							}
							break;
							#endregion
						case DrawCommand.RotateTransform:
							#region //RotateTransform
							// The rotation affects every later record in this replay. The Graphics
							// is rotated for the drawing itself, and the running total feeds the
							// anchor adjustment of later box-based shapes.
							g.RotateTransform((float)Operate[1]);
							rotate += (float)Operate[1];
							break;
							#endregion
					}
				}
			}
		}
		#region #方法暂停绘图，在暂停绘图期间对绘图操作将不起作用
		/// <summary>
		/// 暂停绘图
		/// </summary>
		public virtual void SuspendDraw()
		{
			// Only replay is suspended; draw calls made meanwhile are still recorded and painted
			// at once.
			_candraw=false;
		}
		#endregion
		#region #方法恢复暂停的绘图
		/// <summary>
		/// 恢复绘图
		/// </summary>
		public virtual void ResumeDraw()
		{
			// Enables replay and repaints immediately, so bound or color changes made while
			// suspended show up here.
			_candraw=true;
			Draw();
		}
		#endregion
		#region #方法优化内部队列，只优化重复执行的操作，（慢有时）
		/// <summary>
		/// 优化内部队列，只优化重复执行的操作，此方法可有效提高绘图速度
		/// </summary>
		public void Optimize()
		{
			// Pairwise scan: each record i is compared with every later record j that has the same
			// command and element count. When a case judges i redundant, i is removed and stepped
			// back, and the j loop ends. The outer loop then re-examines the same index, which now
			// holds the following record. Only the fields named in each case are compared.
			if (_operates == null)
			{
				return;
			}
			if (_operates.Count == 0)
			{
				return;
			}
			ArrayList first;
			ArrayList next;
			PointF[] fpoints;
			PointF[] npoints;

			bool clear = false;
			int i, j;
			// Holds the list's monitor for the whole scan; this excludes only other code that
			// locks on the same list.
			lock(_operates)
			{
				for (i = 0; i < _operates.Count; i++)
				{
					first = (ArrayList)_operates[i];
					for (j = i + 1; j < _operates.Count; j++)
					{
						next = (ArrayList)_operates[j];
						if (first.Count == next.Count && (ImageDrawBox.DrawCommand)first[0] == (ImageDrawBox.DrawCommand)next[0])
						{
							switch ((ImageDrawBox.DrawCommand)first[0])
							{
								case DrawCommand.DrawLine:
									// A line is dropped when a later line has the same endpoints
									// and a pen at least as wide; colors are not compared.
									if (
										(float)first[2] <= (float)next[2] &&
										(float)first[3] == (float)next[3] &&
										(float)first[4] == (float)next[4] &&
										(float)first[5] == (float)next[5] &&
										(float)first[6] == (float)next[6])
									{
										_operates.RemoveAt(i);
										i--;
										clear = true;
									}
									break;
								case DrawCommand.DrawArc:
									// Arcs and pies also need the same box and angles, along with
									// a pen at least as wide in the later record.
									if (
										(float)first[2] <= (float)next[2] &&
										(float)first[3] == (float)next[3] &&
										(float)first[4] == (float)next[4] &&
										(float)first[5] == (float)next[5] &&
										(float)first[6] == (float)next[6] &&
										(float)first[7] == (float)next[7] &&
										(float)first[8] == (float)next[8])
									{
										_operates.RemoveAt(i);
										i--;
										clear = true;
									}
									break;
								case DrawCommand.DrawPie:
									if (
										(float)first[2] <= (float)next[2] &&
										(float)first[3] == (float)next[3] &&
										(float)first[4] == (float)next[4] &&
										(float)first[5] == (float)next[5] &&
										(float)first[6] == (float)next[6] &&
										(float)first[7] == (float)next[7] &&
										(float)first[8] == (float)next[8])
									{
										_operates.RemoveAt(i);
										i--;
										clear = true;
									}
									break;
								case DrawCommand.DrawPolygon:
									if (
										(float)first[2] <= (float)next[2])
									{
										// Vertices are compared pairwise in order, so the same
										// points listed in another order, or from another starting
										// vertex, count as different.
										fpoints = (PointF[])first[3];
										npoints = (PointF[])next[3];
										if (fpoints.Length == npoints.Length)
										{
											bool same = true;
											for (int k = 0; k < fpoints.Length; k++)
											{
												if (fpoints[k].X != npoints[k].X || fpoints[k].Y != npoints[k].Y)
												{
													same = false;
													break;
												}
											}
											if (same)
											{
												_operates.RemoveAt(i);
												i--;
												clear = true;
											}
										}
									}
									break;
								case DrawCommand.DrawCuboid:
									// Cuboid indexes shift by one because of the extra fill color.
									// The border width at 3 must not shrink, and position, length,
									// width and height at 4 to 8 must match; neither color is
									// compared.
									if (
										(float)first[3] <= (float)next[3] &&
										(float)first[4] == (float)next[4] &&
										(float)first[5] == (float)next[5] &&
										(float)first[6] == (float)next[6] &&
										(float)first[7] == (float)next[7] &&
										(float)first[8] == (float)next[8])
									{
										_operates.RemoveAt(i);
										i--;
										clear = true;
									}
									break;
								case DrawCommand.DrawRectangle:
									if (
										(float)first[2] <= (float)next[2] &&
										(float)first[3] == (float)next[3] &&
										(float)first[4] == (float)next[4] &&
										(float)first[5] == (float)next[5] &&
										(float)first[6] == (float)next[6])
									{
										_operates.RemoveAt(i);
										i--;
										clear = true;
									}
									break;
								case DrawCommand.DrawString:
									// Text records match on font name, text and box; font size,
									// style, color and the vertical flag are not compared.
									if (
										((Font)first[2]).Name == ((Font)next[2]).Name &&
										(string)first[1] == (string)next[1] &&
										(float)first[4] == (float)next[4] &&
										(float)first[5] == (float)next[5] &&
										(float)first[6] == (float)next[6] &&
										(float)first[7] == (float)next[7])
									{
										_operates.RemoveAt(i);
										i--;
										clear = true;
									}
									break;
								case DrawCommand.FillEllipse:
									// An ellipse goes when its bounding box lies within a later
									// ellipse's box. Example: earlier at (2, 2) size 3 by 3 and
									// later at (0, 0) size 10 by 10 satisfy 2 >= 0 and 2 + 3 <= 0
									// + 10 on both axes, so the earlier one is removed.
									if (
										(float)first[2] >= (float)next[2] &&
										(float)first[3] >= (float)next[3] &&
										(float)first[2] + (float)first[4] <= (float)next[2] + (float)next[4] &&
										(float)first[3] + (float)first[5] <= (float)next[3] + (float)next[5])
									{
										_operates.RemoveAt(i);
										i--;
										clear = true;
									}
									break;
								case DrawCommand.FillPie:
									if (
										(float)first[6] == (float)next[6] &&
										(float)first[7] <= (float)next[7] &&
										(float)first[2] >= (float)next[2] &&
										(float)first[3] >= (float)next[3] &&
										(float)first[2] + (float)first[4] <= (float)next[2] + (float)next[4] &&
										(float)first[3] + (float)first[5] <= (float)next[3] + (float)next[5])
									{
										_operates.RemoveAt(i);
										i--;
										clear = true;
									}
									break;
								case DrawCommand.FillPolygon:
									// Filled polygons compare only their vertex lists; color is
									// ignored.
									fpoints = (PointF[])first[2];
									npoints = (PointF[])next[2];
									if (fpoints.Length == npoints.Length)
									{
										bool same = true;
										for (int k = 0; k < fpoints.Length; k++)
										{
											if (fpoints[k].X != npoints[k].X || fpoints[k].Y != npoints[k].Y)
											{
												same = false;
												break;
											}
										}
										if (same)
										{
											_operates.RemoveAt(i);
											i--;
											clear = true;
										}
									}
									break;
								case DrawCommand.FillRectangle:
									// The rectangle case works both ways. If the earlier rectangle
									// contains the later one, drawn right after it in the same
									// color, the later one is removed and j steps back; if it is
									// contained, the earlier one is removed.
									if (j == i + 1 && (Color)first[1] == (Color)next[1] &&
										(float)first[2] <= (float)next[2] &&
										(float)first[3] <= (float)next[3] &&
										(float)first[2] + (float)first[4] >= (float)next[2] + (float)next[4] &&
										(float)first[3] + (float)first[5] >= (float)next[3] + (float)next[5])
									{
										// After j is removed, stepping j back makes the loop test
										// the record that has just become adjacent. Example: a
										// large red rectangle followed by two small red ones
										// inside it removes both small ones in turn.
										_operates.RemoveAt(j);
										j--;
									}
									else if (
										 (float)first[2] >= (float)next[2] &&
										(float)first[3] >= (float)next[3] &&
										(float)first[2] + (float)first[4] <= (float)next[2] + (float)next[4] &&
										(float)first[3] + (float)first[5] <= (float)next[3] + (float)next[5])
									{
										_operates.RemoveAt(i);
										i--;
										clear = true;
									}
									break;
								case DrawCommand.RotateTransform:
									// Rotation records are never removed.
									break;
							}
							// Set only when record i was removed. The break leaves the j loop
							// because record i no longer exists, and the flag is reset for the
							// next round.
							if (clear)
							{
								clear = false;
								break;
							}
						}
					}
				}
			}
		}
		#endregion

		#region #方法在 XY表指定的坐标画一条线
		/// <summary>
		/// 在 XY表指定的坐标画一条线
		/// </summary>
		/// <param name="color">线条颜色</param>
		/// <param name="width">线条宽度</param>
		/// <param name="x1">第一个点的x坐标</param>
		/// <param name="y1">第一个点的y坐标</param>
		/// <param name="x2">第二个点的x坐标</param>
		/// <param name="y2">第二个点的y坐标</param>
		public void DrawLine(Color color, float width, float x1, float y1, float x2, float y2)
		{
			// Each draw method follows the same two steps: append the record for replay, then
			// paint it at once on the current image with the current bounds.
			ArrayList operate = new ArrayList();
			operate.Add(DrawCommand.DrawLine);
			operate.Add(color);
			operate.Add(width);
			operate.Add(x1);
			operate.Add(y1);
			operate.Add(x2);
			operate.Add(y2);
			_operates.Add(operate);
			// Each call opens a fresh Graphics with no transform, so the accumulated rotation is
			// applied to it as Draw() applies it on replay; the box-based shapes also move their
			// anchors by hand, as Draw() does.
			using (Graphics g = Graphics.FromImage(_bitmap))
			using(Pen p=new Pen(color, width))
			{
				g.RotateTransform(_rotateangle);
				g.SmoothingMode = SmoothingMode.AntiAlias;
				// Endpoints are mapped directly, with no rotation anchor adjustment, matching the
				// DrawLine replay case.
				g.DrawLine(p, TransformX(x1),
						TransformY(y1),
						TransformX(x2),
						TransformY(y2));
			}
		}
		#endregion
		#region #方法在 XY表指定的坐标上画一个字符串
		/// <summary>
		/// 在 XY表指定的坐标上画一个字符串
		/// </summary>
		/// <param name="s">字符串内容</param>
		/// <param name="font">字体</param>
		/// <param name="color">文本的颜色</param>
		/// <param name="x">XY表的坐标.</param>
		/// <param name="y">XY表的坐标.</param>
		/// <param name="width">字符串领域宽度.</param>
		/// <param name="height">字符串的高度.</param>
		/// <remarks>单位的大小是轴刻度.</remarks>
		public void DrawString(string s, Font font, Color color, float x, float y, float width, float height)
		{
			// Horizontal text is the eight-argument overload with the vertical flag false.
			DrawString( s,  font,  color,  x,y,  width,  height,false);
		}
		#endregion
		#region #方法画一个字符串从XY表指定的坐标
		/// <summary>
		/// 画一个字符串从XY表指定的坐标
		/// </summary>
		/// <param name="s">字符串.</param>
		/// <param name="font">文本的字体.</param>
		/// <param name="color">文本的颜色.</param>
		/// <param name="x">X-posihion (在XY表)显示.</param>
		/// <param name="y">Y-posihion (在XY表)显示.</param>
		/// <param name="width">字符串领域的宽度.</param>
		/// <param name="height">字符串的高度.</param>
		/// <param name="vertical">方向的字符串的文本.</param>
		/// <remarks>单位的大小是轴刻度.</remarks>
		public void DrawString(string s, Font font, Color color, float x, float y, float width, float height,bool vertical)
		{
			// The record is queued before the text is checked, so a null or empty string is still
			// stored; replay skips it the same way.
			ArrayList Operate = new ArrayList();
			Operate.Add(DrawCommand.DrawString);
			Operate.Add(s);
			Operate.Add(font);
			Operate.Add(color);
			Operate.Add(x);
			Operate.Add(y);
			Operate.Add(width);
			Operate.Add(height);
			Operate.Add(vertical);
			_operates.Add(Operate);
			using (Graphics g = Graphics.FromImage(_bitmap))
			{
				g.RotateTransform(_rotateangle);
				width = TransformWidth(width);
				height = TransformHeight(height);				
				// Same anchor adjustment as replay, computed inline from TransformX and TransformY
				// of the chart position.
				float rx = (float)(TransformY(y) * Math.Sin(_rotateangle / 180 * Math.PI) +
					   TransformX(x) * Math.Abs(Math.Cos(_rotateangle / 180 * Math.PI)));
				float ry = (float)(TransformY(y) * Math.Abs(Math.Cos(_rotateangle / 180 * Math.PI)) -
					TransformX(x) * Math.Sin(_rotateangle / 180 * Math.PI));
				x = rx;
				y = ry;
				
				SizeF size;
				if (s == null)
				{
					return;
				}
				if (s.Length == 0)
				{
					return;
				}
				if (vertical)
				{
					size = g.MeasureString(s, font);
					while (size.Width < height || size.Height < width)
					{
						font = new Font(font.Name, font.Size + 1, font.Style, font.Unit, font.GdiCharSet, font.GdiVerticalFont);
						size = g.MeasureString(s, font);
						if (size.Width > height || size.Height > width)
						{
							break;
						}
					}
					while (size.Width > height || size.Height > width)
					{
						if (font.Size > 1)
						{
							font = new Font(font.Name, font.Size - 1, font.Style, font.Unit, font.GdiCharSet, font.GdiVerticalFont);
							size = g.MeasureString(s, font);
						}
						else
						{
							// If size 1 still overflows, nothing is drawn at all, though the
							// record stays queued.
							return;
						}
					}
				}
				else
				{
					size = g.MeasureString(s, font);
					while (size.Width < width || size.Height < height)
					{
						font = new Font(font.Name, font.Size + 1, font.Style, font.Unit, font.GdiCharSet, font.GdiVerticalFont);
						size = g.MeasureString(s, font);
						if (size.Width > width || size.Height > height)
						{
							break;
						}
					}
					while (size.Width > width || size.Height > height)
					{
						if (font.Size > 1)
						{
							font = new Font(font.Name, font.Size - 1, font.Style, font.Unit, font.GdiCharSet, font.GdiVerticalFont);
							size = g.MeasureString(s, font);
						}
						else
						{
							return;
						}
					}
				}
				g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
				using (Brush br = new SolidBrush(color))
				using (StringFormat format = new StringFormat(StringFormatFlags.LineLimit))
				{
					format.Alignment = StringAlignment.Center;
					format.LineAlignment = StringAlignment.Center;
					format.Trimming = StringTrimming.EllipsisCharacter;
					if (vertical)
					{
						format.FormatFlags = format.FormatFlags | StringFormatFlags.DirectionVertical;
					}
					g.DrawString(s,
						font, br,
						new RectangleF(x,
							y - height, width, height), format);
				}
			}
		}
		#endregion
		#region #方法在 XY表指定的坐标上画一个弧形

		/// <summary>
		/// 在 XY表指定的坐标画一个弧形
		/// </summary>
		/// <param name="color">The color.</param>
		/// <param name="pwidth">The pwidth.</param>
		/// <param name="x">The x.</param>
		/// <param name="y">The y.</param>
		/// <param name="width">The width.</param>
		/// <param name="height">The height.</param>
		/// <param name="startAngle">The start angle.</param>
		/// <param name="sweepAngle">The sweep angle.</param>
		public void DrawArc(Color color, float pwidth, float x, float y,
			float width, float height,
			float startAngle, float sweepAngle)
		{
			// Angles are stored unchanged; the 180-degree offset is added only when painting, here
			// and on replay.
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
			using (Graphics g = Graphics.FromImage(_bitmap))
			{
				g.RotateTransform(_rotateangle);
				width = TransformWidth(width);
				height = TransformHeight(height);
				float rx = (float)(TransformY(y) * Math.Sin(_rotateangle / 180 * Math.PI) +
					   TransformX(x) * Math.Abs(Math.Cos(_rotateangle / 180 * Math.PI)));
				float ry = (float)(TransformY(y) * Math.Abs(Math.Cos(_rotateangle / 180 * Math.PI)) -
					TransformX(x) * Math.Sin(_rotateangle / 180 * Math.PI));
				x = rx;
				y = ry;
				using (Pen p = new Pen(color, pwidth))
				{
					g.SmoothingMode = SmoothingMode.AntiAlias;
					g.DrawArc(p, x,
						y - height,
						width,
						height,
						startAngle + 180,
						sweepAngle);
				}
			}
		}
		#endregion
		#region #方法在 XY表指定的坐标上画一个图片
		/// <summary>
		/// 在 XY表指定的坐标上画一个图片
		/// </summary>
		/// <param name="image">图片.</param>
		/// <param name="destRect">画图的区域及位置（XY表）.</param>
		/// <param name="srcRect">图片的大小（自然像素）.</param>
		/// <param name="imageAttrs">属性.</param>
		public void DrawImage(Image image, Rectangle destRect, Rectangle srcRect, ImageAttributes imageAttrs)
		{
			ArrayList Operate = new ArrayList();
			Operate.Add(DrawCommand.DrawImage);
			Operate.Add(image);
			Operate.Add(destRect);
			Operate.Add(srcRect);
			Operate.Add(imageAttrs);
			_operates.Add(Operate);
			using (Graphics g = Graphics.FromImage(_bitmap))
			{
				g.RotateTransform(_rotateangle);
				g.SmoothingMode = SmoothingMode.AntiAlias;
				// Each edge is truncated to int after mapping, so an image narrower than one pixel
				// after scaling comes out with zero width.
				g.DrawImage(image, new Rectangle((int)TransformX(destRect.X),
						(int)TransformY(destRect.Y) - (int)TransformHeight(destRect.Height),
						(int)TransformWidth(destRect.Width), (int)TransformHeight(destRect.Height)),
					srcRect.X, srcRect.Y, srcRect.Width, srcRect.Height, GraphicsUnit.Pixel, imageAttrs);
			}
		}
		#endregion
		#region #方法在 XY表指定的坐标上画一个图形扇区
		/// <summary>
		/// 在 XY表指定的坐标上画一个图形扇区
		/// </summary>
		/// <param name="color">颜色.</param>
		/// <param name="pwidth">扇区画笔线段的粗细.</param>
		/// <param name="x">XY表中的坐标.</param>
		/// <param name="y">XY表中的坐标.</param>
		/// <param name="width">单元中扇区的宽度.</param>
		/// <param name="height">单元中扇区的高度.</param>
		/// <param name="startAngle">开始角.</param>
		/// <param name="sweepAngle">sweepAngle.</param>
		public void DrawPie(Color color, float pwidth, float x, float y,
			float width, float height,
			float startAngle, float sweepAngle)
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
			using (Graphics g = Graphics.FromImage(_bitmap))
			{
				g.RotateTransform(_rotateangle);
				// Unlike DrawArc, this maps x and y into local variables first and then rotates
				// them, which gives the same result.
				x=TransformX(x);
				y=TransformY(y);
				width = TransformWidth(width);
				height = TransformHeight(height);
				float rx = (float)(y * Math.Sin(_rotateangle / 180 * Math.PI) +
									x * Math.Abs(Math.Cos(_rotateangle / 180 * Math.PI)));
				float ry = (float)(y * Math.Abs(Math.Cos(_rotateangle / 180 * Math.PI)) -
					x * Math.Sin(_rotateangle / 180 * Math.PI));
				x = rx;
				y = ry;
				using (Pen p = new Pen(color, pwidth))
				{
					g.SmoothingMode = SmoothingMode.AntiAlias;
					g.DrawPie(p, x,
						y - height,
						width,
						height,
						startAngle + 180,
						sweepAngle);
				}
			}
		}

		#endregion
		#region #方法在 XY表指定的坐标上画一个封闭线
		/// <summary>
		/// 在 XY表指定的坐标上画一个封闭线
		/// </summary>
		/// <param name="color">颜色.</param>
		/// <param name="pwidth">线条的粗细.</param>
		/// <param name="points">统计表的位置.</param>
		public void DrawPolygon(Color color, float pwidth, PointF[] points)
		{
			ArrayList Operate = new ArrayList();
			Operate.Add(DrawCommand.DrawPolygon);
			Operate.Add(color);
			Operate.Add(pwidth);
			// The caller's array is stored, not copied, so changing its points after this call
			// changes what later replays and Optimize see.
			Operate.Add(points);
			_operates.Add(Operate);
			using (Graphics g = Graphics.FromImage(_bitmap))
			{
				g.RotateTransform(_rotateangle);
				g.SmoothingMode = SmoothingMode.AntiAlias;
				PointF[] points2 = new PointF[points.Length];
				for (int i = 0; i < points.Length; i++)
				{
					points2[i] = new PointF(TransformX(points[i].X), 
						TransformY(points[i].Y));
				}
				using (Pen p = new Pen(color, pwidth))
				{
					g.DrawPolygon(p, points2);
				}
			}
		}

		#endregion
		#region #方法在 XY表指定的坐标上画一个矩形
		/// <summary>
		/// 在 XY表指定的坐标上画一个矩形
		/// </summary>
		/// <param name="color">矩形的颜色.</param>
		/// <param name="pwidth">矩形画笔线段的粗细.</param>
		/// <param name="x">矩形控件中(XY) 的位置.</param>
		/// <param name="y">矩形控件中(XY)的位置.</param>
		/// <param name="width">矩形的宽度.</param>
		/// <param name="height">矩形的高度.</param>
		public void DrawRectangle(Color color, float pwidth, float x, float y,
			float width, float height)
		{
			ArrayList Operate = new ArrayList();
			Operate.Add(DrawCommand.DrawRectangle);
			Operate.Add(color);
			Operate.Add(pwidth);
			Operate.Add(x);
			Operate.Add(y);
			Operate.Add(width);
			Operate.Add(height);
			// Pen width sits at index 2; Optimize drops an earlier rectangle only when this value
			// is no larger than a later matching one's.
			_operates.Add(Operate);
			using (Graphics g = Graphics.FromImage(_bitmap))
			{
				g.RotateTransform(_rotateangle);
				g.SmoothingMode = SmoothingMode.AntiAlias;
				x = TransformX(x);
				y = TransformY(y);
				width = TransformWidth(width);
				height = TransformHeight(height);
				float rx = (float)(y * Math.Sin(_rotateangle / 180 * Math.PI) +
									x * Math.Abs(Math.Cos(_rotateangle / 180 * Math.PI)));
				float ry = (float)(y * Math.Abs(Math.Cos(_rotateangle / 180 * Math.PI)) -
					x * Math.Sin(_rotateangle / 180 * Math.PI));
				x = rx;
				y = ry;
				using (Pen p = new Pen(color, pwidth))
				{
					g.DrawRectangle(p, x,
						y - height,
						width,
						height);
				}
			}
		}

		#endregion

		#region #方法在 XY表指定的坐标上画一个长方体
		/// <summary>
		/// 在 XY表指定的坐标上画一个长方体
		/// </summary>
		/// <param name="borderColor">The border color.</param>
		/// <param name="fillColor">The fill color.</param>
		/// <param name="borderWidth">The border width.</param>
		/// <param name="x">The x.</param>
		/// <param name="y">The y.</param>
		/// <param name="length">The length.</param>
		/// <param name="width">The width.</param>
		/// <param name="height">The height.</param>
		public void DrawCuboid(Color borderColor, Color fillColor,float borderWidth,
			float x, float y, float length,
			float width, float height)
		{
			ArrayList Operate = new ArrayList();
			Operate.Add(DrawCommand.DrawCuboid);
			Operate.Add(borderColor);
			Operate.Add(fillColor);
			Operate.Add(borderWidth);
			Operate.Add(x);
			Operate.Add(y);
			Operate.Add(length);
			Operate.Add(width);
			Operate.Add(height);
			_operates.Add(Operate);
			using (Graphics g = Graphics.FromImage(_bitmap))
			{
				g.RotateTransform(_rotateangle);
				g.SmoothingMode = SmoothingMode.AntiAlias;
				x = TransformX(x);
				y = TransformY(y);
				// Depth offset of length / √2 per axis, as in the replay case, which also
				// describes the six-point layout.
				float pointStarX=TransformWidth((float)(length / Math.Sqrt(2)));
				float pointStarY = TransformHeight((float)(length / Math.Sqrt(2)));
				width = TransformWidth(width);
				height = TransformHeight(height);
				float rx = (float)(y * Math.Sin(_rotateangle / 180 * Math.PI) +
									x * Math.Abs(Math.Cos(_rotateangle / 180 * Math.PI)));
				float ry = (float)(y * Math.Abs(Math.Cos(_rotateangle / 180 * Math.PI)) -
					x * Math.Sin(_rotateangle / 180 * Math.PI));
				x = rx;
				y = ry;
				PointF[] point = new PointF[6];
				point[0] = new PointF(x, y - height);
				point[1] = new PointF(x, y);
				point[2] = new PointF(x + width, y);
				point[3] = new PointF(x + width + pointStarX, y - pointStarY);
				point[4] = new PointF(x + width + pointStarX, y - pointStarY - height);
				point[5] = new PointF(x + pointStarX, y - pointStarY - height);
				PointF pointEnd=new PointF(x+width,y-height);
				using (Brush brush = new SolidBrush(fillColor))
				using (Brush brush2 = new SolidBrush(ControlPaint.Dark(fillColor)))
				{
					// Dark silhouette first, then the front face in the plain color. The border
					// uses a separate pen block afterwards, so the outline stays on top.
					g.FillPolygon(brush2,point);
					g.FillRectangle(brush, x, y - height,
							width, height);
				}
				using (Pen p = new Pen(borderColor,borderWidth))
				{
					g.DrawPolygon(p,point);
					g.DrawLine(p,point[0],pointEnd);
					g.DrawLine(p,pointEnd,point[4]);
					g.DrawLine(p,pointEnd,point[2]);
				}
			}
		}

		#endregion
		#region #方法在 XY表指定的坐标上填充一个椭圆
		/// <summary>
		/// 在 XY表指定的坐标上填充一个椭圆
		/// </summary>
		/// <param name="color">The color.</param>
		/// <param name="x">The x.</param>
		/// <param name="y">The y.</param>
		/// <param name="width">The width.</param>
		/// <param name="height">The height.</param>
		public void FillEllipse(Color color, float x, float y,
			float width, float height)
		{
			ArrayList Operate = new ArrayList();
			Operate.Add(DrawCommand.FillEllipse);
			Operate.Add(color);
			Operate.Add(x);
			Operate.Add(y);
			Operate.Add(width);
			Operate.Add(height);
			// Filled shapes have no pen width, so the box starts at index 2 instead of 3.
			_operates.Add(Operate);
			using (Graphics g = Graphics.FromImage(_bitmap))
			{
				g.RotateTransform(_rotateangle);
				x = TransformX(x);
				y = TransformY(y);
				width = TransformWidth(width);
				height = TransformHeight(height);
				float rx = (float)(y * Math.Sin(_rotateangle / 180 * Math.PI) +
									x * Math.Abs(Math.Cos(_rotateangle / 180 * Math.PI)));
				float ry = (float)(y * Math.Abs(Math.Cos(_rotateangle / 180 * Math.PI)) -
					x * Math.Sin(_rotateangle / 180 * Math.PI));
				x = rx;
				y = ry;
				using (Brush b = new SolidBrush(color))
				{
				g.SmoothingMode = SmoothingMode.AntiAlias;
				g.FillEllipse(b, x,
						y - height,
						width,
						height);
				}
			}
		}

		#endregion
		#region #方法在 XY表指定的坐标上填充一个图形扇区
		/// <summary>
		/// 在 XY表指定的坐标上填充一个图形扇区
		/// </summary>
		/// <param name="color">图形扇区颜色.</param>
		/// <param name="x">XY表中位置.</param>
		/// <param name="y">XY表中位置.</param>
		/// <param name="width">单元中填充扇区的宽度.</param>
		/// <param name="height">高度单元中填充扇区的.</param>
		/// <param name="startAngle">开始角.</param>
		/// <param name="sweepAngle">sweepAngle.</param>
		public void FillPie(Color color, float x, float y,
			float width, float height,
			float startAngle, float sweepAngle)
		{
			ArrayList Operate = new ArrayList();
			Operate.Add(DrawCommand.FillPie);
			Operate.Add(color);
			Operate.Add(x);
			Operate.Add(y);
			Operate.Add(width);
			Operate.Add(height);
			Operate.Add(startAngle);
			Operate.Add(sweepAngle);
			// Start and sweep at indexes 6 and 7 are the angles Optimize compares for pies.
			_operates.Add(Operate);
			using (Graphics g = Graphics.FromImage(_bitmap))
			{
				g.RotateTransform(_rotateangle);
				x = TransformX(x);
				y = TransformY(y);
				width = TransformWidth(width);
				height = TransformHeight(height);
				float rx = (float)(y * Math.Sin(_rotateangle / 180 * Math.PI) +
									x * Math.Abs(Math.Cos(_rotateangle / 180 * Math.PI)));
				float ry = (float)(y * Math.Abs(Math.Cos(_rotateangle / 180 * Math.PI)) -
					x * Math.Sin(_rotateangle / 180 * Math.PI));
				x = rx;
				y = ry;
				using (Brush b = new SolidBrush(color))
				{
					g.SmoothingMode = SmoothingMode.AntiAlias;
					g.FillPie(b, x,
						y - height,
						width,
						height,
						startAngle + 180,
						sweepAngle);
				}
			}
		}
		#endregion
		#region #方法在 XY表指定的坐标上填充一个多边形区域
		/// <summary>
		/// 在 XY表指定的坐标上填充一个多边形区域
		/// </summary>
		/// <param name="color">图形扇区的颜色.</param>
		/// <param name="points">统计表的位置.</param>
		public void FillPolygon(Color color, PointF[] points)
		{
			ArrayList Operate = new ArrayList();
			Operate.Add(DrawCommand.FillPolygon);
			Operate.Add(color);
			Operate.Add(points);
			_operates.Add(Operate);
			using (Graphics g = Graphics.FromImage(_bitmap))
			{
				g.RotateTransform(_rotateangle);
				// No rotation anchor adjustment is made: vertices go through TransformX and
				// TransformY only and are drawn through the rotated Graphics.
				PointF[] points2 = new PointF[points.Length];
				for (int i = 0; i < points.Length; i++)
				{
					points2[i] = new PointF(TransformX(points[i].X), 
						TransformY(points[i].Y));
				}
				using (Brush b = new SolidBrush(color))
				{
					g.SmoothingMode = SmoothingMode.AntiAlias;
					g.FillPolygon(b, points2);
				}
			}
		}
		#endregion
		#region #方法在 XY表指定的坐标上填充一个矩形区
		/// <summary>
		/// 在 XY表指定的坐标上填充一个矩形区
		/// </summary>
		/// <param name="color">矩形的颜色.</param>
		/// <param name="x">XY表该矩形的位置 </param>
		/// <param name="y">XY表该矩形的位置 </param>
		/// <param name="width">矩形的宽度.</param>
		/// <param name="height">矩形的高度.</param>
		public void FillRectangle(Color color, float x, float y,
			float width, float height)
		{
			ArrayList Operate = new ArrayList();
			Operate.Add(DrawCommand.FillRectangle);
			Operate.Add(color);
			Operate.Add(x);
			Operate.Add(y);
			Operate.Add(width);
			Operate.Add(height);
			// FillRectangle records are the only ones where Optimize may drop the later record
			// instead of the earlier one.
			_operates.Add(Operate);
			using (Graphics g = Graphics.FromImage(_bitmap))
			{
				g.RotateTransform(_rotateangle);
				x = TransformX(x);
				y = TransformY(y);
				width = TransformWidth(width);
				height = TransformHeight(height);
				float rx = (float)(y * Math.Sin(_rotateangle / 180 * Math.PI) +
									x * Math.Abs(Math.Cos(_rotateangle / 180 * Math.PI)));
				float ry = (float)(y * Math.Abs(Math.Cos(_rotateangle / 180 * Math.PI)) -
					x * Math.Sin(_rotateangle / 180 * Math.PI));
				x = rx;
				y = ry;
				using (Brush b = new SolidBrush(color))
				{
					g.SmoothingMode = SmoothingMode.AntiAlias;
					g.FillRectangle(b, x,
						y - height,
						width,
						height);
				}
			}
		}
		#endregion
		/// <summary>
		/// 清除所有图形并重绘背景
		/// </summary>
		public void Clear()
		{
			// Empties the queue and paints the background once. The accumulated rotation angle is
			// left as it is, so later immediate draws still use it.
			_operates.Clear();
			using (Graphics g = Graphics.FromImage(_bitmap))
			{
				if (_multibackcolor)
				{
					// Same background painting as Draw, so a cleared image matches the start of a
					// replay.
					using (LinearGradientBrush BgBrush = new LinearGradientBrush(new Rectangle(0, 0, _bitmap.Width, _bitmap.Height), BackColor, BackColor2, LinearGradientMode.Vertical))
					{
						g.FillRectangle(BgBrush, new Rectangle(-1, -1, _bitmap.Width + 2, _bitmap.Height + 2));
					}
				}
				else
				{
					g.Clear(BackColor);
				}
			}
		}
		#region #方法将旋转转换成指定坐标
		/// <summary>
		/// 将原点旋转到指定坐标
		/// </summary>
		/// <param name="angle">The angle.</param>
		public void RotateTransform(float angle)
		{
			ArrayList operate = new ArrayList();
			operate.Add(DrawCommand.RotateTransform);
			operate.Add(angle);
			// Queued like a shape, so replay applies the rotation at the same point in the
			// sequence.
			_operates.Add(operate);
			using (Graphics g = Graphics.FromImage(_bitmap))
			{
				g.SmoothingMode = SmoothingMode.AntiAlias;
				// Rotating this short-lived Graphics has no effect on later calls; the stored angle,
				// which each later draw call applies to its own Graphics, and the recorded entry
				// carry the rotation forward.
				g.RotateTransform(angle);
				// Degrees add up across calls: two calls of 45 give 90 for every later draw.
				_rotateangle += angle;
			}
		}
		#endregion
		#region #方法设定轴X的上限和下限
		/// <summary>
		/// 设定轴X的上限和下限
		/// </summary>
		/// <param name="min">最低点.</param>
		/// <param name="max">最高点.</param>
		protected void SetX(float min, float max)
		{
			// Sets both bounds together, so a new range may lie wholly past the old one, which
			// setting MinX and MaxX one at a time could reject. Non-finite input is ignored, and
			// nothing happens when both bounds already match.
			if (
				float.IsInfinity(min) ||
				float.IsNaN(min) ||
				float.IsNegativeInfinity(min) ||
				float.IsPositiveInfinity(min) ||
				float.IsInfinity(max) ||
				float.IsNaN(max) ||
				float.IsNegativeInfinity(max) ||
				float.IsPositiveInfinity(max))
			{
				return ;
			}
			if (_minX != min ||
				_maxX != max)
			{
				// Only min > max is refused. min == max is stored, after which TransformX and
				// TransformWidth return 0 for every value. Example: SetX(20, 30) from 0..10
				// succeeds here, while MinX = 20 alone would be dropped because 20 is not below
				// 10.
				if (min > max)
				{
					return ;
				}
				_minX = min;
				_maxX = max;
				Draw();
			}
		}
		#endregion
		#region #方法Along Y axis sets the upper and lower
		protected void SetY(float min, float max)
		{
			// Same rules as SetX on the Y axis, including acceptance of min equal to max, which
			// collapses every mapped Y to 0.
			if (
				float.IsInfinity(min) ||
				float.IsNaN(min) ||
				float.IsNegativeInfinity(min) ||
				float.IsPositiveInfinity(min) ||
				float.IsInfinity(max) ||
				float.IsNaN(max) ||
				float.IsNegativeInfinity(max) ||
				float.IsPositiveInfinity(max))
			{
				return ;
			}
			if (_minY != min ||
				_maxY != max)
			{
				if (min > max)
				{
					return ;
				}
				_minY = min;
				_maxY = max;
				Draw();
			}
		}
		#endregion
	}
}
