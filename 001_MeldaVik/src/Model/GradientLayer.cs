/*
 * Describes one elevation band from From to To with its color. The color is kept as a WPF brush
 * and, when one is given, as a System.Drawing color.
 */
using MeldaVik.Utilities;
using System.Windows.Media;

namespace MeldaVik.Model
{
    public class GradientLayer
    {
        private readonly System.Drawing.Color _color;

        #region Constructors

        public GradientLayer(double from, double to, SolidColorBrush colorBrush)
        {
            From = from;
            To = to;
            ColorBrush = colorBrush;
        }

        public GradientLayer(double from, double to, System.Drawing.Color color)
        {
            From = from;
            To = to;
            _color = color;
            ColorBrush = Tools.ConvertToSolidColorBrush(color);
        }

        #endregion Constructors

        #region Properties

        public double From { get; set; }

        public double To { get; set; }

        public SolidColorBrush ColorBrush { get; set; }

        /// <summary>
        /// A layer built from a brush has an empty _color, so Color converts the brush. A layer
        /// built from a Color keeps returning that color even if ColorBrush is replaced later.
        /// </summary>
        public System.Drawing.Color Color => !_color.IsEmpty
            ? _color
            : Tools.ConvertToSystemDrawingColor(ColorBrush);

        #endregion Properties
    }
}
