/*
 * InitLogger points Serilog's static Log.Logger at an in-memory store that keeps the newest
 * MaxLogEvents events of the process. A model instance is the viewer's side of that store:
 * ReadLogs copies the stored events and from then on receives each new one; LogEvents and
 * LogEventReceived give only the levels whose Show flag is set, and ResetLogs empties both the
 * instance and the store. IsClosed is set when the host shuts down.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Serilog;
using Serilog.Core;
using Serilog.Events;

namespace ZENBERA.Shared.Diagnostics
{
    public sealed class DiagnosticsModel
    {
        public const int MaxLogEvents = 1000;

        private static readonly LogEventStore Store = new LogEventStore();

        private readonly List<LogEvent> _logEvents = new List<LogEvent>();

        public static bool IsClosed { get; set; }

        public bool ShowVerbose { get; set; } = true;
        public bool ShowDebug { get; set; } = true;
        public bool ShowInformation { get; set; } = true;
        public bool ShowWarnings { get; set; } = true;
        public bool ShowErrors { get; set; } = true;
        public bool ShowFatal { get; set; } = true;

        public LogEvent[] LogEvents
        {
            get
            {
                lock (_logEvents)
                    return _logEvents.Where(IsShown).ToArray();
            }
        }

        public event EventHandler<LogEvent> LogEventReceived;

        public static void InitLogger()
        {
            Log.Logger = new LoggerConfiguration()
                .MinimumLevel.Debug()
                .WriteTo.Sink(Store)
                .CreateLogger();
        }

        public void ReadLogs()
        {
            lock (Store)
            {
                lock (_logEvents)
                {
                    _logEvents.Clear();
                    _logEvents.AddRange(Store.Events);
                }

                Store.Emitted -= StoreEmittedHandler;
                Store.Emitted += StoreEmittedHandler;
            }
        }

        public void ResetLogs()
        {
            lock (Store)
            {
                Store.Events.Clear();
                lock (_logEvents)
                    _logEvents.Clear();
            }
        }

        private bool IsShown(LogEvent logEvent) => logEvent.Level switch
        {
            LogEventLevel.Verbose => ShowVerbose,
            LogEventLevel.Debug => ShowDebug,
            LogEventLevel.Information => ShowInformation,
            LogEventLevel.Warning => ShowWarnings,
            LogEventLevel.Error => ShowErrors,
            _ => ShowFatal,
        };

        private void StoreEmittedHandler(LogEvent logEvent)
        {
            lock (_logEvents)
                Keep(_logEvents, logEvent);

            if (IsShown(logEvent))
                LogEventReceived?.Invoke(this, logEvent);
        }

        private static void Keep(List<LogEvent> logEvents, LogEvent logEvent)
        {
            logEvents.Add(logEvent);
            if (logEvents.Count > MaxLogEvents)
                logEvents.RemoveAt(0);
        }

        /// <summary>
        /// The Serilog sink behind Log.Logger. Emitted runs outside the lock, since a viewer may wait
        /// there for its UI thread, which may itself be logging.
        /// </summary>
        private sealed class LogEventStore : ILogEventSink
        {
            public readonly List<LogEvent> Events = new List<LogEvent>();

            public event Action<LogEvent> Emitted;

            public void Emit(LogEvent logEvent)
            {
                Action<LogEvent> emitted;
                lock (this)
                {
                    Keep(Events, logEvent);
                    emitted = Emitted;
                }

                emitted?.Invoke(logEvent);
            }
        }
    }
}
