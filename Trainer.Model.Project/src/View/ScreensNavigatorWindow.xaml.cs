/*
 * A window that shows a TopScreenViewModel. It takes the window under the mouse as its owner,
 * moves to the cursor on first activation and hides its minimize and maximize buttons once its
 * native window exists.
 */
using Shared.Helpers;
using System;
using System.Windows;
using Trainer.Model.Project.ViewModel;

namespace Trainer.Model.Project.View
{
    /// <summary>
    /// Логика взаимодействия для ScreensNavigatorWindow.xaml
    /// </summary>
    public partial class ScreensNavigatorWindow : Window
    {
        #region Data

        private TopScreenViewModel _viewModel;

        #endregion


        #region Properties

        public TopScreenViewModel ViewModel
        {
            get { return _viewModel; }
        }

        #endregion


        #region Constructor

        public ScreensNavigatorWindow(TopScreenViewModel viewModel)
        {
            _viewModel = viewModel;
            // The DataContext is set before InitializeComponent, so the XAML bindings resolve
            // against the view model from the first load.
            DataContext = _viewModel;
            InitializeComponent();
            Activated += WindowActivatedHandler;
            SourceInitialized += SourceInitializedHandler;
        }

        #endregion


        #region Methods

        /// <summary>
        /// Only builds the window and sets its Owner; the caller still has to display it.
        /// </summary>
        public static ScreensNavigatorWindow Show(TopScreenViewModel topScreen)
        {
            return new ScreensNavigatorWindow(topScreen) { Owner = WindowsHelper.GetWindowFromMousePosition() }; 
        }

        #endregion


        #region Handlers

        /// <summary>
        /// Unsubscribes itself, so the move to the cursor happens only on the first activation and
        /// later activations keep the window where it is.
        /// </summary>
        private void WindowActivatedHandler(object sender, EventArgs e)
        {
            WindowsPosition.MoveToMouseCursor(this);
            Activated -= WindowActivatedHandler;
        }

        /// <summary>
        /// SourceInitialized is raised once the native window handle exists, which is required
        /// before the caption buttons can be changed. The handler then detaches.
        /// </summary>
        private void SourceInitializedHandler(object sender, EventArgs e)
        {
            WindowsHelper.HideMinimizeAndMaximizeButtons(this);
            SourceInitialized -= SourceInitializedHandler;
        }

        #endregion
    }
}
