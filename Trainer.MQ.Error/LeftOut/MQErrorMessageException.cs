/*
 * Message error that also keeps an exception's message and brings back the address prefix in its
 * text, so it reads like MQErrorException rather than its parent MQErrorMessage.
 */
using ZENBERA.Errors;
using Trainer.MQ.Connection;
using Trainer.MQ.Messages;
using Newtonsoft.Json;

namespace Trainer.MQ.Error
{
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class MQErrorMessageException : MQErrorMessage
    {
        [JsonProperty()]
        public string ExceptionMessage { get; private set; }

        public MQErrorMessageException(ErrorCodes code, MqConnectionDetails connection, MQMessage message, string exceptionMessage)
            : base(code, connection, message)
        {
            ExceptionMessage = exceptionMessage;
        }

        public override string ToString()
        {
            // The message itself is not part of the text.
            return Connection.Address + ": " + GetErrorMessage() + ". " + ExceptionMessage;
        }
    }
}
