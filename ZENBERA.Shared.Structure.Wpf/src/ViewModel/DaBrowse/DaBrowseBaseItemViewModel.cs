/*
 * Common state for nodes of the data agent browse tree: a name, view-only expand and select flags,
 * and an Owner link that group and item nodes use to walk up the tree.
 */
using ZENBERA.Shared.Search.Interfaces;
using ZENBERA.Shared.Wpf.Mvvm;

namespace ZENBERA.Shared.Structure.Wpf.ViewModel.DaBrowse;

public abstract class DaBrowseBaseItemViewModel : NotifyPropertyChanged, ISelectable {
    #region Fields

    private string _name = string.Empty;
    private bool _isExpanded;
    private bool _isSelected;

    #endregion

    #region Public properties

    public string Name
        {
        get {
            return _name;
        }
        set {
            _name = value;
            // Name raises PropertyChanged on every assignment, even when the value is unchanged.
            OnPropertyChanged("Name");
        }
    }

    public bool IsExpanded
        {
        get {
            return _isExpanded;
        }
        set {
            SetValue(ref _isExpanded, value);
        }
    }

    public virtual bool IsSelected
        {
        get {
            return _isSelected;
        }
        set {
            SetValue(ref _isSelected, value);
        }
    }

    /// <summary>
    /// Null marks a root node, where GetPath and ExpandToTop stop climbing.
    /// </summary>
    public DaBrowseGroupViewModel Owner {
        get;
        set;
    }

    #endregion

    #region Constructors

    public DaBrowseBaseItemViewModel(string name) {
        Name = name;
    }

    public DaBrowseBaseItemViewModel(string name, DaBrowseGroupViewModel owner)
        : this(name) {
        Owner = owner;
    }

    #endregion
}
