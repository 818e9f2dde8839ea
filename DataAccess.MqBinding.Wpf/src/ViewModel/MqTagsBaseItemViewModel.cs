/*
 * Shared base for the group and item nodes of the tag tree. It holds a name, expansion and
 * selection flags with change notification, and an optional owning group that links a node to its
 * parent.
 */
using Shared.MvvmHelpers;
using ZENBERA.Shared.Search.Interfaces;

namespace DataAccess.MqBinding.Wpf.ViewModel
{
    public abstract class MqTagsBaseItemViewModel : ViewModelBase, ISelectable
    {
        private string _name = string.Empty;
        private bool _isExpanded;
        private bool _isSelected;
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                OnPropertyChanged("Name");
            }
        }
        public bool IsExpanded
        {
            get { return _isExpanded; }
            set { SetValue(ref _isExpanded, value); }
        }

        /// <summary>
        /// Virtual so group and item nodes can replace it with their own backing field and side
        /// effects.
        /// </summary>
        public virtual bool IsSelected
        {
            get { return _isSelected; }
            set { SetValue(ref _isSelected, value); }
        }

        /// <summary>
        /// Null for the root group. GetPath and ExpandToTop walk upward through this link.
        /// </summary>
        public MqTagsGroupViewModel Owner { get; set; }

        public MqTagsBaseItemViewModel(string name)
        {
            Name = name;
        }

        public MqTagsBaseItemViewModel(string name, MqTagsGroupViewModel owner)
        {
            Name = name;
            Owner = owner;
        }
    }
}
