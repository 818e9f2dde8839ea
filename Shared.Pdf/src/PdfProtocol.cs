using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Tables;
using MigraDoc.Rendering;
using PdfSharp.Fonts;
using Shared.Pdf.Content;
using Shared.Pdf.Content.Components.Enums;
using Shared.Pdf.Enums;
using System;
using System.IO;

namespace Shared.Pdf
{
	/// <summary>
	/// Протокол (отчет) тренировки инструктора.
	/// </summary>
	public static class PdfProtocol
	{
		private const string ProtocolFontFamily = "Segoe UI";

		static PdfProtocol()
		{
			// PDFsharp's core build finds no fonts by itself on Linux.
			if (GlobalFontSettings.FontResolver == null)
			{
				GlobalFontSettings.UseWindowsFontsUnderWindows = true;
				GlobalFontSettings.FontResolver = new ProtocolFontResolver();
			}
		}

		/// <summary>
		/// Рендерит протокол.
		/// </summary>
		/// <param name="protocolContent">Содержимое протокола.</param>
		public static byte[] RenderContent(ProtocolContent protocolContent)
		{
			if (protocolContent == null) { throw new ArgumentNullException(nameof(protocolContent)); }

			Document document = new();
			DefineStyles(document);

			document.Info.Title = protocolContent.ProtocolContentType.ToString();
			document.Info.Subject = protocolContent.ProtocolContentType.ToString();
			document.Info.Author = "Эмулятор";

			Section currentSection = AddSectionA4(document, protocolContent);

			if (protocolContent.IsRenderDefaultElements)
			{
				DefinePagesHeader(currentSection, protocolContent);
				DefinePagesFooter(currentSection);
				AddFirstPageParagraphTopMargin(currentSection); // Отступ сверху для первой страницы, необходим для того, чтобы удобнее было вписывать информацию в левый верхний угол документа
			}

			foreach (Shared.Pdf.Content.Components.ContentItemBase contentItem in protocolContent.ContentItems)
			{
				contentItem.Build(currentSection);
			}

			if (currentSection.PageSetup.Orientation == Orientation.Landscape)
			{
				// MigraDoc 6 draws a page as wide as PageWidth, whatever the orientation says: the page
				// turns only now that the items are laid out in the portrait sizes that they read.
				Unit pageWidth = currentSection.PageSetup.PageWidth;
				currentSection.PageSetup.PageWidth = currentSection.PageSetup.PageHeight;
				currentSection.PageSetup.PageHeight = pageWidth;
			}

			return SaveDocumentToMemory(document);
		}

		/// <summary>
		/// Добавляет стили.
		/// </summary>
		/// <param name="document">Документ.</param>
		private static void DefineStyles(Document document)
		{
			Style normalStyle = document.Styles["Normal"];
			if (normalStyle != null)
			{
				normalStyle.Font.Name = ProtocolFontFamily;
				normalStyle.Font.Size = 6;                   // Размер шрифта всегда пропорционально меняется
				normalStyle.ParagraphFormat.SpaceAfter = Unit.FromMillimeter(2);
			}

			Style tableStyle = document.Styles.AddStyle("Table", "Normal");
			tableStyle.ParagraphFormat.Alignment = ParagraphAlignment.Center;
			tableStyle.ParagraphFormat.SpaceAfter = Unit.FromMillimeter(0);
			tableStyle.Font.Size = 6;
		}

		/// <summary>
		/// Добавляет страницу формата A4.
		/// </summary>
		/// <param name="document">Текущий документ.</param>
		/// <param name="protocolContent">Содержимое протокола.</param>
		/// <returns>Страница.</returns>
		private static Section AddSectionA4(Document document, ProtocolContent protocolContent)
		{
			Section currentSection = document.AddSection();

			currentSection.PageSetup = document.DefaultPageSetup.Clone();
			currentSection.PageSetup.Orientation = (Orientation)protocolContent.PageOrientation; // Получаем ориентацию из документа
			currentSection.PageSetup.LeftMargin = Unit.FromMillimeter(5);
			currentSection.PageSetup.TopMargin = Unit.FromMillimeter(5);
			currentSection.PageSetup.RightMargin = Unit.FromMillimeter(5);
			currentSection.PageSetup.BottomMargin = Unit.FromMillimeter(5);
			currentSection.PageSetup.DifferentFirstPageHeaderFooter = true;
			currentSection.PageSetup.FooterDistance = Unit.FromMillimeter(5);

			return currentSection;
		}

		/// <summary>
		/// Задает шапку для страниц.
		/// </summary>
		/// <param name="section">Текущая страница.</param>
		/// <param name="protocolContent">Содержимое протокола.</param>
		private static void DefinePagesHeader(Section section, ProtocolContent protocolContent)
		{
			Paragraph firstPageHeaderParagraph = section.Headers.FirstPage.AddParagraph();

			firstPageHeaderParagraph.Format.Font.Color = Colors.Black;
			firstPageHeaderParagraph.Format.Font.Size = 6;
			firstPageHeaderParagraph.Format.Font.Bold = false;

			firstPageHeaderParagraph.AddFormattedText($"Создан: {protocolContent.CreationDate:HH:mm dd.MM.yy}", firstPageHeaderParagraph.Format.Font);
		}

		/// <summary>
		/// Задает нижний колотитул для страниц.
		/// </summary>
		/// <param name="section">Текущая страница.</param>
		private static void DefinePagesFooter(Section section)
		{
			Paragraph footerParagraph = section.Footers.Primary.AddParagraph();

			footerParagraph.Format.Alignment = ParagraphAlignment.Center;
			footerParagraph.Format.Font.Size = 5;

			footerParagraph.AddText($"Emulator {DateTime.Now.Year} ©");
		}

		/// <summary>
		/// Добавляет параграф со смещением сверху.
		/// </summary>
		/// <param name="section">Текущая страница.</param>
		private static void AddFirstPageParagraphTopMargin(Section section)
		{
			Paragraph marginTopParagraph = section.AddParagraph();

			marginTopParagraph.Format.LineSpacingRule = LineSpacingRule.Exactly;
			marginTopParagraph.Format.LineSpacing = Unit.FromCentimeter(1);
		}

		/// <summary>
		/// Сохраняет документ в динамический массив.
		/// </summary>
		/// <param name="document">Документ.</param>
		private static byte[] SaveDocumentToMemory(Document document)
		{
			PdfDocumentRenderer renderer = new PdfDocumentRenderer();

			renderer.Document = document;
			renderer.RenderDocument();

			byte[] result = null;

			using (MemoryStream memoryStream = new())
			{
				renderer.PdfDocument.Save(memoryStream, false);
				result = new byte[memoryStream.Length];
				memoryStream.Position = 0;
				memoryStream.Read(result, 0, (int)memoryStream.Length);
			}

			return result;
		}
	}
}
