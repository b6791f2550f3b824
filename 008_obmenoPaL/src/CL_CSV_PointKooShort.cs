/*
 * Smallest CSV point record: a code column followed by the X, Y and Z coordinates, mapped by
 * FieldIndex in that order.
 */
using LINQtoCSV;

namespace obmeno.PaL
{
    class CL_CSV_PointKooShort
    {
        [CsvColumn(FieldIndex = 1)]
        public string code { get; set; }
        [CsvColumn(FieldIndex = 2)]
        public double pX { get; set; }
        [CsvColumn(FieldIndex = 3)]
        public double pY { get; set; }
        [CsvColumn(FieldIndex = 4)]
        public double pZ { get; set; }
    }
}
