/*
 * A modal Windows Forms dialog that edits the settings for offsetting a 3D polyline, working on
 * one of two parameter objects depending on which constructor was called. Each constructor copies
 * that object's values into the controls and shows or hides the generalize and thinning options.
 * The OK handler writes the control values back into the same object, sets DialogResult to OK and
 * closes; Cancel changes nothing. The color index box and the color button are kept matched
 * through the drawing document's palette, so the DGM object passed in must carry a document. After
 * ShowDialog returns, callers read the edited object through BoeschParameter or OffsetParameter,
 * and the plot flags through PlotHilfslinien and PlotPolygon.
 */
using System;
using System.ComponentModel;
using System.Drawing;

using aldenor.VDRAW;
using aldenor.DGM_VD.Properties;

using VectorDraw.Geometry;
using VectorDraw.Professional.Command;
using VectorDraw.Professional.Dialogs;
using VectorDraw.Professional.Constants;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Serialize;
using VectorDraw.Professional.ActionUtilities;

using aldenor.DGM;


using System.Windows.Forms;


namespace aldenor.DGM_VD
{
    /// <summary>
    /// Summary description for Frm_melbeVik_Poly3D_Versetzen.
    /// </summary>
    public class Frm_melbeVik_Poly3D_Versetzen : System.Windows.Forms.Form
    {
        /// <summary>
        /// Set only by the first constructor and null otherwise; BUT_Ok_Click writes to it only
        /// when m_bDoOffsetParameter is false.
        /// </summary>
        CL_melbeVik_BoeschParameter m_clParameter;
        /// <summary>
        /// Set only by the second constructor and null otherwise.
        /// </summary>
        CL_aldenorPolyOffsetParameter m_clOffsetParameter;
        CL_dorvoVioRAW m_clDgm;
        /// <summary>
        /// Mode flag that decides which parameter object BUT_Ok_Click fills and which optional
        /// controls were shown.
        /// </summary>
        bool m_bDoOffsetParameter;

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.NumericUpDown NUD_Distance;
        private System.Windows.Forms.NumericUpDown NUD_PointDist;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox ChkB_DrawTempPoly;
        private System.Windows.Forms.CheckBox ChkB_DrawHelpLines;
        private System.Windows.Forms.CheckBox ChkB_Links;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button BUT_Help;
        private System.Windows.Forms.Button BUT_Cancel;
        private System.Windows.Forms.Button BUT_Ok;
        private System.Windows.Forms.TextBox EDT_Layer;
        private System.Windows.Forms.NumericUpDown NUD_Color;
        private System.Windows.Forms.Button BUT_Color;
        private System.Windows.Forms.Label label6;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown NUD_DistanceVertical;

        public Frm_melbeVik_Poly3D_Versetzen(CL_dorvoVioRAW clDgm, CL_melbeVik_BoeschParameter clParameter)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // The object is held by reference and edited in place on OK, so the caller sees the
            // changes in its own instance.
            m_clParameter = clParameter;
            m_clDgm = clDgm;
            m_bDoOffsetParameter = false;

            // Each Value assignment must fall within the control's designer Minimum and Maximum,
            // or NumericUpDown throws ArgumentOutOfRangeException.
            NUD_Distance.Value = (decimal)m_clParameter.m_dBreite;
            // This parameter object has no vertical offset, so the box is disabled and keeps its
            // designer value, which OK ignores in this mode.
            NUD_DistanceVertical.Enabled = false;
            NUD_PointDist.Value = (decimal)m_clParameter.m_dStep;
            ChkB_Links.Checked = m_clParameter.m_bDoLinksVomPolygon;
            ChkB_DrawHelpLines.Checked = m_clParameter.m_bPlotHilfslinien;
            ChkB_DrawTempPoly.Checked = m_clParameter.m_bPlotPolygon;
            EDT_Layer.Text = m_clParameter.m_csLayer;

            NUD_Color.Value = (decimal)m_clParameter.m_nFarbe;
            // Called directly because setting Value raises ValueChanged only when the value
            // differs from the current one; without it the button could keep its default color.
            NUD_ColorChanged(BUT_Color, NUD_Color);

            // BUT_Ok_Click reads none of these controls in this mode, so they are hidden.
            ChkB_Generalisieren.Visible = false;
            LBL_Ausduennen.Visible = false;
            RB_Ausduennen_None.Visible = false;
            RB_Ausduennen_2D.Visible = false;
            RB_Ausduennen_3D.Visible = false;
        }

        public Frm_melbeVik_Poly3D_Versetzen(CL_dorvoVioRAW clDgm, CL_aldenorPolyOffsetParameter clParameter)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            m_clOffsetParameter = clParameter;
            m_clDgm = clDgm;
            m_bDoOffsetParameter = true;

            // Here the vertical box stays enabled as set in the designer, and OK stores its value.
            NUD_Distance.Value = (decimal)m_clOffsetParameter.m_dHorizDist;
            NUD_DistanceVertical.Value = (decimal)m_clOffsetParameter.m_dVertDist;
            NUD_PointDist.Value = (decimal)m_clOffsetParameter.m_dStep;
            ChkB_Links.Checked = m_clOffsetParameter.m_bDoLinksVomPolygon;
            // The plot checkboxes start cleared; OK does not store them in this mode, but
            // PlotHilfslinien and PlotPolygon still return their state.
            ChkB_DrawHelpLines.Checked = false;
            ChkB_DrawTempPoly.Checked = false;
            EDT_Layer.Text = m_clOffsetParameter.m_csLayer;

            NUD_Color.Value = (decimal)m_clOffsetParameter.m_nColorIndex;
            NUD_ColorChanged(BUT_Color, NUD_Color);

            ChkB_Generalisieren.Visible = true;
            LBL_Ausduennen.Visible = true;
            RB_Ausduennen_None.Visible = true;
            RB_Ausduennen_2D.Visible = true;
            RB_Ausduennen_3D.Visible = true;

            ChkB_Generalisieren.Checked = m_clOffsetParameter.m_bGeneralisieren;
            // If the stored enum matches none of the three cases, no radio button is checked, and
            // OK then stores _3D through its final else branch.
            RB_Ausduennen_None.Checked = (m_clOffsetParameter.m_eAusduennen == CL_aldenorPolyOffsetParameter.eAusduennen.NONE);
            RB_Ausduennen_2D.Checked = (m_clOffsetParameter.m_eAusduennen == CL_aldenorPolyOffsetParameter.eAusduennen._2D);
            RB_Ausduennen_3D.Checked = (m_clOffsetParameter.m_eAusduennen == CL_aldenorPolyOffsetParameter.eAusduennen._3D);
        }

        /// <summary>
        /// neu 05.07.2002
        /// </summary>
        public CL_melbeVik_BoeschParameter BoeschParameter => m_clParameter;

        /// <summary>
        /// neu 20.08.2004
        /// </summary>
        public CL_aldenorPolyOffsetParameter OffsetParameter => m_clOffsetParameter;

        /// <summary>
        /// Reads the checkbox itself, not a parameter field; it remains readable after ShowDialog
        /// returns because closing a modal form does not dispose it.
        /// </summary>
        public bool PlotHilfslinien => ChkB_DrawHelpLines.Checked;

        public bool PlotPolygon => ChkB_DrawTempPoly.Checked;

        private void BUT_Ok_Click(object sender, System.EventArgs e)
        {
            if (m_bDoOffsetParameter)
            {
                m_clOffsetParameter.m_dHorizDist = (double)NUD_Distance.Value;
                m_clOffsetParameter.m_dVertDist = (double)NUD_DistanceVertical.Value;
                m_clOffsetParameter.m_dStep = (double)NUD_PointDist.Value;
                m_clOffsetParameter.m_bDoLinksVomPolygon = ChkB_Links.Checked;
                // Trimmed so that stray spaces typed around the layer name are not stored.
                m_clOffsetParameter.m_csLayer = EDT_Layer.Text.Trim();
                m_clOffsetParameter.m_nColorIndex = (int)NUD_Color.Value;
                m_clOffsetParameter.m_bGeneralisieren = ChkB_Generalisieren.Checked;
                if (RB_Ausduennen_None.Checked == true)
                    m_clOffsetParameter.m_eAusduennen = CL_aldenorPolyOffsetParameter.eAusduennen.NONE;
                else if (RB_Ausduennen_2D.Checked == true)
                    m_clOffsetParameter.m_eAusduennen = CL_aldenorPolyOffsetParameter.eAusduennen._2D;
                else
                    m_clOffsetParameter.m_eAusduennen = CL_aldenorPolyOffsetParameter.eAusduennen._3D;
            }
            else
            {
                m_clParameter.m_dBreite = (double)NUD_Distance.Value;
                m_clParameter.m_dStep = (double)NUD_PointDist.Value;
                m_clParameter.m_bDoLinksVomPolygon = ChkB_Links.Checked;
                m_clParameter.m_bPlotHilfslinien = ChkB_DrawHelpLines.Checked;
                m_clParameter.m_bPlotPolygon = ChkB_DrawTempPoly.Checked;
                m_clParameter.m_csLayer = EDT_Layer.Text.Trim();
                m_clParameter.m_nFarbe = (int)NUD_Color.Value;
            }

            // Setting DialogResult is what makes ShowDialog return OK to the caller.
            this.DialogResult = DialogResult.OK;
            Close();
        }

        private void BUT_Cancel_Click(object sender, System.EventArgs e)
        {
            // The designer also assigns this form's CancelButton, so pressing Escape runs this
            // handler as well.
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        private void BUT_Help_Click(object sender, System.EventArgs e)
        {
            // Opens a fixed topic of the application help file, whatever the mode.
            Help.ShowHelp(this, CL_melbeVik_App.HelpFile, HelpNavigator.Topic, dorvoVioRes.IDH_HLP_33515);
        }

        /// <summary>
        /// Seeds a vdColor with the document palette and the button's current color, then lets the
        /// VectorDraw color dialog edit it.
        /// </summary>
        private void SelectColor(System.Windows.Forms.Button BUT_Color, System.Windows.Forms.NumericUpDown NUD_Color)
        {
            vdColor vdc = new vdColor();
            vdc.Palette = m_clDgm.m_clVdDocument.Palette;
            vdc.SystemColor = BUT_Color.BackColor;

            Form fr = new frmColor(vdc);
            fr.ShowDialog(this);
            if (fr.DialogResult == DialogResult.OK)
                BUT_Color.BackColor = vdc.SystemColor;

            // Runs whether or not the dialog returned OK; changing the index raises
            // NUD_Color_ValueChanged, which repaints the button from the index.
            NUD_Color.Value = (decimal)vdc.ColorIndex;
        }

        /// <summary>
        /// Turns the numeric color index into a display color through the document palette, so the
        /// button shows what that index means in the drawing.
        /// </summary>
        private void NUD_ColorChanged(System.Windows.Forms.Button BUT_Color, System.Windows.Forms.NumericUpDown NUD_Color)
        {
            vdColor vdc = new vdColor();
            vdc.Palette = m_clDgm.m_clVdDocument.Palette;
            // NUD_Color has no decimal places and a maximum that fits in a short, so this cast
            // does not overflow.
            vdc.ColorIndex = (short)NUD_Color.Value;
            BUT_Color.BackColor = vdc.SystemColor;
        }

        private void BUT_Color_Click(object sender, System.EventArgs e)
        {
            SelectColor(BUT_Color, NUD_Color);
        }

        private void NUD_Color_ValueChanged(object sender, System.EventArgs e)
        {
            NUD_ColorChanged(BUT_Color, NUD_Color);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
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
            this.label4 = new System.Windows.Forms.Label();
            this.NUD_DistanceVertical = new System.Windows.Forms.NumericUpDown();
            this.NUD_Distance = new System.Windows.Forms.NumericUpDown();
            this.NUD_PointDist = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.ChkB_DrawTempPoly = new System.Windows.Forms.CheckBox();
            this.ChkB_DrawHelpLines = new System.Windows.Forms.CheckBox();
            this.ChkB_Links = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.BUT_Help = new System.Windows.Forms.Button();
            this.BUT_Cancel = new System.Windows.Forms.Button();
            this.BUT_Ok = new System.Windows.Forms.Button();
            this.EDT_Layer = new System.Windows.Forms.TextBox();
            this.NUD_Color = new System.Windows.Forms.NumericUpDown();
            this.BUT_Color = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.LBL_Ausduennen = new System.Windows.Forms.Label();
            this.RB_Ausduennen_None = new System.Windows.Forms.RadioButton();
            this.RB_Ausduennen_2D = new System.Windows.Forms.RadioButton();
            this.RB_Ausduennen_3D = new System.Windows.Forms.RadioButton();
            this.ChkB_Generalisieren = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NUD_DistanceVertical)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NUD_Distance)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NUD_PointDist)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NUD_Color)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.ChkB_Generalisieren);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.NUD_DistanceVertical);
            this.groupBox1.Controls.Add(this.NUD_Distance);
            this.groupBox1.Controls.Add(this.NUD_PointDist);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(200, 132);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 47);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(73, 13);
            this.label4.TabIndex = 5;
            this.label4.Text = "vert. Abstand:";
            // 
            // NUD_DistanceVertical
            // 
            this.NUD_DistanceVertical.DecimalPlaces = 3;
            this.NUD_DistanceVertical.Location = new System.Drawing.Point(116, 45);
            this.NUD_DistanceVertical.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.NUD_DistanceVertical.Minimum = new decimal(new int[] {
            1000,
            0,
            0,
            -2147483648});
            this.NUD_DistanceVertical.Name = "NUD_DistanceVertical";
            this.NUD_DistanceVertical.Size = new System.Drawing.Size(78, 20);
            this.NUD_DistanceVertical.TabIndex = 4;
            this.NUD_DistanceVertical.Value = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            // 
            // NUD_Distance
            // 
            this.NUD_Distance.DecimalPlaces = 3;
            this.NUD_Distance.Location = new System.Drawing.Point(116, 19);
            this.NUD_Distance.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.NUD_Distance.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.NUD_Distance.Name = "NUD_Distance";
            this.NUD_Distance.Size = new System.Drawing.Size(78, 20);
            this.NUD_Distance.TabIndex = 3;
            this.NUD_Distance.Value = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            // 
            // NUD_PointDist
            // 
            this.NUD_PointDist.DecimalPlaces = 2;
            this.NUD_PointDist.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.NUD_PointDist.Location = new System.Drawing.Point(116, 71);
            this.NUD_PointDist.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.NUD_PointDist.Name = "NUD_PointDist";
            this.NUD_PointDist.Size = new System.Drawing.Size(78, 20);
            this.NUD_PointDist.TabIndex = 2;
            this.NUD_PointDist.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 73);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(101, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "max. Punktabstand:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(77, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "horiz. Abstand:";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.RB_Ausduennen_3D);
            this.groupBox2.Controls.Add(this.RB_Ausduennen_2D);
            this.groupBox2.Controls.Add(this.RB_Ausduennen_None);
            this.groupBox2.Controls.Add(this.LBL_Ausduennen);
            this.groupBox2.Controls.Add(this.ChkB_DrawTempPoly);
            this.groupBox2.Controls.Add(this.ChkB_DrawHelpLines);
            this.groupBox2.Controls.Add(this.ChkB_Links);
            this.groupBox2.Location = new System.Drawing.Point(218, 12);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(184, 132);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            // 
            // ChkB_DrawTempPoly
            // 
            this.ChkB_DrawTempPoly.AutoSize = true;
            this.ChkB_DrawTempPoly.Location = new System.Drawing.Point(6, 63);
            this.ChkB_DrawTempPoly.Name = "ChkB_DrawTempPoly";
            this.ChkB_DrawTempPoly.Size = new System.Drawing.Size(166, 17);
            this.ChkB_DrawTempPoly.TabIndex = 2;
            this.ChkB_DrawTempPoly.Text = "verdichtete Polylinie zeichnen";
            this.ChkB_DrawTempPoly.UseVisualStyleBackColor = true;
            // 
            // ChkB_DrawHelpLines
            // 
            this.ChkB_DrawHelpLines.AutoSize = true;
            this.ChkB_DrawHelpLines.Location = new System.Drawing.Point(6, 40);
            this.ChkB_DrawHelpLines.Name = "ChkB_DrawHelpLines";
            this.ChkB_DrawHelpLines.Size = new System.Drawing.Size(116, 17);
            this.ChkB_DrawHelpLines.TabIndex = 1;
            this.ChkB_DrawHelpLines.Text = "Hilfslinien zeichnen";
            this.ChkB_DrawHelpLines.UseVisualStyleBackColor = true;
            // 
            // ChkB_Links
            // 
            this.ChkB_Links.AutoSize = true;
            this.ChkB_Links.Location = new System.Drawing.Point(6, 17);
            this.ChkB_Links.Name = "ChkB_Links";
            this.ChkB_Links.Size = new System.Drawing.Size(111, 17);
            this.ChkB_Links.TabIndex = 0;
            this.ChkB_Links.Text = "links vom Polygon";
            this.ChkB_Links.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(18, 164);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(36, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "Layer:";
            // 
            // BUT_Help
            // 
            this.BUT_Help.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BUT_Help.Location = new System.Drawing.Point(335, 225);
            this.BUT_Help.Name = "BUT_Help";
            this.BUT_Help.Size = new System.Drawing.Size(75, 23);
            this.BUT_Help.TabIndex = 12;
            this.BUT_Help.Text = "Hilfe";
            this.BUT_Help.UseVisualStyleBackColor = true;
            this.BUT_Help.Click += new System.EventHandler(this.BUT_Help_Click);
            // 
            // BUT_Cancel
            // 
            this.BUT_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BUT_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BUT_Cancel.Location = new System.Drawing.Point(252, 225);
            this.BUT_Cancel.Name = "BUT_Cancel";
            this.BUT_Cancel.Size = new System.Drawing.Size(75, 23);
            this.BUT_Cancel.TabIndex = 11;
            this.BUT_Cancel.Text = "Abbrechen";
            this.BUT_Cancel.UseVisualStyleBackColor = true;
            this.BUT_Cancel.Click += new System.EventHandler(this.BUT_Cancel_Click);
            // 
            // BUT_Ok
            // 
            this.BUT_Ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BUT_Ok.Location = new System.Drawing.Point(166, 225);
            this.BUT_Ok.Name = "BUT_Ok";
            this.BUT_Ok.Size = new System.Drawing.Size(75, 23);
            this.BUT_Ok.TabIndex = 10;
            this.BUT_Ok.Text = "OK";
            this.BUT_Ok.UseVisualStyleBackColor = true;
            this.BUT_Ok.Click += new System.EventHandler(this.BUT_Ok_Click);
            // 
            // EDT_Layer
            // 
            this.EDT_Layer.Location = new System.Drawing.Point(60, 161);
            this.EDT_Layer.Name = "EDT_Layer";
            this.EDT_Layer.Size = new System.Drawing.Size(342, 20);
            this.EDT_Layer.TabIndex = 13;
            // 
            // NUD_Color
            // 
            this.NUD_Color.Location = new System.Drawing.Point(60, 187);
            this.NUD_Color.Maximum = new decimal(new int[] {
            256,
            0,
            0,
            0});
            this.NUD_Color.Name = "NUD_Color";
            this.NUD_Color.Size = new System.Drawing.Size(52, 20);
            this.NUD_Color.TabIndex = 57;
            this.NUD_Color.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.NUD_Color.ValueChanged += new System.EventHandler(this.NUD_Color_ValueChanged);
            // 
            // BUT_Color
            // 
            this.BUT_Color.Location = new System.Drawing.Point(118, 187);
            this.BUT_Color.Name = "BUT_Color";
            this.BUT_Color.Size = new System.Drawing.Size(37, 20);
            this.BUT_Color.TabIndex = 56;
            this.BUT_Color.Text = "?";
            this.BUT_Color.UseVisualStyleBackColor = true;
            this.BUT_Color.Click += new System.EventHandler(this.BUT_Color_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(17, 191);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(37, 13);
            this.label6.TabIndex = 55;
            this.label6.Text = "Farbe:";
            // 
            // LBL_Ausduennen
            // 
            this.LBL_Ausduennen.AutoSize = true;
            this.LBL_Ausduennen.Location = new System.Drawing.Point(6, 89);
            this.LBL_Ausduennen.Name = "LBL_Ausduennen";
            this.LBL_Ausduennen.Size = new System.Drawing.Size(148, 13);
            this.LBL_Ausduennen.TabIndex = 3;
            this.LBL_Ausduennen.Text = "Ergebnis-Polygon ausdünnen:";
            // 
            // RB_Ausduennen_None
            // 
            this.RB_Ausduennen_None.AutoSize = true;
            this.RB_Ausduennen_None.Location = new System.Drawing.Point(24, 105);
            this.RB_Ausduennen_None.Name = "RB_Ausduennen_None";
            this.RB_Ausduennen_None.Size = new System.Drawing.Size(45, 17);
            this.RB_Ausduennen_None.TabIndex = 4;
            this.RB_Ausduennen_None.TabStop = true;
            this.RB_Ausduennen_None.Text = "nein";
            this.RB_Ausduennen_None.UseVisualStyleBackColor = true;
            // 
            // RB_Ausduennen_2D
            // 
            this.RB_Ausduennen_2D.AutoSize = true;
            this.RB_Ausduennen_2D.Location = new System.Drawing.Point(75, 105);
            this.RB_Ausduennen_2D.Name = "RB_Ausduennen_2D";
            this.RB_Ausduennen_2D.Size = new System.Drawing.Size(39, 17);
            this.RB_Ausduennen_2D.TabIndex = 5;
            this.RB_Ausduennen_2D.TabStop = true;
            this.RB_Ausduennen_2D.Text = "2D";
            this.RB_Ausduennen_2D.UseVisualStyleBackColor = true;
            // 
            // RB_Ausduennen_3D
            // 
            this.RB_Ausduennen_3D.AutoSize = true;
            this.RB_Ausduennen_3D.Location = new System.Drawing.Point(120, 105);
            this.RB_Ausduennen_3D.Name = "RB_Ausduennen_3D";
            this.RB_Ausduennen_3D.Size = new System.Drawing.Size(39, 17);
            this.RB_Ausduennen_3D.TabIndex = 6;
            this.RB_Ausduennen_3D.TabStop = true;
            this.RB_Ausduennen_3D.Text = "3D";
            this.RB_Ausduennen_3D.UseVisualStyleBackColor = true;
            //
            // ChkB_Generalisieren
            //
            this.ChkB_Generalisieren.AutoSize = true;
            this.ChkB_Generalisieren.Location = new System.Drawing.Point(9, 97);
            this.ChkB_Generalisieren.Name = "ChkB_Generalisieren";
            this.ChkB_Generalisieren.Size = new System.Drawing.Size(124, 17);
            this.ChkB_Generalisieren.TabIndex = 6;
            this.ChkB_Generalisieren.Text = "vorher generalisieren";
            this.ChkB_Generalisieren.UseVisualStyleBackColor = true;
            // 
            // Frm_melbeVik_Poly3D_Versetzen
            // 
            this.AcceptButton = this.BUT_Ok;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.BUT_Cancel;
            this.ClientSize = new System.Drawing.Size(422, 260);
            this.Controls.Add(this.NUD_Color);
            this.Controls.Add(this.BUT_Color);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.EDT_Layer);
            this.Controls.Add(this.BUT_Help);
            this.Controls.Add(this.BUT_Cancel);
            this.Controls.Add(this.BUT_Ok);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Frm_melbeVik_Poly3D_Versetzen";
            this.Text = "melbeVik - 3D-Polygon versetzen";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NUD_DistanceVertical)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NUD_Distance)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NUD_PointDist)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NUD_Color)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// These controls are created in InitializeComponent, so the constructors call it before
        /// touching them.
        /// </summary>
        private Label LBL_Ausduennen;
        private RadioButton RB_Ausduennen_3D;
        private RadioButton RB_Ausduennen_2D;
        private RadioButton RB_Ausduennen_None;
        private CheckBox ChkB_Generalisieren;
    }
}
