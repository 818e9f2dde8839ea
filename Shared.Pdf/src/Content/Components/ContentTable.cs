/*
 * Collects column definitions and rows of content items, then renders them as a MigraDoc table
 * inside a section. Callers must add every column first, then call FixColumns, and only after that
 * add rows or sub-header rows. The flag enforces this order in both directions by throwing
 * InvalidOperationException. Build(Section) writes a caption paragraph and sizes the columns in
 * proportion to their width multipliers across the printable width. It then adds an optional bold,
 * shaded header row, and one MigraDoc row per content row, merging cells according to each cell's
 * spans. Rendered inside a cell, the table produces only an empty paragraph.
 */
using Shared.Pdf.Content.Components.Enums;
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Tables;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Shared.Pdf.Content.Components
{
    public sealed class ContentTable : ContentItemBase
    {
        private readonly string _caption;
        private bool _hideColumnsHeaderRow;
        private bool _removeTableMargin;

        private readonly List<ContentTableColumn> _columns;
        private readonly List<ContentTableRow> _rows;
        /// <summary>
        /// Switches the table from defining columns to adding rows. Nothing resets it, so once it
        /// is set no more columns can be added.
        /// </summary>
        private bool _columnsFixed;

        private readonly Color _tableHeaderBackgroundColor;
        private readonly Color _tableSubHeaderBackgroundColor;

        public string Caption => _caption;

        public bool HideColumnsHeaderRow
        {
            get { return _hideColumnsHeaderRow; }
            set { _hideColumnsHeaderRow = value; }
        }

        public bool RemoveTableMargin
        {
            get { return _removeTableMargin; }
            set { _removeTableMargin = value; }
        }

        public IEnumerable<ContentTableColumn> Columns => _columns;

        public IEnumerable<ContentTableRow> Rows => _rows;

        public int ColumnsCount => _columns.Count;

        public int RowsCount => _rows.Count;

        public ContentTable(string caption = "")
        {
            _caption = caption;
            _columns = new List<ContentTableColumn>();
            _rows = new List<ContentTableRow>();

            // RGB colours used as the shading of the column header row and of sub-header rows,
            // respectively.
            _tableHeaderBackgroundColor = new Color(231, 230, 230);
            _tableSubHeaderBackgroundColor = new Color(222, 234, 246);
        }

        /// <summary>
        /// widthMultiplier is a relative weight rather than a width. Build divides the printable
        /// width by the sum of all multipliers and scales each column by its own.
        /// </summary>
        public void AddColumn(string columnHeader = "", bool isHidden = false, double widthMultiplier = 1.0)
        {
            if (_columnsFixed)
            {
                throw new InvalidOperationException();
            }

            _columns.Add(new ContentTableColumn(columnHeader, isHidden, widthMultiplier));
        }

        public void FixColumns()
        {
            _columnsFixed = true;
        }

        /// <summary>
        /// Each item becomes a 1x1 cell, so a row may hold fewer items than there are columns,
        /// leaving trailing cells empty, but not more. An empty array yields an empty row.
        /// </summary>
        public ContentTableRow AddRow(params ContentItemBase[] content)
        {
            if (!_columnsFixed)
            {
                throw new InvalidOperationException();
            }

            if (content == null)
            {
                throw new ArgumentNullException(nameof(content));
            }

            if (content.Length > _columns.Count)
            {
                throw new ArgumentOutOfRangeException();
            }

            var row = new ContentTableRow(content);
            _rows.Add(row);
            return row;
        }

        /// <summary>
        /// Checks the total of the column spans rather than the number of cells. With 4 columns,
        /// spans 2, 1, 1 pass (sum 4), while spans 2, 2, 1 throw (sum 5).
        /// </summary>
        public ContentTableRow AddRow(params ContentTableCell[] cells)
        {
            if (!_columnsFixed)
            {
                throw new InvalidOperationException();
            }

            if (cells == null)
            {
                throw new ArgumentNullException(nameof(cells));
            }

            if (cells.Sum(c => c.ColumnSpan) > _columns.Count)
            {
                throw new ArgumentOutOfRangeException();
            }

            var row = new ContentTableRow(cells);
            _rows.Add(row);
            return row;
        }

        /// <summary>
        /// Wraps the content in one cell spanning every column defined so far and marks the row as
        /// a sub-header, so Build shades it and merges it across the row.
        /// </summary>
        public void AddSubHeaderRow(ContentItemBase content)
        {
            if (!_columnsFixed)
            {
                throw new InvalidOperationException();
            }

            if (content == null)
            {
                throw new ArgumentNullException(nameof(content));
            }

            _rows.Add(new ContentTableRow(new ContentTableCell(content, ColumnsCount, 1)) { IsSubHeader = true });
        }

        /// <summary>
        /// Counts one per row, plus one per column, plus each row's own nested count.
        /// </summary>
        public override int GetInnerItemsCount()
        {
            var value = _rows.Count + _columns.Count;
            foreach (var row in _rows)
            {
                value += row.GetInnerItemsCount();
            }
            return value;
        }

        public override void Build(Cell cell)
        {
            cell.Add(new Paragraph());
        }

        public override void Build(Section section)
        {
            // The caption paragraph is always added, even when the caption is empty. Its trailing
            // line break leaves a blank line above the table.
            var caption = section.AddParagraph();
            if (!string.IsNullOrEmpty(Caption))
            {
                caption.AddFormattedText(Caption, GetDefaultBoldFont());
            }

            caption.AddLineBreak();

            var table = section.AddTable();
            table.Style = "Table";
            table.Borders.Color = Colors.Black;
            table.Borders.Width = 0.25;
            table.Borders.Left.Width = 0.5;
            table.Borders.Right.Width = 0.5;
            table.Rows.VerticalAlignment = VerticalAlignment.Center;

            var columns = Columns.ToList();

            // Example: a printable width of 17 cm with multipliers 1, 2, 1 gives a factor of 17 /
            // 4 = 4.25, so the columns are 4.25, 8.5 and 4.25 cm wide.
            double fullTableWidth = GetFullTableWidth(section);
            double fullMultipliersValue = columns.Sum(c => c.WidthMultiplier);
            double widthMultiplier = (fullTableWidth) / fullMultipliersValue;
            foreach (var column in columns)
            {
                table.AddColumn(Unit.FromCentimeter(column.WidthMultiplier * widthMultiplier));
            }

            if (!HideColumnsHeaderRow)
            {
                var header = table.AddRow();
                // In MigraDoc, heading rows are repeated at the top of each page when the table
                // breaks across pages.
                header.HeadingFormat = true;
                header.Format.Alignment = ParagraphAlignment.Center;
                header.Format.Font.Bold = true;
                header.Shading.Color = _tableHeaderBackgroundColor;
                for (int i = 0; i < columns.Count; i++)
                {
                    header.Cells[i].AddParagraph(columns[i].Caption);
                }

                // Draws a 0.75 box border around the header, starting at column 0, row 0, covering
                // every column and one row.
                table.SetEdge(0, 0, columns.Count, 1, Edge.Box, BorderStyle.Single, 0.75, Color.Empty);
            }

            foreach (var contentRow in Rows)
            {
                var row = table.AddRow();
                var subHeader = contentRow.IsSubHeader;
                // Only a sub-header row with exactly one cell takes this shaded, merged path. Any
                // other row falls through to the normal per-cell rendering below.
                if (subHeader && contentRow.Cells.Count() == 1)
                {
                    var cell = contentRow.Cells.First();
                    row.Shading.Color = _tableSubHeaderBackgroundColor;
                    // MigraDoc counts merged cells beyond the first, so a span of 3 becomes
                    // MergeRight = 2.
                    row.Cells[0].MergeRight = cell.ColumnSpan - 1;
                    row.Cells[0].MergeDown = cell.RowSpan - 1;
                    // Only the content is built here, not the cell itself, so the cell's own
                    // background colour is not applied and the row shading set above shows
                    // instead.
                    cell.Content.Build(row.Cells[0]);
                    continue;
                }

                var rowCells = contentRow.Cells.ToList();
                // index tracks the MigraDoc column position and advances by each span, so the next
                // content lands after the merged cells. With spans 2 and 1, the second cell goes
                // to index 2.
                int index = 0;
                for (int i = 0; i < rowCells.Count; i++)
                {
                    row.Cells[index].MergeRight = rowCells[i].ColumnSpan - 1;
                    row.Cells[index].MergeDown = rowCells[i].RowSpan - 1;
                    rowCells[i].Content.Build(row.Cells[index]);
                    // Applies the cell's background colour, if any, after its content has been
                    // added.
                    rowCells[i].Build(row.Cells[index]);
                    index += rowCells[i].ColumnSpan;
                }
            }
        }

        /// <summary>
        /// Returns the usable width in centimetres, matching Unit.FromCentimeter in Build. In
        /// portrait it uses page width minus the left and right margins; otherwise it uses page
        /// height minus those same margins.
        /// </summary>
        private double GetFullTableWidth(Section section)
        {
            if (section.PageSetup.Orientation == MigraDoc.DocumentObjectModel.Orientation.Portrait)
            {
                return section.PageSetup.PageWidth.Centimeter
                    - section.PageSetup.LeftMargin.Centimeter
                    - section.PageSetup.RightMargin.Centimeter;
            }

            return section.PageSetup.PageHeight.Centimeter
                - section.PageSetup.LeftMargin.Centimeter
                - section.PageSetup.RightMargin.Centimeter;
        }
    }
}
