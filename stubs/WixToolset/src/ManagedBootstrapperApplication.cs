// Stand-in for ManagedBootstrapperApplication of the WiX Burn engine's managed API
// (WixToolset.BootstrapperApplicationApi). The real Run connects to the Burn process that started the
// application; this one runs the simulated engine (StandInEngine) on the calling thread instead.
using System;
using System.Linq;

namespace WixToolset.BootstrapperApplicationApi
{
    public static class ManagedBootstrapperApplication
    {
        /// <summary>The bundle the simulated engine runs. Set by the caller before Run; when null, Run takes it from
        /// the command line (StandInBundle.FromCommandLine).</summary>
        public static StandInBundle Bundle { get; set; }

        /// <summary>Creates the application (OnCreate), starts its UI thread (Run) and serves its requests until it
        /// calls Quit.</summary>
        public static void Run(BootstrapperApplication application)
        {
            Bundle = Bundle ?? StandInBundle.FromCommandLine(Environment.GetCommandLineArgs().Skip(1));
            var engine = new StandInEngine(Bundle, application);
            application.Create(new CreateEventArgs(engine, Bundle));
            application.Startup();
            engine.RunLoop();
        }
    }
}
