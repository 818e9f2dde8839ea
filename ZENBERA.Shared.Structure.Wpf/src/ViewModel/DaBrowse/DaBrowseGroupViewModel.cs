/*
 * Represents one group in the agent's browse tree. A group built with hasGroups true subscribes to
 * the agent's GroupsReceived event and requests the groups and variables under its path. The reply
 * creates one child per returned name, and each child repeats the request for its own path, so the
 * tree fills in level by level. The class also searches items by name, expands ancestors when an
 * item is selected, and turns the subtree into checked variables or a DAGroup.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ZENBERA.Agent;
using ZENBERA.Shared.Requests;
using ZENBERA.Shared.Search.Interfaces;
using ZENBERA.Shared.Wpf.Mvvm;

namespace ZENBERA.Shared.Structure.Wpf.ViewModel.DaBrowse;

public sealed class DaBrowseGroupViewModel : DaBrowseBaseItemViewModel {
    #region Fields

    private readonly DAAgent _agent;
    /// <summary>
    /// Names from the root to this group, fixed at construction and used both as the request and to
    /// recognise the matching reply.
    /// </summary>
    private readonly string[] _path;
    private DaBrowseItemViewModel _selectedItem;
    private Action<Action> _dispatcherInvoke;
    private GetGroupsRequest _reply;

    #endregion

    #region Public properties

    public ObservableCollection<DaBrowseGroupViewModel> Groups {
        get;
        private set;
    }

    public ObservableCollection<DaBrowseItemViewModel> Items {
        get;
        private set;
    }

    public bool HasGroups {
        get;
        private set;
    }

    public DaBrowseItemViewModel SelectedItem
        {
        get {
            return _selectedItem;
        }
        set {
            SetValue(ref _selectedItem, value);
        }
    }

    /// <summary>
    /// Set by the parent after construction and passed on to every child and item, so collection
    /// changes are marshalled onto the UI thread.
    /// </summary>
    public Action<Action> DispatcherInvoke {
        get => _dispatcherInvoke;
        set {
            _dispatcherInvoke = value;
            _agent_GroupsReceived(this, null);
        }
    }

    #endregion

    #region Constructors

    public DaBrowseGroupViewModel(string name, DAAgent agent, DaBrowseGroupViewModel owner, bool hasGroups) :
        base(name) {
        _agent = agent;
        Owner = owner;
        HasGroups = hasGroups;
        Groups = [];
        Items = [];
        // Get path
        _path = GetPath().ToArray();
        // If group has other groups, then get them
        if (HasGroups) {
            _agent.GroupsReceived += _agent_GroupsReceived;
            _agent.GetGroupsAsync(new GetGroupsRequest
            {
                Request = _path,
                ResponseWithVariables = true
            });
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Searches depth first, so child groups are searched before this group's own items, and only
    /// items, never groups, are added. string.Contains is case-sensitive, so "temp" does not find
    /// "Temp1", and an empty query matches every item.
    /// </summary>
    public void Search(string searchQuery, ISearchResultCollection collection) {
        foreach (var group in Groups) group.Search(searchQuery, collection);
        foreach (var item in Items)
            if (item.Name.Contains(searchQuery))
                collection.Add(item);
    }

    public void SelectItem(DaBrowseItemViewModel selectItem) {
        ExpandToTop();
        IsSelected = true;
        SelectedItem = selectItem;
    }

    public void ExpandToTop() {
        Owner?.ExpandToTop();
        IsExpanded = true;
    }

    /// <summary>
    /// For example, root "Root" with child "A" and grandchild "B" gives ["Root", "A", "B"] for the
    /// grandchild.
    /// </summary>
    public List<string> GetPath() {
        if (null == Owner) return [Name];
        var path = Owner.GetPath();
        path.Add(Name);
        return path;
    }

    /// <summary>
    /// Collects only the checked items of each group, but searches every child group regardless of
    /// its own state.
    /// </summary>
    public List<DaBrowseItemViewModel> GetVariables() {
        var variables = new List<DaBrowseItemViewModel>();
        foreach (var item in Items)
            // Parent take only checked children variables
            if (item.IsChecked)
                variables.Add(item);

        foreach (var group in Groups)
            // Child can't take variables from parent
            variables.AddRange(group.GetVariables());

        return variables;
    }

    /// <summary>
    /// Unlike GetVariables, this copies all items, checked or not, into a new DAGroup tree.
    /// </summary>
    public DAGroup GetGroup() {
        var group = new DAGroup { Name = Name };
        foreach (var item in Items)
            // Parent take only children variables
            group.Items.Add(item.Variable);

        foreach (var g in Groups)
            // Child can't take variables from parent
            group.Groups.Add(g.GetGroup());

        return group;
    }

    public void Cancel() {
        _agent.GroupsReceived -= _agent_GroupsReceived;
        foreach (var group in Groups) group.Cancel();
    }

    public void AddItem(DAItem item) {
        var itemViewModel = new DaBrowseItemViewModel(item, this)
        {
            DispatcherInvoke = DispatcherInvoke
        };
        if (null != DispatcherInvoke)
            DispatcherInvoke(() => { Items.Add(itemViewModel); });
        else
            Items.Add(itemViewModel);
    }

    private void _agent_GroupsReceived(object sender, GetGroupsRequest e) {
        // All groups share the agent's one event, so each handler accepts only a reply whose
        // Request equals its own path. A reply that arrives while DispatcherInvoke is still null
        // is kept: whichever comes second, the reply or the dispatcher, takes it once.
        if (null != e && null != e.Groups && null != e.Request && null != e.HasGroups &&
            e.Request.SequenceEqual(_path))
            _reply = e;
        if (null != DispatcherInvoke &&
            System.Threading.Interlocked.Exchange(ref _reply, null) is { } reply) {
            e = reply;
            _agent.GroupsReceived -= _agent_GroupsReceived;
            // Create groups
            for (var i = 0; i < e.Groups.Length && i < e.HasGroups.Length; i++) {
                var groupViewModel = new DaBrowseGroupViewModel(e.Groups[i], _agent, this, e.HasGroups[i])
                {
                    // Init DispatcherInvoke to add children to gui thread
                    DispatcherInvoke = DispatcherInvoke
                };
                // Add to gui
                DispatcherInvoke(() => { Groups.Add(groupViewModel); });
                // Create items if exists
                if (e.ResponseWithVariables && null != e.Variables)
                    for (var v = 0; v < e.Variables[i].Length; v++)
                        groupViewModel.AddItem(e.Variables[i][v]);
            }
        }
    }

    #endregion
}
