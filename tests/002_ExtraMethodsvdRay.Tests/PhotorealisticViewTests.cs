using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ExtraMethodsvdRay;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Render;
using Xunit;

namespace ExtraMethodsvdRay.Tests
{
    // One class: vdRayMethods keeps a single window and busy flag for the whole process.
    public class PhotorealisticViewTests
    {
        private static vdDocument NewDoc()
        {
            var doc = new vdDocument();
            doc.Model.Entities.AddItem(new vdLine(doc, new gPoint(0, 0, 0), new gPoint(10, 5, 2)));
            doc.Lights.Default.Intensity = vdLight.LightIntensity.High;
            doc.Lights.Default.TypeOfLight = LightType.Spot;
            return doc;
        }

        private static PhotorealisticView View(vdDocument doc)
        {
            vdRayMethods.LoadPhotorealisticView(doc);
            // Single asserts that the load call reuses one window and never opens a second.
            return Application.OpenForms.OfType<PhotorealisticView>().Single();
        }

        private static vdRay.vdRayComponent Ray(Form view)
        {
            return (vdRay.vdRayComponent)view.Controls.Find("vdRayComp", true).Single();
        }

        // the component's progress handlers of the window, called as the renderer calls them
        private static void Raise(PhotorealisticView view, string handler, params object[] args)
        {
            // The handlers take a sender first, so null is put in front of the given arguments.
            // They are private instance methods, hence NonPublic | Instance.
            typeof(PhotorealisticView).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(view, new object[] { null }.Concat(args).ToArray());
        }

        [Fact]
        public void LoadPhotorealisticView_RendersWithDefaultLightAndRestoresLightAndTitle()
        {
            vdDocument doc = NewDoc();
            PhotorealisticView view = View(doc);
            string before = view.Text, seen = null;
            // The handler records the light and title at the moment rendering starts, while the
            // render settings are in place.
            Ray(view).OnProgressStart += (s, job, limit) => seen = doc.Lights.Default.Intensity + "/" + doc.Lights.Default.TypeOfLight + " " + view.Text;

            // This is called again now that the handler is attached.
            vdRayMethods.LoadPhotorealisticView(doc);

            // During the render the default light is Normal/Directional and the title carries
            // "step 1 of 5". Afterwards the title and the document's High/Spot light are back as
            // they were.
            Assert.Equal("Normal/Directional " + before + " step 1 of 5", seen);
            Assert.Same(doc, Ray(view).Document);
            Assert.True(view.Visible);
            Assert.Equal(before, view.Text);
            Assert.Equal(vdLight.LightIntensity.High, doc.Lights.Default.Intensity);
            Assert.Equal(LightType.Spot, doc.Lights.Default.TypeOfLight);
        }

        [Theory]
        [InlineData("Creating Images", 2)]
        [InlineData("Creating primitives", 3)]
        [InlineData("Reading File", 4)]
        [InlineData("Rendering View", 5)]
        public void ProgressStart_ShowsStepOfJob(string job, int step)
        {
            PhotorealisticView view = View(NewDoc());
            string header = view.Text;
            Raise(view, "vdRayComp_OnProgressStart", job, 100);
            // The stop runs in finally so the process-wide busy flag is not left set for the next
            // test.
            try { Assert.Equal(header + " step " + step + " of 5", view.Text); }
            finally { Raise(view, "vdRayComp_OnProgressStop", job); }
        }

        [Fact]
        public void Progress_MovesBarFrom1To99Only()
        {
            PhotorealisticView view = View(NewDoc());
            var bar = (ProgressBar)view.Controls.Find("progressBar", true).Single();
            Raise(view, "vdRayComp_OnProgress", 1, "Rendering View");
            Assert.Equal(1, bar.Value);
            // A value of 100 is not taken; the bar stays at 1.
            Raise(view, "vdRayComp_OnProgress", 100, "Rendering View");
            Assert.Equal(1, bar.Value);
        }

        [Fact]
        public void BusyRenderer_SkipsRender_UntilStopOrError()
        {
            vdDocument doc = NewDoc();
            PhotorealisticView view = View(doc);
            int renders = 0;
            Ray(view).OnProgressStart += (s, job, limit) => renders++;

            // A start without a stop leaves the renderer busy, so the following load renders
            // nothing.
            Raise(view, "vdRayComp_OnProgressStart", "Rendering View", 100);
            vdRayMethods.LoadPhotorealisticView(doc);
            Assert.Equal(0, renders);
            Raise(view, "vdRayComp_OnProgressStop", "Rendering View");
            vdRayMethods.LoadPhotorealisticView(doc);
            Assert.Equal(1, renders);

            Raise(view, "vdRayComp_OnProgressStart", "Rendering View", 100);
            // An error clears the busy state the same way a stop does, so the next load renders
            // again.
            Raise(view, "vdRayComp_OnError", "RenderDocumentModel", "failed");
            vdRayMethods.LoadPhotorealisticView(doc);
            Assert.Equal(2, renders);
        }
    }
}
