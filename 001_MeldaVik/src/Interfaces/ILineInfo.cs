/*
 * Line info that combines IInfoObject and vertex stepping, with read-only length, inclination and
 * direction.
 */
using MeldaVik.Model;
using VectorDraw.Geometry;

namespace MeldaVik.Interfaces
{
    public interface ILineInfo : IInfoObject, IMultiVertex
    {
        double Length { get; }
        double Inclination { get; }
        double Direction { get; }
    }
}
