/*
 * Builds a pit model in a VectorDraw document, starting from a closed outline and ending with
 * terrain meshes, earthwork volumes and exported report files. A caller validates an outline with
 * SetInitForm and places it with DrawGrubenForm. DrawModel then offsets it into a workspace
 * contour and a slope top contour. Next, DrawEstimatedBaugrube or DrawBaugrube builds upper,
 * optional humus, lower and form terrain models, either from the contours alone or from a supplied
 * terrain model. Every step reads the Geometry slots of ActualBaugrube filled by the step before
 * it, so the call order matters. CalculateVolumes, CreatePDFProtocol and the two copy methods turn
 * the finished model into numbers and files in the temp directory.
 */
using aldenor.DGM;
using aldenor.GEO;
using MeldaVik.Interfaces;
using MeldaVik.Model;
using OBMENO_LanguageManager;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using VectorDraw.Geometry;
using VectorDraw.Professional.ActionUtilities;
using VectorDraw.Professional.Constants;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Render;
using VectorDraw.Serialize;

namespace MeldaVik.Utilities;

/// <summary>
/// The primary constructor keeps the drawing that receives every entity, layer and command. It also
/// keeps the directory where terrain files, the PDF and the DXF are written and later copied from.
/// </summary>
public class BaugrubenAssistent(vdDocument vdDocument, string tempDir) : IBaugrubenAssistent
{
    private readonly vdDocument _vdDocument = vdDocument;
    private readonly string _tempDir = tempDir;

    #region properties

    /// <summary>
    /// The instance is assigned once and never replaced. Its Geometry, Info and Volumes members
    /// change as the steps run, and DeleteBaugrube swaps in a fresh Geometry.
    /// </summary>
    public IBaugrube ActualBaugrube { get; } = new Baugrube();

    /// <summary>
    /// Holds the outline accepted by SetInitForm. It stays null until a circle or a valid polyline
    /// is given, and DrawGrubenForm does nothing while it is null.
    /// </summary>
    public vdFigure InitForm { get; private set; }

    public bool FormDefined => ActualBaugrube.Geometry.Form != null;

    /// <summary>
    /// Requires the outline, the workspace contour and the slope top contour. Unlike
    /// BaugrubeCompleted, it needs no terrain models.
    /// </summary>
    public bool ModelCompleted
    {
        get
        {
            return FormDefined &&
                   ActualBaugrube.Geometry is
                   {
                       Workspace: not null,
                       BoeschungsKopf: not null
                   };
        }
    }

    /// <summary>
    /// Adds the upper and lower terrain models to the three contours. It does not check the humus
    /// or form models. RedrawModel acts only while this is true.
    /// </summary>
    public bool BaugrubeCompleted
    {
        get
        {
            return ActualBaugrube.Geometry is
                   {
                       Form: not null,
                       Workspace: not null,
                       BoeschungsKopf: not null,
                       UpperDGM: not null,
                       LowerDGM: not null
                   };
        }
    }

    #endregion

    #region setInputData

    /// <summary>
    /// Accepts a circle as it is. A polyline is accepted only if it has at least three vertices and
    /// its plan projection does not cross itself. Any other figure returns false and leaves
    /// InitForm unchanged. An open polyline is closed in place before the crossing test, whether or
    /// not it then passes.
    /// </summary>
    public bool SetInitForm(vdFigure figure)
    {
        // Layer-derived properties are applied before the type checks, so a rejected figure
        // receives them as well.
        VdTools.SetPropertiesFromLayer(figure, _vdDocument);

        if (figure is vdCircle circle)
        {
            InitForm = circle;
            return true;
        }

        if (figure is vdPolyline polyline)
        {
            // Two vertices or fewer cannot enclose an area.
            if (polyline.VertexList.Count < 3)
            {
                return false;
            }

            if (polyline.Flag == VdConstPlineFlag.PlFlagOPEN)
            {
                polyline.Flag = VdConstPlineFlag.PlFlagCLOSE;
                polyline.Update();
                polyline.Invalidate();
            }

            // The test runs on a separate polyline whose vertex list repeats the first vertex at
            // the end, so the closing edge is checked against the others too.
            var testPolyline = new vdPolyline();
            testPolyline.VertexList.AddRange(polyline.VertexList);
            testPolyline.VertexList.Add(polyline.VertexList[0]);

            // Setting z to zero makes SelfIntersect judge the plan view, so vertices at different
            // heights cannot hide a crossing.
            foreach (Vertex vertex in testPolyline.VertexList)
            {
                vertex.z = 0;
            }

            if (testPolyline.VertexList.SelfIntersect())
            {
                return false;
            }

            InitForm = polyline;
            return true;
        }

        return false;
    }

    #endregion

    #region calculateModel

    /// <summary>
    /// Puts InitForm into the drawing on the model layer if it is not registered there yet. It then
    /// makes it the Form of the model, draws it dashed and moves it to baseHeight through
    /// UpdateGrubenForm. With InitForm null nothing happens, so SetInitForm must have succeeded
    /// first.
    /// </summary>
    public void DrawGrubenForm(double baseHeight)
    {
        if (InitForm != null)
        {
            // The layer is created first because FindName below looks it up by name.
            VdTools.AddNewLayer(ActualBaugrube.Layers.Model, _vdDocument);

            if (!InitForm.IsDocumentRegister)
            {
                InitForm.Layer = _vdDocument.Layers.FindName(ActualBaugrube.Layers.Model);

                // The figure is attached to the document and given document defaults before it is
                // added to the layout's entities.
                InitForm.SetUnRegisterDocument(_vdDocument);
                ((vdPrimary)InitForm).setDocumentDefaults();
                _vdDocument.ActiveLayOut.Entities.Add(InitForm);
            }

            ActualBaugrube.Geometry.Form = InitForm;
            // The layer is assigned again here so figures that were already registered, and
            // skipped the block above, also end up on the model layer.
            ActualBaugrube.Geometry.Form.Layer = _vdDocument.Layers.FindName(ActualBaugrube.Layers.Model);
            VdTools.SetPropertiesFromLayer(ActualBaugrube.Geometry.Form, _vdDocument);

            ActualBaugrube.Geometry.Form.LineType = _vdDocument.LineTypes.DPIDash;
            UpdateGrubenForm(baseHeight);
        }
    }

    /// <summary>
    /// Moves the whole outline to baseHeight. A circle is moved through its centre; a polyline has
    /// every vertex set. For example, baseHeight 102.5 sets each vertex z to 102.5 whatever it was
    /// before. Form must not be null. The height is stored in Info, which DrawBaugrube and
    /// DrawBoeschung read later.
    /// </summary>
    public void UpdateGrubenForm(double baseHeight)
    {
        // Invalidating before and after the change repaints both the old position and the new one.
        ActualBaugrube.Geometry.Form.Invalidate();

        if (ActualBaugrube.Geometry.Form is vdCircle circle)
        {
            circle.Center.z = baseHeight;
        }
        else if (ActualBaugrube.Geometry.Form is vdPolyline polyline)
        {
            foreach (Vertex vertex in polyline.VertexList)
            {
                vertex.z = baseHeight;
            }
        }

        ActualBaugrube.Geometry.Form.Update();
        ActualBaugrube.Geometry.Form.Invalidate();
        ActualBaugrube.Info.BaseHeight = baseHeight;
    }

    /// <summary>
    /// Replaces the workspace contour with Form offset by the given distance. The point at
    /// double.MaxValue in x and y picks the side the offset goes to. The result is read as the last
    /// entity of the action layout, which relies on CmdOffset appending it there. If CmdOffset
    /// fails, the old contour is already flagged deleted while Geometry.Workspace and
    /// Info.Workspace keep their earlier values.
    /// </summary>
    public void DrawWorkspace(double offset)
    {
        if (ActualBaugrube.Geometry.Workspace != null)
        {
            DeleteForm(ActualBaugrube.Geometry.Workspace);
        }

        if (_vdDocument.CommandAction.CmdOffset(ActualBaugrube.Geometry.Form, offset, new gPoint(double.MaxValue, double.MaxValue, 0)))
        {
            ActualBaugrube.Geometry.Workspace = _vdDocument.ActionLayout.Entities.Last;
            VdTools.SetPropertiesFromLayer(ActualBaugrube.Geometry.Workspace, _vdDocument);
            ActualBaugrube.Geometry.Workspace.Update();
            ActualBaugrube.Geometry.Workspace.Invalidate();

            ActualBaugrube.Info.Workspace = offset;
        }
    }

    /// <summary>
    /// Offsets the workspace horizontally by depth / tan(angle) and then lifts the result by depth.
    /// For example, depth 3 at 45° gives tan 1 and an offset of 3. At 60° the tangent is about
    /// 1.732, giving an offset of about 1.73. An angle of 0 would divide by zero, and DrawModel
    /// only calls this for a positive angle. Workspace must exist.
    /// </summary>
    public void DrawBoeschungsKopf(SlopeAngle slopeAngle, double depth)
    {
        if (ActualBaugrube.Geometry.BoeschungsKopf != null)
        {
            DeleteForm(ActualBaugrube.Geometry.BoeschungsKopf);
        }

        double offset = depth / Math.Tan(slopeAngle.GetRadian());

        if (_vdDocument.CommandAction.CmdOffset(ActualBaugrube.Geometry.Workspace, offset, new gPoint(double.MaxValue, double.MaxValue, 0)))
        {
            vdFigure boeschungsKopf = _vdDocument.ActionLayout.Entities.Last;

            // The offset contour keeps the workspace elevation, so raising it by depth puts it at
            // the top of the slope.
            if (boeschungsKopf is vdCircle circle)
            {
                circle.Center.z += depth;
            }
            else if (boeschungsKopf is vdPolyline polyline)
            {
                foreach (Vertex vertex in polyline.VertexList)
                {
                    vertex.z += depth;
                }
            }

            ActualBaugrube.Geometry.BoeschungsKopf = boeschungsKopf;

            ActualBaugrube.Geometry.BoeschungsKopf.Update();
            ActualBaugrube.Geometry.BoeschungsKopf.Invalidate();
        }
    }

    /// <summary>
    /// The workspace is drawn only for a positive offset, and the slope top only when the angle and
    /// depth are also positive. With an offset of 0 neither contour is created, and ModelCompleted
    /// stays false.
    /// </summary>
    public void DrawModel(double offset, SlopeAngle slopeAngle, double depth)
    {
        if (offset > 0)
        {
            DrawWorkspace(offset);

            if (slopeAngle.Value > 0 && depth > 0)
            {
                DrawBoeschungsKopf(slopeAngle, depth);
            }
        }
    }

    /// <summary>
    /// Acts only on a complete pit. It clears all terrain layers and both derived contours, moves
    /// the outline to the new base height and redraws the contours. The terrain models are not
    /// rebuilt, so BaugrubeCompleted is false afterwards.
    /// </summary>
    public void RedrawModel(double offset, SlopeAngle slopeAngle, double depth, double baseHeight)
    {
        if (BaugrubeCompleted)
        {
            DeleteBaugrube();
            UpdateGrubenForm(baseHeight);

            DrawModel(offset, slopeAngle, depth);
        }
    }

    //calculate upper DGM
    public void DrawEstimatedUpperDGM()
    {
        // Builds an upper terrain model without survey data. The only input is the four corners of
        // the slope top's bounding box, so the resulting surface spans the whole pit area.
        ActualBaugrube.Geometry.UpperDGM = new DGMWrapper(_vdDocument, _tempDir);

        DgmInfo upperInfo = new()
        {
            Name = ActualBaugrube.Layers.DGMOben.Substring(5), //delete "_DGM_"
            MeshColor = Color.FromArgb(150, 50, 205, 50),
            Selection = _vdDocument.Selections.Add("tmpUpperDGM")
        };
        // The named selection is emptied so that only the points added below feed the model.
        upperInfo.Selection.RemoveAll();

        // The corners are read after AddWidth(10) has been applied to the box, so the mesh reaches
        // past the slope top contour.
        ActualBaugrube.Geometry.BoeschungsKopf.BoundingBox.AddWidth(10);
        upperInfo.Selection.Add(new vdPoint(_vdDocument, ActualBaugrube.Geometry.BoeschungsKopf.BoundingBox.UpperLeft));
        upperInfo.Selection.Add(new vdPoint(_vdDocument, ActualBaugrube.Geometry.BoeschungsKopf.BoundingBox.LowerRight));
        upperInfo.Selection.Add(new vdPoint(_vdDocument, ActualBaugrube.Geometry.BoeschungsKopf.BoundingBox.Max));
        upperInfo.Selection.Add(new vdPoint(_vdDocument, ActualBaugrube.Geometry.BoeschungsKopf.BoundingBox.Min));

        ActualBaugrube.Geometry.UpperDGM.CreateAndSaveDGM(upperInfo, _tempDir);

        VdTools.FreezeLayer(ActualBaugrube.Layers.DGMOben, _vdDocument, on: true);
    }

    /// <summary>
    /// Returns true when the lowest terrain height found over the workspace lies more than
    /// humusDepth above the workspace elevation. For example, a workspace at 100.0 with lowest
    /// terrain 100.4 passes for a humus depth of 0.3 and fails for 0.5. A depth of zero or less
    /// always passes. If the workspace is neither a circle nor a polyline, formHeight stays 0.
    /// </summary>
    public bool CheckHumusDepth(IDGMWrapper dgmWrapper, double humusDepth)
    {
        if (humusDepth <= 0)
        {
            //no humus, no problem
            return true;
        }

        // The running minimum starts at the terrain's maximum height, so any lower sample replaces
        // it.
        double dgmMinHeight = dgmWrapper.MaxHeight;
        double formHeight = 0;

        if (ActualBaugrube.Geometry.Workspace is vdPolyline polyline)
        {
            // The first vertex's z is taken as the elevation of the whole contour.
            formHeight = polyline.VertexList[0].z;

            // The first pass lowers the minimum with every terrain point that lies inside the
            // contour.
            foreach (CL_melbeVik_Punkt point in dgmWrapper.MelbeVik.Punkte.m_alPunkte)
            {
                if (VdTools.InsidePolygon(VdTools.NewGPoint(point.Koordinaten), polyline.VertexList) &&
                    point.Koordinaten.Z < dgmMinHeight)
                {
                    dgmMinHeight = point.Koordinaten.Z;
                }
            }

            foreach (Vertex vertex in polyline.VertexList)
            {
                Point3D point3D = VdTools.NewPoint3D(vertex);
                // The second pass uses the contour vertices themselves. A successful interpolation
                // has written the terrain height into point3D.Z, which is then compared with the
                // minimum.
                if (dgmWrapper.InterpolatePointHeight(point3D) &&
                    point3D.Z < dgmMinHeight)
                {
                    dgmMinHeight = point3D.Z;
                }
            }
        }
        else if (ActualBaugrube.Geometry.Workspace is vdCircle circle)
        {
            formHeight = circle.Center.z;

            // The circle is approximated by 100 points so it can be used as a polygon for the
            // inside tests.
            Vertexes circlePoints = new(circle.Divide(100));

            foreach (CL_melbeVik_Punkt point in dgmWrapper.MelbeVik.Punkte.m_alPunkte)
            {
                if (VdTools.InsidePolygon(VdTools.NewGPoint(point.Koordinaten), circlePoints) &&
                    point.Koordinaten.Z < dgmMinHeight)
                {
                    dgmMinHeight = point.Koordinaten.Z;
                }
            }

            foreach (Vertex vertex in circlePoints)
            {
                Point3D point3D = VdTools.NewPoint3D(vertex);
                if (dgmWrapper.InterpolatePointHeight(point3D) &&
                    point3D.Z < dgmMinHeight)
                {
                    dgmMinHeight = point3D.Z;
                }
            }
        }

        return dgmMinHeight - formHeight > humusDepth;
    }

    /// <summary>
    /// Returns a three-way answer. It gives false as soon as a terrain point inside the workspace
    /// is at or below the workspace elevation, or a contour vertex within the terrain extent is not
    /// below the terrain. It gives true if at least one sample was checked and none failed. It
    /// gives null when no sample fell inside, meaning the terrain and the workspace do not overlap.
    /// </summary>
    public bool? IsBaugrubeCovered(IDGMWrapper dgmWrapper)
    {
        int nrPoints = 0;
        double formHeight;

        if (ActualBaugrube.Geometry.Workspace is vdPolyline polyline)
        {
            formHeight = polyline.VertexList[0].z;

            foreach (CL_melbeVik_Punkt point in dgmWrapper.MelbeVik.Punkte.m_alPunkte)
            {
                if (VdTools.InsidePolygon(VdTools.NewGPoint(point.Koordinaten), polyline.VertexList))
                {
                    // A point exactly at the workspace elevation counts as not covered.
                    if (point.Koordinaten.Z <= formHeight)
                    {
                        return false;
                    }

                    // Every terrain point inside the contour that lies above it counts toward the
                    // true result.
                    nrPoints++;
                }
            }

            foreach (Vertex vertex in polyline.VertexList)
            {
                Point3D point3D = VdTools.NewPoint3D(vertex);

                // Vertices outside the terrain extent are skipped, so they neither fail the check
                // nor count.
                if (dgmWrapper.PointWithinDGM(point3D))
                {
                    if (dgmWrapper.PointBelowDGM(point3D))
                    {
                        nrPoints++;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
        }
        else if (ActualBaugrube.Geometry.Workspace is vdCircle circle)
        {
            formHeight = circle.Center.z;
            Vertexes circlePoints = new(circle.Divide(100));

            foreach (CL_melbeVik_Punkt point in dgmWrapper.MelbeVik.Punkte.m_alPunkte)
            {
                if (VdTools.InsidePolygon(VdTools.NewGPoint(point.Koordinaten), circlePoints))
                {
                    if (point.Koordinaten.Z <= formHeight)
                    {
                        return false;
                    }

                    nrPoints++;
                }
            }

            foreach (Vertex vertex in circlePoints)
            {
                Point3D point3D = VdTools.NewPoint3D(vertex);

                if (dgmWrapper.PointWithinDGM(point3D))
                {
                    if (dgmWrapper.PointBelowDGM(point3D))
                    {
                        nrPoints++;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
        }

        return nrPoints > 0 ? true : null;
    }

    //calculate upper DGM and BoeschungsKopf
    public void SetUpperDGM(IDGMWrapper dgmWrapper, double baseHeight, SlopeAngle slopeAngle)
    {
        // Adopts the supplied terrain as the upper model. It then collects the points of the
        // workspace and of the recomputed slope top that lie outside this terrain, each given the
        // height of the nearest terrain point. If any such points exist, a temporary terrain is
        // built from the upper one, widened by those points, so that later slope work covers the
        // whole pit.
        ActualBaugrube.Geometry.UpperDGM = dgmWrapper;

        PolyLine3D formPolyline = null;
        List<Point3D> tempDgmPoints = [];


        //calculate workspace
        if (ActualBaugrube.Geometry.Workspace is vdCircle circle)
        {
            formPolyline = VdTools.GetPolyLine3DFromEntity(circle);
        }
        else if (ActualBaugrube.Geometry.Workspace is vdPolyline polyline)
        {
            formPolyline = VdTools.GetPolyLine3DFromEntity(polyline);
        }

        // Each point outside the terrain gets the nearest terrain point's height written into its
        // Z, and is kept for the temporary model.
        foreach (Point3D point in formPolyline)
        {
            if (!ActualBaugrube.Geometry.UpperDGM.PointWithinDGM(point))
            {
                Point3D height = new();
                ActualBaugrube.Geometry.UpperDGM.MelbeVik.GetNearestPoint(point, height);
                point.Z = height.Z;
                tempDgmPoints.Add(point);
            }
        }

        // The slope height is the terrain's mid height minus the base. For example, terrain
        // heights from 98 to 104 with base 95 give 101 - 95 = 6.
        double depth = ((dgmWrapper.MaxHeight + dgmWrapper.MinHeight) / 2) - baseHeight;

        //calculate boeschungsKopf
        if (ActualBaugrube.Geometry.BoeschungsKopf != null)
        {
            // The current slope top is flagged deleted before it is rebuilt with the terrain-based
            // depth.
            ActualBaugrube.Geometry.BoeschungsKopf.Invalidate();
            ActualBaugrube.Geometry.BoeschungsKopf.Deleted = true;
        }

        // This offsets the workspace again, so the new slope top follows the current workspace and
        // the new depth.
        DrawBoeschungsKopf(slopeAngle, depth);

        if (ActualBaugrube.Geometry.BoeschungsKopf is vdCircle circle1)
        {
            formPolyline = VdTools.GetPolyLine3DFromEntity(circle1);
        }
        else if (ActualBaugrube.Geometry.BoeschungsKopf is vdPolyline polyline1)
        {
            formPolyline = VdTools.GetPolyLine3DFromEntity(polyline1);
        }

        foreach (Point3D point in formPolyline)
        {
            if (!ActualBaugrube.Geometry.UpperDGM.PointWithinDGM(point))
            {
                Point3D height = new();
                ActualBaugrube.Geometry.UpperDGM.MelbeVik.GetNearestPoint(point, height);
                point.Z = height.Z;
                tempDgmPoints.Add(point);
            }
        }

        // With no outside points, TempDGM stays as it was, and DrawBoeschung uses UpperDGM unless
        // an earlier TempDGM is still set.
        if (tempDgmPoints.Count > 0)
        {
            ActualBaugrube.Geometry.TempDGM = new DGMWrapper(_vdDocument, _tempDir);
            ActualBaugrube.Geometry.TempDGM.LoadFromDrawing(ActualBaugrube.Geometry.UpperDGM.Name);

            // RandSetzen creates the terrain border when it is missing. The loop then turns the
            // border's point indices into a closed outline.
            if (ActualBaugrube.Geometry.TempDGM.MelbeVik.Rand.Count == 0)
            {
                ActualBaugrube.Geometry.TempDGM.MelbeVik.RandSetzen();
            }

            Vertexes vertexes = [];

            for (int i = 0; i < ActualBaugrube.Geometry.TempDGM.MelbeVik.Rand.Count; i++)
            {
                CL_melbeVik_Punkt point = ActualBaugrube.Geometry.TempDGM.MelbeVik.Punkte[ActualBaugrube.Geometry.TempDGM.MelbeVik.Rand[i]];
                vertexes.Add(VdTools.NewGPoint(point.Koordinaten));
            }

            vdPolyline tempBorder = new(_vdDocument, vertexes);

            // Offsets the terrain border toward the first outside point by the largest distance
            // from any outside point to the terrain. On success, the outside points are replaced
            // by the vertices of the widened border. On failure, the original outside points are
            // used.
            if (_vdDocument.CommandAction.CmdOffset(
                    tempBorder,
                    CalculateOffset(ActualBaugrube.Geometry.TempDGM, tempDgmPoints),
                    VdTools.NewGPoint(tempDgmPoints.First())
                ))
            {
                tempDgmPoints.Clear();
                tempBorder = (vdPolyline)_vdDocument.ActionLayout.Entities.Last;

                foreach (Vertex vertex in tempBorder.VertexList)
                {
                    tempDgmPoints.Add(VdTools.NewPoint3D(vertex));
                }
            }
            // Whichever helper outline tempBorder holds at this point is flagged deleted, so it
            // does not remain in the drawing.
            tempBorder.Invalidate();
            tempBorder.Deleted = true;

            // Name, colour and edge display are set before AddPoints, which adds the collected
            // points to the temporary model.
            ActualBaugrube.Geometry.TempDGM.Info.Name = ActualBaugrube.Layers.Temp;
            ActualBaugrube.Geometry.TempDGM.Info.MeshColor = Color.Gray;
            ActualBaugrube.Geometry.TempDGM.Info.ShowBorderEdge = false;
            ActualBaugrube.Geometry.TempDGM.Info.ShowBreakingEdge = false;

            ActualBaugrube.Geometry.TempDGM.AddPoints(tempDgmPoints);

            VdTools.FreezeLayer(ActualBaugrube.Geometry.TempDGM.Info.Layers.Main, _vdDocument, on: true);
        }
    }

    /// <summary>
    /// Projects a slope from the workspace contour onto the terrain with the library routine, using
    /// TempDGM when it exists and UpperDGM otherwise. When the routine returns a handle, its result
    /// replaces the slope top, and Info.Depth and Info.SlopeAngle are updated. When it returns
    /// null, the slope top and Info are left unchanged.
    /// </summary>
    public void DrawBoeschung(SlopeAngle slopeAngle)
    {
        CL_melbeVik_BoeschParameter parameter = new()
        {
            m_bAbwaerts = false,
            m_bDoLinksVomPolygon = true,
            m_bPlotHilfslinien = true,
            m_bPlotPolygon = true,
            m_csLayer = ActualBaugrube.Layers.Boeschung,
            m_dStep = 1,
            m_nFarbe = 7,
            WinkelGon = slopeAngle.GetRadian() * 200.0 / Math.PI
        };

        PolyLine3D polyline = null;

        if (ActualBaugrube.Geometry.Workspace is vdCircle circle)
        {
            polyline = VdTools.GetPolyLine3DFromEntity(circle);
        }
        else if (ActualBaugrube.Geometry.Workspace is vdPolyline polyline1)
        {
            polyline = VdTools.GetPolyLine3DFromEntity(polyline1);
        }

        if (polyline != null)
        {
            vdHandle boeschungsHandle = ActualBaugrube.Geometry.TempDGM == null
                ? ActualBaugrube.Geometry.UpperDGM.CreateBoeschungFromPolyline(polyline, parameter)
                : ActualBaugrube.Geometry.TempDGM.CreateBoeschungFromPolyline(polyline, parameter);

            if (boeschungsHandle != (vdHandle)null)
            {
                ActualBaugrube.Geometry.BoeschungsKopf.Invalidate();
                ActualBaugrube.Geometry.BoeschungsKopf.Deleted = true;

                // The entity found through the handle is cloned, cast to a polyline and closed.
                // The clone becomes the new slope top on the model layer.
                vdPolyline boeschungsKopf = (vdPolyline)((vdPrimary)_vdDocument.FindFromHandle(boeschungsHandle, typeof(vdPrimary))).Clone(_vdDocument);
                boeschungsKopf.Flag = VdConstPlineFlag.PlFlagCLOSE;

                ActualBaugrube.Geometry.BoeschungsKopf = boeschungsKopf;

                ActualBaugrube.Geometry.BoeschungsKopf.Layer = _vdDocument.Layers.FindName(ActualBaugrube.Layers.Model);
                VdTools.SetPropertiesFromLayer(ActualBaugrube.Geometry.BoeschungsKopf, _vdDocument);
                _vdDocument.ActionLayout.Entities.AddItem(ActualBaugrube.Geometry.BoeschungsKopf);

                if (ActualBaugrube.Geometry.BoeschungsKopf is vdCircle circle1)
                {
                    polyline = VdTools.GetPolyLine3DFromEntity(circle1);
                }
                else if (ActualBaugrube.Geometry.BoeschungsKopf is vdPolyline polyline2)
                {
                    polyline = VdTools.GetPolyLine3DFromEntity(polyline2);
                }

                // Depth is the mean z of the new slope top, rounded to two decimals, minus the
                // base height. For example, heights 101.2, 101.6 and 101.4 average 101.4, which
                // with base 95 gives 6.4.
                ActualBaugrube.Info.Depth = Math.Round(polyline.Sum(x => x.Z) / polyline.Count, 2) - ActualBaugrube.Info.BaseHeight;
                ActualBaugrube.Info.SlopeAngle = slopeAngle;
            }
        }
    }
    #endregion


    #region calculateBaugrube

    public void DrawEstimatedHumusDGM(double depth, double humusDepth)
    {
        // Estimates the lower face of the topsoil from two moved copies: the workspace lifted by
        // depth - humusDepth and the slope top lowered by humusDepth. For example, a workspace at
        // 95 with depth 6 and humus 0.3 gives a copy at 100.7. A slope top at 101 also gives a
        // copy at 100.7. The lowered slope top copy also serves as the border edge.
        ActualBaugrube.Geometry.HumusDGM = new DGMWrapper(_vdDocument, _tempDir);
        DgmInfo info = new()
        {
            Name = ActualBaugrube.Layers.DGMHumus.Substring(5),
            MeshColor = Color.FromArgb(100, 50, 205, 50),
            Selection = _vdDocument.Selections.Add("tmpHumusDGM")
        };
        info.Selection.RemoveAll();

        vdSelection selection = _vdDocument.Selections.Add("tmp");
        selection.RemoveAll();

        //add workspace
        selection.Add(ActualBaugrube.Geometry.Workspace);
        _vdDocument.CommandAction.CmdCopy(selection, new gPoint(0, 0, 0), new gPoint(0, 0, depth - humusDepth));

        // Each copy is read as the last entity right after its CmdCopy, before the next command
        // can add anything. The tmp selection is cleared between the two copies so each copy moves
        // only one figure.
        vdFigure workspaceTemp = _vdDocument.ActionLayout.Entities.Last;
        info.Selection.Add(workspaceTemp);
        selection.RemoveAll();

        //add boeschungsKopf
        selection.Add(ActualBaugrube.Geometry.BoeschungsKopf);
        _vdDocument.CommandAction.CmdCopy(selection, new gPoint(0, 0, 0), new gPoint(0, 0, -1 * humusDepth));

        vdFigure boeschungsKopfTemp = _vdDocument.ActionLayout.Entities.Last;
        info.Selection.Add(boeschungsKopfTemp);
        selection.RemoveAll();

        //add borderEdge
        info.BorderEdge = boeschungsKopfTemp;

        ActualBaugrube.Geometry.HumusDGM.CreateAndSaveDGM(info, _tempDir);

        // The copies only feed the mesh and are flagged deleted once the model is saved.
        workspaceTemp.Invalidate();
        workspaceTemp.Deleted = true;
        boeschungsKopfTemp.Invalidate();
        boeschungsKopfTemp.Deleted = true;

        VdTools.FreezeLayer(ActualBaugrube.Layers.DGMHumus, _vdDocument, on: true);
        ActualBaugrube.Info.HumusDepth = humusDepth;
    }

    public void DrawHumusDGM(double humusDepth)
    {
        // Loads a second instance of the upper terrain from the drawing and removes its triangles
        // outside the slope top. It copies the rest down by humusDepth under the humus layer name
        // and exports it as a .dg1 file, which CopyPDFProtocol later requires.
        ActualBaugrube.Geometry.HumusDGM = new DGMWrapper(_vdDocument, _tempDir);
        ActualBaugrube.Geometry.HumusDGM.LoadFromDrawing(ActualBaugrube.Geometry.UpperDGM.Name);

        ActualBaugrube.Geometry.HumusDGM.Info.MeshColor = Color.FromArgb(100, 50, 205, 50);

        PolyLine3D bk = null;
        if (ActualBaugrube.Geometry.BoeschungsKopf is vdCircle circle)
        {
            bk = VdTools.GetPolyLine3DFromEntity(circle);
        }
        else if (ActualBaugrube.Geometry.BoeschungsKopf is vdPolyline polyline)
        {
            bk = VdTools.GetPolyLine3DFromEntity(polyline);
        }

        //clean borders
        ActualBaugrube.Geometry.HumusDGM.DeleteTrianglesOutOfPolygon(bk);

        ActualBaugrube.Geometry.HumusDGM.CopyVertically(ActualBaugrube.Layers.DGMHumus.Substring(5), -1 * humusDepth);
        ActualBaugrube.Geometry.HumusDGM.ExportToFile(Path.Combine(_tempDir, ActualBaugrube.Geometry.HumusDGM.Name + ".dg1"), string.Empty);

        VdTools.FreezeLayer(ActualBaugrube.Layers.DGMHumus, _vdDocument, on: true);

        ActualBaugrube.Info.HumusDepth = humusDepth;
    }

    public void DrawLowerDGM()
    {
        // Builds the pit bottom surface from the outline, the workspace and the slope top. The
        // slope top is the hidden border edge.
        ActualBaugrube.Geometry.LowerDGM = new DGMWrapper(_vdDocument, _tempDir);

        DgmInfo info = new()
        {
            Name = ActualBaugrube.Layers.DGMUnten.Substring(5),
            MeshColor = Color.FromArgb(150, 255, 165, 0),
            Selection = _vdDocument.Selections.Add("tmpLowerDGM")
        };
        info.Selection.RemoveAll();

        // For a circular outline, its centre is added as an extra mesh point.
        if (ActualBaugrube.Geometry.Form is vdCircle circle)
        {
            info.Selection.Add(new vdPoint(_vdDocument, circle.Center));
        }

        info.Selection.Add(ActualBaugrube.Geometry.Form);
        info.Selection.Add(ActualBaugrube.Geometry.Workspace);
        info.Selection.Add(ActualBaugrube.Geometry.BoeschungsKopf);

        info.ShowBorderEdge = false;
        info.BorderEdge = ActualBaugrube.Geometry.BoeschungsKopf;

        ActualBaugrube.Geometry.LowerDGM.CreateAndSaveDGM(info, _tempDir);
        VdTools.FreezeLayer(ActualBaugrube.Layers.DGMUnten, _vdDocument, on: true);
    }

    public void DrawFormDGM()
    {
        // Builds a surface bounded by the outline alone, which CalculateVolumes compares with the
        // upper terrain to get the backfill.
        ActualBaugrube.Geometry.FormDGM = new DGMWrapper(_vdDocument, _tempDir);

        DgmInfo info = new()
        {
            Name = ActualBaugrube.Layers.DGMForm.Substring(5),
            MeshColor = Color.Gray,
            Selection = _vdDocument.Selections.Add("tmpFormDGM")
        };
        info.Selection.RemoveAll();

        if (ActualBaugrube.Geometry.Form is vdCircle circle)
        {
            info.Selection.Add(new vdPoint(_vdDocument, circle.Center));
        }

        info.Selection.Add(ActualBaugrube.Geometry.Form);

        info.ShowBorderEdge = false;
        info.BorderEdge = ActualBaugrube.Geometry.Form;

        ActualBaugrube.Geometry.FormDGM.CreateAndSaveDGM(info, _tempDir);
        VdTools.FreezeLayer(ActualBaugrube.Layers.DGMForm, _vdDocument, on: true);
    }

    public void DrawEstimatedBaugrube(double depth, SlopeAngle slopeAngle, double humusDepth)
    {
        // The upper model must exist before DrawBoeschung projects onto it. The lower and form
        // models come last because they use the final slope top. A humus depth of 0 skips the
        // humus model and records 0. The result is marked as estimated.
        DrawEstimatedUpperDGM();
        DrawBoeschung(slopeAngle);

        if (humusDepth != 0)
        {
            DrawEstimatedHumusDGM(depth, humusDepth);
        }
        else
        {
            ActualBaugrube.Info.HumusDepth = humusDepth;
        }

        DrawLowerDGM();
        DrawFormDGM();
        _vdDocument.Redraw(false);

        ActualBaugrube.Estimated = true;
    }

    public void DrawBaugrube(IDGMWrapper dgmWrapper, SlopeAngle slopeAngle, double humusDepth)
    {
        // Does the same as the estimated path but starts from the supplied terrain. It uses the
        // base height stored by UpdateGrubenForm and marks the result as not estimated.
        SetUpperDGM(dgmWrapper, ActualBaugrube.Info.BaseHeight, slopeAngle);
        DrawBoeschung(slopeAngle);

        if (humusDepth != 0)
        {
            DrawHumusDGM(humusDepth);
        }
        else
        {
            ActualBaugrube.Info.HumusDepth = humusDepth;
        }

        DrawLowerDGM();
        DrawFormDGM();
        _vdDocument.Redraw(false);

        ActualBaugrube.Estimated = false;
    }

    #endregion

    #region deleteModel

    public void DeleteInitForm()
    {
        // Removes the pending outline from the drawing so SetInitForm can accept a new one.
        if (InitForm != null)
        {
            DeleteForm(InitForm);
            InitForm = null;
        }
    }

    /// <summary>
    /// Removes all three contours and clears their slots. InitForm is left as it is. DeleteForm
    /// ignores null slots.
    /// </summary>
    public void DeleteModel()
    {
        DeleteForm(ActualBaugrube.Geometry.Form);
        DeleteForm(ActualBaugrube.Geometry.Workspace);
        DeleteForm(ActualBaugrube.Geometry.BoeschungsKopf);

        ActualBaugrube.Geometry.Form = null;
        ActualBaugrube.Geometry.Workspace = null;
        ActualBaugrube.Geometry.BoeschungsKopf = null;
    }

    public void DeleteBaugrube()
    {
        // The temporary terrain layer exists only when SetUpperDGM needed one.
        if (ActualBaugrube.Geometry.TempDGM != null)
        {
            DeleteLayer(ActualBaugrube.Geometry.TempDGM.Info.Layers.Main);
        }

        // Purges every terrain and slope layer and flags both derived contours deleted.
        DeleteLayer(ActualBaugrube.Layers.DGMForm);
        DeleteLayer(ActualBaugrube.Layers.DGMUnten);
        DeleteLayer(ActualBaugrube.Layers.DGMHumus);
        DeleteLayer(ActualBaugrube.Layers.DGMOben);
        DeleteLayer(ActualBaugrube.Layers.Boeschung);

        DeleteForm(ActualBaugrube.Geometry.BoeschungsKopf);
        DeleteForm(ActualBaugrube.Geometry.Workspace);

        // The new Geometry keeps only Form, so all terrain wrappers, including TempDGM, are
        // dropped.
        ActualBaugrube.Geometry = new BaugrubeGeometry
        {
            Form = ActualBaugrube.Geometry.Form
        };
    }

    #endregion

    #region createResults

    /// <summary>
    /// Runs up to three mass balances. With a humus model, humus against lower gives Trench. Upper
    /// against lower gives TotalArea, and its cut minus Trench gives HumusRemoval. Without a humus
    /// model, the upper cut is Trench and HumusRemoval is 0. Upper against form gives the backfill.
    /// For example, trench 120 and upper cut 135 give humus 15; a form cut of 40 then gives
    /// backfill 120 + 15 - 40 = 95. Any failed balance returns false and leaves Volumes partly
    /// updated.
    /// </summary>
    public bool CalculateVolumes()
    {
        //calculate volume
        double summeAuftrag;
        double summeAbtrag;
        double grundflaecheAuftrag;
        double grundflaecheAbtrag;
        // REB22 output is switched on, and CopyREB22Files later looks for files with REB22 in
        // their names, named after the lower model. Raster and cut/fill drawing are off.
        CL_melbeVik_Parameter_Massen parameter = new()
        {
            m_bCreateDG3 = false,
            m_bCreateREB22 = true,
            m_bDrawAufAbtrag = false,
            m_bDrawRaster = true,
            m_bMitRaster = false
        };

        if (ActualBaugrube.Geometry.HumusDGM != null)
        {
            // The grid is defined again before each balance because it depends on the pair of
            // models being compared.
            parameter.DefineDefaultGrid(
                ActualBaugrube.Geometry.HumusDGM.MelbeVik,
                ActualBaugrube.Geometry.LowerDGM.MelbeVik);

            if (!CalculateVolumes(
                ActualBaugrube.Geometry.HumusDGM.MelbeVik,
                ActualBaugrube.Geometry.LowerDGM.MelbeVik,
                parameter,
                string.Empty, string.Empty,
                out summeAuftrag,
                out summeAbtrag,
                out grundflaecheAuftrag,
                out grundflaecheAbtrag
            ))
            {
                return false;
            }

            ActualBaugrube.Volumes.Trench = summeAbtrag;
        }

        parameter.DefineDefaultGrid(
            ActualBaugrube.Geometry.UpperDGM.MelbeVik,
            ActualBaugrube.Geometry.LowerDGM.MelbeVik);

        if (!CalculateVolumes(
            ActualBaugrube.Geometry.UpperDGM.MelbeVik,
            ActualBaugrube.Geometry.LowerDGM.MelbeVik,
            parameter,
            string.Empty, string.Empty,
            out summeAuftrag,
            out summeAbtrag,
            out grundflaecheAuftrag,
            out grundflaecheAbtrag
        ))
        {
            return false;
        }

        ActualBaugrube.Volumes.TotalArea = grundflaecheAbtrag + grundflaecheAuftrag;

        if (ActualBaugrube.Geometry.HumusDGM != null)
        {
            ActualBaugrube.Volumes.HumusRemoval = summeAbtrag - ActualBaugrube.Volumes.Trench;
        }
        else
        {
            ActualBaugrube.Volumes.HumusRemoval = 0;
            ActualBaugrube.Volumes.Trench = summeAbtrag;
        }

        _vdDocument.CommandAction.CmdArea("E", ActualBaugrube.Geometry.Workspace, out double value, out double _);
        // Abs keeps the bottom area positive whatever sign the area command returns.
        ActualBaugrube.Volumes.BottomArea = Math.Abs(value);

        parameter.DefineDefaultGrid(
            ActualBaugrube.Geometry.UpperDGM.MelbeVik,
            ActualBaugrube.Geometry.FormDGM.MelbeVik);

        if (!CalculateVolumes(
            ActualBaugrube.Geometry.UpperDGM.MelbeVik,
            ActualBaugrube.Geometry.FormDGM.MelbeVik,
            parameter,
            string.Empty, string.Empty,
            out summeAuftrag,
            out summeAbtrag,
            out grundflaecheAuftrag,
            out grundflaecheAbtrag
        ))
        {
            return false;
        }

        // The form balance's cut is subtracted from everything excavated, that is Trench plus
        // HumusRemoval.
        ActualBaugrube.Volumes.Backfill = ActualBaugrube.Volumes.Trench + ActualBaugrube.Volumes.HumusRemoval - summeAbtrag;
        return true;
    }

    /// <summary>
    /// Adds dimensions, renders a white-background snapshot of only the pit layers, writes the PDF
    /// and exports the drawing as DXF to the temp directory. The return value reflects only the DXF
    /// export.
    /// </summary>
    public bool CreatePDFProtocol(string baustelle, string gewerk)
    {
        VdTools.AddNewLayer(ActualBaugrube.Layers.Bemassung, _vdDocument);
        vdLayer bemassungLayer = _vdDocument.Layers.FindName(ActualBaugrube.Layers.Bemassung);

        // Text and arrow size is the larger side of the slope top's box divided by 40. For
        // example, an 80 × 60 box gives 2.0.
        double scale = Math.Max(ActualBaugrube.Geometry.BoeschungsKopf.BoundingBox.Height, ActualBaugrube.Geometry.BoeschungsKopf.BoundingBox.Width) / 40;

        //create dimensions
        if (ActualBaugrube.Geometry.Form is vdCircle)
        {
            // For a circular outline, the workspace gets a diameter dimension, and the slope top
            // is measured across along the same line. The slope top is cast to a polyline here.
            CreateDimension((vdCircle)ActualBaugrube.Geometry.Workspace, bemassungLayer, scale);

            CreateDimension(
                (vdPolyline)ActualBaugrube.Geometry.BoeschungsKopf,
                (vdCircle)ActualBaugrube.Geometry.Workspace,
                bemassungLayer, scale);
        }

        if (ActualBaugrube.Geometry.Form is vdPolyline)
        {
            vdPolyline baugrubenPolyline = (vdPolyline)ActualBaugrube.Geometry.Workspace;
            vdPolyline boeschungsKopfPolyline = (vdPolyline)ActualBaugrube.Geometry.BoeschungsKopf;

            CreateDimensions(baugrubenPolyline, bemassungLayer, scale, false);
            // The workspace is labelled on one side and the slope top on the other. Corner
            // filtering is used when the slope top has more than three vertices more than the
            // workspace.
            CreateDimensions(boeschungsKopfPolyline, bemassungLayer, scale, true, boeschungsKopfPolyline.VertexList.Count - baugrubenPolyline.VertexList.Count > 3);
        }

        // The undo group opened here and undone at the end reverts the view, the boundary lines,
        // the colours and the layer visibility. The dimensions were added before the group, so
        // they stay and are hidden by freezing their layer.
        _vdDocument.UndoHistory.StoreUndoGroup(true);

        // The render mode is remembered so a rendered view can be restored after the wireframe
        // snapshot.
        vdRender.Mode renderMode = _vdDocument.RenderMode;
        vdCommandAction.View3D_Wire2d(_vdDocument);

        if (ActualBaugrube.Geometry.TempDGM != null)
        {
            GenerateBoundary();
        }

        ShowOnlyBaugrube();
        _vdDocument.Palette.Background = Color.White;
        _vdDocument.Palette.Forground = Color.Black;

        // The view is built from the model layout before the image is taken, and the model is set
        // back from it afterwards.
        vdView actualView = new(_vdDocument, "ActualView");
        _vdDocument.Views.AddItem(actualView);
        actualView.SetFromLayout(_vdDocument.Model);
        Bitmap actualViewImage = VdTools.SaveView(_vdDocument, "VISW", null);

        _vdDocument.Model.SetFromView(actualView);
        if (renderMode != vdRender.Mode.Wire2d)
        {
            vdCommandAction.View3D_Render(_vdDocument);
        }

        _vdDocument.UndoHistory.StoreUndoGroup(false);
        _vdDocument.UndoHistory.Undo();
      
        VdTools.FreezeLayer(ActualBaugrube.Layers.Bemassung, _vdDocument, on: true);

        //create pdf
        MeasurementCertPDF metorialWorkProtocol = new("Messurkunde", ActualBaugrube, actualViewImage);
        metorialWorkProtocol.GenerateDocument(baustelle, gewerk);
        metorialWorkProtocol.SaveFile(Path.Combine(_tempDir, ActualBaugrube.Name + ".pdf"));
       
        //create dxf
        _vdDocument.FileProperties.ExternalFileVersion = "DXF2010";
        return _vdDocument.ExportToFile(Path.Combine(_tempDir, ActualBaugrube.Name + ".dxf"));
    }

    /// <summary>
    /// Draws red lines on the temp layer. They come from two sets of line pieces: those
    /// FindLinesWithinDGM returns for the slope top against the upper model, and those for the
    /// upper model's border against the lower model. A piece is drawn only if it has at least two
    /// vertices and AddNewLayer reports success.
    /// </summary>
    private void GenerateBoundary()
    {
        // The as cast yields null if the slope top is not a polyline.
        vdPolyline holeBorder = ActualBaugrube.Geometry.BoeschungsKopf as vdPolyline;

        //find hole border
        List<Vertexes> foundLines = ActualBaugrube.Geometry.UpperDGM.FindLinesWithinDGM(holeBorder, 10);

        // The border is created on demand, as in SetUpperDGM, and read as point indices into the
        // terrain's point list.
        if (ActualBaugrube.Geometry.UpperDGM.MelbeVik.Rand.Count == 0)
        {
            ActualBaugrube.Geometry.UpperDGM.MelbeVik.RandSetzen();
        }

        Vertexes vertexes = [];

        for (int i = 0; i < ActualBaugrube.Geometry.UpperDGM.MelbeVik.Rand.Count; i++)
        {
            CL_melbeVik_Punkt point = ActualBaugrube.Geometry.UpperDGM.MelbeVik.Punkte[ActualBaugrube.Geometry.UpperDGM.MelbeVik.Rand[i]];
            vertexes.Add(VdTools.NewGPoint(point.Koordinaten));
        }

        vdPolyline widePolyline = new(_vdDocument, vertexes);
        foundLines.AddRange(ActualBaugrube.Geometry.LowerDGM.FindLinesWithinDGM(widePolyline, 10));


        //create polylines
        foreach (Vertexes vertexList in foundLines)
        {
            if (vertexList.Count > 1 && VdTools.AddNewLayer(ActualBaugrube.Layers.Temp, _vdDocument))
            {
                vdPolyline polyline = new(_vdDocument, vertexList);

                polyline.Layer = _vdDocument.Layers.FindName(ActualBaugrube.Layers.Temp);
                polyline.PenColor = new vdColor(Color.Red);
                polyline.LineWeight = VdConstLineWeight.LW_100;

                _vdDocument.ActiveLayOut.Entities.AddItem(polyline);
            }
        }
    }

    //create a diameter dimension for a circle
    private void CreateDimension(vdCircle circle, vdLayer layer, double scale)
    {
        // Divide(2) yields two points on the circle, which become the ends of the measured line.
        // The line is placed through the centre, with two decimals and a background mask behind
        // the text.
        gPoints points = circle.Divide(2);

        vdDimension dimension = new(_vdDocument);
        dimension.ReferenceObj = circle;
        dimension.DefPoint1 = points[0];
        dimension.DefPoint2 = points[1];
        dimension.LinePosition = circle.Center;

        dimension.DecimalPrecision = 2;

        dimension.LineWeight = VdConstLineWeight.LW_0;
        dimension.TextHeight = scale;
        dimension.ArrowSize = scale;

        dimension.Layer = layer;
        dimension.PenColor.ByLayer = true;

        dimension.TextBackGroundMask = true;
        dimension.TextBackGroundMaskColor = new vdColor(vdColor.ColorType.vdColorBackground);

        _vdDocument.ActiveLayOut.Entities.AddItem(dimension);
    }

    //create a dimension across a polyline, aligned with a circle
    private void CreateDimension(vdPolyline polyline, vdCircle circle, vdLayer layer, double scale)
    {
        // The two circle points are projected onto the slope top polyline, and the line is placed
        // halfway between the projected points, so the slope top is measured across in the same
        // direction as the circle.
        gPoints points = circle.Divide(2);

        vdDimension dimension = new(_vdDocument);
        dimension.ReferenceObj = polyline;
        dimension.DefPoint1 = polyline.getClosestPointTo(points[0]);
        dimension.DefPoint2 = polyline.getClosestPointTo(points[1]);
        dimension.LinePosition = (dimension.DefPoint1 + dimension.DefPoint2) / 2;

        dimension.DecimalPrecision = 2;

        dimension.LineWeight = VdConstLineWeight.LW_0;
        dimension.TextHeight = scale;
        dimension.ArrowSize = scale;

        dimension.Layer = layer;
        dimension.PenColor.ByLayer = true;

        dimension.TextBackGroundMask = true;
        dimension.TextBackGroundMaskColor = new vdColor(vdColor.ColorType.vdColorBackground);
        dimension.TextStyle.Bold = false;

        _vdDocument.ActiveLayOut.Entities.AddItem(dimension);
    }

    //create a dimension for a polyline
    private void CreateDimensions(vdPolyline polyline, vdLayer layer, double scale, bool over, bool analyse = false)
    {
        // Creates one aligned dimension per edge, including the closing edge from the last point
        // back to the first. Coordinates are rounded to three decimals first.
        PolyLine3D points = VdTools.GetPolyLine3DFromEntity(polyline);
        foreach (Point3D point in points)
        {
            point.X = Math.Round(point.X, 3);
            point.Y = Math.Round(point.Y, 3);
            point.Z = Math.Round(point.Z, 3);
        }

        // With analyse, a vertex is kept only where the incoming and outgoing directions differ by
        // more than 20. For example, 100 and 130 keep it, and 100 and 110 drop it. The difference
        // is not wrapped, so 395 and 5 give 390 and the vertex is kept.
        if (analyse)
        {
            PolyLine3D tempPolyline = [];
            for (int i = 0; i < points.Count; i++)
            {
                int prevIndex = i - 1;
                if (i == 0)
                {
                    prevIndex = points.Count - 1;
                }

                int nextIndex = i + 1;
                if (nextIndex == points.Count)
                {
                    nextIndex = 0;
                }

                double firstAngle = aldenorGeo.Richtungswinkel(points[prevIndex], points[i]);
                double angleChange = Math.Abs(aldenorGeo.Richtungswinkel(points[i], points[nextIndex]) - firstAngle);
                if (angleChange > 20)
                {
                    tempPolyline.Add(points[i]);
                }
            }
            // If no vertex passes the filter, no dimensions are created. With a single point, the
            // only edge starts and ends at that point.
            points = tempPolyline;
        }

        for (int i = 0; i < points.Count; i++)
        {
            Point3D start = points[i];

            int nextIndex = i + 1;
            if (nextIndex == points.Count)
            {
                nextIndex = 0;
            }

            Point3D end = points[nextIndex];

            vdDimension dimension = new(_vdDocument);

            dimension.ReferenceObj = polyline;
            // Only the text is shown; the dimension line and the extension lines stay hidden.
            dimension.LineIsInvisible = true;
            dimension.ExtLineVisible = false;

            dimension.DecimalPrecision = 2;

            dimension.LineWeight = VdConstLineWeight.LW_0;
            dimension.TextHeight = scale;
            dimension.ArrowSize = scale;

            dimension.Layer = layer;
            dimension.PenColor.ByLayer = true;

            dimension.TextBackGroundMask = true;
            dimension.TextBackGroundMaskColor = new vdColor(vdColor.ColorType.vdColorBackground);

            dimension.DefPoint1 = new gPoint(start.X, start.Y, start.Z);
            dimension.DefPoint2 = new gPoint(end.X, end.Y, end.Z);

            // The label is moved away from the edge by a distance based on the text height plus
            // the text gap.
            dimension.LinePosition = SetTextPosition(start, end, dimension.TextHeight + dimension.TextDist, over);

            _vdDocument.ActiveLayOut.Entities.AddItem(dimension);
        }
    }

    /// <summary>
    /// Returns the edge midpoint moved along a normal by half or one and a half text box heights.
    /// over selects the normal (-y, x) instead of (y, -x). The factor depends on over and on
    /// whether the direction angle is below 200. For example, edge (0,0)→(10,0) with height 2 and
    /// over true gives (5,1) or (5,3).
    /// </summary>
    private gPoint SetTextPosition(Point3D start, Point3D end, double textBoxHeight, bool over)
    {
        Vector richtungsVektor = new(end.X - start.X, end.Y - start.Y, end.Z - start.Z);
        richtungsVektor.Normalize();

        Vector senkrechtVektorAuswaerts = over ? new(-1 * richtungsVektor.y, richtungsVektor.x, richtungsVektor.z) : new(richtungsVektor.y, -1 * richtungsVektor.x, richtungsVektor.z);

        double angle = aldenorGeo.Richtungswinkel(richtungsVektor.x, richtungsVektor.y);
        Vector move;

        if (over)
        {
            if (angle < 200)
            {
                move = senkrechtVektorAuswaerts * (textBoxHeight * 0.5);
            }
            else
            {
                move = senkrechtVektorAuswaerts * (textBoxHeight * 1.5);
            }
        }
        else
        {
            if (angle < 200)
            {
                move = senkrechtVektorAuswaerts * (textBoxHeight * 1.5);
            }
            else
            {
                move = senkrechtVektorAuswaerts * (textBoxHeight * 0.5);
            }
        }

        return new gPoint()
        {
            x = 0.5 * (start.X + end.X) + move.x,
            y = 0.5 * (start.Y + end.Y) + move.y,
            z = 0.5 * (start.Z + end.Z) + move.z
        };
    }

    /// <summary>
    /// Copies the .dat, .lst and result PDF named after the lower model into dir, each under a
    /// fixed prefix, the pit name and a timestamp. It stops at the first missing file and returns
    /// false, and files already copied stay in place. Each timestamp is read separately, so the
    /// copies can differ by a second. Existing targets are overwritten.
    /// </summary>
    public bool CopyREB22Files(string dir)
    {
        string filePath = Path.Combine(_tempDir, ActualBaugrube.Geometry.LowerDGM.Name + ".REB22.dat");

        if (File.Exists(filePath))
        {
            File.Copy(filePath, Path.Combine(dir, "OBMENO_Baugrube_" + ActualBaugrube.Name + "_" + $"{DateTime.Now:yyyy-MM-dd_HH-mm_ss}" + ".dat"), overwrite: true);
        }
        else
        {
            return false;
        }

        filePath = Path.Combine(_tempDir, ActualBaugrube.Geometry.LowerDGM.Name + ".REB22.lst");
        if (File.Exists(filePath))
        {
            File.Copy(filePath, Path.Combine(dir, "OBMENO_Baugrube_" + ActualBaugrube.Name + "_" + $"{DateTime.Now:yyyy-MM-dd_HH-mm_ss}" + ".lst"), overwrite: true);
        }
        else
        {
            return false;
        }

        filePath = Path.Combine(_tempDir, ActualBaugrube.Geometry.LowerDGM.Name + ".REB22_Result.pdf");
        if (File.Exists(filePath))
        {
            File.Copy(filePath, Path.Combine(dir, "OBMENO_Baugrube_" + ActualBaugrube.Name + "_" + $"{DateTime.Now:yyyy-MM-dd_HH-mm_ss}" + ".pdf"), overwrite: true);
        }
        else
        {
            return false;
        }

        return true;
    }

    public bool CopyPDFProtocol(string dir)
    {
        // The PDF, the DXF and the lower model's .dg1 must exist, otherwise false is returned and
        // earlier copies remain. The humus .dg1 is required only if a humus model exists.
        string filePath = Path.Combine(_tempDir, ActualBaugrube.Name + ".pdf");

        if (!File.Exists(filePath))
        {
            return false;
        }

        File.Copy(filePath, Path.Combine(dir, ActualBaugrube.Name + ".pdf"), overwrite: true);
        
        filePath = Path.Combine(_tempDir, ActualBaugrube.Name + ".dxf");

        if (!File.Exists(filePath))
        {
            return false;
        }

        File.Copy(filePath, Path.Combine(dir, ActualBaugrube.Name + ".dxf"), overwrite: true);

        filePath = Path.Combine(_tempDir, ActualBaugrube.Geometry.LowerDGM.Name + ".dg1");

        if (!File.Exists(filePath))
        {
            return false;
        }

        File.Copy(filePath, Path.Combine(dir, ActualBaugrube.Geometry.LowerDGM.Name + ".dg1"), overwrite: true);
      
        filePath = Path.Combine(_tempDir, ActualBaugrube.Geometry.UpperDGM.Name + ".dg1");

        if (File.Exists(filePath))
        {
            File.Copy(filePath, Path.Combine(dir, ActualBaugrube.Geometry.UpperDGM.Name + ".dg1"), overwrite: true);
        }
        else
        {
            // A missing upper .dg1 is exported straight into dir instead of being copied.
            ActualBaugrube.Geometry.UpperDGM.ExportToFile(Path.Combine(dir, ActualBaugrube.Geometry.UpperDGM.Name + ".dg1"), string.Empty);
        }
        

        if (ActualBaugrube.Geometry.HumusDGM != null)
        {
            filePath = Path.Combine(_tempDir, ActualBaugrube.Geometry.HumusDGM.Name + ".dg1");

            if (!File.Exists(filePath))
            {
                return false;
            }

            File.Copy(filePath, Path.Combine(dir, ActualBaugrube.Geometry.HumusDGM.Name + ".dg1"), overwrite: true);
        }

        return true;
    }
    #endregion


    /// <summary>
    /// Removes a figure softly: it is flagged deleted and repainted, not taken out of the entity
    /// list. Null is ignored.
    /// </summary>
    private void DeleteForm(vdFigure figure)
    {
        if (figure != null)
        {
            figure.Invalidate();
            figure.Deleted = true;
        }
    }

    private void DeleteLayer(string name)
    {
        // Undo recording is disabled during the purge so it stays out of the undo history.
        // PushEnable and PopEnable must stay paired.
        _vdDocument.UndoHistory.PushEnable(false);
        VdTools.DeleteAllObjectsOnLayer(name, _vdDocument);
        VdTools.RemoveLayerWithBlocks(_vdDocument.Layers.FindName(name), _vdDocument);
        _vdDocument.UndoHistory.PopEnable();
    }

    /// <summary>
    /// Makes the model layer active, then turns off and freezes every layer not in the list. Listed
    /// layers are not switched on. The form terrain layer is not listed, so it is hidden. "_DGM_"
    /// is five characters, the same prefix the Substring(5) calls drop.
    /// </summary>
    private void ShowOnlyBaugrube()
    {
        _vdDocument.ActiveLayer = _vdDocument.Layers.FindName(ActualBaugrube.Layers.Model);

        foreach (vdLayer layer in _vdDocument.Layers)
        {
            if (layer.Name != ActualBaugrube.Layers.Temp &&
                layer.Name != "_DGM_" + ActualBaugrube.Layers.Temp &&
                layer.Name != ActualBaugrube.Layers.Model &&
                layer.Name != ActualBaugrube.Layers.Bemassung &&
                layer.Name != ActualBaugrube.Layers.Boeschung &&
                layer.Name != ActualBaugrube.Layers.DGMHumus &&
                layer.Name != ActualBaugrube.Layers.DGMOben &&
                layer.Name != ActualBaugrube.Layers.DGMUnten)
            {
                layer.On = false;
                layer.Frozen = true;
            }
        }
    }

    //calculates the biggest distance between the dgm and a point
    private double CalculateOffset(IDGMWrapper dgmWrapper, List<Point3D> points)
    {
        // For each point, writes the nearest terrain point into the reused upperPoint and records
        // the 3D distance, then returns the largest distance. Max throws on an empty list, and
        // SetUpperDGM calls this only when points exist.
        List<double> offsets = [];
        Point3D upperPoint = new();
        foreach (Point3D point in points)
        {
            dgmWrapper.MelbeVik.GetNearestPoint(point, upperPoint);
            offsets.Add(point.Distance3D(upperPoint));
        }
        return offsets.Max();
    }

    /// <summary>
    /// Takes the sums and base areas from Massenbilanz. With the raster on, the sums are rebuilt
    /// from the raster cells. The result surface and the raster are drawn only when their flags are
    /// set. With the parameters set in the public overload, only the Massenbilanz results are used.
    /// </summary>
    private bool CalculateVolumes(CL_melbeVik dgm1, CL_melbeVik dgm2, CL_melbeVik_Parameter_Massen parameter, string layer1, string layer2, out double summeAuftrag, out double summeAbtrag, out double grundflaecheAuftrag, out double grundflaecheAbtrag)
    {
        CL_melbeVik_AufAbtragRaster aufAbtragRaster = null;

        if (!dgm1.Massenbilanz(dgm2, parameter, ref aufAbtragRaster, out summeAuftrag, out summeAbtrag, out grundflaecheAuftrag, out grundflaecheAbtrag))
        {
            return false;
        }

        if (parameter.m_bMitRaster)
        {
            summeAuftrag = 0.0;
            summeAbtrag = 0.0;

            for (int k = 0; k < parameter.m_clGridNet.Count_HY; k++)
            {
                for (int i = 0; i < parameter.m_clGridNet.Count_RX; i++)
                {
                    summeAuftrag += aufAbtragRaster.Auftrag(i, k);
                    summeAbtrag += aufAbtragRaster.Abtrag(i, k);
                }
            }
        }

        //draw result dgm
        if (parameter.m_bDrawAufAbtrag)
        {
            IDGMWrapper resultDgm = new DGMWrapper(_vdDocument, _tempDir);
            // The result surface is loaded from the second model's point file and drawn. The .dg3
            // file is deleted afterwards unless m_bCreateDG3 is set.
            if (resultDgm.LoadDG3(dgm2.FileName_Pkt))
            {
                resultDgm.DrawDG3(layer1, layer1);
            }

            if (!parameter.m_bCreateDG3 && File.Exists(resultDgm.MelbeVik.FileName_Dg3))
            {
                File.Delete(resultDgm.MelbeVik.FileName_Dg3);
            }
        }

        // now plot the cutting/filling raster
        if (parameter.m_bMitRaster && parameter.m_bDrawRaster)
        {
            DrawFlatGridNet(dgm1.BaseName, parameter.m_clGridNet, 9041, 9042, parameter.m_dTextHoehe, layer2);

            Point3D point0 = parameter.m_clGridNet.PunktKoordinaten(0, 0);
            Point3D point1 = parameter.m_clGridNet.PunktKoordinaten(1, 0);
            // The grid's direction in radians comes from its first two points and is used as the
            // label angle.
            double winkelArt = Math.Atan2(point1.Y - point0.Y, point1.X - point0.X);

            System.Drawing.Color auftragFarbe = System.Drawing.Color.Green;
            System.Drawing.Color abtragFarbe = System.Drawing.Color.Red;
            // Darker colours are used only when rendering and when the cut/fill surface is also
            // drawn.
            if (_vdDocument.RenderMode == vdRender.Mode.Render)
            {
                if (parameter.m_bDrawAufAbtrag)
                {
                    auftragFarbe = System.Drawing.Color.DarkGreen;
                    abtragFarbe = System.Drawing.Color.DarkRed;
                }
            }

            for (int k = 0; k < parameter.m_clGridNet.Count_HY; k++)
            {
                for (int i = 0; i < parameter.m_clGridNet.Count_RX; i++)
                {
                    Point3D gpPos0 = parameter.m_clGridNet.PunktKoordinaten(i, k + 1);
                    Point3D gpPos1 = parameter.m_clGridNet.PunktKoordinaten(i, k + 0);
                    // The two labels are pulled toward each other along the row direction. For
                    // example, with rows 5 apart, a step of 5 and text height 0.4, dDeltaY is 0.2,
                    // so the fill label sits 0.2 inside the upper row and the cut label 0.2 inside
                    // the lower one.
                    double dDeltaX = ((gpPos0.X - gpPos1.X) / parameter.m_clGridNet.Step_RX) * parameter.m_dTextHoehe / 2.0;
                    double dDeltaY = ((gpPos0.Y - gpPos1.Y) / parameter.m_clGridNet.Step_HY) * parameter.m_dTextHoehe / 2.0;
                    gpPos0.X -= dDeltaX; gpPos0.Y -= dDeltaY;
                    gpPos1.X += dDeltaX; gpPos1.Y += dDeltaY;

                    // Values are rounded to three decimals, and a cell side that rounds to zero
                    // gets no label.
                    double dAuftrag = Math.Round(aufAbtragRaster.Auftrag(i, k), 3);
                    double dAbtrag = Math.Round(aufAbtragRaster.Abtrag(i, k), 3);

                    // plot Auftrag if not zero
                    if (dAuftrag != 0)
                    {
                        string text = string.Format(CultureInfo.InvariantCulture, " {0:F3}", dAuftrag);
                        VdTools.CreateMText(_vdDocument, gpPos0, text, ETextAusrichtung.OLINKS, parameter.m_dTextHoehe, winkelArt, string.Empty, layer2, auftragFarbe, new XData("CYNETO_DGM_AACHEN_VDRAW", dgm1.BaseName, 9042));
                    }

                    if (dAbtrag != 0)
                    {
                        string text = string.Format(CultureInfo.InvariantCulture, " {0:F3}", dAbtrag);
                        VdTools.CreateMText(_vdDocument, gpPos1, text, ETextAusrichtung.ULINKS, parameter.m_dTextHoehe, winkelArt, string.Empty, layer2, abtragFarbe, new XData("CYNETO_DGM_AACHEN_VDRAW", dgm1.BaseName, 9042));
                    }
                } // for all RX
            } // for all HY
        }

        return true;
    }

    /// <summary>
    /// Draws Count_HY + 1 lines along RX and Count_RX + 1 lines along HY. It then labels each cell
    /// "ix/iy", counted from 1, at the cell centre, unless textHeight is zero or less. For example,
    /// a 3 × 2 grid gives 3 + 4 lines and labels 1/1 to 3/2. XData is attached only for positive
    /// ids.
    /// </summary>
    private void DrawFlatGridNet(string baseName, aldenorGridNet gridNet, int gridId, int textId, double textHeight, string layer)
    {
        XData gridXData = null;

        if (gridId > 0)
        {
            gridXData = new XData("CYNETO_DGM_AACHEN_VDRAW", baseName, gridId);
        }

        for (int iy = 0; iy <= gridNet.Count_HY; ++iy)
        {
            VdTools.CreatePolyline3D(_vdDocument, gridNet.PunktKoordinaten(0, iy), gridNet.PunktKoordinaten(gridNet.Count_RX, iy), layer, 256, "ByLayer", 1.0, gridXData);
        }

        for (int ix = 0; ix <= gridNet.Count_RX; ++ix)
        {
            VdTools.CreatePolyline3D(_vdDocument, gridNet.PunktKoordinaten(ix, 0), gridNet.PunktKoordinaten(ix, gridNet.Count_HY), layer, 256, "ByLayer", 1.0, gridXData);
        }

        if (textHeight <= 0.0)
        {
            return;
        }

        Point3D gp0 = gridNet.PunktKoordinaten(0, 0);
        Point3D gp1 = gridNet.PunktKoordinaten(1, 0);
        double textWinkel = Math.Atan2(gp1.Y - gp0.Y, gp1.X - gp0.X);

        XData textXData = textId <= 0 ? null : new XData("CYNETO_DGM_AACHEN_VDRAW", baseName, textId);

        for (int iy = 0; iy < gridNet.Count_HY; ++iy)
        {
            for (int ix = 0; ix < gridNet.Count_RX; ++ix)
            {
                Point3D gpText = gridNet.PunktKoordinaten(ix, iy);
                Point3D gpPos = gridNet.PunktKoordinaten(ix + 1, iy + 1);
                // The centre is taken between opposite cell corners in x and y only; z stays that
                // of the lower corner.
                gpText.X = 0.5 * (gpText.X + gpPos.X);
                gpText.Y = 0.5 * (gpText.Y + gpPos.Y);
                
                string text = $"{ix + 1}/{iy + 1}";
                VdTools.CreateMText(_vdDocument, gpText, text, ETextAusrichtung.ZENTRIERT, textHeight, textWinkel, string.Empty, layer, 6, textXData);
            }
        }
    }
}
