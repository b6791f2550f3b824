/*
 * Measures the length and area of one vdFigure or of all figures in a vdSelection. Also attaches
 * or detaches distance handling described by a DistanceDef.
 */
using MeldaVik.Model;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdPrimaries;

namespace MeldaVik.Interfaces
{
    public interface ICalculate
    {
        /// <summary>
        /// Register distance trigger events
        /// </summary>
        void RegisterOnDistance(DistanceDef distanceDef);

        void DeregisterOnDistance();

        double CalculateFigureLength(vdFigure vdFigure);

        double CalculateFigureArea(vdFigure vdFigure);

        double CalculateFiguresLength(vdSelection selection);

        double CalculateFiguresArea(vdSelection selection);
    }
}
