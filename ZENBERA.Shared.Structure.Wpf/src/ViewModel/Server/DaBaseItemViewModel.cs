/*
 * Base view model for nodes in the variable tree, wrapping a DABaseItem model. Each node knows its
 * owning group, and its dotted path is built by walking owners up to the root. Renaming a node or
 * assigning its owner recomputes the path and writes it to the model through SetSource. Expansion
 * and selection flags live only in the view model and are raised through SetValue.
 */
using ZENBERA.Shared.Search.Interfaces;
using ZENBERA.Shared.Wpf.Mvvm;
using System.Collections.Generic;

namespace ZENBERA.Shared.Structure.Wpf.ViewModel.Server
{
  public abstract class DaBaseItemViewModel : NotifyPropertyChanged, ISelectable
  {
    private DABaseItem _model;
    /// <summary>
    /// Имя отображаемое в дереве
    /// </summary>
    public string Name
    {
      get => _model.Name;
      set
      {
        // The model is renamed first so that GetPath, called through UpdateSource, already sees
        // the new name. A node with no owner is not recomputed until it is attached.
        _model.Name = value;
        OnPropertyChanged(nameof(Name));
        // if owner is not null then update source
        if (Owner != null)
        {
          UpdateSource();
        }
      }
    }
    private bool _isExpanded;

    /// <summary>
    /// Свойство, которое отвечает за раскрытие в дереве
    /// </summary>
    public bool IsExpanded
    {
      get => _isExpanded;
      set => SetValue(ref _isExpanded, value, nameof(IsExpanded));
    }

    private bool _isSelected;

    /// <summary>
    /// Свойство, которое отвечает за выделение в дереве
    /// </summary>
    public virtual bool IsSelected
    {
      get => _isSelected;
      set => SetValue(ref _isSelected, value, nameof(IsSelected));
    }


    /// <summary>
    /// Экземпляр VM, который является владельцем текущего VM в дереве
    /// </summary>
    protected DaGroupViewModel _owner;

    public DaGroupViewModel Owner
    {
      get => _owner;
      // Every assignment recomputes the source, including null. A detached node then gets a path
      // made of just its own name.
      set
      {
        _owner = value;
        UpdateSource();
      }
    }
    /// <summary>
    /// Конструктор класса, который инициализирует только модель
    /// </summary>
    /// <param name="model"></param>
    public DaBaseItemViewModel(DABaseItem model)
    {
      _model = model;
    }
    /// <summary>
    /// Конструктор класса, который инициализирует модель и владельца
    /// </summary>
    /// <param name="model"></param>
    /// <param name="owner"></param>
    public DaBaseItemViewModel(DABaseItem model, DaGroupViewModel owner)
    {
      _model = model;
      Owner = owner;
    }
    /// <summary>
    /// Получение списка родительских узлов
    /// </summary>
    /// <returns></returns>
    public List<string> GetPath()
    {
      // Recurses up to the root, and each level appends its own name. For root "Root", group
      // "Pumps" and item "P1" this gives ["Root", "Pumps", "P1"], which UpdateSource joins as
      // "Root.Pumps.P1".
      if (Owner == null)
      {
        return new List<string>() { Name };
      }
      else
      {
        List<string> path = Owner.GetPath();
        path.Add(Name);
        return path;
      }
    }
    /// <summary>
    /// Обновляет источник в модели
    /// </summary>
    public virtual void UpdateSource()
    {
      var result = string.Join(".", GetPath());
      _model.SetSource(result);
    }
  }
}
