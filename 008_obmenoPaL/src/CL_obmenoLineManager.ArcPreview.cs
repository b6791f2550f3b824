using System.Collections.Generic;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Geometry;
using aldenor.VDRAW;

namespace obmeno.PaL
{
    public partial class CL_obmenoLineManager
    {
        /// <summary>
        /// Vorschau-Bogen aus den gesammelten Punkten: Kreisbogen vom ersten über den mittleren zum letzten Punkt
        /// (im Grundriss, Höhe des ersten Punktes), mit Layer und Farbe des aktuellen Liniensymbols. Ein schon
        /// vorhandener Bogen wird nachgeführt; liegen die Punkte auf einer Geraden, wird er gelöscht (null).
        /// </summary>
        internal void CreateArc_3D(List<aldenor.GEO.Point3D> liPoints, ref vdFigure vdArcFigure)
        {
            aldenor.GEO.Point3D clFirst = liPoints[0], clMid = liPoints[liPoints.Count / 2], clLast = liPoints[liPoints.Count - 1];
            if (!Globals.ArcFrom3Points(new gPoint(clFirst.X, clFirst.Y, clFirst.Z), new gPoint(clLast.X, clLast.Y, clLast.Z),
                    new gPoint(clMid.X, clMid.Y, clMid.Z), out gPoint clCenter, out double dRadius, out double dStart, out double dEnd))
            {
                if (vdArcFigure != null)
                {
                    vdArcFigure.Deleted = true;
                    vdArcFigure.Update();
                    vdArcFigure = null;
                }
                return;
            }

            vdArc clArc = vdArcFigure as vdArc;
            if (clArc == null)
            {
                clArc = new vdArc();
                clArc.SetUnRegisterDocument(m_clVdDocument);
                clArc.setDocumentDefaults();
                if (!string.IsNullOrEmpty(m_obmenoCurrentLineSymbol.Layername))
                {
                    CL_aldenorVDRAW.AddNewLayer(m_obmenoCurrentLineSymbol.Layername, m_clVdDocument);
                    clArc.Layer = m_clVdDocument.Layers.FindName(m_obmenoCurrentLineSymbol.Layername);
                }
                clArc.PenColor = CL_aldenorVDRAW.SysColorToVdColor(m_clVdDocument, m_obmenoCurrentLineSymbol.aldenorColor.SysColor);
                CL_aldenorVDRAW.AddToActiveLayoutEntities(m_clVdDocument, clArc);
            }
            clArc.Center = clCenter;
            clArc.Radius = dRadius;
            clArc.StartAngle = dStart;
            clArc.EndAngle = dEnd;
            clArc.Update();
            clArc.Invalidate();
            vdArcFigure = clArc;
        }
    }
}
