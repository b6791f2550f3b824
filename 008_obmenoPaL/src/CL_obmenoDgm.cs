/*
 * Builds a terrain model from the points and polylines that carry a given model key. It
 * triangulates the model, can save it to a file and records its midpoint. The model is then shown
 * either as one symbol at that midpoint or as a drawn triangle net. CL_obmenoDgm holds one model's
 * midpoint and attributes, including the drawing handle that later calls use to find, move or
 * delete the figure drawn before. CL_obmenoDgmContainer keys the models by integer, hands out new
 * keys from a running maximum and removes a model together with its key in every point and line.
 * When it draws all models, it drops those with a NaN midpoint or fewer than three assigned points
 * and then throws an exception that lists them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using VectorDraw.Geometry;
using VectorDraw.Serialize;
using VectorDraw.Actions;
using VectorDraw.Generics;
using VectorDraw.Entities;
using VectorDraw.Render;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Professional.vdViews;

using aldenor.VDRAW;
using aldenor.DGM_VD;
using aldenor.GEO;

using aldenor.DGM;
using obmeno.Util;

namespace obmeno.PaL
{
	[Serializable]
	public class CL_obmenoDgm
	{
		#region Constructors
		/// <summary>
		/// NaN in every coordinate marks a model whose midpoint is not known yet. The container's
		/// Draw and DrawAsNet skip and drop such entries, and only CreateDgm, when it has more than
		/// two points, replaces the value.
		/// </summary>
		public CL_obmenoDgm()
		{
			obmenoPoint = new Point3D(double.NaN, double.NaN, double.NaN);
			Attributes = new CL_PaL_BaseAttributes();
			Attributes.obmenoXDataID = eOBMENO_XDataID.DGM;
		}
		/// <summary>
		/// Same start state as the default constructor, with the name used as both layer name and
		/// description; CreateDgm later uses the description as the file name when it saves.
		/// </summary>
		public CL_obmenoDgm(string csName)
		{
			obmenoPoint = new Point3D(double.NaN, double.NaN, double.NaN);
			Attributes = new CL_PaL_BaseAttributes();
			Attributes.Layername = csName;
			Attributes.Description = csName;
			Attributes.obmenoXDataID = eOBMENO_XDataID.DGM;
		}
		#endregion Constructors

		#region Public Properties
		public Point3D obmenoPoint { get; set; }
		public CL_PaL_BaseAttributes Attributes { get; set; }
		#endregion Public Properties



		/// <summary>
		/// Sums what the point container and the line container each report for the key; CreateDgm
		/// compares this total against 3 before it builds anything.
		/// </summary>
		public int CountDgmPoints(CL_obmenoPointContainer clPointsContainer, CL_obmenoLineContainer clLinesContainer, int nDgmKey)
		{
			int nAnzahlPunkte = 0;

			nAnzahlPunkte += clPointsContainer.CountDgmPoints(nDgmKey);
			nAnzahlPunkte += clLinesContainer.CountDgmPoints(nDgmKey);

			return nAnzahlPunkte;
		}

		/// <summary>
		/// Returns null when fewer than 3 points are assigned, when the identical-point check
		/// fails, or when PrepareData fails. If fewer than 3 points remain after duplicates are
		/// removed, the model is returned untriangulated and obmenoPoint keeps its previous
		/// value.
		/// </summary>
		public CL_dorvoVioRAW CreateDgm(vdDocument clVdDocument, CL_melbeVik_App clDgmApp, CL_obmenoPointContainer clPointsContainer, CL_obmenoLineContainer clLinesContainer, int nDgmKey, string csDgmPath)
		{
			CL_dorvoVioRAW obmenoDgmVD;

			// Check, ob mindestens 3 Punkte in den Polylines und Datenpunkten vorhanden sind
			if (CountDgmPoints(clPointsContainer, clLinesContainer, nDgmKey) < 3)
			{
				return null;
			}

			obmenoDgmVD = new CL_dorvoVioRAW(clDgmApp, clVdDocument);

			int ptIndex2 = -1;
			// Only points whose key list contains nDgmKey go into the model, and each coordinate
			// carries its point number along.
			foreach(KeyValuePair<int, CL_obmenoPoint> curPtEntry in clPointsContainer.PointEntries)
				{

					if (curPtEntry.Value.KeysOfDedicatedDgms.Contains(nDgmKey))
					{
						obmenoDgmVD.Punkte.AddNewPunkt(curPtEntry.Value.obmenoPoint, curPtEntry.Value.Attributes.PointNo, out ptIndex2 );
					}
				}

				// Identical points within the application's capture radius are checked before
				// duplicates are deleted; a failed check ends the build with null, and nothing is
				// saved.
				if(!obmenoDgmVD.CheckIdentPkt(obmenoDgmVD.Application.m_dPktFangRadius))
				{
					return null;
				}

				obmenoDgmVD.DelDoppeltePunkte();

				// Assigned polylines are loaded after the duplicate deletion, so that call does
				// not see them.
				foreach (KeyValuePair<int, CL_obmenoLine> curLineEntry in clLinesContainer.LineEntries)
				{

					if (curLineEntry.Value.KeysOfDedicatedDgms.Contains(nDgmKey))
					{

						obmenoDgmVD.PolygonLaden(curLineEntry.Value.Polyline);
					}
				}

				// A midpoint left at NaN by skipping this block makes the container's Draw and
				// DrawAsNet drop this model.
				if (obmenoDgmVD.Punkte.Count > 2)
				{
					// Dateninit
					if (!obmenoDgmVD.PrepareData(false))
						return (null);
					// Daten triangulieren, so sind auch Polygoninformationen erhalten
					obmenoDgmVD.DoTriangulation(false);

					// A blank path skips saving; otherwise the file name is the path joined with
					// Description, e.g. path dgm with description Site gives dgm\Site.
					if (!(string.IsNullOrWhiteSpace(csDgmPath)))
					{
						obmenoDgmVD.FileName_Pkt = Path.Combine(csDgmPath, this.Attributes.Description);
						obmenoDgmVD.SaveDgmToFile();
					}

					// The midpoint of the final point set becomes the position where Draw places
					// this model's symbol.
					this.obmenoPoint = obmenoDgmVD.Punkte.MidPoint();
				}
				return obmenoDgmVD;
		}


		/// <summary>
		/// Keeps one figure per model by reusing or replacing the figure behind
		/// Attributes.m_VdHandle; with no handle, a new symbol is drawn.
		/// </summary>
		public void Draw(vdDocument clVdDocument, CL_obmenoPointSymbolCollection clPointSymbolCollection, string csApplicationName, string csTheme)
		{
			// bNew is cleared when the handle refers to a block reference, which is then moved in
			// place; otherwise a new symbol is drawn and the handle is replaced by the new one.
			bool bNew = true;
			if (Attributes.m_VdHandle != null)
			{
				if (CL_aldenorVDRAW.IsBlockRefObject(clVdDocument, Attributes.m_VdHandle))
				{
					vdInsert vdIns = (vdInsert)clVdDocument.FindFromHandle(Attributes.m_VdHandle, typeof(vdInsert));
					vdIns.InsertionPoint.SetValue(this.obmenoPoint.X, this.obmenoPoint.Y, this.obmenoPoint.Z);
					vdIns.Update();
					vdIns.Invalidate();
					bNew = false;
				}
				else
				{
					// Any other figure type is marked deleted and refreshed before a new symbol
					// takes its place; a handle that no longer resolves to a figure is simply
					// replaced.
					vdFigure clVdFigure = (vdFigure)clVdDocument.FindFromHandle(Attributes.m_VdHandle, typeof(vdFigure));
					if (clVdFigure != null)
					{
						clVdFigure.Deleted = true;
						clVdFigure.Update();
						clVdFigure.Invalidate();
					}
				}
			}

			if (bNew)
			{
				// The returned handle is stored so that the next Draw, CreateAndDrawNet or
				// container Remove can find this figure again.
				Attributes.m_VdHandle = clPointSymbolCollection.Draw(
					clVdDocument, 
					this.obmenoPoint, 
					Attributes.Code, 
					Attributes.Description, 
					Attributes.Layername, 
					csApplicationName, 
					csTheme,
					eOBMENO_XDataID.DGM);
			}
		}


		/// <summary>
		/// Transparency applied to both the application and the model in CreateAndDrawNet; because
		/// it is static, a change affects every model drawn afterwards.
		/// </summary>
		public static byte DefaultAlphaBlending = 100;

		/// <summary>
		/// Builds with a fresh application object and an empty path, so nothing is saved to file
		/// and the plot settings are those of the new application.
		/// </summary>
		public void DrawAsNet(vdDocument clVdDocument, CL_obmenoPointsAndLines clPaL, int nDGMKey)
		{
			CreateAndDrawNet(clVdDocument, clPaL.Points, clPaL.Lines, new CL_melbeVik_App(), nDGMKey, string.Empty);
		}

		public CL_dorvoVioRAW CreateAndDrawNet(vdDocument clVdDocument, CL_obmenoPointContainer clPointsContainer, CL_obmenoLineContainer clLinesContainer, CL_melbeVik_App clDgmApp, int nDgmKey, string csDgmPath)
		{
			// The figure from an earlier draw is deleted first, even when the rebuild below then
			// returns null.
			if (this.Attributes.m_VdHandle != null)
			{
				vdFigure clVdFigure = (vdFigure)clVdDocument.FindFromHandle(this.Attributes.m_VdHandle, typeof(vdFigure));
				if (clVdFigure != null)
				{
					clVdFigure.Deleted = true;
					clVdFigure.Invalidate();
					clVdFigure.Update();
					clVdDocument.Redraw(true);
				}
			}

			CL_dorvoVioRAW obmenoDgmVD = this.CreateDgm(clVdDocument, clDgmApp, clPointsContainer, clLinesContainer, nDgmKey, csDgmPath);

			if (obmenoDgmVD == null)
			{
				return obmenoDgmVD;
			}

			// Plot settings are saved before they are changed for this net and restored right
			// after Draw, so the passed application keeps its own settings for later drawing.
			clDgmApp.SaveCurrentPlotParameter();
			
			clDgmApp.m_bShowNetz = true;
			// Border and break-line display follow the model: the border shows only when Rand
			// exists, and break lines only when there is at least one.
			clDgmApp.m_bShowMitRnd = (obmenoDgmVD.Rand != null);
			clDgmApp.m_bShowMitBrk = !(obmenoDgmVD.Bruchkanten.Count == 0);
			clDgmApp.m_bShowMitFarbe = false;
			clDgmApp.m_sDgmAlphaBlending = DefaultAlphaBlending;
			obmenoDgmVD.CurrentAlphaBlending = DefaultAlphaBlending;

			// An empty layer name keeps the application's own layer prefixes for the net and its
			// border.
			if (!(string.IsNullOrEmpty(this.Attributes.Layername)))
			{
				clDgmApp.PraefixLayerDGM = this.Attributes.Layername;
				clDgmApp.PraefixLayerRND = this.Attributes.Layername;
			}

			obmenoDgmVD.Draw();
			clDgmApp.RestoreSavedPlotParameter();

			return obmenoDgmVD;
		}
	}


	[Serializable]
	public class CL_obmenoDgmContainer
	{
		/// <summary>
		/// Highest key handed out so far. NewKey increments it before returning, so a fresh
		/// container gives 1, then 2; setting MaxKey below an existing key lets NewKey return a key
		/// already in use.
		/// </summary>
		private int m_nMaxKey = 0;
		private SerializableDictionary<int, CL_obmenoDgm> m_DGMsContainer = new SerializableDictionary<int, CL_obmenoDgm>();

		#region Constructors
		public CL_obmenoDgmContainer()
		{ }
		#endregion Constructors

		#region Public Properties
		public SerializableDictionary<int, CL_obmenoDgm> DgmEntries { get { return m_DGMsContainer; } set { m_DGMsContainer = value; } }
		public int MaxKey { get { return this.m_nMaxKey; } set { this.m_nMaxKey = value; } }
		public int NewKey { get { return ++m_nMaxKey; } }
		#endregion Public Properties

		#region Request Parameters
		/// <summary>
		/// Linear scan by key; returns null for an absent key instead of throwing as the dictionary
		/// indexer would.
		/// </summary>
		public CL_obmenoDgm GetValue(int nKey)
		{
			foreach (KeyValuePair<int, CL_obmenoDgm> curEntry in m_DGMsContainer)
			{
				if (curEntry.Key.Equals(nKey))
				{
					return curEntry.Value;
				}
			}
			return null;
		}
		public CL_obmenoDgm GetValue(vdHandle _VdHandle)
		{
			foreach (KeyValuePair<int, CL_obmenoDgm> curEntry in m_DGMsContainer)
			{
				if (curEntry.Value.Attributes.m_VdHandle == _VdHandle)
				{
					return curEntry.Value;
				}
			}
			return null;
		}
		/// <summary>
		/// Returns -1 when no model holds the handle; handles are compared with ==.
		/// </summary>
		public int GetKey(vdHandle _VdHandle)
		{
			foreach(KeyValuePair<int, CL_obmenoDgm> curEntry in m_DGMsContainer)
			{
				if (curEntry.Value.Attributes.m_VdHandle == _VdHandle)
				{
					return curEntry.Key;
				}
			}
			return -1;
		}
		#endregion Request Parameters



		#region ChangeParameters
		/// <summary>
		/// Adds or overwrites without touching MaxKey, so a key set here above MaxKey can later be
		/// returned again by NewKey.
		/// </summary>
		public void SetValue(int nKey, CL_obmenoDgm clDgmEntry)
		{
			m_DGMsContainer[nKey] = clDgmEntry;
		}
		#endregion ChangeParameters



		/// <summary>
		/// Unlinks the model everywhere before dropping it. The key is taken out of every point and
		/// line, the drawn figure is marked deleted and the handle cleared, and the result is that
		/// of the dictionary's Remove.
		/// </summary>
		private bool Remove(KeyValuePair<int, CL_obmenoDgm> clDgmEntry, vdDocument VdDocument, CL_obmenoPointContainer clPointsContainer, CL_obmenoLineContainer clLinesContainer)
		{
			foreach(int ptKey in clPointsContainer.PointEntries.Keys)
			{
				CL_obmenoPoint clPoint = clPointsContainer.GetValue(ptKey);
				if (clPoint.KeysOfDedicatedDgms.Contains(clDgmEntry.Key))
				{
					clPoint.KeysOfDedicatedDgms.Remove(clDgmEntry.Key);
				}
			}

			foreach(int lineKey in clLinesContainer.LineEntries.Keys)
			{
				CL_obmenoLine clLine = clLinesContainer.GetValue(lineKey);
				if (clLine.KeysOfDedicatedDgms.Contains(clDgmEntry.Key))
				{
					clLine.KeysOfDedicatedDgms.Remove(clDgmEntry.Key);
				}
			}

			if (clDgmEntry.Value.Attributes.m_VdHandle != null)
			{
				vdFigure clVdFigure = (vdFigure)VdDocument.FindFromHandle(clDgmEntry.Value.Attributes.m_VdHandle, typeof(vdFigure));

				if (clVdFigure != null)
				{
					clVdFigure.Deleted = true;
					clVdFigure.Invalidate();
					clVdFigure.Update();
					VdDocument.Redraw(true);
				}

				clDgmEntry.Value.Attributes.m_VdHandle = null;
			}
			return m_DGMsContainer.Remove(clDgmEntry.Key);

		}

		public bool Remove(vdHandle _VdHandle, vdDocument VdDocument, CL_obmenoPointContainer clPointsContainer, CL_obmenoLineContainer clLinesContainer)
		{
			foreach (KeyValuePair<int, CL_obmenoDgm> curEntry in m_DGMsContainer)
			{
				if (curEntry.Value.Attributes.m_VdHandle == _VdHandle)
				{
					// Returns straight after the removal, so the enumeration never continues over
					// the changed dictionary.
					return Remove(curEntry, VdDocument, clPointsContainer, clLinesContainer);
				}
			}
			return false;
		}
		/// <summary>
		/// Matches by reference, so a copy of a stored model is not found and false is returned.
		/// </summary>
		public bool Remove(CL_obmenoDgm clObmenoDgm, vdDocument VdDocument, CL_obmenoPointContainer clPointsContainer, CL_obmenoLineContainer clLinesContainer)
		{
			foreach (KeyValuePair<int, CL_obmenoDgm> curEntry in m_DGMsContainer)
			{
				if ((ReferenceEquals(curEntry.Value, clObmenoDgm)))
				{
					return Remove(curEntry, VdDocument, clPointsContainer, clLinesContainer);
				}
			}
			return false;
		}

		/// <summary>
		/// Each model with a midpoint and at least three assigned points is drawn as a symbol. The
		/// rest are collected, removed from the container after the loop and reported in one
		/// exception, so a caller that catches it finds those entries already gone.
		/// </summary>
		public void Draw(vdDocument clVdDocument, CL_obmenoPointSymbolCollection clPointSymbolCollection, string csApplicationName, string csTheme, CL_obmenoPointsAndLines all)
		{
			Dictionary<int, string> dnotDraw = new Dictionary<int, string>();
			int nPointCount = 0;
			foreach(int curKey in m_DGMsContainer.Keys)
			{
				nPointCount = all.CountDgmPoints(curKey);
				CL_obmenoDgm clObmenoDGM = GetValue(curKey);
				if (Double.IsNaN(clObmenoDGM.obmenoPoint.X) ||
					Double.IsNaN(clObmenoDGM.obmenoPoint.Y) ||
					Double.IsNaN(clObmenoDGM.obmenoPoint.Z) ||
					nPointCount < 3)
				{
					dnotDraw.Add(curKey, clObmenoDGM.Attributes.Description);
				}
				else
				{
					clObmenoDGM.Draw(clVdDocument, clPointSymbolCollection, csApplicationName, csTheme);
				}
			}

			// Removal happens here rather than inside the first loop, which enumerates the same
			// dictionary.
			if (dnotDraw.Count > 0)
			{
				String csErrMsg = "The following Dgms could not be drawn:\r\n";

				foreach(KeyValuePair<int, string> curEntry in dnotDraw)
				{
					this.DgmEntries.Remove(curEntry.Key);
					csErrMsg += "key: " + curEntry.Key.ToString() + "; Description: " + curEntry.Value + "\r\n";
				}
				csErrMsg += "due to not enough definig points/lines.";
				throw new Exception(csErrMsg);
			}
		}

		/// <summary>
		/// Same selection and removal as Draw, but each remaining model is rebuilt and drawn as a
		/// triangle net, which also resets its midpoint from the rebuilt point set.
		/// </summary>
		public void DrawAsNet(vdDocument clVdDocument, CL_obmenoPointsAndLines clPaL)
		{
			Dictionary<int, string> dnotDraw = new Dictionary<int, string>();
			int nPointCount = 0;
			foreach (int curKey in m_DGMsContainer.Keys)
			{
				nPointCount = clPaL.CountDgmPoints(curKey);
				CL_obmenoDgm clObmenoDGM = GetValue(curKey);
				if (Double.IsNaN(clObmenoDGM.obmenoPoint.X) ||
					Double.IsNaN(clObmenoDGM.obmenoPoint.Y) ||
					Double.IsNaN(clObmenoDGM.obmenoPoint.Z) ||
					nPointCount < 3)
				{
					dnotDraw.Add(curKey, clObmenoDGM.Attributes.Description);
				}
				else
				{
					clObmenoDGM.DrawAsNet(clVdDocument, clPaL, curKey);
				}
			}

			if (dnotDraw.Count > 0)
			{
				String csErrMsg = "The following Dgms could not be drawn:\r\n";

				foreach (KeyValuePair<int, string> curEntry in dnotDraw)
				{
					this.DgmEntries.Remove(curEntry.Key);
					csErrMsg += "key: " + curEntry.Key.ToString() + "; Description: " + curEntry.Value + "\r\n";
				}
				csErrMsg += "due to not enough definig points/lines.";
				throw new Exception(csErrMsg);
			}
		}

	}


}
