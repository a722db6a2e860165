/*
 * Command-line sample that opens an ODBC connection from the first argument and reads every row of
 * the table named by the second. It prints each column's name and field type, then each row, and
 * returns 1 on a wrong argument count or a failed connect, otherwise 0.
 */
using System;
using System.Data;
using FoX;
using mFoX;

namespace EvaluatorWrap.Example {
    internal static class Program {
        private static int Main(string[] arguments) {
            if (arguments.Length != 2) {
                Console.WriteLine("usage: EvaluatorWrap.Example CONNECTION_STRING TABLE");
                return 1;
            }
            Connection connection = new Connection("Example", arguments[0], FoX.eConnectionType.ODBC);
            if (!connection.Connect()) {
                Console.WriteLine("Connection state: " + connection.GetInitializationState());
                return 1;
            }
            // The table wrapper is built on the same DatabaseBase object that the connection's
            // wrapper holds, so it shares that object's state with the connection.
            DatabaseTableWrapper table = new DatabaseTableWrapper(connection.GetDatabase(), arguments[1]);
            SQLRecordSet result = new SQLRecordSet();
            table.ExecuteQuery(new SQLQuery("SELECT * FROM " + arguments[1]), result);
            for (int index = 0; index < result.table.Columns.Count; index++) {
                string name = string.Empty;
                int type = 0;
                table.table.GetColumn(index, ref name, ref type);
                Console.WriteLine(name + ": " + (SQLTableField.eSQLFieldType)type);
            }
            foreach (DataRow row in result.table.Rows) {
                Console.WriteLine(string.Join(" | ", row.ItemArray));
            }
            connection.Disconnect();
            return 0;
        }
    }
}
