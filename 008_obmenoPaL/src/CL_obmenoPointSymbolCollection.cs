/*
 * Keeps a table of point symbols and inserts them into a VectorDraw document as blocks. Each
 * symbol pairs a code with a drawing file path relative to RootPath, a scale and a layer.
 * DefineStandard or DefineStandard_Navi fill the built-in table and DefaultSymbol.
 * LoadUserSymbolTableFromFile builds a second instance of this class in UserSymbolTable from a
 * semicolon-separated file. Lookups by code or by symbol file name search the user table first,
 * then the built-in table, and otherwise return a default symbol; the Draw overloads resolve a
 * symbol this way before inserting it. SavePointTableToFile writes the entries out again as CSV
 * through LINQtoCSV.
 */
using System;
using System.Collections.Generic;
using System.IO;

using VectorDraw.Professional.vdObjects;

using LINQtoCSV;

using aldenor.GEO;
using aldenor.VDRAW;

using obmeno.Util;

namespace obmeno.PaL
{
  /// <summary>
  /// One class serves as both the built-in table and the user table. The user instance is created
  /// with the parameterless constructor, so its own UserSymbolTable stays null and lookups through
  /// it go no deeper.
  /// </summary>
  public class CL_obmenoPointSymbolCollection
  {
    /// <summary>
    /// Pfad zum Programmverzeichnis, es wird unterstellt, daß in diesem Pfad
    /// die Dateien der Symbole liegen.
    /// </summary>
    public string RootPath { get; set; }

    /// <summary>
    /// Voreinstellung
    /// </summary>
    public CL_obmenoPointSymbol DefaultSymbol { get; set; }

    /// <summary>
    /// Keys are button or entry names, not symbol codes, so lookups by code or file name scan the
    /// values one by one. Dictionary.Add throws if a key is added twice, so every key used in one
    /// fill must be distinct.
    /// </summary>
    internal Dictionary<string, CL_obmenoPointSymbol> m_Items = new Dictionary<string, CL_obmenoPointSymbol>();

    /// <summary>
    /// Eigene Punktsymboltabelle
    /// </summary>
    public CL_obmenoPointSymbolCollection UserSymbolTable;


    /// <summary>
    /// parameterloser Konstruktor
    /// </summary>
    public CL_obmenoPointSymbolCollection()
    {
    }

    /// <summary>
    /// Fills the built-in table, replacing any earlier content, and sets DefaultSymbol. Each symbol
    /// gets its code first and this collection as its owner last. Several keys share one code; for
    /// example "RingGreen" is used by button_pkt01, button_pkt_Ring04 and BUT_RingGruen. A lookup
    /// by code returns whichever of them the dictionary enumerates first.
    /// </summary>
    public void DefineStandard(string csRootPath)
    {
      // RootPath is set first because every full file name is later built by combining it with a
      // symbol's relative path.
      RootPath = csRootPath;

      // Clearing lets the method be called again without Add throwing on keys that already exist.
      m_Items.Clear();

      /// GUI - Buttons
      m_Items.Add("button_pkt01", new CL_obmenoPointSymbol("RingGreen", @"SystemDrawings\PS_greenRing.vdcl", 0.25, "OBMENO_PointsRingGreen", this));
      m_Items.Add("button_pkt02", new CL_obmenoPointSymbol("RingOrange", @"SystemDrawings\PS_orangeRing.vdcl", 0.25, "OBMENO_PointsRingOrange", this));
      m_Items.Add("button_pkt03", new CL_obmenoPointSymbol("RingMagenta", @"SystemDrawings\PS_magentaRing.vdcl", 0.25, "OBMENO_PointsRingMagenta", this));

      // Scale is 0.5 here and 0.25 for the ring entries above. Draw passes the scale to the block
      // insert unchanged.
      m_Items.Add("button_pkt04", new CL_obmenoPointSymbol("Gully", @"SystemDrawings\PS_gulli.vdcl", 0.5, "OBMENO_PointsGully", this));

      m_Items.Add("button_pkt05", new CL_obmenoPointSymbol("CrossBlue", @"SystemDrawings\PS_blueKreisKreuz100_0.3.vdcl", 0.5, "OBMENO_PointsCrossBlue", this));
      m_Items.Add("button_pkt06", new CL_obmenoPointSymbol("CrossGreen", @"SystemDrawings\PS_greenKreisKreuz100_0.3.vdcl", 0.5, "OBMENO_PointsCrossGreen", this));
      m_Items.Add("button_pkt07", new CL_obmenoPointSymbol("CrossMagenta", @"SystemDrawings\PS_magentaKreisKreuz100_0.3.vdcl", 0.5, "OBMENO_PointsCrossMagenta", this));

      m_Items.Add("button_pktDGM", new CL_obmenoPointSymbol("DGM", @"SystemDrawings\PS_DGM.vdcl", 0.5, "OBMENO_PointsDGM", this));


      /// GUI - Meßpunktsymbole
      m_Items.Add("button_pkt_Ring01", new CL_obmenoPointSymbol("RingBlack", @"SystemDrawings\PS_Ring_Black.vdcl", 0.25, "OBMENO_PointsRingBlack", this));
      m_Items.Add("button_pkt_Ring02", new CL_obmenoPointSymbol("RingRed", @"SystemDrawings\PS_Ring_Red.vdcl", 0.25, "OBMENO_PointsRingRed", this));
      m_Items.Add("button_pkt_Ring03", new CL_obmenoPointSymbol("RingBlue", @"SystemDrawings\PS_Ring_Blue.vdcl", 0.25, "OBMENO_PointsRingBlue", this));
      // This entry has the same code as button_pkt01 but a different drawing file. Only a key
      // lookup or a file-name lookup can tell the two apart.
      m_Items.Add("button_pkt_Ring04", new CL_obmenoPointSymbol("RingGreen", @"SystemDrawings\PS_Ring_Green.vdcl", 0.25, "OBMENO_PointsRingGreen", this));
      m_Items.Add("button_pkt_Ring05", new CL_obmenoPointSymbol("RingMagenta", @"SystemDrawings\PS_Ring_Magenta.vdcl", 0.25, "OBMENO_PointsRingMagenta", this));
      m_Items.Add("button_pkt_Ring06", new CL_obmenoPointSymbol("RingOrange", @"SystemDrawings\PS_Ring_Orange.vdcl", 0.25, "OBMENO_PointsRingOrange", this));
      m_Items.Add("button_pkt_Ring07", new CL_obmenoPointSymbol("RingTürkis", @"SystemDrawings\PS_Ring_Türkis.vdcl", 0.25, "OBMENO_PointsRingTürkis", this));
      m_Items.Add("button_pkt_Ring08", new CL_obmenoPointSymbol("RingYellow", @"SystemDrawings\PS_Ring_Yellow.vdcl", 0.25, "OBMENO_PointsRingYellow", this));
      m_Items.Add("button_pkt_Ring09", new CL_obmenoPointSymbol("RingLightGreen", @"SystemDrawings\PS_Ring_LightGreen.vdcl", 0.25, "OBMENO_PointsRingLightGreen", this));

      m_Items.Add("button_pkt_RingCross01", new CL_obmenoPointSymbol("RingCrossBlack", @"SystemDrawings\PS_RingCross_Black.vdcl", 0.5, "OBMENO_PointsRingCrossBlack", this));
      m_Items.Add("button_pkt_RingCross02", new CL_obmenoPointSymbol("RingCrossRed", @"SystemDrawings\PS_RingCross_Red.vdcl", 0.5, "OBMENO_PointsRingCrossRed", this));
      m_Items.Add("button_pkt_RingCross03", new CL_obmenoPointSymbol("RingCrossBlue", @"SystemDrawings\PS_RingCross_Blue.vdcl", 0.5, "OBMENO_PointsRingCrossBlue", this));
      m_Items.Add("button_pkt_RingCross04", new CL_obmenoPointSymbol("RingCrossGreen", @"SystemDrawings\PS_RingCross_Green.vdcl", 0.5, "OBMENO_PointsRingCrossGreen", this));
      m_Items.Add("button_pkt_RingCross05", new CL_obmenoPointSymbol("RingCrossMagenta", @"SystemDrawings\PS_RingCross_Magenta.vdcl", 0.5, "OBMENO_PointsRingCrossMagenta", this));
      m_Items.Add("button_pkt_RingCross06", new CL_obmenoPointSymbol("RingCrossOrange", @"SystemDrawings\PS_RingCross_Orange.vdcl", 0.5, "OBMENO_PointsRingCrossOrange", this));
      m_Items.Add("button_pkt_RingCross07", new CL_obmenoPointSymbol("RingCrossTürkis", @"SystemDrawings\PS_RingCross_Türkis.vdcl", 0.5, "OBMENO_PointsRingCrossTürkis", this));
      m_Items.Add("button_pkt_RingCross08", new CL_obmenoPointSymbol("RingCrossYellow", @"SystemDrawings\PS_RingCross_Yellow.vdcl", 0.5, "OBMENO_PointsRingCrossYellow", this));
      m_Items.Add("button_pkt_RingCross09", new CL_obmenoPointSymbol("RingCrossLightGreen", @"SystemDrawings\PS_RingCross_LightGreen.vdcl", 0.5, "OBMENO_PointsRingCrossLightGreen", this));

      m_Items.Add("button_pkt_Cross01", new CL_obmenoPointSymbol("CrossBlack", @"SystemDrawings\PS_Cross_Black.vdcl", 0.25, "OBMENO_PointsCrossBlack", this));
      m_Items.Add("button_pkt_Cross02", new CL_obmenoPointSymbol("CrossRed", @"SystemDrawings\PS_Cross_Red.vdcl", 0.25, "OBMENO_PointsCrossRed", this));
      m_Items.Add("button_pkt_Cross03", new CL_obmenoPointSymbol("CrossBlue", @"SystemDrawings\PS_Cross_Blue.vdcl", 0.25, "OBMENO_PointsCrossBlue", this));
      m_Items.Add("button_pkt_Cross04", new CL_obmenoPointSymbol("CrossGreen", @"SystemDrawings\PS_Cross_Green.vdcl", 0.25, "OBMENO_PointsCrossGreen", this));
      m_Items.Add("button_pkt_Cross05", new CL_obmenoPointSymbol("CrossMagenta", @"SystemDrawings\PS_Cross_Magenta.vdcl", 0.25, "OBMENO_PointsCrossMagenta", this));
      m_Items.Add("button_pkt_Cross06", new CL_obmenoPointSymbol("CrossOrange", @"SystemDrawings\PS_Cross_Orange.vdcl", 0.25, "OBMENO_PointsCrossOrange", this));
      m_Items.Add("button_pkt_Cross07", new CL_obmenoPointSymbol("CrossTürkis", @"SystemDrawings\PS_Cross_Türkis.vdcl", 0.25, "OBMENO_PointsCrossTürkis", this));
      m_Items.Add("button_pkt_Cross08", new CL_obmenoPointSymbol("CrossYellow", @"SystemDrawings\PS_Cross_Yellow.vdcl", 0.25, "OBMENO_PointsCrossYellow", this));
      m_Items.Add("button_pkt_Cross09", new CL_obmenoPointSymbol("CrossLightGreen", @"SystemDrawings\PS_Cross_LightGreen.vdcl", 0.25, "OBMENO_PointsCrossLightGreen", this));

      m_Items.Add("button_pkt_Square01", new CL_obmenoPointSymbol("SquareBlack", @"SystemDrawings\PS_Square_Black.vdcl", 0.25, "OBMENO_PointsSquareBlack", this));
      m_Items.Add("button_pkt_Square02", new CL_obmenoPointSymbol("SquareRed", @"SystemDrawings\PS_Square_Red.vdcl", 0.25, "OBMENO_PointsSquareRed", this));
      m_Items.Add("button_pkt_Square03", new CL_obmenoPointSymbol("SquareBlue", @"SystemDrawings\PS_Square_Blue.vdcl", 0.25, "OBMENO_PointsSquareBlue", this));
      m_Items.Add("button_pkt_Square04", new CL_obmenoPointSymbol("SquareGreen", @"SystemDrawings\PS_Square_Green.vdcl", 0.25, "OBMENO_PointsSquareGreen", this));
      m_Items.Add("button_pkt_Square05", new CL_obmenoPointSymbol("SquareMagenta", @"SystemDrawings\PS_Square_Magenta.vdcl", 0.25, "OBMENO_PointsSquareMagenta", this));
      m_Items.Add("button_pkt_Square06", new CL_obmenoPointSymbol("SquareOrange", @"SystemDrawings\PS_Square_Orange.vdcl", 0.25, "OBMENO_PointsSquareOrange", this));
      m_Items.Add("button_pkt_Square07", new CL_obmenoPointSymbol("SquareTürkis", @"SystemDrawings\PS_Square_Türkis.vdcl", 0.25, "OBMENO_PointsSquareTürkis", this));
      m_Items.Add("button_pkt_Square08", new CL_obmenoPointSymbol("SquareYellow", @"SystemDrawings\PS_Square_Yellow.vdcl", 0.25, "OBMENO_PointsSquareYellow", this));
      m_Items.Add("button_pkt_Square09", new CL_obmenoPointSymbol("SquareLightGreen", @"SystemDrawings\PS_Square_LightGreen.vdcl", 0.25, "OBMENO_PointsSquareLightGreen", this));

      // All LFG entries share the code "LFG". GetItem("LFG") can therefore return only one of
      // them, and the rest are reachable only by key or by drawing file name.
      m_Items.Add("LFG_Standard", new CL_obmenoPointSymbol("LFG", @"SystemDrawings\PS_LFGMesspunkte.vdcl", 0.25, "LFG", this));    // LFG-Abfrage Layer
      m_Items.Add("LFG_Lightgreen", new CL_obmenoPointSymbol("LFG", @"SystemDrawings\PS_LFG_Lightgreen.vdcl", 0.25, "LFG", this));    // LFG-Rand_Classifikation_visualize3D!
      m_Items.Add("LFG_Magenta", new CL_obmenoPointSymbol("LFG", @"SystemDrawings\PS_LFG_Magenta.vdcl", 0.25, "LFG", this));    // LFG-Rand_Classifikation_visualize3D!
      m_Items.Add("LFG_Orange", new CL_obmenoPointSymbol("LFG", @"SystemDrawings\PS_LFG_Orange.vdcl", 0.25, "LFG", this));    // LFG-Rand_Classifikation_visualize3D!
      m_Items.Add("LFG_Red", new CL_obmenoPointSymbol("LFG", @"SystemDrawings\PS_LFG_Red.vdcl", 0.25, "LFG", this));    // LFG-Rand_Classifikation_visualize3D!
      m_Items.Add("LFG_Türkis", new CL_obmenoPointSymbol("LFG", @"SystemDrawings\PS_LFG_Türkis.vdcl", 0.25, "LFG", this));    // LFG-Rand_Classifikation_visualize3D!
      m_Items.Add("LFG_Yellow", new CL_obmenoPointSymbol("LFG", @"SystemDrawings\PS_LFG_Yellow.vdcl", 0.25, "LFG", this));    // LFG-Rand_Classifikation_visualize3D!
      m_Items.Add("LFG_Black", new CL_obmenoPointSymbol("LFG", @"SystemDrawings\PS_LFG_Black.vdcl", 0.25, "LFG", this));    // LFG-Rand_Classifikation_visualize3D!
      m_Items.Add("LFG_Blue", new CL_obmenoPointSymbol("LFG", @"SystemDrawings\PS_LFG_Blue.vdcl", 0.25, "LFG", this));    // LFG-Rand_Classifikation_visualize3D!
      m_Items.Add("LFG_Green", new CL_obmenoPointSymbol("LFG", @"SystemDrawings\PS_LFG_Green.vdcl", 0.25, "LFG", this));    // LFG-Rand_Classifikation_visualize3D!

      // These two entries use the same code and file as the MowerLeft and MowerRight entries
      // further down. They differ only by key.
      m_Items.Add("DgmCrossedMowerLeft", new CL_obmenoPointSymbol("DgmCrossedMowerLeft", "SystemDrawings\\PS_mower_left.vdcl"  , 0.25, "OBMENO_DgmCrossed", this)); // DGM-Auswertung, Mähroboter überfahrene DGM-Messwerte kennzeichnen
      m_Items.Add("DgmCrossedMowerRight", new CL_obmenoPointSymbol("DgmCrossedMowerRight", "SystemDrawings\\PS_mower_right.vdcl", 0.25, "OBMENO_DgmCrossed", this)); // DGM-Auswertung, Mähroboter überfahrene DGM-Messwerte kennzeichnen


      /// erzeugt wenn symboltabelle gefüllt wird aus dem Programmverzeichnis.pal?.
      //BUT_RingGruen;01_RingGruen;0,25;OBMENO_PointsRingGreen
      m_Items.Add("BUT_RingGruen",           new CL_obmenoPointSymbol("RingGreen", @"SystemDrawings\PS_greenRing.vdcl", 0.25, "OBMENO_PointsRingGreen", this));

      //BUT_RingOrange;01_RingOrange;0,25;OBMENO_PointsRingOrange
      m_Items.Add("BUT_RingOrange",          new CL_obmenoPointSymbol("RingOrange", @"SystemDrawings\PS_orangeRing.vdcl", 0.25, "OBMENO_PointsRingOrange", this));

      //BUT_RingMagenta;02_RingMagenta;0,25;OBMENO_PointsRingMagenta
      m_Items.Add("BUT_RingMagenta",         new CL_obmenoPointSymbol("RingMagenta", @"SystemDrawings\PS_magentaRing.vdcl", 0.25, "OBMENO_PointsRingMagenta", this));
      
      //BUT_Gulli;Gully;0,5;OBMENO_PointsGully
      m_Items.Add("BUT_Gulli",               new CL_obmenoPointSymbol("Gully", @"SystemDrawings\PS_gulli.vdcl", 0.5, "OBMENO_PointsGully", this));

      //BUT_KreuzBlauInnen;CrossBlue;0,5;OBMENO_PointsCrossBlue
      m_Items.Add("BUT_KreuzBlauInnen",      new CL_obmenoPointSymbol("CrossBlue", @"SystemDrawings\PS_blueKreisKreuz100_0.3.vdcl", 0.5, "OBMENO_PointsCrossBlue", this));

      //BUT_KreuzGruen;CrossGreen;0,5;OBMENO_PointsCrossGreen
      m_Items.Add("BUT_KreuzGruen",          new CL_obmenoPointSymbol("CrossGreen", @"SystemDrawings\PS_greenKreisKreuz100_0.3.vdcl", 0.5, "OBMENO_PointsCrossGreen", this));
      
      //BUT_Point_KreuzMagenta;CrossMagenta;0,5;OBMENO_PointsCrossMagenta
      m_Items.Add("BUT_Point_KreuzMagenta",  new CL_obmenoPointSymbol("CrossMagenta", @"SystemDrawings\PS_magentaKreisKreuz100_0.3.vdcl", 0.5, "OBMENO_PointsCrossMagenta", this));
      
      //BUT_Festpunkt;Reference;0,5;OBMENO_PointsReference
      m_Items.Add("BUT_Festpunkt",           new CL_obmenoPointSymbol("Reference", @"SystemDrawings\PS_Festpunkt.vdcl", 0.5, "OBMENO_PointsReference", this));
      
      //BUT_Absteckpunkt;StakeOut;0,5;OBMENO_PointsStakeOut
      m_Items.Add("BUT_Absteckpunkt",        new CL_obmenoPointSymbol("StakeOut", @"SystemDrawings\PS_Absteckpunkt.vdcl", 0.5, "OBMENO_PointsStakeOut", this));

      //BUT_DgmCrossed;DgmCrossed;0,5;OBMENO_DgmCrossed
      m_Items.Add("BUT_DgmCrossed",          new CL_obmenoPointSymbol("DgmCrossed", @"SystemDrawings\PS_DgmCrossed.vdcl", 0.5, "OBMENO_DgmCrossed", this));

      //MowerLeft;DgmCrossedMowerLeft;0,25;OBMENO_DgmCrossed
      m_Items.Add("MowerLeft",               new CL_obmenoPointSymbol("DgmCrossedMowerLeft", "SystemDrawings\\PS_mower_left.vdcl"  , 0.25, "OBMENO_DgmCrossed", this));
      
      //MowerRight;DgmCrossedMowerRight;0,25;OBMENO_DgmCrossed
      m_Items.Add("MowerRight",              new CL_obmenoPointSymbol("DgmCrossedMowerRight", "SystemDrawings\\PS_mower_right.vdcl", 0.25, "OBMENO_DgmCrossed", this));
      
      //9209
      m_Items.Add("Temp",                    new CL_obmenoPointSymbol("TEMP", @"SystemDrawings\PS_Temp.vdcl",0.25,"OBMENO_Temp_Point",this));

      // Standard Punktcode
      //Point_Default;00_Default;0,5;OBMENO_PointsDefault’
      DefaultSymbol = new CL_obmenoPointSymbol("PointDefault", @"SystemDrawings\PS_Default.vdcl", 0.5, "OBMENO_PointsDefault", this);
    }

    /// <summary>
    /// Fills a smaller table: only the BUT_ entries, the two mower entries and the default. After
    /// this call, GetSymbolByButton returns null for any "button_pkt..." key, and the "Temp" and
    /// LFG entries are not present.
    /// </summary>
    public void DefineStandard_Navi(string csRootPath)
    {
      RootPath = csRootPath;

      // Clearing here also removes any entries left from an earlier DefineStandard call.
      m_Items.Clear();
      //BUT_RingGruen;01_RingGruen;0,25;OBMENO_PointsRingGreen
      m_Items.Add("BUT_RingGruen", new CL_obmenoPointSymbol("RingGreen", @"SystemDrawings\PS_greenRing.vdcl", 0.25, "OBMENO_PointsRingGreen", this));

      //BUT_RingOrange;01_RingOrange;0,25;OBMENO_PointsRingOrange
      m_Items.Add("BUT_RingOrange", new CL_obmenoPointSymbol("RingOrange", @"SystemDrawings\PS_orangeRing.vdcl", 0.25, "OBMENO_PointsRingOrange", this));

      //BUT_RingMagenta;02_RingMagenta;0,25;OBMENO_PointsRingMagenta
      m_Items.Add("BUT_RingMagenta", new CL_obmenoPointSymbol("RingMagenta", @"SystemDrawings\PS_magentaRing.vdcl", 0.25, "OBMENO_PointsRingMagenta", this));

      //BUT_Gulli;Gully;0,5;OBMENO_PointsGully
      m_Items.Add("BUT_Gulli", new CL_obmenoPointSymbol("Gully", @"SystemDrawings\PS_gulli.vdcl", 0.5, "OBMENO_PointsGully", this));

      //BUT_KreuzBlauInnen;CrossBlue;0,5;OBMENO_PointsCrossBlue
      m_Items.Add("BUT_KreuzBlauInnen", new CL_obmenoPointSymbol("CrossBlue", @"SystemDrawings\PS_blueKreisKreuz100_0.3.vdcl", 0.5, "OBMENO_PointsCrossBlue", this));

      //BUT_KreuzGruen;CrossGreen;0,5;OBMENO_PointsCrossGreen
      m_Items.Add("BUT_KreuzGruen", new CL_obmenoPointSymbol("CrossGreen", @"SystemDrawings\PS_greenKreisKreuz100_0.3.vdcl", 0.5, "OBMENO_PointsCrossGreen", this));

      //BUT_Point_KreuzMagenta;CrossMagenta;0,5;OBMENO_PointsCrossMagenta
      m_Items.Add("BUT_Point_KreuzMagenta", new CL_obmenoPointSymbol("CrossMagenta", @"SystemDrawings\PS_magentaKreisKreuz100_0.3.vdcl", 0.5, "OBMENO_PointsCrossMagenta", this));

      //BUT_Festpunkt;Reference;0,5;OBMENO_PointsReference
      m_Items.Add("BUT_Festpunkt", new CL_obmenoPointSymbol("Reference", @"SystemDrawings\PS_Festpunkt.vdcl", 0.5, "OBMENO_PointsReference", this));

      //BUT_Absteckpunkt;StakeOut;0,5;OBMENO_PointsStakeOut
      m_Items.Add("BUT_Absteckpunkt", new CL_obmenoPointSymbol("StakeOut", @"SystemDrawings\PS_Absteckpunkt.vdcl", 0.5, "OBMENO_PointsStakeOut", this));

      //BUT_DgmCrossed;DgmCrossed;0,5;OBMENO_DgmCrossed
      m_Items.Add("BUT_DgmCrossed", new CL_obmenoPointSymbol("DgmCrossed", @"SystemDrawings\PS_DgmCrossed.vdcl", 0.5, "OBMENO_DgmCrossed", this));

      //MowerLeft;DgmCrossedMowerLeft;0,25;OBMENO_DgmCrossed
      m_Items.Add("MowerLeft", new CL_obmenoPointSymbol("DgmCrossedMowerLeft", "SystemDrawings\\PS_mower_left.vdcl", 0.25, "OBMENO_DgmCrossed", this));

      //MowerRight;DgmCrossedMowerRight;0,25;OBMENO_DgmCrossed
      m_Items.Add("MowerRight", new CL_obmenoPointSymbol("DgmCrossedMowerRight", "SystemDrawings\\PS_mower_right.vdcl", 0.25, "OBMENO_DgmCrossed", this));

      // Standard Punktcode
      //Point_Default;00_Default;0,5;OBMENO_PointsDefault’
      DefaultSymbol = new CL_obmenoPointSymbol("PointDefault", @"SystemDrawings\PS_Default.vdcl", 0.5, "OBMENO_PointsDefault", this);
    }

    /// <summary>
    /// Returns the live dictionary rather than a copy, so changes made by callers affect every
    /// later lookup.
    /// </summary>
    public Dictionary<string, CL_obmenoPointSymbol> Items
    { 
      get { return m_Items; }
    }

    /// <summary>
    /// Requires DefaultSymbol and RootPath to be set, which DefineStandard or DefineStandard_Navi
    /// does. Before that, the getter throws.
    /// </summary>
    public string FullFilenameDefault
    {
      get { return Path.Combine(RootPath, DefaultSymbol.PathRelative_Symbol); }
    }
    
    
    /// <summary>
    /// An empty user table counts as absent. This covers a loaded file that had no line with four
    /// or five fields, and in that case the user table's DefaultSymbol is ignored as well.
    /// </summary>
    public bool UserSymbolTableExists
    { 
      get 
      {       
        if (UserSymbolTable == null) return false;
        return UserSymbolTable.Items.Count > 0; 
      }
    }

    public string FullFilename(string csPathRelative)
    {
      return Path.Combine(RootPath, csPathRelative);
    }


    // Symbol über Code zurückgeben 
    public string FullFilenameByCode(string csCode) 
    {
      // GetItem falls back to a default symbol when the code is not found. So d is null only when
      // no default symbol has been set.
      CL_obmenoPointSymbol d = GetItem(csCode);
      if (d == null) return string.Empty;
      // The path is combined with this collection's RootPath, even when the symbol was found in
      // the user table, which has its own RootPath.
      return Path.Combine(RootPath, d.PathRelative_Symbol);
    }

    #region Punktsymbol Code zu 

    // Punktsymbol zu gegebenem Code
    private CL_obmenoPointSymbol GetItemOrNull(string csCode)
    {
      // Returns the first symbol whose Code matches exactly, using ordinal and case-sensitive
      // comparison. Returns null when nothing matches.
      CL_obmenoPointSymbol clItem = null;
      foreach (var clItem1 in m_Items)
      {
        if (clItem1.Value.Code.Equals(csCode))
        {
          clItem = clItem1.Value;
          break;
        }
      }
      return clItem;
    }
    /// <summary>
    /// Returns true when the code is found in the user table or the built-in table. Otherwise the
    /// out value is set to a default and the method returns false. Unlike the single-argument
    /// overload, it never checks whether the symbol's file exists.
    /// </summary>
    public bool GetItem(string csCode, out CL_obmenoPointSymbol clPointSymbol)
    {
      clPointSymbol = null;
      // Searching the user table first means a user entry overrides a built-in entry with the same
      // code.
      if (UserSymbolTableExists == true) clPointSymbol = UserSymbolTable.GetItemOrNull(csCode);
      // kein Symbol -> Standardsymboltabelle durchsuchen
      if (clPointSymbol == null) clPointSymbol = GetItemOrNull(csCode);

      if (clPointSymbol != null) return true;

      // Standardsymbol zurückgeben, Benutzer- oder Programmstandardsymbol
      if (UserSymbolTableExists == true) clPointSymbol = UserSymbolTable.DefaultSymbol;
      else clPointSymbol = DefaultSymbol;

      return false;
    }

    /// <summary>
    /// Resolves a code to a symbol whose drawing file exists. For example, if "Gully" is in neither
    /// table, or PS_gulli.vdcl is missing at the symbol's FullFilename, the result is a default
    /// symbol. That default is the user default if its file exists, otherwise the built-in
    /// DefaultSymbol. The built-in default's file is not checked.
    /// </summary>
    public CL_obmenoPointSymbol GetItem(string csCode)
    {
      CL_obmenoPointSymbol pSymbol = null;

      if (UserSymbolTableExists == true) pSymbol = UserSymbolTable.GetItemOrNull(csCode);
      // If the user table has an entry for the code whose file is missing, no second attempt is
      // made with the built-in entry of the same code. The method goes straight to the defaults.
      if (pSymbol == null) pSymbol = GetItemOrNull(csCode);


      //#446 Filename Property befüllen und die Dateiexistenz prüfen
      if (pSymbol != null)
        if (System.IO.File.Exists(pSymbol.FullFilename)) return pSymbol;

      /// Standardsymbol zurückgeben, Benutzer- oder Programmstandardsymbol
      if (UserSymbolTableExists)
      {
        /// #444: geänderte DefaultSymbole in der Punkttabelle laden und bei nicht Exists immer Path.Combine (obmeno.ProgrammFolder.......)
        if (UserSymbolTable.DefaultSymbol != null)
        {
          // A user default whose file is missing is replaced by the built-in default rather than
          // returned.
          if (System.IO.File.Exists(UserSymbolTable.DefaultSymbol.FullFilename))
            pSymbol = UserSymbolTable.DefaultSymbol;
          else
            pSymbol = DefaultSymbol;
        }
        else
          pSymbol = DefaultSymbol;
      }
      else pSymbol = DefaultSymbol;

      return pSymbol;
    }
    #endregion

    #region Punktsymbol Dateiname zu
            
    /// <summary>
    /// Only the file-name part of csSymbol is matched. For example, "C:\x\PS_gulli.vdcl" is reduced
    /// to "PS_gulli.vdcl". Symbols stored under a "DrawingSymbols" path return their own
    /// FullFilename, since Path.Combine with one argument returns it unchanged. All others are
    /// combined with this collection's RootPath.
    /// </summary>
    public string FullFilenameBySymbol(string csSymbol)
    {
      csSymbol = Path.GetFileName(csSymbol);

      CL_obmenoPointSymbol pSymbol = GetItem_Symbol(csSymbol);
      // GetItem_Symbol falls back to DefaultSymbol, so an empty result only occurs when no default
      // is set. An unknown name or a missing file yields the default symbol's path.
      if (pSymbol == null) return string.Empty;

      if (pSymbol.PathRelative_Symbol.Contains("DrawingSymbols"))
      {
          return Path.Combine(pSymbol.FullFilename);
      }

      return Path.Combine(RootPath, pSymbol.PathRelative_Symbol);
    }
    /// <summary>
    /// Returns the same lookup as FullFilenameBySymbol, except that "DrawingSymbols" entries give
    /// their picture file name. For all other entries, the symbol drawing path is returned, not a
    /// picture path.
    /// </summary>
    public string FillFilenamePicBySymbol(string csSymbol)
    {
      csSymbol = Path.GetFileName(csSymbol);

      CL_obmenoPointSymbol pSymbol = GetItem_Symbol(csSymbol);
      if (pSymbol == null) return string.Empty;

      if (pSymbol.PathRelative_Symbol.Contains("DrawingSymbols"))
      {
        return Path.Combine(pSymbol.FullFileName_Pic);
      }

      return Path.Combine(RootPath, pSymbol.PathRelative_Symbol);
    }

    // Punktsymbol zu gegebenem Symboldateinamen
    private CL_obmenoPointSymbol GetItemOrNull_Symbol(string csSymbol)
    {
      CL_obmenoPointSymbol clItem = null;
      foreach (var clItem1 in m_Items)
      {
        // Compares only the file-name part of each stored relative path, ordinal and
        // case-sensitive. The first entry in enumeration order wins.
        if (Path.GetFileName(clItem1.Value.PathRelative_Symbol).Equals(csSymbol))
        {
          clItem = clItem1.Value;
          break;
        }
      }
      return clItem;
    }

    /// <summary>
    /// On a miss, the out value is always the built-in DefaultSymbol, never the user table's
    /// default. This differs from GetItem by code. No file-existence check is made.
    /// </summary>
    public bool GetItem_Symbol(string csSymbol, out CL_obmenoPointSymbol clPointSymbol)
    {
      clPointSymbol = null;
      if (UserSymbolTableExists) clPointSymbol = UserSymbolTable.GetItemOrNull_Symbol(csSymbol);
      // kein Symbol -> Standardsymboltabelle durchsuchen
      if (clPointSymbol == null) clPointSymbol = GetItemOrNull_Symbol(csSymbol);

      if (clPointSymbol != null) return true;

      // Standardsymbol zurückgeben, Benutzer- oder Programmstandardsymbol
      clPointSymbol = DefaultSymbol;

      return false;
    }

    /// <summary>
    /// Liefert das Punktsymbol zum Namen der Symboldatei zurück 
    /// </summary>
    /// <param name="csSymbol">Der Dateiname der Symboldatei des gesuchten Symbols</param>
    /// <returns></returns>

    public CL_obmenoPointSymbol GetItem_Symbol(string csSymbol)
    {
      // Like GetItem by code, this requires the found symbol's file to exist. On a miss or a
      // missing file, it always falls back to the built-in DefaultSymbol.
      CL_obmenoPointSymbol pSymbol = null;

      if (UserSymbolTableExists) pSymbol = UserSymbolTable.GetItemOrNull_Symbol(csSymbol);
      if (pSymbol == null) pSymbol = GetItemOrNull_Symbol(csSymbol);

      if (pSymbol != null)
        if (File.Exists(pSymbol.FullFilename)) return pSymbol;

      /// Standardsymbol zurückgeben, Benutzer- oder Programmstandardsymbol
      /// #444: DefaultSymbole in der Punkttabelle laden und bei nicht Exists immer Path.Combine (obmeno.ProgrammFolder.......)
      pSymbol = DefaultSymbol;

      return pSymbol;
    }
    #endregion

    /// <summary>
    /// Looks up a symbol by dictionary key with an exact match. The built-in table is searched
    /// first and the user table second, which is the reverse of the code lookups. Returns null when
    /// neither table has the key; there is no default fallback.
    /// </summary>
    public CL_obmenoPointSymbol GetSymbolByButton(string csButton)
    {
      bool bFound = false;

      CL_obmenoPointSymbol clPS = null;
      foreach (var clPS1 in m_Items)
      {
        if (clPS1.Key.Equals(csButton) == true)
        {
          clPS = clPS1.Value;
          bFound = true;
          break;
        }
      }

      // The user table is searched only when the built-in table lacked the key and the user table
      // has entries.
      if (UserSymbolTableExists == true & bFound == false)
      {
        // Benuntzer Symboltabelle
        foreach (var clPS1 in UserSymbolTable.Items)
        {
          if (clPS1.Key.Equals(csButton) == true)
          {
            clPS = clPS1.Value;
            bFound = true;
            break;
          }
        }
      }

      return clPS;
    }

    #region

    // Punkt zeichnen
    public vdHandle Draw(vdDocument m_vdDocument, Point3D clPoint, 
                          CL_obmenoPointSymbol clPointSymbol, string csPointNo,  
                          string csLayername, string csApplicationName, string csTheme, eOBMENO_XDataID eXDataID)
    {


      // Inserts the symbol's drawing as a block at clPoint, using the symbol's scale and a
      // rotation of 0.0. XData is built from the application name, theme and XData id, and the
      // handle of the inserted block is returned.
      vdHandle clHandle = null;

      // A blank or whitespace layer argument falls back to the symbol's own layer name.
      string csLayer = string.IsNullOrWhiteSpace(csLayername) == true ? clPointSymbol.Layername : csLayername;

      // The block file is resolved against this collection's RootPath, even when the symbol came
      // from the user table.
      string csPath = FullFilename(clPointSymbol.PathRelative_Symbol);

      CL_aldenorXData clXData = new CL_aldenorXData(csApplicationName, csTheme, (int)eXDataID);

      // When a point number is given, the insert overload that also takes the number is used.
      if (string.IsNullOrWhiteSpace(csPointNo) == false)
        clHandle = CL_aldenorVDRAW.BlockInsert_HDL(m_vdDocument, csPath, clPoint, clPointSymbol.Scale, 0.0, csLayer, csPointNo, clXData);
      else
        clHandle = CL_aldenorVDRAW.BlockInsert_HDL(m_vdDocument, csPath, clPoint, clPointSymbol.Scale, 0.0, csLayer, clXData);


      return clHandle;
    }
    // Punkt zeichnen: Punktsymbol  wird anhand des Codes gesucht
    public vdHandle Draw(vdDocument m_vdDocument, Point3D clPoint, string csCode, string csPointNo, 
                          string csLayername, string csApplicationName, string csTheme, eOBMENO_XDataID eXDataID)
    {
      // GetItem falls back to a default, so clSymbol is null only if no default symbol has been
      // set.
      CL_obmenoPointSymbol clSymbol = GetItem(csCode);

      return Draw(m_vdDocument, clPoint, clSymbol, csPointNo, csLayername, csApplicationName, csTheme, eXDataID);
    }
    // Punkt zeichnen: Punktsymbol  wird anhand des Codes gesucht, Layer wird aus dem Symbol gelesen
    public vdHandle Draw(vdDocument m_vdDocument, Point3D clPoint, string csCode, string csPointNo,
                          string csApplicationName, string csTheme)
    {
      CL_obmenoPointSymbol clSymbol = GetItem(csCode);

      // Always draws on the symbol's own layer and tags the insert with eOBMENO_XDataID.Point.
      return Draw(m_vdDocument, clPoint, clSymbol, csPointNo, clSymbol.Layername, csApplicationName, csTheme, eOBMENO_XDataID.Point);
    }
    // Punkt zeichnen: Punktsymbol  wird anhand des Codes gesucht, ohne Layerangabe wird der Layer aus dem Symbol gelesen
    public vdHandle Draw(vdDocument m_vdDocument, Point3D clPoint, string csCode, string csPointNo,
                          string csLayername, string csApplicationName, string csTheme)
    {
      CL_obmenoPointSymbol clSymbol = GetItem(csCode);
      // A blank layer argument selects the symbol's layer here, and Draw applies the same rule
      // again.
      string csSymbolLayer = string.IsNullOrWhiteSpace(csLayername) == true ? clSymbol.Layername : csLayername;

      return Draw(m_vdDocument, clPoint, clSymbol, csPointNo, csSymbolLayer, csApplicationName, csTheme, eOBMENO_XDataID.Point);
    }

    // Punkt zeichnen: Standard Punktsymbol  
    public vdHandle DrawStandard(vdDocument m_vdDocument, Point3D clPoint, string csPointNo, 
                                  string csLayername, string csApplicationName, string csTheme)
    {
      // A blank layer argument makes Draw use DefaultSymbol's layer.
      return Draw(m_vdDocument, clPoint, DefaultSymbol, csPointNo, csLayername, csApplicationName, csTheme, eOBMENO_XDataID.Point);
    }
    public vdHandle DrawStandard(vdDocument m_vdDocument, Point3D clPoint, string csPointNo,
                                  string csApplicationName, string csTheme)
    {
      return Draw(m_vdDocument, clPoint, DefaultSymbol, csPointNo, DefaultSymbol.Layername, csApplicationName, csTheme, eOBMENO_XDataID.Point);
    }
    #endregion

    // Punktsymboltabelle aus Datei laden
    public void LoadUserSymbolTableFromFile(string csPointSymbolFile, string _RootPath)
    {
      // Reads a semicolon-separated table into a new user collection that replaces any previous
      // one. Lines starting with "/" are skipped. The first other line sets RootPath when
      // _RootPath is null. Each line with four fields (code;pic;scale;symbol) or five fields
      // (code;pic;layer;scale;symbol) becomes one entry; lines with any other count are skipped.
      string csLine = string.Empty;
      string[] csItems = null;
      // Scales are parsed with en-US rules and NumberStyles.Float, which accepts "0.25". A value
      // written as "0,25" fails to parse, and that entry gets scale 1.0.
      IFormatProvider iFormatProvider = System.Globalization.CultureInfo.GetCultureInfo("en-US");
      int i = 1;
      bool bInit = false;

      UserSymbolTable = new CL_obmenoPointSymbolCollection();
      UserSymbolTable.Items.Clear();

      using (StreamReader sr = new StreamReader(csPointSymbolFile))
      {
        // The loop runs until ReadLine returns null at end of file. An empty line splits into one
        // field and is skipped by the field-count check.
        while ((csLine = sr.ReadLine()) != null)
        {
          // Kommentarzeile
          if (csLine.StartsWith("/") == true)
            continue;

          if (bInit == false)
          {
            // i is still 1 on the first non-comment line, because it only increases after an entry
            // is added. The root path is read from that line with surrounding quotes removed. The
            // same line still goes through the field split below; it adds an entry only if it
            // happens to have four or five fields.
            if (_RootPath == null && i == 1)
              UserSymbolTable.RootPath = csLine.Trim().Trim('"');
            else
              UserSymbolTable.RootPath = _RootPath;

            bInit = true;
          }

          // Each field is trimmed of whitespace and then of surrounding double quotes.
          csItems = csLine.Split(';');
          string csCode = string.Empty;
          string csPicName = string.Empty;
          string csLayer = string.Empty;
          double dScale = 1.0;
          string csSymbol = string.Empty;

          // In this four-field form the layer stays empty.
          if (csItems.Length == 4)  // Parameters stored without Layer
          {
            csCode = csItems[0].Trim().Trim('"');
            csPicName = csItems[1].Trim().Trim('"');
            dScale = 1.0d;
            if (double.TryParse(csItems[2].Trim(), System.Globalization.NumberStyles.Float, iFormatProvider, out dScale) == false)
              dScale = 1.0d;
            csSymbol = csItems[3].Trim().Trim('"');
          }
          else if (csItems.Length == 5) // Parameters stored with Layer
          {
            csCode = csItems[0].Trim().Trim('"');
            csPicName = csItems[1].Trim().Trim('"');
            csLayer = csItems[2].Trim().Trim('"');
            dScale = 1.0d;
            if (double.TryParse(csItems[3].Trim(), System.Globalization.NumberStyles.Float, iFormatProvider, out dScale) == false)
              dScale = 1.0d;
            csSymbol = csItems[4].Trim().Trim('"');
          }
          else continue;

          // The symbol is owned by UserSymbolTable, so it resolves against that table's RootPath.
          CL_obmenoPointSymbol clSymbol = new CL_obmenoPointSymbol(csCode, csPicName, dScale, csSymbol, UserSymbolTable, csLayer);

          // Keys are built from the entry count i as its quotient and remainder by 9. For example,
          // i=3 gives j=0 and key "button_pkt_User03". i=9 gives j=1, remainder 0, key
          // "button_pkt_User10". i=14 gives "button_pkt_User15". Because the remainder is a single
          // digit from 0 to 8, every key is distinct and Add cannot throw.
          int j = i / 9;
          string csKey = string.Empty;

          if (j <= 0)
            csKey = "button_pkt_User" + j + i;
          else
            csKey = "button_pkt_User" + j + (i - (9 * j));

          UserSymbolTable.m_Items.Add(csKey, clSymbol);

          // i counts accepted entries only, so skipped lines do not leave gaps in the keys.
          i++;
        }
        sr.Close();
      }
    }

    /// <summary>
    /// With no root path argument, RootPath is taken from the first non-comment line of the file.
    /// </summary>
    public void LoadUserSymbolTableFromFile(string csPointSymbolFile)
    {
      LoadUserSymbolTableFromFile(csPointSymbolFile, null);
    }

    /// <summary>
    /// Writes this collection's own Items, not the user table, as ';'-separated CSV with no header
    /// line and en-US number format, so scales use '.'. Because EnforceCsvColumnAttribute is set,
    /// only members of CL_CSV_PointSymbolTableOut marked with LINQtoCSV's CsvColumn attribute are
    /// written, in the order that attribute defines.
    /// </summary>
    public bool SavePointTableToFile(string FilePath)
    {
      // A blank path returns false without writing anything.
      if (string.IsNullOrWhiteSpace(FilePath)) return false;

      List<CL_CSV_PointSymbolTableOut> clPoints = new List<CL_CSV_PointSymbolTableOut>();
      

      CsvFileDescription inputFileDescription = new CsvFileDescription
      {
        SeparatorChar = ';',
        FirstLineHasColumnNames = false,
        EnforceCsvColumnAttribute = true,
        FileCultureInfo = new System.Globalization.CultureInfo("en-US"),
      };

      foreach (var clPointSymbol in Items)
      {
        clPoints.Add(new CL_CSV_PointSymbolTableOut()
        {
          Code = clPointSymbol.Value.Code,
          SymbolPath = clPointSymbol.Value.PathRelative_Symbol,
          Skale = clPointSymbol.Value.Scale,
          Layer = clPointSymbol.Value.Layername,
          PicPath = clPointSymbol.Value.PathRelative_Pic
        });
      }
      // Any exception from the CSV write is logged and turns into a false return. A write that
      // fails partway may leave a partial file behind.
      try
      {
        CsvContext cc = new CsvContext();
        cc.Write(clPoints, FilePath, inputFileDescription);
      }
      catch
      {
        Logger.writeToLogFile("Pointsymbol to CSV Konvertierung fehlgeschlagen");
        return false;
      }
      return true;
    }

  }
}
