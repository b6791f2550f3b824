/*
 * Runs an interactive text-placement command on a VectorDraw control: the user picks a start
 * point, types into a floating FRM_MouseLabel form, and a vdText entity is created and updated as
 * they type. All state lives in static fields shared by CMD_Text and the event handlers, and
 * CMD_Text resets its entity, timer and form fields before returning. CMD_Text blocks by pumping
 * messages until the form's DialogResult leaves None. On OK the text is then rotated and scaled
 * interactively around the start point; otherwise it is deleted.
 */
using System;
using aldenor.GEO;
using System.Drawing;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.Constants;
using VectorDraw.Professional.vdFigures;

namespace aldenor.VDRAW
{
  public class CL_aldenorVDrawActions
  {
    /// <summary>
    /// True while text input is in progress; the mouse handlers and Doc_ActionFinish do nothing
    /// unless it is set.
    /// </summary>
    internal static bool m_bIsOnActionGetString = false;
    /// <summary>
    /// Insertion point of the text, set from the picked start point before the form opens.
    /// </summary>
    internal static Point3D m_clStartPunkt = new Point3D();
    internal static vdText m_clVdText = null;
    /// <summary>
    /// Handle of the live text entity; null until the first non-empty input creates it, and set
    /// back to null at the end of CMD_Text.
    /// </summary>
    internal static vdHandle m_clVdTextHndl = null;
    /// <summary>
    /// These colour, height and layer defaults are overwritten by CMD_Text from the document's
    /// active pen colour, text style and layer.
    /// </summary>
    internal static System.Drawing.Color m_Color = System.Drawing.Color.Black;
    internal static double m_dTextHeight = 1.0;
    internal static String m_csLayer = "0";

    internal static VectorDraw.Professional.Control.VectorDrawBaseControl m_clVdBaseControl;
    internal static VectorDraw.Professional.vdObjects.vdDocument m_vdDocument;
    internal static System.Windows.Forms.Timer m_TxtBX_Timer;
    internal static FRM_MouseLabel m_MouseLabel;

    //-------------------------------------------------------
    private static void BaseControl_vdMouseMove(System.Windows.Forms.MouseEventArgs e, ref bool cancel)
    {
      // Keeps the floating form at the cursor, converted to control client coordinates, with no
      // offset.
      if (m_bIsOnActionGetString == true)
      {
        m_MouseLabel.Location = m_clVdBaseControl.PointToClient(new System.Drawing.Point(System.Windows.Forms.Cursor.Position.X + 0,
                                                                                            System.Windows.Forms.Cursor.Position.Y + 0));
      }
    }

    //-------------------------------------------------------
    private static void BaseControl_vdMouseDown(System.Windows.Forms.MouseEventArgs e, ref bool cancel)
    {
      // A right click finishes input like the OK button, but without the non-empty check that
      // b_cmdok_Click applies.
      if (m_bIsOnActionGetString == true && e.Button == System.Windows.Forms.MouseButtons.Right)
      {
        m_MouseLabel.PerformReturn();
      }
    }

    //-------------------------------------------------------
    private static void Doc_ActionParse(object sender, string actionName, String parseString, ref bool cancel)
    {
      // Only input to the get-string action is handled: "cancel" aborts the running command
      // action, and "hello" is answered by sending the coordinate string 5,5. Both set cancel to
      // true before acting.
      if (actionName == "BaseAction_ActionGetString")
      {
        vdDocument vdDoc = m_clVdBaseControl.ActiveDocument;
        {
          if (parseString == "cancel")
          {
            cancel = true;
            vdDoc.CommandAction.Cancel();
          }
          if (parseString == "hello")
          {
            cancel = true;
            vdDoc.SendCommandActionString("5,5");
          }
        }
      }
    }

    //-------------------------------------------------------
    private static void Doc_ActionStart(object sender, string actionName, ref bool cancel)
    {
      if (actionName == "BaseAction_ActionGetString")
      {
        // Starts the show timer and places the form 5 pixels right of and below the cursor; the
        // TextChanged subscription made here is undone in Doc_ActionFinish.
        m_TxtBX_Timer.Start();

        m_MouseLabel.Location = m_clVdBaseControl.PointToClient(new Point(System.Windows.Forms.Cursor.Position.X + 5, System.Windows.Forms.Cursor.Position.Y + 5));

        m_bIsOnActionGetString = true;
        m_MouseLabel.m_TxtBX.TextChanged += new System.EventHandler(UserText_TextChanged);
      }
    }

    //-------------------------------------------------------
    private static void Doc_ActionFinish(object sender, object action)
    {
      if (m_bIsOnActionGetString == true)
      {
        // Undoes Doc_ActionStart: stops the timer, hides and empties the form, clears the flag and
        // unsubscribes. Removing with a new delegate works because delegates to the same static
        // method compare equal.
        m_TxtBX_Timer.Stop();
        m_MouseLabel.Hide();
        m_MouseLabel.m_TxtBX.Text = "";
        m_MouseLabel.m_TxtBX.Invalidate();
        m_bIsOnActionGetString = false;
        m_MouseLabel.m_TxtBX.TextChanged -= new System.EventHandler(UserText_TextChanged);
      }
    }

    //-------------------------------------------------------
    private static void TxtBX_Timer_Tick(object sender, System.EventArgs e)
    {
      // Any exception from Show is ignored, so a tick never propagates an error.
      try
      {
        m_MouseLabel.Show();
      }
      catch
      {
      }
    }

    //-------------------------------------------------------
    private static void UserText_TextChanged(object sender, System.EventArgs e)
    {
      m_MouseLabel.Show();

      // Empty text changes nothing, so deleting all characters leaves the entity showing its last
      // non-empty text.
      if (m_MouseLabel.m_TxtBX.Text.Length > 0)
      {
        // The first non-empty input creates the entity at the start point, top-left justified,
        // with the stored height, layer and colour. Later input only rewrites TextString on the
        // entity found again by its handle.
        if (m_clVdTextHndl == null)
        {
          m_clVdTextHndl = CL_aldenorVDRAW.CreateText(m_vdDocument, m_clStartPunkt, m_MouseLabel.m_TxtBX.Text, VdConstVerJust.TopLeft,
            VdConstHorJust.Left, m_dTextHeight, 0.0,
             m_csLayer, m_Color, (CL_aldenorXData)null);

          if (m_clVdTextHndl != null)
          {
            // If creation returns null, the handle stays null and the next keystroke tries to
            // create the entity again.
            m_clVdText = (vdText)m_vdDocument.FindFromHandle(m_clVdTextHndl, typeof(vdText));
            m_clVdText.Update();
            m_clVdText.Invalidate();
          }
        }
        else
        {
          m_clVdText = (vdText)m_vdDocument.FindFromHandle(m_clVdTextHndl, typeof(vdText));
          m_clVdText.TextString = m_MouseLabel.m_TxtBX.Text;
          m_clVdText.Update();
          m_clVdText.Invalidate();
        }
      }
    }

    //-------------------------------------------------------
    public static VectorDraw.Actions.StatusCode CMD_Text(VectorDraw.Professional.Control.VectorDrawBaseControl clVdBaseControl)
    {
      m_clVdBaseControl = clVdBaseControl;
      m_vdDocument = clVdBaseControl.ActiveDocument;
      m_dTextHeight = m_vdDocument.ActiveTextStyle.Height;
      m_Color = m_vdDocument.ActivePenColor.SystemColor;
      m_csLayer = m_vdDocument.ActiveLayer.Name;

      VectorDraw.Actions.StatusCode cmdStatus = VectorDraw.Actions.StatusCode.Cancel;

      VectorDraw.Geometry.gPoint clBasePoint;

      // Any result other than RightClick from the point prompt aborts before the form or any
      // handler is set up.
      cmdStatus = CL_aldenorVDRAW.GetPoint(m_vdDocument, out clBasePoint, "Startpunkt: ");
      if (cmdStatus != VectorDraw.Actions.StatusCode.RightClick)
        return VectorDraw.Actions.StatusCode.Cancel;

      m_clStartPunkt = CL_aldenorVDRAW.New_Point3D(clBasePoint);

      // A new form and timer are created on each run; the timer gets a 150 ms interval here but is
      // not started in this method.
      m_MouseLabel = new FRM_MouseLabel();
      m_MouseLabel.Hide();

      m_TxtBX_Timer = new System.Windows.Forms.Timer();
      m_TxtBX_Timer.Interval = 150;
      m_bIsOnActionGetString = false;

      m_bIsOnActionGetString = true;
      // The handlers are attached only for the duration of input and are detached again after the
      // loop.
      m_MouseLabel.m_TxtBX.TextChanged += new System.EventHandler(UserText_TextChanged);

      clVdBaseControl.vdMouseMove += BaseControl_vdMouseMove;
      clVdBaseControl.vdMouseDown += BaseControl_vdMouseDown;

      m_MouseLabel.Show();

      // Blocks while keeping the UI responsive: DoEvents lets typing, the mouse handlers and the
      // OK button run until DialogResult is set, for example by PerformReturn.
      while (m_MouseLabel != null && m_MouseLabel.DialogResult == System.Windows.Forms.DialogResult.None)
      {
        System.Windows.Forms.Application.DoEvents();
      }

      if (m_MouseLabel != null)
      {
        m_MouseLabel.m_TxtBX.TextChanged -= new System.EventHandler(UserText_TextChanged);;
      }

      clVdBaseControl.vdMouseMove -= BaseControl_vdMouseMove;
      clVdBaseControl.vdMouseDown -= BaseControl_vdMouseDown;

      m_bIsOnActionGetString = false;

      // Any result other than OK cancels and marks the preview text deleted, so the command leaves
      // no text in the drawing.
      if (m_MouseLabel.DialogResult != System.Windows.Forms.DialogResult.OK)
      {
        cmdStatus = VectorDraw.Actions.StatusCode.Cancel;

        if (m_clVdText != null)
        {
          m_clVdText.Deleted = true;
          m_clVdText.Update();
          m_clVdText.Invalidate();
        }
      }

      else
      {
        // The entity is fetched again by its handle and then placed in a temporary selection, so
        // that CmdRotate and CmdScale can act on it around the picked point.
        m_clVdText = (vdText)m_vdDocument.FindFromHandle(m_clVdTextHndl, typeof(vdText));
        cmdStatus = VectorDraw.Actions.StatusCode.RightClick;

        if (m_clVdText != null)
        {
          vdSelection clSelection = m_vdDocument.Selections.Add("SS_Rotate");
          bool bYX = clSelection.AddItem(m_clVdText, false);

          if (bYX == true)
            bYX = m_vdDocument.CommandAction.CmdRotate(clSelection, clBasePoint, "USER");

          // Scaling runs only if rotation succeeded; a failure in either step deletes the text and
          // reports Cancel.
          if (bYX == true)
            bYX = m_vdDocument.CommandAction.CmdScale(clSelection, clBasePoint, "USER");

          // The temporary selection is removed whether or not rotate and scale succeeded.
          m_vdDocument.Selections.RemoveItem(clSelection);

          if (bYX == false)
          {
            cmdStatus = VectorDraw.Actions.StatusCode.Cancel;

            m_clVdText.Deleted = true;
            m_clVdText.Update();
            m_clVdText.Invalidate();
          }
        }
      }

      // Clearing these fields makes the next run start with no handle and a fresh form and timer.
      m_clVdTextHndl = null;
      m_clVdText = null;
      m_TxtBX_Timer = null;
      m_MouseLabel = null;

      // A full redraw shows the final state, including any deleted preview.
      m_vdDocument.Redraw(true);

      return cmdStatus;
    }


  }
}
