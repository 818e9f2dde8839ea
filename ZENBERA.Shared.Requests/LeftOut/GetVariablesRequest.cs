/*
 * Pairs a string-array request with a string-array response and, unlike the other request classes,
 * registers no known-types binder.
 */
namespace ZENBERA.Shared.Requests {
	using Newtonsoft.Json;

	[JsonObject(MemberSerialization.OptIn)]
	public sealed class GetVariablesRequest {
		[JsonProperty]
		public string[] Request { get; set; }

		[JsonProperty]
		public string[] Response { get; set; }
	}
}
