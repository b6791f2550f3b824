/*
 * Maps one CSV point row onto seven properties: number, three coordinates, then layer, code and
 * description, with LINQtoCSV placing each column by its FieldIndex.
 */
using System;

using LINQtoCSV;

namespace obmeno.PaL
{
    class CL_CSV_PointKooPaL
    {
        /// <summary>
        /// The indexes run from 1 to 7 with no gaps, so changing one moves that column within the
        /// row.
        /// </summary>
        [CsvColumnAttribute(FieldIndex = 1)]
        public String PointNr {get;set;}

        [CsvColumnAttribute(FieldIndex = 2)]
        public Double pX { get; set; }

        [CsvColumnAttribute(FieldIndex = 3)]
        public Double pY { get; set; }

        [CsvColumnAttribute(FieldIndex = 4)]
        public Double pZ { get; set; }

        [CsvColumnAttribute(FieldIndex = 5)]
        public String layer { get; set; }

        [CsvColumnAttribute(FieldIndex = 6)]
        public String code { get; set; }

        [CsvColumnAttribute(FieldIndex = 7)]
        public String description { get; set; }
    }
}
