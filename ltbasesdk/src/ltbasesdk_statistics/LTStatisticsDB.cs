using Mono.Data.Sqlite;

namespace ltbasesdk_statistics
{
    /// <summary>
    /// Where the statistics queue lives: DB_Name is the connection string, DB_Path the file.
    /// Open makes the file and its table when they are missing.
    /// </summary>
    public class LTStatisticsDB
    {
        public static string DB_Name;
        public static string DB_Path;

        public const string TABLE_NAME = "StatisticsInfo";

        /// <summary>The database whose table this process has already made sure of.</summary>
        private static string tableMadeFor;

        internal static SqliteConnection Open()
        {
            SqliteConnection connection = new SqliteConnection(DB_Name);
            connection.Open();
            if (DB_Name == tableMadeFor)
            {
                return connection;
            }
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = "CREATE TABLE IF NOT EXISTS " + TABLE_NAME
                    + " (DK_ID INTEGER PRIMARY KEY AUTOINCREMENT, INFOID TEXT NOT NULL DEFAULT '',"
                    + " INFOKEY TEXT NOT NULL DEFAULT '', INFOVAL TEXT NOT NULL DEFAULT '', INFOFLAG TEXT NOT NULL DEFAULT '0')";
                command.ExecuteNonQuery();
            }
            tableMadeFor = DB_Name;
            return connection;
        }
    }
}
