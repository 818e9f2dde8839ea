using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DataAccess.MqBinding.Wpf.ViewModel;
using DataAccess.MqClient;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Trainer.MQ.Connection;
using ZENBERA.Server.Service;

namespace DataAccess.Wpf.Tests
{
    /// <summary>The MQ tag picker's tree (what MqTagsView shows) over the data server as 035 starts it.</summary>
    public sealed class PickMqTagTests
    {
        [Fact]
        public async Task MqTree_SelectedItemIsTheSource()
        {
            const ushort port = 17890;
            using var server = new WebApplicationFactory<Program>().WithWebHostBuilder(builder =>
                builder.ConfigureAppConfiguration((_, configuration) => configuration.AddInMemoryCollection(
                    new Dictionary<string, string> { ["Router:Connection:Port"] = port.ToString() })));
            _ = server.Services;
            var client = new MqClientConnection(new MqConnectionDetails(Protocols.TCP, "127.0.0.1", port));
            Assert.True(client.Connect());
            var tags = new MqTagsContainerViewModel(client) { DispatcherInvoke = action => action() };

            MqTagsGroupViewModel tank = null;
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
    }
}
