using System;
using System.Collections.Generic;
using System.Text;
using aldenor.GEO;
using System.IO;
using Microsoft.Win32;
using System.Linq;
using aldenor.DGM.Properties;

namespace aldenor.DGM
{
	public partial class CL_melbeVik
	{
		/// <summary>
		/// Schreibt ein Rechtwertsystem mit Punktnummern und Gradienten
		/// </summary>
		public bool CreateGridNetFileNeigung(aldenorGridNet clGridNet, string csDateiname)
		{
			// The grid is written as fixed-width text lines with a culture from m_IO_CultureInfo,
			// so the decimal separator follows that setting and not the current UI culture.
			var clFile = new StreamWriter(csDateiname);

			if (clFile == null) { return false; }

			var clPunkt = new Point3D();
			int nP1, nP2, nP3;
			double dWknH = 0; double dWknV = 0; double dNeignungProz = 0;
			string csZeile = string.Empty;
			int nStdTriangIndex = -1;

			// Both loops use <=, so the grid has Count_HY + 1 rows and Count_RX + 1 columns of
			// points. The point names P0001/0001 are 1-based.
			for (int i = 0; i <= clGridNet.Count_HY; i++)
			{
				for (int j = 0; j <= clGridNet.Count_RX; j++)
				{
					clGridNet.PunktKoordinaten(clPunkt, j, i);		// X und Y 
					// Every grid point starts its triangle search again from the first triangle,
					// so a failed search for one point cannot affect the next.
					nStdTriangIndex = Dreiecke.IndexFirstTriang();
					nStdTriangIndex = SucheDreieckFuerPkt(clPunkt, nStdTriangIndex);
					// Grid points outside the network, and points whose triangle gives no slope,
					// are left out of the file with no placeholder line. The line count can
					// therefore be lower than the grid size.
					if (nStdTriangIndex >= 0)
					{
						nP1 = Dreiecke[nStdTriangIndex].m_lIndPkt1;
						nP2 = Dreiecke[nStdTriangIndex].m_lIndPkt2;
						nP3 = Dreiecke[nStdTriangIndex].m_lIndPkt3;

						if (m_clPunkte.Einfallen(nP1, nP2, nP3, true, ref dWknH, ref dWknV, ref dNeignungProz))
						{
							// The angle from Einfallen is divided by Rho and passed to Tan, giving
							// the slope gradient as a ratio scaled by 1000. An angle whose tangent
							// is 0.05 is written as 50.000.
							dNeignungProz = Math.Tan(dNeignungProz / aldenorGeo.Rho) * 1000.0;

							csZeile = string.Format(m_clApp.m_IO_CultureInfo,
																					"P{0:0000}/{1:0000}  {2, 15:F3}  {3, 15:F3}  {4, 10:F3}  {5, 10:F4}",
																					j + 1, i + 1, clPunkt.X, clPunkt.Y, dNeignungProz, dWknV);
							clFile.WriteLine(csZeile);
						}
					}
				}  // for j
			} // for i

			clFile.Close();
			return true;
		}


		/// <summary>
		/// FileName_Pkt is swapped only for the call to SaveDgmToFile, so the temporary copy goes
		/// to a random name under LocalApplicationData. The model keeps its own file name
		/// afterwards.
		/// </summary>
		public string SaveTemp()
		{
			string csTempFilename = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Path.GetRandomFileName());
			string csFilename_Pkt_alt = FileName_Pkt;
			FileName_Pkt = csTempFilename;
			SaveDgmToFile();
			FileName_Pkt = csFilename_Pkt_alt;
			// The caller owns the returned path and passes it back to RestoreTemp.
			return csTempFilename;
		}

		public bool RestoreTemp(string csTempFilename)
		{
			// LoadKomplett(string, bool) overwrites FileName_Pkt with the temp name. It is put
			// back here so later saves still go to the model's real file.
			string csFilename_Pkt_alt = FileName_Pkt;
			bool erg = LoadKomplett(csTempFilename, false);
			FileName_Pkt = csFilename_Pkt_alt;
			return erg;
		}

		/// <summary>
		/// This overload decides which format loader runs. Versions 0 and 1 keep the network in
		/// separate sibling files, so the reader is closed at once and LoadKomplett_V1 reopens
		/// those files from m_csPktPathName. Versions 2 to 6 read on from the current position of
		/// the header.
		/// </summary>
		public bool LoadKomplett(BinaryReader clReader, int nVersion, bool bPkteImWCS)
		{
			bool erg = true;

			switch (nVersion)
			{
				case 0:
				case 1:
					clReader.Close();
					erg = LoadKomplett_V1();
					break;
				case 2:
					erg = LoadKomplett_V2(clReader);
					break;
				case 3:
					erg = LoadKomplett_V3(clReader);
					break;
				case 4:
				case 5:
				case 6:
					erg = LoadKomplett_V4plus(clReader, nVersion);
					break;
				default:
					erg = false;
					break;
			}

			// For versions 0 and 1 the reader was already closed before the sub-loader ran.
			if (nVersion > 1)
			{
				clReader.Close();
			}

			if (erg)
			{
				// The outer boundary is put in counter-clockwise order only after a successful
				// load, because a failed load may leave the point list incomplete.
				m_clRand.GegenUhrzeigersinn(m_clPunkte);
			}

			// The non-short-circuit & still evaluates bPkteImWCS, but both operands are plain
			// bools, so the result is the same as &&.
			if (erg & bPkteImWCS)
			{
				TransAllPktToWcs();
			}
			return erg;
		}

		public int GetFileVersion(string csFileName_Dg1)
		{
			// The result is -1 when the file is missing. It is 0 when the header does not hold the
			// DgmDGXversion marker, which makes such files load as the oldest format.
			int verNr = -1;
			if (!File.Exists(csFileName_Dg1)) { return verNr; }
			var fs = new FileStream(csFileName_Dg1, FileMode.Open, FileAccess.Read);
			if (fs == null) { return verNr; }

			var clReader = new BinaryReader(fs, System.Text.Encoding.ASCII);
			if (clReader == null) { return verNr; }

			// Versionsnummer lesen
			string csVersion = "";
			char[] ach_Version = clReader.ReadChars(18);
			// A leading 'G' marks an 18-character fixed header. Any other first byte means the
			// header is a length-prefixed string, so the stream is rewound and read with
			// ReadString.
			if (ach_Version[0] == 'G')
			{
				csVersion = new string(ach_Version);
			}
			else
			{
				clReader.BaseStream.Position = 0;
				csVersion = clReader.ReadString();
			}
			clReader.Close();


			// gefundene Versionsnummer lesen
			verNr = 0;
			if (csVersion.Contains(melbeVikRes.DgmDGXversion))
			{
				// The three digits at offset 11 of the header are the format version, for example
				// 004 gives 4.
				verNr = int.Parse(csVersion.Substring(11, 3));
			}
			return verNr;
		}

		/// <summary>
		/// Lädt das übergebene Dreiecksnetz und alle die zugehörigen Brücheinträge
		/// </summary>
		/// <param name="bPkteImWCS">wenn <see langword="true"/> dan Pkte ins WCS konvertieren</param>
		public bool LoadKomplett(bool bPkteImWCS)
		{
			if (!File.Exists(FileName_Dg1))
			{
				return false;
			}
			var fs = new FileStream(FileName_Dg1, FileMode.Open, FileAccess.Read);
			if (fs == null)
			{
				return false;
			}
			var clReader = new BinaryReader(fs, System.Text.Encoding.ASCII);
			if (clReader == null) { return false; }

			// Versionsnummer lesen
			string csVersion = "";
			char[] ach_Version = clReader.ReadChars(18);
			if (ach_Version[0] == 'G')
			{
				csVersion = new string(ach_Version);
			}
			else
			{
				clReader.BaseStream.Position = 0;
				csVersion = clReader.ReadString();
			}

			// gefundene Versionsnummer lesen
			int verNr = 0;
			if (csVersion.Contains(melbeVikRes.DgmDGXversion))
			{
				verNr = int.Parse(csVersion.Substring(11, 3));
			}

			bool erg = LoadKomplett(clReader, verNr, bPkteImWCS);

			if (verNr > 1)
			{
				clReader.Close();
			}

			if (erg)
			{
				m_clRand.GegenUhrzeigersinn(m_clPunkte);
			}
			if (erg & bPkteImWCS)
			{
				TransAllPktToWcs();
			}
			return erg;
		}

		public bool LoadKomplett(string csFileName, bool bPkteImWCS)
		{
			// The file name is taken first because LoadKomplett(bool) and the V1 loaders derive
			// all file paths from it.
			FileName_Pkt = csFileName;
			return LoadKomplett(bPkteImWCS);
		}

		/// <summary>
		/// Liest alle Bruchkantenstrukturen im Format Gvers = 1020 100 100 100 ein,
		/// referenziert auf die Punkte aus einer *.pkt oder *.dg?-Datei.
		/// </summary>
		/// <returns><see langword="true"/>, wenn es Brüche gibt</returns>
		private bool LadeAlleBrkInsNetz_V1()
		{
			int i, k, anz1;
			int lIndPkt = -1;
			int attr_i;
			CL_melbeVik_POLYGON clBrk;
			CL_melbeVik_Punkt clPunkt;

			// All polygon flags are reset first, so a missing or empty .dg2 leaves the model
			// without breaklines and boundaries.
			m_bMit_Bruchkanten = false;
			m_bMit_Aussenrand = false;
			m_bMit_Innenrand = false;

			// Datei Polygone öffnen
			string fileNameDg2 = Path.ChangeExtension(m_csPktPathName, melbeVikRes.FileExt_dg2);
			if (!File.Exists(fileNameDg2))
			{
				return true;
			}

			var fs = new FileStream(fileNameDg2, FileMode.Open, FileAccess.Read);
			if (fs == null)
			{
				return true;
			}
			var clReader = new BinaryReader(fs);
			if (clReader == null)
			{
				return false;
			}

			// Versionsnummer lesen
			string csVersion = new string(clReader.ReadChars(18));
			int nVersion = 1;
			// Without the version marker, points are stored by name and coordinates (format 0).
			// With it, they are stored as point indices (format 1).
			if (!csVersion.Contains(melbeVikRes.DgmDGXversion)) { nVersion = 0; }


			// Anzahl Einträge lesen
			int anz = clReader.ReadInt32();
			if (anz == 0)
			{
				clReader.Close();
				return true;
			}

			short auswahl1 = clReader.ReadInt16();
			short auswahl2 = clReader.ReadInt16();
			short auswahl3 = clReader.ReadInt16();
			// Nutzer hat sich die Polygone selbst ausgesucht
			m_bMit_Bruchkanten = auswahl1 == 1 ? true : false;
			m_bMit_Aussenrand = auswahl2 != 0 ? true : false;
			m_bMit_Innenrand = auswahl3 == 1 ? true : false;

			for (k = 0; k < anz; k++)
			{
				// Anzahl Punkte anzahl1 lesen
				anz1 = clReader.ReadInt32();
				// Entries with zero points still count toward anz, so they advance k. If only
				// empty entries remain, loading ends successfully.
				while (anz1 == 0)
				{
					k++;
					if (k == anz)
					{
						clReader.Close();
						return true;
					}
					anz1 = clReader.ReadInt32();
				}

				clBrk = new CL_melbeVik_POLYGON();
				if (clBrk == null)
				{
					clReader.Close();
					return false;
				}

				short brkTyp = clReader.ReadInt16();
				short closed_short = clReader.ReadInt16();
				// Only a stored 1 means closed. For the outer boundary, by contrast, any non-zero
				// selection value counts as chosen.
				clBrk.m_bGeschlossen = closed_short == 1 ? true : false;
				clBrk.m_eTyp = (E_melbeVik_Poly)brkTyp;

				// Min- und Maxwerte lesen
				clBrk.m_dXmin = clReader.ReadDouble();
				clBrk.m_dXmax = clReader.ReadDouble();
				clBrk.m_dYmin = clReader.ReadDouble();
				clBrk.m_dYmax = clReader.ReadDouble();
				// Two more doubles follow the extents in each record. They are read only to keep
				// the stream aligned.
				double dummy = clReader.ReadDouble();
				dummy = clReader.ReadDouble();

				// Pkte lesen
				for (i = 0; i < anz1; i++)
				{
					switch (nVersion)
					{
						case 0:
							clPunkt = new CL_melbeVik_Punkt();

							// Point names are fixed 11-character fields padded with NUL, so the
							// padding is cut at the first NUL.
							clPunkt.m_csPunktNr = new string(clReader.ReadChars(11));
							attr_i = clPunkt.m_csPunktNr.IndexOf('\0');
							if (attr_i >= 0)
							{
								clPunkt.m_csPunktNr = clPunkt.m_csPunktNr.Remove(attr_i);
							}
							clPunkt.m_dKoord.X = clReader.ReadDouble();
							clPunkt.m_dKoord.Y = clReader.ReadDouble();
							clPunkt.m_dKoord.Z = clReader.ReadDouble();

							attr_i = 0;
							lIndPkt = m_clPunkte.SeqIndex(clPunkt.m_csPunktNr, out attr_i);
							// SeqIndex reports 2 when a name cannot be matched, which rejects the
							// whole file. It reports 1 when the point was matched under a new
							// name, which only marks the breaklines as modified.
							if (lIndPkt < 0 || attr_i == 2)
							{
								ErrorMessage(34062, melbeVikRes.IDS_DGMLIB_34062, DGM_ErrorLevel.DGM_FATAL_ERROR);
								clReader.Close();
								return false;
							} // wird irgendein Punkt einer Bruchkante nicht geladen, muss alles verworfen werden, weil die Datei fehlerhaft ist
							else if (attr_i == 1)
								m_bBRK_modified = true;   // ein Punkt wurde umbenannt
							break;
						case 1:
							lIndPkt = clReader.ReadInt32();
							if (lIndPkt < 0 || lIndPkt >= m_clPunkte.Count)
							{
								ErrorMessage(34062, melbeVikRes.IDS_DGMLIB_34062, DGM_ErrorLevel.DGM_FATAL_ERROR);
								clReader.Close();
								return false;
							}
							break;
					}

					clBrk.Add(lIndPkt);
				}

				// A closed polygon with at most three stored points repeats its first point and
				// spans two distinct points at most, so it is reduced to an open line.
				if (clBrk.Closed && anz1 <= 3)
				{
					clBrk.RemoveAt(clBrk.Count - 1);
					clBrk.m_bGeschlossen = false;
				}

				// An outer-boundary record replaces m_clRand. If there are several, the last one
				// wins. All other types are collected as breaklines or inner boundaries.
				if (clBrk.m_eTyp == E_melbeVik_Poly.AUSSENRAND)  // Außenrand dem Netz hinzufügen
				{
					m_clRand = clBrk;
				}
				else
					m_clBrks.Add(clBrk);

				// Every polygon must also mark the edge type on its points. A failure there stops
				// the load and keeps the polygons read so far.
				if (!m_clPunkte.DefinePktKantenTypVonBrk(clBrk))
				{
					clReader.Close();
					return false;
				}
			} // for k
			clReader.Close();
			return true;
		}

		/// <summary>
		/// Liest alle strukturen aus der Datei im Format Gvers = 1020 100 100 100 ein,
		/// erstellt daraus Pkteliste und referenziert auf die Punkte für die Liste der Polygone.
		/// </summary>
		/// <returns><see langword="true"/>, wenn es Dreiecke im Dreiecksnetz gibt</returns>
		internal bool LoadKomplett_V1()
		{
			// Format 1 keeps points in .dg0, triangles in .dg1 and polygons in .dg2, all next to
			// m_csPktPathName.
			var fs = new FileStream(Path.ChangeExtension(m_csPktPathName, melbeVikRes.FileExt_dg0), FileMode.Open, FileAccess.Read);
			if (fs == null) { return true; }

			var clReader = new BinaryReader(fs);
			if (clReader == null) { return false; }

			string csVersion = new string(clReader.ReadChars(18));
			// Files without the version header start directly with the point count, so the stream
			// is rewound.
			if (!csVersion.Contains(melbeVikRes.DgmDGXversion)) { fs.Position = 0; }

			m_bImBksTrianguliert = false;
			m_bPktImBks = false;
			// anz Pkte lesen
			int nAnz_Pkt = clReader.ReadInt32();
			for (int i = 0; i < nAnz_Pkt; i++)
			{
				var clPkt = new CL_melbeVik_Punkt();
				clPkt.m_csPunktNr = new string(clReader.ReadChars(11));
				int attr_i = clPkt.m_csPunktNr.IndexOf('\0');
				if (attr_i >= 0) { clPkt.m_csPunktNr = clPkt.m_csPunktNr.Remove(attr_i); }
				clPkt.m_dKoord.X = clReader.ReadDouble();
				clPkt.m_dKoord.Y = clReader.ReadDouble();
				clPkt.m_dKoord.Z = clReader.ReadDouble();

				clPkt.m_bBeruecksichtigen = true;        // für die Triangulation wichtig

				// IDs are 1-based in file order, so ID minus 1 equals the list index that
				// triangles and polygons refer to.
				clPkt.m_lID = i + 1;
				m_clPunkte.Add(clPkt);

				// gewisse Extremwerte ermitteln
				if (i == 0)
				{
					R_min = clPkt.m_dKoord.X; R_max = clPkt.m_dKoord.X;
					H_min = clPkt.m_dKoord.Y; H_max = clPkt.m_dKoord.Y;
					Z_min = clPkt.m_dKoord.Z; Z_max = clPkt.m_dKoord.Z;
				}
				else
				{
					R_min = Math.Min(R_min, clPkt.m_dKoord.X); R_max = Math.Max(R_max, clPkt.m_dKoord.X);
					H_min = Math.Min(H_min, clPkt.m_dKoord.Y); H_max = Math.Max(H_max, clPkt.m_dKoord.Y);
					Z_min = Math.Min(Z_min, clPkt.m_dKoord.Z); Z_max = Math.Max(Z_max, clPkt.m_dKoord.Z);
				}
				// Names of the form #n are generated numbers. The highest n is kept so that new
				// points continue after it. A name after the # that is not an integer makes
				// int.Parse throw.
				if (clPkt.m_csPunktNr.Length > 0 && clPkt.m_csPunktNr[0] == '#')
				{
					int nPktNr = int.Parse(clPkt.m_csPunktNr.Substring(1));
					LastPktNr = Math.Max(LastPktNr, nPktNr);
				}
			}
			clReader.Close();

			// Dreiecksnetz anhängen (lade NUR .DG1)
			var fs1 = new FileStream(FileName_Dg1, FileMode.Open, FileAccess.Read);
			var clReader1 = new BinaryReader(fs1);

			string csVersion1 = new string(clReader1.ReadChars(18));
			if (!csVersion1.Contains(melbeVikRes.DgmDGXversion)) { fs1.Position = 0; }

			// Alle Dreiecke des Dreiecksnetzes kopieren
			int nAnz_Triang = clReader1.ReadInt32();
			int nIndPkt1, nIndPkt2, nIndPkt3, nIndPkt4;
			bool bFehler = false;

			for (int i = 0; i < nAnz_Triang; i++)
			{
				nIndPkt1 = clReader1.ReadInt32();
				nIndPkt2 = clReader1.ReadInt32();
				nIndPkt3 = clReader1.ReadInt32();
				// Each triangle record holds four ints. The fourth is read only to move to the
				// next record.
				nIndPkt4 = clReader1.ReadInt32();
				// Any index outside the point list rejects the whole network, because a triangle
				// cannot refer to a point that was not loaded.
				if (nIndPkt1 < 0 || nIndPkt1 >= nAnz_Pkt || nIndPkt2 < 0 || nIndPkt2 >= nAnz_Pkt || nIndPkt3 < 0 || nIndPkt3 >= nAnz_Pkt)
				{
					clReader1.Close();
					ErrorMessage(34064, melbeVikRes.IDS_DGMLIB_34064, DGM_ErrorLevel.DGM_FATAL_ERROR);
					bFehler = true;
					break;
				}

				AddDreieck(nIndPkt1, nIndPkt2, nIndPkt3);
			}

			if (!bFehler)
			{
				clReader1.Close();

				if (LadeAlleBrkInsNetz_V1())
				{
					return true;
				}
			}
			// On any failure the model is cleared and reinitialised, so no half-loaded network
			// remains.
			Loeschen();
			Initialize();
			return false;
		}

		/// <summary>
		/// Lädt alle Interpretationsergebnisse des Formats Gvers = 1030 110 110 110 ein
		/// </summary>
		private bool LoadKomplett_V2(BinaryReader clReader)
		{
			m_bImBksTrianguliert = false;
			m_bPktImBks = false;
			// anz Pkte lesen
			int nAnz_Pkt = clReader.ReadInt32();
			for (int i = 0; i < nAnz_Pkt; i++)
			{
				var clPkt = new CL_melbeVik_Punkt();
				clPkt.m_csPunktNr = new string(clReader.ReadChars(11));
				int attr_i = clPkt.m_csPunktNr.IndexOf('\0');
				if (attr_i >= 0) { clPkt.m_csPunktNr = clPkt.m_csPunktNr.Remove(attr_i); }
				clPkt.m_dKoord.X = clReader.ReadDouble();
				clPkt.m_dKoord.Y = clReader.ReadDouble();
				clPkt.m_dKoord.Z = clReader.ReadDouble();

				clPkt.m_bBeruecksichtigen = true;        // für die Triangulation wichtig

				clPkt.m_lID = i + 1;
				m_clPunkte.Add(clPkt);

				// gewisse Extremwerte ermitteln
				if (i == 0)
				{
					R_min = clPkt.m_dKoord.X; R_max = clPkt.m_dKoord.X;
					H_min = clPkt.m_dKoord.Y; H_max = clPkt.m_dKoord.Y;
					Z_min = clPkt.m_dKoord.Z; Z_max = clPkt.m_dKoord.Z;
				}
				else
				{
					R_min = Math.Min(R_min, clPkt.m_dKoord.X); R_max = Math.Max(R_max, clPkt.m_dKoord.X);
					H_min = Math.Min(H_min, clPkt.m_dKoord.Y); H_max = Math.Max(H_max, clPkt.m_dKoord.Y);
					Z_min = Math.Min(Z_min, clPkt.m_dKoord.Z); Z_max = Math.Max(Z_max, clPkt.m_dKoord.Z);
				}
				if (clPkt.m_csPunktNr.Length > 0 && clPkt.m_csPunktNr[0] == '#')
				{
					int nPktNr = int.Parse(clPkt.m_csPunktNr.Substring(1));
					LastPktNr = Math.Max(LastPktNr, nPktNr);
				}
			}

			// Dreiecksnetz anhängen
			// alle Dreiecke kopieren
			int nAnz_Triang = clReader.ReadInt32();
			int nIndPkt1, nIndPkt2, nIndPkt3, nIndPkt4;
			for (int i = 0; i < nAnz_Triang; i++)
			{
				nIndPkt1 = clReader.ReadInt32();
				nIndPkt2 = clReader.ReadInt32();
				nIndPkt3 = clReader.ReadInt32();
				nIndPkt4 = clReader.ReadInt32();
				if (nIndPkt1 < 0 || nIndPkt1 >= nAnz_Pkt || nIndPkt2 < 0 || nIndPkt2 >= nAnz_Pkt || nIndPkt3 < 0 || nIndPkt3 >= nAnz_Pkt)
				{
					ErrorMessage(34064, melbeVikRes.IDS_DGMLIB_34064, DGM_ErrorLevel.DGM_FATAL_ERROR);
					return false;
				}

				AddDreieck(nIndPkt1, nIndPkt2, nIndPkt3);
			}

			// Alle Bruchkanten kopieren wenn vorhanden

			int nAnz_Brks;
			// From version 2 on, the three polygon selections are stored as Int32 instead of the
			// Int16 used in .dg2.
			int auswahl1 = clReader.ReadInt32();
			int auswahl2 = clReader.ReadInt32();
			int auswahl3 = clReader.ReadInt32();
			// Nutzer hat sich die Polygone selbst ausgesucht
			m_bMit_Bruchkanten = auswahl1 == 1 ? true : false;
			m_bMit_Aussenrand = auswahl2 != 0 ? true : false;
			m_bMit_Innenrand = auswahl3 == 1 ? true : false;

			if (m_bMit_Aussenrand)
			{
				// The outer boundary is read before the breakline count. This order is part of the
				// file layout.
				m_clRand.Load_V3(clReader, m_clPunkte);
			}

			if (m_bMit_Bruchkanten || m_bMit_Innenrand)
			{
				nAnz_Brks = clReader.ReadInt32();
				for (int i = 0; i < nAnz_Brks; i++)
				{
					var clBrk = new CL_melbeVik_POLYGON();
					if (clBrk.Load_V3(clReader, m_clPunkte))
					{
						m_clBrks.Add(clBrk);
					}
				} // for i
			}

			return true;
		}

		/// <summary>
		/// Lädt alle Interpretationsergebnisse des Formats Gvers = 1040 200 200 200 ein.
		/// Höhenattribut konvertierbar.
		/// </summary>
		private bool LoadKomplett_V3(BinaryReader clReader)
		{
			// From version 3 on, the attribute flag and the local coordinate system come before
			// the points. The system has to be loaded first because TransPktToUcs uses it for
			// every point.
			int auswahl0 = clReader.ReadInt32();
			m_bMit_Attributen = auswahl0 == 1 ? true : false;

			int nFlag = clReader.ReadInt32();
			m_bImBksTrianguliert = nFlag == 1 ? true : false;
			m_clBks.Load_V3(clReader);  // Koordinatensystem des ObjektND/ControlNDs

			// A network triangulated in the local system cannot be opened when only world
			// coordinates are allowed.
			if (m_bNurImWCS && m_bImBksTrianguliert)
			{
				ErrorMessage(34039, melbeVikRes.IDS_DGMLIB_34039, DGM_ErrorLevel.DGM_FATAL_ERROR);
				return false;
			}

			// anz Pkte lesen
			int nAnz_Pkt = clReader.ReadInt32();
			for (int i = 0; i < nAnz_Pkt; i++)
			{
				var clPkt = new CL_melbeVik_Punkt();
				clPkt.m_csPunktNr = new string(clReader.ReadChars(11));
				int attr_i = clPkt.m_csPunktNr.IndexOf('\0');
				if (attr_i >= 0) { clPkt.m_csPunktNr = clPkt.m_csPunktNr.Remove(attr_i); }
				clPkt.m_dKoord.X = clReader.ReadDouble();
				clPkt.m_dKoord.Y = clReader.ReadDouble();
				clPkt.m_dKoord.Z = clReader.ReadDouble();
				// Versions 3 and up store a fourth double per point as its height attribute.
				clPkt.m_dAttribut = clReader.ReadDouble();

				clPkt.m_bBeruecksichtigen = true;        // für die Triangulation wichtig

				clPkt.m_lID = i + 1;
				m_clPunkte.Add(clPkt);

				// gewisse Extremwerte ermitteln
				if (i == 0)
				{
					R_min = clPkt.m_dKoord.X; R_max = clPkt.m_dKoord.X;
					H_min = clPkt.m_dKoord.Y; H_max = clPkt.m_dKoord.Y;
					Z_min = clPkt.m_dKoord.Z; Z_max = clPkt.m_dKoord.Z;
				}
				else
				{
					R_min = Math.Min(R_min, clPkt.m_dKoord.X); R_max = Math.Max(R_max, clPkt.m_dKoord.X);
					H_min = Math.Min(H_min, clPkt.m_dKoord.Y); H_max = Math.Max(H_max, clPkt.m_dKoord.Y);
					Z_min = Math.Min(Z_min, clPkt.m_dKoord.Z); Z_max = Math.Max(Z_max, clPkt.m_dKoord.Z);
				}
				TransPktToUcs(i);  // Pkt-Koordinaten ins Koordinatensystem des Dreiecksnetzes transformieren

				if (clPkt.m_csPunktNr.Length > 0 && clPkt.m_csPunktNr[0] == '#')
				{
					int nPktNr = int.Parse(clPkt.m_csPunktNr.Substring(1));
					LastPktNr = Math.Max(LastPktNr, nPktNr);
				}
			}

			// wenn das Dreiecksnetz schon transformiert war dann Flag entsprechnd setzen
			m_bPktImBks = m_bImBksTrianguliert;

			// Dreiecksnetz anhängen
			// alle Dreiecke kopieren
			int nAnz_Triang = clReader.ReadInt32();
			int nIndPkt1, nIndPkt2, nIndPkt3, nIndPkt4;
			for (int i = 0; i < nAnz_Triang; i++)
			{
				nIndPkt1 = clReader.ReadInt32();
				nIndPkt2 = clReader.ReadInt32();
				nIndPkt3 = clReader.ReadInt32();
				nIndPkt4 = clReader.ReadInt32();
				if (nIndPkt1 < 0 || nIndPkt1 >= nAnz_Pkt || nIndPkt2 < 0 || nIndPkt2 >= nAnz_Pkt || nIndPkt3 < 0 || nIndPkt3 >= nAnz_Pkt)
				{
					ErrorMessage(34064, melbeVikRes.IDS_DGMLIB_34064, DGM_ErrorLevel.DGM_FATAL_ERROR);
					return false;
				}

				AddDreieck(nIndPkt1, nIndPkt2, nIndPkt3);
			}

			// Alle Bruchkanten kopieren wenn vorhanden

			int nAnz_Brks;
			int auswahl1 = clReader.ReadInt32();
			int auswahl2 = clReader.ReadInt32();
			int auswahl3 = clReader.ReadInt32();
			// Nutzer hat sich die Polygone selbst ausgesucht
			m_bMit_Bruchkanten = auswahl1 == 1 ? true : false;
			m_bMit_Aussenrand = auswahl2 != 0 ? true : false;
			m_bMit_Innenrand = auswahl3 == 1 ? true : false;

			if (m_bMit_Aussenrand)
			{
				m_clRand.Load_V3(clReader, m_clPunkte);
			}

			if (m_bMit_Bruchkanten || m_bMit_Innenrand)
			{
				nAnz_Brks = clReader.ReadInt32();
				for (int i = 0; i < nAnz_Brks; i++)
				{
					var clBrk = new CL_melbeVik_POLYGON();
					if (clBrk.Load_V3(clReader, m_clPunkte))
					{
						m_clBrks.Add(clBrk);
					}
				} // for i
			}
			return true;
		}

		/// <summary>
		/// Lädt alle Interpretationsergebnisse des Formats Gvers = 1050 200 200 200 ein
		/// </summary>
		private bool LoadKomplett_V4plus(BinaryReader clReader, int nVersion)
		{
			// In version 4 and up the flags are single-byte booleans instead of Int32.
			m_bMit_Attributen = clReader.ReadBoolean();

			// Flag Dyn-DGM lesen
			if (nVersion == 6)
			{   // bei ND- und CND-Dateien ist dies uninteressant
				m_bIsDynDGM = clReader.ReadBoolean();
			}

			bool nFlag = clReader.ReadBoolean();
			m_bImBksTrianguliert = nFlag;

			m_clBks.Load(clReader);

			if (m_bNurImWCS && m_bImBksTrianguliert)
			{
				ErrorMessage(34039, melbeVikRes.IDS_DGMLIB_34039, DGM_ErrorLevel.DGM_FATAL_ERROR);
				return false;
			}

			// anz Pkte lesen
			int nAnz_Pkt = clReader.ReadInt32();
			for (int i = 0; i < nAnz_Pkt; i++)
			{
				var clPkt = new CL_melbeVik_Punkt();
				// From version 4 on, point names are length-prefixed strings, so no NUL padding
				// needs to be removed.
				clPkt.m_csPunktNr = clReader.ReadString();
				clPkt.m_dKoord.X = clReader.ReadDouble();
				clPkt.m_dKoord.Y = clReader.ReadDouble();
				clPkt.m_dKoord.Z = clReader.ReadDouble();
				clPkt.m_dAttribut = clReader.ReadDouble();

				clPkt.m_bBeruecksichtigen = true;        // für die Triangulation wichtig

				clPkt.m_lID = i + 1;
				m_clPunkte.Add(clPkt);

				// gewisse Extremwerte ermitteln
				if (i == 0)
				{
					R_min = clPkt.m_dKoord.X; R_max = clPkt.m_dKoord.X;
					H_min = clPkt.m_dKoord.Y; H_max = clPkt.m_dKoord.Y;
					Z_min = clPkt.m_dKoord.Z; Z_max = clPkt.m_dKoord.Z;
				}
				else
				{
					R_min = Math.Min(R_min, clPkt.m_dKoord.X); R_max = Math.Max(R_max, clPkt.m_dKoord.X);
					H_min = Math.Min(H_min, clPkt.m_dKoord.Y); H_max = Math.Max(H_max, clPkt.m_dKoord.Y);
					Z_min = Math.Min(Z_min, clPkt.m_dKoord.Z); Z_max = Math.Max(Z_max, clPkt.m_dKoord.Z);
				}
				TransPktToUcs(i);  // Pkt-Koordinaten ins Koordinatensystem des Dreiecksnetzes transformieren

				if (clPkt.m_csPunktNr.Length > 0 && clPkt.m_csPunktNr[0] == '#')
				{
					int nPktNr = int.Parse(clPkt.m_csPunktNr.Substring(1));
					LastPktNr = Math.Max(LastPktNr, nPktNr);
				}
			}

			// wenn das Dreiecksnetz schon transformiert war dann Flag entsprechnd setzen
			m_bPktImBks = m_bImBksTrianguliert;

			// Dreiecksnetz anhängen
			// alle Dreiecke kopieren
			int nAnz_Triang = clReader.ReadInt32();
			int nIndPkt1, nIndPkt2, nIndPkt3, nIndPkt4;
			for (int i = 0; i < nAnz_Triang; i++)
			{
				nIndPkt1 = clReader.ReadInt32();
				nIndPkt2 = clReader.ReadInt32();
				nIndPkt3 = clReader.ReadInt32();
				nIndPkt4 = clReader.ReadInt32();
				if (nIndPkt1 < 0 || nIndPkt1 >= nAnz_Pkt || nIndPkt2 < 0 || nIndPkt2 >= nAnz_Pkt || nIndPkt3 < 0 || nIndPkt3 >= nAnz_Pkt)
				{
					ErrorMessage(34064, melbeVikRes.IDS_DGMLIB_34064, DGM_ErrorLevel.DGM_FATAL_ERROR);
					return false;
				}

				AddDreieck(nIndPkt1, nIndPkt2, nIndPkt3);
			}

			// Alle Bruchkanten kopieren wenn vorhanden

			int nAnz_Brks;
			m_bMit_Bruchkanten = clReader.ReadBoolean();
			m_bMit_Aussenrand = clReader.ReadBoolean();
			m_bMit_Innenrand = clReader.ReadBoolean();

			if (m_bMit_Aussenrand)
			{
				m_clRand.Load(clReader, m_clPunkte);
			}

			if (m_bMit_Bruchkanten || m_bMit_Innenrand)
			{
				nAnz_Brks = clReader.ReadInt32();
				for (int i = 0; i < nAnz_Brks; i++)
				{
					var clBrk = new CL_melbeVik_POLYGON();
					if (clBrk.Load(clReader, m_clPunkte))
					{
						m_clBrks.Add(clBrk);
					}
				} // for i
			}
			return true;
		}

		/// <summary>
		/// Lädt alle bisher ermittelten Pkte aus einer DGM-Datei *ND?
		/// </summary>
		/// <param name="bPkteImWCS">wenn <see langword="true"/> dan Pkte ins WCS konvertieren</param>
		public bool LoadKomplett_DG3(bool bPkteImWCS)
		{
			BinaryReader clReader;
			FileStream fs;
			string csVersion;
			int verNr = 0;

			// Set before reading, so the model counts as loaded from a DG3 file even when the load
			// fails.
			m_bIsDG3 = true;
			fs = new FileStream(FileName_Dg3, FileMode.Open, FileAccess.Read);
			if (fs == null) { return false; }

			clReader = new BinaryReader(fs);
			if (clReader == null) { return false; }

			bool erg = true;

			// Versionsnummer lesen
			csVersion = "";
			char[] ach_Version = clReader.ReadChars(18);
			if (ach_Version[0] == 'G')
			{
				csVersion = new string(ach_Version);
			}
			else
			{
				clReader.BaseStream.Position = 0;
				csVersion = clReader.ReadString();
			}

			// gefundene Versionsnummer lesen
			verNr = 0;
			if (csVersion.Contains(melbeVikRes.DgmDGXversion))
			{
				verNr = int.Parse(csVersion.Substring(11, 3));
			}
			switch (verNr)
			{
				case 0:
				case 1:
					erg = LoadKomplett_DG3_V1(clReader);
					break;
				case 2:
					erg = LoadKomplett_DG3_V2(clReader);
					break;
				case 3:
					erg = LoadKomplett_DG3_V3(clReader, bPkteImWCS);
					break;
				case 4:
					erg = LoadKomplett_DG3_V4(clReader, bPkteImWCS);
					break;
				case 5:
				case 6:
					// DG3 files of version 5 and 6 use the full model layout and share its loader.
					erg = LoadKomplett(clReader, verNr, bPkteImWCS);
					break;
				default:
					erg = false;
					break;
			}

			clReader.Close();

			if (erg & bPkteImWCS)
			{
				TransAllPktToWcs();
			}
			return erg;
		}

		public bool LoadKomplett_DG3_V1(BinaryReader clReader)
		{
			int lIndex = -1;
			int[] nIndex = new int[3];
			Point3D[] clPkt = new Point3D[3];
			clPkt[0] = new Point3D();
			clPkt[1] = new Point3D();
			clPkt[2] = new Point3D();

			// Version 0/1 DG3 files have no header. They are plain triangles of three XYZ doubles,
			// so reading starts again at byte 0.
			clReader.BaseStream.Position = 0;

			while (clReader.BaseStream.Position < clReader.BaseStream.Length)
			{
				// Pkt. 1-3 lesen
				for (int i = 0; i < 3; i++)
				{
					clPkt[i].X = clReader.ReadDouble();
					clPkt[i].Y = clReader.ReadDouble();
					clPkt[i].Z = clReader.ReadDouble();
				}

				for (int i = 0; i < 3; i++)
				{
					// hinzufügen: wenn der Pkt bereits schon existiert einfach dessen Index zurückliefern, ansonsten
					// Pktnummer == -1, ID dem clPkt vergeben und clPkt dem Punkteliste clPunkte hinzufügen
					clPkt[i].Round(6);

					if (!m_clPunkte.PunktExistiert(clPkt[i], 0, out lIndex))
					{
						// wenn Punkt noch nicht existiert dann hinzufügen in die Punkteliste
						// und lIndex ändert sich auf lPktID - 1 !!!
						m_clPunkte.AddNewPunkt(clPkt[i], null, out lIndex);
					}

					// wenn weiterhin Index < 0 ist dann krieg ich eine Exception weil ich IndexType < gidtSEQUENTIAL einsetze
					if (lIndex < 0) { return false; }

					nIndex[i] = lIndex;
				} // for i
				// Element sind bereits zugewiesen, also nur noch Dreieck zuweisen
				m_clDreieck.Add(new CL_melbeVik_TRIANG(nIndex[0], nIndex[1], nIndex[2]));
			}

			return true;
		}

		public bool LoadKomplett_DG3_V2(BinaryReader clReader)
		{
			int lIndex = -1;
			int[] nIndex = new int[3];
			Point3D[] clPkt = new Point3D[3];
			clPkt[0] = new Point3D();
			clPkt[1] = new Point3D();
			clPkt[2] = new Point3D();

			while (clReader.BaseStream.Position < clReader.BaseStream.Length)
			{
				// Pkt. 1-3 lesen
				for (int i = 0; i < 3; i++)
				{
					clPkt[i].X = clReader.ReadDouble();
					clPkt[i].Y = clReader.ReadDouble();
					clPkt[i].Z = clReader.ReadDouble();
					clPkt[i].Round(6);

					if (!m_clPunkte.PunktExistiert(clPkt[i], 0, out lIndex))
					{
						// wenn Punkt noch nicht existiert dann hinzufügen in die Punkteliste
						// und lIndex ändert sich auf lPktID - 1 !!!
						m_clPunkte.AddNewPunkt(clPkt[i], null, out lIndex);
					}

					// wenn weiterhin Index < 0 ist dann krieg ich eine Exception weil ich IndexType < gidtSEQUENTIAL einsetze
					if (lIndex < 0) { return false; }

					nIndex[i] = lIndex;
				} // for i
				// Element sind bereits zugewiesen, also nur noch Dreieck zuweisen
				m_clDreieck.Add(new CL_melbeVik_TRIANG(nIndex[0], nIndex[1], nIndex[2]));
			}

			return true;
		}

		public bool LoadKomplett_DG3_V3(BinaryReader clReader, bool bPkteImWCS)
		{
			int lIndex = -1;
			int[] nIndex = new int[3];
			Point3D[] clPkt = new Point3D[3];
			clPkt[0] = new Point3D();
			clPkt[1] = new Point3D();
			clPkt[2] = new Point3D();

			// Flag ImBks lesen
			int nFlag = clReader.ReadInt32();
			m_bImBksTrianguliert = nFlag == 0 ? false : true;
			m_clBks.Load_V3(clReader);  // immer mit ObjektND-Daten
			if (m_bNurImWCS && m_bImBksTrianguliert)
			{
				ErrorMessage(34039, melbeVikRes.IDS_DGMLIB_34039, DGM_ErrorLevel.DGM_FATAL_ERROR);
				return false;
			}


			while (clReader.BaseStream.Position < clReader.BaseStream.Length)
			{
				// Pkt. 1-3 lesen
				for (int i = 0; i < 3; i++)
				{
					clPkt[i].X = clReader.ReadDouble();
					clPkt[i].Y = clReader.ReadDouble();
					clPkt[i].Z = clReader.ReadDouble();
				}

				// Versions 3 and 4 add one double per triangle after its corners. It is skipped.
				clReader.ReadDouble();

				for (int i = 0; i < 3; i++)
				{
					clPkt[i].Round(6);

					if (!m_clPunkte.PunktExistiert(clPkt[i], 0, out lIndex))
					{
						// wenn Punkt noch nicht existiert dann hinzufügen in die Punkteliste
						// und lIndex ändert sich auf lPktID - 1 !!!
						m_clPunkte.AddNewPunkt(clPkt[i], null, out lIndex);
					}

					// wenn weiterhin Index < 0 ist dann krieg ich eine Exception weil ich IndexType < gidtSEQUENTIAL einsetze
					if (lIndex < 0) { return false; }

					nIndex[i] = lIndex;
				} // for i

				// Element sind bereits zugewiesen, also nur noch Dreieck zuweisen
				m_clDreieck.Add(new CL_melbeVik_TRIANG(nIndex[0], nIndex[1], nIndex[2]));
			}

			// When the caller does not want world coordinates, all merged points are moved into
			// the local system only at the end, after the triangles are built.
			if (!bPkteImWCS)
			{
				// alle Pkte ins BKS-Koordinatensystem des ObjektND/ControlND transformieren
				for (int i = 0; i < m_clPunkte.Count; i++)
				{
					TransPktToUcs(i);
				}
			}
			return true;
		}

		public bool LoadKomplett_DG3_V4(BinaryReader clReader, bool bPkteImWCS)
		{
			int lIndex = -1;
			int[] nIndex = new int[3];
			Point3D[] clPkt = new Point3D[3];
			clPkt[0] = new Point3D();
			clPkt[1] = new Point3D();
			clPkt[2] = new Point3D();

			// Flag ImBks lesen
			bool nFlag = clReader.ReadBoolean();
			m_bImBksTrianguliert = nFlag;
			m_clBks.Load(clReader);  // immer mit ObjektND-Daten
			if (m_bNurImWCS && m_bImBksTrianguliert)
			{
				ErrorMessage(34039, melbeVikRes.IDS_DGMLIB_34039, DGM_ErrorLevel.DGM_FATAL_ERROR);
				return false;
			}


			while (clReader.BaseStream.Position < clReader.BaseStream.Length)
			{
				// A short final record throws inside the try. The corners then keep the values of
				// the previous triangle, and processing goes on with them.
				try
				{
					// Pkt. 1-3 lesen
					if (clReader.BaseStream.Position > clReader.BaseStream.Length - 1000)
					{
						lIndex = -1;
					}
					for (int i = 0; i < 3; i++)
					{
						clPkt[i].X = clReader.ReadDouble();
						clPkt[i].Y = clReader.ReadDouble();
						clPkt[i].Z = clReader.ReadDouble();
					}

					clReader.ReadDouble();
				}
				catch
				{
					// ganz am Ende der Datei kann es sein das zu wenig Bytes noch verfügbar sind.
					// bei V6 passiert dies ziemlich häufig
				}
				for (int i = 0; i < 3; i++)
				{
					clPkt[i].Round(6);

					if (!m_clPunkte.PunktExistiert(clPkt[i], 0, out lIndex))
					{
						// wenn Punkt noch nicht existiert dann hinzufügen in die Punkteliste
						m_clPunkte.AddNewPunkt(clPkt[i], null, out lIndex);
					}

					// wenn weiterhin Index < 0 ist dann krieg ich eine Exception weil ich IndexType < gidtSEQUENTIAL einsetze
					if (lIndex < 0) { return false; }

					nIndex[i] = lIndex;
				} // for i

				// Element sind bereits zugewiesen, also nur noch Dreieck zuweisen
				m_clDreieck.Add(new CL_melbeVik_TRIANG(nIndex[0], nIndex[1], nIndex[2]));
			}

			if (!bPkteImWCS)
			{
				// alle Pkte ins BKS-Koordinatensystem des ObjektND/ControlND transformieren
				for (int i = 0; i < m_clPunkte.Count; i++)
				{
					TransPktToUcs(i);
				}
			}
			return true;
		}

		/// <summary>
		/// Writes the flag first and then the system, the same order LoadKomplett_V4plus and
		/// LoadKomplett_DG3_V4 read it in.
		/// </summary>
		public void SaveKoordSystem(BinaryWriter clWriter)
		{
			clWriter.Write(m_bImBksTrianguliert);

			m_clBks.Save(clWriter);
		}
	}
}
