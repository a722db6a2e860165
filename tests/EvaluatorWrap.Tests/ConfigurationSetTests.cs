/*
 * Checks that settings edited through ConfigurationSetAdapter survive Save, Unload and a fresh
 * Load, with renames and deletes applied.
 */
using System.IO;
using FoX;
using Xunit;

namespace EvaluatorWrap.Tests {
    public class ConfigurationSetTests {
        [Fact]
        public void EditedSettingsAreSavedAndKeptAcrossLoads() {
            string folder = Directory.CreateTempSubdirectory().FullName;
            ConfigurationSetAdapter adapter = new ConfigurationSetAdapter();
            adapter.Load(folder, "Production");
            // The overloads without an index store their setting under index 0, as the expected
            // lines show.
            adapter.SetSettingDefault("Locators", "Amount", "Threshold", "10");
            adapter.SetSettingValue("Locators", "Amount", "Threshold", "20");
            adapter.SetSettingDefault("Locators", "Date", "Format", 1, "dd.MM.yyyy");
            adapter.SetSettingValue("Locators", "Date", "Format", 1, "yyyy-MM-dd");
            adapter.SetSettingValue("Locators", "Date", "Format", "MM/dd/yyyy");
            adapter.RenameObject("Locators", "Amount", "Total");
            adapter.RenameProperty("Locators", "Threshold", "Limit");
            adapter.DeleteObject("Locators", "Date", 1);
            // After both deletes every Date entry is gone, which leaves only the two renamed
            // Amount lines.
            adapter.DeleteObject("Locators", "Date");
            adapter.Save();
            adapter.Unload();
            // Loading and saving again with no edits must write the file back unchanged.
            adapter.Load(folder, "Production");
            adapter.Save();
            adapter.Unload();
            // Each line reads group, object, property, index, configuration set (empty for a
            // default) and value.
            string[] expected = new string[] { "Locators\tTotal\tLimit\t0\t\t10", "Locators\tTotal\tLimit\t0\tProduction\t20" };
            Assert.Equal(expected, File.ReadAllLines(Path.Combine(folder, "Transformation.txt")));
        }
    }
}
