using System.Drawing;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using aldenor.GEO;

namespace aldenor.VDRAW
{
    public partial class CL_aldenorVDRAW
    {
        /// <summary>
        /// Name der Auswahl, in der die temporär auf den Bildschirm gezeichneten Linien gesammelt werden.
        /// </summary>
        private const string m_csGrDrawSelection = "CL_aldenorVDRAW_temp_screen";

        /// <summary>
        /// Temporäres Zeichnen vorbereiten: die Auswahl anlegen bzw. leeren.
        /// Muss vor GrDraw_AddLine aufgerufen werden.
        /// </summary>
        public static void GrDraw_Init(vdDocument clVdDocument)
        {
            vdSelection clVdSelection = clVdDocument.Selections.FindName(m_csGrDrawSelection);
            if (clVdSelection == null)
            {
                clVdSelection = new vdSelection(m_csGrDrawSelection);
                clVdDocument.Selections.AddItem(clVdSelection);
            }
            clVdSelection.RemoveAll();
        }

        /// <summary>
        /// Linie für das temporäre Zeichnen sammeln; sie wird keinem Layout hinzugefügt.
        /// </summary>
        public static bool GrDraw_AddLine(vdDocument clVdDocument, Point3D Pkt1, Point3D Pkt2, Color clSysColor)
        {
            vdSelection clVdSelection = clVdDocument.Selections.FindName(m_csGrDrawSelection);
            if (clVdSelection == null)
            {
                return false;
            }
            vdLine clVdLine = new vdLine(clVdDocument);
            clVdLine.StartPoint = new gPoint(Pkt1.X, Pkt1.Y, Pkt1.Z);
            clVdLine.EndPoint = new gPoint(Pkt2.X, Pkt2.Y, Pkt2.Z);
            clVdLine.PenColor.SystemColor = clSysColor;
            clVdSelection.AddItem(clVdLine, false);
            return true;
        }

        /// <summary>
        /// Die gesammelten Linien temporär auf den Bildschirm zeichnen.
        /// </summary>
        public static bool GrDraw(vdDocument clVdDocument)
        {
            vdSelection clVdSelection = clVdDocument.Selections.FindName(m_csGrDrawSelection);
            if (clVdSelection == null || clVdSelection.Count == 0)
            {
                return false;
            }
            clVdDocument.DrawScreenTemporary(clVdSelection);
            return true;
        }
    }
}
