using MeldaVik.Model;
using MeldaVik.Tests.Helpers;
using OBMENO_Files.Utilities;
using OBMENO_LanguageManager;
using Xunit;

namespace MeldaVik.Tests
{
    public class SettingsTests : Drawing
    {
        [Fact]
        public void Settings_are_saved_on_exit_and_read_back_at_the_next_start()
        {
            Settings settings = App.Current.Settings;
            settings.Language = Language.English;
            settings.Volumen.ResWidth = 5;
            settings.OsnapModes.AddRange(new[] { "END", "MID" });
            settings.UserCommands.Add(new UserCommand("Kreis", "CIRCLE"));
            // a.vdml is created so it exists at Validate; deleted.vdml is never created.
            System.IO.File.WriteAllText(File("a.vdml"), "");
            settings.AddToFilesHistory(File("a.vdml"));
            settings.AddToFilesHistory(File("deleted.vdml"));
            // The count is taken before saving; the check that it is above 0 keeps the later
            // equality from passing as 0 = 0.
            int pointAttributes = settings.PALManager.PointAttributes.Count;

            // App.SaveSettings, then App.LoadOrInitSettings: a file gone since is dropped from the recent files
            Xml.Serialize(Paths.SettingsFilePath, settings);
            var read = Xml.Deserialize<Settings>(Paths.SettingsFilePath);
            // Validate is the step that drops deleted.vdml from the recent files.
            read.Validate();

            Assert.Equal(Language.English, read.Language);
            Assert.Equal(5.0, read.Volumen.ResWidth);
            Assert.Equal(new[] { "END", "MID" }, read.OsnapModes);
            Assert.Equal("Kreis CIRCLE", read.UserCommands.Select(c => $"{c.Title} {c.Order}").Single());
            Assert.Equal(new[] { File("a.vdml") }, read.FilesHistory);
            Assert.True(pointAttributes > 0);
            Assert.Equal(pointAttributes, read.PALManager.PointAttributes.Count);
        }
    }
}
