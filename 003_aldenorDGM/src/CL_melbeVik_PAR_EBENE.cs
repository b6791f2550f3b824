/*
 * Holds one plane as four coefficients plus a defined flag; a new instance is undefined, with
 * every coefficient zero.
 */
using aldenor.DGM;

namespace aldenor.DGM
{
    public class CL_melbeVik_PAR_EBENE
    {
        bool m_bDefined;
        double m_dA;
        double m_dB;
        double m_dC;
        double m_dD;
        public CL_melbeVik_PAR_EBENE()
        {
            this.m_bDefined = false;
            this.m_dA = 0;
            this.m_dB = 0;
            this.m_dC = 0;
            this.m_dD = 0;
        }
    }
}
