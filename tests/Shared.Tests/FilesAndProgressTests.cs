/*
 * Tests the XML serialize helper, temp-file helper, relative-path helper, process holder and
 * progress view model. Each test instance gets its own folder name under the system temp path, and
 * Dispose deletes that folder only if a test created it. SavedSettings is the type written and
 * read back by the serialization test.
 */
using System;
using System.IO;
using System.Threading;
using Shared.CustomProgress.ViewModel;
using Shared.FileUtils;
using Shared.Other;
using Shared.ProcessHolder;

namespace Shared.Tests
{
    public sealed class SavedSettings
    {
        private SavedSettings()
        {
        }

        public SavedSettings(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        /// <summary>
        /// Zoom defaults to 1, so reading back 1.5 proves the stored value was loaded rather than
        /// the default.
        /// </summary>
        public double Zoom { get; set; } = 1;
    }

    public class FilesAndProgressTests : IDisposable
    {
        /// <summary>
        /// Only the name is made here; tests that need the folder create it, directly or through
        /// the helper under test.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "shared-tests-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // The check is needed because several tests never create the folder.
            if (Directory.Exists(_folder))
            {
                Directory.Delete(_folder, true);
            }
        }

        [Fact]
        public void SerializeHelperXML_RoundTripsIntoANewFolder()
        {
            // The file sits two levels below folders that do not exist yet, so Serialize must
            // create them; the Cyrillic name checks that non-ASCII text survives the round trip.
            string file = Path.Combine(_folder, "settings", "viewer.xml");
            SerializeHelperXML.Serialize(new SavedSettings("Проект") { Zoom = 1.5 }, typeof(SavedSettings), file);

            var loaded = SerializeHelperXML.Deserialize(typeof(SavedSettings), file) as SavedSettings;
            Assert.Equal("Проект", loaded.Name);
            Assert.Equal(1.5, loaded.Zoom);

            // A missing file and a file with malformed content both give null instead of throwing.
            Assert.Null(SerializeHelperXML.Deserialize(typeof(SavedSettings), Path.Combine(_folder, "missing.xml")));
            File.WriteAllText(file, "not xml");
            Assert.Null(SerializeHelperXML.Deserialize(typeof(SavedSettings), file));
        }

        [Fact]
        public void TempFiles_GetOwnFilesAcrossHelpers_AndClearRemovesThem()
        {
            var first = new TempFilesHelper();
            var second = new TempFilesHelper();
            // Two helpers write into one shared RTM/TempImage folder under the temp path but get
            // distinct file names, and Clear on one helper deletes only the files that helper
            // saved.
            string a = first.SaveToTempAndGetPath(new byte[] { 1 });
            string b = second.SaveToTempAndGetPath(new byte[] { 2 });

            Assert.NotEqual(a, b);
            Assert.Equal(new byte[] { 1 }, File.ReadAllBytes(a));
            Assert.Equal(new byte[] { 2 }, File.ReadAllBytes(b));
            Assert.Equal(Path.Combine(Path.GetTempPath(), "RTM", "TempImage"), Path.GetDirectoryName(a));

            first.Clear();
            Assert.False(File.Exists(a));
            Assert.True(File.Exists(b));
            // Removes b, which the first helper's Clear left in place.
            second.Clear();
        }

        [Fact]
        public void GetRelativePath_LeadsBackThroughTheProjectPath()
        {
            string project = Path.Combine(_folder, "project");
            string image = Path.Combine(_folder, "images", "pump.png");

            // The target path comes first and the base path second; resolving the result against
            // project must lead back to image, here by climbing out of project and into images.
            string relative = Shared.FileUtils.FileUtils.GetRelativePath(image, project);

            Assert.False(Path.IsPathRooted(relative));
            Assert.Equal(image, Path.GetFullPath(Path.Combine(project, relative)));
        }

        [Fact]
        public void ProcessHolder_OpensExistingFilesOnly()
        {
            Directory.CreateDirectory(_folder);
            string marker = Path.Combine(_folder, "opened");
            string script = Path.Combine(_folder, "open.sh");
            // The script creates a marker file, and the marker's appearance is what shows the
            // process was started; setting owner read, write and execute needs a Unix host.
            File.WriteAllText(script, "#!/bin/sh\ntouch \"" + marker + "\"\n");
            File.SetUnixFileMode(script, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);

            // Starting a missing path must not throw, and closing it returns false because nothing
            // was opened for it.
            ProcessHolder.ProcessHolder.CurrentHolder.NewProcess(Path.Combine(_folder, "missing.sh"));
            ProcessHolder.ProcessHolder.CurrentHolder.NewProcess(script);

            Assert.True(SpinWait.SpinUntil(() => File.Exists(marker), 5000));
            Assert.False(ProcessHolder.ProcessHolder.CurrentHolder.CloseProcess(Path.Combine(_folder, "missing.sh")));
            ProcessHolder.ProcessHolder.CurrentHolder.CloseAll();
        }

        [Fact]
        public void Progress_CountsOnlyWhileShown_AndCancelHoldsUntilShownAgain()
        {
            var progress = new ProgressViewModel();
            // Before ShowProgress is set, IncrementProgress does not count, so Percent stays 0;
            // once shown, one step of Maximum 4 gives 1/4 = 25.
            progress.AddToDirector();
            progress.Maximum = 4;

            progress.IncrementProgress();
            Assert.Equal(0, progress.Percent);

            progress.ShowProgress = true;
            progress.IncrementProgress();
            Assert.Equal(25, progress.Percent);

            // Cancel sets Canceled and disables the command; hiding the progress and showing it
            // again clears Canceled.
            progress.CancelCommand.Execute(null);
            Assert.True(progress.Canceled);
            Assert.False(progress.CancelCommand.CanExecute(null));

            progress.ShowProgress = false;
            progress.ShowProgress = true;
            Assert.False(progress.Canceled);

            // A Maximum of 0 gives a Percent of 0 rather than a division by zero.
            progress.Maximum = 0;
            Assert.Equal(0, progress.Percent);
        }
    }
}
