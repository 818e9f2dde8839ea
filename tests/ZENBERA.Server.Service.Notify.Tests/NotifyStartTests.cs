using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using ZENBERA.Server.Service.Interactive;
using ZENBERA.Shared.Native.WindowsOS;

namespace ZENBERA.Server.Service.Notify.Tests
{
    /// <summary>
    /// What the tray program reaches without a display: a second start, the service lookup
    /// behind its menu, and the window placement that RunProcess hands to user32.
    /// </summary>
    public class NotifyStartTests
    {
        [Fact]
        public void SecondStartFindsTheFirstHoldingAndExits()
        {
            // Held as a first copy holds it: the named mutex, and where Mono's mutexes stay inside
            // their process, the lock on the file of the same name.
            var name = "ZENBERA.Server.Service.Notify.SingleInstance";
            using var mutex = new Mutex(true, name);
            using var lockFile = new FileStream(Path.Combine(Path.GetTempPath(), name),
                FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
            lockFile.Lock(0, 1);

            // The second copy must leave before it opens any window (there is no display here).
            using var second = Process.Start(new ProcessStartInfo(Path.Combine(AppContext.BaseDirectory, "ZENBERA.Server.Service.Notify.exe")) { UseShellExecute = false });
            var exited = second.WaitForExit(30000);
            if (!exited)
                second.Kill();

            Assert.True(exited);
            Assert.Equal(0, second.ExitCode);
        }

        [Fact]
        public void ServiceLookupFindsNoServiceWithoutTheServiceManager()
        {
            // Each tick of the tray program enables Start and Stop only for a found controller: here both stay off.
            Assert.Null(DAServerServiceInteractive.GetServiceController());
        }

        [Fact]
        public void WindowPlacementHasTheSizeUser32Expects()
        {
            // GetPlacement puts this size into Length; user32 refuses any other.
            Assert.Equal(44, Marshal.SizeOf(typeof(WINDOWPLACEMENT)));
        }
    }
}
