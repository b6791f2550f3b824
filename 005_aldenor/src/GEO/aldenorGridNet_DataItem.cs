/*
 * Holds one grid node value together with a count of contributing values and an integer flag. Both
 * Clear overloads reset the count to 0, the flag to -1 and the color to 7, and mark the value
 * undefined.
 */
namespace aldenor.GEO
{
  /// <summary>
  /// Grid node record like aldenorGridNet_ZItem, with an added count of contributing values and a
  /// flag.
  /// </summary>
  public class aldenorGridNet_DataItem
  {
    #region Internal members

    internal double m_dWert;
    internal int    m_nCountData;
    internal bool   m_bDefined;
    internal int    m_nFarbe;
    internal int    m_nFlag;

    #endregion

    #region Constructors

    // Without extension Z
    public aldenorGridNet_DataItem()
    {
      Clear();
    }

    #endregion

    #region Functions

    /// <summary>
    /// The constructor uses this reset, so a new item starts undefined with value 0 and no
    /// contributing values.
    /// </summary>
    public void Clear()
    {
      m_dWert=0;
      m_nCountData=0;
      m_bDefined=false;
      m_nFarbe=7;
      m_nFlag=-1;
    }
    /// <summary>
    /// Stores dValue but leaves it undefined with a zero count; Defined and CountValues are left
    /// for the caller to update.
    /// </summary>
    public void Clear(double dValue)
    {
      m_dWert=dValue;
      m_nCountData=0;
      m_bDefined=false;
      m_nFarbe=7;
      m_nFlag=-1;
    }

    #endregion

    #region Properties

    public double Value
    {
      get
      {
        return( m_dWert );
      }
      set
      {
        m_dWert=value;
      }
    }
    public int CountValues
    {
      get
      {
        return( m_nCountData );
      }
      set
      {
        m_nCountData=value;
      }
    }
    public bool Defined
    {
      get
      {
        return( m_bDefined );
      }
      set
      {
        m_bDefined=value;
      }
    }
    public int Color
    {
      get
      {
        return( m_nFarbe );
      }
      set
      {
        m_nFarbe=value;
      }
    }
    public int Flag
    {
      get
      {
        return( m_nFlag );
      }
      set
      {
        m_nFlag=value;
      }
    }

    #endregion
  }
}
