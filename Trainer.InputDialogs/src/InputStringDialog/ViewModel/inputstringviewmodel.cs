/*
 * Drives the plain name dialog. The text always starts as a suffixed form of a base name ("Form"
 * by default) that is free of ForbiddenStrings, and assigning a new ForbiddenStrings list
 * regenerates it. Save is allowed only for a non-empty name that is not forbidden and has no
 * invalid file-name characters. Save invokes CloseAction, which the window wires to close with
 * DialogResult true, and GetString then returns the text.
 */
using Trainer.InputDialogs.InputStringDialog.View;
using Shared.MvvmHelpers;
using System.IO;
using System.Windows;
using System.Windows.Input;

namespace Trainer.InputDialogs.InputStringDialog.ViewModel
{
	/// <summary>
	/// Представляет вью-модель окна ввода строки
	/// </summary>
	public sealed partial class InputStringViewModel : ViewModelBase
	{
		/// <summary>
		/// Возваращает строку с учетом фильтров
		/// </summary>
		/// <returns></returns>
		public string GetString()
		{
			// Modal and owned by the main window; ShowDialog blocks until Save is pressed or the
			// window is closed.
			var inputStringDialog = new InputStringView(this)
			{
				Owner = Application.Current.MainWindow
			};

			var result = inputStringDialog.ShowDialog();

			if (result.HasValue && result.Value == true)
			{
				return Text;
			}

			// Cancelling or closing returns an empty string, which a save cannot produce because
			// Save needs non-empty text.
			return string.Empty;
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
		/// <param name="_parameter">Параметр</param>
		/// <returns>Да или нет</returns>
		private bool CanExecuteSave(object _parameter)
		{
			// The forbidden check is an exact, case-sensitive match, and a name such as "a/b"
			// fails the invalid-character check.
			return !string.IsNullOrEmpty(Text) && !ForbiddenStrings.Contains(Text)
				&& _invalidFileNameChars.All(e => !Text.Contains(e));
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
			// A suffix is always added. With ForbiddenStrings empty, "Form" gives "Form [1]"; with
			// "Form [1]" and "Form [2]" forbidden, it gives "Form [3]".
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
		/// Массив с запрещеными символами имени
		/// </summary>
		private static char[] _invalidFileNameChars = System.IO.Path.GetInvalidFileNameChars();
	}


	/// <summary>
	/// Методы класса InputStringViewModel, отвечающие за свойства
	/// </summary>
	public sealed partial class InputStringViewModel : ViewModelBase
	{
		/// <summary>
		/// Строковое представление введенного текста
		/// </summary>
		public string Text
		{
			get { return _text; }
			set
			{
				SetValue(ref _text, value);

				CommandManager.InvalidateRequerySuggested();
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
				// Must not be null, since GetName and CanExecuteSave call Contains on it. Any text
				// typed before the assignment is replaced.
				_forbiddenStrings = value;
				
				// При каждом задании нового списка запрещенных строк генерируется уникальное значение
				Text = GetName(_baseName);
			}
		}

		/// <summary>
		/// Команда сохранения
		/// </summary>
		public ICommand? SaveCommand { get; set; }

		/// <summary>
		/// Закрытое строковое представление введенного текста
		/// </summary>
		private string _text = string.Empty;

		/// <summary>
		/// Строки, которые нельзя вводить
		/// </summary>
		private List<string> _forbiddenStrings = new List<string>();

		/// <summary>
		/// Базовое имя
		/// </summary>
		private string _baseName = string.Empty;
	}


	/// <summary>
	/// Методы класса InputStringViewModel, отвечающие за инициализацию и конструкторы
	/// </summary>
	public sealed partial class InputStringViewModel : ViewModelBase
	{
		/// <summary>
		/// Конструктор по умолчанию
		/// </summary>
		public InputStringViewModel()
		{
			_baseName = "Form";

			// Инициализация команд 
			SaveCommand = new ViewCommand(ExecuteSave, CanExecuteSave);
			// SaveCommand is created first, and ForbiddenStrings is still empty here, so the text
			// starts as "Form [1]" until a list is assigned.
			Text = GetName(_baseName);
		}

		/// <summary>
		/// Конструктор с заданием базового имени
		/// </summary>
		///<param name="baseName">Возможное имя</param>
		public InputStringViewModel(string baseName)
		{
			_baseName = baseName;

			// Инициализация команд 
			SaveCommand = new ViewCommand(ExecuteSave, CanExecuteSave);
			// Works like the default constructor but with the caller's base name, so "Page" starts
			// as "Page [1]".
			Text = GetName(_baseName);
		}
	}
}
