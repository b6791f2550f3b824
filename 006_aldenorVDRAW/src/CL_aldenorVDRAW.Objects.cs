/*
 * Builds vdPolyline entities in a VectorDraw document through static CreatePolyline2D and
 * CreatePolyline3D overloads that differ in how points, colour and fill are supplied. Each
 * overload that builds an entity itself follows one sequence: ensure the named layer exists,
 * create a polyline bound to the document with its defaults, append vertices, set layer, pen
 * colour, width, spline and closure flags and an optional hatch fill, attach optional XData, add
 * the entity to the active layout and return its handle. The double[,] variants return true
 * instead of a handle. Shorter overloads only supply start index 0, the list's Count, no spline,
 * open shape or no fill, and forward to a longer overload. No state is kept between calls; all
 * changes go into the document passed in.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using VectorDraw.Geometry;
using VectorDraw.Professional.ComponentModel;
using VectorDraw.Professional.Constants;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;

namespace aldenor.VDRAW
{
    public partial class CL_aldenorVDRAW
    {
        /// <summary>
        /// "Line" erzeugen
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="Pkt1"></param>
        /// <param name="Pkt2"></param>
        /// <param name="dZ"></param>
        /// <returns>Der Handle der ertellter Polyline</returns>
        public static VectorDraw.Professional.vdObjects.vdHandle CreatePolyline2D(VectorDraw.Professional.vdObjects.vdDocument clVdDocument, aldenor.GEO.Point3D Pkt1, aldenor.GEO.Point3D Pkt2, double dZ, double dBreite,
                                                                                  string csLayer, short sFarbe, CL_aldenorXData clXData)
        {
            // Layer creation runs before the FindName lookup further down, so a layer that
            // AddNewLayer adds can be found there; a null or empty csLayer skips both steps, and
            // the entity keeps whatever layer setDocumentDefaults gave it.
            if (!string.IsNullOrEmpty(csLayer))
            {
                AddNewLayer(csLayer, clVdDocument);
            }
            // The entity is bound to the document before setDocumentDefaults, because the defaults
            // are read from that document; every assignment after it overrides those defaults, so
            // moving setDocumentDefaults below them would undo the explicit layer, colour and
            // width.
            vdPolyline clVdPoly = new vdPolyline();
            clVdPoly.SetUnRegisterDocument(clVdDocument);
            clVdPoly.setDocumentDefaults();
            // Both vertices copy X, Y and Z straight from the points, giving one straight segment
            // from Pkt1 to Pkt2.
            clVdPoly.AppendVertex(new VectorDraw.Geometry.Vertex(Pkt1.X, Pkt1.Y, Pkt1.Z));
            clVdPoly.AppendVertex(new VectorDraw.Geometry.Vertex(Pkt2.X, Pkt2.Y, Pkt2.Z));
            if (!string.IsNullOrEmpty(csLayer))
            {
                // Overrides the default layer with the one named csLayer, which AddNewLayer was
                // asked to provide at the top of the method.
                clVdPoly.Layer = clVdDocument.Layers.FindName(csLayer);
            }
            // sFarbe goes into the palette colour index of the pen, replacing the pen colour set
            // by setDocumentDefaults.
            clVdPoly.PenColor.ColorIndex = sFarbe;
            // With only two vertices the shape is always marked open; there is no closing segment
            // to add.
            clVdPoly.Flag = VdConstPlineFlag.PlineOpen;
            clVdPoly.PenWidth = dBreite;
            // XData is attached only when a CL_aldenorXData object is passed; a null argument
            // leaves the entity without it, and no other step depends on it.
            if (clXData != null)
            {
                clXData.AppendList_Or_DefaultsThemeAndKey(clVdPoly);
            }
            // Adding to the active layout is the last step, so the entity joins the drawing only
            // once every property is set; its handle is read afterwards and given to the caller.
            AddToActiveLayoutEntities(clVdDocument, clVdPoly);
            return clVdPoly.Handle;
        }

        /// <summary>
        /// Same steps as the two-point overload above, except that the pen colour comes from a
        /// System.Drawing.Color instead of a palette index.
        /// </summary>
        public static VectorDraw.Professional.vdObjects.vdHandle CreatePolyline2D(VectorDraw.Professional.vdObjects.vdDocument clVdDocument, aldenor.GEO.Point3D Pkt1, aldenor.GEO.Point3D Pkt2, double dZ, double dBreite,
                                                                                  string csLayer, System.Drawing.Color clSysColor, CL_aldenorXData clXData)
        {
            if (!string.IsNullOrEmpty(csLayer))
            {
                AddNewLayer(csLayer, clVdDocument);
            }
            vdPolyline clVdPoly = new vdPolyline();
            clVdPoly.SetUnRegisterDocument(clVdDocument);
            clVdPoly.setDocumentDefaults();
            clVdPoly.AppendVertex(new VectorDraw.Geometry.Vertex(Pkt1.X, Pkt1.Y, Pkt1.Z));
            clVdPoly.AppendVertex(new VectorDraw.Geometry.Vertex(Pkt2.X, Pkt2.Y, Pkt2.Z));
            if (!string.IsNullOrEmpty(csLayer))
            {
                clVdPoly.Layer = clVdDocument.Layers.FindName(csLayer);
            }
            // The colour is set through SystemColor rather than ColorIndex, so any RGB value can
            // be used and is not limited to the palette.
            clVdPoly.PenColor.SystemColor = clSysColor;
            clVdPoly.Flag = VdConstPlineFlag.PlineOpen;
            clVdPoly.PenWidth = dBreite;
            if (clXData != null)
            {
                clXData.AppendList_Or_DefaultsThemeAndKey(clVdPoly);
            }
            AddToActiveLayoutEntities(clVdDocument, clVdPoly);
            return clVdPoly.Handle;
        }

        /// <summary>
        /// "vdPolyline" erzeugen
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="Pkt1"></param>
        /// <param name="Pkt2"></param>
        /// <param name="Pkt3"></param>
        /// <param name="nCount"></param>
        /// <param name="dZ"></param>
        /// <param name="bClosed"></param>
        /// <returns>Der Handle der ertellter Polyline</returns>
        public static VectorDraw.Professional.vdObjects.vdHandle CreatePolyline2D(VectorDraw.Professional.vdObjects.vdDocument clVdDocument, aldenor.GEO.Point3D Pkt1, aldenor.GEO.Point3D Pkt2,
                                                                                  aldenor.GEO.Point3D Pkt3, aldenor.GEO.Point3D Pkt4,
                                                                                  double dZ, int nCount, bool bClosed, double dBreite,
                                                                                  string csLayer, short sFarbe, CL_aldenorXData clXData)
        {
            // Ensures the layer first, as in the other overloads, so the FindName lookup below can
            // resolve it.
            if (!string.IsNullOrEmpty(csLayer))
            {
                AddNewLayer(csLayer, clVdDocument);
            }

            vdPolyline clVdPoly = new vdPolyline();
            clVdPoly.SetUnRegisterDocument(clVdDocument);
            clVdPoly.setDocumentDefaults();
            clVdPoly.AppendVertex(new VectorDraw.Geometry.Vertex(Pkt1.X, Pkt1.Y, Pkt1.Z));
            clVdPoly.AppendVertex(new VectorDraw.Geometry.Vertex(Pkt2.X, Pkt2.Y, Pkt2.Z));

            // nCount chooses how many of the four points are used: 2 gives Pkt1–Pkt2, 3 adds Pkt3,
            // 4 or more adds Pkt4 too. Any nCount below 3 still appends Pkt1 and Pkt2, so the
            // result never has fewer than two vertices.
            if (nCount >= 3)
            {
                clVdPoly.AppendVertex(new VectorDraw.Geometry.Vertex(Pkt3.X, Pkt3.Y, Pkt3.Z));

                if (nCount > 3)
                {
                    clVdPoly.AppendVertex(new VectorDraw.Geometry.Vertex(Pkt4.X, Pkt4.Y, Pkt4.Z));
                }
            }

            // A count of exactly 2 forces an open shape whatever bClosed says; any other count
            // follows bClosed. Example: nCount 3 with bClosed true gives a closed triangle
            // Pkt1–Pkt2–Pkt3–Pkt1, while nCount 2 with bClosed true still gives a single open
            // segment.
            clVdPoly.Flag = nCount == 2 ? VdConstPlineFlag.PlineOpen : (bClosed ? VdConstPlineFlag.PlineClose : VdConstPlineFlag.PlineOpen);
            if (!string.IsNullOrEmpty(csLayer))
            {
                clVdPoly.Layer = clVdDocument.Layers.FindName(csLayer);
            }
            // Colour and width are set after the closure flag, but they do not depend on it; the
            // order only matters relative to setDocumentDefaults above.
            clVdPoly.PenColor.ColorIndex = sFarbe;
            clVdPoly.PenWidth = dBreite;
            if (clXData != null)
            {
                clXData.AppendList_Or_DefaultsThemeAndKey(clVdPoly);
            }
            AddToActiveLayoutEntities(clVdDocument, clVdPoly);
            return clVdPoly.Handle;
        }

        /// <summary>
        /// "vdPolyline" erzeugen
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="Pkt"></param>
        /// <param name="nCount"></param>
        /// <param name="dZ"></param>
        /// <param name="bClosed"></param>
        /// <returns>Der Handle der ertellter Polyline</returns>
        public static VectorDraw.Professional.vdObjects.vdHandle CreatePolyline2D(VectorDraw.Professional.vdObjects.vdDocument clVdDocument, aldenor.GEO.Point3D[] Pkt,
                                                                                  int nStart, int nCount, double dZ, VectorDraw.Professional.Constants.VdConstSplineFlag ePoly2dType,
                                                                                  bool bClosed, double dBreite, string csLayer, short sFarbe, CL_aldenorXData clXData)
        {
            // Builds a polyline from a slice of a point array; the colour is a palette index and
            // there is no fill.
            if (!string.IsNullOrEmpty(csLayer))
            {
                AddNewLayer(csLayer, clVdDocument);
            }
            vdPolyline clVdPoly = new vdPolyline();
            clVdPoly.SetUnRegisterDocument(clVdDocument);
            clVdPoly.setDocumentDefaults();
            // Reads Pkt[nStart] through Pkt[nStart + nCount - 1], so nStart + nCount must not
            // exceed Pkt.Length or the indexer throws IndexOutOfRangeException. Example: nStart 2
            // and nCount 3 read elements 2, 3 and 4. An nCount of 0 appends nothing, but the empty
            // entity is still added to the layout.
            for (int ii = 0; ii < nCount; ii++)
            {
                // Every vertex takes dZ as its Z, so all points lie in the plane at height dZ; the
                // Z stored in each Point3D is not read here.
                clVdPoly.AppendVertex(new VectorDraw.Geometry.Vertex(Pkt[ii + nStart].X, Pkt[ii + nStart].Y, dZ));
            }
            if (!string.IsNullOrEmpty(csLayer))
            {
                clVdPoly.Layer = clVdDocument.Layers.FindName(csLayer);
            }
            clVdPoly.PenWidth = dBreite;
            // ePoly2dType is written to SPlineFlag, which tells VectorDraw how to fit a curve
            // through the vertices; the shorter overloads pass SFlagNONE, which asks for no
            // spline.
            clVdPoly.SPlineFlag = ePoly2dType;
            clVdPoly.PenColor.ColorIndex = sFarbe;
            // Closure follows bClosed only; unlike the four-point overload, there is no check on
            // the vertex count here.
            clVdPoly.Flag = bClosed ? VdConstPlineFlag.PlineClose : VdConstPlineFlag.PlineOpen;
            if (clXData != null)
            {
                clXData.AppendList_Or_DefaultsThemeAndKey(clVdPoly);
            }
            AddToActiveLayoutEntities(clVdDocument, clVdPoly);
            return clVdPoly.Handle;
        }

        /// <summary>
        /// "vdPolyline" erzeugen
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="Pkt"></param>
        /// <param name="nCount"></param>
        /// <param name="dZ"></param>
        /// <param name="bClosed"></param>
        /// <returns>Der Handle der ertellter Polyline</returns>
        public static VectorDraw.Professional.vdObjects.vdHandle CreatePolyline2D(VectorDraw.Professional.vdObjects.vdDocument clVdDocument, aldenor.GEO.Point3D[] Pkt,
                                                                                  int nStart, int nCount, double dZ, VectorDraw.Professional.Constants.VdConstSplineFlag ePoly2dType,
                                                                                  bool bClosed, double dBreite, string csLayer, System.Drawing.Color clSysColor, CL_aldenorXData clXData)
        {
            // Same as the array-slice overload above, with the pen colour given as a
            // System.Drawing.Color.
            if (!string.IsNullOrEmpty(csLayer))
            {
                AddNewLayer(csLayer, clVdDocument);
            }
            vdPolyline clVdPoly = new vdPolyline();
            clVdPoly.SetUnRegisterDocument(clVdDocument);
            clVdPoly.setDocumentDefaults();
            for (int ii = 0; ii < nCount; ii++)
            {
                // As in the palette variant, dZ supplies every vertex's Z and the points supply
                // only X and Y.
                clVdPoly.AppendVertex(new VectorDraw.Geometry.Vertex(Pkt[ii + nStart].X, Pkt[ii + nStart].Y, dZ));
            }
            if (!string.IsNullOrEmpty(csLayer))
            {
                clVdPoly.Layer = clVdDocument.Layers.FindName(csLayer);
            }
            clVdPoly.PenWidth = dBreite;
            clVdPoly.SPlineFlag = ePoly2dType;
            clVdPoly.PenColor.SystemColor = clSysColor;
            clVdPoly.Flag = bClosed ? VdConstPlineFlag.PlineClose : VdConstPlineFlag.PlineOpen;
            if (clXData != null)
            {
                clXData.AppendList_Or_DefaultsThemeAndKey(clVdPoly);
            }
            AddToActiveLayoutEntities(clVdDocument, clVdPoly);
            return clVdPoly.Handle;
        }

        /// <summary>
        /// "vdPolyline" erzeugen
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="Pkt"></param>
        /// <param name="nCount"></param>
        /// <param name="dZ"></param>
        /// <param name="bClosed"></param>
        /// <returns>Der Handle der ertellter Polyline</returns>
        public static VectorDraw.Professional.vdObjects.vdHandle CreatePolyline2D(VectorDraw.Professional.vdObjects.vdDocument clVdDocument, aldenor.GEO.Point3D[] Pkt,
                                                                                  int nStart, int nCount, double dZ, VectorDraw.Professional.Constants.VdConstSplineFlag ePoly2dType,
                                                                                  bool bClosed, VectorDraw.Professional.Constants.VdConstFill vdFillMode,
                                                                                  double dBreite, string csLayer, short sFarbe, CL_aldenorXData clXData)
        {
            // Array-slice variant with a hatch fill whose colour is the same palette index as the
            // outline.
            if (!string.IsNullOrEmpty(csLayer))
            {
                AddNewLayer(csLayer, clVdDocument);
            }
            vdPolyline clVdPoly = new vdPolyline();
            clVdPoly.SetUnRegisterDocument(clVdDocument);
            clVdPoly.setDocumentDefaults();
            for (int ii = 0; ii < nCount; ii++)
            {
                // Same index range rule as the other array overloads: nStart + nCount must stay
                // within Pkt.Length.
                clVdPoly.AppendVertex(new VectorDraw.Geometry.Vertex(Pkt[ii + nStart].X, Pkt[ii + nStart].Y, dZ));
            }
            if (!string.IsNullOrEmpty(csLayer))
            {
                clVdPoly.Layer = clVdDocument.Layers.FindName(csLayer);
            }
            clVdPoly.PenWidth = dBreite;
            clVdPoly.SPlineFlag = ePoly2dType;
            clVdPoly.PenColor.ColorIndex = sFarbe;
            clVdPoly.Flag = bClosed ? VdConstPlineFlag.PlineClose : VdConstPlineFlag.PlineOpen;
            // A new vdHatchProperties replaces any hatch settings the entity had, so the fill
            // depends only on vdFillMode and sFarbe.
            clVdPoly.HatchProperties = new vdHatchProperties();
            clVdPoly.HatchProperties.FillMode = vdFillMode;
            // The fill uses the same colour index as the pen, so outline and fill always match in
            // this overload.
            clVdPoly.HatchProperties.FillColor.ColorIndex = sFarbe;
            if (clXData != null)
            {
                clXData.AppendList_Or_DefaultsThemeAndKey(clVdPoly);
            }
            AddToActiveLayoutEntities(clVdDocument, clVdPoly);
            return clVdPoly.Handle;
        }

        /// <summary>
        /// "vdPolyline" erzeugen
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="Pkt"></param>
        /// <param name="nCount"></param>
        /// <param name="dZ"></param>
        /// <param name="bClosed"></param>
        /// <returns>Der Handle der ertellter Polyline</returns>
        public static VectorDraw.Professional.vdObjects.vdHandle CreatePolyline2D(VectorDraw.Professional.vdObjects.vdDocument clVdDocument, aldenor.GEO.Point3D[] Pkt,
                                                                                  int nStart, int nCount, double dZ, VectorDraw.Professional.Constants.VdConstSplineFlag ePoly2dType,
                                                                                  bool bClosed, VectorDraw.Professional.Constants.VdConstFill vdFillMode,
                                                                                  double dBreite, string csLayer, System.Drawing.Color clSysColor, CL_aldenorXData clXData)
        {
            // Array-slice variant with a hatch fill, where outline and fill share one
            // System.Drawing.Color that may carry transparency.
            if (!string.IsNullOrEmpty(csLayer))
            {
                AddNewLayer(csLayer, clVdDocument);
            }
            vdPolyline clVdPoly = new vdPolyline();
            clVdPoly.SetUnRegisterDocument(clVdDocument);
            clVdPoly.setDocumentDefaults();
            for (int ii = 0; ii < nCount; ii++)
            {
                // Vertices are flattened to height dZ, as in the other array overloads.
                clVdPoly.AppendVertex(new VectorDraw.Geometry.Vertex(Pkt[ii + nStart].X, Pkt[ii + nStart].Y, dZ));
            }
            if (!string.IsNullOrEmpty(csLayer))
            {
                clVdPoly.Layer = clVdDocument.Layers.FindName(csLayer);
            }
            clVdPoly.PenWidth = dBreite;
            clVdPoly.SPlineFlag = ePoly2dType;
            clVdPoly.PenColor.SystemColor = clSysColor;
            clVdPoly.Flag = bClosed ? VdConstPlineFlag.PlineClose : VdConstPlineFlag.PlineOpen;
            clVdPoly.HatchProperties = new vdHatchProperties();
            clVdPoly.HatchProperties.FillMode = vdFillMode;
            // The fill gets the same RGB colour as the pen; its alpha is handled separately below.
            clVdPoly.HatchProperties.FillColor.SystemColor = clSysColor;
            // Transparency is set only for colours that are not fully opaque. Example:
            // Color.FromArgb(128, 255, 0, 0) sets AlphaBlending to 128, while an opaque colour
            // with A = 255 leaves AlphaBlending at its default.
            if (clSysColor.A != 255)
            {
                clVdPoly.HatchProperties.FillColor.AlphaBlending = clSysColor.A;
            }
            if (clXData != null)
            {
                clXData.AppendList_Or_DefaultsThemeAndKey(clVdPoly);
            }
            AddToActiveLayoutEntities(clVdDocument, clVdPoly);
            return clVdPoly.Handle;
        }

        /// <summary>
        /// "vdPolyline" erzeugen
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="Pkt"></param>
        /// <param name="nCount"></param>
        /// <param name="dZ"></param>
        /// <returns>Der Handle der ertellter Polyline</returns>
        public static VectorDraw.Professional.vdObjects.vdHandle CreatePolyline2D(VectorDraw.Professional.vdObjects.vdDocument clVdDocument, aldenor.GEO.Point3D[] Pkt,
                                                                                  int nStart, int nCount, double dZ, VectorDraw.Professional.Constants.VdConstSplineFlag ePoly2dType,
                                                                                  double dBreite, string csLayer, short sFarbe, CL_aldenorXData clXData)
        {
            // Decides closure from the points themselves: when the first and last points of the
            // slice match, the repeated last point is dropped and the shape is closed instead.
            int nRealCount = nCount;
            bool bClose = false;
            // The comparison reads Pkt[nStart + nCount - 1], so nCount must be at least 1 and the
            // slice must lie within the array; IDENT_2D decides whether the two ends match.
            if (Pkt[nStart].IDENT_2D(Pkt[nStart + nCount - 1]) == true)
            {
                nRealCount = nRealCount - 1;
                // Closing needs at least three distinct vertices. Example: five points whose last
                // equals the first become four vertices drawn closed; three points whose last
                // equals the first become two vertices and stay open.
                if (nRealCount >= 3)
                {
                    bClose = true;
                }
            }

            // Forwards to the array-slice palette overload with the adjusted count and the
            // computed closure flag, without a fill.
            return CreatePolyline2D(clVdDocument, Pkt, nStart, nRealCount, dZ, ePoly2dType, bClose, dBreite, csLayer, sFarbe, clXData);
        }

        /// <summary>
        /// "vdPolyline" erzeugen
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="Pkt"></param>
        /// <param name="nCount"></param>
        /// <param name="dZ"></param>
        /// <returns>Der Handle der ertellter Polyline</returns>
        public static VectorDraw.Professional.vdObjects.vdHandle CreatePolyline2D(VectorDraw.Professional.vdObjects.vdDocument clVdDocument, aldenor.GEO.Point3D[] Pkt,
                                                                                  int nCount, double dZ, VectorDraw.Professional.Constants.VdConstSplineFlag ePoly2dType,
                                                                                  double dBreite, string csLayer, short sFarbe, CL_aldenorXData clXData)
        {
            // Uses the array from index 0, then applies the same end-point check to decide on
            // closure.
            return CreatePolyline2D(clVdDocument, Pkt, 0, nCount, dZ, ePoly2dType, dBreite, csLayer, sFarbe, clXData);
        }

        /// <summary>
        /// "vdPolyline" erzeugen
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="Pkt"></param>
        /// <param name="nCount"></param>
        /// <param name="dZ"></param>
        /// <returns>Der Handle der ertellter Polyline</returns>
        public static VectorDraw.Professional.vdObjects.vdHandle CreatePolyline2D(VectorDraw.Professional.vdObjects.vdDocument clVdDocument, aldenor.GEO.Point3D[] Pkt,
                                                                                  int nCount, double dZ, double dBreite, string csLayer, short sFarbe, CL_aldenorXData clXData)
        {
            // Requests no spline fitting (SFlagNONE) and lets the end-point check decide closure.
            return CreatePolyline2D(clVdDocument, Pkt, 0, nCount, dZ, VdConstSplineFlag.SFlagNONE, dBreite, csLayer, sFarbe, clXData);
        }

        /// <summary>
        /// "vdPolyline" erzeugen
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="Pkt"></param>
        /// <param name="nCount"></param>
        /// <param name="dZ"></param>
        /// <param name="bClosed"></param>
        /// <returns>Der Handle der ertellter Polyline</returns>
        public static VectorDraw.Professional.vdObjects.vdHandle CreatePolyline2D(VectorDraw.Professional.vdObjects.vdDocument clVdDocument, List<aldenor.GEO.Point3D> Pkt,
                                                                                  int nStart, int nCount, double dZ, VectorDraw.Professional.Constants.VdConstSplineFlag ePoly2dType,
                                                                                  bool bClosed, VectorDraw.Professional.Constants.VdConstFill vdFillMode,
                                                                                  double dBreite, string csLayer, short sFarbe, CL_aldenorXData clXData)
        {
            // Builds a polyline from a slice of a List, with a palette colour and a hatch fill of
            // the same colour.
            if (!string.IsNullOrEmpty(csLayer))
            {
                AddNewLayer(csLayer, clVdDocument);
            }
            vdPolyline clVdPoly = new vdPolyline();
            clVdPoly.SetUnRegisterDocument(clVdDocument);
            clVdPoly.setDocumentDefaults();
            // nStart + nCount must not exceed Pkt.Count, or the List indexer throws
            // ArgumentOutOfRangeException; an nCount of 0 still adds an empty entity.
            for (int ii = 0; ii < nCount; ii++)
            {
                // Unlike the array overloads, Z comes from each point, so list-based polylines
                // keep the points' own heights.
                clVdPoly.AppendVertex(new VectorDraw.Geometry.Vertex(Pkt[ii + nStart].X, Pkt[ii + nStart].Y, Pkt[ii + nStart].Z));
            }
            if (!string.IsNullOrEmpty(csLayer))
            {
                clVdPoly.Layer = clVdDocument.Layers.FindName(csLayer);
            }
            clVdPoly.PenWidth = dBreite;
            clVdPoly.SPlineFlag = ePoly2dType;
            clVdPoly.PenColor.ColorIndex = sFarbe;
            // Closure follows bClosed as given; nothing checks whether the first and last points
            // already match.
            clVdPoly.Flag = bClosed ? VdConstPlineFlag.PlineClose : VdConstPlineFlag.PlineOpen;
            clVdPoly.HatchProperties = new vdHatchProperties();
            clVdPoly.HatchProperties.FillMode = vdFillMode;
            // The fill colour index equals the pen colour index, as in the array fill variant.
            clVdPoly.HatchProperties.FillColor.ColorIndex = sFarbe;
            if (clXData != null)
            {
                clXData.AppendList_Or_DefaultsThemeAndKey(clVdPoly);
            }
            AddToActiveLayoutEntities(clVdDocument, clVdPoly);
            return clVdPoly.Handle;
        }

        /// <summary>
        /// "vdPolyline" erzeugen
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="Pkt"></param>
        /// <param name="nCount"></param>
        /// <param name="dZ"></param>
        /// <param name="bClosed"></param>
        /// <returns>Der Handle der ertellter Polyline</returns>
        public static VectorDraw.Professional.vdObjects.vdHandle CreatePolyline2D(VectorDraw.Professional.vdObjects.vdDocument clVdDocument, List<aldenor.GEO.Point3D> Pkt,
                                                                                  int nStart, int nCount, double dZ, VectorDraw.Professional.Constants.VdConstSplineFlag ePoly2dType,
                                                                                  bool bClosed, VectorDraw.Professional.Constants.VdConstFill vdFillMode,
                                                                                  double dBreite, string csLayer, System.Drawing.Color clSysColor, CL_aldenorXData clXData)
        {
            // List-slice variant with a System.Drawing.Color for both outline and fill.
            if (!string.IsNullOrEmpty(csLayer))
            {
                AddNewLayer(csLayer, clVdDocument);
            }
            vdPolyline clVdPoly = new vdPolyline();
            clVdPoly.SetUnRegisterDocument(clVdDocument);
            clVdPoly.setDocumentDefaults();
            for (int ii = 0; ii < nCount; ii++)
            {
                // Each vertex keeps the point's own X, Y and Z.
                clVdPoly.AppendVertex(new VectorDraw.Geometry.Vertex(Pkt[ii + nStart].X, Pkt[ii + nStart].Y, Pkt[ii + nStart].Z));
            }
            if (!string.IsNullOrEmpty(csLayer))
            {
                clVdPoly.Layer = clVdDocument.Layers.FindName(csLayer);
            }
            clVdPoly.PenWidth = dBreite;
            clVdPoly.SPlineFlag = ePoly2dType;
            clVdPoly.PenColor.SystemColor = clSysColor;
            clVdPoly.Flag = bClosed ? VdConstPlineFlag.PlineClose : VdConstPlineFlag.PlineOpen;
            clVdPoly.HatchProperties = new vdHatchProperties();
            clVdPoly.HatchProperties.FillMode = vdFillMode;
            clVdPoly.HatchProperties.FillColor.SystemColor = clSysColor;
            // Only a colour with alpha below 255 sets AlphaBlending on the fill, as in the array
            // variant.
            if (clSysColor.A != 255)
            {
                clVdPoly.HatchProperties.FillColor.AlphaBlending = clSysColor.A;
            }
            if (clXData != null)
            {
                clXData.AppendList_Or_DefaultsThemeAndKey(clVdPoly);
            }
            AddToActiveLayoutEntities(clVdDocument, clVdPoly);
            return clVdPoly.Handle;
        }

        /// <summary>
        /// "vdPolyline" erzeugen
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="Pkt"></param>
        /// <param name="dZ"></param>
        /// <param name="bClosed"></param>
        /// <returns>Der Handle der ertellter Polyline</returns>
        public static VectorDraw.Professional.vdObjects.vdHandle CreatePolyline2D(VectorDraw.Professional.vdObjects.vdDocument clVdDocument, List<aldenor.GEO.Point3D> Pkt,
                                                                                  double dZ, VectorDraw.Professional.Constants.VdConstSplineFlag ePoly2dType, bool bClosed,
                                                                                  VectorDraw.Professional.Constants.VdConstFill vdFillMode,
                                                                                  double dBreite, string csLayer, short sFarbe, CL_aldenorXData clXData)
        {
            // Uses the whole list, from index 0 through Pkt.Count - 1; an empty list gives an
            // entity with no vertices.
            return CreatePolyline2D(clVdDocument, Pkt, 0, Pkt.Count, dZ, ePoly2dType, bClosed, vdFillMode, dBreite, csLayer, sFarbe, clXData);
        }

        /// <summary>
        /// "vdPolyline" erzeugen
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="Pkt"></param>
        /// <param name="dZ"></param>
        /// <param name="bClosed"></param>
        /// <returns>Der Handle der ertellter Polyline</returns>
        public static VectorDraw.Professional.vdObjects.vdHandle CreatePolyline2D(VectorDraw.Professional.vdObjects.vdDocument clVdDocument, List<aldenor.GEO.Point3D> Pkt,
                                                                                  double dZ, VectorDraw.Professional.Constants.VdConstSplineFlag ePoly2dType, bool bClosed,
                                                                                  VectorDraw.Professional.Constants.VdConstFill vdFillMode,
                                                                                  double dBreite, string csLayer, System.Drawing.Color clSysColor, CL_aldenorXData clXData)
        {
            // Whole-list form of the System.Drawing.Color fill variant.
            return CreatePolyline2D(clVdDocument, Pkt, 0, Pkt.Count, dZ, ePoly2dType, bClosed, vdFillMode, dBreite, csLayer, clSysColor, clXData);
        }


        /// <summary>
        /// "vdPolyline" erzeugen
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="Pkt"></param>
        /// <param name="dZ"></param>
        /// <returns>Der Handle der ertellter Polyline</returns>
        public static VectorDraw.Professional.vdObjects.vdHandle CreatePolyline2D(VectorDraw.Professional.vdObjects.vdDocument clVdDocument, List<aldenor.GEO.Point3D> Pkt,
                                                                                  double dZ, VectorDraw.Professional.Constants.VdConstSplineFlag ePoly2dType,
                                                                                  double dBreite, string csLayer, short sFarbe, CL_aldenorXData clXData)
        {
            // Whole list, drawn open and with VdFillModeNone, so only the outline is produced.
            return CreatePolyline2D(clVdDocument, Pkt, 0, Pkt.Count, dZ, ePoly2dType, false, VdConstFill.VdFillModeNone, dBreite, csLayer, sFarbe, clXData);
        }

        /// <summary>
        /// "vdPolyline" erzeugen
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="Pkt"></param>
        /// <param name="dZ"></param>
        /// <returns>Der Handle der ertellter Polyline</returns>
        public static VectorDraw.Professional.vdObjects.vdHandle CreatePolyline2D(VectorDraw.Professional.vdObjects.vdDocument clVdDocument, List<aldenor.GEO.Point3D> Pkt,
                                                                                  double dZ, VectorDraw.Professional.Constants.VdConstSplineFlag ePoly2dType,
                                                                                  double dBreite, string csLayer, System.Drawing.Color clSysColor, CL_aldenorXData clXData)
        {
            // Whole list, open, no fill, colour as a System.Drawing.Color.
            return CreatePolyline2D(clVdDocument, Pkt, 0, Pkt.Count, dZ, ePoly2dType, false, VdConstFill.VdFillModeNone, dBreite, csLayer, clSysColor, clXData);
        }

        /// <summary>
        /// "vdPolyline" erzeugen
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="Pkt"></param>
        /// <param name="dZ"></param>
        /// <returns>Der Handle der ertellter Polyline</returns>
        public static VectorDraw.Professional.vdObjects.vdHandle CreatePolyline2D(VectorDraw.Professional.vdObjects.vdDocument clVdDocument, List<aldenor.GEO.Point3D> Pkt,
                                                                                  double dZ, double dBreite, string csLayer, short sFarbe, CL_aldenorXData clXData)
        {
            // Simplest list form: no spline, open, no fill, palette colour.
            return CreatePolyline2D(clVdDocument, Pkt, 0, Pkt.Count, dZ, VdConstSplineFlag.SFlagNONE, false, VdConstFill.VdFillModeNone, dBreite, csLayer, sFarbe, clXData);
        }

        /// <summary>
        /// "vdPolyline" erzeugen
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="Pkt"></param>
        /// <param name="dZ"></param>
        /// <returns>Der Handle der ertellter Polyline</returns>
        public static VectorDraw.Professional.vdObjects.vdHandle CreatePolyline2D(VectorDraw.Professional.vdObjects.vdDocument clVdDocument, List<aldenor.GEO.Point3D> Pkt,
                                                                                  double dZ, double dBreite, string csLayer, System.Drawing.Color clSysColor, CL_aldenorXData clXData)
        {
            // Simplest list form with a System.Drawing.Color instead of a palette index.
            return CreatePolyline2D(clVdDocument, Pkt, 0, Pkt.Count, dZ, VdConstSplineFlag.SFlagNONE, false, VdConstFill.VdFillModeNone, dBreite, csLayer, clSysColor, clXData);
        }

        /// <summary>
        /// "vdPolyline" erzeugen
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="dVertexList"></param>
        /// <param name="nCount"></param>
        /// <param name="dZ"></param>
        /// <param name="bClosed"></param>
        /// <returns>Immer true</returns>
        public static bool CreatePolyline2D(VectorDraw.Professional.vdObjects.vdDocument clVdDocument, double[,] dVertexList, int nCount, double dZ, VectorDraw.Professional.Constants.VdConstSplineFlag ePoly2dType,
                                      bool bClosed, double dBreite, string csLayer, short sFarbe, CL_aldenorXData clXData)
        {
            // Builds a polyline from the rows of a two-dimensional double array instead of point
            // objects; the entity is added to the layout, but its handle is not passed back.
            if (!string.IsNullOrEmpty(csLayer))
            {
                AddNewLayer(csLayer, clVdDocument);
            }
            vdPolyline clVdPoly = new vdPolyline();
            clVdPoly.SetUnRegisterDocument(clVdDocument);
            clVdPoly.setDocumentDefaults();
            // Row ii holds X, Y and Z in columns 0, 1 and 2, so the array needs at least nCount
            // rows and three columns. Example: a row {10, 20, 5} becomes the vertex (10, 20, 5).
            for (int ii = 0; ii < nCount; ii++)
            {
                clVdPoly.AppendVertex(new VectorDraw.Geometry.Vertex(dVertexList[ii, 0], dVertexList[ii, 1], dVertexList[ii, 2]));
            }
            if (!string.IsNullOrEmpty(csLayer))
            {
                clVdPoly.Layer = clVdDocument.Layers.FindName(csLayer);
            }
            clVdPoly.PenWidth = dBreite;
            clVdPoly.SPlineFlag = ePoly2dType;
            clVdPoly.PenColor.ColorIndex = sFarbe;
            // Closure follows bClosed; this overload sets no fill.
            clVdPoly.Flag = bClosed ? VdConstPlineFlag.PlineClose : VdConstPlineFlag.PlineOpen;
            if (clXData != null)
            {
                clXData.AppendList_Or_DefaultsThemeAndKey(clVdPoly);
            }
            AddToActiveLayoutEntities(clVdDocument, clVdPoly);
            // Callers receive no handle, so the entity cannot be found through this method's
            // result.
            return true;
        }

        /// <summary>
        /// "vdPolyline" erzeugen
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="dVertexList"></param>
        /// <param name="nCount"></param>
        /// <param name="dZ"></param>
        /// <returns>Immer true</returns>
        public static bool CreatePolyline2D(VectorDraw.Professional.vdObjects.vdDocument clVdDocument, double[,] dVertexList, int nCount, double dZ, VectorDraw.Professional.Constants.VdConstSplineFlag ePoly2dType,
                                            VectorDraw.Professional.Constants.VdConstFill vdFillMode, double dBreite, string csLayer, short sFarbe, CL_aldenorXData clXData)
        {
            // Double-array variant with a hatch fill; it has no bClosed parameter.
            if (!string.IsNullOrEmpty(csLayer))
            {
                AddNewLayer(csLayer, clVdDocument);
            }
            vdPolyline clVdPoly = new vdPolyline();
            clVdPoly.SetUnRegisterDocument(clVdDocument);
            clVdPoly.setDocumentDefaults();
            for (int ii = 0; ii < nCount; ii++)
            {
                // Same row layout as above: columns 0, 1 and 2 give X, Y and Z for each of the
                // first nCount rows.
                clVdPoly.AppendVertex(new VectorDraw.Geometry.Vertex(dVertexList[ii, 0], dVertexList[ii, 1], dVertexList[ii, 2]));
            }
            if (!string.IsNullOrEmpty(csLayer))
            {
                clVdPoly.Layer = clVdDocument.Layers.FindName(csLayer);
            }
            clVdPoly.PenWidth = dBreite;
            clVdPoly.SPlineFlag = ePoly2dType;
            clVdPoly.PenColor.ColorIndex = sFarbe;
            // Always closed regardless of the input points, whatever fill mode is requested.
            clVdPoly.Flag = VdConstPlineFlag.PlineClose;
            clVdPoly.HatchProperties = new vdHatchProperties();
            clVdPoly.HatchProperties.FillMode = vdFillMode;
            // Fill and pen share the palette colour sFarbe.
            clVdPoly.HatchProperties.FillColor.ColorIndex = sFarbe;
            if (clXData != null)
            {
                clXData.AppendList_Or_DefaultsThemeAndKey(clVdPoly);
            }
            AddToActiveLayoutEntities(clVdDocument, clVdPoly);
            return true;
        }

        /// <summary>
        /// Two-point 3D form: forwards to the wider CreatePolyline3D overload, adding null and 1.0
        /// after the colour.
        /// </summary>
        public static VectorDraw.Professional.vdObjects.vdHandle CreatePolyline3D(VectorDraw.Professional.vdObjects.vdDocument clVdDocument, aldenor.GEO.Point3D Pkt1, aldenor.GEO.Point3D Pkt2,
                                                                                 string csLayer, VectorDraw.Professional.vdObjects.vdColor clVdColor, CL_aldenorXData clXData)
        {
            return CreatePolyline3D(clVdDocument, Pkt1, Pkt2, csLayer, clVdColor, null, 1.0, clXData);
        }

        /// <summary>
        /// Three-point 3D form; forwards in the same way, with null and 1.0 inserted after the
        /// colour.
        /// </summary>
        public static VectorDraw.Professional.vdObjects.vdHandle CreatePolyline3D(VectorDraw.Professional.vdObjects.vdDocument clVdDocument, aldenor.GEO.Point3D Pkt1, aldenor.GEO.Point3D Pkt2, aldenor.GEO.Point3D Pkt3,
            bool bClosed, string csLayer, VectorDraw.Professional.vdObjects.vdColor clVdColor, CL_aldenorXData clXData)
            {
            return CreatePolyline3D(clVdDocument, Pkt1, Pkt2, Pkt3, bClosed, csLayer, clVdColor, null, 1.0, clXData);
        }

        /// <summary>
        /// Four-point 3D form; forwards with the same null and 1.0 arguments added after the
        /// colour.
        /// </summary>
        public static VectorDraw.Professional.vdObjects.vdHandle CreatePolyline3D(VectorDraw.Professional.vdObjects.vdDocument clVdDocument, aldenor.GEO.Point3D Pkt1, aldenor.GEO.Point3D Pkt2, aldenor.GEO.Point3D Pkt3, aldenor.GEO.Point3D Pkt4,
            bool bClosed, string csLayer, VectorDraw.Professional.vdObjects.vdColor clVdColor, CL_aldenorXData clXData)
        {
            return CreatePolyline3D(clVdDocument, Pkt1, Pkt2, Pkt3, Pkt4, bClosed, csLayer, clVdColor, null, 1.0, clXData);
        }

        /// <summary>
        /// Array 3D form; passes nCount and bClosed through unchanged and adds null and 1.0 after
        /// the colour.
        /// </summary>
        public static VectorDraw.Professional.vdObjects.vdHandle CreatePolyline3D(VectorDraw.Professional.vdObjects.vdDocument clVdDocument, aldenor.GEO.Point3D[] Pkt, int nCount, 
            bool bClosed, string csLayer, VectorDraw.Professional.vdObjects.vdColor clVdColor, CL_aldenorXData clXData)
        {
            return CreatePolyline3D(clVdDocument, Pkt, nCount, bClosed, csLayer, clVdColor, null, 1.0, clXData);
        }

        /// <summary>
        /// List 3D form; passes the width dBreite through, adds null and 1.0 after the colour, and
        /// returns the handle the wider overload produces.
        /// </summary>
        public static VectorDraw.Professional.vdObjects.vdHandle CreatePolyline3D(VectorDraw.Professional.vdObjects.vdDocument clVdDocument, System.Collections.Generic.List<GEO.Point3D> clPunkte, bool _bClose,
                                                                                  double dBreite, string csLayer, VectorDraw.Professional.vdObjects.vdColor clVdColor, CL_aldenorXData clXData)
            {
            return CreatePolyline3D(clVdDocument, clPunkte, _bClose, dBreite, csLayer, clVdColor, null, 1.0, clXData);
        }
    }
}
