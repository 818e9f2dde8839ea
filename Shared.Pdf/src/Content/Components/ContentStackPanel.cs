using Shared.Pdf.Content.Components.Enums;
using System;
using System.Collections.Generic;

namespace Shared.Pdf.Content.Components
{
	/// <summary>
	/// Контент, представляющий StackPanel, содержащий элементы.
	/// </summary>
	public sealed class ContentStackPanel : ContentItemBase
	{
		private readonly List<ContentItemBase> _items;

		/// <summary>
		/// Коллекция элементов контента, содержащихся в панели.
		/// </summary>
		public IEnumerable<ContentItemBase> Items => _items;

		/// <summary>
		/// Получает или задает ориентацию панели.
		/// </summary>
		public StackPanelOrientation Orientation { get; set; }

		/// <summary>
		/// Конструктор.
		/// </summary>
		public ContentStackPanel()
		{
			_items = new List<ContentItemBase>();
			Orientation = StackPanelOrientation.Vertical;
		}

		/// <summary>
		/// Добавляет элемент контента.
		/// </summary>
		/// <param name="item">Элемент контента.</param>
		/// <exception cref="ArgumentNullException">Бросается, если <paramref name="item"/> равен null.</exception>
		/// <exception cref="InvalidOperationException">Бросается, если элемент является суб-элементом.</exception>
		public void AddItem(ContentItemBase item)
		{
			if (item == null) { throw new ArgumentNullException(nameof(item)); }
			if (item.IsSubElement) { throw new InvalidOperationException(nameof(item.IsSubElement)); }

			_items.Add(item);
		}

		public override int GetInnerItemsCount()
		{
			int totalChildItemsNumber = _items.Count;
			foreach (ContentItemBase contentItem in _items)
			{
				totalChildItemsNumber += contentItem.GetInnerItemsCount();
			}

			return totalChildItemsNumber;
		}

		public override void Build(MigraDoc.DocumentObjectModel.Tables.Cell cell)
		{
			foreach (ContentItemBase item in Items)
			{
				item.Build(cell);
			}
		}

		public override void Build(MigraDoc.DocumentObjectModel.Section section)
		{
			foreach (ContentItemBase item in Items)
			{
				item.Build(section);
			}
		}
	}
}
