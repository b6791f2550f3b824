using aldenor.DGM.Properties;

namespace aldenor.DGM
{
    partial class FRM_melbeVik_ShowBlockmodell
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.LV_Blockmodell = new System.Windows.Forms.ListView();
            this.label1 = new System.Windows.Forms.Label();
            this.ChkB_ShowExclusiv = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.EDT_ScaleFactor = new System.Windows.Forms.TextBox();
            this.EDT_Layer = new System.Windows.Forms.TextBox();
            this.BUT_Help = new System.Windows.Forms.Button();
            this.BUT_Cancel = new System.Windows.Forms.Button();
            this.BUT_Ok = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // LV_Blockmodell
            // 
            this.LV_Blockmodell.FullRowSelect = true;
            this.LV_Blockmodell.GridLines = true;
            this.LV_Blockmodell.HideSelection = false;
            this.LV_Blockmodell.Location = new System.Drawing.Point(12, 12);
            this.LV_Blockmodell.Name = "LV_Blockmodell";
            this.LV_Blockmodell.Size = new System.Drawing.Size(354, 185);
            this.LV_Blockmodell.TabIndex = 1;
            this.LV_Blockmodell.UseCompatibleStateImageBehavior = false;
            this.LV_Blockmodell.View = System.Windows.Forms.View.Details;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 245);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(111, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Überhöhungsfaktor Z:";
            // 
            // ChkB_ShowExclusiv
            // 
            this.ChkB_ShowExclusiv.AutoSize = true;
            this.ChkB_ShowExclusiv.Location = new System.Drawing.Point(15, 214);
            this.ChkB_ShowExclusiv.Name = "ChkB_ShowExclusiv";
            this.ChkB_ShowExclusiv.Size = new System.Drawing.Size(148, 17);
            this.ChkB_ShowExclusiv.TabIndex = 3;
            this.ChkB_ShowExclusiv.Text = "Blöcke exclusiv darstellen";
            this.ChkB_ShowExclusiv.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 272);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(133, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Layer (MELBEVIK_BLK_...):";
            // 
            // EDT_ScaleFactor
            // 
            this.EDT_ScaleFactor.Location = new System.Drawing.Point(178, 242);
            this.EDT_ScaleFactor.Name = "EDT_ScaleFactor";
            this.EDT_ScaleFactor.Size = new System.Drawing.Size(74, 20);
            this.EDT_ScaleFactor.TabIndex = 5;
            // 
            // EDT_Layer
            // 
            this.EDT_Layer.Location = new System.Drawing.Point(178, 269);
            this.EDT_Layer.Name = "EDT_Layer";
            this.EDT_Layer.Size = new System.Drawing.Size(188, 20);
            this.EDT_Layer.TabIndex = 6;
            // 
            // BUT_Help
            // 
            this.BUT_Help.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BUT_Help.Location = new System.Drawing.Point(291, 313);
            this.BUT_Help.Name = "BUT_Help";
            this.BUT_Help.Size = new System.Drawing.Size(75, 23);
            this.BUT_Help.TabIndex = 18;
            this.BUT_Help.Text = "Hilfe";
            this.BUT_Help.UseVisualStyleBackColor = true;
            this.BUT_Help.Click += new System.EventHandler(this.BUT_Help_Click);
            // 
            // BUT_Cancel
            // 
            this.BUT_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BUT_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BUT_Cancel.Location = new System.Drawing.Point(208, 313);
            this.BUT_Cancel.Name = "BUT_Cancel";
            this.BUT_Cancel.Size = new System.Drawing.Size(75, 23);
            this.BUT_Cancel.TabIndex = 17;
            this.BUT_Cancel.Text = "Abbrechen";
            this.BUT_Cancel.UseVisualStyleBackColor = true;
            this.BUT_Cancel.Click += new System.EventHandler(this.BUT_Cancel_Click);
            // 
            // BUT_Ok
            // 
            this.BUT_Ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BUT_Ok.Location = new System.Drawing.Point(122, 313);
            this.BUT_Ok.Name = "BUT_Ok";
            this.BUT_Ok.Size = new System.Drawing.Size(75, 23);
            this.BUT_Ok.TabIndex = 16;
            this.BUT_Ok.Text = "OK";
            this.BUT_Ok.UseVisualStyleBackColor = true;
            this.BUT_Ok.Click += new System.EventHandler(this.BUT_Ok_Click);
            // 
            // FRM_melbeVik_ShowBlockmodell
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(378, 348);
            this.Controls.Add(this.BUT_Help);
            this.Controls.Add(this.BUT_Cancel);
            this.Controls.Add(this.BUT_Ok);
            this.Controls.Add(this.EDT_Layer);
            this.Controls.Add(this.EDT_ScaleFactor);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.ChkB_ShowExclusiv);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.LV_Blockmodell);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FRM_melbeVik_ShowBlockmodell";
            this.Text = "melbeVik - Blockmodell anzeigen";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ListView LV_Blockmodell;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox ChkB_ShowExclusiv;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox EDT_ScaleFactor;
        private System.Windows.Forms.TextBox EDT_Layer;
        private System.Windows.Forms.Button BUT_Help;
        private System.Windows.Forms.Button BUT_Cancel;
        private System.Windows.Forms.Button BUT_Ok;
    }
}
