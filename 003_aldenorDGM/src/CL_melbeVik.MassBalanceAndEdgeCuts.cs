/*
 * Computes cut and fill (Abtrag and Auftrag) between this terrain model and a second one, and
 * intersects a segment with this model's triangle edges. Both Massenbilanz overloads pair every
 * triangle of this model with each triangle of clDgm2 whose bounding box overlaps it.
 * Massendifferenz supplies the volumes and areas for each pair, and the overloads add them up.
 * Optionally they fill a raster and write a REB22 listing, a geometry file, a PDF and a DGR
 * report, all named by clDgm2. They lower the global CLgtcTG.georoundoff while they run and
 * restore it on the break and normal exits. The KantenSchnitt overloads scan each point's edge
 * list and return either the first interior crossing or all crossings sorted by distance from the
 * start point, with heights interpolated along the crossed edge.
 */
using System;
using System.Collections.Generic;
using System.IO;

using aldenor.TG;
using aldenor.GEO;

namespace aldenor.DGM
{
	public partial class CL_melbeVik
	{
		/// <summary>
		/// Berechnet das Massenbilanz fuer den gegebene DGM (Abtrag). und den 2. DGM (Auftrag).
		/// </summary>
		/// <param name="clDgm2"> der Auftrag DGM</param>
		/// <param name="clAufAbtragRaster"> Ergebnis der gerasterten Massenbilanz in einem 2. Array. Sonst Null</param>
		/// <param name="dAuftrag"> Ergebnis der Massenbilanz. </param>
		/// <param name="dAbtrag"> Ergebnis der Massenbilanz.</param>
		/// <returns>TRUE = Berechnung erfolgreich; FALSE im Fehlerfall oder Abbruch</returns>
		public Boolean Massenbilanz(CL_melbeVik clDgm2, CL_melbeVik_Parameter_Massen clParamMassen, ref CL_melbeVik_AufAbtragRaster clAufAbtragRaster, out Double dAuftrag, out Double dAbtrag,
			                            out Double dGrundflaecheAuftrag, out Double dGrundflaecheAbtrag)
		{
			// Result model passed as the last argument to every Massendifferenz call; after the
			// loops it is saved as DG3 and exported to REB22 under clDgm2's file names.
			CL_melbeVik dgm = new CL_melbeVik(clDgm2.Application);
			// Both triangle objects are reused for every pair; Set reloads the corners, and the
			// box fields m_dXmin..m_dYmax are read right after it.
			CL_melbeVik_VolTriang clTriangAbtrag = new CL_melbeVik_VolTriang();
			CL_melbeVik_VolTriang clTriangAuftrag = new CL_melbeVik_VolTriang();
			Double dLagegenauigkeit;
			Int32 i1, i2, i3;
			double dMassderFlaecheAuftrag;
			double dMassderFlaecheAbtrag;
			double dGrundflaecheAuftrag1;
			double dGrundflaecheAbtrag1;
			double dOberflaecheAuftrag1 = 0d;
			double dOberflaecheAbtrag1 = 0d;
			double dOberflaecheAuftrag2 = 0d;
			double dOberflaecheAbtrag2 = 0d;
			string strFormat = string.Empty;
			bool bFound = true;
			string strStart = string.Empty;

			// Out values must be assigned before the first return, which can come from the raster
			// check below; on a user break they hold partial sums.
			dAuftrag = 0;
			dAbtrag = 0;
			dGrundflaecheAuftrag = 0;
			dGrundflaecheAbtrag = 0;

			// Surface totals summed over all pairs; the ...Hor sums feed the "Hor. 1" columns and
			// the ...1 sums feed the "Hor. 2" columns of the listing.
			Double dOberAbtragHor = 0d;
			Double dOberAuftrHor = 0d;
			Double dOberAbtrag1 = 0d;
			Double dOberAuftr1 = 0d;

			if (clParamMassen.m_bMitRaster)
			{
				// The raster is sized from the grid's column and row counts; a zero column count
				// counts as failure, returned before georoundoff is changed, so nothing needs
				// restoring.
				clAufAbtragRaster = new CL_melbeVik_AufAbtragRaster(clParamMassen.m_clGridNet.Count_RX, clParamMassen.m_clGridNet.Count_HY);

				if (clAufAbtragRaster.CountRX == 0)
				{
					return (false);
				}
			}

			/* vorhandene Ergebnisdateien loeschen */
			if (File.Exists(clDgm2.FileName_Dg3)) File.Delete(clDgm2.FileName_Dg3);
			// Every output file named by clDgm2 is removed first, so no result from an earlier run
			// remains when this run does not write that file.
			if (File.Exists(clDgm2.FileName_Dgr)) File.Delete(clDgm2.FileName_Dgr);
			if (File.Exists(clDgm2.FileName_REB22)) File.Delete(clDgm2.FileName_REB22);
			if (File.Exists(clDgm2.FileName_REB22_Lst)) File.Delete(clDgm2.FileName_REB22_Lst);
			if (File.Exists(clDgm2.FileName_REB22_ResultPDF)) File.Delete(clDgm2.FileName_REB22_ResultPDF);

			/* Lagegenauigkeit merken und eine niedrigere einstellen */
			dLagegenauigkeit = CLgtcTG.georoundoff;
			// Global tolerance used by the geometry routines; it must be put back on each exit
			// after this point, which the break return and the end of the method do.
			CLgtcTG.georoundoff = 1.0E-13;

			if (clParamMassen.m_bCreateREB22)
			{
				// The listing writer is kept on the parameter object; a null result means no
				// listing, and every later write checks for null.
				clParamMassen.m_clWriterREB22ResultListe = clDgm2.StartExportToREB_MassenberechnungResultListing(clDgm2.FileName_REB22_Lst, this);

				if (clParamMassen.m_clWriterREB22ResultListe != null)
				{
					// Three header lines whose columns line up with the row format used per
					// triangle pair and with the final totals line.
					string strText1 = "             Abtragsbereich                                      Auftragsbereich";
					string strText2 = "Dreiecksnr.  Grundfläche   Oberfläche   Oberfläche     Volumen   Grundfläche   Oberfläche   Oberfläche     Volumen";
					string strText3 = "             Überdeckung   Hor. 1       Hor. 2                   Überdeckung   Hor. 1       Hor. 2 ";
					clParamMassen.m_clWriterREB22ResultListe.WriteLine(strText1);
					clParamMassen.m_clWriterREB22ResultListe.WriteLine(strText2);
					clParamMassen.m_clWriterREB22ResultListe.WriteLine(strText3);
				}
			}

			/* Schleife ueber alle Dreiecke im Abtrag */
			for (int i = 0; i < m_clDreieck.Count; i++)
			{
				// Checked once per Abtrag triangle; on a break the tolerance is restored and false
				// returned, and writers opened so far stay as they are.
				if (CheckUserBreak())
				{
					CLgtcTG.georoundoff = dLagegenauigkeit;
					return (false);
				}

				// Indices into m_clPunkte; i1 to i3 are reused below for the corners of the second
				// model's triangle.
				i1 = m_clDreieck[i].m_lIndPkt1;
				i2 = m_clDreieck[i].m_lIndPkt2;
				i3 = m_clDreieck[i].m_lIndPkt3;

				// Reset per Abtrag triangle so its block header is written once, before its first
				// listed pair.
				bFound = true;

				clTriangAbtrag.Set(m_clPunkte[i1].m_dKoord, m_clPunkte[i2].m_dKoord, m_clPunkte[i3].m_dKoord);

				/* Schleife ueber alle Dreiecke im Auftrag */
				for (int j = 0; j < clDgm2.m_clDreieck.Count; j++)
				{
					i1 = clDgm2.m_clDreieck[j].m_lIndPkt1;
					i2 = clDgm2.m_clDreieck[j].m_lIndPkt2;
					i3 = clDgm2.m_clDreieck[j].m_lIndPkt3;

					clTriangAuftrag.Set(clDgm2.m_clPunkte[i1].m_dKoord, clDgm2.m_clPunkte[i2].m_dKoord, clDgm2.m_clPunkte[i3].m_dKoord);

					// Strict comparisons: boxes that only touch are skipped, e.g. Abtrag X 0..5
					// and Auftrag X 5..9 fails at 5 > 5. Every pair is still visited, so cost
					// grows with the product of both triangle counts.
					if (clTriangAbtrag.m_dXmin < clTriangAuftrag.m_dXmax && clTriangAbtrag.m_dXmax > clTriangAuftrag.m_dXmin && clTriangAbtrag.m_dYmin < clTriangAuftrag.m_dYmax && clTriangAbtrag.m_dYmax > clTriangAuftrag.m_dYmin)
					{
						// Receives both triangles, the raster switch, grid, raster and result
						// model, and returns four out values for each side: volume, base area and
						// two surface areas.
						Massendifferenz(clDgm2, clTriangAbtrag, clTriangAuftrag,
							              clParamMassen.m_bMitRaster, clParamMassen.m_clGridNet, clAufAbtragRaster,
							              out dMassderFlaecheAuftrag, out dMassderFlaecheAbtrag, out dGrundflaecheAuftrag1, out dGrundflaecheAbtrag1,
							              out dOberflaecheAuftrag1, out dOberflaecheAbtrag1, out dOberflaecheAuftrag2, out dOberflaecheAbtrag2, dgm);
						// All four values are summed even when both volumes are zero, so areas
						// from zero-volume pairs reach the totals but not the listing rows.
						dAuftrag += dMassderFlaecheAuftrag;
						dAbtrag += dMassderFlaecheAbtrag;
						dGrundflaecheAuftrag += dGrundflaecheAuftrag1;
						dGrundflaecheAbtrag += dGrundflaecheAbtrag1;
						dOberAuftrHor += dOberflaecheAuftrag1;
						dOberAbtragHor += dOberflaecheAbtrag1;
						dOberAuftr1 += dOberflaecheAuftrag2;
						dOberAbtrag1 += dOberflaecheAbtrag2;

						// Only pairs with a nonzero cut or fill volume produce a listing row.
						if (dMassderFlaecheAuftrag != 0 || dMassderFlaecheAbtrag != 0)
						{
							if (clParamMassen.m_bCreateREB22 &&
							    clParamMassen.m_clWriterREB22ResultListe != null)
							{
								// The first listed pair writes "10" plus the 1-based Abtrag
								// triangle number right-aligned in 8 characters, e.g. i = 4 gives
								// "10       5", then "mit". Its row is prefixed "20", and later
								// rows get two spaces so the columns stay aligned.
								if (bFound)
								{
									bFound = false;
									strStart = "20";
									strFormat = String.Format("10{0, 8:D}", i + 1);
									clParamMassen.m_clWriterREB22ResultListe.WriteLine(strFormat);
									strFormat = "mit";
									clParamMassen.m_clWriterREB22ResultListe.WriteLine(strFormat);
								}
								else
									strStart = "  ";

								// j + 1 is the 1-based triangle number in clDgm2; Abtrag values
								// come before Auftrag values, matching the header order.
								strFormat = String.Format("{0}{1, 8:D}   {2, 11:F3}   {3, 10:F3}   {4, 10:F3}  {5, 10:F3}    {6, 10:F3}   {7, 10:F3}   {8, 10:F3}  {9, 10:F3}", strStart, j + 1, dGrundflaecheAbtrag1, dOberflaecheAbtrag1, dOberflaecheAbtrag2, dMassderFlaecheAbtrag, dGrundflaecheAuftrag1, dOberflaecheAuftrag1, dOberflaecheAuftrag2, dMassderFlaecheAuftrag);
								clParamMassen.m_clWriterREB22ResultListe.WriteLine(strFormat);
							}
						}
					}
				}

				if (clParamMassen.m_bCreateREB22 &&
				    clParamMassen.m_clWriterREB22ResultListe != null)
				{
					// A blank line closes the block only if this Abtrag triangle produced at least
					// one row.
					if (bFound == false)
					{
						clParamMassen.m_clWriterREB22ResultListe.WriteLine();
					}
				}
			}

			if (dgm != null)
			{
				// The result model takes clDgm2's point file name, which the DG3 save below uses
				// as its target.
				dgm.FileName_Pkt = clDgm2.FileName_Pkt;

				if (clParamMassen.m_bCreateDG3 || clParamMassen.m_bDrawAufAbtrag)
				{
					// Without a name, a random file name under LocalApplicationData is generated
					// and written back to clDgm2 as well, so both objects refer to the same file.
					if (string.IsNullOrEmpty(clDgm2.FileName_Pkt))
					{
						clDgm2.FileName_Pkt = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Path.GetRandomFileName());
						dgm.FileName_Pkt = clDgm2.FileName_Pkt;
					}

					dgm.SaveDgmToFileAsDG3();
				}

				if (clParamMassen.m_bCreateREB22)
				{
					/* Export der Abtragsgeometrie und der Massenberechnung */
					clParamMassen.m_clWriterREB22 = dgm.StartExportToREBfile_Massenberechnung(clDgm2.FileName_REB22);
					// The REB22 writer is opened, filled from dgm, closed and set to null here, so
					// the close further down only acts on a writer left on the parameter object by
					// other code.
					dgm.ExportToREBfile_Massenberechnung_DG3(clParamMassen.m_clWriterREB22);
					clParamMassen.m_clWriterREB22.Close();
					clParamMassen.m_clWriterREB22 = null;

					// The PDF receives the summed totals, in the same order of surfaces as the
					// listing's totals line.
					ExportREB_ResultPDF("OBMENO-Volumenberechnung", m_csProjektName, this.BaseName, clDgm2.BaseName, clDgm2.FileName_REB22_ResultPDF,
															dAuftrag, dAbtrag, dGrundflaecheAuftrag, dGrundflaecheAbtrag, dOberAuftrHor, dOberAbtragHor, dOberAuftr1, dOberAbtrag1);
				}
			}

			if (clParamMassen.m_bCreateREB22)
			{
				if (clParamMassen.m_clWriterREB22ResultListe != null)
				{
					// Twelve spaces match the width of "Dreiecksnr. "; 103 dashes underline the
					// value columns. The totals line below uses the same column order as the rows.
					strFormat = new string(' ', 12) + new String('-', 103);
					clParamMassen.m_clWriterREB22ResultListe.WriteLine(strFormat);
					strFormat = String.Format("Endsumme:    {0, 11:F3}   {1, 10:F3}   {2, 10:F3}  {3, 10:F3}    {4, 10:F3}   {5, 10:F3}   {6, 10:F3}  {7, 10:F3}",
																	dGrundflaecheAbtrag, dOberAbtragHor, dOberAbtrag1, dAbtrag, dGrundflaecheAuftrag, dOberAuftrHor, dOberAuftr1, dAuftrag);
					clParamMassen.m_clWriterREB22ResultListe.WriteLine(strFormat);
				}

				if (clParamMassen.m_clWriterREB22 != null)
				{
					clParamMassen.m_clWriterREB22.Close();
				}

				if (clParamMassen.m_clWriterREB22ResultListe != null)
				{
					// The listing is closed only here, after the totals line, on the normal path.
					clParamMassen.m_clWriterREB22ResultListe.Close();
				}
			}

			/* alte Lagegenauigkeit wieder setzen */
			CLgtcTG.georoundoff = dLagegenauigkeit;

			// The DGR text report is built from resource format strings: header, timestamp as
			// dd.MM.yyyy HH:mm:ss, both model names, optional grid data, then total fill and cut.
			if (clParamMassen.m_bCreateDG3)
			{
				// Any exception while writing the report is caught and dropped, and the method
				// still returns true.
				try
				{
					StreamWriter swr = new StreamWriter(clDgm2.FileName_Dgr);

					if (swr == null)
					{
						return (true);
					}

					swr.WriteLine(Properties.melbeVikRes.IDS_DGMLIB_34100);
					swr.WriteLine(Properties.melbeVikRes.IDS_DGMLIB_34101, DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss"));
					swr.WriteLine(Properties.melbeVikRes.IDS_DGMLIB_34102, this.BaseName);
					swr.WriteLine(Properties.melbeVikRes.IDS_DGMLIB_34103, clDgm2.BaseName);

					if (clParamMassen.m_bMitRaster)
					{
						// Grid origin (bottom-left X/Y), step and column/row counts describe the
						// raster whose cells are listed below.
						swr.WriteLine(Properties.melbeVikRes.IDS_DGMLIB_34104, clParamMassen.m_clGridNet.Point_BottomLeft.X, clParamMassen.m_clGridNet.Point_BottomLeft.Y);
						swr.WriteLine(Properties.melbeVikRes.IDS_DGMLIB_34105, clParamMassen.m_clGridNet.Step_RX);
						swr.WriteLine(Properties.melbeVikRes.IDS_DGMLIB_34106, clParamMassen.m_clGridNet.Count_RX, clParamMassen.m_clGridNet.Count_HY);
					}

					swr.WriteLine(Properties.melbeVikRes.IDS_DGMLIB_34107, dAuftrag);
					swr.WriteLine(Properties.melbeVikRes.IDS_DGMLIB_34108, dAbtrag);

					if (clParamMassen.m_bMitRaster)
					{
						Double val;
						Double dAuftrZeil = 0d;
						Double dAbtrZeil = 0d;

						// Format for one cell line: 1-based column, 1-based row, fill, cut.
						string cs = Properties.melbeVikRes.IDS_DGMLIB_34109;

						/* Schleife ueber alle Zeilen im Auf- Abtrag-Raster- Array */
						for (int jj = 0; jj < clParamMassen.m_clGridNet.Count_HY; jj++)
						{
							/* Schleife ueber alle Spalten im Auf-Abtrag-Raster-Array */
							for (int ii = 0; ii < clParamMassen.m_clGridNet.Count_RX; ii++)
							{
								/* Masse mit den Rasterwerten merken */
								val = clAufAbtragRaster.Auftrag(ii, jj);
								// These sums run over all cells and are not reset per row, so the
								// final line gives raster-wide fill and cut.
								dAuftrZeil += val;
								val = clAufAbtragRaster.Abtrag(ii, jj);
								dAbtrZeil += val;

								// Rows are the outer loop, so the cells of one row are written
								// consecutively.
								swr.WriteLine(cs, ii + 1, jj + 1, clAufAbtragRaster.Auftrag(ii, jj), clAufAbtragRaster.Abtrag(ii, jj));
							}
						}

						swr.WriteLine();
						swr.WriteLine(Properties.melbeVikRes.IDS_DGMLIB_34110, dAuftrZeil, dAbtrZeil);
					}

					swr.Close();
				}
				catch { }
			}

			// True is returned whether or not the optional outputs were written.
			return (true);
		}


		/// <summary>
		/// Berechnet das Massenbilanz fuer den gegebene DGM (Abtrag). und den 2. DGM (Auftrag).
		/// </summary>
		/// <param name="clDgm2"> der Auftrag DGM</param>
		/// <param name="clAufAbtragRaster"> Ergebnis der gerasterten Massenbilanz in einem 2. Array. Sonst Null</param>
		/// <param name="dAuftrag"> Ergebnis der Massenbilanz. </param>
		/// <param name="dAbtrag"> Ergebnis der Massenbilanz.</param>
		/// <returns>TRUE = Berechnung erfolgreich; FALSE im Fehlerfall oder Abbruch</returns>
		public Boolean Massenbilanz(CL_melbeVik clDgm2, CL_melbeVik_Parameter_Massen clParamMassen, ref CL_melbeVik_AufAbtragRaster clAufAbtragRaster, out Double dAuftrag, out Double dAbtrag,
			                            out Double dGrundflaecheAuftrag, out Double dGrundflaecheAbtrag,
			                            out Double dOberflaecheAuftrag1, out Double dOberflaecheAbtrag1, out Double dOberflaecheAuftrag2, out Double dOberflaecheAbtrag2)
		{
			// Same procedure as the overload above, except that the four surface totals are
			// returned through out parameters and not kept in locals.
			CL_melbeVik dgm = new CL_melbeVik(clDgm2.Application);
			CL_melbeVik_VolTriang clTriangAbtrag = new CL_melbeVik_VolTriang();
			CL_melbeVik_VolTriang clTriangAuftrag = new CL_melbeVik_VolTriang();
			Double dLagegenauigkeit;
			Int32 i1, i2, i3;
			double dMassderFlaecheAuftrag;
			double dMassderFlaecheAbtrag;
			double dGrundflaecheAuftrag1;
			double dGrundflaecheAbtrag1;
			// Per-pair surface values from Massendifferenz; they are added into the out surface
			// totals after each call.
			double dOberAuftrag1 = 0d;
			double dOberAbtrag1 = 0d;
			double dOberAuftrag2 = 0d;
			double dOberAbtrag2 = 0d;
			string strFormat = string.Empty;
			bool bFound = true;
			string strStart = string.Empty;

			dAuftrag = 0;
			dAbtrag = 0;
			dGrundflaecheAuftrag = 0;
			dGrundflaecheAbtrag = 0;
			// The surface totals start at zero so the loop below can add into them directly.
			dOberflaecheAuftrag1 = 0;
			dOberflaecheAbtrag1 = 0;
			dOberflaecheAuftrag2 = 0;
			dOberflaecheAbtrag2 = 0;

			if (clParamMassen.m_bMitRaster)
			{
				// A zero column count returns false before any file is touched or the tolerance
				// changed.
				clAufAbtragRaster = new CL_melbeVik_AufAbtragRaster(clParamMassen.m_clGridNet.Count_RX, clParamMassen.m_clGridNet.Count_HY);

				if (clAufAbtragRaster.CountRX == 0)
				{
					return (false);
				}
			}

			/* vorhandene Ergebnisdateien loeschen */
			if (File.Exists(clDgm2.FileName_Dg3)) File.Delete(clDgm2.FileName_Dg3);
			if (File.Exists(clDgm2.FileName_Dgr)) File.Delete(clDgm2.FileName_Dgr);
			if (File.Exists(clDgm2.FileName_REB22)) File.Delete(clDgm2.FileName_REB22);
			if (File.Exists(clDgm2.FileName_REB22_Lst)) File.Delete(clDgm2.FileName_REB22_Lst);
			if (File.Exists(clDgm2.FileName_REB22_ResultPDF)) File.Delete(clDgm2.FileName_REB22_ResultPDF);

			/* Lagegenauigkeit merken und eine niedrigere einstellen */
			dLagegenauigkeit = CLgtcTG.georoundoff;
			// Lowered for the whole comparison; the break return and the end of the method both
			// restore the saved value.
			CLgtcTG.georoundoff = 1.0E-13;

			if (clParamMassen.m_bCreateREB22)
			{
				clParamMassen.m_clWriterREB22ResultListe = clDgm2.StartExportToREB_MassenberechnungResultListing(clDgm2.FileName_REB22_Lst, this);

				if (clParamMassen.m_clWriterREB22ResultListe != null)
				{
					string strText1 = "             Abtragsbereich                                      Auftragsbereich";
					string strText2 = "Dreiecksnr.  Grundfläche   Oberfläche   Oberfläche     Volumen   Grundfläche   Oberfläche   Oberfläche     Volumen";
					string strText3 = "             Überdeckung   Hor. 1       Hor. 2                   Überdeckung   Hor. 1       Hor. 2 ";
					clParamMassen.m_clWriterREB22ResultListe.WriteLine(strText1);
					clParamMassen.m_clWriterREB22ResultListe.WriteLine(strText2);
					clParamMassen.m_clWriterREB22ResultListe.WriteLine(strText3);
				}
			}

			/* Schleife ueber alle Dreiecke im Abtrag */
			for (int i = 0; i < m_clDreieck.Count; i++)
			{
				// On a break the out values hold the sums up to the previous Abtrag triangle.
				if (CheckUserBreak())
				{
					CLgtcTG.georoundoff = dLagegenauigkeit;
					return (false);
				}

				i1 = m_clDreieck[i].m_lIndPkt1;
				i2 = m_clDreieck[i].m_lIndPkt2;
				i3 = m_clDreieck[i].m_lIndPkt3;

				bFound = true;

				clTriangAbtrag.Set(m_clPunkte[i1].m_dKoord, m_clPunkte[i2].m_dKoord, m_clPunkte[i3].m_dKoord);

				/* Schleife ueber alle Dreiecke im Auftrag */
				for (int j = 0; j < clDgm2.m_clDreieck.Count; j++)
				{
					i1 = clDgm2.m_clDreieck[j].m_lIndPkt1;
					i2 = clDgm2.m_clDreieck[j].m_lIndPkt2;
					i3 = clDgm2.m_clDreieck[j].m_lIndPkt3;

					clTriangAuftrag.Set(clDgm2.m_clPunkte[i1].m_dKoord, clDgm2.m_clPunkte[i2].m_dKoord, clDgm2.m_clPunkte[i3].m_dKoord);

					// Half-open box overlap test; only overlapping pairs reach Massendifferenz.
					if (clTriangAbtrag.m_dXmin < clTriangAuftrag.m_dXmax && clTriangAbtrag.m_dXmax > clTriangAuftrag.m_dXmin && clTriangAbtrag.m_dYmin < clTriangAuftrag.m_dYmax && clTriangAbtrag.m_dYmax > clTriangAuftrag.m_dYmin)
					{
						Massendifferenz(clDgm2, clTriangAbtrag, clTriangAuftrag,
							              clParamMassen.m_bMitRaster, clParamMassen.m_clGridNet, clAufAbtragRaster,
							              out dMassderFlaecheAuftrag, out dMassderFlaecheAbtrag, out dGrundflaecheAuftrag1, out dGrundflaecheAbtrag1,
							              out dOberAuftrag1, out dOberAbtrag1, out dOberAuftrag2, out dOberAbtrag2, dgm);
						dAuftrag += dMassderFlaecheAuftrag;
						dAbtrag += dMassderFlaecheAbtrag;
						dGrundflaecheAuftrag += dGrundflaecheAuftrag1;
						dGrundflaecheAbtrag += dGrundflaecheAbtrag1;

						// Surface values are summed for every overlapping pair, including pairs
						// with zero volume.
						dOberflaecheAuftrag1 += dOberAuftrag1;
						dOberflaecheAbtrag1 += dOberAbtrag1;
						dOberflaecheAuftrag2 += dOberAuftrag2;
						dOberflaecheAbtrag2 += dOberAbtrag2;

						if (dMassderFlaecheAuftrag != 0 || dMassderFlaecheAbtrag != 0)
						{
							if (clParamMassen.m_bCreateREB22 &&
							    clParamMassen.m_clWriterREB22ResultListe != null)
							{
								// First nonzero pair of this Abtrag triangle: header line "10"
								// plus the 1-based number, then "mit", and its row gets the "20"
								// prefix.
								if (bFound)
								{
									bFound = false;
									strStart = "20";
									strFormat = String.Format("10{0, 8:D}", i + 1);
									clParamMassen.m_clWriterREB22ResultListe.WriteLine(strFormat);
									strFormat = "mit";
									clParamMassen.m_clWriterREB22ResultListe.WriteLine(strFormat);
								}
								else
									strStart = "  ";

								strFormat = String.Format("{0}{1, 8:D}   {2, 11:F3}   {3, 10:F3}   {4, 10:F3}  {5, 10:F3}    {6, 10:F3}   {7, 10:F3}   {8, 10:F3}  {9, 10:F3}", strStart, j + 1, dGrundflaecheAbtrag1, dOberAbtrag1, dOberAbtrag2, dMassderFlaecheAbtrag, dGrundflaecheAuftrag1, dOberAuftrag1, dOberAuftrag2, dMassderFlaecheAuftrag);
								clParamMassen.m_clWriterREB22ResultListe.WriteLine(strFormat);
							}
						}
					}
				}

				if (clParamMassen.m_bCreateREB22 &&
				    clParamMassen.m_clWriterREB22ResultListe != null)
				{
					if (bFound == false)
					{
						clParamMassen.m_clWriterREB22ResultListe.WriteLine();
					}
				}
			}

			if (dgm != null)
			{
				dgm.FileName_Pkt = clDgm2.FileName_Pkt;

				if (clParamMassen.m_bCreateDG3 || clParamMassen.m_bDrawAufAbtrag)
				{
					if (string.IsNullOrEmpty(clDgm2.FileName_Pkt))
					{
						// A generated name is written back to clDgm2 so the caller can find the
						// saved DG3 file afterwards.
						clDgm2.FileName_Pkt = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Path.GetRandomFileName());
						dgm.FileName_Pkt = clDgm2.FileName_Pkt;
					}

					dgm.SaveDgmToFileAsDG3();
				}

				if (clParamMassen.m_bCreateREB22)
				{
					/* Export der Abtragsgeometrie und der Massenberechnung */
					clParamMassen.m_clWriterREB22 = dgm.StartExportToREBfile_Massenberechnung(clDgm2.FileName_REB22);
					// The writer is closed and cleared right after the export, so the later close
					// check finds null on this path.
					dgm.ExportToREBfile_Massenberechnung_DG3(clParamMassen.m_clWriterREB22);
					clParamMassen.m_clWriterREB22.Close();
					clParamMassen.m_clWriterREB22 = null;

					// The PDF uses the same totals that are returned through the out parameters.
					ExportREB_ResultPDF("OBMENO-Volumenberechnung", m_csProjektName, this.BaseName, clDgm2.BaseName, clDgm2.FileName_REB22_ResultPDF,
															dAuftrag, dAbtrag, dGrundflaecheAuftrag, dGrundflaecheAbtrag, dOberflaecheAuftrag1, dOberflaecheAbtrag1, dOberflaecheAuftrag2, dOberflaecheAbtrag2);
				}
			}

			if (clParamMassen.m_bCreateREB22)
			{
				if (clParamMassen.m_clWriterREB22ResultListe != null)
				{
					strFormat = new string(' ', 12) + new String('-', 103);
					clParamMassen.m_clWriterREB22ResultListe.WriteLine(strFormat);
					// The totals line repeats the row column order: Abtrag base, both surfaces,
					// volume, then the same for Auftrag.
					strFormat = String.Format("Endsumme:    {0, 11:F3}   {1, 10:F3}   {2, 10:F3}  {3, 10:F3}    {4, 10:F3}   {5, 10:F3}   {6, 10:F3}  {7, 10:F3}",
																	dGrundflaecheAbtrag, dOberflaecheAbtrag1, dOberflaecheAbtrag2, dAbtrag, dGrundflaecheAuftrag, dOberflaecheAuftrag1, dOberflaecheAuftrag2, dAuftrag);
					clParamMassen.m_clWriterREB22ResultListe.WriteLine(strFormat);
				}

				if (clParamMassen.m_clWriterREB22 != null)
				{
					clParamMassen.m_clWriterREB22.Close();
				}

				if (clParamMassen.m_clWriterREB22ResultListe != null)
				{
					clParamMassen.m_clWriterREB22ResultListe.Close();
				}
			}

			/* alte Lagegenauigkeit wieder setzen */
			CLgtcTG.georoundoff = dLagegenauigkeit;

			if (clParamMassen.m_bCreateDG3)
			{
				try
				{
					// Report failures are swallowed by the surrounding catch and do not change the
					// return value.
					StreamWriter swr = new StreamWriter(clDgm2.FileName_Dgr);

					if (swr == null)
					{
						return (true);
					}

					swr.WriteLine(Properties.melbeVikRes.IDS_DGMLIB_34100);
					swr.WriteLine(Properties.melbeVikRes.IDS_DGMLIB_34101, DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss"));
					swr.WriteLine(Properties.melbeVikRes.IDS_DGMLIB_34102, this.BaseName);
					swr.WriteLine(Properties.melbeVikRes.IDS_DGMLIB_34103, clDgm2.BaseName);

					if (clParamMassen.m_bMitRaster)
					{
						swr.WriteLine(Properties.melbeVikRes.IDS_DGMLIB_34104, clParamMassen.m_clGridNet.Point_BottomLeft.X, clParamMassen.m_clGridNet.Point_BottomLeft.Y);
						swr.WriteLine(Properties.melbeVikRes.IDS_DGMLIB_34105, clParamMassen.m_clGridNet.Step_RX);
						swr.WriteLine(Properties.melbeVikRes.IDS_DGMLIB_34106, clParamMassen.m_clGridNet.Count_RX, clParamMassen.m_clGridNet.Count_HY);
					}

					swr.WriteLine(Properties.melbeVikRes.IDS_DGMLIB_34107, dAuftrag);
					swr.WriteLine(Properties.melbeVikRes.IDS_DGMLIB_34108, dAbtrag);

					if (clParamMassen.m_bMitRaster)
					{
						Double val;
						Double dAuftrZeil = 0d;
						Double dAbtrZeil = 0d;

						string cs = Properties.melbeVikRes.IDS_DGMLIB_34109;

						/* Schleife ueber alle Zeilen im Auf- Abtrag-Raster- Array */
						for (int jj = 0; jj < clParamMassen.m_clGridNet.Count_HY; jj++)
						{
							/* Schleife ueber alle Spalten im Auf-Abtrag-Raster-Array */
							for (int ii = 0; ii < clParamMassen.m_clGridNet.Count_RX; ii++)
							{
								/* Masse mit den Rasterwerten merken */
								val = clAufAbtragRaster.Auftrag(ii, jj);
								// Summed over the whole raster for the final line of the report.
								dAuftrZeil += val;
								val = clAufAbtragRaster.Abtrag(ii, jj);
								dAbtrZeil += val;

								swr.WriteLine(cs, ii + 1, jj + 1, clAufAbtragRaster.Auftrag(ii, jj), clAufAbtragRaster.Abtrag(ii, jj));
							}
						}

						swr.WriteLine();
						swr.WriteLine(Properties.melbeVikRes.IDS_DGMLIB_34110, dAuftrZeil, dAbtrZeil);
					}

					swr.Close();
				}
				catch { }
			}

			// True is returned whether or not the optional outputs were written.
			return (true);
		}


		/// <summary>
		/// Schnitt der durch die Kante Pkt1-Pkt2 gegebenen Linie mit den Dreieckskanten des DGM.
		/// Liefert den ersten gefundenen Schnittpunkt mit interpolierter Hoehe.
		/// </summary>
		/// <param name="clPkt1">Erster Punkt der Kante</param>
		/// <param name="clPkt2">Zweiter Punkt der kante</param>
		/// <param name="clIntersectionPoint">Schnittpunkt. Sonst NULL</param>
		/// <param name="bNurBrks">TRUE, nur an Bruchkanten schneiden; FALSE an allen Kanten</param>
		/// <returns>TRUE = Schnittpunkt gefunden; FALSE = Kein Schnittpunkt</returns>
		public Boolean KantenSchnitt(Point3D clPkt1, Point3D clPkt2, out Point3D clIntersectionPoint, Boolean bNurBrks)
		{
			Int32 j;
			Double d1, d2, k1, k2, dDZ, dDT, dDD;
			// clLaengsKante is the segment to test; clQuerKante is refilled with each terrain edge
			// in turn.
			LINE_2D clLaengsKante = new LINE_2D(), clQuerKante = new LINE_2D();
			Point3D clIP = new Point3D();

			// Stays null unless an interior crossing is found.
			clIntersectionPoint = null;

			clLaengsKante.p1.Set(clPkt1);
			clLaengsKante.p2.Set(clPkt2);

			/* X- und Y- Begrenzungen der Kante bestimmen */
			d1 = Math.Min(clPkt1.X, clPkt2.X);
			// Bounding box of the segment, used both for the quick rejection of edges and for the
			// strict interior test.
			d2 = Math.Max(clPkt1.X, clPkt2.X);
			k1 = Math.Min(clPkt1.Y, clPkt2.Y);
			k2 = Math.Max(clPkt1.Y, clPkt2.Y);

			/* Schleife ueber alle Punkte im DGM */
			for (j = 0; j < m_clPunkte.Count; j++)
			{
				/* Nur wenn der Gelaendepunkt Kanten hat */
				if (m_clPunkte[j].AnzKanten > 0)
				{
					/* Schleife ueber alle Kanten des Gelaendepunktes */
					for (Int32 k = 0; k < m_clPunkte[j].AnzKanten; k++)
					{
						/* Nur Kanten, welche nicht fuer die Kantenschnittprozedur markiert sind */
						if (m_clPunkte[j].m_clKanten[k].m_bTempIgnore != true)
						{
							/* Index des Endpunktes der Dreieckskante */
							var lKantPt2 = m_clPunkte[j].m_clKanten[k].m_lIndPkt2;
							/* X- und Y- Begrenzungen der Dreieckskante bestimmen */
							var dKantX1 = Math.Min(m_clPunkte[j].m_dKoord.X, m_clPunkte[lKantPt2].m_dKoord.X);
							// Each edge is stored at its start point j and ends at point
							// m_lIndPkt2; its box is compared inclusively with the segment's box.
							var dKantX2 = Math.Max(m_clPunkte[j].m_dKoord.X, m_clPunkte[lKantPt2].m_dKoord.X);
							var dKantY1 = Math.Min(m_clPunkte[j].m_dKoord.Y, m_clPunkte[lKantPt2].m_dKoord.Y);
							var dKantY2 = Math.Max(m_clPunkte[j].m_dKoord.Y, m_clPunkte[lKantPt2].m_dKoord.Y);

							/* Nur ueberpruefen, wenn die X- und Y- Begrenzungen der Dreieckskante die der Kante ueberlappen. */
							if (d1 <= dKantX2 && d2 >= dKantX1 && k1 <= dKantY2 && k2 >= dKantY1)
							{
								// With bNurBrks set, only edges whose m_eBruchkante is not
								// KEINE_KANTE are intersected; otherwise every edge is.
								if (bNurBrks == false || m_clPunkte[j].m_clKanten[k].m_eBruchkante != E_melbeVik_Poly.KEINE_KANTE)
								{
									clQuerKante.p1.Set(m_clPunkte[j].m_dKoord);
									clQuerKante.p2.Set(m_clPunkte[lKantPt2].m_dKoord);

									// intersect_ls_where writes the crossing into clIP, which is
									// reused for every edge; only a true result with nCnt equal to
									// 0 is taken.
									if (CLgtcTG.intersect_ls_where(clLaengsKante, clQuerKante, clIP, out Int32 nCnt) && nCnt == 0)
									{
										/* Nur wenn der Schnittpunkt nicht auf einem Endpunkt der Kante liegt */
										if (Math.Abs(clIP.X - clPkt1.X) >= 1.0e-9 || Math.Abs(clIP.Y - clPkt1.Y) >= 1.0e-9)
										{
											// A crossing counts as an endpoint only when both its
											// X and Y differences from that endpoint are below
											// 1e-9; such points are rejected.
											if (Math.Abs(clIP.X - clPkt2.X) >= 1.0e-9 || Math.Abs(clIP.Y - clPkt2.Y) >= 1.0e-9)
											{
												/* Schnittpunkt muss innerhalb der Kante liegen,
												 * auch bei waagrechter oder senkrechter Kante.
												*/
												if ((clIP.X > d1 && clIP.X < d2 && clIP.Y > k1 && clIP.Y < k2) ||
														(k1 == k2 && clIP.X > d1 && clIP.X < d2) ||
														(d1 == d2 && clIP.Y > k1 && clIP.Y < k2))
												{
													// The strict interior test has passed. The extra
													// horizontal and vertical cases are needed because,
													// e.g. from (0,0) to (10,0), Y can never lie
													// strictly between k1 and k2. The copy keeps the
													// result apart from the reused clIP.
													clIntersectionPoint = new Point3D(clIP);

													/* z-Wert auf der Dreieckskante mit Hilfe des 2D-Schnittpunktes interpolieren */
													dDZ = m_clPunkte[lKantPt2].m_dKoord.X - m_clPunkte[j].m_dKoord.X;
													// Height is interpolated linearly along the terrain
													// edge from point j. E.g. j at (0,0,100), end at
													// (4,2,108), crossing at X = 1: dDZ = 4, dDT = 1,
													// dDD = 8, Z = 102.
													dDT = clIntersectionPoint.X - m_clPunkte[j].m_dKoord.X;

													/* Falls die Kante in X-Richtung senkrecht verlaeuft,
													 * muss hier in Y-Richtung interpoliert werden */
													if (dDZ == 0)
													{
														// If the edge has no X extent, Y takes over; for an
														// edge of zero length in both axes, dDZ stays 0.
														dDZ = m_clPunkte[lKantPt2].m_dKoord.Y - m_clPunkte[j].m_dKoord.Y;
														dDT = clIntersectionPoint.Y - m_clPunkte[j].m_dKoord.Y;
													}

													dDD = m_clPunkte[lKantPt2].m_dKoord.Z - m_clPunkte[j].m_dKoord.Z;

													clIntersectionPoint.Z = m_clPunkte[j].m_dKoord.Z + (dDT * dDD / dDZ);
													// The first crossing found is returned, in order of
													// point index and then edge index, not the one
													// nearest to clPkt1.
													return (true);
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}

			// No edge gave an interior crossing, so clIntersectionPoint is null.
			return (false);
		}

		/// <summary>
		/// Schnitt der durch die Kante Pkt1-Pkt2 gegebenen Linie mit den Dreieckskanten des DGM und Abfrage nach allen Schnittpunkten.
		/// Die Schnittpunkte werden nach ihrem Abstand zu Pkt1 sortiert in die Liste eingefuegt.
		/// </summary>
		/// <param name="clPkt1">Erster Punkt der Kante</param>
		/// <param name="clPkt2">Zweiter Punkt der kante</param>
		/// <param name="ListNewPkt">Liste aller neu eingefuegten Schnittpunkte. </param>
		/// <param name="bNurBrks">TRUE, nur an Bruchkanten schneiden; FALSE an allen Kanten</param>
		/// <returns>Immer TRUE</returns>
		public Boolean KantenSchnitt(Point3D clPkt1, Point3D clPkt2, List<Point3D> ListNewPkt, Boolean bNurBrks)
		{
			// Collects every interior crossing into ListNewPkt. The list is not cleared, so points
			// already in it take part in the distance ordering.
			Int32 j, m, l;
			Double d1, d2, k1, k2, dDZ, dDT, dDD, dD1, dD2;
			LINE_2D clLaengsKante = new LINE_2D(), clQuerKante = new LINE_2D();
			Point3D clIP = new Point3D();

			// The segment and its bounding box are set up as in the single-result overload, with
			// the same filters and interior test below.
			clLaengsKante.p1.Set(clPkt1);
			clLaengsKante.p2.Set(clPkt2);

			/* X- und Y- Begrenzungen der Kante bestimmen */
			d1 = Math.Min(clPkt1.X, clPkt2.X);
			d2 = Math.Max(clPkt1.X, clPkt2.X);
			k1 = Math.Min(clPkt1.Y, clPkt2.Y);
			k2 = Math.Max(clPkt1.Y, clPkt2.Y);

			/* Schleife ueber alle Punkte im DGM */
			for (j = 0; j < m_clPunkte.Count; j++)
			{
				/* Nur wenn der Gelaendepunkt Kanten hat */
				if (m_clPunkte[j].AnzKanten > 0)
				{
					/* Schleife ueber alle Kanten des Gelaendepunktes */
					for (Int32 k = 0; k < m_clPunkte[j].AnzKanten; k++)
					{
						/* Nur Kanten, welche nicht fuer die Kantenschnittprozedur markiert sind */
						if (m_clPunkte[j].m_clKanten[k].m_bTempIgnore != true)
						{
							/* Index des Endpunktes der Dreieckskante */
							var lKantPt2 = m_clPunkte[j].m_clKanten[k].m_lIndPkt2;
							/* X- und Y- Begrenzungen der Dreieckskante bestimmen */
							var dKantX1 = Math.Min(m_clPunkte[j].m_dKoord.X, m_clPunkte[lKantPt2].m_dKoord.X);
							var dKantX2 = Math.Max(m_clPunkte[j].m_dKoord.X, m_clPunkte[lKantPt2].m_dKoord.X);
							var dKantY1 = Math.Min(m_clPunkte[j].m_dKoord.Y, m_clPunkte[lKantPt2].m_dKoord.Y);
							var dKantY2 = Math.Max(m_clPunkte[j].m_dKoord.Y, m_clPunkte[lKantPt2].m_dKoord.Y);

							/* Nur ueberpruefen, wenn die X- und Y- Begrenzungen der Dreieckskante die der Kante ueberlappen. */
							if (d1 <= dKantX2 && d2 >= dKantX1 && k1 <= dKantY2 && k2 >= dKantY1)
							{
								if (bNurBrks == false || m_clPunkte[j].m_clKanten[k].m_eBruchkante != E_melbeVik_Poly.KEINE_KANTE)
								{
									clQuerKante.p1.Set(m_clPunkte[j].m_dKoord);
									clQuerKante.p2.Set(m_clPunkte[lKantPt2].m_dKoord);

									// clIP is overwritten by each call, so every accepted crossing
									// is copied before being stored.
									if (CLgtcTG.intersect_ls_where(clLaengsKante, clQuerKante, clIP, out Int32 nCnt) && nCnt == 0)
									{
										/* Nur wenn der Schnittpunkt nicht auf einem Endpunkt der Kante liegt */
										if (Math.Abs(clIP.X - clPkt1.X) >= 1.0e-9 || Math.Abs(clIP.Y - clPkt1.Y) >= 1.0e-9)
										{
											if (Math.Abs(clIP.X - clPkt2.X) >= 1.0e-9 || Math.Abs(clIP.Y - clPkt2.Y) >= 1.0e-9)
											{
												/* Schnittpunkt muss innerhalb der Kante liegen,
												 * auch bei waagrechter oder senkrechter Kante.
												*/
												if ((clIP.X > d1 && clIP.X < d2 && clIP.Y > k1 && clIP.Y < k2) ||
														(k1 == k2 && clIP.X > d1 && clIP.X < d2) ||
														(d1 == d2 && clIP.Y > k1 && clIP.Y < k2))
												{
													// Insert position: the first entry farther from
													// clPkt1 than the new point, otherwise the end. E.g.
													// distances [2, 5] and a new 3 give l = 1; a tie
													// goes after the equal entry.
													l = 0;

													if (ListNewPkt.Count > 0)
													{
														l = ListNewPkt.Count;
														dD1 = clIP.Distance2D(clPkt1);

														for (m = 0; m < ListNewPkt.Count; m++)
														{
															dD2 = ListNewPkt[m].Distance2D(clPkt1);

															if (dD1 < dD2)
															{
																l = m;
																break;
															}
														}
													}

													// No duplicate check is made, so a crossing reached
													// through more than one edge is added once per edge.
													Point3D clP = new Point3D(clIP);

													if (l < ListNewPkt.Count)
													{
														ListNewPkt.Insert(l, clP);
													}
													else
													{
														ListNewPkt.Add(clP);
													}

													/* z-Wert auf der Dreieckskante mit Hilfe des 2D-Schnittpunktes interpolieren */
													dDZ = m_clPunkte[lKantPt2].m_dKoord.X - m_clPunkte[j].m_dKoord.X;
													// Z is set after insertion; the list holds this same
													// object, so the stored point receives the
													// interpolated height.
													dDT = clP.X - m_clPunkte[j].m_dKoord.X;

													/* Falls die Kante in X-Richtung senkrecht verlaeuft,
													 * muss hier in Y-Richtung interpoliert werden */
													if (dDZ == 0)
													{
														dDZ = m_clPunkte[lKantPt2].m_dKoord.Y - m_clPunkte[j].m_dKoord.Y;
														dDT = clP.Y - m_clPunkte[j].m_dKoord.Y;
													}

													dDD = m_clPunkte[lKantPt2].m_dKoord.Z - m_clPunkte[j].m_dKoord.Z;
													// Same interpolation as the single-result overload,
													// along X or along Y for an edge with no X extent.
													clP.Z = m_clPunkte[j].m_dKoord.Z + (dDT * dDD / dDZ);
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}

			// Returns true even when no crossing was found; callers check the list's count.
			return (true);
		}
	}
}
