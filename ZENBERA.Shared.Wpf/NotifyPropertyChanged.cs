using Shared.MvvmHelpers;

namespace ZENBERA.Shared.Wpf.Mvvm
{
    /// <summary>
    /// The ZENBERA name of ViewModelBase: OnPropertyChanged(name), SetValue(ref field, value[, name])
    /// raising only on a change, and SetValue(Action[, name]) raising after the action.
    /// </summary>
    public abstract class NotifyPropertyChanged : ViewModelBase
    {
    }
}
