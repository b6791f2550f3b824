using MeldaVik.Interfaces;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdFigures;

namespace MeldaVik.Model
{
    /// <summary>
    /// Info view of a vdArc. Edits go straight to the wrapped arc.
    /// </summary>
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
        /// Finds the midpoint of the chord, takes the direction from the centre through it, and
        /// scales that by Radius to get a point out from the centre.
        /// </summary>
        public override gPoint AnchorPoint
        {
            get
            {
                var point = ((gPoint)_arc.getEndPoint() + _arc.getStartPoint()) / 2.0;
                var vec = new Vector(_arc.Center, point);
                return _arc.Center + (gPoint)(vec * Radius);
            }
        }

        public double Radius
        {
            get => _arc.Radius;
            // The arc is invalidated before the radius changes so its old extent is redrawn, then
            // updated at the new size.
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
