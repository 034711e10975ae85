using System;
using CliBase;
using MySql.Data.MySqlClient;
using Xunit;

// The tests share one database, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ElroNor.Tests
{
    /// <summary>
    /// Rows that the tests put in with their own SQL, and ids that no other test uses.
    /// </summary>
    static class Db
    {
        public static readonly System_Users User = new System_Users("tester");
        static int next = new Random().Next(100000, 900000);

        public static int NewId() { return ++next; }

        public static string NewName(string prefix) { return prefix + " " + NewId(); }

        /// <summary>
        /// used is referenced and free is not: InUse tells them apart, Delete refuses used and
        /// leaves its row, and deletes free.
        /// </summary>
        public static void DeletesOnlyWhenFree(Func<int, bool> inUse, Func<int, bool> delete, Func<int, object> retrieve, int used, int free)
        {
            Assert.True(inUse(used));
            Assert.False(inUse(free));
            Assert.False(delete(used));
            Assert.NotNull(retrieve(used));
            Assert.True(delete(free));
            Assert.Null(retrieve(free));
        }

        /// <summary>Runs sql on database with @p0, @p1 ... bound to values.</summary>
        public static void Exec(string database, string sql, params object[] values)
        {
            Scalar(database, sql, values);
        }

        public static object Scalar(string database, string sql, params object[] values)
        {
            using (var conn = new MySqlConnection(new DbManager().ConString(database)))
            using (var cmd = new MySqlCommand(sql, conn))
            {
                for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("@p" + i, values[i]);
                conn.Open();
                return cmd.ExecuteScalar();
            }
        }
    }
}
