/*
 * CSV point record with five columns in FieldIndex order: a code, X, Y and Z as numbers, and a
 * layer name as text.
 */
using LINQtoCSV;

namespace obmeno.PaL
{
    class CL_CSV_PointKooLong
    {
        [CsvColumn(FieldIndex = 1)]
        public string code { get; set; }
        [CsvColumn(FieldIndex = 2)]
        public double pX { get; set; }
        [CsvColumn(FieldIndex = 3)]
        public double pY { get; set; }
        [CsvColumn(FieldIndex = 4)]
        public double pZ { get; set; }
        [CsvColumn(FieldIndex = 5)]
        public string layer { get; set; }
    }
}
