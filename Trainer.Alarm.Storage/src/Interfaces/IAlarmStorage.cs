using System;
using System.Collections.Generic;
using System.Linq;
using MongoDB.Bson;

namespace Trainer.Alarm.Storage.Interfaces
{
    /// <summary>
    /// The trainer's store of alarms, events and operator messages.
    /// </summary>
    public interface IAlarmStorage
    {
        /// <summary>
        /// One message added by <see cref="Add"/>, or one alarm changed by an operator.
        /// </summary>
        event EventHandler<AlarmItemEventArgs> AddItemEvent;
        event EventHandler<AlarmItemEventArgs> UpdateItemEvent;

        /// <summary>
        /// Changes made by the alarm processing, reported in batches.
        /// </summary>
        event EventHandler<AlarmItemsEventArgs> AddItemsEvent;
        event EventHandler<AlarmItemsEventArgs> UpdateItemsEvent;
        event EventHandler<AlarmItemsEventArgs> RemovedItemsEvent;

        /// <summary>
        /// The group state of an item is stale: its alarms were loaded or cleared.
        /// </summary>
        event EventHandler<UndefinedStateItemEventArgs> UndefinedStateItemEvent;

        /// <summary>
        /// Time of the current user task, written into new alarms.
        /// </summary>
        int TimeSeconds { get; set; }

        void AddStorage(AlarmOwner owner);
        void Connect();
        void Close();
        void Reset();

        void Add(AlarmItem alarm);
        void AddChangeStateTo(AlarmCondition condition, BlankAlarmItem blankAlarm);
        void Inactive(string itemFullName, string source, AlarmPriority priority, AlarmCondition condition);

        void Acknowledge(string itemFullName);
        void Acknowledge(string itemFullName, ObjectId id);
        void Acknowledge(ILookup<string, ObjectId> alarms);
        void Shelve(string itemFullName, ObjectId id, DateTime unshelveTime);
        void Unshelve(string itemFullName, ObjectId id);

        IEnumerable<AlarmItem> Get();
        IEnumerable<AlarmItem> Get(string itemFullName);
    }
}
