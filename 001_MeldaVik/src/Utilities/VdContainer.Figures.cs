/*
 * Implements the drawing side of VdContainer against the VectorDraw document held in _vdDocument:
 * importing images and exporting plans, building a red reference-point block and inserting
 * labelled copies of it, placing point symbols interactively or from loaded coordinates, drawing
 * polylines and convex or concave hulls from a selection, and selecting, highlighting and deleting
 * figures. Interactive methods follow one pattern: show a prompt, ask the action utility for a
 * point, entity or window, then clear the prompt with Prompt(null). ImportImage and InsertPoint
 * wrap each edit in UndoHistory.Undo("BEGIN") and Undo("END") so one user action undoes as one
 * step. InsertReferencePoint looks up the "refPoint" block that AddReferenceSymbol adds, and
 * DrawConvexHull feeds its sorted points to GrahamScan until none are left.
 */
using System.Drawing.Printing;

namespace MeldaVik.Utilities
{
    using MeldaVik.Model;
    using VectorDraw.Professional.vdObjects;

    using aldenor.GEO;
    using Microsoft.Win32;
    using obmeno.PaL;
    using MeldaVik.Interfaces;
    using OBMENO_Files.Model;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using Vector3D = System.Windows.Media.Media3D.Vector3D;
    using VectorDraw.Actions;
    using VectorDraw.Professional.Components;
    using VectorDraw.Professional.Constants;
    using VectorDraw.Professional.ConstantsEnumeration;
    using VectorDraw.Professional.vdCollections;
    using VectorDraw.Professional.vdFigures;
    using VectorDraw.Professional.vdPrimaries;
    using VectorDraw.Geometry;

    /// <summary>
    /// Class to const VectorDraw Professional. (https://www.a2zsoftware.com/)
    /// It implements the <see cref="IVdContainer" />
    /// </summary>
    /// <seealso cref="IVdContainer" />
    public sealed partial class VdContainer : IVdContainer
    {
        #region Public Functions

        #region IFile implementation

        /// <inheritdoc />
        public bool ImportImage(string filename, string prompt1, string prompt2)
        {
            // Two-step input: first the insertion point, then a rectangle anchored at it;
            // cancelling either step returns false without changing the document.
            if (GetUserPoint(out gPoint insertionPoint, prompt1))
            {
                var boundingBox = new Box();
                if (GetUserRectangle(out boundingBox, insertionPoint, prompt2))
                {
                    // The image name is the file name without folder and extension, prefixed with
                    // IMG_, so a file named site.png gives IMG_site.
                    var imageId = "IMG_" + Path.GetFileNameWithoutExtension(filename);

                    UndoHistory.Undo("BEGIN");
                    // Only the larger side of the dragged rectangle is passed on as the size
                    // value, e.g. a 40 x 25 rectangle passes 40.
                    var isImageInserted = VdTools.InsertImage(_vdDocument, filename, imageId, insertionPoint,
                        Math.Max(boundingBox.Width, boundingBox.Height));
                    UndoHistory.Undo("END");

                    return isImageInserted;
                }
            }

            return false;
        }

        /// <inheritdoc />
        public bool ExportPlan(DalteDex.Utilities.FileInfo fileInfo, EExpSelection expSelection)
        {
            // A new document component receives the copy, so the plan is saved from that copy and
            // not from the working document.
            var vdDocumentComponent = new vdDocumentComponent(new Container());
            // Layer "0" is handled specially: if it is frozen it is thawed and switched off for
            // the copy, and both flags are put back afterwards.
            var layer = _vdDocument.Layers.FindName("0");
            var isCopied = false;
            // The On state is read before any change so it can be restored at the end.
            bool isOn = layer.On;

            if (layer != null && layer.Frozen)
            {
                // Records that the layer flags were changed and must be restored after the copy.
                isCopied = true;
                if (layer.On)
                {
                    layer.On = false;
                }

                layer.Frozen = false;
            }

            // expSelection and the current grip selection decide what is copied; a false result
            // skips saving, but the layer flags are still restored below.
            var isExported = VdTools.CopyDocument(_vdDocument, vdDocumentComponent.Document, expSelection, _vdDocument.GetGripSelection());

            if (isExported)
            {
                // Written to the path and in the version carried by fileInfo.
                VdTools.SaveDocument(vdDocumentComponent.Document, fileInfo.Path, fileInfo.Version);
            }
            if (isCopied)
            {
                layer.Frozen = true;
                layer.On =isOn;
            }
            return isExported;
        }

        #endregion IFile implementation

        #region Point implementation

        /// <inheritdoc />
        public void AddReferenceSymbol(string layer)
        {
            // Creates the layer that the symbol polyline is assigned to.
            VdTools.AddNewLayer(layer, _vdDocument);

            // The block is named "refPoint", the name InsertReferencePoint looks it up by.
            var refPointBlock = new vdBlock(_vdDocument, "refPoint");
            // Traced in order, the six vertices cover both diagonals of the square from (-1,-1) to
            // (1,1), so the symbol is an X crossing at the origin, 2 units wide and 2 high.
            var vertexes = new Vertexes(6)
            {
                new gPoint(-1, 1, 0),
                new gPoint(0, 0, 0),
                new gPoint(-1, -1, 0),
                new gPoint(1, 1, 0),
                new gPoint(0, 0, 0),
                new gPoint(1, -1, 0)
            };
            var refPointPolyline = new vdPolyline(_vdDocument, vertexes)
            {
                Layer = _vdDocument.Layers.FindName(layer),
                PenColor = new(Color.Red),
                LineWeight = VdConstLineWeight.LW_100,
                LineType = _vdDocument.LineTypes.Solid,
            };

            refPointBlock.Entities.AddItem(refPointPolyline);
            // Registers the block in the document's block table so later inserts can reference it
            // by name.
            _vdDocument.Blocks.AddItem(refPointBlock);
        }

        /// <inheritdoc />
        public vdHandle InsertReferencePoint(string name, gPoint insertionPoint, string layer, double textHeight)
        {
            // Needs AddReferenceSymbol to have added the "refPoint" block beforehand.
            var refPointBlock = _vdDocument.Blocks.FindName("refPoint");
            // With the 2-unit-high block, scale is textHeight / 4 and the symbol ends up half as
            // tall as the text; e.g. textHeight 2 gives scale 0.5 and a symbol 1 unit high.
            var scale = textHeight / (2 * refPointBlock.BoundingBox().Height);
            var vdInsert = new vdInsert(_vdDocument, refPointBlock, insertionPoint, 0, scale, scale, 1)
            {
                Layer = _vdDocument.Layers.FindName(layer)
            };

            // The label sits two scaled units right of the symbol, with its baseline one text
            // height above the symbol's bottom; tag and value are both the point name.
            var vdAttrib = new vdAttrib(_vdDocument)
            {
                InsertionPoint = new(vdInsert.BoundingBox.Right + 2 * scale, vdInsert.BoundingBox.Bottom + textHeight, vdInsert.InsertionPoint.z),
                VerJustify = VdConstVerJust.VdTextVerBaseLine,
                TagString = name,
                Height = textHeight,
                PenColor = new vdColor(Color.Red),
                ValueString = name,
                Layer = _vdDocument.Layers.FindName(layer),
                IsLockedPosition = false
            };

            // The attribute is attached to the insert instead of being added as a separate entity.
            vdInsert.Attributes.AddItem(vdAttrib);

            // Adds the insert to the active layout, then Invalidate asks for its area to be
            // redrawn.
            VdTools.AddToActiveLayoutEntities(_vdDocument, vdInsert);
            vdInsert.Invalidate();

            // The handle lets callers find or remove the point later, for example through
            // DeleteFigure(vdHandle).
            return vdInsert.Handle;
        }

        /// <inheritdoc />
        public List<RefPoint> GetRefPointsFromLayerWithinBlock(vdInsert insert, string layer)
        {
            var refPoints = new List<RefPoint>();
            var projektLayer = _vdDocument.Layers.FindName(layer);
            // A missing layer yields an empty list.
            if (projektLayer == null) return refPoints;

            // Of the objects on the layer, only inserts with exactly one attribute whose text
            // starts with "R" count as reference points.
            foreach (var entity in projektLayer.GetReferenceObjects())
            {
                if (entity is vdInsert{ Attributes.Count: 1} referenceSymbol && ((vdAttrib)referenceSymbol.Attributes[0]).TextString.StartsWith("R"))
                {
                    var refPoint = new RefPoint(((vdAttrib)referenceSymbol.Attributes[0]).TextString)
                    {
                        // The symbol's insertion point is passed through the ECSMatrix of the
                        // given insert, so the position reflects where that insert places it.
                        InsertionPoint = insert.ECSMatrix.Transform(referenceSymbol.InsertionPoint),
                        Handle = referenceSymbol.Handle,
                    };
                    refPoints.Add(refPoint);
                }
            }

            // Orders by the number after the leading "R", so R2 comes before R10. A name whose
            // remainder is not an integer sorts after all numbered names.
            return refPoints.OrderBy(x => int.TryParse(x.Name.Substring(1), out var number) ? number : int.MaxValue).ToList();
        }

        /// <inheritdoc />
        public void InsertPoint(CL_obmenoPointSymbol point, string prompt)
        {
            // Keeps asking for points until the user stops: each accepted point inserts one symbol
            // block, and any status other than Success ends the loop.
            StatusCode status;
            do
            {
                _vdDocument.Prompt(prompt);
                status = _vdDocument.ActionUtility.getUserPoint(out gPoint insertpoint);
                if (status == StatusCode.Success)
                {
                    // Each inserted symbol is its own undo step.
                    UndoHistory.Undo("BEGIN");
                    // Uses the symbol file, scale and layer from point, with rotation 0 and an
                    // empty string as the last argument.
                    var vdHandle = VdTools.InsertBlock(_vdDocument, point.FullFilename, insertpoint, point.Scale, 0, point.Layername, string.Empty);
                    if (vdHandle != null)
                    {
                        // Redraws the last entity of the action layout, taken as the new insert;
                        // nothing is redrawn when no handle comes back.
                        _vdDocument.ActionLayout.Entities.Last.Invalidate();
                    }

                    UndoHistory.Undo("END");
                }

                // The prompt is cleared every round so the next round shows it afresh; it is
                // cleared once more after the loop.
                _vdDocument.Prompt(null);
            }
            while (status == StatusCode.Success);
            _vdDocument.Prompt(null);
        }

        /// <inheritdoc />
        public void InsertPoints(List<LoadedPoint> loadedPoints, CL_obmenoPointSymbol point, PointAttributes pointAttributes, IDGMWrapper? dgmWrapper)
        {
            // Inactive points are skipped, and unlike InsertPoint no undo bracket is set here.
            foreach (var loadedPoint in loadedPoints)
            {
                if (loadedPoint.Active)
                {
                    // When terrain models are given, the point's Z is replaced by the interpolated
                    // height rounded to 3 decimals, e.g. 123.45678 becomes 123.457; if no model
                    // yields a height the loaded Z stays. The caller's LoadedPoint is changed in
                    // place.
                    if (dgmWrapper != null)
                    {
                        var z = 0.00;
                        if (dgmWrapper.FindInterpolationHeightOnAllDGMsForPoint(new(loadedPoint.X, loadedPoint.Y, loadedPoint.Z), ref z))
                        {
                            loadedPoint.Z = Math.Round(z, 3);
                        }
                    }
                    var vdHandle = VdTools.InsertBlock(_vdDocument, point.FullFilename, new gPoint(loadedPoint.X, loadedPoint.Y, loadedPoint.Z), point.Scale, 0, point.Layername, string.Empty);
                    // Looks the new insert up by its handle so attributes can be attached.
                    var vdInsert = (vdInsert)_vdDocument.FindFromHandle(vdHandle, typeof(vdInsert));

                    if (pointAttributes.Name)
                    {
                        // The name label goes on a layer named after the symbol's layer plus _NR,
                        // e.g. POINTS gives POINTS_NR; AddNewLayer runs first so FindLayer can
                        // return it.
                        var nameLayerName = $"{vdInsert.Layer.Name}_NR";
                        VdTools.AddNewLayer(nameLayerName, _vdDocument);
                        var nameLayer = FindLayer(nameLayerName);
                        // Placed at the right edge of the symbol, one box height above its top, at
                        // the box's highest Z.
                        var insertPointName = new gPoint(vdInsert.BoundingBox.Right, vdInsert.BoundingBox.Top + vdInsert.BoundingBox.Height, vdInsert.BoundingBox.ZMax);
                        var vdAttribName = new vdAttrib(_vdDocument)
                        {
                            InsertionPoint = insertPointName,
                            VerJustify = VdConstVerJust.VdTextVerBaseLine,
                            TagString = "NR",
                            Height = pointAttributes.AttributesHeight,
                            PenColor = new vdColor(pointAttributes.NameColor),
                            ValueString = loadedPoint.Name,
                            Layer = nameLayer,
                            IsLockedPosition = false
                        };
                        vdInsert.Attributes.AddItem(vdAttribName);
                    }

                    if (pointAttributes.Height)
                    {
                        // The height label uses the symbol's layer name plus _Z, created the same
                        // way as the name layer.
                        var heightLayerName = $"{vdInsert.Layer.Name}_Z";
                        VdTools.AddNewLayer(heightLayerName, _vdDocument);
                        var heightLayer = FindLayer(heightLayerName);
                        // Top minus Height is the bottom of the box, so the height label sits at
                        // the lower right, opposite the name label above.
                        var insertPointHeight = new gPoint(vdInsert.BoundingBox.Right, vdInsert.BoundingBox.Top - vdInsert.BoundingBox.Height, vdInsert.BoundingBox.ZMax);
                        var vdAttribHeight = new vdAttrib(_vdDocument)
                        {
                            InsertionPoint = insertPointHeight,
                            VerJustify = VdConstVerJust.VdTextVerBaseLine,
                            TagString = "Z",
                            Height = pointAttributes.AttributesHeight,
                            PenColor = new vdColor(pointAttributes.HeightColor),
                            ValueString = $"{loadedPoint.Z:F3}",
                            Layer = heightLayer,
                            IsLockedPosition = false
                        };
                        vdInsert.Attributes.AddItem(vdAttribHeight);
                    }
                }
            }
        }

        #endregion Point implementation

        #region IDraw implementation

        /// <inheritdoc />
        public bool DrawPolyline()
        {
            // Starts the interactive polyline command, in which the user picks the vertices, and
            // returns that command's result.
            return _vdDocument.CommandAction.CmdPolyLine(null);
        }

        /// <inheritdoc />
        public vdPolyline DrawPolyline(gPoints points, string layer, bool closed, bool hatch, Color hatchColor = default)
        {
            // Nothing is drawn and null is returned when AddNewLayer reports false.
            if (VdTools.AddNewLayer(layer, _vdDocument))
            {
                vdPolyline polyline = new vdPolyline(_vdDocument, points)
                {
                    Layer = _vdDocument.Layers.FindName(layer),
                    Flag = closed ? VdConstPlineFlag.PlFlagCLOSE : VdConstPlineFlag.PlFlagOPEN
                };

                if (hatch)
                {
                    // Hatching means a solid fill in hatchColor with AlphaBlending 90; the default
                    // argument passes Color.Empty as the fill color.
                    polyline.HatchProperties = new vdHatchProperties();
                    polyline.HatchProperties.FillMode = VdConstFill.VdFillModeSolid;
                    polyline.HatchProperties.FillColor.SystemColor = hatchColor;
                    polyline.HatchProperties.FillColor.AlphaBlending = 90;
                }
                // Added straight to the active layout entities, without an undo bracket.
                _vdDocument.ActiveLayOut.Entities.AddItem(polyline);
                polyline.Invalidate();

                return polyline;
            }
            return null;
        }

        /// <inheritdoc />
        public vdPolyline DrawPolyline(Vertexes vertexes, string layer, bool closed, bool hatch, Color hatchColor = default)
        {
            if (VdTools.AddNewLayer(layer, _vdDocument))
            {
               
                // Same steps as the gPoints overload, but built from a Vertexes list.
                vdPolyline polyline = new vdPolyline(_vdDocument, vertexes)
                {
                    Layer = _vdDocument.Layers.FindName(layer),
                    Flag = closed ? VdConstPlineFlag.PlFlagCLOSE : VdConstPlineFlag.PlFlagOPEN
                };

                if (hatch)
                {
                    polyline.HatchProperties = new vdHatchProperties();
                    polyline.HatchProperties.FillMode = VdConstFill.VdFillModeSolid;
                    polyline.HatchProperties.FillColor.SystemColor = hatchColor;
                    polyline.HatchProperties.FillColor.AlphaBlending = 90;
                }
                _vdDocument.ActiveLayOut.Entities.AddItem(polyline);
                polyline.Invalidate();

                return polyline;
            }
            return null;
        }

        /// <inheritdoc />
        public vdPolyline DrawConvexHull(vdSelection selection, string layer)
        {
            // hull receives the result vertices in order; points holds the distinct 3D points
            // gathered from the selection.
            var hull = new List<gPoint>();
            var points = new List<Point3D>();

            //Create Point3D from selections
            foreach (vdFigure entity in selection)
            {
                // The type checks are exact, so subclasses of vdInsert or vdPoint fall into the
                // polyline branch.
                var type = entity.GetType();
                if (type == typeof(vdInsert))
                {
                    var insertPoint = ((vdInsert)entity).InsertionPoint;
                    var newPoint = VdTools.NewPoint3D(insertPoint);
                    // Skips a point already collected so each location enters the scan once.
                    if (!points.Exists(p => p == newPoint))
                    {
                        points.Add(newPoint);
                    }
                }
                else if (type == typeof(vdPoint))
                {
                    var insertPoint = ((vdPoint)entity).InsertionPoint;
                    var newPoint = VdTools.NewPoint3D(insertPoint);
                    if (!points.Exists(p => p == newPoint))
                    {
                        points.Add(newPoint);
                    }
                }
                else
                {
                    // Any other figure contributes every vertex of its 3D polyline form.
                    var polyline = VdTools.GetPolyLine3DFromEntity(entity, false);
                    polyline.ForEach(x =>
                    {
                        if (!points.Exists(p => p == x))
                        {
                            points.Add(x);
                        }
                    });
                }
            }

            //Sort the points by Y
            points = points.OrderBy(p => p.Y).ToList();

            //Sort the points by angle betweens points and pStart
            points = points.OrderBy(p => Math.Atan2(p.Y - points[0].Y, p.X - points[0].X)).ToList();

            // GrahamScan either pushes the first remaining point or pops the hull top, so the loop
            // ends once every point has been pushed.
            while (points.Count > 0)
            {
                GrahamScan(points, hull);
            }
            var vertexes = new gPoints(hull.Count);
            hull.ForEach(vertexes.Add);

            // Without a layer name the closed polyline is only created and not added to the
            // document; with one, DrawPolyline adds it on that layer and can return null.
            return string.IsNullOrEmpty(layer) ? new vdPolyline(_vdDocument, vertexes) { Flag = VdConstPlineFlag.PlFlagCLOSE } : DrawPolyline(vertexes, layer, true, false);
        }

        /// <inheritdoc />
        public vdPolyline? DrawConcaveHull(vdSelection selection, string layer)
        {
            // idP numbers every node; idL numbers the source polylines, and each polyline vertex
            // also gets its index within that polyline.
            int idP = 0, idL = 0;
            var nodes = new List<Node>();

            //Create Point3D from selections
            foreach (vdFigure entity in selection)
            {
                var type = entity.GetType();
                if (type == typeof(vdInsert))
                {
                    var insertPoint = ((vdInsert)entity).InsertionPoint;
                    // Single points get a node id but no polyline id.
                    nodes.Add(new Node(insertPoint.x, insertPoint.y, insertPoint.z, idP++));
                }
                else if (type == typeof(vdPoint))
                {
                    var insertPoint = ((vdPoint)entity).InsertionPoint;
                    nodes.Add(new Node(insertPoint.x, insertPoint.y, insertPoint.z, idP++));
                }
                else
                {
                    var polyLine3D = VdTools.GetPolyLine3DFromEntity(entity, false);
                    int i = 0;
                    polyLine3D.ForEach(p =>
                    {
                        nodes.Add(new Node(p.X, p.Y, p.Z, idP++, idL, i++));
                    });
                    ++idL;
                }
            }
            // Fewer than three nodes cannot enclose an area, so null is returned.
            if (nodes.Count <= 2)
            {
                return null;
            }

            var hull = new Hull();
            // The concave outline is derived from the convex hull built first; 0 and 1 are passed
            // as the two arguments of CreateConcaveHull.
            hull.CreateConvexHull(nodes);
            var chosenLines = hull.CreateConcaveHull(0, 1);
            // Rejects the result when any edge occurs more than once in either direction, e.g.
            // lines A-B and B-A both present; each line is compared with every other.
            if (chosenLines.Any(x => chosenLines.FindAll(l => (l.Nodes[0].Id == x.Nodes[0].Id && l.Nodes[1].Id == x.Nodes[1].Id) || (l.Nodes[0].Id == x.Nodes[1].Id && l.Nodes[1].Id == x.Nodes[0].Id)).Count > 1))
            {
                return null;
            }
            // Each line gives its first node as a vertex, so the vertices follow the order of
            // chosenLines.
            var vertexes = new gPoints(chosenLines.Count);
            foreach (var line in chosenLines)
            {
                vertexes.Add(new gPoint(line.Nodes[0].X, line.Nodes[0].Y, line.Nodes[0].Z));
            }
            // A detached test polyline, closed by repeating the first vertex and flattened to z =
            // 0, is used only to check for self-intersection in the XY plane.
            var polyline = new vdPolyline();
            polyline.VertexList.AddRange(vertexes);
            polyline.VertexList.Add(vertexes[0]);

            foreach (Vertex vertex in polyline.VertexList)
            {
                vertex.z = 0;
            }

            // A self-crossing outline is rejected with null.
            if (polyline.VertexList.SelfIntersect())
            {
                return null;
            }

            // Same output rule as DrawConvexHull: a detached closed polyline without a layer,
            // otherwise one drawn on that layer.
            return string.IsNullOrEmpty(layer) ? new vdPolyline(_vdDocument, vertexes) { Flag = VdConstPlineFlag.PlFlagCLOSE } : DrawPolyline(vertexes, layer, true, false);
        }

        #endregion IDraw implementation

        #region ISelection implementation

        /// <inheritdoc />
        public gPoint FindPolylineStartOrEndpoint(vdPolyline polyline, ref bool? toEnd, string prompt)
        {
            // Marks both ends so the user sees the points that will be accepted, then redraws the
            // area around the polyline.
            RegisterPointToMark(polyline.getStartPoint());
            RegisterPointToMark(polyline.getEndPoint());
            InvalidateWithStandardOffset(polyline.BoundingBox);

            gPoint result = null;

            // Repeats until the picked point equals the start or end point; a pick elsewhere just
            // asks again, and cancelling leaves result null and toEnd unchanged.
            while (result == null)
            {
                if (!GetUserPoint(out var point, prompt))
                {
                    break;
                }
                // The start is tested first, so if start and end coincide toEnd becomes false.
                if (polyline.getStartPoint() == point)
                {
                    toEnd = false;
                    result = point;
                }
                else if (polyline.getEndPoint() == point)
                {
                    toEnd = true;
                    result = point;
                }
            }

            // The markers are removed and the area redrawn after both a hit and a cancel.
            DeregisterPointToMark();
            InvalidateWithStandardOffset(polyline.BoundingBox);
            return result;
        }

        /// <inheritdoc />
        public bool SelectFigure(out vdFigure vdFigure, string prompt)
        {
            _vdDocument.Prompt(prompt);
            var status = _vdDocument.ActionUtility.getUserEntity(out vdFigure, out _);
            _vdDocument.Prompt(null);
            // Any status other than Success, such as a cancel, gives false.
            if (status != StatusCode.Success) return false;
            return true;
        }

        public bool SelectActiveFigure(out vdFigure? vdFigure, string prompt)
        {
            _vdDocument.Prompt(prompt);
            // Differs from SelectFigure only by passing NoLocked as the lock-layer method.
            var status = _vdDocument.ActionUtility.getUserEntity(out vdFigure, out _, vdDocument.LockLayerMethodEnum.NoLocked);
            _vdDocument.Prompt(null);
            if (status != StatusCode.Success) return false;
            return true;
        }

        /// <inheritdoc />
        public bool SelectFigure(out vdFigure vdFigure, ISpecification<vdFigure> specification, string prompt, string errorPrompt)
        {
            // The specification is tested only after a successful pick; a cancel or a mismatch
            // shows errorPrompt, clears it at once and returns false with vdFigure null.
            if (SelectFigure(out var figure, prompt) && specification.IsSatisfied(figure))
            {
                vdFigure = figure;
                return true;
            }

            vdFigure = null;
            _vdDocument.Prompt(errorPrompt);
            _vdDocument.Prompt(null);
            return false;
        }

        /// <inheritdoc />
        public bool SelectAndHighlightFigures(ref vdSelection selection, ISpecification<vdFigure> specification, string prompt1, string prompt2)
        {
            // A null selection is created here and handed back to the caller through ref.
            selection ??= VdTools.InitSelection("UserSelection", _vdDocument);
            vdSelection windowSelection = VdTools.InitSelection("WindowSelection", _vdDocument);
            _vdDocument.Prompt(prompt1);
            // One click either hits a figure or supplies the first corner of a window.
            var status = _vdDocument.ActionUtility.getUserEntityOneClick(out var figure, out var firstPoint);
            _vdDocument.Prompt(null);

            if (status == StatusCode.Success)
            {
                if (figure != null)
                {
                    // A figure that fails the specification leaves the selection unchanged, yet
                    // the method still returns true.
                    if (!specification.IsSatisfied(figure))
                    {
                        return true;
                    }
                    // In multi-selection mode the click toggles the figure in the selection and
                    // its highlight follows the result; otherwise the old highlight is cleared and
                    // the selection holds only this figure.
                    if (MultiSelection)
                    {
                        HighLightEntity(figure.Handle, VdTools.AddOrRemoveFigureFromSelection(figure, selection));
                    }
                    else
                    {
                           HighLightSelection(selection, false);
                           selection.RemoveAll();
                           selection.AddItem(figure);
                           HighLightEntity(figure.Handle, true);
                    }
                    return true;
                }

                // No figure under the click, so the click point becomes the first corner of a
                // window selection.
                _vdDocument.Prompt(prompt2);
                status = _vdDocument.ActionUtility.getUserStartWindowSelection(firstPoint, out windowSelection);
                _vdDocument.Prompt(null);
                if (status == StatusCode.Success)
                {
                    // Figures that fail the specification are removed from the window result
                    // before use.
                    VdTools.FilterSelection(windowSelection, specification);
                    if (MultiSelection)
                    {
                        // Each window figure is toggled in the selection, as a single click does
                        // in multi-selection mode.
                        foreach (vdFigure windowFigure in windowSelection)
                        {
                            HighLightEntity(windowFigure.Handle,
                                VdTools.AddOrRemoveFigureFromSelection(windowFigure, selection));
                        }

                    }
                    else
                    {
                            // Single-selection mode replaces the whole selection with the window's
                            // figures and highlights them.
                            HighLightSelection(selection, false);
                            selection.RemoveAll();
                            selection.AddRange(windowSelection);
                            HighLightSelection(selection, true);

                    }
                    return true;
                }
            }
            // False when either the click or the window is cancelled.
            return false;
        }

        #endregion ISelection implementation

        #region Tools implementation

        /// <inheritdoc />
        public void DeleteFigure(vdFigure vdFigure)
        {
            // The area is invalidated so the old drawing is repainted; the figure is flagged
            // Deleted, not removed from its collection.
            InvalidateWithStandardOffset(vdFigure.BoundingBox);
            vdFigure.Deleted = true;
        }

        /// <inheritdoc />
        public void DeleteFigure(vdHandle handle)
        {
            // A handle that matches no figure is ignored.
            var figure = (vdFigure)_vdDocument.FindFromHandle(handle, typeof(vdFigure));
            if (figure != null)
            {
                DeleteFigure(figure);
            }
        }

        /// <inheritdoc />
        public void DeleteLastFigure()
        {
            // Removes the last entity of the action layout.
            DeleteFigure(_vdDocument.ActionLayout.Entities.Last);
        }

        #endregion Tools implementation

        #endregion Public Functions

        #region Private Functions

        /// <summary>
        /// Graham scan algorithm
        /// </summary>
        /// <param name="points"></param>
        /// <param name="hull"></param>
        private void GrahamScan(List<Point3D> points, List<gPoint> hull)
        {
            // Example: pivot (0,0), then (2,0), (1,1), (2,2), (0,2) by angle. Hull grows to
            // (0,0),(2,0),(1,1); for (2,2) the turn at (1,1) gives Z = -2, so (1,1) is popped;
            // (2,2) then gives Z = 4 and is pushed, as is (0,2), ending with the square
            // (0,0),(2,0),(2,2),(0,2).
            var p = new gPoint(points[0].X, points[0].Y, points[0].Z);
            // The first two points are pushed unconditionally since a turn needs two hull points.
            if (hull.Count <= 1)
            {
                hull.Add(p);
                points.RemoveAt(0);
                return;
            }
            // p1 is the hull top and p2 the point below it; the Z of the cross product of p2→p1
            // with p1→p is positive for a left turn.
            var p1 = hull[hull.Count - 1];
            var p2 = hull[hull.Count - 2];

            var p1p2 = new Vector3D(p1.x - p2.x, p1.y - p2.y, p1.z - p2.z);
            var p1p = new Vector3D(p.x - p1.x, p.y - p1.y, p.z - p1.z);
            var crossProduct = Vector3D.CrossProduct(p1p2, p1p);

            // A right turn or a collinear point pops the top and leaves p in the list for the next
            // call, so several pops can come before p is pushed.
            if (crossProduct.Z <= 0)
            {
                hull.RemoveAt(hull.Count - 1);
            }
            else
            {
                hull.Add(p);
                points.RemoveAt(0);
            }
        }

        #endregion Private Functions
    }
}
