/*
 * Shows text split into lines on "\r\n" and paints each line in a color picked by line prefixes
 * registered through SetColor. A color stays in effect on the following lines until another line
 * starts with a registered prefix. A panel docked to fill does the painting, and the value of the
 * vertical scrollbar is the index of the top visible line. The Text setter and OnResize size and
 * show or hide the scrollbar. The wheel handler, panel_Paint, NextBlock and PreviousBlock all read
 * or move that top line.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace CustomControls
{
    public class ColorTextView : Control
    {
        private IContainer components = null;
        private VScrollBar vScrollBar;
        private Panel panel;
        /// <summary>
        /// Maps a line prefix to its color. Keys are tested in dictionary enumeration order and the
        /// first prefix that matches wins, so overlapping prefixes such as "E" and "ERR" depend on
        /// that order.
        /// </summary>
        private Dictionary<string, Color> _colorDic=new Dictionary<string,Color>();
        /// <summary>
        /// Lines of the current Text, or null after Text is set to null. Painting, resizing and
        /// block navigation all read this array.
        /// </summary>
        private string[] _textLine;

        #region 构造函数----------------------------------------------
        public ColorTextView()
        {
            InitializeComponent();

            this.SetStyle(ControlStyles.UserPaint
                | ControlStyles.ResizeRedraw
                | ControlStyles.SupportsTransparentBackColor
                | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer
                , true);

            Controls.Add(this.vScrollBar);
            Controls.Add(this.panel);
            // Bringing the fill-docked panel to the front makes WinForms dock it last, so it takes
            // the space left of the right-docked scrollbar instead of lying under it.
            panel.BringToFront();
            // The panel only gets wheel messages while it has focus, which panel_MouseDown gives
            // it.
            panel.MouseWheel += new MouseEventHandler(panel_MouseWheel);
        }

        private void panel_MouseWheel(object sender, MouseEventArgs e)
        {
            if (!Enabled) return;
            if (!vScrollBar.Visible) return;
            // Each wheel notch (Delta 120) moves LargeChange (25) lines, and a positive Delta
            // scrolls up. For example, Value 30 with Delta 120 gives 5, and Value 0 with Delta
            // -240 gives 50 before the clamp.
            int value = vScrollBar.Value - (e.Delta / 120) * vScrollBar.LargeChange;
            if (value < vScrollBar.Minimum)
            {
                value = vScrollBar.Minimum;
            }
            // A scrollbar can only reach Maximum - LargeChange + 1 through user input, so the
            // wheel is held to the same limit.
            if (value > vScrollBar.Maximum - vScrollBar.LargeChange + 1)
            {
                value = vScrollBar.Maximum - vScrollBar.LargeChange + 1;
            }
            vScrollBar.Value = value;
            panel.Invalidate();
        }
        #endregion


        #region 重写属性----------------------------------------------
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                if (value == null)
                {
                    _textLine = null;
                }
                else
                {
                    _textLine = value.Split(new string[] { "\r\n" }, StringSplitOptions.None);

                    // The top line goes back to the first line before Maximum changes, so Value
                    // can never be left beyond the new range.
                    vScrollBar.Value = 0;
                    if (_textLine.Length * this.Font.Height > panel.ClientSize.Height)
                    {
                        // Makes the highest reachable Value equal lines - visibleLines + 1. With
                        // 100 lines, Font.Height 15 and a panel 300 high, 20 lines are visible,
                        // Maximum is 100 - 20 + 25 = 105, and the top line can reach 81.
                        vScrollBar.Maximum = _textLine.Length - panel.ClientSize.Height / this.Font.Height + vScrollBar.LargeChange;
                        vScrollBar.Show();
                    }
                    else
                    {
                        vScrollBar.Hide();
                    }
                }
                base.Text = value;
                panel.Invalidate();
            }
        }
        
        #endregion


        #region 用户的操作接口-------------------------------------------
        public void SetColor(string startText, Color color)
        {
            _colorDic[startText] = color;
            panel.Invalidate();
        }
        #endregion


        protected override void OnResize(EventArgs e)
        {
            if (_textLine != null)
            {
                // The client height of the control matches the panel's height, because the panel
                // fills the control beside the scrollbar. The scrollbar range is recomputed the
                // same way as in the Text setter, but Value is not reset.
                if (_textLine.Length * this.Font.Height > ClientSize.Height)
                {
                    vScrollBar.Maximum = _textLine.Length - this.ClientSize.Height / this.Font.Height + vScrollBar.LargeChange;
                    vScrollBar.Show();
                }
                else
                {
                    vScrollBar.Hide();
                }
            }
            base.OnResize(e);
        }

        private void vScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            panel.Invalidate();
        }

        private void panel_MouseDown(object sender, MouseEventArgs e)
        {
            panel.Focus();
        }

        /// <summary>
        /// When the scrollbar is hidden, every line is drawn from the top. Otherwise only the lines
        /// that fit, starting at Value, are drawn.
        /// </summary>
        private void panel_Paint(object sender, PaintEventArgs pe)
        {
            pe.Graphics.Clear(BackColor);

            if (_textLine != null)
            {
                if (vScrollBar.Visible)
                {
                    List<string> resultStringList = new List<string>();
                    // Integer division, so a partly visible line at the bottom is not drawn.
                    int textViewLineCount = panel.ClientSize.Height / Font.Height;
                    for (int j = 0; j < textViewLineCount; j++)
                    {
                        if (j + vScrollBar.Value < _textLine.Length)
                        {
                            resultStringList.Add(_textLine[j + vScrollBar.Value]);
                        }
                    }
                    if (resultStringList.Count > 0)
                    {
                        //计算文字的前景色
                        Color startColor = this.ForeColor;
                        bool flag = false;
                        for (int i = 0; i <= vScrollBar.Value; i++)
                        {
                            foreach (string key in _colorDic.Keys)
                            {
                                if (_textLine[vScrollBar.Value - i].StartsWith(key))
                                {
                                    startColor = _colorDic[key];
                                    flag = true;
                                    break;
                                }
                            }
                            if (flag)
                            {
                                break;
                            }
                        }
                        DrawText(resultStringList.ToArray(), pe, startColor);
                    }
                }
                else
                {
                    DrawText(_textLine,pe, ForeColor);
                }
            }
        }

        /// <summary>
        /// Scrolls forward so that the next line starting with any of the given prefixes becomes
        /// the top line, after first skipping the run of matching lines the view already starts on.
        /// If no such line exists at or below Maximum, nothing changes. Only works while the
        /// scrollbar is visible.
        /// </summary>
        public void NextBlock(params string[] startText)
        {
            if (startText == null) return;
            if (_textLine == null) return;
            if (!vScrollBar.Visible) return;
            bool addStart = false;
            for (int i = vScrollBar.Value; i < _textLine.Length; i++)
            {
                if (i > vScrollBar.Maximum) return;
                if (addStart)
                {
                    foreach (string item in startText)
                    {
                        if (_textLine[i].StartsWith(item))
                        {
                            vScrollBar.Value = i;
                            panel.Invalidate();
                            return;
                        }
                    }
                }
                else
                {
                    addStart = true;
                    foreach (string item in startText)
                    {
                        if (_textLine[i].StartsWith(item))
                        {
                            addStart = false;
                            break;
                        }
                    }
                }
            }
        }

        public void PreviousBlock(params string[] startText)
        {
            if (_textLine == null) return;
            if (!vScrollBar.Visible) return;
            bool addStart = false;
            for (int i = vScrollBar.Value; i > 0; i--)
            {
                if (i < vScrollBar.Minimum) return;
                if (addStart)
                {
                    foreach (string item in startText)
                    {
                        if (_textLine[i].StartsWith(item))
                        {
                            vScrollBar.Value = i;
                            panel.Invalidate();
                            return;
                        }
                    }
                }
                else
                {
                    addStart = true;
                    foreach (string item in startText)
                    {
                        if (_textLine[i].StartsWith(item))
                        {
                            addStart = false;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The color carries from one line to the next and changes only on a line that starts with
        /// a registered key. Line i is drawn at y = i * Font.Height, so lines[0] is always drawn at
        /// the top of the panel.
        /// </summary>
        private void DrawText(string[] lines, PaintEventArgs pe, Color startColor)
        {
            if (lines == null) return;
            Color color = startColor;
            for (int i = 0; i < lines.Length; i++)
            {
                foreach (string key in _colorDic.Keys)
                {
                    if (lines[i].StartsWith(key))
                    {
                        color = _colorDic[key];
                        break;
                    }
                }
                using (SolidBrush drawBrush = new SolidBrush(color))
                {
                    pe.Graphics.DrawString(lines[i], this.Font, drawBrush, 0, i * this.Font.Height);
                }
            }
        }




        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计代码
        /// <summary>
        /// The scrollbar starts hidden, is docked right, and moves 25 lines per LargeChange. The
        /// scrollbar and panel events are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.vScrollBar = new System.Windows.Forms.VScrollBar();
            this.panel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // vScrollBar
            // 
            this.vScrollBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.vScrollBar.LargeChange = 25;
            this.vScrollBar.Location = new System.Drawing.Point(0, 0);
            this.vScrollBar.Name = "vScrollBar";
            this.vScrollBar.Size = new System.Drawing.Size(17, 80);
            this.vScrollBar.TabIndex = 0;
            this.vScrollBar.Visible = false;
            this.vScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.vScrollBar_Scroll);
            // 
            // panel
            // 
            this.panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel.Location = new System.Drawing.Point(0, 0);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(200, 100);
            this.panel.TabIndex = 0;
            this.panel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel_MouseDown);
            this.panel.Paint += new System.Windows.Forms.PaintEventHandler(this.panel_Paint);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
