/*
 * Reuses the selection dialog's tree to copy marked property values from a source item to other
 * items. The constructor lists the source's XLSheetColumn-marked members as selectable rows, then
 * builds the tree of target forms, groups and items. Changing the same-type flag or the name
 * filter rebuilds the whole tree. While filtering, the form and group nodes read this object's
 * Source, IsSameType, FilterByName and CheckItemContainsAllSelectedProperties. Copy is enabled
 * once at least one property is selected and one item is checked, and it then hands the source and
 * the selected members to each listed item.
 */
using Shared.MvvmHelpers;
using Shared.Reflection.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using Trainer.CustomAttributes;
using Trainer.Model.GroupItems.ViewModel;
using Trainer.Model.Item.Interfaces;
using Trainer.Model.ViewModel;
using Trainer.SelectedDialogs.CopyItemSettingsDialog.View;
using Trainer.SelectedDialogs.SelectedItemDialog.ViewModel;

namespace Trainer.SelectedDialogs.CopyItemSettingsDialog.ViewModel
{
    /// <summary>
    /// Класс модель представления настроек копировний для элемента управления
    /// </summary>
    public sealed class CopyItemSettingsDialogViewModel : SelectedItemDialogViewModel
    {
        #region Свойства

        /// <summary>
        /// Источник копирования
        /// </summary>
        public IFormItemViewModel Source { get; private set; }

        /// <summary>
        /// Read on every rebuild, so the tree is recomputed from the project's current forms each
        /// time.
        /// </summary>
        private BaseViewModel _project;

        /// <summary>
        /// Starts true, so the first tree lists only items of the source's exact runtime type.
        /// </summary>
        private bool _isSameType = true;

        private string _filterByName = string.Empty;

        private bool _isAllPropertiesSelected = false;

        private bool _isAllItemsChecked = false;
        /// <summary>
        /// Одинаковое свойство для свойств
        /// </summary>
        public bool IsAllPropertiesSelected
        {
            get => _isAllPropertiesSelected;
            set
            {
                // Setting it to false clears every row, including rows the user selected one by
                // one.
                SetValue(ref _isAllPropertiesSelected, value);
                foreach (CopyItemPropertyViewModel property in SourceProperties)
                {
                    property.IsSelected = _isAllPropertiesSelected;
                }
            }
        }

        /// <summary>
        /// Фильтр по типу
        /// </summary>
        public bool IsSameType
        {
            get => _isSameType;
            set
            {
                SetValue(ref _isSameType, value);
                // Rebuilding replaces every form node, so the old node objects are discarded
                // together with their check marks and expansion flags.
                RebuildTreeItems();
            }
        }

        /// <summary>
        /// Фильтр по имени
        /// </summary>
        public string FilterByName
        {
            get => _filterByName;
            set
            {
                // The old length is read before the assignment, so a rebuild also runs when the
                // filter is shortened below three characters.
                var previousLength = _filterByName.Length;
                SetValue(ref _filterByName, value);
                // Filters of one or two characters are ignored. Typing "V" and then "Va" does
                // nothing; "Val" rebuilds with the filter. Deleting back to "Va" rebuilds again
                // because the old length was 3, and the tree is then unfiltered.
                if (_filterByName.Length > 2 || previousLength > 2)
                {
                    RebuildTreeItems();
                }
            }
        }

        /// <summary>
        /// Sets IsChecked on every item node of the current tree, both grouped and loose. It does
        /// not rebuild, so nodes created by a later rebuild do not receive the value.
        /// </summary>
        public bool IsAllItemsChecked
        {
            get => _isAllItemsChecked;
            set
            {
                SetValue(ref _isAllItemsChecked, value);
                // The casts hold because RebuildTreeItems fills Forms only with
                // CopyItemSettingsFormViewModel nodes, whose groups and items are copy-settings
                // types.
                foreach (CopyItemSettingsFormViewModel rootItem in Forms)
                {
                    foreach (CopyItemSettingsGroupViewModel groupItem in rootItem.Groups)
                    {
                        foreach (CopyItemSettingsItemViewModel item in groupItem.Items)
                        {
                            item.IsChecked = _isAllItemsChecked;
                        }
                    }
                    foreach (CopyItemSettingsItemViewModel item in rootItem.Items)
                    {
                        item.IsChecked = _isAllItemsChecked;
                    }
                }
            }
        }
        /// <summary>
        /// Свойства копируемого объекта
        /// </summary>
        public ObservableCollection<CopyItemPropertyViewModel> SourceProperties { get; private set; } = new ObservableCollection<CopyItemPropertyViewModel>();

        /// <summary>
        /// Команда "Скопировать"
        /// </summary>
        public ICommand CopyCommand { get; set; }

        #endregion

        #region Конструктор

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="source">Источник копирования</param>
        /// <param name="project">Проект</param>
        public CopyItemSettingsDialogViewModel(IFormItemViewModel source, BaseViewModel project)
        {
            // The base parameterless constructor has already created Forms and SaveCommand; this
            // body adds the copy-specific state.
            SourceProperties = new ObservableCollection<CopyItemPropertyViewModel>();

            // Команда копирования
            CopyCommand = new ViewCommand(ExecuteCopy, CanExecuteCopy);

            // Источник копирования
            Source = source;

            // Проект
            _project = project;

            // Выбранные копируемые свойства
            SourceProperties.Clear();
            // Only members whose XLSheetColumn attribute is found become rows, in GetMembers
            // order, and each row starts unselected.
            foreach (MemberInfo member in source.GetMembers())
            {
                XLSheetColumnAttribute propertyAttribute = member.GetMemberAttribute<XLSheetColumnAttribute>();
                if (propertyAttribute != null)
                {
                    var itemProperty = new CopyItemPropertyViewModel(propertyAttribute, member);
                    SourceProperties.Add(itemProperty);
                }
            }

            // Запустить перестраивание дерева
            RebuildTreeItems();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Показать форму
        /// </summary>
        public static void Show(IFormItemViewModel source, BaseViewModel project)
        {
            var view = new CopyItemSettingsView(new CopyItemSettingsDialogViewModel(source, project));
            view.Owner = Application.Current.MainWindow;
            var result = view.ShowDialog();
        }

        /// <summary>
        /// Перестроить объекты дерева
        /// </summary>
        private void RebuildTreeItems()
        {
            this.Forms.Clear();
            foreach (var project in _project.GetForms())
            {
                var rootItem = new CopyItemSettingsFormViewModel((Model.Form.Interface.IFormViewModel)project, this);
                rootItem.AddItems();
                // A form whose filtered groups and items are all empty is left out of the tree.
                if (rootItem.TreeItems.Count > 0)
                    this.Forms.Add(rootItem);
            }
            // Selects the first form that holds an item again, which also replaces the shared
            // static SelectedItem.
            DefaultSelected();
        }

        /// <summary>
        /// Проверить элемент формы на содержание выбранных свойств
        /// </summary>
        /// <param name="item">Элемент формы</param>
        public bool CheckItemContainsAllSelectedProperties(IFormItemViewModel item)
        {
            // Target members come from the same XLSheetColumn filter used for the source rows.
            var properties = CopyItemPropertyViewModel.GetAllMembers(item);
            var result = true;
            foreach (var selectedProperty in SourceProperties)
            {
                // Unselected rows are ignored, so when no row is selected every item passes. The
                // test is List.Contains, which compares MemberInfo objects by equality.
                if (selectedProperty.IsSelected && !properties.Contains(selectedProperty.ItemProperty))
                {
                    result = false;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Условие копирования
        /// </summary>
        /// <param name="parameter">Параметр</param>
        /// <returns>true, если выбрано хотя бы одно свойство и отмечен хотя бы один объект</returns>
        private bool CanExecuteCopy(object parameter)
        {
            // The property test runs first, and when no row is selected the && skips the tree
            // walk.
            return SourceProperties.Any(e => e.IsSelected) && IsAnyItemChecked();
        }

        /// <summary>
        /// Скопировать
        /// </summary>
        /// <param name="parameter">Параметр</param>
        private void ExecuteCopy(object parameter)
        {
            // Перебор выбранных свойств
            var selectedProperties = SourceProperties.Where(e => e.IsSelected == true);
            // Keyed by member; Dictionary.Add throws ArgumentException if two selected rows carry
            // the same member.
            var properties = new Dictionary<MemberInfo, CopyItemPropertyViewModel>();
            foreach (var property in selectedProperties)
            {
                properties.Add(property.ItemProperty, property);
            }
            // Loose items are visited before grouped ones. These loops do not test IsChecked
            // themselves, so every listed item gets the call.
            foreach (CopyItemSettingsFormViewModel rootItem in Forms)
            {
                foreach (CopyItemSettingsItemViewModel itemItem in rootItem.Items)
                {
                    itemItem.CopyProperties(Source, properties);
                }
                foreach (CopyItemSettingsGroupViewModel groupItem in rootItem.Groups)
                {
                    foreach (CopyItemSettingsItemViewModel itemItem in groupItem.Items)
                    {
                        itemItem.CopyProperties(Source, properties);
                    }
                }
            }
            // Shown once, after all items are visited; an exception from any CopyProperties call
            // ends the method before this line.
            MessageBox.Show("Копирование завершено", "Копирование", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// Проверить наличие кадого хотябы одного объекта отмеченного для копирования
        /// </summary>
        private bool IsAnyItemChecked()
        {
            // Returns on the first checked item found, taking each form's loose items before its
            // groups; an empty tree gives false.
            foreach (CopyItemSettingsFormViewModel rootItem in Forms)
            {
                foreach (CopyItemSettingsItemViewModel itemItem in rootItem.Items)
                {
                    if (itemItem.IsChecked)
                    {
                        return true;
                    }
                }
                foreach (CopyItemSettingsGroupViewModel groupItem in rootItem.Groups)
                {
                    foreach (CopyItemSettingsItemViewModel itemItem in groupItem.Items)
                    {
                        if (itemItem.IsChecked)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        #endregion
    }
}
