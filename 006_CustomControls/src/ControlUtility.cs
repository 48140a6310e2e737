/*
 * Static helpers for WinForms controls. WindowFromPoint finds the native window at a screen point.
 * CalculateGraphicsPath builds a shape from the non-transparent pixels of an image. The Tip
 * methods briefly flash a control or CustomGrid cells, rows or columns, and WriteLog appends text
 * lines to a file. Each Tip method starts a new thread and passes its arguments as an object, with
 * several arguments packed into an ArrayList that the thread method unpacks in the same order.
 * Every flash runs highlight, restore, highlight, restore with 500 ms sleeps between them, about
 * 1.5 seconds in all. Any exception inside a flash thread is swallowed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Collections;
using System.IO;

namespace CustomControls
{
    public static class ControlUtility
    {

        /// <summary>
        /// Sequential layout of two ints matches the Win32 POINT structure, which WindowFromPoint
        /// takes by value.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct POINTSTRUCT
        {
            public int x;
            public int y;
            public POINTSTRUCT(int x, int y)
            {
                this.x = x;
                this.y = y;
            }
        }
        [DllImport("user32.dll", EntryPoint = "WindowFromPoint", ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern IntPtr _WindowFromPoint(POINTSTRUCT pt);
        /// <summary>
        /// x and y are screen coordinates. The result is the handle of the window at that point, or
        /// IntPtr.Zero if there is none.
        /// </summary>
        public static IntPtr WindowFromPoint(int x, int y)
        {
            POINTSTRUCT point = new POINTSTRUCT(x, y);
            return _WindowFromPoint(point);
        }

        /// <summary>
        /// Scans the image row by row. Each horizontal run of pixels whose ARGB differs from
        /// transparentColor becomes a rectangle one pixel high. For a row i whose pixels are
        /// T,X,X,T, this adds Rectangle(1, i, 2, 1). Alpha counts in the comparison. The temporary
        /// Bitmap copy is disposed, and the caller owns the returned path.
        /// </summary>
        public static System.Drawing.Drawing2D.GraphicsPath CalculateGraphicsPath(Image image, Color transparentColor)
        {
            using (Bitmap map = new Bitmap(image))
            {
                GraphicsPath path = new GraphicsPath();
                int x1 = 0, x2 = 0;
                int transparentColorArgb = transparentColor.ToArgb();
                for (int i = 0; i < map.Height; i++)
                {
                    x1 = 0;
                    for (int j = 0; j < map.Width; j++)
                    {
                        if (map.GetPixel(j, i).ToArgb() != transparentColorArgb)
                        {
                            x1 = j;
                            x2 = x1;
                            x2 = x1;
                            // Extends the run until the next transparent pixel or the right edge.
                            // At the edge, x2 equals map.Width.
                            while (x2 < map.Width)
                            {
                                if (map.GetPixel(x2, i).ToArgb() == transparentColorArgb)
                                {
                                    break;
                                }
                                x2++;
                            }
                            path.AddRectangle(new Rectangle(x1, i, x2 - x1, 1));
                            // Setting j to x2 resumes the scan past the run. The loop's j++ then
                            // also skips pixel x2, which is already known to be transparent.
                            j = x2;
                        }
                    }
                }
                return path;
            }
        }

        /// <summary>
        /// Returns at once. The flash runs on a new thread, which by default is a foreground
        /// thread.
        /// </summary>
        public static void TipControl(Control control)
        {
            ParameterizedThreadStart pts = new ParameterizedThreadStart(TipControlThread);
            Thread thread = new Thread(pts);
            thread.Start(control);
        }
        /// <summary>
        /// The ArrayList order of grid, row and column must match the casts in TipGridCellThread.
        /// </summary>
        public static void TipGrid(CustomGrid grid, int rowIndex, int columnIndex)
        {
            ParameterizedThreadStart pts = new ParameterizedThreadStart(TipGridCellThread);
            Thread thread = new Thread(pts);
            ArrayList list = new ArrayList();
            list.Add(grid);
            list.Add(rowIndex);
            list.Add(columnIndex);
            thread.Start(list);

        }
        public static void TipGridRow(CustomGrid grid, int rowIndex)
        {
            ParameterizedThreadStart pts = new ParameterizedThreadStart(TipGridRowThread);
            Thread thread = new Thread(pts);
            ArrayList list = new ArrayList();
            list.Add(grid);
            list.Add(rowIndex);
            thread.Start(list);
        }
        /// <summary>
        /// The whole int array is passed as one item. Indices are filtered on the thread, not here.
        /// </summary>
        public static void TipGridRows(CustomGrid grid, int[] rowIndex)
        {
            ParameterizedThreadStart pts = new ParameterizedThreadStart(TipGridRowsThread);
            Thread thread = new Thread(pts);
            ArrayList list = new ArrayList();
            list.Add(grid);
            list.Add(rowIndex);
            thread.Start(list);
        }

        public static void TipGridColumn(CustomGrid grid, int columnIndex)
        {
            ParameterizedThreadStart pts = new ParameterizedThreadStart(TipGridColumnThread);
            Thread thread = new Thread(pts);
            ArrayList list = new ArrayList();
            list.Add(grid);
            list.Add(columnIndex);
            thread.Start(list);
        }


        /// <summary>
        /// Captures the original BackColor, then marshals each color change and Refresh to the UI
        /// thread with Invoke. The 500 ms pauses sleep only the worker thread. If the control is
        /// disposed between a handle check and an Invoke, the exception is swallowed and the flash
        /// stops.
        /// </summary>
        private static void TipControlThread(object o)
        {
            try
            {
                Control control = (Control)o;
                Color color = control.BackColor;
                if (control.IsHandleCreated && !control.IsDisposed)
                {
                    control.Invoke(new MethodInvoker(delegate
                    {
                        // The highlight is LightCoral unless the original color is White, in which
                        // case it is White. This way the flash is visible against any background
                        // that is not White.
                        if (color.ToArgb() == Color.White.ToArgb())
                        {
                            control.BackColor = Color.LightCoral;
                        }
                        else
                        {
                            control.BackColor = Color.White;
                        }
                        control.Refresh();
                    }));
                }
                Thread.Sleep(500);
                if (control.IsHandleCreated && !control.IsDisposed)
                {
                    control.Invoke(new MethodInvoker(delegate
                    {
                        control.BackColor = color;
                        control.Refresh();
                    }));
                }
                Thread.Sleep(500);
                if (control.IsHandleCreated && !control.IsDisposed)
                {
                    control.Invoke(new MethodInvoker(delegate
                    {
                        if (color.ToArgb() == Color.White.ToArgb())
                        {
                            control.BackColor = Color.LightCoral;
                        }
                        else
                        {
                            control.BackColor = Color.White;
                        }
                        control.Refresh();
                    }));
                }
                Thread.Sleep(500);
                if (control.IsHandleCreated && !control.IsDisposed)
                {
                    control.Invoke(new MethodInvoker(delegate
                    {
                        control.BackColor = color;
                        control.Refresh();
                    }));
                }
            }
            catch
            {
            }

        }
        /// <summary>
        /// Changes the cell's BackColor directly on this worker thread and marshals only Refresh to
        /// the UI thread. Indices outside the grid end the thread without any flash.
        /// </summary>
        private static void TipGridCellThread(object o)
        {
            try
            {
                ArrayList list = (ArrayList)o;
                CustomGrid grid = (CustomGrid)list[0];
                int rowIndex = (int)list[1];
                int columnIndex = (int)list[2];
                if (rowIndex < 0 || rowIndex >= grid.RowsCount) return;
                if (columnIndex < 0 || columnIndex >= grid.ColumnsCount) return;
                Color color = grid[rowIndex, columnIndex].BackColor;
                if (color.ToArgb() == Color.White.ToArgb())
                {
                    grid[rowIndex, columnIndex].BackColor = Color.LightCoral;
                }
                else
                {
                    grid[rowIndex, columnIndex].BackColor = Color.White;
                }
                if (grid.IsHandleCreated && !grid.IsDisposed)
                {
                    grid.Invoke(new MethodInvoker(delegate
                    {
                        grid.Refresh();
                    }));
                }
                Thread.Sleep(500);
                grid[rowIndex, columnIndex].BackColor = color;
                if (grid.IsHandleCreated && !grid.IsDisposed)
                {
                    grid.Invoke(new MethodInvoker(delegate
                    {
                        grid.Refresh();
                    }));
                }
                Thread.Sleep(500);
                if (color.ToArgb() == Color.White.ToArgb())
                {
                    grid[rowIndex, columnIndex].BackColor = Color.LightCoral;
                }
                else
                {
                    grid[rowIndex, columnIndex].BackColor = Color.White;
                }
                if (grid.IsHandleCreated && !grid.IsDisposed)
                {
                    grid.Invoke(new MethodInvoker(delegate
                    {
                        grid.Refresh();
                    }));
                }
                Thread.Sleep(500);
                grid[rowIndex, columnIndex].BackColor = color;
                if (grid.IsHandleCreated && !grid.IsDisposed)
                {
                    grid.Invoke(new MethodInvoker(delegate
                    {
                        grid.Refresh();
                    }));
                }

            }
            catch
            {

            }

        }
        /// <summary>
        /// Uses the color of column 0 as the row's original color. Each restore sets the whole row
        /// to that single color, so cells in the row that had other colors end up with column 0's
        /// color.
        /// </summary>
        private static void TipGridRowThread(object o)
        {
            try
            {
                ArrayList list = (ArrayList)o;
                CustomGrid grid = (CustomGrid)list[0];
                int rowIndex = (int)list[1];
                if (rowIndex < 0 || rowIndex >= grid.RowsCount) return;
                // A grid with no columns has no cell 0 to read the reference color from, so the
                // thread ends here.
                if (grid.ColumnsCount <= 0) return;
                Color color = grid[rowIndex, 0].BackColor;
                if (color.ToArgb() == Color.White.ToArgb())
                {
                    grid.SetRowBackColorNoRefresh(rowIndex, Color.LightCoral);
                }
                else
                {
                    grid.SetRowBackColorNoRefresh(rowIndex, Color.White);
                }
                if (grid.IsHandleCreated && !grid.IsDisposed)
                {
                    grid.Invoke(new MethodInvoker(delegate
                    {
                        grid.Refresh();
                    }));
                }
                Thread.Sleep(500);
                grid.SetRowBackColorNoRefresh(rowIndex, color);
                if (grid.IsHandleCreated && !grid.IsDisposed)
                {
                    grid.Invoke(new MethodInvoker(delegate
                    {
                        grid.Refresh();
                    }));
                }
                Thread.Sleep(500);
                if (color.ToArgb() == Color.White.ToArgb())
                {
                    grid.SetRowBackColorNoRefresh(rowIndex, Color.LightCoral);
                }
                else
                {
                    grid.SetRowBackColorNoRefresh(rowIndex, Color.White);
                }
                if (grid.IsHandleCreated && !grid.IsDisposed)
                {
                    grid.Invoke(new MethodInvoker(delegate
                    {
                        grid.Refresh();
                    }));
                }
                Thread.Sleep(500);
                grid.SetRowBackColorNoRefresh(rowIndex, color);
                if (grid.IsHandleCreated && !grid.IsDisposed)
                {
                    grid.Invoke(new MethodInvoker(delegate
                    {
                        grid.Refresh();
                    }));
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Unlike the row version, this saves every cell color in the column and puts each one
        /// back. Row 0's color alone decides whether the highlight is LightCoral or White.
        /// </summary>
        private static void TipGridColumnThread(object o)
        {
            try
            {
                ArrayList list = (ArrayList)o;
                CustomGrid grid = (CustomGrid)list[0];
                int columnIndex = (int)list[1];
                if (columnIndex < 0 || columnIndex >= grid.ColumnsCount) return;
                if (grid.RowsCount <= 0) return;
                List<Color> colorList = new List<Color>();
                for (int i = 0; i < grid.RowsCount; i++)
                {
                    colorList.Add(grid[i, columnIndex].BackColor);
                }
                Color color = colorList[0];
                if (color.ToArgb() == Color.White.ToArgb())
                {
                    grid.SetColumnBackColorNoRefresh(columnIndex, Color.LightCoral);
                }
                else
                {
                    grid.SetColumnBackColorNoRefresh(columnIndex, Color.White);
                }
                if (grid.IsHandleCreated && !grid.IsDisposed)
                {
                    grid.Invoke(new MethodInvoker(delegate
                    {
                        grid.Refresh();
                    }));
                }
                Thread.Sleep(500);
                for (int i = 0; i < grid.RowsCount; i++)
                {
                    // Puts each cell back to its own saved color, one cell at a time, before the
                    // UI refresh.
                    grid[i, columnIndex].BackColor = colorList[i];
                }
                if (grid.IsHandleCreated && !grid.IsDisposed)
                {
                    grid.Invoke(new MethodInvoker(delegate
                    {
                        grid.Refresh();
                    }));
                }
                Thread.Sleep(500);

                color = colorList[0];
                if (color.ToArgb() == Color.White.ToArgb())
                {
                    grid.SetColumnBackColorNoRefresh(columnIndex, Color.LightCoral);
                }
                else
                {
                    grid.SetColumnBackColorNoRefresh(columnIndex, Color.White);
                }
                if (grid.IsHandleCreated && !grid.IsDisposed)
                {
                    grid.Invoke(new MethodInvoker(delegate
                    {
                        grid.Refresh();
                    }));
                }
                Thread.Sleep(500);
                for (int i = 0; i < grid.RowsCount; i++)
                {
                    grid[i, columnIndex].BackColor = colorList[i];
                }
                if (grid.IsHandleCreated && !grid.IsDisposed)
                {
                    grid.Invoke(new MethodInvoker(delegate
                    {
                        grid.Refresh();
                    }));
                }
            }
            catch
            {
            }

        }


        /// <summary>
        /// Keeps only the indices inside the grid, in the given order and with duplicates. The
        /// first valid row's column-0 color picks the highlight, and each restore sets every listed
        /// row to that one color. An empty or all-invalid array ends the thread without any flash.
        /// </summary>
        private static void TipGridRowsThread(object o)
        {
            try
            {
                ArrayList list = (ArrayList)o;
                CustomGrid grid = (CustomGrid)list[0];
                int[] rowIndex = (int[])list[1];
                if (grid.ColumnsCount <= 0) return;
                if (rowIndex == null) return;
                List<int> rowList = new List<int>();
                foreach (int dex in rowIndex)
                {
                    if (dex >= 0 && dex < grid.RowsCount)
                    {
                        rowList.Add(dex);
                    }
                }
                if (rowList.Count <= 0) return;
                Color color = grid[rowList[0], 0].BackColor;
                if (color.ToArgb() == Color.White.ToArgb())
                {
                    foreach (int dex in rowList)
                    {
                        grid.SetRowBackColorNoRefresh(dex, Color.LightCoral);
                    }
                }
                else
                {
                    foreach (int dex in rowList)
                    {
                        grid.SetRowBackColorNoRefresh(dex, Color.White);
                    }
                }
                if (grid.IsHandleCreated && !grid.IsDisposed)
                {
                    grid.Invoke(new MethodInvoker(delegate
                    {
                        grid.Refresh();
                    }));
                }
                Thread.Sleep(500);
                foreach (int dex in rowList)
                {
                    grid.SetRowBackColorNoRefresh(dex, color);
                }
                if (grid.IsHandleCreated && !grid.IsDisposed)
                {
                    grid.Invoke(new MethodInvoker(delegate
                    {
                        grid.Refresh();
                    }));
                }
                Thread.Sleep(500);
                if (color.ToArgb() == Color.White.ToArgb())
                {
                    foreach (int dex in rowList)
                    {
                        grid.SetRowBackColorNoRefresh(dex, Color.LightCoral);
                    }
                }
                else
                {
                    foreach (int dex in rowList)
                    {
                        grid.SetRowBackColorNoRefresh(dex, Color.White);
                    }
                }
                if (grid.IsHandleCreated && !grid.IsDisposed)
                {
                    grid.Invoke(new MethodInvoker(delegate
                    {
                        grid.Refresh();
                    }));
                }
                Thread.Sleep(500);
                foreach (int dex in rowList)
                {
                    grid.SetRowBackColorNoRefresh(dex, color);
                }
                if (grid.IsHandleCreated && !grid.IsDisposed)
                {
                    grid.Invoke(new MethodInvoker(delegate
                    {
                        grid.Refresh();
                    }));
                }
            }
            catch
            {
            }

        }

        #region 日志输出
        /// <summary>
        /// Prefixes the line with the current local time, formatted in the current culture, and
        /// writes it to log.txt.
        /// </summary>
        public static void WriteLog(string log)
        {
            WriteLog("[" + DateTime.Now.ToString() + "]" + log, "log.txt");
        }
        /// <summary>
        /// Appends to the file, creating it if needed, in the application's startup folder. Any I/O
        /// error is ignored, and the writer is closed in finally even after a failed write.
        /// </summary>
        public static void WriteLog(string log, string fileName)
        {
            StreamWriter writer = null;
            try
            {
                writer = new StreamWriter(Application.StartupPath + System.IO.Path.DirectorySeparatorChar + fileName, true);
                writer.WriteLine(log);
            }
            catch
            {
            }
            finally
            {
                if (writer != null) writer.Close();
            }
        }
        #endregion

    }




}
