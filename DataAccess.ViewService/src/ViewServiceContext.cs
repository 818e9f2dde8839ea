/*
 * Connects the tag binding view models to one of three kinds of data source: classic OPC, MQ or
 * OPC UA. Each public Initialize overload stores delegates in static members of
 * TagBindingViewModel. Those delegates later open a short-lived client for the given connection
 * details, either to let the user pick a tag in a view or to check a source. The helpers share one
 * pattern: create a client, connect, do one job, then disconnect. The
 * FetchAllDataAccessSourcesAsync overloads use the same pattern to return the names a fetcher
 * collects from a source.
 */
using System;
using System.Collections.Generic;
using DataAccess.CommonBinding;
using DataAccess.CommonBinding.ViewModel;
using DataAccess.Service;
using System.Threading.Tasks;
using DataAccess.OpcConnection;
using DataAccess.OpcClient;
using DataAccess.MqClient;
using DataAccess.Services.OpcFetcher;
using DataAccess.Services.MqFetcher;
using DataAccess.OpcBinding.Wpf.View;
using DataAccess.MqBinding.Wpf.View;
using DataAccess.OpcUA.OpcUAClient;
using Trainer.MQ.Connection;
using DataAccess.OpcUA.OpcUAConnection;
using DataAccess.OpcUA.OpcUABinding.Wpf.View;
using DataAccess.Services.OpcUAFetcher;
using Opc.Ua.Client.Controls;

namespace DataAccess.ViewService
{
    /// <summary>
    /// Holds no state of its own; everything it configures lives in the static members of
    /// TagBindingViewModel.
    /// </summary>
    public static class ViewServiceContext
    {
        /// <summary>
        ///   Joins the tag binding view models to the project's connection (pick and check a source)
        ///   and to the data bus (write a value). The editor and the viewer call it at start.
        /// </summary>
        public static void Initialize(OpcConnectionDetails opcConnection)
        {
            // The lambdas capture opcConnection, so each later pick or check opens a fresh client
            // with these details instead of reusing one.
            Initialize(() => GetSourceBinding(opcConnection), assets => CheckDataAccessSourceAsync(assets, opcConnection));
        }

        public static void Initialize(MqConnectionDetails mqConnection)
        {
            Initialize(() => GetSourceBinding(mqConnection), assets => CheckDataAccessSourceAsync(assets, mqConnection));
        }

        public static void Initialize(OpcUAConnectionDetails opcUAConnection)
        {
            Initialize(() => GetSourceBinding(opcUAConnection), assets => CheckDataAccessSourceAsync(assets, opcUAConnection));
        }

        /// <summary>
        /// Overwrites the three static hooks, so the last Initialize call decides which source type
        /// every tag binding view model uses.
        /// </summary>
        private static void Initialize(Func<TagBinding> getSourceBinding, Func<CheckSourceAssets, Task<bool>> checkDataAccessSourceAsync)
        {
            TagBindingViewModel.GetSourceBinding = getSourceBinding;
            TagBindingViewModel.CheckDataAccessSourceRequestAsync = checkDataAccessSourceAsync;
            // The provider is looked up on each write, not at initialisation, and when it is null
            // the write is skipped without error.
            TagBindingViewModel.WriteValue = (binding, value) => ServiceContext.DataAccessProvider?.Write(binding, value);
        }

        public static TagBinding GetSourceBinding(OpcConnectionDetails opcConnection)
        {
            OpcClientConnection client = new OpcClientConnection(opcConnection);

            // Connect sits outside the try, so if it throws, no Disconnect is attempted; once
            // connected, Disconnect runs even if the view throws.
            client.Connect();
            TagBinding binding;
            try
            {
                binding = OpcTagsView.GetBinding(client);
            }
            finally
            {
                client.Disconnect();
            }

            return binding;
        }

        public static TagBinding GetSourceBinding(MqConnectionDetails mqConnection)
        {
            MqClientConnection client = new MqClientConnection(mqConnection);

            client.Connect();
            TagBinding binding;
            try
            {
                binding = MqTagsView.GetBinding(client);
            }
            finally
            {
                client.Disconnect();
            }

            return binding;
        }

        public static TagBinding GetSourceBinding(OpcUAConnectionDetails opcUAConnection)
        {
            OpcUAClientConnection client;
            try
            {
                client = new OpcUAClientConnection(opcUAConnection);
            }
            catch (Exception e)
            {
                // A client that cannot be built is reported through ClientUtils, and the pick
                // yields null instead of a binding.
                ClientUtils.HandleException(opcUAConnection.ServerUrl, e);
                return null;
            }

            try
            {
                client.Connect();
            }
            catch (Exception e)
            {
                // Unlike the OPC and MQ paths, a failed connect is only reported, and the view
                // below is still opened with the same client.
                ClientUtils.HandleException(opcUAConnection.ServerUrl, e);
            }

            TagBinding binding = OpcUATagsView.GetBinding(client);
            try
            {
                // Disconnect errors are reported rather than thrown, so the binding chosen in the
                // view is still returned.
                client.Disconnect();
            }
            catch (Exception e)
            {
                ClientUtils.HandleException(opcUAConnection.ServerUrl, e);
            }

            return binding;
        }

        public static async Task<bool> CheckDataAccessSourceAsync(CheckSourceAssets assets, OpcConnectionDetails opcConnection)
        {
            OpcClientConnection client = new OpcClientConnection(opcConnection);

            client.Connect();

            try
            {
                // The finally block runs only after the awaited check completes, so the connection
                // stays open for the whole check and is closed even when the check throws.
                return await client.CheckDataAccessSourceAsync(assets);
            }
            finally
            {
                client.Disconnect();
            }
        }

        public static async Task<bool> CheckDataAccessSourceAsync(CheckSourceAssets assets, MqConnectionDetails mqConnection)
        {
            MqClientConnection client = new MqClientConnection(mqConnection);

            client.Connect();

            try
            {
                return await client.CheckDataAccessSourceAsync(assets);
            }
            finally
            {
                client.Disconnect();
            }
        }

        public static async Task<bool> CheckDataAccessSourceAsync(CheckSourceAssets assets, OpcUAConnectionDetails opcUaConnection)
        {
            OpcUAClientConnection client = new OpcUAClientConnection(opcUaConnection);

            // Here Connect is not wrapped in ClientUtils.HandleException, so OPC UA connect errors
            // reach the caller of the check.
            client.Connect();

            try
            {
                return await client.CheckDataAccessSourceAsync(assets);
            }
            finally
            {
                client.Disconnect();
            }
        }

        /// <summary>
        /// Returns the names the fetcher collects after a full asynchronous fetch; a fetch error
        /// propagates once the client has been disconnected.
        /// </summary>
        public static async Task<List<string>> FetchAllDataAccessSourcesAsync(OpcConnectionDetails opcConnection)
        {
            OpcClientConnection client = new OpcClientConnection(opcConnection);

            client.Connect();

            List<string>? opcSourcesNames = new List<string>();

            try
            {
                OpcFetcherContainer opcFetcher = new OpcFetcherContainer(client);

                await opcFetcher.FetchAsync();

                opcSourcesNames = opcFetcher.GetBindings();
            }
            finally
            {
                client.Disconnect();
            }

            return opcSourcesNames;
        }

        public static async Task<List<string>> FetchAllDataAccessSourcesAsync(MqConnectionDetails mqConnection)
        {
            MqClientConnection client = new MqClientConnection(mqConnection);

            client.Connect();

            List<string>? mqSourcesNames = new List<string>();

            try
            {
                // The MQ fetcher is built from the client's Agent rather than from the connection
                // object itself.
                FetcherStructure mqFetcher = new FetcherStructure(client.Agent);

                await mqFetcher.FetchAsync();

                mqSourcesNames = mqFetcher.GetBindings();
            }
            finally
            {
                client.Disconnect();
            }

            return mqSourcesNames;
        }

        public static async Task<List<string>> FetchAllDataAccessSourcesAsync(OpcUAConnectionDetails opcUaConnection)
        {
            OpcUAClientConnection client = new OpcUAClientConnection(opcUaConnection);

            client.Connect();

            List<string>? opcSourcesNames = new List<string>();

            try
            {
                // Connect and fetch errors reach the caller here, whereas GetSourceBinding for OPC
                // UA reports them through ClientUtils.
                OpcUAFetcherContainer opcFetcher = new OpcUAFetcherContainer(client);

                await opcFetcher.FetchAsync();

                opcSourcesNames = opcFetcher.GetBindings();
            }
            finally
            {
                client.Disconnect();
            }

            return opcSourcesNames;
        }
    }
}
