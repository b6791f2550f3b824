/*
 * Static helpers for VectorDraw documents. They copy figures from one drawing into another, save
 * files and render views or previews to bitmaps, and insert blocks, text, images and polylines.
 * They also manage layers, selections, colors and extended properties, and convert VectorDraw
 * curves into PolLine point lists. Most creators follow one order: make sure the layer exists with
 * AddNewLayer, bind the new figure with SetUnRegisterDocument and setDocumentDefaults, set its
 * properties, optionally attach XData, then hand it to AddToActiveLayoutEntities and return its
 * handle. The class has no fields, so all state lives in the documents passed in. Some of that
 * state sits in named document selections such as tmpCopy, 3D_Faces, DelLayer and the GrDraw
 * screen selection, and some helpers pause undo recording with paired PushEnable and PopEnable
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using VectorDraw.Geometry;
using VectorDraw.Professional.Constants;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Render;
using Point3d = aldenor.GEO.Point3D;
using PolLine = aldenor.GEO.PolyLine3D;
using aldenor.GEO;

namespace MeldaVik.Utilities;

public static class VdTools
{
    /// <summary>
    /// Kopiert/mergt alle sichtbaren Entities des aktiven Layout einer Zeichnung in das aktive Layout einer anderen Zeichnung
    /// </summary>
    /// <param name="vdDocumentFrom">Quellzeichnung</param>
    /// <param name="vdDocumentTo">Zielzeichnung</param>
    public static bool CopyDocument(vdDocument vdDocumentFrom, vdDocument vdDocumentTo, Model.EExpSelection selectionType, vdSelection gripSelection = null)
    {
        // Both documents are first switched to their Model layout. This way the entity loop below
        // and the merge work on model space, whichever paper layout was open before.
        if (!vdDocumentFrom.Model.IsActive)
        {
            vdDocumentFrom.ActiveLayOut = vdDocumentFrom.Model;
        }

        if (!vdDocumentTo.Model.IsActive)
        {
            vdDocumentTo.ActiveLayOut = vdDocumentTo.Model;
        }

        // The lock-layer mode is saved here and restored as soon as the temporary selection is
        // built, so the changed mode only affects adding items to tmpCopy.
        var stateBefore = vdDocumentFrom.LockLayerMethod;

        // EnableAddToSelections lets figures on locked layers enter the temporary selection, so
        // they are copied along with the rest.
        vdDocumentFrom.LockLayerMethod = VectorDraw.Professional.vdObjects.vdDocument.LockLayerMethodEnum.EnableAddToSelections;

        var vdSelection = vdDocumentFrom.Selections.Add("tmpCopy");

        // Auswahl leeren
        vdSelection.RemoveAll();

        // In Selected mode the caller's gripSelection is the source and must not be null here.
        // Because selectionType is Selected in this branch, the condition inside only drops hidden
        // figures.
        if (selectionType == Model.EExpSelection.Selected)
        {
            foreach (vdFigure item in gripSelection)
            {
                if (item.visibility != vdFigure.VisibilityEnum.Hide && (selectionType != Model.EExpSelection.Visible || (!item.Layer.Frozen)))
                {
                    vdSelection.AddItem(item, true);
                }
            }
        }
        else
        {
            // Every other mode reads the entities of the source's active layout, which is Model
            // after the switch at the top.
            foreach (vdFigure item in vdDocumentFrom.ActiveLayOut.Entities)
            {
                // Hidden figures are skipped in every mode. In Visible mode a figure must also sit
                // on a layer that is on and not frozen. Any other mode takes every figure that is
                // not hidden.
                if (item.visibility != vdFigure.VisibilityEnum.Hide && (selectionType != Model.EExpSelection.Visible || item.Layer.On) && (selectionType != Model.EExpSelection.Visible || (!item.Layer.Frozen)))
                {
                    vdSelection.AddItem(item, true);
                }
            }
        }

        vdDocumentFrom.LockLayerMethod = stateBefore;

        //auswahl von aktueller Zeichnung in Zielzeichnung mergen
        var res = vdDocumentTo.MergeSelection(vdSelection);

        // After the merge the target's active layer is switched on. The boolean from
        // MergeSelection is passed back unchanged.
        vdDocumentTo.ActiveLayer.On = true;

        return res;
    }

    /// <summary>
    /// speichert das <see cref="vdDocument"/> im entsprechendem <paramref name="filePath"/> als <paramref name="version"/>.
    /// </summary>
    /// <param name="vdDocument"></param>
    /// <param name="filePath"></param>
    /// <param name="version"></param>
    /// <returns></returns>
    public static bool SaveDocument(vdDocument vdDocument, string filePath, string version)
    {
        // Only version strings starting with DXF or DWG are written into ExternalFileVersion. Any
        // other value leaves the file properties as they were before SaveAs. The version string
        // must not be null, because StartsWith is called on it.
        if (version.StartsWith("DXF") || version.StartsWith("DWG"))
        {
            vdDocument.FileProperties.ExternalFileVersion = version;
        }

        return vdDocument.SaveAs(filePath);
    }

    /// <summary>
    /// Erstellt eine <see cref="Bitmap"/> aus der Ansicht der aktuellen <paramref name="vdDocument"/> in der entsprechendem Ansicht.
    /// </summary>
    /// <param name="vdDocument"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public static Bitmap SaveView(
        vdDocument vdDocument,
        string type,
        Box boundingBox = null)
    {
        // With no boundingBox, the extents of the active layout decide which part of the drawing
        // ends up in the bitmap.
        var layoutBox = boundingBox ?? vdDocument.ActiveLayOut.GetExtents();

        // The view direction is set before the window zoom, so the zoom to the box corners applies
        // to the chosen view.
        vdDocument.CommandAction.View3D(type);
        vdDocument.CommandAction.Zoom("W", layoutBox.UpperLeft, layoutBox.LowerRight);

        // TransformBy changes the box object itself. When the caller passes boundingBox, that box
        // is in view coordinates after this call.
        layoutBox.TransformBy(vdDocument.World2ViewMatrix);

        // A copy is converted to pixels because layoutBox must stay in view coordinates for
        // RenderToGraphics, while pixelBox only supplies the bitmap size. The int casts cut off
        // fractions, so a width of 320.7 becomes 320 pixels.
        Box pixelBox = new Box(layoutBox);
        pixelBox.TransformBy(vdDocument.View2PixelMatrix);

        Bitmap bitmap = new Bitmap((int)pixelBox.Width, (int)pixelBox.Height);
        Graphics grfx = Graphics.FromImage(bitmap);

        grfx.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
        grfx.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

        // The view-space box is drawn into the full pixel size of the bitmap. The caller receives
        // the bitmap and owns it.
        vdDocument.ActionLayout.RenderToGraphics(grfx, layoutBox, (int)pixelBox.Width, (int)pixelBox.Height);

        return bitmap;
    }

    /// <summary>
    /// Erstellt eine neue <see cref="vdInsert"/> von <paramref name="vdDocument"/>.
    /// Für den Block <paramref name="blockNameOrPath"/> am <paramref name="insertionPoint"/> mit entsprechenden <paramref name="scale"/>, <paramref name="rotation"/>, <paramref name="layer"/> und <paramref name="attribute"/>.
    /// </summary>
    /// <param name="vdDocument"></param>
    /// <param name="blockNameOrPath"></param>
    /// <param name="insertionPoint"></param>
    /// <param name="scale"></param>
    /// <param name="rotation"></param>
    /// <param name="layer"></param>
    /// <param name="attribute"></param>
    /// <returns></returns>
    public static vdHandle InsertBlock(
                            vdDocument vdDocument,
                            string blockNameOrPath,
                            gPoint insertionPoint,
                            double scale,
                            double rotation,
                            string layer,
                            string attribute)
    {
        // The layer is created up front, so the FindName call further down finds it by name.
        if (!string.IsNullOrEmpty(layer))
        {
            AddNewLayer(layer, vdDocument);
        }

        // Blocks are looked up by file name without directory or extension. A path ending in
        // Valve.dwg and the plain name Valve therefore address the same block.
        var blockName = Path.GetFileNameWithoutExtension(blockNameOrPath);

        var block = vdDocument.Blocks.FindName(blockName);
        // A block counts as usable only if it exists, is not marked deleted and has at least one
        // entity that is not deleted. Otherwise it is loaded from blockNameOrPath, which then must
        // be an existing file. If the file is missing or AddFromFile returns null, no insert is
        // created and null is returned.
        if (block == null || block.Deleted || block.Entities.GetNotDeletedItems().Length == 0)
        {
            if (!File.Exists(blockNameOrPath) || vdDocument.Blocks.AddFromFile(blockNameOrPath, true) == null)
            {
                return null;
            }
        }

        // The insert is bound to the document and given its defaults before the block, point,
        // rotation and scale are set, so the explicit values below replace those defaults.
        var insert = new vdInsert();
        insert.SetUnRegisterDocument(vdDocument);
        insert.setDocumentDefaults();

        // The block is looked up again by name because the earlier variable is still null or stale
        // when the block was just loaded from file.
        insert.Block = vdDocument.Blocks.FindName(blockName);
        insert.InsertionPoint = insertionPoint;
        insert.Rotation = rotation;
        // X and Y get the same scale factor. Zscale keeps the value from the defaults.
        insert.Xscale = scale;
        insert.Yscale = scale;


        if (!string.IsNullOrEmpty(layer))
        {
            insert.Layer = vdDocument.Layers.FindName(layer);
        }
        // Default attributes are created from the block definition. Only the first attribute
        // receives the given text and any further ones keep their defaults. For a block without
        // attributes the text is dropped.
        insert.CreateDefaultAttributes();
        if (insert.Attributes.Count > 0)
        {
            insert.Attributes[0].ValueString = attribute;
        }
        // Adding goes through AddToActiveLayoutEntities, so the insert lands in Model when the
        // active layout is split. The handle of the added insert is returned.
        AddToActiveLayoutEntities(vdDocument, insert);

        return insert.Handle;
    }

    /// <summary>
    /// Erstellt eine neue <see cref="vdInsert"/> von <paramref name="vdDocument"/>.
    /// </summary>
    /// <param name="vdDocument"></param>
    /// <param name="blockNameOrPath"></param>
    /// <param name="insertionPoint"></param>
    /// <param name="scale"></param>
    /// <param name="rotation"></param>
    /// <param name="layer"></param>
    /// <param name="id"></param>
    /// <param name="applicationName"></param>
    /// <param name="baseName"></param>
    /// <param name="attribute"></param>
    /// <returns></returns>
    public static vdHandle InsertBlock(
                            vdDocument vdDocument,
                            string blockNameOrPath,
                            Point3d insertionPoint,
                            double scale,
                            double rotation,
                            string layer,
                            int id,
                            string applicationName,
                            string baseName,
                            string attribute)
    {
        // Same steps as the gPoint overload. The difference is that the point arrives as a Point3d
        // and an id greater than zero attaches extended properties before the attributes are
        // created.
        if (!string.IsNullOrEmpty(layer))
        {
            AddNewLayer(layer, vdDocument);
        }

        var blockName = Path.GetFileNameWithoutExtension(blockNameOrPath);

        var block = vdDocument.Blocks.FindName(blockName);
        if (block == null || block.Deleted || block.Entities.GetNotDeletedItems().Length == 0)
        {
            if (!File.Exists(blockNameOrPath) || vdDocument.Blocks.AddFromFile(blockNameOrPath, true) == null)
            {
                return null;
            }
        }

        var insert = new vdInsert();
        insert.SetUnRegisterDocument(vdDocument);
        insert.setDocumentDefaults();

        insert.Block = vdDocument.Blocks.FindName(blockName);
        // The Point3d is copied component by component into a new gPoint, keeping its Z.
        insert.InsertionPoint = new gPoint(insertionPoint.X, insertionPoint.Y, insertionPoint.Z);
        insert.Rotation = rotation;
        insert.Xscale = scale;
        insert.Yscale = scale;

        if (!string.IsNullOrEmpty(layer))
        {
            insert.Layer = vdDocument.Layers.FindName(layer);
        }

        // Only a positive id attaches the theme and id properties. An id of 0 or below leaves the
        // insert without them, and applicationName and baseName are then unused.
        if (id > 0)
        {
            AddXDataStandard(insert, applicationName, baseName, id);
        }

        insert.CreateDefaultAttributes();

        if (insert.Attributes.Count > 0)
        {
            insert.Attributes[0].ValueString = attribute;
        }

        AddToActiveLayoutEntities(vdDocument, insert);

        return insert.Handle;
    }

    /// <summary>
    /// Erstellt eine Vorschau für ein importierten Block.
    /// </summary>
    /// <param name="vdDocument"></param>
    /// <param name="blockName"></param>
    /// <returns></returns>
    public static Bitmap GenerateBlockPreview(vdDocument vdDocument, string blockName)
    {
        // blockName must name an existing block. Unlike InsertBlock, nothing is loaded from file
        // here.
        var block = vdDocument.Blocks.FindName(blockName);

        // A transient insert of the block at the origin is built in memory and placed only in a
        // private selection, not in any layout of the document.
        var insert = new vdInsert(vdDocument, block, new gPoint(), 0, 1, 1, 1);
        var selection = new vdSelection();
        selection.SetUnRegisterDocument(vdDocument);

        selection.AddItem(insert);

        // The selection is rendered as a 50 by 50 pixel image on a white background, and that
        // image is returned.
        var image = selection.ToImage(Color.White, null, new Size(50, 50), null);

        return image;
    }

    /// <summary>
    /// Setzt die Sichtbarkeit der Figur von <paramref name="handle"/> anhand von <paramref name="visible"/> in <paramref name="vdDocument"/> fest.
    /// </summary>
    /// <param name="handle"></param>
    /// <param name="visible"></param>
    /// <param name="vdDocument"></param>
    public static void SetFigureVisibility(vdHandle handle, bool visible, vdDocument vdDocument)
    {
        // Unknown handles or handles of objects that are not figures give null, and then the call
        // changes nothing.
        var figure = (vdFigure)vdDocument.FindFromHandle(handle, typeof(vdFigure));

        if (figure != null)
        {
            figure.visibility = visible ? vdFigure.VisibilityEnum.Visible : vdFigure.VisibilityEnum.Hide;
        }
    }

    /// <summary>
    /// Setzt die Default Eigenschaften an der <paramref name="figure"/> in der <paramref name="vdDocument"/> fest.
    /// Die <paramref name="color"/> der <paramref name="figure"/> kann auch nachträglich bestimmt werden.
    /// </summary>
    /// <param name="figure"></param>
    /// <param name="color"></param>
    /// <param name="vdDocument"></param>
    public static void SetDefaultTempProperties(vdFigure figure, Color color, vdDocument vdDocument)
    {
        // Sets a fixed solid line type, line weight 00 and an explicit pen color, independent of
        // the layer. SetPropertiesFromLayer does the opposite.
        figure.LineType = vdDocument.LineTypes.Solid;
        figure.LineWeight = VdConstLineWeight.VdLineWeight00;
        figure.PenColor = new vdColor(color);
    }

    /// <summary>
    /// Setzt die Eigenschaften an der <paramref name="figure"/> anhand vom <paramref name="vdDocument"/> Layer.
    /// </summary>
    /// <param name="figure"></param>
    /// <param name="vdDocument"></param>
    public static void SetPropertiesFromLayer(vdFigure figure, vdDocument vdDocument)
    {
        // All three properties are switched to ByLayer, so the figure follows color, line type and
        // weight of its layer. The existing PenColor object is changed in place.
        figure.PenColor.ByLayer = true;
        figure.LineType = vdDocument.LineTypes.ByLayer;
        figure.LineWeight = VdConstLineWeight.ByLayer;
    }

    #region Layer

    /// <summary>
    /// Fügt ein neues <paramref name="layerName"/> in der aktuelle <paramref name="vdDocument"/> hinzu.
    /// </summary>
    /// <param name="layerName"></param>
    /// <param name="vdDocument"></param>
    /// <returns></returns>
    public static bool AddNewLayer(string layerName, vdDocument vdDocument)
    {
        // Short-circuit evaluation: Layers.Add only runs when no live layer of that name exists. A
        // layer marked deleted counts as missing here. The result is true when the layer was
        // present or Add returned a layer.
        return LayerExists(layerName, vdDocument) || vdDocument.Layers.Add(layerName) != null;
    }

    /// <summary>
    /// Prüft ob das in der aktuellen <paramref name="vdDocument"/> vorhandene <paramref name="layerName"/> nicht gelöscht ist.
    /// </summary>
    /// <param name="layerName"></param>
    /// <param name="vdDocument"></param>
    /// <returns></returns>
    public static bool LayerExists(string layerName, vdDocument vdDocument)
    {
        var layer = vdDocument.Layers.FindName(layerName);
        // A layer found by name but marked deleted is reported as absent.
        return (layer != null && !layer.Deleted);
    }

    /// <summary>
    /// Prüft ob das in der aktuellen <paramref name="vdDocument"/> vorhandene <paramref name="layerName"/> sichtbar und bearbeitbar ist.
    /// </summary>
    /// <param name="layerName"></param>
    /// <param name="vdDocument"></param>
    /// <returns></returns>
    public static bool LayerEditable(string layerName, vdDocument vdDocument)
    {
        var layer = vdDocument.Layers.FindName(layerName);

        // Any one of the four conditions makes the layer not editable. For example, a thawed layer
        // that is switched off returns false.
        if (layer == null || layer.Deleted || layer.Frozen || !layer.On)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Friert das in der aktuellen <paramref name="vdDocument"/> vorhandene <paramref name="layerName"/> ein/auf.
    /// </summary>
    /// <param name="layerName"></param>
    /// <param name="vdDocument"></param>
    /// <param name="on"></param>
    /// <returns></returns>
    public static bool FreezeLayer(string layerName, vdDocument vdDocument, bool on)
    {
        var layer = vdDocument.Layers.FindName(layerName);
        if (layer == null)
        {
            return false;
        }

        // Freezing and switching off are coupled. on = true freezes the layer and turns it off,
        // and on = false thaws it and turns it on. A layer marked deleted is still changed,
        // because only a missing name returns false.
        layer.Frozen = on;

        //Layer gefroren, also nicht an:
        layer.On = !on;
        return true;
    }

    /// <summary>
    /// Löscht das in der aktuelle <paramref name="vdDocument"/> vorhandene <paramref name="layerName"/> und alle zugehörige Entities.
    /// </summary>
    /// <param name="layerName"></param>
    /// <param name="vdDocument"></param>
    /// <returns></returns>
    public static bool DeleteLayer(string layerName, vdDocument vdDocument)
    {
        var layer = vdDocument.Layers.FindName(layerName);
        if (layer == null)
        {
            return false;
        }

        // Only entities of Model are checked, so figures on this layer inside paper layouts are
        // not marked. Each entity's layer is compared with Equals against the layer found by name.
        foreach (vdFigure item in vdDocument.Model.Entities)
        {
            if (item.Layer.Equals(layer))
            {
                item.Deleted = true;
            }

        }

        // The layer is marked deleted after its entities. The result is true whenever the layer
        // was found.
        layer.Deleted = true;
        return true;
    }

    /// <summary>
    /// Löscht alle in der <paramref name="vdDocument"/> vorhandene Entities an dem <paramref name="layerName"/>.
    /// </summary>
    /// <param name="layerName"></param>
    /// <param name="vdDocument"></param>
    public static void DeleteAllObjectsOnLayer(string layerName, vdDocument vdDocument)
    {
        // Same entity loop as DeleteLayer, but the layer itself stays. An unknown layer name does
        // nothing.
        var layer = vdDocument.Layers.FindName(layerName);
        if (layer == null)
        {
            return;
        }

        foreach (vdFigure item in vdDocument.Model.Entities)
        {
            if (item.Layer.Equals(layer))
            {
                item.Deleted = true;
            }
        }
    }

    /// <summary>
    /// Entfernt das in der <paramref name="vdDocument"/> vorhandene <paramref name="layer"/> sowie alle zugehörige Blöcke.
    /// </summary>
    /// <param name="layer"></param>
    /// <param name="vdDocument"></param>
    public static void RemoveLayerWithBlocks(vdLayer layer, vdDocument vdDocument)
    {
        if (layer == null)
        {
            return;
        }

        var blocksOnLayer = new List<string>();

        // First attempt: mark the layer deleted and append a new GUID to its name, so a lookup by
        // the old name no longer matches it. If either step throws, the catch path below first
        // removes whatever references the layer and then repeats both steps.
        try
        {
            layer.Deleted = true;
            layer.Name += "_" + Guid.NewGuid().ToString();
        }
        catch
        {
            // Every object referencing the layer is marked deleted. For inserts the block name is
            // collected first, so those blocks can be removed afterwards.
            foreach (vdPrimary obj in layer.GetReferenceObjects())
            {
                if (obj is vdInsert)
                {
                    blocksOnLayer.Add(((vdInsert)obj).Block.Name);
                }
                obj.Deleted = true;
            }

            // Same deletion and renaming as in the try block, now after the references are gone.
            // An exception thrown in this catch path reaches the caller.
            layer.Deleted = true;
            layer.Name += "_" + Guid.NewGuid().ToString();

            foreach (vdBlock block in vdDocument.Blocks)
            {
                // Collected blocks are marked deleted and renamed with a GUID suffix too.
                // VDDIM_DEFAULT and VDDIM_NONE are excluded even when an insert on the layer
                // referenced them.
                if (block.Name != "VDDIM_DEFAULT" && block.Name != "VDDIM_NONE" && blocksOnLayer.Contains(block.Name))
                {
                    block.Deleted = true;
                    block.Name += "_" + Guid.NewGuid().ToString();
                }
            }
        }
    }
    #endregion

    #region Selection

    /// <summary>
    /// Fügt alle der in der aktuelle <paramref name="vdDocument"/> von dem <paramref name="layer"/> in der Auswahl <paramref name="selection"/> hinzu.
    /// </summary>
    /// <param name="layer"></param>
    /// <param name="selection"></param>
    /// <param name="vdDocument"></param>
    public static void AddLayerEntitiesToSelectionSet(string layer, vdSelection selection, vdDocument vdDocument)
    {
        // Only the active layout's entities are scanned. Layer names are compared exactly and
        // case-sensitively with string equality.
        foreach (vdFigure item in vdDocument.ActiveLayOut.Entities)
        {
            if (item.Layer.Name == layer)
            {
                selection.AddItem(item);
            }
        }
    }

    #endregion

    #region Entities

    /// <summary>
    /// Fügt eine neue <paramref name="vdFigure"/> an das aktive Layout in der <paramref name="vdDocument"/> hinzu.
    /// </summary>
    /// <param name="vdDocument"></param>
    /// <param name="vdFigure"></param>
    public static void AddToActiveLayoutEntities(vdDocument vdDocument, vdFigure vdFigure)
    {
        // When the active layout is a vdLayoutSplit, the figure goes into Model. Otherwise it
        // joins the active layout's entities. Most creators in this class add their figures
        // through this method.
        if (vdDocument.ActiveLayOut is vdLayoutSplit)
        {
            vdDocument.Model.Entities.AddItem(vdFigure);
        }
        else
        {
            vdDocument.ActiveLayOut.Entities.AddItem(vdFigure);
        }
    }

    public static void HighLightEntity(vdDocument vdDocument, vdHandle vdHandle, bool on)
    {
        // Undo recording is switched off, so the highlight change does not become an undoable
        // step. PushEnable and PopEnable must stay paired. The handle has to resolve to a figure
        // for the code to reach PopEnable.
        vdDocument.UndoHistory.PushEnable(false);

        var item = (vdFigure)vdDocument.FindFromHandle(vdHandle, typeof(vdFigure));
        item.HighLight = on;
        // Invalidate makes the changed highlight show up on the next redraw.
        item.Invalidate();

        vdDocument.UndoHistory.PopEnable();
    }
    #endregion

    #region Selection

    /// <summary>
    /// Liefert die nicht gelöschten Figuren der Griffauswahl oder null, wenn keine vorhanden sind.
    /// </summary>
    /// <param name="vdDocument"></param>
    /// <returns></returns>
    public static vdSelection GetGripSelection(vdDocument vdDocument)
    {
        // A filter with Deleted = 0 removes figures marked deleted from the grip selection. An
        // empty result is turned into null, so callers test for null rather than for Count.
        var gripSelection = vdDocument.GetGripSelection();

        var filter = new vdFilterObject();
        filter.Deleted = 0;
        gripSelection.ApplyFilter(filter);

        if (gripSelection.Count <= 0)
        {
            return null;
        }

        return gripSelection;
    }

    /// <summary>
    /// Initialisiert ein neues <see cref="vdSelection"/>.
    /// </summary>
    /// <param name="name"></param>
    /// <param name="vdDocument"></param>
    /// <returns></returns>
    public static vdSelection InitSelection(string name, vdDocument vdDocument)
    {
        // The selection is named, bound to the document and added to the document's Selections, so
        // it can later be found there by name. The name is not checked for duplicates.
        var vdSelection = new vdSelection(name);
        vdSelection.SetUnRegisterDocument(vdDocument);

        vdDocument.Selections.AddItem(vdSelection);

        return vdSelection;
    }

    /// <summary>
    /// Fügt eine <see cref="vdFigure"/> in die <paramref name="selection"/>.
    /// Wurde die <see cref="vdFigure"/> bereits hinzugefügt, so wird sie beim erneuten Aufruf der Methode wieder entfernt.
    /// </summary>
    /// <param name="vdFigure"></param>
    /// <param name="selection"></param>
    /// <returns></returns>
    public static bool AddOrRemoveFigureFromSelection(vdFigure vdFigure, vdSelection selection)
    {
        // Works as a toggle. true means the figure is now in the selection, and false means it was
        // there and has been removed.
        if (selection.FindItem(vdFigure))
        {
            selection.RemoveItem(vdFigure);
            return false;
        }

        selection.AddItem(vdFigure);
        return true;
    }

    /// <summary>
    /// Entfernt alle Figuren aus der <paramref name="selection"/> die nicht der <paramref name="specification"/> entsprechen.
    /// </summary>
    /// <param name="selection"></param>
    /// <param name="specification"></param>
    public static void FilterSelection(vdSelection selection, Interfaces.ISpecification<vdFigure> specification)
    {
        // Failing figures are collected first and removed in a second pass, so the selection is
        // not changed while it is being enumerated.
        var itemsToRemove = new List<vdFigure>();

        foreach (vdFigure item in selection)
        {
            if (!specification.IsSatisfied(item))
            {
                itemsToRemove.Add(item);
            }
        }

        foreach (var item in itemsToRemove)
        {
            selection.RemoveItem(item);
        }
    }

    #endregion

    #region Polyline

    /// <summary>
    /// Hängt einen neuen Punkt <paramref name="point"/> an der <paramref name="polyline"/> an.
    /// </summary>
    /// <param name="polyline"></param>
    /// <param name="toEnd"></param>
    /// <param name="point"></param>
    public static void AppendPointToPolyline(vdPolyline polyline, bool toEnd, gPoint point)
    {
        // Works on a clone of the vertex list and assigns it back, so the polyline receives the
        // new vertices through the VertexList setter. With toEnd false the point becomes index 0
        // and the other vertices shift up by one.
        var vertices = (Vertexes)polyline.VertexList.Clone();

        if (!toEnd)
        {
            vertices.InsertAt(0, new Vertex(point));
        }
        else
        {
            vertices.Add(new Vertex(point));
        }

        polyline.VertexList = vertices;

        // Update recomputes the polyline from the new vertices, and Invalidate makes the change
        // appear on the next redraw.
        polyline.Update();
        polyline.Invalidate();
    }

    /// <summary>
    /// Berechnet die Segmentanzahl des <paramref name="arc"/> in Abhängigkeit des entsprechenden Radius.
    /// </summary>
    /// <param name="arc"></param>
    /// <returns></returns>
    public static int DiscretizeArc(vdArc arc)
    {
        // Starts at 4 segments and adds one until each segment is no longer than half the radius
        // and no longer than 2 units. Example: length 10 and radius 10 give 2.5 per segment at 4,
        // which is over 2. At 5 the segment is 2 and passes both limits, so 5 is returned. The
        // result is never below 4.
        int segmentiernummer = 4;
        double dLaenge = arc.Length();
        double radius = arc.Radius;

        while ((dLaenge / segmentiernummer > 0.5 * radius) || (dLaenge / segmentiernummer > 2))
        {
            segmentiernummer++;
        }

        return segmentiernummer;
    }

    /// <summary>
    /// Interpoliert den Mittelpunkt des Arc anhand seiner Höhe.
    /// </summary>
    /// <param name="arcDef"></param>
    public static void InterpolateArcHeight(Model.ArcDef arcDef)
    {
        //ggf das werte ZHöhenVerlauf interpoliert werden muss
        if (arcDef.StartPoint.z != arcDef.EndPoint.z)
        {
            // Subtracting the start's x and y moves the start to the origin in plan. The vector's
            // z is 0, so all heights stay as they were.
            var vector = new Vector(arcDef.StartPoint.x, arcDef.StartPoint.y, 0);

            gPoint StartPoint = arcDef.StartPoint - vector;
            gPoint EndPoint = arcDef.EndPoint - vector;
            gPoint TPoint = arcDef.ThirdPoint - vector;

            // Math.Atan of the end point's slope is the angle that turns the end point onto the x
            // axis. A negative end x lands it on the negative axis, and the ratio below keeps the
            // right sign in that case.
            var quelLastWinkel = Math.Atan(EndPoint.y / EndPoint.x);

            if (quelLastWinkel != 0)
            {
                //und so stauche ich sie flach auf null.
                Matrix rotationMatrix = new Matrix();
                rotationMatrix.RotateZMatrix(-quelLastWinkel);

                StartPoint = rotationMatrix.Transform(StartPoint);
                EndPoint = rotationMatrix.Transform(EndPoint);
                TPoint = rotationMatrix.Transform(TPoint);
            }

            // Linear interpolation along x. Example: start z 10 at the origin, end at x 4 with z
            // 20, third point at x 1 gives z = 10 + 1/4 × 10 = 12.5. Only ThirdPoint.z of arcDef
            // is changed.
            arcDef.ThirdPoint.z = StartPoint.z + (TPoint.x / EndPoint.x) * (EndPoint.z - StartPoint.z);
        }
        else
        {
            // Start and end are level, so the third point is pulled to the same height.
            if (arcDef.ThirdPoint.z != arcDef.StartPoint.z)
            {
                arcDef.ThirdPoint.z = arcDef.StartPoint.z;
            }
        }
    }

    /// <summary>
    /// Setzt die Neigung der <paramref name="polyline"/> anhand des <paramref name="arcDef"/>.
    /// </summary>
    /// <param name="arcDef"></param>
    /// <param name="polyline"></param>
    public static void SetPolylineInclination(Model.ArcDef arcDef, vdPolyline polyline)
    {
        // The height difference is split into equal steps between the vertices. The loop writes
        // heights starting from the end height, so the first vertex gets EndPoint.z and the last
        // one comes out at StartPoint.z. Example: start 0, end 6 and 4 vertices give a step of 2
        // and heights 6, 4, 2, 0.
        double intervall = (arcDef.EndPoint.z - arcDef.StartPoint.z) / (polyline.VertexList.Count - 1);

        for (int i = 0; i < polyline.VertexList.Count; i++)
        {
            polyline.VertexList[i].z = arcDef.EndPoint.z - (intervall * i);
        }

        // The last vertex is set to the start height directly, so rounding in the loop cannot
        // leave it slightly off.
        polyline.VertexList.Last().z = arcDef.StartPoint.z;
    }

    /// <summary>
    /// Builds a 3×3 rotation from yaw about Z, pitch about Y and roll about X. Reading AIJ as row
    /// I, column J, the entries equal the product Rz(yaw)·Ry(pitch)·Rx(roll), with angles in
    /// radians for Math.Cos and Math.Sin. Example: pitch and roll 0 reduce it to a plain Z rotation
    /// with cos(yaw) and sin(yaw) in the upper-left 2×2 block and 1 at A22.
    /// </summary>
    private static Matrix GetRotationMatrix(double yaw, double pitch, double roll)
    {
        var rotationMatrix = new Matrix();

        double cosa = Math.Cos(yaw);
        double sina = Math.Sin(yaw);

        double cosb = Math.Cos(pitch);
        double sinb = Math.Sin(pitch);

        double cosc = Math.Cos(roll);
        double sinc = Math.Sin(roll);

        rotationMatrix.A00 = cosa * cosb;
        rotationMatrix.A01 = cosa * sinb * sinc - sina * cosc;
        rotationMatrix.A02 = cosa * sinb * cosc + sina * sinc;
        rotationMatrix.A10 = sina * cosb;
        rotationMatrix.A11 = sina * sinb * sinc + cosa * cosc;
        rotationMatrix.A12 = sina * sinb * cosc - cosa * sinc;
        rotationMatrix.A20 = -sinb;
        rotationMatrix.A21 = cosb * sinc;
        rotationMatrix.A22 = cosb * cosc;

        return rotationMatrix;
    }

    #endregion

    #region MText

    /// <summary>
    /// Builds a left and top justified mtext at a gPoint and returns it without adding it to any
    /// layout, so the caller has to add it. The layer is looked up by name but not created, and the
    /// given vdColor object becomes the pen color as passed in.
    /// </summary>
    public static vdMText CreateMText(
       vdDocument vdDocument,
       gPoint insertionPoint,
       string text,
       double textHeight,
       vdColor color,
       double rotation,
       string layer)
    {
        // neues MTExt-Objekt
        var mText = new vdMText();
        mText.SetUnRegisterDocument(vdDocument);
        mText.setDocumentDefaults();
        mText.InsertionPoint = insertionPoint;
        mText.HorJustify = VdConstHorJust.VdTextLeft;
        mText.VerJustify = VdConstVerJust.VdTextTop;
        mText.Height = textHeight;
        mText.TextString = text;
        mText.Rotation = rotation;

        mText.Layer = vdDocument.Layers.FindName(layer);
        mText.PenColor = color;
        return mText;
    }
    public static vdHandle CreateMText(
                            vdDocument vdDocument,
                            Point3d insertionPoint,
                            string text,
                            Model.ETextAusrichtung textDir,
                            double textHeight,
                            double directionAngle,
                            string style,
                            string layer,
                            Color color,
                            XData xData)
    {
        // Delegates to the Point3d builder, which handles layer, justification, style and XData.
        // It then sets the pen's system color and adds the text to the active layout.
        vdMText mText = CreateMText(vdDocument, insertionPoint, text, textDir, textHeight, directionAngle, style, layer, xData);
        mText.PenColor.SystemColor = color;

        AddToActiveLayoutEntities(vdDocument, mText);

        return mText.Handle;
    }

    public static vdHandle CreateMText(
                            vdDocument vdDocument,
                            Point3d insertionPoint,
                            string text,
                            Model.ETextAusrichtung textDir,
                            double textHeight,
                            double directionAngle,
                            string style,
                            string layer,
                            int color,
                            XData xData)
    {
        vdMText mText = CreateMText(vdDocument, insertionPoint, text, textDir, textHeight, directionAngle, style, layer, xData);

        // Wird der COLOR-Tag nachträglich hinzugefügt kann die Farbe nur über einen ColorIndex gesetzt werden.
        if (color >= 0 && color <= 256)
        {
            // Inside the accepted range, 255 selects ByBlock, 256 selects ByLayer and 0 to 254
            // become a palette index, so 1 sets ColorIndex 1. Values below 0 or above 256 keep the
            // default pen color and skip the Invalidate and Update calls.
            if (color == 255)
            {
                mText.PenColor.ByBlock = true;
            }
            else if (color == 256)
            {
                mText.PenColor.ByLayer = true;
            }
            else
            {
                mText.PenColor.ColorIndex = (short)color;
            }
            mText.Invalidate();
            mText.Update();
        }

        AddToActiveLayoutEntities(vdDocument, mText);

        return mText.Handle;
    }

    public static vdMText CreateMText(
        vdDocument vdDocument,
        Point3d insertionPoint,
        string text,
        Model.ETextAusrichtung textDir,
        double textHeight,
        double directionAngle,
        string style,
        string layer,
        XData xData)
    {
        // The layer is created first, so the FindName near the end finds it.
        if (!string.IsNullOrEmpty(layer))
        {
            AddNewLayer(layer, vdDocument);
        }

        vdMText mText = new vdMText();
        mText.SetUnRegisterDocument(vdDocument);
        mText.setDocumentDefaults();

        mText.InsertionPoint = new gPoint(insertionPoint.X, insertionPoint.Y, insertionPoint.Z);

        // The plain names use middle vertical justification, the U-prefixed ones top and the
        // O-prefixed ones the baseline. The rest of each name chooses left, right or center. A
        // value not listed keeps the justification from setDocumentDefaults.
        switch (textDir)
        {
            case Model.ETextAusrichtung.LINKS:
                mText.HorJustify = VdConstHorJust.VdTextLeft;
                mText.VerJustify = VdConstVerJust.VdTextMid;
                break;
            case Model.ETextAusrichtung.RECHTS:
                mText.HorJustify = VdConstHorJust.VdTextRight;
                mText.VerJustify = VdConstVerJust.VdTextMid;
                break;
            case Model.ETextAusrichtung.ZENTRIERT:
                mText.HorJustify = VdConstHorJust.VdTextCenter;
                mText.VerJustify = VdConstVerJust.VdTextMid;
                break;
            case Model.ETextAusrichtung.ULINKS:
                mText.HorJustify = VdConstHorJust.VdTextLeft;
                mText.VerJustify = VdConstVerJust.VdTextTop;
                break;
            case Model.ETextAusrichtung.URECHTS:
                mText.HorJustify = VdConstHorJust.VdTextRight;
                mText.VerJustify = VdConstVerJust.VdTextTop;
                break;
            case Model.ETextAusrichtung.UZENTRIERT:
                mText.HorJustify = VdConstHorJust.VdTextCenter;
                mText.VerJustify = VdConstVerJust.VdTextTop;
                break;
            case Model.ETextAusrichtung.OLINKS:
                mText.HorJustify = VdConstHorJust.VdTextLeft;
                mText.VerJustify = VdConstVerJust.VdTextBaseLine;
                break;
            case Model.ETextAusrichtung.ORECHTS:
                mText.HorJustify = VdConstHorJust.VdTextRight;
                mText.VerJustify = VdConstVerJust.VdTextBaseLine;
                break;
            case Model.ETextAusrichtung.OZENTRIERT:
                mText.HorJustify = VdConstHorJust.VdTextCenter;
                mText.VerJustify = VdConstVerJust.VdTextBaseLine;
                break;
        }

        var textString = text;

        // Example: style Arial with text Km 5 gives the string {\fArial;Km 5}. In this branch
        // WidthFactor of the text's Style object is also set to 1. Height is set the same way in
        // both branches.
        if (!string.IsNullOrEmpty(style))
        {
            // A style is applied as an inline font code wrapping the text.
            textString = "{\\f" + style + ";" + text + "}";
            mText.Height = textHeight;
            mText.Style.WidthFactor = 1;
        }
        else
        {
            mText.Height = textHeight;
        }

        mText.TextString = textString;

        // directionAngle goes to Rotation unchanged, with no unit conversion here.
        mText.Rotation = directionAngle;
        if (!string.IsNullOrEmpty(layer))
        {
            mText.Layer = vdDocument.Layers.FindName(layer);
        }

        // A null xData leaves the text without extended data. The mtext is returned without being
        // added to any layout.
        xData?.AppendList_Or_DefaultsThemeAndKey(mText);

        return mText;
    }

    public static vdHandle CreateText(
                            vdDocument vdDocument,
                            Point3d insertionPoint,
                            string text,
                            VdConstVerJust vertMode,
                            VdConstHorJust horMode,
                            double height,
                            double direction,
                            string layer,
                            Color sysColor,
                            int id,
                            string applicationName,
                            string baseName)
    {
        // Builds a single-line vdText with the caller's justification and a system color. The
        // layer is created when named, and extended properties are added only for a positive id.
        if (!string.IsNullOrEmpty(layer))
        {
            AddNewLayer(layer, vdDocument);
        }

        vdText text_ = new vdText();
        text_.SetUnRegisterDocument(vdDocument);
        text_.setDocumentDefaults();
        text_.InsertionPoint = new gPoint(insertionPoint.X, insertionPoint.Y, insertionPoint.Z);

        text_.TextString = text;
        text_.Height = height;
        // The system color is converted into the pen color with FromSystemColor.
        text_.PenColor.FromSystemColor(sysColor);

        text_.HorJustify = horMode;
        text_.VerJustify = vertMode;
        text_.Rotation = direction;
        if (!string.IsNullOrEmpty(layer))
        {
            text_.Layer = vdDocument.Layers.FindName(layer);
        }

        if (id > 0)
        {
            AddXDataStandard(text_, applicationName, baseName, id);
        }

        // The text is added through AddToActiveLayoutEntities, so it goes to Model when the active
        // layout is split.
        AddToActiveLayoutEntities(vdDocument, text_);

        return text_.Handle;
    }
    #endregion

    #region Image

    /// <summary>
    /// Renders one horizontal sample of a line type into a new bitmap of the given size. The render
    /// state is set up, drawing starts, and the line is drawn only if drawing actually started. The
    /// caller owns the returned bitmap.
    /// </summary>
    public static Bitmap CreateLineTypeBitmap(vdLineType lineType, int width, int height, double scale)
    {
        var drawStyle = new vdGdiPenStyle
        {
            LineType = lineType.GetgrLineType(),
        };

        vdRender render = new GDIPlusRender(null);
        Bitmap bitmap = new Bitmap(width, height);
        Graphics graphics = Graphics.FromImage(bitmap);
        // The white background is filled before rendering, because the render only draws the black
        // line on top.
        graphics.FillRectangle(new SolidBrush(System.Drawing.Color.White), new Rectangle(0, 0, width, height));
        render.graphics = graphics;
        render.UpperLeft = new Point(0, 0);
        render.Width = width;
        render.Height = height;
        // The view centre sits in the middle of the bitmap and ViewSize equals the height, which
        // fixes the PixelSize read later by CalculateScale. The clip bounds are set only in x,
        // from 0 to the width.
        render.ViewCenter = new gPoint(render.Width / 2d, render.Height / 2d);
        render.ViewSize = height;
        render.ClipBounds.Xmax = width;
        render.ClipBounds.Xmin = 0;
        render.Init();

        render.StartDraw();
        
        // Drawing and EndDraw happen only when StartDraw succeeded. Otherwise the plain white
        // bitmap is returned.
        if (render.Started)
        {
            // Scales above 2 are reduced by 20 %, so 3 becomes 2.4. Values of 2 or less are used
            // as given.
            if (scale > 2) scale *= 0.8;

            // center line
            double scaleValue = CalculateScale(lineType, render.PixelSize, render.Width);

            // The pattern scale is the fitted value from CalculateScale times the caller's scale
            // factor.
            drawStyle.LineTypeScale = scaleValue * scale;

            drawStyle.color = Color.Black;
            render.PushPenstyle(drawStyle);

            // The line runs across the full width at half the height, using the pen style pushed
            // just before.
            lineType.GetgrLineType().DrawLine(null, render, new gPoint(0, render.Height / 2d), new gPoint(render.Width, render.Height / 2d), 0, true, false);

            render.EndDraw();
        }

        return bitmap;
    }

    /// <summary>
    /// Adjusts a pattern scale by the line type's name. A DPI-scaled line type keeps the value.
    /// Otherwise the upper-cased name is checked: containing X2 doubles the value, and otherwise
    /// containing 2 halves it. For example, a name like DASHEDX2 turns 5 into 10 and DASHED2 turns
    /// 5 into 2.5. The X2 test comes first because such names also contain 2.
    /// </summary>
    private static double FixScale(vdLineType lineType, double length)
    {
        double value = length;

        string name = lineType.Name.ToUpper(System.Globalization.CultureInfo.InvariantCulture);

        // für VDCenter wird die Skalierung nicht verändert!
        if (lineType.IsDPIScale)
        {
            return value;
        }
        else if (name.Contains("X2"))
        {
            value *= 2;
            return value;
        }
        else if (name.Contains("2"))
        {
            value /= 2;
            return value;
        }

        return value;
    }

    /// <summary>
    /// Fits the pattern to the bitmap. A pattern with zero overall length and a DPI-scaled line
    /// type both return 1. Otherwise half the bitmap width in drawing units is divided by five
    /// pattern lengths. Example: width 200 and pixel size 0.5 give 50 units, and a pattern length
    /// of 2 gives 50 / 10 = 5 before FixScale.
    /// </summary>
    private static double CalculateScale(vdLineType lineType, double pixelSize, double width)
    {
        double lineTypeLength = lineType.Segments.OverAllLength;
        if (lineTypeLength.Equals(0))
        {
            return 1;
        }
        // Linientyp mit eigenem DP-Wert

        if (lineType.IsDPIScale)
        {
            return 1;
        }
        else
        {
            double value = ((width / 2) * pixelSize / (lineTypeLength * 5));
            value = FixScale(lineType, value);
            return value;
        }
    }

    public static bool InsertImage(vdDocument vdDocument, string filename, string layer, gPoint insertionPoint, double scale)
    {
        // The image entity is bound to the document through its constructor. Its definition comes
        // from the document's image collection by file name.
        vdImage vdBild = new vdImage(vdDocument);
        vdBild.InsertionPoint = new gPoint(insertionPoint);
        vdBild.ImageDefinition = vdDocument.Images.Add(filename);
        vdBild.ImageScale = scale;
        vdBild.Display = VdConstImg.ShowImage;

        // The image goes straight into Model rather than through AddToActiveLayoutEntities. Its
        // layer is created and assigned only after it has been added.
        vdDocument.Model.Entities.AddItem(vdBild);

        AddNewLayer(layer, vdDocument);
        vdBild.Layer = vdDocument.Layers.FindName(layer);
        // The draw order is changed through the active layout's entity list. The method has no
        // false path, so failures show up only as exceptions.
        vdDocument.ActiveLayOut.Entities.ChangeOrder(vdBild, true);

        return true;
    }

    #endregion

    #region  Xpropertys

    /// <summary>
    /// Appends a new name and value pair. Existing properties with the same name stay, so repeated
    /// calls add duplicates.
    /// </summary>
    public static void AddXProperty(vdPrimary vdObject, string name, string value)
    {
        VectorDraw.Professional.vdObjects.vdXProperty Xproperty = new VectorDraw.Professional.vdObjects.vdXProperty();
        Xproperty.Name = name;
        Xproperty.PropValue = value;
        vdObject.XProperties.AddItem(Xproperty);
    }

    public static void SetVisibilityOfAllHatches(vdDocument vdDocument, bool visible)
    {
        // Undo recording is paused for the whole visibility change, and PopEnable at the end
        // restores it.
        vdDocument.UndoHistory.PushEnable(false);

        vdSelection selection = new vdSelection("DeleteHatches");
        selection.SetUnRegisterDocument(vdDocument);

        vdFilterObject vdFilter = new vdFilterObject();

        // Every layer name is added to the filter together with the type vdPolyhatch, so
        // FilterSelect picks polyhatches on any of the document's layers. The selection is only
        // bound to the document and not added to its Selections.
        foreach (vdLayer layer in vdDocument.Layers)
        {
            vdFilter.Layers.AddItem(layer.Name);
        }

        vdFilter.Types.AddItem("vdPolyhatch");

        selection.FilterSelect(vdFilter);

        foreach (vdFigure figure in selection)
        {
            figure.visibility = visible ? vdFigure.VisibilityEnum.Visible : vdFigure.VisibilityEnum.Hide;
        }

        // One Invalidate after the loop redraws all changed hatches at once, before undo recording
        // is restored.
        vdDocument.Invalidate();
        vdDocument.UndoHistory.PopEnable();
    }
    #endregion

    #region vDrawPolyline im GEO-Format
    /// <summary>
    /// Compares exact runtime types, so a subclass of any of the five types returns false.
    /// </summary>
    public static bool Is3DLineObject(vdObject vdObj)
    {
        System.Type type = vdObj.GetType();
        return type == typeof(vdLine) || type == typeof(vdPolyline) || type == typeof(vdArc) ||
        type == typeof(vdCircle) || type == typeof(vdEllipse);
    }

    public static bool IsTypeOf(vdObject vdObject, System.Type vdTypeToTest)
    {
        // A null object gives false. Otherwise the runtime type must match exactly, without
        // inheritance.
        System.Type type = vdObject!=null ? vdObject.GetType() : null;
        return (type != null && type == vdTypeToTest);
    }
    
    public static bool IsTypeOf(vdDocument vdDocument, vdHandle vdHandle, System.Type vdTypeToTest)
    {
        // A null handle gives false before any lookup. Otherwise the object found by the handle
        // goes through the exact type test.
        return (vdHandle != null 
        && IsTypeOf(vdDocument.FindFromHandle(vdHandle, typeof(vdObject)), vdTypeToTest));
    }

    public static bool IsVDrawPoint(vdDocument clVdDocument, vdHandle vdHandle)
    {
        return (vdHandle != null && IsTypeOf(clVdDocument, vdHandle, typeof(vdPoint)));
    }

    public static bool IsVDrawPoint(vdObject vdObject)
    {
        return (vdObject != null && IsTypeOf(vdObject, typeof(vdPoint)));
    }

    public static bool IsBlockRefObject(vdDocument vdDocument, vdHandle vdHandle)
    {
        return IsTypeOf(vdDocument, vdHandle, typeof(vdInsert));
    }

    /// <summary>
    /// Commas and semicolons in the pattern become regex alternation, so TREE,LAMP;POLE turns into
    /// TREE|LAMP|POLE. Other regex characters keep their meaning.
    /// </summary>
    public static bool IsPointSymbol(vdDocument vdDocument, vdHandle vdHandle, string pattern)
    {
        pattern = pattern.Replace(',', '|').Replace(';', '|');
        // The handle must resolve to a vdInsert. The match ignores case and is not anchored, so
        // TREE also matches a block named OLDTREE_2.
        return Regex.Match(((vdInsert)vdDocument.FindFromHandle(vdHandle, typeof(vdInsert))).Block.Name, pattern, RegexOptions.IgnoreCase).Success;
    }

    /// <summary>
    /// Collects the layer names of all polyfaces and 3D faces, each name once, in the order first
    /// met. An empty list means none were found. The 3D_Faces selection is left in the document's
    /// Selections.
    /// </summary>
    public static List<string> FindPolyfaces(vdDocument vdDocument)
    {
        var res = new List<string>();

        var sel = vdDocument.Selections.Add("3D_Faces");
        var filter = new vdFilterObject();
        filter.Types.AddItem("vdPolyface");
        filter.Types.AddItem("vd3DFace");
        sel.FilterSelect(filter);

        for (int i = 0; i < sel.Count; i++)
        {
            vdFigure figure = sel[i];
            if (!res.Contains(figure.Layer.Name))
            {
                res.Add(figure.Layer.Name);
            }
        }
        return res;
    }

    #region PolyLine3D erzeugen

    /// <summary>
    /// Erzeugt für einen VDRAW-Linienzug von zwei Punkten einen PolyLine3D.
    /// </summary>
    /// <param name="vdLine3D">Gültiger VDRAW vdLine</param>
    /// <param name="bImUhrzeigerSinn">Linie das Output-Polygon im Uhrzeigersinn orientiert?</param>
    /// <returns>Dem VDRAW-Polyline entsprechendes PolyLine3D</returns>
    public static PolLine GetPolyLine3DFromEntity(vdLine vdLine3D, bool bImUhrzeigerSinn)   // eigentlich nur für 2D gedacht
    {
        // Any exception during the conversion is swallowed. Because both points are added one
        // after the other, the result then ends up either complete or empty, and empty becomes
        // null.
        var res = new PolLine();
        try
        {
            var pointstart = new Point3d(vdLine3D.StartPoint.x, vdLine3D.StartPoint.y, vdLine3D.StartPoint.z);
            var pointend = new Point3d(vdLine3D.EndPoint.x, vdLine3D.EndPoint.y, vdLine3D.EndPoint.z);
            res.Add(pointstart);
            res.Add(pointend);
            // When the clockwise flag is set and Area is positive, the point order is reversed.
            if ((bImUhrzeigerSinn) && (res.Area > 0))
            { res.Invers(); }
        }
        catch (Exception)
        {
        }
        if (res.Count <= 0)
        {
            return null;
        }
        return res;
    }

    /// <summary>
    /// Erzeugt für einen veränderlichen VDRAW-Linienzug einen PolyLine3D.
    /// </summary>
    /// <param name="VdPolyline">Gültiger VDRAW vdPolyline</param>
    /// <param name="bImUhrzeigerSinn">Linie das Output-Polygon im Uhrzeigersinn orientiert?</param>
    /// <returns>Dem VDRAW-Polyline entsprechendes PolyLine3D</returns>
    public static PolLine GetPolyLine3DFromEntity(vdPolyline VdPolyline, bool bImUhrzeigerSinn = true)   // eigentlich nur für 2D gedacht
    {
        // Curved polylines are sampled and straight ones copied vertex by vertex. Exceptions are
        // swallowed, and an empty result becomes null.
        var res = new PolLine();
        try
        {
            // With bulges, the polyline is replaced by sampled points along its curve, and those
            // are transformed by ECSMatrix into world coordinates.
            if (VdPolyline.HasBulges())
            {
                //dleze einschreiben
                gPoints myPts = VdPolyline.GetSamplePoints(0, 0);
                VdPolyline.ECSMatrix.Transform(myPts);
                int c = myPts.Count;

                bool closed = myPts.IsClosed();
                for (int i = 0; i < myPts.Count; i++)
                {
                    var pt = myPts[i];
                    var p = new Point3d(pt.x, pt.y, pt.z);
                    res.Add(p);
                }
                res.Closed = myPts.IsClosed();
            }
            else
            {
                // Without bulges, the vertices are copied as stored, without the ECSMatrix
                // transform used in the bulge branch.
                int nv = VdPolyline.VertexList.Count;
                bool closed = VdPolyline.VertexList.IsClosed();
                for (int i = 0; i < VdPolyline.VertexList.Count; i++)
                {
                    var pt = VdPolyline.VertexList[i];
                    var p = new Point3d(pt.x, pt.y, pt.z);
                    res.Add(p);
                }
                // The result counts as closed if the vertex list itself closes or the polyline
                // flag says Closed.
                res.Closed = VdPolyline.VertexList.IsClosed() || VdPolyline.Flag == VdConstPlineFlag.Closed;
            }
            // The clockwise flag defaults to true for this overload. A positive Area then reverses
            // the point order.
            if ((bImUhrzeigerSinn) && (res.Area > 0))
            { res.Invers(); }
        }
        catch (Exception)
        {
        }
        if (res.Count <= 0)
        {
            return null;
        }
        return res;
    }

    /// <summary>
    /// Erzeugt für einen VDRAW-Kreisbogen einen PolyLine3D.
    /// Einbeschriebenes Polygon, der maximale Abstand von Kreisbogen und Polygon beträgt 1cm
    /// </summary>
    /// <param name="VdArc">Gültiger VDRAW vdArc</param>
    /// <param name="bImUhrzeigerSinn">Linie das Output-Polygon im Uhrzeigersinn orientiert?</param>
    /// <returns>Dem VDRAW-Kreisbogen entsprechendes PolyLine3D</returns>
    public static PolLine GetPolyLine3DFromEntity(vdArc VdArc, bool bImUhrzeigerSinn)
    {
        var res = new PolLine();
        try
        {
            // Each step angle 2·acos(1 − 0.01/r) gives chords that stay 0.01 units from the arc.
            // The sweep divided by that step, plus one, is the sample count, capped at 20000.
            // Example: r = 10 gives a step of about 0.0894 rad, so a half circle of π rad needs 35
            // + 1 = 36.
            int dleze = Math.Min((int)(Math.Abs(VdArc.EndAngle - VdArc.StartAngle) * VdArc.Radius / (Math.Acos(1 - 0.01 / VdArc.Radius) * 2 * VdArc.Radius)) + 1, 20000);

            gPoints myPts = VdArc.GetSamplePoints(dleze, 0);
            int c = myPts.Count;
            // The samples are moved from the arc's own coordinate system into world coordinates
            // before they are copied.
            VdArc.ECSMatrix.Transform(myPts);
            bool closed = myPts.IsClosed();
            for (int i = 0; i < myPts.Count; i++)
            {
                var pt = myPts[i];
                var p = new Point3d(pt.x, pt.y, pt.z);
                res.Add(p);
            }
            res.Closed = myPts.IsClosed();
            if ((bImUhrzeigerSinn) && (res.Area > 0))
            { res.Invers(); }
        }
        catch (Exception)
        {
        }
        if (res.Count <= 0)
        {
            return null;
        }
        return res;
    }

    /// <summary>
    /// Erzeugt für einen VDRAW-Kreis einen PolyLine3D.
    /// Einbeschriebenes Polygon, der maximale Abstand von Kreisbogen und Polygon beträgt 1cm
    /// </summary>
    /// <param name="VdCircle">Gültiger VDRAW vdCircle</param>
    /// <param name="bImUhrzeigerSinn">Linie das Output-Polygon im Uhrzeigersinn orientiert?</param>
    /// <returns>Dem VDRAW-Kreisbogen entsprechendes PolyLine3D</returns>
    public static PolLine GetPolyLine3DFromEntity(vdCircle VdCircle, bool bImUhrzeigerSinn = true)
    {
        var res = new PolLine();
        try
        {
            // Same chord rule as for arcs, over the full 2π. Example: r = 10 gives 2π / 0.0894 ≈
            // 70.2, so 70 + 1 = 71 samples, capped at 20000.
            int dleze = Math.Min((int)(2 * Math.PI * VdCircle.Radius / (Math.Acos(1 - 0.01 / VdCircle.Radius) * 2 * VdCircle.Radius)) + 1, 20000);

            gPoints myPts = VdCircle.GetSamplePoints(dleze, 0);
            int c = myPts.Count;
            VdCircle.ECSMatrix.Transform(myPts);
            bool closed = myPts.IsClosed();
            for (int i = 0; i < myPts.Count; i++)
            {
                var pt = myPts[i];
                var p = new Point3d(pt.x, pt.y, pt.z);
                res.Add(p);
            }
            res.Closed = myPts.IsClosed();
            if ((bImUhrzeigerSinn) && (res.Area > 0))
            { res.Invers(); }
        }
        catch (Exception)
        {
        }
        if (res.Count <= 0)
        {
            return null;
        }
        return res;
    }

    /// <summary>
    /// Erzeugt für eine VDRAW-Ellipse einen PolyLine3D.
    /// Einbeschriebenes Polygon, der maximale Abstand von Ellipse und Polygon beträgt 1cm
    /// </summary>
    /// <param name="VdEllipse">Gültiger VDRAW vdEllipse</param>
    /// <param name="bImUhrzeigerSinn">Linie das Output-Polygon im Uhrzeigersinn orientiert?</param>
    /// <returns>Der VDRAW-Ellipse entsprechendes PolyLine3D</returns>
    public static PolLine GetPolyLine3DFromEntity(vdEllipse VdEllipse, bool bImUhrzeigerSinn)
    {
        var res = new PolLine();
        try
        {
            // A step angle is computed for both MinorLength and MajorLength with the same 0.01
            // chord rule, and each is turned into a length along the curve. The smaller step
            // divides the total length, plus one, capped at 20000.
            double laenge = VdEllipse.Length();
            double dWinkelMin = Math.Acos(1 - 0.01 / VdEllipse.MinorLength) * 2;
            double dWinkelMax = Math.Acos(1 - 0.01 / VdEllipse.MajorLength) * 2;
            double dBogenabstandMin = dWinkelMin * VdEllipse.MinorLength;
            double dBogenabstandMax = dWinkelMax * VdEllipse.MajorLength;
            int dleze = Math.Min((int)(laenge / Math.Min(dBogenabstandMin, dBogenabstandMax)) + 1, 20000);

            gPoints myPts = VdEllipse.GetSamplePoints(dleze, 0);
            int c = myPts.Count;
            VdEllipse.ECSMatrix.Transform(myPts);
            bool closed = myPts.IsClosed();
            for (int i = 0; i < myPts.Count; i++)
            {
                var pt = myPts[i];
                var p = new Point3d(pt.x, pt.y, pt.z);
                res.Add(p);
            }
            res.Closed = myPts.IsClosed();
            if ((bImUhrzeigerSinn) && (res.Area > 0))
            { res.Invers(); }
        }
        catch (Exception)
        {
        }
        if (res.Count <= 0)
        {
            return null;
        }
        return res;
    }
    /// <summary>
    /// Erzeugt für ein VDRAW-Rechteck einen PolyLine3D.
    /// </summary>
    /// <param name="VdRect">Gültiger VDRAW vdRect</param>
    /// <param name="bImUhrzeigerSinn">Linie das Output-Polygon im Uhrzeigersinn orientiert?</param>
    /// <returns>Dem VDRAW-Rect entsprechendes PolyLine3D</returns>
    public static PolLine GetPolyLine3DFromEntity(vdRect VdRect, bool bImUhrzeigerSinn)
    {
        var res = new PolLine();
        try
        {
            // A rectangle is sampled with a fixed count of 10. Unlike the curve overloads, its
            // samples are not transformed by ECSMatrix.
            gPoints myPts = VdRect.GetSamplePoints(10, 0);
            int c = myPts.Count;
            bool closed = myPts.IsClosed();
            for (int i = 0; i < myPts.Count; i++)
            {
                var pt = myPts[i];
                var p = new Point3d(pt.x, pt.y, pt.z);
                res.Add(p);
            }
            res.Closed = myPts.IsClosed();
            if ((bImUhrzeigerSinn) && (res.Area > 0))
            { res.Invers(); }
        }
        catch (Exception)
        {
        }
        if (res.Count <= 0)
        {
            return null;
        }
        return res;
    }
    /// <summary>
    /// Dispatches by exact runtime type to the six typed overloads. Any other type, a subclass
    /// included, returns null.
    /// </summary>
    public static PolLine GetPolyLine3DFromEntity(vdObject vdObj, bool clockwise)
    {
        PolLine pl = null;

        var type = vdObj.GetType();

        if (type == typeof(vdLine))
        {
            pl = GetPolyLine3DFromEntity((vdLine)vdObj, clockwise);
        }
        else if (type == typeof(vdPolyline))
        {
            pl = GetPolyLine3DFromEntity((vdPolyline)vdObj, clockwise);
        }
        else if (type == typeof(vdArc))
        {
            pl = GetPolyLine3DFromEntity((vdArc)vdObj, clockwise);
        }
        else if (type == typeof(vdCircle))
        {
            pl = GetPolyLine3DFromEntity((vdCircle)vdObj, clockwise);
        }
        else if (type == typeof(vdEllipse))
        {
            pl = GetPolyLine3DFromEntity((vdEllipse)vdObj, clockwise);
        }
        else if (type == typeof(vdRect))
        {
            pl = GetPolyLine3DFromEntity((vdRect)vdObj, clockwise);
        }

        // A second orientation check after the typed overload, with the same rule: clockwise
        // requested and a positive Area reverse the point order.
        if (clockwise && pl != null && pl.Area > 0)
        {
            pl.Invers();
        }

        return pl;
    }
    #endregion PolyLine3D

    #endregion vDrawPolyline im GEO-Format

    #region Layer und Datei-Funktionen

    public static void DeleteAllLayerEntities(string layer, vdDocument vdDocument)
    {
        // Every entity the layer filter selects is marked deleted. The DelLayer selection is then
        // removed from the document's Selections, so it does not stay behind.
        vdSelection vdSelection = vdDocument.Selections.Add("DelLayer");
        vdFilterObject vdFilter = new vdFilterObject();
        vdFilter.Layers.AddItem(layer);
        vdSelection.FilterSelect(vdFilter);
        for (int i = 0; i < vdSelection.Count; i++)
        {
            vdSelection[i].Deleted = true;
        }
        vdDocument.Selections.RemoveItem(vdSelection);
    }

    #endregion

    #region Color Functions

    public static int SysColorToColorIndex(vdDocument vdDocument, Color color)
    {
        // A temporary vdColor takes the document palette before the system color is set. The
        // palette index it reports is returned.
        var vdColor = new vdColor();
        vdColor.Palette = vdDocument.Palette;
        vdColor.SystemColor = color;

        return vdColor.ColorIndex;
    }
    #endregion

    #region Y an SK

    public static void AddXDataStandard(vdPrimary vdObject, string applicationName, string baseName, int id)
    {
        // Two extended properties with the same name, applicationName, are appended in a fixed
        // order: first baseName, then the id. Code reading them back has to tell them apart by
        // position.
        var xPropForTheme = new vdXProperty();
        xPropForTheme.Name = applicationName;
        xPropForTheme.PropValue = baseName;

        vdObject.XProperties.AddItem(xPropForTheme);

        var xPropForId = new vdXProperty();
        xPropForId.Name = applicationName;
        xPropForId.PropValue = id;

        vdObject.XProperties.AddItem(xPropForId);
    }

    /// <summary>
    /// Sehr ineffizente Operation !!! Nicht 1.000-fach nutzen!!!
    /// </summary>
    /// <param name="blockNameOrPath"></param>
    /// <param name="vdDocument"></param>
    /// <returns></returns>
    public static bool BlockExist(string blockNameOrPath, vdDocument vdDocument)
    {
        // Matches by file name without extension, like InsertBlock. Unlike InsertBlock, a block
        // marked deleted or without entities still counts as existing here.
        var blockName = Path.GetFileNameWithoutExtension(blockNameOrPath);

        return vdDocument.Blocks.FindName(blockName) != null;
    }

    public static Color ColorIndexToSysColor(vdDocument vdDocument, int colorIndex)
    {
        // Indexes below 255 read the document palette. Every index from 255 up returns black.
        if (colorIndex < 255)
        {
            return vdDocument.Palette[colorIndex].SystemColor;
        }

        return Color.Black;
    }

    public static void GrDrawInit(vdDocument vdDocument)
    {
        // The three GrDraw methods share the selection "CL_aldenorVDRAW_temp_screen". GrDrawInit
        // creates or empties it and must run before GrDrawAddLine, which otherwise returns false.
        vdSelection vdSelection = vdDocument.Selections.FindName("CL_aldenorVDRAW_temp_screen");

        if (vdSelection == null)
        {
            vdSelection = new vdSelection("CL_aldenorVDRAW_temp_screen");
            vdDocument.Selections.AddItem(vdSelection);
        }

        vdSelection.RemoveAll();
    }

    public static bool GrDrawAddLine(vdDocument vdDocument, Point3d p1, Point3d p2, Color sysColor)
    {
        vdSelection vdSelection = vdDocument.Selections.FindName("CL_aldenorVDRAW_temp_screen");

        if (vdSelection == null)
        {
            return false;
        }

        // The line is created for the document and placed only in the temporary screen selection,
        // not in any layout. The false argument is passed to AddItem as given.
        vdLine vdLine1 = new vdLine(vdDocument);
        if (vdLine1 == null)
        {
            return false;
        }

        vdLine1.StartPoint = new gPoint(p1.X, p1.Y, p1.Z);
        vdLine1.EndPoint = new gPoint(p2.X, p2.Y, p2.Z);
        vdLine1.PenColor.SystemColor = sysColor;
        vdSelection.AddItem(vdLine1, false);

        return true;
    }

    public static bool GrDraw(vdDocument vdDocument)
    {
        vdSelection vdSelection = vdDocument.Selections.FindName("CL_aldenorVDRAW_temp_screen");

        if (vdSelection == null || vdSelection.Count == 0)
        {
            return false;
        }

        // DrawScreenTemporary draws the collected lines on screen from the selection. The result
        // is false when GrDrawInit has not run or no line was added.
        vdDocument.DrawScreenTemporary(vdSelection);

        return true;
    }

    public static string KeyWord(string keyword)
    {
        if (string.IsNullOrEmpty(keyword))
        { return string.Empty; }
        // Returns the text before the first semicolon. ROAD;main gives ROAD, text without a
        // semicolon comes back whole, and null or empty gives an empty string.
        return keyword.Split(';')[0];
    }

    public static Point3d NewPoint3D(gPoint point)
    {
        // Copies x, y and z one to one between the two point types. NewGPoint does the same in the
        // other direction.
        return new Point3d(point.x, point.y, point.z);
    }

    public static gPoint NewGPoint(Point3d point3D)
    {
        return new gPoint(point3D.X, point3D.Y, point3D.Z);
    }

    public static vdColor ColorIndexToVdColor(vdDocument vdDocument, int index)
    {
        // Indexes below 255 return the document's palette entry itself. Indexes of 255 and above
        // give a new ByLayer color.
        if (index < 255)
        {
            return vdDocument.Palette[index];
        }

        return new vdColor(vdColor.ColorType.ByLayer);
    }

    public static int ColorIndexToArgb(vdDocument vdDocument, int colorIndex)
    {
        return vdDocument.Palette[colorIndex].SystemColor.ToArgb();
    }

    public static int ColorArgbToIndex(vdDocument vdDocument, int colorArgb)
    {
        // The color is created from the ARGB value first and then given the document palette, and
        // the index read back is returned.
        vdColor vdColor = new vdColor(Color.FromArgb(colorArgb));
        vdColor.Palette = vdDocument.Palette;

        return vdColor.ColorIndex;
    }

    #region Create vdDrawEntitys

    public static vdHandle CreatePolyline2D(vdDocument vdDocument, Point3d point1, Point3d point2, double height, double width, string layer, Color sysColor, int id, string applicationName, string baseName)
    {
        if (!string.IsNullOrEmpty(layer))
        {
            AddNewLayer(layer, vdDocument);
        }
        vdPolyline vdPolyline = new vdPolyline();
        vdPolyline.SetUnRegisterDocument(vdDocument);
        vdPolyline.setDocumentDefaults();
        // Both vertices take x and y from the points but z from height, so the Z values of the
        // points are ignored. PenWidth is set from width.
        vdPolyline.AppendVertex(new Vertex(point1.X, point1.Y, height));
        vdPolyline.AppendVertex(new Vertex(point2.X, point2.Y, height));

        if (!string.IsNullOrEmpty(layer))
        {
            vdPolyline.Layer = vdDocument.Layers.FindName(layer);
        }
        vdPolyline.PenColor.SystemColor = sysColor;
        vdPolyline.PenWidth = width;
        vdPolyline.Flag = VdConstPlineFlag.Open;

        if (id > 0)
        {
            AddXDataStandard(vdPolyline, applicationName, baseName, id);
        }

        AddToActiveLayoutEntities(vdDocument, vdPolyline);

        return vdPolyline.Handle;
    }

    public static vdHandle CreatePolyline2D(vdDocument vd, Point3d[] points, int start, int count, double height, VdConstSplineFlag polyType, double dBreite, string layer, Color sysColor, int id, string applicationName, string baseName)
    {
        // Hinweis: Bei Undo muss eine neue Selection (und nicht nur ein neuer Polyline erstellt werden!
        int punkteanzahl = count;
        bool bGeschlossen = false;
        // If the first and last points are equal in x and y, the point count is reduced by one,
        // and the polyline is closed only when at least 3 points remain. Example: 5 points with a
        // repeated end leave 4, so the polyline is closed. 3 points with a repeated end leave 2,
        // so it stays open.
        if (points[start].IDENT_2D(points[start + count - 1]))
        {
            punkteanzahl--;
            if (punkteanzahl >= 3)
            {
                bGeschlossen = true;
            }
        }

        if (!string.IsNullOrEmpty(layer))
        {
            AddNewLayer(layer, vd);
        }
        vdPolyline vdPolyline = new vdPolyline();
        vdPolyline.SetUnRegisterDocument(vd);
        vdPolyline.setDocumentDefaults();

        // The loop still appends all count points from start onward, including a repeated end
        // point. start + count must not run past the array.
        for (int i = 0; i < count; i++)
        {
            vdPolyline.AppendVertex(new Vertex(points[i + start].X, points[i + start].Y, height));
        }

        if (!string.IsNullOrEmpty(layer))
        {
            vdPolyline.Layer = vd.Layers.FindName(layer);
        }
        vdPolyline.PenWidth = dBreite;
        vdPolyline.SPlineFlag = polyType;
        vdPolyline.PenColor.SystemColor = sysColor;
        vdPolyline.Flag = bGeschlossen ? VdConstPlineFlag.Closed : VdConstPlineFlag.Open;
        if (id > 0)
        {
            AddXDataStandard(vdPolyline, applicationName, baseName, id);
        }

        AddToActiveLayoutEntities(vd, vdPolyline);

        return vdPolyline.Handle;
    }




    public static vdHandle CreatePolyline3D(vdDocument vdDocument, Point3d point1, Point3d point2, string layer, int index, string lineType, double lineTypeScale, XData xData)
    {
        if (!string.IsNullOrEmpty(layer))
        {
            AddNewLayer(layer, vdDocument);
        }
        vdPolyline vdPolyline = new vdPolyline();
        vdPolyline.SetUnRegisterDocument(vdDocument);
        vdPolyline.setDocumentDefaults();
        vdPolyline.AppendVertex(new Vertex(point1.X, point1.Y, point1.Z));
        vdPolyline.AppendVertex(new Vertex(point2.X, point2.Y, point2.Z));

        if (!string.IsNullOrEmpty(layer))
        {
            vdPolyline.Layer = vdDocument.Layers.FindName(layer);
        }

        // The color index goes through ColorIndexToVdColor, so 255 and above mean ByLayer.
        vdPolyline.PenColor = ColorIndexToVdColor(vdDocument, index);
        vdPolyline.Flag = VdConstPlineFlag.Open;

        // An unknown line type name is ignored. The scale is applied only together with a line
        // type that was found.
        if (!string.IsNullOrEmpty(lineType))
        {
            var lt = vdDocument.LineTypes.FindName(lineType);
            if (lt != null)
            {
                vdPolyline.LineType = lt;
                vdPolyline.LineTypeScale = lineTypeScale;
            }
        }

        // LineWeight follows the layer only when a layer name was given. Otherwise the default
        // weight stays.
        if (!string.IsNullOrEmpty(layer))
        {
            vdPolyline.LineWeight = VdConstLineWeight.ByLayer;
        }

        xData?.AppendList_Or_DefaultsThemeAndKey(vdPolyline);

        AddToActiveLayoutEntities(vdDocument, vdPolyline);

        return vdPolyline.Handle;
    }

    public static vdHandle CreatePolyline3D(
        vdDocument vdDocument,
        PolLine polyLine3D,
        string layer,
        int index,
        string lineType,
        double lineTypeScale,
        XData xData)
    {
        if (!string.IsNullOrEmpty(layer))
        {
            AddNewLayer(layer, vdDocument);
        }

        vdPolyline vdPolyline = new vdPolyline();
        vdPolyline.SetUnRegisterDocument(vdDocument);
        vdPolyline.setDocumentDefaults();

        // Every PolLine point becomes a vertex with its own Z, and the closed state is taken from
        // polyLine3D.Closed.
        for (int i = 0; i < polyLine3D.Count; i++)
        {
            vdPolyline.AppendVertex(new Vertex(polyLine3D[i].X, polyLine3D[i].Y, polyLine3D[i].Z));
        }

        if (!string.IsNullOrEmpty(layer))
        {
            vdPolyline.Layer = vdDocument.Layers.FindName(layer);
        }
        vdPolyline.PenColor = ColorIndexToVdColor(vdDocument, index);
        vdPolyline.Flag = polyLine3D.Closed ? VdConstPlineFlag.Closed : VdConstPlineFlag.Open;

        if (!string.IsNullOrEmpty(lineType))
        {
            var lt = vdDocument.LineTypes.FindName(lineType);
            if (lt != null)
            {
                vdPolyline.LineType = lt;
                vdPolyline.LineTypeScale = lineTypeScale;
            }
        }

        if (!string.IsNullOrEmpty(layer))
        {
            vdPolyline.LineWeight = VdConstLineWeight.ByLayer;
        }

        xData?.AppendList_Or_DefaultsThemeAndKey(vdPolyline);

        AddToActiveLayoutEntities(vdDocument, vdPolyline);

        return vdPolyline.Handle;
    }

    #endregion Create vdDrawEntitys

    public static double GetDirectionAngle(gPoint startPoint, gPoint endPoint)
    {
        // The gPoints are copied into Point3d values because the angle routine below works on that
        // type.
        var l_SP = new Point3d(startPoint.x, startPoint.y, startPoint.z);
        var l_EP = new Point3d(endPoint.x, endPoint.y, endPoint.z);

        // Direction angle from the aldenor geometry routines, converted with Gon2Grad.
        return aldenorGeo.Gon2Grad(aldenorGeo.Richtungswinkel(l_SP, l_EP));
    }

    public static double GetMaxOrMinHeight(bool max, vdSelection selection)
    {
        // Seeds of −1,000,000 for the maximum and +1,000,000 for the minimum are returned
        // unchanged when the selection holds no supported figure. They are also returned if every
        // height lies beyond the seed.
        double height = max ? -1000000 : 1000000;
        Func<double, double, double> func;

        // looking for max height, find pere value
        if (max)
        {
            func = FindGreater;
        }
        else
        {
            func = FindLesser;
        }

        // Only exact types count. Lines give both ends, polylines every vertex, arcs and circles
        // the vertices of AsPolyline, points and inserts their insertion point. Any other type is
        // ignored.
        foreach (vdFigure entity in selection)
        {
            Type type = entity.GetType();

            if (type == typeof(vdLine))
            {
                var figure = (vdLine)entity;

                height = func(figure.StartPoint.z, height);
                height = func(figure.EndPoint.z, height);
            }
            else if (type == typeof(vdPolyline))
            {
                var figure = (vdPolyline)entity;

                foreach (var vertex in figure.VertexList)
                {
                    height = func(vertex.z, height);
                }

                continue;
            }
            else if (type == typeof(vdArc))
            {
                var figure = (vdArc)entity;

                foreach (var vertex in figure.AsPolyline().VertexList)
                {
                    height = func(vertex.z, height);
                }

                continue;
            }
            else if (type == typeof(vdCircle))
            {
                var figure = (vdCircle)entity;

                foreach (var vertex in figure.AsPolyline().VertexList)
                {
                    height = func(vertex.z, height);
                }

                continue;
            }
            else if (type == typeof(vdEllipse))
            {
                var figure = (vdEllipse)entity;

                // An ellipse contributes only its start, end and centre heights, not sampled
                // points along the curve.
                height = func(figure.getStartPoint().z, height);
                height = func(figure.getEndPoint().z, height);
                height = func(figure.Center.z, height);
            }
            else if (type == typeof(vdPoint))
            {
                var figure = (vdPoint)entity;

                height = func(figure.InsertionPoint.z, height);
            }
            else if (type == typeof(vdInsert))
            {
                var figure = (vdInsert)entity;

                height = func(figure.InsertionPoint.z, height);
            }
        }

        return height;
    }

    /// <summary>
    /// Keeps the larger value. A candidate equal to the current maximum leaves it unchanged.
    /// </summary>
    public static double FindGreater(double candidate, double maxHeight)
    {
        if (maxHeight < candidate)
        {
            maxHeight = candidate;
        }

        return maxHeight;
    }

    /// <summary>
    /// Keeps the smaller value. A candidate equal to the current minimum leaves it unchanged.
    /// </summary>
    public static double FindLesser(double candidate, double minHeight)
    {
        if (minHeight > candidate)
        {
            minHeight = candidate;
        }

        return minHeight;
    }

    /// <summary>
    /// Ray casting: a ray from the candidate towards positive x flips the inside flag at each edge
    /// it crosses, and an odd count means inside. Only x and y are used. Example: the square (0,0)
    /// (2,0) (2,2) (0,2) and the point (1,1) cross only the edge at x = 2, so the point is inside.
    /// </summary>
    public static bool InsidePolygon(gPoint candidate, Vertexes vertexes)
    {
        // algorithm to check if point lies inside polygon
        // possible results: 
        // - point lies inside
        // - point lies outside
        // Precondition: vertexes.count >= 3 (for a polyLine)

        int vCount = vertexes.Count;

        double x = candidate.x;
        double y = candidate.y;

        bool inside = false;
        gPoint p1 = vertexes[0];

        // i runs up to vCount, and i % vCount wraps to vertex 0, so the closing edge from the last
        // vertex back to the first is tested too.
        for (int i = 1; i <= vCount; i++)
        {
            gPoint p2 = vertexes[i % vCount];

            // The edge must span the candidate's y, open at the lower end and closed at the upper
            // end. A horizontal edge never passes this test, so the division below never divides
            // by zero.
            if (y > Math.Min(p1.y, p2.y))
            {
                if (y <= Math.Max(p1.y, p2.y))
                {
                    if (x <= Math.Max(p1.x, p2.x))
                    {
                        double xinters = (y - p1.y) * (p2.x - p1.x) / (p2.y - p1.y) + p1.x;

                        // A vertical edge counts as crossed once x is left of it. Otherwise the
                        // crossing x on the edge must lie at or right of the candidate.
                        if (p1.x == p2.x || x <= xinters)
                        {
                            inside = !inside;
                        }
                    }
                }
            }

            p1 = p2;
        }

        return inside;
    }

    /// <summary>
    /// Returns true when at least one vertical edge of box2 lies within box1's x range and at least
    /// one horizontal edge of box2 within its y range. Example: box1 0..4 by 0..4 and box2 2..6 by
    /// 3..5 give true.
    /// </summary>
    public static bool BoxesIntersected(Box box1, Box box2)
    {
        if ((box1.Left <= box2.Left && box1.Right >= box2.Left)
            || (box1.Left <= box2.Right && box1.Right >= box2.Right))
        {
            if ((box1.Bottom <= box2.Bottom && box1.Top >= box2.Bottom)
                || (box1.Bottom <= box2.Top && box1.Top >= box2.Top))
            {
                return true;
            }
        }
        return false;
    }

    public static bool BoxesCrossed(Box box1, Box box2)
    {
        //! ONLY box1 inside box2 OR box2 inside box1
        if ((box1.Left >= box2.Left && box1.Right <= box2.Right) || (box2.Left >= box1.Left && box2.Right <= box1.Right))
        {
            // The x containment and the y containment may go in different directions. Example:
            // box1 1..2 by 0..5 and box2 0..3 by 1..4 form a cross and return true.
            if ((box1.Bottom <= box2.Bottom && box1.Top >= box2.Top) || (box2.Bottom <= box1.Bottom && box2.Top >= box1.Top))
            {
                return true;
            }
        }

        return false;
    }

    public static Box MergeBoxes(Box box1, Box box2)
    {
        gPoint UpperLeft = new gPoint();
        gPoint LowerRight = new gPoint();

        // The first corner gets the smaller left and bottom of both boxes and the second corner
        // the larger right and top. The names UpperLeft and LowerRight stay as they are.
        UpperLeft.x = box1.Left < box2.Left ? box1.Left : box2.Left;
        UpperLeft.y = box1.Bottom < box2.Bottom ? box1.Bottom : box2.Bottom;

        LowerRight.x = box1.Right < box2.Right ? box2.Right : box1.Right;
        LowerRight.y = box1.Top < box2.Top ? box2.Top : box1.Top;

        return new Box(UpperLeft, LowerRight);
    }

    #endregion
}
