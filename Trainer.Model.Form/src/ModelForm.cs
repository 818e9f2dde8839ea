using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using DataAccess.CommonBinding;
using Shared.CustomProgress.ViewModel;
using Shared.Other;
using Trainer.CustomAttributes;
using Trainer.Helpers;
using Trainer.Model.Form.Interface;
using Trainer.Model.Form.ViewModel;
using Trainer.Model.GroupItems;
using Trainer.Model.Item;
using Trainer.Settings;

namespace Trainer.Model.Form;

/// <summary>
/// Модель формы.
/// </summary>
[Serializable]
public sealed class ModelForm
{
  #region Fields

  /// <summary>
  /// Максимально допустимое количество осей панели, для которых можно активировать ФП.
  /// </summary>
  public const byte MaxAVRFaceplatesCount = 8;

  /// <summary>
  /// Параметры программы.
  /// </summary>
  private readonly TrainerEditorSettings _settings = TrainerEditorSettings.Open();

  /// <summary>
  /// Размер формы.
  /// </summary>
  public Size FormSize;

  /// <summary>
  /// ViewModel формы.
  /// </summary>
  [XmlIgnore]
  private IFormViewModel? _viewModel;

  /// <summary>
  /// Конструктор.
  /// </summary>
  private ModelForm()
  {
    Name = "Form";
    Description = Name;
    Groups = [];
    Items = [];
    FormColor = (Color)ColorConverter.ConvertFromString("#c6c6c6");
    FormSize = _settings.DefaultSize;
    ShowBackgroundImage = false;
    UseSelfGroupState = true;
  }

  /// <summary>
  /// Имя формы.
  /// </summary>
  [XLSheetColumn(1, Header = "Форма")]
  public string Name { get; set; }

  /// <summary>
  /// Описание.
  /// </summary>
  public string Description { get; set; }

  /// <summary>
  /// Группы.
  /// </summary>
  [XmlIgnore]
  public List<ModelGroup> Groups { get; set; }

  /// <summary>
  /// Элементы.
  /// </summary>
  [XmlIgnore]
  public List<ModelFormItem> Items { get; set; }

  /// <summary>
  /// Цвет формы.
  /// </summary>
  public Color FormColor { get; set; }

  /// <summary>
  /// Путь до файла фонового изображения формы.
  /// </summary>
  public string BackgroundImageFilePath { get; set; }

  /// <summary>
  /// Отображать фоновое изображение формы.
  /// </summary>
  public bool ShowBackgroundImage { get; set; }

  /// <summary>
  /// Форма обрабатывается как окно.
  /// </summary>
  public bool IsWindowForm { get; set; }

  /// <summary>
  /// Определяет, требуется ли формирование состояния группы по своему собственному условию, или нужно сформировать состояние в результате суммарного состояния внутренних групп. По умолчанию <code>true</code>.
  /// </summary>
  public bool UseSelfGroupState { get; set; }

  /// <summary>
  /// Тэг для представления условий аварии этой формы (в случае обращения к тренажеру).
  /// </summary>
  [Tag]
  public string AlarmConditionSource { get; set; }

  /// <summary>
  /// Тэг для предупреждения условий аварии этой формы (в случае обращения к тренажеру).
  /// </summary>
  [Tag]
  public string WarningConditionSource { get; set; }

  /// <summary>
  /// Тэг для подтверждения аварии (в случае обращения к тренажеру).
  /// </summary>
  [Tag]
  public string AckAlarmSource { get; set; }

  /// <summary>
  /// Тэг для подтверждения условий предупреждения аварии (в случае обращения к тренажеру).
  /// </summary>
  [Tag]
  public string AckWarningSource { get; set; }

  /// <summary>
  /// ViewModel формы.
  /// </summary>
  /// <exception cref="InvalidOperationException"><see cref="_viewModel"/> равен <c>null</c>.</exception>
  [XmlIgnore]
  public IFormViewModel ViewModel
  {
    get
    {
      if (_viewModel is null)
      {
        throw new InvalidOperationException("ModelForm ViewModel is null.");
      }

      return _viewModel;
    }
  }

  /// <summary>
  /// Файл, который был открыт.
  /// </summary>
  [XmlIgnore]
  public string? FileName { get; set; }

  /// <summary>
  /// Получение ViewModel формы.
  /// </summary>
  /// <param name="project">Проект.</param>
  /// <param name="eventsBus">Шина событий.</param>
  /// <returns>ViewModel формы.</returns>
  public IFormViewModel GetViewModel(Model.ViewModel.BaseViewModel project, WeakEventsBus eventsBus)
  {
    _viewModel = new FormViewModel(this, project, eventsBus);

    return _viewModel;
  }

  /// <summary>
  /// Сохранение.
  /// </summary>
  /// <param name="progressViewModel">ViewModel прогресса.</param>
  public void Save(ProgressViewModel? progressViewModel)
  {
    bool canceled;

    Save(out canceled);
    if (progressViewModel is not null)
    {
      if (canceled)
      {
        progressViewModel.CancelCommand.Execute(null);
      }

      progressViewModel.IncrementProgress();
      progressViewModel.Text = Name;
    }
  }

  /// <summary>
  /// Сохранение.
  /// </summary>
  /// <param name="canceled">Сохранение отменено.</param>
  public void Save(out bool canceled)
  {
    canceled = false;
    if (!string.IsNullOrEmpty(FileName))
    {
      try
      {
        SerializeHelperXML.Serialize(this, typeof(ModelForm), FileName);
      }
      catch (Exception ex)
      {
        if (MessageBox.Show(ex.Message + Environment.NewLine + "Продолжить?",
          "Запись " + FileName,
          MessageBoxButton.OKCancel,
          MessageBoxImage.Warning) == MessageBoxResult.Cancel)
        {
          canceled = true;

          return;
        }
      }
    }

    foreach (var group in Groups)
    {
      group.Save(out canceled);
      if (canceled)
      {
        return;
      }
    }

    foreach (var item in Items)
    {
      item.Save(out canceled);
      if (canceled)
      {
        return;
      }
    }
  }

  /// <summary>
  /// Копирование.
  /// </summary>
  /// <returns>Копия.</returns>
  public ModelForm Copy()
  {
    var copyModelForm = new ModelForm
    {
      Name = Name,
      Description = Description,
      FormColor = FormColor,
      FormSize = FormSize,
      BackgroundImageFilePath = BackgroundImageFilePath,
      ShowBackgroundImage = ShowBackgroundImage,
      IsWindowForm = IsWindowForm,
      UseSelfGroupState = UseSelfGroupState,
      AlarmConditionSource = AlarmConditionSource,
      WarningConditionSource = WarningConditionSource,
      AckAlarmSource = AckAlarmSource,
      AckWarningSource = AckWarningSource,
    };

    foreach (var group in Groups)
    {
      copyModelForm.Groups.Add(group.Copy());
    }

    foreach (var item in Items)
    {
      copyModelForm.Items.Add(item.Copy());
    }

    return copyModelForm;
  }

  /// <summary>
  /// Удаление.
  /// </summary>
  public void Remove()
  {
    if (File.Exists(FileName))
    {
      try
      {
        File.Delete(FileName!);

        foreach (var group in Groups)
        {
          group.Remove();
        }

        foreach (var item in Items)
        {
          item.Remove();
        }

        var pathForm = Path.GetDirectoryName(FileName!);

        Directory.Delete(pathForm!);
      }
      catch (Exception)
      { }
    }
  }

  /// <summary>
  /// Возвращает новый экземпляр класса <see cref="ModelForm"/>.
  /// </summary>
  /// <param name="projectPath">Путь, по которому будет размещен файл модели формы.</param>
  /// <param name="formName">Имя файла модели формы.</param>
  /// <returns>Новый экземпляр класса <see cref="ModelForm"/>.</returns>
  public static ModelForm New(string projectPath, string formName)
  {
    var name = Path.GetFileNameWithoutExtension(formName);
    var model = new ModelForm
    {
      Name = name,
      Description = name
    };

    model.FileName = Path.Combine(Path.Combine(projectPath, name), formName);

    return model;
  }

  /// <summary>
  /// Открывает файл модели формы.
  /// </summary>
  /// <param name="filename">Путь до файла.</param>
  /// <param name="progressViewModel">Прогресс выполнения.</param>
  /// <param name="openStagesAllowed">Стадии открытия, которые разрешено выполнить.</param>
  /// <returns>Новый экземпляр класса <see cref="ModelForm"/>.</returns>
  public static ModelForm? Open(string filename, ProgressViewModel progressViewModel, OpenStages openStagesAllowed = OpenStages.All)
  {
    ModelForm? model = null;
    if (!string.IsNullOrEmpty(filename))
    {
      if (SerializeHelperXML.Deserialize(typeof(ModelForm), filename) is ModelForm openedModel)
      {
        openedModel.FileName = filename;
        model = openedModel;
        progressViewModel.IncrementProgress();
        progressViewModel.Text = openedModel.Name;

        if (openStagesAllowed.HasFlag(OpenStages.Items))
        {
          model.OpenGroups(progressViewModel);
          model.OpenItems(progressViewModel);
        }
      }
    }

    return model;
  }

  /// <summary>
  /// Переименование формы.
  /// </summary>
  /// <param name="formName">Новое имя файла формы.</param>
  public void Rename(string formName)
  {
    try
    {
      var oldPath = Path.GetDirectoryName(FileName!);
      var newPath = Path.Combine(Path.GetDirectoryName(oldPath!)!, Path.GetFileNameWithoutExtension(formName));

      if (File.Exists(FileName))
      {
        SerializeHelperXML.Serialize(this, typeof(ModelForm), FileName!);

        var newFilename = Path.Combine(oldPath!, formName);

        File.Move(FileName!, newFilename);

        Directory.Move(oldPath!, newPath);
      }

      FileName = Path.Combine(newPath, formName);
      ActualizesFileNameGroups();
      ActualizesFileNameItems();
    }
    catch (Exception ex)
    {
      MessageBox.Show(ex.Message, "Переименование " + Name, MessageBoxButton.OK, MessageBoxImage.Warning);
    }
  }

  /// <summary>
  /// Получить все привязки (Binding).
  /// </summary>
  /// <returns>Все привязки (Binding).</returns>
  public TagBinding[] GetAllBindings()
  {
    var tagBindings = new List<TagBinding>();

    foreach (var group in Groups)
    {
      tagBindings.AddRange(group.GetAllBindings());
    }

    foreach (var item in Items)
    {
      tagBindings.AddRange(item.GetAllBindings());
    }

    return [.. tagBindings];
  }

  /// <summary>
  /// Создание нового элемента и добавление его в модель формы.
  /// </summary>
  /// <typeparam name="T">Тип создаваемого элемента.</typeparam>
  /// <param name="itemName">Имя создаваемого элемента.</param>
  /// <returns>Новый элемент.</returns>
  public ModelFormItem NewItem<T>(string itemName)
    where T : ModelFormItem, new()
  {
    var itemModel = ModelFormItem.New<T>(Path.GetDirectoryName(FileName!)!, itemName);

    Items.Add(itemModel);

    return itemModel;
  }

  /// <summary>
  /// Создание новой группы.
  /// </summary>
  /// <param name="groupName">Имя создаваемой группы.</param>
  /// <returns>Новая группа.</returns>
  public ModelGroup NewGroup(string groupName) => ModelGroup.New(Path.GetDirectoryName(FileName!)!, groupName);

  /// <summary>
  /// Загрузить группы, которые находятся в текущей в форме.
  /// </summary>
  /// <param name="progressViewModel">Прогресс выполнения.</param>
  public void OpenGroups(ProgressViewModel progressViewModel)
  {
    var directoryForForm = Path.GetDirectoryName(FileName!)!;
    foreach (var groupPath in Directory.EnumerateDirectories(directoryForForm))
    {
      var directory = Path.GetFileName(groupPath);
      var filename = Directory.EnumerateFiles(groupPath)
        .Where(e => Path.GetExtension(e) == ".group")
        .FirstOrDefault(e => directory == Path.GetFileNameWithoutExtension(e));

      if (!string.IsNullOrEmpty(filename))
      {
        var model = ModelGroup.Open(filename, progressViewModel);
        if (model is not null)
        {
          Groups.Add(model);
        }
      }

      if (progressViewModel.Canceled)
      {
        return;
      }
    }
  }

  /// <summary>
  /// Загрузить элементы, которые находятся в текущей группе.
  /// </summary>
  /// <param name="progressViewModel">Прогресс выполнения.</param>
  public void OpenItems(ProgressViewModel progressViewModel)
  {
    var directoryForForm = Path.GetDirectoryName(FileName!)!;

    foreach (var file in Directory.EnumerateFiles(directoryForForm).Where(e => Path.GetExtension(e) == ".item"))
    {
      var model = ModelFormItem.Open(file, progressViewModel);
      if (model is not null)
      {
        Items.Add(model);
      }
    }
  }

  /// <summary>
  /// Актуализировать пути до файла, в которых сериализованы группы.
  /// </summary>
  private void ActualizesFileNameGroups()
  {
    var directoryForForm = Path.GetDirectoryName(FileName!)!;

    // Если файл модели формы существует, значит переименование не требуется, так как FileName файла группы будет таким же.
    if (File.Exists(FileName))
    {
      // Так как директории групп на название групп не завязаны, то их нужно заново проиндексировать.
      foreach (var group in Groups)
      {
        var groupFileName = Directory.EnumerateFiles(Path.Combine(directoryForForm, group.Name))
          .FirstOrDefault(e => Path.GetExtension(e) == ".group");
        if (!string.IsNullOrEmpty(groupFileName))
        {
          group.FileName = groupFileName;
        }

        group.ActualizesFileNameItems();
      }
    }
    else
    {
      foreach (var group in Groups)
      {
        var directoryForGroup = Path.Combine(directoryForForm, group.Name);

        group.FileName = Path.Combine(directoryForGroup, group.Name + ".group");
        group.ActualizesFileNameItems();
      }
    }
  }

  /// <summary>
  /// Актуализировать пути до файла, в которых сериализованы элементы.
  /// </summary>
  private void ActualizesFileNameItems()
  {
    var directory = Path.GetDirectoryName(FileName!)!;

    // Если файл модели формы существует, значит переименование не требуется, так как FileName файла элемента будет таким же.
    if (File.Exists(FileName))
    {
      // Так как директории элементов завязаны на название элементов, то их переименование не требуется.
      var arrayItemPath = Directory.EnumerateFiles(directory).Where(itemPath => Path.GetExtension(itemPath) == ".item");
      foreach (var item in Items)
      {
        var itemFile = arrayItemPath.FirstOrDefault(itemPath => item.Name == Path.GetFileNameWithoutExtension(itemPath));
        if (!string.IsNullOrEmpty(itemFile))
        {
          item.FileName = itemFile;
        }
        else
        {
          item.FileName = Path.Combine(directory, item.Name + ".item");
        }
      }
    }
    else
    {
      foreach (var item in Items)
      {
        item.FileName = Path.Combine(directory, item.Name + ".item");
      }
    }
  }

  /// <summary>
  /// Перемещение элементов в группу.
  /// </summary>
  /// <param name="group">Группа для перемещения элемента.</param>
  /// <param name="items">Перемещаемые элементы.</param>
  public void MoveItemsToGroup(ModelGroup group, IEnumerable<Item.ViewModel.BaseFormItemViewModel> items)
  {
    if (File.Exists(FileName))
    {
      try
      {
        var directoryForForm = Path.GetDirectoryName(FileName!)!;
        var directoryForGroup = Path.Combine(directoryForForm, group.Name);

        foreach (var item in items)
        {
          var newItemFileName = Path.Combine(directoryForGroup, Path.GetFileName(item.FileName));

          // Если файл существует, нужно переместить его
          if (File.Exists(item.FileName))
          {
            // Если файл группы не существует, нужно его сначала сериализовать
            if (!File.Exists(group.FileName))
            {
              // Если файл не существует, значит сериализация не проводилась, будем считать, что группа изменена.
              SerializeHelperXML.Serialize(group, typeof(ModelGroup), group.FileName);
            }

            File.Move(item.FileName, newItemFileName);
          }
          else
          {
            item.FileName = newItemFileName;
          }
        }

        group.ActualizesFileNameItems();
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, "Перемещение элементов в группу " + group.Name, MessageBoxButton.OK, MessageBoxImage.Warning);
      }
    }
  }

  /// <summary>
  /// Перемещение элементов из группы.
  /// </summary>
  /// <param name="group">Группа, из которой перемещается элемент.</param>
  public void MoveItemsFromGroup(ModelGroup group)
  {
    // Если файл существует, значит элемент находится в файлах, нужно переименовать его и переместить в общую директорию
    if (File.Exists(FileName))
    {
      try
      {
        var directoryForForm = Path.GetDirectoryName(FileName!)!;

        foreach (var item in group.Items)
        {
          // Имя файла без директорий
          var itemFileName = Path.GetFileName(item.FileName);

          // Формируем путь для перемещения элемента
          var newItemFilePath = Path.Combine(directoryForForm, itemFileName);

          // Если файл существует, то необходимо переименовать файл и элемент в это имя
          if (File.Exists(newItemFilePath))
          {
            // Файл существует, необходимо переименовать файл и название в файле
            // формируем новое имя файла, имя уже последнее, то расширение можно не добавлять
            var newItemFile = group.Name + "_" + itemFileName;

            newItemFilePath = Path.Combine(directoryForForm, newItemFile);

            item.ViewModel.Name = Path.GetFileNameWithoutExtension(newItemFile);
          }

          // Если файл не существует, то он не сохранен и не требует перемещения, только изменения пути.
          if (File.Exists(item.FileName))
          {
            File.Move(item.FileName, newItemFilePath);
          }
        }

        ActualizesFileNameItems();
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, "Перемещение элементов из группы " + group.Name, MessageBoxButton.OK, MessageBoxImage.Warning);
      }
    }
  }

  #endregion
}
