/*
 * Lists the document's layers with checkboxes and deletes every checked one through
 * CL_aldenorVDRAW.DeleteLayer. All deletions of one click share a single undo step. Deleted layers
 * vanish from the list, failures are reported, and the dialog stays open until Cancel.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using VectorDraw.Professional.ActionUtilities;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;
using aldenor.VDRAW;


namespace aldenor.DGM_VD
{
	public partial class Frm_melbeVik_EraseLayer : Form
	{
		private vdDocument m_clVdDocument = null;

		//Konstruktor
		public Frm_melbeVik_EraseLayer(vdDocument clVdDocument)
		{
			InitializeComponent();
			m_clVdDocument = clVdDocument;
			LV_Layer.Columns.Add("Layer", -2, HorizontalAlignment.Left);
			Fill_LV_Layer();
		}
		private void  Fill_LV_Layer()
		{
			LV_Layer.Items.Clear();
			ListViewItem aktItem = null;

			for (int i = 0; i < m_clVdDocument.Layers.Count; i++)
			{
				vdLayer aktLay = m_clVdDocument.Layers[i];

				aktItem = new ListViewItem(aktLay.Name);
				// Layers flagged Deleted get an item built but never added.
				if (aktLay.Deleted == false)
					LV_Layer.Items.Add(aktItem);
			}
			// AutoFit Columns
			for (int i = 0; i < LV_Layer.Columns.Count; i++)
			{
				LV_Layer.Columns[i].Width = -2;
			}
		}

		private void But_Cancel_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void But_Ok_Click(object sender, EventArgs e)
		{
			ListViewItem aktItem = null;
			string csLayerName = string.Empty; 

			// The begin/end pair groups every deletion of this click into one undo step.
			m_clVdDocument.CommandAction.Undo("begin");

			// Iterate backwards so removing item i does not shift the items still to be visited.
			for (int i = LV_Layer.Items.Count - 1; i >= 0; i--)
			{
				aktItem = LV_Layer.Items[i];
				if (aktItem.Checked == true)
				{
					csLayerName = aktItem.Text;
					if (CL_aldenorVDRAW.DeleteLayer(csLayerName, m_clVdDocument)) 
					{
						LV_Layer.Items.Remove(aktItem);
					}
					else
					{
						// A layer that fails stays listed and checked, so the next click retries
						// it.
						MessageBox.Show("Layer '" + csLayerName + "' kann nicht gelöscht werden!", "Layer löschen", MessageBoxButtons.OK,
							MessageBoxIcon.Information);
					}
				}
			}

			// The redraw happens before the undo group is closed.
			m_clVdDocument.Redraw(true);
			m_clVdDocument.CommandAction.Undo("end");
		}
	}
}
