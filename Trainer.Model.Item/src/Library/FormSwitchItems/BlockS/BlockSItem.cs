using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using Trainer.Model.Item.Interfaces;
using Trainer.Model.Item.Library.FormSwitchItems.BlockS.ViewModel;

namespace Trainer.Model.Item.Library.FormSwitchItems.BlockS
{
	/// <summary>
	/// Класс элемента типа "Блок".
	/// </summary>
	[Serializable]
	public sealed class BlockSItem : ModelFormSwitchItem
	{
		#region Private fields

		/// <summary>
		/// Модель представления элемента.
		/// </summary>
		[XmlIgnore]
		private IFormItemViewModel _viewModel;

		#endregion

		#region Item properties

		[XmlIgnore]
		public override string ItemName
		{
			get;
		} = "BlockS";

		/// <summary>
		/// Возвращает или задает модель представления элемента.
		/// </summary>
		[XmlIgnore]
		[ExcludeFromCodeCoverage]
		public override IFormItemViewModel ViewModel
		{
			get => _viewModel ?? (_viewModel = new BlockSViewModel(this));

			set => _viewModel = value;
		}
		#endregion
		#region Constructors

		/// <summary>
		/// Инициализирует новый экземпляр класса <see cref="BlockSItem"/>.
		/// </summary>
		public BlockSItem()
		{
			Name = ItemName;
			OnColor = Colors.Yellow;
			OffColor = Colors.LightGray;
		}
		#endregion //Constructors
		#region Methods

		/// <summary>
		/// Возвращает копию этой модели.
		/// </summary>
		/// <returns>Копия этой модели.</returns>
		public override ModelFormItem Copy()
		{
			var item = new BlockSItem();

			CopyTo(item);

			return item;
		}
		#endregion
	}
}
