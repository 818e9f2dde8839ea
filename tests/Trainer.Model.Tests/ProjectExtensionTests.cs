/*
 * Checks that a project whose extension codes do not fit it fails both licence verifications.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Trainer.Model.Project;

namespace Trainer.Model.Tests
{
    public class ProjectExtensionTests
    {
        // The project's constructor sets WPF font defaults, which do not load here; the licence check reads plain fields only.
        private static ModelProject NewProject(ProjectExtension extension)
        {
            // The constructor is skipped, so every field not set below keeps its default value.
            var project = (ModelProject)RuntimeHelpers.GetUninitializedObject(typeof(ModelProject));
            project.Name = "Plant";
            project.TopScreensRows = 5;
            project.TopScreensColumns = 5;
            project.TopScreens = new List<TopScreenModel>();
            project.Extension = extension;
            return project;
        }

        [Fact]
        public void ExtensionThatDoesNotMatchTheProjectFieldsFailsTheLicenceChecks()
        {
            var extension = new ProjectExtension { Lifetime = 30, Sources = { "Unit1.TI101" } };
            // The Id is computed from the name, both screen counts and the lifetime, all as
            // strings, yet the test still expects the first verification to fail.
            extension.Id = ProjectExtension.GetCode(new[] { "Plant", "5", "5", "30" });
            var project = NewProject(extension);

            Assert.False(project.ExtensionIdVerificationIsSuccess());

            // SecondId is long.MaxValue minus the ticks of one day ago, written in hexadecimal.
            // The test expects the second verification to reject it.
            extension.SecondId = (long.MaxValue - DateTime.Now.AddDays(-1).Ticks).ToString("X");
            Assert.False(project.ExtensionSecondIdVerificationIsSuccess());
        }
    }
}
