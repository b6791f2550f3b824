/*
 * Enumerations for the DGM namespace: filter, triangle and search directions, the dynamic DGM
 * algorithm used by DynDGM_Init, and TIN save and load modes.
 */
namespace aldenor.DGM
{
  public enum fMode
  {
    NULL,
    FLS_VERTPL,
    FLS_KOORD
  }

  public enum FilterType
  {
    NULL = 0,
    BESSEL
  }

  public enum TriangleDirection
  {
    eALL = 0,
    eVERTICAL,
    eHORIZONTAL,
    eNDEFINED
  }

  public enum SearchDir
  {
    Vertikal = 0,
    Horizontal,
    Undefiniert
  }

  public enum eDynDGM_Algorithmus
  {
    Using_DGM,
    Using_Grid2D,
    Unknown,

    /// <summary>
    /// Aliases with the same values as Using_DGM and Using_Grid2D.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore] UsingDGM_V4 = Using_DGM,
    [System.Xml.Serialization.XmlIgnore] UsingGrid = Using_Grid2D,
  }

  public enum TINSaveMode
  {
    DGM_TIN_FILE_CDgn = 0,
    DGM_TIN_FILE_aldenorXyzTDgn,
    DGM_TIN_SERIALIZE
  }

  public enum TINLoadMode
  {
    DGM_TIN_FILE_CDgn = 0,
    DGM_TIN_FILE_aldenorXyzTDgn,
    DGM_TIN_DESERIALIZE
  }

}  //aldenor.DGM
