/*
 * Shared surface of an info object for a drawing figure: layer and handle, color inheritance and
 * brush, line type and weight, coordinates, anchor point, bounding box and grip visibility.
 * Coordinates are read-only and change one axis per ChangeActualCoordinates call. The layer
 * changes only through SetActualLayer.
 */
using MeldaVik.Model;
using System.Windows.Media;
using VectorDraw.Geometry;
using VectorDraw.Professional.Constants;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;

namespace MeldaVik.Interfaces
{
    public interface IInfoObject
    {
        string Layer { get; }

        vdHandle Handle { get; }

        EInheritance ColorInheritance { get; set; }

        SolidColorBrush ColorBrush { get; set; }

        vdLineType LineType { get; set; }

        VdConstLineWeight LineWeight { get; set; }

        gPoint ActualCoordinates { get; }

        gPoint AnchorPoint { get; }

        bool MultiVertex { get; }

        Box BoundingBox { get; }

        bool GripsVisible { get; set; }

        void ChangeActualCoordinates(EAxis axis, double value);

        void SetActualLayer(vdLayer layer);

        void UpdateFigure();

        void InvalidateFigure();
    }
}
