using System.Drawing;
using System.Windows.Forms;

namespace OBMENOMessageBoxen
{
    /// <summary>
    /// Title of a message box.
    /// </summary>
    public enum MsgTitle
    {
        Error,
        OBMENO_Error_201
    }

    /// <summary>
    /// Buttons of a message box: O and OKbutton both give a single OK button.
    /// </summary>
    public enum ButLayout
    {
        O,
        OKbutton
    }

    /// <summary>
    /// Message box of the PaL library (Windows Forms): a read-only, scrollable text and the buttons of the
    /// layout. The point is the upper left corner on the screen; (0, 0) centres the box on the screen.
    /// </summary>
    public class ObmenoMessageBox : Form
    {
        public ObmenoMessageBox(MsgTitle title, ButLayout buttons, string text, Point point, Size size)
        {
            Text = title == MsgTitle.OBMENO_Error_201 ? "OBMENO - Fehler 201" : "Fehler";
            Size = size;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            if (point == Point.Empty)
            {
                StartPosition = FormStartPosition.CenterScreen;
            }
            else
            {
                StartPosition = FormStartPosition.Manual;
                Location = point;
            }

            var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom, Height = 36 };
            var textBox = new TextBox
            {
                Text = text,
                Multiline = true,
                ReadOnly = true,
                ScrollBars = ScrollBars.Vertical,
                Dock = DockStyle.Fill
            };

            // Fill first, then the bottom button, so the docking leaves the button below the text.
            Controls.Add(textBox);
            Controls.Add(okButton);
            AcceptButton = okButton;
        }
    }
}
