using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using System.Windows.Media;
using Trainer.Model.Item.ViewModel;

namespace Trainer.Model.Item.Library.Image.ViewModel.Design
{
	/// <summary>
	/// Класс модели представления в дизайнера элемента типа "Графический файл".
	/// </summary>
	public sealed class ImageViewModelDesign : BaseFormItemViewModel
	{
		#region Design properties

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
		public Stretch ImageStretch
		{
			get;
			set;
		}

		/// <summary>
		/// Получает или задает направления растягивания изображения.
		/// </summary>
		public StretchDirection ImageStretchDirection
		{
			get;
			set;
		}
		#endregion
		#region Constructors

		/// <summary>
		/// Инициализирует новый экземпляр класса <see cref="ImageViewModelDesign"/> для использования в
		/// дизайнере.
		/// </summary>
		public ImageViewModelDesign()
		{
			ItemWidth = 75;
			ItemHeight = 25;
			ImageStretch = Stretch.Uniform;
			ImageStretchDirection = StretchDirection.Both;
			ItemColor = Colors.Gray;
		}
		#endregion // Constructors
		#region Methods
		
		/// <summary>
		/// Возвращает строку, представляющую текущий объект.
		/// </summary>
		/// <returns>Строка, представляющая текущий объект.</returns>
		[ExcludeFromCodeCoverage]
		public override string ToString() => nameof(Image);

		#endregion
	}
}
