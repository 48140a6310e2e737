/*
 * Draws a fixed diagram of a delay range: a value scale, a shaded triangle whose diagonal climbs
 * from the Min level to the Max level, Min/Average/Max labels, a bracket image and caption and
 * description text. Each setter stores its value and, while AutoRefresh is on, calls Redraw, which
 * clears and rebuilds the whole picture with the DrawBox drawing calls. Nothing is drawn until
 * ResumeDraw sets the draw flag, so callers set values first and then call ResumeDraw.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace CustomControls.Graph
{
	public class DelayGraph : DrawBox
	{
		private float _min;
		private float _max;
		private string _caption;
		private string _description;
		private string _scaleUnit;
		private bool _autoRefresh=true;
		private ImageList imageList;
		private System.ComponentModel.IContainer components;
		private Color _fillColor;
		/// <summary>
		/// Starts false, so Redraw calls from the constructor and the setters do nothing until
		/// ResumeDraw sets it.
		/// </summary>
		private bool _canDraw=false;
		/// <summary> 
		/// 清除任何使用中的資源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// components is the container that imageList was created with, so disposing it
				// also releases the bracket image list.
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		public DelayGraph()
		{
			//
			// Windows 窗體設計工具支援的必要項
			//
			InitializeComponent();

			SetStyle(
			ControlStyles.UserPaint |
			ControlStyles.ResizeRedraw |
			ControlStyles.SupportsTransparentBackColor |
			ControlStyles.AllPaintingInWmPaint |
			ControlStyles.OptimizedDoubleBuffer,
			true);
			// Redraw's hard-coded coordinates assume this fixed range. The range is written
			// through base because this class's axis setters do not store values.
			base.MinX=-10;
			base.MaxX=70;
			base.MinY=-8;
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
		public string Caption
		{
			set{_caption=value;if(_autoRefresh)Redraw();}
			get{return _caption;}
		}
		public string Description
		{
			set{_description=value;if(_autoRefresh)Redraw();}
			get{return _description;}
		}
		public string ScaleUnit
		{
			set{_scaleUnit=value;if(_autoRefresh)Redraw();}
			get{return _scaleUnit;}
		}
		public float Min
		{
			set
			{
				if(Single.IsInfinity(value) || Single.IsNaN(value) || Single.IsNegativeInfinity(value) || Single.IsPositiveInfinity(value)) return ;
				// A value above the current Max is silently ignored. For example, while Max is
				// still 0, setting Min to 5 does nothing, so set Max first when raising both.
				if(value>_max)return;
				_min=value;
				if(_autoRefresh)
					Redraw();
			}
			get{return _min;}
		}
		public float Max
		{
			set
			{
				if(Single.IsInfinity(value) || Single.IsNaN(value) || Single.IsNegativeInfinity(value) || Single.IsPositiveInfinity(value)) return;
				if(value<_min)return;
				_max=value;
				if(_autoRefresh)
					Redraw();
			}
			get{return _max;}
		}
		public System.Drawing.Color FillColor
		{
			set{_fillColor=value;if(_autoRefresh)Redraw();}
			get{return _fillColor;}
		}

		/// <summary>
		/// These four overrides only redraw on set and discard the assigned value, so the axis
		/// range stays as the constructor set it.
		/// </summary>
		public override float MaxX
		{
			get { return base.MaxX; }
			set{if(_autoRefresh)Redraw();}
		}
		public override float MinX
		{
			get { return base.MinX; }
			set{if(_autoRefresh)Redraw();}
		}

		public override float MinY
		{
			get { return base.MinY; }
			set{if(_autoRefresh)Redraw();}
		}

		public override float MaxY
		{
			get { return base.MaxY; }
			set{if(_autoRefresh)Redraw();}
		}

		public override void SuspendDraw()
		{
			_canDraw=false;
			base.SuspendDraw();
		}

		public override void ResumeDraw()
		{
			_canDraw=true;
			// The flag is set before Redraw, so the picture reflects every value assigned while
			// drawing was suspended.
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
			DrawLine(Color.Black,1,0,0,60,0);
			for(int loop=0;loop<4;loop++)
				DrawLine(Color.Black,1,loop*20,0,loop*20,-1);
			DrawString("Min",Font,ForeColor,0,-8,20,8);
			DrawString("Average",Font,ForeColor,20,-8,20,8);
			DrawString("Max",Font,ForeColor,40,-8,20,8);
			DrawLine(Color.Black,1,0,0,0,50);
			// Each step is a quarter of the Min–Max span. Labels run from one step below Min at y
			// 0 up to Max at y 50. For example, Min 0 and Max 40 give offset 10 and labels -10
			// through 40.
			float offset=(_max-_min)/4;
			for(int loop=-1;loop<5;loop++)
			{
				DrawLine(Color.Black,1,0,(loop+1)*10,-1,(loop+1)*10);
				DrawString(((float)(_min+loop*offset)).ToString("f1"),Font,ForeColor,-10,(float)(loop+1)*10-3,10,6);
			}
			
			// The diagonal from (10,10) to (50,50) joins the Min label level to the Max label
			// level. The ticks at x 10, 30 and 50 sit under the Min, Average and Max headings.
			PointF[] pf=new PointF[3];
			pf[0]=new PointF(10,10);
			pf[1]=new PointF(50,10);
			pf[2]=new PointF(50,50);
			FillPolygon(_fillColor,pf);
			DrawLine(Color.Black,1,10,10,50,50);
			DrawLine(Color.Black,1,10,10,10,11);
			DrawLine(Color.Black,1,30,30,30,31);
			DrawLine(Color.Black,1,50,50,50,51);
			for(int loop=0;loop<12;loop+=2)
				DrawLine(Color.Black,2,50,10+loop*3.5f,50,10+(loop+1)*3.5f);
			for(int loop=0;loop<20;loop+=2)
				DrawLine(Color.Black,2,10+loop*2,10,10+(loop+1)*2,10);
			// White is keyed out so that the image's white background does not hide the graph.
			// Images[0] exists because InitializeComponent runs first in the constructor.
			ImageAttributes imageAttributes=new ImageAttributes();
			imageAttributes.SetColorKey(Color.White,Color.White);
			DrawImage(imageList.Images[0],new Rectangle(52,10,5,40),new Rectangle(0,0,imageList.Images[0].Width,imageList.Images[0].Height),imageAttributes);
			DrawString(_caption,Font,ForeColor,-10,50,50,12);
			DrawString(_min.ToString("f1")+_scaleUnit,Font,ForeColor,3,11,10,8);
			// Average is the midpoint of Min and Max; for example, 10 and 30 print as 20.0
			// followed by the unit.
			DrawString((((_min+_max)/2)).ToString("f1")+_scaleUnit,Font,ForeColor,23,31,12,8);
			DrawString(_max.ToString("f1")+_scaleUnit,Font,ForeColor,43,50,15,8);
			DrawString(_description,Font,ForeColor,57,25,13,10);
		}

		#region 元件設計工具產生的程式碼
		/// <summary> 
		/// 此為設計工具支援所必須的方法 - 請勿使用程式碼
		/// 編輯器修改這個方法的內容。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DelayGraph));
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// imageList
			// 
			this.imageList.Images.Add(global::CustomControls.Properties.Resources.Parentheses);
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName(0, "Parentheses.PNG");
			this.ResumeLayout(false);

		}
		#endregion
	}
}
