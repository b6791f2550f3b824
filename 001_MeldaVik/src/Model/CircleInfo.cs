/*
 * Wraps a vdCircle for the info panel. The center is the position, radius edits refresh the
 * display, and length and area come from the circle.
 */
using MeldaVik.Interfaces;
using System;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdFigures;

namespace MeldaVik.Model
{
    public class CircleInfo : InfoObject, ICurveInfo
    {
        private readonly vdCircle _circle;

        public CircleInfo(vdCircle circle) : base(circle)
        {
            _circle = circle;
        }

        #region Properties

        public override gPoint ActualCoordinates
        {
            get => _circle.Center;
            protected set => _circle.Center = value;
        }

        /// <summary>
        /// The anchor lies on the circle at 45°. For example, radius 2 around the origin gives
        /// about (1.414, 1.414), keeping the center's z.
        /// </summary>
        public override gPoint AnchorPoint => new(_circle.Center.x + Math.Cos(Math.PI / 4) * Radius,
            _circle.Center.y + Math.Sin(Math.PI / 4) * Radius,
            _circle.Center.z);

        public double Radius
        {
            get => _circle.Radius;
            set
            {
                // Invalidated before the change and updated after it, so the display follows the
                // new radius.
                InvalidateFigure();
                _circle.Radius = value;
                UpdateFigure();
            }
        } 
        public double Length => _circle.Length();

        public double Area => _circle.Area();

        #endregion Properties
    }
}
