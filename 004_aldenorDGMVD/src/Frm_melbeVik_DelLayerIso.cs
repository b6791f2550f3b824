/*
 * Modal dialog for deleting isoline layers that asks two things: which layers to delete (all, only
 * the affected ones, or none) and what to remove from them (everything or only DGM objects). Each
 * question sits in its own group box, which makes it a separate radio group. OK writes both
 * answers into m_eDelLayer and m_eDelLayerItems, which the caller reads through DelLayer and
 * DelLayerItems. Cancel leaves both fields as they were. Choosing no layers disables the content
 * buttons.
 */
#nullable disable
using System;
using System.Windows.Forms;


namespace aldenor.DGM_VD
{
    /// <summary> 
    /// Zusammenfassung für Frm_melbeVik_DelLayerIso.
    /// </summary>
    public class Frm_melbeVik_DelLayerIso : System.Windows.Forms.Form
    {
        /// <summary>
        /// Holds no chosen value until OK is pressed; after Cancel it keeps the enum's default.
        /// </summary>
        aldenor.DGM.eDgmDelLayer m_eDelLayer;
        aldenor.DGM.eDgmDelLayerItems m_eDelLayerItems = aldenor.DGM.eDgmDelLayerItems.everything;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button But_Help;
        private System.Windows.Forms.Button But_Cancel;
        private System.Windows.Forms.Button But_Ok;
        private System.Windows.Forms.GroupBox GrB_WhichLayer;
        private System.Windows.Forms.RadioButton RB_NoLayer;
        private System.Windows.Forms.RadioButton RB_OnlyInUse;
        private System.Windows.Forms.RadioButton RB_AllLayer;
        private System.Windows.Forms.GroupBox GrB_WhichItems;
        private System.Windows.Forms.RadioButton RB_Everything;
        private System.Windows.Forms.RadioButton RB_OnlyDgm;
        //End of variables declaration

        /// <summary>
        /// purpose: Frm_melbeVik_DelLayerIso constructor
        /// </summary>
        internal Frm_melbeVik_DelLayerIso()
        {
            InitializeComponent();
        
            //Sobald die IsoLayer markiert sind, kann nicht auch ein anderer Layer gelöscht werden.
            RB_AllLayer.Checked = false;
            RB_OnlyInUse.Checked = false;
            // CheckedChanged is already wired by InitializeComponent, so this assignment runs
            // RB_NoLayer_CheckedChanged and the dialog opens with both content buttons disabled.
            RB_NoLayer.Checked = true;
            RB_Everything.Checked = (m_eDelLayerItems == aldenor.DGM.eDgmDelLayerItems.everything);
            RB_OnlyDgm.Checked = (m_eDelLayerItems == aldenor.DGM.eDgmDelLayerItems.onlyDGM);

        }
        /// <summary>
        /// purpose: Frm_melbeVik_DelLayerIso DelLayerItems
        /// </summary>
        internal aldenor.DGM.eDgmDelLayerItems DelLayerItems
        {
            get
            {
                return m_eDelLayerItems;
            }
        }
        internal aldenor.DGM.eDgmDelLayer DelLayer
        {
            get
            {
                return m_eDelLayer;

            }
        }
        private void But_Ok_Click(object sender, System.EventArgs e)
        {

            if (RB_AllLayer.Checked) { m_eDelLayer = aldenor.DGM.eDgmDelLayer.all; }
            if (RB_OnlyInUse.Checked) { m_eDelLayer = aldenor.DGM.eDgmDelLayer.onlyInUse; }
            if (RB_NoLayer.Checked) { m_eDelLayer = aldenor.DGM.eDgmDelLayer.nothing; }

            // These lines still run when no layers are chosen. Disabled buttons keep their checked
            // state, so everything, the preset, is stored even though the user could not select
            // it.
            if (RB_Everything.Checked) { m_eDelLayerItems = aldenor.DGM.eDgmDelLayerItems.everything; }
            if (RB_OnlyDgm.Checked) { m_eDelLayerItems = aldenor.DGM.eDgmDelLayerItems.onlyDGM; }
            
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }
        private void But_Cancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();

        }

        private void But_Help_Click(object sender, EventArgs e)
        {
            // Opens the table of contents of the application's help file, with this dialog as the
            // parent.
            Help.ShowHelp(this, aldenor.DGM.CL_melbeVik_App.HelpFile, HelpNavigator.TableOfContents);
        }

        private void RB_NoLayer_CheckedChanged(object sender, EventArgs e)
        {
            // The event fires both when RB_NoLayer is checked and when it is unchecked, so
            // choosing all layers or only the affected layers enables the content buttons again.
            RB_OnlyDgm.Enabled = !(RB_NoLayer.Checked);
            RB_Everything.Enabled = !(RB_NoLayer.Checked);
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
            this.But_Help = new System.Windows.Forms.Button();
            this.But_Cancel = new System.Windows.Forms.Button();
            this.But_Ok = new System.Windows.Forms.Button();
            this.GrB_WhichLayer = new System.Windows.Forms.GroupBox();
            this.RB_NoLayer = new System.Windows.Forms.RadioButton();
            this.RB_OnlyInUse = new System.Windows.Forms.RadioButton();
            this.RB_AllLayer = new System.Windows.Forms.RadioButton();
            this.GrB_WhichItems = new System.Windows.Forms.GroupBox();
            this.RB_Everything = new System.Windows.Forms.RadioButton();
            this.RB_OnlyDgm = new System.Windows.Forms.RadioButton();
            this.GrB_WhichLayer.SuspendLayout();
            this.GrB_WhichItems.SuspendLayout();
            this.SuspendLayout();
            // 
            // But_Help
            // 
            this.But_Help.Location = new System.Drawing.Point(325, 140);
            this.But_Help.Name = "But_Help";
            this.But_Help.Size = new System.Drawing.Size(75, 23);
            this.But_Help.TabIndex = 20;
            this.But_Help.Text = "Hilfe";
            this.But_Help.UseVisualStyleBackColor = true;
            this.But_Help.Click += new System.EventHandler(this.But_Help_Click);
            // 
            // But_Cancel
            // 
            this.But_Cancel.Location = new System.Drawing.Point(242, 140);
            this.But_Cancel.Name = "But_Cancel";
            this.But_Cancel.Size = new System.Drawing.Size(75, 23);
            this.But_Cancel.TabIndex = 19;
            this.But_Cancel.Text = "Abbrechen";
            this.But_Cancel.UseVisualStyleBackColor = true;
            this.But_Cancel.Click += new System.EventHandler(this.But_Cancel_Click);
            // 
            // But_Ok
            // 
            this.But_Ok.Location = new System.Drawing.Point(156, 140);
            this.But_Ok.Name = "But_Ok";
            this.But_Ok.Size = new System.Drawing.Size(75, 23);
            this.But_Ok.TabIndex = 18;
            this.But_Ok.Text = "OK";
            this.But_Ok.UseVisualStyleBackColor = true;
            this.But_Ok.Click += new System.EventHandler(this.But_Ok_Click);
            // 
            // GrB_WhichLayer
            // 
            this.GrB_WhichLayer.Controls.Add(this.RB_NoLayer);
            this.GrB_WhichLayer.Controls.Add(this.RB_OnlyInUse);
            this.GrB_WhichLayer.Controls.Add(this.RB_AllLayer);
            this.GrB_WhichLayer.Location = new System.Drawing.Point(13, 12);
            this.GrB_WhichLayer.Name = "GrB_WhichLayer";
            this.GrB_WhichLayer.Size = new System.Drawing.Size(182, 108);
            this.GrB_WhichLayer.TabIndex = 21;
            this.GrB_WhichLayer.TabStop = false;
            this.GrB_WhichLayer.Text = "Welche Layer löschen?";
            // 
            // RB_NoLayer
            // 
            this.RB_NoLayer.AutoSize = true;
            this.RB_NoLayer.Location = new System.Drawing.Point(18, 74);
            this.RB_NoLayer.Name = "RB_NoLayer";
            this.RB_NoLayer.Size = new System.Drawing.Size(143, 17);
            this.RB_NoLayer.TabIndex = 2;
            this.RB_NoLayer.TabStop = true;
            this.RB_NoLayer.Text = "keine Layer (nachtragen)";
            this.RB_NoLayer.UseVisualStyleBackColor = true;
            this.RB_NoLayer.CheckedChanged += new System.EventHandler(this.RB_NoLayer_CheckedChanged);
            // 
            // RB_OnlyInUse
            // 
            this.RB_OnlyInUse.AutoSize = true;
            this.RB_OnlyInUse.Location = new System.Drawing.Point(18, 51);
            this.RB_OnlyInUse.Name = "RB_OnlyInUse";
            this.RB_OnlyInUse.Size = new System.Drawing.Size(120, 17);
            this.RB_OnlyInUse.TabIndex = 1;
            this.RB_OnlyInUse.TabStop = true;
            this.RB_OnlyInUse.Text = "nur betroffene Layer";
            this.RB_OnlyInUse.UseVisualStyleBackColor = true;
            // 
            // RB_AllLayer
            // 
            this.RB_AllLayer.AutoSize = true;
            this.RB_AllLayer.Location = new System.Drawing.Point(18, 28);
            this.RB_AllLayer.Name = "RB_AllLayer";
            this.RB_AllLayer.Size = new System.Drawing.Size(70, 17);
            this.RB_AllLayer.TabIndex = 0;
            this.RB_AllLayer.TabStop = true;
            this.RB_AllLayer.Text = "alle Layer";
            this.RB_AllLayer.UseVisualStyleBackColor = true;
            // 
            // GrB_WhichItems
            // 
            this.GrB_WhichItems.Controls.Add(this.RB_Everything);
            this.GrB_WhichItems.Controls.Add(this.RB_OnlyDgm);
            this.GrB_WhichItems.Location = new System.Drawing.Point(219, 12);
            this.GrB_WhichItems.Name = "GrB_WhichItems";
            this.GrB_WhichItems.Size = new System.Drawing.Size(182, 108);
            this.GrB_WhichItems.TabIndex = 22;
            this.GrB_WhichItems.TabStop = false;
            this.GrB_WhichItems.Text = "Was löschen ?";
            // 
            // RB_Everything
            // 
            this.RB_Everything.AutoSize = true;
            this.RB_Everything.Location = new System.Drawing.Point(19, 51);
            this.RB_Everything.Name = "RB_Everything";
            this.RB_Everything.Size = new System.Drawing.Size(140, 17);
            this.RB_Everything.TabIndex = 1;
            this.RB_Everything.TabStop = true;
            this.RB_Everything.Text = "gesamten Inhalt löschen";
            this.RB_Everything.UseVisualStyleBackColor = true;
            // 
            // RB_OnlyDgm
            // 
            this.RB_OnlyDgm.AutoSize = true;
            this.RB_OnlyDgm.Location = new System.Drawing.Point(19, 28);
            this.RB_OnlyDgm.Name = "RB_OnlyDgm";
            this.RB_OnlyDgm.Size = new System.Drawing.Size(108, 17);
            this.RB_OnlyDgm.TabIndex = 0;
            this.RB_OnlyDgm.TabStop = true;
            this.RB_OnlyDgm.Text = "nur DGM-Objekte";
            this.RB_OnlyDgm.UseVisualStyleBackColor = true;
            // 
            // Frm_melbeVik_DelLayerIso
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(414, 182);
            this.ControlBox = false;
            this.Controls.Add(this.GrB_WhichItems);
            this.Controls.Add(this.GrB_WhichLayer);
            this.Controls.Add(this.But_Help);
            this.Controls.Add(this.But_Cancel);
            this.Controls.Add(this.But_Ok);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "Frm_melbeVik_DelLayerIso";
            this.Text = "melbeVik - Isolinien Layer löschen";
            this.GrB_WhichLayer.ResumeLayout(false);
            this.GrB_WhichLayer.PerformLayout();
            this.GrB_WhichItems.ResumeLayout(false);
            this.GrB_WhichItems.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
