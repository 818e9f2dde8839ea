/*
 * View model for the alarm label switch that turns an integer read from the main binding into an
 * on or off state and raises an alarm when that state changes. GetSwitchState maps the read
 * integer to a state. Init applies that state at viewer start-up without raising an alarm, while
 * MainBindingReadedHandler applies it and calls GenerateAlarmItem on each change. Setting
 * CurrentSwitchState picks the text, foreground and background for the state and records the
 * background that EachPulseAction restores between blinks. Editable properties write straight
 * through to the AlarmLabelSwitchItem model and raise a change notification.
 */
using System;
using System.Timers;
using System.Windows;
using System.Windows.Media;
using Shared.FontOptions;
using Trainer.Alarm.Storage;
using Trainer.Alarm.Storage.AmbientContext;
using Trainer.CustomEventArgs;
using Trainer.Faceplates.MessageInfo.Interfaces;
using Trainer.Faceplates.MessageInfo.ViewModel;
using Trainer.Model.Item.ViewModel;
using Trainer.Model.ViewModel;
using Trainer.Settings.Common;
using AmbientContext = Trainer.Alarm.Storage.AmbientContext;

namespace Trainer.Model.Item.Library.AlarmLabelSwitch.ViewModel
{
    public sealed class AlarmLabelSwitchViewModel : FormSwitchItemViewModel, ISwitchStateMessage, INameMessage
    {
        private readonly AlarmLabelSwitchItem _alarmLabelSwitchItem;
        /// <summary>
        /// The shown text is replaced by OnText, OffText or an empty string whenever
        /// CurrentSwitchState is set.
        /// </summary>
        private string _itemText = "DefaultText";
        private Color _itemBackgroundColor = Colors.Black;
        /// <summary>
        /// Background for the current state, kept apart from ItemBackgroundColor so that
        /// EachPulseAction can return to it after blinking.
        /// </summary>
        private Color _permanentItemBackgroundColor = Colors.Black;

        public string OnText
        {
            get => _alarmLabelSwitchItem.OnText;
            set
            {
                _alarmLabelSwitchItem.OnText = value;
                OnPropertyChanged();
            }
        }

        public string OffText
        {
            get => _alarmLabelSwitchItem.OffText;
            set
            {
                _alarmLabelSwitchItem.OffText = value;
                OnPropertyChanged();
            }
        }

        public int OnValue
        {
            get => _alarmLabelSwitchItem.OnValue;
            set
            {
                _alarmLabelSwitchItem.OnValue = value;
                OnPropertyChanged();
            }
        }

        public int OffValue
        {
            get => _alarmLabelSwitchItem.OffValue;
            set
            {
                _alarmLabelSwitchItem.OffValue = value;
                OnPropertyChanged();
            }
        }

        public Color OnBackgroundColor
        {
            get => _alarmLabelSwitchItem.OnBackgroundColor;
            set
            {
                _alarmLabelSwitchItem.OnBackgroundColor = value;
                OnPropertyChanged();
            }
        }

        public Color OffBackgroundColor
        {
            get => _alarmLabelSwitchItem.OffBackgroundColor;
            set
            {
                _alarmLabelSwitchItem.OffBackgroundColor = value;
                OnPropertyChanged();
            }
        }

        public FontFamily FontFamilyName
        {
            get => new FontFamily(_alarmLabelSwitchItem.FontFamilyName);
            set
            {
                _alarmLabelSwitchItem.FontFamilyName = value.ToString();
                OnPropertyChanged();
            }
        }

        public double FontSize
        {
            get => _alarmLabelSwitchItem.FontSize;
            set
            {
                _alarmLabelSwitchItem.FontSize = value;
                OnPropertyChanged();
            }
        }

        public FontWeight TextFontWeight
        {
            get => FontHelper.GetFontWeight(_alarmLabelSwitchItem.TextFontWeight);
            set
            {
                _alarmLabelSwitchItem.TextFontWeight = value.ToString();
                OnPropertyChanged();
            }
        }

        public FontStyle TextFontStyle
        {
            get => FontHelper.GetFontStyle(_alarmLabelSwitchItem.TextFontStyle);
            set
            {
                _alarmLabelSwitchItem.TextFontStyle = value.ToString();
                OnPropertyChanged();
            }
        }

        public bool IsEnabledBlinkBackground
        {
            get => _alarmLabelSwitchItem.IsEnabledBlinkBackground;
            set
            {
                _alarmLabelSwitchItem.IsEnabledBlinkBackground = value;
                OnPropertyChanged();
            }
        }

        public override SwitchState CurrentSwitchState
        {
            get => _itemSwitchState;
            set
            {
                // The mapping below runs on every assignment, even one that repeats the current
                // state.
                SetValue(ref _itemSwitchState, value);

                switch (_itemSwitchState)
                {
                    case SwitchState.Off:
                        ItemColor = OffColor;
                        ItemText = OffText;
                        ItemBackgroundColor = OffBackgroundColor;
                        // The permanent background is updated together with the displayed one, so
                        // later pulses without blinking keep this state's colour.
                        _permanentItemBackgroundColor = OffBackgroundColor;
                        break;

                    case SwitchState.On:
                        ItemColor = OnColor;
                        ItemText = OnText;
                        ItemBackgroundColor = OnBackgroundColor;
                        _permanentItemBackgroundColor = OnBackgroundColor;
                        break;

                    default:
                        // Any state other than On or Off shows empty text on black.
                        ItemColor = DefaultColors.DefaultColor;
                        ItemText = string.Empty;
                        ItemBackgroundColor = Colors.Black;
                        _permanentItemBackgroundColor = Colors.Black;
                        break;
                }
            }
        }

        public string ItemText
        {
            get => _itemText;
            set => SetValue(ref _itemText, value);
        }

        public Color ItemBackgroundColor
        {
            get => _itemBackgroundColor;
            set
            {
                // EachPulseAction assigns this on every pulse, and the AreClose check skips the
                // notification when the colour has not changed.
                if (!Color.AreClose(_itemBackgroundColor, value))
                {
                    _itemBackgroundColor = value;
                    OnPropertyChanged();
                }
            }
        }

        public string Description
        {
            get => _alarmLabelSwitchItem.Description;
            set
            {
                _alarmLabelSwitchItem.Description = value;
                OnPropertyChanged();
            }
        }

        public SwitchMessagesViewModel MessagesInfo { get; set; }

        public override bool BorderAttentionPropertyAvailable => true;

        public override bool CanAlarm => true;

        public AlarmLabelSwitchViewModel(AlarmLabelSwitchItem alarmLabelSwitchItem)
            : base(alarmLabelSwitchItem)
        {
            _alarmLabelSwitchItem = alarmLabelSwitchItem ?? throw new ArgumentNullException("AlarmLabelSwitchViewModel argument alarmLabelSwitchItem is null.");
            // Wraps the model's messages so that GenerateAlarmItem can configure each new alarm
            // with them.
            MessagesInfo = new SwitchMessagesViewModel(_alarmLabelSwitchItem.MessagesInfo);

            if (UsedInViewer)
            {
                // In the viewer, the state is taken from the current binding value without raising
                // an alarm.
                Init();
            }

            if (UsedInEditor)
            {
                // In the editor, the item is shown in its on state, with OnText and the on
                // colours.
                CurrentSwitchState = SwitchState.On;
            }
        }

        protected override void Init()
        {
            // Инициализация основного значения
            if (MainBinding.IsSet)
            {
                SwitchState? switchState = null;

                // A value that fails to convert, or that matches neither OnValue nor OffValue,
                // leaves the state unchanged.
                try
                {
                    var switchReadedValue = MainBinding.ToInt();
                    switchState = GetSwitchState(switchReadedValue);
                }
                catch { }

                if (switchState != null)
                {
                    CurrentSwitchState = (SwitchState)switchState;
                }
            }
        }

        protected override SwitchState? GetSwitchState(int switchValue)
        {
            // OnValue is tested first, so if OnValue equals OffValue the result is always On. For
            // example, with OnValue 1 and OffValue 0, a value of 1 gives On, 0 gives Off and 5
            // gives null.
            if (switchValue == OnValue)
            {
                return SwitchState.On;
            }

            if (switchValue == OffValue)
            {
                return SwitchState.Off;
            }

            return null;
        }

        private void GenerateAlarmItem(object tripValue, long tripTicks)
        {
            // Alarms are stored only in the viewer.
            if (!UsedInViewer)
            {
                return;
            }

            // Inactive is called with the same item name, source, priority and condition as the
            // new alarm, before the new alarm is added.
            AmbientContext.AlarmStorageContext.Storage.Inactive(ItemFullName, MainBinding.Source, AlarmPriority.High, AlarmCondition.BecausePoints);

            // Parent must be non-null here, because its location is read for the alarm.
            AlarmItem alarm = new AlarmItem
            {
                ItemFullName = ItemFullName,
                Priority = AlarmPriority.High,
                State = AlarmState.Unacknowledged,
                Status = AlarmStatus.Active,
                Shelve = AlarmShelve.Unshelved,
                Location = Parent.GetLocation(),
                Source = MainBinding.Source,
                TripTicks = tripTicks,
                Condition = AlarmCondition.BecausePoints,
                Username = CommonSettings.Username,
                Name = Name,
                Description = Description,
                ActionValue = MainBinding.ToEUFormattedString(),
            };

            // Messages are configured from this item's switch state before the alarm is added to
            // storage.
            MessagesInfo.MessageConfigure(alarm, (ISwitchStateMessage)this);

            AmbientContext.AlarmStorageContext.Storage.Add(alarm);
        }

        public override BaseFormItemViewModel Copy()
        {
            var alarmLabelSwitchItemClone = _alarmLabelSwitchItem.Copy() as AlarmLabelSwitchItem;
            // The clone gets its own model copy and a new messages view model built from that
            // copy.
            return new AlarmLabelSwitchViewModel(alarmLabelSwitchItemClone);
        }

        public override ModelFormItem NewItem(string formFileName, string itemName)
        {
            // Only the directory part of formFileName is passed to New.
            return New<AlarmLabelSwitchItem>(System.IO.Path.GetDirectoryName(formFileName), itemName);
        }

        public override string ToString()
        {
            return _alarmLabelSwitchItem.ItemName;
        }

        protected override void MainBindingReadedHandler(object sender, ValueReadedEventArgs args)
        {
            SwitchState? switchState = null;

            try
            {
                var switchReadedValue = args.ToInt();
                switchState = GetSwitchState(switchReadedValue);
            }
            catch (Exception) { }

            // An alarm is generated on every change of state, in either direction, but not for
            // repeated reads. For example, with OnValue 1 and the state Off, a read of 1 gives On
            // and an alarm, and a second read of 1 does nothing.
            if (switchState != null && switchState != CurrentSwitchState)
            {
                CurrentSwitchState = (SwitchState)switchState;
                GenerateAlarmItem(args.Value, args.Ticks);
            }
        }

        public override void EachPulseAction(ElapsedEventArgs e)
        {
            base.EachPulseAction(e);

            // Обработка мигания рамки для тревоги
            if (AttentionValue && BorderAttention)
            {
                // While both AttentionValue and BorderAttention hold, the border is shown on
                // pulses where Blink is true and hidden on the others.
                if (Blink)
                {
                    ShowAlarmBorder = true;
                }
                else
                {
                    ShowAlarmBorder = false;
                }
            }
            else
            {
                ShowAlarmBorder = HasAlarm; // Иначе ВСЕГДА показывать рамку тревоги, если есть тревога
            }

            // Обработка мигания фона
            if (AttentionValue && IsEnabledBlinkBackground)
            {
                // For example, with attention and background blinking enabled, pulses alternate
                // between OnBackgroundColor and OffBackgroundColor whatever the current state is.
                // With the default black for both, nothing visibly changes.
                if (Blink)
                {
                    ItemBackgroundColor = OnBackgroundColor;
                }
                else
                {
                    ItemBackgroundColor = OffBackgroundColor;
                }
            }
            else
            {
                // Without blinking, the background returns to the colour chosen by the last state
                // change.
                ItemBackgroundColor = _permanentItemBackgroundColor;
            }
        }
    }
}
