/*
 * Wraps a DAItem model for binding. Text properties read and write the model directly, parsing
 * strings through the model's value object, and each setter raises its own change notification.
 * The view model subscribes to the value's ValueChanged event so that updates to the value refresh
 * Time and Value. Changing ValueType swaps in a new value object and moves that subscription to
 * it. Selecting a variable pushes it up to its owning group, which then selects and expands
 * itself.
 */
using ZENBERA.Shared.Data;
using ZENBERA.Shared.Wpf.Commands;
using System;
using System.Globalization;
using System.Windows.Input;

namespace ZENBERA.Shared.Structure.Wpf.ViewModel.Server
{
  public class DaItemViewModel : DaBaseItemViewModel
  {
    private DAItem _model;
    /// <summary>
    /// Модель переменной, с которой связан данный VM
    /// </summary>
    public DAItem Model { get { return _model; } }

    /// <summary>
    /// ID-шник переменной
    /// </summary>
    public uint Id { get { return _model.Id; } set { } }

    /// <summary>
    /// Значение переменной
    /// </summary>
    public string Value
    {
      get { return _model.Value.GetValue().ToString(); }
      set
      {
        // The value is parsed by the model's value object and stamped with the current local time.
        _model.Value.SetWithParseValue(DateTime.Now, value);
        OnPropertyChanged("Value");
      }
    }

    /// <summary>
    /// Нижняя граница Value
    /// </summary>
    public string Low
    {
      get { return _model.Value.GetLow().ToString(); }
      set
      { _model.Value.SetWithParseLow(value); OnPropertyChanged("Low"); }
    }

    /// <summary>
    /// Верхняя граница Value
    /// </summary>
    public string High
    {
      get { return _model.Value.GetHigh().ToString(); }
      set
      { _model.Value.SetWithParseHigh(value); OnPropertyChanged("High"); }
    }

    /// <summary>
    /// Тип переменной
    /// </summary>
    public Type ValueType
    {
      get
      {
        return _model.Value.GetValue().GetType();
      }
      set
      {
        // Only a real change of type does anything. The handler is detached from the old value
        // object and reattached to whatever _model.Value holds afterwards, so exactly one value
        // object keeps the subscription. If NewValueByType returns null, the old value stays and
        // is resubscribed.
        if (_model.Value.GetValue().GetType() != value)
        {
          _model.Value.ValueChanged -= ModelValueChanged;
          DABaseValue? dABaseValue = _model.Value.NewValueByType(value);
          if (dABaseValue != null)
          {
            _model.Value = dABaseValue;
          }
          OnPropertyChanged(nameof(ValueType));
          _model.Value.ValueChanged += ModelValueChanged;
        }
      }
    }

    /// <summary>
    /// Время последнего обновления
    /// </summary>
    public string Time
    {
      get
      {
        return _model.Value.Time.ToString(CultureInfo.InvariantCulture);
      }
      // Writes are ignored. The text always comes from the model's timestamp, formatted with the
      // invariant culture so that it does not depend on the user's locale.
      set { }
    }

    /// <summary>
    /// Описание переменной
    /// </summary>
    public string Description { get { return _model.Description; } set { _model.Description = value; OnPropertyChanged("Description"); } }

    /// <summary>
    /// Единицы измерения переменной
    /// </summary>
    public string EngUnit { get { return _model.EngUnit; } set { _model.EngUnit = value; OnPropertyChanged("EngUnit"); } }

    public bool IsEnabledRegistrationOfCurrentTrend
    {
      get
      {
        return _model.Value.IsEnabledRegistrationOfCurrentTrend;
      }
      set
      {
        _model.Value.IsEnabledRegistrationOfCurrentTrend = value;
        OnPropertyChanged(nameof(IsEnabledRegistrationOfCurrentTrend));
      }
    }

    public bool IsEnabledRegistrationOfArchiveTrend
    {
      get
      {
        return _model.Value.IsEnabledRegistrationOfArchiveTrend;
      }
      set
      {
        _model.Value.IsEnabledRegistrationOfArchiveTrend = value;
        OnPropertyChanged(nameof(IsEnabledRegistrationOfArchiveTrend));
      }
    }

    /// <summary>
    /// Всегда false, так как данный VM является VM переменной, не OPC переменной
    /// </summary>
    public virtual bool IsOpcItem { get { return false; } }
    private bool _isSelected = false;
    public override bool IsSelected
    {
      get
      {
        return _isSelected;
      }
      set
      {
        // When the item is selected and has an owner, the group records it and marks itself
        // selected, which expands the path to the root.
        SetValue(ref _isSelected, value, nameof(IsSelected));
        // Если выделено - переместить общую ссылку на себя в OWNER
        if (_isSelected && Owner != null)
        {
          Owner.SelectItem(this);
        }
      }
    }
    /// <summary>
    /// Команда удаления переменной
    /// </summary>
    public ICommand DeleteCommand { get; private set; }

    #region Конструкторы
    /// <summary>
    /// Leaves Owner null. When such an item is added to a group's Items, the group's collection
    /// handler adopts it and adds its model.
    /// </summary>
    public DaItemViewModel(DAItem model) : base(model)
    {
      _model = model;
      DeleteCommand = new DelegateCommand(ExecuteDelete, CanDelete);
      _model.Value.ValueChanged += ModelValueChanged;
    }

    /// <summary>
    ///  Конструктор класса, который принимает модель и инициализирует инициализирует VM 
    /// </summary>
    /// <param name="model">Модель, с которой связан VM</param>
    /// <param name="owner">Владелец VM</param>
    public DaItemViewModel(DAItem model, DaGroupViewModel owner) : base(model, owner)
    {
      // The base constructor assigns the owner first, which computes the dotted source before the
      // command and the value subscription are set up.
      _model = model;
      DeleteCommand = new DelegateCommand(ExecuteDelete, CanDelete);
      _model.Value.ValueChanged += ModelValueChanged;
    }
    #endregion

    public virtual DaItemViewModel Copy()
    {
      // Copies the model and builds a view model without an owner, so the copy's source is not
      // recomputed until it is attached to a group.
      return new DaItemViewModel(_model.Copy());
    }

    #region Handling
    private void ExecuteDelete(object parameter)
    {
    }

    private bool CanDelete(object parameter)
    {
      return true;
    }

    private void ModelValueChanged(object? sender, EventArgs e)
    {
      // Time and Value are read live from the model, so raising both makes bound views pick up the
      // new value and its timestamp.
      OnPropertyChanged(nameof(Time));
      OnPropertyChanged(nameof(Value));
    }
    #endregion
  }

}
