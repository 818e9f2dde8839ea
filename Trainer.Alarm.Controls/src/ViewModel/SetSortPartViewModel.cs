/*
 * Holds one user-chosen sort field and direction, and turns them into WPF SortDescription entries
 * that name alarm view-model properties. Copy and ApplyCopy let a caller edit a separate instance
 * and then write its three values back onto this one. IsAscending and IsDescending are stored as
 * independent flags, but only IsAscending decides the direction.
 */
using Shared.MvvmHelpers;
using System.ComponentModel;
using System.Collections.Generic;

namespace Trainer.Alarm.Controls.ViewModel;

public sealed class SetSortPartViewModel : ViewModelBase
{
    private AlarmFields _selectedField;
    private bool _isAscending = true;
    private bool _isDescending;

    public AlarmFields SelectedField { get => _selectedField; set => SetValue(ref _selectedField, value); }
    public bool IsAscending { get => _isAscending; set => SetValue(ref _isAscending, value); }
    public bool IsDescending { get => _isDescending; set => SetValue(ref _isDescending, value); }
    /// <summary>
    /// If both flags are false the direction is Descending; if both are true it is Ascending.
    /// </summary>
    private ListSortDirection SortDirection => IsAscending ? ListSortDirection.Ascending : ListSortDirection.Descending;

    /// <summary>
    /// Restores the state of a new instance: no field selected and ascending order.
    /// </summary>
    public void Reset()
    {
        SelectedField = AlarmFields.None;
        IsAscending = true;
        IsDescending = false;
    }

    /// <summary>
    /// Property names are strings, so they must match the alarm view-model properties. Date and
    /// Time both sort by TripTicks. Status sorts by State and then by Status. Source sorts by
    /// ItemFullName. None, or any unlisted field, returns an empty array, so no sorting is applied.
    /// </summary>
    public SortDescription[] GetSortDescriptions()
    {
        List<SortDescription> sortDescriptions = new();
        switch (SelectedField)
        {
            case AlarmFields.Date:
            case AlarmFields.Time:
                sortDescriptions.Add(new SortDescription("TripTicks", SortDirection));
                break;
            case AlarmFields.Status:
                sortDescriptions.Add(new SortDescription("State", SortDirection));
                sortDescriptions.Add(new SortDescription("Status", SortDirection));
                break;
            case AlarmFields.Location:
                sortDescriptions.Add(new SortDescription("Location", SortDirection));
                break;
            case AlarmFields.Message:
                sortDescriptions.Add(new SortDescription("Message", SortDirection));
                break;
            case AlarmFields.Source:
                sortDescriptions.Add(new SortDescription("ItemFullName", SortDirection));
                break;
            default:
                break;
        }
        return sortDescriptions.ToArray();
    }

    /// <summary>
    /// Copies go through the property setters, so each assignment raises change notification where
    /// SetValue does.
    /// </summary>
    public SetSortPartViewModel Copy()
    {
        return new SetSortPartViewModel
        {
            SelectedField = SelectedField,
            IsAscending = IsAscending,
            IsDescending = IsDescending
        };
    }

    public void ApplyCopy(SetSortPartViewModel copy)
    {
        SelectedField = copy.SelectedField;
        IsAscending = copy.IsAscending;
        IsDescending = copy.IsDescending;
    }
}
