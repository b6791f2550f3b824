using System;
using System.IO;

namespace aldenor.Tools {
/// <summary>File helpers: INI files of the form "[Paragraph]", key line, value on the following line.</summary>
public static class CL_aldenorIO {
    /// <summary>
    /// Positions the reader behind the line holding the key inside the paragraph; the value is read
    /// next with NextLineIniFile. Searches from the start of the file on every call.
    /// </summary>
    public static bool LocateIniFile(StreamReader sr, string csParagraph, string csKey) {
        sr.BaseStream.Seek(0, SeekOrigin.Begin);
        sr.DiscardBufferedData();
        bool bInParagraph = false;
        string csLine;
        while ((csLine = sr.ReadLine()) != null) {
            csLine = csLine.Trim();
            if (csLine.StartsWith("[")) {
                if (bInParagraph && !IsLine(csLine, csKey))
                    return false;
                if (!bInParagraph) {
                    bInParagraph = IsLine(csLine, csParagraph);
                    continue;
                }
            }
            if (bInParagraph && IsLine(csLine, csKey))
                return true;
        }
        return false;
    }

    private static bool IsLine(string csLine, string csName) {
        csName = csName.Trim();
        return string.Equals(csLine, csName, StringComparison.OrdinalIgnoreCase)
            || string.Equals(csLine, "[" + csName + "]", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>Reads the next line that is not empty; false (and "") at the end of the file.</summary>
    public static bool NextLineIniFile(StreamReader sr, out string csLine) {
        while ((csLine = sr.ReadLine()) != null) {
            if (csLine.Trim().Length > 0)
                return true;
        }
        csLine = string.Empty;
        return false;
    }

    public static int ConvertMillimeterToHundredsOfAnInch(int nMillimeter) {
        return (int)Math.Round(nMillimeter * 100.0 / 25.4);
    }
}
}
