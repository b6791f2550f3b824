/*
 * Holds the DGM startup defaults (snap radius, iso angle, point symbol settings, colours and
 * transparency) and the parameters for slope construction. Load first tries to read the defaults
 * from an XML file in the user INI folder through XmlSerializer. If that fails, it builds them
 * from standard values overlaid with keys from an INI section, then writes them to that XML file
 * for later starts. CL_melbeVik_BoeschParameter stores a slope as a ratio and as an angle, and its
 * two properties recompute each from the other.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Forms;
using aldenor.Tools;
using aldenor.DGM.Properties;
using aldenor.GEO;



namespace aldenor.DGM
{
    /// <summary>
    /// Defaults Werte, die beim Starten des DGM bereitstehen
    /// Die Defaults werden zuletzt in die Datei XDgm.xml im Aplikation-Verzeichnis auf User Ebene gesichert
    /// </summary>
    public class CL_melbeVik_Defaults
    {
        /// <summary>
        /// Backing fields are internal, and XmlSerializer writes only public members, so the XML
        /// holds the public properties below and not these fields. m_dDgmIsoVzNull has no public
        /// property: it can come from the INI but never reaches the XML, so a deserialized object
        /// keeps the value 0.005 from the constructor.
        /// </summary>
        internal double m_dPktFangRadius;
        internal double m_dIsoDiffWinkel;
        internal double m_dDgmIsoVzNull;
        internal bool   m_bIsoNormBeschriftung;
        internal string m_csDGMMatchPS;
        internal string m_csPktSymbol;
        internal string m_csPktSymbolKz;
        internal string m_csPktSymbolTable;
        internal double m_dPktMasstab;
        internal int    m_nDgmColorIndex;
        internal byte   m_sDgmAlphaBlending;
        internal int    m_nEditColor;
        internal double m_dBoeschraffEps;


        /// <summary>
        /// XmlSerializer needs this public parameterless constructor. It calls it before filling
        /// properties, so any property missing from the XML keeps its standard value.
        /// </summary>
        public CL_melbeVik_Defaults() => SetStandardValues();

        public double FangRadius 
        { get => m_dPktFangRadius; 
            set => m_dPktFangRadius = value; }

        public double IsoDiffWinkel 
        { get => m_dIsoDiffWinkel;
            set => m_dIsoDiffWinkel = value; }

       public double ScalePointSymbol 
        { get =>  m_dPktMasstab;
            set => m_dPktMasstab = value; }

        public bool DrawIsoTextNorm 
        { get => m_bIsoNormBeschriftung;
            set => m_bIsoNormBeschriftung = value; }

        public string PointSymbolPattern 
        { get => m_csDGMMatchPS;
            set => m_csDGMMatchPS = value; }

        public string PointSymbol 
        { get => m_csPktSymbol;
            set => m_csPktSymbol = value; }

        public string PointSymbolIdentifier 
        { get => m_csPktSymbolKz;
            set => m_csPktSymbolKz = value; }

        public string PointSymbolTable 
        { get => m_csPktSymbolTable;
            set => m_csPktSymbolTable = value; }

        public int DgmColorIndex
        { get => m_nDgmColorIndex;
            set => m_nDgmColorIndex = value; }

        public byte DgmTransparency
        { get => m_sDgmAlphaBlending;
            set => m_sDgmAlphaBlending = value; }

        public int EditColor
        { get => m_nEditColor;
            set => m_nEditColor = value; }

        public double BoeschraffEps
        { get => m_dBoeschraffEps;
            set => m_dBoeschraffEps = value; }


        /// <summary>
        /// Sets the built-in values used when no file supplies one. The string values come from
        /// resources. An alpha of 255 is the largest byte value. LoadFromIniFile calls this first
        /// so every key it cannot find keeps these values.
        /// </summary>
        public void SetStandardValues()
        {
            m_dPktFangRadius = 0.1;
            m_dIsoDiffWinkel = 20;
            m_dDgmIsoVzNull = 0.005;
            m_bIsoNormBeschriftung = true;
            m_dBoeschraffEps = 0.01;
            m_csDGMMatchPS = melbeVikRes.IDS_DGMLIB_INI_34250;         
            m_csPktSymbol =  melbeVikRes.IDS_DGMLIB_INI_34251;         
            m_csPktSymbolKz = melbeVikRes.IDS_DGMLIB_INI_34252;        
            m_csPktSymbolTable = melbeVikRes.File_aldenorSymSyt;
            m_dPktMasstab = 1.0;
            m_nDgmColorIndex = 4;
            m_sDgmAlphaBlending = 255;
            m_nEditColor = 5; // Blau
        }

        /// <summary>
        /// Shows the editor for the passed instance, not for this one. ShowDialog is modal and
        /// returns only when the form closes. What the form changes is up to the form.
        /// </summary>
        public void Dialog_EditDefaults(CL_melbeVik_Defaults clDefaults)
        {
            FRM_melbeVik_Defaults dlg = new FRM_melbeVik_Defaults(clDefaults);
            dlg.ShowDialog();
        }

        /// <summary>
        /// Einlesen der Working Defaults
        /// mit Vorrang aus XDgm.xml im Benutzer Verzeichnis
        /// 
        /// wenn keine XDgm.xml vorhanden 
        /// Einlesend er Ini-Datei und Serialize in XDgm.xml 
        /// </summary>
        /// <param name="clDgmApplication">Application Context mit Verzeichnis und Datei-Namen ohne Pfad</param>
        /// <returns></returns>
        /// 
        public static CL_melbeVik_Defaults Load(CL_melbeVik_App clDgmApplication)
        {
            // Both file names are resolved through FileNameAtUserIniPath, so the XML and the INI
            // are looked up in the same user folder.
            CL_melbeVik_Defaults clDefaults = null;
            string csPathName = clDgmApplication.FileNameAtUserIniPath(melbeVikRes.DGM_XINI);


            // First path: a readable XML file wins. If Deserialize returns null (bad XML, no
            // access), control falls through and the defaults are rebuilt from the INI as on a
            // first start.
            if (File.Exists(csPathName))
            {
                clDefaults = CL_melbeVik_Defaults.Deserialize(csPathName);
                // CopyDefaults receives the result before the null check, so it also sees the null
                // from a failed read.
                clDgmApplication.CopyDefaults(clDefaults);
                if (clDefaults != null) return clDefaults;
            }

            // Erstmaliger Aufruf, die Defaults-Datei im Benutzerverzeichnis ist noch nicht vorhanden
            clDefaults = new CL_melbeVik_Defaults();
            // The INI name is passed through the same path helper. A missing INI still yields a
            // complete object, because LoadFromIniFile returns early with the standard values.
            csPathName = clDgmApplication.FileNameAtUserIniPath(melbeVikRes.File_ALDENOR_INI);

            clDefaults.LoadFromIniFile(csPathName);

            csPathName = clDgmApplication.FileNameAtUserIniPath(melbeVikRes.DGM_XINI);
            // A failed write (Serialize returns false) leaves no XML file, so the INI is read again
            // on the next start.
            clDefaults.Serialize(csPathName);
            // After a successful write, the next Load takes the XML path and the INI is no longer
            // consulted.
            return clDefaults;
        }

        // öffnet die aldenor.ini und liest die Defaults ein
        public void LoadFromIniFile(string csFileName)
        {
            int nIniValue;
            double dIniValue;
            string csIniLine;
            string csParagraphName = melbeVikRes.IDS_DGMLIB_INI_34300;
            string csMasstabDP = melbeVikRes.IDS_DGMLIB_INI_34301;
            string csWinkelDiff = melbeVikRes.IDS_DGMLIB_INI_34302;
            string csFangradius = melbeVikRes.IDS_DGMLIB_INI_34303;
            string csPktSymbol = melbeVikRes.IDS_DGMLIB_INI_34305;
            string csPktSymbolKz = melbeVikRes.IDS_DGMLIB_INI_34306;
            string csPktSymTable = melbeVikRes.IDS_DGMLIB_INI_34308;
            string csVersatz = melbeVikRes.IDS_DGMLIB_INI_34309;
            string csIsoFText = melbeVikRes.IDS_DGMLIB_INI_34311;

            // Resetting here means a reused instance does not keep values from an earlier load
            // when a key is absent.
            SetStandardValues();  // Werte für Parameter-Initialisierung

            // Defaults sind standardisiert und können offenbleiben
            if (!File.Exists(csFileName)) return;

            StreamReader sr;
            try
            {
                // Any exception while opening (locked file, no access) ends the load quietly with
                // the standard values already set.
                sr = new StreamReader(csFileName);
                if (sr == null) return;
            }
            catch
            {
                return;
            }

            // These reassign the same resource strings that SetStandardValues set, before the INI
            // keys are looked up.
            m_csPktSymbol = melbeVikRes.IDS_DGMLIB_INI_34251; // String als Defaultwert
            m_csPktSymbolKz = melbeVikRes.IDS_DGMLIB_INI_34252;
            m_csPktSymbolTable = melbeVikRes.File_aldenorSymSyt;
            m_csDGMMatchPS = melbeVikRes.IDS_DGMLIB_INI_34250;

            // 34300 - 34311: IDS_DGMLIB_INI_343: LIB.DGM
            // -----------------------------------------------------------------
            // 34300: IDS_DGMLIB_INI_34300", << Paragraph
            // 34301: IDS_DGMLIB_INI_34301", << Schluesselwort
            // 34302: IDS_DGMLIB_INI_34302",
            // 34303: IDS_DGMLIB_INI_34303",
            // 34305: IDS_DGMLIB_INI_34305",
            // 34306: IDS_DGMLIB_INI_34306",
            // 34308: IDS_DGMLIB_INI_34308",
            // 34309: IDS_DGMLIB_INI_34309",
            // 34311: IDS_DGMLIB_INI_34311"

            if (CL_aldenorIO.LocateIniFile(sr, csParagraphName, csMasstabDP))
            {
                CL_aldenorIO.NextLineIniFile(sr, out csIniLine);
                // Parsed with InvariantCulture, so a value written with a decimal point, such as
                // 0.25, reads the same on any locale. A line that does not parse leaves the field
                // at its standard value.
                if( double.TryParse( csIniLine,
                        System.Globalization.NumberStyles.Number,
                        System.Globalization.CultureInfo.InvariantCulture,
                        out dIniValue))
                {
                    m_dPktMasstab = dIniValue;
                }
            }
            if (CL_aldenorIO.LocateIniFile(sr, csParagraphName, csFangradius))
            {
                CL_aldenorIO.NextLineIniFile(sr, out csIniLine);
                if (double.TryParse(csIniLine,
                        System.Globalization.NumberStyles.Number,
                        System.Globalization.CultureInfo.InvariantCulture,
                        out dIniValue))
                {
                    m_dPktFangRadius = dIniValue;
                }
            }
            if (CL_aldenorIO.LocateIniFile(sr, csParagraphName, csWinkelDiff))
            {
                CL_aldenorIO.NextLineIniFile(sr, out csIniLine);
                if (double.TryParse(csIniLine,
                        System.Globalization.NumberStyles.Number,
                        System.Globalization.CultureInfo.InvariantCulture,
                        out dIniValue))
                {
                    m_dIsoDiffWinkel = dIniValue;
                }
            }

            if (CL_aldenorIO.LocateIniFile(sr, csParagraphName, csVersatz))
            {
                CL_aldenorIO.NextLineIniFile(sr, out csIniLine);
                if (double.TryParse(csIniLine,
                        System.Globalization.NumberStyles.Number,
                        System.Globalization.CultureInfo.InvariantCulture,
                        out dIniValue))
                {
                    m_dDgmIsoVzNull = dIniValue;
                }
            }
            if (CL_aldenorIO.LocateIniFile(sr, csParagraphName, csIsoFText))
            {
                CL_aldenorIO.NextLineIniFile(sr, out csIniLine);
                // The flag is stored as an integer: "0" gives false and any other number, such as
                // "1" or "2", gives true. Text that is not an integer leaves the standard value
                // true.
                if (int.TryParse(csIniLine, out nIniValue)){
                    m_bIsoNormBeschriftung = (nIniValue != 0);
                }
            }
            if (CL_aldenorIO.LocateIniFile(sr, csParagraphName, csPktSymbol))
            {
                CL_aldenorIO.NextLineIniFile(sr, out csIniLine);
                // String keys take the trimmed line as it stands, so an empty line gives an empty
                // symbol name rather than the standard one.
                m_csPktSymbol = csIniLine.Trim();
            }
            if (CL_aldenorIO.LocateIniFile(sr, csParagraphName, csPktSymbolKz))
            {
                CL_aldenorIO.NextLineIniFile(sr, out csIniLine);
                m_csPktSymbolKz = csIniLine.Trim();
            }
            if (CL_aldenorIO.LocateIniFile(sr, csParagraphName, csPktSymTable))
            {
                CL_aldenorIO.NextLineIniFile(sr, out csIniLine);
                m_csPktSymbolTable = csIniLine.Trim();
            }
            // The reader is closed only on this path; the early returns above occur before or at
            // opening.
            sr.Close();
        }       

        /// <summary>
        /// Serialize Defaults mit letzten Einstellungen des Users 
        /// </summary>
        /// <param name="csFileName"></param>
        public bool Serialize(string csFileName)
        {
            TextWriter writer = null;
            // A null or empty name writes nothing and returns false.
            if (csFileName == null) return false;
            if (csFileName.Length <= 0 ) return false;
             try
            {
                    writer = new StreamWriter(csFileName);
                    // this.GetType() makes the serializer use the runtime type of the instance.
                    // StreamWriter replaces an existing file of that name.
                    XmlSerializer ser = new XmlSerializer(this.GetType());
                    ser.Serialize(writer, this);
                    // The finally block still closes the writer after this return, so the file is
                    // complete when the caller sees true.
                    return true;
            }
            catch (Exception ex)
            {
                // Exceptions from creating the file or from serializing all end here and give
                // false. The message text is read but not passed on.
                string csErr = ex.Message;
                if (ex.InnerException != null) csErr = ex.InnerException.Message;
                return false;
            }
            finally
            {
                if (writer != null) writer.Close();
            }
        }

        /// <summary>
        /// Beim Aufruf der Anwendung Einlesen der Serialisierten Parameter aus der xxx.xml
        /// </summary>
        /// <returns></returns>
        public static CL_melbeVik_Defaults Deserialize(string csFilename)
        {
            // A null or empty name returns null at once, and Load then treats the XML as unusable.
            if (String.IsNullOrEmpty(csFilename)) return null;

          CL_melbeVik_Defaults clDefaults = null;
            try
            {
                
                // The outer try covers creating the serializer and opening the file, for example a
                // missing file or a denied read, and returns null for these.
                XmlSerializer ser = new XmlSerializer(typeof(CL_melbeVik_Defaults));
                FileStream fs = new FileStream(csFilename, FileMode.Open, FileAccess.Read);
                try
                {
                    // The inner try covers reading the content. XML that does not match the class
                    // throws here, the stream is closed and null is returned.
                    clDefaults = (CL_melbeVik_Defaults)ser.Deserialize(fs);
                    fs.Close();
                    return clDefaults;
                }
                catch (Exception ex)
                {
                    String csErr = ex.Message;
                    if (ex.InnerException != null) csErr = ex.InnerException.Message;
                    if (fs != null) fs.Close();
                    return null;
                }
            }
            catch (Exception ex)
            {
                String csErr = ex.Message;
                if (ex.InnerException != null) csErr = ex.InnerException.Message;
                return null;
            }
        }
    } // End CL_melbeVik_Defaults


    /// <summary>
    /// die Parameter für die Boeschung
    /// </summary>
    public class CL_melbeVik_BoeschParameter
    {
        /// <summary>
        /// Public fields are set directly by callers. m_dNeigung and m_dWinkel are internal so that
        /// they change only through Neigung and WinkelGon, which keep the pair in step.
        /// </summary>
        public string  m_csLayer;
        public int     m_nFarbe;
        public bool    m_bDoLinksVomPolygon; 
        public bool    m_bPlotPolygon;
        public bool    m_bPlotHilfslinien; 
        public bool    m_bUseCloneOfPolygon;
        public bool    m_bAbwaerts;
        public double  m_dStep;
        internal double m_dNeigung; // werden abhängig voneinander ausgelesen oder gesetzt
        internal double m_dWinkel;
        public double  m_dNiveau;
        public double  m_dBreite;

        public CL_melbeVik_BoeschParameter()
        {
            m_csLayer = "0";
            m_nFarbe = 0;
            m_bDoLinksVomPolygon = true;
            m_bPlotPolygon = false;
            m_bPlotHilfslinien = false;
            m_bUseCloneOfPolygon = false;
            m_bAbwaerts = true;
            // The ratio 1.0 and the angle 50.0 are assigned directly. This bypasses the conversion
            // in the properties, so the pair is not recomputed here.
            m_dStep = 10.0; // Schrittweite entlang Polygon
            m_dNeigung = 1.0;
            m_dWinkel = 50.0;
            m_dNiveau = 0.0;
            m_dBreite = 10.0;
        }

        /// <summary>
        /// Klon für Z-Kopie im Dialog
        /// </summary>
        /// <returns></returns>
        public CL_melbeVik_BoeschParameter Clone()
        {
            // Every field is copied. All are value types or strings, and strings are immutable, so
            // changing the copy in a dialog never alters the original.
            CL_melbeVik_BoeschParameter clParam = new CL_melbeVik_BoeschParameter();
            clParam.m_csLayer = m_csLayer;
            clParam.m_nFarbe = m_nFarbe;
            clParam.m_bDoLinksVomPolygon = m_bDoLinksVomPolygon;
            clParam.m_bPlotPolygon = m_bPlotPolygon;
            clParam.m_bPlotHilfslinien = m_bPlotHilfslinien;
            clParam.m_bUseCloneOfPolygon = m_bUseCloneOfPolygon;
            clParam.m_bAbwaerts = m_bAbwaerts;
            clParam.m_dStep = m_dStep;
            clParam.m_dNeigung = m_dNeigung;
            clParam.m_dWinkel = m_dWinkel;
            clParam.m_dNiveau = m_dNiveau;
            clParam.m_dBreite = m_dBreite;
            return clParam;
        }

        /// <summary>
        /// Neigung x y 
        /// Winkel
        /// Umrechnung in beide Richtungen
        /// </summary>
        public double Neigung
        {
            get => m_dNeigung;
            // Angle = atan(1 / Neigung) converted by aldenorGeo.Rho. Neigung 1 gives atan(1) =
            // pi/4 rad times Rho. Neigung 0 gives 1/0 = infinity and atan(infinity) = pi/2, a
            // vertical slope.
            set
            {
                m_dNeigung = value;
                double dWinkelRad = Math.Atan(1 / m_dNeigung);
                m_dWinkel = dWinkelRad * aldenorGeo.Rho;    
            }
        }

        /// <summary>
        /// Inverse of Neigung: the stored angle is divided by aldenorGeo.Rho to get radians, and
        /// the ratio becomes 1 / tan. An angle equal to pi/4 times Rho gives tan = 1 and Neigung 1,
        /// matching the setter above. An angle of 0 gives 1/0, so Neigung becomes infinity.
        /// </summary>
        public double WinkelGon
        { 
            get => m_dWinkel;
            set
            {
                // The angle is stored first, and then the ratio is derived from it. Setting
                // Neigung afterwards overwrites this angle, so the last property set decides the
                // pair.
                m_dWinkel = value;
                double dWinkelRad = m_dWinkel / aldenorGeo.Rho;
                m_dNeigung = 1 / Math.Tan(dWinkelRad);
            }
        }  
    }

}
