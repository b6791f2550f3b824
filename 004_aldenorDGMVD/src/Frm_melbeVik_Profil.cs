/*
 * A modal WinForms dialog that edits the parameters for drawing a profile diagram from a profile
 * line inside a VectorDraw document. The constructor works on the object returned by Clone. It
 * lists the profile line's point numbers as base stations and pushes the parameters into the
 * controls with SetDlgItems, then SetItemModes enables or disables the controls. The user either
 * enables axis generation or picks an existing value axis in the drawing; the pick handler hides
 * the dialog, reads the axis into the diagram, copies its ranges into the parameters and refreshes
 * the controls. OK reads the controls back with GetDlgItems, validates them and closes with
 * DialogResult.OK, after which the caller reads DefinedParameter.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.Dialogs;
using VectorDraw.Actions;
using System.Resources;
using aldenor.DGM_VD.Properties;

namespace aldenor.DGM_VD
{
  /// <summary>
  /// Zusammenfassung für Frm_melbeVik_Profil.
  /// </summary>
  public class Frm_melbeVik_Profil : System.Windows.Forms.Form
  {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.CheckBox ChkB_Create;
    private System.Windows.Forms.NumericUpDown NUD_Horizonte;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Button BUT_PickAchse;
    private System.Windows.Forms.GroupBox GrpB_Y_Achse;
    private System.Windows.Forms.NumericUpDown NUD_Y_nPnts;
    private System.Windows.Forms.Label label10;
    private System.Windows.Forms.TextBox EDT_Y_Scale;
    private System.Windows.Forms.Label LBL_Y_Scale;
    private System.Windows.Forms.TextBox EDT_Y_Step;
    private System.Windows.Forms.Label LBL_Y_Step;
    private System.Windows.Forms.TextBox EDT_Y_Min;
    private System.Windows.Forms.Label label7;
    private System.Windows.Forms.TextBox EDT_Y_Max;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.GroupBox GrpB_X_Achse;
    private System.Windows.Forms.Label label8;
    private System.Windows.Forms.TextBox EDT_X_Step;
    private System.Windows.Forms.Label label9;
    private System.Windows.Forms.NumericUpDown NUD_Dezimal;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.TextBox EDT_TextHeight;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.TextBox EDT_StationsWert;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.ComboBox CB_PunktNr;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.CheckBox ChkB_PktNrOben;
    private System.Windows.Forms.CheckBox ChkB_ShowPktNr;
    private System.Windows.Forms.RadioButton RB_Style_M;
    private System.Windows.Forms.RadioButton RB_Style_KM;
    private System.Windows.Forms.Label label11;
    private System.Windows.Forms.TextBox EDT_Layer;
    private System.Windows.Forms.Label label12;
    private System.Windows.Forms.TextBox EDT_LineWidth;
    private System.Windows.Forms.NumericUpDown NUD_Color;
    private System.Windows.Forms.Button BUT_Color;
    private System.Windows.Forms.Button BUT_Help;
    private System.Windows.Forms.Button BUT_Cancel;
    private System.Windows.Forms.Button BUT_Ok;
    private System.Windows.Forms.Label LBL_MinValue;
    private System.Windows.Forms.Label LBL_MaxValue;

    // member
    private CL_melbeVik_Parameter_Profil m_clParameter;        // Parameter für die Erstellung des Profils
    /// <summary>
    /// Taken from the cloned parameters; the pick handler loads the picked axis into it and may
    /// rewrite the range of its length axis.
    /// </summary>
    private aldenor.Achse.aldenorDiagramm m_clDiagramm;              // Diagramm
    /// <summary>
    /// Supplies the point numbers for the base station list and, through GesamtLaenge, the range of
    /// a length axis that has not been defined yet.
    /// </summary>
    private aldenor.GEO.CL_aldenorProfilePoly m_clSpur;              // Profillinie
    /// <summary>
    /// Used for command-line prompts, interactive entity and point picking, and as the palette
    /// source for colour indices.
    /// </summary>
    private VectorDraw.Professional.vdObjects.vdDocument m_clVdDocument;    // zugehöriges Dokument

    /// <summary>
    /// Konstruktor
    /// </summary>
    public Frm_melbeVik_Profil(
      CL_melbeVik_Parameter_Profil clParameter,          // Parameter für die Erstellung des Profils
      aldenor.GEO.CL_aldenorProfilePoly clSpur,                        // Profillinie
      VectorDraw.Professional.vdObjects.vdDocument clVdDocument       // zugehöriges Dokument
    )
    {
      //
      // Erforderlich für die Windows Form-Designerunterstützung
      //
      InitializeComponent();

      // Parameter
      m_clParameter = clParameter.Clone();
      m_clDiagramm = m_clParameter.m_clDiagramm;

      // FS-Liste der Profillinie
      m_clSpur = clSpur;

      // kein Signal für Pick der Achse
      m_clParameter.m_bAchseGepickt = false;

      // Dokument
      m_clVdDocument = clVdDocument;

      // alle Punktnummern zur Basisstation eintragen
      for (int i = 0; i < m_clSpur.Count; i++)
      {
        // Items are added in the profile line's point order, so index 0 is the first point.
        CB_PunktNr.Items.Add (m_clSpur[i].m_csPunktnr);
      }
      if (m_clSpur.Count > 0)
      {
        // The combo box is a DropDownList, so setting Text selects the matching item; with an
        // empty profile line nothing is selected and GetDlgItems stores an empty base point
        // number.
        CB_PunktNr.Text = m_clSpur[0].m_csPunktnr;
      }

      // Min, Max
      LBL_MaxValue.Text = m_clParameter.m_dMaxDataValue_Y.ToString("F2");
      // The data range is shown read-only with two decimals in the current culture, e.g. 12.345
      // appears as "12.35" (or "12,35").
      LBL_MinValue.Text = m_clParameter.m_dMinDataValue_Y.ToString("F2");

      // Dialogfelder mit den aktuellen Parametern füllen
      SetDlgItems();

      // Eigenschaften der Dlg-Elemente setzen
      SetItemModes();
    }

    #region Properties
    /// <summary>
    /// Property für die Parameter
    /// </summary>
    public CL_melbeVik_Parameter_Profil DefinedParameter
    {
      // Returns the working copy that all handlers write into; it is only meaningful to the caller
      // after the dialog ends with OK.
      get { return m_clParameter; }
    }
    #endregion


    #region private methodes
    /// <summary>
    /// Demodes setzen
    /// </summary>
    void SetItemModes()
    {
      // The generation checkbox governs all axis fields; layer, colour, line width, decimals and
      // the pick button are not changed here and stay as they are.
      bool bActive = ChkB_Create.Checked;

      // Horizonte zeichnen
      NUD_Horizonte.Enabled = bActive;

      // Y Achse
      EDT_Y_Max.Enabled = bActive;
      EDT_Y_Min.Enabled = bActive;
      EDT_Y_Scale.Enabled = bActive;
      EDT_Y_Step.Enabled = bActive;
      EDT_TextHeight.Enabled = bActive;

      // PunktNr
      ChkB_ShowPktNr.Enabled = bActive;
      // Needs both checkboxes, e.g. generation on but point numbers off disables the step and
      // "oben" fields while the point-number checkbox itself stays enabled.
      NUD_Y_nPnts.Enabled = bActive && ChkB_ShowPktNr.Checked;
      ChkB_PktNrOben.Enabled = bActive && ChkB_ShowPktNr.Checked;

      // X Achse
      EDT_X_Step.Enabled = bActive;
      CB_PunktNr.Enabled = bActive;
      EDT_StationsWert.Enabled = bActive;
      RB_Style_KM.Enabled = bActive;
      RB_Style_M.Enabled = bActive;
    }

    /// <summary>
    /// Dialogfelder füllen mit den aktuellen Parametern
    /// </summary>
    private void SetDlgItems()
    {
      // Achsen-Parameter
      ChkB_Create.Checked = m_clParameter.m_bCreateAxes;
      // NumericUpDown throws ArgumentOutOfRangeException for values outside its limits (Horizonte
      // 0 to 20, Color 0 to 256, step and decimals at least 1), so stored parameters must lie
      // inside them.
      NUD_Horizonte.Value = m_clParameter.m_nAnzHorizonte;

      // Layer
      EDT_Layer.Text = m_clParameter.m_csLayer;
      NUD_Color.Value = m_clParameter.m_nLineColor;
      // Invariant culture writes a dot as decimal separator, which matches the invariant parsing
      // in GetDlgItems, so values round-trip whatever the user's locale.
      EDT_LineWidth.Text = m_clParameter.m_dLineWidth.ToString(System.Globalization.CultureInfo.InvariantCulture);

      // Profilwerte
      EDT_Y_Max.Text = m_clParameter.m_dMaxValue_Y.ToString(System.Globalization.CultureInfo.InvariantCulture);
      EDT_Y_Min.Text = m_clParameter.m_dMinValue_Y.ToString(System.Globalization.CultureInfo.InvariantCulture);
      EDT_Y_Step.Text = m_clParameter.m_dTicks_Y.ToString(System.Globalization.CultureInfo.InvariantCulture);
      EDT_Y_Scale.Text = m_clParameter.m_dScale_Y.ToString(System.Globalization.CultureInfo.InvariantCulture);
      NUD_Y_nPnts.Value = m_clParameter.m_nStepPunktnr;
      // Setting this checkbox raises its CheckedChanged handler, which calls SetItemModes; the
      // generation checkbox is wired to Click instead and raises nothing here.
      ChkB_ShowPktNr.Checked = m_clParameter.m_bMitPunktnr;
      ChkB_PktNrOben.Checked = m_clParameter.m_bPunktnrOben;

      EDT_X_Step.Text = m_clParameter.m_dTicks_X.ToString(System.Globalization.CultureInfo.InvariantCulture);
      // Style 1 checks km, style 2 checks m; any other value leaves both unchecked, and
      // GetDlgItems then stores 2.
      RB_Style_KM.Checked = (m_clParameter.m_nStil == 1);
      RB_Style_M.Checked = (m_clParameter.m_nStil == 2);
      EDT_StationsWert.Text = m_clParameter.m_csBasisWert;

      EDT_TextHeight.Text = m_clParameter.m_dTxtHeight.ToString(System.Globalization.CultureInfo.InvariantCulture);
      NUD_Dezimal.Value = m_clParameter.m_nDezimal;
    }

    /// <summary>
    /// Parameter aus den Dialogfeldern lesen
    /// </summary>
    void GetDlgItems()
    {
      // Achse erstellen
      m_clParameter.m_bCreateAxes = ChkB_Create.Checked;
      // Generation flag and horizon count are always read; the axis values only when generation is
      // on, so values taken from a picked axis are kept otherwise.
      m_clParameter.m_nAnzHorizonte = (int)NUD_Horizonte.Value;

      // Parameter der Achsen
      if (m_clParameter.m_bCreateAxes)
      {
        m_clParameter.m_bMitPunktnr = ChkB_ShowPktNr.Checked;
        m_clParameter.m_bPunktnrOben = ChkB_PktNrOben.Checked;
        m_clParameter.m_nStepPunktnr = (int)NUD_Y_nPnts.Value;

        // Fields are parsed in this order and written at once, so if e.g. the Y step is not a
        // number, max and min are already stored when the FormatException leaves.
        m_clParameter.m_dMaxValue_Y = Double.Parse(EDT_Y_Max.Text.Trim(), CultureInfo.InvariantCulture);
        m_clParameter.m_dMinValue_Y = Double.Parse(EDT_Y_Min.Text.Trim(), CultureInfo.InvariantCulture);
        m_clParameter.m_dTicks_Y = Double.Parse(EDT_Y_Step.Text.Trim(), CultureInfo.InvariantCulture);
        m_clParameter.m_dScale_Y = Double.Parse(EDT_Y_Scale.Text.Trim(), CultureInfo.InvariantCulture);
        m_clParameter.m_dTicks_X = Double.Parse(EDT_X_Step.Text.Trim(), CultureInfo.InvariantCulture);
        // km checked gives 1, otherwise 2.
        m_clParameter.m_nStil = RB_Style_KM.Checked ? 1 : 2;
        m_clParameter.m_csBasisWert = EDT_StationsWert.Text;
        // Stores the combo text, i.e. the selected point number or an empty string when the
        // profile line has no points.
        m_clParameter.m_csBasisPktNr = CB_PunktNr.Text;
        m_clParameter.m_dTxtHeight = Double.Parse(EDT_TextHeight.Text.Trim(), CultureInfo.InvariantCulture);
      }

      // Dezimalstellen
      m_clParameter.m_nDezimal = (int)NUD_Dezimal.Value;

      // Layer
      m_clParameter.m_nLineColor = (int)NUD_Color.Value;
      m_clParameter.m_csLayer = EDT_Layer.Text.Trim();
      // Line width is parsed even with generation off, so a non-numeric width also raises
      // FormatException.
      m_clParameter.m_dLineWidth = Double.Parse(EDT_LineWidth.Text.Trim(), CultureInfo.InvariantCulture);
    }
    /// <summary>
    /// OK-Button
    /// </summary>
    private void BUT_Ok_Click(object sender, System.EventArgs e)
    {
      // Double.Parse throws FormatException on text that is not a number; the dialog then stays
      // open with a message.
      try
      {
        GetDlgItems();
      }
      catch (FormatException)
      {
        System.Windows.Forms.MessageBox.Show(dorvoVioRes.IDS_DGMLIB_34180, dorvoVioRes.MSG_Titel_Error);
        return;
      }
      // One source of axes is required: either generate them or have picked one, which sets
      // m_bAchseGepickt.
      if (m_clParameter.m_bCreateAxes == false && m_clParameter.m_bAchseGepickt == false)
      {
        System.Windows.Forms.MessageBox.Show(dorvoVioRes.ERR_NoAxisPicked, dorvoVioRes.MSG_Titel_Error);
        return;
      }

      // Layer zulässig?
      if (aldenor.VDRAW.CL_aldenorVDRAW.CheckLayerName(m_clParameter.m_csLayer) == null)
      {
        // A null result from CheckLayerName is treated as an invalid name; focus goes back to the
        // layer field.
        System.Windows.Forms.MessageBox.Show(dorvoVioRes.ERR_IllegalLayerName, dorvoVioRes.MSG_Titel_Error);
        EDT_Layer.Focus();
        return;
      }

      // Range checks apply only to generated axes; values read from a picked axis are accepted as
      // they are.
      if (m_clParameter.m_bCreateAxes)
      {
        // sinnvolle Werte
        if (m_clParameter.m_dScale_Y <= 0.0)
        {
          System.Windows.Forms.MessageBox.Show(dorvoVioRes.ERR_IllegalMasstab, dorvoVioRes.MSG_Titel_Error);
          EDT_Y_Scale.Focus();
          return;
        }

        if (m_clParameter.m_dTicks_X <= 0.0)
        {
          System.Windows.Forms.MessageBox.Show(dorvoVioRes.ERR_IllegalStep, dorvoVioRes.MSG_Titel_Error);
          EDT_X_Step.Focus();
          return;
        }

        // The entered range is silently widened to cover the data, e.g. data 12.3..48.7 with entry
        // 20..40 becomes 12.3..48.7, while 10..50 is kept; this happens before the step check, so
        // it persists even if that check fails.
        if (m_clParameter.m_dMinValue_Y > m_clParameter.m_dMinDataValue_Y)
        {
          m_clParameter.m_dMinValue_Y = m_clParameter.m_dMinDataValue_Y;
        }
        if (m_clParameter.m_dMaxValue_Y < m_clParameter.m_dMaxDataValue_Y)
        {
          m_clParameter.m_dMaxValue_Y = m_clParameter.m_dMaxDataValue_Y;
        }
        if (m_clParameter.m_dTicks_Y <= 0.0)
        {
          System.Windows.Forms.MessageBox.Show(dorvoVioRes.ERR_IllegalStep, dorvoVioRes.MSG_Titel_Error);
          EDT_Y_Step.Focus();
          return;
        }

        if (m_clParameter.m_dTxtHeight <= 0.0)
        {
          System.Windows.Forms.MessageBox.Show(dorvoVioRes.ERR_IllegalTextHeight, dorvoVioRes.MSG_Titel_Error);
          EDT_TextHeight.Focus();
          return;
        }
      }

      // The caller sees OK and then reads DefinedParameter.
      DialogResult = DialogResult.OK;
      this.Close();
    }

    /// <summary>
    /// Button Abbrechen
    /// </summary>
    private void BUT_Cancel_Click(object sender, System.EventArgs e)
    {
      // On Cancel the caller can ignore DefinedParameter; edits stayed in the cloned object.
      DialogResult = DialogResult.Cancel;
      this.Close();
    }
    /// <summary>
    /// Button Hilfe
    /// </summary>
    private void BUT_Help_Click(object sender, System.EventArgs e)
    {
      // Opens the application's help file at its table of contents with the resource string as
      // parameter.
      Help.ShowHelp(this, aldenor.DGM.CL_melbeVik_App.HelpFile, HelpNavigator.TableOfContents, dorvoVioRes.IDH_HLP_33518);
    }
    /// <summary>
    /// Achse picken
    /// </summary>
    private void BUT_PickAchse_Click(object sender, System.EventArgs e)
    {
      // The dialog is hidden so the user can click in the drawing; the finally block shows it
      // again on every path, including the early returns inside try.
      gPoint ptPick = new gPoint();
      Hide();
      try
      {
        vdFigure picked_fig = null;

        m_clVdDocument.Prompt(dorvoVioRes.PROMPT_Achse);
        // Any status other than Success (e.g. the user cancels) skips the whole block and the
        // controls are just refreshed from unchanged parameters.
        StatusCode stat = m_clVdDocument.ActionUtility.getUserEntity(out picked_fig, out ptPick);
        m_clVdDocument.Prompt(null);
        if (stat == StatusCode.Success)
        {
          // Only a 3D line object can be a diagram axis; other entities end the pick with a
          // message.
          if (!aldenor.VDRAW.CL_aldenorVDRAW.Is3DLineObject(picked_fig))
          {
            MessageBox.Show(dorvoVioRes.IDS_MSG_10113);
            Show();
            return;
          }
          // Achsen-Objekt?
          if (m_clDiagramm.GetExtDataTyp(picked_fig) != aldenor.Achse.eAchsTyp.WERTE)
          {
            // The picked line must carry extended data of a value axis (eAchsTyp.WERTE), not of
            // another axis type.
            MessageBox.Show(dorvoVioRes.ERR_NoValueAxis);
            Show();
            return;
          }

          // ExtData holen
          if (m_clDiagramm.GetExtData(m_clVdDocument, picked_fig, true) == false)
          {
            // GetExtData failing returns without refreshing the controls; the parameters are
            // unchanged.
            m_clVdDocument.Prompt("\r\n" + dorvoVioRes.ERR_PickedAxis);
            m_clVdDocument.Prompt(null);
            return;
          }

          // jetzt BasisPunkt der Achse einstellen
          VectorDraw.Geometry.OsnapMode oldOsnap = m_clVdDocument.osnapMode;
          // Snapping is limited to end and insertion points while the base point is picked and
          // restored right after the call.
          m_clVdDocument.osnapMode = VectorDraw.Geometry.OsnapMode.END | VectorDraw.Geometry.OsnapMode.INS;
          gPoint pt = new gPoint(m_clDiagramm.BasePoint.X, m_clDiagramm.BasePoint.Y, m_clDiagramm.BasePoint.Z);
          m_clVdDocument.Prompt(dorvoVioRes.PROMPT_BasePointAchse);
          stat = m_clVdDocument.ActionUtility.getUserPoint(out pt);
          m_clVdDocument.Prompt(null);
          m_clVdDocument.osnapMode = oldOsnap;

          // A cancelled base point pick leaves the axis data already loaded into the diagram, but
          // the parameters are not updated.
          if (stat != StatusCode.Success)
          {
            m_clVdDocument.Prompt("\r\n" + dorvoVioRes.IDS_MSG_10005);
            m_clVdDocument.Prompt(null);
            return;
          }
          aldenor.GEO.Point3D Ppt = new aldenor.GEO.Point3D(pt.x, pt.y, pt.z);
          // The diagram's base point is replaced by the point the user snapped to.
          m_clDiagramm.SetBasePoint(Ppt);

          // die Achse beschreiben
          m_clParameter.m_bCreateAxes = false;
          // Marking the axis as picked satisfies the OK check that otherwise demands axis
          // generation.
          m_clParameter.m_bAchseGepickt = true;
          // With Hochwert orientation the value axis is AxisYH and the length axis AxisXR;
          // otherwise the roles are swapped and the same values are read from the other axis.
          if (m_clDiagramm.Ausrichtung == aldenor.Achse.eAchsAusrichtung.Hochwert)
          {
            m_clParameter.m_dMinValue_Y = m_clDiagramm.AxisYH.MinValue;
            m_clParameter.m_dMaxValue_Y = m_clDiagramm.AxisYH.MaxValue;
            m_clParameter.m_dTicks_Y = m_clDiagramm.AxisYH.StepTextValue;
            m_clParameter.m_dScale_Y = m_clDiagramm.AxisYH.Massstab;
            m_clParameter.m_dTicks_X = m_clDiagramm.AxisXR.StepTextValue;

            // ist die X-Achse noch undefiniert? Wenn Rechtswert oder Station, dann vorbelegen
            if (m_clDiagramm.AxisXR.AppXEDKennung == 9970 ||
                m_clDiagramm.AxisXR.AppXEDKennung == 9972)
            {
              // The length axis range spans 0 and the profile length, e.g. length 250 gives
              // 0..250; Prepare is called after the range changes.
              m_clDiagramm.AxisXR.MinValue = Math.Min(0, m_clSpur.GesamtLaenge());
              m_clDiagramm.AxisXR.MaxValue = Math.Max(0, m_clSpur.GesamtLaenge());
              m_clDiagramm.Prepare();
            }
          }
          else
          {
            m_clParameter.m_dMinValue_Y = m_clDiagramm.AxisXR.MinValue;
            m_clParameter.m_dMaxValue_Y = m_clDiagramm.AxisXR.MaxValue;
            m_clParameter.m_dTicks_Y = m_clDiagramm.AxisXR.StepTextValue;
            m_clParameter.m_dScale_Y = m_clDiagramm.AxisXR.Massstab;
            m_clParameter.m_dTicks_X = m_clDiagramm.AxisYH.StepTextValue;

            // ist die X-Achse noch undefiniert? Wenn Rechtswert oder Station, dann vorbelegen
            if (m_clDiagramm.AxisYH.AppXEDKennung == 9970 ||
                m_clDiagramm.AxisYH.AppXEDKennung == 9972)
            {
              m_clDiagramm.AxisYH.MinValue = Math.Min(0, m_clSpur.GesamtLaenge());
              m_clDiagramm.AxisYH.MaxValue = Math.Max(0, m_clSpur.GesamtLaenge());
              m_clDiagramm.Prepare();
            }
          }
          // The data range becomes the picked axis range, so OK's widening to the data range
          // cannot move beyond the axis.
          m_clParameter.m_dMinDataValue_Y = m_clParameter.m_dMinValue_Y;
          m_clParameter.m_dMaxDataValue_Y = m_clParameter.m_dMaxValue_Y;
          // Text height is always taken from AxisXR, regardless of orientation.
          m_clParameter.m_dTxtHeight = m_clDiagramm.AxisXR.TextHeight;
        }
      }
      catch (Exception exc)
      {
        // Any exception during picking is reported; the finally block still shows the dialog and
        // the controls are refreshed below.
        MessageBox.Show("Fehler bei der Wahl einer Polylinie: " + exc.Message);
      }
      finally
      {
        Show();
      }

      // Dialogfelder mit den aktuellen Parametern füllen
      SetDlgItems();

      // Eigenschaften der Dlg-Elemente setzen
      SetItemModes();
    }
    /// <summary>
    /// Button Linienfarbe pickt eine Farbe
    /// </summary>
    private void BUT_Color_Click(object sender, System.EventArgs e)
    {
      // The colour object is seeded with the document palette and the button's current colour so
      // the VectorDraw colour dialog opens with it.
      VectorDraw.Professional.vdObjects.vdColor Vdcolor = new VectorDraw.Professional.vdObjects.vdColor();
      Vdcolor.Palette = m_clVdDocument.Palette;
      Vdcolor.SystemColor = BUT_Color.BackColor;

      Form frm;
      frm = new VectorDraw.Professional.Dialogs.frmColor(Vdcolor);
      frm.ShowDialog(this);

      if (frm.DialogResult == DialogResult.OK)
      {
        BUT_Color.BackColor = Vdcolor.SystemColor;
      }
      // The index is copied even when the colour dialog was not confirmed; a changed value raises
      // NUD_Color_ValueChanged, which recolours the button from the index.
      NUD_Color.Value = Vdcolor.ColorIndex;
    }
    /// <summary>
    /// Farbe im Dialog geändert
    /// </summary>
    private void NUD_Color_ValueChanged(object sender, System.EventArgs e)
    {
      // Converts the palette index to a display colour through the document palette so the button
      // shows the chosen line colour.
      short col = (short)(NUD_Color.Value);
      VectorDraw.Professional.vdObjects.vdColor Vdcolor = new VectorDraw.Professional.vdObjects.vdColor();
      Vdcolor.Palette = m_clVdDocument.Palette;
      Vdcolor.ColorIndex = col;
      BUT_Color.BackColor = Vdcolor.SystemColor;
    }

    /// <summary>
    /// Change Achsen_Generierung
    /// </summary>
    private void ChkB_Create_CheckedChanged(object sender, System.EventArgs e)
    {
      // Wired to Click, so it runs only on user toggling, not when SetDlgItems sets Checked; that
      // is why the constructor and the pick handler call SetItemModes themselves.
      m_clParameter.m_bCreateAxes = ChkB_Create.Checked;
      SetItemModes();
    }

    /// <summary>
    /// Change Punktnummern darstellen
    /// </summary>
    private void ChkB_ShowPktNr_CheckedChanged(object sender, System.EventArgs e)
    {
      SetItemModes();
    }

    /// <summary>
    /// Min/Max-Werte neu gesetzt
    /// </summary>
    private void EDT_Y_MinMax_DoubleClick(object sender, System.EventArgs e)
    {
      // Rounds the data range outward to multiples of the Y step, e.g. data 12.3..48.7 with step
      // 5: max = ((int)9.74 + 1) * 5 = 50, min = (int)2.46 * 5 = 10; an exact 50 gives 55. The int
      // cast truncates toward zero, so data min -12.3 gives -10, which OK then lowers to -12.3.
      GetDlgItems();
      m_clParameter.m_dMaxValue_Y = ((int)(m_clParameter.m_dMaxDataValue_Y / m_clParameter.m_dTicks_Y) + 1) * m_clParameter.m_dTicks_Y;
      m_clParameter.m_dMinValue_Y = ((int)(m_clParameter.m_dMinDataValue_Y / m_clParameter.m_dTicks_Y)) * m_clParameter.m_dTicks_Y;
      EDT_Y_Max.Text = m_clParameter.m_dMaxValue_Y.ToString(System.Globalization.CultureInfo.InvariantCulture);
      EDT_Y_Min.Text = m_clParameter.m_dMinValue_Y.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
    #endregion

    #region Vom Windows Form-Designer generierter Code

    /// <summary>
    /// Bereinigen aller verwendeten Ressourcen.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // Disposes the designer container only on explicit disposal, not from a finalizer.
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }


    /// <summary>
    /// Erforderliche Methode für die Designerunterstützung. 
    /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
    /// </summary>
    private void InitializeComponent()
    {
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.NUD_Horizonte = new System.Windows.Forms.NumericUpDown();
      this.label1 = new System.Windows.Forms.Label();
      this.BUT_PickAchse = new System.Windows.Forms.Button();
      this.ChkB_Create = new System.Windows.Forms.CheckBox();
      this.GrpB_Y_Achse = new System.Windows.Forms.GroupBox();
      this.LBL_MinValue = new System.Windows.Forms.Label();
      this.LBL_MaxValue = new System.Windows.Forms.Label();
      this.NUD_Dezimal = new System.Windows.Forms.NumericUpDown();
      this.label3 = new System.Windows.Forms.Label();
      this.EDT_TextHeight = new System.Windows.Forms.TextBox();
      this.label2 = new System.Windows.Forms.Label();
      this.EDT_Y_Scale = new System.Windows.Forms.TextBox();
      this.LBL_Y_Scale = new System.Windows.Forms.Label();
      this.EDT_Y_Step = new System.Windows.Forms.TextBox();
      this.LBL_Y_Step = new System.Windows.Forms.Label();
      this.EDT_Y_Min = new System.Windows.Forms.TextBox();
      this.label7 = new System.Windows.Forms.Label();
      this.EDT_Y_Max = new System.Windows.Forms.TextBox();
      this.label6 = new System.Windows.Forms.Label();
      this.NUD_Y_nPnts = new System.Windows.Forms.NumericUpDown();
      this.label10 = new System.Windows.Forms.Label();
      this.GrpB_X_Achse = new System.Windows.Forms.GroupBox();
      this.RB_Style_M = new System.Windows.Forms.RadioButton();
      this.RB_Style_KM = new System.Windows.Forms.RadioButton();
      this.EDT_StationsWert = new System.Windows.Forms.TextBox();
      this.label5 = new System.Windows.Forms.Label();
      this.CB_PunktNr = new System.Windows.Forms.ComboBox();
      this.label4 = new System.Windows.Forms.Label();
      this.ChkB_PktNrOben = new System.Windows.Forms.CheckBox();
      this.ChkB_ShowPktNr = new System.Windows.Forms.CheckBox();
      this.label8 = new System.Windows.Forms.Label();
      this.EDT_X_Step = new System.Windows.Forms.TextBox();
      this.label9 = new System.Windows.Forms.Label();
      this.label11 = new System.Windows.Forms.Label();
      this.EDT_Layer = new System.Windows.Forms.TextBox();
      this.label12 = new System.Windows.Forms.Label();
      this.EDT_LineWidth = new System.Windows.Forms.TextBox();
      this.NUD_Color = new System.Windows.Forms.NumericUpDown();
      this.BUT_Color = new System.Windows.Forms.Button();
      this.BUT_Help = new System.Windows.Forms.Button();
      this.BUT_Cancel = new System.Windows.Forms.Button();
      this.BUT_Ok = new System.Windows.Forms.Button();
      this.groupBox1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.NUD_Horizonte)).BeginInit();
      this.GrpB_Y_Achse.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.NUD_Dezimal)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.NUD_Y_nPnts)).BeginInit();
      this.GrpB_X_Achse.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.NUD_Color)).BeginInit();
      this.SuspendLayout();
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.NUD_Horizonte);
      this.groupBox1.Controls.Add(this.label1);
      this.groupBox1.Controls.Add(this.BUT_PickAchse);
      this.groupBox1.Controls.Add(this.ChkB_Create);
      this.groupBox1.Location = new System.Drawing.Point(12, 12);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(545, 66);
      this.groupBox1.TabIndex = 0;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "Achse generieren";
      // 
      // NUD_Horizonte
      // 
      this.NUD_Horizonte.Location = new System.Drawing.Point(407, 28);
      this.NUD_Horizonte.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
      this.NUD_Horizonte.Name = "NUD_Horizonte";
      this.NUD_Horizonte.Size = new System.Drawing.Size(75, 20);
      this.NUD_Horizonte.TabIndex = 5;
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(284, 30);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(108, 13);
      this.label1.TabIndex = 4;
      this.label1.Text = "Anzahl der Horizonte:";
      // 
      // BUT_PickAchse
      // 
      this.BUT_PickAchse.Location = new System.Drawing.Point(128, 25);
      this.BUT_PickAchse.Name = "BUT_PickAchse";
      this.BUT_PickAchse.Size = new System.Drawing.Size(124, 23);
      this.BUT_PickAchse.TabIndex = 3;
      this.BUT_PickAchse.Text = "Achse picken <<";
      this.BUT_PickAchse.UseVisualStyleBackColor = true;
      this.BUT_PickAchse.Click += new System.EventHandler(this.BUT_PickAchse_Click);
      // 
      // ChkB_Create
      // 
      this.ChkB_Create.AutoSize = true;
      this.ChkB_Create.Location = new System.Drawing.Point(18, 29);
      this.ChkB_Create.Name = "ChkB_Create";
      this.ChkB_Create.Size = new System.Drawing.Size(104, 17);
      this.ChkB_Create.TabIndex = 1;
      this.ChkB_Create.Text = "Achsen erstellen";
      this.ChkB_Create.UseVisualStyleBackColor = true;
      this.ChkB_Create.Click += new System.EventHandler(this.ChkB_Create_CheckedChanged);
      // 
      // GrpB_Y_Achse
      // 
      this.GrpB_Y_Achse.Controls.Add(this.LBL_MinValue);
      this.GrpB_Y_Achse.Controls.Add(this.LBL_MaxValue);
      this.GrpB_Y_Achse.Controls.Add(this.NUD_Dezimal);
      this.GrpB_Y_Achse.Controls.Add(this.label3);
      this.GrpB_Y_Achse.Controls.Add(this.EDT_TextHeight);
      this.GrpB_Y_Achse.Controls.Add(this.label2);
      this.GrpB_Y_Achse.Controls.Add(this.EDT_Y_Scale);
      this.GrpB_Y_Achse.Controls.Add(this.LBL_Y_Scale);
      this.GrpB_Y_Achse.Controls.Add(this.EDT_Y_Step);
      this.GrpB_Y_Achse.Controls.Add(this.LBL_Y_Step);
      this.GrpB_Y_Achse.Controls.Add(this.EDT_Y_Min);
      this.GrpB_Y_Achse.Controls.Add(this.label7);
      this.GrpB_Y_Achse.Controls.Add(this.EDT_Y_Max);
      this.GrpB_Y_Achse.Controls.Add(this.label6);
      this.GrpB_Y_Achse.Location = new System.Drawing.Point(12, 84);
      this.GrpB_Y_Achse.Name = "GrpB_Y_Achse";
      this.GrpB_Y_Achse.Size = new System.Drawing.Size(237, 195);
      this.GrpB_Y_Achse.TabIndex = 7;
      this.GrpB_Y_Achse.TabStop = false;
      this.GrpB_Y_Achse.Text = "Werteachse";
      // 
      // LBL_MinValue
      // 
      this.LBL_MinValue.Location = new System.Drawing.Point(81, 55);
      this.LBL_MinValue.Name = "LBL_MinValue";
      this.LBL_MinValue.Size = new System.Drawing.Size(60, 13);
      this.LBL_MinValue.TabIndex = 13;
      this.LBL_MinValue.Text = "0.0";
      this.LBL_MinValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
      // 
      // LBL_MaxValue
      // 
      this.LBL_MaxValue.Location = new System.Drawing.Point(81, 27);
      this.LBL_MaxValue.Name = "LBL_MaxValue";
      this.LBL_MaxValue.Size = new System.Drawing.Size(60, 13);
      this.LBL_MaxValue.TabIndex = 12;
      this.LBL_MaxValue.Text = "0.0";
      this.LBL_MaxValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
      // 
      // NUD_Dezimal
      // 
      this.NUD_Dezimal.Location = new System.Drawing.Point(147, 156);
      this.NUD_Dezimal.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.NUD_Dezimal.Name = "NUD_Dezimal";
      this.NUD_Dezimal.Size = new System.Drawing.Size(61, 20);
      this.NUD_Dezimal.TabIndex = 11;
      this.NUD_Dezimal.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(17, 158);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(77, 13);
      this.label3.TabIndex = 10;
      this.label3.Text = "Dezimalstellen:";
      // 
      // EDT_TextHeight
      // 
      this.EDT_TextHeight.Location = new System.Drawing.Point(147, 130);
      this.EDT_TextHeight.Name = "EDT_TextHeight";
      this.EDT_TextHeight.Size = new System.Drawing.Size(73, 20);
      this.EDT_TextHeight.TabIndex = 9;
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(17, 133);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(67, 13);
      this.label2.TabIndex = 8;
      this.label2.Text = "Schriftgröße:";
      // 
      // EDT_Y_Scale
      // 
      this.EDT_Y_Scale.Location = new System.Drawing.Point(147, 104);
      this.EDT_Y_Scale.Name = "EDT_Y_Scale";
      this.EDT_Y_Scale.Size = new System.Drawing.Size(73, 20);
      this.EDT_Y_Scale.TabIndex = 7;
      // 
      // LBL_Y_Scale
      // 
      this.LBL_Y_Scale.AutoSize = true;
      this.LBL_Y_Scale.Location = new System.Drawing.Point(17, 107);
      this.LBL_Y_Scale.Name = "LBL_Y_Scale";
      this.LBL_Y_Scale.Size = new System.Drawing.Size(51, 13);
      this.LBL_Y_Scale.TabIndex = 6;
      this.LBL_Y_Scale.Text = "Maßstab:";
      // 
      // EDT_Y_Step
      // 
      this.EDT_Y_Step.Location = new System.Drawing.Point(147, 78);
      this.EDT_Y_Step.Name = "EDT_Y_Step";
      this.EDT_Y_Step.Size = new System.Drawing.Size(73, 20);
      this.EDT_Y_Step.TabIndex = 5;
      // 
      // LBL_Y_Step
      // 
      this.LBL_Y_Step.AutoSize = true;
      this.LBL_Y_Step.Location = new System.Drawing.Point(17, 81);
      this.LBL_Y_Step.Name = "LBL_Y_Step";
      this.LBL_Y_Step.Size = new System.Drawing.Size(65, 13);
      this.LBL_Y_Step.TabIndex = 4;
      this.LBL_Y_Step.Text = "Schrittweite:";
      // 
      // EDT_Y_Min
      // 
      this.EDT_Y_Min.Location = new System.Drawing.Point(147, 52);
      this.EDT_Y_Min.Name = "EDT_Y_Min";
      this.EDT_Y_Min.Size = new System.Drawing.Size(73, 20);
      this.EDT_Y_Min.TabIndex = 3;
      this.EDT_Y_Min.DoubleClick += new System.EventHandler(this.EDT_Y_MinMax_DoubleClick);
      // 
      // label7
      // 
      this.label7.AutoSize = true;
      this.label7.Location = new System.Drawing.Point(17, 55);
      this.label7.Name = "label7";
      this.label7.Size = new System.Drawing.Size(55, 13);
      this.label7.TabIndex = 2;
      this.label7.Text = "min. Wert:";
      // 
      // EDT_Y_Max
      // 
      this.EDT_Y_Max.Location = new System.Drawing.Point(147, 24);
      this.EDT_Y_Max.Name = "EDT_Y_Max";
      this.EDT_Y_Max.Size = new System.Drawing.Size(73, 20);
      this.EDT_Y_Max.TabIndex = 1;
      this.EDT_Y_Max.DoubleClick += new System.EventHandler(this.EDT_Y_MinMax_DoubleClick);
      // 
      // label6
      // 
      this.label6.AutoSize = true;
      this.label6.Location = new System.Drawing.Point(17, 27);
      this.label6.Name = "label6";
      this.label6.Size = new System.Drawing.Size(58, 13);
      this.label6.TabIndex = 0;
      this.label6.Text = "max. Wert:";
      // 
      // NUD_Y_nPnts
      // 
      this.NUD_Y_nPnts.Location = new System.Drawing.Point(155, 51);
      this.NUD_Y_nPnts.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.NUD_Y_nPnts.Name = "NUD_Y_nPnts";
      this.NUD_Y_nPnts.Size = new System.Drawing.Size(65, 20);
      this.NUD_Y_nPnts.TabIndex = 9;
      this.NUD_Y_nPnts.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
      // 
      // label10
      // 
      this.label10.AutoSize = true;
      this.label10.Location = new System.Drawing.Point(15, 55);
      this.label10.Name = "label10";
      this.label10.Size = new System.Drawing.Size(123, 13);
      this.label10.TabIndex = 8;
      this.label10.Text = "Label jeden n-ten Punkt:";
      // 
      // GrpB_X_Achse
      // 
      this.GrpB_X_Achse.Controls.Add(this.RB_Style_M);
      this.GrpB_X_Achse.Controls.Add(this.RB_Style_KM);
      this.GrpB_X_Achse.Controls.Add(this.EDT_StationsWert);
      this.GrpB_X_Achse.Controls.Add(this.label5);
      this.GrpB_X_Achse.Controls.Add(this.CB_PunktNr);
      this.GrpB_X_Achse.Controls.Add(this.label4);
      this.GrpB_X_Achse.Controls.Add(this.NUD_Y_nPnts);
      this.GrpB_X_Achse.Controls.Add(this.label10);
      this.GrpB_X_Achse.Controls.Add(this.ChkB_PktNrOben);
      this.GrpB_X_Achse.Controls.Add(this.ChkB_ShowPktNr);
      this.GrpB_X_Achse.Controls.Add(this.label8);
      this.GrpB_X_Achse.Controls.Add(this.EDT_X_Step);
      this.GrpB_X_Achse.Controls.Add(this.label9);
      this.GrpB_X_Achse.Location = new System.Drawing.Point(264, 84);
      this.GrpB_X_Achse.Name = "GrpB_X_Achse";
      this.GrpB_X_Achse.Size = new System.Drawing.Size(293, 195);
      this.GrpB_X_Achse.TabIndex = 8;
      this.GrpB_X_Achse.TabStop = false;
      this.GrpB_X_Achse.Text = "Längenachse";
      // 
      // RB_Style_M
      // 
      this.RB_Style_M.AutoSize = true;
      this.RB_Style_M.Location = new System.Drawing.Point(205, 157);
      this.RB_Style_M.Name = "RB_Style_M";
      this.RB_Style_M.Size = new System.Drawing.Size(33, 17);
      this.RB_Style_M.TabIndex = 15;
      this.RB_Style_M.TabStop = true;
      this.RB_Style_M.Text = "m";
      this.RB_Style_M.UseVisualStyleBackColor = true;
      // 
      // RB_Style_KM
      // 
      this.RB_Style_KM.AutoSize = true;
      this.RB_Style_KM.Location = new System.Drawing.Point(155, 157);
      this.RB_Style_KM.Name = "RB_Style_KM";
      this.RB_Style_KM.Size = new System.Drawing.Size(39, 17);
      this.RB_Style_KM.TabIndex = 14;
      this.RB_Style_KM.TabStop = true;
      this.RB_Style_KM.Text = "km";
      this.RB_Style_KM.UseVisualStyleBackColor = true;
      // 
      // EDT_StationsWert
      // 
      this.EDT_StationsWert.Location = new System.Drawing.Point(155, 130);
      this.EDT_StationsWert.Name = "EDT_StationsWert";
      this.EDT_StationsWert.Size = new System.Drawing.Size(121, 20);
      this.EDT_StationsWert.TabIndex = 13;
      // 
      // label5
      // 
      this.label5.AutoSize = true;
      this.label5.Location = new System.Drawing.Point(15, 135);
      this.label5.Name = "label5";
      this.label5.Size = new System.Drawing.Size(68, 13);
      this.label5.TabIndex = 12;
      this.label5.Text = "Stationswert:";
      // 
      // CB_PunktNr
      // 
      this.CB_PunktNr.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.CB_PunktNr.FormattingEnabled = true;
      this.CB_PunktNr.Location = new System.Drawing.Point(155, 103);
      this.CB_PunktNr.Name = "CB_PunktNr";
      this.CB_PunktNr.Size = new System.Drawing.Size(121, 21);
      this.CB_PunktNr.TabIndex = 11;
      // 
      // label4
      // 
      this.label4.AutoSize = true;
      this.label4.Location = new System.Drawing.Point(15, 109);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(66, 13);
      this.label4.TabIndex = 10;
      this.label4.Text = "Basisstation:";
      // 
      // ChkB_PktNrOben
      // 
      this.ChkB_PktNrOben.AutoSize = true;
      this.ChkB_PktNrOben.Location = new System.Drawing.Point(180, 26);
      this.ChkB_PktNrOben.Name = "ChkB_PktNrOben";
      this.ChkB_PktNrOben.Size = new System.Drawing.Size(50, 17);
      this.ChkB_PktNrOben.TabIndex = 5;
      this.ChkB_PktNrOben.Text = "oben";
      this.ChkB_PktNrOben.UseVisualStyleBackColor = true;
      // 
      // ChkB_ShowPktNr
      // 
      this.ChkB_ShowPktNr.AutoSize = true;
      this.ChkB_ShowPktNr.Location = new System.Drawing.Point(18, 26);
      this.ChkB_ShowPktNr.Name = "ChkB_ShowPktNr";
      this.ChkB_ShowPktNr.Size = new System.Drawing.Size(145, 17);
      this.ChkB_ShowPktNr.TabIndex = 4;
      this.ChkB_ShowPktNr.Text = "Punktnummern darstellen";
      this.ChkB_ShowPktNr.UseVisualStyleBackColor = true;
      this.ChkB_ShowPktNr.CheckedChanged += new System.EventHandler(this.ChkB_ShowPktNr_CheckedChanged);
      // 
      // label8
      // 
      this.label8.AutoSize = true;
      this.label8.Location = new System.Drawing.Point(15, 159);
      this.label8.Name = "label8";
      this.label8.Size = new System.Drawing.Size(21, 13);
      this.label8.TabIndex = 2;
      this.label8.Text = "Stil";
      // 
      // EDT_X_Step
      // 
      this.EDT_X_Step.Location = new System.Drawing.Point(155, 77);
      this.EDT_X_Step.Name = "EDT_X_Step";
      this.EDT_X_Step.Size = new System.Drawing.Size(65, 20);
      this.EDT_X_Step.TabIndex = 1;
      // 
      // label9
      // 
      this.label9.AutoSize = true;
      this.label9.Location = new System.Drawing.Point(15, 80);
      this.label9.Name = "label9";
      this.label9.Size = new System.Drawing.Size(65, 13);
      this.label9.TabIndex = 0;
      this.label9.Text = "Schrittweite:";
      // 
      // label11
      // 
      this.label11.AutoSize = true;
      this.label11.Location = new System.Drawing.Point(18, 292);
      this.label11.Name = "label11";
      this.label11.Size = new System.Drawing.Size(125, 13);
      this.label11.TabIndex = 9;
      this.label11.Text = "Layer (ALDENOR_DGMPRF_):";
      // 
      // EDT_Layer
      // 
      this.EDT_Layer.Location = new System.Drawing.Point(159, 289);
      this.EDT_Layer.Name = "EDT_Layer";
      this.EDT_Layer.Size = new System.Drawing.Size(283, 20);
      this.EDT_Layer.TabIndex = 10;
      // 
      // label12
      // 
      this.label12.AutoSize = true;
      this.label12.Location = new System.Drawing.Point(18, 319);
      this.label12.Name = "label12";
      this.label12.Size = new System.Drawing.Size(64, 13);
      this.label12.TabIndex = 11;
      this.label12.Text = "Linienbreite:";
      // 
      // EDT_LineWidth
      // 
      this.EDT_LineWidth.Location = new System.Drawing.Point(159, 316);
      this.EDT_LineWidth.Name = "EDT_LineWidth";
      this.EDT_LineWidth.Size = new System.Drawing.Size(95, 20);
      this.EDT_LineWidth.TabIndex = 12;
      // 
      // NUD_Color
      // 
      this.NUD_Color.Location = new System.Drawing.Point(390, 317);
      this.NUD_Color.Maximum = new decimal(new int[] {
            256,
            0,
            0,
            0});
      this.NUD_Color.Name = "NUD_Color";
      this.NUD_Color.Size = new System.Drawing.Size(52, 20);
      this.NUD_Color.TabIndex = 14;
      this.NUD_Color.ValueChanged += new System.EventHandler(this.NUD_Color_ValueChanged);
      // 
      // BUT_Color
      // 
      this.BUT_Color.Location = new System.Drawing.Point(314, 314);
      this.BUT_Color.Name = "BUT_Color";
      this.BUT_Color.Size = new System.Drawing.Size(70, 23);
      this.BUT_Color.TabIndex = 13;
      this.BUT_Color.Text = "Linienfarbe";
      this.BUT_Color.UseVisualStyleBackColor = true;
      this.BUT_Color.Click += new System.EventHandler(this.BUT_Color_Click);
      // 
      // BUT_Help
      // 
      this.BUT_Help.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.BUT_Help.Location = new System.Drawing.Point(482, 357);
      this.BUT_Help.Name = "BUT_Help";
      this.BUT_Help.Size = new System.Drawing.Size(75, 23);
      this.BUT_Help.TabIndex = 31;
      this.BUT_Help.Text = "Hilfe";
      this.BUT_Help.UseVisualStyleBackColor = true;
      this.BUT_Help.Click += new System.EventHandler(this.BUT_Help_Click);
      // 
      // BUT_Cancel
      // 
      this.BUT_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.BUT_Cancel.Location = new System.Drawing.Point(401, 357);
      this.BUT_Cancel.Name = "BUT_Cancel";
      this.BUT_Cancel.Size = new System.Drawing.Size(75, 23);
      this.BUT_Cancel.TabIndex = 30;
      this.BUT_Cancel.Text = "Abbrechen";
      this.BUT_Cancel.UseVisualStyleBackColor = true;
      this.BUT_Cancel.Click += new System.EventHandler(this.BUT_Cancel_Click);
      // 
      // BUT_Ok
      // 
      this.BUT_Ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.BUT_Ok.Location = new System.Drawing.Point(320, 357);
      this.BUT_Ok.Name = "BUT_Ok";
      this.BUT_Ok.Size = new System.Drawing.Size(75, 23);
      this.BUT_Ok.TabIndex = 29;
      this.BUT_Ok.Text = "Ok";
      this.BUT_Ok.UseVisualStyleBackColor = true;
      this.BUT_Ok.Click += new System.EventHandler(this.BUT_Ok_Click);
      // 
      // Frm_melbeVik_Profil
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(570, 392);
      this.Controls.Add(this.BUT_Help);
      this.Controls.Add(this.BUT_Cancel);
      this.Controls.Add(this.BUT_Ok);
      this.Controls.Add(this.NUD_Color);
      this.Controls.Add(this.BUT_Color);
      this.Controls.Add(this.EDT_LineWidth);
      this.Controls.Add(this.label12);
      this.Controls.Add(this.EDT_Layer);
      this.Controls.Add(this.label11);
      this.Controls.Add(this.GrpB_X_Achse);
      this.Controls.Add(this.GrpB_Y_Achse);
      this.Controls.Add(this.groupBox1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "Frm_melbeVik_Profil";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "melbeVik - Profil erstellen";
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.NUD_Horizonte)).EndInit();
      this.GrpB_Y_Achse.ResumeLayout(false);
      this.GrpB_Y_Achse.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.NUD_Dezimal)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.NUD_Y_nPnts)).EndInit();
      this.GrpB_X_Achse.ResumeLayout(false);
      this.GrpB_X_Achse.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.NUD_Color)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
  }
}
