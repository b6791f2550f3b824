// Example host for 002_ExtraMethodsvdRay, which has no caller in the repo: opens the photorealistic view of a small
// drawing twice and prints the window's flow (progress events, title, lights, visibility). The CAD engine here is the
// stand-in of stubs/VectorDraw, whose renderer draws nothing and reports one job "Render".
using System;
using System.Linq;
using System.Windows.Forms;
using ExtraMethodsvdRay;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Render;

static class Program
{
    [STAThread]
    static void Main()
    {
        var doc = new vdDocument();
        doc.Model.Entities.AddItem(new vdLine(doc, new gPoint(0, 0, 0), new gPoint(10, 0, 2)));
        doc.Model.Entities.AddItem(new vdLine(doc, new gPoint(10, 0, 2), new gPoint(10, 5, 3)));
        doc.Model.Entities.AddItem(new vdCircle(doc, new gPoint(5, 2, 0), 1.5));
        doc.Lights.Default.Intensity = vdLight.LightIntensity.High;
        doc.Lights.Default.TypeOfLight = LightType.Spot;
        Console.WriteLine("drawing: " + doc.Model.Entities.Count + " entities, light " + doc.Lights.Default.Intensity + "/" + doc.Lights.Default.TypeOfLight);

        vdRayMethods.LoadPhotorealisticView(doc);
        Application.DoEvents();
        Form view = Application.OpenForms.OfType<PhotorealisticView>().Single();
        Console.WriteLine("1st call: window '" + view.Text + "' visible=" + view.Visible + ", light back to " + doc.Lights.Default.Intensity + "/" + doc.Lights.Default.TypeOfLight);

        var ray = (vdRay.vdRayComponent)view.Controls.Find("vdRayComp", true).Single();
        ray.OnProgressStart += (s, job, limit) => Console.WriteLine("  start '" + job + "' -> title '" + view.Text + "', light " + doc.Lights.Default.Intensity + "/" + doc.Lights.Default.TypeOfLight);
        ray.OnProgress += (s, percent, job) => Console.WriteLine("  progress " + percent + " % '" + job + "'");
        ray.OnProgressStop += (s, job) => Console.WriteLine("  stop '" + job + "' (renderer free again)");
        vdRayMethods.LoadPhotorealisticView(doc);
        Console.WriteLine("2nd call rendered again: title '" + view.Text + "', render size " + ray.RenderWidth + "x" + ray.RenderHeight);

        ((Button)view.Controls.Find("buttonCancel", true).Single()).PerformClick();
        view.Close();
        Application.DoEvents();
        Console.WriteLine("Cancel pressed, window closed: visible=" + view.Visible + " (only hidden, kept for the next call)");
    }
}
