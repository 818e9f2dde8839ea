/*
 * Represents one browsed folder node in the tag tree. The constructor recursively builds the whole
 * subtree of child groups right away by calling GetBranch for each node. Variables, by contrast,
 * are loaded lazily through GetVariables, the first time the group is selected or searched.
 * Selecting an item calls SelectItem on its group, which marks the group selected, expands its
 * ancestors and loads its variables. GetSelectedItem then finds that item by walking the tree
 * depth-first.
 */
using ZENBERA.Shared.Search.Interfaces;
using DataAccess.OpcUA.OpcUAClient;
using Opc.Ua;
using Opc.Ua.Client.Controls;
using Shared.MvvmHelpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace DataAccess.OpcUA.OpcUABinding.Wpf.ViewModel
{
    public sealed class OpcUATagsGroupViewModel : OpcUATagsBaseItemViewModel
    {
        private ReferenceDescription _groupReference;
        private OpcUAClientConnection _client;
        /// <summary>
        /// This flag is set only after GetVariables returns without throwing. A failed load
        /// therefore retries on the next selection or search.
        /// </summary>
        private bool _isGettedVariables = false;

        public ObservableCollection<OpcUATagsGroupViewModel> Groups { get; private set; }
        public ObservableCollection<OpcUATagsItemViewModel> Items { get; private set; }

        /// <summary>
        /// This is a separate backing field that shadows the base class's selected state.
        /// </summary>
        private bool _isSelected;
        private OpcUATagsItemViewModel _selectedItem;

        public OpcUATagsItemViewModel SelectedItem
        {
            get => _selectedItem;
            set => SetValue(ref _selectedItem, value, nameof(SelectedItem));
        }

        public override bool IsSelected
        {
            get => _isSelected;
            set
            {
                SetValue(ref _isSelected, value, nameof(IsSelected));
                if (_isSelected)
                {
                    // Selection expands every ancestor and then fetches this group's variables.
                    // The fetch does nothing after the first successful load.
                    ExpandToTop();
                    GetVariablesFromOpcServer();
                }
            }
        }

        public OpcUATagsGroupViewModel(ReferenceDescription groupReference, OpcUAClientConnection client, OpcUATagsGroupViewModel owner)
            : base(groupReference.DisplayName.Text)
        {
            _groupReference = groupReference;
            _client = client;
            Owner = owner;

            Groups = new ObservableCollection<OpcUATagsGroupViewModel>();
            Items = new ObservableCollection<OpcUATagsItemViewModel>();

            try
            {
                // Each child constructor browses its own children in the same way, so the whole
                // subtree below this node is fetched during construction.
                var branch = _client.GetBranch((NodeId)groupReference.NodeId);
                if (branch != null)
                {
                    foreach (var item in branch)
                    {
                        var group = new OpcUATagsGroupViewModel(item, _client, this);
                        Groups.Add(group);
                    }
                }
            }
            catch (Exception e)
            {
                ClientUtils.HandleException(_client.OpcConnection.ServerUrl, e);
            }
        }

        public List<string> GetPath()
        {
            // Builds the list of names from the root down to this group; for example, group B
            // under top-level A yields ["A", "B"].
            if (Owner == null)
            {
                return new List<string> { Name };
            }
            else
            {
                var list = Owner.GetPath();
                list.Add(Name);
                return list;
            }
        }

        public OpcUATagsItemViewModel GetSelectedItem()
        {
            // A selected group answers with its SelectedItem even when that is null, and its child
            // groups are then not checked.
            if (IsSelected)
            {
                return SelectedItem;
            }

            foreach (var group in Groups)
            {
                var item = group.GetSelectedItem();
                if (item != null)
                    return item;
            }

            return null;
        }

        public void Search(string searchQuery, ISearchResultCollection collection)
        {
            foreach (var i in Groups)
            {
                i.Search(searchQuery, collection);
            }

            // Searching forces a variable load in every group it visits, so the first search can
            // query the server for the whole tree.
            GetVariablesFromOpcServer();

            // The match is a case-sensitive substring test. An empty query matches every group and
            // item.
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
                try
                {
                    var branch = _client.GetVariables((NodeId)_groupReference.NodeId);
                    if (branch != null)
                    {
                        foreach (var item in branch)
                        {
                            var group = new OpcUATagsItemViewModel(item, _client, this);
                            Items.Add(group);
                        }
                        // The first loaded variable becomes the default selection, or null when
                        // the folder has no variables.
                        SelectedItem = Items.FirstOrDefault();
                    }

                    _isGettedVariables = true;
                }
                catch (Exception e)
                {
                    ClientUtils.HandleException(_client.OpcConnection.ServerUrl, e);
                }
            }
        }

        public void SelectItem(OpcUATagsItemViewModel selectItem)
        {
            // Setting IsSelected first triggers expansion and the lazy load; only then is the
            // requested item stored as SelectedItem.
            IsSelected = true;
            SelectedItem = selectItem;
        }

        public void ExpandToTop()
        {
            Owner?.ExpandToTop();
            IsExpanded = true;
        }
    }
}
