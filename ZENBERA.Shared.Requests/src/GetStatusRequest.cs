/*
 * Carries server status as a client count and a running flag, serialized only through the two
 * marked properties.
 */
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace ZENBERA.Shared.Requests
{
    [JsonObject(MemberSerialization.OptIn)]
    [DataContract]
    public sealed class GetStatusRequest
    {
        [JsonProperty]
        public int AcceptedClientsNumber { get; set; }

        [JsonProperty]
        public bool IsRun { get; set; }
    }
}
