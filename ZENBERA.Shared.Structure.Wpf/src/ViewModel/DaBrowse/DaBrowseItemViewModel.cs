/*
 * Wraps one DAItem as a leaf of the browse tree and exposes its name, source path and value type.
 * Selecting it selects and expands its owning group chain.
 */
using System;
using ZENBERA.Shared.Wpf.Mvvm;

namespace ZENBERA.Shared.Structure.Wpf.ViewModel.DaBrowse;

public sealed class DaBrowseItemViewModel : DaBrowseBaseItemViewModel {
    #region Fields

    private readonly DAItem _variable;
    private bool _isSelected;

    #endregion

    #region Public properties

    public bool IsChecked {
        get;
        set;
    }

    public string Path {
        get;
        private set;
    }

    public Type ValueType
        {
        get {
            if (null == _variable) return typeof(string);
            // The type is read from the current value on every call, so it follows whatever value
            // the item holds now.
            return _variable.Value.GetValue().GetType();
        }
        set { }
    }

    public DAItem Variable {
        get {
            return _variable;
        }
    }

    public override bool IsSelected
        {
        get {
            return _isSelected;
        }
        set {
            SetValue(ref _isSelected, value);
            // Owner.SelectItem expands the ancestors, selects the owner and sets the owner's
            // SelectedItem to this item.
            if (_isSelected && Owner != null) Owner.SelectItem(this);
        }
    }

    public Action<Action> DispatcherInvoke {
        get;
        set;
    }

    #endregion

    #region Constructors

    public DaBrowseItemViewModel(DAItem item, DaBrowseGroupViewModel owner) : base(item.Name, owner) {
        _variable = item;
        Path = item.Value.Source;
    }

    #endregion
}
