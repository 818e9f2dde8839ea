/*
 * Gives a single-connection client without a send buffer a MessageReceived event of type T, which
 * derived classes raise through OnMessageReceived.
 */
using System;
using Newtonsoft.Json;
using Trainer.MQ.Connection;
using Trainer.MQ.Messages;

namespace Trainer.MQ
{
	//PUBLIC

	public abstract class MQBaseSingleReceivedNotification<T> : MQBaseSingle
		where T : MQMessage
	{
		public event EventHandler< T> MessageReceived;


		public MQBaseSingleReceivedNotification(ConnectionDetails connection)
			: base(connection)
		{
		}


		#region Protected methods

		protected void OnMessageReceived(T message)
		{
			MessageReceived?.Invoke(this, message);
		}

		#endregion
	}
}
