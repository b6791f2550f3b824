/*
 * Keeps named line styles (code, width, line type, layer, colour, optional picture path) for
 * drawing polylines into a VectorDraw document. CL_obmenoLineSymbolCollection holds symbols keyed
 * by button name. They come either from a built-in set (DefineStandard or DefineStandard_Navi, one
 * of which must run before DefaultSymbol is used) or from a semicolon-separated file loaded into a
 * nested UserSymbolTable. Lookups by code, symbol or button search the user table and the built-in
 * entries, and the code and symbol lookups fall back to a default symbol. The Draw methods resolve
 * a symbol this way and pass its width, layer and colour with line XData to
 * CL_aldenorVDRAW.CreatePolyline3D. SaveLineTableToFile writes the built-in entries through
 * LINQtoCSV as CL_CSV_LineSymbolTableOut rows, in the column order the loader reads.
 */
using System;
using System.Drawing;
using System.IO;

namespace obmeno.PaL
{
    /// <summary>
    /// One output row for SaveLineTableToFile. The FieldIndex values fix the column order
    /// Code;Typ;Width;Layer;Color;Path, which is the order LoadUserSymbolTableFromFile reads from a
    /// six-field line, so a saved file can be read back.
    /// </summary>
    public class CL_CSV_LineSymbolTableOut
    {
        //Code;Typ;Width;Layer;Color;filepath 
        [LINQtoCSV.CsvColumn(FieldIndex = 1)]
        public string Code { get; set; }
        [LINQtoCSV.CsvColumn(FieldIndex = 2)]
        public string LineTyp { get; set; }
        [LINQtoCSV.CsvColumn(FieldIndex = 3)]
        public double Width { get; set; }
        [LINQtoCSV.CsvColumn(FieldIndex = 4)]
        public string Layer { get; set; }
        [LINQtoCSV.CsvColumn(FieldIndex = 5)]
        public string Color { get; set; }
        [LINQtoCSV.CsvColumn(FieldIndex = 6)]
        public string Path { get; set; }
    }

    /// <summary>
    /// One line style. The parameter constructors upper-case the line type and derive aldenorColor
    /// from the colour given, while Colorname keeps the colour as text; MyCollection decides which
    /// RootPath FullFileName_Pic uses.
    /// </summary>
    public class CL_obmenoLineSymbol
    {
        /// <summary>
        /// Back-reference to the owning collection, read only by FullFileName_Pic for its RootPath;
        /// it is null after the default constructor and for symbols made by the five-argument
        /// GetItem_Symbol.
        /// </summary>
        internal CL_obmenoLineSymbolCollection? MyCollection;

        /// <summary>
        /// Code bzw. -Bezeichnung des Linienobjektes.
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Dateiname.
        /// </summary>
        public string? PathRelative_Pic { get; set; }

        /// <summary>
        /// Darstellungsbreite der Linie.
        /// </summary>
        public double Width { get; set; }

        /// <summary>
        /// Layername als Standard. (Kann in Instanzen unterschiedlich sein.)
        /// </summary>
        public string Layername { get; set; }

        /// <summary>
        /// in Großbuchstaben. z.B. Strich-Punkt-Linie: "dashdot"
        /// </summary>
        public string Linetype { get; set; }

        /// <summary>
        /// Farbname. z.B. Schwarz, Rot, Grün, Blau.
        /// </summary>
        public string Colorname { get; set; }

        /// <summary>
        /// Aufbau: "#AARRGGBB"
        /// </summary>
        public aldenor.GEO.aldenorTools.CL_aldenorColor aldenorColor { get; set; }

        /// <summary>
        /// //Z.B. "C01"
        /// </summary>
        public string? Symbol { get; set; }

        /// <summary>
        /// Leaves MyCollection null, so FullFileName_Pic cannot be used until a collection is
        /// assigned; Clone starts from this constructor and then overwrites every field.
        /// </summary>
        public CL_obmenoLineSymbol()
        {
            this.Code = string.Empty;
            this.PathRelative_Pic = string.Empty;
            this.Width = 0;
            this.Layername = string.Empty;
            this.Linetype = "SOLID";
            this.Colorname = "Black";
            this.aldenorColor = new aldenor.GEO.aldenorTools.CL_aldenorColor();
            MyCollection = null;
            this.Symbol = string.Empty;
        }

        public CL_obmenoLineSymbol(string csCode, double dWidth, string csLinetype, string csLayername, string csColorname, CL_obmenoLineSymbolCollection _MyCollection)
        {
            this.Code = csCode;
            this.Width = dWidth;
            // Upper-cased, so "Solid" passed by DefineStandard is stored as "SOLID", the same
            // value the default constructor uses.
            this.Linetype = csLinetype.ToUpper();
            this.Layername = csLayername;
            this.Colorname = csColorname;

            // Colour text containing '#' is parsed as an HTML colour (e.g. "#000000", as the ARGB
            // constructor writes it), anything else as a known colour name such as "Green".
            // Color.FromName gives an ARGB value of 0 for a name it does not know rather than
            // throwing, while ColorTranslator.FromHtml can throw on malformed hex text.
            if (csColorname.Contains("#"))
            {
                this.aldenorColor = new aldenor.GEO.aldenorTools.CL_aldenorColor(ColorTranslator.FromHtml(csColorname));
            }
            else
            {
                this.aldenorColor = new aldenor.GEO.aldenorTools.CL_aldenorColor(Color.FromName(csColorname));
            }

            this.MyCollection = _MyCollection;
            this.Symbol = string.Empty;
            this.PathRelative_Pic = string.Empty;
        }

        /// <summary>
        /// Takes the colour as a packed ARGB integer, as DefineStandard passes it from calls such
        /// as Color.Black.ToArgb().
        /// </summary>
        public CL_obmenoLineSymbol(string csCode, double dWidth, string csLinetype, string csLayername, int ARGB, CL_obmenoLineSymbolCollection _MyCollection)
        {
            this.Code = csCode;
            this.Width = dWidth;
            this.Linetype = csLinetype.ToUpper();
            this.Layername = csLayername;

            // Colorname becomes the HTML form of the ARGB colour (for example "#FF0000"), which the
            // string constructor reads back through the HTML parser.
            Color clColor = Color.FromArgb(ARGB);
            this.Colorname = ColorTranslator.ToHtml(clColor);
            this.aldenorColor = new aldenor.GEO.aldenorTools.CL_aldenorColor(clColor);

            this.MyCollection = _MyCollection;
            this.Symbol = string.Empty;
            this.PathRelative_Pic = string.Empty;
        }

        /// <summary>
        /// Same as the string-colour constructor, but also sets Symbol and the relative picture
        /// path. LoadUserSymbolTableFromFile calls it with the line code as Symbol, so user symbols
        /// can be found by GetItem_Symbol under their code.
        /// </summary>
        public CL_obmenoLineSymbol(string csCode, double dWidth, string csLinetype, string csLayername, string csColorname, CL_obmenoLineSymbolCollection _MyCollection, string csSymbol, string csPath)
        {
            this.Code = csCode;
            this.Width = dWidth;
            this.Linetype = csLinetype.ToUpper();
            this.Layername = csLayername;
            this.Colorname = csColorname;

            if (csColorname.Contains("#"))
            {
                this.aldenorColor = new aldenor.GEO.aldenorTools.CL_aldenorColor(ColorTranslator.FromHtml(csColorname));
            }
            else
            {
                this.aldenorColor = new aldenor.GEO.aldenorTools.CL_aldenorColor(Color.FromName(csColorname));
            }

            this.MyCollection = _MyCollection;
            this.Symbol = csSymbol;
            this.PathRelative_Pic = csPath;
        }

        public CL_obmenoLineSymbol(string csCode, double dWidth, string csLinetype, string csLayername, int ARGB, CL_obmenoLineSymbolCollection _MyCollection, string csSymbol, string csPath)
        {
            this.Code = csCode;
            this.Width = dWidth;
            this.Linetype = csLinetype.ToUpper();
            this.Layername = csLayername;

            Color clColor = Color.FromArgb(ARGB);
            // Unlike the shorter ARGB constructor, Colorname here is Color.Name, which for a
            // colour built by FromArgb is the eight-digit hexadecimal ARGB text with no leading
            // '#'. The string constructors would read such text as a colour name, not as HTML.
            this.Colorname = clColor.Name;
            this.aldenorColor = new aldenor.GEO.aldenorTools.CL_aldenorColor(clColor);

            this.MyCollection = _MyCollection;
            this.Symbol = csSymbol;
            this.PathRelative_Pic = csPath;
        }

        /// <summary>
        /// The colour object is rebuilt from SysColor so the clone does not share a CL_aldenorColor
        /// instance. MyCollection is still shared with the source.
        /// </summary>
        public CL_obmenoLineSymbol Clone()
        {
            CL_obmenoLineSymbol clLineSymbol = new CL_obmenoLineSymbol();
            clLineSymbol.Code = this.Code;
            clLineSymbol.Width = this.Width;
            clLineSymbol.Linetype = this.Linetype;
            clLineSymbol.Layername = this.Layername;
            clLineSymbol.Colorname = this.Colorname;
            clLineSymbol.aldenorColor = new aldenor.GEO.aldenorTools.CL_aldenorColor(this.aldenorColor.SysColor);
            clLineSymbol.MyCollection = this.MyCollection;
            clLineSymbol.Symbol = this.Symbol;
            clLineSymbol.PathRelative_Pic = this.PathRelative_Pic;
            return clLineSymbol;
        }

        /// <summary>
        /// Joins the owning collection's RootPath with PathRelative_Pic. MyCollection and its
        /// RootPath must both be set, so this cannot be used on symbols from the default
        /// constructor or from the five-argument GetItem_Symbol. Path.Combine returns the second
        /// part unchanged when that part is already rooted.
        /// </summary>
        public string FullFileName_Pic
        {
            get
            {
                return Path.Combine(this.MyCollection!.RootPath, this.PathRelative_Pic!);
            }
        }
    }

    /// <summary>
    /// Symbol table keyed by button name. It holds its own built-in entries in m_Items and may hold
    /// a second collection in UserSymbolTable, loaded from a file; symbol lookups consult both and
    /// fall back to a default.
    /// </summary>
    public class CL_obmenoLineSymbolCollection
    {
        /// <summary>
        /// Set only by LoadUserSymbolTableFromFile; it takes part in lookups only while
        /// UserSymbolTableExists, that is, while it holds at least one entry.
        /// </summary>
        public CL_obmenoLineSymbolCollection? UserSymbolTable;

        /// <summary>
        /// Standardsymbol
        /// </summary>
        public CL_obmenoLineSymbol DefaultSymbol { get; set; } = null!;

        /// <summary>
        /// evtl. Verzeichnis des zurzeit verwendeten Linien-Symbolsets.
        /// </summary>
        public string RootPath { get; set; } = null!;

        #region private 

        /// <summary>
        /// The key is the button name (e.g. "button_Line_03") and the value is the symbol. Keys
        /// must be unique because entries are added with Dictionary.Add, which throws on a
        /// duplicate key, while Code values may repeat.
        /// </summary>
        internal System.Collections.Generic.Dictionary<string, CL_obmenoLineSymbol> m_Items = new System.Collections.Generic.Dictionary<string, CL_obmenoLineSymbol>();

        #endregion

        public CL_obmenoLineSymbolCollection()
        {
        }

        #region Public

        /// <summary>
        /// Linien-Standard-Symbole setzen.
        /// </summary>
        public void DefineStandard()
        {
            // Clearing first lets DefineStandard run again, or replace the navigation set, without
            // Add throwing on keys that already exist.
            this.m_Items.Clear();

            // The first group names its colours, which the constructor resolves with
            // Color.FromName; Colorname keeps the name text.
            m_Items.Add("button_Line01", new CL_obmenoLineSymbol("SolidGreen", 0.05, "Solid", "OBMENO_LinesGreen", "Green", this));
            m_Items.Add("button_Line02", new CL_obmenoLineSymbol("SolidBlue", 0.05, "Solid", "OBMENO_LinesBlue", "Blue", this));
            m_Items.Add("button_Line03", new CL_obmenoLineSymbol("SolidMagenta", 0.05, "Solid", "OBMENO_LinesMagenta", "Magenta", this));
            m_Items.Add("button_Line04", new CL_obmenoLineSymbol("SolidRed", 0.05, "Solid", "OBMENO_LinesRed", "Red", this));

            // The second group passes ARGB integers, so Colorname becomes HTML hex (Color.Black
            // gives "#000000"). These codes repeat codes of the first group, e.g. "SolidRed" under
            // both button_Line04 and button_Line_02, so a lookup by code returns whichever of the
            // two the dictionary enumerates first.
            m_Items.Add("button_Line_01", new CL_obmenoLineSymbol("SolidBlack", 0.05, "Solid", "OBMENO_LinesBlack", Color.Black.ToArgb(), this));
            m_Items.Add("button_Line_02", new CL_obmenoLineSymbol("SolidRed", 0.05, "Solid", "OBMENO_LinesRed", Color.Red.ToArgb(), this));
            m_Items.Add("button_Line_03", new CL_obmenoLineSymbol("SolidBlue", 0.05, "Solid", "OBMENO_LinesBlue", Color.Blue.ToArgb(), this));
            m_Items.Add("button_Line_04", new CL_obmenoLineSymbol("SolidGreen", 0.05, "Solid", "OBMENO_LinesGreen", Color.Lime.ToArgb(), this));
            m_Items.Add("button_Line_05", new CL_obmenoLineSymbol("SolidMagenta", 0.05, "Solid", "OBMENO_LinesMagenta", Color.Magenta.ToArgb(), this));
            m_Items.Add("button_Line_06", new CL_obmenoLineSymbol("SolidOrange", 0.05, "Solid", "OBMENO_LinesOrange", Color.FromArgb(255, 128, 0).ToArgb(), this));
            m_Items.Add("button_Line_07", new CL_obmenoLineSymbol("SolidTürkis", 0.05, "Solid", "OBMENO_LinesTürkis", Color.Cyan.ToArgb(), this));
            m_Items.Add("button_Line_08", new CL_obmenoLineSymbol("SolidYellow", 0.05, "Solid", "OBMENO_LinesYellow", Color.Yellow.ToArgb(), this));
            m_Items.Add("button_Line_09", new CL_obmenoLineSymbol("SolidLightGreen", 0.05, "Solid", "OBMENO_LinesLightGreen", Color.FromArgb(0, 255, 128).ToArgb(), this));

            // DefaultSymbol is not added to m_Items, so it is reached only through the fallbacks
            // of GetItem and GetItem_Symbol and through DrawStandard.
            this.DefaultSymbol = new CL_obmenoLineSymbol("LineDefault", 0.05, "Solid", "OBMENO_LinesDefault", "Black", this);
        }

        /// <summary>
        /// Linien-Standard-Symbole für die Navigation setzen. 
        /// </summary>
        public void DefineStandard_Navi()
        {
            // Replaces the whole built-in set, so only one of the two Define methods is in effect
            // at a time.
            this.m_Items.Clear();

            m_Items.Add("BUT_RingGruen", new CL_obmenoLineSymbol("SolidGreen", 0.05, "Solid", "OBMENO_LinesGreen", "Green", this));
            m_Items.Add("BUT_RingOrange", new CL_obmenoLineSymbol("SolidBlue", 0.05, "Solid", "OBMENO_LinesBlue", "Blue", this));
            m_Items.Add("BUT_RingMagenta", new CL_obmenoLineSymbol("SolidMagenta", 0.05, "Solid", "OBMENO_LinesMagenta", "Magenta", this));
            m_Items.Add("BUT_Gulli", new CL_obmenoLineSymbol("SolidRed", 0.05, "Solid", "OBMENO_LinesRed", "Red", this));

            this.DefaultSymbol = new CL_obmenoLineSymbol("LineDefault", 0.05, "Solid", "OBMENO_LinesDefault", "Black", this);
        }

        /// <summary>
        /// zugriff auf den Dictionary.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, CL_obmenoLineSymbol> Entries
        {
            get
            {
                // Returns the live dictionary, not a copy, so entries added or removed through it
                // change every lookup and what SaveLineTableToFile writes.
                return this.m_Items;
            }
        }

        /// <summary>
        /// True, wenn die UserSymbolTable existiert und mehr als 0 Symbole enthält. Ansonsten false.
        /// </summary>
        public Boolean UserSymbolTableExists
        {
            get
            {
                // A user table whose file held no usable line is empty and is therefore ignored,
                // so lookups fall through to the built-in entries.
                return this.UserSymbolTable != null && this.UserSymbolTable.Entries.Count > 0;
            }
        }

        /// <summary>
        /// Linear scan that tests each entry's Code first and then its key, with ordinal,
        /// case-sensitive comparison. In the standard set "button_Line02" finds that entry, while
        /// "SolidBlue" finds whichever entry with that code the dictionary enumerates first.
        /// Returns null when nothing matches.
        /// </summary>
        private CL_obmenoLineSymbol? GetItemOrNull(String csCode)
        {
            CL_obmenoLineSymbol? clLineSymbol = null;

            foreach (var Item in this.m_Items)
            {
                if (Item.Value.Code.Equals(csCode))
                {
                    clLineSymbol = Item.Value;
                    break;
                }
                else if (Item.Key.Equals(csCode))
                {
                    clLineSymbol = Item.Value;
                    break;
                }
            }
            return clLineSymbol;
        }

        /// <summary>
        /// zugriff auf ein Standard-Symbol mittels Code. Wenn das Symbol nicht gefunden werden kann, wird als Rückgabewert DefaultSymbol geliefert.
        /// </summary>
        /// <param name="csCode">Code z.B. "SolidGreen"</param>
        /// <param name="clLineSymbol">zugehöriges Symbol.</param>
        /// <returns></returns>
        public bool GetItem(string csCode, out CL_obmenoLineSymbol clLineSymbol)
        {
            //Standard-Rückgabewert: Der Standard.
            clLineSymbol = null!;

            // The user table is searched first, so a user symbol with the same code hides a
            // built-in one.
            if (this.UserSymbolTableExists)
            {
                clLineSymbol = this.UserSymbolTable!.GetItemOrNull(csCode)!;
            }

            if (clLineSymbol == null)
            {
                clLineSymbol = this.GetItemOrNull(csCode)!;
            }

            // Returns true only for a real match. On false, the out value is the fallback default,
            // taken from the user table when it exists and otherwise from this collection.
            if (clLineSymbol != null)
            {
                return true;
            }
            else
            {
                //Fehlerfall:
                if (this.UserSymbolTableExists)
                {
                    clLineSymbol = this.UserSymbolTable!.DefaultSymbol;
                }
                else
                {
                    clLineSymbol = this.DefaultSymbol;
                }
                return false;
            }
        }

        /// <summary>
        /// zugriff auf ein Standard-Symbol mittels Code. Wenn das Symbol nicht gefunden werden kann, wird als Rückgabewert DefaultSymbol geliefert.
        /// </summary>
        /// <param name="csCode">Code z.B. "SolidGreen"</param>
        /// <returns></returns>
        public CL_obmenoLineSymbol GetItem(string csCode)
        {
            //Standard-Rückgabewert: Der Standard.
            CL_obmenoLineSymbol? clLineSymbol = null;

            // Same search order and fallback as the out overload, but the caller cannot tell a
            // match from the default.
            if (this.UserSymbolTableExists)
            {
                clLineSymbol = this.UserSymbolTable!.GetItemOrNull(csCode);
            }

            if (clLineSymbol == null)
            {
                clLineSymbol = this.GetItemOrNull(csCode);
            }

            if (clLineSymbol != null)
            {
                return clLineSymbol;
            }
            else
            {
                //Fehlerfall:
                if (this.UserSymbolTableExists)
                {
                    clLineSymbol = this.UserSymbolTable!.DefaultSymbol;
                }
                else
                {
                    clLineSymbol = this.DefaultSymbol;
                }
                return clLineSymbol;
            }
        }

        /// <summary>
        /// Compares Symbol only, not Code or key. Symbols built by the constructors start with a
        /// non-null Symbol, and user entries carry their Code as Symbol.
        /// </summary>
        private CL_obmenoLineSymbol? GetItemOrNull_Symbol(String csSysmbol)
        {
            CL_obmenoLineSymbol? clLineSymbol = null;

            foreach (var Item in this.m_Items)
            {
                if (Item.Value.Symbol!.Equals(csSysmbol))
                {
                    clLineSymbol = Item.Value;
                    break;
                }
            }
            return clLineSymbol;
        }

        /// <summary>
        /// zugriff auf ein Standard-Symbol mittels Symbol. Wenn das Symbol nicht gefunden werden kann, wird als Rückgabewert DefaultSymbol geliefert.
        /// </summary>
        /// <param name="csSymbol"></param>
        /// <param name="clLineSymbol">zugehöriges Symbol.</param>
        /// <returns></returns>
        public bool GetItem_Symbol(string csSymbol, out CL_obmenoLineSymbol clLineSymbol)
        {
            //Standard-Rückgabewert: Der Standard.
            clLineSymbol = null!;

            // Searches the user table first, then this table, and falls back to a default exactly
            // as GetItem does, returning false when the default is used.
            if (this.UserSymbolTableExists)
            {
                clLineSymbol = this.UserSymbolTable!.GetItemOrNull_Symbol(csSymbol)!;
            }

            if (clLineSymbol == null)
            {
                clLineSymbol = this.GetItemOrNull_Symbol(csSymbol)!;
            }

            if (clLineSymbol != null)
            {
                return true;
            }
            else
            {
                //Fehlerfall:
                if (this.UserSymbolTableExists)
                {
                    clLineSymbol = this.UserSymbolTable!.DefaultSymbol;
                }
                else
                {
                    clLineSymbol = this.DefaultSymbol;
                }

                return false;
            }
        }

        /// <summary>
        /// zugriff auf ein Standard-Symbol mittels Symbol. Wenn das Symbol nicht gefunden werden kann, wird als Rückgabewert DefaultSymbol geliefert.
        /// </summary>
        /// <param name="csSymbol"></param>
        /// <returns></returns>
        [Obsolete]
        public CL_obmenoLineSymbol GetItem_Symbol(string csSymbol)
        {
            //Standard-Rückgabewert: Der Standard.
            CL_obmenoLineSymbol? clLineSymbol = null;

            // Same lookup and fallback as the out overload, without the found flag.
            if (this.UserSymbolTableExists)
            {
                clLineSymbol = this.UserSymbolTable!.GetItemOrNull_Symbol(csSymbol);
            }

            if (clLineSymbol == null)
            {
                clLineSymbol = this.GetItemOrNull_Symbol(csSymbol);
            }

            if (clLineSymbol != null)
            {

                return clLineSymbol;
            }
            else
            {
                //Fehlerfall:
                if (this.UserSymbolTableExists)
                {
                    clLineSymbol = this.UserSymbolTable!.DefaultSymbol;
                }
                else
                {
                    clLineSymbol = this.DefaultSymbol;
                }

                return clLineSymbol;
            }
        }

        /// <summary>
        /// Erzeugt ein ungespeichertes Symbol, nur für die aktuelle Instanz, nicht in -InstanceSymbol gebunden.
        /// </summary>
        /// <param name="csCode"></param>
        /// <param name="csLinetype"></param>
        /// <param name="csLayername"></param>
        /// <param name="nColor"></param>
        /// <returns></returns>
        public CL_obmenoLineSymbol GetItem_Symbol(string csCode, double dWidth, string csLineType, string csLayer, int nColor)
        {
            // Builds a new symbol with no owning collection and adds it nowhere, so later lookups
            // do not see it and its FullFileName_Pic cannot be used. The ARGB constructor
            // upper-cases the line type and stores the HTML colour text.
            return new CL_obmenoLineSymbol(csCode, dWidth, csLineType, csLayer, nColor, null!);
        }

        /// <summary>
        /// zugriff auf ein Standard-Symbol mittels Button. Wenn das Symbol nicht gefunden werden kann, wird null geliefert.
        /// </summary>
        /// <param name="csButton">Buttonname. z.B. "Nieder01_weissrosa_(Rechteck)"</param>
        /// <returns></returns>
        public CL_obmenoLineSymbol? GetSymbolByButton(String csButton)
        {
            // Searches in the opposite order to GetItem: built-in entries first, then the user
            // table, and by key only. Returns null rather than a default when neither has the key;
            // e.g. "button_Line_User01" is found only in a loaded user table.
            Boolean bExistInDefaultTable = false;

            //zuerst in der DefaultTable suchen.
            CL_obmenoLineSymbol? clCodeLinearObject = null;
            foreach (var Item in this.m_Items)
            {
                if (Item.Key.Equals(csButton))
                {
                    clCodeLinearObject = Item.Value;
                    bExistInDefaultTable = true;
                    break;
                }
            }

            //Falls nicht gefunden:
            if (this.UserSymbolTableExists && !bExistInDefaultTable)
            {
                foreach (var Item in this.UserSymbolTable!.m_Items)
                {
                    if (Item.Key.Equals(csButton))
                    {
                        clCodeLinearObject = Item.Value;
                        bExistInDefaultTable = true;
                        break;
                    }
                }
            }

            //Rückgabewert:
            return clCodeLinearObject;
        }

        internal aldenor.VDRAW.CL_aldenorXData Get_XData(string csApplicationName, string csTheme, eOBMENO_XDataID eXDataID)
        {
            // Passes the XData identifier as its integer value; every Draw and DrawStandard method
            // in this class asks for eOBMENO_XDataID.Line.
            return new aldenor.VDRAW.CL_aldenorXData(csApplicationName, csTheme, (int)eXDataID);
        }

        /// <summary>
        /// Erzeugt die ggf. für die dreidimensionale Darstellung aufgebrochene Polyline.
        /// </summary>
        /// <param name="m_vdDocument"></param>
        /// <param name="clPolyLine"></param>
        /// <param name="csCode"></param>
        /// <param name="bIsArea"></param>
        /// <returns>Gibt den vdHandle zurück. Ist dieser null, konnte KEIN Zeichenelement erzeugt werden.</returns>
        public VectorDraw.Professional.vdObjects.vdHandle Draw(VectorDraw.Professional.vdObjects.vdDocument m_vdDocument,
            aldenor.GEO.PolyLine3D clPolyLine, string csCode, Boolean bIsArea, string csApplicationName, string csTheme)
        {
            // An unknown code still draws, because GetItem falls back to a default symbol instead
            // of reporting a miss.
            VectorDraw.Professional.vdObjects.vdHandle? clReturn = null;

            //Symbol holen.
            CL_obmenoLineSymbol clLineSymbol = this.GetItem(csCode);

            //x-Daten bauen:
            var clxData = Get_XData(csApplicationName, csTheme, eOBMENO_XDataID.Line);

            // An area gets the solid fill mode, and an open line uses the overload with no fill
            // argument. Neither call passes the symbol's Linetype, and the handle is returned as
            // CreatePolyline3D gives it.
            if (bIsArea)
            {
                clReturn = aldenor.VDRAW.CL_aldenorVDRAW.CreatePolyline3D(m_vdDocument, clPolyLine, VectorDraw.Professional.Constants.VdConstFill.vdFillModeSolid, clLineSymbol.Width, clLineSymbol.Layername, clLineSymbol.aldenorColor.SysColor, clxData);
            }
            else
            {
                clReturn = aldenor.VDRAW.CL_aldenorVDRAW.CreatePolyline3D(m_vdDocument, clPolyLine, clLineSymbol.Width, clLineSymbol.Layername, clLineSymbol.aldenorColor.SysColor, clxData);
            }

            return clReturn!;
        }

        /// <summary>
        /// Erzeugt die ggf. für die dreidimensionale Darstellung aufgebrochene Polyline.
        /// </summary>
        /// <param name="m_vdDocument"></param>
        /// <param name="clPolyLine"></param>
        /// <param name="csCode"></param>
        /// <param name="bIsArea"></param>
        /// <param name="csLayername">Layer. Überschreibt das aktuell für diese Instanz gewählte LineSymbol.</param>
        /// <returns>Gibt den vdHandle zurück. Ist dieser null, konnte KEIN Zeichenelement erzeugt werden.</returns>
        public VectorDraw.Professional.vdObjects.vdHandle Draw(VectorDraw.Professional.vdObjects.vdDocument m_vdDocument,
            aldenor.GEO.PolyLine3D clPolyLine, string csCode, Boolean bIsArea, string csLayername, string csApplicationName, string csTheme)
        {
            // The layer argument replaces the symbol's layer unless it is null, empty or
            // whitespace; width and colour still come from the symbol resolved by code.
            VectorDraw.Professional.vdObjects.vdHandle? clReturn = null;

            //Symbol holen.
            CL_obmenoLineSymbol clLineSymbol = this.GetItem(csCode);

            //Layer bestimmen
            string csLayer = string.IsNullOrWhiteSpace(csLayername) ? clLineSymbol.Layername : csLayername;

            //x-Daten bauen:
            var clxData = Get_XData(csApplicationName, csTheme, eOBMENO_XDataID.Line);

            if (bIsArea)
            {
                clReturn = aldenor.VDRAW.CL_aldenorVDRAW.CreatePolyline3D(m_vdDocument, clPolyLine, VectorDraw.Professional.Constants.VdConstFill.vdFillModeSolid, clLineSymbol.Width, csLayer, clLineSymbol.aldenorColor.SysColor, clxData);
            }
            else
            {
                clReturn = aldenor.VDRAW.CL_aldenorVDRAW.CreatePolyline3D(m_vdDocument, clPolyLine, clLineSymbol.Width, csLayer, clLineSymbol.aldenorColor.SysColor, clxData);
            }

            return clReturn!;
        }

        /// <summary>
        /// Erzeugt die ggf. für die dreidimensionale Darstellung aufgebrochene Polyline.
        /// </summary>
        /// <param name="m_vdDocument"></param>
        /// <param name="clPolyLine"></param>
        /// <param name="csCode"></param>
        /// <param name="bIsArea"></param>
        /// <param name="csLayername">Layer. Überschreibt das aktuell gewählte LineSymbol.</param>
        /// <param name="csLineTyp">Linientyp. Überschreibt das aktuell gewählte LineSymbol.</param>
        /// <param name="doTypeScale">Linientypenmaßstab. Überschreibt das aktuell gewählte LineSymbol.</param>
        /// <returns>Gibt den vdHandle zurück. Ist dieser null, konnte KEIN Zeichenelement erzeugt werden.</returns>
        public VectorDraw.Professional.vdObjects.vdHandle Draw(VectorDraw.Professional.vdObjects.vdDocument m_vdDocument,
            aldenor.GEO.PolyLine3D clPolyLine, string csCode, Boolean bIsArea, string csLayername, string csLineTyp, double doTypeScale, string csApplicationName, string csTheme)
        {
            // Line type and line-type scale come from the caller and go straight to
            // CreatePolyline3D. The symbol contributes only width, colour and, when csLayername is
            // blank, the layer.
            VectorDraw.Professional.vdObjects.vdHandle? clReturn = null;

            //Symbol holen.
            CL_obmenoLineSymbol clLineSymbol = this.GetItem(csCode);

            //Layer bestimmen
            string csLayer = string.IsNullOrWhiteSpace(csLayername) ? clLineSymbol.Layername : csLayername;

            //x-Daten bauen:
            var clxData = Get_XData(csApplicationName, csTheme, eOBMENO_XDataID.Line);

            if (bIsArea)
            {
                clReturn = aldenor.VDRAW.CL_aldenorVDRAW.CreatePolyline3D(m_vdDocument, clPolyLine, VectorDraw.Professional.Constants.VdConstFill.vdFillModeSolid, clLineSymbol.Width, csLayer, clLineSymbol.aldenorColor.SysColor, csLineTyp, doTypeScale, clxData);
            }
            else
            {
                clReturn = aldenor.VDRAW.CL_aldenorVDRAW.CreatePolyline3D(m_vdDocument, clPolyLine, clLineSymbol.Width, csLayer, clLineSymbol.aldenorColor.SysColor, csLineTyp, doTypeScale, clxData);
            }

            return clReturn!;
        }

        /// <summary>
        /// Erzeugt die ggf. für die dreidimensionale Darstellung aufgebrochene Polyline.
        /// </summary>
        /// <param name="m_vdDocument"></param>
        /// <param name="clPolyLine"></param>
        /// <param name="csCode"></param>
        /// <param name="bIsArea"></param>
        /// <returns>Gibt den vdHandle zurück. Ist dieser null, konnte KEIN Zeichenelement erzeugt werden.</returns>
        public VectorDraw.Professional.vdObjects.vdHandle DrawStandard(VectorDraw.Professional.vdObjects.vdDocument m_vdDocument,
                    aldenor.GEO.PolyLine3D clPolyLine, Boolean bIsArea, string csApplicationName, string csTheme)
        {
            // Uses this collection's DefaultSymbol directly, ignoring codes and the user table.
            // DefineStandard or DefineStandard_Navi must have run, since DefaultSymbol is
            // otherwise unset.
            VectorDraw.Professional.vdObjects.vdHandle? clReturn = null;

            //x-Daten bauen:
            var clxData = Get_XData(csApplicationName, csTheme, eOBMENO_XDataID.Line);

            if (bIsArea)
            {
                clReturn = aldenor.VDRAW.CL_aldenorVDRAW.CreatePolyline3D(m_vdDocument, clPolyLine, VectorDraw.Professional.Constants.VdConstFill.vdFillModeSolid, this.DefaultSymbol.Width, this.DefaultSymbol.Layername, this.DefaultSymbol.aldenorColor.SysColor, clxData);
            }
            else
            {
                clReturn = aldenor.VDRAW.CL_aldenorVDRAW.CreatePolyline3D(m_vdDocument, clPolyLine, this.DefaultSymbol.Width, this.DefaultSymbol.Layername, this.DefaultSymbol.aldenorColor.SysColor, clxData);
            }

            return clReturn!;
        }

        /// <summary>
        /// Erzeugt die ggf. für die dreidimensionale Darstellung aufgebrochene Polyline, allerdings mit einem anderen Layer als im Standardsymbol definiert.
        /// </summary>
        /// <param name="m_vdDocument"></param>
        /// <param name="clPolyLine"></param>
        /// <param name="bIsArea"></param>
        /// <param name="csLayername">Layer. Überschreibt das aktuell gewählte LineSymbol.</param>
        /// <returns>Gibt den vdHandle zurück. Ist dieser null, konnte KEIN Zeichenelement erzeugt werden.</returns>
        public VectorDraw.Professional.vdObjects.vdHandle DrawStandard(VectorDraw.Professional.vdObjects.vdDocument m_vdDocument,
                    aldenor.GEO.PolyLine3D clPolyLine, Boolean bIsArea, string csLayername, string csApplicationName, string csTheme)
        {
            //Layer bestimmen
            string csLayer = string.IsNullOrWhiteSpace(csLayername) ? this.DefaultSymbol.Layername : csLayername;

            // Same as the other DrawStandard, except that a non-blank csLayername replaces the
            // default symbol's layer.
            VectorDraw.Professional.vdObjects.vdHandle? clReturn = null;

            //x-Daten bauen:
            var clxData = Get_XData(csApplicationName, csTheme, eOBMENO_XDataID.Line);

            if (bIsArea)
            {
                clReturn = aldenor.VDRAW.CL_aldenorVDRAW.CreatePolyline3D(m_vdDocument, clPolyLine, VectorDraw.Professional.Constants.VdConstFill.vdFillModeSolid, this.DefaultSymbol.Width, csLayer, this.DefaultSymbol.aldenorColor.SysColor, clxData);
            }
            else
            {
                clReturn = aldenor.VDRAW.CL_aldenorVDRAW.CreatePolyline3D(m_vdDocument, clPolyLine, this.DefaultSymbol.Width, csLayer, this.DefaultSymbol.aldenorColor.SysColor, clxData);
            }

            return clReturn!;
        }

        /// <summary>
        /// Liest eine Benutzerlinientabelle aus.
        /// </summary>
        /// <param name="csLineSymbolFile">Name und Pfad der Userlinientabelle.</param>
        public void LoadUserSymbolTableFromFile(String csLineSymbolFile, string? _RootPath)
        {
            String einzeleZeile = string.Empty; //Platzhalter zum Einlesen einzelner Zeilen 
            String[]? csCode = null; //Variable zum Zerlegen der Zwischenstrings 
            // Widths are parsed with the en-US culture, so "0.05" reads the same on any machine
            // locale and matches the culture SaveLineTableToFile writes with.
            System.IFormatProvider clFormatProvider = System.Globalization.CultureInfo.GetCultureInfo("en-US");
            // One more than the number of symbols added so far. It drives the generated button
            // names and does not advance for comment lines or skipped lines.
            int nNr = 1;
            // Makes the root-path decision happen once, at the first non-comment line.
            Boolean bIsFirstValidLine = false;

            //Userlinientabelle anlegen.
            this.UserSymbolTable = new CL_obmenoLineSymbolCollection();
            // A new table replaces any earlier one before the file is opened. If opening or
            // reading then throws, the previous user symbols are already gone and the new table is
            // empty or partly filled.
            this.UserSymbolTable.Entries.Clear();

            using (StreamReader clSR = new StreamReader(csLineSymbolFile))
            {
                // ReadLine returns null at end of file, which ends the loop.
                while ((einzeleZeile = clSR.ReadLine()!) != null)
                {
                    // Kommentarzeile
                    if (!einzeleZeile.StartsWith("/"))
                    {
                        // Lines starting with '/' are comments and are skipped. With no root path
                        // given, the first non-comment line becomes RootPath after spaces and
                        // double quotes are trimmed. That line is still split below; a path line
                        // without semicolons gives one field and is dropped by the length check.
                        if (!bIsFirstValidLine)
                        {
                            if (_RootPath == null && nNr == 1)
                            {
                                //Erste gültige Zeile muss den RootPath als String enthalten.
                                this.UserSymbolTable.RootPath = einzeleZeile.Trim().Trim('"');
                            }
                            else
                            {
                                // When a root path is supplied it wins, and the first non-comment
                                // line is read as an ordinary symbol line.
                                this.UserSymbolTable.RootPath = _RootPath!;
                            }
                            bIsFirstValidLine = true;
                        }

                        // Split keeps empty fields, so a trailing ';' counts.
                        // "Dash;dashdot;0.1;L1;Red;" gives six fields with an empty path, while
                        // the same line with a path and a trailing ';' gives seven fields and is
                        // skipped.
                        csCode = einzeleZeile.Split(';');
                        //Code;LineTyp;Width;Layer;Colour;optionale Datei zur grafischen Darstellung;

                        string csLineCode = string.Empty;
                        double dWidth = 0;
                        String csLineType = string.Empty;
                        String csLayername = string.Empty;
                        String csColor = string.Empty;
                        String csPath_Pic = string.Empty;

                        // Five fields mean no picture path, six add one, and any other count skips
                        // the line without using up a button number. Text fields lose surrounding
                        // spaces and double quotes.
                        if (csCode.Length == 5)
                        {
                            //Code;Typ;Width;Layer;Colour
                            csLineCode = csCode[0].Trim().Trim('"');
                            dWidth = 0;
                            csLineType = csCode[1].Trim().Trim('"');
                            // The width is only space-trimmed, so a quoted or unparsable width
                            // becomes 0 instead of rejecting the line.
                            if (!double.TryParse(csCode[2].Trim(), System.Globalization.NumberStyles.Float, clFormatProvider, out dWidth))
                            {
                                dWidth = 0;
                            }
                            csLayername = csCode[3].Trim().Trim('"');
                            csColor = csCode[4].Trim().Trim('"');
                        }
                        else if (csCode.Length == 6)
                        {
                            //Code;Typ;Width;Layer;Colour;Pfad
                            csLineCode = csCode[0].Trim().Trim('"');
                            dWidth = 0;
                            csLineType = csCode[1].Trim().Trim('"');
                            if (!double.TryParse(csCode[2].Trim(), System.Globalization.NumberStyles.Float, clFormatProvider, out dWidth))
                            {
                                dWidth = 0;
                            }
                            csLayername = csCode[3].Trim().Trim('"');
                            csColor = csCode[4].Trim().Trim('"');
                            csPath_Pic = csCode[5].Trim().Trim('"');
                        }
                        else
                        {
                            //Falsche Länge.
                            continue;
                        }

                        // The code doubles as Symbol, and MyCollection is the user table, so
                        // FullFileName_Pic joins that table's RootPath with the sixth field. A
                        // colour field containing '#' is parsed as HTML, any other as a colour
                        // name.
                        CL_obmenoLineSymbol clLineSymbol = new CL_obmenoLineSymbol(csLineCode, dWidth, csLineType, csLayername, csColor, this.UserSymbolTable, csLineCode, csPath_Pic);

                        // Button names are "button_Line_User" followed by nNr / 9 and the
                        // remainder. nNr 1 to 8 give User01 to User08, 9 gives User10, 17 gives
                        // User18 and 18 gives User20. Both branches build the same text, since the
                        // remainder equals nNr when nReihe is 0.
                        int nReihe = nNr / 9;

                        string csButton = string.Empty;
                        if (nReihe <= 0)
                        {
                            csButton = "button_Line_User" + nReihe + nNr;
                        }
                        else
                        {
                            csButton = "button_Line_User" + nReihe + (nNr - (9 * nReihe));
                        }
                        // The symbol goes into the user table, not this collection, so
                        // SaveLineTableToFile on this collection does not write user symbols.
                        this.UserSymbolTable.m_Items.Add(csButton, clLineSymbol);
                        nNr++;
                    }
                }

                // StreamReader schliessen
                clSR.Close();
            }
        }

        /// <summary>
        /// Liest eine Benutzerlinientabelle aus.
        /// </summary>
        /// <param name="csUserLineSymbolFile">Name und Pfad der Userlinientabelle.</param>
        public void LoadUserSymbolTableFromFile(String csUserLineSymbolFile)
        {
            // No root path is given, so the file's first non-comment line must hold it.
            this.LoadUserSymbolTableFromFile(csUserLineSymbolFile, null);
        }

        /// <summary>
        /// Speichert die Linien-Symboltabelle in eine CSV-Datei.
        /// </summary>
        /// <param name="FilePath"></param>
        /// <returns></returns>
        public Boolean SaveLineTableToFile(String FilePath)
        {
            // A blank path returns false before anything is built or logged.
            if (String.IsNullOrWhiteSpace(FilePath))
            {
                //Fehlerfall:
                return false;
            }

            //Datenbuffer anlegen
            var lItems = new System.Collections.Generic.List<CL_CSV_LineSymbolTableOut>();

            //CSVSchreiber bauen:
            LINQtoCSV.CsvFileDescription outputFileDescription = new LINQtoCSV.CsvFileDescription()
            {
                SeparatorChar = ';',
                FirstLineHasColumnNames = false,
                EnforceCsvColumnAttribute = true,
                FileCultureInfo = new System.Globalization.CultureInfo("en-US")
            };

            //Test auf Inhalte
            foreach (var item in this.m_Items)
            {
                // Only this collection's own entries are exported, in dictionary enumeration
                // order; DefaultSymbol and UserSymbolTable entries are left out. Colorname is
                // written as stored, e.g. "Green" or "#000000", and the loader reads both forms
                // back.
                lItems.Add(new CL_CSV_LineSymbolTableOut()
                {
                    Code = item.Value.Code,
                    LineTyp = item.Value.Linetype,
                    Width = item.Value.Width,
                    Layer = item.Value.Layername,
                    Color = item.Value.Colorname,
                    Path = item.Value.PathRelative_Pic!
                });
            }

            // The output has no header and no root-path line, so reading it back needs the loader
            // overload that takes a root path; with the one-argument overload the first symbol
            // line would become RootPath. Any exception from writing is logged and returned as
            // false.
            try
            {
                //Speichern
                LINQtoCSV.CsvContext cc = new LINQtoCSV.CsvContext();
                cc.Write(lItems, FilePath, outputFileDescription);
            }
            catch
            {
                obmeno.Util.Logger.writeToLogFile("Codes to CSV Konvertierung fehlgeschlagen");
                return false;
            };

            return true;
        }
        #endregion
    }
}
