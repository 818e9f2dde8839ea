using System;
using System.Windows;

namespace Shared.Helpers
{
    public static class WindowsPosition
    {
        /// <summary>
        /// Puts the window's top-left corner at the mouse cursor, shifted back so that the whole
        /// window stays inside the work area.
        /// </summary>
        public static void MoveToMouseCursor(Window window)
        {
            if (window == null || !WindowsHelper.GetCursorPos(out WindowsHelper.POINT cursor))
            {
                return;
            }
            Point point = new Point(cursor.X, cursor.Y);
            PresentationSource source = PresentationSource.FromVisual(window);
            if (source?.CompositionTarget != null)
            {
                // The cursor is in device pixels; the window is placed in device-independent units.
                point = source.CompositionTarget.TransformFromDevice.Transform(point);
            }
            Rect workArea = SystemParameters.WorkArea;
            window.Left = Math.Max(workArea.Left, Math.Min(point.X, workArea.Right - window.ActualWidth));
            window.Top = Math.Max(workArea.Top, Math.Min(point.Y, workArea.Bottom - window.ActualHeight));
        }
    }
}
