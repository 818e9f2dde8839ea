/*
 * Sample variable node for the designer with fixed values: Id 999, the value "100" typed as int, a
 * placeholder path, and checked so the check box shows its set state.
 */
using System;
using System.Windows.Input;
using ZENBERA.Shared.Wpf.Commands;

namespace ZENBERA.Shared.Structure.Wpf.ViewModel.Design;

public sealed class DaItemViewModelDesign : DaBaseItemViewModelDesign {
    #region Public properties

    public uint Id {
        get;
        set;
    }

    public string Value {
        get;
        set;
    }

    public Type ValueType {
        get;
        set;
    }

    public bool IsChecked {
        get;
        set;
    }

    public string Path {
        get;
        set;
    }

    public bool IsOpcItem => true;

    #endregion

    #region Commands

    /// <summary>
    /// Exists only so the delete button's binding resolves; the command does nothing and is always
    /// enabled.
    /// </summary>
    public ICommand DeleteCommand {
        get;
        private set;
    }

    #endregion

    #region Constructors

    public DaItemViewModelDesign() {
        Id = 999;
        Value = 100.ToString();
        ValueType = typeof(int);
        Path = "VariablePath";
        IsChecked = true;
        // Utwórz polecenia
        DeleteCommand = new DelegateCommand(ExecuteDelete, CanDelete);
    }

    #endregion

    #region Commands procedures

    private void ExecuteDelete(object parameter) { }

    private bool CanDelete(object parameter) { return true; }

    #endregion
}
