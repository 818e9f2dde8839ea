/*
 * The Windows calls of a single-instance tray program: the name of its mutex, the message that a
 * second copy broadcasts, and the placement and activation of another program's main window.
 * Nothing here calls user32 while the type initializes, so the program also starts where user32
 * is missing (Mono on Linux). There the message is a plain stand-in: it is not registered and
 * PostMessage posts nothing, as no window could receive it; the other user32 calls run when used.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace ZENBERA.Shared.Native.WindowsOS
{
    /// <summary>
    /// Команды показа окна (ShowWindow)
    /// </summary>
    public enum ShowWindowCommands
    {
        Hide = 0,
        Normal = 1,
        ShowMinimized = 2,
        Maximize = 3,
        ShowNoActivate = 4,
        Show = 5,
        Minimize = 6,
        ShowMinNoActive = 7,
        ShowNA = 8,
        Restore = 9,
        ShowDefault = 10,
        ForceMinimize = 11
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct POINT
    {
        public int X;
        public int Y;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }

    /// <summary>
    /// Положение окна (WINDOWPLACEMENT)
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WINDOWPLACEMENT
    {
        public int Length;
        public int Flags;
        public ShowWindowCommands ShowCmd;
        public POINT MinPosition;
        public POINT MaxPosition;
        public RECT NormalPosition;
    }

    public static class NativeMethods
    {
        /// <summary>
        /// Окно-адресат "все окна верхнего уровня"
        /// </summary>
        public const int HWND_BROADCAST = 0xFFFF;

        /// <summary>
        /// Есть ли user32 (Windows)
        /// </summary>
        private static readonly bool HasUser32 = Environment.OSVersion.Platform == PlatformID.Win32NT;

        /// <summary>
        /// Сообщение "покажи себя", зарегистрированное в системе под именем программы
        /// </summary>
        public static int WM_SHOWME => HasUser32 ? RegisterWindowMessage("WM_SHOWME_" + GetMutexName()) : 0;

        /// <summary>
        /// Имя мьютекса единственного экземпляра: имя запущенной программы
        /// </summary>
        public static string GetMutexName()
        {
            return (Assembly.GetEntryAssembly() ?? typeof(NativeMethods).Assembly).GetName().Name + ".SingleInstance";
        }

        /// <summary>
        /// Текущее положение окна
        /// </summary>
        public static WINDOWPLACEMENT GetPlacement(IntPtr hwnd)
        {
            var placement = new WINDOWPLACEMENT();
            placement.Length = Marshal.SizeOf(placement);
            GetWindowPlacement(hwnd, ref placement);
            return placement;
        }

        /// <summary>
        /// Задает положение окна
        /// </summary>
        public static bool SetPlacement(IntPtr hwnd, WINDOWPLACEMENT placement)
        {
            return SetWindowPlacement(hwnd, ref placement);
        }

        /// <summary>
        /// Ставит сообщение в очередь окна (всех окон для HWND_BROADCAST)
        /// </summary>
        public static bool PostMessage(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam)
        {
            return HasUser32 && PostMessageW(hwnd, msg, wparam, lparam);
        }

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool PostMessageW(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SetForegroundWindow(IntPtr hwnd);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int RegisterWindowMessage(string message);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool GetWindowPlacement(IntPtr hwnd, ref WINDOWPLACEMENT placement);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool SetWindowPlacement(IntPtr hwnd, ref WINDOWPLACEMENT placement);
    }
}
