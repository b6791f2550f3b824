/*
 * Manages layers, layouts, viewports and simple polylines in a VectorDraw vdDocument. The document
 * is passed to every method, so nothing is kept between calls. When a layer name contains '*', its
 * last character is dropped to form a prefix. Freeze, on/off, delete and existence operations then
 * apply to each layer whose name starts with that prefix. Deletion sets Deleted flags: a layer's
 * entities are flagged through a temporary filter selection, then the layer itself. The polyline
 * creators ensure the target layer exists, build the figure, optionally attach XData, and add it
 * to the active layout, or to the model when a split layout is active.
 */
using System;
using System.Collections.Generic;

using aldenor.GEO;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Geometry;
using VectorDraw.Professional.Constants;

namespace aldenor.VDRAW
{
    public partial class CL_aldenorVDRAW
    {
        /// <summary>
        /// Without '*', the name is checked as one layer through LayerExist. With '*', only the
        /// last character is cut off and each layer is tested with StartsWith; 'WALL*' gives prefix
        /// 'WALL', so 'WALL_1' matches. A match counts only if it is not flagged Deleted. A null
        /// document, no match or any exception inside the loop gives false.
        /// </summary>
        public static bool LayerGroupExist(string csLayerGroupName, vdDocument clVdDocument)
        {
            if (clVdDocument == null) return false;

            if (!csLayerGroupName.Contains("*"))
                return LayerExist(csLayerGroupName, clVdDocument);

            try
            {
                vdLayer clLayer = null;

                string sCutOff = csLayerGroupName.Substring(0, csLayerGroupName.Length - 1);
                for (int i = 0; i < clVdDocument.Layers.Count; i++)
                {
                    clLayer = clVdDocument.Layers[i];
                    if (clLayer.Name.StartsWith(sCutOff))
                    {
                        if (!clLayer.Deleted) return true;
                    }
                }
            }
            catch { }

            return false;
        }

        /// <summary>
        /// Returns true both when the layer already exists and when Add succeeds; false comes only
        /// when Add returns null.
        /// </summary>
        public static bool AddNewLayer(string csLayerName, vdDocument clVdDocument)
        {
            if (LayerExist(csLayerName, clVdDocument)) return true;
            if (clVdDocument.Layers.Add(csLayerName) == null) return false;
            return true;
        }

        /// <summary>
        /// Finds the figure by handle, restricted to vdFigure, and flags it Deleted instead of
        /// removing it from a collection. Invalidate runs before the flag is set. A null handle
        /// returns at once, and lookup or cast exceptions are swallowed.
        /// </summary>
        public static void DeleteEntity(vdDocument clVdDocument, vdHandle vdHndl)
        {
            if (vdHndl == null) return;

            try
            {
                vdFigure clVdFigure = (vdFigure)clVdDocument.FindFromHandle(vdHndl, typeof(vdFigure));
                if (clVdFigure != null)
                {
                    clVdFigure.Invalidate();
                    clVdFigure.Deleted = true;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds a selection named 'DelLayer', filtered to this one layer, and flags each selected
        /// entity Deleted. The selection is then removed from the document's Selections so the
        /// temporary set does not stay behind. Exceptions are not caught here; they reach the
        /// caller, and the group and frozen-layer methods catch them in their own try blocks.
        /// </summary>
        public static void DeleteAllEntitiesOfLayer(string csLayer, vdDocument clVdDocument)
        {
            vdSelection selLayer = clVdDocument.Selections.Add("DelLayer");
            vdFilterObject filterObj = new vdFilterObject();
            filterObj.Layers.AddItem(csLayer);
            selLayer.FilterSelect(filterObj);

            for (int i = 0; i < selLayer.Count; ++i)
            {
                selLayer[i].Deleted = true;
            }

            clVdDocument.Selections.RemoveItem(selLayer);
        }

        /// <summary>
        /// Entities are flagged first, then the layer itself. A layer that is not found still
        /// yields true; false comes only when setting Deleted throws. An exception from clearing
        /// the entities is not caught here.
        /// </summary>
        public static bool DeleteLayer(string csLayerName, vdDocument clVdDocument)
        {
            bool bAllOK = true;

            // LAYer ENTfernen
            DeleteAllEntitiesOfLayer(csLayerName, clVdDocument);
            vdLayer clVdLayer = clVdDocument.Layers.FindName(csLayerName);
            if (clVdLayer != null)
            {
                try
                {
                    clVdLayer.Deleted = true;
                }
                catch
                {
                    bAllOK = false;
                }
            }

            return bAllOK;
        }

        /// <summary>
        /// Clears the entities, but keeps the layers, of each layer whose name starts with the
        /// group name minus its last character. For example, 'ROAD*' clears 'ROAD' and 'ROAD_A'.
        /// The last character is dropped whether or not it is '*'. Returns true when the loop
        /// finishes, and false for a null document or when an exception stops the loop part way.
        /// </summary>
        public static bool DeleteAllEntitiesOfLayerGroup(string csLayerGroup, vdDocument clVdDocument)
        {
            if (clVdDocument == null) return false;

            try
            {
                string sCutOff = csLayerGroup.Substring(0, csLayerGroup.Length - 1);
                for (int i = 0; i < clVdDocument.Layers.Count; ++i)
                {
                    vdLayer clLayer = clVdDocument.Layers[i];
                    if (clLayer.Name.StartsWith(sCutOff))
                    {
                        DeleteAllEntitiesOfLayer(clLayer.Name, clVdDocument);
                    }
                }
                return true;
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Same prefix rule as DeleteAllEntitiesOfLayerGroup, but each matching layer goes through
        /// DeleteLayer, so its entities and the layer itself are flagged Deleted.
        /// </summary>
        public static bool DeleteAllLayersOfGroup(string csLayerGroup, vdDocument clVdDocument)
        {
            if (clVdDocument == null) return false;

            try
            {
                string sCutOff = csLayerGroup.Substring(0, csLayerGroup.Length - 1);
                for (int i = 0; i < clVdDocument.Layers.Count; ++i)
                {
                    vdLayer clLayer = clVdDocument.Layers[i];
                    if (clLayer.Name.StartsWith(sCutOff))
                    {
                        DeleteLayer(clLayer.Name, clVdDocument);
                    }
                }
                return true;
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Only frozen layers are processed, and thawed ones are left alone. A frozen layer that is
        /// locked is skipped unless bLockedLayersToo is true. In that case its lock is cleared
        /// before its entities and the layer are flagged Deleted. Returns false for a null document
        /// or when an exception stops the loop.
        /// </summary>
        public static bool DeleteAllFrozenLayers(vdDocument clVdDocument, bool bLockedLayersToo)
        {
            if (clVdDocument == null) return false;

            try
            {
                for (int i = 0; i < clVdDocument.Layers.Count; ++i)
                {
                    vdLayer clLayer = clVdDocument.Layers[i];
                    if (clLayer.Frozen)
                    {
                        if (clLayer.Lock == false || bLockedLayersToo)
                        {
                            clLayer.Lock = false;
                            DeleteAllEntitiesOfLayer(clLayer.Name, clVdDocument);
                            DeleteLayer(clLayer.Name, clVdDocument);
                        }
                    }
                }
                return true;
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Finds the layer by name or adds it, and in both cases thaws and unlocks it, so an
        /// existing frozen or locked layer is changed by this call. Returns null for a null
        /// document or when Add or a setter throws.
        /// </summary>
        public static vdLayer GetOrCreateLayer(vdDocument clVdDocument, string csLayerName)
        {
            if (clVdDocument != null)
            {
                try
                {
                    vdLayer clVdLayer = clVdDocument.Layers.FindName(csLayerName);
                    if (clVdLayer == null)
                    {
                        clVdLayer = clVdDocument.Layers.Add(csLayerName);
                    }
                    clVdLayer.Frozen = false;
                    clVdLayer.Lock = false;
                    return clVdLayer;
                }
                catch { }
            }
            return null;
        }

        /// <summary>
        /// Lookup only, with no creation; null for a null document, a missing name or an exception.
        /// </summary>
        public static vdLayer GetLayer(vdDocument clVdDocument, string csLayerName)
        {
            if (clVdDocument != null)
            {
                try
                {
                    return clVdDocument.Layers.FindName(csLayerName);
                }
                catch { }
            }
            return null;
        }

        /// <summary>
        /// Uses the same find-or-add, thaw and unlock steps as GetOrCreateLayer, then sets the
        /// layer as the document's ActiveLayer. Returns false for a null document, when Add yields
        /// null, or when any step throws.
        /// </summary>
        public static bool SetActiveLayer(vdDocument clVdDocument, string csLayerName)
        {
            if (clVdDocument != null)
            {
                try
                {
                    vdLayer clVdLayer = clVdDocument.Layers.FindName(csLayerName);
                    if (clVdLayer == null)
                    {
                        clVdLayer = clVdDocument.Layers.Add(csLayerName);
                        if (clVdLayer == null) return false;
                    }
                    clVdLayer.Frozen = false;
                    clVdLayer.Lock = false;
                    clVdDocument.ActiveLayer = clVdLayer;
                    return true;
                }
                catch { }
            }
            return false;
        }

        /// <summary>
        /// With '*', sets Frozen on each prefix match and returns bFrozen itself. A thaw request
        /// therefore returns false even after it was applied, and a group with no match returns
        /// bFrozen as well. Without '*', the result tells whether the single layer was found and
        /// set.
        /// </summary>
        public static bool LayerFreeze(string csLayerName, bool bFrozen, vdDocument clVdDocument)
        {
            vdLayer clLayer = null;

            if (csLayerName.Contains("*"))
            {
                if (clVdDocument == null) return false;

                try
                {
                    string sCutOff = csLayerName.Substring(0, csLayerName.Length - 1);
                    for (int i = 0; i < clVdDocument.Layers.Count; ++i)
                    {
                        clLayer = clVdDocument.Layers[i];
                        if (clLayer.Name.StartsWith(sCutOff))
                        {
                            clLayer.Frozen = bFrozen;
                        }
                    }
                    return bFrozen;
                }
                catch
                {
                }

                return false;
            }

            clLayer = GetLayer(clVdDocument, csLayerName);
            if (clLayer == null) return false;
            clLayer.Frozen = bFrozen;
            return true;
        }

        /// <summary>
        /// A missing layer or a null document reports frozen (true).
        /// </summary>
        public static bool LayerFrozen(string csLayerName, vdDocument clVdDocument)
        {
            vdLayer clLayer = GetLayer(clVdDocument, csLayerName);
            if (clLayer == null) return true;
            return clLayer.Frozen;
        }

        /// <summary>
        /// For a '*' group, ORs the Frozen flags of all prefix matches, so one frozen layer makes
        /// the group count as frozen. For example, 'A*' over A1 thawed and A2 frozen gives true. No
        /// match gives false, while a null document or an exception gives true.
        /// </summary>
        public static bool LayerGroupFrozen(string csLayerGroupName, vdDocument clVdDocument)
        {
            if (!csLayerGroupName.Contains("*"))
                return LayerFrozen(csLayerGroupName, clVdDocument);

            if (clVdDocument == null) return true;

            try
            {
                vdLayer clLayer = null;
                bool bFrozen = false;

                string sCutOff = csLayerGroupName.Substring(0, csLayerGroupName.Length - 1);
                for (int i = 0; i < clVdDocument.Layers.Count; ++i)
                {
                    clLayer = clVdDocument.Layers[i];
                    if (clLayer.Name.StartsWith(sCutOff))
                    {
                        bFrozen |= clLayer.Frozen;
                    }
                }
                return bFrozen;
            }
            catch
            {
            }

            return true;
        }

        /// <summary>
        /// For a '*' group, the first prefix match in collection order decides: its Frozen value is
        /// inverted and written to every match, so a mixed group becomes uniform. For example, with
        /// A1 frozen and A2 thawed, the new state is false, both are thawed and false is returned.
        /// With no match, true is returned and nothing changes. A single missing layer returns
        /// true.
        /// </summary>
        public static bool LayerToggleFrozen(string csLayerName, vdDocument clVdDocument)
        {
            vdLayer clLayer = null;

            if (csLayerName.Contains("*"))
            {
                if (clVdDocument == null) return false;

                try
                {
                    bool bFrozen = false;
                    string sCutOff = csLayerName.Substring(0, csLayerName.Length - 1);
                    for (int i = 0; i < clVdDocument.Layers.Count; ++i)
                    {
                        clLayer = clVdDocument.Layers[i];
                        if (clLayer.Name.StartsWith(sCutOff))
                        {
                            bFrozen = clLayer.Frozen;
                            break;
                        }
                    }

                    bFrozen = !bFrozen;

                    for (int i = 0; i < clVdDocument.Layers.Count; ++i)
                    {
                        clLayer = clVdDocument.Layers[i];
                        if (clLayer.Name.StartsWith(sCutOff))
                        {
                            clLayer.Frozen = bFrozen;
                        }
                    }
                    return bFrozen;
                }
                catch
                {
                }

                return false;
            }

            clLayer = GetLayer(clVdDocument, csLayerName);
            if (clLayer == null) return true;
            clLayer.Frozen = !clLayer.Frozen;
            return clLayer.Frozen;
        }

        /// <summary>
        /// Mirrors LayerFreeze for the On flag. With '*' it returns bOn itself, so switching a
        /// group off returns false. Without '*' it returns whether the layer was found.
        /// </summary>
        public static bool LayerOnOff(string csLayerName, bool bOn, vdDocument clVdDocument)
        {
            vdLayer clLayer = null;

            if (csLayerName.Contains("*"))
            {
                if (clVdDocument == null) return false;

                try
                {
                    string sCutOff = csLayerName.Substring(0, csLayerName.Length - 1);
                    for (int i = 0; i < clVdDocument.Layers.Count; ++i)
                    {
                        clLayer = clVdDocument.Layers[i];
                        if (clLayer.Name.StartsWith(sCutOff))
                        {
                            clLayer.On = bOn;
                        }
                    }
                    return bOn;
                }
                catch
                {
                }

                return false;
            }

            clLayer = GetLayer(clVdDocument, csLayerName);
            if (clLayer == null) return false;
            clLayer.On = bOn;
            return true;
        }

        /// <summary>
        /// A missing layer or a null document reports on (true).
        /// </summary>
        public static bool LayerOn(string csLayerName, vdDocument clVdDocument)
        {
            vdLayer clLayer = GetLayer(clVdDocument, csLayerName);
            if (clLayer == null) return true;
            return clLayer.On;
        }

        /// <summary>
        /// ORs the On flags of all prefix matches, so one visible layer makes the group count as
        /// on. No match gives false, while a null document or an exception gives true.
        /// </summary>
        public static bool LayerGroupOn(string csLayerGroupName, vdDocument clVdDocument)
        {
            if (!csLayerGroupName.Contains("*"))
                return LayerOn(csLayerGroupName, clVdDocument);

            if (clVdDocument == null) return true;

            try
            {
                vdLayer clLayer = null;
                bool bOn = false;

                string sCutOff = csLayerGroupName.Substring(0, csLayerGroupName.Length - 1);
                for (int i = 0; i < clVdDocument.Layers.Count; ++i)
                {
                    clLayer = clVdDocument.Layers[i];
                    if (clLayer.Name.StartsWith(sCutOff))
                    {
                        bOn |= clLayer.On;
                    }
                }
                return bOn;
            }
            catch
            {
            }

            return true;
        }

        /// <summary>
        /// Like LayerToggleFrozen: the first prefix match's On value is inverted and applied to all
        /// matches. A group with no match ends up returning true, and a single missing layer also
        /// returns true.
        /// </summary>
        public static bool LayerToggleOnOff(string csLayerName, vdDocument clVdDocument)
        {
            vdLayer clLayer = null;

            if (csLayerName.Contains("*"))
            {
                if (clVdDocument == null) return false;

                try
                {
                    bool bOn = false;
                    string sCutOff = csLayerName.Substring(0, csLayerName.Length - 1);
                    for (int i = 0; i < clVdDocument.Layers.Count; ++i)
                    {
                        clLayer = clVdDocument.Layers[i];
                        if (clLayer.Name.StartsWith(sCutOff))
                        {
                            bOn = clLayer.On;
                            break;
                        }
                    }

                    bOn = !bOn;

                    for (int i = 0; i < clVdDocument.Layers.Count; ++i)
                    {
                        clLayer = clVdDocument.Layers[i];
                        if (clLayer.Name.StartsWith(sCutOff))
                        {
                            clLayer.On = bOn;
                        }
                    }
                    return bOn;
                }
                catch
                {
                }

                return false;
            }

            clLayer = GetLayer(clVdDocument, csLayerName);
            if (clLayer == null) return true;
            clLayer.On = !clLayer.On;
            return clLayer.On;
        }

        // Methode für Koordinaten "Rahmen"
        public static void GetAktWindowKoord(vdDocument clVdDocument, out Point3D PktUl, out Point3D PktOr)
        {
            // Both corners start at the view center with z = 0. Width in drawing units is pixel
            // size times render width in pixels, height is ViewSize, and each corner moves half of
            // that. For example, center (100,50), pixel size 0.1, width 800 px and ViewSize 40
            // give dDeltaX 80, PktUl (60,30) and PktOr (140,70).
            PktUl = new Point3D(clVdDocument.ActiveLayOut.ViewCenter.x, clVdDocument.ActiveLayOut.ViewCenter.y, 0.0);
            PktOr = new Point3D(clVdDocument.ActiveLayOut.ViewCenter.x, clVdDocument.ActiveLayOut.ViewCenter.y, 0.0);

            // Aktuelle X-Ausdehnung
            double dDeltaX = clVdDocument.ActiveLayOut.Render.PixelSize * clVdDocument.Document.ActiveLayOut.Render.Width;

            // Aktuelle Y-Ausdehnung 
            double dDeltaY = clVdDocument.ActiveLayOut.ViewSize;

            PktUl.X = PktUl.X - dDeltaX * 0.5;
            PktUl.Y = PktUl.Y - dDeltaY * 0.5;

            PktOr.X = PktOr.X + dDeltaX * 0.5;
            PktOr.Y = PktOr.Y + dDeltaY * 0.5;
        }

        /// <summary>
        /// While a vdLayoutSplit is active, the figure goes into the model's entities instead of
        /// the layout's; otherwise it goes into the active layout's entities.
        /// </summary>
        public static void AddToActiveLayoutEntities(vdDocument clVdDocument, vdFigure clVdFigure)
        {
            if (clVdDocument.ActiveLayOut is vdLayoutSplit)
            {
                clVdDocument.Model.Entities.AddItem(clVdFigure);
            }
            else
            {
                clVdDocument.ActiveLayOut.Entities.AddItem(clVdFigure);
            }
        }

        /// <summary>
        /// The given layout is used only when it is not null and the active layout is not a
        /// vdLayoutSplit. In all other cases this falls back to AddToActiveLayoutEntities, which
        /// may route the figure to the model.
        /// </summary>
        public static void AddToLayoutEntities(vdDocument clVdDocument, vdLayout clVdLayout, vdFigure clVdFigure)
        {
            if (clVdLayout != null && !(clVdDocument.ActiveLayOut is vdLayoutSplit))
            {
                clVdLayout.Entities.Add(clVdFigure);
            }
            else
            {
                AddToActiveLayoutEntities(clVdDocument, clVdFigure);
            }
        }

        /// <summary>
        /// Finds the layout by name or adds it, then makes it active. bDisableShowPrinterPaper is
        /// applied only to a newly added layout; an existing one keeps its own setting.
        /// </summary>
        public static void CreateLayout(vdDocument clVdDocument, string csLayoutName, bool bDisableShowPrinterPaper)
        {
            vdLayout clVdLayout = clVdDocument.LayOuts.FindName(csLayoutName);
            if (clVdLayout == null)
            {
                clVdLayout = clVdDocument.LayOuts.Add(csLayoutName);
                clVdLayout.DisableShowPrinterPaper = bDisableShowPrinterPaper;
                if (clVdLayout == null) return;
            }
            clVdDocument.ActiveLayOut = clVdLayout;
        }

        /// <summary>
        /// Uses the same find-or-add-then-activate path without touching printer paper display. If
        /// Add returns null, the method returns and the active layout stays as it was.
        /// </summary>
        public static void CreateLayout(vdDocument clVdDocument, string csLayoutName)
        {
            vdLayout clVdLayout = clVdDocument.LayOuts.FindName(csLayoutName);
            if (clVdLayout == null)
            {
                clVdLayout = clVdDocument.LayOuts.Add(csLayoutName);
                if (clVdLayout == null) return;
            }
            clVdDocument.ActiveLayOut = clVdLayout;
        }

        /// <summary>
        /// A name that is not found leaves the layouts unchanged.
        /// </summary>
        public static void DeleteLayout(vdDocument clVdDocument, string csLayoutName)
        {
            vdLayout clVdLayout = clVdDocument.LayOuts.FindName(csLayoutName);
            if (clVdLayout != null) clVdDocument.LayOuts.RemoveItem(clVdLayout);
        }

        public static bool LayoutExists(vdDocument clVdDocument, string csLayoutName)
        {
            return clVdDocument.LayOuts.FindName(csLayoutName) != null;
        }

        /// <summary>
        /// Switching to a name that has no layout creates that layout first, then activates it.
        /// </summary>
        public static void SetCurrentLayout(vdDocument clVdDocument, string csLayoutName)
        {
            CreateLayout(clVdDocument, csLayoutName);
        }

        /// <summary>
        /// Edits the FrozenLayerList of the named layout's active viewport, not the layer's
        /// document-wide Frozen flag. The Contains checks keep a name from being added twice and
        /// skip removal when it is absent. A missing layout makes the call a no-op.
        /// </summary>
        public static void FreezeLayerInLayout(vdDocument clVdDocument, string csLayoutName, string csLayerName, bool bFreeze)
        {
            vdLayout clVdLayout = clVdDocument.LayOuts.FindName(csLayoutName);
            if (clVdLayout == null) return;
            if (bFreeze)
            {
                if (!clVdLayout.ActiveViewPort.FrozenLayerList.Contains(csLayerName, true))
                {
                    clVdLayout.ActiveViewPort.FrozenLayerList.Add(csLayerName);
                }
            }
            else
            {
                if (clVdLayout.ActiveViewPort.FrozenLayerList.Contains(csLayerName, true))
                {
                    clVdLayout.ActiveViewPort.FrozenLayerList.RemoveItem(csLayerName);
                }
            }
        }

        /// <summary>
        /// Center is the midpoint of the two corners, and width and height are their differences,
        /// so PktUl must lie lower-left of PktOr for positive sizes. For example, (0,0) and
        /// (200,100) give center (100,50), width 200 and height 100. The viewport is added to the
        /// named layout and becomes its active viewport.
        /// </summary>
        public static void CreateViewport(vdDocument clVdDocument, string csLayoutName, Point3D PktUl, Point3D PktOr)
        {
            vdLayout clVdLayout = clVdDocument.LayOuts.FindName(csLayoutName);
            vdViewport clVdViewport = new vdViewport();
            // The document is attached and its defaults applied first, so the center and size
            // assigned afterwards take precedence over any default.
            clVdViewport.SetUnRegisterDocument(clVdDocument);
            clVdViewport.setDocumentDefaults();
            clVdViewport.Center = new gPoint((PktUl.X + PktOr.X) / 2.0, (PktUl.Y + PktOr.Y) / 2.0, 0.0);
            clVdViewport.Width = PktOr.X - PktUl.X;
            clVdViewport.Height = PktOr.Y - PktUl.Y;
            clVdLayout.Entities.AddItem(clVdViewport);
            clVdLayout.ActiveViewPort = clVdViewport;
        }

        /// <summary>
        /// Builds a viewport in the active layout, clipped by a closed polyline through liPoints;
        /// in a vdLayoutSplit it returns without changes. When csLayer is given, the viewport and
        /// the clip polyline both go on that layer, which is created, thawed and unlocked as
        /// needed.
        /// </summary>
        public static void CreateViewport(vdDocument clVdDocument, string csLayer, List<Point3D> liPoints)
        {
            // Jetzt einen Viewport im Layout erstellen 
            if (clVdDocument.ActiveLayOut is vdLayoutSplit) return;

            vdLayout clVdLayout = clVdDocument.ActiveLayOut;

            // Umrandungslayer finden oder erstellen 
            vdLayer clVdLayer = null;
            if (!string.IsNullOrEmpty(csLayer))
                clVdLayer = GetOrCreateLayer(clVdDocument, csLayer);

            // Viewport erzeugen und hinzufügen 
            vdViewport clVdViewport = new vdViewport();
            clVdViewport.SetUnRegisterDocument(clVdDocument);
            clVdViewport.setDocumentDefaults();

            clVdViewport.ShowUCSAxis = false;
            // FindName yields null when the document has no 'SOLID' linetype.
            clVdViewport.LineType = clVdDocument.LineTypes.FindName("SOLID");
            clVdViewport.LineWeight = VdConstLineWeight.LW_0;

            if (clVdLayer != null)
                clVdViewport.Layer = clVdLayer;

            // nun die Begrenzung mittels einer Polyline 
            vdPolyline clVdPoly = new vdPolyline();
            clVdPoly.SetUnRegisterDocument(clVdDocument);
            clVdPoly.setDocumentDefaults();

            // Each point's X, Y and Z is copied. The closing segment comes from the CLOSE flag, so
            // the list need not repeat its first point.
            for (int i = 0; i < liPoints.Count; ++i)
                clVdPoly.AppendVertex(new Vertex(liPoints[i].X, liPoints[i].Y, liPoints[i].Z));

            if (clVdLayer != null)
                clVdPoly.Layer = clVdLayer;

            clVdPoly.Flag = VdConstPlineFlag.PlFlagCLOSE;

            // The clip polyline is added to the layout as an entity of its own, then assigned as
            // the viewport's ClipObj. The viewport's Center, Width and Height are not set here.
            clVdLayout.Entities.AddItem(clVdPoly);

            clVdViewport.ClipObj = clVdPoly;

            clVdLayout.Entities.AddItem(clVdViewport);
        }

        /// <summary>
        /// Draws a two-vertex polyline from Pkt1 to Pkt2 at height dZ, with pen width dBreite and
        /// indexed color sFarbe. A non-empty csLayer is created if missing, then looked up again by
        /// name for assignment; an empty csLayer leaves the default layer. XData is attached only
        /// when nXDataKennung is above zero. The figure is added through AddToActiveLayoutEntities
        /// and its Handle is returned.
        /// </summary>
        public static vdHandle CreatePolyline2D(vdDocument clVdDocument, Point3D Pkt1, Point3D Pkt2, double dZ, double dBreite, string csLayer, short sFarbe, int nXDataKennung, string csApplicationName, string csBaseName)
        {
            if (!string.IsNullOrEmpty(csLayer))
                AddNewLayer(csLayer, clVdDocument);

            vdPolyline clVdPl = new vdPolyline();
            clVdPl.SetUnRegisterDocument(clVdDocument);
            clVdPl.setDocumentDefaults();
            clVdPl.AppendVertex(new Vertex(Pkt1.X, Pkt1.Y, dZ));
            clVdPl.AppendVertex(new Vertex(Pkt2.X, Pkt2.Y, dZ));
            if (!string.IsNullOrEmpty(csLayer))
                clVdPl.Layer = clVdDocument.Layers.FindName(csLayer);
            clVdPl.PenColor.ColorIndex = sFarbe;
            clVdPl.PenWidth = dBreite;
            clVdPl.Flag = 0;

            if (nXDataKennung > 0)
            {
                Add_XData_Standard(clVdPl, csApplicationName, csBaseName, nXDataKennung);
            }

            AddToActiveLayoutEntities(clVdDocument, clVdPl);

            return clVdPl.Handle;
        }

        /// <summary>
        /// Same steps as the indexed-color two-point overload, but the pen color comes from a
        /// System.Drawing.Color.
        /// </summary>
        public static vdHandle CreatePolyline2D(vdDocument clVdDocument, Point3D Pkt1, Point3D Pkt2, double dZ, double dBreite, string csLayer, System.Drawing.Color clSysColor, int nXDataKennung, string csApplicationName, string csBaseName)
        {
            if (!string.IsNullOrEmpty(csLayer))
                AddNewLayer(csLayer, clVdDocument);

            vdPolyline clVdPl = new vdPolyline();
            clVdPl.SetUnRegisterDocument(clVdDocument);
            clVdPl.setDocumentDefaults();
            clVdPl.AppendVertex(new Vertex(Pkt1.X, Pkt1.Y, dZ));
            clVdPl.AppendVertex(new Vertex(Pkt2.X, Pkt2.Y, dZ));
            if (!string.IsNullOrEmpty(csLayer))
                clVdPl.Layer = clVdDocument.Layers.FindName(csLayer);
            clVdPl.PenColor.SystemColor = clSysColor;
            clVdPl.PenWidth = dBreite;
            clVdPl.Flag = 0;

            if (nXDataKennung > 0)
            {
                Add_XData_Standard(clVdPl, csApplicationName, csBaseName, nXDataKennung);
            }

            AddToActiveLayoutEntities(clVdDocument, clVdPl);

            return clVdPl.Handle;
        }

        /// <summary>
        /// Takes nCount points starting at Pkt[nStart], so Pkt must hold indices nStart through
        /// nStart + nCount - 1, and each point's Z is replaced by dZ. ePoly2dType goes to
        /// SPlineFlag, and bClosed selects the CLOSE or OPEN flag. Layer, color, XData and
        /// insertion work as in the two-point overload.
        /// </summary>
        public static vdHandle CreatePolyline2D(vdDocument clVdDocument, Point3D[] Pkt, int nStart, int nCount, double dZ, VdConstSplineFlag ePoly2dType, bool bClosed, double dBreite, string csLayer, short sFarbe, int nXDataKennung, string csApplicationName, string csBaseName)
        {
            if (!string.IsNullOrEmpty(csLayer))
                AddNewLayer(csLayer, clVdDocument);

            vdPolyline clVdPl = new vdPolyline();
            clVdPl.SetUnRegisterDocument(clVdDocument);
            clVdPl.setDocumentDefaults();
            for (int i = 0; i < nCount; ++i)
            {
                clVdPl.AppendVertex(new Vertex(Pkt[i + nStart].X, Pkt[i + nStart].Y, dZ));
            }
            if (!string.IsNullOrEmpty(csLayer))
                clVdPl.Layer = clVdDocument.Layers.FindName(csLayer);
            clVdPl.PenWidth = dBreite;
            clVdPl.SPlineFlag = ePoly2dType;
            clVdPl.PenColor.ColorIndex = sFarbe;
            clVdPl.Flag = bClosed ? VdConstPlineFlag.PlFlagCLOSE : VdConstPlineFlag.PlFlagOPEN;

            if (nXDataKennung > 0)
            {
                Add_XData_Standard(clVdPl, csApplicationName, csBaseName, nXDataKennung);
            }

            AddToActiveLayoutEntities(clVdDocument, clVdPl);

            return clVdPl.Handle;
        }

        /// <summary>
        /// Same as the indexed-color range overload, but the pen color is set from a
        /// System.Drawing.Color.
        /// </summary>
        public static vdHandle CreatePolyline2D(vdDocument clVdDocument, Point3D[] Pkt, int nStart, int nCount, double dZ, VdConstSplineFlag ePoly2dType, bool bClosed, double dBreite, string csLayer, System.Drawing.Color clSysColor, int nXDataKennung, string csApplicationName, string csBaseName)
        {
            if (!string.IsNullOrEmpty(csLayer))
                AddNewLayer(csLayer, clVdDocument);

            vdPolyline clVdPl = new vdPolyline();
            clVdPl.SetUnRegisterDocument(clVdDocument);
            clVdPl.setDocumentDefaults();
            for (int i = 0; i < nCount; ++i)
            {
                clVdPl.AppendVertex(new Vertex(Pkt[i + nStart].X, Pkt[i + nStart].Y, dZ));
            }
            if (!string.IsNullOrEmpty(csLayer))
                clVdPl.Layer = clVdDocument.Layers.FindName(csLayer);
            clVdPl.PenWidth = dBreite;
            clVdPl.SPlineFlag = ePoly2dType;
            clVdPl.PenColor.SystemColor = clSysColor;
            clVdPl.Flag = bClosed ? VdConstPlineFlag.PlFlagCLOSE : VdConstPlineFlag.PlFlagOPEN;

            if (nXDataKennung > 0)
            {
                Add_XData_Standard(clVdPl, csApplicationName, csBaseName, nXDataKennung);
            }

            AddToActiveLayoutEntities(clVdDocument, clVdPl);

            return clVdPl.Handle;
        }

        /// <summary>
        /// Chooses closing from the data itself. When IDENT_2D holds for the first and last point
        /// of the range, the last point is dropped. The polyline is closed only if at least three
        /// points remain. For example, five points whose last equals the first give four vertices,
        /// closed; three such points give two vertices, open.
        /// </summary>
        public static vdHandle CreatePolyline2D(vdDocument clVdDocument, Point3D[] Pkt, int nStart, int nCount, double dZ, VdConstSplineFlag ePoly2dType, double dBreite, string csLayer, short sFarbe, int nXDataKennung, string csApplicationName, string csBaseName)
        {
            int nANZ = nCount;
            bool bClosed = false;

            if (Pkt[nStart].IDENT_2D(Pkt[nStart + nCount - 1]))
            {
                nANZ--;
                if (nANZ >= 3) bClosed = true;
            }

            return CreatePolyline2D(clVdDocument, Pkt, nStart, nANZ, dZ, ePoly2dType, bClosed, dBreite, csLayer, sFarbe, nXDataKennung, csApplicationName, csBaseName);
        }
        
        /// <summary>
        /// Same closing rule as the indexed-color overload, forwarding a System.Drawing.Color
        /// instead.
        /// </summary>
        public static vdHandle CreatePolyline2D(vdDocument clVdDocument, Point3D[] Pkt, int nStart, int nCount, double dZ, VdConstSplineFlag ePoly2dType, double dBreite, string csLayer, System.Drawing.Color clSysColor, int nXDataKennung, string csApplicationName, string csBaseName)
        {
            int nANZ = nCount;
            bool bClosed = false;

            if (Pkt[nStart].IDENT_2D(Pkt[nStart + nCount - 1]))
            {
                nANZ--;
                if (nANZ >= 3) bClosed = true;
            }

            return CreatePolyline2D(clVdDocument, Pkt, nStart, nANZ, dZ, ePoly2dType, bClosed, dBreite, csLayer, clSysColor, nXDataKennung, csApplicationName, csBaseName);
        }

        /// <summary>
        /// Starts the range at index 0 and applies the same first-equals-last closing test.
        /// </summary>
        public static vdHandle CreatePolyline2D(vdDocument clVdDocument, Point3D[] Pkt, int nCount, double dZ, VdConstSplineFlag ePoly2dType, double dBreite, string csLayer, short sFarbe, int nXDataKennung, string csApplicationName, string csBaseName)
        {
            return CreatePolyline2D(clVdDocument, Pkt, 0, nCount, dZ, ePoly2dType, dBreite, csLayer, sFarbe, nXDataKennung, csApplicationName, csBaseName);
        }

        /// <summary>
        /// Starts at index 0 with the System.Drawing.Color variant of the closing test.
        /// </summary>
        public static vdHandle CreatePolyline2D(vdDocument clVdDocument, Point3D[] Pkt, int nCount, double dZ, VdConstSplineFlag ePoly2dType, double dBreite, string csLayer, System.Drawing.Color clSysColor, int nXDataKennung, string csApplicationName, string csBaseName)
        {
            return CreatePolyline2D(clVdDocument, Pkt, 0, nCount, dZ, ePoly2dType, dBreite, csLayer, clSysColor, nXDataKennung, csApplicationName, csBaseName);
        }
    }
}
