using System.Diagnostics.CodeAnalysis;
using System.Windows.Media;
using Trainer.Model.Item.ViewModel;

namespace Trainer.Model.Item.Library.FormSwitchItems.BlockI.ViewModel.Design
{
	/// <summary>
	/// Класс модели представления в дизайнера элемента типа "Блок".
	/// </summary>
	public sealed class BlockIViewModelDesign : BaseFormSwitchItemViewModel
	{
		#region Constructors

		/// <summary>
		/// Инициализирует новый экземпляр класса <see cref="BlockIViewModelDesign"/> для использования в дизайнере.
		/// </summary>
		public BlockIViewModelDesign()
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
		public override string ToString() => "BlockI";

		#endregion
	}
}
