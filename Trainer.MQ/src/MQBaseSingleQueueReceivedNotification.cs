/*
 * Combines the message buffer for type T with a MessageReceived event that carries messages of a
 * separate type U, raised by derived classes through OnMessageReceived.
 */
using System;
using Newtonsoft.Json;
using Trainer.MQ.Connection;
using Trainer.MQ.Messages;

namespace Trainer.MQ
{
	//PUBLIC

	public abstract class MQBaseSingleQueueReceivedNotification<T,U> : MQBaseSingleQueue<T>
		where T : MQMessage
		where U : MQMessage
	{
		public event EventHandler<U> MessageReceived;


		public MQBaseSingleQueueReceivedNotification(ConnectionDetails connection)
			: base(connection)
		{
		}


		#region Protected methods

		protected void OnMessageReceived(U message)
		{
			MessageReceived?.Invoke(this, message);
		}

		#endregion
	}
}
