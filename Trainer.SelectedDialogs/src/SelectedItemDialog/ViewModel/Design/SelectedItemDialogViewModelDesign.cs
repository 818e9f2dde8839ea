/*
 * Supplies a fixed sample tree with the same Forms, SaveCommand and CloseAction members as
 * SelectedItemDialogViewModel, so a view bound to it shows data without a project. GetForms builds
 * four sample items of different kinds, places them in one form and wraps that form in a single
 * SelectedFormViewModel. Save is always enabled and its handler has an empty body.
 */
using Shared.MvvmHelpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Trainer.Model.Form.ViewModel;
using Trainer.Model.Item.Interfaces;
using Trainer.Model.Item.Library.BlockArrow.ViewModel.Design;
using Trainer.Model.Item.Library.Button.ViewModel.Design;
using Trainer.Model.Item.Library.TextLabel.ViewModel.Design;
using Trainer.Model.Item.Library.Valve.ViewModel.Design;

namespace Trainer.SelectedDialogs.SelectedItemDialog.ViewModel.Design
{
    /// <summary>
    /// Not derived from ViewModelBase, so its own members raise no change notifications. The Forms
    /// initializer is replaced in the constructor by a collection built from GetForms, so each
    /// instance gets fresh sample objects.
    /// </summary>
    public class SelectedItemDialogViewModelDesign
    {
        #region Auto props

        /// <summary>
        /// Never assigned inside this class, and ExecuteSave does not call it.
        /// </summary>
        public Action? CloseAction { get; set; }

        public ICommand SaveCommand { get; set; }

        #endregion

        #region Свойства

        /// <summary>
        /// Формы
        /// </summary>
        public ObservableCollection<SelectedFormViewModel> Forms { get; private set; } = new ObservableCollection<SelectedFormViewModel>();

        #endregion

        #region Конструкторы

        /// <summary>
        /// Конструктор
        /// </summary>
        public SelectedItemDialogViewModelDesign()
        {
            // Формы и объекты
            Forms = new ObservableCollection<SelectedFormViewModel>(GetForms());

            // Команда "Сохранить"
            SaveCommand = new ViewCommand(ExecuteSave, CanExecuteSave);
        }

        #endregion

        /// <summary>
        /// Условие сохранения
        /// </summary>
        /// <param name="parameter">Параметр, передаваемый от контрола</param>
        private bool CanExecuteSave(object parameter)
        {
            // Always true, so a Save button bound here is always enabled.
            return true;
        }

        /// <summary>
        /// Сохранить
        /// </summary>
        /// <param name="parameter">Параметр, передаваемый от контрола</param>
        private void ExecuteSave(object parameter)
        {

        }

        /// <summary>
        /// Очистить
        /// </summary>
        public void Clear()
        {
        }

        #region Lines

        private void FormCloseTabEventHandler(object sender, EventArgs args) { }

        private void OpenTabFormEventHandler(object sender, EventArgs args) { }

        private void TransitionToFormEventHandler(object sender, CustomEventArgs.TransitionToFormEventArgs args) { }

        private void BackwardToFormEventHandler(object sender, EventArgs args) { }

        private void ForwardToFormEventHandler(object sender, EventArgs args) { }

        private void PreviousToFormEventHandler(object sender, EventArgs args) { }

        private void NextToFormEventHandler(object sender, EventArgs args) { }

        private void AcknowledgeAllEventHandler(object sender, EventArgs args) { }

        private void ToAssociatedFormEventHandler(object sender, EventArgs args) { }
        #endregion

        #region Methods

        /// <summary>
        /// Получить формы
        /// </summary>
        /// <returns>Список форм</returns>
        public List<SelectedFormViewModel> GetForms()
        {
            #region Объекты формы
            // Клапан
            var valveFormItemViewModel = new ValveViewModelDesign
            {
                Name = "Valve",
                ItemColor = Colors.Fuchsia,
                ItemWidth = 50,
                ItemHeight = 50,
                X = 1,
                Y = 1,
                ZIndex = 0
            };

            // Блок-стрелка
            var blockArrowFormItemViewModelDesign1 = new BlockArrowViewModelDesign
            {
                Name = "BlockArrow",
                ItemColor = Colors.DarkOrange,
                ItemWidth = 250,
                ItemHeight = 50,
                X = 1,
                Y = 52,
                ZIndex = 0,
                // Дополнительные настройки
                BodySize = 0.2,
                HeadAngle = 30,
            };

            // Кнопка
            var buttonFormItemViewModel = new ButtonViewModelDesign
            {
                Name = "Button",
                ItemColor = Colors.SkyBlue,
                ItemWidth = 75,
                ItemHeight = 25,
                X = 1,
                Y = 103,
                ZIndex = 0,
                // Дополнительные настройки
                Text = "Button",
                FontFamilyName = new FontFamily("Segoe UI"),
                FontSize = 12,
                TextFontWeight = FontWeights.Normal,
                TextFontStyle = FontStyles.Normal,
                ButtonClickMode = System.Windows.Controls.ClickMode.Press,
                BorderColor = Colors.Black,
                BorderThickness = 1,
            };

            // Текстовая метка
            var textLabelFormItemViewModel = new TextLabelViewModelDesign
            {
                Name = "TextLabel1",
                ItemColor = Colors.BlueViolet,
                ItemWidth = 50,
                ItemHeight = 15,
                X = 300,
                Y = 300,
                ZIndex = 0,
                // Дополнительные настройки
                Text = "TestText",
                FontFamilyName = new FontFamily("Times New Roman"),
                FontSize = 16,
                TextFontWeight = FontWeights.SemiBold,
                TextFontStyle = FontStyles.Italic
            };
            #endregion

            #region Форма
            // Форма
            var formViewModelDesign = new BaseFormViewModel
            {
                Name = "Form1",
                FormColor = Colors.Black,
                FormWidth = 1920,
                FormHeight = 500,
                Expanded = true
            };

            // Первый уровень

            formViewModelDesign.Items.Add(valveFormItemViewModel);
            // The valve, added just above, comes first; the form's Items then keep this order:
            // block arrow, button, text label. The first three items stack in one column at X = 1
            // with a one-unit gap: Y = 1, then 1 + 50 + 1 = 52, then 52 + 50 + 1 = 103. The label
            // sits apart at (300, 300).
            formViewModelDesign.Items.Add(blockArrowFormItemViewModelDesign1);
            formViewModelDesign.Items.Add(buttonFormItemViewModel);
            formViewModelDesign.Items.Add(textLabelFormItemViewModel);
            #endregion
            // The form is wrapped without a call to AddItems, so the node's Groups, Items and
            // TreeItems stay empty and only the form appears as a node. Its Name reads the form's
            // Name, so the node is labelled Form1, and the four items stay reachable through
            // Form.Items.
            return new List<SelectedFormViewModel>()
            {
                new SelectedFormViewModel(formViewModelDesign)
            };
        }
        #endregion
    }
}
