/*
 * Supplies design-time data for the sort dialog: four parts with no field selected and ascending
 * order, and both commands set to ViewCommand.ClampCan.
 */
using Shared.MvvmHelpers;

using System.Windows.Input;
using MongoDB.Bson;

namespace Trainer.Alarm.Controls.ViewModel.Design;

public sealed class SetSortViewModelDesign
{
    public SetSortPartViewModelDesign Sort1Field { get; private set; }
    public SetSortPartViewModelDesign Sort2Field { get; private set; }
    public SetSortPartViewModelDesign Sort3Field { get; private set; }
    public SetSortPartViewModelDesign Sort4Field { get; private set; }
    
    public ICommand ResetSortCommand { get; private set; }
    public ICommand ApplyCommand { get; private set; }

    public SetSortViewModelDesign()
    {
        ResetSortCommand = ViewCommand.ClampCan;
        ApplyCommand = ViewCommand.ClampCan;

        Sort1Field = new SetSortPartViewModelDesign();
        Sort2Field = new SetSortPartViewModelDesign();
        Sort3Field = new SetSortPartViewModelDesign();
        Sort4Field = new SetSortPartViewModelDesign();
    }
}

public sealed class SetSortPartViewModelDesign
{
    public AlarmFields SelectedField { get; set; }
    
    public bool IsAscending { get; set; }

    public bool IsDescending { get; set; }

    /// <summary>
    /// Starts with no sort field and the ascending direction; IsDescending keeps its default of
    /// false.
    /// </summary>
    public SetSortPartViewModelDesign()
    {
        SelectedField = AlarmFields.None;
        IsAscending = true;
    }
}
