/*
 * Bridges a CL_melbeVik model (MelbeVik) and a VectorDraw vdDocument. Selected drawing entities
 * are saved to a temp .koo file and triangulated, or a model is reloaded from tagged drawing
 * entities or from .dg1, .dg4x, .dxf, .reb or .xml files; the model is then drawn and edited
 * interactively. Each entity drawn here carries one XData name plus a base name and a numeric ID,
 * and loading, dropping and selecting find entities by these tags. _dgmInfo holds layer names and
 * display options and the loaders replace it. MelbeVik is shared, so every call acts on the DGM
 * loaded or created last.
 */
using aldenor.DGM;
using aldenor.GEO;
using aldenor.TG;
using MeldaVik.Interfaces;
using MeldaVik.Model;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using VectorDraw.Actions;
using VectorDraw.Geometry;
using VectorDraw.Professional.Components;
using VectorDraw.Professional.Constants;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Render;

namespace MeldaVik.Utilities
{
    /// <summary>
    /// Class to manage and handle any actions related to DGMs like 
    /// modifying (adding and removing points to edges etc.), saving and loading to/from drawing or file.
    /// This class is an extension of the <see cref="CL_melbeVik"/> class.
    /// </summary>
    public class DGMWrapper : IDGMWrapper
    {
        #region Private fields
        /// <summary>
        /// The working drawing that DGM entities are drawn into, selected from and deleted from;
        /// dxf import and export open their own vdDocumentComponent instead of using it.
        /// </summary>
        private readonly vdDocument _vdDocument;
        /// <summary>
        /// Directory where SaveSelectedEntities writes the .koo file, and where LoadFromDrawing,
        /// ConvertPolyface and CopyVertically point MelbeVik.FileName_Pkt.
        /// </summary>
        private readonly string _tempDir;
        /// <summary>
        /// Filled by AddEntityToList, which keeps a figure in at most one of the three lists;
        /// AddSelectedPolygons uses only the first entry here as the Rand.
        /// </summary>
        private readonly List<vdFigure> _borderEdgeList;
        /// <summary>
        /// Figures that AddSelectedPolygons turns into BruchkantenPoly polygons.
        /// </summary>
        private readonly List<vdFigure> _breakingEdgeList;
        /// <summary>
        /// Point symbols, vdPoints and other figures whose coordinates AddSelectedPoints adds as
        /// single Punkte, without polygons.
        /// </summary>
        private readonly List<vdFigure> _otherEdgeList;
        /// <summary>
        /// Layer names and display options of the current DGM. CreateAndSaveDGM, CreateLoadedDgm,
        /// LoadFromDrawing, LoadPolyface and Load3DPolyface replace it rather than merge into it,
        /// so the layer methods act on whichever of them ran last.
        /// </summary>
        private DgmInfo _dgmInfo;
        /// <summary>
        /// Lower-case extension of the last LoadFromFile path; CreateLoadedDgm branches on it, so
        /// it is meaningful only after LoadFromFile has run.
        /// </summary>
        private string _extension;
        #endregion

        /// <summary>
        /// A list of names of polyfaces found in .dxf files.
        /// </summary>
        public List<string> FoundPolyfaces { get; } = new List<string>();

        /// <summary>
        /// DGMWrapper constructor creates an instance of DGMWrapper
        /// with specified VectorDraw vdDocument instance.
        /// </summary>
        /// <param name="vdDocument">A VectorDraw vdDocument instance.</param>
        /// <param name="tempDir">Path to temporary directory.</param>
        public DGMWrapper(vdDocument vdDocument, string tempDir)
        {
            _vdDocument = vdDocument;
            _tempDir = tempDir;
            _dgmInfo = new DgmInfo();
            // The property has no setter, so this is the only model instance for the object's
            // lifetime; loads and clears reuse it.
            MelbeVik = new CL_melbeVik();
            _borderEdgeList = new List<vdFigure>();
            _breakingEdgeList = new List<vdFigure>();
            _otherEdgeList = new List<vdFigure>();
        }

        /// <summary>
        /// Get the name of DGM (without file extension).
        /// </summary>
        public string Name => _dgmInfo.Name;

        /// <summary>
        /// Get the <see cref="DgmInfo"/> instance of the drawn DGM.
        /// </summary>
        public DgmInfo Info => _dgmInfo;

        /// <summary>
        /// Returns the maximum height of DGM.
        /// </summary>
        public double MaxHeight => MelbeVik.Z_max;

        /// <summary>
        /// Returns the minimum height of DGM.
        /// </summary>
        public double MinHeight => MelbeVik.Z_min;

        /// <summary>
        /// Checks if DGM has contour lines.
        /// </summary>
        public bool HasContourlines => !string.IsNullOrEmpty(_dgmInfo.Layers.ContourLines);

        /// <summary>
        /// Get all the DGM's nodes as a list of <see cref="gPoint"/> instances.
        /// </summary>
        public List<gPoint> Nodes
        {
            // Builds a new list on each read and skips Punkte whose Beruecksichtigen is false,
            // which DeleteNode sets instead of removing entries; list positions therefore stop
            // matching Punkte indices once a point is hidden.
            get
            {
                var pointList = new List<gPoint>();
                for (var j = 0; j < MelbeVik.Punkte.Count; j++)
                {
                    CL_melbeVik_Punkt p = MelbeVik.Punkte[j];
                    if (!p.Beruecksichtigen) continue;
                    pointList.Add(VdTools.NewGPoint(p.Koordinaten));
                }
                return pointList;
            }
        }

        /// <summary>
        /// Returns the most upper-right and lower-left coordinates of the whole drawn DGM.
        /// </summary>
        public Box BoundingBox { get; private set; }

        /// <summary>
        /// Get the <see cref="CL_melbeVik"/> instance of the loaded or generated DGM.
        /// </summary>
        public CL_melbeVik MelbeVik { get; }
        #region DGM creation and saving

        /// <summary>
        /// Triangulates the selected border edge, breaking lines and
        /// named points to a DGM and draws it in the drawing.
        /// </summary>
        /// <param name="dgmInfo">The <see cref="DgmInfo"/> instance with information about the DGM to create.</param>
        /// <param name="saveDir">Path where to save the DGM file.</param>
        public void CreateAndSaveDGM(DgmInfo dgmInfo, string saveDir)
        {
            // The passed DgmInfo replaces the current one and gets its default layer names before
            // anything is collected or drawn.
            _dgmInfo = dgmInfo;
            _dgmInfo.SetDefaultLayers();

            // Each figure is run through all three specifications. Because AddEntityToList moves a
            // figure between lists, a figure that matches more than one ends in the list of the
            // last matching call; for example, a figure that is both linear and a point object
            // ends in the OtherEdge list.
            for (int i = 0; i < _dgmInfo.Selection.Count; ++i)
            {
                var figure = _dgmInfo.Selection[i];
                // The border edge is skipped here and added once after the loop, so it cannot land
                // in the breaking edge list even though it is linear.
                if (figure.Handle == _dgmInfo.BorderEdge?.Handle) continue;
                if (Specifications.Instance.LinearObjects.IsSatisfied(figure))
                    AddEntityToList(figure, ESelectionType.BreakingEdge);
                // A block reference counts as a point only when IsPointSymbol accepts it against
                // the trimmed m_csDGMMatchPS setting.
                if (Specifications.Instance.BlockRefObjects.IsSatisfied(figure) &&
                    VdTools.IsPointSymbol(_vdDocument, figure.Handle, MelbeVik.Application.m_csDGMMatchPS.Trim()))
                    AddEntityToList(figure, ESelectionType.OtherEdge);
                if (Specifications.Instance.PointObjects.IsSatisfied(figure))
                    AddEntityToList(figure, ESelectionType.OtherEdge);
            }

            if (_dgmInfo.BorderEdge?.Handle != null)
                AddEntityToList(_dgmInfo.BorderEdge, ESelectionType.BorderEdge);

            // The order matters. The entities are first written to the temp .koo file, then
            // Triangulate runs, and Draw runs only when triangulation succeeded, so a failed
            // triangulation draws nothing.
            SaveSelectedEntities();
            if (Triangulate(saveDir))
                Draw();
        }

        /// <summary>
        /// Recreates the DGM after having changed stuff or displayed messed with it.
        /// </summary>
        public void RecreateDGM()
        {
            // The old entities are dropped and the old layers deleted while _dgmInfo still holds
            // their names. Only then are the default names set, since resetting first would make
            // the deletion target the new names.
            DropDgmInDwg();
            DeleteDgmLayers();
            _dgmInfo.SetDefaultLayers();

            // The current model is saved as a .koo file in Paths.TempDirPath and MelbeVik is
            // cleared right after. Triangulate therefore starts from an empty model, and it also
            // saves the new DGM file to Paths.TempDirPath.
            MelbeVik.FileName_Pkt = Path.Combine(MeldaVik.Model.Paths.TempDirPath, _dgmInfo.Name + ".koo");
            MelbeVik.SaveKooBrkRnd();
            MelbeVik.Clear();

            // re-triangulate
            if (Triangulate(MeldaVik.Model.Paths.TempDirPath))
                Draw();
        }

        /// <summary>
        /// Finds all DGMs in drawing.
        /// </summary>
        /// <returns>Returns a <see cref="List{T}"/> of <see cref="DgmVisibility"/> instances.</returns>
        public List<DgmVisibility> FindDGMsInDrawing()
        {
            var dgms = new List<DgmVisibility>();
            // A named temporary selection is filtered by the DGM XData name. It is emptied and
            // removed from the document's Selections on every path, including when filtering
            // throws and an empty list is returned.
            vdSelection dgmSelection = _vdDocument.Selections.Add("SelectDGMs");
            vdFilterObject filter = new vdFilterObject();
            filter.XProperties.AddItem("GETEC_DGM_AACHEN_VDRAW");
            try
            {
                dgmSelection.FilterSelect(filter);
                dgms = GetDgmsOfSelectionSet(dgmSelection);
            }
            catch
            {
                dgms.Clear();
            }
            dgmSelection.RemoveAll();
            _vdDocument.Selections.RemoveItem(dgmSelection);
            return dgms;
        }

        /// <summary>
        /// Checks if DGM with given name already exists.
        /// </summary>
        /// <param name="name">The name to check.</param>
        public bool CheckIfDgmExists(string name)
        {
            // Runs a full FindDGMsInDrawing scan on each call; the name comparison is exact and
            // case-sensitive.
            return FindDGMsInDrawing()
                   .Any(x => x.Name == name);
        }

        /// <summary>
        /// Tries to find the height of a point by iterating through all the DGMs of the drawing.
        /// </summary>
        /// <param name="point">The vdrawing coordinate as a <see cref="gPoint"/> instance.</param>
        /// <param name="height">A reference to a <see cref="double"/> variable where calculated height was stored.</param>
        /// <returns>Returns <c>true</c> of height could be interpolated; otherwise <c>false</c>.</returns>
        public bool FindInterpolationHeightOnAllDGMsForPoint(gPoint point, ref double height)
        {
            // Each visible DGM is loaded into MelbeVik in turn, so afterwards MelbeVik and
            // _dgmInfo hold the last DGM tried, not the one that was current before. The first DGM
            // in selection order that yields a height wins, and the height is read from the Z of
            // the probe point.
            var dgms = FindDGMsInDrawing();
            foreach (var dgmVisibility in dgms)
            {
                // only seek trough visible DGMs!
                if (!dgmVisibility.Visibility) continue;
                LoadFromDrawing(dgmVisibility.Name);
                var dgmIndex = 0;
                var pkt3D = VdTools.NewPoint3D(point);
                // dgmIndex restarts at 0 for every DGM and is handed to InterpolPktHoehe by ref.
                if (!MelbeVik.InterpolPktHoehe(pkt3D, ref dgmIndex)) continue;
                height = pkt3D.Z;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Load information about DGM from drawing.
        /// This information is used to recreate the present DGM.
        /// </summary>
        /// <param name="name">Name of DGM to load.</param>
        /// <returns>Returns <c>true</c> if DGM could be loaded.</returns>
        public bool LoadFromDrawing(string name)
        {
            // A fresh DgmInfo is created before anything else, so even a failed load leaves
            // _dgmInfo without the previous DGM's layer names.
            _dgmInfo = new DgmInfo();
            var locklayer = _vdDocument.LockLayerMethod;
            // The lock method is switched to EnableAddToSelections while selecting, and is
            // restored both on the empty-selection return and in the finally block.
            _vdDocument.LockLayerMethod = vdDocument.LockLayerMethodEnum.EnableAddToSelections;
            // selection of all entities belonging to the selected data base
            vdSelection pSelect = SelectAllEntitiesInDrawing(name);
            // When no tagged entity exists for this name, the selection is dropped and false is
            // returned. MelbeVik keeps its previous content, because Clear below has not run yet.
            if (pSelect.Count == 0)
            {
                _vdDocument.LockLayerMethod = locklayer;
                _vdDocument.Selections.RemoveItem(pSelect);
                return false;
            }
            // Clear empties MelbeVik and derives the MelbeVik.Application flags from the fresh
            // DgmInfo; the loops below switch each flag back on for every part they find.
            Clear();
            try
            {
                #region find drawing entities belonging to DGM

                // Walks backwards so that RemoveAt(i) only shifts entries already visited. Mesh
                // polyfaces (ID 9010) are converted and removed, leaving only edges, points and
                // contours for the second loop. With several meshes, BoundingBox ends up from the
                // last one handled, which is the earliest in selection order.
                for (int i = pSelect.Count - 1; i >= 0; --i)
                {
                    var figure = pSelect[i];
                    var handler = figure.XProperties;
                    if (figure.Deleted || handler == null || !IsDGM(figure, 9010)) continue;
                    var polyface = (vdPolyface)pSelect[i];
                    // A conversion failure returns false at once; the finally block still empties
                    // the selection and restores the lock method.
                    if (ConvertPolyface(polyface) != DGM_Result.OK)
                        return false;

                    pSelect.RemoveAt(i);
                    MelbeVik.Application.m_bDelLayerNetz = true;
                    MelbeVik.Application.m_bShowNetz = true;

                    // Extract Box
                    this.BoundingBox = new Box(polyface.BoundingBox);
                }

                // Overrides the path ConvertPolyface set. A given name gives _tempDir/name; with
                // an empty name and a non-empty FileName_Pkt, the constant name TempDGM is used;
                // otherwise FileName_Pkt stays as it is.
                if (!string.IsNullOrEmpty(name))
                    MelbeVik.FileName_Pkt = Path.Combine(_tempDir, name);
                else if (!string.IsNullOrEmpty(MelbeVik.FileName_Pkt))
                    MelbeVik.FileName_Pkt = Path.Combine(_tempDir, "TempDGM");

                #endregion

                #region load DGM itself

                // Second pass over the entities that are not meshes. Each IsDGM test here also
                // matches the base name, so parts of other DGMs are ignored. When there are
                // several entities of one kind, each repeats the assignment, and the layer name of
                // the last one read is kept.
                for (var i = 0; i < pSelect.Count; ++i)
                {
                    var pKnotItem = pSelect[i];
                    var pKnotItemXProptys = pKnotItem.XProperties;
                    if (pKnotItem.Deleted || pKnotItemXProptys == null) continue;

                    // add border edge
                    if (IsDGM(pKnotItem, 9013, name))
                    {
                        // The border polyline goes to ConvertToRnd as read from the entity. Its
                        // layer becomes the border layer, and finding it turns on both dropping
                        // and drawing of the border.
                        MelbeVik.ConvertToRnd(VdTools.GetPolyLine3DFromEntity(pKnotItem, true), out _);
                        _dgmInfo.Layers.BorderEdge = pKnotItem.Layer.Name;
                        _dgmInfo.ShowBorderEdge = !string.IsNullOrEmpty(_dgmInfo.Layers.BorderEdge);
                        MelbeVik.Application.m_bDelLayerRnd = !string.IsNullOrEmpty(_dgmInfo.Layers.BorderEdge);
                        MelbeVik.Application.m_bShowMitRnd = MelbeVik.Application.m_bDelLayerRnd;
                    }

                    // add breaking line without height; it is drawn and removed with the border
                    // (see DrawBreakingEdges), so its layer is the border layer
                    if (IsDGM(pKnotItem, 9016, name))
                    {
                        MelbeVik.ConvertToBrk(VdTools.GetPolyLine3DFromEntity(pKnotItem, true), out _, true);
                        _dgmInfo.Layers.BorderEdge = pKnotItem.Layer.Name;
                        _dgmInfo.ShowBorderEdge = !string.IsNullOrEmpty(_dgmInfo.Layers.BorderEdge);
                        MelbeVik.Application.m_bDelLayerRnd = !string.IsNullOrEmpty(_dgmInfo.Layers.BorderEdge);
                        MelbeVik.Application.m_bShowMitRnd = MelbeVik.Application.m_bDelLayerRnd;
                    }

                    // add breaking line
                    if (IsDGM(pKnotItem, 9012, name))
                    {
                        MelbeVik.ConvertToBrk(VdTools.GetPolyLine3DFromEntity(pKnotItem, true), out _, false);
                        _dgmInfo.Layers.BreakingEdge = pKnotItem.Layer.Name;
                        _dgmInfo.ShowBreakingEdge = !string.IsNullOrEmpty(_dgmInfo.Layers.BreakingEdge);
                        MelbeVik.Application.m_bDelLayerBrk = !string.IsNullOrEmpty(_dgmInfo.Layers.BreakingEdge);
                        MelbeVik.Application.m_bShowMitBrk = MelbeVik.Application.m_bDelLayerBrk;
                    }

                    // add points
                    if (IsDGM(pKnotItem, 9014, name))
                    {
                        // No Punkte are added here, because the Punkte came from the mesh vertices
                        // in ConvertPolyface. Only the symbol's layer, block name and X scale are
                        // kept, for DrawPoints to reuse.
                        _dgmInfo.Layers.Points = pKnotItem.Layer.Name;
                        _dgmInfo.PointPath = ((vdInsert)pKnotItem).Block.Name;
                        _dgmInfo.ScaleFactor = ((vdInsert)pKnotItem).Xscale;
                        _dgmInfo.ShowPoints = !string.IsNullOrEmpty(_dgmInfo.Layers.Points);
                        MelbeVik.Application.m_bDelLayerPkt = !string.IsNullOrEmpty(_dgmInfo.Layers.Points);
                        MelbeVik.Application.m_bShowMitPunkten = MelbeVik.Application.m_bDelLayerPkt;
                    }

                    // add contour lines
                    if (IsDGM(pKnotItem, 9020, name))
                    {
                        // Contour lines are not read back into the model. Only their layer name is
                        // kept, which makes HasContourlines true.
                        _dgmInfo.Layers.ContourLines = pKnotItem.Layer.Name;
                    }
                }

                #endregion
            }
            finally
            {
                pSelect.RemoveAll();
                _vdDocument.LockLayerMethod = locklayer;
                _vdDocument.Selections.RemoveItem(pSelect);
            }
            return true;
        }

        /// <summary>
        /// Load information about DGM from drawing.
        /// This information is used to recreate the present DGM.
        /// </summary>
        /// <param name="filePath">Path of DGM to load.</param>
        /// <returns>Returns <c>true</c> if DGM could be loaded.</returns>
        public bool LoadFromFile(string filePath)
        {
            bool success = false;
            // The extension is lower-cased before the switch, so .DXF and .dxf both match, and it
            // is kept in _extension for CreateLoadedDgm. Any other extension leaves success false.
            _extension = Path.GetExtension(filePath).ToLower();
            switch (_extension)
            {
                // The .dg1 and .dg4x loaders read from FileName_Pkt, so the path is set before the
                // call; for .reb and .xml the path is passed directly, and FileName_Pkt keeps its
                // old value.
                case ".dg1":
                    MelbeVik.FileName_Pkt = filePath;
                    success = MelbeVik.LoadKomplett(false);
                    break;
                case ".dg4x":
                    MelbeVik.FileName_Pkt = filePath;
                    success = MelbeVik.Load_Dg4xFile();
                    break;
                case ".dxf":
                    // The dxf file is opened into a separate document component, so nothing is
                    // added to the working drawing.
                    var work = new vdDocumentComponent(new System.ComponentModel.Container());
                    if (!work.Document.Open(filePath)) break;
                    // FoundPolyfaces is refreshed only when at least one name is found; otherwise
                    // it keeps the names from the previous dxf load.
                    var polyfaces = VdTools.FindPolyfaces(work.Document);
                    if (polyfaces.Count <= 0) break;
                    FoundPolyfaces.Clear();
                    FoundPolyfaces.AddRange(polyfaces);
                    // Only the first name is tried. LoadPolyface looks for vdPolyface entities on
                    // a layer of that name, and if that fails, Load3DPolyface reads vd3DFace
                    // entities on the same layer.
                    success = LoadPolyface(polyfaces[0], work.Document);
                    if (!success)
                        success = Load3DPolyface(polyfaces[0], work.Document);
                    if (!success) break;
                    // FileName_Pkt is set only after a successful load, so a failed dxf load does
                    // not change where later saves go.
                    MelbeVik.FileName_Pkt = filePath;
                    break;
                case ".reb":
                    success = MelbeVik.Load_REBfile(filePath, string.Empty, string.Empty);
                    break;
                case ".xml":
                    success = MelbeVik.Load_LandXML(filePath, 0);
                    break;
            }

            return success;
        }

        /// <summary>
        /// Reload information about DGM from .dxf file.
        /// This information is used to recreate the present DGM.
        /// </summary>
        /// <param name="filePath">Path of DGM to load.</param>
        /// <param name="name">Name of DGM to load.</param>
        /// <returns>Returns <c>true</c> if DGM could be loaded.</returns>
        public bool LoadPolyfaceFromDxfFile(string filePath, string name)
        {
            var success = false;
            var work = new vdDocumentComponent(new System.ComponentModel.Container());
            // Uses the same polyface and 3D face fallback as the dxf case of LoadFromFile, but for
            // a layer name chosen by the caller, such as one of FoundPolyfaces. FileName_Pkt and
            // FoundPolyfaces are not touched here.
            if (work.Document.Open(filePath))
            {
                success = LoadPolyface(name, work.Document);
                if (!success)
                    success = Load3DPolyface(name, work.Document);
            }
            return success;
        }

        /// <summary>
        /// Recreates a DGM loaded from .reb or .dg4x file.
        /// </summary>
        /// <param name="dgmInfo">The <see cref="DgmInfo"/> instance with information about the DGM.</param>
        public void CreateLoadedDgm(DgmInfo dgmInfo)
        {
            _dgmInfo = dgmInfo;
            _dgmInfo.SetDefaultLayers();

            // _extension comes from the last LoadFromFile call. Without one, or for any extension
            // other than .dg4x, the standard Draw runs.
            switch (_extension)
            {
                // For .dg4x the grid net is drawn as a quad mesh on the dynamic DGM layer, and
                // then DynDGM_ConvertDg4xToDg1 runs. Draw is not called in this branch, so no
                // edges, border or point symbols are drawn.
                case ".dg4x":
                    _dgmInfo.Layers.SetDynDGMLayer();
                    DrawGridNet(MelbeVik.DynDgmGrid, _dgmInfo.Layers.Main, true);
                    MelbeVik.DynDGM_ConvertDg4xToDg1();
                    break;
                default:
                    // Standard procedure
                    Draw();
                    break;
            }
        }

        /// <summary>
        /// Exports present DGM to different file formats.
        /// Currently supported formats: .dg1, .xml (LandXML), .reb, .dxf
        /// </summary>
        /// <param name="path">Path to save file</param>
        /// <param name="version">Version of file format (in case of .dxf only)</param>
        /// <returns>Returns <c>true</c> if successful; otherwise <c>false</c></returns>
        public bool ExportToFile(string path, string version)
        {
            bool success = false;

            // Dispatch is on the lower-cased extension, and any other extension returns false
            // without writing. version is only used for .dxf.
            string extension = Path.GetExtension(path).ToLower();
            switch (extension)
            {
                case ".dg1":
                    // SaveDgmToFile writes to FileName_Pkt, so the export path is stored there
                    // first, and it stays set after the export.
                    MelbeVik.FileName_Pkt = path;
                    success = MelbeVik.SaveDgmToFile() == DGM_Result.OK;
                    break;
                case ".xml":
                    success = MelbeVik.ExportToLandXML(path);
                    break;
                case ".reb":
                    success = MelbeVik.ExportToREBfile(path);
                    break;
                case ".dxf":
                    success = ExportToDxf(path, version);
                    break;
            }

            return success;
        }

        /// <summary>
        /// Exports present dgm to .dxf format
        /// </summary>
        /// <param name="path">Path to DGM</param>
        /// <param name="version">Version of .dxf file format</param>
        /// <returns>Returns <c>true</c> if successful; otherwise <c>false</c></returns>
        private bool ExportToDxf(string path, string version)
        {
            // The entities on the DGM layers are merged into a new, separate document, which is
            // saved only when MergeSelection succeeds. The working drawing only gets its lock
            // method restored and its temporary selection removed.
            vdDocumentComponent vdDocumentComp = new vdDocumentComponent(new System.ComponentModel.Container());
            vdSelection dgmSelection;
            var locklayer = _vdDocument.LockLayerMethod;
            _vdDocument.LockLayerMethod = vdDocument.LockLayerMethodEnum.EnableAddToSelections;
            dgmSelection = _vdDocument.Selections.Add("tmpDGM");
            dgmSelection.RemoveAll();
            AddDgmToSelection(ref dgmSelection);
            var success = vdDocumentComp.Document.MergeSelection(dgmSelection);
            if (success)
            {
                VdTools.SaveDocument(vdDocumentComp.Document, path, version);
            }
            _vdDocument.LockLayerMethod = locklayer;
            _vdDocument.Selections.RemoveItem(dgmSelection);
            return success;
        }

        /// <summary>
        /// Freezes (all layers of) the drawn DGM in the drawing.
        /// </summary>
        /// <param name="on">If set to <c>true</c>, freezes<br/>
        /// If set to <c>false</c>, unfreezes DGM.</param>
        public void FreezeAllLayers(bool on)
        {
            // Only layers whose name is set in _dgmInfo are touched, so parts that were never
            // drawn, or whose names were cleared, are skipped.
            if (!string.IsNullOrEmpty(_dgmInfo.Layers.Main))
                VdTools.FreezeLayer(_dgmInfo.Layers.Main, _vdDocument, on);
            if (!string.IsNullOrEmpty(_dgmInfo.Layers.BreakingEdge))
                VdTools.FreezeLayer(_dgmInfo.Layers.BreakingEdge, _vdDocument, on);
            if (!string.IsNullOrEmpty(_dgmInfo.Layers.BorderEdge))
                VdTools.FreezeLayer(_dgmInfo.Layers.BorderEdge, _vdDocument, on);
            if (!string.IsNullOrEmpty(_dgmInfo.Layers.Points))
                VdTools.FreezeLayer(_dgmInfo.Layers.Points, _vdDocument, on);
            if (!string.IsNullOrEmpty(_dgmInfo.Layers.ContourLines))
                VdTools.FreezeLayer(_dgmInfo.Layers.ContourLines, _vdDocument, on);
        }

        /// <summary>
        /// Highlights all layers of DGM in drawing.
        /// </summary>
        /// <param name="on">If set to <c>true</c>, highlights layers with entities belonging to DGM;<br/>
        /// If set to <c>false</c>, deletes highlighting.</param>
        public void HighlightDgm(bool on)
        {
            if (_dgmInfo == null) return;
            // Undo recording is suspended while the highlight flags change, so they do not become
            // undo steps; PushEnable and PopEnable must stay paired.
            _vdDocument.UndoHistory.PushEnable(false);

            foreach (vdLayer layer in _vdDocument.Layers)
            {
                // Only the mesh, border and breaking edge layers are affected, so point symbols
                // and contour lines keep their look. Every figure on those layers is affected,
                // including figures of other DGMs that share the layer.
                if (layer.Name != _dgmInfo.Layers.Main && layer.Name != _dgmInfo.Layers.BorderEdge &&
                    layer.Name != _dgmInfo.Layers.BreakingEdge) continue;
                foreach (vdFigure figure in layer.GetReferenceObjects())
                {
                    figure.HighLight = on;
                    figure.Invalidate();
                }
            }

            _vdDocument.UndoHistory.PopEnable();
        }
        #endregion

        #region Editing
        #region Triangles

        /// <summary>
        /// Triangle editing - change triangles without recalculating height.
        /// </summary>
        /// <param name="autoRedraw">If set to <c>true</c> automatically redraw triangles.</param>
        /// <param name="noConfirmation">If set to <cref>true</cref> work without confirmation.</param>
        /// <param name="regenDGM">Regenerate the drawn DGM after changing triangles.</param>
        /// <param name="prompt1">Message displayed when user picks a point inside a triangle.</param>
        /// <param name="prompt2">Message displayed when user picks a point in neighbouring triangle.</param>
        /// <param name="prompt3">Message displayed when an error in triangle changing occurs.</param>
        /// <remarks>The functions checks if the actual DGM is loaded, loads it if necessary and changes triangles with or without confirmation.
        /// </remarks>
        /// <returns><c>true</c> if triangles have been changed; otherwise <c>false</c>.</returns>
        public bool ChangeTriangles(bool autoRedraw, bool noConfirmation, bool regenDGM, string prompt1, string prompt2,
            string prompt3)
        {
            // The current plot parameters are saved first and restored after EditTriangles
            // returns, whatever its result. With regenDGM set, GrDraw drops and redraws the whole
            // DGM before the user starts picking.
            MelbeVik.Application.SaveCurrentPlotParameter();
            if (regenDGM)
                GrDraw(CL_melbeVik_App.Defaults.EditColor, false, regenDGM);
            bool success = EditTriangles(autoRedraw, noConfirmation, regenDGM, prompt1, prompt2, prompt3);
            MelbeVik.Application.RestoreSavedPlotParameter();
            return success;
        }

        /// <summary>
        /// Removes triangles from DGM.
        /// </summary>
        /// <param name="autoRedraw">If set to <c>true</c> automatically redraw triangles.</param>
        /// <param name="noConfirmation">If set to <cref>true</cref> work without confirmation.</param>
        /// <param name="regenDGM">Regenerate the drawn DGM after changing triangles.</param>
        /// <param name="eDeleteTriangles">Triangle deleting method as <see cref="EDeleteTriangles"/> enumeration:<br/>
        /// <see cref="EDeleteTriangles.ByPoint"/>: Triangles are deleted by selection point inside a triangle,<br/>
        /// <see cref="EDeleteTriangles.ByLine"/>: Tiangles are deleted by selection two points creating a line,<br/>
        /// <see cref="EDeleteTriangles.ByPointOrLine"/>: Triangles are deleted either by point method or line method depending on user input
        /// </param>
        /// <param name="prompt1">Message displayed when deleting triangles point by point.</param>
        /// <param name="prompt2">Message displayed when deleting triangles by line method.</param>
        /// <param name="prompt3">Message displayed when deleting triangles in general.</param>
        /// <remarks>The functions checks if the actual DGM is loaded, loads it if necessary and deletes triangles with or without confirmation.
        /// </remarks>
        /// <returns><c>true</c> if triangles have been deleted; otherwise <c>false</c>.</returns>
        public bool RemoveTriangles(bool autoRedraw, bool noConfirmation, bool regenDGM, EDeleteTriangles eDeleteTriangles, string prompt1, string prompt2,
            string prompt3)
        {
            // Works like ChangeTriangles: it saves the plot parameters, optionally redraws the
            // whole DGM, runs DeleteTriangles and then restores the parameters.
            MelbeVik.Application.SaveCurrentPlotParameter();
            if (regenDGM)
                GrDraw(CL_melbeVik_App.Defaults.EditColor, false, regenDGM);
            bool success = DeleteTriangles(autoRedraw, noConfirmation, regenDGM, eDeleteTriangles, prompt1, prompt2, prompt3);
            MelbeVik.Application.RestoreSavedPlotParameter();
            return success;
        }
        #endregion

        #region Points
        /// <summary>
        /// Deletes single point on display with automatically editing triangles to preserve valid DGM
        /// </summary>
        /// <param name="node">The point to delete</param>
        /// <returns>Returns <c>true</c> if node has been removed successfully; otherwise <c>false</c></returns>
        public bool DeleteNode(gPoint node)
        {
            bool delete = false;

            // if DGM has only one triangle, it is not possible to delete a point, because a DGM needs at least three points for a triangle.
            if (MelbeVik.Dreiecke.Count == 1) return false;

            // Every Punkte entry equal to the node is handled, not just the first. A hit is only
            // flagged with Beruecksichtigen false, so index j stays valid while DeletePunkt(j)
            // strips it from each Bruchkanten polygon and from Rand.
            for (var j = 0; j < MelbeVik.Punkte.Count; j++)
            {
                // The match goes through Point3D.Equals on the full 3D coordinates, with the node
                // converted by VdTools.NewPoint3D.
                if (MelbeVik.Punkte[j].Koordinaten.Equals(VdTools.NewPoint3D(node)))
                {
                    //get rid of the point itself. Make it unusable 
                    MelbeVik.Punkte[j].Beruecksichtigen = false;

                    //Get all Pointsdependencies of Breaklines by index and get rid of them as well
                    for (var i = 0; i < MelbeVik.Bruchkanten.Count; i++)
                    {
                        MelbeVik.Bruchkanten[i].DeletePunkt(j);
                    }

                    MelbeVik.Rand.DeletePunkt(j);

                    delete = true;
                }
            }

            if (delete)
            {
                // KomprimiereDGM(false) runs once, after the loop, and only when at least one
                // point was flagged; with no match nothing changes and false is returned.
                MelbeVik.KomprimiereDGM(false);
                return true;
            }
            return false;
        }
        #endregion

        #region Contour lines and offset

        /// <summary>
        /// Calculates and draws the contour lines of the DGM.
        /// </summary>
        /// <param name="color">Color of the contour lines.</param>
        /// <param name="interval">Height interval between two contour lines.</param>
        public void CreateContourLines(Color color, double interval)
        {
            // Contours is cleared, the contour layer name is prepared, and InitContourStyles adds
            // one style per interval step. Since InitContourStyles also sets ContourDefinitionType
            // to Constant, this call takes the Constant branch.
            MelbeVik.Application.Contours.Clear();
            PrepareContourLayerName();
            InitContourStyles(color, interval);
            var contours = MelbeVik.Application.Contours;
            switch (contours.ContourDefinitionType)
            {
                case E_ContourDefType.Constant:
                    // Each height is rounded to 6 decimals after adding Step, so repeated addition
                    // does not carry binary rounding error past MaxContour. Example: MinContour
                    // 100 and Step 0.1 give 100.1, 100.2, 100.3 and so on, with MaxContour itself
                    // included.
                    for (var height = contours.MinContour; height <= contours.MaxContour; height = Math.Round(height + contours.Step, 6))
                    {
                        MelbeVik.IsolinienBerechnen(height);
                        // A height that yields no segments is skipped without drawing; the loop
                        // stops early only when DrawContourLines returns false.
                        if (MelbeVik.ContourLines.Count != 0 && !DrawContourLines(height, contours)) break;
                    }
                    break;
                case E_ContourDefType.Individual:
                case E_ContourDefType.Variable:
                    // For Individual and Variable definitions, contours[i].Step holds the height
                    // of entry i itself.
                    for (var i = 0; i < contours.Count; i++)
                    {
                        var height = contours[i].Step;
                        MelbeVik.IsolinienBerechnen(height);
                        if (MelbeVik.ContourLines.Count > 0 && !DrawContourLines(height, contours)) break;
                        // Variable definitions also draw intermediate heights from entry i up to,
                        // but not including, entry i + 1, stepping by Step2; the last entry has no
                        // successor and gets none. Example: Step 100, next Step 105 and Step2 1
                        // give 101, 102, 103 and 104.
                        if (contours.ContourDefinitionType == E_ContourDefType.Individual || i == contours.Count - 1) continue;
                        // intermediate contour lines up to the next main height
                        for (var subHeight = Math.Round(height + contours[i].Step2, 6); subHeight < contours[i + 1].Step; subHeight = Math.Round(subHeight + contours[i].Step2, 6))
                        {
                            MelbeVik.IsolinienBerechnen(subHeight);
                            if (MelbeVik.ContourLines.Count != 0 && !DrawContourLines(subHeight, contours)) break;
                        }
                    }
                    break;
            }

            // A single full redraw runs after all heights, not one per contour.
            _vdDocument.Redraw(true);
        }

        /// <summary>
        /// Deletes the contour lines of the DGM.
        /// </summary>
        public void DeleteContourLines()
        {
            if (!HasContourlines) return;
            // Deletes the whole contour layer and clears its name, so HasContourlines turns false
            // and the layer methods skip it from then on.
            VdTools.DeleteLayer(_dgmInfo.Layers.ContourLines, _vdDocument);
            _dgmInfo.Layers.ContourLines = string.Empty;
        }

        /// <summary>
        /// Moves the DGM vertically and redraws it.
        /// </summary>
        /// <param name="verticalOffset">The vertical offset.</param>
        public void Offset(double verticalOffset)
        {
            // The gradient layers shift by the same amount, so the colour bands follow the moved
            // heights; the old entities are then dropped and the DGM is drawn again in place.
            MelbeVik.Translation_Z(verticalOffset);
            _dgmInfo.MoveGradientLayers(verticalOffset);
            DropDgmInDwg();
            DrawDGM();
        }

        /// <summary>
        /// Draws a vertically moved copy of the DGM with a new name.
        /// </summary>
        /// <param name="dgmName">Name of the copy.</param>
        /// <param name="verticalOffset">The vertical offset.</param>
        public void CopyVertically(string dgmName, double verticalOffset)
        {
            // The name, FileName_Pkt and default layers are switched to the copy before drawing,
            // and nothing is dropped, so the original entities stay and the copy lands on new
            // layers. Afterwards MelbeVik and _dgmInfo describe the moved copy, not the original.
            MelbeVik.FileName_Pkt = Path.Combine(_tempDir, dgmName);
            _dgmInfo.Name = dgmName;
            _dgmInfo.SetDefaultLayers();
            MelbeVik.Translation_Z(verticalOffset);
            _dgmInfo.MoveGradientLayers(verticalOffset);
            DrawDGM();
        }
        #endregion

        #region Borders and other edges

        /// <summary>
        /// Adds a border edge around the DGM. 
        /// </summary>
        public void ExtendDgm()
        {
            // Collects candidate points from _dgmInfo.Selection. vdPoint and vdInsert give their
            // insertion point, other figures give every vertex of their 3D polyline, and figures
            // without a polyline are skipped. The polylines are also kept, to be inserted as
            // breaking lines at the end.
            var allPoints = new List<Point3D>();
            var allLines = new List<PolyLine3D>();
            foreach (vdFigure fig in _dgmInfo.Selection)
            {
                if (fig is vdPoint pt)
                {
                    allPoints.Add(VdTools.NewPoint3D(pt.InsertionPoint));
                    continue;
                }

                if (fig is vdInsert insert)
                {
                    allPoints.Add(VdTools.NewPoint3D(insert.InsertionPoint));
                    continue;
                }

                var polyline = VdTools.GetPolyLine3DFromEntity(fig, false);
                if (polyline == null) continue;
                allPoints.AddRange(polyline);
                allLines.Add(polyline);
            }

            // RandSetzen runs first when the model has no Rand yet, so that IsPunktInOnDgmRand
            // below has a border to test against.
            if (MelbeVik.Rand.Count == 0) MelbeVik.RandSetzen();
            // Points closest to the existing model are handled first, as ordered by SortPoints. A
            // point within 0.005 of an existing Punkte entry is ignored.
            foreach (var pt in SortPoints(allPoints))
            {
                if (MelbeVik.Punkte.PunktExistiert(pt, 0.005, out var dummy)) continue;
                // A point outside every triangle is added outside the border unless it lies in or
                // on the Rand. A point inside is inserted into triangle triNum with local
                // retriangulation and gets Attribut 0.
                var triNum = MelbeVik.SucheDreieckFuerPkt(pt, 0);
                // point outside of dgm
                if (triNum < 0)
                {
                    if (!MelbeVik.IsPunktInOnDgmRand(pt))
                        MelbeVik.AddPunktAusserhalbVomRand(pt, 0d);
                }
                // point inside of dgm
                else
                {
                    MelbeVik.PunktInclTriangHinzufuegen(pt, triNum, out dummy);
                    MelbeVik.Punkte[dummy].Attribut = 0;
                }
            }

            // Rand is recomputed once all points are in. Each collected polyline is then inserted
            // as a breaking line, and Draw replaces the drawn DGM.
            MelbeVik.RandSetzen();
            foreach (var polyline in allLines) MelbeVik.InsertBrk(polyline, false, out _);
            Draw();
        }

        /// <summary>
        /// Creates a slope based on a polyline.
        /// </summary>
        /// <param name="polyline">The polyline as a <see cref="PolyLine3D"/>.</param>
        /// <param name="parameter">Slope creation parameters as <see cref="CL_melbeVik_BoeschParameter"/> instance.</param>
        /// <returns>Returns a <see cref="vdHandle"/> handle if the slope was created; otherwise <c>null</c>.</returns>
        public vdHandle CreateBoeschungFromPolyline(PolyLine3D polyline, CL_melbeVik_BoeschParameter parameter)
        {
            // Returns null when Create_BoeschungFromPoly fails. Otherwise the layer takes the
            // parameter colour when AddNewLayer returns true, and helper lines and the input
            // polygon are drawn on request; helper lines flagged bUndef are skipped.
            PolyLine3D out_poIst = null;
            if (!CL_melbeVik_Boeschung.Create_BoeschungFromPoly(MelbeVik, polyline, parameter, ref out_poIst, out List<Line3D> out_liLines))
                return null;
            if (VdTools.AddNewLayer(parameter.m_csLayer, _vdDocument))
                _vdDocument.Layers.FindName(parameter.m_csLayer).PenColor = VdTools.ColorIndexToVdColor(_vdDocument, parameter.m_nFarbe);
            if (parameter.m_bPlotHilfslinien)
                foreach (var line in out_liLines)
                    if (!line.bUndef)
                        VdTools.CreatePolyline3D(_vdDocument, line.Pkt0, line.Pkt1, parameter.m_csLayer,
                        256, "ByLayer", 1, null);
            if (parameter.m_bPlotPolygon && polyline.Count > 1)
                VdTools.CreatePolyline3D(_vdDocument, polyline, parameter.m_csLayer, 256, "ByLayer", 1, null);
            // The returned handle belongs to the result polyline out_poIst. With one point or
            // fewer nothing more is drawn and null is returned, although helper lines may already
            // be in the drawing.
            return out_poIst.Count <= 1 ? null : VdTools.CreatePolyline3D(_vdDocument, out_poIst, parameter.m_csLayer, 256, "ByLayer", 1, null);
        }
        #endregion
        #endregion
        #region Analyzing
        /// <summary>
        /// Calculates and returns the interpolated height of a DGM for specified point.
        /// </summary>
        /// <param name="point">The point as a <see cref="Point3D"/> instance.</param>
        /// <returns>Returns a <see cref="bool"/> value indicating whether interpolation was successful. </returns>
        /// <remarks>Works only with points inside the mesh.</remarks>
        public bool InterpolatePointHeight(Point3D point)
        {
            // The search starts with triangle index -1. As in
            // FindInterpolationHeightOnAllDGMsForPoint, the height is read from the point's Z
            // after a true result.
            var dreiecksIndex = -1;
            return MelbeVik.InterpolPktHoehe(point, ref dreiecksIndex);
        }

        /// <summary>
        /// Checks whether point is above DGM.
        /// </summary>
        /// <param name="point">The point to check if it is above DGM.</param>
        /// <returns>Returns <c>true</c> if it is; otherwise <c>false</c>;</returns>
        public bool PointWithinDGM(Point3D point)
        {
            // only search in the x/y coordinates
            // if the returned triangle index equals -1, point is not within DGM
            int trianIndex = MelbeVik.SucheDreieckFuerPkt(point, 0);
            return trianIndex > -1;
        }

        /// <summary>
        /// Checks whether point is below DGM (below a single triangle).
        /// </summary>
        /// <param name="point">The point to check if it is below DGM.</param>
        /// <returns>Returns <c>true</c> if it is; otherwise <c>false</c>;</returns>
        public bool PointBelowDGM(Point3D point)
        {
            // The second result of PunktUnterhalbVomDGM is discarded, and only the yes or no
            // answer is returned.
            return MelbeVik.PunktUnterhalbVomDGM(point, out _);
        }

        /// <summary>
        /// Finds lines based upon a polyline that are within a DGM.
        /// </summary>
        /// <param name="polyline">The polyline as a <see cref="vdPolyline"/> instance.</param>
        /// <param name="step">Corresponds to the steps in a spline that are used to find lines within the DGM.</param>
        /// <returns>Returns a List{Vertexes} of lines found within the DGM.</returns>
        public List<Vertexes> FindLinesWithinDGM(vdPolyline polyline, int step)
        {
            // The first vertex is appended again, so the polyline is always treated as closed and
            // its closing segment is sampled too.
            List<Vertexes> linesWithinDGM = new List<Vertexes>();
            Vertexes lineVertexes = new Vertexes(polyline.VertexList);
            lineVertexes.Add(polyline.VertexList[0]);
            List<gPoint> pointsWithinDGM = new List<gPoint>();

            // iterate through every breaking edge Line
            for (var i = 0; i < lineVertexes.Count - 1; i++)
            {
                Vertex start = lineVertexes[i];
                Vertex end = lineVertexes[i + 1];
                // Each segment gets its 3D length, rounded to a whole number, times step samples,
                // and at least 1. Example: length 10.4 and step 2 give 20 samples spaced 0.52
                // apart, while length 0.3 rounds to 0 and falls back to one sample at the start
                // vertex.
                var steps = Math.Max(1, Convert.ToInt32(start.Distance3D(end)) * step);
                Vector toEnd = new Vector(start, end) / steps;

                for (var j = 0; j < steps; j++)
                {
                    // Consecutive inside samples form a run that becomes one line from its first
                    // to its last sample. An outside sample closes the current run, and a run of a
                    // single sample is dropped.
                    var point = start + j * toEnd;
                    if (PointWithinDGM(VdTools.NewPoint3D(point))) pointsWithinDGM.Add(point);
                    else
                    {
                        if (pointsWithinDGM.Count > 1)
                            linesWithinDGM.Add(new Vertexes { pointsWithinDGM.First(), pointsWithinDGM.Last() });
                        pointsWithinDGM.Clear();
                    }
                    // On the last step the segment's end vertex is tested too, so a run can reach
                    // the vertex exactly instead of stopping one spacing short.
                    if (j + 1 == steps && PointWithinDGM(VdTools.NewPoint3D(end))) pointsWithinDGM.Add(end);
                }

                // Runs are closed at every vertex, so an inside stretch that crosses a vertex
                // comes out as two lines, one per segment.
                if (pointsWithinDGM.Count > 1)
                    linesWithinDGM.Add(new Vertexes { pointsWithinDGM.First(), pointsWithinDGM.Last() });
                pointsWithinDGM.Clear();

            }

            return linesWithinDGM;
        }
        #endregion

        #region DGM utility functions
        /// <summary>
        /// Adds points to DGM. Those points are used for triangulation as <see cref="CL_melbeVik_Punkt"/> instances.
        /// </summary>
        /// <param name="points">The points to add.</param>
        public void AddPoints(List<Point3D> points)
        {
            // Uses the same insertion scheme as ExtendDgm, but with tolerance 0 for existing
            // points and without breaking lines. The layer names are reset to their defaults and
            // Rand is recomputed before drawing.
            foreach (var pt in SortPoints(points))
            {
                if (MelbeVik.Punkte.PunktExistiert(pt, 0, out var dummy)) continue;
                var triNum = MelbeVik.SucheDreieckFuerPkt(pt, 0);
                // point outside of dgm
                if (triNum < 0)
                {
                    if (!MelbeVik.IsPunktInOnDgmRand(pt))
                        MelbeVik.AddPunktAusserhalbVomRand(pt, 0d);
                }
                // point inside of dgm
                else
                {
                    MelbeVik.PunktInclTriangHinzufuegen(pt, triNum, out dummy);
                    MelbeVik.Punkte[dummy].Attribut = 0;
                }
            }

            _dgmInfo.SetDefaultLayers();
            MelbeVik.RandSetzen();
            Draw();
        }

        /// <summary>
        /// Deletes all triangles outside of a given polygon. The polygon is usually the border polygon of a DGM.
        /// </summary>
        /// <param name="polygon">The polygon as <see cref="PolyLine3D"/> instance.</param>
        /// <returns>Returns <c>true</c> if there were any triangles outside of the polygon and got deleted;
        /// otherwise <c>false</c></returns>
        public bool DeleteTrianglesOutOfPolygon(PolyLine3D polygon)
        {
            // Only delegates to MelbeVik; nothing is redrawn here.
            return MelbeVik.DelTriangsOutOfPolygon(polygon);
        }
        #endregion
        #region DG3
        /// <summary>
        /// FileName_Pkt is set first because LoadKomplett_DG3 takes no path; the path stays set
        /// afterwards.
        /// </summary>
        public bool LoadDG3(string filePath)
        {
            MelbeVik.FileName_Pkt = filePath;
            return MelbeVik.LoadKomplett_DG3(false);
        }
        /// <summary>
        /// Draws one 3D face per valid triangle whose DeltaVolumen_DG3 is not zero. Each corner's z
        /// is its Attribut minus its height, so the faces show the difference surface. Negative
        /// volumes go to exLayer with colour index 0, and positive ones to emLayer with colour
        /// index 2.
        /// </summary>
        public void DrawDG3(string exLayer, string emLayer)
        {
            VdTools.AddNewLayer(exLayer, _vdDocument);
            VdTools.AddNewLayer(emLayer, _vdDocument);

            // The offset passed to DeltaVolumen_DG3 is the larger of Z_max and Attribute_max,
            // rounded to a whole number, plus 10. Example: Z_max 123.4 and Attribute_max 130.6
            // give 131 + 10 = 141.
            var offset = Math.Round(Math.Max(MelbeVik.Z_max, MelbeVik.Attribute_max), 0) + 10d;
            for (var i = 0; i < MelbeVik.Dreiecke.Count; ++i)
            {
                // Triangles with a first index of -1, or with any index outside Punkte, are
                // skipped.
                if (MelbeVik.Dreiecke[i].m_lIndPkt1 == -1) continue;
                var p1 = MelbeVik.Dreiecke[i].m_lIndPkt1;
                var p2 = MelbeVik.Dreiecke[i].m_lIndPkt2;
                var p3 = MelbeVik.Dreiecke[i].m_lIndPkt3;

                if (p1 >= MelbeVik.Punkte.Count || p1 < 0 || p2 >= MelbeVik.Punkte.Count || p2 < 0 ||
                    p3 >= MelbeVik.Punkte.Count || p3 < 0) continue;
                var volume = MelbeVik.Dreiecke[i].DeltaVolumen_DG3(MelbeVik.Punkte, offset, out var numI, out var albl,
                    out var koblb);
                if (volume == 0) continue;

                var vPoint1 = VdTools.NewGPoint(MelbeVik.KoordWcs(p1));
                var vPoint2 = VdTools.NewGPoint(MelbeVik.KoordWcs(p2));
                var vPoint3 = VdTools.NewGPoint(MelbeVik.KoordWcs(p3));
                vPoint1.z = MelbeVik.Punkte[p1].Attribut - vPoint1.z;
                vPoint2.z = MelbeVik.Punkte[p2].Attribut - vPoint2.z;
                vPoint3.z = MelbeVik.Punkte[p3].Attribut - vPoint3.z;

                var color = volume <= 0 ? 0 : 2;

                // The fourth corner repeats the third, so each vd3DFace is a triangle. Alpha 50 is
                // the default; it is replaced by m_sDgmAlphaBlending with blend transparency
                // whenever that setting is not 255.
                var face = new vd3DFace(_vdDocument, vPoint1, vPoint2, vPoint3, vPoint3)
                {
                    Layer = _vdDocument.Layers.FindName(volume <= 0 ? exLayer : emLayer),
                    PenColor = { ColorIndex = (short)color, AlphaBlending = 50 }
                };

                if (MelbeVik.Application.m_sDgmAlphaBlending != 255)
                {
                    face.PenColor.AlphaBlending = MelbeVik.Application.m_sDgmAlphaBlending;
                    face.TransparencyMethod = vdFigure.TransparencyMethodEnum.vdTransparencyBlend;
                }
                // Tagged with ID 9040 under MelbeVik.BaseName, not under _dgmInfo.Name.
                VdTools.AddXDataStandard(face, "GETEC_DGM_AACHEN_VDRAW", MelbeVik.BaseName, 9040);
                VdTools.AddToActiveLayoutEntities(_vdDocument, face);
            }
        }
        #endregion
        #region Private methods

        #region Manage DGM in vdDocument
        /// <summary>
        /// Adds the entities of each DGM layer that has a name; a null Layers object adds nothing.
        /// Every entity on those layers is taken, not only the ones tagged for this DGM.
        /// </summary>
        private void AddDgmToSelection(ref vdSelection selection)
        {
            // Add the entities of all DGM layers to the selection.
            if (_dgmInfo.Layers != null)
            {
                if (!string.IsNullOrEmpty(_dgmInfo.Layers.Main))
                    VdTools.AddLayerEntitiesToSelectionSet(_dgmInfo.Layers.Main, selection, _vdDocument);
                if (!string.IsNullOrEmpty(_dgmInfo.Layers.BreakingEdge))
                    VdTools.AddLayerEntitiesToSelectionSet(_dgmInfo.Layers.BreakingEdge, selection, _vdDocument);
                if (!string.IsNullOrEmpty(_dgmInfo.Layers.BorderEdge))
                    VdTools.AddLayerEntitiesToSelectionSet(_dgmInfo.Layers.BorderEdge, selection, _vdDocument);
                if (!string.IsNullOrEmpty(_dgmInfo.Layers.Points))
                    VdTools.AddLayerEntitiesToSelectionSet(_dgmInfo.Layers.Points, selection, _vdDocument);
                if (!string.IsNullOrEmpty(_dgmInfo.Layers.ContourLines))
                    VdTools.AddLayerEntitiesToSelectionSet(_dgmInfo.Layers.ContourLines, selection, _vdDocument);
            }
        }

        /// <summary>
        /// Deletes each layer whose name is set, but _dgmInfo keeps the names, so they must be
        /// reset afterwards, as RecreateDGM does with SetDefaultLayers.
        /// </summary>
        private void DeleteDgmLayers()
        {
            if (!string.IsNullOrEmpty(_dgmInfo.Layers.Main))
                VdTools.DeleteLayer(_dgmInfo.Layers.Main, _vdDocument);
            if (!string.IsNullOrEmpty(_dgmInfo.Layers.BreakingEdge))
                VdTools.DeleteLayer(_dgmInfo.Layers.BreakingEdge, _vdDocument);
            if (!string.IsNullOrEmpty(_dgmInfo.Layers.BorderEdge))
                VdTools.DeleteLayer(_dgmInfo.Layers.BorderEdge, _vdDocument);
            if (!string.IsNullOrEmpty(_dgmInfo.Layers.Points))
                VdTools.DeleteLayer(_dgmInfo.Layers.Points, _vdDocument);
            if (!string.IsNullOrEmpty(_dgmInfo.Layers.ContourLines))
                VdTools.DeleteLayer(_dgmInfo.Layers.ContourLines, _vdDocument);
        }

        /// <summary>
        /// Empties MelbeVik and sets the delete and show flags from the layer names _dgmInfo
        /// currently holds; gradient colour display is off until a loader turns it back on.
        /// </summary>
        private void Clear()
        {
            MelbeVik.Clear();
            MelbeVik.Application.m_bDelLayerBrk = !string.IsNullOrEmpty(_dgmInfo.Layers.BreakingEdge);
            MelbeVik.Application.m_bDelLayerRnd = !string.IsNullOrEmpty(_dgmInfo.Layers.BorderEdge);
            MelbeVik.Application.m_bDelLayerPkt = !string.IsNullOrEmpty(_dgmInfo.Layers.Points);
            MelbeVik.Application.m_bShowMitBrk = MelbeVik.Application.m_bDelLayerBrk;
            MelbeVik.Application.m_bShowMitRnd = MelbeVik.Application.m_bDelLayerRnd;
            MelbeVik.Application.m_bShowMitFarbe = false;
            MelbeVik.Application.m_bShowMitPunkten = MelbeVik.Application.m_bDelLayerPkt;
        }

        /// <summary>
        /// Keeps a figure in exactly one of the three lists: it is removed from the other two and
        /// added to the target unless already there, so a later call with another type moves it.
        /// </summary>
        private void AddEntityToList(vdFigure figure, ESelectionType eSelType)
        {
            switch (eSelType)
            {
                case ESelectionType.BorderEdge:
                    if (this._breakingEdgeList.Contains(figure)) this._breakingEdgeList.Remove(figure);
                    if (this._otherEdgeList.Contains(figure)) this._otherEdgeList.Remove(figure);
                    if (!this._borderEdgeList.Contains(figure)) this._borderEdgeList.Add(figure);
                    break;
                case ESelectionType.BreakingEdge:
                    if (this._borderEdgeList.Contains(figure)) this._borderEdgeList.Remove(figure);
                    if (this._otherEdgeList.Contains(figure)) this._otherEdgeList.Remove(figure);
                    if (!this._breakingEdgeList.Contains(figure)) this._breakingEdgeList.Add(figure);
                    break;
                case ESelectionType.OtherEdge:
                    if (this._breakingEdgeList.Contains(figure)) this._breakingEdgeList.Remove(figure);
                    if (this._borderEdgeList.Contains(figure)) this._borderEdgeList.Remove(figure);
                    if (!this._otherEdgeList.Contains(figure)) this._otherEdgeList.Add(figure);
                    break;
            }
        }

        /// <summary>
        /// Points go in before polygons, so the polygons built against MelbeVik.Punkte find the
        /// selected points already present. The data is then written to _tempDir as
        /// &lt;name&gt;.koo and MelbeVik is cleared, so Triangulate starts from an empty model.
        /// </summary>
        private void SaveSelectedEntities()
        {
            AddSelectedPoints();
            AddSelectedPolygons();

            MelbeVik.FileName_Pkt = Path.Combine(_tempDir, $"{_dgmInfo.Name}.koo");

            MelbeVik.SaveKooBrkRnd();
            MelbeVik.Clear();
        }

        private void AddSelectedPoints()
        {
            // Makes two passes over the other list. The first adds only block symbols that carry a
            // point number; the second adds unnumbered symbols, vdPoints and polyline vertices.
            // Numbered symbols therefore claim a coordinate first, and a later point at exactly
            // that position is skipped because the tolerance is 0.
            if (this._otherEdgeList.Count == 0) return;
            int dummy = -1;
            foreach (var figure in this._otherEdgeList)
            {
                if (Specifications.Instance.BlockRefObjects.IsSatisfied(figure) &&
                    GetSymbolsCoordPointNr((vdInsert)figure, out var p) && p.m_csPunktnr != null &&
                    !MelbeVik.Punkte.PunktExistiert(p.m_clPoint, 0, out dummy))
                    MelbeVik.Punkte.AddNewPunkt(p.m_clPoint, p.m_csPunktnr, out dummy);
            }

            foreach (var figure in this._otherEdgeList)
            {
                if (Specifications.Instance.BlockRefObjects.IsSatisfied(figure))
                {
                    // Symbols with a number were handled in the first pass and are skipped here.
                    if (!GetSymbolsCoordPointNr((vdInsert)figure, out var p) || p.m_csPunktnr != null) continue;
                    if (!MelbeVik.Punkte.PunktExistiert(p.m_clPoint, 0, out dummy))
                        MelbeVik.Punkte.AddNewPunkt(p.m_clPoint, p.m_csPunktnr, out dummy);
                }
                else if (Specifications.Instance.PointObjects.IsSatisfied(figure))
                {
                    if (!GetVDrawPointPosition((vdPoint)figure, out var point)) continue;
                    if (!MelbeVik.Punkte.PunktExistiert(point, 0, out dummy))
                        MelbeVik.Punkte.AddNewPunkt(point, null, out dummy);
                }
                else if (Specifications.Instance.LinearObjects.IsSatisfied(figure))
                {
                    // Every vertex of a linear figure becomes a single point, without any polygon.
                    foreach (Point3D pt in VdTools.GetPolyLine3DFromEntity(figure, false))
                        if (!MelbeVik.Punkte.PunktExistiert(pt, 0, out dummy))
                            MelbeVik.Punkte.AddNewPunkt(pt, null, out dummy);
                }
            }
        }

        /// <summary>
        /// Always returns true and copies the insertion point. A point number is set only when the
        /// first attribute parses, under the current culture, as a decimal with no fraction: "12"
        /// gives "12", and text such as "A1" leaves it null. A whole number beyond the int range
        /// makes the cast throw OverflowException.
        /// </summary>
        private bool GetSymbolsCoordPointNr(vdInsert insert, out aldenorPointAttr aldenorPointAttr)
        {
            aldenorPointAttr = new aldenorPointAttr();
            aldenorPointAttr.m_clPoint.Set(insert.InsertionPoint.x, insert.InsertionPoint.y, insert.InsertionPoint.z);
            if (insert.Attributes.Count > 0 &&
                decimal.TryParse(insert.Attributes[0].ValueString, out var integer) &&
                decimal.IsInteger(integer))
            {
                aldenorPointAttr.m_csPunktnr = ((int)integer).ToString();
            }
            return true;
        }

        /// <summary>
        /// Copies the insertion point of the vdPoint and always returns true.
        /// </summary>
        private bool GetVDrawPointPosition(vdPoint vdPoint, out Point3D clPoint)
        {
            clPoint = new Point3D();
            clPoint.Set(vdPoint.InsertionPoint.x, vdPoint.InsertionPoint.y, vdPoint.InsertionPoint.z);
            return true;
        }

        private void AddSelectedPolygons()
        {
            // Nothing is done when both lists are empty. Each linear figure in the breaking list
            // runs through CheckClosed and becomes a BruchkantenPoly polygon, and MitBruchkanten
            // follows whether any exist.
            if (this._breakingEdgeList.Count == 0 && this._borderEdgeList.Count == 0) return;

            // add breaking edges
            foreach (var figure in this._breakingEdgeList)
            {
                if (!Specifications.Instance.LinearObjects.IsSatisfied(figure)) continue;
                var poly3DFromEntity = VdTools.GetPolyLine3DFromEntity(figure, false);
                poly3DFromEntity.CheckClosed();
                MelbeVik.Bruchkanten.Add(new CL_melbeVik_POLYGON(poly3DFromEntity, E_melbeVik_Poly.BruchkantenPoly, MelbeVik.Punkte, 0d));
                MelbeVik.MitBruchkanten = MelbeVik.Bruchkanten.Count > 0;
            }

            // add border edge
            if (this._borderEdgeList.Count <= 0) return;
            // Only the first border figure is used. It is forced closed before becoming the Rand,
            // and a non-linear first entry leaves the Rand as it was.
            var vdFigure = this._borderEdgeList[0];
            if (!Specifications.Instance.LinearObjects.IsSatisfied(vdFigure)) return;
            var polyLine3DFromEntity = VdTools.GetPolyLine3DFromEntity(vdFigure, false);
            polyLine3DFromEntity.Closed = true;
            MelbeVik.Rand = new CL_melbeVik_POLYGON(polyLine3DFromEntity, E_melbeVik_Poly.AussenrandPoly, MelbeVik.Punkte, 0d);
            MelbeVik.MitAussenrand = MelbeVik.Rand.Count > 0;
        }

        /// <summary>
        /// Returns false as soon as LoadAndPrepareData or DoTriangulation fails, before anything is
        /// saved. On success the DGM is saved under saveDir combined with _dgmInfo.Name, and
        /// FileName_Pkt keeps that path.
        /// </summary>
        private bool Triangulate(string saveDir)
        {
            var res = MelbeVik.LoadAndPrepareData();
            if (!res) return false;
            res = MelbeVik.DoTriangulation(true);
            if (!res) return false;
            MelbeVik.FileName_Pkt = Path.Combine(saveDir, _dgmInfo.Name);
            MelbeVik.SaveDgmToFile();
            return true;
        }
        #endregion
        #region Drawing

        /// <summary>
        /// Draws the DGM with actual drawing parameters.
        /// </summary>
        private void Draw()
        {
            // Copies the show options from _dgmInfo into MelbeVik.Application, where DrawDGM reads
            // them, then drops the old entities before drawing, so the DGM is not present twice.
            MelbeVik.Application.m_bShowMitBrk = _dgmInfo.ShowBreakingEdge;
            MelbeVik.Application.m_bShowMitRnd = _dgmInfo.ShowBorderEdge;
            MelbeVik.Application.m_bShowMitFarbe = _dgmInfo.ShowGradientColor;
            MelbeVik.Application.m_bShowMitPunkten = _dgmInfo.ShowPoints;
            DropDgmInDwg();
            DrawDGM();
        }
        private void DropDgmInDwg()
        {
            // Mode Nothing drops nothing. Each part is dropped only when its delete flag is set.
            // The border flag covers both the Rand (9013) and the other polygons (9016), because
            // DrawBreakingEdges puts the latter on the border layer.
            if (MelbeVik.Application.m_eDelLayerItems == eDgmDelLayerItems.Nothing) return;
            if (MelbeVik.Application.m_bDelLayerNetz)
            {
                DropOnLayer(_dgmInfo.Layers.Main, 9010,
                    MelbeVik.Application.m_eDelLayerItems);
                DropOnLayer(_dgmInfo.Layers.Main, 9011,
                    MelbeVik.Application.m_eDelLayerItems);
            }

            if (MelbeVik.Application.m_bDelLayerBrk)
                DropOnLayer(_dgmInfo.Layers.BreakingEdge, 9012, MelbeVik.Application.m_eDelLayerItems);
            if (MelbeVik.Application.m_bDelLayerRnd)
                DropOnLayer(_dgmInfo.Layers.BorderEdge, 9016, MelbeVik.Application.m_eDelLayerItems);
            if (MelbeVik.Application.m_bDelLayerRnd)
                DropOnLayer(_dgmInfo.Layers.BorderEdge, 9013, MelbeVik.Application.m_eDelLayerItems);
            if (MelbeVik.Application.m_bDelLayerPkt)
                DropOnLayer(_dgmInfo.Layers.Points, 9014, MelbeVik.Application.m_eDelLayerItems);
        }

        /// <summary>
        /// DGM mode deletes only the entities on that layer tagged with the given ID, whatever
        /// their base name; Entireproject clears the whole layer.
        /// </summary>
        private void DropOnLayer(string layer, int id, eDgmDelLayerItems eWhatToDo)
        {
            switch (eWhatToDo)
            {
                case eDgmDelLayerItems.Nothing: break;
                case eDgmDelLayerItems.DGM: DeleteDgmEntities(layer, id); break;
                case eDgmDelLayerItems.Entireproject: VdTools.DeleteAllLayerEntities(layer, _vdDocument); break;
            }
        }

        /// <summary>
        /// Matching entities are flagged Deleted and invalidated rather than removed from the
        /// selection, so the forward loop over it stays valid.
        /// </summary>
        private void DeleteDgmEntities(string layer, int id)
        {
            vdSelection pSelect = _vdDocument.Selections.Add("DelLayer");
            vdFilterObject filter = new vdFilterObject();
            filter.Layers.AddItem(layer);
            pSelect.FilterSelect(filter);
            for (var i = 0; i < pSelect.Count; i++)
            {
                vdFigure pKnotItem = pSelect[i];
                if (!IsDGM(pKnotItem, id)) continue;
                pKnotItem.Deleted = true;
                pKnotItem.Update();
                pKnotItem.Invalidate();
            }
            pSelect.RemoveAll();

            _vdDocument.Selections.RemoveItem(pSelect);
        }

        private void DrawDGM()
        {
            // The mesh is drawn on every call, while breaking edges, border and points follow the
            // MelbeVik.Application show flags; the document is redrawn once at the end.
            DrawAsMesh(_dgmInfo.MeshColor, _dgmInfo.Layers.Main, true);
            if (MelbeVik.Application.m_bShowMitBrk)
                DrawBreakingEdges(true);
            if (MelbeVik.Application.m_bShowMitRnd)
                DrawBorderEdges();
            if (MelbeVik.Application.m_bShowMitPunkten)
                DrawPoints();
            _vdDocument.Redraw(true);
        }

        /// <summary>
        /// Draws the DGM as a mesh. This method is only for drawing the DGM since
        /// those polyfaces all share the same characteristics.
        /// </summary>
        /// <param name="penColor">Pen color.</param>
        /// <param name="layer">Layer used for the DGM.</param>
        /// <param name="meterProgress">If set to <c>true</c>, a progress bar is shown.</param>
        public void DrawAsMesh(Color penColor, string layer, bool meterProgress)
        {
            double progressBarPercent = 0.0;
            // The layer is created when needed. The polyface is built unregistered and is only
            // added to the active layout at the end.
            VdTools.AddNewLayer(layer, _vdDocument);
            if (meterProgress)
            {
                _vdDocument.MeterProgress.start("Lade DGM...", 100);
                _vdDocument.MeterProgress.SetProgressBarPercent(progressBarPercent);
            }
            var polyface = new vdPolyface();
            polyface.SetUnRegisterDocument(_vdDocument);
            polyface.setDocumentDefaults();
            polyface.Layer = _vdDocument.Layers.FindName(layer);

            // One vertex is added per Punkte entry, including entries with Beruecksichtigen false,
            // so vertex positions keep the Punkte indices that the triangles refer to.
            for (int i = 0; i < MelbeVik.Punkte.Count; i++)
            {
                Point3D point = MelbeVik.KoordWcs(i);
                polyface.VertexList.Add(new gPoint(point.X, point.Y, point.Z));
            }

            var color = -1;
            var layerIndex = -1;

            // Triangles with a first index of -1, or with any index outside Punkte, are skipped.
            for (int i = 0; i < MelbeVik.Dreiecke.Count; i++)
            {
                if (MelbeVik.Dreiecke[i].m_lIndPkt1 == -1) continue;
                var p1 = MelbeVik.Dreiecke[i].m_lIndPkt1;
                var p2 = MelbeVik.Dreiecke[i].m_lIndPkt2;
                var p3 = MelbeVik.Dreiecke[i].m_lIndPkt3;

                if (p1 >= MelbeVik.Punkte.Count || p1 < 0 || p2 >= MelbeVik.Punkte.Count || p2 < 0 ||
                    p3 >= MelbeVik.Punkte.Count || p3 < 0) continue;
                color++;
                // Polyface indices are 1-based, and the fourth index repeats the first, which
                // makes a triangle; ConvertPolyface reads this back with its triang[3] ==
                // triang[0] test. Example: triangle (0, 4, 7) is written as 1, 5, 8, 1.
                polyface.AddFaceItem(p1 + 1, p2 + 1, p3 + 1, p1 + 1, layerIndex);
                if (meterProgress)
                    _vdDocument.MeterProgress.SetProgressBarPercent(i * 100.0 / MelbeVik.Punkte.Count);
            }

            polyface.PenColor.SystemColor = penColor;

            // With gradient display on, the render mode switches to Render, and each gradient
            // layer's To height becomes an elevation stop for its colour.
            if (MelbeVik.Application.m_bShowMitFarbe)
            {
                _vdDocument.RenderMode = vdRender.Mode.Render;
                var gradientColors = new ElevatedGradientColors();
                foreach (var layer1 in _dgmInfo.GradientLayers)
                {
                    gradientColors.Elevations.Add(layer1.To);
                    gradientColors.SetAt(layer1.To, layer1.Color);
                }
                polyface.GradientColors = gradientColors;
            }

            // The pen colour's alpha is applied only when the colour is not fully opaque (255).
            if (penColor.A != 255)
            {
                polyface.PenColor.AlphaBlending = penColor.A;
                polyface.TransparencyMethod = vdFigure.TransparencyMethodEnum.vdTransparencyBlend;
            }

            // Tagged with ID 9010 and _dgmInfo.Name, the tag that FindDGMsInDrawing,
            // LoadFromDrawing and ChangeMeshColor look for.
            VdTools.AddXDataStandard(polyface, "GETEC_DGM_AACHEN_VDRAW", _dgmInfo.Name, 9010);
            VdTools.AddToActiveLayoutEntities(_vdDocument, polyface);
            if (meterProgress)
                _vdDocument.MeterProgress.stop();
        }

        /// <summary>
        /// Recolours every 9010 mesh polyface of the current DGM, alpha included. Nothing happens
        /// when no entity of the DGM is found, and no redraw is issued here.
        /// </summary>
        public void ChangeMeshColor(Color color)
        {
            var actLockMethod = _vdDocument.LockLayerMethod;
            _vdDocument.LockLayerMethod = vdDocument.LockLayerMethodEnum.EnableAddToSelections;
            // selection set
            vdSelection pSelect = SelectAllEntitiesInDrawing(_dgmInfo.Name);
            if (pSelect.Count == 0)
            {
                _vdDocument.LockLayerMethod = actLockMethod;
                _vdDocument.Selections.RemoveItem(pSelect);
                return;
            }
            try
            {
                // Walks the selection backwards like LoadFromDrawing; deleted entities and
                // entities without XData are skipped.
                for (int i = pSelect.Count - 1; i >= 0; --i)
                {
                    vdFigure figure = pSelect[i];
                    var xData = figure.XProperties;

                    if (figure.Deleted || xData == null || !IsDGM(figure, 9010)) continue;
                    var polyface = (vdPolyface)pSelect[i];
                    polyface.PenColor = new vdColor(color, color.A);
                }
            }
            finally
            {
                pSelect.RemoveAll();
                _vdDocument.LockLayerMethod = actLockMethod;
                _vdDocument.Selections.RemoveItem(pSelect);
            }
        }

        private void DrawBreakingEdges(bool on)
        {
            // Nothing is done without Bruchkanten; a progress bar runs while the polygons are
            // drawn.
            if (MelbeVik.Bruchkanten == null || MelbeVik.Bruchkanten.Count < 1) return;
            double progressBarPercent = 0.0;
            _vdDocument.MeterProgress.start("zeichne Bruchkanten ...", 100);
            _vdDocument.MeterProgress.SetProgressBarPercent(progressBarPercent);
            for (var i = 0; i < MelbeVik.Bruchkanten.Count; ++i)
            {
                // Polygons with one point or fewer are skipped. With on true every type except
                // BruchkantenOhneHoehePoly is drawn, and with on false every type except
                // BruchkantenPoly. DrawDGM passes true and DrawBorderEdges passes false.
                if (MelbeVik.Bruchkanten[i].Count <= 1 ||
                    !(MelbeVik.Bruchkanten[i].PolyType != E_melbeVik_Poly.BruchkantenPoly || on) ||
                    (MelbeVik.Bruchkanten[i].PolyType == E_melbeVik_Poly.BruchkantenOhneHoehePoly && on)) continue;
                //die farbe und der Layer
                int color;
                int id;
                string layer;
                // BruchkantenPoly polygons get colour 2, ID 9012 and the breaking edge layer. All
                // other types get colour 3, ID 9016 and the border layer, which is created only
                // when it has a name.
                if (MelbeVik.Bruchkanten[i].PolyType == E_melbeVik_Poly.BruchkantenPoly)
                {
                    color = 2;
                    id = 9012;
                    VdTools.AddNewLayer(_dgmInfo.Layers.BreakingEdge, _vdDocument);
                    layer = _dgmInfo.Layers.BreakingEdge;
                }
                else
                {
                    color = 3;
                    id = 9016;
                    if (!string.IsNullOrEmpty(_dgmInfo.Layers.BorderEdge))
                        VdTools.AddNewLayer(_dgmInfo.Layers.BorderEdge, _vdDocument);
                    layer = _dgmInfo.Layers.BorderEdge;
                }

                DrawBreakingEdge(MelbeVik.Bruchkanten[i], id, layer, color);
                _vdDocument.MeterProgress.SetProgressBarPercent(i * 100.0 / MelbeVik.Bruchkanten.Count);
            }
            _vdDocument.MeterProgress.stop();
        }

        private void DrawBreakingEdge(CL_melbeVik_POLYGON polygon, int id, string layer, int color)
        {
            if (polygon.Count < 2) return;

            // For a closed polygon the last entry is left out, and the CLOSE flag draws the
            // closing segment instead. Example: a closed polygon with Count 4 gives three
            // vertices.
            var count = polygon.Closed ? polygon.Count - 1 : polygon.Count;
            vdPolyline breakEdge = new vdPolyline();
            breakEdge.SetUnRegisterDocument(_vdDocument);
            breakEdge.setDocumentDefaults();

            for (var i = 0; i < count; ++i)
                breakEdge.AppendVertex(new Vertex(MelbeVik.Punkte[polygon[i]].Koordinaten.X,
                    MelbeVik.Punkte[polygon[i]].Koordinaten.Y,
                    MelbeVik.Punkte[polygon[i]].Koordinaten.Z));
            breakEdge.Layer = _vdDocument.Layers.FindName(layer);
            breakEdge.PenColor.ColorIndex = (short)color;
            breakEdge.Flag = polygon.Closed ? VdConstPlineFlag.PlFlagCLOSE : VdConstPlineFlag.PlFlagOPEN;
            VdTools.AddXDataStandard(breakEdge, "GETEC_DGM_AACHEN_VDRAW", _dgmInfo.Name, id);
            VdTools.AddToActiveLayoutEntities(_vdDocument, breakEdge);
        }

        /// <summary>
        /// The Rand is drawn only with at least two entries, in colour index 0 with ID 9013; the
        /// other polygon types then follow on the border layer through DrawBreakingEdges(false).
        /// </summary>
        private void DrawBorderEdges()
        {
            VdTools.AddNewLayer(_dgmInfo.Layers.BorderEdge, _vdDocument);
            if (MelbeVik.Rand != null && MelbeVik.Rand.Count > 1)
                DrawBreakingEdge(MelbeVik.Rand, 9013, _dgmInfo.Layers.BorderEdge,
                    0);
            DrawBreakingEdges(false);
        }

        private void DrawPoints()
        {
            // Nothing is drawn unless PointPath names a block already in the document or an
            // existing file. Hidden Punkte are skipped, and each symbol is tagged 9014 with
            // MelbeVik.BaseName and carries the point number.
            if (!VdTools.BlockExist(_dgmInfo.PointPath, _vdDocument) && !File.Exists(_dgmInfo.PointPath)) return;
            double progressBarPercent = 0.0;
            _vdDocument.MeterProgress.start("zeichne Punkte ...", 100);
            _vdDocument.MeterProgress.SetProgressBarPercent(progressBarPercent);
            for (var i = 0; i < MelbeVik.CountPoints; ++i)
            {
                if (!MelbeVik.Punkte[i].Beruecksichtigen) continue;
                VdTools.InsertBlock(_vdDocument, _dgmInfo.PointPath, MelbeVik.Punkte[i].Koordinaten,
                    _dgmInfo.ScaleFactor, 0d, _dgmInfo.Layers.Points,
                    9014, "GETEC_DGM_AACHEN_VDRAW", MelbeVik.BaseName, MelbeVik.Punkte[i].PunktNr);
                _vdDocument.MeterProgress.SetProgressBarPercent(i * 100.0 / MelbeVik.CountPoints);
            }
            _vdDocument.MeterProgress.stop();
        }
        #endregion
        #region Helper methods
        /// <summary>
        /// Only mesh entities (IDs 9010 and 9011) count. There is one entry per base name in
        /// selection order, with visibility taken from whether the layer of the first such entity
        /// is editable. Any exception empties the list.
        /// </summary>
        private List<DgmVisibility> GetDgmsOfSelectionSet(vdSelection selection)
        {
            var dgms = new List<DgmVisibility>();
            try
            {
                for (var i = 0; i < selection.Count; ++i)
                {
                    vdFigure pKnotItem = selection[i];
                    var xData = pKnotItem.XProperties;
                    if (pKnotItem.Deleted || xData == null || !IsDGM(xData, string.Empty)) continue;
                    var name = (string)xData[0].PropValue;
                    if (dgms.All(x => x.Name != name))
                        dgms.Add(new DgmVisibility(name, 
                            VdTools.LayerEditable(pKnotItem.Layer.Name, _vdDocument)));
                }
            }
            catch
            {
                dgms.Clear();
            }

            return dgms;
        }

        /// <summary>
        /// Selects every entity carrying the DGM XData name, then removes the live ones that
        /// IstDGMElement rejects for dgmName. Deleted entities and entities without XData stay in,
        /// so callers skip them, and an empty dgmName keeps the tagged parts of every DGM. The
        /// caller must remove the returned selection from the document.
        /// </summary>
        private vdSelection SelectAllEntitiesInDrawing(string dgmName)
        {
            vdSelection dgmSelection = _vdDocument.Selections.Add("SelectDGM");
            vdFilterObject filter = new vdFilterObject();
            filter.XProperties.AddItem("GETEC_DGM_AACHEN_VDRAW");

            // -> diese Selection enthällt alle entities des Projektes.
            // Nun müssen jene selektierte DGM-Entities besteht gesucht werden.
            try
            {
                dgmSelection.FilterSelect(filter);

                // Entities auf die DGM unabhänig von der DGM-Basis
                for (var i = dgmSelection.Count - 1; i >= 0; --i)
                {
                    vdFigure pKnotItem = dgmSelection[i];
                    var xData = pKnotItem.XProperties;
                    if (!pKnotItem.Deleted && xData != null && !IstDGMElement(xData, dgmName))
                        dgmSelection.RemoveAt(i);
                }
            }
            catch
            {
                // On failure the selection is emptied and removed from the document, and the empty
                // selection is still returned, so callers see Count 0.
                dgmSelection.RemoveAll();
                _vdDocument.Selections.RemoveItem(dgmSelection);
            }
            return dgmSelection;
        }
        #endregion
        #region DGM Import
        /// <summary>
        /// Rebuilds Punkte from the polyface vertices and triangles from the face list, removes
        /// duplicate points, and then copies colour, gradient and layer settings into _dgmInfo,
        /// deriving the DGM name from the layer name.
        /// </summary>
        private DGM_Result ConvertPolyface(vdPolyface polyface)
        {
            int pktIndex = -1;
            var triang = new int[4];

            // Punkte is cleared first, so each call replaces the points of any earlier conversion.
            MelbeVik.Punkte.Clear();
            for (var i = 0; i < polyface.VertexList.Count; i++)
            {
                MelbeVik.Punkte.AddNewPunkt(VdTools.NewPoint3D(polyface.VertexList[i]), null, out pktIndex);
            }

            // Punkte durchsehen, ob doppelte enthalten sind!
            // Wenn eines gefunden wird, wird diese durch den ersten ersetzt!
            MelbeVik.Punkte.CheckIdentPkt(0d);

            // Each face holds five entries (AddFaceItem: four indices and the colour). Each pass
            // reads the four indices and skips the colour with the ++i at the end of the loop.
            for (var i = 0; i < polyface.FaceList.Count;)
            {
                // Face values are 1-based, so after subtracting 1 a zero entry becomes -1 and is
                // skipped below.
                triang[0] = polyface.FaceList[i++] - 1;
                triang[1] = polyface.FaceList[i++] - 1;
                triang[2] = polyface.FaceList[i++] - 1;
                triang[3] = polyface.FaceList[i++] - 1;

                for (var j = 0; j < 4; ++j)
                {
                    if (triang[j] < 0) continue;
                    // Es wird immer probiert den Punkt mit dem Index 'j' zu finden. Wenn dies nicht gechieht, exec
                    pktIndex = MelbeVik.Punkte.IndexNrSorted("#" + (triang[j] + 1), out var dummy);
                    // Punkt new indexieren.
                    if (pktIndex < 0) return DGM_Result.EXEC;
                    // Each corner is looked up as "#" plus its 1-based face value, and the index
                    // found replaces it. Example: face value 5 becomes triang 4 and is looked up
                    // as "#5". A failed lookup returns EXEC, leaving MelbeVik partly filled.
                    triang[j] = pktIndex;
                }

                // A face whose fourth corner is missing or equals the first gives one triangle (0,
                // 1, 2); a distinct fourth corner splits the quad into (0, 1, 2) and (0, 2, 3).
                MelbeVik.AddDreieck(triang[0], triang[1], triang[2]);
                if (triang[3] >= 0 && triang[3] != triang[0]) MelbeVik.AddDreieck(triang[0], triang[2], triang[3]);
                ++i;
            }

            // Duplicates counted by CheckIdentPkt are removed only after all triangles exist; when
            // DelDoppeltePunkte fails the result is EXEC.
            if (MelbeVik.Punkte.m_lAnzPktIdent > 0)
            {
                if (!MelbeVik.DelDoppeltePunkte())
                    return DGM_Result.EXEC;
            }

            // display parameters
            _dgmInfo.MeshColor = polyface.PenColor.SystemColor;
            if (polyface.GradientColors.Count != 0)
            {
                _dgmInfo.SetGradientLayers(polyface.GradientColors);
                _dgmInfo.ShowGradientColor = true;
                MelbeVik.Application.m_bShowMitFarbe = _dgmInfo.ShowGradientColor;
            }

            // The main layer is the polyface's own layer, and the name comes from it through
            // DgmNameFromLayerName; FileName_Pkt then points into _tempDir under that name.
            _dgmInfo.Layers.Main = polyface.Layer.Name;
            _dgmInfo.Name = DgmNameFromLayerName(polyface.Layer.Name);
            MelbeVik.FileName_Pkt = Path.Combine(_tempDir, _dgmInfo.Name);
            return DGM_Result.OK;
        }

        /// <summary>
        /// Strips a known prefix. Example: "ALDENOR_DGM_Site" and "_DGM_Site" both give "Site", and any
        /// other name stays as it is.
        /// </summary>
        private string DgmNameFromLayerName(string layerName)
        {
            const string aldenorPrefix = "ALDENOR_DGM_";
            const string dgmPrefix = "_DGM_";
            if (layerName.StartsWith(aldenorPrefix))
                return layerName.Substring(aldenorPrefix.Length);
            if (layerName.StartsWith(dgmPrefix))
                return layerName.Substring(dgmPrefix.Length);
            return layerName;
        }

        /// <summary>
        /// Redraws actual DGM in drawing.
        /// </summary>
        /// <param name="color">Color of mesh as EAutoColors</param>
        /// <param name="highLight">Determines if red mesh should be drawn.</param>
        /// <param name="regenDGM">Actual DGM should be regenerated.</param>
        private void GrDraw(int color, bool highLight, bool regenDGM)
        {
            // With regenDGM the real entities are dropped and drawn again. Without it, only
            // temporary lines in the given colour index are shown, and the entities stay as they
            // are.
            if (regenDGM)
            {
                DropDgmInDwg();
                DrawDGM();
                return;
            }
            GrDraw(color, highLight);
        }

        private void GrDraw(int color, bool highLight)
        {
            _vdDocument.Redraw(true);
            GrDraw(VdTools.ColorIndexToSysColor(_vdDocument, color), highLight);
        }
        /// <summary>
        /// Redraws actual dgm in drawing.
        /// </summary>
        /// <param name="sysColor"></param>
        /// <param name="highLight">Determines if red mesh should be drawn.</param>
        private void GrDraw(Color sysColor, bool highLight)
        {
            // Clears the temporary drawing, then adds one temporary line for each stored edge of
            // each point, from the point to IndexPunkt2(j), and shows them all in one GrDraw call.
            // Points with AnzKanten 0 add nothing.
            _vdDocument.Redraw(true);
            VdTools.GrDrawInit(_vdDocument);
            for (var i = 0; i < MelbeVik.Punkte.Count; ++i)
            {
                if (MelbeVik.Punkte[i].AnzKanten == 0) continue;
                for (var j = 0; j < MelbeVik.Punkte[i].AnzKanten; ++j)
                {
                    var point2 = MelbeVik.Punkte[i].IndexPunkt2(j);
                    VdTools.GrDrawAddLine(_vdDocument,
                        new Point3D(MelbeVik.Punkte[i].Koordinaten.X, MelbeVik.Punkte[i].Koordinaten.Y,
                            MelbeVik.Punkte[i].Koordinaten.Z),
                        new Point3D(MelbeVik.Punkte[point2].Koordinaten.X,
                            MelbeVik.Punkte[point2].Koordinaten.Y, MelbeVik.Punkte[point2].Koordinaten.Z),
                        sysColor);
                }
            }
            VdTools.GrDraw(_vdDocument);
        }
        #endregion
        #region Changing or deleting triangles

        /// <summary>
        /// Interactive flip loop. The first pick selects a triangle and the second a neighbour
        /// sharing an edge, and the shared diagonal is swapped for the line between the two other
        /// corners. Escape or Enter at the first pick ends the loop, Escape, Enter or Exit at the
        /// second ends everything, and First restarts with a new first triangle.
        /// </summary>
        private bool EditTriangles(bool autoRedraw, bool noConfirmation, bool regenDGM, string prompt1, string prompt2,
            string prompt3)
        {
            bool changed = false;

            var ptActPt = new Point3D();
            var ptNextPt = new Point3D();

            var acceptedKeywords1 = new[] { "Exit;X;x" };
            var acceptedKeywords2 = new[] { "First;F;f", "Exit;X;x" };
            gPoint point = null;
            var exit = false;

            while (true)
            {
                _vdDocument.Prompt(prompt1);
                _vdDocument.ActionUtility.SetAcceptedStringValues(acceptedKeywords1, string.Empty);
                var key = _vdDocument.ActionUtility.getUserPoint();
                _vdDocument.Prompt(null);
                // escape or enter pressed
                if (key == null) break;
                // A typed Exit keyword ends editing; any other string, or input that is not a
                // point, asks again.
                if (key is string keyStr && keyStr.Equals(VdTools.KeyWord(acceptedKeywords1[0]))) break;
                if (key is not gPoint firstPoint) continue;
                point = firstPoint;

                ptActPt.Set(point.x, point.y, point.z);
                // A pick outside every triangle is ignored and the prompt repeats.
                var triangleNumber1 = MelbeVik.SucheDreieckFuerPkt(ptActPt, 0);
                if (triangleNumber1 < 0) continue;

                var triangle = MelbeVik.Dreiecke[triangleNumber1];
                var p1 = triangle.m_lIndPkt1;
                var p2 = triangle.m_lIndPkt2;
                var p3 = triangle.m_lIndPkt3;
                var triangleNumber = -1;
                // triangleNumber is still -1 here, so only the first triangle is outlined in red.
                GrDrawSelectedTriangles(triangleNumber1, triangleNumber, Color.Red);
                while (true)
                {
                    _vdDocument.Prompt(prompt2);
                    _vdDocument.ActionUtility.SetAcceptedStringValues(acceptedKeywords2, string.Empty);
                    var key2 = _vdDocument.ActionUtility.getUserPoint();
                    _vdDocument.Prompt(null);
                    if (key2 == null)
                    {
                        exit = true;
                        break;
                    }
                    if (key2 is string key2Str)
                    {
                        if (key2Str.Equals(VdTools.KeyWord(acceptedKeywords2[1])))
                        {
                            exit = true;
                            break;
                        }
                        // start again with the selection of the first triangle
                        if (key2Str.Equals(VdTools.KeyWord(acceptedKeywords2[0]))) break;
                        continue;
                    }
                    if (key2 is not gPoint nextPoint) continue;
                    point = nextPoint;

                    ptNextPt.Set(point.x, point.y, point.z);
                    // A pick outside the model is ignored. Picking the first triangle again leaves
                    // no unshared corner, so it is rejected below with prompt3.
                    triangleNumber = MelbeVik.SucheDreieckFuerPkt(ptNextPt, triangleNumber1);
                    if (triangleNumber < 0) continue;

                    var triangle1 = MelbeVik.Dreiecke[triangleNumber];
                    var p11 = triangle1.m_lIndPkt1;
                    var p12 = triangle1.m_lIndPkt2;
                    var p13 = triangle1.m_lIndPkt3;
                    var newTriP1 = -1;
                    var newTriP2 = -1;
                    var chgP1 = -1;
                    var chgP2 = -1;

                    // chgP1 is the corner of the first triangle that is missing from the second,
                    // and newTriP1 and newTriP2 form the shared edge. If all three corners are
                    // shared, chgP1 stays -1.
                    if (p1 != p11 && p1 != p12 && p1 != p13)
                    {
                        chgP1 = p1;
                        newTriP2 = p2;
                        newTriP1 = p3;
                    }
                    else if (p2 != p11 && p2 != p12 && p2 != p13)
                    {
                        chgP1 = p2;
                        newTriP2 = p1;
                        newTriP1 = p3;
                    }
                    else if (p3 != p11 && p3 != p12 && p3 != p13)
                    {
                        chgP1 = p3;
                        newTriP2 = p2;
                        newTriP1 = p1;
                    }

                    if (chgP1 < 0)
                    {
                        _vdDocument.Prompt($"{Environment.NewLine}{prompt3}");
                        _vdDocument.Prompt(null);
                        continue;
                    }

                    // chgP2 must be the corner of the second triangle opposite the shared edge,
                    // whichever of p11, p12 and p13 it is. If the two picks do not share exactly that
                    // edge, chgP2 stays -1 and the pair is rejected.
                    if (p11 == newTriP1 || p11 == newTriP2)
                    {
                        if (p12 != newTriP1 && p12 != newTriP2)
                        {
                            if ((p11 == newTriP1 && p13 == newTriP2) || (p11 == newTriP2 && p13 == newTriP1))
                                chgP2 = p12;
                        }
                        else if (p13 != newTriP1 && p13 != newTriP2)
                        {
                            if ((p11 == newTriP1 && p12 == newTriP2) || (p11 == newTriP2 && p12 == newTriP1))
                                chgP2 = p13;
                        }
                    }
                    else if ((p12 == newTriP1 && p13 == newTriP2) || (p12 == newTriP2 && p13 == newTriP1))
                    {
                        chgP2 = p11;
                    }

                    // Example: first triangle (4, 7, 9) and second (7, 9, 12) give chgP1 4, shared
                    // edge 9 and 7, and chgP2 12, so the flip replaces edge 7 to 9 with edge 4 to
                    // 12.
                    if (chgP2 < 0)
                    {
                        _vdDocument.Prompt($"{Environment.NewLine}{prompt3}");
                        _vdDocument.Prompt(null);
                        continue;
                    }

                    // The two triangles must form a convex quadrilateral, because in a non-convex
                    // one the other diagonal lies outside the pair.
                    if (!MelbeVik.Dreieckspaar_konvex(newTriP1, newTriP2, chgP1, chgP2))
                    {
                        _vdDocument.Prompt($"{Environment.NewLine}{prompt3}");
                        _vdDocument.Prompt(null);
                        continue;
                    }

                    // A shared edge that lies on a breaking line is never flipped.
                    if (MelbeVik.Punkte.IsBruchkante(newTriP1, newTriP2) != E_melbeVik_Poly.NullPoly)
                    {
                        _vdDocument.Prompt($"{Environment.NewLine}{prompt3}");
                        _vdDocument.Prompt(null);
                        continue;
                    }

                    // The pair is outlined in red. TauscheDreiecke runs only with noConfirmation,
                    // and changed is set only when it succeeds; without noConfirmation the pair is
                    // just shown and the inner loop ends.
                    GrDrawSelectedTriangles(triangleNumber1, triangleNumber, Color.Red);
                    if (noConfirmation)
                    {
                        GrDraw(CL_melbeVik_App.Defaults.EditColor, false, regenDGM);
                        GrDrawSelectedTriangles(triangleNumber1, triangleNumber, Color.Red);
                        if (MelbeVik.TauscheDreiecke(triangle, triangle1, newTriP1, newTriP2, chgP1, chgP2))
                            changed = true;
                    }
                    break;
                }

                // After each pair, with autoRedraw set, the temporary network is redrawn in the
                // edit colour, or the whole DGM when regenDGM is set.
                if (exit) break;
                if (autoRedraw)
                {
                    GrDraw(CL_melbeVik_App.Defaults.EditColor, false, regenDGM);
                }
            }
            // Wenn Dreiecke (E/A-Kanten) geändert wurden, muss das DGM 
            // neu aufgebaut werden (wg. der neuer internen Gradientenberechnung)
            if (changed)
                GrDraw(CL_melbeVik_App.Defaults.EditColor, false, true);
            return changed;
        }

        /// <summary>
        /// A negative index stands for no triangle, so passing -1 outlines only the other one.
        /// </summary>
        private void GrDrawSelectedTriangles(int trianInd1, int trianInd2, Color sysColor)
        {
            GrDrawSelectedTriangles(
                trianInd1 < 0 ? null : MelbeVik.Dreiecke[trianInd1],
                trianInd2 < 0 ? null : MelbeVik.Dreiecke[trianInd2],
                sysColor);
        }

        /// <summary>
        /// Clears the temporary drawing and outlines each non-null triangle with three lines in the
        /// given colour.
        /// </summary>
        private void GrDrawSelectedTriangles(CL_melbeVik_TRIANG triangle1, CL_melbeVik_TRIANG triangle2, Color sysColor)
        {
            // maximal 2 Dreiecke können übergeben werden (rest wird nicht zum Auswahlsatz hinzugefügt)

            // alle Auswahldreiecke
            VdTools.GrDrawInit(_vdDocument);
            if (triangle1 != null)
            {
                var p1 = triangle1.m_lIndPkt1;
                var p2 = triangle1.m_lIndPkt2;
                var p3 = triangle1.m_lIndPkt3;

                VdTools.GrDrawAddLine(_vdDocument,
                    new Point3D(MelbeVik.Punkte[p1].Koordinaten.X, MelbeVik.Punkte[p1].Koordinaten.Y,
                        MelbeVik.Punkte[p1].Koordinaten.Z),
                    new Point3D(MelbeVik.Punkte[p2].Koordinaten.X, MelbeVik.Punkte[p2].Koordinaten.Y,
                        MelbeVik.Punkte[p2].Koordinaten.Z),
                    sysColor);
                VdTools.GrDrawAddLine(_vdDocument,
                    new Point3D(MelbeVik.Punkte[p2].Koordinaten.X, MelbeVik.Punkte[p2].Koordinaten.Y,
                        MelbeVik.Punkte[p2].Koordinaten.Z),
                    new Point3D(MelbeVik.Punkte[p3].Koordinaten.X, MelbeVik.Punkte[p3].Koordinaten.Y,
                        MelbeVik.Punkte[p3].Koordinaten.Z),
                    sysColor);
                VdTools.GrDrawAddLine(_vdDocument,
                    new Point3D(MelbeVik.Punkte[p3].Koordinaten.X, MelbeVik.Punkte[p3].Koordinaten.Y,
                        MelbeVik.Punkte[p3].Koordinaten.Z),
                    new Point3D(MelbeVik.Punkte[p1].Koordinaten.X, MelbeVik.Punkte[p1].Koordinaten.Y,
                        MelbeVik.Punkte[p1].Koordinaten.Z),
                    sysColor);
            }

            if (triangle2 != null)
            {
                var p1 = triangle2.m_lIndPkt1;
                var p2 = triangle2.m_lIndPkt2;
                var p3 = triangle2.m_lIndPkt3;
                VdTools.GrDrawAddLine(_vdDocument,
                    new Point3D(MelbeVik.Punkte[p1].Koordinaten.X, MelbeVik.Punkte[p1].Koordinaten.Y,
                        MelbeVik.Punkte[p1].Koordinaten.Z),
                    new Point3D(MelbeVik.Punkte[p2].Koordinaten.X, MelbeVik.Punkte[p2].Koordinaten.Y,
                        MelbeVik.Punkte[p2].Koordinaten.Z),
                    sysColor);
                VdTools.GrDrawAddLine(_vdDocument,
                    new Point3D(MelbeVik.Punkte[p2].Koordinaten.X, MelbeVik.Punkte[p2].Koordinaten.Y,
                        MelbeVik.Punkte[p2].Koordinaten.Z),
                    new Point3D(MelbeVik.Punkte[p3].Koordinaten.X, MelbeVik.Punkte[p3].Koordinaten.Y,
                        MelbeVik.Punkte[p3].Koordinaten.Z),
                    sysColor);
                VdTools.GrDrawAddLine(_vdDocument,
                    new Point3D(MelbeVik.Punkte[p3].Koordinaten.X, MelbeVik.Punkte[p3].Koordinaten.Y,
                        MelbeVik.Punkte[p3].Koordinaten.Z),
                    new Point3D(MelbeVik.Punkte[p1].Koordinaten.X, MelbeVik.Punkte[p1].Koordinaten.Y,
                        MelbeVik.Punkte[p1].Koordinaten.Z),
                    sysColor);
            }

            // zeichnen
            VdTools.GrDraw(_vdDocument);
        }

        /// <summary>
        /// Loops until Escape, Enter, Exit or an empty string. Point mode deletes the triangle
        /// under a pick, but only with noConfirmation; line mode takes a first point and a
        /// rubber-band second point and calls DeleteTrianglesByLine whatever noConfirmation says.
        /// If anything was deleted, KomprimiereDGM(true) runs once at the end and the DGM is
        /// redrawn; otherwise false is returned.
        /// </summary>
        public bool DeleteTriangles(bool autoRedraw, bool noConfirmation, bool regenDGM, EDeleteTriangles eDeleteTriangles, string prompt1, string prompt2,
            string prompt3)
        {
            bool success = false;
            var actPkt = new Point3D();
            var acceptedKeywordsLine = new[] { "Line;L;l", "Exit;X;x" };
            var acceptedKeywordsExit = new[] { "Exit;X;x" };
            gPoint aktPt = null;
            object key = null;

            while (true)
            {
                switch (eDeleteTriangles)
                {
                    case EDeleteTriangles.ByPoint:
                        _vdDocument.Prompt(prompt1);
                        _vdDocument.ActionUtility.SetAcceptedStringValues(acceptedKeywordsExit, string.Empty);
                        key = _vdDocument.ActionUtility.getUserPoint();
                        _vdDocument.Prompt(null);
                        break;
                    case EDeleteTriangles.ByLine:
                        _vdDocument.Prompt(prompt2);
                        _vdDocument.ActionUtility.SetAcceptedStringValues(acceptedKeywordsExit, string.Empty);
                        key = _vdDocument.ActionUtility.getUserPoint();
                        _vdDocument.Prompt(null);
                        break;
                    // ByPointOrLine shows no prompt and also accepts the Line keyword; the answer
                    // decides the mode for this round.
                    case EDeleteTriangles.ByPointOrLine:
                        _vdDocument.ActionUtility.SetAcceptedStringValues(acceptedKeywordsLine, string.Empty);
                        key = _vdDocument.ActionUtility.getUserPoint();
                        break;
                }

                if (key == null) break;
                var isPointSelected = false;

                // when in mode ByPointOrLine
                if (key is string || eDeleteTriangles == EDeleteTriangles.ByLine)
                {
                    // In ByPointOrLine, any string other than Exit or empty, the Line keyword
                    // included, leads into line mode, where the next pick is the first point. In
                    // ByLine mode the point just picked is already the first point.
                    if (key is string str)
                    {
                        if (str.Equals(VdTools.KeyWord(acceptedKeywordsExit[0])) || string.IsNullOrEmpty(str))
                            break;
                    }

                    // deleteMode is by line. - get second point
                    if (eDeleteTriangles != EDeleteTriangles.ByLine)
                        key = _vdDocument.ActionUtility.getUserPoint();

                    // if result is point - find triangle to delete
                    if (key is gPoint p)
                    {
                        aktPt = p;
                        Point3D firstPt = VdTools.NewPoint3D(aktPt);
                        _vdDocument.Prompt(prompt3);
                        // The second point is picked with a rubber line from the first, and Escape
                        // or Enter here ends the whole loop. success collects results with |=, so
                        // one successful line keeps it true.
                        key = _vdDocument.ActionUtility.getUserRefPoint(aktPt);
                        _vdDocument.Prompt(null);
                        // if esc or enter, return
                        if (key == null) break;
                        if (key is gPoint p2)
                        {
                            aktPt = p2;
                            Point3D secondPoint = VdTools.NewPoint3D(aktPt);

                            success |= MelbeVik.DeleteTrianglesByLine(firstPt, secondPoint);

                            if (autoRedraw)
                                GrDraw(CL_melbeVik_App.Defaults.EditColor, false, regenDGM);
                        }
                    }
                }
                else
                {
                    // returnValue must be a user point;
                    // store in vdPoint
                    if (key is gPoint p)
                    {
                        aktPt = p;
                        isPointSelected = true;
                    }
                }

                // Only if vdPoint is a valid 2d or 3d - point.
                if (!isPointSelected) continue;
                actPkt.Set(aktPt.x, aktPt.y, aktPt.z);
                // A pick outside every triangle deletes nothing; the view is redrawn in this case
                // only when autoRedraw is off.
                var selectedTriangle = MelbeVik.SucheDreieckFuerPkt(actPkt, 0);
                if (selectedTriangle < 0)
                {
                    if (!autoRedraw)
                        GrDraw(CL_melbeVik_App.Defaults.EditColor, false, regenDGM);
                }
                else
                {
                    var actIndex1 = MelbeVik.Dreiecke[selectedTriangle].m_lIndPkt1;
                    var actIndex2 = MelbeVik.Dreiecke[selectedTriangle].m_lIndPkt2;
                    var actIndex3 = MelbeVik.Dreiecke[selectedTriangle].m_lIndPkt3;
                    // The picked triangle is outlined in colour index 1, and
                    // UpdateBrksAndDelTriang removes it only with noConfirmation.
                    GrDrawTriangle(selectedTriangle, 1);

                    if (noConfirmation)
                    {
                        MelbeVik.UpdateBrksAndDelTriang(selectedTriangle);
                        success = true;
                    }

                    if (autoRedraw)
                        GrDraw(CL_melbeVik_App.Defaults.EditColor, false, regenDGM);
                }
            }

            if (!success) return false;
            MelbeVik.KomprimiereDGM(true);
            GrDraw(CL_melbeVik_App.Defaults.EditColor, false, regenDGM);
            return true;
        }

        /// <summary>
        /// Converts the colour index to a system colour and outlines one triangle as temporary
        /// lines, replacing whatever was temporarily drawn before.
        /// </summary>
        private void GrDrawTriangle(int triangleIndex, int color)
        {
            var sysColor = VdTools.ColorIndexToSysColor(_vdDocument, color);
            GrDrawTriangle(MelbeVik.Dreiecke[triangleIndex], sysColor);
        }

        private void GrDrawTriangle(CL_melbeVik_TRIANG triangle, Color sysColor)
        {
            var p1 = triangle.m_lIndPkt1;
            var p2 = triangle.m_lIndPkt2;
            var p3 = triangle.m_lIndPkt3;
            VdTools.GrDrawInit(_vdDocument);
            VdTools.GrDrawAddLine(_vdDocument,
                new Point3D(MelbeVik.Punkte[p1].Koordinaten.X, MelbeVik.Punkte[p1].Koordinaten.Y,
                    MelbeVik.Punkte[p1].Koordinaten.Z),
                new Point3D(MelbeVik.Punkte[p2].Koordinaten.X, MelbeVik.Punkte[p2].Koordinaten.Y,
                    MelbeVik.Punkte[p2].Koordinaten.Z),
                sysColor);
            VdTools.GrDrawAddLine(_vdDocument,
                new Point3D(MelbeVik.Punkte[p2].Koordinaten.X, MelbeVik.Punkte[p2].Koordinaten.Y,
                    MelbeVik.Punkte[p2].Koordinaten.Z),
                new Point3D(MelbeVik.Punkte[p3].Koordinaten.X, MelbeVik.Punkte[p3].Koordinaten.Y,
                    MelbeVik.Punkte[p3].Koordinaten.Z),
                sysColor);
            VdTools.GrDrawAddLine(_vdDocument,
                new Point3D(MelbeVik.Punkte[p3].Koordinaten.X, MelbeVik.Punkte[p3].Koordinaten.Y,
                    MelbeVik.Punkte[p3].Koordinaten.Z),
                new Point3D(MelbeVik.Punkte[p1].Koordinaten.X, MelbeVik.Punkte[p1].Koordinaten.Y,
                    MelbeVik.Punkte[p1].Koordinaten.Z),
                sysColor);
            VdTools.GrDraw(_vdDocument);
        }
        #endregion

        #region Contours

        /// <summary>
        /// Widens the range to whole multiples of interval around Z_min and Z_max. Example: Z_min
        /// 97.3, Z_max 112.8 and interval 5 give 95 and 115, so five styles are added, at 95, 100,
        /// 105, 110 and 115. An interval of 0 gives an infinite or NaN quotient, which
        /// Convert.ToInt32 rejects with OverflowException.
        /// </summary>
        private void InitContourStyles(Color color, double interval)
        {
            var minHeight = Math.Round((Convert.ToInt32(Math.Floor(MelbeVik.Z_min / interval)) * interval), 6);
            var maxHeight = Math.Round((Convert.ToInt32(Math.Ceiling(MelbeVik.Z_max / interval)) * interval), 6);

            // Heights are rounded to 6 decimals after each step, as in CreateContourLines, so the
            // loop lands on maxHeight.
            for (var i = minHeight; i <= maxHeight; i = Math.Round(i + interval, 6))
            {
                var style = new CL_melbeVik_ContourStyle(i, color, _dgmInfo.Layers.ContourLines, 0d)
                {
                    FullLayer = _dgmInfo.Layers.ContourLines
                };
                MelbeVik.Application.Contours.Add(style);
            }

            // Minimum, maximum and step are stored for the Constant loop in CreateContourLines.
            MelbeVik.Application.Contours.MinContour = minHeight;
            MelbeVik.Application.Contours.MaxContour = maxHeight;
            MelbeVik.Application.Contours.Step = interval;
            MelbeVik.Application.Contours.ContourDefinitionType = E_ContourDefType.Constant;
        }

        /// <summary>
        /// Resets the contour layer name to its default and creates that layer when the name is not
        /// null.
        /// </summary>
        private void PrepareContourLayerName()
        {
            _dgmInfo.SetDefaultContourLinesLayer();
            if (_dgmInfo.Layers.ContourLines != null)
                VdTools.AddNewLayer(_dgmInfo.Layers.ContourLines, _vdDocument);
        }

        /// <summary>
        /// Draws the segments in MelbeVik.ContourLines for one height. Consecutive segments are
        /// chained into polylines, optionally smoothed as splines, and broken where a height label
        /// fits when the style asks for text. Every path in this method returns true, including
        /// when no style exists for the height.
        /// </summary>
        private bool DrawContourLines(double actualHeight, CL_melbeVik_Contours contourStyles)
        {
            if (contourStyles == null || MelbeVik.ContourLines.Count < 1) return true;
            var style = contourStyles.GetStyle(actualHeight);
            if (style == null) return true;

            // The style's colour index is refreshed from its ARGB value before drawing.
            style.Color.ColorIndex = (short)VdTools.ColorArgbToIndex(_vdDocument, style.Color.Argb);
            var actHeightRounded = Math.Round(actualHeight, 3);
            var actHeightAsText = "";
            double actHeightTextLength = 0;
            var needToUnsmooth = style.DoSpline && style.StepSpline < 0;

            if (style.WithText)
            {
                // The format is F followed by the decimal count. Example: CountDezimal 2 gives
                // F02, so 123.456 prints as 123.46.
                actHeightAsText = actualHeight.ToString("F0" +
                                                        style.CountDezimal);
                // The label length is estimated as text height times the number of characters plus
                // one. Example: "123.46" with TextHeight 0.5 gives 0.5 * 7 = 3.5, so DistanceText
                // is raised to at least 7, and the raised value stays in the shared style for
                // later heights.
                actHeightTextLength = style.TextHeight *
                                      (actHeightAsText.Length + 1); //Istellenzahl * Groeße + Pufferzeichen
                if (actHeightTextLength * 2 >= style.DistanceText)
                    style.DistanceText = actHeightTextLength * 2;
            }

            // dirty fix to get connections of contour lines
            if (MelbeVik.ContourLines.Count == 1 && !style.WithText)
            {
                // A single segment without a label is drawn as one two-point polyline, and the
                // method returns early.
                VdTools.CreatePolyline2D(_vdDocument, MelbeVik.ContourLines[0].Pkt0,
                    MelbeVik.ContourLines[0].Pkt1,
                    actHeightRounded, style.LineWidth, style.FullLayer, style.Color.SysColor, 9020,
                    "GETEC_DGM_AACHEN_VDRAW", MelbeVik.BaseName);
                VdTools.FreezeLayer(style.FullLayer, _vdDocument, false);
                return true;
            }
            var i = 0;
            do
            {
                // num2 is the first segment of the next chain, and i advances while each next
                // segment starts where the previous one ended in 2D.
                var num2 = i++;
                if (i < MelbeVik.ContourLines.Count)
                {
                    while (MelbeVik.ContourLines[i].Pkt0.IDENT_2D(MelbeVik.ContourLines[i - 1].Pkt1))
                    {
                        ++i;
                        if (i == MelbeVik.ContourLines.Count) break;
                    }
                }

                // A chain from num2 to i - 1 has one point more than segments. Example: segments
                // 0, 1 and 2 chained and 3 not give num2 0, i 3 and 4 points, namely the start of
                // segment 0 and the ends of segments 0 to 2.
                int numberPoints = i - num2 + 1;

                var polyPoints = new Point3D[numberPoints];

                if (polyPoints == null) continue;
                polyPoints[0] = new Point3D(MelbeVik.ContourLines[num2].Pkt0);
                for (var k = num2; k < i; ++k)
                    polyPoints[k - num2 + 1] = new Point3D(MelbeVik.ContourLines[k].Pkt1);

                // A positive StepSpline smooths the points through the geometry spline. The closed
                // flag is set when the chain starts and ends at the same 2D point, and the
                // smoothed points replace the chain only when the spline succeeds.
                if (style.DoSpline && style.StepSpline > 0)
                {
                    var spline = new CL_aldenorGeo_Spline();
                    var flag2 = polyPoints[0].IDENT_2D(polyPoints[numberPoints - 1]);
                    var flag3 = false;
                    var splineDeg = 2;
                    var splineTension = 0.4;
                    if (spline.Spline(polyPoints, numberPoints, out Point3D[] splinePoints, out var splinePointsCount,
                            flag2, style.StepSpline, style.SplineGewicht, flag3, splineDeg,
                            splineTension))
                    {
                        polyPoints = splinePoints;
                        numberPoints = splinePointsCount;
                    }
                }

                // Without a label, a StepSpline of 0 draws a cubic spline polyline, a negative
                // StepSpline a fitted polyline, and any other value a standard one.
                if (!style.WithText)
                {
                    if (style.DoSpline && style.StepSpline == 0)
                        VdTools.CreatePolyline2D(_vdDocument, polyPoints, 0, numberPoints, actHeightRounded,
                            VdConstSplineFlag.SFlagCUBIC, style.LineWidth, style.FullLayer, style.Color.SysColor,
                            9020,
                            "GETEC_DGM_AACHEN_VDRAW", MelbeVik.BaseName);
                    else
                        VdTools.CreatePolyline2D(_vdDocument, polyPoints, 0, numberPoints, actHeightRounded,
                            needToUnsmooth ? VdConstSplineFlag.SFlagFITTING : VdConstSplineFlag.SFlagSTANDARD,
                            style.LineWidth, style.FullLayer, style.Color.SysColor, 9020,
                            "GETEC_DGM_AACHEN_VDRAW", MelbeVik.BaseName);
                }
                else
                {
                    // point3 receives where a label gap starts and point1 where it ends; start and
                    // end index the part of polyPoints still to draw.
                    var point1 = new Point3D();
                    var point2 = new Point3D();
                    var point3 = new Point3D();
                    var start = 0;
                    int end = 0;
                    var playIndex2 = 0;
                    var isIsoBeginning = true;
                    do
                    {
                        // When a label fits, the part from start to end + 1 is drawn with its last
                        // point moved to the gap start, and that entry of polyPoints is restored
                        // afterwards.
                        if (IsTextPossible(polyPoints, numberPoints, start, ref end, ref playIndex2,
                                isIsoBeginning, point3, point1, actHeightTextLength, style.DistanceText))
                        {
                            isIsoBeginning = false;
                            point2.Set(polyPoints[end + 1]);
                            polyPoints[end + 1].Set(point3);
                            if (style.DoSpline && style.StepSpline == 0)
                                VdTools.CreatePolyline2D(_vdDocument, polyPoints, start, end - start + 2,
                                    actHeightRounded, VdConstSplineFlag.SFlagCUBIC, style.LineWidth,
                                    style.FullLayer, style.Color.SysColor, 9020,
                                    "GETEC_DGM_AACHEN_VDRAW", MelbeVik.BaseName);
                            else
                                VdTools.CreatePolyline2D(_vdDocument, polyPoints, start, end - start + 2,
                                    actHeightRounded,
                                    needToUnsmooth ? VdConstSplineFlag.SFlagFITTING : VdConstSplineFlag.SFlagSTANDARD,
                                    style.LineWidth, style.FullLayer, style.Color.SysColor, 9020,
                                    "GETEC_DGM_AACHEN_VDRAW", MelbeVik.BaseName);
                            polyPoints[end + 1].Set(point2);

                            // The label sits at the middle of the gap, rotated along the direction
                            // from the gap start to the gap end.
                            double winkel =
                                Math.Atan2(point1.Y - point3.Y,
                                    point1.X - point3.X);
                            point2.X = (point1.X + point3.X) * 0.5;
                            point2.Y = (point1.Y + point3.Y) * 0.5;
                            point2.Z = polyPoints[start].Z;
                            point2.Z = actHeightRounded;
                            if (!CL_melbeVik_App.Defaults.DrawIsoTextNorm)
                            {
                                // Unless DrawIsoTextNorm is set, the angle is brought into the
                                // range 0 to 2π and turned by π when it points left, so labels
                                // read upright. Example: -2.5 becomes 3.78, lies between π/2 and
                                // 3π/2, turns to 6.92 and is reduced to 0.64.
                                for (; winkel < 0.0; winkel += 2.0 * Math.PI)
                                {
                                }

                                if (winkel > Math.PI / 2 && winkel <= 3.0 * Math.PI / 2)
                                    winkel += Math.PI;
                                while (winkel >= 2.0 * Math.PI)
                                    winkel -= 2.0 * Math.PI;
                            }

                            VdTools.CreateText(_vdDocument, point2, actHeightAsText,
                                VdConstVerJust.VdTextVerBaseLine, VdConstHorJust.VdTextHorCenter,
                                style.TextHeight, winkel, style.FullLayer, style.Color.SysColor,
                                9021, "GETEC_DGM_AACHEN_VDRAW", MelbeVik.BaseName);

                            // The next part starts at the point just before the gap end, which is
                            // overwritten with the gap end point, so drawing resumes after the
                            // label.
                            start = playIndex2 - 1;
                            polyPoints[start].Set(point1);
                            end = start;
                        }
                        else
                        {
                            // When no label fits, the points from start to end are drawn plainly
                            // and drawing continues from end. IsTextPossible sets end to the point
                            // count when the rest of the line is too short, which ends the loop.
                            if (style.DoSpline && style.StepSpline == 0)
                                VdTools.CreatePolyline2D(_vdDocument, polyPoints, start, end - start,
                                    actHeightRounded, VdConstSplineFlag.SFlagCUBIC, style.LineWidth,
                                    style.FullLayer, style.Color.SysColor, 9020,
                                    "GETEC_DGM_AACHEN_VDRAW", MelbeVik.BaseName);
                            else
                                VdTools.CreatePolyline2D(_vdDocument, polyPoints, start, end - start,
                                    actHeightRounded,
                                    needToUnsmooth ? VdConstSplineFlag.SFlagFITTING : VdConstSplineFlag.SFlagSTANDARD,
                                    style.LineWidth, style.FullLayer, style.Color.SysColor, 9020,
                                    "GETEC_DGM_AACHEN_VDRAW", MelbeVik.BaseName);
                            start = end;
                        }
                    } while (end < numberPoints);
                }
            } while (i < MelbeVik.ContourLines.Count);

            // The style's layer is unfrozen once all polylines and labels for this height are in.
            VdTools.FreezeLayer(style.FullLayer, _vdDocument, false);
            return true;
        }

        /// <summary>
        /// Finds the next place after index ia where a label of textLength fits. The gap start goes
        /// into startPoint and the gap end into nextPoint; ie gets the segment holding the gap
        /// start and it the index after the gap end. It returns false, with ie moved on, when no
        /// label fits.
        /// </summary>
        private bool IsTextPossible(Point3D[] polyPoints, int polyPointsCount, int ia, ref int ie, ref int it,
            bool isIsoBeginning, Point3D startPoint, Point3D nextPoint, double textLength, double isoStepText)
        {
            double distance;
            Point3D point3D1 = new Point3D();
            Point3D maxRangeBeg = new Point3D();
            Point3D linePoint2 = new Point3D();
            CIRCLE_2D circle = new CIRCLE_2D();
            // At the beginning of a line the distance starts at 0.9 of isoStepText, so the first
            // label comes after a tenth of the usual spacing. A first segment longer than 50 times
            // the spacing gets no label: ie moves on by one point and false is returned.
            if (isIsoBeginning)
                distance = isoStepText * 0.9;
            else if (polyPoints[ia].Distance2D(polyPoints[ia + 1]) / isoStepText > 50.0)
            {
                ie = ia + 1;
                return false;
            }
            else
                distance = 0.0;

            // Segment lengths are summed until isoStepText is reached; if the line ends first, no
            // label fits.
            int i;
            for (i = ia + 1; distance < isoStepText && i < polyPointsCount; ++i)
                distance += polyPoints[i - 1].Distance2D(polyPoints[i]);
            if (i >= polyPointsCount && distance <= isoStepText)
            {
                ie = polyPointsCount;
                return false;
            }

            // ie is the segment where the spacing is reached, and num8 is how far into it the gap
            // starts. Example: segments of 4, 3 and 5 after ia with spacing 6 reach 7 in the
            // second segment, so ie is ia + 1, num7 is 4 and the gap starts 2 into that segment.
            ie = i - 2;
            double num6 = polyPoints[ie].Distance2D(polyPoints[ie + 1]);
            double num7 = distance - num6;
            double num8 = isoStepText - num7;
            this.CutEdge(polyPoints[ie], polyPoints[ie + 1], startPoint, num8);
            do
            {
                // polyPoints[ie] is replaced by the gap start while measuring and is put back from
                // maxRangeBeg on every way out.
                it = ie + 1;
                maxRangeBeg.Set(polyPoints[ie]);
                polyPoints[ie].Set(startPoint);
                double num9 = 0.0;
                var directionChanged = false;
                while (true)
                {
                    num9 += polyPoints[it - 1].Distance2D(polyPoints[it]);
                    double distance2D = polyPoints[ie].Distance2D(polyPoints[it]);
                    // it moves on until both the path length and the straight distance from the
                    // gap start exceed textLength. Reaching the last point first means there is no
                    // room, and false is returned.
                    if (num9 > textLength && distance2D > textLength) break;
                    if (it == polyPointsCount - 1)
                    {
                        polyPoints[ie].Set(maxRangeBeg);
                        ie = polyPointsCount;
                        return false;
                    }

                    // If the direction from the gap start to the following point differs from the
                    // first segment's direction by IsoDiffWinkel or more, the line bends under the
                    // label, and the attempt restarts from the next point.
                    if (Math.Abs(aldenorGeo.DiffRichtungswinkel(
                            aldenorGeo.Richtungswinkel(polyPoints[ie], polyPoints[ie + 1]),
                            aldenorGeo.Richtungswinkel(polyPoints[ie], polyPoints[it + 1]))) <
                        CL_melbeVik_App.Defaults.IsoDiffWinkel)
                    {
                        ++it;
                    }
                    else
                    {
                        directionChanged = true;
                        break;
                    }
                }

                if (directionChanged)
                {
                    polyPoints[ie].Set(maxRangeBeg);
                    ++ie;
                    startPoint.Set(polyPoints[ie]);
                    continue;
                }

                // When the label ends in the same segment, the gap end is cut at textLength along
                // it. Otherwise the gap end is where a circle of radius textLength around the gap
                // start meets segment it - 1 to it, with a straight cut as fallback.
                if (ie == it - 1)
                    this.CutEdge(polyPoints[ie], polyPoints[it], nextPoint, textLength);
                else
                {
                    circle.rad = textLength;
                    circle.cp.Set(polyPoints[ie]);
                    if (!CLgtcTG.intcircleln_ls(circle, polyPoints[it - 1], polyPoints[it], point3D1, linePoint2,
                            out var _))
                    {
                        this.CutEdge(polyPoints[ie], polyPoints[it], nextPoint, textLength);
                    }
                    else
                    {
                        nextPoint.Set(point3D1);
                        nextPoint.Z = polyPoints[ie].Z;
                    }
                }

                polyPoints[ie].Set(maxRangeBeg);
                return true;
            } while (ie < polyPointsCount);

            ie = polyPointsCount;
            return false;
        }

        /// <summary>
        /// Places point3 at the given 2D distance from point1 towards point2 and interpolates z
        /// with the same fraction. Example: (0, 0, 10) to (3, 4, 20) with length 2.5 gives scale
        /// 0.5 and (1.5, 2, 15). Points that coincide in 2D make the scale infinite or NaN.
        /// </summary>
        private void CutEdge(Point3D point1, Point3D point2, Point3D point3, double length)
        {
            var scale = length / point1.Distance2D(point2);
            var deltaX = point2.X - point1.X;
            point3.X = point1.X + deltaX * scale;
            var deltaY = point2.Y - point1.Y;
            point3.Y = point1.Y + deltaY * scale;
            var deltaZ = point2.Z - point1.Z;
            point3.Z = point1.Z + deltaZ * scale;
        }
        #endregion

        #region Xml

        /// <summary>
        /// Converts every vdPolyface on a layer named name in the given document. It returns false
        /// when none matches or when a conversion fails. _dgmInfo and MelbeVik are reset first, so
        /// even a failed attempt clears the current model.
        /// </summary>
        private bool LoadPolyface(string name, vdDocument vdDocument)
        {
            _dgmInfo = new DgmInfo();
            _dgmInfo.SetDefaultLayers();
            vdSelection pSelect = vdDocument.Selections.Add("3D_Faces");
            vdFilterObject filter = new vdFilterObject();
            filter.Types.AddItem("vdPolyface");
            pSelect.FilterSelect(filter);
            var conversionresult = DGM_Result.EXEC;
            try
            {
                #region clear tmp file

                Clear();

                #endregion

                for (var i = 0; i < pSelect.Count; ++i)
                {
                    var polyface = (vdPolyface)pSelect[i];
                    if (!polyface.Layer.Name.Equals(name)) continue;
                    // polyface found
                    conversionresult = this.ConvertPolyface(polyface);
                    if (conversionresult != DGM_Result.OK)
                        return false;
                }
            }
            finally
            {
                pSelect.RemoveAll();
                vdDocument.Selections.RemoveItem(pSelect);
            }

            return conversionresult == DGM_Result.OK;
        }

        /// <summary>
        /// Reads the vd3DFace entities on the named layer. Each face gives its first three vertices
        /// as one triangle, so a fourth corner is ignored. A vertex within 0.01 of an existing
        /// point reuses that point, so neighbouring faces share Punkte. Returns true once at least
        /// one face was read.
        /// </summary>
        private bool Load3DPolyface(string name, vdDocument vdDocument)
        {
            _dgmInfo = new DgmInfo();
            _dgmInfo.SetDefaultLayers();

            vdSelection pSelect = vdDocument.Selections.Add("3D_Faces");
            vdFilterObject filter = new vdFilterObject();
            filter.Types.AddItem("vd3DFace");
            pSelect.FilterSelect(filter);
            var success = false;
            try
            {
                #region clear tmp file

                Clear();

                #endregion

                var dummy = -1;
                var tri = new int[4];
                for (var i = 0; i < pSelect.Count; ++i)
                {
                    var face = (vd3DFace)pSelect[i];
                    if (!face.Layer.Name.Equals(name)) continue;
                    for (int j = 0; j < 3; j++)
                    {
                        var pt = new Point3D(face.VertexList[j].x, face.VertexList[j].y, face.VertexList[j].z);
                        if (MelbeVik.Punkte.PunktExistiert(pt, 0.01, out dummy))
                        {
                            tri[j] = dummy;
                        }
                        else
                        {
                            MelbeVik.Punkte.AddNewPunkt(pt, null, out dummy);
                            tri[j] = dummy;
                        }
                    }

                    MelbeVik.AddDreieck(tri[0], tri[1], tri[2]);
                    success = true;
                }
            }
            finally
            {
                pSelect.RemoveAll();
                vdDocument.Selections.RemoveItem(pSelect);
            }

            return success;
        }

        /// <summary>
        /// Draws a regular grid as one quad polyface: one vertex per grid node, row by row, then
        /// one four-corner face per cell. The handle of the new polyface is returned.
        /// </summary>
        private vdHandle DrawGridNet(aldenorGridNetExtended gridNet, string layer, bool meterProgress)
        {
            // show gradient colors
            MelbeVik.Application.m_bShowMitFarbe = _dgmInfo.ShowGradientColor;
            var zPoint = new Point3D();
            var progressBarPercent = 0;
            var progressBarPercent2 = 0d;
            VdTools.AddNewLayer(layer, _vdDocument);
            if (meterProgress)
            {
                _vdDocument.MeterProgress.start("", 100);
                _vdDocument.MeterProgress.SetProgressBarPercent(progressBarPercent2);
            }

            vdPolyface polyface = new vdPolyface(_vdDocument);
            polyface.Layer = _vdDocument.Layers.FindName(layer);
            var faceCount = gridNet.Count_HY * gridNet.Count_RX;
            for (var j = 0; j < gridNet.Count_HY; ++j)
            {
                for (var i = 0; i < gridNet.Count_RX; ++i)
                {
                    // When ScaleZ is not 1, Z is scaled around the bottom-left height, and then
                    // OffsetZ is added. Example: value 110, bottom-left 100, ScaleZ 2 and OffsetZ
                    // 0 give (110 - 100) * 2 + 100 = 120.
                    gridNet.PunktKoordinaten(zPoint, i, j);
                    zPoint.Z = gridNet.Data[i][j].Value;
                    if (gridNet.ScaleZ != 1.0)
                    {
                        zPoint.Z -= gridNet.Point_BottomLeft.Z;
                        zPoint.Z *= gridNet.ScaleZ;
                        zPoint.Z += gridNet.Point_BottomLeft.Z;
                    }

                    zPoint.Z += gridNet.OffsetZ;
                    ++progressBarPercent;
                    polyface.VertexList.Add(new gPoint(zPoint.X, zPoint.Y, zPoint.Z));
                }

                if (meterProgress)
                    _vdDocument.MeterProgress.SetProgressBarPercent(progressBarPercent * 100.0 / faceCount / 2.0);
            }

            var color = -1;
            var faceCount2 = (gridNet.Count_HY) * (gridNet.Count_RX);
            var layerIndex = -1;
            for (var j = 0; j < gridNet.Count_HY - 1; ++j)
            {
                for (var i = 0; i < gridNet.Count_RX - 1; ++i)
                {
                    // Vertex numbers are 1-based and row-major by Count_RX. Example: Count_RX 4
                    // and the cell at i 1, j 0 give corners 2, 3, 7 and 6.
                    var p1 = j * gridNet.Count_RX + i + 1;
                    var p2 = j * gridNet.Count_RX + i + 1 + 1;
                    var p3 = (j + 1) * gridNet.Count_RX + i + 1 + 1;
                    var p4 = (j + 1) * gridNet.Count_RX + i + 1;
                    var faceIsDrawn = 1;
                    if (MelbeVik.Application.m_bShowMitFarbe)
                    {
                        // - Anwendung der Mittelwertdurchschnitt-Berechnung für die Layereinstufung der Facetten
                        var attributeCurrentFace = (gridNet.Data[i][j].Value -
                                                    gridNet.ValueZ[i][j].Value +
                                                    (gridNet.Data[i][j + 1].Value - gridNet.ValueZ[i][j + 1].Value) +
                                                    (gridNet.Data[i + 1][j].Value - gridNet.ValueZ[i + 1][j].Value) +
                                                    (gridNet.Data[i + 1][j + 1].Value -
                                                     gridNet.ValueZ[i + 1][j + 1].Value)) / 4.0;

                        // With gradient display, the face colour index comes from the mesh colour;
                        // otherwise layerIndex stays -1.
                        layerIndex = VdTools.SysColorToColorIndex(_vdDocument, _dgmInfo.MeshColor);
                    }

                    ++color;

                    if (faceIsDrawn == 0) continue;
                    polyface.AddFaceItem(p1, p2, p3, p4, layerIndex);
                }

                if (meterProgress)
                    _vdDocument.MeterProgress.SetProgressBarPercent((faceCount2 + color) * 100.0 / faceCount2 / 2.0);
            }

            // The mesh colour's alpha is applied with blend transparency whatever its value, while
            // DrawAsMesh applies blending only below 255.
            polyface.PenColor.SystemColor = _dgmInfo.MeshColor;
            polyface.PenColor.AlphaBlending = _dgmInfo.MeshColor.A;
            polyface.TransparencyMethod = vdFigure.TransparencyMethodEnum.vdTransparencyBlend;
            if (MelbeVik.Application.m_bShowMitFarbe)
            {
                _vdDocument.RenderMode = vdRender.Mode.Render;
                ElevatedGradientColors gradientColors = new ElevatedGradientColors();
                foreach (var layer1 in _dgmInfo.GradientLayers)
                {
                    gradientColors.Elevations.Add(layer1.To);
                    gradientColors.SetAt(layer1.To, layer1.Color);
                }

                polyface.GradientColors = gradientColors;
            }

            VdTools.AddToActiveLayoutEntities(_vdDocument, polyface);
            if (meterProgress)
                _vdDocument.MeterProgress.stop();
            _vdDocument.Redraw(true);

            return polyface.Handle;
        }

        /// <summary>
        /// True when the first XData entry has the DGM name, its value equals baseName (or baseName
        /// is empty), and the second entry's value equals id. The casts throw InvalidCastException
        /// if those values hold other types.
        /// </summary>
        private bool IsDGM(vdFigure figure, int id, string baseName = null)
        {
            var xD = figure.XProperties;
            return xD != null && xD[0].Name == "GETEC_DGM_AACHEN_VDRAW" &&
                   (string.IsNullOrEmpty(baseName) || ((string)xD[0].PropValue).Equals(baseName)) &&
                   (int)xD[1].PropValue == id;
        }

        /// <summary>
        /// Reads the DGM name from the second entry, needs at least two entries, and accepts only
        /// IDs 9010 and 9011; an empty baseName accepts every DGM.
        /// </summary>
        private bool IsDGM(vdXProperties xData, string baseName)
        {
            if (xData == null || xData.Count <= 1 || xData[1].Name != "GETEC_DGM_AACHEN_VDRAW" ||
                (!string.IsNullOrEmpty(baseName) &&
                 !((string)xData[0].PropValue).Equals(baseName)))
                return false;
            var value = (int)xData[1].PropValue;
            return value == 9010 || value == 9011;
        }

        private bool IstDGMElement(vdXProperties xData, string csBaseName)
        {
            if (xData == null || xData.Count <= 1 || xData[1].Name != "GETEC_DGM_AACHEN_VDRAW" ||
                (!string.IsNullOrEmpty(csBaseName) &&
                 !((string)xData[0].PropValue).Equals(csBaseName)))
                return false;
            // Applies the same name and base-name test as IsDGM(vdXProperties), but accepts 9010
            // to 9014, 9016 and 9020, which also leaves out 9015.
            var nID = (int)xData[1].PropValue;
            // 9021 and 9040 are outside this set, so SelectAllEntitiesInDrawing leaves them out.
            return nID is >= 9010 and <= 9014 || nID == 9016 || nID == 9020;
        }

        #endregion
        /// <summary>
        /// Orders points by their 2D distance to the nearest existing point of MelbeVik, rounded to
        /// 3 decimals. OrderBy is stable, so distances that are equal after rounding keep input
        /// order. Example: 0.0004 and 0.0001 both round to 0 and stay as given.
        /// </summary>
        private List<Point3D> SortPoints(List<Point3D> points)
        {
            var pointInfo = new List<Tuple<Point3D, double>>();
            foreach (var point in points)
            {
                var nearestPoint = new Point3D();
                MelbeVik.GetNearestPoint(point, nearestPoint);
                pointInfo.Add(new Tuple<Point3D, double>(point, point.Distance2D(nearestPoint)));
            }
            return pointInfo.OrderBy(x => Math.Round(x.Item2, 3)).Select(x => x.Item1).ToList();
        }
        #endregion
    }
}
