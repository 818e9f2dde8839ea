/*
 * Asks for one item's properties: Request goes out and a single DAItem comes back in Response.
 */
using ZENBERA.Shared.Data;
using ZENBERA.Shared.KnownTypesBinder;
using ZENBERA.Shared.OPC;
using ZENBERA.Shared.Structure;
using Newtonsoft.Json;

namespace ZENBERA.Shared.Requests
{
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class GetVariablePropertiesRequest : IDaSerializationBinder
    {
        [JsonProperty]
        public string[] Request { get; set; }

        [JsonProperty]
        public DAItem Response { get; set; }

        public static JsonKnownTypesBinder SharedKnownTypes { get; } = new JsonKnownTypesBinder();
        public JsonKnownTypesBinder KnownTypes
        {
            get => SharedKnownTypes;
        }


        /// <summary>
        /// Registers the same types as the group browse request, including those tied to DABaseItem
        /// and DABaseValue, so the returned item and its values can be resolved.
        /// </summary>
        static GetVariablePropertiesRequest()
        {
            SharedKnownTypes.AddType(typeof(GetVariablePropertiesRequest));
            SharedKnownTypes.AddType(typeof(OpcBinding));
            SharedKnownTypes.SettingKnownTypes(typeof(DABaseItem), "DaStructure");
            SharedKnownTypes.SettingKnownTypes(typeof(DABaseValue), "DaData");
        }

        public static GetVariablePropertiesRequest GetRequest(string source)
        {
            var buf = source.Split('.');
            var request = new GetVariablePropertiesRequest()
            {
                Request = buf
            };
            return request;
        }
    }
}
