/*
 * Holds the settings for interpolating point heights, with default values for a dialog. Clone
 * returns an independent copy, since every field is a value type or an immutable string.
 */
using System;
using System.Windows.Forms;

using aldenor.GEO;

namespace aldenor.DGM
{
    /// <summary>
    /// Parameter für Funktion: InterpolPoints
    /// </summary>
    public class CL_melbeVik_Parameter_InterPolPoints
    {
        public eInterpolieren       m_eInterpolieren;
        public Boolean              m_bInsertText;
        public Double               m_dTextHoehe;
        public Int32                m_nDezimal;
        public String               m_csSymbol;
        public Double               m_dScaleSymbol;

        /// <summary>
        /// Init der Parameter für dynamische Dialogaktionen
        /// </summary>
        /// <returns></returns>
        public CL_melbeVik_Parameter_InterPolPoints()
        {
            // Defaults: interpolate point heights, insert text 10 units high with 2 decimals, no
            // symbol name and symbol scale 1.
            m_eInterpolieren    = eInterpolieren.PunktHoehe;
            m_bInsertText       = true;
            m_dTextHoehe        = 10.0;
            m_nDezimal          = 2;
            m_csSymbol          = "";
            m_dScaleSymbol      = 1.0;
        }

        // Übergebenen Parameter 1:1 kopieren
        public CL_melbeVik_Parameter_InterPolPoints Clone()
        {
            // Starts from a new default instance and then overwrites each field, so a field added
            // later and missed here keeps its default in the copy.
            CL_melbeVik_Parameter_InterPolPoints clParam = new CL_melbeVik_Parameter_InterPolPoints();
            clParam.m_eInterpolieren    = this.m_eInterpolieren;
            clParam.m_bInsertText       = this.m_bInsertText;
            clParam.m_dTextHoehe        = this.m_dTextHoehe;
            clParam.m_nDezimal          = this.m_nDezimal;
            clParam.m_csSymbol          = this.m_csSymbol;
            clParam.m_dScaleSymbol      = this.m_dScaleSymbol;
            return clParam;
        }
    }
}
