/*
 * Runs the agent, the requester, the structure fetcher and the interactive service against a real
 * DAServer on the loopback address. Each networked test has its own port and its own copy of a
 * small tree. StartServer resets the static item registry, registers the server's services and
 * starts the server on the tree, and then a client is started. Each reply is awaited through a
 * one-shot task that is created before the request is sent. Waits are capped at five seconds, and
 * each networked test stops its client and the server before the provider is disposed.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Testing;
using Trainer.MQ;
using Trainer.MQ.Connection;
using Trainer.MQ.Error;
using Trainer.MQ.Messages;
using ZENBERA.Errors;
using ZENBERA.RabbitMQ.Trends.Publish;
using ZENBERA.RabbitMQ.Trends.Publish.Interfaces;
using ZENBERA.Server;
using ZENBERA.Server.Service.Interactive;
using ZENBERA.Shared.Data;
using ZENBERA.Shared.Requests;
using ZENBERA.Shared.Services.ChangedMonitor;
using ZENBERA.Shared.Structure;
using ZENBERA.Shared.Structure.Services.Fetcher;

namespace ZENBERA.Agent.Tests
{
    /// <summary>
    /// Each test starts its own DAServer on 127.0.0.1 (ports 17830-17849); the tests of one class
    /// run one after another, so the static variable registry of DAItem serves one tree at a time.
    /// </summary>
    public sealed class AgentJobsTests
    {
        // Root[R1] -> G1[A, B] -> G2[C]
        private static DAServerGroup Structure()
        {
            // Gives each item a timestamped value of the requested type and the unit kPa, so that
            // property replies can be checked against it.
            DAItem Item(string name, DABaseValue value, IComparable v)
            {
                value.SetValue(DateTime.Now, v);
                return new DAItem { Name = name, Value = value, EngUnit = "kPa" };
            }
            // The tree is built bottom-up: G2 holds C, G1 holds G2 and the items A and B, and Root
            // holds G1 and R1.
            var g2 = new DAServerGroup { Name = "G2" };
            g2.Items.Add(Item("C", new DaIntValue(), 3));
            var g1 = new DAServerGroup { Name = "G1" };
            g1.Groups.Add(g2);
            g1.Items.Add(Item("A", new DaDoubleValue(), 1.5));
            g1.Items.Add(Item("B", new DaIntValue(), 2));
            var root = new DAServerGroup { Name = "Root" };
            root.Groups.Add(g1);
            root.Items.Add(Item("R1", new DaDoubleValue(), 0.5));
            return root;
        }

        /// <summary>
        /// Registers the server as its service does (options bound to Router, the RabbitMQ trend publisher
        /// left disabled) and loads the tree as DAHostedServer does.
        /// </summary>
        private static ServiceProvider StartServer(ushort port, DAServerGroup root)
        {
            // The registry is cleared before this tree's items are registered, so the ids the
            // agent reports can be compared with this tree's items alone.
            DAItem.Clear();
            DAItem.InitIdService(root.GetAllItems());
            // Fake logging lets a test read back the log records through GetFakeLogCollector.
            var services = new ServiceCollection().AddFakeLogging();
            // Only the port is set here, so each test's server listens on its own port.
            services.Configure<Router>(router => router.Connection.Port = port);
            services.AddSingleton<IRabbitMQPersistentConnection>(sp => new DefaultRabbitMQPersistentConnection(
                new global::RabbitMQ.Client.ConnectionFactory { HostName = "127.0.0.1" },
                sp.GetRequiredService<ILogger<DefaultRabbitMQPersistentConnection>>(), 1));
            services.AddSingleton<ITrendsPublish, TrendsPublishRabbitMQ>();
            services.AddSingleton<DAServer>();
            services.AddSingleton<DAServerServiceInteractive>();
            var provider = services.BuildServiceProvider();
            // Run loads the tree into the server. The provider owns the singletons and is disposed
            // by each test's using.
            provider.GetRequiredService<DAServer>().Run(root);
            return provider;
        }

        private static Task<T> Next<T>(Action<EventHandler<T>> subscribe)
        {
            // Continuations run asynchronously, so the awaiting test does not resume inside the
            // event handler on the client's thread.
            var reply = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            // The handler stays attached, but TrySetResult succeeds only once, so later events
            // leave the result unchanged.
            subscribe((sender, e) => reply.TrySetResult(e));
            // WaitAsync fails the test with a TimeoutException if no event arrives within 5 s.
            return reply.Task.WaitAsync(TimeSpan.FromSeconds(5));
        }

        private static DAAgent RunAgent(ushort port, out Task connected)
        {
            var agent = new DAAgent(new ConnectionDetails(Protocols.TCP, "127.0.0.1", port));
            var isConnected = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
            // The handler is attached before Run so that a quick connection is not missed.
            agent.Connected += (sender, e) => isConnected.TrySetResult();
            agent.Run();
            connected = isConnected.Task.WaitAsync(TimeSpan.FromSeconds(5));
            return agent;
        }

        [Fact]
        public async Task DAAgent_BrowsesReadsWritesAndScansAtTheRegisteredRates()
        {
            var root = Structure();
            using var provider = StartServer(17830, root);
            var agent = RunAgent(17830, out var connected);
            await connected;
            Assert.True(agent.IsConnected);

            // Subscribing before the request keeps a fast reply from being lost, and every request
            // below follows this order.
            var groups = Next<GetGroupsRequest>(h => agent.GroupsReceived += h);
            agent.GetGroupsAsync(new GetGroupsRequest { Request = new[] { "Root" }, ResponseWithVariables = true });
            var g1 = await groups;
            // G1 is Root's only subgroup, and HasGroups is true because G1 holds G2. With
            // ResponseWithVariables set, the reply also lists G1's items A and B.
            Assert.Equal(new[] { "G1" }, g1.Groups);
            Assert.Equal(new[] { true }, g1.HasGroups);
            Assert.Equal(new[] { "A", "B" }, g1.Variables[0].Select(v => v.Name));

            var variables = Next<GetVariablesRequest>(h => agent.VariablesReceived += h);
            // A path of group names asks for the items of its last group, here C in G2.
            agent.GetVariablesAsync(new GetVariablesRequest { Request = new[] { "Root", "G1", "G2" } });
            Assert.Equal(new[] { "C" }, (await variables).Response);

            var properties = Next<GetVariablePropertiesRequest>(h => agent.VariablePropertiesReceived += h);
            agent.GetVariablePropertiesAsync(new GetVariablePropertiesRequest { Request = new[] { "Root", "G1", "A" } });
            var a = (await properties).Response;
            // The agent's id for A must equal the id the server registered for it, and its value
            // type must still be double.
            Assert.Equal((root.Groups[0].Items[0].Id, "kPa", TypeCode.Double), (a.Id, a.EngUnit, a.Value.GetTypeCode()));

            var written = Next<SetValueRequest>(h => agent.SetValueResponseReceived += h);
            agent.SetValueAsync(new SetValueRequest { Request = new[] { new SimpleValue(a.Id, DateTime.Now, 7.25) } });
            await written;
            // The write reached the server's own tree object. The cast makes both sides compare as
            // IComparable.
            Assert.Equal((IComparable)7.25, root.Groups[0].Items[0].Value.GetValue());

            var read = Next<GetValueRequest>(h => agent.GetValueResponseReceived += h);
            agent.GetValueAsync(new GetValueRequest { Request = new[] { a.Id } });
            // Values come back as text, so 7.25 is read as the string 7.25.
            Assert.Equal("7.25", (await read).Response.Single().Value);

            // A at 100 ms and B at 500 ms: in 1.5 s A is read about 15 times, B about 4 times.
            var counts = new ConcurrentDictionary<uint, int>();
            agent.GetValueResponseReceived += (sender, e) =>
            {
                foreach (var value in e.Response)
                    counts.AddOrUpdate(value.Id, 1, (id, n) => n + 1);
            };
            // Registering rates with the request manager starts periodic reads of A and B with no
            // further calls.
            agent.GetValueRequestManagerInstance.AddVariable(100, g1.Variables[0][0]);
            agent.GetValueRequestManagerInstance.AddVariable(500, g1.Variables[0][1]);
            await Task.Delay(1500);
            // Indexing throws if either item was never read, which also fails the test.
            int countA = counts[g1.Variables[0][0].Id], countB = counts[g1.Variables[0][1].Id];
            // The range and the ratio leave room for timer jitter rather than demanding exact
            // counts.
            Assert.InRange(countB, 2, 5);
            Assert.True(countA > 2 * countB, $"A {countA}, B {countB}");

            var stopped = new TaskCompletionSource();
            agent.StopEvent += (sender, e) => stopped.TrySetResult();
            agent.Stop();
            // StopEvent has already fired by the time Stop returns.
            Assert.True(stopped.Task.IsCompleted && !agent.IsRun);
            int total = counts.Values.Sum();
            await Task.Delay(300);
            // No reply is counted during the 300 ms after Stop, which shows the scans ended with
            // the agent.
            Assert.Equal(total, counts.Values.Sum());
            provider.GetRequiredService<DAServer>().Stop();
        }

        [Fact]
        public async Task DAAgent_ErrorReplyEndsTheRequestAndTheAgentGoesOn()
        {
            using var provider = StartServer(17831, Structure());
            var agent = RunAgent(17831, out _);

            var error = Next<MQError>(h => agent.RequestErrorReceived += h);
            agent.GetGroupsAsync(new GetGroupsRequest { Request = new[] { "Root", "Missing" } });
            // Root has no subgroup named Missing, so the server answers with an error instead of
            // groups.
            Assert.Equal(ErrorCodes.INDEK_OUT_OF_RANGE__GROUPS, (await error).Code);

            var variables = Next<GetVariablesRequest>(h => agent.VariablesReceived += h);
            agent.GetVariablesAsync(new GetVariablesRequest { Request = new string[0] });
            // An empty path asks for Root's own items, and the answer shows the agent still serves
            // requests after the error.
            Assert.Equal(new[] { "R1" }, (await variables).Response);
            agent.Stop();
            provider.GetRequiredService<DAServer>().Stop();
        }

        [Fact]
        public async Task Requester_UnknownTopicTimesOutAndTheRestartedSocketIsAnswered()
        {
            using var provider = StartServer(17832, Structure());
            // ServerBrokenSuspendInMilliseconds is set to 200, well under the 5-second wait for
            // the reply.
            var requester = new Requester(new ConnectionDetails(Protocols.TCP, "127.0.0.1", 17832), Encoding.UTF8)
            {
                ServerBrokenSuspendInMilliseconds = 200
            };
            // Both handlers are subscribed before Run.
            var error = Next<MQError>(h => requester.ErrorThrowed += h);
            var reply = Next<MQMessage>(h => requester.MessageReceived += h);
            requester.Run();
            // The test expects this GetSettings request to go unanswered, so its 300 ms timeout
            // raises ServiceConnectionLost.
            requester.Request(new RequestMessage { PublicTopic = PubTopics.GetSettings, Body = "{}", RequestTimeout = 300 });
            // This request is queued straight after the first with a 3 s timeout, and the test
            // expects it to be answered after the socket restarts.
            requester.Request(new RequestMessage { PublicTopic = PubTopics.GetStatus, Body = "{}", RequestTimeout = 3000 });

            Assert.Equal(ErrorCodes.ServiceConnectionLost, (await error).Code);
            var status = MQMessage.GetEntity<GetStatusRequest>(await reply);
            // The status reply shows the server running with at least one accepted client.
            Assert.True(status.IsRun && status.AcceptedClientsNumber >= 1);
            requester.Stop();
            provider.GetRequiredService<DAServer>().Stop();
        }

        [Fact]
        public async Task FetcherStructure_FetchesTheWholeTreeWithTheRootVariables()
        {
            using var provider = StartServer(17833, Structure());
            var agent = RunAgent(17833, out _);
            // The fetcher sends its requests through the agent, and the test waits for
            // FetchCompleted rather than for the connection.
            var fetcher = new FetcherStructure(agent);
            var completed = new TaskCompletionSource();
            fetcher.FetchCompleted += (sender, e) => completed.TrySetResult();
            fetcher.FetchAsync();
            await completed.Task.WaitAsync(TimeSpan.FromSeconds(5));

            DAAgentGroup tree = fetcher.GetStructure();
            Assert.Equal(("Root", "R1"), (tree.Name, tree.Items.Single().Name));
            Assert.Equal("C", tree.Groups.Single().Groups.Single().Items.Single().Name);
            // Variables are listed with the root's own item first, then the subgroups' items in
            // tree order.
            Assert.Equal(new[] { "R1", "A", "B", "C" }, fetcher.GetVariables().Select(v => v.Name));
            agent.Stop();
            provider.GetRequiredService<DAServer>().Stop();
        }

        [Fact]
        public async Task Interactive_GetsStatusAndRegisteredValuesEvery500msAndLogsErrorReplies()
        {
            var root = Structure();
            using var provider = StartServer(17834, root);
            var service = provider.GetRequiredService<DAServerServiceInteractive>();
            var a = root.Groups[0].Items[0];
            // A is registered at the service's ScanRate before Run starts the service.
            service.GetValueRequestManagerInstance.AddVariable(DAServerServiceInteractive.ScanRate, a);
            var statuses = new ConcurrentQueue<GetStatusRequest>();
            var values = new ConcurrentQueue<SimpleValue>();
            service.GetStatusResponseReceived += (sender, e) => statuses.Enqueue(e);
            service.GetValueResponseReceived += (sender, e) => values.Enqueue(e.Response.Single());
            service.Run();
            // The 1250 ms span two or three 500 ms periods, hence the range checked below.
            await Task.Delay(1250);

            Assert.InRange(statuses.Count, 2, 3);
            // The service's own connection is the only client, so each status reports exactly one.
            Assert.All(statuses, status => Assert.True(status.IsRun && status.AcceptedClientsNumber == 1));
            // Each period brings one status reply and one value reply, so the counts match, and A
            // still holds its starting value 1.5.
            Assert.Equal(statuses.Count, values.Count);
            Assert.All(values, value => Assert.Equal((a.Id, "1.5"), (value.Id, value.Value)));

            // With the last variable removed the manager asks for an empty id list, which the
            // server rejects on topic Error.
            service.GetValueRequestManagerInstance.RemoveVariable(DAServerServiceInteractive.ScanRate, a);
            // The 600 ms wait is longer than one 500 ms period, so at least one request with the
            // empty list is made.
            await Task.Delay(600);
            var collector = provider.GetFakeLogCollector();
            // The test expects the error reply as an Error-level record in the service's log
            // category.
            Assert.Contains(collector.GetSnapshot(), record => record.Level == LogLevel.Error
                && record.Category == typeof(DAServerServiceInteractive).FullName);
            service.Stop();
            Assert.False(service.IsRun);
            provider.GetRequiredService<DAServer>().Stop();
        }

        [Fact]
        public void ChangedCollector_MarksChangedOncePerObjectUntilReset()
        {
            var collector = ChangedCollector.Instance;
            // ChangedCollector.Instance is shared by the whole process, so it is reset before the
            // checks begin.
            collector.Reset();
            // A null object is ignored and does not mark a change.
            collector.Add(null);
            Assert.False(collector.HasChanged);
            var structure = new ObservableCollection<string>();
            // Adding a collection marks the collector as changed until Reset clears it.
            collector.Add(structure);
            Assert.True(collector.HasChanged);
            collector.Reset();
            Assert.False(collector.HasChanged);
        }
    }
}
