/*
 * Tests the MQ and OPC UA connection dialogs' view models without any window. Save runs the
 * dialog's callbacks and writes into the details object it was given. The session timeout is
 * clamped. The OPC UA browser lists the servers of a host.
 */
using System.Linq;
using System.Threading.Tasks;
using DataAccess.OpcUA.OpcUABrowse.ViewModel;
using DataAccess.OpcUA.OpcUAConnection;
using DataAccess.OpcUA.OpcUAConnection.Wpf.ViewModel;
using Trainer.MQ.Connection;
using Trainer.MQ.Connection.Wpf.ViewModel;

namespace DataAccess.Wpf.Tests
{
    /// <summary>The connection dialogs' view models: what Save hands back and what Browse finds.</summary>
    public sealed class ConnectionDialogTests
    {
        [Fact]
        public void MqConnection_SaveHandsTheEditedDetailsBack()
        {
            var details = new MqConnectionDetails();
            bool saved = false, bindingsAdded = false;
            // The second constructor argument is run on Save, as bindingsAdded shows, and the test
            // needs both it and SaveAction to have been called.
            var dialog = new MqConnectionDetailsViewModel(details, () => { bindingsAdded = true; return Task.CompletedTask; });
            dialog.SaveAction = () => saved = true;

            dialog.HostName = "127.0.0.1";
            dialog.Port = 17890;
            dialog.SaveCommand.Execute(null);

            Assert.True(saved && bindingsAdded);
            Assert.Same(details, dialog.GetConnectionDetails());
            Assert.Equal("tcp://127.0.0.1:17890", details.Address);
        }

        [Fact]
        public void OpcUaConnection_TimeoutStaysWithin1To60_SaveClosesTheDialog()
        {
            var details = new OpcUAConnectionDetails();
            bool saved = false;
            var dialog = new EditorOpcUAConnectionDetailsViewModel(details) { SaveAction = () => saved = true };

            // 600 is clamped to 60 and 0 to 1, and the clamped value lands straight in the details
            // object.
            dialog.SessionTimeout = 600;
            Assert.Equal(60, details.SessionTimeout);
            dialog.SessionTimeout = 0;
            Assert.Equal(1, details.SessionTimeout);
            dialog.SaveCommand.Execute(null);
            Assert.True(saved);
        }

        [Fact]
        public async Task OpcUaBrowse_FindsTheServersOfTheHost()
        {
            string url = PickTagTests.StartOpcUa(nameof(OpcUaBrowse_FindsTheServersOfTheHost)).ServerUrl;
            var browse = new OpcUABrowseViewModel { Host = "127.0.0.1" };
            await browse.RefreshAsync();
            Assert.False(browse.SelectCommand.CanExecute(null));

            browse.SelectedServer = browse.Servers.Single(s => s.ServerUrl == url);
            Assert.True(browse.SelectCommand.CanExecute(null));

            // A host with no server empties the list rather than keeping the earlier results.
            browse.Host = "otherhost";
            await browse.RefreshAsync();
            Assert.Empty(browse.Servers);
        }
    }
}
