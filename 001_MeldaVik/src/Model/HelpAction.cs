/*
 * Help topics as an enum whose values are implicit and count from zero in declaration order, so
 * OsnapMode is 0 and Tools, the last member, is 38.
 */
namespace MeldaVik.Model
{
    /// <summary>
    /// Aktions für HelpPanel
    /// </summary>
    public enum HelpAction
    {
        /// <summary>
        /// Adding a member anywhere but the end renumbers every member that follows it.
        /// </summary>
        OsnapMode,
        LayerManager,
        DrawPoint, 
        DrawPolyline, 
        DrawOffset,
        DrawArc,
        DrawText,
        Distance,
        Area,
        OBMENO_Volume, 
        Georeferencing, 
        DGMAddElements,
        DGMRemoveElements,
        DGMBuild,
        DGMChangeTriangles, 
        DGMRemoveTriangles, 
        DGMContourLines,
        DGMOffset, 
        ImportDGM,
        ImportPlan,
        ImportPoints,
        ImportImage,
        ImportPAL,
        ExportPlan,
        ExportPoints,
        ExportDGM,
        ExportPAL, 
        ExportPDF,
        View3DControl,
        ViewCrop,
        ViewCropAnalyse,
        ViewSelectSimilar,
        ViewCopyProperties,
        ViewRenderMode,
        ViewLineal,
        ViewHatch, 
        OBMENO_Excavation,
        OBMENO_PALManager,
        Tools
    }
}
