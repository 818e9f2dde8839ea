/*
 * Stand-in for the OPC COM server enumerator (OpcCom.ServerEnumerator): instead of COM/DCOM it knows
 * one in-process OPC DA 2.0 server, ProgId "OpcDaStub.1" with the CLSID below, on this machine
 * only. No other host is contacted. Only the members the callers use. Written from the callers,
 * not from the maker's library.
 */
using System;
using Opc;
using Opc.Da;

namespace OpcCom
{
    public sealed class ServerEnumerator
    {
        public const string StubProgId = "OpcDaStub.1";
        public static readonly Guid StubClsId = new Guid("ee4c1fba-488b-4051-8c07-ede84340ba5b");

        /// <summary>The stand-in's CLSID for its ProgId, Guid.Empty for any other ProgId.</summary>
        public Guid CLSIDFromProgID(string progId, string host, ConnectData connectData = null)
        {
            CheckLocal(host);
            return string.Equals(progId, StubProgId, StringComparison.OrdinalIgnoreCase) ? StubClsId : Guid.Empty;
        }

        public Server CreateServer(Specification specification, Guid clsid, string host, ConnectData connectData = null)
        {
            CheckLocal(host);
            if (specification != Specification.COM_DA_20 || clsid != StubClsId)
                throw new InvalidOperationException($"No {specification} server with CLSID {clsid} is registered on this machine.");
            return new Server(new URL(string.IsNullOrEmpty(host) ? "localhost" : host), StubProgId);
        }

        /// <summary>The OPC servers of the specification on this machine: the stand-in server for COM_DA_20.</summary>
        public Server[] GetAvailableServers(Specification specification)
        {
            return GetAvailableServers(specification, null, null);
        }

        public Server[] GetAvailableServers(Specification specification, string host, ConnectData connectData)
        {
            CheckLocal(host);
            return specification == Specification.COM_DA_20
                ? new[] { CreateServer(specification, StubClsId, host, connectData) }
                : new Server[0];
        }

        /// <summary>The other hosts of the network: none is reached from here.</summary>
        public string[] EnumerateHosts()
        {
            return new string[0];
        }

        private static void CheckLocal(string host)
        {
            if (!(string.IsNullOrEmpty(host)
                || string.Equals(host, "localhost", StringComparison.OrdinalIgnoreCase)
                || host == "127.0.0.1"
                || string.Equals(host, Environment.MachineName, StringComparison.OrdinalIgnoreCase)))
                throw new InvalidOperationException($"Host '{host}' cannot be reached: only this machine's in-process OPC stand-in is served.");
        }
    }
}
