/*
 * Bundles a figure, a side point and horizontal and vertical offsets. Each new instance starts
 * with the shared LinearObjects specification.
 */
using VectorDraw.Geometry;
using VectorDraw.Professional.vdPrimaries;

namespace MeldaVik.Model
{
    public class OffsetDef
    {
        public OffsetDef()
        {
            Specification = Specifications.Instance.LinearObjects;
        }

        public vdFigure Figure;
        public gPoint SidePoint;
        public double HorizontalOffset;
        public double VerticalOffset;
        public TypeSpecification Specification;
    }
}
