/*
 * Shows a dialog where the user picks one layer from a list and chooses an output file for the
 * passed-in CL_melbeVik object, which the caller reads back through SelectedLayer and SaveDgmAs.
 * The DGM button can first set a default point-file name from the environment path and the layer,
 * then asks for the output name. OK refuses to close until FileName_Dg1 is set.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;


using VectorDraw.Professional.vdObjects;


using aldenor.DGM;
using aldenor;

using aldenor.DGM_VD.Properties;


namespace aldenor.DGM_VD
{
	public partial class FRM_melbeVik_Import_3DFaces : Form
	{
		private CL_melbeVik m_clDgm = null;
		private string m_csAktEnvPath = String.Empty;
		private string m_csLayer = String.Empty;

		//Konstruktor
		public FRM_melbeVik_Import_3DFaces(CL_melbeVik clDgm, string csAktEnvPath, List<string> csLayers)
		{
			InitializeComponent();
			m_clDgm = clDgm;
			// A null path becomes empty, so the later Path.Combine still gets a string.
			m_csAktEnvPath = csAktEnvPath ?? String.Empty;

			for (int i = 0; i < csLayers.Count; i++)
			{
				this.CB_Surfaces.Items.Add(csLayers[i]);
			}
			// Only select when there is an entry, since Items[0] on an empty list would throw.
			if (csLayers.Count > 0)
			    this.CB_Surfaces.SelectedItem = this.CB_Surfaces.Items[0];
		}
		internal string SelectedLayer
		{
			get { return m_csLayer; }
		}

		internal string SaveDgmAs
		{
			get
			{
				// Read live from the shared object, so it reflects whatever the DGM button's query
				// stored.
				return m_clDgm.FileName_Dg1;
			}			
		}
		private void BUT_Ok_Click(object sender, EventArgs e)
		{
			// The layer is stored before the check, so a refused OK still updates SelectedLayer.
			m_csLayer = this.CB_Surfaces.Text;

			if (String.IsNullOrEmpty(m_clDgm.FileName_Dg1) == true)
			{
				MessageBox.Show(dorvoVioRes.ERR_NoFilenameGiven, dorvoVioRes.MSG_Titel_Error);
				return;
			}

			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void BUT_Cancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		private void BUT_Help_Click(object sender, EventArgs e)
		{
			Help.ShowHelp(this, CL_melbeVik_App.HelpFile, HelpNavigator.Topic, dorvoVioRes.HELP_Import3DFace);

		}

		private void BUT_DGM_Click(object sender, EventArgs e)
		{
			m_csLayer = this.CB_Surfaces.Text;

			// Only an unset point-file name gets the default, e.g. "C:\Proj" and layer "L1" give
			// "C:\Proj\L1".
			if (String.IsNullOrEmpty(m_clDgm.FileName_Pkt) == true)
				m_clDgm.FileName_Pkt = System.IO.Path.Combine(m_csAktEnvPath, m_csLayer);

			// The text box changes only when the query reports success.
			if (m_clDgm.QueryDateinameForOutput(dorvoVioRes.IDS_DGM_30951, m_csAktEnvPath))
				this.EDT_DGM.Text = m_clDgm.FileName_Dg1;
		}
	}
}
