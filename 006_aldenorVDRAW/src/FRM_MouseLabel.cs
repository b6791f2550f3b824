/*
 * Floating input form: its text box collects the string, and DialogResult becoming OK through
 * PerformReturn is the signal CL_aldenorVDrawActions waits for.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace aldenor.VDRAW
{
  public partial class FRM_MouseLabel : Form
  {
    public FRM_MouseLabel()
    {
      InitializeComponent();
    }

    private void b_cmdok_Click(object sender, EventArgs e)
    {
      // OK is accepted only with non-empty text; otherwise the click is ignored.
      if (m_TxtBX.Text.Length > 0)
        PerformReturn();
      return;
    }

    private void Label_Paint(object sender, PaintEventArgs pe)
    {
      Label label = sender as Label;
      // Only the label named clLabel is custom-painted: the background is filled across its full
      // bounds, then the text is drawn from the top-left corner.
      if (label != null && label.Name == "clLabel")
      {
        PaintEventArgs paintEventArgs = new PaintEventArgs(pe.Graphics, pe.ClipRectangle);
        paintEventArgs.Graphics.FillRectangle(m_BackgroundBrush, 0, 0, label.Bounds.Width, label.Bounds.Height);
        TextRenderer.DrawText(paintEventArgs.Graphics, label.Text, label.Font, new Point(0, 0), label.ForeColor);
      }
    }

    public void PerformReturn()
    {
      // Only sets DialogResult; the caller's polling loop reacts to the change.
      this.DialogResult = System.Windows.Forms.DialogResult.OK;
    }

  }
}
