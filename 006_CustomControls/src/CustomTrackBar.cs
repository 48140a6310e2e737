/*
 * A horizontal slider control that draws its track as two images split at the thumb's position,
 * then a thumb image centred on that point, with one key colour shown as transparent. The range,
 * the value and the images are set through properties that repaint the control. Mouse clicks,
 * drags and the Left/Right keys change the value and raise ValueChanged. Pressing on the thumb
 * sets a pushed flag, and OnMouseMove drags only while that flag is set, while a click elsewhere
 * jumps straight to the value under the pointer. OnPaint and IsInButtonRegion compute the thumb's
 * pixel position with the same formula, and Point2Value maps an x coordinate back to a value.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace CustomControls
{
	public class CustomTrackBar: Control
	{
		/// <summary>
		/// Pixels left empty at each end, so the value range maps onto Width minus twice this
		/// amount.
		/// </summary>
		private static readonly int HPadding=8;
		/// <summary>
		/// Handlers added through ValueChanged; it is null while none are attached.
		/// </summary>
		private EventHandler m_OnValueChanged;

		private Image _trackImage;
		private Image _trackPushedImage;
		private Image _leftImage;
		private Image _rightImage;
		/// <summary>
		/// Pixels of this colour are made transparent in every image drawn, through SetColorKey.
		/// </summary>
		private Color _colorkey = Color.Magenta;

		private int _currentValue = 0;
		private int _minValue = 0;
		private int _maxValue = 100;

		private Size  _trackButtonSize = new Size(10,10);
		private bool _isPushed = false;

		public CustomTrackBar()
		{
			// All drawing happens in OnPaint into a buffer, and the control repaints on resize
			// because every position depends on Width.
			SetStyle(ControlStyles.SupportsTransparentBackColor|ControlStyles.UserPaint|ControlStyles.ResizeRedraw|ControlStyles.AllPaintingInWmPaint|ControlStyles.OptimizedDoubleBuffer,true);
			MinimumSize = new Size(16,32);
		}
		
		#region Public Propertys

		public Image TrackImage
		{
			get {return _trackImage;}
			set { _trackImage = value;	this.Invalidate();}
		}

		public Image TrackPushedImage
		{
			get {return _trackPushedImage;}
			set { _trackPushedImage = value;	this.Invalidate();}
		}

		public Image LeftTrackImage
		{
			get {return _leftImage;}
			set { _leftImage = value;	this.Invalidate();}
		}

		public Image RightTrackImage
		{
			get {return _rightImage;}
			set { _rightImage = value;	this.Invalidate();}
		}

		public Color ColorKey
		{
			get {return _colorkey;}
			set
			{
				if(_colorkey.ToArgb()!=value.ToArgb())
				{
					_colorkey = value;
					this.Invalidate();
				}
			}
		}

		public Size ButtonSize
		{
			get{return _trackButtonSize;}
			set {_trackButtonSize = value; this.Invalidate();}
		}

		public int CurrentValue
		{
			get{return _currentValue;}
			
			// Repaints only when the value differs, and never raises ValueChanged.
			set
			{
				if (_currentValue!=value)
				{
					_currentValue = value;		
					this.Invalidate();
				}
			}
		}

		public int MinValue
		{
			get{return _minValue;}
			set
			{
				_minValue = value;			
				this.Invalidate();
			}
		}

		public int MaxValue
		{
			get{return _maxValue;}
			set
			{
				_maxValue = value;			
				this.Invalidate();
			}
		}


		public event EventHandler ValueChanged
		{
			add{m_OnValueChanged+=value;	}
			remove{m_OnValueChanged-=value;	}
		}
		#endregion

		#region Override Methods

		protected override void OnPaint(PaintEventArgs pe)
		{
			// Nothing is drawn until these three images are set, while TrackPushedImage may stay
			// null.
			if(_rightImage==null || _leftImage==null || _trackImage==null)
				return;

			// Also keeps the division in the next line from having a zero divisor.
			if(_minValue>=_maxValue)
				return;

			// For example, Width 116, range 0 to 100 and value 25 give 8 + (int)(100 * 25 / 100) =
			// 33.
			int pos = HPadding + (int)((float)(this.Width-HPadding*2) * (float)(_currentValue-_minValue)/(_maxValue-_minValue));

			int maxHeight = Math.Max(_leftImage.Height,_rightImage.Height);
			Rectangle allRect = new Rectangle(HPadding, (this.Height-maxHeight)/2, this.Width-HPadding*2,maxHeight);
			// The left image stretches from the padding to the thumb and the right image from the
			// thumb to the far padding, so the seam moves with the value.
			Rectangle leftRect = new Rectangle(HPadding, (this.Height-_leftImage.Height)/2,pos-HPadding,_leftImage.Height);	
			Rectangle rightRect = new Rectangle(pos, (this.Height- _rightImage.Height)/2,this.Width-HPadding - pos, _rightImage.Height);

			Rectangle buttonRect = new Rectangle(pos-_trackButtonSize.Width/2,(Height-_trackButtonSize.Height)/2,_trackButtonSize.Width,_trackButtonSize.Height);


			pe.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

			using(ImageAttributes attr = new ImageAttributes())
			{
				attr.SetColorKey(_colorkey,_colorkey);
				pe.Graphics.DrawImage(_leftImage,leftRect,0,0,_leftImage.Width,_leftImage.Height,GraphicsUnit.Pixel,attr);

				pe.Graphics.DrawImage(_rightImage,rightRect,0,0,_rightImage.Width,_rightImage.Height,GraphicsUnit.Pixel,attr);
				pe.Graphics.DrawRectangle(Pens.Gray,allRect);

				
				// Falls back to the normal thumb image when no pushed image is set.
				if (_isPushed)
				{
					if(_trackPushedImage!=null)
					pe.Graphics.DrawImage(_trackPushedImage,buttonRect,0,0,_trackPushedImage.Width,_trackPushedImage.Height,GraphicsUnit.Pixel,attr);
					else
						pe.Graphics.DrawImage(_trackImage,buttonRect,0,0,_trackImage.Width,_trackImage.Height,GraphicsUnit.Pixel,attr);		
				}
				else
				{
					pe.Graphics.DrawImage(_trackImage,buttonRect,0,0,_trackImage.Width,_trackImage.Height,GraphicsUnit.Pixel,attr);		
				}
		
			}
		

			base.OnPaint(pe);
		}
		
		protected override void OnMouseDown(MouseEventArgs e)
		{
			this.Focus();
			// Hit-tests against the thumb rectangle computed from the current value.
			if(IsInButtonRegion(e.X,e.Y))
			{
				_isPushed = true;
				Invalidate();
			}
			else 
			{
				_isPushed = false;
				// A click inside the padding maps outside the range and only repaints.
				int vl = Point2Value(e.X,e.Y);
				if( vl>=_minValue && vl<=_maxValue)
				{
					if(_currentValue!=vl)
					{
						_currentValue = vl;
						this.Invalidate();				
						// Raised only when the value actually changes, after the repaint is
						// requested.
						if(m_OnValueChanged!=null)
							m_OnValueChanged(this,EventArgs.Empty);
					}
					else
					{
						Invalidate();
					}
				}
				else
				{
					Invalidate();
				}
			}
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{			
			_isPushed = false;	
			base.OnMouseUp(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			// Dragging works only after a press that started on the thumb.
			if (_isPushed)
			{
				int vl = Point2Value(e.X,e.Y);
				if( vl>=_minValue && vl<=_maxValue)
				{
					if(_currentValue!=vl)
					{
						_currentValue = vl;
						this.Invalidate();				
						if(m_OnValueChanged!=null)
							m_OnValueChanged(this,EventArgs.Empty);
					}
					else
					{
						Invalidate();
					}
				}
				else
				{
					Invalidate();
				}
			}
	
			base.OnMouseMove (e);
		}

		/// <summary>
		/// Taking the arrow keys here keeps them from moving focus to another control. Other
		/// dialog keys, such as Tab, are passed on to the base handling.
		/// </summary>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			this.Focus();
			if(keyData==Keys.Left)
			{
				if(_currentValue>_minValue)
				{
					// Each key press moves the value one step and stops at the range ends.
					this._currentValue--;
					this.Invalidate();
					if(m_OnValueChanged!=null)
						m_OnValueChanged(this,EventArgs.Empty);
				}
			}
			else if(keyData==Keys.Right)
			{
				if(_currentValue<_maxValue)
				{
					_currentValue++;
					Invalidate();
					if(m_OnValueChanged!=null)
						m_OnValueChanged(this,EventArgs.Empty);
				}
			}
			// The arrow keys are reported as handled so focus stays here, and Up and Down are
			// swallowed without changing the value.
			return (keyData==Keys.Left || keyData==Keys.Right || keyData==Keys.Up || keyData==Keys.Down) || base.ProcessDialogKey(keyData);
		}

		protected override void OnLostFocus(EventArgs e)
		{
			Invalidate();		
			base.OnLostFocus (e);
		}

		#endregion

		#region Private Methods

		private bool IsInButtonRegion(int x,int y)
		{
			if (_trackImage==null)
				return false;

			int pos = HPadding + (int)((float)(this.Width-HPadding*2) * (float)(_currentValue-_minValue)/(_maxValue-_minValue));
			Rectangle buttonRect = new Rectangle(pos-_trackButtonSize.Width/2,(Height-_trackButtonSize.Height)/2,_trackButtonSize.Width,_trackButtonSize.Height);
			
			return buttonRect.Contains(x,y);
		}

		private int Point2Value(int x,int y)
		{
			// Reverses the position formula. For example, Width 116, range 0 to 100 and x = 58
			// give (int)(50 / 100 * 100) = 50, and the cast truncates toward zero.
			return _minValue + (int)((float)(x-HPadding) / (float)(Width-HPadding*2) * (_maxValue-_minValue));
		}
		#endregion

	}
}
