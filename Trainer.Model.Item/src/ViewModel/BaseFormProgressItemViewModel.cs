/*
 * Form item that adds a single numeric Value to the base item's fields.
 */
using System;
using DataAccess.CommonBinding.ViewModel;
using Trainer.Model.Item.Interfaces;

namespace Trainer.Model.Item.ViewModel
{
    public class BaseFormProgressItemViewModel : BaseFormItemViewModel, IFormProgressItemViewModel
    {

        /// <summary>
        /// Value
        /// </summary>
        public virtual double Value { get; set; }
        
        public BaseFormProgressItemViewModel()
        {
            // Gives each new item a non-null main binding with an empty tag, which CopyTo later
            // replaces during Copy.
            MainBinding = new TagBindingViewModel(string.Empty);
        }

        public override BaseFormItemViewModel Copy()
        {
            BaseFormProgressItemViewModel item = new BaseFormProgressItemViewModel()
            {
                Value = Value,
            };
            // Value is set in the initializer first; CopyTo then fills the base fields.
            CopyTo(item);
            return item;
        }

        #region Сокрытие имплементации

        event EventHandler IFormItemViewModel.ParentChanged
        {
            add => base.ParentChanged += value;
            remove => base.ParentChanged -= value;
        }

        string IFormItemViewModel.GetPathInsideProject() => base.GetPathInsideProject();

        void IFormItemViewModel.OnPropertyChanged(string? propertyName = "") => base.OnPropertyChanged(propertyName);

        #endregion

    }
}
