/*
 * Runs a tray icon whose menu starts or stops a Windows service, opens a client app and exits,
 * while double-clicking the icon opens the service's interactive app. The constructor builds the
 * menu and starts a one-second timer. Each tick fetches a fresh service controller into shared
 * state and enables Start or Stop from it, and the click handlers act on that latest controller.
 * Both app launches go through RunProcess, which either restores a window that is already open or
 * starts the executable elevated.
 */
using ZENBERA.Server.Service.Interactive;
using ZENBERA.Shared.Native.WindowsOS;
using System.Diagnostics;
using System.ServiceProcess;

namespace ZENBERA.Server.Service.Notify;

internal sealed class NotifyApplicationContext : ApplicationContext
{
    /// <summary>
    /// These are process names without the .exe extension, because RunProcess compares them to
    /// Process.ProcessName, which omits it, and appends .exe only when launching.
    /// </summary>
    private readonly string _interactiveApp = "ZENBERA.Server.Service.App";
    private readonly string _agentsApp = "ZENBERA.Agents.App";

    /// <summary>
    /// Owns the tray icon and the timer, which are created with it as their container, so disposing
    /// it in Dispose releases both.
    /// </summary>
    private System.ComponentModel.Container? _components;
    private NotifyIcon? _notifyIcon;
    /// <summary>
    /// Replaced on every timer tick. While GetServiceController returns null, the start and stop
    /// handlers do nothing and both menu items are disabled.
    /// </summary>
    private ServiceController? _serviceController;
    private string _serviceBinPath = string.Empty;
    private bool _serviceBinIsExist;
    private System.Windows.Forms.Timer? _timer;
    private ToolStripMenuItem? _runServiceMenuItem;
    private ToolStripMenuItem? _stopServiceMenuItem;
    internal NotifyApplicationContext()
    {
        _components = new System.ComponentModel.Container();
        _notifyIcon = new NotifyIcon(_components)
        {
            ContextMenuStrip = new ContextMenuStrip(),
            Icon = new System.Drawing.Icon("notifyApp.ico"),
            Text = $"MQ Server",
            Visible = true,
            BalloonTipTitle = $"MQ Server {Application.ProductVersion}",
            BalloonTipText = "Правый клик - меню сервиса" + Environment.NewLine + "Двойной клик - приложение доступа к сервису",
            BalloonTipIcon = ToolTipIcon.Info
        };

        _runServiceMenuItem = new ToolStripMenuItem("Запустить службу");
        _runServiceMenuItem.Click += new EventHandler(RunServiceMenuItem_Click);
        _notifyIcon.ContextMenuStrip.Items.Add(_runServiceMenuItem);
        _stopServiceMenuItem = new ToolStripMenuItem("Остановить службу");
        _stopServiceMenuItem.Click += new EventHandler(StopServiceMenuItem_Click);
        _notifyIcon.ContextMenuStrip.Items.Add(_stopServiceMenuItem);
        var createServiceMenuItem = new ToolStripMenuItem("Создать службу");
        createServiceMenuItem.Click += new EventHandler(CreateServiceMenuItem_Click);
        _notifyIcon.ContextMenuStrip.Items.Add(createServiceMenuItem);
        var removeServiceMenuItem = new ToolStripMenuItem("Удалить службу");
        removeServiceMenuItem.Click += new EventHandler(RemoveServiceMenuItem_Click);
        _notifyIcon.ContextMenuStrip.Items.Add(removeServiceMenuItem);

        _notifyIcon.ContextMenuStrip.Items.Add(new ToolStripSeparator());

        var runClientMenuItem = new ToolStripMenuItem("MQ клиент");
        runClientMenuItem.Click += new EventHandler(RunClientMenuItem_Click);
        _notifyIcon.ContextMenuStrip.Items.Add(runClientMenuItem);

        _notifyIcon.ContextMenuStrip.Items.Add(new ToolStripSeparator());
        var exitMenuItem = new ToolStripMenuItem("Выход");
        exitMenuItem.Click += new EventHandler(exitItem_Click);
        _notifyIcon.ContextMenuStrip.Items.Add(exitMenuItem);

        _notifyIcon.DoubleClick += notifyIconDoubleClickHandler;

        // The service executable is looked up in the helper's own base directory, and this path is
        // what the sc create command registers.
        _serviceBinPath = Path.Combine(AppContext.BaseDirectory, "ZENBERA.Server.Service.exe");
        _serviceBinIsExist = File.Exists(_serviceBinPath);
        
        _serviceController = DAServerServiceInteractive.GetServiceController();

        // A Windows Forms timer raises Tick on the UI thread, so the tick handler can change menu
        // items directly, and the enabled states lag the service by at most about a second.
        _timer = new System.Windows.Forms.Timer(_components);
        _timer.Interval = 1000; // 1 second
        _timer.Tick += new EventHandler(_timer_Tick);
        _timer.Start();

        _notifyIcon.ShowBalloonTip(30000);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && _components != null)
        {
            _components.Dispose();
        }
    }

    protected override void ExitThreadCore()
    {
        // Hide the icon before the message loop ends, otherwise it can linger in the tray until
        // the mouse passes over it.
        _notifyIcon!.Visible = false;
        base.ExitThreadCore();
    }

    private void RunProcess(string nameApp)
    {
        var processes = Process.GetProcesses();

        if(processes != null)
        {
            // The name must match exactly, including case, and if several processes share it, the
            // first one returned is used.
            var existProcess = processes.FirstOrDefault(e => e.ProcessName.Equals(nameApp));

            if (existProcess != null) // Если приложение запущено 
            {
                // Разворачиваем окно
                WINDOWPLACEMENT windowp = NativeMethods.GetPlacement(existProcess.MainWindowHandle);
                // Setting the placement to Normal restores a minimized window, which
                // SetForegroundWindow alone would not un-minimize.
                windowp.ShowCmd = ShowWindowCommands.Normal;
                NativeMethods.SetPlacement(existProcess.MainWindowHandle, windowp);

                // Отправляем в активное
                NativeMethods.SetForegroundWindow(existProcess.MainWindowHandle);
            }
            else
            {
                // UseShellExecute must be true for the runas verb to request elevation; for
                // example, _agentsApp starts ZENBERA.Agents.App.exe.
                var processStartInfo = new ProcessStartInfo(nameApp + ".exe")
                {
                    CreateNoWindow = true,
                    UseShellExecute = true,
                    WindowStyle = ProcessWindowStyle.Normal,
                    Verb = "runas" // Запрос админ. прав
                };
                Process.Start(processStartInfo);
            }
        }
    }

    private void notifyIconDoubleClickHandler(object? sender, EventArgs e)
    {
        RunProcess(_interactiveApp);
    }

    private void exitItem_Click(object? sender, EventArgs e)
    {
        ExitThread();
    }

    private void RunClientMenuItem_Click(object? sender, EventArgs e)
    {
        RunProcess(_agentsApp);
    }

    private void StopServiceMenuItem_Click(object? sender, EventArgs e)
    {
        try
        {
            // Stop only requests the change. WaitForStatus blocks the UI thread for up to five
            // seconds and throws a timeout if the service has not stopped by then, which the catch
            // reports like any other failure.
            _serviceController?.Stop();
            _serviceController?.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(5));
            _serviceController?.Refresh();
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "Ошибка останова", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private void RunServiceMenuItem_Click(object? sender, EventArgs e)
    {
        try
        {
            // Same pattern as stopping: request the start, wait up to five seconds for Running,
            // then Refresh the cached status.
            _serviceController?.Start();
            _serviceController?.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(5));
            _serviceController?.Refresh();
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "Ошибка запуска", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private async void RemoveServiceMenuItem_Click(object? sender, EventArgs e)
    {
        try
        {
            // sc delete runs only when a controller for the service was obtained. The elevated
            // sc.exe is awaited without blocking the UI, and its exit code is not examined.
            if(_serviceController != null)
            {
                var arguments = $"delete \"{DAServerServiceInteractive.ServiceName}\"";

                var processStartInfo = new ProcessStartInfo("sc.exe", arguments)
                {
                    CreateNoWindow = true,
                    UseShellExecute = true,
                    WindowStyle = ProcessWindowStyle.Normal,
                    Verb = "runas" // Запрос админ. прав
                };

                var process = Process.Start(processStartInfo);

                if (process != null)
                {
                    await Task.Run(() => process.WaitForExit());
                }
            }
            
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "Ошибка удаления службы", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private async void CreateServiceMenuItem_Click(object? sender, EventArgs e)
    {
        try
        {
            // This is the reverse of removal: sc create runs only when no controller is available,
            // and it registers the service for automatic start with the path found at
            // construction.
            if (_serviceController == null)
            {
                var arguments = $"create \"{DAServerServiceInteractive.ServiceName}\" start= auto binpath= \"{_serviceBinPath}\"";
                
                var processStartInfo = new ProcessStartInfo("sc.exe", arguments)
                {
                    CreateNoWindow = true,
                    UseShellExecute = true,
                    WindowStyle = ProcessWindowStyle.Normal,
                    Verb = "runas" // Запрос админ. прав
                };

                var process = Process.Start(processStartInfo);

                if (process != null)
                {
                    await Task.Run(() => process.WaitForExit());
                }
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "Ошибка создания службы", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
    private void _timer_Tick(object? sender, EventArgs e)
    {
        _serviceController = DAServerServiceInteractive.GetServiceController();

        // While a controller exists, the two items are always opposite. A running service reports
        // CanStop true, so Stop is enabled and Start is disabled, and a stopped one gives the
        // reverse. With no controller, both are disabled.
        _runServiceMenuItem!.Enabled = _serviceController != null && !_serviceController.CanStop;
        _stopServiceMenuItem!.Enabled = _serviceController != null && _serviceController.CanStop;
    }
}
