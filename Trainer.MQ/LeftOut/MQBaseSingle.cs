/*
 * Base for components bound to exactly one connection, which must be supplied at construction.
 */
using Newtonsoft.Json;
using System;
using Trainer.MQ.Connection;

namespace Trainer.MQ
{
    [JsonObject(MemberSerialization.OptIn)]
    public abstract class MQBaseSingle : MQBase
    {
        [JsonProperty]
        public MqConnectionDetails Connection { get; protected set; }

        public MQBaseSingle(MqConnectionDetails connection)
        {
            // Rejecting null here lets derived classes use Connection right after construction.
            if (connection == null)
            {
                throw new ArgumentNullException("MQBaseSingle argument 'connection' must be not null");
            }

            Connection = connection;
        }
    }
}
