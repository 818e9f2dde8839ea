/*
 * Shows a modal tag picker over an MQ client connection and turns the chosen item into a
 * TagBinding. The constructor builds the container view model and gives it close callbacks that
 * set DialogResult, plus the window's Dispatcher.Invoke. It then sets the view model as
 * DataContext before InitializeComponent, so bindings resolve against it. GetBinding opens the
 * window owned by the main window and asks for the selected item only when the dialog result is
 * true.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using DataAccess.CommonBinding;
using DataAccess.MqBinding.Wpf.ViewModel;

namespace DataAccess.MqBinding.Wpf.View
{
    /// <summary>
    /// Interaction logic for MqTagsView.xaml
    /// </summary>
    public partial class MqTagsView : Window
    {
        public MqTagsContainerViewModel ViewModel { get; }

        public MqTagsView(MqClient.MqClientConnection client)
        {
            ViewModel = new MqTagsContainerViewModel(client);
            ViewModel.SaveAction = () => DialogResult = true;
            ViewModel.CancelAction = () => DialogResult = false;
            // Setting this also handles a root reply that may already have arrived before the
            // window existed.
            ViewModel.DispatcherInvoke = Dispatcher.Invoke;
            DataContext = ViewModel;
            InitializeComponent();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Stops the view model's polling timer whenever the window closes, including through
            // the close button.
            ViewModel?.Cancel();
            base.OnClosing(e);
        }

        public static TagBinding GetBinding(MqClient.MqClientConnection client)
        {
            MqTagsView wnd = new MqTagsView(client)
            {
                Owner = Application.Current.MainWindow
            };

            bool? result = wnd.ShowDialog();
            if (result == true)
            {
                MqTagsItemViewModel item = wnd.ViewModel.GetSelectedItem();
                if (item != null)
                    return new TagBinding { Source = item.Path };
            }
            return null;
        }

        private void MqTreeViewSelectedHandler(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource is FrameworkElement el)
            {
                el.BringIntoView();
                // Forces layout after BringIntoView so TranslatePoint reads the element's current
                // position.
                el.UpdateLayout();
                Point pt = el.TranslatePoint(new Point(0, 0), MqTreeViewScroll);
                // pt.Y is the element's top relative to the scroll viewer. When that top lies
                // outside the viewport, the offset moves by pt.Y so the top lands at the
                // viewport's top. For example, offset 200, pt.Y 350 and ActualHeight 300 scroll to
                // 550.
                if (MqTreeViewScroll.ActualHeight < pt.Y || pt.Y < 0)
                    MqTreeViewScroll.ScrollToVerticalOffset(MqTreeViewScroll.VerticalOffset + pt.Y);
            }
        }
    }
}
