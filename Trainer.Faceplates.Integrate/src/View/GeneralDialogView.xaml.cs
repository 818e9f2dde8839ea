/*
 * Window that shows one faceplate view model and takes part in the pin bookkeeping of
 * FaceplateWindowSlot. Show creates it, registers it as unpinned and sets IsPinnable; the static
 * PinnedFaceplatesCollectionChanged event keeps IsPinnable current while the window is open, and
 * closing detaches the trend, removes both handlers and releases the slot.
 */
using System.Windows;
using Shared.Helpers;
using Trainer.Faceplates.Base;
using Trainer.Faceplates.Base.ViewModel;

namespace Trainer.Faceplates.Integrate.View
{
    /// <summary>
    /// Interaction logic for GeneralDialogView.xaml
    /// </summary>
    public partial class GeneralDialogView : Window
    {
        private BaseControlProcessViewModel _viewModel;

        public BaseControlProcessViewModel ViewModel => _viewModel;

        public GeneralDialogView(BaseControlProcessViewModel viewModel)
        {
            // The owner is taken from the window under the mouse cursor, and ClosedHandler
            // reactivates it.
            Owner = WindowsHelper.GetWindowFromMousePosition();
            _viewModel = viewModel;
            this.DataContext = _viewModel;
            Closed += ClosedHandler;
            // This is a static event, so it holds a reference to the window until the handler is
            // removed in ClosedHandler.
            FaceplateWindowSlot.PinnedFaceplatesCollectionChanged += PinnedFaceplatesCollectionChangedHandler;
            InitializeComponent();
        }

        private void ClosedHandler(object sender, System.EventArgs e)
        {
            // Lets the trend release its plot model before the window goes away; skipped when
            // there is no trend or no detach action.
            ViewModel.Trend?.DetachPlotModel?.Invoke();
            FaceplateWindowSlot.PinnedFaceplatesCollectionChanged -= PinnedFaceplatesCollectionChangedHandler;
            Closed -= ClosedHandler;
            FaceplateWindowSlot.Close(this);
            Owner?.Activate();
        }

        private void PinnedFaceplatesCollectionChangedHandler(object sender, System.EventArgs e)
        {
            ViewModel.IsPinnable = FaceplateWindowSlot.CheckPinnable(this);
        }

        /// <summary>
        /// Local pin state, flipped only after the slot accepts a pin or unpin.
        /// </summary>
        private bool _pinned;

        private void PinClickHandler(object sender, RoutedEventArgs e)
        {
            // When the window is not pinned and the slot rejects it, the method returns without
            // touching _pinned.
            if (_pinned)
                FaceplateWindowSlot.Unpin(this);
            else if (FaceplateWindowSlot.CheckPinnable(this))
                FaceplateWindowSlot.Pin(this);
            else
                return;
            _pinned = !_pinned;
        }

        /// <summary>
        /// Creates and registers the window but does not display it; the caller still has to show
        /// it.
        /// </summary>
        public static GeneralDialogView Show(BaseControlProcessViewModel viewModel)
        {
            var window = new GeneralDialogView(viewModel);
            FaceplateWindowSlot.AddUnpinnedFaceplate(window);
            viewModel.IsPinnable = FaceplateWindowSlot.CheckPinnable(window);
            return window;
        }
    }
}
