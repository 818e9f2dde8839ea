/*
 * Common base for the live tree's group and tag nodes. It holds the display name, expansion and
 * selection state, and the owning group that links each node to its parent.
 */
using ZENBERA.Shared.Search.Interfaces;
using Shared.MvvmHelpers;

namespace DataAccess.OpcBinding.Wpf.ViewModel
{
    public abstract class OpcTagsBaseItemViewModel : ViewModelBase, ISelectable
    {
        private string _name = string.Empty;
        private bool _isExpanded;
        private bool _isSelected;

        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                // Raises the change notification on every assignment, even when the value is the
                // same.
                OnPropertyChanged("Name");
            }
        }

        public bool IsExpanded
        {
            get => _isExpanded;
            set => SetValue(ref _isExpanded, value);
        }

        /// <summary>
        /// Virtual so that group and item nodes can add selection side effects. Each override keeps
        /// its own backing field, so those classes never read _isSelected here.
        /// </summary>
        public virtual bool IsSelected
        {
            get => _isSelected;
            set => SetValue(ref _isSelected, value);
        }

        public OpcTagsGroupViewModel Owner { get; set; }

        public OpcTagsBaseItemViewModel(string name)
        {
            Name = name;
        }

        public OpcTagsBaseItemViewModel(string name, OpcTagsGroupViewModel owner)
        {
            Name = name;
            Owner = owner;
        }
    }
}
