/*
 * Tests the task protocol view model against the shared TasksContext, and the loading of viewer
 * settings from XML. The test expects protocol items to reach the view model only between
 * TasksContext Start and StopAsync. The settings test works on copies in a fresh temporary folder,
 * so the shipped file is not changed.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Trainer.CommonMessage;
using Trainer.Settings;
using Trainer.UserTasksEngine;
using Trainer.UserTasksEngine.AmbientContext;
using Trainer.UserTasksEngine.ViewModel;

namespace Trainer.Apps.Tests
{
    public class TasksAndSettingsTests
    {
        [Fact]
        public async Task TheProtocolHoldsOnlyTheMessagesOfTheRunningTask()
        {
            // No UI thread here: the view model updates its lists at once rather than through the test runner's context.
            SynchronizationContext.SetSynchronizationContext(null);
            var protocol = new ProtocolViewModel();
            protocol.Run();
            var message = new CommonMessageItem { Name = "P1", Message = "Pump started", TaskTimeSeconds = 12 };

            // This item is added before Start, so the protocol ignores it.
            TasksContext.Instance.AddProtocolItem("Form1.P1", new ProtocolItem(message));
            Assert.Empty(protocol.Items);

            // TasksContext.Instance is a single shared object, so this start and stop also reach
            // any other code that uses it.
            TasksContext.Instance.Start();
            Assert.True(protocol.InProgress);
            TasksContext.Instance.AddProtocolItem("Form1.P1", new ProtocolItem(message));
            await TasksContext.Instance.StopAsync();
            // This item is added after StopAsync, so it is ignored too, and only the item from the
            // running period remains.
            TasksContext.Instance.AddProtocolItem("Form1.P1", new ProtocolItem(message));

            ProtocolItem item = Assert.Single(protocol.Items);
            // The item takes its full name from the key passed to AddProtocolItem, not from the
            // message's Name P1, and it keeps the message's 12 seconds.
            Assert.Equal("Form1.P1", item.ItemFullName);
            Assert.Equal(12, item.TaskTimeSeconds);
            Assert.False(protocol.InProgress);

            protocol.Clear();
            Assert.Empty(protocol.Items);
        }

        [Fact]
        public void TheShippedViewerSettingsLoad_AndAMissingFileGivesTheDefaults()
        {
            string file = Path.Combine(Directory.CreateTempSubdirectory().FullName, "settingsViewer.xml");
            // The shipped settingsViewer.xml is read from the test's working folder, and the copy
            // keeps Open from writing to it.
            File.Copy("settingsViewer.xml", file);

            TrainerViewerSettings settings = TrainerViewerSettings.Open(file, true);
            Assert.Equal(string.Empty, settings.Project);
            Assert.False(settings.DebugMode);
            Assert.Equal("operator", settings.Username);

            Assert.Empty(settings.ViewerOnScreens);

            // A path that does not exist gives a new settings object with default values, and its
            // user name matches the one in the shipped file.
            TrainerViewerSettings defaults = TrainerViewerSettings.Open(file + ".missing", true);
            Assert.NotSame(settings, defaults);
            Assert.Equal("operator", defaults.Username);

            // Another file, opened without forcing, is read rather than answered from the cache.
            string other = Path.Combine(Path.GetDirectoryName(file), "other.xml");
            // Only the user name is changed, so the assertion can tell which file was actually
            // read.
            File.WriteAllText(other, File.ReadAllText(file).Replace("<Username>operator</Username>", "<Username>second</Username>"));
            Assert.Equal("second", TrainerViewerSettings.Open(other).Username);
        }
    }
}
