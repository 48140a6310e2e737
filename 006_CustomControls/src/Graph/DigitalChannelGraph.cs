/*
 * Draws two horizontal level bars, a short Adj Channel bar and a taller QAM bar, each ending at
 * its value on a dual dBmV/dBuV axis. Each bar is framed by its [Min, Max] location box, and
 * optionally by a wider "another" box. The fill colour classifies the value: normal inside [Min,
 * Max], warning inside only the another range when that range is shown, failed otherwise. Setters
 * keep AnotherMin ≤ Min and AnotherMax ≥ Max, and redraw when AutoRefresh is on. As with the other
 * graphs, nothing is drawn until ResumeDraw sets the draw flag.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using CustomControls.Graph.ImageDraw;

namespace CustomControls.Graph
{
	public class DigitalChannelGraph : DrawBox,IDigitalChannelGraph
	{
		private float _qam;
		private float _adj;
		private float _minQam;
		private float _minAdj;
		private float _maxQam;
		private float _maxAdj;
		private float _anotherMinQam;
		private float _anotherMinAdj;
		private float _anotherMaxQam;
		private float _anotherMaxAdj;
		/// <summary>
		/// Stays false until ResumeDraw, so the constructor's and the setters' Redraw calls are
		/// no-ops before then.
		/// </summary>
		private bool _canDraw=false;
		private bool _showAnotherLocation;
		private bool _qamVisible=true;
		private bool _adjVisible=true;
		private bool _qamLocationVisible=true;
		private bool _adjLocationVisible=true;
		private bool _autoRefresh=true;
		private Color _normalColor=Color.FromArgb(102,153,255);
		private Color _warningColor=Color.Gold;
		private Color _failedColor=Color.Red;
		private Color _locationColor=Color.Black;
		private Color _anotherLocationColor=Color.Red;
		private string _caption="QAM";
		private string _caption1="Adj Channel";

		public DigitalChannelGraph()
		{
			SetStyle(
				ControlStyles.UserPaint |
				ControlStyles.ResizeRedraw |
				ControlStyles.SupportsTransparentBackColor |
				ControlStyles.AllPaintingInWmPaint |
				ControlStyles.OptimizedDoubleBuffer,
				true);
			MinX=-20;
			MaxX=40;
			base.MaxY=70;
			base.MinY=0;
			Redraw();
		}
		public bool AutoRefresh
		{
			set 
			{ 
				_autoRefresh=value;
				if(value)
					Redraw();
			}
			get { return _autoRefresh; }
		}
		public bool ShowAnotherLocation
		{
			set
			{
				// Turning the wider range on re-widens the another bounds so they enclose [Min,
				// Max] before the outer box is drawn.
				if(_showAnotherLocation!=value)
				{
					if(value)
					{
						if(_anotherMinQam>_minQam)
							_anotherMinQam=_minQam;
						if(_anotherMinAdj>_minAdj)
							_anotherMinAdj=_minAdj;
						if(_anotherMaxAdj<_maxAdj)
							_anotherMaxAdj=_maxAdj;
						if(_anotherMaxQam<_maxQam)
							_anotherMaxQam=_maxQam;
					}
					_showAnotherLocation=value;
					if(_autoRefresh)
						Redraw();
				}
			}
			get{return _showAnotherLocation;}
		}
		[Category("QAM Value")]
		public float QAM
		{
			set
			{
				if(Single.IsInfinity(value) || Single.IsNaN(value) || Single.IsNegativeInfinity(value) || Single.IsPositiveInfinity(value)) return ;
				if(_qam!=value)
				{
					_qam=value;
					if(_autoRefresh)
						Redraw();
				}
			}
			get{return _qam;}
		}
		[Category("Adj Channel Value")]
		public float Adj
		{
			set
			{
				if(Single.IsInfinity(value) || Single.IsNaN(value) || Single.IsNegativeInfinity(value) || Single.IsPositiveInfinity(value)) return ;
				if(_adj!=value)
				{
					_adj=value;
					if(_autoRefresh)
						Redraw();
				}
			}
			get{return _adj;}
		}
		[Category("QAM Value")]
		public float MaxQAM
		{
			set
			{
				if(Single.IsInfinity(value) || Single.IsNaN(value) || Single.IsNegativeInfinity(value) || Single.IsPositiveInfinity(value)) return ;
				if(_maxQam!=value)
				{
					_maxQam=value;
					// Raising Max drags AnotherMax up with it, which keeps the outer box around
					// the inner one. For example, Max 10 with AnotherMax 8 makes AnotherMax 10.
					if(_anotherMaxQam<_maxQam)
						_anotherMaxQam=_maxQam;
					if(_autoRefresh)
						Redraw();
				}
			}
			get{return _maxQam;}
		}
		[Category("QAM Value")]
		public float AnotherMaxQAM
		{
			set
			{
				if(Single.IsInfinity(value) || Single.IsNaN(value) || Single.IsNegativeInfinity(value) || Single.IsPositiveInfinity(value)) return ;
				// A value inside the Max bound is rejected rather than clamped. The redraw below
				// happens only when the another range is shown, because otherwise the value
				// affects neither the boxes nor the colour.
				if(value<_maxQam)
					return;
				if(_anotherMaxQam!=value)
				{
					_anotherMaxQam=value;
					if(_showAnotherLocation&&_autoRefresh)
						Redraw();
				}
			}
			get{return _anotherMaxQam;}
		}
		[Category("Adj Channel Value")]
		public float MaxAdj
		{
			set
			{
				if(Single.IsInfinity(value) || Single.IsNaN(value) || Single.IsNegativeInfinity(value) || Single.IsPositiveInfinity(value)) return ;
				if(_maxAdj!=value)
				{
					_maxAdj=value;
					if(_anotherMaxAdj<_maxAdj)
						_anotherMaxAdj=_maxAdj;
					if(_autoRefresh)
						Redraw();
				}
			}
			get{return _maxAdj;}
		}
		[Category("QAM Value")]
		public float AnotherMaxAdj
		{
			set
			{
				if(Single.IsInfinity(value) || Single.IsNaN(value) || Single.IsNegativeInfinity(value) || Single.IsPositiveInfinity(value)) return ;
				if(value<_maxAdj)
					return;
				if(_anotherMaxAdj!=value)
				{
					_anotherMaxAdj=value;
					if(_showAnotherLocation&&_autoRefresh)
						Redraw();
				}
			}
			get{return _anotherMaxAdj;}
		}
		[Category("QAM Value")]
		public float MinQAM
		{
			set
			{
				if(Single.IsInfinity(value) || Single.IsNaN(value) || Single.IsNegativeInfinity(value) || Single.IsPositiveInfinity(value)) return ;
				if(_minQam!=value)
				{
					_minQam=value;
					// Lowering Min pushes AnotherMin down to match, the mirror of the Max setters.
					if(_anotherMinQam>_minQam)
						_anotherMinQam=_minQam;
					if(_autoRefresh)
						Redraw();
				}
			}
			get{return _minQam;}
		}
		[Category("QAM Value")]
		public float AnotherMinQAM
		{
			set
			{
				if(Single.IsInfinity(value) || Single.IsNaN(value) || Single.IsNegativeInfinity(value) || Single.IsPositiveInfinity(value)) return ;
				// A value above Min would put the outer box inside the inner one, so it is
				// ignored.
				if(value>_minQam)
					return;
				if(_anotherMinQam!=value)
				{
					_anotherMinQam=value;
					if(_showAnotherLocation&&_autoRefresh)
						Redraw();
				}
			}
			get{return _anotherMinQam;}
		}
		[Category("Adj Channel Value")]
		public float MinAdj
		{
			set
			{
				if(Single.IsInfinity(value) || Single.IsNaN(value) || Single.IsNegativeInfinity(value) || Single.IsPositiveInfinity(value)) return ;
				if(_minAdj!=value)
				{
					_minAdj=value;
					if(_anotherMinAdj>_minAdj)
						_anotherMinAdj=_minAdj;
					if(_autoRefresh)
						Redraw();
				}
			}
			get{return _minAdj;}
		}
		[Category("QAM Value")]
		public float AnotherMinAdj
		{
			set
			{
				if(Single.IsInfinity(value) || Single.IsNaN(value) || Single.IsNegativeInfinity(value) || Single.IsPositiveInfinity(value)) return ;
				if(value>_minAdj)
					return;
				if(_anotherMinAdj!=value)
				{
					_anotherMinAdj=value;
					if(_showAnotherLocation&&_autoRefresh)
						Redraw();
				}
			}
			get{return _anotherMinAdj;}
		}
		public override float MaxX
		{
			get { return base.MaxX; }
			set{base.MaxX=value;if(_autoRefresh) Redraw();}
		}
		public override float MinX
		{
			get { return base.MinX; }
			set{base.MinX=value;if(_autoRefresh) Redraw();}
		}

		public override float MinY
		{
			get { return base.MinY; }
			set{base.MinY=value;if(_autoRefresh)Redraw();}
		}

		public override float MaxY
		{
			get { return base.MaxY; }
			set{base.MaxY=value;if(_autoRefresh)Redraw();}
		}
		public bool QAMVisible
		{
			set{_qamVisible=value;if(_autoRefresh)Redraw();}
			get{return _qamVisible;}
		}
		public bool AdjVisible
		{
			set{_adjVisible=value;if(_autoRefresh)Redraw();}
			get{return _adjVisible;}
		}
		public bool QAMLocationVisible
		{
			set{_qamLocationVisible=value;if(_autoRefresh)Redraw();}
			get{return _qamLocationVisible;}
		}
		public bool AdjLocationVisible
		{
			set{_adjLocationVisible=value;if(_autoRefresh)Redraw();}
			get{return _adjLocationVisible;}
		}
		public Color NormalColor
		{
			set
			{
				// Colours are compared by ARGB value, so assigning a named colour equal to the
				// current one causes no redraw.
				if(_normalColor.ToArgb()!=value.ToArgb())
				{
					_normalColor=value;
					if(_autoRefresh)Redraw();
				}
			}
			get{return _normalColor;}
		}
		public Color WarningColor
		{
			set
			{
				if(_warningColor.ToArgb()!=value.ToArgb())
				{
					_warningColor=value;
					if(_autoRefresh)Redraw();
				}
			}
			get{return _warningColor;}
		}
		public Color FailedColor
		{
			set
			{
				if(_failedColor.ToArgb()!=value.ToArgb())
				{
					_failedColor=value;
					if(_autoRefresh)Redraw();
				}
			}
			get{return _failedColor;}
		}
		public Color LocationColor
		{
			set
			{
				if(_locationColor.ToArgb()!=value.ToArgb())
				{
					_locationColor=value;
					if(_autoRefresh)Redraw();
				}
			}
			get{return _locationColor;}
		}
		public Color AnotherLocatoinColor
		{
			set
			{
				if(_anotherLocationColor.ToArgb()!=value.ToArgb())
				{
					_anotherLocationColor=value;
					if(_autoRefresh)Redraw();
				}
			}
			get{return _anotherLocationColor;}
		}
		public string Caption
		{
			set
			{
				// Null captions are ignored, so the bar label is never null when Redraw draws it.
				if(value!=null)
				{
					if(_caption!=value)
					{
						_caption=value;
						if(_autoRefresh)Redraw();
					}
				}
			}
			get{return _caption;}
		}
		public string Caption1
		{
			set
			{
				if(value!=null)
				{
					if(_caption1!=value)
					{
						_caption1=value;
						if(_autoRefresh)Redraw();
					}
				}
			}
			get{return _caption1;}
		}
		public override void SuspendDraw()
		{
			_canDraw=false;
			base.SuspendDraw();
		}

		public override void ResumeDraw()
		{
			_canDraw=true;
			Redraw();
			base.ResumeDraw();
		}

		protected override void OnFontChanged(EventArgs e)
		{
			if(_autoRefresh)
				Redraw();
			base.OnFontChanged (e);
		}

		protected override void OnForeColorChanged(EventArgs e)
		{
			if(_autoRefresh)
				Redraw();
			base.OnForeColorChanged (e);
		}

		private void Redraw()
		{
			if(!_canDraw)return;

			Clear();

			// The horizontal axis sits 10 units above MinY and is inset 5 units from each side;
			// the vertical axis below starts at the same corner.
			DrawLine(Color.Black,1,MinX+5,MinY+10,MaxX-5,MinY+10);
			
			// The cast applies before the division, so this counts whole 5-unit ticks. For
			// example, MinX -20 and MaxX 40 give (60-10)/5 = 10 ticks.
			int length=(int)(MaxX-MinX-10)/5;
			Font font=new Font("Arial",8f);
			// This rounds MinX up to a multiple of 5. C# % keeps the sign, so -17 steps up to -15.
			int offset=(int)MinX;
			while(offset%5!=0) offset++;
			for(int loop=0;loop<length;loop++)
			{
				DrawLine(Color.Black,1,offset+5+loop*5,MinY+8,offset+5+loop*5,MinY+12);
				// Only multiples of 10 get labels. The upper label is the dBmV value and the lower
				// one adds 60 for dBuV, so -10 prints as -10 and +50.
				if((offset+5+loop*5)%10==0)
				{
					string begin=(offset+5+loop*5).ToString();
					string end=(offset+5+loop*5+60).ToString();
					// A plus sign is added to positive values only; zero and negative strings
					// already begin with '0' or '-'.
					if(begin[0]!='-'&&begin[0]!='0')begin="+"+begin;
					if(end[0]!='-'&&end[0]!='0')end="+"+end;
					DrawString(begin,font,Color.Black,offset+5+loop*5-5,MinY+3,10,5);
					DrawString(end ,font,Color.Black,offset+5+loop*5-5,MinY+12,10,5);
				}
			}
			DrawString("dBmV",font,Color.Black,MaxX-10,MinY+3,10,5);
			DrawString("dBuV",font,Color.Black,MaxX-10,MinY+12,10,5);

			DrawLine(Color.Black,1,MinX+5,MinY+10,MinX+5,MaxY-5);
			// The drawable height above the axis is split into 6.5 QAM units, and adjHeight is
			// half of one. The Adj bar spans 0.5 to 1.5 units and the QAM bar spans 2 to 6 units,
			// which leaves half a unit below the axis end at MaxY-5. With MinY 0 and MaxY 70, one
			// unit is about 8.46.
			float qamHeight=(MaxY-MinY-15)/6.5f;
			float adjHeight=(MaxY-MinY-15)/13f;

			if(_adjVisible)
			{
				if(_adjLocationVisible)
				{
					// The outer box is drawn first so the inner location box stays visible on top.
					// Both boxes start one unit lower and are two units taller than the bar, so
					// they frame it.
					if(_showAnotherLocation)
						DrawRectangle(_anotherLocationColor,1.5f,_anotherMinAdj,MinY+9+adjHeight,_anotherMaxAdj-_anotherMinAdj,qamHeight+2);
					DrawRectangle(_locationColor,1.5f,_minAdj,MinY+9+adjHeight,_maxAdj-_minAdj,qamHeight+2);
					// Bars start at the vertical axis (MinX+5) with width value-(MinX+5), so the
					// right end lands at the value. Example with Min 0, Max 10, AnotherMin -5,
					// AnotherMax 15: a value of 12 is warning while the another range is shown and
					// failed when it is hidden.
					if(_adj>=_minAdj&&_adj<=_maxAdj)
						FillRectangle(_normalColor,MinX+5,MinY+10+adjHeight,_adj-MinX-5,qamHeight);
					else
					{
						if(_showAnotherLocation)
						{
							if(_adj>=_anotherMinAdj&&_adj<=_anotherMaxAdj)
								FillRectangle(_warningColor,MinX+5,MinY+10+adjHeight,_adj-MinX-5,qamHeight);
							else
								FillRectangle(_failedColor,MinX+5,MinY+10+adjHeight,_adj-MinX-5,qamHeight);
						}
						else
							FillRectangle(_failedColor,MinX+5,MinY+10+adjHeight,_adj-MinX-5,qamHeight);
					}
				}
				else
					FillRectangle(_normalColor,MinX+5,MinY+10+adjHeight,_adj-MinX-5,qamHeight);
				// The caption uses the bar's own rectangle, so its space shrinks with the value.
				DrawString(_caption1,font,Color.Black,MinX+5,MinY+10+adjHeight,_adj-MinX-5,qamHeight);
			}

			if(_qamVisible)
			{
				if(_qamLocationVisible)
				{
					// The QAM layout repeats the Adj layout, positioned two units up and four
					// units tall.
					if(_showAnotherLocation)
						DrawRectangle(_anotherLocationColor,1.5f,_anotherMinQam,MinY+9+4*adjHeight,_anotherMaxQam-_anotherMinQam,4*qamHeight+2);
					DrawRectangle(_locationColor,1.5f,_minQam,MinY+9+4*adjHeight,_maxQam-_minQam,4*qamHeight+2);
					if(_qam>=_minQam&&_qam<=_maxQam)
						FillRectangle(_normalColor,MinX+5,MinY+10+4*adjHeight,_qam-MinX-5,4*qamHeight);
					else
					{
						if(_showAnotherLocation)
						{
							if(_qam>=_anotherMinQam&&_qam<=_anotherMaxQam)
								FillRectangle(_warningColor,MinX+5,MinY+10+4*adjHeight,_qam-MinX-5,4*qamHeight);
							else
								FillRectangle(_failedColor,MinX+5,MinY+10+4*adjHeight,_qam-MinX-5,4*qamHeight);
						}
						else
							FillRectangle(_failedColor,MinX+5,MinY+10+4*adjHeight,_qam-MinX-5,4*qamHeight);
					}
				}
				else
					FillRectangle(_normalColor,MinX+5,MinY+10+4*adjHeight,_qam-MinX-5,4*qamHeight);
				DrawString(_caption,font,Color.Black,MinX+5,MinY+10+4*adjHeight,_qam-MinX-5,4*qamHeight);
			}
		}
	}
}
