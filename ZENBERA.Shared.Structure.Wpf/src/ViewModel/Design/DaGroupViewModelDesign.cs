/*
 * Supplies sample group nodes for the designer. The count constructor builds count child groups,
 * each made with count 0, plus one sample item, so every generated group has exactly one item and
 * nesting stops one level down. The commands exist only so bindings resolve; they do nothing and
 * are always enabled.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using ZENBERA.Shared.Wpf.Commands;

namespace ZENBERA.Shared.Structure.Wpf.ViewModel.Design;

public sealed class DaGroupViewModelDesign : DaBaseItemViewModelDesign {
    /// <summary>
    /// Each instance has its own Random. Names are "Group" or "Item" plus a number from 0 to 99, so
    /// two siblings can share a name.
    /// </summary>
    private readonly Random _random = new();

    #region Public properties

    public ObservableCollection<DaGroupViewModelDesign> Groups {
        get;
        private set;
    }

    public ObservableCollection<DaItemViewModelDesign> Items {
        get;
        private set;
    }

    public bool IsOpcGroup => true;

    #endregion

    #region Commands

    public ICommand AddGroupCommand {
        get;
        private set;
    }

    public ICommand AddItemCommand {
        get;
        private set;
    }

    public ICommand DeleteCommand {
        get;
        private set;
    }

    #endregion

    #region Constructors

    /// <summary>
    /// Leaves both collections empty; only the count constructor adds sample children.
    /// </summary>
    public DaGroupViewModelDesign() {
        // Utwórz kolekcje i powiaż je z widokami
        Groups = [];
        Items = [];
        // Utwórz polecenia
        AddGroupCommand = new DelegateCommand(ExecuteAddGroup, CanAddGroup);
        AddItemCommand = new DelegateCommand(ExecuteAddItem, CanAddItem);
        DeleteCommand = new DelegateCommand(ExecuteDelete, CanDelete);
    }

    public DaGroupViewModelDesign(int count) {
        // Utwórz kolekcje i powiaż je z widokami
        Groups = [];
        Items = [];
        // Utwórz grupy testo9we
        for (var i = 0; i < count; i++) {
            // Passing 0 keeps the recursion finite: the child adds no groups but still gets its
            // own item.
            var group = new DaGroupViewModelDesign(0) { Name = $"Group{_random.Next(100)}" };
            Groups.Add(group);
        }

        // Utwórz itemy testowe
        var item0 = new DaItemViewModelDesign { Name = $"Item{_random.Next(100)}" };
        Items.Add(item0);

        // Utwórz polecenia
        AddGroupCommand = new DelegateCommand(ExecuteAddGroup, CanAddGroup);
        AddItemCommand = new DelegateCommand(ExecuteAddItem, CanAddItem);
        DeleteCommand = new DelegateCommand(ExecuteDelete, CanDelete);
    }

    #endregion

    #region Commands procedures

    private void ExecuteAddGroup(object parameter) { }

    private bool CanAddGroup(object parameter) { return true; }

    private void ExecuteAddItem(object parameter) { }

    private bool CanAddItem(object parameter) { return true; }

    private void ExecuteDelete(object parameter) { }

    private bool CanDelete(object parameter) { return true; }

    #endregion
}
