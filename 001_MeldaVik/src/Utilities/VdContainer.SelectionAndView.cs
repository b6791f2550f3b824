/*
 * Groups drawing figures into lists of info objects keyed by info type and keeps the document's
 * grip selection in step with a caller-supplied callback. It also draws temporary marks for
 * points, lines and an arrow preview, and drives view rotation, zoom and named UCS entries.
 * RegisterStandardSelection stores the callback in _updateOnSelection and attaches
 * OnGripSelectionModified. Methods that change the grip selection from code detach that handler
 * first, so their own changes don't reach the callback. Marked points and lines live in
 * _defObjects lists and are redrawn on every OnDrawOverAll while registered. The arrow preview
 * depends on RegisterOnArrow adding the "arrow" block before OnArrow looks it up by name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using aldenor;
using MeldaVik.Interfaces;
using MeldaVik.Model;
using VectorDraw.Actions.Utility;
using VectorDraw.Actions;
using VectorDraw.Geometry;
using VectorDraw.Professional.Actions;
using VectorDraw.Professional.ActionUtilities;
using VectorDraw.Professional.Constants;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Render;

namespace MeldaVik.Utilities;

public sealed partial class VdContainer : IVdContainer
{
    /// <summary>
    /// Matching uses the exact runtime type, so a subclass of a listed figure type goes to the
    /// generic InfoObject list. Each branch creates its list the first time its key appears and
    /// appends to it afterwards. Example: two lines and one point give {LineInfo: 2 items,
    /// PointInfo: 1 item}. An empty selection gives an empty dictionary.
    /// </summary>
    public Dictionary<Type, List<IInfoObject>> CreateInfoObjectsDictionary(vdSelection selection)
    {
        Dictionary<Type, List<IInfoObject>> infoObjectsByTypeDictionary = new Dictionary<Type, List<IInfoObject>>();
        foreach (vdFigure figure in selection)
        {
            Type figureType = figure.GetType();
            if (figureType == typeof(vdPoint))
            {
                vdPoint point = (vdPoint)figure;
                Type type = typeof(PointInfo);
                if (infoObjectsByTypeDictionary.ContainsKey(type))
                {
                    infoObjectsByTypeDictionary[type].Add(new PointInfo(point));
                }
                else
                {
                    infoObjectsByTypeDictionary.Add(type, new List<IInfoObject> { new PointInfo(point) });
                }
            }
            else if (figureType == typeof(vdInsert))
            {
                vdInsert insert = (vdInsert)figure;
                Type type = typeof(BlockInfo);
                if (infoObjectsByTypeDictionary.ContainsKey(type))
                {
                    infoObjectsByTypeDictionary[type].Add(new BlockInfo(insert));
                }
                else
                {
                    infoObjectsByTypeDictionary.Add(type, new List<IInfoObject> { new BlockInfo(insert) });
                }
            }
            else if (figureType == typeof(vdPolyline) && ((vdPolyline)figure).SPlineFlag == VdConstSplineFlag.NoSpline)
            {
                vdPolyline polyline = (vdPolyline)figure;
                Type type = typeof(PolylineInfo);
                if (infoObjectsByTypeDictionary.ContainsKey(type))
                {
                    infoObjectsByTypeDictionary[type].Add(new PolylineInfo(polyline));
                }
                else
                {
                    infoObjectsByTypeDictionary.Add(type, new List<IInfoObject> { new PolylineInfo(polyline) });
                }
            }
            else if (figureType == typeof(vdLine))
            {
                vdLine line = (vdLine)figure;
                Type type = typeof(LineInfo);
                if (infoObjectsByTypeDictionary.ContainsKey(type))
                {
                    infoObjectsByTypeDictionary[type].Add(new LineInfo(line));
                }
                else
                {
                    infoObjectsByTypeDictionary.Add(type, new List<IInfoObject> { new LineInfo(line) });
                }
            }
            else if (figureType == typeof(vdArc))
            {
                vdArc arc = (vdArc)figure;
                Type type = typeof(ArcInfo);
                if (infoObjectsByTypeDictionary.ContainsKey(type))
                {
                    infoObjectsByTypeDictionary[type].Add(new ArcInfo(arc));
                }
                else
                {
                    infoObjectsByTypeDictionary.Add(type, new List<IInfoObject> { new ArcInfo(arc) });
                }
            }
            else if (figureType == typeof(vdCircle))
            {
                vdCircle circle = (vdCircle)figure;
                Type type = typeof(CircleInfo);
                if (infoObjectsByTypeDictionary.ContainsKey(type))
                {
                    infoObjectsByTypeDictionary[type].Add(new CircleInfo(circle));
                }
                else
                {
                    infoObjectsByTypeDictionary.Add(type, new List<IInfoObject> { new CircleInfo(circle) });
                }
            }
            else if (figureType == typeof(vdEllipse))
            {
                vdEllipse ellipse = (vdEllipse)figure;
                Type type = typeof(EllipseInfo);
                if (infoObjectsByTypeDictionary.ContainsKey(type))
                {
                    infoObjectsByTypeDictionary[type].Add(new EllipseInfo(ellipse));
                }
                else
                {
                    infoObjectsByTypeDictionary.Add(type, new List<IInfoObject> { new EllipseInfo(ellipse) });
                }
            }
            else if (figureType == typeof(vdText) || figureType == typeof(vdMText))
            {
                // Because the value is dynamic, the TextInfo constructor overload is chosen at run
                // time from the figure's actual type.
                dynamic text = figureType == typeof(vdText) ? (vdText)figure : (vdMText)figure;
                Type type = typeof(TextInfo);
                if (infoObjectsByTypeDictionary.ContainsKey(type))
                {
                    infoObjectsByTypeDictionary[type].Add(new TextInfo(text));
                }
                else
                {
                    infoObjectsByTypeDictionary.Add(type, new List<IInfoObject> { new TextInfo(text) });
                }
            }
            else
            {
                // Any figure type not matched above is wrapped as a plain InfoObject.
                Type type = typeof(InfoObject);
                if (infoObjectsByTypeDictionary.ContainsKey(type))
                {
                    infoObjectsByTypeDictionary[type].Add(new InfoObject(figure));
                }
                else
                {
                    infoObjectsByTypeDictionary.Add(type, new List<IInfoObject> { new InfoObject(figure) });
                }
            }
        }
        return infoObjectsByTypeDictionary;
    }
    
    /// <summary>
    /// The callback stays stored after deregistration, which lets SelectSimilar re-register with
    /// the same callback.
    /// </summary>
    public void RegisterStandardSelection(Action<Dictionary<Type, List<IInfoObject>>> updateOnSelection)
    {
        _updateOnSelection = updateOnSelection;
        _vdDocument.GripSelectionModified += OnGripSelectionModified;
    }

    public void DeregisterStandardSelection()
    {
        _vdDocument.GripSelectionModified -= OnGripSelectionModified;
    }

    /// <summary>
    /// Replaces the grip selection with the figures found from the info objects' handles. The
    /// handler is detached for the duration, so this change made from code is not reported back
    /// through the callback.
    /// </summary>
    public void ChangeGripSelection(List<IInfoObject> infoObjects)
    {
        _vdDocument.GripSelectionModified -= OnGripSelectionModified;
        vdSelection gripSelection = _vdDocument.GetGripSelection();
        gripSelection.RemoveAll();
        foreach (IInfoObject infoObject in infoObjects)
        {
            // A handle that no longer resolves yields null, and that info object is skipped.
            vdFigure figure = (vdFigure) _vdDocument.FindFromHandle(infoObject.Handle, typeof(vdFigure));
            if (figure != null)
            {
                gripSelection.Add(figure);
            }
        }
        _vdDocument.GripSelectionModified += OnGripSelectionModified;
    }

    /// <summary>
    /// The handler is detached while auto-grip is switched off. Auto-grip is switched back on only
    /// when autoGrip is true; with false it stays off.
    /// </summary>
    public void ClearGripSelection(bool autoGrip = true)
    {
        _vdDocument.GripSelectionModified -= OnGripSelectionModified;
        _vdDocument.EnableAutoGripOn = false;
        if (autoGrip)
        {
            _vdDocument.EnableAutoGripOn = autoGrip; 
        }
        _vdDocument.GripSelectionModified += OnGripSelectionModified;
    }

    /// <summary>
    /// The marker circle is kept in a named document selection that is created on first use. With
    /// onlyOnePoint true, earlier marks are removed first; with false, marks accumulate.
    /// </summary>
    public void MarkSelectedPoint(gPoint point, bool onlyOnePoint = true)
    {
        vdSelection selection = _vdDocument.Selections.FindName("OBMENO_Mark_Point");
        if (selection == null)
        {
            selection = new vdSelection("OBMENO_Mark_Point");
            _vdDocument.Selections.AddItem(selection);
        }

        if (onlyOnePoint)
        {
            selection.RemoveAll();
        }

        // The radius is pixel size times grip size, so the marker keeps a constant size on screen.
        // Example: grip size 10 and pixel size 0.02 drawing units give a radius of 0.2.
        vdCircle circle = new vdCircle(_vdDocument)
        {
            Center = point,
            Radius = _vdDocument.ActiveActionRender.PixelSize *
                     _vdDocument.ActiveActionRender.GlobalProperties.GripSize,
            LineType = _vdDocument.LineTypes.Solid,
            LineWeight = VdConstLineWeight.Line100,
            PenColor = { ColorIndex = 0 },
        };
        selection.AddItem(circle, false, vdSelection.AddItemCheck.Nochecking);
        // The selection is drawn as a temporary overlay and is not added to the drawing's
        // entities.
        _vdDocument.DrawScreenTemporary(selection);
    }

    /// <summary>
    /// The draw handler is attached only when the list goes from empty to one point, so adding more
    /// points does not subscribe it twice. DeregisterPointToMark clears the list, so the next
    /// registration attaches it again.
    /// </summary>
    public void RegisterPointToMark(gPoint point)
    {
        _defObjects.MarkedPoints.Add(point);
        if (_defObjects.MarkedPoints.Count == 1)
        {
            _vdDocument.OnDrawOverAll += OnPointsMarked;
        }
    }

    /// <summary>
    /// A new circle is built for each point on every redraw, so the radius follows the current zoom
    /// level.
    /// </summary>
    private void OnPointsMarked(object sender, vdRender render, ref bool cancel)
    {
        foreach (gPoint point in _defObjects.MarkedPoints)
        {
            vdCircle circle = new vdCircle(_vdDocument)
            {
                Center = point,
                Radius = _vdDocument.ActiveActionRender.PixelSize * _vdDocument.ActiveActionRender.GlobalProperties.GripSize,
                LineType = _vdDocument.LineTypes.Solid,
                LineWeight = VdConstLineWeight.Line100,
                PenColor = { ColorIndex = 0 },
            };
            circle.Draw(render);
        }
    }

    public void DeregisterPointToMark()
    {
        _vdDocument.OnDrawOverAll -= OnPointsMarked;
        _defObjects.MarkedPoints.Clear();
    }

    /// <summary>
    /// The curve is marked by a straight line from its start point to its end point, so an arc is
    /// marked by its chord.
    /// </summary>
    public void MarkSelectedLine(vdCurve curve, bool onlyOneLine = true)
    {
        vdSelection selection = _vdDocument.Selections.FindName("OBMENO_Mark_Line");
        if (selection == null)
        {
            selection = new vdSelection("OBMENO_Mark_Line");
            _vdDocument.Selections.AddItem(selection);
        }

        if (onlyOneLine)
        {
            selection.RemoveAll();
        }

        vdLine line = new vdLine(_vdDocument)
        {
            StartPoint = curve.getStartPoint(),
            EndPoint = curve.getEndPoint(),
            LineType = _vdDocument.LineTypes.Solid,
            LineWeight = VdConstLineWeight.Line100,
            PenColor = { ColorIndex = 0 },
        };
        
        selection.AddItem(line, false, vdSelection.AddItemCheck.Nochecking);
        _vdDocument.DrawScreenTemporary(selection);
    }

    /// <summary>
    /// Uses the same first-item subscription rule as RegisterPointToMark.
    /// </summary>
    public void RegisterLineToMark(vdCurve curve)
    {
        _defObjects.MarkedLines.Add(curve);
        if (_defObjects.MarkedLines.Count == 1)
        {
            _vdDocument.OnDrawOverAll += OnLinesMarked;
        }
    }

    /// <summary>
    /// Redraws every registered curve as a start-to-end line on each OnDrawOverAll.
    /// </summary>
    private void OnLinesMarked(object sender, vdRender render, ref bool cancel)
    {
        foreach (vdCurve line in _defObjects.MarkedLines)
        {
            vdLine marked = new vdLine(_vdDocument)
            {
                StartPoint = line.getStartPoint(),
                EndPoint = line.getEndPoint(),
                LineType = _vdDocument.LineTypes.Solid,
                LineWeight = VdConstLineWeight.Line100,
                PenColor = { ColorIndex = 0 }
            };
            marked.Draw(render);
        }
    }

    public void DeregisterLineToMark()
    {
        _vdDocument.OnDrawOverAll -= OnLinesMarked;
        _defObjects.MarkedLines.Clear();
    }

    /// <summary>
    /// While registered, errors from actions other than selection set _actionCancelled.
    /// </summary>
    public void RegisterOnSelectionError()
    {
        _vdDocument.ActionError += OnActionError;
    }

    public void DeregisterOnSelectionError()
    {
        _vdDocument.ActionError -= OnActionError;
        // The flag is reset here, so a later registration starts uncancelled.
        _actionCancelled = false;
    }

    private void OnActionError(object sender, string actionName)
    {
        // Errors reported by "CmdSelect" itself are ignored; any other action name counts as a
        // cancellation.
        if (actionName != "CmdSelect")
        {
            _actionCancelled = true;
        }
    }

    /// <summary>
    /// Shows the prompt, runs interactive selection in selMode, and then clears the prompt. The
    /// result is read from the document's named previous selection set. The out parameter can
    /// therefore be set even when false is returned, or be null if that set is not found. The
    /// method returns true only when the command succeeded and the set holds at least one item.
    /// </summary>
    public bool SelectEntities(out vdSelection selection, string selMode, string prompt)
    {
        _vdDocument.Prompt(prompt);
        bool selected = _vdDocument.CommandAction.CmdSelect(selMode);
        _vdDocument.Prompt(null);
        selection = _vdDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET");
        if (selected)
        {
            return selection is { Count: > 0 };
        }
        return false;
    }

    /// <summary>
    /// The selection is filtered in place by the specification, so it can succeed as a command and
    /// still return false if nothing passes. On failure, errorPrompt is shown and then cleared.
    /// </summary>
    public bool SelectEntities(out vdSelection selection, ISpecification<vdFigure> specification, 
        string selMode, string prompt, string errorPrompt)
    {
        if (SelectEntities(out selection, selMode, prompt))
        {
            VdTools.FilterSelection(selection, specification);
            return selection.Count > 0;
        }
        _vdDocument.Prompt(errorPrompt);
        _vdDocument.Prompt(null);
        return false;
    }

    /// <summary>
    /// Adds to the current grip selection every layout entity on a layer that is on, unfrozen and
    /// unlocked and that passes CheckFigure. Existing grip items are kept. The standard handler is
    /// detached so these additions are not reported one by one. The callback is then invoked once
    /// with the whole selection, and the handler is reattached. When Figure is null, the callback
    /// still receives the unchanged grip selection.
    /// </summary>
    public void SelectSimilar(SimilarDef similarDef)
    {
        vdSelection selection = _vdDocument.GetGripSelection();
        DeregisterStandardSelection();
        if (similarDef.Figure != null)
        {
            foreach (vdFigure figure in _vdDocument.ActionLayout.Entities)
            {
                if (!figure.Layer.Frozen && figure.Layer.On &&
                    !figure.Layer.Lock && similarDef.CheckFigure(figure))
                {
                    figure.ShowGrips = true;
                    selection.AddItem(figure, true, vdSelection.AddItemCheck.Nochecking);
                }
            }
            // Zooms so that the old and new grip items all fit in view.
            Box box = selection.GetBoundingBox();
            ZoomToBoundingBox(box);
        }
        _updateOnSelection(CreateInfoObjectsDictionary(selection));
        RegisterStandardSelection(_updateOnSelection);
    }

    /// <summary>
    /// Only sets the GripsVisible flag on each info object.
    /// </summary>
    public void ShowGrips(List<IInfoObject> infoObjects, bool value)
    {
        foreach (IInfoObject infoObject in infoObjects)
        {
            infoObject.GripsVisible = value;
        }
    }

    /// <summary>
    /// Detaches itself so that the filtering and trimming below do not re-enter this handler.
    /// </summary>
    private void OnGripSelectionModified(object sender, vdLayout layout, vdSelection gripSelection)
    {
        _vdDocument.GripSelectionModified -= OnGripSelectionModified;
        // Deleted = 0 makes the filter drop deleted figures from the grip selection.
        vdFilterObject filterObject = new vdFilterObject
        {
            Deleted = 0
        };
        gripSelection.ApplyFilter(filterObject);
        // In single-selection mode, removing index 0 repeatedly keeps the item with the highest
        // index. Example: [a, b, c] becomes [c].
        if (!MultiSelection & gripSelection.Count > 1)
        {
            while(gripSelection.Count > 1)
            {
                gripSelection.RemoveAt(0);
            }
            gripSelection.Invalidate();
        }
        _vdDocument.GripSelectionModified += OnGripSelectionModified;
        // An emptied selection is not reported, so the callback only ever receives non-empty
        // groups.
        if (gripSelection.Count != 0)
        {
            _updateOnSelection(CreateInfoObjectsDictionary(gripSelection));   
        }
    }

    /// <summary>
    /// The view centre is found by mapping the projected origin back through the inverted
    /// projection matrix. The matrix is translated to that centre, rotated by the angle converted
    /// from degrees, and translated back, so the view turns about its centre. An axis value other
    /// than X, Y or Z leaves only the two translations, which cancel out.
    /// </summary>
    public void RotateView(EAxis axis, double angle)
    {
        gPoint viewCenter = _vdDocument.ActiveLayOut.Render.ProjectionMatrix.GetInvertion().projectTransform(0, 0, 0);
        Matrix matrix = new Matrix();
        matrix.Multiply(_vdDocument.ActiveLayOut.World2ViewMatrix);
        matrix.TranslateMatrix(viewCenter * -1);
        switch (axis)
        {
            case EAxis.X:
                matrix.RotateXMatrix(Globals.DegreesToRadians(angle));
                break;
            case EAxis.Y:
                matrix.RotateYMatrix(Globals.DegreesToRadians(angle));
                break;
            case EAxis.Z:
                matrix.RotateZMatrix(Globals.DegreesToRadians(angle));
                break;
        }
        matrix.TranslateMatrix(viewCenter);
        _vdDocument.World2ViewMatrix = matrix;
        _vdDocument.Invalidate();
    }

    public void GetUserPan()
    {
        _vdDocument.ActionUtility.getUserPan();
    }

    public void View3D(string command)
    {
        _vdDocument.CommandAction.View3D(command);
    }

    public void ExtendedZoom()
    {
        _vdDocument.CommandAction.Zoom("E", 0, 0);
    }

    /// <summary>
    /// The margin is the average of the box's width and height times relOffset, but at least
    /// minOffset. Example: a 100 by 50 box with relOffset 0.05 gives 3.75; with minOffset 5, the
    /// margin is 5.
    /// </summary>
    public void ZoomToBoundingBox(Box box, double minOffset = 0, double relOffset = 0.05)
    {
        double offset = (box.Width + box.Height) / 2 * relOffset;
        Box offsetBox = new Box(box);
        offsetBox.AddWidth(Math.Max(offset, minOffset));
        // Undo recording is turned off around the zoom. PushEnable and PopEnable must stay paired.
        _vdDocument.UndoHistory.PushEnable(false);
        _vdDocument.CommandAction.Zoom("W", offsetBox.UpperLeft, offsetBox.LowerRight);
        _vdDocument.UndoHistory.PopEnable();
    }

    /// <summary>
    /// Zooms to the union of the objects' bounding boxes. An empty list passes a new, empty Box.
    /// </summary>
    public void ZoomToBoundingBox(List<IInfoObject> infoObjects, double minOffset = 0, double relOffset = 0.05)
    {
        Box box = new Box();
        foreach (IInfoObject infoObject in infoObjects)
        {
            box.AddBox(infoObject.BoundingBox);
        }
        ZoomToBoundingBox(box, minOffset, relOffset);
    }
    
    /// <summary>
    /// A handle that no longer resolves to a figure leaves the view unchanged.
    /// </summary>
    public void ZoomToBoundingBox(vdHandle handle, double minOffset = 0, double relOffset = 0.05)
    {
        vdFigure figure = (vdFigure)_vdDocument.FindFromHandle(handle, typeof(vdFigure));
        if (figure == null)
        {
            return;
        }
        ZoomToBoundingBox(figure.BoundingBox, minOffset, relOffset);
    }

    public void ZoomPlus()
    {
        // Zooms with a scale factor of 1.25; ZoomMinus uses 0.75.
        _vdDocument.CommandAction.Zoom("S", 1.25, 0);
    }

    public void ZoomMinus()
    {
        _vdDocument.CommandAction.Zoom("S", 0.75, 0);
    }
    
    /// <summary>
    /// "World" always comes first, followed by the named UCS entries in collection order.
    /// </summary>
    public List<string> GetAllUCS()
    {
        List<string> ucsNames = new List<string>();
        ucsNames.Add("World");
        foreach (vdNamedUCS namedUCS in _vdDocument.NamedUCSs)
        {
            ucsNames.Add(namedUCS.Name);
        }
        return ucsNames;
    }

    public void AddNewUCS(string name, gPoint originPoint, gPoint secondPoint)
    {
        // The x axis runs from the origin to the second point. The y axis is that vector turned
        // 90° about Z, keeping its z component. Example: origin (0,0,0) and second point (2,0,0)
        // give x (2,0,0) and y (0,2,0).
        Vector xAxis = new Vector(originPoint, secondPoint);
        Vector yAxis = new Vector(-1 * xAxis.y, xAxis.x, xAxis.z);
        vdNamedUCS ucs = new vdNamedUCS(_vdDocument, name);
        ucs.UCSMatrix.SetFrom(originPoint, xAxis, yAxis);
        _vdDocument.NamedUCSs.AddItem(ucs);
    }

    public bool DeleteUCS(string name)
    {
        // Returns the result of RemoveItem. When the name is not found, FindName's result is
        // passed on as it is.
        return _vdDocument.NamedUCSs.RemoveItem(_vdDocument.NamedUCSs.FindName(name));
    }

    /// <summary>
    /// The block is added before OnArrow is attached, because OnArrow looks up "arrow" by name on
    /// every draw.
    /// </summary>
    public void RegisterOnArrow(ArrowDef arrowDef)
    {
        _defObjects.Arrow = arrowDef;
        AddArrowBlock();
        _vdDocument.OnActionDraw += OnArrow;
    }

    private void AddArrowBlock()
    {
        vdBlock arrow = new vdBlock(_vdDocument, "arrow");
        // An open V shape with its tip at the origin, one unit long, pointing along +Y.
        Vertexes arrowge = [
            new gPoint(-0.5, -1, 0),
            new gPoint(0, 0, 0),
            new gPoint(0.5, -1, 0)
        ];
        vdPolyline line = new vdPolyline(_vdDocument, arrowge)
        {
            PenColor = new vdColor(Color.Red), 
            LineWeight = VdConstLineWeight.Line100,
            LineType = _vdDocument.LineTypes.Solid
        };
        arrow.Entities.AddItem(line);
        _vdDocument.Blocks.AddItem(arrow);
    }

    /// <summary>
    /// While an action draws, this shows a red line from the stored start point to the cursor's
    /// ortho point. The cursor point is moved onto the start point's Z plane. It also draws an
    /// arrowhead at the cursor and the arrow text. Nothing is drawn until StartPoint is set.
    /// </summary>
    private void OnArrow(object sender, object action, bool isHideMode, ref bool cancel)
    {
        BaseAction baseAction = action as BaseAction;
        gPoint endPoint = baseAction.OrthoPoint;
        gPoint endPointOnStartPointPlane = new gPoint();
        if (_defObjects.Arrow.StartPoint != null)
        {
            endPointOnStartPointPlane.SetValue(endPoint.x, endPoint.y, _defObjects.Arrow.StartPoint.z);
            vdLine line = new vdLine(_vdDocument, _defObjects.Arrow.StartPoint, endPointOnStartPointPlane)
            {
                PenColor = new vdColor(Color.Red), 
                LineWeight = VdConstLineWeight.Line100,
                LineType = _vdDocument.LineTypes.Solid
            };
            line.Draw(baseAction.Render);
            Vector lineVector = new Vector(_defObjects.Arrow.StartPoint, endPointOnStartPointPlane);
            // The block points along +Y, so a quarter turn is subtracted from the line direction.
            // Example: a line along +X has an angle of 0, and a rotation of −π/2 turns the head's
            // +Y onto +X. The insert is placed at the unprojected cursor point.
            vdInsert arrowInsert = new vdInsert(_vdDocument, _vdDocument.Blocks.FindName("arrow"), endPoint, lineVector.Angle2DDirection() - Math.PI / 2, 1, 1, 1);
            arrowInsert.Draw(baseAction.Render);
            // The text starts one line-vector beyond the projected end, which is twice the
            // start-to-cursor distance from the start. It has a height of 2.5 and is rotated along
            // the line.
            vdText text = new vdText(_vdDocument, _defObjects.Arrow.Text, endPointOnStartPointPlane + lineVector, 
                2.5)
            {
                Rotation = lineVector.Angle2DDirection()
            };
            VdTools.SetDefaultTempProperties(text, _lastColors["ForegroundColor"], _vdDocument);
            text.Draw(baseAction.Render);
        }
    }

    /// <summary>
    /// Detaches the draw handler and removes the "arrow" block added by RegisterOnArrow.
    /// </summary>
    public void DeregisterOnArrow()
    {
        _vdDocument.OnActionDraw -= OnArrow;
        _vdDocument.Blocks.RemoveItem(_vdDocument.Blocks.FindName("arrow"));
    }
}
