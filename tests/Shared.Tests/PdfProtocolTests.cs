/*
 * Renders a protocol with text, a list, a table with images and a page break into a PDF, then
 * reads it back with PdfPig. The test checks the page count, page orientation, the words on the
 * first page, where the table sits and whether the images differ. Content builds the same items
 * for either orientation, and Bitmap makes tiny one-colour BMPs so that the two table rows carry
 * different image bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Shared.Pdf;
using Shared.Pdf.Content;
using Shared.Pdf.Content.Components;
using Shared.Pdf.Enums;
using UglyToad.PdfPig;

namespace Shared.Tests
{
    public class PdfProtocolTests
    {
        /// <summary>
        /// A 2x2 24-bit BMP of one colour.
        /// </summary>
        private static byte[] Bitmap(byte r, byte g, byte b)
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            // 54 + 16 is the file size: 54 bytes of headers plus 16 bytes of pixel data.
            writer.Write((byte)'B'); writer.Write((byte)'M'); writer.Write(54 + 16); writer.Write(0); writer.Write(54);
            writer.Write(40); writer.Write(2); writer.Write(2); writer.Write((short)1); writer.Write((short)24);
            writer.Write(0); writer.Write(16); writer.Write(2835); writer.Write(2835); writer.Write(0); writer.Write(0);
            // Each row is 2 pixels of 3 bytes, written in blue, green, red order, plus 2 zero
            // bytes to pad it to 8, a multiple of 4; two rows give the 16 bytes above.
            for (int row = 0; row < 2; row++)
            {
                writer.Write(new[] { b, g, r, b, g, r, (byte)0, (byte)0 });
            }
            return stream.ToArray();
        }

        private static ProtocolContent Content(PageOrientation orientation)
        {
            // Items are rendered in the order they are added, and the page break puts the last
            // text block on a second page.
            var content = new ProtocolContent(ContentType.Events, orientation);
            content.AddItem(new ContentDescriptionTextBlock("Всего", "2"));
            var list = new ContentList("Список");
            list.AddItem(new ContentTextBlock("пункт один"));
            content.AddItem(list);
            var table = new ContentTable("Таблица");
            table.AddColumn("Номер");
            table.AddColumn("Стат");
            table.AddColumn("Сообщение", false, 8);
            // Columns are fixed after all three are added and before any row is added.
            table.FixColumns();
            table.AddRow(new ContentTextBlock("1"), new ContentImage("+", Bitmap(255, 0, 0)), new ContentTextBlock("первое"));
            table.AddRow(new ContentTextBlock("2"), new ContentImage("-", Bitmap(0, 0, 255)), new ContentTextBlock("второе"));
            content.AddItem(table);
            content.AddItem(ContentItemBase.GetPageBreakItem());
            content.AddItem(new ContentTextBlock("после разрыва"));
            return content;
        }

        [Theory]
        [InlineData(PageOrientation.Portrait)]
        [InlineData(PageOrientation.Landscape)]
        public void RenderContent_PutsEveryItemOnPagesOfTheOrientation(PageOrientation orientation)
        {
            using var pdf = PdfDocument.Open(PdfProtocol.RenderContent(Content(orientation)));

            var pages = pdf.GetPages().ToList();
            // One page holds everything before the break and one page holds the text after it.
            Assert.Equal(2, pages.Count);
            Assert.All(pages, page => Assert.Equal(orientation == PageOrientation.Landscape, page.Width > page.Height));
            var words = pages[0].GetWords().ToList();
            // "Создан:" is not among the added items, so the renderer adds it itself; "Всего:"
            // shows a colon added after the description label, and "●" is the list bullet.
            Assert.Superset(new HashSet<string> { "Создан:", "Всего:", "Список", "●", "пункт", "один", "Таблица", "Номер", "Стат", "Сообщение", "+", "первое", "-", "второе" },
                words.Select(word => word.Text).ToHashSet());
            // The table spans the printable width and stays on the page.
            Assert.InRange(words.Single(word => word.Text == "Сообщение").BoundingBox.Centroid.X, pages[0].Width * 0.5, pages[0].Width);
            // Each image shows its own picture.
            Assert.Equal(2, pages[0].GetImages().Select(image => Convert.ToBase64String(image.RawBytes.ToArray())).Distinct().Count());
            Assert.Contains("после разрыва", string.Join(" ", pages[1].GetWords().Select(word => word.Text)));
        }
    }
}
