using System.Diagnostics.CodeAnalysis;
using System.Windows.Media;
using Trainer.Model.Item.ViewModel;

namespace Trainer.Model.Item.Library.FormSwitchItems.BlockS.ViewModel.Design
{
	/// <summary>
	/// Класс модели представления в дизайнера элемента типа "Блок".
	/// </summary>
	public sealed class BlockSViewModelDesign : BaseFormSwitchItemViewModel
	{
		#region Constructors

		/// <summary>
		/// Инициализирует новый экземпляр класса <see cref="BlockSViewModelDesign"/> для использования в дизайнере.
		/// </summary>
		public BlockSViewModelDesign()
		{
			ItemColor = Colors.LightGray;
			ItemWidth = 150;
			ItemHeight = 150;
		}
		#endregion // Constructors
		#region Methods
		
		/// <summary>
		/// Возвращает строку, представляющую текущий объект.
		/// </summary>
		/// <returns>Строка, представляющая текущий объект.</returns>
		[ExcludeFromCodeCoverage]
		public override string ToString() => "BlockS";

		#endregion
	}
}
