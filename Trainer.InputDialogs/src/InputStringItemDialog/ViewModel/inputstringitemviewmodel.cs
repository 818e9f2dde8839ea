/*
 * Drives the dialog that asks for a name together with a form element type. The static constructor
 * collects ModelFormItem subclasses once per process. Each instance wires up the shared groups, so
 * checking or unchecking one calls UpdateItems, which creates every type that some checked group
 * includes and selects the first. Selecting an element proposes a free name from its Name until
 * the user edits the text by a single character. Save stays disabled until an element is selected
 * and the name is non-empty, not forbidden and free of invalid file-name characters.
 */
using Trainer.Helpers;
using Trainer.InputDialogs.InputStringItemDialog.View;
using Trainer.Model.Interface;
using Trainer.Model.Item;
using Trainer.Model.Item.Interfaces;
using Shared.MvvmHelpers;
using Model = Trainer.Model;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Input;
using Shared.Reflection.Helpers;

namespace Trainer.InputDialogs.InputStringItemDialog.ViewModel
{
	/// <summary>
	/// Представляет вью-модель окна ввода строки с выбором дополнительного параметра
	/// </summary>
	public sealed partial class InputStringItemViewModel : ViewModelBase
	{
		/// <summary>
		/// Возваращает строку с учетом фильтров
		/// </summary>
		/// <returns></returns>
		public string GetString()
		{
			// The window sets CloseAction in its constructor, so only Save closes it with
			// DialogResult true; closing it any other way makes ShowDialog return false.
			var inputStringDialog = new InputStringItemView(this)
			{
				Owner = Application.Current.MainWindow
			};

			var result = inputStringDialog.ShowDialog();

			if (result.HasValue && result.Value == true)
			{
				return Text;
			}

			// A saved name is never empty, so an empty result means the dialog was cancelled.
			return string.Empty;
		}

		/// <summary>
		/// Статический конструктор
		/// </summary>
		static InputStringItemViewModel()
		{
			_itemTypes = new List<Type>();

			_invalidFileNameChars = System.IO.Path.GetInvalidFileNameChars();

			_itemTypes.Clear();

			_itemTypes.AddRange(Types.GetAllSubclassOf(typeof(Model.Item.ModelFormItem)));
		}

		/// <summary>
		/// Очищает установленные значения
		/// </summary>
		public void Clear()
		{

		}

		/// <summary>
		/// Может ли выполняться команда сохранения
		/// </summary>
		/// <param name="parameter">Параметр</param>
		/// <returns>Да или нет</returns>
		private bool CanExecuteSave(object parameter)
		{
			// ForbiddenStrings.Contains compares exactly and case-sensitively, so "form [1]"
			// passes when only "Form [1]" is forbidden.
			return SelectedItem != null && !string.IsNullOrEmpty(Text) && !ForbiddenStrings.Contains(Text)
				&& _invalidFileNameChars.All(e => !Text.Contains(e));
		}

		/// <summary>
		/// Вызывается при событии изменения состояния одной из групп
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Group_CheckedChanged(object sender, EventArgs e)
		{
			// Any group toggle rebuilds Items from scratch and resets the selection, which also
			// proposes a new name while auto-naming is on.
			UpdateItems();
		}

		/// <summary>
		/// Выолняет комадну сохранения
		/// </summary>
		private void ExecuteSave(object _parameter)
		{
			CloseAction?.Invoke();
		}

		/// <summary>
		/// Возвращает возможное наименования на основе предлогаемого
		/// </summary>
		/// <param name="initName">Предлагаемое наименование</param>
		/// <returns>Возможное наименование</returns>
		private string GetName(string initName)
		{
			// The bare name is never returned. With ForbiddenStrings holding "Button [1]",
			// GetName("Button") tries "Button [1]" and then returns "Button [2]".
			var result = initName;

			for (int index = 1; index <= int.MaxValue; index++)
			{
				result = string.Format("{0} [{1}]", initName, index);

				if (!ForbiddenStrings.Contains(result))
				{
					return result;
				}
			}

			return result;
		}

		/// <summary>
		/// Обновляет список элементов управления
		/// </summary>
		private void UpdateItems()
		{
			Items.Clear();

			foreach (var itemType in _itemTypes)
			{
				foreach(var group in Groups)
				{
					// Если группа выбрана и элемент попадает в группу
					if (group.IsChecked && group.IsIncludedInGroup(itemType))
					{
						// Creation is tried for each checked group that includes the type until
						// one yields a ModelFormItem. The break keeps a type that lies in several
						// checked groups from being listed twice.
						var item = Types.GetInstanceOf(itemType) as ModelFormItem;
						if (item != null)
						{
							// Bus and project are assigned before the element's ViewModel is used,
							// and every listed ViewModel gets a fixed size of 100 by 100.
							item.EventsBus = _eventsBus;
							item.Project = _project;

							item.ViewModel.ItemWidth = 100;
							item.ViewModel.ItemHeight = 100;

							Items.Add(item.ViewModel);

							break;
						}
					}
				}
			}

			// With no checked group or no matching type, SelectedItem becomes null and Save stays
			// disabled.
			SelectedItem = Items.FirstOrDefault();
		}

		/// <summary>
		/// Строковое представление введенного текста
		/// </summary>
		public string Text
		{
			get { return _text; }
			set
			{
				// Если изменился текст только на один символ
				if (Math.Abs(value.Length - _text.Length) == 1)
				{
					// Если получили строку со вставкой текущей текстовой строки, то возлагаемся на пользователя в них, задавать имя для получившейся сткроки
					if (value.Contains(_text) || _text.Contains(value))
					{
						_getPossibleName = false;
					}
				}

				// The check above compares against the old text, so it must run before SetValue.
				// For example, "Button [1]" to "Button [1]x" stops auto-naming, while a switch
				// from "Наименование" to "Button [1]" does not.
				SetValue(ref _text, value);

				// Save's CanExecute depends on Text, so the command is re-queried on every change.
				CommandManager.InvalidateRequerySuggested();
			}
		}

		/// <summary>
		/// Выбранный элемент управления
		/// </summary>
		public IFormItemViewModel? SelectedItem
		{
			get { return _selectedItem; }

			set
			{
				SetValue(ref _selectedItem, value);

				// Если необходимо предложить пользователю имя на основе какого-либо элемента
				if (_getPossibleName && _selectedItem != null)
				{
					// Runs only while the user has not edited the text by a single character; once
					// auto-naming is off, selecting other elements leaves the text alone.
					Text = GetName(_selectedItem.Name);
				}
			}
		}

		/// <summary>
		/// Сообщение об ошибке
		/// </summary>
		public string Error { get; set; }

		/// <summary>
		/// Действие вызываемое при закрытии формы
		/// </summary>
		public Action? CloseAction { get; set; }

		/// <summary>
		/// Строки, которые нельзя вводить
		/// </summary>
		public List<string> ForbiddenStrings
		{
			get { return _forbiddenStrings; }
			set
			{
				// Must not be null, because GetName and CanExecuteSave call Contains on it.
				_forbiddenStrings = value;

				// Если установлен выбранный элемент учаситвем возможное имя в подсчетах
				if (_selectedItem != null)
				{
					// Unlike the SelectedItem setter, this ignores _getPossibleName, so assigning
					// a new list replaces any typed text with a fresh name from the selected
					// element.
					Text = GetName(_selectedItem.Name);
				}
			}
		}

		/// <summary>
		/// Команда сохранения
		/// </summary>
		public ICommand? SaveCommand { get; set; }

		/// <summary>
		/// Библиотека всех наследников ModelFormItem
		/// </summary>
		private static List<Type> _itemTypes;

		/// <summary>
		/// Массив с запрещеными символами имени
		/// </summary>
		private static char[] _invalidFileNameChars;

		/// <summary>
		/// Выбранный элемент
		/// </summary>
		private IFormItemViewModel _selectedItem = null;

		/// <summary>
		/// Закрытое строковое представление введенного текста
		/// </summary>
		private string _text = string.Empty;

		/// <summary>
		/// Строки, которые нельзя вводить
		/// </summary>
		private List<string> _forbiddenStrings = new List<string>();

		/// <summary>
		/// Элементы управления
		/// </summary>
		public ObservableCollection<IFormItemViewModel> Items { get; set; } = new ObservableCollection<IFormItemViewModel>();

		/// <summary>
		/// Группы элементов управления
		/// </summary>
		public ObservableCollection<GroupItemsViewModel> Groups { get; set; } = new ObservableCollection<GroupItemsViewModel>();

		/// <summary>
		/// Признак необходимости подбора имени из предлагаемых ранее
		/// </summary>
		private bool _getPossibleName = true;

		/// <summary>
		/// Проект
		/// </summary>
		private Model.ViewModel.BaseViewModel _project;

		/// <summary>
		/// Шина событий
		/// </summary>
		private WeakEventsBus _eventsBus;
	}

	/// <summary>
	/// Методы класса InputStringItemViewModel, отвечающие за инициализацию и конструкторы
	/// </summary>
	public sealed partial class InputStringItemViewModel : ViewModelBase
	{
		/// <summary>
		/// Конструктор
		/// </summary>
		public InputStringItemViewModel(WeakEventsBus eventsBus, Model.ViewModel.BaseViewModel project)
		{
			// Bus and project must be stored before UpdateItems, which hands them to every created
			// element.
			_eventsBus = eventsBus;
			_project = project;

			// Инициализация команд 
			SaveCommand = new ViewCommand(ExecuteSave, CanExecuteSave);
			// This differs from the empty start by more than one character, so auto-naming stays
			// on and the first selected element then replaces the text.
			Text = "Наименование";

			// Создаем группы
			foreach (var group in GroupItemsViewModel.GetGroups())
			{
				// Each dialog gets new wrappers from GetGroups, so these handlers are attached
				// only for this instance.
				group.CheckedChanged += Group_CheckedChanged;
				Groups.Add(group);
			}

			UpdateItems();
		}
	}
}
