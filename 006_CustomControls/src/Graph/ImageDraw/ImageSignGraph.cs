/*
 * Draws line strokes onto an image from a flat array of x,y pairs, with each Y negated, and
 * redraws at once on every change. It has no AutoRefresh gate, and its constructor enables drawing
 * itself.
 */
using System.Drawing;

namespace CustomControls.Graph.ImageDraw
{
    public class ImageSignGraph : ImageDrawBox, ISignGraph
    {
        private short[] _data;
        private Color _forecolor;

        public ImageSignGraph(Image img) : base(img)
        {
            SetX(3, 238);
            // The Y bounds are negative because Redraw draws each point at -y.
            SetY(-208, -100);

            ResumeDraw();
        }

        /// <summary>
        /// Holds x,y pairs. A (-1,-1) pair breaks the stroke, so no line joins the points on either
        /// side of it.
        /// </summary>
        public short[] Data
        {
            get { return (_data); }
            set
            {
                _data = value;
                Redraw();
            }
        }

        /// <summary>
        /// Hidden from the property grid; a set only redraws.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override float MaxX
        {
            get { return (base.MaxX); }
            set { Redraw(); }
        }

        [System.ComponentModel.Browsable(false)]
        public override float MinX
        {
            get { return (base.MinX); }
            set { Redraw(); }
        }

        [System.ComponentModel.Browsable(false)]
        public override float MinY
        {
            get { return (base.MinY); }
            set { Redraw(); }
        }

        [System.ComponentModel.Browsable(false)]
        public override float MaxY
        {
            get { return (base.MaxY); }
            set { Redraw(); }
        }

        public Color ForeColor
        {
            get { return _forecolor; }
            set
            {
                _forecolor = value;
                Redraw();
            }
        }

        private void Redraw()
        {
            Clear();
            if (_data != null)
            {
                // An odd count leaves the image cleared and empty, as null data does.
                if (_data.Length%2 != 0)
                {
                    return;
                }
                // Joins each pair to the next, and the i + 3 bound stops at the second-to-last
                // pair. For {10,20, 30,40, -1,-1, 50,60}, only (10,-20)-(30,-40) is drawn.
                for (int i = 0; i + 3 < _data.Length; i += 2)
                {
                    if (_data[i] != -1 || _data[i + 1] != -1)
                    {
                        if (_data[i + 2] != -1 || _data[i + 3] != -1)
                        {
                            DrawLine(ForeColor, 1, _data[i], -_data[i + 1], _data[i + 2], -_data[i + 3]);
                        }
                    }
                }
            }
        }
    }
}
