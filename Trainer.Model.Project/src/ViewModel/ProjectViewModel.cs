/*
 * Wraps a ModelProject for the editor: most settings pass straight through to the model, and a few
 * also update global values. The constructor builds view models for each form and function key,
 * tag bindings that write changes back to the project's source fields, and connection detail view
 * models, then the top screens panel and commands. Forms enter and leave through AddForm and
 * FormRemovedHandler, which keep Forms, NoWindowForms and Project.Forms in step. New and pasted
 * forms are written to disk as soon as they are added.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using DataAccess.CommonBinding.ViewModel;
using DataAccess.MongoDb.Connection.Wpf.ViewModel;
using DataAccess.OpcConnection.Wpf.ViewModel;
using DataAccess.OpcUA.OpcUAConnection.Wpf.ViewModel;
using Shared.Format;
using Shared.MvvmHelpers;
using Trainer.Helpers;
using Trainer.InputDialogs.InputStringDialog.ViewModel;
using Trainer.Model.Form;
using Trainer.Model.Form.Interface;
using Trainer.Model.Form.ViewModel;
using Trainer.Model.Item.Interfaces;
using Trainer.Model.ViewModel;
using Trainer.MQ.Connection.Wpf.ViewModel;
using Trainer.SelectedDialogs.CopyFaceplateSettingsDialog.ViewModel;
using Trainer.SelectedDialogs.CopyItemSettingsDialog.ViewModel;

namespace Trainer.Model.Project.ViewModel
{
    /// <summary>
    /// Представление проекта: формы, функциональные клавиши, верхние экраны и привязки флагов проекта.
    /// </summary>
    public class ProjectViewModel : BaseProjectViewModel
    {
        private readonly WeakEventsBus _eventsBus;

        public ModelProject Project { get; }

        public ProjectViewModel(ModelProject project, WeakEventsBus eventsBus)
        {
            Project = project;
            _eventsBus = eventsBus;

            // The global faceplate limits and item lock take the project's values on load; the
            // setters below keep them in step afterwards.
            GlobalMaxShowedFaceplates = project.MaxShowedFaceplates;
            GlobalMaxPinnedFaceplates = project.MaxPinnedFaceplates;
            IsGlobalLockedItems = project.IsLockedItems;

            foreach (ModelForm form in project.Forms)
            {
                AddForm(form.GetViewModel(this, eventsBus));
            }

            foreach (FuncKey funcKey in project.FuncKeys)
            {
                FuncKeys.Add(funcKey.GetViewModel(eventsBus));
            }

            // Each binding starts from the stored source and writes every changed source back to
            // the matching project field.
            ModelPreparationFlagBinding = new TagBindingViewModel(project.ModelPreparationFlagSource).Subscribe(s => project.ModelPreparationFlagSource = s);
            UserTaskBinding = new TagBindingViewModel(project.UserTaskSource).Subscribe(s => project.UserTaskSource = s);
            CurrentTaskTimeSecondsBinding = new TagBindingViewModel(project.CurrentTaskTimeSecondsSource).Subscribe(s => project.CurrentTaskTimeSecondsSource = s);
            ClearMessagesInvokerBinding = new TagBindingViewModel(project.ClearMessagesInvokerSource).Subscribe(s => project.ClearMessagesInvokerSource = s);

            // The OPC and MQ connections get AddAllBindingsToFactoryAsync as a callback; the OPC
            // UA and MongoDB ones get none.
            OpcConnection = new OpcConnectionDetailsViewModel(project.OpcConnection, project.AddAllBindingsToFactoryAsync);
            MqConnection = new MqConnectionDetailsViewModel(project.MqConnection, project.AddAllBindingsToFactoryAsync);
            OpcUAConnection = new OpcUAConnectionDetailsViewModel(project.OpcUAConnection);
            MessagesDbConnection = new MongoDbConnectionDetailsViewModel(project.MessagesDbConnection);

            TopScreens = new TopScreensPanelViewModel(this, eventsBus);

            NewFormCommand = new ViewCommand(NewForm);
            // Paste is enabled only while the copied object is a form.
            PasteFormCommand = new ViewCommand(() => PasteForm((BaseFormViewModel)CopyService.Copy!), () => CopyService.Copy is BaseFormViewModel);
        }

        public ICommand NewFormCommand { get; }

        public ICommand PasteFormCommand { get; }

        #region Project settings

        public override string Name { get => Project.Name; set => Project.Name = value; }
        public override string Title => Project.Name;
        public override string FileName => Project.FileName;
        public override bool UsingFullPaths { get => Project.UsingFullPaths; set => Project.UsingFullPaths = value; }
        public override float Pulse { get => Project.Pulse; set => Project.Pulse = value; }
        /// <summary>
        /// Setting the limit writes the project value and the global value together;
        /// MaxPinnedFaceplates and IsLockedItems do the same.
        /// </summary>
        public override byte MaxShowedFaceplates { get => Project.MaxShowedFaceplates; set => GlobalMaxShowedFaceplates = Project.MaxShowedFaceplates = value; }
        public override byte MaxPinnedFaceplates { get => Project.MaxPinnedFaceplates; set => GlobalMaxPinnedFaceplates = Project.MaxPinnedFaceplates = value; }
        public override bool IsEnabledTrend { get => Project.IsEnabledTrend; set => Project.IsEnabledTrend = value; }
        public override bool IsEnabledFlushTrendOnQuit { get => Project.IsEnabledFlushTrendOnQuit; set => Project.IsEnabledFlushTrendOnQuit = value; }
        public override uint TrendDuration { get => Project.TrendDuration; set => Project.TrendDuration = value; }
        public override uint AlarmsDepthStorage { get => Project.AlarmsDepthStorage; set => Project.AlarmsDepthStorage = value; }
        public override bool IsEnabledOfLoadingLogics { get => Project.IsEnabledOfLoadingLogics; set => Project.IsEnabledOfLoadingLogics = value; }
        public override bool ShowOnlyUnacknowledgedAlarms { get => Project.ShowOnlyUnacknowledgedAlarms; set => Project.ShowOnlyUnacknowledgedAlarms = value; }
        public override bool IsLockedItems { get => Project.IsLockedItems; set => IsGlobalLockedItems = Project.IsLockedItems = value; }
        public override NumberDecimalSeparators NumberDecimalSeparator { get => Project.NumberDecimalSeparator; set => Project.NumberDecimalSeparator = value; }
        /// <summary>
        /// Among these settings only ConnectionType raises PropertyChanged.
        /// </summary>
        public override DataAccessEngineType ConnectionType { get => Project.ConnectionType; set { Project.ConnectionType = value; OnPropertyChanged(); } }
        public override bool UseLocalFileDbForMessages { get => Project.UseLocalFileDbForMessages; set => Project.UseLocalFileDbForMessages = value; }
        public override int ReadInterval { get => Project.ReadInterval; set => Project.ReadInterval = value; }
        public override int TrendStorageMaximumSizeInMb { get => Project.TrendStorageMaximumSizeInMb; set => Project.TrendStorageMaximumSizeInMb = value; }
        public override int MaximumMessagesCount { get => Project.MaximumMessagesCount; set => Project.MaximumMessagesCount = value; }
        public override string LogoFilePath { get => Project.LogoFilePath; set => Project.LogoFilePath = value; }

        #endregion

        public override ProjectExtension GetExtension() => Project.Extension;

        /// <summary> Вставить копию формы в проект под свободным именем. </summary>
        public override void PasteForm(BaseFormViewModel copy)
        {
            // The pasted form is a new copy of the copied one, so the same source can be pasted
            // again.
            BaseFormViewModel form = copy.Copy();
            string name = form.Name;
            // Example: with Main and Main [1] present, pasting Main tries Main, then Main [1], and
            // takes Main [2]; the suffix always goes on the original name.
            for (int i = 1; Forms.Any(e => e.Name == name); i++)
            {
                name = $"{form.Name} [{i}]";
            }

            form.Name = name;
            // The copy registered itself under the copied form's name: both names point to their own forms again.
            SharedForms.AddOrUpdate(copy);
            SharedForms.AddOrUpdate(form);
            // Paths are set under the project file before the model joins Project.Forms, so
            // Forms[^1] is that model and is written at once.
            form.Save(Project.FileName);
            form.AddModelTo(Project.Forms);
            Project.Forms[^1].Save(out _);
            AddForm(form);
        }

        public override void ApplyExistedMessagesToItemStates()
        {
            // Each form's items are evaluated before the form itself.
            foreach (IFormViewModel form in Forms)
            {
                foreach (IFormItemViewModel item in form.CanvasItems)
                {
                    item.EvaluateAttentionValue();
                }

                form.EvaluateAttentionValue();
            }
        }

        public override BaseViewModel GetForm(string formName) => Forms.OfType<BaseViewModel>().FirstOrDefault(e => e.Name == formName);

        /// <summary> Элемент по пути внутри проекта: форма\[группа\]элемент. </summary>
        public override BaseViewModel GetItem(string itemPath)
        {
            // Searches the items of all forms in order and returns the first whose path matches,
            // or null.
            return Forms.SelectMany(e => e.CanvasItems).OfType<BaseViewModel>().FirstOrDefault(e => e.GetPathInsideProject() == itemPath);
        }

        public override List<BaseViewModel> GetForms() => Forms.OfType<BaseViewModel>().ToList();

        public override List<BaseViewModel> GetGroups() => Forms.OfType<BaseViewModel>().SelectMany(e => e.GetGroups()).ToList();

        public override void ShowCopyItemSettings(BaseViewModel viewModel) => CopyItemSettingsDialogViewModel.Show((IFormItemViewModel)viewModel, this);

        public override void ShowCopyFaceplateSettings(BaseViewModel viewModel) => CopyFaceplateSettingsViewModel.Show((IFormItemViewModel)viewModel, this);

        /// <summary> Новая форма под именем, которого нет у других форм; её файл пишется сразу, как у открытой формы. </summary>
        private void NewForm()
        {
            // The forbidden names keep the new form's name unique among the project's forms.
            string name = new InputStringViewModel("Form")
            {
                ForbiddenStrings = Forms.Select(e => e.Name).ToList()
            }.GetString();

            if (!string.IsNullOrEmpty(name))
            {
                // The dialog gives a bare name; the .form extension is added here.
                ModelForm form = Project.NewForm(name + ".form");
                // The form file is written before the form joins the project and the tree.
                form.Save(out _);
                Project.Forms.Add(form);
                AddForm(form.GetViewModel(this, _eventsBus));
            }
        }

        private void AddForm(IFormViewModel form)
        {
            Forms.Add(form);
            // Window forms are kept out of NoWindowForms.
            if (!form.IsWindowForm)
            {
                NoWindowForms.Add(form);
            }

            // Every form gets the same Forms collection, so it also sees forms added later.
            form.ProjectForms = Forms;
            // This subscription is what lets a form's removal reach FormRemovedHandler.
            form.RemovedEvent += FormRemovedHandler;
        }

        /// <summary> Удалённая форма уходит из дерева и из проекта, чтобы запись проекта её не вернула. </summary>
        private void FormRemovedHandler(object sender, EventArgs e)
        {
            // The sender is the removed form; it is also cast to BaseFormViewModel to drop its
            // model from Project.Forms.
            IFormViewModel form = (IFormViewModel)sender;
            Forms.Remove(form);
            NoWindowForms.Remove(form);
            ((BaseFormViewModel)form).RemoveModelFrom(Project.Forms);
        }
    }
}
