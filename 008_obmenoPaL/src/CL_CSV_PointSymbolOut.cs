using System;

using LINQtoCSV;

namespace obmeno.PaL
{
    /// <summary>
    /// Short output record with five fields; symbol and scale are left out, unlike
    /// CL_CSV_PointSymbolOutComplett.
    /// </summary>
    public class CL_CSV_PointSymbolOut
    {
        [CsvColumnAttribute(FieldIndex = 1)]
        public String id { get; set; }

        [CsvColumnAttribute(FieldIndex = 2)]
        public Double pX { get; set; }

        [CsvColumnAttribute(FieldIndex = 3)]
        public Double pY { get; set; }

        [CsvColumnAttribute(FieldIndex = 4)]
        public Double pZ { get; set; }

        [CsvColumnAttribute(FieldIndex = 5)]
        public String layer { get; set; }
    }

    /// <summary>
    /// 09.02.2022: kompletter Datenumfang für PoLa_6
    /// </summary>
    public class CL_CSV_PointSymbolOutComplett
    {
        /// <summary>
        /// Keep these indexes aligned with CL_CSV_PointKooAll so a written file can be read back as
        /// points with layer, symbol and scale.
        /// </summary>
        [CsvColumnAttribute(FieldIndex = 1)]
        public String id { get; set; }

        [CsvColumnAttribute(FieldIndex = 2)]
        public Double pX { get; set; }

        [CsvColumnAttribute(FieldIndex = 3)]
        public Double pY { get; set; }

        [CsvColumnAttribute(FieldIndex = 4)]
        public Double pZ { get; set; }

        [CsvColumnAttribute(FieldIndex = 5)]
        public String layer { get; set; }

        [CsvColumnAttribute(FieldIndex = 6)]
        public String symbol_type { get; set; }

        [CsvColumnAttribute(FieldIndex = 7)]
        public Double scale { get; set; }
    }
}
