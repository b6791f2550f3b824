/*
 * A modal dialog for editing a copy of the mass calculation parameters, chiefly a rotated grid
 * given by its bottom-left and top-right corners, step widths, rotation and text height.
 * SetDlgItems writes the grid into the text boxes, and GetDlgItems parses them back and recomputes
 * the grid elements. Each interactive button first runs GetDlgItems, then hides the dialog, lets
 * the user work in the VectorDraw document, shows the dialog again and refreshes the boxes through
 * SetDlgItems. Move, rotate and stretch each draw a temporary grid border, select it as the last
 * object, and erase it afterwards whatever the outcome.
 */
using System;
using System.Windows.Forms;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdCollections;
using aldenor.DGM;
using aldenor.GEO;

namespace aldenor.DGM_VD
{
  public class Frm_melbeVik_Massenberechnung : System.Windows.Forms.Form
  {
		/// <summary>
		/// Last cursor position seen by VdDocument_OnActionDraw while stretching; BUT_Stretch_Click
		/// takes it as the new top-right corner.
		/// </summary>
		private Point3D m_clAktPunkt = new Point3D();Button But_Ok;
		private System.ComponentModel.IContainer components;private CL_dorvoVioRAW m_clDgm;private CL_melbeVik_Parameter_Massen m_clParameter;private aldenorGridNet m_clGridNet;GroupBox groupBox1;TextBox EDT_HW_OR;TextBox EDT_RW_OR;Label label4;Label label5;Button BUT_PickOR;GroupBox GrpB_PktOR;TextBox EDT_Z_UL;TextBox EDT_HW_UL;TextBox EDT_RW_UL;Label label3;Label label2;Label label1;Button BUT_PickUL;GroupBox GrpB_PktUL;Button BUT_Stretch;Button BUT_Move;Button BUT_Rotation;Label LBL_CountPnt;TextBox EDT_TextHeight;Label label9;Label label11;TextBox EDT_Rotation;TextBox EDT_StepH;TextBox EDT_StepR;Label label6;Label label7;Label label8;Button But_Help;Button But_Cancel;CheckBox ChkB_Raster;CheckBox ChkB_AufAbtrag;

    /// <summary>
    /// InitializeComponent must run first, because SetDlgItems and SetItemsMode write into the
    /// controls it creates. All editing works on the object returned by Clone, not on the caller's
    /// argument.
    /// </summary>
    public Frm_melbeVik_Massenberechnung( CL_dorvoVioRAW clDgm, CL_melbeVik_Parameter_Massen clParameter )
    {
      InitializeComponent();

      m_clDgm       = clDgm;
      m_clParameter = clParameter.Clone();
      m_clGridNet   = m_clParameter.m_clGridNet;

      SetDlgItems();
      SetItemsMode();
    }

    /// <summary>
    /// Returns the working parameters whether the dialog ended with OK or Cancel, so callers should
    /// check DialogResult before using it.
    /// </summary>
    public CL_melbeVik_Parameter_Massen DefinedParameter
    {
      get
      {
        return m_clParameter;
      }
        
    }

    void SetDlgItems()
    {
      // Number of grid points shown to the user, e.g. 11 columns by 9 rows gives 99.
      var iCountPnt = m_clGridNet.Count_RX*m_clGridNet.Count_HY;

      ChkB_Raster.Checked    = m_clParameter.m_bMitRaster;
      ChkB_AufAbtrag.Checked = m_clParameter.m_bDrawAufAbtrag;

      EDT_RW_UL.Text  = m_clGridNet.Point_BottomLeft.X.ToString("F2");
      EDT_HW_UL.Text  = m_clGridNet.Point_BottomLeft.Y.ToString("F2");
      EDT_Z_UL.Text   = m_clGridNet.Point_BottomLeft.Z.ToString("F2");
      EDT_RW_OR.Text  = m_clGridNet.Point_TopRight.X.ToString("F2");
      EDT_HW_OR.Text  = m_clGridNet.Point_TopRight.Y.ToString("F2");
      EDT_StepR.Text  = m_clGridNet.Step_RX.ToString("F2");
      EDT_StepH.Text  = m_clGridNet.Step_HY.ToString("F2");
      EDT_Rotation.Text = m_clGridNet.Rotation.ToString("F2");
      EDT_TextHeight.Text = m_clParameter.m_dTextHoehe.ToString("F3");
      LBL_CountPnt.Text = iCountPnt.ToString();
    }

    /// <summary>
    /// Every grid control follows the raster flag; ChkB_AufAbtrag stays enabled in both modes.
    /// </summary>
    void SetItemsMode()
    {
      BUT_PickUL.Enabled      = m_clParameter.m_bMitRaster;
      BUT_PickOR.Enabled      = m_clParameter.m_bMitRaster;
      BUT_Rotation.Enabled    = m_clParameter.m_bMitRaster;
      BUT_Stretch.Enabled     = m_clParameter.m_bMitRaster;
      BUT_Move.Enabled        = m_clParameter.m_bMitRaster;
      EDT_RW_UL.Enabled       = m_clParameter.m_bMitRaster;
      EDT_HW_UL.Enabled       = m_clParameter.m_bMitRaster;
      EDT_Z_UL.Enabled        = m_clParameter.m_bMitRaster;
      EDT_RW_OR.Enabled       = m_clParameter.m_bMitRaster;
      EDT_HW_OR.Enabled       = m_clParameter.m_bMitRaster;
      EDT_StepR.Enabled       = m_clParameter.m_bMitRaster;
      EDT_StepH.Enabled       = m_clParameter.m_bMitRaster;
      EDT_Rotation.Enabled    = m_clParameter.m_bMitRaster;
      EDT_TextHeight.Enabled  = m_clParameter.m_bMitRaster;
    }
    
    /// <summary>
    /// Parses the boxes in a fixed order and writes each value into the grid as soon as it parses.
    /// On the first failure, the values already written stay in place, and clTextBox names the box
    /// to focus. Returns true without parsing anything when raster calculation is off. Parsing uses
    /// the current culture, the same one that the "F2" formatting in SetDlgItems uses.
    /// </summary>
    bool GetDlgItems()
    {
      TextBox    clTextBox = null;
      double     dValue;

      m_clParameter.m_bMitRaster    = ChkB_Raster.Checked;
      m_clParameter.m_bDrawAufAbtrag = ChkB_AufAbtrag.Checked;

      if ( !m_clParameter.m_bMitRaster ) return true;

      clTextBox = EDT_RW_UL;
      if ( double.TryParse( EDT_RW_UL.Text.Trim(), out dValue ) )
      {
        m_clGridNet.Point_BottomLeft.X = dValue;

        clTextBox = EDT_HW_UL;
        if ( double.TryParse( EDT_HW_UL.Text.Trim(), out dValue ) )
        {
          m_clGridNet.Point_BottomLeft.Y = dValue;

          clTextBox = EDT_Z_UL;
          if ( double.TryParse( EDT_Z_UL.Text.Trim(), out dValue ) )
          {
            m_clGridNet.Point_BottomLeft.Z = dValue;

            clTextBox = EDT_RW_OR;
            if ( double.TryParse( EDT_RW_OR.Text.Trim(), out dValue ) )
            {
              m_clGridNet.Point_TopRight.X = dValue;

              clTextBox = EDT_HW_OR;
              if ( double.TryParse( EDT_HW_OR.Text.Trim(), out dValue ) )
              {
                m_clGridNet.Point_TopRight.Y = dValue;

                clTextBox = EDT_StepR;
                if ( double.TryParse( EDT_StepR.Text.Trim(), out dValue ) )
                {
                  m_clGridNet.Step_RX = dValue;
                  // A zero or negative step is replaced by 25.0 without a message, e.g. "-5"
                  // becomes 25.00 once SetDlgItems reformats the box.
                  if ( m_clGridNet.Step_RX <= 0.0 ) m_clGridNet.Step_RX = 25.0;

                  clTextBox = EDT_StepH;
                  if ( double.TryParse( EDT_StepH.Text.Trim(), out dValue ) )
                  {
                    m_clGridNet.Step_HY = dValue;
                    if ( m_clGridNet.Step_HY <= 0.0 ) m_clGridNet.Step_HY = 25.0;

                    clTextBox = EDT_Rotation;
                    if ( double.TryParse( EDT_Rotation.Text.Trim(), out dValue ) )
                    {
                      m_clGridNet.Rotation = dValue;

                      clTextBox = EDT_TextHeight;
                      if ( double.TryParse( EDT_TextHeight.Text.Trim(), out dValue ) )
                      {
                        m_clParameter.m_dTextHoehe = dValue;

                        // Grid elements are recomputed only after every field has parsed, so a
                        // partial update never reaches ElementeErmitteln.
                        m_clGridNet.ElementeErmitteln();
                        return true;
                      }
                    }
                  }
                 }
              }
            }
          }
        }
      }

      MessageBox.Show( Properties.dorvoVioRes.IDS_DGMLIB_34180, Properties.dorvoVioRes.IDS_DGM_30100 );
      if ( clTextBox != null ) clTextBox.Focus();
      return false;
    }

    /// <summary>
    /// Hiding the dialog lets the user click in the drawing, and the prompt tells them what to
    /// pick.
    /// </summary>
    void HideMe( string strPrompt )
    {
      Hide();
      m_clDgm.m_clVdDocument.Prompt( strPrompt );
    }
 
    void ShowMe()
    {
      Show();
      Focus();
    }

    /// <summary>
    /// The text height is checked here and not in GetDlgItems, so a zero height is accepted while
    /// editing and rejected only when confirming.
    /// </summary>
    void But_Ok_Click(object sender, System.EventArgs e)
    {
      if ( !GetDlgItems() ) return;

      if ( m_clParameter.m_bMitRaster && m_clParameter.m_dTextHoehe <= 0.0 )
      {
        MessageBox.Show( Properties.dorvoVioRes.IDS_DGM_30806, Properties.dorvoVioRes.IDS_DGM_30100 );
        EDT_TextHeight.Focus();
        return;
      }

      DialogResult = DialogResult.OK;

      Close();
    }

    void But_Cancel_Click(object sender, System.EventArgs e)
    {
      DialogResult = DialogResult.Cancel;

      Close();
    }

    void But_Help_Click(object sender, System.EventArgs e)
    {
      Help.ShowHelp( this, CL_melbeVik_App.HelpFile, HelpNavigator.TableOfContents );
    }

    /// <summary>
    /// Returns the point from getUserPoint. Only on Ok is it moved from user to world coordinates
    /// and rounded to three decimals, e.g. 1234.56789 becomes 1234.568. The prompt is cleared
    /// either way.
    /// </summary>
    gPoint GetPoint()
    {
      gPoint point = null;

      var res = m_clDgm.m_clVdDocument.ActionUtility.getUserPoint( out point );
      m_clDgm.m_clVdDocument.Prompt( null );
      if ( res == VectorDraw.Actions.StatusCode.Ok )
      {
        // transformiert vom User- in das Weltkoordinatensystem
        m_clDgm.m_clVdDocument.User2WorldMatrix.Transform( point );

        point.x = Math.Round( point.x, 3 );
        point.y = Math.Round( point.y, 3 );
        point.z = Math.Round( point.z, 3 );
      }

      return point;
    }

    /// <summary>
    /// GetDlgItems runs first so that pending typed edits are kept before SetDlgItems overwrites
    /// the boxes; invalid input aborts the pick.
    /// </summary>
    void BUT_PickUL_Click(object sender, System.EventArgs e)
    {
      gPoint point;

      if ( !GetDlgItems() ) return;

      HideMe( Properties.dorvoVioRes.IDS_DGM_32285 );
      point = GetPoint();
      ShowMe();

      if ( point != null )
      {
        m_clGridNet.Point_BottomLeft.Set( point.x, point.y, point.z );
        m_clGridNet.ElementeErmitteln();

        SetDlgItems();
      }
    }

    void BUT_PickOR_Click(object sender, System.EventArgs e)
    {
      gPoint point;

      if ( !GetDlgItems() ) return;

      HideMe( Properties.dorvoVioRes.IDS_DGM_32286 );
      point = GetPoint();
      ShowMe();

      if ( point != null )
      {
        // The top-right corner takes only X and Y from the pick; its Z is set to 0.0.
        m_clGridNet.Point_TopRight.Set( point.x, point.y, 0.0 );
        m_clGridNet.ElementeErmitteln();

        SetDlgItems();
      }
    }

    /// <summary>
    /// Wired to the Leave event of every grid box except the text height. On failure, focus goes
    /// back to the offending box.
    /// </summary>
    void EDT_Items_Leave(object sender, System.EventArgs e)
    {
      if ( !GetDlgItems() ) return;

      SetDlgItems();
    }

    /// <summary>
    /// The border is drawn and then selected with SelectingMode.Last, which assumes DrawGridBorder
    /// adds it as the document's last object.
    /// </summary>
    void BUT_Move_Click(object sender, System.EventArgs e)
    {
      if ( !GetDlgItems() ) return;

      gPoint clPntOld = new gPoint( m_clGridNet.Point_BottomLeft.X, m_clGridNet.Point_BottomLeft.Y,
                                    m_clGridNet.Point_BottomLeft.Z );

      m_clDgm.DrawGridBorder( m_clGridNet );

      vdSelection clSelect = m_clDgm.m_clVdDocument.Selections.Add( "LastObject" );
      clSelect.Select( VectorDraw.Render.RenderSelect.SelectingMode.Last, null );

      HideMe( Properties.dorvoVioRes.IDS_DGM_32287 );
      bool bRes = m_clDgm.m_clVdDocument.CommandAction.CmdMove( clSelect, clPntOld, "USER" );
      ShowMe();
      
      if ( bRes )
      {
        // After the move, the vertex at index 0 of the border polyline is taken as the new
        // bottom-left. Z is kept, and the top-right corner is recomputed from the unchanged point
        // counts.
        var vertex                       = ((vdPolyline) clSelect[0]).VertexList[0];
        m_clGridNet.Point_BottomLeft.X   = vertex.x;
        m_clGridNet.Point_BottomLeft.Y   = vertex.y;
        m_clGridNet.PunktKoordinaten( m_clGridNet.Point_TopRight, m_clGridNet.Count_RX, m_clGridNet.Count_HY );

        SetDlgItems();
      }

      // The temporary border and its selection are removed even when the move was cancelled.
      m_clDgm.m_clVdDocument.CommandAction.CmdErase( clSelect );
      m_clDgm.m_clVdDocument.Selections.RemoveItem( clSelect );

      m_clDgm.m_clVdDocument.Redraw( true );
    }

    /// <summary>
    /// The rotation pivots on the bottom-left corner, so only the top-right corner and the rotation
    /// change.
    /// </summary>
    void BUT_Rotation_Click(object sender, System.EventArgs e)
    {
      if ( !GetDlgItems() ) return;

      m_clDgm.DrawGridBorder( m_clGridNet );

      gPoint clPntOld = new gPoint( m_clGridNet.Point_BottomLeft.X, m_clGridNet.Point_BottomLeft.Y,
                                    m_clGridNet.Point_BottomLeft.Z );

      vdSelection clSelect = m_clDgm.m_clVdDocument.Selections.Add("LastObject");
      gPoints     clAngles = null;
      clSelect.Select( VectorDraw.Render.RenderSelect.SelectingMode.Last, clAngles);

      HideMe( Properties.dorvoVioRes.IDS_DGM_32287 );
      bool bRes = m_clDgm.m_clVdDocument.CommandAction.CmdRotate( clSelect, clPntOld, "USER" );
      ShowMe();
      
      if ( bRes )
      {
        var clPolyLine = (vdPolyline)clSelect[0];
        // The vertex at index 2 of the rotated border becomes the new top-right corner.
        var clPnt      = new gPoint( clPolyLine.VertexList[2].VertexPoint );
        m_clGridNet.Point_TopRight.X = clPnt[0];
        m_clGridNet.Point_TopRight.Y = clPnt[1];

        clPnt = new gPoint( clPolyLine.VertexList[3].VertexPoint );
        Point3D clPktPro = new Point3D( clPnt.x, clPnt.y, 0.0 );
        // The new rotation is the direction from the bottom-left corner to the vertex at index 3,
        // with Z flattened to 0.
        m_clGridNet.Rotation = aldenorGeo.Richtungswinkel( m_clGridNet.Point_BottomLeft, clPktPro );

        SetDlgItems();
      }

      m_clDgm.m_clVdDocument.CommandAction.CmdErase( clSelect );
      m_clDgm.m_clVdDocument.Selections.RemoveItem( clSelect );

      m_clDgm.m_clVdDocument.Redraw( true );
    }

    /// <summary>
    /// Preview callback used only during the stretch: for reference-point actions it draws a red
    /// rectangle from the bottom-left corner to the cursor, aligned with the grid. Other action
    /// types return at once.
    /// </summary>
    void VdDocument_OnActionDraw(object sender, object action, bool isHideMode, ref bool cancel)
    {
      if ( !(action is VectorDraw.Actions.ActionGetRefPoint) ) return;

      var clAction     = action as VectorDraw.Actions.BaseAction;
      var clStartPoint = clAction.ReferencePoint;
      var clPoint      = clAction.OrthoPoint;
      var clRect       = new vdRect();
      clRect.SetUnRegisterDocument( m_clDgm.m_clVdDocument );
      clRect.setDocumentDefaults();

      m_clAktPunkt.Set( clPoint.x, clPoint.y, clPoint.z );

      clRect.InsertionPoint = new gPoint( m_clGridNet.Point_BottomLeft.X, m_clGridNet.Point_BottomLeft.Y,
                                          m_clGridNet.Point_BottomLeft.Z );

      double dSin = Math.Sin( m_clGridNet.RadMathRotation );
      double dCos = Math.Cos( m_clGridNet.RadMathRotation );
      double dX   = clPoint.x - m_clGridNet.Point_BottomLeft.X;
      double dY   = clPoint.y - m_clGridNet.Point_BottomLeft.Y;
      // The cursor offset is projected onto the rotated grid axes. With rotation 0 the width is dX
      // and the height is dY. With rotation π/2 and offset (0, 10), the width is 10 and the height
      // is 0.
      clRect.Width    = dX*dCos + dY*dSin;
      clRect.Height   = dY*dCos - dX*dSin;
      clRect.Rotation = m_clGridNet.RadMathRotation;
      clRect.PenColor = new vdColor( System.Drawing.Color.Red );
      clRect.Draw( clAction.Render );
    }

    /// <summary>
    /// Stretch keeps the bottom-left corner fixed and takes the new top-right corner from the
    /// rubber-band preview.
    /// </summary>
    void BUT_Stretch_Click(object sender, System.EventArgs e)
    {
      if ( !GetDlgItems() ) return;

      m_clDgm.DrawGridBorder( m_clGridNet );

      var clPntOld  = new gPoint( m_clGridNet.Point_BottomLeft.X, m_clGridNet.Point_BottomLeft.Y,
                                    m_clGridNet.Point_BottomLeft.Z );
      var clPntNew = new gPoint();
      var clAngles = (gPoints) null;

      vdSelection clSelect = m_clDgm.m_clVdDocument.Selections.Add("LastObject");
      clSelect.Select( VectorDraw.Render.RenderSelect.SelectingMode.Last, clAngles);

      HideMe( Properties.dorvoVioRes.IDS_DGM_32287 );
      // The preview handler is attached only for the duration of getUserRefPoint, so other
      // document actions do not draw the rectangle.
      m_clDgm.m_clVdDocument.OnActionDraw += VdDocument_OnActionDraw;
      var res = m_clDgm.m_clVdDocument.ActionUtility.getUserRefPoint( clPntOld, out clPntNew );
      m_clDgm.m_clVdDocument.OnActionDraw -= VdDocument_OnActionDraw;
      ShowMe();

      if ( res == VectorDraw.Actions.StatusCode.Ok )
      {
        // The corner comes from m_clAktPunkt, the last point the preview drew, rather than from
        // clPntNew.
        m_clGridNet.Set_PointOR( m_clAktPunkt );
        m_clGridNet.ElementeErmitteln();

        SetDlgItems();
      }

      m_clDgm.m_clVdDocument.CommandAction.CmdErase( clSelect );
      m_clDgm.m_clVdDocument.Selections.RemoveItem( clSelect );

      m_clDgm.m_clVdDocument.Redraw( true );
    }
    

    /// <summary>
    /// Also fires when SetDlgItems changes Checked during construction; either way the enable state
    /// follows the checkbox at once.
    /// </summary>
    void ChkB_Raster_CheckedChanged(object sender, System.EventArgs e)
    {
      m_clParameter.m_bMitRaster = ChkB_Raster.Checked;
      SetItemsMode();
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if (components != null) 
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

		#region Vom Windows Form Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.ChkB_AufAbtrag = new System.Windows.Forms.CheckBox();
      this.ChkB_Raster = new System.Windows.Forms.CheckBox();
      this.GrpB_PktOR = new System.Windows.Forms.GroupBox();
      this.EDT_HW_OR = new System.Windows.Forms.TextBox();
      this.EDT_RW_OR = new System.Windows.Forms.TextBox();
      this.label4 = new System.Windows.Forms.Label();
      this.label5 = new System.Windows.Forms.Label();
      this.BUT_PickOR = new System.Windows.Forms.Button();
      this.GrpB_PktUL = new System.Windows.Forms.GroupBox();
      this.EDT_Z_UL = new System.Windows.Forms.TextBox();
      this.EDT_HW_UL = new System.Windows.Forms.TextBox();
      this.EDT_RW_UL = new System.Windows.Forms.TextBox();
      this.label3 = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this.BUT_PickUL = new System.Windows.Forms.Button();
      this.BUT_Stretch = new System.Windows.Forms.Button();
      this.BUT_Move = new System.Windows.Forms.Button();
      this.BUT_Rotation = new System.Windows.Forms.Button();
      this.LBL_CountPnt = new System.Windows.Forms.Label();
      this.EDT_TextHeight = new System.Windows.Forms.TextBox();
      this.label9 = new System.Windows.Forms.Label();
      this.label11 = new System.Windows.Forms.Label();
      this.EDT_Rotation = new System.Windows.Forms.TextBox();
      this.EDT_StepH = new System.Windows.Forms.TextBox();
      this.EDT_StepR = new System.Windows.Forms.TextBox();
      this.label6 = new System.Windows.Forms.Label();
      this.label7 = new System.Windows.Forms.Label();
      this.label8 = new System.Windows.Forms.Label();
      this.But_Help = new System.Windows.Forms.Button();
      this.But_Cancel = new System.Windows.Forms.Button();
      this.But_Ok = new System.Windows.Forms.Button();
      this.groupBox1.SuspendLayout();
      this.GrpB_PktOR.SuspendLayout();
      this.GrpB_PktUL.SuspendLayout();
      this.SuspendLayout();
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.ChkB_AufAbtrag);
      this.groupBox1.Controls.Add(this.ChkB_Raster);
      this.groupBox1.Location = new System.Drawing.Point(12, 12);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(472, 53);
      this.groupBox1.TabIndex = 0;
      this.groupBox1.TabStop = false;
      // 
      // ChkB_AufAbtrag
      // 
      this.ChkB_AufAbtrag.AutoSize = true;
      this.ChkB_AufAbtrag.Location = new System.Drawing.Point(266, 22);
      this.ChkB_AufAbtrag.Name = "ChkB_AufAbtrag";
      this.ChkB_AufAbtrag.Size = new System.Drawing.Size(133, 17);
      this.ChkB_AufAbtrag.TabIndex = 1;
      this.ChkB_AufAbtrag.Text = "Auf-/Abträge anzeigen";
      this.ChkB_AufAbtrag.UseVisualStyleBackColor = true;
      // 
      // ChkB_Raster
      // 
      this.ChkB_Raster.AutoSize = true;
      this.ChkB_Raster.Location = new System.Drawing.Point(20, 22);
      this.ChkB_Raster.Name = "ChkB_Raster";
      this.ChkB_Raster.Size = new System.Drawing.Size(133, 17);
      this.ChkB_Raster.TabIndex = 0;
      this.ChkB_Raster.Text = "Berechnung für Raster";
      this.ChkB_Raster.UseVisualStyleBackColor = true;
      this.ChkB_Raster.CheckedChanged += new System.EventHandler(this.ChkB_Raster_CheckedChanged);
      // 
      // GrpB_PktOR
      // 
      this.GrpB_PktOR.Controls.Add(this.EDT_HW_OR);
      this.GrpB_PktOR.Controls.Add(this.EDT_RW_OR);
      this.GrpB_PktOR.Controls.Add(this.label4);
      this.GrpB_PktOR.Controls.Add(this.label5);
      this.GrpB_PktOR.Controls.Add(this.BUT_PickOR);
      this.GrpB_PktOR.Location = new System.Drawing.Point(262, 81);
      this.GrpB_PktOR.Name = "GrpB_PktOR";
      this.GrpB_PktOR.Size = new System.Drawing.Size(222, 147);
      this.GrpB_PktOR.TabIndex = 3;
      this.GrpB_PktOR.TabStop = false;
      this.GrpB_PktOR.Text = "Punkt oben rechts";
      // 
      // EDT_HW_OR
      // 
      this.EDT_HW_OR.Location = new System.Drawing.Point(115, 86);
      this.EDT_HW_OR.Name = "EDT_HW_OR";
      this.EDT_HW_OR.Size = new System.Drawing.Size(85, 20);
      this.EDT_HW_OR.TabIndex = 4;
      this.EDT_HW_OR.Leave += new System.EventHandler(this.EDT_Items_Leave);
      // 
      // EDT_RW_OR
      // 
      this.EDT_RW_OR.Location = new System.Drawing.Point(115, 60);
      this.EDT_RW_OR.Name = "EDT_RW_OR";
      this.EDT_RW_OR.Size = new System.Drawing.Size(85, 20);
      this.EDT_RW_OR.TabIndex = 2;
      this.EDT_RW_OR.Leave += new System.EventHandler(this.EDT_Items_Leave);
      // 
      // label4
      // 
      this.label4.AutoSize = true;
      this.label4.Location = new System.Drawing.Point(13, 89);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(73, 13);
      this.label4.TabIndex = 3;
      this.label4.Text = "Hochwert [m]:";
      // 
      // label5
      // 
      this.label5.AutoSize = true;
      this.label5.Location = new System.Drawing.Point(13, 65);
      this.label5.Name = "label5";
      this.label5.Size = new System.Drawing.Size(81, 13);
      this.label5.TabIndex = 1;
      this.label5.Text = "Rechtswert [m]:";
      // 
      // BUT_PickOR
      // 
      this.BUT_PickOR.Location = new System.Drawing.Point(27, 28);
      this.BUT_PickOR.Name = "BUT_PickOR";
      this.BUT_PickOR.Size = new System.Drawing.Size(166, 23);
      this.BUT_PickOR.TabIndex = 0;
      this.BUT_PickOR.Text = "Picken ...";
      this.BUT_PickOR.UseVisualStyleBackColor = true;
      this.BUT_PickOR.Click += new System.EventHandler(this.BUT_PickOR_Click);
      // 
      // GrpB_PktUL
      // 
      this.GrpB_PktUL.Controls.Add(this.EDT_Z_UL);
      this.GrpB_PktUL.Controls.Add(this.EDT_HW_UL);
      this.GrpB_PktUL.Controls.Add(this.EDT_RW_UL);
      this.GrpB_PktUL.Controls.Add(this.label3);
      this.GrpB_PktUL.Controls.Add(this.label2);
      this.GrpB_PktUL.Controls.Add(this.label1);
      this.GrpB_PktUL.Controls.Add(this.BUT_PickUL);
      this.GrpB_PktUL.Location = new System.Drawing.Point(12, 81);
      this.GrpB_PktUL.Name = "GrpB_PktUL";
      this.GrpB_PktUL.Size = new System.Drawing.Size(222, 147);
      this.GrpB_PktUL.TabIndex = 2;
      this.GrpB_PktUL.TabStop = false;
      this.GrpB_PktUL.Text = "Punkt unten links";
      // 
      // EDT_Z_UL
      // 
      this.EDT_Z_UL.Location = new System.Drawing.Point(119, 111);
      this.EDT_Z_UL.Name = "EDT_Z_UL";
      this.EDT_Z_UL.Size = new System.Drawing.Size(85, 20);
      this.EDT_Z_UL.TabIndex = 6;
      this.EDT_Z_UL.Leave += new System.EventHandler(this.EDT_Items_Leave);
      // 
      // EDT_HW_UL
      // 
      this.EDT_HW_UL.Location = new System.Drawing.Point(119, 86);
      this.EDT_HW_UL.Name = "EDT_HW_UL";
      this.EDT_HW_UL.Size = new System.Drawing.Size(85, 20);
      this.EDT_HW_UL.TabIndex = 4;
      this.EDT_HW_UL.Leave += new System.EventHandler(this.EDT_Items_Leave);
      // 
      // EDT_RW_UL
      // 
      this.EDT_RW_UL.Location = new System.Drawing.Point(119, 62);
      this.EDT_RW_UL.Name = "EDT_RW_UL";
      this.EDT_RW_UL.Size = new System.Drawing.Size(85, 20);
      this.EDT_RW_UL.TabIndex = 2;
      this.EDT_RW_UL.Leave += new System.EventHandler(this.EDT_Items_Leave);
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(17, 114);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(72, 13);
      this.label3.TabIndex = 5;
      this.label3.Text = "Höhe NN [m]:";
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(17, 89);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(73, 13);
      this.label2.TabIndex = 3;
      this.label2.Text = "Hochwert [m]:";
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(17, 65);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(81, 13);
      this.label1.TabIndex = 1;
      this.label1.Text = "Rechtswert [m]:";
      // 
      // BUT_PickUL
      // 
      this.BUT_PickUL.Location = new System.Drawing.Point(28, 28);
      this.BUT_PickUL.Name = "BUT_PickUL";
      this.BUT_PickUL.Size = new System.Drawing.Size(166, 23);
      this.BUT_PickUL.TabIndex = 0;
      this.BUT_PickUL.Text = "Picken ...";
      this.BUT_PickUL.UseVisualStyleBackColor = true;
      this.BUT_PickUL.Click += new System.EventHandler(this.BUT_PickUL_Click);
      // 
      // BUT_Stretch
      // 
      this.BUT_Stretch.Location = new System.Drawing.Point(251, 331);
      this.BUT_Stretch.Name = "BUT_Stretch";
      this.BUT_Stretch.Size = new System.Drawing.Size(111, 23);
      this.BUT_Stretch.TabIndex = 30;
      this.BUT_Stretch.Text = "Ziehen";
      this.BUT_Stretch.UseVisualStyleBackColor = true;
      this.BUT_Stretch.Click += new System.EventHandler(this.BUT_Stretch_Click);
      // 
      // BUT_Move
      // 
      this.BUT_Move.Location = new System.Drawing.Point(134, 331);
      this.BUT_Move.Name = "BUT_Move";
      this.BUT_Move.Size = new System.Drawing.Size(111, 23);
      this.BUT_Move.TabIndex = 29;
      this.BUT_Move.Text = "Schieben";
      this.BUT_Move.UseVisualStyleBackColor = true;
      this.BUT_Move.Click += new System.EventHandler(this.BUT_Move_Click);
      // 
      // BUT_Rotation
      // 
      this.BUT_Rotation.Location = new System.Drawing.Point(15, 331);
      this.BUT_Rotation.Name = "BUT_Rotation";
      this.BUT_Rotation.Size = new System.Drawing.Size(111, 23);
      this.BUT_Rotation.TabIndex = 28;
      this.BUT_Rotation.Text = "Drehen";
      this.BUT_Rotation.UseVisualStyleBackColor = true;
      this.BUT_Rotation.Click += new System.EventHandler(this.BUT_Rotation_Click);
      // 
      // LBL_CountPnt
      // 
      this.LBL_CountPnt.AutoSize = true;
      this.LBL_CountPnt.Location = new System.Drawing.Point(374, 243);
      this.LBL_CountPnt.Name = "LBL_CountPnt";
      this.LBL_CountPnt.Size = new System.Drawing.Size(41, 13);
      this.LBL_CountPnt.TabIndex = 35;
      this.LBL_CountPnt.Text = "label12";
      // 
      // EDT_TextHeight
      // 
      this.EDT_TextHeight.Location = new System.Drawing.Point(377, 263);
      this.EDT_TextHeight.Name = "EDT_TextHeight";
      this.EDT_TextHeight.Size = new System.Drawing.Size(82, 20);
      this.EDT_TextHeight.TabIndex = 27;
      // 
      // label9
      // 
      this.label9.AutoSize = true;
      this.label9.Location = new System.Drawing.Point(275, 243);
      this.label9.Name = "label9";
      this.label9.Size = new System.Drawing.Size(79, 13);
      this.label9.TabIndex = 34;
      this.label9.Text = "Anzahl Punkte:";
      // 
      // label11
      // 
      this.label11.AutoSize = true;
      this.label11.Location = new System.Drawing.Point(275, 266);
      this.label11.Name = "label11";
      this.label11.Size = new System.Drawing.Size(67, 13);
      this.label11.TabIndex = 26;
      this.label11.Text = "Schriftgröße:";
      // 
      // EDT_Rotation
      // 
      this.EDT_Rotation.Location = new System.Drawing.Point(134, 292);
      this.EDT_Rotation.Name = "EDT_Rotation";
      this.EDT_Rotation.Size = new System.Drawing.Size(82, 20);
      this.EDT_Rotation.TabIndex = 25;
      this.EDT_Rotation.Leave += new System.EventHandler(this.EDT_Items_Leave);
      // 
      // EDT_StepH
      // 
      this.EDT_StepH.Location = new System.Drawing.Point(134, 267);
      this.EDT_StepH.Name = "EDT_StepH";
      this.EDT_StepH.Size = new System.Drawing.Size(82, 20);
      this.EDT_StepH.TabIndex = 23;
      this.EDT_StepH.Leave += new System.EventHandler(this.EDT_Items_Leave);
      // 
      // EDT_StepR
      // 
      this.EDT_StepR.Location = new System.Drawing.Point(134, 243);
      this.EDT_StepR.Name = "EDT_StepR";
      this.EDT_StepR.Size = new System.Drawing.Size(82, 20);
      this.EDT_StepR.TabIndex = 21;
      this.EDT_StepR.Leave += new System.EventHandler(this.EDT_Items_Leave);
      // 
      // label6
      // 
      this.label6.AutoSize = true;
      this.label6.Location = new System.Drawing.Point(29, 295);
      this.label6.Name = "label6";
      this.label6.Size = new System.Drawing.Size(80, 13);
      this.label6.TabIndex = 24;
      this.label6.Text = "Richtung [gon]:";
      // 
      // label7
      // 
      this.label7.AutoSize = true;
      this.label7.Location = new System.Drawing.Point(29, 270);
      this.label7.Name = "label7";
      this.label7.Size = new System.Drawing.Size(99, 13);
      this.label7.TabIndex = 22;
      this.label7.Text = "Schrittweite (H) [m]:";
      // 
      // label8
      // 
      this.label8.AutoSize = true;
      this.label8.Location = new System.Drawing.Point(29, 246);
      this.label8.Name = "label8";
      this.label8.Size = new System.Drawing.Size(99, 13);
      this.label8.TabIndex = 20;
      this.label8.Text = "Schrittweite (R) [m]:";
      // 
      // But_Help
      // 
      this.But_Help.Location = new System.Drawing.Point(409, 377);
      this.But_Help.Name = "But_Help";
      this.But_Help.Size = new System.Drawing.Size(75, 23);
      this.But_Help.TabIndex = 33;
      this.But_Help.Text = "Hilfe";
      this.But_Help.UseVisualStyleBackColor = true;
      this.But_Help.Click += new System.EventHandler(this.But_Help_Click);
      // 
      // But_Cancel
      // 
      this.But_Cancel.Location = new System.Drawing.Point(326, 377);
      this.But_Cancel.Name = "But_Cancel";
      this.But_Cancel.Size = new System.Drawing.Size(75, 23);
      this.But_Cancel.TabIndex = 32;
      this.But_Cancel.Text = "Abbrechen";
      this.But_Cancel.UseVisualStyleBackColor = true;
      this.But_Cancel.Click += new System.EventHandler(this.But_Cancel_Click);
      // 
      // But_Ok
      // 
      this.But_Ok.Location = new System.Drawing.Point(240, 377);
      this.But_Ok.Name = "But_Ok";
      this.But_Ok.Size = new System.Drawing.Size(75, 23);
      this.But_Ok.TabIndex = 31;
      this.But_Ok.Text = "OK";
      this.But_Ok.UseVisualStyleBackColor = true;
      this.But_Ok.Click += new System.EventHandler(this.But_Ok_Click);
      // 
      // Frm_melbeVik_Massenberechnung
      // 
      this.AcceptButton = this.But_Ok;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.But_Cancel;
      this.ClientSize = new System.Drawing.Size(499, 412);
      this.Controls.Add(this.BUT_Stretch);
      this.Controls.Add(this.BUT_Move);
      this.Controls.Add(this.BUT_Rotation);
      this.Controls.Add(this.LBL_CountPnt);
      this.Controls.Add(this.EDT_TextHeight);
      this.Controls.Add(this.label9);
      this.Controls.Add(this.label11);
      this.Controls.Add(this.EDT_Rotation);
      this.Controls.Add(this.EDT_StepH);
      this.Controls.Add(this.EDT_StepR);
      this.Controls.Add(this.label6);
      this.Controls.Add(this.label7);
      this.Controls.Add(this.label8);
      this.Controls.Add(this.But_Help);
      this.Controls.Add(this.But_Cancel);
      this.Controls.Add(this.But_Ok);
      this.Controls.Add(this.GrpB_PktOR);
      this.Controls.Add(this.GrpB_PktUL);
      this.Controls.Add(this.groupBox1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "Frm_melbeVik_Massenberechnung";
      this.Text = "melbeVik - Massenberechnung";
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.GrpB_PktOR.ResumeLayout(false);
      this.GrpB_PktOR.PerformLayout();
      this.GrpB_PktUL.ResumeLayout(false);
      this.GrpB_PktUL.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion
  }
}
