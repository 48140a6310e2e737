/*
 * Reads the mouse position in screen pixels through Windows Forms, converting it to a WPF Point on
 * request, and reports whether the left button is up through WPF's Mouse class.
 */
namespace SharpChinese
{
    /// <summary>
    /// Win鼠标操作类
    /// </summary>
    public static class 鼠标
    {
        /// <summary>
        /// 当前在屏幕上的位置
        /// </summary>
        public static global::System.Drawing.Point 当前位置
        {
            get { return global::System.Windows.Forms.Cursor.Position; }
        }

        /// <summary>
        /// 当前在屏幕上的位置(WPF的坐标类型)
        /// </summary>
        public static global::System.Windows.Point 当前位置_WPF
        {
            get
            {
                var p = 当前位置;
                // Copies the integer pixel values into WPF's double-based Point with no DPI
                // scaling.
                return new global::System.Windows.Point(p.X, p.Y);
            }
        }

        /// <summary>
        /// 鼠标左键是否没有被按下
        /// </summary>
        public static bool 左键已经释放
        {
            get {
                return global::System.Windows.Input.Mouse.LeftButton == global::System.Windows.Input.MouseButtonState.Released;
            }
        }

       
    }
}
