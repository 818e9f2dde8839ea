/*
 * Mirrors a DAServerGroup model as a tree node. The constructor recursively builds child group and
 * variable view models, using the OPC-specific view models where the model is an OPC subtype. Each
 * add or delete changes both the view-model collection and the model collection, and the Items
 * CollectionChanged handler keeps them in step when a variable arrives without an owner. Commands
 * open property dialogs, confirm deletion and move variable lists through eight-column CSV files:
 * import creates groups from dotted names, and export writes names relative to this group.
 * Selecting a group expands every ancestor and notifies one static handler shared by all groups.
 */
using ZENBERA.Shared.Data;
using ZENBERA.Shared.Search.Interfaces;
using ZENBERA.Shared.Services.ChangedMonitor;
using ZENBERA.Shared.StandardDialogs;
using ZENBERA.Shared.Wpf.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace ZENBERA.Shared.Structure.Wpf.ViewModel.Server
{
  public class DaGroupViewModel : DaBaseItemViewModel
  {
    /// <summary>
    /// Модель группы, с которой связан VM
    /// </summary>
    public DAServerGroup Model { get { return _model; } }
    /// <summary>
    /// Holds the same object that the base class stores, but typed as DAServerGroup so that its
    /// Groups and Items lists can be reached without casts.
    /// </summary>
    private DAServerGroup _model;
    /// <summary>
    /// Список служебных групп входящих в текущую группу 
    /// </summary>
    public ObservableCollection<DaGroupViewModel> Groups { get; private set; }
    /// <summary>
    /// Список переменных входящих в текущую группу 
    /// </summary>
    public ObservableCollection<DaItemViewModel> Items { get; private set; }
    /// <summary>
    /// Свойство всегда false, так как данный класс является служебным, не может быть OPC группой 
    /// </summary>
    public virtual bool IsOpcGroup { get { return false; } }
    private DaItemViewModel _selectedItem;
    /// <summary>
    /// Последняя выделенная переменная
    /// </summary>
    public DaItemViewModel SelectedItem { get { return _selectedItem; } set { SetValue(ref _selectedItem, value, nameof(SelectedItem)); } }
    private bool _isSelected = false;
    public override bool IsSelected
    {
      get
      {
        return _isSelected;
      }
      set
      {
        // SetValue runs first, so the check below reads the new value. Setting true expands the
        // owner chain from the root down and then reports this group. Setting false does neither.
        SetValue(ref _isSelected, value, nameof(IsSelected));
        if (_isSelected)
        {
          // Открыть дерево до меня
          ExpandToTop();
          SelectedGroupHandler?.Invoke(this);
        }
      }
    }
    /// <summary>
    /// Static, so it is shared by every group in every tree, and the last assignment receives all
    /// selections. While it is null, selections are not reported.
    /// </summary>
    public static Action<DaGroupViewModel> SelectedGroupHandler { get; set; }
    /// <summary>
    /// Правило добавления новой группы
    /// </summary>
    public ICommand AddGroupCommand { get; private set; }
    /// <summary>
    /// Правило добавления OPC группы 
    /// </summary>

    public ICommand AddOpcGroupCommand { get; private set; }
    /// <summary>
    /// Правило добавления новой переменной
    /// </summary>
    public ICommand AddItemCommand { get; private set; }
    /// <summary>
    /// Правило добавления выбранных переменных из проводника OPC сервера
    /// </summary>
    public ICommand AddOpcItemsCommand { get; private set; }
    public ICommand AutoCreateOpcItemsCommand { get; private set; }
    /// <summary>
    /// Правило удаления группы
    /// </summary>
    public ICommand DeleteCommand { get; private set; }
    /// <summary>
    /// Правило показа окна свойств
    /// </summary>
    public ICommand ShowPropertiesCommand { get; private set; }
    public ICommand ApplySettingsCSVCommand { get; private set; }
    /// <summary>
    /// Правило импортирования csv файла
    /// </summary>
    public ICommand ImportCSVCommand { get; private set; }
    /// <summary>
    /// Правило экспортирования в csv файл
    /// </summary>
    public ICommand ExportCSVCommand { get; private set; }
    /// <summary>
    /// Конструктор класса, который принимает модель и инициализирует инициализирует VM 
    /// </summary>
    /// <param name="model">Модель, с которой связан VM</param>
    /// <param name="owner">Владелец VM</param>
    public DaGroupViewModel(DAServerGroup model, DaGroupViewModel owner) : base(model)
    {
      _model = model;
      // Owner is assigned while Groups and Items are still null. The Owner setter calls
      // UpdateSource, and the override below allows for this by checking both lists for null.
      Owner = owner;
      Groups = new ObservableCollection<DaGroupViewModel>();
      Items = new ObservableCollection<DaItemViewModel>();
      // The handler is attached before loading. Children built here already have this group as
      // owner, so the handler skips them and the model does not get its items a second time.
      Items.CollectionChanged += Items_CollectionChanged;
      foreach (var item in _model.Groups)
      {
        // The OPC test comes first so that OPC groups get an OpcGroupViewModel. Entries that are
        // neither type are skipped.
        if (item is OpcServerGroup opcGroup)
        {
          var opcGroupViewModel = new OpcGroupViewModel(opcGroup, this);
          Groups.Add(opcGroupViewModel);
        }
        else if (item is DAServerGroup serverGroup)
        {
          var groupViewModel = new DaGroupViewModel(serverGroup, this);
          Groups.Add(groupViewModel);
        }
      }
      foreach (var item in _model.Items)
      {
        if (item is OpcItem opcItem)
        {
          var opcItemViewModel = new OpcItemViewModel(opcItem, this);
          Items.Add(opcItemViewModel);
        }
        else
        {
          var itemViewModel = new DaItemViewModel(item, this);
          Items.Add(itemViewModel);
        }
      }

      AddGroupCommand = new DelegateCommand(ExecuteAddGroup, CanAddGroup);
      AddOpcGroupCommand = new DelegateCommand(ExecuteAddOpcGroup, CanAddOpcGroup);
      AddItemCommand = new DelegateCommand(ExecuteAddItem, CanAddItem);
      // Both OPC item commands stay disabled in this class because their Can methods return false.
      // A subclass enables them by overriding.
      AddOpcItemsCommand = new DelegateCommand(ExecuteAddOpcItems, CanAddOpcItems);
      AutoCreateOpcItemsCommand = new DelegateCommand(AutoCreateOpcItemsExecute, CanAutoCreateOpcItems);
      DeleteCommand = new DelegateCommand(ExecuteDelete, CanDelete);
      ShowPropertiesCommand = new DelegateCommand(ExecuteShowProperties, CanShowProperties);
      ApplySettingsCSVCommand = new DelegateCommand(ExecuteApplySettingsCSV, CanApplySettingsCSV);
      ImportCSVCommand = new DelegateCommand(ExecuteImportCSV, CanImportCSV);
      ExportCSVCommand = new DelegateCommand(ExecuteExportCSV, CanExportCSV);

    }

    /// <summary>
    /// Returns a detached copy with no owner, built over the model's own Copy. It returns null when
    /// that copy is not a DAServerGroup. Sources inside the copy get their full path only after an
    /// Owner is assigned.
    /// </summary>
    public virtual DaGroupViewModel Copy()
    {
      var newModel = _model.Copy() as DAServerGroup;
      if (newModel != null)
      {
        return new DaGroupViewModel(newModel, null);
      }
      return null;
    }

    #region ImportCsv, ExportCsv
    /// <summary>
    /// Depth-first: this group's variables come first, then each subgroup's list in order. For a
    /// group with item A and subgroup S holding B, the result is [A, B].
    /// </summary>
    private List<DaItemViewModel> GetVariables()
    {
      List<DaItemViewModel> result = new List<DaItemViewModel>();
      foreach (var item in Items)
      {
        result.Add(item);
      }
      foreach (var item in Groups)
      {
        result.AddRange(item.GetVariables());
      }
      return result;
    }
    /// <summary>
    /// Matches the whole source or its trailing dotted segments, and the first hit wins, searching this group's items
    /// before recursing into subgroups. The text "P1" matches a source of "Root.Pumps.P1", and so
    /// does "Pumps.P1".
    /// </summary>
    private DaItemViewModel GetVariable(string source)
    {
      var result = Items.FirstOrDefault(e => e.Model.Value.Source == source || e.Model.Value.Source.EndsWith("." + source));
      if (result != null)
      {
        return result;
      }
      foreach (var item in Groups)
      {
        result = item.GetVariable(source);
        if (result != null)
        {
          return result;
        }
      }
      return null;
    }
    public void AddItem(string name, Type valueType, string engUnit, string csvLow, string csvHigh, string description, string isEnabledRegistrationOfCurrentTrend, string isEnabledRegistrationOfArchiveTrend)
    {
      // The name comparison is exact and case-sensitive. A duplicate name in this group adds
      // nothing and reports nothing.
      var foundItem = Items.FirstOrDefault(e => e.Name.Equals(name));
      if (foundItem == null)
      {
        var modelItem = new DAItem
        {
          Name = name,
          EngUnit = engUnit,
          Description = description,
        };
        // When NewValueByType returns null, the item keeps its default value object, and the low,
        // high and trend texts are ignored. A trend flag that fails to parse as "True" or "False"
        // keeps its default.
        DABaseValue value = modelItem.Value.NewValueByType(valueType);
        if (value != null)
        {
          value.SetWithParseLow(csvLow);
          value.SetWithParseHigh(csvHigh);
          if (bool.TryParse(isEnabledRegistrationOfCurrentTrend, out var isCurrentTrendEnabled))
          {
            value.IsEnabledRegistrationOfCurrentTrend = isCurrentTrendEnabled;
          }
          if (bool.TryParse(isEnabledRegistrationOfArchiveTrend, out var isArchiveTrendEnabled))
          {
            value.IsEnabledRegistrationOfArchiveTrend = isArchiveTrendEnabled;
          }
          modelItem.Value = value;
        }
        var itemViewModel = new DaItemViewModel(modelItem, this);
        // Items.Add fires Items_CollectionChanged, but the item already has this group as owner,
        // so the handler leaves the model alone. The next line adds the model exactly once.
        Items.Add(itemViewModel);
        _model.Items.Add(modelItem);
      }
    }
    /// <summary>
    /// Walks the path one segment at a time, creating missing groups on the way, and adds the last
    /// segment as a variable. For ["Line1", "Pumps", "P1"] it finds or creates group Line1, then
    /// Pumps inside it, and adds P1 there. The caller's list is consumed by RemoveAt, and an empty
    /// list does nothing.
    /// </summary>
    public void AddItemInDistinctGroup(List<string> variablePath, Type valueType, string engUnit, string csvLow, string csvHigh, string description, string isEnabledRegistrationOfCurrentTrend, string isEnabledRegistrationOfArchiveTrend)
    {
      if (variablePath.Count > 0)
      {
        string newEntityName = variablePath[0];

        if (variablePath.Count == 1)
        {
          AddItem(newEntityName, valueType, engUnit, csvLow, csvHigh, description, isEnabledRegistrationOfCurrentTrend, isEnabledRegistrationOfArchiveTrend);
          return;
        }
        variablePath.RemoveAt(0);

        var foundItem = Groups.FirstOrDefault(e => e.Name.Equals(newEntityName));
        if (foundItem == null)
        {
          var groupModel = new DAServerGroup
          {
            Name = newEntityName,
          };
          foundItem = new DaGroupViewModel(groupModel, this);
          Groups.Add(foundItem);
          _model.Groups.Add(groupModel);
        }
        foundItem.AddItemInDistinctGroup(variablePath, valueType, engUnit, csvLow, csvHigh, description, isEnabledRegistrationOfCurrentTrend, isEnabledRegistrationOfArchiveTrend);
      }
    }
    #endregion

    /// <summary>
    /// обновение всех нижестоящих свойств Owner-ов в дереве переменных
    /// </summary>
    public override void UpdateSource()
    {
      if (Groups != null)
      {
        foreach (var item in Groups)
        {
          item.UpdateSource();
        }
      }
      if (Items != null)
      {
        foreach (var item in Items)
        {
          item.UpdateSource();
        }
      }
    }

    /// <summary>
    /// Matching is a case-sensitive substring test. Results are added depth-first: subgroup matches
    /// come first, then this group, then its own variables.
    /// </summary>
    public void Search(string searchQuery, ISearchResultCollection collection)
    {
      foreach (var item in Groups)
      {
        item.Search(searchQuery, collection);
      }
      //если текущая группа содержит элемент поиска, то добавляем в коллекцию
      if (Name.Contains(searchQuery))
      {
        collection.Add(this);
      }
      //обрабатываем переменные на наличие элемента поиска и добавляем в коллекцию
      foreach (var item in Items)
      {
        if (item.Name.Contains(searchQuery))
        {
          collection.Add(item);
        }
      }
    }
    /// <summary>
    /// Помечает выделенным выбранную переменную, дополнительно обрабатывает VM Owner 
    /// </summary>
    /// <param name="selectItem"></param>
    public void SelectItem(DaItemViewModel selectItem)
    {
      // Selecting the group first expands the ancestors and reports the group through the static
      // handler. Only then is the variable recorded as SelectedItem.
      IsSelected = true;
      SelectedItem = selectItem;
    }
    public void ExpandToTop()
    {
      // Recurses to the root before setting the flag, so ancestors expand from the top down. The
      // root has no owner and stops the recursion.
      Owner?.ExpandToTop();
      IsExpanded = true;
    }

    #region Handling

    #region AddGroup
    private void ExecuteAddGroup(object parameter)
    {
      var newModel = new DAServerGroup
      {
        Name = "Новая группа",
      };
      // The group is built without an owner so that edits in the dialog do not recompute sources.
      // Only after OK is it given this group as owner, which computes its path, and added to both
      // collections. Cancel discards it.
      var target = new DaGroupViewModel(newModel, null);
      var groupProperties = new GroupPropertiesViewModel(target);//открытие свойств для добавления или изменения группы
      var result = new View.Server.ServerGroupPropertiesView(groupProperties)//вывод окна по задаче
      {
        Owner = Application.Current.MainWindow,
      }.ShowDialog();
      if (result.HasValue && result.Value)
      {
        groupProperties.CopyTo(target);
        target.Owner = this;
        Groups.Add(target);
        _model.Groups.Add(newModel);
      }
    }
    protected virtual bool CanAddGroup(object parameter)
    {
      return true;
    }
    #endregion
    #region AddOpcGroup
    private void ExecuteAddOpcGroup(object parameter)
    {
      var newModel = new OpcServerGroup
      {
        Name = "Новая Opc-группа",
      };
      // Unlike a plain group, the OPC group gets this group as owner at once. When this group is
      // itself an OPC group, its CopyTo writes into the new model before the dialog is built.
      var target = new OpcGroupViewModel(newModel, this);
      if (this is OpcGroupViewModel originalOpcGroup)
      {
        originalOpcGroup.CopyTo(newModel);
      }
      var opcGroupProperties = new OpcGroupPropertiesViewModel(target);//открытие свойств для добавления или изменения группы

      var result = new View.Server.OpcGroupPropertiesView(opcGroupProperties)//вывод окна по задаче
      {
        Owner = Application.Current.MainWindow,
      }.ShowDialog();
      if (result.HasValue && result.Value)
      {
        target.CopyFrom(opcGroupProperties);
        Groups.Add(target);
        _model.Groups.Add(newModel);
      }
    }
    private bool CanAddOpcGroup(object parameter)
    {
      return true;
    }
    #endregion
    #region AddItem
    private void ExecuteAddItem(object parameter)
    {
      var newModel = new DAItem
      {
        Name = "Новая переменная",
      };
      var target = new DaItemViewModel(newModel, this);
      var itemProperties = new ItemPropertiesViewModel(target);//открытие свойств для добавления или изменения переменной
      var result = new View.Server.ItemPropertiesView(itemProperties)//вывод окна по задаче
      {
        Owner = Application.Current.MainWindow,
      }.ShowDialog();
      if (result.HasValue && result.Value)
      {
        itemProperties.CopyTo(target);
        Items.Add(target);
        _model.Items.Add(newModel);
      }
    }
    protected virtual bool CanAddItem(object parameter)
    {
      return true;
    }
    #endregion
    #region AddOpcItem
    /// <summary>
    /// Does nothing here. Together with CanAddOpcItems returning false, the command stays disabled
    /// unless a subclass overrides both.
    /// </summary>
    protected virtual void ExecuteAddOpcItems(object parameter)
    {

    }
    protected virtual bool CanAddOpcItems(object parameter)
    {
      return false;
    }
    protected virtual void AutoCreateOpcItemsExecute(object parameter)
    {

    }
    protected virtual bool CanAutoCreateOpcItems(object parameter)
    {
      return false;
    }
    #endregion
    #region Delete
    private void ExecuteDelete(object parameter)
    {
      //Подтверждение удаления
      var r = MessageBox.Show(
      "Удалить группу " + Name + "?",
      "Удаление", MessageBoxButton.YesNo, MessageBoxImage.Warning);

      // On Yes, this group is removed from the owner's view-model list, from its model list and
      // from the name-keyed dictionary. Bindings for every nested variable are then released, and
      // the change is reported to ChangedCollector. On No nothing changes.
      if (r == MessageBoxResult.Yes)
      {
        // Удалить VM из дерева
        Owner?.Groups.Remove(this);
        // Удалить модель из родительской коллекции групп
        Owner?.Model.Groups.Remove(_model!);
        // The dictionary key is the group's current name, so the lookup uses the name the group
        // has at the time of deletion.
        Owner?.Model.GroupsDictionary.Remove(_model.Name);

        RemoveBindings();
        ChangedCollector.Instance.Add(this);

      }
    }

    private bool CanDelete(object parameter)
    {
      // A group without an owner is a root, so it cannot be deleted.
      return Owner != null;
    }
    #endregion
    #region ChangeProperties
    protected virtual void ExecuteShowProperties(object parameter)
    {
      // The dialog edits a separate GroupPropertiesViewModel. Values are written back only on OK,
      // so Cancel leaves the group unchanged.
      var groupProperties = new GroupPropertiesViewModel(this);//открытие свойств для редактирования группы

      var result = new View.Server.ServerGroupPropertiesView(groupProperties)//вывод окна по задаче
      {
        Owner = Application.Current.MainWindow,
      }.ShowDialog();
      if (result.HasValue && result.Value)
      {
        groupProperties.CopyTo(this);
      }
    }

    private bool CanShowProperties(object parameter)
    {
      return true;
    }
    #endregion
    #region ApplySettingsCSV
    private void ExecuteApplySettingsCSV(object parameter)
    {
      // Updates variables that already exist anywhere below this group. Rows that match no
      // variable are skipped and nothing is created.
      string filePath = WindowsDialogs.SelectFileToOpen(null, string.Empty, "Файл CSV|*.csv", 1);
      if (!string.IsNullOrEmpty(filePath))
      {
        using StreamReader reader = new StreamReader(filePath);
        string firstLine = reader.ReadLine();
        if (string.IsNullOrEmpty(firstLine))
          return;
        string[] splitedHeader = firstLine.Split(',');
        // The header must match exactly, case-sensitively and in the order that export writes it.
        // Any other header makes the whole file be ignored without a message.
        if (splitedHeader.Length == 8 &&
                  splitedHeader[0].Equals("Name") &&
                  splitedHeader[1].Equals("DataType") &&
                  splitedHeader[2].Equals("EngUnit") &&
                  splitedHeader[3].Equals("Low") &&
                  splitedHeader[4].Equals("High") &&
                  splitedHeader[5].Equals("Description") &&
                  splitedHeader[6].Equals("IsEnabledRegistrationOfCurrentTrend") &&
                  splitedHeader[7].Equals("IsEnabledRegistrationOfArchiveTrend"))
        {
          while (!reader.EndOfStream)
          {
            string nextLine = reader.ReadLine();
            if (string.IsNullOrEmpty(nextLine))
              continue;
            // A row that does not give eight fields is skipped.
            string[] splitedLine = SplitCsvLine(nextLine);
            if (splitedLine.Length != 8)
              continue;
            var name = splitedLine[0];
            var dataType = splitedLine[1];
            var engUnit = splitedLine[2];
            var low = splitedLine[3];
            var high = splitedLine[4];
            var description = splitedLine[5];
            var currentTrendText = splitedLine[6];
            var archiveTrendText = splitedLine[7];
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(dataType))
              continue;
            // Type.GetType has to resolve the text, for example "System.Double" as written by
            // export. A row with an unresolved type is skipped.
            Type valueType = Type.GetType(dataType);
            if (valueType == null)
              continue;
            var foundVariable = GetVariable(name);
            if (foundVariable != null)
            {
              // The type is set before Low and High because changing it replaces the model's value
              // object. The bounds then parse into the new type rather than the old one.
              foundVariable.ValueType = valueType;
              foundVariable.Low = low;
              foundVariable.High = high;
              foundVariable.Description = description;
              foundVariable.EngUnit = engUnit;
              if (bool.TryParse(currentTrendText, out var isCurrentTrendEnabled))
              {
                foundVariable.IsEnabledRegistrationOfCurrentTrend = isCurrentTrendEnabled;
              }
              if (bool.TryParse(archiveTrendText, out var isArchiveTrendEnabled))
              {
                foundVariable.IsEnabledRegistrationOfArchiveTrend = isArchiveTrendEnabled;
              }
            }
          }
        }
      }
    }
    protected virtual bool CanApplySettingsCSV(object parameter)
    {
      return true;
    }
    #endregion
    #region ImportCsv
    private void ExecuteImportCSV(object parameter)
    {
      // Adds new variables under this group. Rows naming a variable that already exists in the
      // target group are skipped by AddItem, so existing settings are not changed.
      string filePath = WindowsDialogs.SelectFileToOpen(null, string.Empty, "Файл CSV|*.csv", 1);
      if (!string.IsNullOrEmpty(filePath))
      {
        using StreamReader reader = new StreamReader(filePath);
        string firstLine = reader.ReadLine();
        if (string.IsNullOrEmpty(firstLine))
          return;
        string[] splitedHeader = firstLine.Split(',');
        if (splitedHeader.Length == 8 &&
                  splitedHeader[0].Equals("Name") &&
                  splitedHeader[1].Equals("DataType") &&
                  splitedHeader[2].Equals("EngUnit") &&
                  splitedHeader[3].Equals("Low") &&
                  splitedHeader[4].Equals("High") &&
                  splitedHeader[5].Equals("Description") &&
                  splitedHeader[6].Equals("IsEnabledRegistrationOfCurrentTrend") &&
                  splitedHeader[7].Equals("IsEnabledRegistrationOfArchiveTrend"))
        {
          while (!reader.EndOfStream)
          {
            string nextLine = reader.ReadLine();
            if (string.IsNullOrEmpty(nextLine))
              continue;
            string[] splitedLine = SplitCsvLine(nextLine);
            if (splitedLine.Length != 8)
              continue;
            var name = splitedLine[0];
            var dataType = splitedLine[1];
            var engUnit = splitedLine[2];
            var low = splitedLine[3];
            var high = splitedLine[4];
            var description = splitedLine[5];
            var currentTrendText = splitedLine[6];
            var archiveTrendText = splitedLine[7];
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(dataType))
              continue;
            Type valueType = Type.GetType(dataType);
            if (valueType == null)
              continue;
            // Dotted names become nested groups. "Pumps.P1" creates or reuses the subgroup Pumps
            // and adds P1 to it, while "P1" alone is added directly to this group.
            List<string> path = name.Split('.').ToList();
            if (path.Count == 0)
              continue;
            if (path.Count == 1)
            {
              AddItem(path[0], valueType, engUnit, low, high, description, currentTrendText, archiveTrendText);
            }
            else
            {
              AddItemInDistinctGroup(path, valueType, engUnit, low, high, description, currentTrendText, archiveTrendText);
            }
          }
        }
      }
    }
    protected virtual bool CanImportCSV(object parameter)
    {
      return true;
    }
    #endregion
    #region ExportCsv
    private void ExecuteExportCSV(object parameter)
    {
      string filePath = WindowsDialogs.SelectFilePathToSave(Name, "csv", "Файл CSV|*.csv", 1);
      if (!string.IsNullOrEmpty(filePath))
      {
        // Names are written relative to this group. A variable with path Root.Line1.Pumps.P1,
        // exported from Line1, is written as "Pumps.P1", so importing the file into the same group
        // rebuilds the same structure.
        List<DaItemViewModel> variables = GetVariables();
        using var writer = new System.IO.StreamWriter(filePath);
        writer.WriteLine("Name,DataType,EngUnit,Low,High,Description,IsEnabledRegistrationOfCurrentTrend,IsEnabledRegistrationOfArchiveTrend");
        foreach (var item in variables)
        {
          string variableName = GetPathWithoutGroupPrefix(item.GetPath());
          // ValueType prints the full type name, such as System.Double, which Type.GetType
          // resolves on import.
          writer.WriteLine($"{ToCsvField(variableName)},{item.ValueType},{ToCsvField(item.EngUnit)},{ToCsvField(item.Low)},{ToCsvField(item.High)},{ToCsvField(item.Description)},{item.IsEnabledRegistrationOfCurrentTrend},{item.IsEnabledRegistrationOfArchiveTrend}");
        }
      }
    }
    protected virtual bool CanExportCSV(object parameter)
    {
      return true;
    }
    #endregion
    #region Items
    protected virtual void Items_CollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
      switch (e.Action)
      {
        case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
          if (e.NewItems != null)
          {
            // Only ownerless items are adopted: they get this group as owner, which computes their
            // source, and their model is added. Items that already have an owner were added to the
            // model by whoever created them.
            foreach (var item in e.NewItems.OfType<DaItemViewModel>().Where(e => e.Owner == null))
            {
              item.Owner = this;
              _model.Items.Add(item.Model);
            }
          }
          break;
        case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
          if (e.OldItems != null)
          {
            // Removing a view model from Items also removes its model and releases its binding
            // through DAItem.RemoveVariable. The change is then reported once per event. Other
            // actions, such as Replace or Reset, are not handled.
            foreach (var item in e.OldItems.OfType<DaItemViewModel>())
            {
              _model.Items.Remove(item.Model);
              DAItem.RemoveVariable(item.Model);
            }
            ChangedCollector.Instance.Add(this);
          }
          break;
      }
    }
    #endregion
    private string GetPathWithoutGroupPrefix(List<string> fullVariablePath)
    {
      // Drops every segment up to and including the first one equal to this group's name, which
      // mutates the list passed in. For [Root, Line1, Pumps, P1] in group Line1 the result is
      // "Pumps.P1".
      while (fullVariablePath.Count > 0 && !fullVariablePath[0].Equals(Name))
      {
        fullVariablePath.RemoveAt(0);
      }
      fullVariablePath.RemoveAt(0);
      return string.Join('.', fullVariablePath);
    }
    private static string ToCsvField(string field)
    {
      // A field holding a comma or a quote is quoted and its quotes doubled, so it stays one field.
      return field != null && (field.Contains(',') || field.Contains('"')) ? $"\"{field.Replace("\"", "\"\"")}\"" : field;
    }
    private static string[] SplitCsvLine(string line)
    {
      // A field that starts with a quote runs to its closing quote, commas included, and a doubled
      // quote inside it stands for one quote.
      List<string> fields = new List<string>();
      System.Text.StringBuilder field = new System.Text.StringBuilder();
      bool quoted = false;
      for (int i = 0; i < line.Length; i++)
      {
        if (quoted && line[i] == '"' && i + 1 < line.Length && line[i + 1] == '"')
          field.Append(line[++i]);
        else if (line[i] == '"' && (quoted || field.Length == 0))
          quoted = !quoted;
        else if (line[i] == ',' && !quoted)
        {
          fields.Add(field.ToString());
          field.Clear();
        }
        else
          field.Append(line[i]);
      }
      fields.Add(field.ToString());
      return fields.ToArray();
    }
    #endregion

    /// <summary>
    /// Удаление привязок валидатороы
    /// </summary>
    public virtual void RemoveBindings()
    {
      // Releases every variable in the subtree recursively. Only the DAItem bindings are touched,
      // and the tree collections are left as they are.
      foreach (DaItemViewModel dAItemViewModel in Items)
      {
        DAItem.RemoveVariable(dAItemViewModel.Model);
      }
      foreach (DaGroupViewModel dAGroupViewModel in Groups)
      {
        dAGroupViewModel.RemoveBindings();
      }
    }
  }

}
