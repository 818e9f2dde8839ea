/*
 * List entry pairing one location name with a bindable checkbox state that starts checked.
 * SetUserFiltersViewModel indexes it by that name.
 */
using Shared.MvvmHelpers;

namespace Trainer.Alarm.Controls.ViewModel;

public sealed class UserFiltersLocationViewModel : ViewModelBase
{
    private bool _isChecked = true;

    public bool IsChecked { get => _isChecked; set => SetValue(ref _isChecked, value); }
    public string Name { get; private set; }

    public UserFiltersLocationViewModel(string location)
    {
        IsChecked = true;
        Name = location;
    }
}
