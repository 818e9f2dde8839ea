using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Serialization;
using Trainer.CustomAttributes;
using Trainer.Model.Item.Interfaces;
using Trainer.Model.Item.Library.Image.ViewModel;

namespace Trainer.Model.Item.Library.Image
{
	/// <summary>
	/// Класс элемента типа "Графический файл".
	/// </summary>
	[Serializable]
	public sealed class ImageItem : ModelFormItem
	{
		#region Private fields

		/// <summary>
		/// Модель представления элемента.
		/// </summary>
		[XmlIgnore]
		private IFormItemViewModel _viewModel;

		#endregion

		#region Constructors

		/// <summary>
		/// Инициализирует новый экземпляр класса <see cref="ImageItem"/>.
		/// </summary>
		public ImageItem()
		{
			Name = ItemName;
			ImageStretch = Stretch.Uniform;
			ImageStretchDirection = StretchDirection.Both;
		}

		#endregion
		#region Item properties

		/// <summary>
		/// Получает или задает источник изображения.
		/// </summary>
		public string ImageSource
		{
			get;
			set;
		}

		/// <summary>
		/// Получает или задает способ растягивания изображения.
		/// </summary> 
		[XLSheetColumn(14, Header = "Способ растягивания")]
		public Stretch ImageStretch
		{
			get;
			set;
		}

		/// <summary>
		/// Получает или задает направления растягивания изображения.
		/// </summary> 
		[XLSheetColumn(15, Header = "Направление растягивания")]
		public StretchDirection ImageStretchDirection
		{
			get;
			set;
		}
		
		[XmlIgnore]
		public override string ItemName
		{
			get;
		} = nameof(Image);

		/// <summary>
		/// Возвращает или задает модель представления элемента.
		/// </summary>
		[XmlIgnore]
		[ExcludeFromCodeCoverage]
		public override IFormItemViewModel ViewModel
		{
			get => _viewModel ?? (_viewModel = new ImageViewModel(this));

			set => _viewModel = value;
		}
		#endregion
		#region Methods

		/// <summary>
		/// Возвращает копию этой модели.
		/// </summary>
		/// <returns>Копия этой модели.</returns>
		public override ModelFormItem Copy()
		{
			var result = new ImageItem
			{
				ImageSource = ImageSource,
				ImageStretch = ImageStretch,
				ImageStretchDirection = ImageStretchDirection
			};

			CopyTo(result);

			return result;
		}
		#endregion
	}
}
