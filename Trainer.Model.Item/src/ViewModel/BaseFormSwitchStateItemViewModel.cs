/*
 * Settings for a switch item with four colours and four tag bindings for on, off, switch-on and
 * switch-off, plus a current SwitchState and a SwitchChangeState. New items get fixed colours and
 * bindings with empty tags. Copy gives the copy its own binding objects and then runs CopyTo for
 * the base fields.
 */
using System;
using System.Windows.Media;
using DataAccess.CommonBinding.ViewModel;
using Trainer.Model.Item.Interfaces;

namespace Trainer.Model.Item.ViewModel
{
    public class BaseFormSwitchStateItemViewModel : BaseFormItemViewModel, IFormSwitchStateItemViewModel
    {
        /// <summary>
        /// On Color
        /// </summary>
        public virtual Color ColorOn { get; set; }

        /// <summary>
        /// Off Color
        /// </summary>
        public virtual Color ColorOff { get; set; }

        /// <summary>
        /// On Color
        /// </summary>
        public virtual Color ColorSwitchOn { get; set; }

        /// <summary>
        /// Off Color
        /// </summary>
        public virtual Color ColorSwitchOff { get; set; }

        /// <summary>
        /// On binding
        /// </summary>
        public virtual TagBindingViewModel BindingOn { get; set; }

        /// <summary>
        /// Off binding
        /// </summary>
        public virtual TagBindingViewModel BindingOff { get; set; }

        /// <summary>
        /// On binding
        /// </summary>
        public virtual TagBindingViewModel BindingSwitchOn { get; set; }

        /// <summary>
        /// Off binding
        /// </summary>
        public virtual TagBindingViewModel BindingSwitchOff { get; set; }


        /// <summary>
        /// State
        /// </summary>
        public virtual SwitchState ItemSwitchState { get; set; }

        /// <summary>
        /// Change State
        /// </summary>
        public virtual SwitchChangeState ItemSwitchChangeState { get; set; }


        public BaseFormSwitchStateItemViewModel()
        {
            // On is green and off is black. Both switch colours default to the same yellow, so the
            // two switching states look alike until one of them is changed.
            ColorOn = System.Windows.Media.Colors.Green;
            ColorOff = System.Windows.Media.Colors.Black;
            ColorSwitchOn = System.Windows.Media.Colors.Yellow;
            ColorSwitchOff = System.Windows.Media.Colors.Yellow;
            MainBinding = new TagBindingViewModel(string.Empty);
            // All five bindings are created with an empty tag, so none of them is null on a fresh
            // item.
            BindingOn = new TagBindingViewModel(string.Empty);
            BindingOff = new TagBindingViewModel(string.Empty);
            BindingSwitchOn = new TagBindingViewModel(string.Empty);
            BindingSwitchOff = new TagBindingViewModel(string.Empty);
        }

        public override BaseFormItemViewModel Copy()
        {
            // Bindings are copied through their own Copy, keeping null where the source is null;
            // the colours and the two state values are assigned as they are.
            BaseFormSwitchStateItemViewModel item = new BaseFormSwitchStateItemViewModel()
            {
                ColorOn = ColorOn,
                ColorOff = ColorOff,
                ColorSwitchOn = ColorSwitchOn,
                ColorSwitchOff = ColorSwitchOff,
                BindingOn = BindingOn?.Copy(),
                BindingOff = BindingOff?.Copy(),
                BindingSwitchOn = BindingSwitchOn?.Copy(),
                BindingSwitchOff = BindingSwitchOff?.Copy(),
                ItemSwitchState = ItemSwitchState,
                ItemSwitchChangeState = ItemSwitchChangeState,
            };
            // Must follow the initializer, because it fills the base fields and replaces the
            // constructor's MainBinding with a copy of the source's.
            CopyTo(item);
            return item;
        }

        #region Сокрытие имплементации

        /// <summary>
        /// Routes the interface event to the inherited ParentChanged, so subscribers reach the same
        /// event whichever way they add their handler.
        /// </summary>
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
