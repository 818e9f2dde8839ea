/*
 * Carries an info code plus message-queue connection details, serializes only the connection
 * alongside base data, and prints as "address: message".
 */
using ZENBERA.Info;
using Newtonsoft.Json;
using Trainer.MQ.Connection;

namespace Trainer.MQ.Info {

	/// <summary>
	/// OptIn means only members marked JsonProperty are written to JSON.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class MQInfo : DaInfo {
		[JsonProperty]
		public ConnectionDetails Connection { get; private set; }

		static MQInfo() {
			// Runs once, before the first MQInfo is created.
			SharedKnownTypes.AddType(typeof(ConnectionDetails));
		}

		public MQInfo(InfoCodes code, ConnectionDetails connection) : base(code) {
			Connection = connection;
		}

		public override string ToString() {
			return Connection.Address + ": " + GetMessage();
		}
	}
}
