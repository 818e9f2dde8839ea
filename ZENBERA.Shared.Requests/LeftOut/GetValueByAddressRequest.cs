/*
 * Carries string addresses in Request and SimpleValueWithTypeCode items in Response. Its binder is
 * built once and registers only this class and SimpleValueWithTypeCode.
 */
namespace ZENBERA.Shared.Requests {
	using ZENBERA.Shared.Data;
	using ZENBERA.Shared.KnownTypesBinder;
	using Newtonsoft.Json;

	[JsonObject(MemberSerialization.OptIn)]
	public sealed class GetValueByAddressRequest: IDaSerializationBinder {
		#region IDaSerializationBinder Members
		static GetValueByAddressRequest() {
			SharedKnownTypes = new JsonKnownTypesBinder();
			SharedKnownTypes.AddType(typeof(GetValueByAddressRequest));
			// Registered so the binder knows the element type of Response as well as the request
			// class itself.
			SharedKnownTypes.AddType(typeof(SimpleValueWithTypeCode));
		}

		public static JsonKnownTypesBinder SharedKnownTypes { get; }
		public JsonKnownTypesBinder KnownTypes => SharedKnownTypes;
		#endregion
		#region IGetValueRequest Members
		[JsonProperty]
		public string[] Request { get; set; }
		[JsonProperty]
		public SimpleValueWithTypeCode[] Response { get; set; }
		#endregion
	}
}
