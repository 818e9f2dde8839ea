/*
 * Shared base for the sample tree nodes: it holds a name, expansion and selection flags and an
 * owner group, all as plain auto-properties that raise no change notifications.
 */
using ZENBERA.Shared.Search.Interfaces;
using Shared.MvvmHelpers;

namespace DataAccess.OpcBinding.Wpf.ViewModel.Design
{
    public abstract class OpcTagsBaseItemViewModelDesign : ViewModelBase
    {
        public string Name
        {
            get; set;
        }

        public bool IsExpanded { get;  set; }

        public bool IsSelected { get;  set; }

        public OpcTagsGroupViewModelDesign Owner { get; set; }

        public OpcTagsBaseItemViewModelDesign(string name)
        {
            Name = name;
        }
    }
}
