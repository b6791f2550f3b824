using System;
using System.Collections.Generic;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdObjects;

namespace aldenor.VDRAW
{
    /// <summary>
    /// Klasse zur Verwaltung der Parameter der Darstellung im Modellbereich
    /// Die Parameter der Problemstellung incl Kamera- und Blickpunkte sind hier zusammengefasst.
    /// Die Ansicht (Blickposition, Blickrichtung uvm) wird in einer XML-Datei gesichert
    /// die Versionskennung ermöglicht dabei die stufenweise Anpassung an neue Methoden
    /// </summary>
    /// <remarks>
    /// Versiomm 1.1 Anpassung an neues Datenmamenement auf der Basis von GEO und HEG
    /// </remarks>
    /// 
    public partial class CL_VdView
    {
        /// <summary>
        /// statusinformationen des Programms - werden in der XML gespeichert
        /// </summary>
        private string m_csViewName;
        private double m_dViewSize;
        private aldenor.GEO.Point3D m_clViewCenter;
        private double m_dAzimouth;
        private double m_dTilt;
        private double m_dTwist;
        private int m_nVersion;

        private bool m_bVdPerspectiveMod;
        private double m_dViewFocalLength;
        private double m_dViewLensAngle;
        private int m_nViewRenderMode;
        private double[] m_dOffset;

        /// <summary>
        /// Version written into the object; the Version getter always returns this value, so a save
        /// always records the current version.
        /// </summary>
        private int m_nAktVersion = 1;


        /// <summary>
        /// Constructor
        /// </summary>
        public CL_VdView()
        {
            // Defaults describe a top view of a 500 by 500 area centred at (500,500), used until a
            // layout or viewport is read in.
            m_csViewName = "*NN*";
            m_dViewSize = 500D;
            m_clViewCenter = new aldenor.GEO.Point3D(500D, 500D, 0);
            m_dAzimouth = 270D;
            m_dTilt = 90D;
            m_dTwist = 0D;
           
            m_bVdPerspectiveMod = false;
            m_dViewFocalLength = 0;
            m_dViewLensAngle = 0;
            m_nViewRenderMode = 1;
            // Zero marks an object that was never loaded; deserialization sets it through the
            // Version setter.
            m_nVersion = 0;
            // Offset holds x, y and z translation; callers that replace it must supply at least
            // three elements or World2ViewMatrix will throw.
            m_dOffset = new double[3];
        }

        public string ViewName { get { return m_csViewName; } set { m_csViewName = value; } }

        /// <summary>
        /// Sichtbare Weite in der Objektwelt
        /// </summary>
        public double ViewSize { get { return m_dViewSize; } set { m_dViewSize = value; } }

        /// <summary>
        /// Mittelpunkt der Sicht in der Objektwelt
        /// </summary>
        public GEO.Point3D ViewCenter
        {
            get { return m_clViewCenter; }
            set
            {
                if (value != m_clViewCenter)
                {
                    m_clViewCenter = value;
                }
            }
        }

        /// <summary>
        /// bestimmt, ob die Darstellung verzerrt-perspektivisch ist
        /// </summary>
        public bool VdPerspectiveMod { get { return m_bVdPerspectiveMod; } set { m_bVdPerspectiveMod = value; } }

        /// <summary>
        /// Rendermode für die gesamte Zeichnung
        /// </summary>
        public int ViewRenderMode { get { return m_nViewRenderMode; } set { m_nViewRenderMode = value; } }

        /// <summary>
        /// Linsenwinkel der Kamera
        /// </summary>
        public double ViewLensAngle { get { return m_dViewLensAngle; } set { m_dViewLensAngle = value; } }

        /// <summary>
        /// Brennweite der Kamera
        /// </summary>
        public double ViewFocalLength { get { return m_dViewFocalLength; } set { m_dViewFocalLength = value; } }

        /// <summary>
        /// Winkel des Blickpunkts
        /// </summary>
        public double Azimouth { get { return m_dAzimouth; } set { m_dAzimouth = value; } }

        /// <summary>
        /// Neigung des Blickpunkts
        /// </summary>
        public double Tilt { get { return m_dTilt; } set { m_dTilt = value; } }

        /// <summary>
        /// Drehung um die Blickachse
        /// </summary>
        public double Twist { get { return m_dTwist; } set { m_dTwist = value; } }

        /// <summary>
        /// Verschiebung der Zeichnung im Fenster
        /// </summary>
        public double[] Offset { get { return m_dOffset; } set { m_dOffset = value; } }

        /// <summary>
        /// Aktuelle Version des Objekts
        /// </summary>
        public int Version { get { return m_nAktVersion; } set { m_nVersion = value; } }

        /// <summary>
        /// Version des geladenen Objekts
        /// </summary>
        public int LoadedVersion { get { return m_nVersion; } }



        /// <summary>
        /// Builds a fresh matrix from the stored angles in degrees, converted to radians, then puts
        /// the offset into the translation column A03/A13/A23. The rotation must be set first,
        /// because SetToViewAngles rebuilds the whole matrix.
        /// </summary>
        public VectorDraw.Geometry.Matrix World2ViewMatrix
        {
            get
            {
                VectorDraw.Geometry.Matrix clMatrix = new VectorDraw.Geometry.Matrix();
                clMatrix.SetToViewAngles(
                    Globals.DegreesToRadians(m_dAzimouth),
                    Globals.DegreesToRadians(m_dTilt),
                    Globals.DegreesToRadians(m_dTwist));
                clMatrix.A03 = m_dOffset[0];
                clMatrix.A13 = m_dOffset[1];
                clMatrix.A23 = m_dOffset[2];
                return clMatrix;
            }
        }


        /// <summary>
        /// kopiert die Daten in den akt. Viewport
        /// </summary>
        /// <param name="vdAktLayout"></param>
        public void SetLayout(VectorDraw.Professional.vdPrimaries.vdLayout vdAktLayout)
        {
            // The matrix and the remaining camera values are pushed into the layout; the render
            // mode int is cast directly, so it must hold a valid vdRender.Mode value.
            vdAktLayout.World2ViewMatrix = World2ViewMatrix;
            vdAktLayout.PerspectiveMod = (m_bVdPerspectiveMod == true ? VectorDraw.Render.vdRender.VdConstPerspectiveMod.PerspectON : VectorDraw.Render.vdRender.VdConstPerspectiveMod.PerspectOFF);
            vdAktLayout.FocalLength = m_dViewFocalLength;
            vdAktLayout.LensAngle = m_dViewLensAngle;
            vdAktLayout.RenderMode = (VectorDraw.Render.vdRender.Mode)(m_nViewRenderMode);
            vdAktLayout.ViewSize = m_dViewSize;
            vdAktLayout.ViewCenter = new gPoint(m_clViewCenter.X, m_clViewCenter.Y, m_clViewCenter.Z);
        }


        /// <summary>
        /// Same transfer as SetLayout, but for a viewport figure.
        /// </summary>
        public void SetViewPort(VectorDraw.Professional.vdFigures.vdViewport vdViewport)
        {
            vdViewport.World2ViewMatrix = World2ViewMatrix;
            vdViewport.PerspectiveMod = (m_bVdPerspectiveMod == true ? VectorDraw.Render.vdRender.VdConstPerspectiveMod.PerspectON : VectorDraw.Render.vdRender.VdConstPerspectiveMod.PerspectOFF);
            vdViewport.FocalLength = m_dViewFocalLength;
            vdViewport.LensAngle = m_dViewLensAngle;
            vdViewport.RenderMode = (VectorDraw.Render.vdRender.Mode)(m_nViewRenderMode);
            vdViewport.ViewSize = m_dViewSize;
            vdViewport.ViewCenter = new gPoint(m_clViewCenter.X, m_clViewCenter.Y, m_clViewCenter.Z);
        }


        /// <summary>
        /// Inverse of SetViewPort. The angles come out in radians and are turned into degrees so
        /// that World2ViewMatrix can convert them back. The eye point in clPt is discarded.
        /// </summary>
        public void GetLayOut(VectorDraw.Professional.vdFigures.vdViewport vdViewport)
        {
            Vector clPt;
            vdViewport.World2ViewMatrix.GetWorldToViewProperties(out clPt, out m_dAzimouth, out m_dTilt, out m_dTwist);
            m_dAzimouth = Globals.RadiansToDegrees(m_dAzimouth);
            m_dTilt = Globals.RadiansToDegrees(m_dTilt);
            m_dTwist = Globals.RadiansToDegrees(m_dTwist);

            // The translation is read from the matrix after the angles, matching the order in
            // which World2ViewMatrix writes it.
            m_dOffset[0] = vdViewport.World2ViewMatrix.A03;
            m_dOffset[1] = vdViewport.World2ViewMatrix.A13;
            m_dOffset[2] = vdViewport.World2ViewMatrix.A23;

            m_bVdPerspectiveMod = (vdViewport.PerspectiveMod == VectorDraw.Render.vdRender.VdConstPerspectiveMod.PerspectON);
            m_dViewFocalLength = vdViewport.FocalLength;
            m_dViewLensAngle = vdViewport.LensAngle;
            m_nViewRenderMode = (int)vdViewport.RenderMode;
            m_dViewSize = vdViewport.ViewSize;
            // Mutates the existing center point in place, so any caller holding the ViewCenter
            // reference sees the change.
            m_clViewCenter.Set(vdViewport.ViewCenter.x, vdViewport.ViewCenter.y, vdViewport.ViewCenter.z);
        }


        /// <summary>
        /// liest die Blickposition aus dem Viewport
        /// </summary>
        /// <param name="clVdLayout"></param>
        public void GetLayOut(VectorDraw.Professional.vdPrimaries.vdLayout clVdLayout)
        {
            Vector clPt;
            // Same extraction as the viewport overload, reading from a layout.
            clVdLayout.World2ViewMatrix.GetWorldToViewProperties(out clPt, out m_dAzimouth, out m_dTilt, out m_dTwist);
            m_dAzimouth = Globals.RadiansToDegrees(m_dAzimouth);
            m_dTilt = Globals.RadiansToDegrees(m_dTilt);
            m_dTwist = Globals.RadiansToDegrees(m_dTwist);

            m_dOffset[0] = clVdLayout.World2ViewMatrix.A03;
            m_dOffset[1] = clVdLayout.World2ViewMatrix.A13;
            m_dOffset[2] = clVdLayout.World2ViewMatrix.A23;

            m_bVdPerspectiveMod = (clVdLayout.PerspectiveMod == VectorDraw.Render.vdRender.VdConstPerspectiveMod.PerspectON);
            m_dViewFocalLength = clVdLayout.FocalLength;
            m_dViewLensAngle = clVdLayout.LensAngle;
            m_nViewRenderMode = (int)clVdLayout.RenderMode;
            m_dViewSize = clVdLayout.ViewSize;
            m_clViewCenter.Set(clVdLayout.ViewCenter.x, clVdLayout.ViewCenter.y, clVdLayout.ViewCenter.z);
        }


        /// <summary>
        /// Liest die Kamerastandort aus der aktiven Ansicht und schreibt Sie ins Objekt
        /// </summary>
        /// <param name="vdDocument"></param>
        /// <param name="csName"></param>
        public void GetActiveLayOut(VectorDraw.Professional.vdObjects.vdDocument vdDocument,string csName)
        {
            // The name is set before the values are read, so the object carries both.
            m_csViewName = csName;
            GetActiveLayOut(vdDocument);
        }


        /// <summary>
        /// serialisiert ins XML-Format
        /// </summary>
        public void Serialize(string csFileName)
        {
            // A null or empty path silently does nothing.
            if (csFileName == null || csFileName.Length <= 0)
                return;

            System.IO.TextWriter textWriter = null;
            try
            {
                // Overwrites any existing file. On failure the exception message is only collected
                // locally and the method returns normally, so callers get no error.
                textWriter = new System.IO.StreamWriter(csFileName);
                System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(this.GetType());
                serializer.Serialize(textWriter, this);
                return;
            }
            catch (System.Exception oEx)
            {
                String strMessage = oEx.Message;
                if (oEx.InnerException != null)
                    strMessage += oEx.InnerException.Message;
                return;
            }
            finally
            {
                if (textWriter != null)
                    textWriter.Close();
            }
        }


        /// <summary>
        /// serialisiert ins XML-Format - automatisch zugewiesener Namenb und Dateiname
        /// 
        /// </summary>
        public void Serialize_NameWithTimestamp(string csSubFolder)
        {
            // Without a name there would be no file prefix, so the method does nothing.
            if (string.IsNullOrEmpty(m_csViewName))
                return;
            String csDirectory = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            csDirectory = System.IO.Path.Combine(csDirectory, csSubFolder);
            // Example: name "Top" at 14:05:09 gives Top_20240101_140509.xml under
            // LocalApplicationData\csSubFolder. The directory is not created here.
            string csFileName = System.IO.Path.Combine(csDirectory,string.Format("{0}_{1:yyyyMMdd_HHmmss}.xml", m_csViewName, DateTime.Now));
            Serialize(csFileName);
        }
    }

    #region CL_VdViewCollection

    /// <summary>
    /// die Sammlung mit allen KameraPositionen in der Datei
    /// </summary>
    public class CL_VdViewCollection
    {
        private List<CL_VdView> m_liItems;

        public CL_VdViewCollection()
        {
            m_liItems = new List<CL_VdView>();
        }


        public List<CL_VdView> Items { get => m_liItems; set => m_liItems = value; }

        /// <summary>
        /// löscht den Datenbestand
        /// </summary>
        public void Clear()
        {
            m_liItems.Clear();
        }


        /// <summary>
        /// Prüft, ob ein Objekt vorhanden ist
        /// </summary>
        /// <param name="csViewName"></param>
        /// <returns></returns>
        public bool Exist(string csViewName)
        {
            // Names are compared case-sensitively, and the first match wins; duplicates are
            // possible if Items is assigned externally.
            for (int i = 0; i < m_liItems.Count; i++)
            {
                if (m_liItems[i].ViewName.Equals(csViewName))
                    return true;
            }
            return false;
        }


        /// <summary>
        /// liefert eine View mit diese Namen zurück null -> not found
        /// </summary>
        /// <param name="csViewName"></param>
        /// <returns></returns>
        public CL_VdView Find(string csViewName)
        {
            for (int i = 0; i < m_liItems.Count; i++)
            {
                if (m_liItems[i].ViewName.Equals(csViewName))
                    return m_liItems[i];
            }
            return null;
        }


        /// <summary>
        /// löscht ein Objekt mit diesem Namen
        /// </summary>
        /// <param name="csViewName"></param>
        public void Remove(string csViewName)
        {
            // Removes only the first item with that name.
            for (int i = 0; i < m_liItems.Count; i++)
            {
                if (m_liItems[i].ViewName.Equals(csViewName))
                {
                    m_liItems.RemoveAt(i);
                    return;
                }
            }
        }


        /// <summary>
        /// Liest die aktuelle View in die Collection rein
        /// Das Objekt wird damit verändert!
        /// </summary>
        public void SaveActualView(string csViewName, vdDocument clVdDocument)
        {
            CL_VdView obVdView = null;
            // An existing view with this name is overwritten in place, so references to it see the
            // new camera. Otherwise a new view is added.
            if (Exist(csViewName))
            {
                obVdView = Find(csViewName);
                obVdView.GetActiveLayOut(clVdDocument);
            }
            else
            {
                obVdView = new CL_VdView();
                obVdView.GetActiveLayOut(clVdDocument, csViewName);
                m_liItems.Add(obVdView);
            }
        }
    }

    #endregion

}
