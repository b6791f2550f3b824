/*
 * Pairs a specification that decides which figures count for an area with the selection gathered
 * for it. The constructor leaves Selection unset.
 */
using MeldaVik.Interfaces;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdPrimaries;

namespace MeldaVik.Model
{
    public class AreaDef
    {
        #region Fields

        public vdSelection Selection;
        public ISpecification<vdFigure> Specification;

        #endregion Fields

        #region Constructors

        public AreaDef(ISpecification<vdFigure> specification)
        {
            Specification = specification;
        }

        #endregion Constructors
    }
}
