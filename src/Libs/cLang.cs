namespace MainProject.Libs
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;

    /// <summary>
    /// The texts of the user interface, read from Lang/&lt;language&gt;.txt beside the program as
    /// key=text lines.
    /// </summary>
    public static class cLang
    {
        private static Dictionary<string, string> texts = new Dictionary<string, string>();

        /// <summary>
        /// Loads the file of the UI culture's language, e.g. Lang/it.txt, else Lang/en.txt.
        /// </summary>
        public static void LoadML()
        {
            string folder = Path.Combine(Application.StartupPath, "Lang");
            string file = Path.Combine(folder, CultureInfo.CurrentUICulture.TwoLetterISOLanguageName + ".txt");
            if (!File.Exists(file)) file = Path.Combine(folder, "en.txt");
            texts.Clear();
            foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
            {
                int separator = line.IndexOf('=');
                if (separator > 0) texts[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
            }
        }

        /// <summary>
        /// The text of a key, or the key itself when the language file has none.
        /// </summary>
        public static string ML(string key)
        {
            string text;
            return texts.TryGetValue(key, out text) ? text : key;
        }
    }
}
