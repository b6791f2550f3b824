using System;
using VectorDraw.Generics;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;

namespace aldenor.VDRAW
{
    #region Constant Enum-Definitions
    /// <summary>
    /// Definition der länderübergreifenden Farbkonstanten (VDraw-ULTIMATE.pas)
    /// </summary>
    /// <remarks>
    /// Originalstand VDRaw.pas 1999_04_07
    /// </remarks>
    public enum aldenorVDColor			//     vdColorIndexShort  vdColorIndexLong    
    {
        /// <summary>
        /// Values run from 0 to 8 in a fixed order. The trailing columns name the matching index
        /// constants, so reordering or renumbering would break that mapping.
        /// </summary>
        Red = 0x0,    //     icRed               vdColorIndexRed 
        Yellow = 0x1,    //     icYellow            vdColorIndexYellow 
        Green = 0x2,    //     icGreen             vdColorIndexGreen 
        Cyan = 0x3,    //     icCyan              vdColorIndexCyan 
        Blue = 0x4,    //     icBlue              vdColorIndexBlue 
        Mangenta = 0x5,    //     icMangenta          vdColorIndexMangenta 
        BlackWhite = 0x6,    //     icBlackWhite        vdColorIndexBlackWhite
        DarkGrey = 0x7,    //     icDarkGrey          vdColorIndexDarkGrey 
        LightGrey = 0x8    //     icLightGrey         vdColorIndexLightGrey 
    };
    #endregion Constant Enum-Definitions

    /// <summary>
    /// Enum der VDraw-Textanker (Definition) 
    /// </summary>
    /// <remarks>
    /// Originalstand VDRaw.pas 1999_04_07
    /// Seit 2024 wird der Enumerator nicht mehr verwendet.
    /// </remarks>
    public enum aldenorVDraw_MTEXT_POS_1999 {
      /// <summary>
      /// Numbering starts at 1; zero is not a valid anchor. Values 1 to 3 form one row (left,
      /// right, centred), 4 to 6 carry the U prefix, 7 to 9 the O prefix, and 10 is MITTIG.
      /// </summary>
      LINKS = 1,
      RECHTS = 2,
      ZENTRIERT = 3,
      ULINKS = 4,
      URECHTS = 5,
      UZENTRIERT = 6,
      OLINKS = 7,
      ORECHTS = 8,
      OZENTRIERT = 9,
      MITTIG = 10
    };


}
