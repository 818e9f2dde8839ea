/*
 * Adapts an ElectroValve01Item for binding. Variant passes straight through to the model. Variants
 * and SelectedVariant back a picker: choosing an entry copies its number into Variant and so into
 * the model. The constructor stores the model, loads the variant list and selects the entry that
 * matches the saved number, then runs the base InitState and InitCommand.
 */
using Shared.MvvmHelpers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Trainer.Model.Item.Valves.ViewModel;
using Trainer.Model.Item.ViewModel;

namespace Trainer.Model.Item.Library.ElectroValve01.ViewModel
{
    /// <summary>Модель представления запорной арматуры.</summary>
    public sealed class ElectroValve01ViewModel : ValveCmdStateItemViewModel
    {
        #region Поля

        /// <summary>Модель данных.</summary>
        private readonly ElectroValve01Item _model;

        #endregion

        #region Свойства

        #region Сохраняемые свойства

        /// <summary>Вариант запорной арматуры</summary>
        public int Variant
        {
            get => _model.Variant;
            set
            {
                _model.Variant = value;

                OnPropertyChanged();
            }
        }

        #endregion

        #region Собственные свойства

        public List<ElectroValve01VariantViewModel> Variants { get; private set; }

        private ElectroValve01VariantViewModel _selectedVariant;
        public ElectroValve01VariantViewModel SelectedVariant
        {
            get => _selectedVariant;
            set
            {
                _selectedVariant = value;

                OnPropertyChanged();

                // A null selection leaves the saved Variant untouched instead of overwriting it.
                if (_selectedVariant != null)
                {
                    // Writing Variant raises its own change notification, after the one for
                    // SelectedVariant.
                    Variant = _selectedVariant.Variant;
                }
            }
        }

        #endregion

        #endregion

        #region Конструкторы

        public ElectroValve01ViewModel(ElectroValve01Item model)
            : base(model)
        {
            // Stored before the variant lookup below, because reading Variant dereferences the
            // model.
            _model = model ?? throw new ArgumentNullException($"{nameof(ElectroValve01ViewModel)} argument {nameof(model)} is null.");

            Variants = ElectroValve01VariantViewModel.GetVariants();

            // Selects the entry whose number equals the saved Variant. A saved 3 with entries 1
            // and 2 gives null, and Variant stays 3 because the setter skips null.
            SelectedVariant = Variants.FirstOrDefault(variant => variant.Variant == Variant);

            // The base initialisers run only after the model and the selected variant are set.
            InitState();

            InitCommand();
        }

        #endregion

        #region Методы и функции

        public override BaseFormItemViewModel Copy()
        {
            // The model is cloned first, so the copy gets its own item.
            return new ElectroValve01ViewModel(_model.Copy() as ElectroValve01Item);
        }

        public override ModelFormItem NewItem(string formFileName, string itemName)
        {
            return ModelFormItem.New<ElectroValve01Item>(Path.GetDirectoryName(formFileName), itemName);
        }

        public override string ToString()
        {
            return _model.ItemName;
        }

        #endregion
    }
}
