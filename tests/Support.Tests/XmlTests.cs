/*
 * Writes a small settings object to a temporary XML file with Xml.Serialize, reads it back with
 * Xml.Deserialize and compares the values. It also checks the raw file text to see how a language
 * alias is written.
 */
using System.IO;
using obmeno.Util;
using OBMENO_Files.Utilities;
using OBMENO_LanguageManager;
using OBMENO_Styles.Themes;
using Xunit;

namespace Support.Tests
{
    public class XmlTests
    {
        /// <summary>
        /// Public, with public get/set properties, so the serializer can write and restore every
        /// value.
        /// </summary>
        public class SampleSettings
        {
            public Language Language { get; set; }
            public EThemes Theme { get; set; }
            public double InfoPanelWidth { get; set; }
            /// <summary>
            /// Set up at construction so the test can Add entries at once, and a read-back object
            /// starts with an empty dictionary.
            /// </summary>
            public SerializableDictionary<int, string> Entries { get; set; } = new SerializableDictionary<int, string>();
        }

        [Fact]
        public void Serialize_WritesSettingsThatDeserializeReadsBack()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
            // 400.5 is exactly representable in binary, so the exact double comparison below
            // cannot fail through rounding.
            var settings = new SampleSettings { Language = Language.EN, Theme = EThemes.OBMENO_Colorful, InfoPanelWidth = 400.5 };
            settings.Entries.Add(3, "P3");
            settings.Entries.Add(7, "P7");
            try
            {
                Xml.Serialize(path, settings);
                SampleSettings read = Xml.Deserialize<SampleSettings>(path);

                // An alias spelling is written under the full name of its language.
                Assert.Contains("<Language>English</Language>", File.ReadAllText(path));
                Assert.Equal(Language.English, read.Language);
                Assert.Equal(EThemes.OBMENO_Colorful, read.Theme);
                Assert.Equal(400.5, read.InfoPanelWidth);
                // Keys are expected in insertion order, 3 then 7.
                Assert.Equal(new[] { 3, 7 }, read.Entries.Keys);
                Assert.Equal("P7", read.Entries[7]);
            }
            finally
            {
                // Runs even when an assertion fails, so the temporary file is always removed.
                File.Delete(path);
            }
        }
    }
}
