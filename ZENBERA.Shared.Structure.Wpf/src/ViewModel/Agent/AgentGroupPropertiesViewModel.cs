/*
 * Edits a copy of an agent group's name and update rate. The constructor reads both from the
 * group, CopyTo writes them back, and Save calls the caller's action before registering the group
 * with its Monitor.
 */
using ZENBERA.Shared.Structure.Wpf.ViewModel.Server;

namespace ZENBERA.Shared.Structure.Wpf.ViewModel.Agent;

public sealed class AgentGroupPropertiesViewModel : GroupPropertiesViewModel {
    #region Fields

    private readonly DaAgentGroupViewModel _group;
    /// <summary>
    /// Replaced by the group's rate in the constructor. Kept to the rates the agent scans: 100 to
    /// 1000 ms in steps of 100.
    /// </summary>
    private int _updateRate = 1000;

    #endregion

    #region Public properties

    public int UpdateRate
        {
        get {
            return _updateRate;
        }
        set {
            _updateRate = System.Math.Clamp((value + 50) / 100 * 100, 100, 1000);
            OnPropertyChanged("UpdateRate");
        }
    }

    #endregion

    #region Constructors

    public AgentGroupPropertiesViewModel(DaAgentGroupViewModel group) {
        _group = group;
        Name = group.Name;
        UpdateRate = group.UpdateRate;
    }

    #endregion

    #region Methods

    public void CopyTo(DaAgentGroupViewModel group) {
        group.Name = Name;
        group.UpdateRate = UpdateRate;
    }

    #endregion

    #region Commands procedures

    protected override void ExecuteSave(object parameter) {
        // Save after displaying settings
        SaveAction?.Invoke();
        // Register group in monitor module
        if (null != _group) _group.Monitor.Add(_group);
    }

    #endregion
}
