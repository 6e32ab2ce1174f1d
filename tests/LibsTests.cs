/*
 * Checks helpers directly: SQL quoting, date and path conversion, concurrent inserts and REGEXP on
 * a SQLite copy, gray filtering of a three-pixel bitmap, and reading a large process output. Each
 * test builds its own input, so the tests share no state.
 */
namespace MainProject.Tests
{
    using System.Collections.Concurrent;
    using System.Data.SQLite;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Text;
    using System.Threading.Tasks;
    using MainProject.Libs;
    using Xunit;

    /// <summary>
    /// The rules under the jobs that the form's tests do not single out.
    /// </summary>
    public class LibsTests
    {
        [Fact]
        public void CustomExtension_QuotesSqlAndConvertsExifDatesAndWinePaths()
        {
            // A single quote inside the value is doubled, and the whole value is wrapped in
            // quotes.
            Assert.Equal("'O''Neil'", CustomExtension.ToSql("O'Neil"));
            // Only the date's colons become dashes; the time part keeps its colons.
            Assert.Equal("2024-05-17 10:20:30", CustomExtension.FromExifDate("2024:05:17 10:20:30"));
            // A Z: drive path loses the drive and has its backslashes turned to slashes, while a
            // path already in Unix form comes back unchanged.
            Assert.Equal("/home/a b.pdf", CustomExtension.ToUnixPath(@"Z:\home\a b.pdf"));
            Assert.Equal("/home/a.pdf", CustomExtension.ToUnixPath("/home/a.pdf"));
        }

        [Fact]
        public void cSQLite_InsertsFromSeveralThreadsGiveTheirOwnIdsAndRegexpTakesThePatternFirst()
        {
            string file = Path.GetTempFileName();
            // Working on a copy keeps the forty inserts out of the shared database file.
            File.Copy(FormSession.Database, file, true);
            cSQLite sql = new cSQLite();
            sql.Connect(file, false);
            ConcurrentDictionary<long, string> ids = new ConcurrentDictionary<long, string>();
            // The returned ids are the dictionary keys, so a count of 40 means no two threads got
            // back the same id for their inserts.
            Parallel.For(0, 40, i => ids[sql.GetScalarLong("INSERT INTO Files (nome) VALUES (@name)", new[] { new SQLiteParameter("name", "file" + i) })] = "file" + i);
            Assert.Equal(40, ids.Count);
            foreach (long id in ids.Keys)
            {
                Assert.Equal(ids[id], sql.GetScalarStr("SELECT nome FROM Files WHERE idFile=@id", new[] { new SQLiteParameter("id", id) }));
            }
            // SQLite turns X REGEXP Y into regexp(Y, X), so the registered function receives the
            // pattern as its first argument.
            Assert.Equal(1, sql.GetScalarLong("SELECT 'invoice 42' REGEXP '^inv.*[0-9]+$'", new SQLiteParameter[0]));
            sql.Close();
        }

        [Fact]
        public void cImageFilter_GraysAndWhitensLightPixels()
        {
            Bitmap image = new Bitmap(3, 1, PixelFormat.Format32bppArgb);
            image.SetPixel(0, 0, Color.FromArgb(255, 0, 0));
            image.SetPixel(1, 0, Color.FromArgb(220, 220, 220));
            image.SetPixel(2, 0, Color.FromArgb(100, 100, 100));
            cImageFilter filter = new cImageFilter(ref image, 24);
            filter.Gray();
            filter.RemoveGrayArtefacts();
            filter.UnlockImage();
            Assert.Equal(PixelFormat.Format24bppRgb, image.PixelFormat);
            // The expected 76 for pure red equals 0.299 × 255 rounded down. The 220 pixel turns
            // white, and the 100 pixel keeps its value.
            Assert.Equal(Color.FromArgb(76, 76, 76).ToArgb(), image.GetPixel(0, 0).ToArgb());
            Assert.Equal(Color.White.ToArgb(), image.GetPixel(1, 0).ToArgb());
            Assert.Equal(Color.FromArgb(100, 100, 100).ToArgb(), image.GetPixel(2, 0).ToArgb());
        }

        [Fact]
        public void cProcess_RunGetOutputReturnsAllOfALargeOutput()
        {
            byte[] input = Encoding.ASCII.GetBytes(new string('x', 1 << 20));
            // 1 << 20 is 1,048,576 bytes fed to cat, and all of them must come back.
            Assert.Equal(1 << 20, cProcess.RunGetOutput("cat", string.Empty, ref input).Length);
        }
    }
}
