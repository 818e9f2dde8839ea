/*
 * Settings for a switch item: an on colour, an off colour and a current SwitchState, kept
 * alongside the base item's fields.
 */
using System;
using System.Windows.Media;
using DataAccess.CommonBinding.ViewModel;
using Trainer.Model.Item.Interfaces;

namespace Trainer.Model.Item.ViewModel
{
    public class BaseFormSwitchItemViewModel : BaseFormItemViewModel, IFormSwitchItemViewModel
    {

        /// <summary>
        /// On Color
        /// </summary>
        public virtual Color OnColor { get; set; }

        /// <summary>
        /// Off Color
        /// </summary>
        public virtual Color OffColor { get; set; }

        /// <summary>
        /// State
        /// </summary>
        public virtual SwitchState ItemSwitchState { get; set; }


        public BaseFormSwitchItemViewModel()
        {
            // Only MainBinding is set up here. OnColor and OffColor stay at default(Color), with
            // every channel at zero, which is fully transparent, until they are assigned.
            MainBinding = new TagBindingViewModel(string.Empty);
        }

        public override BaseFormItemViewModel Copy()
        {
            BaseFormSwitchItemViewModel item = new BaseFormSwitchItemViewModel()
            {
                OnColor = OnColor,
                OffColor = OffColor,
                ItemSwitchState = ItemSwitchState
            };
            // The item's own three fields are set in the initializer first, and CopyTo then copies
            // the base fields.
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
