/*---------------------------------------------------------*/
#region ***** Using *****

using System;
using System.Drawing;
using System.Windows.Forms;
using aldenor.DGM;

#endregion

namespace aldenor.DGM_VD
{
    /// <summary>What the contour dialog shows: contour styles and colour scale, or the colour scale only.</summary>
    public enum E_melbeVik_DlgColor
    {
        /// <summary>
        /// ShowBoth shows the style grid and lets OK write the range and styles back.
        /// onlyColorScale hides the grid, and OK then updates only the colour scale's range.
        /// </summary>
        ShowBoth = 0,
        onlyColorScale,
    }

    /// <summary>
    /// Contour settings of the application: range (from, to, step) and the contour styles
    /// (App.Contours), and the range of the colour scale in use (App.ColorScales). OK writes them
    /// back; Cancel leaves them as they were.
    /// </summary>
    public class Frm_melbeVik_Isolinien : System.Windows.Forms.Form
    {
        #region Fenster Elemente

        private System.Windows.Forms.Label LBL_Min;
        private System.Windows.Forms.Label LBL_Max;
        private System.Windows.Forms.Label LBL_Step;
        /// <summary>
        /// These boxes hold numbers written with ToString("F2") and read back with double.TryParse.
        /// Both use the current culture, so the decimal separator shown is the one that parses.
        /// </summary>
        private System.Windows.Forms.TextBox EDT_Min;
        private System.Windows.Forms.TextBox EDT_Max;
        private System.Windows.Forms.TextBox EDT_Step;
        /// <summary>
        /// OK reads the cells by index (0 step, 1 layer, 2 width, 3 checkbox, 4 text height), so
        /// the column order set in InitializeComponent must stay as it is.
        /// </summary>
        private System.Windows.Forms.DataGridView DGV_Styles;
        private System.Windows.Forms.Button But_Ok;
        private System.Windows.Forms.Button But_Cancel;

        #endregion
        #region Klassen - Elemente

        /// <summary>
        /// The contour and colour-scale objects are edited in place, so the caller sees the changes
        /// without copying anything back.
        /// </summary>
        CL_melbeVik_App m_clApp;
        /// <summary>
        /// Kept so the OK handler knows whether the grid and range belong to this dialog.
        /// </summary>
        E_melbeVik_DlgColor m_eShow;

        #endregion
        #region Konstruktoren

        /// <summary>
        /// Hands the model's document, application and height range to the main constructor.
        /// </summary>
        public Frm_melbeVik_Isolinien(CL_dorvoVioRAW clDgm, E_melbeVik_DlgColor eShow)
            : this(clDgm.m_clVdDocument, clDgm.Application, eShow, clDgm.Z_min, clDgm.Z_max)
        {
        }

        public Frm_melbeVik_Isolinien(VectorDraw.Professional.vdObjects.vdDocument clVdDocument, CL_melbeVik_App clApp,
                                      E_melbeVik_DlgColor eShow, double dZmin, double dZmax)
        {
            InitializeComponent();

            m_clApp = clApp;
            m_eShow = eShow;
            // An empty list is filled with defaults before any button is pressed. The grid needs
            // rows, and OK clones Contours[0].
            if (m_clApp.Contours.Count == 0)
                m_clApp.Contours.CreateDefault();

            // The range is proposed on whole steps inside the heights of the model.
            EDT_Min.Text = m_clApp.Contours.MinLineFitted(dZmin).ToString("F2");
            EDT_Max.Text = m_clApp.Contours.MaxLineFitted(dZmax).ToString("F2");
            EDT_Step.Text = m_clApp.Contours.Step.ToString("F2");

            // In colour-scale mode the rows are still filled, but OK never reads them.
            DGV_Styles.Visible = eShow == E_melbeVik_DlgColor.ShowBoth;
            for (int i = 0; i < m_clApp.Contours.Count; i++)
            {
                CL_melbeVik_ContourStyle clStyle = m_clApp.Contours[i];
                // Values are formatted with "F2", so a width of 0.5 shows as "0.50".
                DGV_Styles.Rows.Add(clStyle.Step.ToString("F2"), clStyle.LayerExtension, clStyle.LineWidth.ToString("F2"),
                                    clStyle.WithText, clStyle.TextHeight.ToString("F2"));
            }
        }

        #endregion

        #region EVENT - Funktionen

        private void But_Ok_Click(object sender, EventArgs e)
        {
            double dMin, dMax, dStep;
            // Equal bounds pass this check, for example 100 to 100. The colour scale is then left
            // untouched further down.
            if (!double.TryParse(EDT_Min.Text.Trim(), out dMin) || !double.TryParse(EDT_Max.Text.Trim(), out dMax) || dMax < dMin)
            {
                MessageBox.Show(Properties.dorvoVioRes.ERR_IllegalStep, Properties.dorvoVioRes.MSG_Titel_Error);
                EDT_Min.Focus();
                return;
            }
            // A step of 0 or a negative step is rejected.
            if (!double.TryParse(EDT_Step.Text.Trim(), out dStep) || dStep <= 0)
            {
                MessageBox.Show(Properties.dorvoVioRes.ERR_IllegalStep, Properties.dorvoVioRes.MSG_Titel_Error);
                EDT_Step.Focus();
                return;
            }

            if (m_eShow == E_melbeVik_DlgColor.ShowBoth)
            {
                // The rows replace the styles in their order; rows the user added get a new style.
                for (int i = 0; i < DGV_Styles.Rows.Count; i++)
                {
                    DataGridViewRow clRow = DGV_Styles.Rows[i];
                    // This skips the empty entry row at the bottom of the grid.
                    if (clRow.IsNewRow) continue;
                    double dStyleStep, dWidth, dTextHeight;
                    // An empty cell becomes an empty string and fails to parse. Any failure stops
                    // here, and the rows before this one have already been written back.
                    if (!double.TryParse(Convert.ToString(clRow.Cells[0].Value), out dStyleStep) ||
                        !double.TryParse(Convert.ToString(clRow.Cells[2].Value), out dWidth) ||
                        !double.TryParse(Convert.ToString(clRow.Cells[4].Value), out dTextHeight) || dTextHeight <= 0)
                    {
                        MessageBox.Show(Properties.dorvoVioRes.ERR_IllegalTextHeight, Properties.dorvoVioRes.MSG_Titel_Error);
                        return;
                    }
                    // Row i overwrites style i. A row past the existing count is appended, because
                    // Add returns the new index. Styles without a row stay as they are.
                    CL_melbeVik_ContourStyle clStyle = i < m_clApp.Contours.Count ? m_clApp.Contours[i] : m_clApp.Contours[m_clApp.Contours.Add(new CL_melbeVik_ContourStyle())];
                    clStyle.Step = dStyleStep;
                    clStyle.LayerExtension = Convert.ToString(clRow.Cells[1].Value);
                    clStyle.LineWidth = dWidth;
                    // A checkbox cell that was never set converts to false.
                    clStyle.WithText = Convert.ToBoolean(clRow.Cells[3].Value);
                    clStyle.TextHeight = dTextHeight;
                }
                // The step is stored before GetIndexStyle looks up which style divides it.
                m_clApp.Contours.Step = dStep;
                // A height is drawn only where a style's step divides it: a step that no style
                // divides gets a style of its own, shaped like the finest one.
                if (m_clApp.Contours.GetIndexStyle(dStep) < 0)
                {
                    CL_melbeVik_ContourStyle clStepStyle = m_clApp.Contours[0].Clone();
                    clStepStyle.Step = dStep;
                    m_clApp.Contours.Add(clStepStyle);
                }
                // The range is stored only in the mode that shows the grid.
                m_clApp.Contours.MinContour = dMin;
                m_clApp.Contours.MaxContour = dMax;
            }

            // The colour scale keeps its end colours and gets the new range (a range of one height
            // gives it no colours).
            CL_melbeVik_ColorScale clScale = m_clApp.ColorScales.ColorScaleToUse;
            // Update is given the first and last colours, so the ends stay the same. With 100 to
            // 120 and step 5, the scale spans those heights.
            if (clScale.Count > 0 && dMax > dMin)
                clScale.Update(dMin, dMax, dStep, clScale[0].Color.SysColor, clScale[clScale.Count - 1].Color.SysColor);

            // Setting DialogResult closes the modal dialog and reports OK to the caller.
            DialogResult = DialogResult.OK;
        }

        private void But_Cancel_Click(object sender, EventArgs e)
        {
            // Nothing is written back. This button is also the form's CancelButton, so Esc does
            // the same.
            DialogResult = DialogResult.Cancel;
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// But_Ok is the AcceptButton, so pressing Enter runs the same checks as clicking OK.
        /// </summary>
        private void InitializeComponent()
        {
            this.LBL_Min = new System.Windows.Forms.Label();
            this.LBL_Max = new System.Windows.Forms.Label();
            this.LBL_Step = new System.Windows.Forms.Label();
            this.EDT_Min = new System.Windows.Forms.TextBox();
            this.EDT_Max = new System.Windows.Forms.TextBox();
            this.EDT_Step = new System.Windows.Forms.TextBox();
            this.DGV_Styles = new System.Windows.Forms.DataGridView();
            this.But_Ok = new System.Windows.Forms.Button();
            this.But_Cancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.DGV_Styles)).BeginInit();
            this.SuspendLayout();
            //
            // LBL_Min, LBL_Max, LBL_Step
            //
            this.LBL_Min.Name = "LBL_Min";
            this.LBL_Min.Location = new System.Drawing.Point(12, 15);
            this.LBL_Min.Size = new System.Drawing.Size(90, 20);
            this.LBL_Min.Text = "Von [m]";
            this.LBL_Max.Name = "LBL_Max";
            this.LBL_Max.Location = new System.Drawing.Point(12, 41);
            this.LBL_Max.Size = new System.Drawing.Size(90, 20);
            this.LBL_Max.Text = "Bis [m]";
            this.LBL_Step.Name = "LBL_Step";
            this.LBL_Step.Location = new System.Drawing.Point(12, 67);
            this.LBL_Step.Size = new System.Drawing.Size(90, 20);
            this.LBL_Step.Text = "Abstand [m]";
            //
            // EDT_Min, EDT_Max, EDT_Step
            //
            this.EDT_Min.Name = "EDT_Min";
            this.EDT_Min.Location = new System.Drawing.Point(108, 12);
            this.EDT_Min.Size = new System.Drawing.Size(100, 20);
            this.EDT_Min.TabIndex = 0;
            this.EDT_Max.Name = "EDT_Max";
            this.EDT_Max.Location = new System.Drawing.Point(108, 38);
            this.EDT_Max.Size = new System.Drawing.Size(100, 20);
            this.EDT_Max.TabIndex = 1;
            this.EDT_Step.Name = "EDT_Step";
            this.EDT_Step.Location = new System.Drawing.Point(108, 64);
            this.EDT_Step.Size = new System.Drawing.Size(100, 20);
            this.EDT_Step.TabIndex = 2;
            //
            // DGV_Styles: one row per contour style
            //
            this.DGV_Styles.Name = "DGV_Styles";
            this.DGV_Styles.Location = new System.Drawing.Point(12, 96);
            this.DGV_Styles.Size = new System.Drawing.Size(460, 150);
            this.DGV_Styles.TabIndex = 3;
            this.DGV_Styles.Columns.Add("Step", "Alle [m]");
            this.DGV_Styles.Columns.Add("Layer", "Layer");
            this.DGV_Styles.Columns.Add("Width", "Linienbreite");
            this.DGV_Styles.Columns.Add(new System.Windows.Forms.DataGridViewCheckBoxColumn { Name = "Text", HeaderText = "Beschriftung" });
            this.DGV_Styles.Columns.Add("TextHeight", "Texthöhe");
            //
            // But_Ok, But_Cancel
            //
            this.But_Ok.Name = "But_Ok";
            this.But_Ok.Location = new System.Drawing.Point(316, 256);
            this.But_Ok.Size = new System.Drawing.Size(75, 23);
            this.But_Ok.TabIndex = 4;
            this.But_Ok.Text = "OK";
            this.But_Ok.Click += new System.EventHandler(this.But_Ok_Click);
            this.But_Cancel.Name = "But_Cancel";
            this.But_Cancel.Location = new System.Drawing.Point(397, 256);
            this.But_Cancel.Size = new System.Drawing.Size(75, 23);
            this.But_Cancel.TabIndex = 5;
            this.But_Cancel.Text = "Abbrechen";
            this.But_Cancel.Click += new System.EventHandler(this.But_Cancel_Click);
            //
            // Frm_melbeVik_Isolinien
            //
            this.AcceptButton = this.But_Ok;
            this.CancelButton = this.But_Cancel;
            this.ClientSize = new System.Drawing.Size(484, 291);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                this.LBL_Min, this.LBL_Max, this.LBL_Step, this.EDT_Min, this.EDT_Max, this.EDT_Step,
                this.DGV_Styles, this.But_Ok, this.But_Cancel });
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Frm_melbeVik_Isolinien";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Höhenlinien";
            ((System.ComponentModel.ISupportInitialize)(this.DGV_Styles)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
