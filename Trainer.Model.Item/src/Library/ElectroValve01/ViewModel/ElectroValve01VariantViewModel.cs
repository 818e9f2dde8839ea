/*
 * Defines the selectable variants of an element as number and display-description pairs, each
 * handed to the VariantViewModel base constructor.
 */
using System.Collections.Generic;
using Trainer.Model.ViewModel;

namespace Trainer.Model.Item.Library.ElectroValve01.ViewModel;

public sealed class ElectroValve01VariantViewModel : VariantViewModel
{
    public ElectroValve01VariantViewModel(int variant, string description) : base(variant, description){ }
    public static List<ElectroValve01VariantViewModel> GetVariants()
    { 
        // A fresh list is built on every call, numbered 1 to 4 in order, so a caller can change it
        // without affecting later calls.
        return new List<ElectroValve01VariantViewModel>()
        {
            new ElectroValve01VariantViewModel(1, "Обычный"),
            new ElectroValve01VariantViewModel(2, "Повернут на 90 гр."),
            new ElectroValve01VariantViewModel(3, "Повернут на -90 гр."),
            new ElectroValve01VariantViewModel(4, "Низкий")
        };
    }
}
