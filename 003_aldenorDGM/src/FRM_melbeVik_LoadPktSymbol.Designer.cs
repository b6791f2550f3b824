namespace aldenor.DGM
{
    partial class FRM_melbeVik_LoadPktSymbol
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
            this.BUT_KoordDatei = new System.Windows.Forms.Button();
            this.BUT_SymTabDatei = new System.Windows.Forms.Button();
            this.LBL_KoordDatei = new System.Windows.Forms.Label();
            this.LBL_SymTabDatei = new System.Windows.Forms.Label();
            this.LV_Formate = new System.Windows.Forms.ListView();
            this.GrpB_Format = new System.Windows.Forms.GroupBox();
            this.RB_UserFormat = new System.Windows.Forms.RadioButton();
            this.RB_StdFormat = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.EDT_KzPolyEnde = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.ChkB_WithKoord = new System.Windows.Forms.CheckBox();
            this.ChkB_WithKzPoly = new System.Windows.Forms.CheckBox();
            this.ChkB_CreatePoly = new System.Windows.Forms.CheckBox();
            this.ChkB_ShowPktSymbol = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.NUD_Dezimal = new System.Windows.Forms.NumericUpDown();
            this.NUD_TextHeight = new System.Windows.Forms.NumericUpDown();
            this.NUD_Massstab = new System.Windows.Forms.NumericUpDown();
            this.NUD_Zundef = new System.Windows.Forms.NumericUpDown();
            this.EDT_Layer = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.BUT_Help = new System.Windows.Forms.Button();
            this.BUT_Cancel = new System.Windows.Forms.Button();
            this.BUT_Ok = new System.Windows.Forms.Button();
            this.dlgOpenFile = new System.Windows.Forms.OpenFileDialog();
            this.GrpB_Format.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NUD_Dezimal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NUD_TextHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NUD_Massstab)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NUD_Zundef)).BeginInit();
            this.SuspendLayout();
            // 
            // BUT_KoordDatei
            // 
            this.BUT_KoordDatei.Location = new System.Drawing.Point(12, 12);
            this.BUT_KoordDatei.Name = "BUT_KoordDatei";
            this.BUT_KoordDatei.Size = new System.Drawing.Size(136, 23);
            this.BUT_KoordDatei.TabIndex = 0;
            this.BUT_KoordDatei.Text = "Koordinatendatei";
            this.BUT_KoordDatei.UseVisualStyleBackColor = true;
            this.BUT_KoordDatei.Click += new System.EventHandler(this.BUT_KoordDatei_Click);
            // 
            // BUT_SymTabDatei
            // 
            this.BUT_SymTabDatei.Location = new System.Drawing.Point(12, 41);
            this.BUT_SymTabDatei.Name = "BUT_SymTabDatei";
            this.BUT_SymTabDatei.Size = new System.Drawing.Size(136, 23);
            this.BUT_SymTabDatei.TabIndex = 1;
            this.BUT_SymTabDatei.Text = "Datei der Symboltabelle";
            this.BUT_SymTabDatei.UseVisualStyleBackColor = true;
            this.BUT_SymTabDatei.Click += new System.EventHandler(this.BUT_SymTabDatei_Click);
            // 
            // LBL_KoordDatei
            // 
            this.LBL_KoordDatei.AutoSize = true;
            this.LBL_KoordDatei.Location = new System.Drawing.Point(163, 17);
            this.LBL_KoordDatei.Name = "LBL_KoordDatei";
            this.LBL_KoordDatei.Size = new System.Drawing.Size(35, 13);
            this.LBL_KoordDatei.TabIndex = 2;
            this.LBL_KoordDatei.Text = "label1";
            // 
            // LBL_SymTabDatei
            // 
            this.LBL_SymTabDatei.AutoSize = true;
            this.LBL_SymTabDatei.Location = new System.Drawing.Point(163, 46);
            this.LBL_SymTabDatei.Name = "LBL_SymTabDatei";
            this.LBL_SymTabDatei.Size = new System.Drawing.Size(35, 13);
            this.LBL_SymTabDatei.TabIndex = 3;
            this.LBL_SymTabDatei.Text = "label2";
            // 
            // LV_Formate
            // 
            this.LV_Formate.FullRowSelect = true;
            this.LV_Formate.GridLines = true;
            this.LV_Formate.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.LV_Formate.HideSelection = false;
            this.LV_Formate.Location = new System.Drawing.Point(15, 42);
            this.LV_Formate.MultiSelect = false;
            this.LV_Formate.Name = "LV_Formate";
            this.LV_Formate.Size = new System.Drawing.Size(450, 118);
            this.LV_Formate.TabIndex = 4;
            this.LV_Formate.UseCompatibleStateImageBehavior = false;
            this.LV_Formate.View = System.Windows.Forms.View.Details;
            this.LV_Formate.SelectedIndexChanged += new System.EventHandler(this.LV_Formate_SelectedIndexChanged);
            // 
            // GrpB_Format
            // 
            this.GrpB_Format.Controls.Add(this.RB_UserFormat);
            this.GrpB_Format.Controls.Add(this.LV_Formate);
            this.GrpB_Format.Controls.Add(this.RB_StdFormat);
            this.GrpB_Format.Location = new System.Drawing.Point(12, 70);
            this.GrpB_Format.Name = "GrpB_Format";
            this.GrpB_Format.Size = new System.Drawing.Size(481, 176);
            this.GrpB_Format.TabIndex = 5;
            this.GrpB_Format.TabStop = false;
            // 
            // RB_UserFormat
            // 
            this.RB_UserFormat.AutoSize = true;
            this.RB_UserFormat.Location = new System.Drawing.Point(127, 19);
            this.RB_UserFormat.Name = "RB_UserFormat";
            this.RB_UserFormat.Size = new System.Drawing.Size(96, 17);
            this.RB_UserFormat.TabIndex = 1;
            this.RB_UserFormat.TabStop = true;
            this.RB_UserFormat.Text = "Benutzerformat";
            this.RB_UserFormat.UseVisualStyleBackColor = true;
            this.RB_UserFormat.CheckedChanged += new System.EventHandler(this.RB_Format_CheckedChanged);
            // 
            // RB_StdFormat
            // 
            this.RB_StdFormat.AutoSize = true;
            this.RB_StdFormat.Location = new System.Drawing.Point(15, 19);
            this.RB_StdFormat.Name = "RB_StdFormat";
            this.RB_StdFormat.Size = new System.Drawing.Size(97, 17);
            this.RB_StdFormat.TabIndex = 0;
            this.RB_StdFormat.TabStop = true;
            this.RB_StdFormat.Text = "Standardformat";
            this.RB_StdFormat.UseVisualStyleBackColor = true;
            this.RB_StdFormat.CheckedChanged += new System.EventHandler(this.RB_Format_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.EDT_KzPolyEnde);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.ChkB_WithKoord);
            this.groupBox1.Controls.Add(this.ChkB_WithKzPoly);
            this.groupBox1.Controls.Add(this.ChkB_CreatePoly);
            this.groupBox1.Controls.Add(this.ChkB_ShowPktSymbol);
            this.groupBox1.Location = new System.Drawing.Point(12, 252);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(481, 124);
            this.groupBox1.TabIndex = 6;
            this.groupBox1.TabStop = false;
            // 
            // EDT_KzPolyEnde
            // 
            this.EDT_KzPolyEnde.Location = new System.Drawing.Point(203, 88);
            this.EDT_KzPolyEnde.Name = "EDT_KzPolyEnde";
            this.EDT_KzPolyEnde.Size = new System.Drawing.Size(198, 20);
            this.EDT_KzPolyEnde.TabIndex = 5;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(64, 91);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(133, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Kennung für Polygonende:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ChkB_WithKoord
            // 
            this.ChkB_WithKoord.AutoSize = true;
            this.ChkB_WithKoord.Location = new System.Drawing.Point(203, 65);
            this.ChkB_WithKoord.Name = "ChkB_WithKoord";
            this.ChkB_WithKoord.Size = new System.Drawing.Size(185, 17);
            this.ChkB_WithKoord.TabIndex = 3;
            this.ChkB_WithKoord.Text = "Ende Kennnung incl. Koordinaten";
            this.ChkB_WithKoord.UseVisualStyleBackColor = true;
            // 
            // ChkB_WithKzPoly
            // 
            this.ChkB_WithKzPoly.AutoSize = true;
            this.ChkB_WithKzPoly.Location = new System.Drawing.Point(203, 42);
            this.ChkB_WithKzPoly.Name = "ChkB_WithKzPoly";
            this.ChkB_WithKzPoly.Size = new System.Drawing.Size(165, 17);
            this.ChkB_WithKzPoly.TabIndex = 2;
            this.ChkB_WithKzPoly.Text = "mit Kennung für Polygonende";
            this.ChkB_WithKzPoly.UseVisualStyleBackColor = true;
            this.ChkB_WithKzPoly.CheckedChanged += new System.EventHandler(this.ChkB_WithKzPoly_CheckedChanged);
            // 
            // ChkB_CreatePoly
            // 
            this.ChkB_CreatePoly.AutoSize = true;
            this.ChkB_CreatePoly.Location = new System.Drawing.Point(15, 42);
            this.ChkB_CreatePoly.Name = "ChkB_CreatePoly";
            this.ChkB_CreatePoly.Size = new System.Drawing.Size(165, 17);
            this.ChkB_CreatePoly.TabIndex = 1;
            this.ChkB_CreatePoly.Text = "Punkte zu Polylinie verbinden";
            this.ChkB_CreatePoly.UseVisualStyleBackColor = true;
            this.ChkB_CreatePoly.CheckedChanged += new System.EventHandler(this.ChkB_CreatePoly_CheckedChanged);
            // 
            // ChkB_ShowPktSymbol
            // 
            this.ChkB_ShowPktSymbol.AutoSize = true;
            this.ChkB_ShowPktSymbol.Location = new System.Drawing.Point(15, 19);
            this.ChkB_ShowPktSymbol.Name = "ChkB_ShowPktSymbol";
            this.ChkB_ShowPktSymbol.Size = new System.Drawing.Size(140, 17);
            this.ChkB_ShowPktSymbol.TabIndex = 0;
            this.ChkB_ShowPktSymbol.Text = "Punktsymbole darstellen";
            this.ChkB_ShowPktSymbol.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.NUD_Dezimal);
            this.groupBox2.Controls.Add(this.NUD_TextHeight);
            this.groupBox2.Controls.Add(this.NUD_Massstab);
            this.groupBox2.Controls.Add(this.NUD_Zundef);
            this.groupBox2.Controls.Add(this.EDT_Layer);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Location = new System.Drawing.Point(12, 382);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(481, 129);
            this.groupBox2.TabIndex = 7;
            this.groupBox2.TabStop = false;
            // 
            // NUD_Dezimal
            // 
            this.NUD_Dezimal.Location = new System.Drawing.Point(305, 97);
            this.NUD_Dezimal.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.NUD_Dezimal.Name = "NUD_Dezimal";
            this.NUD_Dezimal.Size = new System.Drawing.Size(96, 20);
            this.NUD_Dezimal.TabIndex = 31;
            this.NUD_Dezimal.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // NUD_TextHeight
            // 
            this.NUD_TextHeight.DecimalPlaces = 2;
            this.NUD_TextHeight.Location = new System.Drawing.Point(203, 97);
            this.NUD_TextHeight.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.NUD_TextHeight.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
            this.NUD_TextHeight.Name = "NUD_TextHeight";
            this.NUD_TextHeight.Size = new System.Drawing.Size(96, 20);
            this.NUD_TextHeight.TabIndex = 30;
            this.NUD_TextHeight.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // NUD_Massstab
            // 
            this.NUD_Massstab.DecimalPlaces = 2;
            this.NUD_Massstab.Location = new System.Drawing.Point(203, 71);
            this.NUD_Massstab.Name = "NUD_Massstab";
            this.NUD_Massstab.Size = new System.Drawing.Size(96, 20);
            this.NUD_Massstab.TabIndex = 29;
            this.NUD_Massstab.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // NUD_Zundef
            // 
            this.NUD_Zundef.DecimalPlaces = 2;
            this.NUD_Zundef.Location = new System.Drawing.Point(203, 45);
            this.NUD_Zundef.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.NUD_Zundef.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
            this.NUD_Zundef.Name = "NUD_Zundef";
            this.NUD_Zundef.Size = new System.Drawing.Size(96, 20);
            this.NUD_Zundef.TabIndex = 28;
            this.NUD_Zundef.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // EDT_Layer
            // 
            this.EDT_Layer.Location = new System.Drawing.Point(203, 19);
            this.EDT_Layer.Name = "EDT_Layer";
            this.EDT_Layer.Size = new System.Drawing.Size(198, 20);
            this.EDT_Layer.TabIndex = 9;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 99);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(133, 13);
            this.label5.TabIndex = 8;
            this.label5.Text = "Texthöhe / Dezimalstellen:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 73);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(51, 13);
            this.label4.TabIndex = 7;
            this.label4.Text = "Maßstab:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 47);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(167, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "Z-Wert für nicht definierte Punkte:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 22);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(123, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Layer (MELBEVIK_PL_...)";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // BUT_Help
            // 
            this.BUT_Help.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.BUT_Help.Location = new System.Drawing.Point(418, 530);
            this.BUT_Help.Name = "BUT_Help";
            this.BUT_Help.Size = new System.Drawing.Size(75, 23);
            this.BUT_Help.TabIndex = 18;
            this.BUT_Help.Text = "Hilfe";
            this.BUT_Help.UseVisualStyleBackColor = true;
            this.BUT_Help.Click += new System.EventHandler(this.But_Help_Click);
            // 
            // BUT_Cancel
            // 
            this.BUT_Cancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.BUT_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BUT_Cancel.Location = new System.Drawing.Point(335, 530);
            this.BUT_Cancel.Name = "BUT_Cancel";
            this.BUT_Cancel.Size = new System.Drawing.Size(75, 23);
            this.BUT_Cancel.TabIndex = 17;
            this.BUT_Cancel.Text = "Abbrechen";
            this.BUT_Cancel.UseVisualStyleBackColor = true;
            this.BUT_Cancel.Click += new System.EventHandler(this.But_Cancel_Click);
            // 
            // BUT_Ok
            // 
            this.BUT_Ok.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.BUT_Ok.Location = new System.Drawing.Point(249, 530);
            this.BUT_Ok.Name = "BUT_Ok";
            this.BUT_Ok.Size = new System.Drawing.Size(75, 23);
            this.BUT_Ok.TabIndex = 16;
            this.BUT_Ok.Text = "OK";
            this.BUT_Ok.UseVisualStyleBackColor = true;
            this.BUT_Ok.Click += new System.EventHandler(this.But_Ok_Click);
            // 
            // dlgOpenFile
            // 
            this.dlgOpenFile.FileName = "OpenFileDialog";
            // 
            // FRM_melbeVik_LoadPktSymbol
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(506, 565);
            this.Controls.Add(this.BUT_Help);
            this.Controls.Add(this.BUT_Cancel);
            this.Controls.Add(this.BUT_Ok);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.GrpB_Format);
            this.Controls.Add(this.LBL_SymTabDatei);
            this.Controls.Add(this.LBL_KoordDatei);
            this.Controls.Add(this.BUT_SymTabDatei);
            this.Controls.Add(this.BUT_KoordDatei);
            this.Name = "FRM_melbeVik_LoadPktSymbol";
            this.Text = "melbeVik - Laden von Punkten/Linien aus Datei";
            this.GrpB_Format.ResumeLayout(false);
            this.GrpB_Format.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NUD_Dezimal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NUD_TextHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NUD_Massstab)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NUD_Zundef)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button BUT_KoordDatei;
        private System.Windows.Forms.Button BUT_SymTabDatei;
        private System.Windows.Forms.Label LBL_KoordDatei;
        private System.Windows.Forms.Label LBL_SymTabDatei;
        private System.Windows.Forms.ListView LV_Formate;
        private System.Windows.Forms.GroupBox GrpB_Format;
        private System.Windows.Forms.RadioButton RB_UserFormat;
        private System.Windows.Forms.RadioButton RB_StdFormat;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox ChkB_WithKoord;
        private System.Windows.Forms.CheckBox ChkB_WithKzPoly;
        private System.Windows.Forms.CheckBox ChkB_CreatePoly;
        private System.Windows.Forms.CheckBox ChkB_ShowPktSymbol;
        private System.Windows.Forms.TextBox EDT_KzPolyEnde;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox EDT_Layer;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown NUD_Dezimal;
        private System.Windows.Forms.NumericUpDown NUD_TextHeight;
        private System.Windows.Forms.NumericUpDown NUD_Massstab;
        private System.Windows.Forms.NumericUpDown NUD_Zundef;
        private System.Windows.Forms.Button BUT_Help;
        private System.Windows.Forms.Button BUT_Cancel;
        private System.Windows.Forms.Button BUT_Ok;
        private System.Windows.Forms.OpenFileDialog dlgOpenFile;
    }
}
