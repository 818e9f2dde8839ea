/*
 * Keeps at most one acknowledgement window open through a static reference, so Show reuses and
 * flashes the open window if it has an owner and otherwise builds a new one. Closing clears that
 * reference and re-activates the owner.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Shared.Helpers;
using Trainer.Acks.Base.ViewModels;

namespace Trainer.Acks.Integrate.View;

public partial class CommonAckView : Window
{
    public AckBaseViewModel ViewModel => _viewModel;

    private static CommonAckView _ackView;
    private AckBaseViewModel _viewModel;

    public CommonAckView(AckBaseViewModel viewModel)
    {
        Owner = WindowsHelper.GetWindowFromMousePosition();
        viewModel.Close = Close;
        _viewModel = viewModel;
            
        DataContext = _viewModel;
            
        Closed += ClosedHandler;
            
        InitializeComponent();
    }

    private static bool ActivateAck(Window ack)
    {
        // A window with no Owner counts as not open, so Show builds a new one.
        return ack != null && ack.Owner != null && WindowFlashActivate(ack);
    }
    
    private static bool WindowFlashActivate(Window ack)
    {
        var result = ack.Activate();

        // Hide and Show go through the dispatcher while the 300 ms wait runs on a pool thread, so
        // the UI thread stays free during the flash.
        Task.Run(() =>
        {
            Application.Current.Dispatcher.Invoke(ack.Hide);
            Thread.Sleep(300);
            Application.Current.Dispatcher.Invoke(ack.Show);
        });

        return result;
    }

    private void ClosedHandler(object sender, EventArgs e)
    {
        Closed -= ClosedHandler;

        if (_ackView == this)
        {
            _ackView = null;
        }
            
        Owner?.Activate();
    }

    public static CommonAckView Show(AckBaseViewModel viewModel)
    {
        if (!ActivateAck(_ackView))
        {
            _ackView = new CommonAckView(viewModel);
            _ackView.Show();
        }

        // When the open window is reused, the viewModel argument is ignored and the existing
        // window is returned.
        return _ackView;
    }
}
