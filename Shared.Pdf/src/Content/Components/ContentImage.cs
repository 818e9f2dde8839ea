/*
 * Renders an image held as bytes, with its caption, into a table cell or a page section. Both
 * Build methods write the bytes to a temporary file through the inherited helper and add the image
 * from that path. In a cell, the image and then the caption share one paragraph at a fixed size.
 * In a section, the caption paragraph comes first and the image width follows the page.
 */
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Shapes;
using MigraDoc.DocumentObjectModel.Tables;
using MigraDoc.DocumentObjectModel.Visitors;
using System;
using Shared.FileUtils;

namespace Shared.Pdf.Content.Components
{
	/// <summary>
	/// Контент, представляющий изображение.
	/// </summary>
	public sealed class ContentImage : ContentItemBase
	{
		private readonly string _caption;
		private readonly bool _isCaptionBold;
		private readonly byte[] _image;

		/// <summary>
		/// Optional; when null, Build(Cell) keeps the paragraph's font color.
		/// </summary>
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
		/// Изображение, отображаемое в протоколе.
		/// </summary>
		public byte[] Image => _image;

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
		/// <param name="image">Изображение, отображаемое в протоколе.</param>
		/// <param name="isCaptionBold">Используется ли жирный шрифт для заглавия.</param>
		public ContentImage(string caption, byte[] image, bool isCaptionBold = true)
		{
			// Caption and image must both be non-empty, so Image is never null or empty
			// afterwards.
			if (string.IsNullOrEmpty(caption)) { throw new ArgumentNullException(nameof(caption)); }
			_caption = caption;

			if (image == null) { throw new ArgumentNullException(nameof(image)); }
			if (image.Length == 0) { throw new ArgumentException(nameof(image)); }
			_image = image;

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

			// Given the constructor checks, in practice only the cell's table and column decide
			// this branch.
			if (Image != null && Image.Length > 0 && cell.Table != null && cell.Column != null)
			{
				string fullTempFilePath = _tempFilesHelper.SaveToTempAndGetPath(Image);

				Image image = paragraph.AddImage(fullTempFilePath);

				// The size is fixed here, unlike Build(Section), which scales the image to the
				// page.
				image.Width = 6;
				image.Height = 6;

				image.LockAspectRatio = true;

				image.RelativeVertical = RelativeVertical.Paragraph;
				image.Left = ShapePosition.Center;
				image.WrapFormat.Style = WrapStyle.TopBottom;
			}
			else
			{
				// A cell without a table or column gets only this text and no caption.
				paragraph.AddFormattedText("Не удалось отрисовать изображение", GetDefaultBoldFont());
				return;
			}

			// The caption follows the image in the same paragraph.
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

			string fullTempFilePath = _tempFilesHelper.SaveToTempAndGetPath(Image);
			Image image = section.AddImage(fullTempFilePath);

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

			PageSetup pageSetup = section.PageSetup;
			// A section not attached to a document falls back to its own setup.
			PageSetup defaults = section.Document?.DefaultPageSetup ?? pageSetup;

			// Usable width is the page width minus both margins, in centimeters: a 21 cm page with
			// 5 mm margins gives 20 cm.
			double sectionPageWidthValue = (ToCentimeter(pageSetup.PageWidth, defaults.PageWidth) - ToCentimeter(pageSetup.LeftMargin, defaults.LeftMargin)) - ToCentimeter(pageSetup.RightMargin, defaults.RightMargin);

			// Portrait takes 90% and anything else 70%, so 20 cm gives 18 cm or 14 cm. PdfProtocol
			// swaps width and height for landscape only after the items are built, so PageWidth
			// here is still the portrait width.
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
