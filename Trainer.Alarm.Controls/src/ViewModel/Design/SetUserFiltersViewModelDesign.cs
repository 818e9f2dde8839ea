/*
 * Builds design-time data for the user filter dialog. The interval spans the whole DateTime range,
 * ten locations named Form 1 to Form 10 start checked, and one checked entry is made for every
 * ClassMessages and StateMessages value. All eight commands are set to ViewCommand.ClampCan, and
 * IsOnFilter is never set, so it stays false.
 */
using Shared.MvvmHelpers;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace Trainer.Alarm.Controls.ViewModel.Design;

public sealed class SetUserFiltersViewModelDesign : ViewModelBase
{
    /// <summary>
    /// MinValue to MaxValue covers every possible DateTime, so the default interval excludes no
    /// date.
    /// </summary>
    public DateTime BeginFilterInterval { get; set; }
    
    public DateTime EndFilterInterval { get; set; }
    
    /// <summary>
    /// Both text filters start null.
    /// </summary>
    public string? SourceFilterText { get; set; }
    
    public string? MessageFilterText { get; set; }
    
    /// <summary>
    /// Locations is an ObservableCollection while the message lists are plain Lists, so only adding
    /// or removing locations notifies a bound view.
    /// </summary>
    public ObservableCollection<UserFiltersLocationViewModelDesign> Locations { get; private set; }
    
    public List<UserFiltersClassMessageViewModelDesign> ClassesMessages { get; private set; }
    
    public List<UserFiltersStateMessageViewModelDesign> StatesMessages { get; private set; }

    public bool IsOnFilter { get; private set; }
    
    public ICommand CheckAllLocationsCommand { get; private set; }
    public ICommand UncheckAllLocationsCommand { get; private set; }
    public ICommand CheckAllClassMessagesCommand { get; private set; }
    public ICommand UncheckAllClassMessagesCommand { get; private set; }
    public ICommand CheckAllStateMessagesCommand { get; private set; }
    public ICommand UncheckAllStateMessagesCommand { get; private set; }
    public ICommand OnStringFilterCommand { get; private set; }
    public ICommand OffStringFilterCommand { get; private set; }
    
    public SetUserFiltersViewModelDesign()
    {
        BeginFilterInterval = DateTime.MinValue;
        EndFilterInterval = DateTime.MaxValue;

        Locations = new ObservableCollection<UserFiltersLocationViewModelDesign>();

        // Runs for i from 1 to 10 inclusive, giving the names Form 1 through Form 10.
        for (int i = 1; i <= 10; i++)
        {
            Locations.Add(new UserFiltersLocationViewModelDesign(i));
        }

        // Enum.GetValues returns the members ordered by value, which with implicit values is
        // declaration order: seven class entries here and three state entries below.
        var classesMessagesEnumerable = Enum.GetValues<ClassMessages>().Select(
            classMessage => new UserFiltersClassMessageViewModelDesign(classMessage));
        ClassesMessages = new List<UserFiltersClassMessageViewModelDesign>(classesMessagesEnumerable);

        var statesMessagesEnumerable = Enum.GetValues<StateMessages>().Select(
            stateMessage => new UserFiltersStateMessageViewModelDesign(stateMessage));
        StatesMessages = new List<UserFiltersStateMessageViewModelDesign>(statesMessagesEnumerable);

        CheckAllLocationsCommand = ViewCommand.ClampCan;
        UncheckAllLocationsCommand = ViewCommand.ClampCan;
        CheckAllClassMessagesCommand = ViewCommand.ClampCan;
        UncheckAllClassMessagesCommand = ViewCommand.ClampCan;
        CheckAllStateMessagesCommand = ViewCommand.ClampCan;
        UncheckAllStateMessagesCommand = ViewCommand.ClampCan;
        OnStringFilterCommand = ViewCommand.ClampCan;
        OffStringFilterCommand = ViewCommand.ClampCan;
    }
}

/// <summary>
/// Each entry, like the class and state entries below, starts checked, so every option begins
/// selected.
/// </summary>
public sealed class UserFiltersLocationViewModelDesign
{
    public bool IsChecked { get; set; }
    
    public string Name { get; private set; }
    
    public UserFiltersLocationViewModelDesign(int index)
    {
        IsChecked = true;
        Name = $"Form {index}";
    }
}

public sealed class UserFiltersClassMessageViewModelDesign
{
    public bool IsChecked { get; set; }
    
    public ClassMessages ClassMessage { get; private set; } 
    
    public UserFiltersClassMessageViewModelDesign(ClassMessages classMessage)
    {
        IsChecked = true;
        ClassMessage = classMessage;
    }
}

public sealed class UserFiltersStateMessageViewModelDesign
{
    public bool IsChecked { get; set; }
    
    public StateMessages StateMessage { get; private set; } 
    
    public UserFiltersStateMessageViewModelDesign(StateMessages stateMessage)
    {
        IsChecked = true;
        StateMessage = stateMessage;
    }
}
