using System.Collections.ObjectModel;
using System.Windows.Input;
using ZENBERA.Shared.Search.Interfaces;
using ZENBERA.Shared.Search.Wpf.ViewModel;
using Shared.MvvmHelpers;

namespace DataAccess.MqBinding.Wpf.ViewModel.Design
{
    public sealed class MqTagsContainerViewModelDesign
    {
        public ObservableCollection<MqTagsGroupViewModelDesign> Groups { get; private set; }

        /// <summary>
        /// Get-only with no initializer, so it stays false and nothing here disables Save.
        /// </summary>
        public bool HasGroupsReceivedHandlers {  get;  }

        public SearchViewModel SearchEngine { get; private set; }

        /// <summary>
        /// Never assigned here, so it stays null in the designer.
        /// </summary>
        public MqTagsItemViewModelDesign SelectedItem { get; set; }

        public ICommand SaveCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }

        public MqTagsContainerViewModelDesign()
        {
            Groups = new ObservableCollection<MqTagsGroupViewModelDesign>();
            SearchEngine = new SearchViewModel(Search);
            Groups.Add(new MqTagsGroupViewModelDesign("Group1"));
            Groups.Add(new MqTagsGroupViewModelDesign("Group2"));
            Groups.Add(new MqTagsGroupViewModelDesign("Group3"));
            Groups.Add(new MqTagsGroupViewModelDesign("Group4") { IsSelected = true });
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
