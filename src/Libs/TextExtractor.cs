namespace MainProject.Libs
{
    using System.IO.Compression;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Xml;
    using iTextSharp.text.pdf;
    using iTextSharp.text.pdf.parser;

    /// <summary>
    /// The text of one page of a document; files other than PDF count as one page.
    /// </summary>
    public static class TextExtractor
    {
        /// <summary>
        /// Elements after which a space keeps words apart: paragraphs, headings, tabs, spaces, line
        /// breaks, cells and shared strings.
        /// </summary>
        private static readonly string[] separators = { "p", "h", "tab", "s", "br", "line-break", "c", "si" };

        public static string GetText(string file, fileType type, int page)
        {
            switch (type)
            {
                case fileType.Pdf:
                    using (PdfReader reader = new PdfReader(file))
                    {
                        return PdfTextExtractor.GetTextFromPage(reader, page, new SimpleTextExtractionStrategy());
                    }
                case fileType.Odt:
                case fileType.Ods:
                    return GetZipText(file, @"^content\.xml$");
                case fileType.Docx:
                    return GetZipText(file, @"^word/document\.xml$");
                case fileType.Xlsx:
                case fileType.Xlsm:
                    return GetZipText(file, @"^xl/(sharedStrings|worksheets/[^/]+)\.xml$");
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// The text of the XML entries of the zip whose names match; a sheet's cells that point at
        /// a shared string are left out, as the shared strings are read themselves.
        /// </summary>
        private static string GetZipText(string file, string entries)
        {
            StringBuilder text = new StringBuilder();
            using (ZipArchive zip = ZipFile.OpenRead(file))
            {
                foreach (ZipArchiveEntry entry in zip.Entries.Where(e => Regex.IsMatch(e.FullName, entries)))
                {
                    bool sharedString = false;
                    using (XmlReader reader = XmlReader.Create(entry.Open()))
                    {
                        while (reader.Read())
                        {
                            if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "c") sharedString = reader.GetAttribute("t") == "s";
                            if (reader.NodeType == XmlNodeType.Text && !sharedString) text.Append(reader.Value);
                            else if ((reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement) && separators.Contains(reader.LocalName)) text.Append(' ');
                        }
                    }
                }
            }
            return text.ToString();
        }
    }
}
