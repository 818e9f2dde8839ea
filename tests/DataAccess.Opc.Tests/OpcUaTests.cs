/*
 * Tests the OPC UA path against in-memory servers, each started by its own test under its own path
 * on one port so tests share no server. Besides read, write and prefix licensing through
 * ServiceContext, the tests check three more things. A source check must turn false once the
 * server stops. The keep-alive must reconnect a session to a server restarted at the same URL. The
 * fetcher must list every variable.
 */
using System;
using System.Threading.Tasks;
using DataAccess.CommonBinding;
using DataAccess.Interfaces;
using DataAccess.OpcUA.OpcUAClient;
using DataAccess.OpcUA.OpcUAConnection;
using DataAccess.Service;
using DataAccess.Services.OpcUAFetcher;
using Opc.Ua;
using Trainer.Trend.Storage.AmbientContext;

namespace DataAccess.Opc.Tests
{
    /// <summary>The OPC UA connection over an in-memory server that each test starts at its own URL.</summary>
    public sealed class OpcUaTests
    {
        /// <summary>
        /// Builds a server holding three variables and returns details that point at its URL with
        /// namespace index 1, which the tests use to reach those variables.
        /// </summary>
        private static OpcUAConnectionDetails StartServer(string name)
        {
            var server = new InMemoryServer("opc.tcp://127.0.0.1:49380/" + name, "urn:DataAccess.Opc.Tests");
            server.AddVariable("Plant.Unit1.TI100", 20.5);
            server.AddVariable("Plant.Unit1.Running", true);
            server.AddVariable("Other.Counter", 7);
            return new OpcUAConnectionDetails { ServerUrl = server.Url, NamespaceIndex = 1 };
        }

        [Fact]
        public async Task Provider_ReadsLicensedBindings_WritesComeBack()
        {
            TagBinding.AddSourcePrefixAllowed("Plant.");
            TrendStorageContext.Storage.IsEnabled = true;
            // The reset lets Initialize install providers for this test's server rather than keep
            // the ones from an earlier Initialize in the same process.
            Bindings.ResetServiceContext();
            ServiceContext.Initialize(StartServer(nameof(Provider_ReadsLicensedBindings_WritesComeBack)));
            Assert.True(ServiceContext.DataAccessClient.Connect());
            IDataAccessProvider provider = ServiceContext.DataAccessProvider;
            var temperature = new TagBinding { Source = "Plant.Unit1.TI100" };
            var unlicensed = new TagBinding { Source = "Other.Counter" };
            provider.AddReadBinding(temperature);
            provider.AddWriteBinding(temperature);
            provider.AddReadBinding(unlicensed);
            Task readed = Bindings.ValueReaded(temperature, 20.5);

            provider.Start();
            try
            {
                await readed;
                Task written = Bindings.ValueReaded(temperature, 25.0);
                // The int 25 is written but the wait expects the double 25.0. Equals on boxed
                // values also compares their types, so the value read back must arrive as a
                // double, like the 20.5 the variable was created with.
                provider.Write(temperature, 25);
                await written;
            }
            finally
            {
                provider.Stop();
            }

            Assert.Equal(new[] { temperature }, provider.GetReadBindings());
            Assert.NotEmpty(TrendStorageContext.Storage.Get(temperature.Source, DateTime.MinValue, DateTime.MaxValue));
        }

        [Fact]
        public async Task CheckDataAccessSource_TellsKnownFromUnknownSources_AndFailsWhenServerIsGone()
        {
            OpcUAConnectionDetails details = StartServer(nameof(CheckDataAccessSource_TellsKnownFromUnknownSources_AndFailsWhenServerIsGone));
            var client = new OpcUAClientConnection(details);
            client.Connect();
            var known = new CheckSourceAssets { Source = "Plant.Unit1.Running" };

            Assert.True(await client.CheckDataAccessSourceAsync(known));
            Assert.False(await client.CheckDataAccessSourceAsync(new CheckSourceAssets { Source = "Plant.Unit1.Missing" }));
            // The server is found by its URL and stopped, and the same check on a known source
            // must then return false instead of throwing.
            InMemoryServer.Find(details.ServerUrl).Stop();
            Assert.False(await client.CheckDataAccessSourceAsync(known));
            client.Disconnect();
        }

        [Fact]
        public async Task KeepAlive_ReconnectsTheSessionWhenTheServerComesBack()
        {
            OpcUAConnectionDetails details = StartServer(nameof(KeepAlive_ReconnectsTheSessionWhenTheServerComesBack));
            var client = new OpcUAClientConnection(details);
            client.Connect();
            // A 100 ms keep-alive lets the session notice the stopped server quickly, so the
            // reconnect fits in the ten-second wait.
            client.CurrentSession.KeepAliveInterval = 100;
            var reconnected = new TaskCompletionSource();
            client.ReconnectComplete += (_, _) => reconnected.TrySetResult();

            InMemoryServer.Find(details.ServerUrl).Stop();
            // A new server at the same URL plays the server that came back, with one variable that
            // the check after the reconnect looks for.
            new InMemoryServer(details.ServerUrl, "urn:DataAccess.Opc.Tests").AddVariable("Plant.Unit1.TI100", 30.0);
            await reconnected.Task.WaitAsync(TimeSpan.FromSeconds(10));

            Assert.True(await client.CheckDataAccessSourceAsync(new CheckSourceAssets { Source = "Plant.Unit1.TI100" }));
            client.Disconnect();
        }

        [Fact]
        public async Task FetchAllSources_ListsEveryVariableOfTheServer()
        {
            var client = new OpcUAClientConnection(StartServer(nameof(FetchAllSources_ListsEveryVariableOfTheServer)));
            client.Connect();
            var fetcher = new OpcUAFetcherContainer(client);

            await fetcher.FetchAsync();

            Assert.Equal(new[] { "Plant.Unit1.TI100", "Plant.Unit1.Running", "Other.Counter" }, fetcher.GetBindings());
            client.Disconnect();
        }
    }
}
