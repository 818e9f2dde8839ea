/*
 * Writer whose shared subscription is registered under its own name prefix.
 */
using Opc.Da;

namespace DataAccess.Provider;

internal sealed class SystemOpcWriter : OpcWriter
{
	public SystemOpcWriter(Server opcServer) : base(opcServer)
	{
		_subscriptionName = "SystemOpcWriter_" + OPCServer.Name;
	}
}
