/*
 * Checks that the OPC DA and OPC UA tag trees give the selected leaf item as the binding source,
 * and that the tag binding editor can check, list and write sources. Each tree test connects a
 * client, builds the container view model over it, and selects a group and then an item. The
 * editor and data-bus tests go through the static ViewServiceContext and ServiceContext, and each
 * test re-initializes them with its own connection details. Test parallelization is turned off for
 * the assembly so that tests never see each other's static context.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DataAccess.CommonBinding;
using DataAccess.CommonBinding.ViewModel;
using DataAccess.OpcBinding.Wpf.ViewModel;
using DataAccess.OpcClient;
using DataAccess.OpcConnection;
using DataAccess.OpcUA.OpcUABinding.Wpf.ViewModel;
using DataAccess.OpcUA.OpcUAClient;
using DataAccess.OpcUA.OpcUAConnection;
using DataAccess.Service;
using DataAccess.ViewService;
using Opc.Ua;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DataAccess.Wpf.Tests
{
    /// <summary>
    /// The tag pickers' trees (what OpcTagsView/OpcUATagsView show for ViewServiceContext.GetSourceBinding)
    /// and the editor's source check and fetch, over the OPC DA and OPC UA stand-in servers.
    /// </summary>
    public sealed class PickTagTests
    {
        /// <summary>
        /// OPC DA connection details shared by the DA tree test and the editor test; the asserted
        /// names Plant, Tank1 and Level must exist on the server registered under this ProgId and
        /// ClsId.
        /// </summary>
        internal static readonly OpcConnectionDetails OpcDa = new OpcConnectionDetails
        {
            Host = "localhost",
            ProgId = "OpcDaStub.1",
            ClsId = new Guid("ee4c1fba-488b-4051-8c07-ede84340ba5b")
        };

        /// <summary>
        /// Starts an in-memory OPC UA server whose URL path is the caller's name, so each test gets
        /// its own endpoint on port 49380 while sharing the host and port.
        /// </summary>
        internal static OpcUAConnectionDetails StartOpcUa(string name)
        {
            var server = new InMemoryServer("opc.tcp://127.0.0.1:49380/" + name, "urn:DataAccess.Wpf.Tests");
            // The tree tests expect these dotted names to appear as the Plant and Unit1 groups
            // with TI100 and Running items; 20.5 is a double, which is why TI100 reports ValueType
            // double.
            server.AddVariable("Plant.Unit1.TI100", 20.5);
            server.AddVariable("Plant.Unit1.Running", true);
            return new OpcUAConnectionDetails { ServerUrl = server.Url, NamespaceIndex = 1 };
        }

        [Fact]
        public void OpcDaTree_SelectedItemIsTheSource()
        {
            var client = new OpcClientConnection(OpcDa);
            // Connect must succeed before the view model is built, because Groups is read right
            // after construction with no further loading step.
            Assert.True(client.Connect());
            var tags = new OpcTagsContainerViewModel(client);
            // With nothing selected yet, the picker has no source to return.
            Assert.Null(tags.GetSelectedItem());

            OpcTagsGroupViewModel tank = tags.Groups.Single(g => g.Name == "Plant").Groups.Single(g => g.Name == "Tank1");
            // The group is selected before the item, so the assertion below shows that the later
            // leaf selection, not the selected group, is what GetSelectedItem returns.
            tank.IsSelected = true;
            OpcTagsItemViewModel level = tank.Items.Single(i => i.Name == "Level");
            level.IsSelected = true;

            Assert.Same(level, tags.GetSelectedItem());
            // The path joins the group and item names with dots, so Plant, Tank1 and Level give
            // "Plant.Tank1.Level".
            Assert.Equal("Plant.Tank1.Level", level.Path);
            Assert.Equal(typeof(double), level.ValueType);
            client.Disconnect();
        }

        [Fact]
        public void OpcUaTree_SelectedItemIsTheSource()
        {
            var client = new OpcUAClientConnection(StartOpcUa(nameof(OpcUaTree_SelectedItemIsTheSource)));
            Assert.True(client.Connect());
            var tags = new OpcUATagsContainerViewModel(client);

            OpcUATagsGroupViewModel unit = tags.Groups.Single(g => g.Name == "Plant").Groups.Single(g => g.Name == "Unit1");
            unit.IsSelected = true;
            OpcUATagsItemViewModel temperature = unit.Items.Single(i => i.Name == "TI100");
            temperature.IsSelected = true;

            Assert.Same(temperature, tags.GetSelectedItem());
            Assert.Equal("Plant.Unit1.TI100", temperature.Path);
            Assert.Equal(typeof(double), temperature.ValueType);
            client.Disconnect();
        }

        [Fact]
        public async Task Editor_ChecksAndFetchesSources_TagBindingViewModelIsJoined()
        {
            // Points the static editor context at OPC DA; an existing tag checks true and an
            // unknown tag checks false, each with the same Timeout of 5000.
            ViewServiceContext.Initialize(OpcDa);
            Assert.True(await TagBindingViewModel.CheckDataAccessSourceRequestAsync(new CheckSourceAssets { Source = "Plant.Tank1.Level", Timeout = 5000 }));
            Assert.False(await TagBindingViewModel.CheckDataAccessSourceRequestAsync(new CheckSourceAssets { Source = "Plant.Tank1.Missing", Timeout = 5000 }));
            Assert.Contains("Plant.Tank1.Level", await ViewServiceContext.FetchAllDataAccessSourcesAsync(OpcDa));

            // Re-initializing with the UA details redirects the same static context, so a binding
            // created after this call checks against the UA server.
            OpcUAConnectionDetails opcUa = StartOpcUa(nameof(Editor_ChecksAndFetchesSources_TagBindingViewModelIsJoined));
            ViewServiceContext.Initialize(opcUa);
            var binding = new TagBindingViewModel("Plant.Unit1.Running");
            // The command completes later, so the loop polls IsNotChecked up to 100 times at 50
            // ms, about 5 seconds in all, before asserting IsChecked.
            binding.CheckSourceCommand.Execute(null);
            for (int i = 0; i < 100 && binding.IsNotChecked; i++)
                await Task.Delay(50);
            Assert.True(binding.IsChecked);
            Assert.Contains("Plant.Unit1.TI100", await ViewServiceContext.FetchAllDataAccessSourcesAsync(opcUa));
        }

        [Fact]
        public async Task SettingValue_WritesThroughTheDataBus()
        {
            // Adds "Plant." to the allowed source prefixes before the binding is added, because
            // the source below starts with it.
            TagBinding.AddSourcePrefixAllowed("Plant.");
            OpcUAConnectionDetails opcUa = StartOpcUa(nameof(SettingValue_WritesThroughTheDataBus));
            // The runtime ServiceContext and the editor ViewServiceContext are both initialized
            // with the same server, and the client connects before the provider is started.
            ServiceContext.Initialize(opcUa);
            Assert.True(ServiceContext.DataAccessClient.Connect());
            ViewServiceContext.Initialize(opcUa);
            var binding = new TagBindingViewModel("Plant.Unit1.TI100");
            binding.AddSourceCommand.Execute(null);
            var written = new TaskCompletionSource();
            // The completion source is set only when a read reports the double 30.0, so the test
            // passes only after the written value has gone out and come back through the read
            // binding.
            binding.ValueReaded += (_, e) => { if (Equals(e.Value, 30.0)) written.TrySetResult(); };
            // The same CurrentBinding is registered for reading and for writing, which lets the
            // write be observed as a read.
            ServiceContext.DataAccessProvider.AddReadBinding(binding.CurrentBinding);
            ServiceContext.DataAccessProvider.AddWriteBinding(binding.CurrentBinding);
            ServiceContext.DataAccessProvider.Start();
            try
            {
                binding.Value = 30.0;
                // WaitAsync throws TimeoutException after 10 seconds, failing the test; the
                // finally block stops the provider in either case.
                await written.Task.WaitAsync(TimeSpan.FromSeconds(10));
            }
            finally
            {
                ServiceContext.DataAccessProvider.Stop();
            }
        }
    }
}
