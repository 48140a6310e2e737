using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using CustomControls.Graph;

namespace CustomControls.Graph
{
    /// <summary>
    /// This control is like a measurement with a scale to display the value.
    /// </summary>
    public class PieGraph : DrawBox, CustomControls.Graph.ImageDraw.IPieGraph
    {
        #region Private Members
        private string _caption;
        private string _minLabel;
        private string _maxLabel;
        private float _min;
        private float _max;
        private float _value;
        private Color _pieColor;
        private Color _pointerColor;
        /// <summary>
        /// _canDraw starts false, so every Redraw, including the one in the constructor, draws
        /// nothing until ResumeDraw is called.
        /// </summary>
        private bool _canDraw;
        private bool _autoRefresh = true;
        #endregion Private Members

        #region Properties
        /// <summary>
        /// Determines whether or not the control is refreshed whenever a
        /// property is set.
        /// Set this field to false if you want to received a smooth updating when you set more then one properties.
        /// </summary>
        public bool AutoRefresh
        {
            get
            {
                return _autoRefresh;
            }
            set
            {
                _autoRefresh = value;
                if (value)
                    Redraw( );
            }
        }
        
        /// <summary>
        /// Gets and sets the Caption used in the control.
        /// </summary>
        public string Caption
        {
           get{ return _caption; }
           set
           {
              _caption = value;
              if( _autoRefresh )
                 Redraw( );
           }
        }
        
        /// <summary>
        /// Gets and sets the label to the minimum value.
        /// </summary>
        public string MinLabel
        {
           get{ return _minLabel; }
           set
           {
              _minLabel = value;
              if( _autoRefresh )
                 Redraw( );
           }
        }
        
        /// <summary>
        /// Gets and sets the label to the maximum value.
        /// </summary>
        public string MaxLabel
        {
            get { return _maxLabel; }
            set
            {
                 _maxLabel = value;
                 if( _autoRefresh )
                    Redraw( );
            }
        }
        
        /// <summary>
        /// Gets and sets the value for the minimum end of the scale.
        /// </summary>
        public float Min
        {
           get{ return _min; }
           set
           {
             if( float.IsInfinity( value ) 
                   || float.IsNaN( value )
                   || float.IsNegativeInfinity( value )
                   || float.IsPositiveInfinity( value ) )
                   return;

             // Min must stay strictly below Max, so the rotation division in Redraw never has a
             // zero divisor. To raise the whole range, set Max first.
             if( value >= _max )
                 return;

             _min = value;
             if( _autoRefresh )
                 Redraw( );
           }
        }
        
        /// <summary>
        /// Gets and sets the value for the maximum end of the scale.
        /// </summary>
        public float Max
        {
            get{ return _max; }
            set
            {
                if( float.IsInfinity( value ) 
                  || float.IsNaN( value )
                  || float.IsNegativeInfinity( value )
                  || float.IsPositiveInfinity( value ) )
                  return;

                 // Max must stay strictly above Min. To lower the whole range, set Min first.
                 if( value <= _min )
                    return;

                 _max = value;
                 if( _autoRefresh )
                     Redraw( );
            }
        }
        
        /// <summary>
        /// Gets and sets the value wanted to be displayed.
        /// </summary>
        public float Value
        {
            get{ return _value; }
            set
            {
                if( float.IsInfinity( value ) 
                  || float.IsNaN( value )
                  || float.IsNegativeInfinity( value )
                  || float.IsPositiveInfinity( value ) )
                  return;

                 // Value is clamped only when it is set. Later changes to Min or Max do not
                 // re-clamp it.
                 _value = value;
                 if( _value > _max )
                     _value = _max;
                 if (_value < _min)
                     _value = _min;

                 if( _autoRefresh )
                    Redraw( );
            }
        }
        
        /// <summary>
        /// Gets and sets the color displayed.
        /// </summary>
        public Color PieColor
        {
           get{ return _pieColor; }
           set
           {
              _pieColor = value;
              if( _autoRefresh )
                 Redraw( );
           }
        }
        
        /// <summary>
        /// Gets and sets the color of the pointer.
        /// </summary>
        public Color PointerColor
        {
           get{ return _pointerColor; }
           set
           {
              _pointerColor = value;
              if( _autoRefresh )
                 Redraw( );
           }
        }
        #endregion Properties

        #region Constructor

        /// <summary>
        /// Constructs a new instance of the PieGraph control.
        /// </summary>
        public PieGraph( )
        {
          SetStyle( ControlStyles.UserPaint 
              | ControlStyles.ResizeRedraw
              | ControlStyles.SupportsTransparentBackColor
              | ControlStyles.AllPaintingInWmPaint
              | ControlStyles.OptimizedDoubleBuffer, true );
          _caption = "Rate";
          _max = 100;
          _maxLabel = "Max";
          _min = 0;
          _minLabel = "Min";
          _value = 50;
          _pieColor = Color.LimeGreen;
          _pointerColor = Color.Red;
          // The drawing space spans x -5..105 and y -10..60. That fits a half-disk of radius 50
          // centered at (50,0), plus rows for the labels and caption. These go through base
          // because the overriding setters discard values.
          base.MinX = -5f;
          base.MinY = -10f;
          base.MaxX = 105f;
          base.MaxY = 60f;
          Redraw( );
        }
        #endregion constructor

        #region Hide Properties
        /// <summary>
        /// Gets and sets the right X value.
        /// </summary>
        [Browsable(false)]
        public override float MaxX
        {
            get
            {
                return base.MaxX;
            }
            set
            {
                // The value is discarded and the fixed drawing space kept; only a redraw happens.
                if(_autoRefresh)
                    Redraw( );
            }
        }

        /// <summary>
        /// Gets and sets the left X value.
        /// </summary>
        [Browsable(false)]
        public override float MinX
        {
            get
            {
                return base.MinX;
            }
            set
            {
                if( _autoRefresh )
                    Redraw( );
            }
        }

        /// <summary>
        /// Gets and set the bottom Y value.
        /// </summary>
        [Browsable(false)]
        public override float MinY
        {
            get
            {
                return base.MinY;
            }
            set
            {
                if( _autoRefresh )
                    Redraw( );
            }
        }

        /// <summary>
        /// Gets and set the top Y value.
        /// </summary>
        [Browsable(false)]
        public override float MaxY
        {
            get
            {
                return base.MaxY;
            }
            set
            {
                if( _autoRefresh )
                    Redraw( );
            }
        }
        #endregion Hide Properties

        #region override
        /// <summary>
        /// Suspends the control from being refreshed.
        /// </summary>
        public override void SuspendDraw( )
        {
            _canDraw = false;
            base.SuspendDraw( );
        }

        /// <summary>
        /// Resumes the control being refreshed again.
        /// </summary>
        public override void ResumeDraw( )
        {
            // _canDraw must be set before Redraw, or Redraw returns without drawing.
            _canDraw = true;
            Redraw( );
            base.ResumeDraw( );
        }

        /// <summary>
        /// Raised when the font has been changed.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnFontChanged( EventArgs e )
        {
            if( _autoRefresh )
                Redraw( );
            base.OnFontChanged( e );
        }

        /// <summary>
        /// Raised when the forecolor has been changed.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnForeColorChanged( EventArgs e )
        {
            if( _autoRefresh )
               Redraw( );
            base.OnForeColorChanged( e );
        }
        #endregion override

        #region private method
        /// <summary>
        /// Redraw all the control.
        /// </summary>
        private void Redraw( )
        {
            if( !_canDraw )
                return;
            Clear( );
            // The caption lies past the arc's peak at y 50, and the Min and Max labels lie past
            // its two ends at y 0.
            DrawString( _caption, Font, ForeColor, 0f, 50f, 100f, 10f );
            DrawString( _minLabel, Font, ForeColor, -5f, -10f, 30f, 10f );
            DrawString( _maxLabel, Font, ForeColor, 75f, -10f, 30f, 10f );
            // The bounding box 0..100 by -50..50 gives center (50,0) and radius 50, swept from 0
            // to 180 degrees.
            FillPie( _pieColor, 0, -50, 100, 100, 0, 180 );
            // Tick lines run from the pivot (50,15) to the rim every 30 degrees. Angle 0 ends at
            // (0,0) on the Min side, 30 at about (6.7,25), and 90 at (50,50).
            for( int i = 0 ; i <= 90 ; i += 30 )
            {
                DrawLine( ForeColor, 1f, 50f, 15f,
                    50 - 50 * (float)Math.Abs( Math.Cos( Math.PI * i / 180d ) ),
                    50 * (float)Math.Sin( Math.PI * i / 180d ) );
            }

            // Abs with a plus sign continues the first loop past 90 degrees: 120 ends at (75,43.3)
            // and 180 at (100,0) on the Max side. Both loops equal 50 - 50 * cos(angle).
            for( int i = 120 ; i <= 180 ; i += 30 )
            {
                DrawLine( ForeColor, 1f, 50f, 15f,
                    50 + 50 * (float)Math.Abs( Math.Cos( Math.PI * i / 180d ) ),
                    50 * (float)Math.Sin( Math.PI * i / 180d ) );
            }
            // This inner half-disk of radius 40 paints over the ticks, leaving only their outer
            // ends between radius 40 and 50. It must come after the ticks and before the pointer
            // so the pointer stays on top.
            FillPie( _pieColor, 10, -40, 80, 80, 0, 180 );
            // Value maps linearly onto 0..180 degrees. With Min 0 and Max 100, Value 50 gives 90,
            // a pointer straight up to (50,50). Value 25 gives 45, ending near (14.6,35.4).
            double rotation = (_value - _min) / ( _max - _min ) * 180;
            // Value is not re-clamped when Min or Max change after it was set, so the angle is
            // held to 0..180 here.
            if(rotation < 0)
                rotation = 0;
            if(rotation > 180)
                rotation = 180;
            if( rotation <= 90 )
            {
                DrawLine( _pointerColor, 2, 50, 15,
                    50 - 50 * (float)Math.Abs( Math.Cos( Math.PI * rotation / 180d ) ),
                    50 * (float)Math.Sin( Math.PI * rotation / 180d ) );
            }
            else
            {
                DrawLine( _pointerColor, 2, 50, 15,
                    50 + 50 * (float)Math.Abs( Math.Cos( Math.PI * rotation / 180d ) ),
                    50 * (float)Math.Sin( Math.PI * rotation / 180d ) );
            }
            // The hub is a 5-unit disk centered at (50.5,15.5), drawn over the pointer's pivot at
            // (50,15).
            FillPie( ForeColor, 48, 13, 5, 5,0,360 );
            // The outline of the outer half-disk is drawn last so it lies over the fills, ticks
            // and pointer.
            DrawPie( ForeColor, 1f, 00f, -50f,
                100f, 100f, 0f, 180f );
        }
        #endregion private method



    }
}
