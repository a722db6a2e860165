/*
 * These are the FoX-side types. A query is only its statement text, and a record set only the
 * DataTable that a query fills. The adapter loads a configuration set, and a Connection keeps its
 * name, connection string and kind until it builds its mFoX.DatabaseWrapper.
 */
using System.Data;

namespace FoX {
    internal class SQLQuery {
        internal string statement;

        internal SQLQuery(string statement) {
            this.statement = statement;
        }
    }

    internal class SQLRecordSet {
        /// <summary>
        /// Stays null until DatabaseTableBase.ExecuteQuery sets it, and each query replaces the
        /// table rather than adding to it.
        /// </summary>
        internal DataTable table;
    }

    internal partial class ConfigurationSetManaged {
        private static bool resolverInstalled;
    }

    internal partial class ConfigurationSetAdapter {
        internal string configSetName = string.Empty;

        internal void Load(string configSetPath, string activeConfigSet) {
            ConfigurationSetManaged.InstallAssemblyResolver();
            ConfigurationSetManaged.Create().Load(configSetPath, activeConfigSet);
            configSetName = activeConfigSet;
        }
    }

    internal partial class Connection {
        private string name;
        private string connectionString;
        private eConnectionType connectionType;
        private eInitializationState initializationState;
        private mFoX.DatabaseWrapper database;

        internal Connection(string name, string connectionString, eConnectionType connectionType) {
            this.name = name;
            this.connectionString = connectionString;
            this.connectionType = connectionType;
            initializationState = eInitializationState.NotInitialized;
        }

        private void EnsureDatabase() {
            if (database == null) {
                // The wrapper is built only once, so later changes to connectionString or
                // connectionType don't reach an existing wrapper; the cast keeps the enum's
                // number, so the FoX and mFoX kinds must match value for value.
                database = new mFoX.DatabaseWrapper(connectionString, (mFoX.eConnectionType)connectionType);
            }
        }
    }
}
