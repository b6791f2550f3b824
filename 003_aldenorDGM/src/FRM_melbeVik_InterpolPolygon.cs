/*
 * A modal dialog that edits a CL_melbeVik_Parameter_InterPolPoly object in place. The constructor
 * copies the object's fields into the radio buttons, number boxes and checkbox, and shows the
 * given Z range with three decimals (for example, 12.3456 becomes 12.346). Only But_Ok_Click
 * writes the control states back into that same object, so after Cancel the object keeps its old
 * values. The caller reads the result through InterpolationsParameter.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using aldenor.DGM.Properties;

namespace aldenor.DGM
{
    /// <summary>
    /// Dialog zum Interpolieren der Polygonhöhen
    /// </summary>
    public class FRM_melbeVik_InterpolPolygon : System.Windows.Forms.Form
    {
    #region private Data
        //--------------------------------------------------------------------
        // private Data
        //--------------------------------------------------------------------
        private CL_melbeVik_App                   m_clApp;            // Basisklasse DGM
        /// <summary>
        /// Shared with the caller and changed directly, so the caller's own reference sees every
        /// change made on OK.
        /// </summary>
        private CL_melbeVik_Parameter_InterPolPoly     m_clInterpolParam;             // Interpolations-Parameter
        #endregion

    #region Controls
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox GrpB_Operation;
        private System.Windows.Forms.RadioButton RB_SubFromZ;
        private System.Windows.Forms.RadioButton RB_AddToZ;
        private System.Windows.Forms.RadioButton RB_IntpolZ;
        private System.Windows.Forms.GroupBox GrpB_PolyPnts;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.RadioButton RB_AddPntsStep;
        private System.Windows.Forms.RadioButton RB_AddNoPnts;
        private System.Windows.Forms.RadioButton RB_StdAddPnts;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label LBL_ZMinMax;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown NUD_Zundef;
        private System.Windows.Forms.NumericUpDown NUD_Z_Scale;
        private System.Windows.Forms.NumericUpDown NUD_Step;
        private System.Windows.Forms.Button But_Help;
        private System.Windows.Forms.Button But_Cancel;
        private System.Windows.Forms.Button But_Ok;
        private System.Windows.Forms.CheckBox ChkB_DelPoly;
        #endregion


        /// <summary>
        /// Konstruktor
        /// </summary>
        public FRM_melbeVik_InterpolPolygon(CL_melbeVik_App clApp, double dZmin, double dZmax,
                                                        CL_melbeVik_Parameter_InterPolPoly clInterpolParam)
        {
            // Must run first, because every control field stays null until it is created here.
            this.InitializeComponent();

            m_clApp = clApp;
            m_clInterpolParam = clInterpolParam;

            // Starts disabled. Setting RB_AddPntsStep.Checked further down raises
            // RB_AddPntsStep_CheckedChanged, which enables the box again.
            NUD_Step.Enabled = false;

            // Any value other than AddToZ or SubFromZ checks the interpolate button, which OK maps
            // back to PunktHoehe.
            switch ( m_clInterpolParam.m_eInterpolieren )
            {
                case eInterpolieren.AddToZ:
                    RB_AddToZ.Checked = true;
                    break;
                case eInterpolieren.SubFromZ:
                    RB_SubFromZ.Checked = true;
                    break;
                default:
                    RB_IntpolZ.Checked = true;
                    break;
            }

            // A value that matches none of the three cases leaves this group with no button
            // checked. OK then stores Aequidistant through its last else.
            switch ( m_clInterpolParam.m_eExtendPoints )
            {
                case eExtendProfilePoly.No:
                    RB_AddNoPnts.Checked = true;
                    break;

                case eExtendProfilePoly.Standard:
                    RB_StdAddPnts.Checked = true;
                    break;

                case eExtendProfilePoly.Aequidistant:
                    RB_AddPntsStep.Checked = true;
                    break;
            }

            // NumericUpDown.Value throws if the value lies outside Minimum/Maximum (Zundef
            // ±100000, scale ±10000, step 0 to 1000). The cast to decimal throws for NaN or
            // infinity.
            NUD_Zundef.Value    = (decimal)m_clInterpolParam.m_dZundef;
            NUD_Z_Scale.Value   = (decimal)m_clInterpolParam.m_dScale;
            NUD_Step.Value      = (decimal)m_clInterpolParam.m_dStep;
            ChkB_DelPoly.Checked = m_clInterpolParam.m_bDeleteOrgPoly;
            //----------------------------------------------------------------
            LBL_ZMinMax.Text = String.Format("{0:F3} / {1:F3}",
                                              dZmin, dZmax);
            }

        /// <summary>
        ///  InterpolationsParameter -- Get-Eigenschaft für Interpolations-Parameter
        /// </summary>
        public CL_melbeVik_Parameter_InterPolPoly InterpolationsParameter
        {
            // Returns the same instance that was passed to the constructor, not a copy.
            get { return m_clInterpolParam; }
        }
        //------------------------------------------------------------------------------
        // Ereignisprozeduren
        //------------------------------------------------------------------------------
        private void 
                    But_Ok_Click(object sender, System.EventArgs e)
        {
            // Each final else also covers the case where no button in the group is checked.
            if ( RB_AddToZ.Checked )            m_clInterpolParam.m_eInterpolieren = eInterpolieren.AddToZ;
            else if ( RB_SubFromZ.Checked )     m_clInterpolParam.m_eInterpolieren = eInterpolieren.SubFromZ;
            else                                m_clInterpolParam.m_eInterpolieren = eInterpolieren.PunktHoehe;

            if (RB_AddNoPnts.Checked)           m_clInterpolParam.m_eExtendPoints = eExtendProfilePoly.No;
            else if ( RB_StdAddPnts.Checked)    m_clInterpolParam.m_eExtendPoints = eExtendProfilePoly.Standard;
            else                                m_clInterpolParam.m_eExtendPoints = eExtendProfilePoly.Aequidistant;

            // The step value is written even when its box is disabled, so an unused step keeps the
            // loaded value.
            m_clInterpolParam.m_dZundef  = (double)NUD_Zundef.Value;
            m_clInterpolParam.m_dScale   = (double)NUD_Z_Scale.Value;
            m_clInterpolParam.m_dStep    = (double)NUD_Step.Value;
            m_clInterpolParam.m_bDeleteOrgPoly = ChkB_DelPoly.Checked;

            // For a modal dialog this value becomes the result of ShowDialog.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        //------------------------------------------------------------------------------
        private void 
                    But_Cancel_Click(object sender, System.EventArgs e)
        {
            // But_Cancel is also the form's CancelButton, so pressing Esc runs this handler too.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        //------------------------------------------------------------------------------
        private void 
                    But_Help_Click(object sender, System.EventArgs e)
        {
            // Opens the application's help file at the topic named in the resource string.
            Help.ShowHelp(this, CL_melbeVik_App.HelpFile, HelpNavigator.Topic, 
                                melbeVikRes.HELP_IntpolKooFile );

        }

        //------------------------------------------------------------------------------
        private void 
            RB_AddPntsStep_CheckedChanged(object sender, EventArgs e)
        {
            // Picking another button in the group unchecks this one, which raises the event again
            // and disables the step box.
            NUD_Step.Enabled = RB_AddPntsStep.Checked;
        }

        //------------------------------------------------------------------------------
        protected override void Dispose(bool disposing)
        {
            // The disposing flag is false when called from the finalizer, so the components
            // container is released only on an explicit Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Enter triggers OK through AcceptButton. In the Minimum arrays, the last int sets the
        /// decimal sign bit, which gives -100000 and -10000. NUD_Step has no Minimum set, so it
        /// keeps the default of 0.
        /// </summary>
        private void InitializeComponent()
        {
            this.GrpB_Operation = new System.Windows.Forms.GroupBox();
            this.RB_SubFromZ = new System.Windows.Forms.RadioButton();
            this.RB_AddToZ = new System.Windows.Forms.RadioButton();
            this.RB_IntpolZ = new System.Windows.Forms.RadioButton();
            this.GrpB_PolyPnts = new System.Windows.Forms.GroupBox();
            this.NUD_Step = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.RB_AddPntsStep = new System.Windows.Forms.RadioButton();
            this.RB_AddNoPnts = new System.Windows.Forms.RadioButton();
            this.RB_StdAddPnts = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.LBL_ZMinMax = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.NUD_Zundef = new System.Windows.Forms.NumericUpDown();
            this.NUD_Z_Scale = new System.Windows.Forms.NumericUpDown();
            this.But_Help = new System.Windows.Forms.Button();
            this.But_Cancel = new System.Windows.Forms.Button();
            this.But_Ok = new System.Windows.Forms.Button();
            this.ChkB_DelPoly = new System.Windows.Forms.CheckBox();
            this.GrpB_Operation.SuspendLayout();
            this.GrpB_PolyPnts.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NUD_Step)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NUD_Zundef)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NUD_Z_Scale)).BeginInit();
            this.SuspendLayout();
            // 
            // GrpB_Operation
            // 
            this.GrpB_Operation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.GrpB_Operation.Controls.Add(this.RB_SubFromZ);
            this.GrpB_Operation.Controls.Add(this.RB_AddToZ);
            this.GrpB_Operation.Controls.Add(this.RB_IntpolZ);
            this.GrpB_Operation.Location = new System.Drawing.Point(12, 12);
            this.GrpB_Operation.Name = "GrpB_Operation";
            this.GrpB_Operation.Size = new System.Drawing.Size(290, 108);
            this.GrpB_Operation.TabIndex = 0;
            this.GrpB_Operation.TabStop = false;
            this.GrpB_Operation.Text = "Operation";
            // 
            // RB_SubFromZ
            // 
            this.RB_SubFromZ.AutoSize = true;
            this.RB_SubFromZ.Location = new System.Drawing.Point(15, 74);
            this.RB_SubFromZ.Name = "RB_SubFromZ";
            this.RB_SubFromZ.Size = new System.Drawing.Size(233, 17);
            this.RB_SubFromZ.TabIndex = 2;
            this.RB_SubFromZ.TabStop = true;
            this.RB_SubFromZ.Text = "interp. Wert von Höhe (Z-Wert) subtrahieren";
            this.RB_SubFromZ.UseVisualStyleBackColor = true;
            // 
            // RB_AddToZ
            // 
            this.RB_AddToZ.AutoSize = true;
            this.RB_AddToZ.Location = new System.Drawing.Point(15, 51);
            this.RB_AddToZ.Name = "RB_AddToZ";
            this.RB_AddToZ.Size = new System.Drawing.Size(209, 17);
            this.RB_AddToZ.TabIndex = 1;
            this.RB_AddToZ.TabStop = true;
            this.RB_AddToZ.Text = "interp. Wert zu Höhe (Z-Wert) addieren";
            this.RB_AddToZ.UseVisualStyleBackColor = true;
            // 
            // RB_IntpolZ
            // 
            this.RB_IntpolZ.AutoSize = true;
            this.RB_IntpolZ.Location = new System.Drawing.Point(15, 28);
            this.RB_IntpolZ.Name = "RB_IntpolZ";
            this.RB_IntpolZ.Size = new System.Drawing.Size(153, 17);
            this.RB_IntpolZ.TabIndex = 0;
            this.RB_IntpolZ.TabStop = true;
            this.RB_IntpolZ.Text = "Höhe (Z-Wert) interpolieren";
            this.RB_IntpolZ.UseVisualStyleBackColor = true;
            // 
            // GrpB_PolyPnts
            // 
            this.GrpB_PolyPnts.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.GrpB_PolyPnts.Controls.Add(this.NUD_Step);
            this.GrpB_PolyPnts.Controls.Add(this.label5);
            this.GrpB_PolyPnts.Controls.Add(this.RB_AddPntsStep);
            this.GrpB_PolyPnts.Controls.Add(this.RB_AddNoPnts);
            this.GrpB_PolyPnts.Controls.Add(this.RB_StdAddPnts);
            this.GrpB_PolyPnts.Location = new System.Drawing.Point(12, 237);
            this.GrpB_PolyPnts.Name = "GrpB_PolyPnts";
            this.GrpB_PolyPnts.Size = new System.Drawing.Size(290, 128);
            this.GrpB_PolyPnts.TabIndex = 3;
            this.GrpB_PolyPnts.TabStop = false;
            this.GrpB_PolyPnts.Text = "Behandlung der Polygonpunkte";
            // 
            // NUD_Step
            // 
            this.NUD_Step.DecimalPlaces = 2;
            this.NUD_Step.Location = new System.Drawing.Point(126, 101);
            this.NUD_Step.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.NUD_Step.Name = "NUD_Step";
            this.NUD_Step.Size = new System.Drawing.Size(89, 20);
            this.NUD_Step.TabIndex = 10;
            this.NUD_Step.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(33, 103);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(76, 13);
            this.label5.TabIndex = 8;
            this.label5.Text = "Punktabstand:";
            // 
            // RB_AddPntsStep
            // 
            this.RB_AddPntsStep.AutoSize = true;
            this.RB_AddPntsStep.Location = new System.Drawing.Point(15, 74);
            this.RB_AddPntsStep.Name = "RB_AddPntsStep";
            this.RB_AddPntsStep.Size = new System.Drawing.Size(214, 17);
            this.RB_AddPntsStep.TabIndex = 2;
            this.RB_AddPntsStep.TabStop = true;
            this.RB_AddPntsStep.Text = "Punkte mit äquidist. Abstand hinzufügen";
            this.RB_AddPntsStep.UseVisualStyleBackColor = true;
            this.RB_AddPntsStep.CheckedChanged += new System.EventHandler(this.RB_AddPntsStep_CheckedChanged);
            // 
            // RB_AddNoPnts
            // 
            this.RB_AddNoPnts.AutoSize = true;
            this.RB_AddNoPnts.Location = new System.Drawing.Point(15, 51);
            this.RB_AddNoPnts.Name = "RB_AddNoPnts";
            this.RB_AddNoPnts.Size = new System.Drawing.Size(143, 17);
            this.RB_AddNoPnts.TabIndex = 1;
            this.RB_AddNoPnts.TabStop = true;
            this.RB_AddNoPnts.Text = "keine Punkte hinzufügen";
            this.RB_AddNoPnts.UseVisualStyleBackColor = true;
            // 
            // RB_StdAddPnts
            // 
            this.RB_StdAddPnts.AutoSize = true;
            this.RB_StdAddPnts.Location = new System.Drawing.Point(15, 28);
            this.RB_StdAddPnts.Name = "RB_StdAddPnts";
            this.RB_StdAddPnts.Size = new System.Drawing.Size(229, 17);
            this.RB_StdAddPnts.TabIndex = 0;
            this.RB_StdAddPnts.TabStop = true;
            this.RB_StdAddPnts.Text = "Standard (DGM-Punkte autom. hinzufügen)";
            this.RB_StdAddPnts.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 140);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(60, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Z min/max:";
            // 
            // LBL_ZMinMax
            // 
            this.LBL_ZMinMax.AutoSize = true;
            this.LBL_ZMinMax.Location = new System.Drawing.Point(195, 140);
            this.LBL_ZMinMax.Name = "LBL_ZMinMax";
            this.LBL_ZMinMax.Size = new System.Drawing.Size(60, 13);
            this.LBL_ZMinMax.TabIndex = 5;
            this.LBL_ZMinMax.Text = "Z min/max:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 174);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(180, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "Wert für nicht interpolierbare Punkte:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 202);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(92, 13);
            this.label4.TabIndex = 7;
            this.label4.Text = "Skalierungsfaktor:";
            // 
            // NUD_Zundef
            // 
            this.NUD_Zundef.DecimalPlaces = 2;
            this.NUD_Zundef.Location = new System.Drawing.Point(198, 172);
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
            this.NUD_Zundef.Size = new System.Drawing.Size(104, 20);
            this.NUD_Zundef.TabIndex = 8;
            this.NUD_Zundef.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // NUD_Z_Scale
            // 
            this.NUD_Z_Scale.DecimalPlaces = 4;
            this.NUD_Z_Scale.Location = new System.Drawing.Point(198, 200);
            this.NUD_Z_Scale.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.NUD_Z_Scale.Minimum = new decimal(new int[] {
            10000,
            0,
            0,
            -2147483648});
            this.NUD_Z_Scale.Name = "NUD_Z_Scale";
            this.NUD_Z_Scale.Size = new System.Drawing.Size(104, 20);
            this.NUD_Z_Scale.TabIndex = 9;
            this.NUD_Z_Scale.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // But_Help
            // 
            this.But_Help.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.But_Help.Location = new System.Drawing.Point(227, 406);
            this.But_Help.Name = "But_Help";
            this.But_Help.Size = new System.Drawing.Size(75, 23);
            this.But_Help.TabIndex = 12;
            this.But_Help.Text = "Hilfe";
            this.But_Help.UseVisualStyleBackColor = true;
            this.But_Help.Click += new System.EventHandler(this.But_Help_Click);
            // 
            // But_Cancel
            // 
            this.But_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.But_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.But_Cancel.Location = new System.Drawing.Point(144, 406);
            this.But_Cancel.Name = "But_Cancel";
            this.But_Cancel.Size = new System.Drawing.Size(75, 23);
            this.But_Cancel.TabIndex = 11;
            this.But_Cancel.Text = "Abbrechen";
            this.But_Cancel.UseVisualStyleBackColor = true;
            this.But_Cancel.Click += new System.EventHandler(this.But_Cancel_Click);
            // 
            // But_Ok
            // 
            this.But_Ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.But_Ok.Location = new System.Drawing.Point(58, 406);
            this.But_Ok.Name = "But_Ok";
            this.But_Ok.Size = new System.Drawing.Size(75, 23);
            this.But_Ok.TabIndex = 10;
            this.But_Ok.Text = "OK";
            this.But_Ok.UseVisualStyleBackColor = true;
            this.But_Ok.Click += new System.EventHandler(this.But_Ok_Click);
            // 
            // ChkB_DelPoly
            // 
            this.ChkB_DelPoly.AutoSize = true;
            this.ChkB_DelPoly.Location = new System.Drawing.Point(12, 371);
            this.ChkB_DelPoly.Name = "ChkB_DelPoly";
            this.ChkB_DelPoly.Size = new System.Drawing.Size(130, 17);
            this.ChkB_DelPoly.TabIndex = 13;
            this.ChkB_DelPoly.Text = "alte Polylinien löschen";
            this.ChkB_DelPoly.UseVisualStyleBackColor = true;
            // 
            // FRM_melbeVik_InterpolPolygon
            // 
            this.AcceptButton = this.But_Ok;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.But_Cancel;
            this.ClientSize = new System.Drawing.Size(315, 442);
            this.Controls.Add(this.ChkB_DelPoly);
            this.Controls.Add(this.But_Help);
            this.Controls.Add(this.But_Cancel);
            this.Controls.Add(this.But_Ok);
            this.Controls.Add(this.NUD_Z_Scale);
            this.Controls.Add(this.NUD_Zundef);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.LBL_ZMinMax);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.GrpB_PolyPnts);
            this.Controls.Add(this.GrpB_Operation);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FRM_melbeVik_InterpolPolygon";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "melbeVik - Polygonhöhen interpolieren";
            this.GrpB_Operation.ResumeLayout(false);
            this.GrpB_Operation.PerformLayout();
            this.GrpB_PolyPnts.ResumeLayout(false);
            this.GrpB_PolyPnts.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NUD_Step)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NUD_Zundef)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NUD_Z_Scale)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
