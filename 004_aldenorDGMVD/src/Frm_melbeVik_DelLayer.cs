/*
 * Modal dialog that shows a layer name and asks which of its contents to delete: everything, only
 * DGM objects or nothing. The constructor presets the radio buttons from m_eDelLayerItems. OK
 * copies the checked button back into that field, and the caller reads DelLayerItems after the
 * dialog returns. With ControlBox off, the two buttons are the only way to close it.
 */
#nullable disable
using System;
using System.Windows.Forms;

namespace aldenor.DGM_VD
{
    public class Frm_melbeVik_DelLayer : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.RadioButton RB_Everything;
        private System.Windows.Forms.RadioButton RB_OnlyDgm;
        private System.Windows.Forms.RadioButton RB_Nothing;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label LBL_Layer;
        private System.Windows.Forms.Button But_Cancel;
        private System.Windows.Forms.Button But_Ok;

        /// <summary>
        /// Defaults to everything, and Cancel leaves it untouched, so the caller should check
        /// DialogResult before trusting DelLayerItems.
        /// </summary>
        aldenor.DGM.eDgmDelLayerItems m_eDelLayerItems = aldenor.DGM.eDgmDelLayerItems.everything;
        //End of variables declaration

        public Frm_melbeVik_DelLayer(string csLayer) {
            
            InitializeComponent();
            LBL_Layer.Text = csLayer;
            // Exactly one of the three buttons matches the field. All three sit directly on the
            // form, so they form one mutually exclusive group.
            RB_Everything.Checked = (m_eDelLayerItems == aldenor.DGM.eDgmDelLayerItems.everything);
            RB_OnlyDgm.Checked = (m_eDelLayerItems == aldenor.DGM.eDgmDelLayerItems.onlyDGM);
            RB_Nothing.Checked = (m_eDelLayerItems == aldenor.DGM.eDgmDelLayerItems.nothing);
        }

        internal aldenor.DGM.eDgmDelLayerItems DelLayerItems
        {
            get { return m_eDelLayerItems; }
        }

        private void But_Ok_Click(object sender, System.EventArgs e)
        {
            // Only one button can be checked at a time, so at most one of these assignments runs;
            // if none were checked, the previous value is kept.
            if (RB_Everything.Checked) { m_eDelLayerItems = aldenor.DGM.eDgmDelLayerItems.everything; }
            if (RB_OnlyDgm.Checked) { m_eDelLayerItems = aldenor.DGM.eDgmDelLayerItems.onlyDGM; }
            if (RB_Nothing.Checked) { m_eDelLayerItems = aldenor.DGM.eDgmDelLayerItems.nothing; }

            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }
        private void But_Cancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.RB_Everything = new System.Windows.Forms.RadioButton();
            this.RB_OnlyDgm = new System.Windows.Forms.RadioButton();
            this.RB_Nothing = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.LBL_Layer = new System.Windows.Forms.Label();
            this.But_Cancel = new System.Windows.Forms.Button();
            this.But_Ok = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // RB_Everything
            // 
            this.RB_Everything.AutoSize = true;
            this.RB_Everything.Location = new System.Drawing.Point(33, 69);
            this.RB_Everything.Name = "RB_Everything";
            this.RB_Everything.Size = new System.Drawing.Size(86, 17);
            this.RB_Everything.TabIndex = 3;
            this.RB_Everything.TabStop = true;
            this.RB_Everything.Text = "alles löschen";
            this.RB_Everything.UseVisualStyleBackColor = true;
            // 
            // RB_OnlyDgm
            // 
            this.RB_OnlyDgm.AutoSize = true;
            this.RB_OnlyDgm.Location = new System.Drawing.Point(33, 46);
            this.RB_OnlyDgm.Name = "RB_OnlyDgm";
            this.RB_OnlyDgm.Size = new System.Drawing.Size(148, 17);
            this.RB_OnlyDgm.TabIndex = 2;
            this.RB_OnlyDgm.TabStop = true;
            this.RB_OnlyDgm.Text = "nur DGM-Objekte löschen";
            this.RB_OnlyDgm.UseVisualStyleBackColor = true;
            // 
            // RB_Nothing
            // 
            this.RB_Nothing.AutoSize = true;
            this.RB_Nothing.Location = new System.Drawing.Point(33, 92);
            this.RB_Nothing.Name = "RB_Nothing";
            this.RB_Nothing.Size = new System.Drawing.Size(93, 17);
            this.RB_Nothing.TabIndex = 4;
            this.RB_Nothing.TabStop = true;
            this.RB_Nothing.Text = "nichts löschen";
            this.RB_Nothing.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(39, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "Layer: ";
            // 
            // LBL_Layer
            // 
            this.LBL_Layer.AutoSize = true;
            this.LBL_Layer.Location = new System.Drawing.Point(57, 19);
            this.LBL_Layer.Name = "LBL_Layer";
            this.LBL_Layer.Size = new System.Drawing.Size(0, 13);
            this.LBL_Layer.TabIndex = 6;
            // 
            // But_Cancel
            // 
            this.But_Cancel.Location = new System.Drawing.Point(141, 132);
            this.But_Cancel.Name = "But_Cancel";
            this.But_Cancel.Size = new System.Drawing.Size(75, 23);
            this.But_Cancel.TabIndex = 21;
            this.But_Cancel.Text = "Abbrechen";
            this.But_Cancel.UseVisualStyleBackColor = true;
            this.But_Cancel.Click += new System.EventHandler(But_Cancel_Click);
            // 
            // But_Ok
            // 
            this.But_Ok.Location = new System.Drawing.Point(55, 132);
            this.But_Ok.Name = "But_Ok";
            this.But_Ok.Size = new System.Drawing.Size(75, 23);
            this.But_Ok.TabIndex = 20;
            this.But_Ok.Text = "OK";
            this.But_Ok.UseVisualStyleBackColor = true;
            this.But_Ok.Click += new System.EventHandler(But_Ok_Click);
            // Frm_melbeVik_DelLayer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;

            this.ClientSize = new System.Drawing.Size(271, 175);
            this.Controls.Add(But_Cancel);
            this.Controls.Add(But_Ok);
            this.Controls.Add(LBL_Layer);
            this.Controls.Add(label1);
            this.Controls.Add(RB_Nothing);
            this.Controls.Add(RB_Everything);
            this.Controls.Add(RB_OnlyDgm);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "Frm_melbeVik_DelLayer";
            this.Text = "melbeVik - Layer existiert";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
} 
