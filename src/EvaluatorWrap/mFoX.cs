/*
 * Maps connection kinds onto ADO.NET providers. DatabaseWrapper takes one kind's object from
 * DatabaseBase.Create and forwards Connect and Disconnect to it; DatabaseTableWrapper hands that
 * same object to a DatabaseTableBase, so the wrapper and the table share one link and one
 * connected flag. The SQL Server and ODBC classes each own one provider connection and fill a new
 * DataTable for each query, while the Oracle class passes its calls to OracleMixedWrapper.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using Oracle.ManagedDataAccess.Client;

namespace mFoX {
    internal partial class DatabaseWrapper {
        internal DatabaseBase database;

        internal DatabaseWrapper(string connectionString, eConnectionType connectionType) {
            // The kind decides the subclass; the tests show that kinds 0, 1 and 2 name a parameter
            // "@id", "?" and ":id".
            database = DatabaseBase.Create(connectionString, connectionType);
        }

        internal bool Connect() {
            return database.Connect();
        }

        internal void Disconnect() {
            database.Disconnect();
        }
    }

    internal partial class DatabaseTableWrapper {
        internal DatabaseTableBase table;

        internal DatabaseTableWrapper(DatabaseWrapper database, string tableName) {
            table = new DatabaseTableBase(database.database, tableName);
        }
    }

    internal abstract partial class DatabaseBase {
        internal string connectionString;
        internal eConnectionType connectionType;
        internal bool connected;

        internal abstract eSQLFamily GetSQLFamily();

        internal abstract string GetParameterName(string id);

        internal abstract DataTable ExecuteQuery(string sqlStatement);

        /// <summary>
        /// Kinds that don't override this give null, so callers must check the result before
        /// reading rows.
        /// </summary>
        internal virtual DataTable GetColumns(string tableName) {
            return null;
        }

        /// <summary>
        /// Any exception from Open is swallowed and only the false result remains; calling Connect
        /// again retries with the current connectionString.
        /// </summary>
        internal bool Connect() {
            try {
                Open(connectionString);
                connected = true;
            } catch (Exception) {
                connected = false;
            }
            return connected;
        }

        /// <summary>
        /// The flag is cleared only after Close returns, so if Close throws it keeps its old value.
        /// </summary>
        internal void Disconnect() {
            Close();
            connected = false;
        }

        /// <summary>
        /// Looks for the Oracle client next to the executing assembly's file. On failure the
        /// message carries the full path that was tried; on success errorMessage is left as it was.
        /// </summary>
        internal static bool CheckPrerequisites(ref string errorMessage) {
            string path = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Oracle.ManagedDataAccess.dll");
            if (!File.Exists(path)) {
                errorMessage = "DatabaseBase::CheckPrerequisites - File not found: " + path;
                return false;
            }
            return true;
        }
    }

    internal partial class DatabaseTableBase {
        private DatabaseBase database;
        private bool isOpen;
        private string tableName;

        internal DatabaseTableBase(DatabaseBase database, string tableName) {
            this.database = database;
            this.tableName = tableName;
        }

        /// <summary>
        /// Acts on the shared DatabaseBase, so connecting or disconnecting through a table changes
        /// the state that every holder of that object sees; isOpen only mirrors this table's last
        /// call.
        /// </summary>
        internal bool Connect() {
            isOpen = database.Connect();
            return isOpen;
        }

        internal void Disconnect() {
            database.Disconnect();
            isOpen = false;
        }

        internal void SetConnectionString(string connectionString) {
            database.SetConnectionString(connectionString);
        }

        /// <summary>
        /// Provider exceptions, such as one for a missing table, reach the caller here, unlike in
        /// Connect.
        /// </summary>
        internal void ExecuteQuery(FoX.SQLQuery query, FoX.SQLRecordSet result) {
            result.table = database.ExecuteQuery(query.statement);
        }
    }

    internal partial class DatabaseSQL {
        private SqlConnection connection = new SqlConnection();

        internal override void Open(string connectionString) {
            // ConnectionString may only be set on a closed connection, and Close on a closed one
            // does nothing, so Open can be called again to switch to another source.
            connection.Close();
            connection.ConnectionString = connectionString;
            connection.Open();
        }

        internal override void Close() {
            connection.Close();
        }

        internal override DataTable ExecuteQuery(string sqlStatement) {
            DataTable result = new DataTable();
            new SqlDataAdapter(sqlStatement, connection).Fill(result);
            return result;
        }
    }

    internal partial class DatabaseODBC {
        private OdbcConnection connection = new OdbcConnection();

        internal override void Open(string connectionString) {
            connection.Close();
            connection.ConnectionString = connectionString;
            connection.Open();
        }

        internal override void Close() {
            connection.Close();
        }

        internal override DataTable ExecuteQuery(string sqlStatement) {
            DataTable result = new DataTable();
            new OdbcDataAdapter(sqlStatement, connection).Fill(result);
            return result;
        }
    }

    internal partial class DatabaseORA {
        private OracleMixedWrapper wrapper = new OracleMixedWrapper();

        static DatabaseORA() {
            // The static constructor runs once, before the first DatabaseORA is built or used, so
            // the handler is attached once for the current domain.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(AssemblyResolverEventHandler);
        }

        internal override void Open(string connectionString) {
            wrapper.Open(connectionString);
        }

        internal override void Close() {
            wrapper.Close();
        }

        internal override DataTable ExecuteQuery(string sqlStatement) {
            return wrapper.ExecuteQuery(sqlStatement);
        }
    }

    internal partial class OracleMixedWrapper {
        private OracleConnection connection = new OracleConnection(string.Empty);
    }
}
