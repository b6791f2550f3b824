/*
 * Plain data holders for editing tools. AppendVertexDef carries a polyline and a reference point,
 * InsertVertexDef adds a second reference point, and ArcDef collects three points.
 */
using VectorDraw.Geometry;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;

namespace MeldaVik.Model
{
    public class AppendVertexDef
    {
        #region Fields

        public gPoint         RefPoint;
        public vdPolyline     Polyline;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Starts with an empty polyline, so a subclass such as FormDef can add vertices without a
        /// null check.
        /// </summary>
        public AppendVertexDef()
        {
            Polyline = new vdPolyline();
        }

        /// <summary>
        /// Keeps the given polyline by reference, so edits through Polyline change that figure.
        /// </summary>
        public AppendVertexDef(vdPolyline polyline)
        {
            Polyline = polyline;
        }

        #endregion Constructors
    }

    public class InsertVertexDef : AppendVertexDef
    {
        #region Fields

        public gPoint RefPoint1;

        #endregion Fields

        #region Constructors

        public InsertVertexDef(vdPolyline polyline) : base(polyline)
        {
        }

        #endregion Constructors
    }

    public class ArcDef
    {
        #region Fields

        public gPoint StartPoint;
        public gPoint EndPoint;
        public gPoint ThirdPoint;

        #endregion Fields
    }
}
