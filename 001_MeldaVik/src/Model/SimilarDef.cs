/*
 * Decides whether a figure matches the reference Figure on layer name, pen colour and line type,
 * each check switched by its own flag, and finally on the ToString text of both.
 */
using VectorDraw.Professional.vdPrimaries;

namespace MeldaVik.Model;

public class SimilarDef
{
    public bool SameLayer = true;
    public bool SameColor = true;
    public bool SameLineType = true;
    public vdFigure Figure;

    public bool CheckFigure(vdFigure actualFigure)
    {
        if (SameLayer)
        {
            // When Figure is null, each enabled check compares against null.
            if (actualFigure.Layer.Name != Figure?.Layer.Name)
            {
                return false;
            }
        }

        if (SameColor)
        {
            if (actualFigure.PenColor != Figure?.PenColor)
            {
                return false;
            }
        }

        if (SameLineType)
        {
            if (actualFigure.LineType != Figure?.LineType)
            {
                return false;
            }
        }

        // Even with every flag off, the two figures must still produce the same ToString text.
        return actualFigure.ToString() == Figure?.ToString();
    }
}
