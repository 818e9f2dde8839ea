/*
 * Builds a fixed sample of the tag picker without a server connection: four groups named Group1 to
 * Group4, each holding one item, with Group4 marked selected. Its properties mirror the live
 * container's Groups, SearchEngine, SelectedItem and commands. The search callback and both
 * commands do nothing, and both commands are always enabled.
 */
using ZENBERA.Shared.Search.Interfaces;
using ZENBERA.Shared.Search.Wpf.ViewModel;
using Shared.MvvmHelpers;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace DataAccess.OpcBinding.Wpf.ViewModel.Design
{
    public sealed class OpcTagsContainerViewModelDesign
    {
        public ObservableCollection<OpcTagsGroupViewModelDesign> Groups { get; private set; }

        public SearchViewModel SearchEngine { get; private set; }

        public OpcTagsItemViewModelDesign SelectedItem { get; set; }

        public ICommand SaveCommand { get; private set; }

        public ICommand CancelCommand { get; private set; }

        public OpcTagsContainerViewModelDesign()
        {
            Groups = new ObservableCollection<OpcTagsGroupViewModelDesign>();

            // The search callback adds nothing to the result collection, so no query finds
            // anything here.
            SearchEngine = new SearchViewModel(Search);

            var group = new OpcTagsGroupViewModelDesign("Group1");
            Groups.Add(group);

            var group2 = new OpcTagsGroupViewModelDesign("Group2");
            Groups.Add(group2);

            var group3 = new OpcTagsGroupViewModelDesign("Group3");
            Groups.Add(group3);

            var group4 = new OpcTagsGroupViewModelDesign("Group4");
            // Only Group4 starts selected. The flag is a plain property, so setting it triggers no
            // expansion or loading.
            group4.IsSelected = true;
            Groups.Add(group4);

            SaveCommand = new ViewCommand(ExecuteSave, CanSave);
            CancelCommand = new ViewCommand(ExecuteCancel, CanCancel);
        }

        private void Search(string searchQuery, ISearchResultCollection collection)
        {

        }

        private void ExecuteSave(object parameter)
        {

        }

        private bool CanSave(object parameter)
        {
            return true;
        }

        private void ExecuteCancel(object parameter)
        {

        }

        private bool CanCancel(object parameter)
        {
            return true;
        }
    }
}
