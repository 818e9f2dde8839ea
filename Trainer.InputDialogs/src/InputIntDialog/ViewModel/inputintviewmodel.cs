/*
 * Drives the dialog that asks for a positive whole number. Value starts at 0, so Save is disabled
 * until a value above zero is entered, and each change re-queries the command. Save invokes
 * CloseAction, which the window wires to DialogResult true. GetValue then returns Value, or 0 when
 * the dialog is cancelled.
 */
using Trainer.InputDialogs.InputIntDialog.View;
using Shared.MvvmHelpers;
using System.Windows;
using System.Windows.Input;

namespace Trainer.InputDialogs.InputIntDialog.ViewModel
{
	/// <summary>
	/// Представляет вью-модель окна ввода целочисленного значения
	/// </summary>
	public sealed partial class InputIntViewModel : ViewModelBase
	{
		/// <summary>
		/// Возвращает введенное значение
		/// </summary>
		/// <returns></returns>
		public int GetValue()
		{
			// The window must be built from this instance so that its constructor sets CloseAction
			// before Save can run.
			var dialog = new InputIntView(this)
			{
				Owner = Application.Current.MainWindow
			};

			var result = dialog.ShowDialog();

			if (result.HasValue && result.Value == true)
			{
				return Value;
			}

			return 0;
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
			// Zero and negative numbers are rejected, which lets a 0 from GetValue stand for
			// cancellation.
			return Value > 0;
		}

		/// <summary>
		/// Выолняет комадну сохранения
		/// </summary>
		private void ExecuteSave(object _parameter)
		{
			CloseAction?.Invoke();
		}
	}

	/// <summary>
	/// Методы класса InputIntViewModel, отвечающие за свойства
	/// </summary>
	public sealed partial class InputIntViewModel : ViewModelBase
	{
		/// <summary>
		/// Значение
		/// </summary>
		public int Value
		{
			get { return _value; }
			set
			{
				SetValue(ref _value, value);

				// Without this re-query, the Save button would keep the enabled state computed for
				// the previous value.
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
		/// Команда сохранения
		/// </summary>
		public ICommand? SaveCommand { get; set; }
		
		/// <summary>
		/// Закрытое представление
		/// </summary>
		private int _value = 0;
	}

	/// <summary>
	/// Методы класса InputIntViewModel, отвечающие за инициализацию и конструкторы
	/// </summary>
	public sealed partial class InputIntViewModel : ViewModelBase
	{
		/// <summary>
		/// Конструктор по умолчанию
		/// </summary>
		public InputIntViewModel()
		{
			// Инициализация команд 
			SaveCommand = new ViewCommand(ExecuteSave, CanExecuteSave);
		}
	}
}
