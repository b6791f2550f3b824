/*
 * Pairs a fixed line type name with a preview bitmap that can be replaced later.
 */
using System.Drawing;

namespace MeldaVik.Model
{
    public class LineType
    {
        public LineType(string name, Bitmap bitmap)
        {
            Name = name;
            Bitmap = bitmap;
        }

        public string Name { get; }
        public Bitmap Bitmap { get; set; }
    }
}
