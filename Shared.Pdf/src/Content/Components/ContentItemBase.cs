using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Tables;
using Shared.FileUtils;
using Shared.Pdf.Content.Components.Enums;
using System;

namespace Shared.Pdf.Content.Components
{
	/// <summary>
	/// Элемент контента.
	/// </summary>
	public abstract class ContentItemBase
	{
		protected readonly TempFilesHelper _tempFilesHelper;

		/// <summary>
		/// Строит элемент.
		/// </summary>
		/// <param name="cell">Ячейка таблицы.</param>
		public abstract void Build(Cell cell);

		/// <summary>
		/// Получает количество внутренних элементов, содержащихся в этом элементе.
		/// </summary>
		public abstract int GetInnerItemsCount();

		/// <summary>
		/// Строит элемент.
		/// </summary>
		/// <param name="section">Страница.</param>
		public abstract void Build(Section section);

		/// <summary>
		/// Используется ли данный элемент в качестве составного элемента (суб-элемента). Если <code>true</code>, то элемент не может быть добавлен в контейнер.
		/// </summary>
		public virtual bool IsSubElement => false;

		/// <summary>
		/// Получает или задает горизонтальное выравнивание элемента.
		/// </summary>
		public HorizontalAlignment HorizontalAlignment { get; set; }

		internal ContentItemBase()
		{
			HorizontalAlignment = HorizontalAlignment.Left;
			_tempFilesHelper = new TempFilesHelper();
		}

		/// <summary>
		/// Возвращает элемент-заглушку, который не отображается в контенте.
		/// </summary>
		/// <returns>Пустой контент.</returns>
		public static ContentItemBase GetEmptyItem() => new ContentEmptyItem();

		/// <summary>
		/// Возвращает элемент контента с объединением ячеек.
		/// </summary>
		/// <returns>Контент.</returns>
		public static ContentItemBase GetReportTableSpannedCellItem() => new ContentTableSpannedCell();

		/// <summary>
		/// Возвращает элемент контента с разрывом страницы.
		/// </summary>
		/// <returns>Контент.</returns>
		public static ContentItemBase GetPageBreakItem() => new ContentPageBreak();

		/// <summary>
		/// Конвертирует тип выравнивания в тип, используемый в библиотеке PdfSharp.
		/// </summary>
		/// <param name="horizontalAlignment">Горизонтальное выравнивание.</param>
		/// <returns>Выравнивание.</returns>
		/// <exception cref="NotImplementedException">Бросается, если указанное <paramref name="horizontalAlignment"/> не поддерживается.</exception>
		protected static ParagraphAlignment GetParagraphAlignment(HorizontalAlignment horizontalAlignment)
		{
			switch (horizontalAlignment)
			{
				case Enums.HorizontalAlignment.Center:
					return ParagraphAlignment.Center;
				case Enums.HorizontalAlignment.Justify:
					return ParagraphAlignment.Justify;
				case Enums.HorizontalAlignment.Left:
					return ParagraphAlignment.Left;
				case Enums.HorizontalAlignment.Right:
					return ParagraphAlignment.Right;
				default:
					throw new NotImplementedException();
			}
		}

		/// <summary>
		/// Возвращает стандартный жирный шрифт.
		/// </summary>
		/// <returns>Шрифт.</returns>
		protected static Font GetDefaultBoldFont() => new Font("Segoe UI", 6) { Bold = true };

		/// <summary>
		/// Возвращает значение в сантиметрах, либо значение по умолчанию, если оно не задано.
		/// </summary>
		protected static double ToCentimeter(Unit value, Unit defaultValue)
		{
			return (value.IsEmpty ? defaultValue : value).Centimeter;
		}
	}
}
