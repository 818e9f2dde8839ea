using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Windows.Media;
using Shared.MvvmHelpers;
using Trainer.Alarm.Storage;
using Trainer.CustomEventArgs;
using Trainer.GroupIndicator.Interfaces;
using Trainer.Helpers;
using Trainer.Model.Form.Interface;
using Trainer.Model.GroupItems.ViewModel;
using Trainer.Model.Interface;
using Trainer.Model.Item.Interfaces;
using Trainer.Model.Item.ViewModel;
using Trainer.Model.ViewModel;

namespace Trainer.Model.Form.ViewModel;

/// <summary>
/// ViewModel формы.
/// </summary>
public class BaseFormViewModel : BaseViewModel, IFormViewModel
{
  #region Fields

  /// <summary>
  /// HashSet элементов.
  /// </summary>
  protected HashSet<string> _itemsHash = [];

  /// <summary>
  /// Шина событий.
  /// </summary>
  private readonly WeakEventsBus? _eventsBus;

  /// <summary>
  /// Конструктор.
  /// </summary>
  public BaseFormViewModel()
  {
    CloseTabCommand = new ViewCommand(ExecuteCloseTabCommand);
    MouseLeftButtonDownCommand = new ViewCommand(ExecuteMouseLeftButtonDownCommand);
    OwnHierarchy = [];
  }

  /// <summary>
  /// Конструктор.
  /// </summary>
  /// <param name="eventsBus">Шина событий.</param>
  public BaseFormViewModel(WeakEventsBus eventsBus) : this() => _eventsBus = eventsBus;

  /// <summary>
  /// Событие удаления.
  /// </summary>
  public event EventHandler? RemovedEvent;

  /// <summary>
  /// Событие вычисления параметров, связанных с авариями и предупреждениями.
  /// </summary>
  public event EventHandler<AlarmItemSignsEventArgs>? EvaluatedAlarmSignsEvent;

  /// <summary>
  /// Событие переименования.
  /// </summary>
  public event EventHandler<RenamedEventArgs>? RenamedEvent;

  /// <summary>
  /// Событие изменения описания.
  /// </summary>
  public event EventHandler? DescriptionChangedEvent;

  /// <summary>
  /// Описание.
  /// </summary>
  public virtual string Description { get; set; }

  /// <summary>
  /// Цвет формы.
  /// </summary>
  public virtual Color FormColor { get; set; }

  /// <summary>
  /// Ширина формы.
  /// </summary>
  public virtual double FormWidth { get; set; }

  /// <summary>
  /// Высота формы.
  /// </summary>
  public virtual double FormHeight { get; set; }

  /// <summary>
  /// Путь до файла фонового изображения формы.
  /// </summary>
  public virtual string BackgroundImageFilePath { get; set; }

  /// <summary>
  /// Возможность отображать до фонового изображения.
  /// </summary>
  public virtual bool ShowBackgroundImage { get; set; }

  /// <summary>
  /// Доступность опции возможность отображать до фонового изображения.
  /// </summary>
  public virtual bool ShowBackgroundImageAvailable { get; set; }

  /// <summary>
  /// Используются полные пути.
  /// </summary>
  public virtual bool UsingFullPaths { get; set; }

  /// <summary>
  /// Форма обрабатывается как окно.
  /// </summary>
  public virtual bool IsWindowForm { get; set; }

  /// <summary>
  /// Кисть заднего фона формы.
  /// </summary>
  public virtual Brush FormBackgroundBrush { get; set; }

  /// <summary>
  /// Определяет, была ли сформирована авария, которую требует квитирования.
  /// </summary>
  public virtual bool AttentionValue { get; protected set; }

  /// <summary>
  /// Форма имеет аварию.
  /// </summary>
  public virtual bool HasAlarm { get; protected set; }

  /// <summary>
  /// Самая приоритетная реализовавшаяся авария.
  /// </summary>
  public virtual AlarmItem? MostImportantActiveAlarm { get; protected set; }

  /// <summary>
  /// GroupIndicator.
  /// </summary>
  public virtual IGroupIndicatorViewModel GroupIndicator { get; set; }

  /// <summary>
  /// Элементы формы.
  /// </summary>
  public ObservableCollection<GroupViewModel> Groups { get; protected set; } = [];

  /// <summary>
  /// Элементы формы.
  /// </summary>
  public ObservableCollection<IFormItemViewModel> Items { get; protected set; } = [];

  /// <summary>
  /// Коллекция дерева элементов. Все вложенные элементы (элементы, которые лежат в группах или в других элементах). Можно сравнить с отображением проекта.
  /// </summary>
  public ObservableCollection<BaseViewModel> TreeItems { get; protected set; } = [];

  /// <summary>
  /// Коллекция элементов на подложке. Все главные элементы: элементы и группы. Можно сравнить с отображением формы.
  /// </summary>
  public ObservableCollection<IFormItemViewModel> CanvasItems { get; protected set; } = [];

  /// <summary>
  /// Коллекция всех форм проекта.
  /// </summary>
  public ObservableCollection<IFormViewModel> ProjectForms { get; set; } = [];

  /// <summary>
  /// Формы, в которые входит та форма, которая является владельцем.
  /// </summary>
  public List<IFormViewModel> OwnHierarchy { get; set; }

  /// <summary>
  /// Форма, которая содержит элемент "this".
  /// </summary>
  public IFormViewModel? Owner { get; set; }

  /// <summary>
  /// Имя файла.
  /// </summary>
  public virtual string? FileName { get; }

  /// <summary>
  /// Команда определяет, был ли оказан левый щелчок элементом управления кнопкой мыши.
  /// </summary>
  public ICommand MouseLeftButtonDownCommand { get; set; }

  /// <summary>
  /// Создание нового элемента.
  /// </summary>
  public ICommand NewItemCommand { get; set; }

  /// <summary>
  /// Закрытие вкладки.
  /// </summary>
  public ICommand CloseTabCommand { get; set; }

  /// <summary>
  /// Вставка копированного элемента.
  /// </summary>
  public ICommand PasteCommand { get; set; }

  /// <summary>
  /// Переименование узла дерева.
  /// </summary>
  public ICommand RenameCommand { get; set; }

  /// <summary>
  /// Удаление узла дерева.
  /// </summary>
  public ICommand RemoveCommand { get; set; }

  /// <summary>
  /// Сохранение формы в указанном проекте.
  /// </summary>
  /// <param name="projectFileName">Путь до проекта.</param>
  public virtual void Save(string projectFileName)
  { }

  /// <summary>
  /// Копирование формы.
  /// </summary>
  /// <returns>Копия формы.</returns>
  public virtual BaseFormViewModel Copy()
  {
    var copyForm = new BaseFormViewModel(_eventsBus!)
    {
      Name = Name,
      Description = Description,
      FormColor = FormColor,
      FormWidth = FormWidth,
      FormHeight = FormHeight,
      BackgroundImageFilePath = BackgroundImageFilePath,
      ShowBackgroundImage = ShowBackgroundImage,
      IsWindowForm = IsWindowForm,
    };

    foreach (var groupViewModel in Groups)
    {
      var copyGroupViewModel = groupViewModel.Copy();

      copyForm.Groups.Add(copyGroupViewModel);
      copyForm.TreeItems.Add(copyGroupViewModel);
    }

    foreach (BaseFormItemViewModel itemViewModel in Items.OfType<BaseFormItemViewModel>())
    {
      var copyItemViewModel = itemViewModel.Copy();

      copyForm.Items.Add(copyItemViewModel);
      copyForm.TreeItems.Add(copyItemViewModel);
      copyForm.CanvasItems.Add(copyItemViewModel);
    }

    return copyForm;
  }

  /// <summary>
  /// Добавление формы в коллекцию форм.
  /// </summary>
  /// <param name="forms">Коллекция форм.</param>
  public virtual void AddModelTo(List<ModelForm> forms)
  { }

  /// <summary>
  /// Удаление формы в коллекции форм.
  /// </summary>
  /// <param name="forms">Коллекция форм.</param>
  public virtual void RemoveModelFrom(List<ModelForm> forms)
  { }

  /// <summary>
  /// Квитировать.
  /// </summary>
  public virtual void Acknowledge()
  {
  }

  /// <summary>
  /// Проверка наличия файла элемента в проекте.
  /// </summary>
  /// <param name="itemFullName">Полное имя файла элемента.</param>
  /// <returns><see langword="true"/>, если в проекте уже существует такой элемент (то есть такой файл). Иначе <see langword="false"/>.</returns>
  public bool ContainsItem(string itemFullName) => _itemsHash.Contains(itemFullName);

  /// <summary>
  /// Вычислить параметры, связанные с авариями и предупреждениями.
  /// </summary>
  public virtual void EvaluateAttentionValue()
  { }

  /// <summary>
  /// Создать мини-тренд.
  /// </summary>
  /// <param name="itemViewModel">ViewModel элемента.</param>
  public virtual void CreateMiniTrend(IFormItemViewModel itemViewModel)
  { }

  /// <summary>
  /// Получение полного пути до формы.
  /// </summary>
  /// <returns>Полный путь до формы.</returns>
  public override string GetLocation() => Description;

  /// <summary>
  /// Перегрузка системного метода.
  /// </summary>
  /// <returns>Строку «Form».</returns>
  public override string ToString() => "Form";

  /// <summary>
  /// Исполнение команды закрытия вкладки.
  /// </summary>
  /// <param name="parameter">Команда очень старается, но не может передать в метод ничего в данном случае.</param>
  private void ExecuteCloseTabCommand(object? parameter) => _eventsBus!.OnFormCloseTabEvent(this, EventArgs.Empty);

  /// <summary>
  /// Обработчик нажатия кнопки мыши.
  /// </summary>
  /// <param name="parameter">Аргументы события нажатия кнопки мыши.</param>
  private void ExecuteMouseLeftButtonDownCommand(object? parameter)
  {
    if (UsedInViewer)
    {
      if (parameter is MouseButtonEventArgs mouseButtonEventArgs
          && mouseButtonEventArgs.LeftButton == MouseButtonState.Pressed
          && mouseButtonEventArgs.ClickCount == 1
          && !string.IsNullOrEmpty(Name))
      {
        _eventsBus!.OnTransitionToFormEvent(this, new TransitionToFormEventArgs(Name));
      }
    }
  }

  /// <summary>
  /// Вызов события удаления.
  /// </summary>
  protected void OnRemovedEvent() => RemovedEvent?.Invoke(this, EventArgs.Empty);

  /// <summary>
  /// Вызов события вычисления параметров, связанных с авариями и предупреждениями.
  /// </summary>
  protected void OnEvaluatedAlarmSignsEvent()
  {
    var eventArgs = new AlarmItemSignsEventArgs
    {
      AttentionValue = AttentionValue,
      HasAlarm = HasAlarm,
      MostImportantActiveAlarm = MostImportantActiveAlarm
    };

    EvaluatedAlarmSignsEvent?.Invoke(this, eventArgs);
  }

  /// <summary>
  /// Вызов события переименования.
  /// </summary>
  /// <param name="oldName">Старое имя.</param>
  /// <param name="newName">Новое имя.</param>
  protected void OnRenamedEvent(string oldName, string newName) => RenamedEvent?.Invoke(this, new RenamedEventArgs(oldName, newName));

  /// <summary>
  /// Вызов события изменения описания.
  /// </summary>
  protected void OnDescriptionChangedEvent() => DescriptionChangedEvent?.Invoke(this, EventArgs.Empty);

  /// <summary>
  /// Развернуть по иерархии.
  /// </summary>
  /// <param name="viewModel">ViewModel дерева.</param>
  public override void Expand(IBaseViewModel viewModel) => Expanded = true;

  #endregion
}
