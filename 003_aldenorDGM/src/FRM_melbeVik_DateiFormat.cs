/*
 * Implements a modal dialog for defining coordinate-file formats and for choosing the format used
 * to load a coordinate file. The constructor loads the saved format list and starts with a default
 * format object. Choosing a list row makes that row's object the current format: SetDlgItemsData
 * copies its fields into the controls and SetDlgItemsMode enables or disables controls to match.
 * GetDlgItemsData writes the controls back into the same object. The first lines of a chosen input
 * file are buffered in m_csLines, shown raw, and parsed by Fill_LV_InputResult with the current
 * format. OK validates the entries, writes the whole list to the user ini path and closes the
 * dialog.
 */
using aldenor.GEO;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace aldenor.DGM
{
  /// <summary>
  /// bDefineOnly selects one of two modes: define mode edits the stored list only, while load mode
  /// also shows the load options group and starts on the standard format.
  /// </summary>
  public class FRM_melbeVik_DateiFormat: Form
  {
    IContainer components = null;

    /// <summary>
    /// Preview buffer of at most header count + 10 lines from the input file; both preview lists
    /// read from it.
    /// </summary>
    private List<string> m_csLines = new List<string>();
    /// <summary>
    /// Each LV_Formate row stores its format object in Tag, so edits to a selected m_clAktFormat
    /// change the list entry itself.
    /// </summary>
    private CL_melbeVik_FileFormatList m_clFormatList;
    /// <summary>
    /// Current format: either a shared list entry or a fresh default object that is not in
    /// m_clFormatList.
    /// </summary>
    private CL_melbeVik_FileFormat m_clAktFormat;
    private CL_melbeVik_App m_clApp;
    private bool m_bDefineOnly;
    /// <summary>
    /// True while the standard-format radio button is checked; it locks the structural format
    /// fields.
    /// </summary>
    private bool m_bUseDefaultFmt;
    /// <summary>
    /// Set while code writes to the controls, so the separator handlers do not read back
    /// half-filled controls.
    /// </summary>
    private bool m_bEventOff;
    private String m_csInputFileName = String.Empty;

    public FRM_melbeVik_DateiFormat(CL_melbeVik_App clApp, bool bDefineOnly)
    {
      InitializeComponent();
      // The window title depends on the mode.
      this.Text = bDefineOnly ? Properties.melbeVikRes.FrmHeader_DefineFileFormat : Properties.melbeVikRes.FrmHeader_LdPktSym;
      m_clApp = clApp;
      m_bDefineOnly = bDefineOnly;
      m_bUseDefaultFmt = !bDefineOnly;
      m_clFormatList = CL_melbeVik_FileFormatList.Load_LastUsed(clApp.UserIniPath);
      m_clAktFormat = new CL_melbeVik_FileFormat();
      m_clAktFormat.SetDefault();
      // The default format's symbol file is checked before any list entry can replace it.
      m_clAktFormat.CheckSymbolFile(clApp, true, true);
      ChkB_PolarKoord.Visible = true;
      Lbl_Meridian.Visible = false;
      NUD_MittMerid.Visible = false;
      // A width of -2 makes each column size to its content.
      LV_Formate.Columns.Add(Properties.melbeVikRes.IDS_DLG_31314, -2, HorizontalAlignment.Left);
      LV_Formate.Columns.Add(Properties.melbeVikRes.IDS_DLG_31315, -2, HorizontalAlignment.Left);
      LV_Formate.Columns.Add(Properties.melbeVikRes.IDS_DLG_31316, -2, HorizontalAlignment.Left);
      LV_Formate.Columns.Add(Properties.melbeVikRes.IDS_DLG_31317, -2, HorizontalAlignment.Left);
      LV_Formate.Columns.Add(Properties.melbeVikRes.IDS_DLG_31318, -2, HorizontalAlignment.Left);
      LV_Formate.Columns.Add(Properties.melbeVikRes.IDS_DLG_31319, -2, HorizontalAlignment.Left);
      LV_Formate.Columns.Add(Properties.melbeVikRes.IDS_DLG_31320, -2, HorizontalAlignment.Left);
      LV_Formate.Columns.Add(Properties.melbeVikRes.IDS_DLG_31321, -2, HorizontalAlignment.Left);
      LV_Formate.Columns.Add(Properties.melbeVikRes.IDS_DLG_31322, -2, HorizontalAlignment.Left);
      LV_Formate.Columns.Add(Properties.melbeVikRes.IDS_DLG_31323, -2, HorizontalAlignment.Left);
      LV_FileData.Columns.Add(Properties.melbeVikRes.IDS_DGM_32270, -2, HorizontalAlignment.Left);
      LV_InputResult.Columns.Add(Properties.melbeVikRes.IDS_DGM_32271, -2, HorizontalAlignment.Left);
      LV_InputResult.Columns.Add(Properties.melbeVikRes.IDS_DGM_32272, -2, HorizontalAlignment.Left);
      LV_InputResult.Columns.Add(Properties.melbeVikRes.IDS_DGM_32273, -2, HorizontalAlignment.Left);
      LV_InputResult.Columns.Add(Properties.melbeVikRes.IDS_DGM_32274, -2, HorizontalAlignment.Left);
      LV_InputResult.Columns.Add(Properties.melbeVikRes.IDS_DGM_32275, -2, HorizontalAlignment.Left);
      CB_FileType.Items.Add(Properties.melbeVikRes.KooFileType_csv);
      CB_FileType.Items.Add(Properties.melbeVikRes.KooFileType_ColumnLength);
      CB_FileType.Items.Add(Properties.melbeVikRes.KooFileType_xls);
      // On this drop-down list, setting Text to an item selects that item, which raises
      // CB_FileType_SelectedIndexChanged and so SetDlgItemsMode.
      CB_FileType.Text = Properties.melbeVikRes.KooFileType_csv;

      Fill_LV_Formate();
      // Selecting row 0 raises LV_Formate_SelectedIndexChanged, which fills the controls. Without
      // that selection, the controls are filled from the default format directly.
      if (m_clFormatList.Count > 0 & bDefineOnly) LV_Formate.Items[0].Selected = true;
      else
      {
        SetDlgItemsData();
        SetDlgItemsMode();
      }
      Fill_LV_FileData();
      // In load mode, checking RB_StdFormat raises RB_StdFormat_CheckedChanged, which replaces
      // m_clAktFormat with a new default before the load options below are copied from it.
      if (bDefineOnly) RB_UserFormat.Checked = true;
      else
      {
        RB_StdFormat.Checked = true;
        // EDT_InputFile is still empty at this point, so the stored input file name is cleared.
        m_clAktFormat.m_csInputFileName = EDT_InputFile.Text;
        ChkB_ShowPktSymbol.Checked = m_clAktFormat.m_bShowSymbols;
        ChkB_CreatePoly.Checked = m_clAktFormat.m_bCreatePolyline;
        EDT_Layer.Text = m_clAktFormat.m_csLayer;
        NUD_Massstab.Value = (decimal)m_clAktFormat.m_dMassstab;
        NUD_TextHeight.Value = (decimal)m_clAktFormat.m_dTextHeight;
        NUD_Dezimal.Value = (decimal)m_clAktFormat.m_nDezimal;
      }
     } // Konstruktor

    /// <summary>
    /// After OK the caller reads this; in load mode it may be a default object that is not in the
    /// list.
    /// </summary>
    public CL_melbeVik_FileFormat SelectedFormat { get { return m_clAktFormat; }}
    /// <summary>
    /// Rebuilds every row from m_clFormatList in this cell order: name, symbol file, type,
    /// point-number column, X, Y, Z, symbol code column, form-feed mark and header count. Clearing
    /// the items also clears the selection, so callers select a row again afterwards.
    /// </summary>
    private void Fill_LV_Formate()
    {
      LV_Formate.Items.Clear();
      ListViewItem clItem = null;
      CL_melbeVik_FileFormat clFmt = null;
      for(int i = 0; i < m_clFormatList.Count; i++)
      {
        clFmt = m_clFormatList[i];
        clItem = new ListViewItem(clFmt.m_szName);
        clItem.Tag = clFmt;
        clItem.SubItems.Add(clFmt.m_szSymbolTableFile);
        // A type cell is added only for the csv and column-length types.
        switch (clFmt.m_eTyp)
        {
          case eDGM_KooFileType.ASCII_csv:
            clItem.SubItems.Add(Properties.melbeVikRes.KooFileType_csv);
            break;
          case eDGM_KooFileType.ASCII_ColumnLength:
            clItem.SubItems.Add(Properties.melbeVikRes.KooFileType_ColumnLength);
            break;
        }
        clItem.SubItems.Add(clFmt.m_nSpPktNr.ToString());
        clItem.SubItems.Add(clFmt.m_nSpX.ToString());
        clItem.SubItems.Add(clFmt.m_nSpY.ToString());
        clItem.SubItems.Add(clFmt.m_nSpZ.ToString());
        clItem.SubItems.Add(clFmt.m_nSpKzSymbol.ToString());
        clItem.SubItems.Add(clFmt.m_bMitFormFeed ? "X" : "");
        clItem.SubItems.Add((clFmt.m_nKopfzeilen.ToString()));
        LV_Formate.Items.Add(clItem);
      }
      for (int i = 0; i < LV_Formate.Columns.Count; i++) LV_Formate.Columns[i].Width = -2;
    } // Fill_LV_Formate

    /// <summary>
    /// The two orange rows form an 80-character ruler. The first holds the tens digits and the
    /// second the units digits. In the monospaced font a character that sits under "1" and then "5"
    /// is at position 15, which is the value to enter for a column-length field.
    /// </summary>
    private void Fill_LV_FileData()
    {
      LV_FileData.Items.Clear();
      ListViewItem clItem = null;
      clItem = new ListViewItem("         1         2         3         4         5         6         7         8");
      clItem.ForeColor = System.Drawing.Color.DarkOrange;
      LV_FileData.Items.Add(clItem);
      clItem = new ListViewItem("12345678901234567890123456789012345678901234567890123456789012345678901234567890");
      clItem.ForeColor = System.Drawing.Color.DarkOrange;
      LV_FileData.Items.Add(clItem);
      for (int i = 0; i < m_csLines.Count; i++)
      {
        clItem = new ListViewItem(m_csLines[i]);
        LV_FileData.Items.Add(clItem);
      }
    } // Fill_LV_FileData

    /// <summary>
    /// Parses the buffered lines with the current format and shows one row per line. It leaves the
    /// list empty when there is no format or the symbol file check fails. The symbol table is
    /// reloaded on every call, so a changed symbol file shows up at once.
    /// </summary>
    private void Fill_LV_InputResult()
    {
      LV_InputResult.Items.Clear();
      ListViewItem clItem = null;
      if (m_clAktFormat == null) return;
      if (!m_clAktFormat.CheckSymbolFile(m_clApp, true, true)) return;

      m_clAktFormat.SymbolTable = new CL_melbeVik_PointSymbolContainer();
      m_clAktFormat.SymbolTable.LoadFromSytFile(m_clAktFormat.SymbolTableFileName);
      aldenorPointAttr clPktAttr = null;
      String csKzNewLine = String.Empty;
      String csKzSymbol = String.Empty;
      int iSymIdx = -1;
      String szSymType = String.Empty;
      CL_melbeVik_PointSymbol clSym = new CL_melbeVik_PointSymbol();

      // Parsing starts after the header lines. With 2 header lines and 12 buffered lines, indices
      // 2 to 11 give 10 result rows.
      for (int i = m_clAktFormat.m_nKopfzeilen; i < m_csLines.Count; i++)
      {
        if (m_clAktFormat.ScanLine(m_csLines[i], out clPktAttr, out csKzSymbol, out csKzNewLine))
        {
          clItem = new ListViewItem(clPktAttr.m_csPunktnr);
          clItem.SubItems.Add(clPktAttr.m_clPoint.X.ToString("F3"));
          clItem.SubItems.Add(clPktAttr.m_clPoint.Y.ToString("F3"));
          clItem.SubItems.Add(clPktAttr.m_clPoint.Z.ToString("F3"));
          clItem.SubItems.Add(csKzSymbol);
          // iSymIdx, clSym and szSymType are passed by ref and keep their values from one line to
          // the next. A symbol code that cannot be resolved turns its cell red.
          if (!m_clAktFormat.GetActualPointSymbol(m_clApp, csKzSymbol, ref iSymIdx, ref clSym, ref szSymType)) clItem.SubItems[clItem.SubItems.Count-1].ForeColor = System.Drawing.Color.Red;
        }
        else
          clItem = new ListViewItem("*ERR*");
        LV_InputResult.Items.Add(clItem);
      }
      for (int i = 0; i < LV_InputResult.Columns.Count; i++) LV_InputResult.Columns[i].Width = -2;
    } // Fill_LV_InputResult

    /// <summary>
    /// Pushes every field of m_clAktFormat into its control while m_bEventOff is set.
    /// NumericUpDown.Value throws when a value lies outside the control's Minimum..Maximum, for
    /// example outside 3..9 for the meridian.
    /// </summary>
    private void SetDlgItemsData()
    {
      m_bEventOff = true;
      EDT_Name.Text = m_clAktFormat.m_szName;
      EDT_SymbolFileName.Text = m_clAktFormat.m_szSymbolTableFile;
      // A symbol file that lies in the user ini folder is shown by bare name, as
      // BUT_SymbolDatei_Click does.
      if(Path.GetDirectoryName(m_clAktFormat.m_szSymbolTableFile).Equals(m_clApp.UserIniPath))
      {
        EDT_SymbolFileName.Text = Path.GetFileName(m_clAktFormat.m_szSymbolTableFile);
      }
      EDT_StdKzSymbol.Text = m_clAktFormat.m_csStdKzSymbol;
      switch (m_clAktFormat.m_eTyp)
      {
        case eDGM_KooFileType.ASCII_csv:
          CB_FileType.Text = Properties.melbeVikRes.KooFileType_csv;
          break;

        case eDGM_KooFileType.ASCII_ColumnLength:
          CB_FileType.Text = Properties.melbeVikRes.KooFileType_ColumnLength;
          break;
      }
      RB_Komma.Checked = m_clAktFormat.m_bTrennDeziKomma;
      RB_Punkt.Checked =!RB_Komma.Checked;
      // Each separator box is checked when its character occurs in the stored string. For example
      // ";\t" checks Semikolon and Tabulator.
      ChkB_Komma.Checked = m_clAktFormat.m_csTrennColumn.IndexOf(",") >= 0;
      ChkB_Blank.Checked = m_clAktFormat.m_csTrennColumn.IndexOf(" ") >= 0;
      ChkB_Semikolon.Checked = m_clAktFormat.m_csTrennColumn.IndexOf(";") >= 0;
      ChkB_Tabulator.Checked = m_clAktFormat.m_csTrennColumn.IndexOf("\t") >= 0;
      ChkB_FormFeed.Checked = m_clAktFormat.m_bMitFormFeed;
      NUD_CountHeader.Value = (decimal)m_clAktFormat.m_nKopfzeilen;
      NUD_PktNr_Von.Value = (decimal)m_clAktFormat.m_nSpPktNr;
      NUD_PktNr_Len.Value = (decimal)m_clAktFormat.m_nLenPktNr;
      NUD_RW_Von.Value = (decimal)m_clAktFormat.m_nSpX;
      NUD_RW_Len.Value = (decimal)m_clAktFormat.m_nLenX;
      NUD_HW_Von.Value = (decimal)m_clAktFormat.m_nSpY;
      NUD_HW_Len.Value = (decimal)m_clAktFormat.m_nLenY;
      NUD_ZW_Von.Value = (decimal)m_clAktFormat.m_nSpZ;
      NUD_ZW_Len.Value = (decimal)m_clAktFormat.m_nLenZ;
      NUD_KzSym_Von.Value = (decimal)m_clAktFormat.m_nSpKzSymbol;
      NUD_KzSym_Len.Value = (decimal)m_clAktFormat.m_nLenKzSymbol;
      NUD_KzPolyEnde_Von.Value = (decimal)m_clAktFormat.m_nSpKzPoly;
      NUD_KzPolyEnde_Len.Value = (decimal)m_clAktFormat.m_nLenKzPoly;
      NUD_Zundef.Value = (decimal)m_clAktFormat.m_dZundef;
      ChkB_PolyEnde.Checked = m_clAktFormat.m_bMitKzPolyline;
      ChkB_InklKoord.Checked = m_clAktFormat.m_bKzInclKoordinaten;
      EDT_Kz_PolyEnde.Text = m_clAktFormat.m_szKzNewLine;
      ChkB_PolarKoord.Checked = m_clAktFormat.m_bTransformPolarKoordinaten;
      NUD_MittMerid.Value = (decimal)m_clAktFormat.m_dMittlMeridian;
      m_bEventOff = false;
    } // SetDlgItemsData

    /// <summary>
    /// Sets which controls are enabled from three inputs: the mode, the standard-format flag and
    /// the selected file type. For example, a user csv format enables the separator controls and
    /// the point-number length. The X, Y, Z and symbol length fields stay disabled because they
    /// apply only to the column-length type.
    /// </summary>
    private void SetDlgItemsMode()
    {
      GrpB_LoadOptions.Enabled = !m_bDefineOnly; 
      RB_StdFormat.Enabled = !m_bDefineOnly;
      RB_UserFormat.Enabled = !m_bDefineOnly;
      LV_Formate.Enabled = !m_bUseDefaultFmt;
      EDT_Name.Enabled = !m_bUseDefaultFmt;
      BUT_New.Enabled = !m_bUseDefaultFmt;
      BUT_Delete.Enabled = !m_bUseDefaultFmt;
      BUT_Save.Enabled = !m_bUseDefaultFmt;
      CB_FileType.Enabled = !m_bUseDefaultFmt;
      NUD_CountHeader.Enabled = !m_bUseDefaultFmt;
      NUD_PktNr_Von.Enabled = !m_bUseDefaultFmt;
      NUD_RW_Von.Enabled = !m_bUseDefaultFmt;
      NUD_HW_Von.Enabled = !m_bUseDefaultFmt;
      NUD_ZW_Von.Enabled = !m_bUseDefaultFmt;
      NUD_KzSym_Von.Enabled = !m_bUseDefaultFmt;
      EDT_StdKzSymbol.Enabled = !m_bUseDefaultFmt;
      ChkB_PolyEnde.Enabled = !m_bUseDefaultFmt;
      // Text
      bool bVisible = (CB_FileType.Text == Properties.melbeVikRes.KooFileType_csv);
      RB_Komma.Enabled = bVisible;
      RB_Punkt.Enabled = bVisible;
      ChkB_Komma.Enabled = bVisible;
      ChkB_Blank.Enabled = bVisible;
      ChkB_Semikolon.Enabled = bVisible;
      ChkB_Tabulator.Enabled = bVisible;
      // Form feed and point-number length stay available for every type except the spreadsheet
      // entry.
      bVisible = CB_FileType.Text != Properties.melbeVikRes.KooFileType_xls;
      ChkB_FormFeed.Enabled = (bVisible && !m_bUseDefaultFmt);
      NUD_PktNr_Len.Enabled = (bVisible && !m_bUseDefaultFmt);
      // Spaltenbreiten
      bVisible = CB_FileType.Text == Properties.melbeVikRes.KooFileType_ColumnLength;
      NUD_RW_Len.Enabled = bVisible; 
      NUD_HW_Len.Enabled = bVisible;
      NUD_ZW_Len.Enabled = bVisible;
      NUD_KzSym_Len.Enabled = bVisible;
      // The poly-end start field depends only on its checkbox, while its length also needs the
      // column-length type.
      NUD_KzPolyEnde_Von.Enabled = ChkB_PolyEnde.Checked;
      NUD_KzPolyEnde_Len.Enabled = (bVisible && ChkB_PolyEnde.Checked);
      ChkB_InklKoord.Enabled = ChkB_PolyEnde.Checked;
      EDT_Kz_PolyEnde.Enabled = (ChkB_PolyEnde.Checked && !m_bUseDefaultFmt);
      Lbl_Meridian.Visible = ChkB_PolarKoord.Checked;
      NUD_MittMerid.Visible = ChkB_PolarKoord.Checked;
    } // SetDlgItemsMode

    /// <summary>
    /// Reads every control back into m_clAktFormat, overwriting all format fields.
    /// </summary>
    private void GetDlgItemsData()
    {
      // A comma cannot be both the decimal separator and a column separator. The column comma is
      // unchecked with events off, so ChkB_ColumnSeparator_CheckedChanged does not run this method
      // again.
      if (RB_Komma.Checked && ChkB_Komma.Checked) // NOK!!
      {
        MessageBox.Show(this, Properties.melbeVikRes.ERR_KommaSpacing, Properties.melbeVikRes.FrmHeader_Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        m_bEventOff = true;
        ChkB_Komma.Checked = false;
        m_bEventOff = false;
      }
      m_clAktFormat.m_szName = EDT_Name.Text.Trim();
      m_clAktFormat.m_szSymbolTableFile = EDT_SymbolFileName.Text.Trim();
      m_clAktFormat.m_csStdKzSymbol = EDT_StdKzSymbol.Text.Trim();
      // Only the column-length entry maps to ASCII_ColumnLength. Any other choice, including the
      // spreadsheet entry, is stored as ASCII_csv.
      m_clAktFormat.m_eTyp = eDGM_KooFileType.ASCII_csv;
      if (CB_FileType.Text.Equals(Properties.melbeVikRes.KooFileType_ColumnLength)) m_clAktFormat.m_eTyp = eDGM_KooFileType.ASCII_ColumnLength;
      m_clAktFormat.m_bTrennDeziKomma = RB_Komma.Checked;
      // The separator string is rebuilt in a fixed order: semicolon, comma, blank, tab.
      m_clAktFormat.m_csTrennColumn = "";
      if (ChkB_Semikolon.Checked) m_clAktFormat.m_csTrennColumn += ";";
      if (ChkB_Komma.Checked) m_clAktFormat.m_csTrennColumn += ",";
      if (ChkB_Blank.Checked) m_clAktFormat.m_csTrennColumn += " ";
      if (ChkB_Tabulator.Checked) m_clAktFormat.m_csTrennColumn += "\t";
      m_clAktFormat.m_bMitFormFeed = ChkB_FormFeed.Checked;
      m_clAktFormat.m_nKopfzeilen = (int)NUD_CountHeader.Value;
      m_clAktFormat.m_nSpPktNr = (int)NUD_PktNr_Von.Value;
      m_clAktFormat.m_nLenPktNr = (int)NUD_PktNr_Len.Value;
      m_clAktFormat.m_nSpX = (int)NUD_RW_Von.Value;
      m_clAktFormat.m_nLenX = (int)NUD_RW_Len.Value;
      m_clAktFormat.m_nSpY = (int)NUD_HW_Von.Value;
      m_clAktFormat.m_nLenY = (int)NUD_HW_Len.Value;
      m_clAktFormat.m_nSpZ = (int)NUD_ZW_Von.Value;
      m_clAktFormat.m_nLenZ = (int)NUD_ZW_Len.Value;
      m_clAktFormat.m_nSpKzSymbol = (int)NUD_KzSym_Von.Value;
      m_clAktFormat.m_nLenKzSymbol = (int)NUD_KzSym_Len.Value;
      m_clAktFormat.m_nSpKzPoly = (int)NUD_KzPolyEnde_Von.Value;
      m_clAktFormat.m_nLenKzPoly = (int)NUD_KzPolyEnde_Len.Value;
      m_clAktFormat.m_dZundef = (double)NUD_Zundef.Value;
      m_clAktFormat.m_bMitKzPolyline = ChkB_PolyEnde.Checked;
      m_clAktFormat.m_bKzInclKoordinaten = ChkB_InklKoord.Checked;
      m_clAktFormat.m_szKzNewLine = EDT_Kz_PolyEnde.Text;
      m_clAktFormat.m_bTransformPolarKoordinaten = ChkB_PolarKoord.Checked;
      m_clAktFormat.m_dMittlMeridian = (int)NUD_MittMerid.Value;
    } // GetDlgItemsData

    /// <summary>
    /// Commits the controls, then in load mode copies the load options and validates them. A failed
    /// check returns with the dialog still open. Only when every check passes is the whole list
    /// serialized, in either mode.
    /// </summary>
    private void But_Ok_Click(object sender, EventArgs e)
    {
      GetDlgItemsData();
      if (!m_bDefineOnly)
      {
        m_clAktFormat.m_bShowSymbols = ChkB_ShowPktSymbol.Checked;
        m_clAktFormat.m_bCreatePolyline = ChkB_CreatePoly.Checked;
        m_clAktFormat.m_csLayer = EDT_Layer.Text.Trim();
        m_clAktFormat.m_dMassstab = (double)NUD_Massstab.Value;
        m_clAktFormat.m_dTextHeight = (double)NUD_TextHeight.Value;
        m_clAktFormat.m_nDezimal = (int)NUD_Dezimal.Value;
        m_clAktFormat.m_csInputFileName = EDT_InputFile.Text.Trim();
        // The input file must exist before a load can be confirmed.
        if (!File.Exists(m_clAktFormat.m_csInputFileName))
        {
          MessageBox.Show(this, Properties.melbeVikRes.IDS_DGM_32190, Properties.melbeVikRes.FrmHeader_Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
          return;
        }
        m_clAktFormat.m_szSymbolTableFile = EDT_SymbolFileName.Text.Trim();
        // The symbol file is checked only when symbols are to be shown.
        if(m_clAktFormat.m_bShowSymbols)
        {
          if (!m_clAktFormat.CheckSymbolFile(m_clApp, true, true)) return;
        }
        // A polyline-end code that is switched on needs a non-empty pattern.
        if (m_clAktFormat.UseKzPolyEnd && String.IsNullOrEmpty(m_clAktFormat.PatternPolyEnd))
        {
          MessageBox.Show(this, Properties.melbeVikRes.IDS_DGM_32246, Properties.melbeVikRes.FrmHeader_Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
          return;
        }
      }
      String csFile = Path.Combine(m_clApp.UserIniPath, Properties.melbeVikRes.File_melbeVik_FMTX);
      // The list is written even when m_clAktFormat is a default object outside the list.
      m_clFormatList.Serialize(csFile);
      DialogResult = DialogResult.OK;
      Close();
    } // But_Ok_Click

    /// <summary>
    /// Nothing is serialized, so format edits made in this dialog are not written to disk.
    /// </summary>
    private void But_Cancel_Click(object sender, EventArgs e)
    {
      DialogResult = DialogResult.Cancel;
      Close();
    } // But_Cancel_Click

    private void But_Help_Click(object sender, EventArgs e)
    {
      Help.ShowHelp(this, CL_melbeVik_App.HelpFile, HelpNavigator.Topic, Properties.melbeVikRes.HELP_LdPktSymbols);
    } // But_Help_Click

    /// <summary>
    /// The new format is not given SetDefault values. Selecting the last row, where it was
    /// appended, raises the selection handler, which makes it current and shows it.
    /// </summary>
    private void BUT_New_Click(object sender, EventArgs e)
    {
      m_clAktFormat = new CL_melbeVik_FileFormat();
      m_clFormatList.Add(m_clAktFormat);
      Fill_LV_Formate();
      LV_Formate.Items[m_clFormatList.Count - 1].Selected = true;
    } // BUT_New_Click

    private void BUT_Delete_Click(object sender, EventArgs e)
    {
      // At least one format always remains, and a row must be selected.
      if (m_clFormatList.Count > 1 && LV_Formate.SelectedItems.Count > 0)
      {
        m_clFormatList.Remove((CL_melbeVik_FileFormat)LV_Formate.SelectedItems[0].Tag);
        Fill_LV_Formate();
        LV_Formate.Items[0].Selected = true;
      }
    } // BUT_Delete_Click

    /// <summary>
    /// The selected index is saved first because Fill_LV_Formate clears the selection. Selecting
    /// the row again raises the selection handler, which redraws and parses the preview. With no
    /// selection, the preview is parsed directly.
    /// </summary>
    private void BUT_Save_Click(object sender, EventArgs e)
    {
      int iSel = LV_Formate.SelectedItems.Count > 0 ? LV_Formate.SelectedIndices[0] : -1;
      GetDlgItemsData();
      Fill_LV_Formate();
      if(iSel >= 0) LV_Formate.Items[iSel].Selected = true;
      else Fill_LV_InputResult();
    } // BUT_Save_Click

    /// <summary>
    /// dlgOpenFile is shared with BUT_LoadFile_Click, so each handler sets its own title,
    /// extension, filter and folder before showing it.
    /// </summary>
    private void BUT_SymbolDatei_Click(object sender, EventArgs e)
    {
      dlgOpenFile.Title = Properties.melbeVikRes.IDS_DGM_30905;
      dlgOpenFile.Multiselect = false;
      dlgOpenFile.AddExtension = true;
      dlgOpenFile.DefaultExt = Properties.melbeVikRes.IDS_EXT_31013;
      dlgOpenFile.Filter = Properties.melbeVikRes.IDS_EXT_31014;
      dlgOpenFile.InitialDirectory = m_clApp.UserIniPath;
      if (dlgOpenFile.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
      EDT_SymbolFileName.Text = dlgOpenFile.FileName;
      if (Path.GetDirectoryName(dlgOpenFile.FileName).Equals(m_clApp.UserIniPath))
      {
        EDT_SymbolFileName.Text = Path.GetFileName(dlgOpenFile.FileName);
      }
    } // BUT_SymbolDatei_Click

		private void BUT_LoadFile_Click(object sender, EventArgs e)
		{
      // Read first so the header count used for the line limit comes from the control, not the
      // stored format.
      GetDlgItemsData();

      dlgOpenFile.Title = Properties.melbeVikRes.IDS_DGM_30904;
      dlgOpenFile.Multiselect = false;
      dlgOpenFile.AddExtension = true;
      dlgOpenFile.DefaultExt = Properties.melbeVikRes.IDS_EXT_31007;
      dlgOpenFile.Filter = Properties.melbeVikRes.File_Filter_KooXls;
			dlgOpenFile.InitialDirectory = m_clApp.DefaultDataPath;
      dlgOpenFile.FileName = EDT_InputFile.Text;
      if (dlgOpenFile.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
      
      StreamReader clReader = new StreamReader(dlgOpenFile.FileName);

      EDT_InputFile.Text = dlgOpenFile.FileName;
      m_csLines.Clear();
      // Buffers at most header count + 10 lines. For example, 3 header lines give up to 13 lines,
      // which leaves 10 to parse.
      while (!clReader.EndOfStream && m_csLines.Count < (m_clAktFormat.m_nKopfzeilen + 10))
      {
        String csLine = clReader.ReadLine();
        m_csLines.Add( csLine );
      }
      clReader.Close();
      Fill_LV_FileData();
      Fill_LV_InputResult();
    } // BUT_LoadFile_Click

    private void CB_FileType_SelectedIndexChanged(object sender, EventArgs e)
    {
      SetDlgItemsMode();
    } // CB_FileType_SelectedIndexChanged

    private void ChkB_PolyEnde_CheckedChanged(object sender, EventArgs e)
    {
      SetDlgItemsMode();
    } // ChkB_PolyEnde_CheckedChanged

    /// <summary>
    /// Deselection, such as when the list is cleared, leaves the current format unchanged.
    /// </summary>
    private void LV_Formate_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (LV_Formate.SelectedItems.Count > 0)
      {
        m_clAktFormat = (CL_melbeVik_FileFormat)LV_Formate.SelectedItems[0].Tag;
        SetDlgItemsData();
        SetDlgItemsMode();
        Fill_LV_InputResult();
      }
    } // LV_Formate_SelectedIndexChanged

    /// <summary>
    /// The handler runs on both check and uncheck of the radio pair. Unchecking with no row
    /// selected keeps the previous object.
    /// </summary>
    private void RB_StdFormat_CheckedChanged(object sender, EventArgs e)
    {
      m_bUseDefaultFmt = RB_StdFormat.Checked;
      if (m_bUseDefaultFmt)
      {
        m_clAktFormat = new CL_melbeVik_FileFormat();
        m_clAktFormat.SetDefault();
      }
      else if (LV_Formate.SelectedItems.Count > 0)
      {
        m_clAktFormat = (CL_melbeVik_FileFormat)LV_Formate.SelectedItems[0].Tag;
      }
      // The preview is parsed before the controls are filled, so it uses the newly chosen object.
      Fill_LV_InputResult();
      SetDlgItemsData();
      SetDlgItemsMode();
    } // RB_StdFormat_CheckedChanged

    private void ChkB_PolarKoord_CheckedChanged(object sender, EventArgs e)
    {
      Lbl_Meridian.Visible = ChkB_PolarKoord.Checked;
      NUD_MittMerid.Visible = ChkB_PolarKoord.Checked;
    } // ChkB_PolarKoord_CheckedChanged

    /// <summary>
    /// Only in standard-format mode is a decimal separator change applied and parsed at once. In
    /// user mode it waits for the Save button.
    /// </summary>
    private void RB_TrennDeziKomma_CheckedChanged(object sender, EventArgs e)
    {
      if (m_bEventOff) return;
      if (m_bUseDefaultFmt)
      {
        GetDlgItemsData();
        Fill_LV_InputResult();
      }
    } // RB_TrennDeziKomma_CheckedChanged

    /// <summary>
    /// Same rule as the decimal separator: applied and parsed at once only in standard-format mode.
    /// </summary>
    private void ChkB_ColumnSeparator_CheckedChanged(object sender, EventArgs e)
    {
      if (m_bEventOff) return;
      if (m_bUseDefaultFmt)
      {
        GetDlgItemsData();
        Fill_LV_InputResult();
      }
    } // ChkB_ColumnSeparator_CheckedChanged



    /// <summary>
    /// Disposes the component container when one exists, then the form.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if (disposing && (components != null))
        components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// Creates the controls, sets their layout and ranges, and wires the event handlers that the
    /// methods above rely on.
    /// </summary>
    private void InitializeComponent()
    {
      this.LV_Formate = new ListView();
      this.LV_FileData = new ListView();
      this.LV_InputResult = new ListView();
      this.GrpB_Format = new GroupBox();
      this.Lbl_Meridian = new Label();
      this.NUD_MittMerid = new NumericUpDown();
      this.ChkB_PolarKoord = new CheckBox();
      this.BUT_LoadFile = new Button();
      this.EDT_InputFile = new TextBox();
      this.label14 = new Label();
      this.BUT_SymbolDatei = new Button();
      this.RB_UserFormat = new RadioButton();
      this.RB_StdFormat = new RadioButton();
      this.EDT_StdKzSymbol = new TextBox();
      this.BUT_Delete = new Button();
      this.ChkB_PolyEnde = new CheckBox();
      this.PNL_TrennColumn = new Panel();
      this.ChkB_Tabulator = new CheckBox();
      this.ChkB_Blank = new CheckBox();
      this.ChkB_Semikolon = new CheckBox();
      this.ChkB_Komma = new CheckBox();
      this.label12 = new Label();
      this.PNL_TrennDezimal = new Panel();
      this.RB_Punkt = new RadioButton();
      this.RB_Komma = new RadioButton();
      this.label13 = new Label();
      this.label3 = new Label();
      this.CB_FileType = new ComboBox();
      this.EDT_Kz_PolyEnde = new TextBox();
      this.BUT_Save = new Button();
      this.BUT_New = new Button();
      this.label11 = new Label();
      this.label10 = new Label();
      this.ChkB_InklKoord = new CheckBox();
      this.NUD_Zundef = new NumericUpDown();
      this.NUD_KzPolyEnde_Len = new NumericUpDown();
      this.NUD_KzPolyEnde_Von = new NumericUpDown();
      this.NUD_KzSym_Len = new NumericUpDown();
      this.NUD_KzSym_Von = new NumericUpDown();
      this.label8 = new Label();
      this.NUD_ZW_Len = new NumericUpDown();
      this.NUD_ZW_Von = new NumericUpDown();
      this.label7 = new Label();
      this.NUD_HW_Len = new NumericUpDown();
      this.NUD_HW_Von = new NumericUpDown();
      this.label6 = new Label();
      this.NUD_RW_Len = new NumericUpDown();
      this.NUD_RW_Von = new NumericUpDown();
      this.label5 = new Label();
      this.NUD_PktNr_Len = new NumericUpDown();
      this.NUD_PktNr_Von = new NumericUpDown();
      this.label4 = new Label();
      this.NUD_CountHeader = new NumericUpDown();
      this.label9 = new Label();
      this.ChkB_FormFeed = new CheckBox();
      this.EDT_SymbolFileName = new TextBox();
      this.EDT_Name = new TextBox();
      this.label2 = new Label();
      this.label1 = new Label();
      this.ChkB_CreatePoly = new CheckBox();
      this.ChkB_ShowPktSymbol = new CheckBox();
      this.BUT_Help = new Button();
      this.BUT_Cancel = new Button();
      this.BUT_Ok = new Button();
      this.dlgOpenFile = new OpenFileDialog();
      this.GrpB_LoadOptions = new GroupBox();
      this.NUD_Dezimal = new NumericUpDown();
      this.NUD_TextHeight = new NumericUpDown();
      this.NUD_Massstab = new NumericUpDown();
      this.EDT_Layer = new TextBox();
      this.label16 = new Label();
      this.label18 = new Label();
      this.GrpB_Format.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.NUD_MittMerid)).BeginInit();
      this.PNL_TrennColumn.SuspendLayout();
      this.PNL_TrennDezimal.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.NUD_Zundef)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.NUD_KzPolyEnde_Len)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.NUD_KzPolyEnde_Von)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.NUD_KzSym_Len)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.NUD_KzSym_Von)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.NUD_ZW_Len)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.NUD_ZW_Von)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.NUD_HW_Len)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.NUD_HW_Von)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.NUD_RW_Len)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.NUD_RW_Von)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.NUD_PktNr_Len)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.NUD_PktNr_Von)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.NUD_CountHeader)).BeginInit();
      this.GrpB_LoadOptions.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.NUD_Dezimal)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.NUD_TextHeight)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.NUD_Massstab)).BeginInit();
      this.SuspendLayout();
      // 
      // LV_Formate
      // 
      this.LV_Formate.FullRowSelect = true;
      this.LV_Formate.GridLines = true;
      this.LV_Formate.HeaderStyle = ColumnHeaderStyle.Nonclickable;
      this.LV_Formate.HideSelection = false;
      this.LV_Formate.Location = new System.Drawing.Point(12, 12);
      this.LV_Formate.MultiSelect = false;
      this.LV_Formate.Name = "LV_Formate";
      this.LV_Formate.Size = new System.Drawing.Size(595, 207);
      this.LV_Formate.TabIndex = 0;
      this.LV_Formate.UseCompatibleStateImageBehavior = false;
      this.LV_Formate.View = View.Details;
      this.LV_Formate.SelectedIndexChanged += this.LV_Formate_SelectedIndexChanged;
      // 
      // LV_FileData
      // 
      this.LV_FileData.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.LV_FileData.FullRowSelect = true;
      this.LV_FileData.GridLines = true;
      this.LV_FileData.HeaderStyle = ColumnHeaderStyle.Nonclickable;
      this.LV_FileData.HideSelection = false;
      this.LV_FileData.Location = new System.Drawing.Point(12, 225);
      this.LV_FileData.MultiSelect = false;
      this.LV_FileData.Name = "LV_FileData";
      this.LV_FileData.Size = new System.Drawing.Size(595, 125);
      this.LV_FileData.TabIndex = 1;
      this.LV_FileData.UseCompatibleStateImageBehavior = false;
      this.LV_FileData.View = View.Details;
      // 
      // LV_InputResult
      // 
      this.LV_InputResult.FullRowSelect = true;
      this.LV_InputResult.GridLines = true;
      this.LV_InputResult.HeaderStyle = ColumnHeaderStyle.Nonclickable;
      this.LV_InputResult.HideSelection = false;
      this.LV_InputResult.Location = new System.Drawing.Point(12, 356);
      this.LV_InputResult.MultiSelect = false;
      this.LV_InputResult.Name = "LV_InputResult";
      this.LV_InputResult.Size = new System.Drawing.Size(595, 133);
      this.LV_InputResult.TabIndex = 2;
      this.LV_InputResult.UseCompatibleStateImageBehavior = false;
      this.LV_InputResult.View = View.Details;
      // 
      // GrpB_Format
      // 
      this.GrpB_Format.Controls.Add(this.Lbl_Meridian);
      this.GrpB_Format.Controls.Add(this.NUD_MittMerid);
      this.GrpB_Format.Controls.Add(this.ChkB_PolarKoord);
      this.GrpB_Format.Controls.Add(this.BUT_LoadFile);
      this.GrpB_Format.Controls.Add(this.EDT_InputFile);
      this.GrpB_Format.Controls.Add(this.label14);
      this.GrpB_Format.Controls.Add(this.BUT_SymbolDatei);
      this.GrpB_Format.Controls.Add(this.RB_UserFormat);
      this.GrpB_Format.Controls.Add(this.RB_StdFormat);
      this.GrpB_Format.Controls.Add(this.EDT_StdKzSymbol);
      this.GrpB_Format.Controls.Add(this.BUT_Delete);
      this.GrpB_Format.Controls.Add(this.ChkB_PolyEnde);
      this.GrpB_Format.Controls.Add(this.PNL_TrennColumn);
      this.GrpB_Format.Controls.Add(this.label12);
      this.GrpB_Format.Controls.Add(this.PNL_TrennDezimal);
      this.GrpB_Format.Controls.Add(this.label13);
      this.GrpB_Format.Controls.Add(this.label3);
      this.GrpB_Format.Controls.Add(this.CB_FileType);
      this.GrpB_Format.Controls.Add(this.EDT_Kz_PolyEnde);
      this.GrpB_Format.Controls.Add(this.BUT_Save);
      this.GrpB_Format.Controls.Add(this.BUT_New);
      this.GrpB_Format.Controls.Add(this.label11);
      this.GrpB_Format.Controls.Add(this.label10);
      this.GrpB_Format.Controls.Add(this.ChkB_InklKoord);
      this.GrpB_Format.Controls.Add(this.NUD_Zundef);
      this.GrpB_Format.Controls.Add(this.NUD_KzPolyEnde_Len);
      this.GrpB_Format.Controls.Add(this.NUD_KzPolyEnde_Von);
      this.GrpB_Format.Controls.Add(this.NUD_KzSym_Len);
      this.GrpB_Format.Controls.Add(this.NUD_KzSym_Von);
      this.GrpB_Format.Controls.Add(this.label8);
      this.GrpB_Format.Controls.Add(this.NUD_ZW_Len);
      this.GrpB_Format.Controls.Add(this.NUD_ZW_Von);
      this.GrpB_Format.Controls.Add(this.label7);
      this.GrpB_Format.Controls.Add(this.NUD_HW_Len);
      this.GrpB_Format.Controls.Add(this.NUD_HW_Von);
      this.GrpB_Format.Controls.Add(this.label6);
      this.GrpB_Format.Controls.Add(this.NUD_RW_Len);
      this.GrpB_Format.Controls.Add(this.NUD_RW_Von);
      this.GrpB_Format.Controls.Add(this.label5);
      this.GrpB_Format.Controls.Add(this.NUD_PktNr_Len);
      this.GrpB_Format.Controls.Add(this.NUD_PktNr_Von);
      this.GrpB_Format.Controls.Add(this.label4);
      this.GrpB_Format.Controls.Add(this.NUD_CountHeader);
      this.GrpB_Format.Controls.Add(this.label9);
      this.GrpB_Format.Controls.Add(this.ChkB_FormFeed);
      this.GrpB_Format.Controls.Add(this.EDT_SymbolFileName);
      this.GrpB_Format.Controls.Add(this.EDT_Name);
      this.GrpB_Format.Controls.Add(this.label2);
      this.GrpB_Format.Controls.Add(this.label1);
      this.GrpB_Format.Location = new System.Drawing.Point(627, 12);
      this.GrpB_Format.Name = "GrpB_Format";
      this.GrpB_Format.Size = new System.Drawing.Size(347, 548);
      this.GrpB_Format.TabIndex = 3;
      this.GrpB_Format.TabStop = false;
      this.GrpB_Format.Text = "Einstellungen";
      // 
      // Lbl_Meridian
      // 
      this.Lbl_Meridian.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.Lbl_Meridian.AutoSize = true;
      this.Lbl_Meridian.Location = new System.Drawing.Point(235, 389);
      this.Lbl_Meridian.Name = "Lbl_Meridian";
      this.Lbl_Meridian.Size = new System.Drawing.Size(50, 13);
      this.Lbl_Meridian.TabIndex = 50;
      this.Lbl_Meridian.Text = "Meridian:";
      // 
      // NUD_MittMerid
      // 
      this.NUD_MittMerid.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.NUD_MittMerid.Increment = new decimal(new int[] { 3, 0, 0, 0 });
      this.NUD_MittMerid.Location = new System.Drawing.Point(291, 387);
      this.NUD_MittMerid.Maximum = new decimal(new int[] { 9, 0, 0, 0 });
      this.NUD_MittMerid.Minimum = new decimal(new int[] { 3, 0, 0, 0 });
      this.NUD_MittMerid.Name = "NUD_MittMerid";
      this.NUD_MittMerid.Size = new System.Drawing.Size(39, 20);
      this.NUD_MittMerid.TabIndex = 49;
      this.NUD_MittMerid.TextAlign = HorizontalAlignment.Right;
      this.NUD_MittMerid.Value = new decimal(new int[] { 3, 0, 0, 0 });
      // 
      // ChkB_PolarKoord
      // 
      this.ChkB_PolarKoord.AutoSize = true;
      this.ChkB_PolarKoord.Location = new System.Drawing.Point(234, 362);
      this.ChkB_PolarKoord.Name = "ChkB_PolarKoord";
      this.ChkB_PolarKoord.Size = new System.Drawing.Size(106, 17);
      this.ChkB_PolarKoord.TabIndex = 48;
      this.ChkB_PolarKoord.Text = "Polarkoordinaten";
      this.ChkB_PolarKoord.UseVisualStyleBackColor = true;
      this.ChkB_PolarKoord.CheckedChanged += this.ChkB_PolarKoord_CheckedChanged;
      // 
      // BUT_LoadFile
      // 
      this.BUT_LoadFile.Location = new System.Drawing.Point(283, 110);
      this.BUT_LoadFile.Name = "BUT_LoadFile";
      this.BUT_LoadFile.Size = new System.Drawing.Size(41, 23);
      this.BUT_LoadFile.TabIndex = 47;
      this.BUT_LoadFile.Text = "...";
      this.BUT_LoadFile.UseVisualStyleBackColor = true;
      this.BUT_LoadFile.Click += this.BUT_LoadFile_Click;
      // 
      // EDT_InputFile
      // 
      this.EDT_InputFile.Location = new System.Drawing.Point(120, 112);
      this.EDT_InputFile.Name = "EDT_InputFile";
      this.EDT_InputFile.Size = new System.Drawing.Size(157, 20);
      this.EDT_InputFile.TabIndex = 46;
      // 
      // label14
      // 
      this.label14.AutoSize = true;
      this.label14.Location = new System.Drawing.Point(6, 115);
      this.label14.Name = "label14";
      this.label14.Size = new System.Drawing.Size(90, 13);
      this.label14.TabIndex = 45;
      this.label14.Text = "Koordinatendatei:";
      // 
      // BUT_SymbolDatei
      // 
      this.BUT_SymbolDatei.Location = new System.Drawing.Point(283, 84);
      this.BUT_SymbolDatei.Name = "BUT_SymbolDatei";
      this.BUT_SymbolDatei.Size = new System.Drawing.Size(41, 23);
      this.BUT_SymbolDatei.TabIndex = 44;
      this.BUT_SymbolDatei.Text = "...";
      this.BUT_SymbolDatei.UseVisualStyleBackColor = true;
      this.BUT_SymbolDatei.Click += this.BUT_SymbolDatei_Click;
      // 
      // RB_UserFormat
      // 
      this.RB_UserFormat.AutoSize = true;
      this.RB_UserFormat.Location = new System.Drawing.Point(121, 28);
      this.RB_UserFormat.Name = "RB_UserFormat";
      this.RB_UserFormat.Size = new System.Drawing.Size(96, 17);
      this.RB_UserFormat.TabIndex = 3;
      this.RB_UserFormat.TabStop = true;
      this.RB_UserFormat.Text = "Benutzerformat";
      this.RB_UserFormat.UseVisualStyleBackColor = true;
      // 
      // RB_StdFormat
      // 
      this.RB_StdFormat.AutoSize = true;
      this.RB_StdFormat.Location = new System.Drawing.Point(9, 28);
      this.RB_StdFormat.Name = "RB_StdFormat";
      this.RB_StdFormat.Size = new System.Drawing.Size(97, 17);
      this.RB_StdFormat.TabIndex = 2;
      this.RB_StdFormat.TabStop = true;
      this.RB_StdFormat.Text = "Standardformat";
      this.RB_StdFormat.UseVisualStyleBackColor = true;
      this.RB_StdFormat.CheckedChanged += this.RB_StdFormat_CheckedChanged;
      // 
      // EDT_StdKzSymbol
      // 
      this.EDT_StdKzSymbol.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.EDT_StdKzSymbol.Location = new System.Drawing.Point(234, 438);
      this.EDT_StdKzSymbol.Name = "EDT_StdKzSymbol";
      this.EDT_StdKzSymbol.Size = new System.Drawing.Size(96, 20);
      this.EDT_StdKzSymbol.TabIndex = 43;
      // 
      // BUT_Delete
      // 
      this.BUT_Delete.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.BUT_Delete.Location = new System.Drawing.Point(101, 519);
      this.BUT_Delete.Name = "BUT_Delete";
      this.BUT_Delete.Size = new System.Drawing.Size(85, 23);
      this.BUT_Delete.TabIndex = 42;
      this.BUT_Delete.Text = "Löschen";
      this.BUT_Delete.UseVisualStyleBackColor = true;
      this.BUT_Delete.Click += this.BUT_Delete_Click;
      // 
      // ChkB_PolyEnde
      // 
      this.ChkB_PolyEnde.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.ChkB_PolyEnde.AutoSize = true;
      this.ChkB_PolyEnde.Location = new System.Drawing.Point(9, 466);
      this.ChkB_PolyEnde.Name = "ChkB_PolyEnde";
      this.ChkB_PolyEnde.Size = new System.Drawing.Size(109, 17);
      this.ChkB_PolyEnde.TabIndex = 41;
      this.ChkB_PolyEnde.Text = "Kz. Polygonende:";
      this.ChkB_PolyEnde.UseVisualStyleBackColor = true;
      this.ChkB_PolyEnde.CheckedChanged += this.ChkB_PolyEnde_CheckedChanged;
      // 
      // PNL_TrennColumn
      // 
      this.PNL_TrennColumn.BorderStyle = BorderStyle.FixedSingle;
      this.PNL_TrennColumn.Controls.Add(this.ChkB_Tabulator);
      this.PNL_TrennColumn.Controls.Add(this.ChkB_Blank);
      this.PNL_TrennColumn.Controls.Add(this.ChkB_Semikolon);
      this.PNL_TrennColumn.Controls.Add(this.ChkB_Komma);
      this.PNL_TrennColumn.Location = new System.Drawing.Point(120, 202);
      this.PNL_TrennColumn.Name = "PNL_TrennColumn";
      this.PNL_TrennColumn.Size = new System.Drawing.Size(204, 52);
      this.PNL_TrennColumn.TabIndex = 40;
      // 
      // ChkB_Tabulator
      // 
      this.ChkB_Tabulator.AutoSize = true;
      this.ChkB_Tabulator.Location = new System.Drawing.Point(94, 29);
      this.ChkB_Tabulator.Name = "ChkB_Tabulator";
      this.ChkB_Tabulator.Size = new System.Drawing.Size(71, 17);
      this.ChkB_Tabulator.TabIndex = 3;
      this.ChkB_Tabulator.Text = "Tabulator";
      this.ChkB_Tabulator.UseVisualStyleBackColor = true;
      this.ChkB_Tabulator.CheckedChanged += this.ChkB_ColumnSeparator_CheckedChanged;
      // 
      // ChkB_Blank
      // 
      this.ChkB_Blank.AutoSize = true;
      this.ChkB_Blank.Location = new System.Drawing.Point(3, 29);
      this.ChkB_Blank.Name = "ChkB_Blank";
      this.ChkB_Blank.Size = new System.Drawing.Size(84, 17);
      this.ChkB_Blank.TabIndex = 2;
      this.ChkB_Blank.Text = "Leerzeichen";
      this.ChkB_Blank.UseVisualStyleBackColor = true;
      this.ChkB_Blank.CheckedChanged += this.ChkB_ColumnSeparator_CheckedChanged;
      // 
      // ChkB_Semikolon
      // 
      this.ChkB_Semikolon.AutoSize = true;
      this.ChkB_Semikolon.Location = new System.Drawing.Point(94, 6);
      this.ChkB_Semikolon.Name = "ChkB_Semikolon";
      this.ChkB_Semikolon.Size = new System.Drawing.Size(75, 17);
      this.ChkB_Semikolon.TabIndex = 1;
      this.ChkB_Semikolon.Text = "Semikolon";
      this.ChkB_Semikolon.UseVisualStyleBackColor = true;
      this.ChkB_Semikolon.CheckedChanged += this.ChkB_ColumnSeparator_CheckedChanged;
      // 
      // ChkB_Komma
      // 
      this.ChkB_Komma.AutoSize = true;
      this.ChkB_Komma.Location = new System.Drawing.Point(3, 6);
      this.ChkB_Komma.Name = "ChkB_Komma";
      this.ChkB_Komma.Size = new System.Drawing.Size(61, 17);
      this.ChkB_Komma.TabIndex = 0;
      this.ChkB_Komma.Text = "Komma";
      this.ChkB_Komma.UseVisualStyleBackColor = true;
      this.ChkB_Komma.CheckedChanged += this.ChkB_ColumnSeparator_CheckedChanged;
      // 
      // label12
      // 
      this.label12.AutoSize = true;
      this.label12.Location = new System.Drawing.Point(6, 209);
      this.label12.Name = "label12";
      this.label12.Size = new System.Drawing.Size(107, 13);
      this.label12.TabIndex = 39;
      this.label12.Text = "Spaltentrennzeichen:";
      // 
      // PNL_TrennDezimal
      // 
      this.PNL_TrennDezimal.BorderStyle = BorderStyle.FixedSingle;
      this.PNL_TrennDezimal.Controls.Add(this.RB_Punkt);
      this.PNL_TrennDezimal.Controls.Add(this.RB_Komma);
      this.PNL_TrennDezimal.Location = new System.Drawing.Point(120, 168);
      this.PNL_TrennDezimal.Name = "PNL_TrennDezimal";
      this.PNL_TrennDezimal.Size = new System.Drawing.Size(204, 28);
      this.PNL_TrennDezimal.TabIndex = 38;
      // 
      // RB_Punkt
      // 
      this.RB_Punkt.AutoSize = true;
      this.RB_Punkt.Location = new System.Drawing.Point(94, 4);
      this.RB_Punkt.Name = "RB_Punkt";
      this.RB_Punkt.Size = new System.Drawing.Size(53, 17);
      this.RB_Punkt.TabIndex = 1;
      this.RB_Punkt.TabStop = true;
      this.RB_Punkt.Text = "Punkt";
      this.RB_Punkt.UseVisualStyleBackColor = true;
      this.RB_Punkt.CheckedChanged += this.RB_TrennDeziKomma_CheckedChanged;
      // 
      // RB_Komma
      // 
      this.RB_Komma.AutoSize = true;
      this.RB_Komma.Location = new System.Drawing.Point(3, 4);
      this.RB_Komma.Name = "RB_Komma";
      this.RB_Komma.Size = new System.Drawing.Size(60, 17);
      this.RB_Komma.TabIndex = 0;
      this.RB_Komma.TabStop = true;
      this.RB_Komma.Text = "Komma";
      this.RB_Komma.UseVisualStyleBackColor = true;
      this.RB_Komma.CheckedChanged += this.RB_TrennDeziKomma_CheckedChanged;
      // 
      // label13
      // 
      this.label13.AutoSize = true;
      this.label13.Location = new System.Drawing.Point(6, 175);
      this.label13.Name = "label13";
      this.label13.Size = new System.Drawing.Size(108, 13);
      this.label13.TabIndex = 37;
      this.label13.Text = "Dezimaltrennzeichen:";
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(6, 144);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(49, 13);
      this.label3.TabIndex = 36;
      this.label3.Text = "Dateityp:";
      // 
      // CB_FileType
      // 
      this.CB_FileType.DropDownStyle = ComboBoxStyle.DropDownList;
      this.CB_FileType.FormattingEnabled = true;
      this.CB_FileType.Location = new System.Drawing.Point(120, 141);
      this.CB_FileType.Name = "CB_FileType";
      this.CB_FileType.Size = new System.Drawing.Size(204, 21);
      this.CB_FileType.TabIndex = 35;
      this.CB_FileType.SelectedIndexChanged += this.CB_FileType_SelectedIndexChanged;
      // 
      // EDT_Kz_PolyEnde
      // 
      this.EDT_Kz_PolyEnde.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.EDT_Kz_PolyEnde.Location = new System.Drawing.Point(234, 464);
      this.EDT_Kz_PolyEnde.Name = "EDT_Kz_PolyEnde";
      this.EDT_Kz_PolyEnde.Size = new System.Drawing.Size(96, 20);
      this.EDT_Kz_PolyEnde.TabIndex = 34;
      // 
      // BUT_Save
      // 
      this.BUT_Save.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.BUT_Save.Location = new System.Drawing.Point(246, 519);
      this.BUT_Save.Name = "BUT_Save";
      this.BUT_Save.Size = new System.Drawing.Size(85, 23);
      this.BUT_Save.TabIndex = 33;
      this.BUT_Save.Text = "Übernehmen";
      this.BUT_Save.UseVisualStyleBackColor = true;
      this.BUT_Save.Click += this.BUT_Save_Click;
      // 
      // BUT_New
      // 
      this.BUT_New.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.BUT_New.Location = new System.Drawing.Point(10, 519);
      this.BUT_New.Name = "BUT_New";
      this.BUT_New.Size = new System.Drawing.Size(85, 23);
      this.BUT_New.TabIndex = 32;
      this.BUT_New.Text = "Neu";
      this.BUT_New.UseVisualStyleBackColor = true;
      this.BUT_New.Click += this.BUT_New_Click;
      // 
      // label11
      // 
      this.label11.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.label11.AutoSize = true;
      this.label11.Location = new System.Drawing.Point(174, 319);
      this.label11.Name = "label11";
      this.label11.Size = new System.Drawing.Size(37, 13);
      this.label11.TabIndex = 31;
      this.label11.Text = "Länge";
      // 
      // label10
      // 
      this.label10.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.label10.AutoSize = true;
      this.label10.Location = new System.Drawing.Point(117, 319);
      this.label10.Name = "label10";
      this.label10.Size = new System.Drawing.Size(25, 13);
      this.label10.TabIndex = 30;
      this.label10.Text = "von";
      // 
      // ChkB_InklKoord
      // 
      this.ChkB_InklKoord.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.ChkB_InklKoord.AutoSize = true;
      this.ChkB_InklKoord.Location = new System.Drawing.Point(120, 491);
      this.ChkB_InklKoord.Name = "ChkB_InklKoord";
      this.ChkB_InklKoord.Size = new System.Drawing.Size(105, 17);
      this.ChkB_InklKoord.TabIndex = 29;
      this.ChkB_InklKoord.Text = "inkl. Koordinaten";
      this.ChkB_InklKoord.UseVisualStyleBackColor = true;
      // 
      // NUD_Zundef
      // 
      this.NUD_Zundef.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.NUD_Zundef.DecimalPlaces = 2;
      this.NUD_Zundef.Location = new System.Drawing.Point(234, 413);
      this.NUD_Zundef.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
      this.NUD_Zundef.Minimum = new decimal(new int[] { 100000, 0, 0, -2147483648 });
      this.NUD_Zundef.Name = "NUD_Zundef";
      this.NUD_Zundef.Size = new System.Drawing.Size(96, 20);
      this.NUD_Zundef.TabIndex = 27;
      this.NUD_Zundef.TextAlign = HorizontalAlignment.Right;
      // 
      // NUD_KzPolyEnde_Len
      // 
      this.NUD_KzPolyEnde_Len.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.NUD_KzPolyEnde_Len.Location = new System.Drawing.Point(177, 465);
      this.NUD_KzPolyEnde_Len.Name = "NUD_KzPolyEnde_Len";
      this.NUD_KzPolyEnde_Len.Size = new System.Drawing.Size(51, 20);
      this.NUD_KzPolyEnde_Len.TabIndex = 25;
      this.NUD_KzPolyEnde_Len.TextAlign = HorizontalAlignment.Right;
      // 
      // NUD_KzPolyEnde_Von
      // 
      this.NUD_KzPolyEnde_Von.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.NUD_KzPolyEnde_Von.Location = new System.Drawing.Point(120, 465);
      this.NUD_KzPolyEnde_Von.Name = "NUD_KzPolyEnde_Von";
      this.NUD_KzPolyEnde_Von.Size = new System.Drawing.Size(51, 20);
      this.NUD_KzPolyEnde_Von.TabIndex = 24;
      this.NUD_KzPolyEnde_Von.TextAlign = HorizontalAlignment.Right;
      // 
      // NUD_KzSym_Len
      // 
      this.NUD_KzSym_Len.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.NUD_KzSym_Len.Location = new System.Drawing.Point(177, 439);
      this.NUD_KzSym_Len.Name = "NUD_KzSym_Len";
      this.NUD_KzSym_Len.Size = new System.Drawing.Size(51, 20);
      this.NUD_KzSym_Len.TabIndex = 22;
      this.NUD_KzSym_Len.TextAlign = HorizontalAlignment.Right;
      // 
      // NUD_KzSym_Von
      // 
      this.NUD_KzSym_Von.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.NUD_KzSym_Von.Location = new System.Drawing.Point(120, 439);
      this.NUD_KzSym_Von.Name = "NUD_KzSym_Von";
      this.NUD_KzSym_Von.Size = new System.Drawing.Size(51, 20);
      this.NUD_KzSym_Von.TabIndex = 21;
      this.NUD_KzSym_Von.TextAlign = HorizontalAlignment.Right;
      // 
      // label8
      // 
      this.label8.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.label8.AutoSize = true;
      this.label8.Location = new System.Drawing.Point(6, 446);
      this.label8.Name = "label8";
      this.label8.Size = new System.Drawing.Size(107, 13);
      this.label8.TabIndex = 20;
      this.label8.Text = "Kz. Symbol / Default:";
      // 
      // NUD_ZW_Len
      // 
      this.NUD_ZW_Len.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.NUD_ZW_Len.Location = new System.Drawing.Point(177, 413);
      this.NUD_ZW_Len.Name = "NUD_ZW_Len";
      this.NUD_ZW_Len.Size = new System.Drawing.Size(51, 20);
      this.NUD_ZW_Len.TabIndex = 19;
      this.NUD_ZW_Len.TextAlign = HorizontalAlignment.Right;
      // 
      // NUD_ZW_Von
      // 
      this.NUD_ZW_Von.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.NUD_ZW_Von.Location = new System.Drawing.Point(120, 413);
      this.NUD_ZW_Von.Name = "NUD_ZW_Von";
      this.NUD_ZW_Von.Size = new System.Drawing.Size(51, 20);
      this.NUD_ZW_Von.TabIndex = 18;
      this.NUD_ZW_Von.TextAlign = HorizontalAlignment.Right;
      // 
      // label7
      // 
      this.label7.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.label7.AutoSize = true;
      this.label7.Location = new System.Drawing.Point(6, 420);
      this.label7.Name = "label7";
      this.label7.Size = new System.Drawing.Size(77, 13);
      this.label7.TabIndex = 17;
      this.label7.Text = "Höhe / undef.:";
      // 
      // NUD_HW_Len
      // 
      this.NUD_HW_Len.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.NUD_HW_Len.Location = new System.Drawing.Point(177, 387);
      this.NUD_HW_Len.Name = "NUD_HW_Len";
      this.NUD_HW_Len.Size = new System.Drawing.Size(51, 20);
      this.NUD_HW_Len.TabIndex = 16;
      this.NUD_HW_Len.TextAlign = HorizontalAlignment.Right;
      // 
      // NUD_HW_Von
      // 
      this.NUD_HW_Von.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.NUD_HW_Von.Location = new System.Drawing.Point(120, 387);
      this.NUD_HW_Von.Name = "NUD_HW_Von";
      this.NUD_HW_Von.Size = new System.Drawing.Size(51, 20);
      this.NUD_HW_Von.TabIndex = 15;
      this.NUD_HW_Von.TextAlign = HorizontalAlignment.Right;
      // 
      // label6
      // 
      this.label6.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.label6.AutoSize = true;
      this.label6.Location = new System.Drawing.Point(6, 394);
      this.label6.Name = "label6";
      this.label6.Size = new System.Drawing.Size(56, 13);
      this.label6.TabIndex = 14;
      this.label6.Text = "Hochwert:";
      // 
      // NUD_RW_Len
      // 
      this.NUD_RW_Len.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.NUD_RW_Len.Location = new System.Drawing.Point(177, 361);
      this.NUD_RW_Len.Name = "NUD_RW_Len";
      this.NUD_RW_Len.Size = new System.Drawing.Size(51, 20);
      this.NUD_RW_Len.TabIndex = 13;
      this.NUD_RW_Len.TextAlign = HorizontalAlignment.Right;
      // 
      // NUD_RW_Von
      // 
      this.NUD_RW_Von.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.NUD_RW_Von.Location = new System.Drawing.Point(120, 361);
      this.NUD_RW_Von.Name = "NUD_RW_Von";
      this.NUD_RW_Von.Size = new System.Drawing.Size(51, 20);
      this.NUD_RW_Von.TabIndex = 12;
      this.NUD_RW_Von.TextAlign = HorizontalAlignment.Right;
      // 
      // label5
      // 
      this.label5.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.label5.AutoSize = true;
      this.label5.Location = new System.Drawing.Point(6, 368);
      this.label5.Name = "label5";
      this.label5.Size = new System.Drawing.Size(64, 13);
      this.label5.TabIndex = 11;
      this.label5.Text = "Rechtswert:";
      // 
      // NUD_PktNr_Len
      // 
      this.NUD_PktNr_Len.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.NUD_PktNr_Len.Location = new System.Drawing.Point(177, 335);
      this.NUD_PktNr_Len.Name = "NUD_PktNr_Len";
      this.NUD_PktNr_Len.Size = new System.Drawing.Size(51, 20);
      this.NUD_PktNr_Len.TabIndex = 10;
      this.NUD_PktNr_Len.TextAlign = HorizontalAlignment.Right;
      // 
      // NUD_PktNr_Von
      // 
      this.NUD_PktNr_Von.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.NUD_PktNr_Von.Location = new System.Drawing.Point(120, 335);
      this.NUD_PktNr_Von.Name = "NUD_PktNr_Von";
      this.NUD_PktNr_Von.Size = new System.Drawing.Size(51, 20);
      this.NUD_PktNr_Von.TabIndex = 9;
      this.NUD_PktNr_Von.TextAlign = HorizontalAlignment.Right;
      // 
      // label4
      // 
      this.label4.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.label4.AutoSize = true;
      this.label4.Location = new System.Drawing.Point(6, 342);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(55, 13);
      this.label4.TabIndex = 8;
      this.label4.Text = "Punkt-Nr.:";
      // 
      // NUD_CountHeader
      // 
      this.NUD_CountHeader.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.NUD_CountHeader.Location = new System.Drawing.Point(120, 286);
      this.NUD_CountHeader.Name = "NUD_CountHeader";
      this.NUD_CountHeader.Size = new System.Drawing.Size(51, 20);
      this.NUD_CountHeader.TabIndex = 7;
      this.NUD_CountHeader.TextAlign = HorizontalAlignment.Right;
      // 
      // label9
      // 
      this.label9.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.label9.AutoSize = true;
      this.label9.Location = new System.Drawing.Point(6, 288);
      this.label9.Name = "label9";
      this.label9.Size = new System.Drawing.Size(83, 13);
      this.label9.TabIndex = 6;
      this.label9.Text = "Anz. Kopfzeilen:";
      // 
      // ChkB_FormFeed
      // 
      this.ChkB_FormFeed.AutoSize = true;
      this.ChkB_FormFeed.Location = new System.Drawing.Point(10, 260);
      this.ChkB_FormFeed.Name = "ChkB_FormFeed";
      this.ChkB_FormFeed.Size = new System.Drawing.Size(116, 17);
      this.ChkB_FormFeed.TabIndex = 5;
      this.ChkB_FormFeed.Text = "mit Seitenvorschub";
      this.ChkB_FormFeed.UseVisualStyleBackColor = true;
      // 
      // EDT_SymbolFileName
      // 
      this.EDT_SymbolFileName.Location = new System.Drawing.Point(120, 86);
      this.EDT_SymbolFileName.Name = "EDT_SymbolFileName";
      this.EDT_SymbolFileName.Size = new System.Drawing.Size(157, 20);
      this.EDT_SymbolFileName.TabIndex = 3;
      // 
      // EDT_Name
      // 
      this.EDT_Name.Location = new System.Drawing.Point(121, 60);
      this.EDT_Name.Name = "EDT_Name";
      this.EDT_Name.Size = new System.Drawing.Size(204, 20);
      this.EDT_Name.TabIndex = 2;
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(6, 89);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(67, 13);
      this.label2.TabIndex = 1;
      this.label2.Text = "Symboldatei:";
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(7, 63);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(72, 13);
      this.label1.TabIndex = 0;
      this.label1.Text = "Bezeichnung:";
      // 
      // ChkB_CreatePoly
      // 
      this.ChkB_CreatePoly.AutoSize = true;
      this.ChkB_CreatePoly.Location = new System.Drawing.Point(203, 19);
      this.ChkB_CreatePoly.Name = "ChkB_CreatePoly";
      this.ChkB_CreatePoly.Size = new System.Drawing.Size(165, 17);
      this.ChkB_CreatePoly.TabIndex = 45;
      this.ChkB_CreatePoly.Text = "Punkte zu Polylinie verbinden";
      this.ChkB_CreatePoly.UseVisualStyleBackColor = true;

      // 
      // ChkB_ShowPktSymbol
      // 
      this.ChkB_ShowPktSymbol.AutoSize = true;
      this.ChkB_ShowPktSymbol.Location = new System.Drawing.Point(15, 19);
      this.ChkB_ShowPktSymbol.Name = "ChkB_ShowPktSymbol";
      this.ChkB_ShowPktSymbol.Size = new System.Drawing.Size(140, 17);
      this.ChkB_ShowPktSymbol.TabIndex = 44;
      this.ChkB_ShowPktSymbol.Text = "Punktsymbole darstellen";
      this.ChkB_ShowPktSymbol.UseVisualStyleBackColor = true;

      // 
      // BUT_Help
      // 
      this.BUT_Help.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.BUT_Help.Location = new System.Drawing.Point(899, 578);
      this.BUT_Help.Name = "BUT_Help";
      this.BUT_Help.Size = new System.Drawing.Size(75, 23);
      this.BUT_Help.TabIndex = 15;
      this.BUT_Help.Text = "Hilfe";
      this.BUT_Help.UseVisualStyleBackColor = true;
      this.BUT_Help.Click += this.But_Help_Click;
      // 
      // BUT_Cancel
      // 
      this.BUT_Cancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.BUT_Cancel.DialogResult = DialogResult.Cancel;
      this.BUT_Cancel.Location = new System.Drawing.Point(818, 578);
      this.BUT_Cancel.Name = "BUT_Cancel";
      this.BUT_Cancel.Size = new System.Drawing.Size(75, 23);
      this.BUT_Cancel.TabIndex = 14;
      this.BUT_Cancel.Text = "Abbrechen";
      this.BUT_Cancel.UseVisualStyleBackColor = true;
      this.BUT_Cancel.Click += this.But_Cancel_Click;
      // 
      // BUT_Ok
      // 
      this.BUT_Ok.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.BUT_Ok.Location = new System.Drawing.Point(732, 578);
      this.BUT_Ok.Name = "BUT_Ok";
      this.BUT_Ok.Size = new System.Drawing.Size(75, 23);
      this.BUT_Ok.TabIndex = 13;
      this.BUT_Ok.Text = "OK";
      this.BUT_Ok.UseVisualStyleBackColor = true;
      this.BUT_Ok.Click += this.But_Ok_Click;
      // 
      // dlgOpenFile
      // 
      this.dlgOpenFile.FileName = "openFileDialog1";
      // 
      // GrpB_LoadOptions
      // 
      this.GrpB_LoadOptions.Controls.Add(this.NUD_Dezimal);
      this.GrpB_LoadOptions.Controls.Add(this.NUD_TextHeight);      
      this.GrpB_LoadOptions.Controls.Add(this.ChkB_CreatePoly);
      this.GrpB_LoadOptions.Controls.Add(this.NUD_Massstab);
      this.GrpB_LoadOptions.Controls.Add(this.ChkB_ShowPktSymbol);
      this.GrpB_LoadOptions.Controls.Add(this.EDT_Layer);
      this.GrpB_LoadOptions.Controls.Add(this.label16);
      this.GrpB_LoadOptions.Controls.Add(this.label18);
      this.GrpB_LoadOptions.Location = new System.Drawing.Point(12, 495);
      this.GrpB_LoadOptions.Name = "GrpB_LoadOptions";
      this.GrpB_LoadOptions.Size = new System.Drawing.Size(595, 106);
      this.GrpB_LoadOptions.TabIndex = 36;
      this.GrpB_LoadOptions.TabStop = false;
      // 
      // NUD_Dezimal
      // 
      this.NUD_Dezimal.Location = new System.Drawing.Point(407, 71);
      this.NUD_Dezimal.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
      this.NUD_Dezimal.Name = "NUD_Dezimal";
      this.NUD_Dezimal.Size = new System.Drawing.Size(96, 20);
      this.NUD_Dezimal.TabIndex = 31;
      this.NUD_Dezimal.TextAlign = HorizontalAlignment.Right;
      // 
      // NUD_TextHeight
      // 
      this.NUD_TextHeight.DecimalPlaces = 2;
      this.NUD_TextHeight.Location = new System.Drawing.Point(305, 71);
      this.NUD_TextHeight.Minimum = new decimal(new int[] { 1, 0, 0, 131072 });
      this.NUD_TextHeight.Name = "NUD_TextHeight";
      this.NUD_TextHeight.Size = new System.Drawing.Size(96, 20);
      this.NUD_TextHeight.TabIndex = 30;
      this.NUD_TextHeight.TextAlign = HorizontalAlignment.Right;
      this.NUD_TextHeight.Value = new decimal(new int[] { 2, 0, 0, 0 });
      // 
      // NUD_Massstab
      // 
      this.NUD_Massstab.DecimalPlaces = 2;
      this.NUD_Massstab.Location = new System.Drawing.Point(203, 71);
      this.NUD_Massstab.Minimum = new decimal(new int[] { 1, 0, 0, 131072 });
      this.NUD_Massstab.Name = "NUD_Massstab";
      this.NUD_Massstab.Size = new System.Drawing.Size(96, 20);
      this.NUD_Massstab.TabIndex = 29;
      this.NUD_Massstab.TextAlign = HorizontalAlignment.Right;
      this.NUD_Massstab.Value = new decimal(new int[] { 1, 0, 0, 0 });
      // 
      // EDT_Layer
      // 
      this.EDT_Layer.Location = new System.Drawing.Point(203, 45);
      this.EDT_Layer.Name = "EDT_Layer";
      this.EDT_Layer.Size = new System.Drawing.Size(300, 20);
      this.EDT_Layer.TabIndex = 9;
      // 
      // label16
      // 
      this.label16.AutoSize = true;
      this.label16.Location = new System.Drawing.Point(12, 73);
      this.label16.Name = "label16";
      this.label16.Size = new System.Drawing.Size(185, 13);
      this.label16.TabIndex = 7;
      this.label16.Text = "Maßstab / Texthöhe / Dezimalstellen:";
      this.label16.TextAlign = System.Drawing.ContentAlignment.TopRight;
      // 
      // label18
      // 
      this.label18.AutoSize = true;
      this.label18.Location = new System.Drawing.Point(12, 48);
      this.label18.Name = "label18";
      this.label18.Size = new System.Drawing.Size(123, 13);
      this.label18.TabIndex = 5;
      this.label18.Text = "Layer (MELBEVIK_PL_...)";
      this.label18.TextAlign = System.Drawing.ContentAlignment.TopRight;

      // 
      // FRM_melbeVik_DateiFormat
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(993, 613);
      this.Controls.Add(this.GrpB_LoadOptions);
      this.Controls.Add(this.BUT_Help);
      this.Controls.Add(this.BUT_Cancel);
      this.Controls.Add(this.BUT_Ok);
      this.Controls.Add(this.GrpB_Format);
      this.Controls.Add(this.LV_InputResult);
      this.Controls.Add(this.LV_FileData);
      this.Controls.Add(this.LV_Formate);
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.Name = "FRM_melbeVik_DateiFormat";
      this.Text = "melbeVik - Dateiformate definieren";
      this.GrpB_Format.ResumeLayout(false);
      this.GrpB_Format.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.NUD_MittMerid)).EndInit();
      this.PNL_TrennColumn.ResumeLayout(false);
      this.PNL_TrennColumn.PerformLayout();
      this.PNL_TrennDezimal.ResumeLayout(false);
      this.PNL_TrennDezimal.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.NUD_Zundef)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.NUD_KzPolyEnde_Len)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.NUD_KzPolyEnde_Von)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.NUD_KzSym_Len)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.NUD_KzSym_Von)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.NUD_ZW_Len)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.NUD_ZW_Von)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.NUD_HW_Len)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.NUD_HW_Von)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.NUD_RW_Len)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.NUD_RW_Von)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.NUD_PktNr_Len)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.NUD_PktNr_Von)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.NUD_CountHeader)).EndInit();

      this.GrpB_LoadOptions.ResumeLayout(false);
      this.GrpB_LoadOptions.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.NUD_Dezimal)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.NUD_TextHeight)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.NUD_Massstab)).EndInit();

      this.ResumeLayout(false);

    }  // InitializeComponent

    #region Controls
    /// <summary>
    /// Controls created in InitializeComponent; the methods above read and write their values
    /// directly.
    /// </summary>
    private ListView LV_Formate;
    private ListView LV_FileData;
    private ListView LV_InputResult;
    private GroupBox GrpB_Format;
    private Label label9;
    private CheckBox ChkB_FormFeed;
    private TextBox EDT_SymbolFileName;
    private TextBox EDT_Name;
    private Label label2;
    private Label label1;
    private Button BUT_Help;
    private Button BUT_Cancel;
    private Button BUT_Ok;
    private NumericUpDown NUD_KzPolyEnde_Len;
    private NumericUpDown NUD_KzPolyEnde_Von;
    private NumericUpDown NUD_KzSym_Len;
    private NumericUpDown NUD_KzSym_Von;
    private Label label8;
    private NumericUpDown NUD_ZW_Len;
    private NumericUpDown NUD_ZW_Von;
    private Label label7;
    private NumericUpDown NUD_HW_Len;
    private NumericUpDown NUD_HW_Von;
    private Label label6;
    private NumericUpDown NUD_RW_Len;
    private NumericUpDown NUD_RW_Von;
    private Label label5;
    private NumericUpDown NUD_PktNr_Len;
    private NumericUpDown NUD_PktNr_Von;
    private Label label4;
    private NumericUpDown NUD_CountHeader;
    private NumericUpDown NUD_Zundef;
    private Button BUT_Save;
    private Button BUT_New;
    private Label label11;
    private Label label10;
    private CheckBox ChkB_InklKoord;
    private TextBox EDT_Kz_PolyEnde;
    private Label label3;
    private ComboBox CB_FileType;
    private Panel PNL_TrennColumn;
    private CheckBox ChkB_Blank;
    private CheckBox ChkB_Semikolon;
    private CheckBox ChkB_Komma;
    private Label label12;
    private Panel PNL_TrennDezimal;
    private RadioButton RB_Punkt;
    private RadioButton RB_Komma;
    private Label label13;
    private CheckBox ChkB_Tabulator;
    private CheckBox ChkB_PolyEnde;
    private Button BUT_Delete;
    private TextBox EDT_StdKzSymbol;
    /// <summary>
    /// Shared by the symbol-file picker and the input-file picker.
    /// </summary>
    private OpenFileDialog dlgOpenFile;
    private CheckBox ChkB_CreatePoly;
    private CheckBox ChkB_ShowPktSymbol;
    private GroupBox GrpB_LoadOptions;
    private NumericUpDown NUD_Dezimal;
    private NumericUpDown NUD_TextHeight;
    private NumericUpDown NUD_Massstab;
    private TextBox EDT_Layer;
    private Label label16;
    private Label label18;
    private Button BUT_SymbolDatei;
    private RadioButton RB_UserFormat;
    private RadioButton RB_StdFormat;
    private Button BUT_LoadFile;
    private TextBox EDT_InputFile;
		private Label label14;
		private Label Lbl_Meridian;
		private NumericUpDown NUD_MittMerid;
		private CheckBox ChkB_PolarKoord;
    #endregion
	}
} // NameSpace aldenor.DGM
