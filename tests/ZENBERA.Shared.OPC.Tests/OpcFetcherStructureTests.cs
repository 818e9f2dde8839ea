/*
 * Browses the OPC server registered for the stub class id and checks the group tree the fetcher
 * builds from it. GetStructure copies the owner's update rate and host into every group it
 * returns. Each item gets its source path, the .NET type name the server reports, and a value
 * object matching that type where one exists.
 */
using System.Linq;
using OpcCom;
using ZENBERA.Shared.Data;
using ZENBERA.Shared.Structure;
using ZENBERA.Shared.Structure.Services.OpcFetcher;

namespace ZENBERA.Shared.OPC.Tests
{
    public class OpcFetcherStructureTests
    {
        [Fact]
        public void Fetch_browses_the_server_into_an_OpcServerGroup_tree_with_item_types_and_values()
        {
            OpcServer server = OpcProvider.AddServer("Localhost", ServerEnumerator.StubClsId);
            server.Start();
            var owner = new OpcServerGroup { Name = "Station", Host = "Localhost", CLSID = ServerEnumerator.StubClsId, UpdateRate = 500 };
            var fetcher = new OpcFetcherStructure(server);
            fetcher.Fetch();
            OpcServerGroup plant = Assert.Single(fetcher.GetStructure(owner));
            // The server is stopped right after fetching; the asserts below read only the built
            // tree.
            server.Stop();

            Assert.Equal(("Plant", 500, "Localhost"), (plant.Name, plant.UpdateRate, plant.Host));
            var counter = (OpcItem)Assert.Single(plant.Items);
            Assert.Equal(("Counter", "Plant.Counter", "System.Int32"), (counter.Name, counter.Binding.Source, counter.Binding.TypeValue));
            Assert.IsType<DaIntValue>(counter.Value);

            Assert.Equal(new[] { "Tank1", "Mixer" }, plant.Groups.Select(g => g.Name));
            // Nested groups get the owner's rate too, not only the top one.
            Assert.Equal(500, ((OpcServerGroup)plant.Groups[1]).UpdateRate);
            var tank = plant.Groups[0].Items.Cast<OpcItem>().ToArray();
            Assert.Equal(new[] { "Level", "Pump", "Setpoint" }, tank.Select(i => i.Name));
            Assert.Equal(("Plant.Tank1.Level", "System.Double"), (tank[0].Binding.Source, tank[0].Binding.TypeValue));
            Assert.IsType<DaDoubleValue>(tank[0].Value);
            // No value class holds a bool, so the item keeps its default value but records the type.
            Assert.Equal("System.Boolean", tank[1].Binding.TypeValue);
            Assert.IsType<DaStringValue>(tank[1].Value);
        }
    }
}
