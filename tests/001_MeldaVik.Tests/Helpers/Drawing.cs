using System.IO;
using System.Drawing;
using MeldaVik.Model;
using MeldaVik.Utilities;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;
using Xunit;

// The program's folders (Paths) and the language are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MeldaVik.Tests.Helpers
{
    /// <summary>
    /// A drawing with the services MainWindowVM.Loaded creates on it (each command that works on a terrain model makes
    /// its own DGMWrapper, as the commands do); the program's folders go to a temp folder.
    /// The user's input is queued with <see cref="Answer"/>.
    /// </summary>
    public class Drawing : IDisposable
    {
        protected readonly string Dir = Path.Combine(Path.GetTempPath(), "meldavik001_" + Guid.NewGuid().ToString("N"));
        protected readonly vdDocument Doc = new();
        protected readonly VdContainer Vd;
        protected readonly PALManager Pal;
        protected readonly VolumenAssistent Volumen;

        protected Drawing()
        {
            Paths.MainDirPath = Dir;
            Paths.TempDirPath = Path.Combine(Dir, "Temp");
            Paths.TempPALDirPath = Path.Combine(Paths.TempDirPath, "PALManager");
            Paths.SettingsFilePath = Path.Combine(Dir, "Settings.xml");
            Directory.CreateDirectory(Paths.TempPALDirPath);
            App.Current.Settings = new Settings(InitStyle.LanguageCode, InitStyle.ETheme, InitStyle.InfoPanelWidth);
            Vd = NewContainer(Doc);
            Pal = new PALManager(Doc);
            Volumen = new VolumenAssistent(Doc, Paths.TempDirPath, App.Current.Settings.Volumen);
        }

        /// <summary>
        /// A container on a drawing, set up as MainWindowVM.SetVdVisualProperties does (the theme's colours from
        /// OBMENO_Colorful.xaml, screen scale 1).
        /// </summary>
        protected static VdContainer NewContainer(vdDocument doc = null)
        {
            var vd = new VdContainer(doc ?? new vdDocument());
            Color dark = Color.FromArgb(0x20, 0x20, 0x20);
            vd.SetColors(Color.White, dark, dark, Color.FromArgb(0xC8, 0x10, 0x2E));
            vd.ApplyVisualSettings(true);
            vd.ApplyScaleFactor(1.0);
            vd.ApplyOperationalSettings();
            return vd;
        }

        public void Dispose() => Directory.Delete(Dir, true);

        protected void Answer(params object[] answers) => Doc.ActionUtility.Answer(answers);

        protected string File(string name) => Path.Combine(Dir, name);

        /// <summary>Points placed with the default symbol (PointIcon), one click each; returns them.</summary>
        protected List<vdFigure> InsertPoints(IEnumerable<gPoint> points)
        {
            int count = Figures.Count;
            Answer(points.Cast<object>().ToArray());
            Vd.InsertPoint(App.Current.PointSymbolCollection.GetSymbolByButton(InitStyle.DefaultPointSymbolKey), "");
            return Figures.Skip(count).ToList();
        }

        /// <summary>3 x 3 points 10 m apart from (0,0), at the given height over x and y.</summary>
        protected static IEnumerable<gPoint> Grid(Func<double, double, double> z) =>
            Enumerable.Range(0, 9).Select(i => new gPoint(10 * (i % 3), 10 * (i / 3), z(10 * (i % 3), 10 * (i / 3))));

        /// <summary>The figures of the model that are not deleted.</summary>
        protected List<vdFigure> Figures => Doc.Model.Entities.Cast<vdFigure>().Where(f => !f.Deleted).ToList();

        /// <summary>
        /// MainWindowVM.BuildDgm: the input objects are selected (the answer given), no border edge; returns the
        /// new model's name.
        /// </summary>
        protected string BuildDgm(object selection, string name = "")
        {
            var dgmInfo = new DgmInfo { Name = name, MeshColor = Vd.ActivePenColor };
            Answer(selection, null);
            Assert.True(Vd.SelectEntities(out dgmInfo.Selection, dgmInfo.DgmInputObjects, "USER", "", ""));
            Assert.False(Vd.SelectFigure(out _, dgmInfo.BorderEdgeSpec, "", ""));
            new DGMWrapper(Doc, Paths.TempDirPath).CreateAndSaveDGM(dgmInfo, Paths.TempDirPath);
            return dgmInfo.Name;
        }
    }
}
