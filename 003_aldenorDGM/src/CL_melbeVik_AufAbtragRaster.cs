/*
 * Keeps a fixed grid of cells indexed [nRX, nHY]. Each cell sums an Auftrag value and an Abtrag
 * value, with a separate area sum for each. Callers add to cells with AddAuftrag and AddAbtrag and
 * read the volume sums back with Auftrag and Abtrag. SetZero empties every sum but keeps the grid
 * size, so one instance can be reused. Indices outside the grid are dropped on add and read as
 * 0.0, so callers need not clip them to the grid.
 */
namespace aldenor.DGM
{
    /// <summary>
    /// One grid cell; the constructor takes the two volume sums and starts both area sums at zero.
    /// </summary>
    internal struct S_dgmVOLRASTER
    {
        internal double dAuftrag;
        internal double dAbtrag;
        internal double dFlaecheAuftrag;
        internal double dFlaecheAbtrag;
        internal S_dgmVOLRASTER(double x, double y)
        {
            dAuftrag = x;
            dAbtrag = y;
            dFlaecheAuftrag = 0.0;
            dFlaecheAbtrag = 0.0;
        }
    }

    public class CL_melbeVik_AufAbtragRaster
    {
        S_dgmVOLRASTER[,] m_clAbAufRaster;
        int m_nCount_RX;
        int m_nCount_HY;

        /// <summary>
        /// Holen der horizontalen Raster-Elemente
        /// </summary>
        /// <returns></returns>
        public int CountRX
        {
            get
            {
                return (m_nCount_RX);
            }
        }

        /// <summary>
        /// Holen der vertikalen Raster-Elemente
        /// </summary>
        /// <returns></returns>
        public int CountHY
        {
            get
            {
                return (m_nCount_HY);
            }
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="nCount_RX">Anzahl Rasterelemente in X</param>
        /// <param name="nCount_HY">Anzahl Rasterelemente in Y</param>
        public CL_melbeVik_AufAbtragRaster(int nCount_RX, int nCount_HY)
        {
            m_nCount_RX = nCount_RX;
            m_nCount_HY = nCount_HY;
            // A negative count makes the array allocation throw OverflowException. A zero count
            // gives an empty grid, in which every add is ignored and every read returns 0.0.
            m_clAbAufRaster = new S_dgmVOLRASTER[nCount_RX, nCount_HY];
            if (m_clAbAufRaster == null)
            {
                m_nCount_RX = 0;
                m_nCount_HY = 0;
                return;
            }
            for (int i = 0; i < m_nCount_RX; i++)
            {
                for (int j = 0; j < m_nCount_HY; j++)
                {
                    m_clAbAufRaster[i, j] = new S_dgmVOLRASTER(0d, 0d);
                }
            }
        }

        public void SetZero()
        {
            if (m_clAbAufRaster == null)
            {
                return;
            }
            for (int i = 0; i < m_nCount_RX; i++)
            {
                for (int j = 0; j < m_nCount_HY; j++)
                {
                    // The cell is changed in place because indexing an array of structs gives the
                    // element variable itself, not a copy.
                    m_clAbAufRaster[i, j].dAbtrag = 0.0;
                    m_clAbAufRaster[i, j].dAuftrag = 0.0;
                    m_clAbAufRaster[i, j].dFlaecheAuftrag = 0.0;
                    m_clAbAufRaster[i, j].dFlaecheAbtrag = 0.0;
                }
            }
        }
        /// <summary>
        /// Adds to the running sums instead of overwriting them: 2.5 and then 1.0 at [3, 4] leave
        /// Auftrag(3, 4) at 3.5. An index out of range drops both the volume and the area.
        /// </summary>
        public void AddAuftrag(int nRX, int nHY, double dAuftrag, double dFlaeche)
        {
            if ((nRX < 0) || (nRX >= m_nCount_RX))
            {
                return;
            }
            if ((nHY < 0) || (nHY >= m_nCount_HY))
            {
                return;
            }
            m_clAbAufRaster[nRX, nHY].dAuftrag += dAuftrag;
            m_clAbAufRaster[nRX, nHY].dFlaecheAuftrag += dFlaeche;
        }
        public void AddAbtrag(int nRX, int nHY, double dAbtrag, double dFlaeche)
        {
            if ((nRX < 0) || (nRX >= m_nCount_RX))
            {
                return;
            }
            if ((nHY < 0) || (nHY >= m_nCount_HY))
            {
                return;
            }
            m_clAbAufRaster[nRX, nHY].dAbtrag += dAbtrag;
            m_clAbAufRaster[nRX, nHY].dFlaecheAbtrag += dFlaeche;
        }

        /// <summary>
        /// A read outside the grid gives 0.0, the same as a cell inside the grid that never
        /// received anything.
        /// </summary>
        public double Auftrag(int nRX, int nHY)
        {
            if ((nRX < 0) || (nRX >= m_nCount_RX))
            {
                return (0.0);
            }
            if ((nHY < 0) || (nHY >= m_nCount_HY))
            {
                return (0.0);
            }
            return (m_clAbAufRaster[nRX, nHY].dAuftrag);
        }
        public double Abtrag(int nRX, int nHY)
        {
            if ((nRX < 0) || (nRX >= m_nCount_RX))
            {
                return (0.0);
            }
            if ((nHY < 0) || (nHY >= m_nCount_HY))
            {
                return (0.0);
            }
            return (m_clAbAufRaster[nRX, nHY].dAbtrag);
        }
    }
}
