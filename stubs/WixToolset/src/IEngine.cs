// Stand-in for the engine and command interfaces of the WiX Burn engine's managed API
// (WixToolset.BootstrapperApplicationApi): only the members that the setup UI calls.
using System;

namespace WixToolset.BootstrapperApplicationApi
{
    /// <summary>Requests to the engine. Detect, Plan and Apply return at once; the engine does the work on its
    /// thread and reports through the events of the BootstrapperApplication.</summary>
    public interface IEngine
    {
        void Detect();
        void Plan(LaunchAction action);
        void Apply(IntPtr hwndParent);
        void Quit(int exitCode);
        void Log(LogLevel level, string message);
        string GetVariableString(string name);
        string GetVariableVersion(string name);
        void SetVariableString(string name, string value, bool formatted);
        string FormatString(string format);
        int CompareVersions(string version1, string version2);
        int SendEmbeddedProgress(int progressPercentage, int overallPercentage);
    }

    /// <summary>What the bundle was started for (from its command line).</summary>
    public interface IBootstrapperCommand
    {
        LaunchAction Action { get; }
        Display Display { get; }
        ResumeType Resume { get; }
    }
}
