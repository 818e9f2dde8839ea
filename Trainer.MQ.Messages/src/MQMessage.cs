/*
 * Packs a PubTopics topic and a JSON string body into one queue message, and converts entities to
 * and from that body with Newtonsoft.Json. Entities go in through GetMessageAsync and come back
 * out through GetEntity, with or without a known-types binder that controls $type names. The async
 * forms run the same work on a long-running task. Failed conversions give null or default, though
 * a null entity throws.
 */
namespace Trainer.MQ.Messages
{
    using ZENBERA.Shared.KnownTypesBinder;
    using Newtonsoft.Json;
    using System;
    using System.Threading.Tasks;

    /// <summary>
    /// Opt-in serialization keeps only PublicTopic and Body in the JSON, and the binder properties
    /// stay out.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class MQMessage : IDaSerializationBinder
    {
        /// <summary>
        /// Публичный топик сообщения
        /// </summary>
        [JsonProperty]
        public PubTopics PublicTopic { get; set; }

        /// <summary>
        /// Тело сообщения
        /// </summary>
        [JsonProperty]
        public string Body { get; set; }

        /// <summary>
        /// Built once in the static constructor, so KnownTypes on every instance, subclasses
        /// included, returns this one binder.
        /// </summary>
        public static JsonKnownTypesBinder SharedKnownTypes { get; }

        public JsonKnownTypesBinder KnownTypes => SharedKnownTypes;

        static MQMessage()
        {
            SharedKnownTypes = new JsonKnownTypesBinder();
            SharedKnownTypes.SettingKnownTypes(typeof(MQMessage), "DaMessage");
        }

        public MQMessage()
        {
            // Body starts empty, though the factory methods may still assign null.
            Body = string.Empty;
        }

        public static MQMessage GetMessage(string topic, string message)
        {
            // TryParse is case-sensitive and also takes numbers, so "GET_VALUE" yields the same
            // value as GetValue and "3" yields State, while "getvalue" returns null.
            if (Enum.TryParse(topic, out PubTopics topicMessage))
            {
                return new MQMessage
                {
                    PublicTopic = topicMessage,
                    Body = message
                };
            }
            else
                return null;
        }

        public static async Task<MQMessage> GetMessageAsync<T>(PubTopics topic, T entity) where T : IDaSerializationBinder
        {
            var result = new MQMessage
            {
                PublicTopic = topic
            };

            // A null entity throws ArgumentNullException inside the task and the await rethrows
            // it, while a serializer failure comes back as an empty string instead.
            var serialize = await Task.Factory.StartNew(() => Serialize(entity, entity.KnownTypes), TaskCreationOptions.LongRunning);

            // Empty output means serialization failed, so the caller gets null rather than a
            // message with no body.
            if (!string.IsNullOrEmpty(serialize))
            {
                result.Body = serialize;
                return result;
            }
            else
                return null;
        }

        public static async Task<MQMessage> GetMessageAsync(PubTopics topic, object entity)
        {
            var result = new MQMessage
            {
                PublicTopic = topic
            };

            // Unlike the generic overload, this one uses no binder and writes no type names.
            var serialize = await Task.Factory.StartNew(() => Serialize(entity), TaskCreationOptions.LongRunning);

            if (!string.IsNullOrEmpty(serialize))
            {
                result.Body = serialize;
                return result;
            }
            else
                return null;
        }

        public static async Task<T> GetEntityAsync<T>(MQMessage message, JsonKnownTypesBinder knownTypesBinder) where T : IDaSerializationBinder
        {
            return await Task.Factory.StartNew(() => GetEntity<T>(message, knownTypesBinder), TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// Returns default when Body is null or empty or the JSON fails to parse. The message
        /// itself is read without a check, so it must not be null.
        /// </summary>
        public static T GetEntity<T>(MQMessage message, JsonKnownTypesBinder knownTypesBinder) where T : IDaSerializationBinder
        {
            T entity = default;

            if (!string.IsNullOrEmpty(message.Body))
            {
                try
                {
                    // The binder maps each $type name back to a type, so the body should come from
                    // the binder overload of GetMessageAsync with a matching binder.
                    entity = JsonConvert.DeserializeObject<T>(message.Body, new JsonSerializerSettings
                    {
                        TypeNameHandling = TypeNameHandling.Objects,
                        SerializationBinder = knownTypesBinder
                    });

                    return entity;
                }
                catch (Exception)
                {
                }
            }

            return entity;
        }

        public static async Task<T> GetEntityAsync<T>(MQMessage message)
        {
            return await Task.Factory.StartNew(() => GetEntity<T>(message), TaskCreationOptions.LongRunning);
        }

        public static T GetEntity<T>(MQMessage message)
        {
            T entity = default;

            if (!string.IsNullOrEmpty(message.Body))
            {
                try
                {
                    entity = JsonConvert.DeserializeObject<T>(message.Body);

                    return entity;
                }
                catch (Exception)
                {
                }
            }

            return entity;
        }

        /// <summary>
        /// Null is rejected up front, but any serializer exception becomes an empty string.
        /// </summary>
        private static string Serialize(object entity, JsonKnownTypesBinder knownTypesBinder)
        {
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }

            var result = string.Empty;

            try
            {
                result = JsonConvert.SerializeObject(entity, Formatting.None, new JsonSerializerSettings
                {
                    TypeNameHandling = TypeNameHandling.Objects,
                    SerializationBinder = knownTypesBinder
                });
            }
            catch (Exception)
            {
            }

            return result;
        }

        private static string Serialize(object entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }

            var result = string.Empty;

            try
            {
                result = JsonConvert.SerializeObject(entity, Formatting.None);
            }
            catch (Exception)
            {
            }

            return result;
        }
    }
}
