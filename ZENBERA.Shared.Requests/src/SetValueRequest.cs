/*
 * Sends values to write as an array of SimpleValue, with no response field. The static constructor
 * registers this type and SimpleValue with the class's own binder before first use.
 */
using ZENBERA.Shared.Data;
using ZENBERA.Shared.KnownTypesBinder;
using Newtonsoft.Json;

namespace ZENBERA.Shared.Requests
{
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class SetValueRequest : IDaSerializationBinder
    {
        [JsonProperty]
        public SimpleValue[] Request { get; set; }

        public static JsonKnownTypesBinder SharedKnownTypes { get; } = new JsonKnownTypesBinder();
        public JsonKnownTypesBinder KnownTypes
        {
            get => SharedKnownTypes;
        }


        static SetValueRequest()
        {
            SharedKnownTypes.AddType(typeof(SetValueRequest));
            SharedKnownTypes.AddType(typeof(SimpleValue));
        }
    }
}
