/*
 * Tests DatabaseTableWrapper over SQLite files reached through ODBC: querying and describing
 * columns, switching to another file, and reporting an error for a missing table.
 */
using System;
using System.Data.Odbc;
using FoX;
using mFoX;
using Xunit;

namespace EvaluatorWrap.Tests {
    public class TableTests {
        /// <summary>
        /// Each call makes a new file whose first invoice number is the argument, so two files can
        /// be told apart by their first row.
        /// </summary>
        private static string CreateInvoices(string number) {
            return SQLiteFile.Create("CREATE TABLE invoices (number text, quantity integer, total real, issued date)",
                "INSERT INTO invoices VALUES ('" + number + "', 3, 12.5, '2026-12-01')",
                "INSERT INTO invoices VALUES ('B-2', 7, 99.25, '2026-12-02')");
        }

        [Fact]
        public void TableRunsQueriesAndDescribesItsColumns() {
            Connection connection = new Connection("Invoices", CreateInvoices("A-1"), FoX.eConnectionType.ODBC);
            DatabaseTableWrapper table = new DatabaseTableWrapper(connection.GetDatabase(), "invoices");
            // The Connection itself is never connected; the table's Connect opens the DatabaseBase
            // that the two share.
            Assert.True(table.Connect());
            Assert.True(table.IsConnected());
            SQLRecordSet result = new SQLRecordSet();
            table.ExecuteQuery(new SQLQuery("SELECT * FROM invoices"), result);
            Assert.Equal(2, result.table.Rows.Count);
            // Values arrive typed by column: integer as Int32, real as Double and the date text as
            // a DateTime.
            Assert.Equal(new object[] { "A-1", 3, 12.5, new DateTime(2026, 12, 1) }, result.table.Rows[0].ItemArray);
            Assert.Equal("B-2", result.table.Rows[1]["number"]);
            string[] names = new string[] { "number", "quantity", "total", "issued" };
            SQLTableField.eSQLFieldType[] types = new SQLTableField.eSQLFieldType[] { SQLTableField.eSQLFieldType.String, SQLTableField.eSQLFieldType.Int32, SQLTableField.eSQLFieldType.Double, SQLTableField.eSQLFieldType.DateTime };
            for (int index = 0; index < names.Length; index++) {
                string name = string.Empty;
                int type = 0;
                table.table.GetColumn(index, ref name, ref type);
                Assert.Equal(names[index], name);
                Assert.Equal(types[index], (SQLTableField.eSQLFieldType)type);
            }
            table.Disconnect();
            Assert.False(table.IsConnected());
        }

        [Fact]
        public void TableReachesAnotherFileAndReportsMissingTables() {
            DatabaseTableWrapper table = new DatabaseTableWrapper(new Connection("Invoices", CreateInvoices("A-1"), FoX.eConnectionType.ODBC).GetDatabase(), "invoices");
            Assert.True(table.Connect());
            // ODBC Open closes the old link before setting the new string, so the next Connect
            // reads the second file, whose first row is C-3.
            table.SetConnectionString(CreateInvoices("C-3"));
            Assert.True(table.Connect());
            SQLRecordSet result = new SQLRecordSet();
            table.ExecuteQuery(new SQLQuery("SELECT number FROM invoices"), result);
            Assert.Equal("C-3", result.table.Rows[0]["number"]);
            // A missing table is not swallowed: the provider's OdbcException reaches the caller.
            Assert.Throws<OdbcException>(() => table.ExecuteQuery(new SQLQuery("SELECT * FROM orders"), new SQLRecordSet()));
            table.Disconnect();
        }
    }
}
