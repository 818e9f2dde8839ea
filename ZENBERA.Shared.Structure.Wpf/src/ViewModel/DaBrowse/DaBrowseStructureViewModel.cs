/*
 * Root view model of the agent browse dialog. The constructor subscribes to GroupsReceived and
 * requests the root level with an empty path; the reply creates a single root
 * DaBrowseGroupViewModel, which then loads the rest of the tree itself. A 500 ms timer
 * re-announces HasGroupsReceivedHandlers so the view can re-evaluate the Save command, and it
 * stops once no handlers remain. Save and Cancel stop the timer before calling the caller's
 * action.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Timers;
using System.Windows.Input;
using ZENBERA.Agent;
using ZENBERA.Shared.Requests;
using ZENBERA.Shared.Search.Interfaces;
using ZENBERA.Shared.Search.Wpf.ViewModel;
using ZENBERA.Shared.Wpf.Commands;
using ZENBERA.Shared.Wpf.Mvvm;

namespace ZENBERA.Shared.Structure.Wpf.ViewModel.DaBrowse;

public sealed class DaBrowseStructureViewModel : NotifyPropertyChanged {
    #region Fields

    private readonly DAAgent _agent;
    /// <summary>
    /// Elapsed runs on a thread-pool thread, so this property change is raised off the UI thread.
    /// </summary>
    private readonly Timer _receivedTimer;
    private Action<Action> _dispatcherInvoke;
    private GetGroupsRequest _rootReply;

    #endregion

    #region Public properties

    public ObservableCollection<DaBrowseGroupViewModel> Groups {
        get;
        private set;
    }

    public bool HasGroupsReceivedHandlers => _agent.HasGroupsReceivedHandlers;

    public SearchViewModel SearchEngine {
        get;
        private set;
    }

    public DaBrowseItemViewModel SelectedItem {
        get;
        set;
    }

    #endregion

    #region Commands

    public ICommand SaveCommand {
        get;
        private set;
    }

    public ICommand CancelCommand {
        get;
        private set;
    }

    public Action SaveAction {
        get;
        set;
    }

    public Action CancelAction {
        get;
        set;
    }

    /// <summary>
    /// A root reply that arrives before this is set is kept and handled when it is set.
    /// </summary>
    public Action<Action> DispatcherInvoke {
        get => _dispatcherInvoke;
        set {
            _dispatcherInvoke = value;
            GroupsReceivedHandler(this, null);
        }
    }

    #endregion

    #region Constructors

    public DaBrowseStructureViewModel(DAAgent agent) {
        _agent = agent;
        _receivedTimer = new Timer(500);
        _receivedTimer.Elapsed += ReceivedTimerElapsed;
        // Create collection and bind it with views
        Groups = [];
        // Create search engine
        SearchEngine = new SearchViewModel(Search);
        // Register event handlers for async requests
        _agent.GroupsReceived += GroupsReceivedHandler;
        // Run requests for groups and items from root
        _agent.GetGroupsAsync(new GetGroupsRequest
        {
            Request = [],
            ResponseWithVariables = true
        });
        // Create commands
        SaveCommand = new DelegateCommand(ExecuteSave, CanSave);
        CancelCommand = new DelegateCommand(ExecuteCancel, CanCancel);
        _receivedTimer.Start();
    }

    #endregion

    #region Methods

    public List<DaBrowseItemViewModel> GetVariables() {
        var variables = new List<DaBrowseItemViewModel>();
        foreach (var group in Groups) variables.AddRange(group.GetVariables());

        return variables;
    }

    public DAGroup GetStructure() {
        // Only the first root group is converted. The result is null until the root reply has been
        // handled.
        return Groups.FirstOrDefault()?.GetGroup();
    }

    public void Cancel() {
        _receivedTimer.Stop();
        _agent.GroupsReceived -= GroupsReceivedHandler;
        foreach (var group in Groups) group.Cancel();
    }

    private void Search(string searchQuery, ISearchResultCollection collection) {
        foreach (var group in Groups) group.Search(searchQuery, collection);
    }

    private void ExecuteSave(object parameter) {
        _receivedTimer.Stop();
        SaveAction?.Invoke();
    }

    private bool CanSave(object parameter) {
        // Save stays disabled while the agent reports GroupsReceived handlers. Handlers from this
        // tree remove themselves as their replies are handled.
        return !HasGroupsReceivedHandlers;
    }

    private void ExecuteCancel(object parameter) {
        _receivedTimer.Stop();
        CancelAction?.Invoke();
    }

    private bool CanCancel(object parameter) {
        return true;
    }

    private void GroupsReceivedHandler(object sender, GetGroupsRequest e) {
        if (null != e && null != e.Groups && null != e.Request && e.Request.Length == 0)
            _rootReply = e;
        // Whichever comes second, the root reply or the dispatcher, takes the reply once.
        if (null != DispatcherInvoke &&
            System.Threading.Interlocked.Exchange(ref _rootReply, null) is { } reply) {
            e = reply;
            _agent.GroupsReceived -= GroupsReceivedHandler;
            // Create groups with access path creation
            var groupViewModel = new DaBrowseGroupViewModel(e.Groups[0], _agent, null, true)
            {
                IsExpanded = true,
                DispatcherInvoke = DispatcherInvoke
            };
            // Add to gui task system
            if (null != DispatcherInvoke)
                DispatcherInvoke(() => { Groups.Add(groupViewModel); });
            else
                Groups.Add(groupViewModel);
            // Create items if exists
            if (e.ResponseWithVariables && null != e.Variables)
                for (var v = 0; v < e.Variables[0].Length; v++)
                    groupViewModel.AddItem(e.Variables[0][v]);
        }
    }

    private void ReceivedTimerElapsed(object sender, ElapsedEventArgs e) {
        OnPropertyChanged(nameof(HasGroupsReceivedHandlers));
        // The notification is raised first, so the last change is still announced when the timer
        // stops.
        if (!HasGroupsReceivedHandlers) _receivedTimer.Stop();
    }

    #endregion
}
