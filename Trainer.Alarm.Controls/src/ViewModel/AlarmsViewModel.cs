/*
 * Mirrors the alarm storage into a list of alarm view-models for a WPF alarm panel, with one
 * filter per page, sorting, navigation, acknowledgement and a PDF protocol export. Run loads a
 * snapshot from the ambient storage and then subscribes to its add, update and remove events. Each
 * handler queues its work with a dispatcher priority. AddAlarm and RemoveAlarm keep AlarmItems,
 * both lookup dictionaries and the criticalness grader in step. Changes only set a dirty flag; the
 * one-second timer recomputes the counters later, and only while the static BlinkAllowed flag is
 * on, which batch handlers and the timer both switch.
 */
using Shared.MvvmHelpers;
using Shared.Pdf;
using Shared.Pdf.Content;
using Shared.Pdf.Content.Components;
using Shared.Pdf.Enums;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Trainer.Alarm.Controls.Interfaces;
using Trainer.Alarm.Controls.View;
using Trainer.Alarm.Controls.ViewModel.Design;
using Trainer.Alarm.Storage;
using Trainer.Alarm.Storage.AmbientContext;
using Trainer.Alarm.Storage.DataContext;
using Trainer.Helpers;
using Trainer.InputDialogs.StandartDialogs;
using Trainer.Settings.Common;
using static System.Windows.Application;
using Timer = System.Timers.Timer;
using AmbientContext = Trainer.Alarm.Storage.AmbientContext;

namespace Trainer.Alarm.Controls.ViewModel
{
    /// <summary>
    /// DataContext элемента ListView.
    /// </summary>
    public class AlarmsViewModel : DispatcherViewModel, IAlarmsViewModel
    {
        /// <summary>
        /// Set by the Pause command and cleared by the Run command; while it is true every storage
        /// event handler drops its event, and the two commands' CanExecute checks read it.
        /// </summary>
        private bool _pause = false;

        /// <summary>
        /// Backing fields for the counters, filled only by UpdateCounters, so between a change and
        /// the next timer tick they can lag behind the list.
        /// </summary>
        private int _unacknowledgedAlarmsCount = 0;
        private int _acknowledgedAlarmsCount = 0;
        private int _shelvedAlarmsCount = 0;
        private int _totalShelvedAlarmsCount = 0;
        private int _activeAlarmsCount = 0;

        private bool _hasActiveOrUnackedAlarms = false;
        private bool _hasUnackedAlarms = false;
        private bool _isAutoScrollEnabled = false;
        /// <summary>
        /// Volatile because it is set by the list-changing methods but read from the System.Timers
        /// thread in _oneSecondTimer_Elapsed; true means the counters are stale.
        /// </summary>
        private volatile bool _isWaitingUpdateCounters = false;

        /// <summary>
        /// Updated only by AddItem, so loading a snapshot in Run does not move it; while it keeps
        /// its default value the span in _oneSecondTimer_Elapsed is far above 3 seconds and the
        /// timer leaves BlinkAllowed alone.
        /// </summary>
        private DateTime _lastAddedItemTime;

        public IAlarmItemViewModel _highPriorityAlarm;

        /// <summary>
        /// Built with two descending directions; it supplies the per-state and per-status counts
        /// and the high-priority list, so every item added to or removed from AlarmItems must be
        /// added to or removed from it as well.
        /// </summary>
        private CriticalnessGrader _criticalnessGrader;

        private AlarmsListPage _currentPage;

        private IAlarmItemViewModel _currentSelectedAlarm;
        private SetSortViewModel _setSort;

        public ObservableCollection<IAlarmItemViewModel> AlarmItems { get; private set; }
        public ObservableCollection<IAlarmItemViewModel> HighPriorityAlarms { get; private set; }
        public IAlarmItemViewModel HighPriorityAlarm { get => _highPriorityAlarm; private set => SetValue(ref _highPriorityAlarm, value); }

        public IAlarmItemViewModel CurrentSelectedAlarm { get => _currentSelectedAlarm; set => SetValue(ref _currentSelectedAlarm, value); }

        public int UnacknowledgedAlarmsCount
        {
            get => _unacknowledgedAlarmsCount;
            private set { SetValue(ref _unacknowledgedAlarmsCount, value); }
        }

        public int AcknowledgedAlarmsCount
        {
            get => _acknowledgedAlarmsCount;
            private set { SetValue(ref _acknowledgedAlarmsCount, value); }
        }

        public int ShelvedAlarmsCount
        {
            get => _shelvedAlarmsCount;
            private set { SetValue(ref _shelvedAlarmsCount, value); }
        }

        public int TotalShelvedAlarmsCount
        {
            get => _totalShelvedAlarmsCount;
            private set { SetValue(ref _totalShelvedAlarmsCount, value); }
        }

        public int ActiveAlarmsCount
        {
            get => _activeAlarmsCount;
            private set { SetValue(ref _activeAlarmsCount, value); }
        }

        public bool ShowOnlyUnacknowledgedAlarms { get; set; }

        public bool HasActiveOrUnackedAlarms
        {
            get => _hasActiveOrUnackedAlarms;
            private set { SetValue(ref _hasActiveOrUnackedAlarms, value); }
        }

        public bool HasUnackedAlarms
        {
            get => _hasUnackedAlarms;
            private set
            {
                SetValue(ref _hasUnackedAlarms, value);
            }
        }

        public bool IsAutoScrollEnabled
        {
            get => _isAutoScrollEnabled;
            set { SetValue(ref _isAutoScrollEnabled, value); }
        }

        /// <summary>
        /// Chooses which filter AlarmsFilter applies, so a change of page has to refresh the
        /// collection view to filter again.
        /// </summary>
        public AlarmsListPage CurrentPage
        {
            get => _currentPage;
            set
            {
                if (_currentPage != value)
                {
                    SetValue(ref _currentPage, value);

                    RefreshView();
                }
            }
        }
        public SetUserFiltersViewModel SetUserFilters { get; private set; }

        /// <summary>
        /// Supplied by the view; AcknowledgePage walks the returned element's visual tree, and the
        /// collection view delegate below is used for filtering, sorting, navigation and printing.
        /// </summary>
        public Func<DependencyObject> GetCurrentAlarmsDataGrid { get; set; }
        public Func<CollectionViewSource> GetCurrentAlarmsCollectionView { get; set; }
        public ICommand PauseCommand { get; private set; }
        public ICommand RunCommand { get; private set; }
        public ICommand AcknowledgePageCommand { get; private set; }
        public ICommand AcknowledgeHighPriorityAlarmCommand { get; private set; }
        public ICommand ShelveAlarmCommand { get; private set; }
        public ICommand UnshelveAlarmCommand { get; private set; }
        public ICommand HighPriorityCheckedCommand { get; private set; }
        public ICommand HighPriorityUncheckedCommand { get; private set; }
        public ICommand AcknowledgeSelectedAlarmCommand { get; private set; }
        public ICommand SetSortCommand { get; private set; }
        public ICommand GoToFirstAlarmCommand { get; private set; }
        public ICommand GoToPreviousAlarmCommand { get; private set; }
        public ICommand GoToNextAlarmCommand { get; private set; }
        public ICommand GoToLastAlarmCommand { get; private set; }
        public ICommand PrintProtocolCommand { get; private set; }

        /// <summary>
        /// Finds a view-model by storage Id for updates and removals; when an Id is already present
        /// AddAlarm keeps the first entry and does not overwrite it.
        /// </summary>
        private Dictionary<MongoDB.Bson.ObjectId, IAlarmItemViewModel> _alarmsDictionaryById = new Dictionary<MongoDB.Bson.ObjectId, IAlarmItemViewModel>();
        /// <summary>
        /// Holds a per-source list of view-models, newest at index 0, matching the insert order of
        /// AlarmItems so that eviction in AddAlarm can drop the last entry of the evicted item's
        /// source.
        /// </summary>
        private Dictionary<string, ObservableCollection<IAlarmItemViewModel>> _alarmsDictionaryByItemFullName = new Dictionary<string, ObservableCollection<IAlarmItemViewModel>>();

        /// <summary>
        /// Both are System.Timers timers, so Elapsed runs on a pool thread rather than the UI
        /// thread, and any work that touches bound state is queued back through SafeBeginInvoke.
        /// </summary>
        private Timer _oneSecondTimer = new Timer(1000);
        private Timer _oneMinuteTimer = new Timer(60000);

        public AlarmsViewModel()
        {
            AlarmItems = new ObservableCollection<IAlarmItemViewModel>();
            HighPriorityAlarms = new ObservableCollection<IAlarmItemViewModel>();
            _criticalnessGrader = new CriticalnessGrader(ListSortDirection.Descending, ListSortDirection.Descending);
            // The filter and sort helpers get callbacks into this class: a change of user filter
            // calls RefreshView, and the sort dialog's result goes to SortView.
            SetUserFilters = new SetUserFiltersViewModel(RefreshView);
            _setSort = new SetSortViewModel(SortView);

            PauseCommand = new ViewCommand(ExecutePause, CanExecutePause);
            RunCommand = new ViewCommand(ExecuteRun, CanExecuteRun);
            AcknowledgePageCommand = new ViewCommand(ExecuteAcknowledgePageCommand, CanExecuteAcknowledgePageCommand);
            ShelveAlarmCommand = new ViewCommand(ExecuteShelveAlarmCommand, CanExecuteShelveAlarmCommand);
            UnshelveAlarmCommand = new ViewCommand(ExecuteUnshelveAlarmCommand, CanExecuteUnshelveAlarmCommand);
            HighPriorityCheckedCommand = new ViewCommand(ExecuteHighPriorityCheckedCommand, CanExecuteHighPriorityCheckedCommand);
            HighPriorityUncheckedCommand = new ViewCommand(ExecuteHighPriorityUncheckedCommand, CanExecuteHighPriorityUncheckedCommand);
            AcknowledgeHighPriorityAlarmCommand = new ViewCommand(AcknowledgeHighPriorityAlarm, CanAcknowledgeHighPriorityAlarm);
            AcknowledgeSelectedAlarmCommand = new ViewCommand(AcknowledgeSelectedAlarm, CanAcknowledgeSelectedAlarm);

            SetSortCommand = new ViewCommand(SetSort, CanSetSort);

            GoToFirstAlarmCommand = new ViewCommand(GoToFirstAlarm, CanGoToFirstAlarm);
            GoToPreviousAlarmCommand = new ViewCommand(GoToPreviousAlarm, CanGoToPreviousAlarm);
            GoToNextAlarmCommand = new ViewCommand(GoToNextAlarm, CanGoToNextAlarm);
            GoToLastAlarmCommand = new ViewCommand(GoToLastAlarm, CanGoToLastAlarm);

            PrintProtocolCommand = new ViewCommand(PrintProtocol);

            // The timers start as soon as the object exists, before Run, so counter refresh is
            // already armed when the first items arrive.
            _oneSecondTimer.Elapsed += _oneSecondTimer_Elapsed;
            _oneMinuteTimer.Elapsed += _oneMinuteTimer_Elapsed;
            _oneSecondTimer.Start();
            _oneMinuteTimer.Start();
            // Static flag shared by all alarm item view-models; it starts on here, and AddItems,
            // UpdateItems, RemoveItems and the one-second timer toggle it later.
            AlarmItemViewModel.BlinkAllowed = true;
        }

        /// <summary>
        /// Clear first unsubscribes every handler, so calling Run again never subscribes twice; it
        /// then rebuilds the list from the storage's current contents and subscribes again, so
        /// later changes arrive as events.
        /// </summary>
        public void Run()
        {
            Clear();
            var items = AmbientContext.AlarmStorageContext.Storage.Get();

            if (ShowOnlyUnacknowledgedAlarms)
            {
                // With the unacknowledged-only option the snapshot is filtered the same way
                // AddItem filters new events.
                foreach (AlarmItem i in items.Where(e => e.State == AlarmState.Unacknowledged))
                {
                    AddAlarm(i);
                }
            }
            else
            {
                foreach (AlarmItem i in items)
                {
                    AddAlarm(i);
                }
            }

            // Only marks the counters as stale; the next one-second tick computes them once
            // BlinkAllowed is true.
            _isWaitingUpdateCounters = true;


            AmbientContext.AlarmStorageContext.Storage.AddItemEvent += AddItemEventHandler;
            AmbientContext.AlarmStorageContext.Storage.AddItemsEvent += AddItemsEventHandler;
            AmbientContext.AlarmStorageContext.Storage.UpdateItemEvent += UpdateItemEventHandler;
            AmbientContext.AlarmStorageContext.Storage.UpdateItemsEvent += UpdateItemsEventHandler;
            AmbientContext.AlarmStorageContext.Storage.RemovedItemsEvent += RemovedItemsEventHandler;
        }

        /// <summary>
        /// Stops event delivery first, so no queued storage event can add to the collections while
        /// Reset empties them.
        /// </summary>
        public void Clear()
        {
            Pause();

            Reset();
        }

        /// <summary>
        /// Clears the bound collections through SafeInvoke and then resets the grader, the
        /// selection and both dictionaries, leaving all five stores empty together.
        /// </summary>
        public void Reset()
        {
            SafeInvoke(AlarmItems.Clear);
            SafeInvoke(HighPriorityAlarms.Clear);
            _criticalnessGrader.Clear();
            HighPriorityAlarm = null;
            CurrentSelectedAlarm = null;

            _alarmsDictionaryByItemFullName.Clear();
            _alarmsDictionaryById.Clear();
        }

        /// <summary>
        /// Removes the same five handlers that Run adds; removing a handler that was never added
        /// has no effect in .NET, so calling it twice does no harm.
        /// </summary>
        public void Pause()
        {
            AmbientContext.AlarmStorageContext.Storage.AddItemEvent -= AddItemEventHandler;
            AmbientContext.AlarmStorageContext.Storage.AddItemsEvent -= AddItemsEventHandler;
            AmbientContext.AlarmStorageContext.Storage.UpdateItemEvent -= UpdateItemEventHandler;
            AmbientContext.AlarmStorageContext.Storage.UpdateItemsEvent -= UpdateItemsEventHandler;
            AmbientContext.AlarmStorageContext.Storage.RemovedItemsEvent -= RemovedItemsEventHandler;
        }

        /// <summary>
        /// Called only from the timer through the dispatcher. Example: with 3 unacknowledged and 0
        /// active alarms in the grader, HasActiveOrUnackedAlarms and HasUnackedAlarms both become
        /// true; with 0 and 2 only HasActiveOrUnackedAlarms does.
        /// </summary>
        private void UpdateCounters()
        {
            UnacknowledgedAlarmsCount = _criticalnessGrader.Count(AlarmState.Unacknowledged);
            AcknowledgedAlarmsCount = _criticalnessGrader.Count(AlarmState.Acknowledged);
            // Shelved alarms are counted from AlarmItems itself, not from the grader, and the
            // total is given the same value.
            ShelvedAlarmsCount = AlarmItems.Count(e => e.Shelve == AlarmShelve.Shelved);
            TotalShelvedAlarmsCount = ShelvedAlarmsCount;
            ActiveAlarmsCount = _criticalnessGrader.Count(AlarmStatus.Active);
            HasActiveOrUnackedAlarms = UnacknowledgedAlarmsCount > 0 || ActiveAlarmsCount > 0;
            HasUnackedAlarms = UnacknowledgedAlarmsCount > 0;

            _isWaitingUpdateCounters = false;
        }

        /// <summary>
        /// Entry point for one new storage item; under the unacknowledged-only option any other
        /// state is ignored, but the dirty flag and the add time are set either way.
        /// </summary>
        private void AddItem(AlarmItem alarmItem)
        {
            if (ShowOnlyUnacknowledgedAlarms)
            {
                if (alarmItem.State == AlarmState.Unacknowledged)
                {
                    AddAlarm(alarmItem);
                }
            }
            else
            {
                AddAlarm(alarmItem);
            }

            _isWaitingUpdateCounters = true;

            // This timestamp drives the timer's blink window: for about 1.5 seconds after the
            // latest add, BlinkAllowed is held off and counter refresh waits.
            _lastAddedItemTime = DateTime.Now;
        }

        /// <summary>
        /// Visits the batch newest first by TripTicks; each item is inserted at index 0, so in a
        /// batch of TripTicks 30, 20, 10 the item with 10 ends up at index 0.
        /// </summary>
        private void AddItems(IEnumerable<AlarmItemEventArgs> insertedArgs)
        {
            // BlinkAllowed stays off for the whole batch and is switched back on at the end; a
            // timer tick that reads the flag in the meantime skips the counter refresh.
            AlarmItemViewModel.BlinkAllowed = false;
            foreach (AlarmItemEventArgs insertedArg in insertedArgs.OrderByDescending(e => e.Alarm.TripTicks))
            {
                AddItem(insertedArg.Alarm);
            }
            AlarmItemViewModel.BlinkAllowed = true;
        }

        /// <summary>
        /// Ignores Ids that are not in the list, such as items filtered out by the
        /// unacknowledged-only option or already evicted by the size cap.
        /// </summary>
        private void UpdateItem(AlarmItem alarmItem)
        {
            if (_alarmsDictionaryById.ContainsKey(alarmItem.Id))
            {
                var it = _alarmsDictionaryById[alarmItem.Id];
                if (it != null)
                {
                    // The item is taken out of the grader before Update and put back after it, so
                    // the grader files it under its new state and status, not the old ones.
                    _criticalnessGrader.Remove(it);

                    it.Update(alarmItem);

                    _criticalnessGrader.Add(it);

                    // Under the unacknowledged-only option an acknowledged item leaves the list;
                    // IsRemoved is set at once and the actual removal is queued at Loaded
                    // priority.
                    if (ShowOnlyUnacknowledgedAlarms && alarmItem.State == AlarmState.Acknowledged)
                    {
                        it.IsRemoved = true;
                        SafeBeginInvoke(() =>
                        {
                            RemoveAlarm(it);
                        }, DispatcherPriority.Loaded);
                    }

                    // Queued after any removal above, so the high-priority list is rebuilt from
                    // the grader's updated contents.
                    SafeBeginInvoke(UpdateHighPriorityAlarms, DispatcherPriority.Loaded);

                    _isWaitingUpdateCounters = true;
                }
            }
        }

        /// <summary>
        /// Same newest-first order and BlinkAllowed bracket as AddItems, applied to updates.
        /// </summary>
        private void UpdateItems(IEnumerable<AlarmItemEventArgs> updateArgs)
        {
            AlarmItemViewModel.BlinkAllowed = false;
            foreach (AlarmItemEventArgs updateArg in updateArgs.OrderByDescending(e => e.Alarm.TripTicks))
            {
                UpdateItem(updateArg.Alarm);
            }
            AlarmItemViewModel.BlinkAllowed = true;
        }

        /// <summary>
        /// Only marks the item and queues RemoveAlarm at Loaded priority; the item stays in every
        /// collection until that queued call runs.
        /// </summary>
        private void RemoveItem(AlarmItem alarmItem)
        {
            if (_alarmsDictionaryById.ContainsKey(alarmItem.Id))
            {
                var it = _alarmsDictionaryById[alarmItem.Id];
                if (it != null)
                {
                    it.IsRemoved = true;
                    SafeBeginInvoke(() =>
                    {
                        RemoveAlarm(it);
                    }, DispatcherPriority.Loaded);
                    _isWaitingUpdateCounters = true;
                }
            }
        }

        /// <summary>
        /// Same newest-first order and BlinkAllowed bracket as AddItems, applied to removals.
        /// </summary>
        private void RemoveItems(IEnumerable<AlarmItemEventArgs> removeArgs)
        {
            AlarmItemViewModel.BlinkAllowed = false;
            foreach (AlarmItemEventArgs removeArg in removeArgs.OrderByDescending(e => e.Alarm.TripTicks))
            {
                RemoveItem(removeArg.Alarm);
            }
            AlarmItemViewModel.BlinkAllowed = true;
        }

        /// <summary>
        /// Acknowledges only the rows that exist as elements in the grid's visual tree, not every
        /// item on the page; with nothing to find, it passes an empty lookup to the storage.
        /// </summary>
        public void AcknowledgePage()
        {
            var currentDataGrid = GetCurrentAlarmsDataGrid?.Invoke();
            if (currentDataGrid != null)
            {
                var visualItems = GetVisualItems<IAlarmItemViewModel>(currentDataGrid);

                // Groups Ids by source name, as the storage's Acknowledge takes them; the new
                // states come back later through the update events, not from this call.
                var alarmsLookup = visualItems.ToLookup(e => e.ItemFullName, e => e.Id);

                // The storage call runs on a long-running task so the UI thread does not wait for
                // it.
                Task.Factory.StartNew(() =>
                {
                    AmbientContext.AlarmStorageContext.Storage.Acknowledge(alarmsLookup);
                }, TaskCreationOptions.LongRunning);
            }
        }

        /// <summary>
        /// Same as AcknowledgePage but covers every item in AlarmItems, whatever the current page
        /// or filter.
        /// </summary>
        public void AcknowledgeAll()
        {
            var alarmsLookup = AlarmItems.ToLookup(e => e.ItemFullName, e => e.Id);

            Task.Factory.StartNew(() =>
            {
                AmbientContext.AlarmStorageContext.Storage.Acknowledge(alarmsLookup);
            }, TaskCreationOptions.LongRunning);
        }

        private void CheckUnshelve()
        {
            foreach (var item in AlarmItems)
            {
                item.CheckUnshelve();
            }
        }

        #region Private

        /// <summary>
        /// Wraps the item, registers it with the minute timer and inserts it at the front of the
        /// list and of its source's list, adds it to the grader, evicts the oldest entry once the
        /// cap is reached, and refreshes the high-priority list.
        /// </summary>
        private void AddAlarm(AlarmItem alarm)
        {
            AlarmItemViewModel it = new AlarmItemViewModel(alarm);

            // The weak event manager keeps the timer from holding the view-model alive after it
            // leaves the list.
            WeakEventManager<Timer, ElapsedEventArgs>.AddHandler(
                source: _oneMinuteTimer,
                eventName: nameof(_oneMinuteTimer.Elapsed),
                handler: new EventHandler<ElapsedEventArgs>(it.OneMinuteTimerHandler));

            AlarmItems.Insert(0, it);
            if (!_alarmsDictionaryById.ContainsKey(alarm.Id))
            {
                _alarmsDictionaryById.Add(alarm.Id, it);
            }
            if (!_alarmsDictionaryByItemFullName.ContainsKey(alarm.ItemFullName))
            {
                _alarmsDictionaryByItemFullName.Add(alarm.ItemFullName, new ObservableCollection<IAlarmItemViewModel>());
            }
            _alarmsDictionaryByItemFullName[alarm.ItemFullName].Insert(0, it);

            _criticalnessGrader.Add(it);

            // The check runs after the insert. Example: with a cap of 3, the insert that brings
            // the count to 3 evicts the last item, so the list settles at 2.
            if (AlarmItems.Count >= CommonSettings.MaximumMessagesCount)
            {
                var last = AlarmItems.Last();
                // The evicted item gets the same teardown as in RemoveAlarm; the new delegate
                // matches the registered one because delegates with the same target and method
                // compare equal.
                last.EachPulseJob.Complete();
                WeakEventManager<Timer, ElapsedEventArgs>.RemoveHandler(
                    source: _oneMinuteTimer,
                    eventName: nameof(_oneMinuteTimer.Elapsed),
                    handler: new EventHandler<ElapsedEventArgs>(last.OneMinuteTimerHandler));
                AlarmItems.RemoveAt(AlarmItems.Count - 1);
                _alarmsDictionaryById.Remove(last.Id);
                if (_alarmsDictionaryByItemFullName.ContainsKey(last.ItemFullName))
                {
                    // Drops the last entry of the source's list rather than searching for the
                    // item, because both lists insert at index 0 and their oldest entries line up.
                    _alarmsDictionaryByItemFullName[last.ItemFullName].RemoveAt(_alarmsDictionaryByItemFullName[last.ItemFullName].Count - 1);
                }
                _criticalnessGrader.Remove(last);
            }

            UpdateHighPriorityAlarms();
        }

        /// <summary>
        /// Undoes everything AddAlarm set up for the item: it completes its pulse job, unregisters
        /// the timer handler, and removes it from the list, both dictionaries and the grader.
        /// </summary>
        private void RemoveAlarm(IAlarmItemViewModel alarm)
        {
            alarm.EachPulseJob.Complete();
            WeakEventManager<Timer, ElapsedEventArgs>.RemoveHandler(
                source: _oneMinuteTimer,
                eventName: nameof(_oneMinuteTimer.Elapsed),
                handler: new EventHandler<ElapsedEventArgs>(alarm.OneMinuteTimerHandler));
            AlarmItems.Remove(alarm);
            _alarmsDictionaryById.Remove(alarm.Id);
            if (_alarmsDictionaryByItemFullName.ContainsKey(alarm.ItemFullName))
            {
                _alarmsDictionaryByItemFullName[alarm.ItemFullName].Remove(alarm);
            }
            _criticalnessGrader.Remove(alarm);

            UpdateHighPriorityAlarms();
        }

        /// <summary>
        /// Rebuilds the bound collection only when the grader reports a change and the new sequence
        /// differs, so a change that leaves the order the same does not clear and refill the list.
        /// HighPriorityAlarm becomes the first entry, or null when the list is empty.
        /// </summary>
        private void UpdateHighPriorityAlarms()
        {
            if (_criticalnessGrader.HighPriorityAlarmsChanged)
            {
                var highPriorityAlarms = _criticalnessGrader.GetHighPriorityAlarms();
                if (!HighPriorityAlarms.SequenceEqual(highPriorityAlarms))
                {
                    HighPriorityAlarms.Clear();
                    foreach (IAlarmItemViewModel alarm in highPriorityAlarms)
                    {
                        HighPriorityAlarms.Add(alarm);
                    }
                    HighPriorityAlarm = highPriorityAlarms.FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// Refreshing the view runs AlarmsFilter again on every item; without a view delegate
        /// nothing happens.
        /// </summary>
        private void RefreshView()
        {
            GetCurrentAlarmsCollectionView?.Invoke().View.Refresh();
        }

        /// <summary>
        /// Replaces all sort descriptions at once and refreshes; it does nothing if there is no
        /// view or the view cannot sort.
        /// </summary>
        private void SortView(IEnumerable<SortDescription> sortDescriptions)
        {
            ICollectionView collectionView = GetCurrentAlarmsCollectionView?.Invoke().View;
            if (collectionView != null && collectionView.CanSort)
            {
                collectionView.SortDescriptions.Clear();
                foreach (SortDescription sortDescription in sortDescriptions)
                {
                    collectionView.SortDescriptions.Add(sortDescription);
                }
                collectionView.Refresh();
            }
        }

        /// <summary>
        /// Prints what the current view shows, after filtering and sorting, in view order.
        /// </summary>
        private void PrintProtocol()
        {
            IEnumerable<IAlarmItemViewModel> printData = GetCurrentAlarmsCollectionView.Invoke().View.OfType<IAlarmItemViewModel>();

            var content = BuildProtocol(printData);

            // The PDF is rendered before the save dialog opens, so cancelling the dialog discards
            // it and writes nothing.
            byte[] bytes = PdfProtocol.RenderContent(content);
            string path = WindowsDialogs.SelectFilePathToSave(defaultExt: string.Empty, filter: "Файл протокола (*.pdf)|*.pdf");

            if (!string.IsNullOrEmpty(path))
            {
                try
                {
                    File.WriteAllBytes(path, bytes);
                    // With shell execute the saved file opens in whatever program is registered
                    // for .pdf; a failure here or in the write is shown in the message box below.
                    Process.Start(new ProcessStartInfo
                    {
                        CreateNoWindow = true,
                        UseShellExecute = true,
                        FileName = path
                    });
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(ex.Message, "Ошибка записи протокола", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// An empty selection gives a protocol flagged IsEmpty with no table; otherwise a total
        /// line with the item count comes before the table.
        /// </summary>
        private ProtocolContent BuildProtocol(IEnumerable<IAlarmItemViewModel> messages)
        {
            ProtocolContent result = new ProtocolContent(ContentType.Portrait, PageOrientation.Portrait);

            if (messages.Any())
            {
                result.AddItem(new ContentDescriptionTextBlock("Всего", messages.Count().ToString(), true, 0));
                result.AddItem(GetProtocolTable(messages));
            }
            else
            {
                result.IsEmpty = true;
            }

            return result;
        }

        /// <summary>
        /// Builds one row per message with seven columns; the index, date, time, location, message
        /// and source cells share the item's foreground colour, and the row takes its background
        /// colour.
        /// </summary>
        private static ContentTable GetProtocolTable(IEnumerable<IAlarmItemViewModel> messages)
        {
            ContentTable result = new ContentTable("Протокол сообщений");

            result.AddColumn("#", false, 0.5);
            result.AddColumn("Дата", false, 1);
            result.AddColumn("Время", false, 1);
            result.AddColumn("Стат", false, 0.5);
            result.AddColumn("Участок", false, 1);
            result.AddColumn("Сообщение", false, 8);
            result.AddColumn("Источник", false, 2);

            result.FixColumns();

            // Rows are numbered from 1; the date is printed as day, month and two-digit year, and
            // the time with milliseconds after a comma.
            for (int i = 0; i < messages.Count(); i++)
            {
                IAlarmItemViewModel item = messages.ElementAt(i);
                ContentColorMarker color = new ContentColorMarker(item.ForegroundColor);
                // The status column shows "+" for an active alarm and "-" otherwise, together with
                // an icon picked by acknowledgement state.
                string status = item.Status == AlarmStatus.Active ? "+" : "-";
                byte[] image = GetImage(new Uri(item.State == AlarmState.Unacknowledged ? "pack://application:,,,/Trainer.Alarm.Controls;component/Images/Unacknowledged.png" : "pack://application:,,,/Trainer.Alarm.Controls;component/Images/Acknowledged.png", UriKind.RelativeOrAbsolute));
                result.AddRow
                    (
                        new ContentTextBlock((i + 1).ToString(), 0) { ForegroundColor = color },
                        new ContentTextBlock(item.TripTicks.ToDateTime().ToString("dd.MM.yy"), 0) { ForegroundColor = color },
                        new ContentTextBlock(item.TripTicks.ToDateTime().ToString("HH:mm:ss,fff"), 0) { ForegroundColor = color },
                        new ContentImage(status, image, true) { ForegroundColor = color },
                        new ContentTextBlock(item.Location, 0) { ForegroundColor = color },
                        new ContentTextBlock(item.Message, 0) { ForegroundColor = color },
                        new ContentTextBlock(item.ItemFullName, 0) { ForegroundColor = color }
                    ).BackgroundColor = new ContentColorMarker(item.BackgroundColor);
            }

            return result;
        }

        /// <summary>
        /// Copies an application resource into a byte array so the PDF library can embed it.
        /// </summary>
        private static byte[] GetImage(Uri uri)
        {
            using (var stream = new MemoryStream())
            {
                var resource = GetResourceStream(uri);
                using (var resourceStream = resource.Stream)
                {
                    resourceStream.CopyTo(stream);
                }

                return stream.ToArray();
            }
        }

        /// <summary>
        /// One filter callback serves every page by dispatching on CurrentPage; an unknown page
        /// returns without setting Accepted, so the view's default result stands.
        /// </summary>
        public void AlarmsFilter(FilterEventArgs e)
        {
            switch (CurrentPage)
            {
                case AlarmsListPage.Unacknowledged: UnacknowledgedAlarmsFilterHandler(e); break;
                case AlarmsListPage.Acknowledged: AcknowledgedAlarmsFilterHandler(e); break;
                case AlarmsListPage.Inactive: GoneAlarmsFilterHandler(e); break;
                case AlarmsListPage.Active: ActiveAlarmsFilterHandler(e); break;
                case AlarmsListPage.Actions: ActionsFilterHandler(e); break;
                case AlarmsListPage.Incoming: IncomingAlarmsFilterHandler(e); break;
                case AlarmsListPage.Hidden: ShelvedAlarmsFilterHandler(e); break;
                default: return;
            }
        }

        /// <summary>
        /// Each page filter first applies its fixed state, status and shelve conditions and only
        /// then the user filters; an item that is not an alarm view-model leaves Accepted
        /// unchanged.
        /// </summary>
        public void IncomingAlarmsFilterHandler(FilterEventArgs e)
        {
            IAlarmItemViewModel it = e.Item as IAlarmItemViewModel;
            if (it != null)
            {
                if (it.State == AlarmState.Unacknowledged && it.Status == AlarmStatus.Active && it.Shelve == AlarmShelve.Unshelved)
                {
                    e.Accepted = SetUserFilters.Filter(it);
                }
                else
                {
                    e.Accepted = false;
                }
            }
        }

        public void UnacknowledgedAlarmsFilterHandler(FilterEventArgs e)
        {
            IAlarmItemViewModel it = e.Item as IAlarmItemViewModel;
            if (it != null)
            {
                if (it.State == AlarmState.Unacknowledged && it.Shelve == AlarmShelve.Unshelved)
                {
                    e.Accepted = SetUserFilters.Filter(it);
                }
                else
                {
                    e.Accepted = false;
                }
            }
        }

        public void AcknowledgedAlarmsFilterHandler(FilterEventArgs e)
        {
            IAlarmItemViewModel it = e.Item as IAlarmItemViewModel;
            if (it != null)
            {
                if (it.State == AlarmState.Acknowledged && it.Shelve == AlarmShelve.Unshelved)
                {
                    e.Accepted = SetUserFilters.Filter(it);
                }
                else
                {
                    e.Accepted = false;
                }
            }
        }

        public void GoneAlarmsFilterHandler(FilterEventArgs e)
        {
            IAlarmItemViewModel it = e.Item as IAlarmItemViewModel;
            if (it != null)
            {
                if (it.Status == AlarmStatus.Gone && it.Shelve == AlarmShelve.Unshelved)
                {
                    e.Accepted = SetUserFilters.Filter(it);
                }
                else
                {
                    e.Accepted = false;
                }
            }
        }

        /// <summary>
        /// The only page that shows shelved items; every other page requires Unshelved.
        /// </summary>
        public void ShelvedAlarmsFilterHandler(FilterEventArgs e)
        {
            IAlarmItemViewModel it = e.Item as IAlarmItemViewModel;
            if (it != null)
            {
                if (it.Shelve == AlarmShelve.Shelved)
                {
                    e.Accepted = SetUserFilters.Filter(it);
                }
                else
                {
                    e.Accepted = false;
                }
            }
        }

        public void ActiveAlarmsFilterHandler(FilterEventArgs e)
        {
            IAlarmItemViewModel it = e.Item as IAlarmItemViewModel;
            if (it != null)
            {
                if (it.Status == AlarmStatus.Active && it.Shelve == AlarmShelve.Unshelved)
                {
                    e.Accepted = SetUserFilters.Filter(it);
                }
                else
                {
                    e.Accepted = false;
                }
            }
        }

        /// <summary>
        /// This page selects by priority only, the low-priority items, regardless of state or
        /// status.
        /// </summary>
        public void ActionsFilterHandler(FilterEventArgs e)
        {
            IAlarmItemViewModel it = e.Item as IAlarmItemViewModel;
            if (it != null)
            {
                if (it.Priority == AlarmPriority.Low && it.Shelve == AlarmShelve.Unshelved)
                {
                    e.Accepted = SetUserFilters.Filter(it);
                }
                else
                {
                    e.Accepted = false;
                }
            }
        }

        #endregion

        #region Commands handlers

        /// <summary>
        /// Pause and Run can each be executed only when the other state holds, so at any time
        /// exactly one of the two commands is enabled.
        /// </summary>
        private bool CanExecutePause(object arg)
        {
            return !_pause;
        }
        private void ExecutePause(object obj)
        {
            _pause = true;
            Pause();
        }

        private bool CanExecuteRun(object arg)
        {
            return _pause;
        }
        /// <summary>
        /// Run reloads the whole snapshot, so changes missed during the pause appear anyway; _pause
        /// is cleared only after Run, so any event raised before that is still dropped.
        /// </summary>
        private void ExecuteRun(object obj)
        {
            Run();
            _pause = false;
        }

        private bool CanExecuteAcknowledgePageCommand(object arg)
        {
            return AlarmItems.Count > 0;
        }
        private void ExecuteAcknowledgePageCommand(object e)
        {
            AcknowledgePage();
        }

        private bool CanExecuteShelveAlarmCommand(object arg)
        {
            return CurrentSelectedAlarm != null && CurrentSelectedAlarm.Shelve == AlarmShelve.Unshelved;
        }
        private void ExecuteShelveAlarmCommand(object e)
        {
        }

        private bool CanExecuteUnshelveAlarmCommand(object arg)
        {
            return CurrentSelectedAlarm != null && CurrentSelectedAlarm.Shelve == AlarmShelve.Shelved;
        }
        private void ExecuteUnshelveAlarmCommand(object e)
        {
            CurrentSelectedAlarm?.ToUnshelve();
        }

        private bool CanExecuteHighPriorityCheckedCommand(object arg)
        {
            return true;
        }

        private void ExecuteHighPriorityCheckedCommand(object obj)
        {
        }

        private bool CanExecuteHighPriorityUncheckedCommand(object arg)
        {
            return true;
        }
        private void ExecuteHighPriorityUncheckedCommand(object obj)
        {
        }

        /// <summary>
        /// Acknowledges through the view-model; the list changes only when the storage reports the
        /// update.
        /// </summary>
        private bool CanAcknowledgeHighPriorityAlarm(object arg)
        {
            return HighPriorityAlarm != null;
        }
        private void AcknowledgeHighPriorityAlarm(object obj)
        {
            HighPriorityAlarm?.Acknowledge();
        }

        private bool CanAcknowledgeSelectedAlarm(object arg)
        {
            return CurrentSelectedAlarm != null;
        }
        private void AcknowledgeSelectedAlarm(object obj)
        {
            CurrentSelectedAlarm?.Acknowledge();
        }

        private bool CanSetSort(object arg)
        {
            return true;
        }
        private void SetSort(object obj)
        {
            SetSortView.ShowDialog(_setSort);
        }

        /// <summary>
        /// Enabled when the view has items and the current item is not the first one, which
        /// includes a position of -1 before any selection.
        /// </summary>
        private bool CanGoToFirstAlarm(object arg)
        {
            if (GetCurrentAlarmsCollectionView != null)
            {
                ICollectionView collectionView = GetCurrentAlarmsCollectionView().View;
                return !collectionView.IsEmpty && collectionView.CurrentPosition != 0;
            }

            return false;
        }
        private void GoToFirstAlarm(object e)
        {
            GetCurrentAlarmsCollectionView?.Invoke().View.MoveCurrentToFirst();
        }

        private bool CanGoToPreviousAlarm(object arg)
        {
            if (GetCurrentAlarmsCollectionView != null)
            {
                ICollectionView collectionView = GetCurrentAlarmsCollectionView().View;
                return !collectionView.IsEmpty && collectionView.CurrentPosition > 0;
            }

            return false;
        }
        private void GoToPreviousAlarm(object e)
        {
            GetCurrentAlarmsCollectionView?.Invoke().View.MoveCurrentToPrevious();
        }

        /// <summary>
        /// Needs the view as a CollectionView to read Count; any other view type disables moving to
        /// the next or last item.
        /// </summary>
        private bool CanGoToNextAlarm(object arg)
        {
            CollectionView collectionView = GetCurrentAlarmsCollectionView?.Invoke().View as CollectionView;
            return collectionView != null && collectionView.Count > 0 && collectionView.CurrentPosition < collectionView.Count - 1;
        }
        private void GoToNextAlarm(object e)
        {
            GetCurrentAlarmsCollectionView?.Invoke().View.MoveCurrentToNext();
        }

        private bool CanGoToLastAlarm(object arg)
        {
            CollectionView collectionView = GetCurrentAlarmsCollectionView?.Invoke().View as CollectionView;
            return collectionView != null && collectionView.Count > 0 && collectionView.CurrentPosition != collectionView.Count - 1;
        }
        private void GoToLastAlarm(object e)
        {
            GetCurrentAlarmsCollectionView?.Invoke().View.MoveCurrentToLast();
        }

        #endregion

        #region Events handlers

        /// <summary>
        /// Storage events may come from any thread; each handler queues its work at Normal
        /// priority, ahead of the Loaded-priority removals and the Background counter refresh.
        /// </summary>
        private void AddItemEventHandler(object sender, AlarmItemEventArgs e)
        {
            if (!_pause)
            {
                SafeBeginInvoke(() =>
                {
                    AddItem(e.Alarm);
                }, DispatcherPriority.Normal);
            }
        }

        private void AddItemsEventHandler(object sender, AlarmItemsEventArgs e)
        {
            if (!_pause)
            {
                SafeBeginInvoke(() =>
                {
                    AddItems(e.ItemArgsCollection);
                }, DispatcherPriority.Normal);
            }
        }

        private void UpdateItemEventHandler(object sender, AlarmItemEventArgs e)
        {
            if (!_pause)
            {
                SafeBeginInvoke(() =>
                {
                    UpdateItem(e.Alarm);
                }, DispatcherPriority.Normal);
            }
        }

        private void UpdateItemsEventHandler(object sender, AlarmItemsEventArgs e)
        {
            if (!_pause)
            {
                SafeBeginInvoke(() =>
                {
                    UpdateItems(e.ItemArgsCollection);
                }, DispatcherPriority.Normal);
            }
        }

        private void RemovedItemsEventHandler(object sender, AlarmItemsEventArgs e)
        {
            if (!_pause)
            {
                SafeBeginInvoke(() =>
                {
                    RemoveItems(e.ItemArgsCollection);
                }, DispatcherPriority.Normal);
            }
        }


        private void _oneMinuteTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
        }

        /// <summary>
        /// BlinkAllowed is switched off while the latest add is at most 1.5 seconds old, on between
        /// 1.5 and 3 seconds, and left as it is after that. Example: an add at t seen at t+1.0
        /// turns it off and defers the counters; the tick at t+2.0 turns it on and queues
        /// UpdateCounters.
        /// </summary>
        private void _oneSecondTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            TimeSpan span = DateTime.Now - _lastAddedItemTime;
            if (span.TotalSeconds > 1.5 && span.TotalSeconds < 3)
            {
                AlarmItemViewModel.BlinkAllowed = true;
            }
            else if (span.TotalSeconds <= 1.5)
            {
                AlarmItemViewModel.BlinkAllowed = false;
            }
            if (_isWaitingUpdateCounters && AlarmItemViewModel.BlinkAllowed)
            {
                SafeBeginInvoke(UpdateCounters, DispatcherPriority.Background);
            }
        }

        #endregion

        /// <summary>
        /// Walks the visual tree depth first and collects the direct children whose DataContext is
        /// the row type; at the first non-matching child whose subtree yields rows, it returns
        /// those rows at once and drops any rows already gathered at this level.
        /// </summary>
        private List<TRowDataContext> GetVisualItems<TRowDataContext>(DependencyObject viewElement)
     where TRowDataContext : class
        {
            List<TRowDataContext> rowItems = new List<TRowDataContext>();

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(viewElement); i++)
            {
                DependencyObject viewRow = VisualTreeHelper.GetChild(viewElement, i);
                if (viewRow is FrameworkElement && (viewRow as FrameworkElement).DataContext is TRowDataContext)
                {
                    rowItems.Add((viewRow as FrameworkElement).DataContext as TRowDataContext);
                }
                else
                {
                    var childs = GetVisualItems<TRowDataContext>(viewRow);
                    if (childs.Any())
                    {
                        return childs;
                    }
                }
            }

            return rowItems;
        }
    }
}
