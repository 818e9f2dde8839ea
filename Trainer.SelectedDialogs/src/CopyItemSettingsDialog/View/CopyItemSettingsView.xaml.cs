/*
 * Hosts the copy-settings dialog: the window gives its view model a close action that sets
 * DialogResult to true, then binds the view model as DataContext before the XAML loads.
 */
using System.ComponentModel;
using System.Windows;
using Trainer.SelectedDialogs.CopyItemSettingsDialog.ViewModel;

namespace Trainer.SelectedDialogs.CopyItemSettingsDialog.View
{
    /// <summary>
    /// Интерфейсная логика для CopyItemSettingsView.xaml
    /// </summary>
    public partial class CopyItemSettingsView : Window
    {
        public CopyItemSettingsView(CopyItemSettingsDialogViewModel viewModel)
        {
            // Setting DialogResult closes the modal window; the copy dialog's Show does not use
            // the returned result.
            viewModel.CloseAction = new System.Action(new System.Action(() => { this.DialogResult = true; }));
            this.DataContext = viewModel;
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
