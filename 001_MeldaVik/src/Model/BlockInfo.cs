/*
 * Wraps a block insert for the info panel. Its position is the insertion point, and because
 * AnchorPoint is not overridden, the anchor is that same point.
 */
using VectorDraw.Geometry;
using VectorDraw.Professional.vdFigures;

namespace MeldaVik.Model
{
    public class BlockInfo : InfoObject
    {
        private readonly vdInsert _vdInsert;

        #region Constructors

        public BlockInfo(vdInsert vdInsert) : base(vdInsert)
        {
            _vdInsert = vdInsert;
        }

        #endregion Constructors

        public override gPoint ActualCoordinates
        {
            get => _vdInsert.InsertionPoint;
            protected set => _vdInsert.InsertionPoint = value;
        }
    }
}
