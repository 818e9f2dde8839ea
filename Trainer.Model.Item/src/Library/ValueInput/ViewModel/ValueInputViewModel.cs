/*
 * Drives an input field for a tagged value. It shows the bound value like the value label does,
 * colors the value text for each state, and writes user-typed values back to the main binding.
 * Readings update ItemState first and Value second. The ItemState setter picks the box and text
 * colors, and ValueString picks the text. User input passes through SetInputValue, which parses
 * the text, clamps it to the scale range and writes it through the data access provider. The
 * constructor registers that write binding only in the viewer. SetValueMessage and
 * GetBindingByTemplate let a write message be built with the main binding as its "{Value}" source.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Timers;

using Trainer.Alarm.Storage;
using Trainer.Alarm.Storage.AmbientContext;

using Trainer.Faceplates.MessageInfo.ViewModel;
using Trainer.Faceplates.MessageInfo.Interfaces;
using Trainer.Settings.Common;
using Trainer.Model.ViewModel;
using Trainer.Model.Item.ViewModel;
using Trainer.CustomEventArgs;

using DataAccess.CommonBinding.ViewModel;

using DataAccess.Service;

using Shared.FontOptions;

namespace Trainer.Model.Item.Library.ValueInput.ViewModel
{
    public sealed class ValueInputViewModel : FormStateItemViewModel,
        ISetValueMessage, INameMessage
    {
        private readonly ValueInputItem _model;

        /// <summary>
        /// Same state rules as the value border label. An Invalid value outside Minimum or Maximum
        /// shows the bound when limiting is on, otherwise FailureText. Failure always shows
        /// FailureText.
        /// </summary>
        public string ValueString
        {
            get
            {
                switch (ItemState)
                {
                    case State.Normal:
                    case State.Alarm:
                    case State.NoAccessAlarm:
                    case State.Danger:
                    case State.NoAccessDanger:
                        return _model.Value.ToString(Format);

                    case State.Invalid:
                        if (LimitValueInCaseFailure)
                        {
                            if (Value > Maximum)
                                return Maximum.ToString(Format);
                            if (Value < Minimum)
                                return Minimum.ToString(Format);
                        }
                        return this.FailureText;

                    case State.Failure:
                        return this.FailureText;

                    default:
                        return _model.Value.ToString(Format);
                }
            }
        }

        /// <summary>
        /// Text typed by the user. It is kept only in this view model, not on the item.
        /// </summary>
        public string InputValueString
        {
            get { return _inputValueString; }
            set { SetValue(ref _inputValueString, value); }
        }

        public double Value
        {
            get { return _model.Value; }
            set
            {
                _model.Value = value;
                OnPropertyChanged(nameof(Value));
                OnPropertyChanged(nameof(ValueString));
            }
        }

        /// <summary>
        /// Not stored on the item. The ItemState setter chooses it from the per-state colors below.
        /// </summary>
        private Color _valueColor = Colors.White;
        public Color ValueColor
        {
            get { return _valueColor; }
            set { SetValue(ref _valueColor, value); }
        }

        public Color ValueNormalColor
        {
            get { return _model.ValueNormalColor; }
            set
            {
                _model.ValueNormalColor = value;
                OnPropertyChanged(nameof(ValueNormalColor));
            }
        }

        public Color ValueAlarmColor
        {
            get { return _model.ValueAlarmColor; }
            set
            {
                _model.ValueAlarmColor = value;
                OnPropertyChanged(nameof(ValueAlarmColor));
            }
        }

        public Color ValueDangerColor
        {
            get { return _model.ValueDangerColor; }
            set
            {
                _model.ValueDangerColor = value;
                OnPropertyChanged(nameof(ValueDangerColor));
            }
        }

        public Color ValueFailureColor
        {
            get { return _model.ValueFailureColor; }
            set
            {
                _model.ValueFailureColor = value;
                OnPropertyChanged(nameof(ValueFailureColor));
            }
        }

        public Color ValueInvalidColor
        {
            get { return _model.ValueInvalidColor; }
            set
            {
                _model.ValueInvalidColor = value;
                OnPropertyChanged(nameof(ValueInvalidColor));
            }
        }

        public override string Format
        {
            // The format lives on the main binding's Scale. The setter raises ValueString so the
            // shown text is reformatted.
            get { return MainBinding.Scale.Format; }
            set
            {
                MainBinding.Scale.Format = value;
                OnPropertyChanged(nameof(Format));
                OnPropertyChanged(nameof(ValueString));
            }
        }

        public string FailureText
        {
            get { return _model.FailureText; }
            set
            {
                _model.FailureText = value;
                OnPropertyChanged(nameof(FailureText));
            }
        }

        public FontFamily FontFamilyName
        {
            get { return new FontFamily(_model.FontFamilyName); }
            set
            {
                _model.FontFamilyName = value.ToString();
                OnPropertyChanged(nameof(FontFamilyName));
            }
        }

        public double FontSize
        {
            get { return _model.FontSize; }
            set
            {
                _model.FontSize = value;
                OnPropertyChanged(nameof(FontSize));
            }
        }

        public FontWeight TextFontWeight
        {
            get { return FontHelper.GetFontWeight(_model.TextFontWeight); }
            set
            {
                _model.TextFontWeight = value.ToString();
                OnPropertyChanged(nameof(TextFontWeight));
            }
        }

        public FontStyle TextFontStyle
        {
            get { return FontHelper.GetFontStyle(_model.TextFontStyle); }
            set
            {
                _model.TextFontStyle = value.ToString();
                OnPropertyChanged(nameof(TextFontStyle));
            }
        }

        public bool LimitValueInCaseFailure
        {
            get { return _model.LimitValueInCaseFailure; }
            set
            {
                _model.LimitValueInCaseFailure = value;
                OnPropertyChanged(nameof(LimitValueInCaseFailure));
            }
        }

        public string Description
        {
            get { return _model.Description; }
            set
            {
                _model.Description = value;
                OnPropertyChanged(nameof(Description));
            }
        }

        public MessageViewInfoViewModel SetValueMessage { get; }

        /// <summary>
        /// Stores the new state and then sets both the box and value colors. The NoAccess variants
        /// share the colors of their plain states: NoAccessAlarm gives AlarmColor with
        /// ValueAlarmColor. Any state not listed gives gray with white text.
        /// </summary>
        public override State ItemState
        {
            get { return _itemState; }
            set
            {
                SetValue(ref _itemState, value);
                switch (_itemState)
                {
                    case State.Normal:
                        ItemColor = NormalColor;
                        ValueColor = ValueNormalColor;
                        break;

                    case State.Alarm:
                        ItemColor = AlarmColor;
                        ValueColor = ValueAlarmColor;
                        break;

                    case State.NoAccessAlarm:
                        ItemColor = AlarmColor;
                        ValueColor = ValueAlarmColor;
                        break;

                    case State.Danger:
                        ItemColor = DangerColor;
                        ValueColor = ValueDangerColor;
                        break;

                    case State.NoAccessDanger:
                        ItemColor = DangerColor;
                        ValueColor = ValueDangerColor;
                        break;

                    case State.Failure:
                        ItemColor = FailureColor;
                        ValueColor = ValueFailureColor;
                        break;

                    case State.Invalid:
                        ItemColor = InvalidColor;
                        ValueColor = ValueInvalidColor;
                        break;

                    default:
                        ItemColor = Colors.Gray;
                        ValueColor = Colors.White;
                        break;
                }
            }
        }

        string _inputValueString = string.Empty;

        public ValueInputViewModel(ValueInputItem model) : base(model)
        {
            _model = model ?? throw new ArgumentNullException("ValueInputViewModel argument model is null.");
            // Built from the message settings stored on the item, under a fixed title.
            SetValueMessage = new MessageViewInfoViewModel("Ввод значения", _model.SetValueMessage);
            // Write registration happens only in the viewer with a main binding set. Without it,
            // SetInputValue skips the write on its own binding check.
            if (UsedInViewer && MainBinding.IsSet)
            {
                ServiceContext.DataAccessProvider.AddWriteBinding(MainBinding.CurrentBinding);
            }

        }

        public override void ResetState()
        {
            base.ResetState();
            Value = 0;
        }

        public override BaseFormItemViewModel Copy()
        {
            return new ValueInputViewModel(_model.Copy() as ValueInputItem);
        }

        public override ModelFormItem NewItem(string formFileName, string itemName)
        {
            return ModelFormItem.New<ValueInputItem>(System.IO.Path.GetDirectoryName(formFileName), itemName);
        }

        public override string ToString()
        {
            return _model.ItemName;
        }

        double? ToDouble(string input)
        {
            try
            {
                double value = Convert.ToDouble(input, CommonSettings.NumberDecimalSeparatorFormatInfo);
                if(string.IsNullOrEmpty(Format))
                {
                    if (value > MainBinding.Scale.Maximum) return MainBinding.Scale.Maximum;
                    if (value < MainBinding.Scale.Minimum) return MainBinding.Scale.Minimum;
                    return value;
                        
                }

                if (value > MainBinding.Scale.Maximum) return MainBinding.Scale.Maximum;
                if (value < MainBinding.Scale.Minimum) return MainBinding.Scale.Minimum;
                return value;
            }
            catch
            {

            }
            return null;
        }

        /// <summary>
        /// Writes only a parsed value and only when the main binding is set. Value itself is not
        /// changed here; the shown value changes through MainBindingReadedHandler or the Value
        /// setter.
        /// </summary>
        public void SetInputValue(string input)
        {
            double? res = ToDouble(input);
            if(res.HasValue && MainBinding.IsSet)
            {
                ServiceContext.DataAccessProvider.Write(MainBinding.CurrentBinding, res.Value);
            }
        }

        /// <summary>
        /// Does nothing outside the viewer. Otherwise it builds a low-priority WriteSet alarm item
        /// with the current user, the item's location and the value in engineering-unit form.
        /// SetValueMessage fills in the message text from the binding, and the item is then added
        /// to the alarm storage.
        /// </summary>
        private void AddMessage(IComparable value, long tripTicks, TagBindingViewModel binding)
        {
            if (!UsedInViewer) return;
            var message = new AlarmItem
            {
                ItemFullName = ItemFullName,
                Priority = AlarmPriority.Low,
                State = AlarmState.Normal,
                Status = AlarmStatus.Active,
                Shelve = AlarmShelve.Unshelved,
                Location = Parent.GetLocation(),
                Source = binding.Source,
                Condition = AlarmCondition.WriteSet,
                TripTicks = tripTicks,
                Username = CommonSettings.Username,
                Name = Name,
                Description = Description,
                ActionValue = binding.ToEUFormattedString(value)
            };
            SetValueMessage.MessageConfigure(message, this, binding);
            AlarmStorageContext.Storage.Add(message);
        }

        /// <summary>
        /// Only the exact template "{Value}" resolves, to the main binding. Every other template
        /// returns null.
        /// </summary>
        public TagBindingViewModel GetBindingByTemplate(string template)
        {
            if (template == "{Value}") return MainBinding;
            return null;
        }

        /// <summary>
        /// ItemState is set before Value, so both the colors and the ValueString notification
        /// reflect the new state. Unlike the value border label, no alarm item is generated here.
        /// </summary>
        protected override void MainBindingReadedHandler(object sender, ValueReadedEventArgs args)
        {
            double value = args.ToDouble();
            ItemState = Processing(value);
            Value = value;
        }
    }
}
