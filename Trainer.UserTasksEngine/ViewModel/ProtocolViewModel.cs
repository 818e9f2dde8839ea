/*
 * Mirrors the shared task context for the protocol window. Run subscribes to its start, item and
 * stop events, and Clear unsubscribes and empties the view. Every change to the items, the time
 * and the progress flag is posted to the synchronization context captured when this view model was
 * created.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using Shared.MvvmHelpers;
using Trainer.UserTasksEngine.AmbientContext;

namespace Trainer.UserTasksEngine.ViewModel
{
    /// <summary>
    /// Протокол задания для окна протокола: время задания и записи, пришедшие с его начала.
    /// </summary>
    public class ProtocolViewModel : ViewModelBase
    {
        /// <summary>
        /// This is null when the view model is built on a thread without a context; actions then
        /// run directly on the thread that raised the event.
        /// </summary>
        private readonly SynchronizationContext _context = SynchronizationContext.Current;
        private int _timeSeconds;
        private bool _inProgress;
        private bool _isRunning;

        public int TimeSeconds
        {
            get => _timeSeconds;
            set => SetValue(ref _timeSeconds, value);
        }

        public bool InProgress
        {
            get => _inProgress;
            private set => SetValue(ref _inProgress, value);
        }

        public ObservableCollection<ProtocolItem> Items { get; } = new ObservableCollection<ProtocolItem>();

        public void Run()
        {
            // Without this guard a second Run would subscribe again, and each item would be added
            // twice.
            if (_isRunning)
            {
                return;
            }
            _isRunning = true;
            TasksContext.Instance.Started += StartedHandler;
            TasksContext.Instance.ItemAdded += ItemAddedHandler;
            TasksContext.Instance.Stopped += StoppedHandler;
            // Picks up a task that was already running before the subscription.
            InProgress = TasksContext.Instance.InProgress;
        }

        public void Clear()
        {
            _isRunning = false;
            TasksContext.Instance.Started -= StartedHandler;
            TasksContext.Instance.ItemAdded -= ItemAddedHandler;
            TasksContext.Instance.Stopped -= StoppedHandler;
            Reset();
        }

        public void Reset()
        {
            Post(() =>
            {
                Items.Clear();
                TimeSeconds = 0;
            });
        }

        private void StartedHandler(object sender, EventArgs e)
        {
            // A new task empties the list and zeroes the time before it is marked as in progress.
            Reset();
            Post(() => InProgress = true);
        }

        private void ItemAddedHandler(object sender, ProtocolItem item)
        {
            Post(() => Items.Add(item));
        }

        private void StoppedHandler(object sender, IReadOnlyList<ProtocolItem> items)
        {
            // The list passed with the event is not used, because the items already arrived one by
            // one through ItemAdded.
            Post(() => InProgress = false);
        }

        private void Post(Action action)
        {
            if (_context == null)
            {
                action();
            }
            else
            {
                _context.Post(_ => action(), null);
            }
        }
    }
}
