/*
 * Collects the inputs for the geostatistical preparation of a point set and passes them to a
 * CL_dorvoVioRAW_GeoStat object created in the constructor, which holds the points, statistics,
 * trend and model parameters that every handler reads and writes. The four tab pages follow one
 * path: load the measured points and show their statistics, choose or load a trend, set up to four
 * autocorrelation structures, and run the experimental autocorrelation estimate. Choosing an input
 * file enables the target-file and calculation buttons, and running the calculation enables the
 * isoline buttons, which read a .clc file named after the target point file. Most parameter edits
 * call SetGeoStatus_CalculationOk(false) so that an earlier calculation counts as outdated.
 */
using aldenor.DGM;
using aldenor.DGM_VD.Properties;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using VectorDraw.Professional.vdObjects;

namespace aldenor.DGM_VD
{
    /// <summary>
    /// Interface der externen Klasse FRM_VD_melbeVik_GeoStat zum Sammeln von Eingabeparametern für die
    /// geostatistische Aufbereitung und Schätzung/Simulation von Oberflächen als Punktdatenbasis:
    ///  - Vorbereitende Massnahmen der Aufbereitung und explorative Datenanalyse
    ///  - Bestimmung der räumlichen Korreltion (experimenteller Kovarianz- und Semivariofunktionen)
    /// </summary>
    public class FRM_VD_melbeVik_GeoStat : Form
    {
        /// <summary>
        /// Owned by this form and shared by all handlers; the dialog keeps no copy of the data and
        /// displays only what this object holds.
        /// </summary>
        private CL_dorvoVioRAW_GeoStat m_clGeoStat;
        /// <summary>
        /// Supplies DefaultDataPath for the file dialogs and is passed on to each CL_dorvoVioRAW
        /// created for the isolines.
        /// </summary>
        private CL_melbeVik_App m_clDgmApp;
        /// <summary>
        /// Drawing document given to the geostatistics object and to each isoline object.
        /// </summary>
        private vdDocument m_clVdDocument;

        /// <summary>
        /// The ten coefficient boxes a0 to a9 in index order, so loops can pair m_EDT_A[i] with
        /// Trend.vA[i].
        /// </summary>
        TextBox[] m_EDT_A;
        /// <summary>
        /// Zero-based slot (0 to 3) of the structure shown on the model page; GetDlgItemsModell
        /// writes into this slot and SetDlgItemsModell reads from it.
        /// </summary>
        int m_nAktStruktur;
        /// <summary>
        /// Method number taken from the Tag of the RB_Verfahren buttons (1 to 6);
        /// BUT_Calculate_Click treats values up to 2 differently from larger ones.
        /// </summary>
        int m_nVerfahren;
        /// <summary>
        /// These values are set only by BUT_Calculate_Click, from the estimation page, and then
        /// passed to GEO_Korr.
        /// </summary>
        bool m_bCutOff;
        bool m_bTransform;
        bool m_bTrend;
        int m_nAnzahlKlassen;
        int m_nMinAnzahl;
        double m_dKlassenBreite;
        double m_dCutOff;
        /// <summary>
        /// Set while loaded trend parameters are shown, so checking the order button keeps them.
        /// </summary>
        bool m_bTrendGeladen;

        /// <summary>
        /// Designer container; InitializeComponent never assigns it, so Dispose skips it while it
        /// stays null.
        /// </summary>
        private IContainer components = null;
        private TabControl TabCtrl_GeoStat;
        private TabPage TabPg_GeoStat;
        private GroupBox GrB_Statistik;
        private Label label1;
        private TabPage TabPg_Trend;
        private Label label8;
        private Label label7;
        private TextBox EDT_MaxZ;
        private TextBox EDT_MinZ;
        private TextBox EDT_MaxH;
        private TextBox EDT_MinH;
        private TextBox EDT_MaxR;
        private TextBox EDT_MinR;
        private Label label6;
        private Label label5;
        private Label label4;
        private TextBox EDT_CountInput;
        private Label label3;
        private Label label2;
        private GroupBox groupBox1;
        private RadioButton RB_Quadratic_1;
        private RadioButton RB_Linear_1;
        private RadioButton RB_NoTrend_1;
        private TextBox EDT_StdAbwZTrend;
        private TextBox EDT_MidZTrend;
        private TextBox EDT_StdAbwZ;
        private TextBox EDT_MidZ;
        private Label label10;
        private Label label9;
        private Button BUT_Grid;
        private Button BUT_TriangRas;
        private Button BUT_IsoPntSet;
        private Button BUT_DrawTrend;
        private Button BUT_LoadSollData;
        private Button BUT_Calc;
        private Button BUT_DrawHisto;
        private Button BUT_LoadInput;
        private RadioButton RB_Cubic_1;
        private Label label14;
        private Label label13;
        private Label label12;
        private Label label11;
        private GroupBox groupBox2;
        private RadioButton RB_Cubic;
        private RadioButton RB_Quadratic;
        private RadioButton RB_Linear;
        private RadioButton RB_NoTrend;
        private TextBox EDT_StdAbwZTrend_2;
        private TextBox EDT_MidZTrend_2;
        private TextBox EDT_StdAbwZ_2;
        private TextBox EDT_MidZ_2;
        private Label label16;
        private Label label17;
        private Label label18;
        private Label label19;
        private Label label15;
        private Label label30;
        private TextBox EDT_Alpha;
        private GroupBox GrB_Trend;
        private Label label29;
        private TextBox EDT_A9;
        private Label label26;
        private TextBox EDT_A8;
        private Label label27;
        private TextBox EDT_A7;
        private TextBox EDT_A6;
        private Label label28;
        private Label label25;
        private TextBox EDT_A5;
        private Label label23;
        private TextBox EDT_A4;
        private TextBox EDT_A3;
        private Label label24;
        private Label label22;
        private TextBox EDT_A2;
        private TextBox EDT_A1;
        private Label label21;
        private TextBox EDT_A0;
        private Label label20;
        private Button BUT_GetInput;
        private Button BUT_Optimize;
        private Button BUT_Estimate;
        private Button BUT_Load;
        private TabPage TabPg_Modell;
        private GroupBox GrB_EstimateType;
        private RadioButton RB_Estimate3;
        private RadioButton RB_Estimate2;
        private RadioButton RB_Estimate1;
        private TabPage TabPg_Estimate;
        private GroupBox groupBox3;
        private Label label31;
        private GroupBox GrB_AutoKorrFkt;
        private RadioButton RB_AutoKorr4;
        private RadioButton RB_AutoKorr3;
        private RadioButton RB_AutoKorr2;
        private RadioButton RB_AutoKorr1;
        private GroupBox GrB_Stuktur;
        private RadioButton RB_Struktur4;
        private RadioButton RB_Struktur3;
        private RadioButton RB_Struktur2;
        private RadioButton RB_Struktur1;
        /// <summary>
        /// Number of structures; the designer limits it to 1 to 4, which matches the four slots of
        /// the parameter arrays.
        /// </summary>
        private NumericUpDown NumUD_Anzahl;
        private Label Lbl_Nugget;
        private Label label37;
        private Label label36;
        private Label label35;
        private Label label34;
        private Label label33;
        private Label label32;
        private TextBox EDT_Radius;
        private TextBox EDT_Richtung;
        private TextBox EDT_RWmin;
        private TextBox EDT_RWmax;
        private TextBox EDT_Anteil;
        private GroupBox GrB_EstimateAutoKorr;
        private RadioButton RB_Verfahren6;
        private RadioButton RB_Verfahren5;
        private RadioButton RB_Verfahren4;
        private RadioButton RB_Verfahren3;
        private RadioButton RB_Verfahren2;
        private RadioButton RB_Verfahren1;
        private CheckBox ChkB_CutOff;
        private CheckBox ChkB_Transf;
        private CheckBox ChkB_Trend;
        private Label label41;
        private Label label40;
        private Label label39;
        private Label label38;
        private TextBox EDT_CutOff;
        private TextBox EDT_AnzMin1;
        private TextBox EDT_KlassenBreite;
        private TextBox EDT_AnzKlassen1;
        private Button BUT_Calculate;
        /// <summary>
        /// Designer minimum is 2, so the check for fewer than 2 in BUT_Calculate_Click cannot fail
        /// through this box.
        /// </summary>
        private NumericUpDown EDT_AnzMin;
        /// <summary>
        /// No limits are set, so the NumericUpDown defaults of 0 to 100 apply, and 81 is the
        /// largest square class count accepted.
        /// </summary>
        private NumericUpDown EDT_AnzKlassen;

        /// <summary>
        /// Konstruktion des InputForms
        /// </summary>
        /// <param name="clDgmApp">Globales DGM-LibPar-Objekt</param>
        public FRM_VD_melbeVik_GeoStat(CL_melbeVik_App clDgmApp, vdDocument clVdDocument)
        {
            m_clVdDocument = clVdDocument;
            m_clDgmApp = clDgmApp;
            // Created before InitializeComponent, and its Parameter values are copied into the
            // controls afterwards.
            m_clGeoStat = new CL_dorvoVioRAW_GeoStat(clDgmApp, clVdDocument);

            // The EDT_A fields are null until this call, so the array below must be filled after
            // it.
            InitializeComponent();

            // Objektreferenzen der 10 Eingabeboxen der Trendfunktion
            m_EDT_A = new TextBox[10];
            m_EDT_A[0] = EDT_A0;
            m_EDT_A[1] = EDT_A1;
            m_EDT_A[2] = EDT_A2;
            m_EDT_A[3] = EDT_A3;
            m_EDT_A[4] = EDT_A4;
            m_EDT_A[5] = EDT_A5;
            m_EDT_A[6] = EDT_A6;
            m_EDT_A[7] = EDT_A7;
            m_EDT_A[8] = EDT_A8;
            m_EDT_A[9] = EDT_A9;

            // Checking RB_Estimate1 to RB_Estimate3 raises its handler, which writes the same
            // Verfahren back and clears the calculation status; any other value leaves no method
            // button checked.
            switch (m_clGeoStat.Parameter.Verfahren)
            {
                case 1: RB_Estimate1.Checked = true; break;
                case 2: RB_Estimate2.Checked = true; break;
                case 3: RB_Estimate3.Checked = true; break;
            }
            // NumericUpDown accepts only 1 to 4 here, so a CountStuctures outside that range
            // throws. The handler is detached meanwhile, so the still-empty boxes are not read.
            NumUD_Anzahl.ValueChanged -= new EventHandler(NumUD_Anzahl_ValueChanged);
            NumUD_Anzahl.Value = m_clGeoStat.Parameter.CountStuctures;
            NumUD_Anzahl.ValueChanged += new EventHandler(NumUD_Anzahl_ValueChanged);

            // Slot 0 matches RB_Struktur1, which the designer checks.
            m_nAktStruktur = 0;
            m_nVerfahren = 1;

            // Werte in die Dialogelemente eintragen
            SetDlgItemsModell();
            // These stay disabled until BUT_LoadInput_Click enables the first four and
            // BUT_Calc_Click the last three.
            BUT_DrawHisto.Enabled = false;
            BUT_DrawTrend.Enabled = false;
            BUT_LoadSollData.Enabled = false;
            BUT_Calc.Enabled = false;
            BUT_IsoPntSet.Enabled = false;
            BUT_TriangRas.Enabled = false;
            BUT_Grid.Enabled = false;
        }

        /// <summary>
        /// Werte in die Dialogelemente eintragen
        /// </summary>
        private void SetDlgItems()
        {
            // Mean and standard deviation appear on both the statistics tab and the trend tab,
            // with three decimals.
            EDT_MidZ.Text = m_clGeoStat.Medium.ToString("F3");
            EDT_StdAbwZ.Text = m_clGeoStat.StdDeviation.ToString("F3");
            EDT_MidZ_2.Text = m_clGeoStat.Medium.ToString("F3");
            EDT_StdAbwZ_2.Text = m_clGeoStat.StdDeviation.ToString("F3");

            // Alphagrenzwert und Trend
            EDT_Alpha.Text = m_clGeoStat.Trend.Alpha.ToString("F3");

            // Checking a trend button other than the current one raises RB_Trend_CheckedChanged.
            // Showing an optimised order here therefore estimates the trend again; a loaded order
            // does not.
            switch (m_clGeoStat.Trend.Ordnung)
            {
                // The _1 buttons are disabled mirrors on the statistics tab and have no handler.
                // An order outside 0 to 3 leaves both groups as they were.
                case 0:
                    RB_NoTrend.Checked = true;
                    RB_NoTrend_1.Checked = true;
                    break;
                case 1:
                    RB_Linear.Checked = true;
                    RB_Linear_1.Checked = true;
                    break;
                case 2:
                    RB_Quadratic.Checked = true;
                    RB_Quadratic_1.Checked = true;
                    break;
                case 3:
                    RB_Cubic.Checked = true;
                    RB_Cubic_1.Checked = true;
                    break;
            }

            // The trend-reduced figures are shown only when a trend exists with order above 0.
            // Otherwise they are cleared, so no values from an earlier trend remain.
            if (!m_clGeoStat.Trend_Missing() && m_clGeoStat.Trend.Ordnung > 0)
            {
                EDT_MidZTrend.Text = m_clGeoStat.MediumTrend.ToString("F3");
                EDT_StdAbwZTrend.Text = m_clGeoStat.StdDeviationTrend.ToString("F3");
                EDT_MidZTrend_2.Text = m_clGeoStat.MediumTrend.ToString("F3");
                EDT_StdAbwZTrend_2.Text = m_clGeoStat.StdDeviationTrend.ToString("F3");
            }
            else
            {
                EDT_MidZTrend.Text = "";
                EDT_StdAbwZTrend.Text = "";
                EDT_MidZTrend_2.Text = "";
                EDT_StdAbwZTrend_2.Text = "";
            }

            // All ten coefficients are shown whatever the order, using the default format rather
            // than F3; Trend.vA must hold at least ten values.
            for (int i = 0; i < 10; i++)
                m_EDT_A[i].Text = m_clGeoStat.Trend.vA[i].ToString();
        }

        /// <summary>
        /// erzeugt und liest eine Messdatei
        /// </summary>
        private void BUT_LoadInput_Click(object sender, EventArgs e)
        {
            // The dialog opens at the default data path with the previously chosen point file
            // preset.
            OpenFileDialog OpenFileDlg = new OpenFileDialog();
            OpenFileDlg.Title = dorvoVioRes.IDS_DGM_30901;
            OpenFileDlg.Multiselect = false;
            OpenFileDlg.AddExtension = true;
            OpenFileDlg.DefaultExt = dorvoVioRes.IDS_EXT_31007;
            OpenFileDlg.Filter = dorvoVioRes.IDS_EXT_31008;
            OpenFileDlg.InitialDirectory = m_clDgmApp.DefaultDataPath;
            OpenFileDlg.FileName = m_clGeoStat.FileName_Pkt;
            // Cancelling leaves the file name, the statistics and the button states unchanged.
            if (OpenFileDlg.ShowDialog() != DialogResult.OK)
                return;

            // Stored before reading because PunkteLesen takes its file from FileName_Pkt.
            m_clGeoStat.FileName_Pkt = OpenFileDlg.FileName;

            // Werte einlesen, notfalls Meldung ausgeben
            if (m_clGeoStat.PunkteLesen())
            {
                // BvMuS runs before the boxes are filled from CountPoints, the ranges and, through
                // SetDlgItems, the mean and deviation.
                m_clGeoStat.BvMuS();
                EDT_CountInput.Text = m_clGeoStat.CountPoints.ToString();
                EDT_MinR.Text = m_clGeoStat.R_min.ToString("F3");
                EDT_MinH.Text = m_clGeoStat.H_min.ToString("F3");
                EDT_MinZ.Text = m_clGeoStat.Z_min.ToString("F3");
                EDT_MaxR.Text = m_clGeoStat.R_max.ToString("F3");
                EDT_MaxH.Text = m_clGeoStat.H_max.ToString("F3");
                EDT_MaxZ.Text = m_clGeoStat.Z_max.ToString("F3");
                SetDlgItems();
            }
            // From here on the target file and the calculation can be used.
            BUT_DrawHisto.Enabled = true;
            BUT_DrawTrend.Enabled = true;
            BUT_LoadSollData.Enabled = true;
            BUT_Calc.Enabled = true;
        }

        /// <summary>
        /// erzeugt und liest eine Datei mit gegebenen Raumpunkten (Schätzwerten)
        /// </summary>
        private void BUT_LoadSollData_Click(object sender, EventArgs e)
        {
            OpenFileDialog OpenFileDlg = new OpenFileDialog();
            OpenFileDlg.Title = dorvoVioRes.IDS_DGM_30917;
            OpenFileDlg.Multiselect = false;
            OpenFileDlg.AddExtension = true;
            OpenFileDlg.DefaultExt = dorvoVioRes.IDS_EXT_31007;
            OpenFileDlg.Filter = dorvoVioRes.IDS_EXT_31008;
            OpenFileDlg.InitialDirectory = m_clDgmApp.DefaultDataPath;
            OpenFileDlg.FileName = m_clGeoStat.FileName_GesPkt;
            if (OpenFileDlg.ShowDialog() != DialogResult.OK)
                return;

            // This name also sets where the isoline buttons look, because they replace its
            // extension with .clc.
            m_clGeoStat.FileName_GesPkt = OpenFileDlg.FileName;
            m_clGeoStat.GesPunkteLesen();
            // New target points make any earlier calculation result outdated.
            m_clGeoStat.SetGeoStatus_CalculationOk(false);
        }

        /// <summary>
        /// führt die Berechnung aus und gibt die Isolinien-Funktionen frei
        /// </summary>
        private void BUT_Calc_Click(object sender, EventArgs e)
        {
            // The isoline buttons read the .clc file beside the target point file, so they are
            // enabled only after a calculation has run.
            m_clGeoStat.Calculate(true);
            BUT_IsoPntSet.Enabled = true;
            BUT_TriangRas.Enabled = true;
            BUT_Grid.Enabled = true;
        }

        /// <summary>
        /// liest den Alpha-Grenzwert
        /// </summary>
        /// <returns></returns>
        private bool GetAlpha()
        {
            double dPar;
            // Parses with the current culture. On failure the box gets focus and callers stop
            // before changing the trend; the value is stored as entered, which the label marks as
            // percent.
            if (!double.TryParse(EDT_Alpha.Text, out dPar))
            {
                EDT_Alpha.Focus();
                MessageBox.Show(dorvoVioRes.IDS_DLG_31588, dorvoVioRes.IDS_DGM_30100);
                return false;
            }
            m_clGeoStat.Trend.Alpha = dPar;
            return true;
        }

        /// <summary>
        /// Parameter laden
        /// </summary>
        private void BUT_Load_Click(object sender, EventArgs e)
        {
            // Coefficients are shown only if Trend_Load succeeds; Trend_BvMuS runs before the
            // display, as in Estimate_Trend.
            if (m_clGeoStat.Trend_Load())
            {
                m_clGeoStat.Trend_BvMuS();
                // Set only for the SetDlgItems call. For example, if order 2 is loaded while
                // linear is checked, checking RB_Quadratic raises RB_Trend_CheckedChanged, which
                // then skips Estimate_Trend and keeps the loaded coefficients.
                m_bTrendGeladen = true;
                SetDlgItems();
                m_bTrendGeladen = false;
            }
        }

        /// <summary>
        /// schätzt die Parameter des Trend
        /// </summary>
        private void Estimate_Trend()
        {
            // A bad alpha aborts before any trend work, so Trend_Sch always runs with the alpha
            // currently in the box.
            if (!GetAlpha())
                return;

            // Estimates for the order last set by RB_Trend_CheckedChanged. When the displayed
            // order already matches, SetDlgItems checks no new button and starts no further
            // estimate.
            if (m_clGeoStat.Trend_Sch())
            {
                m_clGeoStat.Trend_BvMuS();
                SetDlgItems();
            }
        }

        /// <summary>
        /// Same as a change of trend order, but for the order already selected.
        /// </summary>
        private void BUT_Estimate_Click(object sender, EventArgs e)
        {
            Estimate_Trend();
        }

        private void BUT_Optimize_Click(object sender, EventArgs e)
        {
            // Alpha is read first, as for estimating, because the optimisation uses it.
            if (!GetAlpha())
                return;

            // On failure the message is shown and the dialog keeps its old values. Unlike loading
            // and estimating, Trend_BvMuS is not called here before the display.
            if (!m_clGeoStat.Trend_Opti())
            {
                MessageBox.Show(dorvoVioRes.IDS_DLG_31589, dorvoVioRes.IDS_DGM_30100);
                return;
            }
            SetDlgItems();
        }

        /// <summary>
        /// übernimmt die Eingabe im Formular
        /// </summary>
        private void BUT_GetInput_Click(object sender, EventArgs e)
        {
            // Alpha is read and stored first; a bad alpha blocks all coefficients.
            if (!GetAlpha())
                return;

            double dPar;
            // Coefficients are stored one by one, so a bad box stops the loop part way through.
            // For example, if a3 fails, a0 to a2 are already updated and a3 to a9 keep their old
            // values. Nothing is recomputed and the calculation status is left alone.
            for (int i = 0; i < 10; i++)
            {
                if (!double.TryParse(m_EDT_A[i].Text, out dPar))
                {
                    m_EDT_A[i].Focus();
                    MessageBox.Show(dorvoVioRes.IDS_DLG_31588, dorvoVioRes.IDS_DGM_30100);
                    return;
                }
                m_clGeoStat.Trend.vA[i] = dPar;
            }
        }

        /// <summary>
        /// Raised for the button that loses the check and for the one that gains it, so one switch
        /// of order can run this handler twice.
        /// </summary>
        private void RB_Trend_CheckedChanged(object sender, EventArgs e)
        {
            // Starts from order 0 and lets the checked button raise it. The mirror buttons share
            // one group box, so checking one unchecks the rest and exactly one mirror ends up
            // checked.
            m_clGeoStat.Trend.Ordnung = 0;
            RB_NoTrend_1.Checked = true;
            if (RB_Linear.Checked)
            {
                m_clGeoStat.Trend.Ordnung = 1;
                RB_Linear_1.Checked = true;
            }
            if (RB_Quadratic.Checked)
            {
                m_clGeoStat.Trend.Ordnung = 2;
                RB_Quadratic_1.Checked = true;
            }
            if (RB_Cubic.Checked)
            {
                m_clGeoStat.Trend.Ordnung = 3;
                RB_Cubic_1.Checked = true;
            }
            // Changing the order refits the trend, even for order 0, except while loaded
            // parameters are shown.
            if (!m_bTrendGeladen)
                Estimate_Trend();
        }

        #region Bereich der Modellparameter
        /// <summary>
        /// Werte in die Dialogelemente eintragen
        /// </summary>
        private void SetDlgItemsModell()
        {
            // Shows the slot m_nAktStruktur; function codes 1 to 4 match the Tag values of
            // RB_AutoKorr1 to RB_AutoKorr4.
            switch (m_clGeoStat.Parameter.AutoKorrFunctions[m_nAktStruktur])
            {
                case 1: RB_AutoKorr1.Checked = true; break;
                case 2: RB_AutoKorr2.Checked = true; break;
                case 3: RB_AutoKorr3.Checked = true; break;
                case 4: RB_AutoKorr4.Checked = true; break;
            }
            // Default formatting, so GetDlgItemsModell can parse the same text back.
            EDT_Anteil.Text = m_clGeoStat.Parameter.AutoKorrAnteile[m_nAktStruktur].ToString();
            EDT_RWmax.Text = m_clGeoStat.Parameter.ReichweitenMax[m_nAktStruktur].ToString();
            EDT_RWmin.Text = m_clGeoStat.Parameter.ReichweitenMin[m_nAktStruktur].ToString();
            EDT_Richtung.Text = m_clGeoStat.Parameter.Richtungen[m_nAktStruktur].ToString();
            EDT_Radius.Text = m_clGeoStat.Parameter.Radius.ToString();

            // Slots at and above the structure count are reset to function 4 with zero values, so
            // a structure removed by lowering the count comes back empty if the count is raised
            // again. The arrays need four entries.
            for (int i = m_clGeoStat.Parameter.CountStuctures; i < 4; i++)
            {
                m_clGeoStat.Parameter.AutoKorrFunctions[i] = 4;
                m_clGeoStat.Parameter.AutoKorrAnteile[i] = 0.0;
                m_clGeoStat.Parameter.ReichweitenMax[i] = 0.0;
                m_clGeoStat.Parameter.ReichweitenMin[i] = 0.0;
                m_clGeoStat.Parameter.Richtungen[i] = 0.0;
            }
            // The nugget is whatever percentage the active structures leave. For example, shares
            // of 60 and 25 with two structures give 15.000. It is not limited, so shares over 100
            // show a negative nugget.
            double dNugget = 100.0;
            for (int i = 0; i < m_clGeoStat.Parameter.CountStuctures; i++)
                dNugget -= m_clGeoStat.Parameter.AutoKorrAnteile[i];
            Lbl_Nugget.Text = dNugget.ToString("F3");

            // Only the first CountStuctures structure buttons can be chosen; this does not move
            // the check.
            RB_Struktur1.Enabled = m_clGeoStat.Parameter.CountStuctures >= 1;
            RB_Struktur2.Enabled = m_clGeoStat.Parameter.CountStuctures >= 2;
            RB_Struktur3.Enabled = m_clGeoStat.Parameter.CountStuctures >= 3;
            RB_Struktur4.Enabled = m_clGeoStat.Parameter.CountStuctures >= 4;
        }
        /// <summary>
        /// ließt die  Eingabeboxen
        /// </summary>
        /// <returns></returns>
        private bool GetDlgItemsModell()
        {
            // Reads direction, share, maximum range, minimum range and radius into the current
            // slot in that order. The first bad box ends the read with the earlier values already
            // stored, and then the status is not reset even if one of them changed. Callers
            // continue their switch either way.
            bool bChanged = false;
            double dPar;
            if (!double.TryParse(EDT_Richtung.Text, out dPar))
            {
                EDT_Richtung.Focus();
                MessageBox.Show(dorvoVioRes.IDS_DGMLIB_34180, dorvoVioRes.IDS_DGM_30100);
                return false;
            }
            // The direction is in gon and must lie in [0, 200), which is half a circle; 200 itself
            // is refused.
            if (dPar < 0.0 || dPar >= 200.0)
            {
                EDT_Richtung.Focus();
                MessageBox.Show(dorvoVioRes.IDS_DLG_31590, dorvoVioRes.IDS_DGM_30100);
                return false;
            }
            // Exact comparison, so only a value that really differs marks the model as changed.
            bChanged |= m_clGeoStat.Parameter.Richtungen[m_nAktStruktur] != dPar;
            m_clGeoStat.Parameter.Richtungen[m_nAktStruktur] = dPar;

            if (!double.TryParse(EDT_Anteil.Text, out dPar))
            {
                EDT_Anteil.Focus();
                MessageBox.Show(dorvoVioRes.IDS_DGMLIB_34180, dorvoVioRes.IDS_DGM_30100);
                return false;
            }
            bChanged |= m_clGeoStat.Parameter.AutoKorrAnteile[m_nAktStruktur] != dPar;
            m_clGeoStat.Parameter.AutoKorrAnteile[m_nAktStruktur] = dPar;
            if (!double.TryParse(EDT_RWmax.Text, out dPar))
            {
                EDT_RWmax.Focus();
                MessageBox.Show(dorvoVioRes.IDS_DGMLIB_34180, dorvoVioRes.IDS_DGM_30100);
                return false;
            }
            bChanged |= m_clGeoStat.Parameter.ReichweitenMax[m_nAktStruktur] != dPar;
            m_clGeoStat.Parameter.ReichweitenMax[m_nAktStruktur] = dPar;
            if (!double.TryParse(EDT_RWmin.Text, out dPar))
            {
                EDT_RWmin.Focus();
                MessageBox.Show(dorvoVioRes.IDS_DGMLIB_34180, dorvoVioRes.IDS_DGM_30100);
                return false;
            }
            bChanged |= m_clGeoStat.Parameter.ReichweitenMin[m_nAktStruktur] != dPar;
            m_clGeoStat.Parameter.ReichweitenMin[m_nAktStruktur] = dPar;
            if (!double.TryParse(EDT_Radius.Text, out dPar))
            {
                EDT_Radius.Focus();
                MessageBox.Show(dorvoVioRes.IDS_DGMLIB_34180, dorvoVioRes.IDS_DGM_30100);
                return false;
            }
            // The search radius is one value for all structures, not one per slot.
            bChanged |= m_clGeoStat.Parameter.Radius != dPar;
            m_clGeoStat.Parameter.Radius = dPar;

            // The calculation status is cleared only when at least one value differs from what was
            // stored.
            if (bChanged) m_clGeoStat.SetGeoStatus_CalculationOk(false);

            return true;
        }

        private void NumUD_Anzahl_ValueChanged(object sender, EventArgs e)
        {
            // The count is set first so that SetDlgItemsModell resets the slots from the new
            // count. The boxes are saved into the old slot before the view returns to structure 1.
            m_clGeoStat.Parameter.CountStuctures = (int) NumUD_Anzahl.Value;
            GetDlgItemsModell();
            m_nAktStruktur = 0;
            SetDlgItemsModell();
        }

        /// <summary>
        /// Each method handler acts only when its own button becomes checked, because the button
        /// being unchecked raises the same event.
        /// </summary>
        private void RB_Estimate1_CheckedChanged(object sender, EventArgs e)
        {
            if (RB_Estimate1.Checked)
            {
                m_clGeoStat.Parameter.Verfahren = 1;
                m_clGeoStat.SetGeoStatus_CalculationOk(false);
            }
        }

        private void RB_Estimate2_CheckedChanged(object sender, EventArgs e)
        {
            if (RB_Estimate2.Checked)
            {
                m_clGeoStat.Parameter.Verfahren = 2;
                m_clGeoStat.SetGeoStatus_CalculationOk(false);
            }
        }

        private void RB_Estimate3_CheckedChanged(object sender, EventArgs e)
        {
            if (RB_Estimate3.Checked)
            {
                m_clGeoStat.Parameter.Verfahren = 3;
                m_clGeoStat.SetGeoStatus_CalculationOk(false);
            }
        }

        /// <summary>
        /// The boxes still show the current slot, so they are saved before the index moves. Tag
        /// holds the structure number 1 to 4 as text, and the index is that number minus one.
        /// </summary>
        private void RB_Struktur_CheckedChanged(object sender, EventArgs e)
        {
            GetDlgItemsModell();
            RadioButton b = (RadioButton)sender;
            m_nAktStruktur = int.Parse((string)b.Tag) - 1;
            SetDlgItemsModell();
        }

        /// <summary>
        /// Tag holds the function code 1 to 4 as text; the code is stored in the current slot.
        /// </summary>
        private void RB_AutoKorr_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton b = (RadioButton)sender;
            m_clGeoStat.Parameter.AutoKorrFunctions[m_nAktStruktur] = int.Parse((string)b.Tag);
            m_clGeoStat.SetGeoStatus_CalculationOk(false);
        }
        #endregion

        #region Bereich der Schätzung
        private void BUT_Calculate_Click(object sender, EventArgs e)
        {
            // All settings are copied before validation, so a rejected run still leaves these
            // fields updated.
            m_bCutOff = ChkB_CutOff.Checked;
            m_bTransform = ChkB_Transf.Checked;
            m_bTrend = ChkB_Trend.Checked;
            m_nAnzahlKlassen = (int)EDT_AnzKlassen.Value;
            m_nMinAnzahl = (int)EDT_AnzMin.Value;

            double dPar;
            // The default text "0" parses, but the class width check below rejects it until a
            // positive width is entered.
            if (!double.TryParse(EDT_KlassenBreite.Text, out dPar))
            {
                EDT_KlassenBreite.Focus();
                MessageBox.Show(dorvoVioRes.IDS_DGMLIB_34180, dorvoVioRes.IDS_DGM_30100);
                return;
            }
            m_dKlassenBreite = dPar;
            // The cutoff is parsed and passed on even when its checkbox is off.
            if (!double.TryParse(EDT_CutOff.Text, out dPar))
            {
                EDT_CutOff.Focus();
                MessageBox.Show(dorvoVioRes.IDS_DGMLIB_34180, dorvoVioRes.IDS_DGM_30100);
                return;
            }
            m_dCutOff = dPar;

            // For methods above 2 the count must fill a square grid with an odd side length. For
            // example, 25 gives sqrt 5, (5 - 1) * 0.5 = 2, plus 1 = 3 classes per direction. The
            // check then needs (2 * 3 - 1)^2 = 25, which holds. A count of 20 gives 2 per
            // direction and 9 ≠ 20, so it is refused.
            int anzKlassenProRichtung;
            if (m_nVerfahren <= 2)
                anzKlassenProRichtung = m_nAnzahlKlassen;
            else
                anzKlassenProRichtung = (int)((Math.Sqrt(1.0 * m_nAnzahlKlassen) - 1) * 0.5) + 1;  // Anzahl der Klassen pro Richtung
            // Methods 1 and 2 use the count directly and need at least two classes.
            if (m_nVerfahren <= 2 && anzKlassenProRichtung < 2)
            {
                MessageBox.Show(dorvoVioRes.IDS_DLG_31609, dorvoVioRes.IDS_DGM_30100);
                return;
            }
            if (m_nVerfahren > 2)
            {
                // Accepted counts are 9, 25, 49, 81 and so on; 1 would pass the square test but is
                // refused here.
                if (m_nAnzahlKlassen != (2 * anzKlassenProRichtung - 1) * (2 * anzKlassenProRichtung - 1)
                    || m_nAnzahlKlassen < 9)
                {
                    MessageBox.Show(dorvoVioRes.IDS_DLG_31610, dorvoVioRes.IDS_DGM_30100);
                    return;
                }
            }

            if (m_nMinAnzahl < 2)
            {
                MessageBox.Show(dorvoVioRes.IDS_DLG_31611, dorvoVioRes.IDS_DGM_30100);
                return;
            }

            if (m_dKlassenBreite <= 0.0)
            {
                MessageBox.Show(dorvoVioRes.IDS_DLG_31612, dorvoVioRes.IDS_DGM_30100);
                return;
            }

            // Input points must have been loaded through BUT_LoadInput_Click.
            if (m_clGeoStat.CountPoints <= 0)
            { 
                MessageBox.Show(dorvoVioRes.IDS_DLG_31613, dorvoVioRes.IDS_DGM_30100);
                return;
            }

            // A negative result from GEO_Korr only shows a message; the calculation status below
            // is cleared whatever the result.
            if (m_clGeoStat.GEO_Korr(m_nVerfahren, m_bTrend, m_bTransform, m_bCutOff, anzKlassenProRichtung, m_nMinAnzahl, m_dKlassenBreite, m_dCutOff) < 0)
            {
                MessageBox.Show(dorvoVioRes.IDS_DLG_31614, dorvoVioRes.IDS_DGM_30100);
            }
            m_clGeoStat.SetGeoStatus_CalculationOk(false);
        }

        /// <summary>
        /// Tag holds the method number 1 to 6 as text.
        /// </summary>
        private void RB_Verfahren_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton b = (RadioButton)sender;
            m_nVerfahren = int.Parse((string)b.Tag);
            m_clGeoStat.SetGeoStatus_CalculationOk(false);
        }

        private void TabCtrl_GeoStat_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void BUT_IsoPntSet_Click(object sender, EventArgs e)
        {
            // A new isoline object for each click, reading the estimated values and not the input
            // points.
            CL_dorvoVioRAW clIso = new CL_dorvoVioRAW(m_clDgmApp, m_clVdDocument);

            // Dateiname der SchätzwerteDatei
            string strFileName = Path.ChangeExtension(m_clGeoStat.FileName_GesPkt, ".clc");
            clIso.FileName_Pkt = strFileName;

            // Lese als Punktwerte verfügbare XYZ-Informationen ein
            if (!clIso.LoadData())
                return;
            // The form is hidden only after the data has loaded, and it is shown again once
            // triangulation or the isoline dialog has finished.
            this.Hide();
            if (clIso.Triangulation("melbeVik_Geostatistik"))
            {
                // hier wird der ISOLINIEN-Dialog aufgerufen
                Frm_melbeVik_Isolinien dlgIsolinien = new Frm_melbeVik_Isolinien(clIso, E_melbeVik_DlgColor.ShowBoth);
                DialogResult retVal = DialogResult.OK;
                // The same Isolinien dialog is shown after each run. A form closed after
                // ShowDialog is hidden, not disposed, so it can be reused. The loop ends when
                // Dlg_DelIsoLayer returns No or the user answers No to the message.
                while (dlgIsolinien.ShowDialog() == DialogResult.OK)
                {
                    // A No from Dlg_DelIsoLayer ends the loop before any contour lines are drawn.
                    retVal = clIso.Dlg_DelIsoLayer();
                    if (retVal == DialogResult.No)
                    {
                        break;
                    }
                    // hier wird die Isolinien-Berechnung aufgerufen
                    clIso.CreateContourLines();
                    // Asked after each run: Yes opens the isoline dialog again.
                    retVal = MessageBox.Show(dorvoVioRes.IDS_DGM_32460, dorvoVioRes.IDS_DGM_30102, MessageBoxButtons.YesNo);
                    if (retVal == DialogResult.No)
                    {
                        break;
                    }
                }
            }
            this.Show();
        }

        private void BUT_TriangRas_Click(object sender, EventArgs e)
        {
            // Same steps as BUT_IsoPntSet_Click, including the same .clc file and triangulation
            // name.
            CL_dorvoVioRAW clIso = new CL_dorvoVioRAW(m_clDgmApp, m_clVdDocument);

            // Dateiname der SchätzwerteDatei
            string strFileName = Path.ChangeExtension(m_clGeoStat.FileName_GesPkt, ".clc");
            clIso.FileName_Pkt = strFileName;

            // Lese als Punktwerte verfügbare XYZ-Informationen ein
            if (!clIso.LoadData())
                return;
            this.Hide();
            if (clIso.Triangulation("melbeVik_Geostatistik"))
            {
                // hier wird der ISOLINIEN-Dialog aufgerufen
                Frm_melbeVik_Isolinien dlgIsolinien = new Frm_melbeVik_Isolinien(clIso, E_melbeVik_DlgColor.ShowBoth);
                DialogResult retVal = DialogResult.OK;
                while (dlgIsolinien.ShowDialog() == DialogResult.OK)
                {
                    retVal = clIso.Dlg_DelIsoLayer();
                    if (retVal == DialogResult.No)
                    {
                        break;
                    }
                    // hier wird die Isolinien-Berechnung aufgerufen
                    clIso.CreateContourLines();
                    retVal = MessageBox.Show(dorvoVioRes.IDS_DGM_32460, dorvoVioRes.IDS_DGM_30102, MessageBoxButtons.YesNo);
                    if (retVal == DialogResult.No)
                    {
                        break;
                    }
                }
            }
            this.Show();
        }

        private void BUT_Grid_Click(object sender, EventArgs e)
        {
            // The estimates at the grid points are in the same .clc file: their contour lines are
            // drawn as for the point cloud.
            BUT_IsoPntSet_Click(sender, e);
        }
        #endregion

        /// <summary>
        /// Releases the designer container when present and then the form's own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout of the four tab pages. Each Checked or Value default is set before the
        /// event handler is attached, so RB_AutoKorr4, RB_Struktur1 and NumUD_Anzahl raise no
        /// handler during construction; later changes made in code do.
        /// </summary>
        private void InitializeComponent()
        {
            TabCtrl_GeoStat = new TabControl();
            TabPg_GeoStat = new TabPage();
            BUT_Grid = new Button();
            BUT_TriangRas = new Button();
            BUT_IsoPntSet = new Button();
            BUT_DrawTrend = new Button();
            BUT_LoadSollData = new Button();
            BUT_Calc = new Button();
            BUT_DrawHisto = new Button();
            BUT_LoadInput = new Button();
            GrB_Statistik = new GroupBox();
            groupBox1 = new GroupBox();
            RB_Cubic_1 = new RadioButton();
            RB_Quadratic_1 = new RadioButton();
            RB_Linear_1 = new RadioButton();
            RB_NoTrend_1 = new RadioButton();
            EDT_StdAbwZTrend = new TextBox();
            EDT_MidZTrend = new TextBox();
            EDT_StdAbwZ = new TextBox();
            EDT_MidZ = new TextBox();
            label10 = new Label();
            label9 = new Label();
            label8 = new Label();
            label7 = new Label();
            EDT_MaxZ = new TextBox();
            EDT_MinZ = new TextBox();
            EDT_MaxH = new TextBox();
            EDT_MinH = new TextBox();
            EDT_MaxR = new TextBox();
            EDT_MinR = new TextBox();
            label6 = new Label();
            label5 = new Label();
            label4 = new Label();
            EDT_CountInput = new TextBox();
            label3 = new Label();
            label2 = new Label();
            label1 = new Label();
            TabPg_Trend = new TabPage();
            BUT_GetInput = new Button();
            BUT_Optimize = new Button();
            BUT_Estimate = new Button();
            BUT_Load = new Button();
            label30 = new Label();
            EDT_Alpha = new TextBox();
            GrB_Trend = new GroupBox();
            label29 = new Label();
            EDT_A9 = new TextBox();
            label26 = new Label();
            EDT_A8 = new TextBox();
            label27 = new Label();
            EDT_A7 = new TextBox();
            EDT_A6 = new TextBox();
            label28 = new Label();
            label25 = new Label();
            EDT_A5 = new TextBox();
            label23 = new Label();
            EDT_A4 = new TextBox();
            EDT_A3 = new TextBox();
            label24 = new Label();
            label22 = new Label();
            EDT_A2 = new TextBox();
            EDT_A1 = new TextBox();
            label21 = new Label();
            EDT_A0 = new TextBox();
            label20 = new Label();
            groupBox2 = new GroupBox();
            RB_Cubic = new RadioButton();
            RB_Quadratic = new RadioButton();
            RB_Linear = new RadioButton();
            RB_NoTrend = new RadioButton();
            EDT_StdAbwZTrend_2 = new TextBox();
            EDT_MidZTrend_2 = new TextBox();
            EDT_StdAbwZ_2 = new TextBox();
            EDT_MidZ_2 = new TextBox();
            label16 = new Label();
            label17 = new Label();
            label18 = new Label();
            label19 = new Label();
            label15 = new Label();
            label14 = new Label();
            label13 = new Label();
            label12 = new Label();
            label11 = new Label();
            TabPg_Modell = new TabPage();
            groupBox3 = new GroupBox();
            Lbl_Nugget = new Label();
            label37 = new Label();
            label36 = new Label();
            label35 = new Label();
            label34 = new Label();
            label33 = new Label();
            label32 = new Label();
            EDT_Radius = new TextBox();
            EDT_Richtung = new TextBox();
            EDT_RWmin = new TextBox();
            EDT_RWmax = new TextBox();
            EDT_Anteil = new TextBox();
            GrB_AutoKorrFkt = new GroupBox();
            RB_AutoKorr4 = new RadioButton();
            RB_AutoKorr3 = new RadioButton();
            RB_AutoKorr2 = new RadioButton();
            RB_AutoKorr1 = new RadioButton();
            GrB_Stuktur = new GroupBox();
            RB_Struktur4 = new RadioButton();
            RB_Struktur3 = new RadioButton();
            RB_Struktur2 = new RadioButton();
            RB_Struktur1 = new RadioButton();
            NumUD_Anzahl = new NumericUpDown();
            label31 = new Label();
            GrB_EstimateType = new GroupBox();
            RB_Estimate3 = new RadioButton();
            RB_Estimate2 = new RadioButton();
            RB_Estimate1 = new RadioButton();
            TabPg_Estimate = new TabPage();
            EDT_AnzMin = new NumericUpDown();
            EDT_AnzKlassen = new NumericUpDown();
            BUT_Calculate = new Button();
            ChkB_CutOff = new CheckBox();
            ChkB_Transf = new CheckBox();
            ChkB_Trend = new CheckBox();
            label41 = new Label();
            label40 = new Label();
            label39 = new Label();
            label38 = new Label();
            EDT_CutOff = new TextBox();
            EDT_AnzMin1 = new TextBox();
            EDT_KlassenBreite = new TextBox();
            EDT_AnzKlassen1 = new TextBox();
            GrB_EstimateAutoKorr = new GroupBox();
            RB_Verfahren6 = new RadioButton();
            RB_Verfahren5 = new RadioButton();
            RB_Verfahren4 = new RadioButton();
            RB_Verfahren3 = new RadioButton();
            RB_Verfahren2 = new RadioButton();
            RB_Verfahren1 = new RadioButton();
            TabCtrl_GeoStat.SuspendLayout();
            TabPg_GeoStat.SuspendLayout();
            GrB_Statistik.SuspendLayout();
            groupBox1.SuspendLayout();
            TabPg_Trend.SuspendLayout();
            GrB_Trend.SuspendLayout();
            groupBox2.SuspendLayout();
            TabPg_Modell.SuspendLayout();
            groupBox3.SuspendLayout();
            GrB_AutoKorrFkt.SuspendLayout();
            GrB_Stuktur.SuspendLayout();
            ((ISupportInitialize)NumUD_Anzahl).BeginInit();
            GrB_EstimateType.SuspendLayout();
            TabPg_Estimate.SuspendLayout();
            ((ISupportInitialize)EDT_AnzMin).BeginInit();
            ((ISupportInitialize)EDT_AnzKlassen).BeginInit();
            GrB_EstimateAutoKorr.SuspendLayout();
            SuspendLayout();
            // 
            // TabCtrl_GeoStat
            // 
            TabCtrl_GeoStat.Controls.Add(TabPg_GeoStat);
            TabCtrl_GeoStat.Controls.Add(TabPg_Trend);
            TabCtrl_GeoStat.Controls.Add(TabPg_Modell);
            TabCtrl_GeoStat.Controls.Add(TabPg_Estimate);
            TabCtrl_GeoStat.Location = new Point(12, 12);
            TabCtrl_GeoStat.Name = "TabCtrl_GeoStat";
            TabCtrl_GeoStat.SelectedIndex = 0;
            TabCtrl_GeoStat.Size = new Size(625, 376);
            TabCtrl_GeoStat.TabIndex = 0;
            TabCtrl_GeoStat.SelectedIndexChanged += new EventHandler(TabCtrl_GeoStat_SelectedIndexChanged);
            // 
            // TabPg_GeoStat
            // 
            TabPg_GeoStat.Controls.Add(BUT_Grid);
            TabPg_GeoStat.Controls.Add(BUT_TriangRas);
            TabPg_GeoStat.Controls.Add(BUT_IsoPntSet);
            TabPg_GeoStat.Controls.Add(BUT_DrawTrend);
            TabPg_GeoStat.Controls.Add(BUT_LoadSollData);
            TabPg_GeoStat.Controls.Add(BUT_Calc);
            TabPg_GeoStat.Controls.Add(BUT_DrawHisto);
            TabPg_GeoStat.Controls.Add(BUT_LoadInput);
            TabPg_GeoStat.Controls.Add(GrB_Statistik);
            TabPg_GeoStat.Location = new Point(4, 22);
            TabPg_GeoStat.Name = "TabPg_GeoStat";
            TabPg_GeoStat.Padding = new Padding(3);
            TabPg_GeoStat.Size = new Size(617, 350);
            TabPg_GeoStat.TabIndex = 0;
            TabPg_GeoStat.Text = "melbeVik - GeoStatistik";
            TabPg_GeoStat.UseVisualStyleBackColor = true;
            // 
            // BUT_Grid
            // 
            BUT_Grid.Location = new Point(426, 231);
            BUT_Grid.Name = "BUT_Grid";
            BUT_Grid.Size = new Size(152, 23);
            BUT_Grid.TabIndex = 8;
            BUT_Grid.Text = "Isolinien Punktraster";
            BUT_Grid.UseVisualStyleBackColor = true;
            BUT_Grid.Click += new EventHandler(BUT_Grid_Click);
            // 
            // BUT_TriangRas
            // 
            BUT_TriangRas.Location = new Point(426, 202);
            BUT_TriangRas.Name = "BUT_TriangRas";
            BUT_TriangRas.Size = new Size(152, 23);
            BUT_TriangRas.TabIndex = 7;
            BUT_TriangRas.Text = "Isolinien Raster Triang.";
            BUT_TriangRas.UseVisualStyleBackColor = true;
            BUT_TriangRas.Click += new EventHandler(BUT_TriangRas_Click);
            // 
            // BUT_IsoPntSet
            // 
            BUT_IsoPntSet.Location = new Point(426, 173);
            BUT_IsoPntSet.Name = "BUT_IsoPntSet";
            BUT_IsoPntSet.Size = new Size(152, 23);
            BUT_IsoPntSet.TabIndex = 6;
            BUT_IsoPntSet.Text = "Isolinien Punktwolke";
            BUT_IsoPntSet.UseVisualStyleBackColor = true;
            BUT_IsoPntSet.Click += new EventHandler(BUT_IsoPntSet_Click);
            // 
            // BUT_DrawTrend
            // 
            BUT_DrawTrend.Location = new Point(426, 86);
            BUT_DrawTrend.Name = "BUT_DrawTrend";
            BUT_DrawTrend.Size = new Size(152, 23);
            BUT_DrawTrend.TabIndex = 5;
            BUT_DrawTrend.Text = "Trendfunktion zeichnen";
            BUT_DrawTrend.UseVisualStyleBackColor = true;
            // 
            // BUT_LoadSollData
            // 
            BUT_LoadSollData.Location = new Point(426, 115);
            BUT_LoadSollData.Name = "BUT_LoadSollData";
            BUT_LoadSollData.Size = new Size(152, 23);
            BUT_LoadSollData.TabIndex = 4;
            BUT_LoadSollData.Text = "Schätzwert-Datei";
            BUT_LoadSollData.UseVisualStyleBackColor = true;
            BUT_LoadSollData.Click += new EventHandler(BUT_LoadSollData_Click);
            // 
            // BUT_Calc
            // 
            BUT_Calc.Location = new Point(426, 144);
            BUT_Calc.Name = "BUT_Calc";
            BUT_Calc.Size = new Size(152, 23);
            BUT_Calc.TabIndex = 3;
            BUT_Calc.Text = "Berechnung";
            BUT_Calc.UseVisualStyleBackColor = true;
            BUT_Calc.Click += new EventHandler(BUT_Calc_Click);
            // 
            // BUT_DrawHisto
            // 
            BUT_DrawHisto.Location = new Point(426, 57);
            BUT_DrawHisto.Name = "BUT_DrawHisto";
            BUT_DrawHisto.Size = new Size(152, 23);
            BUT_DrawHisto.TabIndex = 2;
            BUT_DrawHisto.Text = "Histogramm zeichnen";
            BUT_DrawHisto.UseVisualStyleBackColor = true;
            // 
            // BUT_LoadInput
            // 
            BUT_LoadInput.Location = new Point(426, 28);
            BUT_LoadInput.Name = "BUT_LoadInput";
            BUT_LoadInput.Size = new Size(152, 23);
            BUT_LoadInput.TabIndex = 1;
            BUT_LoadInput.Text = "Stützwerte lesen";
            BUT_LoadInput.UseVisualStyleBackColor = true;
            BUT_LoadInput.Click += new EventHandler(BUT_LoadInput_Click);
            // 
            // GrB_Statistik
            // 
            GrB_Statistik.Controls.Add(groupBox1);
            GrB_Statistik.Controls.Add(EDT_StdAbwZTrend);
            GrB_Statistik.Controls.Add(EDT_MidZTrend);
            GrB_Statistik.Controls.Add(EDT_StdAbwZ);
            GrB_Statistik.Controls.Add(EDT_MidZ);
            GrB_Statistik.Controls.Add(label10);
            GrB_Statistik.Controls.Add(label9);
            GrB_Statistik.Controls.Add(label8);
            GrB_Statistik.Controls.Add(label7);
            GrB_Statistik.Controls.Add(EDT_MaxZ);
            GrB_Statistik.Controls.Add(EDT_MinZ);
            GrB_Statistik.Controls.Add(EDT_MaxH);
            GrB_Statistik.Controls.Add(EDT_MinH);
            GrB_Statistik.Controls.Add(EDT_MaxR);
            GrB_Statistik.Controls.Add(EDT_MinR);
            GrB_Statistik.Controls.Add(label6);
            GrB_Statistik.Controls.Add(label5);
            GrB_Statistik.Controls.Add(label4);
            GrB_Statistik.Controls.Add(EDT_CountInput);
            GrB_Statistik.Controls.Add(label3);
            GrB_Statistik.Controls.Add(label2);
            GrB_Statistik.Controls.Add(label1);
            GrB_Statistik.Location = new Point(6, 6);
            GrB_Statistik.Name = "GrB_Statistik";
            GrB_Statistik.Size = new Size(414, 326);
            GrB_Statistik.TabIndex = 0;
            GrB_Statistik.TabStop = false;
            GrB_Statistik.Text = "Statistik";
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(RB_Cubic_1);
            groupBox1.Controls.Add(RB_Quadratic_1);
            groupBox1.Controls.Add(RB_Linear_1);
            groupBox1.Controls.Add(RB_NoTrend_1);
            groupBox1.Location = new Point(22, 279);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(370, 39);
            groupBox1.TabIndex = 21;
            groupBox1.TabStop = false;
            groupBox1.Text = "Trend";
            // 
            // RB_Cubic_1
            // 
            RB_Cubic_1.AutoSize = true;
            RB_Cubic_1.Enabled = false;
            RB_Cubic_1.Location = new Point(228, 16);
            RB_Cubic_1.Name = "RB_Cubic_1";
            RB_Cubic_1.Size = new Size(62, 17);
            RB_Cubic_1.TabIndex = 3;
            RB_Cubic_1.TabStop = true;
            RB_Cubic_1.Text = "kubisch";
            RB_Cubic_1.UseVisualStyleBackColor = true;
            // 
            // RB_Quadratic_1
            // 
            RB_Quadratic_1.AutoSize = true;
            RB_Quadratic_1.Enabled = false;
            RB_Quadratic_1.Location = new Point(142, 16);
            RB_Quadratic_1.Name = "RB_Quadratic_1";
            RB_Quadratic_1.Size = new Size(80, 17);
            RB_Quadratic_1.TabIndex = 2;
            RB_Quadratic_1.TabStop = true;
            RB_Quadratic_1.Text = "quadratisch";
            RB_Quadratic_1.UseVisualStyleBackColor = true;
            // 
            // RB_Linear_1
            // 
            RB_Linear_1.AutoSize = true;
            RB_Linear_1.Enabled = false;
            RB_Linear_1.Location = new Point(76, 16);
            RB_Linear_1.Name = "RB_Linear_1";
            RB_Linear_1.Size = new Size(50, 17);
            RB_Linear_1.TabIndex = 1;
            RB_Linear_1.TabStop = true;
            RB_Linear_1.Text = "linear";
            RB_Linear_1.UseVisualStyleBackColor = true;
            // 
            // RB_NoTrend_1
            // 
            RB_NoTrend_1.AutoSize = true;
            RB_NoTrend_1.Enabled = false;
            RB_NoTrend_1.Location = new Point(7, 16);
            RB_NoTrend_1.Name = "RB_NoTrend_1";
            RB_NoTrend_1.Size = new Size(54, 17);
            RB_NoTrend_1.TabIndex = 0;
            RB_NoTrend_1.TabStop = true;
            RB_NoTrend_1.Text = "keiner";
            RB_NoTrend_1.UseVisualStyleBackColor = true;
            // 
            // EDT_StdAbwZTrend
            // 
            EDT_StdAbwZTrend.BorderStyle = BorderStyle.FixedSingle;
            EDT_StdAbwZTrend.Location = new Point(186, 253);
            EDT_StdAbwZTrend.Name = "EDT_StdAbwZTrend";
            EDT_StdAbwZTrend.ReadOnly = true;
            EDT_StdAbwZTrend.Size = new Size(100, 20);
            EDT_StdAbwZTrend.TabIndex = 20;
            // 
            // EDT_MidZTrend
            // 
            EDT_MidZTrend.BorderStyle = BorderStyle.FixedSingle;
            EDT_MidZTrend.Location = new Point(186, 227);
            EDT_MidZTrend.Name = "EDT_MidZTrend";
            EDT_MidZTrend.ReadOnly = true;
            EDT_MidZTrend.Size = new Size(100, 20);
            EDT_MidZTrend.TabIndex = 19;
            // 
            // EDT_StdAbwZ
            // 
            EDT_StdAbwZ.BorderStyle = BorderStyle.FixedSingle;
            EDT_StdAbwZ.Location = new Point(186, 201);
            EDT_StdAbwZ.Name = "EDT_StdAbwZ";
            EDT_StdAbwZ.ReadOnly = true;
            EDT_StdAbwZ.Size = new Size(100, 20);
            EDT_StdAbwZ.TabIndex = 18;
            // 
            // EDT_MidZ
            // 
            EDT_MidZ.BorderStyle = BorderStyle.FixedSingle;
            EDT_MidZ.Location = new Point(186, 175);
            EDT_MidZ.Name = "EDT_MidZ";
            EDT_MidZ.ReadOnly = true;
            EDT_MidZ.Size = new Size(100, 20);
            EDT_MidZ.TabIndex = 17;
            // 
            // label10
            // 
            label10.AutoSize = true;
            label10.Location = new Point(19, 255);
            label10.Name = "label10";
            label10.Size = new Size(154, 13);
            label10.TabIndex = 16;
            label10.Text = "emp. Standardabw. Z (trendb.):";
            // 
            // label9
            // 
            label9.AutoSize = true;
            label9.Location = new Point(19, 229);
            label9.Name = "label9";
            label9.Size = new Size(133, 13);
            label9.TabIndex = 15;
            label9.Text = "emp. Mittelwert Z (trendb.):";
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Location = new Point(19, 203);
            label8.Name = "label8";
            label8.Size = new Size(112, 13);
            label8.TabIndex = 14;
            label8.Text = "emp. Standardabw. Z:";
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Location = new Point(19, 177);
            label7.Name = "label7";
            label7.Size = new Size(91, 13);
            label7.TabIndex = 13;
            label7.Text = "emp. Mittelwert Z:";
            // 
            // EDT_MaxZ
            // 
            EDT_MaxZ.BorderStyle = BorderStyle.FixedSingle;
            EDT_MaxZ.Location = new Point(292, 136);
            EDT_MaxZ.Name = "EDT_MaxZ";
            EDT_MaxZ.ReadOnly = true;
            EDT_MaxZ.Size = new Size(100, 20);
            EDT_MaxZ.TabIndex = 12;
            // 
            // EDT_MinZ
            // 
            EDT_MinZ.BorderStyle = BorderStyle.FixedSingle;
            EDT_MinZ.Location = new Point(186, 136);
            EDT_MinZ.Name = "EDT_MinZ";
            EDT_MinZ.ReadOnly = true;
            EDT_MinZ.Size = new Size(100, 20);
            EDT_MinZ.TabIndex = 11;
            // 
            // EDT_MaxH
            // 
            EDT_MaxH.BorderStyle = BorderStyle.FixedSingle;
            EDT_MaxH.Location = new Point(292, 110);
            EDT_MaxH.Name = "EDT_MaxH";
            EDT_MaxH.ReadOnly = true;
            EDT_MaxH.Size = new Size(100, 20);
            EDT_MaxH.TabIndex = 10;
            // 
            // EDT_MinH
            // 
            EDT_MinH.BorderStyle = BorderStyle.FixedSingle;
            EDT_MinH.Location = new Point(186, 110);
            EDT_MinH.Name = "EDT_MinH";
            EDT_MinH.ReadOnly = true;
            EDT_MinH.Size = new Size(100, 20);
            EDT_MinH.TabIndex = 9;
            // 
            // EDT_MaxR
            // 
            EDT_MaxR.BorderStyle = BorderStyle.FixedSingle;
            EDT_MaxR.Location = new Point(292, 84);
            EDT_MaxR.Name = "EDT_MaxR";
            EDT_MaxR.ReadOnly = true;
            EDT_MaxR.Size = new Size(100, 20);
            EDT_MaxR.TabIndex = 8;
            // 
            // EDT_MinR
            // 
            EDT_MinR.BorderStyle = BorderStyle.FixedSingle;
            EDT_MinR.Location = new Point(186, 84);
            EDT_MinR.Name = "EDT_MinR";
            EDT_MinR.ReadOnly = true;
            EDT_MinR.Size = new Size(100, 20);
            EDT_MinR.TabIndex = 7;
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new Point(19, 138);
            label6.Name = "label6";
            label6.Size = new Size(54, 13);
            label6.TabIndex = 6;
            label6.Text = "Höhe / Z:";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new Point(19, 112);
            label5.Name = "label5";
            label5.Size = new Size(74, 13);
            label5.TabIndex = 5;
            label5.Text = "Hochwert / Y:";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(19, 86);
            label4.Name = "label4";
            label4.Size = new Size(82, 13);
            label4.TabIndex = 4;
            label4.Text = "Rechtswert / X:";
            // 
            // EDT_CountInput
            // 
            EDT_CountInput.BorderStyle = BorderStyle.FixedSingle;
            EDT_CountInput.Location = new Point(186, 30);
            EDT_CountInput.Name = "EDT_CountInput";
            EDT_CountInput.ReadOnly = true;
            EDT_CountInput.Size = new Size(100, 20);
            EDT_CountInput.TabIndex = 3;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(315, 68);
            label3.Name = "label3";
            label3.Size = new Size(51, 13);
            label3.TabIndex = 2;
            label3.Text = "Maximum";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(207, 68);
            label2.Name = "label2";
            label2.Size = new Size(48, 13);
            label2.TabIndex = 1;
            label2.Text = "Minimum";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(19, 32);
            label1.Name = "label1";
            label1.Size = new Size(95, 13);
            label1.TabIndex = 0;
            label1.Text = "Anzahl Stützwerte:";
            // 
            // TabPg_Trend
            // 
            TabPg_Trend.Controls.Add(BUT_GetInput);
            TabPg_Trend.Controls.Add(BUT_Optimize);
            TabPg_Trend.Controls.Add(BUT_Estimate);
            TabPg_Trend.Controls.Add(BUT_Load);
            TabPg_Trend.Controls.Add(label30);
            TabPg_Trend.Controls.Add(EDT_Alpha);
            TabPg_Trend.Controls.Add(GrB_Trend);
            TabPg_Trend.Controls.Add(groupBox2);
            TabPg_Trend.Controls.Add(EDT_StdAbwZTrend_2);
            TabPg_Trend.Controls.Add(EDT_MidZTrend_2);
            TabPg_Trend.Controls.Add(EDT_StdAbwZ_2);
            TabPg_Trend.Controls.Add(EDT_MidZ_2);
            TabPg_Trend.Controls.Add(label16);
            TabPg_Trend.Controls.Add(label17);
            TabPg_Trend.Controls.Add(label18);
            TabPg_Trend.Controls.Add(label19);
            TabPg_Trend.Controls.Add(label15);
            TabPg_Trend.Controls.Add(label14);
            TabPg_Trend.Controls.Add(label13);
            TabPg_Trend.Controls.Add(label12);
            TabPg_Trend.Controls.Add(label11);
            TabPg_Trend.Location = new Point(4, 22);
            TabPg_Trend.Name = "TabPg_Trend";
            TabPg_Trend.Padding = new Padding(3);
            TabPg_Trend.Size = new Size(617, 350);
            TabPg_Trend.TabIndex = 1;
            TabPg_Trend.Text = "Trend";
            TabPg_Trend.UseVisualStyleBackColor = true;
            // 
            // BUT_GetInput
            // 
            BUT_GetInput.Location = new Point(468, 220);
            BUT_GetInput.Name = "BUT_GetInput";
            BUT_GetInput.Size = new Size(130, 23);
            BUT_GetInput.TabIndex = 32;
            BUT_GetInput.Text = "Eingabe übernehmen";
            BUT_GetInput.UseVisualStyleBackColor = true;
            BUT_GetInput.Click += new EventHandler(BUT_GetInput_Click);
            // 
            // BUT_Optimize
            // 
            BUT_Optimize.Location = new Point(468, 191);
            BUT_Optimize.Name = "BUT_Optimize";
            BUT_Optimize.Size = new Size(130, 23);
            BUT_Optimize.TabIndex = 31;
            BUT_Optimize.Text = "optimieren";
            BUT_Optimize.UseVisualStyleBackColor = true;
            BUT_Optimize.Click += new EventHandler(BUT_Optimize_Click);
            // 
            // BUT_Estimate
            // 
            BUT_Estimate.Location = new Point(468, 162);
            BUT_Estimate.Name = "BUT_Estimate";
            BUT_Estimate.Size = new Size(130, 23);
            BUT_Estimate.TabIndex = 30;
            BUT_Estimate.Text = "schätzen";
            BUT_Estimate.UseVisualStyleBackColor = true;
            BUT_Estimate.Click += new EventHandler(BUT_Estimate_Click);
            // 
            // BUT_Load
            // 
            BUT_Load.Location = new Point(468, 133);
            BUT_Load.Name = "BUT_Load";
            BUT_Load.Size = new Size(130, 23);
            BUT_Load.TabIndex = 29;
            BUT_Load.Text = "Datei laden";
            BUT_Load.UseVisualStyleBackColor = true;
            BUT_Load.Click += new EventHandler(BUT_Load_Click);
            // 
            // label30
            // 
            label30.AutoSize = true;
            label30.Location = new Point(19, 321);
            label30.Name = "label30";
            label30.Size = new Size(145, 13);
            label30.TabIndex = 28;
            label30.Text = "Irrtumswahrscheinlichkeit [%]:";
            // 
            // EDT_Alpha
            // 
            EDT_Alpha.Location = new Point(170, 318);
            EDT_Alpha.Name = "EDT_Alpha";
            EDT_Alpha.Size = new Size(74, 20);
            EDT_Alpha.TabIndex = 27;
            // 
            // GrB_Trend
            // 
            GrB_Trend.Controls.Add(label29);
            GrB_Trend.Controls.Add(EDT_A9);
            GrB_Trend.Controls.Add(label26);
            GrB_Trend.Controls.Add(EDT_A8);
            GrB_Trend.Controls.Add(label27);
            GrB_Trend.Controls.Add(EDT_A7);
            GrB_Trend.Controls.Add(EDT_A6);
            GrB_Trend.Controls.Add(label28);
            GrB_Trend.Controls.Add(label25);
            GrB_Trend.Controls.Add(EDT_A5);
            GrB_Trend.Controls.Add(label23);
            GrB_Trend.Controls.Add(EDT_A4);
            GrB_Trend.Controls.Add(EDT_A3);
            GrB_Trend.Controls.Add(label24);
            GrB_Trend.Controls.Add(label22);
            GrB_Trend.Controls.Add(EDT_A2);
            GrB_Trend.Controls.Add(EDT_A1);
            GrB_Trend.Controls.Add(label21);
            GrB_Trend.Controls.Add(EDT_A0);
            GrB_Trend.Controls.Add(label20);
            GrB_Trend.Location = new Point(15, 118);
            GrB_Trend.Name = "GrB_Trend";
            GrB_Trend.Size = new Size(447, 143);
            GrB_Trend.TabIndex = 26;
            GrB_Trend.TabStop = false;
            // 
            // label29
            // 
            label29.AutoSize = true;
            label29.Location = new Point(334, 106);
            label29.Name = "label29";
            label29.Size = new Size(22, 13);
            label29.TabIndex = 21;
            label29.Text = "a9:";
            // 
            // EDT_A9
            // 
            EDT_A9.Location = new Point(362, 103);
            EDT_A9.Name = "EDT_A9";
            EDT_A9.Size = new Size(74, 20);
            EDT_A9.TabIndex = 20;
            // 
            // label26
            // 
            label26.AutoSize = true;
            label26.Location = new Point(334, 80);
            label26.Name = "label26";
            label26.Size = new Size(22, 13);
            label26.TabIndex = 19;
            label26.Text = "a8:";
            // 
            // EDT_A8
            // 
            EDT_A8.Location = new Point(362, 77);
            EDT_A8.Name = "EDT_A8";
            EDT_A8.Size = new Size(74, 20);
            EDT_A8.TabIndex = 18;
            // 
            // label27
            // 
            label27.AutoSize = true;
            label27.Location = new Point(334, 54);
            label27.Name = "label27";
            label27.Size = new Size(22, 13);
            label27.TabIndex = 17;
            label27.Text = "a7:";
            // 
            // EDT_A7
            // 
            EDT_A7.Location = new Point(362, 51);
            EDT_A7.Name = "EDT_A7";
            EDT_A7.Size = new Size(74, 20);
            EDT_A7.TabIndex = 16;
            // 
            // EDT_A6
            // 
            EDT_A6.Location = new Point(362, 25);
            EDT_A6.Name = "EDT_A6";
            EDT_A6.Size = new Size(74, 20);
            EDT_A6.TabIndex = 15;
            // 
            // label28
            // 
            label28.AutoSize = true;
            label28.Location = new Point(334, 28);
            label28.Name = "label28";
            label28.Size = new Size(22, 13);
            label28.TabIndex = 14;
            label28.Text = "a6:";
            // 
            // label25
            // 
            label25.AutoSize = true;
            label25.Location = new Point(226, 80);
            label25.Name = "label25";
            label25.Size = new Size(22, 13);
            label25.TabIndex = 13;
            label25.Text = "a5:";
            // 
            // EDT_A5
            // 
            EDT_A5.Location = new Point(254, 77);
            EDT_A5.Name = "EDT_A5";
            EDT_A5.Size = new Size(74, 20);
            EDT_A5.TabIndex = 12;
            // 
            // label23
            // 
            label23.AutoSize = true;
            label23.Location = new Point(226, 54);
            label23.Name = "label23";
            label23.Size = new Size(22, 13);
            label23.TabIndex = 11;
            label23.Text = "a4:";
            // 
            // EDT_A4
            // 
            EDT_A4.Location = new Point(254, 51);
            EDT_A4.Name = "EDT_A4";
            EDT_A4.Size = new Size(74, 20);
            EDT_A4.TabIndex = 10;
            // 
            // EDT_A3
            // 
            EDT_A3.Location = new Point(254, 25);
            EDT_A3.Name = "EDT_A3";
            EDT_A3.Size = new Size(74, 20);
            EDT_A3.TabIndex = 9;
            // 
            // label24
            // 
            label24.AutoSize = true;
            label24.Location = new Point(226, 28);
            label24.Name = "label24";
            label24.Size = new Size(22, 13);
            label24.TabIndex = 8;
            label24.Text = "a3:";
            // 
            // label22
            // 
            label22.AutoSize = true;
            label22.Location = new Point(117, 54);
            label22.Name = "label22";
            label22.Size = new Size(22, 13);
            label22.TabIndex = 7;
            label22.Text = "a2:";
            // 
            // EDT_A2
            // 
            EDT_A2.Location = new Point(145, 51);
            EDT_A2.Name = "EDT_A2";
            EDT_A2.Size = new Size(74, 20);
            EDT_A2.TabIndex = 6;
            // 
            // EDT_A1
            // 
            EDT_A1.Location = new Point(145, 25);
            EDT_A1.Name = "EDT_A1";
            EDT_A1.Size = new Size(74, 20);
            EDT_A1.TabIndex = 5;
            // 
            // label21
            // 
            label21.AutoSize = true;
            label21.Location = new Point(117, 28);
            label21.Name = "label21";
            label21.Size = new Size(22, 13);
            label21.TabIndex = 4;
            label21.Text = "a1:";
            // 
            // EDT_A0
            // 
            EDT_A0.Location = new Point(37, 25);
            EDT_A0.Name = "EDT_A0";
            EDT_A0.Size = new Size(74, 20);
            EDT_A0.TabIndex = 3;
            // 
            // label20
            // 
            label20.AutoSize = true;
            label20.Location = new Point(9, 28);
            label20.Name = "label20";
            label20.Size = new Size(22, 13);
            label20.TabIndex = 2;
            label20.Text = "a0:";
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(RB_Cubic);
            groupBox2.Controls.Add(RB_Quadratic);
            groupBox2.Controls.Add(RB_Linear);
            groupBox2.Controls.Add(RB_NoTrend);
            groupBox2.Location = new Point(15, 267);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new Size(370, 39);
            groupBox2.TabIndex = 25;
            groupBox2.TabStop = false;
            groupBox2.Text = "Trend";
            // 
            // RB_Cubic
            // 
            RB_Cubic.AutoSize = true;
            RB_Cubic.Location = new Point(228, 16);
            RB_Cubic.Name = "RB_Cubic";
            RB_Cubic.Size = new Size(62, 17);
            RB_Cubic.TabIndex = 3;
            RB_Cubic.TabStop = true;
            RB_Cubic.Text = "kubisch";
            RB_Cubic.UseVisualStyleBackColor = true;
            RB_Cubic.CheckedChanged += new EventHandler(RB_Trend_CheckedChanged);
            // 
            // RB_Quadratic
            // 
            RB_Quadratic.AutoSize = true;
            RB_Quadratic.Location = new Point(142, 16);
            RB_Quadratic.Name = "RB_Quadratic";
            RB_Quadratic.Size = new Size(80, 17);
            RB_Quadratic.TabIndex = 2;
            RB_Quadratic.TabStop = true;
            RB_Quadratic.Text = "quadratisch";
            RB_Quadratic.UseVisualStyleBackColor = true;
            RB_Quadratic.CheckedChanged += new EventHandler(RB_Trend_CheckedChanged);
            // 
            // RB_Linear
            // 
            RB_Linear.AutoSize = true;
            RB_Linear.Location = new Point(76, 16);
            RB_Linear.Name = "RB_Linear";
            RB_Linear.Size = new Size(50, 17);
            RB_Linear.TabIndex = 1;
            RB_Linear.TabStop = true;
            RB_Linear.Text = "linear";
            RB_Linear.UseVisualStyleBackColor = true;
            RB_Linear.CheckedChanged += new EventHandler(RB_Trend_CheckedChanged);
            // 
            // RB_NoTrend
            // 
            RB_NoTrend.AutoSize = true;
            RB_NoTrend.Location = new Point(7, 16);
            RB_NoTrend.Name = "RB_NoTrend";
            RB_NoTrend.Size = new Size(54, 17);
            RB_NoTrend.TabIndex = 0;
            RB_NoTrend.TabStop = true;
            RB_NoTrend.Text = "keiner";
            RB_NoTrend.UseVisualStyleBackColor = true;
            RB_NoTrend.CheckedChanged += new EventHandler(RB_Trend_CheckedChanged);
            // 
            // EDT_StdAbwZTrend_2
            // 
            EDT_StdAbwZTrend_2.BorderStyle = BorderStyle.FixedSingle;
            EDT_StdAbwZTrend_2.Location = new Point(464, 92);
            EDT_StdAbwZTrend_2.Name = "EDT_StdAbwZTrend_2";
            EDT_StdAbwZTrend_2.ReadOnly = true;
            EDT_StdAbwZTrend_2.Size = new Size(100, 20);
            EDT_StdAbwZTrend_2.TabIndex = 24;
            // 
            // EDT_MidZTrend_2
            // 
            EDT_MidZTrend_2.BorderStyle = BorderStyle.FixedSingle;
            EDT_MidZTrend_2.Location = new Point(464, 66);
            EDT_MidZTrend_2.Name = "EDT_MidZTrend_2";
            EDT_MidZTrend_2.ReadOnly = true;
            EDT_MidZTrend_2.Size = new Size(100, 20);
            EDT_MidZTrend_2.TabIndex = 23;
            // 
            // EDT_StdAbwZ_2
            // 
            EDT_StdAbwZ_2.BorderStyle = BorderStyle.FixedSingle;
            EDT_StdAbwZ_2.Location = new Point(464, 40);
            EDT_StdAbwZ_2.Name = "EDT_StdAbwZ_2";
            EDT_StdAbwZ_2.ReadOnly = true;
            EDT_StdAbwZ_2.Size = new Size(100, 20);
            EDT_StdAbwZ_2.TabIndex = 22;
            // 
            // EDT_MidZ_2
            // 
            EDT_MidZ_2.BorderStyle = BorderStyle.FixedSingle;
            EDT_MidZ_2.Location = new Point(464, 14);
            EDT_MidZ_2.Name = "EDT_MidZ_2";
            EDT_MidZ_2.ReadOnly = true;
            EDT_MidZ_2.Size = new Size(100, 20);
            EDT_MidZ_2.TabIndex = 21;
            // 
            // label16
            // 
            label16.AutoSize = true;
            label16.Location = new Point(308, 94);
            label16.Name = "label16";
            label16.Size = new Size(154, 13);
            label16.TabIndex = 20;
            label16.Text = "emp. Standardabw. Z (trendb.):";
            // 
            // label17
            // 
            label17.AutoSize = true;
            label17.Location = new Point(308, 68);
            label17.Name = "label17";
            label17.Size = new Size(133, 13);
            label17.TabIndex = 19;
            label17.Text = "emp. Mittelwert Z (trendb.):";
            // 
            // label18
            // 
            label18.AutoSize = true;
            label18.Location = new Point(308, 42);
            label18.Name = "label18";
            label18.Size = new Size(112, 13);
            label18.TabIndex = 18;
            label18.Text = "emp. Standardabw. Z:";
            // 
            // label19
            // 
            label19.AutoSize = true;
            label19.Location = new Point(308, 16);
            label19.Name = "label19";
            label19.Size = new Size(91, 13);
            label19.TabIndex = 17;
            label19.Text = "emp. Mittelwert Z:";
            // 
            // label15
            // 
            label15.AutoSize = true;
            label15.Location = new Point(69, 94);
            label15.Name = "label15";
            label15.Size = new Size(231, 13);
            label15.TabIndex = 4;
            label15.Text = "+ a6 * h**3 + a7 * h**2*r + a8 * h*r**2 + a9 * r**3";
            // 
            // label14
            // 
            label14.AutoSize = true;
            label14.Location = new Point(69, 68);
            label14.Name = "label14";
            label14.Size = new Size(156, 13);
            label14.TabIndex = 3;
            label14.Text = "+ a3 * h**2 + a4 * h*r + a5 * r**2";
            // 
            // label13
            // 
            label13.AutoSize = true;
            label13.Location = new Point(69, 42);
            label13.Name = "label13";
            label13.Size = new Size(81, 13);
            label13.TabIndex = 2;
            label13.Text = "+ a1 * h + a2 * r";
            // 
            // label12
            // 
            label12.AutoSize = true;
            label12.Location = new Point(69, 16);
            label12.Name = "label12";
            label12.Size = new Size(28, 13);
            label12.TabIndex = 1;
            label12.Text = "   a0";
            // 
            // label11
            // 
            label11.AutoSize = true;
            label11.Location = new Point(23, 16);
            label11.Name = "label11";
            label11.Size = new Size(40, 13);
            label11.TabIndex = 0;
            label11.Text = "Tr(z) = ";
            // 
            // TabPg_Modell
            // 
            TabPg_Modell.Controls.Add(groupBox3);
            TabPg_Modell.Controls.Add(GrB_EstimateType);
            TabPg_Modell.Location = new Point(4, 22);
            TabPg_Modell.Name = "TabPg_Modell";
            TabPg_Modell.Size = new Size(617, 350);
            TabPg_Modell.TabIndex = 2;
            TabPg_Modell.Text = "Modellparameter";
            TabPg_Modell.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            groupBox3.Controls.Add(Lbl_Nugget);
            groupBox3.Controls.Add(label37);
            groupBox3.Controls.Add(label36);
            groupBox3.Controls.Add(label35);
            groupBox3.Controls.Add(label34);
            groupBox3.Controls.Add(label33);
            groupBox3.Controls.Add(label32);
            groupBox3.Controls.Add(EDT_Radius);
            groupBox3.Controls.Add(EDT_Richtung);
            groupBox3.Controls.Add(EDT_RWmin);
            groupBox3.Controls.Add(EDT_RWmax);
            groupBox3.Controls.Add(EDT_Anteil);
            groupBox3.Controls.Add(GrB_AutoKorrFkt);
            groupBox3.Controls.Add(GrB_Stuktur);
            groupBox3.Controls.Add(NumUD_Anzahl);
            groupBox3.Controls.Add(label31);
            groupBox3.Location = new Point(19, 104);
            groupBox3.Name = "groupBox3";
            groupBox3.Size = new Size(565, 215);
            groupBox3.TabIndex = 1;
            groupBox3.TabStop = false;
            // 
            // Lbl_Nugget
            // 
            Lbl_Nugget.AutoSize = true;
            Lbl_Nugget.Location = new Point(445, 184);
            Lbl_Nugget.Name = "Lbl_Nugget";
            Lbl_Nugget.Size = new Size(13, 13);
            Lbl_Nugget.TabIndex = 15;
            Lbl_Nugget.Text = "--";
            // 
            // label37
            // 
            label37.AutoSize = true;
            label37.Location = new Point(281, 184);
            label37.Name = "label37";
            label37.Size = new Size(155, 13);
            label37.TabIndex = 14;
            label37.Text = "Nuggeteffekt                       [%]:";
            // 
            // label36
            // 
            label36.AutoSize = true;
            label36.Location = new Point(281, 162);
            label36.Name = "label36";
            label36.Size = new Size(154, 13);
            label36.TabIndex = 13;
            label36.Text = "Suchradius f. Stützwerte     [m]:";
            // 
            // label35
            // 
            label35.AutoSize = true;
            label35.Location = new Point(281, 136);
            label35.Name = "label35";
            label35.Size = new Size(165, 13);
            label35.TabIndex = 12;
            label35.Text = "Richtung der max. Reichw. [gon]:";
            // 
            // label34
            // 
            label34.AutoSize = true;
            label34.Location = new Point(281, 110);
            label34.Name = "label34";
            label34.Size = new Size(153, 13);
            label34.TabIndex = 11;
            label34.Text = "min. Reichweite der ac.f.    [m]:";
            // 
            // label33
            // 
            label33.AutoSize = true;
            label33.Location = new Point(281, 84);
            label33.Name = "label33";
            label33.Size = new Size(153, 13);
            label33.TabIndex = 10;
            label33.Text = "max. Reichweite der ac.f.   [m]:";
            // 
            // label32
            // 
            label32.AutoSize = true;
            label32.Location = new Point(281, 58);
            label32.Name = "label32";
            label32.Size = new Size(151, 13);
            label32.TabIndex = 9;
            label32.Text = "proz. Anteil der ac.f.           [%]:";
            // 
            // EDT_Radius
            // 
            EDT_Radius.Location = new Point(448, 159);
            EDT_Radius.Name = "EDT_Radius";
            EDT_Radius.Size = new Size(100, 20);
            EDT_Radius.TabIndex = 8;
            // 
            // EDT_Richtung
            // 
            EDT_Richtung.Location = new Point(448, 133);
            EDT_Richtung.Name = "EDT_Richtung";
            EDT_Richtung.Size = new Size(100, 20);
            EDT_Richtung.TabIndex = 7;
            // 
            // EDT_RWmin
            // 
            EDT_RWmin.Location = new Point(448, 107);
            EDT_RWmin.Name = "EDT_RWmin";
            EDT_RWmin.Size = new Size(100, 20);
            EDT_RWmin.TabIndex = 6;
            // 
            // EDT_RWmax
            // 
            EDT_RWmax.Location = new Point(448, 81);
            EDT_RWmax.Name = "EDT_RWmax";
            EDT_RWmax.Size = new Size(100, 20);
            EDT_RWmax.TabIndex = 5;
            // 
            // EDT_Anteil
            // 
            EDT_Anteil.Location = new Point(448, 55);
            EDT_Anteil.Name = "EDT_Anteil";
            EDT_Anteil.Size = new Size(100, 20);
            EDT_Anteil.TabIndex = 4;
            // 
            // GrB_AutoKorrFkt
            // 
            GrB_AutoKorrFkt.Controls.Add(RB_AutoKorr4);
            GrB_AutoKorrFkt.Controls.Add(RB_AutoKorr3);
            GrB_AutoKorrFkt.Controls.Add(RB_AutoKorr2);
            GrB_AutoKorrFkt.Controls.Add(RB_AutoKorr1);
            GrB_AutoKorrFkt.Location = new Point(107, 55);
            GrB_AutoKorrFkt.Name = "GrB_AutoKorrFkt";
            GrB_AutoKorrFkt.Size = new Size(152, 125);
            GrB_AutoKorrFkt.TabIndex = 3;
            GrB_AutoKorrFkt.TabStop = false;
            GrB_AutoKorrFkt.Text = "Autokorrelationsfunktion";
            // 
            // RB_AutoKorr4
            // 
            RB_AutoKorr4.AutoSize = true;
            RB_AutoKorr4.Checked = true;
            RB_AutoKorr4.Location = new Point(20, 88);
            RB_AutoKorr4.Name = "RB_AutoKorr4";
            RB_AutoKorr4.Size = new Size(50, 17);
            RB_AutoKorr4.TabIndex = 3;
            RB_AutoKorr4.TabStop = true;
            RB_AutoKorr4.Tag = "4";
            RB_AutoKorr4.Text = "linear";
            RB_AutoKorr4.UseVisualStyleBackColor = true;
            RB_AutoKorr4.CheckedChanged += new EventHandler(RB_AutoKorr_CheckedChanged);
            // 
            // RB_AutoKorr3
            // 
            RB_AutoKorr3.AutoSize = true;
            RB_AutoKorr3.Location = new Point(20, 65);
            RB_AutoKorr3.Name = "RB_AutoKorr3";
            RB_AutoKorr3.Size = new Size(70, 17);
            RB_AutoKorr3.TabIndex = 2;
            RB_AutoKorr3.TabStop = true;
            RB_AutoKorr3.Tag = "3";
            RB_AutoKorr3.Text = "sphärisch";
            RB_AutoKorr3.UseVisualStyleBackColor = true;
            RB_AutoKorr3.CheckedChanged += new EventHandler(RB_AutoKorr_CheckedChanged);
            // 
            // RB_AutoKorr2
            // 
            RB_AutoKorr2.AutoSize = true;
            RB_AutoKorr2.Location = new Point(20, 42);
            RB_AutoKorr2.Name = "RB_AutoKorr2";
            RB_AutoKorr2.Size = new Size(74, 17);
            RB_AutoKorr2.TabIndex = 1;
            RB_AutoKorr2.TabStop = true;
            RB_AutoKorr2.Tag = "2";
            RB_AutoKorr2.Text = "Gauss'sch";
            RB_AutoKorr2.UseVisualStyleBackColor = true;
            RB_AutoKorr2.CheckedChanged += new EventHandler(RB_AutoKorr_CheckedChanged);
            // 
            // RB_AutoKorr1
            // 
            RB_AutoKorr1.AutoSize = true;
            RB_AutoKorr1.Location = new Point(20, 19);
            RB_AutoKorr1.Name = "RB_AutoKorr1";
            RB_AutoKorr1.Size = new Size(81, 17);
            RB_AutoKorr1.TabIndex = 0;
            RB_AutoKorr1.TabStop = true;
            RB_AutoKorr1.Tag = "1";
            RB_AutoKorr1.Text = "exponentiell";
            RB_AutoKorr1.UseVisualStyleBackColor = true;
            RB_AutoKorr1.CheckedChanged += new EventHandler(RB_AutoKorr_CheckedChanged);
            // 
            // GrB_Stuktur
            // 
            GrB_Stuktur.Controls.Add(RB_Struktur4);
            GrB_Stuktur.Controls.Add(RB_Struktur3);
            GrB_Stuktur.Controls.Add(RB_Struktur2);
            GrB_Stuktur.Controls.Add(RB_Struktur1);
            GrB_Stuktur.Location = new Point(15, 55);
            GrB_Stuktur.Name = "GrB_Stuktur";
            GrB_Stuktur.Size = new Size(71, 125);
            GrB_Stuktur.TabIndex = 2;
            GrB_Stuktur.TabStop = false;
            GrB_Stuktur.Text = "Struktur";
            // 
            // RB_Struktur4
            // 
            RB_Struktur4.AutoSize = true;
            RB_Struktur4.Location = new Point(15, 88);
            RB_Struktur4.Name = "RB_Struktur4";
            RB_Struktur4.Size = new Size(31, 17);
            RB_Struktur4.TabIndex = 3;
            RB_Struktur4.TabStop = true;
            RB_Struktur4.Tag = "4";
            RB_Struktur4.Text = "4";
            RB_Struktur4.UseVisualStyleBackColor = true;
            RB_Struktur4.CheckedChanged += new EventHandler(RB_Struktur_CheckedChanged);
            // 
            // RB_Struktur3
            // 
            RB_Struktur3.AutoSize = true;
            RB_Struktur3.Location = new Point(15, 65);
            RB_Struktur3.Name = "RB_Struktur3";
            RB_Struktur3.Size = new Size(31, 17);
            RB_Struktur3.TabIndex = 2;
            RB_Struktur3.TabStop = true;
            RB_Struktur3.Tag = "3";
            RB_Struktur3.Text = "3";
            RB_Struktur3.UseVisualStyleBackColor = true;
            RB_Struktur3.CheckedChanged += new EventHandler(RB_Struktur_CheckedChanged);
            // 
            // RB_Struktur2
            // 
            RB_Struktur2.AutoSize = true;
            RB_Struktur2.Location = new Point(15, 42);
            RB_Struktur2.Name = "RB_Struktur2";
            RB_Struktur2.Size = new Size(31, 17);
            RB_Struktur2.TabIndex = 1;
            RB_Struktur2.TabStop = true;
            RB_Struktur2.Tag = "2";
            RB_Struktur2.Text = "2";
            RB_Struktur2.UseVisualStyleBackColor = true;
            RB_Struktur2.CheckedChanged += new EventHandler(RB_Struktur_CheckedChanged);
            // 
            // RB_Struktur1
            // 
            RB_Struktur1.AutoSize = true;
            RB_Struktur1.Checked = true;
            RB_Struktur1.Location = new Point(15, 19);
            RB_Struktur1.Name = "RB_Struktur1";
            RB_Struktur1.Size = new Size(31, 17);
            RB_Struktur1.TabIndex = 0;
            RB_Struktur1.TabStop = true;
            RB_Struktur1.Tag = "1";
            RB_Struktur1.Text = "1";
            RB_Struktur1.UseVisualStyleBackColor = true;
            RB_Struktur1.CheckedChanged += new EventHandler(RB_Struktur_CheckedChanged);
            // 
            // NumUD_Anzahl
            // 
            NumUD_Anzahl.Location = new Point(265, 25);
            NumUD_Anzahl.Maximum = new decimal(new int[] { 4, 0, 0, 0 });
            NumUD_Anzahl.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            NumUD_Anzahl.Name = "NumUD_Anzahl";
            NumUD_Anzahl.Size = new Size(42, 20);
            NumUD_Anzahl.TabIndex = 1;
            NumUD_Anzahl.Value = new decimal(new int[] { 1, 0, 0, 0 });
            NumUD_Anzahl.ValueChanged += new EventHandler(NumUD_Anzahl_ValueChanged);
            // 
            // label31
            // 
            label31.AutoSize = true;
            label31.Location = new Point(12, 27);
            label31.Name = "label31";
            label31.Size = new Size(247, 13);
            label31.TabIndex = 0;
            label31.Text = "Anzahl der Strukturen (Autokorrelationsfunktionen):";
            // 
            // GrB_EstimateType
            // 
            GrB_EstimateType.Controls.Add(RB_Estimate3);
            GrB_EstimateType.Controls.Add(RB_Estimate2);
            GrB_EstimateType.Controls.Add(RB_Estimate1);
            GrB_EstimateType.Location = new Point(19, 14);
            GrB_EstimateType.Name = "GrB_EstimateType";
            GrB_EstimateType.Size = new Size(565, 67);
            GrB_EstimateType.TabIndex = 0;
            GrB_EstimateType.TabStop = false;
            GrB_EstimateType.Text = "Schätzverfahren";
            // 
            // RB_Estimate3
            // 
            RB_Estimate3.AutoSize = true;
            RB_Estimate3.Location = new Point(405, 28);
            RB_Estimate3.Name = "RB_Estimate3";
            RB_Estimate3.Size = new Size(125, 17);
            RB_Estimate3.TabIndex = 2;
            RB_Estimate3.TabStop = true;
            RB_Estimate3.Text = "gewöhnliches Kriging";
            RB_Estimate3.UseVisualStyleBackColor = true;
            RB_Estimate3.CheckedChanged += new EventHandler(RB_Estimate3_CheckedChanged);
            // 
            // RB_Estimate2
            // 
            RB_Estimate2.AutoSize = true;
            RB_Estimate2.Location = new Point(250, 28);
            RB_Estimate2.Name = "RB_Estimate2";
            RB_Estimate2.Size = new Size(106, 17);
            RB_Estimate2.TabIndex = 1;
            RB_Estimate2.TabStop = true;
            RB_Estimate2.Text = "einfaches Kriging";
            RB_Estimate2.UseVisualStyleBackColor = true;
            RB_Estimate2.CheckedChanged += new EventHandler(RB_Estimate2_CheckedChanged);
            // 
            // RB_Estimate1
            // 
            RB_Estimate1.AutoSize = true;
            RB_Estimate1.Location = new Point(15, 28);
            RB_Estimate1.Name = "RB_Estimate1";
            RB_Estimate1.Size = new Size(186, 17);
            RB_Estimate1.TabIndex = 0;
            RB_Estimate1.TabStop = true;
            RB_Estimate1.Text = "sequentielle Gauß'sche Simulation";
            RB_Estimate1.UseVisualStyleBackColor = true;
            RB_Estimate1.CheckedChanged += new EventHandler(RB_Estimate1_CheckedChanged);
            // 
            // TabPg_Estimate
            // 
            TabPg_Estimate.Controls.Add(EDT_AnzMin);
            TabPg_Estimate.Controls.Add(EDT_AnzKlassen);
            TabPg_Estimate.Controls.Add(BUT_Calculate);
            TabPg_Estimate.Controls.Add(ChkB_CutOff);
            TabPg_Estimate.Controls.Add(ChkB_Transf);
            TabPg_Estimate.Controls.Add(ChkB_Trend);
            TabPg_Estimate.Controls.Add(label41);
            TabPg_Estimate.Controls.Add(label40);
            TabPg_Estimate.Controls.Add(label39);
            TabPg_Estimate.Controls.Add(label38);
            TabPg_Estimate.Controls.Add(EDT_CutOff);
            TabPg_Estimate.Controls.Add(EDT_AnzMin1);
            TabPg_Estimate.Controls.Add(EDT_KlassenBreite);
            TabPg_Estimate.Controls.Add(EDT_AnzKlassen1);
            TabPg_Estimate.Controls.Add(GrB_EstimateAutoKorr);
            TabPg_Estimate.Location = new Point(4, 22);
            TabPg_Estimate.Name = "TabPg_Estimate";
            TabPg_Estimate.Size = new Size(617, 350);
            TabPg_Estimate.TabIndex = 3;
            TabPg_Estimate.Text = "Schätzung der 1D- und 2D-Autokorrelation";
            TabPg_Estimate.UseVisualStyleBackColor = true;
            // 
            // EDT_AnzMin
            // 
            EDT_AnzMin.Location = new Point(350, 96);
            EDT_AnzMin.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
            EDT_AnzMin.Name = "EDT_AnzMin";
            EDT_AnzMin.Size = new Size(100, 20);
            EDT_AnzMin.TabIndex = 14;
            EDT_AnzMin.Value = new decimal(new int[] { 2, 0, 0, 0 });
            // 
            // EDT_AnzKlassen
            // 
            EDT_AnzKlassen.Location = new Point(350, 41);
            EDT_AnzKlassen.Name = "EDT_AnzKlassen";
            EDT_AnzKlassen.Size = new Size(100, 20);
            EDT_AnzKlassen.TabIndex = 13;
            // 
            // BUT_Calculate
            // 
            BUT_Calculate.Location = new Point(236, 179);
            BUT_Calculate.Name = "BUT_Calculate";
            BUT_Calculate.Size = new Size(157, 23);
            BUT_Calculate.TabIndex = 12;
            BUT_Calculate.Text = "Schätzung ausführen";
            BUT_Calculate.UseVisualStyleBackColor = true;
            BUT_Calculate.Click += new EventHandler(BUT_Calculate_Click);
            // 
            // ChkB_CutOff
            // 
            ChkB_CutOff.AutoSize = true;
            ChkB_CutOff.Location = new Point(484, 124);
            ChkB_CutOff.Name = "ChkB_CutOff";
            ChkB_CutOff.Size = new Size(100, 17);
            ChkB_CutOff.TabIndex = 11;
            ChkB_CutOff.Text = "Cutoff festlegen";
            ChkB_CutOff.UseVisualStyleBackColor = true;
            // 
            // ChkB_Transf
            // 
            ChkB_Transf.AutoSize = true;
            ChkB_Transf.Location = new Point(484, 72);
            ChkB_Transf.Name = "ChkB_Transf";
            ChkB_Transf.Size = new Size(102, 17);
            ChkB_Transf.TabIndex = 10;
            ChkB_Transf.Text = "Transf. in N(0,1)";
            ChkB_Transf.UseVisualStyleBackColor = true;
            // 
            // ChkB_Trend
            // 
            ChkB_Trend.AutoSize = true;
            ChkB_Trend.Location = new Point(484, 44);
            ChkB_Trend.Name = "ChkB_Trend";
            ChkB_Trend.Size = new Size(103, 17);
            ChkB_Trend.TabIndex = 9;
            ChkB_Trend.Text = "Trend abspalten";
            ChkB_Trend.UseVisualStyleBackColor = true;
            // 
            // label41
            // 
            label41.AutoSize = true;
            label41.Location = new Point(233, 124);
            label41.Name = "label41";
            label41.Size = new Size(38, 13);
            label41.TabIndex = 8;
            label41.Text = "Cutoff:";
            // 
            // label40
            // 
            label40.AutoSize = true;
            label40.Location = new Point(233, 98);
            label40.Name = "label40";
            label40.Size = new Size(104, 13);
            label40.TabIndex = 7;
            label40.Text = "min. Anzahl für Korr.:";
            // 
            // label39
            // 
            label39.AutoSize = true;
            label39.Location = new Point(233, 72);
            label39.Name = "label39";
            label39.Size = new Size(73, 13);
            label39.TabIndex = 6;
            label39.Text = "Klassenbreite:";
            // 
            // label38
            // 
            label38.AutoSize = true;
            label38.Location = new Point(233, 46);
            label38.Name = "label38";
            label38.Size = new Size(100, 13);
            label38.TabIndex = 5;
            label38.Text = "Anzahl der Klassen:";
            // 
            // EDT_CutOff
            // 
            EDT_CutOff.Location = new Point(350, 121);
            EDT_CutOff.Name = "EDT_CutOff";
            EDT_CutOff.Size = new Size(100, 20);
            EDT_CutOff.TabIndex = 4;
            EDT_CutOff.Text = "0";
            // 
            // EDT_AnzMin1
            // 
            EDT_AnzMin1.Location = new Point(233, 227);
            EDT_AnzMin1.Name = "EDT_AnzMin1";
            EDT_AnzMin1.Size = new Size(100, 20);
            EDT_AnzMin1.TabIndex = 3;
            // 
            // EDT_KlassenBreite
            // 
            EDT_KlassenBreite.Location = new Point(350, 69);
            EDT_KlassenBreite.Name = "EDT_KlassenBreite";
            EDT_KlassenBreite.Size = new Size(100, 20);
            EDT_KlassenBreite.TabIndex = 2;
            EDT_KlassenBreite.Text = "0";
            // 
            // EDT_AnzKlassen1
            // 
            EDT_AnzKlassen1.Location = new Point(350, 227);
            EDT_AnzKlassen1.Name = "EDT_AnzKlassen1";
            EDT_AnzKlassen1.Size = new Size(100, 20);
            EDT_AnzKlassen1.TabIndex = 1;
            // 
            // GrB_EstimateAutoKorr
            // 
            GrB_EstimateAutoKorr.Controls.Add(RB_Verfahren6);
            GrB_EstimateAutoKorr.Controls.Add(RB_Verfahren5);
            GrB_EstimateAutoKorr.Controls.Add(RB_Verfahren4);
            GrB_EstimateAutoKorr.Controls.Add(RB_Verfahren3);
            GrB_EstimateAutoKorr.Controls.Add(RB_Verfahren2);
            GrB_EstimateAutoKorr.Controls.Add(RB_Verfahren1);
            GrB_EstimateAutoKorr.Location = new Point(13, 19);
            GrB_EstimateAutoKorr.Name = "GrB_EstimateAutoKorr";
            GrB_EstimateAutoKorr.Size = new Size(188, 183);
            GrB_EstimateAutoKorr.TabIndex = 0;
            GrB_EstimateAutoKorr.TabStop = false;
            GrB_EstimateAutoKorr.Text = "Schätzverfahren";
            // 
            // RB_Verfahren6
            // 
            RB_Verfahren6.AutoSize = true;
            RB_Verfahren6.Location = new Point(15, 140);
            RB_Verfahren6.Name = "RB_Verfahren6";
            RB_Verfahren6.Size = new Size(119, 17);
            RB_Verfahren6.TabIndex = 5;
            RB_Verfahren6.TabStop = true;
            RB_Verfahren6.Tag = "6";
            RB_Verfahren6.Text = "2D-Semivariogramm";
            RB_Verfahren6.UseVisualStyleBackColor = true;
            RB_Verfahren6.CheckedChanged += new EventHandler(RB_Verfahren_CheckedChanged);
            // 
            // RB_Verfahren5
            // 
            RB_Verfahren5.AutoSize = true;
            RB_Verfahren5.Location = new Point(15, 117);
            RB_Verfahren5.Name = "RB_Verfahren5";
            RB_Verfahren5.Size = new Size(106, 17);
            RB_Verfahren5.TabIndex = 4;
            RB_Verfahren5.TabStop = true;
            RB_Verfahren5.Tag = "5";
            RB_Verfahren5.Text = "2D-Korrelogramm";
            RB_Verfahren5.UseVisualStyleBackColor = true;
            RB_Verfahren5.CheckedChanged += new EventHandler(RB_Verfahren_CheckedChanged);
            // 
            // RB_Verfahren4
            // 
            RB_Verfahren4.AutoSize = true;
            RB_Verfahren4.Location = new Point(15, 94);
            RB_Verfahren4.Name = "RB_Verfahren4";
            RB_Verfahren4.Size = new Size(127, 17);
            RB_Verfahren4.TabIndex = 3;
            RB_Verfahren4.TabStop = true;
            RB_Verfahren4.Tag = "4";
            RB_Verfahren4.Text = "2D-Kovarianzfunktion";
            RB_Verfahren4.UseVisualStyleBackColor = true;
            RB_Verfahren4.CheckedChanged += new EventHandler(RB_Verfahren_CheckedChanged);
            // 
            // RB_Verfahren3
            // 
            RB_Verfahren3.AutoSize = true;
            RB_Verfahren3.Location = new Point(15, 71);
            RB_Verfahren3.Name = "RB_Verfahren3";
            RB_Verfahren3.Size = new Size(119, 17);
            RB_Verfahren3.TabIndex = 2;
            RB_Verfahren3.TabStop = true;
            RB_Verfahren3.Tag = "3";
            RB_Verfahren3.Text = "1D-Semivariogramm";
            RB_Verfahren3.UseVisualStyleBackColor = true;
            RB_Verfahren3.CheckedChanged += new EventHandler(RB_Verfahren_CheckedChanged);
            // 
            // RB_Verfahren2
            // 
            RB_Verfahren2.AutoSize = true;
            RB_Verfahren2.Location = new Point(15, 48);
            RB_Verfahren2.Name = "RB_Verfahren2";
            RB_Verfahren2.Size = new Size(106, 17);
            RB_Verfahren2.TabIndex = 1;
            RB_Verfahren2.TabStop = true;
            RB_Verfahren2.Tag = "2";
            RB_Verfahren2.Text = "1D-Korrelogramm";
            RB_Verfahren2.UseVisualStyleBackColor = true;
            RB_Verfahren2.CheckedChanged += new EventHandler(RB_Verfahren_CheckedChanged);
            // 
            // RB_Verfahren1
            // 
            RB_Verfahren1.AutoSize = true;
            RB_Verfahren1.Location = new Point(15, 25);
            RB_Verfahren1.Name = "RB_Verfahren1";
            RB_Verfahren1.Size = new Size(127, 17);
            RB_Verfahren1.TabIndex = 0;
            RB_Verfahren1.TabStop = true;
            RB_Verfahren1.Tag = "1";
            RB_Verfahren1.Text = "1D-Kovarianzfunktion";
            RB_Verfahren1.UseVisualStyleBackColor = true;
            RB_Verfahren1.CheckedChanged += new EventHandler(RB_Verfahren_CheckedChanged);
            // 
            // FRM_VD_melbeVik_GeoStat
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(649, 393);
            Controls.Add(TabCtrl_GeoStat);
            Name = "FRM_VD_melbeVik_GeoStat";
            Text = "FRM_VD_melbeVik_GeoStat";
            TabCtrl_GeoStat.ResumeLayout(false);
            TabPg_GeoStat.ResumeLayout(false);
            GrB_Statistik.ResumeLayout(false);
            GrB_Statistik.PerformLayout();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            TabPg_Trend.ResumeLayout(false);
            TabPg_Trend.PerformLayout();
            GrB_Trend.ResumeLayout(false);
            GrB_Trend.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            TabPg_Modell.ResumeLayout(false);
            groupBox3.ResumeLayout(false);
            groupBox3.PerformLayout();
            GrB_AutoKorrFkt.ResumeLayout(false);
            GrB_AutoKorrFkt.PerformLayout();
            GrB_Stuktur.ResumeLayout(false);
            GrB_Stuktur.PerformLayout();
            ((ISupportInitialize)NumUD_Anzahl).EndInit();
            GrB_EstimateType.ResumeLayout(false);
            GrB_EstimateType.PerformLayout();
            TabPg_Estimate.ResumeLayout(false);
            TabPg_Estimate.PerformLayout();
            ((ISupportInitialize)EDT_AnzMin).EndInit();
            ((ISupportInitialize)EDT_AnzKlassen).EndInit();
            GrB_EstimateAutoKorr.ResumeLayout(false);
            GrB_EstimateAutoKorr.PerformLayout();
            ResumeLayout(false);
        }
    }
}
