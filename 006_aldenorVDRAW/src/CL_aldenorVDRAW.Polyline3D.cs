/*
 * Builds VectorDraw polylines from several point sources (single points, arrays, lists,
 * PolyLine3D, PolyLineAttr and profile polylines) and adds each one to the active layout of the
 * given document. The short overloads at the top forward to the full ones with no line type and a
 * line type scale of 1.0. Each full overload runs the same sequence: make sure the layer exists,
 * create the entity, tie it to the document, load defaults, append vertices, set layer, color,
 * width, closed flag and line type, attach extended data, add it to the layout and return its
 * handle. The document's layer and line type tables are the state these methods share. The profile
 * overload that takes a sentinel Z may return null instead of a handle.
 */
using System.Collections.Generic;
using VectorDraw.Professional.ActionCollectionSpace;
using VectorDraw.Professional.Constants;
using VectorDraw.Professional.Exceptions;
using VectorDraw.Professional.Memory;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;
using aldenor;
using aldenor.GEO;
using VectorDraw.Geometry;


namespace aldenor.VDRAW
{
    public partial class CL_aldenorVDRAW
    {
        #region Polyline

        //=============================================================================
		public static vdHandle CreatePolyline3D(vdDocument clVdDocument, PolyLine3D clPolyLine, string csLayer, vdColor clVdColor,  CL_aldenorXData clXData = null)
		{	return CreatePolyline3D(clVdDocument, clPolyLine, csLayer, clVdColor, null, 1.0, clXData);
		}

        //=============================================================================
        public static vdHandle CreatePolyline3D(vdDocument clVdDocument, PolyLine3D clPolyLine, double dBreite, string csLayer, vdColor clVdColor, CL_aldenorXData clXData = null)
		{	return CreatePolyline3D(clVdDocument, clPolyLine, dBreite, csLayer, clVdColor, null, 1.0, clXData);
		}

        //=============================================================================
        public static vdHandle CreatePolyline3D(vdDocument clVdDocument, PolyLine3D clPolyLine, VdConstFill vdFillMode, double dBreite, string csLayer, vdColor clVdColor, CL_aldenorXData clXData = null)
		{	return CreatePolyline3D(clVdDocument, clPolyLine, vdFillMode, dBreite, csLayer, clVdColor, null, 1.0, clXData);
		}

        //=============================================================================
        public static vdHandle CreatePolyline3D(vdDocument clVdDocument, PolyLineAttr clPolyLine, string csLayer, vdColor clVdColor, CL_aldenorXData clXData = null)
		{	return CreatePolyline3D(clVdDocument, clPolyLine, csLayer, clVdColor, null, 1.0, clXData);
		}

        //=============================================================================
        public static vdHandle CreatePolyline3D(vdDocument clVdDocument, CL_aldenorProfilePoly clPolyLine, bool bOrgData, string csLayer, vdColor clVdColor,  CL_aldenorXData clXData = null)
		{	return CreatePolyline3D(clVdDocument, clPolyLine, bOrgData, csLayer, clVdColor, null, 1.0, clXData);
		}

        //=============================================================================
        public static vdHandle CreatePolyline3D(vdDocument clVdDocument, CL_aldenorProfilePoly clPolyLine, bool bOrgData, double dNotInterpoliert, double dBreite, string csLayer, vdColor clVdColor,   CL_aldenorXData clXData = null)
		{	return CreatePolyline3D(clVdDocument, clPolyLine, bOrgData, dNotInterpoliert, dBreite, csLayer, clVdColor, null, 1.0, clXData);
		}


        //=============================================================================
        public static vdHandle CreatePolyline3D(vdDocument clVdDocument, Point3D Pkt1, Point3D Pkt2, string csLayer, vdColor clVdColor,  string csLineType, double dLineTypeScale, CL_aldenorXData clXData = null)
		{
			// The layer is created before the entity exists so that the later FindName lookup can
			// resolve the name. A null or empty name skips both steps, and the entity keeps the
			// layer it has after setDocumentDefaults.
			if ((string.IsNullOrEmpty(csLayer) == false))
			{	AddNewLayer(csLayer, clVdDocument);
			}

			// Two-point overload: the result is a single open segment from Pkt1 to Pkt2.
			vdPolyline clVD = new vdPolyline();
			// The document is attached before setDocumentDefaults so that the defaults have a
			// document to come from. The entity joins the layout only at the end, through
			// AddToActiveLayoutEntities.
			clVD.SetUnRegisterDocument(clVdDocument);
			clVD.setDocumentDefaults();
			// Vertices are copied coordinate by coordinate from the Point3D values, so later
			// changes to Pkt1 or Pkt2 do not reach the entity.
			clVD.AppendVertex(new Vertex(Pkt1.X, Pkt1.Y, Pkt1.Z));
			clVD.AppendVertex(new Vertex(Pkt2.X, Pkt2.Y, Pkt2.Z));
		
            if ((string.IsNullOrEmpty(csLayer) == false))
			{	clVD.Layer = clVdDocument.Layers.FindName(csLayer);
			} 
			// The color is assigned as passed, after the document defaults, so it overrides the
			// default pen color.
			clVD.PenColor = clVdColor;
			
			// A two-vertex polyline is always left open, because closing it would only retrace the
			// same segment.
			clVD.Flag = VdConstPlineFlag.eOff;

            // The line type is replaced only when a name is given and the document's LineTypes
            // table contains it. For example, a name missing from the table leaves the default
            // line type, and dLineTypeScale is then ignored as well.
            if ((string.IsNullOrEmpty(csLineType)== false))
			{	vdLineType clVDLineType = clVdDocument.LineTypes.FindName(csLineType);
				if (clVDLineType != null)
				{	clVD.LineType = clVDLineType;
					clVD.LineTypeScale = dLineTypeScale;
				}
			}

			// Extended data is attached after all geometry and style settings and before the
			// entity is added to the layout.
			if (clXData != null)
			{	clXData.AppendList_Or_DefaultsThemeAndKey(clVD);
			}

			// Only at this point does the entity become part of the drawing. The returned Handle
			// is what callers keep to find the entity again.
			AddToActiveLayoutEntities(clVdDocument, clVD);
			return clVD.Handle;
		}

        //=============================================================================
        public static vdHandle CreatePolyline3D(vdDocument clVdDocument, Point3D Pkt1, Point3D Pkt2, Point3D Pkt3, bool bClosed, string csLayer, vdColor clVdColor,  string csLineType, double dLineTypeScale, CL_aldenorXData clXData = null)
		{
			// Three-point overload: it runs the same sequence as the two-point version, but the
			// caller chooses whether the triangle is closed.
			if ((string.IsNullOrEmpty(csLayer) == false))
			{	AddNewLayer(csLayer, clVdDocument);
			}

			vdPolyline clVD = new vdPolyline();
			clVD.SetUnRegisterDocument(clVdDocument);
			clVD.setDocumentDefaults();
			clVD.AppendVertex(new Vertex(Pkt1.X, Pkt1.Y, Pkt1.Z));
			clVD.AppendVertex(new Vertex(Pkt2.X, Pkt2.Y, Pkt2.Z));
			clVD.AppendVertex(new Vertex(Pkt3.X, Pkt3.Y, Pkt3.Z));
			if ((string.IsNullOrEmpty(csLayer) == false))
			{	clVD.Layer = clVdDocument.Layers.FindName(csLayer);
			} 
			clVD.PenColor = clVdColor;

			// Closed makes the last vertex connect back to Pkt1 without a fourth vertex. eOff
			// leaves a two-segment open chain.
			if (bClosed == true)
			{	clVD.Flag = VdConstPlineFlag.Closed;
			}
			else
			{	clVD.Flag = VdConstPlineFlag.eOff;
			}

            if ((string.IsNullOrEmpty(csLineType)== false))
			{	vdLineType clVDLineType = clVdDocument.LineTypes.FindName(csLineType);
				if (clVDLineType != null)
				{	clVD.LineType = clVDLineType;
					clVD.LineTypeScale = dLineTypeScale;
				}
			}
			if (clXData != null)
			{	clXData.AppendList_Or_DefaultsThemeAndKey(clVD);
			}

			AddToActiveLayoutEntities(clVdDocument, clVD);
			return clVD.Handle;
		}

        //=============================================================================
        public static vdHandle CreatePolyline3D(vdDocument clVdDocument, Point3D Pkt1, Point3D Pkt2, Point3D Pkt3, Point3D Pkt4, bool bClosed, string csLayer, vdColor clVdColor, string csLineType, double dLineTypeScale, CL_aldenorXData clXData = null)
		{
			// Four-point overload, for example a quadrilateral outline when bClosed is true.
			// Vertex order Pkt1 to Pkt4 sets the edge order.
			if ((string.IsNullOrEmpty(csLayer) == false))
			{	AddNewLayer(csLayer, clVdDocument);
			}

			vdPolyline clVD = new vdPolyline();
			clVD.SetUnRegisterDocument(clVdDocument);
			clVD.setDocumentDefaults();
			clVD.AppendVertex(new Vertex(Pkt1.X, Pkt1.Y, Pkt1.Z));
			clVD.AppendVertex(new Vertex(Pkt2.X, Pkt2.Y, Pkt2.Z));
			clVD.AppendVertex(new Vertex(Pkt3.X, Pkt3.Y, Pkt3.Z));
			clVD.AppendVertex(new Vertex(Pkt4.X, Pkt4.Y, Pkt4.Z));
			if ((string.IsNullOrEmpty(csLayer) == false))
			{	clVD.Layer = clVdDocument.Layers.FindName(csLayer);
			} 
			clVD.PenColor = clVdColor;

			if (bClosed == true)
			{	clVD.Flag = VdConstPlineFlag.Closed;
			}
			else
			{	clVD.Flag = VdConstPlineFlag.eOff;
			}

            if ((string.IsNullOrEmpty(csLineType) == false))
			{	vdLineType clVDLineType = clVdDocument.LineTypes.FindName(csLineType);
				if (clVDLineType != null)
				{	clVD.LineType = clVDLineType;
					clVD.LineTypeScale = dLineTypeScale;
				}
			}
			if (clXData != null)
			{	clXData.AppendList_Or_DefaultsThemeAndKey(clVD);
			}

			AddToActiveLayoutEntities(clVdDocument, clVD);
			return clVD.Handle;
		}

        //=============================================================================
        public static vdHandle CreatePolyline3D(vdDocument clVdDocument, Point3D[] Pkt, int nCount, bool bClose, string csLayer, vdColor clVdColor, string csLineType, double dLineTypeScale, CL_aldenorXData clXData = null)
		{
			// Array overload: only the first nCount entries of Pkt are used, so a shorter logical
			// length can be passed with a larger array.
			if ((string.IsNullOrEmpty(csLayer) == false))
			{	AddNewLayer(csLayer, clVdDocument);
			}

			vdPolyline clVD = new vdPolyline();
			clVD.SetUnRegisterDocument(clVdDocument);
			clVD.setDocumentDefaults();
			// nCount must not exceed Pkt.Length or the index throws. An nCount of 0 still creates
			// and adds a polyline with no vertices.
			for (int i=0; i < nCount; i++)
			{	clVD.AppendVertex(new Vertex(Pkt[i].X, Pkt[i].Y, Pkt[i].Z));
			}
			if ((string.IsNullOrEmpty(csLayer) == false))
			{	clVD.Layer = clVdDocument.Layers.FindName(csLayer);
			} 
			clVD.PenColor = clVdColor;

			// Closure comes only from bClose. Coincident first and last points are not detected
			// here, unlike the List overload.
			if (bClose == true)
			{	clVD.Flag = VdConstPlineFlag.Closed;
			}
			else
			{	clVD.Flag = VdConstPlineFlag.eOff;
			}

            if ((string.IsNullOrEmpty(csLineType) == false))
			{	vdLineType clVDLineType = clVdDocument.LineTypes.FindName(csLineType);
				if (clVDLineType != null)
				{	clVD.LineType = clVDLineType;
					clVD.LineTypeScale = dLineTypeScale;
				}
			}
			if (clXData != null)
			{	clXData.AppendList_Or_DefaultsThemeAndKey(clVD);
			}

			AddToActiveLayoutEntities(clVdDocument, clVD);
			return clVD.Handle;
		}

        //=============================================================================
        public static vdHandle CreatePolyline3D(vdDocument clVdDocument, List<Point3D> clPunkte, bool _bClose, double dBreite, string csLayer, vdColor clVdColor, string csLineType, double dLineTypeScale, CL_aldenorXData clXData = null)
		{
			// List overload with width: it normalizes a closed ring given with a repeated end
			// point.
			if ((string.IsNullOrEmpty(csLayer) == false))
			{	AddNewLayer(csLayer, clVdDocument);
			}

			vdPolyline clVD = new vdPolyline();
			clVD.SetUnRegisterDocument(clVdDocument);
			clVD.setDocumentDefaults();

			// _bClose can only be turned from false to true below, never the other way.
			bool bClose = _bClose;
			// clPunkte must hold at least one point, because clPunkte[0] is read unconditionally.
			// An empty list throws before anything is added.
			int nAnz = clPunkte.Count;
			// When the first and last points are identical by IDENT_3D, the duplicate end point is
			// dropped and the polyline is flagged closed instead. For example, five points with P0
			// equal to P4 become four vertices with the Closed flag, and the shape is drawn the
			// same.
			if (clPunkte[0].IDENT_3D(clPunkte[nAnz - 1]) == true)
			{	bClose = true;
				nAnz--;
			}
			for (int i=0; i < nAnz; i++)
			{	clVD.AppendVertex(new Vertex(clPunkte[i].X, clPunkte[i].Y, clPunkte[i].Z));
			}
			if ((string.IsNullOrEmpty(csLayer) == false))
			{	clVD.Layer = clVdDocument.Layers.FindName(csLayer);
			} 
			clVD.PenColor = clVdColor;
			// dBreite becomes the pen width of the whole polyline. Per-vertex widths are not set.
			clVD.PenWidth = dBreite;

			if (bClose == true)
			{	clVD.Flag = VdConstPlineFlag.Closed;
			}
			else
			{	clVD.Flag = VdConstPlineFlag.eOff;
			}

            if ((string.IsNullOrEmpty(csLineType)== false))
			{	vdLineType clVDLineType = clVdDocument.LineTypes.FindName(csLineType);
				if (clVDLineType != null)
				{	clVD.LineType = clVDLineType;
					clVD.LineTypeScale = dLineTypeScale;
				}
			}
			if (clXData != null)
			{	clXData.AppendList_Or_DefaultsThemeAndKey(clVD);
			}

			AddToActiveLayoutEntities(clVdDocument, clVD);
			return clVD.Handle;
		}

        //=============================================================================
        public static vdHandle CreatePolyline3D(vdDocument clVdDocument, PolyLine3D clPolyLine, string csLayer, vdColor clVdColor, string csLineType, double dLineTypeScale, CL_aldenorXData clXData = null)
		{
			// PolyLine3D overload: all vertices are copied in order, and the closed state comes
			// from the source polyline.
			if ((string.IsNullOrEmpty(csLayer) == false))
			{	AddNewLayer(csLayer, clVdDocument);
			}

			vdPolyline clVD = new vdPolyline();
			clVD.SetUnRegisterDocument(clVdDocument);
			clVD.setDocumentDefaults();
			for (int i=0; i < clPolyLine.Count; i++)
			{	clVD.AppendVertex(new Vertex(clPolyLine[i].X, clPolyLine[i].Y, clPolyLine[i].Z));
			}
			if ((string.IsNullOrEmpty(csLayer) == false))
			{	clVD.Layer = clVdDocument.Layers.FindName(csLayer);
			} 
			clVD.PenColor = clVdColor;

			// clPolyLine.Closed decides closure. A source that also repeats its first point at the
			// end keeps that extra vertex.
			if (clPolyLine.Closed == true)
			{	clVD.Flag = VdConstPlineFlag.Closed;
			}
			else
			{	clVD.Flag = VdConstPlineFlag.eOff;
			}

            if ((string.IsNullOrEmpty(csLineType)== false))
			{	vdLineType clVDLineType = clVdDocument.LineTypes.FindName(csLineType);
				if (clVDLineType != null)
				{	clVD.LineType = clVDLineType;
					clVD.LineTypeScale = dLineTypeScale;
				}
			}
			if (clXData != null)
			{	clXData.AppendList_Or_DefaultsThemeAndKey(clVD);
			}

			AddToActiveLayoutEntities(clVdDocument, clVD);
			return clVD.Handle;
		}

        //=============================================================================
        public static vdHandle CreatePolyline3D(vdDocument clVdDocument, PolyLine3D clPolyLine, double dBreite, string csLayer, vdColor clVdColor, string csLineType, double dLineTypeScale, CL_aldenorXData clXData = null)
		{
			// Same as the previous overload, plus a pen width taken from dBreite.
			if ((string.IsNullOrEmpty(csLayer) == false))
			{	AddNewLayer(csLayer, clVdDocument);
			}

			vdPolyline clVD = new vdPolyline();
			clVD.SetUnRegisterDocument(clVdDocument);
			clVD.setDocumentDefaults();
			for (int i=0; i < clPolyLine.Count; i++)
			{	clVD.AppendVertex(new Vertex(clPolyLine[i].X, clPolyLine[i].Y, clPolyLine[i].Z));
			}
			if ((string.IsNullOrEmpty(csLayer) == false))
			{	clVD.Layer = clVdDocument.Layers.FindName(csLayer);
			} 
			clVD.PenColor = clVdColor;
			clVD.PenWidth = dBreite;

			if (clPolyLine.Closed == true)
			{	clVD.Flag = VdConstPlineFlag.Closed;
			}
			else
			{	clVD.Flag = VdConstPlineFlag.eOff;
			}

            if ((string.IsNullOrEmpty(csLineType) == false))
			{	vdLineType clVDLineType = clVdDocument.LineTypes.FindName(csLineType);
				if (clVDLineType != null)
				{	clVD.LineType = clVDLineType;
					clVD.LineTypeScale = dLineTypeScale;
				}
			}
			if (clXData != null)
			{	clXData.AppendList_Or_DefaultsThemeAndKey(clVD);
			}

			AddToActiveLayoutEntities(clVdDocument, clVD);
			return clVD.Handle;
		}

        //=============================================================================
        public static vdHandle CreatePolyline3D(vdDocument clVdDocument, PolyLine3D clPolyLine, VdConstFill vdFillMode, double dBreite, string csLayer, vdColor clVdColor, string csLineType, double dLineTypeScale, CL_aldenorXData clXData = null)
		{
			// Filled variant: besides outline width and color, the polyline gets hatch properties
			// with the given fill mode.
			if ((string.IsNullOrEmpty(csLayer) == false))
			{	AddNewLayer(csLayer, clVdDocument);
			}

			vdPolyline clVD = new vdPolyline();
			clVD.SetUnRegisterDocument(clVdDocument);
			clVD.setDocumentDefaults();
			for (int i=0; i < clPolyLine.Count; i++)
			{	clVD.AppendVertex(new Vertex(clPolyLine[i].X, clPolyLine[i].Y, clPolyLine[i].Z));
			}
			if ((string.IsNullOrEmpty(csLayer) == false))
			{	clVD.Layer = clVdDocument.Layers.FindName(csLayer);
			} 
			clVD.PenColor = clVdColor;
			clVD.PenWidth = dBreite;

			if (clPolyLine.Closed == true)
			{	clVD.Flag = VdConstPlineFlag.Closed;
			}
			else
			{	clVD.Flag = VdConstPlineFlag.eOff;
			}

            if ((string.IsNullOrEmpty(csLineType)== false))
			{	vdLineType clVDLineType = clVdDocument.LineTypes.FindName(csLineType);
				if (clVDLineType != null)
				{	clVD.LineType = clVDLineType;
					clVD.LineTypeScale = dLineTypeScale;
				}
			}

            // A new vdHatchProperties is created for each call. The fill color reuses clVdColor,
            // so fill and outline always share one color here.
            clVD.HatchProperties = new vdHatchProperties
            {
                FillMode = vdFillMode,
                FillColor = clVdColor
            };
			if (clXData != null)
			{	clXData.AppendList_Or_DefaultsThemeAndKey(clVD);
			}

			AddToActiveLayoutEntities(clVdDocument, clVD);
			return clVD.Handle;
		}

        //=============================================================================
        public static vdHandle CreatePolyline3D(vdDocument clVdDocument, PolyLineAttr clPolyLine, string csLayer, vdColor clVdColor, string csLineType, double dLineTypeScale, CL_aldenorXData clXData = null)
		{
			// PolyLineAttr overload: only the point of each entry (m_clPoint) becomes a vertex.
			// Other per-entry data is not carried over.
			if ((string.IsNullOrEmpty(csLayer) == false))
			{	AddNewLayer(csLayer, clVdDocument);
			}

			vdPolyline clVD = new vdPolyline();
			clVD.SetUnRegisterDocument(clVdDocument);
			clVD.setDocumentDefaults();
			for (int i=0; i < clPolyLine.Count; i++)
			{	clVD.AppendVertex(new Vertex(clPolyLine[i].m_clPoint.X, clPolyLine[i].m_clPoint.Y, clPolyLine[i].m_clPoint.Z));
			}
			if ((string.IsNullOrEmpty(csLayer) == false))
			{	clVD.Layer = clVdDocument.Layers.FindName(csLayer);
			} 
			clVD.PenColor = clVdColor;

			// Closure is taken from the PolyLineAttr's Closed flag, as in the PolyLine3D
			// overloads.
			if (clPolyLine.Closed == true)
			{	clVD.Flag = VdConstPlineFlag.Closed;
			}
			else
			{	clVD.Flag = VdConstPlineFlag.eOff;
			}

            if ((string.IsNullOrEmpty(csLineType)== false))
			{	vdLineType clVDLineType = clVdDocument.LineTypes.FindName(csLineType);
				if (clVDLineType != null)
				{	clVD.LineType = clVDLineType;
					clVD.LineTypeScale = dLineTypeScale;
				}
			}
			if (clXData != null)
			{	clXData.AppendList_Or_DefaultsThemeAndKey(clVD);
			}

			AddToActiveLayoutEntities(clVdDocument, clVD);
			return clVD.Handle;
		}

        //=============================================================================
        public static vdHandle CreatePolyline3D(vdDocument clVdDocument, CL_aldenorProfilePoly clPolyLine, bool bOrgData, string csLayer, vdColor clVdColor, string csLineType, double dLineTypeScale, CL_aldenorXData clXData = null)
		{
			// Profile overload: X and Y always come from each entry's point, while bOrgData
			// chooses the source of Z.
			if ((string.IsNullOrEmpty(csLayer) == false))
			{	AddNewLayer(csLayer, clVdDocument);
			}

			vdPolyline clVD = new vdPolyline();
			clVD.SetUnRegisterDocument(clVdDocument);
			clVD.setDocumentDefaults();

			// With bOrgData true the original point Z is used, otherwise m_dZinterpoliert. Every
			// entry is appended, with no sentinel check.
			double dZ = 0.0;
			for (int i=0; i < clPolyLine.Count; i++)
			{	if (bOrgData == true)
				{	dZ = clPolyLine[i].m_clPoint.Z;
				}
				else
				{	dZ = clPolyLine[i].m_dZinterpoliert;
				}
				clVD.AppendVertex(new Vertex(clPolyLine[i].m_clPoint.X, clPolyLine[i].m_clPoint.Y, dZ));
			}
			if ((string.IsNullOrEmpty(csLayer) == false))
			{	clVD.Layer = clVdDocument.Layers.FindName(csLayer);
			} 
			clVD.PenColor = clVdColor;

			// Profile polylines are always created open, whatever the source shape.
			clVD.Flag = VdConstPlineFlag.eOff;

            if ((string.IsNullOrEmpty(csLineType) == false))
			{	vdLineType clVDLineType = clVdDocument.LineTypes.FindName(csLineType);
				if (clVDLineType != null)
				{	clVD.LineType = clVDLineType;
					clVD.LineTypeScale = dLineTypeScale;
				}
			}
			if (clXData != null)
			{	clXData.AppendList_Or_DefaultsThemeAndKey(clVD);
			}

			AddToActiveLayoutEntities(clVdDocument, clVD);
			return clVD.Handle;
		}

        //=============================================================================
        public static vdHandle CreatePolyline3D(vdDocument clVdDocument, CL_aldenorProfilePoly clPolyLine, bool bOrgData, double dNotInterpoliert, double dBreite, string csLayer, vdColor clVdColor, string csLineType, double dLineTypeScale, CL_aldenorXData clXData = null)
		{
			// Finds the first entry whose interpolated Z differs from the sentinel
			// dNotInterpoliert. The comparison is exact floating-point equality.
			int i;
			for (i=0; i < clPolyLine.Count; i++)
			{	if (clPolyLine[i].m_dZinterpoliert != dNotInterpoliert)
				{	break;
				}
			}
			// Returns null, and creates no layer or entity, when no valid entry is found or only
			// the last entry is valid. For example, with Count 5 and only index 4 valid, i is 4
			// and 4 >= 4 gives null. With Count 0, i is 0 and 0 >= -1 also gives null.
			if (i >= (clPolyLine.Count - 1))
			{	return null;
			}
			if ((string.IsNullOrEmpty(csLayer) == false))
			{	AddNewLayer(csLayer, clVdDocument);
			}

			vdPolyline clVD = new vdPolyline();
			clVD.SetUnRegisterDocument(clVdDocument);
			clVD.setDocumentDefaults();

			double dZ = 0.0;
			// Starting at the first valid entry, vertices are appended until the chosen Z equals
			// the sentinel. Only the first contiguous run is drawn.
			for (int j=i; j < clPolyLine.Count; j++)
			{	if (bOrgData == true)
				{	dZ = clPolyLine[j].m_clPoint.Z;
				}
				else
				{	dZ = clPolyLine[j].m_dZinterpoliert;
				}
				// Example: interpolated Z values [S, S, 10, 11, S, 12] give i = 2. Vertices 2 and
				// 3 are appended, the loop stops at index 4, and index 5 is never reached. With
				// bOrgData true, the stop test uses the original point Z, while the start index
				// still comes from the interpolated values.
				if (dZ == dNotInterpoliert)
				{	break;
				}
				clVD.AppendVertex(new Vertex(clPolyLine[j].m_clPoint.X, clPolyLine[j].m_clPoint.Y, dZ));
			}
			if ((string.IsNullOrEmpty(csLayer) == false))
			{	clVD.Layer = clVdDocument.Layers.FindName(csLayer);
			} 
			clVD.PenColor = clVdColor;
			// Width and the open flag are applied to the extracted run in the same way as in the
			// other profile overload.
			clVD.PenWidth = dBreite;
			clVD.Flag = VdConstPlineFlag.eOff;

            if ((string.IsNullOrEmpty(csLineType) == false))
			{	vdLineType clVDLineType = clVdDocument.LineTypes.FindName(csLineType);
				if (clVDLineType != null)
				{	clVD.LineType = clVDLineType;
					clVD.LineTypeScale = dLineTypeScale;
				}
			}
			if (clXData != null)
			{	clXData.AppendList_Or_DefaultsThemeAndKey(clVD);
			}

			// The handle returned here is non-null only when the checks above found a valid start,
			// so callers must handle the null return.
			AddToActiveLayoutEntities(clVdDocument, clVD);
			return clVD.Handle;
		}
        #endregion
	}
}
