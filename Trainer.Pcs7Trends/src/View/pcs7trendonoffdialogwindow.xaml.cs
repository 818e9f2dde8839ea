/*
 * Closes this modal dialog from its OK and Cancel buttons, handing true or false back to the
 * ShowDialog caller.
 */
using System.Windows;

namespace Trainer.Pcs7Trends.View
{
    /// <summary>
    /// Interaction logic for Pcs7TrendOnOffDialogWindow.xaml
    /// </summary>
    public partial class Pcs7TrendOnOffDialogWindow : Window
    {
        public Pcs7TrendOnOffDialogWindow()
        {
            InitializeComponent();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window opened with ShowDialog.
            DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
