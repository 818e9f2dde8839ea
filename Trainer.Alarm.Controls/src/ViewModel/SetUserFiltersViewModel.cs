/*
 * Keeps the alarm list's user filter settings: a date interval, source and message substrings, and
 * checklists of locations, message classes and message states. Filter is the per-alarm predicate;
 * it passes everything until OnStringFilterCommand sets IsOnFilter, and OffStringFilterCommand
 * clears it again. Both commands then call the refresh callback given to the constructor. Each
 * checklist is mirrored by a dictionary that points to the same item objects, so a checkbox ticked
 * in the list is seen by the lookup. Locations start empty; SetLocations must fill them before any
 * alarm can pass the location test.
 */
using Shared.MvvmHelpers;
using Shared.Other;
using System.Windows.Input;
using System;
using System.Collections.Generic;
using System.Linq;
using Trainer.Alarm.Controls.Interfaces;

namespace Trainer.Alarm.Controls.ViewModel;

public sealed class SetUserFiltersViewModel : ViewModelBase
{
    private DateTime _beginFilterInterval;
    private DateTime _endFilterInterval;
    private string _sourceFilterText;
    private string _messageFilterText;

    /// <summary>
    /// May be null; it is invoked with ?. after the filter is switched on or off.
    /// </summary>
    private Action? _refreshMethod;

    private Dictionary<string, UserFiltersLocationViewModel> _locationsIndex;
    private Dictionary<ClassMessages, UserFiltersClassMessageViewModel> _classesMessagesIndex;
    private Dictionary<StateMessages, UserFiltersStateMessageViewModel> _statesMessagesIndex;

    /// <summary>
    /// Keeps Begin &lt;= End. For example, with End at the 2nd, setting Begin to the 3rd moves End
    /// to the 3rd. The nested setter then finds Begin &gt; End false and stops.
    /// </summary>
    public DateTime BeginFilterInterval
    {
        get => _beginFilterInterval;
        set
        {
            SetValue(ref _beginFilterInterval, value);
            if (BeginFilterInterval > EndFilterInterval)
            {
                EndFilterInterval = value;
            }
        }
    }

    /// <summary>
    /// Mirror of the Begin setter: moving End before Begin pulls Begin back to the same value.
    /// </summary>
    public DateTime EndFilterInterval
    {
        get => _endFilterInterval;
        set
        {
            SetValue(ref _endFilterInterval, value);
            if (BeginFilterInterval > EndFilterInterval)
            {
                BeginFilterInterval = value;
            }
        }
    }

    /// <summary>
    /// Trim strips only leading and trailing '*'. For example, "*pump*" becomes "pump". An asterisk
    /// in the middle stays and is matched literally.
    /// </summary>
    public string SourceFilterText
    {
        get => _sourceFilterText;
        set
        {
            SetValue(ref _sourceFilterText, value);
            SourceFilterTextTrimmed = _sourceFilterText.Trim('*');
        }
    }

    public string MessageFilterText
    {
        get => _messageFilterText;
        set
        {
            SetValue(ref _messageFilterText, value);
            MessageFilterTextTrimmed = _messageFilterText.Trim('*');
        }
    }

    /// <summary>
    /// Filter reads these trimmed values. Setting them directly skips the trimming done by the text
    /// setters.
    /// </summary>
    public string SourceFilterTextTrimmed { get; set; }
    public string MessageFilterTextTrimmed { get; set; }

    public RangeObservableCollection<UserFiltersLocationViewModel> Locations { get; private set; }
    public List<UserFiltersClassMessageViewModel> ClassesMessages { get; private set; }
    public List<UserFiltersStateMessageViewModel> StatesMessages { get; private set; }

    public bool IsOnFilter { get; private set; }

    public ICommand CheckAllLocationsCommand { get; private set; }
    public ICommand UncheckAllLocationsCommand { get; private set; }
    public ICommand CheckAllClassMessagesCommand { get; private set; }
    public ICommand UncheckAllClassMessagesCommand { get; private set; }
    public ICommand CheckAllStateMessagesCommand { get; private set; }
    public ICommand UncheckAllStateMessagesCommand { get; private set; }
    public ICommand OnStringFilterCommand { get; private set; }
    public ICommand OffStringFilterCommand { get; private set; }

    public SetUserFiltersViewModel(Action? refreshMethod)
    {
        // Order matters. While End is still default(DateTime), setting Begin to today's midnight
        // also moves End there. The next line then sets End to tomorrow's midnight.
        BeginFilterInterval = DateTime.Now.Date;
        EndFilterInterval = DateTime.Now.Date.AddDays(1);

        // Backing fields are set directly, bypassing the setters, so the trimmed copies are set
        // separately at the end of the constructor.
        _sourceFilterText = string.Empty;
        _messageFilterText = string.Empty;

        _refreshMethod = refreshMethod;

        Locations = new();
        _locationsIndex = new();
        // One item per enum value, each starting checked. The ContainsKey guard keeps only the
        // first item when two enum names share a value.
        ClassesMessages = new(Enum.GetValues<ClassMessages>().Select(classMessage => new UserFiltersClassMessageViewModel(classMessage)));
        _classesMessagesIndex = new();
        foreach (var classMessages in ClassesMessages)
        {
            if (!_classesMessagesIndex.ContainsKey(classMessages.ClassMessage))
            {
                _classesMessagesIndex.Add(classMessages.ClassMessage, classMessages);
            }
        }
        StatesMessages = new(Enum.GetValues<StateMessages>().Select(stateMessage => new UserFiltersStateMessageViewModel(stateMessage)));
        _statesMessagesIndex = new();
        foreach (var stateMessages in StatesMessages)
        {
            if (!_statesMessagesIndex.ContainsKey(stateMessages.StateMessage))
            {
                _statesMessagesIndex.Add(stateMessages.StateMessage, stateMessages);
            }
        }

        CheckAllLocationsCommand = new ViewCommand(CheckAllLocations, CanCheckAllLocations);
        UncheckAllLocationsCommand = new ViewCommand(UncheckAllLocations, CanUncheckAllLocations);
        CheckAllClassMessagesCommand = new ViewCommand(CheckAllClassMessages, CanCheckAllClassMessages);
        UncheckAllClassMessagesCommand = new ViewCommand(UncheckAllClassMessages, CanUncheckAllClassMessages);
        CheckAllStateMessagesCommand = new ViewCommand(CheckAllStateMessages, CanCheckAllStateMessages);
        UncheckAllStateMessagesCommand = new ViewCommand(UncheckAllStateMessages, CanUncheckAllStateMessages);
        OnStringFilterCommand = new ViewCommand(OnStringFilter, CanOnStringFilter);
        OffStringFilterCommand = new ViewCommand(OffStringFilter, CanOffStringFilter);

        SourceFilterTextTrimmed = string.Empty;
        MessageFilterTextTrimmed = string.Empty;
    }

    /// <summary>
    /// Replaces every location item, each starting checked. A duplicate name appears twice in the
    /// list, but only its first item is indexed, so ticking the second one does not change
    /// filtering.
    /// </summary>
    public void SetLocations(IEnumerable<string> locations)
    {
        Locations.Clear();
        _locationsIndex.Clear();
        Locations.AddRange(locations.Select(location => new UserFiltersLocationViewModel(location)));
        foreach (var locationObj in Locations)
        {
            if (!_locationsIndex.ContainsKey(locationObj.Name))
            {
                _locationsIndex.Add(locationObj.Name, locationObj);
            }
        }
    }

    /// <summary>
    /// A location that is missing from the index fails, so when the filter is on, alarms from
    /// locations never passed to SetLocations are hidden.
    /// </summary>
    private bool CheckLocation(string location)
    {
        if (_locationsIndex.TryGetValue(location, out UserFiltersLocationViewModel? locationObj) &&
            locationObj != null)
        {
            return locationObj.IsChecked;
        }
        return false;
    }

    /// <summary>
    /// High maps to Alarm and Medium maps to Warning. Every other priority counts as
    /// OperatorActions.
    /// </summary>
    private bool CheckClassMessage(IAlarmItemViewModel alarm)
    {
        ClassMessages classMessage = ClassMessages.OperatorActions;
        switch (alarm.Priority)
        {
            case Storage.AlarmPriority.High:
                classMessage = ClassMessages.Alarm;
                break;
            case Storage.AlarmPriority.Medium:
                classMessage = ClassMessages.Warning;
                break;
            default:
                break;
        }
        if (_classesMessagesIndex.TryGetValue(classMessage, out UserFiltersClassMessageViewModel? classMessageObj) &&
            classMessageObj != null)
        {
            return classMessageObj.IsChecked;
        }
        return false;
    }

    /// <summary>
    /// Active maps to Incoming, Gone maps to Outgoing, and any other status to Acknowledged. An
    /// acknowledged alarm also passes through the second test. For example, an acknowledged Active
    /// alarm with Incoming unchecked but Acknowledged checked is shown.
    /// </summary>
    private bool CheckStateMessage(IAlarmItemViewModel alarm)
    {
        StateMessages stateMessage = StateMessages.Acknowledged;
        switch (alarm.Status)
        {
            case Storage.AlarmStatus.Active:
                stateMessage = StateMessages.Incoming;
                break;
            case Storage.AlarmStatus.Gone:
                stateMessage = StateMessages.Outgoing;
                break;
            default:
                break;
        }
        if (_statesMessagesIndex.TryGetValue(stateMessage, out UserFiltersStateMessageViewModel? stateMessageObj) &&
            stateMessageObj != null && stateMessageObj.IsChecked)
        {
            return true;
        }
        if (alarm.State == Storage.AlarmState.Acknowledged &&
            _statesMessagesIndex.TryGetValue(StateMessages.Acknowledged, out UserFiltersStateMessageViewModel? acknowledgedObj) &&
            acknowledgedObj != null && acknowledgedObj.IsChecked)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// When on, every test must pass. The interval is inclusive at both ends, in ticks. Contains is
    /// ordinal and case-sensitive, and an empty trimmed text matches any string.
    /// </summary>
    public bool Filter(IAlarmItemViewModel alarm)
    {
        if (IsOnFilter)
        {
            if (CheckLocation(alarm.Location) &&
                CheckClassMessage(alarm) &&
                CheckStateMessage(alarm) &&
                alarm.TripTicks >= BeginFilterInterval.Ticks &&
                alarm.TripTicks <= EndFilterInterval.Ticks &&
                alarm.ItemFullName.Contains(SourceFilterTextTrimmed) &&
                alarm.Message.Contains(MessageFilterTextTrimmed))
            {
                return true;
            }
            return false;
        }
        else
        {
            return true;
        }
    }

    private bool CanCheckAllLocations(object? parameter)
    {
        return true;
    }

    /// <summary>
    /// The check and uncheck commands change only IsChecked; they do not call the refresh callback.
    /// </summary>
    private void CheckAllLocations(object? parameter)
    {
        foreach (var location in Locations)
        {
            location.IsChecked = true;
        }
    }

    private bool CanUncheckAllLocations(object? parameter)
    {
        return true;
    }

    private void UncheckAllLocations(object? parameter)
    {
        foreach (var location in Locations)
        {
            location.IsChecked = false;
        }
    }

    private bool CanCheckAllClassMessages(object? parameter)
    {
        return true;
    }

    private void CheckAllClassMessages(object? parameter)
    {
        foreach (var classMessage in ClassesMessages)
        {
            classMessage.IsChecked = true;
        }
    }

    private bool CanUncheckAllClassMessages(object? parameter)
    {
        return true;
    }

    private void UncheckAllClassMessages(object? parameter)
    {
        foreach (var classMessage in ClassesMessages)
        {
            classMessage.IsChecked = false;
        }
    }

    private bool CanCheckAllStateMessages(object? parameter)
    {
        return true;
    }

    private void CheckAllStateMessages(object? parameter)
    {
        foreach (var stateMessage in StatesMessages)
        {
            stateMessage.IsChecked = true;
        }
    }

    private bool CanUncheckAllStateMessages(object? parameter)
    {
        return true;
    }

    private void UncheckAllStateMessages(object? parameter)
    {
        foreach (var stateMessage in StatesMessages)
        {
            stateMessage.IsChecked = false;
        }
    }

    private bool CanOnStringFilter(object? parameter)
    {
        return true;
    }

    /// <summary>
    /// The flag is set before the callback runs, so a refresh that calls Filter sees the new state.
    /// </summary>
    private void OnStringFilter(object? parameter)
    {
        IsOnFilter = true;
        _refreshMethod?.Invoke();
    }

    private bool CanOffStringFilter(object? parameter)
    {
        return true;
    }

    private void OffStringFilter(object? parameter)
    {
        IsOnFilter = false;
        _refreshMethod?.Invoke();
    }
}
