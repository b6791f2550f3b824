using System.Drawing;

namespace MeldaVik.Utilities
{
    public static class Images
    {
        /// <summary>
        /// Copy of the bitmap in which every pixel that is not fully transparent takes the given colour; its
        /// alpha is kept, so the symbol's shape and smooth edges stay as they are.
        /// </summary>
        public static Bitmap ChangeBitmapColor(Bitmap bitmap, Color color)
        {
            Bitmap result = new(bitmap.Width, bitmap.Height);
            for (int x = 0; x < bitmap.Width; x++)
            {
                for (int y = 0; y < bitmap.Height; y++)
                {
                    Color pixel = bitmap.GetPixel(x, y);
                    result.SetPixel(x, y, pixel.A == 0 ? pixel : Color.FromArgb(pixel.A, color.R, color.G, color.B));
                }
            }
            return result;
        }
    }
}
