/*
 * Carries the identity of the node that sent the message, serialized alongside the inherited topic
 * and body.
 */
namespace Trainer.MQ.Messages
{
    using Newtonsoft.Json;
    using System;

    [JsonObject(MemberSerialization.OptIn)]
    public class RouterMessage : MQMessage
    {
        /// <summary>
        /// Идентификатор узла источника сообщения
        /// </summary>
        [JsonProperty]
        public string Identity { get; set; }

        public RouterMessage() { }

        /// <summary>
        /// Mirrors MQMessage.GetMessage with an added identity. An unparsable topic gives null, and
        /// identity is stored exactly as given, null included.
        /// </summary>
        public static RouterMessage GetMessage(string identity, string topic, string message)
        {
            if (Enum.TryParse(topic, out PubTopics topicMessage))
            {
                return new RouterMessage
                {
                    Identity = identity,
                    PublicTopic = topicMessage,
                    Body = message
                };
            }
            else
                return null;
        }
    }
}
