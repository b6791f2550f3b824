using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

using aldenor.GEO;

namespace aldenor.DGM
{
    /// <summary>
    /// Contour lines of the triangle mesh and the exchange formats REB, LandXML, TIN and UCD
    /// (export of points and triangles, import of TIN and UCD).
    /// </summary>
    public partial class CL_melbeVik
    {
        #region Isolinien

        /// <summary>
        /// Intersects every triangle with the plane Z = dZaktuell and puts the segments, sorted into
        /// chains, into ContourLines; returns their count. A corner at the height counts as above, so
        /// each triangle gives at most one segment. Segments run with the lower side on the left and
        /// the crossing of a shared edge is computed the same way in both triangles, so the chains join.
        /// </summary>
        public int IsolinienBerechnen(double dZaktuell)
        {
            m_clContourLines.Clear();
            int[] anInd = new int[3];
            for (int i = 0; i < m_clDreieck.Count; i++)
            {
                CL_melbeVik_TRIANG clDreieck = m_clDreieck[i];
                if (clDreieck.m_lIndPkt1 < 0 || clDreieck.m_lIndPkt2 < 0 || clDreieck.m_lIndPkt3 < 0)
                    continue;
                anInd[0] = clDreieck.m_lIndPkt1;
                anInd[1] = clDreieck.m_lIndPkt2;
                anInd[2] = clDreieck.m_lIndPkt3;
                Point3D p0 = KoordWcs(anInd[0]), p1 = KoordWcs(anInd[1]), p2 = KoordWcs(anInd[2]);
                // corners in counter-clockwise order
                if ((p1.X - p0.X) * (p2.Y - p0.Y) - (p1.Y - p0.Y) * (p2.X - p0.X) < 0)
                {
                    int n = anInd[1]; anInd[1] = anInd[2]; anInd[2] = n;
                }

                Point3D clVon = null, clBis = null;
                for (int k = 0; k < 3; k++)
                {
                    int nA = anInd[k], nB = anInd[(k + 1) % 3];
                    bool bAOben = KoordWcs(nA).Z >= dZaktuell, bBOben = KoordWcs(nB).Z >= dZaktuell;
                    if (bAOben == bBOben)
                        continue;
                    Point3D clSchnitt = KantenSchnitt(nA, nB, dZaktuell);
                    if (bBOben) clVon = clSchnitt;   // von unten nach oben: Anfang
                    else clBis = clSchnitt;          // von oben nach unten: Ende
                }
                if (clVon != null && clBis != null && !clVon.IDENT_2D(clBis))
                    m_clContourLines.Add(clVon, clBis);
            }
            if (m_clContourLines.Count > 0) m_clContourLines.Sort();
            return m_clContourLines.Count;
        }

        /// <summary>Point of height dZ on the edge between two points, computed from the lower index so both triangles of the edge get the same point.</summary>
        private Point3D KantenSchnitt(int nA, int nB, double dZ)
        {
            Point3D pA = KoordWcs(Math.Min(nA, nB)), pB = KoordWcs(Math.Max(nA, nB));
            double t = (dZ - pA.Z) / (pB.Z - pA.Z);
            Point3D clPkt = new Point3D(pA.X + t * (pB.X - pA.X), pA.Y + t * (pB.Y - pA.Y), dZ);
            clPkt.Round(6);
            return clPkt;
        }

        /// <summary>
        /// The contour lines of the height dZaktuell as polylines (one per chain of ContourLines);
        /// with bSpline and a positive dStepSpline each line is smoothed by a spline with that step.
        /// </summary>
        public List<PolyLine3D> GetContourLines(double dZaktuell, bool bSpline, double dStepSpline)
        {
            List<PolyLine3D> clLines = new List<PolyLine3D>();
            IsolinienBerechnen(dZaktuell);
            int i = 0;
            while (i < m_clContourLines.Count)
            {
                int nAktPkt = i;
                for (i++; i < m_clContourLines.Count && m_clContourLines[i].Pkt0.IDENT_2D(m_clContourLines[i - 1].Pkt1); i++) { }

                Point3D[] PktLine = new Point3D[i - nAktPkt + 1];
                PktLine[0] = new Point3D(m_clContourLines[nAktPkt].Pkt0);
                for (int j = nAktPkt; j < i; j++)
                    PktLine[j - nAktPkt + 1] = new Point3D(m_clContourLines[j].Pkt1);

                if (bSpline && dStepSpline > 0)
                {
                    Point3D[] PktSpline;
                    int nSplineAnzPkt;
                    if (new CL_aldenorGeo_Spline().Spline(PktLine, PktLine.Length, out PktSpline, out nSplineAnzPkt,
                            PktLine[0].IDENT_2D(PktLine[PktLine.Length - 1]), dStepSpline, 0, false, 2, 0.4))
                        Array.Resize(ref PktSpline, nSplineAnzPkt);
                    else
                        PktSpline = PktLine;
                    PktLine = PktSpline;
                }
                PolyLine3D clLine = new PolyLine3D();
                clLine.AddRange(PktLine);
                clLines.Add(clLine);
            }
            return clLines;
        }

        #endregion

        #region Export

        /// <summary>REB: "00" head with the model name, DA45 points and DA58 triangles as for the volume calculation, end record 99 (Load_REBfile reads it).</summary>
        public bool ExportToREBfile(string csFileName)
        {
            if (string.IsNullOrEmpty(csFileName)) return false;
            using (StreamWriter sw = new StreamWriter(csFileName, false))
            {
                sw.WriteLine("00 " + BaseName);
                ExportToREBfile_Massenberechnung_DG3(sw);
            }
            return true;
        }

        /// <summary>LandXML 1.2: one TIN surface named BaseName, points P (id = index + 1, "northing easting elevation") and faces F (three point ids).</summary>
        public bool ExportToLandXML(string csFileName)
        {
            if (string.IsNullOrEmpty(csFileName)) return false;
            CultureInfo ci = CultureInfo.InvariantCulture;
            const string ns = "http://www.landxml.org/schema/LandXML-1.2";
            XmlWriterSettings clSettings = new XmlWriterSettings { Indent = true };
            using (XmlWriter xw = XmlWriter.Create(csFileName, clSettings))
            {
                xw.WriteStartElement("LandXML", ns);
                xw.WriteAttributeString("version", "1.2");
                xw.WriteAttributeString("date", DateTime.Now.ToString("yyyy-MM-dd", ci));
                xw.WriteAttributeString("time", DateTime.Now.ToString("HH:mm:ss", ci));
                xw.WriteStartElement("Units", ns);
                xw.WriteStartElement("Metric", ns);
                xw.WriteAttributeString("linearUnit", "meter");
                xw.WriteAttributeString("areaUnit", "squareMeter");
                xw.WriteAttributeString("volumeUnit", "cubicMeter");
                xw.WriteEndElement();
                xw.WriteEndElement();
                xw.WriteStartElement("Surfaces", ns);
                xw.WriteStartElement("Surface", ns);
                xw.WriteAttributeString("name", BaseName);
                xw.WriteStartElement("Definition", ns);
                xw.WriteAttributeString("surfType", "TIN");
                xw.WriteStartElement("Pnts", ns);
                for (int i = 0; i < m_clPunkte.Count; i++)
                {
                    Point3D wcs = KoordWcs(i);
                    xw.WriteStartElement("P", ns);
                    xw.WriteAttributeString("id", (i + 1).ToString(ci));
                    xw.WriteString(string.Format(ci, "{0:R} {1:R} {2:R}", wcs.Y, wcs.X, wcs.Z));
                    xw.WriteEndElement();
                }
                xw.WriteEndElement();
                xw.WriteStartElement("Faces", ns);
                foreach (CL_melbeVik_TRIANG clTriang in GueltigeDreiecke())
                {
                    xw.WriteElementString("F", ns, string.Format(ci, "{0} {1} {2}", clTriang.m_lIndPkt1 + 1, clTriang.m_lIndPkt2 + 1, clTriang.m_lIndPkt3 + 1));
                }
                xw.WriteEndElement();
                xw.WriteEndElement();
                xw.WriteEndElement();
                xw.WriteEndElement();
                xw.WriteEndElement();
            }
            return true;
        }

        /// <summary>TIN (ASCII, as GMS writes it): TIN, BEGT, TNAM name, VERT n with "x y z 0" lines, TRI m with three 1-based vertex numbers per line, ENDT.</summary>
        public bool ExportToTINfile(string csFileName)
        {
            if (string.IsNullOrEmpty(csFileName)) return false;
            CultureInfo ci = CultureInfo.InvariantCulture;
            List<CL_melbeVik_TRIANG> clTriangs = GueltigeDreiecke();
            using (StreamWriter sw = new StreamWriter(csFileName, false))
            {
                sw.WriteLine("TIN");
                sw.WriteLine("BEGT");
                sw.WriteLine("TNAM " + BaseName);
                sw.WriteLine("VERT " + m_clPunkte.Count.ToString(ci));
                for (int i = 0; i < m_clPunkte.Count; i++)
                {
                    Point3D wcs = KoordWcs(i);
                    sw.WriteLine(string.Format(ci, "{0:R} {1:R} {2:R} 0", wcs.X, wcs.Y, wcs.Z));
                }
                sw.WriteLine("TRI " + clTriangs.Count.ToString(ci));
                foreach (CL_melbeVik_TRIANG clTriang in clTriangs)
                    sw.WriteLine(string.Format(ci, "{0} {1} {2}", clTriang.m_lIndPkt1 + 1, clTriang.m_lIndPkt2 + 1, clTriang.m_lIndPkt3 + 1));
                sw.WriteLine("ENDT");
            }
            return true;
        }

        /// <summary>UCD (AVS, ASCII): "#" comment, "nodes cells 0 0 0", nodes "id x y z" (id = index + 1), cells "id 0 tri n1 n2 n3".</summary>
        public bool ExportToUCDfile(string csFileName)
        {
            if (string.IsNullOrEmpty(csFileName)) return false;
            CultureInfo ci = CultureInfo.InvariantCulture;
            List<CL_melbeVik_TRIANG> clTriangs = GueltigeDreiecke();
            using (StreamWriter sw = new StreamWriter(csFileName, false))
            {
                sw.WriteLine("# " + BaseName);
                sw.WriteLine(string.Format(ci, "{0} {1} 0 0 0", m_clPunkte.Count, clTriangs.Count));
                for (int i = 0; i < m_clPunkte.Count; i++)
                {
                    Point3D wcs = KoordWcs(i);
                    sw.WriteLine(string.Format(ci, "{0} {1:R} {2:R} {3:R}", i + 1, wcs.X, wcs.Y, wcs.Z));
                }
                for (int i = 0; i < clTriangs.Count; i++)
                    sw.WriteLine(string.Format(ci, "{0} 0 tri {1} {2} {3}", i + 1, clTriangs[i].m_lIndPkt1 + 1, clTriangs[i].m_lIndPkt2 + 1, clTriangs[i].m_lIndPkt3 + 1));
            }
            return true;
        }

        /// <summary>The triangles in use (a removed triangle has a negative point index).</summary>
        private List<CL_melbeVik_TRIANG> GueltigeDreiecke()
        {
            List<CL_melbeVik_TRIANG> clTriangs = new List<CL_melbeVik_TRIANG>();
            for (int i = 0; i < m_clDreieck.Count; i++)
                if (m_clDreieck[i].m_lIndPkt1 >= 0)
                    clTriangs.Add(m_clDreieck[i]);
            return clTriangs;
        }

        #endregion

        #region Import

        /// <summary>Reads a TIN file as ExportToTINfile writes it (VERT and TRI blocks of the first TIN; a vertex is named by its number).</summary>
        public DGM_Result eLoad_TIN_File(string csFileName)
        {
            if (string.IsNullOrEmpty(csFileName)) return DGM_Result.ERR_Filename_NullOrEmpty;
            string[] acsLines;
            try { acsLines = File.ReadAllLines(csFileName); }
            catch (IOException) { return DGM_Result.EXEC; }
            catch (UnauthorizedAccessException) { return DGM_Result.EXEC; }

            FileName_Pkt = csFileName;
            Clear();
            char[] sep = { ' ', '\t' };
            for (int i = 0; i < acsLines.Length; i++)
            {
                string[] acsTok = acsLines[i].Split(sep, StringSplitOptions.RemoveEmptyEntries);
                if (acsTok.Length == 0) continue;
                if (acsTok[0] == "ENDT") break;
                if (acsTok[0] == "VERT" && acsTok.Length > 1)
                {
                    int nVert = int.Parse(acsTok[1], CultureInfo.InvariantCulture);
                    for (int k = 1; k <= nVert; k++)
                    {
                        string[] v = acsLines[i + k].Split(sep, StringSplitOptions.RemoveEmptyEntries);
                        ImportPunkt(k.ToString(CultureInfo.InvariantCulture), double.Parse(v[0], CultureInfo.InvariantCulture),
                            double.Parse(v[1], CultureInfo.InvariantCulture), double.Parse(v[2], CultureInfo.InvariantCulture));
                    }
                    i += nVert;
                }
                else if (acsTok[0] == "TRI" && acsTok.Length > 1)
                {
                    int nTri = int.Parse(acsTok[1], CultureInfo.InvariantCulture);
                    for (int k = 1; k <= nTri; k++)
                    {
                        string[] v = acsLines[i + k].Split(sep, StringSplitOptions.RemoveEmptyEntries);
                        int n1 = int.Parse(v[0]) - 1, n2 = int.Parse(v[1]) - 1, n3 = int.Parse(v[2]) - 1;
                        if (Math.Min(n1, Math.Min(n2, n3)) < 0 || Math.Max(n1, Math.Max(n2, n3)) >= m_clPunkte.Count)
                            return DGM_Result.ME_PkNrUnbekannt;
                        AddDreieck(n1, n2, n3);
                    }
                    i += nTri;
                }
            }
            return m_clPunkte.Count > 0 ? DGM_Result.OK : DGM_Result.EXEC;
        }

        /// <summary>Reads an UCD file: head "nodes cells ...", nodes "id x y z", cells "id material type ids"; tri gives a triangle, quad two; other cells and data are skipped.</summary>
        public DGM_Result eLoad_UCD_File(string csFileName)
        {
            if (string.IsNullOrEmpty(csFileName)) return DGM_Result.ERR_Filename_NullOrEmpty;
            List<string[]> clLines = new List<string[]>();
            try
            {
                foreach (string csLine in File.ReadAllLines(csFileName))
                    if (!csLine.TrimStart().StartsWith("#") && csLine.Trim().Length > 0)
                        clLines.Add(csLine.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
            }
            catch (IOException) { return DGM_Result.EXEC; }
            catch (UnauthorizedAccessException) { return DGM_Result.EXEC; }
            if (clLines.Count == 0) return DGM_Result.EXEC;

            FileName_Pkt = csFileName;
            Clear();
            CultureInfo ci = CultureInfo.InvariantCulture;
            int nNodes = int.Parse(clLines[0][0], ci), nCells = int.Parse(clLines[0][1], ci);
            Dictionary<string, int> clIndexOfId = new Dictionary<string, int>();
            for (int k = 1; k <= nNodes; k++)
            {
                string[] v = clLines[k];
                clIndexOfId[v[0]] = m_clPunkte.Count;
                ImportPunkt(v[0], double.Parse(v[1], ci), double.Parse(v[2], ci), double.Parse(v[3], ci));
            }
            for (int k = nNodes + 1; k <= nNodes + nCells; k++)
            {
                string[] v = clLines[k];
                if (v[2] != "tri" && v[2] != "quad") continue;
                int[] anInd = new int[v.Length - 3];
                for (int j = 0; j < anInd.Length; j++)
                    if (!clIndexOfId.TryGetValue(v[j + 3], out anInd[j]))
                        return DGM_Result.ME_PkNrUnbekannt;
                AddDreieck(anInd[0], anInd[1], anInd[2]);
                if (v[2] == "quad")
                    AddDreieck(anInd[0], anInd[2], anInd[3]);
            }
            return m_clPunkte.Count > 0 ? DGM_Result.OK : DGM_Result.EXEC;
        }

        /// <summary>Adds a point of an imported mesh and widens the extremes (as Load_LandXML does).</summary>
        private void ImportPunkt(string csPunktNr, double dX, double dY, double dZ)
        {
            CL_melbeVik_Punkt clPkt = new CL_melbeVik_Punkt();
            clPkt.m_csPunktNr = csPunktNr;
            clPkt.m_dKoord.X = dX;
            clPkt.m_dKoord.Y = dY;
            clPkt.m_dKoord.Z = dZ;
            clPkt.m_bBeruecksichtigen = true;
            clPkt.m_lID = m_clPunkte.Count + 1;
            m_clPunkte.Add(clPkt);

            if (m_clPunkte.Count == 1)
            {
                R_min = R_max = dX;
                H_min = H_max = dY;
                Z_min = Z_max = dZ;
            }
            else
            {
                R_min = Math.Min(R_min, dX); R_max = Math.Max(R_max, dX);
                H_min = Math.Min(H_min, dY); H_max = Math.Max(H_max, dY);
                Z_min = Math.Min(Z_min, dZ); Z_max = Math.Max(Z_max, dZ);
            }
        }

        #endregion
    }
}
