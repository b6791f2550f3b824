/*
 * Edits polylines interactively: joining two open polylines, inserting a vertex with a live
 * preview, removing vertices by picking, and erasing a selection. Each edit works on the polyline
 * passed in, or asks the user to pick one through SelectFigure, then prompts for points. Vertex
 * changes are made on a clone of VertexList that is assigned back, followed by Update and
 * Invalidate. InsertVertex keeps the picked segment's endpoints in _defObjects.InsertVertex, which
 * OnInsertVertex reads while it is attached to OnActionDraw. RemoveVertex and InsertVertex show
 * marks while the user picks and remove them before returning.
 */
using System;
using MeldaVik.Interfaces;
using MeldaVik.Model;
using VectorDraw.Actions;
using VectorDraw.Geometry;
using VectorDraw.Professional.Constants;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Render;

namespace MeldaVik.Utilities;

public sealed partial class VdContainer : IVdContainer, IFile, IDraw, ICalculate, IOsnapMode, ISelection, IView, IPrint, ITools
{
    /// <summary>
    /// A null toEnd asks the user which end to join; a polyline picked here is rejected if it is
    /// closed, and the second one is also rejected if it is the first. Returns false when any
    /// prompt is cancelled.
    /// </summary>
    public bool ConnectPolylines(vdPolyline? polyline1, bool? toEnd1, vdPolyline? polyline2, bool? toEnd2,
        string prompt1, string prompt2, string prompt3, string prompt4)
    {
        if (polyline1 is null)
        {
            if (!SelectFigure(out var entity1, new TypeSpecification(typeof(vdPolyline)), prompt1, prompt4))
            {
                return false;
            }

            polyline1 = (vdPolyline) entity1;
            
            if (polyline1.Flag == VdConstPlineFlag.PlFlagCLOSE)
            {
                return false;
            }
        }

        if (!toEnd1.HasValue && FindPolylineStartOrEndpoint(polyline1, ref toEnd1, prompt3) is null)
        {
            return false;
        }

        if (polyline2 is null)
        {
            if (!SelectFigure(out var entity, new TypeSpecification(typeof(vdPolyline)), prompt2, prompt4))
            {
                return false;
            }

            polyline2 = (vdPolyline) entity;
            
            if (ReferenceEquals(polyline2, polyline1))
            {
                return false;
            }
            
            if (polyline2.Flag == VdConstPlineFlag.PlFlagCLOSE)
            {
                return false;
            }
        }

        if (!toEnd2.HasValue && FindPolylineStartOrEndpoint(polyline2, ref toEnd2, prompt3) is null)
        {
            return false;
        }

        // After these reversals polyline1 ends at the chosen joint and polyline2 starts at it. For
        // example, if the start of polyline1 was chosen (toEnd1 false), reversing it turns that
        // start into its end.
        if (!toEnd1!.Value)
        {
            polyline1.Reverse();
        }

        if (toEnd2!.Value)
        {
            polyline2.Reverse();
        }

        // The BEGIN and END calls bracket the vertex list replacement and the deletion of
        // polyline2.
        UndoHistory.Undo("BEGIN");

        var vertexes = (Vertexes) polyline1.VertexList.Clone();
        
        foreach (Vertex vertex in polyline2.VertexList)
        {
            // A vertex is skipped only when the two polylines touch and the vertex lies on the
            // shared point, so the joint is not duplicated. If polyline1 ends at (5,0) and
            // polyline2 starts at (5,0), polyline2's first vertex is dropped; if they do not
            // touch, every vertex is appended and the gap becomes a segment between them.
            if (polyline1.getEndPoint() != polyline2.getStartPoint() ||
                !((gPoint) vertex).AreEqual(polyline1.getEndPoint()))
            {
                vertexes.Add(vertex);
            }
        }

        polyline1.VertexList = vertexes;
        // polyline2 is flagged as deleted rather than removed from any collection here.
        polyline2.Deleted = true;
            
        UndoHistory.Undo("END");
        
        polyline2.Update();
        polyline2.Invalidate();
        polyline1.Update();
        polyline1.Invalidate();
        return true;
    }

    public bool InsertVertex(vdPolyline? polyline, string prompt1, string prompt2, string prompt3, string prompt4)
    {
        if (polyline is null)
        {
            if (!SelectFigure(out var entity, new TypeSpecification(typeof(vdPolyline)), prompt1, prompt4))
            {
                return false;
            }

            polyline = (vdPolyline) entity;
        }

        if (GetUserPoint(out var point, prompt2))
        {
            // The pick must lie within 0.01 of a segment; -1 means no segment was hit.
            int index = polyline.SegmentIndexFromPoint(point, 0.01);
            if (index == -1)
            {
                return false;
            }

            vdCurve segment = polyline.GetFigureAtSegmentIndex(index);
            
            RegisterLineToMark(segment);
            segment.Invalidate();
            
            // These endpoints are the fixed ends of the rubber-band preview drawn by
            // OnInsertVertex.
            _defObjects.InsertVertex = new InsertVertexDef(polyline)
            {
                RefPoint = segment.getStartPoint(),
                RefPoint1 = segment.getEndPoint()
            };
            
            // The preview handler is attached only for the second pick and is detached below
            // whether or not that pick succeeds.
            _vdDocument.OnActionDraw += OnInsertVertex;
            
            bool result = GetUserPoint(out var newPoint, prompt3);
            
            if (result)
            {
                Vertexes vertexes = (Vertexes) polyline.VertexList.Clone();
                
                // Segment index i runs from vertex i to vertex i + 1, so the new vertex goes
                // between them: a pick on segment 2 inserts at index 3.
                vertexes.InsertAt(index + 1, new Vertex(newPoint));
                polyline.VertexList = vertexes;
                polyline.Update();
            }
            
            DeregisterLineToMark();
            polyline.Invalidate();
            
            _vdDocument.OnActionDraw -= OnInsertVertex;
            return result;
        }
        
        return false;
    }
    
    /// <summary>
    /// Draws a temporary three-vertex polyline from the segment start through the cursor's ortho
    /// point to the segment end, styled like the edited polyline, using the render of the current
    /// action.
    /// </summary>
    private void OnInsertVertex(object sender, object? action, bool isHideMode, ref bool cancel)
    {
        var baseAction = action as BaseAction; 
        
        var pline = new vdPolyline(_vdDocument)
        {
            Layer = _defObjects.InsertVertex!.Polyline.Layer,
            PenColor = _defObjects.InsertVertex!.Polyline.PenColor,
            LineType = _defObjects.InsertVertex!.Polyline.LineType,
            LineWeight = _defObjects.InsertVertex!.Polyline.LineWeight
        };
        
        pline.AppendVertex(new Vertex(_defObjects.InsertVertex!.RefPoint));
        pline.AppendVertex(new Vertex(baseAction!.OrthoPoint));
        pline.AppendVertex(new Vertex(_defObjects.InsertVertex!.RefPoint1));

        pline.Draw((vdRender) baseAction!.Render);
    }

    public bool RemoveVertex(vdPolyline? polyline, string prompt1, string prompt2, string prompt3)
    {
        if (polyline is null)
        {
            if (!SelectFigure(out var entity, new TypeSpecification(typeof(vdPolyline)), prompt1, prompt3))
            {
                return false;
            }

            polyline = (vdPolyline) entity;
        }

        // At least three vertices are needed so that a removal still leaves a segment.
        if (polyline.VertexList.Count < 3)
        {
            return false;
        }
        
        foreach (Vertex vertex in polyline.VertexList)
        {
            RegisterPointToMark(vertex.VertexPoint);
        }
        
        InvalidateWithStandardOffset(polyline.BoundingBox);

        while (GetUserPoint(out var point, prompt2))
        {
            // A pick that is not on a vertex returns -1 and the loop just asks again.
            int index = polyline.VertexList.FindVertexPoint(point);
            if (index != -1)
            {
                DeregisterPointToMark();
                // The old bounding box is repainted before the edit so marks of the removed vertex
                // disappear.
                InvalidateWithStandardOffset(polyline.BoundingBox);

                Vertexes vertexes = (Vertexes) polyline.VertexList.Clone();
                vertexes.RemoveAt(index);
                
                polyline.VertexList = vertexes;
                polyline.Update();

                // With three vertices one removal leaves two, which ends the loop.
                if (polyline.VertexList.Count < 3)
                {
                    break;
                }
                
                foreach (Vertex vertex in polyline.VertexList)
                {
                    RegisterPointToMark(vertex.VertexPoint);
                }
        
                InvalidateWithStandardOffset(polyline.BoundingBox);
            }
        }
        
        DeregisterPointToMark();
        InvalidateWithStandardOffset(polyline.BoundingBox);
        // Returns false even after successful removals.
        return false;
    }

    /// <summary>
    /// A null selection means the current grip selection is erased; the grip-selection handler is
    /// detached while that selection is obtained and attached again before the erase.
    /// </summary>
    public bool DeleteSelection(vdSelection? selection)
    {
        _vdDocument.GripSelectionModified -= OnGripSelectionModified;
        
        vdSelection tempSelection = selection ?? VdTools.GetGripSelection(_vdDocument);
        
        _vdDocument.GripSelectionModified += OnGripSelectionModified;
        return _vdDocument.CommandAction.CmdErase(tempSelection);
    }
}
