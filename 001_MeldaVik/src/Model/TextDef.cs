/*
 * Holds a text to be placed, in plain fields, with its figure, position, end point, string, height
 * and rotation.
 */
using VectorDraw.Geometry;
using VectorDraw.Professional.vdPrimaries;

namespace MeldaVik.Model;

public class TextDef
{
    public vdFigure TextFigure;
    public gPoint Position;
    public gPoint EndPoint;
    public string Text;
    public double Height = 1;
    public double Rotation;
}
