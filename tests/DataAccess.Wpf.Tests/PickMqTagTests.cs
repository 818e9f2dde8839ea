/*
 * Tests the MQ tag picker's view models against the data server hosted in-process, each test on
 * its own router port so the two servers don't clash. The tree fills asynchronously from group
 * replies, so the tests poll up to 200 times, 50 ms apart. DispatcherInvoke is set to run actions
 * inline, since no WPF dispatcher runs here. The second test sets it only after the root reply has
 * arrived, to show that a reply reaching the picker that early still fills the tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DataAccess.MqBinding.Wpf.ViewModel;
using DataAccess.MqClient;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Trainer.MQ.Connection;
using ZENBERA.Server.Service;
using ZENBERA.Shared.Requests;

namespace DataAccess.Wpf.Tests
{
    /// <summary>The MQ tag picker's tree (what MqTagsView shows) over the data server as its service starts it.</summary>
    public sealed class PickMqTagTests
    {
        private static WebApplicationFactory<Program> StartServer(ushort port)
        {
            var server = new WebApplicationFactory<Program>().WithWebHostBuilder(builder =>
                builder.ConfigureAppConfiguration((_, configuration) => configuration.AddInMemoryCollection(
                    new Dictionary<string, string> { ["Router:Connection:Port"] = port.ToString() })));
            // Reading Services starts the host, so the router is listening before Connect.
            _ = server.Services;
            return server;
        }

        private static MqClientConnection Connect(ushort port)
        {
            var client = new MqClientConnection(new MqConnectionDetails(Protocols.TCP, "127.0.0.1", port));
            Assert.True(client.Connect());
            return client;
        }

        [Fact]
        public async Task MqTree_SelectedItemIsTheSource()
        {
            using var server = StartServer(17890);
            var client = Connect(17890);
            var tags = new MqTagsContainerViewModel(client) { DispatcherInvoke = action => action() };

            MqTagsGroupViewModel tank = null;
            // The loop stops once Tank1, under the first root group, has items, or after about ten
            // seconds.
            for (int i = 0; i < 200 && !(tank?.Items.Count > 0); i++)
            {
                await Task.Delay(50);
                tank = tags.Groups.FirstOrDefault()?.Groups.FirstOrDefault(g => g.Name == "Tank1");
            }
            MqTagsItemViewModel level = tank.Items.Single(i => i.Name == "Level");
            level.IsSelected = true;

            Assert.Same(level, tags.GetSelectedItem());
            Assert.Equal("Plant.Tank1.Level", level.Path);
            tags.Cancel();
            client.Close();
        }

        [Fact]
        public async Task MqTree_RootReplyBeforeTheDispatcher_FillsTheTree_SearchPicks_AndOkIsEnabled()
        {
            using var server = StartServer(17891);
            var client = Connect(17891);

            // The picker's own handler comes first, so once this one sees the root reply the picker
            // has had it too, before MqTagsView sets the dispatcher.
            var tags = new MqTagsContainerViewModel(client);
            var rootReply = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
            // A root request is one whose Request array is present and empty.
            EventHandler<GetGroupsRequest> seen = (sender, e) => { if (e?.Request?.Length == 0) rootReply.TrySetResult(); };
            client.Agent.GroupsReceived += seen;
            await rootReply.Task.WaitAsync(TimeSpan.FromSeconds(10));
            client.Agent.GroupsReceived -= seen;
            tags.DispatcherInvoke = action => action();

            // The loop waits for Save to become executable, and the tree is then checked to hold
            // the single root group Plant.
            for (int i = 0; i < 200 && !tags.SaveCommand.CanExecute(null); i++)
                await Task.Delay(50);
            Assert.True(tags.SaveCommand.CanExecute(null));
            Assert.Equal("Plant", tags.Groups.Single().Name);

            // The search box (SearchEngine) picks the item, which OK then returns.
            tags.SearchEngine.SearchQuery = "Level";
            tags.SearchEngine.SearchQueryCommand.Execute(null);
            Assert.Equal("Plant.Tank1.Level", tags.GetSelectedItem()?.Path);
            Assert.True(tags.SaveCommand.CanExecute(null));
            tags.Cancel();
            client.Close();
        }
    }
}
