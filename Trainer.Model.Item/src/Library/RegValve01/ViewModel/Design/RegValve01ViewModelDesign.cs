/*
 * Sample values for a valve view model sized 75 by 85 with Variant 1, filling Variants from
 * GetVariants and preselecting the first entry. Here selection is by position, not by matching
 * Variant, and changing it leaves Variant untouched.
 */
using System.Linq;
using Trainer.Model.Item.Valves.ViewModel.Design;

namespace Trainer.Model.Item.Library.RegValve01.ViewModel.Design;

public sealed class RegValve01ViewModelDesign : ValveCmdStateItemViewModelDesign
{
    public int Variant { get; set; }
    public List<RegValve01VariantViewModel> Variants { get; private set; }
    public RegValve01VariantViewModel? SelectedVariant { get; set; }

    public RegValve01ViewModelDesign()
    {
        ItemWidth = 75;
        ItemHeight = 85;
        Variant = 1;
        Variants = RegValve01VariantViewModel.GetVariants();
        // FirstOrDefault leaves SelectedVariant null when GetVariants returns an empty list.
        SelectedVariant = Variants.FirstOrDefault();
    }

    public override string ToString() => "Reg Valve 01";
}
