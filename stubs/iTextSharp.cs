// Stand-in for iTextSharp 5, the program's PDF library, which no registry serves here: only the
// members that the program calls. The reading is handed on to PdfPig.
#pragma warning disable 1591

namespace iTextSharp.text
{
}

namespace iTextSharp.text.pdf
{
    using System;
    using UglyToad.PdfPig;

    /// <summary>
    /// An open PDF file.
    /// </summary>
    public class PdfReader : IDisposable
    {
        public PdfReader(string filename)
        {
            Document = PdfDocument.Open(filename);
        }

        public int NumberOfPages
        {
            get { return Document.NumberOfPages; }
        }

        internal PdfDocument Document { get; private set; }

        public void Close()
        {
            Document.Dispose();
        }

        public void Dispose()
        {
            Close();
        }
    }
}

namespace iTextSharp.text.pdf.parser
{
    using UglyToad.PdfPig.DocumentLayoutAnalysis.TextExtractor;

    /// <summary>
    /// The text of a page in the order that the page draws it.
    /// </summary>
    public class SimpleTextExtractionStrategy
    {
    }

    public static class PdfTextExtractor
    {
        /// <summary>
        /// The text of a page, numbered from 1.
        /// </summary>
        public static string GetTextFromPage(PdfReader reader, int pageNumber, SimpleTextExtractionStrategy strategy)
        {
            return ContentOrderTextExtractor.GetText(reader.Document.GetPage(pageNumber), false);
        }
    }
}
