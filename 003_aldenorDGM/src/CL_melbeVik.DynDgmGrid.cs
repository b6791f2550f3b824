/*
 * Keeps a height grid, m_dDynDGM_Grid, that grows on demand, and uses it to pick out a run of
 * matching points from the three parallel lists Li, Mi and Re. DynDGM_CheckRangeOfGrid enlarges
 * the grid when a requested rectangle reaches past it. It fills the new margin through
 * InterpolPktHoehe and shifts the old cells into place. DynDGM_FindStartOfSequence_UsingGrid then
 * sets m_nDynDGM_Start and status 1. DynDGM_FindEndOfSequence_UsingGrid reads that start, sets
 * m_nDynDGM_End, may insert a border point, trims sharply turning ends and sets status 2. All
 * three lists are changed in step, so an index means the same point position in each.
 */
using aldenor.GEO;

namespace aldenor.DGM
{
    //*******************************************************************
    /// <summary> 
    /// Bibliothek für Funktionen zur Digitalen Geländemodellierung 
    /// </summary> 
    //*******************************************************************
    public partial class CL_melbeVik
    {
        //
        // Methoden
        //
        private bool DynDGM_CheckRangeOfGrid(double dRXmin,
                                             double dRXmax,
                                             double dHYmin,
                                             double dHYmax,
                                             int nAddAdditionalItems)
        {
            //
            // Prüfen, ob die angefragten Punkte innerhalb bzw. ausserhalb des Rangenets liegen.
            // Bei Bedarf wird das Rangenet neu aufgebaut.
            //

            if (dRXmin >= m_dDynDGM_Grid.Point_BottomLeft.X && dRXmax <= m_dDynDGM_Grid.Point_TopRight.X &&
                dHYmin >= m_dDynDGM_Grid.Point_BottomLeft.Y && dHYmax <= m_dDynDGM_Grid.Point_TopRight.Y)
                return true;
            //
            // coordinates outside the grid range so rebuild new grid
            //
            int nDynDGM_Add_Anz_Left = 0;
            // Count of whole grid steps added on each side. A side that already covers the request
            // keeps 0, so its edge stays put and the index offsets below add nothing for it.
            int nDynDGM_Add_Anz_Bottom = 0;
            int nDynDGM_Add_Anz_Right = 0;
            int nDynDGM_Add_Anz_Top = 0;

            // new corners of the grid
            Point3D Pt_UL = new Point3D(m_dDynDGM_Grid.Point_BottomLeft);
            Point3D Pt_OR = new Point3D(m_dDynDGM_Grid.Point_TopRight);
            // The new grid takes step sizes, rotation, null value, Z scaling and the other listed
            // settings from the current one, and only its corners differ. Old cells therefore stay
            // aligned and map onto new ones by a pure index shift.
            aldenorGridNetExtended pNewGrid = new aldenorGridNetExtended();
            pNewGrid.Step_RX = m_dDynDGM_Grid.Step_RX;
            pNewGrid.Step_HY = m_dDynDGM_Grid.Step_HY;
            pNewGrid.Rotation = m_dDynDGM_Grid.Rotation;
            pNewGrid.Einfallen = m_dDynDGM_Grid.Einfallen;
            pNewGrid.NullValue = m_dDynDGM_Grid.NullValue;
            pNewGrid.ScaleZ = m_dDynDGM_Grid.ScaleZ;
            pNewGrid.OffsetZ = m_dDynDGM_Grid.OffsetZ;
            pNewGrid.YReversed = m_dDynDGM_Grid.YReversed;
            pNewGrid.With_Z_Extension = m_dDynDGM_Grid.With_Z_Extension;
            if (dRXmin < m_dDynDGM_Grid.Point_BottomLeft.X)
            {
                // One more step than the truncated distance, plus the caller's margin: with
                // BottomLeft.X 100, dRXmin 93, Step_RX 5 and nAddAdditionalItems 2, (int)(7/5)=1
                // gives 1+1+2=4 and the left edge moves to 100-20=80, safely below 93.
                nDynDGM_Add_Anz_Left = ((int)((m_dDynDGM_Grid.Point_BottomLeft.X - dRXmin) / pNewGrid.Step_RX) +
                                        1 + nAddAdditionalItems);
                Pt_UL.X -= nDynDGM_Add_Anz_Left * pNewGrid.Step_RX;
            }
            if (dHYmin < m_dDynDGM_Grid.Point_BottomLeft.Y)
            {
                nDynDGM_Add_Anz_Bottom = ((int)((m_dDynDGM_Grid.Point_BottomLeft.Y - dHYmin) / pNewGrid.Step_HY) +
                                           1 + nAddAdditionalItems);
                Pt_UL.Y -= nDynDGM_Add_Anz_Bottom * pNewGrid.Step_HY;
            }
            // The right and top edges grow outward by the same rule, so every edge moves by a
            // whole number of steps.
            if (dRXmax > m_dDynDGM_Grid.Point_TopRight.X)
            {
                nDynDGM_Add_Anz_Right = ((int)((dRXmax - m_dDynDGM_Grid.Point_TopRight.X) / pNewGrid.Step_RX) +
                                        1 + nAddAdditionalItems);
                Pt_OR.X += nDynDGM_Add_Anz_Right * pNewGrid.Step_RX;
            }
            if (dHYmax > m_dDynDGM_Grid.Point_TopRight.Y)
            {
                nDynDGM_Add_Anz_Top = ((int)((dHYmax - m_dDynDGM_Grid.Point_TopRight.Y) / pNewGrid.Step_HY) +
                                       1 + nAddAdditionalItems);
                Pt_OR.Y += nDynDGM_Add_Anz_Top * pNewGrid.Step_HY;
            }
            // Any exception while building the new grid returns false. m_dDynDGM_Grid is replaced
            // only at the very end, so the old grid then stays in use unchanged.
            try
            {
                // create the new grid
                pNewGrid.Set_PointUL(Pt_UL);
                pNewGrid.Set_PointOR(Pt_OR);
                pNewGrid.ElementeErmitteln();
                pNewGrid.Clear_ValueZ();
                pNewGrid.ClearData();
            }
            catch
            {
                return false;
            }
            // initialize the new grid
            int nDynDGM_TriangleNr = -1;
            Point3D Pt0 = new Point3D();
            // The left strip covers all rows, corners included. ValueZ and Data get the same
            // height, or NullValue with Defined false where interpolation fails.
            if (nDynDGM_Add_Anz_Left > 0)
            {
                for (int i = 0; i < nDynDGM_Add_Anz_Left; i++)
                {
                    for (int j = 0; j < pNewGrid.Count_HY; j++)
                    {
                        pNewGrid.PunktKoordinaten(Pt0, i, j);
                        if (InterpolPktHoehe(Pt0, ref nDynDGM_TriangleNr))
                        {
                            pNewGrid.ValueZ[i][j].Value = Pt0.Z;
                            pNewGrid.ValueZ[i][j].Defined = true;
                            pNewGrid.Data[i][j].Value = Pt0.Z;
                            pNewGrid.Data[i][j].Defined = true;
                        }
                        else
                        {
                            pNewGrid.ValueZ[i][j].Value = pNewGrid.NullValue;
                            pNewGrid.ValueZ[i][j].Defined = false;
                            pNewGrid.Data[i][j].Value = pNewGrid.NullValue;
                            pNewGrid.Data[i][j].Defined = false;
                        }
                    }
                }
            }
            // The right strip is the last nDynDGM_Add_Anz_Right columns, again over all rows, so
            // both right corners are filled here.
            if (nDynDGM_Add_Anz_Right > 0)
            {
                for (int i = pNewGrid.Count_RX - nDynDGM_Add_Anz_Right; i < pNewGrid.Count_RX; i++)
                {
                    for (int j = 0; j < pNewGrid.Count_HY; j++)
                    {
                        pNewGrid.PunktKoordinaten(Pt0, i, j);
                        if (InterpolPktHoehe(Pt0, ref nDynDGM_TriangleNr))
                        {
                            pNewGrid.ValueZ[i][j].Value = Pt0.Z;
                            pNewGrid.ValueZ[i][j].Defined = true;
                            pNewGrid.Data[i][j].Value = Pt0.Z;
                            pNewGrid.Data[i][j].Defined = true;
                        }
                        else
                        {
                            pNewGrid.ValueZ[i][j].Value = pNewGrid.NullValue;
                            pNewGrid.ValueZ[i][j].Defined = false;
                            pNewGrid.Data[i][j].Value = pNewGrid.NullValue;
                            pNewGrid.Data[i][j].Defined = false;
                        }
                    }
                }
            }
            // The bottom and top strips span only the old grid's columns, starting at offset
            // nDynDGM_Add_Anz_Left. Corner cells already filled by the left and right strips are
            // therefore not interpolated a second time.
            if (nDynDGM_Add_Anz_Bottom > 0)
            {
                for (int i = nDynDGM_Add_Anz_Left; i < nDynDGM_Add_Anz_Left + m_dDynDGM_Grid.Count_RX; i++)
                {
                    for (int j = 0; j < nDynDGM_Add_Anz_Bottom; j++)
                    {
                        pNewGrid.PunktKoordinaten(Pt0, i, j);
                        if (InterpolPktHoehe(Pt0, ref nDynDGM_TriangleNr))
                        {
                            pNewGrid.ValueZ[i][j].Value = Pt0.Z;
                            pNewGrid.ValueZ[i][j].Defined = true;
                            pNewGrid.Data[i][j].Value = Pt0.Z;
                            pNewGrid.Data[i][j].Defined = true;
                        }
                        else
                        {
                            pNewGrid.ValueZ[i][j].Value = pNewGrid.NullValue;
                            pNewGrid.ValueZ[i][j].Defined = false;
                            pNewGrid.Data[i][j].Value = pNewGrid.NullValue;
                            pNewGrid.Data[i][j].Defined = false;
                        }
                    }
                }
            }
            if (nDynDGM_Add_Anz_Top > 0)
            {
                for (int i = nDynDGM_Add_Anz_Left; i < nDynDGM_Add_Anz_Left + m_dDynDGM_Grid.Count_RX; i++)
                {
                    // The top rows are the last nDynDGM_Add_Anz_Top indices of the new HY range.
                    for (int j = pNewGrid.Count_HY - nDynDGM_Add_Anz_Top; j < pNewGrid.Count_HY; j++)
                    {
                        pNewGrid.PunktKoordinaten(Pt0, i, j);
                        if (InterpolPktHoehe(Pt0, ref nDynDGM_TriangleNr))
                        {
                            pNewGrid.ValueZ[i][j].Value = Pt0.Z;
                            pNewGrid.ValueZ[i][j].Defined = true;
                            pNewGrid.Data[i][j].Value = Pt0.Z;
                            pNewGrid.Data[i][j].Defined = true;
                        }
                        else
                        {
                            pNewGrid.ValueZ[i][j].Value = pNewGrid.NullValue;
                            pNewGrid.ValueZ[i][j].Defined = false;
                            pNewGrid.Data[i][j].Value = pNewGrid.NullValue;
                            pNewGrid.Data[i][j].Defined = false;
                        }
                    }
                }
            }
            // copy values of actual grid into the new grid
            for (int i = 0; i < m_dDynDGM_Grid.Count_RX; i++)
            {
                // Old cell (i, j) lands at (i + left count, j + bottom count). This fits the strip
                // layout above only while each axis of the new grid holds exactly the old count
                // plus the cells added on both sides.
                for (int j = 0; j < m_dDynDGM_Grid.Count_HY; j++)
                {
                    pNewGrid.ValueZ[i + nDynDGM_Add_Anz_Left][j + nDynDGM_Add_Anz_Bottom] = m_dDynDGM_Grid.ValueZ[i][j];
                    pNewGrid.Data[i + nDynDGM_Add_Anz_Left][j + nDynDGM_Add_Anz_Bottom] = m_dDynDGM_Grid.Data[i][j];
                }
            }
            // und gegen das neue Grid austauschen
            m_dDynDGM_Grid = null;
            // The swap comes after the grid is fully filled, so callers never see a half-built
            // grid.
            m_dDynDGM_Grid = pNewGrid;
            return true;
        }
        /// <summary>
        /// Scans from the front for the first index where the Li, Mi or Mi point passes the grid
        /// test, prepares heights there and records the start. The last index is never tested, so
        /// the last point can never become a start.
        /// </summary>
        private bool DynDGM_FindStartOfSequence_UsingGrid()
        {
            double dLi;
            double dMi;
            double dRe;
            bool bInsideLi;
            bool bInsideMi;
            bool bInsideRe;
            int nCount = m_vclDynDGM_Pkt_Li.Count;

            // InitVar
            m_nDynDGM_Start = -1;
            // Both markers are reset first, so any false return leaves no stale start or end.
            m_nDynDGM_End = -1;
            // find index at start of a section, that lies in the grid
            for (int i = 0; i < nCount - 1; i++)
            {
                // is the points inside the grid
                bInsideLi = m_dDynDGM_Grid.PunktUnterhalbVomRaster_Data(m_vclDynDGM_Pkt_Li[i], out dLi);
                bInsideMi = m_dDynDGM_Grid.PunktUnterhalbVomRaster_Data(m_vclDynDGM_Pkt_Mi[i], out dMi);
                bInsideRe = m_dDynDGM_Grid.PunktUnterhalbVomRaster_Data(m_vclDynDGM_Pkt_Re[i], out dRe);

                // The comments call a passing test "inside". For points that fail it, the height
                // handed back by the test is what gets stored.
                if (bInsideLi || bInsideMi || bInsideRe)   // at least one point lies inside the grid
                {
                    // At index 0 there is no earlier point, so the start is 0 and each failing
                    // point takes the height delivered by the test.
                    if (i == 0)  // it is the first one
                    {
                        if (!bInsideLi)
                            m_vclDynDGM_Pkt_Li[i].Z = dLi;
                        if (!bInsideMi)
                            m_vclDynDGM_Pkt_Mi[i].Z = dMi;
                        if (!bInsideRe)
                            m_vclDynDGM_Pkt_Re[i].Z = dRe;
                        m_nDynDGM_Start = i;
                        break;
                    }
                    // not the first. step back by one
                    double dHi;
                    // Otherwise the start steps back one point, so the sequence begins just before
                    // the test first passes. The three previous points get heights interpolated
                    // from Data. A NaN for any of them returns false with m_nDynDGM_Start still
                    // -1.
                    dHi = m_dDynDGM_Grid.Interpoliere_Data(m_vclDynDGM_Pkt_Li[i - 1]);
                    if (double.IsNaN(dHi))
                        return false;
                    m_vclDynDGM_Pkt_Li[i - 1].Z = dHi;
                    dHi = m_dDynDGM_Grid.Interpoliere_Data(m_vclDynDGM_Pkt_Mi[i - 1]);
                    if (double.IsNaN(dHi))
                        return false;
                    m_vclDynDGM_Pkt_Mi[i - 1].Z = dHi;
                    dHi = m_dDynDGM_Grid.Interpoliere_Data(m_vclDynDGM_Pkt_Re[i - 1]);
                    if (double.IsNaN(dHi))
                        return false;
                    m_vclDynDGM_Pkt_Re[i - 1].Z = dHi;

                    m_nDynDGM_Start = i - 1;
                    break;
                }
            }
            // When no start is found and more than two points remain, the oldest point is dropped
            // from all three lists, shortening them from the front. With two or fewer points
            // nothing is removed.
            if (m_nDynDGM_Start < 0)   // there is no actual line section in the grid
            {
                if (m_vclDynDGM_Pkt_Li.Count > 2)
                {
                    m_vclDynDGM_Pkt_Li.RemoveAt(0);
                    m_vclDynDGM_Pkt_Mi.RemoveAt(0);
                    m_vclDynDGM_Pkt_Re.RemoveAt(0);
                }
                return false;
            }
            // Status 1 means a start is known but no end yet.
            m_nDynDGM_Status = 1; // found a sequence that begins in the grid
            return true;
        }
        /// <summary>
        /// Walks forward from m_nDynDGM_Start, which DynDGM_FindStartOfSequence_UsingGrid must have
        /// set first (index i-1 is read), until all three points fail the on-or-below grid test.
        /// The sequence is closed at that index and both ends are trimmed. Returns false when no
        /// such index exists, with m_nDynDGM_End left at -1.
        /// </summary>
        private bool DynDGM_FindEndOfSequence_UsingGrid(bool bDrawPoints)
        {
            double dLi;
            double dMi;
            double dRe;
            bool bInsideLi;
            bool bInsideMi;
            bool bInsideRe;
            double dAngleLi;
            double dAngleMi;
            double dAngleRe;

            // nCount is read once, so the loop bound ignores the point inserted below; the loop
            // breaks right after that insert.
            int nCount = m_vclDynDGM_Pkt_Li.Count;
			m_nDynDGM_End = -1;
			m_dDynDGM_GlobalDirection = 0.0;

			for (int i = m_nDynDGM_Start + 1; i < nCount; i++)
			{
				// is the points inside the grid
				bInsideLi = m_dDynDGM_Grid.PunktUnterhalbVomOderAufRaster_Data(m_vclDynDGM_Pkt_Li[i], out dLi);
				bInsideMi = m_dDynDGM_Grid.PunktUnterhalbVomOderAufRaster_Data(m_vclDynDGM_Pkt_Mi[i], out dMi);
				bInsideRe = m_dDynDGM_Grid.PunktUnterhalbVomOderAufRaster_Data(m_vclDynDGM_Pkt_Re[i], out dRe);

				// Mixed case: when some but not all points pass, the failing ones get heights
				// interpolated from Data and the scan continues to the next index.
				if (!(bInsideLi && bInsideMi && bInsideRe))   // not all inside the grid
				{
					// so the three poinst are outside of the grid but ore points of the actual line sequence can be inside.
					//
					if (!bInsideLi && !bInsideMi && !bInsideRe) // all outside
					{
                        // All three fail: the flags are recomputed for index i-1. Only lists whose
                        // previous point passed get a border crossing below.
                        bInsideLi = m_dDynDGM_Grid.PunktUnterhalbVomOderAufRaster_Data(m_vclDynDGM_Pkt_Li[i - 1], out dLi);
						bInsideMi = m_dDynDGM_Grid.PunktUnterhalbVomOderAufRaster_Data(m_vclDynDGM_Pkt_Mi[i - 1], out dMi);
						bInsideRe = m_dDynDGM_Grid.PunktUnterhalbVomOderAufRaster_Data(m_vclDynDGM_Pkt_Re[i - 1], out dRe);

                        // insert the new ones
                        m_vclDynDGM_Pkt_Li.Insert(i, new Point3D(m_vclDynDGM_Pkt_Li[i]));
						m_vclDynDGM_Pkt_Mi.Insert(i, new Point3D(m_vclDynDGM_Pkt_Mi[i]));
						m_vclDynDGM_Pkt_Re.Insert(i, new Point3D(m_vclDynDGM_Pkt_Re[i]));

						// Where the previous point passed and Get_IntersectionPoint_Data finds a
						// crossing between i-1 and i, the copy is moved onto that crossing.
						// Otherwise it keeps the outside position of the original.
						Point3D Pt_schnittLi = new Point3D();
						Point3D Pt_schnittMi = new Point3D();
						Point3D Pt_schnittRe = new Point3D();
						// get the intersection points of the rasters
						if (bInsideLi && m_dDynDGM_Grid.Get_IntersectionPoint_Data(m_vclDynDGM_Pkt_Li[i - 1],
																				   m_vclDynDGM_Pkt_Li[i],
																				   out Pt_schnittLi))
						{
							// reset coordinates
							m_vclDynDGM_Pkt_Li[i].Set(Pt_schnittLi);
						}
						if (bInsideMi && m_dDynDGM_Grid.Get_IntersectionPoint_Data(m_vclDynDGM_Pkt_Mi[i - 1],
																				   m_vclDynDGM_Pkt_Mi[i],
																				   out Pt_schnittMi))
						{
							// reset coordinates
							m_vclDynDGM_Pkt_Mi[i].Set(Pt_schnittMi);
						}
						if (bInsideRe && m_dDynDGM_Grid.Get_IntersectionPoint_Data(m_vclDynDGM_Pkt_Re[i - 1],
																				   m_vclDynDGM_Pkt_Re[i],
																				   out Pt_schnittRe))
						{
							// reset coordinates
							m_vclDynDGM_Pkt_Re[i].Set(Pt_schnittRe);
						}
						// The sequence ends at the inserted point, and the original outside point
						// stays after it.
						m_nDynDGM_End = i;
						break;
					}
					// one is inside. reset coordinates
					if (!bInsideLi)
						m_vclDynDGM_Pkt_Li[i].Z = m_dDynDGM_Grid.Interpoliere_Data(m_vclDynDGM_Pkt_Li[i]);
					if (!bInsideMi)
						m_vclDynDGM_Pkt_Mi[i].Z = m_dDynDGM_Grid.Interpoliere_Data(m_vclDynDGM_Pkt_Mi[i]);
					if (!bInsideRe)
						m_vclDynDGM_Pkt_Re[i].Z = m_dDynDGM_Grid.Interpoliere_Data(m_vclDynDGM_Pkt_Re[i]);
				}
			}
			if (m_nDynDGM_End < 0)
				return false;
            // This branch drops every point up to and including the start from all three lists and
            // resets start, end and status to -1.
            if (m_nDynDGM_End == m_nDynDGM_Start) // only one point in area. it is not useful
            {
                m_vclDynDGM_Pkt_Li.RemoveRange(0, m_nDynDGM_Start + 1);
                m_vclDynDGM_Pkt_Mi.RemoveRange(0, m_nDynDGM_Start + 1);
                m_vclDynDGM_Pkt_Re.RemoveRange(0, m_nDynDGM_Start + 1);
                m_nDynDGM_Start = -1;
                m_nDynDGM_End = -1;
                m_nDynDGM_Status = -1;
                return false;
            }
            // Drawing covers the untrimmed range, before the start and end are moved below.
            if (bDrawPoints)
            {
                iDynDGM_DrawPointsOfActSequence(m_nDynDGM_Start, m_nDynDGM_End);
            }
			// global direction of line sequence
			m_dDynDGM_GlobalDirection = m_vclDynDGM_Pkt_Mi[m_nDynDGM_Start].Richtungswinkel(m_vclDynDGM_Pkt_Mi[m_nDynDGM_End]);

            //
            // Erste Sequnz bilden
            //
            if (m_nDynDGM_End - m_nDynDGM_Start + 1 > 2)
            {
                // Trimming needs at least three points. It measures each list's first segment
                // against the global Mi direction from start to end with MinAbsDiffWinkel. While
                // any list deviates by more than 100.0, in the angle units Richtungswinkel
                // returns, the start moves forward one point.
                dAngleLi = m_vclDynDGM_Pkt_Li[m_nDynDGM_Start].Richtungswinkel(m_vclDynDGM_Pkt_Li[m_nDynDGM_Start + 1]);
                dAngleLi = aldenorGeo.MinAbsDiffWinkel(m_dDynDGM_GlobalDirection, dAngleLi);
                dAngleMi = m_vclDynDGM_Pkt_Mi[m_nDynDGM_Start].Richtungswinkel(m_vclDynDGM_Pkt_Mi[m_nDynDGM_Start + 1]);
                dAngleMi = aldenorGeo.MinAbsDiffWinkel(m_dDynDGM_GlobalDirection, dAngleMi);
                dAngleRe = m_vclDynDGM_Pkt_Re[m_nDynDGM_Start].Richtungswinkel(m_vclDynDGM_Pkt_Re[m_nDynDGM_Start + 1]);
                dAngleRe = aldenorGeo.MinAbsDiffWinkel(m_dDynDGM_GlobalDirection, dAngleRe);

                // whilst line section is not longer one line
                while ((dAngleLi > 100.0 || dAngleMi > 100.0 || dAngleRe > 100.0) &&
                        m_nDynDGM_Start < m_nDynDGM_End - 1)
                {
                    // The condition Start < End-1 keeps at least two points: with Start 3 and End
                    // 8, Start can advance to 7 at most.
                    m_nDynDGM_Start++;
                    dAngleLi = m_vclDynDGM_Pkt_Li[m_nDynDGM_Start].Richtungswinkel(
                               m_vclDynDGM_Pkt_Li[m_nDynDGM_Start + 1]);
                    dAngleLi = aldenorGeo.MinAbsDiffWinkel(m_dDynDGM_GlobalDirection, dAngleLi);
                    dAngleMi = m_vclDynDGM_Pkt_Mi[m_nDynDGM_Start].Richtungswinkel(
                               m_vclDynDGM_Pkt_Mi[m_nDynDGM_Start + 1]);
                    dAngleMi = aldenorGeo.MinAbsDiffWinkel(m_dDynDGM_GlobalDirection, dAngleMi);
                    dAngleRe = m_vclDynDGM_Pkt_Re[m_nDynDGM_Start].Richtungswinkel(
                               m_vclDynDGM_Pkt_Re[m_nDynDGM_Start + 1]);
                    dAngleRe = aldenorGeo.MinAbsDiffWinkel(m_dDynDGM_GlobalDirection, dAngleRe);
                }
            }
            //
            // Letzte Sequnz bilden
            //
            if (m_nDynDGM_End - m_nDynDGM_Start + 1 > 2)
            {
                // The same test on the last segment moves the end back. The global direction stays
                // the one computed from the untrimmed range.
                dAngleLi = m_vclDynDGM_Pkt_Li[m_nDynDGM_End - 1].Richtungswinkel(m_vclDynDGM_Pkt_Li[m_nDynDGM_End]);
                dAngleLi = aldenorGeo.MinAbsDiffWinkel(m_dDynDGM_GlobalDirection, dAngleLi);
                dAngleMi = m_vclDynDGM_Pkt_Mi[m_nDynDGM_End - 1].Richtungswinkel(m_vclDynDGM_Pkt_Mi[m_nDynDGM_End]);
                dAngleMi = aldenorGeo.MinAbsDiffWinkel(m_dDynDGM_GlobalDirection, dAngleMi);
                dAngleRe = m_vclDynDGM_Pkt_Re[m_nDynDGM_End - 1].Richtungswinkel(m_vclDynDGM_Pkt_Re[m_nDynDGM_End]);
                dAngleRe = aldenorGeo.MinAbsDiffWinkel(m_dDynDGM_GlobalDirection, dAngleRe);

                // whilst line section is not longer one line
                while ((dAngleLi > 100.0 || dAngleMi > 100.0 || dAngleRe > 100.0) &&
                        m_nDynDGM_Start < m_nDynDGM_End - 1)
                {
                    m_nDynDGM_End--;
                    dAngleLi = m_vclDynDGM_Pkt_Li[m_nDynDGM_End - 1].Richtungswinkel(m_vclDynDGM_Pkt_Li[m_nDynDGM_End]);
                    dAngleLi = aldenorGeo.MinAbsDiffWinkel(m_dDynDGM_GlobalDirection, dAngleLi);
                    dAngleMi = m_vclDynDGM_Pkt_Mi[m_nDynDGM_End - 1].Richtungswinkel(m_vclDynDGM_Pkt_Mi[m_nDynDGM_End]);
                    dAngleMi = aldenorGeo.MinAbsDiffWinkel(m_dDynDGM_GlobalDirection, dAngleMi);
                    dAngleRe = m_vclDynDGM_Pkt_Re[m_nDynDGM_End - 1].Richtungswinkel(m_vclDynDGM_Pkt_Re[m_nDynDGM_End]);
                    dAngleRe = aldenorGeo.MinAbsDiffWinkel(m_dDynDGM_GlobalDirection, dAngleRe);
                }
            }
            // Status 2 marks a closed sequence from m_nDynDGM_Start to m_nDynDGM_End. Points
            // outside that range stay in the lists.
            m_nDynDGM_Status = 2;
            return true;
        }
    }
}
