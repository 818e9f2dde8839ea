using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Shared.CustomProgress.ViewModel;
using Shared.MvvmHelpers;
using Trainer.Helpers;
using Trainer.InputDialogs.StandartDialogs;
using Trainer.Model;
using Trainer.Model.Form.Interface;
using Trainer.Model.Project;
using Trainer.Model.ViewModel;
using Trainer.Settings;

namespace Trainer.App.OneForm
{
    /// <summary>
    /// Открывает проект из настроек просмотрщика и показывает его единственную форму.
    /// </summary>
    public sealed class MainViewModel : ViewModelBase
    {
        private IFormViewModel _currentForm;

        public MainViewModel()
        {
            BaseViewModel.UsedInViewer = true;
            CloseCommand = new ViewCommand(() => Close?.Invoke());

            TrainerViewerSettings settings = TrainerViewerSettings.Open();
            string projectFile = File.Exists(settings.Project)
                ? settings.Project
                : WindowsDialogs.SelectFileToOpen(settings.Project, "project", "Файл проекта тренажера (*.project)|*.project", 1);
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
            ModelProject project = await ModelProject.OpenAsync(projectFile, new ProgressViewModel(), OpenStages.Project);
            CurrentForm = project?.GetViewModel(new WeakEventsBus()).NoWindowForms.FirstOrDefault();
        }
    }
}
