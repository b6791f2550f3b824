/*
 * A modal dialog collects the layer, point symbol, scale factor and, optionally, text height for
 * point symbols in a VectorDraw document. The constructor fills the edit boxes from the caller's
 * values. The OK handler checks the fields in a fixed order and stores each accepted value before
 * checking the next, so a later failure leaves earlier fields already updated. The caller reads
 * the results through the four read-only properties once the dialog has closed. A symbol that is
 * not a block in the document is looked up as a file in search folders supplied by the application
 * object.
 */
using System.Globalization;
using System.Windows.Forms;
using System;
using System.IO;
using VectorDraw.Professional.vdObjects;

using aldenor.DGM;
using aldenor.VDRAW;

namespace aldenor.DGM_VD
{
    public class Frm_melbeVik_GetPunktSymbol : Form
    {
        private string    m_csLayer = "";
        private string    m_csPktSymbol = "";
        private double    m_dMasstab   = 1;
        private double    m_dTextHoehe = 1;
        /// <summary>
        /// The invariant culture is used both to format and to parse the numbers, so the decimal
        /// point is always a dot, whatever the system locale.
        /// </summary>
        private CultureInfo m_CultureInfo = CultureInfo.InvariantCulture;
        /// <summary>
        /// Derived in the constructor; when false, the text height field is hidden and never
        /// parsed.
        /// </summary>
        private bool      m_bMitTexthoehe = true;
        private CL_melbeVik_App m_clDgmApplication = null;
        private vdDocument m_clVdDocument = null;


        public Frm_melbeVik_GetPunktSymbol(vdDocument clVdDocument, CL_melbeVik_App clDgmApplication, string csLayerPraefix,
                                         string csLayer, string csPktSymbol, double dMasstab, double dTextHoehe)
        {
            InitializeComponent();

            m_clVdDocument = clVdDocument;
            m_clDgmApplication = clDgmApplication;
            m_csLayer = csLayer;
            m_csPktSymbol = csPktSymbol;
            m_dMasstab   = dMasstab;
            m_dTextHoehe = dTextHoehe;
            // A text height of 0 or less hides the field, and TextHoehe then returns the passed
            // value unchanged.
            m_bMitTexthoehe = (m_dTextHoehe > 0);

            // A null prefix keeps the designer's label text; otherwise the prefix is inserted into
            // the resource format string.
            if (csLayerPraefix != null)
                LBL_Layer.Text = String.Format(Properties.dorvoVioRes.PROMPT_Layer, csLayerPraefix);
            EDT_Layer.Text      = m_csLayer;
            EDT_Symbol.Text     = m_csPktSymbol;
            // "F2" shows two decimals, e.g. 2.5 appears as "2.50".
            EDT_Scale.Text      = m_dMasstab.ToString("F2", m_CultureInfo);
            EDT_TextHight.Text  = m_dTextHoehe.ToString("F2", m_CultureInfo);

            if (!m_bMitTexthoehe)
            {
                LBL_TextHight.Visible = false;
                EDT_TextHight.Visible = false;
            }
        }

        /// <summary>
        /// These return the constructor values until BUT_Ok_Click overwrites them.
        /// </summary>
        public string Layer { get { return m_csLayer; } }

        public string SymbolName { get { return m_csPktSymbol; } }

        public double Masstab { get { return m_dMasstab; } }

        public double TextHoehe { get { return m_dTextHoehe; } }


        private void BUT_Ok_Click(object sender, EventArgs e)
        {
            double dZahl;

            // NumberStyles.Number allows thousands separators, so under the invariant culture
            // "1,5" parses as 15 and is not rejected.
            if (!(double.TryParse(EDT_Scale.Text, NumberStyles.Number, m_CultureInfo, out dZahl)))
            {
                MessageBox.Show(Properties.dorvoVioRes.ERR_IllegalMasstab, Properties.dorvoVioRes.MSG_Titel_Warning);
                EDT_Scale.Focus();
                return;
            }

            // Zero and negative scales are rejected with the same message as unparsable text.
            if (dZahl <= 0)  // Ungültiger Wert
            {
                MessageBox.Show(Properties.dorvoVioRes.ERR_IllegalMasstab, Properties.dorvoVioRes.MSG_Titel_Warning);
                EDT_Scale.Focus();
                return;
            }

            m_dMasstab = dZahl;

            if (m_bMitTexthoehe)
            {
                if (!(double.TryParse(EDT_TextHight.Text, NumberStyles.Number, m_CultureInfo, out dZahl)))
                {
                    MessageBox.Show(Properties.dorvoVioRes.ERR_IllegalTextHeight, Properties.dorvoVioRes.MSG_Titel_Error);
                    EDT_TextHight.Focus();
                    return;
                }

                if (dZahl <= 0)  // Ungültiger Wert
                {
                    MessageBox.Show(Properties.dorvoVioRes.ERR_IllegalTextHeight, Properties.dorvoVioRes.MSG_Titel_Error);
                    EDT_TextHight.Focus();
                    return;
                }

                m_dTextHoehe = dZahl;
            }

            // Only a null result from CheckLayerName counts as invalid; the trimmed text, not the
            // return value, is stored.
            if (CL_aldenorVDRAW.CheckLayerName(EDT_Layer.Text.Trim()) == null)
            {
                MessageBox.Show(Properties.dorvoVioRes.ERR_IllegalLayerName, Properties.dorvoVioRes.MSG_Titel_Error);
                EDT_Layer.Focus();
                return;
            }

            m_csLayer = EDT_Layer.Text.Trim();

            // A name that already exists as a block in the document is accepted as typed;
            // otherwise it is treated as a file name.
            if (!CL_aldenorVDRAW.BlockExist(EDT_Symbol.Text.Trim(), m_clVdDocument))
            {
                string csFileName = EDT_Symbol.Text.Trim();
                string csFolder = Path.GetDirectoryName(csFileName);
                string csFoundDwgName = string.Empty;

                // On success, the resolved drawing name replaces the typed text, so SymbolName
                // returns the found name.
                if (!CL_aldenorVDRAW.CheckFilePunktsymbol(m_clDgmApplication.ListOfSymbolSearchFolders(csFileName), csFileName, out csFoundDwgName))
                {
                    MessageBox.Show(Properties.dorvoVioRes.ERR_UnknownSymbol,Properties.dorvoVioRes.MSG_Titel_Error);
                    EDT_Symbol.Focus();
                    return;
                }
                EDT_Symbol.Text = csFoundDwgName;
            }

            m_csPktSymbol = EDT_Symbol.Text.Trim();

            // Setting DialogResult closes a form shown with ShowDialog and tells the caller to
            // read the properties.
            DialogResult = DialogResult.OK;
            Close();
            return;
        }


        private void BUT_Cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
            return;
        }

        private void BUT_Help_Click(object sender, EventArgs e)
        {
            Help.ShowHelp(this, CL_melbeVik_App.HelpFile, HelpNavigator.Topic, Properties.dorvoVioRes.HELP_BefehleUeberblick);
            return;
        }


        private void BUT_SelectSymbol_Click(object sender, EventArgs e)
        {
            String sReturn;

            // A null result leaves the symbol text unchanged.
            sReturn = (String)m_clVdDocument.GetOpenFileNameDlg(0, EDT_Symbol.Text, 0, this);
            if (sReturn != null)
                EDT_Symbol.Text = sReturn;
        }


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // On the finalizer path (disposing false), only the base cleanup runs.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Vom Windows Form-Designer generierter Code
        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.LBL_Layer = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.LBL_TextHight = new System.Windows.Forms.Label();
            this.EDT_Layer = new System.Windows.Forms.TextBox();
            this.EDT_Symbol = new System.Windows.Forms.TextBox();
            this.EDT_Scale = new System.Windows.Forms.TextBox();
            this.EDT_TextHight = new System.Windows.Forms.TextBox();
            this.BUT_SelectSymbol = new System.Windows.Forms.Button();
            this.BUT_Help = new System.Windows.Forms.Button();
            this.BUT_Cancel = new System.Windows.Forms.Button();
            this.BUT_Ok = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // LBL_Layer
            // 
            this.LBL_Layer.AutoSize = true;
            this.LBL_Layer.Location = new System.Drawing.Point(12, 28);
            this.LBL_Layer.Name = "LBL_Layer";
            this.LBL_Layer.Size = new System.Drawing.Size(36, 13);
            this.LBL_Layer.TabIndex = 0;
            this.LBL_Layer.Text = "Layer:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 62);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(116, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Standard-Punktsymbol:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 104);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(82, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "Massstabfaktor:";
            // 
            // LBL_TextHight
            // 
            this.LBL_TextHight.AutoSize = true;
            this.LBL_TextHight.Location = new System.Drawing.Point(12, 141);
            this.LBL_TextHight.Name = "LBL_TextHight";
            this.LBL_TextHight.Size = new System.Drawing.Size(55, 13);
            this.LBL_TextHight.TabIndex = 3;
            this.LBL_TextHight.Text = "Texthöhe:";
            // 
            // EDT_Layer
            // 
            this.EDT_Layer.Location = new System.Drawing.Point(149, 25);
            this.EDT_Layer.Name = "EDT_Layer";
            this.EDT_Layer.Size = new System.Drawing.Size(195, 20);
            this.EDT_Layer.TabIndex = 4;
            // 
            // EDT_Symbol
            // 
            this.EDT_Symbol.Location = new System.Drawing.Point(149, 59);
            this.EDT_Symbol.Name = "EDT_Symbol";
            this.EDT_Symbol.Size = new System.Drawing.Size(195, 20);
            this.EDT_Symbol.TabIndex = 5;
            // 
            // EDT_Scale
            // 
            this.EDT_Scale.Location = new System.Drawing.Point(149, 101);
            this.EDT_Scale.Name = "EDT_Scale";
            this.EDT_Scale.Size = new System.Drawing.Size(76, 20);
            this.EDT_Scale.TabIndex = 6;
            // 
            // EDT_TextHight
            // 
            this.EDT_TextHight.Location = new System.Drawing.Point(149, 138);
            this.EDT_TextHight.Name = "EDT_TextHight";
            this.EDT_TextHight.Size = new System.Drawing.Size(76, 20);
            this.EDT_TextHight.TabIndex = 7;
            // 
            // BUT_SelectSymbol
            // 
            this.BUT_SelectSymbol.Location = new System.Drawing.Point(350, 57);
            this.BUT_SelectSymbol.Name = "BUT_SelectSymbol";
            this.BUT_SelectSymbol.Size = new System.Drawing.Size(52, 23);
            this.BUT_SelectSymbol.TabIndex = 8;
            this.BUT_SelectSymbol.Text = "...";
            this.BUT_SelectSymbol.UseVisualStyleBackColor = true;
            this.BUT_SelectSymbol.Click += new System.EventHandler(this.BUT_SelectSymbol_Click);
            // 
            // BUT_Help
            // 
            this.BUT_Help.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BUT_Help.Location = new System.Drawing.Point(327, 183);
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
            this.BUT_Cancel.Location = new System.Drawing.Point(244, 183);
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
            this.BUT_Ok.Location = new System.Drawing.Point(163, 183);
            this.BUT_Ok.Name = "BUT_Ok";
            this.BUT_Ok.Size = new System.Drawing.Size(75, 23);
            this.BUT_Ok.TabIndex = 44;
            this.BUT_Ok.Text = "Ok";
            this.BUT_Ok.UseVisualStyleBackColor = true;
            this.BUT_Ok.Click += new System.EventHandler(this.BUT_Ok_Click);
            // 
            // Frm_melbeVik_GetPunktSymbol
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(421, 218);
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
            this.Name = "Frm_melbeVik_GetPunktSymbol";
            this.Text = "melbeVik - Punktsymbol festlegen";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label LBL_Layer;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label LBL_TextHight;
        private System.Windows.Forms.TextBox EDT_Layer;
        private System.Windows.Forms.TextBox EDT_Symbol;
        private System.Windows.Forms.TextBox EDT_Scale;
        private System.Windows.Forms.TextBox EDT_TextHight;
        private System.Windows.Forms.Button BUT_SelectSymbol;
        private System.Windows.Forms.Button BUT_Help;
        private System.Windows.Forms.Button BUT_Cancel;
        private System.Windows.Forms.Button BUT_Ok;
    }
}
