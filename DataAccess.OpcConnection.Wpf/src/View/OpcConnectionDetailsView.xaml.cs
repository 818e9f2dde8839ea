/*
 * Hosts the connection-details view model in a modal window owned by the main window, and turns
 * its save and cancel callbacks into the dialog result that Edit returns.
 */
using DataAccess.OpcConnection.Wpf.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace DataAccess.OpcConnection.Wpf.View
{
    /// <summary>
    /// Логика взаимодействия для OpcConnectionDetailsView.xaml
    /// </summary>
    public partial class OpcConnectionDetailsView : Window
    {
        public OpcConnectionDetailsView(OpcConnectionDetailsViewModel viewModel)
        {
            // Setting DialogResult on a window shown by ShowDialog closes it, so Save closes the
            // window and reports true, and Cancel closes it and reports false.
            viewModel.SaveAction = () => DialogResult = true;
            viewModel.CancelAction = () => DialogResult = false;

            DataContext = viewModel;
            InitializeComponent();
        }

        public static bool? Edit(OpcConnectionDetailsViewModel viewModel)
        {
            var window = new OpcConnectionDetailsView(viewModel)
            {
                Owner = Application.Current.MainWindow,
            };
            return window.ShowDialog();
        }
    }
}
