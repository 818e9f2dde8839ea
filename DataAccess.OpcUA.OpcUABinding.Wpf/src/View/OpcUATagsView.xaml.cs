/*
 * Shows the tag picker as a modal window over a client connection and returns the chosen tag's
 * path as a binding. The constructor maps the view model's save and cancel actions onto the dialog
 * result. GetBinding reads the selection only after the window has closed.
 */
using DataAccess.CommonBinding;
using DataAccess.OpcUA.OpcUABinding.Wpf.ViewModel;
using DataAccess.OpcUA.OpcUAClient;
using System;
using System.Windows;
using System.Windows.Controls;

namespace DataAccess.OpcUA.OpcUABinding.Wpf.View
{
    /// <summary>
    /// Interaction logic for OpcUATagsView.xaml
    /// </summary>
    public partial class OpcUATagsView : Window
    {
        public OpcUATagsContainerViewModel ViewModel { get; }

        public OpcUATagsView(OpcUAClientConnection client)
        {
            ViewModel = new OpcUATagsContainerViewModel(client);
            // Setting DialogResult closes a window opened with ShowDialog, so Save ends the dialog
            // with true and Cancel ends it with false.
            ViewModel.SaveAction = new Action(() =>
            {
                DialogResult = true;
            });
            ViewModel.CancelAction = new Action(() =>
            {
                DialogResult = false;
            });
            DataContext = ViewModel;
            InitializeComponent();
        }

        public static TagBinding GetBinding(OpcUAClientConnection client)
        {
            var window = new OpcUATagsView(client);
            window.Owner = Application.Current.MainWindow;
            var result = window.ShowDialog();
            
            // Only an explicit true counts as a save; a saved dialog with no selected item still
            // returns null.
            if (result.HasValue &&
                result.Value)
            {
                var item = window.ViewModel.GetSelectedItem();
                if (item != null)
                {
                    var binding = new TagBinding();
                    binding.Source = item.Path;
                    return binding;
                }
            }

            return null;
        }

        private void OpcTreeViewSelectedHandler(object sender, RoutedEventArgs e)
        {
            // lets the treeview control auto scroll when used by Keyboard.
            var item = e.OriginalSource as FrameworkElement;
            item.BringIntoView();
            item.UpdateLayout();
            // BringIntoView and UpdateLayout run first so this position relative to the scroll
            // viewer reflects the current layout.
            var location = item.TranslatePoint(new Point(0, 0), OpcTreeViewScroll);

            // make sure the treeview does not scroll to left.
            if (OpcTreeViewScroll.ActualHeight < location.Y || location.Y < 0)
            {
                // Aligns the item's top with the viewport top; for example, an offset of 100 with
                // the item at Y = -30 scrolls to 70.
                OpcTreeViewScroll.ScrollToVerticalOffset(OpcTreeViewScroll.VerticalOffset + location.Y);
            }
        }
    }
}
