/*
 * Reads measured 3D points and target points from text files, optionally fits a polynomial trend
 * surface to the measured heights, and estimates Z at each target point by solving kriging-style
 * linear systems built from a parametric correlation model in m_clParam. Calculate hands control
 * to CalcSub, which collects the points into parallel arrays, removes the trend, standardises or
 * anamorphoses the heights, solves one system per target, then undoes every step in reverse order
 * and writes results back into m_clGesPunkte. GEO_Korr separately bins point pairs into distance
 * classes to produce an empirical correlation log. State is shared through the m_lGeoStatus flags,
 * m_clTrend, the error log writer and static random-generator and search-radius values.
 * FileName_Pkt must be set before any file method, and a trend must exist (Trend_Sch, Trend_Opti
 * or Trend_Load) for Trend_Sub and Trend_Add to act.
 */
using System;
using System.Linq;
using System.IO;
using System.Windows.Forms;

using aldenor.GEO;
using aldenor.DGM.Properties;

namespace aldenor.DGM
{ // Starting Namespace aldenor.DGM
    /// <summary>
    /// Holds one geostatistics session: the measured points in m_clPunkte, the target points in
    /// m_clGesPunkte, and the trend, correlation and grid parameters. Results flow back into
    /// m_clGesPunkte and into files named from the point file path.
    /// </summary>
    public class CL_melbeVik_GeoStat
    { // Start class melbeVik_GeoStat
        #region Zugehoerigkeit
        /// <summary>
        /// Owning application object; it supplies m_IO_CultureInfo for parsing and writing
        /// coordinates and receives the default path whenever FileName_Pkt is set.
        /// </summary>
        internal CL_melbeVik_App m_clApp;
        #endregion

        #region Konstanten Krig
        /// <summary>
        /// Written into m_clTrend.m_nId before every save in Trend_Save and Trend_Save_A.
        /// </summary>
        internal const int nGEO_DAT_ID = 1996;
        /// <summary>
        /// Tolerance used in GEO_ftools_rho_sub to decide that a direction lies on the main axis,
        /// and in CalcSub as the smallest usable reference variance.
        /// </summary>
        internal const double dGEO_EPS = 0.00000001;
        /// <summary>
        /// With fewer given points than this, CalcSub uses the linear standardisation instead of
        /// the polynomial anamorphosis in GEO_trafo, and it picks the back transform by the same
        /// test.
        /// </summary>
        internal const int nGEO_TRANS_MIN = 20;
        /// <summary>
        /// Upper bound on the number of neighbours in one kriging system; CalcPunkte thins its
        /// neighbour set down to this count, and CalcVar_srad uses it to choose how to size the
        /// search radius.
        /// </summary>
        internal const int nGEO_GLSYST_MAX = 50;
        /// <summary>
        /// Number of polynomial coefficients in the anamorphosis; both poly1 and poly2 and
        /// m_vdTrafoPoly2 are sized to it, and GEO_trafo_calc evaluates that many terms.
        /// </summary>
        internal const int nGEOSTAT_HERMIT_MAX = 20;
        /// <summary>
        /// Coordinate tolerance in both X and Y below which CalcInput treats two points as the same
        /// location.
        /// </summary>
        internal const double dGEO_ZWEI_PUNKTE = 0.01;
        /// <summary>
        /// Pivot threshold in GEO_LDL_decomp; a diagonal element whose absolute value is smaller
        /// than this makes the decomposition return error 2.
        /// </summary>
        internal const double dTNNearlyZero = 1e-20;
        /// <summary>
        /// Working size of all fixed matrices: up to nGEO_GLSYST_MAX neighbours plus one bordered
        /// row for the constraint in modes 2 and 4.
        /// </summary>
        internal const int nTNArraySize = 51;
        #endregion

        #region Datenelemente
        internal string m_csBaseName; // ---> Projektname (Basisname ohne alle Dateierweiterungen)
        internal string m_csPktPathName; // ---> gesamter Dateiname (inkl. aller Ordner) der Punktdatei 
        internal string m_csGesPktPathName; // ---> gesamter Dateiname (inkl. aller Ordner) einer Berechnungspunkte enthaltenden Punktdatei
        internal string m_csErrorPathName; // ---> gesamter Dateiname (inkl. aller Ordner) der Errorprotokolldatei
        internal StreamWriter m_ErrorDatei; // ---> Fileobjekt zum Loggen von Programmfehlern
        /// <summary>
        /// Bit set of DGM_GeoStatus flags; CalcSub clears and sets GEO_CALCULATION_OK, the trend
        /// methods set GEO_TRD_EXIST and GEO_TRD_SYST_EXIST, and GDT_Exist reads GEO_GDT_DATA.
        /// </summary>
        internal long m_lGeoStatus;  // ---> Flags fuer die intelligente Bearbeitung von Kommandos
        // Var_Anal 
        internal double m_dMittel; // ---> arithmetischen Mitelwert der Punkte 
        /// <summary>
        /// BvMuS stores here the value returned by GEO_Varianz, which is the sample variance rather
        /// than its square root; m_dStdabwTrd below receives the same kind of value from
        /// Trend_BvMuS.
        /// </summary>
        internal double m_dStdabw; // ---> Empirische Standardabweichung der Punkte
        // Var_Trend_Ermittlung
        internal double m_dMittelTrd; // ---> arithmetischen Mitelwert der Punkte nach der Behandlung der Trends
        internal double m_dStdabwTrd; // ---> Empirische Standardabweichung der Punkte nach der Behandlung der Trends
        // weitere berechnete Daten in Klassen zusammengefasst
        internal CL_melbeVik_Punkte m_clPunkte; // ---> im Bearbeitungsprozess befindlichen Punkte 
        /// <summary>
        /// Target points whose Z is to be computed; Clc_result overwrites their Z and
        /// m_bBeruecksichtigen after a calculation.
        /// </summary>
        internal CL_melbeVik_Punkte m_clGesPunkte; // ---> die Punkte in der *.pkt Datei
        internal CL_melbeVik_GeoStatTrend m_clTrend; // ---> Berechnungsergebnisse der Trend-Anpassung 
        internal CL_melbeVik_GeoStatPARAMETER m_clParam; // ---> Berechnungsergebnisse der Korrelationsanalyse
        internal CL_melbeVik_GeoStatGDT m_clGs; // ---> Daten fuer den G-Datenabschnitt
        /// <summary>
        /// Coefficients of the back transform produced by the last forward GEO_trafo call; a Dir 1
        /// call evaluates whatever this array holds, so a forward call must come first.
        /// </summary>
        private double[] m_vdTrafoPoly2 = new double[nGEOSTAT_HERMIT_MAX]; // ---> Polynom der Ruecktransformation
        #endregion

        #region Konstruktor
        /// <summary>
        /// Creates its own application object and empty point, trend, parameter and grid
        /// containers, then resets everything through Initialize.
        /// </summary>
        public CL_melbeVik_GeoStat()
        { // Start constructor
            m_clApp = new CL_melbeVik_App();
            m_clPunkte = new CL_melbeVik_Punkte();
            m_clGesPunkte = new CL_melbeVik_Punkte();
            m_clTrend = new CL_melbeVik_GeoStatTrend();
            m_clParam = new CL_melbeVik_GeoStatPARAMETER();
            m_clGs = new CL_melbeVik_GeoStatGDT();
            Initialize();
        } // End constructor

        public CL_melbeVik_GeoStat(CL_melbeVik_App clApp)
        { // Start constructor
            m_clApp = clApp;
            m_clPunkte = new CL_melbeVik_Punkte();
            m_clGesPunkte = new CL_melbeVik_Punkte();
            m_clTrend = new CL_melbeVik_GeoStatTrend();
            m_clParam = new CL_melbeVik_GeoStatPARAMETER();
            m_clGs = new CL_melbeVik_GeoStatGDT();
            Initialize();
        } // End constructor

        /// <summary>
        /// Resets the file names and drops the reference to the error writer; CloseErrorDatei is
        /// the method that writes the closing line and closes it. The computed state is then reset
        /// through Clear.
        /// </summary>
        public void Initialize()
        {
            m_csBaseName = "";
            m_csPktPathName = "";
            m_csGesPktPathName = "";
            m_csErrorPathName = "";
            m_ErrorDatei = null;
            Clear();
        }

        /// <summary>
        /// Resets the status flags and statistics and empties both point lists, the trend,
        /// correlation parameters and grid data, while the file names set through FileName_Pkt stay
        /// in place.
        /// </summary>
        public void Clear()
        {
            m_lGeoStatus = 0;   // ---> Flags fuer die intelligente Bearbeitung von Kommandos
            // Var_Anal 
            m_dMittel = 0.0; // ---> arithmetischen Mitelwert der Punkte 
            m_dStdabw = 0.0; // ---> Empirische Standardabweichung der Punkte
            // Var_Trend_Ermittlung
            m_dMittelTrd = 0.0;
            m_dStdabwTrd = 0.0;
            m_clPunkte.Clear(); // alle Punkte des aktuellen Datensatzes
            m_clGesPunkte.Clear();
            m_clTrend.Init(); // Ergebnisse der Trendberechnung
            m_clParam.Init(); // Ergebnisse der Korrelationsanalyse
            m_clGs.Init();       // ---> Daten des G-Datenabschnittes
        }
        ////********************************************************************
        #endregion

        #region Eigenschaften
        public CL_melbeVik_App Application
        {
            set { m_clApp = value; }
            get { return m_clApp; }
        }

        public CL_melbeVik_Punkte Punkte
        {
            get { return m_clPunkte; }
        }

        public CL_melbeVik_Punkte GesPunkte
        {
            get { return m_clGesPunkte; }
        }

        public int CountPoints
        {
            // Points counted by m_lAnzPktIdent sit at the tail of m_clPunkte (see
            // ErrInfo_IdentPunkte), so they are left out here; GEO_Korr reads only the first
            // CountPoints entries.
            get { return (int)(m_clPunkte.Count - m_clPunkte.m_lAnzPktIdent); }
        }

        public int CountGesPoints
        {
            get { return (int)(m_clGesPunkte.Count); }
        }

        public long GeoStatus
        {
            set { m_lGeoStatus = value; }
            get { return m_lGeoStatus; }
        }

        public bool GeoStatus_CalculationOk
        {
            // True only while the GEO_CALCULATION_OK bit is set; CalcSub clears the bit at its
            // start and sets it only after results have been written back.
            get { return ((m_lGeoStatus & (long)DGM_GeoStatus.GEO_CALCULATION_OK) == (long)DGM_GeoStatus.GEO_CALCULATION_OK); }
        }

        public double R_min
        {
            // R_ properties hold the X extent and H_ properties the Y extent of the measured
            // points, as PunkteLesen fills them.
            get { return m_clPunkte.m_dR_min; }
            set { m_clPunkte.m_dR_min = value; }
        }
       
		public double R_max
        {
            get { return m_clPunkte.m_dR_max; }
            set { m_clPunkte.m_dR_max = value; }
        }

        public double H_min
        {
            get { return m_clPunkte.m_dH_min; }
            set { m_clPunkte.m_dH_min = value; }
        }

        public double H_max
        {
            get { return m_clPunkte.m_dH_max; }
            set { m_clPunkte.m_dH_max = value; }
        }

        public double Z_min
        {
            get { return m_clPunkte.m_dZ_min; }
            set { m_clPunkte.m_dZ_min = value; }
        }

        public double Z_max
        {
            get { return m_clPunkte.m_dZ_max; }
            set { m_clPunkte.m_dZ_max = value; }
        }

        public double Medium
        {
            get { return m_dMittel; }
            set { m_dMittel = value; }
        }

        public double StdDeviation
        {
            get { return m_dStdabw; }
            set { m_dStdabw = value; }
        }

        public double MediumTrend
        {
            get { return m_dMittelTrd; }
            set { m_dMittelTrd = value; }
        }

        public double StdDeviationTrend
        {
            get { return m_dStdabwTrd; }
            set { m_dStdabwTrd = value; }
        }

        public CL_melbeVik_GeoStatTrend Trend
        {
            get { return m_clTrend; }
            set { m_clTrend = value; }
        }

        public CL_melbeVik_GeoStatPARAMETER Parameter
        {
            get { return m_clParam; }
            set { m_clParam = value; }
        }

        public string BaseName
        {
            get { return (m_csBaseName); }
        }

        /// <summary>
        /// Setting this derives three things from one path: the point file gets the resource
        /// extension FileExt_koo, the base name is taken from it, and the error log path gets
        /// FileExt_dge. The .trd, .a_trd, .a_gdt and .k_korr_log files are also named from this
        /// path.
        /// </summary>
        public string FileName_Pkt
        {
            set
            {
                // Basisname auf alle Faelle extrahieren
                m_csPktPathName = Path.ChangeExtension(value, melbeVikRes.FileExt_koo);
                m_csBaseName = Path.GetFileNameWithoutExtension(m_csPktPathName);
                m_csErrorPathName = Path.ChangeExtension(value, melbeVikRes.FileExt_dge);

                m_clApp.SetDefaultPath(m_csPktPathName);
            }
            get { return (m_csPktPathName); }
        }

        public string FileName_GesPkt
        {
            set { m_csGesPktPathName = value; }
            get { return (m_csGesPktPathName); }
        }

        public string FileName_Err
        {
            // Recomputed from the current point path on each read, so it matches the error path
            // the setter stored as long as FileName_Pkt was set through the property.
            get { return (Path.ChangeExtension(m_csPktPathName, melbeVikRes.FileExt_dge)); }
        }

        public void SetGeoStatus_CalculationOk(bool bOk)
        {
            // Only the GEO_CALCULATION_OK bit is changed; the other flags in m_lGeoStatus keep
            // their values.
            if (bOk == true)
            {
                m_lGeoStatus |= (long)DGM_GeoStatus.GEO_CALCULATION_OK;
            }
            else
            {
                m_lGeoStatus &= ~(long)DGM_GeoStatus.GEO_CALCULATION_OK;
            }
        }
        #endregion

        #region Fehlerbehandlung
        // Error-File in Path.ChangeExtension(value, "dge"); speichern
        public bool OpenErrorDatei(string csAktCommandName)
        {
            // Opens the log at m_csErrorPathName, replacing any earlier contents, and writes a
            // title line formatted with the command name and the current time. Every message
            // method below writes only while this writer is open.
            m_ErrorDatei = new StreamWriter(m_csErrorPathName, false);
            if (m_ErrorDatei == null)
            {
                return (false);
            }

            m_ErrorDatei.WriteLine(melbeVikRes.IDS_DGMLIB_34034, csAktCommandName, DateTime.Now.ToString()); // Titel
            return (true);
        }

        public bool OpenErrorDateiForAppend(string csAktCommandName)
        {
            // Same as OpenErrorDatei, but keeps the existing log contents and adds the new title
            // line at its end.
            m_ErrorDatei = new StreamWriter(m_csErrorPathName, true);
            if (m_ErrorDatei == null)
            {
                return (false);
            }

            m_ErrorDatei.WriteLine(melbeVikRes.IDS_DGMLIB_34034, csAktCommandName, DateTime.Now.ToString()); // Titel
            return (true);
        }

        public void CloseErrorDatei(string csAktCommandName)
        {
            if (m_ErrorDatei == null)
            {
                return;
            }

            // Writes the end line for the command before closing; setting the field to null makes
            // every later message call return without writing.
            m_ErrorDatei.WriteLine(melbeVikRes.IDS_DGMLIB_34035, csAktCommandName, DateTime.Now.ToString()); // Abbruchmeldung
            m_ErrorDatei.Close();
            m_ErrorDatei = null;
        }

        // PrintMessages. in ErrorDatei speichern
        private bool ErrorDateiOpen
        {
            get { return (m_ErrorDatei != null); }
        }

        /// <summary>
        /// Picks the warning or error format from resources by level and fills it with the number,
        /// the short error text and the detail text; with no open log the call does nothing.
        /// </summary>
        internal void ErrorMessage(int nError, string csError, DGM_ErrorLevel nError_level, string csText)
        {
            string csErrTyp;
            string csErrMsg;

            if (m_ErrorDatei == null)
            {
                return;
            }

            if (nError_level == DGM_ErrorLevel.DGM_WARNING)
            {
                csErrTyp = melbeVikRes.IDS_DGMLIB_34067;
            }
            else
            {
                csErrTyp = melbeVikRes.IDS_DGMLIB_34068;
            }
            // A null detail text is written as a single space so the format always gets its third
            // argument.
            if (csText == null)
            {
                csErrMsg = " ";
            }
            else
            {
                csErrMsg = csText;
            }
            m_ErrorDatei.WriteLine(csErrTyp, nError, csError, csErrMsg);
            return;
        }

        /// <summary>
        /// Writes a ready-made line; this and the formatted overload are how the computation
        /// methods report progress and problems.
        /// </summary>
        public void PrintMessage(string csText)
        {
            if (m_ErrorDatei == null)
            {
                return;
            }
            m_ErrorDatei.WriteLine(csText);
        }

        public void PrintMessage(string csFmt, string csText)
        {
            if (m_ErrorDatei == null)
            {
                return;
            }
            m_ErrorDatei.WriteLine(csFmt, csText);
        }
        #endregion

        #region Punktdateien-IO
        // ErrInfo
        private void ErrInfo_IdentPunkte()
        {
            int i;
            CL_melbeVik_Punkt clPoint1;
            CL_melbeVik_Punkt clPoint2;
            string csErrText;

            // Walks the last m_lAnzPktIdent entries of m_clPunkte from the end backwards; these
            // tail entries are the identical points, and each one with m_lIndexIdent >= 0 names
            // the earlier point it coincides with.
            for (i = (int)(m_clPunkte.Count - 1); i >= ((int)(m_clPunkte.Count - m_clPunkte.m_lAnzPktIdent)); i--)
            {
                clPoint1 = m_clPunkte[i];
                if (clPoint1.m_lIndexIdent >= 0)
                {
                    // The warning text pairs the two point numbers, for example a duplicate P17 of
                    // P4 is logged as "P17 = P4".
                    clPoint2 = m_clPunkte[(int)clPoint1.m_lIndexIdent];
                    csErrText = clPoint1.m_csPunktNr + " = " + clPoint2.m_csPunktNr;
                    ErrorMessage((int)DGM_ErrorText.EID_GEOSTAT_EQ_POINTS, melbeVikRes.IDS_DGMLIB_34048, DGM_ErrorLevel.DGM_WARNING, csErrText);
                }
            }

            if (m_ErrorDatei != null)
            {
                // The count line and a blank line are written even when no pair was logged, as
                // long as the log is open.
                m_ErrorDatei.WriteLine(melbeVikRes.IDS_DGMLIB_34002, m_clPunkte.m_lAnzPktIdent);
                m_ErrorDatei.WriteLine();
            }
        }

        public bool PunkteLesen()
        {
            // Fields may be separated by blanks, tabs or semicolons.
            char[] tcZsep = { (char)' ', (char)9, (char)';' };
            string[] tsSplit;
            StreamReader swQgsIn;
            CL_melbeVik_Punkt clPoint;
            int nIdP = 0;

            // Reads point number, X, Y and Z per line and appends to m_clPunkte without clearing
            // it first. Each Split with limit 2 peels one field off and leaves the rest; for "P1
            // 100.5\t200.25;3.0" the pieces are P1, 100.5, 200.25 and 3.0, and any text after Z is
            // ignored.
            m_csBaseName = Path.GetFileNameWithoutExtension(m_csPktPathName);
            if ((swQgsIn = new StreamReader(m_csPktPathName)) == null)
            {
                return (false);
            }

            while (swQgsIn.Peek() > -1) // end of file ?
            {
                clPoint = new CL_melbeVik_Punkt();
                // Trim removes the whitespace left by repeated blanks or tabs before the next
                // split; a line with fewer than four fields makes an index or parse step fail.
                tsSplit = swQgsIn.ReadLine().Split(tcZsep, 2); // ReadLine() ... komplette Zeile einlesen
                clPoint.m_csPunktNr = tsSplit[0].Trim();
                tsSplit = tsSplit[1].Trim().Split(tcZsep, 2); // Fuehrende WA und TAB abschneiden, dann die Inhalte
                clPoint.m_dKoord.X = double.Parse(tsSplit[0], m_clApp.m_IO_CultureInfo);
                tsSplit = tsSplit[1].Trim().Split(tcZsep, 2); // Fuehrende WA und TAB abschneiden, dann die Inhalte
                clPoint.m_dKoord.Y = double.Parse(tsSplit[0], m_clApp.m_IO_CultureInfo);
                tsSplit = tsSplit[1].Trim().Split(tcZsep, 2); // Fuehrende WA und TAB abschneiden, dann die Inhalte
                clPoint.m_dKoord.Z = double.Parse(tsSplit[0], m_clApp.m_IO_CultureInfo);

                clPoint.m_bBeruecksichtigen = true; // zum Beruecksichtigen freigeben

                // IDs count from 1 in file order for this read, independent of points already in
                // the list.
                clPoint.m_lID = ++nIdP; // ID dranschreiben
                m_clPunkte.Add(clPoint); // in lokale Punktliste aufnehmen
                // The bounding box starts from the first point only when the list held no point
                // before it; otherwise each point widens the box via Min and Max.
                if (m_clPunkte.Count == 1) // dann ists der erste Punkt ...
                {
                    R_min = clPoint.m_dKoord.X;
                    R_max = clPoint.m_dKoord.X;
                    H_min = clPoint.m_dKoord.Y;
                    H_max = clPoint.m_dKoord.Y;
                    Z_min = clPoint.m_dKoord.Z;
                    Z_max = clPoint.m_dKoord.Z;
                }
                else // sonst ...
                {
                    R_min = Math.Min(R_min, clPoint.m_dKoord.X);
                    R_max = Math.Max(R_max, clPoint.m_dKoord.X);
                    H_min = Math.Min(H_min, clPoint.m_dKoord.Y);
                    H_max = Math.Max(H_max, clPoint.m_dKoord.Y);
                    Z_min = Math.Min(Z_min, clPoint.m_dKoord.Z);
                    Z_max = Math.Max(Z_max, clPoint.m_dKoord.Z);
                }
            }
            swQgsIn.Close();

            return (true);
        }

        public bool AddPunkt(Point3D clNewPoint, string csPunktNr)
        {
            int nIndex;

            // Delegates to AddNewPunkt and discards the index it reports; the boolean result is
            // passed through unchanged.
            return (m_clPunkte.AddNewPunkt(clNewPoint, csPunktNr, out nIndex));
        }

        public bool GesPunkteLesen()
        {
            char[] tcZsep = { (char)' ', (char)9, (char)';' };
            string[] tsSplit;
            StreamReader swQgsIn;
            CL_melbeVik_Punkt clPoint;
            int nIdgP = 0;

            // Same line format as PunkteLesen, but the target list gets no bounding box update;
            // CalcAnz computes the target extent itself.
            if ((swQgsIn = new StreamReader(m_csGesPktPathName)) == null)
            {
                return (false);
            }

            while (swQgsIn.Peek() > -1) // end of file ?
            {
                clPoint = new CL_melbeVik_Punkt();
                tsSplit = swQgsIn.ReadLine().Split(tcZsep, 2); // Punktnummer
                clPoint.m_csPunktNr = tsSplit[0].Trim();
                tsSplit = tsSplit[1].Trim().Split(tcZsep, 2); // Fuehrende WA und TAB abschneiden, dann die Inhalte
                clPoint.m_dKoord.X = double.Parse(tsSplit[0], m_clApp.m_IO_CultureInfo);
                tsSplit = tsSplit[1].Trim().Split(tcZsep, 2); // Fuehrende WA und TAB abschneiden, dann die Inhalte
                clPoint.m_dKoord.Y = double.Parse(tsSplit[0], m_clApp.m_IO_CultureInfo);
                tsSplit = tsSplit[1].Trim().Split(tcZsep, 2); // Fuehrende WA und TAB abschneiden, dann die Inhalte
                clPoint.m_dKoord.Z = double.Parse(tsSplit[0], m_clApp.m_IO_CultureInfo);

                clPoint.m_bBeruecksichtigen = true;  // zum Beruecksichtigen freigeben
                clPoint.m_lID = ++nIdgP; // ID dranschreiben

                m_clGesPunkte.Add(clPoint); // in lokale Punktliste aufnehmen
            }
            swQgsIn.Close();

            return (true);
        }

        public bool AddGesPunkt(Point3D clNewPoint, string csPunktNr)
        {
            int nIndex;

            return (m_clGesPunkte.AddNewPunkt(clNewPoint, csPunktNr, out nIndex));
        }

        public bool ImportPunkte(CL_melbeVik_Punkte clPunkte)
        {
            int nIndex;

            // The list is cleared before the empty check, so importing an empty collection leaves
            // m_clPunkte empty and returns false.
            m_clPunkte.Clear();
            if (clPunkte.Count == 0)
            {
                return (false);
            }

            for (int i = 0; i < clPunkte.Count; i++)
            {
                m_clPunkte.AddNewPunkt(clPunkte[i].Koordinaten, clPunkte[i].m_csPunktNr, out nIndex);
            }

            return (true);
        }

        public bool ImportGesPkt(CL_melbeVik_Punkte clPunkte)
        {
            int nIndex;

            m_clGesPunkte.Clear();
            if (clPunkte.Count == 0)
            {
                return (false);
            }

            for (int i = 0; i < clPunkte.Count; i++)
            {
                m_clGesPunkte.AddNewPunkt(clPunkte[i].Koordinaten, clPunkte[i].m_csPunktNr, out nIndex);
            }

            return (true);
        }

        public bool CreateKooDatei(string csKOO_Dateiname)
        {
            Point3D clKOO;

            // Writes only points whose m_bBeruecksichtigen is true, one per line, in the
            // application culture.
            StreamWriter swKOO = new StreamWriter(csKOO_Dateiname); 
            if (null == swKOO)
            {
                return (false);
            }

            for (int i = 0; i < m_clPunkte.Count; i++)
            {
                if (m_clPunkte[i].m_bBeruecksichtigen == false)
                {
                    continue;
                }

                clKOO = m_clPunkte[i].Koordinaten;
                // The point number is left-aligned in 15 characters and each coordinate
                // right-aligned in 24 characters with up to 18 significant digits.
                string csKoordLine = string.Format(m_clApp.m_IO_CultureInfo, // Formatinfo
                                    "{0,-15}  {1, 24:G18}  {2, 24:G18}  {3, 24:G18}", m_clPunkte[i].m_csPunktNr, clKOO.X, clKOO.Y, clKOO.Z);
                swKOO.WriteLine(csKoordLine);
            }
            swKOO.Close(); // Datei schliessen

            return (true);
        }

        public bool CreateKooGesDatei(string csKOO_Dateiname)
        {
            Point3D clKOO;

            StreamWriter swKOO = new StreamWriter(csKOO_Dateiname);
            if (null == swKOO)
            {
                return (false);
            }

            for (int i = 0; i < m_clGesPunkte.Count; i++)
            {
                if (m_clGesPunkte[i].m_bBeruecksichtigen == false)
                {
                    continue;
                }

                clKOO = m_clGesPunkte[i].Koordinaten;
                string csKoordLine = string.Format(m_clApp.m_IO_CultureInfo, // Formatinfo
                                    "{0,-15}  {1, 24:G18}  {2, 24:G18}  {3, 24:G18}", m_clGesPunkte[i].m_csPunktNr, clKOO.X, clKOO.Y, clKOO.Z);
                swKOO.WriteLine(csKoordLine);
            }
            swKOO.Close(); // Datei schliessen

            return (true);
        }

        /// <summary>
        /// Copies the target points into clPunkte, replacing its contents; the caller's list is
        /// left untouched when there are no targets.
        /// </summary>
        public bool ExportGesPkt(CL_melbeVik_Punkte clPunkte)
        {
            int nIndex;

            // With no target points there is nothing to export, and false is returned.
            if (m_clGesPunkte.Count == 0)
            {
                return (false);
            }
            clPunkte.Clear();

            for (int i = 0; i < m_clGesPunkte.Count; i++)
            {
                clPunkte.AddNewPunkt(m_clGesPunkte[i].Koordinaten, m_clGesPunkte[i].m_csPunktNr, out nIndex);
            }

            return (true);
        }

        public bool ExportGesPkt(CL_melbeVik_Punkte clPunkte, bool bDoMin, bool bDoMax, double dMinValue, double dMaxValue)
        {
            int nIndex;

            if (m_clGesPunkte.Count == 0)
            {
                return (false);
            }
            clPunkte.Clear();

            for (int i = 0; i < m_clGesPunkte.Count; i++)
            {
                // The clamps address clPunkte[i], so they rely on each AddNewPunkt call having
                // placed its point at index i of the freshly cleared list.
                clPunkte.AddNewPunkt(m_clGesPunkte[i].Koordinaten, m_clGesPunkte[i].m_csPunktNr, out nIndex);

                if (bDoMin == true)
                {
                    // With both flags set, for example min 10 and max 50, a Z of 4 becomes 10 and
                    // a Z of 72 becomes 50.
                    if (clPunkte[i].m_dKoord.Z < dMinValue)
                    {
                        clPunkte[i].m_dKoord.Z = dMinValue;
                    }
                }
                if (bDoMax == true)
                {
                    if (clPunkte[i].m_dKoord.Z > dMaxValue)
                    {
                        clPunkte[i].m_dKoord.Z = dMaxValue;
                    }
                }
            }

            return (true);
        }
        #endregion

        #region GeoStat_HilfsProzeduren
        /// <summary>
        /// Returns false when the GEO_GDT_DATA bit is set and true otherwise; every G-data method
        /// below branches on this result exactly as returned.
        /// </summary>
        internal bool GDT_Exist()
        { // Test, ob P-Datenabschn. existiert
            if ((m_lGeoStatus & (long)DGM_GeoStatus.GEO_GDT_DATA) == (long)DGM_GeoStatus.GEO_GDT_DATA)
            {
                return (false);
            }
            return (true);
        }

        internal void GDT_SetFlag(int value)
        { // Flag setzen
            if (GDT_Exist() == false)
            {
                return;
            }
            // Acts only when GDT_Exist returns true, and then writes the whole grid record to the
            // ASCII file right away so the file carries the new flag.
            m_clGs.m_nCflag = value;
            GDT_save_A(); // ASCII-Datei schreiben
        }

        internal bool GDT_TestFlag()
        { // Flag-Test
            if (GDT_Exist() == false)
            {
                return (true);
            }
            // Returns false only when GDT_Exist is true and the stored flag equals 1; CalcSub sets
            // that flag to 1 after a successful run.
            if (m_clGs.m_nCflag == 1)
            {
                return (false);
            }
            return (true);
        }

        private bool GDT_save_A()
        {
            StreamWriter swGdtOut;

            // Writes one "key value" line per grid field to the point path with extension .a_gdt;
            // the embedded "\n" plus WriteLine leaves an empty line after each entry, and the
            // numbers use the current culture rather than m_IO_CultureInfo.
            if ((swGdtOut = new StreamWriter(Path.ChangeExtension(FileName_Pkt, ".a_gdt"), false)) != null)
            {
                swGdtOut.WriteLine("id {0}\n", m_clGs.m_nId);
                swGdtOut.WriteLine("cflag {0}\n", m_clGs.m_nCflag);
                swGdtOut.WriteLine("h0 {0}\n", m_clGs.m_dH0);
                swGdtOut.WriteLine("r0 {0}\n", m_clGs.m_dR0);
                swGdtOut.WriteLine("ri {0}\n", m_clGs.m_dRi);
                swGdtOut.WriteLine("anzh {0}\n", m_clGs.m_nAnzH);
                swGdtOut.WriteLine("anzr {0}\n", m_clGs.m_nAnzR);
                swGdtOut.WriteLine("dh {0}\n", m_clGs.m_dH);
                swGdtOut.WriteLine("dr {0}\n", m_clGs.m_dR);
                swGdtOut.Close();
                return (true);
            }
            return (false);
        }
        #endregion



        #region GeoStat_HilfsprozedurenB
        /// <summary>
        /// Sample variance from running sums, divided by n - 1; for the values 1, 2, 3 the sums are
        /// 6 and 14, giving (14 - 36/3) / 2 = 1. Fewer than two values yield -1, which callers
        /// treat as an invalid variance.
        /// </summary>
        private double GEO_Varianz(int lAnz, double dSum_x, double dSum_x2)
        { // Varianz
            if (lAnz < 2)
            {
                return (-1.0);
            }
            return ((dSum_x2 - (dSum_x * dSum_x) / lAnz) / (lAnz - 1));
        }

        // Allgemeine statistische Proceduren ****************************
        // Literatur: Press/Flannery/Teukolsky/Vetterling
        //            Numerical Recipes, Cambridge University Press 1986
        //            (ISBN 0-521-30811-9)
        private double GEO_gammln(double xx)
        { // Logar. Gamma-Funktion -> Press, Flannery et al.
            double x, tmp, ser;
            int j;

            // Log-gamma by a fixed series: shift the argument, subtract the (x + 0.5) log term,
            // and add the six gammln_cof terms; valid for positive arguments, and GEO_betai uses
            // it to form the beta prefactor.
            x = xx - 1;
            tmp = x + 5.5;
            tmp -= (x + 0.5) * Math.Log(tmp);
            ser = 1.0;
            for (j = 0; j <= 5; j++)
            {
                x += 1;
                ser += gammln_cof[j] / x;
            }
            return (-tmp + Math.Log(2.50662827465 * ser));
        }

        private double GEO_betacf(double a, double b, double x)
        { /* Proceduren zur Berechnung der Unvollstaendigen Betafunktion */
            /* Unvollstaendige beta-Funktion -> Press, Flannery et al. */
            int m;
            double em, tem, d, ap, bp, app, bpp, aold, qab, qam, qap;
            double am = 1.0;
            double bm = 1.0;
            double az = 1.0;
            double bz;

            // Continued-fraction evaluation of the incomplete beta function; am/bm and az/bz are
            // the running numerator and denominator terms, renormalised by bpp each step so they
            // stay bounded.
            qab = a + b; qap = a + 1; qam = a - 1;
            bz = 1.0 - qab * x / qap;
            for (m = 1; m <= 100; m++) // 100 Iterationen als Maximum!
            {
                em = m;
                tem = em + em;
                d = em * (b - em) * x / ((qam + tem) * (a + tem));
                ap = az + d * am;
                bp = bz + d * bm;
                d = -(a + em) * (qab + em) * x / ((qap + tem) * (a + tem));
                app = ap + d * az;
                bpp = bp + d * bz;
                aold = az;
                am = ap / bpp;
                bm = bp / bpp;
                az = app / bpp;
                bz = 1.0;
                // Stops once the relative change of the estimate falls below 3e-7.
                if (Math.Abs(az - aold) < 3.0e-7 * Math.Abs(az))
                {
                    return (az);
                }
            }
            // Without convergence within 100 steps the result is 0, so GEO_betai then returns 0 or
            // 1 depending on its branch.
            return (0.0);
        }

        private double GEO_betai(double a, double b, double x)
        { // Unvollstaendige Betafunktion -> Press, Flannery et al.
            double bt;

            // At x = 0 or 1 the log terms would be undefined, so the prefactor is set to 0 and the
            // result collapses to 0 or 1.
            if (x == 0.0 || x == 1.0)
            {
                bt = 0.0;
            }
            else // Faktor vor der Forthsetzung ...
            {
                bt = Math.Exp(GEO_gammln(a + b) - GEO_gammln(a) - GEO_gammln(b) + a * Math.Log(x) + b * Math.Log(1.0 - x));
            }
            // Below (a + 1) / (a + b + 2) the fraction is evaluated directly; above it the
            // symmetry I_x(a,b) = 1 - I_(1-x)(b,a) is used, which keeps the fraction in its
            // fast-converging range.
            if (x < (a + 1) / (a + b + 2))
            {
                return (bt * GEO_betacf(a, b, x) / a);
            }
            else
            {
                return (1.0 - bt * GEO_betacf(b, a, 1.0 - x) / b);
            }
        }

        private double GEO_F_test(double var1, int n1, double var2, int n2)
        { // AbbruchWkt.-> Press, Flannery et al.
            double df1, df2, f, prob;

            // Puts the larger variance on top so the ratio f is at least 1, and swaps the degrees
            // of freedom to match.
            if (var1 > var2)
            {
                f = var1 / var2; df1 = n1 - 1; df2 = n2 - 1;
            }
            else
            {
                f = var2 / var1; df1 = n2 - 1; df2 = n1 - 1;
            }
            // Two-sided probability that the two variances come from the same population;
            // Trend_Opti compares it with 1 - alpha/100.
            prob = 2.0 * GEO_betai(0.5 * df2, 0.5 * df1, df2 / (df2 + df1 * f));
            // Rounding can push the doubled tail probability above 1; it is folded back so the
            // result stays in [0, 1].
            if (prob > 1.0)
            {
                prob = 2.0 - prob;
            }
            return (prob);
        }

        private double GEO_ftools_rho_sub(double dh, double dr, int acf_t, double acf_a, double rw_max, double rw_min, double rw_ri)
        { // Korrelation
            double h;
            double alpha;
            double dR;
            double x;

            // The sill acf_a is given in percent, so 80 becomes a contribution of 0.8 at zero
            // distance.
            double dAlpha = acf_a / 100;
            if (dh == 0.0 && dr == 0.0)
            {
                return (dAlpha);
            }
            h = Math.Sqrt(dh * dh + dr * dr);
            // Direction angle from atan(dr/dh), with the pure H and pure R offsets set explicitly
            // so atan never divides by zero; the result lies in (-π/2, π/2].
            if (dh == 0.0)
            {
                alpha = Math.PI / 2.0;
            }
            else if (dr == 0.0)
            {
                alpha = 0.0;
            }
            else
            {
                alpha = Math.Atan(dr / dh);
            }
            // The rotation rw_ri is converted with π/200 per unit, so 200 units turn by π; the
            // loop then brings the angle back into a non-negative range.
            alpha = alpha - rw_ri * Math.PI / 200;
            while (alpha < 0.0)
            {
                alpha = alpha + Math.PI;
            }
            // With both axes positive the range follows an ellipse: dR = rw_min / sqrt(1 - e² cos²
            // α) with e = sqrt(max² - min²) / max. For max 200 and min 100, e² = 0.75, so α = 0
            // gives 100 / 0.5 = 200 and α = π/2 gives 100.
            if (rw_max > 0.0 && rw_min > 0.0)
            {
                if (rw_max == rw_min)
                {
                    dR = rw_max;
                }
                else
                {
                    x = Math.Sqrt(rw_max * rw_max - rw_min * rw_min) / rw_max;
                    if (x >= 1.0)
                    {
                        PrintMessage(melbeVikRes.IDS_DGMLIB_34136);
                        return (0.0);
                    }
                    dR = Math.Sqrt(rw_min * rw_min / (1.0 - x * x * Math.Cos(alpha) * Math.Cos(alpha)));
                }
            }
            else if (rw_max > 0.0 && (alpha < dGEO_EPS || Math.PI - alpha < dGEO_EPS))
            {
                // With only the major axis given, the structure reaches along its own direction
                // (angle near 0 or π) and contributes nothing in any other direction.
                dR = rw_max;
            }
            else
            {
                dR = 0.0;
            }
            // A zero range means the pair is outside this structure's support, so it adds no
            // correlation.
            if (dR == 0.0)
            {
                return (0.0);
            }
            // basisfkt0-Funktionen ...
            switch (acf_t)
            {
                // Each model scales the sill dAlpha by a decay in h/dR; types 3 and 4 fall to
                // exactly 0 at h = dR and beyond, types 1 and 2 only approach 0.
                case 1: // exponentieller Abfall des COV
                    return (dAlpha * Math.Exp(-1.0 * h / dR));
                case 2: // Gaußscher Abfall des COV
                    return (dAlpha * Math.Exp(-1.0 * h * h / (dR * dR)));
                case 3: // tlb-Funktion des COV (kubisch)
                    if (h < dR)
                    {
                        // Spherical shape: at h/dR = 0.5 the factor is 1 - (0.75 - 0.0625) =
                        // 0.3125 of the sill.
                        return (dAlpha * (1.0 - (3.0 / 2.0 * (h / dR) - 1.0 / 2.0 * Math.Pow((h / dR), 3))));
                    }
                    break;
                case 4: // linearer Abfall des COV
                    if (h < dR)
                    {
                        return (dAlpha * (1.0 - (h / dR)));
                    }
                    break;
                default: // FEHLER
                    PrintMessage(melbeVikRes.IDS_DGMLIB_34136);
                    PrintMessage(melbeVikRes.IDS_DGMLIB_34137);
                    break;
            }
            return (0.0);
        }

        private double GEO_ftools_rho(CL_melbeVik_GeoStatPARAMETER ps, double dh, double dr)
        { // Korrelation
            double ergebnis = 0.0;

            // Adds up to four nested structures from the parameter arrays and stops at the first
            // structure whose type is 0.
            for (int i = 0; i <= 3; i++)
            {
                if (ps.m_vnAcft[i] == 0)
                {
                    break;
                }

                ergebnis += GEO_ftools_rho_sub(dh, dr, ps.m_vnAcft[i], ps.m_vdAcfa[i], ps.m_vdRwMax[i], ps.m_vdRwMin[i], ps.m_vdRwRi[i]);
            }
            return (ergebnis);
        }

        private double GEO_korrelation(int anz, double sum_i, double sum_j, double sum_i2, double sum_j2, double sum_ij)
        { // Korrelation
            double qij, qii, qjj;

            // 9999 marks an undefined coefficient when there are too few pairs or one side has no
            // spread.
            if (anz < 2)
            {
                return (9999.0);
            }

            // Pearson correlation from running sums: centred cross product over the square root of
            // both centred sums of squares.
            qij = sum_ij - sum_i * sum_j / anz;
            qii = sum_i2 - sum_i * sum_i / anz;
            qjj = sum_j2 - sum_j * sum_j / anz;

            if (qii * qjj <= 0.0)
            {
                return (9999.0);
            }

            return (qij / Math.Sqrt(qii * qjj));
        }

        internal double Ecuyer32(int init)
        { /* nach Ecuyer, P., Efficient and portable combined random
           * number generators, CACM, Vol 31, No 6, 1988 */
            int z;
            long k;
            switch (init)
            {
                // Advances both internal streams; each is updated through a split by k so the
                // multiplication stays within range, and wrapped back above zero when it drops
                // below 1.
                case 0:
                    k = nEcuyerS1 / 53668;
                    nEcuyerS1 = 40014 * (nEcuyerS1 - k * 53668) - k * 12211;
                    if (nEcuyerS1 < 1)
                    {
                        nEcuyerS1 = nEcuyerS1 + 2147483563;
                    }
                    k = nEcuyerS2 / 52774;
                    nEcuyerS2 = 40692 * (nEcuyerS2 - k * 52774) - k * 3791;
                    if (nEcuyerS2 < 1)
                    {
                        nEcuyerS2 = nEcuyerS2 + 2147483399;
                    }
                    // The two streams are combined by their difference, wrapped into the positive
                    // range, then scaled to a value in [0, 1).
                    k = nEcuyerS1 - nEcuyerS2;
                    if (k < 0)
                    {
                        k = k + 2147483562;
                    }
                    // A zero result is possible; BoxMueller repeats its draw when it gets one
                    // because it takes the logarithm of this value.
                    return (k / 2147483562.0);
                case 1:
                    // Init 1 restores the fixed starting seeds, so runs after it repeat the same
                    // sequence; the seeds are static and therefore shared by every instance of
                    // this class.
                    nEcuyerS1 = 32143;
                    nEcuyerS2 = 32119;
                    break;
                case 2:
                    // Init 2 seeds from the seconds of the current time of day, so two runs
                    // started within the same second get the same sequence.
                    z = (int)DateTime.Now.TimeOfDay.TotalSeconds;
                    nEcuyerS1 = (int)(z % 2147483562) + 1; //  Zufallszahl Start setzen
                    nEcuyerS2 = (int)(z % 2147483398) + 1;
                    break;
                default:
                    // Codes 3 to 32767 seed both streams with init - 2; any other code only writes
                    // a message and leaves the seeds as they were.
                    if ((init > 2) && (init < 32768))
                    {
                        nEcuyerS1 = init - 2;
                        nEcuyerS2 = init - 2;
                    }
                    else
                    {
                        PrintMessage(melbeVikRes.IDS_DGMLIB_34134);
                    }
                    break;
            } //end switch
            return (0.0);
        } // ende ecuyer
        ///*********************************************************************************

        internal double BoxMueller(int init)
        { /* Normalverteilte, Pseudo-Zufallszahlen werden nach dem
           * Verfahren von Box/Mueller erzeugt. Siehe auch
           * Knuth,D./Seminumerical Algorithms,Addison-Wesley 1973 !!
           * l. PORT-Bibliothek des Los Alamos National Labs */
            double v, x, y = 0.0;
            switch (init)
            {
                case 0: // windiges Standardprozedere.....
                    // Each transform yields two independent standard normal values from two
                    // uniform draws; the first is returned, the second kept in dBoxMueller_y2 for
                    // the next call.
                    if (nBoxMueller_fl == 0)
                    {
                        do
                        {
                            v = Ecuyer32(0);
                        } while (v == 0);
                        x = Ecuyer32(0);
                        y = Math.Sqrt(-2 * Math.Log(v)) * Math.Cos(2 * Math.PI * x);
                        dBoxMueller_y2 = Math.Sqrt(-2 * Math.Log(v)) * Math.Sin(2 * Math.PI * x);
                        nBoxMueller_fl++;
                    }  // this 50% of the work will be saved
                    else
                    {
                        // Every second call returns the stored partner value without drawing.
                        nBoxMueller_fl = 0;
                        return (dBoxMueller_y2);
                    }
                    return (y);
                // Reseeding also drops any cached partner value so the new sequence starts
                // cleanly.
                case 1: // initialisiere Ecuyer Algorithmus
                    nBoxMueller_fl = 0;
                    Ecuyer32(1);
                    break;
                case 2: // initialisiere Ecuyer Algorithmus
                    nBoxMueller_fl = 0;
                    Ecuyer32(2);
                    break;
                default:
                    PrintMessage(melbeVikRes.IDS_DGMLIB_34135);
                    break;
            } //switch
            return (0.0);
        } // ende Boxmueller
        ////************************************************************************

        public bool BvMuS_Calculate(bool bSaveToFile)
        {
            // Daten errechnen ...
            BvMuS(out m_dMittel, out m_dStdabw);
            // This assignment replaces every other flag, including GEO_TRD_EXIST, so the Calculate
            // call that follows runs without trend removal.
            m_lGeoStatus = (long)DGM_GeoStatus.GEO_BVMUS;
            // ... und berechnen
            return (Calculate(bSaveToFile));
        }

        // jetzt B
        public bool Calculate(bool bSaveToFile)
        {
            bool bOk = false;
            // m_nVerf 1 runs mode 1, 2 runs mode 3 and 3 runs mode 4; any other value returns
            // false without calculating.
            switch (m_clParam.m_nVerf)
            {
                case 1: // Kriging
                    bOk = CalcSub(1, bSaveToFile);
                    break;
                case 2: // eingeschr. Kriging
                    bOk = CalcSub(3, bSaveToFile);
                    break;
                case 3:
                    bOk = CalcSub(4, bSaveToFile);
                    break;
                default: // FEHLER
                    break;
            }
            return (bOk);
        }

        internal void CalcAnz(ref int nAnzGeg, ref int nAnzGes, ref double dH_min, ref double dH_max, ref double dR_min, ref double dR_max)
        {
            int lAnzPktOld;
            int i;

            // Counts the measured points inside the target extent widened by the search radius;
            // CalcSub sizes all its arrays from these two counts.
            nAnzGeg = 0;
            nAnzGes = m_clGesPunkte.Count;

            // Bereich der Zielpunkte bestimmen ...
            lAnzPktOld = (int)m_clGesPunkte.Count;
            for (i = 0; i < lAnzPktOld; i++)  // bestimmen max/min-Werte im Bearbeitungsgebiet
            {
                if (i == 0)
                {
                    dH_min = m_clGesPunkte[i].m_dKoord.Y; dH_max = m_clGesPunkte[i].m_dKoord.Y;
                    dR_min = m_clGesPunkte[i].m_dKoord.X; dR_max = m_clGesPunkte[i].m_dKoord.X;
                }
                else
                {
                    dH_min = Math.Min(dH_min, m_clGesPunkte[i].m_dKoord.Y); dH_max = Math.Max(dH_max, m_clGesPunkte[i].m_dKoord.Y);
                    dR_min = Math.Min(dR_min, m_clGesPunkte[i].m_dKoord.X); dR_max = Math.Max(dR_max, m_clGesPunkte[i].m_dKoord.X);
                }
            }

            // ... und den Suchradius abziehen/hinzufuegen
            dH_min = dH_min - m_clParam.m_dSrad;
            // For targets spanning Y 0 to 100 and a radius of 25, the accepted band is -25 to 125;
            // with no targets the box is the caller's incoming values widened by the radius.
            dH_max = dH_max + m_clParam.m_dSrad;
            dR_min = dR_min - m_clParam.m_dSrad;
            dR_max = dR_max + m_clParam.m_dSrad;

            // .. und den Bereich entsprechend bestimmen
            for (i = 0; i < m_clPunkte.Count; i++)
            {
                // The same inclusive test appears in CalcInput, which compares its own count with
                // this one.
                if ((m_clPunkte[i].m_dKoord.Y >= dH_min) && (m_clPunkte[i].m_dKoord.Y <= dH_max) && (m_clPunkte[i].m_dKoord.X >= dR_min) && (m_clPunkte[i].m_dKoord.X <= dR_max))
                {
                    nAnzGeg++;
                }
            }
        }

        /// <summary>
        /// Fills the parallel arrays: measured points inside the box first, then all targets after
        /// them, with mix_dat holding the 1-based number of each measured point for messages. It
        /// rejects duplicate measured points, links targets to coinciding measured points through
        /// i_merker, and rejects duplicate targets unless GDT_Exist is true.
        /// </summary>
        internal bool CalcInput(int Anz_geg, int Anz_ges, double[] h_wert, double[] r_wert, double[] z_wert, double[] i_merker, int[] mix_dat, ref double h_min, ref double h_max, ref double r_min, ref double r_max)
        {
            int i, j;
            int i_geg, i_ges;
            int l_doppelt;
            int i_neu;
            string csText;

            PrintMessage(melbeVikRes.IDS_DGMLIB_34138);

            i_geg = 0;
            i_ges = 0;
            i_neu = 1;

            // gesammte Punktewolke (alle Punkte aus der KOO-Datei, i)
            for (i = 0; i < m_clPunkte.Count; i++)
            {
                h_wert[i_geg] = m_clPunkte[i].m_dKoord.Y;
                r_wert[i_geg] = m_clPunkte[i].m_dKoord.X;
                z_wert[i_geg] = m_clPunkte[i].m_dKoord.Z;
                mix_dat[i_geg] = i_neu;
                // Values are written at i_geg before the range test, so a point outside the box is
                // overwritten by the next one: with A inside, B outside and C inside, A lands at 0
                // and C replaces B at 1.
                if ((m_clPunkte[i].m_dKoord.Y >= h_min) && (m_clPunkte[i].m_dKoord.Y <= h_max) && (m_clPunkte[i].m_dKoord.X >= r_min) && (m_clPunkte[i].m_dKoord.X <= r_max))
                {
                    i_geg++; // extra Zaehler fuer einge Variable "i_geg" ist da ...
                }
                i_neu++;
            }
            // zu bestimmende Punkten auflisten (vom Gegebene aus mit arbeiten i_ges)
            for (i = 0; i < m_clGesPunkte.Count; i++)
            {
                // Targets start right after the accepted measured points and get Z = 0 as a
                // placeholder.
                h_wert[i_geg + i_ges] = m_clGesPunkte[i].m_dKoord.Y;
                r_wert[i_geg + i_ges] = m_clGesPunkte[i].m_dKoord.X;
                z_wert[i_geg + i_ges] = 0.0;
                i_ges++;
            }

            // A mismatch with the counts from CalcAnz means the input changed in between, and the
            // run stops.
            if (Anz_geg != i_geg || Anz_ges != i_ges)
            {
                PrintMessage(melbeVikRes.IDS_DGMLIB_34139);
                return (false);
            }

            // gegebene Einzelpunkte pruefen
            if (i_geg > 1)
            {
                // Measured points closer than dGEO_ZWEI_PUNKTE in both X and Y would make the
                // kriging matrix singular, so every such pair is logged and the run stops.
                l_doppelt = 0;
                for (i = 0; i < i_geg - 1; i++)
                {
                    for (j = i + 1; j < i_geg; j++)
                    {
                        if (Math.Abs(h_wert[i] - h_wert[j]) < dGEO_ZWEI_PUNKTE && Math.Abs(r_wert[i] - r_wert[j]) < dGEO_ZWEI_PUNKTE)
                        {
                            csText = string.Format(melbeVikRes.IDS_DGMLIB_34140, mix_dat[i], mix_dat[j]);
                            PrintMessage(csText); // doppelte Punkte protokollieren...
                            l_doppelt++;
                        }
                    }
                }
                if (l_doppelt > 0)
                {
                    csText = string.Format(melbeVikRes.IDS_DGMLIB_34142, l_doppelt);
                    PrintMessage(csText);
                    return (false); // ... und Abbruch
                }
            }

            // mit g-Datei: Punkteindizes bestimmen
            for (i = 0; i < (i_geg + i_ges); i++) // i_merker[] initialisieren;
            {
                // -1 marks "no link"; callers test against -0.99999999 so a stored index of 0
                // still counts as a link.
                i_merker[i] = -1.0;
            }
            for (i = 0; i < i_geg; i++) // uebereinstimmende Punkte merken
            {
                for (j = i_geg; j < i_geg + i_ges; j++)
                {
                    if (Math.Abs(h_wert[i] - h_wert[j]) < dGEO_ZWEI_PUNKTE && Math.Abs(r_wert[i] - r_wert[j]) < dGEO_ZWEI_PUNKTE)
                    {
                        // A measured slot stores its own raw Z and the matching target slot stores
                        // the index of that measured point; CalcSub later copies that Z instead of
                        // estimating it.
                        i_merker[i] = z_wert[i];
                        i_merker[j] = 1.0 * (int)i;
                    }
                }
            }

            // mit G-Datei: Zielpunkte nicht untereinander testen
            if (GDT_Exist())
            {
                // Setting i_ges to 0 skips the target-against-target check below whenever
                // GDT_Exist returns true.
                i_ges = 0;
            }

            // Zielpunkte untereinander auf Gleichheit testen ...
            if (i_ges > 1)
            {
                l_doppelt = 0;
                // Target numbers in the message are 1-based positions within the target list.
                for (i = i_geg; i < i_geg + i_ges - 1; i++)
                {
                    for (j = i + 1; j < i_geg + i_ges; j++)
                    {
                        if (Math.Abs(h_wert[i] - h_wert[j]) < dGEO_ZWEI_PUNKTE && Math.Abs(r_wert[i] - r_wert[j]) < dGEO_ZWEI_PUNKTE)
                        {
                            csText = string.Format(melbeVikRes.IDS_DGMLIB_34141, i - i_geg + 1, j - i_geg + 1);
                            PrintMessage(csText);
                            l_doppelt++;
                        }
                    }
                }
                if (l_doppelt > 0)
                {
                    csText = string.Format(melbeVikRes.IDS_DGMLIB_34142, l_doppelt);
                    PrintMessage(csText);
                    return (false); // ... und bei bis dato aufgetretenen Problemen: Abbruch der Funktion
                }
            }
            return (true);
        }

        /// <summary>
        /// Without bInit, the radius is the grid diagonal from the G-data plus 0.001, provided
        /// GDT_Exist is true and the grid has extent, and the extents are kept in the static
        /// srad_l1 and srad_l2. With bInit, it is recomputed from those stored extents and the
        /// number of targets done so far.
        /// </summary>
        private double CalcVar_srad(bool bInit, int anz)
        { /* minimal Suchradius berechnen */
            double var_srad = m_clParam.m_dSrad;

            if (bInit == false)
            {
                if (GDT_Exist() == false)
                {
                    return (var_srad);
                }
                // Extent of the grid along H and R: spacing times number of intervals.
                srad_l1 = m_clGs.m_dH * (m_clGs.m_nAnzH - 1);
                srad_l2 = m_clGs.m_dR * (m_clGs.m_nAnzR - 1);
                if (srad_l1 <= 0.0 && srad_l2 <= 0.0)
                {
                    return (var_srad);
                }
                var_srad = Math.Sqrt(srad_l1 * srad_l1 + srad_l2 * srad_l2) + 0.001;
            }
            if (bInit == true)
            { // Radius optimal bestimmen
                if (srad_l1 > 0.0 && srad_l2 > 0.0)
                {
                    // While fewer targets than nGEO_GLSYST_MAX are done, the whole grid diagonal
                    // is searched.
                    if (anz < nGEO_GLSYST_MAX)
                    {
                        var_srad = Math.Sqrt(srad_l1 * srad_l1 + srad_l2 * srad_l2) + 0.001;
                    }
                    else
                    {
                        // Otherwise the radius is chosen so a circle holds about 50 points at
                        // density anz / (l1·l2): for a 1000 by 1000 area and 500 points,
                        // sqrt(50·10⁶ / (π·500)) ≈ 178.
                        var_srad = Math.Sqrt(50.0 * srad_l1 * srad_l2 / (Math.PI * anz));
                    }
                }
            }
            // The configured search radius is always an upper bound.
            if (var_srad > m_clParam.m_dSrad)
            {
                var_srad = m_clParam.m_dSrad;
            }
            return (var_srad);
        }

        /// <summary>
        /// Shuffles only the target slots: each target position is swapped with a random target
        /// position in [Anz_geg, Anz_geg + Anz_ges - 1], so measured points keep their places. The
        /// partner of each swap goes into mix_dat so CalcSort can undo the swaps in reverse order.
        /// </summary>
        internal void CalcMix(int Anz_geg, int Anz_ges, double[] h_wert, double[] r_wert, double[] i_merker, int[] mix_dat)
        { /* Datensaetze vermischen */
            int lHlp_j;
            double dHlp_j;

            for (long lHlp_i = Anz_geg; lHlp_i < Anz_geg + Anz_ges; lHlp_i++)
            {
                // The clamps keep the index in range even if the generator returned a value at its
                // boundary.
                lHlp_j = (int)(Anz_geg + Anz_ges * Ecuyer32(0));
                if (lHlp_j < 0)
                    lHlp_j = 0;
                if (lHlp_j > (Anz_geg + Anz_ges - 1))
                    lHlp_j = (Anz_geg + Anz_ges - 1);
                dHlp_j = h_wert[lHlp_i];
                h_wert[lHlp_i] = h_wert[lHlp_j];
                h_wert[lHlp_j] = dHlp_j;
                dHlp_j = r_wert[lHlp_i];
                r_wert[lHlp_i] = r_wert[lHlp_j];
                r_wert[lHlp_j] = dHlp_j;
                dHlp_j = i_merker[lHlp_i];
                i_merker[lHlp_i] = i_merker[lHlp_j];
                i_merker[lHlp_j] = dHlp_j;
                // Z is not swapped because every target still holds its placeholder 0.
                mix_dat[lHlp_i] = lHlp_j; // Wert des konkreten Punktes
            }
        }

        /// <summary>
        /// Sorts the offset from the new point to the reference point into one of eight octants by
        /// the signs of dH and dR and by which of the two is larger. For dH = 5 and dR = 2 the
        /// result is class 1.
        /// </summary>
        internal bool CalcClass(double[] h_wert, double[] r_wert, long RefPkt, long NeuPkt, ref int iClass)
        { /* 2D-Klassenbildung zur Kugelsegmentsuche  (Ergaenzung? Richtung also aktuell und neu) */
            double dH;
            double dR;
            double dAbsH;
            double dAbsR;

            dH = h_wert[RefPkt] - h_wert[NeuPkt];
            dR = r_wert[RefPkt] - r_wert[NeuPkt];
            dAbsH = Math.Abs(dH);
            dAbsR = Math.Abs(dR);

            if (dH > 0.0 && dR >= 0.0 && dAbsH > dAbsR) // Klasse ermitteln
            {
                iClass = 1;
            }
            else if (dH > 0.0 && dR > 0 && dAbsH <= dAbsR)
            {
                iClass = 2;
            }
            else if (dH <= 0.0 && dR > 0 && dAbsH < dAbsR)
            {
                iClass = 3;
            }
            else if (dH < 0.0 && dR > 0 && dAbsH >= dAbsR)
            {
                iClass = 4;
            }
            else if (dH < 0.0 && dR <= 0 && dAbsH > dAbsR)
            {
                iClass = 5;
            }
            else if (dH < 0.0 && dR < 0 && dAbsH <= dAbsR)
            {
                iClass = 6;
            }
            else if (dH >= 0.0 && dR < 0 && dAbsH < dAbsR)
            {
                iClass = 7;
            }
            else if (dH > 0.0 && dR < 0 && dAbsH >= dAbsR)
            {
                iClass = 8;
            }
            else
            {
                // Only a zero offset in both components falls through; CalcPunkte rejects zero
                // distances before calling this.
                PrintMessage(melbeVikRes.IDS_DGMLIB_34143);
                return (false);
            }
            return (true);
        }

        /// <summary>
        /// Finds the most populated octant, scanning all eight from a random start so that ties are
        /// broken at random instead of always favouring class 1.
        /// </summary>
        private void CalcCmax(int[] tagged, ref int iClass)
        { /* Schwerpunkt einer Klasse ermitteln ...*/
            int i, n_start, n_max = 0;

            // A draw of 0.6 gives n_start 4, so classes 5, 6, 7, 8, 1, 2, 3, 4 are scanned in that
            // order.
            n_start = (int)(8.0 * Ecuyer32(0));
            if (n_start < 0)
                n_start = 0;
            if (n_start > 7)
                n_start = 7;
            for (i = 1; i <= 8; i++)  // finde die Klasse, die maximal besetzt ist
            {
                int j = n_start + i;
                if (j > 8)
                {
                    j = j - 8;
                }
                // Strict comparison keeps the first maximum met in the rotated order.
                if (tagged[j] > n_max)
                {
                    n_max = tagged[j];
                    iClass = j;
                }
            }
        }

        /// <summary>
        /// Selects the neighbours of the new point within var_srad and records each one's octant in
        /// c_merker, zero meaning excluded. If more than nGEO_GLSYST_MAX remain, the farthest point
        /// of the fullest octant is dropped repeatedly, which keeps the neighbours spread around
        /// the target. Punkt_nr receives the chosen indices.
        /// </summary>
        internal bool CalcPunkte(int mode, int Anz_geg, double[] h_wert, double[] r_wert, double[] s_wert, double[] i_merker, int NeuPkt, ref int Punkt_anz, int[] Punkt_nr, int[] c_merker, double var_srad)
        { /* vom aktuellen Punkte Distanzen zu allen anderen Punkten errechnen
           * und Distanzvektor als Hilfe fuer die Zusammenstellung des
           * Gleichungssystems verwenden */
            int i, j;
            int Anz_Punkte;
            int iClass = 0;
            int[] tagged = new int[9];
            double sj;

            // nullsetzen des gesamten abgeschnittenen Vektors
            for (i = 0; i <= 8; i++)
            {
                tagged[i] = 0;
            }

            // Modes 1 and 2 search every slot before the new point, including targets already
            // estimated in this run; modes 3 and 4 search only measured points.
            if (mode == 1 || mode == 2)
            {
                Anz_Punkte = NeuPkt;
            }
            else // mode==3||mode==4
            {
                Anz_Punkte = Anz_geg;
            }

            // The first test is a cheap one-sided bound check; the Euclidean test below catches
            // the rest. Targets linked to measured points through i_merker are left out, because
            // their slot already repeats a measured point.
            for (i = 0; i < Anz_Punkte; i++) // Punkt i durch alle Punkte laufen lassen
            {
                // Die Beruecksichtigung von Punkten, die alle vorgebenen Kriterien erfuellen ...
                if ((h_wert[NeuPkt] - h_wert[i]) > var_srad || (r_wert[NeuPkt] - r_wert[i]) > var_srad
                    || (i >= Anz_geg && i_merker[i] > -0.99999999))
                {
                    s_wert[i] = 0.0;
                    c_merker[i] = 0;
                }
                else
                { // ... i.d.Fall Distanz errechnen (ggf. Punkt "i" in Distanzvektor aufnehmen?)
                    // Distance in the H/R plane only; Z plays no part in neighbour selection.
                    s_wert[i] = Math.Sqrt((h_wert[NeuPkt] - h_wert[i]) * (h_wert[NeuPkt] - h_wert[i]) + (r_wert[NeuPkt] - r_wert[i]) * (r_wert[NeuPkt] - r_wert[i]));
                    if (s_wert[i] > var_srad) // uebergrosse Distanzen ausschliessen
                    {
                        s_wert[i] = 0.0;
                        c_merker[i] = 0;
                    }
                    else
                    {
                        // A zero distance means two slots share a location, which would duplicate
                        // a matrix row, so the run stops.
                        if (s_wert[i] <= 0.0)
                        {
                            PrintMessage(melbeVikRes.IDS_DGMLIB_34144);
                            return (false);
                        }
                        if (CalcClass(h_wert, r_wert, i, NeuPkt, ref iClass) == false)
                        {
                            return (false);
                        }
                        c_merker[i] = iClass;
                        // tagged[0] counts all selected neighbours and tagged[1..8] the count per
                        // octant.
                        tagged[0]++;
                        tagged[iClass]++;
                    }
                }// ... Entweder Distanz erstellt ODER Punkt ausgeschlossen ...
            } // ... fuer alle Punkte einen Abstandsvektor errechnen !!!

            while (tagged[0] > nGEO_GLSYST_MAX) // Punkte in Segmente aufteilen
            {                                   // aber maximale Gleichungsanzahl der Kugelsegmente beachten
                CalcCmax(tagged, ref iClass);
                sj = 0.0;
                j = 0;
                for (i = 0; i < Anz_Punkte; i++)
                {
                    // Drops the farthest point of the chosen octant, for example with 53
                    // neighbours three such drops bring the system down to 50.
                    if (s_wert[i] > sj && c_merker[i] == iClass) // finde den Punkt, der am weitesten entfernt liegt UND dessen Segment maximal besetzt ist
                    {
                        sj = s_wert[i];
                        j = i;
                    }
                }
                // and now play ...
                s_wert[j] = 0.0;
                c_merker[j] = 0;
                tagged[0]--;
                tagged[iClass]--;
            }

            // alles Punkte vom Vektor zaehlen ..
            Punkt_anz = 0;
            // Neighbour indices are collected in slot order.
            for (i = 0; i < Anz_Punkte; i++)
            {
                if (c_merker[i] > 0)
                {
                    Punkt_nr[Punkt_anz] = i;
                    Punkt_anz++;
                }
            }
            if (Punkt_anz > nGEO_GLSYST_MAX) // ueberpruefe zum sicher gehen
            { // das in den Teilsystem nicht zu viele Punkt sind (von vors. -> verwirft alle Punkte)
                PrintMessage(melbeVikRes.IDS_DGMLIB_34145);
                return (false);
            }
            return (true);
        }

        /// <summary>
        /// Matrix entry from the correlation model, taking the offset of p2 relative to p1.
        /// </summary>
        internal double CalcCoeff(double[] h_wert, double[] r_wert, long p1, long p2)
        { /* Datensatz des KS erzeugen */
            double dist_h, dist_r;

            dist_h = h_wert[p2] - h_wert[p1]; // Distanz im Hochwert Punkt2 bzgl. Punkt1
            dist_r = r_wert[p2] - r_wert[p1];
            return (GEO_ftools_rho(m_clParam, dist_h, dist_r)); // ihre korrelative Beziehung wird bestimmt
        }

        /// <summary>
        /// Returns 1 minus the dot product of the right-hand side and the solved weights, clamped
        /// to [0, 1]; CalcMatrix uses its square root to scale the random term in the stochastic
        /// modes.
        /// </summary>
        internal double Calc_kv(int mode, int dimen, double[] constants, double[] solution)
        { /* Krigvarianz bestimmen */
            double var_k = 0.0;            // Krigvarianz
            for (int i = 0; i < dimen; i++)
            {
                var_k = var_k + constants[i] * solution[i]; // und erstelle ein D.-Set nach der Formel
            }
            if (var_k < -0.00000001 || var_k > 1.00000001)
            {
                string csText = string.Format(melbeVikRes.IDS_DGMLIB_34146, var_k);
                PrintMessage(csText);
            }
            // Values outside [0, 1] beyond rounding are logged first and then clamped so the
            // square root stays defined.
            if (var_k < 0.0)
            {
                var_k = 0.0;
            }
            if (var_k > 1.0)
            {
                var_k = 1.0;
            }
            return (1.0 - var_k); // gebe Kv zurueck
        }

        /// <summary>
        /// Builds and solves the system for one target: neighbour-to-neighbour correlations on the
        /// left, neighbour-to-target correlations on the right. The estimate is the weighted sum of
        /// the neighbours' Z and is written straight into z_wert, so later targets in modes 1 and 2
        /// can use it as a neighbour.
        /// </summary>
        internal bool CalcMatrix(int mode, double[] h_wert, double[] r_wert, double[] z_wert, int NeuPkt, int Punkt_anz, int[] Punkt_nr)
        { /* Gleichungssystem erstellen ... */
            int local_dim;
            double[,] matrix = new double[nTNArraySize, nTNArraySize]; // Matrix enthaelt den gesamte Koeffizientensatz
            double[] konst = new double[nTNArraySize];
            double[] x = new double[nTNArraySize];
            int nDecompErr;
            double z_calc;
            local_dim = Punkt_anz; // eventuell hoeher ...
            // Koeffizienten aufbauen und und mit der Rhosfunktion vergleichen
            for (int i = 0; i < Punkt_anz; ++i)
            { // Vorbereitung der einzelnen Zelle der Koeffizientensatzmatrix
                for (int j = i; j < Punkt_anz; ++j)
                {
                    if (i == j)
                    {
                        // The diagonal is 1, the model's value at zero offset for a normalised
                        // sill; only the upper triangle is computed, then mirrored.
                        matrix[i, j] = 1.0;
                    }
                    else
                    {
                        matrix[i, j] = CalcCoeff(h_wert, r_wert, Punkt_nr[i], Punkt_nr[j]);
                        matrix[j, i] = matrix[i, j];
                    }
                }
                // Right-hand side: correlation between each neighbour and the target location.
                konst[i] = CalcCoeff(h_wert, r_wert, Punkt_nr[i], NeuPkt);
            }
            // je nach Berechnungsmodus Ergaenzungen verfuegen ...
            if (mode == 2 || mode == 4)
            {
                // Modes 2 and 4 border the matrix with a row and column of ones, a zero corner and
                // a right-hand 1, so the last equation forces the weights to sum to 1. Punkt_anz
                // is at most 50, so the bordered size stays within nTNArraySize.
                ++local_dim;  // Stuetzstellen ergaenzen ...
                if (local_dim > nTNArraySize)
                {
                    PrintMessage(melbeVikRes.IDS_DGMLIB_34147);
                    return (false);
                }
                for (int i = 0; i < Punkt_anz; i++)
                {
                    matrix[i, Punkt_anz] = 1.0;
                    matrix[Punkt_anz, i] = 1.0;
                }
                matrix[Punkt_anz, Punkt_anz] = 0.0;
                konst[Punkt_anz] = 1.0;
            }

            // ... sind alle Koeffitienten festgelegt: Berechne besagtes GS !
            GEO_LDL_decomp(local_dim, matrix, konst, x, out nDecompErr);
            // A failed decomposition leaves z_wert unchanged for this target.
            if (nDecompErr != 0)
            {
                string csText = string.Format(melbeVikRes.IDS_DGMLIB_34148, nDecompErr);
                PrintMessage(csText);
                return (false);
            }

            // ... den Z-Wert errechnen (Berechnungssatz und Box-Muller) und wegschreiben
            z_calc = 0.0;
            // Only the neighbour weights enter the estimate; the extra unknown of the bordered
            // system is not applied to a Z value.
            for (int i = 0; i < Punkt_anz; ++i)
            { // Z.Wert errechnen ...
                z_calc += z_wert[Punkt_nr[i]] * x[i];
            }
            if (mode == 1 || mode == 2)
            {
                // Stochastic modes add a standard normal draw scaled by the square root of the
                // remaining variance, so the value is a simulation rather than the plain weighted
                // mean.
                z_calc += BoxMueller(0) * Math.Sqrt(Calc_kv(mode, local_dim, konst, x)); // ... und die GesamtFkt.hinzuaaddieren
            }
            z_wert[NeuPkt] = z_calc; // schreibe Z.Wert zum fraglichen Punkt in den Z.Wert-Datensatz
            return (true);
        }

        /// <summary>
        /// Undoes CalcMix by replaying its swaps from the last target back to the first; reversing
        /// the order is what restores the original positions, and Z, links and flags travel with
        /// the coordinates.
        /// </summary>
        private void CalcSort(long Anz_geg, long Anz_ges, double[] h_wert, double[] r_wert, double[] z_wert, double[] i_merker, int[] mix_dat, bool[] bCalcOk)
        { /* Inputdatensaetze sortieren */
            // alles sortieren -> von hinten nach vorn !!!
            for (long i = Anz_geg + Anz_ges - 1; i >= Anz_geg; --i)
            {
                // mix_dat[i] is the slot CalcMix swapped with position i.
                long k = mix_dat[i]; // Index des sortierten Datensatzes
                double dHlp = h_wert[i];
                h_wert[i] = h_wert[k];
                h_wert[k] = dHlp;
                dHlp = r_wert[i];
                r_wert[i] = r_wert[k];
                r_wert[k] = dHlp;
                dHlp = z_wert[i];
                z_wert[i] = z_wert[k];
                z_wert[k] = dHlp;
                dHlp = i_merker[i];
                i_merker[i] = i_merker[k];
                i_merker[k] = dHlp;
                bool bHlpZ = bCalcOk[i];
                bCalcOk[i] = bCalcOk[k];
                bCalcOk[k] = bHlpZ;
            }
        }

        /// <summary>
        /// Writes the computed targets to a .clc file next to the target file, one line per target
        /// point whose X and Y equal the slot exactly. Exact equality works because the coordinates
        /// were copied unchanged from m_clGesPunkte; the numbers use the current culture.
        /// </summary>
        internal void Clc_write(int Anz_geg, int Anz_ges, double[] h_wert, double[] r_wert, double[] z_wert)
        { /* speichere berechneten Datensatz */
            StreamWriter FClc;
            string csClc_file, csObjStr;

            csClc_file = Path.ChangeExtension(FileName_GesPkt, ".clc");  // Dateiname eintueten etc....
            FClc = new StreamWriter(csClc_file, false);

            for (long i = Anz_geg; i < Anz_geg + Anz_ges; i++)
            {
                for (int j = 0; j < m_clGesPunkte.Count; j++)
                {
                    // Every matching target point is written, so two target entries at one
                    // location give two lines.
                    if (r_wert[i] == m_clGesPunkte[j].m_dKoord.X && h_wert[i] == m_clGesPunkte[j].m_dKoord.Y)
                    {
                        csObjStr = string.Format("{0,-15}  {1, 15:F3}  {2, 15:F3}  {3, 10:F3}", m_clGesPunkte[j].m_csPunktNr, r_wert[i], h_wert[i], z_wert[i]);
                        FClc.WriteLine(csObjStr); // auf Hochwert folgt der Rechtswert ...
                    }
                }
            }

            FClc.Close(); // file schliessen
            csClc_file = string.Format(melbeVikRes.IDS_DGMLIB_34149, csClc_file);
            PrintMessage(csClc_file);
        }

        /// <summary>
        /// Copies each computed Z and flag back into m_clGesPunkte. The search is circular and
        /// resumes after the last match, so targets in their original order are found in about one
        /// step each; a target without a match is scanned once around and left unchanged.
        /// </summary>
        internal void Clc_result(int Anz_geg, int Anz_ges, double[] h_wert, double[] r_wert, double[] z_wert, bool[] bCalcOk)
        { /* Test, ob Zielpunktliste und Doppelpunkte vorliegen (falls ja, dann Ausgabe auf Berechnungspunkte ...) */

            int j = -1;
            int k = (int)(m_clGesPunkte.Count - 1);

            for (int i = Anz_geg; i < Anz_geg + Anz_ges; i++) // alle Zielpunkte durchgehen
            {
                do // alle Ziel- UND Berechnungspunkte durchgehen
                {
                    // j wraps to 0 after the last entry; k marks where the ring search ends,
                    // initially the last entry and afterwards the last match.
                    ++j;
                    if (j == (int)m_clGesPunkte.Count)
                    {
                        j = 0;
                    }
                    // The flag copied from bCalcOk is true only for targets taken from coinciding
                    // measured points; estimated targets are marked false.
                    if (r_wert[i] == m_clGesPunkte[j].m_dKoord.X && h_wert[i] == m_clGesPunkte[j].m_dKoord.Y) // hebe alle Berechnungspunkte heraus
                    {
                        m_clGesPunkte[j].m_dKoord.Z = z_wert[i]; // und tue die Ergebnisse der Berechnungen dazu 
                        m_clGesPunkte[j].m_bBeruecksichtigen = bCalcOk[i];
                        k = j; // ending-point gefunden -> abbrechen
                        break;
                    }
                } while (j != k);
            }
        }

        /// <summary>
        /// Runs one full estimation in mode 1 to 4: collect points, remove trend, normalise,
        /// estimate each target in turn, then reverse the normalisation and trend and write the
        /// results. Modes 1 and 2 shuffle the targets and add random terms; modes 3 and 4 use
        /// measured points only. It returns false at the first failed step, leaving
        /// GEO_CALCULATION_OK cleared.
        /// </summary>
        internal bool CalcSub(int nMode, bool bSaveToFile)
        {
            double[] r_wert;
            double[] h_wert;
            double var_tbias = 0.0;
            double var_treference = 0.0;
            double var_srad = 0.0;
            int nAnzGeg = 0, nAnzGes = 0;
            double[] z_wert;
            double[] i_merker;
            double[] s_wert;    // Distanzwert-Datensatz
            int[] mix_dat;
            double h_min = 0.0, h_max = 0.0, r_min = 0.0, r_max = 0.0;
            int Punkt_anz = 0;
            int[] Punkt_nr;
            int[] c_merker;
            bool[] bCalcOk;
            bool bOk = false;

            // Status ruecksetzen ...
            m_lGeoStatus &= ~(long)DGM_GeoStatus.GEO_CALCULATION_OK;
            CalcAnz(ref nAnzGeg, ref nAnzGes, ref h_min, ref h_max, ref r_min, ref r_max);
            // Modes 3 and 4 need at least one measured point; modes 1 and 2 can run from random
            // values alone.
            if (nAnzGeg < 1)
            {
                if (nMode == 3 || nMode == 4)
                {
                    PrintMessage(string.Format(melbeVikRes.IDS_DGMLIB_34150, m_csBaseName));
                    return (bOk);
                }
            }

            // Speicher belegen ...
            r_wert = new double[nAnzGeg + nAnzGes];
            // All per-point arrays share the layout measured points first, then targets.
            h_wert = new double[nAnzGeg + nAnzGes];
            z_wert = new double[nAnzGeg + nAnzGes];
            i_merker = new double[nAnzGeg + nAnzGes];
            s_wert = new double[nAnzGeg + nAnzGes];
            mix_dat = new int[nAnzGeg + nAnzGes];
            c_merker = new int[nAnzGeg + nAnzGes];
            Punkt_nr = new int[nGEO_GLSYST_MAX];
            bCalcOk = new bool[nAnzGeg + nAnzGes];
            if (r_wert == null || h_wert == null || z_wert == null || i_merker == null
                || s_wert == null || mix_dat == null || c_merker == null
                || Punkt_nr == null || bCalcOk == null)
            {
                PrintMessage(melbeVikRes.IDS_DGMLIB_34151);
                return (bOk);
            }
            // Punktestatische der einzelnen Koordinaten, Differenz-, Mittel- und Varianzwerte errechnen
            if (CalcInput(nAnzGeg, nAnzGes, h_wert, r_wert, z_wert, i_merker, mix_dat, ref h_min, ref h_max, ref r_min, ref r_max) == false)
            {
                return (bOk);
            }
            // Only the measured slots are detrended; targets hold 0 until estimated, and the trend
            // is added to all slots at the end.
            Trend_Sub(nAnzGeg, h_wert, r_wert, z_wert);
            // originale Punktestatistik errechnen ...
            if ((m_lGeoStatus & (long)DGM_GeoStatus.GEO_TRD_EXIST) == (long)DGM_GeoStatus.GEO_TRD_EXIST)
            {
                // The reference statistics cover every point in m_clPunkte, including points
                // outside the box that CalcInput left out.
                Trend_BvMuS(out var_tbias, out var_treference, 0);
            }
            else
            {
                Pkt_BvMuS(out var_tbias, out var_treference, 0);
            }
            // ... und Daten pruefen
            if (var_treference <= dGEO_EPS)
            {
                // A reference variance at or below dGEO_EPS cannot be used to scale; values near
                // zero and clearly negative ones (for example -1 with fewer than two points) get
                // different messages.
                if (var_treference > -0.00000001)
                {
                    PrintMessage(melbeVikRes.IDS_DGMLIB_34152);
                }
                else
                {
                    PrintMessage(melbeVikRes.IDS_DGMLIB_34153);
                }
                return (bOk);
            }
            // Punktestatistik normieren ... (Determiniertheit gewaehrleisten)
            if (nMode == 3 || nMode == 4 || nAnzGeg < nGEO_TRANS_MIN)
            {
                // The same condition selects the inverse step after estimation, so forward and
                // back transforms always pair up.
                GEO_normierung(nAnzGeg, z_wert, var_tbias, var_treference);
            }
            else
            {
                GEO_trafo(nAnzGeg, z_wert, 0);
            }
            // Punkteverteilung innerhalb des Suchradius bestimmen
            if (nMode == 1 || nMode == 2)
            {
                // Stochastic modes start from the grid-based radius; modes 3 and 4 keep the
                // configured radius.
                var_srad = CalcVar_srad(false, 0);
            }
            else
            {
                var_srad = m_clParam.m_dSrad; // ... nMode == 3 || 4 -> Einzelpunkt Berechnung (keine Mehrfachpunkt)
            }

            // nun wirklich feste nach Ordnung, Tafel und Reihenfolge einer Exper-I-Toolusite ...
            PrintMessage(melbeVikRes.IDS_DGMLIB_34154);
            // Datensaetze vermischen -> Zielpunkte in Gitterstruktur, aber in zufaelliger Folge ...
            if (nMode == 1 || nMode == 2)
            {
                // Visiting targets in random order spreads the simulated values over the area
                // instead of growing them row by row.
                CalcMix(nAnzGeg, nAnzGes, h_wert, r_wert, i_merker, mix_dat);
            }
            // Datensaetze vertauschen -> Zielpunkte in ihrer Gitternetzstruktur ...
            for (long lAktPnktNr = nAnzGeg; lAktPnktNr < nAnzGeg + nAnzGes; lAktPnktNr++)
            {
                // Testvariable (*.clc Steuerdatei) initialisieren ...
                bCalcOk[lAktPnktNr] = false;
                // The loop starts at nAnzGeg, so slot 0 is a target only when no measured point is
                // inside the box; the first value is then a pure standard normal draw.
                if (lAktPnktNr == 0)
                { // erster Durchgang ...
                    PrintMessage(melbeVikRes.IDS_DGMLIB_34155);
                    PrintMessage(string.Format("({0:F2},{1:F2}).", h_wert[lAktPnktNr], r_wert[lAktPnktNr])); // Z.-Datensatz errechnen
                    z_wert[lAktPnktNr] = BoxMueller(0); // Wert errechnen und in den Datensatz schreiben
                }
                else if (i_merker[lAktPnktNr] > -0.99999999)
                { // ist die Position des aktiven Punktes in der Tabelle ???
                    // A target linked to a measured point takes that point's transformed Z and
                    // counts as done.
                    z_wert[lAktPnktNr] = z_wert[(long)i_merker[lAktPnktNr]];  // wird dann von den alten Punkten einfach uebernommen 
                    bCalcOk[lAktPnktNr] = true;
                }
                else
                {
                    // The integer and real divisions agree only when the offset is a multiple of
                    // 100, so the radius is refreshed at targets 0, 100, 200 and so on.
                    if ((lAktPnktNr - nAnzGeg) / 100 == (1.0 * (lAktPnktNr - nAnzGeg)) / 100.0)
                    {
                        if (nMode == 1 || nMode == 2)
                            var_srad = CalcVar_srad(true, (int)(lAktPnktNr - nAnzGeg));  // suchraeume jede Hunderter nach und nach bestimmen
                    }
                    if (CalcPunkte(nMode, nAnzGeg, h_wert, r_wert, s_wert, i_merker, (int)lAktPnktNr, ref Punkt_anz, Punkt_nr, c_merker, var_srad) == false)
                    {
                        return (bOk);
                    }
                    // deterministischen Punkt errechnen ...
                    if (Punkt_anz == 0)
                    {
                        string str = string.Format("({0:F2},{1:F2})", h_wert[lAktPnktNr], r_wert[lAktPnktNr]);
                        if (nMode == 1 || nMode == 2)
                        {
                            // stochastische Gitterpunkt Interpolation
                            PrintMessage(melbeVikRes.IDS_DGMLIB_34156);  // auf der sicheren Seite liegen
                            PrintMessage(str);
                            // With no neighbours a stochastic run draws a standard normal value,
                            // which after the back transform follows the data's own statistics.
                            z_wert[lAktPnktNr] = BoxMueller(0);     // ... dann wird eine Normalverteilt Zufallsvariable eingesetzt-> bekannte Punktestatistik (der anderen Punkte)
                        }
                        else
                        {
                            // gitterpunkt Interpolation (keine Kriging Funktion)
                            PrintMessage(melbeVikRes.IDS_DGMLIB_34157);
                            PrintMessage(str);
                            // Modes 3 and 4 set the transformed value 0, which the linear back
                            // transform turns into the mean.
                            z_wert[lAktPnktNr] = 0.0;             // ... sonst verteilen wir Null
                        }
                    }
                    else
                    {
                        // The return value is not checked; a failed solve keeps the value z_wert
                        // already held for this slot.
                        CalcMatrix(nMode, h_wert, r_wert, z_wert, (int)lAktPnktNr, Punkt_anz, Punkt_nr);
                        // Estimated targets keep the false flag; see Clc_result for how it is
                        // used.
                        bCalcOk[lAktPnktNr] = false;
                    }
                }
            }

            if (nMode == 1 || nMode == 2)
            {
                // Must run before the back transform and Trend_Add, which need coordinates back in
                // their original slots.
                CalcSort(nAnzGeg, nAnzGes, h_wert, r_wert, z_wert, i_merker, mix_dat, bCalcOk); // ... alle Datensaetze mit ihren Hintergrundpkt
                                                                                                // nachtraeglich wieder in genaue Tabellenlage bringen (wie gegeben)
            }

            // huestel Datensaetze rueckwaerts rechnen: transformation
            if (nMode == 3 || nMode == 4 || nAnzGeg < nGEO_TRANS_MIN)
            {
                // Undoes GEO_normierung with the same mean and variance; the anamorphosis branch
                // uses m_vdTrafoPoly2 from the forward call above.
                GEO_ruecktransform(nAnzGeg + nAnzGes, z_wert, var_tbias, var_treference);
            }
            else
            {
                GEO_trafo(nAnzGeg + nAnzGes, z_wert, 1);
            }
            // addiere den Trend wieder drauf (auf die Ausgabepunkte)
            Trend_Add((nAnzGeg + nAnzGes), h_wert, r_wert, z_wert);
            // setze Trendwerte wieder aufs Original -> in der G-Datei versteht man sonst nicht soooo viel, gell?
            if (nAnzGeg > 0)
            {
                // Targets linked to measured points get the raw Z that CalcInput stored before
                // detrending, so coinciding points reproduce the measured value exactly.
                for (long i = nAnzGeg; i < nAnzGeg + nAnzGes; i++)
                {
                    if (i_merker[i] > -0.99999999)
                    {
                        z_wert[i] = i_merker[(long)i_merker[i]];
                    }
                }
            }
            // Datensaetze zum Weiterverarbeiten sichern
            if (bSaveToFile == true)
            {
                // The .clc file is written before the point list is updated; Clc_result below does
                // the update in either case.
                Clc_write(nAnzGeg, nAnzGes, h_wert, r_wert, z_wert);
            }
            // berechnete Gitterpunkte in die Punkteliste schreiben
            Clc_result(nAnzGeg, nAnzGes, h_wert, r_wert, z_wert, bCalcOk);
            // Setting GDT flag 1 here makes GDT_TestFlag return false while GDT_Exist is true.
            m_lGeoStatus |= (long)(DGM_GeoStatus.GEO_CALCULATION_OK);
            // Flag-Test zur Loeschung von Hintergrunddaten
            GDT_SetFlag(1);
            bOk = true;
            return (bOk);
        }

        // ----------------------------------------------------------------------------
        #endregion

        #region BvMuS
        public void BvMuS() // Punktestatistik errechnen
        {
            // Stores mean and variance of the measured Z values and replaces all status flags with
            // GEO_BVMUS.
            BvMuS(out m_dMittel, out m_dStdabw);
            m_lGeoStatus = (long)DGM_GeoStatus.GEO_BVMUS;  // Flag-Setzen fuer BvMuS
        } // ------------------ ende BvMuS (ohne Paramerliste)

        /// <summary>
        /// One pass collects the sum and sum of squares; with no points the mean is 0/0 and
        /// therefore NaN, and with one point the variance output is -1.
        /// </summary>
        public void BvMuS(out double dMittel_z, out double dStdabw_z)
        { // arithmetischen Mittelwert fuer die z-Datensaetze bestimmen ...
            double qj = 0.0;
            double qjj = 0.0;
            for (int i = 0; i < m_clPunkte.Count; i++)
            {
                qj = qj + m_clPunkte[i].m_dKoord.Z;
                qjj = qjj + m_clPunkte[i].m_dKoord.Z * m_clPunkte[i].m_dKoord.Z;
            }
            dMittel_z = qj / m_clPunkte.Count;
            // ... und die Varianzen berechnen
            if (m_clPunkte.Count > 1)
            {
                dStdabw_z = GEO_Varianz(m_clPunkte.Count, qj, qjj);
            }
            else
            {
                dStdabw_z = -1.0;
            }
        } // ----------------- ende BvMuS (mit ParameterListe) */

        private void Pkt_BvMuS(out double Mit_z, out double Str_z, int nMode)
        { // Mittelwerte fuer die z-Datensaetze und Variabilitaetsmasse bestimmen
            // An empty list gives mean 0 and variance 1, which lets the calling normalisation run
            // as a no-op scaling.
            if (nMode == 0 && m_clPunkte.Count <= 0 || nMode == 1 && m_clGesPunkte.Count <= 0)
            {
                Mit_z = 0.0;
                Str_z = 1.0; // Wert bedeutet "Fehler"-Analyse !
                return;
            }
            int i;
            double dZ;
            double sum_z, sum_z2;
            sum_z = 0.0;
            sum_z2 = 0.0;

            if (nMode == 0) // Analyse der Daten
            {
                for (i = 0; i < m_clPunkte.Count; i++)
                {
                    dZ = m_clPunkte[i].m_dKoord.Z;
                    sum_z = sum_z + dZ;
                    sum_z2 = sum_z2 + dZ * dZ;

                }
                Mit_z = sum_z / m_clPunkte.Count;
                if (m_clPunkte.Count > 1)
                {
                    Str_z = GEO_Varianz(m_clPunkte.Count, sum_z, sum_z2);
                }
                else
                {
                    Str_z = -1.0;
                }
            }
            else // nMode == 1 -> Analyse der Ziel-Datei
            {
                for (i = 0; i < m_clGesPunkte.Count; i++)
                {
                    dZ = m_clGesPunkte[i].m_dKoord.Z;
                    sum_z = sum_z + dZ;
                    sum_z2 = sum_z2 + dZ * dZ;
                }
                Mit_z = sum_z / m_clGesPunkte.Count;
                if (m_clGesPunkte.Count > 1)
                {
                    Str_z = GEO_Varianz(m_clGesPunkte.Count, sum_z, sum_z2);
                }
                else
                {
                    Str_z = -1.0;
                }
            }
        }
        #endregion


        #region TrendRoutinen
        /// <summary>
        /// Solves a symmetric system through an LDLᵀ factorisation using only the lower triangle
        /// and diagonal: L goes to acFactorLT with an implied unit diagonal and D to
        /// afDiagElements. For [[4,2],[2,3]] and b = (2,1): D = (4, 2), L10 = 0.5, forward gives
        /// (2, 0), division gives (0.5, 0), and back substitution x = (0.5, 0).
        /// </summary>
        internal void GEO_LDL_decomp(int nDimen, double[,] Coefficients, double[] Constants, double[] Solution, out int nError)
        { /* Liefert genau eine Loesung fuer eine symmetr. MAtrix (D-Set)
           * Dabei handelt es sich um einen in der Geodaesie mehr oder weniger
           * ueblichen Algorithmus zur Auffoesung von GS
           * Papo, Joff, Schek: Numerische Probleme in der Ausgleichung
           * Hochschule der Bundeswehr Muenchen, 1985 */
            int nFactorDim, j, k, m;
            double dFactorLT, dAbsValueOfDiag;
            double[,] acFactorLT = new double[nTNArraySize, nTNArraySize];
            double[,] acLowTriaMatrix = new double[nTNArraySize, nTNArraySize];
            double[] afDiagElements = new double[nTNArraySize];
            double[] afConstVector = new double[nTNArraySize];
            double[] afTrigCal = new double[nTNArraySize];

            nError = 0;                  // Initialisierung 

            // Error 1 means no equations; error 2 means a pivot below dTNNearlyZero, and the
            // callers then shrink or give up on the system.
            if (nDimen < 1)              // Pr. ob Dimension bekannt
            {
                nError = 1;
                return;
            }
            else if (nDimen == 1)        // Loesung erstellen
            {
                if (Math.Abs(Coefficients[0, 0]) < dTNNearlyZero)
                {
                    nError = 2;
                    return;
                }
                else
                {
                    Solution[0] = Constants[0] / Coefficients[0, 0];
                    return;
                }
            }

            for (j = 0; j < nDimen; j++) // fuelle kanonische Matrizen mit den Werten der uebergebenen ...
            {
                for (k = 0; k < nDimen; k++) // ... symetrischen Koeffizientenmatrix
                {
                    acLowTriaMatrix[j, k] = Coefficients[j, k]; // diese Matrix enthaelt den gefuellten Bereich
                }                                            // retourniert den gefuellten Bereich
            }
            // Row by row: each earlier column j yields the factor L[row,j] = current value / D[j],
            // and the remaining entries of the row are reduced with it before the new diagonal is
            // taken.
            for (nFactorDim = 0; nFactorDim < nDimen; nFactorDim++) // Cholesky Dekomposition der gefuelltenMatrix
            {
                for (j = 0; j < nFactorDim; j++)
                {
                    dFactorLT = acLowTriaMatrix[nFactorDim, j];
                    acFactorLT[nFactorDim, j] = dFactorLT / afDiagElements[j];
                    for (k = j + 1; k <= nFactorDim; k++)
                    {
                        acLowTriaMatrix[nFactorDim, k] = acLowTriaMatrix[nFactorDim, k] - dFactorLT * acFactorLT[k, j];
                    }
                }
                afDiagElements[nFactorDim] = acLowTriaMatrix[nFactorDim, nFactorDim];
                dAbsValueOfDiag = Math.Abs(afDiagElements[nFactorDim]);
                if (dAbsValueOfDiag < dTNNearlyZero) // Fehlercode !!
                {
                    nError = 2;
                    return;
                }
            }
            // Forward substitution with the unit lower triangle L.
            for (nFactorDim = 0; nFactorDim < nDimen; nFactorDim++) // Vorwaertseinsetzen
            {
                afConstVector[nFactorDim] = Constants[nFactorDim];
                for (j = 0; j < nFactorDim; j++)
                {
                    afConstVector[nFactorDim] = afConstVector[nFactorDim] - acFactorLT[nFactorDim, j] * afConstVector[j];
                }
            }
            // Divides by D to complete the solve of D·Lᵀ·x.
            for (nFactorDim = 0; nFactorDim < nDimen; nFactorDim++)
            {
                afTrigCal[nFactorDim] = afConstVector[nFactorDim] / afDiagElements[nFactorDim];
            }

            // Back substitution with Lᵀ from the last unknown upward.
            for (nFactorDim = 0; nFactorDim < nDimen; nFactorDim++) // Rueckwaertseinsetzen
            {
                m = nDimen - 1 - nFactorDim;
                Solution[m] = afTrigCal[m];
                for (j = m + 1; j < nDimen; j++)
                {
                    Solution[m] = Solution[m] - acFactorLT[j, m] * Solution[j];
                }
            }
        }
        ////**************************************************************************

        internal void GEO_normierung(int Anzahl, double[] Vektor, double Miwe, double Streu)
        { // normierung
            // Centres on the mean and divides by the square root of the variance Streu: mean 10
            // and variance 4 turn 14 into 2. Values that equal the mean stay 0 with no scaling.
            for (int i = 0; i < Anzahl; i++)
            {
                Vektor[i] = Vektor[i] - Miwe;
                if (Vektor[i] != 0.0 && Streu > 0.0)
                {
                    Vektor[i] = Vektor[i] * Math.Sqrt(1.0 / Streu);
                }
            }
        }

        /// <summary>
        /// Inverse of GEO_normierung, applied by CalcSub to measured and target slots alike.
        /// </summary>
        private void GEO_ruecktransform(int Anzahl, double[] Vektor, double Miwe, double Streu)
        { // ruecktransformation
            for (int i = 0; i < Anzahl; ++i)
            {
                if (Vektor[i] != 0.0 && Streu > 0.0)
                {
                    Vektor[i] = Vektor[i] * Math.Sqrt(Streu);
                }
                Vektor[i] = Vektor[i] + Miwe;
            }
        }

        /* Proceduren zu Transformation zur Standardnormalverlung
         * nach der Methode der kleinsten Quadrate, vgl. L.Fahrmeir u.o
         * Multivariate statistische Verfahren, de Gruyter, Berlin, 1984) */
        private double GEO_gauss_dichte(double x)
        { // Standard-Normalverteilungsdichtefunktion
            // Standard normal density; GEO_trafo_calc integrates it numerically.
            return (Math.Exp(x * x / -2.0) / Math.Sqrt(2.0 * Math.PI));
        }

        /// <summary>
        /// Builds the empirical cumulative distribution of the values: sorts a copy, merges equal
        /// values into classes with their relative frequency, adds a class below and above, and
        /// accumulates the frequencies into plotting positions. It fails when all values are equal,
        /// since fewer than two classes leave no spacing for the outer classes.
        /// </summary>
        public bool GEO_trafo_poly_1(int Anzahl, double[] Vektor, ref int lKlas, ref double[] ppVektor, ref double[] ppKl_x, ref double[] ppKl_y)
        {
            double[] pWert = null;
            double[] pKl_x = null;
            double[] pKl_y = null;
            double dHlp = 0.0;

            int i, j, n;

            ppVektor = null;
            ppKl_x = null;
            ppKl_y = null;
            lKlas = 0;

            // Sortierung des Vektors (wie PC-SIT)
            pWert = new double[Anzahl];
            if (pWert == null)
            {
                return (false);
            }
            for (i = 0; i < Anzahl; ++i)
            {
                pWert[i] = Vektor[i];
            }
            // Bubble sort on the copy; it stops early after a pass without swaps.
            for (i = 1; i < Anzahl; ++i)
            {
                j = 0;
                for (n = 0; n < (Anzahl - i); ++n)
                {
                    if (pWert[n] > pWert[n + 1])
                    {
                        dHlp = pWert[n];
                        pWert[n] = pWert[n + 1];
                        pWert[n + 1] = dHlp;
                        j = 1;
                    }
                }
                if (j == 0 || i == Anzahl - 1)
                {
                    break;
                }
            }
            //!!!relevante Klassenzahl bestimmen !!!
            n = Anzahl;
            // n ends as the number of distinct values; for 1, 1, 3, 5 it is 3.
            for (i = 0; i < Anzahl - 1; ++i)
            {
                if (pWert[i] == pWert[i + 1])
                {
                    n--;
                }
            }

            //Speicher belegen..... (neue Feldgroesse!!!)
            pKl_x = new double[n + 2];
            pKl_y = new double[n + 2];
            if (pKl_x == null || pKl_y == null)
            {
                pWert = null;
                pKl_x = null;
                pKl_y = null;
                return (false);
            }

            //Klasse mit eigentlichen Werten besetzen.....
            j = 1;
            // Class slots 1..n take the distinct values with their share of the count, duplicates
            // adding to the previous slot.
            for (i = 0; i < Anzahl; ++i)
            {
                if (i == 0)
                {
                    pKl_x[j] = pWert[i];
                    pKl_y[j] = 1.0 / (1.0 * Anzahl);
                    j++;
                }
                else if (pWert[i] == pWert[i - 1])
                {
                    pKl_y[j - 1] += 1.0 / (1.0 * Anzahl);
                }
                else
                {
                    pKl_x[j] = pWert[i];
                    pKl_y[j] = 1.0 / (1.0 * Anzahl);
                    j++;
                }
            }
            if (j != n + 1)
            {
                pWert = null;
                pKl_x = null;
                pKl_y = null;
                return (false);
            }

            //Klasse mit Wert 0 und 1 besetzen...
            if (n > 1)
            {
                // Outer classes sit half a spacing beyond the ends with probabilities 0 and 1: for
                // x = 1, 3, 5 they are 0 and 6.
                pKl_x[0] = pKl_x[1] - (pKl_x[2] - pKl_x[1]) / 2.0;
                pKl_y[0] = 0.0;
                pKl_x[n + 1] = pKl_x[n] + (pKl_x[n] - pKl_x[n - 1]) / 2.0;
                pKl_y[n + 1] = 1.0;
            }
            else
            {
                pWert = null;
                pKl_x = null;
                pKl_y = null;
                return (false);
            }

            // Klassen normieren
            dHlp = -1.0 / (2.0 * Anzahl);
            // Starting at -1/(2N) turns frequencies into positions centred on each step: for 1, 1,
            // 3, 5 (N = 4, shares 0.5, 0.25, 0.25) the classes get 0.375, 0.625 and 0.875.
            for (i = 1; i <= n; ++i)
            {
                dHlp += pKl_y[i];
                pKl_y[i] = dHlp;
            }

            // Zeiger richtig aufsetzen ...
            ppVektor = pWert;
            ppKl_x = pKl_x;
            ppKl_y = pKl_y;
            lKlas = n;
            return (true);
        }

        /// <summary>
        /// Fits two least-squares polynomials over the class table from GEO_trafo_poly_1: poly1
        /// maps a value to its cumulative probability in the basis built by the three-term
        /// recursion, and poly2 maps the probability back to the value as a power series. The order
        /// is at most 20 and at most the class count, and is lowered until the normal equations can
        /// be factorised.
        /// </summary>
        internal bool GEO_trafo_poly(int Anzahl, double[] Vektor, double[] poly1, double[] poly2)
        {
            int i, j;
            int sSlosys, sMaxacc;
            double[,] matrix = new double[nTNArraySize, nTNArraySize];
            double[] konst = new double[nTNArraySize];
            double[] solution = new double[nTNArraySize];
            int n_kl = 0;
            double lgwfkt_i, lgwfkt_j;
            double sum;
            double[] pWert = null;
            double[] pKl_x = null;
            double[] pKl_y = null;
            int nError;
            double[] pHlp = null;   // polynome Funktion
            int nSysSize;
            double[] legwert = new double[nGEOSTAT_HERMIT_MAX];
            int nAktIndex;

            // 1: Sortierung und Klassenbildung der z-Werte
            if (GEO_trafo_poly_1(Anzahl, Vektor, ref n_kl, ref pWert, ref pKl_x, ref pKl_y) == false)
            {
                return (false);
            }

            // 2: Loesunsvariablen festlegen...
            sMaxacc = 20; // maxacc ... maximal moegliche Ordnung -> Ordnung deselben !!!!
            // With 12 distinct values the order is 12; with 40 it stays at 20.
            if (sMaxacc > n_kl)
            {
                sMaxacc = n_kl;
            }

            // 3: StartMatrix aufbauen
            for (j = 0; j < sMaxacc; j++)
            {
                for (i = j; i < sMaxacc; i++)
                {
                    matrix[j, i] = 0.0;
                }
                konst[j] = 0.0;
            }
            // The sums include both outer classes, slots 0 and n_kl + 1, so the fit is pinned at
            // probabilities 0 and 1.
            for (i = 0; i <= n_kl + 1; i++)
            {
                lgwfkt_i = 1.0;
                legwert[0] = 1;
                legwert[1] = -(pKl_x[i]);
                // Same recursion as GEO_trafo_calc, so the fitted coefficients match the basis
                // evaluated there.
                for (nAktIndex = 2; nAktIndex < sMaxacc; nAktIndex++)
                {
                    legwert[nAktIndex] = (-(pKl_x[i])) * legwert[nAktIndex - 1] / Math.Sqrt(nAktIndex * 1.0) - Math.Sqrt((1.0 * nAktIndex - 1.0) / (1.0 * nAktIndex)) * legwert[nAktIndex - 2];
                }
                // im Gleichungssystem matrix aufsetzen
                for (j = 0; j < sMaxacc; j++)
                {
                    lgwfkt_j = legwert[j];
                    for (nAktIndex = j; nAktIndex < sMaxacc; nAktIndex++)
                    {
                        lgwfkt_i = legwert[nAktIndex];
                        matrix[j, nAktIndex] = matrix[j, nAktIndex] + (lgwfkt_i * lgwfkt_j);  
                    }
                    konst[j] = konst[j] + (pKl_y[i] * legwert[j]);
                }
            }
            for (j = 0; j < sMaxacc; j++)
            {
                for (nAktIndex = j; nAktIndex < sMaxacc; nAktIndex++)
                {
                    if (nAktIndex > j)
                    {
                        matrix[nAktIndex, j] = matrix[j, nAktIndex];
                    }
                }
            }

            // 4: Hermitsche Polynome ueber LGK bestimmen ..
            sSlosys = sMaxacc + 1;

            // The order drops by one after each singular factorisation; only a failure at order 1
            // ends the method with false.
            do
            {
                --sSlosys;
                GEO_LDL_decomp(sSlosys, matrix, konst, solution, out nError);
            } while (nError == 2 && sSlosys > 1);

            if (nError != 0)
            { // handel' dir einen Fehler erfunden
                return (false);
            }

            // Unused higher coefficients are zeroed so GEO_trafo_calc can always evaluate all 20
            // terms.
            for (j = 0; j < sSlosys; j++)
            {
                poly1[j] = solution[j];
            }
            for (j = sSlosys; j < 20; j++)
            {
                poly1[j] = 0.0;
            }

            sMaxacc = 20;
            if (sMaxacc > n_kl)
            {
                sMaxacc = n_kl;
            }

            // The power-series normal equations need sums of y powers up to 2m - 2, hence 2m - 1
            // entries.
            nSysSize = 2 * sMaxacc - 1;
            pHlp = new double[nSysSize];
            if (pHlp == null)
            {
                return (false);
            }
            for (j = 0; j < nSysSize; j++)
            {
                pHlp[j] = 0.0;
            }

            for (j = 0; j < sMaxacc; j++)
            {
                konst[j] = 0.0;
            }

            // pHlp[j] accumulates Σ y^j and konst[j] accumulates Σ x·y^j over all classes.
            for (i = 0; i <= n_kl + 1; i++)
            {
                sum = 1;
                for (j = 0; j < nSysSize; j++)
                {
                    pHlp[j] = pHlp[j] + sum;
                    if (j < sMaxacc)
                    {
                        konst[j] = konst[j] + (sum * pKl_x[i]);
                    }
                    sum = sum * pKl_y[i];
                }
            }

            // The matrix is the Hankel form of the power sums, entry [j, i] = Σ y^(i+j).
            for (j = 0; j < sMaxacc; j++)
            {
                for (i = j; i < sMaxacc; i++)
                {
                    matrix[j, i] = pHlp[i + j];
                    if (i > j)
                    {
                        matrix[i, j] = matrix[j, i];
                    }
                }
            }

            n_kl = sMaxacc + 1;
            // The same order reduction as for poly1, done separately, so poly2 can end with fewer
            // terms.
            do
            {
                --n_kl;
                GEO_LDL_decomp(n_kl, matrix, konst, solution, out nError);
            } while (nError == 2 && n_kl > 1);
            if (nError != 0)
            {
                return (false);
            }

            for (j = 0; j < n_kl; j++)
            {
                poly2[j] = solution[j];
            }
            for (j = n_kl; j < 20; j++)
            {
                poly2[j] = 0.0;
            }

            return (true);
        }

        /// <summary>
        /// Dir 0 maps each value through poly1 to a probability and then to a standard normal
        /// score; Dir 1 maps a score to its probability and then through poly2 back to the original
        /// scale. The normal distribution is handled by stepwise midpoint integration of the
        /// density in steps of 0.001, saturating at a score of 3.
        /// </summary>
        internal void GEO_trafo_calc(int Anzahl, double[] Vektor, double[] polynom, int Dir)
        { // rechnet z-Werte in Baumeister Funktion
            int i;
            double x_wert;
            double[] legwert = new double[nGEOSTAT_HERMIT_MAX]; // hermitesches Polynom
            double t_wert = 0.0;
            double ko;
            double s;
            double sum;

            for (i = 0; i < Anzahl; i++)
            {
                // The basis values are rebuilt for every point from its own value.
                if (Dir == 0)
                {
                    // hermitsche Polynome berechnen
                    // aktuellen Eintrag im Index ...
                    // 1. Element wird besonders behandelt (Orthogonalfkt.
                    legwert[0] = 1;
                    // alle anderen Indizes ...
                    legwert[1] = -Vektor[i];
                    for (int nAktIndex = 2; nAktIndex < nGEOSTAT_HERMIT_MAX; nAktIndex++) // im Prinzip eine Klenshaw-Tafel ...
                    {
                        legwert[nAktIndex] = (-Vektor[i]) * legwert[nAktIndex - 1] / Math.Sqrt(nAktIndex * 1.0)
                                          - Math.Sqrt((1.0 * nAktIndex - 1.0) / (1.0 * nAktIndex)) * legwert[nAktIndex - 2];
                    }

                    // Ergebnis der Polynommultiplikation ...
                    s = 0.0;
                    for (int nAktIndex = 0; nAktIndex < nGEOSTAT_HERMIT_MAX; nAktIndex++)
                    {
                        s = s + (polynom[nAktIndex] * legwert[nAktIndex]);
                    }
                    // an Extremwerten festhaengen ...
                    if (s < 0.0)
                    {
                        s = 0.0;
                    }
                    if (s > 1.0)
                    {
                        s = 1.0;
                    }

                    // The probability is clamped to [0, 1] before inversion because the fitted
                    // polynomial can overshoot.
                    Vektor[i] = s;    // ... dann Wert in den Arbeitsvektor zurueck speichern
                    x_wert = Vektor[i];

                    // The inversion works on the upper half; 0.3 is handled as 0.7 and the sign
                    // restored afterwards.
                    if (x_wert < 0.5)
                    {
                        x_wert = 1.0 - x_wert;
                    }

                    // Probabilities from 0.999 upward map straight to score 3, the same saturation
                    // Dir 1 uses.
                    if (x_wert >= 0.999)
                    {
                        ko = 3.0;
                    }
                    else
                    {
                        //Tabelle
                        sum = 0.5;
                        t_wert = 0.0;
                        // Integrates from 0.5 until the target probability is reached; for 0.7
                        // this stops near t = 0.525, so a probability of 0.3 ends as about -0.525.
                        while (sum < x_wert)
                        {
                            t_wert = t_wert + .001;
                            sum = sum + GEO_gauss_dichte(t_wert - 0.0005) / 1000.0;
                        }
                        ko = t_wert;
                    }

                    if (Vektor[i] < 0.5)
                    {
                        ko = -1.0 * ko;
                    }

                    Vektor[i] = ko;
                }
                else
                {
                    // The score's absolute value is converted to a probability first; the sign is
                    // handled by mirroring.
                    x_wert = Math.Abs(Vektor[i]);

                    if (x_wert >= 3.0)
                    {
                        ko = 0.999;
                    }
                    else
                    {
                        //Tabelle
                        sum = 0.5;
                        t_wert = 0.0;
                        // Integrates the density from 0 to the score; score 0 gives 0.5 without
                        // any steps.
                        while (t_wert < x_wert)
                        {
                            t_wert = t_wert + .001;
                            sum = sum + GEO_gauss_dichte(t_wert - 0.0005) / 1000.0;
                        }
                        ko = sum;
                    }

                    // Negative scores use the symmetry P(-z) = 1 - P(z).
                    if (Vektor[i] < 0.0)
                    {
                        ko = 1.0 - ko;
                    }

                    Vektor[i] = ko;

                    x_wert = 1.0;
                    s = 0.0;
                    // poly2 is a plain power series in the probability, evaluated over all 20
                    // coefficients.
                    for (int nAktIndex = 0; nAktIndex < 20; nAktIndex++)
                    {
                        s = s + (polynom[nAktIndex] * x_wert);
                        x_wert = x_wert * Vektor[i];
                    }
                    Vektor[i] = s;    /* speichert das Ergebnis zurueck */
                }
            }
        }

        /// <summary>
        /// Dir 0 fits both polynomials from the values passed and transforms them forward; poly2
        /// aliases m_vdTrafoPoly2, so the back transform polynomial stays in the field. Dir 1 uses
        /// that stored polynomial, which is why a forward call must come first.
        /// </summary>
        internal void GEO_trafo(int Anzahl, double[] Vektor, int Dir)
        { // allg. Trafo-Proceduren
            double[] poly1 = new double[nGEOSTAT_HERMIT_MAX];
            double[] poly2 = m_vdTrafoPoly2;

            if (Dir == 0)
            { // ... transformiere den grauslichen Wertesatz
                GEO_trafo_poly(Anzahl, Vektor, poly1, poly2);  // ... en mit (zwei, die sich ergaenzende) polynome Gleichungssysteme
                GEO_trafo_calc(Anzahl, Vektor, poly1, Dir); // und setzte die Einzelwerte zueinander in Verhaeltnis
            }
            else // ... maches wieder rueckgaengig
            {
                GEO_trafo_calc(Anzahl, Vektor, poly2, Dir);
            }
        }


        // Krigmodul
        public int GEO_Korr(int verf, bool bTrend, bool bTrans, bool bCutoff_yn, int aclass, int korr_min, double breite, double cutoff)
        {
            // Builds the empirical correlation of the measured points: optionally detrends,
            // anamorphoses or cuts them to an indicator, then lets Kalc_Rho accumulate pair
            // statistics per distance class and write the log. It returns 0 with no usable points
            // and 1 after the analysis.
            if (CountPoints <= 0)
            {
                return (0);
            }

            // Only the first CountPoints entries are read, which leaves out the identical points
            // at the tail of the list.
            int anz_geg = (int)CountPoints;
            int full = 0;
            int klass_ist = 0;
            int[,] anz = null;
            double[] h_wert = new double[anz_geg], r_wert = new double[anz_geg], z_wert = new double[anz_geg];
            double[,] sumi = null, sumj = null, sumi2 = null, sumj2 = null, sumij = null, rho = null;

            if (h_wert == null || r_wert == null || z_wert == null)
            {
                return (-1);
            }

            for (int i = 0; i < anz_geg; i++)
            {
                r_wert[i] = m_clPunkte[i].Koordinaten.X;
                h_wert[i] = m_clPunkte[i].Koordinaten.Y;
                z_wert[i] = m_clPunkte[i].Koordinaten.Z;
            }

            // Methods up to 3 use one column of distance classes; higher methods use 2·aclass - 1
            // columns for signed H offsets.
            int liMaxIndex = ((verf <= 3) ? 1 : (2 * aclass - 1));
            anz = new int[aclass, liMaxIndex];
            sumi = new double[aclass, liMaxIndex];
            sumj = new double[aclass, liMaxIndex];
            sumi2 = new double[aclass, liMaxIndex];
            sumj2 = new double[aclass, liMaxIndex];
            sumij = new double[aclass, liMaxIndex];
            rho = new double[aclass, liMaxIndex];
            if (anz == null || sumi == null || sumj == null || sumi2 == null || sumj2 == null || sumij == null || rho == null)
            {
                return (-1);
            }

            // Trend_Sub is a no-op unless a trend exists, so bTrend only has an effect after
            // Trend_Sch, Trend_Opti or Trend_Load.
            if (bTrend == true)
            { // ... den Trend aus den Daten rausrechnen, wenn's denn angefordert ist
                Trend_Sub(anz_geg, h_wert, r_wert, z_wert);
            }
            if (bTrans == true)
            { // ... die Trafo (Normierung bei kleiner Punktzahl zwingend vorgeschrieben) rechnen, sofern auch hier unselige Einstellungen erfolgt sind ...
                GEO_trafo(anz_geg, z_wert, 0);
            }
            if (bCutoff_yn == true)
            { // ... oder je nachdem oberflaechenGraphiken kalkulatorisch handlebar machen ....
                // The indicator replaces each value by 1 at or below the cutoff and 0 above it.
                Kalc_Cutoff(anz_geg, cutoff, z_wert);
            }
            // und jetzt die Parameter der Korrelationsfunktion berechnen ...
            Kalc_Rho(verf, bTrend ? 2 : 1, bTrans, bCutoff_yn, ref full, aclass, anz_geg, korr_min, ref klass_ist, anz, breite, cutoff, h_wert, r_wert, z_wert, sumi, sumj, sumi2, sumj2, sumij, rho);
            // jetzt testen, was als weiterverarbeitbare Funktion festgeschrieben wird ...
            Kalc_Sgs(verf, full, klass_ist, aclass, breite, rho);
            return (1);
        }

        // Ordnung der Trendanalyse bestimmen
        internal int Trend_Ordn()
        {
            // The order is the highest degree with a nonzero coefficient, and the result is stored
            // in m_clTrend.m_nOrdnung.
            int lTrdOrdn;
            double[] dA = m_clTrend.m_vdA;

            lTrdOrdn = 3;
            // Coefficients 6-9 are cubic, 3-5 quadratic and 1-2 linear; with only A[0], A[1] and
            // A[2] nonzero the order is 1, and with only A[0] it is 0.
            if ((dA[9] == 0.0) && (dA[8] == 0.0) && (dA[7] == 0.0) && (dA[6] == 0.0))
            {
                lTrdOrdn--;
                if ((dA[5] == 0.0) && (dA[4] == 0.0) && (dA[3] == 0.0))
                {
                    lTrdOrdn--;
                    if ((dA[2] == 0.0) && (dA[1] == 0.0))
                    {
                        lTrdOrdn--;
                    }
                } // if
            } // if
            m_clTrend.m_nOrdnung = lTrdOrdn;

            return (lTrdOrdn);
        }

        // Mittelwert und Varianz nach Anwendung des Trends
        public void Trend_BvMuS()
        {
            // Fills the trend statistics fields with the mean and variance of the measured
            // residuals.
            Trend_BvMuS(out m_dMittelTrd, out m_dStdabwTrd, 0);
        }

        internal void Trend_BvMuS(out double Mit_z, out double Str_z, int nMode)
        {
            // Returns mean 0 and variance 1 when the chosen list is empty or no trend exists, the
            // same fallback as Pkt_BvMuS.
            if ((nMode == 0 && m_clPunkte.Count <= 0) || ((nMode == 1 && m_clGesPunkte.Count <= 0) || Trend_Missing()))
            {
                Mit_z = 0.0;
                Str_z = 1.0;
                return;
            }

            int i;
            double r, h, z;
            double sum_z = 0.0;
            double sum_z2 = 0.0;

            if (nMode == 0) // Analyse der Punkt-Datei
            {
                for (i = 0; i < m_clPunkte.Count; i++)
                {
                    r = m_clPunkte[i].m_dKoord.X;
                    h = m_clPunkte[i].m_dKoord.Y;
                    z = m_clPunkte[i].m_dKoord.Z;
                    // The residual subtracts the trend surface with h as Y and r as X, exactly as
                    // Trend_Sub does.
                    z = (z - m_clTrend.m_vdA[0] - h * m_clTrend.m_vdA[1] - r * m_clTrend.m_vdA[2] - h * h * m_clTrend.m_vdA[3]
                        - h * r * m_clTrend.m_vdA[4] - r * r * m_clTrend.m_vdA[5] - h * h * h * m_clTrend.m_vdA[6] - h * h * r * m_clTrend.m_vdA[7]
                        - h * r * r * m_clTrend.m_vdA[8] - r * r * r * m_clTrend.m_vdA[9]);
                    sum_z += z;
                    sum_z2 += z * z;
                } // for i
                Mit_z = sum_z / m_clPunkte.Count;
                if (m_clPunkte.Count > 1)
                {
                    Str_z = GEO_Varianz(m_clPunkte.Count, sum_z, sum_z2);  // z.z.t. Varianz !
                }
                else
                {
                    Str_z = -1.0;
                } // if
            }
            else // Analyse der Gittpunkt-Datei
            {
                for (i = 0; i < m_clGesPunkte.Count; i++)
                {
                    r = m_clGesPunkte[i].m_dKoord.X;
                    h = m_clGesPunkte[i].m_dKoord.Y;
                    z = m_clGesPunkte[i].m_dKoord.Z;
                    z = (z - m_clTrend.m_vdA[0] - h * m_clTrend.m_vdA[1] - r * m_clTrend.m_vdA[2] - h * h * m_clTrend.m_vdA[3]
                        - h * r * m_clTrend.m_vdA[4] - r * r * m_clTrend.m_vdA[5] - h * h * h * m_clTrend.m_vdA[6] - h * h * r * m_clTrend.m_vdA[7]
                        - h * r * r * m_clTrend.m_vdA[8] - r * r * r * m_clTrend.m_vdA[9]);
                    sum_z += z;
                    sum_z2 += z * z;
                } // for i
                Mit_z = sum_z / m_clGesPunkte.Count;
                if (m_clGesPunkte.Count > 1)
                {
                    Str_z = GEO_Varianz(m_clGesPunkte.Count, sum_z, sum_z2);  // z.z.t. Varianz !
                }
                else
                {
                    Str_z = -1.0;
                } // if
            } // if
        } // Trend_BvMuS

        // Funktion zur Schaetzung der Koeffizienten der Trendregression, Schaster-Verfahren
        public bool Trend_Sch()
        {
            // Fits the trend by least squares. It builds the normal equations for all ten cubic
            // terms once, then tries term subsets encoded as 10-bit masks from the order's full
            // mask downwards and keeps the first subset that factorises. The result is saved to
            // .trd and marks the trend as existing.
            double[,] tnmat = new double[nTNArraySize, nTNArraySize];
            double[,] tnmat2 = new double[nTNArraySize, nTNArraySize];
            double[] konst = new double[nTNArraySize];
            double[] dx = new double[nTNArraySize];
            double[] x = new double[nTNArraySize];
            int[] index = new int[10];
            int[] index2 = new int[10];
            int i, j, anf, nDecompError;
            double r, h, r2, h2;
            double[] blc = new double[10];
            /* Feld blc = temporaere Speichervariable fuer M(1,Ri, Hi, Ro...Ho3) */
            int maxcels;

            // Masks use bit 512 for coefficient 0 down to bit 1 for coefficient 9: 512 keeps only
            // the constant, 896 = 512 + 256 + 128 the first three terms, 1008 six terms and 1023
            // all ten.
            switch (m_clTrend.m_nOrdnung)
            {
                case 0: // Ebene
                    maxcels = 512;
                    break;
                case 1: // geneigte Ebene
                    maxcels = 896;
                    break;
                case 2: // quadratische Flaeche
                    maxcels = 1008;
                    break;
                default: /* case 3: kubische Flaeche */
                    maxcels = 1023;
                    break;
            } // case

            for (i = 0; i < 10; i++)
            {
                for (j = 0; j < 10; j++)
                {
                    tnmat[i, j] = 0.0;
                } // j
                konst[i] = 0.0;
            } //i
            // Here h holds X and r holds Y, so blc[1] is Y and blc[2] is X, the same order in
            // which Trend_Sub applies the coefficients.
            for (i = 0; i < (int)m_clPunkte.Count; i++)
            {
                h = m_clPunkte[i].m_dKoord.X;
                r = m_clPunkte[i].m_dKoord.Y;
                h2 = h * h;
                r2 = r * r;
                blc[0] = 1.0;
                blc[1] = r;
                blc[2] = h;
                blc[3] = r2;
                blc[4] = r * h;
                blc[5] = h2;
                blc[6] = r2 * r;
                blc[7] = r2 * h;
                blc[8] = h2 * r;
                blc[9] = h2 * h;
                for (j = 0; j < 10; j++)
                {
                    for (int k = j; k < 10; k++)
                    {
                        tnmat[j, k] += (blc[j] * blc[k]);
                        if (k > j)
                        {
                            tnmat[k, j] = tnmat[j, k];
                        }
                    }
                    konst[j] += (m_clPunkte[i].m_dKoord.Z * blc[j]);
                }
            } // i
            // The step of 1024 - maxcels only changes bits inside the order's full mask: with 896
            // it steps by 128 through 768, 640, 512, 384 and so on.
            anf = maxcels;
            while (anf >= 0)
            {
                i = 0;
                h = anf;

                // Decodes the mask from the high bit down into the list of kept coefficient
                // indices; 640 = 512 + 128 keeps coefficients 0 and 2.
                int maxcels2 = 512;
                for (j = 0; j < 10; j++)
                {
                    index2[j] = 0;
                } // j
                for (j = 0; j < 10; j++)
                {
                    if ((h - maxcels2) >= 0)
                    {
                        h = h - maxcels2;
                        index2[j] = 1;
                        index[i] = j;
                        i++;
                    }
                    if (h == 0)
                    {
                        break;
                    }
                    maxcels2 = maxcels2 / 2;
                }
                // Copies the rows and columns of the kept terms into a compact system.
                for (j = 0; j < i; j++)
                {
                    for (int k = j; k < i; k++)
                    {
                        tnmat2[j, k] = tnmat[index[j], index[k]];
                        if (k > j)
                        {
                            tnmat2[k, j] = tnmat2[j, k];
                        }
                    }
                    dx[j] = konst[index[j]];
                }
                // Mask 0 keeps no term, so the factorisation reports error 1 and the branch below
                // stores all-zero coefficients.
                GEO_LDL_decomp(i, tnmat2, dx, x, out nDecompError);
                // Setting anf to -1 ends the loop after the step below, since the result is then
                // negative.
                if (nDecompError == 0 || anf == 0)
                {
                    for (j = 0; j < 10; j++)
                    {
                        m_clTrend.m_vdA[j] = 0.0;
                    } // j
                    for (j = 0; j < i; j++)
                    {
                        m_clTrend.m_vdA[index[j]] = x[j];
                    } // j
                    m_clTrend.m_nMaske = anf;
                    anf = -1;
                }
                anf = anf - 1024 + maxcels;
            }
            // und hier dann auch gleich speichern
            m_clTrend.m_dAlpha = 0.0;
            // alpha 0 is stored with the fit; Trend_Opti reads m_dAlpha as its significance level
            // in percent.
            Trend_Ordn();
            // Trend_Ordn may lower m_nOrdnung below the order that chose maxcels when the chosen
            // subset drops the higher terms.
            m_lGeoStatus |= (long)DGM_GeoStatus.GEO_TRD_EXIST;
            Trend_Save();

            if (GDT_Exist() == false)
            {
                GDT_SetFlag(0);
            }
            return (true);
        }


        /// <summary>
        /// Looks for a smaller trend model that fits about as well as the full one. It refits every
        /// term subset inside the current mask, computes the residual variance of each, and accepts
        /// a subset with fewer terms when the F-test finds no significant increase over the full
        /// model, or one with the same count and lower variance. Accepted models are saved, and
        /// GEO_TRD_SYST_EXIST is set on success.
        /// </summary>
        public bool Trend_Opti()
        { // Optimierung der Trendansaetze (Kalibrierung des Kalmangans)
            CL_melbeVik_GeoStatTrend clTrdSafety = new CL_melbeVik_GeoStatTrend();
            double[,] tnmat = new double[nTNArraySize, nTNArraySize];
            double[,] tnmat2 = new double[nTNArraySize, nTNArraySize];
            double[] konst = new double[nTNArraySize];
            double[] dx = new double[nTNArraySize];
            double[] x = new double[nTNArraySize];
            int[] index = new int[10];
            int[] index2 = new int[10];
            int nGes_Anz = 0, nDecompError;
            int i, j;
            double varianz = 0.0, var_treference = 0.0, aktvar, teststat;
            double sum_z, sum_z2;
            double r, h, r2, h2;
            double[] blc = new double[10];
            int maxcels;
            int maxcels2;
            int k, anf, cels, anzfrei;
            int lHlp_Count = 0;

            // The flag is cleared first, so any early return leaves it unset.
            m_lGeoStatus &= ~(long)DGM_GeoStatus.GEO_TRD_SYST_EXIST;
            if (m_clTrend.m_nOrdnung < 1) // kein Trend notwendig ...
            {
                return (false);
            }

            switch (m_clTrend.m_nOrdnung)
            {
                case 1: // Ebene
                    maxcels = 896;
                    break;
                case 2: // geneigte Flaeche
                    maxcels = 1008;
                    break;
                default: /* case 3: quadratische/kubische Flaeche */
                    maxcels = 1023;
                    break;
            }
            // Without a stored mask, one is rebuilt from the nonzero coefficients: A0, A1 and A2
            // nonzero give 512 + 256 + 128 = 896.
            if (m_clTrend.m_nMaske >= 0)
            {
                anf = m_clTrend.m_nMaske;
            }
            else
            {
                anf = 0;
                maxcels2 = 1024;
                for (j = 0; j < 10; j++)
                {
                    maxcels2 = maxcels2 / 2;
                    if (m_clTrend.m_vdA[j] != 0.0)
                    {
                        anf += maxcels2;
                    }
                }
            }
            // At least two points are needed for a residual variance.
            if (m_clPunkte.Count < 2) // zu wenig Punkte im Datensatz ...
            {
                return (false);
            }
            for (j = 0; j < 10; j++)
            {
                for (k = 0; k < 10; k++)
                {
                    tnmat[j, k] = 0.0;
                } // k
                konst[j] = 0.0;
            } // j
            for (i = 0; i < m_clPunkte.Count; i++)
            {
                h = m_clPunkte[i].m_dKoord.X;
                r = m_clPunkte[i].m_dKoord.Y;
                h2 = h * h;
                r2 = r * r;
                blc[0] = 1.0;
                blc[1] = r;
                blc[2] = h;
                blc[3] = r2;
                blc[4] = r * h;
                blc[5] = h2;
                blc[6] = r2 * r;
                blc[7] = r2 * h;
                blc[8] = h2 * r;
                blc[9] = h2 * h;
                for (j = 0; j < 10; j++)
                {
                    for (k = j; k < 10; k++)
                    {
                        tnmat[j, k] = tnmat[j, k] + blc[j] * blc[k];
                        if (j != k)
                        {
                            tnmat[k, j] = tnmat[j, k];
                        }
                    }
                    konst[j] += (m_clPunkte[i].m_dKoord.Z * blc[j]);
                } // j
            } // i
            // Same stepping as in Trend_Sch, but each candidate is cels & anf, so only terms of
            // the current model are ever kept.
            cels = maxcels;
            while (cels >= 0)
            {
                i = 0;
                h = cels & anf;

                maxcels2 = 512;
                for (j = 0; j < 10; j++)
                {
                    index2[j] = 0;
                }
                for (j = 0; j < 10; j++)
                {
                    if ((h - maxcels2) >= 0.0)
                    {
                        h = h - maxcels2;
                        index2[j] = 1;
                        index[i] = j;
                        i++;
                    } // if
                    if (h == 0.0)
                    {
                        break;
                    }
                    maxcels2 = maxcels2 / 2;
                } // j
                for (j = 0; j < i; j++)
                {
                    for (k = j; k < i; k++)
                    {
                        tnmat2[j, k] = tnmat[index[j], index[k]];
                        if (k > j)
                        {
                            tnmat2[k, j] = tnmat2[j, k];
                        }
                    }
                    dx[j] = konst[index[j]];
                } // j
                GEO_LDL_decomp(i, tnmat2, dx, x, out nDecompError);
                // The first candidate is the full model; if it cannot be factorised there is no
                // reference to compare against and the method stops.
                if (nDecompError != 0 && cels == maxcels)
                {
                    PrintMessage(melbeVikRes.IDS_DGMLIB_34158);
                    return (false);
                } // if
                if (nDecompError == 0 || cels == 0)
                {
                    string csFormat;
                    string csText;

                    // anzfrei is the number of terms in this candidate, the degrees of freedom
                    // used in the comparisons below.
                    anzfrei = i;
                    for (j = 0; j < 10; j++)
                    {
                        m_clTrend.m_vdA[j] = 0.0;
                    } // j
                    for (j = 0; j < anzfrei; j++)
                    {
                        m_clTrend.m_vdA[index[j]] = x[j];
                    } // j

                    // Varianz der Trendgeschichte ausserhalb TN Routine bestimmen ...
                    sum_z = 0.0;
                    sum_z2 = 0.0;
                    // Residuals are taken over all measured points with the candidate coefficients
                    // just placed in m_clTrend.
                    for (i = 0; i < m_clPunkte.Count; i++)
                    {
                        h = m_clPunkte[i].m_dKoord.X;
                        r = m_clPunkte[i].m_dKoord.Y;
                        h2 = h * h;
                        r2 = r * r;
                        aktvar = m_clPunkte[i].m_dKoord.Z - m_clTrend.m_vdA[0] - r * m_clTrend.m_vdA[1] - h * m_clTrend.m_vdA[2] - r2 * m_clTrend.m_vdA[3]
                            - r * h * m_clTrend.m_vdA[4] - h2 * m_clTrend.m_vdA[5] - r2 * r * m_clTrend.m_vdA[6] - r2 * h * m_clTrend.m_vdA[7]
                            - r * h2 * m_clTrend.m_vdA[8] - h2 * h * m_clTrend.m_vdA[9];
                        sum_z += aktvar;
                        sum_z2 += (aktvar * aktvar);
                    }
                    teststat = GEO_Varianz(m_clPunkte.Count, sum_z, sum_z2);

                    // The full model supplies the reference variance and term count for every
                    // later comparison.
                    if (cels == maxcels)
                    {
                        varianz = teststat;
                        var_treference = teststat;
                        nGes_Anz = (int)anzfrei;
                        m_clTrend.Copy(clTrdSafety);
                        // Reports an der Systembenutzer ...
                        csText = melbeVikRes.IDS_DGMLIB_34159; // "Maximales Ordnungsem. Gleichungssystem "
                        if (teststat >= 0.0001 || teststat == 0.0)
                        {
                            csFormat = teststat.ToString("= F4");
                        }
                        else if (teststat > 0.0)
                        {
                            csFormat = "< 0.0001";
                        }
                        else
                        {
                            csFormat = melbeVikRes.IDS_DGMLIB_34160;
                        }
                        csText += csFormat;
                        PrintMessage(csText);

                        // A zero or negative variance of the full model ends the search at once
                        // with the full model saved.
                        if (teststat <= 0.0) // extra fuer den Fall der Faelle ...
                        {
                            clTrdSafety.m_dAlpha = 0.0;
                            cels = -1;
                            clTrdSafety.Copy(m_clTrend);
                            Trend_Save();
                        }
                    }
                    else
                    { // cels != maxcels
                        // A zero or negative variance from a smaller model stops the search with
                        // this candidate recorded.
                        if (teststat <= 0.0)
                        {
                            m_clTrend.Copy(clTrdSafety);
                            clTrdSafety.m_nMaske = (cels & anf);
                            lHlp_Count++;
                            csText = melbeVikRes.IDS_DGMLIB_34161;
                            if (teststat == 0.0)
                            {
                                csFormat = "< 0.0000";
                            }
                            else
                            {
                                csFormat = melbeVikRes.IDS_DGMLIB_34160;
                            }
                            csText += csFormat;
                            PrintMessage(csText);
                            cels = -1;
                        }
                        else
                        {
                            // Accepts a smaller model when the F-test probability is at least 1 -
                            // alpha/100, for example at least 0.95 with alpha 5; a model with as
                            // many terms as the last accepted one is kept only if its variance is
                            // lower.
                            if ((anzfrei < nGes_Anz && (1.0 - (m_clTrend.m_dAlpha / 100.0) <= GEO_F_test(varianz, m_clPunkte.Count, teststat, m_clPunkte.Count)))
                                || (anzfrei == nGes_Anz && (teststat < var_treference)))
                            {
                                var_treference = teststat;
                                nGes_Anz = (int)anzfrei;
                                m_clTrend.Copy(clTrdSafety);
                                clTrdSafety.m_nMaske = (cels & anf);
                                lHlp_Count++;
                                csText = melbeVikRes.IDS_DGMLIB_34161;
                                if (teststat >= 0.0001 || teststat == 0.0)
                                {
                                    csFormat = teststat.ToString("= F4");
                                }
                                else if (teststat > 0.0)
                                {
                                    csFormat = "< 0.0001";
                                }
                                else
                                {
                                    csFormat = melbeVikRes.IDS_DGMLIB_34160;
                                }
                                csText += csFormat;
                                PrintMessage(csText);
                            }

                        } // if teststat <= 0.0
                    } // if cels == maxcels
                } // if nDecompErr...
                cels -= (1024 - maxcels);
            }
            // lHlp_Count counts accepted candidates; the saved model is the last one accepted.
            if (lHlp_Count > 0)
            {
                PrintMessage(melbeVikRes.IDS_DGMLIB_34162);
                clTrdSafety.Copy(m_clTrend);
                Trend_Save();
                if (GDT_Exist() == false)
                {
                    GDT_SetFlag(0);
                }
            }
            else
            {
                PrintMessage(melbeVikRes.IDS_DGMLIB_34163);
                return (false);
            }
            // Set only when at least one candidate was accepted.
            m_lGeoStatus |= (long)DGM_GeoStatus.GEO_TRD_SYST_EXIST;
            return (true);
        }

        /// <summary>
        /// True when GEO_TRD_EXIST is not set; Trend_Sub, Trend_Add and Trend_BvMuS then skip their
        /// work.
        /// </summary>
        public bool Trend_Missing()
        {
            if ((m_lGeoStatus & (long)DGM_GeoStatus.GEO_TRD_EXIST) == (long)DGM_GeoStatus.GEO_TRD_EXIST)
            {
                return (false);
            }
            return (true);
        }

        // Datei Ausgabe des geanderten Punktfeldes
        private bool Trend_Save()
        {
            // Binary layout: id, mask and order as 32-bit integers, then ten doubles and alpha;
            // Trend_Load reads the same fields in the same order.
            FileStream tsDataFile = new FileStream(Path.ChangeExtension(FileName_Pkt, ".trd"), FileMode.Create);
            BinaryWriter tsOutFile = new BinaryWriter(tsDataFile);

            // The id is written on every save, whatever value the trend object held before.
            m_clTrend.m_nId = nGEO_DAT_ID;

            if (tsDataFile != null)
            {
                tsOutFile.Write(m_clTrend.m_nId);
                tsOutFile.Write(m_clTrend.m_nMaske);
                tsOutFile.Write(m_clTrend.m_nOrdnung);
                for (int i = 0; i < 10; i++)
                {
                    tsOutFile.Write(m_clTrend.m_vdA[i]);
                }
                tsOutFile.Write(m_clTrend.m_dAlpha);
                tsOutFile.Close();
            }
            return (true);
        }

        // Datei-Ausgabe als ASCII-Datei ...
        private bool Trend_Save_A()
        {
            // Text version of the same fields, one value per line in the current culture.
            StreamWriter swAsciiOut;

            if ((swAsciiOut = new StreamWriter(Path.ChangeExtension(FileName_Pkt, ".a_trd"), false)) != null)
            {
                m_clTrend.m_nId = nGEO_DAT_ID;
                swAsciiOut.WriteLine("{0}", m_clTrend.m_nId);
                swAsciiOut.WriteLine("{0}", m_clTrend.m_nMaske);
                swAsciiOut.WriteLine("{0}", m_clTrend.m_nOrdnung);
                for (int i = 0; i < 10; i++)
                {
                    swAsciiOut.WriteLine("{0}", m_clTrend.m_vdA[i]);
                }
                swAsciiOut.WriteLine("{0}", m_clTrend.m_dAlpha);
                swAsciiOut.Close();
            }
            return (true);
        }

        // Datei-Einlesen
        public bool Trend_Load()
        {
            // Opens the .trd file next to the point file; the trend flag is set only after all
            // fields have been read.
            FileStream tsDataFile = new FileStream(Path.ChangeExtension(FileName_Pkt, ".trd"), FileMode.Open);
            BinaryReader tsInFile = new BinaryReader(tsDataFile);

            // Clearing the flag first means a read that throws partway leaves the trend marked as
            // missing.
            m_lGeoStatus &= ~(long)DGM_GeoStatus.GEO_TRD_EXIST;
            if (tsDataFile != null)
            {
                m_clTrend.m_nId = tsInFile.ReadInt32();
                m_clTrend.m_nMaske = tsInFile.ReadInt32();
                m_clTrend.m_nOrdnung = tsInFile.ReadInt32();
                for (int i = 0; i < 10; i++)
                {
                    m_clTrend.m_vdA[i] = tsInFile.ReadDouble();
                }
                m_clTrend.m_dAlpha = tsInFile.ReadDouble();
                tsInFile.Close();
                m_lGeoStatus |= (long)DGM_GeoStatus.GEO_TRD_EXIST;
            }
            return (true);
        }

        // Trendfunktion aus dem Hoehensatz rausrechnen
        internal void Trend_Sub(int lAnzPkt, double[] h_wert, double[] r_wert, double[] z_wert)
        {
            // Does nothing without a trend; otherwise subtracts the cubic surface from the first
            // lAnzPkt heights in place.
            if (Trend_Missing() == true)
            {
                return;
            }

            for (long i = 0; i < lAnzPkt; i++)
            {
                double h = h_wert[i];
                double r = r_wert[i];
                double z = z_wert[i];
                // Coefficient order: constant, h, r, h², h·r, r², h³, h²·r, h·r², r³, with h taken
                // from h_wert and r from r_wert.
                z_wert[i] = (z - m_clTrend.m_vdA[0] - h * m_clTrend.m_vdA[1] - r * m_clTrend.m_vdA[2] - h * h * m_clTrend.m_vdA[3]
                                - h * r * m_clTrend.m_vdA[4] - r * r * m_clTrend.m_vdA[5] - h * h * h * m_clTrend.m_vdA[6] - h * h * r * m_clTrend.m_vdA[7]
                                - h * r * r * m_clTrend.m_vdA[8] - r * r * r * m_clTrend.m_vdA[9]);
            }
        }

        // Trendfunktion wieder dazu rechnen
        internal void Trend_Add(long lAnzPkt, double[] h_wert, double[] r_wert, double[] z_wert)
        {
            // Exact inverse of Trend_Sub on the same coordinates, so Sub followed by Add returns
            // the original heights up to rounding.
            if (Trend_Missing() == true)
            {
                return;
            }

            for (long i = 0; i < lAnzPkt; i++)
            {
                double h = h_wert[i];
                double r = r_wert[i];
                double z = z_wert[i];
                z_wert[i] = (z + m_clTrend.m_vdA[0] + h * m_clTrend.m_vdA[1] + r * m_clTrend.m_vdA[2] + h * h * m_clTrend.m_vdA[3]
                                + h * r * m_clTrend.m_vdA[4] + r * r * m_clTrend.m_vdA[5] + h * h * h * m_clTrend.m_vdA[6] + h * h * r * m_clTrend.m_vdA[7]
                                + h * r * r * m_clTrend.m_vdA[8] + r * r * r * m_clTrend.m_vdA[9]);
            }
        }
        #endregion



        #region KriMo
        // allgemeine Proceduren
        internal bool Kalc_Class(int verf, int i, int j, int aclass, ref int hwc, ref int rwc, double breite, double[] h_wert, double[] r_wert)
        { // Klassenzuordnung
            // Assigns a point pair to a class and returns false when the pair falls inside the
            // class grid and true when it falls outside. Methods up to 3 use rounded distance
            // classes; higher methods use a rounded R offset row and a signed H offset column
            // centred at aclass - 1.
            double x;

            if (verf <= 3) // ... eindimensionale Korrelationsfunktionen
            {
                hwc = 0;
                x = Math.Sqrt((r_wert[i] - r_wert[j]) * (r_wert[i] - r_wert[j]) + (h_wert[i] - h_wert[j]) * (h_wert[i] - h_wert[j]));
                // Rounds to the nearest class: with width 10 a distance of 24 gives class 2 and 26
                // gives class 3.
                rwc = (int)(x / breite + 0.5);
                if (rwc >= 0 && rwc < aclass)
                {
                    return (false);
                }
                return (true);
            }
            // ... zweidimensionale Korrelationsfunktionen
            x = Math.Sqrt((r_wert[i] - r_wert[j]) * (r_wert[i] - r_wert[j]));
            // Both offsets are taken as absolute values here; their relative sign chooses the
            // column side below.
            rwc = (int)(x / breite + 0.5);
            x = Math.Sqrt((h_wert[i] - h_wert[j]) * (h_wert[i] - h_wert[j]));
            int liHelp = (int)(x / breite + 0.5);
            // Opposite signs of the R and H offsets, or a zero R class, put the pair left of
            // centre: with aclass 3, width 10, dr = 12 and dh = -21 the row is 1 and the column 3
            // - 1 - 2 = 0.
            if ((r_wert[i] - r_wert[j] > 0.0 && h_wert[i] - h_wert[j] < 0.0) || (r_wert[i] - r_wert[j] < 0.0 && h_wert[i] - h_wert[j] > 0.0) || rwc == 0)
            {
                hwc = aclass - 1 - liHelp;
            }
            else
            {
                hwc = aclass - 1 + liHelp;
            }
            // Row 0 accepts only the left half of the columns, so pairs along the H axis are
            // counted once and the centre cell stays reserved for zero offset.
            if ((rwc > 0 && rwc < aclass && hwc >= 0 && hwc < 2 * aclass - 1) || (rwc == 0 && hwc >= 0 && hwc < aclass - 1))
            {
                return (false);
            }
            return (true);
        }

        /// <summary>
        /// Indicator transform in place: 1 at or below the cutoff, 0 above it.
        /// </summary>
        internal void Kalc_Cutoff(int anz_geg, double cutoff, double[] z_wert)
        { // Cutoff-Funktion
            for (int i = 0; i < anz_geg; i++)
            {
                if (z_wert[i] <= cutoff)
                {
                    z_wert[i] = 1.0;
                }
                else
                {
                    z_wert[i] = 0.0;
                }
            }
        }

        /// <summary>
        /// Sample variance of the first anz_geg values; Kalc_Rho uses it to scale correlations into
        /// covariances.
        /// </summary>
        internal double Kalc_Varianz0(int anz_geg, double[] z_wert)
        { // Dat.-Satz Varianz
            int lAnzPkt = 0;
            double sat_z = 0.0;
            double sat_z2 = 0.0;

            for (int i = 0; i < anz_geg; ++i)
            {
                lAnzPkt++;
                sat_z += z_wert[i];
                sat_z2 += z_wert[i] * z_wert[i];
            }
            return (GEO_Varianz(lAnzPkt, sat_z, sat_z2));
        }

        /// <summary>
        /// Turns the sums of one class into its statistic: for methods 3 and 6 half the sample
        /// variance of the pair differences, otherwise the correlation of the paired values, scaled
        /// by the data variance for methods 1 and 4.
        /// </summary>
        internal void Kalc_Rho_Sub(int verf, int i, int j, int[,] anz, double[,] sumi, double[,] sumj, double[,] sumi2, double[,] sumj2, double[,] sumij, double[,] rho, double varianz0)
        {
            if (verf == 3 || verf == 6)
            {
                // For indicator methods only sumi and sumi2 are filled, holding the differences of
                // each pair.
                rho[i, j] = 0.5 * GEO_Varianz(anz[i, j], sumi[i, j], sumi2[i, j]);
            }
            else
            {
                // A class whose values on either side have no spread keeps its initial marker
                // value instead of a correlation.
                if ((sumi2[i, j] - sumi[i, j] * sumi[i, j] / anz[i, j]) > 0.0
                    && (sumj2[i, j] - sumj[i, j] * sumj[i, j] / anz[i, j]) > 0.0)
                {
                    rho[i, j] = GEO_korrelation(anz[i, j], sumi[i, j], sumj[i, j], sumi2[i, j], sumj2[i, j], sumij[i, j]);
                    if (verf == 1 || verf == 4)
                    {
                        rho[i, j] = rho[i, j] * varianz0;
                    }
                }
            }
        }

        /// <summary>
        /// Accumulates sums for every pair of measured points into its class, computes each class
        /// statistic that has at least korr_min pairs, fixes the zero-offset class, and writes a
        /// summary log with pair and class coverage. full becomes 1 only when every class was
        /// usable.
        /// </summary>
        internal void Kalc_Rho(int verf, int trend, bool bTrans, bool bCutoff_yn, ref int full, int aclass, int anz_geg, int korr_min, ref int klass_ist, int[,] anz, double breite, double cutoff, double[] h_wert, double[] r_wert, double[] z_wert, double[,] sumi, double[,] sumj, double[,] sumi2, double[,] sumj2, double[,] sumij, double[,] rho)
        { // Korrelationslogic mit zugeh. Funktion
            int i, j;
            int e = 0;
            int a = 0;
            int k;
            int l;
            int n;
            double varianz0 = 0.0;

            // Every class starts with zero sums and -99999999 as the marker for "no value".
            if (verf <= 3)
            {
                j = 0;
                for (i = 0; i < aclass; i++)
                {
                    anz[i, j] = 0;
                    sumi[i, j] = 0.0;
                    sumj[i, j] = 0.0;
                    sumi2[i, j] = 0.0;
                    sumj2[i, j] = 0.0;
                    sumij[i, j] = 0.0;
                    rho[i, j] = -99999999.0;
                }
            }
            else
            {
                for (i = 0; i < aclass; i++)
                {
                    for (j = 0; j <= 2 * aclass - 2; j++)
                    {
                        anz[i, j] = 0;
                        sumi[i, j] = 0.0;
                        sumj[i, j] = 0.0;
                        sumi2[i, j] = 0.0;
                        sumj2[i, j] = 0.0;
                        sumij[i, j] = 0.0;
                        rho[i, j] = -99999999.0;
                    }
                }
            }
            // k counts all pairs, l the pairs in used classes, and klass_ist the used classes.
            k = 0; l = 0; klass_ist = 0;
            if (verf <= 3)
            {
                n = aclass;
            }
            else
            {
                n = (2 * aclass - 1) * (2 * aclass - 1);
            }
            // Each unordered pair is visited once, so n points give n(n-1)/2 pairs in k.
            for (i = 0; i < anz_geg - 1; i++)
            {
                for (j = i + 1; j < anz_geg; k++, j++)
                {
                    // The ref arguments receive the column in e and the row in a, so the sums are
                    // indexed [row, column].
                    if (Kalc_Class(verf, i, j, aclass, ref e, ref a, breite, h_wert, r_wert) == false)
                    {
                        anz[a, e]++;
                        if (verf == 3 || verf == 6) // Indikatorkorrelation
                        {
                            sumi[a, e] += (z_wert[i] - z_wert[j]);
                            sumi2[a, e] += ((z_wert[i] - z_wert[j]) * (z_wert[i] - z_wert[j]));
                        }
                        else
                        {
                            sumi[a, e] += z_wert[i];
                            sumj[a, e] += z_wert[j];
                            sumi2[a, e] += (z_wert[i] * z_wert[i]);
                            sumj2[a, e] += (z_wert[j] * z_wert[j]);
                            sumij[a, e] += (z_wert[i] * z_wert[j]);
                        }
                    }
                }
            }

            // Varianz der normal-standardisierten Daten ...
            if (verf == 1 || verf == 4)
            {
                // Needed before the class loop because Kalc_Rho_Sub multiplies by it for methods 1
                // and 4.
                varianz0 = Kalc_Varianz0(anz_geg, z_wert);
            }

            if (verf <= 3) /* eindimens. Korrelationsanalyse */
            {
                j = 0;
                // Class 0 is skipped here; its value is set below from the method alone.
                for (i = 1; i < aclass; i++)
                {
                    if (anz[i, j] >= korr_min)
                    {
                        Kalc_Rho_Sub(verf, i, j, anz, sumi, sumj, sumi2, sumj2, sumij, rho, varianz0);
                        l += anz[i, j];
                        klass_ist++;
                    }
                }
                // At zero distance the covariance method uses the data variance, the correlogram 1
                // and the indicator method 0.
                if (verf == 1) // Kovarianzfunktion -> originale Datenvarianz
                {
                    rho[0, 0] = varianz0;
                }
                else if (verf == 2) // Korelogrammfunktion -> normierte Datenvarianz
                {
                    rho[0, 0] = 1.0;
                }
                else if (verf == 3) // Indikatorkorrelationsfunktion -> Irrelevanz
                {
                    rho[0, 0] = 0.0;
                }
                l += anz[0, 0];
                klass_ist++;
            }
            else /* zweidimens. Korrelationsanalyse */
            {
                // Each usable off-centre class counts twice because it stands for itself and its
                // mirror cell.
                for (i = 1; i < aclass; i++)
                {
                    for (j = 0; j <= 2 * aclass - 2; j++)
                    {
                        if (anz[i, j] >= korr_min)
                        {
                            Kalc_Rho_Sub(verf, i, j, anz, sumi, sumj, sumi2, sumj2, sumij, rho, varianz0);
                            l += anz[i, j];
                            klass_ist += 2;
                        }
                    }
                }
                // Row 0 is evaluated only left of centre and copied to the mirrored column, so rho
                // stays symmetric around aclass - 1.
                i = 0;
                for (j = 0; j <= aclass - 2; j++)
                {
                    if (anz[i, j] >= korr_min)
                    {
                        Kalc_Rho_Sub(verf, i, j, anz, sumi, sumj, sumi2, sumj2, sumij, rho, varianz0);
                        // With aclass 3, column 0 is mirrored to column 4 and column 1 to column
                        // 3.
                        rho[i, 2 * aclass - 2 - j] = rho[i, j];
                        l += anz[i, j];
                        klass_ist += 2;
                    }
                }
                // The centre cell of row 0 is the zero-offset class and gets the same fixed value
                // as class 0 of the one-dimensional methods.
                if (verf == 4) /* eindimens. Kovarianzfunktion -> originale Datenvarianz */
                {
                    rho[0, aclass - 1] = varianz0;
                }
                else if (verf == 5) /* eindimens. Korrelogrammfunktion -> normierte Datenvarianz */
                {
                    rho[0, aclass - 1] = 1.0;
                }
                else if (verf == 6) /* eindimens. Indikatorkorrelationsfunktion -> Irrelevanz */
                {
                    rho[0, aclass - 1] = 0.0;
                }
                l += anz[0, aclass - 1];
                klass_ist++;
            }
            double prozent;

            // Output in eine Datei
            StreamWriter FKLog = new StreamWriter(Path.ChangeExtension(FileName_Pkt, ".k_korr_log"), false);
            // The log goes to .k_korr_log next to the point file and is replaced on each run.
            if (FKLog != null)
            {
                FKLog.WriteLine(melbeVikRes.IDS_DGMLIB_34112, BaseName);

                switch (verf)
                {
                    case 1:
                        FKLog.WriteLine(melbeVikRes.IDS_DGMLIB_34113, melbeVikRes.IDS_DGMLIB_34128);
                        break;
                    case 2:
                        FKLog.WriteLine(melbeVikRes.IDS_DGMLIB_34113, melbeVikRes.IDS_DGMLIB_34129);
                        break;
                    case 3:
                        FKLog.WriteLine(melbeVikRes.IDS_DGMLIB_34113, melbeVikRes.IDS_DGMLIB_34130);
                        break;
                    case 4:
                        FKLog.WriteLine(melbeVikRes.IDS_DGMLIB_34113, melbeVikRes.IDS_DGMLIB_34131);
                        break;
                    case 5:
                        FKLog.WriteLine(melbeVikRes.IDS_DGMLIB_34113, melbeVikRes.IDS_DGMLIB_34132);
                        break;
                    case 6:
                        FKLog.WriteLine(melbeVikRes.IDS_DGMLIB_34113, melbeVikRes.IDS_DGMLIB_34133);
                        break;
                }
                if (verf <= 3)
                {
                    FKLog.WriteLine(melbeVikRes.IDS_DGMLIB_34114, aclass);
                }
                else
                {
                    FKLog.WriteLine(melbeVikRes.IDS_DGMLIB_34114, (2 * aclass - 1) * (2 * aclass - 1));
                }
                FKLog.WriteLine(melbeVikRes.IDS_DGMLIB_34115, breite);
                FKLog.WriteLine(melbeVikRes.IDS_DGMLIB_34116, korr_min);
                // GEO_Korr passes 2 when the trend was removed and 1 otherwise.
                if (trend == 0)
                {
                    FKLog.WriteLine(melbeVikRes.IDS_DGMLIB_34117);
                }
                else if (trend == 1)
                {
                    FKLog.WriteLine(melbeVikRes.IDS_DGMLIB_34118);
                }
                else
                {
                    FKLog.WriteLine(melbeVikRes.IDS_DGMLIB_34119);
                }
                if (bTrans == false)
                {
                    FKLog.WriteLine(melbeVikRes.IDS_DGMLIB_34120);
                }
                FKLog.WriteLine(melbeVikRes.IDS_DGMLIB_34121);
                if (bCutoff_yn == false)
                {
                    FKLog.WriteLine(melbeVikRes.IDS_DGMLIB_34122);
                }
                else
                {
                    FKLog.WriteLine(melbeVikRes.IDS_DGMLIB_34123, cutoff);
                }
                // Shares just short of complete are shown as 99 so that 100 appears only when
                // everything is covered: 995 of 1000 pairs would round to 99.5 and is written as
                // 99.
                prozent = ((100.0 * l) / k);
                if (prozent >= 99.5 && l != k)
                {
                    prozent = 99.0;
                }
                FKLog.WriteLine(melbeVikRes.IDS_DGMLIB_34124, l, k, prozent);
                prozent = ((100.0 * klass_ist) / n);
                if (prozent >= 99.5 && klass_ist != n)
                {
                    prozent = 99.0;
                }
                FKLog.WriteLine(melbeVikRes.IDS_DGMLIB_34125, klass_ist, n, korr_min, prozent);
                if (klass_ist == n)
                {
                    FKLog.WriteLine(melbeVikRes.IDS_DGMLIB_34126);
                }
                else
                {
                    FKLog.WriteLine(melbeVikRes.IDS_DGMLIB_34127);
                }
                FKLog.Close();
            }

            // full tells later steps whether every class of the grid received a value.
            if (klass_ist == n)
            {
                full = 1;
            }
            else
            {
                full = 0;
            }
            PrintMessage(melbeVikRes.IDS_DGMLIB_34164);
        }

        internal void Kalc_Sgs(int verf, int full, int klass_ist, int aclass, double breite, double[,] rho)
        {
        }
        #endregion

        #region Statics
        // globale Variablen
        private static double[] gammln_cof = { 76.18009173, -86.50532033, 24.01409822, -1.231739516, 0.00120858003, -0.00000536382 }; // unvollstaendige Beatafunktion
        /// <summary>
        /// Both random streams live in statics, so every instance draws from the same sequence and
        /// reseeding affects all of them.
        /// </summary>
        private static long nEcuyerS1 = 32143;
        private static long nEcuyerS2 = 32119;
        /// <summary>
        /// 1 means a partner normal value is waiting in dBoxMueller_y2.
        /// </summary>
        private static int nBoxMueller_fl = 0;   // 0-->y2 not calculated, 1-->is
        /// <summary>
        /// Partner value from the last Box-Muller transform, returned by the next call.
        /// </summary>
        private static double dBoxMueller_y2;  // globaler Speicher, von BoxMueller gebunden ...
        /// <summary>
        /// Grid extents set by CalcVar_srad without bInit and reused by its bInit calls, also
        /// across instances; both start at 0, which leaves the configured radius in effect.
        /// </summary>
        private static double srad_l1 = 0.0;
        private static double srad_l2 = 0.0;
        // ----------------
        #endregion

    }
} // Ending Namespace aldenor.DGM
