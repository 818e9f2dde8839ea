/*
 * Reader whose shared subscription is registered under its own name prefix.
 */
using Opc.Da;

namespace DataAccess.Provider;

internal sealed class SystemOpcReader : OpcReader
{
	public SystemOpcReader(Server opcServer) : base(opcServer)
	{
		_subscriptionName = "SystemOpcReader_" + OPCServer.Name;
	}
}
