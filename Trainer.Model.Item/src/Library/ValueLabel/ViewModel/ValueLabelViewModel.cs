/*
 * Connects a ValueLabelItem to the view. Most properties read and write the item directly and
 * raise change notifications. ItemState picks the background and text colours, and ValueString
 * picks the displayed text from the state. When a reading arrives from the main binding, the
 * handler first sets the state and then the value. The value setter then notifies ValueString, so
 * the text is rebuilt under the new state. Format is kept on the main binding's scale rather than
 * on the item.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Shared.FontOptions;
using Shared.MvvmHelpers;
using Trainer.CustomEventArgs;
using Trainer.Faceplates.Base;
using Trainer.Model.Item.ViewModel;
using Trainer.Model.ViewModel;

namespace Trainer.Model.Item.Library.ValueLabel.ViewModel;

public sealed class ValueLabelViewModel : FormStateItemViewModel
{
    /// <summary>
    /// The wrapped model. The constructor rejects null, so every other member can use it without a
    /// check.
    /// </summary>
    private readonly ValueLabelItem _valueLabelItem;

    public string ValueString
    {
        get
        {
            // In Normal, Alarm, Danger and Unknown states the raw value is shown in Format.
            switch (ItemState)
            {
                case State.Unknown:
                case State.Normal:
                case State.Alarm:
                case State.Alarm1:
                case State.Danger:
                case State.Danger1:
                    return _valueLabelItem.Value.ToString(Format);
                // Invalid shows either FailureText or the value clamped to the range. For example,
                // with Maximum 100, Value 120 and Format "F3", the text is "100.000".
                case State.Invalid:
                    if (!LimitValueInCaseFailure)
                    {
                        return FailureText;
                    }

                    if (Value > Maximum)
                    {
                        return Maximum.ToString(Format);
                    }
                    else if (Value < Minimum)
                    {
                        return Minimum.ToString(Format);
                    }

                    return _valueLabelItem.Value.ToString(Format);
                // In the Failure state only FailureText is shown, whatever LimitValueInCaseFailure
                // is set to.
                case State.Failure:
                    return FailureText;
                default:
                    return _valueLabelItem.Value.ToString(Format);
            }
        }
    }

    public double Value
    {
        get => _valueLabelItem.Value;
        set
        {
            _valueLabelItem.Value = value;
            OnPropertyChanged(nameof(Value));
            // ValueString is derived from Value, so it must be notified as well, or bound text
            // would keep the old number.
            OnPropertyChanged(nameof(ValueString));
        }
    }

    public Color ValueColor
    {
        get => _valueColor;
        set => SetValue(ref _valueColor, value);
    }
    /// <summary>
    /// Not stored on the item. It starts white and is changed only when ItemState is assigned.
    /// </summary>
    private Color _valueColor = Colors.White;

    public Color ValueNormalColor
    {
        get => _valueLabelItem.ValueNormalColor;
        set
        {
            _valueLabelItem.ValueNormalColor = value;
            OnPropertyChanged(nameof(ValueNormalColor));
        }
    }

    public Color ValueAlarmColor
    {
        get => _valueLabelItem.ValueAlarmColor;
        set
        {
            _valueLabelItem.ValueAlarmColor = value;
            OnPropertyChanged(nameof(ValueAlarmColor));
        }
    }

    public Color ValueDangerColor
    {
        get => _valueLabelItem.ValueDangerColor;
        set
        {
            _valueLabelItem.ValueDangerColor = value;
            OnPropertyChanged(nameof(ValueDangerColor));
        }
    }

    public Color ValueFailureColor
    {
        get => _valueLabelItem.ValueFailureColor;
        set
        {
            _valueLabelItem.ValueFailureColor = value;
            OnPropertyChanged(nameof(ValueFailureColor));
        }
    }

    public Color ValueInvalidColor
    {
        get => _valueLabelItem.ValueInvalidColor;
        set
        {
            _valueLabelItem.ValueInvalidColor = value;
            OnPropertyChanged(nameof(ValueInvalidColor));
        }
    }

    public override string Format
    {
        // Reads and writes the main binding's scale, so the display format is shared with that
        // binding. Changing it notifies ValueString so the text is formatted again.
        get => MainBinding.Scale.Format;
        set
        {
            MainBinding.Scale.Format = value;
            OnPropertyChanged(nameof(Format));
            OnPropertyChanged(nameof(ValueString));
        }
    }

    public string FailureText
    {
        get => _valueLabelItem.FailureText;
        set
        {
            _valueLabelItem.FailureText = value;
            OnPropertyChanged(nameof(FailureText));
        }
    }

    public FontFamily FontFamilyName
    {
        // Builds a new FontFamily from the stored name on every read. The setter stores the
        // family's ToString text.
        get => new(_valueLabelItem.FontFamilyName);
        set
        {
            _valueLabelItem.FontFamilyName = value.ToString();
            OnPropertyChanged(nameof(FontFamilyName));
        }
    }

    public double FontSize
    {
        get => _valueLabelItem.FontSize;
        set
        {
            _valueLabelItem.FontSize = value;
            OnPropertyChanged(nameof(FontSize));
        }
    }

    public FontWeight TextFontWeight
    {
        // Parses the stored text with FontHelper, and the setter writes it back with ToString, so
        // the item always keeps the string form.
        get => FontHelper.GetFontWeight(_valueLabelItem.TextFontWeight);
        set
        {
            _valueLabelItem.TextFontWeight = value.ToString();
            OnPropertyChanged(nameof(TextFontWeight));
        }
    }

    public FontStyle TextFontStyle
    {
        get => FontHelper.GetFontStyle(_valueLabelItem.TextFontStyle);
        set
        {
            _valueLabelItem.TextFontStyle = value.ToString();
            OnPropertyChanged(nameof(TextFontStyle));
        }
    }

    public bool LimitValueInCaseFailure
    {
        get => _valueLabelItem.LimitValueInCaseFailure;
        set
        {
            _valueLabelItem.LimitValueInCaseFailure = value;
            OnPropertyChanged(nameof(LimitValueInCaseFailure));
        }
    }

    // 1 - Норма
    // 2,4 - Тревога
    // 3,5 - Авария
    // 6 - Недействительно
    // 7 - Неисправность
    public override State ItemState
    {
        get => _itemState;
        set
        {
            // The state is stored first. Each branch then sets the background and text colour as a
            // pair.
            SetValue(ref _itemState, value);
            switch (_itemState)
            {
                case State.Normal:
                    ItemColor = NormalColor;
                    ValueColor = ValueNormalColor;
                    break;
                case State.Alarm:
                case State.Alarm1:
                    ItemColor = AlarmColor;
                    ValueColor = ValueAlarmColor;
                    break;
                case State.Danger:
                case State.Danger1:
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
                    // Any state without its own branch, including Unknown, gets a gray background
                    // and white text.
                    ItemColor = Colors.Gray;
                    ValueColor = Colors.White;
                    break;
            }
        }
    }

    public override void ResetState()
    {
        base.ResetState();
        // Goes through the Value setter, so Value and ValueString are both notified after the base
        // reset.
        Value = 0;
    }

    public override BaseFormItemViewModel Copy()
    {
        // Copies the model and wraps it. If the copy were not a ValueLabelItem, the cast would
        // give null and the constructor would throw.
        return new ValueLabelViewModel(_valueLabelItem.Copy() as ValueLabelItem);
    }

    public override ModelFormItem NewItem(string formFileName, string itemName)
    {
        // The new item is placed in the directory of the form file.
        return ModelFormItem.New<ValueLabelItem>(System.IO.Path.GetDirectoryName(formFileName), itemName);
    }

    public override string ToString()
    {
        return _valueLabelItem.ItemName;
    }

    #region Обработчики событий

    protected override void MainBindingReadedHandler(object sender, ValueReadedEventArgs args)
    {
        double value = args.ToDouble();
        // The state is set before Value, so the ValueString notification raised by the Value
        // setter already sees the new state.
        ItemState = Processing(value);

        Value = value;
    }

    #endregion

    #region Инициализация

    public ValueLabelViewModel(ValueLabelItem valueLabelItem) : base(valueLabelItem)
    {
        _valueLabelItem = valueLabelItem ?? throw
            new ArgumentNullException($"ValueLabelViewModel argument {nameof(valueLabelItem)} is null.");

        // Only in the viewer, and only when a main binding is set, is the handler removed from the
        // PV binding of a MonAnSControl process. As a result, that binding's ValueReaded event no
        // longer calls it.
        if (BaseViewModel.UsedInViewer && MainBinding.IsSet)
        {
            if (ControlProcess is MonAnSControl monAnSControl)
            {
                monAnSControl.ViewModel.PVBinding.ValueReaded -= MainBindingReadedHandler;
            }
        }
    }

    #endregion
}
