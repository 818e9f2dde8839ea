using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Shapes;
using MigraDoc.DocumentObjectModel.Tables;
using MigraDoc.DocumentObjectModel.Visitors;
using System;

namespace Shared.Pdf.Content.Components
{
	/// <summary>
	/// Контент, представляющий изображение, расположенное по определенному пути на диске.
	/// </summary>
	public sealed class ContentImageSource : ContentItemBase
	{
		private readonly string _caption;
		private readonly bool _isCaptionBold;
		private readonly string _imagePath;

		private ContentColorMarker _foregroundColor;

		/// <summary>
		/// Заглавие блока, содержащего изображение.
		/// </summary>
		public string Caption => _caption;

		/// <summary>
		/// Используется ли жирный шрифт для заглавия.
		/// </summary>
		public bool IsCaptionBold => _isCaptionBold;

		/// <summary>
		/// Путь, где расположено изображение.
		/// </summary>
		public string ImagePath => _imagePath;

		/// <summary>
		/// Маркер цвета для элемента.
		/// </summary>
		public ContentColorMarker ForegroundColor
		{
			get { return _foregroundColor; }

			set { _foregroundColor = value; }
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="caption">Заглавие блока, содержащего изображение.</param>
		/// <param name="imagePath">Путь, где расположено изображение.</param>
		/// <param name="isCaptionBold">Используется ли жирный шрифт для заглавия.</param>
		public ContentImageSource(string caption, string imagePath, bool isCaptionBold = true)
		{
			if (string.IsNullOrEmpty(caption)) { throw new ArgumentNullException(nameof(caption)); }
			_caption = caption;

			if (string.IsNullOrEmpty(imagePath)) { throw new ArgumentNullException(nameof(imagePath)); }
			_imagePath = imagePath;

			_isCaptionBold = isCaptionBold;
		}

		public override int GetInnerItemsCount() => 0;

		public override void Build(Cell cell)
		{
			Paragraph paragraph = cell.AddParagraph();
			var font = paragraph.GetFont();

			if (font != null && ForegroundColor != null)
			{
				font.Color = ForegroundColor.GetRenderColor();
			}

			if (!string.IsNullOrEmpty(ImagePath) && cell.Table != null && cell.Column != null)
			{
				Image image = paragraph.AddImage(ImagePath);

				image.Width = CalculateColumnsWidth(cell.Table.Columns, cell.Column.Index, cell.MergeRight + 1) - Unit.FromMillimeter(2);
				image.LockAspectRatio = true;

				image.RelativeVertical = RelativeVertical.Paragraph;
				image.Left = ShapePosition.Center;
				image.WrapFormat.Style = WrapStyle.TopBottom;
			}
			else
			{
				paragraph.AddFormattedText("Не удалось отрисовать изображение", GetDefaultBoldFont());
				return;
			}

			if (IsCaptionBold)
			{
				paragraph.AddFormattedText(Caption, GetDefaultBoldFont());
			}
			else
			{
				paragraph.AddText(Caption);
			}
		}

		/// <summary>
		/// Вычисляет итоговую ширину колонки.
		/// </summary>
		/// <param name="columns">Коллекция колонок.</param>
		/// <param name="startColumnIndex">Номер стартовой колонки.</param>
		/// <param name="mergedColumns">Количество объединенных колонок.</param>
		private Unit CalculateColumnsWidth(Columns columns, int startColumnIndex, int mergedColumns)
		{
			Unit resultWidth = 0;

			for (int i = startColumnIndex; i < columns.Count && i < startColumnIndex + mergedColumns; i++)
			{
				resultWidth += columns[i].Width;
			}

			return resultWidth;
		}

		public override void Build(MigraDoc.DocumentObjectModel.Section section)
		{
			Paragraph captionParagraph = section.AddParagraph();

			if (IsCaptionBold)
			{
				captionParagraph.AddFormattedText(Caption, GetDefaultBoldFont());
			}
			else
			{
				captionParagraph.AddText(Caption);
			}

			Image image = section.AddImage(_imagePath);

			image.Width = GetImageWidth(section);
			image.LockAspectRatio = true;

			image.RelativeVertical = RelativeVertical.Paragraph;
			image.Left = ShapePosition.Center;
			image.WrapFormat.Style = WrapStyle.TopBottom;
		}

		/// <summary>
		/// Вычисляет ширину, которую должно занимать изображение.
		/// </summary>
		/// <param name="section">Секция, в кторой будет отображено изображение.</param>
		/// <returns>Ширина изображения.</returns>
		private Unit GetImageWidth(Section section)
		{
			double k;

			PageSetup defaults = PageSetup.DefaultPageSetup;
			double sectionPageWidthValue = (ToCentimeter(section.PageSetup.PageWidth, defaults.PageWidth) - ToCentimeter(section.PageSetup.LeftMargin, defaults.LeftMargin)) - ToCentimeter(section.PageSetup.RightMargin, defaults.RightMargin);

			if (section.PageSetup.Orientation == Orientation.Portrait)
			{
				k = 0.9;
			}
			else
			{
				k = 0.7;
			}

			return Unit.FromCentimeter(sectionPageWidthValue * k);
		}
	}
}
