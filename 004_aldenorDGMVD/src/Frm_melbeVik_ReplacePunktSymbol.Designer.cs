namespace aldenor.DGM_VD {
  partial class Frm_melbeVik_ReplacePunktSymbol {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Vom Windows Form-Designer generierter Code

    private void InitializeComponent() {
      this.BUT_Help = new System.Windows.Forms.Button();
      this.BUT_Cancel = new System.Windows.Forms.Button();
      this.BUT_Ok = new System.Windows.Forms.Button();
      this.BUT_SelectSymbol = new System.Windows.Forms.Button();
      this.EDT_TextHight = new System.Windows.Forms.TextBox();
      this.EDT_Scale = new System.Windows.Forms.TextBox();
      this.EDT_Symbol = new System.Windows.Forms.TextBox();
      this.EDT_Layer = new System.Windows.Forms.TextBox();
      this.LBL_TextHight = new System.Windows.Forms.Label();
      this.label3 = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.LBL_Layer = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this.CB_ExistingBlocks = new System.Windows.Forms.ComboBox();
      this.ChkB_UseOrgScale = new System.Windows.Forms.CheckBox();
      this.ChkB_UseOrgLayer = new System.Windows.Forms.CheckBox();
      this.SuspendLayout();
      // 
      // BUT_Help
      // 
      this.BUT_Help.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.BUT_Help.Location = new System.Drawing.Point(454, 227);
      this.BUT_Help.Name = "BUT_Help";
      this.BUT_Help.Size = new System.Drawing.Size(75, 23);
      this.BUT_Help.TabIndex = 58;
      this.BUT_Help.Text = "Hilfe";
      this.BUT_Help.UseVisualStyleBackColor = true;
      this.BUT_Help.Click += new System.EventHandler(this.BUT_Help_Click);
      // 
      // BUT_Cancel
      // 
      this.BUT_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.BUT_Cancel.Location = new System.Drawing.Point(371, 227);
      this.BUT_Cancel.Name = "BUT_Cancel";
      this.BUT_Cancel.Size = new System.Drawing.Size(75, 23);
      this.BUT_Cancel.TabIndex = 57;
      this.BUT_Cancel.Text = "Abbrechen";
      this.BUT_Cancel.UseVisualStyleBackColor = true;
      this.BUT_Cancel.Click += new System.EventHandler(this.BUT_Cancel_Click);
      // 
      // BUT_Ok
      // 
      this.BUT_Ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.BUT_Ok.Location = new System.Drawing.Point(290, 227);
      this.BUT_Ok.Name = "BUT_Ok";
      this.BUT_Ok.Size = new System.Drawing.Size(75, 23);
      this.BUT_Ok.TabIndex = 56;
      this.BUT_Ok.Text = "Ok";
      this.BUT_Ok.UseVisualStyleBackColor = true;
      this.BUT_Ok.Click += new System.EventHandler(this.BUT_Ok_Click);
      // 
      // BUT_SelectSymbol
      // 
      this.BUT_SelectSymbol.Location = new System.Drawing.Point(359, 100);
      this.BUT_SelectSymbol.Name = "BUT_SelectSymbol";
      this.BUT_SelectSymbol.Size = new System.Drawing.Size(52, 23);
      this.BUT_SelectSymbol.TabIndex = 55;
      this.BUT_SelectSymbol.Text = "...";
      this.BUT_SelectSymbol.UseVisualStyleBackColor = true;
      this.BUT_SelectSymbol.Click += new System.EventHandler(this.BUT_SelectSymbol_Click);
      // 
      // EDT_TextHight
      // 
      this.EDT_TextHight.Location = new System.Drawing.Point(158, 181);
      this.EDT_TextHight.Name = "EDT_TextHight";
      this.EDT_TextHight.Size = new System.Drawing.Size(76, 20);
      this.EDT_TextHight.TabIndex = 54;
      // 
      // EDT_Scale
      // 
      this.EDT_Scale.Location = new System.Drawing.Point(158, 144);
      this.EDT_Scale.Name = "EDT_Scale";
      this.EDT_Scale.Size = new System.Drawing.Size(76, 20);
      this.EDT_Scale.TabIndex = 53;
      // 
      // EDT_Symbol
      // 
      this.EDT_Symbol.Location = new System.Drawing.Point(158, 102);
      this.EDT_Symbol.Name = "EDT_Symbol";
      this.EDT_Symbol.Size = new System.Drawing.Size(195, 20);
      this.EDT_Symbol.TabIndex = 52;
      // 
      // EDT_Layer
      // 
      this.EDT_Layer.Location = new System.Drawing.Point(158, 68);
      this.EDT_Layer.Name = "EDT_Layer";
      this.EDT_Layer.Size = new System.Drawing.Size(195, 20);
      this.EDT_Layer.TabIndex = 51;
      // 
      // LBL_TextHight
      // 
      this.LBL_TextHight.AutoSize = true;
      this.LBL_TextHight.Location = new System.Drawing.Point(21, 184);
      this.LBL_TextHight.Name = "LBL_TextHight";
      this.LBL_TextHight.Size = new System.Drawing.Size(55, 13);
      this.LBL_TextHight.TabIndex = 50;
      this.LBL_TextHight.Text = "Texthöhe:";
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(21, 147);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(82, 13);
      this.label3.TabIndex = 49;
      this.label3.Text = "Massstabfaktor:";
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(21, 105);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(101, 13);
      this.label2.TabIndex = 48;
      this.label2.Text = "neues Blocksymbol:";
      // 
      // LBL_Layer
      // 
      this.LBL_Layer.AutoSize = true;
      this.LBL_Layer.Location = new System.Drawing.Point(21, 71);
      this.LBL_Layer.Name = "LBL_Layer";
      this.LBL_Layer.Size = new System.Drawing.Size(36, 13);
      this.LBL_Layer.TabIndex = 47;
      this.LBL_Layer.Text = "Layer:";
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(21, 21);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(118, 13);
      this.label1.TabIndex = 59;
      this.label1.Text = "zu ersetzendes Symbol:";
      // 
      // CB_ExistingBlocks
      // 
      this.CB_ExistingBlocks.FormattingEnabled = true;
      this.CB_ExistingBlocks.Location = new System.Drawing.Point(158, 18);
      this.CB_ExistingBlocks.Name = "CB_ExistingBlocks";
      this.CB_ExistingBlocks.Size = new System.Drawing.Size(356, 21);
      this.CB_ExistingBlocks.TabIndex = 60;
      // 
      // ChkB_UseOrgScale
      // 
      this.ChkB_UseOrgScale.AutoSize = true;
      this.ChkB_UseOrgScale.Location = new System.Drawing.Point(359, 146);
      this.ChkB_UseOrgScale.Name = "ChkB_UseOrgScale";
      this.ChkB_UseOrgScale.Size = new System.Drawing.Size(178, 17);
      this.ChkB_UseOrgScale.TabIndex = 61;
      this.ChkB_UseOrgScale.Text = "vom Originalsymbol übernehmen";
      this.ChkB_UseOrgScale.UseVisualStyleBackColor = true;
      this.ChkB_UseOrgScale.CheckedChanged += new System.EventHandler(this.ChkB_UseOrgScale_CheckedChanged);
      // 
      // ChkB_UseOrgLayer
      // 
      this.ChkB_UseOrgLayer.AutoSize = true;
      this.ChkB_UseOrgLayer.Location = new System.Drawing.Point(359, 70);
      this.ChkB_UseOrgLayer.Name = "ChkB_UseOrgLayer";
      this.ChkB_UseOrgLayer.Size = new System.Drawing.Size(178, 17);
      this.ChkB_UseOrgLayer.TabIndex = 62;
      this.ChkB_UseOrgLayer.Text = "vom Originalsymbol übernehmen";
      this.ChkB_UseOrgLayer.UseVisualStyleBackColor = true;
      this.ChkB_UseOrgLayer.CheckedChanged += new System.EventHandler(this.ChkB_UseOrgLayer_CheckedChanged);
      // 
      // Frm_melbeVik_ReplacePunktSymbol
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(541, 262);
      this.Controls.Add(this.ChkB_UseOrgLayer);
      this.Controls.Add(this.ChkB_UseOrgScale);
      this.Controls.Add(this.CB_ExistingBlocks);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.BUT_Help);
      this.Controls.Add(this.BUT_Cancel);
      this.Controls.Add(this.BUT_Ok);
      this.Controls.Add(this.BUT_SelectSymbol);
      this.Controls.Add(this.EDT_TextHight);
      this.Controls.Add(this.EDT_Scale);
      this.Controls.Add(this.EDT_Symbol);
      this.Controls.Add(this.EDT_Layer);
      this.Controls.Add(this.LBL_TextHight);
      this.Controls.Add(this.label3);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.LBL_Layer);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "Frm_melbeVik_ReplacePunktSymbol";
      this.Text = "Frm_melbeVik_ReplacePunktSymbol";
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.Button BUT_Help;
    private System.Windows.Forms.Button BUT_Cancel;
    private System.Windows.Forms.Button BUT_Ok;
    private System.Windows.Forms.Button BUT_SelectSymbol;
    private System.Windows.Forms.TextBox EDT_TextHight;
    private System.Windows.Forms.TextBox EDT_Scale;
    private System.Windows.Forms.TextBox EDT_Symbol;
    private System.Windows.Forms.TextBox EDT_Layer;
    private System.Windows.Forms.Label LBL_TextHight;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label LBL_Layer;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.ComboBox CB_ExistingBlocks;
    private System.Windows.Forms.CheckBox ChkB_UseOrgScale;
    private System.Windows.Forms.CheckBox ChkB_UseOrgLayer;
  }
}
