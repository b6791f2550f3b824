/*
 * Contract for editing the VectorDraw drawing. It covers reference symbols and points, point
 * symbols, blocks, polylines, hulls, offsets, circles, arcs, text, arrows and attribute labels,
 * plus user picks of points, rectangles and figures, highlighting and deletion. Interactive calls
 * take caller-supplied prompt strings, mostly return bool, and hand results back through out or
 * ref parameters. Arc, text and form drawing each have a Register and Deregister pair that takes
 * its definition object.
 */
using MeldaVik.Model;
using OBMENO_Files.Model;
using System.Collections.Generic;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;

namespace MeldaVik.Interfaces
{
    public interface IDraw
    {
        void AddReferenceSymbol(string layer);

        vdHandle InsertReferencePoint(string name, gPoint insertionPoint, string layer, double textHeight);

        List<RefPoint> GetRefPointsFromLayerWithinBlock(vdInsert insert, string layer);

        void InsertPoint(obmeno.PaL.CL_obmenoPointSymbol point, string prompt);

        void InsertPoints(List<LoadedPoint> loadedPoints, obmeno.PaL.CL_obmenoPointSymbol point, PointAttributes pointAttributes, IDGMWrapper dgmWrapper);

        /// <summary>
        /// This overload takes no arguments and returns bool. The two overloads below return the
        /// created vdPolyline and take either gPoints or Vertexes, with hatchColor defaulting to
        /// default(Color).
        /// </summary>
        bool DrawPolyline();

        vdPolyline DrawPolyline(gPoints points, string layer, bool closed, bool hatch, System.Drawing.Color hatchColor = default);

        vdPolyline DrawPolyline(Vertexes vertexes, string layer, bool closed, bool hatch, System.Drawing.Color hatchColor = default);

        vdPolyline DrawConvexHull(vdSelection selection, string layer);

        vdPolyline DrawConcaveHull(vdSelection selection, string layer);

        /// <summary>
        /// toEnd is a nullable bool passed by ref, so the call can both read and overwrite the
        /// caller's value, including null.
        /// </summary>
        gPoint FindPolylineStartOrEndpoint(vdPolyline polyline, ref bool? toEnd, string prompt);

        bool SelectFigure(out vdFigure vdFigure, string prompt);

        bool SelectActiveFigure(out vdFigure vdFigure, string prompt);

        /// <summary>
        /// This overload narrows what can be picked with an ISpecification and takes an extra
        /// errorPrompt.
        /// </summary>
        bool SelectFigure(out vdFigure vdFigure, ISpecification<vdFigure> specification, string prompt, string errorPrompt);

        /// <summary>
        /// selection is passed by ref, so the implementation may replace the caller's vdSelection
        /// instance.
        /// </summary>
        bool SelectAndHighlightFigures(ref vdSelection selection, ISpecification<vdFigure> specification, string prompt1, string prompt2);

        void DeleteFigure(vdFigure vdFigure);

        void DeleteFigure(vdHandle handle);

        void DeleteLastFigure();

        void DeleteObject(vdHandle handle);

        vdInsert InsertBlock(string name, double scale);

        void TransformBlock(vdInsert insert, double scale, double rotation, double originX0, double originY0, double newInsertX, double newInsertY);

        void ExplodeBlock(vdInsert insert);

        void HighLightEntity(vdHandle handle, bool on);

        void HighLightSelection(vdSelection selection, bool on);

        bool GetUserPoint(out gPoint retPoint, string prompt);

        bool GetUserRefPoint(gPoint startPoint, out gPoint retPoint, string prompt);

        bool GetUserRectangle(out Box rectangle, gPoint refPoint, string prompt);

        bool DrawOffset(OffsetDef offsetDef);

        vdFigure DrawCircle(ECircleDefinition circleArgs);

        /// <summary>
        /// helpAction is optional and receives a string.
        /// </summary>
        bool DrawArc(ArcDef arcDef, string prompt1, string prompt2, string prompt3, System.Action<string> helpAction = null);

        void RegisterOnArcDraw(ArcDef arcDef);

        void DeregisterOnArcDraw();

        bool DrawText(TextDef textDef);

        void RegisterOnTextDraw(TextDef textDef);

        void DeregisterOnTextDraw();

        void RegisterOnFormDraw(FormDef formDef, string layer);

        void DeregisterOnFormDraw();

        bool GetLineSegmentAngle(ref double angle, string prompt, string errorPrompt);

        vdHandle DrawArrow(gPoint startPoint, gPoint endPoint, string text, string layer);

        void DeleteArrow(vdHandle handle);

        void CopyProperties(IInfoObject refObject, List<IInfoObject> objectsList, bool sameLayer, bool sameColor, bool sameStroke);

        gPoint FindPointOnLine(gPoint startPoint, gPoint closestPoint, double angle);

        gPoint FindPointOnLine(gPoint startPoint, double length, double angle);

        void DrawAttribute(string layer, gPoint insertionPoint, gPoint textPosition, string text, double textHeight);

        /// <summary>
        /// table is passed by ref, so text built during the call can reach the caller.
        /// </summary>
        void DrawAttributes(List<MengenAttributes> attributes, string layer, double textHeight, double offsetX, double offsetY, ref string table);
    }
}
