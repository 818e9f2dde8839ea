/*
 * Collects up to four sort keys for the alarm list and applies them through a callback given at
 * construction. Apply joins the descriptions from parts 1 to 4 in that order, hands the list to
 * the callback and then runs CloseAction. Copy and ApplyCopy let an edit happen on a copy and then
 * be written back into the existing parts.
 */
using Shared.MvvmHelpers;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using MongoDB.Bson;

namespace Trainer.Alarm.Controls.ViewModel.Design;

public sealed class SetSortViewModel : ViewModelBase
{
    #region Fields
    /// <summary>
    /// Sort callback; Apply calls it with ?., so a null callback is skipped.
    /// </summary>
    private Action<IEnumerable<SortDescription>> _sortMethod;
    #endregion

    public SetSortPartViewModel Sort1Field { get; private set; }
    public SetSortPartViewModel Sort2Field { get; private set; }
    public SetSortPartViewModel Sort3Field { get; private set; }
    public SetSortPartViewModel Sort4Field { get; private set; }
    public Action? CloseAction { get; set; }

    public ICommand ResetSortCommand { get; private set; }
    public ICommand ApplyCommand { get; private set; }

    public SetSortViewModel(Action<IEnumerable<SortDescription>> sortMethod)
    {
        _sortMethod = sortMethod;

        ResetSortCommand = new ViewCommand(ResetSort, CanResetSort);
        ApplyCommand = new ViewCommand(Apply, CanApply);

        Sort1Field = new SetSortPartViewModel();
        Sort2Field = new SetSortPartViewModel();
        Sort3Field = new SetSortPartViewModel();
        Sort4Field = new SetSortPartViewModel();
    }

    /// <summary>
    /// The copy shares the same callback and CloseAction; its object initializer replaces the four
    /// parts the constructor created with copies of this object's parts.
    /// </summary>
    public SetSortViewModel Copy()
    {
        var copy = new SetSortViewModel(_sortMethod)
        {
            CloseAction = CloseAction,
            Sort1Field = Sort1Field.Copy(),
            Sort2Field = Sort2Field.Copy(),
            Sort3Field = Sort3Field.Copy(),
            Sort4Field = Sort4Field.Copy(),
        };

        return copy;
    }

    /// <summary>
    /// Writes values into the existing part objects rather than replacing them, so anything holding
    /// Sort1Field to Sort4Field keeps the same objects; the callback and CloseAction are left as
    /// they are.
    /// </summary>
    public void ApplyCopy(SetSortViewModel copy)
    {
        Sort1Field.ApplyCopy(copy.Sort1Field);
        Sort2Field.ApplyCopy(copy.Sort2Field);
        Sort3Field.ApplyCopy(copy.Sort3Field);
        Sort4Field.ApplyCopy(copy.Sort4Field);
    }

    #region CommandsImplementation
    private bool CanResetSort(object parameter)
    {
        return true;
    }

    private void ResetSort(object parameter)
    {
        Sort1Field.Reset();
        Sort2Field.Reset();
        Sort3Field.Reset();
        Sort4Field.Reset();
    }

    private bool CanApply(object parameter)
    {
        return true;
    }

    /// <summary>
    /// The list follows parts 1 to 4 in order, so the descriptions from Sort1Field come first, and
    /// the dialog closes only after the callback returns.
    /// </summary>
    private void Apply(object parameter)
    {
        List<SortDescription> sortDescriptions = [];
        sortDescriptions.AddRange(Sort1Field.GetSortDescriptions());
        sortDescriptions.AddRange(Sort2Field.GetSortDescriptions());
        sortDescriptions.AddRange(Sort3Field.GetSortDescriptions());
        sortDescriptions.AddRange(Sort4Field.GetSortDescriptions());
        _sortMethod?.Invoke(sortDescriptions);

        CloseAction?.Invoke();
    }
    #endregion
}
