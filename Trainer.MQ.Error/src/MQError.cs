/*
 * Records an error code with the connection it happened on; the connection is written to JSON and
 * leads the description.
 */
using ZENBERA.Errors;
using Newtonsoft.Json;
using Trainer.MQ.Connection;

namespace Trainer.MQ.Error
{
	[JsonObject(MemberSerialization.OptIn)]
	public class MQError : DaError
	{
		[JsonProperty]
		public ConnectionDetails Connection { get; private set; }

		static MQError()
		{
			SharedKnownTypes.AddType(typeof(ConnectionDetails));
		}

		public MQError(ErrorCodes code, ConnectionDetails connection) : base(code)
		{
			Connection = connection;
		}

		public override string ToString()
		{
			// Throws NullReferenceException if the constructor was given a null connection.
			return Connection.Address + ": " + GetErrorMessage();
		}
	}
}
