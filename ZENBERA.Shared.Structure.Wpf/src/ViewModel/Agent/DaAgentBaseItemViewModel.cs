/*
 * Common base for nodes of the agent's configured tree. Name reads and writes straight through to
 * the wrapped DABaseItem, while the expand and select flags are view-only state.
 */
using ZENBERA.Shared.Search.Interfaces;
using ZENBERA.Shared.Wpf.Mvvm;

namespace ZENBERA.Shared.Structure.Wpf.ViewModel.Agent;

public abstract class DaAgentBaseItemViewModel : NotifyPropertyChanged, ISelectable {
    #region Fields

    private DABaseItem _model;
    private bool _isExpanded;
    private bool _isSelected;

    #endregion

    #region Public properties

    public string Name
        {
        get {
            return _model.Name;
        }
        set {
            // Renaming changes the model object itself, so every holder of the same DABaseItem
            // sees the new name at once.
            _model.Name = value;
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
    /// Null for top-level nodes; the one-argument constructor leaves it unset.
    /// </summary>
    public DaAgentGroupViewModel Owner {
        get;
        set;
    }

    #endregion

    #region Constructors

    public DaAgentBaseItemViewModel(DABaseItem model) {
        _model = model;
    }

    public DaAgentBaseItemViewModel(DABaseItem model, DaAgentGroupViewModel owner)
        : this(model) {
        Owner = owner;
    }

    #endregion
}
