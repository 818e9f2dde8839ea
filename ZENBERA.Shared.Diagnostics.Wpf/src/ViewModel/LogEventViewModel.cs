/*
 * Wraps one Serilog LogEvent for display and reads its level, local time and rendered message
 * straight from the event on every access. FullMessage joins these into the single line used for
 * copying and saving.
 */
using ZENBERA.Shared.Wpf.Mvvm;
using Serilog;
using Serilog.Events;
using System;

namespace ZENBERA.Shared.Diagnostics.Wpf.ViewModel;

public sealed class LogEventViewModel : NotifyPropertyChanged
{
    #region Fields

    private LogEvent _logEvent;

    #endregion

    #region Properties

    public LogEventLevel Level
    {
        get => _logEvent.Level;
        set { }
    }

    public DateTime LocalDateTime
    {
        get => _logEvent.Timestamp.LocalDateTime;
        set { }
    }

    public string Message
    {
        get => _logEvent.RenderMessage();
        set { }
    }

    /// <summary>
    /// Gives day.month.year and 24-hour time, then the level name and the rendered text, separated
    /// by single spaces.
    /// </summary>
    public string FullMessage
        => $"{LocalDateTime.ToString("dd.MM.yyyy HH:mm:ss")} {Level} {Message}";

    #endregion

    #region Constructor

    public LogEventViewModel(LogEvent logEvent)
    {
        _logEvent = logEvent;
    }

    #endregion
}
