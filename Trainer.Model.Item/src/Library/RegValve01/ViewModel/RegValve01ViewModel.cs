/*
 * Exposes a RegValve01Item's Variant alongside a list of selectable variants. Picking a
 * SelectedVariant writes its number into the item's Variant, raising change notices for both. The
 * constructor loads the list, selects the entry matching the stored Variant, then initializes
 * valve state and commands.
 */
using System.IO;
using Trainer.Model.Item.ViewModel;
using System.Linq;

namespace Trainer.Model.Item.Library.RegValve01.ViewModel;

public sealed class RegValve01ViewModel : Valves.ViewModel.ValveCmdStateItemViewModel
{
    private readonly RegValve01Item _model;
    private RegValve01VariantViewModel? _selectedVariant;
    public int Variant 
    { 
        get => _model.Variant; 
        set 
        { 
            _model.Variant = value; 
            OnPropertyChanged(nameof(Variant)); 
        } 
    }
    public List<RegValve01VariantViewModel> Variants { get; private set; }
    public RegValve01VariantViewModel? SelectedVariant
    {
        get => _selectedVariant;
        set
        {
            _selectedVariant = value;
            OnPropertyChanged(nameof(SelectedVariant));
                
            // A null selection, whether cleared or unmatched, leaves the stored Variant as it was
            // instead of resetting it.
            if (_selectedVariant != null)
            {
                Variant = _selectedVariant.Variant;
            }
        }
    }

    public RegValve01ViewModel(RegValve01Item model) : base(model)
    {
        // _model has to be assigned before the selection below, because the Variant getter reads
        // it.
        _model = model ?? throw new ArgumentNullException($"{nameof(RegValve01ViewModel)} argument {nameof(model)} is null.");
        Variants = RegValve01VariantViewModel.GetVariants();
        // With no matching entry the selection is null and Variant keeps its saved value; with a
        // match, the setter writes the same number back and raises notifications.
        SelectedVariant = Variants.FirstOrDefault(variant => variant.Variant == Variant);
        InitState();
        InitCommand();
    }
    public override BaseFormItemViewModel Copy()
    {
        var item = (_model.Copy() as RegValve01Item)!;
        return new RegValve01ViewModel(item);
    }
    public override ModelFormItem NewItem(string formFileName, string itemName) => ModelFormItem.New<RegValve01Item>(Path.GetDirectoryName(formFileName)!, itemName);
        
    public override string ToString() => _model.ItemName;
}
