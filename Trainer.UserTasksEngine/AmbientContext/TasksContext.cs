/*
 * Tracks the trainee's current task through one shared instance. Start begins a new list of
 * protocol items, AddProtocolItem appends items only while a task is in progress, and StopAsync
 * ends the task and passes the collected list to Stopped on a worker thread. A lock guards the
 * list and the flag, and the events are raised outside it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Trainer.UserTasksEngine.AmbientContext
{
    /// <summary>
    /// Текущее задание обучаемого: от Start до StopAsync собирает записи протокола.
    /// </summary>
    public sealed class TasksContext
    {
        private readonly object _lock = new object();
        private List<ProtocolItem> _items = new List<ProtocolItem>();

        public static TasksContext Instance { get; } = new TasksContext();

        public bool InProgress { get; private set; }

        public event EventHandler Started;

        public event EventHandler<ProtocolItem> ItemAdded;

        /// <summary>
        /// Записи завершённого задания.
        /// </summary>
        public event EventHandler<IReadOnlyList<ProtocolItem>> Stopped;

        public void Start()
        {
            lock (_lock)
            {
                // A new list, rather than clearing the old one, leaves the list already handed to
                // Stopped unchanged.
                _items = new List<ProtocolItem>();
                InProgress = true;
            }
            Started?.Invoke(this, EventArgs.Empty);
        }

        public Task StopAsync()
        {
            List<ProtocolItem> items;
            lock (_lock)
            {
                InProgress = false;
                items = _items;
            }
            // Stopped handlers run on the thread pool; the returned task completes when they
            // finish.
            return Task.Run(() => Stopped?.Invoke(this, items));
        }

        /// <summary>
        /// Вне задания записи не принимаются.
        /// </summary>
        public void AddProtocolItem(string itemFullName, ProtocolItem item)
        {
            lock (_lock)
            {
                if (!InProgress)
                {
                    return;
                }
                // The item is stamped here, so the name given by the caller overwrites any earlier
                // one.
                item.ItemFullName = itemFullName;
                _items.Add(item);
            }
            ItemAdded?.Invoke(this, item);
        }
    }
}
