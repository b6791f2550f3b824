namespace aldenor.DGM_VD
{
	partial class Frm_melbeVik_EraseLayer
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
			this.LV_Layer = new System.Windows.Forms.ListView();
			this.But_Cancel = new System.Windows.Forms.Button();
			this.But_Ok = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// LV_Layer
			// 
			this.LV_Layer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.LV_Layer.CheckBoxes = true;
			this.LV_Layer.FullRowSelect = true;
			this.LV_Layer.GridLines = true;
			this.LV_Layer.HideSelection = false;
			this.LV_Layer.Location = new System.Drawing.Point(12, 42);
			this.LV_Layer.Name = "LV_Layer";
			this.LV_Layer.Size = new System.Drawing.Size(327, 350);
			this.LV_Layer.TabIndex = 0;
			this.LV_Layer.UseCompatibleStateImageBehavior = false;
			this.LV_Layer.View = System.Windows.Forms.View.Details;
			// 
			// But_Cancel
			// 
			this.But_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.But_Cancel.Location = new System.Drawing.Point(264, 415);
			this.But_Cancel.Name = "But_Cancel";
			this.But_Cancel.Size = new System.Drawing.Size(75, 23);
			this.But_Cancel.TabIndex = 23;
			this.But_Cancel.Text = "Beenden";
			this.But_Cancel.UseVisualStyleBackColor = true;
			this.But_Cancel.Click += new System.EventHandler(this.But_Cancel_Click);
			// 
			// But_Ok
			// 
			this.But_Ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.But_Ok.Location = new System.Drawing.Point(137, 415);
			this.But_Ok.Name = "But_Ok";
			this.But_Ok.Size = new System.Drawing.Size(116, 23);
			this.But_Ok.TabIndex = 22;
			this.But_Ok.Text = "Layer löschen";
			this.But_Ok.UseVisualStyleBackColor = true;
			this.But_Ok.Click += new System.EventHandler(this.But_Ok_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 20);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(136, 13);
			this.label1.TabIndex = 24;
			this.label1.Text = "zu löschende Layer wählen";
			// 
			// Frm_melbeVik_EraseLayer
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(356, 450);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.But_Cancel);
			this.Controls.Add(this.But_Ok);
			this.Controls.Add(this.LV_Layer);
			this.Name = "Frm_melbeVik_EraseLayer";
			this.Text = "Layer vollständig löschen...";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.ListView LV_Layer;
		private System.Windows.Forms.Button But_Cancel;
		private System.Windows.Forms.Button But_Ok;
		private System.Windows.Forms.Label label1;
	}
}
