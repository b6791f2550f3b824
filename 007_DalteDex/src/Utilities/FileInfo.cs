/*
 * Holds a chosen path and the label of the chosen filter entry.
 */
namespace DalteDex.Utilities;

public class FileInfo
{
    public string Path { get; set; } = string.Empty;
    public string Version { get; set; } = string.Empty;   
}
