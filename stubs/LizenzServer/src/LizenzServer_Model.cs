// Stand-in for the licence server client obmeno.LizenzServer (model part). The real client cannot be had,
// so every check refuses: no key, setting, date or flag makes it pass.
using System;

namespace obmeno.LizenzServer.Model
{
    /// <summary>
    /// Licence state of a program.
    /// </summary>
    public enum eLizenz
    {
        unknown,
        noLicence
    }

    /// <summary>
    /// Programs the licence server knows.
    /// </summary>
    public enum eProgram
    {
        PlanManger3D,
        GrubenDGM
    }

    /// <summary>
    /// Assembly on whose behalf a check is made.
    /// </summary>
    public enum eParentAssembly
    {
        Undefined
    }

    public sealed class LizenzServer_Model
    {
        private LizenzServer_Model()
        {
        }

        public static LizenzServer_Model Instance { get; } = new LizenzServer_Model();

        /// <summary>
        /// Always false: no licence can be confirmed without the licence server.
        /// </summary>
        public bool Check_Lizenz(eProgram program, Version version, aldenor.Language.eAldenorLanguage language, eParentAssembly parentAssembly)
        {
            return false;
        }

        /// <summary>
        /// Always noLicence: no demo licence either.
        /// </summary>
        public eLizenz Check_Demo(eProgram program, Version version)
        {
            return eLizenz.noLicence;
        }
    }
}
