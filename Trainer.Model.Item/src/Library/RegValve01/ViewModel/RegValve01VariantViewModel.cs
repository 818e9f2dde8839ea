/*
 * Defines the fixed variants a RegValve01 item offers, each pairing a number with a Russian
 * caption.
 */
using System.Collections.Generic;
using Trainer.Model.ViewModel;

namespace Trainer.Model.Item.Library.RegValve01.ViewModel
{
    public sealed class RegValve01VariantViewModel : VariantViewModel
    {
        public RegValve01VariantViewModel(int variant, string description) : base(variant, description)
        {
        }

        /// <summary>
        /// Returns a new list on every call, numbered 1 to 3: normal, rotated 90 degrees and
        /// rotated −90 degrees.
        /// </summary>
        public static List<RegValve01VariantViewModel> GetVariants()
        {
            return new List<RegValve01VariantViewModel>()
            {
                new RegValve01VariantViewModel(1, "Обычный"),
                new RegValve01VariantViewModel(2, "Повернут на 90 гр."),
                new RegValve01VariantViewModel(3, "Повернут на -90 гр."),
            };
        }
    }
}
