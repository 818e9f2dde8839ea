/*
 * Declares the contract for a form view model: its description, the collections of items, groups,
 * tree entries and canvas items, its place among owning forms, its alarm and attention state, its
 * commands, and the events it raises on removal, renaming, description changes and alarm-sign
 * evaluation.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Trainer.Alarm.Storage;
using Trainer.CustomEventArgs;
using Trainer.GroupIndicator.Interfaces;
using Trainer.Model.GroupItems;
using Trainer.Model.GroupItems.ViewModel;
using Trainer.Model.Interface;
using Trainer.Model.Item.Interfaces;
using Trainer.Model.ViewModel;

namespace Trainer.Model.Form.Interface;

/// <summary>
/// Extends IBaseViewModel, so implementers also carry that interface's members.
/// </summary>
public interface IFormViewModel : IBaseViewModel
{
    string Description { get; set; }
    ObservableCollection<IFormItemViewModel> Items { get; }
    ObservableCollection<GroupViewModel> Groups { get; }
    ObservableCollection<BaseViewModel> TreeItems { get; }
    ObservableCollection<IFormItemViewModel> CanvasItems { get; }
    /// <summary>
    /// Unlike the other collections, ProjectForms has a setter, so the whole collection can be
    /// replaced rather than only edited.
    /// </summary>
    ObservableCollection<IFormViewModel> ProjectForms { get; set; }
    bool UsingFullPaths { get; set; }
    bool IsWindowForm { get; set; }
    bool AttentionValue { get; }
    bool HasAlarm { get; }
    /// <summary>
    /// Nullable, so callers must handle the case where no alarm is reported.
    /// </summary>
    AlarmItem? MostImportantActiveAlarm { get; }
    IGroupIndicatorViewModel GroupIndicator { get; set; }
    List<IFormViewModel> OwnHierarchy { get; set; }
    IFormViewModel Owner { get; set; }
    string FileName { get; }
    ICommand NewItemCommand { get; set; }
    ICommand PasteCommand { get; set; }
    ICommand RenameCommand { get; set; }
    ICommand RemoveCommand { get; set; }

    event EventHandler RemovedEvent;
    event EventHandler<AlarmItemSignsEventArgs>? EvaluatedAlarmSignsEvent;
    event EventHandler<RenamedEventArgs> RenamedEvent;
    event EventHandler DescriptionChangedEvent;

    void Acknowledge();
    bool ContainsItem(string itemFullName);
    void EvaluateAttentionValue();
    void CreateMiniTrend(IFormItemViewModel itemViewModel);
}
