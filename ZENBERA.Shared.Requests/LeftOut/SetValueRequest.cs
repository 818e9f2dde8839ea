/*
 * Holds SimpleValue items in Request and has no Response field. Its static constructor registers
 * this class and SimpleValue once, in a binder shared by all instances.
 */
namespace ZENBERA.Shared.Requests {
	using ZENBERA.Shared.Data;
	using ZENBERA.Shared.KnownTypesBinder;
	using Newtonsoft.Json;

	[JsonObject(MemberSerialization.OptIn)]
	public sealed class SetValueRequest: IDaSerializationBinder {
		#region IDaSerializationBinder Members
		static SetValueRequest() {
			SharedKnownTypes = new JsonKnownTypesBinder();
			SharedKnownTypes.AddType(typeof(SetValueRequest));
			SharedKnownTypes.AddType(typeof(SimpleValue));
		}

		public static JsonKnownTypesBinder SharedKnownTypes { get; }
		public JsonKnownTypesBinder KnownTypes => SharedKnownTypes;
		#endregion
		#region IGetValueRequest Members
		/// <summary>
		/// Only this array is serialized, because OptIn skips the binder properties.
		/// </summary>
		[JsonProperty]
		public SimpleValue[] Request { get; set; }
		#endregion
	}
}
