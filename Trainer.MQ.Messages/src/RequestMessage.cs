/*
 * Adds a request timeout to the queued message, serialized alongside the inherited topic and body.
 */
namespace Trainer.MQ.Messages
{
    using Newtonsoft.Json;
    using System;

    [JsonObject(MemberSerialization.OptIn)]
    public class RequestMessage : MQMessage
    {

        /// <summary>
        /// Время работы запроса по умолчанию
        /// </summary>
        [JsonProperty]
        public int RequestTimeout { get; set; }


        public RequestMessage() { }

        /// <summary>
        /// Builds the message like MQMessage.GetMessage and returns null when the topic does not
        /// parse. requestTimeout is copied without a range check, so zero or negative values pass
        /// through.
        /// </summary>
        public static RequestMessage GetMessage(int requestTimeout, string topic, string message)
        {
            if (Enum.TryParse(topic, out PubTopics topicMessage))
            {
                return new RequestMessage
                {
                    RequestTimeout = requestTimeout,
                    PublicTopic = topicMessage,
                    Body = message
                };
            }
            else
                return null;
        }


    }
}
