using DataAccess.CommonBinding;

namespace Trainer.Alarm.Storage.Interfaces
{
    /// <summary>
    /// Fields of a limit alarm that its message text is built from.
    /// </summary>
    public interface ILimitFieldsMessage
    {
        bool HiHiEnabled { get; }
        bool HiEnabled { get; }
        bool LoEnabled { get; }
        bool LoLoEnabled { get; }
        string Name { get; }
        string Description { get; }
        object TripValue { get; }
        TagBinding Binding { get; }
    }
}
