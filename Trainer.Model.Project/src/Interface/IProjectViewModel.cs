/*
 * Contract for the project view model, with no logic of its own. It exposes the forms, split into
 * Forms and NoWindowForms, the function keys, and lookups of items and forms by a string. It also
 * carries the trend, alarm storage, read interval and decimal separator settings, tag bindings for
 * model preparation, user task, task time and message clearing, and the top screens panel.
 */
using System.Collections.ObjectModel;
using Shared.Format;
using Trainer.Model.Form.Interface;
using Trainer.Model.Form.ViewModel;
using DataAccess.CommonBinding.ViewModel;
using Trainer.Model.Interface;
using Trainer.Model.ViewModel;

namespace Trainer.Model.Project.Interface;

public interface IProjectViewModel : IBaseViewModel
{
    ObservableCollection<IFormViewModel> Forms { get; }
    ObservableCollection<IFormViewModel> NoWindowForms { get; }
    ObservableCollection<FuncKeyViewModel> FuncKeys { get; }
    void ApplyExistedMessagesToItemStates();
    BaseViewModel GetItem(string itemPath);
    BaseViewModel GetForm(string formName);
    string FileName { get; }
    bool IsEnabledTrend { get; set; }
    bool IsEnabledFlushTrendOnQuit { get; set; }
    uint TrendDuration { get; set; }
    uint AlarmsDepthStorage { get; set; }
    bool IsLockedItems { get; set; }
    ProjectExtension GetExtension();
    long ElapsedTimeOfReadProcessInMs { get; }
    void PasteForm(BaseFormViewModel copy);
    TagBindingViewModel ModelPreparationFlagBinding { get; }
    TagBindingViewModel UserTaskBinding { get; set; }
    TagBindingViewModel CurrentTaskTimeSecondsBinding { get; set; }
    TagBindingViewModel ClearMessagesInvokerBinding { get; set; }
    NumberDecimalSeparators NumberDecimalSeparator { get; set; }
    int ReadInterval { get; set; }
    int TrendStorageMaximumSizeInMb { get; set; }
    ITopScreensPanelViewModel TopScreens { get; set; }
}
