using System;
using System.Collections.Generic;

namespace Shared.Pdf.Content.Components
{
	/// <summary>
	/// Контент, представляющий список.
	/// </summary>
	public sealed class ContentList : ContentItemBase
	{
		private readonly string _caption;
		private readonly List<ContentTextBlock> _items;

		/// <summary>
		/// Заглавие блока, содержащего список.
		/// </summary>
		public string Caption => _caption;

		/// <summary>
		/// Коллекция элементов списка.
		/// </summary>
		public IEnumerable<ContentTextBlock> Items => _items;

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="caption">Заглавие блока, содержащего список.</param>
		public ContentList(string caption)
		{
			_caption = caption;
			_items = new List<ContentTextBlock>();
		}

		/// <summary>
		/// Добавляет элемент в список.
		/// </summary>
		/// <param name="item">Элемент.</param>
		public void AddItem(ContentTextBlock item)
		{
			if(item == null) { throw new ArgumentNullException(nameof(item)); }

			_items.Add(item);
		}

		public override int GetInnerItemsCount()
		{
			int totalChildItemsNumber = _items.Count;
			foreach (ContentTextBlock contentText in _items)
			{
				totalChildItemsNumber += contentText.GetInnerItemsCount();
			}

			return totalChildItemsNumber;
		}

		public override void Build(MigraDoc.DocumentObjectModel.Tables.Cell cell)
		{
			cell.Add(Build());
		}

		public override void Build(MigraDoc.DocumentObjectModel.Section section)
		{
			section.Add(Build());
		}

		/// <summary>
		/// Геттер параграфа для добавления контента.
		/// </summary>
		/// <returns>Параграф.</returns>
		private MigraDoc.DocumentObjectModel.Paragraph Build()
		{
			MigraDoc.DocumentObjectModel.Paragraph paragraph = new MigraDoc.DocumentObjectModel.Paragraph();

			paragraph.AddFormattedText(Caption, GetDefaultBoldFont());

			foreach (ContentTextBlock text in Items)
			{
				if (text.IsBold)
				{
					paragraph.AddFormattedText("\r\n  ● " + text.Text, GetDefaultBoldFont());
				}
				else
				{
					paragraph.AddText("\r\n  ● " + text.Text);
				}
			}

			return paragraph;
		}
	}
}
