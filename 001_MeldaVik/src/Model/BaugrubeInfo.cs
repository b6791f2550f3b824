/*
 * Plain numeric inputs for a pit (depth, base height, workspace, humus depth) plus its slope
 * angle, with no range checks.
 */
namespace MeldaVik.Model
{
    public class BaugrubeInfo
    {
        public double         Depth       { get; set; }
        public double         BaseHeight  { get; set; }
        public double         Workspace   { get; set; }
        public SlopeAngle     SlopeAngle  { get; set; }
        public double         HumusDepth  { get; set; }
    }
}
