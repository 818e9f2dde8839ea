using ZENBERA.Info;
using Newtonsoft.Json;
using Trainer.MQ.Connection;

namespace Trainer.MQ.Info
{
    /// <summary>
    /// Класс представляет сообщение о проблемах с подключением к MQ.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class MQInfo : DaInfo
    {
        [JsonProperty]
        public MqConnectionDetails Connection { get; private set; }

        static MQInfo()
        {
            SharedKnownTypes.AddType(typeof(MqConnectionDetails));
        }

        /// <summary>
        /// Класс представляет сообщение о проблемах с подключением к MQ
        /// </summary>
        /// <param name="code">Код проблемы</param>
        /// <param name="connection">Информация о подключении</param>
        public MQInfo(InfoCodes code, MqConnectionDetails connection) : base(code)
        {
            this.Connection = connection;
        }

        public override string ToString()
        {
            return this.Connection.Address + ": " + GetMessage();
        }
    }
}
