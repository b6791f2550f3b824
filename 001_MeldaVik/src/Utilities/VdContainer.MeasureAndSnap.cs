/*
 * Draws a live preview while a polyline form is being drawn, keeps a distance readout current as
 * the cursor moves, measures figure length and area through the document's area command, and reads
 * or writes the object snap settings. OnFormDraw and OnDistance are action-draw handlers.
 * OnFormDraw reads the polyline held in _defObjects.Form. OnDistance reads the DistanceDef that
 * RegisterOnDistance stores in _defObjects.Distance. Every snap setting change is wrapped in a
 * PushEnable(false)/PopEnable pair, so it is not recorded in undo history.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using aldenor.GEO; // für aldenorGeo
using VectorDraw.Actions;
using VectorDraw.Geometry;
using VectorDraw.Professional.Constants;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Render;
using MeldaVik.Interfaces;
using MeldaVik.Model;
using caPoint = VectorDraw.Geometry.gPoint;
using Color = System.Drawing.Color;

namespace MeldaVik.Utilities
{
    /// <summary>
    /// Implementation of the IVdContainer interface.
    /// Provides functionalities for a combined container for vdView and vdDocument.
    /// </summary>
    public sealed partial class VdContainer
        : IVdContainer,
            IFile,
            IDraw,
            ICalculate,
            IOsnapMode,
            ISelection,
            IView,
            IPrint,
            ITools
    {
        /// <summary>
        /// Called on every mouse click on FormTool
        /// </summary>
        void OnFormDraw(
            object sender,
            object action,
            bool isHideMode,
            ref bool cancel
        )
        {
            // The action supplies both the render target for the temporary figures and the
            // ortho-constrained cursor point used as the segment end.
            VectorDraw.Actions.BaseAction act = action as BaseAction;
            // A marker is placed on the last vertex of the form polyline, so the polyline must
            // have at least one vertex: LINQ Last throws on an empty list.
            vdPoint tempPoint = new vdPoint(
                _vdDocument,
                (gPoint)_defObjects.Form.Polyline.VertexList.Last()
            );
                // Sizing the marker by grip size keeps it a fixed size on screen at any zoom.
                tempPoint.AlignToViewSize = ((vdRender)_vdDocument.ActiveActionRender).GlobalProperties.GripSize;

                // no Memory Leak - keine disposed
                VdTools.SetDefaultTempProperties(tempPoint, _lastColors["ForegroundColor"], _vdDocument);

                tempPoint.Draw(act.Render);


            // The preview segment copies layer, colour, line type and weight from the polyline, so
            // it looks like the segment that will be added.
            vdLine line = new vdLine(_vdDocument);
            line.StartPoint = tempPoint.InsertionPoint;
            line.Layer = _defObjects.Form.Polyline.Layer;
            line.PenColor = _defObjects.Form.Polyline.PenColor;
            line.LineType = _defObjects.Form.Polyline.LineType;
            line.LineWeight = _defObjects.Form.Polyline.LineWeight;
            // Both points are rebuilt from x and y only: cp is the cursor and tp is the last
            // vertex.
            caPoint cp = new caPoint(act.OrthoPoint.x, act.OrthoPoint.y);
            caPoint tp = new caPoint(tempPoint.InsertionPoint.x, tempPoint.InsertionPoint.y);
            // The relative-angle view needs a previous segment to measure against, so it needs at
            // least two vertices. Otherwise the else branch measures from the vertical instead.
            if (_defObjects.Form.RelativeAngle && _defObjects.Form.Polyline.VertexList.Count > 1)
            {
                // When ApplyAngle is set, the end comes from FindPointOnLine with the form angle
                // rather than from the raw cursor. The same choice is repeated for each dimension
                // below.
                line.EndPoint = _defObjects.Form.ApplyAngle ? FindPointOnLine(tp, cp, _defObjects.Form.Angle) : cp;
                line.Draw(act.Render);
                vdLine ezLine = new vdLine(_vdDocument) { StartPoint = tp };
                var v = _defObjects.Form.Polyline.VertexList;
                // The previous segment's direction is not normalized, so the dashed extension
                // grows with that segment. For example, with length 2, PixelSize 0.01 and GripSize
                // 10, the extension is 2*0.01*10*100 = 20 units.
                Vector vector = new Vector(v[v.Count - 2], v[v.Count - 1]);
                ezLine.EndPoint = tp + vector * _vdDocument.ActiveActionRender.PixelSize * _vdDocument.ActiveActionRender.GlobalProperties.GripSize * 100;
                VdTools.SetDefaultTempProperties(ezLine, Color.SlateGray, _vdDocument);
                ezLine.LineType = _vdDocument.LineTypes.DPIDash;
                // no Memory Leak - keine disposed
                ezLine.Draw(act.Render);
                // Arrow size and text height are one grip in drawing units, and text distance is
                // half that. For example, PixelSize 0.01 and GripSize 10 give 0.1 and 0.05, which
                // keeps the labels a constant screen size.
                vdDimension linDim = new vdDimension(_vdDocument);
                VdTools.SetDefaultTempProperties(linDim, Color.SlateGray, _vdDocument);
                linDim.AngularType = VdConstDimAngularType.Degrees;
                linDim.ArrowBlock = _vdDocument.Blocks.VDDIM_DEFAULT;
                linDim.ArrowBlock2 = _vdDocument.Blocks.VDDIM_DEFAULT;
                linDim.DecimalPrecision = 3;
                linDim.ArrowSize = _vdDocument.ActiveActionRender.PixelSize * _vdDocument.ActiveActionRender.GlobalProperties.GripSize;
                linDim.TextHeight = _vdDocument.ActiveActionRender.PixelSize * _vdDocument.ActiveActionRender.GlobalProperties.GripSize;
                linDim.TextDist = 0.5 * _vdDocument.ActiveActionRender.PixelSize * _vdDocument.ActiveActionRender.GlobalProperties.GripSize;
                linDim.DefPoint1 = tp;
                linDim.DefPoint2 = _defObjects.Form.ApplyAngle ? FindPointOnLine(tp, cp, _defObjects.Form.Angle) : cp;
                // The dimension line sits two text heights off the segment midpoint, on the side
                // given by rotating the half-vector (x,y) to (y,-x). For example, tp (0,0) and an
                // end at (4,0) give midp (2,0), a direction of (0,-1) and, with text height 0.1, a
                // position of (2,-0.2).
                Vector mid = new Vector(linDim.DefPoint2.x - linDim.DefPoint1.x, linDim.DefPoint2.y - linDim.DefPoint1.y, linDim.DefPoint2.z - linDim.DefPoint1.z) / 2;
                gPoint midp = linDim.DefPoint1 + mid;
                Vector perpVector = new Vector(mid.y, -1 * mid.x, 0);
                perpVector.Normalize();
                linDim.LinePosition = midp + perpVector * linDim.TextHeight * 2;
                // no Memory Leak - keine disposed
                linDim.Draw(act.Render);
                // The angular dimension measures the angle at tp between the previous segment and
                // the new one.
                vdDimension angDim = new vdDimension(_vdDocument);
                VdTools.SetDefaultTempProperties(angDim, Color.SlateGray, _vdDocument);
                angDim.dimType = VdConstDimType.ANGULLAR;
                angDim.AngularType = VdConstDimAngularType.VertexBetweenLines;
                angDim.ArrowBlock = _vdDocument.Blocks.VDDIM_DEFAULT;
                angDim.ArrowBlock2 = _vdDocument.Blocks.VDDIM_DEFAULT;
                angDim.DimAdec = 0;
                angDim.ArrowSize = _vdDocument.ActiveActionRender.PixelSize * _vdDocument.ActiveActionRender.GlobalProperties.GripSize;
                angDim.TextHeight = _vdDocument.ActiveActionRender.PixelSize * _vdDocument.ActiveActionRender.GlobalProperties.GripSize;
                angDim.TextDist = 0.5 * _vdDocument.ActiveActionRender.PixelSize * _vdDocument.ActiveActionRender.GlobalProperties.GripSize;
                gPoint drawP = _defObjects.Form.ApplyAngle ? FindPointOnLine(tp, cp, _defObjects.Form.Angle) : cp;
                Vector startVector = new Vector(tp, drawP);
                double alength = 5 * _vdDocument.ActiveActionRender.PixelSize * _vdDocument.ActiveActionRender.GlobalProperties.GripSize;
                // aVector points from the last vertex back to the one before it, and it is
                // normalized. This puts pointa exactly alength along the previous segment.
                Vector aVector = new Vector(_defObjects.Form.Polyline.VertexList[_defObjects.Form.Polyline.VertexList.Count - 1], _defObjects.Form.Polyline.VertexList[_defObjects.Form.Polyline.VertexList.Count - 2]);
                aVector.Normalize();
                gPoint pointa = tp + aVector * alength;
                // startVector is not normalized, so pointb lies alength times the new segment's
                // length from tp.
                gPoint pointb = tp + startVector * alength;
                gPoint midpoint = (pointa + pointb) / 2;
                Vector mv = new Vector(tp, midpoint);
                // The two direction values from aldenorGeo decide the arc side. When their
                // difference is positive, the bisector mv is turned a quarter turn before it
                // positions the arc.
                double a1 = aldenorGeo.Richtungswinkel(aVector.x, aVector.y);
                double a2 = aldenorGeo.Richtungswinkel(startVector.x, startVector.y);
                if (aldenorGeo.DiffRichtungswinkel(a1, a2) > 0)
                    mv = new Vector(mv.y, -1 * mv.x, 0);
                // If pointa and pointb cancel out and the midpoint falls on tp, the bisector has
                // no length. The perpendicular of aVector is used instead, so the arc still gets a
                // position.
                if (tp.Compare(tp, midpoint) == 0)
                    mv = new Vector(aVector.y, -1 * aVector.x, 0);
                gPoint midArc = tp + mv * alength;
                angDim.DefPoint3 = pointa;
                angDim.DefPoint4 = pointb;
                angDim.DefPoint1 = tp;
                angDim.LinePosition = midArc;
                // no Memory Leak - keine disposed
                angDim.Draw(act.Render);
            }
            else
            {
                // Without a previous segment, the reference is a dashed vertical line from tp
                // upward. It keeps tp's x and ends 100 grip units above the cursor's y.
                line.EndPoint = _defObjects.Form.ApplyAngle ? FindPointOnLine(tp, cp, _defObjects.Form.Angle) : cp;
                line.Draw(act.Render);
                vdLine hLine = new vdLine(_vdDocument) { StartPoint = tp };
                hLine.EndPoint = new gPoint(hLine.StartPoint.x,
                    cp.y + _vdDocument.ActiveActionRender.PixelSize * _vdDocument.ActiveActionRender.GlobalProperties.GripSize * 100);
                VdTools.SetDefaultTempProperties(hLine, Color.SlateGray, _vdDocument);
                hLine.LineType = _vdDocument.LineTypes.DPIDash;
                // no Memory Leak - keine disposed
                hLine.Draw(act.Render);
                vdDimension linDim = new vdDimension(_vdDocument);
                VdTools.SetDefaultTempProperties(linDim, Color.SlateGray, _vdDocument);
                linDim.AngularType = VdConstDimAngularType.Degrees;
                linDim.ArrowBlock = _vdDocument.Blocks.VDDIM_DEFAULT;
                linDim.ArrowBlock2 = _vdDocument.Blocks.VDDIM_DEFAULT;
                linDim.DecimalPrecision = 3;
                linDim.ArrowSize = _vdDocument.ActiveActionRender.PixelSize * _vdDocument.ActiveActionRender.GlobalProperties.GripSize;
                linDim.TextHeight = _vdDocument.ActiveActionRender.PixelSize * _vdDocument.ActiveActionRender.GlobalProperties.GripSize;
                linDim.TextDist = 0.5 * _vdDocument.ActiveActionRender.PixelSize * _vdDocument.ActiveActionRender.GlobalProperties.GripSize;
                linDim.DefPoint1 = tp;
                linDim.DefPoint2 = _defObjects.Form.ApplyAngle ? FindPointOnLine(tp, cp, _defObjects.Form.Angle) : cp;
                Vector mid = new Vector(linDim.DefPoint2.x - linDim.DefPoint1.x, linDim.DefPoint2.y - linDim.DefPoint1.y, linDim.DefPoint2.z - linDim.DefPoint1.z) / 2;
                gPoint midp = linDim.DefPoint1 + mid;
                Vector perpVector = new Vector(mid.y, -1 * mid.x, 0);
                perpVector.Normalize();
                linDim.LinePosition = midp + perpVector * linDim.TextHeight * 2;
                // no Memory Leak - keine disposed
                linDim.Draw(act.Render);
                vdDimension angDim = new vdDimension(_vdDocument);
                VdTools.SetDefaultTempProperties(angDim, Color.SlateGray, _vdDocument);
                angDim.dimType = VdConstDimType.ANGULLAR;
                angDim.AngularType = VdConstDimAngularType.VertexBetweenLines;
                angDim.ArrowBlock = _vdDocument.Blocks.VDDIM_DEFAULT;
                angDim.ArrowBlock2 = _vdDocument.Blocks.VDDIM_DEFAULT;
                angDim.DimAdec = 0;
                angDim.ArrowSize = _vdDocument.ActiveActionRender.PixelSize * _vdDocument.ActiveActionRender.GlobalProperties.GripSize;
                angDim.TextHeight = _vdDocument.ActiveActionRender.PixelSize * _vdDocument.ActiveActionRender.GlobalProperties.GripSize;
                angDim.TextDist = 0.5 * _vdDocument.ActiveActionRender.PixelSize * _vdDocument.ActiveActionRender.GlobalProperties.GripSize;
                gPoint drawP = _defObjects.Form.ApplyAngle ? FindPointOnLine(tp, cp, _defObjects.Form.Angle) : cp;
                Vector startVector = new Vector(tp, drawP);
                double alength = 5 * _vdDocument.ActiveActionRender.PixelSize * _vdDocument.ActiveActionRender.GlobalProperties.GripSize;
                // Here the angle is taken from the vertical: pointa lies straight above tp at
                // distance alength.
                gPoint pointa = new gPoint(tp.x, tp.y + alength);
                gPoint pointb = tp + startVector * alength;
                gPoint midpoint = (pointa + pointb) / 2;
                Vector mv = new Vector(tp, midpoint);
                // A zero-length bisector falls back to the +x direction.
                if (tp.Compare(tp, midpoint) == 0)
                    mv = new Vector(1, 0, 0);
                // Forcing x to be non-negative keeps the arc label on the right-hand side of the
                // vertical. For example, a bisector of (-0.3,0.4) becomes (0.3,0.4).
                mv.x = Math.Abs(mv.x);
                gPoint midArc = tp + mv * alength;
                angDim.DefPoint3 = pointa;
                angDim.DefPoint4 = pointb;
                angDim.DefPoint1 = tp;
                angDim.LinePosition = midArc;
                // no Memory Leak - keine disposed
                angDim.Draw(act.Render);
            }
        }

        /// <summary>
        /// Each call adds another OnDistance subscription, so every call needs a matching
        /// DeregisterOnDistance.
        /// </summary>
        public void RegisterOnDistance(DistanceDef distanceDef)
        {
            _defObjects.Distance = distanceDef;
            _vdDocument.OnActionDraw += OnDistance;
        }

        public void DeregisterOnDistance()
        {
            _vdDocument.OnActionDraw -= OnDistance;
        }

        /// <summary>
        /// The document's area command with the "E" option reports both values, and only the length
        /// is returned.
        /// </summary>
        public double CalculateFigureLength(vdFigure vdFigure)
        {
            double length, area;
            _vdDocument.CommandAction.CmdArea("E", vdFigure, out area, out length);
            return length;
        }

        public double CalculateFigureArea(vdFigure vdFigure)
        {
            // Open polylines get an area of 0 without running the command. Any other figure's area
            // goes through Math.Abs, so the result is never negative.
            if (vdFigure is vdPolyline pl && pl.Flag == VdConstPlineFlag.PlFlagOPEN)
                return 0;
            double length, area;
            _vdDocument.CommandAction.CmdArea("E", vdFigure, out area, out length);
            return Math.Abs(area);
        }

        /// <summary>
        /// Each selection item is cast to vdFigure while it is enumerated. An empty selection gives
        /// 0.
        /// </summary>
        public double CalculateFiguresLength(vdSelection selection)
        {
            double length = 0;
            foreach (vdFigure vdFigure in selection)
            {
                length += CalculateFigureLength(vdFigure);
            }
            return length;
        }

        /// <summary>
        /// Sums the per-figure areas, so open polylines add nothing. An empty selection gives 0.
        /// </summary>
        public double CalculateFiguresArea(vdSelection selection)
        {
            double area = 0;
            foreach (vdFigure vdFigure in selection)
            {
                area += CalculateFigureArea(vdFigure);
            }
            return area;
        }

        /// <summary>
        /// Nothing is updated until a start point exists. The current point takes the cursor's x
        /// and y but the start point's z, so dz is always 0 and the 3D distance equals the 2D one.
        /// For example, start (1,2,5) and a cursor at (4,6) give 5, 5, 3, 4 and 0, plus the GDI
        /// mouse position.
        /// </summary>
        void OnDistance(object sender, object action, bool isHideMode, ref bool cancel)
        {
            VectorDraw.Actions.BaseAction act = action as BaseAction;
            gPoint orthoPoint = act.OrthoPoint;
            gPoint currPoint = new gPoint();
            if (_defObjects.Distance.StartPoint != null)
            {
                currPoint.SetValue(orthoPoint.x, orthoPoint.y, _defObjects.Distance.StartPoint.z);
                _defObjects.Distance.UpdateDistances(
                    _defObjects.Distance.StartPoint.Distance2D(currPoint),
                         _defObjects.Distance.StartPoint.Distance3D(currPoint),
                    currPoint.x - _defObjects.Distance.StartPoint.x,
                    currPoint.y - _defObjects.Distance.StartPoint.y,
                    currPoint.z - _defObjects.Distance.StartPoint.z,
                    act.GdiMousePos.X,
                    act.GdiMousePos.Y);
            }
        }

        public bool OsnapTracking
        {
            // Reports true only when tracking is exactly Vertical. The setter switches between
            // Vertical and Off.
            get { return _vdDocument.OsnapTrack == OsnapTrackFlag.Vertical; }
            set
            {
                _vdDocument.UndoHistory.PushEnable(false);
                _vdDocument.OsnapTrack = value ? OsnapTrackFlag.Vertical : OsnapTrackFlag.Off;
                _vdDocument.UndoHistory.PopEnable();
            }
        }

        public List<string> OsnapModes
        {
            // The flags value's text is split on ", " to give one name per set flag.
            get { return _vdDocument.osnapMode.ToString().Split(", ").ToList(); }
            set
            {
                // Returns early when both lists have the same count and every current name appears
                // in value, which covers the same set in any order. Otherwise all modes are
                // cleared and each requested mode is added again.
                if (OsnapModes.Count == value.Count && OsnapModes.TrueForAll(x => value.Contains(x)))
                    return;
                _vdDocument.UndoHistory.PushEnable(false);
                _vdDocument.osnapMode = OsnapMode.Off;
                _vdDocument.UndoHistory.PopEnable();
                foreach (var mode in value)
                    AddOsnapMode(mode);
            }
        }

        public void AddOsnapMode(string mode)
        {
            // Parsing ignores case. A name that fails to parse leaves the default value 0, and
            // ORing 0 changes nothing.
            Enum.TryParse(mode, true, out OsnapMode osnapMode);
            _vdDocument.UndoHistory.PushEnable(false);
            _vdDocument.osnapMode |= osnapMode;
            _vdDocument.UndoHistory.PopEnable();
        }

        public void RemoveOsnapMode(string mode)
        {
            // A name that fails to parse gives 0, its complement has every bit set, and the AND
            // leaves the modes unchanged.
            Enum.TryParse(mode, true, out OsnapMode osnapMode);
            _vdDocument.UndoHistory.PushEnable(false);
            _vdDocument.osnapMode &= ~osnapMode;
            _vdDocument.UndoHistory.PopEnable();
        }
    }
}
