/*
 * Defines a valve item on the command/state valve base, adding an integer Variant that defaults to
 * 1 and a 75 by 85 size. Its view model is a lazily created, cached RegValve01ViewModel. Copy
 * passes Variant through the initializer, then calls CopyTo.
 */
using System.Windows;
using System.Xml.Serialization;
using Trainer.Model.Item.Interfaces;
using Trainer.Model.Item.Library.RegValve01.ViewModel;
using Trainer.Model.Item.Valves;

namespace Trainer.Model.Item.Library.RegValve01;

[Serializable]
public sealed class RegValve01Item : ValveCmdStateItem
{
    /// <summary>
    /// Serves as ItemName and, through the constructor, as the default Name.
    /// </summary>
    public const string DESCRIPTION = "Reg Valve 01";
        
    [XmlIgnore]
    private IFormItemViewModel? _viewModel;
    [XmlIgnore]
    public override IFormItemViewModel? ViewModel
    {
        get => _viewModel ?? (_viewModel = new RegValve01ViewModel(this));
        set => _viewModel = value;
    }
    [XmlIgnore]
    public override string ItemName { get; } = DESCRIPTION;
    
    /// <summary>
    /// Variant is not marked XmlIgnore, so it is saved with the item; RegValve01ViewModel matches
    /// it against the entries from RegValve01VariantViewModel.GetVariants.
    /// </summary>
    public int Variant { get; set; }

    public RegValve01Item()
    {
        ItemSize = new Size(75, 85);
        Name = ItemName;
        Variant = 1;
    }

    public override ModelFormItem Copy()
    {
        var copy = new RegValve01Item
        {
            Variant = Variant
        };

        CopyTo(copy);
        return copy;
    }
}
