/*
 * Content item that contributes no inner items and renders as a single empty paragraph, whether
 * into a table cell or a section. Its constructor is internal, so only code in this assembly can
 * create one.
 */
using MigraDoc.DocumentObjectModel.Tables;

namespace Shared.Pdf.Content.Components
{
    public sealed class ContentTableSpannedCell : ContentItemBase
    {
        internal ContentTableSpannedCell()
        {

        }

        public override int GetInnerItemsCount()
        {
            return 0;
        }

        public override void Build(Cell cell)
        {
            cell.Add(new MigraDoc.DocumentObjectModel.Paragraph());
        }

        public override void Build(MigraDoc.DocumentObjectModel.Section section)
        {
            section.Add(new MigraDoc.DocumentObjectModel.Paragraph());
        }
    }
}
