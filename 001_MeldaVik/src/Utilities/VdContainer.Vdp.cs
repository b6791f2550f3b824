/*
 * Wraps VectorDraw document commands for the application: deleting objects, inserting,
 * transforming and exploding blocks, highlighting, picking points and rectangles, and drawing
 * offsets, circles, arcs, text, arrows and leader attributes. Most drawing methods run a
 * CommandAction command and then take the newest entity of the active layout as its result, so
 * they depend on that command appending its figure last. The interactive pickers set a prompt,
 * wait for input and clear the prompt on every outcome. Arc, text and form previews are attached
 * to OnActionDraw by Register methods that first store the definition in _defObjects, and each
 * needs its matching Deregister call.
 */
using System;
using System.Linq;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;
using MeldaVik.Interfaces;
using MeldaVik.Model;

namespace MeldaVik.Utilities;

public sealed partial class VdContainer : IVdContainer, IFile, IDraw, ICalculate, IOsnapMode, ISelection, IView, IPrint, ITools
{
    /// <summary>
    /// Sets the Deleted flag on the primary found for the handle instead of removing it from its
    /// collection.
    /// </summary>
    public void DeleteObject(vdHandle handle)
    {
        ((vdPrimary)_vdDocument.FindFromHandle(handle, typeof(vdPrimary))).Deleted = true;
    }
	
	/// <summary>
	/// On command failure this returns null; otherwise it returns the newest layout entity cast
	/// with as, which is also null if that entity is not a vdInsert.
	/// </summary>
	public vdInsert InsertBlock(string name, double scale)
	{
		if (!_vdDocument.CommandAction.CmdInsert(name, "USER", scale, scale, 0.0)) return null!;

		return _vdDocument.ActionLayout.Entities.Last as vdInsert;
	}

	public void TransformBlock(vdInsert insert, double scale, double rotation,
		double originX0, double originY0, double newInsertX, double newInsertY)
	{
		// The selection is only a working set for the three commands below, bound to the document
		// without being registered in it.
		var selection = new vdSelection();
		selection.SetUnRegisterDocument(_vdDocument);
		selection.Add(insert);
		// Origin is built with its first argument from originX0 and its second from originY0, so
		// the caller's X/Y pair lands in the point's x/y fields.
		var origin = new gPoint(originX0, originY0);
		// Scaling and rotation both use the same origin, and the move runs last from the insertion
		// point read after them. Example: insertion point (10,0), origin (0,0), scale 2 gives
		// (20,0), and the move from (20,0) to (5,5) places the insertion point exactly at the
		// requested spot.
		_vdDocument.CommandAction.CmdScale(selection, origin, scale);
		_vdDocument.CommandAction.CmdRotate(selection, origin, rotation);
		_vdDocument.CommandAction.CmdMove(selection, insert.InsertionPoint, new gPoint(newInsertX, newInsertY));
	}

	/// <summary>
	/// Puts the single insert in a selection and passes it to Explode, defined elsewhere in this
	/// class.
	/// </summary>
	public void ExplodeBlock(vdInsert insert)
	{
		var selection = new vdSelection();
		selection.SetUnRegisterDocument(_vdDocument);
		selection.Add(insert);
		Explode(selection);
	}
	
	public void HighLightEntity(vdHandle handle, bool on)
	{
		VdTools.HighLightEntity(_vdDocument, handle, on);
	}
	
	public void HighLightSelection(vdSelection selection, bool on)
	{
		// Each item is cast to vdFigure, so a selection holding anything else throws
		// InvalidCastException.
		foreach (var obj in selection)
		{
			HighLightEntity(((vdFigure)obj).Handle, on);
		}
	}
	
	/// <summary>
	/// Returns true only on Success. The prompt is cleared in both branches, so a cancelled pick
	/// does not leave its text behind. On false, retPoint holds whatever getUserPoint wrote.
	/// </summary>
	public bool GetUserPoint(out gPoint retPoint, string prompt)
	{
		_vdDocument.Prompt(prompt);
		switch (_vdDocument.ActionUtility.getUserPoint(out retPoint))
		{
			case VectorDraw.Actions.StatusCode.Success:
				_vdDocument.Prompt(null);
				return true;
			default:
				_vdDocument.Prompt(null);
				return false;
		}
	}

	/// <summary>
	/// Follows the same prompt, pick and clear pattern as GetUserPoint, with startPoint passed on
	/// as the reference point.
	/// </summary>
	public bool GetUserRefPoint(gPoint startPoint, out gPoint retPoint, string prompt)
	{
		_vdDocument.Prompt(prompt);
		switch (_vdDocument.ActionUtility.getUserRefPoint(startPoint, out retPoint))
		{
			case VectorDraw.Actions.StatusCode.Success:
				_vdDocument.Prompt(null);
				return true;
			default:
				_vdDocument.Prompt(null);
				return false;
		}
	}

	/// <summary>
	/// Follows the same prompt, pick and clear pattern; refPoint may be null and is passed through
	/// unchanged.
	/// </summary>
	public bool GetUserRectangle(out Box rectangle, gPoint? refPoint, string prompt)
	{
		_vdDocument.Prompt(prompt);
		switch (_vdDocument.ActionUtility.getUserRectViewCS(refPoint, out rectangle))
		{
			case VectorDraw.Actions.StatusCode.Success:
				_vdDocument.Prompt(null);
				return true;
			default:
				_vdDocument.Prompt(null);
				return false;
		}
	}

	/// <summary>
	/// Horizontal offset uses CmdOffset toward SidePoint, and a vertical offset then lifts that
	/// result in Z. With only a vertical offset, the figure is copied upward instead, so the
	/// original always stays. With both offsets zero, nothing is created and false is
	/// returned.
	/// </summary>
	public bool DrawOffset(OffsetDef offsetDef)
	{
		vdFigure firstStep = null!;
		if (offsetDef.HorizontalOffset != 0)
		{
			if (_vdDocument.CommandAction.CmdOffset(offsetDef.Figure, offsetDef.HorizontalOffset, offsetDef.SidePoint))
			{
				// After a successful offset, the source figure is unhighlighted and the new figure
				// is taken as the newest entity.
				HighLightEntity(offsetDef.Figure.Handle, false);
				firstStep = _vdDocument.ActionLayout.Entities.Last;
			}
			else return false;

			if (offsetDef.VerticalOffset != 0)
			{
				var selection = new vdSelection();
				selection.AddItem(firstStep, true, vdSelection.AddItemCheck.Nochecking);
				// Moving from the origin to (0,0,VerticalOffset) is a pure Z translation. For
				// example, VerticalOffset 3 lifts the offset result by 3.
				if (!_vdDocument.CommandAction.CmdMove(selection, new gPoint(), new gPoint(0, 0, offsetDef.VerticalOffset)))
				{
					// If the move fails, the offset result is deleted, unless the newest entity
					// turned out to be the source figure itself.
					if (firstStep.Handle != offsetDef.Figure.Handle) ((vdPrimary)firstStep).Deleted = true;
					return false;
				}
			}
		}
		else if (offsetDef.VerticalOffset != 0)
		{
			var selection = new vdSelection();
			selection.AddItem(offsetDef.Figure, true, vdSelection.AddItemCheck.Nochecking);
			if (!_vdDocument.CommandAction.CmdCopy(selection, new gPoint(), new gPoint(0, 0, offsetDef.VerticalOffset)))
				return false;
		}
		else return false;

		// Whichever branch ran, the newest entity is treated as the result and gets the active
		// layer before it is updated and redrawn.
		_vdDocument.ActionLayout.Entities.Last.Layer = _vdDocument.ActiveLayer;
		((vdPrimary)_vdDocument.ActionLayout.Entities.Last).Update();
		_vdDocument.ActionLayout.Entities.Last.Invalidate();
		return true;
	}

	public vdFigure DrawCircle(ECircleDefinition circleArgs)
	{
		// Each enum value selects the command's mode strings. Any unlisted value falls back to the
		// radius form, and a failed command returns null.
		var result = circleArgs switch
		{
			ECircleDefinition.Radius => _vdDocument.CommandAction.CmdCircle("USER", "USER"),
			ECircleDefinition.TwoPoints => _vdDocument.CommandAction.CmdCircle("2p", null),
			ECircleDefinition.ThreePoints => _vdDocument.CommandAction.CmdCircle("3p", null),
			_ => _vdDocument.CommandAction.CmdCircle("USER", "USER")
		};

		return result ? _vdDocument.ActionLayout.Entities.Last : null!;
	}

    public bool DrawArc(ArcDef arcDef, string prompt1, string prompt2, string prompt3, Action<string> helpAction = null)
    {
        // A null arcDef means all three points are picked interactively. A supplied arcDef skips
        // picking and goes straight to building the arc.
        if (arcDef is null)
        {
            arcDef = new ArcDef();
            // While picking, helpAction is stored and ActionAdded is subscribed. Every exit path
            // below unsubscribes it and clears _helpAction, so the handler never outlives this
            // call.
            if(!(helpAction is null))
            {
                _helpAction = helpAction;
                _vdDocument.ActionAdded += VdDocumentOnActionAdded!;
			}
            // The preview handler is attached only after the start point is stored in arcDef. Each
            // later failed pick detaches it before returning false.
            if (GetUserPoint(out arcDef.StartPoint, prompt1))
            {
                RegisterOnArcDraw(arcDef);
            }
            else
            {
	            if (!(helpAction is null))
	            {
		            _helpAction = null;
		            _vdDocument.ActionAdded -= VdDocumentOnActionAdded!;
	            }
				return false;
            }
            if(!GetUserPoint(out arcDef.EndPoint, prompt2))
            {
	            DeregisterOnArcDraw();
	            if(!(helpAction is null))
	            {
		            _helpAction = null;
		            _vdDocument.ActionAdded -= VdDocumentOnActionAdded!;
	            }
				return false;
			}
            if(!GetUserPoint(out arcDef.ThirdPoint, prompt3))
            {
	            DeregisterOnArcDraw();
	            if(!(helpAction is null))
	            {
		            _helpAction = null;
		            _vdDocument.ActionAdded -= VdDocumentOnActionAdded!;
	            }
				return false;
			}
            DeregisterOnArcDraw();
            if(!(helpAction is null))
            {
	            _helpAction = null;
	            _vdDocument.ActionAdded -= VdDocumentOnActionAdded!;
            }
		}
		
		// Arc creation, division and inclination sit between Undo("BEGIN") and Undo("END"), and
		// END is issued on success and on failure.
		UndoHistory.Undo("BEGIN");
		VdTools.InterpolateArcHeight(arcDef);
        // The arc is built from the three points with Z forced to 0. The && short-circuit means
        // CmdDivide only runs on an arc that was actually created, split into the count
        // DiscretizeArc returns.
        if (_vdDocument.CommandAction.CmdArc("3p", new gPoint(arcDef.StartPoint.x, arcDef.StartPoint.y, 0.0),
				new gPoint(arcDef.EndPoint.x, arcDef.EndPoint.y, 0.0),
				new gPoint(arcDef.ThirdPoint.x, arcDef.ThirdPoint.y, 0.0)) &&
            _vdDocument.CommandAction.CmdDivide(_vdDocument.ActionLayout.Entities.Last,
				VdTools.DiscretizeArc((vdArc)_vdDocument.ActionLayout.Entities.Last)))
        {
			// The newest entity is cast to vdPolyline, so this relies on the divide leaving a
			// polyline last. Otherwise the cast throws.
			VdTools.SetPolylineInclination(arcDef, (vdPolyline)_vdDocument.ActionLayout.Entities.Last);
			((vdPrimary)_vdDocument.ActionLayout.Entities.Last).Update();
            _vdDocument.ActionLayout.Entities.Last.Invalidate();
            UndoHistory.Undo("END");
            return true;
        }
		UndoHistory.Undo("END");
		return false;
    }
    
    /// <summary>
    /// The definition is stored before subscribing so the handler can read it. Registering twice
    /// subscribes twice, and one Deregister removes only one subscription.
    /// </summary>
    public void RegisterOnArcDraw(ArcDef arcDef)
    {
        _defObjects.Arc = arcDef;
        _vdDocument.OnActionDraw += OnArcDraw;
    }
    
    public void DeregisterOnArcDraw()
    {
        _vdDocument.OnActionDraw -= OnArcDraw;
    }

    public bool DrawText(TextDef textDef)
    {
        // The first call creates the MText and adds it to the layout. Later calls reuse TextFigure
        // and change only text, height and rotation, so Position is not reapplied.
        if (textDef.TextFigure is null)
        {
            textDef.TextFigure = VdTools.CreateMText(_vdDocument, textDef.Position, textDef.Text,
                textDef.Height, _vdDocument.ActivePenColor, textDef.Rotation,
                _vdDocument.ActiveLayer.Name);
            VdTools.AddToActiveLayoutEntities(_vdDocument, textDef.TextFigure);
        }
        else
        {
	        var figure = (vdMText)textDef.TextFigure;
	        // Invalidated before the edits as well as after, so both the old and the new extent
	        // are marked for redraw.
	        figure.Invalidate();
	        figure.TextString = textDef.Text;
	        figure.Height = textDef.Height;
	        figure.Rotation = textDef.Rotation;
        }
        ((vdPrimary)textDef.TextFigure).Update();
        textDef.TextFigure.Invalidate();
        // Always returns true, whether the figure was created or edited.
        return true;
    }
    
    public void RegisterOnTextDraw(TextDef textDef)
    {
        _defObjects.Text = textDef;
        _vdDocument.OnActionDraw += OnTextDraw;
    }
    
    public void DeregisterOnTextDraw()
    {
        _vdDocument.OnActionDraw -= OnTextDraw;
    }

    public void RegisterOnFormDraw(FormDef formDef, string layer)
    {
        _defObjects.Form = formDef;
        // Seeds a one-vertex polyline at RefPoint on the given layer and keeps it, taken as the
        // newest entity, in Form.Polyline. Deregister does not remove it.
        var points = new gPoints();
        points.Add(_defObjects.Form.RefPoint);
        DrawPolyline(points, layer, false, false, default);
        _defObjects.Form.Polyline = (vdPolyline)_vdDocument.ActionLayout.Entities.Last;
        _vdDocument.OnActionDraw += OnFormDraw;
    }
    
    public void DeregisterOnFormDraw()
    {
        _vdDocument.OnActionDraw -= OnFormDraw;
    }

    public bool GetLineSegmentAngle(ref double angle, string prompt, string errorPrompt)
    {
        if (!SelectFigure(out var selObj, Specifications.Instance.LineObjects, prompt, errorPrompt))
            return false;
        var type = selObj.GetType();
        // Exact type comparison, so subclasses of vdLine or vdPolyline fall through to false with
        // angle unchanged.
        if (type == typeof(vdLine))
        {
            var line = (vdLine)selObj;
            angle = line.StartPoint.GetAngle(line.EndPoint);
            return true;
        }
        
        if (type == typeof(vdPolyline))
        {
            var lineIndex = 0;
            // The sentinel distance means a segment farther than 9.999999e+6 is never chosen, and
            // lineIndex then stays 0.
            var distance = 9.999999e+6;

            var polyline = (vdPolyline)selObj;
            // The cursor position is converted to world coordinates so it can be compared with the
            // polyline's vertices.
            var point = _vdDocument.User2WorldMatrix.Transform(_vdDocument.CCS_CursorPos());
            for (var i = 0; i < polyline.VertexList.Count - 1; i++)
            {
                // The strict < keeps the earlier segment on a tie.
                if (point.DistanceFromLine((gPoint)polyline.VertexList[i], (gPoint)polyline.VertexList[i+1]) < distance)
                {
                    distance = point.DistanceFromLine((gPoint)polyline.VertexList[i],
                        (gPoint)polyline.VertexList[i + 1]);
                    lineIndex = i;
                }
            }

            var index = lineIndex + 1;
            angle = ((gPoint)polyline.VertexList[lineIndex]).GetAngle((gPoint)polyline.VertexList[index]);
            return true;
        }
        return false;
    }
    
    public vdHandle DrawArrow(gPoint startPoint, gPoint endPoint, string text,
	    string layer)
    {
	    AddArrowBlock();
	    
	    var vdLayer = _vdDocument.Layers.FindName(layer);

	    // The new handle is not assigned to any entity. Its string serves as a shared tag in the
	    // XProperty of the line, the arrow insert and the label, and DeleteArrow matches on it.
	    var handle = _vdDocument.CreateNewHandle();
	    
	    var line = new vdLine(_vdDocument, startPoint, endPoint)
	    {
		    Layer = vdLayer,
		    PenColor = new vdColor(System.Drawing.Color.Red),
		    LineWeight = VectorDraw.Professional.Constants.VdConstLineWeight.vdLnWeight100,
		    LineType = _vdDocument.LineTypes.Solid
	    };
	    VdTools.AddXProperty(line, text, handle.ToString());
	    VdTools.AddToActiveLayoutEntities(_vdDocument, line);
	    line.Invalidate();
	    
	    var direction = new Vector(startPoint, endPoint);
	    // The arrow block is placed at endPoint, rotated to the line's 2D direction minus π/2.
	    var insert = new vdInsert(_vdDocument, _vdDocument.Blocks.FindName("arrow"), endPoint, 
		    direction.Angle2DDirection() - Math.PI / 2, 1, 1, 1)
	    {
		    Layer = vdLayer
	    };
	    VdTools.AddXProperty(insert, text, handle.ToString());
	    VdTools.AddToActiveLayoutEntities(_vdDocument, insert);
	    insert.Invalidate();

	    // The label uses _defObjects.Arrow.Text, not the text parameter, which only goes into the
	    // XProperty. It sits at endPoint shifted by 2.5 times the direction's x and 5 times its y.
	    var textFigure = new vdText(_vdDocument, _defObjects.Arrow.Text,
		    endPoint + new gPoint(2.5 * direction.x, 5 * direction.y), 2.5)
	    {
		    Layer = vdLayer
	    };
	    VdTools.SetDefaultTempProperties(textFigure, _lastColors["ForegroundColor"], _vdDocument);
	    VdTools.AddXProperty(textFigure, text, handle.ToString());
	    VdTools.AddToActiveLayoutEntities(_vdDocument, textFigure);
	    textFigure.Invalidate();
	    return new vdHandle(handle);
    }

    public void DeleteArrow(vdHandle handle)
    {
	    // Only the first XProperty is compared, so arrows are found only while the handle tag
	    // stays at index 0.
	    foreach (var entity in _vdDocument.ActionLayout.Entities)
	    {
		    if (!(entity is vdFigure figure)) continue;

		    if (figure.XProperties.Count <= 0) continue;
		    
		    if (Convert.ToString(figure.XProperties[0].PropValue) == handle.Value.ToString()) 
			    DeleteFigure(figure);
	    }
    }
    
    public void CopyProperties(IInfoObject refObject, System.Collections.Generic.List<IInfoObject> objectsList,
	    bool sameLayer, bool sameColor, bool sameStroke)
    {
	    // The three flags apply independently to each object.
	    foreach (var obj in objectsList)
	    {
		    if (sameLayer)
		    {
				obj.SetActualLayer(GetAllLayers()[refObject.Layer]);
		    }

		    if (sameColor)
		    {
			    obj.ColorInheritance = refObject.ColorInheritance;
			    // The brush is copied only when the inherited mode is Own.
			    if (obj.ColorInheritance == EInheritance.Own) obj.ColorBrush = refObject.ColorBrush;
		    }

		    if (sameStroke)
		    {
			    obj.LineType = refObject.LineType;
			    obj.LineWeight = refObject.LineWeight;
		    }
	    }

    }
    
    public gPoint FindPointOnLine(gPoint startPoint, gPoint closestPoint, double angle)
    {
	    var point = new gPoint();
	    // Within 0.0001 of π/2 or 3π/2 the line is treated as vertical, so the point keeps
	    // startPoint.x and takes closestPoint.y. For example, start (0,0) and closest (3,7) give
	    // (0,7).
	    if (Math.Abs(angle - Math.PI / 2) < 0.0001 || Math.Abs(angle - 3 * Math.PI / 2) < 0.0001)
	    {
		    point = new gPoint(startPoint.x, closestPoint.y);
	    }
	    else
	    {
		    // For other angles the point lies on the line at closestPoint.x. With start (0,0),
		    // angle π/4 and closest (3,7), newY = tan(π/4)·3 = 3, giving (3,3).
		    var newY = Math.Tan(angle) * (closestPoint.x - startPoint.x) + startPoint.y;
		    point = new gPoint(closestPoint.x, newY);
	    }

	    return point;
    }
    
    public gPoint FindPointOnLine(gPoint startPoint, double length, double angle)
    {
	    // Polar offset from startPoint. For example, start (1,1), length 2 and angle 0 give (3,1).
	    var cos = Math.Cos(angle) * length;
	    var sin = Math.Sin(angle) * length;
	    var x = cos + startPoint.x;
	    var y = sin + startPoint.y;
	    return new gPoint(x, y);
    }
    
    public void DrawAttribute(string layer, gPoint insertionPoint, gPoint textPosition,
	    string text, double textHeight)
    {
    var text1 = new vdMText();
    text1.SetUnRegisterDocument(_vdDocument);
    text1.setDocumentDefaults();
    text1.InsertionPoint = textPosition;
    text1.TextString = text;
    text1.VerJustify = VectorDraw.Professional.Constants.VdConstVerJust.vdTextVerMiddle;
    text1.HorJustify = VectorDraw.Professional.Constants.VdConstHorJust.vdTextHorLeft;
    text1.PenColor = new vdColor(vdColor.ColorType.ACI197);
    text1.Height = textHeight;
    // Ensures the layer exists before FindName looks it up for the text and the leader.
    VdTools.AddNewLayer(layer, _vdDocument);
    text1.Layer = _vdDocument.Layers.FindName(layer);
     text1.Update();
     text1.Invalidate();
     
     var leader = new vdLeader();
    leader.SetUnRegisterDocument(_vdDocument);
    leader.setDocumentDefaults();
    leader.VertexList.Add(insertionPoint);
    leader.VertexList.Add(textPosition);
    leader.ArrowSize = textHeight;
    leader.PenColor = new vdColor(vdColor.ColorType.ACI197);
    leader.LeaderType = vdLeader.DimLeaderType.LeaderLineWithText;
    leader.Layer = _vdDocument.Layers.FindName(layer);
    _vdDocument.ActiveLayOut.Entities.AddItem(leader);

    // Justification is chosen after the leader is built. Text right of the insertion point is
    // left-justified; otherwise it is right-justified, so it extends away from the leader. For
    // example, insertion (0,0) with text at (5,2) gives left, and with text at (-5,2) gives right.
    text1.HorJustify = insertionPoint.x < textPosition.x
	    ? VectorDraw.Professional.Constants.VdConstHorJust.vdTextHorLeft
	    : VectorDraw.Professional.Constants.VdConstHorJust.vdTextHorRight;
     // The text becomes the leader's MText before the leader is updated, and it is added to the
     // layout after the leader.
     leader.LeaderMText = text1;
    leader.Update();
    leader.Invalidate();
     _vdDocument.ActiveLayOut.Entities.AddItem(text1);
    }
}
