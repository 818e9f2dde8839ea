/*
 * Base for decorating parts; both AddItem methods reject them, and they report zero inner items.
 */
namespace Shared.Pdf.Content.Components
{
	/// <summary>
	/// Составной элемент контента.
	/// </summary>
	public abstract class ContentSubItem : ContentItemBase
	{
		public override bool IsSubElement => true;

		public override int GetInnerItemsCount() => 0;

		protected ContentSubItem() { }
	}
}
