/*
 * Holds application user settings, with defaults for auto-save, selection preview and the
 * PALManager, Volumen and MengenManager sub-settings. The parameterless constructor only creates
 * empty collections and sub-objects. The language/theme constructor also records the assembly name
 * and version and applies the sub-setting defaults. Validate refreshes that app info, drops
 * history entries whose files are gone and restores MengenManager defaults when it has no
 * attributes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using OBMENO_Styles.Themes;
using OBMENO_LanguageManager;

namespace MeldaVik.Model;

public class Settings
{
    public int AutoSaveInterval { get; set; } = 10;

    public int AutoSaveFilesAge { get; set; } = 30;

    public Settings()
    {
        FilesHistory = [];
        UserCommands = [];
        OsnapModes = [];
        PALManager = new PALManagerSettings();
        Volumen = new VolumenSettings();
        MengenManager = new MengenManagerSettings();
    }

    /// <summary>
    /// Chains to the parameterless constructor first, so the sub-settings exist before SetDefault
    /// is called on them.
    /// </summary>
    public Settings(Language language, EThemes theme, double infoPanelWidth)
        : this()
    {
        UpdateAppInfo();

        Language = language;
        Theme = theme;
        InfoPanelWidth = infoPanelWidth;

        PALManager.SetDefault();
        MengenManager.SetDefault();
    }

    public string Assembly { get; set; }

    public string Version { get; set; }

    public bool SelectionPreview { get; set; } = true;

    public bool HelpModeEnabled { get; set; }

    public bool TouchModeEnabled { get; set; }

    public EThemes Theme { get; set; }

    public Language Language { get; set; }

    public bool MenuCAD { get; set; }

    public bool OsnapTracking { get; set; }

    public double InfoPanelWidth { get; set; }

    public ObservableCollection<string> FilesHistory { get; set; }

    public ObservableCollection<UserCommand> UserCommands { get; set; }

    public List<string> OsnapModes { get; set; }

    public PALManagerSettings PALManager { get; set; }

    public VolumenSettings Volumen { get; set; }

    public MengenManagerSettings MengenManager { get; set; }

    public void Validate()
    {
        UpdateAppInfo();
        ValidateFilesHistory();

        // An empty MengenManager attribute list is refilled with its defaults.
        if (MengenManager.Attributes.Count == 0)
        {
            MengenManager.SetDefault();
        }
    }

    public void ValidateFilesHistory()
    {
        // ToList collects the missing paths first, because removing items from a collection while
        // enumerating it throws.
        foreach (var filePath in FilesHistory.Where(filePath => !File.Exists(filePath)).ToList())
        {
            FilesHistory.Remove(filePath);
        }
    }

    public void AddToFilesHistory(string filePath)
    {
        // A path already in the list moves to the end and the count stays the same. A new path is
        // appended, and once ten entries exist the oldest one, at index 0, is removed first.
        if (FilesHistory.Contains(filePath))
        {
            var currentIndex = FilesHistory.IndexOf(filePath);
            var moveIndex = FilesHistory.Count - 1;

            FilesHistory.Move(currentIndex, moveIndex);
            return;
        }

        if (FilesHistory.Count == 10)
        {
            FilesHistory.RemoveAt(0);
        }

        FilesHistory.Add(filePath);
    }

    private void UpdateAppInfo()
    {
        Assembly = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
        Version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
    }
}
