/*
 * Closes the time-interval dialog with true only when the view model's ValidateAll returns a null
 * or empty message; Cancel closes with false.
 */
using Trainer.Pcs7Trends.ViewModel;
using System.Windows;

namespace Trainer.Pcs7Trends.View
{
    /// <summary>
    /// Interaction logic for TrendSelectTimeIntervalWindow.xaml
    /// </summary>
    public partial class TrendSelectTimeIntervalWindow : Window
    {
        public TrendSelectTimeIntervalWindow()
        {
            InitializeComponent();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // Without the expected view model, OK does nothing and the window stays open.
            if (this.DataContext is not TrendSelectTimeIntervalViewModel vm)
                return;

            var res = vm.ValidateAll();
            // A non-empty result counts as a validation failure and leaves the window open.
            if (string.IsNullOrEmpty(res))
                this.DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
