namespace Trainer.Alarm.Controls.ViewModel;

public enum AlarmsListPage
{
    None, //Пока в коде такая вкладка не планируется, но для значений по умолчанию пусть будет
    Incoming,
    Unacknowledged,
    Acknowledged,
    Active,
    Inactive,
    Hidden,
    Actions
}
