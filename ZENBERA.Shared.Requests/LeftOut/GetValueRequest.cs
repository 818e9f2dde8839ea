/*
 * Has the same shape as the by-address request, but is keyed by uint identifiers and holds
 * SimpleValue items. Only the two JsonProperty arrays are written to JSON.
 */
namespace ZENBERA.Shared.Requests {
	using ZENBERA.Shared.Data;
	using ZENBERA.Shared.KnownTypesBinder;
	using Newtonsoft.Json;

	[JsonObject(MemberSerialization.OptIn)]
	public sealed class GetValueRequest: IDaSerializationBinder {
		#region IDaSerializationBinder Members
		static GetValueRequest() {
			SharedKnownTypes = new JsonKnownTypesBinder();
			// The static constructor fills the shared binder once, and KnownTypes hands that same
			// instance to every caller.
			SharedKnownTypes.AddType(typeof(GetValueRequest));
			SharedKnownTypes.AddType(typeof(SimpleValue));
		}

		public static JsonKnownTypesBinder SharedKnownTypes { get; }
		public JsonKnownTypesBinder KnownTypes => SharedKnownTypes;
		#endregion
		#region IGetValueRequest Members
		[JsonProperty]
		public uint[] Request { get; set; }
		[JsonProperty]
		public SimpleValue[] Response { get; set; }
		#endregion
	}
}
