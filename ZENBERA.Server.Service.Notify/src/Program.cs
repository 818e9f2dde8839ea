/*
 * Starts the tray context only when this process owns a named mutex. A second copy instead
 * broadcasts WM_SHOWME and exits, and the owner releases the mutex once the message loop ends.
 */
using ZENBERA.Shared.Native.WindowsOS;

namespace ZENBERA.Server.Service.Notify;

internal static class Program
{
    private static Mutex _mutex = new Mutex(true, NativeMethods.GetMutexName());

    [STAThread]
    static void Main()
    {
        if (!IsSingleProgramInstance())
        {
            NativeMethods.PostMessage((IntPtr)NativeMethods.HWND_BROADCAST,
                                         NativeMethods.WM_SHOWME, IntPtr.Zero, IntPtr.Zero);
            return;
        }

        // To customize application configuration such as set high DPI settings or default font,
        // see https://aka.ms/applicationconfiguration.
        ApplicationConfiguration.Initialize();
        Application.Run(new NotifyApplicationContext());

        _mutex.ReleaseMutex();
    }

    private static bool IsSingleProgramInstance()
    {
        // A zero timeout tests without waiting: the owning thread reacquires its mutex and gets
        // true, while another process gets false at once.
        return _mutex.WaitOne(TimeSpan.Zero, true) && IsSingleOnThisSystem();
    }

    private static FileStream? _lockFile;

    /// <summary>
    /// Mono's named mutexes reach no other process, so without Windows a lock on a file named after
    /// the mutex stands in for it across processes; the system drops the lock when the process ends.
    /// </summary>
    private static bool IsSingleOnThisSystem()
    {
        if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            return true;

        _lockFile = new FileStream(Path.Combine(Path.GetTempPath(), NativeMethods.GetMutexName()),
                                   FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
        try
        {
            _lockFile.Lock(0, 1);
            return true;
        }
        catch (IOException)
        {
            return false;
        }
    }
}

internal static class ApplicationConfiguration
{
    public static void Initialize()
    {
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
#if !NETFRAMEWORK
        Application.SetHighDpiMode(HighDpiMode.SystemAware);
#endif
    }
}
