/*
 * Adds a thread-safe in-memory buffer of messages of type T, filled through PutMessage and emptied
 * by ClearMessages; the default HandleMessages only drains it.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Threading;
using Trainer.MQ.Connection;
using Trainer.MQ.Messages;

namespace Trainer.MQ
{
    [JsonObject(MemberSerialization.OptIn)]
    public abstract class MQBaseSingleQueue<T> : MQBaseSingle where T : MQMessage
    {
        protected const int DefaultQueueLimit = 1000;

        [JsonProperty]
        public int QueueLimit { get; set; }

        protected BlockingCollection<T> _messages = new BlockingCollection<T>();

        public MQBaseSingleQueue(MqConnectionDetails connection) : base(connection)
        {
            QueueLimit = DefaultQueueLimit;
        }

        protected void PutMessage(T message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("MQBaseSingle->PutMessage argument 'message' must be not null");
            }

            // Once the handler task has finished, new messages are dropped silently; while no task
            // exists, they are still queued.
            if (!IsHandleMessagesCompleted)
                _messages.Add(message);
        }

        protected override void HandleMessages(CancellationToken cancellationToken)
        {
            ClearMessages();
        }

        protected void ClearMessages()
        {
            // TryTake returns false as soon as the collection is empty, so the drain never blocks.
            while (_messages.TryTake(out T all)) { }
        }
    }
}
