/*
 * Wraps a vdEllipse for the info panel. The center is the position, both axis lengths can be
 * edited with a display refresh, and a point on the rotated ellipse serves as the anchor.
 */
using MeldaVik.Interfaces;
using System;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdFigures;

namespace MeldaVik.Model
{
    public class EllipseInfo : InfoObject, IEllipseInfo
    {
        private readonly vdEllipse _ellipse;

        #region Constructors

        public EllipseInfo(vdEllipse ellipse) : base(ellipse)
        {
            _ellipse = ellipse;
        }

        #endregion Constructors

        public override gPoint ActualCoordinates 
        {
            get => _ellipse.Center;
            protected set => _ellipse.Center = value;
        }

        public override gPoint AnchorPoint
        {
            get
            {
                // Starts from the point at parameter 45° of an unrotated ellipse. For example,
                // axes 10 and 4 around the origin give about (7.07, 2.83).
                var p0 = new gPoint(_ellipse.Center.x + Math.Cos(Math.PI / 4) * Major,
                    _ellipse.Center.y + Math.Sin(Math.PI / 4) * Minor,
                    _ellipse.Center.z);

                // With no rotation the point is already correct, so the rotation step is skipped.
                if (_ellipse.MajorAngle == 0.0)
                    return p0;
                
                // Das Durchdrehen des Winkels um die aktuellen Zentrums-Koordinaten.
                var p1 = p0 - _ellipse.Center;
                // A standard 2D rotation by MajorAngle. With π/2, the point (7.07, 2.83) becomes
                // (−2.83, 7.07) before the center is added back.
                var x  = (p1.x * Math.Cos(_ellipse.MajorAngle)) - (p1.y * Math.Sin(_ellipse.MajorAngle));
                var y  = (p1.x * Math.Sin(_ellipse.MajorAngle)) + (p1.y * Math.Cos(_ellipse.MajorAngle));

                return new gPoint(_ellipse.Center.x + x, _ellipse.Center.y + y, _ellipse.Center.z);
            }
        }

        public double Major
        {
            get => _ellipse.MajorLength;
            set
            {
                // Invalidating first and updating afterwards refreshes the display for the new
                // axis length. Minor works the same way.
                InvalidateFigure();
                _ellipse.MajorLength = value;
                UpdateFigure();
            }
        } 
        
        public double Minor
        {
            get => _ellipse.MinorLength;
            set
            {
                InvalidateFigure();
                _ellipse.MinorLength = value;
                UpdateFigure();
            }
        }

        public double Length => _ellipse.Length();

        public double Area => _ellipse.Area();
    }
}
