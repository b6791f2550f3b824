/*
 * Reads coordinate point files line by line. A format object holds the separators, the
 * decimal-comma flag and the 1-based column positions and lengths. ScanLine turns one text line
 * into a point, a symbol code and a polyline code, using one of three layouts: a fixed standard
 * layout, a delimiter-split layout or a fixed-column layout. GetActualPointSymbol then maps the
 * symbol code to a symbol file on disk, using a symbol table loaded lazily from
 * SymbolTableFileName and falling back to the standard symbol code. The list class holds several
 * formats and stores them as XML through their public properties; on first use it builds them from
 * the legacy ini section and writes the XML file. Internal fields and XmlIgnore properties are not
 * stored, so after deserialization they hold constructor values.
 */
using aldenor.GEO;
using aldenor.Tools;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using aldenor.DGM.Properties;

namespace aldenor.DGM
{
    /// <summary>
    /// Settings for one import layout, plus the parsing and symbol-lookup code that uses them.
    /// Column fields are 1-based, and 0 disables a column; the numbers are token positions for
    /// ASCII_csv and character positions for ASCII_ColumnLength. A new field must be added to the
    /// constructor, SetDefault and Clone. It also needs a public property without XmlIgnore to
    /// survive the XML round trip.
    /// </summary>
    public class CL_melbeVik_FileFormat
    {
        internal string m_szName;            // Format-Name
        internal string m_szSymbolTableFile; // Symboltabelle
        internal string m_csStdKzSymbol;     // Punktsymbol fuer einen unbekannten Punktkoerpercode

        internal eDGM_KooFileType m_eTyp;             // Typ des Koordinatenfiles
        /// <summary>
        /// When true, numbers are parsed with the de-DE culture, so 12,5 reads as 12.5. Otherwise
        /// the invariant culture is used, which takes a comma as a group separator, so 12,5 reads
        /// as 125.
        /// </summary>
        internal bool m_bTrennDeziKomma;     // Dezimaltrennzeichen
        /// <summary>
        /// Every character of this string is a separate separator, because the scanners split on
        /// its char array; the default splits on tab, space and semicolon alike.
        /// </summary>
        internal string m_csTrennColumn;     // Trennzeichen fuer eine Spalte
        internal bool m_bMitFormFeed;        // bei Ausgabe auf Datei, Seitenvorschu
        internal int m_nKopfzeilen;          // Anzahl Kopfzeilen
        /// <summary>
        /// Positions come in pairs of column and length. The column is 1-based and 0 means the
        /// value is absent. The length is used only by ScanLine_ColumnLength, where a length of 0
        /// yields an empty token that fails to parse.
        /// </summary>
        internal int m_nSpX;                 // Spalte x-Wert   (Spaltenaufbau: Sp, Sp_Len)
        internal int m_nLenX;
        internal int m_nSpY;                 // Spalte y-Wert
        internal int m_nLenY;
        internal int m_nSpZ;                 // Spalte z-Wert
        internal int m_nLenZ;
        internal int m_nSpPktNr;             // Spalte Punktnummer
        internal int m_nLenPktNr;
        internal int m_nSpKzSymbol;          // Spalte Kennzahl fuer Punkt-Symbol
        internal int m_nLenKzSymbol;
        internal int m_nSpKzPoly;            // Spalte Kennzahl fuer Polylinie
        internal int m_nLenKzPoly;
        internal double m_dZundef;           // Z-Wert undefiniert
        internal bool m_bMitKzPolyline;      // KZ-Polylinie anzeigen: ueber KzPoly on/off
        internal bool m_bKzInclKoordinaten;  // KZ-Polylinie mit Koordinaten

        internal string m_szKzNewLine;     // Kennzahl fuer AbschluÃŸ der Polylinie: mindestens ein Buchstaben erforderlich: ab Position 2 Fortsetzung

        internal bool m_bTransformPolarKoordinaten; // Polarkoordinaten aus GPSWin/Trimble transformieren - Status
        internal double m_dMittlMeridian;    // bei Transformation 'Polar/Grad-Min-Sek' Mittlerer Meridian, default: 3 ==> Name nicht aendern, da XML-Kompatibilitaet

        internal bool m_bUseDefaultFormat;   // Wird bei der Initialisierung gesetzt wenn CL_melbeVik_FileFormatList nicht in der MELBEVIK.INI zu finden ist.
        //      Aus MELBEVIK.INI [DGM] DGM_IMPORTFORMAT_USEDEFAULT=1
        internal bool m_bShowSymbols;        // Line/Symbol wird angezeigt
        internal bool m_bCreatePolyline;     // Line wird erstellt
        internal double m_dMassstab;         // Massstab Punktsymbol/Polyline
        internal double m_dTextHeight;       // Unterlaengenhoehe fuer Schiftzug in Massstab 1:1
        internal int m_nDezimal;             // gewuenschte Dezimalstellen
        internal string m_csLayer;           // Layernamen
        internal string m_csInputFileName;   // Name des Einleseformates

        /// <summary>
        /// Null until GetActualPointSymbol first needs it and loads it from m_szSymbolTableFile;
        /// changing the file name afterwards does not reload it. Clone copies the reference, so
        /// clones made after loading share one table.
        /// </summary>
        internal CL_melbeVik_PointSymbolContainer m_clSymbolTable;


        /// <summary>
        /// XmlSerializer creates list elements through this constructor, so its values are what
        /// every XmlIgnore property holds after Deserialize. It differs from SetDefault only in the
        /// name and in leaving m_bUseDefaultFormat false, so ScanLine dispatches on m_eTyp.
        /// </summary>
        public CL_melbeVik_FileFormat()
        {
            m_szName = "*NN*";
            m_szSymbolTableFile = CL_melbeVik_App.Defaults.m_csPktSymbolTable;
            m_csStdKzSymbol = CL_melbeVik_App.Defaults.m_csPktSymbolKz;

            m_eTyp = eDGM_KooFileType.ASCII_csv;
            m_bTrennDeziKomma = false;
            m_csTrennColumn = "\t ;";   // egal welches ==> wird ist irrelevant
            m_bMitFormFeed = false;
            m_nKopfzeilen = 0;
            m_nSpX = 2;
            m_nLenX = 0;
            m_nSpY = 3;
            m_nLenY = 0;
            m_nSpZ = 4;
            m_nLenZ = 0;
            m_nSpPktNr = 1;
            m_nLenPktNr = 0;
            m_nSpKzSymbol = 0;
            m_nLenKzSymbol = 0;
            m_nSpKzPoly = 0;
            m_nLenKzPoly = 0;
            m_dZundef = 9999.99;
            m_bMitKzPolyline = false;
            m_bKzInclKoordinaten = false;
            m_szKzNewLine = string.Empty;

            m_bTransformPolarKoordinaten = false;
            m_dMittlMeridian = 3; // Name nicht aendern, damit die XML-datei weider gelesen werden kann

            m_bUseDefaultFormat = false;
            m_bShowSymbols = true;
            m_bCreatePolyline = false;
            m_dMassstab = 1.0;
            m_dTextHeight = 2.0;
            m_nDezimal = 2;
            m_csLayer = "0";
            m_csInputFileName = string.Empty;

            m_clSymbolTable = null;
        }

        /// <summary>
        /// Resets all settings to the constructor values, but names the format Default and sets
        /// m_bUseDefaultFormat. That flag makes ScanLine use the fixed layout of ScanLine_Standard
        /// and ignore every column setting. The symbol table reference is dropped, so the next
        /// symbol lookup loads it again.
        /// </summary>
        public void SetDefault()
        {
            m_szName = "Default";
            m_szSymbolTableFile = CL_melbeVik_App.Defaults.m_csPktSymbolTable;
            m_csStdKzSymbol = CL_melbeVik_App.Defaults.m_csPktSymbolKz;

            m_eTyp = eDGM_KooFileType.ASCII_csv;
            m_bTrennDeziKomma = false;
            m_csTrennColumn = "\t ;";  // egal welches ==> wird ist irrelevant
            m_bMitFormFeed = false;
            m_nKopfzeilen = 0;
            m_nSpX = 2;
            m_nLenX = 0;
            m_nSpY = 3;
            m_nLenY = 0;
            m_nSpZ = 4;
            m_nLenZ = 0;
            m_nSpPktNr = 1;
            m_nLenPktNr = 0;
            m_nSpKzSymbol = 0;
            m_nLenKzSymbol = 0;
            m_nSpKzPoly = 0;
            m_nLenKzPoly = 0;
            m_dZundef = 9999.99;
            m_bMitKzPolyline = false;
            m_bKzInclKoordinaten = false;
            m_szKzNewLine = string.Empty;

            m_bTransformPolarKoordinaten = false;
            m_dMittlMeridian = 3;

            m_bUseDefaultFormat = true;
            m_bShowSymbols = true;
            m_bCreatePolyline = false;
            m_dMassstab = 1.0;
            m_dTextHeight = 2.0;
            m_nDezimal = 2;
            m_csLayer = "0";
            m_csInputFileName = string.Empty;

            m_clSymbolTable = null;
        }

        /// <summary>
        /// Copies each field one to one; strings are immutable, so the symbol table is the only
        /// shared state that matters. A field left out here would keep its constructor value in the
        /// copy.
        /// </summary>
        public CL_melbeVik_FileFormat Clone()
        {
            // This is a shallow copy that shares m_clSymbolTable with the source.
            CL_melbeVik_FileFormat clTmpFormat = new CL_melbeVik_FileFormat
            {
                m_szName = m_szName,
                m_szSymbolTableFile = m_szSymbolTableFile,
                m_csStdKzSymbol = m_csStdKzSymbol,
                
                m_eTyp = m_eTyp,
                m_bTrennDeziKomma = m_bTrennDeziKomma,
                m_csTrennColumn = m_csTrennColumn,
                m_bMitFormFeed = m_bMitFormFeed,
                m_nKopfzeilen = m_nKopfzeilen,
                m_nSpX = m_nSpX,
                m_nLenX = m_nLenX,
                m_nSpY = m_nSpY,
                m_nLenY = m_nLenY,
                m_nSpZ = m_nSpZ,
                m_nLenZ = m_nLenZ,
                m_nSpPktNr = m_nSpPktNr,
                m_nLenPktNr = m_nLenPktNr,
                m_nSpKzSymbol = m_nSpKzSymbol,
                m_nLenKzSymbol = m_nLenKzSymbol,
                m_nSpKzPoly = m_nSpKzPoly,
                m_nLenKzPoly = m_nLenKzPoly,
                m_dZundef = m_dZundef,
                m_bMitKzPolyline = m_bMitKzPolyline,
                m_bKzInclKoordinaten = m_bKzInclKoordinaten,
                m_szKzNewLine = m_szKzNewLine,

                m_bTransformPolarKoordinaten = m_bTransformPolarKoordinaten,
                m_dMittlMeridian = m_dMittlMeridian,

                m_bUseDefaultFormat = m_bUseDefaultFormat,
                m_bShowSymbols = m_bShowSymbols,
                m_bCreatePolyline = m_bCreatePolyline,
                m_dMassstab = m_dMassstab,
                m_dTextHeight = m_dTextHeight,
                m_nDezimal = m_nDezimal,
                m_csLayer = m_csLayer,
                m_csInputFileName = m_csInputFileName,

                m_clSymbolTable = m_clSymbolTable
            };

            return clTmpFormat;
        }

        public string Name
        {
            get 
            { 
                return m_szName; 
            }
            set 
            { 
                m_szName = value; 
            }
        }

        /// <summary>
        /// Written to XML. CheckSymbolFile may replace a bare file name stored here with a full
        /// path under the user ini path.
        /// </summary>
        public string SymbolTableFileName
        {
            get 
            { 
                return m_szSymbolTableFile; 
            }
            set 
            { 
                m_szSymbolTableFile = value; 
            }
        }

        [XmlIgnore]
        public string InputFileName
        {
            get 
            { 
                return m_csInputFileName; 
            }
            set 
            { 
                m_csInputFileName = value; 
            }
        }

        public string StdKzSymbol
        {
            get 
            { 
                return m_csStdKzSymbol; 
            }
            set 
            { 
                m_csStdKzSymbol = value; 
            }
        }

        public eDGM_KooFileType FileType
        {
            get
            { 
                return m_eTyp; 
            }
            set 
            { 
                m_eTyp = value; 
            }
        }

        public bool DezimalKomma
        {
            get 
            { 
                return m_bTrennDeziKomma; 
            }
            set 
            { 
                m_bTrennDeziKomma = value; 
            }
        }

        /// <summary>
        /// Internal, so XmlSerializer skips it. It exposes the raw separator characters, while the
        /// public Delimiter property is the one written to XML.
        /// </summary>
        internal string InternalDelimiter
        {
            get 
            { 
                return m_csTrennColumn; 
            }
            set 
            { 
                m_csTrennColumn = value; 
            }
        }

        /// <summary>
        /// Format of Delimiter
        ///     \t hard in der xml-Datei zu sehen
        ///     &#x9 auch in der xml-Datei zu sehen
        ///     {TAB}   in der internen Liste
        /// </summary>
        public string Delimiter
        {
            get
            {
                string csTemp = m_csTrennColumn;
                // Each tab character is returned as the text {TAB}, so the separators tab and
                // semicolon are written to XML as {TAB};.
                if (csTemp.Contains("\t"))
                {
                    csTemp = csTemp.Replace("\t", "{TAB}");
                }

                return csTemp;
            }
            set
            {
                string csTemp = value;
                // Reverses the getter: each {TAB} becomes a tab character before storing, so the
                // XML value "{TAB} ;" gives the separators tab, space and semicolon.
                if (csTemp.Contains("{TAB}"))
                {
                    csTemp = csTemp.Replace("{TAB}", "\t");
                }
                m_csTrennColumn = csTemp;
            }
        }

        public bool WithFormFeed
        {
            get 
            { 
                return m_bMitFormFeed; 
            }
            set 
            { 
                m_bMitFormFeed = value; 
            }
        }

        /// <summary>
        /// LoadFromIniFile clamps negative values to 0. ScanLine works on a single line and does
        /// not consult this count.
        /// </summary>
        public int CountHeaderLines
        {
            get 
            { 
                return m_nKopfzeilen; 
            }
            set 
            { 
                m_nKopfzeilen = value; 
            }
        }

        public int ColumnPointNo
        {
            get
            { 
                return m_nSpPktNr; 
            }
            set 
            { 
                m_nSpPktNr = value; 
            }
        }

        public int LengthPointNo
        {
            get 
            { 
                return m_nLenPktNr; 
            }
            set 
            { 
                m_nLenPktNr = value; 
            }
        }

        public int ColumnX_Value
        {
            get 
            { 
                return m_nSpX; 
            }
            set 
            { 
                m_nSpX = value; 
            }
        }

        public int LengthX_Value
        {
            get 
            { 
                return m_nLenX; 
            }
            set 
            { 
                m_nLenX = value; 
            }
        }

        public int ColumnY_Value
        {
            get 
            { 
                return m_nSpY; 
            }
            set 
            { 
                m_nSpY = value; 
            }
        }

        public int LengthY_Value
        {
            get 
            { 
                return m_nLenY; 
            }
            set 
            { 
                m_nLenY = value; 
            }
        }

        public int ColumnZ_Value
        {
            get
            {
                return m_nSpZ;
            }
            set
            {
                m_nSpZ = value;
            }
        }

        public int LengthZ_Value
        {
            get
            {
                return m_nLenZ;
            }
            set
            {
                m_nLenZ = value;
            }
        }

        public int ColumnSymbol
        {
            get 
            { 
                return m_nSpKzSymbol; 
            }
            set 
            { 
                m_nSpKzSymbol = value; 
            }
        }

        public int LengthSymbol
        {
            get 
            { 
                return m_nLenKzSymbol; 
            }
            set 
            { 
                m_nLenKzSymbol = value; 
            }
        }

        public int ColumnKzPolyEnd
        {
            get 
            { 
                return m_nSpKzPoly; 
            }
            set 
            { 
                m_nSpKzPoly = value; 
            }
        }

        public int LengthKzPolyEnd
        {
            get 
            { 
                return m_nLenKzPoly; 
            }
            set 
            { 
                m_nLenKzPoly = value; 
            }
        }

        public double Z_ValueUndef
        {
            get 
            { 
                return m_dZundef; 
            }
            set 
            { 
                m_dZundef = value; 
            }
        }

        /// <summary>
        /// When true, ScanLine_CSV and ScanLine_ColumnLength read the polyline code first. Unless
        /// KzPolyEndWithKoordinates is also true, they return right after it with an empty point.
        /// </summary>
        public bool UseKzPolyEnd
        {
            get 
            { 
                return m_bMitKzPolyline; 
            }
            set 
            { 
                m_bMitKzPolyline = value; 
            }
        }

        public bool KzPolyEndWithKoordinates
        {
            get 
            { 
                return m_bKzInclKoordinaten; 
            }
            set 
            { 
                m_bKzInclKoordinaten = value; 
            }
        }

        public bool TransformPolarKoordinaten
        {
            get 
            { 
                return m_bTransformPolarKoordinaten; 
            }
            set 
            { 
                m_bTransformPolarKoordinaten = value; 
            }
        }

        public double MittlMeridian
        {
            get 
            { 
                return m_dMittlMeridian; 
            }
            set 
            { 
                m_dMittlMeridian = value; 
            }
        }

        public string PatternPolyEnd
        {
            get 
            { 
                return m_szKzNewLine; 
            }
            set 
            { 
                m_szKzNewLine = value; 
            }
        }

        /// <summary>
        /// This and the following XmlIgnore properties are not written by Serialize. A deserialized
        /// format therefore starts with the constructor values for them: UseDefaultFormat false,
        /// ShowSymbols true, Massstab 1.0, Layer 0 and a null symbol table.
        /// </summary>
        [XmlIgnore]
        public bool UseDefaultFormat
        {
            get 
            { 
                return m_bUseDefaultFormat; 
            }
            set 
            { 
                m_bUseDefaultFormat = value; 
            }
        }

        [XmlIgnore]
        public bool ShowSymbols
        {
            get 
            { 
                return m_bShowSymbols; 
            }
            set 
            { 
                m_bShowSymbols = value; 
            }
        }

        [XmlIgnore]
        public bool CreatePolyline
        {
            get 
            { 
                return m_bCreatePolyline; 
            }
            set 
            { 
                m_bCreatePolyline = value; 
            }
        }

        [XmlIgnore]
        public double Massstab
        {
            get 
            { 
                return m_dMassstab; 
            }
            set 
            { 
                m_dMassstab = value; 
            }
        }

        [XmlIgnore]
        public double TextHeight
        {
            get 
            { 
                return m_dTextHeight; 
            }
            set 
            { 
                m_dTextHeight = value; 
            }
        }

        [XmlIgnore]
        public int DezimalPlaces
        {
            get 
            { 
                return m_nDezimal; 
            }
            set 
            { 
                m_nDezimal = value; 
            }
        }

        [XmlIgnore]
        public string Layer
        {
            get 
            { 
                return m_csLayer; 
            }
            set 
            { 
                m_csLayer = value; 
            }
        }

        [XmlIgnore]
        public CL_melbeVik_PointSymbolContainer SymbolTable
        {
            get
            {
                return m_clSymbolTable;
            }
            set
            {
                m_clSymbolTable = value;
            }
        }

        /// <summary>
        /// Returns true when m_szSymbolTableFile already exists. Only a bare file name without a
        /// directory is searched further, first under clDgmApp.FileNameAtUserIniPath; on a hit the
        /// found full path replaces the stored name. If bSetDefault is set, the default symbol
        /// table name under that path is stored next, even when that file does not exist either.
        /// </summary>
        public bool CheckSymbolFile(CL_melbeVik_App clDgmApp, bool bSetDefault, bool bWithErrorMsg)
        {
            bool bExist = false;
            if (!File.Exists(m_szSymbolTableFile))
            {
                if (m_szSymbolTableFile.Equals(Path.GetFileName(m_szSymbolTableFile)))
                { // Dateiname ohne Path ist angegeben
                    string csSymFile = clDgmApp.FileNameAtUserIniPath(m_szSymbolTableFile);
                    if (File.Exists(csSymFile))
                    {
                        m_szSymbolTableFile = csSymFile;
                        return true;
                    }

                    // default muss ebenfalls in Programm-Ini_Pfas stehen!!!
                    if (bSetDefault)
                    {
                        m_szSymbolTableFile = clDgmApp.FileNameAtUserIniPath(melbeVikRes.File_aldenorSymSyt);
                        bExist = File.Exists(m_szSymbolTableFile);
                    }

                    // The warning appears only when the file is still missing after both tries and
                    // the caller asked for messages. With bSetDefault false, bExist stays false,
                    // so a missing bare name returns false.
                    if (!bExist && bWithErrorMsg)
                    {
                        MessageBox.Show(melbeVikRes.IDS_DGM_32238,
                                        melbeVikRes.FrmHeader_Error,
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Warning);
                    }

                    return bExist;
                }
            }

            return true;
        }

        /// <summary>
        /// Strips the directory and extension from csPktSymbol and probes csDirectoryName with
        /// .vdf, .vdcl, .vdml and .dxf in that order; the first existing file wins. Example: symbol
        /// A.vdf and folder F try F/A.vdf, F/A.vdcl, F/A.vdml, then F/A.dxf. On failure the out
        /// name is empty.
        /// </summary>
        public bool CheckFilePunktsymbol(string csDirectoryName, string csPktSymbol, out string csPktSymbolFileName)
        {
            csPktSymbolFileName = string.Empty;
            string csSymName = Path.GetFileNameWithoutExtension(csPktSymbol);

            csPktSymbolFileName = Path.Combine(csDirectoryName, csSymName + ".vdf");
            if (File.Exists(csPktSymbolFileName))
                return true;
            
            csPktSymbolFileName = Path.Combine(csDirectoryName, csSymName + ".vdcl");
            if (File.Exists(csPktSymbolFileName))
                return true;

            csPktSymbolFileName = Path.Combine(csDirectoryName, csSymName + ".vdml");
            if (File.Exists(csPktSymbolFileName))
                return true;

            csPktSymbolFileName = Path.Combine(csDirectoryName, csSymName + ".dxf");
            if (File.Exists(csPktSymbolFileName))
                return true;

            csPktSymbolFileName = string.Empty;
            return false;
        }

        /// <summary>
        /// Tries each folder in list order, skipping null or empty entries, and stops at the first
        /// folder that has any of the four extensions, so earlier folders take priority. The out
        /// name is empty when nothing matches or the list is empty.
        /// </summary>
        public bool CheckFilePunktsymbol(List<string> csDirectoryNames, string csPktSymbol,
                                         out string csPktSymbolFileName)
        {
            csPktSymbolFileName = String.Empty;
            for (int i = 0; i < csDirectoryNames.Count; i++)
            {
                string csFolder = csDirectoryNames[i];
                if (string.IsNullOrEmpty(csFolder))
                    continue;
                
                if (CheckFilePunktsymbol(csFolder, csPktSymbol, out csPktSymbolFileName))
                    return (true);
            }
            return (false);
        }

        /// <summary>
        /// An existing csPktSymbol path is used as it is. Otherwise the folders that
        /// clDgmApp.ListOfSymbolSearchFolders returns for this symbol are probed with the list
        /// overload.
        /// </summary>
        private bool CheckFilePunktsymbol(CL_melbeVik_App clDgmApp, string csPktSymbol, out string csPktSymbolFileName)
        {
            csPktSymbolFileName = string.Empty;
            if (File.Exists(csPktSymbol))
            {
                csPktSymbolFileName = csPktSymbol;
                return true;
            }

            List<string> clListOfFolder = clDgmApp.ListOfSymbolSearchFolders(csPktSymbol);
            return (CheckFilePunktsymbol(clListOfFolder, csPktSymbol, out csPktSymbolFileName)); 
        }

        /// <summary>
        /// The out name starts as the input, so it is already correct on a direct hit. The fallback
        /// repeats the existence check, then searches the folders and overwrites the out name.
        /// </summary>
        private bool PunktSymbolDateiExist(CL_melbeVik_App clDgmApp, string szPktSymbol, out string csFullFilename)
        {
            csFullFilename = szPktSymbol;

            if (File.Exists(szPktSymbol))
                return true;

            return CheckFilePunktsymbol(clDgmApp, szPktSymbol, out csFullFilename);

        }

        /// <summary>
        /// Fixed layout used when UseDefaultFormat is set: token 1 is the point number, 2 is X, 3
        /// is Y, 4 is Z and an optional token 5 is the symbol code; column settings are ignored.
        /// Example: "7 100.5 200.25 12.0 K3" with the default separators gives number 7, X 100.5, Y
        /// 200.25, Z 12 and symbol K3. Fewer than four tokens returns false with an empty point.
        /// </summary>
        public bool ScanLine_Standard(string csLine,  
                                out aldenorPointAttr clPoint, 
                                out string csKzSymbol)
        {
            bool bOk = false;

            // ALDENOR-Punktliste - fester Aufbau
            clPoint = new aldenorPointAttr();
            csKzSymbol = m_csStdKzSymbol;

            char[] aDelTimeters = m_csTrennColumn.ToCharArray();
            // RemoveEmptyEntries merges runs of separators, so several spaces between values count
            // as one.
            string[] aTokens = csLine.Split(aDelTimeters, StringSplitOptions.RemoveEmptyEntries);

            if (aTokens.Length < 4)
                return (bOk);

            double dBuff;
            CultureInfo clCulture = CultureInfo.InvariantCulture; // StandardCulture
            // The culture object is created anew on each call when decimal commas are on; de-DE
            // reads the period as a group separator.
            if (m_bTrennDeziKomma)
            {   // Dezimalkomma
                clCulture = new CultureInfo("de-DE");
            }

            try
            { 
                clPoint.m_csPunktnr = aTokens[0];

                // A token that fails to parse leaves that coordinate as the new point had it, and
                // the line still counts as read.
                if (double.TryParse(aTokens[1], NumberStyles.Number, clCulture, out dBuff))
                {
                    clPoint.m_clPoint.X = dBuff;
                }

                if (double.TryParse(aTokens[2], NumberStyles.Number, clCulture, out dBuff))
                {
                    clPoint.m_clPoint.Y = dBuff;
                }

                if (double.TryParse(aTokens[3], NumberStyles.Number, clCulture, out dBuff))
                {
                    clPoint.m_clPoint.Z = dBuff;
                }

                // Tokens after the fifth are ignored. Without a fifth token the symbol code stays
                // the format's standard code.
                if (aTokens.Length > 4)
                {   // Kennzahl wahrscheinlich vorhanden
                    csKzSymbol = aTokens[4];
                }

                bOk = true;
            }
            catch
            { }

            return (bOk);
        }

        public bool ScanLine_CSV(string csLine,  
                                out aldenorPointAttr clPoint, 
                                out string csKzSymbol, out string csKzPoly)
        {
            bool bOk = false;

            // Delimiter separiertert String
            clPoint = new aldenorPointAttr();
            csKzSymbol = m_csStdKzSymbol;
            csKzPoly = string.Empty;

            char[] aDelTimeters = m_csTrennColumn.ToCharArray();
            string[] aTokens = csLine.Split(aDelTimeters, StringSplitOptions.RemoveEmptyEntries);

            double dBuff;
            CultureInfo clCulture = CultureInfo.InvariantCulture; // StandardCulture
            if (m_bTrennDeziKomma)
            {   // Dezimalkomma
                clCulture = new CultureInfo("de-DE");
            }

            try
            { 
                // The polyline code is read first. Without KzPolyEndWithKoordinates the line is
                // only a polyline marker, so the method returns true with an empty point and the
                // standard symbol code.
                if (m_bMitKzPolyline)
                {
                    if (m_nSpKzPoly > 0 && m_nSpKzPoly <= aTokens.Length)
                    {
                        csKzPoly = aTokens[m_nSpKzPoly-1];
                    }

                    if (!m_bKzInclKoordinaten)
                    {
                        return (true);
                    }
                }

                if (m_nSpPktNr > 0 && m_nSpPktNr <= aTokens.Length)
                {
                    clPoint.m_csPunktnr = aTokens[m_nSpPktNr-1];
                }

                if (m_nSpX > 0 && m_nSpX <= aTokens.Length)
                {
                    if (double.TryParse(aTokens[m_nSpX -1], NumberStyles.Number, clCulture, out dBuff))
                    {
                        clPoint.m_clPoint.X = dBuff;
                    }
                }

                if (m_nSpY > 0 && m_nSpY <= aTokens.Length)
                {
                    if (double.TryParse(aTokens[m_nSpY -1], NumberStyles.Number, clCulture, out dBuff))
                    {
                        clPoint.m_clPoint.Y = dBuff;
                    }
                }

                if (m_nSpZ > 0 && m_nSpZ <= aTokens.Length)
                {
                    if (double.TryParse(aTokens[m_nSpZ-1], NumberStyles.Number, clCulture, out dBuff))
                    {
                        clPoint.m_clPoint.Z = dBuff;
                    }
                }

                // The symbol code falls back to m_csStdKzSymbol when no symbol column is
                // configured or the line has too few tokens.
                if (m_nSpKzSymbol > 0 && m_nSpKzSymbol <= aTokens.Length)
                {
                    csKzSymbol = aTokens[m_nSpKzSymbol-1];
                }

                bOk = true;
            }
            catch 
            { }

            return (bOk);
        }

        /// <summary>
        /// Fixed-width layout: each value is the trimmed substring at its 1-based character
        /// position with its configured length. Example: SpX 11 and LenX 10 take characters 11 to
        /// 20 of the line. A start beyond the line skips the value. A start whose length runs past
        /// the end makes Substring throw; the catch turns that into false and keeps the values
        /// already read.
        /// </summary>
        public bool ScanLine_ColumnLength(string csLine,
                                        out aldenorPointAttr clPoint, 
                                        out string csKzSymbol, out string csKzPoly)
        {
            bool bOk = false;

            clPoint = new aldenorPointAttr();
            csKzSymbol = m_csStdKzSymbol;
            csKzPoly = string.Empty;

            string csToken = string.Empty;
            CultureInfo clCulture = CultureInfo.InvariantCulture; // StandardCulture
            if (m_bTrennDeziKomma)
            {   // Dezimalkomma
                clCulture = new CultureInfo("de-DE");
            }

            try
            {
                // Spalten mit Lengenangabe
                if (m_bMitKzPolyline)
                {
                    // Unlike the CSV scanner, an unusable polyline column rejects the whole line
                    // when polyline codes are enabled.
                    if (m_nSpKzPoly <= 0 || m_nSpKzPoly > csLine.Length)
                    {
                        return (false);
                    }

                    // Substring needs m_nSpKzPoly - 1 + m_nLenKzPoly to fit within the line; a
                    // longer span throws and the method returns false.
                    csToken = csLine.Substring(m_nSpKzPoly -1, m_nLenKzPoly).Trim();
                    csKzPoly = csToken;

                    // The same marker-only case as in ScanLine_CSV: return before any coordinate
                    // is read.
                    if (!m_bKzInclKoordinaten)
                    {
                        return (true);
                    }
                }

                double dBuff;
                if (m_nSpPktNr > 0 && m_nSpPktNr <= csLine.Length)
                {
                    clPoint.m_csPunktnr = csLine.Substring(m_nSpPktNr -1, m_nLenPktNr).Trim();
                }

                if (m_nSpX > 0 && m_nSpX <= csLine.Length)
                {
                    csToken = csLine.Substring(m_nSpX -1, m_nLenX).Trim();
                    if (double.TryParse(csToken, NumberStyles.Number, clCulture, out dBuff))
                    {
                        clPoint.m_clPoint.X = dBuff;
                    }
                }

                if (m_nSpY > 0 && m_nSpY <= csLine.Length)
                {
                    csToken = csLine.Substring(m_nSpY -1, m_nLenY).Trim();
                    if (double.TryParse(csToken, NumberStyles.Number, clCulture, out dBuff))
                    {
                        clPoint.m_clPoint.Y = dBuff;
                    }
                }

                if (m_nSpZ > 0 && m_nSpZ <= csLine.Length)
                {
                    csToken = csLine.Substring(m_nSpZ -1, m_nLenZ).Trim();
                    if (double.TryParse(csToken, NumberStyles.Number, clCulture, out dBuff))
                    {
                        clPoint.m_clPoint.Z = dBuff;
                    }
                }

                if (m_nSpKzSymbol > 0 && m_nSpKzSymbol <= csLine.Length)
                {
                    csKzSymbol = csLine.Substring(m_nSpKzSymbol -1, m_nLenKzSymbol).Trim();
                }

                bOk = true;
            }
            catch 
            { }

            return (bOk);
        }

        /// <summary>
        /// Entry point for one line. UseDefaultFormat overrides FileType and leaves the polyline
        /// code empty. Otherwise ASCII_csv and ASCII_ColumnLength go to their scanners. Any other
        /// file type returns true with an empty point and empty codes, so true alone does not show
        /// that coordinates were read.
        /// </summary>
        public bool ScanLine(string csLine, out aldenorPointAttr clPoint,out string csKzSymbol, out string csKzPoly)
        {
            bool bOk = true;

            clPoint = null;
            csKzSymbol = string.Empty;
            csKzPoly = string.Empty;

            if (UseDefaultFormat)
            {
                bOk = ScanLine_Standard(csLine, out clPoint, out csKzSymbol);
                return (bOk);
            }

            switch (m_eTyp)
            {
                case eDGM_KooFileType.ASCII_csv:
                    bOk = ScanLine_CSV(csLine, out clPoint, out csKzSymbol, out csKzPoly);
                    break;
                case eDGM_KooFileType.ASCII_ColumnLength:
                    bOk = ScanLine_ColumnLength(csLine, out clPoint, out csKzSymbol, out csKzPoly);
                    break;
                default:
                    clPoint = new aldenorPointAttr();
                    break;
            }
            
            return (bOk);
        }

        /// <summary>
        /// Resolves a symbol code to a symbol entry and its file. nLastIdxSymbol, clAktPktSymbol
        /// and csPktSymbolFileName act as a cache the caller keeps between calls. If the code maps
        /// to the same table index as last time, and that index is not -1, all three stay unchanged
        /// and true is returned. Example: for codes K3, K3, K7 with K3 at index 2, files are
        /// resolved on the first and third call only; an unknown code is resolved again on every
        /// call.
        /// </summary>
        internal bool GetActualPointSymbol(CL_melbeVik_App clDgmApp, 
                                           string csKzSymbol, 
                                           ref int nLastIdxSymbol, 
                                           ref CL_melbeVik_PointSymbol clAktPktSymbol, 
                                           ref string csPktSymbolFileName)
        {
            // Loaded once per format on first use; later calls, and clones that share this table,
            // reuse it.
            if (m_clSymbolTable == null)
            {
                m_clSymbolTable = new CL_melbeVik_PointSymbolContainer();
                m_clSymbolTable.LoadFromSytFile(this.SymbolTableFileName);
            }

            string szPktSymbol;
            int nIdxActSymbol = m_clSymbolTable.IndexOfSymbol(csKzSymbol);
            if (nLastIdxSymbol != nIdxActSymbol || nIdxActSymbol == -1)
            {
                // Fallback order: the code's own entry, then the entry of StdKzSymbol, then a new
                // symbol named CL_melbeVik_App.Defaults.PointSymbol.
                if (nIdxActSymbol < 0)
                {   // Symbol zur 'Kz' nicht gefunden ==> StdSymbol
                    nIdxActSymbol = m_clSymbolTable.IndexOfSymbol(this.StdKzSymbol);
                    if (nIdxActSymbol < 0)
                    {
                        clAktPktSymbol = new CL_melbeVik_PointSymbol();
                        clAktPktSymbol.InternalSymbolName = CL_melbeVik_App.Defaults.PointSymbol;
                    }
                    else
                    {
                        clAktPktSymbol = m_clSymbolTable[nIdxActSymbol];
                    }
                }
                else
                {
                    clAktPktSymbol = m_clSymbolTable[nIdxActSymbol];
                }

                // The name is placed under the user ini path and forced to .vdf before searching.
                // PunktSymbolDateiExist may then find it under another extension or folder and
                // returns that path in csPktSymbolFileName.
                szPktSymbol = clAktPktSymbol.InternalSymbolName;
                // Programm-Pfad zu Dateinamen dazu
                szPktSymbol = clDgmApp.FileNameAtUserIniPath(szPktSymbol);
                // Dateiendung muss .vdf sein
                szPktSymbol = Path.ChangeExtension(szPktSymbol, ".vdf");
                // suchen und evtl. Dateiendung anpassen
                if (!PunktSymbolDateiExist(clDgmApp, szPktSymbol, out csPktSymbolFileName))
                {
                    // The chosen symbol's file was not found, so the standard symbol is resolved
                    // the same way. The method fails only if that file is also missing, and then
                    // nLastIdxSymbol stays unchanged, so the next call tries again.
                    nIdxActSymbol = m_clSymbolTable.IndexOfSymbol(this.StdKzSymbol);
                    if (nIdxActSymbol < 0)
                    {
                        clAktPktSymbol = new CL_melbeVik_PointSymbol();
                        clAktPktSymbol.InternalSymbolName = CL_melbeVik_App.Defaults.PointSymbol;
                    }
                    else
                    {
                        clAktPktSymbol = m_clSymbolTable[nIdxActSymbol];
                    }

                    szPktSymbol = clAktPktSymbol.InternalSymbolName;
                    // Programm-Pfad zu Dateinamen
                    szPktSymbol = clDgmApp.FileNameAtUserIniPath(szPktSymbol);
                    // Dateiendung muss .vdf sein
                    szPktSymbol = Path.ChangeExtension(szPktSymbol, ".vdf");
                    // suchen und evtl. Dateiendung anpassen
                    if (!PunktSymbolDateiExist(clDgmApp, szPktSymbol, out csPktSymbolFileName))
                    {
                        return (false);
                    }
                }
                // Stores the index actually used, which after a fallback is the standard symbol's
                // index or -1. A later code that maps directly to that same index therefore reuses
                // the cached file.
                nLastIdxSymbol = nIdxActSymbol;
            }
            return (true);
        }
    }

    /// <summary>
    /// Ordered list of import formats with XML persistence; XmlSerializer writes each element's
    /// public properties that lack XmlIgnore.
    /// </summary>
    public class CL_melbeVik_FileFormatList : List<CL_melbeVik_FileFormat>
    {
        public CL_melbeVik_FileFormatList()
        { }

        /// <summary>
        /// Prefers the XML format file in csUserIniPath. When it is absent, the formats are read
        /// from the ini file there and written straight away as the XML file, so later calls read
        /// the XML and no longer consult the ini file. A missing ini file produces and saves an
        /// empty list. The result of Serialize is not checked, so a write failure only means the
        /// ini file is read again next time.
        /// </summary>
        public static CL_melbeVik_FileFormatList Load_LastUsed(string csUserIniPath)
        {
            string csFilename = Path.Combine(csUserIniPath, melbeVikRes.File_melbeVik_FMTX);

            if (File.Exists(csFilename))
            {
               return Deserialize(csFilename);
           }

            csFilename = Path.Combine(csUserIniPath, melbeVikRes.File_ALDENOR_INI);
            CL_melbeVik_FileFormatList  clFmtList = new CL_melbeVik_FileFormatList();
            clFmtList.LoadFromIniFile(csFilename);

            csFilename = Path.Combine(csUserIniPath, melbeVikRes.File_melbeVik_FMTX);
            clFmtList.Serialize(csFilename);

            return clFmtList;
        }

        /// <summary>
        /// Replaces the list with the formats of one ini section. The first line after the section
        /// gives the format count, and each following line is one format. Its tokens are split on
        /// space, tab or semicolon and read in a fixed order, so names and paths on that line
        /// cannot contain those characters. Reading stops after the given count or at a line
        /// starting with [**.
        /// </summary>
        public void LoadFromIniFile(string csFileName)
        {
            if (!File.Exists(csFileName))
                return;

            StreamReader clIni;

            char[] aDelTimeters = {' ', '\t', ';'};
            string[] aTokens;

            try
            {
                clIni = new StreamReader(csFileName);
                if (clIni == null)
                    return;
            }
            catch
            {
                return;
            }

            int int_buff;
            double double_buff;
            string csToken;
            string csIniKey = melbeVikRes.IDS_DGMLIB_INI_34300;
            string csIniKey_LastSection = melbeVikRes.IDS_DGMLIB_INI_34307;
           //
            // bei Programm-Update wird ini-Datei komplett ersetzt
            //
            Clear();
            // The list has just been cleared, so a missing section leaves it empty rather than
            // keeping old entries.
            if (CL_aldenorIO.LocateIniFile(clIni, csIniKey, csIniKey_LastSection))
            {
                CL_aldenorIO.NextLineIniFile(clIni, out csToken);
                int nActFormats = 0;

                // A count that is not an integer ends loading with an empty list.
                if (!int.TryParse(csToken, out nActFormats))
                {
                    clIni.Close();
                    return;
                }

                // Each pass adds exactly one format, even a partly read one, so the loop ends
                // after nActFormats lines unless a [** line comes first.
                while (Count < nActFormats)
                {
                    CL_aldenorIO.NextLineIniFile(clIni, out csToken);
                    if (csToken.StartsWith("[**"))
                        break;

                    CL_melbeVik_FileFormat clNewFmt = new CL_melbeVik_FileFormat();

                    // Token order for ASCII_csv: name, symbol table, type, form feed, header
                    // lines, X, Y, Z, point-number column and length, symbol column, undefined Z,
                    // polyline column, polyline flag, coordinates flag, pattern, 16 tokens in all.
                    // ASCII_ColumnLength inserts a length after X, Y, Z, the symbol column and the
                    // polyline column, giving 21.
                    aTokens = csToken.Split(aDelTimeters, StringSplitOptions.RemoveEmptyEntries);

                    try
                    { // 0: Beschreibung
                        int nCount = 0;
                        // nCount advances inside each TryParse call even when parsing fails, so a
                        // bad token keeps the constructor value without shifting the tokens after
                        // it.
                        clNewFmt.m_szName = aTokens[nCount++].Trim();
                        // 1: Symboltabellen
                        clNewFmt.m_szSymbolTableFile = aTokens[nCount++].Trim();
                        // 2: Koordinatentyp
                        if (int.TryParse(aTokens[nCount++], out int_buff))
                        {
                            // Type 1 selects fixed-width columns and any other integer selects
                            // delimiter mode. The type must be read before the length tokens
                            // below, because their presence depends on it.
                            if (int_buff == 1)
                            {
                                clNewFmt.m_eTyp = eDGM_KooFileType.ASCII_ColumnLength;
                            }
                            else
                            {
                                clNewFmt.m_eTyp = eDGM_KooFileType.ASCII_csv;
                            }
                        }
                        // 3: Formfeed fuer Liste
                        if (int.TryParse(aTokens[nCount++], out int_buff))
                        {
                            clNewFmt.m_bMitFormFeed = int_buff != 0;
                        }
                        // 4: Bei CSV - Kopfzeilen
                        if (int.TryParse(aTokens[nCount++], out int_buff))
                        {
                            clNewFmt.m_nKopfzeilen = (int_buff < 0) ? 0 : int_buff;
                        }
                        // Spalten
                        // 5: X - Spalte  
                        if (int.TryParse(aTokens[nCount++], out int_buff))
                        {
                            clNewFmt.m_nSpX = (int_buff < 0) ? 0 : int_buff;
                        }
                        // Length tokens exist only in fixed-width lines; in delimiter lines the
                        // next token is already the Y column.
                        if (clNewFmt.m_eTyp == eDGM_KooFileType.ASCII_ColumnLength)
                        {   // StringSplitOptions.RemoveEmptyEntries
                            if (int.TryParse(aTokens[nCount++], out int_buff))
                            {
                                clNewFmt.m_nLenX = (int_buff<0)?0:int_buff;
                            }
                        }

                        // 8: Y - Spalte  
                        if (int.TryParse(aTokens[nCount++], out int_buff))
                        {
                            clNewFmt.m_nSpY = (int_buff < 0) ? 0 : int_buff;
                        }
                        if (clNewFmt.m_eTyp == eDGM_KooFileType.ASCII_ColumnLength)
                        {
                            if (int.TryParse(aTokens[nCount++], out int_buff))
                            {
                                clNewFmt.m_nLenY = (int_buff < 0) ? 0 : int_buff;
                            }
                        }

                        // 11:  Z - Spalte
                        if (int.TryParse(aTokens[nCount++], out int_buff))
                        {
                            clNewFmt.m_nSpZ = (int_buff < 0) ? 0 : int_buff;
                        }
                        if (clNewFmt.m_eTyp == eDGM_KooFileType.ASCII_ColumnLength)
                        {
                            if (int.TryParse(aTokens[nCount++], out int_buff))
                            {
                                clNewFmt.m_nLenZ = (int_buff < 0) ? 0 : int_buff;
                            }
                        }

                        // 14:  Punktnr.
                        if (int.TryParse(aTokens[nCount++], out int_buff))
                        {
                            clNewFmt.m_nSpPktNr = (int_buff < 0) ? 0 : int_buff;
                        }
                        // The point-number length is read for both types, unlike the other
                        // lengths.
                        if (int.TryParse(aTokens[nCount++], out int_buff))
                        {
                            clNewFmt.m_nLenPktNr = (int_buff < 0) ? 0 : int_buff;
                        }

                        // 17:  Kz-Symbol
                        if (int.TryParse(aTokens[nCount++], out int_buff))
                        {
                            clNewFmt.m_nSpKzSymbol = (int_buff < 0) ? 0 : int_buff;
                        }
                        if (clNewFmt.m_eTyp == eDGM_KooFileType.ASCII_ColumnLength)
                        {
                            if (int.TryParse(aTokens[nCount++], out int_buff))
                            {
                                clNewFmt.m_nLenKzSymbol = (int_buff < 0) ? 0 : int_buff;
                            }
                        } 

                        // Parsed with the invariant culture, independent of the format's
                        // decimal-comma setting.
                        if (double.TryParse(aTokens[nCount++], NumberStyles.Number, CultureInfo.InvariantCulture, out double_buff))
                        {
                            clNewFmt.m_dZundef = double_buff;
                        }

                        // 21:  Kz-Polylinie
                        if (int.TryParse(aTokens[nCount++], out int_buff))
                        {
                            // The remaining polyline fields are read only when this column parses;
                            // otherwise the flags and the pattern keep their constructor values.
                            clNewFmt.m_nSpKzPoly = (int_buff < 0) ? 0 : int_buff;

                            if (clNewFmt.m_eTyp == eDGM_KooFileType.ASCII_ColumnLength)
                            {
                                if (int.TryParse(aTokens[nCount++], out int_buff))
                                {
                                    clNewFmt.m_nLenKzPoly = (int_buff < 0) ? 0 : int_buff;
                                }
                            }

                            if (int.TryParse(aTokens[nCount++], out int_buff))
                            {
                                clNewFmt.m_bMitKzPolyline = int_buff != 0;
                            }

                            if (int.TryParse(aTokens[nCount++], out int_buff))
                            {
                                clNewFmt.m_bKzInclKoordinaten = int_buff != 0;
                            }

                            // The pattern token is stored as it is, without trimming or parsing.
                            clNewFmt.m_szKzNewLine = aTokens[nCount++];
                        }
                    }
                    catch { /* nicht schlimm, also weitermachen */}

                    // Added even when the try block stopped early on a short line, because a
                    // missing token throws IndexOutOfRangeException, which the catch absorbs;
                    // fields not yet read keep their constructor values.
                    Add(clNewFmt);
                }
            }

            clIni.Close();
        }

        /// <summary>
        /// Creates a list holding only the given format; Deserialize uses it to return a single
        /// constructor-default format when reading fails.
        /// </summary>
        public CL_melbeVik_FileFormatList(CL_melbeVik_FileFormat clStandardFmt)
        {
            Add(clStandardFmt);
        }

        /// <summary>
        /// A null or empty file name writes nothing. An exception during writing is caught here;
        /// both return false.
        /// </summary>
        public bool Serialize(string csFileName)
        {
            if (csFileName == null || csFileName.Length <= 0)
                return false;

            TextWriter clWriter = null;
            try
            {
                // StreamWriter replaces any existing file, and the finally block closes the writer
                // on both the success and the failure path.
                clWriter = new StreamWriter(csFileName);
                // GetType() is the list type, so the root element matches what Deserialize expects
                // with typeof(CL_melbeVik_FileFormatList).
                XmlSerializer serializer = new XmlSerializer(GetType());
                serializer.Serialize(clWriter, this);
                return true;

            }
            catch (Exception ex)
            {
                string csMsg = ex.Message;
                if (ex.InnerException != null)
                {
                    csMsg = ex.InnerException.Message;
                }
                return false;
             }
            finally
            {
                if (clWriter != null)
                {
                    clWriter.Close();
                }
            }
        }

        /// <summary>
        /// An empty name, a missing or unreadable file and malformed XML all yield a one-element
        /// list holding a constructor-default format (name *NN*, delimiter mode), so callers get a
        /// usable list instead of an exception.
        /// </summary>
        public static CL_melbeVik_FileFormatList Deserialize(string csFilename)
        {
            if (string.IsNullOrEmpty(csFilename))
                return (new CL_melbeVik_FileFormatList(new CL_melbeVik_FileFormat()));

            try
            {
                XmlSerializer serializer;

                serializer = new XmlSerializer(typeof(CL_melbeVik_FileFormatList));

                // Errors opening the file go to the outer catch. Errors while reading the XML go
                // to the inner catch, which also closes the stream.
                FileStream myFileStream = new FileStream(csFilename, FileMode.Open, FileAccess.Read);

                try
                {
                    CL_melbeVik_FileFormatList clFmtList = (CL_melbeVik_FileFormatList)serializer.Deserialize(myFileStream);
                    myFileStream.Close();
                    return (clFmtList);

                }
                catch (Exception ex)
                {
                    string csMsg = ex.Message;
                    if (ex.InnerException != null)
                    {
                        csMsg = ex.InnerException.Message;
                    }

                    myFileStream?.Close();

                    return (new CL_melbeVik_FileFormatList(new CL_melbeVik_FileFormat()));
                }
            }
            catch (Exception ex)
            {
                string csMsg = ex.Message;
                if (ex.InnerException != null)
                {
                    csMsg = ex.InnerException.Message;
                }
               
                return (new CL_melbeVik_FileFormatList(new CL_melbeVik_FileFormat()));
            }
        }
    }
}
