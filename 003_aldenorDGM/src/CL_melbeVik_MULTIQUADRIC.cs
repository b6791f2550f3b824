/*
 * Fits a multiquadric surface through survey points and evaluates it for heights. Points come
 * either from a text list (PunkteLesen, AddPunkt) or from a binary file that also holds the
 * coefficients (Load, which hands the reader to Load_V1 or Load_V2). Berechnen solves for one
 * coefficient per point and stores the shape constant m_dG. Interpolieren and CreateGridNetFile
 * then evaluate the surface, and Save writes points plus coefficients in the version-2 layout.
 * m_clPunkte, m_pdC and m_dG are shared state: coefficient i belongs to point i, so the point list
 * must not change between solving or loading and evaluating or saving. Setting FileName_Pkt first
 * derives the binary and log paths, and the log must be open before Berechnen or its messages are
 * dropped.
 */
using System;
using System.Windows.Forms;
using System.IO;

using aldenor.GEO;
using aldenor.Matrix;

using aldenor.DGM.Properties;

//-------------------------------------------------------------------
// Multiquadric-Methode
namespace aldenor.DGM
{
    /// <summary>
    /// Klasse für Punkteverwaltung (Dgm-Punkte)
    /// </summary>
    public class CL_melbeVik_MULTIQUADRIC
    {
        private CL_melbeVik_App m_clApp;                                // Appliktion
        // Versionsbezeichnung (Versionskonstante)
        static string csDgmMTQversion  = "GETEC-MTQ V";
        static string csDgmMTQversion1 = "CYNETO-MTQ V001.00";
        static string csDgmMTQversion2 = "CYNETO-MTQ V002.00";
        static string csDgmMTQaktVersion = "CYNETO-MTQ V002.00";
        /// <summary>
        /// Header written by Save, 18 characters including the trailing '\0', which is exactly what
        /// Load reads back. Its first 11 characters equal csDgmMTQversion and the next three
        /// digits, "002", make Load dispatch to Load_V2.
        /// </summary>
        char[] cvDgmMTQaktVersion = {'G', 'E', 'T', 'E', 'C', '-', 'M', 'T', 'Q', ' ', 'V', '0', '0', '2', '.', '0', '0', '\0' };
        private string m_csDgmMTQversion;      // Versionsbezeichnung (variabel)
        /// <summary>
        /// Derived from the point file name by FileName_Pkt, or set directly by
        /// QueryDateinameForInput. Load and Save open this path.
        /// </summary>
        private string m_csMtqPathName;                               // Bezeichnung Mtq-Datei (Mult.Quad.-Daten)
        private string m_csPktPathName;                               // Bezeichnung Pkt-Datei (aktuelle Punkte)
        private string m_csPktBaseName;                               // Bezeichnung Pkt-Datei (aktuelle Punkte) ohne Pfad und Ext.
        private string m_csErrorPathName;                             // Bezeichnung Fehler-Protokolldatei
        private StreamWriter m_ErrorDatei;                            // Fehler-Protokoll (Messages) 
        private CL_melbeVik_Punkte m_clPunkte;                          // Punktemenge
        private Boolean m_bKOO_modified;                              // Punkte geändert
        /// <summary>
        /// Multiquadric shape constant added under every square root. Initialize sets 0.6,
        /// Berechnen replaces it with a scaled squared distance, and Load reads it from the file.
        /// </summary>
        private Double m_dG;                                          // Konstante G
        /// <summary>
        /// One coefficient per point, indexed like m_clPunkte. It stays null until Berechnen or
        /// Load fills it, and Interpolieren and Save index it by the current point count.
        /// </summary>
        private double[] m_pdC;                                       // Multiquadric-Koeffizenten



        //------------------------------------------------------------------------
        // Konstruktor
        public CL_melbeVik_MULTIQUADRIC()
        {
            m_clApp = new CL_melbeVik_App();
            m_clPunkte = new CL_melbeVik_Punkte();
            Initialize();
        }
        // Konstruktor
        public CL_melbeVik_MULTIQUADRIC(CL_melbeVik_App clApp)
        {
            m_clApp = clApp;
            m_clPunkte = new CL_melbeVik_Punkte();
            Initialize();
        }






        /// <summary>
        /// Variablen initialisieren
        /// </summary>
        public void Initialize()
        {
            // Returns every path, the log handle, the point list, the coefficients and the shape
            // constant to their start values. Both constructors call it, so it can also be used to
            // reset an instance for reuse.
            m_csDgmMTQversion = csDgmMTQaktVersion;
            m_csMtqPathName = "";
            m_csPktPathName = "";
            m_csPktBaseName = "";
            m_csErrorPathName = "";
            m_ErrorDatei = null;            
            m_clPunkte.Clear();
            m_bKOO_modified = false;
            m_dG = 0.6;
            m_pdC = null;
        }




        //-------------------------------------------------------------
        // PUBLIC Methoden
        //-------------------------------------------------------------
        #region Methods als PUBLIC deklariert


        // Identifier Punktefeld
        public CL_melbeVik_Punkte Punkte
        {
            get {return m_clPunkte;}
        }
        // Anzahl der absoluten Punkte
        public int CountPoints
        {
            // The stored count minus the point list's m_lAnzPktIdent value.
            get {return (m_clPunkte.Count - m_clPunkte.m_lAnzPktIdent);}
        }
        // Identifier Dateiname
        public string BaseName
        {
            get { return m_csPktBaseName; }
        }

        // Identifier Dateiname
        public string FileName_Pkt
        {
            get { return m_csPktPathName; }
            set
            {
                // Each assignment recomputes the base name and swaps the extension to derive the
                // binary data path and the error log path. It also passes the path on to the
                // application as its default location.
                m_csPktPathName = value;
                m_csPktBaseName = Path.GetFileNameWithoutExtension(m_csPktPathName);
                m_csMtqPathName = Path.ChangeExtension(value, melbeVikRes.FileExt_mtq);
                m_csErrorPathName = Path.ChangeExtension(value, melbeVikRes.FileExt_dge);
                m_clApp.SetDefaultPath(m_csPktPathName);
            }
        }
        // Identifier Error-Dateiname
        public string FileName_Err
        {
            // Recomputed from the point file path on every read rather than taken from
            // m_csErrorPathName, so it follows the most recent FileName_Pkt assignment.
            get { return Path.ChangeExtension(m_csPktPathName, melbeVikRes.FileExt_dge); }
        }
        // Identifier
        public double R_min
        {
            get { return m_clPunkte.m_dR_min; }
            set { m_clPunkte.m_dR_min = value; }
        }
        // Identifier
        public double R_max
        {
            get { return m_clPunkte.m_dR_max; }
            set { m_clPunkte.m_dR_max = value; }
        }
        // Identifier
        public double H_min
        {
            get { return m_clPunkte.m_dH_min; }
            set { m_clPunkte.m_dH_min = value; }
        }
        // Identifier
        public double H_max
        {
            get { return m_clPunkte.m_dH_max; }
            set { m_clPunkte.m_dH_max = value; }
        }
        // Identifier
        public double Z_min
        {
            get { return m_clPunkte.m_dZ_min; }
            set { m_clPunkte.m_dZ_min = value; }
        }
        // Identifier
        public double Z_max
        {
            get { return m_clPunkte.m_dZ_max; }
            set { m_clPunkte.m_dZ_max = value; }
        }






        //-------------------------------------------------------------
        // Public Methoden Fehler-Datei
        //-------------------------------------------------------------

        // Fehler-Protokoll öffnen
        public Boolean OpenErrorDatei(string csAktCommandName)
        {
            // Passing false overwrites any existing log. The header line is built from a resource
            // format that receives the command name and the current time.
            m_ErrorDatei = new StreamWriter(FileName_Err, false);
            if (m_ErrorDatei == null) {return false;}
            m_ErrorDatei.WriteLine(melbeVikRes.IDS_DGMLIB_34034, csAktCommandName, DateTime.Now.ToString());
           return true;
        }
        // Fehler-Protokoll öffnen (Anhängen)
        public bool OpenErrorDateiForAppend(string csAktCommandName)
        {
            // Same as OpenErrorDatei, but true appends to an existing log instead of replacing it.
            m_ErrorDatei = new StreamWriter(FileName_Err, true);
            if (m_ErrorDatei == null)
            {
                return false;
            }

            m_ErrorDatei.WriteLine(melbeVikRes.IDS_DGMLIB_34034, csAktCommandName, DateTime.Now.ToString());
            return true;
        }


        // Fehler-Protokoll schliessen
        public void CloseErrorDatei(string csAktCommandName)
        {
            // Returns quietly when no log is open, so an unmatched close is harmless. Otherwise it
            // writes a closing line with the command name and time, closes the file, and clears
            // the handle so later ErrorMessage calls are skipped.
            if (m_ErrorDatei == null) {return;}
            m_ErrorDatei.WriteLine(melbeVikRes.IDS_DGMLIB_34035, csAktCommandName, DateTime.Now.ToString());
            m_ErrorDatei.Close();
            m_ErrorDatei = null;
        }

        // Fehler-Error-Message in Fehler-Protokoll eintragen
        /// <summary>
        /// Meldungen in Fehlerdatei schreiben. Mit Format
        /// </summary>
        /// <param name="nError"></param>
        /// <param name="csError"></param>
        /// <param name="nError_level"></param>
        /// <param name="csText"></param>
        internal void ErrorMessage(int nError, string csError, DGM_ErrorLevel nError_level, string csText)
        {
            // Without an open log the message is dropped silently; messages are only recorded
            // between OpenErrorDatei and CloseErrorDatei.
            if (m_ErrorDatei == null)
                return;

            string csFormat;
            // Only DGM_WARNING gets the warning format; every other level, including
            // DGM_FATAL_ERROR, uses the second format.
            if (nError_level == DGM_ErrorLevel.DGM_WARNING)
                { csFormat = (melbeVikRes.IDS_DGMLIB_34067); }
            else
                { csFormat = (melbeVikRes.IDS_DGMLIB_34068); }
            string csT;
            // A null text is replaced by a single space, so the third format placeholder always
            // receives a string.
            if (csText == null) { csT = " "; }
            else { csT = csText; }
            m_ErrorDatei.WriteLine(csFormat, nError, csError, csT); 
        }

        // Fehler-Error-Message in Fehler-Protokoll eintragen
        /// <summary>
        /// Meldungen in Fehlerdatei schreiben
        /// </summary>
        /// <param name="nError_level"></param>
        /// <param name="csText"></param>
        internal void ErrorMessage(DGM_ErrorLevel nError_level, string csText)
        {
            if (m_ErrorDatei == null)
                return;

            string csFormat;
            if (nError_level == DGM_ErrorLevel.DGM_WARNING)
                { csFormat = (melbeVikRes.IDS_DGMLIB_34067); }
            else
                { csFormat = (melbeVikRes.IDS_DGMLIB_34068); }
            // This short form fills the number slot with 0, the text slot with csText and the
            // third slot with an empty string.
            m_ErrorDatei.WriteLine(csFormat, 0, csText, "");
        }






        //-------------------------------------------------------------
        // Public Methoden für Dateiketten öffenen/speichern
        //-------------------------------------------------------------
        #region Methods zum Öffnen / Speichern von Vermessungskettendateien

        // Strg-K-Datenname aus Dlg erfragen (für Eingabe)
        public Boolean QueryKooDateinameForInput(string csDlgTitle, string csStdFilePath)
        {
            OpenFileDialog dlgOpenFile = new OpenFileDialog();
            dlgOpenFile.Title = csDlgTitle;
            dlgOpenFile.Multiselect = false;
            dlgOpenFile.AddExtension = true;
            dlgOpenFile.DefaultExt = melbeVikRes.IDS_EXT_31007;
            dlgOpenFile.Filter = melbeVikRes.IDS_EXT_31012;
            dlgOpenFile.InitialDirectory = csStdFilePath;
            dlgOpenFile.FileName = m_csPktPathName;
            if (dlgOpenFile.ShowDialog() != DialogResult.OK) { return false; }
            // Goes through the FileName_Pkt setter, so the binary path, log path and default
            // directory change along with the point file.
            FileName_Pkt = dlgOpenFile.FileName;
            return true;
        }

        // Strg-K-Datenname aus Dlg erfragen (für Ausgabe)
        public Boolean QueryKooDateinameForOutput(string csDlgTitle, string csStdFilePath)
        {
            SaveFileDialog dlgSaveFile = new SaveFileDialog();
            dlgSaveFile.Title = csDlgTitle;
            dlgSaveFile.CheckFileExists = false;
            dlgSaveFile.AddExtension = true;
            dlgSaveFile.DefaultExt = melbeVikRes.IDS_EXT_31007;
            dlgSaveFile.Filter = melbeVikRes.IDS_EXT_31018;
            dlgSaveFile.InitialDirectory = csStdFilePath;
            dlgSaveFile.FileName = m_csPktPathName;
            if (dlgSaveFile.ShowDialog() != DialogResult.OK) { return false; }
            FileName_Pkt = dlgSaveFile.FileName;
            return true;
        }

        // Dateiname aus Dlg erfragen (für Eingabe)
        public bool QueryDateinameForInput(string csDlgTitle, string csStdFilePath)
        {
            OpenFileDialog dlgOpenFile = new OpenFileDialog();
            dlgOpenFile.Title = csDlgTitle;
            dlgOpenFile.Multiselect = false;
            dlgOpenFile.AddExtension = true;
            dlgOpenFile.DefaultExt = melbeVikRes.FileExt_mtq;
            dlgOpenFile.Filter = melbeVikRes.FileFilter_mtq;
            dlgOpenFile.InitialDirectory = csStdFilePath;
            dlgOpenFile.FileName = m_csPktPathName;
            if (dlgOpenFile.ShowDialog() != DialogResult.OK) { return false; }

            // Only the binary path changes here. The point file name and the derived log path keep
            // their earlier values.
            m_csMtqPathName = dlgOpenFile.FileName;
            return true;
        }


        // Status der Dateien
        public bool QueryAndLoad(string csTitel, string csStdFilePath, string csCmdName, bool bOpenErrDatei)
        {
            if (QueryDateinameForInput(csTitel, csStdFilePath))
            {
                // The log is opened in append mode before loading. On success it stays open and
                // the caller must end it with CloseErrorDatei; on a failed load it is closed again
                // here.
                if (bOpenErrDatei) { OpenErrorDateiForAppend(csCmdName); }
                if (Load()) { return true; }
                if (bOpenErrDatei) { CloseErrorDatei(csCmdName); }
            }
            return false;
        }
        #endregion // Methods für Vermessungskettendateien








        // Punkt hinzufügen
        public Boolean AddPunkt(string szPunktnr, Point3D NewPkt)
        {
            CL_melbeVik_Punkt clPkt = new CL_melbeVik_Punkt();

            // Ids continue from the current count, so with 5 points stored the new point gets id 6
            // and, without a given number, the name "P_6".
            clPkt.m_lID = m_clPunkte.Count + 1;
            if (szPunktnr == null)
                { clPkt.m_csPunktNr = "P_" + clPkt.m_lID.ToString(); }
            else
                { clPkt.m_csPunktNr = szPunktnr; }
            clPkt.m_dKoord.Set(NewPkt);
            clPkt.m_dAttribut = 0.0;
            clPkt.m_bBeruecksichtigen = true;
            m_clPunkte.Add(clPkt);

            // min./max-Koordinaten ermitteln
            if (m_clPunkte.Count == 1)
            {
                // The first point in the list resets the bounding box; every later point only
                // widens it through Math.Min and Math.Max.
                R_min = clPkt.m_dKoord.X;
                R_max = clPkt.m_dKoord.X;
                H_min = clPkt.m_dKoord.Y;
                H_max = clPkt.m_dKoord.Y;
                Z_min = clPkt.m_dKoord.Z;
                Z_max = clPkt.m_dKoord.Z;
            }
            else
            {
                R_min = Math.Min(R_min, clPkt.m_dKoord.X);
                R_max = Math.Max(R_max, clPkt.m_dKoord.X);
                H_min = Math.Min(H_min, clPkt.m_dKoord.Y);
                H_max = Math.Max(H_max, clPkt.m_dKoord.Y);
                Z_min = Math.Min(Z_min, clPkt.m_dKoord.Z);
                Z_max = Math.Max(Z_max, clPkt.m_dKoord.Z);
            }
            return true;
        }



        // Punkteliste einlesen
        public Boolean PunkteLesen()
        {
            // Each line must hold a point number then X, Y and Z, split at the first space, tab or
            // semicolon each time. For example, "A1;100.5;200.25;3.0" gives number "A1" and
            // coordinates 100.5, 200.25 and 3.0.
            char[] cSeps = { ' ', '\t', ';' };
            string[] csFelder;
            CL_melbeVik_Punkt clPkt;

            // Filenmae speichern
            m_csPktBaseName = Path.GetFileNameWithoutExtension(m_csPktPathName);

            StreamReader Datei = new StreamReader(m_csPktPathName);
            if (Datei == null) { return false; }
            // Points are appended to the existing list without clearing it. The id counter starts
            // again at 1 for each call.
            int nID = 0;
            while (Datei.Peek() > -1)
            {
                clPkt = new CL_melbeVik_Punkt();
                string szKoord = Datei.ReadLine();

                // A split limit of 2 keeps the rest of the line for the next field. Trim removes
                // runs of blanks between fields, but two adjacent semicolons leave an empty field
                // that Double.Parse rejects.
                csFelder = szKoord.Split(cSeps, 2);
                clPkt.m_csPunktNr = csFelder[0].Trim();  // Punktnr

                csFelder = csFelder[1].Trim().Split(cSeps, 2);
                // Numbers are parsed with the application's I/O culture, so the decimal separator
                // must match that culture.
                clPkt.m_dKoord.X = Double.Parse(csFelder[0], m_clApp.m_IO_CultureInfo);

                csFelder = csFelder[1].Trim().Split(cSeps, 2);
                clPkt.m_dKoord.Y = Double.Parse(csFelder[0], m_clApp.m_IO_CultureInfo);

                csFelder = csFelder[1].Trim().Split(cSeps, 2);
                // Anything after Z on the same line stays in the unused remainder and is ignored.
                // A line with fewer than four fields makes the array index fail.
                clPkt.m_dKoord.Z = Double.Parse(csFelder[0], m_clApp.m_IO_CultureInfo);

                clPkt.m_bBeruecksichtigen = true;
                clPkt.m_lID = ++nID;
                m_clPunkte.Add(clPkt);

                // The bounding box is reset only when this is the first point in the whole list,
                // so after appending to a non-empty list it also covers the earlier points.
                if (m_clPunkte.Count == 1)
                {
                    R_min = clPkt.m_dKoord.X;
                    R_max = clPkt.m_dKoord.X;
                    H_min = clPkt.m_dKoord.Y;
                    H_max = clPkt.m_dKoord.Y;
                    Z_min = clPkt.m_dKoord.Z;
                    Z_max = clPkt.m_dKoord.Z;
                }
                else
                {
                    R_min = Math.Min(R_min, clPkt.m_dKoord.X);
                    R_max = Math.Max(R_max, clPkt.m_dKoord.X);
                    H_min = Math.Min(H_min, clPkt.m_dKoord.Y);
                    H_max = Math.Max(H_max, clPkt.m_dKoord.Y);
                    Z_min = Math.Min(Z_min, clPkt.m_dKoord.Z);
                    Z_max = Math.Max(Z_max, clPkt.m_dKoord.Z);
                }
            }
            Datei.Close();
            return true;
        }


        // Binärdatei einlesen
        public Boolean Load_V1(BinaryReader clReader)
        {
            int nAnzPkt, nAnzChar;
            CL_melbeVik_Punkt clPkt;

            // G-Konstante einlesen und Anzahl der Punkte
            m_dG = clReader.ReadDouble();
            // The version 1 layout is: G as a double, the point count as an Int32, then per point
            // an 11-character number followed by X, Y, Z and the coefficient as doubles.
            nAnzPkt = clReader.ReadInt32();

            // Koeffizientenfeld reservieren
            m_pdC = new Double[nAnzPkt];
            if (m_pdC == null) {return false;}
            // Earlier points are discarded, so the list and m_pdC both end up holding exactly the
            // file's points in file order.
            m_clPunkte.Clear();


            for (int i=0; i<nAnzPkt; i++) 
            { 
                clPkt = new CL_melbeVik_Punkt();

                // Komplette Satz einlesen
                clPkt.m_csPunktNr = new string(clReader.ReadChars(11));
                // The number field is a fixed 11 characters; it is cut at the first '\0', so "A12"
                // padded with zeros becomes "A12".
                nAnzChar = clPkt.m_csPunktNr.IndexOf('\0');
                if (nAnzChar >= 0)
                {
                    clPkt.m_csPunktNr = clPkt.m_csPunktNr.Remove(nAnzChar);
                }

                clPkt.m_dKoord.X = clReader.ReadDouble();
                clPkt.m_dKoord.Y = clReader.ReadDouble();
                clPkt.m_dKoord.Z = clReader.ReadDouble();
                m_pdC[i] = clReader.ReadDouble();

                clPkt.m_bBeruecksichtigen = true;
                // Ids are 1-based positions in the file, so id i+1 matches coefficient m_pdC[i].
                clPkt.m_lID = i+1;
                m_clPunkte.Add(clPkt);
                // The bounding box restarts at the first record of the file.
                if (i == 0)
                {
                    R_min = clPkt.m_dKoord.X;
                    R_max = clPkt.m_dKoord.X;
                    H_min = clPkt.m_dKoord.Y;
                    H_max = clPkt.m_dKoord.Y;
                    Z_min = clPkt.m_dKoord.Z;
                    Z_max = clPkt.m_dKoord.Z;
                }
                else
                {
                    R_min = Math.Min(R_min, clPkt.m_dKoord.X);
                    R_max = Math.Max(R_max, clPkt.m_dKoord.X);
                    H_min = Math.Min(H_min, clPkt.m_dKoord.Y);
                    H_max = Math.Max(H_max, clPkt.m_dKoord.Y);
                    Z_min = Math.Min(Z_min, clPkt.m_dKoord.Z);
                    Z_max = Math.Max(Z_max, clPkt.m_dKoord.Z);
                }
            }
            return true;
        }


        // Binärdatei einlesen
        public Boolean Load_V2(BinaryReader clReader)
        {
            int nAnzPkt;
            
            CL_melbeVik_Punkt clPkt;

            // G-Konstante einlesen und Anzahl der Punkte
            m_dG = clReader.ReadDouble();
            // Same layout as version 1, except the point number is read as a length-prefixed
            // string. That matches BinaryWriter.Write(string) in Save.
            nAnzPkt = clReader.ReadInt32();

            // Koeffizientenfeld reservieren
            m_pdC = new Double[nAnzPkt];
            if (m_pdC == null) { return false; }
            m_clPunkte.Clear();

            for (int i = 0; i < nAnzPkt; i++)
            {
                clPkt = new CL_melbeVik_Punkt();

                // Komplette Satz einlesen
                clPkt.m_csPunktNr = clReader.ReadString();

                clPkt.m_dKoord.X = clReader.ReadDouble();
                clPkt.m_dKoord.Y = clReader.ReadDouble();
                clPkt.m_dKoord.Z = clReader.ReadDouble();
                m_pdC[i] = clReader.ReadDouble();

                clPkt.m_bBeruecksichtigen = true;
                clPkt.m_lID = i + 1;
                m_clPunkte.Add(clPkt);
                if (i == 0)
                {
                    R_min = clPkt.m_dKoord.X;
                    R_max = clPkt.m_dKoord.X;
                    H_min = clPkt.m_dKoord.Y;
                    H_max = clPkt.m_dKoord.Y;
                    Z_min = clPkt.m_dKoord.Z;
                    Z_max = clPkt.m_dKoord.Z;
                }
                else
                {
                    R_min = Math.Min(R_min, clPkt.m_dKoord.X);
                    R_max = Math.Max(R_max, clPkt.m_dKoord.X);
                    H_min = Math.Min(H_min, clPkt.m_dKoord.Y);
                    H_max = Math.Max(H_max, clPkt.m_dKoord.Y);
                    Z_min = Math.Min(Z_min, clPkt.m_dKoord.Z);
                    Z_max = Math.Max(Z_max, clPkt.m_dKoord.Z);
                }

            }
            return true;
        }
        //---------------------------------------------------------------------
        // Mult1-Datei einlesen
        /// <summary>
        /// Binär-Datei laden (DGM-Punkte)
        /// </summary>
        /// <returns></returns>
        public Boolean Load()
        {
            int nVersion = 0;

            // Datei zum Lesen öffnen
            FileStream Datei = new FileStream(m_csMtqPathName, FileMode.Open, FileAccess.Read);
            // Mittels BinaryReader in Datendatei-Datenstrom einbinden
            if (Datei == null) {return false;}
            // Load needs m_csMtqPathName to be set already, either through FileName_Pkt or
            // QueryDateinameForInput.
            BinaryReader clReader = new BinaryReader(Datei);
            if (clReader == null) {return false;}

            // Test Datensatz Version
            string csTest = "";
            // The header is 18 characters. When it starts with the 11-character prefix
            // csDgmMTQversion, the three characters after the prefix are parsed as the version
            // number; the header written by Save yields 2.
            csTest = new string(clReader.ReadChars(18));
            if (csTest.StartsWith(csDgmMTQversion)) { nVersion = Int32.Parse(csTest.Substring(11,3)); }
            // A missing prefix leaves nVersion at 0 and returns false before any point data is
            // touched. A prefix followed by non-digits makes Int32.Parse throw instead.
            if (nVersion < 1) { clReader.Close();return false; }

            Boolean bRetVal = false;
            // Versions other than 1 and 2 fall through to default and return false, leaving points
            // and coefficients unchanged.
            switch (nVersion)
            {
                case 1:
                    bRetVal = Load_V1(clReader);
                    break;
                case 2:
                    bRetVal = Load_V2(clReader);
                    break;
                default:
                    break;
            }
            clReader.Close();
            return bRetVal;
        }







        // Speichern Binärdatei
        /// <summary>
        /// Binär-Datei schreiben (DGM-Punkte)
        /// </summary>
        /// <returns></returns>
        public Boolean Save(BinaryWriter clWriter)
        {
            int i;

            // Einmalswerte schreiben
            clWriter.Write(cvDgmMTQaktVersion);
            // Always writes the version-2 layout: header, G, count, then per point the
            // length-prefixed number, X, Y, Z and the coefficient.
            clWriter.Write(m_dG);
            clWriter.Write(m_clPunkte.Count);          // Anzahl der Punkte

            // Datensätze schreiben
            for( i=0; i < m_clPunkte.Count; i++) 
            { 
                // m_pdC must hold at least as many entries as the point list, so Berechnen or Load
                // has to run after the last point change and before saving.
                clWriter.Write(m_clPunkte[i].m_csPunktNr);
                clWriter.Write(m_clPunkte[i].m_dKoord.X);
                clWriter.Write(m_clPunkte[i].m_dKoord.Y);
                clWriter.Write(m_clPunkte[i].m_dKoord.Z);
                clWriter.Write(m_pdC[i]);
            }
            // The writer and its file stream are closed here, so a writer passed in cannot be used
            // again by the caller.
            clWriter.Close();
            return true;
        }


        // Speichern Binärdatei
        /// <summary>
        /// Binär-Datei schreiben (DGM-Punkte)
        /// </summary>
        /// <returns></returns>
        public Boolean Save()
        {
            // Datei zum Schreiben öffnen
            FileStream Datei = new FileStream(m_csMtqPathName, FileMode.OpenOrCreate, FileAccess.Write);
            // Mittels BinaryWriter in Datendatei-Datenstrom einbinden
            if (Datei == null) { return false; }
            // Writes to the path derived from the point file name; SaveAs writes the same content
            // to a path chosen by the caller.
            BinaryWriter clWriter = new BinaryWriter(Datei);
            if (clWriter == null) { return false; }

            return Save(clWriter);
        }


        // Speichern Binärdatei
        /// <summary>
        /// Binär-Datei schreiben (DGM-Punkte)
        /// </summary>
        /// <returns></returns>
        public Boolean SaveAs(string csFileName)
        {
            // Datei zum Schreiben öffnen
            FileStream clFile = new FileStream(csFileName, FileMode.OpenOrCreate, FileAccess.Write);
            // Mittels BinaryWriter in Datendatei-Datenstrom einbinden
            if (clFile == null) { return false; }
            BinaryWriter clWriter = new BinaryWriter(clFile);
            if (clWriter == null) { return false; }

            return Save(clWriter);
        }



        //---------------------------------------------------------------------
        /// <summary>
        /// Punkteliste bereinigen (identische Punkte ausdünnen) </summary>
        /// <param name="dPktFangRadius"></param>
        /// <returns></returns>
        public Boolean CheckIdentPkt(double dPktFangRadius)
        {
            // Both calls pass straight through to the point list. If they change the points, the
            // coefficients in m_pdC no longer line up until Berechnen runs again.
            return m_clPunkte.CheckIdentPkt(dPktFangRadius);
        }
        /// <summary>
        /// gleiche Punkte ausdünnen </summary>
        /// <returns></returns>
        public Boolean DelDoppeltePunkte()
        {
            return m_clPunkte.DelDoppeltePunkte();            
        }




        //----------------------------------------------------------------------------
        // Vektor/Matrix-Felder allozieren (alle Werte auf 0.0 setzen)
        private double[] vector_dalloc(int nAnzPkt)
        {
            // Returns an array of nAnzPkt zeros; Berechnen uses it for the right-hand side and the
            // coefficient vector.
            double[] pdVect = new double[nAnzPkt];
            if (pdVect == null) {return pdVect;}
            for (int i = 0; i < nAnzPkt; i++) { pdVect[i] = 0.0; }              
            return pdVect;
        }

        // Vektor/Matrix-Felder allozieren (alle Werte auf 0.0 setzen)
        private double[,] matrix_dalloc(int nAnzPkt)
        {
            // Square nAnzPkt by nAnzPkt matrix of zeros, one row and one column per point, used as
            // the system matrix in Berechnen.
            double[,] pdMat = new double[nAnzPkt,nAnzPkt];
            if (pdMat == null) { return pdMat; }
            for (int i = 0; i < nAnzPkt; i++) 
            {
                for (int j = 0; j < nAnzPkt; j++) { pdMat[i,j] = 0.0; }
            }
            return pdMat;
        }

        /// <summary>
        /// Methode zur Berechnung der Multiquadratic-Koeffizienten
        /// </summary>
        /// <param name="dG"></param>
        /// <returns></returns>
        public int Berechnen(double dG)
        {
            int nError = 0;
            int nErrorFlag;
            int nAnzPkt = m_clPunkte.Count;
            double[,]   pdMTQA = null;  // Matrix-Berechnung
            double[]    pdZ = null;     // Konstantenvektor
            int[] pnINDEX;              // Pi-Vektor (Pivotsuche)

            double dR, dH;
            double dAbstand, dMaxAbstand;
            double dWert;

            // Speicher allozieren
            pdZ = vector_dalloc(nAnzPkt);
            // m_pdC is replaced before solving, so after a failed solve it holds whatever the
            // solver left in it rather than the old coefficients.
            m_pdC = vector_dalloc(nAnzPkt);
            pdMTQA = matrix_dalloc(nAnzPkt);
            pnINDEX = new int[nAnzPkt];

            if ((pdZ == null) || (m_pdC == null) || (pdMTQA == null) || (pnINDEX == null))
            {
                pdMTQA = null; 
                pdZ = null; 
                pnINDEX = null; 
                m_pdC = null;
                // Return code 1 marks an allocation failure and is separate from the codes the
                // solver returns.
                return 1;
            }


            //------------------------------------------------------------


            // Matrix mit Abstände der Punkte füllen
            dMaxAbstand = -1.0;
            // Only the lower triangle (l < k) is filled with planar XY distances. Despite its
            // name, dMaxAbstand ends as the smallest distance between any two points, because each
            // step takes Math.Min.
            for (int k = 0; k < nAnzPkt; k++)
            {
                for (int l = 0; l < k; l++)
                {
                    dR = m_clPunkte[k].m_dKoord.X - m_clPunkte[l].m_dKoord.X;
                    dH = m_clPunkte[k].m_dKoord.Y - m_clPunkte[l].m_dKoord.Y;
                    dAbstand = Math.Sqrt(dR * dR + dH * dH);
                    pdMTQA[k, l] = dAbstand;
                    if (dMaxAbstand < 0.0) { dMaxAbstand = dAbstand; }
                    dMaxAbstand = Math.Min(dMaxAbstand, dAbstand);
                }
            }
            // The shape constant scales with the smallest squared distance. For example, with dG
            // 0.6 and closest points 10 apart, m_dG = 0.6 * 10 * 10 = 60. With fewer than two
            // points the minimum stays -1, so m_dG equals dG; two points in the same XY position
            // make it 0.
            m_dG = dG * dMaxAbstand * dMaxAbstand;

            // G-Konstante
            dWert = Math.Sqrt(m_dG);


            // Matrix und Vektor
            for (int k = 0; k < nAnzPkt; k++)
            {
                // Row k is Z_k = sum over l of C_l * sqrt(d_kl² + G). The diagonal distance is 0,
                // giving sqrt(G); with G = 60 that is about 7.746.
                pdZ[k] = m_clPunkte[k].m_dKoord.Z;
                pdMTQA[k, k] = dWert;
                for (int l = 0; l < k; l++)
                {
                    // The raw distance stored in the first loop is turned into the multiquadric
                    // value and mirrored, so the matrix is symmetric.
                    dAbstand = pdMTQA[k, l];
                    dAbstand = Math.Sqrt(dAbstand * dAbstand + m_dG);
                    pdMTQA[k, l] = dAbstand;
                    pdMTQA[l, k] = dAbstand;
                }
            }

            // Lösungsvektor (gleichungen)
            nErrorFlag = CL_aldenorMatrix.Gauss(0, nAnzPkt, pdMTQA, pdMTQA, pnINDEX, pdZ, m_pdC, out nError);

            // Codes 2, 3 and 4 are logged as fatal errors, and only if a log is open. The code
            // itself is returned either way, so a caller checks the return value for 0 or other
            // codes.
            switch (nErrorFlag)
            {
                case 2:
                    ErrorMessage(DGM_ErrorLevel.DGM_FATAL_ERROR, "zu wenig Speicherplatz\n" );
                    break;
                case 3:
                    ErrorMessage(DGM_ErrorLevel.DGM_FATAL_ERROR, "Matrix ist singulär\n");
                    break;
                case 4:
                    ErrorMessage(DGM_ErrorLevel.DGM_FATAL_ERROR, "Matrix ist rechnerisch singulär\n");
                    break;
                default:
                    break;
            }

            // Speicher freigeben
            pdMTQA = null; 
            pdZ = null;
            pnINDEX = null; 

            return (nErrorFlag);
        }













        /// <summary>
        /// Methode zur Interpolation von H mit Hilfe der Mulquadratic-Koeffizienten
        /// </summary>
        /// <param name="Pkt"></param>
        /// <returns></returns>
        public double Interpolieren (Point3D Pkt)
        {
            double dR;
            double dH;
            double dT = 0.0;

            for (int i = 0; i < m_clPunkte.Count; i++)
            {
                // Sums C_i * sqrt(dx² + dy² + G) over all points. Only X and Y of Pkt are used,
                // and the sum is the interpolated height. At a data point this returns that
                // point's Z when the solve succeeded, because it is the same row as in Berechnen.
                dR = Pkt.X - m_clPunkte[i].m_dKoord.X;
                dH = Pkt.Y - m_clPunkte[i].m_dKoord.Y;
                // m_pdC must be filled, by Berechnen or Load, for the current point list.
                dT += (m_pdC[i] * Math.Sqrt(dR * dR + dH * dH + m_dG));
            }
            // Pkt-Z-Koordinate belegen
            return dT;
        }


        /// <summary>
        /// Raster (GridNetz) nach XYZ mit Temp-Multiquadric
        /// </summary>
        /// <param name="clGridNet"></param>
        /// <param name="csFileName"></param>
        /// <returns></returns>
        public bool CreateGridNetFile(aldenorGridNet clGridNet, string csFileName)
        {
            Point3D clPkt;
            String   csPktNr;
            String   csTemp;
            String   csFormat = "{0} ; {1,15:F3} ; {2,15:F3} ; {3,10:F3}";
            StreamWriter clDatei = new StreamWriter(csFileName, false);
            if (clDatei == null) { return false; }

            // Both loops include their upper bound, so the grid writes (Count_HY + 1) * (Count_RX
            // + 1) nodes, row by row in Y with X running fastest.
            for (int k = 0; k <= clGridNet.Count_HY; k++)
            {
                for (int l = 0; l <= clGridNet.Count_RX; l++)
                {
                    clPkt = clGridNet.PunktKoordinaten(l, k);
                    clPkt.Z = Interpolieren(clPkt);

                    // Names are built from 1-based column and row numbers padded to four digits;
                    // column 0, row 2 becomes "P0001/0003".
                    csPktNr = "P" + (l + 1).ToString("0000") + "/" + (k + 1).ToString("0000");
                    // The invariant culture always writes a decimal point. Fields are separated by
                    // " ; ", X and Y are right-aligned to 15 characters and Z to 10, each with
                    // three decimals.
                    csTemp = String.Format(System.Globalization.CultureInfo.InvariantCulture, csFormat, csPktNr, clPkt.X, clPkt.Y, clPkt.Z);
                    clDatei.WriteLine(csTemp);
                }
            }
            clDatei.Close();
            return true;
        }







        #endregion // PUBLIC Methoden


    }
}
