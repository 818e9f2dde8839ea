/*
 * One browse branch of the OPC server. The constructor builds the whole subgroup hierarchy at
 * once, but the group's tag items are fetched only the first time it is selected or searched.
 * Selecting a group expands every ancestor through Owner, and selecting a child item calls back
 * through SelectItem. GetSelectedItem and Search recurse through Groups, and GetPath walks Owner
 * up to the root.
 */
using System.Linq;
using ZENBERA.Shared.Search.Interfaces;
using DataAccess.OpcClient;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Opc.Da;

namespace DataAccess.OpcBinding.Wpf.ViewModel
{
    public sealed class OpcTagsGroupViewModel : OpcTagsBaseItemViewModel
    {
        private OpcClientConnection _client;

        private bool _isSelected;

        /// <summary>
        /// Set once variables have been requested for an element that has children, so later
        /// selections and searches don't query the server again.
        /// </summary>
        private bool _isGettedVariables;

        private Opc.Da.BrowseElement _opcElement;

        private OpcTagsItemViewModel _selectedItem;

        public ObservableCollection<OpcTagsGroupViewModel> Groups
        {
            get; 
            private set;
        }

        public ObservableCollection<OpcTagsItemViewModel> Items
        {
            get; 
            private set;
        }

        public OpcTagsItemViewModel SelectedItem
        {
            get => _selectedItem;
            set => SetValue(ref _selectedItem, value);
        }

        public override bool IsSelected
        {
            get => _isSelected;
            set
            {
                SetValue(ref _isSelected, value);
                // Any assignment of true, even a repeated one, expands the ancestors and attempts
                // the one-time item load. Setting false leaves the items and the expansion as they
                // are.
                if (_isSelected)
                {
                    ExpandToTop();
                    GetVariablesFromOpcServer();
                }
            }
        }

        public OpcTagsGroupViewModel(Opc.Da.BrowseElement opcElement, OpcClientConnection client, OpcTagsGroupViewModel owner)
            : base(opcElement.Name)
        {
            _opcElement = opcElement;
            _client = client;
            Owner = owner;

            Groups = new ObservableCollection<OpcTagsGroupViewModel>();
            Items = new ObservableCollection<OpcTagsItemViewModel>();

            // Subgroups are fetched only for elements that report children. Each child recurses in
            // its own constructor, so the full branch tree is read from the server here.
            if (opcElement.HasChildren)
            {
                var groups = _client.GetGroups(_opcElement);
                if (groups != null)
                {
                    foreach (var group in groups)
                    {
                        var child = new OpcTagsGroupViewModel(group, _client, this);
                        Groups.Add(child);
                    }
                }
            }
        }

        public List<string> GetPath()
        {
            if (Owner == null)
            {
                return new List<string> { Name };
            }
            else
            {
                // Builds the list root first: a group "Tank" under "Area1" yields ["Area1",
                // "Tank"]. Each call returns a new list.
                var parentList = Owner.GetPath();
                parentList.Add(Name);
                return parentList;
            }
        }

        public OpcTagsItemViewModel GetSelectedItem()
        {
            // A selected group returns its own SelectedItem, even when that is null, without
            // checking its subgroups.
            if (IsSelected)
            {
                return SelectedItem;
            }

            foreach (var group in Groups)
            {
                var item = group.GetSelectedItem();
                if (item != null)
                {
                    return item;
                }
            }
            return null;
        }

        public void Search(string searchQuery, ISearchResultCollection collection)
        {
            foreach (var group in Groups)
            {
                group.Search(searchQuery, collection);
            }

            // Because items load here, a search fetches items for every group it visits. Children
            // are searched first, so deeper matches come before the parent and its items. Contains
            // is case-sensitive, and an empty query matches every node.
            GetVariablesFromOpcServer();

            if (Name.Contains(searchQuery))
            {
                collection.Add(this);
            }

            foreach (var item in Items)
            {
                if (item.Name.Contains(searchQuery))
                {
                    collection.Add(item);
                }
            }
        }

        private void GetVariablesFromOpcServer()
        {
            if (_isGettedVariables == false)
            {
                if (_opcElement.HasChildren)
                {
                    var variables = _client.GetVariables(_opcElement);
                    if (variables != null)
                    {
                        foreach (var variable in variables)
                        {
                            var item = new OpcTagsItemViewModel(variable, _client, this);
                            Items.Add(item);
                        }
                        SelectedItem = Items.FirstOrDefault();
                    }
                    _isGettedVariables = true;
                }
            }
        }

        public void SelectItem(OpcTagsItemViewModel selectItem)
        {
            // Setting IsSelected loads the items and defaults SelectedItem to the first one. The
            // assignment after it must therefore come second, or the caller's item would be
            // replaced.
            IsSelected = true;
            SelectedItem = selectItem;
        }

        public void ExpandToTop()
        {
            // Recurses to the root first, then expands each node on the way back down.
            Owner?.ExpandToTop();
            IsExpanded = true;
        }
    }
}
