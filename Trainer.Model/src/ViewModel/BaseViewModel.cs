using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Collections.Generic;
using System.Timers;

using Shared.MvvmHelpers;
using Shared.FileUtils;
using Trainer.Model.Interface;
using Trainer.Settings;

namespace Trainer.Model.ViewModel
{
    /// <summary>
    /// Базовый класс для всех датчиков.
    /// Ответственность: Реализовывать интерфейс <see cref="ViewModelBase"/>.
    /// </summary>
    public class BaseViewModel : ViewModelBase, IBaseViewModel
    {
        /// <summary>
        /// Представляет класс управления приложением.
        /// </summary>
        protected static readonly TrainerEditorSettings _settings = TrainerEditorSettings.Open();

        /// <summary>
        /// Представляет класс управления приложением.
        /// </summary>
        protected static readonly TrainerViewerSettings _settingsViewer = TrainerViewerSettings.Open();

        /// <summary>
        /// Хранит коллекцию выделенности
        /// </summary>
        protected bool _selected;

        /// <summary>
        /// Значение – открыт или закрыт
        /// </summary>
        private bool _expanded;

        /// <summary>
        /// Короткое название
        /// </summary>
        public virtual string Name { get; set; }

        /// <summary>
        /// Имя представляемой сущности
        /// </summary>
        public virtual string ItemName { get; }

        /// <summary> Возвращает или задает значение, указывающее, выделен ли отдельный элемент в <see cref="TreeView"/>. Используется для поиска сущности в навигации. </summary>
        public virtual bool Selected 
        {
            get => _selected; 
            set
            {
                if (_selected != value)
                {
                    SetValue(ref _selected, value);
                }
            }
        }

        /// <summary> Возвращает или задает значение, указывающее, открыт ли в настоящее время отдельный элемент в <see cref="TreeView"/>. Используется для открытия сущности в навигации. </summary>
        public virtual bool Expanded 
        { 
            get => _expanded;
            set => SetValue(ref _expanded, value);
        }

        /// <summary> Возвращает или задает значение , Является ли сущность группой. </summary>
        public virtual bool IsItem => false;

        /// <summary> Возвращает или задает значение , Является ли сущность формой. </summary>
        public virtual bool IsForm => false;

        /// <summary> Возвращает или задает значение , Является ли сущность группой. </summary>
        public virtual bool IsGroup => false;

        /// <summary> Возвращает или задает значение , Родителя сущности. </summary>
        public virtual BaseViewModel? Parent { get; set; }

        /// <summary> Событие изменения родителя </summary>
        public event EventHandler? ParentChanged;

        /// <summary>
        /// Возвращает или задает значение, указывающее, что необходимо мргать сигнализация. Используется как отдельный сигнал о тревоге.
        /// </summary>
        public static Timer? OneSecondPulseTimer { get; set; }

        /// <summary> Значение для синхронизации мигания сигнализации. Приходит с главного окна. Можно было бы подписаться на событие, однако, приходится подписываться при каждом создании группы. Срабатывает более часто, чем обновление свойства. </summary>
        public static bool Blink { get; set; }

        /// <summary>
        /// Возвращает или задает значения, применяется ли класс в редакторе.
        /// </summary>
        public static bool UsedInEditor { get; set; }

        /// <summary>
        /// Возвращает или задает значения, применяется ли класс в плеере.
        /// </summary>
        public static bool UsedInViewer { get; set; }

        /// <summary>
        /// Возвращает или задает максимальное количество показываемых фейсплейтов, которые выводятся в окно. Глобальная настройка
        /// </summary>
        public static byte GlobalMaxShowedFaceplates { get; set; }

        /// <summary>
        /// Возвращает или задает максимальное количество привязанных фейсплейтов, которые выводятся на форму (закрепленные фейсплейты). Глобальная настройка
        /// </summary>
        public static byte GlobalMaxPinnedFaceplates { get; set; }

        /// <summary> Глобальное свойство, блокируются ли все элементы. </summary>
        public static bool IsGlobalLockedItems { get; set; }

        /// <summary>
        /// Возвращает и задает представление формы редактора.
        /// </summary>
        public static IEditorMainViewModel EditorMainViewModel { get; set; }

        /// <summary>
        /// Возвращает и задает команду для перехода к динамическому объекту
        /// </summary>
        public ICommand GoToCommand { get; set; }
        
        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="BaseViewModel"/>.
        /// </summary>
        public BaseViewModel()
        {
            if (UsedInViewer)
            {
                GoToCommand = new ViewCommand(ExecuteGoToCommand, CanExecuteGoToCommand);

                if (OneSecondPulseTimer == null)
                {
                    OneSecondPulseTimer = new Timer(1000);
                }
                else
                {
                    OneSecondPulseTimer.Interval = 1000;
                }

                if (!OneSecondPulseTimer.Enabled)
                {
                    OneSecondPulseTimer.Start();
                }
            }
        }

        /// <summary>
        /// Перемещает элементы ихображения <see cref="ContentControl"/>
        /// </summary>
        /// <param name="offset">Смещение курсора</param>
        public virtual void MoveCanvasContent(Point offset)
        {
        }

        /// <summary>
        /// Закрывает форму с сохранением проекта
        /// </summary>
        public virtual void CloseWindowForm()
        {
        }

        /// <summary>
        /// Выделяет все элементы <see cref="TreeView"/> как не выделенные.
        /// </summary>
        public virtual void UnselectItems()
        {
        }

        /// <summary>
        /// Возвращает строку пути для формы внутри проекта.
        /// </summary>
        public string GetPathInsideProject()
        {
            return Parent != null ? $@"{Parent.GetPathInsideProject()}\" + Name : Name;
        }

        /// <summary>
        /// Возвращает строку локации для группы.
        /// </summary>
        public virtual string GetLocation()
        {
            return Name;
        }

        /// <summary>
        /// Получает объект элемента <see cref="BaseViewModel"/> по строке пути.
        /// </summary>
        /// <param name="itemPath">Путь.</param>
        /// <returns>Возвращает дочерний элемент <see cref="BaseViewModel"/></returns>
        public virtual BaseViewModel? GetItem(string itemPath)
        {
            return default;
        }

        /// <summary>
        /// Вызывает панельку с настройками копирования анимации. Поля вознаграждения окрашиваются в зависимости от совпадения типов.
        /// </summary>
        public virtual void ShowCopyItemSettings(BaseViewModel viewModel)
        {
        }

        /// <summary>
        /// Вызывает панельку с настройками копирования фейсплейтов. Поля вознаграждения окрашиваются в зависимости от совпадения типов.
        /// </summary>
        public virtual void ShowCopyFaceplateSettings(BaseViewModel viewModel)
        {
        }

        /// <summary>
        /// Возвращает формы из проекта в список всех форм.
        /// </summary>
        /// <returns>Коллекция с формами</returns>
        public virtual List<BaseViewModel> GetForms()
        {
            return new List<BaseViewModel>();
        }

        /// <summary>
        /// Возвращает группы из проекта в список всех групп.
        /// </summary>
        /// <returns>Коллекция с формами</returns>
        public virtual List<BaseViewModel> GetGroups()
        {
            return new List<BaseViewModel>();
        }

        /// <summary>
        /// Открывает выделенный элемент
        /// </summary>
        public virtual BaseViewModel? ShowSelectedItem()
        {
            return default;
        }

        /// <summary>
        /// Возвращает форму по имени
        /// </summary>
        /// <param name="formName">Имя формы.</param>
        public virtual BaseViewModel? GetForm(string formName)
        {
            return default;
        }

        /// <summary>
        /// Группирует элемент на текущей форме
        /// </summary>
        public virtual void Grouping()
        {
        }

        public virtual void Ungroup(object group)
        {

        }

        /// <summary> Удаляет выбранные элементы с формы <see cref="FormViewModel"/> </summary>
        public virtual void RemoveCanvasItem(BaseViewModel viewModel)
        {
        }

        /// <summary> Добавляет выбранные элементы из окна навигации на форму <see cref="FormViewModel"/> </summary>
        public virtual void AddCanvasItem(BaseViewModel viewModel)
        {
        }

        /// <summary>
        /// Вызывает фейсплейт для выделенного датчика
        /// </summary>
        public virtual void ShowFaceplate()
        {
        }

        /// <summary>
        /// Получает фейсплейт.
        /// </summary>
        /// <returns>Возвращает фейсплейт.</returns>
        public virtual ViewModelBase? GetFaceplate()
        {
            return default;
        }

        /// <summary>
        /// Вызывает окно подтверждения с переходом на форму с текущей и подтверждением тревог
        /// </summary>
        public virtual void ShowAck()
        {
        }

        /// <summary>
        /// Удаляет ресурс. Устанавоивает путь пустым и регистрирует событие удаления.
        /// </summary>
        public virtual void ItemRemovedHandler(object sender)
        {
        }

        /// <summary>
        /// Открывает вкладку с формой. Полезно при ассинхронности создания элемента <see cref="ViewModelBase"/> и загрузках вложенных элементов.
        /// </summary>
        public virtual void OpenTabFormHandler(object sender)
        {
        }

        /// <summary>
        /// Переименовывает существующий ресурс. Устанавоивает имя. Удаляем старое имя и регистрирует событие удаления, добавляем новое имя и регистрирует событие регистрации.
        /// </summary>
        public virtual void RenameItemHandler(object sender)
        {
        }

        /// <summary>
        /// Определяет, может ли текущий элемент выполнить команду перехода.
        /// </summary>
        /// <param name="parameter">Параметр команды.</param>
        /// <returns><c>true</c>, если команду можно выполнить, в противном случае <c>false</c>.</returns>
        protected virtual bool CanExecuteGoToCommand(object parameter)
        {
            return false;
        }

        /// <summary>
        /// Выполняет команду перехода.
        /// </summary>
        /// <param name="parameter">Параметр команды.</param>
        protected virtual void ExecuteGoToCommand(object parameter)
        {
        }

        /// <summary>
        /// Вызывает событие изменения родителя.
        /// </summary>
        public void OnParentChanged()
        {
            ParentChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary> Открыть, развернуть, отрыть обратную связь, если добрались до корня в поиске </summary>
        public virtual void Expand(IBaseViewModel viewModel)
        {
        }

        /// <summary>
        /// Преобразует путь.
        /// </summary>
        /// <param name="path">Путь.</param>
        /// <param name="usingFullPaths">Флаг использования полных путей.</param>
        /// <returns>Возвращает преобразованный путь. Относительный или полный в зависимости от флага</returns>
        public static string? ConvertPath(string path, bool usingFullPaths)
        {
            if (Path.IsPathRooted(path))
            {
                if (!usingFullPaths)
                {
                    if (UsedInViewer)
                    {
                        return FileUtils.GetRelativePath(path, _settingsViewer.Project!);
                    }
                    else
                    {
                        return FileUtils.GetRelativePath(path, _settings.LastOpenedProject!);
                    }
                }
            }
            else
            {
                if (usingFullPaths)
                {
                    return GetFullPath(path);
                }
            }
            return path;
        }

        /// <summary>
        /// Преобразует относительный путь в полный.
        /// </summary>
        /// <param name="path">Путь.</param>
        /// <returns>Полный путь к проекту.</returns>
        public static string GetFullPath(string path)
        {
            if (string.IsNullOrEmpty(path) || Path.IsPathRooted(path))
            {
                return path;
            }
            else
            {
                if (UsedInViewer)
                {
                    return Path.GetFullPath(Path.Combine(_settingsViewer.Project!, path));
                }
                else
                {
                    return Path.GetFullPath(Path.Combine(_settings.LastOpenedProject!, path));
                }
            }
        }
    }
}
