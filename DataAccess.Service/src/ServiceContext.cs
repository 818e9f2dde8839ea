/*
 * Keeps one client per distinct connection-details value for each of three transports (OPC, MQ,
 * OPC UA), creating it the first time it is asked for. Each Initialize overload gets or creates
 * the client for the given details and makes it the current DataAccessClient. It then builds the
 * global and system providers, but only while they are still null. A later Initialize call
 * therefore swaps the client but keeps the first providers, even across transports.
 */
using System;
using System.Collections.Generic;
using DataAccess.Interfaces;
using DataAccess.MqClient;
using DataAccess.MqProvider;
using DataAccess.OpcClient;
using DataAccess.OpcConnection;
using DataAccess.OpcUA.OpcUAClient;
using DataAccess.OpcUA.OpcUAConnection;
using DataAccess.OpcUA.OpcUAProvider;
using DataAccess.Provider;
using Trainer.MQ.Connection;

namespace DataAccess.Service
{
   /// <summary>
   ///   Context that allows access to AMAPS' data bus from anywhere.
   /// </summary>
    public static class ServiceContext
    {
        /// <summary>
        ///   Holds a reference to the global provider
        /// </summary>
        public static IDataAccessProvider DataAccessProvider { get; private set; } = null;

        /// <summary>
        ///   Holds a reference to the system provider
        /// </summary>
        public static IDataAccessProvider SystemDataAccessProvider { get; private set; } = null;

        /// <summary>
        ///   Holds a reference to the Client
        /// </summary>
        public static IDataAccessClient DataAccessClient { get; private set; } = null;

        /// <summary>
        ///   Returns True if the service has been already initialized
        /// </summary>
        public static bool IsInitialized
        {
            get
            {
                // For OPC and OPC UA, this stays false if the cached client is not of the expected
                // type, because no provider is built then.
                return DataAccessProvider != null;
            }
        }

        #region Client Functions
      
        public static IDataAccessClient GetOrCreateClient(OpcConnectionDetails opcConnection)
        {
            // Lookup relies on the details type's Equals and GetHashCode, so equal details share
            // one cached client. A null argument throws from the dictionary.
            if (!_opcClients.ContainsKey(opcConnection))
                _opcClients.Add(opcConnection, new OpcClientConnection(opcConnection));
            return _opcClients[opcConnection];
        }

        public static IDataAccessClient GetOrCreateClient(MqConnectionDetails mqConnection)
        {
            if (!_mqClients.ContainsKey(mqConnection))
                _mqClients.Add(mqConnection, new MqClientConnection(mqConnection));
            return _mqClients[mqConnection];
        }

        public static IDataAccessClient GetOrCreateClient(OpcUAConnectionDetails opcUaConnection)
        {
            if (!_opcUaClients.ContainsKey(opcUaConnection))
                _opcUaClients.Add(opcUaConnection, new OpcUAClientConnection(opcUaConnection));
            return _opcUaClients[opcUaConnection];
        }

        /// <summary>
        /// Cached clients are keyed by their connection details and are never removed by this
        /// class.
        /// </summary>
        private static Dictionary<OpcConnectionDetails, OpcClientConnection> _opcClients = new Dictionary<OpcConnectionDetails, OpcClientConnection>();

        private static Dictionary<MqConnectionDetails, MqClientConnection> _mqClients = new Dictionary<MqConnectionDetails, MqClientConnection>();

        private static Dictionary<OpcUAConnectionDetails, OpcUAClientConnection> _opcUaClients = new Dictionary<OpcUAConnectionDetails, OpcUAClientConnection>();

        #endregion

        #region Initialize Functions

        /// <summary>
        /// Initialize for OPC mode
        /// </summary>
        /// <param name="opcConnection"></param>
        public static void Initialize(OpcConnectionDetails opcConnection)
        {
            // The client is replaced on every call, so it can refer to a different connection than
            // the providers created by an earlier call.
            DataAccessClient = GetOrCreateClient(opcConnection); 
            // The as cast yields null for any other client type, and in that case no provider is
            // created.
            OpcClientConnection opcClient = DataAccessClient as OpcClientConnection;
            if(opcClient != null)
            {
                // Both providers wrap the same Server object of the cached client.
                if (DataAccessProvider == null) DataAccessProvider = new OpcProvider(opcClient.Server);
                if (SystemDataAccessProvider == null) SystemDataAccessProvider = new SystemOpcProvider(opcClient.Server);
            }
            
        }

        public static void Initialize(MqConnectionDetails mqConnection)
        {
            DataAccessClient = GetOrCreateClient(mqConnection);
            // The MQ providers are built from the connection details rather than from the cached
            // client, and each provider is a separate MqDataProvider instance.
            if (DataAccessProvider == null) DataAccessProvider = new MqDataProvider(mqConnection);
            if (SystemDataAccessProvider == null) SystemDataAccessProvider = new MqDataProvider(mqConnection);
        }

        public static void Initialize(OpcUAConnectionDetails opcUaConnection)
        {
            DataAccessClient = GetOrCreateClient(opcUaConnection);
            OpcUAClientConnection conn = DataAccessClient as OpcUAClientConnection;
            if (conn != null)
            {
                // Distinct prefixes keep the two subscriptions on the shared connection apart.
                // With the friendly name "App.exe", the names become "OpcUAReader_App.exe" and
                // "System_OpcUAReader_App.exe".
                if (DataAccessProvider == null) DataAccessProvider = new OpcUADataProvider(conn) { ReaderSubscriptionName = "OpcUAReader_" + AppDomain.CurrentDomain.FriendlyName };
                if (SystemDataAccessProvider == null) SystemDataAccessProvider = new OpcUADataProvider(conn) { ReaderSubscriptionName = "System_OpcUAReader_" + AppDomain.CurrentDomain.FriendlyName };
            }
        }

        #endregion
    }
}
