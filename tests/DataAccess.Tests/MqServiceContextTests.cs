/*
 * Runs the data server in-process on a fixed router port and joins it through ServiceContext once
 * for the whole test class. The tests check reads, writes, prefix licensing, failing sources,
 * source fetching and trend samples. MqServerFixture holds the shared provider and bindings, and
 * it subscribes the first-read and first-failure waits before the provider starts. The tests only
 * read that state or subscribe new waits. Dispose stops the provider, then closes the client, then
 * disposes the server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DataAccess.CommonBinding;
using DataAccess.Interfaces;
using DataAccess.MqClient;
using DataAccess.Service;
using DataAccess.Services.MqFetcher;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Trainer.MQ.Connection;
using Trainer.Trend.Storage.AmbientContext;
using ZENBERA.Server.Service;

namespace DataAccess.Tests
{
    /// <summary>
    /// Starts the data server as 035 does, on its Sample.struct with the router on 127.0.0.1:17850, then
    /// joins the MQ data bus as a program does: ServiceContext.Initialize, DataAccessClient.Connect,
    /// bindings, Start, ResolveVariables.
    /// </summary>
    public sealed class MqServerFixture : IDisposable
    {
        /// <summary>
        /// The server's router is configured with this port and the client dials it; Port + 1
        /// serves as an address where no server listens.
        /// </summary>
        public const ushort Port = 17850;
        public readonly WebApplicationFactory<Program> Server;
        public readonly DateTime Started = DateTime.Now;
        public readonly TagBinding Level = new TagBinding { Source = "Plant.Tank1.Level" };
        public readonly TagBinding Temperature = new TagBinding { Source = "Plant.Tank1.Temperature" };
        public readonly TagBinding Unknown = new TagBinding { Source = "Plant.Tank1.Missing" };
        public readonly TagBinding Unlicensed = new TagBinding { Source = "Plant.Mode" };
        /// <summary>
        /// Tasks for the first Level value and the first Unknown failure, created before Start so
        /// that the first event cannot come before its handler.
        /// </summary>
        public readonly Task<object> LevelRead, UnknownFailed;

        public MqServerFixture()
        {
            Server = new WebApplicationFactory<Program>().WithWebHostBuilder(builder =>
                builder.ConfigureAppConfiguration((_, configuration) => configuration.AddInMemoryCollection(
                    new Dictionary<string, string> { ["Router:Connection:Port"] = Port.ToString() })));
            // Reading Services builds and starts the host, so the router is listening before the
            // client connects.
            _ = Server.Services;

            TrendStorageContext.Storage.ProjectDirectory = Directory.CreateTempSubdirectory().FullName;
            TrendStorageContext.Storage.IsEnabled = true;
            // Only sources under Plant.Tank1. are allowed, which makes Plant.Mode the unlicensed
            // binding.
            TagBinding.AddSourcePrefixAllowed("Plant.Tank1.");
            LevelRead = Next(h => Level.ValueReaded += (s, e) => h(e.Value));
            UnknownFailed = Next(h => Unknown.FailedReaded += (s, e) => h(e.Source));

            ServiceContext.Initialize(new MqConnectionDetails(Protocols.TCP, "127.0.0.1", Port));
            ServiceContext.DataAccessClient.Connect();
            IDataAccessProvider provider = ServiceContext.DataAccessProvider;
            provider.ReadInterval = 200;
            foreach (TagBinding binding in new[] { Level, Temperature, Unknown, Unlicensed })
                provider.AddReadBinding(binding);
            provider.AddWriteBinding(Level);
            provider.Start();
            provider.ResolveVariables();
        }

        public static Task<object> Next(Action<Action<object>> subscribe)
        {
            // RunContinuationsAsynchronously keeps the awaiting test from running inline on the
            // thread that raises the binding event.
            var result = new TaskCompletionSource<object>(TaskCreationOptions.RunContinuationsAsynchronously);
            subscribe(value => result.TrySetResult(value));
            return result.Task.WaitAsync(TimeSpan.FromSeconds(10));
        }

        public void Dispose()
        {
            ServiceContext.DataAccessProvider.Stop();
            ServiceContext.DataAccessClient.Close();
            Server.Dispose();
        }
    }

    public class MqServiceContextTests : IClassFixture<MqServerFixture>
    {
        private readonly MqServerFixture _mq;

        public MqServiceContextTests(MqServerFixture mq) => _mq = mq;

        [Fact]
        public async Task ResolvedBindingsReadTheServer_AndAWrittenValueComesBack()
        {
            // The first Level read is expected to be 0.0, before anything is written.
            Assert.Equal(0.0, await _mq.LevelRead);
            Assert.False(_mq.Level.IsFailed);
            // A new wait is subscribed before Write so the returning value is caught. It completes
            // on the next ValueReaded, whatever that value is, and the assertion then checks it.
            Task<object> written = MqServerFixture.Next(h => _mq.Level.ValueReaded += (s, e) => h(e.Value));
            ServiceContext.DataAccessProvider.Write(_mq.Level, 4.25);
            Assert.Equal(4.25, await written);
            // Temperature is expected as the float 0.0f, so that source reads back as a single,
            // not a double.
            Assert.Equal(0.0f, _mq.Temperature.Value);
        }

        [Fact]
        public async Task ABindingOutsideTheAllowedPrefixesIsDropped()
        {
            await _mq.LevelRead;
            Assert.DoesNotContain(_mq.Unlicensed, ServiceContext.DataAccessProvider.GetReadBindings());
            Assert.Contains(_mq.Level, ServiceContext.DataAccessProvider.GetReadBindings());
            Assert.True(_mq.Unlicensed.IsFailed);
            Assert.Null(_mq.Unlicensed.Value);
        }

        [Fact]
        public async Task AnUnknownSourceFailsItsReadAndItsCheck()
        {
            Assert.Equal("Plant.Tank1.Missing", await _mq.UnknownFailed);
            Assert.True(_mq.Unknown.IsFailed);
            IDataAccessClient client = ServiceContext.DataAccessClient;
            Assert.True(await client.CheckDataAccessSourceAsync(new CheckSourceAssets { Source = "Plant.Tank1.Valves.V1" }));
            // A Timeout of 1000 bounds the wait for an answer about a source the server does not
            // know, so the check returns false instead of hanging.
            Assert.False(await client.CheckDataAccessSourceAsync(new CheckSourceAssets { Source = "Plant.Tank1.Missing", Timeout = 1000 }));
        }

        [Fact]
        public async Task AllSourcesOfTheServerAreFetched()
        {
            // The fetcher works on the client's Agent, so the client is cast to
            // MqClientConnection. The list is sorted before comparing, so fetch order does not
            // matter.
            var fetcher = new FetcherStructure(((MqClientConnection)ServiceContext.DataAccessClient).Agent);
            await fetcher.FetchAsync();
            Assert.Equal(new[] { "Plant.Mode", "Plant.Opc.Counter", "Plant.Opc.Level", "Plant.Status", "Plant.Tank1.Level", "Plant.Tank1.Temperature", "Plant.Tank1.Valves.V1" }, fetcher.GetBindings().OrderBy(x => x));
        }

        [Fact]
        public async Task ReadSamplesReachTheTrendStorage()
        {
            await _mq.LevelRead;
            Assert.Contains(0.0, TrendStorageContext.Storage.Get("Plant.Tank1.Level", _mq.Started, DateTime.Now).Select(x => x.Value));
            // A window ending a minute before the fixture started must hold no samples, which
            // shows the storage has only this run's samples.
            Assert.Empty(TrendStorageContext.Storage.Get("Plant.Tank1.Level", _mq.Started.AddHours(-1), _mq.Started.AddMinutes(-1)));
        }

        [Fact]
        public async Task AGoneServerAnswersNoCheck()
        {
            // Nothing listens on Port + 1, yet Connect is expected to return true; the missing
            // server only shows as a check answering false within its timeout.
            var client = new MqClientConnection(new MqConnectionDetails(Protocols.TCP, "127.0.0.1", MqServerFixture.Port + 1));
            Assert.True(client.Connect());
            Assert.False(await client.CheckDataAccessSourceAsync(new CheckSourceAssets { Source = "Plant.Tank1.Level", Timeout = 1000 }));
            client.Close();
        }
    }
}
