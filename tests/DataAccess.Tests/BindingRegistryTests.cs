/*
 * Tests saving and reopening the tag-binding registry in a fresh temporary project directory.
 * Bindings are saved into one container file per parent path and reopened with their scale and
 * limits. View models then scale values read from and written to those bindings. TagBindingFactory
 * is static and is reset before each phase. Parallel runs are turned off for the assembly, since
 * both tests change CommonSettings.ProjectDirectory.
 */
using System;
using System.IO;
using System.Linq;
using DataAccess.CommonBinding;
using DataAccess.CommonBinding.ViewModel;
using Trainer.Settings.Common;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DataAccess.Tests
{
    public class BindingRegistryTests
    {
        [Fact]
        public void SavedBindingsOpenWithScaleAndLimits_AndTheViewModelScalesValues()
        {
            CommonSettings.ProjectDirectory = Directory.CreateTempSubdirectory().FullName;
            TagBindingFactory.Reset();
            TagBinding binding = TagBindingFactory.GetOrAdd("A0100.Att1.Val1");
            binding.Scale = new ValueScale { Minimum = 0, Maximum = 200, MeasureUnit = "kPa" };
            binding.Limits = new AlarmLimits { Hi = 150, HiEnabled = true };
            TagBindingFactory.GetOrAdd("A0100.Att2");
            TagBindingFactory.SaveBindingContainers();
            // Containers are named after the source without its last segment: A0100.Att1.Val1 goes
            // into A0100.Att1.bindings and A0100.Att2 into A0100.bindings.
            Assert.Equal(new[] { "A0100.Att1.bindings", "A0100.bindings" },
                Array.ConvertAll(Directory.GetFiles(TagBindingFactory.BindingsDirectory), Path.GetFileName).OrderBy(x => x));

            TagBindingFactory.Reset();
            TagBindingFactory.OpenBindings();
            binding = TagBindingFactory.Get("A0100.Att1.Val1");
            Assert.Equal(200, binding.Scale.Maximum);
            Assert.True(binding.Limits.HiEnabled);
            Assert.NotNull(TagBindingFactory.Get("A0100.Att2"));
            // A binding without scale and with no value read yet formats as empty text.
            Assert.Equal(string.Empty, TagBindingFactory.Get("A0100.Att2").ToEUFormattedString());

            var viewModel = new TagBindingScaleViewModel("A0100.Att1.Val1");
            IComparable readed = null;
            viewModel.ValueReaded += (sender, e) => readed = (IComparable)e.Value;
            // With the 0 to 200 scale, the view model shows twice the raw value. A raw 25.0 reads
            // as 50.0, and writing 100.0 sends a raw 50.0 to WriteValue.
            binding.Value = 25.0;
            Assert.Equal(50.0, readed);
            Assert.Equal(150, viewModel.Limits.Hi);
            TagBinding written = null;
            TagBindingViewModel.WriteValue = (b, value) => { written = b; readed = value; };
            viewModel.Value = 100.0;
            Assert.Same(binding, written);
            Assert.Equal(50.0, readed);

            // For a binding saved without a scale, clamping is expected to give a scale with
            // maximum 100 and to create limits on the binding itself.
            var clamped = new TagBindingViewModel("A0100.Att2") { IsEnabledClampLimits = true, IsEnabledClampScale = true };
            Assert.Equal(100, clamped.Scale.Maximum);
            Assert.NotNull(TagBindingFactory.Get("A0100.Att2").Limits);
        }

        [Fact]
        public void LegacyBindingFilesLoadWhenNoContainers_AndGoOnSave()
        {
            CommonSettings.ProjectDirectory = Directory.CreateTempSubdirectory().FullName;
            TagBindingFactory.Reset();
            string legacy = Path.Combine(TagBindingFactory.BindingsDirectory, "Old.Tag.binding");
            new TagBinding { Source = "Old.Tag", FileName = legacy, Scale = new ValueScale { Maximum = 7 } }.Save();

            TagBindingFactory.OpenBindings();
            Assert.Equal(7, TagBindingFactory.Get("Old.Tag").Scale.Maximum);
            // A container that can't be written keeps the old files.
            string container = Path.Combine(TagBindingFactory.BindingsDirectory, "Old.bindings");
            Directory.CreateDirectory(container);
            TagBindingFactory.SaveBindingContainers();
            Assert.True(File.Exists(legacy));
            // Once the blocking directory is gone, the next save writes Old.bindings and deletes
            // the legacy .binding file.
            Directory.Delete(container);
            TagBindingFactory.SaveBindingContainers();
            Assert.False(File.Exists(legacy));
            Assert.True(File.Exists(Path.Combine(TagBindingFactory.BindingsDirectory, "Old.bindings")));
        }
    }
}
