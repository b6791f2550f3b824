namespace aldenor.DGM { 
  public class CL_melbeVik_GeoStatPARAMETER {
  internal int   m_nId;
  internal int   m_nVerf;            // 1: Krigen, 2: Collocation (nur Teilbereich!), 3: Gitt
  internal int   m_nAnzStrk;         // Anzahl der verschiedenen Korrelationsstrukturen
  internal int[] m_vnAcft = new int[4]; // Autok.funktionstypen der Strukturen
  internal double[] m_vdAcfa = new double[4]; // Anteile der Strukturen
  internal double[] m_vdRwMax = new double[4]; // max. Reichweite der Strukturen
  internal double[] m_vdRwMin = new double[4]; // min. Reichweite der Strukturen
  internal double[] m_vdRwRi  = new double[4]; // Richtung für max. Reichweite der Strukturen (von N im UZS)
  internal double m_dSrad;            // Suchradius (nur Krigen u. Collocation)

    public CL_melbeVik_GeoStatPARAMETER() {
    Init();
  }

  /// <summary>
  /// Defaults are method 3 with one structure of function type 4, share 100, both ranges 500 and
  /// direction 0, plus search radius 500.
  /// </summary>
  public void Init() {
    m_nId          = 0;
    m_nVerf        = 3;
    m_nAnzStrk     = 1;
    m_vnAcft[0]    = 4;
    m_vdAcfa[0]    = 100.0;
    m_vdRwMax[0]   = 500.0;
    m_vdRwMin[0]   = 500.0;
    m_vdRwRi[0]    = 0.0;
    // Slots 1 to 3 are cleared so that only the first structure carries values after a reset.
    for (int i=1; i<4; i++) {
      m_vnAcft[i]  = 0;
      m_vdAcfa[i]  = 0.0;
      m_vdRwMax[i] = 0.0;
      m_vdRwMin[i] = 0.0;
      m_vdRwRi[i]  = 0.0;
    }
    m_dSrad        = 500.0;
  }

  public int Verfahren        { get { return m_nVerf;       } set { m_nVerf       = value; }}
  public int CountStuctures   { get { return m_nAnzStrk;    } set { m_nAnzStrk    = value; }}
  /// <summary>
  /// The array setters keep the caller's reference, and Init later writes slots 0 to 3 in place, so
  /// any array set here needs at least four entries.
  /// </summary>
  public int[] AutoKorrFunctions { get { return m_vnAcft;    } set { m_vnAcft      = value; }} 
  public double[] AutoKorrAnteile   { get { return m_vdAcfa;    } set { m_vdAcfa      = value; }} 
  public double[] ReichweitenMin    { get { return m_vdRwMin;   } set { m_vdRwMin     = value; }} 
  public double[] ReichweitenMax    { get { return m_vdRwMax;   } set { m_vdRwMax     = value; }} 
  public double[] Richtungen    { get { return m_vdRwRi;    } set { m_vdRwRi      = value; }} 
  public double Radius          { get { return m_dSrad;       } set { m_dSrad       = value; }}  
  } // class
} // namespace aldenor.DGM
