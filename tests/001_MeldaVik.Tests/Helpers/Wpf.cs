// The few WPF types (PresentationCore, absent under Mono) that 001's linked files name, with only the members they use.
namespace System.Windows.Media
{
    public struct Color
    {
        public byte A, R, G, B;
        public static Color FromArgb(byte a, byte r, byte g, byte b) => new() { A = a, R = r, G = g, B = b };
    }

    public class SolidColorBrush(Color color)
    {
        public Color Color { get; set; } = color;
    }
}

namespace System.Windows.Media.Media3D
{
    public struct Vector3D(double x, double y, double z)
    {
        public double X = x, Y = y, Z = z;
        public static Vector3D CrossProduct(Vector3D a, Vector3D b) =>
            new(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
    }
}
