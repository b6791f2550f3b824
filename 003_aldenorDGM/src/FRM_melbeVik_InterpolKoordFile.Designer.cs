namespace aldenor.DGM
{
		partial class FRM_melbeVik_InterpolKoordFile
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
						this.BUT_Input = new System.Windows.Forms.Button();
						this.BUT_Output = new System.Windows.Forms.Button();
						this.BUT_DGM = new System.Windows.Forms.Button();
						this.BUT_Help = new System.Windows.Forms.Button();
						this.BUT_Cancel = new System.Windows.Forms.Button();
						this.BUT_Ok = new System.Windows.Forms.Button();
						this.LBL_Input = new System.Windows.Forms.Label();
						this.LBL_Output = new System.Windows.Forms.Label();
						this.LBL_DGM = new System.Windows.Forms.Label();
						this.label1 = new System.Windows.Forms.Label();
						this.NUD_UndefHoehe = new System.Windows.Forms.NumericUpDown();
						this.m_ProgressBar = new System.Windows.Forms.ProgressBar();
						this.label2 = new System.Windows.Forms.Label();
						this.NUD_Dezimal = new System.Windows.Forms.NumericUpDown();
						((System.ComponentModel.ISupportInitialize)(this.NUD_UndefHoehe)).BeginInit();
						((System.ComponentModel.ISupportInitialize)(this.NUD_Dezimal)).BeginInit();
						this.SuspendLayout();
						// 
						// BUT_Input
						// 
						this.BUT_Input.Location = new System.Drawing.Point(12, 12);
						this.BUT_Input.Name = "BUT_Input";
						this.BUT_Input.Size = new System.Drawing.Size(108, 23);
						this.BUT_Input.TabIndex = 0;
						this.BUT_Input.Text = "Eingabedatei";
						this.BUT_Input.UseVisualStyleBackColor = true;
						this.BUT_Input.Click += new System.EventHandler(this.BUT_Input_Click);
						// 
						// BUT_Output
						// 
						this.BUT_Output.Location = new System.Drawing.Point(12, 50);
						this.BUT_Output.Name = "BUT_Output";
						this.BUT_Output.Size = new System.Drawing.Size(108, 23);
						this.BUT_Output.TabIndex = 1;
						this.BUT_Output.Text = "Ausgabedatei";
						this.BUT_Output.UseVisualStyleBackColor = true;
						this.BUT_Output.Click += new System.EventHandler(this.BUT_Output_Click);
						// 
						// BUT_DGM
						// 
						this.BUT_DGM.Location = new System.Drawing.Point(12, 88);
						this.BUT_DGM.Name = "BUT_DGM";
						this.BUT_DGM.Size = new System.Drawing.Size(108, 23);
						this.BUT_DGM.TabIndex = 2;
						this.BUT_DGM.Text = "DGM";
						this.BUT_DGM.UseVisualStyleBackColor = true;
						this.BUT_DGM.Click += new System.EventHandler(this.BUT_DGM_Click);
						// 
						// BUT_Help
						// 
						this.BUT_Help.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
						this.BUT_Help.Location = new System.Drawing.Point(347, 196);
						this.BUT_Help.Name = "BUT_Help";
						this.BUT_Help.Size = new System.Drawing.Size(75, 23);
						this.BUT_Help.TabIndex = 9;
						this.BUT_Help.Text = "Hilfe";
						this.BUT_Help.UseVisualStyleBackColor = true;
						this.BUT_Help.Click += new System.EventHandler(this.BUT_Help_Click);
						// 
						// BUT_Cancel
						// 
						this.BUT_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
						this.BUT_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
						this.BUT_Cancel.Location = new System.Drawing.Point(264, 196);
						this.BUT_Cancel.Name = "BUT_Cancel";
						this.BUT_Cancel.Size = new System.Drawing.Size(75, 23);
						this.BUT_Cancel.TabIndex = 8;
						this.BUT_Cancel.Text = "Abbrechen";
						this.BUT_Cancel.UseVisualStyleBackColor = true;
						this.BUT_Cancel.Click += new System.EventHandler(this.BUT_Cancel_Click);
						// 
						// BUT_Ok
						// 
						this.BUT_Ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
						this.BUT_Ok.Location = new System.Drawing.Point(178, 196);
						this.BUT_Ok.Name = "BUT_Ok";
						this.BUT_Ok.Size = new System.Drawing.Size(75, 23);
						this.BUT_Ok.TabIndex = 7;
						this.BUT_Ok.Text = "OK";
						this.BUT_Ok.UseVisualStyleBackColor = true;
						this.BUT_Ok.Click += new System.EventHandler(this.BUT_Ok_Click);
						// 
						// LBL_Input
						// 
						this.LBL_Input.AutoSize = true;
						this.LBL_Input.Location = new System.Drawing.Point(135, 17);
						this.LBL_Input.Name = "LBL_Input";
						this.LBL_Input.Size = new System.Drawing.Size(35, 13);
						this.LBL_Input.TabIndex = 10;
						this.LBL_Input.Text = "label1";
						// 
						// LBL_Output
						// 
						this.LBL_Output.AutoSize = true;
						this.LBL_Output.Location = new System.Drawing.Point(135, 55);
						this.LBL_Output.Name = "LBL_Output";
						this.LBL_Output.Size = new System.Drawing.Size(35, 13);
						this.LBL_Output.TabIndex = 11;
						this.LBL_Output.Text = "label1";
						// 
						// LBL_DGM
						// 
						this.LBL_DGM.AutoSize = true;
						this.LBL_DGM.Location = new System.Drawing.Point(135, 93);
						this.LBL_DGM.Name = "LBL_DGM";
						this.LBL_DGM.Size = new System.Drawing.Size(35, 13);
						this.LBL_DGM.TabIndex = 12;
						this.LBL_DGM.Text = "label1";
						// 
						// label1
						// 
						this.label1.AutoSize = true;
						this.label1.Location = new System.Drawing.Point(12, 129);
						this.label1.Name = "label1";
						this.label1.Size = new System.Drawing.Size(183, 13);
						this.label1.TabIndex = 13;
						this.label1.Text = "Höhe für nicht interpolierbare Punkte:";
						// 
						// NUD_UndefHoehe
						// 
						this.NUD_UndefHoehe.DecimalPlaces = 3;
						this.NUD_UndefHoehe.Location = new System.Drawing.Point(210, 127);
						this.NUD_UndefHoehe.Maximum = new decimal(new int[] {
						100000,
						0,
						0,
						0});
						this.NUD_UndefHoehe.Minimum = new decimal(new int[] {
						100000,
						0,
						0,
						-2147483648});
						this.NUD_UndefHoehe.Name = "NUD_UndefHoehe";
						this.NUD_UndefHoehe.Size = new System.Drawing.Size(87, 20);
						this.NUD_UndefHoehe.TabIndex = 14;
						this.NUD_UndefHoehe.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
						// 
						// m_ProgressBar
						// 
						this.m_ProgressBar.Location = new System.Drawing.Point(138, 53);
						this.m_ProgressBar.Name = "m_ProgressBar";
						this.m_ProgressBar.Size = new System.Drawing.Size(284, 20);
						this.m_ProgressBar.TabIndex = 15;
						// 
						// label2
						// 
						this.label2.AutoSize = true;
						this.label2.Location = new System.Drawing.Point(12, 153);
						this.label2.Name = "label2";
						this.label2.Size = new System.Drawing.Size(109, 13);
						this.label2.TabIndex = 16;
						this.label2.Text = "Anzahl Dezimalstellen";
						// 
						// NUD_Dezimal
						// 
						this.NUD_Dezimal.Location = new System.Drawing.Point(210, 151);
						this.NUD_Dezimal.Maximum = new decimal(new int[] {
						10,
						0,
						0,
						0});
						this.NUD_Dezimal.Name = "NUD_Dezimal";
						this.NUD_Dezimal.Size = new System.Drawing.Size(87, 20);
						this.NUD_Dezimal.TabIndex = 17;
						this.NUD_Dezimal.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
						this.NUD_Dezimal.Value = new decimal(new int[] {
						3,
						0,
						0,
						0});
						// 
						// FRM_melbeVik_InterpolKoordFile
						// 
						this.AcceptButton = this.BUT_Ok;
						this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
						this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
						this.CancelButton = this.BUT_Cancel;
						this.ClientSize = new System.Drawing.Size(434, 231);
						this.Controls.Add(this.NUD_Dezimal);
						this.Controls.Add(this.label2);
						this.Controls.Add(this.m_ProgressBar);
						this.Controls.Add(this.NUD_UndefHoehe);
						this.Controls.Add(this.label1);
						this.Controls.Add(this.LBL_DGM);
						this.Controls.Add(this.LBL_Output);
						this.Controls.Add(this.LBL_Input);
						this.Controls.Add(this.BUT_Help);
						this.Controls.Add(this.BUT_Cancel);
						this.Controls.Add(this.BUT_Ok);
						this.Controls.Add(this.BUT_DGM);
						this.Controls.Add(this.BUT_Output);
						this.Controls.Add(this.BUT_Input);
						this.MaximizeBox = false;
						this.MinimizeBox = false;
						this.Name = "FRM_InterpolKoordFile";
						this.Text = "melbeVik - Interpolation von Punktkoordinaten";
						((System.ComponentModel.ISupportInitialize)(this.NUD_UndefHoehe)).EndInit();
						((System.ComponentModel.ISupportInitialize)(this.NUD_Dezimal)).EndInit();
						this.ResumeLayout(false);
						this.PerformLayout();
				}

				private System.Windows.Forms.Button BUT_Input;
				private System.Windows.Forms.Button BUT_Output;
				private System.Windows.Forms.Button BUT_DGM;
				private System.Windows.Forms.Button BUT_Help;
				private System.Windows.Forms.Button BUT_Cancel;
				private System.Windows.Forms.Button BUT_Ok;
				private System.Windows.Forms.Label LBL_Input;
				private System.Windows.Forms.Label LBL_Output;
				private System.Windows.Forms.Label LBL_DGM;
				private System.Windows.Forms.Label label1;
				private System.Windows.Forms.NumericUpDown NUD_UndefHoehe;
				private System.Windows.Forms.ProgressBar m_ProgressBar;
				private System.Windows.Forms.Label label2;
				private System.Windows.Forms.NumericUpDown NUD_Dezimal;
		}
}
