/*
 * Collects facts about the machine and the licence state. The constructor searches the registry
 * uninstall lists for the VectorDraw file converter. It also looks up an app package by identity
 * name to build an executable path in that package's install folder. Licence results are set only
 * when GetLicenceInfo runs, and callers set IsFirstRun.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Windows.ApplicationModel;
using Windows.Management.Deployment;
using Microsoft.Win32;
using obmeno.LizenzServer.Model;

namespace MeldaVik.Model
{
    internal sealed class MachineSettings
    {
        internal MachineSettings()
        {
            DwgFormat = IsSoftwareInstalled("VectorDraw FileConverter");

            Package CleverlePackage = FindPackage("6eeae1fd-aa1b-4aad-a077-ece61547aa0f");
            if (CleverlePackage != null)
            {
                CleverXPath = Path.Combine(CleverlePackage.InstalledLocation.Path, "Cleverle.exe");
            }
        }

        /// <summary>
        /// Stays null when no matching package is found.
        /// </summary>
        internal string CleverXPath { get; }
        internal bool DwgFormat { get; }

        internal bool Licensed { get; private set; }
        internal bool IsFirstRun { get; set; }

        private eLizenz _demoStatus = eLizenz.unknown;

        /// <summary>
        /// Queries the licence server for the licence and the demo state using the entry assembly
        /// version and the language in App.Current.Settings, so those settings must already be
        /// loaded.
        /// </summary>
        internal void GetLicenceInfo()
        {
            Licensed = LizenzServer_Model.Instance.Check_Lizenz(eProgram.PlanManger3D, Assembly.GetEntryAssembly().GetName().Version, Utilities.Tools.GetAldenorLanguage(App.Current.Settings.Language), eParentAssembly.Undefined);
            _demoStatus = LizenzServer_Model.Instance.Check_Demo(eProgram.PlanManger3D, Assembly.GetEntryAssembly().GetName().Version);
        }

        /// <summary>
        /// On 32-bit Windows only the 32-bit view is searched. Otherwise the 64-bit view is
        /// searched in both the native and the Wow6432Node uninstall keys, and a hit in either
        /// counts.
        /// </summary>
        internal bool IsSoftwareInstalled(string softwareName)
        {
            const string UninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
            const string Uninstall32Key = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall";

            if (Is32BitWindows())
                return IsSoftwareInstalled(softwareName, RegistryView.Registry32, UninstallKey);

            var installed64bit = IsSoftwareInstalled(softwareName, RegistryView.Registry64, UninstallKey);
            var installed32bit = IsSoftwareInstalled(softwareName, RegistryView.Registry64, Uninstall32Key);
            return installed64bit || installed32bit;
        }

        internal bool Is32BitWindows()
        {
            return !Environment.Is64BitOperatingSystem;
        }

        /// <summary>
        /// Returns false when the key is missing. Otherwise each subkey's DisplayName is tested for
        /// containing the name as a case-sensitive substring.
        /// </summary>
        internal bool IsSoftwareInstalled(string softwareName, RegistryView registryView, string installedProgrammsPath)
        {
            var uninstallKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, registryView)
                .OpenSubKey(installedProgrammsPath);

            if (uninstallKey == null)
                return false;

            return uninstallKey.GetSubKeyNames()
            .Select(installedSoftwareString => uninstallKey.OpenSubKey(installedSoftwareString))
            .Select(installedSoftwareKey => installedSoftwareKey.GetValue(@"DisplayName") as string)
            .Any(installedSoftwareName => installedSoftwareName != null && installedSoftwareName.Contains(softwareName));
        }

        /// <summary>
        /// Checks a separate product licence and returns the result without storing it.
        /// </summary>
        internal bool CheckBaugrubeLicense()
        {
            return LizenzServer_Model.Instance.Check_Lizenz(eProgram.GrubenDGM, Assembly.GetEntryAssembly().GetName().Version, Utilities.Tools.GetAldenorLanguage(App.Current.Settings.Language), eParentAssembly.Undefined);
        }

        /// <summary>
        /// Matches the identity name exactly and returns null when no package matches.
        /// </summary>
        internal Package FindPackage(string name) => new PackageManager()
                    .FindPackagesForUser(string.Empty)
                    .FirstOrDefault(x => x.Id.Name == name);
    }
}
