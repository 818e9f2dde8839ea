using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Trainer.Model.Item.ViewModel;
using Trainer.Model.ViewModel;

namespace Trainer.Model.Item.Library.FormSwitchItems.BlockS.ViewModel
{
	/// <summary>
	/// Класс модели представления элемента типа "Блок".
	/// </summary>
	public sealed class BlockSViewModel : FormSwitchItemViewModel
	{
		#region Private fields

		/// <summary>
		/// Элемент управления типа "Блок".
		/// </summary>
		private readonly BlockSItem _blockSItem;
		#endregion

		#region ViewModel properties

		/// <summary>
		/// Возвращает или задает команды меню.
		/// </summary>
		public override ObservableCollection<CustomCommand> AvailableCommands => new()
		{
			CustomCommand.SetValue0,
			CustomCommand.SetValue2
		};
		#endregion

		#region Constructors

		/// <summary>
		/// Инициализирует новый экземпляр класса <see cref="BlockSViewModel"/>.
		/// </summary>
		/// <param name="blockSItem">Элемент управления типа "Блок".</param>
		[ExcludeFromCodeCoverage]
		public BlockSViewModel(BlockSItem blockSItem) : base(blockSItem)
		{
			_blockSItem = blockSItem ?? throw new ArgumentNullException($"{nameof(BlockSViewModel)} argument {nameof(blockSItem)} is null.");

			if (UsedInViewer)
			{
				Init();
			}

			if (UsedInEditor)
			{
				CurrentSwitchState = SwitchState.VALUE0;
			}
		}
		#endregion // Constructors

		#region Methods

		/// <summary>
		/// Возвращает копию этой модели представления.
		/// </summary>
		/// <returns>Копия этой модели представления.</returns>
		public override BaseFormItemViewModel Copy() => new BlockSViewModel(_blockSItem.Copy() as BlockSItem);
		[ExcludeFromCodeCoverage]
		public override ModelFormItem NewItem(string formFileName, string itemName) =>
			ModelFormItem.New<BlockSItem>(Path.GetDirectoryName(formFileName), itemName);

		/// <summary>
		/// Возвращает строку, представляющую текущий объект.
		/// </summary>
		/// <returns>Строка, представляющая текущий объект.</returns>
		public override string ToString() => _blockSItem.ItemName;
		#endregion
	}
}
