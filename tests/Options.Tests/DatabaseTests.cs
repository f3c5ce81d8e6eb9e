/*
 * Drives the CDDB and Plan database pages through their buttons and the static SQL calls of
 * Options, against a real .mdb file in a temporary folder, a uniquely named MySQL database and a
 * SQL Server setting that must fail. Each test saves the database kind, name and file with
 * SaveDatabase, builds the options with NewOptions, clicks a page button, then checks the result
 * through CddbExecSQL or PlanExecSQL on the shared static connection. The constructor makes sure
 * the template that Create copies from exists. Dispose undoes everything: it drops the server
 * database, closes both connections, removes the saved values and the temporary folder, and
 * deletes any template it added.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Opt = global::Options.Options;
using static Options.Tests.ThroughThePages;

// The pages keep one static connection and read the registry of this program: no test may run beside another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Options.Tests
{
    /// <summary>
    /// The CDDB and Plan database pages (Create, Compact, existence check) and the static Cddb/Plan SQL calls,
    /// as a host reaches them: the options built with a menu item from the values saved in the registry.
    /// </summary>
    public class DatabaseTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for every fact and disposes it afterwards, so each test
        /// gets its own folder and its own clean-up.
        /// </summary>
        private readonly string m_strDir = Path.Combine(Path.GetTempPath(), "OptionsDbTests_" + Guid.NewGuid().ToString("N"));
        // Create copies Data/OptionsDatabase.mdb from the program's folder, here the test host's
        private readonly string m_strTemplate = Path.Combine(Application.StartupPath, "Data", "OptionsDatabase.mdb");
        /// <summary>
        /// These flags record only what the constructor added, so that Dispose leaves an existing
        /// template and folder in place.
        /// </summary>
        private readonly bool m_bTemplateCopied;
        private readonly bool m_bTemplateDirMade;
        /// <summary>
        /// Set only by the MySQL test, and only that database is dropped on the server.
        /// </summary>
        private string m_strServerDb;

        public DatabaseTests()
        {
            Directory.CreateDirectory(m_strDir);
            if (!File.Exists(m_strTemplate))
            {
                // Checked before CreateDirectory, because after that call the folder always
                // exists.
                m_bTemplateDirMade = !Directory.Exists(Path.GetDirectoryName(m_strTemplate));
                Directory.CreateDirectory(Path.GetDirectoryName(m_strTemplate));
                File.Copy(TemplateDatabase(), m_strTemplate);
                m_bTemplateCopied = true;
            }
        }

        public void Dispose()
        {
            string s;
            if (m_strServerDb != null)
                Opt.CddbExecSQL("DROP DATABASE `" + m_strServerDb + "`", out s);
            // Both static connections are closed, so the next test opens one for its own saved
            // settings instead of reusing this test's.
            Opt.CloseCddbDatabase(out s);
            Opt.ClosePlanDatabase(out s);
            DeleteValues("DatabaseId", "DatabaseName", "DatabaseFile");
            Directory.Delete(m_strDir, true);
            if (m_bTemplateCopied)
                File.Delete(m_strTemplate);
            if (m_bTemplateDirMade)
                Directory.Delete(Path.GetDirectoryName(m_strTemplate));
        }

        /// <summary>Saves the database choice as the pages do and builds the options with their dialog.</summary>
        private static Opt OpenOptions(int nId, string strName, string strFile)
        {
            // In these tests id 0 goes with a file path, 1 with a server database name and 2 with
            // the name of the SQL Server test.
            SaveDatabase(nId, strName, strFile);
            return NewOptions(new ToolStripMenuItem());
        }

        private static string[] Messages(Control page)
        {
            // The page must contain exactly one listBox1, because Single throws otherwise. Its
            // items serve as failure text that explains what the page reported.
            return ((ListBox)page.Controls.Find("listBox1", true).Single()).Items.Cast<object>().Select(x => x.ToString()).ToArray();
        }

        /// <summary>
        /// Creates the .mdb through the page. Later static SQL calls then run against that file.
        /// </summary>
        private string CreateCddbAccess()
        {
            string strFile = Path.Combine(m_strDir, "cddb.mdb");
            Opt o = OpenOptions(0, "", strFile);
            Click(Page(o, "m_OptionsDatabaseCddb"), "btnCreateDb");
            return strFile;
        }

        [Fact]
        public void CddbCreate_Access_MakesFileWithTablesCdAndSong()
        {
            string strFile = Path.Combine(m_strDir, "cddb.mdb");
            Opt o = OpenOptions(0, "", strFile);
            Control page = Page(o, "m_OptionsDatabaseCddb");

            Click(page, "btnCreateDb");

            Assert.True(File.Exists(strFile), string.Join(" | ", Messages(page)));
            string s;
            // Naming every column makes the call fail if any column is missing. Year and Date are
            // bracketed because they are reserved words in this SQL dialect.
            Assert.True(Opt.CddbExecSQL("SELECT CD_Id, Query, Artist, Album, Genre, [Year], Tracks, TotalTime, [Date], Comment, Type FROM CD", out s), s);
            Assert.True(Opt.CddbExecSQL("SELECT CD_Id, Song_Id, Song, SongTime, SongDate, SongComment FROM Song", out s), s);
        }

        [Fact]
        public void PlanCreate_Access_MakesFileWithTableCalendar()
        {
            string strFile = Path.Combine(m_strDir, "plan.mdb");
            Opt o = OpenOptions(0, "", strFile);

            Click(Page(o, "m_OptionsDatabasePlan"), "btnCreateDb");

            string s;
            Assert.True(Opt.PlanExecSQL("INSERT INTO Calendar (Name, Status, RepeatDays) VALUES ('Dentist', 'open', 7)", out s), s);
            ADODB.Recordset adRS;
            // The row inserted just before must come back with the same Name, which shows that the
            // Calendar table accepts writes.
            Assert.True(Opt.PlanExecSQL("SELECT Calendar_Id, Name, Specifier, F, T, N, Status, RepeatDays, RepeatHours, AlarmCount, AlarmHours, AlarmSound, Action, Comment FROM Calendar", out adRS, out s), s);
            Assert.Equal("Dentist", adRS.Fields["Name"].Value);
        }

        [Fact]
        public void CddbExecSQL_InsertWithTranslatedQuotes_SelectReturnsRow()
        {
            CreateCddbAccess();
            string s;

            // TranslateQuote followed by EmbedQuote turns the name into a literal. The value read
            // back must be the original name, with its apostrophe and accented letter intact.
            string strArtist = Opt.CddbEmbedQuote(Opt.CddbTranslateQuote("Sinéad O'Connor"));
            Assert.True(Opt.CddbExecSQL("INSERT INTO CD (Artist, Album, Tracks) VALUES (" + strArtist + ", 'So Far', 12)", out s), s);

            ADODB.Recordset adRS;
            Assert.True(Opt.CddbExecSQL("SELECT Artist, Tracks FROM CD WHERE Album = 'So Far'", out adRS, out s), s);
            Assert.Equal("Sinéad O'Connor", adRS.Fields["Artist"].Value);
            // The value is converted because the field's numeric type comes from the database
            // driver.
            Assert.Equal(12L, Convert.ToInt64(adRS.Fields["Tracks"].Value));
        }

        [Fact]
        public void CddbExecSQL_IdOverload_ReturnsNewCdId()
        {
            CreateCddbAccess();
            string s;
            uint nId;
            Assert.True(Opt.CddbExecSQL("INSERT INTO CD (Artist) VALUES ('first')", out s), s);
            Assert.True(Opt.CddbExecSQL("INSERT INTO CD (Artist) VALUES ('second')", out s), s);

            // @@IDENTITY gives the last auto number of the connection. After two inserts it must
            // equal the id of the 'second' row, which proves the uint overload returns the newest
            // id and not the first one.
            Assert.True(Opt.CddbExecSQL("SELECT @@IDENTITY AS CD_ID", out nId, out s), s);

            ADODB.Recordset adRS;
            Assert.True(Opt.CddbExecSQL("SELECT CD_Id FROM CD WHERE Artist = 'second'", out adRS, out s), s);
            Assert.Equal(Convert.ToUInt32(adRS.Fields["CD_Id"].Value), nId);
            Assert.NotEqual(0u, nId);
        }

        [Fact]
        public void CddbExecSQL_DeleteCd_CascadesToItsSongs()
        {
            CreateCddbAccess();
            string s;
            uint nId;
            Assert.True(Opt.CddbExecSQL("INSERT INTO CD (Artist) VALUES ('a')", out s), s);
            Assert.True(Opt.CddbExecSQL("SELECT @@IDENTITY AS CD_ID", out nId, out s), s);
            Assert.True(Opt.CddbExecSQL("INSERT INTO Song (CD_Id, Song) VALUES (" + nId + ", 'one')", out s), s);

            // Deleting only the CD must leave no Song rows. The test relies on the relation that
            // Create sets up to cascade the delete.
            Assert.True(Opt.CddbExecSQL("DELETE FROM CD WHERE CD_Id = " + nId, out s), s);

            ADODB.Recordset adRS;
            Assert.True(Opt.CddbExecSQL("SELECT COUNT(*) AS N FROM Song", out adRS, out s), s);
            Assert.Equal(0L, Convert.ToInt64(adRS.Fields["N"].Value));
        }

        [Fact]
        public void CddbExecSQL_BadStatement_ReturnsFalseWithMessage()
        {
            CreateCddbAccess();
            string s;

            Assert.False(Opt.CddbExecSQL("SELECT * FROM NoSuchTable", out s));
            // The error message must name the table, so callers can show why the statement failed.
            Assert.Contains("NoSuchTable", s);
        }

        [Fact]
        public void CddbCompact_Access_ShrinksFileAndKeepsLaterWrites()
        {
            string strFile = Path.Combine(m_strDir, "cddb.mdb");
            Opt o = OpenOptions(0, "", strFile);
            Control page = Page(o, "m_OptionsDatabaseCddb");
            Click(page, "btnCreateDb");
            string s;
            // 200 rows of 4000 characters, roughly 800,000 characters in all, are inserted and
            // then deleted. The deleted rows keep their space in the file until it is compacted,
            // so the compacted file must be under a tenth of the size before.
            string strLong = new string('x', 4000);
            for (int i = 0; i < 200; i++)
                Assert.True(Opt.CddbExecSQL("INSERT INTO CD (Comment) VALUES ('" + strLong + "')", out s), s);
            Assert.True(Opt.CddbExecSQL("DELETE FROM CD", out s), s);
            long nBefore = new FileInfo(strFile).Length;

            Click(page, "btnCompactDb");

            Assert.True(new FileInfo(strFile).Length < nBefore / 10, nBefore + " -> " + new FileInfo(strFile).Length + " " + string.Join(" | ", Messages(page)));
            // No cddb1.mdb may be left beside the database after compacting.
            Assert.False(File.Exists(Path.Combine(m_strDir, "cddb1.mdb")));
            // the compacted file is the one that later calls use
            Assert.True(Opt.CddbExecSQL("INSERT INTO CD (Artist) VALUES ('after')", out s), s);
            // Closing forces the next call to reopen the file from the saved settings. Reading
            // 'after' back then proves the compacted file at the same path is the one in use.
            Opt.CloseCddbDatabase(out s);
            ADODB.Recordset adRS;
            Assert.True(Opt.CddbExecSQL("SELECT Artist FROM CD", out adRS, out s), s);
            Assert.Equal("after", adRS.Fields["Artist"].Value);
        }

        [Fact]
        public void CddbOpen_AccessFileMissing_DialogBuildsAndCheckReportsMissing()
        {
            string strFile = Path.Combine(m_strDir, "missing.mdb");
            // Only the options are built. Neither building them, nor the existence check, nor the
            // failing SQL call may create the file.
            OpenOptions(0, "", strFile);

            string s;
            Assert.False(Opt.IsCddbDatabaseExisting(out s));
            Assert.Contains(strFile, s);
            Assert.False(Opt.CddbExecSQL("SELECT 1", out s));
            Assert.False(File.Exists(strFile));
        }

        [Fact]
        public void CddbCreate_MySql_CreatesDatabaseWithTablesOnServer()
        {
            // The name is stored before anything is created, so Dispose drops the database even if
            // an assertion fails later.
            m_strServerDb = "optionstest_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Opt o = OpenOptions(1, m_strServerDb, "");
            string s;
            // a database that is not there is reported as missing, so Create asks nothing
            Assert.False(Opt.IsCddbDatabaseExisting(out s), s);

            Click(Page(o, "m_OptionsDatabaseCddb"), "btnCreateDb");

            Assert.True(Opt.IsCddbDatabaseExisting(out s), s);
            uint nId;
            // The backslash is passed through CddbTranslateQuote because MySQL treats a backslash
            // inside a string literal as an escape character. The value must read back unchanged.
            Assert.True(Opt.CddbExecSQL("INSERT INTO CD (Artist, Genre) VALUES ('" + Opt.CddbTranslateQuote(@"AC\DC") + "', 'Rock')", out s), s);
            Assert.True(Opt.CddbExecSQL("SELECT @@IDENTITY AS CD_ID", out nId, out s), s);
            ADODB.Recordset adRS;
            Assert.True(Opt.CddbExecSQL("SELECT CD_Id, Artist FROM CD", out adRS, out s), s);
            Assert.Equal(@"AC\DC", adRS.Fields["Artist"].Value);
            Assert.Equal(nId, Convert.ToUInt32(adRS.Fields["CD_Id"].Value));
            Assert.True(Opt.CddbExecSQL("SELECT CD_Id, Song_Id, Song, SongTime, SongDate, SongComment FROM Song", out s), s);
        }

        [Fact]
        public void CddbCreate_SqlServer_ReportsServerMissing()
        {
            Opt o = OpenOptions(2, "cddb", "");
            Control page = Page(o, "m_OptionsDatabaseCddb");

            Click(page, "btnCreateDb");

            // With id 2, Create must list a message that mentions SQL Server, and the database
            // must still be reported as missing.
            Assert.Contains(Messages(page), m => m.Contains("SQL Server"));
            string s;
            Assert.False(Opt.IsCddbDatabaseExisting(out s));
        }
    }
}
