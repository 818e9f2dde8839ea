/*
 * Stores AlarmItems in the database named by the connection, or in "Messages". Load reads every
 * collection in that database. Upsert and Delete work on one named collection and match documents
 * by Id, while DeleteAll drops every collection.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.MongoDb.Connection;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Conventions;
using MongoDB.Driver;

namespace Trainer.Alarm.Storage.DataContext
{
    /// <summary>
    /// Alarms in a MongoDB database, one collection per item; enum members are written by name.
    /// </summary>
    internal sealed class MongoDbAlarmDataContext : IAlarmDataContext
    {
        private const string DefaultDatabaseName = "Messages";

        private readonly IMongoDatabase _database;

        static MongoDbAlarmDataContext()
        {
            // The static constructor registers this once per process, and the filter limits it to
            // AlarmItem, so its enum members are stored as strings.
            ConventionRegistry.Register("AlarmEnumsByName",
                new ConventionPack { new EnumRepresentationConvention(BsonType.String) },
                type => type == typeof(AlarmItem));
        }

        internal MongoDbAlarmDataContext(MongoDBConnectionDetails connection)
        {
            var client = new MongoClient(connection.GetAddress());
            // A null or empty DatabaseName falls back to "Messages".
            _database = client.GetDatabase(string.IsNullOrEmpty(connection.DatabaseName) ? DefaultDatabaseName : connection.DatabaseName);
        }

        public IEnumerable<AlarmItem> Load()
        {
            // Every collection in the database is read as AlarmItem, not only the ones Upsert
            // wrote.
            return _database.ListCollectionNames().ToList()
                .SelectMany(name => _database.GetCollection<AlarmItem>(name).Find(FilterDefinition<AlarmItem>.Empty).ToList())
                .ToList();
        }

        public void Upsert(string collectionName, AlarmItem alarm)
        {
            // With IsUpsert, a missing Id inserts a new document and an existing one replaces the
            // whole document. The collection is created on its first write.
            _database.GetCollection<AlarmItem>(collectionName).ReplaceOne(e => e.Id == alarm.Id, alarm, new ReplaceOptions { IsUpsert = true });
        }

        public void Delete(string collectionName, AlarmItem alarm)
        {
            _database.GetCollection<AlarmItem>(collectionName).DeleteOne(e => e.Id == alarm.Id);
        }

        public void DeleteAll()
        {
            // The names are listed in full before any collection is dropped.
            foreach (var name in _database.ListCollectionNames().ToList())
                _database.DropCollection(name);
        }

        /// <summary>
        /// No disposable field is held, so there is nothing to release.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
