/*
 * Info object for a curve, with a settable Radius and read-only Length and Area.
 */
using MeldaVik.Model;

namespace MeldaVik.Interfaces
{
    public interface ICurveInfo : IInfoObject
    {
        double Radius { get; set; }
        double Length { get; }
        double Area { get; }
    }
}
