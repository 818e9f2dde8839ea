/*
 * Provides a sample group holding no subgroups and a single item named "Item1". It mirrors the
 * Groups, Items and SelectedItem shape of the live group view model.
 */
using System.Collections.ObjectModel;

namespace DataAccess.OpcUA.OpcUABinding.Wpf.ViewModel.Design
{
    public sealed class OpcUATagsGroupViewModelDesign : OpcUATagsBaseItemViewModelDesign
    {
        public ObservableCollection<OpcUATagsGroupViewModelDesign> Groups { get; private set; }
        public ObservableCollection<OpcUATagsItemViewModelDesign> Items { get; private set; }
        /// <summary>
        /// This property is never assigned here, so it stays null.
        /// </summary>
        public OpcUATagsItemViewModelDesign SelectedItem { get; set; }

        public OpcUATagsGroupViewModelDesign(string name)
            : base(name)
        {
            Groups = new ObservableCollection<OpcUATagsGroupViewModelDesign>();
            Items = new ObservableCollection<OpcUATagsItemViewModelDesign>();

            var item1 = new OpcUATagsItemViewModelDesign("Item1");
            Items.Add(item1);
        }
    }
}
