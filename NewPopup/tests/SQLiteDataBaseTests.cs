/*
 * Tests SQLiteDataBase.GetDataTable against a real clidcro.db file. NewDataBase points the
 * application-data folder at a new temporary folder and reads back the database path the object
 * chose. CreateDatabase then builds the file at that path, and DownloadQuery builds the SQL text
 * passed in.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Reflection;
using NewPopup;
using Xunit;

namespace NewPopup.Tests
{
    public class SQLiteDataBaseTests
    {
        /// <summary>
        /// Points the application-data folder (XDG_CONFIG_HOME on Linux) at a new empty folder and
        /// gives a SQLiteDataBase made then, with the clidcro.db path it reads.
        /// </summary>
        static SQLiteDataBase NewDataBase(out String path)
        {
            String applicationData = Path.Combine(Path.GetTempPath(), "newpopup-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(applicationData);
            // This must be set before the constructor runs, because the constructor fixes the
            // path; the StartsWith check below confirms it landed in this folder.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", applicationData);
            SQLiteDataBase dataBase = new SQLiteDataBase();
            // Reads the private dbConnection string by reflection and strips the "Data Source="
            // prefix to get the file path.
            path = ((String)typeof(SQLiteDataBase).GetField("dbConnection", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dataBase)).Substring("Data Source=".Length);
            Assert.StartsWith(applicationData + Path.DirectorySeparatorChar, path);
            return dataBase;
        }

        /// <summary>Makes clidcro.db from the schema shipped with NewPopup and adds Bundle rows of CODE, OPID, DWLD.</summary>
        static void CreateDatabase(String path, params String[][] rows)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (SQLiteConnection connection = new SQLiteConnection("Data Source=" + path))
            {
                connection.Open();
                // The whole schema script from the test output folder runs as one command before
                // any insert.
                new SQLiteCommand(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "clidcro.sql")), connection).ExecuteNonQuery();
                foreach (String[] row in rows)
                {
                    SQLiteCommand insert = new SQLiteCommand("insert into Bundle (CODE, OPID, DWLD) values (@code, @opid, @dwld)", connection);
                    insert.Parameters.AddWithValue("@code", row[0]);
                    insert.Parameters.AddWithValue("@opid", row[1]);
                    insert.Parameters.AddWithValue("@dwld", row[2]);
                    insert.ExecuteNonQuery();
                }
            }
        }

        /// <summary>The query that MainWindow.DownlodeFileInstallation builds for GlobalClass's CODE and task OPID.</summary>
        static String DownloadQuery(String code, String opid)
        {
            // Adding "" turns null into an empty string, and each quote is doubled so it stays
            // inside its SQL literal.
            return "select DWLD from Bundle where CODE='" + (code + "").Replace("'", "''") + "' and OPID='" + (opid + "").Replace("'", "''") + "'";
        }

        [Fact]
        public void GetDataTableReturnsTheDownloadAddressOfTheBundleRow()
        {
            SQLiteDataBase dataBase = NewDataBase(out String path);
            CreateDatabase(path,
                new[] { "AB", "201", "https://downloads.example/ab-201.exe" },
                new[] { "AB", "202", "https://downloads.example/ab-202.exe" },
                new[] { "CD", "202", "https://downloads.example/cd-202.exe" });

            // Only the AB/202 row matches both columns; AB/201 shares the CODE and CD/202 shares
            // the OPID.
            Assert.Equal("https://downloads.example/ab-202.exe", dataBase.GetDataTable(DownloadQuery("AB", "202")));
        }

        [Fact]
        public void GetDataTableReturnsEmptyWhereTheDatabaseOrTheRowIsMissing()
        {
            // No file was ever created here, and a missing database still yields "" rather than an
            // exception.
            Assert.Equal("", NewDataBase(out _).GetDataTable(DownloadQuery("AB", "201")));

            SQLiteDataBase dataBase = NewDataBase(out String path);
            CreateDatabase(path, new[] { "AB", "201", "https://downloads.example/ab-201.exe" });
            // The file exists but no row matches, which also gives "".
            Assert.Equal("", dataBase.GetDataTable(DownloadQuery("AB", "999")));
        }
    }
}
