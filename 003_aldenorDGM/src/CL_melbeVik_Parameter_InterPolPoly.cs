/*
 * Holds the settings for interpolating along polylines, with dialog defaults. Clone copies all six
 * fields into a new instance; none of them are shared references other than strings.
 */
using System;
using System.Windows.Forms;

using aldenor.GEO;

namespace aldenor.DGM
{
    /// <summary>
    /// Parameter für Funktion: InterpolPoly
    /// </summary>
    public class CL_melbeVik_Parameter_InterPolPoly
    {
        public eInterpolieren       m_eInterpolieren;
        public eExtendProfilePoly   m_eExtendPoints;
        public Double               m_dZundef;
        public Double               m_dScale;
        public Double               m_dStep;
        public Boolean              m_bDeleteOrgPoly;

        /// <summary>
        /// Init der Parameter für dynamische Dialogaktionen
        /// </summary>
        /// <returns></returns>
        public CL_melbeVik_Parameter_InterPolPoly()
        {
            // Defaults: point-height interpolation, the standard extension mode, undefined Z
            // written as 0, scale 1, step 25 and the original polyline removed.
            m_eInterpolieren    = eInterpolieren.PunktHoehe;
            m_eExtendPoints     = eExtendProfilePoly.Standard;
            m_dZundef           = 0.0;
            m_dScale            = 1.00;
            m_dStep             = 25.0;
            m_bDeleteOrgPoly    = true;
        }

        // Übergebenen Parameter 1:1 kopieren
        public CL_melbeVik_Parameter_InterPolPoly Clone()
        {
            // Each field is copied by value, so changing the copy never affects this instance.
            CL_melbeVik_Parameter_InterPolPoly clParam = new CL_melbeVik_Parameter_InterPolPoly();
            clParam.m_eInterpolieren    = this.m_eInterpolieren;
            clParam.m_eExtendPoints     = this.m_eExtendPoints;
            clParam.m_dZundef           = this.m_dZundef;
            clParam.m_dScale            = this.m_dScale;
            clParam.m_dStep             = this.m_dStep;
            clParam.m_bDeleteOrgPoly    = this.m_bDeleteOrgPoly;
            return clParam;
        }
    }
}
