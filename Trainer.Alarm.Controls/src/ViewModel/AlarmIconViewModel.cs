/*
 * Each flag raises PropertyChanged through SetValue only when its value really changes. Blink
 * starts as true, and the other two start as false.
 */
using Shared.MvvmHelpers;

namespace Trainer.Alarm.Controls.ViewModel;

/// <summary>
/// Состояние значка сообщения: активно, подтверждено и фаза мигания.
/// </summary>
public class AlarmIconViewModel : ViewModelBase
{
    private bool _isActive;
    private bool _isAcknowledged;
    private bool _blink = true;

    public bool IsActive
    {
        get => _isActive;
        set => SetValue(ref _isActive, value);
    }

    public bool IsAcknowledged
    {
        get => _isAcknowledged;
        set => SetValue(ref _isAcknowledged, value);
    }

    public bool Blink
    {
        get => _blink;
        set => SetValue(ref _blink, value);
    }
}
