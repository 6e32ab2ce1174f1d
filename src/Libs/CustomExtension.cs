namespace MainProject.Libs
{
    using System.Linq;

    /// <summary>
    /// Small string and type helpers used by the main form.
    /// </summary>
    public static class CustomExtension
    {
        /// <summary>
        /// A quoted SQL literal, e.g. O'Neil gives 'O''Neil'.
        /// </summary>
        public static string ToSql(string text)
        {
            return "'" + text.Replace("'", "''") + "'";
        }

        public static bool IsImage(fileType type)
        {
            return type == fileType.Jpeg || type == fileType.Png || type == fileType.Bmp || type == fileType.Tiff;
        }

        /// <summary>
        /// Drops the last character, e.g. the terminator of an Exif text.
        /// </summary>
        public static string RemoveLast(string text)
        {
            return text.Length == 0 ? text : text.Substring(0, text.Length - 1);
        }

        /// <summary>
        /// "2024:05:17 10:20:30" gives "2024-05-17 10:20:30".
        /// </summary>
        public static string FromExifDate(string text)
        {
            return text.Length < 10 ? text : text.Substring(0, 10).Replace(':', '-') + text.Substring(10);
        }

        /// <summary>
        /// A path as Wine gives it, e.g. Z:\home\a.pdf, as the Unix path /home/a.pdf; a Unix path
        /// stays as it is.
        /// </summary>
        public static string ToUnixPath(string path)
        {
            return path.Length > 1 && path[1] == ':' ? path.Substring(2).Replace('\\', '/') : path;
        }

        public static bool In(string value, string[] list)
        {
            return list.Contains(value);
        }
    }
}
