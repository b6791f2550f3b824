using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;

namespace OBMENO_LanguageManager
{
    /// <summary>
    /// Gives the interface texts by number in the current language. The texts come from the table Texts.tsv
    /// that is built into this assembly: one row per key, "key TAB German TAB English", optionally followed by
    /// "TAB French TAB Polish TAB Czech TAB Italian" (the order of Language). The language is global (static
    /// CurrentLanguage); a language without its own column, or with an empty one, gets the English text.
    /// </summary>
    public class ObmenoLanguageManager
    {
        private const string TextTableName = "OBMENO_LanguageManager.Texts.tsv";

        private static ObmenoLanguageManager _instance;

        private readonly Dictionary<int, string[]> _texts;

        internal ObmenoLanguageManager()
        {
            _texts = ReadTextTable();
        }

        /// <summary>
        /// Language of the texts that GetText returns, for every manager.
        /// </summary>
        public static Language CurrentLanguage { get; set; } = Language.German;

        /// <summary>
        /// Creates the manager of the application once; later calls return the same manager. The texts are
        /// not taken from the application, so a host without a WPF Application (the setup's bootstrapper)
        /// may pass Application.Current even when it is null.
        /// </summary>
        public static ObmenoLanguageManager Initialize(Application application)
        {
            return _instance ??= new ObmenoLanguageManager();
        }

        /// <summary>
        /// The text of the key in the current language. A key missing from the table throws
        /// KeyNotFoundException, so a missing text shows at once.
        /// </summary>
        public string GetText(int key)
        {
            if (!_texts.TryGetValue(key, out string[] texts))
                throw new KeyNotFoundException($"Text {key} is not in the text table.");

            int column = (int)CurrentLanguage;
            return column < texts.Length && texts[column].Length > 0 ? texts[column] : texts[1];
        }

        private static Dictionary<int, string[]> ReadTextTable()
        {
            var texts = new Dictionary<int, string[]>();

            using (Stream stream = typeof(ObmenoLanguageManager).Assembly.GetManifestResourceStream(TextTableName))
            using (var reader = new StreamReader(stream, Encoding.UTF8))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // Empty lines and lines starting with '#' are comments.
                    if (line.Length == 0 || line[0] == '#')
                        continue;

                    string[] columns = line.Split('\t');
                    texts.Add(int.Parse(columns[0]), columns.Skip(1).ToArray());
                }
            }

            return texts;
        }
    }
}
