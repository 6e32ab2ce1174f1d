/*
 * Writes small sample documents for the analysis tests: PDFs with text pages or one scanned image,
 * DOCX, ODT and XLSX packages that hold only their main XML parts, and bitmaps of text with an
 * optional barcode. The office formats all go through Zip, which pairs entry names with contents.
 * ScanPdf embeds a picture by turning it into PNG bytes through Save.
 */
namespace MainProject.Tests
{
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using UglyToad.PdfPig.Content;
    using UglyToad.PdfPig.Core;
    using UglyToad.PdfPig.Fonts.Standard14Fonts;
    using UglyToad.PdfPig.Writer;
    using ZXing;

    /// <summary>
    /// Makes the small files that the tests analyse, in a new temp folder.
    /// </summary>
    internal static class TestFiles
    {
        public static string NewFolder()
        {
            // A random name under the temp path gives each caller its own empty folder.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// A PDF with one page for each text.
        /// </summary>
        public static void TextPdf(string file, params string[] pages)
        {
            PdfDocumentBuilder builder = new PdfDocumentBuilder();
            PdfDocumentBuilder.AddedFont font = builder.AddStandard14Font(Standard14Font.Helvetica);
            foreach (string text in pages)
            {
                // Each text is set in 12 point type on its own A4 page, 50 points from the left
                // and 700 points up from the bottom edge.
                builder.AddPage(PageSize.A4).AddText(text, 12, new PdfPoint(50, 700), font);
            }
            File.WriteAllBytes(file, builder.Build());
        }

        /// <summary>
        /// A PDF whose only page is an image, as a scanner makes it.
        /// </summary>
        public static void ScanPdf(string file, Bitmap page)
        {
            PdfDocumentBuilder builder = new PdfDocumentBuilder();
            // The box is 400 by 150 points, which keeps the 8 to 3 shape of an 800 by 300 picture
            // from Picture.
            builder.AddPage(PageSize.A4).AddPng(Save(page, ImageFormat.Png), new PdfRectangle(50, 500, 450, 650));
            File.WriteAllBytes(file, builder.Build());
        }

        /// <summary>
        /// Black text on light gray paper, with a Code 128 barcode below when one is given.
        /// </summary>
        public static Bitmap Picture(string text, string barcode = null)
        {
            Bitmap picture = new Bitmap(800, 300, PixelFormat.Format24bppRgb);
            using (Graphics graphics = Graphics.FromImage(picture))
            using (Font font = new Font("DejaVu Sans", 36))
            {
                // The 235 gray fills the whole bitmap before anything is drawn, so the text and
                // barcode sit on a background that is not white.
                graphics.Clear(Color.FromArgb(235, 235, 235));
                graphics.DrawString(text, font, Brushes.Black, 20, 20);
                if (barcode != null)
                {
                    // The 400 by 100 pixel barcode is drawn at y 130, below the 36 point text that
                    // starts at y 20.
                    BarcodeWriter writer = new BarcodeWriter { Format = BarcodeFormat.CODE_128 };
                    writer.Options.Width = 400;
                    writer.Options.Height = 100;
                    graphics.DrawImage(writer.Write(barcode), 20, 130);
                }
            }
            return picture;
        }

        public static byte[] Save(Image image, ImageFormat format)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                image.Save(stream, format);
                // ToArray returns all written bytes, whatever the stream's position is after
                // saving.
                return stream.ToArray();
            }
        }

        public static void Docx(string file, params string[] paragraphs)
        {
            // Each text becomes one paragraph holding a single run in the WordprocessingML body.
            Zip(file, "word/document.xml", "<w:document xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\"><w:body>"
                + string.Concat(paragraphs.Select(p => "<w:p><w:r><w:t>" + p + "</w:t></w:r></w:p>")) + "</w:body></w:document>");
        }

        public static void Odt(string file, params string[] paragraphs)
        {
            // Each text becomes one text:p paragraph inside office:text.
            Zip(file, "content.xml", "<office:document-content xmlns:office=\"urn:oasis:names:tc:opendocument:xmlns:office:1.0\" xmlns:text=\"urn:oasis:names:tc:opendocument:xmlns:text:1.0\"><office:body><office:text>"
                + string.Concat(paragraphs.Select(p => "<text:p>" + p + "</text:p>")) + "</office:text></office:body></office:document-content>");
        }

        /// <summary>
        /// A workbook whose sheet holds the shared string and a number.
        /// </summary>
        public static void Xlsx(string file, string shared, int number)
        {
            const string ns = " xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"";
            // The t="s" cell holds 0, an index into the shared strings list, so A1 reads as the
            // given string. B1 holds the number as its literal value.
            Zip(file, "xl/sharedStrings.xml", "<sst" + ns + "><si><t>" + shared + "</t></si></sst>",
                "xl/worksheets/sheet1.xml", "<worksheet" + ns + "><sheetData><row r=\"1\"><c r=\"A1\" t=\"s\"><v>0</v></c><c r=\"B1\"><v>" + number + "</v></c></row></sheetData></worksheet>");
        }

        /// <summary>
        /// A zip of entries given as name, content pairs.
        /// </summary>
        private static void Zip(string file, params string[] entries)
        {
            // Create mode makes a new file and throws if a file already exists at the path.
            using (ZipArchive zip = ZipFile.Open(file, ZipArchiveMode.Create))
            {
                // Even indexes are entry names and the next index is that entry's content, so
                // entries come in pairs.
                for (int i = 0; i < entries.Length; i += 2)
                {
                    // Disposing the writer flushes and closes the entry stream. This must happen
                    // before the next CreateEntry, because a zip in Create mode allows only one
                    // open entry at a time.
                    using (StreamWriter writer = new StreamWriter(zip.CreateEntry(entries[i]).Open()))
                    {
                        writer.Write(entries[i + 1]);
                    }
                }
            }
        }
    }
}
