/*
 * Root of the tag picker's tree. It asks the connection for the top-level browse elements, wraps
 * each in a group view model that builds its own subgroups recursively, and expands each root.
 * Search queries fan out to every root group, and GetSelectedItem walks the roots to find the
 * picked tag. The Save and Cancel commands only forward to SaveAction and CancelAction, which the
 * hosting window supplies.
 */
using ZENBERA.Shared.Search.Interfaces;
using ZENBERA.Shared.Search.Wpf.ViewModel;
using DataAccess.OpcClient;
using Opc.Da;
using Shared.MvvmHelpers;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace DataAccess.OpcBinding.Wpf.ViewModel
{
    public sealed class OpcTagsContainerViewModel : ViewModelBase
    {
        private OpcClientConnection _client;


        public ObservableCollection<OpcTagsGroupViewModel> Groups { get; private set; }

        public SearchViewModel SearchEngine { get; private set; }

        public OpcTagsItemViewModel SelectedItem { get; set; }

        public ICommand SaveCommand { get; private set; }

        public ICommand CancelCommand { get; private set; }

        public Action SaveAction { get; set; }

        public Action CancelAction { get; set; }

        public OpcTagsContainerViewModel(OpcClientConnection client)
        {
            _client = client;

            Groups = new ObservableCollection<OpcTagsGroupViewModel>();

            SearchEngine = new SearchViewModel(Search);

            // Roots are requested with a null parent element. A null result leaves Groups empty
            // instead of failing.
            var items = _client.GetGroups(null);
            if (items != null)
            {
                foreach (var item in items)
                {
                    var group = new OpcTagsGroupViewModel(item, _client, null);
                    group.IsExpanded = true;
                    Groups.Add(group);
                }
            }

            SaveCommand = new ViewCommand(ExecuteSave, CanSave);
            CancelCommand = new ViewCommand(ExecuteCancel, CanCancel);
        }

        public OpcTagsItemViewModel GetSelectedItem()
        {
            // Returns the first non-null selection in the order of Groups, or null when no root
            // branch reports one.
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

        private void Search(string searchQuery, ISearchResultCollection collection)
        {
            foreach (var group in Groups)
            {
                group.Search(searchQuery, collection);
            }
        }

        private void ExecuteSave(object parameter)
        {
            // With no action set, Save does nothing. CanExecute always returns true for both
            // commands.
            SaveAction?.Invoke();
        }

        private bool CanSave(object parameter)
        {
            return true;
        }

        private void ExecuteCancel(object parameter)
        {
            CancelAction?.Invoke();
        }

        private bool CanCancel(object parameter)
        {
            return true;
        }
    }
}
