/*
 * Holds the settings for a form item with HiHi, Hi, Lo and LoLo limits and a Minimum and Maximum.
 * Each of these has its own tag binding, and the item also keeps five colours named for states, a
 * current ItemState and a number format. The constructor fills defaults. Copy rebuilds the same
 * settings on a new instance, gives the copy its own binding objects, and then hands over to
 * CopyTo for the base fields.
 */
using System;
using System.Windows.Media;
using DataAccess.CommonBinding.ViewModel;
using Trainer.Model.Item.Interfaces;

namespace Trainer.Model.Item.ViewModel
{
    /// <summary>
    /// The six limit values start at 0.0, so they all coincide until they are set; each one has a
    /// matching binding that the constructor creates.
    /// </summary>
    public class BaseFormStateItemViewModel : BaseFormItemViewModel, IFormStateItemViewModel
    {
        /// <summary>
        /// NormalColor
        /// </summary>
        public virtual Color NormalColor { get; set; }

        /// <summary>
        /// AlarmColor
        /// </summary>
        public virtual Color AlarmColor { get; set; }

        /// <summary>
        /// DangerColor
        /// </summary>
        public virtual Color DangerColor { get; set; }

        /// <summary>
        /// FailureColor
        /// </summary>
        public virtual Color FailureColor { get; set; }

        /// <summary>
        /// InvalidColor
        /// </summary>
        public virtual Color InvalidColor { get; set; }

        /// <summary>
        /// HiHi
        /// </summary>
        public virtual double HiHi { get; set; } = 0.0D;

        /// <summary>
        /// Hi
        /// </summary>
        public virtual double Hi { get; set; } = 0.0D;

        /// <summary>
        /// Lo
        /// </summary>
        public virtual double Lo { get; set; } = 0.0D;

        /// <summary>
        /// LoLo
        /// </summary>
        public virtual double LoLo { get; set; } = 0.0D;

        /// <summary>
        /// Minimum
        /// </summary>
        public virtual double Minimum { get; set; } = 0.0D;

        /// <summary>
        /// Maximum
        /// </summary>
        public virtual double Maximum { get; set; } = 0.0D;

        /// <summary>
        /// State
        /// </summary>
        public virtual State ItemState { get; set; }

        /// <summary>
        /// Format (F0)
        /// </summary>
        public virtual string Format { get; set; }

        /// <summary>
        /// Привязка
        /// </summary>
        public virtual TagBindingViewModel HiHiBinding { get; set; }

        /// <summary>
        /// Привязка
        /// </summary>
        public virtual TagBindingViewModel HiBinding { get; set; }

        /// <summary>
        /// Привязка
        /// </summary>
        public virtual TagBindingViewModel LoBinding { get; set; }

        /// <summary>
        /// Привязка
        /// </summary>
        public virtual TagBindingViewModel LoLoBinding { get; set; }

        
        /// <summary>
        /// Привязка
        /// </summary>
        public virtual TagBindingViewModel MinimumBinding { get; set; }

        /// <summary>
        /// Привязка
        /// </summary>
        public virtual TagBindingViewModel MaximumBinding { get; set; }


        public BaseFormStateItemViewModel()
        {
            // The starting colours come from the shared DefaultColors set, so changing those
            // defaults changes every new item.
            NormalColor = DefaultColors.NormalColor;
            AlarmColor = DefaultColors.AlarmColor;
            DangerColor = DefaultColors.DangerColor;
            FailureColor = DefaultColors.FailureColor;
            InvalidColor = DefaultColors.InvalidColor;
            
            // Each binding starts with an empty tag, so none is null on a fresh item. Copy later
            // replaces these with copies of the source's bindings, or with null where the source
            // had null.
            MainBinding = new TagBindingViewModel(string.Empty);
            HiHiBinding = new TagBindingViewModel(string.Empty);
            HiBinding = new TagBindingViewModel(string.Empty);
            LoBinding = new TagBindingViewModel(string.Empty);
            LoLoBinding = new TagBindingViewModel(string.Empty);
            MinimumBinding = new TagBindingViewModel(string.Empty);
            MaximumBinding = new TagBindingViewModel(string.Empty);
            // "F0" is the .NET fixed-point format with no decimals, so a value of 12.7 would be
            // shown as 13.
            Format = "F0";
        }

        public override BaseFormItemViewModel Copy()
        {
            // The six bindings go through their own Copy, so the source and the copy never share a
            // binding object; the colours, limits, state and format are assigned as they are.
            BaseFormStateItemViewModel item = new BaseFormStateItemViewModel()
            {
                NormalColor = NormalColor,
                AlarmColor = AlarmColor,
                DangerColor = DangerColor,
                FailureColor = FailureColor,
                InvalidColor = InvalidColor,
                ItemState = ItemState,
                HiHi = HiHi,
                Hi = Hi,
                Lo = Lo,
                LoLo = LoLo,
                Minimum = Minimum,
                Maximum = Maximum,
                Format = Format,
                HiHiBinding = HiHiBinding?.Copy(),
                HiBinding = HiBinding?.Copy(),
                LoBinding = LoBinding?.Copy(),
                LoLoBinding = LoLoBinding?.Copy(),
                MinimumBinding = MinimumBinding?.Copy(),
                MaximumBinding = MaximumBinding?.Copy(),
            };
            // Runs after the initializer, so the base fields, MainBinding among them, come from
            // the source.
            CopyTo( item);
            return item;
        }

        #region Сокрытие имплементации

        /// <summary>
        /// Routes the interface event to the inherited ParentChanged, in the same way as the base
        /// class.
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
