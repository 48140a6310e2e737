using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CustomControls
{
    /// <summary>
    /// A grid of CustomGridCell cells, RowsCount rows of ColumnsCount columns. Columns share the
    /// width evenly (the last takes the remainder) and rows are RowHeight high. Each cell is drawn
    /// by its Style: check boxes, radio buttons and the list button through CustomControlPaint,
    /// Parent cells as their child cells side by side, every other style as its text.
    /// </summary>
    public class CustomGrid : Control
    {
        #region private members
        private const int ROW_HEIGHT = 22;
        private readonly List<CustomGridCell[]> _rows = new List<CustomGridCell[]>();
        private int _columnsCount;
        private Color _gridLineColor = Color.FromArgb(43, 139, 245);
        #endregion

        #region Constructor
        public CustomGrid()
        {
            SetStyle(ControlStyles.UserPaint
                | ControlStyles.ResizeRedraw
                | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer, true);
            BackColor = Color.White;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The number of rows. Growing adds rows of new cells, shrinking drops the last rows; the
        /// cells kept keep their contents.
        /// </summary>
        [Description("The number of rows")]
        [DefaultValue(0)]
        public int RowsCount
        {
            get
            {
                return _rows.Count;
            }
            set
            {
                if (value < 0) value = 0;
                while (_rows.Count > value)
                {
                    _rows.RemoveAt(_rows.Count - 1);
                }
                while (_rows.Count < value)
                {
                    CustomGridCell[] row = new CustomGridCell[_columnsCount];
                    for (int i = 0; i < _columnsCount; i++)
                    {
                        row[i] = new CustomGridCell();
                    }
                    _rows.Add(row);
                }
                LayoutCells();
                Invalidate();
            }
        }

        /// <summary>
        /// The number of columns. Growing adds new cells to the right of every row, shrinking
        /// drops the last columns.
        /// </summary>
        [Description("The number of columns")]
        [DefaultValue(0)]
        public int ColumnsCount
        {
            get
            {
                return _columnsCount;
            }
            set
            {
                if (value < 0) value = 0;
                for (int r = 0; r < _rows.Count; r++)
                {
                    CustomGridCell[] row = new CustomGridCell[value];
                    for (int c = 0; c < value; c++)
                    {
                        row[c] = (c < _columnsCount) ? _rows[r][c] : new CustomGridCell();
                    }
                    _rows[r] = row;
                }
                _columnsCount = value;
                LayoutCells();
                Invalidate();
            }
        }

        /// <summary>
        /// The cell at row and column; an index out of range throws.
        /// </summary>
        public CustomGridCell this[int row, int col]
        {
            get
            {
                if (col < 0 || col >= _columnsCount) throw new ArgumentOutOfRangeException("col");
                return _rows[row][col];
            }
        }
        #endregion

        #region Colours
        /// <summary>
        /// Sets the back colour of every cell of the row without repainting; the caller refreshes.
        /// </summary>
        public void SetRowBackColorNoRefresh(int rowIndex, Color color)
        {
            foreach (CustomGridCell cell in _rows[rowIndex])
            {
                cell.BackColor = color;
            }
        }

        /// <summary>
        /// Sets the back colour of the column's cell in every row without repainting.
        /// </summary>
        public void SetColumnBackColorNoRefresh(int columnIndex, Color color)
        {
            if (columnIndex < 0 || columnIndex >= _columnsCount) throw new ArgumentOutOfRangeException("columnIndex");
            foreach (CustomGridCell[] row in _rows)
            {
                row[columnIndex].BackColor = color;
            }
        }
        #endregion

        #region Layout and painting
        /// <summary>
        /// Places every cell: Left, Top, Width and Height in client coordinates, leaving one pixel
        /// on the right and bottom of each cell for the grid line.
        /// </summary>
        private void LayoutCells()
        {
            if (_columnsCount == 0) return;
            int width = ClientSize.Width / _columnsCount;
            for (int r = 0; r < _rows.Count; r++)
            {
                for (int c = 0; c < _columnsCount; c++)
                {
                    CustomGridCell cell = _rows[r][c];
                    cell.Top = r * ROW_HEIGHT;
                    cell.Height = ROW_HEIGHT - 1;
                    cell.Left = c * width;
                    cell.Width = ((c == _columnsCount - 1) ? ClientSize.Width - c * width : width) - 1;
                }
            }
        }

        protected override void OnResize(EventArgs e)
        {
            LayoutCells();
            base.OnResize(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            using (Pen linePen = new Pen(_gridLineColor))
            {
                foreach (CustomGridCell[] row in _rows)
                {
                    foreach (CustomGridCell cell in row)
                    {
                        DrawCell(g, cell, linePen);
                        g.DrawLine(linePen, cell.Left + cell.Width, cell.Top, cell.Left + cell.Width, cell.Top + cell.Height);
                        g.DrawLine(linePen, cell.Left, cell.Top + cell.Height, cell.Left + cell.Width, cell.Top + cell.Height);
                    }
                }
            }
            base.OnPaint(e);
        }

        private void DrawCell(Graphics g, CustomGridCell cell, Pen linePen)
        {
            Rectangle rect = new Rectangle(cell.Left, cell.Top, cell.Width, cell.Height);
            if (rect.Width <= 0 || rect.Height <= 0) return;
            using (SolidBrush back = new SolidBrush(cell.BackColor))
            {
                g.FillRectangle(back, rect);
            }
            switch (cell.Style)
            {
                case CellStyles.CheckBox:
                    CustomControlPaint.DrawCheckBox(g, rect, GetState(cell));
                    break;
                case CellStyles.RadioButton:
                    CustomControlPaint.DrawRadioButton(g, rect, GetState(cell));
                    break;
                case CellStyles.Parent:
                    // By index: the child collection is its own enumerator and keeps one cursor.
                    ChildCellCollection children = cell.ChildCell;
                    for (int i = 0; i < children.Count; i++)
                    {
                        CustomGridCell child = children[i];
                        DrawCell(g, child, linePen);
                        if (children.ShowGridLine && i < children.Count - 1)
                        {
                            g.DrawLine(linePen, child.Left + child.Width, child.Top, child.Left + child.Width, child.Top + child.Height);
                        }
                    }
                    break;
                case CellStyles.List:
                    DrawText(g, cell, new Rectangle(rect.X, rect.Y, rect.Width - 16, rect.Height));
                    CustomControlPaint.DrawComboButton(g, rect, cell.Enabled ? ButtonState.Normal : ButtonState.Inactive, true);
                    break;
                default:
                    DrawText(g, cell, rect);
                    break;
            }
        }

        private static ButtonState GetState(CustomGridCell cell)
        {
            if (!cell.Enabled) return ButtonState.Inactive;
            return cell.Checked ? ButtonState.Checked : ButtonState.Normal;
        }

        private void DrawText(Graphics g, CustomGridCell cell, Rectangle rect)
        {
            string text = cell.ToString();
            // A password character hides the text the way a TextBox does.
            if (cell.PasswordChar != '\0' && !string.IsNullOrEmpty(text))
                text = new string(cell.PasswordChar, text.Length);
            Color color = cell.Enabled ? cell.ForeColor : SystemColors.GrayText;
            TextRenderer.DrawText(g, text, Font, rect, color,
                TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
        }
        #endregion
    }
}
