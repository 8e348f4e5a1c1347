using System.Collections.Generic;
using System.Linq;
using Mono.Data.Sqlite;
using C = ltbasesdk.LTUserInfoDatabase.Columns;

namespace ltbasesdk
{
    /// <summary>
    /// One open connection to the SDK's user database (appDBPath is a connection string). The
    /// UserInfo table is made when the file lacks it; values always go in as parameters.
    /// </summary>
    public class DbAccess
    {
        public static string appDBPath;

        /// <summary>These three are read back with GetInt32, so they need INTEGER affinity.</summary>
        private static readonly string[] IntegerColumns = { C.USERETYPE, C.USERLOGINFLAG, C.USERLOGINOTHERTYPE };

        private static readonly string[] UserInfoColumns = { C.USERID, C.USERPWD, C.USERTOKEN, C.USERID_OTHER,
            C.USERTOKEN_OTHER, C.USERNAME, C.USERNICK, C.USEREMAIL, C.USERPHONE, C.USERHEADURL, C.USERETYPE,
            C.USERLOGINTYPE, C.USERLOGINFLAG, C.UPDATETIME, C.USERRANDMDEVICEID, C.USERRETURNJSON, C.ORIGINALUSERTYPE,
            C.CURRENTUSERTYPE, C.USERLOGINOTHERTYPE, C.USERTHIRDTYPE, C.USERLOGINTOKEN, C.USERPLATFORMID,
            C.USERDEVICETYPE, C.USERSNID, C.SDKEXTPARAM, C.VIEWNAME, C.VIEWTYPE };

        /// <summary>The database whose table this process has already made sure of.</summary>
        private static string tableMadeFor;

        private SqliteConnection dbConnection;

        public DbAccess()
        {
            dbConnection = new SqliteConnection(appDBPath);
            dbConnection.Open();
            if (appDBPath == tableMadeFor)
            {
                return;
            }
            string columns = string.Join(", ", UserInfoColumns.Select(c => IntegerColumns.Contains(c)
                ? c + " INTEGER NOT NULL DEFAULT 0" : c + " TEXT NOT NULL DEFAULT ''"));
            Execute("CREATE TABLE IF NOT EXISTS " + LTUserInfoDatabase.TABLE_NAME + " (" + C._ID
                + " INTEGER PRIMARY KEY AUTOINCREMENT, " + columns + ")", new string[0]);
            tableMadeFor = appDBPath;
        }

        /// <summary>Returns an open reader; the caller closes it.</summary>
        public SqliteDataReader ExecuteQuery(string sqlQuery)
        {
            SqliteCommand command = dbConnection.CreateCommand();
            command.CommandText = sqlQuery;
            return command.ExecuteReader();
        }

        public void InsertIntoSpecific(string tableName, string[] cols, string[] values)
        {
            Execute("INSERT INTO " + tableName + " (" + string.Join(", ", cols) + ") VALUES ("
                + string.Join(", ", cols.Select((c, i) => "@p" + i)) + ")", values);
        }

        public void UpdateInto(string tableName, string[] cols, string[] colsvalues, string selectkey, string selectvalue)
        {
            Execute("UPDATE " + tableName + " SET " + string.Join(", ", cols.Select((c, i) => c + " = @p" + i))
                + " WHERE " + selectkey + " = @p" + cols.Length, colsvalues.Concat(new[] { selectvalue }).ToArray());
        }

        /// <summary>Deletes the rows that match any one of the column and value pairs.</summary>
        public void Delete(string tableName, string[] cols, string[] colsvalues)
        {
            Execute("DELETE FROM " + tableName + " WHERE "
                + string.Join(" OR ", cols.Select((c, i) => c + " = @p" + i)), colsvalues);
        }

        public void DeleteContents(string tableName)
        {
            Execute("DELETE FROM " + tableName, new string[0]);
        }

        public void CloseSqlConnection()
        {
            if (dbConnection != null)
            {
                dbConnection.Close();
                dbConnection = null;
            }
        }

        /// <summary>Null values are stored as "", since every column is read back with GetString.</summary>
        private void Execute(string sql, IList<string> values)
        {
            using (SqliteCommand command = dbConnection.CreateCommand())
            {
                command.CommandText = sql;
                for (int i = 0; i < values.Count; i++)
                {
                    command.Parameters.AddWithValue("@p" + i, values[i] ?? "");
                }
                command.ExecuteNonQuery();
            }
        }
    }
}
