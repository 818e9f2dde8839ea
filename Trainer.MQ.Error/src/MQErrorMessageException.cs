/*
 * Error for a failed message that also keeps an exception's text; all four values go to JSON.
 */
using ZENBERA.Errors;
using Newtonsoft.Json;
using Trainer.MQ.Connection;
using Trainer.MQ.Messages;

namespace Trainer.MQ.Error
{
	[JsonObject(MemberSerialization.OptIn)]
	public sealed class MQErrorMessageException : MQErrorMessage
	{
		[JsonProperty]
		public string ExceptionMessage { get; private set; }

		public MQErrorMessageException(ErrorCodes code, ConnectionDetails connection, MQMessage message, string exceptionMessage) : base(code, connection, message)
		{
			ExceptionMessage = exceptionMessage;
		}

		public override string ToString()
		{
			// Replaces the parent's message-only description, bringing back the address prefix and
			// appending the exception text.
			return Connection.Address + ": " + GetErrorMessage() + ". " + ExceptionMessage;
		}
	}
}
