/*
 * Tests the OPC DA path against a local stub server. The provider test reads and writes bindings,
 * drops a source outside the allowed prefixes, fails an unknown item and feeds trend storage. The
 * other two tests check sources and list items through their own OpcClientConnection built from
 * the same details. The provider test changes process-wide state (ServiceContext,
 * TrendStorageContext and the allowed prefixes), so it resets the service context before
 * Initialize.
 */
using System;
using System.Threading.Tasks;
using DataAccess.CommonBinding;
using DataAccess.Interfaces;
using DataAccess.OpcClient;
using DataAccess.OpcConnection;
using DataAccess.Service;
using DataAccess.Services.OpcFetcher;
using Trainer.Trend.Storage.AmbientContext;

namespace DataAccess.Opc.Tests
{
    /// <summary>The OPC DA connection over the stand-in server and its seed file OpcDaStub.items.</summary>
    public sealed class OpcDaTests
    {
        /// <summary>
        /// ProgId and ClsId name the COM server the client connects to, and every test here uses
        /// these same details.
        /// </summary>
        private static readonly OpcConnectionDetails Details = new OpcConnectionDetails
        {
            ProgId = "OpcDaStub.1",
            ClsId = new Guid("ee4c1fba-488b-4051-8c07-ede84340ba5b")
        };

        [Fact]
        public async Task Provider_ReadsLicensedBindings_WritesComeBack_UnknownSourceFails()
        {
            TagBinding.AddSourcePrefixAllowed("Plant.");
            TrendStorageContext.Storage.IsEnabled = true;
            Bindings.ResetServiceContext();
            ServiceContext.Initialize(Details);
            Assert.True(ServiceContext.DataAccessClient.Connect());
            IDataAccessProvider provider = ServiceContext.DataAccessProvider;
            provider.ReadInterval = 100;
            var level = new TagBinding { Source = "Plant.Tank1.Level" };
            var missing = new TagBinding { Source = "Plant.Tank1.Missing" };
            var unlicensed = new TagBinding { Source = "Other.Counter" };
            provider.AddReadBinding(level);
            provider.AddWriteBinding(level);
            provider.AddReadBinding(missing);
            provider.AddReadBinding(unlicensed);
            // Both waits are subscribed before Start so that an early first read or failure is not
            // missed, and each gives up after ten seconds.
            Task readed = Bindings.ValueReaded(level, 12.5);
            Task failed = Bindings.FailedReaded(missing);

            provider.Start();
            try
            {
                await readed;
                await failed;
                // The wait for 20.0 is set up before Write, because the written value is only seen
                // when a later read brings it back.
                Task written = Bindings.ValueReaded(level, 20.0);
                provider.Write(level, 20.0);
                await written;
            }
            finally
            {
                provider.Stop();
            }

            // Other.Counter lies outside the allowed prefix Plant., so the provider is expected to
            // have dropped it, while the unknown Plant.Tank1.Missing stays as a failing read
            // binding.
            Assert.Equal(new[] { level, missing }, provider.GetReadBindings());
            Assert.NotEmpty(TrendStorageContext.Storage.Get(level.Source, DateTime.MinValue, DateTime.MaxValue));
        }

        [Fact]
        public async Task CheckDataAccessSource_TellsKnownFromUnknownSources()
        {
            var client = new OpcClientConnection(Details);
            client.Connect();

            Assert.True(await client.CheckDataAccessSourceAsync(new CheckSourceAssets { Source = "Plant.Tank1.Pump" }));
            Assert.False(await client.CheckDataAccessSourceAsync(new CheckSourceAssets { Source = "Plant.Tank1.Missing" }));
            client.Disconnect();
        }

        [Fact]
        public async Task FetchAllSources_ListsEveryItemOfTheServer()
        {
            var client = new OpcClientConnection(Details);
            client.Connect();
            var fetcher = new OpcFetcherContainer(client);

            await fetcher.FetchAsync();

            Assert.Equal(new[] { "Plant.Tank1.Level", "Plant.Tank1.Pump", "Other.Counter" }, fetcher.GetBindings());
            client.Disconnect();
        }
    }
}
