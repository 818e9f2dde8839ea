/*
 * Error tied to one MQ connection; opt-in JSON writes only the connection here, and ToString puts
 * its address before the base error message.
 */
using ZENBERA.Errors;
using Trainer.MQ.Connection;
using Newtonsoft.Json;

namespace Trainer.MQ.Error
{
    [JsonObject(MemberSerialization.OptIn)]
    public class MQError : DaError
    {
        [JsonProperty()]
        public MqConnectionDetails Connection { get; private set; }

        /// <summary>
        /// Runs once per type, before the first instance or static member is used.
        /// </summary>
        static MQError()
        {
            SharedKnownTypes.AddType(typeof(MqConnectionDetails));
        }

        public MQError(ErrorCodes code, MqConnectionDetails connection)
            : base(code)
        {
            Connection = connection;
        }

        public override string ToString()
        {
            return Connection.Address + ": " + GetErrorMessage();
        }
    }
}
