// Stand-in for the CSV library LINQtoCSV (not served here): the column attribute, with only the
// FieldIndex that 008_obmenoPaL sets.
using System;

namespace LINQtoCSV
{
    /// <summary>
    /// Marks a property as a CSV column; the columns of a row are taken in ascending FieldIndex.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public class CsvColumnAttribute : Attribute
    {
        public int FieldIndex { get; set; } = int.MaxValue;
    }
}
