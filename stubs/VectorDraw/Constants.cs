// Stand-in for the VectorDraw CAD engine (not the real library): constants, and the namespaces that the code only names in using lines.
namespace VectorDraw.Professional.Constants
{
    public enum VdConstPlineFlag { PlFlagOPEN = 0, Open = 0, PL_OPEN = 0, PlFLAG_NORMAL = 0, PlineOpen = 0, eOff = 0, PlFlagCLOSE = 1, Closed = 1, PL_CLOSED = 1, PlFLAG_CLOSE = 1, PlineClose = 1, PlineFlagCLOSE = 1, vdPLClosed = 1 }
    public enum VdConstSplineFlag { SFlagNONE = 0, NoSpline = 0, SFlagFITTING = 1, SFlagQUADRATIC = 2, SFlagCUBIC = 3, SFlagSTANDARD = 4 }
    public enum VdConstHorJust { VdTextHorLeft = 0, vdTextHorLeft = 0, VdTextLeft = 0, vdLeftTxt = 0, VdTextPointLeft = 0, VdTextPointTopLeft = 0, Left = 0, VdTextHorCenter = 1, vdTextHorCenter = 1, VdTextCenter = 1, vdMiddleTxt = 1, vdHjCenter = 1, VdTextHorRight = 2, vdTextHorRight = 2, VdTextRight = 2, vdRightTxt = 2, VdTextPointRight = 2 }
    public enum VdConstVerJust { VdTextVerBaseLine = 0, VdTextBaseLine = 0, vdTextVerBaseLine = 0, VdTextPointBaseLine = 0, VdTextVerBottom = 1, vdTextVerBottom = 1, vdBottomTxt = 1, VdTextPointBottom = 1, VdTextVerCen = 2, VdTextMid = 2, vdMiddleTxt = 2, vdTextVerMiddle = 2, vdVjCenter = 2, VdTextVerTop = 3, VdTextTop = 3, vdTopTxt = 3, VdTextPointTop = 3, vdTextVerTop = 3, TopLeft = 3 }
    public enum VdConstFill { VdFillModeNone = 0, vdFillModeNone = 0, VdFillModeSolid = 1, vdFillModeSolid = 1, vdFCSolid = 1, VdFillModeHatch = 2, vdFillModeHatch = 2, vdFillModeOutline = 3, VdFillModeOutline = 3 }
    /// <summary>Negative values are inherited modes; the others are widths in 1/100 mm.</summary>
    public enum VdConstLineWeight { ByDocument = -3, ByBlock = -2, ByLayer = -1, LW_0 = 0, VdLineWeight00 = 0, LW_5 = 5, LW_9 = 9, LW_13 = 13, LW_15 = 15, LW_18 = 18, LW_20 = 20, LW_25 = 25, LW_30 = 30, LW_35 = 35, LW_40 = 40, LW_50 = 50, LW_53 = 53, LW_60 = 60, LW_70 = 70, LW_80 = 80, LW_90 = 90, LW_100 = 100, Line100 = 100, sldLnWt100 = 100, vdLnWeight100 = 100, LW_106 = 106, LW_120 = 120, LW_140 = 140, LW_158 = 158, LW_200 = 200, LW_211 = 211 }
    public enum VdConstDimAngularType { Degrees = 0, Radians = 1, Grads = 2, VertexBetweenLines = 3 }
    public enum VdConstDimType { dim_Rotated = 0, dim_Aligned = 1, ANGULLAR = 2, dim_Radial = 3, dim_Diameter = 4 }
    public enum VdConstDimTextVerJust { Centered = 0, Above = 1, Outside = 2, Below = 3 }
    public enum VdConstImg { vdImageShow = 1, ShowImage = 1, vdImageShowAlphaTransform = 2 }
}
namespace VectorDraw { internal static class NamespaceMarker { } }
namespace VectorDraw.Common { internal static class NamespaceMarker { } }
namespace VectorDraw.Entities { internal static class NamespaceMarker { } }
namespace VectorDraw.Export { internal static class NamespaceMarker { } }
namespace VectorDraw.FileIO { internal static class NamespaceMarker { } }
namespace VectorDraw.IO { internal static class NamespaceMarker { } }
namespace VectorDraw.Intersection { internal static class NamespaceMarker { } }
namespace VectorDraw.PoolObjects { internal static class NamespaceMarker { } }
namespace VectorDraw.PrintControl { internal static class NamespaceMarker { } }
namespace VectorDraw.Rasters { internal static class NamespaceMarker { } }
namespace VectorDraw.Snap { internal static class NamespaceMarker { } }
namespace VectorDraw.SpatialPartition { internal static class NamespaceMarker { } }
namespace VectorDraw.Generics { internal static class NamespaceMarker { } }
namespace VectorDraw.Actions.ActionUtilityClasses { internal static class NamespaceMarker { } }
namespace VectorDraw.Actions.Utility { internal static class NamespaceMarker { } }
namespace VectorDraw.Actions.UtilityAction { internal static class NamespaceMarker { } }
namespace VectorDrawIntConsts { internal static class NamespaceMarker { } }
namespace VectorDraw.Professional.ActionUtilities { internal static class NamespaceMarker { } }
namespace VectorDraw.Professional.Utilities { internal static class NamespaceMarker { } }
namespace VectorDraw.Professional.Actions { internal static class NamespaceMarker { } }
namespace VectorDraw.Professional.vdViews { internal static class NamespaceMarker { } }
namespace VectorDraw.Professional.ObjContainers { internal static class NamespaceMarker { } }
namespace VectorDraw.Professional.ComponentModel { internal static class NamespaceMarker { } }
namespace VectorDraw.Professional.vdViewCube { internal static class NamespaceMarker { } }
namespace VectorDraw.Professional.vdSelections { internal static class NamespaceMarker { } }
namespace VectorDraw.Professional.vdRenderer { internal static class NamespaceMarker { } }
namespace VectorDraw.Professional.vdPalettes { internal static class NamespaceMarker { } }
namespace VectorDraw.Professional.vdOptions { internal static class NamespaceMarker { } }
namespace VectorDraw.Professional.vdLibraries { internal static class NamespaceMarker { } }
namespace VectorDraw.Professional.vdDefinedSymbol { internal static class NamespaceMarker { } }
namespace VectorDraw.Professional.vdDatabase { internal static class NamespaceMarker { } }
namespace VectorDraw.Professional.vdContainnerClient { internal static class NamespaceMarker { } }
namespace VectorDraw.Professional.Printing { internal static class NamespaceMarker { } }
namespace VectorDraw.Professional.PrintSetup { internal static class NamespaceMarker { } }
namespace VectorDraw.Professional.Print { internal static class NamespaceMarker { } }
namespace VectorDraw.Professional.PlotUtilities { internal static class NamespaceMarker { } }
namespace VectorDraw.Professional.ObjectSnaping { internal static class NamespaceMarker { } }
namespace VectorDraw.Professional.MenuControls { internal static class NamespaceMarker { } }
namespace VectorDraw.Professional.Memory { internal static class NamespaceMarker { } }
namespace VectorDraw.Professional.LoadResources { internal static class NamespaceMarker { } }
namespace VectorDraw.Professional.GUICollection { internal static class NamespaceMarker { } }
namespace VectorDraw.Professional.Exceptions { internal static class NamespaceMarker { } }
namespace VectorDraw.Professional.ErrorManager { internal static class NamespaceMarker { } }
namespace VectorDraw.Professional.Dwf2DrawUtilities { internal static class NamespaceMarker { } }
namespace VectorDraw.Professional.Ctl { internal static class NamespaceMarker { } }
namespace VectorDraw.Professional.ConstantsEnumeration { internal static class NamespaceMarker { } }
namespace VectorDraw.Professional.ConstantCollection { internal static class NamespaceMarker { } }
namespace VectorDraw.Professional.Command { internal static class NamespaceMarker { } }
namespace VectorDraw.Professional.CloneUtilities { internal static class NamespaceMarker { } }
namespace VectorDraw.Professional.ActionCollectionSpace { internal static class NamespaceMarker { } }
namespace VectorDraw.Professional.vdObjects { /// <summary>Global settings of the engine (named by the code in a using alias only).</summary>
    public static class vdGlobalVars { } }
namespace VectorDraw.Professional.vdObjects.Type { internal static class NamespaceMarker { } }
