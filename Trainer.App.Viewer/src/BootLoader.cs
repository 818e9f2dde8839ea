/*
 * Boots the viewer. One shared BootLoader holds the alarm, protocol and progress view models and
 * the events bus. BootAsync opens a project file, copies its trend, storage and messaging settings
 * into static settings and the trend storage context, and returns the project's view model.
 * Initialize must run before Instance is used. BootAsync raises Completed when it returns
 * normally, even for an empty path.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Shared.CustomProgress.ViewModel;
using Trainer.Alarm.Controls.ViewModel;
using Trainer.Helpers;
using Trainer.Model;
using Trainer.Model.Project;
using Trainer.Model.Project.Interface;
using Trainer.Settings.Common;
using Trainer.Trend.Storage.AmbientContext;
using Trainer.UserTasksEngine.ViewModel;
using DataAccess.Service;

namespace Trainer.App.Viewer
{
    internal sealed partial class BootLoader
    {
        /// <summary>
        /// Set only by Initialize; null until then.
        /// </summary>
        internal static BootLoader Instance { get; private set; }

        /// <summary>
        /// Stays null until BootAsync opens a project and keeps its value across later calls that
        /// pass an empty path.
        /// </summary>
        private ModelProject _currentProject;

        public event EventHandler Completed;

        internal ProgressViewModel Progress { get; private set; }

        internal AlarmsViewModel Messages { get; private set; }

        internal ProtocolViewModel Protocols { get; private set; }

        internal WeakEventsBus EventsBus { get; private set; }

        internal ModelProject CurrentProject
        {
            get { return _currentProject; }
        }


        internal BootLoader(
            AlarmsViewModel alarmsViewModel,
            ProtocolViewModel protocolViewModel,
            ProgressViewModel progressViewModel,
            WeakEventsBus eventsBus)
        {
            Messages = alarmsViewModel;
            Protocols = protocolViewModel;
            Progress = progressViewModel;
            EventsBus = eventsBus;
        }


        internal static void Initialize(
            AlarmsViewModel alarmsViewModel,
            ProtocolViewModel protocolViewModel, 
            ProgressViewModel progressViewModel,
            WeakEventsBus eventsBus)
        {
            // Each call replaces the previous instance, so handlers subscribed to Completed on the
            // old one are no longer reached through Instance.
            Instance = new BootLoader(
                alarmsViewModel, 
                protocolViewModel, 
                progressViewModel,
                eventsBus);
        }

        internal async Task<IProjectViewModel> BootAsync(string projectFile)
        {
            // A null or empty path skips all loading. The method then returns the view model of a
            // project loaded by an earlier call, or null.
            if (!string.IsNullOrEmpty(projectFile))
            {
                CommonSettings.ProjectDirectory = Path.GetDirectoryName(projectFile);
                _currentProject = await ModelProject.OpenAsync(projectFile, Progress, OpenStages.Project);
                _currentProject.Extension.IsVersionCompatibility(true);

                SericeContextInitializer(_currentProject);

                // Multiplied by 60 for a seconds-based setting; for example, TrendDuration 10
                // gives 600.
                TrendStorageContext.Storage.TrendDurationSec = _currentProject.TrendDuration * 60;
                TrendStorageContext.Storage.TrendStorageMaximumSizeInMb = _currentProject.TrendStorageMaximumSizeInMb;
                TrendStorageContext.Storage.ProjectDirectory = Path.GetDirectoryName(_currentProject.FileName);
                // Same minutes-to-seconds scaling as the trend duration.
                CommonSettings.MessagesStorageDepthInSeconds = _currentProject.AlarmsDepthStorage * 60;
                CommonSettings.UseLocalFileDbForMessages = _currentProject.UseLocalFileDbForMessages;
                CommonSettings.MessagesDbConnection = _currentProject.MessagesDbConnection;
                CommonSettings.MaximumMessagesCount = _currentProject.MaximumMessagesCount;

                if (_currentProject != null)
                {
                    Messages.ShowOnlyUnacknowledgedAlarms = _currentProject.ShowOnlyUnacknowledgedAlarms;
                }
            }

            var viewModel = _currentProject?.GetViewModel(EventsBus);
            // Raised after all settings are applied but before the caller receives the view model.
            Completed?.Invoke(this, EventArgs.Empty);

            return viewModel;
        }

    }
}
