/*
 * Edits a set of slope parameters in a modal dialog that comes in four variants chosen by
 * melbeVik_DlgParamBoeschung. Each variant relabels, hides or shows controls. The constructor
 * fills the controls from a clone of the caller's parameter object. While the user edits, the
 * Leave handlers keep the inclination and angle fields in step. OK runs GetDlgItems, which writes
 * every field back and closes the dialog only if validation passes. Colour indices are turned into
 * screen colours through the palette of the VectorDraw document that was passed in.
 */
namespace aldenor.DGM_VD
{
  using System.Windows.Forms;
  using aldenor.DGM;
  using aldenor.GEO;

  public partial class Frm_melbeVik_Boeschung : Form
  {
    /// <summary>
    /// Working object that the handlers and GetDlgItems write into. BoeschParameter returns it.
    /// </summary>
    private CL_melbeVik_BoeschParameter m_clParameter;
    private melbeVik_DlgParamBoeschung m_eDlgType;
    /// <summary>
    /// Tracks ChkB_Neigung: when true only the inclination field is editable, and when false only
    /// the angle/width field is.
    /// </summary>
    private bool m_bDoNeigung;

    /// <summary>
    /// Used only for its Palette, to translate between colour indices and screen colours.
    /// </summary>
    private VectorDraw.Professional.vdObjects.vdDocument m_clVdDocument;

    public Frm_melbeVik_Boeschung(
          VectorDraw.Professional.vdObjects.vdDocument clVdDocument,
          CL_melbeVik_BoeschParameter clParameter,
          melbeVik_DlgParamBoeschung eDlgType)
    {
      InitializeComponent();

      m_clVdDocument = clVdDocument;

      // All edits go to the object returned by Clone, not to clParameter itself.
      m_clParameter = clParameter.Clone();
      m_eDlgType = eDlgType;
      // The dialog always opens in angle-entry mode, so the inclination box starts disabled until
      // the checkbox is ticked.
      m_bDoNeigung = false;   // Neigung (!)

      ChkB_Neigung.Checked = m_bDoNeigung;
      EDT_Neigung.Enabled = m_bDoNeigung;
      EDT_WinkelBreite.Enabled = !m_bDoNeigung;

      // Aenderungen je Typ
      switch (m_eDlgType)
    {
        // eCREATE keeps every control visible and only replaces the label texts.
        case (melbeVik_DlgParamBoeschung.eCREATE):
          { 
            ChkB_Neigung.Text = Properties.dorvoVioRes.IDS_DLG_31453;  
            LBL_Winkel_Breite.Text = Properties.dorvoVioRes.IDS_DLG_31454;
            LBL_Niveau.Text = Properties.dorvoVioRes.IDS_DLG_31456;
            LBL_Step.Text = Properties.dorvoVioRes.IDS_DLG_31458;
            break;
          }

        // The simple variant has no target level and no downward option.
        case (melbeVik_DlgParamBoeschung.eCREATE_SIMPLE):
          {
            LBL_Niveau.Visible = false;
            EDT_Niveau.Visible = false;
            ChkB_Downwards.Visible = false;

            ChkB_Neigung.Text = Properties.dorvoVioRes.IDS_DLG_31453;
            LBL_Winkel_Breite.Text = Properties.dorvoVioRes.IDS_DLG_31454;
            LBL_Step.Text = Properties.dorvoVioRes.IDS_DLG_31458;

            break;
          }

        // In this variant EDT_WinkelBreite holds a width rather than an angle, and the inclination
        // controls are hidden.
        case (melbeVik_DlgParamBoeschung.eCREATE_VERGAMT):
          {
            ChkB_Neigung.Visible = false;
            EDT_Neigung.Visible = false;
            ChkB_Downwards.Visible = false;
           
            LBL_Winkel_Breite.Text = Properties.dorvoVioRes.IDS_DLG_31455;
            LBL_Niveau.Text = Properties.dorvoVioRes.IDS_DLG_31457;
            LBL_Step.Text = Properties.dorvoVioRes.IDS_DLG_31458;

            break;
          }

        case (melbeVik_DlgParamBoeschung.eNEIGUNG):
          {
            LBL_Step.Visible = false;
            NUD_PointDist.Visible = false;
            ChkB_Links.Visible = false;
            ChkB_DrawHelpLines.Visible = false;
            ChkB_DrawTempPoly.Visible = false;
            
            ChkB_Neigung.Text = Properties.dorvoVioRes.IDS_DLG_31453;  
            LBL_Winkel_Breite.Text = Properties.dorvoVioRes.IDS_DLG_31454;
            LBL_Niveau.Text = Properties.dorvoVioRes.IDS_DLG_31456;

            break;
          } 
    }

      // Daten zuweisen
      EDT_Neigung.Text = m_clParameter.Neigung.ToString("F3");

      // The shared text box is filled with the width or the angle to match the variant, as
      // GetDlgItems reads it back.
      if (m_eDlgType == melbeVik_DlgParamBoeschung.eCREATE_VERGAMT)      
        EDT_WinkelBreite.Text = m_clParameter.m_dBreite.ToString("F3");
      else
        EDT_WinkelBreite.Text = m_clParameter.WinkelGon.ToString("F3");

      EDT_Niveau.Text = m_clParameter.m_dNiveau.ToString("F2");
      // NumericUpDown throws ArgumentOutOfRangeException if m_dStep lies outside the designer
      // range of 0 to 1000.
      NUD_PointDist.Value = (decimal)m_clParameter.m_dStep;
      ChkB_Links.Checked = m_clParameter.m_bDoLinksVomPolygon;
      ChkB_Downwards.Checked = m_clParameter.m_bAbwaerts;
      ChkB_DrawHelpLines.Checked = m_clParameter.m_bPlotHilfslinien;
      ChkB_DrawTempPoly.Checked = m_clParameter.m_bPlotPolygon;
      EDT_Layer.Text = m_clParameter.m_csLayer;
      // Assigning a different value raises ValueChanged, which tints BUT_Color from the palette.
      // The allowed range is 0 to 256.
      NUD_Color.Value = (decimal)m_clParameter.m_nFarbe;
    }

    #region Property-Interface

    /// <summary>
    /// The Leave handlers write into this object during editing, so after Cancel it can still hold
    /// changed values. Callers can tell the outcome from DialogResult.
    /// </summary>
    public CL_melbeVik_BoeschParameter BoeschParameter
    {
      get { return m_clParameter;  }
    }
    #endregion

    #region Funktionen
    private bool GetDlgItems()
    {
      // clFocusCtrl follows the field being checked, so the shared error exit puts the cursor
      // on the first field that failed. Fields checked before the failure have already been
      // written to the copy.
      Control clFocusCtrl = EDT_Neigung;
      double dVal;

      if (double.TryParse(EDT_Neigung.Text.Trim(), out dVal))
      {
        m_clParameter.Neigung = dVal;
        clFocusCtrl = EDT_WinkelBreite;

        if (double.TryParse(EDT_WinkelBreite.Text.Trim(), out dVal))
        {
          if (m_eDlgType == melbeVik_DlgParamBoeschung.eCREATE_VERGAMT)
          {
            // A width must be positive: 0 or -1 is rejected.
            if (dVal <= 0) goto Error;
            m_clParameter.m_dBreite = dVal;
          }
          else
          {
            // Angles must fall in [0, 100): 99.999 passes and 100 is rejected.
            if (dVal < 0 || dVal >= 100)
              goto Error;
            m_clParameter.WinkelGon = dVal;
          }

          clFocusCtrl = EDT_Niveau;

          if (double.TryParse(EDT_Niveau.Text.Trim(), out dVal))
          {
            m_clParameter.m_dNiveau = dVal;
            // The remaining values come from checkboxes and numeric controls, which cannot fail to
            // parse, so they are written without checks.
            m_clParameter.m_dStep = (double)NUD_PointDist.Value;
            m_clParameter.m_bDoLinksVomPolygon = ChkB_Links.Checked;
            m_clParameter.m_bAbwaerts = ChkB_Downwards.Checked;
            m_clParameter.m_bPlotHilfslinien = ChkB_DrawHelpLines.Checked;
            m_clParameter.m_bPlotPolygon = ChkB_DrawTempPoly.Checked;
            m_clParameter.m_csLayer = EDT_Layer.Text.Trim();
            m_clParameter.m_nFarbe = (int)NUD_Color.Value;
 
            // Check NeigungsLinie
            if (m_eDlgType == melbeVik_DlgParamBoeschung.eNEIGUNG && m_clParameter.m_dStep < 0)
            {
              MessageBox.Show(Properties.dorvoVioRes.IDS_DGMLIB_34180, Properties.dorvoVioRes.IDS_DGM_30100);
              NUD_PointDist.Focus();
              return false;
             }

            return true;
          }
        }
      }

      // Reached by goto on a range violation, or by falling through when any of the three TryParse
      // calls fails.
      Error:
      MessageBox.Show(Properties.dorvoVioRes.IDS_DGMLIB_34180, Properties.dorvoVioRes.IDS_DGM_30100);
      clFocusCtrl.Focus();
      return false;
    }

    #region Button

    private void BUT_Ok_Click(object sender, System.EventArgs e)
    {
      // On invalid input the dialog stays open with focus already moved to the offending field.
      if (!GetDlgItems()) return;

      DialogResult = DialogResult.OK;
      Close();
    }

    private void BUT_Cancel_Click(object sender, System.EventArgs e)
    {
      DialogResult = DialogResult.Cancel;
      Close();
    }

    private void BUT_Help_Click(object sender, System.EventArgs e)
    {
      // Each variant opens its own help topic. A value outside the four cases shows no help.
      switch (m_eDlgType)
      {
        case (melbeVik_DlgParamBoeschung.eCREATE):
          {
            Help.ShowHelp(this, CL_melbeVik_App.HelpFile, HelpNavigator.Topic, Properties.dorvoVioRes.IDH_HLP_33509);
            break;
          }
        case (melbeVik_DlgParamBoeschung.eCREATE_SIMPLE):
          {
            Help.ShowHelp(this, CL_melbeVik_App.HelpFile, HelpNavigator.Topic, Properties.dorvoVioRes.IDH_HLP_33510);
            break;
          }
        case (melbeVik_DlgParamBoeschung.eNEIGUNG):
          {
            Help.ShowHelp(this, CL_melbeVik_App.HelpFile, HelpNavigator.Topic, Properties.dorvoVioRes.IDH_HLP_33511);
            break;
          }
        case (melbeVik_DlgParamBoeschung.eCREATE_VERGAMT):
          {
            Help.ShowHelp(this, CL_melbeVik_App.HelpFile, HelpNavigator.Topic, Properties.dorvoVioRes.IDH_HLP_33512);
            break;
          }
      }
    }

    #endregion

    #region Color

    /// <summary>
    /// Dialog zur Farbauswahl
    /// </summary>
    private void SelectColor(Button BUT_Color, NumericUpDown NUD_Color)
    {
      // SelectColor
      VectorDraw.Professional.vdObjects.vdColor col = new VectorDraw.Professional.vdObjects.vdColor();

      // The palette must be set before SystemColor or ColorIndex is used, so the index and the
      // colour refer to the same table.
      col.Palette = m_clVdDocument.Palette;
      col.SystemColor = BUT_Color.BackColor;

      Form frm = new VectorDraw.Professional.Dialogs.frmColor(col);

      frm.ShowDialog(this);

      // Writing NUD_Color.Value raises ValueChanged, which recomputes the button colour from the
      // index. The next line then sets it again from the picker's colour.
      if (frm.DialogResult == DialogResult.OK)
      {
        NUD_Color.Value = (decimal)col.ColorIndex;
        BUT_Color.BackColor = col.SystemColor;
      }
    }


    private void NUD_ColorChanged(Button BUT_Color, NumericUpDown NUD_Color)
    {
      // NUD_Color is limited to 0–256, so the cast to short cannot overflow.
      short value = (short)NUD_Color.Value;

      VectorDraw.Professional.vdObjects.vdColor col = new VectorDraw.Professional.vdObjects.vdColor();

      col.Palette = m_clVdDocument.Palette;
      col.ColorIndex = value;
      BUT_Color.BackColor = col.SystemColor;
    }

    #endregion

    #region Events

    private void BUT_Color_Click(object sender, System.EventArgs e)
    {
      SelectColor(BUT_Color, NUD_Color);
    }

    private void NUD_Color_ValueChanged(object sender, System.EventArgs e)
    {
      NUD_ColorChanged(BUT_Color, NUD_Color);
    }

    private void EDT_Neigung_Leave(object sender, System.EventArgs e)
    {
      // In the eNEIGUNG variant the inclination is validated only on OK, not on leaving the field.
      if (m_eDlgType == melbeVik_DlgParamBoeschung.eNEIGUNG)
                return;

      double dVal;

      if (!double.TryParse(EDT_Neigung.Text.Trim(), out dVal))
      {
        MessageBox.Show(Properties.dorvoVioRes.IDS_DGMLIB_34180, Properties.dorvoVioRes.IDS_DGM_30100);

        EDT_Neigung.Focus();
        return;
      }

      m_clParameter.Neigung = dVal;

      // A nonzero inclination n gives the angle atan(1/n) in radians, scaled by Rho. For n = 2,
      // atan(0.5) ≈ 0.4636 before scaling.
      if (m_clParameter.Neigung != 0)
      {
        double d = System.Math.Atan(1 / m_clParameter.Neigung);

        m_clParameter.WinkelGon = d * aldenorGeo.Rho;
        EDT_WinkelBreite.Text = m_clParameter.WinkelGon.ToString("F3");
      }
      else
      {
        // With inclination 0, the field is refilled from the current angle instead, using the
        // inverse relation n = 1/tan(angle).
        double d = m_clParameter.WinkelGon / aldenorGeo.Rho;

        m_clParameter.Neigung = 1.0 / System.Math.Tan(d);
        EDT_Neigung.Text = m_clParameter.Neigung.ToString("F3");
      }
    }

    private void EDT_Winkel_Leave(object sender, System.EventArgs e)
    {
      // In eCREATE_VERGAMT the field holds a width, so no angle/inclination conversion applies,
      // and eNEIGUNG defers checks to OK.
      if (m_eDlgType == melbeVik_DlgParamBoeschung.eNEIGUNG ||
          m_eDlgType == melbeVik_DlgParamBoeschung.eCREATE_VERGAMT)
        return;

      double dVal;

      if (!double.TryParse(EDT_WinkelBreite.Text.Trim(), out dVal))
      {
        MessageBox.Show(Properties.dorvoVioRes.IDS_DGMLIB_34180, Properties.dorvoVioRes.IDS_DGM_30100);

        EDT_WinkelBreite.Focus();
        return;
      }

      m_clParameter.WinkelGon = dVal;

      // A nonzero angle is turned back into radians by dividing by Rho, and the inclination
      // follows as 1/tan.
      if (m_clParameter.WinkelGon != 0)
      {
        double d = m_clParameter.WinkelGon / aldenorGeo.Rho;

        m_clParameter.Neigung = 1.0 / System.Math.Tan(d);
        EDT_Neigung.Text = m_clParameter.Neigung.ToString("F3");
      }
      else
      {
        // With angle 0 the angle is recomputed from the stored inclination. If that is also 0, 1/0
        // is infinity and Atan yields π/2 before scaling.
        double d = System.Math.Atan(1 / m_clParameter.Neigung);

        m_clParameter.WinkelGon = d * aldenorGeo.Rho;
        EDT_WinkelBreite.Text = m_clParameter.WinkelGon.ToString("F3");
      }
    }
    #endregion 

    #region NeigungsCheckBox

    /// <summary>
    /// Only the Enabled states change here. Both fields keep their text, and GetDlgItems parses
    /// both regardless.
    /// </summary>
    private void ChkB_Neigung_CheckedChanged(object sender, System.EventArgs e)
    {
      m_bDoNeigung = ChkB_Neigung.Checked;

      EDT_Neigung.Enabled = m_bDoNeigung;
      EDT_WinkelBreite.Enabled = !m_bDoNeigung;
    }
    #endregion 
    #endregion

  }
}
