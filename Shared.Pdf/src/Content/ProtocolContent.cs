using Shared.Pdf.Content.Components;
using Shared.Pdf.Enums;
using System;
using System.Collections.Generic;

namespace Shared.Pdf.Content
{
	/// <summary>
	/// Содержимое протокола.
	/// </summary>
	public class ProtocolContent
	{
		private readonly ContentType _protocolContentType;
		private DateTime _creationDate;
		private readonly List<ContentItemBase> _contentItems;
		private readonly PageOrientation _pageOrientation;
		private readonly bool _isRenderDefaultElements;

		/// <summary>
		/// Получает тип протокола.
		/// </summary>
		/// <value>Тип протокола.</value>
		public ContentType ProtocolContentType => _protocolContentType;

		/// <summary>
		/// Получает или задает дату создания протокола.
		/// </summary>
		public DateTime CreationDate
		{
			get { return _creationDate; }

			set { _creationDate = value; }
		}

		/// <summary>
		/// Получает коллекцию элементов контента.
		/// </summary>
		public IEnumerable<ContentItemBase> ContentItems => _contentItems;

		/// <summary>
		/// Получает ориентацию страницы.
		/// </summary>
		public PageOrientation PageOrientation => _pageOrientation;

		/// <summary>
		/// Получает флаг необходимости отрисовать стандартные элементы (шапку и колонтитул).
		/// </summary>
		public bool IsRenderDefaultElements => _isRenderDefaultElements;

		public bool IsEmpty { get; set; } = false;

		public static ProtocolContent Empty => new ProtocolContent() { IsEmpty = true };

		/// <summary>
		/// Конструктор.
		/// </summary>
		public ProtocolContent()
		{
			_protocolContentType = ContentType.Events;
			_creationDate = DateTime.Now;
			_contentItems = new List<ContentItemBase>();

			_pageOrientation = PageOrientation.Portrait; // По умолчанию используем книжную ориентацию
			_isRenderDefaultElements = true; // По умолчанию рисуем стандартные элементы
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="contentType">Тип протокола.</param>
		/// <param name="pageOrientation">Ориентация страницы.</param>
		public ProtocolContent(ContentType contentType, PageOrientation pageOrientation)
		{
			_protocolContentType = contentType;

			_creationDate = DateTime.Now;
			_contentItems = new List<ContentItemBase>();

			_pageOrientation = pageOrientation;
			_isRenderDefaultElements = true; // По умолчанию рисуем стандартные элементы
		}

		/// <summary>
		/// Добавляет элемент контента.
		/// </summary>
		/// <param name="contentItem">Элемент контента.</param>
		/// <exception cref="ArgumentNullException">Бросается, если <paramref name="contentItem"/> равен null.</exception>
		/// <exception cref="InvalidOperationException">Бросается, если элемент является суб-элементом.</exception>
		public void AddItem(ContentItemBase contentItem)
		{
			if (contentItem == null) { throw new ArgumentNullException(nameof(contentItem)); }
			if (contentItem.IsSubElement) { throw new InvalidOperationException(nameof(contentItem.IsSubElement)); }

			_contentItems.Add(contentItem);
		}

		/// <summary>
		/// Добавляет элемент контента.
		/// </summary>
		/// <typeparam name="T">Тип элемента.</typeparam>
		/// <param name="contentItem">Элемент контента.</param>
		/// <exception cref="ArgumentNullException">Бросается, если <paramref name="contentItem"/> равен null.</exception>
		/// <exception cref="InvalidOperationException">Бросается, если элемент является суб-элементом.</exception>
		public T AddItem<T>(T contentItem) where T : ContentItemBase
		{
			if (contentItem == null) { throw new ArgumentNullException(nameof(contentItem)); }
			if (contentItem.IsSubElement) { throw new InvalidOperationException(nameof(contentItem.IsSubElement)); }

			_contentItems.Add(contentItem);

			return contentItem;
		}

		/// <summary>
		///  Получает общее колчество дочерних элементов.
		/// </summary>
		public int GetTotalItemsCount()
		{
			if (IsEmpty || _contentItems.Count == 0) { return 0; }

			int totalChildItemsNumber = _contentItems.Count;
			foreach (ContentItemBase contentItem in _contentItems)
			{
				totalChildItemsNumber += contentItem.GetInnerItemsCount();
			}

			return totalChildItemsNumber;
		}
	}
}
