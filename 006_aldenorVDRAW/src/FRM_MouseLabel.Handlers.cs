/*
 * Shows a borderless, taskbar-free text box that closes with OK on Enter or Cancel on Escape, so a
 * caller can read DialogResult and the typed text; PerformReturn closes it with OK from code.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace aldenor.VDRAW 
{
    public partial class FRM_MouseLabel : Form
    {
        public FRM_MouseLabel()
        {
            InitializeComponent();
            // The form is two pixels larger than the box, one per side around its (1,1) position;
            // a 140x20 box gives 142x22.
            this.Size = new Size(m_TxtBX.Width + 2, m_TxtBX.Height + 2);
            m_TxtBX.Location = new Point(1, 1);
            this.DialogResult = DialogResult.None;
        }
        private void FRM_MouseLabel_Shown(object sender, EventArgs e)
        {
            // Reapplies that fit once the form appears.
            this.Size = new Size(m_TxtBX.Width + 2, m_TxtBX.Height + 2);            
        }
        private void m_TxtBX_KeyPress(object sender, KeyPressEventArgs e)
        {            
            if (e.KeyChar == '\r')
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            if (e.KeyChar == (char)27) // escape
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
        }

        internal void PerformReturn()
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
