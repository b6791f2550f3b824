/*
 * Exposes a vdPolyline through a vertex cursor. NextVertex and PreviousVertex move _currentVertex,
 * and the coordinate, segment length and inclination properties read the vertex or segment that
 * the cursor selects. Vertex and height edits clone the vertex list, change the clone and assign
 * it back to the polyline. Closing and hatch changes set the polyline flag or hatch properties and
 * then call UpdateFigure. The anchor point comes from the middle segment.
 */
using System;
using System.Windows.Media;
using MeldaVik.Interfaces;
using MeldaVik.Utilities;
using VectorDraw.Geometry;
using VectorDraw.Professional.Constants;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;

namespace MeldaVik.Model;

public class PolylineInfo : InfoObject, IPolylineInfo, IMultiVertex
{
    private readonly vdPolyline _polyline;
    /// <summary>
    /// Cursor from 0 to VertexList.Count. The value 0 means no vertex has been stepped to yet, and
    /// k from 1 upwards selects VertexList[k-1], so the cursor reads as a one-based vertex number.
    /// </summary>
    private int _currentVertex;

    public PolylineInfo(vdPolyline polyline)
        : base(polyline)
    {
        _polyline = polyline;
    }

    public override gPoint ActualCoordinates
    {
        // Cursor 0 and cursor 1 both read the first vertex, and cursor 3 reads VertexList[2].
        get => _polyline.VertexList[_currentVertex > 0 ? _currentVertex - 1 : 0];
        protected set
        {
            // Changes the selected point inside a clone of the vertex list and assigns the clone
            // back through VertexList; only x, y and z are taken from value.
            var old = _polyline.VertexList;
            var actual = (Vertexes)old.Clone();

            var selected = ((gPoint)actual[_currentVertex > 0 ? _currentVertex - 1 : 0]);
            selected.x = value.x;
            selected.y = value.y;
            selected.z = value.z;
            _polyline.VertexList = actual;
        }
    }

    public override gPoint AnchorPoint
    {
        get
        {
            // This is half the segment count, rounded down: 5 open vertices make 4 segments and
            // give index 2, and 5 closed vertices make 5 segments and also give 2.
            var segmentIndex = (_polyline.VertexList.Count - (Closed ? 0 : 1)) / 2;
            var figure = _polyline.GetFigureAtSegmentIndex(segmentIndex);

            if (figure == null)
            {
                // With no figure at that index, the anchor falls back to the selected vertex.
                return ActualCoordinates;
            }

            if (figure is not vdArc arc)
            {
                return (figure.getStartPoint() + figure.getEndPoint()) / 2.0;
            }

            // For an arc, the anchor is the point on the arc halfway between its start and end
            // angles, so it sits on the arc itself.
            var sweep = (arc.EndAngle - arc.StartAngle + 2 * Math.PI) % (2 * Math.PI);
            // Adding 2π before the modulo keeps the sweep positive when the end angle is below the
            // start: start 3π/2 and end π/2 give sweep π and anchor angle 2π.
            return arc.Center.Polar(arc.StartAngle + sweep / 2, arc.Radius);
        }
    }

    public double? AllHeights
    {
        get
        {
            // Returns the first vertex's z when every vertex lies within 0.001 of it; otherwise it
            // returns null to show there is no common height.
            var defHeight = _polyline.VertexList[0];
            foreach (var v in _polyline.VertexList)
            {
                if (Math.Abs(defHeight.z - v.z) > 0.001)
                {
                    return null;
                }
            }

            return defHeight.z;
        }
        set
        {
            // A null value changes nothing; otherwise every vertex in a cloned list gets the new z
            // before the clone is assigned back.
            if (value != null)
            {
                var actualVertexes = (Vertexes)_polyline.VertexList.Clone();

                foreach (var item in actualVertexes)
                {
                    ((gPoint)item).z = (double)value;
                }

                _polyline.VertexList = actualVertexes;
            }
        }
    }

    public int CurrentVertex => _currentVertex;

    public bool NextVertex()
    {
        // Past the last vertex the cursor wraps to 0 and returns false. With 4 vertices the cursor
        // runs 0→1→2→3→4, and the next call returns false and resets it to 0.
        if (_currentVertex == _polyline.VertexList.Count)
        {
            _currentVertex = 0;
            return false;
        }

        _currentVertex++;
        return true;
    }

    public bool PreviousVertex()
    {
        // This mirrors NextVertex: from 0 it wraps to the last vertex and returns true, from 1 it
        // drops to 0 and returns false, and otherwise it steps back one.
        switch (_currentVertex)
        {
            case 0:
                _currentVertex = _polyline.VertexList.Count;
                break;
            case 1:
                _currentVertex = 0;
                return false;
            default:
                _currentVertex--;
                break;
        }

        return true;
    }

    public double Length => _polyline.Length();

    /// <summary>
    /// Math.Abs makes the area non-negative whatever sign Area() returns; an open polyline gives
    /// null.
    /// </summary>
    public double? Area => Closed ? Math.Abs(_polyline.Area()) : (double?)null;

    public int SegmentStartVertex
    {
        get
        {
            // The segment runs from the cursor vertex to the next one. The last vertex of an open
            // polyline has no next vertex, so the previous segment is used: with 4 vertices,
            // cursor 4 gives vertices 3 to 4.
            if (!Closed && _currentVertex == _polyline.VertexList.Count)
            {
                return _currentVertex - 1;
            }

            return _currentVertex;
        }
    }

    public int SegmentEndVertex
    {
        get
        {
            // On a closed polyline the last vertex's segment is the closing one back to vertex 1:
            // with 4 vertices, cursor 4 gives 4 to 1.
            if (Closed && _currentVertex == _polyline.VertexList.Count)
            {
                return 1;
            }

            if (!Closed && _currentVertex == _polyline.VertexList.Count)
            {
                return _currentVertex;
            }

            return _currentVertex + 1;
        }
    }

    public double? SegmentLength
    {
        get
        {
            if (!Closed && _currentVertex == _polyline.VertexList.Count)
            {
                // Segment index cursor-1 matches SegmentStartVertex, and the last vertex of an
                // open polyline uses the final segment, Count-2. Cursor 0 gives null.
                var a = _polyline.GetFigureAtSegmentIndex(_currentVertex - 2);
                return a.Length();
            }

            if (_currentVertex > 0)
            {
                var a = _polyline.GetFigureAtSegmentIndex(_currentVertex - 1);
                return a.Length();
            }

            return null;
        }
    }

    public double? SegmentInclination
    {
        get
        {
            if (!Closed && _currentVertex == _polyline.VertexList.Count)
            {
                var a = _polyline.GetFigureAtSegmentIndex(_currentVertex - 2);
                // The slope is given in percent and rounded to three decimals: a rise of 2 over a
                // horizontal distance of 40 gives 5. A segment with no horizontal extent divides
                // doubles by zero and yields infinity or NaN.
                return Math.Round((a.getEndPoint().z - a.getStartPoint().z) / a.getStartPoint().Distance2D(a.getEndPoint()) * 100, 3);
            }

            if (_currentVertex > 0)
            {
                var a = _polyline.GetFigureAtSegmentIndex(_currentVertex - 1);
                return Math.Round((a.getEndPoint().z - a.getStartPoint().z) / a.getStartPoint().Distance2D(a.getEndPoint()) * 100, 3);
            }

            return null;
        }
    }

    public bool Closed
    {
        // Only PlFlagCLOSE counts as closed.
        get => _polyline.Flag == VdConstPlineFlag.PlFlagCLOSE;
        set
        {
            if (value)
            {
                _polyline.Flag = VdConstPlineFlag.PlFlagCLOSE;
            }
            else
            {
                _polyline.Flag = VdConstPlineFlag.PlFlagOPEN;
            }

            UpdateFigure();
        }
    }

    public SolidColorBrush Hatch
    {
        get => _polyline.HatchProperties != null && _polyline.HatchProperties.FillMode != VdConstFill.VdFillModeNone
            ? Tools.ConvertToSolidColorBrush(_polyline.HatchProperties.FillColor.AsSystemColor())
            : null;
        set
        {
            if (value != null)
            {
                // A non-null brush also closes the polyline and replaces any hatch with a new
                // solid fill whose alpha comes from the brush colour. Null removes the hatch but
                // does not reopen the polyline.
                _polyline.Flag = VdConstPlineFlag.PlFlagCLOSE;
                _polyline.HatchProperties = new vdHatchProperties();
                _polyline.HatchProperties.FillMode = VdConstFill.VdFillModeSolid;

                var systemColor = Tools.ConvertToSystemDrawingColor(value);
                _polyline.HatchProperties.FillColor.SystemColor = systemColor;
                _polyline.HatchProperties.FillColor.AlphaBlending = systemColor.A;
            }
            else
            {
                _polyline.HatchProperties = null;
            }

            UpdateFigure();
        }
    }
}
