/*
 * Carries a variable listing as plain strings in both directions, so no known-types binder is
 * involved.
 */
using Newtonsoft.Json;

namespace ZENBERA.Shared.Requests
{
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class GetVariablesRequest
    {
        [JsonProperty]
        public string[] Request { get; set; }

        [JsonProperty]
        public string[] Response { get; set; }


        public GetVariablesRequest()
        {
        }
    }
}
