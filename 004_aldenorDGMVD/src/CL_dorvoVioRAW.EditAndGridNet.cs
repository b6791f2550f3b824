/*
 * Runs the interactive editing of a triangulated terrain model inside a VectorDraw document, and
 * draws regular grid nets derived from it. Edit is a keyword-driven loop. It dispatches to height
 * edits, Z translation and scaling, triangle swap and delete, and point insertion through
 * Edit_AddPunkt. It redraws when the view changes or a redraw is requested, and on exit it saves
 * if coordinates or triangles changed. The grid methods build one vdPolyface: first all vertices
 * row by row, then quad faces that refer to 1-based vertex numbers, with progress updates,
 * standard xdata and insertion into the active layout.
 */
using aldenor.DGM;
using aldenor.GEO;
using aldenor.VDRAW;
using aldenor.DGM_VD.Properties;
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using VectorDraw.Actions;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Render;
using DLGRESID = aldenor.DGM_VD.Properties.dorvoVioRes;
using Exception = System.Exception;

namespace aldenor.DGM_VD;

public partial class CL_dorvoVioRAW : CL_melbeVik
{
    #region EDIT


	/// <summary>
	/// Loops asking for points and inserts each confirmed one into the triangulation, returning
	/// true once any insertion succeeded. The loop ends when getUserPoint returns null or the exit
	/// keyword string; both paths return the accumulated result.
	/// </summary>
	internal bool Edit_AddPunkt(ref CL_VdView clAktView, bool bAutoNeuzeich)
	{
		bool result = false;
		Point3D pP = new Point3D();
		int nTriangle = -1;
		int nPkt = -1;
		double dPktHoehe = 0.0;
		double dUserInputDouble = 0.0;
		StatusCode status = StatusCode.KeywordSelected;
		string[] csKeywordList = new string[1] { DLGRESID.KeyWord_eXit };
		gPoint gP = null;
		while (true)
		{
			if (EditAktViewModified(ref clAktView, false) && bAutoNeuzeich)
			{
				GrDraw(CL_melbeVik_App.Defaults.EditColor, false);
			}
			m_clVdDocument.Prompt(DLGRESID.IDS_DGM_32419);
			m_clVdDocument.ActionUtility.SetAcceptedStringValues(csKeywordList, string.Empty);
			object userInput = m_clVdDocument.ActionUtility.getUserPoint();
			m_clVdDocument.Prompt(null);
			if (userInput == null)
			{
				break;
			}
			// status only becomes Normal when a gPoint was picked, and the check further down
			// skips every pick whose status is not Normal.
			status = StatusCode.KeywordSelected;
			if (userInput is string)
			{
				return result;
			}
			if (userInput is gPoint)
			{
				gP = (gPoint)userInput;
				status = StatusCode.Normal;
			}
			pP.Set(gP.x, gP.y, gP.z);
			// With attributes on, the interpolated value at the pick is offered as the default
			// (0.0 outside the model). nTriangle is passed by ref and reused as the search start.
			// If the number prompt is not answered normally, status stays non-Normal and the pick
			// is dropped.
			if (base.MitAttributen)
			{
				if (!InterpolPktAttribut(pP, ref nTriangle, out dPktHoehe))
				{
					dPktHoehe = 0.0;
				}
				m_clVdDocument.Prompt(string.Format(CultureInfo.InvariantCulture, DLGRESID.IDS_DGM_32421, dPktHoehe));
				status = m_clVdDocument.ActionUtility.getUserDouble(out dUserInputDouble);
				m_clVdDocument.Prompt(null);
				if (status == StatusCode.Normal)
				{
					dPktHoehe = dUserInputDouble;
				}
			}
			if (status != StatusCode.Normal)
			{
				continue;
			}
			// Tolerance 0.0 means only an exactly equal coordinate counts as existing; picking
			// such a point does nothing.
			if (!Punkte.PunktExistiert(pP, 0.0, out nPkt))
			{
				// A negative index means no triangle contains the point.
				nTriangle = SucheDreieckFuerPkt(pP, 0);
				if (nTriangle < 0)
				{
					// Points on or inside the model boundary that still lie in no triangle are
					// skipped without asking.
					if (IsPunktInOnDgmRand(pP))
					{
						continue;
					}
					// The && short-circuits, so the point is only added outside the boundary after
					// a Yes answer.
					if (CL_aldenorVDRAW.QueryYesNo(m_clVdDocument, DLGRESID.IDS_DGM_32420, true) == DialogResult.Yes && AddPunktAusserhalbVomRand(pP, dPktHoehe))
					{
						result = true;
					}
				}
				else
				{
					int lIndPkt = Dreiecke[nTriangle].m_lIndPkt1;
					int lIndPkt2 = Dreiecke[nTriangle].m_lIndPkt2;
					int lIndPkt3 = Dreiecke[nTriangle].m_lIndPkt3;
					// Redraws first if the view moved, so the highlighted triangle below appears
					// on a current picture.
					if (EditAktViewModified(ref clAktView, false) && bAutoNeuzeich)
					{
						GrDraw(CL_melbeVik_App.Defaults.EditColor, false);
					}
					// Highlights the triangle that would be split, so the user sees it before
					// confirming.
					GrDraw_Triang(nTriangle, 1, false);
					if (CL_aldenorVDRAW.QueryYesNo(m_clVdDocument, DLGRESID.IDS_DGM_32420, true) == DialogResult.Yes && PunktInclTriangHinzufuegen(pP, nTriangle, out nPkt))
					{
						// nPkt comes from PunktInclTriangHinzufuegen and indexes the new point, so
						// the attribute can only be set after insertion.
						if (base.MitAttributen)
						{
							Punkte[nPkt].Attribut = dPktHoehe;
						}
						result = true;
					}
				}
				// A full redraw after each confirm clears the triangle highlight.
				if (bAutoNeuzeich)
				{
					GrDraw(CL_melbeVik_App.Defaults.EditColor, false);
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Main edit session: prompts for a keyword, runs the matching command, and repeats until eXit
	/// or Cancel. It returns true only if the model was written to file during or at the end of the
	/// session. Escape at the keyword prompt (null) returns immediately without any final save.
	/// </summary>
	public bool Edit()
	{
		CL_VdView clAktView = new CL_VdView();
		bool result = false;
		double dPktHoehe = 0.0;
		double dScaleZ = 1.0;
		double dUserInputDouble = 0.0;
		Point3D pT = new Point3D();
		Point3D pP = new Point3D();
		eEDIT_Cmd cmd = eEDIT_Cmd.HOEHE;
		// Automatic redraw starts enabled only for models with fewer than 32767 points; larger
		// models redraw only on request.
		bool bAutoNeuzeich = Punkte.Count < 32767;
		bool bRedraw = false;
		bool bSaved = false;
		bool bTriangModified = false;
		string msg = string.Empty;
		string keyword = string.Empty;
		string[] csKeywordList = new string[11]
		{
			DLGRESID.KeyWord_Hoehe,
			DLGRESID.KeyWord_MoveZ,
			DLGRESID.KeyWord_ScaleZ,
			DLGRESID.KeyWord_Tauschen,
			DLGRESID.KeyWord_Delete,
			DLGRESID.KeyWord_Point,
			DLGRESID.KeyWord_AutoRedraw,
			DLGRESID.KeyWord_Redraw,
			DLGRESID.KeyWord_Cancel,
			DLGRESID.KeyWord_Save,
			DLGRESID.KeyWord_eXit
		};
		// The true argument sets the baseline view, so later calls with false report changes
		// relative to it.
		Zoom();
		EditAktViewModified(ref clAktView, true);
		GrDraw(CL_melbeVik_App.Defaults.EditColor, false);
		while (cmd != eEDIT_Cmd.EXIT && cmd != eEDIT_Cmd.ABBRECHEN)
		{
			// && binds tighter than ||, so an explicit redraw request draws even when automatic
			// redraw is off.
			if (bRedraw || EditAktViewModified(ref clAktView, false) && bAutoNeuzeich)
			{
				GrDraw(CL_melbeVik_App.Defaults.EditColor, false);
			}
			bRedraw = false;
			msg = DLGRESID.IDS_DGM_32406;
			keyword = string.Empty;
			m_clVdDocument.ActionUtility.SetAcceptedStringValues(csKeywordList, string.Empty);
			m_clVdDocument.Prompt(msg);
			keyword = m_clVdDocument.ActionUtility.getUserString();
			m_clVdDocument.Prompt(null);
			if (keyword == null)
			{
				return result;
			}
			// A keyword matching none of the entries leaves cmd unchanged, so the previous command
			// runs again (HOEHE on the first pass).
			if (keyword.Equals(KeyWord(DLGRESID.KeyWord_Hoehe)))
			{
				cmd = eEDIT_Cmd.HOEHE;
			}
			else if (keyword.Equals(KeyWord(DLGRESID.KeyWord_MoveZ)))
			{
				cmd = eEDIT_Cmd.MOVEZ;
			}
			else if (keyword.Equals(KeyWord(DLGRESID.KeyWord_ScaleZ)))
			{
				cmd = eEDIT_Cmd.SCALEZ;
			}
			else if (keyword.Equals(KeyWord(DLGRESID.KeyWord_Tauschen)))
			{
				cmd = eEDIT_Cmd.TAUSCHEN;
			}
			else if (keyword.Equals(KeyWord(DLGRESID.KeyWord_Delete)))
			{
				cmd = eEDIT_Cmd.LOESCHEN;
			}
			else if (keyword.Equals(KeyWord(DLGRESID.KeyWord_Point)))
			{
				cmd = eEDIT_Cmd.ADDPUNKT;
			}
			else if (keyword.Equals(KeyWord(DLGRESID.KeyWord_Redraw)))
			{
				cmd = eEDIT_Cmd.NEUZ;
			}
			else if (keyword.Equals(KeyWord(DLGRESID.KeyWord_AutoRedraw)))
			{
				cmd = eEDIT_Cmd.AUTONEUZ;
			}
			else if (keyword.Equals(KeyWord(DLGRESID.KeyWord_Cancel)))
			{
				cmd = eEDIT_Cmd.ABBRECHEN;
			}
			else if (keyword.Equals(KeyWord(DLGRESID.KeyWord_Save)))
			{
				cmd = eEDIT_Cmd.SICHERN;
			}
			else if (keyword.Equals(KeyWord(DLGRESID.KeyWord_eXit)))
			{
				cmd = eEDIT_Cmd.EXIT;
			}
			switch (cmd)
			{
				case eEDIT_Cmd.HOEHE:
				{
					while (true)
					{
						if (EditAktViewModified(ref clAktView, false) && bAutoNeuzeich)
						{
							GrDraw(CL_melbeVik_App.Defaults.EditColor, false);
						}
						// Osnap is forced to END so the pick snaps onto existing vertices. The
						// previous mode is restored right after the pick, before the null check,
						// so it is restored on escape too.
						OsnapMode osnapMode = m_clVdDocument.osnapMode;
						m_clVdDocument.osnapMode = OsnapMode.END;
						m_clVdDocument.Prompt(DLGRESID.IDS_DGM_32393);
						object userInput = m_clVdDocument.ActionUtility.getUserPoint();
						m_clVdDocument.Prompt(null);
						m_clVdDocument.osnapMode = osnapMode;
						if (userInput == null)
						{
							break;
						}
						if (userInput is gPoint)
						{
							gPoint gPick = (gPoint)userInput;
							pP.Set(gPick.x, gPick.y, gPick.z);
							// Only picks that resolve to an existing model point lead to a height
							// prompt; pT carries the same X/Y with the new Z.
							if (EditGetPunkt(pP) >= 0)
							{
								pT.Set(pP);
								msg = string.Format(CultureInfo.InvariantCulture, DLGRESID.IDS_DGM_32403, dScaleZ);
								m_clVdDocument.Prompt(msg);
								StatusCode status = m_clVdDocument.ActionUtility.getUserDouble(out dUserInputDouble);
								m_clVdDocument.Prompt(null);
								if (status == StatusCode.Normal)
								{
									pT.Z = dUserInputDouble;
									// Accumulated with |=, so one successful height change keeps
									// the coordinates flagged as modified.
									base.CoordinatesModified |= EditHoehe(pP, pT, bAutoNeuzeich);
								}
							}
						}
					}
					break;
				}
				case eEDIT_Cmd.MOVEZ:
				{
					// dPktHoehe keeps the last offset entered and offers it as the default on the
					// next MOVEZ.
					msg = string.Format(CultureInfo.InvariantCulture, DLGRESID.IDS_DGM_32404, dPktHoehe);
					m_clVdDocument.Prompt(msg);
					StatusCode status = m_clVdDocument.ActionUtility.getUserDouble(out dUserInputDouble);
					m_clVdDocument.Prompt(null);
					if (status == StatusCode.Normal)
					{
						dPktHoehe = dUserInputDouble;
						Translation_Z(dPktHoehe);
					}
					break;
				}
				case eEDIT_Cmd.SCALEZ:
				{
					// dScaleZ likewise keeps the last factor and offers it as the default.
					msg = string.Format(CultureInfo.InvariantCulture, DLGRESID.IDS_DGM_32405, dScaleZ);
					m_clVdDocument.Prompt(msg);
					StatusCode status = m_clVdDocument.ActionUtility.getUserDouble(out dUserInputDouble);
					m_clVdDocument.Prompt(null);
					if (status == StatusCode.Normal)
					{
						dScaleZ = dUserInputDouble;
						Scale_Z(dScaleZ);
					}
					break;
				}
				// Each result is OR-ed in, so the triangulation stays marked modified until a save
				// clears the flag.
				case eEDIT_Cmd.TAUSCHEN:
					bTriangModified |= Edit_DreieckeTauschen(ref clAktView, bAutoNeuzeich, false, false);
					break;
				case eEDIT_Cmd.LOESCHEN:
					bTriangModified |= Edit_DreieckeLoeschen(ref clAktView, bAutoNeuzeich, false, true, eDeleteTriangles.ByPointOrLine);
					break;
				case eEDIT_Cmd.ADDPUNKT:
					bTriangModified |= Edit_AddPunkt(ref clAktView, bAutoNeuzeich);
					break;
				case eEDIT_Cmd.NEUZ:
					bRedraw = true;
					break;
				case eEDIT_Cmd.AUTONEUZ:
					// Toggles automatic redraw; switching it on also requests a redraw so the
					// picture catches up at once.
					if (bAutoNeuzeich)
					{
						bAutoNeuzeich = false;
						m_clVdDocument.Prompt(string.Format("\r\n{0}", DLGRESID.IDS_DGM_32423));
						m_clVdDocument.Prompt(null);
					}
					else
					{
						bAutoNeuzeich = true;
						bRedraw = true;
						m_clVdDocument.Prompt(string.Format("\r\n{0}", DLGRESID.IDS_DGM_32422));
						m_clVdDocument.Prompt(null);
					}
					break;
				case eEDIT_Cmd.SICHERN:
					bRedraw = true;
					// Nothing is written if the file-name query is declined. On success
					// bTriangModified is cleared, but CoordinatesModified is not reset here.
					if (QueryDateinameForOutput(DLGRESID.IDS_DGM_30950, base.Application.DefaultDataPath))
					{
						SaveDgmToFile();
						SaveKooBrkRnd();
						bTriangModified = false;
						bSaved = true;
					}
					break;
			}
		}
		// After the loop cmd is either EXIT or ABBRECHEN.
		m_clVdDocument.Redraw(true);
		// On exit with unsaved changes, the model is written and UpdateKooBrkRnd runs. If the
		// session was cancelled after an explicit save, the model is reloaded from file. Example:
		// save, then Cancel returns true after the reload; Cancel without any save returns false
		// and reloads nothing.
		if (cmd == eEDIT_Cmd.EXIT || bSaved)
		{
			if ((base.CoordinatesModified || bTriangModified) && cmd != eEDIT_Cmd.ABBRECHEN)
			{
				SaveDgmToFile();
				UpdateKooBrkRnd();
				bSaved = true;
			}
			if (bSaved)
			{
				if (cmd == eEDIT_Cmd.ABBRECHEN)
				{
					LoadKomplett(false);
				}
				result = true;
			}
		}
		return result;
	}


	#endregion


	#region RASTER


    /// <summary>
    /// Returns OK without a dialog when the layer does not exist. Otherwise it shows the delete
    /// dialog, maps any non-OK answer to Cancel, and on OK drops the grid entities tagged
    /// DGM_XDKZ_RAS from the layer in the Nur_raster_xdata mode.
    /// </summary>
    public static DialogResult Dlg_DelGridLayer(VectorDraw.Professional.vdObjects.vdDocument clVdDocument, string csLayer)
	{
		DialogResult dialogResult;
		if (!CL_aldenorVDRAW.LayerExist(csLayer, clVdDocument))
		{
			dialogResult = DialogResult.OK;
		}
		else
		{
			eDgmDelLayerItems eLoeschungGeglaettetesNetz = eDgmDelLayerItems.Nur_raster_xdata;
			dialogResult = new Frm_melbeVik_DelLayer(csLayer).ShowDialog();
			if (dialogResult != DialogResult.OK)
			{
				dialogResult = DialogResult.Cancel;
			}
			else
			{
				if (eLoeschungGeglaettetesNetz != 0)
				{
					DropOnLayer(clVdDocument, csLayer, DGM_XDKZ_RAS, eLoeschungGeglaettetesNetz);
				}
				return dialogResult;
			}
		}
		return dialogResult;
	}

    /// <summary>
    /// Same flow as the static overload, but works on this instance's document.
    /// </summary>
    public DialogResult Dlg_DelGridLayer(string csLayer)
	{
		DialogResult dialogResult;
		if (!CL_aldenorVDRAW.LayerExist(csLayer, m_clVdDocument))
		{
			dialogResult = DialogResult.OK;
		}
		else
		{
			eDgmDelLayerItems eLoeschungGeglaettetesNetz = eDgmDelLayerItems.Nur_raster_xdata;
			dialogResult = new Frm_melbeVik_DelLayer(csLayer).ShowDialog();
			if (dialogResult != DialogResult.OK)
			{
				dialogResult = DialogResult.Cancel;
			}
			else
			{
				if (eLoeschungGeglaettetesNetz != 0)
				{
					DropOnLayer(csLayer, DGM_XDKZ_RAS, eLoeschungGeglaettetesNetz);
				}
				return dialogResult;
			}
		}
		return dialogResult;
	}

    /// <summary>
    /// Applies the dialog to this model's own grid layer LayerRas.
    /// </summary>
    public DialogResult Dlg_DelGridLayer()
	{
		return Dlg_DelGridLayer(LayerRas);
	}

	/// <summary>
	/// Draws the grid as straight 3D polylines: Count_HY+1 lines along the rows and Count_RX+1
	/// along the columns, each spanning the full net. Grid lines get xdata only when nKennungGrid
	/// is positive.
	/// </summary>
	public void DrawFlatGridNet(aldenor.GEO.aldenorGridNet clGridNet, int nKennungGrid, int nKennungText, double dTextHoehe, string csLayer)
	{
		Point3D pA = new Point3D();
		Point3D pB = new Point3D();
		double dAngle;
		string csText = string.Empty;
		CL_aldenorXData clXData = null;
		pA.Z = 0.0;
		pB.Z = 0.0;
		if (nKennungGrid > 0)
		{
			clXData = new CL_aldenorXData(m_csApplicationName, base.BaseName, nKennungGrid);
		}
		for (int i = 0; i <= clGridNet.Count_HY; i++)
		{
			pA = clGridNet.PunktKoordinaten(0, i);
			pB = clGridNet.PunktKoordinaten(clGridNet.Count_RX, i);
			CL_aldenorVDRAW.CreatePolyline3D(m_clVdDocument, pA, pB, csLayer, 256, clXData);
		}
		for (int j = 0; j <= clGridNet.Count_RX; j++)
		{
			pA = clGridNet.PunktKoordinaten(j, 0);
			pB = clGridNet.PunktKoordinaten(j, clGridNet.Count_HY);
			CL_aldenorVDRAW.CreatePolyline3D(m_clVdDocument, pA, pB, csLayer, 256, clXData);
		}
		// Cell labels are drawn only for a positive text height.
		if (!(dTextHoehe <= 0.0))
		{
			pA = clGridNet.PunktKoordinaten(0, 0);
			pB = clGridNet.PunktKoordinaten(1, 0);
			// The angle of the first grid edge makes the labels follow a rotated grid.
			dAngle = Math.Atan2(pB.Y - pA.Y, pB.X - pA.X);
			if (nKennungText > 0)
			{
				clXData = new CL_aldenorXData(m_csApplicationName, base.BaseName, nKennungText);
			}
			else
			{
				clXData = null;
			}
			for (int k = 0; k < clGridNet.Count_HY; k++)
			{
				for (int l = 0; l < clGridNet.Count_RX; l++)
				{
					pA = clGridNet.PunktKoordinaten(l, k);
					pB = clGridNet.PunktKoordinaten(l + 1, k + 1);
					// Each label sits at the midpoint of the cell diagonal and reads "column/row"
					// 1-based; for example cell l=0, k=2 is labelled "1/3".
					pA.X = (pA.X + pB.X) * 0.5;
					pA.Y = (pA.Y + pB.Y) * 0.5;
					csText = string.Format("{0}/{1}", l + 1, k + 1);
					CL_aldenorVDRAW.CreateMText(m_clVdDocument, pA, csText, aldenorVDraw_MTEXT_POS.M, dTextHoehe, dAngle, "", csLayer, 6, clXData);
				}
			}
		}
	}

	/// <summary>
	/// Same cell labelling as in DrawFlatGridNet, but always drawn with no text-height check and
	/// without grid lines.
	/// </summary>
	public void DrawGridNet_RasterIndizes(aldenor.GEO.aldenorGridNet clGridNet, int nKennungText, double dTextHoehe, string csLayer)
	{
		Point3D pA = new Point3D();
		Point3D pB = new Point3D();
		double dAngle;
		string csText = string.Empty;
		CL_aldenorXData clXData = null;
		pA.Z = 0.0;
		pB.Z = 0.0;
		pA = clGridNet.PunktKoordinaten(0, 0);
		pB = clGridNet.PunktKoordinaten(1, 0);
		dAngle = Math.Atan2(pB.Y - pA.Y, pB.X - pA.X);
		if (nKennungText > 0)
		{
			clXData = new CL_aldenorXData(m_csApplicationName, base.BaseName, nKennungText);
		}
		for (int i = 0; i < clGridNet.Count_HY; i++)
		{
			for (int j = 0; j < clGridNet.Count_RX; j++)
			{
				pA = clGridNet.PunktKoordinaten(j, i);
				pB = clGridNet.PunktKoordinaten(j + 1, i + 1);
				pA.X = (pA.X + pB.X) * 0.5;
				pA.Y = (pA.Y + pB.Y) * 0.5;
				csText = string.Format("{0}/{1}", j + 1, i + 1);
				CL_aldenorVDRAW.CreateMText(m_clVdDocument, pA, csText, aldenorVDraw_MTEXT_POS.M, dTextHoehe, dAngle, "", csLayer, 6, clXData);
			}
		}
	}

	/// <summary>
	/// Builds a polyface with one vertex per grid node, (Count_RX+1)*(Count_HY+1) in all, row by
	/// row. Z is interpolated from the triangulation, or NullValue where no height is found.
	/// </summary>
	public void DrawGridNet(aldenor.GEO.aldenorGridNet clGridNet)
	{
		int nTriangle = -1;
		int nDone = 0;
		int nTotal = clGridNet.Count_HY * clGridNet.Count_RX;
		int color = 7;
		Point3D pT = new Point3D();
		double dZ;
		double dPercent = 0.0;
		aldenor.VDRAW.CL_aldenorVDRAW.AddNewLayer(LayerRas, m_clVdDocument);
		m_clVdDocument.MeterProgress.start("", 100L);
		m_clVdDocument.MeterProgress.SetProgressBarPercent(dPercent);
		vdPolyface vdPolyface = new vdPolyface();
		vdPolyface.SetUnRegisterDocument(m_clVdDocument);
		vdPolyface.setDocumentDefaults();
		for (int i = 0; i <= clGridNet.Count_HY; i++)
		{
			for (int j = 0; j <= clGridNet.Count_RX; j++)
			{
				clGridNet.PunktKoordinaten(pT, j, i);
				// nTriangle is passed by ref and carried between calls as the starting triangle
				// for the next interpolation.
				if (!InterpolPktHoehe(pT, ref nTriangle))
				{
					pT.Z = clGridNet.NullValue;
				}
				// Scales Z about the bottom-left corner height. Example: corner Z 100, node Z 110,
				// ScaleZ 2 gives 100 + 10*2 = 120, before OffsetZ is added.
				if (clGridNet.ScaleZ != 1.0)
				{
					pT.Z -= clGridNet.Point_BottomLeft.Z;
					pT.Z *= clGridNet.ScaleZ;
					pT.Z += clGridNet.Point_BottomLeft.Z;
				}
				pT.Z += clGridNet.OffsetZ;
				nDone++;
				vdPolyface.VertexList.Add(new gPoint(pT.X, pT.Y, pT.Z));
			}
			// The vertex pass fills the first half of the progress bar.
			dPercent = (double)nDone * 100.0 / (double)nTotal / 2.0;
			m_clVdDocument.MeterProgress.SetProgressBarPercent(dPercent);
		}
		nDone = -1;
		nTotal = clGridNet.Count_HY * clGridNet.Count_RX;
		for (int k = 0; k < clGridNet.Count_HY; k++)
		{
			for (int l = 0; l < clGridNet.Count_RX; l++)
			{
				// Polyface vertex numbers are 1-based with a row stride of Count_RX+1. Example:
				// Count_RX=3, cell k=0, l=0 gives 1, 2, 6, 5.
				int nV1 = k * (clGridNet.Count_RX + 1) + l + 1;
				int nV2 = k * (clGridNet.Count_RX + 1) + l + 1 + 1;
				int nV3 = (k + 1) * (clGridNet.Count_RX + 1) + l + 1 + 1;
				int nV4 = (k + 1) * (clGridNet.Count_RX + 1) + l + 1;
				// The face colour comes from the mean of the four re-interpolated corner heights,
				// without scale or offset, looked up in the colour scale. Otherwise it keeps 7 or
				// the last colour found.
				if (Application.m_bShowMitFarbe)
				{
					dZ = 0.0;
					clGridNet.PunktKoordinaten(pT, l, k);
					if (!InterpolPktHoehe(pT, ref nTriangle))
					{
						pT.Z = clGridNet.NullValue;
					}
					dZ += pT.Z;
					clGridNet.PunktKoordinaten(pT, l + 1, k);
					if (!InterpolPktHoehe(pT, ref nTriangle))
					{
						pT.Z = clGridNet.NullValue;
					}
					dZ += pT.Z;
					clGridNet.PunktKoordinaten(pT, l, k + 1);
					if (!InterpolPktHoehe(pT, ref nTriangle))
					{
						pT.Z = clGridNet.NullValue;
					}
					dZ += pT.Z;
					clGridNet.PunktKoordinaten(pT, l + 1, k + 1);
					if (!InterpolPktHoehe(pT, ref nTriangle))
					{
						pT.Z = clGridNet.NullValue;
					}
					dZ += pT.Z;
					dZ *= 0.25;
					if (Application.ColorScales != null)
					{
						vdColor vdColor = new vdColor(Application.ColorScales.GetColor(dZ));
						vdColor.Palette = m_clVdDocument.Palette;
						color = vdColor.ColorIndex;
					}
				}
				nDone++;
				vdPolyface.AddFaceItem(nV1, nV2, nV3, nV4, color);
			}
			dPercent = (double)nDone * 100.0 / ((double)nTotal * 2.0);
			m_clVdDocument.MeterProgress.SetProgressBarPercent(dPercent);
		}
		Add_XData_Standard(vdPolyface, DGM_XDKZ_RAS);
		CL_aldenorVDRAW.AddToActiveLayoutEntities(m_clVdDocument, vdPolyface);
		m_clVdDocument.MeterProgress.stop();
		m_clVdDocument.Redraw(true);
	}

	/// <summary>
	/// Builds a polyface from precomputed heights, with one vertex per cell midpoint taken from
	/// vdData[column, row]. The faces join neighbouring midpoints, so there are
	/// (Count_RX-1)*(Count_HY-1) of them.
	/// </summary>
	public void DrawGridNet(aldenor.GEO.aldenorGridNet clGridNet, double[,] vdData, bool bShowMitFarbe, aldenor.DGM.CL_melbeVik_ColorScale clColorScales, string strLayerRas)
	{
		Point3D pT = new Point3D();
		int nDone = 0;
		int nTotal = 0;
		int color = 7;
		double dZ;
		double percentWorkDone = 0.0;
		aldenor.VDRAW.CL_aldenorVDRAW.AddNewLayer(strLayerRas, m_clVdDocument);
		m_clVdDocument.MeterProgress.start("", 100L);
		m_clVdDocument.MeterProgress.SetProgressBarPercent(percentWorkDone);
		vdPolyface vdPolyface = new vdPolyface();
		vdPolyface.SetUnRegisterDocument(m_clVdDocument);
		vdPolyface.setDocumentDefaults();
		// The layer created above is assigned explicitly, so the polyface lands on strLayerRas.
		vdPolyface.Layer = m_clVdDocument.Layers.FindName(strLayerRas);
		nDone = -1;
		nTotal = clGridNet.Count_HY * clGridNet.Count_RX;
		for (int i = 0; i < clGridNet.Count_HY; i++)
		{
			for (int j = 0; j < clGridNet.Count_RX; j++)
			{
				clGridNet.MidPoint(pT, j, i);
				pT.Z = vdData[j, i];
				if (clGridNet.ScaleZ != 1.0)
				{
					pT.Z -= clGridNet.Point_BottomLeft.Z;
					pT.Z *= clGridNet.ScaleZ;
					pT.Z += clGridNet.Point_BottomLeft.Z;
				}
				pT.Z += clGridNet.OffsetZ;
				nDone++;
				vdPolyface.VertexList.Add(new gPoint(pT.X, pT.Y, pT.Z));
			}
			percentWorkDone = (double)nDone * 100.0 / (double)nTotal / 2.0;
			m_clVdDocument.MeterProgress.SetProgressBarPercent(percentWorkDone);
		}
		nDone = -1;
		nTotal = clGridNet.Count_HY * clGridNet.Count_RX;
		for (int k = 0; k < clGridNet.Count_HY - 1; k++)
		{
			for (int l = 0; l < clGridNet.Count_RX - 1; l++)
			{
				// The row stride is Count_RX because there is one vertex per cell. Example:
				// Count_RX=3, k=0, l=0 gives 1, 2, 5, 4.
				int nV1 = k * clGridNet.Count_RX + l + 1;
				int nV2 = k * clGridNet.Count_RX + l + 1 + 1;
				int nV3 = (k + 1) * clGridNet.Count_RX + l + 1 + 1;
				int nV4 = (k + 1) * clGridNet.Count_RX + l + 1;
				// The colour index comes from the mean of the four raw vdData values, before
				// scaling and offset, and is used only when colouring is on and a scale is given.
				if (bShowMitFarbe && clColorScales != null)
				{
					dZ = 0.0;
					dZ += vdData[l, k];
					dZ += vdData[l + 1, k];
					dZ += vdData[l, k + 1];
					dZ += vdData[l + 1, k + 1];
					dZ *= 0.25;
					color = clColorScales.GetColorIndex(dZ);
				}
				nDone++;
				vdPolyface.AddFaceItem(nV1, nV2, nV3, nV4, color);
			}
			// Adding nTotal maps the face pass onto the second half of the progress bar.
			percentWorkDone = (double)(nTotal + nDone) * 100.0 / (double)nTotal / 2.0;
			m_clVdDocument.MeterProgress.SetProgressBarPercent(percentWorkDone);
		}
		Add_XData_Standard(vdPolyface, DGM_XDKZ_RAS);
		CL_aldenorVDRAW.AddToActiveLayoutEntities(m_clVdDocument, vdPolyface);
		m_clVdDocument.MeterProgress.stop();
		m_clVdDocument.Redraw(true);
	}

	/// <summary>
	/// Same midpoint geometry as the vdData overload of DrawGridNet. Faces get colour -1 and the
	/// polyface receives an elevation gradient built from the colour scale instead of per-face
	/// colours.
	/// </summary>
	public void DrawColoredGridNet(aldenor.GEO.aldenorGridNet clGridNet, double[,] vdData, aldenor.DGM.CL_melbeVik_ColorScale clColorScales, string strLayerRas)
	{
		Point3D pT = new Point3D();
		int nDone = 0;
		int nTotal = 0;
		int color = 7;
		double percentWorkDone = 0.0;
		aldenor.VDRAW.CL_aldenorVDRAW.AddNewLayer(strLayerRas, m_clVdDocument);
		m_clVdDocument.MeterProgress.start("", 100L);
		m_clVdDocument.MeterProgress.SetProgressBarPercent(percentWorkDone);
		vdPolyface vdPolyface = new vdPolyface();
		vdPolyface.SetUnRegisterDocument(m_clVdDocument);
		vdPolyface.setDocumentDefaults();
		vdPolyface.Layer = m_clVdDocument.Layers.FindName(strLayerRas);
		nDone = -1;
		nTotal = clGridNet.Count_HY * clGridNet.Count_RX;
		for (int i = 0; i < clGridNet.Count_HY; i++)
		{
			for (int j = 0; j < clGridNet.Count_RX; j++)
			{
				clGridNet.MidPoint(pT, j, i);
				pT.Z = vdData[j, i];
				if (clGridNet.ScaleZ != 1.0)
				{
					pT.Z -= clGridNet.Point_BottomLeft.Z;
					pT.Z *= clGridNet.ScaleZ;
					pT.Z += clGridNet.Point_BottomLeft.Z;
				}
				pT.Z += clGridNet.OffsetZ;
				nDone++;
				vdPolyface.VertexList.Add(new gPoint(pT.X, pT.Y, pT.Z));
			}
			percentWorkDone = (double)nDone * 100.0 / (double)nTotal / 2.0;
			m_clVdDocument.MeterProgress.SetProgressBarPercent(percentWorkDone);
		}
		nDone = -1;
		nTotal = clGridNet.Count_HY * clGridNet.Count_RX;
		for (int k = 0; k < clGridNet.Count_HY - 1; k++)
		{
			for (int l = 0; l < clGridNet.Count_RX - 1; l++)
			{
				int nV1 = k * clGridNet.Count_RX + l + 1;
				int nV2 = k * clGridNet.Count_RX + l + 1 + 1;
				int nV4 = (k + 1) * clGridNet.Count_RX + l + 1;
				int nV3 = (k + 1) * clGridNet.Count_RX + l + 1 + 1;
				nDone++;
				vdPolyface.AddFaceItem(nV1, nV2, nV3, nV4, -1);
			}
			percentWorkDone = (double)(nTotal + nDone) * 100.0 / (double)nTotal / 2.0;
			m_clVdDocument.MeterProgress.SetProgressBarPercent(percentWorkDone);
		}
		vdPolyface.PenColor.ColorIndex = (short)color;
		ElevatedGradientColors elevatedGradientColors = new ElevatedGradientColors();
		// Each scale entry registers its Value as an elevation and binds its system colour to it.
		for (int m = 0; m < clColorScales.Count; m++)
		{
			elevatedGradientColors.Elevations.Add(clColorScales[m].Value);
			elevatedGradientColors.SetAt(clColorScales[m].Value, clColorScales[m].Color.SysColor);
		}
		vdPolyface.GradientColors = elevatedGradientColors;
		Add_XData_Standard(vdPolyface, DGM_XDKZ_RAS);
		CL_aldenorVDRAW.AddToActiveLayoutEntities(m_clVdDocument, vdPolyface);
		m_clVdDocument.MeterProgress.stop();
		m_clVdDocument.Redraw(true);
	}


	#endregion
}
