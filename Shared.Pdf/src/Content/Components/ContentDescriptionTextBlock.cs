using System;
using System.Drawing;

namespace Shared.Pdf.Content.Components
{
	/// <summary>
	/// Контент, представляющий связку заглавия и текста.
	/// </summary>
	public sealed class ContentDescriptionTextBlock : ContentItemBase
	{
		private readonly string _caption;
		private readonly string _contentText;
		private readonly int _contentTextColor;

		/// <summary>
		/// Получает заглавие панели.
		/// </summary>
		/// <value>Заглавие.</value>
		public string Caption => _caption ?? "";

		/// <summary>
		/// Получает текст элемента.
		/// </summary>
		public string ContentText => _contentText ?? "";

		/// <summary>
		/// Получает цвет текста элемента.
		/// </summary>
		public int ContentTextColor => _contentTextColor;

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="caption">Заглавие панели.</param>
		/// <param name="contentText">Текст панели.</param>
		/// <param name="addColonAfterCaption">Добавлять ли двоеточие после заглавия.</param>
		/// <param name="contentTextColor">Цвет текста (в формате ARGB int).</param>
		public ContentDescriptionTextBlock(string caption, string contentText, bool addColonAfterCaption = true, int contentTextColor = 0)
		{
			if (string.IsNullOrEmpty(caption)) { throw new ArgumentNullException(nameof(caption)); }
			_caption = caption;

			if (string.IsNullOrEmpty(contentText)) { throw new ArgumentNullException(nameof(contentText)); }
			_contentText = contentText;

			_contentTextColor = (contentTextColor == 0) ? Color.Black.ToArgb() : contentTextColor;

			if (addColonAfterCaption && Caption[Caption.Length - 1] != ':')
			{
				_caption += ":";
			}
		}

		public override int GetInnerItemsCount() => 0;

		public override void Build(MigraDoc.DocumentObjectModel.Tables.Cell cell)
		{
			cell.Add(Build());
		}

		public override void Build(MigraDoc.DocumentObjectModel.Section section)
		{
			section.Add(Build());
		}

		/// <summary>
		/// Строит параграф с заглавием и текстом.
		/// </summary>
		/// <returns>Параграф.</returns>
		private MigraDoc.DocumentObjectModel.Paragraph Build()
		{
			MigraDoc.DocumentObjectModel.Paragraph paragraph = new MigraDoc.DocumentObjectModel.Paragraph()
			{
				Format =
				{
					SpaceAfter = 0,
					SpaceBefore = 0,
					Alignment = GetParagraphAlignment(HorizontalAlignment)
				}
			};

			paragraph.AddFormattedText(Caption + " ", GetDefaultBoldFont());

			var color = Color.FromArgb(ContentTextColor);

			MigraDoc.DocumentObjectModel.Font font = paragraph.Format.Font.Clone();
			font.Color = new MigraDoc.DocumentObjectModel.Color(color.A, color.R, color.G, color.B);

			paragraph.AddFormattedText(ContentText, font);

			return paragraph;
		}
	}
}
