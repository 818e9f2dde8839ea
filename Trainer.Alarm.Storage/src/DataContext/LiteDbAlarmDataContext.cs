using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using LiteDB;

namespace Trainer.Alarm.Storage.DataContext
{
    /// <summary>
    /// Alarms in a LiteDB file. Its header page has room for the names of less than two hundred
    /// collections, so all items share one collection here.
    /// </summary>
    internal sealed class LiteDbAlarmDataContext : IAlarmDataContext
    {
        private const string CollectionName = "Messages";

        private readonly LiteDatabase _database;
        private readonly ILiteCollection<AlarmItem> _alarms;

        internal LiteDbAlarmDataContext(string fileName)
        {
            // AlarmItem's static constructor teaches the global mapper to build an ObjectId.
            RuntimeHelpers.RunClassConstructor(typeof(AlarmItem).TypeHandle);
            _database = new LiteDatabase(new ConnectionString { Filename = fileName, Connection = ConnectionType.Direct });
            _alarms = _database.GetCollection<AlarmItem>(CollectionName);
        }

        public IEnumerable<AlarmItem> Load()
        {
            return _alarms.FindAll().ToList();
        }

        public void Upsert(string collectionName, AlarmItem alarm)
        {
            _alarms.Upsert(alarm);
        }

        public void Delete(string collectionName, AlarmItem alarm)
        {
            _alarms.Delete(_database.Mapper.Serialize(alarm.Id));
        }

        public void DeleteAll()
        {
            _alarms.DeleteAll();
        }

        public void Dispose()
        {
            _database.Dispose();
        }
    }
}
