/*
 * Builds a dynamic terrain model step by step from cross sections, each made of a left, middle and
 * right point. DynDGM_Add_Points appends every section to three index-aligned lists. A status
 * value then drives start search, end search and insertion of the collected sequence, using either
 * a triangle-model or a 2D-grid algorithm chosen by m_eDynDGM_Algorithmus. The grid insertion
 * turns the sequence into a triangle strip in a fresh model and writes its interpolated heights
 * back into the grid cells it covers. After insertion the used sections are cut from the front of
 * the lists and the indices are reset. Further members fit an edge between two model points, find
 * the grid's Z range and show file dialogs whose chosen names are kept on the object.
 */
using System;
using System.Windows.Forms;
using aldenor.GEO;
using aldenor.TG;
using aldenor.DGM.Properties;

namespace aldenor.DGM
{
	public partial class CL_melbeVik
	{
        /// <summary>
        /// Die Punktsequenz als Dreiecksstreifen in ein neues DGM einfügen und das Grid im betroffenen Bereich aktualisieren.
        /// </summary>
        protected bool iDynDGM_InsertSequence_UsingGrid_V5(CL_melbeVik clDGMNew, bool bDrawDGM)
		{
			// nIndLi1, nIndMi1 and nIndRe1 are the new model's indices of the last accepted
			// section. nIndLi2 and nIndRe2 are that section's helper points; they stay -1 until
			// the first strip exists, and that -1 selects the six-triangle first strip over the
			// eight-triangle joining strip.
			int nIndLi1 = 0, nIndLi2 = -1, nIndMi1 = 0, nIndRe2 = -1, nIndRe1 = 0,
				nIndLiActual = 0, nIndLi2Actual = 0, nIndMiActual = 0, nIndRe2Actual = 0, nIndReActual = 0,
				nCountPunkte = 0;

            // Minimum 2D spacing between consecutive sections. A candidate closer than 0.01 to the
            // last accepted section on any one of the three lines is dropped.
            double dAbstGrenze = 0.01, dBackupValue = 0.0, dRiWkl;
			
			Point3D clPt3d;
			// Saved here so the finally block can restore the global tolerance after it is lowered
			// below.
			double dTolRound = CLgtcTG.georoundoff;

			// Punkt wird nicht eingepasst (liegt im DGM oder weicht in der Richtung ab).
			bool pointRejected = false;
			// Punkt wurde schon entfernt. Optimaler Abbruch: keine Dreiecksanlage mehr.
			bool optimalPointReached = false;

            // An dieser Stelle wird der Vergleich mit == zu streng. Herabsetzung der Rundungsgenauigkeit.
            CLgtcTG.georoundoff = 1e-13;

			// Every return inside this block, including the early false returns when a point
			// cannot be added, still passes through the finally block.
			try
			{
            // Anlage erster Eintrag
            if (!clDGMNew.Punkte.AddNewPunkt(new Point3D(m_vclDynDGM_Pkt_Li[m_nDynDGM_Start]),
				null, out nIndLi1))
				return false;
			if (!clDGMNew.Punkte.AddNewPunkt(new Point3D(m_vclDynDGM_Pkt_Mi[m_nDynDGM_Start]),
				null, out nIndMi1))
				return false;
			if (!clDGMNew.Punkte.AddNewPunkt(new Point3D(m_vclDynDGM_Pkt_Re[m_nDynDGM_Start]),
				null, out nIndRe1))
				return false;
			
			
			// The first section gets no helper points; only the strips built in the loop add them.
			nCountPunkte = 1;

			// 2d-Punkte überprüfen
			int indAkt = m_nDynDGM_Start;
			// m_nDynDGM_End is re-read on every pass. Removals lower it together with nInd, and
			// the border extension at the end raises it, so the loop always walks the current list
			// contents.
			for (int nInd = m_nDynDGM_Start+1; nInd <= m_nDynDGM_End; nInd++)
			{
				// Reset per section, so a shortened last section only suppresses the strip for
				// this pass.
				optimalPointReached = false;

				// An exception thrown while handling one section is swallowed by the empty catch,
				// and the loop goes on with the next index.
				try
				{
					// All distances are measured from indAkt, the last accepted section, not from
					// the previous list entry. This lets several skipped sections in a row be
					// compared against the same reference.
					double DistanceLiRe = m_vclDynDGM_Pkt_Li[indAkt].Distance2D(m_vclDynDGM_Pkt_Li[nInd]);
					double DistanceMiRe = m_vclDynDGM_Pkt_Mi[indAkt].Distance2D(m_vclDynDGM_Pkt_Mi[nInd]);
					double DistanceReRe = m_vclDynDGM_Pkt_Re[indAkt].Distance2D(m_vclDynDGM_Pkt_Re[nInd]);

					// Liegt der Punkt zu nah am zuletzt eingefügten Punkt?
					if (DistanceLiRe <= dAbstGrenze || DistanceMiRe <= dAbstGrenze || DistanceReRe <= dAbstGrenze)
					{
						// Removing from all three lists keeps them index-aligned. Decrementing
						// nInd makes the loop's increment revisit the same index, which now holds
						// the next section.
						m_vclDynDGM_Pkt_Li.RemoveAt(nInd);
						m_vclDynDGM_Pkt_Mi.RemoveAt(nInd);
						m_vclDynDGM_Pkt_Re.RemoveAt(nInd);
						m_nDynDGM_End--;
						nInd--;
						// Example: with Start 0 and End 5, a too-close section at nInd 3 leaves
						// End 4 and nInd 2. Since 2 < 4 the loop continues and next checks the
						// former section 4. If instead the last section (nInd 5) was too close,
						// End and nInd both become 4. No strip is built then, but the border check
						// below still runs on index 4.
						if (nInd < m_nDynDGM_End)
							continue;
						else
						{
							// Nothing is left after the start section, so the sequence ends here.
							if (m_nDynDGM_End == 0)
								break;
							pointRejected = false;
							optimalPointReached = true;
						}
					}
						
					if (!optimalPointReached)
					{
						// Muss der Punkt überhaupt eingefügt werden? Liegt er auf dem bisher angelegten DGM?
						if (clDGMNew.Dreiecke.Count > 0)
						{
							// A non-negative result is taken to mean the point already lies on the
							// strip built so far. A hit for any of the three points rejects the
							// whole section.
							nIndLiActual = clDGMNew.SucheDreieckFuerPkt(m_vclDynDGM_Pkt_Li[nInd], 0);
							nIndMiActual = clDGMNew.SucheDreieckFuerPkt(m_vclDynDGM_Pkt_Mi[nInd], 0);
							nIndReActual = clDGMNew.SucheDreieckFuerPkt(m_vclDynDGM_Pkt_Re[nInd], 0);
							// Only assigned once the model has triangles. Before that,
							// pointRejected keeps its earlier value, which is false on the first
							// section.
							pointRejected = nIndLiActual >= 0 || nIndMiActual >= 0 || nIndReActual >= 0;
						}

						if (!pointRejected)
						{
							// 3. Checkfläche: Winkelabweichung. Ein Ausreißer kann auch mitten im Profil liegen.
							dRiWkl = m_vclDynDGM_Pkt_Mi[indAkt].Richtungswinkel(m_vclDynDGM_Pkt_Mi[nInd]);
							// Punkt entfernen? Wird eine im Verhältnis zum Profil große Winkelabweichung in diesem Punkt
							// festgestellt? Regel: Winkel um mehr als 100 Gon (90°) von der Horizontalen eines Querprofils abweichen.
							pointRejected = aldenor.GEO.aldenorGeo.MinAbsDiffWinkel(m_dDynDGM_GlobalDirection, dRiWkl) > 100.0 && m_nDynDGM_Start < m_nDynDGM_End - 1;
						}

						// An interior section is simply removed. The last section cannot be
						// dropped without losing the sequence end, so it is rebuilt from the last
						// accepted section instead.
						if (pointRejected)
						{
							// Punkt falsch eingemessen, oder Sonstiges. Da im DynDGM schon Kanten eingepasst wurden, kann der
							// Punkt nur entfernt werden.
							if (nInd < m_nDynDGM_End)
							{
								m_vclDynDGM_Pkt_Li.RemoveAt(nInd);
								m_vclDynDGM_Pkt_Mi.RemoveAt(nInd);
								m_vclDynDGM_Pkt_Re.RemoveAt(nInd);
								m_nDynDGM_End--;
								nInd--;
								continue;
							}
							else
							{
								// Endpunkte anhängen
								// Winkel bilden
								if (indAkt > m_nDynDGM_Start)
									dRiWkl = m_vclDynDGM_Pkt_Li[indAkt-1].Richtungswinkel(m_vclDynDGM_Pkt_Li[indAkt]);
								else
								{
									// With no earlier accepted section there is no travel
									// direction yet. It is taken as the left-to-right direction
									// turned by 100 gon, which is perpendicular to the cross
									// section.
									dRiWkl = m_vclDynDGM_Pkt_Li[indAkt].Richtungswinkel(m_vclDynDGM_Pkt_Re[indAkt]);
									dRiWkl += 100.0;
								}

								// The rejected last section becomes a copy of the last accepted
								// one, moved 0.05 along the travel direction. Its heights are then
								// taken from the grid, with the grid's NullValue passed as the
								// second argument.
								m_vclDynDGM_Pkt_Li[nInd].Set( m_vclDynDGM_Pkt_Li[indAkt] );
								m_vclDynDGM_Pkt_Mi[nInd].Set( m_vclDynDGM_Pkt_Mi[indAkt] );
								m_vclDynDGM_Pkt_Re[nInd].Set( m_vclDynDGM_Pkt_Re[indAkt] );
								m_vclDynDGM_Pkt_Li[nInd].AddOffset2D_RiWklGon(dRiWkl, 0.05);
								m_vclDynDGM_Pkt_Mi[nInd].AddOffset2D_RiWklGon(dRiWkl, 0.05);
								m_vclDynDGM_Pkt_Re[nInd].AddOffset2D_RiWklGon(dRiWkl, 0.05);
								m_vclDynDGM_Pkt_Li[nInd].Z = m_dDynDGM_Grid.Interpoliere_Data(m_vclDynDGM_Pkt_Li[nInd], m_dDynDGM_Grid.NullValue);
								m_vclDynDGM_Pkt_Mi[nInd].Z = m_dDynDGM_Grid.Interpoliere_Data(m_vclDynDGM_Pkt_Mi[nInd], m_dDynDGM_Grid.NullValue);
								m_vclDynDGM_Pkt_Re[nInd].Z = m_dDynDGM_Grid.Interpoliere_Data(m_vclDynDGM_Pkt_Re[nInd], m_dDynDGM_Grid.NullValue);
							}
						}

						// The helper point sits 0.05 from the left point toward the middle point.
						// With it, each section contributes five points: left, left helper,
						// middle, right helper and right.
						dRiWkl = m_vclDynDGM_Pkt_Li[nInd].Richtungswinkel(m_vclDynDGM_Pkt_Mi[nInd]);
						clPt3d = new Point3D(m_vclDynDGM_Pkt_Li[nInd]);
						clPt3d.AddOffset2D_RiWklGon(dRiWkl, 0.05);
						// The helper's height comes from the left point's Z before the next line
						// replaces that Z with the grid height, so these two lines must stay in
						// this order.
						clPt3d.Interpoliere_Z(m_vclDynDGM_Pkt_Li[nInd], m_vclDynDGM_Pkt_Mi[nInd]);
						m_vclDynDGM_Pkt_Li[nInd].Z = m_dDynDGM_Grid.Interpoliere_Data(m_vclDynDGM_Pkt_Li[nInd], m_dDynDGM_Grid.NullValue);

						if (!clDGMNew.Punkte.AddNewPunkt(m_vclDynDGM_Pkt_Li[nInd],
							null, out nIndLiActual))
							return false;
						if (!clDGMNew.Punkte.AddNewPunkt(clPt3d,
							null, out nIndLi2Actual))
							return false;
						if (!clDGMNew.Punkte.AddNewPunkt(m_vclDynDGM_Pkt_Mi[nInd],
							null, out nIndMiActual))
							return false;

						// Mirror of the left side: the right helper lies 0.05 from the right point
						// toward the middle point. Its Z is likewise interpolated before the right
						// point takes the grid height.
						dRiWkl = m_vclDynDGM_Pkt_Re[nInd].Richtungswinkel(m_vclDynDGM_Pkt_Mi[nInd]);
						clPt3d = new Point3D(m_vclDynDGM_Pkt_Re[nInd]);
						clPt3d.AddOffset2D_RiWklGon(dRiWkl, 0.05);
						clPt3d.Interpoliere_Z(m_vclDynDGM_Pkt_Re[nInd], m_vclDynDGM_Pkt_Mi[nInd]);
						m_vclDynDGM_Pkt_Re[nInd].Z = m_dDynDGM_Grid.Interpoliere_Data(m_vclDynDGM_Pkt_Re[nInd], m_dDynDGM_Grid.NullValue);
						
						if (!clDGMNew.Punkte.AddNewPunkt(clPt3d,
							null, out nIndRe2Actual))
							return false;
						if (!clDGMNew.Punkte.AddNewPunkt(m_vclDynDGM_Pkt_Re[nInd],
							null, out nIndReActual))
							return false;

						nCountPunkte++;

						// The first strip fans six triangles from the previous section's three
						// points to the current five. Later strips also use the previous helpers,
						// which gives eight triangles per strip.
						if (nIndLi2 < 0)
						{
							// erster Streifen
							clDGMNew.AddDreieck(nIndLi1, nIndLiActual, nIndLi2Actual);
							clDGMNew.AddDreieck(nIndLi1, nIndLi2Actual, nIndMiActual);
							clDGMNew.AddDreieck(nIndLi1, nIndMi1, nIndMiActual);
							clDGMNew.AddDreieck(nIndMi1, nIndMiActual, nIndRe2Actual);
							clDGMNew.AddDreieck(nIndMi1, nIndRe1, nIndRe2Actual);
							clDGMNew.AddDreieck(nIndRe1, nIndRe2Actual, nIndReActual);
						}
						else
						{
							// Streifen an den vorherigen anschließen
							clDGMNew.AddDreieck(nIndLi1, nIndLiActual, nIndLi2Actual);
							clDGMNew.AddDreieck(nIndLi1, nIndLi2, nIndLi2Actual);
							clDGMNew.AddDreieck(nIndLi2, nIndLi2Actual, nIndMiActual);
							clDGMNew.AddDreieck(nIndLi2, nIndMi1, nIndMiActual);
							clDGMNew.AddDreieck(nIndMi1, nIndMiActual, nIndRe2Actual);
							clDGMNew.AddDreieck(nIndMi1, nIndRe2, nIndRe2Actual);
							clDGMNew.AddDreieck(nIndRe2, nIndRe2Actual, nIndReActual);
							clDGMNew.AddDreieck(nIndRe2, nIndRe1, nIndReActual);
						}

						// letzten Wert beibehalten
						nIndLi1 = nIndLiActual; nIndLi2 = nIndLi2Actual;
						nIndMi1 = nIndMiActual;
						nIndRe2 = nIndRe2Actual; nIndRe1 = nIndReActual;
						// The accepted section becomes the reference for the next distance and
						// angle checks.
						indAkt = nInd;
					}
					

					// Randpunkt des Rasters berührt? Dann Punkt anhängen.
					if (nInd == m_nDynDGM_End && !pointRejected)
					{
						// Only the accepted last section is checked against the grid. If the check
						// is true for any of its three points, one more section is appended, and
						// the loop then runs again for it. The value returned through dBackupValue
						// is not used.
						if (m_dDynDGM_Grid.PunktUnterhalbVomRaster_Data(m_vclDynDGM_Pkt_Li[m_nDynDGM_End], out dBackupValue) ||
							m_dDynDGM_Grid.PunktUnterhalbVomRaster_Data(m_vclDynDGM_Pkt_Mi[m_nDynDGM_End], out dBackupValue) ||
							m_dDynDGM_Grid.PunktUnterhalbVomRaster_Data(m_vclDynDGM_Pkt_Re[m_nDynDGM_End], out dBackupValue))
						{
							// Eintrag anhängen.
							m_vclDynDGM_Pkt_Li.Insert(m_nDynDGM_End+1, new Point3D(m_vclDynDGM_Pkt_Li[m_nDynDGM_End]));
							m_vclDynDGM_Pkt_Mi.Insert(m_nDynDGM_End+1, new Point3D(m_vclDynDGM_Pkt_Mi[m_nDynDGM_End]));
							m_vclDynDGM_Pkt_Re.Insert(m_nDynDGM_End+1, new Point3D(m_vclDynDGM_Pkt_Re[m_nDynDGM_End]));
							
							// Each line is extended 0.05 further along its own last segment, from
							// index End-1 to End. The new points take their heights from the grid.
							dRiWkl = m_vclDynDGM_Pkt_Li[m_nDynDGM_End-1].Richtungswinkel(m_vclDynDGM_Pkt_Li[m_nDynDGM_End]);
							m_vclDynDGM_Pkt_Li[m_nDynDGM_End+1].AddOffset2D_RiWklGon(dRiWkl, 0.05);
							m_vclDynDGM_Pkt_Li[m_nDynDGM_End+1].Z = m_dDynDGM_Grid.Interpoliere_Data(m_vclDynDGM_Pkt_Li[m_nDynDGM_End+1], m_dDynDGM_Grid.NullValue);
							dRiWkl = m_vclDynDGM_Pkt_Mi[m_nDynDGM_End-1].Richtungswinkel(m_vclDynDGM_Pkt_Mi[m_nDynDGM_End]);
							m_vclDynDGM_Pkt_Mi[m_nDynDGM_End+1].AddOffset2D_RiWklGon(dRiWkl, 0.05);
							m_vclDynDGM_Pkt_Mi[m_nDynDGM_End+1].Z = m_dDynDGM_Grid.Interpoliere_Data(m_vclDynDGM_Pkt_Mi[m_nDynDGM_End+1], m_dDynDGM_Grid.NullValue);
							dRiWkl = m_vclDynDGM_Pkt_Re[m_nDynDGM_End-1].Richtungswinkel(m_vclDynDGM_Pkt_Re[m_nDynDGM_End]);
							m_vclDynDGM_Pkt_Re[m_nDynDGM_End+1].AddOffset2D_RiWklGon(dRiWkl, 0.05);
							m_vclDynDGM_Pkt_Re[m_nDynDGM_End+1].Z = m_dDynDGM_Grid.Interpoliere_Data(m_vclDynDGM_Pkt_Re[m_nDynDGM_End+1], m_dDynDGM_Grid.NullValue);

							// Raising End makes the loop condition admit one more pass, in which
							// the appended section is tested and stripped like any other.
							m_nDynDGM_End++;
						}
					}
				}
				catch
				{
				}
			}

            // The grid is only touched when at least one triangle was built. If every section was
            // rejected, the method still returns true.
            if (clDGMNew.Dreiecke.Count > 0)
            {
                if (bDrawDGM) iDynDGM_Draw(clDGMNew);

                // Grid immer aktualisieren, zusätzlicher Abdeckungsbereich für den neu aufgetragenen DGM-Abschnitt.
                DynDGM_CheckRangeOfGrid(clDGMNew.Punkte.m_dR_min, clDGMNew.Punkte.m_dR_max,
                    clDGMNew.Punkte.m_dH_min, clDGMNew.Punkte.m_dH_max, 0);
                // Before the cell range is computed, DynDGM_CheckRangeOfGrid is passed the new
                // model's bounding box. This happens before the conversion to raster indices.
                Point3D clPt = new Point3D();
                int ind0 = 0, ind3 = 0, ind1 = 0, ind4 = 0, nDreInd = -1;

                // The bounding-box minimum gives the start row and column, and the maximum gives
                // the last ones.
                m_dDynDGM_Grid.GkToRasterIndex(ref ind0, ref ind3,
                    new Point3D(clDGMNew.Punkte.m_dR_min, clDGMNew.Punkte.m_dH_min, 0.0));
                m_dDynDGM_Grid.GkToRasterIndex(ref ind1, ref ind4,
                    new Point3D(clDGMNew.Punkte.m_dR_max, clDGMNew.Punkte.m_dH_max, 0.0));
                // The loops below use exclusive upper bounds, so +1 includes the cell of the
                // maximum corner. Min then keeps the bound inside the grid's size.
                ind1 = Math.Min(ind1 + 1, m_dDynDGM_Grid.Count_RX);
                ind4 = Math.Min(ind4 + 1, m_dDynDGM_Grid.Count_HY);

                for (int row = ind0; row < ind1; row++)
                {
                    for (int col = ind3; col < ind4; col++)
                    {
                        m_dDynDGM_Grid.PunktKoordinaten(clPt, row, col);

                        // A cell is overwritten only when its coordinates lie inside the bounding
                        // box and the new model can interpolate a height there. All other cells
                        // keep their previous values. nDreInd is carried by reference from cell to
                        // cell.
                        if (!(clPt.X < clDGMNew.Punkte.m_dR_min) && !(clPt.X > clDGMNew.Punkte.m_dR_max)
                            && !(clPt.Y < clDGMNew.Punkte.m_dH_min) && !(clPt.Y > clDGMNew.Punkte.m_dH_max)
                            && clDGMNew.InterpolPktHoehe(clPt, ref nDreInd))
                        {
                            m_dDynDGM_Grid.Data[row][col].Value = clPt.Z;
                        }
                    }
                }
            }
			
			// True means the sequence was processed, even if no triangles resulted.
			return true;
			}
			finally
			{
			// Restores the rounding tolerance saved at entry, on every exit path.
			CLgtcTG.georoundoff = dTolRound;
			}
		}

        protected virtual bool DynDGM_InsertSequence_UsingGrid_V5(bool bDrawDGM)
		{
            // Each sequence gets a fresh, empty model bound to the same Application. The
            // containment search during insertion therefore only sees strips of the current
            // sequence.
            CL_melbeVik clDGMNew = new CL_melbeVik(this.Application);

            return iDynDGM_InsertSequence_UsingGrid_V5(clDGMNew, bDrawDGM);
		}

        /// <summary>
        /// Höhe des Punktes aus dem Grid interpolieren.
        /// </summary>
        /// <param name="clPkt"></param>
        /// <returns></returns>
		public bool DynDGM_InterpolPktHoehe(Point3D clPkt)
		{
			// Without a grid there is nothing to interpolate, and clPkt is left unchanged.
			if (m_dDynDGM_Grid == null)
				return false;

			double dHoehe = m_dDynDGM_Grid.Interpoliere_Data(clPkt);

			// A NaN height is treated as "no grid value here"; Z is then not overwritten and false
			// is returned.
			if (double.IsNaN( dHoehe )) 
				return false;

			clPkt.Z = dHoehe;

			return true;
		}

		/// <summary>
		/// Delegates to the grid and returns false when no grid exists.
		/// </summary>
		public bool DynDGM_SchnittspurErweitern(CL_aldenorProfilePoly clSpur, double dNotInterpoliert)
		{
			if (m_dDynDGM_Grid == null)
				return false;

			return m_dDynDGM_Grid.SchnittspurErweitern_Data(clSpur, dNotInterpoliert);
		}

		/// <summary>
		/// Delegates to the grid and returns false when no grid exists.
		/// </summary>
		public bool DynDGM_SchnittspurInterpolieren(CL_aldenorProfilePoly clSpur, double dNotInterpoliert)
		{
			if (m_dDynDGM_Grid == null)
				return false;

			return m_dDynDGM_Grid.SchnittspurInterpolieren_Data(clSpur, dNotInterpoliert);
		}

		/// <summary>
		/// Chooses the start search by algorithm. Any value other than the two listed cases yields
		/// false.
		/// </summary>
		private bool DynDGM_FindStartOfSequence()
		{
			bool bOk = false;

			switch(m_eDynDGM_Algorithmus)
			{
				case eDynDGM_Algorithmus.Using_DGM:
					bOk = DynDGM_FindStartOfSequence_UsingDGM_V2();
					break;
				case eDynDGM_Algorithmus.Using_Grid2D:
					bOk = DynDGM_FindStartOfSequence_UsingGrid();
					break;
			}

			return bOk;
		}
		/// <summary>
		/// Same dispatch for the end search; bDrawPoints is passed on only to the chosen variant.
		/// </summary>
		private bool DynDGM_FindEndOfSequence(bool bDrawPoints)
		{
			bool bOk = false;

			switch(m_eDynDGM_Algorithmus)
			{
				case eDynDGM_Algorithmus.Using_DGM:
					bOk = DynDGM_FindEndOfSequence_UsingDGM_V2(bDrawPoints);
					break;
				case eDynDGM_Algorithmus.Using_Grid2D:
					bOk = DynDGM_FindEndOfSequence_UsingGrid(bDrawPoints);
					break;
			}

			return bOk;
		}
		/// <summary>
		/// Same dispatch for insertion. The grid case goes through the virtual wrapper, which
		/// builds a new model.
		/// </summary>
		private bool DynDGM_InsertSequence(bool bDrawDGM)
		{
			bool bOk = false;

			switch(m_eDynDGM_Algorithmus)
			{
				case eDynDGM_Algorithmus.Using_DGM:
					bOk = DynDGM_InsertSequence_UsingDGM_V4(bDrawDGM);
					break;
				case eDynDGM_Algorithmus.Using_Grid2D:
					bOk = DynDGM_InsertSequence_UsingGrid_V5(bDrawDGM);
					break;
			}

			return bOk;
		}

		/// <summary>
		/// Returns false, with clNewPoint null, when an edge between the two points already exists.
		/// A diagonal swap returns true with clNewPoint null. Inserting a split point returns true
		/// with clNewPoint set to that point.
		/// </summary>
		internal bool KanteEinpassen(int nPktInd1, int nPktInd2, out CL_melbeVik_Punkt clNewPoint)
		{

			int inmPunkt1;
			int iKantenIndex = Punkte.GetKante(nPktInd1, nPktInd2, out inmPunkt1);
			clNewPoint = null;

			// Noch keine Kante zwischen den Punkten vorhanden?
			if (iKantenIndex == -1)
			{
				Point3D clPoint1, clPoint2, clNewPoint3d;

				// Fälle unterscheiden:
				// 1. Die beiden Punkte sind Dreiecks-Endpunkte
				// Kante aus 2 anderen Dreiecken finden, und Versuch, die Dreiecke zu tauschen.
				// 2. Der Teilungspunkt der Kante ist ein Punkt eines Dreiecks. Mit diesem Punkt neu triangulieren.
				// 3. Der Teilungspunkt der Kante liegt auf Kante. Den Punkt mit in das DGM.
				// 4. Der errechnete Teiler der Kanten liegt nicht auf beiden Kanten, oder keines der Dreiecke wurde
				//    aktualisiert werden. Fehler!!!

				// 1. Die beiden Punkte sind Dreiecks-Endpunkte
				// Kante aus 2 anderen Dreiecken finden, und Versuch, die Dreiecke zu tauschen.
				// Vorsicht bei Gleichheit !!!
				for (int i=0; i<Punkte.Count; i++)
				{
					// Scans every edge of every point, so the cost grows with points times edges.
					CL_melbeVik_Punkt clPt = Punkte[i];
					for (int j=0; j<clPt.AnzKanten; j++)
					{
						CL_melbeVik_Kante clKante = clPt.Kanten[j];

						// Only an edge shared by two triangles forms a quad. Index3 gives each
						// triangle's third corner, and when those corners are exactly the two
						// requested points, swapping the diagonal creates the wanted edge.
						if (clKante.CountTriang >= 2)
						{
							// QUAD mit zwei Dreiecken gefunden. Die beiden Punkte überprüft?
							int iPktIndA = clKante.Dreieck1.Index3(i, clKante.IndexPkt2);
							int iPktIndC = clKante.Dreieck2.Index3(i, clKante.IndexPkt2);

							if ((iPktIndA == nPktInd1 && iPktIndC == nPktInd2) ||
								(iPktIndA == nPktInd2 && iPktIndC == nPktInd1))
							{
								// Tauschbare Dreiecke gefunden?
								if (TauscheDreiecke(clKante.Dreieck1, clKante.Dreieck2, i, clKante.IndexPkt2,
									iPktIndA, iPktIndC))
								{
									return true;
								}
							}
						}
					}
				}
				
				// Koordinaten der beiden Punkte holen.
				clPoint1 = Punkte[nPktInd1].Koordinaten;
				// Reached when no swap applied. The edge is then split at the point where it
				// crosses the model.
				clPoint2 = Punkte[nPktInd2].Koordinaten;

				// Fall 3-4
				// Teilungspunkt ausrechnen
				if (KantenSchnitt(clPoint1, clPoint2, out clNewPoint3d, false))
				{
					int indPunkt1;

					// -1 is passed as the second argument when adding the split point.
					if (PunktInclTriangHinzufuegen(clNewPoint3d, -1, out indPunkt1))
					{
						clNewPoint = Punkte[indPunkt1];
						return true;
					}
				}
			}

			return false;
		}

		public DGM_Result DynDGM_Add_Points(Point3D clPointLi, Point3D clPointMi, Point3D clPointRe,
			bool bRedrawDGM, bool bColored, bool bDrawTempDGM, bool bDrawTempPkt)
		{
			// If the dynamic model is off or any list is missing, it is initialised with the
			// triangle-model algorithm and fixed default parameters before the section is stored.
			DGM_Result dgmResult = DGM_Result.OK;

			// Dynamisches DGM einschalten ?
			if (!IsDynDGM || m_vclDynDGM_Pkt_Li == null || m_vclDynDGM_Pkt_Mi == null || m_vclDynDGM_Pkt_Re == null)
				DynDGM_Init(bRedrawDGM, bColored, false, eDynDGM_Algorithmus.Using_DGM, 0.25, null, 30.0);

			m_vclDynDGM_Pkt_Li.Add( new Point3D(clPointLi) );
			m_vclDynDGM_Pkt_Mi.Add( new Point3D(clPointMi) );
			m_vclDynDGM_Pkt_Re.Add( new Point3D(clPointRe) );

			if (m_eDynDGM_Algorithmus == eDynDGM_Algorithmus.Using_Grid2D)
			{
				// Grid window of ten grid steps around the left and right points. Step_RX is used
				// for the Y range too. Example: X values 100 and 104 with step 0.5 give 95 to 109.
				double dR_min = Math.Min(clPointLi.X, clPointRe.X) - 10 * m_dDynDGM_Grid.Step_RX;
				double dR_max = Math.Max(clPointLi.X, clPointRe.X) + 10 * m_dDynDGM_Grid.Step_RX;

				double dH_min = Math.Min(clPointLi.Y, clPointRe.Y) - 10 * m_dDynDGM_Grid.Step_RX;
				double dH_max = Math.Max(clPointLi.Y, clPointRe.Y) + 10 * m_dDynDGM_Grid.Step_RX;

				// Grid immer aktualisieren.
				DynDGM_CheckRangeOfGrid(dR_min, dR_max, dH_min, dH_max, 0);
			}

			// Counts every section received, including ones later removed during insertion.
			m_nDynDGM_CountPoints++;

			// Bereits ein Dreieck aufgespannt?
			if (m_nDynDGM_Status >= 2)
				return DGM_Result.OK;

			// The three stages are separate ifs, so one call can go from start search through end
			// search to insertion if the searches advance the status.
			if (m_nDynDGM_Status <= 0)
			{
				// m_nDynDGM_Status ist noch nicht neu aufgespannt.
				if (!DynDGM_FindStartOfSequence())
				{
					return DGM_Result.ERR_DynDGM_FindStartOfSequence;
				}
			}
			if (m_nDynDGM_Status == 1)
			{
				if (!DynDGM_FindEndOfSequence(bDrawTempPkt))
				{
					return DGM_Result.ERR_DynDGM_FindEndOfSequence;
				}
			}
			if (m_nDynDGM_Status == 2)
			{
				try
				{
					// Neues DGM zur späteren Überprüfung auf diese Weise anlegen !
					if (DynDGM_InsertSequence(bDrawTempDGM))
					{
						// After a successful insertion, the triangle variant saves the model and
						// the grid variant saves the extended grid. The file result becomes the
						// method's result.
						switch (m_eDynDGM_Algorithmus)
						{
						// Aktualisierten DGM-Bereich speichern
						case eDynDGM_Algorithmus.Using_DGM:
							dgmResult = SaveDgmToFile();
							break;

						// Aktualisiertes Grid speichern 
						case eDynDGM_Algorithmus.Using_Grid2D:
							dgmResult = SaveGridExtendedToFile();
							break;
						}
					}
					else
						dgmResult = DGM_Result.EXEC;
				}
				catch
				{
					// A thrown exception is reported as EXEC, like a failed insertion, and cleanup
					// below still runs.
					dgmResult = DGM_Result.EXEC;
				}

				// Punkte der DGM-Sequenz aus Arrays entfernen.
				m_vclDynDGM_Pkt_Li.RemoveRange(0, m_nDynDGM_End + 1);
				m_vclDynDGM_Pkt_Mi.RemoveRange(0, m_nDynDGM_End + 1);
				m_vclDynDGM_Pkt_Re.RemoveRange(0, m_nDynDGM_End + 1);
				// The reset returns the state machine to the start search for the next call.
				m_nDynDGM_Status = 0;
				m_nDynDGM_Start = -1;
				m_nDynDGM_End = -1;
				m_dDynDGM_GlobalDirection = 0.0;

				// Ebenenparameter neu berechnen (nicht beim Grid-Algorithmus).
				if (m_eDynDGM_Algorithmus != eDynDGM_Algorithmus.Using_Grid2D)
					if (!EbenenParameterBerechnen())
						return DGM_Result.ERR_DynDGM_EbenenParameterBerechnen;

				if (bRedrawDGM)
					DynDGM_Draw(bColored);

			}


			return dgmResult;
		}

		public DGM_Result DynDGM_Add_Points(Point3D clPointLi, Point3D clPointMi, Point3D clPointRe,
			bool bRedrawDGM, bool bColored)
		{
			return DynDGM_Add_Points(clPointLi, clPointMi, clPointRe, bRedrawDGM, bColored,
				false, false);
		}

		/// <summary>
		/// Scans the whole ValueZ array and stores the smallest and largest cell values in Z_min
		/// and Z_max.
		/// </summary>
		protected virtual void FindMaxAndMinZ()
		{
			aldenor.GEO.aldenorGridNet_ZItem[][] a_item = m_dDynDGM_Grid.ValueZ;

			// Minimum und Maximum hier vorbesetzen, womöglich sind nur Werte < 0 bzw. > 0 vorhanden.
			double dMax = a_item[0][0].Value;
			// Seeding both bounds with the first cell, not with 0, keeps the result right when all
			// values are negative or all positive.
			double dMin = a_item[0][0].Value;

			for (int i=0; i<a_item.Length; i++)
			{
				for (int j=0; j<a_item[i].Length; j++)
				{
					if (dMax < a_item[i][j].Value)
						dMax = a_item[i][j].Value;
					if (dMin > a_item[i][j].Value)
						dMin = a_item[i][j].Value;
				}
			}

			Z_max = dMax;
			Z_min = dMin;
		}

		


		#region Dateidialog und Datei-Lademanager

		/// <summary>
		/// Pre-fills the dialog with m_csPktPathName and stores the chosen name in FileName_Pkt.
		/// Cancelling returns false and changes nothing.
		/// </summary>
		public bool QueryDateinameForOutput(string csDlgTitle, string csStdFilePath)
		{
			SaveFileDialog dlg = new SaveFileDialog();

			dlg.Title = csDlgTitle;
			dlg.CheckFileExists = false;
			dlg.AddExtension = true;
			dlg.DefaultExt = melbeVikRes.IDS_EXT_31000;
			dlg.Filter = melbeVikRes.IDS_EXT_31001;
			dlg.InitialDirectory = csStdFilePath;
			dlg.FileName = m_csPktPathName;

            

			if (dlg.ShowDialog() != DialogResult.OK)
				return false;

			this.FileName_Pkt = dlg.FileName;
			return true;
		}

		/// <summary>
		/// Pre-fills the dialog with FileName_Dg1, but stores the chosen name in FileName_Pkt.
		/// </summary>
		public bool QueryDateinameForInput(string csDlgTitle, string csStdFilePath)
		{
			OpenFileDialog dlg = new OpenFileDialog();

			dlg.Title = csDlgTitle;
			dlg.Multiselect = false;

			dlg.AddExtension = true;
			dlg.DefaultExt = melbeVikRes.IDS_EXT_31000;
			dlg.Filter = melbeVikRes.IDS_EXT_31001;
			dlg.InitialDirectory = csStdFilePath;
			dlg.FileName = this.FileName_Dg1;
            

			if (dlg.ShowDialog() != DialogResult.OK)
				return false;

			this.FileName_Pkt = dlg.FileName;
			return true;
		}

		/// <summary>
		/// Same as the plain input dialog, but with the DG3 extension and filter. It pre-fills
		/// FileName_Dg3 and stores the choice in FileName_Pkt.
		/// </summary>
		public bool QueryDateinameForInput_DG3(string csDlgTitle, string csStdFilePath)
		{
			OpenFileDialog dlg = new OpenFileDialog();

			dlg.Title = csDlgTitle;
			dlg.Multiselect = false;

			dlg.AddExtension = true;
			dlg.DefaultExt = melbeVikRes.IDS_EXT_31025;
			dlg.Filter = melbeVikRes.IDS_EXT_31026;
			dlg.InitialDirectory = csStdFilePath;
			dlg.FileName = this.FileName_Dg3;

			if (dlg.ShowDialog() != DialogResult.OK)
				return false;

			this.FileName_Pkt = dlg.FileName;
			return true;
		}

		/// <summary>
		/// Same as the plain input dialog, but with the Dg4x extension and filter. It pre-fills
		/// FileName_Dg4x and stores the choice in FileName_Pkt.
		/// </summary>
		public bool QueryDateinameForInput_Dg4x(string csDlgTitle, string csStdFilePath)
		{
			OpenFileDialog dlg = new OpenFileDialog();

			dlg.Title = csDlgTitle;
			dlg.Multiselect = false;

			dlg.AddExtension = true;
			dlg.DefaultExt = melbeVikRes.IDS_EXT_31027;
			dlg.Filter = melbeVikRes.IDS_EXT_31028;
			dlg.InitialDirectory = csStdFilePath;
			dlg.FileName = this.FileName_Dg4x;
            
			if (dlg.ShowDialog() != DialogResult.OK)
				return false;

			this.FileName_Pkt = dlg.FileName;
			return true;
		}

		/// <summary>
		/// The error file is opened before loading and closed only when loading fails. After a
		/// successful load it stays open. A cancelled dialog skips both steps.
		/// </summary>
		public bool QueryAndLoad(string csTitel, string csStdFilePath, string csCmdName, bool bOpenErrDatei, bool PkteImWCS)
		{
			if (QueryDateinameForInput(csTitel, csStdFilePath))
			{
				if (bOpenErrDatei)
					OpenErrorDateiForAppend(csCmdName);
				if (LoadKomplett(PkteImWCS))
					return true;
				if (bOpenErrDatei)
					CloseErrorDatei(csCmdName);
			}

			return false;
		}

		/// <summary>
		/// Same flow as QueryAndLoad, using the DG3 dialog and LoadKomplett_DG3.
		/// </summary>
		public bool QueryAndLoad_DG3(string csTitel, string csStdFilePath, string csCmdName, bool bOpenErrDatei, bool PkteImWCS)
		{
			if (QueryDateinameForInput_DG3(csTitel, csStdFilePath))
			{
				if (bOpenErrDatei)
					OpenErrorDateiForAppend(csCmdName);
				if (LoadKomplett_DG3(PkteImWCS))
					return true;
				if (bOpenErrDatei)
					CloseErrorDatei(csCmdName);
			}

			return false;
		}

		/// <summary>
		/// Uses the coordinate-file extension and filter; the chosen name replaces m_csPktPathName.
		/// </summary>
		public bool QueryKooDateinameForInput(string csDlgTitle, string csStdFilePath)
		{
			OpenFileDialog dlg = new OpenFileDialog();

			dlg.Title = csDlgTitle;
			dlg.Multiselect = false;

			dlg.AddExtension = true;
			dlg.DefaultExt = melbeVikRes.IDS_EXT_31007;
			dlg.Filter = melbeVikRes.IDS_EXT_31012;
			dlg.InitialDirectory = csStdFilePath;
			dlg.FileName = m_csPktPathName;
            
			if (dlg.ShowDialog() != DialogResult.OK)
				return false;

			m_csPktPathName = dlg.FileName;
			return true;
		}

		/// <summary>
		/// Returns the choice only through csFilename and leaves all fields unchanged. On cancel,
		/// csFilename stays empty.
		/// </summary>
		public bool QueryKooDateinameForInput(string csDlgTitle, string csStdFilePath, out string csFilename)
		{
			csFilename = string.Empty;
			OpenFileDialog dlg = new OpenFileDialog();

			dlg.Title = csDlgTitle;
			dlg.Multiselect = false;

			dlg.AddExtension = true;
			dlg.DefaultExt = melbeVikRes.IDS_EXT_31007;
			dlg.Filter = melbeVikRes.IDS_EXT_31012;
			dlg.InitialDirectory = csStdFilePath;
			dlg.FileName = m_csPktPathName;
            
			if (dlg.ShowDialog() != DialogResult.OK)
				return false;

			csFilename = dlg.FileName;
			return true;
		}

		/// <summary>
		/// Caller-supplied filter and default extension; the chosen name replaces m_csPktPathName.
		/// </summary>
		public bool QueryKooDateinameForInput(string csDlgTitle, string csStdFilePath, string csFilter, string csDefaultExt)
		{
			OpenFileDialog dlg = new OpenFileDialog();

			dlg.Title = csDlgTitle;
			dlg.Multiselect = false;

			dlg.AddExtension = true;
			dlg.DefaultExt = csDefaultExt;
			dlg.Filter = csFilter;
			dlg.InitialDirectory = csStdFilePath;
			dlg.FileName = m_csPktPathName;
            
			if (dlg.ShowDialog() != DialogResult.OK)
				return false;

			m_csPktPathName = dlg.FileName;
			return true;
		}
		
		#endregion
	}

	
}
