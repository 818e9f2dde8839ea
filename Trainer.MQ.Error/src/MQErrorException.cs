/*
 * Adds an exception's text to the connection error. The text is serialized too, and is appended
 * after the error message, separated by a period and space.
 */
using ZENBERA.Errors;
using Newtonsoft.Json;
using Trainer.MQ.Connection;

namespace Trainer.MQ.Error
{
	[JsonObject(MemberSerialization.OptIn)]
	public sealed class MQErrorException : MQError
	{
		[JsonProperty]
		public string ExceptionMessage { get; private set; }

		public MQErrorException(ErrorCodes code, ConnectionDetails connection, string exceptionMessage) : base(code, connection)
		{
			ExceptionMessage = exceptionMessage;
		}

		public override string ToString()
		{
			return Connection.Address + ": " + GetErrorMessage() + ". " + ExceptionMessage;
		}
	}
}
