/*
 * Prevents a WPF window from being moved by hooking its Win32 message procedure and swallowing
 * move system commands; both methods ignore values other than SC_MOVE.
 */
using System;
using System.Windows;
using System.Windows.Interop;

namespace Trainer.Helpers
{
    // https://learn.microsoft.com/en-us/windows/win32/menurc/wm-syscommand
    public class WindowHooksHelper
    {
        public const int WM_SYSCOMMAND = 0x0112;
        public const int SC_MOVE = 0xF010;

        public static void AddHook(Window window, int hook)
        {
            // Needs an existing window handle, so call after the window's source is initialized.
            HwndSource hwndSource = HwndSource.FromHwnd(new WindowInteropHelper(window).Handle);
            if (hook == SC_MOVE) hwndSource.AddHook(WndProcMove);
        }

        public static void RemoveHook(Window window, int hook)
        {
            HwndSource hwndSource = HwndSource.FromHwnd(new WindowInteropHelper(window).Handle);
            if (hook == SC_MOVE) hwndSource.RemoveHook(WndProcMove);
        }

        // https://stackoverflow.com/questions/16013154/prevent-window-from-being-moved-in-wpf-net
        // https://learn.microsoft.com/pl-pl/windows/win32/menurc/wm-syscommand

        private static IntPtr WndProcMove(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // The low four wParam bits are system-reserved, hence the mask; setting handled stops
            // the default move.
            if (msg == WM_SYSCOMMAND && (wParam.ToInt32() & 0xfff0) == SC_MOVE) handled = true;
            return IntPtr.Zero;
        }
    }
}
