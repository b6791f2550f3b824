using aldenor.DGM;
using System.Collections;

namespace aldenor.DGM
{
    /// <summary>
    /// Holds a list of planes. The indexer returns each element as a plane (CL_melbeVik_PAR_EBENE).
    /// </summary>
    public class CL_melbeVik_PAR_EBENEN
    {
        ArrayList m_alEbenen = new ArrayList();
        public CL_melbeVik_PAR_EBENEN()
        {
        }
        public CL_melbeVik_PAR_EBENE this[int index]
        {
            get
            {
                return (CL_melbeVik_PAR_EBENE)(this.m_alEbenen[index]);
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
