using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

namespace aldenor.VDRAW
{
    public partial class FRM_MouseLabel
    {
        private IContainer components = null;
        internal TextBox m_TxtBX;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {            
            m_TxtBX = new TextBox();
            SuspendLayout();
            m_TxtBX.BorderStyle = BorderStyle.FixedSingle;
            m_TxtBX.Location = new System.Drawing.Point(1, 1);
            m_TxtBX.Name = "m_TxtBX";
            m_TxtBX.Size = new System.Drawing.Size(140, 20);
            m_TxtBX.TabIndex = 0;
            m_TxtBX.KeyPress += new KeyPressEventHandler(m_TxtBX_KeyPress);
            AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(142, 23);
            ControlBox = false;
            Controls.Add(m_TxtBX);
            FormBorderStyle = FormBorderStyle.None;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FRM_MouseLabel";
            ShowInTaskbar = false;
            this.Text = "FRM_MouseLabel";
            Shown += new System.EventHandler(FRM_MouseLabel_Shown);
            ResumeLayout(false);
            PerformLayout();
        }

    }
}
