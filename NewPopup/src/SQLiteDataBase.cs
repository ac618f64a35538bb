/*
 * Runs single-value SQL queries against a SQLite file in the roaming application-data folder. The
 * constructor builds the connection string, and GetDataTable opens a fresh connection for each
 * call. It returns the first column of the first row as text, or an empty string when there is no
 * row or when any exception occurs.
 */
using System;
using System.Data.SQLite;
using System.IO;

namespace NewPopup
{
   //sql lite databse
    public class SQLiteDataBase
    {
        string dbConnection = string.Empty;

        public SQLiteDataBase()
        {
            try
            {
                // Path.Combine joins the roaming AppData folder with three fixed parts that end in
                // the database file name.
                string appFolder = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Zentemex", "One", "clidcro.db");
                dbConnection = "Data Source=" + appFolder;
            }
            catch
            { }

        }

        #region Table
        /// <summary>
        /// Get a single value from query
        /// </summary>
        public string GetDataTable(string sql)
        {
            try
            {

                using SQLiteConnection cnn = new SQLiteConnection(dbConnection);
                cnn.Open();
                using SQLiteCommand mycommand = new SQLiteCommand(cnn);
                mycommand.CommandText = sql;
                // ExecuteScalar reads only the first column of the first row; it returns null when
                // there is no row, and DBNull for SQL NULL, whose ToString gives an empty string.
                var obj = mycommand.ExecuteScalar();
                cnn.Close();

                if (obj != null)
                {

                    return obj.ToString();
                }
            }
            catch (Exception ex)
            {

            }
            // Reached when there is no row or when any step above throws, so callers cannot tell
            // an error from an empty result.
            return "";
        }


        #endregion
    }
}
