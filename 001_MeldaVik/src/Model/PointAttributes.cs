/*
 * Immutable holder for a Name flag and a Height flag, each with its own color, plus an attributes
 * height, all fixed at construction.
 */
using System.Drawing;
using System.Windows.Markup;
using MeldaVik.Utilities;

namespace MeldaVik.Model
{
    public class PointAttributes
    {
        public PointAttributes(bool name, Color nameColor, bool height, Color heightColor, double attributesHeight)
        {
            Name = name;
            NameColor = nameColor;
            Height = height;
            HeightColor = heightColor;
            AttributesHeight = attributesHeight;
        }

        public bool Name { get; }
        public Color NameColor { get; }
        public bool Height { get; }
        public Color HeightColor { get; }
        public double AttributesHeight { get; }
    }
}
