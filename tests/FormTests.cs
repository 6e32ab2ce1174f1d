/*
 * These tests drive the main window through FormSession as a user would. Each one builds its files
 * in a fresh folder with TestFiles, clicks Process or Search, and then checks three things: the
 * stored rows, the listed results and the recorded message boxes. Parallel runs are turned off
 * because every session empties and reuses the one shipped Database.sqlite. Another reason is that
 * one test changes PATH for the whole process.
 */
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace MainProject.Tests
{
    using System;
    using System.Data.SQLite;
    using System.Diagnostics;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Windows.Forms;
    using MainProject.Libs;
    using Xunit;

    /// <summary>
    /// One test a job of the main window.
    /// </summary>
    public class FormTests
    {
        [Fact]
        public void Start_ShowsVersionDatabaseAndLanguageTexts()
        {
            using (FormSession session = new FormSession())
            {
                // The window title, the two database combos and the button, tab and checkbox texts
                // are checked as the en-US culture that FormSession sets gives them.
                Assert.Equal("Data Search [1.0.0]", session.Form.Text);
                Assert.Equal(FormSession.Database, session.Get<ComboBox>("cboInputDatabase").SelectedItem);
                Assert.Equal(FormSession.Database, session.Get<ComboBox>("cboOutputDatabase").SelectedItem);
                Assert.Equal("Process", session.Get<Button>("btnProcess").Text);
                Assert.Equal("Analyze ", session.Get<TabPage>("tabAnalyze").Text);
                Assert.Equal("Show only the first match per file", session.Get<CheckBox>("chkFirstMatchPerFile").Text);
            }
        }

        [Fact]
        public void Analyse_StoresEachPageOnceWithTextOcrBarcodesAndExif()
        {
            // The folder holds one of each file kind the analysis reads, so a single run covers
            // PDF text, OCR of a scanned PDF, barcodes, zipped XML documents and image Exif.
            string folder = TestFiles.NewFolder();
            string pdf = Path.Combine(folder, "text.pdf");
            string scan = Path.Combine(folder, "scan.pdf");
            string docx = Path.Combine(folder, "letter.docx");
            string png = Path.Combine(folder, "picture.png");
            string jpg = Path.Combine(folder, "photo.jpg");
            TestFiles.TextPdf(pdf, "alpha page", "beta page");
            TestFiles.ScanPdf(scan, TestFiles.Picture("SCANNED LETTER", "CODE12345"));
            TestFiles.Docx(docx, "first", "second");
            TestFiles.Odt(Path.Combine(folder, "note.odt"), "odt words");
            TestFiles.Xlsx(Path.Combine(folder, "sheet.xlsx"), "shared cell", 4711);
            TestFiles.Picture("PICTURE TEXT").Save(png, ImageFormat.Png);
            TestFiles.Picture("PHOTO").Save(jpg, ImageFormat.Jpeg);
            using (FormSession session = new FormSession())
            {
                session.Process(folder);
                // A run that ends normally shows exactly one message box, and the session answers
                // it.
                Assert.Equal(new[] { "Processing finished" }, session.Messages);
                Assert.Contains("alpha", session.Text(pdf, 1));
                Assert.Contains("beta", session.Text(pdf, 2));
                Assert.Contains("SCANNED", session.Text(scan, 1));
                // The barcode found on the scanned page is stored in the page text between single
                // quotes.
                Assert.Contains("'CODE12345'", session.Text(scan, 1));
                Assert.Contains("first second", session.Text(docx, 1));
                Assert.Contains("odt words", session.Text(Path.Combine(folder, "note.odt"), 1));
                // The gap between the words takes one or more spaces because GetZipText adds a
                // space after each separator element it closes. Here that means the end of the
                // shared string and the end of each cell. The cell that points at the shared
                // string adds no text of its own.
                Assert.Matches("shared cell +4711", session.Text(Path.Combine(folder, "sheet.xlsx"), 1));
                Assert.Contains("PICTURE", session.Text(png, 1));
                foreach (string image in new[] { png, jpg })
                {
                    // Both pictures are 800 by 300 pixels, so the Exif row with idprop 0 reads
                    // 800x300 for each.
                    Assert.Equal("800x300", session.Form.outSQL.GetScalarStr("SELECT valore FROM Exif JOIN Files ON Exif.idFile=Files.idFile WHERE nome=@file AND idprop=0", new[] { new SQLiteParameter("file", image) }));
                }
                // Eight rows in all: two pages of text.pdf, plus one row each for scan.pdf,
                // letter.docx, note.odt, sheet.xlsx, picture.png and photo.jpg.
                Assert.Equal(8, session.Count());

                session.Process(folder);
                // Running the same folder again adds no rows, so unchanged files are not stored
                // twice.
                Assert.Equal(8, session.Count());

                File.Delete(docx);
                TestFiles.Docx(docx, "third");
                session.Process(folder);
                Assert.Equal(8, session.Count());
                // The rewritten docx replaces its old row rather than adding one. The trailing
                // space comes from the separator added after the closing paragraph element.
                Assert.Equal("third ", session.Text(docx, 1));

                string firstPageFolder = TestFiles.NewFolder();
                File.Copy(pdf, Path.Combine(firstPageFolder, "copy.pdf"));
                session.Get<CheckBox>("chkOnlyFirstPage").Checked = true;
                session.Process(firstPageFolder);
                // With chkOnlyFirstPage checked, only page 1 of the two-page copy is stored.
                Assert.Equal(1, session.Count("nome=@file", Path.Combine(firstPageFolder, "copy.pdf")));

                // Process clicked again before the worker has listed the folder stops the run.
                string stopFolder = TestFiles.NewFolder();
                TestFiles.Docx(Path.Combine(stopFolder, "stop.docx"), "stop");
                session.Messages.Clear();
                session.Get<TextBox>("txtFolder").Text = stopFolder;
                session.Get<Button>("btnProcess").PerformClick();
                // The first click starts a run. The second click, made by Process before the
                // worker has listed the folder, stops it, and Process then waits for the thread to
                // end.
                session.Process(stopFolder);
                Assert.Equal(new[] { "Processing finished" }, session.Messages);
                // LIKE with the folder plus '%' counts every row whose path starts with that
                // folder. Zero means the stopped run stored nothing.
                Assert.Equal(0, session.Count("nome LIKE @file || '%'", stopFolder));
            }
        }

        [Fact]
        public void Analyse_MissingFolderGivesMessageAndNoRun()
        {
            using (FormSession session = new FormSession())
            {
                // A folder that does not exist ends with a message, and BgWorker stays null
                // because no thread is started.
                session.Process("/no/such/folder");
                Assert.Equal(new[] { "The folder does not exist" }, session.Messages);
                Assert.Null(session.Worker);
            }
        }

        [Fact]
        public void Analyse_DeleteBeforeProcessAsksFirst()
        {
            string folder = TestFiles.NewFolder();
            TestFiles.Docx(Path.Combine(folder, "new.docx"), "new");
            using (FormSession session = new FormSession())
            {
                session.Form.outSQL.Execute("INSERT INTO Files (nome, testo, pagina) VALUES ('/old.pdf', 'old', 1)", new SQLiteParameter[0]);
                session.Get<CheckBox>("chkDeleteData").Checked = true;
                session.Answer = DialogResult.No;
                // Answering No to the delete question cancels the whole run, so the old row stays
                // and no worker starts.
                session.Process(folder);
                Assert.Equal(new[] { "Delete the contents of the database?" }, session.Messages);
                Assert.Null(session.Worker);
                Assert.Equal(1, session.Count("nome='/old.pdf'"));

                session.Answer = DialogResult.Yes;
                session.Process(folder);
                Assert.Equal(0, session.Count("nome='/old.pdf'"));
                // Answering Yes removes the old row, and the run stores only the one page of
                // new.docx.
                Assert.Equal(1, session.Count());
            }
        }

        [Fact]
        public void Search_MatchesAllWordsRegexpDatesAndFirstMatch()
        {
            string folder = TestFiles.NewFolder();
            string apple = Path.Combine(folder, "apple.docx");
            string old = Path.Combine(folder, "old.docx");
            string two = Path.Combine(folder, "two.pdf");
            string png = Path.Combine(folder, "dot.png");
            TestFiles.Docx(apple, "red apple");
            TestFiles.Docx(old, "red apple");
            // The old file's last write time lies before the changed-from date set further down,
            // so that filter drops it.
            File.SetLastWriteTime(old, new DateTime(2001, 1, 1));
            TestFiles.Odt(Path.Combine(folder, "invoice2024.odt"), "green pear");
            TestFiles.TextPdf(two, "red one", "red two");
            TestFiles.Picture("DOT").Save(png, ImageFormat.Png);
            using (FormSession session = new FormSession())
            {
                // OCR and barcode reading are skipped, yet the PNG's Exif size must still be
                // searchable.
                session.Get<CheckBox>("chkSkipOcr").Checked = true;
                session.Get<CheckBox>("chkSkipBarcode").Checked = true;
                session.Process(folder);

                // Every word must match, but in any order and anywhere in the page text.
                Assert.Equal(new[] { apple + " [1]", old + " [1]" }, session.Search("apple red"));
                // One word matches the file name and the other matches the text, and the file is
                // still found.
                Assert.Equal(new[] { Path.Combine(folder, "invoice2024.odt") + " [1]" }, session.Search("invoice2024 pear"));
                Assert.Equal(new[] { png + " [1]" }, session.Search("800x300"));

                session.Get<CheckBox>("chkRegexp").Checked = true;
                // In regex mode, ^ anchors at the start of each page's text, so each page of
                // two.pdf is listed on its own.
                Assert.Equal(new[] { two + " [1]", two + " [2]" }, session.Search("^red (one|two)"));
                session.Get<CheckBox>("chkRegexp").Checked = false;

                session.Get<CheckBox>("chkFirstMatchPerFile").Checked = true;
                // With the first match per file, two.pdf is listed only with page 1, although both
                // of its pages contain red.
                Assert.Equal(new[] { apple + " [1]", old + " [1]", two + " [1]" }, session.Search("red"));

                DateTimePicker changedFrom = session.Get<DateTimePicker>("dtChangedFrom");
                changedFrom.Value = new DateTime(2010, 1, 1);
                changedFrom.Checked = true;
                // The checked picker filters on the file's change date: old.docx, dated 2001,
                // falls before 2010 and is left out.
                Assert.Equal(new[] { apple + " [1]" }, session.Search("apple"));
            }
        }

        [Fact]
        public void Open_StartsTheFirstViewerThatLaunches()
        {
            string folder = TestFiles.NewFolder();
            string pdf = Path.Combine(folder, "open me.pdf");
            TestFiles.TextPdf(pdf, "viewer");
            string bin = TestFiles.NewFolder();
            string log = Path.Combine(bin, "log");
            // This fake cmd, found first on PATH, logs its arguments. With "/c start /unix VIEWER
            // FILE", $4 is the viewer. The script exits non-zero only for xreader, so AsyncRun
            // reports a failure for xreader and success for the next viewer.
            File.WriteAllText(Path.Combine(bin, "cmd"), "#!/bin/sh\necho \"$@\" >> '" + log + "'\n[ \"$4\" != /usr/bin/xreader ]\n");
            Process.Start("chmod", "+x " + Path.Combine(bin, "cmd")).WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
            try
            {
                using (FormSession session = new FormSession())
                {
                    session.Process(folder);
                    session.Search("viewer");
                    ListBox files = session.Get<ListBox>("lbFiles");
                    files.SelectedIndex = 0;
                    // OnDoubleClick is protected, so reflection raises the list's double click as
                    // if the user had made it.
                    typeof(Control).GetMethod("OnDoubleClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(files, new object[] { EventArgs.Empty });
                    // The log holds two launches: xreader, which failed, then evince, which
                    // succeeded. No viewer is tried after the first success.
                    Assert.Equal(new[] { "/c start /unix /usr/bin/xreader " + pdf, "/c start /unix /usr/bin/evince " + pdf }, File.ReadAllLines(log));
                }
            }
            finally
            {
                // PATH is restored even when the test fails, so later tests do not pick up the
                // fake cmd.
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }

        [Fact]
        public void InputDatabase_SearchReadsTheChosenFile()
        {
            string other = Path.Combine(Application.StartupPath, "Other.sqlite");
            File.Copy(FormSession.Database, other, true);
            try
            {
                using (FormSession session = new FormSession())
                {
                    cSQLite sql = new cSQLite();
                    sql.Connect(other, false);
                    // The extra row goes only into the copy, so its presence in a search shows
                    // which file the search read.
                    sql.Execute("INSERT INTO Files (nome, testo, pagina) VALUES ('/other.pdf', 'elsewhere', 3)", new SQLiteParameter[0]);
                    sql.Close();
                    ComboBox input = session.Get<ComboBox>("cboInputDatabase");
                    input.SelectedItem = other;
                    Assert.Equal(new[] { "/other.pdf [3]" }, session.Search("elsewhere"));
                    input.SelectedItem = FormSession.Database;
                    // Choosing the shipped database again makes the search read it, and it lacks
                    // the row.
                    Assert.Empty(session.Search("elsewhere"));
                }
            }
            finally
            {
                File.Delete(other);
            }
        }
    }
}
