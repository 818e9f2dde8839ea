/*
 * View model for the alarm form item that exposes the model's settings to WPF bindings and
 * reflects the state of alarms raised elsewhere. Each editable property writes straight through to
 * the AlarmFormItem and raises a change notification. In the viewer,
 * EvaluatedAlarmSignsEventHandler copies attention, alarm presence and the most important active
 * alarm from the event args, and setting that alarm picks ItemColor from its priority. On each
 * timer pulse, EachPulseAction toggles HideAlarm while attention is set, and the ItemColor getter
 * returns Transparent while HideAlarm is true, which makes the item blink.
 */
using System;
using System.Timers;
using System.Windows;
using System.Windows.Media;
using Shared.FontOptions;
using Trainer.Alarm.Storage;
using Trainer.CustomAttributes;
using Trainer.Model.Item.Interfaces;
using Trainer.Model.Item.ViewModel;

namespace Trainer.Model.Item.Library.AlarmForm.ViewModel
{
    public sealed class AlarmFormViewModel : FormItemViewModel, IEvaluatedAlarmSignsViewModel
    {
        private readonly AlarmFormItem _alarmFormItem;
        /// <summary>
        /// Backing field for MostImportantActiveAlarm. A null value means there is no active alarm
        /// and gives gray.
        /// </summary>
        private AlarmItem _mostImportantActiveAlarm;

        public string Text
        {
            get => _alarmFormItem.Text;
            set
            {
                _alarmFormItem.Text = value;
                OnPropertyChanged();
            }
        }

        public Color TextColor
        {
            get => _alarmFormItem.TextColor;
            set
            {
                _alarmFormItem.TextColor = value;
                OnPropertyChanged();
            }
        }

        public FontFamily FontFamilyName
        {
            // A new FontFamily is built from the stored name on every read, and the setter stores
            // its string form.
            get => new FontFamily(_alarmFormItem.FontFamilyName);
            set
            {
                _alarmFormItem.FontFamilyName = value.ToString();
                OnPropertyChanged();
            }
        }

        public double FontSize
        {
            get => _alarmFormItem.FontSize;
            set
            {
                _alarmFormItem.FontSize = value;
                OnPropertyChanged();
            }
        }

        public FontWeight TextFontWeight
        {
            // The weight is stored as text and converted back through FontHelper each time it is
            // read.
            get => FontHelper.GetFontWeight(_alarmFormItem.TextFontWeight);
            set
            {
                _alarmFormItem.TextFontWeight = value.ToString();
                OnPropertyChanged();
            }
        }

        public FontStyle TextFontStyle
        {
            get => FontHelper.GetFontStyle(_alarmFormItem.TextFontStyle);
            set
            {
                _alarmFormItem.TextFontStyle = value.ToString();
                OnPropertyChanged();
            }
        }

        public string FormName
        {
            get => _alarmFormItem.FormName;
            set
            {
                _alarmFormItem.FormName = value;
                OnPropertyChanged();
            }
        }

        public double RectangleWidth
        {
            get => _alarmFormItem.RectangleSize.Width;
            set
            {
                // This works only because RectangleSize is a field, so the struct is changed in
                // place. System.Windows.Size rejects a negative width.
                _alarmFormItem.RectangleSize.Width = value;
                OnPropertyChanged();
            }
        }

        public double RectangleHeight
        {
            get => _alarmFormItem.RectangleSize.Height;
            set
            {
                _alarmFormItem.RectangleSize.Height = value;
                OnPropertyChanged();
            }
        }

        public override AlarmItem MostImportantActiveAlarm
        {
            get => _mostImportantActiveAlarm;
            protected set
            {
                _mostImportantActiveAlarm = value;
                // Priority maps to colour as follows: High is red, Medium is yellow, Priority3 is
                // magenta, Priority4 is sky blue, and any other priority is gray. A null alarm
                // also gives gray.
                if (_mostImportantActiveAlarm != null)
                {
                    switch (_mostImportantActiveAlarm.Priority)
                    {
                        case AlarmPriority.High:
                            ItemColor = Colors.Red;
                            break;
                        case AlarmPriority.Medium:
                            ItemColor = Colors.Yellow;
                            break;
                        case AlarmPriority.Priority3:
                            ItemColor = Colors.Magenta;
                            break;
                        case AlarmPriority.Priority4:
                            ItemColor = Colors.SkyBlue;
                            break;
                        default:
                            ItemColor = Colors.Gray;
                            break;
                    }
                }
                else
                {
                    ItemColor = Colors.Gray;
                }
            }
        }

        public override Color ItemColor
        {
            get
            {
                // While HideAlarm is true the getter reports Transparent whatever the stored
                // colour is, so the stored value reappears once HideAlarm clears.
                return HideAlarm ? Colors.Transparent : _itemColor;
            }
            set => SetValue(ref _itemColor, value);
        }

        public AlarmFormViewModel(AlarmFormItem alarmFormItem)
            : base(alarmFormItem)
        {
            _alarmFormItem = alarmFormItem ?? throw new ArgumentNullException("AlarmFormViewModel argument alarmFormItem is null.");
        }

        public override BaseFormItemViewModel Copy()
        {
            // The clone wraps its own model copy, so edits made through it do not reach this
            // item's model.
            var alarmFormItemClone = _alarmFormItem.Copy() as AlarmFormItem;
            return new AlarmFormViewModel(alarmFormItemClone);
        }

        public override ModelFormItem NewItem(string formFileName, string itemName)
        {
            // Only the directory part of formFileName is passed to New.
            return New<AlarmFormItem>(System.IO.Path.GetDirectoryName(formFileName), itemName);
        }

        public override string ToString()
        {
            return _alarmFormItem.ItemName;
        }

        public void EvaluatedAlarmSignsEventHandler(object sender, AlarmItemSignsEventArgs args)
        {
            // Outside the viewer the event is ignored, so editor instances keep their stored
            // colour and flags.
            if (UsedInViewer)
            {
                AttentionValue = args.AttentionValue;
                HasAlarm = args.HasAlarm;
                // This is assigned last, and its setter recalculates ItemColor from the alarm
                // priority.
                MostImportantActiveAlarm = args.MostImportantActiveAlarm;
            }
        }

        public override void EachPulseAction(ElapsedEventArgs e)
        {
            base.EachPulseAction(e);

            // For example, with AttentionValue true, HideAlarm is the inverse of Blink on each
            // pulse, so ItemColor alternates between the priority colour and Transparent. Without
            // attention the item stays solid.
            if (AttentionValue)
            {
                if (Blink)
                {
                    HideAlarm = false;
                }
                else
                {
                    HideAlarm = true;
                }
            }
            else
            {
                HideAlarm = false;
            }
        }
    }
}
