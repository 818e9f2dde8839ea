/*
 * Opens a modal window where the user picks one OPC tag from the server's browse tree, and turns
 * that pick into a TagBinding. The view model's save and cancel actions set DialogResult, which
 * closes the dialog and returns the outcome to GetBinding. The tree's selection handler keeps the
 * chosen node visible in the scroll viewer.
 */
using System.Windows;
using System.Windows.Controls;
using Opc.Da;
using DataAccess.CommonBinding;
using DataAccess.OpcBinding.Wpf.ViewModel;
using DataAccess.OpcClient;

namespace DataAccess.OpcBinding.Wpf.View
{
    /// <summary>
    ///     Interaction logic for OpcTagsView.xaml
    /// </summary>
    public partial class OpcTagsView : Window
    {
        public OpcTagsContainerViewModel ViewModel { get; }

        public OpcTagsView(OpcClientConnection client)
        {
            ViewModel = new OpcTagsContainerViewModel(client);
            // Setting DialogResult closes a window shown with ShowDialog, so these two actions end
            // the dialog.
            ViewModel.SaveAction = () =>
            {
                DialogResult = true;
            };
            ViewModel.CancelAction = () =>
            {
                DialogResult = false;
            };
            DataContext = ViewModel;
            InitializeComponent();
        }

        public static TagBinding GetBinding(OpcClientConnection client)
        {
            var view = new OpcTagsView(client);
            view.Owner = Application.Current.MainWindow;
            var result = view.ShowDialog();

            // The method returns null when the dialog is cancelled or closed without a result. It
            // also returns null when the user saves with no item selected. Otherwise the binding
            // source is the item's Path.
            if (result.HasValue && result.Value)
            {
                var selectedItem = view.ViewModel.GetSelectedItem();
                if (selectedItem != null)
                {
                    return new TagBinding
                    {
                        Source = selectedItem.Path
                    };
                }
            }

            return null;
        }

        private void OpcTreeViewSelectedHandler(object sender, RoutedEventArgs e)
        {
            var source = e.OriginalSource as FrameworkElement;
            source.BringIntoView();
            source.UpdateLayout();
            // UpdateLayout makes the translated point current, so p.Y is the element's top
            // relative to the scroll viewer. When that top lies above or below the viewport, the
            // offset shifts by p.Y. For example, an offset of 200 with p.Y of -40 becomes 160,
            // which puts the element at the top.
            var p = source.TranslatePoint(new Point(0, 0), OpcTreeViewScroll);
            if (OpcTreeViewScroll.ActualHeight < p.Y || p.Y < 0)
            {
                OpcTreeViewScroll.ScrollToVerticalOffset(OpcTreeViewScroll.VerticalOffset + p.Y);
            }
        }
    }
}
