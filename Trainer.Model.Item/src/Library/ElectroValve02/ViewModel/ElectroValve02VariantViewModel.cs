/*
 * Describes the selectable variants of this item as a number plus display text, both handed
 * unchanged to the VariantViewModel base.
 */
using System.Collections.Generic;
using Trainer.Model.ViewModel;

namespace Trainer.Model.Item.Library.ElectroValve02.ViewModel;

public sealed class ElectroValve02VariantViewModel : VariantViewModel
{
    public ElectroValve02VariantViewModel(int variant,
        string description)
        : base(variant,
            description)
    {
    }

    /// <summary>
    /// Builds a fresh list on every call, so callers may change it freely; variants 1, 2 and 3 read
    /// as normal, rotated 90 degrees and rotated -90 degrees.
    /// </summary>
    public static List<ElectroValve02VariantViewModel> GetVariants() =>
        new()
        {
            new ElectroValve02VariantViewModel(1,
                "Обычный"),
            new ElectroValve02VariantViewModel(2,
                "Повернут на 90 гр."),
            new ElectroValve02VariantViewModel(3,
                "Повернут на -90 гр."),
        };
}
