using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace CustomControls.Base
{
    /// <summary>
    /// Defines a control that can display images from bitmap, gif, jpg, etc..
    /// Images can also have one of their colors keyed, resulting in transparent 
    /// back ground.
    /// </summary>
    public class PictureBox :Control
    {
        #region private members
        /// <summary>
        /// _image is the caller's image, kept as given. _backImage is the keyed copy this control
        /// builds and shows through base.BackgroundImage, and it is the only image Dispose
        /// releases.
        /// </summary>
        private Image _image;
        private Image _backImage;
        private Color _colorKey = Color.White;
        private bool _isDisposed;
        #endregion


        #region Constructor
        /// <summary>
        /// Creates a new instance of the <see cref="PictureBox"/> class.
        /// </summary>
        public PictureBox( )
        {
            // SupportsTransparentBackColor allows a transparent BackColor, so pixels removed by
            // the color key need not show over a solid color.
            SetStyle( ControlStyles.UserPaint 
                | ControlStyles.SupportsTransparentBackColor 
                | ControlStyles.AllPaintingInWmPaint 
                | ControlStyles.OptimizedDoubleBuffer, true );
            // _backImage is still null here, so the control starts with no image. Stretch matches
            // the DefaultValue declared on ImageLayout.
            base.BackgroundImage = _backImage;
            base.BackgroundImageLayout = ImageLayout.Stretch;
        }

        #endregion


        #region Properties
        /// <summary>
        /// Gets or sets the layout of the image that is displayed by <see cref="PictureBox"/>.
        /// </summary>
        [Category("Appearance")]
        [Description("The image layout in the PictureBox")]
        [DefaultValue(ImageLayout.Stretch)]
        public ImageLayout ImageLayout
        {
            get
            {
                // The public BackgroundImageLayout setter discards writes, so layout changes are
                // routed to the base property here.
                return base.BackgroundImageLayout;
            }
            set
            {
                base.BackgroundImageLayout = value;
            }
        }

        /// <summary>
        /// Gets or sets the image that is displayed by <see cref="PictureBox"/>.
        /// </summary>
        [Category("Appearance")]
        [Description("The image displayed in the PictureBox")]
        public Image Image
        {
            get
            {
                return _image;
            }
            set
            {
                _image = value;
                if (_image != null)
                {
                    // A new copy the size of the source is drawn through a color key whose low and
                    // high bounds are both _colorKey. Only pixels exactly equal to that color
                    // become transparent, and the caller's image is left unchanged.
                    _backImage = new Bitmap(_image.Width, _image.Height);
                    using (Graphics g = Graphics.FromImage(_backImage))
                    {
                        g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        ImageAttributes attributes = new ImageAttributes();
                        attributes.SetColorKey(_colorKey, _colorKey);
                        g.DrawImage(_image, new Rectangle(0, 0, _backImage.Width, _backImage.Height), 0, 0, 
                            _image.Width, _image.Height, GraphicsUnit.Pixel, attributes);
                    }
                }
                else
                    _backImage = null;
                // Set on base because this class's BackgroundImage setter discards any value.
                base.BackgroundImage = _backImage;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the color of image that is displayed 
        /// as transparent
        /// </summary>
        [Category("Appearance")]
        [Description("The color which shows in transparent")]
        public Color ColorKey
        {
            get
            {
                return _colorKey;
            }
            set
            {
                _colorKey = value;
                // With no image the new key is only stored. It takes effect the next time Image is
                // set.
                if (_image != null)
                {
                    _backImage = new Bitmap(_image.Width, _image.Height);
                    using (Graphics g = Graphics.FromImage(_backImage))
                    {
                        g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        ImageAttributes attributes = new ImageAttributes();
                        attributes.SetColorKey(_colorKey, _colorKey);
                        g.DrawImage(_image, new Rectangle(0, 0, _backImage.Width, _backImage.Height), 0, 0,
                            _image.Width, _image.Height, GraphicsUnit.Pixel, attributes);
                    }
                    base.BackgroundImage = _backImage;
                    
                }
                Invalidate();
            }

        }
        #endregion

        #region Hide Properties
        /// <summary>
        /// Not used by the control.
        /// </summary>
        [Browsable(false)]
        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                base.ForeColor = value;
            }
        }

        /// <summary>
        /// Not used by the control.
        /// </summary>
        [Browsable(false)]
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }

        /// <summary>
        /// Not used by the control.
        /// </summary>
        [Browsable(false)]
        public override Image BackgroundImage
        {
            get
            {
                return base.BackgroundImage;
            }
            // Assignments are discarded. The displayed image only ever comes from Image, set
            // through base.
            set
            {
                
            }
        }

        /// <summary>
        /// Not used by the control.
        /// </summary>
        [Browsable(false)]
        public override ImageLayout BackgroundImageLayout
        {
            get
            {
                return base.BackgroundImageLayout;
            }
            set
            {
                
            }
        }
        #endregion

        #region override
        /// <summary>
        /// Disposes of the resources (other than memory) used by the 
        /// <see cref="PictureBox"/>.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged 
        /// resources; false to release only unmanaged resources.</param>
        protected override void Dispose( bool disposing )
        {
            // The flag keeps _backImage from being disposed a second time when Dispose runs again.
            // base.Dispose is still called every time.
            if( !_isDisposed )
            {
                if( _backImage != null )
                    _backImage.Dispose( );
            }
            _isDisposed = true;
            base.Dispose( disposing );
        }
        #endregion
    }
}
