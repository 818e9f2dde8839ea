/*
 * Provides the shared state of every tree node: a display name, an expanded flag, a selected flag
 * and the owning group. Both flags raise change notifications so the tree can bind to them. Group
 * and item view models override IsSelected to add their own side effects.
 */
using ZENBERA.Shared.Search.Interfaces;
using Shared.MvvmHelpers;

namespace DataAccess.OpcUA.OpcUABinding.Wpf.ViewModel
{
    public abstract class OpcUATagsBaseItemViewModel : ViewModelBase, ISelectable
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
                // This setter raises the notification on every assignment, even when the value
                // does not change.
                OnPropertyChanged(nameof(Name));
            }
        }
        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                SetValue(ref _isExpanded, value, nameof(IsExpanded));
            }
        }
        public virtual bool IsSelected
        {
            get => _isSelected;
            set
            {
                SetValue(ref _isSelected, value, nameof(IsSelected));
            }
        }
        /// <summary>
        /// Holds null for groups at the top level; items always receive their group through the
        /// second constructor.
        /// </summary>
        public OpcUATagsGroupViewModel Owner { get; set; }

        public OpcUATagsBaseItemViewModel(string name)
        {
            Name = name;
        }

        public OpcUATagsBaseItemViewModel(string name, OpcUATagsGroupViewModel owner)
        {
            Name = name;
            Owner = owner;
        }
    }
}
