/*
 * Builds the view model, hands it callbacks that close or return this window, then binds it as
 * data context before loading the XAML.
 */
using System.Windows;
using Trainer.App.Viewer.Siemens;

namespace Trainer.App.Viewer
{
    public partial class MainWindow : Window
    {
        public MainViewModel ViewModel { get; }

        public MainWindow()
        {
            ViewModel = new MainViewModel();

            ViewModel.Close = () =>
            {
                Close();
            };

            ViewModel.GetWindow = () =>
            {
                return this;
            };

            // Assigned before InitializeComponent, so the XAML's bindings already have the view
            // model when they are created.
            DataContext = ViewModel;

            InitializeComponent();
        }
    }
}
