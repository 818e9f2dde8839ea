/*
 * Holds the saved settings of a numeric value-entry element: the value, a text colour for each
 * state, failure text, font settings, a description and a message template for setting the value.
 * The constructor sets defaults. Copy builds a fresh instance, overwrites those defaults with this
 * item's settings and then copies the base-class state. The view model is created lazily from the
 * item and kept out of XML serialization.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using Trainer.CustomAttributes;
using Trainer.Faceplates.MessageInfo;
using Trainer.Model.Item.Interfaces;
using Trainer.Model.Item.Library.ValueInput.ViewModel;

namespace Trainer.Model.Item.Library.ValueInput;

[Serializable]
public sealed class ValueInputItem : ModelFormStateItem
{
    /// <summary>
    /// Also returned by ItemName, which the constructor copies into Name, so a new item starts with
    /// this text as its name.
    /// </summary>
    public const string DESCRIPTION = "Value Input";

    /// <summary>
    /// Backing field for ViewModel. Copy never sets it, so a copy builds its own view model the
    /// first time it is read.
    /// </summary>
    [XmlIgnore] private IFormItemViewModel _viewModel;

    /// <summary>
    /// Columns 25 to 32 map the value settings. The font properties, Description and
    /// SetValueMessage have no XLSheetColumn attribute.
    /// </summary>
    [XLSheetColumn(25, Header = "Величина")]
    public double Value { get; set; }

    [XLSheetColumn(26, Header = "Цвет величины в норме")]
    public Color ValueNormalColor { get; set; }

    [XLSheetColumn(27, Header = "Цвет величины при тревоге высокого приоритета")]
    public Color ValueAlarmColor { get; set; }

    [XLSheetColumn(28, Header = "Цвет величины при тревоге критического приоритета")]
    public Color ValueDangerColor { get; set; }

    [XLSheetColumn(29, Header = "Цвет величины при неисправности")]
    public Color ValueFailureColor { get; set; }

    [XLSheetColumn(30, Header = "Цвет величины в состоянии недействительно")]
    public Color ValueInvalidColor { get; set; }

    [XLSheetColumn(31, Header = "Текст при неисправности")]
    public string FailureText { get; set; }

    public string FontFamilyName { get; set; }

    public double FontSize { get; set; }

    /// <summary>
    /// Weight and style are stored as the text from ToString on the WPF values, so the item keeps
    /// plain strings instead of WPF structs.
    /// </summary>
    public string TextFontWeight { get; set; }

    public string TextFontStyle { get; set; }

    [XLSheetColumn(32, Header = "Граничное значение при неисправности")]
    public bool LimitValueInCaseFailure { get; set; }

    public string Description { get; set; }

    public MessageViewInfo SetValueMessage { get; set; }

    [XmlIgnore]
    public override IFormItemViewModel ViewModel
    {
        // Built on the first read and then cached. Assigning null makes the next read build a new
        // one.
        get => _viewModel ??= new ValueInputViewModel(this);
        set => _viewModel = value;
    }

    [XmlIgnore]
    public override string ItemName { get; } = DESCRIPTION;

    public ValueInputItem()
    {
        ItemSize = new Size(66, 23);
        Name = ItemName;
        Value = 0;
        FailureText = "*****";
        LimitValueInCaseFailure = true;
        FontFamilyName = "Arial";
        FontSize = 15;
        TextFontWeight = System.Windows.FontWeights.Normal.ToString();
        TextFontStyle = System.Windows.FontStyles.Normal.ToString();
        ValueNormalColor = Colors.Black;
        ValueAlarmColor = Colors.Black;
        ValueDangerColor = Colors.White;
        ValueFailureColor = Colors.White;
        ValueInvalidColor = Colors.White;
        Description = string.Empty;
        // This is an ordinary string, not an interpolated one, so {Value} stays as literal text in
        // the template.
        SetValueMessage = MessageViewInfo.EventDefault("Значение - {Value}");
    }

    public override ModelFormItem Copy()
    {
        // The initializer values replace the constructor defaults. SetValueMessage is copied
        // rather than shared, and it stays null when this item's message is null.
        ValueInputItem shapeItem = new()
        {
            Value = Value,
            FailureText = FailureText,
            FontFamilyName = FontFamilyName,
            FontSize = FontSize,
            TextFontWeight = TextFontWeight,
            TextFontStyle = TextFontStyle,
            ValueNormalColor = ValueNormalColor,
            ValueAlarmColor = ValueAlarmColor,
            ValueDangerColor = ValueDangerColor,
            ValueFailureColor = ValueFailureColor,
            ValueInvalidColor = ValueInvalidColor,
            LimitValueInCaseFailure = LimitValueInCaseFailure,
            Description = Description,
            SetValueMessage = SetValueMessage?.Copy()
        };
        // Runs after this class's own properties are set and copies the base-class state onto the
        // new instance.
        CopyTo(shapeItem);
        return shapeItem;
    }
}
