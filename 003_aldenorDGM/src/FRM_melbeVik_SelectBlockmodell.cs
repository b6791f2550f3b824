/*
 * Lists the block table in a ListView and marks the entries the user picks. The constructor fills
 * one row per table entry in table order, so a row index is also the table index that the OK and
 * double-click handlers write back to. In sub-block mode rows are indented and several can be
 * picked. Otherwise one row is picked, and a double-click confirms it at once. The caller reads
 * the choice from the shared table's m_bSelected flags after the dialog returns OK.
 */
using aldenor.DGM.Properties;
using aldenor.Tools;
using System;
using System.Linq;
using System.Windows.Forms;

namespace aldenor.DGM
{
    public partial class FRM_melbeVik_SelectBlockmodell : Form
    {
        private CL_aldenorTypeTable m_clTblBlk;
        private bool m_bSelSubBlk;
        bool m_bOnlyOne;

        public FRM_melbeVik_SelectBlockmodell(CL_aldenorTypeTable clTblBlk,bool bSelSubBlk)
        {
            InitializeComponent();
            m_clTblBlk = clTblBlk;
            m_bOnlyOne = !bSelSubBlk;
            m_bSelSubBlk = bSelSubBlk;
            LV_Blockmodell.MultiSelect = bSelSubBlk;

            LV_Blockmodell.Columns.Add(melbeVikRes.TXT_Blockmodelle,-2,HorizontalAlignment.Left);
            LV_Blockmodell.Columns.Add(melbeVikRes.TXT_ID, -2, HorizontalAlignment.Left);

            string csBezeichnung = string.Empty;
            ListViewItem clListItem = null;
            for(int i = 0; i < m_clTblBlk.Count; i++)
            {
                csBezeichnung = m_clTblBlk[i].m_csBezeichnung;
                // In sub-block mode each name is indented by three spaces per m_lId2 level, so a
                // value of 2 adds 6 spaces and shows the nesting. The ID column stays unindented.
                if(m_bSelSubBlk) csBezeichnung = new string(' ', 3 * m_clTblBlk[i].m_lId2) + csBezeichnung;
                clListItem = new ListViewItem(csBezeichnung);
                clListItem.SubItems.Add(m_clTblBlk[i].m_lId.ToString());
                LV_Blockmodell.Items.Add(clListItem);
            }

            // The columns were added with width -2 while the list was empty. Setting -2 again
            // after the rows exist fits each column to its header and its longest entry.
            for (int i=0;i< LV_Blockmodell.Columns.Count; i++)
            {
				LV_Blockmodell.Columns[i].Width = -2;
            }

        }

        private void BUT_Ok_Click(object sender, EventArgs e)
        {
            int i = 0;
            // Clears every mark before the empty check. Confirming with nothing picked therefore
            // leaves the table with no entry marked while the dialog stays open.
            m_clTblBlk.MarkNothing();
            if (LV_Blockmodell.SelectedIndices.Count <= 0)
            {
                MessageBox.Show(melbeVikRes.ERR_NoBlockSelected, melbeVikRes.FrmHeader_Error);
                return;
            }

            for (int j = 0; j<LV_Blockmodell.SelectedIndices.Count; j++)
            {
                // A selected index maps straight to the table entry because rows were added in
                // table order and are never sorted or removed.
                i = LV_Blockmodell.SelectedIndices[j];
                m_clTblBlk[i].m_bSelected = true;
            }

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

        }

        private void LV_Blockmodell_DoubleClick(object sender, EventArgs e)
        {
            // In sub-block mode a double-click does nothing, so the user can build a multi-row
            // selection and must confirm with OK.
            if (m_bSelSubBlk) return;

            int i = 0;
            m_clTblBlk.MarkNothing();
            if (LV_Blockmodell.SelectedIndices.Count <= 0)
            {
                MessageBox.Show(melbeVikRes.ERR_NoBlockSelected, melbeVikRes.FrmHeader_Error);
                return;
            }

            for (int j = 0; j < LV_Blockmodell.SelectedIndices.Count; j++)
            {
                i = LV_Blockmodell.SelectedIndices[j];
                m_clTblBlk[i].m_bSelected = true;
            }
            

            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
