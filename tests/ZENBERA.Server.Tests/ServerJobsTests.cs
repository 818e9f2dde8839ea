/*
 * End-to-end checks of the data server host. Each test boots the web application on its own router
 * port and talks to it the way a client would: through request sockets, over REST, or with a raw
 * NetMQ socket. Ask sends a raw body on a topic and waits for the first reply. The typed overloads
 * serialize the request, decode the reply and assert that it came back on the same topic. Other
 * tests touch shared pieces directly: the variable id registry, value copying and parsing, error
 * replies for malformed requests, and settings persistence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using NetMQ;
using Trainer.MQ;
using Trainer.MQ.Connection;
using Trainer.MQ.Messages;
using ZENBERA.Errors;
using ZENBERA.Server.Service;
using ZENBERA.Shared.Data;
using ZENBERA.Shared.KnownTypesBinder;
using ZENBERA.Shared.Requests;

namespace ZENBERA.Server.Tests
{
    /// <summary>
    /// Each test starts the service as Program builds it, on the shipped Sample.struct and settings,
    /// with the router moved to its own port (17800-17819); the tests of this class run one after
    /// another, so the static variable registry serves one host at a time.
    /// </summary>
    public sealed class ServerJobsTests
    {
        /// <summary>
        /// Only Router:Connection:Port is overridden in memory; every other setting comes from the
        /// shipped files. Reading Services forces the host to build and start before any request is
        /// sent.
        /// </summary>
        private static WebApplicationFactory<Program> Start(ushort port)
        {
            var host = new WebApplicationFactory<Program>().WithWebHostBuilder(builder =>
                builder.ConfigureAppConfiguration((_, configuration) => configuration.AddInMemoryCollection(
                    new Dictionary<string, string> { ["Router:Connection:Port"] = port.ToString() })));
            _ = host.Services;
            return host;
        }

        /// <summary>
        /// Opens a fresh Requester for each call and stops it in finally, so no socket outlives its
        /// request. Continuations run asynchronously so the awaiting test doesn't resume on the
        /// requester's receive thread, and TrySetResult keeps only the first reply. The 8 s wait
        /// sits above the 5 s request timeout.
        /// </summary>
        private static async Task<MQMessage> Ask(ushort port, PubTopics topic, string body)
        {
            var requester = new Requester(new ConnectionDetails(Protocols.TCP, "127.0.0.1", port), Encoding.UTF8);
            var reply = new TaskCompletionSource<MQMessage>(TaskCreationOptions.RunContinuationsAsynchronously);
            requester.MessageReceived += (_, message) => reply.TrySetResult(message);
            requester.Run();
            try
            {
                requester.Request(new RequestMessage { PublicTopic = topic, Body = body, RequestTimeout = 5000 });
                return await reply.Task.WaitAsync(TimeSpan.FromSeconds(8));
            }
            finally
            {
                requester.Stop();
            }
        }

        /// <summary>
        /// For request types that carry their own KnownTypes. Those are handed to GetEntity so
        /// replies holding polymorphic values can be rebuilt.
        /// </summary>
        private static async Task<T> Ask<T>(ushort port, PubTopics topic, T request) where T : IDaSerializationBinder
        {
            var reply = await Ask(port, topic, (await MQMessage.GetMessageAsync(topic, request)).Body);
            Assert.Equal(topic, reply.PublicTopic);
            return MQMessage.GetEntity<T>(reply, request.KnownTypes);
        }

        /// <summary>
        /// Same as the typed Ask but without known types; the cast to object selects that overload
        /// of GetMessageAsync.
        /// </summary>
        private static async Task<T> AskPlain<T>(ushort port, PubTopics topic, T request)
        {
            var reply = await Ask(port, topic, (await MQMessage.GetMessageAsync(topic, (object)request)).Body);
            Assert.Equal(topic, reply.PublicTopic);
            return MQMessage.GetEntity<T>(reply);
        }

        /// <summary>
        /// Reads one variable by id and returns the value text of the single response entry.
        /// </summary>
        private static async Task<string> Read(ushort port, uint id)
            => (await Ask(port, PubTopics.GetValue, new GetValueRequest { Request = new[] { id } })).Response[0].Value;

        [Fact]
        public async Task Service_StartsOnTheSampleStructure_AndStopsCleanly()
        {
            DAServer server;
            using (var host = Start(17800))
            {
                server = host.Services.GetRequiredService<DAServer>();
                Assert.True(server.IsRun);
                Assert.Equal("Plant", server.Structure.Name);
                Assert.Equal("tcp://*:17800", server.RouterComponent.Connection.GetSocketAddress());
                var status = await AskPlain(17800, PubTopics.GetStatus, new GetStatusRequest());
                Assert.True(status.IsRun);
            }
            // Disposing the factory stops the host, and the server resolved from it must report
            // that it has stopped.
            Assert.False(server.IsRun);
        }

        [Fact]
        public async Task Browse_ListsGroupsVariablesAndProperties()
        {
            using var host = Start(17801);
            // An empty path asks for the top level. ResponseWithVariables adds each returned
            // group's variables, so Variables[0] lists those of Plant.
            var top = await Ask(17801, PubTopics.GetGroups, new GetGroupsRequest { Request = new string[0], ResponseWithVariables = true });
            Assert.Equal(new[] { "Plant" }, top.Groups);
            Assert.Equal(new[] { "Mode", "Status" }, top.Variables[0].Select(e => e.Name));

            var plant = await Ask(17801, PubTopics.GetGroups, new GetGroupsRequest { Request = new[] { "Plant" } });
            Assert.Equal(new[] { "Tank1", "Opc" }, plant.Groups);
            // HasGroups runs parallel to Groups: Tank1 has subgroups and Opc has none. Without
            // ResponseWithVariables, Variables stays null.
            Assert.Equal(new[] { true, false }, plant.HasGroups);
            Assert.Null(plant.Variables);

            var variables = await AskPlain(17801, PubTopics.GetVariables, new GetVariablesRequest { Request = new[] { "Plant", "Tank1", "Valves" } });
            Assert.Equal(new[] { "V1" }, variables.Response);

            var level = (await Ask(17801, PubTopics.GetVariableProperties, new GetVariablePropertiesRequest { Request = new[] { "Plant", "Tank1", "Level" } })).Response;
            Assert.Equal((3u, "Уровень", "m"), (level.Id, level.Description, level.EngUnit));
            Assert.Equal(10.0, Assert.IsType<DaDoubleValue>(level.Value).High);
        }

        [Fact]
        public async Task Read_ByIdAndByDottedAddress()
        {
            using var host = Start(17802);
            // Id 99 is not in the structure. Its slot holds null, and the response keeps the order
            // of the request.
            var byId = await Ask(17802, PubTopics.GetValue, new GetValueRequest { Request = new uint[] { 1, 99 } });
            Assert.Equal(1u, byId.Response[0].Id);
            Assert.Null(byId.Response[1]);

            // A dotted path walks group names down to the variable. An unknown group in the path
            // yields null in that slot instead of an error reply.
            var byAddress = await Ask(17802, PubTopics.GetValueByAddress, new GetValueByAddressRequest { Request = new[] { "Plant.Tank1.Level", "Plant.Nope.X" } });
            Assert.Equal((3u, TypeCode.Double), (byAddress.Response[0].Id, byAddress.Response[0].ValueTypeCode));
            Assert.Null(byAddress.Response[1]);

            // A null address is skipped, and the server goes on answering.
            var withNull = await Ask(17802, PubTopics.GetValueByAddress, new GetValueByAddressRequest { Request = new[] { null, "Plant.Tank1.Level" } });
            Assert.Null(withNull.Response[0]);
            Assert.Equal(3u, withNull.Response[1].Id);
        }

        [Fact]
        public async Task Write_MemoryVariableAndOpcItem_AreReadBack()
        {
            using var host = Start(17803);
            // Id 3 is a memory variable and reads back at once. Id 6 is an OPC item, which changes
            // only after the next poll, hence the loop.
            var write = new SetValueRequest { Request = new[] { new SimpleValue { Id = 3, Value = "4.5" }, new SimpleValue { Id = 6, Value = "33.5" } } };
            await Ask(17803, PubTopics.SetValue, write);
            Assert.Equal("4.5", await Read(17803, 3));

            // The OPC item goes through OpcWriter to the stand-in and comes back through OpcReader's poll.
            var deadline = DateTime.Now.AddSeconds(6);
            // Re-reads every 200 ms until the value appears or 6 s pass. The assert after the loop
            // turns a timeout into a failure.
            while (await Read(17803, 6) != "33.5" && DateTime.Now < deadline)
                await Task.Delay(200);
            Assert.Equal("33.5", await Read(17803, 6));
        }

        [Fact]
        public async Task Status_ReportsRunningRouterAndClient()
        {
            using var host = Start(17804);
            var status = await AskPlain(17804, PubTopics.GetStatus, new GetStatusRequest());
            Assert.True(status.IsRun);
            // The check is at least one and not exactly one: the requester that sent this very
            // request is itself an accepted client.
            Assert.True(status.AcceptedClientsNumber >= 1);
            // The interactive monitor asks on its own topics and is answered on them.
            Assert.True((await AskPlain(17804, PubTopics.StatusInteractive, new GetStatusRequest())).IsRun);
            Assert.Equal(2u, (await Ask(17804, PubTopics.DataPointsInteractive, new GetValueRequest { Request = new uint[] { 2 } })).Response[0].Id);
        }

        [Fact]
        public async Task Router_AnswersAClientWhoseIdentityIsNotUtf8Text()
        {
            using var host = Start(17807);
            using var socket = new NetMQ.Sockets.RequestSocket();
            // The identity is set by hand to raw bytes rather than text. The router must still
            // route the reply back to this socket.
            socket.Options.Identity = new byte[] { 0x9C, 0xFF, 0x80, 0xC3 };
            socket.Connect("tcp://127.0.0.1:17807");
            var request = new NetMQMessage();
            // Two frames: the topic name, then the serialized request body as UTF-8.
            request.Append(PubTopics.GetStatus.ToString());
            request.Append((await MQMessage.GetMessageAsync(PubTopics.GetStatus, (object)new GetStatusRequest())).Body, Encoding.UTF8);
            socket.SendMultipartMessage(request);
            NetMQMessage reply = null;
            // A 5 s receive timeout turns a lost reply into a failed assert instead of a hang.
            Assert.True(socket.TryReceiveMultipartMessage(TimeSpan.FromSeconds(5), ref reply));
            Assert.Equal(PubTopics.GetStatus.ToString(), reply[0].ConvertToString());
        }

        [Fact]
        public void LoadedVariables_AreRegisteredUnderTheirStoredIds()
        {
            // The registry is static and shared by every test in the process, so it is cleared
            // first.
            ZENBERA.Shared.Structure.DAItem.Clear();
            // A structure is open: the id counter is running.
            ZENBERA.Shared.Structure.DAItem.InitIdService(new ZENBERA.Shared.Structure.DABaseItem[0]);
            var loaded = Newtonsoft.Json.JsonConvert.DeserializeObject<ZENBERA.Shared.Structure.DAItem>("{\"Id\":42,\"Name\":\"X\"}");
            Assert.Same(loaded, ZENBERA.Shared.Structure.DAItem.GetVariable(42));
            Assert.Null(ZENBERA.Shared.Structure.DAItem.GetVariable(1));

            // A stored id 0 gets one from InitIdService after the load, past every stored id.
            var unnumbered = Newtonsoft.Json.JsonConvert.DeserializeObject<ZENBERA.Shared.Structure.DAItem>("{\"Id\":0,\"Name\":\"A\"}");
            var numbered = Newtonsoft.Json.JsonConvert.DeserializeObject<ZENBERA.Shared.Structure.DAItem>("{\"Id\":3,\"Name\":\"B\"}");
            ZENBERA.Shared.Structure.DAItem.Clear();
            // Worked case: the stored ids are 0 and 3. The highest is 3, so the unnumbered item
            // gets 4 and the numbered one keeps 3.
            ZENBERA.Shared.Structure.DAItem.InitIdService(new ZENBERA.Shared.Structure.DABaseItem[] { unnumbered, numbered });
            Assert.Equal((4u, 3u), (unnumbered.Id, numbered.Id));
            // Cleared again so later tests don't see these items.
            ZENBERA.Shared.Structure.DAItem.Clear();
        }

        [Fact]
        public void Values_CopyWithTheirLimits_AndTryParseValueRejectsBadText()
        {
            var mode = new DaIntValue { Low = 0, High = 3 };
            Assert.Equal(3, ((DaIntValue)mode.Copy()).High);
            var status = (DaStringValue)new DaStringValue { Low = "a", High = "z" }.Copy();
            Assert.Equal(("a", "z"), (status.Low, status.High));

            // A failed parse returns false and leaves the out value null; a good one returns the
            // parsed double.
            Assert.False(mode.TryParseValue("abc", out object parsed));
            Assert.Null(parsed);
            Assert.True(new DaDoubleValue().TryParseValue("2.5", out parsed));
            Assert.Equal(2.5, parsed);
        }

        [Fact]
        public async Task Rest_ReturnsMetadataOfMatchingVariables()
        {
            using var host = Start(17805);
            // The path filters by the name Tank1 and the kind CurrentTrends. The JSON uses
            // camel-case names, so the asserts look for "source".
            var json = await host.CreateClient().GetStringAsync("api/ValueMetadata/GetValueMetadataCollection/Tank1/CurrentTrends");
            Assert.Contains("\"source\":\"Plant.Tank1.Level\"", json);
            Assert.Contains("\"source\":\"Plant.Tank1.Temperature\"", json);
            Assert.DoesNotContain("Valves", json);
        }

        /// <summary>
        /// Each row gives a topic, a raw body and the error code expected back on the Error topic.
        /// The rows cover text that isn't JSON, a missing Request, an empty Request, an unknown
        /// group, a path outside the structure and an unknown variable.
        /// </summary>
        [Theory]
        [InlineData(PubTopics.GetGroups, "not json", ErrorCodes.INVALID_REQUEST_FORMAT__GROUPS)]
        [InlineData(PubTopics.GetValue, "{}", ErrorCodes.INVALID_REQUEST_FORMAT__VALUE)]
        [InlineData(PubTopics.SetValue, "{\"Request\":[]}", ErrorCodes.INVALID_REQUEST_FORMAT__VALUE_PARAMETERS)]
        [InlineData(PubTopics.GetGroups, "{\"Request\":[\"Plant\",\"Nope\"]}", ErrorCodes.INDEK_OUT_OF_RANGE__GROUPS)]
        [InlineData(PubTopics.GetVariables, "{\"Request\":[\"Other\"]}", ErrorCodes.INVALID_REQUEST_FORMAT__VARIABLES)]
        [InlineData(PubTopics.GetVariableProperties, "{\"Request\":[\"Plant\",\"Tank1\",\"Nope\"]}", ErrorCodes.INDEK_OUT_OF_RANGE__VARIABLE)]
        public async Task BadRequest_ComesBackAsDaErrorOnTopicError(PubTopics topic, string body, ErrorCodes code)
        {
            // All rows use port 17806. The rows of a theory run one after another, and each row
            // disposes its host before the next one starts.
            using var host = Start(17806);
            var reply = await Ask(17806, topic, body);
            Assert.Equal(PubTopics.Error, reply.PublicTopic);
            Assert.Equal(code, MQMessage.GetEntity<DaError>(reply).Code);
        }

        [Fact]
        public void ServerSettings_RecentListSurvivesSavingAndOptionsBinding()
        {
            var settings = new ServerSettings();
            // The newest entry comes first: after adding a and then b, the bound list reads b, a.
            settings.AddRecentFile("a.struct");
            settings.AddRecentFile("b.struct");
            var path = System.IO.Path.GetTempFileName();
            ZENBERA.Shared.JsonHelpers.JsonSerializator.SerializeWrapper(settings, path);
            // The saved file is read back through the configuration binder, so RecentList must
            // bind from what the serializer wrote.
            var configuration = new ConfigurationBuilder().AddJsonFile(path).Build();
            Assert.Equal(new[] { "b.struct", "a.struct" }, configuration.GetSection("ServerSettings").Get<ServerSettings>().RecentList);

            // An entity that can't be serialized leaves the saved file as it was.
            var saved = System.IO.File.ReadAllText(path);
            // A dictionary that contains itself cannot be serialized. Serialize is expected to
            // leave the file's earlier contents exactly as they were.
            var loop = new Dictionary<string, object>();
            loop["self"] = loop;
            ZENBERA.Shared.JsonHelpers.JsonSerializator.Serialize(loop, path);
            Assert.Equal(saved, System.IO.File.ReadAllText(path));
            System.IO.File.Delete(path);
        }
    }
}
