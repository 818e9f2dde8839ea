/*
 * Wraps user32 calls for WPF windows. GetCursorPos gives the cursor in screen pixels, and
 * IsCursorOverWindow converts that point into window coordinates for a bounds test, which
 * GetWindowFromMousePosition applies to each application window. HideMinimizeAndMaximizeButtons
 * rewrites the window style word through GetWindowLong and SetWindowLong.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace Shared.Helpers
{
    public static class WindowsHelper
    {
        /// <summary>
        /// GWL_STYLE is the index that selects the style word in GetWindowLong and SetWindowLong.
        /// </summary>
        private const int GWL_STYLE = -16;
        private const int WS_MAXIMIZEBOX = 0x10000;
        private const int WS_MINIMIZEBOX = 0x20000;

        /// <summary>
        /// Sequential layout keeps X and Y in the order of the Win32 POINT struct.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct POINT
        {
            public int X;
            public int Y;
        }

        [DllImport("user32.dll")]
        internal static extern bool GetCursorPos(out POINT point);

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hwnd, int index);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hwnd, int index, int value);

        /// <summary>
        /// The application's visible window under the mouse cursor, the active one first; null when
        /// the cursor is over none of them.
        /// </summary>
        public static Window GetWindowFromMousePosition()
        {
            if (Application.Current == null)
            {
                return null;
            }
            // Sorting on a bool descending puts the active window first, and the stable sort keeps
            // the rest in Windows order.
            return Application.Current.Windows.Cast<Window>()
                .OrderByDescending(window => window.IsActive)
                .FirstOrDefault(IsCursorOverWindow);
        }

        public static bool IsCursorOverWindow(Window window)
        {
            // A failed GetCursorPos counts as not over the window.
            if (window == null || !window.IsVisible || !GetCursorPos(out POINT cursor))
            {
                return false;
            }
            Point point = window.PointFromScreen(new Point(cursor.X, cursor.Y));
            // The edges count as inside, so on a 300-wide window a point with X of 300 still
            // matches.
            return point.X >= 0 && point.Y >= 0 && point.X <= window.ActualWidth && point.Y <= window.ActualHeight;
        }

        /// <summary>
        /// Needs the window handle, so call it from SourceInitialized or later.
        /// </summary>
        public static void HideMinimizeAndMaximizeButtons(Window window)
        {
            IntPtr hwnd = new WindowInteropHelper(window).Handle;
            int style = GetWindowLong(hwnd, GWL_STYLE);
            // Clears only these two bits and keeps every other style bit.
            SetWindowLong(hwnd, GWL_STYLE, style & ~WS_MAXIMIZEBOX & ~WS_MINIMIZEBOX);
        }
    }
}
