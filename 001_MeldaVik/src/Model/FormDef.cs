/*
 * Extends the vertex-append definition with angle input for drawing a form polyline. The entered
 * angle is stored as radians, and the last vertex can be removed on request.
 */
using System;
using VectorDraw.Geometry;

namespace MeldaVik.Model
{
    public class FormDef : AppendVertexDef
    {
        #region Properties

        public bool ApplyAngle { get; set; }

        public bool RelativeAngle { get; set; }

        public double Angle { get; private set; }

        #endregion Properties

        #region Public Methods

        public void RemoveLastSegment()
        {
            Polyline.VertexList.RemoveAt(Polyline.VertexList.Count - 1);
            Polyline.Update();
        }

        public void SetAngle(double angle)
        {
            // A relative angle needs at least two vertices. Otherwise the degrees are converted to
            // gon (90° becomes 100) and passed to the absolute conversion.
            if (RelativeAngle && Polyline.VertexList.Count > 1)
            {
                var vec = new Vector(Polyline.VertexList[^1].VertexPoint, Polyline.VertexList[^2].VertexPoint);
                var vAngle = vec.Angle2DDirection();

                // The degrees become radians and are subtracted from the last segment's direction,
                // and negative results are wrapped. For example, 90° with a direction of π/4 gives
                // −π/4, stored as 7π/4.
                var correct = ((-1.0) * angle * Math.PI / 180.0) + vAngle;
                Angle = correct < 0.0 ? correct + (Math.PI * 2.0) : correct;
            }
            else
                Angle = aldenor.GEO.aldenorGeo.RichtWklGon2MathCCRad(angle * 200.0 / 180.0);
        }

        #endregion Public Methods
    }
}
