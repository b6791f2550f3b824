namespace aldenor.DGM
{
    partial class FRM_melbeVik_Import_REB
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
            if (disposing && (components != null))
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
            this.BUT_Input_DA58 = new System.Windows.Forms.Button();
            this.BUT_Input_DA49 = new System.Windows.Forms.Button();
            this.BUT_Input_DA45 = new System.Windows.Forms.Button();
            this.BUT_DGM = new System.Windows.Forms.Button();
            this.BUT_Help = new System.Windows.Forms.Button();
            this.BUT_Cancel = new System.Windows.Forms.Button();
            this.BUT_Ok = new System.Windows.Forms.Button();
            this.EDT_Input_DA45 = new System.Windows.Forms.TextBox();
            this.EDT_Input_DA49 = new System.Windows.Forms.TextBox();
            this.EDT_Input_DA58 = new System.Windows.Forms.TextBox();
            this.EDT_DGM = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // BUT_Input_DA58
            // 
            this.BUT_Input_DA58.Location = new System.Drawing.Point(12, 88);
            this.BUT_Input_DA58.Name = "BUT_Input_DA58";
            this.BUT_Input_DA58.Size = new System.Drawing.Size(108, 23);
            this.BUT_Input_DA58.TabIndex = 18;
            this.BUT_Input_DA58.Text = "DA 58-Datei";
            this.BUT_Input_DA58.UseVisualStyleBackColor = true;
            this.BUT_Input_DA58.Click += new System.EventHandler(this.BUT_Input_DA58_Click);
            // 
            // BUT_Input_DA49
            // 
            this.BUT_Input_DA49.Location = new System.Drawing.Point(12, 50);
            this.BUT_Input_DA49.Name = "BUT_Input_DA49";
            this.BUT_Input_DA49.Size = new System.Drawing.Size(108, 23);
            this.BUT_Input_DA49.TabIndex = 17;
            this.BUT_Input_DA49.Text = "DA 49-Datei";
            this.BUT_Input_DA49.UseVisualStyleBackColor = true;
            this.BUT_Input_DA49.Click += new System.EventHandler(this.BUT_Input_DA49_Click);
            // 
            // BUT_Input_DA45
            // 
            this.BUT_Input_DA45.Location = new System.Drawing.Point(12, 12);
            this.BUT_Input_DA45.Name = "BUT_Input_DA45";
            this.BUT_Input_DA45.Size = new System.Drawing.Size(108, 23);
            this.BUT_Input_DA45.TabIndex = 16;
            this.BUT_Input_DA45.Text = "DA 45-Datei";
            this.BUT_Input_DA45.UseVisualStyleBackColor = true;
            this.BUT_Input_DA45.Click += new System.EventHandler(this.BUT_Input_DA45_Click);
            // 
            // BUT_DGM
            // 
            this.BUT_DGM.Location = new System.Drawing.Point(12, 133);
            this.BUT_DGM.Name = "BUT_DGM";
            this.BUT_DGM.Size = new System.Drawing.Size(108, 23);
            this.BUT_DGM.TabIndex = 22;
            this.BUT_DGM.Text = "DGM";
            this.BUT_DGM.UseVisualStyleBackColor = true;
            this.BUT_DGM.Click += new System.EventHandler(this.BUT_DGM_Click);
            // 
            // BUT_Help
            // 
            this.BUT_Help.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BUT_Help.Location = new System.Drawing.Point(385, 181);
            this.BUT_Help.Name = "BUT_Help";
            this.BUT_Help.Size = new System.Drawing.Size(75, 23);
            this.BUT_Help.TabIndex = 26;
            this.BUT_Help.Text = "Hilfe";
            this.BUT_Help.UseVisualStyleBackColor = true;
            this.BUT_Help.Click += new System.EventHandler(this.BUT_Help_Click);
            // 
            // BUT_Cancel
            // 
            this.BUT_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BUT_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BUT_Cancel.Location = new System.Drawing.Point(302, 181);
            this.BUT_Cancel.Name = "BUT_Cancel";
            this.BUT_Cancel.Size = new System.Drawing.Size(75, 23);
            this.BUT_Cancel.TabIndex = 25;
            this.BUT_Cancel.Text = "Abbrechen";
            this.BUT_Cancel.UseVisualStyleBackColor = true;
            this.BUT_Cancel.Click += new System.EventHandler(this.BUT_Cancel_Click);
            // 
            // BUT_Ok
            // 
            this.BUT_Ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BUT_Ok.Location = new System.Drawing.Point(216, 181);
            this.BUT_Ok.Name = "BUT_Ok";
            this.BUT_Ok.Size = new System.Drawing.Size(75, 23);
            this.BUT_Ok.TabIndex = 24;
            this.BUT_Ok.Text = "OK";
            this.BUT_Ok.UseVisualStyleBackColor = true;
            this.BUT_Ok.Click += new System.EventHandler(this.BUT_Ok_Click);
            // 
            // EDT_Input_DA45
            // 
            this.EDT_Input_DA45.Location = new System.Drawing.Point(146, 14);
            this.EDT_Input_DA45.Name = "EDT_Input_DA45";
            this.EDT_Input_DA45.ReadOnly = true;
            this.EDT_Input_DA45.Size = new System.Drawing.Size(314, 20);
            this.EDT_Input_DA45.TabIndex = 27;
            // 
            // EDT_Input_DA49
            // 
            this.EDT_Input_DA49.Location = new System.Drawing.Point(146, 52);
            this.EDT_Input_DA49.Name = "EDT_Input_DA49";
            this.EDT_Input_DA49.ReadOnly = true;
            this.EDT_Input_DA49.Size = new System.Drawing.Size(314, 20);
            this.EDT_Input_DA49.TabIndex = 28;
            // 
            // EDT_Input_DA58
            // 
            this.EDT_Input_DA58.Location = new System.Drawing.Point(146, 90);
            this.EDT_Input_DA58.Name = "EDT_Input_DA58";
            this.EDT_Input_DA58.ReadOnly = true;
            this.EDT_Input_DA58.Size = new System.Drawing.Size(314, 20);
            this.EDT_Input_DA58.TabIndex = 29;
            // 
            // EDT_DGM
            // 
            this.EDT_DGM.Location = new System.Drawing.Point(146, 135);
            this.EDT_DGM.Name = "EDT_DGM";
            this.EDT_DGM.Size = new System.Drawing.Size(314, 20);
            this.EDT_DGM.TabIndex = 30;
            // 
            // FRM_melbeVik_Import_REB
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(472, 216);
            this.Controls.Add(this.EDT_DGM);
            this.Controls.Add(this.EDT_Input_DA58);
            this.Controls.Add(this.EDT_Input_DA49);
            this.Controls.Add(this.EDT_Input_DA45);
            this.Controls.Add(this.BUT_Help);
            this.Controls.Add(this.BUT_Cancel);
            this.Controls.Add(this.BUT_Ok);
            this.Controls.Add(this.BUT_DGM);
            this.Controls.Add(this.BUT_Input_DA58);
            this.Controls.Add(this.BUT_Input_DA49);
            this.Controls.Add(this.BUT_Input_DA45);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "FRM_melbeVik_Import_REB";
            this.Text = "Import REB-Dateien";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button BUT_Input_DA58;
        private System.Windows.Forms.Button BUT_Input_DA49;
        private System.Windows.Forms.Button BUT_Input_DA45;
        private System.Windows.Forms.Button BUT_DGM;
        private System.Windows.Forms.Button BUT_Help;
        private System.Windows.Forms.Button BUT_Cancel;
        private System.Windows.Forms.Button BUT_Ok;
        private System.Windows.Forms.TextBox EDT_Input_DA45;
        private System.Windows.Forms.TextBox EDT_Input_DA49;
        private System.Windows.Forms.TextBox EDT_Input_DA58;
        private System.Windows.Forms.TextBox EDT_DGM;
    }
}
