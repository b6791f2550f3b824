using System;
using System.Globalization;
using VectorDraw.Professional.Constants;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;
using aldenor.VDRAW;
using aldenor.GEO;

namespace aldenor.Achse
{
	/// <summary>
	/// Höhenprofil als X-Y-Diagramm aus zwei Achsen: AxisXR (horizontal, Rechtswert) und AxisYH (vertikal, Hochwert).
	/// Bei Ausrichtung Hochwert trägt AxisXR die Station und AxisYH die Höhe (bzw. Neigung), sonst umgekehrt.
	/// Alle Elemente eines Diagramms liegen in der Gruppe "ALDENOR_DIAGRAMM&lt;Id&gt;" (siehe aldenorAchse.AddEntityToGroup).
	/// </summary>
	public class aldenorDiagramm
	{
		private aldenorAchse		m_clAxisXR;
		private aldenorAchse		m_clAxisYH;
		private eAchsAusrichtung	m_eAusrichtung;

		public aldenorDiagramm(eAchsTyp eTypXR, eAchsTyp eTypYH)
		{
			m_clAxisXR = new aldenorAchse(eTypXR, eAchsRichtung.Horizontal);
			m_clAxisYH = new aldenorAchse(eTypYH, eAchsRichtung.Vertikal);
			m_eAusrichtung = eAchsAusrichtung.Hochwert;
			m_clAxisXR.AchsAusrichtung = m_eAusrichtung;
			m_clAxisYH.AchsAusrichtung = m_eAusrichtung;
		} // aldenorDiagramm

		public aldenorAchse AxisXR
		{
			get { return m_clAxisXR;}
		}

		public aldenorAchse AxisYH
		{
			get { return m_clAxisYH;}
		}

		public eAchsAusrichtung Ausrichtung
		{
			get { return m_eAusrichtung;}
		}

		public Point3D BasePoint
		{
			get { return m_clAxisXR.BasePoint;}
		}

		public void SetApplikation(string szAppl, int nId, int nAppXED, int nAppKennung)
		{
			m_clAxisXR.SetApplikation(szAppl, nId, nAppXED, nAppKennung);
			m_clAxisYH.SetApplikation(szAppl, nId, nAppXED, nAppKennung);
		} // SetApplikation

		/// <summary>
		/// Vergibt die kleinste Id, zu der es noch keine Diagrammgruppe im Dokument gibt.
		/// </summary>
		public void SetNewId(vdDocument clVdDocument)
		{
			int nId = 0;
			while(CL_aldenorVDRAW.ExistGroup(clVdDocument, GroupName(nId)))
			{
				nId++;
			}
			m_clAxisXR.m_nId = nId;
			m_clAxisYH.m_nId = nId;
		} // SetNewId

		public void SetLayer(string szLayer)
		{
			m_clAxisXR.Layer = szLayer;
			m_clAxisYH.Layer = szLayer;
		}

		public void SetFarbe(int nFarbe)
		{
			m_clAxisXR.Farbe = nFarbe;
			m_clAxisYH.Farbe = nFarbe;
		}

		/// <summary>
		/// Gittertyp beider Achsen (aldenorAchse.ALDENOR_DIAGRAMM_GRID_*).
		/// </summary>
		public void SetGrid(int nGridTyp)
		{
			m_clAxisXR.m_nGridTyp = nGridTyp;
			m_clAxisYH.m_nGridTyp = nGridTyp;
		}

		/// <summary>
		/// Setzt den Basispunkt beider Achsen. Der erste Basispunkt wird als Original in den XData gespeichert;
		/// bei einem aus der Zeichnung gelesenen Diagramm bleibt das Original erhalten.
		/// </summary>
		public void SetBasePoint(Point3D clBasePoint)
		{
			foreach(aldenorAchse clAchse in new[] { m_clAxisXR, m_clAxisYH })
			{
				clAchse.BasePoint = clBasePoint;
				if(!clAchse.OldBasePoint)
				{
					clAchse.BasePointOrg = clBasePoint;
				}
			}
		} // SetBasePoint

		public void Prepare()
		{
			m_clAxisXR.Prepare();
			m_clAxisYH.Prepare();
		}

		/// <summary>
		/// Achsentyp einer Figur, die zu einer Achse dieser Applikation gehört, sonst Unknown.
		/// </summary>
		public eAchsTyp GetExtDataTyp(vdFigure vdObj)
		{
			aldenorAchse clAchse = new aldenorAchse(eAchsTyp.Value, eAchsRichtung.Unknown);
			clAchse.Applikation = m_clAxisXR.Applikation;
			if(!clAchse.GetExtData(vdObj))
			{
				return eAchsTyp.Unknown;
			}
			return clAchse.Typ;
		} // GetExtDataTyp

		/// <summary>
		/// Liest die Achse der gepickten Figur (je nach Richtung als AxisXR oder AxisYH) und mit bBeideAchsen
		/// auch die andere Achse aus derselben Diagrammgruppe.
		/// </summary>
		public bool GetExtData(vdDocument clVdDocument, vdFigure vdObj, bool bBeideAchsen)
		{
			aldenorAchse clAchse = iReadAchse(vdObj);
			if(clAchse == null)
			{
				return false;
			}
			iSetAchse(clAchse);
			m_eAusrichtung = clAchse.AchsAusrichtung;

			if(bBeideAchsen)
			{
				vdGroup clGroup = CL_aldenorVDRAW.GetGroup(clVdDocument, GroupName(clAchse.m_nId));
				if(clGroup != null)
				{
					foreach(vdFigure clFigure in clGroup.Items)
					{
						aldenorAchse clAndere = iReadAchse(clFigure);
						if(clAndere != null && clAndere.Richtung != clAchse.Richtung && clAndere.m_nId == clAchse.m_nId)
						{
							iSetAchse(clAndere);
							break;
						}
					}
				}
			}
			return true;
		} // GetExtData

		private aldenorAchse iReadAchse(vdFigure vdObj)
		{
			aldenorAchse clAchse = new aldenorAchse(eAchsTyp.Value, eAchsRichtung.Unknown);
			clAchse.Applikation = m_clAxisXR.Applikation;
			if(!clAchse.GetExtData(vdObj))
			{
				return null;
			}
			// der gelesene Basispunkt ist das Original aus den XData
			clAchse.BasePointOrg = clAchse.BasePoint;
			clAchse.OldBasePoint = true;
			return clAchse;
		}

		private void iSetAchse(aldenorAchse clAchse)
		{
			if(clAchse.Richtung == eAchsRichtung.Vertikal)
			{
				m_clAxisYH = clAchse;
			}
			else
			{
				m_clAxisXR = clAchse;
			}
		}

		private static string GroupName(int nId)
		{
			return $"ALDENOR_DIAGRAMM{nId}";
		}

		/// <summary>
		/// Löscht die Elemente des Diagramms (Gruppe der Id). Bei bOperationMoveCopy bleiben die Elemente in der
		/// Zeichnung (sie werden verschoben/kopiert); mit bAndTag wird auch die Gruppe selbst entfernt.
		/// </summary>
		public bool Delete(vdDocument clVdDocument, bool bOperationMoveCopy, bool bAndTag)
		{
			vdGroup clGroup = CL_aldenorVDRAW.GetGroup(clVdDocument, GroupName(m_clAxisXR.m_nId));
			if(clGroup == null)
			{
				return false;
			}
			if(!bOperationMoveCopy)
			{
				foreach(vdFigure clFigure in clGroup.Items)
				{
					clFigure.Deleted = true;
				}
			}
			if(bAndTag)
			{
				clVdDocument.Groups.RemoveItem(clGroup);
			}
			return true;
		} // Delete

		/// <summary>
		/// Zoomt auf das Diagramm einschließlich Beschriftung und Horizonten.
		/// </summary>
		public void Zoom(vdDocument clVdDocument)
		{
			Prepare();
			double dRand = m_clAxisXR.TextHeight * 30.0;
			Point3D clP1 = new Point3D(BasePoint.X - dRand, BasePoint.Y - dRand, 0.0);
			Point3D clP2 = new Point3D(BasePoint.X + m_clAxisXR.GesamtLaengePlt + dRand, BasePoint.Y + m_clAxisYH.GesamtLaengePlt + dRand, 0.0);
			CL_aldenorVDRAW.ZoomWindow(clVdDocument, clP1, clP2);
		} // Zoom

		/// <summary>
		/// Zeichnet beide Achsen, die Punktnummern (oben über dem Diagramm oder in einem Band von 12 Texthöhen
		/// darunter), nAnzHorizonte Bänder von je 8 Texthöhen für die Werte und das Gitter.
		/// dOffset ist die Station, die als Null beschriftet wird.
		/// </summary>
		public void DrawProfil(vdDocument clVdDocument, CL_aldenorProfilePoly clSpur, int nAnzHorizonte,
							   bool bMitPunktnr, bool bPunktnrOben, double dOffset)
		{
			Prepare();
			m_clAxisXR.m_liGrid.Clear();
			m_clAxisYH.m_liGrid.Clear();

			m_clAxisXR.Draw(clVdDocument, dOffset);
			m_clAxisYH.Draw(clVdDocument);

			double dTextHoehe = m_clAxisXR.TextHeight;
			double dY = BasePoint.Y;
			if(bMitPunktnr)
			{
				if(bPunktnrOben)
				{
					m_clAxisXR.DrawPunktNr(clVdDocument, clSpur, BasePoint.Y + m_clAxisYH.GesamtLaengePlt, 0.0, true);
				}
				else
				{
					dY -= dTextHoehe * 12.0;
					m_clAxisXR.DrawPunktNr(clVdDocument, clSpur, dY, dTextHoehe * 12.0, false);
				}
			}
			for(int i = 0; i < nAnzHorizonte; i++)
			{
				dY -= dTextHoehe * 8.0;
				m_clAxisXR.DrawHorizont(clVdDocument, new Point3D(BasePoint.X, dY, 0.0), dTextHoehe * 8.0,
										i == 0 ? m_clAxisYH.Legende : string.Empty);
			}

			Point3D clMaxPoint = new Point3D(BasePoint.X + m_clAxisXR.GesamtLaengePlt, BasePoint.Y + m_clAxisYH.GesamtLaengePlt, 0.0);
			m_clAxisXR.DrawGrid(clVdDocument, clMaxPoint, m_clAxisYH.m_liGrid);
			m_clAxisYH.DrawGrid(clVdDocument, clMaxPoint, m_clAxisXR.m_liGrid);
		} // DrawProfil

		/// <summary>
		/// Zeichnet die interpolierten Höhen des Schnitts als Linie(n) im Diagramm; Punkte mit der Höhe
		/// dNotInterpoliert unterbrechen die Linie.
		/// </summary>
		public void DrawLine(vdDocument clVdDocument, CL_aldenorProfilePoly clSpur, double dNotInterpoliert,
							 int nFarbe, double dBreite, string szLayer)
		{
			PolyLine3D clPoly = new PolyLine3D();
			for(int i = 0; i < clSpur.Count; i++)
			{
				if(clSpur[i].m_dZinterpoliert == dNotInterpoliert)
				{
					iDrawPoly(clVdDocument, clPoly, nFarbe, dBreite, szLayer);
					clPoly = new PolyLine3D();
					continue;
				}
				clPoly.Add(DiagrammPunkt(clSpur.SchnittLaengeBis(i), clSpur[i].m_dZinterpoliert));
			}
			iDrawPoly(clVdDocument, clPoly, nFarbe, dBreite, szLayer);
		} // DrawLine

		/// <summary>
		/// Zeichnet die Neigung in Prozent je Abschnitt als Stufenlinie (wie CL_aldenorProfilePoly.ExtremaNeigung).
		/// </summary>
		public void DrawLineNeigung(vdDocument clVdDocument, CL_aldenorProfilePoly clSpur, double dNotInterpoliert,
									int nFarbe, double dBreite, string szLayer)
		{
			PolyLine3D clPoly = new PolyLine3D();
			for(int i = 0; i < clSpur.Count - 1; i++)
			{
				double dDist = clSpur[i].m_clPoint.Distance2D(clSpur[i + 1].m_clPoint);
				if(clSpur[i].m_dZinterpoliert == dNotInterpoliert || clSpur[i + 1].m_dZinterpoliert == dNotInterpoliert || dDist <= 0.0)
				{
					iDrawPoly(clVdDocument, clPoly, nFarbe, dBreite, szLayer);
					clPoly = new PolyLine3D();
					continue;
				}
				double dNeigung = (clSpur[i + 1].m_dZinterpoliert - clSpur[i].m_dZinterpoliert) / dDist * 100.0;
				clPoly.Add(DiagrammPunkt(clSpur.SchnittLaengeBis(i), dNeigung));
				clPoly.Add(DiagrammPunkt(clSpur.SchnittLaengeBis(i + 1), dNeigung));
			}
			iDrawPoly(clVdDocument, clPoly, nFarbe, dBreite, szLayer);
		} // DrawLineNeigung

		/// <summary>
		/// Schreibt die interpolierte Höhe jedes Originalpunkts mit nDezimal Nachkommastellen, dTxtHoehe unterhalb
		/// der Stationsachse.
		/// </summary>
		public void DrawValues(vdDocument clVdDocument, CL_aldenorProfilePoly clSpur, double dNotInterpoliert,
							   double dTxtHoehe, int nDezimal)
		{
			aldenorAchse clAchse = m_clAxisXR;
			for(int i = 0; i < clSpur.Count; i++)
			{
				if(!clSpur[i].m_bOrgPkt || clSpur[i].m_dZinterpoliert == dNotInterpoliert)
				{
					continue;
				}
				if(i > 0 && clSpur[i].m_clPoint.IDENT_3D(clSpur[i - 1].m_clPoint))
				{
					continue;
				}
				string szText = clSpur[i].m_dZinterpoliert.ToString("F" + nDezimal, CultureInfo.InvariantCulture);
				Point3D clP = DiagrammPunkt(clSpur.SchnittLaengeBis(i), 0.0);
				double dRot = 0.0;
				if(m_eAusrichtung == eAchsAusrichtung.Hochwert)
				{
					clP.Y = BasePoint.Y - dTxtHoehe;
					clP.X += clAchse.TextHeight * 0.5;
					dRot = Math.PI / 2.0;
				}
				else
				{
					clP.X = BasePoint.X - dTxtHoehe;
				}
				CL_aldenorXData Xp = clAchse.CreateXData(aldenorAchse.ALDENOR_ACHSE_XED_PKT_TEXT);
				vdHandle VdHandle = CL_aldenorVDRAW.CreateText(clVdDocument, clP, szText, VdConstVerJust.VdTextPointBaseLine,
															  VdConstHorJust.VdTextPointLeft, clAchse.TextHeight, dRot, clAchse.Layer, (short)clAchse.Farbe, Xp);
				clAchse.AddEntityToGroup(clVdDocument, VdHandle);
			}
		} // DrawValues

		/// <summary>
		/// Diagrammkoordinaten von Station und Wert (Höhe bzw. Neigung) gemäß Ausrichtung, Minimum und Maßstab der Achsen.
		/// </summary>
		private Point3D DiagrammPunkt(double dStation, double dWert)
		{
			bool bHochwert = m_eAusrichtung == eAchsAusrichtung.Hochwert;
			aldenorAchse clStationsAchse = bHochwert ? m_clAxisXR : m_clAxisYH;
			aldenorAchse clWertAchse = bHochwert ? m_clAxisYH : m_clAxisXR;
			double dS = (dStation - clStationsAchse.MinValue) * clStationsAchse.Massstab;
			double dW = (dWert - clWertAchse.MinValue) * clWertAchse.Massstab;
			return bHochwert ? new Point3D(BasePoint.X + dS, BasePoint.Y + dW, 0.0)
							 : new Point3D(BasePoint.X + dW, BasePoint.Y + dS, 0.0);
		} // DiagrammPunkt

		private void iDrawPoly(vdDocument clVdDocument, PolyLine3D clPoly, int nFarbe, double dBreite, string szLayer)
		{
			if(clPoly.Count < 2)
			{
				return;
			}
			CL_aldenorXData Xp = m_clAxisXR.CreateXData(aldenorAchse.ALDENOR_ACHSE_XED_LINE);
			vdHandle VdHandle = CL_aldenorVDRAW.CreatePolyline3D(clVdDocument, clPoly, dBreite, szLayer, nFarbe, null, 1.0, Xp);
			m_clAxisXR.AddEntityToGroup(clVdDocument, VdHandle);
		} // iDrawPoly
	} // class aldenorDiagramm
} // aldenor.Achse
