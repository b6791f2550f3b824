/*---------------------------------------------------------*/
#region ***** Using *****

using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using aldenor.DGM_VD.Properties;
using aldenor.DGM;

#endregion

namespace aldenor.DGM_VD
{
    /*-----------------------------------------------------*/
    /*-----------------------------------------------------*/
    public class Frm_melbeVik_Triangulation : System.Windows.Forms.Form
    {
        #region Fenster Elemente

        private System.Windows.Forms.Button But_Help;
        private System.Windows.Forms.Button But_Cancel;
        private System.Windows.Forms.Button But_Ok;
        /// <summary>
        /// Together with the three checkboxes below, the constructor sets its start state and
        /// But_Ok_Click copies it into the matching Mit... property of m_clDGM.
        /// </summary>
        private System.Windows.Forms.CheckBox ChkB_Brk;
        private System.Windows.Forms.CheckBox ChkB_Rnd;
        private System.Windows.Forms.CheckBox ChkB_Attr;
        private System.Windows.Forms.CheckBox ChkB_CheckInput;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Holds the capture radius as text; it is written back to the application only after it
        /// parses as a positive double.
        /// </summary>
        private System.Windows.Forms.TextBox Edt_Radius;
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion
        #region Klassen - Elemente

        CL_melbeVik_App m_clApp;              // Die Applikation
        /// <summary>
        /// The form reads its file flags in the constructor but changes its settings only in
        /// But_Ok_Click.
        /// </summary>
        CL_dorvoVioRAW m_clDGM;            // Die DGM, wird im Konstruktor aktiviert
        #endregion
        #region Konstruktor

        /// <summary>
        /// InitializeComponent must run first, because the checkboxes and text box it creates are
        /// assigned right below.
        /// </summary>
        internal Frm_melbeVik_Triangulation(
             CL_dorvoVioRAW         clDGM)
        {
            //
            // Erforderlich für die Windows Form-Designerunterstützung
            //
            InitializeComponent();

            m_clDGM = clDGM;
            m_clApp = clDGM.Application;

            // These two options start checked exactly when clDGM reports the matching file as
            // present; the user can still change them.
            ChkB_Brk.Checked = clDGM.BrkFileExist; // Default;
            ChkB_Rnd.Checked = clDGM.RndFileExist; // Default;
            ChkB_Attr.Checked = false;             // Default;
            ChkB_CheckInput.Checked = true;       // Default;

            // ToString uses the current culture, as does the double.TryParse call in But_Ok_Click,
            // so the shown value parses back to the same number.
            Edt_Radius.Text = m_clApp.m_dPktFangRadius.ToString();
        }
        #endregion

        #region EVENT - Funktionen

        /// <summary>
        /// The flags are copied before the radius is validated, so even when the radius is rejected
        /// and the dialog stays open, m_clDGM already holds the new checkbox states.
        /// </summary>
        private void But_Ok_Click(object sender, System.EventArgs e)
        { 
            m_clDGM.MitBruchkanten = ChkB_Brk.Checked;
            m_clDGM.MitAussenrand = ChkB_Rnd.Checked;
            m_clDGM.MitAttributen = ChkB_Attr.Checked;
            m_clDGM.MitDatencheck = ChkB_CheckInput.Checked;

            double dFangRad;
            // Rejects text that is not a number as well as zero and negative values; surrounding
            // blanks are trimmed first, so " 0.5 " is accepted as 0.5 under a culture with a dot
            // separator.
            if (!double.TryParse (Edt_Radius.Text.Trim(), out dFangRad) || dFangRad <= 0)
            {
                // On error the dialog stays open with focus on the radius field, and DialogResult
                // is left unchanged.
                MessageBox.Show (dorvoVioRes.IDS_DGM_30216, dorvoVioRes.IDS_DGM_30100);
                Edt_Radius.Focus();
                return;
            }

            // Stored on the shared application object, so the next instance of this dialog shows
            // it as its start value.
            m_clApp.m_dPktFangRadius = dFangRad;
            // Setting DialogResult is what tells the caller of ShowDialog that the settings were
            // accepted.
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        //-----------------------------------------------------
        private void But_Cancel_Click(object sender, System.EventArgs e)
        {
            // Cancel writes nothing back; m_clDGM and the application radius keep their current
            // values.
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }

        //-----------------------------------------------------
        private void But_Help_Click(object sender, System.EventArgs e)
        {
            // Opens the table of contents of the help file; the dialog itself stays open.
            Help.ShowHelp (this, CL_melbeVik_App.HelpFile, HelpNavigator.TableOfContents);
        }

        #endregion;
        #region Vom Codegenerator erzeugt

        /// <summary>
        /// Die verwendeten Ressourcen bereinigen.
        /// </summary>
        protected override void Dispose (bool disposing)
        {
            // Only the designer container is released here; m_clDGM and m_clApp are not disposed
            // by this form.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose (disposing);
        }

        #region Codegenerierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.But_Help = new System.Windows.Forms.Button();
            this.But_Cancel = new System.Windows.Forms.Button();
            this.But_Ok = new System.Windows.Forms.Button();
            this.ChkB_Brk = new System.Windows.Forms.CheckBox();
            this.ChkB_Rnd = new System.Windows.Forms.CheckBox();
            this.ChkB_Attr = new System.Windows.Forms.CheckBox();
            this.ChkB_CheckInput = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.Edt_Radius = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // But_Help
            // 
            this.But_Help.Location = new System.Drawing.Point(224, 105);
            this.But_Help.Name = "But_Help";
            this.But_Help.Size = new System.Drawing.Size(75, 23);
            this.But_Help.TabIndex = 9;
            this.But_Help.Text = "Hilfe";
            this.But_Help.UseVisualStyleBackColor = true;
            this.But_Help.Click += new System.EventHandler(this.But_Help_Click);
            // 
            // But_Cancel
            // 
            this.But_Cancel.Location = new System.Drawing.Point(141, 105);
            this.But_Cancel.Name = "But_Cancel";
            this.But_Cancel.Size = new System.Drawing.Size(75, 23);
            this.But_Cancel.TabIndex = 8;
            this.But_Cancel.Text = "Abbrechen";
            this.But_Cancel.UseVisualStyleBackColor = true;
            this.But_Cancel.Click += new System.EventHandler(this.But_Cancel_Click);
            // 
            // But_Ok
            // 
            this.But_Ok.Location = new System.Drawing.Point(55, 105);
            this.But_Ok.Name = "But_Ok";
            this.But_Ok.Size = new System.Drawing.Size(75, 23);
            this.But_Ok.TabIndex = 7;
            this.But_Ok.Text = "OK";
            this.But_Ok.UseVisualStyleBackColor = true;
            this.But_Ok.Click += new System.EventHandler(this.But_Ok_Click);
            // 
            // ChkB_Brk
            // 
            this.ChkB_Brk.AutoSize = true;
            this.ChkB_Brk.Location = new System.Drawing.Point(21, 23);
            this.ChkB_Brk.Name = "ChkB_Brk";
            this.ChkB_Brk.Size = new System.Drawing.Size(103, 17);
            this.ChkB_Brk.TabIndex = 10;
            this.ChkB_Brk.Text = "mit Bruchkanten";
            this.ChkB_Brk.UseVisualStyleBackColor = true;
            // 
            // ChkB_Rnd
            // 
            this.ChkB_Rnd.AutoSize = true;
            this.ChkB_Rnd.Location = new System.Drawing.Point(21, 46);
            this.ChkB_Rnd.Name = "ChkB_Rnd";
            this.ChkB_Rnd.Size = new System.Drawing.Size(101, 17);
            this.ChkB_Rnd.TabIndex = 11;
            this.ChkB_Rnd.Text = "mit Randkanten";
            this.ChkB_Rnd.UseVisualStyleBackColor = true;
            // 
            // ChkB_Attr
            // 
            this.ChkB_Attr.AutoSize = true;
            this.ChkB_Attr.Location = new System.Drawing.Point(21, 69);
            this.ChkB_Attr.Name = "ChkB_Attr";
            this.ChkB_Attr.Size = new System.Drawing.Size(81, 17);
            this.ChkB_Attr.TabIndex = 12;
            this.ChkB_Attr.Text = "mit Attribute";
            this.ChkB_Attr.UseVisualStyleBackColor = true;
            // 
            // ChkB_CheckInput
            // 
            this.ChkB_CheckInput.AutoSize = true;
            this.ChkB_CheckInput.Location = new System.Drawing.Point(161, 23);
            this.ChkB_CheckInput.Name = "ChkB_CheckInput";
            this.ChkB_CheckInput.Size = new System.Drawing.Size(129, 17);
            this.ChkB_CheckInput.TabIndex = 13;
            this.ChkB_CheckInput.Text = "mit Konsistenzprüfung";
            this.ChkB_CheckInput.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(158, 70);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 13);
            this.label1.TabIndex = 14;
            this.label1.Text = "Fangradius: ";
            // 
            // Edt_Radius
            // 
            this.Edt_Radius.Location = new System.Drawing.Point(229, 67);
            this.Edt_Radius.Name = "Edt_Radius";
            this.Edt_Radius.Size = new System.Drawing.Size(70, 20);
            this.Edt_Radius.TabIndex = 15;
            // 
            // Frm_melbeVik_Triangulation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(321, 141);
            this.ControlBox = false;
            this.Controls.Add(this.Edt_Radius);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.ChkB_CheckInput);
            this.Controls.Add(this.ChkB_Attr);
            this.Controls.Add(this.ChkB_Rnd);
            this.Controls.Add(this.ChkB_Brk);
            this.Controls.Add(this.But_Help);
            this.Controls.Add(this.But_Cancel);
            this.Controls.Add(this.But_Ok);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "Frm_melbeVik_Triangulation";
            this.Text = "melbeVik - Vermaschung";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion;
    }
}
