/*
 * Single-connection base without a buffer that hands received messages of type T to
 * MessageReceived subscribers through the protected OnMessageReceived raiser.
 */
using System;
using Trainer.MQ.Connection;
using Trainer.MQ.Messages;

namespace Trainer.MQ
{
    public abstract class MQBaseSingleReceivedNotification<T> : MQBaseSingle where T : MQMessage
    {
        public MQBaseSingleReceivedNotification(MqConnectionDetails connection) : base(connection)
        { }

        public event EventHandler<T> MessageReceived;

        protected void OnMessageReceived(T message)
        {
            MessageReceived?.Invoke(this, message);
        }
    }
}
