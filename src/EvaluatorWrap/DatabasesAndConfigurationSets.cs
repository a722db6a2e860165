/*
 * Wraps a configuration-set runtime manager and three database connection kinds (SQL Server, ODBC
 * and the Oracle managed client) behind small forwarding classes. Most ConfigurationSetAdapter
 * methods get a ConfigurationSetManaged from Create, which binds to the runtime manager's
 * GetInstance, and forward the call, passing index 0 where an overload takes none. Connection
 * keeps an initialization state: Connect sets it from the database's result, and Disconnect and
 * Close reset it. DatabaseBase.Create picks the concrete database class from the connection type.
 * Assembly-resolve handlers find the config-set manager and Oracle client DLLs relative to the
 * executing assembly, and FieldTypeConverter maps .NET type names to field codes and turns strings
 * into typed values.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using Kofax.Transformation.ConfigSetManager;
using Oracle.ManagedDataAccess.Client;

namespace FoX {
    /// <summary>
    /// Same names and numbers as mFoX.eConnectionType, so a numeric cast between the two enums
    /// keeps the meaning.
    /// </summary>
    internal enum eConnectionType {
        SQL = 0,
        ODBC = 1,
        ORA = 2
    }

    /// <summary>
    /// Connect sets Initialized or Failed from its result; Disconnect and Close set NotInitialized.
    /// </summary>
    internal enum eInitializationState {
        NotInitialized = 0,
        Initialized = 1,
        Failed = 2
    }

    internal class SQLTableField {
        /// <summary>
        /// Unknown (-1) is what FieldTypeConverter.GetFieldType returns for any unmatched .NET type
        /// name. Text is never produced there, but ConvertValue treats it like String.
        /// </summary>
        internal enum eSQLFieldType {
            Unknown = -1,
            String = 0,
            DateTime = 1,
            Boolean = 2,
            Decimal = 3,
            Single = 4,
            Double = 5,
            Int64 = 6,
            Int32 = 7,
            Int16 = 8,
            Byte = 9,
            Text = 10
        }
    }

    internal partial class ConfigurationSetManaged {
        /// <summary>
        /// Left null by the default constructor and dereferenced by every instance method, so
        /// instances must come from Create, or copy from one that did, before Load, Save and the
        /// rest are called.
        /// </summary>
        private ConfigurationSetRuntimeManager manager;

        internal ConfigurationSetManaged() {
            manager = null;
        }

        /// <summary>
        /// Shares the other object's manager reference rather than building a new manager.
        /// </summary>
        internal ConfigurationSetManaged(ConfigurationSetManaged other) {
            manager = other.manager;
        }

        /// <summary>
        /// Returns this so the call can be chained.
        /// </summary>
        internal ConfigurationSetManaged Assign(ConfigurationSetManaged other) {
            manager = other.manager;
            return this;
        }

        /// <summary>
        /// Adapter methods call this for each operation, so they act on whatever GetInstance
        /// returns at that moment.
        /// </summary>
        internal static ConfigurationSetManaged Create() {
            ConfigurationSetManaged configurationSet = new ConfigurationSetManaged();
            configurationSet.manager = ConfigurationSetRuntimeManager.GetInstance();
            return configurationSet;
        }

        /// <summary>
        /// The first argument is fixed to "Transformation"; only the path and the active set name
        /// come from the caller.
        /// </summary>
        internal void Load(string configSetPath, string activeConfigSet) {
            manager.Load("Transformation", configSetPath, activeConfigSet);
        }

        internal void SetSettingDefault(string settingGroup, string objectName, string propertyName, int index, string defaultValue) {
            manager.SetSettingDefault(settingGroup, objectName, propertyName, index, defaultValue);
        }

        internal void SetSettingValue(string settingGroup, string objectName, string propertyName, int index, string newValue) {
            manager.SetSettingValue(settingGroup, objectName, propertyName, index, newValue);
        }

        internal void Save() {
            manager.Save();
        }

        internal static void RemoveInstances() {
            ConfigurationSetRuntimeManager.RemoveInstances();
        }

        internal void RenameObject(string settingGroup, string oldName, string newName) {
            manager.RenameObject(settingGroup, oldName, newName);
        }

        internal void RenameProperty(string settingGroup, string oldName, string newName) {
            manager.RenameProperty(settingGroup, oldName, newName);
        }

        internal void DeleteObject(string settingGroup, string objectName, int index) {
            manager.DeleteObject(settingGroup, objectName, index);
        }

        /// <summary>
        /// Handles only requests whose name starts with "Kofax.Transformation.ConfigSetManager".
        /// The search root is the parent of the folder holding the executing assembly, found
        /// through its CodeBase URI. For example, an assembly in X\bin gives the root X\bin\.., and
        /// the DLL is looked for in X\Configuration\bin.
        /// </summary>
        internal static Assembly currentDomain_AssemblyResolve(object sender, ResolveEventArgs args) {
            string assemblyName = args.Name;
            if (assemblyName.StartsWith("Kofax.Transformation.ConfigSetManager")) {
                string baseDirectory = Path.Combine(Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath), "..");
                List<string> subDirectories = new List<string>();
                subDirectories.Add("Configuration\\bin");
                foreach (string subDirectory in subDirectories) {
                    string directory = Path.Combine(baseDirectory, subDirectory);
                    // A full name such as "Kofax.Transformation.ConfigSetManager, Version=...,
                    // Culture=neutral" is cut at the first comma, and ".dll" is appended to the
                    // cut name. A name without a comma is used whole.
                    int commaIndex = args.Name.IndexOf(",");
                    string shortName = commaIndex >= 0 ? args.Name.Substring(0, commaIndex) : args.Name;
                    string path = Path.Combine(directory, shortName + ".dll");
                    if (File.Exists(path)) {
                        // A load failure is swallowed so the loop can try the next folder and, at
                        // the end, fall through to null.
                        try {
                            return Assembly.LoadFrom(path);
                        } catch (Exception) {
                        }
                    }
                }
            }
            // Returning null tells the runtime this handler cannot supply the assembly, so the
            // normal load failure follows.
            return null;
        }

        /// <summary>
        /// The flag makes repeat calls a no-op, so the handler is attached at most once.
        /// </summary>
        internal static void InstallAssemblyResolver() {
            if (!resolverInstalled) {
                AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(currentDomain_AssemblyResolve);
                resolverInstalled = true;
            }
        }
    }

    internal partial class ConfigurationSetAdapter {
        /// <summary>
        /// Each adapter method builds a fresh ConfigurationSetManaged through Create and forwards
        /// to it; the adapter holds no manager of its own.
        /// </summary>
        internal void Save() {
            ConfigurationSetManaged.Create().Save();
        }

        /// <summary>
        /// After RemoveInstances, later Create calls get whatever GetInstance returns then. The set
        /// name is cleared to empty.
        /// </summary>
        internal void Unload() {
            ConfigurationSetManaged.RemoveInstances();
            configSetName = string.Empty;
        }

        internal void DeleteObject(string groupName, string objectName, int index) {
            ConfigurationSetManaged.Create().DeleteObject(groupName, objectName, index);
        }

        /// <summary>
        /// Index-less overloads pass 0, so they act on the first entry of the object or setting.
        /// </summary>
        internal void DeleteObject(string groupName, string objectName) {
            ConfigurationSetManaged.Create().DeleteObject(groupName, objectName, 0);
        }

        internal void RenameObject(string groupName, string oldName, string newName) {
            ConfigurationSetManaged.Create().RenameObject(groupName, oldName, newName);
        }

        internal void RenameProperty(string groupName, string oldName, string newName) {
            ConfigurationSetManaged.Create().RenameProperty(groupName, oldName, newName);
        }

        internal void SetSettingValue(string settingGroup, string objectName, string propertyName, int index, string newValue) {
            ConfigurationSetManaged.Create().SetSettingValue(settingGroup, objectName, propertyName, index, newValue);
        }

        /// <summary>
        /// Same as the indexed overload with index 0.
        /// </summary>
        internal void SetSettingValue(string settingGroup, string objectName, string propertyName, string newValue) {
            ConfigurationSetManaged.Create().SetSettingValue(settingGroup, objectName, propertyName, 0, newValue);
        }

        internal void SetSettingDefault(string settingGroup, string objectName, string propertyName, int index, string defaultValue) {
            ConfigurationSetManaged.Create().SetSettingDefault(settingGroup, objectName, propertyName, index, defaultValue);
        }

        /// <summary>
        /// Same as the indexed overload with index 0.
        /// </summary>
        internal void SetSettingDefault(string settingGroup, string objectName, string propertyName, string defaultValue) {
            ConfigurationSetManaged.Create().SetSettingDefault(settingGroup, objectName, propertyName, 0, defaultValue);
        }
    }

    internal partial class Connection {
        internal eConnectionType GetConnectionType() {
            return connectionType;
        }

        internal eInitializationState GetInitializationState() {
            return initializationState;
        }

        internal void SetInitializationState(eInitializationState newConnectionState) {
            initializationState = newConnectionState;
        }

        /// <summary>
        /// Calls EnsureDatabase before returning the field, as Connect does.
        /// </summary>
        internal mFoX.DatabaseWrapper GetDatabase() {
            EnsureDatabase();
            return database;
        }

        /// <summary>
        /// The state is reset before the database is touched, so it reads NotInitialized even when
        /// database is null or its Disconnect throws. Close does the same steps.
        /// </summary>
        internal void Disconnect() {
            initializationState = eInitializationState.NotInitialized;
            if (database != null) {
                database.Disconnect();
            }
        }

        internal void Close() {
            initializationState = eInitializationState.NotInitialized;
            if (database != null) {
                database.Disconnect();
            }
        }

        /// <summary>
        /// The state mirrors the result: true gives Initialized, false gives Failed. If
        /// database.Connect throws, the state is left unchanged.
        /// </summary>
        internal bool Connect() {
            EnsureDatabase();
            bool connected = database.Connect();
            if (connected) {
                initializationState = eInitializationState.Initialized;
            } else {
                initializationState = eInitializationState.Failed;
            }
            return connected;
        }

        /// <summary>
        /// Copies only name, connection string and type. The initialization state and the database
        /// object stay as they were.
        /// </summary>
        internal void CopySettings(Connection other) {
            name = other.name;
            connectionString = other.connectionString;
            connectionType = other.connectionType;
        }
    }
}

namespace mFoX {
    internal enum eConnectionType {
        SQL = 0,
        ODBC = 1,
        ORA = 2
    }

    /// <summary>
    /// SQL dialect family. The ODBC class derives it from the driver name; the SQL and Oracle
    /// classes return a fixed value.
    /// </summary>
    internal enum eSQLFamily {
        SQLServer = 0,
        Oracle = 1,
        MySQL = 2
    }

    internal partial class DatabaseTableWrapper {
        /// <summary>
        /// Each member forwards directly to the wrapped table object.
        /// </summary>
        internal bool IsConnected() {
            return table.IsConnected();
        }

        internal void Disconnect() {
            table.Disconnect();
        }

        internal void ExecuteQuery(FoX.SQLQuery query, FoX.SQLRecordSet result) {
            table.ExecuteQuery(query, result);
        }

        internal bool Connect() {
            return table.Connect();
        }

        internal void SetConnectionString(string connectionString) {
            table.SetConnectionString(connectionString);
        }
    }

    internal partial class DatabaseWrapper {
        internal void SetConnectionString(string connectionString) {
            database.SetConnectionString(connectionString);
        }

        /// <summary>
        /// Forwards to DatabaseBase; any error text comes back through the ref parameter.
        /// </summary>
        internal static bool CheckPrerequisites(ref string errorMessage) {
            return DatabaseBase.CheckPrerequisites(ref errorMessage);
        }
    }

    internal partial class DatabaseBase {
        /// <summary>
        /// Empty in the base class; subclasses may override Open and Close.
        /// </summary>
        internal virtual void Close() {
        }

        internal virtual void Open(string connectionString) {
        }

        /// <summary>
        /// SQL gives DatabaseSQL, ODBC gives DatabaseODBC and ORA gives DatabaseORA. Any other
        /// value returns null at once, with no fields set, so callers must check for null.
        /// </summary>
        internal static DatabaseBase Create(string connectionString, eConnectionType connectionType) {
            DatabaseBase database = null;
            if (connectionType == eConnectionType.SQL) {
                database = new DatabaseSQL();
            } else if (connectionType == eConnectionType.ODBC) {
                database = new DatabaseODBC();
            } else {
                if (connectionType != eConnectionType.ORA) {
                    return database;
                }
                database = new DatabaseORA();
            }
            if (database != null) {
                database.connectionString = connectionString;
                database.connectionType = connectionType;
            }
            return database;
        }

        internal void SetConnectionString(string connectionString) {
            this.connectionString = connectionString;
        }

        internal bool IsConnected() {
            return connected;
        }
    }

    internal partial class DatabaseTableBase {
        /// <summary>
        /// "WHERE 1 = 0" returns no rows but full column metadata. The zero-based index picks the
        /// column, and an index past the end throws from the Columns indexer. The type comes back
        /// as the int of eSQLFieldType, for example 7 for a System.Int32 column, or -1 for unmapped
        /// types.
        /// </summary>
        internal virtual void GetColumn(int index, ref string name, ref int type) {
            DataColumn column = database.ExecuteQuery("SELECT * FROM " + tableName + " WHERE 1 = 0").Columns[index];
            name = column.ColumnName;
            type = (int)FieldTypeConverter.GetFieldType(column.DataType.ToString());
        }

        /// <summary>
        /// Reports connected when the table itself is open or its database reports connected.
        /// </summary>
        internal bool IsConnected() {
            return isOpen || database.IsConnected();
        }
    }

    internal partial class DatabaseSQL : DatabaseBase {
        internal override eSQLFamily GetSQLFamily() {
            return eSQLFamily.SQLServer;
        }

        internal override string GetParameterName(string id) {
            return "@" + id;
        }

        /// <summary>
        /// The restrictions are catalog, schema and table. Only the table is restricted, and the
        /// text after the first dot is used: "dbo.Orders" becomes "Orders", and "a.b.c" becomes
        /// "b.c". Because the schema part is dropped, same-named tables in other schemas also
        /// match.
        /// </summary>
        internal override DataTable GetColumns(string tableName) {
            string[] restrictions = new string[3];
            restrictions[0] = null;
            restrictions[1] = null;
            if (tableName.Contains(".")) {
                int dotIndex = tableName.IndexOf(".");
                restrictions[2] = tableName.Substring(dotIndex + 1);
            } else {
                restrictions[2] = tableName;
            }
            return connection.GetSchema("Columns", restrictions);
        }
    }

    internal partial class DatabaseODBC : DatabaseBase {
        /// <summary>
        /// schema is the GetSchema collection name. Single quotes in the table name are doubled for
        /// the filter. DataTable.Select compares case-insensitively by default, so if more than one
        /// row matches (for example "Orders" and "ORDERS"), the search is repeated
        /// case-sensitively. The result is true only when exactly one row remains.
        /// </summary>
        internal bool TableExists(string schema, string tableName) {
            bool exists = false;
            using (DataTable schemaTable = connection.GetSchema(schema)) {
                string filter = "TABLE_NAME = '" + tableName.Replace("'", "''") + "'";
                DataRow[] rows = schemaTable.Select(filter);
                if (rows.Length > 1) {
                    schemaTable.CaseSensitive = true;
                    rows = schemaTable.Select(filter);
                }
                if (rows.Length == 1) {
                    exists = true;
                }
            }
            return exists;
        }

        /// <summary>
        /// The upper-cased driver name is tested in order: "ORA" or "ORCL" gives Oracle, then "MY"
        /// or "PSQL" gives MySQL, and anything else gives SQLServer. Order matters, so a driver
        /// name containing both "ORA" and "MY" gives Oracle.
        /// </summary>
        internal override eSQLFamily GetSQLFamily() {
            if (connection.Driver.ToUpper().Contains("ORA")) {
                return eSQLFamily.Oracle;
            }
            if (connection.Driver.ToUpper().Contains("ORCL")) {
                return eSQLFamily.Oracle;
            }
            if (connection.Driver.ToUpper().Contains("MY")) {
                return eSQLFamily.MySQL;
            }
            if (connection.Driver.ToUpper().Contains("PSQL")) {
                return eSQLFamily.MySQL;
            }
            return eSQLFamily.SQLServer;
        }

        /// <summary>
        /// ODBC uses positional "?" markers and ignores id, so parameters must be added in the
        /// order they appear in the statement.
        /// </summary>
        internal override string GetParameterName(string id) {
            return "?";
        }

        /// <summary>
        /// Names ending in ".txt" or ".csv" (case-sensitive) keep their dot, so "data.csv" is
        /// looked up whole. Other dotted names lose everything up to the first dot, as in the SQL
        /// Server version.
        /// </summary>
        internal override DataTable GetColumns(string tableName) {
            string[] restrictions = new string[3];
            restrictions[0] = null;
            restrictions[1] = null;
            bool isTextFile = tableName.EndsWith(".txt") || tableName.EndsWith(".csv");
            if (tableName.Contains(".") && !isTextFile) {
                int dotIndex = tableName.IndexOf(".");
                restrictions[2] = tableName.Substring(dotIndex + 1);
            } else {
                restrictions[2] = tableName;
            }
            return connection.GetSchema("Columns", restrictions);
        }
    }

    internal partial class DatabaseORA : DatabaseBase {
        internal override eSQLFamily GetSQLFamily() {
            return eSQLFamily.Oracle;
        }

        /// <summary>
        /// Delegates to the static helper, so "id" becomes ":id".
        /// </summary>
        internal override string GetParameterName(string id) {
            return OracleMixedWrapper.GetParameterName(id);
        }

        /// <summary>
        /// Unlike the config-set resolver, this one looks in the executing assembly's own folder,
        /// using Location. It matches the name before the first comma exactly. A missing file
        /// throws instead of returning null, so the load fails with a message that includes the
        /// path and sender.
        /// </summary>
        internal static Assembly AssemblyResolverEventHandler(object sender, ResolveEventArgs args) {
            string directory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string assemblyName = args.Name.Split(',')[0];
            if (assemblyName == "Oracle.ManagedDataAccess") {
                string path = Path.Combine(directory, assemblyName + ".dll");
                if (!File.Exists(path)) {
                    throw new Exception("DatabaseORA::AssemblyResolverEventHandler - Assembly loader - File not found: " + path + " sender: " + sender);
                }
                return Assembly.LoadFrom(path);
            }
            return null;
        }
    }

    internal partial class OracleMixedWrapper {
        /// <summary>
        /// A different connection string closes the connection first, because ADO.NET connections
        /// do not accept a new ConnectionString while open. With the same string and an open
        /// connection, nothing happens.
        /// </summary>
        internal void Open(string connectionString) {
            if (!connection.ConnectionString.Equals(connectionString)) {
                Close();
                connection.ConnectionString = connectionString;
            }
            if (connection.State != ConnectionState.Open) {
                connection.Open();
            }
        }

        /// <summary>
        /// Closes only an open connection, so repeat calls do nothing.
        /// </summary>
        internal void Close() {
            if (connection.State == ConnectionState.Open) {
                connection.Close();
            }
        }

        /// <summary>
        /// Always returns true. Failures surface only as exceptions from Open. If the connection is
        /// already open, the given string is ignored even if it differs.
        /// </summary>
        internal bool Connect(string connectionString) {
            if (connection.State != ConnectionState.Open) {
                Open(connectionString);
            }
            return true;
        }

        /// <summary>
        /// If the connection is closed, DbDataAdapter.Fill opens it for this call and closes it
        /// again. The statement text is run as given.
        /// </summary>
        internal DataTable ExecuteQuery(string sqlStatement) {
            OracleCommand command = new OracleCommand(sqlStatement);
            command.Connection = connection;
            OracleDataAdapter adapter = new OracleDataAdapter(command);
            DataTable result = new DataTable();
            adapter.Fill(result);
            return result;
        }

        /// <summary>
        /// Any type starting with "TIMESTAMP", for example "TIMESTAMP(6) WITH TIME ZONE", collapses
        /// to "TIMESTAMP" before lookup. The first DataTypes row with that TypeName supplies a .NET
        /// type name, which FieldTypeConverter maps. No match throws. The DataTypes schema is
        /// fetched again on every call.
        /// </summary>
        internal FoX.SQLTableField.eSQLFieldType GetFieldType(string type) {
            if (type.StartsWith("TIMESTAMP")) {
                type = "TIMESTAMP";
            }
            string filter = string.Format("TypeName = '{0}'", type.Replace("'", "''"));
            DataRow[] rows = connection.GetSchema("DataTypes").Select(filter);
            if (rows != null && rows.Length > 0) {
                return FieldTypeConverter.GetFieldType(rows[0]["DataType"].ToString());
            }
            throw new Exception("[OracleMixedWrapper::GetFieldType] - the following type was not found: " + type);
        }

        /// <summary>
        /// The owner is dropped for the dictionary queries: "HR.\"EMP\"" becomes "EMP", and a match
        /// under any owner counts. The catalog views all_tables, all_views and all_synonyms are
        /// queried in that order through a bind variable, and the first non-empty result returns
        /// true. Any exception is swallowed, and the schema-collection checks below run when the
        /// queries fail or find nothing.
        /// </summary>
        internal bool TableExists(string connectionString, string tableName) {
            Open(connectionString);
            try {
                string name = tableName;
                if (tableName.Contains(".")) {
                    name = tableName.Split('.')[1].Replace("\"", "");
                }
                using (DataTable result = new DataTable()) {
                    using (OracleCommand command = new OracleCommand("SELECT owner FROM all_tables WHERE TABLE_NAME = :tableName"))
                    using (OracleDataAdapter adapter = new OracleDataAdapter(command)) {
                        command.Connection = connection;
                        command.Parameters.Add(new OracleParameter("tableName", name));
                        adapter.Fill(result);
                        if (result.Rows.Count > 0) {
                            return true;
                        }
                    }
                    using (OracleCommand command = new OracleCommand("SELECT owner FROM all_views WHERE VIEW_NAME = :tableName"))
                    using (OracleDataAdapter adapter = new OracleDataAdapter(command)) {
                        command.Connection = connection;
                        command.Parameters.Add(new OracleParameter("tableName", name));
                        adapter.Fill(result);
                        if (result.Rows.Count > 0) {
                            return true;
                        }
                    }
                    using (OracleCommand command = new OracleCommand("SELECT owner FROM all_synonyms WHERE SYNONYM_NAME = :tableName"))
                    using (OracleDataAdapter adapter = new OracleDataAdapter(command)) {
                        command.Connection = connection;
                        command.Parameters.Add(new OracleParameter("tableName", name));
                        adapter.Fill(result);
                        if (result.Rows.Count > 0) {
                            return true;
                        }
                    }
                }
            } catch (Exception) {
            }
            if (TableExistsInSchema("Tables", "TABLE_NAME", tableName)) {
                return true;
            }
            if (TableExistsInSchema("Views", "VIEW_NAME", tableName)) {
                return true;
            }
            return TableExistsInSchema("Synonyms", "SYNONYM_NAME", tableName);
        }

        /// <summary>
        /// With a dotted name, quotes are stripped and the owner becomes the first schema
        /// restriction; without one, the whole collection is searched. The match is case-sensitive
        /// and must be exactly one row. So an undotted name present under two owners gives false.
        /// </summary>
        internal bool TableExistsInSchema(string schema, string columnName, string tableName) {
            DataTable schemaTable;
            string expression;
            if (!tableName.Contains(".")) {
                expression = columnName + " = '" + tableName.Replace("'", "''") + "' ";
                schemaTable = connection.GetSchema(schema);
            } else {
                string owner = tableName.Split('.')[0].Replace("\"", "");
                string name = tableName.Split('.')[1].Replace("\"", "");
                expression = columnName + " = '" + name.Replace("'", "''") + "' ";
                schemaTable = connection.GetSchema(schema, new string[] { owner });
            }
            schemaTable.CaseSensitive = true;
            return schemaTable.Select(expression).Length == 1;
        }

        /// <summary>
        /// Only a non-empty parsed password is replaced by "*****", and the string is then rebuilt
        /// by the builder. Otherwise the caller's string is left untouched.
        /// </summary>
        internal void HidePassword(ref string connectionString) {
            OracleConnectionStringBuilder builder = new OracleConnectionStringBuilder(connectionString);
            if (builder.Password.Length != 0) {
                builder.Password = "*****";
                connectionString = builder.ConnectionString;
            }
        }

        internal static string GetParameterName(string id) {
            return ":" + id;
        }
    }

    /// <summary>
    /// Matches full .NET type names exactly. Byte and SByte both map to Byte. Anything else, for
    /// example "System.Byte[]" or "System.Guid", gives Unknown.
    /// </summary>
    internal static class FieldTypeConverter {
        internal static FoX.SQLTableField.eSQLFieldType GetFieldType(string columnType) {
            FoX.SQLTableField.eSQLFieldType fieldType = FoX.SQLTableField.eSQLFieldType.Unknown;
            if (columnType.Equals("System.String")) {
                fieldType = FoX.SQLTableField.eSQLFieldType.String;
            } else if (columnType.Equals("System.Boolean")) {
                fieldType = FoX.SQLTableField.eSQLFieldType.Boolean;
            } else if (columnType.Equals("System.Byte")) {
                fieldType = FoX.SQLTableField.eSQLFieldType.Byte;
            } else if (columnType.Equals("System.SByte")) {
                fieldType = FoX.SQLTableField.eSQLFieldType.Byte;
            } else if (columnType.Equals("System.Int32")) {
                fieldType = FoX.SQLTableField.eSQLFieldType.Int32;
            } else if (columnType.Equals("System.Int16")) {
                fieldType = FoX.SQLTableField.eSQLFieldType.Int16;
            } else if (columnType.Equals("System.Int64")) {
                fieldType = FoX.SQLTableField.eSQLFieldType.Int64;
            } else if (columnType.Equals("System.Single")) {
                fieldType = FoX.SQLTableField.eSQLFieldType.Single;
            } else if (columnType.Equals("System.Double")) {
                fieldType = FoX.SQLTableField.eSQLFieldType.Double;
            } else if (columnType.Equals("System.Decimal")) {
                fieldType = FoX.SQLTableField.eSQLFieldType.Decimal;
            } else if (columnType.Equals("System.DateTime")) {
                fieldType = FoX.SQLTableField.eSQLFieldType.DateTime;
            }
            return fieldType;
        }

        /// <summary>
        /// String and Text values, and any type without a branch, are returned unchanged. For
        /// Boolean, "0" gives false, and "1" and "-1" give true. Other text goes to
        /// Convert.ToBoolean, which accepts "True" or "false" in any case and throws
        /// FormatException otherwise. The numeric and date conversions use the current culture and
        /// throw on bad or overflowing input, for example "300" as Byte.
        /// </summary>
        internal static object ConvertValue(string value, FoX.SQLTableField.eSQLFieldType type) {
            switch (type) {
            case FoX.SQLTableField.eSQLFieldType.String:
            case FoX.SQLTableField.eSQLFieldType.Text:
                return value;
            }
            if (type == FoX.SQLTableField.eSQLFieldType.Boolean) {
                if (value.Equals("0")) {
                    return false;
                }
                if (value.Equals("1")) {
                    return true;
                }
                if (value.Equals("-1")) {
                    return true;
                }
                return Convert.ToBoolean(value);
            }
            if (type == FoX.SQLTableField.eSQLFieldType.Byte) {
                return Convert.ToByte(value);
            }
            if (type == FoX.SQLTableField.eSQLFieldType.Int32) {
                return Convert.ToInt32(value);
            }
            if (type == FoX.SQLTableField.eSQLFieldType.Int16) {
                return Convert.ToInt16(value);
            }
            if (type == FoX.SQLTableField.eSQLFieldType.Int64) {
                return Convert.ToInt64(value);
            }
            if (type == FoX.SQLTableField.eSQLFieldType.Single) {
                return Convert.ToSingle(value);
            }
            if (type == FoX.SQLTableField.eSQLFieldType.Double) {
                return Convert.ToDouble(value);
            }
            if (type == FoX.SQLTableField.eSQLFieldType.Decimal) {
                return Convert.ToDecimal(value);
            }
            if (type == FoX.SQLTableField.eSQLFieldType.DateTime) {
                return Convert.ToDateTime(value);
            }
            return value;
        }
    }
}
