/*
 * Wraps the standard file and folder dialogs so that callers pass only a title, a filter string
 * and defaults, and get back a path or an empty result. The open and folder methods return plain
 * strings, while the save method returns a FileInfo that also carries the label of the filter the
 * user chose. That label is found by splitting the same filter string that configured the dialog,
 * so the save method relies on the "label|pattern" pair layout used by the Filters properties.
 */
using Microsoft.Win32;
using DalteDex.Utilities;

namespace DalteDex;

public static class Explorer
{    
    public static string OpenFileDialog(string title, string filters, int filterIndex, string fileName, string initDir = "")
    {
        var ofd = new OpenFileDialog
        {
            Title = title,
            Filter = filters,
            FilterIndex = filterIndex,
            FileName = fileName,
            InitialDirectory = initDir
        };

        // ShowDialog returns a nullable bool, so comparing with true treats both cancel (false)
        // and null as "no file" and returns an empty string.
        if (ofd.ShowDialog() != true)
            return string.Empty;
        else
            return ofd.FileName;
    }

    public static string OpenFileDialog(string title, string filters, int filterIndex = 1)
    {
        var ofd = new OpenFileDialog();
        ofd.Title = title;
        ofd.Filter = filters;
        ofd.FilterIndex = filterIndex;        

        // The dialog result is not checked, so on cancel this returns whatever FileName holds when
        // the dialog closes.
        ofd.ShowDialog();
        return ofd.FileName;
    }

    public static FileInfo SaveFileDialog(string title, string filename, string filters, int filterIndex = 1)
    {
        var sfd = new SaveFileDialog
        {
            Title = title,
            FileName = filename,
            Filter = filters,
            FilterIndex = filterIndex
        };

        // A cancelled dialog yields a FileInfo with empty Path and Version.
        if (sfd.ShowDialog() != true) //true=OK
            return new FileInfo();

        // Filter strings alternate label and pattern, so the label of the 1-based entry i sits at
        // (i-1)*2; with Filters.SaveFile and DXF2010 chosen (index 6) this reads part 10,
        // "DXF2010".
        var filter = filters.Split('|')[(sfd.FilterIndex - 1) * 2];
        return new FileInfo { Path = sfd.FileName, Version = filter };
    }

    public static string OpenFolderDialog(string initDir)
    {
        var ofd = new System.Windows.Forms.FolderBrowserDialog { InitialDirectory = initDir };
        // The result is ignored, so SelectedPath is returned whether or not the user confirmed.
        ofd.ShowDialog();
        return ofd.SelectedPath;
    }
}
