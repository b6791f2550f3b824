/*
 * Declares the editing operations on VectorDraw selections, single figures and polylines, each
 * returning a bool; selection-based tools take a vdSelection, while Break and the vertex
 * operations take one figure or polyline.
 */
using VectorDraw.Geometry;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdPrimaries;

namespace MeldaVik.Interfaces
{
    public interface ITools
    {
        bool Move(vdSelection selection, gPoint from, gPoint to, System.Action<string> helpAction = null);
        /// <summary>
        /// angle here and scale below are nullable, so null is an accepted argument.
        /// </summary>
        bool Rotate(vdSelection selection, gPoint basePoint, double? angle);
        bool Scale(vdSelection selection, gPoint basePoint, double? scale);
        bool Copy(vdSelection selection, gPoint from, gPoint to);
        bool Explode(vdSelection selection);
        bool ChangeOrder(vdSelection selection, bool sendToBack);
        bool Trim(vdSelection selection, vdFigure figure);
        bool Extend(vdSelection selection, vdFigure figure);

        bool Break(vdFigure figure, gPoint first, gPoint second);

        /// <summary>
        /// The caller passes in the prompt texts: four here and in ConnectPolylines and
        /// InsertVertex, three in RemoveVertex.
        /// </summary>
        bool AppendVertex(vdPolyline polyline, bool? toEnd, gPoint point, string prompt1, string prompt2, string prompt3, string prompt4);
        bool ConnectPolylines(vdPolyline polyline1, bool? toEnd1, vdPolyline polyline2, bool? toEnd2, string prompt1, string prompt2, string prompt3, string prompt4);
        bool InsertVertex(vdPolyline polyline, string prompt1, string prompt2, string prompt3, string prompt4);
        bool RemoveVertex(vdPolyline polyline, string prompt1, string prompt2, string prompt3);

        bool DeleteSelection(vdSelection selection);
    }
}
