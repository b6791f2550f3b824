/*
 * Info object for an ellipse, with settable Major and Minor and read-only Length and Area.
 */
using MeldaVik.Model;

namespace MeldaVik.Interfaces
{
    public interface IEllipseInfo : IInfoObject
    {
        double Major { get; set; }
        double Minor { get; set; }
        double Length { get; }
        double Area { get; }
    }
}
