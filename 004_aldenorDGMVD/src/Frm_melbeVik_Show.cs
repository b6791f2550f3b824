/*
 * Modal dialog that edits how one model is displayed and which of its existing layers get deleted.
 * It works on the settings object reached through clDGM.Application. The constructor loads those
 * settings into the controls. SetDlgModes then derives which controls are enabled, and the
 * CheckedChanged handlers rerun it whenever a show check box or delete radio button changes.
 * But_Ok_Click writes the values back and checks the point symbol and scale. It closes with OK
 * only when both pass, so callers should read the settings only after an OK result.
 */
using System.Windows.Forms;
using System.Drawing;

using aldenor.DGM;
using aldenor.VDRAW;
using aldenor.DGM_VD.Properties;

namespace aldenor.DGM_VD
{
  public class Frm_melbeVik_Show : System.Windows.Forms.Form
  {
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label Lbl_DgmName;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.CheckBox Chkb_ShowPkt;
    private System.Windows.Forms.CheckBox Chkb_ShowRnd;
    private System.Windows.Forms.CheckBox Chkb_ShowBrk;
    private System.Windows.Forms.Button But_DefColors;
    private System.Windows.Forms.CheckBox Chkb_ShowNetColored;
    private System.Windows.Forms.CheckBox Chkb_ShowNet;
    private System.Windows.Forms.Button But_SelSymbol;
    private System.Windows.Forms.TextBox EDT_Scale;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.TextBox Edt_Symbol;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.RadioButton Rb_DelNothing;
    private System.Windows.Forms.RadioButton Rb_DelAll;
    private System.Windows.Forms.RadioButton Rb_DelOnlyDgm;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.CheckBox Chkb_Pkt;
    private System.Windows.Forms.CheckBox Chkb_Rnd;
    private System.Windows.Forms.CheckBox Chkb_Brk;
    private System.Windows.Forms.CheckBox Chkb_DGM;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.Button But_Ok;
    private System.Windows.Forms.Button But_Cancel;
    private System.Windows.Forms.Button But_Help;
    private System.Windows.Forms.RadioButton RB_3DFace;
    private System.Windows.Forms.RadioButton RB_PolyFace;
    private System.Windows.Forms.NumericUpDown NUD_Alpha;
    private System.Windows.Forms.Label LBL_Alpha;
    private System.Windows.Forms.Button But_Color;
    private System.Windows.Forms.Label label2;

    /// <summary>
    /// Shared settings object that this dialog reads and writes directly, so anything stored here
    /// is visible to the caller once the dialog returns.
    /// </summary>
    private CL_melbeVik_App m_clApp;
    private CL_dorvoVioRAW m_clDGM;
    /// <summary>
    /// Layer-existence flags are captured once at construction, and SetDlgModes reuses them on
    /// every call instead of asking clDGM again.
    /// </summary>
    private bool m_bLayerDgm_Exist;
    private bool m_bLayerBrk_Exist;
    private bool m_bLayerRnd_Exist;
    private bool m_bLayerPkt_Exist;
    private bool m_bLayer_Exist;

    /// <summary>
    /// When true, SetDlgModes forces the net check box off and disables it, which also disables
    /// every control that depends on it.
    /// </summary>
    private bool m_bOnlyOrgData;

    private System.ComponentModel.IContainer components = null;

    public Frm_melbeVik_Show(CL_dorvoVioRAW clDGM, bool bOnlyOrgData, bool bEnable_RB_3DFace = false)
    {
      InitializeComponent();
      m_clDGM = clDGM;
      m_clApp = clDGM.Application;
      m_bOnlyOrgData = bOnlyOrgData;

      Lbl_DgmName.Text = clDGM.BaseName;
      // The stored color index is mapped through the document palette to a system color for the
      // button background, and But_Ok_Click maps it back the same way.
      But_Color.BackColor = CL_aldenorVDRAW.ColorIndexToSysColor(m_clDGM.m_clVdDocument, m_clApp.m_nDgmColorIndex);
      NUD_Alpha.Value = m_clApp.m_sDgmAlphaBlending;

      Edt_Symbol.Text = m_clApp.m_csPktSymbol;
      // Invariant culture is used here and in the parse in But_Ok_Click so that a scale of 2.5
      // round-trips as "2.5" whatever the user's locale.
      EDT_Scale.Text =
          m_clApp.m_dPktMasstab.ToString(System.Globalization.CultureInfo.InvariantCulture);

      Chkb_ShowNet.Checked = m_clApp.m_bShowNetz;
      Chkb_ShowNetColored.Checked = m_clApp.m_bShowMitFarbe;
      Chkb_ShowBrk.Checked = m_clApp.m_bShowMitBrk;
      Chkb_ShowRnd.Checked = m_clApp.m_bShowMitRnd;
      Chkb_ShowPkt.Checked = m_clApp.m_bShowMitPunkten;

      // Without the 3D-face option, PolyFace is written into the shared settings right here, so it
      // stays set even if the dialog is later cancelled.
      if (bEnable_RB_3DFace) {
        RB_PolyFace.Checked = m_clApp.m_bShowAsPolyFace;
        RB_3DFace.Checked = !m_clApp.m_bShowAsPolyFace;
      }
      else {
        m_clApp.m_bShowAsPolyFace = true;
        RB_PolyFace.Checked = m_clApp.m_bShowAsPolyFace;
        RB_PolyFace.Visible = false;
        RB_3DFace.Visible = false;
      }

      m_bLayerDgm_Exist = clDGM.LayerDgm_Exists;
      m_bLayerBrk_Exist = clDGM.LayerBrk_Exists;
      m_bLayerRnd_Exist = clDGM.LayerRnd_Exists;
      m_bLayerPkt_Exist = clDGM.LayerPkt_Exists;
      // The delete-mode radio buttons are enabled if at least one of the four layers exists.
      m_bLayer_Exist = m_bLayerDgm_Exist || m_bLayerBrk_Exist || m_bLayerRnd_Exist || m_bLayerPkt_Exist;

      Rb_DelOnlyDgm.Enabled = m_bLayer_Exist;
      Rb_DelAll.Enabled = m_bLayer_Exist;
      Rb_DelNothing.Enabled = m_bLayer_Exist;
      Chkb_DGM.Checked = m_bLayerDgm_Exist;
      Chkb_Brk.Checked = m_bLayerBrk_Exist;
      Chkb_Rnd.Checked = m_bLayerRnd_Exist;
      Chkb_Pkt.Checked = m_bLayerPkt_Exist;

      // An enum value not listed here leaves all three radio buttons unchecked, and SetDlgModes
      // then disables every layer check box.
      switch (m_clApp.m_eDelLayerItems) {
      case eDgmDelLayerItems.Nothing:
        Rb_DelNothing.Checked = true; break;
      case eDgmDelLayerItems.DGM_Stuff:
        Rb_DelOnlyDgm.Checked = true; break;
      case eDgmDelLayerItems.Alles:
        Rb_DelAll.Checked = true; break;
      }
      // Setting Checked above already fires the wired handlers, but this final call makes sure the
      // enabled states match the fully loaded values.
      SetDlgModes();
    }

    /// <summary>
    /// Recomputes enabled states from the current check states alone, so it can be called any
    /// number of times in any order.
    /// </summary>
    private void SetDlgModes()
    {
      if (m_bOnlyOrgData) {
        Chkb_ShowNet.Enabled = false;
        Chkb_ShowNet.Checked = false;
      }
      Chkb_ShowNetColored.Enabled = Chkb_ShowNet.Checked;
      RB_PolyFace.Enabled = Chkb_ShowNet.Checked;
      RB_3DFace.Enabled = Chkb_ShowNet.Checked;
      But_DefColors.Enabled = Chkb_ShowNet.Checked;

      Edt_Symbol.Enabled = Chkb_ShowPkt.Checked;
      EDT_Scale.Enabled = Chkb_ShowPkt.Checked;
      But_SelSymbol.Enabled = Chkb_ShowPkt.Checked;

      // A layer check box is usable only when a delete mode other than nothing is selected and
      // that layer exists. For example, with Rb_DelAll checked but no Brk layer, Chkb_Brk stays
      // disabled and also unchecked from the constructor.
      Chkb_DGM.Enabled =
              (Rb_DelOnlyDgm.Checked || Rb_DelAll.Checked) && m_bLayerDgm_Exist;
      Chkb_Brk.Enabled = (Rb_DelOnlyDgm.Checked || Rb_DelAll.Checked) && m_bLayerBrk_Exist;
      Chkb_Rnd.Enabled = (Rb_DelOnlyDgm.Checked || Rb_DelAll.Checked) && m_bLayerRnd_Exist;
      Chkb_Pkt.Enabled = (Rb_DelOnlyDgm.Checked || Rb_DelAll.Checked) && m_bLayerPkt_Exist;
    }

    /// <summary>
    /// Shared by Chkb_ShowNet and Chkb_ShowPkt, the two boxes that gate other controls.
    /// </summary>
    private void Chkb_Show_CheckedChanged(object sender, System.EventArgs e)
    {
      SetDlgModes();
    }

    /// <summary>
    /// Wired to all three delete radio buttons.
    /// </summary>
    private void Rb_Del_CheckedChanged(object sender, System.EventArgs e)
    {
      SetDlgModes();
    }

    /// <summary>
    /// The show flags, color and alpha are stored and applied before the symbol and scale checks.
    /// If a check fails, the method returns without closing, and those earlier writes remain in
    /// m_clApp.
    /// </summary>
    private void But_Ok_Click(object sender, System.EventArgs e)
    {
      m_clApp.m_bShowNetz = Chkb_ShowNet.Checked;
      m_clApp.m_bShowAsPolyFace = RB_PolyFace.Checked;
      m_clApp.m_bShowMitBrk = Chkb_ShowBrk.Checked;
      m_clApp.m_bShowMitRnd = Chkb_ShowRnd.Checked;
      m_clApp.m_bShowMitPunkten = Chkb_ShowPkt.Checked;

      m_clApp.m_nDgmColorIndex = CL_aldenorVDRAW.SysColorToColorIndex(m_clDGM.m_clVdDocument, But_Color.BackColor);
      // The designer caps NUD_Alpha at 0–255, so this cast to byte cannot overflow.
      m_clApp.m_sDgmAlphaBlending = (byte)NUD_Alpha.Value;
      m_clDGM.SetCurrentColor(But_Color.BackColor, m_clApp.m_sDgmAlphaBlending);

      // When the net is hidden, the colored-net setting keeps its previous value instead of taking
      // the disabled box's state.
      if (m_clApp.m_bShowNetz)
        m_clApp.m_bShowMitFarbe = Chkb_ShowNetColored.Checked;

      if (m_clApp.m_bShowMitPunkten) {
        // The trimmed symbol name is stored before it is checked, so it remains in m_clApp even
        // when the check fails.
        m_clApp.m_csPktSymbol = Edt_Symbol.Text.Trim();
        string csFlName;
        if (!CL_dorvoVioRAW.CheckFilePunktsymbol(m_clApp, m_clApp.m_csPktSymbol, out csFlName)) {
          MessageBox.Show(dorvoVioRes.ERR_UnknownSymbol, dorvoVioRes.MSG_Titel_Error);
          Edt_Symbol.Focus();
          return;
        }
        double dScale;
        // The scale is parsed with NumberStyles.Number and invariant culture, so "1.5" yields 1.5.
        // On failure the old m_dPktMasstab stays unchanged and focus returns to the box.
        if (!double.TryParse(EDT_Scale.Text, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out dScale)) {
          MessageBox.Show(dorvoVioRes.ERR_IllegalMasstab, dorvoVioRes.MSG_Titel_Warning);
          EDT_Scale.Focus();
          return;
        }
        else {
          m_clApp.m_dPktMasstab = dScale;
        }
      }

      // The per-layer delete flags are updated only for a delete mode other than nothing. With
      // nothing selected, their previous values are kept.
      if (Rb_DelNothing.Checked)
        m_clApp.m_eDelLayerItems = eDgmDelLayerItems.Nothing;
      else {
        if (Rb_DelOnlyDgm.Checked)
          m_clApp.m_eDelLayerItems = eDgmDelLayerItems.DGM_Stuff;
        else
          m_clApp.m_eDelLayerItems = eDgmDelLayerItems.Alles;
        m_clApp.m_bDelLayerNetz = Chkb_DGM.Checked;
        m_clApp.m_bDelLayerBrk = Chkb_Brk.Checked;
        m_clApp.m_bDelLayerRnd = Chkb_Rnd.Checked;
        m_clApp.m_bDelLayerPkt = Chkb_Pkt.Checked;
      }

      DialogResult = DialogResult.OK;
      Close();
    }

    private void But_Cancel_Click(object sender, System.EventArgs e)
    {
      DialogResult = DialogResult.Cancel;
      Close();
    }

    private void But_Help_Click(object sender, System.EventArgs e)
    {
      Help.ShowHelp(this, CL_melbeVik_App.HelpFile, HelpNavigator.TableOfContents);
    }

    /// <summary>
    /// The stored symbol is resolved to a file name to preselect in the file dialog. If it cannot
    /// be resolved, an empty name is used instead.
    /// </summary>
    private void But_SelSymbol_Click(object sender, System.EventArgs e)
    {
      string csDeffl = m_clApp.m_csPktSymbol;

      if (!CL_dorvoVioRAW.CheckFilePunktsymbol(m_clApp, csDeffl, out csDeffl))
        csDeffl = string.Empty;

      OpenFileDialog clFileDlg = new OpenFileDialog();
      clFileDlg.Title = dorvoVioRes.IDS_DGM_30909;
      clFileDlg.Multiselect = false;
      clFileDlg.Filter = dorvoVioRes.IDS_EXT_31004;
      clFileDlg.InitialDirectory = System.IO.Path.GetDirectoryName(csDeffl);
      clFileDlg.FileName = csDeffl;
      if (clFileDlg.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
        return;

      // The chosen path is shortened by TrimPunktsymbol_Filename before display. But_Ok_Click
      // resolves it again through CheckFilePunktsymbol.
      Edt_Symbol.Text =
          CL_dorvoVioRAW.TrimPunktsymbol_Filename(m_clApp, clFileDlg.FileName);
    }

    private void But_DefColors_Click(object sender, System.EventArgs e)
    {
      // Opens the color-scale dialog modally on the same model. It takes no part in this dialog's
      // OK or Cancel.
      new Frm_melbeVik_Isolinien(m_clDGM, E_melbeVik_DlgColor.onlyColorScale).
          ShowDialog(this);
    }

    private void But_Color_Click(object sender, System.EventArgs e)
    {
      // Farbe einstellen
      VectorDraw.Professional.vdObjects.vdColor clColor = new VectorDraw.Professional.vdObjects.vdColor();
      // The document palette is attached so the color dialog offers that palette. The button color
      // changes only when that dialog returns OK.
      clColor.Palette = m_clDGM.m_clVdDocument.Palette;
      clColor.SystemColor = But_Color.BackColor;

      Form ffrm = new VectorDraw.Professional.Dialogs.frmColor(clColor);
      ffrm.ShowDialog(this);
      if (ffrm.DialogResult == DialogResult.OK) {
        But_Color.BackColor = clColor.SystemColor;
      }
    }

    /// <summary>
    /// Verwendete Ressourcen bereinigen.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // Only the designer container is disposed here, and base.Dispose releases the form and its
      // controls.
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region vom Windows Form-Designer generierter Code

    /// <summary>
    /// Erforderliche Methode für die Designerunterstützung. 
    /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
    /// </summary>
    private void InitializeComponent()
    {
      this.label1 = new System.Windows.Forms.Label();
      this.Lbl_DgmName = new System.Windows.Forms.Label();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.But_Color = new System.Windows.Forms.Button();
      this.label2 = new System.Windows.Forms.Label();
      this.NUD_Alpha = new System.Windows.Forms.NumericUpDown();
      this.LBL_Alpha = new System.Windows.Forms.Label();
      this.RB_3DFace = new System.Windows.Forms.RadioButton();
      this.RB_PolyFace = new System.Windows.Forms.RadioButton();
      this.But_SelSymbol = new System.Windows.Forms.Button();
      this.EDT_Scale = new System.Windows.Forms.TextBox();
      this.label4 = new System.Windows.Forms.Label();
      this.Edt_Symbol = new System.Windows.Forms.TextBox();
      this.label3 = new System.Windows.Forms.Label();
      this.Chkb_ShowPkt = new System.Windows.Forms.CheckBox();
      this.Chkb_ShowRnd = new System.Windows.Forms.CheckBox();
      this.Chkb_ShowBrk = new System.Windows.Forms.CheckBox();
      this.But_DefColors = new System.Windows.Forms.Button();
      this.Chkb_ShowNetColored = new System.Windows.Forms.CheckBox();
      this.Chkb_ShowNet = new System.Windows.Forms.CheckBox();
      this.groupBox2 = new System.Windows.Forms.GroupBox();
      this.Chkb_Pkt = new System.Windows.Forms.CheckBox();
      this.Chkb_Rnd = new System.Windows.Forms.CheckBox();
      this.Chkb_Brk = new System.Windows.Forms.CheckBox();
      this.Chkb_DGM = new System.Windows.Forms.CheckBox();
      this.label6 = new System.Windows.Forms.Label();
      this.Rb_DelNothing = new System.Windows.Forms.RadioButton();
      this.Rb_DelAll = new System.Windows.Forms.RadioButton();
      this.Rb_DelOnlyDgm = new System.Windows.Forms.RadioButton();
      this.label5 = new System.Windows.Forms.Label();
      this.But_Ok = new System.Windows.Forms.Button();
      this.But_Cancel = new System.Windows.Forms.Button();
      this.But_Help = new System.Windows.Forms.Button();
      this.groupBox1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.NUD_Alpha)).BeginInit();
      this.groupBox2.SuspendLayout();
      this.SuspendLayout();
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(12, 9);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(86, 13);
      this.label1.TabIndex = 0;
      this.label1.Text = "Name des DGM:";
      // 
      // Lbl_DgmName
      // 
      this.Lbl_DgmName.AutoSize = true;
      this.Lbl_DgmName.Location = new System.Drawing.Point(118, 9);
      this.Lbl_DgmName.Name = "Lbl_DgmName";
      this.Lbl_DgmName.Size = new System.Drawing.Size(35, 13);
      this.Lbl_DgmName.TabIndex = 1;
      this.Lbl_DgmName.Text = "label2";
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.But_Color);
      this.groupBox1.Controls.Add(this.label2);
      this.groupBox1.Controls.Add(this.NUD_Alpha);
      this.groupBox1.Controls.Add(this.LBL_Alpha);
      this.groupBox1.Controls.Add(this.RB_3DFace);
      this.groupBox1.Controls.Add(this.RB_PolyFace);
      this.groupBox1.Controls.Add(this.But_SelSymbol);
      this.groupBox1.Controls.Add(this.EDT_Scale);
      this.groupBox1.Controls.Add(this.label4);
      this.groupBox1.Controls.Add(this.Edt_Symbol);
      this.groupBox1.Controls.Add(this.label3);
      this.groupBox1.Controls.Add(this.Chkb_ShowPkt);
      this.groupBox1.Controls.Add(this.Chkb_ShowRnd);
      this.groupBox1.Controls.Add(this.Chkb_ShowBrk);
      this.groupBox1.Controls.Add(this.But_DefColors);
      this.groupBox1.Controls.Add(this.Chkb_ShowNetColored);
      this.groupBox1.Controls.Add(this.Chkb_ShowNet);
      this.groupBox1.Location = new System.Drawing.Point(12, 38);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(329, 273);
      this.groupBox1.TabIndex = 2;
      this.groupBox1.TabStop = false;
      // 
      // But_Color
      // 
      this.But_Color.Location = new System.Drawing.Point(166, 34);
      this.But_Color.Name = "But_Color";
      this.But_Color.Size = new System.Drawing.Size(145, 23);
      this.But_Color.TabIndex = 16;
      this.But_Color.Text = "Farbe wählen";
      this.But_Color.UseVisualStyleBackColor = true;
      this.But_Color.Click += new System.EventHandler(this.But_Color_Click);
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(31, 42);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(37, 13);
      this.label2.TabIndex = 15;
      this.label2.Text = "Farbe:";
      // 
      // NUD_Alpha
      // 
      this.NUD_Alpha.Location = new System.Drawing.Point(126, 86);
      this.NUD_Alpha.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
      this.NUD_Alpha.Name = "NUD_Alpha";
      this.NUD_Alpha.Size = new System.Drawing.Size(51, 20);
      this.NUD_Alpha.TabIndex = 14;
      this.NUD_Alpha.Value = new decimal(new int[] {
            255,
            0,
            0,
            0});
      // 
      // LBL_Alpha
      // 
      this.LBL_Alpha.AutoSize = true;
      this.LBL_Alpha.Location = new System.Drawing.Point(31, 88);
      this.LBL_Alpha.Name = "LBL_Alpha";
      this.LBL_Alpha.Size = new System.Drawing.Size(89, 13);
      this.LBL_Alpha.TabIndex = 13;
      this.LBL_Alpha.Text = "Transparenzwert:";
      // 
      // RB_3DFace
      // 
      this.RB_3DFace.AutoSize = true;
      this.RB_3DFace.Location = new System.Drawing.Point(126, 112);
      this.RB_3DFace.Name = "RB_3DFace";
      this.RB_3DFace.Size = new System.Drawing.Size(82, 17);
      this.RB_3DFace.TabIndex = 12;
      this.RB_3DFace.TabStop = true;
      this.RB_3DFace.Text = "als 3D-Face";
      this.RB_3DFace.UseVisualStyleBackColor = true;
      // 
      // RB_PolyFace
      // 
      this.RB_PolyFace.AutoSize = true;
      this.RB_PolyFace.Location = new System.Drawing.Point(34, 112);
      this.RB_PolyFace.Name = "RB_PolyFace";
      this.RB_PolyFace.Size = new System.Drawing.Size(82, 17);
      this.RB_PolyFace.TabIndex = 11;
      this.RB_PolyFace.TabStop = true;
      this.RB_PolyFace.Text = "als Polyface";
      this.RB_PolyFace.UseVisualStyleBackColor = true;
      // 
      // But_SelSymbol
      // 
      this.But_SelSymbol.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.But_SelSymbol.Location = new System.Drawing.Point(274, 215);
      this.But_SelSymbol.Name = "But_SelSymbol";
      this.But_SelSymbol.Size = new System.Drawing.Size(37, 23);
      this.But_SelSymbol.TabIndex = 10;
      this.But_SelSymbol.Text = "...";
      this.But_SelSymbol.UseVisualStyleBackColor = true;
      this.But_SelSymbol.Click += new System.EventHandler(this.But_SelSymbol_Click);
      // 
      // EDT_Scale
      // 
      this.EDT_Scale.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.EDT_Scale.Location = new System.Drawing.Point(115, 244);
      this.EDT_Scale.Name = "EDT_Scale";
      this.EDT_Scale.Size = new System.Drawing.Size(64, 20);
      this.EDT_Scale.TabIndex = 9;
      // 
      // label4
      // 
      this.label4.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.label4.AutoSize = true;
      this.label4.Location = new System.Drawing.Point(31, 247);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(51, 13);
      this.label4.TabIndex = 8;
      this.label4.Text = "Maßstab:";
      // 
      // Edt_Symbol
      // 
      this.Edt_Symbol.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.Edt_Symbol.Location = new System.Drawing.Point(115, 218);
      this.Edt_Symbol.Name = "Edt_Symbol";
      this.Edt_Symbol.Size = new System.Drawing.Size(153, 20);
      this.Edt_Symbol.TabIndex = 7;
      // 
      // label3
      // 
      this.label3.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(31, 221);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(70, 13);
      this.label3.TabIndex = 6;
      this.label3.Text = "Punktsymbol:";
      // 
      // Chkb_ShowPkt
      // 
      this.Chkb_ShowPkt.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.Chkb_ShowPkt.AutoSize = true;
      this.Chkb_ShowPkt.Location = new System.Drawing.Point(14, 196);
      this.Chkb_ShowPkt.Name = "Chkb_ShowPkt";
      this.Chkb_ShowPkt.Size = new System.Drawing.Size(165, 17);
      this.Chkb_ShowPkt.TabIndex = 5;
      this.Chkb_ShowPkt.Text = "Punkte als Symbole anzeigen";
      this.Chkb_ShowPkt.UseVisualStyleBackColor = true;
      this.Chkb_ShowPkt.CheckedChanged += new System.EventHandler(this.Chkb_Show_CheckedChanged);
      // 
      // Chkb_ShowRnd
      // 
      this.Chkb_ShowRnd.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.Chkb_ShowRnd.AutoSize = true;
      this.Chkb_ShowRnd.Location = new System.Drawing.Point(14, 173);
      this.Chkb_ShowRnd.Name = "Chkb_ShowRnd";
      this.Chkb_ShowRnd.Size = new System.Drawing.Size(131, 17);
      this.Chkb_ShowRnd.TabIndex = 4;
      this.Chkb_ShowRnd.Text = "Randkanten anzeigen";
      this.Chkb_ShowRnd.UseVisualStyleBackColor = true;
      // 
      // Chkb_ShowBrk
      // 
      this.Chkb_ShowBrk.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.Chkb_ShowBrk.AutoSize = true;
      this.Chkb_ShowBrk.Location = new System.Drawing.Point(14, 150);
      this.Chkb_ShowBrk.Name = "Chkb_ShowBrk";
      this.Chkb_ShowBrk.Size = new System.Drawing.Size(133, 17);
      this.Chkb_ShowBrk.TabIndex = 3;
      this.Chkb_ShowBrk.Text = "Bruchkanten anzeigen";
      this.Chkb_ShowBrk.UseVisualStyleBackColor = true;
      // 
      // But_DefColors
      // 
      this.But_DefColors.Location = new System.Drawing.Point(166, 59);
      this.But_DefColors.Name = "But_DefColors";
      this.But_DefColors.Size = new System.Drawing.Size(145, 23);
      this.But_DefColors.TabIndex = 2;
      this.But_DefColors.Text = "Farbabstufung bestimmen";
      this.But_DefColors.UseVisualStyleBackColor = true;
      this.But_DefColors.Click += new System.EventHandler(this.But_DefColors_Click);
      // 
      // Chkb_ShowNetColored
      // 
      this.Chkb_ShowNetColored.AutoSize = true;
      this.Chkb_ShowNetColored.Location = new System.Drawing.Point(34, 63);
      this.Chkb_ShowNetColored.Name = "Chkb_ShowNetColored";
      this.Chkb_ShowNetColored.Size = new System.Drawing.Size(107, 17);
      this.Chkb_ShowNetColored.TabIndex = 1;
      this.Chkb_ShowNetColored.Text = "farblich abgestuft";
      this.Chkb_ShowNetColored.UseVisualStyleBackColor = true;
      // 
      // Chkb_ShowNet
      // 
      this.Chkb_ShowNet.AutoSize = true;
      this.Chkb_ShowNet.Location = new System.Drawing.Point(14, 19);
      this.Chkb_ShowNet.Name = "Chkb_ShowNet";
      this.Chkb_ShowNet.Size = new System.Drawing.Size(137, 17);
      this.Chkb_ShowNet.TabIndex = 0;
      this.Chkb_ShowNet.Text = "Vermaschung anzeigen";
      this.Chkb_ShowNet.UseVisualStyleBackColor = true;
      this.Chkb_ShowNet.CheckedChanged += new System.EventHandler(this.Chkb_Show_CheckedChanged);
      // 
      // groupBox2
      // 
      this.groupBox2.Controls.Add(this.Chkb_Pkt);
      this.groupBox2.Controls.Add(this.Chkb_Rnd);
      this.groupBox2.Controls.Add(this.Chkb_Brk);
      this.groupBox2.Controls.Add(this.Chkb_DGM);
      this.groupBox2.Controls.Add(this.label6);
      this.groupBox2.Controls.Add(this.Rb_DelNothing);
      this.groupBox2.Controls.Add(this.Rb_DelAll);
      this.groupBox2.Controls.Add(this.Rb_DelOnlyDgm);
      this.groupBox2.Controls.Add(this.label5);
      this.groupBox2.Location = new System.Drawing.Point(359, 38);
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.Size = new System.Drawing.Size(229, 245);
      this.groupBox2.TabIndex = 3;
      this.groupBox2.TabStop = false;
      this.groupBox2.Text = "bestehende Layer löschen";
      // 
      // Chkb_Pkt
      // 
      this.Chkb_Pkt.AutoSize = true;
      this.Chkb_Pkt.Location = new System.Drawing.Point(44, 205);
      this.Chkb_Pkt.Name = "Chkb_Pkt";
      this.Chkb_Pkt.Size = new System.Drawing.Size(138, 17);
      this.Chkb_Pkt.TabIndex = 8;
      this.Chkb_Pkt.Text = "Layer GTCDGMPKT_...";
      this.Chkb_Pkt.UseVisualStyleBackColor = true;
      // 
      // Chkb_Rnd
      // 
      this.Chkb_Rnd.AutoSize = true;
      this.Chkb_Rnd.Location = new System.Drawing.Point(44, 183);
      this.Chkb_Rnd.Name = "Chkb_Rnd";
      this.Chkb_Rnd.Size = new System.Drawing.Size(141, 17);
      this.Chkb_Rnd.TabIndex = 7;
      this.Chkb_Rnd.Text = "Layer GTCDGMRND_...";
      this.Chkb_Rnd.UseVisualStyleBackColor = true;
      // 
      // Chkb_Brk
      // 
      this.Chkb_Brk.AutoSize = true;
      this.Chkb_Brk.Location = new System.Drawing.Point(44, 160);
      this.Chkb_Brk.Name = "Chkb_Brk";
      this.Chkb_Brk.Size = new System.Drawing.Size(139, 17);
      this.Chkb_Brk.TabIndex = 6;
      this.Chkb_Brk.Text = "Layer GTCDGMBRK_...";
      this.Chkb_Brk.UseVisualStyleBackColor = true;
      // 
      // Chkb_DGM
      // 
      this.Chkb_DGM.AutoSize = true;
      this.Chkb_DGM.Location = new System.Drawing.Point(44, 140);
      this.Chkb_DGM.Name = "Chkb_DGM";
      this.Chkb_DGM.Size = new System.Drawing.Size(117, 17);
      this.Chkb_DGM.TabIndex = 5;
      this.Chkb_DGM.Text = "Layer MELBEVIK_...";
      this.Chkb_DGM.UseVisualStyleBackColor = true;
      // 
      // label6
      // 
      this.label6.AutoSize = true;
      this.label6.Location = new System.Drawing.Point(23, 123);
      this.label6.Name = "label6";
      this.label6.Size = new System.Drawing.Size(190, 13);
      this.label6.TabIndex = 4;
      this.label6.Text = "Welche Layer sollen gelöscht werden?";
      // 
      // Rb_DelNothing
      // 
      this.Rb_DelNothing.AutoSize = true;
      this.Rb_DelNothing.Location = new System.Drawing.Point(44, 86);
      this.Rb_DelNothing.Name = "Rb_DelNothing";
      this.Rb_DelNothing.Size = new System.Drawing.Size(93, 17);
      this.Rb_DelNothing.TabIndex = 3;
      this.Rb_DelNothing.TabStop = true;
      this.Rb_DelNothing.Text = "nichts löschen";
      this.Rb_DelNothing.UseVisualStyleBackColor = true;
      this.Rb_DelNothing.CheckedChanged += new System.EventHandler(this.Rb_Del_CheckedChanged);
      // 
      // Rb_DelAll
      // 
      this.Rb_DelAll.AutoSize = true;
      this.Rb_DelAll.Location = new System.Drawing.Point(44, 63);
      this.Rb_DelAll.Name = "Rb_DelAll";
      this.Rb_DelAll.Size = new System.Drawing.Size(86, 17);
      this.Rb_DelAll.TabIndex = 2;
      this.Rb_DelAll.TabStop = true;
      this.Rb_DelAll.Text = "alles löschen";
      this.Rb_DelAll.UseVisualStyleBackColor = true;
      this.Rb_DelAll.CheckedChanged += new System.EventHandler(this.Rb_Del_CheckedChanged);
      // 
      // Rb_DelOnlyDgm
      // 
      this.Rb_DelOnlyDgm.AutoSize = true;
      this.Rb_DelOnlyDgm.Location = new System.Drawing.Point(44, 40);
      this.Rb_DelOnlyDgm.Name = "Rb_DelOnlyDgm";
      this.Rb_DelOnlyDgm.Size = new System.Drawing.Size(148, 17);
      this.Rb_DelOnlyDgm.TabIndex = 1;
      this.Rb_DelOnlyDgm.TabStop = true;
      this.Rb_DelOnlyDgm.Text = "nur DGM-Objekte löschen";
      this.Rb_DelOnlyDgm.UseVisualStyleBackColor = true;
      this.Rb_DelOnlyDgm.CheckedChanged += new System.EventHandler(this.Rb_Del_CheckedChanged);
      // 
      // label5
      // 
      this.label5.AutoSize = true;
      this.label5.Location = new System.Drawing.Point(23, 23);
      this.label5.Name = "label5";
      this.label5.Size = new System.Drawing.Size(134, 13);
      this.label5.TabIndex = 0;
      this.label5.Text = "Was soll gelöscht werden?";
      // 
      // But_Ok
      // 
      this.But_Ok.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
      this.But_Ok.Location = new System.Drawing.Point(344, 327);
      this.But_Ok.Name = "But_Ok";
      this.But_Ok.Size = new System.Drawing.Size(75, 23);
      this.But_Ok.TabIndex = 4;
      this.But_Ok.Text = "OK";
      this.But_Ok.UseVisualStyleBackColor = true;
      this.But_Ok.Click += new System.EventHandler(this.But_Ok_Click);
      // 
      // But_Cancel
      // 
      this.But_Cancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
      this.But_Cancel.Location = new System.Drawing.Point(430, 327);
      this.But_Cancel.Name = "But_Cancel";
      this.But_Cancel.Size = new System.Drawing.Size(75, 23);
      this.But_Cancel.TabIndex = 5;
      this.But_Cancel.Text = "Abbrechen";
      this.But_Cancel.UseVisualStyleBackColor = true;
      this.But_Cancel.Click += new System.EventHandler(this.But_Cancel_Click);
      // 
      // But_Help
      // 
      this.But_Help.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
      this.But_Help.Location = new System.Drawing.Point(513, 327);
      this.But_Help.Name = "But_Help";
      this.But_Help.Size = new System.Drawing.Size(75, 23);
      this.But_Help.TabIndex = 6;
      this.But_Help.Text = "Hilfe";
      this.But_Help.UseVisualStyleBackColor = true;
      this.But_Help.Click += new System.EventHandler(this.But_Help_Click);
      // 
      // Frm_melbeVik_Show
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(603, 362);
      this.Controls.Add(this.But_Help);
      this.Controls.Add(this.But_Cancel);
      this.Controls.Add(this.But_Ok);
      this.Controls.Add(this.groupBox2);
      this.Controls.Add(this.groupBox1);
      this.Controls.Add(this.Lbl_DgmName);
      this.Controls.Add(this.label1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "Frm_melbeVik_Show";
      this.Text = "melbeVik - digitales Geländemodell anzeigen";
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.NUD_Alpha)).EndInit();
      this.groupBox2.ResumeLayout(false);
      this.groupBox2.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }


    #endregion

  }
}
