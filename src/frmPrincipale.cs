/*
 * Indexes and searches document text kept in SQLite databases. On load, the form lists the .sqlite
 * files beside the executable in two combos and connects inSQL for searching and outSQL for
 * writing. Process starts a background thread that lists supported files and starts one task per
 * file, never more at once than the trackbar allows. Each task turns each page into text from
 * extraction, OCR and barcodes, then stores it in FILES, plus Exif rows for images. Search queries
 * inSQL and fills the list, and a double-click opens the chosen file at its page. The flags, the
 * task list and the counter are shared by the UI thread, the worker and the tasks.
 */
#pragma warning disable 1570, 1591

namespace MainProject
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SQLite;
    using System.Diagnostics;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using iTextSharp.text;
    using iTextSharp.text.pdf;
    using iTextSharp.text.pdf.parser;
    using MainProject.Libs;
    using UglyToad.PdfPig;
    using UglyToad.PdfPig.Content;

    public partial class frmPrincipale
    {
        /// <summary>
        /// Upper bound on tasks running at once; the worker copies it from the trackbar on the UI
        /// thread before each file, so a change during a run applies from the next file.
        /// </summary>
        public int maxTasks = 1;
        
        /// <summary>
        /// True from the Process click until the worker ends; while set, the same button requests a
        /// stop instead of starting a run.
        /// </summary>
        private bool processing = false;

        /// <summary>
        /// Read by the worker before each file: files not yet started are skipped, while tasks
        /// already running finish their file.
        /// </summary>
        private bool stopProcessing = false;

        private Thread BgWorker = null;

        /// <summary>
        /// Tasks started by the worker; it removes finished ones to free slots, and tasks read its
        /// count for the title bar.
        /// </summary>
        private List<Task> taTasks = new List<Task>();

        /// <summary>
        /// Counts files handed to tasks, not files finished: with 12 files and 3 dispatched, the
        /// title shows 25% [3/12] while those 3 may still be running.
        /// </summary>
        private long processati = 0;

        #region Dichiarazioni

        /// <summary>
        /// Shlwapi lookup of the string bound to a file extension; FileExtensionInfo calls it
        /// twice, first to learn the buffer length and then to fill the buffer.
        /// </summary>
        [DllImport("Shlwapi.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern uint AssocQueryString(
            AssocF flags,
            AssocStr str,
            string pszAssoc,
            string pszExtra,
            [Out] StringBuilder pszOut,
            [In, Out] ref uint pcchOut);

        #endregion

        public frmPrincipale()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Puts the assembly version in the title, loads the language strings, sets defaults and
        /// opens both databases before any button can be used.
        /// </summary>
        private void FrmPrincipaleLoad(object sender, EventArgs e)
        {
            System.Version version = Assembly.GetExecutingAssembly().GetName().Version;
            this.Text = this.Text + " [" + version.Major + "." + version.Minor + "." + version.Build + "]";
            cLang.LoadML();
            // Under a debugger the folder defaults to a test folder, otherwise to the drive root.
            txtFolder.Text = Debugger.IsAttached ? "C:\\DataSearchTest" : "C:\\";
            // The trackbar goes up to the core count and starts one below it, leaving a core free:
            // 8 cores give 7, and a single core gives 1.
            tbCpuCore.Maximum = Environment.ProcessorCount;
            tbCpuCore.Value = Environment.ProcessorCount == 1 ? 1 : Environment.ProcessorCount - 1;
            // At least one .sqlite file must be in the startup folder, because selecting index 0
            // below needs an item.
            string[] databases = Directory.GetFiles(Application.StartupPath, "*.sqlite");
            foreach (string database in databases)
            {
                cboInputDatabase.Items.Add(database);
                cboOutputDatabase.Items.Add(database);
            }
            // Moving the selection from none to index 0 raises SelectedIndexChanged, which runs
            // the close-and-connect handlers for each combo.
            cboInputDatabase.SelectedIndex = 0;
            cboOutputDatabase.SelectedIndex = 0;
            inSQL.Connect(cboInputDatabase.SelectedItem.ToString(), false);
            outSQL.Connect(cboInputDatabase.SelectedItem.ToString(), false);
            // Captions are replaced with cLang.ML lookups by key, overriding the texts set in the
            // designer.
            btnProcess.Text = cLang.ML("process");
            btnSearch.Text = cLang.ML("search");
            chkSubFolders.Text = cLang.ML("scan_subfolders");
            chkOnlyFirstPage.Text = cLang.ML("scan_first_page");
            chkDeleteData.Text = cLang.ML("delete_database_rows_before_process");
            chkSkipOcr.Text = cLang.ML("skip_ocr_recognition");
            chkSkipBarcode.Text = cLang.ML("skip_barcode_recognition");
            chkRegexp.Text = cLang.ML("use_regexp");
            tabAnalyze.Text = cLang.ML("analyze") + " ";
            tabSearch.Text = cLang.ML("search") + " ";
            lblCreationDate.Text = cLang.ML("date_creation") + ":";
            lblChangeDate.Text = cLang.ML("date_changed") + ":";
            lblCoresNumber.Text = cLang.ML("number_of_cores") + ":";
            chkFirstMatchPerFile.Text = cLang.ML("show_only_first_match_per_file");
            lblText.Text = cLang.ML("text") + ":";
        }

        /// <summary>
        /// Runs on the BgWorker thread and goes through Invoke to change controls. It collects the
        /// files, starts a task per file while respecting maxTasks, waits for every task, then
        /// resets the flags and re-enables the controls.
        /// </summary>
        private void BgWorkerFunction()
        {
            // An unreadable folder in the tree, e.g. access denied, ends the run with its message
            // and no file.
            string[] found = new string[0];
            try
            {
                found = Directory.GetFiles(txtFolder.Text, "*.*", chkSubFolders.Checked ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
            }
            catch (Exception ex)
            {
                Logger.Append("GetFiles() exception on '" + txtFolder.Text + "'\n" + ex.Message + "\n\n");
                this.Invoke(new MethodInvoker(() => MessageBox.Show(ex.Message)));
            }

            // The query is lazy, so each Count() below filters the list again.
            IEnumerable<string> files = found
                .Where(s => s.EndsWith(".pdf", StringComparison.InvariantCultureIgnoreCase)
                    || s.EndsWith(".odt", StringComparison.InvariantCultureIgnoreCase)
                    || s.EndsWith(".ods", StringComparison.InvariantCultureIgnoreCase)
                    || s.EndsWith(".png", StringComparison.InvariantCultureIgnoreCase)
                    || s.EndsWith(".bmp", StringComparison.InvariantCultureIgnoreCase)
                    || s.EndsWith(".jpg", StringComparison.InvariantCultureIgnoreCase)
                    || s.EndsWith(".tif", StringComparison.InvariantCultureIgnoreCase)
                    || s.EndsWith(".docx", StringComparison.InvariantCultureIgnoreCase)
                    || s.EndsWith(".xlsx", StringComparison.InvariantCultureIgnoreCase)
                    || s.EndsWith(".xlsm", StringComparison.InvariantCultureIgnoreCase));

            // Shows the label that names the file being handed out.
            this.Invoke(new MethodInvoker(() =>
            {
                lblFile.Visible = true;
            }));

            // The counter restarts at zero for every run.
            processati = 0;

            foreach (string srcFile in files)
            {
                // Forces a fresh read of stopProcessing, which the UI thread sets.
                Thread.MemoryBarrier();
                if (stopProcessing)
                {
                    break;
                }

                // The total is handed to each task so its title update can show a percentage.
                int totalFiles = files.Count();

                // Invoke blocks until the UI thread has run this: 3 of 12 files done gives 25%
                // [3/12]. maxTasks is refreshed here from the trackbar.
                this.Invoke(new MethodInvoker(() =>
                {
                    this.Text = (processati * 100f / files.Count()).ToString("#0") + "% [" + processati + "/" + files.Count() + "]";
                    lblFile.Text = srcFile;
                    lblFile.Refresh();
                    maxTasks = tbCpuCore.Value;
                }));

                // Counted when the file is dispatched, before its task starts.
                processati++;
                Application.DoEvents();

                // Throttle: while every slot is taken, it polls every 10 ms and drops completed or
                // faulted tasks until one slot is free.
                while (taTasks.Count() >= maxTasks)
                {
                    for (int i = taTasks.Count() - 1; i >= 0; i--)
                    {
                        if (taTasks[i].IsCompleted || taTasks[i].IsFaulted) taTasks.RemoveAt(i);
                    }
                    Application.DoEvents();
                    Thread.Sleep(10);
                }

                // The lambda below captures these locals, so each task keeps its own file and
                // type.
                string taskFile = srcFile;
                fileType taskFileType;
                // The extension is lowercased, so .PDF and .pdf map to the same type, matching the
                // case-insensitive filter above.
                switch (System.IO.Path.GetExtension(taskFile.ToLower()))
                {
                    case ".pdf":
                        taskFileType = fileType.Pdf;
                        break;
                    case ".jpg":
                        taskFileType = fileType.Jpeg;
                        break;
                    case ".png":
                        taskFileType = fileType.Png;
                        break;
                    case ".bmp":
                        taskFileType = fileType.Bmp;
                        break;
                    case ".tif":
                        taskFileType = fileType.Tiff;
                        break;
                    case ".odt":
                        taskFileType = fileType.Odt;
                        break;
                    case ".ods":
                        taskFileType = fileType.Ods;
                        break;
                    case ".docx":
                        taskFileType = fileType.Docx;
                        break;
                    case ".xlsx":
                        taskFileType = fileType.Xlsx;
                        break;
                    case ".xlsm":
                        taskFileType = fileType.Xlsm;
                        break;
                    default:
                        taskFileType = fileType.Unknow;
                        break;
                }

                // The task is created unstarted and added to the list before it runs, so the
                // throttle counts it at once.
                Task task = new Task(() => TaskProcessFile(taskFile, taskFileType, totalFiles));
                taTasks.Add(task);
                task.Start();
            }

            // Waits for every started task, also after a stop, before the run is reported as
            // finished.
            while (taTasks.Count() > 0)
            {
                for (int i = taTasks.Count() - 1; i >= 0; i--)
                {
                    if (taTasks[i].IsCompleted || taTasks[i].IsFaulted) taTasks.RemoveAt(i);
                }
                Application.DoEvents();
                Thread.Sleep(10);
            }

            // Cleared only after all tasks end, so the next click starts a new run instead of
            // stopping this one.
            processing = false;
            stopProcessing = false;

            this.Invoke(new MethodInvoker(() =>
            {
                this.Text = (processati * 100f / files.Count()).ToString("#0.0") + " % [" + processati + " di " + files.Count() + "]";
                lblFile.Visible = false;
                btnProcess.Enabled = true;
                cboOutputDatabase.Enabled = true;
                MessageBox.Show(cLang.ML("finish"));
            }));
        }

        /// <summary>
        /// Handles one file from a task thread. For each page in turn, it builds text from
        /// extraction, OCR and barcodes and inserts one FILES row per page. For image types it also
        /// adds Exif rows. A file already stored with the same non-empty MD5 is skipped whole,
        /// while a changed one has its old rows removed first.
        /// </summary>
        private void TaskProcessFile(string srcFile, fileType srcType, int totalFiles = 0)
        {
            int pages = 1;
            string md5 = string.Empty;
            try
            {
                // Non-PDF files count as one page. If the page count or the hash fails, the file
                // is only logged and no row is written.
                if (srcType == fileType.Pdf) pages = GetNumberOfPages(srcFile);
                md5 = cIO.GetFileMd5(srcFile);
            }
            catch (Exception ex)
            {
                Logger.Append("Exception on '" + srcFile + "'\n" + ex.Message + "\n\n");
                return;
            }

            // Pages are 1-based, matching both PDF libraries used below.
            for (int page = 1; page <= pages; page++)
            {
                Thread.MemoryBarrier();
                this.Invoke(new MethodInvoker(() =>
                {
                    // Adds the number of tasks in the list after P, for example 40% [4/10,P3].
                    this.Text = (processati * 100f / totalFiles).ToString("#0") + "% [" + processati + "/" + totalFiles + ",P" + taTasks.Count() + "]";
                }));

                StringBuilder text = new StringBuilder();
                try
                {
                    // A failed extraction is logged and the page goes on with empty text, so OCR
                    // and barcodes can still fill it.
                    text.Append(TextExtractor.GetText(srcFile, srcType, page));
                }
                catch (Exception ex)
                {
                    Logger.Append("ExtractText() exception on '" + srcFile + "'\n" + ex.Message + "\n\n");
                }

                Bitmap image = null;

                // Checked on page 1 only, comparing names lowercased. A file stored earlier with
                // an identical hash ends the task before any row is written. Otherwise its rows
                // are replaced.
                if (page == 1 && outSQL.GetScalarLong("SELECT COUNT(*) FROM FILES WHERE LOWER(nome)=" + CustomExtension.ToSql(srcFile.ToLower()), new SQLiteParameter[0]) > 0)
                {
                    if (outSQL.GetScalarStr("SELECT md5 FROM FILES WHERE LOWER(nome)=" + CustomExtension.ToSql(srcFile.ToLower()), new SQLiteParameter[0]) == md5 && md5 != string.Empty)
                    {
                        return;
                    }
                    // A changed file loses its older rows before its pages are added again.
                    SQLiteParameter[] name = new SQLiteParameter[] { new SQLiteParameter("nome", srcFile.ToLower()) };
                    // Exif rows go first because the subquery needs the FILES rows to find their
                    // ids.
                    outSQL.Execute("DELETE FROM Exif WHERE idFile IN (SELECT idFile FROM FILES WHERE LOWER(nome)=@nome)", name);
                    outSQL.Execute("DELETE FROM FILES WHERE LOWER(nome)=@nome", name);
                }

                try
                {
                    // PDFs give the largest image on the page and image files load whole; other
                    // types have no image, so OCR and barcodes are skipped.
                    if (srcType == fileType.Pdf)
                    {
                        image = ExtractImagesFromPDF(srcFile, page);
                    }
                    if (CustomExtension.IsImage(srcType))
                    {
                        // Image.FromFile keeps the file open until the bitmap is disposed below.
                        image = (Bitmap)System.Drawing.Image.FromFile(srcFile);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Append("ExtractImage() exception on '" + srcFile + "'\n" + ex.Message + "\n\n");
                    image = null;
                }

                // The image work runs when at least one of OCR and barcode reading is enabled.
                if (image != null && (!chkSkipOcr.Checked || !chkSkipBarcode.Checked))
                {
                    try
                    {
                        // The filter works on the bitmap passed by ref. If it fails, the failure
                        // is logged and the image goes on to OCR and barcodes as it is.
                        cImageFilter filter = new cImageFilter(ref image, 24);
                        filter.Gray();
                        filter.RemoveGrayArtefacts();
                        filter.UnlockImage();
                    }
                    catch (Exception ex)
                    {
                        Logger.Append("ToGray() exception on '" + srcFile + "'\n" + ex.Message + "\n\n");
                    }

                    if (!chkSkipOcr.Checked)
                    {
                        // The image is encoded as TIFF into a byte array that is written to the
                        // OCR program's standard input.
                        MemoryStream ms = new MemoryStream();
                        image.Save(ms, ImageFormat.Tiff);
                        byte[] tiffData = new byte[ms.Length];
                        ms.Seek(0, SeekOrigin.Begin);
                        ms.Read(tiffData, 0, tiffData.Length);
                        ms.Dispose();
                        Application.DoEvents();
                        try
                        {
                            // A Tesseract folder beside the executable is tried first, then
                            // Tesseract-OCR under Program Files. Its trimmed standard output is
                            // appended after a space.
                            string tesseract = System.IO.Path.Combine(Application.StartupPath, "Tesseract", "tesseract.exe");
                            if (!File.Exists(tesseract)) tesseract = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "Tesseract-OCR", "tesseract.exe");
                            text.Append(" " + cProcess.RunGetOutput(tesseract, "stdin stdout", ref tiffData).Trim());
                        }
                        catch (Exception ex)
                        {
                            Logger.Append("Ocr() exception on '" + srcFile + "'\n" + ex.Message + "\n\n");
                        }
                    }

                    if (!chkSkipBarcode.Checked)
                    {
                        ArrayList barcodes = new ArrayList();
                        try
                        {
                            // Decoded barcodes are appended to the page text, each in single
                            // quotes, so searches can find them as text.
                            BarcodeImaging.FullScanPage(ref barcodes, image, 200);
                            foreach (string barcode in barcodes)
                            {
                                text.Append(" '" + barcode + "'");
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.Append("BarcodeImaging() exception on '" + srcFile + "'\n" + ex.Message + "\n\n");
                        }

                        // A second decoder runs over the same image, and its results also go into
                        // the text.
                        try
                        {
                            ZXing.BarcodeReader reader = new ZXing.BarcodeReader();
                            reader.Options.TryHarder = true;
                            reader.Options.UseCode39ExtendedMode = true;
                            ZXing.Result[] results = reader.DecodeMultiple(image);
                            foreach (ZXing.Result result in results)
                            {
                                // Codes already found by the first reader are not appended a
                                // second time.
                                if (!barcodes.Contains(result.Text))
                                {
                                    text.Append(" '" + result.Text + "'");
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.Append("ZXing() exception on '" + srcFile + "'\n" + ex.Message + "\n\n");
                        }
                    }
                }

                // Releases the bitmap, and with it the lock that Image.FromFile holds on image
                // files.
                if (image != null) image.Dispose();

                // Creation and last-write times are stored, and the search date filters compare
                // against them.
                FileInfo info = new FileInfo(srcFile);
                // The INSERT returns the new row id.
                long fileId = outSQL.GetScalarLong("INSERT INTO FILES (nome,testo,datac,datam, md5, pagina) VALUES (" + CustomExtension.ToSql(srcFile) + "," + CustomExtension.ToSql(text.ToString()) + ", @datac,@datam, @hash, @pagina)",
                    new SQLiteParameter[]
                    {
                        new SQLiteParameter("datac", info.CreationTime),
                        new SQLiteParameter("datam", info.LastWriteTime),
                        new SQLiteParameter("hash", md5),
                        new SQLiteParameter("pagina", page)
                    });
                // Clears any Exif rows already carrying the new id, so only the rows added below
                // belong to this page.
                outSQL.Execute("DELETE FROM Exif WHERE idFile = @id", new SQLiteParameter[] { new SQLiteParameter("id", fileId) });

                // Image files are a single page, so they get their Exif rows once.
                if (CustomExtension.IsImage(srcType))
                {
                    try
                    {
                        // A separate stream is opened and image data is not validated, because
                        // only size and metadata are read.
                        using (FileStream stream = new FileStream(srcFile, FileMode.Open, FileAccess.Read))
                        using (System.Drawing.Image exifImage = System.Drawing.Image.FromStream(stream, false, false))
                        {
                            // Property id 0 is used for the dimensions, stored as width x height:
                            // a 1024 by 768 image gives 1024x768.
                            long sizeProp = 0;
                            outSQL.Execute("INSERT INTO Exif (idfile, idprop, valore) VALUES (@id, @prop, @val)",
                                new SQLiteParameter[]
                                {
                                    new SQLiteParameter("id", fileId),
                                    new SQLiteParameter("prop", sizeProp),
                                    new SQLiteParameter("val", exifImage.Width + "x" + exifImage.Height)
                                });

                            // Metadata properties are read only from JPEG files; other image types
                            // keep just the size row.
                            if (srcType == fileType.Jpeg)
                            {
                                PropertyItem[] properties = exifImage.PropertyItems;
                                ASCIIEncoding ascii = new ASCIIEncoding();
                                foreach (PropertyItem property in properties)
                                {
                                    string value = string.Empty;
                                    // Only the listed ids are stored. Text values pass through
                                    // RemoveLast, one id is read as a 16-bit integer from its
                                    // first two bytes, and one goes through FromExifDate. Every
                                    // other id leaves the value empty and is skipped.
                                    switch (property.Id)
                                    {
                                        case 269:
                                        case 270:
                                        case 271:
                                        case 272:
                                        case 305:
                                        case 315:
                                        case 32781:
                                        case 33432:
                                        case 42033:
                                        case 42035:
                                        case 42036:
                                        case 42037:
                                            value = CustomExtension.RemoveLast(ascii.GetString(property.Value));
                                            break;
                                        case 274:
                                            value = BitConverter.ToInt16(property.Value, 0).ToString();
                                            break;
                                        case 306:
                                            value = CustomExtension.FromExifDate(CustomExtension.RemoveLast(ascii.GetString(property.Value)));
                                            break;
                                    }
                                    if (value != string.Empty)
                                    {
                                        outSQL.Execute("INSERT INTO Exif (idfile, idprop, valore) VALUES (@id, @prop, @val)",
                                            new SQLiteParameter[]
                                            {
                                                new SQLiteParameter("id", fileId),
                                                new SQLiteParameter("prop", property.Id),
                                                new SQLiteParameter("val", value)
                                            });
                                    }
                                }
                            }

                            stream.Close();
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Append("Exif() exception on '" + srcFile + "'\n" + ex.Message + "\n\n");
                        Debug.Print(ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Acts in three ways: during a run it asks the worker to stop and disables the button
        /// until the worker re-enables it; with a missing folder it only shows a message; otherwise
        /// it starts a run.
        /// </summary>
        private void BtnProcessClick(object sender, EventArgs e)
        {
            if (processing)
            {
                stopProcessing = true;
                btnProcess.Enabled = false;
            }
            else if (!Directory.Exists(txtFolder.Text))
            {
                MessageBox.Show(cLang.ML("missing_folder"));
            }
            else
            {
                if (chkDeleteData.Checked)
                {
                    // Answering No cancels the whole run, not just the clearing. After the
                    // deletes, VACUUM compacts the database file.
                    if (MessageBox.Show(cLang.ML("delete_database_contents"), cLang.ML("delete"), MessageBoxButtons.YesNo) == DialogResult.No) return;
                    outSQL.Execute("DELETE FROM Files", new SQLiteParameter[0]);
                    outSQL.Execute("DELETE FROM Exif", new SQLiteParameter[0]);
                    outSQL.Execute("VACUUM", new SQLiteParameter[0]);
                }
                // Disabled so outSQL cannot be switched to another file while tasks write to it;
                // the worker re-enables it at the end.
                cboOutputDatabase.Enabled = false;
                // Set before the worker starts, so Process clicked while it lists the folder stops it.
                processing = true;
                BgWorker = new Thread(new ThreadStart(BgWorkerFunction));
                BgWorker.Start();
            }
        }

        /// <summary>
        /// Returns the plain text of one 1-based page, read with iTextSharp's simple extraction
        /// strategy.
        /// </summary>
        public string GetTextFromPage(string pdfPath, int pageNumber)
        {
            string text = string.Empty;
            using (PdfReader reader = new PdfReader(pdfPath))
            {
                text = PdfTextExtractor.GetTextFromPage(reader, pageNumber, new SimpleTextExtractionStrategy());
                reader.Close();
            }
            return text;
        }

        /// <summary>
        /// A PDF that cannot be read still counts as one page. With only-first-page checked, any
        /// page count becomes 1.
        /// </summary>
        public int GetNumberOfPages(string sourcePdf)
        {
            try
            {
                int pages = 1;
                using (PdfReader reader = new PdfReader(sourcePdf))
                {
                    pages = reader.NumberOfPages;
                    if (pages > 1 && chkOnlyFirstPage.Checked) pages = 1;
                    reader.Close();
                }
                return pages;
            }
            catch
            {
                return 1;
            }
        }

        /// <summary>
        /// The largest image drawn on the page, e.g. a scanned page, or null when it has none.
        /// </summary>
        public Bitmap ExtractImagesFromPDF(string sourcePdf, int pageNumber)
        {
            using (PdfDocument document = PdfDocument.Open(sourcePdf))
            {
                // Ranks images by sample count: a 2480x3508 page scan wins over a 200x100 logo.
                IPdfImage largest = document.GetPage(pageNumber).GetImages().OrderByDescending(i => i.WidthInSamples * i.HeightInSamples).FirstOrDefault();
                if (largest == null) return null;
                byte[] png;
                // Images that PdfPig cannot turn into PNG, such as JPEG ones, are kept in their
                // own format.
                return new Bitmap(new MemoryStream(largest.TryGetPng(out png) ? png : largest.RawMemory.ToArray()));
            }
        }

        /// <summary>
        /// Builds the query from the search box. Each space-separated word must match the text, the
        /// file name without extension or an Exif value. Date bounds are added only for checked
        /// pickers. Results are ordered by name and page.
        /// </summary>
        private void BtnSearchClick(object sender, EventArgs e)
        {
            lbFiles.Items.Clear();
            SQLiteDataReader reader = null;
            string sql = "SELECT DISTINCT nome, pagina FROM Files LEFT JOIN Exif ON Files.idFile=Exif.idFile WHERE 1=1 ";
            // Words are ANDed: "invoice 2020" adds two clauses, %invoice% and %2020%. An empty box
            // or a double space yields an empty word, whose pattern %% matches any non-null value.
            string[] words = txtSearch.Text.Split(' ');
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();

            // With regexp on, each word is put into the SQL through CustomExtension.ToSql instead
            // of a parameter.
            if (chkRegexp.Checked)
            {
                for (int i = 0; i < words.Length; i++)
                {
                    sql += " AND (testo REGEXP " + CustomExtension.ToSql(words[i]) + " OR GetFileNameWithoutExt(nome) REGEXP " + CustomExtension.ToSql(words[i]) + " OR Valore REGEXP " + CustomExtension.ToSql(words[i]) + ")";
                }
            }
            else
            {
                for (int i = 0; i < words.Length; i++)
                {
                    sql += " AND (testo LIKE @word" + i + " OR GetFileNameWithoutExt(nome) LIKE @word" + i + " OR Valore LIKE @word" + i + ")";
                    parameters.Add(new SQLiteParameter("word" + i, "%" + words[i] + "%"));
                }
            }

            if (dtCreatedFrom.Checked) sql += " AND datac >= @createdfrom ";
            if (dtCreatedTo.Checked) sql += " AND datac <= @createdto ";
            if (dtChangedFrom.Checked) sql += " AND datam >= @changedfrom ";
            if (dtChangedTo.Checked) sql += " AND datam <= @changedto ";
            // Ordering by name keeps rows of one file next to each other, which the first-match
            // check below needs.
            sql += " ORDER BY nome, pagina";

            // All four date parameters are always added, but the SQL refers only to the ones whose
            // picker is checked.
            parameters.Add(new SQLiteParameter("createdfrom", dtCreatedFrom.Value));
            parameters.Add(new SQLiteParameter("createdto", dtCreatedTo.Value));
            parameters.Add(new SQLiteParameter("changedfrom", dtChangedFrom.Value));
            parameters.Add(new SQLiteParameter("changedto", dtChangedTo.Value));

            string lastFile = string.Empty;
            // GetReader fills reader through ref and returns the object that the using block
            // disposes.
            using (inSQL.GetReader(sql, ref reader, parameters.ToArray()))
            {
                while (reader.Read())
                {
                    // With first match only, later pages of the same file are skipped: a.pdf pages
                    // 1 and 3 give only a.pdf [1].
                    if (chkFirstMatchPerFile.Checked && lastFile == reader.GetString(0))
                    {
                        continue;
                    }
                    lbFiles.Items.Add(new itemStruct(reader.GetString(0), reader.GetInt32(1)));
                    lastFile = reader.GetString(0);
                }
            }
        }

        /// <summary>
        /// Opens the selected result. If a winlogon process is running, it uses the application
        /// associated with the extension, passing the page for PDFs. Otherwise it asks cmd's start
        /// /unix to launch a Unix viewer by path, trying each in order.
        /// </summary>
        private void LbFilesDoubleClick(object sender, EventArgs e)
        {
            if (lbFiles.SelectedIndex == -1) return;

            itemStruct item = (itemStruct)lbFiles.SelectedItem;
            if (!File.Exists(item.filename)) return;

            string extension = System.IO.Path.GetExtension(item.filename.ToLower());

            if (cProcess.IsRunning("winlogon"))
            {
                // The associated executable path is lowercased, so the reader check below ignores
                // case.
                string executable = FileExtensionInfo(AssocStr.Executable, extension).ToLower();
                if (extension == ".pdf")
                {
                    // A reader whose path contains this name gets -page N; any other reader gets
                    // the /A "page=N" open parameter.
                    if (executable.IndexOf("sumatrapdf") > 0)
                    {
                        cProcess.Run(executable, " -page " + item.page + " \"" + item.filename + "\"", -2, false, false);
                    }
                    else
                    {
                        cProcess.Run(executable, "/A \"page=" + item.page + "\" \"" + item.filename + "\"", -2, false, false);
                    }
                }
                else
                {
                    // When the association gives an .exe, the file is passed to it quoted;
                    // otherwise the file path itself goes to cProcess.Run.
                    if (executable.EndsWith(".exe"))
                    {
                        cProcess.Run(executable, " \"" + item.filename + "\"", -2, false, false);
                    }
                    else
                    {
                        cProcess.Run(item.filename, string.Empty, -2, false, true);
                    }
                }
            }
            else
            {
                if (extension == ".pdf")
                {
                    // Each viewer is tried only if the one before it could not be started; a
                    // message appears when none starts.
                    if (!cProcess.AsyncRun("cmd", " /c start /unix /usr/bin/xreader \"" + CustomExtension.ToUnixPath(item.filename) + "\"", false))
                    {
                        if (!cProcess.AsyncRun("cmd", " /c start /unix /usr/bin/evince \"" + CustomExtension.ToUnixPath(item.filename) + "\"", false))
                        {
                            if (!cProcess.AsyncRun("cmd", " /c start /unix /usr/bin/atril \"" + CustomExtension.ToUnixPath(item.filename) + "\"", false))
                            {
                                MessageBox.Show("Application not found");
                            }
                        }
                    }
                }

                if (CustomExtension.In(extension, new string[] { ".jpg", ".bmp", ".png", ".tif" }))
                {
                    if (!cProcess.AsyncRun("cmd", " /c start /unix /usr/bin/xviewer \"" + CustomExtension.ToUnixPath(item.filename) + "\"", false))
                    {
                        if (!cProcess.AsyncRun("cmd", " /c start /unix /usr/bin/gthumb \"" + CustomExtension.ToUnixPath(item.filename) + "\"", false))
                        {
                            if (!cProcess.AsyncRun("cmd", " /c start /unix /usr/bin/gimp \"" + CustomExtension.ToUnixPath(item.filename) + "\"", false))
                            {
                                MessageBox.Show("Application not found");
                            }
                        }
                    }
                }

                if (CustomExtension.In(extension, new string[] { ".odt", ".ods", ".docx", ".xlsx", ".xlsm" }))
                {
                    if (!cProcess.AsyncRun("cmd", " /c start /unix /usr/bin/soffice \"" + CustomExtension.ToUnixPath(item.filename) + "\"", false))
                    {
                        MessageBox.Show("Application not found");
                    }
                }
            }
        }

        /// <summary>
        /// The first call passes no buffer and receives the needed length in characters. The second
        /// call fills a buffer of that size: for .pdf, the path of the associated executable.
        /// </summary>
        private string FileExtensionInfo(AssocStr assocStr, string doctype)
        {
            uint length = 0;
            AssocQueryString(AssocF.Verify, assocStr, doctype, null, null, ref length);
            StringBuilder result = new StringBuilder((int)length);
            AssocQueryString(AssocF.Verify, assocStr, doctype, null, result, ref length);
            return result.ToString();
        }

        /// <summary>
        /// Switching the database closes the current connection and opens the selected file, so the
        /// next search reads from it.
        /// </summary>
        private void CboInputDatabaseSelectedIndexChanged(object sender, EventArgs e)
        {
            inSQL.Close();
            inSQL.Connect(cboInputDatabase.SelectedItem.ToString(), false);
        }

        /// <summary>
        /// Can only change outside a run, since the combo is disabled while tasks write through
        /// outSQL.
        /// </summary>
        private void CboOutputDatabaseSelectedIndexChanged(object sender, EventArgs e)
        {
            outSQL.Close();
            outSQL.Connect(cboOutputDatabase.SelectedItem.ToString(), false);
        }
    }
}
