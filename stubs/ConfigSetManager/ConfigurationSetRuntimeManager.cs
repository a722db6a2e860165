// Stands in for Kofax's configuration-set manager, which no registry serves: it keeps the settings
// of a product in one plain text file under the config set path, a line a setting.
using System.Collections.Generic;
using System.IO;

namespace Kofax.Transformation.ConfigSetManager {
    public class ConfigurationSetRuntimeManager {
        private static ConfigurationSetRuntimeManager instance;
        private string path = string.Empty;
        private string activeConfigSet = string.Empty;
        private List<string[]> settings = new List<string[]>();

        public static ConfigurationSetRuntimeManager GetInstance() {
            if (instance == null) {
                instance = new ConfigurationSetRuntimeManager();
            }
            return instance;
        }

        public static void RemoveInstances() {
            instance = null;
        }

        public void Load(string product, string configSetPath, string activeConfigSet) {
            path = Path.Combine(configSetPath, product + ".txt");
            this.activeConfigSet = activeConfigSet;
            settings.Clear();
            if (File.Exists(path)) {
                foreach (string line in File.ReadAllLines(path)) {
                    settings.Add(line.Split('\t'));
                }
            }
        }

        public void SetSettingDefault(string group, string objectName, string propertyName, int index, string value) {
            SetSetting(value, group, objectName, propertyName, index.ToString(), string.Empty);
        }

        public void SetSettingValue(string group, string objectName, string propertyName, int index, string value) {
            SetSetting(value, group, objectName, propertyName, index.ToString(), activeConfigSet);
        }

        public void RenameObject(string group, string oldName, string newName) {
            Rename(group, 1, oldName, newName);
        }

        public void RenameProperty(string group, string oldName, string newName) {
            Rename(group, 2, oldName, newName);
        }

        public void DeleteObject(string group, string objectName, int index) {
            settings.RemoveAll(setting => setting[0] == group && setting[1] == objectName && setting[3] == index.ToString());
        }

        public void Save() {
            List<string> lines = new List<string>();
            foreach (string[] setting in settings) {
                lines.Add(string.Join("\t", setting));
            }
            File.WriteAllLines(path, lines);
        }

        private void SetSetting(string value, params string[] key) {
            string joinedKey = string.Join("\t", key);
            foreach (string[] setting in settings) {
                if (string.Join("\t", setting, 0, 5) == joinedKey) {
                    setting[5] = value;
                    return;
                }
            }
            settings.Add((joinedKey + "\t" + value).Split('\t'));
        }

        private void Rename(string group, int field, string oldName, string newName) {
            foreach (string[] setting in settings) {
                if (setting[0] == group && setting[field] == oldName) {
                    setting[field] = newName;
                }
            }
        }
    }
}
