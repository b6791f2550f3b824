/*
 * Holds a figure and returns its vertex list when the figure is a polyline.
 */
using VectorDraw.Geometry;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdPrimaries;

namespace MeldaVik.Model
{
    public class PolylineDef
    {
        public vdFigure Figure;
        /// <summary>
        /// Returns null for any other figure type, and also when Figure is null.
        /// </summary>
        public Vertexes GetVertexList()
        {
            if (Figure is vdPolyline polyline)
            {
                return polyline.VertexList;
            }

            return null;
        }
    }

}
