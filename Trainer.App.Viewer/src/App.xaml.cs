/*
 * Starts the viewer and owns its windows. OnStartup hooks the global exception handlers and
 * initializes BootLoader with a fresh alarm, protocol, progress and event bus set. It then opens
 * the main window on the first configured screen that is present and a secondary window on each
 * further one, falling back to the primary screen. Window sizes are converted from device pixels
 * by a DPI ratio and clamped to each screen's working area. On the first close of any window,
 * Window_Closing and CloseServicesAsync shut down the process holder, data providers and storages
 * once; after that, closing one window closes all the others.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Shared.CustomProgress.ViewModel;
using Shared.ProcessHolder;
using Trainer.Alarm.Controls.ViewModel;
using Trainer.Alarm.Storage.AmbientContext;
using Trainer.Settings;
using Trainer.Settings.Common;
using Trainer.Trend.Storage.AmbientContext;
using Trainer.UserTasksEngine.ViewModel;
using Trainer.Helpers;
using Screen = System.Windows.Forms.Screen;
using DataAccess.Service;
using System.IO;
using System.Threading.Tasks;
using Trainer.InputDialogs.StandartDialogs;

using Newtonsoft.Json;
using System.ComponentModel;

namespace Trainer.App.Viewer
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Both references are kept so Window_Closing can close the remaining windows when any one
        /// of them closes.
        /// </summary>
        MainWindow _mainWindow;
        List<SecondaryWindow> _secondaryWindows = new List<SecondaryWindow>();

        /// <summary>
        /// Read once when the App is constructed; it supplies the screen layout and the credentials
        /// copied in OnStartup.
        /// </summary>
        TrainerViewerSettings _settings = TrainerViewerSettings.Open();

        /// <summary>
        /// закрывали все сервисы
        /// </summary>
        private bool _servicesClosed = false;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // Hooked before anything else, so failures during BootLoader setup or window creation
            // reach the save-to-file prompt.
            AppDomain.CurrentDomain.UnhandledException += UnhandledExceptionHandler;
            TaskScheduler.UnobservedTaskException += UnobservedTaskExceptionHandler;

            // WorkingArea is in device pixels while SystemParameters gives device-independent
            // units, so the quotient is the display scale. Example at 125%: 1920 / 1536 = 1.25
            // wide, and a 1040-pixel working height over 864 gives about 1.20. The larger value,
            // 1.25, is used for every screen.
            double bwidth  = Screen.PrimaryScreen.WorkingArea.Width / SystemParameters.PrimaryScreenWidth;
            double bheight = Screen.PrimaryScreen.WorkingArea.Height / SystemParameters.PrimaryScreenHeight;
            double ratio   = Math.Max(bwidth, bheight);

            var progressViewModel = new ProgressViewModel();
            progressViewModel.AddToDirector();

            BootLoader.Initialize(new AlarmsViewModel(),
                new ProtocolViewModel(),
                progressViewModel,
                new WeakEventsBus());


            var availableScreens = new List<(ScreenSettings Settings, Screen Screen)>();

            foreach (var screenSettings in _settings.ViewerOnScreens)
            {
                if (screenSettings.IsChecked)
                {

                    // Only checked entries whose DeviceName exactly matches a connected screen are
                    // kept, in settings order; the first kept entry gets the main window.
                    var screen = Screen.AllScreens.FirstOrDefault(s => s.DeviceName.Equals(screenSettings.DeviceName));
                    if (screen != null)
                    {
                        availableScreens.Add((screenSettings, screen));
                    }
                }
            }

            // Credentials go to CommonSettings before any window or view model is created.
            CommonSettings.Username = _settings.Username;
            CommonSettings.Password = _settings.Password;

            if (availableScreens.Count == 0)
            {
                // With no matching screen, the main window goes to the primary screen with a 1920
                // by 1200 request, clamped to its working area.
                ShowMainWindow(Screen.PrimaryScreen, ratio, 1920, 1200);
            }
            else
            {
                var mainWin = ShowMainWindow(availableScreens[0].Screen,
                                             ratio,
                                             availableScreens[0].Settings.MainWindowWidth,
                                             availableScreens[0].Settings.MainWindowHeight);

                // Offsets are added after the window is shown, in WPF units and not divided by
                // ratio, unlike the base size.
                if (availableScreens[0].Settings.IsOffsetChecked)
                {
                    mainWin.Left += availableScreens[0].Settings.MainWindowLeftOffset;
                    mainWin.Top += availableScreens[0].Settings.MainWindowTopOffset;
                    mainWin.Width += availableScreens[0].Settings.MainWindowWidthOffset;
                    mainWin.Height += availableScreens[0].Settings.MainWindowHeightOffset;
                }
                // Entries from index 1 onward each get one secondary window.
                for (var i = 1; i < availableScreens.Count; i++)
                {
                    var secWin = ShowSecondaryWindow(availableScreens[i].Screen, ratio, availableScreens[i].Settings.MainWindowWidth, availableScreens[i].Settings.MainWindowHeight);

                    if (availableScreens[i].Settings.IsOffsetChecked)
                    {
                        secWin.Left += availableScreens[i].Settings.MainWindowLeftOffset;
                        secWin.Top += availableScreens[i].Settings.MainWindowTopOffset;
                        secWin.Width += availableScreens[i].Settings.MainWindowWidthOffset;
                        secWin.Height += availableScreens[i].Settings.MainWindowHeightOffset;
                    }
                }
            }
		
            // Closing the window registered as Current.MainWindow ends the application, whatever
            // secondary windows remain.
            Application.Current.ShutdownMode = ShutdownMode.OnMainWindowClose;
        }


        /// <summary>
        /// Places the window at the origin of the screen's working area and sizes it from the
        /// requested pixels. A request larger than the working area is replaced by the working area
        /// itself, and the chosen pixel size is then divided by ratio. Example at ratio 1.25: 1920
        /// on a 1920-wide screen gives 1536, and 2560 is clamped to 1920, which also gives 1536.
        /// </summary>
        private Window ShowMainWindow(Screen screen, double ratio, int windowWidth, int windowHeight)
        {
            _mainWindow = new MainWindow();

            
            _mainWindow.Closing += Window_Closing;

            // Registering it as the application's main window makes ShutdownMode.OnMainWindowClose
            // apply to it.
            Current.MainWindow = _mainWindow;

            _mainWindow.Left = screen.WorkingArea.Left / ratio;
            _mainWindow.Top = screen.WorkingArea.Top / ratio;

            if (windowWidth > screen.WorkingArea.Width) { _mainWindow.Width = screen.WorkingArea.Width / ratio; } else { _mainWindow.Width = windowWidth / ratio; };
            if (windowHeight > screen.WorkingArea.Height) { _mainWindow.Height = screen.WorkingArea.Height / ratio; } else { _mainWindow.Height = windowHeight / ratio; };

            _mainWindow.Show();

            return _mainWindow;
        }

        /// <summary>
        /// Uses the same placement and clamping as ShowMainWindow, but the window is added to
        /// _secondaryWindows instead of becoming the application's main window.
        /// </summary>
        private Window ShowSecondaryWindow(Screen screen, double ratio, int windowWidth, int windowHeight)
        {
            var window = new SecondaryWindow();

            window.Closing += Window_Closing;
            _secondaryWindows.Add(window);

            window.Left = screen.WorkingArea.Left / ratio;
            window.Top = screen.WorkingArea.Top / ratio;

            if (windowWidth > screen.WorkingArea.Width) { window.Width = screen.WorkingArea.Width / ratio; } else { window.Width = windowWidth / ratio; };
            if (windowHeight > screen.WorkingArea.Height) { window.Height = screen.WorkingArea.Height / ratio; } else { window.Height = windowHeight / ratio; };

            window.Show();
            return window;
        }

        /// <summary>
        /// Shuts services down in a fixed order: child processes, both data providers, the data
        /// client, then trend storage (awaited) and alarm storage. Null-conditional calls skip
        /// services that were never created.
        /// </summary>
        private async void CloseServicesAsync(Window closingWindow, CancelEventArgs args)
        {
            ProcessHolder.CurrentHolder.CloseAll();

            ServiceContext.SystemDataAccessProvider?.Stop();
            ServiceContext.DataAccessProvider?.Stop();
            ServiceContext.DataAccessClient?.Close();
            if (TrendStorageContext.Storage != null)
            {
                await TrendStorageContext.Storage.CloseAsync();
            }

            AlarmStorageContext.Storage?.Close();

            // Set only after every close step has finished, including the awaited trend storage
            // close.
            _servicesClosed = true;

            // Cancel is true here only if Window_Closing returned while the await was pending and
            // blocked the first close. Closing again now re-enters Window_Closing with
            // _servicesClosed true.
            if (args.Cancel)
            {
                closingWindow.Close();
            }
        }

        /// <summary>
        /// Offers to write the exception as JSON to a user-chosen .exc file. Declining, or
        /// cancelling the dialog, writes nothing; FileMode.Create overwrites an existing file, and
        /// non-Exception objects are ignored.
        /// </summary>
        private void UnhandledExceptionHandler(object sender, UnhandledExceptionEventArgs args)
        {
            var exception = args.ExceptionObject as Exception;

            if (exception != null)
            {
                var result = MessageBox.Show($"{exception.Message}{Environment.NewLine}Сохранить исключение в файл?",
                  "Unhandled Exception",
                  MessageBoxButton.YesNo,
                  MessageBoxImage.Error);

                if (result != MessageBoxResult.Yes)
                {
                    return;
                }

                string filePath = WindowsDialogs.SelectFilePathToSave("exc", "Файл с исключением (*.exc)|*.exc", 1);

                if (!string.IsNullOrEmpty(filePath))
                {
                    var json = JsonConvert.SerializeObject(exception);

                    using (FileStream fs = new FileStream(filePath, FileMode.Create))
                    {
                        using (StreamWriter sw = new StreamWriter(fs))
                        {
                            sw.Write(json);
                        }
                    }
                }
            }
        }

        private void UnobservedTaskExceptionHandler(object sender, UnobservedTaskExceptionEventArgs args)
        {
        }

        /// <summary>
        /// Handles the Closing event of every window. On the first close, service shutdown starts;
        /// if it finishes synchronously the close proceeds, otherwise the close is cancelled and
        /// CloseServicesAsync reissues it. Later closes also close every other window.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs args)
        {
            // если были сервисы, то закрываем их, но только один раз
            if (sender is Window window)
            {
                if (!_servicesClosed)
                {
                    // CloseServicesAsync runs synchronously up to its first await that actually
                    // waits, so _servicesClosed may already be true when it returns.
                    CloseServicesAsync(window, args);

                    // если сервисы были — заблолируем закрытие этого окна
                    if (!_servicesClosed)
                    {
                        args.Cancel = true;
                    }

                    return;
                }

                // в противном случае закрываем основное окно, дополнительное окно — закрываем только его, находим другие окна
                foreach (var secondaryWindow in _secondaryWindows)
                {
                    if (secondaryWindow != window)
                    {
                        // Unsubscribing first keeps their own Closing events from re-entering this
                        // handler.
                        secondaryWindow.Closing -= Window_Closing;
                        secondaryWindow.Close();
                    }
                }

                // Closing a secondary window also takes down the main window, which ends the app
                // under OnMainWindowClose.
                if (window != _mainWindow)
                {
                    _mainWindow.Closing -= Window_Closing;
                    _mainWindow.Close();
                }
            }
        }
    }
}
