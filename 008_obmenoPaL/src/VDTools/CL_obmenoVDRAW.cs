/*
 * Provides static helpers over a VectorDraw document: picking entities and points, drawing a
 * temporary circle marker, building offset and copied 3D polylines, finding 2D intersections with
 * heights interpolated in Z, inserting point files as block symbols, and hatch and layer cleanup.
 * The two picking helpers return the picked figure's handle through a ref parameter. PickPolyLine,
 * PickPointOrPolyLine and the _Org variant then resolve that handle with FindFromHandle and
 * classify the figure through CL_aldenorVDRAW. A figure they accept stays highlighted. The next
 * pick made with the same handle variable clears that highlight first. The class holds no fields,
 * so all state lives in the passed vdDocument and the ref arguments.
 */
using aldenor.TG;
using aldenor.GEO;
using obmeno.PaL;
using VectorDraw;
using VectorDraw.Actions;
using VectorDraw.Render;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Geometry;
using System.Collections.Generic;
using aldenor.VDRAW;
namespace obmeno.PaL.VDTools
{
	/// <summary>
	/// Every member is static, and none keeps state between calls apart from the named selection
	/// that GrDrawCircle leaves in the document.
	/// </summary>
	public class CL_obmenoVDRAW
	{
		/// <summary>
		/// Draws one circle as temporary screen graphics, with pen colour index 0 and pen width
		/// 0.2. The circle is placed in a selection and is not added to the drawing's entities.
		/// </summary>
		public static void GrDrawCircle(vdDocument clVdDocument, gPoint clCenter, double dRadius)
		{
			string name = "CL_obmenoVDRAW_temp_screen";
			// The selection is looked up by this fixed name and created only on the first call.
			// Later calls reuse it.
			vdSelection vdSelection = clVdDocument.Selections.FindName(name);
			if (vdSelection == null)
			{
				vdSelection = new vdSelection(name);
				clVdDocument.Selections.AddItem(vdSelection);
			}
			// Clearing the selection before adding the circle means only the most recent circle is
			// in it when DrawScreenTemporary runs.
			vdSelection.RemoveAll();
			vdCircle vdCircle = new vdCircle(clVdDocument);
			vdCircle.Center = clCenter;
			vdCircle.PenColor.ColorIndex = 0;
			vdCircle.Radius = dRadius;
			vdCircle.PenWidth = 0.2;
			vdSelection.AddItem(vdCircle, false);
			clVdDocument.DrawScreenTemporary(vdSelection);
		}

		public static void GrDrawCircle(vdDocument clVdDocument, gPoint clCenter)
		{
			// The default radius is 0.25 minus the active render's pixel size. For example, a
			// pixel size of 0.01 gives a radius of 0.24.
			double dRadius = 0.25 - clVdDocument.ActiveActionRender.PixelSize;
			GrDrawCircle(clVdDocument, clCenter, dRadius);
		}

		/// <summary>
		/// Waits for the user to pick a point, then returns the handle of the entity under it
		/// through clVdHndlFigure. clPoint and bIsPoint are always returned as null and false. The
		/// result is Accept only when an entity was hit. A miss returns Cancel, and any other
		/// status from getUserPoint is passed through.
		/// </summary>
		public static StatusCode PickDrawingItem(vdDocument clVdDocument, ref vdHandle clVdHndlFigure, out Point3D clPoint, out bool bIsPoint)
		{
			vdFigure vdFigure = null;
			clPoint = null;
			bIsPoint = false;
			// The previously picked figure is un-highlighted, and the handle is set to null before
			// picking. Because of this, any outcome other than a hit leaves the caller's handle
			// null, which is what PickPolyLine tests.
			if (clVdHndlFigure != null)
			{
				vdFigure = (vdFigure)clVdDocument.FindFromHandle(clVdHndlFigure, typeof(vdFigure));
				if (vdFigure != null)
				{
					vdFigure.HighLight = false;
				}
				clVdHndlFigure = null;
				vdFigure = null;
			}
			// The current snap mode is saved here so it can be put back once the point is known.
			// Picking meanwhile snaps to endpoints, centres, nodes and intersections, with the
			// snap marker drawn in red.
			OsnapMode osnapMode = clVdDocument.osnapMode;
			clVdDocument.GlobalRenderProperties.OsnapColor = System.Drawing.Color.Red;
			clVdDocument.osnapMode = OsnapMode.END | OsnapMode.CEN | OsnapMode.NODE | OsnapMode.INTERS;
			vdRenderGlobalProperties.SelectionPreviewFlags selectionPreview = clVdDocument.GlobalRenderProperties.SelectionPreview;
			// Selection preview is switched on, as ctrl-only, only when it was fully off. The
			// finally block restores it under the same test, so any other preview setting is never
			// touched.
			if (selectionPreview == vdRenderGlobalProperties.SelectionPreviewFlags.spNever)
			{
				clVdDocument.GlobalRenderProperties.SelectionPreview = vdRenderGlobalProperties.SelectionPreviewFlags.spOnlyIfCtrl;
			}
			gPoint dPoint = null;
			StatusCode statusCode = StatusCode.Cancel;
			try
			{
				statusCode = clVdDocument.ActionUtility.getUserPoint(out dPoint);
				clVdDocument.Prompt((string)null);
				clVdDocument.osnapMode = osnapMode;
				CL_aldenorVDRAW.SetActiveLayer(clVdDocument, "0");
				switch (statusCode)
				{
					case StatusCode.Accept:
						{
							// The world point is converted to pixel coordinates and truncated to
							// integers, because GetEntityFromPoint searches in screen space within
							// the render's pick size.
							gPoint gPoint = clVdDocument.World2PixelMatrix.Transform(dPoint);
							System.Drawing.Point pCenter = new System.Drawing.Point((int)gPoint.x, (int)gPoint.y);
							vdFigure = clVdDocument.ActiveLayOut.GetEntityFromPoint(pCenter, clVdDocument.ActiveLayOut.Render.GlobalProperties.PickSize, false);
							if (vdFigure == null)
							{
								return StatusCode.Cancel;
							}
							clVdHndlFigure = vdFigure.Handle;
							break;
						}
				}
			}
			catch
			{
			}
			finally
			{
				if (selectionPreview == vdRenderGlobalProperties.SelectionPreviewFlags.spNever)
				{
					clVdDocument.GlobalRenderProperties.SelectionPreview = selectionPreview;
				}
			}
			return statusCode;
		}

		/// <summary>
		/// Does the same as PickDrawingItem, but hits against the given world point dNewPnt instead
		/// of asking the user. The status starts as Accept, so the lookup branch always runs. The
		/// result is Cancel only when no entity lies under the point's pixel position.
		/// </summary>
		public static StatusCode PickDrawingItemFromPoint(vdDocument clVdDocument, ref vdHandle clVdHndlFigure, out Point3D clPoint, out bool bIsPoint, gPoint dNewPnt)
		{
			vdFigure vdFigure = null;
			clPoint = null;
			bIsPoint = false;
			if (clVdHndlFigure != null)
			{
				vdFigure = (vdFigure)clVdDocument.FindFromHandle(clVdHndlFigure, typeof(vdFigure));
				if (vdFigure != null)
				{
					vdFigure.HighLight = false;
				}
				clVdHndlFigure = null;
				vdFigure = null;
			}
			OsnapMode osnapMode = clVdDocument.osnapMode;
			clVdDocument.GlobalRenderProperties.OsnapColor = System.Drawing.Color.Red;
			clVdDocument.osnapMode = OsnapMode.END | OsnapMode.CEN | OsnapMode.NODE | OsnapMode.INTERS;
			vdRenderGlobalProperties.SelectionPreviewFlags selectionPreview = clVdDocument.GlobalRenderProperties.SelectionPreview;
			if (selectionPreview == vdRenderGlobalProperties.SelectionPreviewFlags.spNever)
			{
				clVdDocument.GlobalRenderProperties.SelectionPreview = vdRenderGlobalProperties.SelectionPreviewFlags.spOnlyIfCtrl;
			}
			StatusCode statusCode = StatusCode.Accept;
			try
			{
				clVdDocument.Prompt((string)null);
				clVdDocument.osnapMode = osnapMode;
				CL_aldenorVDRAW.SetActiveLayer(clVdDocument, "0");
				switch (statusCode)
				{
					case StatusCode.Accept:
						{
							gPoint gPoint = clVdDocument.World2PixelMatrix.Transform(dNewPnt);
							System.Drawing.Point pCenter = new System.Drawing.Point((int)gPoint.x, (int)gPoint.y);
							vdFigure = clVdDocument.ActiveLayOut.GetEntityFromPoint(pCenter, clVdDocument.ActiveLayOut.Render.GlobalProperties.PickSize, false);
							if (vdFigure == null)
							{
								return StatusCode.Cancel;
							}
							clVdHndlFigure = vdFigure.Handle;
							break;
						}
				}
			}
			catch
			{
			}
			finally
			{
				if (selectionPreview == vdRenderGlobalProperties.SelectionPreviewFlags.spNever)
				{
					clVdDocument.GlobalRenderProperties.SelectionPreview = selectionPreview;
				}
			}
			return statusCode;
		}

		/// <summary>
		/// Lets the user pick interactively, because no preset point is passed.
		/// </summary>
		public static PolyLine3D PickPolyLine(vdDocument clVdDocument, ref vdHandle clVdHndlFigure)
		{
			return PickPolyLine(clVdDocument, ref clVdHndlFigure, null);
		}

		/// <summary>
		/// Picks an entity, from SelectedPoint if one is given and from the user otherwise. The
		/// method returns its vertices as a PolyLine3D only if CL_aldenorVDRAW classes it as a 3D
		/// line object. Any picked figure is highlighted, even when null is returned because it is
		/// not a line object; in that case the handle also stays set.
		/// </summary>
		public static PolyLine3D PickPolyLine(vdDocument clVdDocument, ref vdHandle clVdHndlFigure, gPoint SelectedPoint)
		{
			if (SelectedPoint == null)
			{
				PickDrawingItem(clVdDocument, ref clVdHndlFigure, out var _, out var _);
			}
			else
			{
				PickDrawingItemFromPoint(clVdDocument, ref clVdHndlFigure, out var _, out var _, SelectedPoint);
			}
			if (clVdHndlFigure == null)
			{
				return null;
			}
			vdFigure vdFigure = (vdFigure)clVdDocument.FindFromHandle(clVdHndlFigure, typeof(vdFigure));
			vdFigure.HighLight = true;
			if (CL_aldenorVDRAW.Is3DLineObject(vdFigure))
			{
				return CL_aldenorVDRAW.GetPolyVekFromEntity(vdFigure, true);
			}
			return null;
		}

		/// <summary>
		/// Classifies an already picked handle and highlights what it accepts. A 3D line object
		/// yields clPolyline, and a block reference yields its insert position in clPoint. Both
		/// cases return true. A figure of any other kind has its highlight removed and gives false,
		/// and so does a handle with no figure.
		/// </summary>
		public static bool CheckPickedItemAsValidPointOrPolyLine(vdDocument clVdDocument, vdHandle clVdHndlFigure, out Point3D clPoint, out PolyLine3D clPolyline, bool bIsPoint)
		{
			clPolyline = null;
			clPoint = null;
			bIsPoint = false;
			if (bIsPoint)
			{
				return true;
			}
			vdFigure vdFigure = (vdFigure)clVdDocument.FindFromHandle(clVdHndlFigure, typeof(vdFigure));
			if (vdFigure != null)
			{
				vdFigure.HighLight = true;
				if (CL_aldenorVDRAW.Is3DLineObject(vdFigure))
				{
					clPolyline = CL_aldenorVDRAW.GetPolyVekFromEntity(vdFigure, true);
					bIsPoint = false;
					return true;
				}
				if (CL_aldenorVDRAW.GetBlockRefInsertPosition(vdFigure, out clPoint))
				{
					bIsPoint = true;
					return true;
				}
				if (CL_aldenorVDRAW.GetBlockRefInsertPosition(vdFigure, out clPoint))
				{
					bIsPoint = true;
					return true;
				}
				vdFigure.HighLight = false;
			}
			return false;
		}

		/// <summary>
		/// Lets the user pick interactively, because no preset point is passed.
		/// </summary>
		public static bool PickPointOrPolyLine(vdDocument clVdDocument, ref vdHandle clVdHndlFigure, out Point3D clPickedPoint, out PolyLine3D clPolyline, out bool bIsPoint)
		{
			return PickPointOrPolyLine(clVdDocument, ref clVdHndlFigure, out clPickedPoint, out clPolyline, out bIsPoint, null);
		}

		/// <summary>
		/// Combines picking with CheckPickedItemAsValidPointOrPolyLine. It returns false at once if
		/// the pick was not accepted.
		/// </summary>
		public static bool PickPointOrPolyLine(vdDocument clVdDocument, ref vdHandle clVdHndlFigure, out Point3D clPickedPoint, out PolyLine3D clPolyline, out bool bIsPoint, gPoint SelectedPoint)
		{
			clPolyline = null;
			clPickedPoint = null;
			bIsPoint = false;
			StatusCode statusCode;
			if (SelectedPoint == null)
			{
				statusCode = PickDrawingItem(clVdDocument, ref clVdHndlFigure, out clPickedPoint, out bIsPoint);
			}
			else
			{
				statusCode = PickDrawingItemFromPoint(clVdDocument, ref clVdHndlFigure, out clPickedPoint, out bIsPoint, SelectedPoint);
			}
			if (statusCode != StatusCode.Accept)
			{
				return false;
			}
			bool bValid = CheckPickedItemAsValidPointOrPolyLine(clVdDocument, clVdHndlFigure, out clPickedPoint, out clPolyline, bIsPoint);
			// bIsPoint is worked out again from the classification. It is true only for a valid
			// pick that produced no polyline. A picked polyline gives true and false, a block
			// reference gives true and true, and anything else gives false and false.
			bIsPoint = bValid && clPolyline == null;
			return bValid;
		}

		/// <summary>
		/// Lets the user pick interactively, because no preset point is passed.
		/// </summary>
		public static bool PickPointOrPolyLine_Org(vdDocument clVdDocument, ref vdHandle clVdHndlFigure, out Point3D clPickedPoint, out PolyLine3D clPolyline, out bool bIsPoint)
		{
			return PickPointOrPolyLine_Org(clVdDocument, ref clVdHndlFigure, out clPickedPoint, out clPolyline, out bIsPoint, null);
		}

		/// <summary>
		/// Does the same picking and classification as PickPointOrPolyLine, written inline. Here
		/// bIsPoint is set directly by the branch that succeeds, and the figure looked up from the
		/// handle is used without a null test.
		/// </summary>
		public static bool PickPointOrPolyLine_Org(vdDocument clVdDocument, ref vdHandle clVdHndlFigure, out Point3D clPickedPoint, out PolyLine3D clPolyline, out bool bIsPoint, gPoint SelectedPoint)
		{
			clPolyline = null;
			clPickedPoint = null;
			bIsPoint = false;
			StatusCode statusCode = ((SelectedPoint != null) ? PickDrawingItemFromPoint(clVdDocument, ref clVdHndlFigure, out clPickedPoint, out bIsPoint, SelectedPoint) : PickDrawingItem(clVdDocument, ref clVdHndlFigure, out clPickedPoint, out bIsPoint));
			if (statusCode != StatusCode.Accept)
			{
				return false;
			}
			if (bIsPoint)
			{
				return true;
			}
			vdFigure vdFigure = (vdFigure)clVdDocument.FindFromHandle(clVdHndlFigure, typeof(vdFigure));
			vdFigure.HighLight = true;
			if (CL_aldenorVDRAW.Is3DLineObject(vdFigure))
			{
				clPolyline = CL_aldenorVDRAW.GetPolyVekFromEntity(vdFigure, true);
				bIsPoint = false;
				return true;
			}
			if (CL_aldenorVDRAW.GetBlockRefInsertPosition(vdFigure, out clPickedPoint))
			{
				bIsPoint = true;
				return true;
			}
			if (CL_aldenorVDRAW.GetBlockRefInsertPosition(vdFigure, out clPickedPoint))
			{
				bIsPoint = true;
				return true;
			}
			vdFigure.HighLight = false;
			return false;
		}

		/// <summary>
		/// Asks the user for a point.
		/// </summary>
		public static Point3D PickPoint(vdDocument clVdDocument)
		{
			return PickPoint(clVdDocument, null);
		}

		/// <summary>
		/// Returns a new Point3D copied from SelectedPoints. The user is prompted only when
		/// SelectedPoints is null. The prompt is cleared in both cases, and a status other than
		/// Accept gives null.
		/// </summary>
		public static Point3D PickPoint(vdDocument clVdDocument, gPoint SelectedPoints)
		{
			StatusCode statusCode = StatusCode.Accept;
			if (SelectedPoints == null)
			{
				statusCode = clVdDocument.ActionUtility.getUserPoint(out SelectedPoints);
			}
			clVdDocument.Prompt((string)null);
			if (statusCode != StatusCode.Accept)
			{
				return null;
			}
			return new Point3D(SelectedPoints.x, SelectedPoints.y, SelectedPoints.z);
		}

		/// <summary>
		/// Sets bLinks by comparing clPoint with the course of the polyline. With two points the
		/// test is on direction angles. With more points it uses the two segments around the vertex
		/// nearest to clPoint. Outside the two-point case at least three points are needed, so that
		/// index + 2 stays in range.
		/// </summary>
		public static void GetSideOfPoly(Point3D clPoint, List<Point3D> clPolyPkt, out bool bLinks)
		{
			bLinks = true;
			if (clPolyPkt.Count == 2)
			{
				double dWinkelGon = aldenorGeo.Richtungswinkel(clPolyPkt[0], clPolyPkt[1]);
				double dPointGon = aldenorGeo.Richtungswinkel(clPolyPkt[0], clPoint);
				// The difference is wrapped into 0 to 400, a full turn on this angle scale. For
				// example, a line angle of 50 and a point angle of 350 give 300, which is above
				// 200, so bLinks is true. A point angle of 100 gives 50, so bLinks is false.
				dWinkelGon = dPointGon - dWinkelGon;
				if (dWinkelGon < 0.0)
				{
					dWinkelGon += 400.0;
				}
				if (dWinkelGon > 200.0)
				{
					bLinks = true;
				}
				else
				{
					bLinks = false;
				}
				return;
			}
			int index = 0;
			double dDistanceFromClPoint = clPoint.Distance2D(clPolyPkt[0]);
			for (int i = 1; i < clPolyPkt.Count; i++)
			{
				double dTempDistance = clPoint.Distance2D(clPolyPkt[i]);
				if (dTempDistance < dDistanceFromClPoint)
				{
					index = i;
					dDistanceFromClPoint = dTempDistance;
				}
			}
			// The nearest vertex is moved so that index, index + 1 and index + 2 all exist. With
			// five points, nearest vertex 4 is clamped to 2, nearest vertex 2 steps back to 1, and
			// nearest vertices 0 and 1 stay as they are.
			if (index > clPolyPkt.Count - 3)
			{
				index = clPolyPkt.Count - 3;
			}
			else if (index > 1)
			{
				index--;
			}
			// The polyline's own angle at index + 1 is compared with the angle formed when clPoint
			// replaces index + 2. A larger polyline angle gives bLinks true.
			double dPolyBreakGon = aldenorGeo.Brechungswinkel(clPolyPkt[index], clPolyPkt[index + 1], clPolyPkt[index + 2]);
			double dPointBreakGon = aldenorGeo.Brechungswinkel(clPolyPkt[index], clPolyPkt[index + 1], clPoint);
			if (dPolyBreakGon > dPointBreakGon)
			{
				bLinks = true;
			}
			else
			{
				bLinks = false;
			}
		}

		/// <summary>
		/// Unpacks step, horizontal distance, vertical distance and the side flag from the
		/// parameter object, and hands them to Poly3D_Versetzen_V1.
		/// </summary>
		internal static bool Poly3D_Versetzen(PolyLine3D clPolyPkt, out List<Line3D> clPktKante, CL_aldenorPolyOffsetParameter clParameter)
		{
			double dStep = clParameter.m_dStep;
			double dHorizDist = clParameter.m_dHorizDist;
			double dVertDist = clParameter.m_dVertDist;
			bool bDoLinksVomPolygon = clParameter.m_bDoLinksVomPolygon;
			return CL_aldenorVDRAW.Poly3D_Versetzen_V1(clPolyPkt, out clPktKante, dStep, dHorizDist, dVertDist, bDoLinksVomPolygon);
		}

		/// <summary>
		/// Passes the whole parameter object to CL_aldenorVDRAW.Poly3D_Versetzen.
		/// CreatePoly3DOffset uses this route.
		/// </summary>
		internal static bool Poly3D_Versetzen_neu(PolyLine3D clPolyPkt, out List<Line3D> clPktKante, CL_aldenorPolyOffsetParameter clParameter)
		{
			return CL_aldenorVDRAW.Poly3D_Versetzen(clPolyPkt, out clPktKante, clParameter);
		}

		public static vdHandle ChangeSidePoly3DOffset(vdDocument clVdDocument, CL_aldenorPolyOffsetParameter clParameter, out PolyLine3D clPltPoly, CL_aldenorXData clXData)
		{
			// The side flag is inverted on the caller's parameter object itself, so the change
			// persists. Calling this method twice with the same object creates an offset on the
			// original side again.
			clParameter.m_bDoLinksVomPolygon = !clParameter.m_bDoLinksVomPolygon;
			return CreatePoly3DOffset(clVdDocument, clParameter, out clPltPoly, clXData);
		}

		public static vdHandle ChangeSidePoly3DOffset(vdDocument clVdDocument, CL_aldenorPolyOffsetParameter clParameter, out PolyLine3D clPltPoly)
		{
			return ChangeSidePoly3DOffset(clVdDocument, clParameter, out clPltPoly, null);
		}

		/// <summary>
		/// Offsets clParameter.m_clPoly, adds the result to the drawing as a 3D polyline,
		/// highlights it and redraws. It returns the new handle. The handle is null when the offset
		/// fails or yields fewer than two edges, and clPltPoly is then null as well.
		/// </summary>
		public static vdHandle CreatePoly3DOffset(vdDocument clVdDocument, CL_aldenorPolyOffsetParameter clParameter, out PolyLine3D clPltPoly, CL_aldenorXData clXData)
		{
			List<Line3D> clPktKante = new List<Line3D>();
			string text = clVdDocument.ActiveLayer.Name;
			vdHandle vdHandle = null;
			clPltPoly = null;
			if (Poly3D_Versetzen_neu(clParameter.m_clPoly, out clPktKante, clParameter))
			{
				// The parameter's layer name wins when it is set. Otherwise the layer that was
				// active on entry is used.
				if (!string.IsNullOrEmpty(clParameter.m_csLayer))
				{
					text = clParameter.m_csLayer;
				}
				if (clPktKante.Count > 1)
				{
					clPltPoly = new PolyLine3D();
					// The offset polyline is built from the first point of each edge, and it takes
					// its Closed flag from the source polyline.
					for (int i = 0; i < clPktKante.Count; i++)
					{
						clPltPoly.Add(clPktKante[i].Pkt1);
					}
					clPltPoly.Closed = clParameter.m_clPoly.Closed;
					// A value of zero skips thinning. PTK_AUSDUENNEN_JA thins in 3D using
					// m_dToleranz, and any other non-zero value thins in 2D using m_dMaxWkl.
					if (clParameter.m_eAusduennen != 0)
					{
						switch (clParameter.m_eAusduennen)
						{
							case CL_aldenorPolyOffsetParameter.eAusduennen.PTK_AUSDUENNEN_JA:
								clPltPoly.PunkteAusduennen_3D(clParameter.m_dToleranz);
								break;
							default:
								clPltPoly.PunkteAusduennen_2D(clParameter.m_dMaxWkl);
								break;
						}
					}
					// clPltPoly is already set here, so it stays non-null even if creating the
					// entity returns null.
					vdHandle = CL_aldenorVDRAW.CreatePolyline3D(clVdDocument, clPltPoly, clParameter.m_dPenWidth, text, clParameter.m_nColorIndex, clParameter.m_csLineStyle, clParameter.m_dLineScale, clXData);
					if (vdHandle != null)
					{
						CL_aldenorVDRAW.HighLightEntity(clVdDocument, vdHandle, bHighlight: true);
					}
					clVdDocument.Redraw(fastDraw: true);
				}
			}
			return vdHandle;
		}

		/// <summary>
		/// Delegates to CL_aldenorVDRAW's CreatePoly3DOffset without extended data.
		/// </summary>
		public static vdHandle CreatePoly3DOffset(vdDocument clVdDocument, CL_aldenorPolyOffsetParameter clParameter, out PolyLine3D clPltPoly)
		{
			return CL_aldenorVDRAW.CreatePoly3DOffset(clVdDocument, clParameter, out clPltPoly, null);
		}

		/// <summary>
		/// Adds clPolyLine as a new 3D polyline entity, on csToLayer or on the active layer when
		/// that is empty. It highlights the entity and redraws.
		/// </summary>
		public static vdHandle CopyPoly3D(vdDocument clVdDocument, PolyLine3D clPolyLine, string csToLayer, double dPenWidth, string csLineType, double dLineScale, int nColorIndex)
		{
			string text = clVdDocument.ActiveLayer.Name;
			vdHandle vdHandle = null;
			if (!string.IsNullOrEmpty(csToLayer))
			{
				text = csToLayer;
			}
			vdHandle = CL_aldenorVDRAW.CreatePolyline3D(clVdDocument, clPolyLine, dPenWidth, text, nColorIndex, csLineType, dLineScale, null);
			if (vdHandle != null)
			{
				CL_aldenorVDRAW.HighLightEntity(clVdDocument, vdHandle, bHighlight: true);
			}
			clVdDocument.Redraw(fastDraw: true);
			return vdHandle;
		}

		/// <summary>
		/// Uses the SOLID line type at line scale 1.0.
		/// </summary>
		public static vdHandle CopyPoly3D(vdDocument clVdDocument, PolyLine3D clPolyLine, string csToLayer, double dPenWidth, int nColorIndex)
		{
			return CopyPoly3D(clVdDocument, clPolyLine, csToLayer, dPenWidth, "SOLID", 1.0, nColorIndex);
		}

		/// <summary>
		/// Copies an existing entity given by its handle. A null handle gives null without
		/// redrawing, and so does a figure that is not a 3D line object.
		/// </summary>
		public static vdHandle CopyPoly3D(vdDocument clVdDocument, vdHandle clVdHndlFigure, string csToLayer, double dPenWidth, string csLineType, double dLineScale, int nColorIndex)
		{
			string text = clVdDocument.ActiveLayer.Name;
			vdHandle result = null;
			if (clVdHndlFigure == null)
			{
				return null;
			}
			vdFigure vdFigure = (vdFigure)clVdDocument.FindFromHandle(clVdHndlFigure, typeof(vdFigure));
			if (CL_aldenorVDRAW.Is3DLineObject(vdFigure))
			{
				PolyLine3D clPolyLine = CL_aldenorVDRAW.GetPolyVekFromEntity(vdFigure, true);
				result = CopyPoly3D(clVdDocument, clPolyLine, csToLayer, dPenWidth, csLineType, dLineScale, nColorIndex);
			}
			return result;
		}

		/// <summary>
		/// Uses the SOLID line type at line scale 1.0.
		/// </summary>
		public static vdHandle CopyPoly3D(vdDocument clVdDocument, vdHandle clVdHndlFigure, string csToLayer, double dPenWidth, int nColorIndex)
		{
			return CopyPoly3D(clVdDocument, clVdHndlFigure, csToLayer, dPenWidth, "SOLID", 1.0, nColorIndex);
		}

		/// <summary>
		/// Sets PktKoord.Z by linear interpolation along the segment's horizontal length. For
		/// example, Z values of 10 and 20 on a segment 100 long, with PktKoord 25 from PktVon1,
		/// give 12.5. The segment must have non-zero 2D length.
		/// </summary>
		internal static void InterpoliereHoehe(Point3D PktKoord, Point3D PktVon1, Point3D PktNach1)
		{
			PktKoord.Z = PktVon1.Z + (PktNach1.Z - PktVon1.Z) * PktKoord.Distance2D(PktVon1) / PktVon1.Distance2D(PktNach1);
		}

		/// <summary>
		/// Intersects the segment clPkt1 to clPkt2 in 2D with each segment of clPolyLine. A closed
		/// polyline also includes its closing segment. The method keeps the accepted intersection
		/// nearest to clReferencePkt, with Z interpolated on the polyline segment. It returns true
		/// if any intersection was accepted.
		/// </summary>
		public static bool Schnittpunkt(Point3D clPkt1, Point3D clPkt2, Point3D clReferencePkt, PolyLine3D clPolyLine, out Point3D clIntersection)
		{
			LINE_2D clLin = new LINE_2D();
			LINE_2D clLin2 = new LINE_2D();
			Point3D pktX = new Point3D();
			bool result = false;
			double dMinDist = double.MaxValue;
			clIntersection = new Point3D();
			clLin.p1.Set(clPkt1);
			clLin.p2.Set(clPkt2);
			double dMinX1 = System.Math.Min(clPkt1.X, clPkt2.X);
			double dMaxX1 = System.Math.Max(clPkt1.X, clPkt2.X);
			double dMinY1 = System.Math.Min(clPkt1.Y, clPkt2.Y);
			double dMaxY1 = System.Math.Max(clPkt1.Y, clPkt2.Y);
			for (int i = 0; i < clPolyLine.Count; i++)
			{
				int nNext = i + 1;
				if (i == clPolyLine.Count - 1)
				{
					if (!clPolyLine.Closed)
					{
						break;
					}
					nNext = 0;
				}
				double dMinX2 = System.Math.Min(clPolyLine[i].X, clPolyLine[nNext].X);
				double dMaxX2 = System.Math.Max(clPolyLine[i].X, clPolyLine[nNext].X);
				double dMinY2 = System.Math.Min(clPolyLine[i].Y, clPolyLine[nNext].Y);
				double dMaxY2 = System.Math.Max(clPolyLine[i].Y, clPolyLine[nNext].Y);
				// Bounding boxes that do not overlap cannot intersect, so the more expensive
				// intersection call is skipped for them.
				if (dMinX1 <= dMaxX2 && dMaxX1 >= dMinX2 && dMinY1 <= dMaxY2 && dMaxY1 >= dMinY2)
				{
					clLin2.p1.Set(clPolyLine[i]);
					clLin2.p2.Set(clPolyLine[nNext]);
					CLgtcTG.aldenorIntersectionPosition pntSide;
					bool bIntersects = CLgtcTG.intersect_ls_where(clLin, clLin2, pktX, out pntSide);
					// An intersection counts only when intersect_ls_where reports it and the
					// position is eInt_Wegkomponente_kleiner_gleich_Null.
					if (bIntersects && pntSide == CLgtcTG.aldenorIntersectionPosition.eInt_Wegkomponente_kleiner_gleich_Null)
					{
						result = true;
						double dDist = pktX.Distance2D(clReferencePkt);
						if (dDist < dMinDist)
						{
							dMinDist = dDist;
							clIntersection.Set(pktX);
							InterpoliereHoehe(clIntersection, clPolyLine[i], clPolyLine[nNext]);
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Works like the segment version, over every pair of segments from the two polylines. The
		/// height of the nearest accepted intersection is interpolated on clPolyLine2's segment.
		/// </summary>
		public static bool Schnittpunkt(PolyLine3D clPolyLine1, PolyLine3D clPolyLine2, Point3D clReferencePkt, out Point3D clIntersection)
		{
			LINE_2D clLin = new LINE_2D();
			LINE_2D clLin2 = new LINE_2D();
			Point3D pktX = new Point3D();
			bool result = false;
			double dMinDist = double.MaxValue;
			clIntersection = new Point3D();
			for (int i = 0; i < clPolyLine1.Count; i++)
			{
				int nNext1 = i + 1;
				if (i == clPolyLine1.Count - 1)
				{
					if (!clPolyLine1.Closed)
					{
						break;
					}
					nNext1 = 0;
				}
				clLin.p1.Set(clPolyLine1[i]);
				clLin.p2.Set(clPolyLine1[nNext1]);
				double dMinX1 = System.Math.Min(clPolyLine1[i].X, clPolyLine1[nNext1].X);
				double dMaxX1 = System.Math.Max(clPolyLine1[i].X, clPolyLine1[nNext1].X);
				double dMinY1 = System.Math.Min(clPolyLine1[i].Y, clPolyLine1[nNext1].Y);
				double dMaxY1 = System.Math.Max(clPolyLine1[i].Y, clPolyLine1[nNext1].Y);
				for (int j = 0; j < clPolyLine2.Count; j++)
				{
					int nNext2 = j + 1;
					if (j == clPolyLine2.Count - 1)
					{
						if (!clPolyLine2.Closed)
						{
							break;
						}
						nNext2 = 0;
					}
					double dMinX2 = System.Math.Min(clPolyLine2[j].X, clPolyLine2[nNext2].X);
					double dMaxX2 = System.Math.Max(clPolyLine2[j].X, clPolyLine2[nNext2].X);
					double dMinY2 = System.Math.Min(clPolyLine2[j].Y, clPolyLine2[nNext2].Y);
					double dMaxY2 = System.Math.Max(clPolyLine2[j].Y, clPolyLine2[nNext2].Y);
					if (!(dMinX1 > dMaxX2) && !(dMaxX1 < dMinX2) && !(dMinY1 > dMaxY2) && !(dMaxY1 < dMinY2))
					{
						clLin2.p1.Set(clPolyLine2[j]);
						clLin2.p2.Set(clPolyLine2[nNext2]);
						CLgtcTG.aldenorIntersectionPosition pntSide;
						bool bIntersects = CLgtcTG.intersect_ls_where(clLin, clLin2, pktX, out pntSide);
						if (bIntersects && pntSide == CLgtcTG.aldenorIntersectionPosition.eInt_Wegkomponente_kleiner_gleich_Null)
						{
							result = true;
							double dDist = pktX.Distance2D(clReferencePkt);
							if (dDist < dMinDist)
							{
								dMinDist = dDist;
								clIntersection.Set(pktX);
								InterpoliereHoehe(clIntersection, clPolyLine2[j], clPolyLine2[nNext2]);
							}
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Works like the two-polyline Schnittpunkt, with two differences. For an open polyline,
		/// the outer ends of its first and last segments are moved by 1.5 × dMaxDistance before
		/// testing. Only intersections within dMaxDistance of clReferencePkt are accepted. For
		/// example, dMaxDistance 2 uses an offset of 3 and rejects hits more than 2 away.
		/// </summary>
		public static bool SchnittpunktEX(PolyLine3D clPolyLine1, PolyLine3D clPolyLine2, Point3D clReferencePkt, double dMaxDistance, out Point3D clIntersection)
		{
			LINE_2D clLin = new LINE_2D();
			LINE_2D clLin2 = new LINE_2D();
			Point3D pktX = new Point3D();
			Point3D point3D = new Point3D();
			Point3D point3D2 = new Point3D();
			Point3D point3D3 = new Point3D();
			Point3D point3D4 = new Point3D();
			bool result = false;
			double dMinDist = double.MaxValue;
			clIntersection = new Point3D();
			for (int i = 0; i < clPolyLine1.Count; i++)
			{
				int nNext1 = i + 1;
				if (i == clPolyLine1.Count - 1)
				{
					if (!clPolyLine1.Closed)
					{
						break;
					}
					nNext1 = 0;
				}
				point3D.Set(clPolyLine1[i]);
				point3D2.Set(clPolyLine1[nNext1]);
				// These adjustments apply only to open polylines. With one segment, both of its
				// ends are adjusted.
				if (i == 0 && !clPolyLine1.Closed)
				{
					point3D.AddOffset3D(point3D2, dMaxDistance * 1.5);
				}
				if (nNext1 == clPolyLine1.Count - 1 && !clPolyLine1.Closed)
				{
					point3D2.AddOffset3D(point3D, dMaxDistance * 1.5);
				}
				clLin.p1.Set(point3D);
				clLin.p2.Set(point3D2);
				double dMinX1 = System.Math.Min(point3D.X, point3D2.X);
				double dMaxX1 = System.Math.Max(point3D.X, point3D2.X);
				double dMinY1 = System.Math.Min(point3D.Y, point3D2.Y);
				double dMaxY1 = System.Math.Max(point3D.Y, point3D2.Y);
				for (int j = 0; j < clPolyLine2.Count; j++)
				{
					int nNext2 = j + 1;
					if (j == clPolyLine2.Count - 1)
					{
						if (!clPolyLine2.Closed)
						{
							break;
						}
						nNext2 = 0;
					}
					point3D3.Set(clPolyLine2[j]);
					point3D4.Set(clPolyLine2[nNext2]);
					if (j == 0 && !clPolyLine2.Closed)
					{
						point3D3.AddOffset3D(point3D4, dMaxDistance * 1.5);
					}
					if (nNext2 == clPolyLine2.Count - 1 && !clPolyLine2.Closed)
					{
						point3D4.AddOffset3D(point3D3, dMaxDistance * 1.5);
					}
					double dMinX2 = System.Math.Min(point3D3.X, point3D4.X);
					double dMaxX2 = System.Math.Max(point3D3.X, point3D4.X);
					double dMinY2 = System.Math.Min(point3D3.Y, point3D4.Y);
					double dMaxY2 = System.Math.Max(point3D3.Y, point3D4.Y);
					if (!(dMinX1 > dMaxX2) && !(dMaxX1 < dMinX2) && !(dMinY1 > dMaxY2) && !(dMaxY1 < dMinY2))
					{
						clLin2.p1.Set(point3D3);
						clLin2.p2.Set(point3D4);
						CLgtcTG.aldenorIntersectionPosition pntSide;
						bool bIntersects = CLgtcTG.intersect_ls_where(clLin, clLin2, pktX, out pntSide);
						if (bIntersects && pntSide == CLgtcTG.aldenorIntersectionPosition.eInt_Wegkomponente_kleiner_gleich_Null)
						{
							double dDist = pktX.Distance2D(clReferencePkt);
							// result becomes true only for a hit within the distance limit, unlike
							// in Schnittpunkt. Height is interpolated on the unadjusted points of
							// clPolyLine2.
							if (dDist < dMinDist && dDist <= dMaxDistance)
							{
								result = true;
								dMinDist = dDist;
								clIntersection.Set(pktX);
								InterpoliereHoehe(clIntersection, clPolyLine2[j], clPolyLine2[nNext2]);
							}
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Splits one point-file line on spaces, tabs and semicolons, ignoring empty fields. The
		/// fields are point number, X, Y, Z and an optional symbol key, which defaults to Default.
		/// Fewer than four fields give ErrorFileFormat. A coordinate that fails to parse stays at
		/// the new Point3D's value.
		/// </summary>
		internal static obmenoResult ScanLine_Standard_KOO(string csLine, bool bTrennDeziKomma, out string csPointNo, out Point3D clPoint, out string csKzSymbol)
		{
			obmenoResult result = obmenoResult.Success;
			clPoint = new Point3D();
			csPointNo = string.Empty;
			csKzSymbol = "Default";
			char[] separator = new char[3] { ' ', '\t', ';' };
			string[] array = csLine.Split(separator, System.StringSplitOptions.RemoveEmptyEntries);
			if (array.Length < 4)
			{
				return obmenoResult.ErrorFileFormat;
			}
			double result2;
			System.Globalization.CultureInfo invariantCulture = System.Globalization.CultureInfo.InvariantCulture;
			// When bTrennDeziKomma is set, numbers are parsed with German culture, so "12,5" reads
			// as 12.5. Otherwise invariant culture is used.
			if (bTrennDeziKomma)
			{
				invariantCulture = new System.Globalization.CultureInfo("de-DE");
			}
			try
			{
				csPointNo = array[0];
				if (double.TryParse(array[1], System.Globalization.NumberStyles.Number, invariantCulture, out result2))
				{
					clPoint.X = result2;
				}
				if (double.TryParse(array[2], System.Globalization.NumberStyles.Number, invariantCulture, out result2))
				{
					clPoint.Y = result2;
				}
				if (double.TryParse(array[3], System.Globalization.NumberStyles.Number, invariantCulture, out result2))
				{
					clPoint.Z = result2;
				}
				if (array.Length > 4)
				{
					csKzSymbol = array[4];
				}
			}
			catch
			{
				result = obmenoResult.ErrorReadingFile;
			}
			return result;
		}

		/// <summary>
		/// Inserts one block per line of the file, at the parsed point, using the symbol-table
		/// entry for the line's key for block file, scale and layer. It stops at the first failing
		/// line and returns that line's code. Blocks already inserted before the failure remain in
		/// the drawing.
		/// </summary>
		public static obmenoResult LoadKooFileIntoDrawing(vdDocument clVdDocument, string csFilename_KOO, bool bTrennDeziKomma, CL_obmenoPointSymbolCollection clSymbolTable)
		{
			// An empty symbol table or a missing file is reported before the file is opened.
			if (clSymbolTable.Items.Count < 1)
			{
				return obmeno.PaL.obmenoResult.SymbolTableEmpty;
			}
			if (!System.IO.File.Exists(csFilename_KOO))
			{
				return obmeno.PaL.obmenoResult.FileNotFound;
			}
			System.IO.StreamReader streamReader = new System.IO.StreamReader(csFilename_KOO);
			if (streamReader == null)
			{
				return obmeno.PaL.obmenoResult.ErrorOpenFile;
			}
			string csPointNo = string.Empty;
			string csKzSymbol = string.Empty;
			Point3D clPoint = null;
			obmenoResult obmenoResult = obmenoResult.Success;
			while (!streamReader.EndOfStream)
			{
				obmenoResult = ScanLine_Standard_KOO(streamReader.ReadLine(), bTrennDeziKomma, out csPointNo, out clPoint, out csKzSymbol);
				// Loading continues only while the line result has the numeric value 0. A blank
				// line has fewer than four fields, so it ends loading with a format error.
				if (obmenoResult != 0)
				{
					break;
				}
				CL_obmenoPointSymbol item = clSymbolTable.GetItem(csKzSymbol);
				if (!System.IO.File.Exists(item.FullFilename))
				{
					obmenoResult = obmenoResult.PointSymbolNotFound;
					break;
				}
				if (CL_aldenorVDRAW.BlockInsert_HDL(clVdDocument, item.FullFilename, clPoint, item.Scale, 0.0, item.Layername, null) == null)
				{
					obmenoResult = obmenoResult.ErrorInsertingPoint;
					break;
				}
			}
			streamReader.Close();
			return obmenoResult;
		}

		/// <summary>
		/// Deletes every vdPolyhatch entity on every layer. Matches are gathered in a selection
		/// that is not registered with the document, and each is deleted by handle.
		/// </summary>
		public static void DeleteAllHatches(vdDocument clVdDocument)
		{
			vdSelection clSSet = new vdSelection("DelHatches");
			clSSet.SetUnRegisterDocument(clVdDocument);
			vdFilterObject vdFilterObject = new vdFilterObject();
			foreach (vdLayer layer in clVdDocument.Layers)
			{
				vdFilterObject.Layers.AddItem(layer.Name);
			}
			vdFilterObject.Types.AddItem("vdPolyhatch");
			clSSet.FilterSelect(vdFilterObject);
			foreach (vdFigure item in clSSet)
			{
				CL_aldenorVDRAW.DeleteEntity(clVdDocument, item.Handle);
			}
		}

		/// <summary>
		/// Gathers hatches the same way as DeleteAllHatches, then sets each one to Visible or
		/// Invisible according to bVisible.
		/// </summary>
		public static void SetVisibilityOfAllHatches(vdDocument clVdDocument, bool bVisible)
		{
			vdSelection vdSelection = new vdSelection("DelHatches");
			vdSelection.SetUnRegisterDocument(clVdDocument);
			vdFilterObject vdFilterObject = new vdFilterObject();
			foreach (vdLayer layer in clVdDocument.Layers)
			{
				vdFilterObject.Layers.AddItem(layer.Name);
			}
			vdFilterObject.Types.AddItem("vdPolyhatch");
			vdSelection.FilterSelect(vdFilterObject);
			foreach (vdFigure item in vdSelection)
			{
				item.visibility = ((!bVisible) ? vdFigure.VisibilityEnum.Invisible : vdFigure.VisibilityEnum.Visible);
			}
		}

		/// <summary>
		/// Converts a pixel position to world coordinates in two steps, pixel to view and then view
		/// to world, using the active layout's matrices.
		/// </summary>
		public static gPoint MouseToPlan(double dX, double dY, vdDocument clVdDocument)
		{
			gPoint dPnt = clVdDocument.ActiveLayOut.Pixel2ViewMatrix.Transform(dX, dY, 0.0);
			return clVdDocument.ActiveLayOut.View2WorldMatrix.Transform(dPnt);
		}

		public static gPoint MouseToPlan(int nX, int nY, vdDocument clVdDocument)
		{
			return MouseToPlan((double)nX, (double)nY, clVdDocument);
		}

		/// <summary>
		/// Removes from the document every layer whose name is in the fixed list below, together
		/// with all of its entities. It then purges, updates and redraws. Layers with names not in
		/// the list are kept.
		/// </summary>
		public static void DXF_Export_OBMENO_Bereinigung(ref vdDocument _vdDocument)
		{
			List<string> list = new List<string> { 
			"Defpoints", 
			"OBMENO_Ebene", 
			"OBMENO_Own_DGM", 
			"OBMENO_Pilot_DGM1", 
			"OBMENO_Pilot_DGM2", 
			"OBMENO_Pilot", 
			"OBMENO_Pilot_1", 
			"OBMENO_Pilot_2", 
			"OBMENO_Pilot_2A", 
			"OBMENO_Pilot_2B", 
			"OBMENO_Pilot_2refPnt", 
			"OBMENO_Pilot_3A_CW", 
			"OBMENO_Pilot_3A_LW", 
			"OBMENO_Pilot_3AO_CW", 
			"OBMENO_Pilot_3AO_LW", 
			"OBMENO_Pilot_3B_CW", 
			"OBMENO_Pilot_3B_LW", 
			"OBMENO_Pilot_3BO_CW", 
			"OBMENO_Pilot_3BO_LW", 
			"OBMENO_Pilot_4", 
			"OBMENO_Pilot_4Offset", 
			"OBMENO_Pilot_Aufsatz_Linear_austragen1_1", 
			"OBMENO_Pilot_Bucket", 
			"OBMENO_Pilot_OrientationLine_CW", 
			"OBMENO_Pilot_OrientationLine_LW", 
			"OBMENO_Pilot_RubberBand", 
			"OBMENO_Schuettlage", 
			"OBMENO_ActiveLayer", 
			"OBMENO-Maschine"
		};
			foreach (vdLayer layer in _vdDocument.Layers)
			{
				// The document is purged once per layer before that layer's name is checked.
				_vdDocument.Purge();
				if (list.Contains(layer.Name))
				{
					CL_aldenorVDRAW.DeleteAllEntitiesOfLayer(layer.Name, _vdDocument);
					CL_aldenorVDRAW.DeleteLayer(layer.Name, _vdDocument);
				}
			}
			_vdDocument.Purge();
			_vdDocument.Update();
			_vdDocument.Redraw(fastDraw: true);
		}
	}
}
