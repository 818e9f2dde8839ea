/*
 * Wraps any project object as a tree node with selection and expansion flags that views can bind
 * to. Selecting a node also records it in the static SelectedItemDialogViewModel.SelectedItem,
 * which is how the dialog learns what the user picked.
 */
using Shared.MvvmHelpers;
using System;
using Trainer.Model.Interface;

namespace Trainer.SelectedDialogs.SelectedItemDialog.ViewModel
{
    /// <summary>
    /// Адаптер базового выбора
    /// </summary>
    public class SelectedBaseViewModel : ViewModelBase
    {
        #region Поля

        /// <summary>
        /// Never null after construction, because the constructor rejects null; Name depends on
        /// that.
        /// </summary>
        private IBaseViewModel? _base = null;
        private bool _selected = false;
        private bool _expanded = false;
        #endregion

        #region Свойства

        /// <summary>
        /// Имя базового объекта
        /// </summary>
        public virtual string Name => _base!.Name;

        /// <summary>
        /// Базовоый объект
        /// </summary>
        public virtual IBaseViewModel? Base => _base;

        /// <summary>
        /// Выбран
        /// </summary>
        public virtual bool Selected
        {
            get => _selected;
            set
            {
                SetValue(ref _selected, value);
                // Only a true value is recorded. Clearing the flag leaves the shared SelectedItem
                // pointing at this node until another node is selected.
                if (_selected)
                {
                    SelectedItemDialogViewModel.SelectedItem = this;
                }
            }
        }

        /// <summary>
        /// Развернуть
        /// </summary>
        public virtual bool Expanded
        {
            get => _expanded;
            set
            {
                SetValue(ref _expanded, value);
            }
        }
        #endregion

        #region Конструктор
        public SelectedBaseViewModel(IBaseViewModel baseItem) : base()
        {
            _base = baseItem ?? throw new ArgumentNullException($"{nameof(SelectedBaseViewModel)} argument {nameof(baseItem)} is null.");
        }

        #endregion
    }
}
