/*
 * Wraps a group as a tree node whose Items list is filled from the group's items by AddItems. The
 * list starts empty, and each call appends one adapter per group item, so it runs once per node.
 */
using System;
using System.Collections.ObjectModel;
using Trainer.Model.GroupItems.ViewModel;

namespace Trainer.SelectedDialogs.SelectedItemDialog.ViewModel
{
    /// <summary>
    /// Адаптер выбора группы
    /// </summary>
    public class SelectedGroupViewModel : SelectedBaseViewModel
    {
        #region Поля

        /// <summary>
        /// Set once in the constructor and never null afterwards; Name and AddItems dereference it.
        /// </summary>
        private GroupViewModel? _group = null;
        #endregion

        #region Свйства

        /// <summary>
        /// Имя группы
        /// </summary>
        public override string Name => _group!.Name;

        public GroupViewModel? Group => _group;

        /// <summary>
        /// Объекты группы
        /// </summary>
        public ObservableCollection<SelectedItemViewModel> Items { get; private set; } = new ObservableCollection<SelectedItemViewModel>();

        #endregion

        #region Конструктор

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="group">Группа</param>
        /// <exception cref="ArgumentNullException">Аргумент Group == null</exception>
        public SelectedGroupViewModel(GroupViewModel group) : base(group)
        {
            _group = group ?? throw new ArgumentNullException($"{nameof(SelectedGroupViewModel)} argument {nameof(group)} is null.");
        }

        #endregion

        #region Methods

        public virtual void AddItems()
        {
            foreach (var item in _group!.Items)
            {
                // Each item becomes a selectable leaf, so picking it sets the shared selection to
                // an item node.
                Items.Add(new SelectedItemViewModel(item));
            }
        }
        #endregion
    }
}
