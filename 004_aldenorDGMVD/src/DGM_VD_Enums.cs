// Enums that the files of this part use in namespace aldenor.DGM and that no other part defines.
namespace aldenor.DGM
{
  /// <summary>Which contour layers are deleted (DelIsoLayer).</summary>
  public enum eDgmDelLayer
  {
    /// <summary>all layers whose contour style is flagged DelLayer</summary>
    Custom = 0,
    /// <summary>the layers of the styles used between MinContour and MaxContour</summary>
    ColorScale = 1,
    /// <summary>no layer, only the flags are reset</summary>
    NoLayer = 2,

    All = Custom,
    all = Custom,
    Row = ColorScale,
    onlyInUse = ColorScale,
    OnlyFile_NoDeleted = NoLayer,
    nothing = NoLayer,
  }

  /// <summary>Where a model may be taken from (drawing, .dg1, .dg3).</summary>
  public enum eSelectDGM
  {
    FromDrawingOrDg1 = 0,
    FromDrawingOrDg1OrDg3,
    OnlyDg1,
    OnlyDg3,
    OnlyFromDrawing,
    OnlyFromDrawingWithSaveAs,
  }

  /// <summary>Layout of the slope dialog; the commands name the job, the dialog its fields.</summary>
  public enum melbeVik_DlgParamBoeschung
  {
    /// <summary>slope to a level (level and direction)</summary>
    eCREATE = 0,
    /// <summary>slope to the terrain (no level, no direction)</summary>
    eCREATE_SIMPLE,
    /// <summary>bench of a width at a level</summary>
    eCREATE_VERGAMT,
    /// <summary>slope only (no point spacing, side or plot options)</summary>
    eNEIGUNG,

    eToHorizont = eCREATE,
    eFromPoly = eCREATE_SIMPLE,
    eBermeInHorizont = eCREATE_VERGAMT,
  }
}
