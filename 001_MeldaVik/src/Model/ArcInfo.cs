/*
 * Wraps a vdArc for the info panel. The center is the position, radius edits refresh the display,
 * and length and area come from the arc.
 */
using MeldaVik.Interfaces;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdFigures;

namespace MeldaVik.Model
{
    public class ArcInfo : InfoObject, ICurveInfo
    {
        private readonly vdArc _arc;

        public ArcInfo(vdArc arc) : base(arc)
        {
            _arc = arc;
        }

        public override gPoint ActualCoordinates
        {
            get => _arc.Center;
            protected set => _arc.Center = value;
        }

        /// <summary>
        /// The point on the arc halfway between its start and end angles.
        /// </summary>
        public override gPoint AnchorPoint
        {
            get
            {
                // Adding 2π before the modulo keeps the sweep in [0, 2π) when the arc crosses
                // zero. For example, start 3π/2 and end π/2 give a sweep of π and an anchor at
                // angle 2π, on the positive x side.
                var sweep = (_arc.EndAngle - _arc.StartAngle + 2 * Math.PI) % (2 * Math.PI);
                return _arc.Center.Polar(_arc.StartAngle + sweep / 2, Radius);
            }
        }

        public double Radius
        {
            get => _arc.Radius;
            set
            {
                InvalidateFigure();
                _arc.Radius = value;
                UpdateFigure();
            }
        }

        public double Length => _arc.Length();

        public double Area => _arc.Area();
    }
}
