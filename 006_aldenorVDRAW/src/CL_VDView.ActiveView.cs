using VectorDraw.Professional.vdObjects;

namespace aldenor.VDRAW
{
    /// <summary>
    /// Rest von CL_VdView: Transfer zwischen Objekt und aktiver Ansicht des Dokuments
    /// (aktiver Viewport des aktiven Layouts, sonst das Layout selbst).
    /// </summary>
    public partial class CL_VdView
    {
        /// <summary>
        /// Liest die Kamerastandort aus der aktiven Ansicht und schreibt Sie ins Objekt
        /// </summary>
        public void GetActiveLayOut(vdDocument vdDocument)
        {
            if (vdDocument.ActiveLayOut.ActiveViewPort != null)
                GetLayOut(vdDocument.ActiveLayOut.ActiveViewPort);
            else
                GetLayOut(vdDocument.ActiveLayOut);
        }

        /// <summary>
        /// Setzt die gespeicherte Ansicht in die aktive Ansicht (Gegenstück zu GetActiveLayOut)
        /// </summary>
        public void SetActiveLayOut(vdDocument vdDocument)
        {
            if (vdDocument.ActiveLayOut.ActiveViewPort != null)
                SetViewPort(vdDocument.ActiveLayOut.ActiveViewPort);
            else
                SetLayout(vdDocument.ActiveLayOut);
        }
    }
}
