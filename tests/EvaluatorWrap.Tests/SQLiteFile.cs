/*
 * Makes a new SQLite database in its own temp folder through the SQLite3 ODBC driver, runs the
 * given statements in order and returns the connection string, so each test works on a separate
 * file.
 */
using System.Data.Odbc;
using System.IO;

namespace EvaluatorWrap.Tests {
    internal static class SQLiteFile {
        internal static string Create(params string[] statements) {
            string connectionString = "Driver=SQLite3;Database=" + Path.Combine(Directory.CreateTempSubdirectory().FullName, "test.db");
            using (OdbcConnection connection = new OdbcConnection(connectionString)) {
                connection.Open();
                foreach (string statement in statements) {
                    new OdbcCommand(statement, connection).ExecuteNonQuery();
                }
            }
            return connectionString;
        }
    }
}
