/*
 * Designer view model for the first electro valve. It sets the same 75 by 85 size as the item,
 * starts Variant at 1 and loads the variant list, preselecting its first entry.
 */
using System.Collections.Generic;
using System.Linq;

using Trainer.Model.Item.Valves.ViewModel.Design;

namespace Trainer.Model.Item.Library.ElectroValve01.ViewModel.Design
{
    /// <summary>Модель представления для конструктора форм.</summary>
    public sealed class ElectroValve01ViewModelDesign : ValveCmdStateItemViewModelDesign
    {
        #region Свойства

        /// <summary>Вариант запорной арматуры</summary>
        public int Variant { get; set; }

        public List<ElectroValve01VariantViewModel> Variants { get; private set; }

        public ElectroValve01VariantViewModel SelectedVariant { get; set; }
        #endregion

        #region Конструкторы

        public ElectroValve01ViewModelDesign()
            : base()
        {
            ItemWidth = 75;
            ItemHeight = 85;

            Variant = 1;
            Variants = ElectroValve01VariantViewModel.GetVariants();

            // FirstOrDefault gives null when GetVariants returns an empty list; Variant stays 1
            // whatever number the first entry holds.
            SelectedVariant = Variants.FirstOrDefault();
        }

        #endregion

        public override string ToString()
        {
            return ElectroValve01Item.DESCRIPTION;
        }
    }
}
