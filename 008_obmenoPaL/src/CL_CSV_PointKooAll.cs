/*
 * Maps one CSV point record to properties through LINQtoCSV. The FieldIndex attributes give each
 * property its column position: the code comes first, then X, Y and Z read as numbers, then the
 * layer and five further columns kept as raw text.
 */
using LINQtoCSV;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdFigures;

using aldenor.GEO;
using aldenor.VDRAW;

namespace obmeno.PaL
{
    class CL_CSV_PointKooAll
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
        [CsvColumn(FieldIndex = 6)]
        public string symbol_type { get; set; }
        [CsvColumn(FieldIndex = 7)]
        public string scale_width { get; set; }
        [CsvColumn(FieldIndex = 8)]
        public string linecolor { get; set; }
        [CsvColumn(FieldIndex = 9)]
        public string closed { get; set; }
        [CsvColumn(FieldIndex = 10)]
        public string isArea { get; set; }
    }
}
