/*
 * Reads and writes the statistics queue in the StatisticsInfo SQLite table: rows are inserted,
 * re-flagged or deleted in batches by DK_ID, and read back by flag. Each call opens and disposes
 * its own connection through LTStatisticsDB.Open, which creates the table the first time it sees a
 * given database. Values are bound as positional parameters @p0, @p1 and so on. Errors are logged
 * and swallowed, so a caller never sees an exception and cannot tell a failed write from a
 * successful one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ltbasesdk;
using Mono.Data.Sqlite;

namespace ltbasesdk_statistics
{
    /// <summary>
    /// The statistics queue in SQLite. Rows carry a flag: "0" stored, "1" being sent. Every call
    /// takes one lock, since the statistics heartbeat calls in from a timer thread.
    /// </summary>
    public class LTStatisticsDBOption
    {
        private static readonly object _lock = new object();
        private static LTStatisticsDBOption instance;

        private LTStatisticsDBOption()
        {
        }

        public static LTStatisticsDBOption GetInstance()
        {
            lock (_lock)
            {
                if (instance == null)
                {
                    instance = new LTStatisticsDBOption();
                }
                return instance;
            }
        }

        public void addStatisticsInfo(string infoId, string infoKey, string infoVal, string infoFlag)
        {
            Execute("INSERT INTO " + LTStatisticsDB.TABLE_NAME + " (INFOID, INFOKEY, INFOVAL, INFOFLAG) VALUES (@p0, @p1, @p2, @p3)",
                new[] { infoId, infoKey, infoVal, infoFlag });
        }

        public void updataStatisticsInfoMore(string[] dkIds, string infoFlag)
        {
            // The flag is bound as @p0, so the ids are numbered from @p1. For example, ids "7" and
            // "9" give "IN (@p1, @p2)", and Execute binds the flag, "7" and "9" in that order.
            Execute("UPDATE " + LTStatisticsDB.TABLE_NAME + " SET INFOFLAG = @p0 WHERE DK_ID IN (" + Placeholders(dkIds, 1) + ")",
                new[] { infoFlag }.Concat(dkIds).ToArray());
        }

        public void deleteStatisticsInfoMore(string[] dkIds)
        {
            // No other parameter comes before the ids, so they are numbered from @p0.
            Execute("DELETE FROM " + LTStatisticsDB.TABLE_NAME + " WHERE DK_ID IN (" + Placeholders(dkIds, 0) + ")", dkIds);
        }

        /// <summary>The rows with this flag in DK_ID order, or null when there are none.</summary>
        public static List<Dictionary<string, object>> queryStatisticsInfo(string infoFlag)
        {
            List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
            lock (_lock)
            {
                try
                {
                    using (SqliteConnection connection = LTStatisticsDB.Open())
                    using (SqliteCommand command = connection.CreateCommand())
                    {
                        command.CommandText = "SELECT DK_ID, INFOID, INFOKEY, INFOVAL FROM " + LTStatisticsDB.TABLE_NAME
                            + " WHERE INFOFLAG = @p0 ORDER BY DK_ID";
                        command.Parameters.AddWithValue("@p0", infoFlag);
                        using (SqliteDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // DK_ID is read as Int64 because it is the INTEGER PRIMARY KEY;
                                // the text columns are NOT NULL, so GetString never meets a null.
                                rows.Add(new Dictionary<string, object>
                                {
                                    ["DK_ID"] = reader.GetInt64(0),
                                    ["INFOID"] = reader.GetString(1),
                                    ["INFOKEY"] = reader.GetString(2),
                                    ["INFOVAL"] = reader.GetString(3),
                                });
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    LTBaseSdkLog.Log("LTStatisticsLog queryStatisticsInfo error " + e.Message);
                }
            }
            // Both an empty table and a query that fails before its first row give null. A query
            // that fails part-way returns the rows it had already read.
            return rows.Count == 0 ? null : rows;
        }

        private static string Placeholders(string[] values, int first)
        {
            // Index i of values becomes "@p" + (i + first). For example, three values with first =
            // 1 give "@p1, @p2, @p3". These names must line up with how Execute binds the values.
            return string.Join(", ", values.Select((v, i) => "@p" + (i + first)));
        }

        private static void Execute(string sql, string[] values)
        {
            lock (_lock)
            {
                try
                {
                    using (SqliteConnection connection = LTStatisticsDB.Open())
                    using (SqliteCommand command = connection.CreateCommand())
                    {
                        command.CommandText = sql;
                        for (int i = 0; i < values.Length; i++)
                        {
                            // Parameters are bound by position, so the @p numbers in sql must
                            // match the order of the values array. A null value is stored as "",
                            // which suits the NOT NULL columns.
                            command.Parameters.AddWithValue("@p" + i, values[i] ?? "");
                        }
                        command.ExecuteNonQuery();
                    }
                }
                catch (Exception e)
                {
                    LTBaseSdkLog.Log("LTStatisticsLog statistics store error " + e.Message);
                }
            }
        }
    }
}
