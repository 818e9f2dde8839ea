/*
 * Builds the top level of the tag tree from the server's root folder and coordinates the dialog.
 * Each child of the root becomes a group view model, and each group loads its own subtree.
 * Searches fan out to every top-level group. GetSelectedItem asks the groups in order and returns
 * the first non-null answer. The Save and Cancel commands forward to actions that the hosting
 * window assigns after construction.
 */
using ZENBERA.Shared.Search.Interfaces;
using ZENBERA.Shared.Search.Wpf.ViewModel;
using DataAccess.OpcUA.OpcUAClient;
using Opc.Ua;
using Opc.Ua.Client.Controls;
using Shared.MvvmHelpers;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace DataAccess.OpcUA.OpcUABinding.Wpf.ViewModel
{
    public sealed class OpcUATagsContainerViewModel : ViewModelBase
    {
        private OpcUAClientConnection _client;

        public ObservableCollection<OpcUATagsGroupViewModel> Groups { get; private set; }
        public SearchViewModel SearchEngine { get; private set; }
        public OpcUATagsItemViewModel SelectedItem { get; set; }
        public ICommand SaveCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }

        public Action SaveAction { get; set; }
        public Action CancelAction { get; set; }

        public OpcUATagsContainerViewModel(OpcUAClientConnection client)
        {
            _client = client;
            Groups = new ObservableCollection<OpcUATagsGroupViewModel>();
            SearchEngine = new SearchViewModel(Search);

            try
            {
                // Any exception is passed to HandleException together with the server URL. Groups
                // then keeps whichever groups were added before the failure.
                var branch = _client.GetBranch(ObjectIds.RootFolder);
                if (branch != null)
                {
                    foreach (var item in branch)
                    {
                        var group = new OpcUATagsGroupViewModel(item, _client, null);
                        // Top-level groups start expanded so the first level of the tree is
                        // visible as soon as the dialog opens.
                        group.IsExpanded = true;
                        Groups.Add(group);
                    }
                }
            }
            catch (Exception e)
            {
                ClientUtils.HandleException(_client.OpcConnection.ServerUrl, e);
            }

            // The commands are created after the try block, so they exist even when browsing the
            // root fails.
            SaveCommand = new ViewCommand(ExecuteSave);
            CancelCommand = new ViewCommand(ExecuteCancel);
        }

        public OpcUATagsItemViewModel GetSelectedItem()
        {
            foreach (var group in Groups)
            {
                var item = group.GetSelectedItem();

                if (item != null)
                    return item;
            }
            return null;
        }

        private void Search(string searchQuery, ISearchResultCollection collection)
        {
            foreach (var i in Groups)
            {
                i.Search(searchQuery, collection);
            }
        }

        private void ExecuteSave()
        {
            // The null-conditional call makes both commands do nothing until the window assigns
            // these actions.
            SaveAction?.Invoke();
        }

        private void ExecuteCancel()
        {
            CancelAction?.Invoke();
        }
    }
}
