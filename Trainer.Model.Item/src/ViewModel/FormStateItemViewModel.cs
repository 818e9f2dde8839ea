/*
 * Turns readings of a state item's main tag into a limit state, a display color and, in the
 * viewer, alarm records. Each reading passes through MainBindingReadedHandler. Processing compares
 * the value against the enabled HiHi, LoLo, Hi and Lo limits. GenerateAlarmItem then compares that
 * result with the still-unchanged _itemState to raise or clear alarms, and only after that does
 * ItemState store the new state and pick the color. Limit and scale values live on MainBinding.
 * Their tag sources are kept in the model, and each has its own TagBindingViewModel that receives
 * the value through Write when the item is used in the viewer.
 */
using DataAccess.CommonBinding.ViewModel;
using DataAccess.CommonUtil;
using DataAccess.Service;
using System;
using System.Windows.Media;
using Trainer.Alarm.Controls.ViewModel;
using Trainer.Alarm.Storage;
using Trainer.Alarm.Storage.AmbientContext;
using Trainer.CustomEventArgs;
using Trainer.Faceplates.Base;
using Trainer.Faceplates.Base.ViewModel;
using Trainer.Faceplates.Integrate.ViewModel;
using Trainer.Faceplates.MessageInfo;
using Trainer.Faceplates.MessageInfo.ViewModel;
using Trainer.Faceplates.MonAnS.ViewModel;
using Trainer.GroupIndicator.ViewModel;
using Trainer.Settings.Common;

namespace Trainer.Model.Item.ViewModel
{
    public class FormStateItemViewModel : FormItemViewModel
    {
        /// <summary>
        /// Model that persists the colors, limit sources and limit messages; every color and source
        /// property below reads and writes it directly.
        /// </summary>
        protected readonly ModelFormStateItem _modelStateItem;
        /// <summary>
        /// Backing field for ItemState. GenerateAlarmItem reads it as the previous state, and
        /// ResetState sets it without going through the setter.
        /// </summary>
        protected State _itemState;

        /// <summary>
        /// Changing a color only raises notification; the current ItemColor is not recomputed until
        /// ItemState is next assigned.
        /// </summary>
        public Color NormalColor
        {
            get { return _modelStateItem.NormalColor; }
            set
            {
                _modelStateItem.NormalColor = value;
                OnPropertyChanged("NormalColor");
            }
        }

        public Color AlarmColor
        {
            get { return _modelStateItem.AlarmColor; }
            set
            {
                _modelStateItem.AlarmColor = value;
                OnPropertyChanged("AlarmColor");
            }
        }

        public Color DangerColor
        {
            get { return _modelStateItem.DangerColor; }
            set
            {
                _modelStateItem.DangerColor = value;
                OnPropertyChanged("DangerColor");
            }
        }

        public Color FailureColor
        {
            get { return _modelStateItem.FailureColor; }
            set
            {
                _modelStateItem.FailureColor = value;
                OnPropertyChanged("FailureColor");
            }
        }

        public Color InvalidColor
        {
            get => _modelStateItem.InvalidColor;
            set
            {
                _modelStateItem.InvalidColor = value;
                OnPropertyChanged("InvalidColor");
            }
        }

        /// <summary>
        /// Hi and Lo share AlarmColor, and HiHi and LoLo share DangerColor; Unknown and any other
        /// value fall back to the default color. The color is chosen from _itemState after
        /// SetValue, so it follows whatever the field holds afterwards.
        /// </summary>
        public virtual State ItemState
        {
            get => _itemState;
            set
            {
                SetValue(ref _itemState, value);
                switch (_itemState)
                {
                    case State.Normal: { ItemColor = NormalColor; break; }
                    case State.Hi: { ItemColor = AlarmColor; break; }
                    case State.Lo: { ItemColor = AlarmColor; break; }
                    case State.HiHi: { ItemColor = DangerColor; break; }
                    case State.LoLo: { ItemColor = DangerColor; break; }
                    case State.Failure: { ItemColor = FailureColor; break; }
                    case State.Invalid: { ItemColor = InvalidColor; break; }
                    default: { ItemColor = DefaultColors.DefaultColor; break; }
                }
            }
        }

        /// <summary>
        /// Limits are held on MainBinding.Limits. Outside the viewer, setting one only updates that
        /// object and notifies; inside the viewer it is also written to the HiHi tag when that
        /// binding is set. Hi, Lo and LoLo below follow the same pattern.
        /// </summary>
        public double HiHi
        {
            get { return MainBinding.Limits.HiHi; }
            set
            {
                MainBinding.Limits.HiHi = value;
                OnPropertyChanged("HiHi");
                if (UsedInViewer) { WriteHiHiToServer(); }
            }
        }

        public double Hi
        {
            get { return MainBinding.Limits.Hi; }
            set
            {
                MainBinding.Limits.Hi = value;
                OnPropertyChanged("Hi");
                if (UsedInViewer) { WriteHiToServer(); }
            }
        }

        public double Lo
        {
            get { return MainBinding.Limits.Lo; }
            set
            {
                MainBinding.Limits.Lo = value;
                OnPropertyChanged("Lo");
                if (UsedInViewer) { WriteLoToServer(); }
            }
        }

        public double LoLo
        {
            get { return MainBinding.Limits.LoLo; }
            set
            {
                MainBinding.Limits.LoLo = value;
                OnPropertyChanged("LoLo");
                if (UsedInViewer) { WriteLoLoToServer(); }
            }
        }

        /// <summary>
        /// Scale bounds follow the same pattern as the limits: they are stored on MainBinding.Scale
        /// and written to their own tags only in the viewer.
        /// </summary>
        public double Minimum
        {
            get { return MainBinding.Scale.Minimum; }
            set
            {
                MainBinding.Scale.Minimum = value;
                OnPropertyChanged("Minimum");
                if (UsedInViewer) { WriteMinimumToServer(); }
            }
        }

        public double Maximum
        {
            get { return MainBinding.Scale.Maximum; }
            set
            {
                MainBinding.Scale.Maximum = value;
                OnPropertyChanged("Maximum");
                if (UsedInViewer) { WriteMaximumToServer(); }
            }
        }

        /// <summary>
        /// Format is stored on the scale but, unlike the limits, is never written to a server tag.
        /// </summary>
        public virtual string Format
        {
            get { return MainBinding.Scale.Format; }
            set
            {
                MainBinding.Scale.Format = value;
                OnPropertyChanged("Format");
            }
        }

        /// <summary>
        /// Each limit and scale binding is created in the constructor from the matching Source
        /// property. The Subscribe callback assigns any source it reports back to that property,
        /// which stores it in the model.
        /// </summary>
        public virtual TagBindingViewModel HiHiBinding { get; set; }

        public virtual TagBindingViewModel HiBinding { get; set; }

        public virtual TagBindingViewModel LoBinding { get; set; }

        public virtual TagBindingViewModel LoLoBinding { get; set; }

        public virtual TagBindingViewModel MinimumBinding { get; set; }

        public virtual TagBindingViewModel MaximumBinding { get; set; }

        public string HiHiSource
        {
            get { return _modelStateItem.HiHiSource; }
            set
            {
                _modelStateItem.HiHiSource = value;
                OnPropertyChanged("HiHiSource");
            }
        }

        public string HiSource
        {
            get { return _modelStateItem.HiSource; }
            set
            {
                _modelStateItem.HiSource = value;
                OnPropertyChanged("HiSource");
            }
        }

        public string LoSource
        {
            get { return _modelStateItem.LoSource; }
            set
            {
                _modelStateItem.LoSource = value;
                OnPropertyChanged("LoSource");
            }
        }

        public string LoLoSource
        {
            get { return _modelStateItem.LoLoSource; }
            set
            {
                _modelStateItem.LoLoSource = value;
                OnPropertyChanged("LoLoSource");
            }
        }

        public string MinimumSource
        {
            get { return _modelStateItem.MinimumSource; }
            set
            {
                _modelStateItem.MinimumSource = value;
                OnPropertyChanged("MinimumSource");
            }
        }

        public string MaximumSource
        {
            get { return _modelStateItem.MaximumSource; }
            set
            {
                _modelStateItem.MaximumSource = value;
                OnPropertyChanged("MaximumSource");
            }
        }

        /// <summary>
        /// Wraps the model's LimitsMessages; its MessageConfigure is attached to every alarm item
        /// that GenerateAlarmItem builds.
        /// </summary>
        public LimitsMessagesViewModel LimitsMessages { get; set; }

        public FormStateItemViewModel(ModelFormStateItem modelStateItem) : base(modelStateItem)
        {
            _modelStateItem = modelStateItem ?? throw new ArgumentNullException("FormStateItemViewModel argument modelStateItem is null.");
            // The main binding is created with clamping of limits and scale enabled, and its
            // source changes flow back into MainSource.
            MainBinding = new TagBindingViewModel(MainSource)
            {
                IsEnabledClampLimits = true,
                IsEnabledClampScale = true
            }.Subscribe(source => MainSource = source);
            // All six limit and scale bindings must exist before the viewer block below, which
            // checks IsNotSet on each.
            HiHiBinding = new TagBindingViewModel(HiHiSource).Subscribe(source => HiHiSource = source);
            HiBinding = new TagBindingViewModel(HiSource).Subscribe(source => HiSource = source);
            LoBinding = new TagBindingViewModel(LoSource).Subscribe(source => LoSource = source);
            LoLoBinding = new TagBindingViewModel(LoLoSource).Subscribe(source => LoLoSource = source);
            MinimumBinding = new TagBindingViewModel(MinimumSource).Subscribe(source => MinimumSource = source);
            MaximumBinding = new TagBindingViewModel(MaximumSource).Subscribe(source => MaximumSource = source);
            LimitsMessages = new LimitsMessagesViewModel(_modelStateItem.LimitsMessages);
            if (UsedInViewer)
            {
                // For a MonAnS control process, readings of its PV binding also run through
                // MainBindingReadedHandler, so they drive state and alarms just like the main
                // binding.
                if (ControlProcess is MonAnSControl monAnS) { monAnS.ViewModel.PVBinding.ValueReaded += MainBindingReadedHandler; }
                // Only configured bindings are registered for writing. The Write helpers use the
                // same CurrentBinding objects and skip unset ones in the same way.
                if (!HiHiBinding.IsNotSet) ServiceContext.DataAccessProvider.AddWriteBinding(HiHiBinding.CurrentBinding);
                if (!HiBinding.IsNotSet) ServiceContext.DataAccessProvider.AddWriteBinding(HiBinding.CurrentBinding);
                if (!LoBinding.IsNotSet) ServiceContext.DataAccessProvider.AddWriteBinding(LoBinding.CurrentBinding);
                if (!LoLoBinding.IsNotSet) ServiceContext.DataAccessProvider.AddWriteBinding(LoLoBinding.CurrentBinding);
                if (!MinimumBinding.IsNotSet) ServiceContext.DataAccessProvider.AddWriteBinding(MinimumBinding.CurrentBinding);
                if (!MaximumBinding.IsNotSet) ServiceContext.DataAccessProvider.AddWriteBinding(MaximumBinding.CurrentBinding);
            }
        }

        /// <summary>
        /// Checks run in a fixed order (HiHi, LoLo, Hi, Lo), and the first enabled one that trips
        /// wins; a value equal to a limit counts as tripped. Example with HiHi 90, Hi 80, Lo 20 and
        /// LoLo 10 all enabled: 95 gives HiHi, 85 gives Hi, 20 gives Lo and 50 gives Normal. A NaN
        /// fails every comparison and yields Normal. Failure, Invalid and Unknown are never
        /// returned here.
        /// </summary>
        protected virtual State Processing(double value)
        {
            if (MainBinding.Limits.HiHiEnabled && value >= HiHi) return State.HiHi;
            if (MainBinding.Limits.LoLoEnabled && value <= LoLo) return State.LoLo;
            if (MainBinding.Limits.HiEnabled && value >= Hi) return State.Hi;
            if (MainBinding.Limits.LoEnabled && value <= Lo) return State.Lo;
            return State.Normal;
        }

        /// <summary>
        /// Must be called before ItemState is updated, because _itemState is taken as the previous
        /// state. Does nothing outside the viewer.
        /// </summary>
        protected void GenerateAlarmItem(object tripValue, long tripTicks, State newState)
        {
            if (!UsedInViewer) { return; }
            // Returning to Normal from one of the four limit states clears that condition at both
            // MessageInfo and LogInfo priority. From any other previous state, nothing is cleared.
            if (newState == State.Normal)
            {
                if (_itemState == State.Hi || _itemState == State.Lo || _itemState == State.HiHi || _itemState == State.LoLo)
                {
                    AlarmCondition alarmCondition = ToCondition(_itemState);
                    AlarmStorageContext.Storage.Inactive(ItemFullName, MainBinding.Source, AlarmPriority.MessageInfo, alarmCondition);
                    AlarmStorageContext.Storage.Inactive(ItemFullName, MainBinding.Source, AlarmPriority.LogInfo, alarmCondition);
                }
                return;
            }
            // The alarm item is built for every non-Normal reading, but it is only handed to
            // storage below when the state actually changed.
            BlankAlarmItem blankAlarmItem = new BlankAlarmItem(new AlarmItem()
            {
                ItemFullName = ItemFullName,
                State = AlarmState.Unacknowledged,
                Status = AlarmStatus.Active,
                Shelve = AlarmShelve.Unshelved,
                Location = Parent.GetLocation(),
                Source = MainBinding.Source,
                TripTicks = tripTicks,
                Username = CommonSettings.Username,
                Name = Name
            })
            {
                HiHiEnabled = MainBinding.Limits.HiHiEnabled,
                HiEnabled = MainBinding.Limits.HiEnabled,
                LoEnabled = MainBinding.Limits.LoEnabled,
                LoLoEnabled = MainBinding.Limits.LoLoEnabled,
                Name = Name,
                TripValue = tripValue,
                Binding = MainBinding.CurrentBinding,
                MessageConfigure = LimitsMessages.MessageConfigure
            };
            // Description is taken from the control process only when one exists and its IsNone is
            // false.
            if (ControlProcess != null && !ControlProcess.IsNone) { blankAlarmItem.Description = ControlProcess.Description; }
            // One record is added per transition into a limit state, so staying in Hi across
            // readings adds nothing. A move such as HiHi to Hi adds HiChange without the Inactive
            // calls made on a return to Normal. A newState outside the four limit states adds
            // nothing.
            if (newState == State.Hi && newState != _itemState)
            {
                AlarmStorageContext.Storage.AddChangeStateTo(AlarmCondition.HiChange, blankAlarmItem);
            }
            else if (newState == State.Lo && newState != _itemState)
            {
                AlarmStorageContext.Storage.AddChangeStateTo(AlarmCondition.LoChange, blankAlarmItem);
            }
            else if (newState == State.HiHi && newState != _itemState)
            {
                AlarmStorageContext.Storage.AddChangeStateTo(AlarmCondition.HiHiChange, blankAlarmItem);
            }
            else if (newState == State.LoLo && newState != _itemState)
            {
                AlarmStorageContext.Storage.AddChangeStateTo(AlarmCondition.LoLoChange, blankAlarmItem);
            }
        }

        /// <summary>
        /// Pushes every limit and scale value to its tag regardless of UsedInViewer; each helper
        /// silently skips an unset binding.
        /// </summary>
        public override void WriteSetpointsToServer()
        {
            base.WriteSetpointsToServer();
            WriteHiHiToServer();
            WriteHiToServer();
            WriteLoToServer();
            WriteLoLoToServer();
            WriteMaximumToServer();
            WriteMinimumToServer();
        }

        /// <summary>
        /// Sets the field directly, so no change notification is raised and the color is reset
        /// separately. The next reading is then compared against Unknown, so a return to Normal
        /// clears no alarm and any limit state counts as new.
        /// </summary>
        public override void ResetState()
        {
            _itemState = State.Unknown;
            ItemColor = DefaultColors.DefaultColor;
        }

        /// <summary>
        /// Order matters: the state is computed, alarms are compared against the old _itemState,
        /// and only then is the new state stored. The raw args.Value, not the converted double, is
        /// recorded as the trip value.
        /// </summary>
        protected override void MainBindingReadedHandler(object sender, ValueReadedEventArgs args)
        {
            State newState = Processing(args.ToDouble());
            GenerateAlarmItem(args.Value, args.Ticks, newState);
            ItemState = newState;
        }

        /// <summary>
        /// Each Write helper sends the current property value, read back from MainBinding, to its
        /// tag only when that binding is set.
        /// </summary>
        private void WriteHiHiToServer()
        {
            if (!HiHiBinding.IsNotSet) ServiceContext.DataAccessProvider.Write(HiHiBinding.CurrentBinding, HiHi);
        }

        private void WriteHiToServer()
        {
            if (!HiBinding.IsNotSet) ServiceContext.DataAccessProvider.Write(HiBinding.CurrentBinding, Hi);
        }

        private void WriteLoToServer()
        {
            if (!LoBinding.IsNotSet) ServiceContext.DataAccessProvider.Write(LoBinding.CurrentBinding, Lo);
        }

        private void WriteLoLoToServer()
        {
            if (!LoLoBinding.IsNotSet) ServiceContext.DataAccessProvider.Write(LoLoBinding.CurrentBinding, LoLo);
        }

        private void WriteMaximumToServer()
        {
            if (!MaximumBinding.IsNotSet) ServiceContext.DataAccessProvider.Write(MaximumBinding.CurrentBinding, Maximum);
        }

        private void WriteMinimumToServer()
        {
            if (!MinimumBinding.IsNotSet) ServiceContext.DataAccessProvider.Write(MinimumBinding.CurrentBinding, Minimum);
        }

        /// <summary>
        /// Only Hi, Lo, HiHi and LoLo reach this from GenerateAlarmItem; Normal maps to
        /// NotADangerous and anything else maps to Unknown.
        /// </summary>
        private AlarmCondition ToCondition(State state)
        {
            switch (state)
            {
                case State.Normal: { return AlarmCondition.NotADangerous; }
                case State.LoLo: { return AlarmCondition.LoLoChange; }
                case State.Lo: { return AlarmCondition.LoChange; }
                case State.Hi: { return AlarmCondition.HiChange; }
                case State.HiHi: { return AlarmCondition.HiHiChange; }
                default: { return AlarmCondition.Unknown; }
            }
        }
    }
}
