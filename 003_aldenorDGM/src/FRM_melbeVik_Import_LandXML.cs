using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using aldenor.DGM.Properties;

namespace aldenor.DGM
{
    /// <summary>
    /// Import LandXML-Dateien
    /// </summary>
    public partial class FRM_melbeVik_Import_LandXML : Form
    {
        /// <summary>
        /// The caller's model object; this dialog writes file names into it and loads the surface
        /// into it.
        /// </summary>
        private CL_melbeVik m_clDgm = null;
        private string m_csAktEnvPath = String.Empty;
        private Boolean m_bSaveToFile = true;

        /// <summary>
        /// Eingabe LandXML-Dateien
        /// </summary>
        /// <param name="clDgm">Input DGM</param>
        /// <param name="csAktEnvPath">Arbeitspfad</param>
        /// <param name="bSaveToFile">import and save to file</param>
        public FRM_melbeVik_Import_LandXML(CL_melbeVik clDgm, String csAktEnvPath, Boolean bSaveToFile)
        {
            InitializeComponent();
            this.m_clDgm = clDgm;
            this.m_csAktEnvPath = csAktEnvPath;

            // Initialwert setzen
            this.EDT_Input_XML.Text = String.Empty;
            this.EDT_DGM.Text = String.Empty;

            this.m_bSaveToFile = bSaveToFile;
            if (!this.m_bSaveToFile)
            {
                // Together with the OK handler's m_bSaveToFile check, hiding these means no output
                // file is written in this mode.
                this.BUT_DGM.Visible = false;
                this.EDT_DGM.Visible = false;
            }
        }

        /// <summary>
        /// Übergabe LandXML-Datei
        /// </summary>
        public string LandXML_FileName
        {
            get
            {
                return this.EDT_Input_XML.Text.Trim();
            }

            set
            {
                this.EDT_Input_XML.Text = value;
                this.m_clDgm.FileName_Pkt = value;
                // Unlike the browse button, this setter always replaces the output name, e.g.
                // "site.xml" becomes "site" plus the extension in FileExt_dg1.
                this.EDT_DGM.Text = Path.ChangeExtension(value, melbeVikRes.FileExt_dg1);

                // read the list of surfaces in the LandXML-file
                List<String> lSurfaceNames = LandXmlParser.Load_ListOfSurfaces(value);
                // Cleared first so surfaces of a previously chosen file do not remain selectable.
                this.CB_Surfaces.Items.Clear();
                for (int i = 0; i < lSurfaceNames.Count; i++)
                {
                    CB_Surfaces.Items.Add(lSurfaceNames[i]);
                }
                if (lSurfaceNames.Count > 0)
                {
                    // select first surface
                    CB_Surfaces.SelectedItem = CB_Surfaces.Items[0];
                }
            }
        }

        #region Button Events

        /// <summary>
        /// DGM Eingabe LandXML
        /// </summary>
        private void BUT_Ok_Click(Object sender, EventArgs e)
        {
            String EingabeDgmLandXml = this.EDT_Input_XML.Text.Trim();
            // SelectedIndex is -1 when the file listed no surfaces; otherwise it is the position
            // in the order the parser returned.
            int iRetLandXML = this.CB_Surfaces.SelectedIndex;

            // Eingabe prüfen
            if (String.IsNullOrEmpty(EingabeDgmLandXml))
            {
                MessageBox.Show(this, melbeVikRes.IDS_DGM_32190, melbeVikRes.FrmHeader_Error,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                EDT_Input_XML.Focus();
                return;
            }

            // Einlesen LandXML und Interpolationen starten
            bool bLoaded = this.m_clDgm.Load_LandXML(EingabeDgmLandXml, iRetLandXML);
            if (bLoaded)
            {
                if (this.m_bSaveToFile)
                {
                    // An empty output name skips saving without any message.
                    if (!String.IsNullOrEmpty(this.EDT_DGM.Text.Trim()))
                    {
                        // SaveDgmToFile takes no name, so the output name is written into
                        // FileName_Pkt first, replacing the input path stored there.
                        this.m_clDgm.FileName_Pkt = this.EDT_DGM.Text.Trim();
                        this.m_clDgm.SaveDgmToFile();
                    }
                }
            }

            // OK only when Load_LandXML returned true; a surface that could not be loaded closes
            // the dialog as aborted, so the caller does not take it as imported.
            this.DialogResult = bLoaded ? DialogResult.OK : DialogResult.Abort;
            this.Close();
        }

        /// <summary>
        /// Import-Dialog abbrechen
        /// </summary>
        private void BUT_Cancel_Click(Object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Hilfedatei
        /// </summary>
        private void BUT_Help_Click(Object sender, EventArgs e)
        {
            Help.ShowHelp(this, CL_melbeVik_App.HelpFile, HelpNavigator.TopicId, melbeVikRes.HELP_ImportLandXML);
        }

        /// <summary>
        /// Eingabedatei öffnen
        /// </summary>
        private void BUT_Input_XML_Click(Object sender, EventArgs e)
        {
            var openFileDialog = new OpenFileDialog();

            // Dialog konfigurieren
            openFileDialog.Title = melbeVikRes.IDS_DGM_309014;
            openFileDialog.Multiselect = false;
            openFileDialog.AddExtension = true;
            openFileDialog.DefaultExt = melbeVikRes.IDS_EXT_31008_XML;
            openFileDialog.Filter = melbeVikRes.IDS_EXT_31009;
            // FilterIndex is 1-based, so the 2 set below selects the second filter pair of the
            // resource filter string.
            openFileDialog.InitialDirectory = this.m_csAktEnvPath;
            // Eingabewert initialisieren
            openFileDialog.FilterIndex = 2;

            // Nutzereingaben auslesen
            if (openFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            // Eingabewert holen
            this.EDT_Input_XML.Text = openFileDialog.FileName;

            // use the same file name for the output DGM
            if (String.IsNullOrEmpty(this.EDT_DGM.Text.Trim()))
            {
                // Only filled while the output field is empty, so a name chosen with the DGM
                // button or an earlier pick is kept.
                this.m_clDgm.FileName_Pkt = openFileDialog.FileName;
                this.EDT_DGM.Text = Path.ChangeExtension(openFileDialog.FileName, melbeVikRes.FileExt_dg1);
            }

            // read the list of surfaces in the LandXML-file
            List<String> lSurfaceNames = LandXmlParser.Load_ListOfSurfaces(openFileDialog.FileName);
            this.CB_Surfaces.Items.Clear();
            for (int i = 0; i < lSurfaceNames.Count; i++)
            {
                CB_Surfaces.Items.Add( lSurfaceNames[i] );
            }
            if (lSurfaceNames.Count > 0)
            {
                // select first surface
                CB_Surfaces.SelectedItem = CB_Surfaces.Items[ 0 ];
            }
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
                this.EDT_DGM.Text = this.m_clDgm.FileName_Dg1;
            }
        }

        #endregion Button Events
    }
}
