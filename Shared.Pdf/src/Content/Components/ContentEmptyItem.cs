namespace Shared.Pdf.Content.Components
{
	/// <summary>
	/// Контент, представляющий пустой элемент. Олицетворяет пустое дерективное свойство Build (visitor).
	/// </summary>
	public sealed class ContentEmptyItem : ContentItemBase
	{
		public override int GetInnerItemsCount() => 0;

		public override void Build(MigraDoc.DocumentObjectModel.Tables.Cell cell)
		{
			cell.Add(new MigraDoc.DocumentObjectModel.Paragraph());
		}

		public override void Build(MigraDoc.DocumentObjectModel.Section section)
		{
			section.Add(new MigraDoc.DocumentObjectModel.Paragraph());
		}
	}
}
