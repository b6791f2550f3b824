/*
 * Holds either a point or a line selection, and reads the layer name and drawing handle from
 * whichever one is set.
 */
using obmeno.PaL;
using VectorDraw.Professional.vdObjects;

namespace MeldaVik.Model;

public class SelectedObject
{
    public SelectedObject()
    {
    }

    public SelectedObject(CL_obmenoPoint obmenoPoint)
    {
        ObmenoPoint = obmenoPoint;
    }

    public SelectedObject(CL_obmenoLine obmenoLine)
    {
        ObmenoLine = obmenoLine;
    }

    public CL_obmenoPoint ObmenoPoint { get; set; }

    public CL_obmenoLine ObmenoLine { get; set; }

    public bool IsEmpty => ObmenoPoint == null && ObmenoLine == null;

    /// <summary>
    /// The point takes precedence when both are set; when neither is set, LayerName is empty and
    /// Handle is null.
    /// </summary>
    public string LayerName => ObmenoPoint != null
        ? ObmenoPoint.Attributes.Layername
        : ObmenoLine != null ? ObmenoLine.Attributes.Layername : string.Empty;

    public vdHandle Handle => ObmenoPoint != null
        ? ObmenoPoint.Attributes.VdrawHandle
        : ObmenoLine?.Attributes.VdrawHandle;
}
