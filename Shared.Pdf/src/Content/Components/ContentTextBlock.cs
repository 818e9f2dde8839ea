/*
 * Renders a text string as one paragraph with zero spacing, optional leading spaces, an optional
 * bold font and an optional foreground colour, into either a table cell or a section. Both public
 * Build overloads share the private Build, so cells and sections get identical formatting. The
 * Text property turns a null string into an empty one.
 */
using MigraDoc.DocumentObjectModel.Tables;
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Visitors;

namespace Shared.Pdf.Content.Components
{
    public class ContentTextBlock : ContentItemBase
    {
        // fields
        private readonly string _text;

        /// <summary>
        /// Number of leading spaces passed to AddSpace. Being unsigned, it can never be negative.
        /// </summary>
        private readonly ushort _tabSpacesCount;
        private ContentColorMarker _foregroundColor;

        // props
        public string Text => _text ?? "";
        public bool IsBold { get; set; }

        public ushort TabSpacesCount => _tabSpacesCount;

        public ContentColorMarker ForegroundColor
        {
            get { return _foregroundColor; }
            set { _foregroundColor = value; }
        }

        public ContentTextBlock(string text, ushort tabSpacesCount = 0)
        {
            _text = text;
            _tabSpacesCount = tabSpacesCount;
        }

        // methods
        public override void Build(Cell cell)
        {
            cell.Add(Build());
        }

        public override void Build(Section section)
        {
            section.Add(Build());
        }

        /// <summary>
        /// HorizontalAlignment and GetParagraphAlignment come from the base class.
        /// </summary>
        private Paragraph Build()
        {
            var textblock = new Paragraph();
            // With zero spacing before and after, consecutive blocks sit directly against each
            // other.
            textblock.Format.SpaceAfter = 0;
            textblock.Format.SpaceBefore = 0;
            textblock.Format.Alignment = GetParagraphAlignment(HorizontalAlignment);
            if (TabSpacesCount > 0)
            {
                textblock.AddSpace(TabSpacesCount);
            }

            if (IsBold)
            {
                textblock.AddFormattedText(Text, GetDefaultBoldFont());
            }
            else
            {
                textblock.AddText(Text);
            }

            // The colour is set only when both a font object is returned and a colour is assigned;
            // otherwise the text keeps the colour from its style.
            var font = textblock.GetFont();
            if ((font != null) && (ForegroundColor != null))
            {
                font.Color = ForegroundColor.GetRenderColor();
            }

            return textblock;
        }

        /// <summary>
        /// A text block holds no nested items.
        /// </summary>
        public override int GetInnerItemsCount()
        {
            return 0;
        }
    }
}
