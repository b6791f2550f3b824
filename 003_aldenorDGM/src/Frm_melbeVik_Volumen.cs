/*
 * Shows the highest and lowest Z of the terrain model's points and asks for a reference height.
 * The value is held in m_dRef_Z and read by the caller through ReferenzHoehe after the dialog
 * closes.
 */
using System;
using System.Windows.Forms;

namespace aldenor.DGM
{
    public partial class Frm_melbeVik_Volumen : Form
    {
        private double m_dRef_Z = 0.0;
        private CL_melbeVik m_clDgm;

        public Frm_melbeVik_Volumen(CL_melbeVik clDgm)
        {
            InitializeComponent();

            m_clDgm = clDgm;
            Lbl_MaxZ.Text = clDgm.Punkte.m_dZ_max.ToString();
            Lbl_MinZ.Text = clDgm.Punkte.m_dZ_min.ToString();
            // Starts the edit box at 0.
            Edt_Ref_Z.Text = m_dRef_Z.ToString();

        }

        /// <summary>
        /// Stays 0.0 unless OK parsed a number, so the caller should read it only after
        /// DialogResult.OK.
        /// </summary>
        public double ReferenzHoehe
        {
            get
            {
                return m_dRef_Z;
            }
        }

        private void But_Ok_Click(object sender, EventArgs e)
        {
            double dRefZ;
            // Blanks are trimmed before parsing. Text that fails to parse keeps the dialog open
            // with focus on the box and leaves the stored height unchanged.
            if (!double.TryParse(Edt_Ref_Z.Text.Trim(), out dRefZ))
            {
                MessageBox.Show(Properties.melbeVikRes.ERR_IllegalValue, Properties.melbeVikRes.FrmHeader_Error);
                Edt_Ref_Z.Focus();
                return;
            }
            m_dRef_Z = dRefZ;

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
            Help.ShowHelp(this, CL_melbeVik_App.HelpFile, HelpNavigator.Topic,
                                                       Properties.melbeVikRes.IDH_HLP_33522);
        }


    }
}
