/*
 * Makes a drop-down-list combo box paint its own items so that their text can be aligned left,
 * centre or right. The constructor switches the base to fixed-height owner drawing. The DrawMode
 * property is locked so that this cannot be undone. OnDrawItem then paints each item's text using
 * the alignment held in TextAlign.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using CustomControls.Base;

namespace CustomControls.Base
{
    public class ComboBox : System.Windows.Forms.ComboBox
    {
        /// <summary>
        /// Starts as Left, the enum's default value, which OnDrawItem maps to near alignment.
        /// </summary>
        private System.Windows.Forms.HorizontalAlignment _textAlign;

        public ComboBox()
        {
            base.DrawMode = DrawMode.OwnerDrawFixed;
            DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        }

        public System.Windows.Forms.HorizontalAlignment TextAlign
        {
            get
            {
                return _textAlign;
            }
            set
            {
                _textAlign = value;
                // Repaints at once, because the alignment is only applied when items are painted
                // through OnDrawItem.
                this.Invalidate();
            }
        }

        /// <summary>
        /// Hidden from the designer's property grid. The getter reports the base mode and the
        /// setter discards every value, so the owner-draw mode set in the constructor stays in
        /// force.
        /// </summary>
        [Browsable(false)]
        public new System.Windows.Forms.DrawMode DrawMode
        {
            get
            {
                return base.DrawMode;
            }
            set
            {
            }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // Returns without calling the base when there is no item collection. With an empty
            // list it skips all drawing but still reaches the base call at the end.
            if (Items == null)
            {
                return;
            }
            if (Items.Count > 0)
            {
                // WinForms passes an index of -1 when there is no item to draw, as for an empty
                // selection. That and any index past the end leave without drawing and without
                // calling the base.
                if ((e.Index >= Items.Count) || (e.Index < 0))
                {
                    return;
                }

                e.DrawBackground();
                e.DrawFocusRectangle();

                using (Brush br = new SolidBrush(e.ForeColor))
                using (Brush brBkGrn = new SolidBrush(e.BackColor))
                using (StringFormat sft = new StringFormat(StringFormatFlags.LineLimit))
                {
                    // Text too long for the item's bounds is cut with an ellipsis, and it is
                    // centred vertically in the row.
                    sft.Trimming = StringTrimming.EllipsisCharacter;
                    sft.LineAlignment = StringAlignment.Center;

                    // Maps TextAlign onto the horizontal StringAlignment. Any value outside the
                    // three named ones falls back to near, the same as Left.
                    switch (_textAlign)
                    {
                    case System.Windows.Forms.HorizontalAlignment.Left:
                        sft.Alignment = StringAlignment.Near;
                        break;
                    case System.Windows.Forms.HorizontalAlignment.Center:
                        sft.Alignment = StringAlignment.Center;
                        break;
                    case System.Windows.Forms.HorizontalAlignment.Right:
                        sft.Alignment = StringAlignment.Far;
                        break;
                    default:
                        sft.Alignment = StringAlignment.Near;
                        break;
                    }

                    e.Graphics.DrawString(Items[e.Index].ToString(), e.Font, br, new RectangleF((float)e.Bounds.X, (float)e.Bounds.Y, (float)e.Bounds.Width, (float)e.Bounds.Height), sft);
                }
            }

            base.OnDrawItem(e);
        }
    }
}
