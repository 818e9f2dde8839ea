/*
 * Creates the view model, gives it callbacks that close and return this window, and makes it the
 * data context before the XAML loads.
 */
using System.Windows;
using System.Windows.Controls;

namespace Trainer.App.OneForm
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainViewModel ViewModel { get; }

        public MainWindow()
        {
            ViewModel = new MainViewModel();

            ViewModel.Close = () =>
            {
                this.Close();
            };

            ViewModel.GetWindow = () =>
            {
                return this;
            };

            // Set before InitializeComponent, so XAML bindings find the view model when they are
            // first created.
            this.DataContext = ViewModel;

            InitializeComponent();
        }
    }
}
