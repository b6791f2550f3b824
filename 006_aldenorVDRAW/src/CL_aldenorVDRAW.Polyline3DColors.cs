/*
 * Each overload only converts its color and delegates. An int goes through ColorIndexToVdColor and
 * a Color through SysColorToVdColor, both with the same document. Every other argument, including
 * an omitted clXData as null, is passed on unchanged and in the same order. The returned vdHandle
 * is whatever the vdColor overload returns, so drawing, layer and XData handling all happen there.
 */
using System.Drawing;
using VectorDraw.Professional.Constants;
using VectorDraw.Professional.vdObjects;
using aldenor.GEO;

namespace aldenor.VDRAW
{
    /// <summary>
    /// CreatePolyline3D mit Farbindex (int) oder Systemfarbe (Color) statt vdColor, wie die Aufrufer sie übergeben;
    /// die Farbe wird umgesetzt und an die vdColor-Überladung weitergegeben (wie bei CreateHatch).
    /// </summary>
    public partial class CL_aldenorVDRAW
    {
        /// <summary>
        /// Index color for a plain PolyLine3D without width; the other overloads add width, fill
        /// mode or line type.
        /// </summary>
        public static vdHandle CreatePolyline3D(vdDocument clVdDocument, PolyLine3D clPolyLine, string csLayer, int nColorIndex, CL_aldenorXData clXData = null)
        {   return CreatePolyline3D(clVdDocument, clPolyLine, csLayer, ColorIndexToVdColor(clVdDocument, nColorIndex), clXData);
        }

        /// <summary>
        /// bOrgData is only passed through; what it selects is decided by the vdColor overload.
        /// </summary>
        public static vdHandle CreatePolyline3D(vdDocument clVdDocument, CL_aldenorProfilePoly clPolyLine, bool bOrgData, string csLayer, int nColorIndex, CL_aldenorXData clXData = null)
        {   return CreatePolyline3D(clVdDocument, clPolyLine, bOrgData, csLayer, ColorIndexToVdColor(clVdDocument, nColorIndex), clXData);
        }

        /// <summary>
        /// Pkt1 and Pkt2 are forwarded as the two end points instead of a PolyLine3D.
        /// </summary>
        public static vdHandle CreatePolyline3D(vdDocument clVdDocument, Point3D Pkt1, Point3D Pkt2, string csLayer, int nColorIndex, CL_aldenorXData clXData = null)
        {   return CreatePolyline3D(clVdDocument, Pkt1, Pkt2, csLayer, ColorIndexToVdColor(clVdDocument, nColorIndex), clXData);
        }

        /// <summary>
        /// aldenorDiagramm.iDrawPoly calls this variant with csLineType null and dLineTypeScale
        /// 1.0, so the color there is an index.
        /// </summary>
        public static vdHandle CreatePolyline3D(vdDocument clVdDocument, PolyLine3D clPolyLine, double dBreite, string csLayer, int nColorIndex, string csLineType, double dLineTypeScale, CL_aldenorXData clXData = null)
        {   return CreatePolyline3D(clVdDocument, clPolyLine, dBreite, csLayer, ColorIndexToVdColor(clVdDocument, nColorIndex), csLineType, dLineTypeScale, clXData);
        }

        public static vdHandle CreatePolyline3D(vdDocument clVdDocument, PolyLine3D clPolyLine, double dBreite, string csLayer, Color clSysColor, CL_aldenorXData clXData = null)
        {   return CreatePolyline3D(clVdDocument, clPolyLine, dBreite, csLayer, SysColorToVdColor(clVdDocument, clSysColor), clXData);
        }

        /// <summary>
        /// vdFillMode is forwarded unchanged; apart from it this matches the Color overload with
        /// width only.
        /// </summary>
        public static vdHandle CreatePolyline3D(vdDocument clVdDocument, PolyLine3D clPolyLine, VdConstFill vdFillMode, double dBreite, string csLayer, Color clSysColor, CL_aldenorXData clXData = null)
        {   return CreatePolyline3D(clVdDocument, clPolyLine, vdFillMode, dBreite, csLayer, SysColorToVdColor(clVdDocument, clSysColor), clXData);
        }

        public static vdHandle CreatePolyline3D(vdDocument clVdDocument, PolyLine3D clPolyLine, double dBreite, string csLayer, Color clSysColor, string csLineType, double dLineTypeScale, CL_aldenorXData clXData = null)
        {   return CreatePolyline3D(clVdDocument, clPolyLine, dBreite, csLayer, SysColorToVdColor(clVdDocument, clSysColor), csLineType, dLineTypeScale, clXData);
        }

        /// <summary>
        /// Fullest Color variant, combining fill mode, width and line type.
        /// </summary>
        public static vdHandle CreatePolyline3D(vdDocument clVdDocument, PolyLine3D clPolyLine, VdConstFill vdFillMode, double dBreite, string csLayer, Color clSysColor, string csLineType, double dLineTypeScale, CL_aldenorXData clXData = null)
        {   return CreatePolyline3D(clVdDocument, clPolyLine, vdFillMode, dBreite, csLayer, SysColorToVdColor(clVdDocument, clSysColor), csLineType, dLineTypeScale, clXData);
        }
    }
}
