/*
 * Steps forward or back through vertices one at a time. AllHeights is nullable and settable.
 */
namespace MeldaVik.Interfaces
{
    public interface IMultiVertex
    {
        double? AllHeights { get; set; }

        int CurrentVertex { get; }

        bool NextVertex();

        bool PreviousVertex();
    }
}
