/*
 * Code-behind for the modal dialog that edits an MQ connection. The constructor points the view
 * model's save and cancel actions at DialogResult, so either command closes the dialog. Edit opens
 * it over the main window and blocks until it closes.
 */
namespace Trainer.MQ.Connection.Wpf.View
{
    using System.Windows;
    using Trainer.MQ.Connection.Wpf.ViewModel;

    /// <summary>
    /// Interaction logic for MqConnectionDetailsView.xaml
    /// </summary>
    public partial class MqConnectionDetailsView : Window
    {
        public MqConnectionDetailsView(MqConnectionDetailsViewModel viewModel)
        {
            // Setting DialogResult on a window opened with ShowDialog closes it. These lambdas tie
            // the view model's commands to closing this particular window.
            viewModel.SaveAction = () =>
            {
                this.DialogResult = true;
            };
            viewModel.CancelAction = () =>
            {
                this.DialogResult = false;
            };
            // DataContext is assigned before InitializeComponent, so the bindings created while
            // the XAML loads already have the view model to bind to.
            DataContext = viewModel;
            this.InitializeComponent();
        }

        public static void Edit(MqConnectionDetailsViewModel viewModel)
        {
            var view = new MqConnectionDetailsView(viewModel)
            {
                Owner = Application.Current.MainWindow
            };
            // Blocks the caller, which is ExecuteEditConnection in the view model, until Save or
            // Cancel sets DialogResult.
            view.ShowDialog();
        }
    }
}
