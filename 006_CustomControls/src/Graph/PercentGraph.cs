using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using CustomControls.Graph;

namespace CustomControls.Graph
{
    /// <summary>
    /// This control has same method and property as CustomControls.Graph.PieGraph, while is prefer to be used in measurable value.
    /// </summary>
    public class PercentGraph : DrawBox, CustomControls.Graph.ImageDraw.IPercentGraph
    {
        #region Private Members
        private string _minLabel;
        private string _maxLabel;
        private float _min;
        private float _max;
        private float _value;
        private Color _percentColor;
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
                // Turning AutoRefresh back on redraws once, which picks up changes made while it
                // was off.
                if (value)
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
               // Non-finite input is ignored silently and the old value kept. float.IsInfinity
               // already covers both infinities.
               if( float.IsInfinity( value ) 
                   || float.IsNaN( value )
                   || float.IsNegativeInfinity( value )
                   || float.IsPositiveInfinity( value ) )
                   return;

               // Min must stay strictly below Max, so the fill division in Redraw never has a zero
               // divisor. To move the range from 0..100 to 200..300, set Max first; setting Min to
               // 200 first is ignored.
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

                 // Max must stay strictly above Min. To move the range below the current Min, set
                 // Min first.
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

                // Value is clamped into Min..Max only when it is set. Later changes to Min or Max
                // do not re-clamp it.
                _value = value;
                if( _value > _max )
                    _value = _max;
                if (_value < _min)
                    _value = _min;

                if (_autoRefresh)
                    Redraw();
            }
        }
        
        /// <summary>
        /// Gets and sets the color displayed.
        /// </summary>
        public Color PercentColor
        {
           get{ return _percentColor; }
           set
           {
              _percentColor = value;
              if( _autoRefresh )
                 Redraw( );
           }
        }
        #endregion Properties

        #region Constructor

        /// <summary>
        /// Constructs a new instance of the PercentGraph control.
        /// </summary>
        public PercentGraph( )
        {
          SetStyle( ControlStyles.UserPaint 
              | ControlStyles.ResizeRedraw
              | ControlStyles.SupportsTransparentBackColor
              | ControlStyles.AllPaintingInWmPaint
              | ControlStyles.OptimizedDoubleBuffer, true );
          _max = 100;
          _maxLabel = "Max";
          _min = 0;
          _minLabel = "Min";
          _value = 0;
          _percentColor = Color.LimeGreen;
          // The drawing space spans x -10..30 and y -10..70, and the coordinates in Redraw assume
          // it. These go through base because the overriding setters discard values.
          base.MinX = -10f;
          base.MinY = -10f;
          base.MaxX = 30f;
          base.MaxY = 70f;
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
            // The labels are drawn with Font, so a font change needs a redraw.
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
            // The labels and the bar outline use ForeColor.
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
            // The Min label sits below the bar (y -10..0) and the Max label above it (y 60..70).
            DrawString( _minLabel, Font, ForeColor, -10f, -10f, 40f, 10f );
            DrawString( _maxLabel, Font, ForeColor, -10f, 60f, 40f, 10f );
            DrawRectangle(ForeColor, 1f, 0f, 0f, 20f, 60f);
            // Fill height is the value's share of the 60-unit bar. With Min 0, Max 100 and Value
            // 25 it is 25 / 100 * 60 = 15.
            FillRectangle(_percentColor, 0f, 0f, 20f, (_value - _min) / (_max - _min) * 60f);
        }
        #endregion private method
    }
}
