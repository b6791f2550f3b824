/*
 * Describes a point symbol either by a file path or by a color and a bitmap.
 */
using Point = System.Drawing.Point;
using MeldaVik.Utilities;
using System.Drawing;

namespace MeldaVik.Model
{
    public class PointSymbolDef
    {
        public PointSymbolDef(string path)
        {
            Path = path;
        }

        /// <summary>
        /// Stores the bitmap returned by Images.ChangeBitmapColor and leaves Path null. The path
        /// constructor leaves Bitmap and Color null.
        /// </summary>
        public PointSymbolDef(Color color, Bitmap bitmap)
        {
            Color = color;
            Bitmap = Images.ChangeBitmapColor(bitmap, color);
        }

        public Bitmap Bitmap { get; set; }
        public Color? Color { get; set; }
        public string Path { get; set; }
    }
}
