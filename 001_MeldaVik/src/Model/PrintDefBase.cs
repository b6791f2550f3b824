/*
 * Holds print settings in plain fields; PrintDef adds scale, placement, title block and frame
 * offset to the paper format.
 */
namespace MeldaVik.Model;

public class PrintDefBase
{
    public EPaperFormat? PaperFormat;
    public bool Landscape;
}

public class PrintDef : PrintDefBase
{
    public double Scale;
    public VectorDraw.Geometry.gPoint InsertionPoint;
    public bool TitleBlock;
    public string TitleBlockFilePath;
    public int FrameOffset;
}
