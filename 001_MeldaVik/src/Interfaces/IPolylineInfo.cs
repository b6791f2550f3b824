/*
 * Polyline info with vertex stepping: total length, nullable area, and segment start and end
 * vertex with nullable length and inclination. Closed and the hatch brush are settable.
 */
using MeldaVik.Model;
using System.Windows.Media;

namespace MeldaVik.Interfaces
{
    public interface IPolylineInfo : IInfoObject, IMultiVertex
    {
        double Length { get; }
        double? Area { get; }
        int SegmentStartVertex { get; }
        int SegmentEndVertex { get; }
        double? SegmentLength { get; }
        double? SegmentInclination { get; }
        bool Closed { get; set; }
        SolidColorBrush Hatch { get; set; }
    }
}
