/*
 * Holds the settings for a volume calculation over a grid, plus optional output writers. The
 * DefineDefaultGrid and DefineGrid variants place the grid with rotation 0 and call
 * ElementeErmitteln last, after the corners and steps are set. Clone copies the grid through its
 * own Clone, but the copy shares both StreamWriter references with the original. Two writers left
 * open in a clone therefore write into the same streams as the source.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.IO;

using aldenor.GEO;

namespace aldenor.DGM
{
    /// <summary>
    /// Parameter für Funktion: MVB
    /// </summary>
    public class CL_melbeVik_Parameter_Massen
    {
        /// <summary>
        /// Owned by this instance; it is created in the constructor and replaced with a grid copy
        /// in Clone.
        /// </summary>
        public aldenorGridNet           m_clGridNet;
        public Double               m_dTextHoehe;
        public Boolean              m_bMitRaster;
        public Boolean              m_bDrawAufAbtrag;
        public Boolean              m_bDrawRaster;
        public Boolean              m_bCreateDG3;
        public Boolean              m_bCreateREB22;
        /// <summary>
        /// Both writers start as null; they are only used as references here and are never opened
        /// or closed by this class.
        /// </summary>
        public StreamWriter         m_clWriterREB22;
        public StreamWriter         m_clWriterREB22ResultListe;

        /// <summary>
        /// Init der Parameter für dynamische Dialogaktionen
        /// </summary>
        /// <returns></returns>
        public CL_melbeVik_Parameter_Massen()
        {
            m_clGridNet                 = new aldenorGridNet();
            m_dTextHoehe                = 2.00;
            m_bMitRaster                = true;
            m_bDrawAufAbtrag            = false;
            m_bDrawRaster               = true;
            m_bCreateDG3                = true;
            // Defaults: text height 2, grid enabled and drawn, fill and cut drawing off, creation
            // of the file named by m_bCreateDG3 on, and creation of the file named by
            // m_bCreateREB22 off.
            m_bCreateREB22              = false;
            m_clWriterREB22             = null;
            m_clWriterREB22ResultListe  = null;
        }

        // Übergebenen Parameter 1:1 kopieren
        public CL_melbeVik_Parameter_Massen Clone()
        {
            CL_melbeVik_Parameter_Massen clParam = new CL_melbeVik_Parameter_Massen();
            // Only the grid is copied as a new object, so changing the copy's grid does not move
            // the original's.
            clParam.m_clGridNet                = this.m_clGridNet.Clone();
            clParam.m_dTextHoehe               = this.m_dTextHoehe;
            clParam.m_bMitRaster               = this.m_bMitRaster;
            clParam.m_bDrawAufAbtrag           = this.m_bDrawAufAbtrag;
            clParam.m_bDrawRaster              = this.m_bDrawRaster;
            clParam.m_bCreateDG3               = this.m_bCreateDG3;
            clParam.m_bCreateREB22             = this.m_bCreateREB22;
            // Reference copy: the clone and the original hold the same writer objects, so closing
            // one closes it for both.
            clParam.m_clWriterREB22            = this.m_clWriterREB22;
            clParam.m_clWriterREB22ResultListe = this.m_clWriterREB22ResultListe;
            return clParam;
        }

        // GridNetz setzen
        public void DefineDefaultGrid(CL_melbeVik clDgm1, CL_melbeVik clDgm2)
        {
            // The grid covers the union of both models' extents. For example, R ranges 100..500
            // and 50..300 give a grid from R 50 to R 500; Z is fixed at 0 for both corners.
            m_clGridNet.Set_PointUL(Math.Min(clDgm1.R_min, clDgm2.R_min), Math.Min(clDgm1.H_min, clDgm2.H_min), 0.0);
            m_clGridNet.Set_PointOR(Math.Max(clDgm1.R_max, clDgm2.R_max), Math.Max(clDgm1.H_max, clDgm2.H_max), 0.0);
            m_clGridNet.Step_RX = 25.0;
            m_clGridNet.Step_HY = 25.0;
            m_clGridNet.Rotation = 0.0;
            // Called after the corners, steps and rotation are set, so it works with the final
            // values; changing them afterwards needs another call.
            m_clGridNet.ElementeErmitteln();
        }
        // GridNetz setzen
        public void DefineDefaultGrid(CL_melbeVik clDgm, double dStepRX, double dStepHY)
        {
            // Covers one model's extent with caller-given step widths in R and H.
            m_clGridNet.Set_PointUL(clDgm.R_min, clDgm.H_min, 0.0);
            m_clGridNet.Set_PointOR(clDgm.R_max, clDgm.H_max, 0.0);
            m_clGridNet.Step_RX = dStepRX;
            m_clGridNet.Step_HY = dStepHY;
            m_clGridNet.Rotation = 0.0;
            m_clGridNet.ElementeErmitteln();
        }
        // GridNetz setzen
        public void DefineDefaultGrid(CL_melbeVik clDgm1, CL_melbeVik clDgm2, double dStepRX, double dStepHY)
        {
            m_clGridNet.Set_PointUL(Math.Min(clDgm1.R_min, clDgm2.R_min), Math.Min(clDgm1.H_min, clDgm2.H_min), 0.0);
            m_clGridNet.Set_PointOR(Math.Max(clDgm1.R_max, clDgm2.R_max), Math.Max(clDgm1.H_max, clDgm2.H_max), 0.0);
            m_clGridNet.Step_RX = dStepRX;
            m_clGridNet.Step_HY = dStepHY;
            m_clGridNet.Rotation = 0.0;
            m_clGridNet.ElementeErmitteln();
        }
        // GridNetz setzen
        public void DefineGrid(Point3D clPointUL, Point3D clPointOR, double dStepRX, double dStepHY)
        {
            // Takes only X and Y from the given corners; their Z values are replaced by 0.
            m_clGridNet.Set_PointUL(clPointUL.X, clPointUL.Y, 0.0);
            m_clGridNet.Set_PointOR(clPointOR.X, clPointOR.Y, 0.0);
            m_clGridNet.Step_RX = dStepRX;
            m_clGridNet.Step_HY = dStepHY;
            m_clGridNet.Rotation = 0.0;
            m_clGridNet.ElementeErmitteln();
        }
    }
}
