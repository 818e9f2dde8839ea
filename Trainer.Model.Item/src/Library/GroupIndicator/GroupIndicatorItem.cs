using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Xml.Serialization;
using Trainer.GroupIndicator;
using Trainer.Model.Item.Interfaces;
using Trainer.Model.Item.Library.GroupIndicator.ViewModel;

namespace Trainer.Model.Item.Library.GroupIndicator
{
	/// <summary>
	/// Класс элемента типа "Индикатор группы".
	/// </summary>
	[Serializable]
	public sealed class GroupIndicatorItem : ModelFormItem
	{
		#region Private fields

		/// <summary>
		/// Модель представления элемента.
		/// </summary>
		[XmlIgnore]
		private IFormItemViewModel _viewModel;

		#endregion

		#region Item properties

		/// <summary>
		/// Получает или задает индикатор группы.
		/// </summary>
		public GroupIndicatorModel Indicator
		{
			get;
			set;
		}
		
		[XmlIgnore]
		public override string ItemName
		{
			get;
		} = "Group Indicator";

		/// <summary>
		/// Возвращает или задает модель представления элемента.
		/// </summary>
		[XmlIgnore]
		[ExcludeFromCodeCoverage]
		public override IFormItemViewModel ViewModel
		{
			get => _viewModel ?? (_viewModel = new GroupIndicatorItemViewModel(this));

			set => _viewModel = value;
		}
		#endregion
		#region Constructors

		/// <summary>
		/// Инициализирует новый экземпляр класса <see cref="GroupIndicatorItem"/>.
		/// </summary>
		public GroupIndicatorItem()
		{
			Name = ItemName;
			ItemSize = new Size(120, 24);
			Indicator = new GroupIndicatorModel();
		}
		#endregion //Constructors
		#region Methods
		/// <summary>
		/// Возвращает копию этой модели.
		/// </summary>
		/// <returns>Копия этой модели</returns>
		public override ModelFormItem Copy()
		{
			var item = new GroupIndicatorItem
						{
							Indicator = Indicator.Copy()
						};

			CopyTo(item);

			return item;
		}
		#endregion
	}
}
