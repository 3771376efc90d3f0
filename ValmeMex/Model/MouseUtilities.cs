/*
 * Returns the current mouse position relative to a given WPF visual by reading the screen cursor
 * through user32 and converting it with PointFromScreen.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using MyCtrlLib;

using System.Runtime.InteropServices; 

namespace ValmeMex.Model
{
    /// <summary>
    /// 滑鼠工具
    /// </summary>
    public class MouseUtilities
    {
        /// <summary>
        /// Sequential layout with two 32-bit integers matches the native point structure that
        /// user32 fills.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct Win32Point
        {
            public Int32 X;
            public Int32 Y;
        };

        [DllImport("user32.dll")]
        private static extern bool GetCursorPos(ref Win32Point pt);
        [DllImport("user32.dll")]
        private static extern bool ScreenToClient(IntPtr hwnd, ref Win32Point pt);

        /// <summary>
        /// 取得滑鼠目前的位置
        /// </summary>
        public static Point GetMousePosition(System.Windows.Media.Visual relativeTo)
        {
            Win32Point mouse = new Win32Point();
            GetCursorPos(ref mouse);
            // PointFromScreen throws when relativeTo is not connected to a presentation source, so
            // the visual must be shown on screen.
            return relativeTo.PointFromScreen(new Point(mouse.X, mouse.Y));
        }
    }
}
