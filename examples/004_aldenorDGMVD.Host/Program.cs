// Example host for part 004: it plays the CAD program that forwards typed commands to CL_dorvoVio.
// It creates the (stand-in) drawing and CL_dorvoVio, runs one CMD_* command, answers its requests
// from standard input as a user would, saves the drawing and prints what it holds.
//
//   aldenorDGMVD.Host.exe <command> [--open drawing] [--save drawing] [true|false] < answers.txt
//
// Every line of standard input is one answer, taken in the order the command asks:
//  - prompts of the drawing (points "x,y[,z]", numbers, keywords, "#handle" picks, empty line = default,
//    "<esc>" = cancel, "<rightclick>" = right click);
//  - modal dialogs, which the host fills in and closes: a file dialog gets the file name (relative to
//    the current folder); a message box the button text ("Yes", "No", "OK"); another dialog
//    "Control=value; ...; Button", where Control is the name of a text box, check box or combo box and
//    Button the text or name of the button to press ("OK" also presses the dialog's accept button).
// Lines starting with "//" are skipped. When the answers run out, prompts are cancelled and dialogs
// closed. sample/ holds a small terrain (.koo/.brk/.rnd) and answer files for a few commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using aldenor.DGM_VD;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;

namespace aldenor.DGM_VD.Host
{
    static class Program
    {
        static vdDocument s_doc;
        static readonly HashSet<Form> s_answered = new HashSet<Form>();

        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length == 0 || args[0].StartsWith("-"))
            {
                Console.Error.WriteLine("usage: aldenorDGMVD.Host <CMD_name> [--open drawing] [--save drawing] [true|false] < answers");
                return 2;
            }
            string csCommand = args[0], csOpen = null, csSave = "drawing.vdml";
            List<object> clArgs = new List<object>();
            for (int i = 1; i < args.Length; i++)
            {
                if (args[i] == "--open" && i + 1 < args.Length) csOpen = args[++i];
                else if (args[i] == "--save" && i + 1 < args.Length) csSave = args[++i];
                else if (bool.TryParse(args[i], out bool b)) clArgs.Add(b);
            }

            s_doc = new vdDocument();
            if (csOpen != null && !s_doc.Open(csOpen)) return 1;
            s_doc.PromptSink = Console.Out;
            if (Console.IsInputRedirected)
                for (string csLine; (csLine = Console.In.ReadLine()) != null;)
                    if (!csLine.StartsWith("//"))
                        s_doc.ActionUtility.Answers.Enqueue(csLine.Trim() == "<esc>" ? null : csLine.Trim() == "<rightclick>" ? VectorDraw.Actions.StatusCode.RightClick : (object)csLine.Trim());

            Application.Idle += AnswerDialogs;
            CL_dorvoVio clVio = new CL_dorvoVio(s_doc, false);
            MethodInfo clCmd = typeof(CL_dorvoVio).GetMethods().FirstOrDefault(m => m.Name == csCommand);
            if (clCmd == null)
            {
                Console.Error.WriteLine("unknown command " + csCommand + "; known: " +
                    string.Join(" ", typeof(CL_dorvoVio).GetMethods().Where(m => m.Name.Contains("CMD_")).Select(m => m.Name)));
                return 2;
            }
            // A Form parameter is the parent window of modeless dialogs; the host has none.
            object[] aoArgs = clCmd.GetParameters().Select(p => p.ParameterType == typeof(bool) ? (object)(clArgs.Count > 0 && (bool)clArgs[0]) : null).ToArray();
            Console.WriteLine("> " + csCommand);
            try { clCmd.Invoke(clVio, aoArgs); }
            catch (TargetInvocationException e) { Console.WriteLine("command failed: " + e.InnerException); }

            s_doc.SaveAs(csSave);
            Console.WriteLine();
            Console.WriteLine("drawing " + csSave + ":");
            PrintDrawing(s_doc);
            if (s_doc.ActionUtility.Answers.Count > 0)
                Console.WriteLine(s_doc.ActionUtility.Answers.Count + " answers not used");
            return 0;
        }

        /// <summary>Entity count per layer and type, and per XData tag (application, model name, kind).</summary>
        static void PrintDrawing(vdDocument doc)
        {
            List<vdFigure> clFigures = doc.Model.Entities.Cast<vdFigure>().Where(f => !f.Deleted).ToList();
            foreach (var g in clFigures.GroupBy(f => (f.Layer == null ? "" : f.Layer.Name) + "  " + f.GetType().Name).OrderBy(g => g.Key))
                Console.WriteLine("  {0,5}  {1}{2}", g.Count(), g.Key,
                    g.First() is VectorDraw.Professional.vdFigures.vdPolyface ? "  (" + string.Join(", ", g.Cast<VectorDraw.Professional.vdFigures.vdPolyface>().Select(p => p.FaceList.Count / 5 + " faces")) + ")" : "");
            foreach (var g in clFigures.Where(f => f.XProperties.Count >= 2)
                                       .GroupBy(f => string.Format(CultureInfo.InvariantCulture, "tag {0} {1} {2}", f.XProperties[1].Name, f.XProperties[0].PropValue, f.XProperties[1].PropValue))
                                       .OrderBy(g => g.Key))
                Console.WriteLine("  {0,5}  {1}", g.Count(), g.Key);
            Console.WriteLine("  {0,5}  entities, {1} layers, {2} blocks", clFigures.Count, doc.Layers.Count, doc.Blocks.Count);
        }

        /// <summary>Fills in and closes each modal dialog that comes up, with the next answer.</summary>
        static void AnswerDialogs(object sender, EventArgs e)
        {
            foreach (Form clForm in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal && !s_answered.Contains(f)).ToList())
            {
                s_answered.Add(clForm);
                // A dialog that is hidden and shown again (ShowDialog on the same form) is answered again.
                EventHandler clHidden = null;
                clHidden = (o, a) => { if (!clForm.Visible) { s_answered.Remove(clForm); clForm.VisibleChanged -= clHidden; } };
                clForm.VisibleChanged += clHidden;
                Queue<object> clAnswers = s_doc.ActionUtility.Answers;
                string csAnswer = clAnswers.Count > 0 ? clAnswers.Dequeue()?.ToString() : null;
                Console.WriteLine("[dialog \"{0}\"] {1}", clForm.Text, csAnswer ?? "<cancel>");
                List<Control> clControls = AllControls(clForm).ToList();
                List<Button> clButtons = clControls.OfType<Button>().Where(b => b.Visible).ToList();

                if (clForm.GetType().FullName == "System.Windows.Forms.CommonDialog+DialogForm")
                {
                    // Mono's file dialog: the editable combo box takes the name, then Open/Save.
                    if (csAnswer != null)
                        clControls.OfType<ComboBox>().First(c => c.DropDownStyle != ComboBoxStyle.DropDownList).Text = Path.GetFullPath(csAnswer);
                    Press(clButtons.FirstOrDefault(b => csAnswer != null ? b.Text != "Cancel" && b.Text != "Help" : b.Text == "Cancel"), clForm);
                    continue;
                }
                if (csAnswer == null)
                {
                    clForm.DialogResult = DialogResult.Cancel;
                    continue;
                }
                string[] acsParts = csAnswer.Split(';').Select(s => s.Trim()).Where(s => s.Length > 0).ToArray();
                foreach (string csSet in acsParts.Where(s => s.Contains("=")))
                {
                    string csName = csSet.Substring(0, csSet.IndexOf('=')).Trim(), csValue = csSet.Substring(csSet.IndexOf('=') + 1).Trim();
                    Control clCtrl = clControls.FirstOrDefault(c => c.Name == csName);
                    if (clCtrl is CheckBox clCheck) clCheck.Checked = bool.Parse(csValue);
                    else if (clCtrl is RadioButton clRadio) clRadio.Checked = bool.Parse(csValue);
                    else if (clCtrl != null) clCtrl.Text = csValue;
                    else Console.WriteLine("  no control " + csName);
                }
                string csButton = acsParts.LastOrDefault(s => !s.Contains("=")) ?? "OK";
                Button clButton = clButtons.FirstOrDefault(b => string.Equals(b.Text.Replace("&", ""), csButton, StringComparison.OrdinalIgnoreCase) || b.Name == csButton)
                                  ?? (csButton.Equals("OK", StringComparison.OrdinalIgnoreCase) ? clForm.AcceptButton as Button : null);
                Press(clButton, clForm);
            }
        }

        static void Press(Button clButton, Form clForm)
        {
            if (clButton == null) { Console.WriteLine("  no such button, dialog cancelled"); clForm.DialogResult = DialogResult.Cancel; return; }
            clButton.PerformClick();
            if (clButton.DialogResult != DialogResult.None && clForm.DialogResult == DialogResult.None) clForm.DialogResult = clButton.DialogResult;
            // A dialog that refused the input stays open: the user gives up.
            if (clForm.Visible && clForm.DialogResult == DialogResult.None) { Console.WriteLine("  dialog stays open, cancelled"); clForm.DialogResult = DialogResult.Cancel; }
        }

        static IEnumerable<Control> AllControls(Control c)
        {
            foreach (Control k in c.Controls) { yield return k; foreach (Control x in AllControls(k)) yield return x; }
        }
    }
}
