/*
 * Places block references and circles into a VectorDraw document, and edits the attributes of
 * existing block references. Each insert overload follows the same path. It makes sure the target
 * layer exists, resolves the block by the file name without extension, and loads the file only
 * when the document lacks that block. It then builds an unregistered vdInsert seeded with document
 * defaults, sets geometry, layer, XData and attributes, passes it to AddToActiveLayoutEntities and
 * returns its handle. The bool overloads only report whether that handle was non-null, and
 * ReplaceBlocksymbol reuses one of them to swap blocks inside a single undo group. The circle
 * overloads keep the same create, configure and add order, and the shorter ones forward a pen
 * width of 0.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Drawing;
using VectorDraw.Geometry;
using VectorDraw.Professional.Ctl;
using VectorDraw.Professional.Constants;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.LoadResources;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.PrintSetup;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.Utilities;
using VectorDraw.Professional.Print;

namespace aldenor.VDRAW
{
    public partial class CL_aldenorVDRAW
    {
        #region Block

        /// <summary>
        /// Resolves the handle as any figure and returns its insertion point only when
        /// IsBlockRefObject accepts it. A handle that isn't found and a figure that isn't a block
        /// reference both give null, and the cast to vdInsert below relies on that check.
        /// </summary>
        public static GEO.Point3D BlockInsertionPoint(vdDocument clVdDocument, vdHandle vdHdl)
        {
            vdFigure vdFig = clVdDocument.FindFromHandle(vdHdl, typeof(vdFigure)) as vdFigure;
            if (vdFig == null || !IsBlockRefObject(vdFig)) { return null; }
            gPoint insPoint = (vdFig as vdInsert).InsertionPoint;
            return New_Point3D(insPoint);          
        }

        /// <summary>
        /// Replaces each insert of csOldSymbolName with an insert of csNewSymbolName at the same
        /// insertion point. The scale is either the old Xscale or _dScale, and the layer is either
        /// the old layer's name or _csLayer. The new insert always gets rotation 0, a uniform scale
        /// and no XData, so the old rotation, non-uniform scales and attributes are not carried
        /// over.
        /// </summary>
        public static void ReplaceBlocksymbol(vdDocument clVdDocument, string csOldSymbolName, string csNewSymbolName,
                                              bool bUseOriginalMasstab, double _dScale, bool bUseOriginalLayer, string _csLayer)
        {
            // Opening the undo group first lets all inserts and deletions below be undone as one
            // step; the matching end is the last call of the method.
            clVdDocument.CommandAction.Undo("begin");
            // A named selection filtered by block name collects the inserts to replace; it is
            // emptied and removed from the document after the loop.
            vdSelection vdSelSymbole = clVdDocument.Selections.Add("ReplaceBlock");
            vdFilterObject vdFilter = new vdFilterObject();
            vdFilter.Blocks.AddItem(csOldSymbolName);
            vdSelSymbole.FilterSelect(vdFilter);
            double dScale;
            string csLayer;

            for (int i = 0; i < vdSelSymbole.Count; i++)
            {
                vdInsert currInsert = vdSelSymbole[i] as vdInsert;
                // Example: with bUseOriginalMasstab true and an old insert of Xscale 2.5 and
                // Yscale 1, the new insert gets 2.5 on X, Y and Z.
                dScale = bUseOriginalMasstab ? currInsert.Xscale : _dScale;
                csLayer = bUseOriginalLayer ? currInsert.Layer.Name : _csLayer;

                // The cast selects the XData overload, which forwards the scale to all three axes
                // with rotation 0. When the new block can't be found or loaded, the old insert is
                // kept and the loop moves on.
                if (!BlockInsert(clVdDocument, csNewSymbolName, New_Point3D(currInsert.InsertionPoint), dScale, 0, csLayer, (CL_aldenorXData)null)) { continue; }

                // The old insert is flagged deleted only after its replacement was added; Update
                // and Invalidate refresh it on screen.
                currInsert.Deleted = true;
                currInsert.Update();
                currInsert.Invalidate();
            }
            vdSelSymbole.RemoveAll();
            clVdDocument.Selections.RemoveItem(vdSelSymbole);
            // One full redraw after the loop shows all replacements at once.
            clVdDocument.Redraw(true);
            clVdDocument.CommandAction.Undo("end");
        }

        /// <summary>
        /// Inserts a block and returns the new insert's handle, or null when the block is neither
        /// in the document nor loadable. csBlockNameOrPath serves as both name and path:
        /// "sym\Pump.dwg" and "Pump" both resolve to the block Pump. The file is read only when no
        /// block of that name exists yet, so an already loaded Pump is reused even if the path
        /// points elsewhere. This overload sets X and Y scale only and leaves Z at the insert's
        /// default.
        /// </summary>
        public static vdHandle BlockInsert_HDL(vdDocument clVdDocument, string csBlockNameOrPath, GEO.Point3D clInsPnt, double dScale, double dRotation, string csLayer,
                                                int nXDataKennung, string csApplicationName, string csBaseName)
        {
            // The layer is created here so that the FindName lookup further down can resolve it.
            if (!string.IsNullOrEmpty(csLayer)) { AddNewLayer(csLayer, clVdDocument); }
            string csBlockName = Path.GetFileNameWithoutExtension(csBlockNameOrPath);
            if (clVdDocument.Blocks.FindName(csBlockName) == null)
            {
                // A missing block whose argument is not an existing file ends the call with null
                // before any insert is built.
                if (!File.Exists(csBlockNameOrPath)) { return null; }
                else
                {
                    if (clVdDocument.Blocks.AddFromFile(csBlockNameOrPath, false) == null) { return null; }
                }
            }

            vdInsert newInsert = new vdInsert();
            // Binding the insert to the document before setDocumentDefaults lets it take the
            // document's current defaults; the explicit settings that follow overwrite them.
            newInsert.SetUnRegisterDocument(clVdDocument);
            newInsert.setDocumentDefaults();
            
            // Looked up again by name because the block may just have been added from file.
            newInsert.Block = clVdDocument.Blocks.FindName(csBlockName);
            newInsert.InsertionPoint = New_gPoint(clInsPnt);
            newInsert.Rotation = dRotation;
            newInsert.Xscale = dScale;
            newInsert.Yscale = dScale;

            if (!string.IsNullOrEmpty(csLayer)) { newInsert.Layer = clVdDocument.Layers.FindName(csLayer); }

            // XData is attached only for a positive nXDataKennung; 0 or less leaves the insert
            // without it.
            if (nXDataKennung > 0) { Add_XData_Standard(newInsert, csApplicationName, csBaseName, nXDataKennung); }

            // The insert enters the drawing only here, after it is fully configured; the returned
            // handle identifies it for later calls such as BlockRefEditAttribute.
            AddToActiveLayoutEntities(clVdDocument, newInsert);

            return newInsert.Handle;
        }

        public static bool BlockInsert(vdDocument clVdDocument, string csBlockNameOrPath, GEO.Point3D clInsPnt, double dScale, double dRotation, string csLayer,
                                       int nXDataKennung, string csApplicationName, string csBaseName)
        {
            // A null handle from any failed lookup or load becomes false.
            return BlockInsert_HDL(clVdDocument, csBlockNameOrPath, clInsPnt, dScale, dRotation, csLayer, nXDataKennung, csApplicationName, csBaseName) != null;
        }

        /// <summary>
        /// Same steps as the first overload, plus a text for the first attribute.
        /// </summary>
        public static vdHandle BlockInsert_HDL(vdDocument clVdDocument, string csBlockNameOrPath, GEO.Point3D clInsPnt, double dScale, double dRotation, string csLayer,
                                                int nXDataKennung, string csApplicationName, string csBaseName, string csAttribut)
        {
            if (!string.IsNullOrEmpty(csLayer)) { AddNewLayer(csLayer, clVdDocument); }
            string csBlockName = Path.GetFileNameWithoutExtension(csBlockNameOrPath);

            if (clVdDocument.Blocks.FindName(csBlockName) == null)
            {
                if (!File.Exists(csBlockNameOrPath)) { return null; }
                else
                {
                    if (clVdDocument.Blocks.AddFromFile(csBlockNameOrPath, false) == null) { return null; }
                }
            }

            vdInsert newInsert = new vdInsert();
            newInsert.SetUnRegisterDocument(clVdDocument);
            newInsert.setDocumentDefaults();

            newInsert.Block = clVdDocument.Blocks.FindName(csBlockName);
            newInsert.InsertionPoint = New_gPoint(clInsPnt);
            newInsert.Rotation = dRotation;
            newInsert.Xscale = dScale;
            newInsert.Yscale = dScale;

            if (!string.IsNullOrEmpty(csLayer)) { newInsert.Layer = clVdDocument.Layers.FindName(csLayer); }

            if (nXDataKennung > 0) { Add_XData_Standard(newInsert, csApplicationName, csBaseName, nXDataKennung); }

            // Creates the attributes the block defines, and only the first one receives
            // csAttribut, even when that is null or empty. A block without attribute definitions
            // is inserted with no text set.
            newInsert.CreateDefaultAttributes();
            if (newInsert.Attributes.Count > 0) { newInsert.Attributes[0].ValueString = csAttribut; }

            AddToActiveLayoutEntities(clVdDocument, newInsert);

            return newInsert.Handle;
        }

        public static bool BlockInsert(vdDocument clVdDocument, string csBlockNameOrPath, GEO.Point3D clInsPnt, double dScale, double dRotation, string csLayer,
                                       int nXDataKennung, string csApplicationName, string csBaseName, string csAttribut)
        {
            return BlockInsert_HDL(clVdDocument, csBlockNameOrPath, clInsPnt, dScale, dRotation, csLayer, nXDataKennung, csApplicationName, csBaseName, csAttribut) != null;
        }

        /// <summary>
        /// Inserts with separate X, Y and Z scales and takes XData from a CL_aldenorXData object,
        /// which is skipped when null. The uniform-scale XData overloads without a color pass their
        /// single scale to all three axes here.
        /// </summary>
        public static vdHandle BlockInsert_HDL(vdDocument clVdDocument, string csBlockNameOrPath, GEO.Point3D clInsPnt, double dScaleX, double dScaleY,
                                               double dScaleZ, double dRotation, string csLayer, CL_aldenorXData clXData)
        {
            if (!string.IsNullOrEmpty(csLayer)) { AddNewLayer(csLayer, clVdDocument); }
            string csBlockName = Path.GetFileNameWithoutExtension(csBlockNameOrPath);

            if (clVdDocument.Blocks.FindName(csBlockName) == null)
            {
                if (!File.Exists(csBlockNameOrPath)) { return null; }
                else
                {
                    if (clVdDocument.Blocks.AddFromFile(csBlockNameOrPath, false) == null) { return null; }
                }
            }

            vdInsert newInsert = new vdInsert();
            newInsert.SetUnRegisterDocument(clVdDocument);
            newInsert.setDocumentDefaults();

            newInsert.Block = clVdDocument.Blocks.FindName(csBlockName);
            newInsert.InsertionPoint = New_gPoint(clInsPnt);
            newInsert.Rotation = dRotation;
            newInsert.Xscale = dScaleX;
            newInsert.Yscale = dScaleY;
            newInsert.Zscale = dScaleZ;

            if (!string.IsNullOrEmpty(csLayer)) { newInsert.Layer = clVdDocument.Layers.FindName(csLayer); }

            if (clXData != null) { clXData.AppendList_Or_DefaultsThemeAndKey(newInsert); }

            AddToActiveLayoutEntities(clVdDocument, newInsert);

            return newInsert.Handle;
        }

        /// <summary>
        /// Color variant: the block comes from GetColorVdBlock, and the file is loaded only when
        /// that returns null. The pen color of every entity in the resolved block definition is
        /// then set to color. Because the insert references that definition, the color lives in the
        /// block and not on the insert itself.
        /// </summary>
        public static vdHandle BlockInsert_HDL(vdDocument clVdDocument, string csBlockNameOrPath, GEO.Point3D clInsPnt, double dScaleX, double dScaleY,
                                               double dScaleZ, double dRotation, string csLayer, CL_aldenorXData clXData, Color color)
        {
            if (!string.IsNullOrEmpty(csLayer)) { AddNewLayer(csLayer, clVdDocument); }
            string csBlockName = Path.GetFileNameWithoutExtension(csBlockNameOrPath);

            vdBlock vdBlk = GetColorVdBlock(clVdDocument, csBlockNameOrPath, color);

            if (vdBlk == null)
            {
                if (!File.Exists(csBlockNameOrPath)) { return null; }
                else
                {
                    vdBlk = clVdDocument.Blocks.AddFromFile(csBlockNameOrPath, false);
                    if (vdBlk == null) { return null; }
                }
            }


            // The recoloring runs on the shared definition even when GetColorVdBlock returned an
            // existing block, so it applies to all inserts that reference that block.
            foreach (vdFigure curr in vdBlk.Entities) { curr.PenColor.SystemColor = color; }

            vdInsert newInsert = new vdInsert();
            newInsert.SetUnRegisterDocument(clVdDocument);
            newInsert.setDocumentDefaults();

            // The resolved block object is assigned directly, without a second lookup by name.
            newInsert.Block = vdBlk;
            newInsert.InsertionPoint = New_gPoint(clInsPnt);
            newInsert.Rotation = dRotation;
            newInsert.Xscale = dScaleX;
            newInsert.Yscale = dScaleY;
            newInsert.Zscale = dScaleZ;

            if (!string.IsNullOrEmpty(csLayer)) { newInsert.Layer = clVdDocument.Layers.FindName(csLayer); }

            if (clXData != null) { clXData.AppendList_Or_DefaultsThemeAndKey(newInsert); }

            AddToActiveLayoutEntities(clVdDocument, newInsert);

            return newInsert.Handle;
        }



        public static vdHandle BlockInsert_HDL(vdDocument clVdDocument, string csBlockNameOrPath, GEO.Point3D clInsPnt, double dScale, double dRotation, string csLayer, CL_aldenorXData clXData)
        {
            // A single scale goes to X, Y and Z.
            return BlockInsert_HDL(clVdDocument, csBlockNameOrPath, clInsPnt, dScale, dScale, dScale, dRotation, csLayer, clXData);
        }

        public static vdHandle BlockInsert_HDL(vdDocument clVdDocument, string csBlockNameOrPath, GEO.Point3D clInsPnt, double dScale, double dRotation, string csLayer, CL_aldenorXData clXData, Color color)
        {
            // A single scale goes to X, Y and Z, with the block recolored as in the color
            // overload.
            return BlockInsert_HDL(clVdDocument, csBlockNameOrPath, clInsPnt, dScale, dScale, dScale, dRotation, csLayer, clXData, color);
        }

        public static bool BlockInsert(vdDocument clVdDocument, string csBlockNameOrPath, GEO.Point3D clInsPnt, double dScale, double dRotation, string csLayer,
                                       CL_aldenorXData clXData)
        {
            // Calls the three-axis XData overload with one scale and turns its handle into a bool.
            return BlockInsert_HDL(clVdDocument, csBlockNameOrPath, clInsPnt, dScale, dScale, dScale, dRotation, csLayer, clXData) != null;
        }

        /// <summary>
        /// Works like the three-axis XData overload, but sets only X and Y scale, leaves Z at its
        /// default, and always writes csAttribut into the first attribute.
        /// </summary>
        public static vdHandle BlockInsert_Hndl(vdDocument clVdDocument, string csBlockNameOrPath, GEO.Point3D clInsPnt, double dScale, double dRotation, string csLayer,
                                        CL_aldenorXData clXData, string csAttribut)
        {
            if (!string.IsNullOrEmpty(csLayer)) { AddNewLayer(csLayer, clVdDocument); }
            string csBlockName = Path.GetFileNameWithoutExtension(csBlockNameOrPath);

            if (clVdDocument.Blocks.FindName(csBlockName) == null)
            {
                if (!File.Exists(csBlockNameOrPath)) { return null; }
                else
                {
                    if (clVdDocument.Blocks.AddFromFile(csBlockNameOrPath, false) == null) { return null; }
                }
            }

            vdInsert newInsert = new vdInsert();
            newInsert.SetUnRegisterDocument(clVdDocument);
            newInsert.setDocumentDefaults();

            newInsert.Block = clVdDocument.Blocks.FindName(csBlockName);
            newInsert.InsertionPoint = New_gPoint(clInsPnt);
            newInsert.Rotation = dRotation;
            newInsert.Xscale = dScale;
            newInsert.Yscale = dScale;

            if (!string.IsNullOrEmpty(csLayer)) { newInsert.Layer = clVdDocument.Layers.FindName(csLayer); }

            if (clXData != null) { clXData.AppendList_Or_DefaultsThemeAndKey(newInsert); }

            // Attributes are created after the XData is attached and before the insert is added,
            // so the insert already carries its text when it enters the layout.
            newInsert.CreateDefaultAttributes();
            if (newInsert.Attributes.Count > 0) { newInsert.Attributes[0].ValueString = csAttribut; }

            AddToActiveLayoutEntities(clVdDocument, newInsert);

            return newInsert.Handle;
        }

        public static bool BlockInsert(vdDocument clVdDocument, string csBlockNameOrPath, GEO.Point3D clInsPnt, double dScale,
                                        double dRotation, string csLayer, CL_aldenorXData clXData, string csAttribut)
        {
            // Reports only whether BlockInsert_Hndl produced a handle.
            return BlockInsert_Hndl(clVdDocument, csBlockNameOrPath, clInsPnt, dScale, dRotation, csLayer,
                                    clXData, csAttribut) != null;
        }



        /// <summary>
        /// Unlike the earlier attribute overloads, this one also sets the Z scale and creates
        /// attributes only when csAttribut has text. The parameter order, string before XData, is
        /// what separates it from BlockInsert_Hndl.
        /// </summary>
        public static vdHandle BlockInsert_HDL(vdDocument clVdDocument, string csBlockNameOrPath, GEO.Point3D clInsPnt, double dScale, double dRotation, string csLayer,
                                         string csAttribut, CL_aldenorXData clXData)
        {
            if (!string.IsNullOrEmpty(csLayer)) { AddNewLayer(csLayer, clVdDocument); }
            string csBlockName = Path.GetFileNameWithoutExtension(csBlockNameOrPath);

            if (clVdDocument.Blocks.FindName(csBlockName) == null)
            {
                if (!File.Exists(csBlockNameOrPath)) { return null; }
                else
                {
                    if (clVdDocument.Blocks.AddFromFile(csBlockNameOrPath, false) == null) { return null; }
                }
            }

            vdInsert newInsert = new vdInsert();
            newInsert.SetUnRegisterDocument(clVdDocument);
            newInsert.setDocumentDefaults();

            newInsert.Block = clVdDocument.Blocks.FindName(csBlockName);
            newInsert.InsertionPoint = New_gPoint(clInsPnt);
            newInsert.Rotation = dRotation;
            newInsert.Xscale = dScale;
            newInsert.Yscale = dScale;
            newInsert.Zscale = dScale;

            if (!string.IsNullOrEmpty(csLayer)) { newInsert.Layer = clVdDocument.Layers.FindName(csLayer); }

            if (clXData != null) { clXData.AppendList_Or_DefaultsThemeAndKey(newInsert); }

            // A null or empty csAttribut skips CreateDefaultAttributes entirely.
            if (!string.IsNullOrEmpty(csAttribut))
            {
                newInsert.CreateDefaultAttributes();
                if (newInsert.Attributes.Count > 0) { newInsert.Attributes[0].ValueString = csAttribut; }
            }

            AddToActiveLayoutEntities(clVdDocument, newInsert);

            return newInsert.Handle;
        }

        /// <summary>
        /// Combines the GetColorVdBlock lookup and block recoloring of the color overload with the
        /// conditional attribute text of the overload above.
        /// </summary>
        public static vdHandle BlockInsert_HDL(vdDocument clVdDocument, string csBlockNameOrPath, GEO.Point3D clInsPnt, double dScale, double dRotation, string csLayer,
                                         string csAttribut, CL_aldenorXData clXData, Color color)
        {
            if (!string.IsNullOrEmpty(csLayer)) { AddNewLayer(csLayer, clVdDocument); }
            string csBlockName = Path.GetFileNameWithoutExtension(csBlockNameOrPath);

            vdBlock vdBlk = GetColorVdBlock(clVdDocument, csBlockNameOrPath, color);

            if (vdBlk == null)
            {
                if (!File.Exists(csBlockNameOrPath)) { return null; }
                else
                {
                    vdBlk = clVdDocument.Blocks.AddFromFile(csBlockNameOrPath, false);
                    if (vdBlk == null) { return null; }
                }
            }


            // As above, the recoloring changes the shared block definition and not only this
            // insert.
            foreach (vdFigure curr in vdBlk.Entities) { curr.PenColor.SystemColor = color; }

            vdInsert newInsert = new vdInsert();
            newInsert.SetUnRegisterDocument(clVdDocument);
            newInsert.setDocumentDefaults();

            newInsert.Block = vdBlk;
            newInsert.InsertionPoint = New_gPoint(clInsPnt);
            newInsert.Rotation = dRotation;
            newInsert.Xscale = dScale;
            newInsert.Yscale = dScale;
            newInsert.Zscale = dScale;

            if (!string.IsNullOrEmpty(csLayer)) { newInsert.Layer = clVdDocument.Layers.FindName(csLayer); }

            if (clXData != null) { clXData.AppendList_Or_DefaultsThemeAndKey(newInsert); }

            if (!string.IsNullOrEmpty(csAttribut))
            {
                newInsert.CreateDefaultAttributes();
                if (newInsert.Attributes.Count > 0) { newInsert.Attributes[0].ValueString = csAttribut; }
            }

            AddToActiveLayoutEntities(clVdDocument, newInsert);

            return newInsert.Handle;
        }


        public static bool BlockInsert(vdDocument clVdDocument, string csBlockNameOrPath, GEO.Point3D clInsPnt, double dScale, double dRotation, string csLayer,
                                       string csAttribut, CL_aldenorXData clXData)
        {
            // Reports only whether the string-then-XData overload produced a handle.
            return BlockInsert_HDL(clVdDocument, csBlockNameOrPath, clInsPnt, dScale, dRotation, csLayer, csAttribut, clXData) != null;
        }

        /// <summary>
        /// Sets the attribute at nIndex of the insert behind clHdlInsert and returns true only when
        /// that happened. A null handle, a handle that isn't found or isn't an insert, and an index
        /// outside 0..Count-1 all return false. Any exception is swallowed and also yields false.
        /// Example: for a block defining two attributes, nIndex 1 edits the second one and nIndex 2
        /// returns false.
        /// </summary>
        public static bool BlockRefEditAttribute(vdDocument clVdDocument, vdHandle clHdlInsert, int nIndex, string csAttribut)
        {
            bool bEdited = false;
            if (clHdlInsert == null) { return bEdited; }
            try
            {
                vdInsert vdIns = clVdDocument.FindFromHandle(clHdlInsert, typeof(vdInsert)) as vdInsert;
                if (vdIns == null) { return bEdited; }

                // An insert without attributes first gets the block's defaults, so inserts made by
                // overloads that never called CreateDefaultAttributes can still be edited.
                if (vdIns.Attributes == null || vdIns.Attributes.Count == 0)
                {
                    vdIns.CreateDefaultAttributes();
                }
                if (nIndex >= 0 && nIndex < vdIns.Attributes.Count)
                {
                    vdIns.Attributes[nIndex].ValueString = csAttribut;
                    // Update and Invalidate redraw the insert with the new text.
                    vdIns.Update();
                    vdIns.Invalidate();
                    bEdited = true;
                }
            }
            catch
            {
            }
            return bEdited;
        }

        #endregion

        #region Circle

        /// <summary>
        /// Creates a circle with pen width dBreite and a color index that ColorIndexToVdColor turns
        /// into a vdColor, then returns its handle. The layer is created only for a non-empty name,
        /// but the layer lookup runs in every case.
        /// </summary>
        public static vdHandle CreateCircle(vdDocument clVdDocument, GEO.Point3D clMidPkt, double dRadius, double dBreite, string csLayer, Int16 sFarbe, CL_aldenorXData clXData)
        {
            if (!string.IsNullOrEmpty(csLayer)) { AddNewLayer(csLayer, clVdDocument); }

            vdCircle vdCircle = new vdCircle();
            vdCircle.SetUnRegisterDocument(clVdDocument);
            vdCircle.setDocumentDefaults();
            vdCircle.Center = New_gPoint(clMidPkt);
            vdCircle.Radius = dRadius;
            vdCircle.PenWidth = dBreite;
            vdCircle.PenColor = ColorIndexToVdColor(clVdDocument, sFarbe);
            vdCircle.Layer = clVdDocument.Layers.FindName(csLayer);

            if (clXData != null) { clXData.AppendList_Or_DefaultsThemeAndKey(vdCircle); }

            AddToActiveLayoutEntities(clVdDocument, vdCircle);

            return vdCircle.Handle;
        }

        public static vdHandle CreateCircle(vdDocument clVdDocument, GEO.Point3D clMidPkt, double dRadius, string csLayer, Int16 sFarbe, CL_aldenorXData clXData)
        {
            // Width 0 forwards to the color-index overload above.
            return CreateCircle(clVdDocument, clMidPkt, dRadius, 0, csLayer, sFarbe, clXData);
        }

        public static vdHandle CreateCircle(vdDocument clVdDocument, GEO.Point3D clMidPkt, double dRadius, double dBreite, string csLayer, Color clSysColor, CL_aldenorXData clXData)
        {
            // System-color circles called without a line type get the one named by cVD_Solid.
            return CreateCircle(clVdDocument, clMidPkt, dRadius, dBreite, csLayer, clSysColor, cVD_Solid, clXData);
        }

        /// <summary>
        /// Same construction with a System.Drawing color and a named line type looked up in the
        /// document; a line type name that isn't there is not created.
        /// </summary>
        public static vdHandle CreateCircle(vdDocument clVdDocument, GEO.Point3D clMidPkt, double dRadius, double dBreite, string csLayer, Color clSysColor, string csLineType, CL_aldenorXData clXData)
        {
            if (!string.IsNullOrEmpty(csLayer)) { AddNewLayer(csLayer, clVdDocument); }

            vdCircle vdCircle = new vdCircle();
            vdCircle.SetUnRegisterDocument(clVdDocument);
            vdCircle.setDocumentDefaults();
            vdCircle.Center = New_gPoint(clMidPkt);
            vdCircle.Radius = dRadius;
            vdCircle.PenWidth = dBreite;
            vdCircle.PenColor.SystemColor = clSysColor;
            vdCircle.Layer = clVdDocument.Layers.FindName(csLayer);
            vdCircle.LineType = clVdDocument.LineTypes.FindName(csLineType);

            if (clXData != null) { clXData.AppendList_Or_DefaultsThemeAndKey(vdCircle); }

            AddToActiveLayoutEntities(clVdDocument, vdCircle);

            return vdCircle.Handle;
        }

        public static vdHandle CreateCircle(vdDocument clVdDocument, GEO.Point3D clMidPkt, double dRadius, string csLayer, Color clSysColor, CL_aldenorXData clXData)
        {
            // Width 0 forwards to the system-color overload, which adds the solid line type.
            return CreateCircle(clVdDocument, clMidPkt, dRadius, 0, csLayer, clSysColor, clXData);
        }

        /// <summary>
        /// Filled variant with a color index: new hatch properties set the fill mode, and the fill
        /// uses the same color index as the pen, so outline and fill match.
        /// </summary>
        public static vdHandle CreateCircle(vdDocument clVdDocument, GEO.Point3D clMidPkt, double dRadius, double dBreite, string csLayer, short sFarbe, VdConstFill vdFillMode, CL_aldenorXData clXData)
        {
            if (!string.IsNullOrEmpty(csLayer)) { AddNewLayer(csLayer, clVdDocument); }

            vdCircle vdCircle = new vdCircle();
            vdCircle.SetUnRegisterDocument(clVdDocument);
            vdCircle.setDocumentDefaults();
            vdCircle.Center = New_gPoint(clMidPkt);
            vdCircle.Radius = dRadius;
            vdCircle.PenWidth = dBreite;
            vdCircle.PenColor = ColorIndexToVdColor(clVdDocument, sFarbe);
            vdCircle.Layer = clVdDocument.Layers.FindName(csLayer);
            // A new vdHatchProperties replaces any hatch settings left by setDocumentDefaults, so
            // only the mode and color set here apply.
            vdCircle.HatchProperties = new vdHatchProperties();
            vdCircle.HatchProperties.FillMode = vdFillMode;
            vdCircle.HatchProperties.FillColor.ColorIndex = sFarbe;


            if (clXData != null) { clXData.AppendList_Or_DefaultsThemeAndKey(vdCircle); }

            AddToActiveLayoutEntities(clVdDocument, vdCircle);

            return vdCircle.Handle;
        }

        public static vdHandle CreateCircle(vdDocument clVdDocument, GEO.Point3D clMidPkt, double dRadius, string csLayer, short sFarbe, VdConstFill vdFillMode, CL_aldenorXData clXData)
        {
            // Width 0 forwards to the filled color-index overload above.
            return CreateCircle(clVdDocument, clMidPkt, dRadius, 0, csLayer, sFarbe, vdFillMode, clXData);
        }

        /// <summary>
        /// Filled variant with a System.Drawing color; the pen and the fill take the same color.
        /// </summary>
        public static vdHandle CreateCircle(vdDocument clVdDocument, GEO.Point3D clMidPkt, double dRadius, double dBreite, string csLayer, Color clSysColor, VdConstFill vdFillMode, CL_aldenorXData clXData)
        {
            if (!string.IsNullOrEmpty(csLayer)) { AddNewLayer(csLayer, clVdDocument); }

            vdCircle vdCircle = new vdCircle();
            vdCircle.SetUnRegisterDocument(clVdDocument);
            vdCircle.setDocumentDefaults();
            vdCircle.Center = New_gPoint(clMidPkt);
            vdCircle.Radius = dRadius;
            vdCircle.PenWidth = dBreite;
            vdCircle.PenColor.SystemColor = clSysColor;
            vdCircle.Layer = clVdDocument.Layers.FindName(csLayer);
            vdCircle.HatchProperties = new vdHatchProperties();
            vdCircle.HatchProperties.FillMode = vdFillMode;
            vdCircle.HatchProperties.FillColor.SystemColor = clSysColor;
            // The color's alpha becomes the fill's alpha blending only when it differs from
            // m_nMaxLengthName; otherwise the fill keeps its default blending.
            if (clSysColor.A != m_nMaxLengthName)
            { vdCircle.HatchProperties.FillColor.AlphaBlending = clSysColor.A; }

            if (clXData != null) { clXData.AppendList_Or_DefaultsThemeAndKey(vdCircle); }

            AddToActiveLayoutEntities(clVdDocument, vdCircle);

            return vdCircle.Handle;
        }

        public static vdHandle CreateCircle(vdDocument clVdDocument, GEO.Point3D clMidPkt, double dRadius, string csLayer, Color clSysColor, VdConstFill vdFillMode, CL_aldenorXData clXData)
        {
            // Width 0 forwards to the filled system-color overload above.
            return CreateCircle(clVdDocument, clMidPkt, dRadius, 0, csLayer, clSysColor, vdFillMode, clXData);
        }
        #endregion
    }
}
