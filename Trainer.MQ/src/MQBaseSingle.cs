/*
 * Adds a required connection description to the base handler, serialized with the instance; the
 * constructor rejects a null connection.
 */
using System;
using Trainer.MQ.Connection;
using Newtonsoft.Json;

namespace Trainer.MQ
{
	[JsonObject(MemberSerialization.OptIn)]
	public abstract class MQBaseSingle: MQBase
	{
		[JsonProperty]
		public ConnectionDetails Connection { get; protected set; }


		public MQBaseSingle(ConnectionDetails connection)
		{
			if (connection == null) throw new ArgumentNullException("MQBaseSingle argument 'connection' must be not null");

			this.Connection = connection;
		}
	}
}
