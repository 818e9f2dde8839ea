/*
 * Holds the JSON fields of a groups query, each one opted in with JsonProperty. A known-types
 * binder is built once for the type and returned by every instance through KnownTypes.
 */
namespace ZENBERA.Shared.Requests {
	using ZENBERA.Shared.Data;
	using ZENBERA.Shared.KnownTypesBinder;
	using ZENBERA.Shared.Structure;
	using Newtonsoft.Json;
	using System.Runtime.Serialization;

	[DataContract]
	[JsonObject(MemberSerialization.OptIn)]
	public sealed class GetGroupsRequest : IDaSerializationBinder {
		#region IDaSerializationBinder Members
		/// <summary>
		/// Runs once before the type is first used, so all instances share one binder. Besides this
		/// class, it registers DABaseItem and DABaseValue, each under the string key shown.
		/// </summary>
		static GetGroupsRequest() {
			SharedKnownTypes = new JsonKnownTypesBinder();
			SharedKnownTypes.AddType(typeof(GetGroupsRequest));
			SharedKnownTypes.SettingKnownTypes(typeof(DABaseItem), "DaStructure");
			SharedKnownTypes.SettingKnownTypes(typeof(DABaseValue), "DaData");
		}

		public static JsonKnownTypesBinder SharedKnownTypes { get; }
		public JsonKnownTypesBinder KnownTypes => SharedKnownTypes;
		#endregion
		#region IGetGroupsRequest Members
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
		#endregion
	}
}
