using System.Diagnostics.CodeAnalysis;
using System.Windows.Media;
using Trainer.Model.Item.ViewModel;

namespace Trainer.Model.Item.Library.Inputs.ViewModel.Design
{
	/// <summary>
	/// Класс модели представления в дизайнера элемента типа "Поля ввода с клавиатуры".
	/// </summary>
	public sealed class InputsViewModelDesign : BaseFormSwitchItemViewModel
	{
		#region ViewModel properties

		/// <summary>
		/// Флаг доступности панели с кнопками настроек команд диалогового меню.
		/// </summary>
		public override bool CommandSettingsAvailable => false;

		/// <summary>
		/// Получает или задает флаг инвертирования значений команд переключения фигуры.
		/// </summary>
		public bool InvertTrue
		{
			get;
			set;
		}

		/// <summary>
		/// Получает флаг доступности панели настройки свойства РИСКА.
		/// </summary>
		public override bool BorderAttentionPropertyAvailable => false;

		/// <summary>
		/// Получает или задает ключ разблокирования.
		/// </summary>
		public bool UnlockingKey
		{
			get;

			set;
		}

		#endregion // ViewModel properties
		#region Constructors
		/// <summary>
		/// Инициализирует новый экземпляр класса <see cref="InputsViewModelDesign"/> для использования в дизайнере.
		/// </summary>
		public InputsViewModelDesign()
		{
			ItemWidth = 50;
			ItemHeight = 50;
			ItemColor = Colors.Red;
			UnlockingKey = true;
		}

		#endregion

		#region Methods
		
		/// <summary>
		/// Возвращает строку, представляющую текущий объект.
		/// </summary>
		/// <returns>Строка, представляющая текущий объект.</returns>
		[ExcludeFromCodeCoverage]
		public override string ToString() => nameof(Inputs);

		#endregion
	}
}
