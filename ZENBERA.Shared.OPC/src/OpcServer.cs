/*
 * Wraps one OPC DA 2.0 server on a host, created by class id or by ProgId, and owns the reader and
 * writer that poll and write its tags. Bindings are collected here first and only passed to the
 * reader and writer during Start, which also connects. Stop ends both, disconnects and clears them
 * while keeping the collected bindings, so a later Start rebuilds the same set. Start and Stop are
 * serialised by one lock.
 */
using Opc.Da;
using Serilog;
using System;
using System.Collections.Generic;
using System.Net;

namespace ZENBERA.Shared.OPC
{
    public sealed class OpcServer
    {
        private OpcCom.ServerEnumerator _opcEnumerator;

        /// <summary>
        /// Static, so setting it makes Start do nothing on every server in the process.
        /// </summary>
        public static bool StartSuppression { get; set; }

        public Server Instance { get; private set; }

        public string Host { get; set; }

        public string ProgId { get; set; }

        public Guid CLSID { get; set; }

        private Dictionary<uint, List<OpcBinding>> ReadBindings { get; set; }

        private List<OpcBinding> WriteBindings { get; set; }

        public OpcReader Reader { get; private set; }

        public OpcWriter Writer { get; private set; }

        public bool IsStarted
            => Reader.IsStarted && Writer.IsStarted;

        public Dictionary<uint, Guid> ReadSubscriptionGuids { get; set; }

        public Guid WriterSubscriptionGuid { get; private set; }

        private object _locker = new object();

        private OpcServer()
        {
            _opcEnumerator = new OpcCom.ServerEnumerator();
            ReadBindings = new Dictionary<uint, List<OpcBinding>>();
            WriteBindings = new List<OpcBinding>();
            ReadSubscriptionGuids = new Dictionary<uint, Guid>();
            // A fresh id per instance, so a replacement server built by OpcProvider.ChangeServer
            // gets a different one.
            WriterSubscriptionGuid = Guid.NewGuid();
        }

        public OpcServer(string host, Guid clsId) : this()
        {
            Host = host;
            CLSID = clsId;
            Instance = _opcEnumerator.CreateServer(Opc.Specification.COM_DA_20, CLSID, Host) as Server;
            ProgId = Instance.Name;
            Reader = new OpcReader(this);
            Writer = new OpcWriter(this);
        }

        public OpcServer(string host, string progId) : this()
        {
            Host = host;
            ProgId = progId;
            // Resolves the class id for the ProgId on the host first; ProgId is then overwritten
            // with the created server's Name.
            CLSID = _opcEnumerator.CLSIDFromProgID(ProgId, Host);
            Instance = _opcEnumerator.CreateServer(Opc.Specification.COM_DA_20, CLSID, Host) as Server;
            ProgId = Instance.Name;
            Reader = new OpcReader(this);
            Writer = new OpcWriter(this);
        }

        /// <summary>
        /// Bindings added while running take effect only at the next Start.
        /// </summary>
        public void AddReadBinding(uint scanRate, OpcBinding binding)
        {
            if (!ReadBindings.ContainsKey(scanRate))
                ReadBindings.Add(scanRate, new List<OpcBinding>() { binding });
            else
                ReadBindings[scanRate].Add(binding);
        }

        public void AddWriteBinding(OpcBinding binding)
        {
            WriteBindings.Add(binding);
        }

        /// <summary>
        /// Replaces any list already held for the scan rate with the caller's own instance, not a
        /// copy.
        /// </summary>
        public void SetReadBindings(uint scanRate, List<OpcBinding> bindings)
        {
            if (!ReadBindings.ContainsKey(scanRate))
                ReadBindings.Add(scanRate, bindings);
            else
                ReadBindings[scanRate] = bindings;
        }

        public void SetBindingsTo(OpcServer otherServer)
        {
            // The same list instances are handed over, so after this call both servers hold those
            // lists for read bindings.
            foreach (uint key in ReadBindings.Keys)
                otherServer.SetReadBindings(key, ReadBindings[key]);

            foreach (OpcBinding binding in WriteBindings)
                otherServer.AddWriteBinding(binding);
        }

        public bool RemoveReadBinding(uint scanRate, OpcBinding binding)
        {
            if (ReadBindings.ContainsKey(scanRate))
                return ReadBindings[scanRate].Remove(binding);
            return false;
        }

        public bool RemoveWriteBinding(OpcBinding binding)
        {
            return WriteBindings.Remove(binding);
        }

        /// <summary>
        /// Tries the default connection first and, if that throws, retries with the process's
        /// domain and user name. Returns whether a connection is now open.
        /// </summary>
        internal bool Connect()
        {
            if (!Instance.IsConnected)
            {
                try
                {
                    Instance.Connect();
                }
                catch (Exception)
                {
                    ConnectWithCurrentProcessCredentials();
                }
            }

            return Instance.IsConnected;
        }

        private void ConnectWithCurrentProcessCredentials()
        {
            if (!Instance.IsConnected)
            {
                try
                {
                    Instance.Connect(new ConnectData(new NetworkCredential
                    {
                        Domain = Environment.UserDomainName,
                        UserName = Environment.UserName
                    }));
                }
                catch (Exception ex)
                {
                    Log.Error("OPCBrowser.ConnectWithCurrentProcessCredentials() {@Exception}", ex);
                }
            }
        }

        internal void Disconnect()
        {
            try
            {
                if (Instance.IsConnected)
                {
                    Instance.Disconnect();
                }
            }
            catch (Exception ex)
            {
                Log.Error("OPCBrowser.Disconnect() {@Exception}", ex);
            }
        }

        public void Start()
        {
            lock (_locker)
            {
                if (IsStarted || StartSuppression)
                    return;

                // The result is not checked; the reader still starts and its failed polls are
                // swallowed until reads succeed.
                Connect();

                foreach (uint key in ReadBindings.Keys)
                    Reader.AddBinding(key, ReadBindings[key]);

                // Bindings go in before Reader.Start because the reader ignores AddBinding once
                // started.
                Reader.Start();

                foreach (OpcBinding binding in WriteBindings)
                {
                    binding.WriteServer = this;
                    Writer.AddBinding(binding);
                }

                Writer.Start();
            }
        }

        public void Stop()
        {
            lock (_locker)
            {
                if (!IsStarted)
                    return;

                // Tasks are stopped before disconnecting. The reader is cleared last because
                // Reader.Clear returns early while it is still started.
                Reader.Stop();
                Writer.Stop();
                Disconnect();
                Reader.Clear();
                Writer.Clear();
            }
        }
    }
}
