/*
 * Splits a dotted variable name into path segments in Request and holds a single DAItem in
 * Response. Its binder registers the same DABaseItem and DABaseValue keys as the groups request.
 */
namespace ZENBERA.Shared.Requests {
	using ZENBERA.Shared.Data;
	using ZENBERA.Shared.KnownTypesBinder;
	using ZENBERA.Shared.Structure;
	using Newtonsoft.Json;
	using System;

	[JsonObject(MemberSerialization.OptIn)]
	public sealed class GetVariablePropertiesRequest : IDaSerializationBinder {
		#region IDaSerializationBinder Members
		static GetVariablePropertiesRequest() {
			SharedKnownTypes = new JsonKnownTypesBinder();
			SharedKnownTypes.AddType(typeof(GetVariablePropertiesRequest));
			SharedKnownTypes.SettingKnownTypes(typeof(DABaseItem), "DaStructure");
			SharedKnownTypes.SettingKnownTypes(typeof(DABaseValue), "DaData");
		}

		public static JsonKnownTypesBinder SharedKnownTypes { get; }
		public JsonKnownTypesBinder KnownTypes => SharedKnownTypes;
		#endregion
		#region IGetVaribalesByAddressRequest Members

		[JsonProperty]
		public string[] Request { get; set; }
		[JsonProperty]
		public DAItem Response { get; set; }
		#endregion

		/// <summary>
		/// Builds a request from a dotted path and leaves Response null. For example, "a.b.c" gives
		/// Request ["a","b","c"]. An empty string gives one empty segment, and consecutive dots
		/// also give empty segments. A null source throws when Split is called.
		/// </summary>
		public static GetVariablePropertiesRequest GetRequest(string source) {
			var buf = source.Split('.');
			var request = new GetVariablePropertiesRequest() {
				Request = buf
			};
			return request;
		}
	}
}
