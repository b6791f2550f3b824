using aldenor.DGM.Properties;
using System;
using System.Windows.Forms;

namespace aldenor.DGM
{
    /// <summary>
    /// Standardeinstellungen der Anwendung
    /// </summary>
    public partial class FRM_melbeVik_Defaults : Form
    {
        /// <summary>
        /// Referenz auf Standardwerte
        /// </summary>
        CL_melbeVik_Defaults m_clDefaults;

        /// <summary>
        /// Konstruktur
        /// </summary>
        /// <param name="clDefaults">Defaults</param>
        public FRM_melbeVik_Defaults(CL_melbeVik_Defaults clDefaults)
        {
            InitializeComponent();

            m_clDefaults = clDefaults;

            // Setting Value outside the control's Minimum and Maximum throws. Neither is set for
            // this control, so a stored radius outside 0 to 100 fails here, as do values outside 0
            // to 100 for the angle and outside 0.01 to 100 for the scale.
            NUD_Fangradius.Value     = (decimal)(m_clDefaults.m_dPktFangRadius);
            NUD_IsoDiffWkl.Value     = (decimal)(m_clDefaults.m_dIsoDiffWinkel);
            // Both buttons are set, so exactly one is checked.
            RB_IsoNorm.Checked       = m_clDefaults.m_bIsoNormBeschriftung;
            RB_VonUnten.Checked      = !m_clDefaults.m_bIsoNormBeschriftung;

            EDT_Punktsymbol.Text     = m_clDefaults.m_csPktSymbol;
            EDT_PktPattern.Text      = m_clDefaults.m_csDGMMatchPS;
            EDT_SymbolKz.Text        = m_clDefaults.m_csPktSymbolKz;
            EDT_SymbolTable.Text     = m_clDefaults.m_csPktSymbolTable;
            NUD_PktSymFaktor.Value   = (decimal)(m_clDefaults.m_dPktMasstab);
        }

        /// <summary>
        /// "OK" wurde betätigt: Eigenschaften sichern
        /// 2009-08-23: Problem, dass eventuell andere Dateien definiert worden sind wurde
        ///             damit gelöst, dass neue Pfade in die verborgenen Einstellungen (INI)
        ///             geschreiben werden, um diese dann am Ende persistieren
        /// 2010-04-20: Speicherung alle Werte zentral im Benutzerbereich, verborgene werden
        ///             nicht mehr benötigt
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BUT_Ok_Click(object sender, EventArgs e)
        {
            CL_melbeVik_App clApp = new CL_melbeVik_App();
            clApp.Load_Ini_LastUsed();

            // These values go into the caller's object at once. If saving below throws, they stay
            // changed in memory and the dialog stays open.
            m_clDefaults.m_dPktFangRadius       = (double)(NUD_Fangradius.Value);
            m_clDefaults.m_dIsoDiffWinkel       = (double)(NUD_IsoDiffWkl.Value);
            m_clDefaults.m_bIsoNormBeschriftung = RB_IsoNorm.Checked;
            // Surrounding blanks are removed. Empty input is stored as an empty string.
            m_clDefaults.m_csPktSymbol          = EDT_Punktsymbol.Text.Trim();
            m_clDefaults.m_csDGMMatchPS         = EDT_PktPattern.Text.Trim();
            m_clDefaults.m_csPktSymbolKz        = EDT_SymbolKz.Text.Trim();
            m_clDefaults.m_csPktSymbolTable     = EDT_SymbolTable.Text.Trim();
            // The control's minimum of 0.01 keeps the scale above zero. It steps by 0.5.
            m_clDefaults.m_dPktMasstab          = (double)(NUD_PktSymFaktor.Value);

            clApp.CopyDefaults(m_clDefaults);

            // The file lies in the user's settings path, so every user keeps separate defaults.
            string csDefaultsFile = clApp.FileNameAtUserIniPath(aldenor.DGM.Properties.melbeVikRes.DGM_XINI);
            m_clDefaults.Serialize(csDefaultsFile);

            // ... und schliessen
            DialogResult = DialogResult.OK;
            Close();
        }//FUN-E-- BUT_Ok_Click

        /// <summary>
        /// "Abbrechen"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BUT_Cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }//FUN-E-- BUT_Cancel_Click

        /// <summary>
        /// "Hilfe"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BUT_Help_Click(object sender, EventArgs e)
        {
            Help.ShowHelp(
                this, 
                CL_melbeVik_App.HelpFile, 
                HelpNavigator.Topic, 
                melbeVikRes.HELP_FileFormat);
        }//FUN-E-- BUT_Help_Click
    }
}
