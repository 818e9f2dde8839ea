/*
 * Provides fixed sample data with the same property shape as the container view model: four named
 * groups, of which the fourth is marked selected, a search engine whose callback does nothing, and
 * two commands that both use ViewCommand.ClampCan. No connection or server is involved.
 */
using ZENBERA.Shared.Search.Interfaces;
using ZENBERA.Shared.Search.Wpf.ViewModel;
using Shared.MvvmHelpers;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace DataAccess.OpcUA.OpcUABinding.Wpf.ViewModel.Design
{
    public sealed class OpcUATagsContainerViewModelDesign
    {
        public ObservableCollection<OpcUATagsGroupViewModelDesign> Groups { get; private set; }
        public SearchViewModel SearchEngine { get; private set; }
        public OpcUATagsItemViewModelDesign SelectedItem { get; set; }
        public ICommand SaveCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }

        public OpcUATagsContainerViewModelDesign()
        {
            Groups = new ObservableCollection<OpcUATagsGroupViewModelDesign>();
            // The search callback is empty, so queries here never add results.
            SearchEngine = new SearchViewModel(Search);

            var group1 = new OpcUATagsGroupViewModelDesign("Group1");
            Groups.Add(group1);
            var group2 = new OpcUATagsGroupViewModelDesign("Group2");
            Groups.Add(group2);
            var group3 = new OpcUATagsGroupViewModelDesign("Group3");
            Groups.Add(group3);
            var group4 = new OpcUATagsGroupViewModelDesign("Group4");
            // The fourth group is the one marked selected, so a bound tree shows a selected node.
            group4.IsSelected = true;
            Groups.Add(group4);

            SaveCommand = ViewCommand.ClampCan;
            CancelCommand = ViewCommand.ClampCan;
        }

        private void Search(string searchQuery, ISearchResultCollection collection)
        {
        }
    }
}
