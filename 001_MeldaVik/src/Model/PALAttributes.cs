/*
 * Flat set of attributes for one object: code, description, layer name, timestamps, coordinates,
 * precision, flags and width, plus an integer number and a drawing handle. Coordinates and flags
 * such as Closed and IsArea are kept as strings.
 */
using VectorDraw.Professional.vdObjects;

namespace MeldaVik.Model
{
    public class PALAttributes
    {
        public string Code { get; set; }
        public string Description { get; set; }
        public string Layername { get; set; }
        public string Attachment { get; set; }
        public string Symbol { get; set; }
        public string obmenoXDataID { get; set; }
        public string CreatedAt { get; set; }
        public string LastChangedAt { get; set; }
        public vdHandle Handle { get; set; }
        public int Number { get; set; }
        public string X { get; set; }
        public string Y { get; set; }
        public string Z { get; set; }
        public string Scale { get; set; }
        public string Precision { get; set; }
        public string DeviceInfo { get; set; }
        public string WGS84 { get; set; }
        public string Closed { get; set; }
        public string IsArea { get; set; }
        public string Width { get; set; }
    }
}
