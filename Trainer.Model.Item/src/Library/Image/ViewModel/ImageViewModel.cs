using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Shared.MvvmHelpers;
using Trainer.InputDialogs.StandartDialogs;
using Trainer.Model.Item.ViewModel;
using Trainer.Model.ViewModel;
using Trainer.Settings;

namespace Trainer.Model.Item.Library.Image.ViewModel
{
	/// <summary>
	/// Класс модели представления элемента типа "Графический файл".
	/// </summary>
	public sealed class ImageViewModel : FormItemViewModel
	{
		#region Private fields

		/// <summary>
		/// Элемент, отображающий графическое изображение.
		/// </summary>
		private readonly ImageItem _imageItem;
		#endregion

		#region ViewModel properties

		/// <summary>
		/// Получает или задает источник изображения.
		/// </summary>
		public string ImageSource
		{
			get => GetFullPath(_imageItem.ImageSource);

			set
			{
				_imageItem.ImageSource = ConvertPath(value, UsingFullPaths);

				OnPropertyChanged(nameof(ImageSource));
				OnPropertyChanged(nameof(ImageAvailable));
			}
		}

		/// <summary>
		/// Получает или задает способ растягивания изображения.
		/// </summary>
		public Stretch ImageStretch
		{
			get => _imageItem.ImageStretch;

			set
			{
				_imageItem.ImageStretch = value;
				OnPropertyChanged(nameof(ImageStretch));
			}
		}

		/// <summary>
		/// Получает или задает направления растягивания изображения.
		/// </summary>
		public StretchDirection ImageStretchDirection
		{
			get => _imageItem.ImageStretchDirection;

			set
			{
				_imageItem.ImageStretchDirection = value;
				OnPropertyChanged(nameof(ImageStretchDirection));
			}
		}

		/// <summary>
		///  Получает флаг доступности элемента типа "Графический файл".
		/// </summary>
		public bool ImageAvailable => !string.IsNullOrEmpty(ImageSource) && File.Exists(ImageSource);

		/// <summary>
		/// Свойство для задания полных или относительных путей.
		/// </summary>
		public override bool UsingFullPaths
		{
			get => _usingFullPaths;

			set
			{
				_usingFullPaths = value;
				if (!string.IsNullOrEmpty(_imageItem.ImageSource))
				{
					ImageSource = ImageSource;
				}
			}
		}
		
		/// <summary>
		/// Команда RelayCommand открытия из файла графического изображения.
		/// </summary>
		public ICommand OpenImageCommand
		{
			get;
			set;
		}
		#endregion

		#region Constructors

		/// <summary>
		/// Инициализирует новый экземпляр класса <see cref="ImageViewModel"/>.
		/// </summary>
		/// <param name="imageItem">Элемент, отображающий графическое изображение.</param>
		[ExcludeFromCodeCoverage]
		public ImageViewModel(ImageItem imageItem) : base(imageItem)
		{
			_imageItem = imageItem ?? throw new ArgumentNullException($"{nameof(ImageViewModel)} argument {nameof(imageItem)} is null.");

			OpenImageCommand = new ViewCommand(ExecuteOpenImageCommand, _ => { return true; });
		}
		#endregion // Constructors

		#region Commands Execute

		/// <summary>
		/// Выполнение команды "OpenImageCommand".
		/// </summary>
		/// <param name="parameter">Параметр.</param>
		private void ExecuteOpenImageCommand(object parameter)
		{
			var fileName = WindowsDialogs.SelectFileToOpen(_settings.LastOpenedItemImage, string.Empty, "Images|*.bmp;*.gif;*.jpg;*.png");

			if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
			{
				return;
			}

			ImageSource = fileName;
			_settings.LastOpenedItemImage = fileName;
			TrainerEditorSettings.Save(_settings);
		}

		#endregion // Commands Execute
		#region Methods

		/// <summary>
		/// Возвращает копию этой модели представления.
		/// </summary>
		/// <returns>Копия этой модели представления.</returns>
		public override BaseFormItemViewModel Copy() => new ImageViewModel(_imageItem.Copy() as ImageItem);
		[ExcludeFromCodeCoverage]
		public override ModelFormItem NewItem(string formFileName, string itemName) =>
			ModelFormItem.New<ImageItem>(Path.GetDirectoryName(formFileName), itemName);

		/// <summary>
		/// Возвращает строку, представляющую текущий объект.
		/// </summary>
		/// <returns>Строка, представляющая текущий объект.</returns>
		public override string ToString() => _imageItem.ItemName;

		#endregion
	}
}
