/*
 * Builds a form node for the copy dialog that lists only acceptable targets. AddItems keeps a
 * group only when its own filtered item list is non-empty. It keeps a loose item only when the
 * item is not the source, has the same runtime type when IsSameType is on, contains the name
 * filter when the filter has three or more characters, and, when IsSameType is off, has every
 * selected property.
 */
using System;
using Trainer.Model.Form.Interface;
using Trainer.Model.Item.Interfaces;
using Trainer.SelectedDialogs.SelectedItemDialog.ViewModel;

namespace Trainer.SelectedDialogs.CopyItemSettingsDialog.ViewModel
{
    /// <summary>
    /// Класс модели представления настроек копировния для формы
    /// </summary>
    public sealed class CopyItemSettingsFormViewModel : SelectedFormViewModel
    {
        #region Поля

        /// <summary>
        /// The owning dialog, whose Source and filter settings are read on every AddItems call;
        /// never null after construction.
        /// </summary>
        private CopyItemSettingsDialogViewModel? _owner;

        #endregion

        #region Конструктор
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <exception cref="ArgumentNullException">Аргумент owner == null</exception>
        public CopyItemSettingsFormViewModel(IFormViewModel form, CopyItemSettingsDialogViewModel owner) : base(form)
        {
            _owner = owner ?? throw new ArgumentNullException($"{nameof(CopyItemSettingsDialogViewModel)}  argument {nameof(owner)} is null.");
        }

        #endregion

        #region Methods

        /// <summary>
        /// Добавить объекты формы
        /// </summary>
        public override void AddItems()
        {
            // Добавить группы
            foreach (var group in Form!.Groups)
            {
                var groupItem = new CopyItemSettingsGroupViewModel(group, _owner!);
                groupItem.AddItems();
                // Empty groups are skipped. A form whose groups all filter out and which has no
                // passing loose item ends with empty TreeItems, and the dialog then drops it.
                if (groupItem.Items.Count > 0)
                {
                    Groups.Add(groupItem);
                    TreeItems.Add(groupItem);
                }
            }

            // Добавить объекты формы
            foreach (var item in Form.Items)
            {
                if (item != _owner!.Source)
                {
                    if (!_owner.IsSameType || _owner.Source!.GetType() == item.GetType())
                    {
                        // For example, the filter "Val" keeps "Valve" and drops "Button", while
                        // "Va" is too short and keeps both. string.Contains is ordinal and
                        // case-sensitive, so "val" does not match "Valve".
                        if (_owner.FilterByName.Length <= 2 || item.Name.Contains(_owner.FilterByName))
                        {
                            if (_owner.IsSameType || _owner.CheckItemContainsAllSelectedProperties(item))
                            {
                                var treeItem = new CopyItemSettingsItemViewModel(item);
                                Items.Add(treeItem);
                                TreeItems.Add(treeItem);
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
