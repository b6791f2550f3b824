namespace obmeno.PaL
{
    /// <summary>
    /// Kind of a PaL object; stored as int in the object's XData (entry 1) and by name in the PaL XML file.
    /// </summary>
    public enum eOBMENO_XDataID
    {
        Unkown = 0,
        Point = 1,
        PointMeasured = 2,
        PointCalculated = 3,
        PointOfLineMeasured = 4,
        ReferencePoint = 5,
        StakeOutPoint = 6,
        Line = 10,
        LineMeasured = 11,
        LineCalculated = 12,
        DGM = 20
    }

    /// <summary>
    /// Result of the KOO import; Success must be 0 (tested as != 0).
    /// </summary>
    public enum obmenoResult
    {
        Success = 0,
        ErrorFileFormat,
        ErrorReadingFile,
        SymbolTableEmpty,
        FileNotFound,
        ErrorOpenFile,
        PointSymbolNotFound,
        ErrorInsertingPoint
    }
}
