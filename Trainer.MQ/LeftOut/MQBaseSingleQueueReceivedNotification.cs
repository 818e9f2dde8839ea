/*
 * Queue-based base that also publishes received messages of a separate type U to MessageReceived
 * subscribers, so the buffered type and the delivered type may differ.
 */
using System;
using Trainer.MQ.Connection;
using Trainer.MQ.Messages;

namespace Trainer.MQ
{
    public abstract class MQBaseSingleQueueReceivedNotification<T, U> : MQBaseSingleQueue<T> 
        where T : MQMessage
        where U : MQMessage
    {
        public MQBaseSingleQueueReceivedNotification(MqConnectionDetails connection) : base(connection)
        { }

        public event EventHandler<U> MessageReceived;

        protected void OnMessageReceived(U message)
        {
            MessageReceived?.Invoke(this, message);
        }
    }
}
