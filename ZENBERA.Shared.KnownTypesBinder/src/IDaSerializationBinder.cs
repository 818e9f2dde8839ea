/*
 * Declares an interface for objects that expose a shared JsonKnownTypesBinder.
 */
namespace ZENBERA.Shared.KnownTypesBinder
{
	public interface IDaSerializationBinder
	{
		JsonKnownTypesBinder KnownTypes { get; }
	}
}
