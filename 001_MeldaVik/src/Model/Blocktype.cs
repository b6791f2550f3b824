/*
 * Groups loaded points under a named symbol and its bitmap. The point list is created once and
 * filled in place, Count mirrors it, and Active starts true.
 */
using OBMENO_Files.Model;
using System.Collections.Generic;
using System.Drawing;

namespace MeldaVik.Model
{
    public class BlockType
    {
        public bool Active { get; set; } = true;

        public BlockType(string name, Bitmap bitmap)
        {
            Name = name;
            Bitmap = bitmap;
            Points = new List<LoadedPoint>();
        }

        public string Name { get; }

        public List<LoadedPoint> Points { get; }

        public Bitmap Bitmap { get; }

        public int Count => Points.Count;
    }
}
