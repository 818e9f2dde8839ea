/*
 * Starts a new page when built into a section; inside a table cell it adds only an empty
 * paragraph.
 */
namespace Shared.Pdf.Content.Components
{
	/// <summary>
	/// Контент, представляющий разрыв страницы.
	/// </summary>
	public sealed class ContentPageBreak : ContentItemBase
	{
		/// <summary>
		/// Internal, so other code gets one through ContentItemBase.GetPageBreakItem.
		/// </summary>
		internal ContentPageBreak()
		{
		}

		public override int GetInnerItemsCount() => 0;

		public override void Build(MigraDoc.DocumentObjectModel.Tables.Cell cell)
		{
			cell.Add(new MigraDoc.DocumentObjectModel.Paragraph());
		}

		public override void Build(MigraDoc.DocumentObjectModel.Section section)
		{
			section.AddPageBreak();
		}
	}
}
