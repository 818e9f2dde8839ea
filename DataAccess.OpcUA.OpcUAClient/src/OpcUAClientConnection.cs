/*
 * Wraps one OPC UA client session. The constructor loads the client application configuration and
 * certificate. Each connect call tears down any previous session, picks an endpoint, opens a
 * session with an anonymous or user-name identity, and loads the server's complex types into the
 * session's type factory. Keep-alive callbacks from the live session either raise
 * KeepAliveComplete or, on a bad status, hand the session to a SessionReconnectHandler, whose
 * completion callback swaps in a replacement session when one is created. Browsing and attribute
 * reads all go through CurrentSession, so a connect must succeed before GetBranch, GetVariables,
 * GetAttribute or GetSystemType is called.
 */
using DataAccess.CommonBinding;
using DataAccess.Interfaces;
using DataAccess.OpcUA.OpcUAConnection;
using Opc.Ua;
using Opc.Ua.Client;
using Opc.Ua.Client.ComplexTypes;
using Opc.Ua.Configuration;

namespace DataAccess.OpcUA.OpcUAClient
{
    /// <summary>
    /// OpcUaClientConnection Class which inherits from IDataAccessClient.
    /// </summary>
    public sealed class OpcUAClientConnection : IDataAccessClient
    {
        #region Private Fields

        // A default reconnect period exponential backoff.
        public static readonly int DefaultReconnectPeriodExponentialBackOff = 10;

        // A default discover timeout.
        public static readonly int DefaultDiscoverTimeout = 15_000;

        // A default reconnect period.
        public static readonly int DefaultReconnectPeriod = 1;

        /// <summary>
        /// Connection settings given to the constructor; every connect call reads the server URL,
        /// security flag, identity, session timeout and namespace index from it.
        /// </summary>
        private OpcUAConnectionDetails _opcConnection;
        /// <summary>
        /// Live session, or null before the first connect and after any teardown;
        /// Server_ReconnectComplete may replace it with a new session object, so callers should
        /// read CurrentSession again rather than keep an old reference.
        /// </summary>
        private Session _currentSession;
        /// <summary>
        /// Reconnect handler created anew by each connect and disposed by InternalDisconnect;
        /// Server_ReconnectComplete compares its sender against this field, so callbacks from a
        /// handler that has since been replaced are ignored.
        /// </summary>
        private SessionReconnectHandler _reconnectHandler;

        #endregion

        #region Public Properties

        // Gets the name of this instance.
        public string Name => OpcUaApplication.ApplicationName;

        // Gets the opc connection.
        public OpcUAConnectionDetails OpcConnection => _opcConnection;

        // Gets the current session.
        public Session CurrentSession => _currentSession;

        // Gets or sets the application.
        public ApplicationInstance OpcUaApplication { get; set; }

        #endregion

        #region Public Events

        // The connect complete event.
        public event EventHandler ConnectComplete;

        // The reconnect starting event.
        public event EventHandler ReconnectStarting;

        // The reconnect complete event.
        public event EventHandler ReconnectComplete;

        // The keep alive complete event.
        public event EventHandler KeepAliveComplete;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OpcUAClientConnection"/> class with the given OPC connection.
        /// </summary>
        /// <param name="opcConnection">The OPC connection.</param>
        public OpcUAClientConnection(OpcUAConnectionDetails opcConnection)
        {
            _opcConnection = opcConnection;

            // Client application whose settings come from the configuration section named
            // DataAccessClient; every connect call uses its ApplicationConfiguration, and the Name
            // property uses its ApplicationName.
            var opcUaApplication = new ApplicationInstance
            {
                ApplicationType = ApplicationType.Client,
                ConfigSectionName = "DataAccessClient",
            };

            // Any exception from loading the configuration or checking the certificate, or a
            // certificate check that reports failure, propagates to the caller, so a constructed
            // instance always holds a loaded configuration.
            try
            {
                // Wait blocks because a constructor cannot await; the configuration is loaded
                // before the certificate check, which works from it.
                opcUaApplication.LoadApplicationConfiguration(false).Wait();

                // check the application certificate.
                if (!opcUaApplication.CheckApplicationInstanceCertificate(false, 0).Result)
                {
                    throw new InvalidOperationException("Application instance certificate invalid.");
                }
            }
            catch (Exception e)
            {
                Utils.LogError(e, "Failed to load client application configuration.");
                throw;
            }

            // Assigned only after both steps, so Name and the connect methods see the loaded
            // configuration.
            OpcUaApplication = opcUaApplication;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Opens a connection to the data source and return true if the connection is successful.
        /// </summary>
        /// <returns>Return true if the connection is successful.</returns>
        public bool Connect()
        {
            // Closes any earlier session and disposes its reconnect handler before a new one is
            // made, so at most one session per instance is subscribed to Session_KeepAlive; this
            // also raises ConnectComplete once, with CurrentSession null.
            InternalDisconnect();

            // Discovers the server's endpoints at ServerUrl, waiting at most
            // DefaultDiscoverTimeout (15000 ms), and picks one; UseSecurity decides whether a
            // secured endpoint is chosen.
            EndpointDescription endpoint = CoreClientUtils.SelectEndpoint(
                OpcUaApplication.ApplicationConfiguration,
                _opcConnection.ServerUrl,
                _opcConnection.UseSecurity,
                DefaultDiscoverTimeout);

            EndpointConfiguration endpointConfiguration = EndpointConfiguration.Create(OpcUaApplication.ApplicationConfiguration);
            // Endpoint settings come from the application configuration; the null first argument
            // leaves the endpoint outside any ConfiguredEndpointCollection.
            ConfiguredEndpoint configuredEndpoint = new ConfiguredEndpoint(null, endpoint, endpointConfiguration);

            // A null identity makes Session.Create connect anonymously; UserName and Password are
            // sent only when IsAnonymous is false.
            IUserIdentity userIdentity = null;

            if (!_opcConnection.IsAnonymous)
            {
                userIdentity = new UserIdentity(_opcConnection.UserName, _opcConnection.Password);
            }

            // The two false flags skip updating the endpoint before connecting and skip the
            // certificate domain check; SessionTimeout is multiplied by 1000 into the millisecond
            // value the call takes, so 30 becomes 30000. Result blocks the caller, and a failure
            // surfaces as an AggregateException with no session stored.
            _currentSession = Session.Create(
                OpcUaApplication.ApplicationConfiguration,
                configuredEndpoint,
                false,
                false,
                OpcUaApplication.ApplicationConfiguration.ApplicationName,
                (uint)(_opcConnection.SessionTimeout * 1000),
                userIdentity,
                null
                ).Result;

            // Keep-alive results drive reconnection and the KeepAliveComplete event;
            // InternalDisconnect removes this same handler.
            _currentSession.KeepAlive += new KeepAliveEventHandler(Session_KeepAlive);

            // The second argument is the maximum reconnect period, 10 × 1000 = 10000 ms, which
            // caps the backoff that starts from DefaultReconnectPeriod in Session_KeepAlive.
            _reconnectHandler = new SessionReconnectHandler(true, DefaultReconnectPeriodExponentialBackOff * 1000);

            // Raised before complex types are loaded, so handlers run while the session's type
            // factory may not yet know the server's custom types.
            DoConnectComplete(null);

            try
            {
                // fetch the complex type system used by the server.
                var complexTypeSystem = new ComplexTypeSystem(_currentSession);
                // Registers the server's custom types with the session's factory, which
                // DataTypeAttributeToSystemType uses; a failure is only logged, and the method
                // still returns true if the session is connected.
                complexTypeSystem.Load(false).Wait();
            }
            catch (Exception e)
            {
                Utils.LogError(e, "Failed to load complex type system.");
            }

            // Reflects the session state at this point; failures earlier in the method throw
            // instead of returning false.
            return _currentSession.Connected;
        }

        /// <summary>
        /// Opens a connection to the data source and return true if the connection is successful.
        /// </summary>
        /// <returns>Return true if the connection is successful.</returns>
        public async Task<bool> ConnectAsync()
        {
            // Same sequence as Connect, except that session creation and type loading are awaited
            // rather than blocked on; endpoint selection still runs synchronously on the calling
            // thread.
            InternalDisconnect();

            EndpointDescription endpoint = CoreClientUtils.SelectEndpoint(
                OpcUaApplication.ApplicationConfiguration,
                _opcConnection.ServerUrl,
                _opcConnection.UseSecurity,
                DefaultDiscoverTimeout);

            EndpointConfiguration endpointConfiguration = EndpointConfiguration.Create(OpcUaApplication.ApplicationConfiguration);
            ConfiguredEndpoint configuredEndpoint = new ConfiguredEndpoint(null, endpoint, endpointConfiguration);

            IUserIdentity userIdentity = null;

            if (!_opcConnection.IsAnonymous)
            {
                userIdentity = new UserIdentity(_opcConnection.UserName, _opcConnection.Password);
            }

            // A failure here propagates to the awaiting caller unwrapped, leaving CurrentSession
            // null because the teardown above already cleared it.
            _currentSession = await Session.Create(
                OpcUaApplication.ApplicationConfiguration,
                configuredEndpoint,
                false,
                false,
                OpcUaApplication.ApplicationConfiguration.ApplicationName,
                (uint)(_opcConnection.SessionTimeout * 1000),
                userIdentity,
                null);

            _currentSession.KeepAlive += new KeepAliveEventHandler(Session_KeepAlive);

            _reconnectHandler = new SessionReconnectHandler(true, DefaultReconnectPeriodExponentialBackOff * 1000);

            DoConnectComplete(null);

            try
            {
                // fetch the complex type system used by the server.
                var complexTypeSystem = new ComplexTypeSystem(_currentSession);
                // Awaited load; exceptions are logged and do not change the result.
                await complexTypeSystem.Load(false);
            }
            catch (Exception e)
            {
                Utils.LogError(e, "Failed to load complex type system.");
            }

            return _currentSession.Connected;
        }

        /// <summary>
        /// Opens a connection to the data source and return true if the connection is successful.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>Return true if the connection is successful.</returns>
        public async Task<bool> ConnectAsync(CancellationToken cancellationToken)
        {
            // Same sequence as ConnectAsync; the token reaches session creation and complex type
            // loading but not endpoint discovery, which can still block for up to 15000 ms.
            InternalDisconnect();

            EndpointDescription endpoint = CoreClientUtils.SelectEndpoint(
                OpcUaApplication.ApplicationConfiguration,
                _opcConnection.ServerUrl,
                _opcConnection.UseSecurity,
                DefaultDiscoverTimeout);

            EndpointConfiguration endpointConfiguration = EndpointConfiguration.Create(OpcUaApplication.ApplicationConfiguration);
            ConfiguredEndpoint configuredEndpoint = new ConfiguredEndpoint(null, endpoint, endpointConfiguration);

            IUserIdentity userIdentity = null;

            if (!_opcConnection.IsAnonymous)
            {
                userIdentity = new UserIdentity(_opcConnection.UserName, _opcConnection.Password);
            }

            // Cancelling here throws before the session is stored or subscribed to.
            _currentSession = await Session.Create(
                OpcUaApplication.ApplicationConfiguration,
                configuredEndpoint,
                false,
                false,
                OpcUaApplication.ApplicationConfiguration.ApplicationName,
                (uint)(_opcConnection.SessionTimeout * 1000),
                userIdentity,
                null,
                cancellationToken);

            _currentSession.KeepAlive += new KeepAliveEventHandler(Session_KeepAlive);

            _reconnectHandler = new SessionReconnectHandler(true, DefaultReconnectPeriodExponentialBackOff * 1000);

            DoConnectComplete(null);

            try
            {
                // fetch the complex type system used by the server.
                var complexTypeSystem = new ComplexTypeSystem(_currentSession);
                // Cancellation during this load throws an OperationCanceledException that the
                // catch below logs, so the method still returns the session's connection state
                // instead of ending as cancelled.
                await complexTypeSystem.Load(false, false, cancellationToken);

            }
            catch (Exception e)
            {
                Utils.LogError(e, "Failed to load complex type system.");
            }

            return _currentSession.Connected;
        }

        /// <summary>
        /// Disconnect the internal session.
        /// </summary>
        private void InternalDisconnect()
        {
            // The handler goes first; once the field is null, Server_ReconnectComplete ignores any
            // callback from it because the sender no longer matches.
            if (_reconnectHandler != null)
            {
                _reconnectHandler.Dispose();
                _reconnectHandler = null;
            }

            if (_currentSession != null)
            {
                // Removing a newly built delegate works because delegates compare equal by target
                // and method; it is removed before Close so the closing session's keep-alives no
                // longer reach Session_KeepAlive.
                _currentSession.KeepAlive -= new KeepAliveEventHandler(Session_KeepAlive);
                // Close waits up to 10000 ms for the server to end the session.
                _currentSession.Close(10000);
                _currentSession = null;
            }

            // Raised even when nothing was open, so every connect call raises ConnectComplete
            // twice: once here with CurrentSession null, and again after the new session is
            // created.
            DoConnectComplete(null);
        }

        /// <summary>
        /// Does the ConnectComplete event.
        /// </summary>
        /// <param name="state">The state.</param>
        private void DoConnectComplete(object state)
        {
            // Handlers receive this instance as sender and null as args, so they learn the
            // connection state only from CurrentSession.
            if (ConnectComplete != null)
            {
                ConnectComplete?.Invoke(this, null);
            }
        }

        /// <summary>
        /// Closes current connection to the data source.
        /// </summary>
        public void Disconnect()
        {
            // Same teardown as Close; with no session open it only raises ConnectComplete.
            InternalDisconnect();
        }

        /// <summary>
        /// Closes current connection to the data source.
        /// </summary>
        public void Close()
        {
            InternalDisconnect();
        }

        // Check if opc client is valid.
        /// <summary>
        /// Check if opc client is valid.
        /// </summary>
        /// <param name="assets">The assets.</param>
        /// <returns>A bool.</returns>
        public async Task<bool> CheckDataAccessSourceAsync(CheckSourceAssets assets)
        {
            // Builds the node id from the asset's source identifier in the configured namespace
            // index.
            NodeId sourceId = new NodeId(assets.Source, (ushort)_opcConnection.NamespaceIndex);
            try
            {
                // GetSystemType runs on a thread-pool thread; any exception, such as a failed read
                // or a null session, makes the method return false, and so does a source whose
                // data type the server does not give (an unknown node answers with a bad status).
                return await Task.Factory.StartNew(() => GetSystemType(sourceId)) != null;
            }
            catch (Exception)
            { }
            return false;
        }

        /// <summary>
        /// Returns the branch identified by the source id.
        /// </summary>
        /// <param name="sourceId">The source Id.</param>
        /// <returns><see cref="ReferenceDescriptionCollection"/> content.</returns>
        public ReferenceDescriptionCollection GetBranch(NodeId sourceId)
        {
            // Two descriptions go in one request, Aggregates (with subtypes) and Organizes, both
            // limited to Object nodes, so the result covers child objects and folder contents; a
            // node linked both ways appears once per reference.
            var browseBranch = new BrowseDescription
            {
                NodeId = sourceId,
                BrowseDirection = BrowseDirection.Forward,
                ReferenceTypeId = ReferenceTypeIds.Aggregates,
                IncludeSubtypes = true,
                NodeClassMask = (uint)(NodeClass.Object),
                ResultMask = (uint)BrowseResultMask.All
            };

            var browseFolder = new BrowseDescription
            {
                NodeId = sourceId,
                BrowseDirection = BrowseDirection.Forward,
                ReferenceTypeId = ReferenceTypeIds.Organizes,
                IncludeSubtypes = true,
                NodeClassMask = (uint)(NodeClass.Object),
                ResultMask = (uint)BrowseResultMask.All
            };

            var nodesToBrowse = new BrowseDescriptionCollection();
            nodesToBrowse.Add(browseBranch);
            nodesToBrowse.Add(browseFolder);

            // Returns null rather than throwing if browsing fails, because throwOnError is false.
            return Browse(CurrentSession, nodesToBrowse, false);
        }

        /// <summary>
        /// Returns the variables identified by the source id.
        /// </summary>
        /// <param name="sourceId">The source Id.</param>
        /// <returns><see cref="ReferenceDescriptionCollection"/> content.</returns>
        public ReferenceDescriptionCollection GetVariables(NodeId sourceId)
        {
            // Mirrors GetBranch but filters to Variable nodes, so properties reached through
            // HasProperty, a subtype of Aggregates, are included along with components.
            var browseVariables = new BrowseDescription
            {
                NodeId = sourceId,
                BrowseDirection = BrowseDirection.Forward,
                ReferenceTypeId = ReferenceTypeIds.Aggregates,
                IncludeSubtypes = true,
                NodeClassMask = (uint)(NodeClass.Variable),
                ResultMask = (uint)BrowseResultMask.All
            };

            var browseFolder = new BrowseDescription
            {
                NodeId = sourceId,
                BrowseDirection = BrowseDirection.Forward,
                ReferenceTypeId = ReferenceTypeIds.Organizes,
                IncludeSubtypes = true,
                NodeClassMask = (uint)(NodeClass.Variable),
                ResultMask = (uint)BrowseResultMask.All
            };

            var nodesToBrowse = new BrowseDescriptionCollection();
            nodesToBrowse.Add(browseVariables);
            nodesToBrowse.Add(browseFolder);

            return Browse(CurrentSession, nodesToBrowse, false);
        }

        /// <summary>
        /// Browses the specified session.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="nodesToBrowse">The nodes to browse.</param>
        /// <param name="throwOnError">If true, throw an error.</param>
        /// <returns>A <see cref="ReferenceDescriptionCollection"/>.</returns>
        public static ReferenceDescriptionCollection Browse(Session session, BrowseDescriptionCollection nodesToBrowse, bool throwOnError)
        {
            // Collects every reference for all descriptions, following continuation points and
            // retrying descriptions the server rejected for lack of continuation points, until no
            // work remains.
            try
            {
                ReferenceDescriptionCollection references = new ReferenceDescriptionCollection();

                // start the browse operation.
                while (nodesToBrowse.Count > 0)
                {
                    // Descriptions to retry on the next outer pass.
                    BrowseDescriptionCollection unprocessedOperations = new BrowseDescriptionCollection();

                    // A null view and 0 as the per-node maximum ask the server for all references,
                    // letting it split long lists with continuation points.
                    session.Browse(
                        null,
                        null,
                    0,
                        nodesToBrowse,
                        out var results,
                        out var diagnosticInfos);

                    // Throws if the result or diagnostics count does not match the request, which
                    // the index-based loop below relies on; the catch then turns the exception
                    // into null or a ServiceResultException.
                    ClientBase.ValidateResponse(results, nodesToBrowse);
                    ClientBase.ValidateDiagnosticInfos(diagnosticInfos, nodesToBrowse);

                    ByteStringCollection continuationPoints = new ByteStringCollection();

                    for (int ii = 0; ii < nodesToBrowse.Count; ii++)
                    {
                        // check if the browse operation for the node was successful.
                        if (StatusCode.IsBad(results[ii].StatusCode))
                        {
                            // this error indicates that the server does not have enough simultaneously active 
                            // continuation points. This request will need to resent after the other operations
                            // have been completed and their continuation points released.
                            if (results[ii].StatusCode == StatusCodes.BadNoContinuationPoints)
                            {
                                // Only this status is retried; any other bad status drops that
                                // description without error, so its references are missing from
                                // the result.
                                unprocessedOperations.Add(nodesToBrowse[ii]);
                            }

                            continue;
                        }

                        // check if all references have been fetched.
                        if (results[ii].References.Count == 0)
                        {
                            // An empty result is skipped before its continuation point is read.
                            continue;
                        }

                        // save results.
                        references.AddRange(results[ii].References);

                        // check for continuation point.
                        if (results[ii].ContinuationPoint != null)
                        {
                            continuationPoints.Add(results[ii].ContinuationPoint);
                        }
                    }

                    // process continuation points.
                    while (continuationPoints.Count > 0)
                    {
                        // false asks for the next batch instead of releasing the continuation
                        // points.
                        session.BrowseNext(
                            null,
                            false,
                            continuationPoints,
                            out var results2,
                            out var diagnosticInfos2);

                        ClientBase.ValidateResponse(results2, continuationPoints);
                        ClientBase.ValidateDiagnosticInfos(diagnosticInfos2, continuationPoints);

                        ByteStringCollection revisedContinuationPoints = new ByteStringCollection();

                        for (int ii = 0; ii < continuationPoints.Count; ii++)
                        {
                            // check if the browse operation for the node was successful.
                            if (StatusCode.IsBad(results2[ii].StatusCode))
                            {
                                // A failed BrowseNext drops the remaining references for that
                                // node.
                                continue;
                            }

                            // check if all references have been fetched.
                            if (results2[ii].References.Count == 0)
                            {
                                continue;
                            }

                            // save results.
                            references.AddRange(results2[ii].References);

                            // check for continuation point.
                            if (results2[ii].ContinuationPoint != null)
                            {
                                revisedContinuationPoints.Add(results2[ii].ContinuationPoint);
                            }
                        }

                        // The loop ends once no batch returns a further continuation point.
                        continuationPoints = revisedContinuationPoints;
                    }

                    // The outer pass repeats with only the retried descriptions; if two of three
                    // were rejected with BadNoContinuationPoints, the next Browse call sends just
                    // those two, after the first one's continuation points have been consumed.
                    nodesToBrowse = unprocessedOperations;
                }

                return references;
            }
            catch (Exception e)
            {
                // Any failure, including a null session, either becomes a ServiceResultException
                // with BadUnexpectedError wrapping the original or yields null; references
                // gathered before the failure are discarded.
                if (throwOnError)
                {
                    throw new ServiceResultException(e, StatusCodes.BadUnexpectedError);
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the system type of the data type of the source.
        /// </summary>
        /// <param name="sourceId">The source Id.</param>
        /// <returns>The system type, or null if unknown.</returns>
        public Type GetSystemType(NodeId sourceId)
        {
            // The DataType attribute's value is the NodeId of the node's data type, which is then
            // mapped to a .NET type.
            DataValue dataTypeAttribute = GetAttribute(sourceId, Attributes.DataType);
            return DataTypeAttributeToSystemType(dataTypeAttribute);
        }

        /// <summary>
        /// DataTypeAttributeToSystemType
        /// </summary>
        /// <param name="dataTypeAttribute">The data Type attribute.</param>
        /// <returns>The Data Type.</returns>
        public Type DataTypeAttributeToSystemType(DataValue dataTypeAttribute)
        {
            if (dataTypeAttribute != null)
            {
                // A bad read leaves no NodeId in Value, so the method returns null instead of
                // throwing.
                if (dataTypeAttribute.Value is NodeId nodeId)
                {
                    // The session factory holds the types registered by ComplexTypeSystem at
                    // connect, so lookup covers the server's custom types as well as built-in
                    // ones.
                    return TypeInfo.GetSystemType(nodeId, CurrentSession.Factory);
                }
            }

            return null;
        }

        /// <summary>
        /// Returns attributes that identify the source id in the datasource.
        /// </summary>
        /// <param name="sourceId">The source Id.</param>
        /// <param name="attributeId">The attribute Id.</param>
        /// <returns>A <see cref="DataValue"/>.</returns>
        public DataValue GetAttribute(NodeId sourceId, uint attributeId)
        {
            // The requested attribute of the source itself is the first entry, and its result is
            // the one returned.
            ReadValueIdCollection nodesToRead = new ReadValueIdCollection();

            ReadValueId nodeIdAttr1 = new ReadValueId
            {
                NodeId = sourceId,
                AttributeId = attributeId
            };

            nodesToRead.Add(nodeIdAttr1);

            // The source's HasProperty targets of any node class are browsed, so the same
            // attribute is read from each of them in the same Read call.
            var browseProperties = new BrowseDescription
            {
                NodeId = sourceId,
                BrowseDirection = BrowseDirection.Forward,
                ReferenceTypeId = ReferenceTypeIds.HasProperty,
                IncludeSubtypes = true,
                NodeClassMask = (uint)(NodeClass.Unspecified),
                ResultMask = (uint)BrowseResultMask.All
            };

            var nodesToBrowse = new BrowseDescriptionCollection();
            nodesToBrowse.Add(browseProperties);

            var references = Browse(CurrentSession, nodesToBrowse, false);

            if (references != null)
            {
                for (int ii = 0; ii < references.Count; ii++)
                {
                    // Absolute ids point to another server and cannot be cast to a local NodeId,
                    // so they are skipped.
                    if (references[ii].NodeId.IsAbsolute)
                    {
                        continue;
                    }

                    ReadValueId nodeId = new ReadValueId
                    {
                        NodeId = (NodeId)references[ii].NodeId,
                        AttributeId = attributeId
                    };

                    nodesToRead.Add(nodeId);
                }
            }

            // One Read covers all entries and returns both timestamps; a null CurrentSession
            // throws here, because Browse above swallowed its own failure and returned null.
            CurrentSession.Read(
                 null,
                 0,
                 TimestampsToReturn.Both,
                 nodesToRead,
                 out var nodeIdvalues,
                 out var nodeIddiagnosticInfos);

            // Throws if the result count differs from the request.
            ClientBase.ValidateResponse(nodeIdvalues, nodesToRead);
            ClientBase.ValidateDiagnosticInfos(nodeIddiagnosticInfos, nodesToRead);

            // Returns the value for the first request, the source node itself.
            return nodeIdvalues.FirstOrDefault();
        }

        #endregion

        /// <summary>
        /// Handles a keep alive event from a session.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="e">The <see cref="KeepAliveEventArgs"/> instance containing the event data.</param>
        private void Session_KeepAlive(ISession session, KeepAliveEventArgs e)
        {
            try
            {
                // check for events from discarded sessions.
                if (session != _currentSession)
                {
                    return;
                }

                // With DefaultReconnectPeriod at 1, a bad status always starts reconnecting with a
                // first period of 1 × 1000 = 1000 ms; a value of 0 would send bad statuses to
                // KeepAliveComplete instead.
                if (ServiceResult.IsBad(e.Status) && DefaultReconnectPeriod > 0)
                {
                    // start reconnect sequence on communication error.
                    if (_reconnectHandler.BeginReconnect(_currentSession, DefaultReconnectPeriod * 1000, Server_ReconnectComplete) == SessionReconnectHandler.ReconnectState.Triggered)
                    {
                        // BeginReconnect reports Triggered only when it starts a new attempt, so
                        // repeated bad keep-alives during one outage raise ReconnectStarting once.
                        ReconnectStarting?.Invoke(this, e);
                    }

                    // This return keeps KeepAliveComplete from firing on a bad status.
                    return;
                }

                if (KeepAliveComplete != null)
                {
                    // Raised only for good keep-alives of the current session; an exception thrown
                    // by a subscriber is swallowed by the catch below.
                    KeepAliveComplete(this, e);
                }
            }
            catch
            {
                // ignore errors during keep alive.
            }
        }

        /// <summary>
        /// Handles a reconnect event complete from the reconnect handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void Server_ReconnectComplete(object sender, EventArgs e)
        {
            try
            {
                // ignore callbacks from discarded objects.
                if (!ReferenceEquals(sender, _reconnectHandler))
                {
                    return;
                }

                // if session recovered, Session property is not null
                if (_reconnectHandler.Session != null)
                {
                    // A different object means the handler built a new session instead of
                    // reactivating the old one. The old session is unsubscribed, replaced and then
                    // disposed, so it can no longer raise keep-alives into this class.
                    if (!ReferenceEquals(_currentSession, _reconnectHandler.Session))
                    {
                        Session session = _currentSession;

                        _currentSession.KeepAlive -= Session_KeepAlive;

                        // The handler exposes the session as an interface; the cast fits it back
                        // into the Session field.
                        _currentSession = _reconnectHandler.Session as Session;

                        _currentSession.KeepAlive += Session_KeepAlive;

                        // SilentDispose ignores errors raised while disposing.
                        Utils.SilentDispose(session);
                    }
                }

                // Raised whether or not a session was recovered; when the handler's Session is
                // null, the old CurrentSession stays in place.
                if (ReconnectComplete != null)
                {
                    ReconnectComplete(this, e);
                }
            }
            catch
            {
                // ignore errors during reconnect.
            }
        }
    }
}
