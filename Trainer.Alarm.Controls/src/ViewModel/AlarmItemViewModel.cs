/*
 * Presents one alarm record to the UI by wrapping an AlarmItem, reading and writing its fields
 * through properties that raise change notifications. The constructor builds the command objects,
 * computes a Criticalness from priority, state and status, and builds an id-and-trip-time key. In
 * viewer mode it also registers a half-second job that drives icon blinking. Later snapshots of
 * the same alarm arrive through Update, which copies the changing fields and refreshes the icon.
 * Acknowledge and unshelve requests go to the storage held in the ambient context, and this object
 * is not changed until Update runs again.
 */
using MongoDB.Bson;
using System;
using System.Timers;
using System.Windows.Input;
using Trainer.Alarm.Controls.Interfaces;
using Trainer.Alarm.Storage;
using Trainer.Alarm.Storage.Interfaces;
using Trainer.Model.ViewModel;
using Shared.MvvmHelpers;
using Shared.TimeWorker;
using AmbientContext = Trainer.Alarm.Storage.AmbientContext;


namespace Trainer.Alarm.Controls.ViewModel
{
    public class AlarmItemViewModel : ViewModelBase, IAlarmItemViewModel
    {
        /// <summary>
        /// Backing record for every alarm-data property; the private setters assign straight into
        /// this field rather than keeping separate copies.
        /// </summary>
        private AlarmItem _alarmItem;
        public string ItemFullName => _alarmItem.ItemFullName;
        public ObjectId Id => _alarmItem.Id;
        public AlarmPriority Priority
        {
            get => _alarmItem.Priority;
            private set
            {
                _alarmItem.Priority = value;
                // Criticalness is rebuilt from all three current values after the assignment, so
                // it stays consistent with Priority, State and Status; the other setters leave it
                // alone.
                _alarmCriticalness = new Criticalness(Priority, State, Status);
                OnPropertyChanged("Priority");
            }
        }
        public AlarmState State
        {
            get => _alarmItem.State;
            private set
            {
                _alarmItem.State = value;
                _alarmCriticalness = new Criticalness(Priority, State, Status);
                OnPropertyChanged("State");
            }
        }
        public AlarmStatus Status
        {
            get => _alarmItem.Status;
            private set
            {
                _alarmItem.Status = value;
                _alarmCriticalness = new Criticalness(Priority, State, Status);
                OnPropertyChanged("Status");
            }
        }
        public AlarmShelve Shelve
        {
            get => _alarmItem.Shelve;
            private set
            {
                _alarmItem.Shelve = value;
                OnPropertyChanged("Shelve");
            }
        }
        public long UnshelveTicks
        {
            get => _alarmItem.UnshelveTicks;
            private set
            {
                _alarmItem.UnshelveTicks = value;
                OnPropertyChanged("UnshelveTicks");
            }
        }
        public long TripTicks
        {
            get => _alarmItem.TripTicks;
            private set
            {
                _alarmItem.TripTicks = value;
                OnPropertyChanged("TripTicks");
            }
        }
        public string Location
        {
            get => _alarmItem.Location;
            private set
            {
                _alarmItem.Location = value;
                OnPropertyChanged("Location");
            }
        }
        public string Source
        {
            get => _alarmItem.Source;
            private set
            {
                _alarmItem.Source = value;
                OnPropertyChanged("Source");
            }
        }
        public AlarmCondition Condition
        {
            get => _alarmItem.Condition;
            private set
            {
                _alarmItem.Condition = value;
                OnPropertyChanged("Condition");
            }
        }
        public bool AlarmIconVisible
        {
            get => _alarmIconVisible;
            set
            {
                // The equality check skips the SetValue call, and with it the change notification,
                // when the value is unchanged.
                if (_alarmIconVisible != value) SetValue(ref _alarmIconVisible, value, "AlarmIconVisible");
            }
        }
        public AlarmIconViewModel AlarmIcon
        {
            get => _alarmIcon;
            set
            {
                if (_alarmIcon != value) SetValue(ref _alarmIcon, value, "AlarmIcon");
            }
        }
        /// <summary>
        /// Static, so one flag governs every alarm row; while it is false EachPulseAction returns
        /// at once and icons keep their last blink value.
        /// </summary>
        public static bool BlinkAllowed { get; set; }
        public bool IsRemoved
        {
            get => _isRemoved;
            set => _isRemoved = true;
        }
        public string Message
        {
            get => _alarmItem.Message;
            private set
            {
                _alarmItem.Message = value;
                OnPropertyChanged("Message");
            }
        }
        public string BackgroundColor
        {
            get => _alarmItem.BackgroundColor;
            private set
            {
                _alarmItem.BackgroundColor = value;
                OnPropertyChanged("BackgroundColor");
            }
        }
        public string ForegroundColor
        {
            get => _alarmItem.ForegroundColor;
            private set
            {
                _alarmItem.ForegroundColor = value;
                OnPropertyChanged("ForegroundColor");
            }
        }

        public string Username => _alarmItem.Username;
        public Criticalness AlarmCriticalness => _alarmCriticalness;
        /// <summary>
        /// Built once in the constructor from Id and TripTicks, so it is not rebuilt when
        /// properties change later.
        /// </summary>
        public IdTicksKey AlarmIdTimeKey => _alarmIdTimeKey;

        //--------Timers--------//
        public Job EachPulseJob { get; private set; }
        bool _alarmIconVisible;

        /// <summary>
        /// One icon object per alarm, created here and mutated in place by UpdateAlarmIcon and
        /// EachPulseAction rather than replaced.
        /// </summary>
        AlarmIconViewModel _alarmIcon = new AlarmIconViewModel();

        //--------Commands--------//
        public ICommand AcknowledgeAlarmCommand { get; private set; }
        public ICommand AcknowledgePageCommand { get; private set; }
        public ICommand ShelveAlarmCommand { get; private set; }
        public ICommand UnshelveAlarmCommand { get; private set; }
        public ICommand ToAssociatedDisplayCommand { get; private set; }
        public ICommand ShowFaceplateCommand { get; private set; }
        public ICommand ShowTuningCommand { get; private set; }
        public ICommand ShowTrendCommand { get; private set; }

        private Criticalness _alarmCriticalness;
        private IdTicksKey _alarmIdTimeKey;
        private bool _isRemoved;

        public AlarmItemViewModel(AlarmItem alarmItem)
        {
            _alarmItem = alarmItem;
            AcknowledgeAlarmCommand = new ViewCommand(ExecuteAcknowledgeAlarmCommand, CanExecuteAcknowledgeAlarmCommand);
            ShelveAlarmCommand = new ViewCommand(ExecuteShelveAlarmCommand, CanExecuteShelveAlarmCommand);
            UnshelveAlarmCommand = new ViewCommand(ExecuteUnshelveAlarmCommand, CanExecuteUnshelveAlarmCommand);
            ToAssociatedDisplayCommand = new ViewCommand(ExecuteToAssociatedDisplayCommand, CanExecuteToAssociatedDisplayCommand);
            ShowFaceplateCommand = new ViewCommand(ExecuteShowFaceplateCommand, CanExecuteShowFaceplateCommand);
            ShowTuningCommand = new ViewCommand(ExecuteShowTuningCommand, CanExecuteShowTuningCommand);
            ShowTrendCommand = new ViewCommand(ExecuteShowTrendCommand, CanExecuteShowTrendCommand);

            // Must run before anything reads AlarmCriticalness, because the Priority, State and
            // Status setters are the only other places that assign it.
            _alarmCriticalness = new Criticalness(Priority, State, Status);
            _alarmIdTimeKey = new IdTicksKey(Id.ToString(), TripTicks);

            // Only in viewer mode is a job, named by the key's string form, started on the
            // half-second worker; otherwise EachPulseJob stays null.
            if (BaseViewModel.UsedInViewer)
            {
                EachPulseJob = new Job(_alarmIdTimeKey.ToString(), EachPulseAction);
                TimeWorkers.StartNewWorker(PredefinedWorker.WORKER_0_5_SEC, EachPulseJob);
            }

            // Sets the icon's active and acknowledged flags from the record's initial Status and
            // State.
            UpdateAlarmIcon();
        }

        /// <summary>
        /// Copies only State, Status, Shelve and UnshelveTicks; Priority, Message, colours,
        /// Location and the other fields keep the values from the constructor's record. Each setter
        /// raises its notification even when the value is unchanged, and the State and Status
        /// setters each rebuild Criticalness.
        /// </summary>
        public void Update(AlarmItem alarm)
        {
            State = alarm.State;
            Status = alarm.Status;
            Shelve = alarm.Shelve;
            UnshelveTicks = alarm.UnshelveTicks;
            UpdateAlarmIcon();
        }

        /// <summary>
        /// Status and State are mapped independently; a value other than Active or Gone, or other
        /// than Acknowledged or Unacknowledged, leaves the matching icon flag as it was.
        /// </summary>
        public void UpdateAlarmIcon()
        {
            if (Status == AlarmStatus.Active)
            {
                AlarmIcon.IsActive = true;
            }
            if (Status == AlarmStatus.Gone)
            {
                AlarmIcon.IsActive = false;
            }
            if (State == AlarmState.Acknowledged)
            {
                AlarmIcon.IsAcknowledged = true;
            }
            if (State == AlarmState.Unacknowledged)
            {
                AlarmIcon.IsAcknowledged = false;
            }
        }

        //--------Методы для команд------//
        public void Acknowledge()
        {
            // The storage call identifies the alarm by ItemFullName and Id; local State is not
            // changed here and only changes when Update later receives the new record.
            AmbientContext.AlarmStorageContext.Storage.Acknowledge(_alarmItem.ItemFullName, _alarmItem.Id);
        }

        public void ToShelve(DateTime unshelveTime)
        {
            AmbientContext.AlarmStorageContext.Storage.Shelve(_alarmItem.ItemFullName, _alarmItem.Id, unshelveTime);
        }

        public void ToUnshelve()
        {
            AmbientContext.AlarmStorageContext.Storage.Unshelve(_alarmItem.ItemFullName, _alarmItem.Id);
        }

        /// <summary>
        /// Compares local DateTime.Now ticks with UnshelveTicks. For example, if UnshelveTicks
        /// marks 10:00:00, a call at 09:59:59 does nothing, while a call at 10:00:00 or later asks
        /// storage to unshelve. Until Update brings back an unshelved record, each later call sends
        /// the request again.
        /// </summary>
        public void CheckUnshelve()
        {
            if (Shelve == AlarmShelve.Shelved)
            {
                if (DateTime.Now.Ticks >= UnshelveTicks)
                {
                    ToUnshelve();
                }
            }
        }

        //------Реализация обработчиков доступности и выполнения команд ожного алармрекорда-----//

        ///Acknowledge

        bool CanExecuteAcknowledgeAlarmCommand(object e)
        {
            // Acknowledge is offered only for an unacknowledged alarm that is not shelved; shelved
            // alarms must be unshelved first.
            return State == AlarmState.Unacknowledged && Shelve == AlarmShelve.Unshelved;
        }
        void ExecuteAcknowledgeAlarmCommand(object e)
        {
            Acknowledge();
        }

        //Shelve

        bool CanExecuteShelveAlarmCommand(object e)
        {
            return Shelve == AlarmShelve.Unshelved;
        }

        void ExecuteShelveAlarmCommand(object e)
        {
        }
        //Unshelve

        bool CanExecuteUnshelveAlarmCommand(object e)
        {
            // Enabled exactly when the alarm is shelved, the opposite of the shelve command's
            // condition.
            return Shelve == AlarmShelve.Shelved;
        }

        void ExecuteUnshelveAlarmCommand(object e)
        {
            ToUnshelve();
        }

        //ToAssociatedDisplay

        bool CanExecuteToAssociatedDisplayCommand(object e)
        {
            return true;
        }

        void ExecuteToAssociatedDisplayCommand(object e)
        {
            if (String.IsNullOrEmpty(ItemFullName))
                return;
        }

        //ShowFaceplate

        bool CanExecuteShowFaceplateCommand(object arg)
        {
            return true;
        }

        void ExecuteShowFaceplateCommand(object obj)
        {
        }

        //ShowTuning

        bool CanExecuteShowTuningCommand(object arg)
        {

            return true;
        }

        void ExecuteShowTuningCommand(object obj)
        {
        }

        //ShowTrend

        bool CanExecuteShowTrendCommand(object arg)
        {

            return true;
        }

        void ExecuteShowTrendCommand(object obj)
        {
        }

        /// <summary>
        /// Its signature matches System.Timers.Timer.Elapsed; the sender and event arguments are
        /// ignored, and it runs the unshelve time check.
        /// </summary>
        public void OneMinuteTimerHandler(object sender, ElapsedEventArgs e)
        {
            CheckUnshelve();
        }
        /// <summary>
        /// Runs on each half-second pulse. Unacknowledged, unshelved alarms copy the shared
        /// BaseViewModel.Blink value, so every blinking row follows the same phase. All other
        /// alarms are held at Blink true, so they show steadily.
        /// </summary>
        public void EachPulseAction(ElapsedEventArgs e)
        {
            if (!BlinkAllowed || IsRemoved) return;
            if (State == AlarmState.Unacknowledged && Shelve == AlarmShelve.Unshelved)
            {
                AlarmIcon.Blink = BaseViewModel.Blink;
            }
            else
            {
                AlarmIcon.Blink = true;
            }
        }
    }
}
