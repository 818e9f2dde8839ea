/*
 * Wraps an ElectroValve02Item so that bindings can edit its text colors and variant and can show
 * the valve's current state. Each setter writes straight into the item and then raises a change
 * notification, so the item is the only store for these values. The class keeps two pieces of
 * derived state: the selected variant entry, which writes its number back into Variant, and
 * CurrentStateTextColor. SwitchValveState and the mode setter recompute CurrentStateTextColor
 * along with the fill colors. In detach mode the detach colors win, and state changes only update
 * CurrentState. Leaving detach mode rebuilds the colors through InitState and InitCommand.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.IO;
using System.Linq;

using Trainer.Model.ViewModel;
using Trainer.Model.Item.ViewModel;
using Trainer.Model.Item.Valves.ViewModel;
using Trainer.Model.Valves;
using Trainer.Model.Item.Library.ElectroValve02;
using Trainer.Faceplates.Base.ViewModel;

namespace Trainer.Model.Item.Library.ElectroValve02.ViewModel
{
    /// <summary>
    /// Модель представления элемента мнемосхемы ElectroValve02Item.
    /// </summary>
    public sealed class ElectroValve02ViewModel : ValveCmdStateItemViewModel
    {
        /// <summary>
        /// Typed reference to the same item passed to the base, kept so that this class can reach
        /// the text colors and Variant.
        /// </summary>
        readonly ElectroValve02Item _model;

        /// <summary>
        /// Цвет текста для состояния Закрыт.
        /// </summary>
        public Color ClosedTextColor
        {
            get { return _model.ClosedTextColor; }
            set
            {
                // Changing a text color does not repaint CurrentStateTextColor. The new color
                // shows only on the next SwitchValveState, ResetState or mode change.
                _model.ClosedTextColor = value;
                OnPropertyChanged("ClosedTextColor");
            }
        }

        /// <summary>
        /// Цвет текста для состояния Промежуточное.
        /// </summary>
        public Color IntermediateTextColor
        {
            get { return _model.IntermediateTextColor; }
            set
            {
                _model.IntermediateTextColor = value;
                OnPropertyChanged("IntermediateTextColor");
            }
        }

        /// <summary>
        /// Цвет текста для состояния Открыт.
        /// </summary>
        public Color OpenedTextColor
        {
            get { return _model.OpenedTextColor; }
            set
            {
                _model.OpenedTextColor = value;
                OnPropertyChanged("OpenedTextColor");
            }
        }

        /// <summary>
        /// Цвет текста для состояния Отключен.
        /// </summary>
        public Color DetachedTextColor
        {
            get { return _model.DetachedTextColor; }
            set
            {
                _model.DetachedTextColor = value;
                OnPropertyChanged("DetachedTextColor");
            }
        }

        /// <summary>
        /// Вариант отображения.
        /// </summary>
        public int Variant
        {
            get { return _model.Variant; }
            set
            {
                _model.Variant = value;
                OnPropertyChanged("Variant");
            }
        }

        /// <summary>
        /// Список вариантов отображения для ComboBox.
        /// </summary>
        public List<ElectroValve02VariantViewModel> Variants { get; private set; }

        /// <summary>
        /// Выбранный вариант отображения.
        /// </summary>
        ElectroValve02VariantViewModel _selectedVariant;
        /// <summary>
        /// Raises its own notification first and then copies the entry's number into Variant, which
        /// also notifies. A null value, for example when no entry matched at construction, leaves
        /// Variant unchanged.
        /// </summary>
        public ElectroValve02VariantViewModel SelectedVariant
        {
            get { return _selectedVariant; }
            set
            {
                _selectedVariant = value;
                OnPropertyChanged("SelectedVariant");

                if (_selectedVariant != null)
                {
                    Variant = _selectedVariant.Variant;
                }
            }
        }

        /// <summary>
        /// Выбранный для отображения режим работы (включенный).
        /// </summary>
        public override TextDiscreteStateViewModel SelectedRMode
        {
            get { return _selectedRMode; }
            set
            {
                // The equality check keeps a re-selection of the same mode from resetting colors
                // that were already applied.
                if (value != _selectedRMode)
                {
                    SetValue(ref _selectedRMode, value, "SelectedRMode");

                    // These three flags are re-announced so that bindings re-read them after the
                    // mode has changed; the detach check just below reads the new mode.
                    OnPropertyChanged("IsRemoteModeSelected");
                    OnPropertyChanged("IsLocalModeSelected");
                    OnPropertyChanged("IsDetachModeSelected");

                    if (IsDetachModeSelected)
                    {
                        // In detach mode the state fill and the command color both use
                        // DetachCommandColor, and the text switches to DetachedTextColor.
                        CurrentStateColor = DetachCommandColor;
                        CurrentStateTextColor = DetachedTextColor;
                        CurrentCommandColor = DetachCommandColor;
                    }
                    else
                    {
                        // Any mode other than detach rebuilds the state and command colors from
                        // the current valve state.
                        InitState();
                        InitCommand();
                    }
                }
            }
        }

        /// <summary>
        /// Цвет текста для текущего состояния элемента мнемосхемы.
        /// </summary>
        Color _currentStateTextColor = Colors.Black;
        /// <summary>
        /// Stays black until the editor default, a reset or a state switch assigns it; its setter
        /// is private, so only this class changes it.
        /// </summary>
        public Color CurrentStateTextColor
        {
            get { return _currentStateTextColor; }
            private set
            {
                _currentStateTextColor = value;
                OnPropertyChanged("CurrentStateTextColor");
            }
        }

        /// <summary>
        /// .ctor ElectroValve02ViewModel.
        /// </summary>
        public ElectroValve02ViewModel(ElectroValve02Item model)
            : base(model)
        {
            // This line must run before the variant lookup below, because the Variant getter reads
            // _model.
            _model = model ?? throw new ArgumentNullException("ElectroValve02ViewModel argument model is null.");

            Variants = ElectroValve02VariantViewModel.GetVariants();

            // Picks the first entry whose number equals the item's Variant, or null if none does.
            // For example, a default item with Variant 1 gets the entry numbered 1, and assigning
            // it writes 1 back into the item.
            SelectedVariant = Variants.FirstOrDefault(variant => variant.Variant == Variant);

            if (BaseViewModel.UsedInEditor)
            {
                // In the editor the text starts with the closed text color, matching the default
                // that ResetState restores.
                CurrentStateTextColor = ClosedTextColor;
            }

            // Runs only after _model and the variant list are set up.
            InitState();
            InitCommand();
        }

        /// <summary>
        /// Сброс текущего состояния элемента мнемосхемы на состояние по умолчанию.
        /// </summary>
        public override void ResetState()
        {
            // The base reset runs first. The text color is set afterwards so that it pairs with
            // the closed state.
            base.ResetState();

            CurrentStateTextColor = ClosedTextColor;
        }

        /// <summary>
        /// Применить состояние задвижки.
        /// </summary>
        protected override void SwitchValveState(ValveStates processingState)
        {
            // The state is stored and announced even in detach mode, so leaving detach can rebuild
            // the colors from it.
            SetValue(ref _currentState, processingState, "CurrentState");

            if (!IsDetachModeSelected)
            {
                // Each state sets the fill and the text together. With the item defaults, Opened
                // gives a lime fill with black text and Closed gives a black fill with yellow
                // text. Intermediate and any other value share the intermediate pair.
                switch (processingState)
                {
                    case ValveStates.Closed:
                        CurrentStateColor = ClosedColor;
                        CurrentStateTextColor = ClosedTextColor;
                        break;

                    case ValveStates.Opened:
                        CurrentStateColor = OpenedColor;
                        CurrentStateTextColor = OpenedTextColor;
                        break;

                    case ValveStates.Intermediate:
                    default:
                        CurrentStateColor = IntermediateColor;
                        CurrentStateTextColor = IntermediateTextColor;
                        break;
                }
            }
        }

        /// <summary>
        /// Копирование модели представления элемента мнемосхемы.
        /// </summary>
        public override BaseFormItemViewModel Copy()
        {
            // Builds an independent view model over a copy of the item, so edits to the copy do
            // not reach this item.
            return new ElectroValve02ViewModel(_model.Copy() as ElectroValve02Item);
        }

        /// <summary>
        /// Создать новый элемент.
        /// </summary>
        public override ModelFormItem NewItem(string formFileName, string itemName)
        {
            // Only the directory of the form file is passed on, together with the requested item
            // name.
            return ModelFormItem.New<ElectroValve02Item>(Path.GetDirectoryName(formFileName), itemName);
        }

        /// <summary>
        /// Строковое описание элемента.
        /// </summary>
        public override string ToString()
        {
            // Returns the fixed class name rather than the item's editable Name.
            return _model.ItemName;
        }
    }
}
