/*
 * Builds a tree of project forms, their groups and their items, shows it modally and returns the
 * picked item. Selection travels through the static SelectedItem, which the node setters write.
 * Save is enabled only when that node is an item, and saving runs the close action the window
 * supplied, which ends ShowDialog with true. Because SelectedItem is static, each new dialog
 * instance clears it before building the tree.
 */
using Shared.MvvmHelpers;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using Trainer.Model.Form.Interface;
using Trainer.Model.Item.Interfaces;
using Trainer.Model.ViewModel;
using Trainer.SelectedDialogs.SelectedItemDialog.View;

namespace Trainer.SelectedDialogs.SelectedItemDialog.ViewModel
{
    /// <summary>
    /// Класс модели представления выбора объекта проекта
    /// </summary>
    public class SelectedItemDialogViewModel : ViewModelBase
    {
        #region Static Props
        /// <summary>
        /// Written by SelectedBaseViewModel.Selected whenever a node is selected; read by Show and
        /// CanExecuteSave.
        /// </summary>
        public static SelectedBaseViewModel? SelectedItem { get; set; }
        #endregion

        #region Свойства

        /// <summary>
        /// Формы
        /// </summary>
        public ObservableCollection<SelectedFormViewModel> Forms { get; private set; } = new ObservableCollection<SelectedFormViewModel>();

        /// <summary>
        /// Assigned by the window constructor; while it is null, Save does nothing.
        /// </summary>
        public Action? CloseAction { get; set; }

        /// <summary>
        /// Сохранит
        /// </summary>
        public ICommand SaveCommand { get; set; }
        #endregion

        #region Methods
        public SelectedItemDialogViewModel()
        {
            SaveCommand = new ViewCommand(ExecuteSave, CanExecuteSave);
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="project">Проект</param>
        public SelectedItemDialogViewModel(BaseViewModel project) : this()
        {
            SelectedItem = null;
            // Добавить формы
            foreach (var form in project.GetForms())
            {
                // The cast throws InvalidCastException if GetForms yields an object that is not an
                // IFormViewModel.
                var selectForm = new SelectedFormViewModel((IFormViewModel)form);
                selectForm.AddItems();
                Forms.Add(selectForm);
            }
            // Runs after all forms are filled, because it looks inside their groups and items.
            DefaultSelected();
        }

        /// <summary>
        /// Показать форму
        /// </summary>
        public static IFormItemViewModel? Show(BaseViewModel project)
        {
            var view = new SelectedItemView(new SelectedItemDialogViewModel(project));
            view.Owner = Application.Current.MainWindow;
            var result = view.ShowDialog();
            // A null or false result, as when the window is closed without Save, yields null.
            if (result.HasValue && result.Value)
            {
                // A selected group or form node also yields null.
                if (SelectedItem is SelectedItemViewModel selectedItemViewModel)
                {
                    return selectedItemViewModel.Item;
                }
            }
            return null;
        }

        /// <summary>
        /// Условия сохранения
        /// </summary>
        /// <param name="parameter">Параметр</param>
        /// <returns>true, если выбран объект формы</returns>
        private bool CanExecuteSave(object parameter)
        {
            return (SelectedItem != null) && (SelectedItem is SelectedItemViewModel);
        }

        /// <summary>
        /// Сохранить
        /// </summary>
        /// <param name="parameter">Параметр</param>
        private void ExecuteSave(object parameter)
        {
            CloseAction?.Invoke();
        }

        /// <summary>
        /// Selects the first form that holds at least one item, checking its groups before its
        /// loose items. Forms with no items are skipped, and if no form has an item, nothing is
        /// selected. The selected node is the form rather than an item, so Save stays disabled
        /// until the user picks an item.
        /// </summary>
        protected void DefaultSelected()
        {
            foreach (SelectedFormViewModel form in Forms)
            {
                foreach (SelectedGroupViewModel group in form.Groups)
                {
                    foreach (SelectedItemViewModel item in group.Items)
                    {
                        form.Selected = true;
                        return;
                    }
                }
                foreach (SelectedItemViewModel item in form.Items)
                {
                    form.Selected = true;
                    return;
                }
            }
        }
        #endregion
    }
}
