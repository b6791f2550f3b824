/*
 * Holds the outline points and optional hatch color for a crop.
 */
using System.Drawing;
using VectorDraw.Geometry;

#nullable enable

namespace MeldaVik.Model
{
    public class CropDef
    {
        public gPoints? Points;

        public Color? HatchColor;
    }
}
