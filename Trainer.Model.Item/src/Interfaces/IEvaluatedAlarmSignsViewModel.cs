/*
 * Contract for view models that take evaluated alarm signs through a handler and expose a settable
 * FormName.
 */
using Trainer.Alarm.Storage;

namespace Trainer.Model.Item.Interfaces
{
    public interface IEvaluatedAlarmSignsViewModel
    {
        string FormName { get; set; }

        void EvaluatedAlarmSignsEventHandler(object sender, AlarmItemSignsEventArgs args);
    }
}
