/*
 * A Windows Forms dialog for choosing a DGM for the caller's CL_dorvoVioRAW object. The name can
 * come from a list of names in the drawing, from a dg1 or dg3 file, or, in save-as mode, from a
 * chosen output file. The mode is set by the constructor and decides which controls are shown.
 * Picking a list entry, or using a file button, loads the model into the shared object and sets
 * the loaded flag. After the dialog closes, the caller reads the result properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using aldenor.DGM;
using aldenor.DGM_VD.Properties;

namespace aldenor.DGM_VD
{
	public class FRM_VD_melbeVik_Select_DgmName : Form
	{
		private IContainer components = null;

		private CL_dorvoVioRAW m_clDgm = null;

		private ComboBox CB_DGMs;

		private TextBox EDT_DGM;

		private Button BUT_Help;

		private Button BUT_Cancel;

		private Button BUT_Ok;

		private Button BUT_DGM;

		private Label LBL_DGM;

		private string m_csDGMname = string.Empty;

		private string m_csAktEnvPath = string.Empty;

		private bool m_bOpenErrDatei = false;

		private string m_csTitelFileDialog = dorvoVioRes.IDS_DGM_30900;

		private string m_csCmdName = "CMD Null";

		/// <summary>
		/// Whether picking a combo entry loads that model at once. The save-as constructor sets it
		/// false, so picking an entry there loads nothing.
		/// </summary>
		private bool m_bLoadDGM = false;

		/// <summary>
		/// Holds the result of the most recent load attempt, whether from the combo or from a file
		/// button. A failed attempt clears it, even if an earlier load worked.
		/// </summary>
		private bool m_bDgmGeladen = false;

		private eSelectDGM m_eSelectDGM = eSelectDGM.OnlyFromDrawing;

		private Button BUT_LoadFile_Dg3;

		public string SelectedDGM => m_csDGMname;

		public bool DGMgeladen => m_bDgmGeladen;

		public string SaveDgmAs
		{
			get
			{
				// Returns the edit box text, which the user may have changed after picking the
				// output file.
				if (m_eSelectDGM == eSelectDGM.OnlyFromDrawingWithSaveAs)
				{
					return EDT_DGM.Text.Trim();
				}
				return string.Empty;
			}
		}

		public string SelectedFilename
		{
			get
			{
				// OnlyDg1 and OnlyDg3 are not listed here, so in those modes this returns an empty
				// string even after a file has loaded.
				if (m_eSelectDGM == eSelectDGM.FromDrawingOrDg1 || m_eSelectDGM == eSelectDGM.FromDrawingOrDg1OrDg3)
				{
					return EDT_DGM.Text.Trim();
				}
				return string.Empty;
			}
		}

		public FRM_VD_melbeVik_Select_DgmName(CL_dorvoVioRAW clDgm, string csAktEnvPath, List<string> csDGMs, bool bWithSaveAs)
		{
			InitializeComponent();
			m_clDgm = clDgm;
			m_csAktEnvPath = csAktEnvPath;
			// This overload always uses save-as mode, so the dg3 button set up below is always
			// hidden.
			m_eSelectDGM = eSelectDGM.OnlyFromDrawingWithSaveAs;
			// Cleared before the first item is selected, so the selection made below triggers no
			// load.
			m_bLoadDGM = false;
			for (int i = 0; i < csDGMs.Count; i++)
			{
				CB_DGMs.Items.Add(csDGMs[i]);
			}
			if (csDGMs.Count > 0)
			{
				CB_DGMs.SelectedItem = CB_DGMs.Items[0];
			}
			BUT_DGM.Visible = m_eSelectDGM != eSelectDGM.OnlyFromDrawing;
			EDT_DGM.Visible = m_eSelectDGM != eSelectDGM.OnlyFromDrawing;
			BUT_LoadFile_Dg3.Visible = m_eSelectDGM == eSelectDGM.OnlyDg3 || m_eSelectDGM == eSelectDGM.FromDrawingOrDg1OrDg3;
			BUT_DGM.Text = "sichern als...";
		}

		public FRM_VD_melbeVik_Select_DgmName(CL_dorvoVioRAW clDgm, string csAktEnvPath, List<string> csDGMs, eSelectDGM _eSelectDGM, string csTitelFileDialog, string csCmdName, bool bOpenErrDatei)
		{
			InitializeComponent();
			m_clDgm = clDgm;
			m_csAktEnvPath = csAktEnvPath;
			m_eSelectDGM = _eSelectDGM;
			// Set before the first item is selected, so that selection raises SelectedIndexChanged
			// and loads the first model while the form is being built.
			m_bLoadDGM = true;
			m_csTitelFileDialog = csTitelFileDialog;
			m_csCmdName = csCmdName;
			m_bOpenErrDatei = bOpenErrDatei;
			if (csDGMs == null || csDGMs.Count == 0)
			{
				// With no names to offer, the list is disabled, so the only way to get a model is
				// a file button.
				CB_DGMs.Enabled = false;
				LBL_DGM.Enabled = false;
			}
			else
			{
				for (int i = 0; i < csDGMs.Count; i++)
				{
					CB_DGMs.Items.Add(csDGMs[i]);
				}
				if (csDGMs.Count > 0)
				{
					CB_DGMs.SelectedItem = CB_DGMs.Items[0];
				}
			}
			LBL_DGM.Visible = m_eSelectDGM != eSelectDGM.OnlyDg1 && m_eSelectDGM != eSelectDGM.OnlyDg3;
			CB_DGMs.Visible = m_eSelectDGM != eSelectDGM.OnlyDg1 && m_eSelectDGM != eSelectDGM.OnlyDg3;
			BUT_DGM.Visible = m_eSelectDGM != eSelectDGM.OnlyFromDrawing;
			EDT_DGM.Visible = m_eSelectDGM != eSelectDGM.OnlyFromDrawing;
			BUT_LoadFile_Dg3.Visible = m_eSelectDGM == eSelectDGM.OnlyDg3 || m_eSelectDGM == eSelectDGM.FromDrawingOrDg1OrDg3;
			BUT_DGM.Text = ((m_eSelectDGM == eSelectDGM.OnlyFromDrawingWithSaveAs) ? "sichern als..." : "Laden dg1-Datei...");
			if (m_eSelectDGM == eSelectDGM.OnlyDg3)
			{
				BUT_DGM.Visible = false;
				// In dg3-only mode, the dg3 button moves into the place of the hidden dg1 button.
				BUT_LoadFile_Dg3.Location = BUT_DGM.Location;
			}
		}

		private void CB_DGMs_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (m_bLoadDGM)
			{
				m_csDGMname = CB_DGMs.Text;
				// A green label marks a model loaded from the drawing. On failure the default text
				// colour is restored, so no old green mark stays.
				if (m_clDgm.Load_TotalgtcDgmByNameFromDrawing(m_csDGMname))
				{
					LBL_DGM.ForeColor = Color.Green;
					EDT_DGM.ForeColor = Color.FromKnownColor(KnownColor.WindowText);
					m_bDgmGeladen = true;
				}
				else
				{
					LBL_DGM.ForeColor = Color.FromKnownColor(KnownColor.WindowText);
					EDT_DGM.ForeColor = Color.FromKnownColor(KnownColor.WindowText);
					m_bDgmGeladen = false;
				}
			}
		}

		private void BUT_Ok_Click(object sender, EventArgs e)
		{
			// The combo text is stored in every mode, so SelectedDGM reflects the list even when
			// the model came from a file.
			m_csDGMname = CB_DGMs.Text;
			// In save-as mode OK is refused until an output file has been chosen, and the dialog
			// stays open.
			if (m_eSelectDGM == eSelectDGM.OnlyFromDrawingWithSaveAs && string.IsNullOrEmpty(m_clDgm.FileName_Dg1))
			{
				MessageBox.Show(dorvoVioRes.ERR_NoFilenameGiven, dorvoVioRes.MSG_Titel_Error);
				return;
			}
			base.DialogResult = DialogResult.OK;
			Close();
		}

		private void BUT_Cancel_Click(object sender, EventArgs e)
		{
			base.DialogResult = DialogResult.Cancel;
			Close();
		}

		private void BUT_Help_Click(object sender, EventArgs e)
		{
			Help.ShowHelp(this, CL_melbeVik_App.HelpFile, HelpNavigator.Topic, dorvoVioRes.HELP_Import3DFace);
		}

		private void BUT_DGM_Click(object sender, EventArgs e)
		{
			// Only the modes that offer a dg1 file go on to load one; every other mode returns here.
			switch (m_eSelectDGM)
			{
			case eSelectDGM.OnlyFromDrawingWithSaveAs:
				// Shows the chosen file name only when the query succeeds, so cancelling the file
				// dialog leaves the edit box unchanged.
				if (m_clDgm.QueryDateinameForOutput(dorvoVioRes.IDS_DGM_30951, m_csAktEnvPath))
				{
					EDT_DGM.Text = m_clDgm.FileName_Dg1;
				}
				return;
			default:
				return;
			case eSelectDGM.FromDrawingOrDg1:
			case eSelectDGM.OnlyDg1:
			case eSelectDGM.FromDrawingOrDg1OrDg3:
				break;
			}
			// On success the dg1 path appears in green and the label loses any green it had from a
			// combo load.
			if (m_clDgm.QueryAndLoad(m_csTitelFileDialog, m_csAktEnvPath, m_csCmdName, m_bOpenErrDatei, false))
			{
				m_bDgmGeladen = true;
				EDT_DGM.Text = m_clDgm.FileName_Dg1;
				EDT_DGM.ForeColor = Color.Green;
				LBL_DGM.ForeColor = Color.FromKnownColor(KnownColor.WindowText);
			}
			else
			{
				m_bDgmGeladen = false;
				LBL_DGM.ForeColor = Color.FromKnownColor(KnownColor.WindowText);
			}
		}

		private void BUT_LoadFile_Dg3_Click(object sender, EventArgs e)
		{
			// Works the same as the dg1 branch of BUT_DGM_Click, but shows the dg3 file name.
			if (m_clDgm.QueryAndLoad_DG3(m_csTitelFileDialog, m_csAktEnvPath, m_csCmdName, m_bOpenErrDatei, false))
			{
				m_bDgmGeladen = true;
				EDT_DGM.Text = m_clDgm.FileName_Dg3;
				EDT_DGM.ForeColor = Color.Green;
				LBL_DGM.ForeColor = Color.FromKnownColor(KnownColor.WindowText);
			}
			else
			{
				m_bDgmGeladen = false;
				LBL_DGM.ForeColor = Color.FromKnownColor(KnownColor.WindowText);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Vom Windows Form-Designer generierter Code

		/// <summary>
		/// Erforderliche Designermethode - Inhalt der Methode nicht mit dem Code-Editor ändern.
		/// </summary>
		private void InitializeComponent()
		{
			this.CB_DGMs = new System.Windows.Forms.ComboBox();
			this.EDT_DGM = new System.Windows.Forms.TextBox();
			this.BUT_Help = new System.Windows.Forms.Button();
			this.BUT_Cancel = new System.Windows.Forms.Button();
			this.BUT_Ok = new System.Windows.Forms.Button();
			this.BUT_DGM = new System.Windows.Forms.Button();
			this.LBL_DGM = new System.Windows.Forms.Label();
			this.BUT_LoadFile_Dg3 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// CB_DGMs
			// 
			this.CB_DGMs.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.CB_DGMs.FormattingEnabled = true;
			this.CB_DGMs.Location = new System.Drawing.Point(148, 12);
			this.CB_DGMs.Name = "CB_DGMs";
			this.CB_DGMs.Size = new System.Drawing.Size(314, 21);
			this.CB_DGMs.TabIndex = 48;
			this.CB_DGMs.SelectedIndexChanged += new System.EventHandler(this.CB_DGMs_SelectedIndexChanged);
			// 
			// EDT_DGM
			// 
			this.EDT_DGM.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.EDT_DGM.Location = new System.Drawing.Point(148, 49);
			this.EDT_DGM.Name = "EDT_DGM";
			this.EDT_DGM.Size = new System.Drawing.Size(314, 20);
			this.EDT_DGM.TabIndex = 47;
			// 
			// BUT_Help
			// 
			this.BUT_Help.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.BUT_Help.Location = new System.Drawing.Point(387, 98);
			this.BUT_Help.Name = "BUT_Help";
			this.BUT_Help.Size = new System.Drawing.Size(75, 23);
			this.BUT_Help.TabIndex = 46;
			this.BUT_Help.Text = "Hilfe";
			this.BUT_Help.UseVisualStyleBackColor = true;
			this.BUT_Help.Click += new System.EventHandler(this.BUT_Help_Click);
			// 
			// BUT_Cancel
			// 
			this.BUT_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.BUT_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.BUT_Cancel.Location = new System.Drawing.Point(304, 98);
			this.BUT_Cancel.Name = "BUT_Cancel";
			this.BUT_Cancel.Size = new System.Drawing.Size(75, 23);
			this.BUT_Cancel.TabIndex = 45;
			this.BUT_Cancel.Text = "Abbrechen";
			this.BUT_Cancel.UseVisualStyleBackColor = true;
			this.BUT_Cancel.Click += new System.EventHandler(this.BUT_Cancel_Click);
			// 
			// BUT_Ok
			// 
			this.BUT_Ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.BUT_Ok.Location = new System.Drawing.Point(218, 98);
			this.BUT_Ok.Name = "BUT_Ok";
			this.BUT_Ok.Size = new System.Drawing.Size(75, 23);
			this.BUT_Ok.TabIndex = 44;
			this.BUT_Ok.Text = "OK";
			this.BUT_Ok.UseVisualStyleBackColor = true;
			this.BUT_Ok.Click += new System.EventHandler(this.BUT_Ok_Click);
			// 
			// BUT_DGM
			// 
			this.BUT_DGM.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.BUT_DGM.Location = new System.Drawing.Point(14, 47);
			this.BUT_DGM.Name = "BUT_DGM";
			this.BUT_DGM.Size = new System.Drawing.Size(108, 23);
			this.BUT_DGM.TabIndex = 43;
			this.BUT_DGM.Text = "DGM";
			this.BUT_DGM.UseVisualStyleBackColor = true;
			this.BUT_DGM.Click += new System.EventHandler(this.BUT_DGM_Click);
			// 
			// LBL_DGM
			// 
			this.LBL_DGM.AutoSize = true;
			this.LBL_DGM.Location = new System.Drawing.Point(12, 15);
			this.LBL_DGM.Name = "LBL_DGM";
			this.LBL_DGM.Size = new System.Drawing.Size(35, 13);
			this.LBL_DGM.TabIndex = 49;
			this.LBL_DGM.Text = "DGM:";
			// 
			// BUT_LoadFile_Dg3
			// 
			this.BUT_LoadFile_Dg3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.BUT_LoadFile_Dg3.Location = new System.Drawing.Point(15, 76);
			this.BUT_LoadFile_Dg3.Name = "BUT_LoadFile_Dg3";
			this.BUT_LoadFile_Dg3.Size = new System.Drawing.Size(107, 23);
			this.BUT_LoadFile_Dg3.TabIndex = 50;
			this.BUT_LoadFile_Dg3.Text = "Laden dg3-Datei...";
			this.BUT_LoadFile_Dg3.UseVisualStyleBackColor = true;
			this.BUT_LoadFile_Dg3.Click += new System.EventHandler(this.BUT_LoadFile_Dg3_Click);
			// 
			// FRM_VD_melbeVik_Select_DgmName
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(474, 133);
			this.Controls.Add(this.BUT_LoadFile_Dg3);
			this.Controls.Add(this.LBL_DGM);
			this.Controls.Add(this.CB_DGMs);
			this.Controls.Add(this.EDT_DGM);
			this.Controls.Add(this.BUT_Help);
			this.Controls.Add(this.BUT_Cancel);
			this.Controls.Add(this.BUT_Ok);
			this.Controls.Add(this.BUT_DGM);
			this.Name = "FRM_VD_melbeVik_Select_DgmName";
			this.Text = "DGM auswählen";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion Vom Windows Form-Designer generierter Code

	}
}
