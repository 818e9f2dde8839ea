/*
 * Base view model that runs actions on a UI dispatcher. It uses the attached Control's dispatcher
 * when Control is set, and the application's dispatcher otherwise. On the control's own thread the
 * action runs inline.
 */
using Shared.MvvmHelpers;
using System;
using System.Windows;
using System.Windows.Threading;

namespace Trainer.Alarm.Controls.ViewModel;

public abstract class DispatcherViewModel : ViewModelBase
{
    private FrameworkElement _control;

    public FrameworkElement Control { get => _control; set => _control = value; }

    protected void SafeInvoke(Action action)
    {
        if (Control != null)
        {
            // Running inline on the owning thread skips queuing through the dispatcher.
            if (Control.Dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                Control.Dispatcher.Invoke(action);
            }
        }
        else
        {
            Application.Current.Dispatcher.Invoke(action);
        }
    }

    protected void SafeBeginInvoke(Action action, DispatcherPriority priority)
    {
        if (Control != null)
        {
            if (Control.Dispatcher.CheckAccess())
            {
                // On the UI thread the action runs synchronously and at once, so the priority
                // argument is ignored.
                action();
            }
            else
            {
                Control.Dispatcher.BeginInvoke(action, priority);
            }
        }
        else
        {
            // Any exception while queuing is swallowed and the action is dropped. SafeInvoke has
            // no such guard.
            try
            {
                Application.Current.Dispatcher.BeginInvoke(action, priority);
            }
            catch
            {
            }
        }
    }
}
