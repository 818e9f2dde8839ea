/*
 * A sample group node that starts with no child groups and exactly one item named "Item1", whose
 * Path equals that name. SelectedItem is a plain property and starts null.
 */
using Shared.MvvmHelpers;
using System.Collections.ObjectModel;

namespace DataAccess.OpcBinding.Wpf.ViewModel.Design
{
    public sealed class OpcTagsGroupViewModelDesign : OpcTagsBaseItemViewModelDesign
    {
        public ObservableCollection<OpcTagsGroupViewModelDesign> Groups
        {
            get;
            private set;
        }

        public ObservableCollection<OpcTagsItemViewModelDesign> Items
        {
            get;
            private set;
        }

        public OpcTagsItemViewModelDesign SelectedItem { get; set; }

        public OpcTagsGroupViewModelDesign(string name) : base(name)
        {
            // Groups stays empty, so the sample tree is only one level deep.
            Groups = new ObservableCollection<OpcTagsGroupViewModelDesign>();
            Items = new ObservableCollection<OpcTagsItemViewModelDesign>();
            var item = new OpcTagsItemViewModelDesign("Item1");
            Items.Add(item);
        }
    }
}
