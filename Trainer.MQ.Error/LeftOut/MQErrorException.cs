/*
 * Extends the connection error with an exception's message, which is serialized alongside the
 * connection and appended after the base message in the text.
 */
using ZENBERA.Errors;
using Trainer.MQ.Connection;
using Newtonsoft.Json;

namespace Trainer.MQ.Error
{
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class MQErrorException : MQError
    {
        [JsonProperty()]
        public string ExceptionMessage { get; private set; }

        public MQErrorException(ErrorCodes code, MqConnectionDetails connection, string exceptionMessage)
            : base(code, connection)
        {
            ExceptionMessage = exceptionMessage;
        }

        public override string ToString()
        {
            // Same address prefix as MQError, then a period, a space and the exception text.
            return Connection.Address + ": " + GetErrorMessage() + ". " + ExceptionMessage;
        }
    }
}
