using System;
using System.Windows.Input;

using System.Runtime.InteropServices;

namespace ValmeMex.Model
{
    /// <summary>
    /// 滑鼠按鍵工具
    /// </summary>
    public static class MouseButtonHelper
    {
        [DllImport("user32.dll")]
        private static extern uint GetDoubleClickTime();

        private static object oLastSender;
        private static int iLastTimestamp;

        /// <summary>
        /// True when the same sender's previous click came within the system's double-click time.
        /// </summary>
        public static bool IsDoubleClick(object sender, MouseButtonEventArgs e)
        {
            bool bDoubleClick = sender == oLastSender && unchecked(e.Timestamp - iLastTimestamp) <= GetDoubleClickTime();
            oLastSender = sender;
            iLastTimestamp = e.Timestamp;
            return bDoubleClick;
        }
    }
}
