/*
 * Adds a thread-safe buffer of outgoing messages of type T and a serializable QueueLimit that
 * defaults to 1000; PutMessage adds to the buffer, and the default handler only empties it.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;

using Trainer.MQ.Connection;
using Trainer.MQ.Messages;
using Newtonsoft.Json;

using ZENBERA.Shared.CustomAttributes;

namespace Trainer.MQ
{
	[JsonObject(MemberSerialization.OptIn)]
	public abstract class MQBaseSingleQueue<T> : MQBaseSingle
		where T : MQMessage
	{
		protected const int DefaultQueueLimit = 1000;

		[JsonProperty]
		public int QueueLimit { get; set; }

		protected BlockingCollection<T> _messages = new BlockingCollection<T>();


		public MQBaseSingleQueue(ConnectionDetails connection)
			:base(connection)
		{
			QueueLimit = DefaultQueueLimit;
		}


		protected void PutMessage(T message)
		{
			if (message == null) throw new ArgumentNullException("MQBaseSingle->PutMessage argument 'message' must be not null");

			// Once the handler task has finished, messages are dropped without error.
			if (!IsHandleMessagesCompleted)
			{
				_messages.Add(message);
			}
		}

		protected override void HandleMessages(CancellationToken cancellationToken)
		{
			ClearMessages();
		}

		protected void ClearMessages()
		{
			T message;
			// Each TryTake in the condition removes one message, and the loop ends once the buffer
			// is empty.
			do
			{
			} while (_messages.TryTake(out message));
		}

	}
}
