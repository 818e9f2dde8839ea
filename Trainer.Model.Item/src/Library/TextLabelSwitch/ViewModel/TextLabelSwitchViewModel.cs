/*
 * Binds a TextLabelSwitchItem to WPF. The On and Off texts, background colours, font and alignment
 * properties write through to the item and raise change notifications. What is actually shown
 * (ItemColor, ItemText and ItemBackgroundColor) is not stored on the item. It is worked out again
 * each time CurrentSwitchState is assigned, by picking the On or the Off set of values. In the
 * editor the constructor forces the On state so the preview shows the on-state values; in the
 * viewer it calls Init instead.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.IO;
using Trainer.Model.Item.ViewModel;
using Shared.FontOptions;
using Trainer.Model.ViewModel;

namespace Trainer.Model.Item.Library.TextLabelSwitch.ViewModel
{
    /// <summary>
    /// Текстовый элемент - ViewModel управляемый переключателем
    /// </summary>
    public sealed class TextLabelSwitchViewModel : FormSwitchItemViewModel
    {
        private readonly TextLabelSwitchItem _textLabelSwitchItem;
        /// <summary>
        /// Display-only text; it starts empty, the same value the fallback branch of
        /// CurrentSwitchState assigns.
        /// </summary>
        private string _itemText = string.Empty;
        /// <summary>
        /// Display-only background; it starts black, matching the fallback branch.
        /// </summary>
        private Color _itemBackgroundColor = Colors.Black;

        #region Bindable properties

        /// <summary>
        /// Текст, который будет висеть на элементе
        /// в состоянии включен
        /// </summary>
        public string OnText 
        {
            get => _textLabelSwitchItem.OnText;
            set
            {
                _textLabelSwitchItem.OnText = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Текст, который будет висеть на элементе
        /// в состоянии выключен
        /// </summary>
        public string OffText 
        {
            get => _textLabelSwitchItem.OffText;
            set
            {
                _textLabelSwitchItem.OffText = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Цвет фона в состоянии прибор включен
        /// </summary>
        public Color OnBackgroundColor 
        {
            get => _textLabelSwitchItem.OnBackgroundColor;
            set
            {
                _textLabelSwitchItem.OnBackgroundColor = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Цвет фона в состоянии прибор выключен
        /// </summary>
        public Color OffBackgroundColor 
        {
            get => _textLabelSwitchItem.OffBackgroundColor;
            set
            {
                _textLabelSwitchItem.OffBackgroundColor = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Наименование шрифта
        /// </summary>
        public FontFamily FontFamilyName 
        {
            // A new FontFamily is created from the stored name on each read; the setter keeps only
            // its string form.
            get => new FontFamily(_textLabelSwitchItem.FontFamilyName);
            set
            {
                _textLabelSwitchItem.FontFamilyName = value.ToString();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Размер шрифта
        /// </summary>
        public double FontSize 
        {
            get => _textLabelSwitchItem.FontSize;
            set
            {
                _textLabelSwitchItem.FontSize = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Плотность текста
        /// </summary>
        public FontWeight TextFontWeight 
        {
            // Weight and style are parsed from their stored strings by FontHelper and saved back
            // with ToString.
            get => FontHelper.GetFontWeight(_textLabelSwitchItem.TextFontWeight);
            set
            {
                _textLabelSwitchItem.TextFontWeight = value.ToString();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Стиль шрифта
        /// </summary>
        public FontStyle TextFontStyle 
        {
            get => FontHelper.GetFontStyle(_textLabelSwitchItem.TextFontStyle);
            set
            {
                _textLabelSwitchItem.TextFontStyle = value.ToString();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Текущее состояние переключателя
        /// </summary>
        public override SwitchState CurrentSwitchState 
        {
            get => _itemSwitchState;
            set
            {
                // _itemSwitchState is a field of the base type. The branch below runs on every
                // assignment, even when the state is unchanged, so assigning the same state again
                // refreshes the shown values.
                SetValue(ref _itemSwitchState, value);
                switch (_itemSwitchState)
                {
                    // Off copies item colour, text and background from the Off settings. For
                    // example, with OffText "Off" and a black OffBackgroundColor, ItemText becomes
                    // "Off" on black.
                    case SwitchState.Off:
                        ItemColor = OffColor;
                        ItemText = OffText;
                        ItemBackgroundColor = OffBackgroundColor;
                        break;
                    case SwitchState.On:
                        ItemColor = OnColor;
                        ItemText = OnText;
                        ItemBackgroundColor = OnBackgroundColor;
                        break;
                    // Any state other than On or Off shows no text on black, with the default item
                    // colour.
                    default:
                        ItemColor = DefaultColors.DefaultColor;
                        ItemText = string.Empty;
                        ItemBackgroundColor = Colors.Black;
                        break;
                }
            }
        }

        /// <summary>
        /// Текст, который будет висеть на элементе
        /// </summary>
        public string ItemText 
        {
            // Holds a copy taken when the state was set. Changing OnText or OffText later does not
            // show here until CurrentSwitchState is assigned again.
            get => _itemText;
            set => SetValue(ref _itemText, value);
        }

        /// <summary>
        /// Цвет фона
        /// </summary>
        public Color ItemBackgroundColor 
        {
            get => _itemBackgroundColor;
            set
            {
                _itemBackgroundColor = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Выравнивание текста
        /// </summary>
        public TextAlignment TextLabelAlignment 
        {
            get => _textLabelSwitchItem.TextLabelAlignment;
            set
            {
                _textLabelSwitchItem.TextLabelAlignment = value;
                OnPropertyChanged();
            }
        }

        #endregion

        public TextLabelSwitchViewModel(TextLabelSwitchItem textLabelSwitchItem)
            : base(textLabelSwitchItem)
        {
            // Assigned before the state is set below, because the CurrentSwitchState setter reads
            // OnText and the other settings from this item.
            _textLabelSwitchItem = textLabelSwitchItem ??
                                   throw new ArgumentNullException(nameof(TextLabelSwitchViewModel) +
                                                                   " argument textLabelSwitchItem is null.");

            // Viewer and editor modes are checked separately; if neither flag is set, the shown
            // values keep their field defaults.
            if (UsedInViewer)
                Init();

            // Forces the On state so the editor displays OnText, OnColor and OnBackgroundColor.
            if (UsedInEditor)
                CurrentSwitchState = SwitchState.On;
        }

        #region public members

        public override BaseFormItemViewModel Copy()
        {
            // The model is copied first and a fresh view model wraps it, so the display state
            // starts again from the constructor.
            return new TextLabelSwitchViewModel((_textLabelSwitchItem.Copy()) as TextLabelSwitchItem);
        }

        public override ModelFormItem NewItem(string formFileName, string itemName)
        {
            // Only the directory of the form file is passed on as the location for the new item.
            return ModelFormItem.New<TextLabelSwitchItem>(Path.GetDirectoryName(formFileName), itemName);
        }

        public override string ToString()
        {
            return _textLabelSwitchItem.ItemName;
        }

        #endregion
    }
}
