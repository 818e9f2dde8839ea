/*
 * Holds a group browse: Request and ResponseWithVariables go out, and Groups, HasGroups and
 * Variables come back. Every instance exposes the one static binder through KnownTypes. The static
 * constructor fills that binder once, before first use, with this type, OpcBinding and the types
 * tied to DABaseItem and DABaseValue.
 */
using ZENBERA.Shared.Data;
using ZENBERA.Shared.KnownTypesBinder;
using ZENBERA.Shared.OPC;
using ZENBERA.Shared.Structure;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace ZENBERA.Shared.Requests
{
    [JsonObject(MemberSerialization.OptIn)]
    [DataContract]
    public sealed class GetGroupsRequest : IDaSerializationBinder
    {
        [JsonProperty]
        public string[] Request { get; set; }

        [JsonProperty]
        public bool ResponseWithVariables { get; set; }

        [JsonProperty]
        public string[] Groups { get; set; }

        [JsonProperty]
        public bool[] HasGroups { get; set; }

        [JsonProperty]
        public DAItem[][] Variables { get; set; }

        public static JsonKnownTypesBinder SharedKnownTypes { get; } = new JsonKnownTypesBinder();
        public JsonKnownTypesBinder KnownTypes
        {
            get => SharedKnownTypes;
        }


        /// <summary>
        /// Runs once, before the class is first used, so every instance sees the same
        /// registrations.
        /// </summary>
        static GetGroupsRequest()
        {
            SharedKnownTypes.AddType(typeof(GetGroupsRequest));
            SharedKnownTypes.AddType(typeof(OpcBinding));
            SharedKnownTypes.SettingKnownTypes(typeof(DABaseItem), "DaStructure");
            SharedKnownTypes.SettingKnownTypes(typeof(DABaseValue), "DaData");
        }
    }
}
