/*
 * Runs one project form with live data. The constructor prepares the shared BootLoader services,
 * picks the project file and hands it to OpenProjectAsync without waiting. That method boots the
 * project and exposes its first non-window form through CurrentForm for binding. It then starts
 * the data provider on a worker thread and, when the project has a positive lifetime, stops the
 * provider after that many minutes. Close and GetWindow are set by the view, and CloseCommand only
 * forwards to Close.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using DataAccess.Service;
using Shared.CustomProgress.ViewModel;
using Shared.MvvmHelpers;
using Trainer.Alarm.Controls.ViewModel;
using Trainer.App.Viewer;
using Trainer.Helpers;
using Trainer.InputDialogs.StandartDialogs;
using Trainer.Model.Form.Interface;
using Trainer.Model.Project;
using Trainer.Model.Project.Interface;
using Trainer.Model.ViewModel;
using Trainer.Settings;
using Trainer.UserTasksEngine.ViewModel;

namespace Trainer.App.OneForm
{
    /// <summary>
    /// Открывает проект из настроек просмотрщика загрузчиком просмотрщика (каталог проекта, сервис данных
    /// через проверку лицензии) и показывает живые значения его единственной формы до конца срока лицензии.
    /// </summary>
    public sealed class MainViewModel : ViewModelBase
    {
        private IFormViewModel _currentForm;

        public MainViewModel()
        {
            // Static flag that marks the process as a viewer; it is set first, before BootLoader
            // creates any view models.
            BaseViewModel.UsedInViewer = true;
            CloseCommand = new ViewCommand(() => Close?.Invoke());
            // BootLoader.Initialize receives fresh alarm, protocol, progress and event bus
            // instances, and runs before OpenProjectAsync reaches BootLoader.Instance.
            BootLoader.Initialize(new AlarmsViewModel(), new ProtocolViewModel(), new ProgressViewModel(), new WeakEventsBus());

            TrainerViewerSettings settings = TrainerViewerSettings.Open();
            // An existing settings path is used as is; otherwise a file dialog filtered to
            // .project files opens, starting from that path.
            string projectFile = File.Exists(settings.Project)
                ? settings.Project
                : WindowsDialogs.SelectFileToOpen(settings.Project, "project", "Файл проекта тренажера (*.project)|*.project", 1);
            // Not awaited: the constructor returns at once, and CurrentForm stays null until the
            // boot finishes, after which the setter notifies the view.
            OpenProjectAsync(projectFile);
        }

        public Action Close { get; set; }

        public Func<Window> GetWindow { get; set; }

        public ICommand CloseCommand { get; }

        public IFormViewModel CurrentForm
        {
            get => _currentForm;
            private set => SetValue(ref _currentForm, value);
        }

        private async void OpenProjectAsync(string projectFile)
        {
            IProjectViewModel project = await BootLoader.Instance.BootAsync(projectFile);
            // Only forms that do not open as separate windows are candidates; if there are none,
            // CurrentForm remains null.
            CurrentForm = project.NoWindowForms.FirstOrDefault();

            // The provider start runs off the UI thread so the window stays responsive; for
            // MessageQueue connections, variable resolution follows the start on the same worker.
            await Task.Run(() =>
            {
                ServiceContext.DataAccessProvider.Start();
                if (BootLoader.Instance.CurrentProject.ConnectionType == DataAccessEngineType.MessageQueue)
                {
                    ServiceContext.DataAccessProvider.ResolveVariables();
                }
            });

            // Lifetime is in minutes, and zero or a negative value leaves the provider running.
            // Example: 45 waits 45 minutes after the provider started, then stops it.
            int lifetime = project.GetExtension().Lifetime;
            if (lifetime > 0)
            {
                await Task.Delay(TimeSpan.FromMinutes(lifetime));
                ServiceContext.DataAccessProvider.Stop();
            }
        }
    }
}
