// Stand-in for the CSV library LINQtoCSV (not served here): reads and writes CSV files as objects of a record
// class, with only the calls that 008_obmenoPaL makes (Read<T>(file, description), Write(values, file, description)).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace LINQtoCSV
{
    /// <summary>
    /// Reads and writes CSV files as objects of a record class, finding the columns by reflection
    /// in Columns and ordering them by FieldIndex. Read returns a lazy CsvRows that opens the file
    /// again on each enumeration. Each line is split by Split, and Parse converts the fields with
    /// the file culture. Write turns values into text with Format and wraps them with Quote.
    /// </summary>
    public class CsvContext
    {
        /// <summary>
        /// Reads the file lazily: every enumeration opens the file again, so format errors of data rows
        /// surface when the result is enumerated. Empty lines are skipped; a row shorter than the record
        /// leaves the remaining properties unset; an empty field leaves a string null and a number 0.
        /// </summary>
        public IEnumerable<T> Read<T>(string fileName, CsvFileDescription fileDescription) where T : class, new()
        {
            if (!File.Exists(fileName))
                throw new FileNotFoundException("CSV-Datei nicht gefunden: " + fileName, fileName);
            return new CsvRows<T>(fileName, fileDescription);
        }

        /// <summary>
        /// Writes one line per value (the file is created or overwritten), fields in column order, numbers in
        /// the file culture, with a header line when FirstLineHasColumnNames is set.
        /// </summary>
        public void Write<T>(IEnumerable<T> values, string fileName, CsvFileDescription fileDescription)
        {
            List<MemberInfo> columns = Columns(typeof(T), fileDescription);
            char separator = fileDescription.SeparatorChar;
            using (var writer = new StreamWriter(fileName, false, new UTF8Encoding(false)))
            {
                if (fileDescription.FirstLineHasColumnNames)
                    writer.WriteLine(string.Join(separator.ToString(), columns.Select(c => Quote(c.Name, separator))));
                foreach (T value in values)
                {
                    IEnumerable<string> fields = columns.Select(c => Quote(Format(GetValue(c, value), fileDescription.FileCultureInfo), separator));
                    writer.WriteLine(string.Join(separator.ToString(), fields));
                }
            }
        }

        private sealed class CsvRows<T> : IEnumerable<T> where T : class, new()
        {
            private readonly string m_FileName;
            private readonly CsvFileDescription m_Description;

            public CsvRows(string fileName, CsvFileDescription description)
            {
                m_FileName = fileName;
                m_Description = description;
            }

            public IEnumerator<T> GetEnumerator()
            {
                List<MemberInfo> columns = Columns(typeof(T), m_Description);
                using (var reader = new StreamReader(m_FileName, Encoding.UTF8, true))
                {
                    string line;
                    int lineNo = 0;
                    bool header = m_Description.FirstLineHasColumnNames;
                    while ((line = reader.ReadLine()) != null)
                    {
                        lineNo++;
                        if (line.Length == 0)
                            continue;
                        List<string> fields = Split(line, m_Description.SeparatorChar);
                        if (header)
                        {
                            // the header names the columns: map them by property name
                            header = false;
                            columns = fields.Select(name => columns.FirstOrDefault(c => c.Name == name?.Trim())).ToList();
                            continue;
                        }
                        var item = new T();
                        for (int i = 0; i < fields.Count; i++)
                        {
                            MemberInfo column = i < columns.Count ? columns[i] : null;
                            if (column == null)
                            {
                                if (m_Description.IgnoreUnknownColumns)
                                    continue;
                                // A row with more fields than columns throws a FormatException at
                                // once in this stub; LINQtoCSV throws its own
                                // TooManyDataFieldsException and gathers data errors into an
                                // AggregatedException.
                                throw new FormatException($"Zeile {lineNo} in {m_FileName} hat mehr Felder ({fields.Count}) als Spalten ({columns.Count(c => c != null)}).");
                            }
                            SetValue(column, item, Parse(fields[i], MemberType(column), m_Description.FileCultureInfo, lineNo, column.Name));
                        }
                        yield return item;
                    }
                }
            }

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }

        private static List<MemberInfo> Columns(Type type, CsvFileDescription fileDescription)
        {
            var members = type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Cast<MemberInfo>()
                .Concat(type.GetFields(BindingFlags.Public | BindingFlags.Instance));
            // Two members with the same FieldIndex pass here without error, in an order that is
            // not fixed; LINQtoCSV throws a DuplicateFieldIndexException.
            return members
                .Select(m => new { Member = m, Column = m.GetCustomAttribute<CsvColumnAttribute>() })
                .Where(m => m.Column != null || !fileDescription.EnforceCsvColumnAttribute)
                .OrderBy(m => m.Column?.FieldIndex ?? int.MaxValue)
                .Select(m => m.Member)
                .ToList();
        }

        /// <summary>
        /// Splits a line at the separator; a field in double quotes may hold the separator, "" stands for ".
        /// </summary>
        private static List<string> Split(string line, char separator)
        {
            var fields = new List<string>();
            var field = new StringBuilder();
            bool quoted = false, wasQuoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (quoted)
                {
                    if (c == '"' && i + 1 < line.Length && line[i + 1] == '"') { field.Append('"'); i++; }
                    else if (c == '"') quoted = false;
                    else field.Append(c);
                }
                else if (c == '"' && field.ToString().Trim().Length == 0) { field.Clear(); quoted = wasQuoted = true; }
                else if (c == separator) { fields.Add(Field(field, wasQuoted)); field.Clear(); wasQuoted = false; }
                else if (!(wasQuoted && char.IsWhiteSpace(c))) field.Append(c);
            }
            fields.Add(Field(field, wasQuoted));
            return fields;
        }

        private static string Field(StringBuilder field, bool wasQuoted)
        {
            return field.Length == 0 && !wasQuoted ? null : field.ToString();
        }

        private static object Parse(string value, Type type, CultureInfo culture, int lineNo, string name)
        {
            if (value == null || type == typeof(string))
                return value;
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            try
            {
                if (target == typeof(double) || target == typeof(float) || target == typeof(decimal))
                    return Convert.ChangeType(double.Parse(value, NumberStyles.Float | NumberStyles.AllowThousands, culture), target, culture);
                return Convert.ChangeType(value.Trim(), target, culture);
            }
            catch (Exception e) when (e is FormatException || e is OverflowException || e is InvalidCastException)
            {
                throw new FormatException($"Wert \"{value}\" in Zeile {lineNo} passt nicht zu Spalte \"{name}\" vom Typ {target.Name}.", e);
            }
        }

        private static string Format(object value, CultureInfo culture)
        {
            return value is IFormattable formattable ? formattable.ToString(null, culture) : value?.ToString();
        }

        /// <summary>
        /// A field holding the separator, a quote or a line break is written in quotes.
        /// </summary>
        private static string Quote(string value, char separator)
        {
            if (value == null || value.IndexOfAny(new[] { separator, '"', '\r', '\n' }) < 0)
                return value;
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }

        private static Type MemberType(MemberInfo member)
        {
            return member is PropertyInfo property ? property.PropertyType : ((FieldInfo)member).FieldType;
        }

        private static object GetValue(MemberInfo member, object item)
        {
            return member is PropertyInfo property ? property.GetValue(item) : ((FieldInfo)member).GetValue(item);
        }

        private static void SetValue(MemberInfo member, object item, object value)
        {
            if (member is PropertyInfo property)
                property.SetValue(item, value);
            else
                ((FieldInfo)member).SetValue(item, value);
        }
    }
}
