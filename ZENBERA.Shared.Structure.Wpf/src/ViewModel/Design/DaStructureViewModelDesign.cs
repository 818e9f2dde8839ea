/*
 * Sample root of the designer tree with three top-level groups, each made with count 1. Each group
 * therefore has one subgroup and one item, and the subgroup has one item of its own.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using ZENBERA.Shared.Wpf.Commands;

namespace ZENBERA.Shared.Structure.Wpf.ViewModel.Design;

public sealed class DaStructureViewModelDesign {
    private readonly Random _random = new();

    #region Public properties

    public ObservableCollection<DaGroupViewModelDesign> Groups {
        get;
        private set;
    }

    #endregion

    #region Commands

    /// <summary>
    /// A no-op command that is always enabled, present only so bindings resolve.
    /// </summary>
    public ICommand AddGroupCommand {
        get;
        private set;
    }

    #endregion

    #region Constructors

    public DaStructureViewModelDesign() {
        // Utwórz kolekcje i powiaż je z widokami
        Groups = [];
        // Utwórz grupy testo9we
        var group1 = new DaGroupViewModelDesign(1) { Name = $"Group{_random.Next(100)}" };
        Groups.Add(group1);
        // Marks the first group selected so the design view shows a selected row.
        group1.IsSelected = true;
        var group2 = new DaGroupViewModelDesign(1) { Name = $"Group{_random.Next(100)}" };
        Groups.Add(group2);
        var group3 = new DaGroupViewModelDesign(1) { Name = $"Group{_random.Next(100)}" };
        Groups.Add(group3);
        // Utwórz polecenia
        AddGroupCommand = new DelegateCommand(ExecuteAddGroup, CanAddGroup);
    }

    #endregion

    #region Commands procedures

    private void ExecuteAddGroup(object parameter) { }

    private bool CanAddGroup(object parameter) { return true; }

    #endregion
}
