/*
 * Contract for a Baugrube. Only Name, Estimated and Geometry are settable; Layers, Info and
 * Volumes are get-only references.
 */
using MeldaVik.Model;

namespace MeldaVik.Interfaces
{
    public interface IBaugrube
    {
        string Name { get; set; }
        bool Estimated { get; set; }
        BaugrubeLayers Layers { get; }
        BaugrubeGeometry Geometry { get; set; }
        BaugrubeInfo Info { get; }
        BaugrubeVolumes Volumes { get; }
        void SetDefaultLayers();
    }
}
