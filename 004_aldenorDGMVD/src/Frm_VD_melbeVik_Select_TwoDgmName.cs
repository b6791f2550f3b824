/*
 * Shows a dialog with two identical rows, each bound to one of two caller-supplied CL_dorvoVioRAW
 * objects and made of a label, a drop-down of names, a file button and a text box. The constructor
 * chosen sets the mode (eSelectDGM), which decides the visible controls and what the file buttons
 * do, and sets whether picking a name loads it at once. Picking a name or using a button loads a
 * model into the row's object, or asks for an output filename, and turns the label or text box
 * green on success. OK copies both drop-down texts into SelectedDGM_1 and SelectedDGM_2, which the
 * caller reads after the dialog closes.
 */
using aldenor.DGM;
using aldenor.DGM_VD.Properties;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace aldenor.DGM_VD
{
	public class FRM_VD_melbeVik_Select_TwoDgmName : Form
	{
		/// <summary>
		/// Owned by the caller; row 1 loads into it or takes an output filename from it, and the
		/// dialog never creates or disposes it.
		/// </summary>
		private CL_dorvoVioRAW m_clDgm1;

		private CL_dorvoVioRAW m_clDgm2;

		private string m_csDGM1name = string.Empty;

		private string m_csDGM2name = string.Empty;

		private string m_csAktEnvPath = string.Empty;

		private string m_csTitelFileDialog = dorvoVioRes.IDS_DGM_30900;

		private string m_csCmdName = "CMD Null";

		/// <summary>
		/// Set only in the constructors; afterwards it drives control visibility, the file button
		/// actions and SelectedFilename1/2.
		/// </summary>
		private eSelectDGM m_eSelectDGM = eSelectDGM.OnlyFromDrawing;

		private bool m_bOpenErrDatei;

		/// <summary>
		/// True only through the second constructor; while false, a drop-down selection only
		/// changes the selection and loads nothing.
		/// </summary>
		private bool m_bLoadDGM;

		/// <summary>
		/// Holds the result of the latest load attempt for row 1, whether it came from the
		/// drop-down or from the file button.
		/// </summary>
		private bool m_bDgm1Geladen;

		private bool m_bDgm2Geladen;

		private System.ComponentModel.IContainer components;

		private ComboBox CB_DGMs_1;

		private TextBox EDT_DGM_1;

		private Button BUT_Help;

		private Button BUT_Cancel;

		private Button BUT_Ok;

		private Button BUT_DGM_1;

		private Label LBL_DGM_1;

		private Label LBL_DGM_2;

		private ComboBox CB_DGMs_2;

		private TextBox EDT_DGM_2;

		private Button BUT_DGM_2;

		public string SelectedDGM_1 => m_csDGM1name;

		public string SelectedDGM_2 => m_csDGM2name;

		public bool DGM1geladen => m_bDgm1Geladen;

		public bool DGM2geladen => m_bDgm2Geladen;

		/// <summary>
		/// Returns the trimmed text box only in FromDrawingOrDg1 mode; every other mode yields an
		/// empty string, even when the text box holds a name.
		/// </summary>
		public string SelectedFilename1
		{
			get
			{
				if (m_eSelectDGM == eSelectDGM.FromDrawingOrDg1)
				{
					return EDT_DGM_1.Text.Trim();
				}
				return string.Empty;
			}
		}

		public string SelectedFilename2
		{
			get
			{
				if (m_eSelectDGM == eSelectDGM.FromDrawingOrDg1)
				{
					return EDT_DGM_2.Text.Trim();
				}
				return string.Empty;
			}
		}

		/// <summary>
		/// Forces save-as mode and fills only the first drop-down, so the second stays empty and
		/// its text is empty when OK is pressed.
		/// </summary>
		public FRM_VD_melbeVik_Select_TwoDgmName(CL_dorvoVioRAW clDgm1, CL_dorvoVioRAW clDgm2, string csAktEnvPath, List<string> csDGMs, bool bWithSaveAs)
		{
			InitializeComponent();
			m_clDgm1 = clDgm1;
			m_clDgm2 = clDgm2;
			m_csAktEnvPath = csAktEnvPath;
			m_eSelectDGM = eSelectDGM.OnlyFromDrawingWithSaveAs;
			// Cleared before the list is filled, so selecting item 0 below fires the selection
			// handler without loading anything.
			m_bLoadDGM = false;
			for (int i = 0; i < csDGMs.Count; i++)
			{
				CB_DGMs_1.Items.Add(csDGMs[i]);
			}
			if (csDGMs.Count > 0)
			{
				CB_DGMs_1.SelectedItem = CB_DGMs_1.Items[0];
			}
			// The mode is fixed to save-as here, so these comparisons are always true and both
			// buttons and text boxes show.
			BUT_DGM_1.Visible = m_eSelectDGM != eSelectDGM.OnlyFromDrawing;
			EDT_DGM_1.Visible = m_eSelectDGM != eSelectDGM.OnlyFromDrawing;
			BUT_DGM_1.Text = "sichern als...";
			BUT_DGM_2.Visible = m_eSelectDGM != eSelectDGM.OnlyFromDrawing;
			EDT_DGM_2.Visible = m_eSelectDGM != eSelectDGM.OnlyFromDrawing;
			BUT_DGM_2.Text = "sichern als...";
		}

		/// <summary>
		/// Sets m_bLoadDGM before filling the lists, so the initial selections load at once: with
		/// names A, B, C, row 1 loads A and row 2 loads B; with a single name only row 1 loads.
		/// </summary>
		public FRM_VD_melbeVik_Select_TwoDgmName(CL_dorvoVioRAW clDgm1, CL_dorvoVioRAW clDgm2, string csAktEnvPath, List<string> csDGMs, eSelectDGM _eSelectDGM, string csTitelFileDialog, string csCmdName, bool bOpenErrDatei)
		{
			InitializeComponent();
			m_clDgm1 = clDgm1;
			m_clDgm2 = clDgm2;
			m_csAktEnvPath = csAktEnvPath;
			m_eSelectDGM = _eSelectDGM;
			m_bLoadDGM = true;
			m_csTitelFileDialog = csTitelFileDialog;
			m_csCmdName = csCmdName;
			m_bOpenErrDatei = bOpenErrDatei;
			BUT_DGM_1.Text = "Laden dg1-Dateien...";
			// In these two modes every row control is hidden, leaving only OK, Cancel and Help,
			// and the lists stay unfilled.
			if (m_eSelectDGM == eSelectDGM.OnlyFromDrawingWithSaveAs || m_eSelectDGM == eSelectDGM.OnlyDg3)
			{
				LBL_DGM_1.Visible = false;
				CB_DGMs_1.Visible = false;
				BUT_DGM_1.Visible = false;
				EDT_DGM_1.Visible = false;
				LBL_DGM_2.Visible = false;
				CB_DGMs_2.Visible = false;
				BUT_DGM_2.Visible = false;
				EDT_DGM_2.Visible = false;
			}
			else
			{
				// A null or empty list disables the drop-downs and labels instead of hiding them.
				if (csDGMs == null || csDGMs.Count == 0)
				{
					CB_DGMs_1.Enabled = false;
					LBL_DGM_1.Enabled = false;
					CB_DGMs_2.Enabled = false;
					LBL_DGM_2.Enabled = false;
				}
				else
				{
					for (int i = 0; i < csDGMs.Count; i++)
					{
						CB_DGMs_1.Items.Add(csDGMs[i]);
						CB_DGMs_2.Items.Add(csDGMs[i]);
					}
					if (csDGMs.Count > 0)
					{
						CB_DGMs_1.SelectedItem = CB_DGMs_1.Items[0];
					}
					if (csDGMs.Count > 1)
					{
						CB_DGMs_2.SelectedItem = CB_DGMs_2.Items[1];
					}
				}
				// OnlyDg1 hides labels and drop-downs, OnlyFromDrawing hides buttons and text
				// boxes, and any other mode shows all of them.
				LBL_DGM_1.Visible = m_eSelectDGM != eSelectDGM.OnlyDg1;
				CB_DGMs_1.Visible = m_eSelectDGM != eSelectDGM.OnlyDg1;
				LBL_DGM_2.Visible = m_eSelectDGM != eSelectDGM.OnlyDg1;
				CB_DGMs_2.Visible = m_eSelectDGM != eSelectDGM.OnlyDg1;
				BUT_DGM_1.Visible = m_eSelectDGM != eSelectDGM.OnlyFromDrawing;
				EDT_DGM_1.Visible = m_eSelectDGM != eSelectDGM.OnlyFromDrawing;
				BUT_DGM_2.Visible = m_eSelectDGM != eSelectDGM.OnlyFromDrawing;
				EDT_DGM_2.Visible = m_eSelectDGM != eSelectDGM.OnlyFromDrawing;
			}
		}

		/// <summary>
		/// Loads the named model from the drawing into m_clDgm1; both outcomes reset the text box
		/// color, so a green mark from an earlier file load no longer shows.
		/// </summary>
		private void CB_DGMs_1_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (m_bLoadDGM)
			{
				m_csDGM1name = CB_DGMs_1.Text;
				if (m_clDgm1.Load_TotalgtcDgmByNameFromDrawing(m_csDGM1name))
				{
					LBL_DGM_1.ForeColor = System.Drawing.Color.Green;
					EDT_DGM_1.ForeColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.WindowText);
					m_bDgm1Geladen = true;
				}
				else
				{
					LBL_DGM_1.ForeColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.WindowText);
					EDT_DGM_1.ForeColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.WindowText);
					m_bDgm1Geladen = false;
				}
			}
		}

		private void CB_DGMs_2_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (m_bLoadDGM)
			{
				m_csDGM2name = CB_DGMs_2.Text;
				if (m_clDgm2.Load_TotalgtcDgmByNameFromDrawing(m_csDGM2name))
				{
					LBL_DGM_2.ForeColor = System.Drawing.Color.Green;
					EDT_DGM_2.ForeColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.WindowText);
					m_bDgm2Geladen = true;
				}
				else
				{
					LBL_DGM_2.ForeColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.WindowText);
					EDT_DGM_2.ForeColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.WindowText);
					m_bDgm2Geladen = false;
				}
			}
		}

		/// <summary>
		/// Reads both names again from the drop-down text, replacing what the handlers stored; a
		/// hidden or empty drop-down gives an empty name.
		/// </summary>
		private void BUT_Ok_Click(object sender, EventArgs e)
		{
			m_csDGM1name = CB_DGMs_1.Text;
			m_csDGM2name = CB_DGMs_2.Text;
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

		private void BUT_DGM_1_Click(object sender, EventArgs e)
		{
			// Only save-as and the modes that offer a dg1 file react to the button; every other mode
			// ignores the click.
			switch (m_eSelectDGM)
			{
			// Save-as only asks for an output filename and shows it; the loaded flag stays
			// unchanged.
			case eSelectDGM.OnlyFromDrawingWithSaveAs:
				if (m_clDgm1.QueryDateinameForOutput(dorvoVioRes.IDS_DGM_30951, m_csAktEnvPath))
				{
					EDT_DGM_1.Text = m_clDgm1.FileName_Dg1;
				}
				break;
			case eSelectDGM.FromDrawingOrDg1:
			case eSelectDGM.OnlyDg1:
			case eSelectDGM.FromDrawingOrDg1OrDg3:
				// On success, sets the flag, shows the file name and turns the text box green
				// while resetting the label; on failure the text box keeps its previous name and
				// color.
				if (m_clDgm1.QueryAndLoad(m_csTitelFileDialog, m_csAktEnvPath, m_csCmdName, m_bOpenErrDatei, false))
				{
					m_bDgm1Geladen = true;
					EDT_DGM_1.Text = m_clDgm1.FileName_Dg1;
					EDT_DGM_1.ForeColor = System.Drawing.Color.Green;
					LBL_DGM_1.ForeColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.WindowText);
				}
				else
				{
					m_bDgm1Geladen = false;
					LBL_DGM_1.ForeColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.WindowText);
				}
				break;
			}
		}

		/// <summary>
		/// Same steps as the row 1 button, applied to m_clDgm2 and the row 2 controls.
		/// </summary>
		private void BUT_DGM_2_Click(object sender, EventArgs e)
		{
			switch (m_eSelectDGM)
			{
			case eSelectDGM.OnlyFromDrawingWithSaveAs:
				if (m_clDgm2.QueryDateinameForOutput(dorvoVioRes.IDS_DGM_30951, m_csAktEnvPath))
				{
					EDT_DGM_2.Text = m_clDgm2.FileName_Dg1;
				}
				break;
			case eSelectDGM.FromDrawingOrDg1:
			case eSelectDGM.OnlyDg1:
			case eSelectDGM.FromDrawingOrDg1OrDg3:
				if (m_clDgm2.QueryAndLoad(m_csTitelFileDialog, m_csAktEnvPath, m_csCmdName, m_bOpenErrDatei, false))
				{
					m_bDgm2Geladen = true;
					EDT_DGM_2.Text = m_clDgm2.FileName_Dg1;
					EDT_DGM_2.ForeColor = System.Drawing.Color.Green;
					LBL_DGM_2.ForeColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.WindowText);
				}
				else
				{
					m_bDgm2Geladen = false;
					LBL_DGM_2.ForeColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.WindowText);
				}
				break;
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

		/// <summary>
		/// Places row 1 above row 2, with OK, Cancel and Help anchored to the bottom right; both
		/// drop-downs are DropDownList, so their text is always a list item or empty.
		/// </summary>
		private void InitializeComponent()
		{
			this.CB_DGMs_1 = new System.Windows.Forms.ComboBox();
			this.EDT_DGM_1 = new System.Windows.Forms.TextBox();
			this.BUT_Help = new System.Windows.Forms.Button();
			this.BUT_Cancel = new System.Windows.Forms.Button();
			this.BUT_Ok = new System.Windows.Forms.Button();
			this.BUT_DGM_1 = new System.Windows.Forms.Button();
			this.LBL_DGM_1 = new System.Windows.Forms.Label();
			this.LBL_DGM_2 = new System.Windows.Forms.Label();
			this.CB_DGMs_2 = new System.Windows.Forms.ComboBox();
			this.EDT_DGM_2 = new System.Windows.Forms.TextBox();
			this.BUT_DGM_2 = new System.Windows.Forms.Button();
			base.SuspendLayout();
			this.CB_DGMs_1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.CB_DGMs_1.FormattingEnabled = true;
			this.CB_DGMs_1.Location = new System.Drawing.Point(148, 12);
			this.CB_DGMs_1.Name = "CB_DGMs_1";
			this.CB_DGMs_1.Size = new System.Drawing.Size(314, 21);
			this.CB_DGMs_1.TabIndex = 48;
			this.CB_DGMs_1.SelectedIndexChanged += new System.EventHandler(CB_DGMs_1_SelectedIndexChanged);
			this.EDT_DGM_1.Location = new System.Drawing.Point(148, 49);
			this.EDT_DGM_1.Name = "EDT_DGM_1";
			this.EDT_DGM_1.Size = new System.Drawing.Size(314, 20);
			this.EDT_DGM_1.TabIndex = 47;
			this.BUT_Help.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.BUT_Help.Location = new System.Drawing.Point(387, 171);
			this.BUT_Help.Name = "BUT_Help";
			this.BUT_Help.Size = new System.Drawing.Size(75, 23);
			this.BUT_Help.TabIndex = 46;
			this.BUT_Help.Text = "Hilfe";
			this.BUT_Help.UseVisualStyleBackColor = true;
			this.BUT_Help.Click += new System.EventHandler(BUT_Help_Click);
			this.BUT_Cancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.BUT_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.BUT_Cancel.Location = new System.Drawing.Point(304, 171);
			this.BUT_Cancel.Name = "BUT_Cancel";
			this.BUT_Cancel.Size = new System.Drawing.Size(75, 23);
			this.BUT_Cancel.TabIndex = 45;
			this.BUT_Cancel.Text = "Abbrechen";
			this.BUT_Cancel.UseVisualStyleBackColor = true;
			this.BUT_Cancel.Click += new System.EventHandler(BUT_Cancel_Click);
			this.BUT_Ok.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.BUT_Ok.Location = new System.Drawing.Point(218, 171);
			this.BUT_Ok.Name = "BUT_Ok";
			this.BUT_Ok.Size = new System.Drawing.Size(75, 23);
			this.BUT_Ok.TabIndex = 44;
			this.BUT_Ok.Text = "OK";
			this.BUT_Ok.UseVisualStyleBackColor = true;
			this.BUT_Ok.Click += new System.EventHandler(BUT_Ok_Click);
			this.BUT_DGM_1.Location = new System.Drawing.Point(14, 47);
			this.BUT_DGM_1.Name = "BUT_DGM_1";
			this.BUT_DGM_1.Size = new System.Drawing.Size(108, 23);
			this.BUT_DGM_1.TabIndex = 43;
			this.BUT_DGM_1.Text = "DGM";
			this.BUT_DGM_1.UseVisualStyleBackColor = true;
			this.BUT_DGM_1.Click += new System.EventHandler(BUT_DGM_1_Click);
			this.LBL_DGM_1.AutoSize = true;
			this.LBL_DGM_1.Location = new System.Drawing.Point(12, 15);
			this.LBL_DGM_1.Name = "LBL_DGM_1";
			this.LBL_DGM_1.Size = new System.Drawing.Size(44, 13);
			this.LBL_DGM_1.TabIndex = 49;
			this.LBL_DGM_1.Text = "DGM 1:";
			this.LBL_DGM_2.AutoSize = true;
			this.LBL_DGM_2.Location = new System.Drawing.Point(12, 94);
			this.LBL_DGM_2.Name = "LBL_DGM_2";
			this.LBL_DGM_2.Size = new System.Drawing.Size(44, 13);
			this.LBL_DGM_2.TabIndex = 53;
			this.LBL_DGM_2.Text = "DGM 2:";
			this.CB_DGMs_2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.CB_DGMs_2.FormattingEnabled = true;
			this.CB_DGMs_2.Location = new System.Drawing.Point(148, 91);
			this.CB_DGMs_2.Name = "CB_DGMs_2";
			this.CB_DGMs_2.Size = new System.Drawing.Size(314, 21);
			this.CB_DGMs_2.TabIndex = 52;
			this.CB_DGMs_2.SelectedIndexChanged += new System.EventHandler(CB_DGMs_2_SelectedIndexChanged);
			this.EDT_DGM_2.Location = new System.Drawing.Point(148, 128);
			this.EDT_DGM_2.Name = "EDT_DGM_2";
			this.EDT_DGM_2.Size = new System.Drawing.Size(314, 20);
			this.EDT_DGM_2.TabIndex = 51;
			this.BUT_DGM_2.Location = new System.Drawing.Point(14, 126);
			this.BUT_DGM_2.Name = "BUT_DGM_2";
			this.BUT_DGM_2.Size = new System.Drawing.Size(108, 23);
			this.BUT_DGM_2.TabIndex = 50;
			this.BUT_DGM_2.Text = "DGM";
			this.BUT_DGM_2.UseVisualStyleBackColor = true;
			this.BUT_DGM_2.Click += new System.EventHandler(BUT_DGM_2_Click);
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(474, 206);
			base.Controls.Add(this.LBL_DGM_2);
			base.Controls.Add(this.CB_DGMs_2);
			base.Controls.Add(this.EDT_DGM_2);
			base.Controls.Add(this.BUT_DGM_2);
			base.Controls.Add(this.LBL_DGM_1);
			base.Controls.Add(this.CB_DGMs_1);
			base.Controls.Add(this.EDT_DGM_1);
			base.Controls.Add(this.BUT_Help);
			base.Controls.Add(this.BUT_Cancel);
			base.Controls.Add(this.BUT_Ok);
			base.Controls.Add(this.BUT_DGM_1);
			base.Name = "FRM_VD_melbeVik_Select_TwoDgmName";
			this.Text = "DGM auswählen";
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
