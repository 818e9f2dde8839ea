/*
 * List entry pairing one message class with a bindable checkbox state that starts checked.
 * SetUserFiltersViewModel reads it when filtering by priority.
 */
using Shared.MvvmHelpers;

namespace Trainer.Alarm.Controls.ViewModel;

public sealed class UserFiltersClassMessageViewModel : ViewModelBase
{
    private bool _isChecked = true;

    public bool IsChecked { get => _isChecked; set => SetValue(ref _isChecked, value); }
    public ClassMessages ClassMessage { get; private set; }

    public UserFiltersClassMessageViewModel(ClassMessages classMessage)
    {
        IsChecked = true;
        ClassMessage = classMessage;
    }
}
