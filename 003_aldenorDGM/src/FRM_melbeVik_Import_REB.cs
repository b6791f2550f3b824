/*
 * Collects the paths of up to three REB input files (DA 45, DA 49, DA 58) and a DGM output path,
 * then passes the inputs to the caller's CL_melbeVik object through Load_REBfile. If loading
 * succeeds and saving is enabled, OK also writes the model with SaveDgmToFile. The input and
 * output paths are kept in text fields until OK is pressed. The shared m_clDgm object's
 * FileName_Pkt is overwritten along the way: first with the input path, and later with the output
 * path just before saving. The caller reads the outcome from DialogResult, which is OK, Abort or
 * Cancel.
 */
using System;
using System.IO;
using System.Windows.Forms;
using aldenor.DGM.Properties;

namespace aldenor.DGM
{
    /// <summary>
    /// Import DGM
    /// </summary>
    public partial class FRM_melbeVik_Import_REB : Form
    {
        /// <summary>
        /// Owned by the caller; loading, saving and FileName_Pkt changes made here stay on that
        /// object after the dialog closes.
        /// </summary>
        private CL_melbeVik m_clDgm = null;
        /// <summary>
        /// Start folder for every file dialog and for the output-name query.
        /// </summary>
        private String m_csAktEnvPath = String.Empty;
        private Boolean m_bSaveToFile = true;

        /// <summary>
        /// Eingabe REB-Dateien
        /// </summary>
        /// <param name="clDgm">Input DGM</param>
        /// <param name="csAktEnvPath">Arbeitspfad</param>
        /// <param name="bSaveToFile">import and save to file</param>
        public FRM_melbeVik_Import_REB(CL_melbeVik clDgm, String csAktEnvPath, Boolean bSaveToFile)
        {
            InitializeComponent();
            this.m_clDgm = clDgm;
            this.m_csAktEnvPath = csAktEnvPath;

            // Initialwert setzen
            this.EDT_Input_DA45.Text = String.Empty;
            this.EDT_Input_DA49.Text = String.Empty;
            this.EDT_Input_DA58.Text = String.Empty;
            this.EDT_DGM.Text = String.Empty;

            // When false, only loading happens on OK, and the output row is hidden, so EDT_DGM is
            // never read.
            this.m_bSaveToFile = bSaveToFile;
            if (!this.m_bSaveToFile)
            {
                this.BUT_DGM.Visible = false;
                this.EDT_DGM.Visible = false;
            }
        }
        /// <summary>
        /// Übergabe REB-Datei
        /// </summary>
        public String REB_FileName
        {
            get
            {
                return this.EDT_Input_DA45.Text.Trim();
            }

            // Unlike the DA 45 browse handler, this setter replaces the output name
            // unconditionally; for example, "survey.txt" becomes "survey" with the FileExt_dg1
            // extension, since Path.ChangeExtension swaps only the last extension.
            set
            {
                this.EDT_Input_DA45.Text = value;
                this.m_clDgm.FileName_Pkt = value;
                this.EDT_DGM.Text = Path.ChangeExtension(value, melbeVikRes.FileExt_dg1);
            }
        }
        #region Button Events


        /// <summary>
        /// DGM Eingabe REB
        /// </summary>
        private void BUT_Ok_Click(Object sender, EventArgs e)
        {
            // Empty DA 49 or DA 58 fields reach Load_REBfile as empty strings; only DA 45 is
            // checked below.
            String EingabeDgmDA45 = this.EDT_Input_DA45.Text.Trim();
            String EingabeDgmDA49 = this.EDT_Input_DA49.Text.Trim();
            String EingabeDgmDA58 = this.EDT_Input_DA58.Text.Trim();

            // Eingabe prüfen
            if (String.IsNullOrEmpty(EingabeDgmDA45))
            {
                MessageBox.Show(this, melbeVikRes.IDS_DGM_32190, melbeVikRes.FrmHeader_Error,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Returning here keeps the dialog open for another attempt.
                EDT_Input_DA45.Focus();
                return;
            }

            // Einlesen REBs und Interpolationen starten
            bool bLoaded = this.m_clDgm.Load_REBfile(EingabeDgmDA45, EingabeDgmDA49, EingabeDgmDA58);
            if (bLoaded)
            {
                if (this.m_bSaveToFile)
                {
                    // An empty output name skips saving, yet the dialog still closes with OK
                    // because the load succeeded.
                    if (!String.IsNullOrEmpty(this.EDT_DGM.Text.Trim()))
                    {
                        // Replaces the input path that the browse handler or setter stored in
                        // FileName_Pkt, before SaveDgmToFile is called.
                        this.m_clDgm.FileName_Pkt = this.EDT_DGM.Text.Trim();
                        this.m_clDgm.SaveDgmToFile();
                    }
                }
            }

            // OK only when Load_REBfile returned true; files that could not be loaded close the
            // dialog as aborted, so the caller does not take them as imported.
            this.DialogResult = bLoaded ? DialogResult.OK : DialogResult.Abort;
            this.Close();
        }

        /// <summary>
        /// Import-Dialog abbrechen
        /// </summary>
        private void BUT_Cancel_Click(Object sender, EventArgs e)
        {
            // Closing with Cancel never calls Load_REBfile, so m_clDgm keeps only FileName_Pkt
            // changes made by browsing.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Hilfedatei
        /// </summary>
        private void BUT_Help_Click(Object sender, EventArgs e)
        {
            Help.ShowHelp(this, CL_melbeVik_App.HelpFile, HelpNavigator.TopicId, melbeVikRes.HELP_ImportREB);
        }

        /// <summary>
        /// Eingabedatei DA45 öffnen
        /// </summary>
        private void BUT_Input_DA45_Click(Object sender, EventArgs e)
        {
            // All three browse handlers configure the dialog the same way; FilterIndex is 1-based,
            // so 2 preselects the second filter of IDS_EXT_31012.
            var openFileDialog = new OpenFileDialog();

            // Dialog konfigurieren
            openFileDialog.Title = melbeVikRes.IDS_DGM_309011;
            openFileDialog.Multiselect = false;
            openFileDialog.AddExtension = true;
            openFileDialog.DefaultExt = melbeVikRes.IDS_EXT_31007;
            openFileDialog.Filter = melbeVikRes.IDS_EXT_31012;
            openFileDialog.InitialDirectory = this.m_csAktEnvPath;
            // Eingabewert initialisieren
            openFileDialog.FilterIndex = 2;

            // Nutzereingaben auslesen
            if (openFileDialog.ShowDialog() != DialogResult.OK)
            {
                // Cancelling the file dialog leaves all fields and m_clDgm unchanged.
                return;
            }

            // Eingabewert holen
            this.EDT_Input_DA45.Text = openFileDialog.FileName;

            // use the same file name for the output DGM
            if (String.IsNullOrEmpty(this.EDT_DGM.Text.Trim()))
            {
                // Only an empty output field is filled, so a name chosen with BUT_DGM, or one
                // derived from an earlier DA 45 pick, is kept.
                this.m_clDgm.FileName_Pkt = openFileDialog.FileName;
                this.EDT_DGM.Text = Path.ChangeExtension(openFileDialog.FileName, melbeVikRes.FileExt_dg1);
            }
        }

        /// <summary>
        /// Eingabedatei DA49 öffnen
        /// </summary>
        private void BUT_Input_DA49_Click(Object sender, EventArgs e)
        {
            // Fills only its own field; m_clDgm and the output name are not touched.
            var openFileDialog = new OpenFileDialog();

            // Dialog konfigurieren
            openFileDialog.Title = melbeVikRes.IDS_DGM_309012;
            openFileDialog.Multiselect = false;
            openFileDialog.AddExtension = true;
            openFileDialog.DefaultExt = melbeVikRes.IDS_EXT_31007;
            openFileDialog.Filter = melbeVikRes.IDS_EXT_31012;
            openFileDialog.InitialDirectory = this.m_csAktEnvPath;
            // Eingabewert initialisieren
            openFileDialog.FilterIndex = 2;

            // Nutzereingaben auslesen
            if (openFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            // Eingabewert holen
            this.EDT_Input_DA49.Text = openFileDialog.FileName;
        }

        /// <summary>
        /// Eingabedatei DA58 öffnen
        /// </summary>
        private void BUT_Input_DA58_Click(Object sender, EventArgs e)
        {
            // Same as the DA 49 handler, for the DA 58 field.
            var openFileDialog = new OpenFileDialog();

            // Dialog konfigurieren
            openFileDialog.Title = melbeVikRes.IDS_DGM_309013;
            openFileDialog.Multiselect = false;
            openFileDialog.AddExtension = true;
            openFileDialog.DefaultExt = melbeVikRes.IDS_EXT_31007;
            openFileDialog.Filter = melbeVikRes.IDS_EXT_31012;
            openFileDialog.InitialDirectory = this.m_csAktEnvPath;
            // Eingabewert initialisieren
            openFileDialog.FilterIndex = 2;

            // Nutzereingaben auslesen
            if (openFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            // Eingabewert holen
            this.EDT_Input_DA58.Text = openFileDialog.FileName;
        }


        /// <summary>
        /// DGM-Datei Abspeicherung festlegen
        /// </summary>
        private void BUT_DGM_Click(Object sender, EventArgs e)
        {
            //
            // Die Ausgabedatei definieren
            //
            if (this.m_clDgm.QueryDateinameForOutput(melbeVikRes.IDS_DGM_30951, this.m_csAktEnvPath))
            {
                // Copied only when QueryDateinameForOutput returns true; otherwise the field keeps
                // its previous value.
                this.EDT_DGM.Text = this.m_clDgm.FileName_Dg1;
            }
        }


        #endregion Button Events
    }
}
