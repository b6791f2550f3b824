namespace aldenor.DGM_VD
{
	partial class FRM_melbeVik_Import_3DFaces
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.CB_Surfaces = new System.Windows.Forms.ComboBox();
			this.EDT_DGM = new System.Windows.Forms.TextBox();
			this.BUT_Help = new System.Windows.Forms.Button();
			this.BUT_Cancel = new System.Windows.Forms.Button();
			this.BUT_Ok = new System.Windows.Forms.Button();
			this.BUT_DGM = new System.Windows.Forms.Button();
			this.LBL_Layer = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// CB_Surfaces
			// 
			this.CB_Surfaces.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.CB_Surfaces.FormattingEnabled = true;
			this.CB_Surfaces.Location = new System.Drawing.Point(148, 12);
			this.CB_Surfaces.Name = "CB_Surfaces";
			this.CB_Surfaces.Size = new System.Drawing.Size(314, 21);
			this.CB_Surfaces.TabIndex = 48;
			// 
			// EDT_DGM
			// 
			this.EDT_DGM.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.EDT_DGM.Location = new System.Drawing.Point(148, 49);
			this.EDT_DGM.Name = "EDT_DGM";
			this.EDT_DGM.Size = new System.Drawing.Size(314, 20);
			this.EDT_DGM.TabIndex = 47;
			// 
			// BUT_Help
			// 
			this.BUT_Help.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.BUT_Help.Location = new System.Drawing.Point(387, 98);
			this.BUT_Help.Name = "BUT_Help";
			this.BUT_Help.Size = new System.Drawing.Size(75, 23);
			this.BUT_Help.TabIndex = 46;
			this.BUT_Help.Text = "Hilfe";
			this.BUT_Help.UseVisualStyleBackColor = true;
			this.BUT_Help.Click += new System.EventHandler(this.BUT_Help_Click);
			// 
			// BUT_Cancel
			// 
			this.BUT_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.BUT_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.BUT_Cancel.Location = new System.Drawing.Point(304, 98);
			this.BUT_Cancel.Name = "BUT_Cancel";
			this.BUT_Cancel.Size = new System.Drawing.Size(75, 23);
			this.BUT_Cancel.TabIndex = 45;
			this.BUT_Cancel.Text = "Abbrechen";
			this.BUT_Cancel.UseVisualStyleBackColor = true;
			this.BUT_Cancel.Click += new System.EventHandler(this.BUT_Cancel_Click);
			// 
			// BUT_Ok
			// 
			this.BUT_Ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.BUT_Ok.Location = new System.Drawing.Point(218, 98);
			this.BUT_Ok.Name = "BUT_Ok";
			this.BUT_Ok.Size = new System.Drawing.Size(75, 23);
			this.BUT_Ok.TabIndex = 44;
			this.BUT_Ok.Text = "OK";
			this.BUT_Ok.UseVisualStyleBackColor = true;
			this.BUT_Ok.Click += new System.EventHandler(this.BUT_Ok_Click);
			// 
			// BUT_DGM
			// 
			this.BUT_DGM.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.BUT_DGM.Location = new System.Drawing.Point(14, 47);
			this.BUT_DGM.Name = "BUT_DGM";
			this.BUT_DGM.Size = new System.Drawing.Size(108, 23);
			this.BUT_DGM.TabIndex = 43;
			this.BUT_DGM.Text = "DGM";
			this.BUT_DGM.UseVisualStyleBackColor = true;
			this.BUT_DGM.Click += new System.EventHandler(this.BUT_DGM_Click);
			// 
			// LBL_Layer
			// 
			this.LBL_Layer.AutoSize = true;
			this.LBL_Layer.Location = new System.Drawing.Point(12, 15);
			this.LBL_Layer.Name = "LBL_Layer";
			this.LBL_Layer.Size = new System.Drawing.Size(36, 13);
			this.LBL_Layer.TabIndex = 49;
			this.LBL_Layer.Text = "Layer:";
			// 
			// FRM_melbeVik_Import_3DFaces
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(474, 133);
			this.Controls.Add(this.LBL_Layer);
			this.Controls.Add(this.CB_Surfaces);
			this.Controls.Add(this.EDT_DGM);
			this.Controls.Add(this.BUT_Help);
			this.Controls.Add(this.BUT_Cancel);
			this.Controls.Add(this.BUT_Ok);
			this.Controls.Add(this.BUT_DGM);
			this.Name = "FRM_melbeVik_Import_3DFaces";
			this.Text = "Import 3D-Faces";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.ComboBox CB_Surfaces;
		private System.Windows.Forms.TextBox EDT_DGM;
		private System.Windows.Forms.Button BUT_Help;
		private System.Windows.Forms.Button BUT_Cancel;
		private System.Windows.Forms.Button BUT_Ok;
		private System.Windows.Forms.Button BUT_DGM;
		private System.Windows.Forms.Label LBL_Layer;
	}
}
