/*
 * Builds a group node for the copy dialog whose Items hold only the group's acceptable targets,
 * judged by the dialog's current Source and filters. The tests match those the form node applies
 * to loose items, so a grouped item and a loose item with the same settings are treated alike.
 */
using System;
using Trainer.Model.GroupItems.ViewModel;
using Trainer.Model.Item.Interfaces;
using Trainer.SelectedDialogs.SelectedItemDialog.ViewModel;

namespace Trainer.SelectedDialogs.CopyItemSettingsDialog.ViewModel
{
    /// <summary>
    /// Класс модели представления настроек копировния для группы
    /// </summary>
    public sealed class CopyItemSettingsGroupViewModel : SelectedGroupViewModel
    {
        #region Поля

        private CopyItemSettingsDialogViewModel? _owner;

        #endregion

        #region Конструктор
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <exception cref="ArgumentNullException">Аргумент owner == null</exception>
        public CopyItemSettingsGroupViewModel(GroupViewModel group, CopyItemSettingsDialogViewModel owner) : base(group)
        {
            _owner = owner ?? throw new ArgumentNullException($"{nameof(CopyItemSettingsGroupViewModel)} argument {nameof(owner)} is null.");
        }

        #endregion

        #region Methods

        /// <summary>
        /// Добавить объекты группы
        /// </summary>
        public override void AddItems()
        {
            foreach (var item in Group!.Items)
            {
                // The comparison is by reference, so the source itself is never offered as a
                // target of its own copy.
                if (item != _owner!.Source)
                {
                    if (!_owner.IsSameType || _owner.Source!.GetType() == item.GetType())
                    {
                        if (_owner.FilterByName.Length <= 2 || item.Name.Contains(_owner.FilterByName))
                        {
                            // When IsSameType is on, the property check is skipped; when it is
                            // off, an item of any type must have every selected member. Rows
                            // selected after the last rebuild do not affect this list until the
                            // tree is rebuilt.
                            if (_owner.IsSameType || _owner.CheckItemContainsAllSelectedProperties(item))
                            {
                                Items.Add(new CopyItemSettingsItemViewModel(item));
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
