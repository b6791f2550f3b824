/*
 * Exposes a VectorDraw point as an InfoObject whose editable coordinates are its insertion point.
 * Unlike LineInfo, there is no vertex to select.
 */
using VectorDraw.Geometry;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;

namespace MeldaVik.Model
{
    public class PointInfo : InfoObject
    {
        private readonly vdPoint _point;

        public PointInfo(vdPoint point) : base(point)
        {
            _point = point;
        }

        public override gPoint ActualCoordinates
        {
            get => _point.InsertionPoint;
            protected set => _point.InsertionPoint = value;
        }
    }
}
