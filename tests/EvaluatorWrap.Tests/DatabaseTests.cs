/*
 * xUnit tests of the database layer. They cover Connection state changes and the copying of
 * settings over a SQLite file reached through ODBC, failing connects for each kind, ODBC schema
 * reads, the Oracle client check, parameter names for each kind, field type and value conversion,
 * and password masking.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using FoX;
using mFoX;
using Xunit;

namespace EvaluatorWrap.Tests {
    public class DatabaseTests {
        [Fact]
        public void ConnectionConnectsDisconnectsAndCopiesItsSettings() {
            // Each test gets a new SQLite file opened through ODBC, so no server is needed.
            string connectionString = SQLiteFile.Create("CREATE TABLE invoices (number text)");
            Connection connection = new Connection("Invoices", connectionString, FoX.eConnectionType.ODBC);
            Assert.True(connection.Connect());
            // Connect must move the state to Initialized and leave the shared DatabaseBase
            // connected; Disconnect and Close must each bring the state back to NotInitialized.
            Assert.Equal(eInitializationState.Initialized, connection.GetInitializationState());
            Assert.True(connection.GetDatabase().database.IsConnected());
            connection.Disconnect();
            Assert.Equal(eInitializationState.NotInitialized, connection.GetInitializationState());
            Assert.False(connection.GetDatabase().database.IsConnected());
            Assert.True(connection.Connect());
            connection.Close();
            Assert.Equal(eInitializationState.NotInitialized, connection.GetInitializationState());
            // The copy starts as the SQL kind with an empty string, so it can only connect and
            // find the invoices table if CopySettings brings over both the connection string and
            // the ODBC kind.
            Connection copy = new Connection("Copy", string.Empty, FoX.eConnectionType.SQL);
            copy.CopySettings(connection);
            Assert.True(copy.Connect());
            Assert.Equal(FoX.eConnectionType.ODBC, copy.GetConnectionType());
            Assert.True(((DatabaseODBC)copy.GetDatabase().database).TableExists("Tables", "invoices"));
        }

        /// <summary>
        /// There is one unreachable source for each kind, by number: a SQL Server address that
        /// doesn't answer, an ODBC driver that doesn't exist, and an Oracle address. The two-second
        /// timeouts limit the wait, and each case must end in Failed without an exception.
        /// </summary>
        [Theory]
        [InlineData("Data Source=127.0.0.1,1;Connect Timeout=2;User Id=evaluator;Password=secret", 0)]
        [InlineData("Driver=NoSuchDriver;Database=none.db", 1)]
        [InlineData("Data Source=127.0.0.1:1/none;Connection Timeout=2;User Id=evaluator;Password=secret", 2)]
        public void ConnectionFailsWhereNoDataSourceAnswers(string connectionString, int connectionType) {
            Connection connection = new Connection("Unreachable", connectionString, (FoX.eConnectionType)connectionType);
            Assert.False(connection.Connect());
            Assert.Equal(eInitializationState.Failed, connection.GetInitializationState());
            Assert.False(connection.GetDatabase().database.IsConnected());
        }

        [Fact]
        public void OdbcDatabaseReadsTheSchemaOfItsFile() {
            string connectionString = SQLiteFile.Create("CREATE TABLE invoices (number text, total real)");
            DatabaseWrapper wrapper = new DatabaseWrapper(connectionString, mFoX.eConnectionType.ODBC);
            Assert.True(wrapper.Connect());
            DatabaseODBC database = (DatabaseODBC)wrapper.database;
            Assert.True(database.TableExists("Tables", "invoices"));
            Assert.False(database.TableExists("Tables", "orders"));
            // Column rows come back in declaration order under COLUMN_NAME, and the ODBC kind is
            // expected to report the SQL Server family.
            DataTable columns = database.GetColumns("invoices");
            Assert.Equal(2, columns.Rows.Count);
            Assert.Equal("number", columns.Rows[0]["COLUMN_NAME"]);
            Assert.Equal("total", columns.Rows[1]["COLUMN_NAME"]);
            Assert.Equal(eSQLFamily.SQLServer, database.GetSQLFamily());
            wrapper.Disconnect();
        }

        [Fact]
        public void PrerequisitesNeedTheOracleClientBesideTheLibrary() {
            string errorMessage = string.Empty;
            // This first check expects the Oracle client next to the tested library in the test
            // output.
            Assert.True(DatabaseWrapper.CheckPrerequisites(ref errorMessage));
            string folder = Directory.CreateTempSubdirectory().FullName;
            string copy = Path.Combine(folder, "EvaluatorWrap.dll");
            File.Copy(typeof(DatabaseWrapper).Assembly.Location, copy);
            // Loading a lone copy of the library into its own collectible context makes the
            // executing assembly's Location point into the empty temp folder, so the check must
            // fail there.
            AssemblyLoadContext context = new AssemblyLoadContext("WithoutOracle", true);
            MethodInfo check = context.LoadFromAssemblyPath(copy).GetType("mFoX.DatabaseWrapper").GetMethod("CheckPrerequisites", BindingFlags.Static | BindingFlags.NonPublic);
            // Reflection writes the ref argument back into this array, which is how the error
            // message is read after the call.
            object[] arguments = new object[] { string.Empty };
            Assert.False((bool)check.Invoke(null, arguments));
            Assert.Contains(Path.Combine(folder, "Oracle.ManagedDataAccess.dll"), (string)arguments[0]);
            context.Unload();
        }

        /// <summary>
        /// These are each kind's markers for the parameter name id: an @ prefix, a bare question
        /// mark, and a : prefix.
        /// </summary>
        [Theory]
        [InlineData(0, "@id")]
        [InlineData(1, "?")]
        [InlineData(2, ":id")]
        public void EachKindNamesItsParameters(int connectionType, string expected) {
            Assert.Equal(expected, DatabaseBase.Create(string.Empty, (mFoX.eConnectionType)connectionType).GetParameterName("id"));
        }

        [Fact]
        public void FieldTypesAndValuesAreConverted() {
            // SByte is expected to map to Byte and an unlisted type to Unknown. Boolean text
            // accepts 0, 1, -1 and False, but "2" throws FormatException.
            Assert.Equal(SQLTableField.eSQLFieldType.Int64, FieldTypeConverter.GetFieldType("System.Int64"));
            Assert.Equal(SQLTableField.eSQLFieldType.Byte, FieldTypeConverter.GetFieldType("System.SByte"));
            Assert.Equal(SQLTableField.eSQLFieldType.Unknown, FieldTypeConverter.GetFieldType("System.Guid"));
            Assert.Equal(false, FieldTypeConverter.ConvertValue("0", SQLTableField.eSQLFieldType.Boolean));
            Assert.Equal(true, FieldTypeConverter.ConvertValue("1", SQLTableField.eSQLFieldType.Boolean));
            Assert.Equal(true, FieldTypeConverter.ConvertValue("-1", SQLTableField.eSQLFieldType.Boolean));
            Assert.Equal(false, FieldTypeConverter.ConvertValue("False", SQLTableField.eSQLFieldType.Boolean));
            Assert.Throws<FormatException>(() => FieldTypeConverter.ConvertValue("2", SQLTableField.eSQLFieldType.Boolean));
            Assert.Equal(42, FieldTypeConverter.ConvertValue("42", SQLTableField.eSQLFieldType.Int32));
            Assert.Equal(5000000000L, FieldTypeConverter.ConvertValue("5000000000", SQLTableField.eSQLFieldType.Int64));
            // Date-only ISO text converts to midnight of that day.
            Assert.Equal(new DateTime(2026, 12, 11), FieldTypeConverter.ConvertValue("2026-12-11", SQLTableField.eSQLFieldType.DateTime));
            Assert.Equal("42", FieldTypeConverter.ConvertValue("42", SQLTableField.eSQLFieldType.Text));
        }

        [Fact]
        public void OraclePasswordsAreHidden() {
            // The password is masked with asterisks, and a string with no Password part is left
            // exactly as it was.
            OracleMixedWrapper wrapper = new OracleMixedWrapper();
            string connectionString = "Data Source=invoices;User Id=evaluator;Password=secret";
            wrapper.HidePassword(ref connectionString);
            Assert.Contains("*****", connectionString);
            Assert.DoesNotContain("secret", connectionString);
            string withoutPassword = "Data Source=invoices;User Id=evaluator";
            wrapper.HidePassword(ref withoutPassword);
            Assert.Equal("Data Source=invoices;User Id=evaluator", withoutPassword);
        }
    }
}
