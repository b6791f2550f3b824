/*
 * Turns the document's grip selection into drawn labels and a semicolon-separated quantity table,
 * and provides two preview handlers for placing arcs and text interactively. DrawAttributes groups
 * the selection by info type. For each group it writes one summary row, then one numbered row per
 * object, and draws a label for that object. A single running index keeps the labels and the table
 * rows in step. OnArcDraw and OnTextDraw read the cursor from the current action and render
 * temporary figures from the shared _defObjects state; OnArcDraw expects Arc.StartPoint to be set,
 * and OnTextDraw overwrites Text.Rotation on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using static MeldaVik.Model.DefObjects;
using VectorDraw.Actions;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdDefinedSymbol;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.PrintControl;
using VectorDraw.Render;
using MeldaVik.Interfaces;
using MeldaVik.Model;
using MeldaVik.Utilities;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.MenuControls;
using VectorDraw.Serialize;

namespace MeldaVik.Utilities
{
    public sealed partial class VdContainer : IVdContainer
    {
        /// <summary>
        /// Draws one label per selected object on the given layer and returns the whole table
        /// through table, which is replaced rather than appended to. Table is assigned only after
        /// the loop finishes. If a cast or lookup throws partway through, table keeps its old
        /// value, but any labels drawn before the throw remain in the document.
        /// </summary>
        public void DrawAttributes(List<MengenAttributes> attributes, string layer, double textHeight, double offsetX, double offsetY, ref string table)
        {
            vdSelection grip = _vdDocument.GetGripSelection();
            // Objects are grouped by their concrete info type. Groups whose type matches none of
            // the six branches below produce no rows and no labels, and they do not advance the
            // index.
            Dictionary<Type, List<IInfoObject>> objektDictionary = CreateInfoObjectsDictionary(grip);
            StringBuilder stringBuilder = new StringBuilder();
            string value = ";";
            gPoint offset = new gPoint(offsetX, offsetY, 0.0);
            // The header has nine columns. Every summary row and every object row below also
            // yields nine fields, so the columns line up when the text is read as CSV.
            stringBuilder.AppendLine("Int" + value + "Objekt" + value + "Layer" + value + "St" + value + "m" + value + "m²" + value + "Farbe" + value + "Linientyp" + value + "Beschriftung");
            // The index runs across all groups, so numbering continues from one group to the next.
            // It follows the dictionary's enumeration order. With two points followed by three
            // lines, the lines are numbered 3, 4 and 5.
            var i = 1;
            foreach (KeyValuePair<Type, List<IInfoObject>> item in objektDictionary)
            {
                if (item.Key == typeof(PointInfo))
                {
                    // A summary row leaves the index column empty and fills only the group name,
                    // the count and, for measurable types, the summed length and area.
                    stringBuilder.AppendLine(value + "CAD-Punkte" + value + value + item.Value.Count + value + value + value + value + value);
                    foreach (var infoObject in item.Value)
                    {
                        // The label is placed using the anchor point and the anchor shifted by the
                        // offset, whose z is 0. The same index i goes into the label text and into
                        // the row below.
                        DrawAttribute(layer, infoObject.AnchorPoint, infoObject.AnchorPoint + offset, Tools.GenerateDescription(attributes, i, "CAD-Punkt", infoObject.Layer, 1, null, null), textHeight);
                        // For points, the last column carries the index and a fixed quantity, so
                        // item 4 reads "4/1 St".
                        stringBuilder.AppendLine(i + value + "CAD-Punkt" + value + infoObject.Layer + value + "1" + value + value + value + Tools.GenerateColorName(infoObject.ColorBrush) + value + infoObject.LineType.Name + value + i + "/" + "1" + " St");
                        i++;
                    }
                }
                else if (item.Key == typeof(BlockInfo))
                {
                    stringBuilder.AppendLine(value + "Blöcke" + value + value + item.Value.Count + value + value + value + value + value);
                    foreach (var infoObject in item.Value)
                    {
                        DrawAttribute(layer, infoObject.AnchorPoint, infoObject.AnchorPoint + offset, Tools.GenerateDescription(attributes, i, "Block", infoObject.Layer, 1, null, null), textHeight);
                        // Block rows end with a trailing separator, which leaves the label column
                        // empty.
                        stringBuilder.AppendLine(i + value + "Block" + value + infoObject.Layer + value + "1" + value + value + value + Tools.GenerateColorName(infoObject.ColorBrush) + value + infoObject.LineType.Name + value);
                        i++;
                    }
                }
                else if (item.Key == typeof(PolylineInfo))
                {
                    // Null polyline areas count as 0 in the summed area. These casts assume every
                    // object under the PolylineInfo key implements IPolylineInfo.
                    stringBuilder.AppendLine(value + "Linienzüge" + value + value + item.Value.Count + value + Math.Round(item.Value.Sum(x => ((IPolylineInfo)x).Length), 3) + value + Math.Round(item.Value.Sum(x => ((IPolylineInfo)x).Area ?? default), 3) + value + value + value);
                    foreach (var infoObject in item.Value)
                    {
                        DrawAttribute(layer, infoObject.AnchorPoint, infoObject.AnchorPoint + offset, Tools.GenerateDescription(attributes, i, "Linienzug", ((IPolylineInfo)infoObject).Layer, 1, ((IPolylineInfo)infoObject).Length, ((IPolylineInfo)infoObject).Area), textHeight);
                        // When an area is null, the m² column shows 0 and the label omits the area
                        // part. A polyline of length 12.34567 with no area at index 5 gives
                        // "5/12.346m". Math.Round with three digits uses the default midpoint
                        // rule, and the numbers are formatted with the current culture.
                        stringBuilder.AppendLine(i + value + "Linienzug" + value + ((IPolylineInfo)infoObject).Layer + value + "1" + value + Math.Round(((IPolylineInfo)infoObject).Length, 3) + value + Math.Round(((IPolylineInfo)infoObject).Area ?? default, 3) + value + Tools.GenerateColorName(((IPolylineInfo)infoObject).ColorBrush) + value + ((IPolylineInfo)infoObject).LineType.Name + value + i + "/" + Math.Round(((IPolylineInfo)infoObject).Length, 3) + "m" + (((IPolylineInfo)infoObject).Area != null ? "/" + Math.Round(((IPolylineInfo)infoObject).Area.Value, 3) + "m²" : string.Empty));
                        i++;
                    }
                }
                else if (item.Key == typeof(LineInfo))
                {
                    // Lines have only a length, so their summary and object rows leave the m²
                    // column empty.
                    stringBuilder.AppendLine(value + "Linien" + value + value + item.Value.Count + value + Math.Round(item.Value.Sum(x => ((ILineInfo)x).Length), 3) + value + value + value + value);
                    foreach (var infoObject in item.Value)
                    {
                        DrawAttribute(layer, infoObject.AnchorPoint, infoObject.AnchorPoint + offset, Tools.GenerateDescription(attributes, i, "Linie", ((ILineInfo)infoObject).Layer, 1, ((ILineInfo)infoObject).Length, null), textHeight);
                        stringBuilder.AppendLine(i + value + "Linie" + value + ((ILineInfo)infoObject).Layer + value + "1" + value + Math.Round(((ILineInfo)infoObject).Length, 3) + value + value + Tools.GenerateColorName(((ILineInfo)infoObject).ColorBrush) + value + ((ILineInfo)infoObject).LineType.Name + value + i + "/" + Math.Round(((ILineInfo)infoObject).Length, 3) + "m");
                        i++;
                    }
                }
                else if (item.Key == typeof(ArcInfo))
                {
                    // Arcs, circles and ellipses all write a length and an area, both in the
                    // columns and in the label, as "i/length m/area m²".
                    stringBuilder.AppendLine(value + "Bögen" + value + value + item.Value.Count + value + Math.Round(item.Value.Sum(x => ((ICurveInfo)x).Length), 3) + value + Math.Round(item.Value.Sum(x => ((ICurveInfo)x).Area), 3) + value + value + value);
                    foreach (var infoObject in item.Value)
                    {
                        DrawAttribute(layer, infoObject.AnchorPoint, infoObject.AnchorPoint + offset, Tools.GenerateDescription(attributes, i, "Bogen", ((ICurveInfo)infoObject).Layer, 1, ((ICurveInfo)infoObject).Length, ((ICurveInfo)infoObject).Area), textHeight);
                        stringBuilder.AppendLine(i + value + "Bogen" + value + ((ICurveInfo)infoObject).Layer + value + "1" + value + Math.Round(((ICurveInfo)infoObject).Length, 3) + value + Math.Round(((ICurveInfo)infoObject).Area, 3) + value + Tools.GenerateColorName(((ICurveInfo)infoObject).ColorBrush) + value + ((ICurveInfo)infoObject).LineType.Name + value + i + "/" + Math.Round(((ICurveInfo)infoObject).Length, 3) + "m/" + Math.Round(((ICurveInfo)infoObject).Area, 3) + "m²");
                        i++;
                    }
                }
                else if (item.Key == typeof(CircleInfo))
                {
                    stringBuilder.AppendLine(value + "Kreise" + value + value + item.Value.Count + value + Math.Round(item.Value.Sum(x => ((ICurveInfo)x).Length), 3) + value + Math.Round(item.Value.Sum(x => ((ICurveInfo)x).Area), 3) + value + value + value);
                    foreach (var infoObject in item.Value)
                    {
                        DrawAttribute(layer, infoObject.AnchorPoint, infoObject.AnchorPoint + offset, Tools.GenerateDescription(attributes, i, "Kreis", ((ICurveInfo)infoObject).Layer, 1, ((ICurveInfo)infoObject).Length, ((ICurveInfo)infoObject).Area), textHeight);
                        stringBuilder.AppendLine(i + value + "Kreis" + value + ((ICurveInfo)infoObject).Layer + value + "1" + value + Math.Round(((ICurveInfo)infoObject).Length, 3) + value + Math.Round(((ICurveInfo)infoObject).Area, 3) + value + Tools.GenerateColorName(((ICurveInfo)infoObject).ColorBrush) + value + ((ICurveInfo)infoObject).LineType.Name + value + i + "/" + Math.Round(((ICurveInfo)infoObject).Length, 3) + "m/" + Math.Round(((ICurveInfo)infoObject).Area, 3) + "m²");
                        i++;
                    }
                }
                else if (item.Key == typeof(EllipseInfo))
                {
                    stringBuilder.AppendLine(value + "Ellipsen" + value + value + item.Value.Count + value + Math.Round(item.Value.Sum(x => ((IEllipseInfo)x).Length), 3) + value + Math.Round(item.Value.Sum(x => ((IEllipseInfo)x).Area), 3) + value + value + value);
                    foreach (var infoObject in item.Value)
                    {
                        DrawAttribute(layer, infoObject.AnchorPoint, infoObject.AnchorPoint + offset, Tools.GenerateDescription(attributes, i, "Ellipse", ((IEllipseInfo)infoObject).Layer, 1, ((IEllipseInfo)infoObject).Length, ((IEllipseInfo)infoObject).Area), textHeight);
                        stringBuilder.AppendLine(i + value + "Ellipse" + value + ((IEllipseInfo)infoObject).Layer + value + "1" + value + Math.Round(((IEllipseInfo)infoObject).Length, 3) + value + Math.Round(((IEllipseInfo)infoObject).Area, 3) + value + Tools.GenerateColorName(((IEllipseInfo)infoObject).ColorBrush) + value + ((IEllipseInfo)infoObject).LineType.Name + value + i + "/" + Math.Round(((IEllipseInfo)infoObject).Length, 3) + "m/" + Math.Round(((IEllipseInfo)infoObject).Area, 3) + "m²");
                        i++;
                    }
                }
            }
            table = stringBuilder.ToString();
        }
        /// <summary>
        /// Runs while the arc is being picked and renders only preview figures through the action's
        /// render. It draws a rubber line from the start point to the cursor, and once an end point
        /// exists it also draws the arc through the three points.
        /// </summary>
        private void OnArcDraw(object sender, object action, bool isHideMode, ref bool cancel)
        {
            var baseAction = action as BaseAction;
            var secondPoint = baseAction.OrthoPoint as gPoint;
            // The cursor's x and y are combined with the start point's z, so the third point lies
            // at the start point's elevation.
            var thirdPoint = new gPoint(); thirdPoint.SetValue(secondPoint.x, secondPoint.y, _defObjects.Arc.StartPoint.z);

            vdFigure line = new vdLine(_vdDocument, _defObjects.Arc.StartPoint, thirdPoint);
            VdTools.SetDefaultTempProperties(line, _lastColors["ForegroundColor"], _vdDocument);
            line.Draw(baseAction.Render);

            // While Arc.EndPoint is still null, only the line is shown. If ArcFrom3Points reports
            // no arc, the preview also stays a line.
            if (_defObjects.Arc.EndPoint != null &&
                Globals.ArcFrom3Points(_defObjects.Arc.StartPoint, _defObjects.Arc.EndPoint, thirdPoint, out gPoint arcCenter, out double radius, out double startAngle, out double endAngle))
            {
                // Drawing arc
                var arc = new vdArc(_vdDocument);
                // The computed centre is copied into the arc's own Center point by value. The new
                // vdArc is only drawn and is not added to a collection here.
                arc.Center.SetValue(arcCenter.x, arcCenter.y, arcCenter.z);
                arc.Radius = radius;
                arc.StartAngle = startAngle;
                arc.EndAngle = endAngle;
                arc.Draw(baseAction.Render);
            }
        }
        /// <summary>
        /// Previews text placement by drawing a line from the text position to the cursor and
        /// redrawing the text turned toward the cursor.
        /// </summary>
        private void OnTextDraw(object sender, object action, bool isHideMode, ref bool cancel)
        {
            var baseAction = action as BaseAction;
            vdFigure line = new vdLine(_vdDocument, _defObjects.Text.Position, baseAction.OrthoPoint);
            VdTools.SetDefaultTempProperties(line, _lastColors["ForegroundColor"], _vdDocument);
            line.Draw(baseAction.Render);

            // Rotation is written onto the shared _defObjects.Text, so whatever angle the last
            // preview computed stays on that object after the handler returns.
            _defObjects.Text.Rotation = _defObjects.Text.Position.GetAngle(baseAction.OrthoPoint);
            DrawText(_defObjects.Text);
        }
    }
}
