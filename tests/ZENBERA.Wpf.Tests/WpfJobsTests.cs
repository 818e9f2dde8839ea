/*
 * Drives the view models of the agents app, the server panel and the diagnostics panel without
 * windows. Each test runs in a fresh temp directory set as the current directory, since settings
 * and client files are written and read by relative name. Dispose restores the previous directory
 * and deletes the temp one. Tests needing data start a real data server through StartServer, which
 * rebuilds the static variable registry, so the assembly turns off parallel test runs. WaitFor
 * spins on a condition for up to 10 s and fails the test if it never holds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Serilog;
using Trainer.MQ;
using Trainer.MQ.Connection;
using ZENBERA.Agents.App.AppSettings;
using ZENBERA.Agents.App.Models;
using ZENBERA.Agents.App.ViewModels;
using ZENBERA.RabbitMQ.Trends.ConnectionDetails;
using ZENBERA.RabbitMQ.Trends.Publish;
using ZENBERA.RabbitMQ.Trends.Publish.Interfaces;
using ZENBERA.Server;
using ZENBERA.Server.Settings.Wpf.ViewModel;
using ZENBERA.Shared.Data;
using ZENBERA.Shared.Diagnostics;
using ZENBERA.Shared.Diagnostics.Wpf.ViewModel;
using ZENBERA.Shared.JsonHelpers;
using ZENBERA.Shared.Structure;
using ZENBERA.Shared.Structure.Wpf.ViewModel.Agent;
using ZENBERA.Shared.Structure.Wpf.ViewModel.DaBrowse;
using ZENBERA.Shared.Structure.Wpf.ViewModel.Server;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZENBERA.Wpf.Tests
{
    /// <summary>
    /// The plain logic under the two WPF programs (agents app, server panel) and the
    /// diagnostics panel, driven as their windows drive it; data server on 127.0.0.1:17870-17889.
    /// </summary>
    public sealed class WpfJobsTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own directory.
        /// </summary>
        private readonly string _dir = Directory.CreateTempSubdirectory("zwpf").FullName;
        private readonly string _cwd = Directory.GetCurrentDirectory();

        public WpfJobsTests() => Directory.SetCurrentDirectory(_dir);

        public void Dispose()
        {
            Directory.SetCurrentDirectory(_cwd);
            Directory.Delete(_dir, true);
        }

        private static void WaitFor(Func<bool> condition)
            => Assert.True(SpinWait.SpinUntil(condition, TimeSpan.FromSeconds(10)));

        /// <summary>Root[R1] -> G1[A], started as the data server's service registers it.</summary>
        private static ServiceProvider StartServer(ushort port, DAServerGroup root)
        {
            // The registry is rebuilt from this root before the server runs, so items left by
            // other tests are gone.
            DAItem.Clear();
            DAItem.InitIdService(root.GetAllItems());
            var services = new ServiceCollection().AddFakeLogging();
            services.Configure<Router>(router => router.Connection.Port = port);
            // DAServer takes a trends publisher in its constructor, so a publisher and its
            // connection to a local broker, with a retry count of 1, are registered.
            services.AddSingleton<IRabbitMQPersistentConnection>(sp => new DefaultRabbitMQPersistentConnection(
                new global::RabbitMQ.Client.ConnectionFactory { HostName = "127.0.0.1" },
                sp.GetRequiredService<ILogger<DefaultRabbitMQPersistentConnection>>(), 1));
            services.AddSingleton<ITrendsPublish, TrendsPublishRabbitMQ>();
            services.AddSingleton<DAServer>();
            var provider = services.BuildServiceProvider();
            // The provider is returned so the calling test disposes it with using when it ends.
            provider.GetRequiredService<DAServer>().Run(root);
            return provider;
        }

        [Fact]
        public void AgentsApp_BrowsedItemsPollAtTheGroupRate_AndTheClientFileKeepsThem()
        {
            var r1 = new DAItem { Name = "R1", Value = new DaDoubleValue() };
            var g1 = new DAServerGroup { Name = "G1" };
            g1.Items.Add(new DAItem { Name = "A", Value = new DaIntValue() });
            var root = new DAServerGroup { Name = "Root" };
            root.Groups.Add(g1);
            root.Items.Add(r1);
            using var server = StartServer(17870, root);

            // New client (agents app NewClient), agent run from its tab.
            var client = new ConnectionClient(new ConnectionDetails(Protocols.TCP, "127.0.0.1", 17870));
            var clientViewModel = new ClientViewModel(client);
            // The agent starts asynchronously, so the test waits for the Connected state before
            // using it.
            clientViewModel.Agent.RunAgentCommand.Execute(null);
            WaitFor(() => clientViewModel.State == ConnectionState.Connected);
            var agent = clientViewModel.Agent.GetAgent();

            // Add items by browsing (AddAgentItemsView): the dispatcher comes after the root reply.
            var browse = new DaBrowseStructureViewModel(agent);
            Thread.Sleep(500);
            // Running the action inline stands in for the UI dispatcher, so browse updates apply
            // on the reply thread.
            browse.DispatcherInvoke = action => action();
            // Done when no group request is pending and both levels are loaded: one root group
            // whose first subgroup holds one item.
            WaitFor(() => !browse.HasGroupsReceivedHandlers && browse.Groups.Count == 1
                && browse.Groups[0].Groups.FirstOrDefault()?.Items.Count == 1);
            Assert.Equal(new[] { "R1" }, browse.Groups[0].Items.Select(i => i.Name));
            Assert.Equal(new[] { "A" }, browse.Groups[0].Groups.Single().Items.Select(i => i.Name));
            // Checking every item is what makes GetVariables return it below.
            foreach (var item in browse.Groups[0].Items.Concat(browse.Groups[0].Groups[0].Items))
                item.IsChecked = true;

            // Group properties: a rate the agent does not scan is kept to one it does.
            var group = clientViewModel.Structure.Groups[0];
            // Worked rates: 250 is raised to 300 and 1500 is lowered to 1000. The value 300 is
            // kept and copied into the group.
            var properties = new AgentGroupPropertiesViewModel(group) { UpdateRate = 250 };
            Assert.Equal(300, properties.UpdateRate);
            properties.UpdateRate = 1500;
            Assert.Equal(1000, properties.UpdateRate);
            properties.UpdateRate = 300;
            properties.CopyTo(group);
            // Each chosen variable goes into both the view-model list and the group model. The
            // model list is what the saved file carries back.
            foreach (var item in browse.GetVariables())
            {
                group.Items.Add(new DaAgentItemViewModel(item.Variable, agent, group));
                group.Model.Items.Add(item.Variable);
            }

            // Live values at the group's rate.
            r1.Value.SetValue(DateTime.Now, 9.5);
            WaitFor(() => group.Items[0].Value == "9.5");

            // Search selects the match and its group.
            clientViewModel.Structure.SearchEngine.SearchQuery = "R1";
            clientViewModel.Structure.SearchEngine.SearchQueryCommand.Execute(null);
            Assert.Same(group.Items[0], group.SelectedItem);

            // Save, then open as MainViewModel.OpenClient does.
            clientViewModel.FilePath = Path.Combine(Directory.GetCurrentDirectory(), "a.client");
            clientViewModel.SaveClientCommand.Execute(null);
            clientViewModel.Stop();
            // Deserialized with the shared known types, so item values come back as their concrete
            // classes such as DaDoubleValue.
            var loaded = JsonSerializator.Deserialize<ConnectionClient>(clientViewModel.FilePath, ConnectionClient.SharedKnownTypes);
            Assert.Equal(("127.0.0.1", (ushort)17870), (loaded.Connection.HostName, loaded.Connection.Port));
            Assert.Equal(300, loaded.Group.UpdateRate);
            Assert.Equal(new[] { "R1", "A" }, loaded.Group.Items.Select(i => i.Name));
            Assert.IsType<DaDoubleValue>(loaded.Group.Items[0].Value);
        }

        /// <summary>This test's data server; the new client's dialog moves its default port here.</summary>
        private const ushort NewClientPort = 17872;

        [Fact]
        public void AgentsApp_NewClientWithTheDefaults_ConnectsToTheRouter_AndAfterSaveAndOpen()
        {
            // The connection dialog of the agents app's NewClient starts from its defaults: DA3 to localhost on the
            // port the data server's router opens by default (Router, the service's Router.json).
            var dialog = new EditClientViewModel();
            // The default port is compared with a new Router's, so the test follows whatever
            // default the router carries.
            Assert.Equal((Protocols.DA3, "localhost", new Router().Connection.Port),
                (dialog.Connection.Protocol, dialog.Connection.HostName, dialog.Connection.Port));
            Assert.Equal($"tcp://localhost:{new Router().Connection.Port}", dialog.Connection.Address);

            var root = new DAServerGroup { Name = "Root" };
            root.Items.Add(new DAItem { Name = "R1", Value = new DaDoubleValue() });
            using var server = StartServer(NewClientPort, root);

            // Only the port is edited (the router here listens on this test's own port), then OK:
            // NewClientExecute makes the client from what EditClientWindow.ShowWindow returns.
            dialog.Connection.Port = NewClientPort;
            dialog.OKCommand.Execute(null);
            // GetConnectionDetails turns the edited dialog values into the details the client
            // connects with.
            var client = new ClientViewModel(new ConnectionClient(dialog.Connection.GetConnectionDetails()));
            client.Agent.RunAgentCommand.Execute(null);
            WaitFor(() => client.State == ConnectionState.Connected);

            // Saved, then opened as MainViewModel.OpenClient does, which runs the agent at once.
            client.FilePath = Path.Combine(Directory.GetCurrentDirectory(), "new.client");
            client.SaveClientCommand.Execute(null);
            client.Stop();
            var loaded = JsonSerializator.Deserialize<ConnectionClient>(client.FilePath, ConnectionClient.SharedKnownTypes);
            // The protocol, the localhost name and the edited port all survive the round trip
            // through the file.
            Assert.Equal((Protocols.DA3, "localhost", NewClientPort), (loaded.Connection.Protocol, loaded.Connection.HostName, loaded.Connection.Port));
            var opened = new ClientViewModel(loaded);
            // A client opened from the file must connect again on the saved details alone.
            opened.Agent.RunAgentCommand.Execute(null);
            WaitFor(() => opened.State == ConnectionState.Connected);
            opened.Stop();
        }

        [Fact]
        public void AgentsApp_SettingsKeepTheRecentListAcrossARestart()
        {
            var settings = new AgentSettings();
            settings.AddRecentFile("a.client");
            settings.AddRecentFile("b.client");
            // PrevSessionFiles is a second list, saved and bound alongside the recent list.
            settings.PrevSessionFiles.Add("a.client");
            JsonSerializator.SerializeWrapper(settings, "AgentSettings.json");

            // Read back as the agents app's App.CreateHost binds it.
            var configuration = new ConfigurationBuilder().SetBasePath(_dir).AddJsonFile("AgentSettings.json").Build();
            // Bound through Configure and IOptions, so the list properties must bind from the JSON
            // arrays the serializer wrote.
            var read = new ServiceCollection().Configure<AgentSettings>(configuration.GetSection("AgentSettings"))
                .BuildServiceProvider().GetRequiredService<IOptions<AgentSettings>>().Value;
            Assert.Equal(new[] { "b.client", "a.client" }, read.RecentList);
            Assert.Equal(new[] { "a.client" }, read.PrevSessionFiles);
        }

        [Fact]
        public void ServerPanel_SettingsSaveWritesTheFilesTheServiceReads()
        {
            var serverSettings = new ServerSettings();
            serverSettings.AddRecentFile("a.struct");
            // Each settings object is wrapped with Options.Create and handed to the view model.
            var viewModel = new DAServerSettingsViewModel(Options.Create(new RabbitMqConnectionDetails()),
                Options.Create(new Router()), Options.Create(serverSettings));
            var announced = new List<string>();
            // Records which RabbitMq properties announce a change. Only IsEnabled is expected, so
            // the user name edit raises nothing on this object.
            viewModel.RabbitMq.PropertyChanged += (sender, e) => announced.Add(e.PropertyName);
            viewModel.RouterComponent.Connection.Port = 17871;
            viewModel.RabbitMq.IsEnabled = true;
            viewModel.RabbitMq.User.UserName = "operator";
            viewModel.DaServerUrl = "http://127.0.0.1:5001/";
            int closed = 0;
            viewModel.CloseCallback = () => closed++;
            // Executed twice while counting closes. A count of one means the second save does not
            // close again.
            viewModel.SaveSettingsCommand.Execute(null);
            viewModel.SaveSettingsCommand.Execute(null);
            Assert.Equal(1, closed);
            Assert.Equal(new[] { "IsEnabled" }, announced);

            // Read back as the service and the server panel's App.CreateHost bind them.
            var configuration = new ConfigurationBuilder().SetBasePath(_dir)
                .AddJsonFile("ServerSettings.json").AddJsonFile("RabbitMqConnectionDetails.json").AddJsonFile("Router.json").Build();
            var provider = new ServiceCollection()
                .Configure<ServerSettings>(configuration.GetSection("ServerSettings"))
                .Configure<RabbitMqConnectionDetails>(configuration.GetSection("RabbitMqConnectionDetails"))
                .Configure<Router>(configuration.GetSection("Router")).BuildServiceProvider();
            Assert.Equal(17871, provider.GetRequiredService<IOptions<Router>>().Value.Connection.Port);
            var rabbitMq = provider.GetRequiredService<IOptions<RabbitMqConnectionDetails>>().Value;
            Assert.Equal((true, "operator"), (rabbitMq.IsEnabled, rabbitMq.User.UserName));
            var read = provider.GetRequiredService<IOptions<ServerSettings>>().Value;
            Assert.Equal("http://127.0.0.1:5001/", read.DaServerUrl);
            Assert.Equal(new[] { "a.struct" }, read.RecentList);
        }

        [Fact]
        public void ServerPanel_CsvImportNamesBuildSubgroups()
        {
            // CSV import line "Tank.Level,System.Double,..." (DaGroupViewModel.ExecuteImportCSV).
            var group = new DaGroupViewModel(new DAServerGroup { Name = "Root" }, null);
            // The name parts Tank and Level put an item Level into a new subgroup Tank of Root.
            // The asserts pin unit m, high 10 and the current-trend flag true from the text
            // arguments.
            group.AddItemInDistinctGroup(new List<string> { "Tank", "Level" }, typeof(double), "m", "0", "10", "d", "true", "x");
            var level = group.Model.Groups.Single(g => g.Name == "Tank").Items.Single();
            Assert.Equal(("Level", "m", "10", true), (level.Name, level.EngUnit, level.Value.GetHigh().ToString(), level.Value.IsEnabledRegistrationOfCurrentTrend));
        }

        [Fact]
        public void DiagnosticsView_LevelsFilterTheEvents_AndResetClearsThem()
        {
            DiagnosticsModel.InitLogger();
            // The log store is shared by the process, so it is reset before this test logs its two
            // events.
            new DiagnosticsModel().ResetLogs();
            Log.Information("started");
            Log.Warning("slow");
            var viewModel = new DiagnosticsViewModel();
            // A new view model shows events logged before it was created.
            Assert.Equal(new[] { "started", "slow" }, viewModel.LogEvents.Select(e => e.Message));
            viewModel.ShowInformation = false;
            Assert.Equal(new[] { "slow" }, viewModel.LogEvents.Select(e => e.Message));
            // The reset command empties the view model's list.
            viewModel.ResetEventLogCommand.Execute(null);
            Assert.Empty(viewModel.LogEvents);
        }
    }
}
