/*
 * Stand-in for the OPC UA client session and endpoint discovery. A session is bound to the
 * in-memory server (Opc.Ua.InMemoryServer) running at its endpoint URL: the server is the
 * endpoint, so no network, security channel or certificate is involved, and any identity is let
 * in. Browse returns all references of a node in one result (no continuation points); Read and
 * Write are answered by the server node by node; every call on a closed session, or after the
 * server has stopped, throws a ServiceResultException. A timer raises KeepAlive every
 * KeepAliveInterval with a good status while the server runs and a bad one once it is gone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Opc.Ua.Client
{
    public interface ISession : IDisposable
    {
        bool Connected { get; }
    }

    public delegate void KeepAliveEventHandler(ISession session, KeepAliveEventArgs e);

    public sealed class KeepAliveEventArgs : EventArgs
    {
        public KeepAliveEventArgs(ServiceResult status)
        {
            Status = status;
        }

        public ServiceResult Status { get; }
    }

    public static class CoreClientUtils
    {
        /// <summary>
        /// Finds the server at the URL. An in-process server has one endpoint, which is chosen
        /// whether security is asked for or not.
        /// </summary>
        public static EndpointDescription SelectEndpoint(ApplicationConfiguration configuration, string discoveryUrl,
            bool useSecurity, int operationTimeout)
        {
            if (InMemoryServer.Find(discoveryUrl) == null)
            {
                throw new ServiceResultException(StatusCodes.BadNotConnected, $"No server at {discoveryUrl}.");
            }

            return new EndpointDescription { EndpointUrl = discoveryUrl };
        }
    }

    public sealed class Session : ISession
    {
        private readonly List<Subscription> _subscriptions = new List<Subscription>();
        private readonly string _endpointUrl;
        private readonly Timer _keepAliveTimer;
        private volatile InMemoryServer _server;
        private volatile bool _closed;
        private int _keepAliveInterval = 5000;

        private sealed class EncodeableFactory : IEncodeableFactory
        {
        }

        private Session(string endpointUrl, InMemoryServer server)
        {
            _endpointUrl = endpointUrl;
            _server = server;
            NamespaceUris = server.NamespaceUris;
            _keepAliveTimer = new Timer(_ => OnKeepAlive(), null, _keepAliveInterval, _keepAliveInterval);
        }

        public static Task<Session> Create(ApplicationConfiguration configuration, ConfiguredEndpoint endpoint,
            bool updateBeforeConnect, bool checkDomain, string sessionName, uint sessionTimeout, IUserIdentity identity,
            IList<string> preferredLocales, CancellationToken ct = default)
        {
            return Task.Run(() =>
            {
                string url = endpoint.Description.EndpointUrl;
                InMemoryServer server = InMemoryServer.Find(url) ??
                                        throw new ServiceResultException(StatusCodes.BadNotConnected, $"No server at {url}.");
                return new Session(url, server);
            }, ct);
        }

        public event KeepAliveEventHandler KeepAlive;

        public bool Connected => !_closed && _server.IsRunning;

        public IEncodeableFactory Factory { get; } = new EncodeableFactory();

        public NamespaceTable NamespaceUris { get; }

        public Subscription DefaultSubscription { get; } = new Subscription();

        public int KeepAliveInterval
        {
            get => _keepAliveInterval;
            set
            {
                _keepAliveInterval = value;
                _keepAliveTimer.Change(value, value);
            }
        }

        private InMemoryServer Server => Connected
            ? _server
            : throw new ServiceResultException(StatusCodes.BadNotConnected, "The session is not connected.");

        private void OnKeepAlive()
        {
            if (!_closed)
            {
                KeepAlive?.Invoke(this, new KeepAliveEventArgs(new ServiceResult(Connected ? StatusCodes.Good : StatusCodes.BadNotConnected)));
            }
        }

        /// <summary>Binds the session again to the server running at its URL, if there is one.</summary>
        internal bool Reconnect()
        {
            InMemoryServer server = InMemoryServer.Find(_endpointUrl);
            if (_closed || server == null)
            {
                return false;
            }

            _server = server;
            return true;
        }

        public bool AddSubscription(Subscription subscription)
        {
            lock (_subscriptions)
            {
                if (_subscriptions.Contains(subscription))
                {
                    return false;
                }

                subscription.Session = this;
                _subscriptions.Add(subscription);
                return true;
            }
        }

        public bool RemoveSubscription(Subscription subscription)
        {
            lock (_subscriptions)
            {
                return _subscriptions.Remove(subscription);
            }
        }

        public void Browse(object requestHeader, object view, uint maxResultsToReturn,
            BrowseDescriptionCollection nodesToBrowse, out BrowseResultCollection results,
            out DiagnosticInfoCollection diagnosticInfos)
        {
            InMemoryServer server = Server;
            results = new BrowseResultCollection();
            results.AddRange(nodesToBrowse.Select(server.Browse));
            diagnosticInfos = new DiagnosticInfoCollection();
        }

        /// <summary>The server hands out no continuation points, so none given back is valid.</summary>
        public void BrowseNext(object requestHeader, bool releaseContinuationPoints,
            ByteStringCollection continuationPoints, out BrowseResultCollection results,
            out DiagnosticInfoCollection diagnosticInfos)
        {
            _ = Server;
            results = new BrowseResultCollection();
            results.AddRange(continuationPoints.Select(_ => new BrowseResult { StatusCode = StatusCodes.BadContinuationPointInvalid }));
            diagnosticInfos = new DiagnosticInfoCollection();
        }

        public void Read(object requestHeader, double maxAge, TimestampsToReturn timestampsToReturn,
            ReadValueIdCollection nodesToRead, out DataValueCollection results,
            out DiagnosticInfoCollection diagnosticInfos)
        {
            InMemoryServer server = Server;
            results = new DataValueCollection();
            results.AddRange(nodesToRead.Select(server.Read));
            diagnosticInfos = new DiagnosticInfoCollection();
        }

        public void Write(object requestHeader, WriteValueCollection nodesToWrite, out StatusCodeCollection results,
            out DiagnosticInfoCollection diagnosticInfos)
        {
            InMemoryServer server = Server;
            results = new StatusCodeCollection();
            results.AddRange(nodesToWrite.Select(server.Write));
            diagnosticInfos = new DiagnosticInfoCollection();
        }

        internal DataValue Read(NodeId nodeId, uint attributeId) =>
            Server.Read(new ReadValueId { NodeId = nodeId, AttributeId = attributeId });

        public void Close(int timeout)
        {
            _closed = true;
            _keepAliveTimer.Dispose();
            lock (_subscriptions)
            {
                foreach (Subscription subscription in _subscriptions)
                {
                    subscription.Delete(true);
                }

                _subscriptions.Clear();
            }
        }

        public void Dispose() => Close(0);
    }
}
