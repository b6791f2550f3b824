using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.Rendering;

using aldenor.GEO;
using aldenor.DGM.Properties;

namespace aldenor.DGM
{
    /// <summary>
    /// REB import (DA45 points, DA49 lines, DA58 triangles), LandXML import and the REB-22
    /// outputs of the volume calculation (Massenbilanz).
    /// </summary>
    public partial class CL_melbeVik
    {
        #region REB-Import
        /// <summary>
        /// Loads the points of the DA45 file (the model is cleared first), the breaklines of the
        /// DA49 file and the triangles of the DA58 file. Without a DA58 file the triangles are
        /// taken from the 58 records of the DA45 file; an empty DA49 name means no breaklines.
        /// </summary>
        public bool Load_REBfile(string csFileDA45, string csFileDA49, string csFileDA58)
        {
            if (!Load_REBfile_DA45(csFileDA45) || m_clPunkte.Count <= 0)
                return false;

            if (!string.IsNullOrEmpty(csFileDA49) && !Load_REBfile_DA49(csFileDA49))
                return false;

            if (!Load_REBfile_DA58(string.IsNullOrEmpty(csFileDA58) ? csFileDA45 : csFileDA58))
                return false;

            // Breaklines mark the edges of the loaded triangles.
            if (m_bMit_Bruchkanten && m_clDreieck.Count > 0)
                RedefineDgmKanten();
            return true;
        }

        /// <summary>
        /// DA49 lines: after the record code "49" a line number and the point numbers of the
        /// line, blank separated. Records with the same line number continue one breakline.
        /// An unknown point number is fatal (34055), as in the .brk file.
        /// </summary>
        private bool Load_REBfile_DA49(string csFilename)
        {
            StreamReader sr = new StreamReader(csFilename);
            if (!m_clPunkte.SortPktNr())
            {
                sr.Close();
                m_clPunkte.PurgeSortPktNr();
                if (m_ErrorDatei != null) { m_ErrorDatei.WriteLine(melbeVikRes.IDS_DGMLIB_34165); }
                return false;
            }

            CL_melbeVik_POLYGON clPolygon = null;
            string csLineNr = null;
            string csLine;
            bool bRet = true;
            while ((csLine = sr.ReadLine()) != null)
            {
                if (csLine.StartsWith("00")) continue;
                csLine = csLine.Replace('\t', ' ').Trim();
                string csCode = getNextDataColumn(ref csLine, 2);
                if (csCode.Equals("99")) break;
                if (!csCode.Equals("49")) continue;

                string[] csToken = csLine.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (csToken.Length < 2) continue;
                if (clPolygon == null || csToken[0] != csLineNr)
                {
                    AddREBPolygon(clPolygon);
                    clPolygon = new CL_melbeVik_POLYGON();
                    clPolygon.m_eTyp = E_melbeVik_Poly.BRUCHKANTE;
                    csLineNr = csToken[0];
                }
                for (int i = 1; i < csToken.Length; i++)
                {
                    int nIndex = m_clPunkte.IndexNrSorted(csToken[i].ToUpper(), out bool bNeuerPkt);
                    if (nIndex < 0)
                    {
                        ErrorMessage(34055, melbeVikRes.IDS_DGMLIB_34055, DGM_ErrorLevel.DGM_FATAL_ERROR, csToken[i]);
                        bRet = false;
                        break;
                    }
                    if (clPolygon.Count == 0 || clPolygon[clPolygon.Count - 1] != nIndex)
                        clPolygon.Add(nIndex);
                }
                if (!bRet) break;
            }
            if (bRet) AddREBPolygon(clPolygon);
            m_clPunkte.PurgeSortPktNr();
            sr.Close();
            return bRet;
        }

        private void AddREBPolygon(CL_melbeVik_POLYGON clPolygon)
        {
            if (clPolygon == null || clPolygon.Count < 2) return;
            clPolygon.m_bGeschlossen = clPolygon[0] == clPolygon[clPolygon.Count - 1];
            clPolygon.Extremwerte(m_clPunkte);
            m_clBrks.Add(clPolygon);
            m_bMit_Bruchkanten = true;
        }
        #endregion

        #region LandXML-Import
        /// <summary>
        /// Loads the TIN surface with the given index (order of LandXmlParser.Load_ListOfSurfaces)
        /// from a LandXML file: the points become model points named by their id, the faces
        /// become triangles (a four-point face gives two).
        /// </summary>
        public bool Load_LandXML(string csFilename, int nSurface)
        {
            LandXmlParser clParser = new LandXmlParser();
            if (!clParser.Load_Surface(csFilename, nSurface) || clParser.landPoints.Count == 0)
                return false;

            Clear();
            Dictionary<int, int> clIndexOfId = new Dictionary<int, int>();
            foreach (LandPoint clLandPkt in clParser.landPoints)
            {
                CL_melbeVik_Punkt clPkt = new CL_melbeVik_Punkt();
                clPkt.m_csPunktNr = clLandPkt.Id.ToString();
                clPkt.m_dKoord.X = clLandPkt.X;
                clPkt.m_dKoord.Y = clLandPkt.Y;
                clPkt.m_dKoord.Z = clLandPkt.Z;
                clPkt.m_bBeruecksichtigen = true;
                clPkt.m_lID = m_clPunkte.Count + 1;
                clIndexOfId[clLandPkt.Id] = m_clPunkte.Count;
                m_clPunkte.Add(clPkt);

                if (m_clPunkte.Count == 1)
                {
                    R_min = R_max = clPkt.m_dKoord.X;
                    H_min = H_max = clPkt.m_dKoord.Y;
                    Z_min = Z_max = clPkt.m_dKoord.Z;
                }
                else
                {
                    R_min = Math.Min(R_min, clPkt.m_dKoord.X); R_max = Math.Max(R_max, clPkt.m_dKoord.X);
                    H_min = Math.Min(H_min, clPkt.m_dKoord.Y); H_max = Math.Max(H_max, clPkt.m_dKoord.Y);
                    Z_min = Math.Min(Z_min, clPkt.m_dKoord.Z); Z_max = Math.Max(Z_max, clPkt.m_dKoord.Z);
                }
            }

            foreach (LandFace clFace in clParser.landFaces)
            {
                if (!clIndexOfId.TryGetValue(clFace.Point1, out int i1) || !clIndexOfId.TryGetValue(clFace.Point2, out int i2)
                    || !clIndexOfId.TryGetValue(clFace.Point3, out int i3))
                    continue;
                AddDreieck(i1, i2, i3);
                if (clIndexOfId.TryGetValue(clFace.Point4, out int i4))
                    AddDreieck(i1, i3, i4);
            }
            return true;
        }
        #endregion

        #region REB-22 Massenberechnung
        /// <summary>
        /// Opens the REB file of the volume calculation and writes its header (00 records, which
        /// the REB readers skip).
        /// </summary>
        public StreamWriter StartExportToREBfile_Massenberechnung(string csFileName)
        {
            StreamWriter sw = new StreamWriter(csFileName, false);
            sw.WriteLine("00 " + melbeVikRes.IDS_DGMLIB_34100);
            sw.WriteLine("00 " + string.Format(melbeVikRes.IDS_DGMLIB_34101, DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss")));
            sw.WriteLine("00 " + BaseName);
            return sw;
        }

        /// <summary>
        /// Writes the points of this (DG3) model as DA45 records (number, X, Y, Z in 1/1000) and
        /// its triangles as DA58 records (horizon 01, triangle number, three point numbers), then
        /// the end record 99. Load_REBfile reads the file back.
        /// </summary>
        public void ExportToREBfile_Massenberechnung_DG3(StreamWriter sw)
        {
            if (sw == null) return;
            CultureInfo ci = CultureInfo.InvariantCulture;

            for (int i = 0; i < m_clPunkte.Count; i++)
            {
                Point3D wcs = KoordWcs(i);
                sw.WriteLine(string.Format(ci, "45{0,7} {1,10:F0}{2,10:F0}{3,10:F0}",
                    REB_PunktNr(i), wcs.X * 1000.0, wcs.Y * 1000.0, wcs.Z * 1000.0));
            }
            for (int i = 0; i < m_clDreieck.Count; i++)
            {
                CL_melbeVik_TRIANG clTriang = m_clDreieck[i];
                if (clTriang.m_lIndPkt1 < 0) continue;
                sw.WriteLine(string.Format(ci, "58     01       {0,4}  {1,8}  {2,8}  {3,8}", i + 1,
                    REB_PunktNr(clTriang.m_lIndPkt1), REB_PunktNr(clTriang.m_lIndPkt2), REB_PunktNr(clTriang.m_lIndPkt3)));
            }
            sw.WriteLine("99");
        }

        /// <summary>REB point numbers are at most 7 characters and upper case.</summary>
        private string REB_PunktNr(int nIndex)
        {
            string csNr = m_clPunkte[nIndex].m_csPunktNr.Trim().ToUpper();
            return csNr.Length > 7 ? csNr.Substring(csNr.Length - 7) : csNr;
        }

        /// <summary>
        /// Opens the result listing of the volume calculation of clDgm1 (cut) against this model
        /// (fill) and writes its head; the caller adds the column titles and the rows.
        /// </summary>
        public StreamWriter StartExportToREB_MassenberechnungResultListing(string csFileName, CL_melbeVik clDgm1)
        {
            StreamWriter sw = new StreamWriter(csFileName, false);
            sw.WriteLine(melbeVikRes.IDS_DGMLIB_34100);
            sw.WriteLine(melbeVikRes.IDS_DGMLIB_34101, DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss"));
            sw.WriteLine(melbeVikRes.IDS_DGMLIB_34102, clDgm1.BaseName);
            sw.WriteLine(melbeVikRes.IDS_DGMLIB_34103, this.BaseName);
            sw.WriteLine();
            return sw;
        }

        /// <summary>
        /// Writes the result sheet of the volume calculation as PDF: title, project, both models,
        /// date, and cut/fill volumes with their footprint and surface areas.
        /// </summary>
        public void ExportREB_ResultPDF(string csTitel, string csProjekt, string csDgm1, string csDgm2, string csPdfFile,
                                        double dAuftrag, double dAbtrag, double dGrundflaecheAuftrag, double dGrundflaecheAbtrag,
                                        double dOberflaecheAuftragHor1, double dOberflaecheAbtragHor1,
                                        double dOberflaecheAuftragHor2, double dOberflaecheAbtragHor2)
        {
            Document clDoc = new Document();
            clDoc.Info.Title = csTitel;
            Section clSection = clDoc.AddSection();

            Paragraph clPara = clSection.AddParagraph(csTitel);
            clPara.Format.Font.Size = 16;
            clPara.Format.Font.Bold = true;
            clPara.Format.SpaceAfter = "0.5cm";

            clSection.AddParagraph("Projekt: " + csProjekt);
            clSection.AddParagraph(string.Format(melbeVikRes.IDS_DGMLIB_34102, csDgm1));
            clSection.AddParagraph(string.Format(melbeVikRes.IDS_DGMLIB_34103, csDgm2));
            clPara = clSection.AddParagraph(string.Format(melbeVikRes.IDS_DGMLIB_34101, DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss")));
            clPara.Format.SpaceAfter = "0.5cm";

            Table clTable = clSection.AddTable();
            clTable.Borders.Width = 0.5;
            clTable.AddColumn("5cm");
            clTable.AddColumn("4cm").Format.Alignment = ParagraphAlignment.Right;
            clTable.AddColumn("4cm").Format.Alignment = ParagraphAlignment.Right;

            Row clRow = clTable.AddRow();
            clRow.HeadingFormat = true;
            clRow.Format.Font.Bold = true;
            clRow.Cells[1].AddParagraph("Abtrag");
            clRow.Cells[2].AddParagraph("Auftrag");

            string[] csZeilen = { "Volumen [m³]", "Grundfläche [m²]", "Oberfläche Hor. 1 [m²]", "Oberfläche Hor. 2 [m²]" };
            double[,] dWerte = { { dAbtrag, dAuftrag },
                                 { dGrundflaecheAbtrag, dGrundflaecheAuftrag },
                                 { dOberflaecheAbtragHor1, dOberflaecheAuftragHor1 },
                                 { dOberflaecheAbtragHor2, dOberflaecheAuftragHor2 } };
            for (int i = 0; i < csZeilen.Length; i++)
            {
                clRow = clTable.AddRow();
                clRow.Cells[0].AddParagraph(csZeilen[i]);
                clRow.Cells[1].AddParagraph(dWerte[i, 0].ToString("F3"));
                clRow.Cells[2].AddParagraph(dWerte[i, 1].ToString("F3"));
            }

            PdfDocumentRenderer clRenderer = new PdfDocumentRenderer(true);
            clRenderer.Document = clDoc;
            clRenderer.RenderDocument();
            clRenderer.PdfDocument.Save(csPdfFile);
        }
        #endregion
    }
}
