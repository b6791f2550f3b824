/*
 * Extends IInfoObject with text, height, rotation and a read-only multi-text flag.
 */
namespace MeldaVik.Interfaces
{
    public interface ITextInfo : IInfoObject
    {
        double Rotation { get; set; }
        double Height { get; set; }
        string Text { get; set; }

        bool IsMultiText { get; }
    }
}
