/*
 * Binds a TextLabelDiscreteItem to the form UI and turns five discrete inputs into one displayed
 * label. The per-state text, background and font properties write straight through to the model
 * and raise PropertyChanged. ItemText and ItemBackgroundColor are display state kept only in this
 * view model. Each ItemValueN setter stores its input and then picks one state: first its own,
 * then the others in ascending order. The first state whose input equals its Discrete value and
 * whose priority CanSetItemState accepts copies its colour, background and text into the display
 * properties.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using DataAccess.Interfaces;
using DataAccess.Service;
using Shared.FontOptions;
using Shared.Reflection.Extentions;
using Trainer.CustomAttributes;
using Trainer.Model.Item.ViewModel;

namespace Trainer.Model.Item.Library.TextLabelDiscrete.ViewModel
{
    public sealed class TextLabelDiscreteViewModel : FormDiscreteStateItemViewModel
    {
        /// <summary>
        /// Display text shown until an ItemValue setter first selects a state.
        /// </summary>
        private string _itemText = "DefaultText";
        /// <summary>
        /// Display background, black until a state is selected. It lives only in this field and is
        /// not written to the model.
        /// </summary>
        private Color _itemBackgroundColor = Colors.Black;
        /// <summary>
        /// Model that every per-state property below reads from and writes to.
        /// </summary>
        private readonly TextLabelDiscreteItem _textLabelDiscreteItem;

        #region LeftSide
        
        /// <summary>
        /// Changing Text1 updates only the model. ItemText keeps its old value until an ItemValue
        /// setter runs again and selects state 1.
        /// </summary>
        public string Text1
        {
            get => _textLabelDiscreteItem.Text1;
            set
            {
                _textLabelDiscreteItem.Text1 = value;
                OnPropertyChanged();
            }
        }

        public string Text2
        {
            get => _textLabelDiscreteItem.Text2;
            set
            {
                _textLabelDiscreteItem.Text2 = value;
                OnPropertyChanged();
            }
        }

        public string Text3
        {
            get => _textLabelDiscreteItem.Text3;
            set
            {
                _textLabelDiscreteItem.Text3 = value;
                OnPropertyChanged();
            }
        }

        public string Text4
        {
            get => _textLabelDiscreteItem.Text4;
            set
            {
                _textLabelDiscreteItem.Text4 = value;
                OnPropertyChanged();
            }
        }

        public string Text5
        {
            get => _textLabelDiscreteItem.Text5;
            set
            {
                _textLabelDiscreteItem.Text5 = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Background used when state 1 is selected. As with the texts, a change reaches
        /// ItemBackgroundColor only at the next state evaluation.
        /// </summary>
        public Color BackgroundColor1
        {
            get => _textLabelDiscreteItem.BackgroundColor1;
            set
            {
                _textLabelDiscreteItem.BackgroundColor1 = value;
                OnPropertyChanged();
            }
        }

        public Color BackgroundColor2
        {
            get => _textLabelDiscreteItem.BackgroundColor2;
            set
            {
                _textLabelDiscreteItem.BackgroundColor2 = value;
                OnPropertyChanged();
            }
        }

        public Color BackgroundColor3
        {
            get => _textLabelDiscreteItem.BackgroundColor3;
            set
            {
                _textLabelDiscreteItem.BackgroundColor3 = value;
                OnPropertyChanged();
            }
        }

        public Color BackgroundColor4
        {
            get => _textLabelDiscreteItem.BackgroundColor4;
            set
            {
                _textLabelDiscreteItem.BackgroundColor4 = value;
                OnPropertyChanged();
            }
        }

        public Color BackgroundColor5
        {
            get => _textLabelDiscreteItem.BackgroundColor5;
            set
            {
                _textLabelDiscreteItem.BackgroundColor5 = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The model keeps only the family name as a string. The getter builds a new FontFamily on
        /// every read, and the setter stores value.ToString(), so passing null throws.
        /// </summary>
        public FontFamily FontFamilyName
        {
            get => new FontFamily(_textLabelDiscreteItem.FontFamilyName);
            set
            {
                _textLabelDiscreteItem.FontFamilyName = value.ToString();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// No range check is made, so zero or negative sizes reach the model as given.
        /// </summary>
        public double FontSize
        {
            get => _textLabelDiscreteItem.FontSize;
            set
            {
                _textLabelDiscreteItem.FontSize = value;
                OnPropertyChanged();
            }
        }

        public FontWeight TextFontWeight
        {
            // The weight is held as its string name and parsed back through
            // FontHelper.GetFontWeight; for example, FontWeights.Bold is stored as "Bold".
            get => FontHelper.GetFontWeight(_textLabelDiscreteItem.TextFontWeight);
            set
            {
                _textLabelDiscreteItem.TextFontWeight = value.ToString();
                OnPropertyChanged();
            }
        }

        public FontStyle TextFontStyle
        {
            // Uses the same string round trip as the weight, through FontHelper.GetFontStyle.
            get => FontHelper.GetFontStyle(_textLabelDiscreteItem.TextFontStyle);
            set
            {
                _textLabelDiscreteItem.TextFontStyle = value.ToString();
                OnPropertyChanged();
            }
        }

        #endregion
        #region Demo
        
        /// <summary>
        /// The new input is stored before the tests so that the comparisons see it. States are
        /// tried in the order 1, 2, 3, 4, 5, and the first whose input equals its Discrete value
        /// and whose priority CanSetItemState allows sets the colour, background and text. Example:
        /// if input 1 equals Discrete1 but its priority is refused, and input 2 equals Discrete2
        /// and is allowed, state 2 is shown. If no state matches, the previous display stays as it
        /// was.
        /// </summary>
        public override int ItemValue1
        {
            get => _itemValue1;
            set
            {
                SetValue(ref _itemValue1, value);
                if (_itemValue1 == Discrete1 && CanSetItemState(Priority1))
                {
                    // ItemColor takes the per-state colour from the base class, while the
                    // background and text come from this class's model-backed properties.
                    ItemColor = Color1;
                    ItemBackgroundColor = BackgroundColor1;
                    ItemText = Text1;
                }
                else if (_itemValue2 == Discrete2 && CanSetItemState(Priority2))
                {
                    ItemColor = Color2;
                    ItemBackgroundColor = BackgroundColor2;
                    ItemText = Text2;
                }
                else if (_itemValue3 == Discrete3 && CanSetItemState(Priority3))
                {
                    ItemColor = Color3;
                    ItemBackgroundColor = BackgroundColor3;
                    ItemText = Text3;
                }
                else if (_itemValue4 == Discrete4 && CanSetItemState(Priority4))
                {
                    ItemColor = Color4;
                    ItemBackgroundColor = BackgroundColor4;
                    ItemText = Text4;
                }
                else if (_itemValue5 == Discrete5 && CanSetItemState(Priority5))
                {
                    ItemColor = Color5;
                    ItemBackgroundColor = BackgroundColor5;
                    ItemText = Text5;
                }
            }
        }

        /// <summary>
        /// Uses the same selection as ItemValue1 but in the order 2, 1, 3, 4, 5. A newly written
        /// input 2 therefore wins over state 1 when both match and both priorities are allowed.
        /// </summary>
        public override int ItemValue2
        {
            get => _itemValue2;
            set
            {
                SetValue(ref _itemValue2, value);
                if (_itemValue2 == Discrete2 && CanSetItemState(Priority2))
                {
                    ItemColor = Color2;
                    ItemBackgroundColor = BackgroundColor2;
                    ItemText = Text2;
                }
                else if (_itemValue1 == Discrete1 && CanSetItemState(Priority1))
                {
                    ItemColor = Color1;
                    ItemBackgroundColor = BackgroundColor1;
                    ItemText = Text1;
                }
                else if (_itemValue3 == Discrete3 && CanSetItemState(Priority3))
                {
                    ItemColor = Color3;
                    ItemBackgroundColor = BackgroundColor3;
                    ItemText = Text3;
                }
                else if (_itemValue4 == Discrete4 && CanSetItemState(Priority4))
                {
                    ItemColor = Color4;
                    ItemBackgroundColor = BackgroundColor4;
                    ItemText = Text4;
                }
                else if (_itemValue5 == Discrete5 && CanSetItemState(Priority5))
                {
                    ItemColor = Color5;
                    ItemBackgroundColor = BackgroundColor5;
                    ItemText = Text5;
                }
            }
        }

        /// <summary>
        /// The order is 3, 1, 2, 4, 5: the changed input first, then the rest ascending. If input 3
        /// no longer equals Discrete3, the lowest-numbered other match takes over, for example
        /// state 1 while input 1 still equals Discrete1.
        /// </summary>
        public override int ItemValue3
        {
            get => _itemValue3;
            set
            {
                SetValue(ref _itemValue3, value);
                if (_itemValue3 == Discrete3 && CanSetItemState(Priority3))
                {
                    ItemColor = Color3;
                    ItemBackgroundColor = BackgroundColor3;
                    ItemText = Text3;
                }
                else if (_itemValue1 == Discrete1 && CanSetItemState(Priority1))
                {
                    ItemColor = Color1;
                    ItemBackgroundColor = BackgroundColor1;
                    ItemText = Text1;
                }
                else if (_itemValue2 == Discrete2 && CanSetItemState(Priority2))
                {
                    ItemColor = Color2;
                    ItemBackgroundColor = BackgroundColor2;
                    ItemText = Text2;
                }
                else if (_itemValue4 == Discrete4 && CanSetItemState(Priority4))
                {
                    ItemColor = Color4;
                    ItemBackgroundColor = BackgroundColor4;
                    ItemText = Text4;
                }
                else if (_itemValue5 == Discrete5 && CanSetItemState(Priority5))
                {
                    ItemColor = Color5;
                    ItemBackgroundColor = BackgroundColor5;
                    ItemText = Text5;
                }
            }
        }

        /// <summary>
        /// The order is 4, 1, 2, 3, 5. All five setters follow one pattern, so a state added or
        /// reordered in only one of them makes the shown state depend on which input changed last.
        /// </summary>
        public override int ItemValue4
        {
            get => _itemValue4;
            set
            {
                SetValue(ref _itemValue4, value);
                if (_itemValue4 == Discrete4 && CanSetItemState(Priority4))
                {
                    ItemColor = Color4;
                    ItemBackgroundColor = BackgroundColor4;
                    ItemText = Text4;
                }
                else if (_itemValue1 == Discrete1 && CanSetItemState(Priority1))
                {
                    ItemColor = Color1;
                    ItemBackgroundColor = BackgroundColor1;
                    ItemText = Text1;
                }
                else if (_itemValue2 == Discrete2 && CanSetItemState(Priority2))
                {
                    ItemColor = Color2;
                    ItemBackgroundColor = BackgroundColor2;
                    ItemText = Text2;
                }
                else if (_itemValue3 == Discrete3 && CanSetItemState(Priority3))
                {
                    ItemColor = Color3;
                    ItemBackgroundColor = BackgroundColor3;
                    ItemText = Text3;
                }
                else if (_itemValue5 == Discrete5 && CanSetItemState(Priority5))
                {
                    ItemColor = Color5;
                    ItemBackgroundColor = BackgroundColor5;
                    ItemText = Text5;
                }
            }
        }

        /// <summary>
        /// The order is 5, 1, 2, 3, 4: state 5 is the last fallback in every other setter but the
        /// first choice here.
        /// </summary>
        public override int ItemValue5
        {
            get => _itemValue5;
            set
            {
                SetValue(ref _itemValue5, value);
                if (_itemValue5 == Discrete5 && CanSetItemState(Priority5))
                {
                    ItemColor = Color5;
                    ItemBackgroundColor = BackgroundColor5;
                    ItemText = Text5;
                }
                else if (_itemValue1 == Discrete1 && CanSetItemState(Priority1))
                {
                    ItemColor = Color1;
                    ItemBackgroundColor = BackgroundColor1;
                    ItemText = Text1;
                }
                else if (_itemValue2 == Discrete2 && CanSetItemState(Priority2))
                {
                    ItemColor = Color2;
                    ItemBackgroundColor = BackgroundColor2;
                    ItemText = Text2;
                }
                else if (_itemValue3 == Discrete3 && CanSetItemState(Priority3))
                {
                    ItemColor = Color3;
                    ItemBackgroundColor = BackgroundColor3;
                    ItemText = Text3;
                }
                else if (_itemValue4 == Discrete4 && CanSetItemState(Priority4))
                {
                    ItemColor = Color4;
                    ItemBackgroundColor = BackgroundColor4;
                    ItemText = Text4;
                }
            }
        }
        #endregion
        /// <summary>
        /// In this class only the ItemValue setters assign it. It goes through SetValue, whereas
        /// ItemBackgroundColor raises PropertyChanged on every assignment.
        /// </summary>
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
                _itemBackgroundColor = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Throws ArgumentNullException for a null item. The viewer and editor checks are
        /// independent, so InitView and InitEdit each run when their own flag is true.
        /// </summary>
        public TextLabelDiscreteViewModel(TextLabelDiscreteItem textLabelDiscreteItem) : base(textLabelDiscreteItem)
        {
            _textLabelDiscreteItem = textLabelDiscreteItem ?? throw new ArgumentNullException("TextLabelDiscreteViewModel argument textLabelDiscreteItem is null.");
            if (UsedInViewer)
                InitView();  
            if (UsedInEditor)
                InitEdit();  
        }

        /// <summary>
        /// Wraps a copy of the model in a new view model. ItemText and ItemBackgroundColor are not
        /// passed on here and start again from their field values.
        /// </summary>
        public override BaseFormItemViewModel Copy()
        {
            return new TextLabelDiscreteViewModel(_textLabelDiscreteItem.Copy() as TextLabelDiscreteItem);
        }

        public override ModelFormItem NewItem(string formFileName, string itemName)
        {
            // Creates the item in the directory that holds the form file.
            return ModelFormItem.New<TextLabelDiscreteItem>(Path.GetDirectoryName(formFileName), itemName);
        }

        public override string ToString()
        {
            return _textLabelDiscreteItem.ItemName;
        }
        
    }
}
