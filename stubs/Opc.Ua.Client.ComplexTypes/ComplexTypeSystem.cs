/*
 * Stand-in for the OPC UA complex type loader. The in-memory server defines built-in data types
 * only, so there are no structures to register with the session's factory: Load succeeds while
 * the session is connected.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Opc.Ua.Client.ComplexTypes
{
    public sealed class ComplexTypeSystem
    {
        private readonly ISession _session;

        public ComplexTypeSystem(ISession session)
        {
            _session = session;
        }

        public Task<bool> Load(bool onlyEnumTypes = false, bool throwOnError = false, CancellationToken ct = default)
        {
            ct.ThrowIfCancellationRequested();
            return Task.FromResult(_session.Connected);
        }
    }
}
