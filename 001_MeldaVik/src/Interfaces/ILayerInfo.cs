/*
 * Editable settings of one layer: name, on, frozen and lock flags, a WPF brush for the color, and
 * a VectorDraw line type and weight.
 */
using System.Windows.Media;
using VectorDraw.Professional.Constants;
using VectorDraw.Professional.vdPrimaries;

namespace MeldaVik.Interfaces
{
    public interface ILayerInfo
    {
        string Name { get; set; }

        bool On { get; set; }

        bool Frozen { get; set; }

        bool Lock {  get; set; }

        SolidColorBrush Color { get; set; }

        vdLineType LineType { get; set; }

        VdConstLineWeight LineWeight { get; set; }
    }
}
