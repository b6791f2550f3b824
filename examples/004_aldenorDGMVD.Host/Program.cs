// Example host for part 004: it plays the CAD program that forwards typed commands to CL_dorvoVio.
// It creates the (stand-in) drawing and CL_dorvoVio, runs one CMD_* command, answers its requests
// from standard input as a user would, saves the drawing and prints what it holds.
//
//   aldenorDGMVD.Host.exe <command> [--open drawing] [--save drawing] [true|false] < answers.txt
//
// Every line of standard input is one answer, taken in the order the command asks:
//  - prompts of the drawing (points "x,y[,z]", numbers, keywords, "#handle" picks, empty line = default,
//    "<esc>" = cancel, "<rightclick>" = right click);
//  - windows the command opens (under Mono): a file dialog gets the file name (relative to the current
//    folder), and the next line again when it stays open (Mono asks "replace?" with OK/Cancel); a message
//    box the button text ("Yes", "No", "OK"); another window the steps
//    "Control=value; Button; ...", done in order: a text box, check box, radio button, combo box or
//    number box is set (and left), a button (by text or name; "OK" also presses the accept button) is
//    pressed, on its tab page. A line without a button presses "OK". A button that opens a further
//    window gives that window the next line. A modal dialog still open after its line is cancelled; a
//    modeless window (the grid, geostatistics and volume windows) takes the next line, until a button
//    closes it.
// Lines starting with "//" are skipped. When the answers have run out, every request is cancelled (no
// prompt answer, Cancel in a dialog, a modeless window closed), as a user backing out would do; a
// command that asks the same again after such a cancel would ask forever, so the run stops there (the
// drawing is saved and printed as it is). A window's handler that throws stops the run, as a CAD host
// shows an unhandled error: the exception is printed, exit code 4. sample/ holds input files and answer
// files, one per family.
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
        static string s_csSave = "drawing.vdml";
        /// <summary>Modal dialogs answered while they are shown.</summary>
        static readonly HashSet<Form> s_answered = new HashSet<Form>();
        /// <summary>Windows working through their answer line.</summary>
        static readonly HashSet<Form> s_busy = new HashSet<Form>();
        /// <summary>Requests cancelled after the answers ran out.</summary>
        static readonly HashSet<string> s_cancelled = new HashSet<string>();

        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length == 0 || args[0].StartsWith("-"))
            {
                Console.Error.WriteLine("usage: aldenorDGMVD.Host <CMD_name> [--open drawing] [--save drawing] [true|false] < answers");
                return 2;
            }
            string csCommand = args[0], csOpen = null;
            List<object> clArgs = new List<object>();
            for (int i = 1; i < args.Length; i++)
            {
                if (args[i] == "--open" && i + 1 < args.Length) csOpen = args[++i];
                else if (args[i] == "--save" && i + 1 < args.Length) s_csSave = args[++i];
                else if (bool.TryParse(args[i], out bool b)) clArgs.Add(b);
            }

            s_doc = new vdDocument();
            if (csOpen != null && !s_doc.Open(csOpen)) return 1;
            s_doc.PromptSink = Console.Out;
            if (Console.IsInputRedirected)
                for (string csLine; (csLine = Console.In.ReadLine()) != null;)
                    if (!csLine.StartsWith("//"))
                        s_doc.ActionUtility.Answers.Enqueue(csLine.Trim() == "<esc>" ? null : csLine.Trim() == "<rightclick>" ? VectorDraw.Actions.StatusCode.RightClick : (object)csLine.Trim());
            s_doc.ActionUtility.WhenEmpty = () => Cancelled(s_doc.LastPrompt ?? "(no prompt)");

            Application.Idle += AnswerWindows;
            // A command waiting for a modeless window runs Application.DoEvents, which raises no Idle under Mono:
            // a timer posts the answering as a message (run from the tick itself, a nested dialog would get no
            // Idle and no tick).
            Control clPoster = new Control();
            clPoster.CreateControl();
            bool bPosted = false;
            Timer clTimer = new Timer { Interval = 50 };
            clTimer.Tick += (o, a) => { if (!bPosted) { bPosted = true; clPoster.BeginInvoke((Action)(() => { bPosted = false; AnswerWindows(o, a); })); } };
            clTimer.Start();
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

            Finish();
            return 0;
        }

        static void Finish()
        {
            s_doc.SaveAs(s_csSave);
            Console.WriteLine();
            Console.WriteLine("drawing " + s_csSave + ":");
            PrintDrawing(s_doc);
            if (s_doc.ActionUtility.Answers.Count > 0)
                Console.WriteLine(s_doc.ActionUtility.Answers.Count + " answers not used");
        }

        /// <summary>
        /// A request after the answers ran out is cancelled. The same request again would come forever:
        /// the run stops, with the drawing as it is.
        /// </summary>
        static object Cancelled(string csRequest)
        {
            if (s_cancelled.Add(csRequest.Trim())) return null;
            Console.WriteLine("answers ran out and \"" + csRequest.Trim() + "\" is asked again: the run stops");
            Finish();
            Environment.Exit(3);
            return null;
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

        /// <summary>Gives the newest window that waits for an answer the next answer line.</summary>
        static void AnswerWindows(object sender, EventArgs e)
        {
            Form clForm = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && !s_busy.Contains(f) && !s_answered.Contains(f));
            if (clForm == null) return;
            bool bModal = clForm.Modal;
            if (bModal)
            {
                s_answered.Add(clForm);
                // A dialog that is hidden and shown again (ShowDialog on the same form) is answered again.
                EventHandler clHidden = null;
                clHidden = (o, a) => { if (!clForm.Visible) { s_answered.Remove(clForm); clForm.VisibleChanged -= clHidden; } };
                clForm.VisibleChanged += clHidden;
            }
            Queue<object> clAnswers = s_doc.ActionUtility.Answers;
            string csAnswer = clAnswers.Count > 0 ? clAnswers.Dequeue()?.ToString() : (string)Cancelled("[" + clForm.Text + "]");
            Console.WriteLine("[{0} \"{1}\"] {2}", bModal ? "dialog" : "window", clForm.Text, csAnswer ?? "<cancel>");
            s_busy.Add(clForm);
            try { Answer(clForm, bModal, csAnswer); }
            catch (Exception x) { Console.WriteLine("unhandled error in [" + clForm.Text + "]: " + x); Environment.Exit(4); }
            finally { s_busy.Remove(clForm); }
        }

        static void Answer(Form clForm, bool bModal, string csAnswer)
        {
            List<Control> clControls = AllControls(clForm).ToList();
            if (clForm.GetType().FullName == "System.Windows.Forms.CommonDialog+DialogForm")
            {
                // Mono's file dialog: the editable combo box takes the name, then Open/Save.
                List<Button> clButtons = clControls.OfType<Button>().Where(b => b.Visible).ToList();
                if (csAnswer != null)
                    clControls.OfType<ComboBox>().First(c => c.DropDownStyle != ComboBoxStyle.DropDownList).Text = Path.GetFullPath(csAnswer);
                Press(clButtons.FirstOrDefault(b => csAnswer != null ? b.Text != "Cancel" && b.Text != "Help" : b.Text == "Cancel"), clForm, bModal);
                // A name not taken (the question "replace it?" cancelled) leaves the dialog open: it gets the next line.
                if (clForm.Visible && clForm.DialogResult == DialogResult.None) s_answered.Remove(clForm);
                return;
            }
            if (csAnswer == null)
            {
                Cancel(clForm, bModal);
                return;
            }
            // A dialog shown again keeps, under Mono, the result of its last showing until it closes again.
            if (bModal) clForm.DialogResult = DialogResult.None;
            List<string> clSteps = csAnswer.Split(';').Select(s => s.Trim()).Where(s => s.Length > 0).ToList();
            if (clSteps.All(s => s.Contains("="))) clSteps.Add("OK");
            foreach (string csStep in clSteps)
            {
                if (!clForm.Visible || clForm.IsDisposed || (bModal && clForm.DialogResult != DialogResult.None))
                {
                    Console.WriteLine("  window closed before " + csStep);
                    return;
                }
                if (csStep.Contains("="))
                {
                    string csName = csStep.Substring(0, csStep.IndexOf('=')).Trim(), csValue = csStep.Substring(csStep.IndexOf('=') + 1).Trim();
                    Control clCtrl = clControls.FirstOrDefault(c => c.Name == csName);
                    if (clCtrl is CheckBox clCheck) clCheck.Checked = bool.Parse(csValue);
                    else if (clCtrl is RadioButton clRadio) clRadio.Checked = bool.Parse(csValue);
                    else if (clCtrl is NumericUpDown clNumber) clNumber.Value = decimal.Parse(csValue, CultureInfo.InvariantCulture);
                    else if (clCtrl != null) clCtrl.Text = csValue;
                    else Console.WriteLine("  no control " + csName);
                    // The user leaves the box, as the window's Leave handlers expect.
                    if (clCtrl != null) typeof(Control).GetMethod("OnLeave", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(clCtrl, new object[] { EventArgs.Empty });
                    continue;
                }
                Button clButton = clControls.OfType<Button>().FirstOrDefault(b => string.Equals(b.Text.Replace("&", ""), csStep, StringComparison.OrdinalIgnoreCase) || b.Name == csStep)
                                  ?? (csStep.Equals("OK", StringComparison.OrdinalIgnoreCase) ? clForm.AcceptButton as Button : null);
                if (!Press(clButton, clForm, bModal)) return;
            }
            // A dialog that refused the input stays open: the user gives up.
            if (bModal && clForm.Visible && clForm.DialogResult == DialogResult.None) { Console.WriteLine("  dialog stays open, cancelled"); clForm.DialogResult = DialogResult.Cancel; }
        }

        /// <summary>Presses the button (its tab page brought to the front); false when there is none or it is disabled: the window is cancelled.</summary>
        static bool Press(Button clButton, Form clForm, bool bModal)
        {
            for (Control c = clButton; c != null && c != clForm; c = c.Parent)
                if (c is TabPage clPage && clPage.Parent is TabControl clTabs) clTabs.SelectedTab = clPage;
            if (clButton == null || !clButton.Enabled || !clButton.Visible)
            {
                Console.WriteLine(clButton == null ? "  no such button, cancelled" : "  button " + clButton.Name + " is disabled, cancelled");
                Cancel(clForm, bModal);
                return false;
            }
            clButton.PerformClick();
            if (bModal && clButton.DialogResult != DialogResult.None && clForm.DialogResult == DialogResult.None) clForm.DialogResult = clButton.DialogResult;
            return true;
        }

        static void Cancel(Form clForm, bool bModal)
        {
            if (bModal) clForm.DialogResult = DialogResult.Cancel;
            else clForm.Close();
        }

        static IEnumerable<Control> AllControls(Control c)
        {
            foreach (Control k in c.Controls) { yield return k; foreach (Control x in AllControls(k)) yield return x; }
        }
    }
}
