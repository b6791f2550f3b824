// Stand-in for the Burn engine (not part of the real managed API): the bundle that the simulated engine runs and
// the answers it gives. The caller (an example or a test) fills it before ManagedBootstrapperApplication.Run;
// without one, Run takes the command line as Burn would. After the run it holds the log, the embedded progress
// sent and the exit code.
using System;
using System.Collections.Generic;

namespace WixToolset.BootstrapperApplicationApi
{
    public class StandInBundle : IBootstrapperCommand
    {
        public LaunchAction Action { get; set; } = LaunchAction.Install;
        public Display Display { get; set; } = Display.Full;
        public ResumeType Resume { get; set; }

        /// <summary>Bundle variables; Burn always defines WixBundleName and WixBundleVersion.</summary>
        public Dictionary<string, string> Variables { get; } = new Dictionary<string, string> { ["WixBundleName"] = "Setup", ["WixBundleVersion"] = "1.0.0.0" };

        /// <summary>Full: this bundle (and so each of its packages) is installed.</summary>
        public RegistrationType Registration { get; set; }

        /// <summary>Related bundles found on the machine, reported by detect in this order.</summary>
        public List<DetectRelatedBundleEventArgs> RelatedBundles { get; } = new List<DetectRelatedBundleEventArgs>();

        /// <summary>The chain of packages, in install order.</summary>
        public List<StandInPackage> Packages { get; } = new List<StandInPackage>();

        /// <summary>Status (HRESULT) that detect and plan end with; below zero is a failure.</summary>
        public int DetectStatus { get; set; }
        public int PlanStatus { get; set; }

        public List<string> Log { get; } = new List<string>();
        public List<int[]> EmbeddedProgress { get; } = new List<int[]>();
        public int? ExitCode { get; internal set; }

        /// <summary>Burn's switches (-uninstall, -repair, -modify, -layout, -quiet/-silent/-q/-s, -passive, also with
        /// '/') and NAME=value variables.</summary>
        public static StandInBundle FromCommandLine(IEnumerable<string> args)
        {
            var bundle = new StandInBundle();
            foreach (string arg in args)
            {
                int equals = arg.IndexOf('=');
                if (equals > 0)
                {
                    bundle.Variables[arg.Substring(0, equals)] = arg.Substring(equals + 1);
                    continue;
                }

                switch (arg.TrimStart('-', '/').ToLowerInvariant())
                {
                    case "uninstall": bundle.Action = LaunchAction.Uninstall; break;
                    case "repair": bundle.Action = LaunchAction.Repair; break;
                    case "modify": bundle.Action = LaunchAction.Modify; break;
                    case "layout": bundle.Action = LaunchAction.Layout; break;
                    case "quiet": case "silent": case "q": case "s": bundle.Display = Display.None; break;
                    case "passive": bundle.Display = Display.Passive; break;
                }
            }

            return bundle;
        }
    }

    /// <summary>A package of the stand-in bundle and the answers the simulated engine gives for it.</summary>
    public class StandInPackage
    {
        public StandInPackage(string id, string displayName) { Id = id; DisplayName = displayName; }
        public string Id { get; }
        public string DisplayName { get; }

        /// <summary>True: the payload is downloaded (resolved as Download), else taken from the bundle (Local).</summary>
        public bool Download { get; set; }

        /// <summary>Status of each acquire attempt in turn; when empty, an attempt succeeds.</summary>
        public Queue<int> AcquireStatuses { get; } = new Queue<int>();

        /// <summary>Errors raised once each, in turn: HTTP authentication errors while the payload is acquired,
        /// the others while the package executes. The handler sets Result on the object the caller put here.</summary>
        public Queue<ErrorEventArgs> Errors { get; } = new Queue<ErrorEventArgs>();
    }
}
