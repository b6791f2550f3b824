/*
 * Holds the settings for a profile drawing, with defaults set in the constructor: a diagram built
 * with two AT_XZ axis types, Y value and data ranges, tick spacing, Y scale, text height and
 * decimals, point number labelling, line colour and width, and the target layer. Clone returns a
 * new instance with every field copied by assignment; m_clDiagramm is assigned, not rebuilt, so
 * the copy holds the same diagram value as the source.
 */
using System;

using aldenor.Achse;

namespace aldenor.DGM_VD
{
    public class CL_melbeVik_Parameter_Profil
    {
        public aldenorDiagramm m_clDiagramm;
        public bool m_bCreateAxes;
        public bool m_bAchseGepickt;
        public Int32 m_nAnzHorizonte;
        public double m_dMinValue_Y;
        public double m_dMaxValue_Y;
        public double m_dMinDataValue_Y;
        public double m_dMaxDataValue_Y;
        public double m_dTicks_Y;
        public double m_dScale_Y;
        public double m_dTxtHeight;
        public int m_nDezimal;

        public bool m_bMitPunktnr;
        public bool m_bPunktnrOben;
        public int m_nStepPunktnr;

        public double m_dTicks_X;
        public int m_nStil;

        public string m_csBasisPktNr;
        public string m_csBasisWert; // nur ein double aber bereim lesen und schreiben muss ein string sein

        public bool m_bHoehenZulegen;

        public int m_nLineColor;
        public double m_dLineWidth;

        public string m_csLayer;

        /// <summary>
        /// Defaults: Y range and data range 0 to 100, Y ticks 25, Y scale 1, text height 2.5, two
        /// decimals, point numbers on with step 1 and m_bPunktnrOben false, X ticks 100, line
        /// colour 1, line width 0, and an empty layer and base point number.
        /// </summary>
        public CL_melbeVik_Parameter_Profil()
        {
            m_clDiagramm = new aldenorDiagramm(eAchsTyp.AT_XZ, eAchsTyp.AT_XZ);
            m_bCreateAxes = true;
            m_bAchseGepickt = false;
            m_nAnzHorizonte = 1;
            m_nDezimal = 2;
            m_dMinValue_Y = 0.0;
            m_dMaxValue_Y = 100.0;
            m_dMinDataValue_Y = 0.0;
            m_dMaxDataValue_Y = 100.0;
            m_dTicks_Y = 25.0;
            m_dScale_Y = 1.0;
            m_dTxtHeight = 2.5;
            m_bMitPunktnr = true;
            m_bPunktnrOben = false;
            m_nStepPunktnr = 1;
            m_dTicks_X = 100.0;
            m_nStil = 0;
            m_csBasisPktNr = String.Empty;
            m_csBasisWert = "0.0";
            m_bHoehenZulegen = true; // wenn true, dann steht die Achse über dem DGM                        
            m_nLineColor = 1;
            m_dLineWidth = 0.0;

            m_csLayer = String.Empty;
        }//CL_melbeVik_Parameter_Profil

        /// <summary>
        /// The object initializer runs the constructor first, so a fresh diagram is created and
        /// then replaced by this instance's m_clDiagramm; any field not listed here would get its
        /// constructor default in the copy.
        /// </summary>
        public CL_melbeVik_Parameter_Profil Clone()
        {
            return new CL_melbeVik_Parameter_Profil()
            {
                m_clDiagramm = this.m_clDiagramm,
                m_bCreateAxes = this.m_bCreateAxes,
                m_bAchseGepickt = this.m_bAchseGepickt,
                m_nAnzHorizonte = this.m_nAnzHorizonte,
                m_nDezimal = this.m_nDezimal,
                m_dMinValue_Y = this.m_dMinValue_Y,
                m_dMaxValue_Y = this.m_dMaxValue_Y,
                m_dMinDataValue_Y = this.m_dMinDataValue_Y,
                m_dMaxDataValue_Y = this.m_dMaxDataValue_Y,
                m_dTicks_Y = this.m_dTicks_Y,
                m_dScale_Y = this.m_dScale_Y,
                m_dTxtHeight = this.m_dTxtHeight,
                m_bMitPunktnr = this.m_bMitPunktnr,
                m_bPunktnrOben = this.m_bPunktnrOben,
                m_nStepPunktnr = this.m_nStepPunktnr,
                m_dTicks_X = this.m_dTicks_X,
                m_nStil = this.m_nStil,
                m_csBasisPktNr = this.m_csBasisPktNr,
                m_csBasisWert = this.m_csBasisWert,
                m_bHoehenZulegen = this.m_bHoehenZulegen, // wenn true, dann steht die Achse über dem DGM                        
                m_nLineColor = this.m_nLineColor,
                m_dLineWidth = this.m_dLineWidth,
                m_csLayer = this.m_csLayer
            };
        }//Clone
    }//class
}//namespace
