/*
 * Lets the user choose or edit a delimited-text coordinate file format and previews how that
 * format parses the first lines of a chosen file. Formats come from a list loaded from the user's
 * ini folder. The current format m_clAktFormat is either a row of that list, reached through the
 * row's Tag, or a fresh default while the standard-format radio button is on. SetDlgItemsData
 * copies the format into the controls and GetDlgItemsData copies the controls back, with
 * m_bEventOff keeping control events from feeding back during the first. OK validates the load
 * options when loading, then writes the whole list back; callers read the outcome through
 * SelectedFormat.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using aldenor.DGM.Properties;

namespace aldenor.DGM
{
	public class FRM_melbeVik_DateiFormatKompakt : Form
	{
		/// <summary>
		/// All formats shown in LV_Formate; loaded in the constructor and written back in full when
		/// OK is pressed.
		/// </summary>
		private CL_melbeVik_FileFormatList m_clFormatList;
		/// <summary>
		/// Current format: a list entry taken from a row's Tag while user formats are active, or a
		/// standalone default in standard mode, which is never added to the list.
		/// </summary>
		private CL_melbeVik_FileFormat m_clAktFormat;
		private CL_melbeVik_App m_clApp;
		/// <summary>
		/// When set, the dialog only defines formats: load options and the mode radio buttons stay
		/// disabled and OK skips input-file checks.
		/// </summary>
		private bool m_bDefineOnly;
		private bool m_bUseDefaultFmt;
		/// <summary>
		/// Set while SetDlgItemsData (or GetDlgItemsData's own uncheck) changes controls, so the
		/// separator handlers do not pull half-updated controls back into the format.
		/// </summary>
		private bool m_bEventOff;
		/// <summary>
		/// Symbol file fixed by the caller; when non-empty it overrides the format's own symbol
		/// file and the picker button is hidden.
		/// </summary>
		private string m_csSymbolFileName;

		/// <summary>
		/// First lines of the input file: header lines plus at most ten data lines, as read by
		/// LoadKoordinatenFile.
		/// </summary>
		private List<string> m_csLines = new List<string>();

		public FRM_melbeVik_DateiFormatKompakt(CL_melbeVik_App clApp, bool bDefineOnly, string csInputFileName, string csSymbolFileName)
		{
			InitializeComponent();

			Text = (bDefineOnly ? melbeVikRes.FrmHeader_DefineFileFormat : melbeVikRes.FrmHeader_LdPktSym);

			this.m_clApp = clApp;
			this.m_bDefineOnly = bDefineOnly;
			this.m_csSymbolFileName = csSymbolFileName;
			m_bUseDefaultFmt = !bDefineOnly;

			this.m_clFormatList = CL_melbeVik_FileFormatList.Load_LastUsed(clApp.UserIniPath);

			this.m_clAktFormat = new CL_melbeVik_FileFormat();
			m_clAktFormat.SetDefault();

			if (!String.IsNullOrEmpty(m_csSymbolFileName))
			{
				BUT_SymbolDatei.Visible = false;
				EDT_SymbolFileName.ReadOnly = true;
				m_clAktFormat.m_szSymbolTableFile = m_csSymbolFileName;
			}

			this.LV_Formate.Columns.Add(melbeVikRes.IDS_DLG_31314, -2, HorizontalAlignment.Left);
			this.LV_Formate.Columns.Add(melbeVikRes.IDS_DLG_31315, -2, HorizontalAlignment.Left);
			this.LV_Formate.Columns.Add(melbeVikRes.IDS_DLG_31316, -2, HorizontalAlignment.Left);
			this.LV_Formate.Columns.Add(melbeVikRes.IDS_DLG_31317, -2, HorizontalAlignment.Left);
			this.LV_Formate.Columns.Add(melbeVikRes.IDS_DLG_31318, -2, HorizontalAlignment.Left);
			this.LV_Formate.Columns.Add(melbeVikRes.IDS_DLG_31319, -2, HorizontalAlignment.Left);
			this.LV_Formate.Columns.Add(melbeVikRes.IDS_DLG_31320, -2, HorizontalAlignment.Left);
			this.LV_Formate.Columns.Add(melbeVikRes.IDS_DLG_31321, -2, HorizontalAlignment.Left);
			this.LV_Formate.Columns.Add(melbeVikRes.IDS_DLG_31323, -2, HorizontalAlignment.Left);

			this.LV_FileData.Columns.Add(melbeVikRes.IDS_DGM_32270, -2, HorizontalAlignment.Left);

			this.LV_InputResult.Columns.Add(melbeVikRes.IDS_DGM_32271, -2, HorizontalAlignment.Left);
			this.LV_InputResult.Columns.Add(melbeVikRes.IDS_DGM_32272, -2, HorizontalAlignment.Left);
			this.LV_InputResult.Columns.Add(melbeVikRes.IDS_DGM_32273, -2, HorizontalAlignment.Left);
			this.LV_InputResult.Columns.Add(melbeVikRes.IDS_DGM_32274, -2, HorizontalAlignment.Left);
			this.LV_InputResult.Columns.Add(melbeVikRes.IDS_DGM_32275, -2, HorizontalAlignment.Left);

			Fill_LV_Formate();
			// Selecting row 0 raises LV_Formate_SelectedIndexChanged, which makes that row current
			// and fills the controls; otherwise the default format is pushed into the controls
			// directly.
			if ((LV_Formate.Items.Count > 0) && bDefineOnly)
			{
				LV_Formate.Items[0].Selected = true;
			}
			else
			{
				SetDlgItemsData();
				SetDlgItemsMode();
			}

			Fill_LV_FileData();

			if (bDefineOnly)
				RB_UserFormat.Checked = true;
			else
			{
				// Checking this raises RB_StdFormat_CheckedChanged, which replaces m_clAktFormat
				// with a new default before the load options below are copied from it.
				RB_StdFormat.Checked = true;
				m_clAktFormat.m_csInputFileName = EDT_InputFile.Text;
				ChkB_ShowPktSymbol.Checked = m_clAktFormat.m_bShowSymbols;
				ChkB_CreatePoly.Checked = m_clAktFormat.m_bCreatePolyline;
				EDT_Layer.Text = m_clAktFormat.m_csLayer;
				NUD_Massstab.Value = (decimal)m_clAktFormat.m_dMassstab;
				NUD_TextHeight.Value = (decimal)m_clAktFormat.m_dTextHeight;
				NUD_Dezimal.Value = (decimal)m_clAktFormat.m_nDezimal;
			}

			if (!String.IsNullOrEmpty(csInputFileName))
			{
				// The browse button stays visible only when the given file does not exist, and the
				// path box is editable only in that case.
				BUT_LoadFile.Visible = !File.Exists(csInputFileName);
				EDT_InputFile.ReadOnly = !BUT_LoadFile.Visible;
				LoadKoordinatenFile(csInputFileName);
			}
		}

		public CL_melbeVik_FileFormat SelectedFormat
		{
			get { return m_clAktFormat; }
		}

		/// <summary>
		/// Lists only formats whose FileType is ASCII_csv, so row indices need not match list
		/// indices; each row's Tag carries its format object instead. A width of -2 asks the
		/// ListView to size each column to its header.
		/// </summary>
		private void Fill_LV_Formate()
		{
			LV_Formate.Items.Clear();

			ListViewItem lvItem = null;
			CL_melbeVik_FileFormat clFmt = null;

			for (int i = 0; i < m_clFormatList.Count; i++)
			{
				clFmt = m_clFormatList[i];
				if (clFmt.FileType == eDGM_KooFileType.ASCII_csv)
				{
					lvItem = new ListViewItem(clFmt.m_szName);
					lvItem.Tag = clFmt;
					lvItem.SubItems.Add(clFmt.m_szSymbolTableFile);
					switch (clFmt.m_eTyp)
					{
						case eDGM_KooFileType.ASCII_csv:
							lvItem.SubItems.Add(aldenor.DGM.Properties.melbeVikRes.KooFileType_csv);
							break;
						case eDGM_KooFileType.ASCII_ColumnLength:
							lvItem.SubItems.Add(aldenor.DGM.Properties.melbeVikRes.KooFileType_ColumnLength);
							break;
					}
					lvItem.SubItems.Add(clFmt.m_nSpPktNr.ToString());
					lvItem.SubItems.Add(clFmt.m_nSpX.ToString());
					lvItem.SubItems.Add(clFmt.m_nSpY.ToString());
					lvItem.SubItems.Add(clFmt.m_nSpZ.ToString());
					lvItem.SubItems.Add(clFmt.m_nSpKzSymbol.ToString());
					lvItem.SubItems.Add(clFmt.m_nKopfzeilen.ToString());
					LV_Formate.Items.Add(lvItem);
				}
			}
			for (int i = 0; i < LV_Formate.Columns.Count; i++)
			{
				LV_Formate.Columns[i].Width = -2;
			}
		}

		private void Fill_LV_FileData()
		{
			LV_FileData.Items.Clear();

			ListViewItem item = null;
			// Two orange ruler rows mark character positions 1 to 80 in the monospaced font, so
			// column offsets in the raw lines below can be read off directly.
			item = new ListViewItem("         1         2         3         4         5         6         7         8");
			item.ForeColor = Color.DarkOrange;
			LV_FileData.Items.Add(item);
			item = new ListViewItem("12345678901234567890123456789012345678901234567890123456789012345678901234567890");
			item.ForeColor = Color.DarkOrange;
			LV_FileData.Items.Add(item);

			for (int i = 0; i < this.m_csLines.Count; i++)
			{
				item = new ListViewItem(m_csLines[i]);
				LV_FileData.Items.Add(item);
			}
		}

		/// <summary>
		/// Skips the first m_nKopfzeilen lines and parses each remaining line with ScanLine.
		/// Example: 2 header lines and 12 lines loaded give 10 preview rows, with a failed line
		/// shown as *ERR*. Coordinates are shown with three decimals.
		/// </summary>
		private void Fill_LV_InputResult()
		{
			LV_InputResult.Items.Clear();

			ListViewItem lvItem = null;

			if (m_clAktFormat == null)
				return;

			aldenor.GEO.aldenorPointAttr clAttr = null;
			string csPktnr = string.Empty;
			string csKzSymbol = string.Empty;

			for (int i = m_clAktFormat.m_nKopfzeilen; i < this.m_csLines.Count; i++)
			{
				if (m_clAktFormat.ScanLine(m_csLines[i], out clAttr, out csKzSymbol, out csPktnr))
				{
					lvItem = new ListViewItem(clAttr.m_csPunktnr);
					lvItem.SubItems.Add(clAttr.m_clPoint.X.ToString("F3"));
					lvItem.SubItems.Add(clAttr.m_clPoint.Y.ToString("F3"));
					lvItem.SubItems.Add(clAttr.m_clPoint.Z.ToString("F3"));
					lvItem.SubItems.Add(csKzSymbol);
				}
				else
				{
					lvItem = new ListViewItem("*ERR*");
				}
				LV_InputResult.Items.Add(lvItem);
			}
			for (int i = 0; i < LV_InputResult.Columns.Count; i++)
			{
				LV_InputResult.Columns[i].Width = -2;
			}
		}

		/// <summary>
		/// Fills the controls from m_clAktFormat. A separator check box is ticked when its
		/// character occurs anywhere in m_csTrennColumn. The NumericUpDown assignments throw if a
		/// stored value lies outside the control's range (designer default 0 to 100).
		/// </summary>
		private void SetDlgItemsData()
		{
			m_bEventOff = true;
			EDT_Name.Text = m_clAktFormat.m_szName;
			EDT_SymbolFileName.Text = m_clAktFormat.m_szSymbolTableFile;
			if (!String.IsNullOrEmpty(m_csSymbolFileName))
			{
				EDT_SymbolFileName.Text = m_csSymbolFileName;
			}
			RB_Komma.Checked = m_clAktFormat.m_bTrennDeziKomma;
			RB_Punkt.Checked = !m_clAktFormat.m_bTrennDeziKomma;
			ChkB_Komma.Checked = (m_clAktFormat.m_csTrennColumn.IndexOf(",") >= 0);
			ChkB_Blank.Checked = (m_clAktFormat.m_csTrennColumn.IndexOf(" ") >= 0);
			ChkB_Semikolon.Checked = (m_clAktFormat.m_csTrennColumn.IndexOf(";") >= 0);
			ChkB_Tabulator.Checked = (m_clAktFormat.m_csTrennColumn.IndexOf("\t") >= 0);

			NUD_CountHeader.Value = m_clAktFormat.m_nKopfzeilen;
			NUD_PktNr_Von.Value = m_clAktFormat.m_nSpPktNr;
			NUD_RW_Von.Value = m_clAktFormat.m_nSpX;
			NUD_HW_Von.Value = m_clAktFormat.m_nSpY;
			NUD_ZW_Von.Value = m_clAktFormat.m_nSpZ;
			NUD_KzSym_Von.Value = m_clAktFormat.m_nSpKzSymbol;

			m_bEventOff = false;
		}

		/// <summary>
		/// Load options and the mode choice are enabled only outside define-only mode; list editing
		/// and column numbers only for user formats. Separators and decimal sign stay editable in
		/// both modes.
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
			NUD_CountHeader.Enabled = !m_bUseDefaultFmt;
			NUD_PktNr_Von.Enabled = !m_bUseDefaultFmt;
			NUD_RW_Von.Enabled = !m_bUseDefaultFmt;
			NUD_HW_Von.Enabled = !m_bUseDefaultFmt;
			NUD_ZW_Von.Enabled = !m_bUseDefaultFmt;
			NUD_KzSym_Von.Enabled = !m_bUseDefaultFmt;

			RB_Komma.Enabled = true;
			RB_Punkt.Enabled = true;
			ChkB_Komma.Enabled = true;
			ChkB_Blank.Enabled = true;
			ChkB_Semikolon.Enabled = true;
			ChkB_Tabulator.Enabled = true;
		}

		/// <summary>
		/// Comma cannot be both the decimal sign and a column separator: the warning unticks the
		/// comma box with events suppressed, so the rebuilt separator string leaves it out.
		/// Characters are appended in the order ; , space tab, so semicolon plus tab gives ";\t".
		/// The type is always written as ASCII_csv.
		/// </summary>
		private void GetDlgItemsData()
		{
			if ((RB_Komma.Checked == true) && (ChkB_Komma.Checked == true))
			{
				MessageBox.Show(this, melbeVikRes.ERR_KommaSpacing,
				                melbeVikRes.FrmHeader_Error,
				                MessageBoxButtons.OK,
				                MessageBoxIcon.Exclamation);
				m_bEventOff = true;
				ChkB_Komma.Checked = false;
				m_bEventOff = false;
			}

			m_clAktFormat.m_szName = EDT_Name.Text.Trim();
			m_clAktFormat.m_szSymbolTableFile = EDT_SymbolFileName.Text.Trim();
			m_clAktFormat.m_eTyp = eDGM_KooFileType.ASCII_csv;
			m_clAktFormat.m_bTrennDeziKomma = RB_Komma.Checked;
			m_clAktFormat.m_csTrennColumn = "";
			if (ChkB_Semikolon.Checked)
				m_clAktFormat.m_csTrennColumn += ";";
			if (ChkB_Komma.Checked)
				m_clAktFormat.m_csTrennColumn += ",";
			if (ChkB_Blank.Checked)
				m_clAktFormat.m_csTrennColumn += " ";
			if (ChkB_Tabulator.Checked)
				m_clAktFormat.m_csTrennColumn += "\t";
			m_clAktFormat.m_bMitFormFeed = false;

			m_clAktFormat.m_nKopfzeilen = (int)NUD_CountHeader.Value;
			m_clAktFormat.m_nSpPktNr = (int)NUD_PktNr_Von.Value;
			m_clAktFormat.m_nSpX = (int)NUD_RW_Von.Value;
			m_clAktFormat.m_nSpY = (int)NUD_HW_Von.Value;
			m_clAktFormat.m_nSpZ = (int)NUD_ZW_Von.Value;
			m_clAktFormat.m_nSpKzSymbol = (int)NUD_KzSym_Von.Value;
		}

		private void But_Ok_Click (object sender, EventArgs e)
		{
			// Writes the controls into the current format first; in user mode that is the list
			// entry itself, so the edits are part of what gets serialized below.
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
				// Each failed check shows a message and returns, leaving the dialog open with
				// DialogResult unchanged.
				if (!File.Exists(m_clAktFormat.m_csInputFileName))
				{
					MessageBox.Show(this, melbeVikRes.IDS_DGM_32190,
					                melbeVikRes.FrmHeader_Error,
					                MessageBoxButtons.OK,
					                MessageBoxIcon.Exclamation);
					return;
				}

				m_clAktFormat.m_szSymbolTableFile = EDT_SymbolFileName.Text.Trim();
				if (m_clAktFormat.m_bShowSymbols)
				{
					if (!m_clAktFormat.CheckSymbolFile(m_clApp, true, true))
						return;
				}

				if (m_clAktFormat.UseKzPolyEnd && String.IsNullOrEmpty(m_clAktFormat.PatternPolyEnd))
				{
					MessageBox.Show(this, melbeVikRes.IDS_DGM_32246,
					                melbeVikRes.FrmHeader_Error,
					                MessageBoxButtons.OK,
					                MessageBoxIcon.Exclamation);
					return;
				}
			}

			// Benutzerformate werden immer serialisiert
			string csFile = Path.Combine(m_clApp.UserIniPath, melbeVikRes.File_melbeVik_FMTX);
			m_clFormatList.Serialize(csFile);

			DialogResult = DialogResult.OK;
			Close();
		}

		private void But_Cancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void But_Help_Click(object sender, EventArgs e)
		{
			Help.ShowHelp(this, CL_melbeVik_App.HelpFile, HelpNavigator.Topic, melbeVikRes.HELP_LdPktSymbols);
		}

		/// <summary>
		/// A new, non-defaulted format is appended to the list. Selecting the last row raises
		/// LV_Formate_SelectedIndexChanged, which loads that row into the controls.
		/// </summary>
		private void BUT_New_Click(object sender, EventArgs e)
		{
			m_clAktFormat = new CL_melbeVik_FileFormat();
			m_clFormatList.Add(m_clAktFormat);
			Fill_LV_Formate();
			LV_Formate.Items[LV_Formate.Items.Count - 1].Selected = true;
		}

		private void BUT_Delete_Click(object sender, EventArgs e)
		{
			// At least one format is always kept in the list; after removal the first row is
			// selected so the controls show an existing format.
			if ((m_clFormatList.Count > 1) && (LV_Formate.SelectedItems.Count > 0))
			{
				m_clFormatList.Remove((CL_melbeVik_FileFormat)LV_Formate.SelectedItems[0].Tag);
				Fill_LV_Formate();
				LV_Formate.Items[0].Selected = true;
			}
		}

		private void BUT_Save_Click(object sender, EventArgs e)
		{
			// The selected index is taken before Fill_LV_Formate clears the rows, because clearing
			// also drops the selection.
			int nSel = LV_Formate.SelectedItems.Count > 0 ? LV_Formate.SelectedIndices[0] : -1;
			this.GetDlgItemsData();
			Fill_LV_Formate();
			if (nSel < 0)
				Fill_LV_InputResult();
			else
				LV_Formate.Items[nSel].Selected = true; // Fill_LV_InputResult() wird hierdurch indirekt aufgerufen !
		}

		private void BUT_SymbolDatei_Click(object sender, EventArgs e)
		{
			dlgOpenFile.Title = melbeVikRes.IDS_DGM_30905;
			dlgOpenFile.Multiselect = false;
			dlgOpenFile.AddExtension = true;
			dlgOpenFile.DefaultExt = melbeVikRes.IDS_EXT_31013;
			dlgOpenFile.Filter = melbeVikRes.IDS_EXT_31014;
			dlgOpenFile.InitialDirectory = m_clApp.UserIniPath;
			if (dlgOpenFile.ShowDialog() == DialogResult.OK)
			{
				// Only files inside the user's ini folder are accepted, and then only the bare
				// file name is stored; folders are compared as exact, case-sensitive strings.
				// Picking a file elsewhere leaves the text box unchanged.
				if (Path.GetDirectoryName(dlgOpenFile.FileName).Equals(m_clApp.UserIniPath))
					EDT_SymbolFileName.Text = Path.GetFileName(dlgOpenFile.FileName);
			}
		}

		private void LoadKoordinatenFile(string csFilename)
		{
			if (!File.Exists(csFilename))
				return;

			StreamReader reader = new StreamReader(csFilename);
			if (reader == null)
				return;

			EDT_InputFile.Text = csFilename;

			m_csLines.Clear();
			// Reads at most m_nKopfzeilen + 10 lines, for example 13 lines with 3 header lines;
			// the preview therefore never shows more than ten data rows for the header count in
			// effect at load time.
			while (!reader.EndOfStream && (m_csLines.Count < (m_clAktFormat.m_nKopfzeilen + 10)))
			{
				string csLine = reader.ReadLine();
				m_csLines.Add(csLine);
			}
			reader.Close();

			Fill_LV_FileData();
			Fill_LV_InputResult();
		}

		private void BUT_LoadFile_Click(object sender, EventArgs e)
		{
			// Pulls the controls into the format first, so the header count typed by the user
			// decides how many lines LoadKoordinatenFile reads.
			GetDlgItemsData();

			dlgOpenFile.Title = melbeVikRes.IDS_DGM_30904;
			dlgOpenFile.Multiselect = false;
			dlgOpenFile.AddExtension = true;
			dlgOpenFile.DefaultExt = melbeVikRes.IDS_EXT_31007;
			dlgOpenFile.Filter = melbeVikRes.File_Filter_KooXls;
			dlgOpenFile.InitialDirectory = m_clApp.DefaultDataPath;
			dlgOpenFile.FileName = EDT_InputFile.Text;
			if (dlgOpenFile.ShowDialog() != DialogResult.OK)
				return;

			LoadKoordinatenFile(dlgOpenFile.FileName);
		}

		private void LV_Formate_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The event also fires when the selection is cleared, for example during
			// Fill_LV_Formate; that case is ignored and the current format is kept.
			if (LV_Formate.SelectedItems.Count > 0)
			{
				m_clAktFormat = (CL_melbeVik_FileFormat)LV_Formate.SelectedItems[0].Tag;
				SetDlgItemsData();
				SetDlgItemsMode();
				Fill_LV_InputResult();
			}
		}

		/// <summary>
		/// Runs on both checking and unchecking, so it also handles a switch to RB_UserFormat,
		/// which has no handler of its own. Standard mode always starts from a fresh default,
		/// discarding earlier separator edits. User mode keeps the previous format when no row is
		/// selected. The preview is rebuilt from the format before the controls are refreshed from
		/// it.
		/// </summary>
		private void RB_StdFormat_CheckedChanged(object sender, EventArgs e)
		{
			m_bUseDefaultFmt = RB_StdFormat.Checked;
			if (m_bUseDefaultFmt)
			{
				m_clAktFormat = new CL_melbeVik_FileFormat();
				m_clAktFormat.SetDefault();
				if (!String.IsNullOrEmpty(m_csSymbolFileName))
				{
					m_clAktFormat.m_szSymbolTableFile = m_csSymbolFileName;
				}
			}
			else
			{
				if (LV_Formate.SelectedItems.Count > 0)
				{
					m_clAktFormat = (CL_melbeVik_FileFormat)LV_Formate.SelectedItems[0].Tag;
				}
			}
			Fill_LV_InputResult();
			SetDlgItemsData();
			SetDlgItemsMode();
		}

		private void RB_TrennDeziKomma_CheckedChanged(object sender, EventArgs e)
		{
			if (m_bEventOff) return;
			// Only in standard mode does a change take effect at once; in user mode it reaches the
			// format through Übernehmen or OK.
			if (m_bUseDefaultFmt)
			{
				GetDlgItemsData();
				Fill_LV_InputResult();
			}
		}

		private void ChkB_ColumnSeparator_CheckedChanged(object sender, EventArgs e)
		{
			if (m_bEventOff) return;
			// Shared by all four separator check boxes; same rule as the decimal-sign handler.
			if (m_bUseDefaultFmt)
			{
				GetDlgItemsData();
				Fill_LV_InputResult();
			}
		}

		#region Windows Form Designer generated code

		private IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates and lays out the controls and wires the events the class relies on: row
		/// selection in LV_Formate, RB_StdFormat, both decimal radio buttons, the four separator
		/// check boxes and the buttons.
		/// </summary>
		private void InitializeComponent()
		{
			this.BUT_LoadFile = new System.Windows.Forms.Button();
			this.EDT_InputFile = new System.Windows.Forms.TextBox();
			this.label14 = new System.Windows.Forms.Label();
			this.LV_InputResult = new System.Windows.Forms.ListView();
			this.LV_FileData = new System.Windows.Forms.ListView();
			this.LV_Formate = new System.Windows.Forms.ListView();
			this.RB_UserFormat = new System.Windows.Forms.RadioButton();
			this.RB_StdFormat = new System.Windows.Forms.RadioButton();
			this.GrpB_Format = new System.Windows.Forms.GroupBox();
			this.BUT_Delete = new System.Windows.Forms.Button();
			this.BUT_Save = new System.Windows.Forms.Button();
			this.BUT_New = new System.Windows.Forms.Button();
			this.label10 = new System.Windows.Forms.Label();
			this.NUD_KzSym_Von = new System.Windows.Forms.NumericUpDown();
			this.label8 = new System.Windows.Forms.Label();
			this.NUD_ZW_Von = new System.Windows.Forms.NumericUpDown();
			this.label7 = new System.Windows.Forms.Label();
			this.NUD_HW_Von = new System.Windows.Forms.NumericUpDown();
			this.label6 = new System.Windows.Forms.Label();
			this.NUD_RW_Von = new System.Windows.Forms.NumericUpDown();
			this.label5 = new System.Windows.Forms.Label();
			this.NUD_PktNr_Von = new System.Windows.Forms.NumericUpDown();
			this.label4 = new System.Windows.Forms.Label();
			this.NUD_CountHeader = new System.Windows.Forms.NumericUpDown();
			this.label9 = new System.Windows.Forms.Label();
			this.EDT_Name = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.PNL_TrennColumn = new System.Windows.Forms.Panel();
			this.ChkB_Tabulator = new System.Windows.Forms.CheckBox();
			this.ChkB_Blank = new System.Windows.Forms.CheckBox();
			this.ChkB_Semikolon = new System.Windows.Forms.CheckBox();
			this.ChkB_Komma = new System.Windows.Forms.CheckBox();
			this.label12 = new System.Windows.Forms.Label();
			this.PNL_TrennDezimal = new System.Windows.Forms.Panel();
			this.RB_Punkt = new System.Windows.Forms.RadioButton();
			this.RB_Komma = new System.Windows.Forms.RadioButton();
			this.label13 = new System.Windows.Forms.Label();
			this.BUT_SymbolDatei = new System.Windows.Forms.Button();
			this.EDT_SymbolFileName = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.BUT_Help = new System.Windows.Forms.Button();
			this.BUT_Cancel = new System.Windows.Forms.Button();
			this.BUT_Ok = new System.Windows.Forms.Button();
			this.GrpB_LoadOptions = new System.Windows.Forms.GroupBox();
			this.NUD_Dezimal = new System.Windows.Forms.NumericUpDown();
			this.NUD_TextHeight = new System.Windows.Forms.NumericUpDown();
			this.ChkB_CreatePoly = new System.Windows.Forms.CheckBox();
			this.NUD_Massstab = new System.Windows.Forms.NumericUpDown();
			this.ChkB_ShowPktSymbol = new System.Windows.Forms.CheckBox();
			this.EDT_Layer = new System.Windows.Forms.TextBox();
			this.label16 = new System.Windows.Forms.Label();
			this.label18 = new System.Windows.Forms.Label();
			this.dlgOpenFile = new System.Windows.Forms.OpenFileDialog();
			this.GrpB_Format.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.NUD_KzSym_Von)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.NUD_ZW_Von)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.NUD_HW_Von)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.NUD_RW_Von)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.NUD_PktNr_Von)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.NUD_CountHeader)).BeginInit();
			this.PNL_TrennColumn.SuspendLayout();
			this.PNL_TrennDezimal.SuspendLayout();
			this.GrpB_LoadOptions.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.NUD_Dezimal)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.NUD_TextHeight)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.NUD_Massstab)).BeginInit();
			this.SuspendLayout();
			//
			// BUT_LoadFile
			//
			this.BUT_LoadFile.Location = new System.Drawing.Point(494, 10);
			this.BUT_LoadFile.Name = "BUT_LoadFile";
			this.BUT_LoadFile.Size = new System.Drawing.Size(41, 23);
			this.BUT_LoadFile.TabIndex = 50;
			this.BUT_LoadFile.Text = "...";
			this.BUT_LoadFile.UseVisualStyleBackColor = true;
			this.BUT_LoadFile.Click += new System.EventHandler(this.BUT_LoadFile_Click);
			//
			// EDT_InputFile
			//
			this.EDT_InputFile.Location = new System.Drawing.Point(130, 12);
			this.EDT_InputFile.Name = "EDT_InputFile";
			this.EDT_InputFile.Size = new System.Drawing.Size(358, 20);
			this.EDT_InputFile.TabIndex = 49;
			//
			// label14
			//
			this.label14.AutoSize = true;
			this.label14.Location = new System.Drawing.Point(16, 15);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(90, 13);
			this.label14.TabIndex = 48;
			this.label14.Text = "Koordinatendatei:";
			//
			// LV_InputResult
			//
			this.LV_InputResult.FullRowSelect = true;
			this.LV_InputResult.GridLines = true;
			this.LV_InputResult.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.LV_InputResult.HideSelection = false;
			this.LV_InputResult.Location = new System.Drawing.Point(19, 219);
			this.LV_InputResult.MultiSelect = false;
			this.LV_InputResult.Name = "LV_InputResult";
			this.LV_InputResult.Size = new System.Drawing.Size(595, 173);
			this.LV_InputResult.TabIndex = 52;
			this.LV_InputResult.UseCompatibleStateImageBehavior = false;
			this.LV_InputResult.View = System.Windows.Forms.View.Details;
			//
			// LV_FileData
			//
			this.LV_FileData.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.LV_FileData.FullRowSelect = true;
			this.LV_FileData.GridLines = true;
			this.LV_FileData.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.LV_FileData.HideSelection = false;
			this.LV_FileData.Location = new System.Drawing.Point(19, 78);
			this.LV_FileData.MultiSelect = false;
			this.LV_FileData.Name = "LV_FileData";
			this.LV_FileData.Size = new System.Drawing.Size(595, 135);
			this.LV_FileData.TabIndex = 51;
			this.LV_FileData.UseCompatibleStateImageBehavior = false;
			this.LV_FileData.View = System.Windows.Forms.View.Details;
			//
			// LV_Formate
			//
			this.LV_Formate.FullRowSelect = true;
			this.LV_Formate.GridLines = true;
			this.LV_Formate.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.LV_Formate.HideSelection = false;
			this.LV_Formate.Location = new System.Drawing.Point(620, 48);
			this.LV_Formate.MultiSelect = false;
			this.LV_Formate.Name = "LV_Formate";
			this.LV_Formate.Size = new System.Drawing.Size(335, 125);
			this.LV_Formate.TabIndex = 53;
			this.LV_Formate.UseCompatibleStateImageBehavior = false;
			this.LV_Formate.View = System.Windows.Forms.View.Details;
			this.LV_Formate.SelectedIndexChanged += new System.EventHandler(this.LV_Formate_SelectedIndexChanged);
			//
			// RB_UserFormat
			//
			this.RB_UserFormat.AutoSize = true;
			this.RB_UserFormat.Location = new System.Drawing.Point(732, 15);
			this.RB_UserFormat.Name = "RB_UserFormat";
			this.RB_UserFormat.Size = new System.Drawing.Size(96, 17);
			this.RB_UserFormat.TabIndex = 55;
			this.RB_UserFormat.TabStop = true;
			this.RB_UserFormat.Text = "Benutzerformat";
			this.RB_UserFormat.UseVisualStyleBackColor = true;
			//
			// RB_StdFormat
			//
			this.RB_StdFormat.AutoSize = true;
			this.RB_StdFormat.Location = new System.Drawing.Point(620, 15);
			this.RB_StdFormat.Name = "RB_StdFormat";
			this.RB_StdFormat.Size = new System.Drawing.Size(97, 17);
			this.RB_StdFormat.TabIndex = 54;
			this.RB_StdFormat.TabStop = true;
			this.RB_StdFormat.Text = "Standardformat";
			this.RB_StdFormat.UseVisualStyleBackColor = true;
			this.RB_StdFormat.CheckedChanged += new System.EventHandler(this.RB_StdFormat_CheckedChanged);
			//
			// GrpB_Format
			//
			this.GrpB_Format.Controls.Add(this.BUT_Delete);
			this.GrpB_Format.Controls.Add(this.BUT_Save);
			this.GrpB_Format.Controls.Add(this.BUT_New);
			this.GrpB_Format.Controls.Add(this.label10);
			this.GrpB_Format.Controls.Add(this.NUD_KzSym_Von);
			this.GrpB_Format.Controls.Add(this.label8);
			this.GrpB_Format.Controls.Add(this.NUD_ZW_Von);
			this.GrpB_Format.Controls.Add(this.label7);
			this.GrpB_Format.Controls.Add(this.NUD_HW_Von);
			this.GrpB_Format.Controls.Add(this.label6);
			this.GrpB_Format.Controls.Add(this.NUD_RW_Von);
			this.GrpB_Format.Controls.Add(this.label5);
			this.GrpB_Format.Controls.Add(this.NUD_PktNr_Von);
			this.GrpB_Format.Controls.Add(this.label4);
			this.GrpB_Format.Controls.Add(this.NUD_CountHeader);
			this.GrpB_Format.Controls.Add(this.label9);
			this.GrpB_Format.Controls.Add(this.EDT_Name);
			this.GrpB_Format.Controls.Add(this.label1);
			this.GrpB_Format.Controls.Add(this.PNL_TrennColumn);
			this.GrpB_Format.Controls.Add(this.label12);
			this.GrpB_Format.Controls.Add(this.PNL_TrennDezimal);
			this.GrpB_Format.Controls.Add(this.label13);
			this.GrpB_Format.Location = new System.Drawing.Point(620, 179);
			this.GrpB_Format.Name = "GrpB_Format";
			this.GrpB_Format.Size = new System.Drawing.Size(335, 325);
			this.GrpB_Format.TabIndex = 56;
			this.GrpB_Format.TabStop = false;
			this.GrpB_Format.Text = "Format-Einstellungen";
			//
			// BUT_Delete
			//
			this.BUT_Delete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.BUT_Delete.Location = new System.Drawing.Point(241, 242);
			this.BUT_Delete.Name = "BUT_Delete";
			this.BUT_Delete.Size = new System.Drawing.Size(85, 23);
			this.BUT_Delete.TabIndex = 62;
			this.BUT_Delete.Text = "Löschen";
			this.BUT_Delete.UseVisualStyleBackColor = true;
			this.BUT_Delete.Click += new System.EventHandler(this.BUT_Delete_Click);
			//
			// BUT_Save
			//
			this.BUT_Save.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.BUT_Save.Location = new System.Drawing.Point(241, 289);
			this.BUT_Save.Name = "BUT_Save";
			this.BUT_Save.Size = new System.Drawing.Size(85, 23);
			this.BUT_Save.TabIndex = 61;
			this.BUT_Save.Text = "Übernehmen";
			this.BUT_Save.UseVisualStyleBackColor = true;
			this.BUT_Save.Click += new System.EventHandler(this.BUT_Save_Click);
			//
			// BUT_New
			//
			this.BUT_New.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.BUT_New.Location = new System.Drawing.Point(241, 213);
			this.BUT_New.Name = "BUT_New";
			this.BUT_New.Size = new System.Drawing.Size(85, 23);
			this.BUT_New.TabIndex = 60;
			this.BUT_New.Text = "Neu";
			this.BUT_New.UseVisualStyleBackColor = true;
			this.BUT_New.Click += new System.EventHandler(this.BUT_New_Click);
			//
			// label10
			//
			this.label10.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(123, 167);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(37, 13);
			this.label10.TabIndex = 59;
			this.label10.Text = "Spalte";
			//
			// NUD_KzSym_Von
			//
			this.NUD_KzSym_Von.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.NUD_KzSym_Von.Location = new System.Drawing.Point(122, 287);
			this.NUD_KzSym_Von.Name = "NUD_KzSym_Von";
			this.NUD_KzSym_Von.Size = new System.Drawing.Size(51, 20);
			this.NUD_KzSym_Von.TabIndex = 58;
			this.NUD_KzSym_Von.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			//
			// label8
			//
			this.label8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(8, 289);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(62, 13);
			this.label8.TabIndex = 57;
			this.label8.Text = "Kz. Symbol:";
			//
			// NUD_ZW_Von
			//
			this.NUD_ZW_Von.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.NUD_ZW_Von.Location = new System.Drawing.Point(122, 261);
			this.NUD_ZW_Von.Name = "NUD_ZW_Von";
			this.NUD_ZW_Von.Size = new System.Drawing.Size(51, 20);
			this.NUD_ZW_Von.TabIndex = 56;
			this.NUD_ZW_Von.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			//
			// label7
			//
			this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(8, 263);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(36, 13);
			this.label7.TabIndex = 55;
			this.label7.Text = "Höhe:";
			//
			// NUD_HW_Von
			//
			this.NUD_HW_Von.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.NUD_HW_Von.Location = new System.Drawing.Point(122, 235);
			this.NUD_HW_Von.Name = "NUD_HW_Von";
			this.NUD_HW_Von.Size = new System.Drawing.Size(51, 20);
			this.NUD_HW_Von.TabIndex = 54;
			this.NUD_HW_Von.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			//
			// label6
			//
			this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(8, 237);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(56, 13);
			this.label6.TabIndex = 53;
			this.label6.Text = "Hochwert:";
			//
			// NUD_RW_Von
			//
			this.NUD_RW_Von.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.NUD_RW_Von.Location = new System.Drawing.Point(122, 209);
			this.NUD_RW_Von.Name = "NUD_RW_Von";
			this.NUD_RW_Von.Size = new System.Drawing.Size(51, 20);
			this.NUD_RW_Von.TabIndex = 52;
			this.NUD_RW_Von.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			//
			// label5
			//
			this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(8, 211);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(64, 13);
			this.label5.TabIndex = 51;
			this.label5.Text = "Rechtswert:";
			//
			// NUD_PktNr_Von
			//
			this.NUD_PktNr_Von.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.NUD_PktNr_Von.Location = new System.Drawing.Point(122, 183);
			this.NUD_PktNr_Von.Name = "NUD_PktNr_Von";
			this.NUD_PktNr_Von.Size = new System.Drawing.Size(51, 20);
			this.NUD_PktNr_Von.TabIndex = 50;
			this.NUD_PktNr_Von.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			//
			// label4
			//
			this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(8, 185);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(55, 13);
			this.label4.TabIndex = 49;
			this.label4.Text = "Punkt-Nr.:";
			//
			// NUD_CountHeader
			//
			this.NUD_CountHeader.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.NUD_CountHeader.Location = new System.Drawing.Point(120, 137);
			this.NUD_CountHeader.Name = "NUD_CountHeader";
			this.NUD_CountHeader.Size = new System.Drawing.Size(53, 20);
			this.NUD_CountHeader.TabIndex = 48;
			this.NUD_CountHeader.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			//
			// label9
			//
			this.label9.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(6, 139);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(83, 13);
			this.label9.TabIndex = 47;
			this.label9.Text = "Anz. Kopfzeilen:";
			//
			// EDT_Name
			//
			this.EDT_Name.Location = new System.Drawing.Point(122, 19);
			this.EDT_Name.Name = "EDT_Name";
			this.EDT_Name.Size = new System.Drawing.Size(204, 20);
			this.EDT_Name.TabIndex = 46;
			//
			// label1
			//
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 22);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(72, 13);
			this.label1.TabIndex = 45;
			this.label1.Text = "Bezeichnung:";
			//
			// PNL_TrennColumn
			//
			this.PNL_TrennColumn.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.PNL_TrennColumn.Controls.Add(this.ChkB_Tabulator);
			this.PNL_TrennColumn.Controls.Add(this.ChkB_Blank);
			this.PNL_TrennColumn.Controls.Add(this.ChkB_Semikolon);
			this.PNL_TrennColumn.Controls.Add(this.ChkB_Komma);
			this.PNL_TrennColumn.Location = new System.Drawing.Point(122, 79);
			this.PNL_TrennColumn.Name = "PNL_TrennColumn";
			this.PNL_TrennColumn.Size = new System.Drawing.Size(204, 52);
			this.PNL_TrennColumn.TabIndex = 44;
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
			this.ChkB_Tabulator.CheckedChanged += new System.EventHandler(this.ChkB_ColumnSeparator_CheckedChanged);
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
			this.ChkB_Blank.CheckedChanged += new System.EventHandler(this.ChkB_ColumnSeparator_CheckedChanged);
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
			this.ChkB_Semikolon.CheckedChanged += new System.EventHandler(this.ChkB_ColumnSeparator_CheckedChanged);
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
			this.ChkB_Komma.CheckedChanged += new System.EventHandler(this.ChkB_ColumnSeparator_CheckedChanged);
			//
			// label12
			//
			this.label12.AutoSize = true;
			this.label12.Location = new System.Drawing.Point(8, 86);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(107, 13);
			this.label12.TabIndex = 43;
			this.label12.Text = "Spaltentrennzeichen:";
			//
			// PNL_TrennDezimal
			//
			this.PNL_TrennDezimal.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.PNL_TrennDezimal.Controls.Add(this.RB_Punkt);
			this.PNL_TrennDezimal.Controls.Add(this.RB_Komma);
			this.PNL_TrennDezimal.Location = new System.Drawing.Point(122, 45);
			this.PNL_TrennDezimal.Name = "PNL_TrennDezimal";
			this.PNL_TrennDezimal.Size = new System.Drawing.Size(204, 28);
			this.PNL_TrennDezimal.TabIndex = 42;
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
			this.RB_Punkt.CheckedChanged += new System.EventHandler(this.RB_TrennDeziKomma_CheckedChanged);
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
			this.RB_Komma.CheckedChanged += new System.EventHandler(this.RB_TrennDeziKomma_CheckedChanged);
			//
			// label13
			//
			this.label13.AutoSize = true;
			this.label13.Location = new System.Drawing.Point(8, 52);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(108, 13);
			this.label13.TabIndex = 41;
			this.label13.Text = "Dezimaltrennzeichen:";
			//
			// BUT_SymbolDatei
			//
			this.BUT_SymbolDatei.Location = new System.Drawing.Point(494, 36);
			this.BUT_SymbolDatei.Name = "BUT_SymbolDatei";
			this.BUT_SymbolDatei.Size = new System.Drawing.Size(41, 23);
			this.BUT_SymbolDatei.TabIndex = 59;
			this.BUT_SymbolDatei.Text = "...";
			this.BUT_SymbolDatei.UseVisualStyleBackColor = true;
			this.BUT_SymbolDatei.Click += new System.EventHandler(this.BUT_SymbolDatei_Click);
			//
			// EDT_SymbolFileName
			//
			this.EDT_SymbolFileName.Location = new System.Drawing.Point(130, 38);
			this.EDT_SymbolFileName.Name = "EDT_SymbolFileName";
			this.EDT_SymbolFileName.Size = new System.Drawing.Size(358, 20);
			this.EDT_SymbolFileName.TabIndex = 58;
			//
			// label2
			//
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(16, 41);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(67, 13);
			this.label2.TabIndex = 57;
			this.label2.Text = "Symboldatei:";
			//
			// BUT_Help
			//
			this.BUT_Help.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.BUT_Help.Location = new System.Drawing.Point(880, 513);
			this.BUT_Help.Name = "BUT_Help";
			this.BUT_Help.Size = new System.Drawing.Size(75, 23);
			this.BUT_Help.TabIndex = 62;
			this.BUT_Help.Text = "Hilfe";
			this.BUT_Help.UseVisualStyleBackColor = true;
			this.BUT_Help.Click += new System.EventHandler(this.But_Help_Click);
			//
			// BUT_Cancel
			//
			this.BUT_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.BUT_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.BUT_Cancel.Location = new System.Drawing.Point(799, 513);
			this.BUT_Cancel.Name = "BUT_Cancel";
			this.BUT_Cancel.Size = new System.Drawing.Size(75, 23);
			this.BUT_Cancel.TabIndex = 61;
			this.BUT_Cancel.Text = "Abbrechen";
			this.BUT_Cancel.UseVisualStyleBackColor = true;
			this.BUT_Cancel.Click += new System.EventHandler(this.But_Cancel_Click);
			//
			// BUT_Ok
			//
			this.BUT_Ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.BUT_Ok.Location = new System.Drawing.Point(713, 513);
			this.BUT_Ok.Name = "BUT_Ok";
			this.BUT_Ok.Size = new System.Drawing.Size(75, 23);
			this.BUT_Ok.TabIndex = 60;
			this.BUT_Ok.Text = "OK";
			this.BUT_Ok.UseVisualStyleBackColor = true;
			this.BUT_Ok.Click += new System.EventHandler(this.But_Ok_Click);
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
			this.GrpB_LoadOptions.Location = new System.Drawing.Point(19, 398);
			this.GrpB_LoadOptions.Name = "GrpB_LoadOptions";
			this.GrpB_LoadOptions.Size = new System.Drawing.Size(595, 106);
			this.GrpB_LoadOptions.TabIndex = 63;
			this.GrpB_LoadOptions.TabStop = false;
			//
			// NUD_Dezimal
			//
			this.NUD_Dezimal.Location = new System.Drawing.Point(407, 71);
			this.NUD_Dezimal.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
			this.NUD_Dezimal.Name = "NUD_Dezimal";
			this.NUD_Dezimal.Size = new System.Drawing.Size(96, 20);
			this.NUD_Dezimal.TabIndex = 31;
			this.NUD_Dezimal.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			//
			// NUD_TextHeight
			//
			this.NUD_TextHeight.DecimalPlaces = 2;
			this.NUD_TextHeight.Location = new System.Drawing.Point(305, 71);
			this.NUD_TextHeight.Minimum = new decimal(new int[] { 1, 0, 0, 131072 });
			this.NUD_TextHeight.Name = "NUD_TextHeight";
			this.NUD_TextHeight.Size = new System.Drawing.Size(96, 20);
			this.NUD_TextHeight.TabIndex = 30;
			this.NUD_TextHeight.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.NUD_TextHeight.Value = new decimal(new int[] { 2, 0, 0, 0 });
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
			// NUD_Massstab
			//
			this.NUD_Massstab.DecimalPlaces = 2;
			this.NUD_Massstab.Location = new System.Drawing.Point(203, 71);
			this.NUD_Massstab.Minimum = new decimal(new int[] { 1, 0, 0, 131072 });
			this.NUD_Massstab.Name = "NUD_Massstab";
			this.NUD_Massstab.Size = new System.Drawing.Size(96, 20);
			this.NUD_Massstab.TabIndex = 29;
			this.NUD_Massstab.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.NUD_Massstab.Value = new decimal(new int[] { 1, 0, 0, 0 });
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
			// dlgOpenFile
			//
			this.dlgOpenFile.FileName = "openFileDialog1";
			//
			// FRM_melbeVik_DateiFormatKompakt
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(970, 548);
			this.Controls.Add(this.GrpB_LoadOptions);
			this.Controls.Add(this.BUT_Help);
			this.Controls.Add(this.BUT_Cancel);
			this.Controls.Add(this.BUT_Ok);
			this.Controls.Add(this.BUT_SymbolDatei);
			this.Controls.Add(this.EDT_SymbolFileName);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.GrpB_Format);
			this.Controls.Add(this.RB_UserFormat);
			this.Controls.Add(this.RB_StdFormat);
			this.Controls.Add(this.LV_Formate);
			this.Controls.Add(this.LV_InputResult);
			this.Controls.Add(this.LV_FileData);
			this.Controls.Add(this.BUT_LoadFile);
			this.Controls.Add(this.EDT_InputFile);
			this.Controls.Add(this.label14);
			this.Name = "FRM_melbeVik_DateiFormatKompakt";
			this.Text = "FRM_melbeVik_DateiFormatKompakt";
			this.GrpB_Format.ResumeLayout(false);
			this.GrpB_Format.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.NUD_KzSym_Von)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.NUD_ZW_Von)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.NUD_HW_Von)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.NUD_RW_Von)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.NUD_PktNr_Von)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.NUD_CountHeader)).EndInit();
			this.PNL_TrennColumn.ResumeLayout(false);
			this.PNL_TrennColumn.PerformLayout();
			this.PNL_TrennDezimal.ResumeLayout(false);
			this.PNL_TrennDezimal.PerformLayout();
			this.GrpB_LoadOptions.ResumeLayout(false);
			this.GrpB_LoadOptions.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.NUD_Dezimal)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.NUD_TextHeight)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.NUD_Massstab)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		/// <summary>
		/// Designer-created controls; their event wiring and value ranges are set in
		/// InitializeComponent.
		/// </summary>
		private System.Windows.Forms.Button BUT_LoadFile;
		private System.Windows.Forms.TextBox EDT_InputFile;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.ListView LV_InputResult;
		private System.Windows.Forms.ListView LV_FileData;
		private System.Windows.Forms.ListView LV_Formate;
		private System.Windows.Forms.RadioButton RB_UserFormat;
		private System.Windows.Forms.RadioButton RB_StdFormat;
		private System.Windows.Forms.GroupBox GrpB_Format;
		private System.Windows.Forms.Panel PNL_TrennColumn;
		private System.Windows.Forms.CheckBox ChkB_Tabulator;
		private System.Windows.Forms.CheckBox ChkB_Blank;
		private System.Windows.Forms.CheckBox ChkB_Semikolon;
		private System.Windows.Forms.CheckBox ChkB_Komma;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Panel PNL_TrennDezimal;
		private System.Windows.Forms.RadioButton RB_Punkt;
		private System.Windows.Forms.RadioButton RB_Komma;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Button BUT_SymbolDatei;
		private System.Windows.Forms.TextBox EDT_SymbolFileName;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox EDT_Name;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown NUD_CountHeader;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.NumericUpDown NUD_KzSym_Von;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.NumericUpDown NUD_ZW_Von;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.NumericUpDown NUD_HW_Von;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.NumericUpDown NUD_RW_Von;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.NumericUpDown NUD_PktNr_Von;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Button BUT_Delete;
		private System.Windows.Forms.Button BUT_Save;
		private System.Windows.Forms.Button BUT_New;
		private System.Windows.Forms.Button BUT_Help;
		private System.Windows.Forms.Button BUT_Cancel;
		private System.Windows.Forms.Button BUT_Ok;
		private System.Windows.Forms.GroupBox GrpB_LoadOptions;
		private System.Windows.Forms.NumericUpDown NUD_Dezimal;
		private System.Windows.Forms.NumericUpDown NUD_TextHeight;
		private System.Windows.Forms.CheckBox ChkB_CreatePoly;
		private System.Windows.Forms.NumericUpDown NUD_Massstab;
		private System.Windows.Forms.CheckBox ChkB_ShowPktSymbol;
		private System.Windows.Forms.TextBox EDT_Layer;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.OpenFileDialog dlgOpenFile;
	}
}
