/*
 * Error about one MQ message on a connection; the message is serialized too, yet ToString gives
 * only the base error message, with no address.
 */
using ZENBERA.Errors;
using Trainer.MQ.Connection;
using Trainer.MQ.Messages;
using Newtonsoft.Json;

namespace Trainer.MQ.Error
{
    [JsonObject(MemberSerialization.OptIn)]
    public class MQErrorMessage : MQError
    {
        [JsonProperty()]
        public MQMessage Message { get; private set; }

        static MQErrorMessage()
        {
            // Passes the message type with the name "DaMessage" once per type, before first use.
            SharedKnownTypes.SettingKnownTypes(typeof(MQMessage), "DaMessage");
        }

        public MQErrorMessage(ErrorCodes code, MqConnectionDetails connection, MQMessage message)
            : base(code, connection)
        {
            Message = message;
        }

        public override string ToString()
        {
            return GetErrorMessage();
        }
    }
}
