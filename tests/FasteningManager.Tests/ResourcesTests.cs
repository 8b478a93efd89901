/*
 * Checks the localized texts in two ways. Switching culture through LanguageService changes what
 * the generated Resources class returns and saves the chosen language in ConfigService. The resx
 * files on disk must hold a non-blank value for every string property of Resources, with the same
 * format placeholders in both languages. Resources.Culture is restored afterwards, and both tests
 * are kept out of parallel runs.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using FasteningManager.Resources.Config;
using FasteningManager.Resources.Lang;
using Xunit;

namespace FasteningManager.Tests
{
    using Resources = FasteningManager.Resources.Properties.Resources;

    /// <summary>
    /// Resources.Culture is process-wide, so these tests do not run beside others.
    /// </summary>
    [CollectionDefinition(nameof(ResourcesTests), DisableParallelization = true)]
    public class ResourcesTestsCollection { }

    [Collection(nameof(ResourcesTests))]
    public class ResourcesTests
    {
        [Fact]
        public void ChangeCulture_SwitchesMessagesAndSavesLanguage()
        {
            // Saved so that the finally block can put the process-wide culture back for later
            // tests.
            var before = Resources.Culture;
            try
            {
                LanguageService.Current.ChangeCulture("ja");
                Assert.Equal("選択したデータを削除しますか？", Resources.DeleteQuestion);
                // TighteningColShutoff takes the unit as its {0} argument.
                Assert.Equal("締付設定トルク[N.m]", string.Format(Resources.TighteningColShutoff, "N.m"));
                Assert.Equal("ja", ConfigService.Current["Language"]);

                LanguageService.Current.ChangeCulture("en");
                Assert.Equal("Delete the selected data?", Resources.DeleteQuestion);
                Assert.Equal("Set torque [N.m]", string.Format(Resources.TighteningColShutoff, "N.m"));
                Assert.Equal("en", ConfigService.Current["Language"]);
            }
            finally
            {
                // Only the culture is restored. The Language entry in ConfigService stays at "en".
                Resources.Culture = before;
            }
        }

        [Fact]
        public void EveryDesignerKeyHasTextInBothResxFiles()
        {
            // Only string properties are kept, so Culture and ResourceManager on the designer
            // class are left out. The names are sorted so they can be compared as sequences.
            var keys = typeof(Resources).GetProperties(BindingFlags.Public | BindingFlags.Static)
                .Where(p => p.PropertyType == typeof(string)).Select(p => p.Name).OrderBy(x => x).ToList();
            // The search walks up from the test output folder until a folder holding
            // FasteningManager.Resources is found. It relies on the tests running somewhere below
            // the source tree.
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "FasteningManager.Resources")))
                dir = dir.Parent;
            var props = Path.Combine(dir.FullName, "FasteningManager.Resources", "src", "Properties");
            // Each data element's name maps to its value. A name listed twice would make
            // ToDictionary throw.
            var en = XDocument.Load(Path.Combine(props, "Resources.resx")).Root.Elements("data")
                .ToDictionary(x => (string)x.Attribute("name"), x => (string)x.Element("value"));
            var ja = XDocument.Load(Path.Combine(props, "Resources.ja.resx")).Root.Elements("data")
                .ToDictionary(x => (string)x.Attribute("name"), x => (string)x.Element("value"));

            // Sorted key lists must match exactly, so an entry missing from either the class or
            // the file fails here.
            Assert.Equal(keys, en.Keys.OrderBy(x => x));
            Assert.Equal(keys, ja.Keys.OrderBy(x => x));
            foreach (var key in keys)
            {
                // The key is passed as the message so that a failure names the blank entry.
                Assert.False(string.IsNullOrWhiteSpace(en[key]), key);
                Assert.False(string.IsNullOrWhiteSpace(ja[key]), key);
                // Both languages must leave string.Format the same placeholders.
                Assert.Equal(Regex.Matches(en[key], @"\{\d+\}").Select(m => m.Value).OrderBy(x => x),
                    Regex.Matches(ja[key], @"\{\d+\}").Select(m => m.Value).OrderBy(x => x));
            }
        }
    }
}
