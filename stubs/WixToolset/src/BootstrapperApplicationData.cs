// Stand-in for the bundle manifest classes of the WiX Burn engine's managed API
// (WixToolset.BootstrapperApplicationApi). The real ones read BootstrapperApplicationData.xml shipped with the
// application; here the packages are those of the stand-in bundle that the simulated engine runs.
using System.Collections.Generic;
using System.Linq;

namespace WixToolset.BootstrapperApplicationApi
{
    public class BootstrapperApplicationData
    {
        public BootstrapperApplicationData()
        {
            Bundle = new BundleInfo((ManagedBootstrapperApplication.Bundle?.Packages ?? new List<StandInPackage>()).Select(p => new PackageInfo(p.Id, p.DisplayName)));
        }

        public BundleInfo Bundle { get; }
    }

    public class BundleInfo
    {
        internal BundleInfo(IEnumerable<PackageInfo> packages)
        {
            Packages = packages.ToDictionary(p => p.Id);
        }

        /// <summary>Packages by id.</summary>
        public IDictionary<string, PackageInfo> Packages { get; }

        /// <summary>Adds a related bundle found by detect as a package (without a display name) and returns it.</summary>
        public PackageInfo AddRelatedBundleAsPackage(string productCode, RelationType relationType, bool perMachine, string version)
        {
            var package = new PackageInfo(productCode, null);
            Packages.Add(package.Id, package);
            return package;
        }
    }

    public class PackageInfo
    {
        public PackageInfo(string id, string displayName) { Id = id; DisplayName = displayName; }
        public string Id { get; }
        public string DisplayName { get; }
    }
}
