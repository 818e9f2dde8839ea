/*
 * Adds the message involved to the connection error, and serializes it alongside the connection.
 */
using ZENBERA.Errors;
using Newtonsoft.Json;
using Trainer.MQ.Connection;
using Trainer.MQ.Messages;

namespace Trainer.MQ.Error
{
	[JsonObject(MemberSerialization.OptIn)]
	public class MQErrorMessage : MQError
	{
		[JsonProperty]
		public MQMessage Message { get; private set; }

		static MQErrorMessage()
		{
			SharedKnownTypes.SettingKnownTypes(typeof(MQMessage), "DaMessage");
		}

		public MQErrorMessage(ErrorCodes code, ConnectionDetails connection, MQMessage message) : base(code, connection)
		{
			Message = message;
		}

		public override string ToString()
		{
			// Unlike the other errors, this description leaves out both the connection address and
			// the message.
			return GetErrorMessage();
		}
	}
}
