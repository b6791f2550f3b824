/*
 * Dialog that collects the settings for replacing one block symbol in a VectorDraw document with
 * another: the block to replace, the new symbol, its layer, a scale factor and optionally a text
 * height. The constructor fills the fields from the caller's values and lists the document's
 * blocks. The caller reads the result through the read-only properties after the dialog closes.
 * Only the OK handler writes checked input back into the fields, so after Cancel or a failed check
 * most properties still return the constructor's values; OldSymbolName and the two checkbox flags
 * read the controls directly.
 */
#region aldenor: Imports
using System;
using System.IO;
using System.Windows.Forms;
using System.Globalization;

using VectorDraw.Professional.vdObjects;

using aldenor.DGM;
using aldenor.VDRAW;

using aldenor.DGM_VD.Properties;
#endregion

namespace aldenor.DGM_VD {
  public partial class Frm_melbeVik_ReplacePunktSymbol : Form {
    #region aldenor: private membervariablen
    private CL_melbeVik_App m_clDgmApplication;
    /// <summary>
    /// Used both to list blocks and to test whether the entered symbol already exists as a block.
    /// </summary>
    private vdDocument m_clVdDocument;

    private string m_csLayer = string.Empty;
    private string m_csPktSymbol = string.Empty;
    private double m_dMasstab = 1.0;
    private double m_dTextHoehe = 1.0;

    /// <summary>
    /// Invariant culture fixes the decimal separator to '.' for both display and parsing, so "2.50"
    /// reads back as 2.5 whatever the system locale.
    /// </summary>
    private CultureInfo m_CultureInfo = CultureInfo.InvariantCulture;

    /// <summary>
    /// Set once in the constructor; a text height of zero or less means the dialog neither shows
    /// nor checks a text height.
    /// </summary>
    private bool m_bMitTexthoehe = true;
    #endregion

    #region aldenor: member Methoden
    public Frm_melbeVik_ReplacePunktSymbol(vdDocument clVdDocument, CL_melbeVik_App clDgmApplication, string? csLayerPraefix, string csLayer, string csPktSymbol, double dMasstab, double dTextHoehe) {
      InitializeComponent();

      m_clVdDocument = clVdDocument;

      m_clDgmApplication = clDgmApplication;

      m_csLayer = csLayer;
      m_csPktSymbol = csPktSymbol;
      m_dMasstab = dMasstab;
      m_dTextHoehe = dTextHoehe;

      m_bMitTexthoehe = m_dTextHoehe > 0.0;

      if (csLayerPraefix != null) {
        // The layer label becomes a format resource with the prefix inserted; without a prefix the
        // designer text stays.
        LBL_Layer.Text = string.Format(dorvoVioRes.PROMPT_Layer, csLayerPraefix);
      }

      EDT_Layer.Text = m_csLayer;

      EDT_Symbol.Text = m_csPktSymbol;

      // F2 shows the default 1.0 as "1.00".
      EDT_Scale.Text = m_dMasstab.ToString("F2", m_CultureInfo);
      EDT_TextHight.Text = m_dTextHoehe.ToString("F2", m_CultureInfo);

      if (m_bMitTexthoehe == false) {
        LBL_TextHight.Visible = false;
        EDT_TextHight.Visible = false;
      }


      // Blocks whose names start with VDDIM_ are left out of the list of replaceable symbols.
      for (int i = 0; i < clVdDocument.Blocks.Count; i++) {
        if (clVdDocument.Blocks[i].Name.StartsWith("VDDIM_") == false) {
          CB_ExistingBlocks.Items.Add(clVdDocument.Blocks[i].Name);
        }
      }
    }

    /// <summary>
    /// Reads the combo box text, so this can also be a name the user typed rather than one picked
    /// from the list.
    /// </summary>
    public string OldSymbolName => CB_ExistingBlocks.Text;
    public string SymbolName => m_csPktSymbol;
    public string Layer => m_csLayer;
    public bool UseOriginalLayer => ChkB_UseOrgLayer.Checked;
    public double Masstab => m_dMasstab;
    public bool UseOriginalMasstab => ChkB_UseOrgScale.Checked;
    public double TextHoehe => m_dTextHoehe;

    private void BUT_Ok_Click(object sender, EventArgs e) {
      // Without a symbol to replace, the dialog stays open and focus moves to the combo box.
      if (string.IsNullOrEmpty(CB_ExistingBlocks.Text)) {
        CB_ExistingBlocks.Focus();
        return;
      }

      #region aldenor: Prüfungen und Abspeichern der übergebenen Parameter

      // *** Die Masstabsfaktor Eingabe prüfen und speichern ***
      double dValue;
      // The scale is checked even when the use-original option has disabled its box, so that box
      // must still hold a positive number.
      if (double.TryParse(EDT_Scale.Text, NumberStyles.Number, m_CultureInfo, out dValue) == false) {
        MessageBox.Show(dorvoVioRes.ERR_IllegalMasstab, dorvoVioRes.MSG_Titel_Warning);
        EDT_Scale.Focus();
        return;
      }
      if (dValue <= 0) {
        MessageBox.Show(dorvoVioRes.ERR_IllegalMasstab, dorvoVioRes.MSG_Titel_Warning);
        EDT_Scale.Focus();
        return;
      }
      m_dMasstab = dValue;

      // *** Die Texthöhe Eingabe prüfen und speichern ***
      if (m_bMitTexthoehe == true) {
        if (double.TryParse(EDT_TextHight.Text, NumberStyles.Number, m_CultureInfo, out dValue) == false) {
          MessageBox.Show(dorvoVioRes.ERR_IllegalTextHeight, dorvoVioRes.MSG_Titel_Error);
          EDT_TextHight.Focus();
          return;
        }
        if (dValue <= 0.0) {
          MessageBox.Show(dorvoVioRes.ERR_IllegalTextHeight, dorvoVioRes.MSG_Titel_Error);
          EDT_TextHight.Focus();
          return;
        }

        m_dTextHoehe = dValue;
      }

      // *** Den Layernamen prüfen und speichern ***
      if (CL_aldenorVDRAW.CheckLayerName(EDT_Layer.Text.Trim()) == null) {
        MessageBox.Show(dorvoVioRes.ERR_IllegalLayerName, dorvoVioRes.MSG_Titel_Error);
        EDT_Layer.Focus();
        return;
      }
      m_csLayer = EDT_Layer.Text.Trim();

      // *** Den Punktsymbolnamen prüfen und speichern ***
      if (CL_aldenorVDRAW.BlockExist(EDT_Symbol.Text.Trim(), m_clVdDocument) == false) {
        string csFileName = EDT_Symbol.Text.Trim();

        string csSymbolName = string.Empty;
        if (csFileName.Length == 0 || CL_aldenorVDRAW.CheckFilePunktsymbol(m_clDgmApplication.ListOfSymbolSearchFolders(csFileName), csFileName, out csSymbolName) == false) {
          MessageBox.Show(dorvoVioRes.ERR_UnknownSymbol, dorvoVioRes.MSG_Titel_Error);
          EDT_Symbol.Focus();
          return;
        }

        EDT_Symbol.Text = csSymbolName;
      }

      m_csPktSymbol = EDT_Symbol.Text.Trim();
      #endregion

      // Setting DialogResult before closing lets a caller of ShowDialog tell OK from Cancel.
      this.DialogResult = DialogResult.OK;
      this.Close();
    }

    private void BUT_Cancel_Click(object sender, EventArgs e) {
      this.DialogResult = DialogResult.Cancel;
      this.Close();
    }

    private void BUT_Help_Click(object sender, EventArgs e) {
      Help.ShowHelp(this, CL_melbeVik_App.HelpFile, HelpNavigator.Topic, dorvoVioRes.HELP_BefehleUeberblick);
    }

    private void BUT_SelectSymbol_Click(object sender, EventArgs e) {
      // A null result, returned when no file is chosen, leaves the current symbol text unchanged.
      string? csFileName = (string?)m_clVdDocument.GetOpenFileNameDlg((short)0, EDT_Symbol.Text, 0, this);

      if (csFileName != null) {
        EDT_Symbol.Text = csFileName;
      }
    }

    private void ChkB_UseOrgScale_CheckedChanged(object sender, EventArgs e) {
      EDT_Scale.Enabled = !ChkB_UseOrgScale.Checked;
    }

    private void ChkB_UseOrgLayer_CheckedChanged(object sender, EventArgs e) {
      EDT_Layer.Enabled = !ChkB_UseOrgLayer.Checked;
    }

    #endregion

  }
}
