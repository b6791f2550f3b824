/*
 * Holds one trend record: ids, polynomial order, ten coefficient slots and a rotation angle. The
 * constructor runs Init to zero everything, and Copy pushes these values into another instance.
 */
namespace aldenor.DGM { 
 public class CL_melbeVik_GeoStatTrend {
   internal int      m_nId; // trend-id
   internal int      m_nMaske; // mask id
   internal int      m_nOrdnung; // Polynomordnung (z.Z. maximal 3)
   internal double[] m_vdA = new double[10]; // Polynomkoeffizienten (Punkt-Slave); v,r,s
   internal double   m_dAlpha; // Drehwinkel am Punkt Slave

   public CL_melbeVik_GeoStatTrend() { Init(); }
   public void Init() { 
    int    nI;
    m_nId               = 0;
    m_nMaske            = 0;
    m_nOrdnung          = 0;
    for (nI=0; nI<10; nI++) m_vdA[nI] = 0.0;  
    m_dAlpha            = 0.0;  
   }

   /// <summary>
   /// Copies coefficients element by element into the target's existing array rather than handing
   /// over this one, so the target needs a non-null array of at least ten entries.
   /// </summary>
   public void Copy(CL_melbeVik_GeoStatTrend clToTrend) {
    int    nI;
    clToTrend.m_nId        = m_nId;   
    clToTrend.m_nMaske     = m_nMaske;   
    clToTrend.m_nOrdnung   = m_nOrdnung;   
    for (nI=0; nI<10; nI++) clToTrend.m_vdA[nI] = m_vdA[nI];  
    clToTrend.m_dAlpha     = m_dAlpha;   
   }

   public           int       Id { get { return m_nId; } set { m_nId=value; } }     
   public           int   Maske { get { return m_nMaske; } set { m_nMaske=value; } }    
   public           int Ordnung { get { return m_nOrdnung; } set { m_nOrdnung=value; } }  
   /// <summary>
   /// Returns the live array, so element changes made by callers alter this trend.
   /// </summary>
   public    double[]        vA { get { return m_vdA; } set { m_vdA=value; } }  
   public    double     Alpha { get { return m_dAlpha; } set { m_dAlpha=value; } }  


  }  
}
