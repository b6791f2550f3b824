namespace aldenor.DGM_VD
{
  partial class Frm_melbeVik_Boeschung
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.ChkB_Neigung = new System.Windows.Forms.CheckBox();
      this.NUD_PointDist = new System.Windows.Forms.NumericUpDown();
      this.LBL_Step = new System.Windows.Forms.Label();
      this.EDT_Niveau = new System.Windows.Forms.TextBox();
      this.EDT_WinkelBreite = new System.Windows.Forms.TextBox();
      this.EDT_Neigung = new System.Windows.Forms.TextBox();
      this.LBL_Niveau = new System.Windows.Forms.Label();
      this.LBL_Winkel_Breite = new System.Windows.Forms.Label();
      this.groupBox2 = new System.Windows.Forms.GroupBox();
      this.ChkB_DrawTempPoly = new System.Windows.Forms.CheckBox();
      this.ChkB_DrawHelpLines = new System.Windows.Forms.CheckBox();
      this.ChkB_Downwards = new System.Windows.Forms.CheckBox();
      this.ChkB_Links = new System.Windows.Forms.CheckBox();
      this.NUD_Color = new System.Windows.Forms.NumericUpDown();
      this.BUT_Color = new System.Windows.Forms.Button();
      this.label6 = new System.Windows.Forms.Label();
      this.EDT_Layer = new System.Windows.Forms.TextBox();
      this.BUT_Help = new System.Windows.Forms.Button();
      this.BUT_Cancel = new System.Windows.Forms.Button();
      this.BUT_Ok = new System.Windows.Forms.Button();
      this.label5 = new System.Windows.Forms.Label();
      this.groupBox1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.NUD_PointDist)).BeginInit();
      this.groupBox2.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.NUD_Color)).BeginInit();
      this.SuspendLayout();
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.ChkB_Neigung);
      this.groupBox1.Controls.Add(this.NUD_PointDist);
      this.groupBox1.Controls.Add(this.LBL_Step);
      this.groupBox1.Controls.Add(this.EDT_Niveau);
      this.groupBox1.Controls.Add(this.EDT_WinkelBreite);
      this.groupBox1.Controls.Add(this.EDT_Neigung);
      this.groupBox1.Controls.Add(this.LBL_Niveau);
      this.groupBox1.Controls.Add(this.LBL_Winkel_Breite);
      this.groupBox1.Location = new System.Drawing.Point(12, 12);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(228, 139);
      this.groupBox1.TabIndex = 0;
      this.groupBox1.TabStop = false;
      // 
      // ChkB_Neigung
      // 
      this.ChkB_Neigung.AutoSize = true;
      this.ChkB_Neigung.Location = new System.Drawing.Point(9, 28);
      this.ChkB_Neigung.Name = "ChkB_Neigung";
      this.ChkB_Neigung.Size = new System.Drawing.Size(90, 17);
      this.ChkB_Neigung.TabIndex = 9;
      this.ChkB_Neigung.Text = "Neigung [1: ]:";
      this.ChkB_Neigung.UseVisualStyleBackColor = true;
      this.ChkB_Neigung.CheckedChanged += new System.EventHandler(this.ChkB_Neigung_CheckedChanged);
      // 
      // NUD_PointDist
      // 
      this.NUD_PointDist.DecimalPlaces = 2;
      this.NUD_PointDist.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
      this.NUD_PointDist.Location = new System.Drawing.Point(116, 105);
      this.NUD_PointDist.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
      this.NUD_PointDist.Name = "NUD_PointDist";
      this.NUD_PointDist.Size = new System.Drawing.Size(100, 20);
      this.NUD_PointDist.TabIndex = 8;
      this.NUD_PointDist.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
      // 
      // LBL_Step
      // 
      this.LBL_Step.AutoSize = true;
      this.LBL_Step.Location = new System.Drawing.Point(6, 107);
      this.LBL_Step.Name = "LBL_Step";
      this.LBL_Step.Size = new System.Drawing.Size(101, 13);
      this.LBL_Step.TabIndex = 7;
      this.LBL_Step.Text = "max. Punktabstand:";
      // 
      // EDT_Niveau
      // 
      this.EDT_Niveau.Location = new System.Drawing.Point(116, 78);
      this.EDT_Niveau.Name = "EDT_Niveau";
      this.EDT_Niveau.Size = new System.Drawing.Size(100, 20);
      this.EDT_Niveau.TabIndex = 6;
      // 
      // EDT_WinkelBreite
      // 
      this.EDT_WinkelBreite.Location = new System.Drawing.Point(116, 52);
      this.EDT_WinkelBreite.Name = "EDT_WinkelBreite";
      this.EDT_WinkelBreite.Size = new System.Drawing.Size(100, 20);
      this.EDT_WinkelBreite.TabIndex = 5;
      this.EDT_WinkelBreite.Leave += new System.EventHandler(this.EDT_Winkel_Leave);
      // 
      // EDT_Neigung
      // 
      this.EDT_Neigung.Location = new System.Drawing.Point(116, 26);
      this.EDT_Neigung.Name = "EDT_Neigung";
      this.EDT_Neigung.Size = new System.Drawing.Size(100, 20);
      this.EDT_Neigung.TabIndex = 4;
      this.EDT_Neigung.Leave += new System.EventHandler(this.EDT_Neigung_Leave);
      // 
      // LBL_Niveau
      // 
      this.LBL_Niveau.AutoSize = true;
      this.LBL_Niveau.Location = new System.Drawing.Point(6, 81);
      this.LBL_Niveau.Name = "LBL_Niveau";
      this.LBL_Niveau.Size = new System.Drawing.Size(78, 13);
      this.LBL_Niveau.TabIndex = 2;
      this.LBL_Niveau.Text = "bis auf Niveau:";
      // 
      // LBL_Winkel_Breite
      // 
      this.LBL_Winkel_Breite.AutoSize = true;
      this.LBL_Winkel_Breite.Location = new System.Drawing.Point(6, 55);
      this.LBL_Winkel_Breite.Name = "LBL_Winkel_Breite";
      this.LBL_Winkel_Breite.Size = new System.Drawing.Size(43, 13);
      this.LBL_Winkel_Breite.TabIndex = 1;
      this.LBL_Winkel_Breite.Text = "Winkel:";
      // 
      // groupBox2
      // 
      this.groupBox2.Controls.Add(this.ChkB_DrawTempPoly);
      this.groupBox2.Controls.Add(this.ChkB_DrawHelpLines);
      this.groupBox2.Controls.Add(this.ChkB_Downwards);
      this.groupBox2.Controls.Add(this.ChkB_Links);
      this.groupBox2.Location = new System.Drawing.Point(256, 12);
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.Size = new System.Drawing.Size(197, 139);
      this.groupBox2.TabIndex = 1;
      this.groupBox2.TabStop = false;
      // 
      // ChkB_DrawTempPoly
      // 
      this.ChkB_DrawTempPoly.AutoSize = true;
      this.ChkB_DrawTempPoly.Location = new System.Drawing.Point(16, 106);
      this.ChkB_DrawTempPoly.Name = "ChkB_DrawTempPoly";
      this.ChkB_DrawTempPoly.Size = new System.Drawing.Size(166, 17);
      this.ChkB_DrawTempPoly.TabIndex = 3;
      this.ChkB_DrawTempPoly.Text = "verdichtete Polylinie zeichnen";
      this.ChkB_DrawTempPoly.UseVisualStyleBackColor = true;
      // 
      // ChkB_DrawHelpLines
      // 
      this.ChkB_DrawHelpLines.AutoSize = true;
      this.ChkB_DrawHelpLines.Location = new System.Drawing.Point(16, 80);
      this.ChkB_DrawHelpLines.Name = "ChkB_DrawHelpLines";
      this.ChkB_DrawHelpLines.Size = new System.Drawing.Size(116, 17);
      this.ChkB_DrawHelpLines.TabIndex = 2;
      this.ChkB_DrawHelpLines.Text = "Hilfslinien zeichnen";
      this.ChkB_DrawHelpLines.UseVisualStyleBackColor = true;
      // 
      // ChkB_Downwards
      // 
      this.ChkB_Downwards.AutoSize = true;
      this.ChkB_Downwards.Location = new System.Drawing.Point(16, 54);
      this.ChkB_Downwards.Name = "ChkB_Downwards";
      this.ChkB_Downwards.Size = new System.Drawing.Size(63, 17);
      this.ChkB_Downwards.TabIndex = 1;
      this.ChkB_Downwards.Text = "abwärts";
      this.ChkB_Downwards.UseVisualStyleBackColor = true;
      // 
      // ChkB_Links
      // 
      this.ChkB_Links.AutoSize = true;
      this.ChkB_Links.Location = new System.Drawing.Point(16, 28);
      this.ChkB_Links.Name = "ChkB_Links";
      this.ChkB_Links.Size = new System.Drawing.Size(111, 17);
      this.ChkB_Links.TabIndex = 0;
      this.ChkB_Links.Text = "links vom Polygon";
      this.ChkB_Links.UseVisualStyleBackColor = true;
      // 
      // NUD_Color
      // 
      this.NUD_Color.Location = new System.Drawing.Point(60, 192);
      this.NUD_Color.Maximum = new decimal(new int[] {
            256,
            0,
            0,
            0});
      this.NUD_Color.Name = "NUD_Color";
      this.NUD_Color.Size = new System.Drawing.Size(52, 20);
      this.NUD_Color.TabIndex = 65;
      this.NUD_Color.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
      this.NUD_Color.ValueChanged += new System.EventHandler(this.NUD_Color_ValueChanged);
      // 
      // BUT_Color
      // 
      this.BUT_Color.Location = new System.Drawing.Point(118, 192);
      this.BUT_Color.Name = "BUT_Color";
      this.BUT_Color.Size = new System.Drawing.Size(37, 20);
      this.BUT_Color.TabIndex = 64;
      this.BUT_Color.Text = "?";
      this.BUT_Color.UseVisualStyleBackColor = true;
      this.BUT_Color.Click += new System.EventHandler(this.BUT_Color_Click);
      // 
      // label6
      // 
      this.label6.AutoSize = true;
      this.label6.Location = new System.Drawing.Point(17, 196);
      this.label6.Name = "label6";
      this.label6.Size = new System.Drawing.Size(37, 13);
      this.label6.TabIndex = 63;
      this.label6.Text = "Farbe:";
      // 
      // EDT_Layer
      // 
      this.EDT_Layer.Location = new System.Drawing.Point(60, 166);
      this.EDT_Layer.Name = "EDT_Layer";
      this.EDT_Layer.Size = new System.Drawing.Size(393, 20);
      this.EDT_Layer.TabIndex = 62;
      // 
      // BUT_Help
      // 
      this.BUT_Help.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.BUT_Help.Location = new System.Drawing.Point(378, 238);
      this.BUT_Help.Name = "BUT_Help";
      this.BUT_Help.Size = new System.Drawing.Size(75, 23);
      this.BUT_Help.TabIndex = 61;
      this.BUT_Help.Text = "Hilfe";
      this.BUT_Help.UseVisualStyleBackColor = true;
      this.BUT_Help.Click += new System.EventHandler(this.BUT_Help_Click);
      // 
      // BUT_Cancel
      // 
      this.BUT_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.BUT_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.BUT_Cancel.Location = new System.Drawing.Point(295, 238);
      this.BUT_Cancel.Name = "BUT_Cancel";
      this.BUT_Cancel.Size = new System.Drawing.Size(75, 23);
      this.BUT_Cancel.TabIndex = 60;
      this.BUT_Cancel.Text = "Abbrechen";
      this.BUT_Cancel.UseVisualStyleBackColor = true;
      this.BUT_Cancel.Click += new System.EventHandler(this.BUT_Cancel_Click);
      // 
      // BUT_Ok
      // 
      this.BUT_Ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.BUT_Ok.Location = new System.Drawing.Point(209, 238);
      this.BUT_Ok.Name = "BUT_Ok";
      this.BUT_Ok.Size = new System.Drawing.Size(75, 23);
      this.BUT_Ok.TabIndex = 59;
      this.BUT_Ok.Text = "OK";
      this.BUT_Ok.UseVisualStyleBackColor = true;
      this.BUT_Ok.Click += new System.EventHandler(this.BUT_Ok_Click);
      // 
      // label5
      // 
      this.label5.AutoSize = true;
      this.label5.Location = new System.Drawing.Point(18, 169);
      this.label5.Name = "label5";
      this.label5.Size = new System.Drawing.Size(36, 13);
      this.label5.TabIndex = 58;
      this.label5.Text = "Layer:";
      // 
      // Frm_melbeVik_Boeschung
      // 
      this.AcceptButton = this.BUT_Ok;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.BUT_Cancel;
      this.ClientSize = new System.Drawing.Size(468, 273);
      this.Controls.Add(this.NUD_Color);
      this.Controls.Add(this.BUT_Color);
      this.Controls.Add(this.label6);
      this.Controls.Add(this.EDT_Layer);
      this.Controls.Add(this.BUT_Help);
      this.Controls.Add(this.BUT_Cancel);
      this.Controls.Add(this.BUT_Ok);
      this.Controls.Add(this.label5);
      this.Controls.Add(this.groupBox2);
      this.Controls.Add(this.groupBox1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "Frm_melbeVik_Boeschung";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "melbeVik - Berechnung von Böschungen";
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.NUD_PointDist)).EndInit();
      this.groupBox2.ResumeLayout(false);
      this.groupBox2.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.NUD_Color)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.TextBox EDT_Niveau;
    private System.Windows.Forms.TextBox EDT_WinkelBreite;
    private System.Windows.Forms.TextBox EDT_Neigung;
    private System.Windows.Forms.Label LBL_Niveau;
    private System.Windows.Forms.Label LBL_Winkel_Breite;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.CheckBox ChkB_DrawTempPoly;
    private System.Windows.Forms.CheckBox ChkB_DrawHelpLines;
    private System.Windows.Forms.CheckBox ChkB_Downwards;
    private System.Windows.Forms.CheckBox ChkB_Links;
    private System.Windows.Forms.NumericUpDown NUD_Color;
    private System.Windows.Forms.Button BUT_Color;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.TextBox EDT_Layer;
    private System.Windows.Forms.Button BUT_Help;
    private System.Windows.Forms.Button BUT_Cancel;
    private System.Windows.Forms.Button BUT_Ok;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.NumericUpDown NUD_PointDist;
    private System.Windows.Forms.Label LBL_Step;
    private System.Windows.Forms.CheckBox ChkB_Neigung;

  }
}
