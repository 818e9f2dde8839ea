/*
 * Backs the diagnostics panel. It reads the stored entries from a DiagnosticsModel, wraps each one
 * in a LogEventViewModel and exposes them as a bindable collection. New entries arrive through the
 * model's LogEventReceived event and are appended on the UI thread, and the oldest entry is
 * dropped once the list holds more than MaxViewLogEvents. The six Show flags live in the model,
 * and changing any of them rebuilds the list from the model's current entries. The copy, save and
 * reset commands act on the shown collection and the selected entry.
 */
using ZENBERA.Shared.Diagnostics.Wpf.View;
using ZENBERA.Shared.StandardDialogs;
using ZENBERA.Shared.Wpf.Commands;
using ZENBERA.Shared.Wpf.Mvvm;
using Serilog;
using Serilog.Events;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace ZENBERA.Shared.Diagnostics.Wpf.ViewModel;

public sealed class DiagnosticsViewModel : NotifyPropertyChanged
{
    #region Fields

    /// <summary>
    /// Cap on shown entries, used both when trimming live additions and when rebuilding.
    /// </summary>
    public const int MaxViewLogEvents = 100;

    private DiagnosticsModel _model;

    #endregion

    #region Properties

    public ObservableRangeCollection<LogEventViewModel> LogEvents { get; private set; }

    public LogEventViewModel SelectedLogEvent { get; set; }


    /// <summary>
    /// Each Show property writes through to the model, raises its own change notification and then
    /// rebuilds the list, so the checkbox state and the shown entries stay in step.
    /// </summary>
    public bool ShowVerbose
    {
        get => _model.ShowVerbose;
        set
        {
            _model.ShowVerbose = value;
            OnPropertyChanged(nameof(ShowVerbose));
            RebuildEvents();
        }
    }

    public bool ShowDebug
    {
        get => _model.ShowDebug;
        set
        {
            _model.ShowDebug = value;
            OnPropertyChanged(nameof(ShowDebug));
            RebuildEvents();
        }
    }

    public bool ShowInformation
    {
        get => _model.ShowInformation;
        set
        {
            _model.ShowInformation = value;
            OnPropertyChanged(nameof(ShowInformation));
            RebuildEvents();
        }
    }

    public bool ShowWarnings
    {
        get => _model.ShowWarnings;
        set
        {
            _model.ShowWarnings = value;
            OnPropertyChanged(nameof(ShowWarnings));
            RebuildEvents();
        }
    }

    public bool ShowErrors
    {
        get => _model.ShowErrors;
        set
        {
            _model.ShowErrors = value;
            OnPropertyChanged(nameof(ShowErrors));
            RebuildEvents();
        }
    }

    public bool ShowFatal
    {
        get => _model.ShowFatal;
        set
        {
            _model.ShowFatal = value;
            OnPropertyChanged(nameof(ShowFatal));
            RebuildEvents();
        }
    }


    public ICommand CopyCommand { get; private set; }

    public ICommand SaveAsTextFileCommand { get; private set; }

    public ICommand ResetEventLogCommand { get; private set; }

    #endregion

    #region Constructor

    public DiagnosticsViewModel()
    {
        _model = new DiagnosticsModel();

        _model.LogEventReceived += LogEventReceivedHandler;
        _model.ReadLogs();

        // The initial list wraps the last MaxViewLogEvents entries the model holds after ReadLogs.
        LogEvents = new ObservableRangeCollection<LogEventViewModel>(_model.LogEvents.Skip(_model.LogEvents.Length - MaxViewLogEvents).Select(e => new LogEventViewModel(e)));


        CopyCommand = new DelegateCommand(ExecuteCopy, CanCopy);
        SaveAsTextFileCommand = new DelegateCommand(ExecuteSaveAsTextFile, CanSaveAsTextFile);
        ResetEventLogCommand = new DelegateCommand(ExecuteResetEventLog, CanResetEventLog);
    }
    #endregion

    #region Private methods

    #region LogEvents

    private void RebuildEvents()
    {
        LogEvents.Clear();

        int count = _model.LogEvents.Length;

        // This can be negative, and Skip treats a negative count as zero. For example, 250 entries
        // skip 150 and show the last 100, while 40 entries give -60 and all 40 are shown.
        int skipCount = count - MaxViewLogEvents;

        // Passes Reset as the notification kind, so the whole batch is announced as one change.
        LogEvents.AddRange(_model.LogEvents.Skip(skipCount).Select(e => new LogEventViewModel(e)), 
            System.Collections.Specialized.NotifyCollectionChangedAction.Reset);
    }

    #endregion

    #region Copy, Export, Reset. commands

    private void ExecuteCopy(object parameter)
    {
        if (SelectedLogEvent != null)
        {
           // Copies the same single-line text that the save command writes.
           Clipboard.SetText(SelectedLogEvent.FullMessage);

        }
    }

    private bool CanCopy(object parameter)
        => LogEvents.Count > 0 && SelectedLogEvent != null;

    private void ExecuteSaveAsTextFile(object parameter)
    {
        string path = WindowsDialogs.SelectFilePathToSave(defaultFileName: "Logs",
                                                          defaultExt: "txt",
                                                          filter: "Текстовый файл|*.txt");

        // Nothing is written when no path comes back from the dialog.
        if (!string.IsNullOrEmpty(path))
        {
            // StreamWriter with a path overwrites an existing file. Only the shown entries are
            // written, one FullMessage per line, in display order.
            using (var sw = new StreamWriter(path))
            {
                foreach (var logEvent in LogEvents)
                {
                    sw.WriteLine(logEvent.FullMessage);
                }
            }
        }
    }

    private bool CanSaveAsTextFile(object parameter)
        => LogEvents.Count > 0;

    private void ExecuteResetEventLog(object parameter)
    {
        _model.ResetLogs();

        // The rebuild runs after the reset so the shown list matches the model's state afterwards.
        RebuildEvents();
    }

    private bool CanResetEventLog(object parameter) 
        => LogEvents.Count > 0;


    #endregion

    #region Event handlers

    private void LogEventReceivedHandler(object sender, LogEvent e)
    {
        try
        {
            // Entries can be raised off the UI thread. Invoke runs the add synchronously on the
            // dispatcher thread, where the collection bound to the view must be changed.
            Application.Current.Dispatcher.Invoke(() =>
            {
                LogEvents.Add(new LogEventViewModel(e));

                // Removing index 0 after each add drops the oldest entry, so at most
                // MaxViewLogEvents stay shown.
                if (LogEvents.Count > MaxViewLogEvents)
                {
                    LogEvents.RemoveAt(0);
                }
            });
        }
        catch
        {

        }

    }

    #endregion

    #endregion
}
