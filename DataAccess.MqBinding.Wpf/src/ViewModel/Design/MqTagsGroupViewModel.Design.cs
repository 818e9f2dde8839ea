/*
 * Design-time group node with an empty subgroup collection and one sample item named Item1.
 * HasGroups and SelectedItem are never set here, so they keep false and null.
 */
using System.Collections.ObjectModel;

namespace DataAccess.MqBinding.Wpf.ViewModel.Design
{
    public sealed class MqTagsGroupViewModelDesign : MqTagsBaseItemViewModelDesign
    {
        public ObservableCollection<MqTagsGroupViewModelDesign> Groups { get; private set; }

        public ObservableCollection<MqTagsItemViewModelDesign> Items { get; private set; }

        public MqTagsItemViewModelDesign SelectedItem { get; set; }

        public bool HasGroups { get; private set; }

        public MqTagsGroupViewModelDesign(string name) : base(name)
        {
            Groups = new ObservableCollection<MqTagsGroupViewModelDesign>();
            Items = new ObservableCollection<MqTagsItemViewModelDesign>();

            Items.Add(new MqTagsItemViewModelDesign("Item1"));
        }
    }
}
