using System.IO;
using System.Text.RegularExpressions;
using MeldaVik.Model;
using MeldaVik.Tests.Helpers;
using MeldaVik.Utilities;
using OBMENO_LanguageManager;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using Xunit;

namespace MeldaVik.Tests
{
    public class ResourceTests
    {
        private static readonly string Source = Path.Combine(Repository(AppDomain.CurrentDomain.BaseDirectory), "001_MeldaVik", "src");

        /// <summary>
        /// This climbs parent folders until one holds 001_MeldaVik. If none does, the climb reaches
        /// the root, GetDirectoryName yields null and Path.Combine throws.
        /// </summary>
        private static string Repository(string dir) =>
            Directory.Exists(Path.Combine(dir, "001_MeldaVik")) ? dir : Repository(Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar)));

        /// <summary>
        /// Only 2 to 4 digit numbers inside group 1 count. For "ShowMessage(1, 2345, x)" this gives
        /// just 2345; single digits and 5+ digit numbers are ignored.
        /// </summary>
        private static IEnumerable<int> Numbers(string text, string pattern) =>
            Regex.Matches(text, pattern).Cast<Match>().SelectMany(m => Regex.Matches(m.Groups[1].Value, @"\b\d{2,4}\b").Cast<Match>()).Select(n => int.Parse(n.Value));

        [Fact]
        public void Every_text_key_of_001_has_a_German_and_an_English_text()
        {
            // the keys of the views ({cc:Text N}), of GetText(N) and GetText(ObmenoLanguageKeys.X), of the messages shown
            // by key (ShowMessage, RunFileJob) and of the attribute names (Tools.GetTranslationId)
            var keys = new SortedSet<int>();
            foreach (string file in Directory.GetFiles(Source, "*.xaml", SearchOption.AllDirectories))
                keys.UnionWith(Numbers(File.ReadAllText(file), @"\{cc:Text (\d+)\}"));
            foreach (string file in Directory.GetFiles(Source, "*.cs", SearchOption.AllDirectories))
            {
                string code = File.ReadAllText(file);
                // The ShowMessage pattern takes everything up to ");", so any 2 to 4 digit literal
                // among the arguments is taken as a key.
                keys.UnionWith(Numbers(code, @"GetText\((\d+)\)").Concat(Numbers(code, @"ShowMessage\(([^;]*)\);"))
                    .Concat(Numbers(code, @"RunFileJob\(\(\)[^;]*,\s*(\d+)\)")));
                // Each W... name is looked up as a static field of ObmenoLanguageKeys. A name with
                // no such field makes GetField return null, and the test stops with an exception
                // instead of reporting a missing key.
                keys.UnionWith(Regex.Matches(code, @"GetText\((W[A-Z_]+)\)").Cast<Match>()
                    .Select(m => (int)typeof(ObmenoLanguageKeys).GetField(m.Groups[1].Value).GetValue(null)));
            }
            keys.UnionWith(Enum.GetValues(typeof(PALManagerEnums.Attributes)).Cast<PALManagerEnums.Attributes>().Select(Tools.GetTranslationId));
            keys.UnionWith(Enum.GetValues(typeof(MengenAttributes)).Cast<MengenAttributes>().Select(Tools.GetTranslationId));
            // The lower bound makes a scan that finds next to nothing, for instance under a wrong
            // Source folder, fail here and not pass as "nothing missing".
            Assert.True(keys.Count > 300);

            // the table as the language manager reads it: key, German, English, ...
            var texts = new Dictionary<int, string[]>();
            // The first tab-separated column is the key. Empty lines and lines starting with '#'
            // are skipped, and a later row with the same key replaces an earlier one.
            using (var reader = new StreamReader(typeof(ObmenoLanguageManager).Assembly.GetManifestResourceStream("OBMENO_LanguageManager.Texts.tsv")))
                for (string line; (line = reader.ReadLine()) != null;)
                    if (line.Length > 0 && line[0] != '#')
                        texts[int.Parse(line.Split('\t')[0])] = line.Split('\t');
            // A key counts as missing if it has no row, its row has fewer than three columns, or
            // the German or English column is blank after trimming.
            var missing = keys.Where(k => !texts.TryGetValue(k, out string[] t) || t.Length < 3 || t[1].Trim().Length == 0 || t[2].Trim().Length == 0).ToList();
            Assert.Empty(missing);
        }

        [Fact]
        public void Every_standard_point_symbol_is_shipped_and_placed_with_its_number_attribute()
        {
            // the table App.InitPointSymbolCollection makes; each drawing inserted as InsertPoint inserts it
            var symbols = App.Current.PointSymbolCollection;
            var doc = new vdDocument();
            // The default symbol is appended so it is checked even when it is not among Items.
            foreach (var symbol in symbols.Items.Values.Append(symbols.DefaultSymbol))
            {
                // Symbol paths in the table use backslashes; they are turned into the platform
                // separator before the file check.
                string file = Path.Combine(Source, symbol.PathRelative_Symbol.Replace('\\', Path.DirectorySeparatorChar));
                Assert.True(File.Exists(file), file);
                var handle = VdTools.InsertBlock(doc, file, new gPoint(), symbol.Scale, 0, symbol.Layername, string.Empty);
                var insert = Assert.IsType<vdInsert>(doc.FindFromHandle(handle, typeof(vdInsert)));
                Assert.Contains(insert.Attributes.Cast<vdAttrib>(), a => a.TagString == "NR");
            }
        }
    }
}
