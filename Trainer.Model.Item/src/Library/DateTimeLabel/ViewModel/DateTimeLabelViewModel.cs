/*
 * Exposes a DateTimeLabelItem for data binding. Most properties read and write straight through to
 * the model and raise PropertyChanged, and on the way they turn the stored strings into
 * FontFamily, FontWeight and FontStyle. CurrentTime is the only value held here, and
 * IsLocalSystemTime picks where it comes from. When the flag is true it takes the signal time of
 * the shared one-second timer. When it is false it takes the parsed value of the main binding. The
 * timer handler is attached only when UsedInViewer is true, and ResetState sets CurrentTime back
 * to DateTime.MinValue.
 */
using Shared.FontOptions;
using Shared.MvvmHelpers;
using System;
using System.IO;
using System.Timers;
using System.Windows;
using System.Windows.Media;

using Trainer.CustomEventArgs;
using Trainer.Model.Item.ViewModel;
using Trainer.Model.ViewModel;

namespace Trainer.Model.Item.Library.DateTimeLabel.ViewModel
{
    /// <summary>Модель представления элемента.</summary>
    public sealed class DateTimeLabelViewModel : FormItemViewModel
    {
        #region Поля

        /// <summary>Модель данных.</summary>
        private readonly DateTimeLabelItem _model;

        /// <summary>Текущее системное время.</summary>
        private DateTime _currentTime = DateTime.MinValue;

        #endregion

        #region Свойства

        #region Собственные свойства

        /// <summary>Время.</summary>
        public DateTime CurrentTime
        {
            get => _currentTime;
            set
            {
                _currentTime = value;

                // Notification is raised on every assignment without comparing against the old
                // value, so each timer tick refreshes the bound text.
                OnPropertyChanged();
            }
        }

        #endregion

        #region Недоступные свойства

        #region Цвета

        /// <summary>Цвет текста.</summary>
        public string ForegroundColor
        {
            get => _model.ForegroundColor;
            set
            {
                // Writes go directly into the model item, so edits made through the view model are
                // what gets saved and copied.
                _model.ForegroundColor = value;

                OnPropertyChanged();
            }
        }
        /// <summary>Цвет фона.</summary>
        public string BackgroundColor
        {
            get => _model.BackgroundColor;
            set
            {
                _model.BackgroundColor = value;

                OnPropertyChanged();
            }
        }

        #endregion

        /// <summary>Формат вывода даты и времени.</summary>
        public string DateTimeFormat
        {
            get => _model.DateTimeFormat;
            set
            {
                _model.DateTimeFormat = value;

                OnPropertyChanged();
            }
        }

        /// <summary>Время локальной системы</summary>
        public bool IsLocalSystemTime
        {
            get => _model.IsLocalSystemTime;
            set
            {
                _model.IsLocalSystemTime = value;

                OnPropertyChanged();
            }
        }

        /// <summary>Выравнивание текста.</summary>
        public TextAlignment TextLabelAlignment
        {
            get => _model.TextLabelAlignment;
            set
            {
                _model.TextLabelAlignment = value;

                OnPropertyChanged();
            }
        }

        #region Шрифт

        /// <summary>Название шрифта.</summary>
        public FontFamily FontFamilyName
        {
            // A new FontFamily is constructed from the stored name on every read.
            get => new(_model.FontFamilyName);
            set
            {
                // The family is stored back as its ToString text, matching the string form the
                // model keeps.
                _model.FontFamilyName = value.ToString();

                OnPropertyChanged();
            }
        }

        /// <summary>Размер шрифта.</summary>
        public double FontSize
        {
            get => _model.FontSize;
            set
            {
                _model.FontSize = value;

                OnPropertyChanged();
            }
        }

        /// <summary>Насыщенность текста.</summary>
        public FontWeight TextFontWeight
        {
            // The stored weight string is converted on each read; the setter stores
            // value.ToString(), which FontHelper.GetFontWeight reads back on the next get.
            get => FontHelper.GetFontWeight(_model.TextFontWeight);
            set
            {
                _model.TextFontWeight = value.ToString();

                OnPropertyChanged();
            }
        }

        /// <summary>Скос текста.</summary>
        public FontStyle TextFontStyle
        {
            get => FontHelper.GetFontStyle(_model.TextFontStyle);
            set
            {
                _model.TextFontStyle = value.ToString();

                OnPropertyChanged();
            }
        }

        #endregion

        #endregion

        #endregion

        #region Конструкторы

        public DateTimeLabelViewModel(DateTimeLabelItem model) : base(model)
        {
            // The model must be non-null, because every pass-through property dereferences it.
            _model = model ?? throw new ArgumentNullException($"{nameof(DateTimeLabelViewModel)} argument {nameof(model)} is null.");

            // A weak subscription to the shared timer, so the timer does not keep this view model
            // alive; outside the viewer no tick handler is attached.
            if (UsedInViewer)
            {
                WeakEventManager<Timer, ElapsedEventArgs>.AddHandler(OneSecondPulseTimer, nameof(OneSecondPulseTimer.Elapsed), OneSecondPulseTimerHandler);
            }
        }

        #endregion

        #region Методы и функции

        public override void ResetState()
        {
            base.ResetState();

            // Runs after the base reset and returns CurrentTime to the same DateTime.MinValue the
            // field starts with.
            CurrentTime = DateTime.MinValue;
        }

        public override BaseFormItemViewModel Copy()
        {
            // The model is cloned first, so the new view model edits its own item rather than
            // sharing this one.
            return new DateTimeLabelViewModel(_model.Copy() as DateTimeLabelItem);
        }

        public override ModelFormItem NewItem(string formFileName, string itemName)
        {
            // The new item is placed in the folder of the form file: "Forms/Main.xml" gives
            // "Forms".
            return ModelFormItem.New<DateTimeLabelItem>(Path.GetDirectoryName(formFileName), itemName);
        }

        public override string ToString()
        {
            return _model.ItemName;
        }

        protected override void MainBindingReadedHandler(object sender, ValueReadedEventArgs args)
        {
            // Binding values are ignored while local system time is selected, and a value that
            // DateTime.TryParse cannot read leaves CurrentTime unchanged.
            if (!IsLocalSystemTime && DateTime.TryParse(args.Value.ToString(), out DateTime time))
            {
                CurrentTime = time;
            }
        }

        private void OneSecondPulseTimerHandler(object sender, ElapsedEventArgs e)
        {
            if (IsLocalSystemTime)
            {
                // Takes the timer's SignalTime instead of reading the clock again; ticks are
                // ignored while the binding is the time source.
                CurrentTime = e.SignalTime;
            }
        }

        #endregion
    }
}
