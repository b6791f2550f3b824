/*
 * Plain data record whose constructor calls Init, which sets all nine fields to zero; the fields
 * are internal, so other classes in the assembly read and write them directly.
 */
namespace aldenor.DGM { 
 public class CL_melbeVik_GeoStatGDT {
   internal int      m_nId; 
   internal int      m_nCflag;
   internal double   m_dH0;
   internal double   m_dR0;
   internal double   m_dRi;   // Strahlrichtung
   internal int      m_nAnzH;
   internal int      m_nAnzR;
   internal double   m_dH;
   internal double   m_dR;  

   public CL_melbeVik_GeoStatGDT() { Init(); }
   /// <summary>
   /// Callable again to reuse an instance.
   /// </summary>
   public void Init() { 
	    m_nId   = 0;
      m_nCflag= 0;
      m_dH0   = 0.0;
      m_dR0   = 0.0;
      m_dRi   = 0.0; 
      m_nAnzH = 0;
      m_nAnzR = 0;        
      m_dH    = 0.0;
      m_dR    = 0.0;
   }
  
  } // class
} // namespace aldenor.DGM
