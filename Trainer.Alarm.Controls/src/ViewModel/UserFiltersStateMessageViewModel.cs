/*
 * List entry pairing one message state with a bindable checkbox state that starts checked.
 * SetUserFiltersViewModel reads it when filtering by status and acknowledgement.
 */
using Shared.MvvmHelpers;

namespace Trainer.Alarm.Controls.ViewModel;

public sealed class UserFiltersStateMessageViewModel : ViewModelBase
{
    private bool _isChecked = true;

    public bool IsChecked { get => _isChecked; set => SetValue(ref _isChecked, value); }
    public StateMessages StateMessage { get; private set; }

    public UserFiltersStateMessageViewModel(StateMessages stateMessage)
    {
        IsChecked = true;
        StateMessage = stateMessage;
    }
}
