using System;
using System.Collections.Generic;

namespace Trainer.Alarm.Storage.DataContext
{
    /// <summary>
    /// Where the alarms are kept; each item has its own collection.
    /// </summary>
    internal interface IAlarmDataContext : IDisposable
    {
        IEnumerable<AlarmItem> Load();
        void Upsert(string collectionName, AlarmItem alarm);
        void Delete(string collectionName, AlarmItem alarm);
        void DeleteAll();
    }
}
