/*
 * Holds the ordered cells of one table row, together with a sub-header flag and a row-level
 * background colour. Setting BackgroundColor pushes the same value down to every cell present at
 * that moment, and ContentTableCell.Build then applies it cell by cell. The internal constructors
 * build a row from ready cells, from cells plus a colour, or from bare content items wrapped in
 * default 1x1 cells.
 */
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Tables;
using System;
using System.Collections.Generic;

namespace Shared.Pdf.Content.Components
{
    public sealed class ContentTableRow : ContentSubItem
    {
        private readonly List<ContentTableCell> _cells;
        private bool _isSubHeader;
        private ContentColorMarker _backgroundColor;

        public IEnumerable<ContentTableCell> Cells => _cells;

        public bool IsSubHeader
        {
            get { return _isSubHeader; }
            // Because the setter is internal, only code in this assembly, such as
            // ContentTable.AddSubHeaderRow, can mark a row as a sub-header.
            internal set { _isSubHeader = value; }
        }

        public ContentColorMarker BackgroundColor
        {
            get { return _backgroundColor; }
            // _cells is filled only in the constructors, so every current cell is updated.
            // Assigning null also clears each cell's colour.
            set
            {
                _backgroundColor = value;
                foreach(var cell in _cells)
                    cell.BackgroundColor = value;
            }
        }

        private ContentTableRow()
        {
            _cells = new List<ContentTableCell>();
        }

        internal ContentTableRow(ContentColorMarker backgroundColor, params ContentTableCell[] cells)
            : this()
        {
            if (cells == null)
            {
                throw new ArgumentNullException(nameof(cells));
            }

            // The cells are added before the colour is assigned, so the setter reaches all of
            // them.
            _cells.AddRange(cells);
            BackgroundColor = backgroundColor;
        }

        internal ContentTableRow(params ContentTableCell[] cells)
            : this()
        {
            if (cells == null)
            {
                throw new ArgumentNullException(nameof(cells));
            }

            _cells.AddRange(cells);
        }

        internal ContentTableRow(params ContentItemBase[] content)
            : this()
        {
            if (content == null)
            {
                throw new ArgumentNullException(nameof(content));
            }

            foreach (var contentItem in content)
            {
                // Sub-elements are rejected here with InvalidOperationException, before
                // ContentTableCell could throw its own ArgumentException for the same case.
                if (contentItem.IsSubElement)
                {
                    throw new InvalidOperationException("item");
                }

                // default
                _cells.Add(new ContentTableCell(contentItem));
            }
        }

        /// <summary>
        /// Counts one per cell, plus each cell's nested count.
        /// </summary>
        public override int GetInnerItemsCount()
        {
            var value = _cells.Count;
            foreach (var cell in _cells)
            {
                value += cell.GetInnerItemsCount();
            }
            return value;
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
