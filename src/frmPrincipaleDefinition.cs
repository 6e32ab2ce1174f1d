/*
 * Nested types for the main form: the item shown for each search result, and the flag and string
 * kinds passed to the Shlwapi association lookup.
 */
#pragma warning disable 1570, 1591

namespace MainProject
{
    using System;
    using System.Data.SQLite;
    using System.Drawing.Imaging;
    using System.Windows.Forms;
    using iTextSharp.text;
    using iTextSharp.text.pdf;
    using iTextSharp.text.pdf.parser;

    public partial class frmPrincipale : Form
    {
        /// <summary>
        /// One search result: the file path and the page to open it at. ToString gives the list
        /// text, such as C:\a.pdf [3].
        /// </summary>
        public struct itemStruct
        {
            public string filename;
            public int page;
            public override string ToString()
            {
                return filename + " [" + page + "]";
            }
            public itemStruct(string file, int pageNr)
            {
                filename = file;
                page = pageNr;
            }
        }

        /// <summary>Declarations for selecting the right application to open a file</summary>
        [Flags]
        public enum AssocF
        {
            /// <summary>
            /// Init_ByExeName and Open_ByExeName share the value 0x2; the shown code uses only
            /// Verify.
            /// </summary>
            Init_NoRemapCLSID = 0x1, 
            Init_ByExeName = 0x2, 
            Open_ByExeName = 0x2,
            Init_DefaultToStar = 0x4, 
            /// <summary>Default to folder</summary>
            Init_DefaultToFolder = 0x8,
            NoUserSettings = 0x10,
            NoTruncate = 0x20,
            /// <summary>Verify data exist</summary>
            Verify = 0x40,
            RemapRunDll = 0x80,
            NoFixUps = 0x100,
            IgnoreBaseClass = 0x200
        }

        /// <summary>
        /// Numbering starts at 1, so Executable is 2, the value that FileExtensionInfo asks for.
        /// </summary>
        public enum AssocStr
        {
            Command = 1,
            Executable,
            FriendlyDocName,
            FriendlyAppName,
            NoOpen,
            ShellNewValue,
            DDECommand,
            DDEIfExec,
            DDEApplication,
            DDETopic
        }
    }
}
