/*
 * Supplies the filter strings that Explorer passes to its file dialogs, each built from
 * "label|pattern" pairs joined by '|', with ';' separating several patterns inside one entry. The
 * open and import filters use descriptive German labels and often begin with a combined entry
 * covering every supported extension. The save and export filters use short format labels because
 * Explorer.SaveFileDialog returns the label of the chosen entry as the FileInfo Version. This lets
 * entries that share an extension, such as the DXF versions, still be told apart.
 */
namespace DalteDex.Utilities;

public static class Filters
{
    /// <summary>
    /// With the default filter index 1, the dialog opens on the combined entry that shows all plan
    /// formats at once.
    /// </summary>
    public static string OpenFile
    {
        get
        {
            return "Plan Dateien (*.dxf, *.vdml, *.vdcl)| *.dxf; *.vdml; *.vdcl" +
                   "|DXF-Dateien (*.dxf)|*.dxf" +
                   "|VectorDraw-Dateien (*.vdml)|*.vdml" +
                   "|VectorDraw(compressed)-Dateien (*.vdcl)|*.vdcl" +
                   "|Alle Dateien (*.*)|*.*";
        }
    }

    /// <summary>
    /// Same as OpenFile but with DWG added, both to the combined first entry and as its own entry.
    /// </summary>
    public static string OpenFileDWG
    {
        get
        {
            return "Plan Dateien (*.dxf, *.dwg, *.vdml, *.vdcl)| *.dxf; *.dwg; *.vdml; *.vdcl" +
                   "|DXF-Dateien (*.dxf)|*.dxf" +
                   "|DWG-Dateien (*.dwg)|*.dwg" +
                   "|VectorDraw-Dateien (*.vdml)|*.vdml" +
                   "|VectorDraw(compressed)-Dateien (*.vdcl)|*.vdcl" +
                   "|Alle Dateien (*.*)|*.*";
        }
    }

    /// <summary>
    /// Entry order and labels must stay as they are, because the selected index maps back to the
    /// label. The four DXF entries all match *.dxf and differ only in that label.
    /// </summary>
    public static string SaveFile
    {
        get
        {
            return "VDML|*.vdml|VDCL|*.vdcl|VDF|*.vdf|VDI|*.vdi|DXF2013|*.dxf|DXF2010|*.dxf|DXF2004|*.dxf|DXF2000|*.dxf|" +
                   "WMF|*.wmf|EMF|*.emf|BMP|*.bmp|GIF|*.gif|JPG|*.jpg|TIF|*.tif|PNG|*.png|ICO|*.ico|SVG|*.svg|PDF|*.pdf|HP-GL|*.HPG";
        }
    }

    /// <summary>
    /// The six DWG entries sit after DXF2000, so every later entry moves six places compared with
    /// SaveFile; WMF is index 9 there and index 15 here.
    /// </summary>
    public static string SaveFileDWG
    {
        get
        {
            return "VDML|*.vdml|VDCL|*.vdcl|VDF|*.vdf|VDI|*.vdi|DXF2013|*.dxf|DXF2010|*.dxf|DXF2004|*.dxf|DXF2000|*.dxf|" +
                   "DWG2018|*.dwg|DWG2013|*.dwg|DWG2010|*.dwg|DWG2007|*.dwg|DWG2004|*.dwg|DWG2000|*.dwg|" +
                   "WMF|*.wmf|EMF|*.emf|BMP|*.bmp|GIF|*.gif|JPG|*.jpg|TIF|*.tif|PNG|*.png|ICO|*.ico|SVG|*.svg|PDF|*.pdf|HP-GL|*.HPG";
        }
    }

    /// <summary>
    /// LandXML files are matched only through the generic *.xml pattern.
    /// </summary>
    public static string ImportDGM
    {
        get
        {
            return "DGM Dateien (*.dg1, *.dg4x, *.dxf, *.xml, *.reb)|*.dg1; *.dg4x; *.dxf; *.xml; *.reb" +
                   "|DGM-Dateien (*.dg1)|*.dg1" +
                   "|DG4X-Dateien (*.dg4x)|*.dg4x" +
                   "|DXF-Dateien (*.dxf)|*.dxf" +
                   "|LandXML-Dateien (*.xml)|*.xml" +
                   "|REB-Dateien (*.reb)|*.reb" +
                   "|Alle Dateien (*.*)|*.*";
        }
    }
    
    public static string ImportPoints
    {
        get
        {
            return "Koordinaten Dateien (*.koo, *.csv, *.txt)|*.koo; *.csv; *.txt" +
                   "|Koordinatendateien (*.koo)|*.koo" +
                   "|CSV-Dateien (*.csv)|*.csv" +
                   "|Text-Dateien (*.txt)|*.txt" +
                   "|Alle Dateien (*.*)|*.*";
        }
    }

    public static string ImportImage
    {
        get
        {
            return "Bild-Dateien (*.bmp, *.gif, *.jpg, *.tif, *.ico, *.png)|*.bmp; *.gif; *.jpg; *.tif; *.ico; *.png" +
                   "|Bitmaps (*.bmp)|*.bmp" +
                   "|GIF-Dateien (*.gif)|*.gif" +
                   "|JPEG-Dateien (*.jpg)|*.jpg" +
                   "|TIF-Dateien (*.tif)|*.tif" +
                   "|ICO-Dateien (*.ico)|*.ico" +
                   "|PNG-Dateien (*.png)|*.png";
        }
    }

    public static string ImportPAL
    {
        get
        {
            return "PointsAndLines (*.xml)|*.xml";
        }
    }

    public static string ImportZipFile
    {
        get
        {
            return "Zip file (*.zip)|*.zip";
        }
    }

    /// <summary>
    /// Has no combined entry, so index 1 selects DG1. The DXF versions are told apart by label, as
    /// in SaveFile.
    /// </summary>
    public static string ExportDGM
    {
        get
        {
            return "DG1|*.dg1" +
                   "|DXF2013|*.dxf|DXF2010|*.dxf|DXF2004|*.dxf|DXF2000|*.dxf" +
                   "|XML|*.xml" +
                   "|REB|*.reb";
        }
    }

    /// <summary>
    /// Has no combined or catch-all entry, so the user must pick one of the three point formats.
    /// </summary>
    public static string ExportPoints
    {
        get
        {
            return "Koordinatendateien (*.koo)|*.koo" +
                   "|CSV-Dateien (*.csv)|*.csv" +
                   "|Text-Dateien (*.txt)|*.txt";
        }
    }

    public static string ExportPDF
    {
        get
        {
            return "PDF (*.pdf)|*.pdf";
        }
    }

    public static string ExportText
    {
        get
        {
            return "CSV-Dateien (*.csv)|*.csv" +
                   "|Text-Dateien (*.txt)|*.txt";
        }
    }

    /// <summary>
    /// A single-entry filter limited to the multi-part extension ".obmeno-rev".
    /// </summary>
    public static string IERevision
    {
        get
        {
            return "Revision (*.obmeno-rev)|*.obmeno-rev";
        }
    }
}
