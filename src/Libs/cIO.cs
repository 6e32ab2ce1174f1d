namespace MainProject.Libs
{
    using System;
    using System.IO;
    using System.Security.Cryptography;

    /// <summary>
    /// File helpers.
    /// </summary>
    public static class cIO
    {
        /// <summary>
        /// The MD5 of the file's bytes as lowercase hex, used to skip unchanged files.
        /// </summary>
        public static string GetFileMd5(string path)
        {
            using (MD5 md5 = MD5.Create())
            using (FileStream stream = File.OpenRead(path))
            {
                return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", string.Empty).ToLowerInvariant();
            }
        }
    }
}
