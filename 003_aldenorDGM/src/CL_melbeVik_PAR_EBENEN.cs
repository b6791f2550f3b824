using aldenor.DGM;
using System.Collections;

namespace aldenor.DGM
{
    /// <summary>
    /// Holds a list of planes. The indexer casts each element to CL_melbeVik_PAR_EBENEN.
    /// </summary>
    public class CL_melbeVik_PAR_EBENEN
    {
        ArrayList m_alEbenen = new ArrayList();
        public CL_melbeVik_PAR_EBENEN()
        {
        }
        public CL_melbeVik_PAR_EBENEN this[int index]
        {
            get
            {
                return (CL_melbeVik_PAR_EBENEN)(this.m_alEbenen[index]);
            }
        }

        public int Count
        {
            get
            {
                return this.m_alEbenen.Count;
            }
        }
        public void Clear()
        {
            this.m_alEbenen.Clear();
        }
    }
}
