/*
 * Wraps one vdDocument and exposes its display settings, layers, line types, line weights, blocks,
 * clipboard and file operations through several interfaces, converting between plain .NET values
 * (Color, names, bool flags) and the library's own objects. Setters that only change how the
 * drawing looks mostly surround their work with UndoHistory.PushEnable(false) and PopEnable, so
 * the change is not recorded as an undo step, and then regenerate the drawing. Colors given to
 * SetColors are only held in _lastColors until ApplyVisualSettings copies them into the document.
 * NewDocument and OpenDocument call ApplyVisualSettings and then SetInitState, which clears the
 * modified flag and the undo history. Line weights are converted from hundredths of a millimetre
 * to 96-DPI pixels, with a minimum for zero or negative values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MeldaVik.Interfaces;
using MeldaVik.Model;
using OBMENO_Files.Model;
using VectorDraw.Actions;
using VectorDraw.Export;
using VectorDraw.Geometry;
using VectorDraw.Professional.ActionUtilities;
using VectorDraw.Professional.Components;
using VectorDraw.Professional.Constants;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Render;

namespace MeldaVik.Utilities;

public sealed partial class VdContainer : IVdContainer, IFile, IDraw, ICalculate, IOsnapMode, ISelection, IView, IPrint, ITools
{
    private readonly DefObjects _defObjects;
    private readonly vdDocument _vdDocument;
    private Action<Dictionary<Type, List<IInfoObject>>> _updateOnSelection;
    /// <summary>
    /// Holds the four colors from SetColors under fixed keys; ApplyVisualSettings reads all four,
    /// so SetColors must run before it or the lookups throw KeyNotFoundException.
    /// </summary>
    private readonly Dictionary<string, Color> _lastColors;
    /// <summary>
    /// Callback stored by RegisterOnLayoutChanged and invoked by LayoutActivated when the document
    /// activates another layout.
    /// </summary>
    private Action _layoutChanged;
    private Action<string> _helpAction;

    public VdContainer(vdDocument vdDocument)
    {
        _lastColors = new Dictionary<string, Color>();
        _vdDocument = vdDocument;
        _defObjects = new DefObjects();
        UndoHistory = new UndoHistory(_vdDocument);
    }

    /// <summary>
    /// Pixels per millimetre at 96 DPI: 96 / 25.4 ≈ 3.78.
    /// </summary>
    private double MilliToPixFactor => 96.0 / 25.4;

    /// <summary>
    /// Thinnest drawn weight, 0.05 mm ≈ 0.19 px, used for BYBLOCK, for BYLAYER without a layer, and
    /// by CorrectWeight for zero or negative weights.
    /// </summary>
    private double MinimalLineWeight => 0.05 * MilliToPixFactor;

    #region Properties

    public vdDocument Document => _vdDocument;

    public bool IsModified => _vdDocument.IsModified;

    public string FilePath => _vdDocument.FileName;

    public string FileFormat => _vdDocument.FileProperties.ExternalFileVersion;

    public string Version => _vdDocument.Version;

    public bool LineWeightDisplay
    {
        get => _vdDocument.LineWeightDisplay;
        set
        {
            // An unchanged value returns before any regeneration, which would otherwise redraw
            // every figure for nothing.
            if (value == _vdDocument.LineWeightDisplay)
                return;

            _vdDocument.UndoHistory.PushEnable(false);
            _vdDocument.LineWeightDisplay = value;
            _vdDocument.CommandAction.RegenAll();
            _vdDocument.UndoHistory.PopEnable();
        }
    }

    public bool BlockAttributeHandlesVisible
    {
        get => _vdDocument.GripBlock != 0;
        set
        {
            // Only switching off while already off is skipped; switching on always reassigns
            // AllAttributes and regenerates, even when grips are already on.
            if (!value && _vdDocument.GripBlock == 0)
                return;

            _vdDocument.UndoHistory.PushEnable(false);

            if (value)
                _vdDocument.GripBlock = vdDocument.VdConstGripBlock.AllAttributes;
            else
                _vdDocument.GripBlock = vdDocument.VdConstGripBlock.None;

            _vdDocument.CommandAction.RegenAll();
            _vdDocument.UndoHistory.PopEnable();
        }
    }

    public bool ModelActive => _vdDocument.ActiveLayOut.IsModel;

    /// <summary>
    /// A count of exactly one is reported as no action active; only two or more count as a running
    /// action.
    /// </summary>
    public bool IsActionActive => _vdDocument.ActionLayout.OverAllActiveActions != null &&
                                  _vdDocument.ActionLayout.OverAllActiveActions.Count > 1;

    public bool MultiSelection { get; set; }

    public bool GripSelectionExists
    {
        get
        {
            var gripSelection = _vdDocument.GetGripSelection();
            var filterObject = new vdFilterObject();
            filterObject.Deleted = 0;
            // The handler is detached so that filtering deleted figures out of the grip selection
            // does not raise OnGripSelectionModified. It is attached again afterwards, whether or
            // not it was attached before.
            _vdDocument.GripSelectionModified -= OnGripSelectionModified;
            gripSelection.ApplyFilter(filterObject);
            _vdDocument.GripSelectionModified += OnGripSelectionModified;
            return gripSelection.Count > 0;
        }
    }

    public bool AutoGrip
    {
        get => _vdDocument.EnableAutoGripOn;
        set => _vdDocument.EnableAutoGripOn = value;
    }

    public bool ActionCancelled => _actionCancelled;

    /// <summary>
    /// The getter checks ByLayer before ByBlock, so a color with both flags set reads as ByLayer.
    /// </summary>
    public EInheritance ActiveColorInheritance
    {
        get
        {
            if (_vdDocument.ActivePenColor.ByLayer)
                return EInheritance.ByLayer;
            if (_vdDocument.ActivePenColor.ByBlock)
                return EInheritance.ByBlock;
            return EInheritance.Own;
        }
        set
        {
            switch (value)
            {
                // ByLayer only sets that flag and leaves ByBlock as it was.
                case EInheritance.ByLayer:
                    _vdDocument.ActivePenColor.ByLayer = true;
                    break;
                case EInheritance.ByBlock:
                    _vdDocument.ActivePenColor.ByLayer = false;
                    _vdDocument.ActivePenColor.ByBlock = true;
                    break;
                case EInheritance.Own:
                    _vdDocument.ActivePenColor.ByLayer = false;
                    _vdDocument.ActivePenColor.ByBlock = false;
                    break;
            }
        }
    }

    public Color ActivePenColor
    {
        get
        {
            // ByBlock and Own both read the document's active pen color; only ByLayer reads the
            // active layer's pen color. Each adds its AlphaBlending as transparency.
            switch (ActiveColorInheritance)
            {
                case EInheritance.ByLayer:
                    return Tools.AddTransparency(_vdDocument.ActiveLayer.PenColor.SystemColor, _vdDocument.ActiveLayer
                        .PenColor.AlphaBlending);
                case EInheritance.ByBlock:
                    return Tools.AddTransparency(_vdDocument.ActivePenColor.SystemColor, _vdDocument.ActivePenColor
                        .AlphaBlending);
                case EInheritance.Own:
                    return Tools.AddTransparency(_vdDocument.ActivePenColor.SystemColor, _vdDocument.ActivePenColor
                        .AlphaBlending);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        // The alpha channel of the given color becomes the blending value, so a color with A = 128
        // is stored with blending 128.
        set => _vdDocument.ActivePenColor = new vdColor(value, value.A);
    }

    public vdLineType ActiveLineType
    {
        get => _vdDocument.ActiveLineType;
        set => _vdDocument.ActiveLineType = value;
    }

    public VdConstLineWeight ActiveLineWeight
    {
        get => _vdDocument.ActiveLineWeight;
        set => _vdDocument.ActiveLineWeight = value;
    }

    public double MouseElevation => _vdDocument.MouseElevation;

    public string ActiveLayoutName => _vdDocument.ActiveLayOut.Name;

    public gPoint ViewCenter => _vdDocument.ActionLayout.ViewCenter;

    public bool CubeVisible
    {
        get => _vdDocument.ViewCube.Display == vdViewCube.ViewCubeDisplayFlags.ViewCube_All;
        set
        {
            // Hiding clears only the backplane flag, so the getter reports false for any display
            // value other than ViewCube_All.
            _vdDocument.ViewCube.Display = value
                ? vdViewCube.ViewCubeDisplayFlags.ViewCube_All
                : vdViewCube.ViewCubeDisplayFlags.ViewCube_All & ~vdViewCube.ViewCubeDisplayFlags.ViewCube_Backplane;
            _vdDocument.Invalidate();
        }
    }

    public string ActualUCS
    {
        get
        {
            // The first named UCS whose matrix equals the active layout's World2UserMatrix gives
            // the name; without a match the result is "World".
            foreach (vdNamedUCS ncs in _vdDocument.NamedUCSs)
                if (ncs.UCSMatrix == _vdDocument.ActiveLayOut.World2UserMatrix)
                    return ncs.Name;
            return "World";
        }
        set
        {
            if (value == "World")
            {
                _vdDocument.CommandAction.UCSWorld();
                return;
            }

            // An unknown name changes nothing. Every named UCS with the given name is applied in
            // turn, so with duplicates the last one wins.
            foreach (vdNamedUCS ncs in _vdDocument.NamedUCSs)
                if (ncs.Name == value)
                    _vdDocument.ActiveLayOut.UCS(ncs);
        }
    }

    public bool RenderMode
    {
        // Any non-zero render mode counts as rendered.
        get => (int)_vdDocument.RenderMode != 0;
        set
        {
            _vdDocument.UndoHistory.PushEnable(false);

            // Only the switch to rendered mode regenerates afterwards; the wireframe switch relies
            // on View3D_Wire2d alone.
            if (value)
            {
                vdCommandAction.View3D_Render(_vdDocument);
                _vdDocument.CommandAction.RegenAll();
            }
            else
            {
                vdCommandAction.View3D_Wire2d(_vdDocument);
            }

            _vdDocument.UndoHistory.PopEnable();
        }
    }

    public bool HatchVisible
    {
        get => _vdDocument.GlobalRenderProperties.ShowHatches;
        set
        {
            _vdDocument.GlobalRenderProperties.ShowHatches = value;
            _vdDocument.CommandAction.RegenAll();
        }
    }

    public bool SelectionPreview
    {
        // Any preview flag other than On reads as false.
        get => _vdDocument.GlobalRenderProperties.SelectionPreview == vdRenderGlobalProperties.SelectionPreviewFlags.On;
        set => _vdDocument.GlobalRenderProperties.SelectionPreview = value
            ? vdRenderGlobalProperties.SelectionPreviewFlags.On
            : vdRenderGlobalProperties.SelectionPreviewFlags.Off;
    }

    public IUndoHistory UndoHistory { get; }

    #endregion Properties

    #region Action

    private bool _actionCancelled;

    #endregion

    #region View

    public void SetColors(Color backgroundColor,
        Color foregroundColor,
        Color cursorColor,
        Color osnapColor)
    {
        // Clearing first lets repeated calls replace the earlier colors, which Add would otherwise
        // reject as duplicate keys. Nothing is shown until ApplyVisualSettings runs.
        _lastColors.Clear();
        _lastColors.Add("BackgroundColor", backgroundColor);
        _lastColors.Add("ForegroundColor", foregroundColor);
        _lastColors.Add("CursorColor", cursorColor);
        _lastColors.Add("OsnapColor", osnapColor);
    }

    public void ApplyOperationalSettings()
    {
        // Both values are set through type names, not through this document, so they apply to
        // every document in the process.
        PlineOperations.UseAdvancedAlgorithm = PlineOperations.AdvancedAlgorithm.Default;
        BaseAction.OsnapCrossPointsAddvalue = OsnapPoints.OsnapCrossPointsAddenum.AddNone;
    }

    public void ApplyVisualSettings(bool lineWeightDisplay)
    {
        // None of these settings is recorded for undo, and one RegenAll at the end shows them all.
        _vdDocument.UndoHistory.PushEnable(false);
        _vdDocument.Palette.Background = _lastColors["BackgroundColor"];
        _vdDocument.Palette.Forground = _lastColors["ForegroundColor"];
        _vdDocument.GlobalRenderProperties.CursorAxisColor = _lastColors["CursorColor"];
        _vdDocument.GlobalRenderProperties.CursorPickColor = _lastColors["CursorColor"];
        // The selection preview reuses the osnap color with transparency 100 added by
        // Tools.AddTransparency.
        _vdDocument.GlobalRenderProperties.SelectionPreviewColor = Tools.AddTransparency(_lastColors["OsnapColor"], 100);
        _vdDocument.GlobalRenderProperties.ShowHatches = true; // Muss sein, da beim Start vereinzelt deaktiviert
        _vdDocument.GlobalRenderProperties.OsnapColor = _lastColors["OsnapColor"];
        _vdDocument.GlobalRenderProperties.OsnapSize = 20;
        _vdDocument.OsnapDialogKey = Keys.None;
        _vdDocument.OsnapModePreserve = true;
        _vdDocument.OsnapDialogKey = Keys.None; //strg tritt schon anderweitig auf
        _vdDocument.OsnapDialogButton = MouseButtons.None;
        // Resets the view offset of the active layout to the origin.
        _vdDocument.ActiveLayOut.World2ViewMatrix.Offset = new gPoint();
        _vdDocument.InsUnits = vdDocument.InsUnitsEnum.NoUnit; //nicht mm wegen Skalierung (World 2 View) bei y-Wert
        _vdDocument.LineWeightDisplay = lineWeightDisplay;
        _vdDocument.EnableUrls = false;
        _vdDocument.CommandAction.RegenAll();
        _vdDocument.UndoHistory.PopEnable();
    }

    public void ApplyScaleFactor(double factor)
    {
        // Each size is multiplied and rounded by Convert.ToInt32 to the nearest even integer on
        // ties: a grip size of 5 with factor 1.5 gives 7.5, which becomes 8. Repeated calls
        // compound the factors.
        _vdDocument.GlobalRenderProperties.CSAxisSize = Convert.ToInt32(_vdDocument.GlobalRenderProperties.CSAxisSize * factor);
        _vdDocument.GlobalRenderProperties.CSAxisWidth = Convert.ToInt32(_vdDocument.GlobalRenderProperties.CSAxisWidth * factor);
        _vdDocument.GlobalRenderProperties.AxisSize = Convert.ToInt32(_vdDocument.GlobalRenderProperties.AxisSize * factor);
        _vdDocument.GlobalRenderProperties.PickSize = Convert.ToInt32(_vdDocument.GlobalRenderProperties.PickSize * factor);
        _vdDocument.GlobalRenderProperties.GripSize = Convert.ToInt32(_vdDocument.GlobalRenderProperties.GripSize * factor);
        _vdDocument.GlobalRenderProperties.OsnapSize = Convert.ToInt32(_vdDocument.GlobalRenderProperties.OsnapSize * factor);
    }

    public void SetInitState()
    {
        // Clears both the modified flag and the undo history, so a freshly opened or created
        // document cannot be undone past its loaded state.
        _vdDocument.IsModified = false;
        UndoHistory.ClearAll();
    }

    #endregion View

    #region Layer

    public bool AddNewLayer(string name)
    {
        // Names are compared with ==, which is case-sensitive; an existing name returns false and
        // leaves that layer untouched.
        foreach (vdLayer vdLayer in _vdDocument.Layers)
            if (vdLayer.Name == name)
                return false;

        var layer = new vdLayer(_vdDocument, name);
        _vdDocument.Layers.AddItem(layer);
        layer.Update();
        return true;
    }

    public bool AddNewLayer(string name,
        bool on,
        bool frozen,
        bool locked,
        Color color,
        vdLineType lineType,
        VdConstLineWeight lineWeight)
    {
        // The given properties are set only on a newly created layer. For an existing name nothing
        // is changed and the result is false.
        if (AddNewLayer(name))
        {
            var layer = _vdDocument.Layers.FindName(name);
            layer.On = on;
            layer.Frozen = frozen;
            layer.Lock = locked;
            layer.PenColor = new vdColor(color, color.A);
            layer.LineType = lineType;
            layer.LineWeight = lineWeight;
            return true;
        }

        return false;
    }

    public vdLayer FindLayer(string name)
    {
        return _vdDocument.Layers.FindName(name);
    }

    public string GetActiveLayerName()
    {
        return _vdDocument.ActiveLayer.Name;
    }

    public bool SetActiveLayer(string name)
    {
        var layer = _vdDocument.Layers.FindName(name);
        // A missing name returns false and leaves the active layer unchanged. The layer is
        // unfrozen before it is made active.
        if (layer == null)
            return false;
        layer.Frozen = false;
        _vdDocument.ActiveLayer = layer;
        return true;
    }

    public Dictionary<string, vdLayer> GetAllLayers()
    {
        var layers = new Dictionary<string, vdLayer>();
        foreach (vdLayer layer in _vdDocument.Layers)
            if (!layer.Deleted)
                layers.Add(layer.Name, layer);
        // The dictionary is rebuilt from the name-sorted sequence so the entries are enumerated in
        // name order.
        return layers.OrderBy(x => x.Key).ToDictionary(x => x.Key, x => x.Value);
    }

    public bool IsLayerEmpty(string name)
    {
        // Only model space entities are checked; figures in paper layouts or block definitions do
        // not make a layer count as used.
        foreach (vdFigure entity in _vdDocument.Model.Entities)
            if (entity.Layer.Name.Equals(name) && !entity.Deleted)
                return false;

        return true;
    }

    public void DeleteLayer(string name, bool excludeFromHistory)
    {
        // When excluded, both deletion steps below fall inside one disabled-undo span.
        if (excludeFromHistory)
            _vdDocument.UndoHistory.PushEnable(false);

        // Objects on the layer are removed before the layer itself is removed together with its
        // blocks.
        VdTools.DeleteAllObjectsOnLayer(name, _vdDocument);
        VdTools.RemoveLayerWithBlocks(FindLayer(name), _vdDocument);

        if (excludeFromHistory)
            _vdDocument.UndoHistory.PopEnable();
    }

    #endregion Layer

    #region LineType

    public List<LineType> GetAllLineTypes(string layer, double scale)
    {
        var lineTypes = new List<LineType>();
        foreach (vdLineType lineType in _vdDocument.LineTypes)
        {
            // Each line type is drawn into a 90 × 30 preview bitmap at the given scale.
            var bitmap = VdTools.CreateLineTypeBitmap(lineType, 90, 30, scale);
            lineTypes.Add(new LineType(lineType.Name, bitmap));
        }

        // With a layer given, the ByLayer entry shows the bitmap of that layer's own line type.
        // First throws InvalidOperationException if no entry is named ByLayer or BYLAYER, or if
        // the layer's line type is not among the entries.
        if (!string.IsNullOrEmpty(layer))
            lineTypes.First(x => x.Name is "ByLayer" or "BYLAYER").Bitmap = lineTypes.First(x => x.Name == GetLayerLineType(layer)).Bitmap;

        return lineTypes.OrderBy(lineType => lineType.Name).ToList();
    }

    public string GetLayerLineType(string layer)
    {
        return _vdDocument.Layers.FindName(layer).LineType.Name;
    }

    public vdLineType GetLineType(string name)
    {
        return _vdDocument.LineTypes.FindName(name);
    }

    #endregion LineType

    #region LineWeight

    /// <summary>
    /// The three inheritance entries come first, followed by one "x mm" entry for each non-negative
    /// VdConstLineWeight value, in the order Enum.GetValues returns them.
    /// </summary>
    public List<LineWeight> GetAllLineWeights(string layer)
    {
        var lineWeights = new List<LineWeight>();
        var lineWeightValues = Enum.GetValues(typeof(VdConstLineWeight));
        // The document's weight is in hundredths of a millimetre: 35 gives 0.35 mm × 3.78 ≈ 1.32
        // px.
        lineWeights.Add(new LineWeight("BYDOCUMENT",
            CorrectWeight((int)_vdDocument.LineWeight / 100.0 * MilliToPixFactor),
            (int)VdConstLineWeight.ByDocument));
        lineWeights.Add(new LineWeight("BYLAYER",
            string.IsNullOrEmpty(layer) ? MinimalLineWeight : GetLayerLineWeight(layer),
            (int)VdConstLineWeight.ByLayer));
        lineWeights.Add(new LineWeight("BYBLOCK",
            MinimalLineWeight,
            (int)VdConstLineWeight.ByBlock));
        foreach (int value in lineWeightValues)
        {
            // For example, value 25 gives "0.25 mm" and 0.25 × 3.78 ≈ 0.94 px. Value 0 gives "0
            // mm" drawn at MinimalLineWeight, and negative enum values are left out.
            var mm = value / 100.0;
            if (value >= 0)
                lineWeights.Add(new LineWeight($"{mm} mm", CorrectWeight(mm * MilliToPixFactor), value));
        }

        return lineWeights;
    }

    public double GetLayerLineWeight(string layer)
    {
        // A layer weight of 50 gives 0.5 mm × 3.78 ≈ 1.89 px; zero or negative results become
        // MinimalLineWeight.
        return CorrectWeight((int)_vdDocument.Layers.FindName(layer).LineWeight / 100.0 * MilliToPixFactor);
    }

    private double CorrectWeight(double weight)
    {
        if (weight <= 0)
            return MinimalLineWeight;
        return weight;
    }

    public VdConstLineWeight GetLineWeight(int index)
    {
        // Plain cast without a range check, so any int yields a VdConstLineWeight value, defined
        // or not.
        return (VdConstLineWeight)index;
    }

    #endregion LineWeight

    #region Block

    public List<BlockType> GetAllBlockTypes(Func<string, Bitmap> findBlockBitmap, EExpSelection expSelection)
    {
        // A selection named "AllObjects" is added on every call; in Selected mode it is replaced
        // by the grip selection.
        var selection = _vdDocument.Selections.Add("AllObjects");

        var filterObject = new vdFilterObject();
        filterObject.Deleted = 0;
        // Visible mode filters for visible figures with 1; the other modes pass -1.
        filterObject.Visible = expSelection == EExpSelection.Visible ? (short)1 : (short)-1;

        if (expSelection == EExpSelection.Selected)
        {
            // In Selected mode the grip selection is filtered by the Deleted and Visible settings
            // but not by type. Figures other than inserts and points are skipped in the loop
            // below.
            selection = _vdDocument.GetGripSelection();
            selection.ApplyFilter(filterObject);
        }
        else
        {
            filterObject.Types.AddItem("vdInsert");
            filterObject.Types.AddItem("vdPoint");
            selection.FilterSelect(filterObject);
        }

        var blockTypes = new List<BlockType>();
        // Figures are grouped by block name into one BlockType, which collects the insertion point
        // of every occurrence.
        foreach (vdFigure figure in selection)
        {
            var nr = string.Empty;
            if (figure is vdInsert insert)
            {
                // A number is read only when the first attribute has the tag "NR"; otherwise the
                // point keeps an empty number.
                if (insert.Attributes.Count > 0 && insert.Attributes[0].TagString == "NR")
                    nr = insert.Attributes[0].ValueString;
                var existingBlockType =
                    blockTypes.Find(x => x.Name == insert.Block.Name);
                if (existingBlockType == null)
                {
                    // The caller's bitmap is used first; a generated preview is the fallback when
                    // the callback returns null.
                    var blockBitmap = findBlockBitmap(insert.Block.Name);
                    if (blockBitmap == null)
                        blockBitmap = VdTools.GenerateBlockPreview(_vdDocument, insert.Block.Name);
                    var blockType = new BlockType(insert.Block.Name, blockBitmap);
                    blockType.Points.Add(new LoadedPoint(nr, insert.InsertionPoint.x, insert.InsertionPoint.y,
                        insert.InsertionPoint.z));
                    blockTypes.Add(blockType);
                }
                else
                {
                    existingBlockType.Points.Add(new LoadedPoint(nr, insert.InsertionPoint.x, insert.InsertionPoint.y,
                        insert.InsertionPoint.z));
                }
            }
            else if (figure is vdPoint point)
            {
                // All plain points share one group named "vdPoint", use only the caller's bitmap
                // and always have an empty number.
                var existingBlockType =
                    blockTypes.Find(x => x.Name == "vdPoint");
                if (existingBlockType == null)
                {
                    var blockBitmap = findBlockBitmap("vdPoint");
                    var blockType = new BlockType("vdPoint", blockBitmap);
                    blockType.Points.Add(new LoadedPoint(nr, point.InsertionPoint.x, point.InsertionPoint.y,
                        point.InsertionPoint.z));
                    blockTypes.Add(blockType);
                }
                else
                {
                    existingBlockType.Points.Add(new LoadedPoint(nr, point.InsertionPoint.x, point.InsertionPoint.y,
                        point.InsertionPoint.z));
                }
            }
        }

        return blockTypes;
    }

    #endregion Block

    #region General

    public void Cancel(bool onlyLastAction)
    {
        // Cancel1 is used when only the last action is cancelled; otherwise Cancel is called.
        if (onlyLastAction)
            _vdDocument.CommandAction.Cancel1();
        else
            _vdDocument.CommandAction.Cancel();
    }

    public int Purge()
    {
        return _vdDocument.Purge();
    }

    public void InvalidateWithStandardOffset(Box box)
    {
        // The margin is two grip widths in drawing units: pixel size 0.01 and grip size 10 give
        // 0.2 around the box.
        _vdDocument.Invalidate(box,
            _vdDocument.ActiveActionRender.PixelSize * _vdDocument.ActiveActionRender.GlobalProperties.GripSize * 2);
    }

    public void Redraw(bool now)
    {
        _vdDocument.Redraw(now);
    }

    public void RegisterOnLayoutChanged(Action onLayoutChanged)
    {
        // A later call replaces the stored callback, but each call also adds another subscription
        // of LayoutActivated; DeregisterOnLayoutChanged removes one of them.
        _layoutChanged = onLayoutChanged;
        _vdDocument.ActionLayoutActivated += LayoutActivated;
    }

    private void LayoutActivated(object sender, vdLayout deactivated, vdLayout activated)
    {
        _layoutChanged();
    }

    public void DeregisterOnLayoutChanged()
    {
        _vdDocument.ActionLayoutActivated -= LayoutActivated;
    }

    public void MakeBlockFromDocument(string name, gPoint basePoint)
    {
        // CmdSelect must run first, because the block is made from the selection set named
        // VDRAW_PREVIOUS_SELSET, which is looked up after it.
        _vdDocument.CommandAction.CmdSelect("ALL");
        _vdDocument.CommandAction.CmdMakeBlock(name, basePoint,
            _vdDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET"));
    }

    public void CloneAndAddBlock(vdBlock block)
    {
        // The block is cloned into this document before it is added to the document's blocks.
        var clonedBlock = block.Clone(_vdDocument);
        _vdDocument.Blocks.Add(clonedBlock);
    }

    public bool RemoveBlock(string name)
    {
        var block = _vdDocument.Blocks.FindName(name);
        // False when no block has the name, otherwise the result of RemoveItem.
        if (block == null)
            return false;
        return _vdDocument.Blocks.RemoveItem(block);
    }

    public void Prompt(string text)
    {
        // The text is preceded by a line break so that it starts on its own prompt line.
        _vdDocument.Prompt(Environment.NewLine + text);
        _vdDocument.Prompt(null);
    }

    public double GetMaxDimension()
    {
        var maxBox = new Box();
        // The box is the union of the bounding boxes of all entities in the active layout. With no
        // entities the empty Box's own size is returned.
        foreach (vdFigure figure in _vdDocument.ActiveLayOut.Entities)
            maxBox.AddBox(figure.BoundingBox);

        // Returns the larger side: a 200 × 50 extent gives 200.
        return maxBox.Height > maxBox.Width ? maxBox.Height : maxBox.Width;
    }

    public void ClipCut()
    {
        // Cut and copy both act on the current grip selection.
        _vdDocument.CommandAction.CmdClipCut(_vdDocument.GetGripSelection());
    }

    public void ClipCopy()
    {
        _vdDocument.CommandAction.CmdClipCopy(_vdDocument.GetGripSelection());
    }

    public void ClipPaste()
    {
        _vdDocument.CommandAction.CmdClipPaste(null);
    }

    public vdColor ConvertToVdColor(Color color, byte alphaBlending)
    {
        var vdColor = new vdColor(color, alphaBlending);
        // The document's palette is attached to the new color.
        vdColor.Palette = _vdDocument.Palette;
        return vdColor;
    }

    public void NewDocument()
    {
        // A new document gets the visual settings with line weight display on, and then starts
        // with an empty history and no modified flag.
        _vdDocument.New();
        ApplyVisualSettings(true);
        SetInitState();
    }

    public bool OpenDocument(string filename)
    {
        // On failure nothing else runs and the current settings stay as they are.
        if (_vdDocument.Open(filename))
        {
            ApplyVisualSettings(true);
            ExtendedZoom();
            SetInitState();
            return true;
        }

        return false;
    }

    public bool SaveDocument(DalteDex.Utilities.FileInfo fileInfo)
    {
        return VdTools.SaveDocument(_vdDocument, fileInfo.Path, fileInfo.Version);
    }

    public void AutoSave()
    {
        // Saving to the temporary path changes the document's file name and modified flag, so both
        // are saved here and restored after the save.
        var modified = _vdDocument.IsModified;
        var filename = _vdDocument.FileName;
        // The timestamp is precise to the second, so two autosaves within one second use the same
        // file name. The save result is not checked.
        VdTools.SaveDocument(_vdDocument, Path.Combine(Paths.TempDirPath, "AutoSave" + DateTime.Now.ToString("yyyyMMddTHHmmss") + ".vdml"), "VDML");
        _vdDocument.IsModified = modified;
        _vdDocument.FileName = filename;
    }

    public List<string> GetImagesList()
    {
        var selection = _vdDocument.Selections.Add("AllObjects");
        var filterObject = new vdFilterObject();
        // Images nested inside blocks are not collected; images without a definition are skipped,
        // and a file used by several images is listed once per image.
        filterObject.NestedObjects = false;
        filterObject.Deleted = 0;
        filterObject.Types.AddItem("vdImage");
        selection.FilterSelect(filterObject);
        var paths = new List<string>();
        if (selection.Count > 0)
            foreach (vdImage img in selection)
                if (img.ImageDefinition != null)
                    paths.Add(img.ImageDefinition.FileName);

        return paths;
    }

    public bool ImportPlan(string filename)
    {
        // The plan is opened into a separate document component, so a failed open leaves this
        // document untouched.
        var docComponent = new vdDocumentComponent(new Container());
        var success = docComponent.Document.Open(filename);
        if (!success)
            return success;
        // The copy is bracketed by the "BEGIN" and "END" calls; "END" runs even when copying
        // fails, so the two stay paired. Only a successful copy zooms the view.
        UndoHistory.Undo("BEGIN");
        success = VdTools.CopyDocument(docComponent.Document, _vdDocument, EExpSelection.All, null);
        if (success)
            ExtendedZoom();
        UndoHistory.Undo("END");
        return success;
    }

    #endregion General
}
