namespace MainProject.Libs
{
    using System;
    using System.IO;
    using System.Windows.Forms;

    /// <summary>
    /// Appends to log.txt beside the program; the processing tasks call it from several threads.
    /// </summary>
    public static class Logger
    {
        private static readonly object locker = new object();

        public static void Append(string text)
        {
            lock (locker)
            {
                File.AppendAllText(Path.Combine(Application.StartupPath, "log.txt"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + text);
            }
        }
    }
}
