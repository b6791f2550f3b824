/*
 * Groups three figures (Form, Workspace, BoeschungsKopf) and five IDGMWrapper surfaces of a pit.
 * This class sets none of them, so each may be null until it is assigned.
 */
using MeldaVik.Interfaces;
using VectorDraw.Professional.vdPrimaries;

namespace MeldaVik.Model
{
    public class BaugrubeGeometry
    {
        public vdFigure Form { get; set; }

        public vdFigure Workspace { get; set; }

        public vdFigure BoeschungsKopf { get; set; }

        public IDGMWrapper UpperDGM { get; set; }

        public IDGMWrapper HumusDGM { get; set; }

        public IDGMWrapper LowerDGM { get; set; }

        public IDGMWrapper FormDGM { get; set; }

        public IDGMWrapper TempDGM { get; set; }
    }
}
