// Stand-in for the CSV library LINQtoCSV (not served here): the file description that 008_obmenoPaL sets.
using System.Globalization;

namespace LINQtoCSV
{
    /// <summary>
    /// How a CSV file is laid out: separator, header line, which properties are columns, number culture.
    /// </summary>
    public class CsvFileDescription
    {
        public char SeparatorChar { get; set; } = ',';

        /// <summary>True: the first line holds the column (property) names.</summary>
        public bool FirstLineHasColumnNames { get; set; } = true;

        /// <summary>True: only properties with [CsvColumn] are columns; else all public properties.</summary>
        public bool EnforceCsvColumnAttribute { get; set; }

        /// <summary>Culture of the numbers in the file.</summary>
        public CultureInfo FileCultureInfo { get; set; } = CultureInfo.CurrentCulture;

        /// <summary>True: fields beyond the known columns are skipped; else such a row is an error.</summary>
        public bool IgnoreUnknownColumns { get; set; }
    }
}
