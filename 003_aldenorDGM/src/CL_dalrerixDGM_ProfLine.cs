using System;
using System.Collections.Generic;
using aldenor.GEO;
using System.Windows.Forms;

namespace aldenor.DGM
{
	//===================================================================
	/// <summary>
	/// Hält eine Menge von (3D)Punkten, die durch gerade Abschnitte
	/// miteinander verbunden sind.
	/// Zwischen den einzelnen Punkten werden automatisch weiter
	/// Punkte (Profilpunkte) interpoliert.
	/// Base: List\\of\\CL_dalrerixDGM_Punkt_ProfLine
	/// </summary>
	public class CL_dalrerixDGM_ProfLine : System.Collections.Generic.List<CL_dalrerixDGM_Punkt_ProfLine>
	{
		public string m_csFileName;
		internal eVGB_PunktDatei m_eFileType;

		private int m_nAnzZeilenIO;

		//------------------------
		public CL_dalrerixDGM_ProfLine() : base()
		// ctor
		{
			m_csFileName = "";
			m_eFileType  = eVGB_PunktDatei.Linie;
		}

		//------------------------
		public void GetStepAnzahl(int lIndex)
		// je nachdem, was der Benutzer für jede
		// Verbindung vorgewählt hat:
		// - Point spacing
		// - Increment length
		// entweder die Intervall-Abstände oder die Anzahl Zwischenpunkte
		// berechnen.
		//
		// Aufruf: nach jedem Hinzufügen/Ändern/Löschen von Punkten
		{
			// Segment index must have a following point; calls with -1 or the last index (from
			// Insert, RemoveAt or Add on short lines) just return.
			if (lIndex < 0 || lIndex >= Count - 1)
				return;
			double dDist;
			if (this[lIndex].m_b2D)
				dDist = this[lIndex].m_dKoord.Distance2D(this[lIndex + 1].m_dKoord);
			else
				dDist = this[lIndex].m_dKoord.Distance3D(this[lIndex + 1].m_dKoord);
			//
			if (this[lIndex].m_eLinWhatToDo == eVGB_LINESEGMENT.AnzahlPunkte)
			{
				// Count mode spreads the segment evenly: 3 intermediate points on a distance of 10
				// give a step of 10 / 4 = 2.5.
				this[lIndex].m_dStep = dDist / ((double)(this[lIndex].m_nAnzahl + 1));
				return;
			}
			//
			this[lIndex].m_nAnzahl = (int)(dDist / this[lIndex].m_dStep);
			// When the distance is an exact multiple of the step, the last step would land on the
			// end point itself, so one fewer intermediate point is kept. Example: distance 10,
			// step 2.5 gives 4, reduced to 3 points at 2.5, 5 and 7.5.
			if (this[lIndex].m_nAnzahl * this[lIndex].m_dStep == dDist)
				this[lIndex].m_nAnzahl--;
		}


		//------------------------
		public void Insert(int nIndex, CL_dalrerixDGM_Punkt_ProfLine clNewPunkt)
		// neuen Punkt einfügen unter Neuberechnung
		// der Interpolationsabstände bzw. Anzahl Zwischenpunkte
		{
			base.Insert(nIndex, clNewPunkt);
			// Both segments touching the new point change, the one ending at it and the one
			// starting at it.
			GetStepAnzahl(nIndex - 1);
			GetStepAnzahl(nIndex);
		}

		//------------------------
		public void Add(CL_dalrerixDGM_Punkt_ProfLine clNewPunkt)
		// neuen Punkt einfügen unter Neuberechnung
		// der Interpolationsabstände bzw. Anzahl Zwischenpunkte
		{
			base.Add(clNewPunkt);
			// Only the segment ending at the new last point needs recalculating.
			GetStepAnzahl(Count - 2);
		}

		//------------------------
		public void RemoveAt(int nIndex)
		// Punkt löschen unter Neuberechnung
		// der Interpolationsabstände bzw. Anzahl Zwischenpunkte
		{
			base.RemoveAt(nIndex);
			// After removal the previous point connects to a new neighbour, so its segment is
			// recalculated.
			GetStepAnzahl(nIndex - 1);
		}


		//------------------------
		public bool Save(bool bMitDgmHoehen, CL_melbeVik clDgmHoehen, double dUndefHoehe)
		// Line/Polyline speichern
		// dabei: wenn bMitDgmHoehen = true, die Punkthoehen fehlen
		// --> mit clDgmHoehen interpolieren.
		{
			int nIz,nAnzahlGaps,lIndex;
			int nDreieck = -1;
			double dDist, dHRi;
			string csOut, csPktNr;
			aldenor.GEO.Point3D clTmpPoint = new Point3D();
			aldenor.GEO.Point3D clZwischenPoint = new Point3D();
			aldenor.GEO.Point3D clDeltaPoint = new Point3D();
			IFormatProvider mForm = System.Globalization.CultureInfo.GetCultureInfo("en-US");
			string csOutFmt = "{0} ; {1,15:F3} ; {2,15:F3} ; {3,15:F3} ; {4,6:F2}";	// PktNr ; X ; Y ; Z ; Richt

			// Datei zum Schreiben anlegen
			nAnzahlGaps = 0;
			System.IO.StreamWriter clOut = null;
			try
			{
				// An existing file is overwritten.
				clOut = new System.IO.StreamWriter(m_csFileName);
				if (clOut == null) return false;
			}
			catch (System.Exception e)
			{
				// Open errors are shown to the user and reported as false.
				MessageBox.Show(e.Message, aldenor.DGM.Properties.melbeVikRes.FrmHeader_Error);
				return false;
			}


			// A line with fewer than two points writes an empty file.
			for (nIz=0;nIz<Count-1;nIz++)
			{
				//
				// Basis-Delta zum nächsten Punkt
				//=================================================
				// Distanz ermitteln
				clDeltaPoint.X = this[nIz + 1].m_dKoord.X - this[nIz].m_dKoord.X;
				clDeltaPoint.Y = this[nIz + 1].m_dKoord.Y - this[nIz].m_dKoord.Y;
				clDeltaPoint.Z = this[nIz + 1].m_dKoord.Z - this[nIz].m_dKoord.Z;
				if (this[nIz].m_b2D)
					dDist =  Math.Sqrt(clDeltaPoint.X*clDeltaPoint.X + clDeltaPoint.Y*clDeltaPoint.Y);
				else
					dDist =  Math.Sqrt(clDeltaPoint.X*clDeltaPoint.X + clDeltaPoint.Y*clDeltaPoint.Y + clDeltaPoint.Z*clDeltaPoint.Z);

				// Richtung zum nächsten Punkt
				dHRi = aldenor.GEO.aldenorGeo.Richtungswinkel(clDeltaPoint.X,clDeltaPoint.Y);

				if (this[nIz].m_eLinWhatToDo == eVGB_LINESEGMENT.StepPunkte)
				{
					// Abstände zwischen den Punkten
					clDeltaPoint.X = clDeltaPoint.X * this[nIz].m_dStep / dDist;
					clDeltaPoint.Y = clDeltaPoint.Y * this[nIz].m_dStep / dDist;
					clDeltaPoint.Z = clDeltaPoint.Z * this[nIz].m_dStep / dDist;
					//
					this[nIz].m_nAnzahl = (int)(dDist / this[nIz].m_dStep);
					// Unlike GetStepAnzahl this uses >=, so a count that would reach or pass the
					// end point is reduced. The recomputed count is written back into the point.
					if (this[nIz].m_nAnzahl * this[nIz].m_dStep >= dDist)
						this[nIz].m_nAnzahl--;
				}
				else
				{
					// Anzahl Punkte
					clDeltaPoint.X /= (this[nIz].m_nAnzahl + 1);
					clDeltaPoint.Y /= (this[nIz].m_nAnzahl + 1);
					clDeltaPoint.Z /= (this[nIz].m_nAnzahl + 1);
				}
				//
				// aktuellen Punkt ausgeben
				// Format: PktNr ; X ; Y ; Z ; Richt
				clTmpPoint.Set(this[nIz].m_dKoord);
				// en-US format keeps a dot as decimal separator, since the semicolon is the field
				// separator.
				csOut = string.Format(mForm, csOutFmt, new object[] { this[nIz].m_szPktNr, clTmpPoint.X, clTmpPoint.Y, clTmpPoint.Z, dHRi });

				clOut.WriteLine(csOut);
				//
				// interpolierte Punkte ausgeben
				clZwischenPoint.Set(this[nIz].m_dKoord);
				for (lIndex = 1; lIndex <= this[nIz].m_nAnzahl; lIndex++)
				{
					clZwischenPoint.X += clDeltaPoint.X;
					clZwischenPoint.Y += clDeltaPoint.Y;
					// With terrain heights, Z is taken from the model and the delta Z is not
					// accumulated; points outside the model get dUndefHoehe and are counted as
					// gaps.
					if (bMitDgmHoehen)
					{
						// nDreieck carries the last found triangle from one call to the next and
						// starts at -1.
						if (!clDgmHoehen.InterpolPktHoehe(clZwischenPoint,ref nDreieck))
						{
							clZwischenPoint.Z = dUndefHoehe;
							nAnzahlGaps++;
						}
					}
					else
						clZwischenPoint.Z += clDeltaPoint.Z;
					// Format: PktNr ; X ; Y ; Z ; Richt
					csPktNr = this[nIz].m_szPktNr + "/" + lIndex.ToString();
					clTmpPoint.Set(clZwischenPoint);
					csOut = string.Format(mForm, csOutFmt, new object[] { csPktNr, clTmpPoint.X, clTmpPoint.Y, clTmpPoint.Z, dHRi });
					clOut.WriteLine(csOut);
				}

				// letzten Punkt ausgeben
				clTmpPoint.Set( this[nIz + 1].m_dKoord);
				// The end point of each segment is written here and again as the start of the next
				// one, so inner points appear twice in the file.
				csOut = string.Format(mForm, csOutFmt, new object[] { this[nIz + 1].m_szPktNr, clTmpPoint.X, clTmpPoint.Y, clTmpPoint.Z, dHRi });
				clOut.WriteLine(csOut);
			} // for...

			//
			// Datei schließen
			//
			clOut.Close();

			return true;

		}

		//------------------------
		internal bool Load(string csFileName)
		// gesamte Linie aus der Datei laden
		{
			string csTestString;
			aldenor.GEO.Point3D clPointBisher = new Point3D();
			double dStep;

			bool blIdent;
			bool blSamePiText = false;

			System.IO.StreamReader clIn;
			CL_dalrerixDGM_Punkt_ProfLine clPiInfo = null;

			// Loading replaces the whole line and takes over the file name for a later save.
			Clear();

			m_csFileName = csFileName;

			//
			// File wird hier sequentiell gelesen
			//
			clIn = new System.IO.StreamReader(csFileName);
			if (clIn == null) return false;

			m_nAnzZeilenIO = 0;

			//
			// 1. Zeile einlesen
			//
			csTestString = clIn.ReadLine();
			if (csTestString == null)
			{
				clIn.Close();
				return false;
			}
			csTestString = csTestString.Trim();
			clPiInfo = new CL_dalrerixDGM_Punkt_ProfLine();
			if (clPiInfo.Scan_Inputzeile(csTestString))
			{

				// The first line must parse, otherwise nothing is loaded and false is returned.
				// Any later line that fails to parse ends the load with false, keeping the points
				// read so far.
				this.Add(clPiInfo);
				clPointBisher.Set(clPiInfo.m_dKoord); // Basis für nächsten Punkt

				//
				// Loop über weitere Zeilen
				m_nAnzZeilenIO = 1;
				while (!clIn.EndOfStream)
				{
					csTestString = clIn.ReadLine();
					csTestString = csTestString.Trim();
					m_nAnzZeilenIO++;

					//
					// xPi-Objekt beschreiben
					//
					clPiInfo = new CL_dalrerixDGM_Punkt_ProfLine();
					if (!clPiInfo.Scan_Inputzeile(csTestString))
					{
						clIn.Close();
						return false;
					}
					//
					// Step oder Anzahl Punkte berechnen
					//
					blIdent = clPointBisher.IDENT_3D(clPiInfo.m_dKoord);
					if (blIdent)
					{
						// identischer Punkt - Linie abschließen
						if (this[Count-1].m_nAnzahl > 0)
							this[Count-1].m_nAnzahl -= 1;
						// nun Punkt vom Anfang der Linie einhängen
						Add(clPiInfo);

						this[Count-1].m_nAnzahl = 0;		// der Linien-Anfang beendet die Linie
						// Repeated start points are always treated as 3D even if they match only
						// in 2D.
						this[Count-1].m_b2D = false;		// auch in 2D identische Anfangpunkte sind 3D-Hole-Punkte 
						blSamePiText = false;
					}
					else
					{
						dStep = clPointBisher.Distance3D(clPiInfo.m_dKoord);
						// The first distance in a run fixes the step and count mode; a later
						// distance differing by more than 0.1 switches the segment to step mode.
						if (this[Count - 1].m_nAnzahl == 0)
						{
							// erster Punkt der Konstruktion
							this[Count - 1].m_eLinWhatToDo = eVGB_LINESEGMENT.AnzahlPunkte;
							this[Count - 1].m_dStep = dStep;
						}
						else
						{
							if (Math.Abs(this[Count - 1].m_dStep - dStep) > 0.1)
								// es gibt Änderungen
								this[Count - 1].m_eLinWhatToDo = eVGB_LINESEGMENT.StepPunkte;
						}
						// Each further file point between two kept points is counted as one
						// intermediate point; the count is reduced by one when the run closes,
						// because the last point read is the next kept point.
						this[Count - 1].m_nAnzahl++;
						clPointBisher.Set(clPiInfo.m_dKoord); // Basis für nächsten Punkt
						blSamePiText = true;
					}
				
				} // while(...)
			
				//
				// letzten Punkt einhängen
				//
				if (this[Count - 1].m_nAnzahl > 0)
					this[Count - 1].m_nAnzahl -= 1;
				// Only when the last line was an ordinary point it is still pending and has to be
				// appended as the end of the line.
				if (blSamePiText)
					Add(clPiInfo);

				//
				// Fertig
				//
				clIn.Close();
				return true;
			}
			
			clIn.Close();
			return false;
		}


		//-----------------------------
		public bool DlgQueryInputFileName(string csInitialDirectory)
		// Dateinamen hier festlegen
		{
			//
			// Dialog aufbauen
			//
			var dlg1 = new OpenFileDialog
			{
				Title = aldenor.DGM.Properties.melbeVikRes.IDS_DGM_30956a,
				Multiselect = false,
				// Dateianhang
				AddExtension = true,
				DefaultExt = aldenor.DGM.Properties.melbeVikRes.FileExt_cut,										// ".cut"
				Filter = aldenor.DGM.Properties.melbeVikRes.FileFilter_cut,										// "Profile cut files (*.cut)|*.cut"
				InitialDirectory = csInitialDirectory
			};

			//
			// Datei muss existieren
			//
			dlg1.CheckFileExists = true;
			// fertigen Filenamen mit vollem Pfad übergeben:
			dlg1.FileName = this.m_csFileName;
			//
			// Dialog starten
			// Start und Return testen
			if (dlg1.ShowDialog() != DialogResult.OK)
				// Abbruch!
				return false;

			// ok, Pfad+Dateiname übernehmen
			this.m_csFileName = dlg1.FileName;
			return true;
		}




		//-----------------------------
		public bool DlgQueryOutputFileName(string csInitialDirectory)
		// Output Dateinamen hier festlegen
		{
			//
			// Dialog aufbauen
			//
			var dlg1 = new SaveFileDialog
			{
				Title = aldenor.DGM.Properties.melbeVikRes.IDS_DGM_30956,
				CheckFileExists = false,
				AddExtension = true,
				DefaultExt = aldenor.DGM.Properties.melbeVikRes.FileExt_cut,         // ".cut"
				Filter = aldenor.DGM.Properties.melbeVikRes.FileFilter_cut,          // "Profile cut files (*.cut)|*.cut"
				InitialDirectory = csInitialDirectory
			};

			// fertigen Filenamen mit vollem Pfad übergeben:
			dlg1.FileName = m_csFileName;
			//
			// Dialog starten
			// Start und Return testen
			if (dlg1.ShowDialog() != DialogResult.OK)
				// Abbruch!
				return false;
			//
			// ok, Pfad+Dateiname übernehmen
			m_csFileName = dlg1.FileName;
			return true;
		}

	} // class CL_dalrerixDGM_ProfLine

} // namespace aldenor.DGM
