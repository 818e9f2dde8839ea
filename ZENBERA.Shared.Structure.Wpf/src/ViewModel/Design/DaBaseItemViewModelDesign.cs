/*
 * Holds shared designer sample data for tree nodes as plain properties without change
 * notification, with an empty Name and nodes expanded by default so the design view shows the
 * whole tree.
 */
namespace ZENBERA.Shared.Structure.Wpf.ViewModel.Design;

public abstract class DaBaseItemViewModelDesign {
    #region Public properties

    public string Name {
        get;
        set;
    }

    public bool IsExpanded {
        get;
        set;
    }

    public bool IsSelected {
        get;
        set;
    }

    #endregion

    #region Constructors

    public DaBaseItemViewModelDesign() {
        Name = string.Empty;
        IsExpanded = true;
    }

    #endregion
}
