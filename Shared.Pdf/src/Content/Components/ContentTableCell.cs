/*
 * Wraps one content item with its column span, row span and optional background colour, forming a
 * single cell of a ContentTable row. The constructor and the span setters reject spans below 1.
 * The constructor also refuses null content and items flagged as sub-elements. Build(Cell) only
 * applies shading; ContentTable builds the content itself separately.
 */
using System;
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Tables;

namespace Shared.Pdf.Content.Components
{
    public sealed class ContentTableCell : ContentSubItem
    {
        private readonly ContentItemBase _content;
        private ContentColorMarker _backgroundColor;
        private int _columnSpan;
        private int _rowSpan;

        public ContentItemBase Content => _content;

        public ContentColorMarker BackgroundColor
        {
            get { return _backgroundColor; }
            set { _backgroundColor = value; }
        }

        public int ColumnSpan
        {
            get { return _columnSpan; }
            set
            {
                // Keeps spans at least 1 after construction too. No upper bound is checked here;
                // ContentTable.AddRow checks the column span sum only when the row is added.
                if (value < 1)
                {
                    throw new ArgumentOutOfRangeException(nameof(value));
                }

                _columnSpan = value;
            }
        }

        public int RowSpan
        {
            get { return _rowSpan; }
            set
            {
                if (value < 1)
                {
                    throw new ArgumentOutOfRangeException(nameof(value));
                }

                _rowSpan = value;
            }
        }

        /// <summary>
        /// The defaults give a plain 1x1 cell.
        /// </summary>
        public ContentTableCell(ContentItemBase content, int columnSpan = 1, int rowSpan = 1)
        {
            if (content == null)
            {
                throw new ArgumentNullException(nameof(content));
            }

            if (content.IsSubElement)
            {
                throw new ArgumentException(nameof(content));
            }

            if (columnSpan < 1)
            {
                throw new ArgumentOutOfRangeException(nameof(columnSpan));
            }

            if (rowSpan < 1)
            {
                throw new ArgumentOutOfRangeException(nameof(rowSpan));
            }

            _content = content;
            _columnSpan = columnSpan;
            _rowSpan = rowSpan;
        }

        public override int GetInnerItemsCount()
        {
            // Delegates to the content. The cell itself is counted by the row, not here.
            return _content.GetInnerItemsCount();
        }

        public override void Build(Cell cell)
        {
            // A null colour leaves whatever shading the cell already has, such as row shading.
            if (BackgroundColor != null)
            {
                cell.Shading.Color = BackgroundColor.GetRenderColor();
            }
        }

        public override void Build(Section section)
        {
        }
    }
}
