/*
 * Exposes a TextLabelItem to WPF binding. Every bindable property reads and writes the item
 * directly and raises a change notification, so edits in the view go straight into the saved
 * model. Font strings stored on the item become FontFamily, FontWeight and FontStyle on read, and
 * are turned back into strings on write.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.IO;
using Trainer.Model.Item.ViewModel;
using Shared.FontOptions;

namespace Trainer.Model.Item.Library.TextLabel.ViewModel
{
    /// <summary>
    /// Текстовый элемент - ViewModel
    /// </summary>
    public sealed class TextLabelViewModel : FormItemViewModel
    {
        /// <summary>
        /// The model that every property reads and writes; this view model keeps no copy of its own
        /// that would need syncing.
        /// </summary>
        private readonly TextLabelItem _textLabelItem;

        #region Bindable properties

        /// <summary>
        /// Текст элемента
        /// </summary>
        public string Text 
        {
            get => _textLabelItem.Text;
            set
            {
                _textLabelItem.Text = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The base colour property is mapped onto the item's TextColor, so anything bound to
        /// ItemColor colours the text.
        /// </summary>
        public override Color ItemColor 
        {
            get => _textLabelItem.TextColor;
            set
            {
                _textLabelItem.TextColor = value;
                OnPropertyChanged();
            }
        }

        public FontFamily FontFamilyName 
        {
            // A new FontFamily is built from the stored name on every read.
            get => new FontFamily(_textLabelItem.FontFamilyName);
            set
            {
                _textLabelItem.FontFamilyName = value.ToString();
                OnPropertyChanged();
            }
        }

        public double FontSize 
        {
            get => _textLabelItem.FontSize;
            set
            {
                _textLabelItem.FontSize = value;
                OnPropertyChanged();
            }
        }

        public FontWeight TextFontWeight 
        {
            // FontHelper turns the stored string back into a FontWeight; the setter stores the
            // value's string form, for example Normal.
            get => FontHelper.GetFontWeight(_textLabelItem.TextFontWeight);
            set
            {
                _textLabelItem.TextFontWeight = value.ToString();
                OnPropertyChanged();
            }
        }

        public FontStyle TextFontStyle 
        {
            get => FontHelper.GetFontStyle(_textLabelItem.TextFontStyle);
            set
            {
                _textLabelItem.TextFontStyle = value.ToString();
                OnPropertyChanged();
            }
        }

        #endregion

        public TextLabelViewModel(TextLabelItem textLabelItem)
            : base(textLabelItem)
        {
            _textLabelItem = textLabelItem ??
                             throw new ArgumentNullException(nameof(TextLabelViewModel) +
                                                             " argument textLabelItem is null.");
        }

        #region public members

        public override BaseFormItemViewModel Copy()
        {
            // The model is copied first and then wrapped in a new view model, so the original and
            // the copy share no item.
            return new TextLabelViewModel((_textLabelItem.Copy()) as TextLabelItem);
        }

        public override ModelFormItem NewItem(string formFileName, string itemName)
        {
            // Only the directory part of formFileName is passed on, so the new item is created in
            // the folder that holds the form file.
            return ModelFormItem.New<TextLabelItem>(Path.GetDirectoryName(formFileName), itemName);
        }

        public override string ToString()
        {
            return _textLabelItem.ItemName;
        }

        #endregion
    }
}
