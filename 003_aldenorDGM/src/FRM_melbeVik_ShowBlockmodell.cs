/*
 * Lets the user pick blocks to display and edit their plot parameters: exclusive display, layer
 * name and Z scale factor. The block table and the parameter object are shared with the caller and
 * are changed only when OK succeeds. Rows are built in table order, so selected indices address
 * table entries directly. Cancel leaves both objects as they were.
 */
using aldenor.DGM.Properties;
using System;
using System.Linq;
using System.Windows.Forms;

namespace aldenor.DGM
{
    public partial class FRM_melbeVik_ShowBlockmodell : Form
    {
        private CL_aldenorTypeTable m_clTblBlk;
        private CL_melbeVik_BLOCK_PLOTPARAM m_clPlotParam;

        public FRM_melbeVik_ShowBlockmodell(CL_aldenorTypeTable clTblBlk,CL_melbeVik_BLOCK_PLOTPARAM clPlotParam)
        {
            InitializeComponent();
            m_clTblBlk = clTblBlk;
            m_clPlotParam = clPlotParam;
            LV_Blockmodell.MultiSelect = true;

            LV_Blockmodell.Columns.Add(melbeVikRes.TXT_Blockmodelle, -2, HorizontalAlignment.Left);
            LV_Blockmodell.Columns.Add(melbeVikRes.TXT_ID, -2, HorizontalAlignment.Left);

            ListViewItem clListItem = null;
            for (int i = 0; i < m_clTblBlk.Count; i++)
            {
                // Unlike the selection dialog, names here are always indented by three spaces per
                // m_lId2 level, for example 3 spaces for level 1.
                clListItem = new ListViewItem(new string(' ',3 * m_clTblBlk[i].m_lId2) + m_clTblBlk[i].m_csBezeichnung);
                clListItem.SubItems.Add(m_clTblBlk[i].m_lId.ToString());
                LV_Blockmodell.Items.Add(clListItem);
            }

            // Refits the columns now that rows exist, because the -2 width given at creation was
            // measured on an empty list.
            for (int i = 0; i < LV_Blockmodell.Columns.Count; i++)
            {
                LV_Blockmodell.Columns[i].Width = -2;
            }

            //Print -parameter
            ChkB_ShowExclusiv.Checked = m_clPlotParam.m_bExklusiv;
            EDT_Layer.Text = m_clPlotParam.m_szBlkLayer;
            // The factor is shown with ToString in the current culture, so the TryParse on OK
            // reads it back in the same format.
            EDT_ScaleFactor.Text = m_clPlotParam.m_dFaktorZ.ToString();
        }

        private void BUT_Ok_Click(object sender, EventArgs e)
        {
            int i = 0;
            // Marks and print parameters are written only after all inputs are checked.
            if (LV_Blockmodell.SelectedIndices.Count <= 0)
            {
                MessageBox.Show(melbeVikRes.ERR_NoBlockSelected, melbeVikRes.FrmHeader_Error);
                return;
            }

            // Parses into a local first. On failure the dialog stays open.
            double dFaktorZ;
            if(!double.TryParse(EDT_ScaleFactor.Text, out dFaktorZ))
            {
                MessageBox.Show(melbeVikRes.ERR_IllegalValue, melbeVikRes.FrmHeader_Error);
                EDT_ScaleFactor.Focus();
                return;
            }

            m_clTblBlk.MarkNothing();
            for (int j = 0; j < LV_Blockmodell.SelectedIndices.Count; j++)
            {
                i = LV_Blockmodell.SelectedIndices[j];
                m_clTblBlk[i].m_bSelected = true;
            }

            //Print-Parameter
            m_clPlotParam.m_bExklusiv = ChkB_ShowExclusiv.Checked;
            // Surrounding blanks are dropped so an entry such as " A " is stored as "A".
            m_clPlotParam.m_szBlkLayer = EDT_Layer.Text.Trim();
            m_clPlotParam.m_dFaktorZ = dFaktorZ;

            // A factor of zero or below is replaced by 1.0, so an input of -2 is saved as 1.0. The
            // parse succeeded, so no message is shown.
            if (m_clPlotParam.m_dFaktorZ <= 0.0) m_clPlotParam.m_dFaktorZ = 1.0;


            DialogResult = DialogResult.OK;
            Close();
        }

        private void BUT_Cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void BUT_Help_Click(object sender, EventArgs e)
        {
            Help.ShowHelp(this, CL_melbeVik_App.HelpFile, HelpNavigator.Topic, melbeVikRes.HELP_ShowBlockmodell);
        }
    }
}
