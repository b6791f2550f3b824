/*
 * Bundles the in-progress definitions of the drawing tools. Only the marked point and line lists
 * are created here; every other member stays null until a tool assigns it.
 */
using System.Collections.Generic;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdFigures;

namespace MeldaVik.Model
{
    public class DefObjects
    {
        public List<gPoint> MarkedPoints = new();
        public List<vdCurve> MarkedLines = new();
        public ArcDef Arc;
        public TextDef Text;
        public DistanceDef Distance;
        public ArrowDef Arrow;
        public PrintDef PrintDef;
        public AppendVertexDef AppendVertex;
        public InsertVertexDef InsertVertex;
        public FormDef Form;
        public List<Box> Boxes;
        public CropDef Crop;
    }
}
