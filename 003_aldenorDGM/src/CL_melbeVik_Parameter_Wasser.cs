/*
 * Holds the settings for the water function, a grid plus display options, with dialog defaults.
 * Clone makes an independent copy by cloning the grid and copying the value fields.
 * CL_melbeVik_ZielPunktWasser is a small record with a coordinate, a counter, an area and a used
 * flag, starting at zero and false.
 */
using System;
using System.Windows.Forms;

using aldenor.GEO;

namespace aldenor.DGM
{
    /// <summary>
    /// Parameter für Funktion: Wasser
    /// </summary>
    public class CL_melbeVik_Parameter_Wasser
    {
        public aldenorGridNet m_clGridNet;
        public Double m_dTextHoehe;
        public Boolean m_bMitRaster;
        public Boolean m_bMitPfeilen;
        public Double m_dScalePfeilen;
        public Int32 m_nColor;
        public Boolean m_bShowVerlauf;
        public Boolean m_bDoArea;
        public Boolean m_bMarkSumPoints;
        public Double m_dFangradius;

        /// <summary>
        /// Init der Parameter für dynamische Dialogaktionen
        /// </summary>
        /// <returns></returns>
        public CL_melbeVik_Parameter_Wasser()
        {
            // Defaults: text height 2, grid and arrows on with arrow scale 1, color number 5, the
            // three remaining display and calculation options on, and snap radius 10.
            m_clGridNet = new aldenorGridNet();
            m_dTextHoehe = 2.00;
            m_bMitRaster = true;
            m_bMitPfeilen = true;
            m_dScalePfeilen = 1.00;
            m_nColor = 5;
            m_bShowVerlauf = true;
            m_bDoArea = true;
            m_bMarkSumPoints = true;
            m_dFangradius = 10.0;
        }

        // Übergebenen Parameter 1:1 kopieren
        public CL_melbeVik_Parameter_Wasser Clone()
        {
            CL_melbeVik_Parameter_Wasser clParam = new CL_melbeVik_Parameter_Wasser();
            // The grid is cloned rather than shared, so the copy's grid can be redefined without
            // affecting this instance.
            clParam.m_clGridNet         = this.m_clGridNet.Clone();
            clParam.m_dTextHoehe        = this.m_dTextHoehe;
            clParam.m_bMitRaster        = this.m_bMitRaster;
            clParam.m_bMitPfeilen       = this.m_bMitPfeilen;
            clParam.m_dScalePfeilen     = this.m_dScalePfeilen;
            clParam.m_nColor            = this.m_nColor;
            clParam.m_bShowVerlauf      = this.m_bShowVerlauf;
            clParam.m_bDoArea           = this.m_bDoArea;
            clParam.m_bMarkSumPoints    = this.m_bMarkSumPoints;
            clParam.m_dFangradius       = this.m_dFangradius;
            return clParam;
        }
    }

    /// <summary>
    ///  Struktur für Zielpunkte (TIN)
    /// </summary>
    public class CL_melbeVik_ZielPunktWasser
    {
        public Point3D clKoord;
        public Int32 nCount;
        public Double dFlaeche;
        public Boolean bUsed;

        // Konstruktor
        public CL_melbeVik_ZielPunktWasser()
        {
            // A new Point3D is created for each record so no two records share a coordinate
            // object.
            clKoord = new Point3D();
            nCount = 0;
            dFlaeche = 0.0;
            bUsed = false;
        }
    }
}
