/*
 * A dialog edits a grid net that the caller passes in and shares. The grid holds a bottom-left
 * corner with height, a top-right corner, step widths, rotation, Z exaggeration and a null value.
 * SetDlgItems copies the grid into the text boxes, and GetDlgItems parses them back, writing each
 * value into the grid as soon as it parses. The pick buttons read a corner from the drawing's
 * command line. The rotate, move and stretch buttons draw the grid border as a polyline, let the
 * user transform it with drawing commands, read its vertices back into the grid and then erase the
 * polyline. Cancel only closes the form, so values already written into the shared grid by earlier
 * handlers stay there.
 */
using aldenor.DGM;
using aldenor.DGM_VD.Properties;
using aldenor.GEO;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Render;

namespace aldenor.DGM_VD;

internal class Frm_melbeVik_DefineRaster : System.Windows.Forms.Form
{
    #region private Felder

    /// <summary>
    /// Application object taken from the terrain model; it holds the coloured-display flag read at
    /// start and written on OK.
    /// </summary>
    private CL_melbeVik_App m_clApp;
    private CL_dorvoVioRAW m_clDgm;
    /// <summary>
    /// Grid edited in place; the caller sees every change, whether the dialog ends with OK or
    /// Cancel.
    /// </summary>
    private aldenorGridNet m_clGridNet;
    /// <summary>
    /// Decides whether the coloured-net option is shown and whether OK stores it back to the
    /// application.
    /// </summary>
    private bool m_bShowColorScale;

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Button But_Help;
    private System.Windows.Forms.Button But_Cancel;
    private System.Windows.Forms.Button But_Ok;
    private System.Windows.Forms.GroupBox GrpB_PktUL;
    private System.Windows.Forms.GroupBox GrpB_PktOR;
    private System.Windows.Forms.TextBox EDT_Z_UL;
    private System.Windows.Forms.TextBox EDT_HW_UL;
    private System.Windows.Forms.TextBox EDT_RW_UL;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Button BUT_PickUL;
    private System.Windows.Forms.Button BUT_PickOR;
    private System.Windows.Forms.TextBox EDT_HW_OR;
    private System.Windows.Forms.TextBox EDT_RW_OR;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.TextBox EDT_Rotation;
    private System.Windows.Forms.TextBox EDT_StepH;
    private System.Windows.Forms.TextBox EDT_StepR;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.Label label7;
    private System.Windows.Forms.Label label8;
    private System.Windows.Forms.TextBox EDT_NullZ;
    private System.Windows.Forms.TextBox EDT_FactorZ;
    private System.Windows.Forms.Label label9;
    private System.Windows.Forms.Label label10;
    private System.Windows.Forms.Label label11;
    private System.Windows.Forms.Label LBL_CountPnt;
    private System.Windows.Forms.Button BUT_Rotation;
    private System.Windows.Forms.Button BUT_Move;
    private System.Windows.Forms.Button BUT_Stretch;
    private System.Windows.Forms.Button BUT_ColorScale;
    private System.Windows.Forms.CheckBox Chkb_ShowNetColored;

    #endregion private Felder

    #region Konstruktoren

    /// <summary>
    /// The flags only toggle visibility of input controls; the labels next to the Z factor and null
    /// value boxes stay visible. The text boxes are filled from the grid before the form is shown.
    /// </summary>
    public Frm_melbeVik_DefineRaster(CL_dorvoVioRAW clDgm, aldenorGridNet clGridNet, bool bShowNullZ, bool bShowScaleZ, bool bShowColorScale)
    {
        //die Controls des Formulars werden initialisiert
        InitializeComponent();

        m_clDgm = clDgm;
        m_clApp = clDgm.Application;
        m_clGridNet = clGridNet;
        m_bShowColorScale = bShowColorScale;
        EDT_FactorZ.Visible = bShowScaleZ;
        EDT_NullZ.Visible = bShowNullZ;

        EDT_FactorZ.Visible = bShowScaleZ;
        Chkb_ShowNetColored.Visible = bShowColorScale;
        BUT_ColorScale.Visible = bShowColorScale;
        // The check box starts from the application-wide setting, so the dialog reflects the last
        // choice made in any earlier session.
        Chkb_ShowNetColored.Checked = m_clApp.m_bShowMitFarbe;
        SetDlgItems();
    }

    #endregion Konstruktoren

    private void SetDlgItems()
    {
        // Point count shown to the user; for example 10 steps by 20 steps gives 200.
        int iCountElements = m_clGridNet.Count_RX * m_clGridNet.Count_HY;

        // F2 uses the current culture, matching the culture-dependent TryParse in GetDlgItems, so
        // displayed values parse back. Because values are shown with two decimals, a later
        // GetDlgItems writes the rounded value back, e.g. 1.234 becomes 1.23.
        EDT_RW_UL.Text = m_clGridNet.Point_BottomLeft.X.ToString("F2");
        EDT_HW_UL.Text = m_clGridNet.Point_BottomLeft.Y.ToString("F2");
        EDT_Z_UL.Text = m_clGridNet.Point_BottomLeft.Z.ToString("F2");
        EDT_RW_OR.Text = m_clGridNet.Point_TopRight.X.ToString("F2");
        EDT_HW_OR.Text = m_clGridNet.Point_TopRight.Y.ToString("F2");

        EDT_StepR.Text = m_clGridNet.Step_RX.ToString("F2");
        EDT_StepH.Text = m_clGridNet.Step_HY.ToString("F2");
        EDT_Rotation.Text = m_clGridNet.Rotation.ToString("F2");

        EDT_FactorZ.Text = m_clGridNet.ScaleZ.ToString("F2");
        EDT_NullZ.Text = m_clGridNet.NullValue.ToString("F2");
        LBL_CountPnt.Text = iCountElements.ToString();
    }

    /// <summary>
    /// Parses the boxes in a fixed order and stops at the first failure. clControl always names the
    /// box being parsed, so focus lands on the one that failed. Values parsed before the failure
    /// are already stored in the grid, so a failure leaves it partly updated.
    /// </summary>
    private bool GetDlgItems()
    {
        System.Windows.Forms.Control clControl = EDT_RW_UL;

        if (double.TryParse(EDT_RW_UL.Text.Trim(), out double d1))
        {
            m_clGridNet.Point_BottomLeft.X = d1;
            clControl = EDT_HW_UL;
            if (double.TryParse(EDT_HW_UL.Text.Trim(), out d1))
            {
                m_clGridNet.Point_BottomLeft.Y = d1;
                clControl = EDT_Z_UL;
                if (double.TryParse(EDT_Z_UL.Text.Trim(), out d1))
                {
                    m_clGridNet.Point_BottomLeft.Z = d1;
                    clControl = EDT_RW_OR;
                    if (double.TryParse(EDT_RW_OR.Text.Trim(), out d1))
                    {
                        m_clGridNet.Point_TopRight.X = d1;
                        clControl = EDT_HW_OR;
                        if (double.TryParse(EDT_HW_OR.Text.Trim(), out d1))
                        {
                            m_clGridNet.Point_TopRight.Y = d1;
                            clControl = EDT_StepR;
                            if (double.TryParse(EDT_StepR.Text.Trim(), out d1))
                            {
                                m_clGridNet.Step_RX = d1;
                                // A zero or negative step falls back to 25 so the grid never has a
                                // non-positive spacing; the same rule holds for the other step
                                // below.
                                if (m_clGridNet.Step_RX <= 0) m_clGridNet.Step_RX = 25;
                                clControl = EDT_StepH;
                                if (double.TryParse(EDT_StepH.Text.Trim(), out d1))
                                {
                                    m_clGridNet.Step_HY = d1;
                                    if (m_clGridNet.Step_HY <= 0) m_clGridNet.Step_HY = 25;
                                    clControl = EDT_Rotation;
                                    if (double.TryParse(EDT_Rotation.Text.Trim(), out d1))
                                    {
                                        m_clGridNet.Rotation = d1;
                                        clControl = EDT_FactorZ;
                                        if (double.TryParse(EDT_FactorZ.Text.Trim(), out d1))
                                        {
                                            m_clGridNet.ScaleZ = d1;
                                            // A factor of zero falls back to 1; negative factors
                                            // are kept as typed.
                                            if (m_clGridNet.ScaleZ == 0) m_clGridNet.ScaleZ = 1;
                                            clControl = EDT_NullZ;
                                            if (double.TryParse(EDT_NullZ.Text.Trim(), out d1))
                                            {
                                                m_clGridNet.NullValue = d1;
                                                // Elements are recomputed only when every box
                                                // parsed, so the derived grid data always reflects a
                                                // complete set of inputs.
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
        }
        // Reached from any failed parse, because every success path returns inside the nesting.
        System.Windows.Forms.MessageBox.Show(dorvoVioRes.IDS_DGMLIB_34180, dorvoVioRes.IDS_DGM_30100);
        clControl.Focus();
        return false;
    }

    /// <summary>
    /// The owner window must be set, because it is brought forward so the user can work in the
    /// drawing while the dialog is hidden.
    /// </summary>
    private void HideMe(string strPrompt)
    {
        //das Drawing-Fenster wird eingeblendet
        Hide();
        Owner.BringToFront();

        //Text im Commandline-Fenster
        m_clDgm.m_clVdDocument.Prompt(strPrompt);
    }

    private void ShowMe()
    {
        //die Form wird eingeblendet
        Show();
    }

    private void But_Ok_Click(object sender, System.EventArgs e)
    {
        if (!GetDlgItems()) return;

        if (m_bShowColorScale)
            m_clApp.m_bShowMitFarbe = Chkb_ShowNetColored.Checked;

        //die Form wird mit der internen Konstante für Ende mit OK (nicht CANCEL)
        //beendet. Den eigenen Wert deshalb in der Property DialogResult speichern.
        DialogResult = System.Windows.Forms.DialogResult.OK;

        //die Form wird geschlossen
        Close();
    }

    private void But_Cancel_Click(object sender, System.EventArgs e)
    {
        //die Form wird mit der internen Konstante für Ende mit CANCEL (nicht OK)
        //beendet. Den eigenen Wert deshalb in der Property DialogResult speichern.
        DialogResult = System.Windows.Forms.DialogResult.Cancel;

        //die Form wird geschlossen
        Close();
    }

    private void But_Help_Click(object sender, System.EventArgs e)
    {
        //die Hilfe-Datei wird angezeigt
        System.Windows.Forms.Help.ShowHelp(this, CL_melbeVik_App.HelpFile, System.Windows.Forms.HelpNavigator.TableOfContents);
    }

    /// <summary>To read a ucs point from command line</summary>
    private gPoint GetPoint()
    {
        gPoint point = null;
        // Blocks until the user picks a point or cancels on the command line; the prompt is
        // cleared either way.
        var code = m_clDgm.m_clVdDocument.ActionUtility.getUserPoint(out point); //*prompts to the commandline
        m_clDgm.m_clVdDocument.Prompt(null); //*clear the prompt
        // On any other status the point is returned without transformation or rounding, and
        // callers act only on a non-null result.
        if (code == VectorDraw.Actions.StatusCode.Success)
        {
            //------------------------------------------------
            //transforms the point from USER TO WORLD system
            //a point in WCS
            //------------------------------------------------
            m_clDgm.m_clVdDocument.User2WorldMatrix.Transform(point);
            //------------------------------------------------
            //updates the value of segment position
            //------------------------------------------------
            point.x = System.Math.Round(point.x, 3);
            // Rounding to three decimals, e.g. 1234.56789 becomes 1234.568.
            point.y = System.Math.Round(point.y, 3);
            point.z = System.Math.Round(point.z, 3);
        }
        return point;
    }

    private void BUT_PickUL_Click(object sender, System.EventArgs e)
    {
        // Stores any typed but not yet committed values first; if one is invalid, the pick is not
        // started.
        if (!GetDlgItems()) return;

        HideMe(dorvoVioRes.IDS_DGM_32285);

        gPoint clPointPicked = GetPoint();

        ShowMe();

        if (clPointPicked != null)
        {
            // The picked height is also taken over, because the bottom-left corner carries the
            // grid's Z value.
            m_clGridNet.Point_BottomLeft.Set(clPointPicked.x, clPointPicked.y, clPointPicked.z);
            m_clGridNet.ElementeErmitteln();
            SetDlgItems();
        }
    }

    private void BUT_PickOR_Click(object sender, System.EventArgs e)
    {
        if (!GetDlgItems()) return;

        HideMe(dorvoVioRes.IDS_DGM_32286);

        gPoint clPointPicked = GetPoint();

        ShowMe();

        if (clPointPicked != null)
        {
            // Only X and Y matter for this corner, so Z is set to zero.
            m_clGridNet.Point_TopRight.Set(clPointPicked.x, clPointPicked.y, 0);
            m_clGridNet.ElementeErmitteln();
            SetDlgItems();

        }
    }

    /// <summary>
    /// Wired only to the coordinate, step and rotation boxes; the height, factor and null value
    /// boxes are read on the next GetDlgItems call.
    /// </summary>
    private void EDT_Items_Leave(object sender, System.EventArgs e)
    {
        // Rewriting the boxes reformats the typed text and refreshes the point count after the
        // grid was recomputed.
        if (!GetDlgItems()) return;
        SetDlgItems();
    }

    private void Chkb_ShowNetColored_CheckedChanged(object sender, System.EventArgs e)
    {
        // The colour scale button can be used only while coloured display is chosen.
        BUT_ColorScale.Enabled = Chkb_ShowNetColored.Checked;
    }

    private void BUT_ColorScale_Click(object sender, System.EventArgs e)
    {
        // Opens the isoline dialog modally in a mode limited to the colour scale, with this form
        // as owner.
        new Frm_melbeVik_Isolinien(m_clDgm, E_melbeVik_DlgColor.onlyColorScale).ShowDialog(this);
    }

    private void BUT_Rotation_Click(object sender, System.EventArgs e)
    {
        if (!GetDlgItems()) return;

        // Rotation pivots on the bottom-left corner, copied so the command cannot alter the grid's
        // own point.
        gPoint BasePoint = new gPoint(m_clGridNet.Point_BottomLeft.X, m_clGridNet.Point_BottomLeft.Y, m_clGridNet.Point_BottomLeft.Z);

        //Line einzeichnen
        m_clDgm.DrawGridBorder(m_clGridNet);

        //und Objekt auswählen
        vdSelection clSelection = m_clDgm.m_clVdDocument.Selections.Add("LastObject");
        // Selects the most recently added entity, which is the border polyline just drawn.
        clSelection.Select(RenderSelect.SelectingMode.vdSelectingModeLast, null);

        HideMe(dorvoVioRes.IDS_DGM_32287);

        //das Drehen-Kommando aufrufen
        var boResult = m_clDgm.m_clVdDocument.CommandAction.CmdRotate(clSelection, BasePoint, "USER");

        ShowMe();

        if (boResult)
        {
            //das Objekt ermitteln
            vdPolyline ObjLn = (vdPolyline)clSelection[0];
            // The code reads vertex 2 as the new top-right corner.
            Vertex vecPoint = ObjLn.VertexList[2];
            m_clGridNet.Point_TopRight.X = vecPoint.x;
            m_clGridNet.Point_TopRight.Y = vecPoint.y;

            //Winkel neu bestimmen
            vecPoint = ObjLn.VertexList[3];
            Point3D clPkt = new Point3D(vecPoint.x, vecPoint.y, 0);
            // The new rotation is the direction angle from the bottom-left corner to vertex 3,
            // with Z dropped.
            m_clGridNet.Rotation = aldenorGeo.Richtungswinkel(m_clGridNet.Point_BottomLeft, clPkt);

            SetDlgItems();
        }

        //die Linie wird gelöscht
        m_clDgm.m_clVdDocument.CommandAction.CmdErase(clSelection);
        // Erasing and removing the selection run whatever the command result, so neither the
        // helper polyline nor the named selection stays in the document.
        m_clDgm.m_clVdDocument.Selections.RemoveItem(clSelection);
        m_clDgm.m_clVdDocument.Redraw(true);
    }

    private void BUT_Move_Click(object sender, System.EventArgs e)
    {
        if (!GetDlgItems()) return;

        // The move starts from the bottom-left corner, so the user drags the grid by that corner.
        gPoint BasePoint = new gPoint(m_clGridNet.Point_BottomLeft.X, m_clGridNet.Point_BottomLeft.Y, m_clGridNet.Point_BottomLeft.Z);

        //Line einzeichnen
        m_clDgm.DrawGridBorder(m_clGridNet);

        //und Objekt auswählen
        vdSelection clSelection = m_clDgm.m_clVdDocument.Selections.Add("LastObject");
        clSelection.Select(RenderSelect.SelectingMode.vdSelectingModeLast, null);

        HideMe(dorvoVioRes.IDS_DGM_32287);

        //das Verschieben-Kommando aufrufen
        var boResult = m_clDgm.m_clVdDocument.CommandAction.CmdMove(clSelection, BasePoint, "USER");

        ShowMe();

        if (boResult)
        {
            //das Objekt ermitteln
            vdPolyline ObjBox = (vdPolyline)clSelection[0];
            // Vertex 0 becomes the new bottom-left corner; its Z value is left unchanged.
            Vertex vecPoint = ObjBox.VertexList[0];
            m_clGridNet.Point_BottomLeft.X = vecPoint.x;
            m_clGridNet.Point_BottomLeft.Y = vecPoint.y;

            //obere rechte Ecke pflegen
            m_clGridNet.PunktKoordinaten(m_clGridNet.Point_TopRight, m_clGridNet.Count_RX, m_clGridNet.Count_HY);

            SetDlgItems();
        }

        //die Linie wird gelöscht
        m_clDgm.m_clVdDocument.CommandAction.CmdErase(clSelection);
        m_clDgm.m_clVdDocument.Selections.RemoveItem(clSelection);
        m_clDgm.m_clVdDocument.Redraw(true);
    }

    private void BUT_Stretch_Click(object sender, System.EventArgs e)
    {
        if (!GetDlgItems()) return;

        // Scaling uses the top-right corner as its fixed point.
        gPoint ScalePoint = new gPoint(m_clGridNet.Point_TopRight.X, m_clGridNet.Point_TopRight.Y, m_clGridNet.Point_TopRight.Z);

        //ein Box einzeichnen
        m_clDgm.DrawGridBorder(m_clGridNet);

        //und Objekt auswählen
        vdSelection clSelection = m_clDgm.m_clVdDocument.Selections.Add("LastObject");
        clSelection.Select(RenderSelect.SelectingMode.vdSelectingModeLast, null);

        HideMe(dorvoVioRes.IDS_DGM_32287);

        //das Objekt wird stretched
        m_clDgm.m_clVdDocument.CommandAction.CmdScale(clSelection, ScalePoint, "USER");
        // Scale and then stretch run in sequence on the same selection, and their results are not
        // checked.
        m_clDgm.m_clVdDocument.CommandAction.CmdStretch(clSelection, "USER", "USER", "USER", "USER");

        ShowMe();

        //das Objekt ermitteln
        vdPolyline ObjLn = (vdPolyline)clSelection[0];
        // Vertex 0 is read as the bottom-left corner and vertex 2 as the top-right corner, even if
        // the user cancelled either command.
        Vertex vecPoint = ObjLn.VertexList[0];
        m_clGridNet.Point_BottomLeft.X = vecPoint.x;
        m_clGridNet.Point_BottomLeft.Y = vecPoint.y;
        vecPoint = ObjLn.VertexList[2];
        m_clGridNet.Point_TopRight.X = vecPoint.x;
        m_clGridNet.Point_TopRight.Y = vecPoint.y;

        //die Linie wird gelöscht
        m_clDgm.m_clVdDocument.CommandAction.CmdErase(clSelection);
        m_clDgm.m_clVdDocument.Selections.RemoveItem(clSelection);
        m_clDgm.m_clVdDocument.Redraw(true);

        // Boxes are refreshed only after the helper polyline is gone and the view redrawn.
        SetDlgItems();
    }

    protected override void Dispose(bool disposing)
    {
        // Only the components container is disposed here; the controls are disposed through the
        // base class.
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the layout and wires the events. ControlBox is false, so the dialog shows no
    /// title-bar buttons, and the tab order runs from the corner groups through steps, rotation,
    /// factor, null value, transform buttons, OK, Cancel and Help.
    /// </summary>
    private void InitializeComponent()
    {
        But_Help = new System.Windows.Forms.Button();
        But_Cancel = new System.Windows.Forms.Button();
        But_Ok = new System.Windows.Forms.Button();
        GrpB_PktUL = new System.Windows.Forms.GroupBox();
        EDT_Z_UL = new System.Windows.Forms.TextBox();
        EDT_HW_UL = new System.Windows.Forms.TextBox();
        EDT_RW_UL = new System.Windows.Forms.TextBox();
        label3 = new System.Windows.Forms.Label();
        label2 = new System.Windows.Forms.Label();
        label1 = new System.Windows.Forms.Label();
        BUT_PickUL = new System.Windows.Forms.Button();
        GrpB_PktOR = new System.Windows.Forms.GroupBox();
        EDT_HW_OR = new System.Windows.Forms.TextBox();
        EDT_RW_OR = new System.Windows.Forms.TextBox();
        label4 = new System.Windows.Forms.Label();
        label5 = new System.Windows.Forms.Label();
        BUT_PickOR = new System.Windows.Forms.Button();
        EDT_Rotation = new System.Windows.Forms.TextBox();
        EDT_StepH = new System.Windows.Forms.TextBox();
        EDT_StepR = new System.Windows.Forms.TextBox();
        label6 = new System.Windows.Forms.Label();
        label7 = new System.Windows.Forms.Label();
        label8 = new System.Windows.Forms.Label();
        EDT_NullZ = new System.Windows.Forms.TextBox();
        EDT_FactorZ = new System.Windows.Forms.TextBox();
        label9 = new System.Windows.Forms.Label();
        label10 = new System.Windows.Forms.Label();
        label11 = new System.Windows.Forms.Label();
        LBL_CountPnt = new System.Windows.Forms.Label();
        BUT_Rotation = new System.Windows.Forms.Button();
        BUT_Move = new System.Windows.Forms.Button();
        BUT_Stretch = new System.Windows.Forms.Button();
        BUT_ColorScale = new System.Windows.Forms.Button();
        Chkb_ShowNetColored = new System.Windows.Forms.CheckBox();
        GrpB_PktUL.SuspendLayout();
        GrpB_PktOR.SuspendLayout();
        SuspendLayout();
        //
        // But_Help
        //
        But_Help.Location = new System.Drawing.Point(409, 307);
        But_Help.Name = "But_Help";
        But_Help.Size = new System.Drawing.Size(75, 23);
        But_Help.TabIndex = 17;
        But_Help.Text = "Hilfe";
        But_Help.UseVisualStyleBackColor = true;
        But_Help.Click += new System.EventHandler(But_Help_Click);
        //
        // But_Cancel
        //
        But_Cancel.Location = new System.Drawing.Point(326, 307);
        But_Cancel.Name = "But_Cancel";
        But_Cancel.Size = new System.Drawing.Size(75, 23);
        But_Cancel.TabIndex = 16;
        But_Cancel.Text = "Abbrechen";
        But_Cancel.UseVisualStyleBackColor = true;
        But_Cancel.Click += new System.EventHandler(But_Cancel_Click);
        //
        // But_Ok
        //
        But_Ok.Location = new System.Drawing.Point(240, 307);
        But_Ok.Name = "But_Ok";
        But_Ok.Size = new System.Drawing.Size(75, 23);
        But_Ok.TabIndex = 15;
        But_Ok.Text = "OK";
        But_Ok.UseVisualStyleBackColor = true;
        But_Ok.Click += new System.EventHandler(But_Ok_Click);
        //
        // GrpB_PktUL
        //
        GrpB_PktUL.Controls.Add(EDT_Z_UL);
        GrpB_PktUL.Controls.Add(EDT_HW_UL);
        GrpB_PktUL.Controls.Add(EDT_RW_UL);
        GrpB_PktUL.Controls.Add(label3);
        GrpB_PktUL.Controls.Add(label2);
        GrpB_PktUL.Controls.Add(label1);
        GrpB_PktUL.Controls.Add(BUT_PickUL);
        GrpB_PktUL.Location = new System.Drawing.Point(12, 12);
        GrpB_PktUL.Name = "GrpB_PktUL";
        GrpB_PktUL.Size = new System.Drawing.Size(222, 147);
        GrpB_PktUL.TabIndex = 0;
        GrpB_PktUL.TabStop = false;
        GrpB_PktUL.Text = "Punkt unten links";
        //
        // EDT_Z_UL
        //
        EDT_Z_UL.Location = new System.Drawing.Point(119, 111);
        EDT_Z_UL.Name = "EDT_Z_UL";
        EDT_Z_UL.Size = new System.Drawing.Size(85, 20);
        EDT_Z_UL.TabIndex = 6;
        //
        // EDT_HW_UL
        //
        EDT_HW_UL.Location = new System.Drawing.Point(119, 86);
        EDT_HW_UL.Name = "EDT_HW_UL";
        EDT_HW_UL.Size = new System.Drawing.Size(85, 20);
        EDT_HW_UL.TabIndex = 4;
        EDT_HW_UL.Leave += new System.EventHandler(EDT_Items_Leave);
        //
        // EDT_RW_UL
        //
        EDT_RW_UL.Location = new System.Drawing.Point(119, 62);
        EDT_RW_UL.Name = "EDT_RW_UL";
        EDT_RW_UL.Size = new System.Drawing.Size(85, 20);
        EDT_RW_UL.TabIndex = 2;
        EDT_RW_UL.Leave += new System.EventHandler(EDT_Items_Leave);
        //
        // label3
        //
        label3.AutoSize = true;
        label3.Location = new System.Drawing.Point(17, 114);
        label3.Name = "label3";
        label3.Size = new System.Drawing.Size(72, 13);
        label3.TabIndex = 5;
        label3.Text = "Höhe NN [m]:";
        //
        // label2
        //
        label2.AutoSize = true;
        label2.Location = new System.Drawing.Point(17, 89);
        label2.Name = "label2";
        label2.Size = new System.Drawing.Size(73, 13);
        label2.TabIndex = 3;
        label2.Text = "Hochwert [m]:";
        //
        // label1
        //
        label1.AutoSize = true;
        label1.Location = new System.Drawing.Point(17, 65);
        label1.Name = "label1";
        label1.Size = new System.Drawing.Size(81, 13);
        label1.TabIndex = 1;
        label1.Text = "Rechtswert [m]:";
        //
        // BUT_PickUL
        //
        BUT_PickUL.Location = new System.Drawing.Point(28, 28);
        BUT_PickUL.Name = "BUT_PickUL";
        BUT_PickUL.Size = new System.Drawing.Size(166, 23);
        BUT_PickUL.TabIndex = 0;
        BUT_PickUL.Text = "Picken ...";
        BUT_PickUL.UseVisualStyleBackColor = true;
        BUT_PickUL.Click += new System.EventHandler(BUT_PickUL_Click);
        //
        // GrpB_PktOR
        //
        GrpB_PktOR.Controls.Add(EDT_HW_OR);
        GrpB_PktOR.Controls.Add(EDT_RW_OR);
        GrpB_PktOR.Controls.Add(label4);
        GrpB_PktOR.Controls.Add(label5);
        GrpB_PktOR.Controls.Add(BUT_PickOR);
        GrpB_PktOR.Location = new System.Drawing.Point(262, 12);
        GrpB_PktOR.Name = "GrpB_PktOR";
        GrpB_PktOR.Size = new System.Drawing.Size(222, 147);
        GrpB_PktOR.TabIndex = 1;
        GrpB_PktOR.TabStop = false;
        GrpB_PktOR.Text = "Punkt oben rechts";
        //
        // EDT_HW_OR
        //
        EDT_HW_OR.Location = new System.Drawing.Point(115, 86);
        EDT_HW_OR.Name = "EDT_HW_OR";
        EDT_HW_OR.Size = new System.Drawing.Size(85, 20);
        EDT_HW_OR.TabIndex = 4;
        EDT_HW_OR.Leave += new System.EventHandler(EDT_Items_Leave);
        //
        // EDT_RW_OR
        //
        EDT_RW_OR.Location = new System.Drawing.Point(115, 60);
        EDT_RW_OR.Name = "EDT_RW_OR";
        EDT_RW_OR.Size = new System.Drawing.Size(85, 20);
        EDT_RW_OR.TabIndex = 2;
        EDT_RW_OR.Leave += new System.EventHandler(EDT_Items_Leave);
        //
        // label4
        //
        label4.AutoSize = true;
        label4.Location = new System.Drawing.Point(13, 89);
        label4.Name = "label4";
        label4.Size = new System.Drawing.Size(73, 13);
        label4.TabIndex = 3;
        label4.Text = "Hochwert [m]:";
        //
        // label5
        //
        label5.AutoSize = true;
        label5.Location = new System.Drawing.Point(13, 65);
        label5.Name = "label5";
        label5.Size = new System.Drawing.Size(81, 13);
        label5.TabIndex = 1;
        label5.Text = "Rechtswert [m]:";
        //
        // BUT_PickOR
        //
        BUT_PickOR.Location = new System.Drawing.Point(27, 28);
        BUT_PickOR.Name = "BUT_PickOR";
        BUT_PickOR.Size = new System.Drawing.Size(166, 23);
        BUT_PickOR.TabIndex = 0;
        BUT_PickOR.Text = "Picken ...";
        BUT_PickOR.UseVisualStyleBackColor = true;
        BUT_PickOR.Click += new System.EventHandler(BUT_PickOR_Click);
        //
        // EDT_Rotation
        //
        EDT_Rotation.Location = new System.Drawing.Point(131, 226);
        EDT_Rotation.Name = "EDT_Rotation";
        EDT_Rotation.Size = new System.Drawing.Size(82, 20);
        EDT_Rotation.TabIndex = 7;
        EDT_Rotation.Leave += new System.EventHandler(EDT_Items_Leave);
        //
        // EDT_StepH
        //
        EDT_StepH.Location = new System.Drawing.Point(131, 201);
        EDT_StepH.Name = "EDT_StepH";
        EDT_StepH.Size = new System.Drawing.Size(82, 20);
        EDT_StepH.TabIndex = 5;
        EDT_StepH.Leave += new System.EventHandler(EDT_Items_Leave);
        //
        // EDT_StepR
        //
        EDT_StepR.Location = new System.Drawing.Point(131, 177);
        EDT_StepR.Name = "EDT_StepR";
        EDT_StepR.Size = new System.Drawing.Size(82, 20);
        EDT_StepR.TabIndex = 3;
        EDT_StepR.Leave += new System.EventHandler(EDT_Items_Leave);
        //
        // label6
        //
        label6.AutoSize = true;
        label6.Location = new System.Drawing.Point(26, 229);
        label6.Name = "label6";
        label6.Size = new System.Drawing.Size(80, 13);
        label6.TabIndex = 6;
        label6.Text = "Richtung [gon]:";
        //
        // label7
        //
        label7.AutoSize = true;
        label7.Location = new System.Drawing.Point(26, 204);
        label7.Name = "label7";
        label7.Size = new System.Drawing.Size(99, 13);
        label7.TabIndex = 4;
        label7.Text = "Schrittweite (H) [m]:";
        //
        // label8
        //
        label8.AutoSize = true;
        label8.Location = new System.Drawing.Point(26, 180);
        label8.Name = "label8";
        label8.Size = new System.Drawing.Size(99, 13);
        label8.TabIndex = 2;
        label8.Text = "Schrittweite (R) [m]:";
        //
        // EDT_NullZ
        //
        EDT_NullZ.Location = new System.Drawing.Point(380, 198);
        EDT_NullZ.Name = "EDT_NullZ";
        EDT_NullZ.Size = new System.Drawing.Size(82, 20);
        EDT_NullZ.TabIndex = 11;
        //
        // EDT_FactorZ
        //
        EDT_FactorZ.Location = new System.Drawing.Point(380, 174);
        EDT_FactorZ.Name = "EDT_FactorZ";
        EDT_FactorZ.Size = new System.Drawing.Size(82, 20);
        EDT_FactorZ.TabIndex = 9;
        //
        // label9
        //
        label9.AutoSize = true;
        label9.Location = new System.Drawing.Point(275, 226);
        label9.Name = "label9";
        label9.Size = new System.Drawing.Size(79, 13);
        label9.TabIndex = 18;
        label9.Text = "Anzahl Punkte:";
        //
        // label10
        //
        label10.AutoSize = true;
        label10.Location = new System.Drawing.Point(275, 201);
        label10.Name = "label10";
        label10.Size = new System.Drawing.Size(64, 13);
        label10.TabIndex = 10;
        label10.Text = "Nullwert (Z):";
        //
        // label11
        //
        label11.AutoSize = true;
        label11.Location = new System.Drawing.Point(275, 177);
        label11.Name = "label11";
        label11.Size = new System.Drawing.Size(69, 13);
        label11.TabIndex = 8;
        label11.Text = "Überhöhung:";
        //
        // LBL_CountPnt
        //
        LBL_CountPnt.AutoSize = true;
        LBL_CountPnt.Location = new System.Drawing.Point(377, 226);
        LBL_CountPnt.Name = "LBL_CountPnt";
        LBL_CountPnt.Size = new System.Drawing.Size(41, 13);
        LBL_CountPnt.TabIndex = 19;
        LBL_CountPnt.Text = "label12";
        //
        // BUT_Rotation
        //
        BUT_Rotation.Location = new System.Drawing.Point(12, 265);
        BUT_Rotation.Name = "BUT_Rotation";
        BUT_Rotation.Size = new System.Drawing.Size(111, 23);
        BUT_Rotation.TabIndex = 12;
        BUT_Rotation.Text = "Drehen";
        BUT_Rotation.UseVisualStyleBackColor = true;
        BUT_Rotation.Click += new System.EventHandler(BUT_Rotation_Click);
        //
        // BUT_Move
        //
        BUT_Move.Location = new System.Drawing.Point(131, 265);
        BUT_Move.Name = "BUT_Move";
        BUT_Move.Size = new System.Drawing.Size(111, 23);
        BUT_Move.TabIndex = 13;
        BUT_Move.Text = "Schieben";
        BUT_Move.UseVisualStyleBackColor = true;
        BUT_Move.Click += new System.EventHandler(BUT_Move_Click);
        //
        // BUT_Stretch
        //
        BUT_Stretch.Location = new System.Drawing.Point(248, 265);
        BUT_Stretch.Name = "BUT_Stretch";
        BUT_Stretch.Size = new System.Drawing.Size(111, 23);
        BUT_Stretch.TabIndex = 14;
        BUT_Stretch.Text = "Ziehen";
        BUT_Stretch.UseVisualStyleBackColor = true;
        BUT_Stretch.Click += new System.EventHandler(BUT_Stretch_Click);
        //
        // BUT_ColorScale
        //
        BUT_ColorScale.Location = new System.Drawing.Point(373, 265);
        BUT_ColorScale.Name = "BUT_ColorScale";
        BUT_ColorScale.Size = new System.Drawing.Size(111, 23);
        BUT_ColorScale.TabIndex = 20;
        BUT_ColorScale.Text = "Farbskalierung";
        BUT_ColorScale.UseVisualStyleBackColor = true;
        BUT_ColorScale.Click += new System.EventHandler(BUT_ColorScale_Click);
        //
        // Chkb_ShowNetColored
        //
        Chkb_ShowNetColored.AutoSize = true;
        Chkb_ShowNetColored.Location = new System.Drawing.Point(373, 242);
        Chkb_ShowNetColored.Name = "Chkb_ShowNetColored";
        Chkb_ShowNetColored.Size = new System.Drawing.Size(107, 17);
        Chkb_ShowNetColored.TabIndex = 21;
        Chkb_ShowNetColored.Text = "farblich abgestuft";
        Chkb_ShowNetColored.UseVisualStyleBackColor = true;
        Chkb_ShowNetColored.CheckedChanged += new System.EventHandler(Chkb_ShowNetColored_CheckedChanged);
        //
        // Frm_melbeVik_DefineRaster
        //
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        ClientSize = new System.Drawing.Size(499, 343);
        ControlBox = false;
        Controls.Add(Chkb_ShowNetColored);
        Controls.Add(BUT_ColorScale);
        Controls.Add(BUT_Stretch);
        Controls.Add(BUT_Move);
        Controls.Add(BUT_Rotation);
        Controls.Add(LBL_CountPnt);
        Controls.Add(EDT_NullZ);
        Controls.Add(EDT_FactorZ);
        Controls.Add(label9);
        Controls.Add(label10);
        Controls.Add(label11);
        Controls.Add(EDT_Rotation);
        Controls.Add(EDT_StepH);
        Controls.Add(EDT_StepR);
        Controls.Add(label6);
        Controls.Add(label7);
        Controls.Add(label8);
        Controls.Add(GrpB_PktOR);
        Controls.Add(GrpB_PktUL);
        Controls.Add(But_Help);
        Controls.Add(But_Cancel);
        Controls.Add(But_Ok);
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        Name = "Frm_melbeVik_DefineRaster";
        Text = "melbeVik - Raster definieren";
        GrpB_PktUL.ResumeLayout(false);
        GrpB_PktUL.PerformLayout();
        GrpB_PktOR.ResumeLayout(false);
        GrpB_PktOR.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }
}
