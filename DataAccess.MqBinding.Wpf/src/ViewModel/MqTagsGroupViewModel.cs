/*
 * A group node of the tag tree that requests its own children from the agent as soon as it is
 * built, so the tree loads level by level. With hasGroups true, it subscribes to GroupsReceived
 * and asks for the children of its full root-to-self path. The matching reply is kept until
 * DispatcherInvoke is set. Then each child group is created the same way and added through the
 * dispatcher, along with its variables as items. Selecting a group expands its ancestors.
 * Selecting an item marks its owner selected and records the item as SelectedItem.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ZENBERA.Agent;
using ZENBERA.Shared.Structure;
using ZENBERA.Shared.Search.Interfaces;
using ZENBERA.Shared.Requests;

namespace DataAccess.MqBinding.Wpf.ViewModel
{
    public sealed class MqTagsGroupViewModel : MqTagsBaseItemViewModel
    {
        private DAAgent _agent;
        /// <summary>
        /// Names from the root down to this group, fixed at construction. Incoming replies are
        /// matched against it.
        /// </summary>
        private string[] _path;
        private MqTagsItemViewModel _selectedItem;
        /// <summary>
        /// Own backing field replacing the base one, so the overriding setter can expand ancestors.
        /// </summary>
        private bool _isSelected;
        private Action<Action> _dispatcherInvoke;
        /// <summary>
        /// Reply kept until DispatcherInvoke is set. Interlocked.Exchange takes it exactly once.
        /// </summary>
        private GetGroupsRequest _reply;

        public ObservableCollection<MqTagsGroupViewModel> Groups { get; private set; }

        public ObservableCollection<MqTagsItemViewModel> Items { get; private set; }

        public MqTagsItemViewModel SelectedItem
        {
            get { return _selectedItem; }
            set { SetValue(ref _selectedItem, value); }
        }

        public override bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                SetValue(ref _isSelected, value);
                // Expands this group and every owner up to the root, so the selected group becomes
                // visible in the tree.
                if (_isSelected)
                    ExpandToTop();
            }
        }

        public bool HasGroups { get; private set; }

        /// <summary>
        /// A reply that arrives before this is set is kept and handled when it is set.
        /// </summary>
        public Action<Action> DispatcherInvoke
        {
            get { return _dispatcherInvoke; }
            set
            {
                _dispatcherInvoke = value;
                // A null reply records nothing. This only lets a reply that arrived earlier be
                // processed now.
                _agent_GroupsReceived(this, null);
            }
        }

        public MqTagsGroupViewModel(string name, DAAgent agent, MqTagsGroupViewModel owner, bool hasGroups)
            : base(name)
        {
            _agent = agent;
            HasGroups = hasGroups;
            Owner = owner;
            Groups = new ObservableCollection<MqTagsGroupViewModel>();
            Items = new ObservableCollection<MqTagsItemViewModel>();
            // Owner must already be assigned, because GetPath walks upward through Owner.
            _path = GetPath().ToArray();
            if (HasGroups)
            {
                _agent.GroupsReceived += _agent_GroupsReceived;
                // For example, a group Line1 under root Plant sends Request ["Plant","Line1"].
                _agent.GetGroupsAsync(new GetGroupsRequest { Request = _path, ResponseWithVariables = true });
            }
        }

        /// <summary>
        /// Builds a new list on each call by recursing to the root and appending names on the way
        /// back, so the root name comes first.
        /// </summary>
        public List<string> GetPath()
        {
            if (Owner == null)
                return new List<string> { Name };
            List<string> path = Owner.GetPath();
            path.Add(Name);
            return path;
        }

        public MqTagsItemViewModel GetSelectedItem()
        {
            // A selected group answers with its SelectedItem, even when that is null, and does not
            // look at its subgroups.
            if (IsSelected)
                return SelectedItem;
            foreach (MqTagsGroupViewModel group in Groups)
            {
                MqTagsItemViewModel item = group.GetSelectedItem();
                if (item != null)
                    return item;
            }
            return null;
        }

        /// <summary>
        /// Depth first: subgroups add their matches before this group and its items.
        /// String.Contains is an ordinal, case-sensitive substring test, so an empty query matches
        /// every name.
        /// </summary>
        public void Search(string searchQuery, ISearchResultCollection collection)
        {
            foreach (MqTagsGroupViewModel group in Groups)
                group.Search(searchQuery, collection);
            if (Name.Contains(searchQuery))
                collection.Add(this);
            foreach (MqTagsItemViewModel item in Items)
                if (item.Name.Contains(searchQuery))
                    collection.Add(item);
        }

        public void SelectItem(MqTagsItemViewModel selectItem)
        {
            // Selecting the group also expands its ancestors. The item is then remembered for
            // GetSelectedItem.
            IsSelected = true;
            SelectedItem = selectItem;
        }

        public void ExpandToTop()
        {
            Owner?.ExpandToTop();
            IsExpanded = true;
        }

        public void AddItem(DAItem item)
        {
            // The item gets this group as owner and inherits its dispatcher. The collection
            // changes through the dispatcher when one is present.
            MqTagsItemViewModel itemVM = new MqTagsItemViewModel(item, this);
            itemVM.DispatcherInvoke = DispatcherInvoke;
            if (DispatcherInvoke != null)
                DispatcherInvoke(() => Items.Add(itemVM));
            else
                Items.Add(itemVM);
        }

        private void _agent_GroupsReceived(object sender, GetGroupsRequest e)
        {
            // A reply belongs to this group only if its Request equals _path element by element
            // and it carries both Groups and HasGroups. All other replies are ignored.
            if (e != null && e.Groups != null && e.Request != null && e.HasGroups != null && e.Request.SequenceEqual(_path))
                _reply = e;
            // Whichever comes second, the reply or the dispatcher, takes the reply once.
            if (DispatcherInvoke != null && System.Threading.Interlocked.Exchange(ref _reply, null) is { } reply)
            {
                e = reply;
                // Unsubscribes before building children, which subscribe on their own.
                _agent.GroupsReceived -= _agent_GroupsReceived;
                // Groups and HasGroups are paired by index, and the loop stops at the shorter
                // array. Variables[i] holds the variables of Groups[i].
                for (int i = 0; i < e.Groups.Length && i < e.HasGroups.Length; i++)
                {
                    // With HasGroups[i] true, the child sends its own request from its
                    // constructor.
                    MqTagsGroupViewModel groupVM = new MqTagsGroupViewModel(e.Groups[i], _agent, this, e.HasGroups[i]);
                    // Setting this also delivers any reply the child received before it had a
                    // dispatcher.
                    groupVM.DispatcherInvoke = DispatcherInvoke;
                    DispatcherInvoke(() => Groups.Add(groupVM));
                    if (e.ResponseWithVariables && e.Variables != null)
                    {
                        for (int j = 0; j < e.Variables[i].Length; j++)
                            groupVM.AddItem(e.Variables[i][j]);
                    }
                }
            }
        }
    }
}
