/*
 * Defines a pump item on top of the switch item base. The constructor fixes its 51 by 51 size,
 * light gray off color, green on color and custom command. It adds a blue-by-default color and a
 * tag binding, exposed as spreadsheet columns 16 and 17. Copy builds a fresh instance carrying
 * those two added values, then passes it to the inherited CopyTo.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Serialization;
using Trainer.CustomAttributes;
using Trainer.Model.Item.Interfaces;
using Trainer.Model.Item.Library.Pump001.ViewModel;

namespace Trainer.Model.Item.Library.Pump001;

[Serializable]
public sealed class Pump001Item : ModelFormSwitchItem
{
    [XmlIgnore]
    private IFormItemViewModel? _viewModel;

    [XmlIgnore]
    public override IFormItemViewModel? ViewModel
    {
        // The view model is built on first read and cached, so later reads return the same
        // Pump001ViewModel bound to this item; assigning null through the setter makes the next
        // read build a new one.
        get => _viewModel ?? (_viewModel = new Pump001ViewModel(this));
        set => _viewModel = value;
    }
    
    [XmlIgnore]
    public override string ItemName { get; } = "Pump 001";
    [XLSheetColumn(16, Header = "Цвет ЧР доступен")]
    public Color VariableFrequencyDriveAllowedColor { get; set; }
    [XLSheetColumn(17, Header = "Привязка ЧР доступен")]
    [Tag]
    public string VariableFrequencyDriveAllowedSource { get; set; }

    public Pump001Item()
    {
        ItemSize = new Size(51, 51);
        Name = ItemName;
        OffColor = Colors.LightGray;
        OnColor = Colors.Green;
        VariableFrequencyDriveAllowedColor = Colors.Blue;
        CustomCommandType = CustomCommand.DoubleArrowLeftRight;
    }

    public override ModelFormItem Copy()
    {
        // The constructor's defaults apply first, then the initializer overwrites only the two
        // pump-specific values.
        var copy = new Pump001Item
        {
            VariableFrequencyDriveAllowedColor = VariableFrequencyDriveAllowedColor,
            VariableFrequencyDriveAllowedSource = VariableFrequencyDriveAllowedSource
        };

        CopyTo(copy);
        return copy;
    }
}
