namespace aldenor.DGM
{
    partial class Frm_melbeVik_Volumen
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
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.Lbl_MaxZ = new System.Windows.Forms.Label();
            this.Lbl_MinZ = new System.Windows.Forms.Label();
            this.Edt_Ref_Z = new System.Windows.Forms.TextBox();
            this.But_Help = new System.Windows.Forms.Button();
            this.But_Cancel = new System.Windows.Forms.Button();
            this.But_Ok = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(50, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(61, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "max. Höhe:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(50, 45);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(58, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "min. Höhe:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(50, 72);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(69, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "Bezugshöhe:";
            // 
            // Lbl_MaxZ
            // 
            this.Lbl_MaxZ.AutoSize = true;
            this.Lbl_MaxZ.Location = new System.Drawing.Point(129, 19);
            this.Lbl_MaxZ.Name = "Lbl_MaxZ";
            this.Lbl_MaxZ.Size = new System.Drawing.Size(22, 13);
            this.Lbl_MaxZ.TabIndex = 3;
            this.Lbl_MaxZ.Text = "0.0";
            // 
            // Lbl_MinZ
            // 
            this.Lbl_MinZ.AutoSize = true;
            this.Lbl_MinZ.Location = new System.Drawing.Point(129, 45);
            this.Lbl_MinZ.Name = "Lbl_MinZ";
            this.Lbl_MinZ.Size = new System.Drawing.Size(22, 13);
            this.Lbl_MinZ.TabIndex = 4;
            this.Lbl_MinZ.Text = "0.0";
            // 
            // Edt_Ref_Z
            // 
            this.Edt_Ref_Z.Location = new System.Drawing.Point(132, 69);
            this.Edt_Ref_Z.Name = "Edt_Ref_Z";
            this.Edt_Ref_Z.Size = new System.Drawing.Size(100, 20);
            this.Edt_Ref_Z.TabIndex = 5;
            // 
            // But_Help
            // 
            this.But_Help.Location = new System.Drawing.Point(193, 102);
            this.But_Help.Name = "But_Help";
            this.But_Help.Size = new System.Drawing.Size(75, 23);
            this.But_Help.TabIndex = 12;
            this.But_Help.Text = "Hilfe";
            this.But_Help.UseVisualStyleBackColor = true;
            this.But_Help.Click += new System.EventHandler(this.But_Help_Click);
            // 
            // But_Cancel
            // 
            this.But_Cancel.Location = new System.Drawing.Point(110, 102);
            this.But_Cancel.Name = "But_Cancel";
            this.But_Cancel.Size = new System.Drawing.Size(75, 23);
            this.But_Cancel.TabIndex = 11;
            this.But_Cancel.Text = "Abbrechen";
            this.But_Cancel.UseVisualStyleBackColor = true;
            this.But_Cancel.Click += new System.EventHandler(this.But_Cancel_Click);
            // 
            // But_Ok
            // 
            this.But_Ok.Location = new System.Drawing.Point(24, 102);
            this.But_Ok.Name = "But_Ok";
            this.But_Ok.Size = new System.Drawing.Size(75, 23);
            this.But_Ok.TabIndex = 10;
            this.But_Ok.Text = "OK";
            this.But_Ok.UseVisualStyleBackColor = true;
            this.But_Ok.Click += new System.EventHandler(this.But_Ok_Click);
            // 
            // Frm_melbeVik_Volumen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 140);
            this.ControlBox = false;
            this.Controls.Add(this.But_Help);
            this.Controls.Add(this.But_Cancel);
            this.Controls.Add(this.But_Ok);
            this.Controls.Add(this.Edt_Ref_Z);
            this.Controls.Add(this.Lbl_MinZ);
            this.Controls.Add(this.Lbl_MaxZ);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "Frm_melbeVik_Volumen";
            this.ShowInTaskbar = false;
            this.Text = "melbeVik - Volumen zu einem Bezugsniveau";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label Lbl_MaxZ;
        private System.Windows.Forms.Label Lbl_MinZ;
        private System.Windows.Forms.TextBox Edt_Ref_Z;
        private System.Windows.Forms.Button But_Help;
        private System.Windows.Forms.Button But_Cancel;
        private System.Windows.Forms.Button But_Ok;
    }
}
