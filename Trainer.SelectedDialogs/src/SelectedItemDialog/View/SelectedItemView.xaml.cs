/*
 * Hosts the item selection dialog: the view model is bound as DataContext before the XAML loads,
 * and the window gives it a close action.
 */
using System.ComponentModel;
using System.Windows;
using Trainer.SelectedDialogs.SelectedItemDialog.ViewModel;

namespace Trainer.SelectedDialogs.SelectedItemDialog.View
{
    /// <summary>
    /// Интерфейсная логика для SelectedItemView.xaml
    /// </summary>
    public partial class SelectedItemView : Window
    {
        public SelectedItemView(SelectedItemDialogViewModel viewModel)
        {
            // Setting DialogResult to true closes the modal window and makes ShowDialog return
            // true.
            viewModel.CloseAction = new System.Action(new System.Action(() => { this.DialogResult = true; }));
            DataContext = viewModel;
            InitializeComponent();
        }

        /// <summary>
        /// Событие перед закрытием окна
        /// </summary>
        /// <param name="e">События отмены</param>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
        }
    }
}
