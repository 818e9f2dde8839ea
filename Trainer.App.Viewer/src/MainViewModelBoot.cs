using System;
using DataAccess.Interfaces;
using DataAccess.Service;
using Shared.TimeWorker;
using Trainer.Model.Project;
using Trainer.Model.Project.Interface;
using Trainer.Model.ViewModel;

namespace Trainer.App.Viewer
{
    public sealed partial class MainViewModel
    {
        /// <summary>
        /// Проект открыт: текущая форма, функциональные клавиши, секундное задание (оно же
        /// переключает мигание), подписки на служебные привязки проекта и запуск опроса.
        /// </summary>
        private void BootCompletedHandler(object sender, EventArgs e)
        {
            CurrentProject = BootLoader.Instance.CurrentProject?.ViewModel;

            if (CurrentProject != null)
            {
                InitializeCurrentForm();
                InitFuncKeyCommands();
                OnPropertyChanged(string.Empty);

                CurrentProject.ModelPreparationFlagBinding.ValueReaded += ModelPreparationFlagBinding_ValueReaded;
                CurrentProject.UserTaskBinding.ValueReaded += UserTaskBindingReadedHandler;
                CurrentProject.CurrentTaskTimeSecondsBinding.ValueReaded += CurrentTaskTimeSecondsReadedHandler;
                CurrentProject.ClearMessagesInvokerBinding.ValueReaded += ClearMessagesInvokerHandler;
                StartSystemBindings();
            }

            _appTimeStarted = DateTime.Now;
            string workerName = nameof(MainViewModel) + "_" + nameof(EachSecondAction);
            TimeWorkers.StartNewWorker(PredefinedWorker.OneSecondTimer, new Job(workerName, () =>
            {
                BaseViewModel.Blink = !BaseViewModel.Blink;
                EachSecondAction();
            }));

            if (CurrentProject != null)
            {
                Start();
            }
        }

        /// <summary>
        /// Служебные привязки проекта читает системный поставщик: он работает и тогда, когда
        /// основной опрос остановлен флагом подготовки модели.
        /// </summary>
        private void StartSystemBindings()
        {
            var provider = ServiceContext.SystemDataAccessProvider;
            provider.AddReadBinding(CurrentProject.ModelPreparationFlagBinding.CurrentBinding);
            provider.AddReadBinding(CurrentProject.UserTaskBinding.CurrentBinding);
            provider.AddReadBinding(CurrentProject.CurrentTaskTimeSecondsBinding.CurrentBinding);
            provider.AddReadBinding(CurrentProject.ClearMessagesInvokerBinding.CurrentBinding);
            provider.Start();
            ResolveMqVariables(provider);
        }

        /// <summary>
        /// Источники MQ получают идентификаторы по запросу к серверу, когда поставщик уже запущен.
        /// </summary>
        private static void ResolveMqVariables(IDataAccessProvider provider)
        {
            if (BootLoader.Instance.CurrentProject.ConnectionType == DataAccessEngineType.MessageQueue)
            {
                provider.ResolveVariables();
            }
        }
    }
}
