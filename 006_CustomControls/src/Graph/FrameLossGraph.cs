/*
 * Draws a 0–100% bar split into a received-frames block and a lost-frames block, with arrows and
 * labels pointing at each. LossPercent is a fraction from 0 to 1, scaled by 100 onto the x axis,
 * and each setter redraws while AutoRefresh is on. Nothing is drawn until ResumeDraw sets the draw
 * flag.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using CustomControls.Graph.ImageDraw;

namespace CustomControls.Graph
{
	public class FrameLossGraph : DrawBox,IFrameLossGraph
	{
		private float _lossPercent;
		private Color _frameColor;
		private Color _lossFrameColor;
		private bool _canDraw=false;
		private bool _autoRefresh=true;

		public FrameLossGraph()
		{
			SetStyle(
				ControlStyles.UserPaint |
				ControlStyles.ResizeRedraw |
				ControlStyles.SupportsTransparentBackColor |
				ControlStyles.AllPaintingInWmPaint |
				ControlStyles.OptimizedDoubleBuffer,
				true);
			base.MinX=-10;
			base.MaxX=130;
			base.MinY=-10;
			base.MaxY=60;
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

		/// <summary>
		/// These overrides are hidden from the designer and only redraw on set. They discard the
		/// value, so the range stays as the constructor set it.
		/// </summary>
		[Browsable(false)]
		public override float MaxX
		{
			get { return base.MaxX; }
			set{if(_autoRefresh)Redraw();}
		}
		[Browsable(false)]
		public override float MinX
		{
			get { return base.MinX; }
			set{if(_autoRefresh)Redraw();}
		}

		[Browsable(false)]
		public override float MinY
		{
			get { return base.MinY; }
			set{if(_autoRefresh)Redraw();}
		}

		[Browsable(false)]
		public override float MaxY
		{
			get { return base.MaxY; }
			set{if(_autoRefresh)Redraw();}
		}
		public float LossPercent
		{
			set
			{
				if(Single.IsInfinity(value) || Single.IsNaN(value) || Single.IsNegativeInfinity(value) || Single.IsPositiveInfinity(value)) return ;
				if(value<0)return;
				// Values of 0.99999 or above are ignored, so the last accepted value stays. Total
				// loss can therefore never be shown.
				if(1-value<0.00001)return;//去除證明誤差所造成之測試結果問題
				_lossPercent=value;
				if(_autoRefresh)
					Redraw();
			}
			get{return _lossPercent;}
		}
		public Color FrameColor
		{
			set{_frameColor=value;if(_autoRefresh)Redraw();}
			get{return _frameColor;}
		}
		public Color LossFrameColor
		{
			set{_lossFrameColor=value;if(_autoRefresh)Redraw();}
			get{return _lossFrameColor;}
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

			// One x unit equals one percent, with ticks and labels at 0, 50 and 100.
			DrawLine(Color.Black,1,0,0,100,0);
			DrawLine(Color.Black,1,	0,0,0,	-1);
			DrawLine(Color.Black,1,50,0,50,	-1);
			DrawLine(Color.Black,1,100,0,100,-1);
			DrawString("0%",Font,ForeColor,-10,-8,20,5);
			DrawString("50%",Font,ForeColor,38,-8,25,5);
			DrawString("100%",Font,ForeColor,85,-8,30,5);
			
			DrawCuboid(Color.Black,Color.Gainsboro,1,0,0,20,0,40);
			DrawString("Frames Loss %",Font,ForeColor,-10,50,40,15);
			// The frame block starts at x 2 with extent 100-100p, and the loss block starts at
			// 102-100p with extent 100p, so they meet. For example, p 0.25 gives 2 to 77 and 77 to
			// 102.
			DrawCuboid(_frameColor,_frameColor,1,2,12,16,100-100*_lossPercent,16);
			DrawCuboid(_lossFrameColor,_lossFrameColor,1,102-100*_lossPercent,12,16,100*_lossPercent,16);

			PointF[] pf=new PointF[3];
			// This is the x position of the up-pointing loss arrow. For p 0.25 it is
			// 114-25+(25-3)/2 = 100.
			float temp=114-100*_lossPercent+(100*_lossPercent-3)/2;
			DrawLine(_lossFrameColor,3,temp,43,	temp,46);
			pf[0]=new PointF(temp,40);
			pf[1]=new PointF(temp-2,43);
			pf[2]=new PointF(temp+2,43);
			FillPolygon(_lossFrameColor,pf);

			// For p 0.25 the down-pointing frame arrow sits at x 36.
			float frameTemp=(100-100*_lossPercent-3)/2;
			DrawLine( _frameColor,3,frameTemp,5,	frameTemp,8);
			pf=new PointF[3];
			pf[0]=new PointF(frameTemp,11);
			pf[1]=new PointF(frameTemp-2, 8);
			pf[2]=new PointF(frameTemp+2, 8);
			FillPolygon(_frameColor,pf);
			// The label is centred 20 units left of the arrow but never starts left of 0. For
			// example, p 0.8 gives 8.5, so the label is placed at 0.
			frameTemp=frameTemp<20?0:frameTemp-20;
			DrawString("Rx Test Frames",Font,ForeColor,frameTemp,0,40,5);
			DrawString("Lost Frames",	Font,ForeColor,temp-20,46,40,5);
		}
	}
}
