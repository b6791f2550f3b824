/*
 * Dialog for loading points or lines from a file. The constructor loads the last-used format list
 * from the user ini path and shows one list-view row per format. Picking a row makes that format
 * the current one (m_clAktFormat) and copies its polygon-end marker into the edit field. The radio
 * buttons and the polygon check boxes re-run the same enable logic. OK and Cancel set DialogResult
 * for the caller of ShowDialog and close the form.
 */
using System;
using System.Windows.Forms;

using aldenor.DGM.Properties;

namespace aldenor.DGM
{
	/// <summary>
	/// Zusammenfassung für FRM_melbeVik_LoadPktsymbol.
	/// </summary>
	public partial class FRM_melbeVik_LoadPktSymbol : System.Windows.Forms.Form
	{
		#region private Variablen

		CL_melbeVik_FileFormatList m_clFormatList;
		/// <summary>
		/// Current format: replaced by the selected row's object, or by a new empty instance when
		/// the selection is cleared.
		/// </summary>
		CL_melbeVik_FileFormat	 m_clAktFormat;

		CL_melbeVik_App m_clApp;
		#endregion
		public FRM_melbeVik_LoadPktSymbol( CL_melbeVik_App clApp )
		{
			//
			// Erforderlich für die Windows Form-Designerunterstützung.
			//
			InitializeComponent();
			
			m_clApp = clApp;
			// Needs a non-null clApp, because its UserIniPath is read here before any list exists.
			this.m_clFormatList = CL_melbeVik_FileFormatList.Load_LastUsed( clApp.UserIniPath );
			this.m_clAktFormat  = new CL_melbeVik_FileFormat();
			
			// A width of -2 makes each column size to fit its header text; the ten headers match
			// the ten cells a row normally gets in Fill_LV_Formate.
			LV_Formate.Columns.Add( melbeVikRes.IDS_DLG_31314,  -2, HorizontalAlignment.Left );
			LV_Formate.Columns.Add( melbeVikRes.IDS_DLG_31315,  -2, HorizontalAlignment.Left );
			LV_Formate.Columns.Add( melbeVikRes.IDS_DLG_31316,  -2, HorizontalAlignment.Left );
			LV_Formate.Columns.Add( melbeVikRes.IDS_DLG_31317,  -2, HorizontalAlignment.Left );
			LV_Formate.Columns.Add( melbeVikRes.IDS_DLG_31318,  -2, HorizontalAlignment.Left );
			LV_Formate.Columns.Add( melbeVikRes.IDS_DLG_31319,  -2, HorizontalAlignment.Left );
			LV_Formate.Columns.Add( melbeVikRes.IDS_DLG_31320,  -2, HorizontalAlignment.Left );
			LV_Formate.Columns.Add( melbeVikRes.IDS_DLG_31321,  -2, HorizontalAlignment.Left );
			LV_Formate.Columns.Add( melbeVikRes.IDS_DLG_31322,  -2, HorizontalAlignment.Left );
			LV_Formate.Columns.Add( melbeVikRes.IDS_DLG_31323,  -2, HorizontalAlignment.Left );

			// Must come after the columns are added so rows have columns to fill.
			Fill_LV_Formate();
		}

		void SetDlgItemsData()
		{
			this.EDT_KzPolyEnde.Text = m_clAktFormat.m_szKzNewLine;
		}
		
		/// <summary>
		/// Enable chain: the polygon-end marker option depends on "connect to polyline", and the
		/// marker text and coordinates option depend on the marker option being checked.
		/// </summary>
		void SetDlgItemsMode()
		{
			// The format list is only usable when the user-format radio button is checked.
			this.LV_Formate.Enabled		 = this.RB_UserFormat.Checked;			

			this.ChkB_WithKzPoly.Enabled = this.ChkB_CreatePoly.Checked;
			this.EDT_KzPolyEnde.Enabled	 = this.ChkB_WithKzPoly.Checked;
			this.ChkB_WithKoord.Enabled	 = this.ChkB_WithKzPoly.Checked;
		}

		

		void Fill_LV_Formate()
		{
			this.LV_Formate.Items.Clear();

			ListViewItem lvItem = null;
			CL_melbeVik_FileFormat clFormat = null;

			for( int i = 0; i < m_clFormatList.Count; i ++ )
			{
				clFormat = m_clFormatList[i];

				lvItem	 = new ListViewItem( clFormat.m_szName );
				// The selection handler casts Tag back to CL_melbeVik_FileFormat, so every row
				// must carry one.
				lvItem.Tag = clFormat;

				lvItem.SubItems.Add( clFormat.m_szSymbolTableFile );
				// The type cell is added only for the two handled file types.
				switch( clFormat.m_eTyp )
				{
					case eDGM_KooFileType.ASCII_csv: 
							lvItem.SubItems.Add( melbeVikRes.KooFileType_csv );
						break;
					case eDGM_KooFileType.ASCII_ColumnLength: 
							lvItem.SubItems.Add( melbeVikRes.KooFileType_ColumnLength );
						break;
				}
				lvItem.SubItems.Add( clFormat.m_nSpPktNr.ToString() );
				lvItem.SubItems.Add( clFormat.m_nSpX.ToString()  );
				lvItem.SubItems.Add( clFormat.m_nSpY.ToString()  );
				lvItem.SubItems.Add( clFormat.m_nSpZ.ToString()  );
				lvItem.SubItems.Add( clFormat.m_nSpKzSymbol.ToString() );

				// Form feed is shown as "X" when set and as an empty cell otherwise.
				lvItem.SubItems.Add( (clFormat.m_bMitFormFeed ? "X" : "") );

				lvItem.SubItems.Add( clFormat.m_nKopfzeilen.ToString() );

				this.LV_Formate.Items.Add( lvItem );
			}
			
			// Re-applies -2 after the rows are added, so columns fit the larger of header and
			// content.
			for( int i = 0; i < this.LV_Formate.Columns.Count; i ++ )
			{
				this.LV_Formate.Columns[i].Width = -2;
			}
		}


		private void But_Ok_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			this.Close();
		}


		private void But_Cancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}


		private void But_Help_Click(object sender, System.EventArgs e)
		{
			Help.ShowHelp( this, CL_melbeVik_App.HelpFile, HelpNavigator.TopicId, 
						   melbeVikRes.HELP_FileFormat );
		}

		private void BUT_KoordDatei_Click(object sender, System.EventArgs e)
		{
			this.dlgOpenFile.Multiselect     = false;
			this.dlgOpenFile.AddExtension    = true;
			this.dlgOpenFile.DefaultExt		 = melbeVikRes.IDS_EXT_31000;
			this.dlgOpenFile.Filter			 = melbeVikRes.IDS_EXT_31001;
			// The file dialog opens in the application's default data directory.
			this.dlgOpenFile.InitialDirectory= m_clApp.DefaultDataPath;
			this.dlgOpenFile.ShowDialog();
		}

		private void BUT_SymTabDatei_Click(object sender, System.EventArgs e)
		{
		
		}

		private void RB_Format_CheckedChanged(object sender, System.EventArgs e)
		{
			this.SetDlgItemsMode();
		}

		private void ChkB_CreatePoly_CheckedChanged(object sender, System.EventArgs e)
		{
			this.SetDlgItemsMode();
		}

		private void ChkB_WithKzPoly_CheckedChanged(object sender, System.EventArgs e)
		{
			this.SetDlgItemsMode();
		}

		private void LV_Formate_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// SelectedIndexChanged also fires when the selection becomes empty, which is handled
			// by the else branch.
			if( this.LV_Formate.SelectedItems.Count > 0 )
			{
				// Relies on every row's Tag holding a CL_melbeVik_FileFormat, as set in
				// Fill_LV_Formate.
				m_clAktFormat = (CL_melbeVik_FileFormat) LV_Formate.SelectedItems[0].Tag;
				this.SetDlgItemsData();
				this.SetDlgItemsMode();
			}
			else
			{	m_clAktFormat = new CL_melbeVik_FileFormat();
			}
		}
	}
}
