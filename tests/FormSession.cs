namespace MainProject.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Data.SQLite;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Forms;
    using MainProject.Libs;
    using Xunit;

    /// <summary>
    /// The main window as Program shows it, on the shipped database emptied first, driven as a
    /// user drives it; each message box it shows is recorded and answered with Answer.
    /// </summary>
    internal sealed class FormSession : IDisposable
    {
        public static readonly string Database = Path.Combine(Application.StartupPath, "Database.sqlite");

        public readonly frmPrincipale Form;

        public readonly List<string> Messages = new List<string>();

        public DialogResult Answer = DialogResult.OK;

        private readonly System.Windows.Forms.Timer answering = new System.Windows.Forms.Timer { Interval = 50 };

        public FormSession()
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
            cSQLite sql = new cSQLite();
            sql.Connect(Database, false);
            sql.Execute("DELETE FROM Files", new SQLiteParameter[0]);
            sql.Execute("DELETE FROM Exif", new SQLiteParameter[0]);
            sql.Close();
            answering.Tick += (sender, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f != Form).ToList())
                {
                    Messages.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                    box.DialogResult = Answer;
                }
            };
            answering.Start();
            Form = new frmPrincipale();
            Form.Show();
        }

        public T Get<T>(string name) where T : Control
        {
            return (T)Form.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Clicks Process on the Analyze tab and waits until the run, if one starts, has ended.
        /// </summary>
        public void Process(string folder)
        {
            Get<TabControl>("Tabs").SelectedTab = Get<TabPage>("tabAnalyze");
            Get<TextBox>("txtFolder").Text = folder;
            Get<Button>("btnProcess").PerformClick();
            Stopwatch watch = Stopwatch.StartNew();
            while (Worker != null && Worker.IsAlive && watch.Elapsed < TimeSpan.FromMinutes(3))
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.False(Worker != null && Worker.IsAlive, "the run did not end");
        }

        public Thread Worker
        {
            get { return (Thread)typeof(frmPrincipale).GetField("BgWorker", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form); }
        }

        /// <summary>
        /// Clicks Search on the Search tab and returns the list as it shows it.
        /// </summary>
        public string[] Search(string words)
        {
            Get<TabControl>("Tabs").SelectedTab = Get<TabPage>("tabSearch");
            Get<TextBox>("txtSearch").Text = words;
            Get<Button>("btnSearch").PerformClick();
            return Get<ListBox>("lbFiles").Items.Cast<object>().Select(i => i.ToString()).ToArray();
        }

        /// <summary>
        /// The stored text of a page of a file.
        /// </summary>
        public string Text(string file, int page)
        {
            return Form.outSQL.GetScalarStr("SELECT testo FROM Files WHERE nome=@file AND pagina=@page", new[] { new SQLiteParameter("file", file), new SQLiteParameter("page", page) });
        }

        public long Count(string where = "1=1", string file = null, int page = 0)
        {
            return Form.outSQL.GetScalarLong("SELECT COUNT(*) FROM Files WHERE " + where, new[] { new SQLiteParameter("file", file), new SQLiteParameter("page", page) });
        }

        public void Dispose()
        {
            answering.Dispose();
            Form.Dispose();
            Form.inSQL.Close();
            Form.outSQL.Close();
        }
    }
}
