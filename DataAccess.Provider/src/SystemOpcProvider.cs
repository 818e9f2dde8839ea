/*
 * Provider built on the system reader and writer, whose subscriptions are registered under
 * separate names.
 */
using Opc.Da;

namespace DataAccess.Provider;

public sealed class SystemOpcProvider : OpcProvider
{
	public SystemOpcProvider(Server opcServer)
	{
		if (opcServer == null)
		{
			throw new ArgumentNullException(nameof(opcServer));
		}

		_reader = new SystemOpcReader(opcServer);
		_writer = new SystemOpcWriter(opcServer);
	}
}
