/*
 * Holds broker connection settings and derives a rabbitmq address from them. Only the properties
 * marked for JSON are serialized, and the user credentials are nested as their own object.
 */
using Newtonsoft.Json;

namespace ZENBERA.RabbitMQ.Trends.ConnectionDetails
{
    [JsonObject(memberSerialization: MemberSerialization.OptIn)]
    public class RabbitMqConnectionDetails
    {
        /// <summary>
        /// Recomputed on every read, so it always reflects the current host, port and virtual host.
        /// </summary>
        public string Address => GetAddress();

        [JsonProperty]
        public bool IsEnabled { get; set; }

        [JsonProperty]
        public string HostAddress { get; set; }

        [JsonProperty]
        public int Port { get; set; }

        [JsonProperty]
        public string VirtualHost { get; set; }

        [JsonProperty]
        public RabbitMqUser User { get; set; }

        [JsonProperty]
        public int RetryCount { get; set; }

        /// <summary>
        /// Json.NET runs this constructor before filling in properties, so any setting missing from
        /// the JSON keeps these values.
        /// </summary>
        public RabbitMqConnectionDetails()
        {
            IsEnabled = false;
            HostAddress = "localhost";
            Port = 5672;
            VirtualHost = string.Empty;
            User = new RabbitMqUser();
            RetryCount = 3;
        }

        public string GetAddress()
        {
            return $"rabbitmq://{HostAddress}:{Port}/{VirtualHost}";
        }
    }

    [JsonObject(memberSerialization: MemberSerialization.OptIn)]
    public class RabbitMqUser
    {
        [JsonProperty]
        public string UserName { get; set; }

        [JsonProperty]
        public string Password { get; set; }

        public RabbitMqUser()
        {
            UserName = "guest";
            Password = "guest";
        }
    }
}
