/*
 * Holds the immutable header caption, hidden flag and relative width weight for one table column.
 * Because the constructor is internal, outside code adds columns through ContentTable.AddColumn.
 * ContentTable reads the caption and multiplier when building, while this class's own Build
 * methods emit only an empty paragraph.
 */
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Tables;

namespace Shared.Pdf.Content.Components
{
    public sealed class ContentTableColumn : ContentSubItem
    {
        private readonly string _caption;
        private readonly bool _isHidden;
        private readonly double _widthMultiplier;

        public string Caption => _caption;
        public bool Hidden => _isHidden;
        public double WidthMultiplier => _widthMultiplier;

        internal ContentTableColumn(string caption, bool isHidden = false, double widthMultiplier = 1.0)
        {
            _caption = caption;
            _isHidden = isHidden;
            _widthMultiplier = widthMultiplier;
        }

        public override void Build(Cell cell)
        {
            cell.Add(new Paragraph());
        }

        public override void Build(Section section)
        {
            section.Add(new Paragraph());
        }
    }
}
