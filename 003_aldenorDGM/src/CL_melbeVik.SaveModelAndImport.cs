/*
 * Writes the in-memory terrain model (points, triangles, outer boundary, and break and inner
 * lines) to binary files in several layouts, and reads points, lines and triangles from GEOgraf
 * OUT and REB text files into that same model. Each writer first compacts the model, then writes a
 * header, the points as returned by KoordWcs, the triangles and the optional boundary and line
 * blocks in a fixed order, which a reader must follow field by field. Saving changes the model:
 * triangles are reoriented and the outer boundary direction is set before they are written. The
 * readers add to m_clPunkte, m_clBrks and the triangle list and keep the R/H/Z extreme values
 * current. Load_REBfile_DA45 clears the model and loads points, and Load_REBfile_DA58 needs those
 * points to exist already, because it finds triangle corners by point number.
 */
using aldenor.DGM.Properties;
using aldenor.GEO;
using System;

namespace aldenor.DGM
{
    /// <summary>
    /// Punktewolke, Rand, Bruchkanten, Attribute, Triangulation und Ausgabe als DGM-File
    /// </summary>
    public partial class CL_melbeVik
    {
        #region SCHREIBEN


        #region DgmDGXversion_6 - DIN-DGM
        /// <summary>
        /// Daten des DGM in Datei schreiben
        /// Schreibt Datei: DGM1
        /// Dg.._6    zu Schreiben
        /// Dg.._5    falls vorhanden zu löschen
        /// Dg.._4    falls vorhanden zu löschen
        /// Dg.._3    falls vorhanden zu löschen
        /// </summary>
        /// <returns>DGM_Result</returns>
        public DGM_Result SaveDgmToFile()
        {
            // This check runs before anything is changed, so a missing name leaves both the model
            // and the files on disk untouched.
            if (string.IsNullOrEmpty(this.FileName_Dg1)) { return DGM_Result.ERR_Filename_NullOrEmpty; }

            // Compaction runs before the counts are written, so the point and triangle counts and
            // the triangle indices in the file all refer to the compacted lists.
            this.eKomprimiereDGM(true);

            // All four related files are removed, not only the target, so after a successful save
            // FileName_Dg1 is the only one of them on disk. FileName_Dg1 itself is deleted here
            // and then created again below.
            if (System.IO.File.Exists(FileName_Dg0)) { System.IO.File.Delete(FileName_Dg0); }
            if (System.IO.File.Exists(FileName_Dg1)) { System.IO.File.Delete(FileName_Dg1); }
            if (System.IO.File.Exists(FileName_Dg2)) { System.IO.File.Delete(FileName_Dg2); }
            if (System.IO.File.Exists(FileName_Dg3)) { System.IO.File.Delete(FileName_Dg3); }

            // OpenOrCreate opens a file that was just deleted, so the stream starts empty.
            System.IO.FileStream fs = new System.IO.FileStream(FileName_Dg1, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write);
            if (fs == null) { return DGM_Result.ERR_OpeningSaveFile; }

            System.IO.BinaryWriter bw = new System.IO.BinaryWriter(fs);
            if (bw == null) { return DGM_Result.ERR_OpeningSaveFile; }

            // The layout is: the version string (BinaryWriter writes it with a length prefix),
            // three flags, the m_clBks block, the points, the triangles, three more flags, and
            // then the optional boundary and line blocks. A reader must read the fields in exactly
            // this order.
            bw.Write(Properties.melbeVikRes.DgmDGXversion_6);
            bw.Write(m_bMit_Attributen);
            bw.Write(m_bIsDynDGM);
            bw.Write(m_bImBksTrianguliert);
            m_clBks.Save(bw);

            // The point count comes first. Each point then has its number, the X, Y and Z from
            // KoordWcs(i), and its attribute. The stored m_dKoord values are not written directly.
            bw.Write(m_clPunkte.Count);
            for (var i = 0; i < m_clPunkte.Count; i++)
            {
                Point3D wcs = KoordWcs(i);
                bw.Write(m_clPunkte[i].m_csPunktNr);
                bw.Write(wcs.X);
                bw.Write(wcs.Y);
                bw.Write(wcs.Z);
                bw.Write(m_clPunkte[i].m_dAttribut);
            }

            bw.Write(m_clDreieck.Count);
            for (var i = 0; i < m_clDreieck.Count; i++)
            {
                var nIndPkt1 = m_clDreieck[i].m_lIndPkt1;
                var nIndPkt2 = m_clDreieck[i].m_lIndPkt2;
                var nIndPkt3 = m_clDreieck[i].m_lIndPkt3;
                // When SIDE gives a negative value for the corner order, the first two corners are
                // swapped. Swapping two corners reverses a triangle's winding, so all written
                // triangles share one orientation. The swap is made in m_clDreieck itself, so the
                // model in memory keeps the new order after saving.
                if (m_clPunkte.SIDE(nIndPkt1, nIndPkt2, nIndPkt3) < 0.0)
                {
                    m_clDreieck[i].m_lIndPkt1 = nIndPkt2;
                    m_clDreieck[i].m_lIndPkt2 = nIndPkt1;
                }
                bw.Write(m_clDreieck[i].m_lIndPkt1);
                bw.Write(m_clDreieck[i].m_lIndPkt2);
                bw.Write(m_clDreieck[i].m_lIndPkt3);
                bw.Write(m_clDreieck[i].m_lFlag);
            }

            // These three flags are always written, and they decide which of the following blocks
            // exist, so a reader must test them before reading on.
            bw.Write(m_bMit_Bruchkanten);
            bw.Write(m_bMit_Aussenrand);
            bw.Write(m_bMit_Innenrand);

            // GegenUhrzeigersinn puts the boundary into counterclockwise order in memory before it
            // is saved.
            if (m_bMit_Aussenrand)
            {
                m_clRand.GegenUhrzeigersinn(m_clPunkte);
                m_clRand.Save(bw);
            }

            // Break lines and inner boundaries share one list, so one count and one block are
            // written when either flag is set. When both flags are false, no count is written at
            // all.
            if (m_bMit_Bruchkanten || m_bMit_Innenrand)
            {
                bw.Write(m_clBrks.Count);
                for (var i = 0; i < m_clBrks.Count; i++) { m_clBrks[i].Save(bw); }
            }
            // Closing the writer also flushes and closes the underlying FileStream.
            bw.Close();
            return DGM_Result.OK;
        }
        #endregion

        #region DgmDGXversion_5 - DIN-DGM
        /// <summary>
        /// Daten des DGM in Datei schreiben
        /// Schreibt Datei: DGM1
        /// Dg.._6    zu Schreiben
        /// Dg.._5    falls vorhanden zu löschen
        /// Dg.._4    falls vorhanden zu löschen
        /// Dg.._3    falls vorhanden zu löschen
        /// </summary>
        /// <returns>DGM_Result</returns>
        public DGM_Result SaveDgmToFile_DgmDGXversion_5()
        {
            if (string.IsNullOrEmpty(this.FileName_Dg1)) { return DGM_Result.ERR_Filename_NullOrEmpty; }

            this.eKomprimiereDGM(true);

            if (System.IO.File.Exists(FileName_Dg0)) { System.IO.File.Delete(FileName_Dg0); }
            if (System.IO.File.Exists(FileName_Dg1)) { System.IO.File.Delete(FileName_Dg1); }
            if (System.IO.File.Exists(FileName_Dg2)) { System.IO.File.Delete(FileName_Dg2); }
            if (System.IO.File.Exists(FileName_Dg3)) { System.IO.File.Delete(FileName_Dg3); }

            System.IO.FileStream fs = new System.IO.FileStream(FileName_Dg1, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write);
            if (fs == null) { return DGM_Result.ERR_OpeningSaveFile; }

            System.IO.BinaryWriter bw = new System.IO.BinaryWriter(fs);
            if (bw == null) { return DGM_Result.ERR_OpeningSaveFile; }

            // The sequence is the same as in SaveDgmToFile except for the header: the version 5
            // string is written and m_bIsDynDGM is left out, so only two flags come before the
            // m_clBks block.
            bw.Write(Properties.melbeVikRes.DgmDGXversion_5);
            bw.Write(m_bMit_Attributen);
            bw.Write(m_bImBksTrianguliert);
            m_clBks.Save(bw);

            bw.Write(m_clPunkte.Count);
            for (var i = 0; i < m_clPunkte.Count; i++)
            {
                Point3D wcs = KoordWcs(i);
                bw.Write(m_clPunkte[i].m_csPunktNr);
                bw.Write(wcs.X);
                bw.Write(wcs.Y);
                bw.Write(wcs.Z);
                bw.Write(m_clPunkte[i].m_dAttribut);
            }

            bw.Write(m_clDreieck.Count);
            for (var i = 0; i < m_clDreieck.Count; i++)
            {
                var nIndPkt1 = m_clDreieck[i].m_lIndPkt1;
                var nIndPkt2 = m_clDreieck[i].m_lIndPkt2;
                var nIndPkt3 = m_clDreieck[i].m_lIndPkt3;
                if (m_clPunkte.SIDE(nIndPkt1, nIndPkt2, nIndPkt3) < 0.0)
                {
                    m_clDreieck[i].m_lIndPkt1 = nIndPkt2;
                    m_clDreieck[i].m_lIndPkt2 = nIndPkt1;
                }
                bw.Write(m_clDreieck[i].m_lIndPkt1);
                bw.Write(m_clDreieck[i].m_lIndPkt2);
                bw.Write(m_clDreieck[i].m_lIndPkt3);
                bw.Write(m_clDreieck[i].m_lFlag);
            }

            bw.Write(m_bMit_Bruchkanten);
            bw.Write(m_bMit_Aussenrand);
            bw.Write(m_bMit_Innenrand);

            if (m_bMit_Aussenrand)
            {
                m_clRand.GegenUhrzeigersinn(m_clPunkte);
                m_clRand.Save(bw);
            }

            if (m_bMit_Bruchkanten || m_bMit_Innenrand)
            {
                bw.Write(m_clBrks.Count);
                for (var i = 0; i < m_clBrks.Count; i++) { m_clBrks[i].Save(bw); }
            }
            bw.Close();
            return DGM_Result.OK;
        }
        #endregion

        #region DgmDG3version_6 - Leica-DGM
        /// <summary>
        /// Daten als LEICA-DG3 in Datei schreiben
        /// mit Vorversion_6, d.h. double ohne '\0'
        /// Schreibt Datei: DG3
        /// </summary>
        /// <returns>DGM_Result</returns>
        public DGM_Result SaveDgmToFileAsDG3()
        {
            // Unlike in the DGX writers, compaction runs before the file name is checked, so the
            // model is compacted even when the name is missing.
            this.eKomprimiereDGM(true);

            if (string.IsNullOrEmpty(this.FileName_Dg3)) { return DGM_Result.ERR_Filename_NullOrEmpty; }
            // Only the DG3 file is removed; the Dg0 to Dg2 files are left as they are.
            if (System.IO.File.Exists(FileName_Dg3)) { System.IO.File.Delete(FileName_Dg3); }

            System.IO.FileStream fs = new System.IO.FileStream(FileName_Dg3, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write);
            if (fs == null) { return DGM_Result.ERR_OpeningSaveFile; }

            System.IO.BinaryWriter bw = new System.IO.BinaryWriter(fs);
            if (bw == null) { return DGM_Result.ERR_OpeningSaveFile; }

            // The header and body are the same layout that SaveDgmToFile writes, including the
            // version 6 string and m_bIsDynDGM. Only the target file differs.
            bw.Write(Properties.melbeVikRes.DgmDGXversion_6);
            bw.Write(m_bMit_Attributen);
            bw.Write(m_bIsDynDGM);
            bw.Write(m_bImBksTrianguliert);
            m_clBks.Save(bw);

            bw.Write(m_clPunkte.Count);
            for (var i = 0; i < m_clPunkte.Count; i++)
            {
                Point3D wcs = KoordWcs(i);
                bw.Write(m_clPunkte[i].m_csPunktNr);
                bw.Write(wcs.X);
                bw.Write(wcs.Y);
                bw.Write(wcs.Z);
                bw.Write(m_clPunkte[i].m_dAttribut);
            }

            bw.Write(m_clDreieck.Count);
            for (var i = 0; i < m_clDreieck.Count; i++)
            {
                var nIndPkt1 = m_clDreieck[i].m_lIndPkt1;
                var nIndPkt2 = m_clDreieck[i].m_lIndPkt2;
                var nIndPkt3 = m_clDreieck[i].m_lIndPkt3;
                if (m_clPunkte.SIDE(nIndPkt1, nIndPkt2, nIndPkt3) < 0.0)
                {
                    m_clDreieck[i].m_lIndPkt1 = nIndPkt2;
                    m_clDreieck[i].m_lIndPkt2 = nIndPkt1;
                }
                bw.Write(m_clDreieck[i].m_lIndPkt1);
                bw.Write(m_clDreieck[i].m_lIndPkt2);
                bw.Write(m_clDreieck[i].m_lIndPkt3);
                bw.Write(m_clDreieck[i].m_lFlag);
            }

            bw.Write(m_bMit_Bruchkanten);
            bw.Write(m_bMit_Aussenrand);
            bw.Write(m_bMit_Innenrand);

            if (m_bMit_Aussenrand)
            {
                m_clRand.GegenUhrzeigersinn(m_clPunkte);
                m_clRand.Save(bw);
            }

            if (m_bMit_Bruchkanten || m_bMit_Innenrand)
            {
                bw.Write(m_clBrks.Count);
                for (var i = 0; i < m_clBrks.Count; i++) { m_clBrks[i].Save(bw); }
            }

            bw.Close();
            return DGM_Result.OK;
        }
        #endregion

        #region DgmDG3version_5 - Leica-DGM
        /// <summary>
        /// Daten als LEICA-DG3 in Datei schreiben
        /// mit Vorversion_5
        /// Schreibt Datei: DG3
        /// </summary>
        /// <returns>DGM_Result</returns>
        public DGM_Result SaveDgmToFileAsDG3_DgmDGXversion_5()
        {
            this.eKomprimiereDGM(true);

            if (string.IsNullOrEmpty(this.FileName_Dg3)) { return DGM_Result.ERR_Filename_NullOrEmpty; }
            if (System.IO.File.Exists(FileName_Dg3)) { System.IO.File.Delete(FileName_Dg3); }

            System.IO.FileStream fs = new System.IO.FileStream(FileName_Dg3, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write);
            if (fs == null) { return DGM_Result.ERR_OpeningSaveFile; }

            System.IO.BinaryWriter bw = new System.IO.BinaryWriter(fs);
            if (bw == null) { return DGM_Result.ERR_OpeningSaveFile; }

            // As in SaveDgmToFile_DgmDGXversion_5, the version 5 header has no m_bIsDynDGM flag.
            // The rest matches the other DG3 writer.
            bw.Write(Properties.melbeVikRes.DgmDGXversion_5);
            bw.Write(m_bMit_Attributen);
            bw.Write(m_bImBksTrianguliert);
            m_clBks.Save(bw);

            bw.Write(m_clPunkte.Count);
            for (var i = 0; i < m_clPunkte.Count; i++)
            {
                Point3D wcs = KoordWcs(i);
                bw.Write(m_clPunkte[i].m_csPunktNr);
                bw.Write(wcs.X);
                bw.Write(wcs.Y);
                bw.Write(wcs.Z);
                bw.Write(m_clPunkte[i].m_dAttribut);
            }

            bw.Write(m_clDreieck.Count);
            for (var i = 0; i < m_clDreieck.Count; i++)
            {
                var nIndPkt1 = m_clDreieck[i].m_lIndPkt1;
                var nIndPkt2 = m_clDreieck[i].m_lIndPkt2;
                var nIndPkt3 = m_clDreieck[i].m_lIndPkt3;
                if (m_clPunkte.SIDE(nIndPkt1, nIndPkt2, nIndPkt3) < 0.0)
                {
                    m_clDreieck[i].m_lIndPkt1 = nIndPkt2;
                    m_clDreieck[i].m_lIndPkt2 = nIndPkt1;
                }
                bw.Write(m_clDreieck[i].m_lIndPkt1);
                bw.Write(m_clDreieck[i].m_lIndPkt2);
                bw.Write(m_clDreieck[i].m_lIndPkt3);
                bw.Write(m_clDreieck[i].m_lFlag);
            }

            bw.Write(m_bMit_Bruchkanten);
            bw.Write(m_bMit_Aussenrand);
            bw.Write(m_bMit_Innenrand);

            if (m_bMit_Aussenrand)
            {
                m_clRand.GegenUhrzeigersinn(m_clPunkte);
                m_clRand.Save(bw);
            }

            if (m_bMit_Bruchkanten || m_bMit_Innenrand)
            {
                bw.Write(m_clBrks.Count);
                for (var i = 0; i < m_clBrks.Count; i++) { m_clBrks[i].Save(bw); }
            }

            bw.Close();
            return DGM_Result.OK;
        }
        #endregion

        #region DgmDG_XversionV_3 - R2000/GEOgraf-DGM
        /// <summary>
        /// Daten als DGM in Datei schreiben
        /// Schreibt Datei: DGM
        /// Dg.._6    zu löschen
        /// Dg.._5    zu löschen
        /// Dg.._4    zu löschen
        /// Dg.._3    zu Schreiben
        /// </summary>
        internal void SaveDgmToFile_V3()
        {
            // This writer calls KomprimiereDGM rather than eKomprimiereDGM. It has no file-name
            // check and returns no result code.
            KomprimiereDGM(true);

            // As in SaveDgmToFile, all four files are deleted, and the output goes to FileName_Dg1
            // again.
            if (System.IO.File.Exists(FileName_Dg0)) { System.IO.File.Delete(FileName_Dg0); }
            if (System.IO.File.Exists(FileName_Dg1)) { System.IO.File.Delete(FileName_Dg1); }
            if (System.IO.File.Exists(FileName_Dg2)) { System.IO.File.Delete(FileName_Dg2); }
            if (System.IO.File.Exists(FileName_Dg3)) { System.IO.File.Delete(FileName_Dg3); }

            System.IO.FileStream fs = new System.IO.FileStream(FileName_Dg1, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write);
            if (fs == null) { return; }

            System.IO.BinaryWriter bw = new System.IO.BinaryWriter(fs);
            if (bw == null) { return; }

            // The header is written as raw characters with a '0' character added at the end.
            // Write(char[]) puts no length prefix in front, unlike the string headers of the other
            // writers.
            char[] cdummy = (Properties.melbeVikRes.DgmDGXversion_3 + "0").ToCharArray();
            bw.Write(cdummy);
            // Flags in this layout are written as ints holding 1 or 0, not as one-byte bools, so
            // each flag takes four bytes in the file.
            int nTemp = m_bMit_Attributen ? 1 : 0;
            bw.Write(nTemp);
            nTemp = m_bImBksTrianguliert ? 1 : 0;
            bw.Write(nTemp);
            // m_clBks, the boundary and the lines are written with their Save_V3 methods, which
            // keeps this layout apart from the Save methods used above.
            m_clBks.Save_V3(bw);

            char[] csTemp10;
            bw.Write(m_clPunkte.Count);
            for (var i = 0; i < m_clPunkte.Count; i++)
            {
                Point3D wcs = KoordWcs(i);
                // Point numbers are padded with '\0' to the fixed 11-character field that
                // LoadKomplett_V3 reads. For example, "P12" is written as P12 followed by 8 zero characters.
                csTemp10 = m_clPunkte[i].m_csPunktNr.PadRight(11, '\0').ToCharArray();
                bw.Write(csTemp10);
                bw.Write(wcs.X);
                bw.Write(wcs.Y);
                bw.Write(wcs.Z);
                bw.Write(m_clPunkte[i].m_dAttribut);
            }

            bw.Write(m_clDreieck.Count);
            for (var i = 0; i < m_clDreieck.Count; i++)
            {
                // Here each triangle sets its own orientation with CheckCounterClock, instead of
                // the inline SIDE test the other writers use. The call happens before the
                // triangle's indices are written.
                m_clDreieck[i].CheckCounterClock(m_clPunkte);
                bw.Write(m_clDreieck[i].m_lIndPkt1);
                bw.Write(m_clDreieck[i].m_lIndPkt2);
                bw.Write(m_clDreieck[i].m_lIndPkt3);
                bw.Write(m_clDreieck[i].m_lFlag);
            }

            // These are the same three flags as in the other writers, turned into ints.
            int imbd = m_bMit_Bruchkanten ? 1 : 0;
            int imad = m_bMit_Aussenrand ? 1 : 0;
            int imid = m_bMit_Innenrand ? 1 : 0;

            bw.Write(imbd);
            bw.Write(imad);
            bw.Write(imid);

            if (m_bMit_Aussenrand)
            {
                m_clRand.GegenUhrzeigersinn(m_clPunkte);
                m_clRand.Save_V3(bw);
            }

            if (m_bMit_Bruchkanten || m_bMit_Innenrand)
            {
                bw.Write(m_clBrks.Count);
                for (var i = 0; i < m_clBrks.Count; i++) { m_clBrks[i].Save_V3(bw); }
            }
            bw.Close();
        }
        #endregion

        #endregion
        #region LESEN
        #region GEOgraf_OUT
        /// <summary>
        /// Liest Punkte und Linien aus einer GEOgraf OUT Datei. Diese besteht aus folgenden Zeilen
        /// PK....
        /// LI...
        /// </summary>
        /// <param name="csFilename"></param>
        /// <returns></returns>
        public bool PunkteLesen_GEOgraf_OUT(string csFilename)
        {
            // Lines are split on both ':' and ','. A PK line needs at least six fields. The point
            // number is the whole trimmed first field, X, Y and Z come from fields 3 to 5, and
            // fields 1 and 2 are not stored.
            char[] cTrennzeichen = ":,".ToCharArray();
            string[] csToken;
            // Point IDs count up from 1 in each call, whatever number of points m_clPunkte already
            // holds.
            int lPktID = 0;
            // This stays true until the first LI line, so the identical-point check runs once,
            // over the PK lines read before the first line record.
            bool bPruefenOK = true;

            this.m_csBaseName = System.IO.Path.GetFileNameWithoutExtension(csFilename);
            System.IO.StreamReader sr = new System.IO.StreamReader(csFilename);
            if (sr == null) { return false; }

            while (sr.Peek() > -1)
            {
                CL_melbeVik_Punkt vtPunkt = new CL_melbeVik_Punkt();
                csToken = sr.ReadLine().Split(cTrennzeichen);
                if (csToken[0].Trim().StartsWith("PK"))
                {
                    // PK lines with fewer than six fields are skipped without a message. A
                    // coordinate that is not a number in m_IO_CultureInfo makes double.Parse
                    // throw.
                    if (csToken.Length >= 6)
                    {
                        vtPunkt.m_csPunktNr = csToken[0].Trim();
                        _ = csToken[1].Trim();
                        vtPunkt.m_dKoord.X = double.Parse(csToken[3], m_clApp.m_IO_CultureInfo);
                        vtPunkt.m_dKoord.Y = double.Parse(csToken[4], m_clApp.m_IO_CultureInfo);
                        vtPunkt.m_dKoord.Z = double.Parse(csToken[5], m_clApp.m_IO_CultureInfo);
                        vtPunkt.m_bBeruecksichtigen = true;
                        vtPunkt.m_lID = ++lPktID;
                        m_clPunkte.Add(vtPunkt);

                        // The extremes are seeded from the first point only when the list was
                        // empty before it was added. Otherwise the existing R/H/Z minimum and
                        // maximum values are widened. For example, points (5,7,1) and then (3,9,2)
                        // give R 3 to 5, H 7 to 9 and Z 1 to 2.
                        if (m_clPunkte.Count == 1)
                        {
                            R_min = vtPunkt.m_dKoord.X;
                            R_max = vtPunkt.m_dKoord.X;
                            H_min = vtPunkt.m_dKoord.Y;
                            H_max = vtPunkt.m_dKoord.Y;
                            Z_min = vtPunkt.m_dKoord.Z;
                            Z_max = vtPunkt.m_dKoord.Z;
                        }
                        else
                        {
                            R_min = Math.Min(R_min, vtPunkt.m_dKoord.X);
                            R_max = Math.Max(R_max, vtPunkt.m_dKoord.X);
                            H_min = Math.Min(H_min, vtPunkt.m_dKoord.Y);
                            H_max = Math.Max(H_max, vtPunkt.m_dKoord.Y);
                            Z_min = Math.Min(Z_min, vtPunkt.m_dKoord.Z);
                            Z_max = Math.Max(Z_max, vtPunkt.m_dKoord.Z);
                        }
                    }
                }
                else if (csToken[0].Trim().StartsWith("LI"))
                {
                    if (bPruefenOK)
                    {
                        // CheckIdentPkt uses the application's capture radius. If it fails,
                        // reading stops and false is returned, and the points read so far stay in
                        // m_clPunkte.
                        if (!m_clPunkte.CheckIdentPkt(m_clApp.m_dPktFangRadius))
                        {
                            sr.Close();
                            return false;
                        }

                        // m_bKOO_modified is set whenever identical points were counted. Details
                        // are written only when an error file is open.
                        m_bKOO_modified = (m_clPunkte.m_lAnzPktIdent > 0);
                        if (m_bKOO_modified && ErrorDateiOpen) { ErrInfo_IdentPunkte(); }
                        bPruefenOK = false;
                    }

                    // An LI line needs at least three fields. The two point numbers come from
                    // fields 1 and 2 after '=' is removed, so '=P12' becomes 'P12'.
                    if (csToken.Length >= 3)
                    {
                        CL_melbeVik_POLYGON clBrk = new CL_melbeVik_POLYGON();
                        csToken[1] = csToken[1].Trim().Replace("=", "");
                        csToken[2] = csToken[2].Trim().Replace("=", "");
                        clBrk.m_eTyp = E_melbeVik_Poly.BRUCHKANTE;
                        bool bIdentFound = false;
                        // Both numbers are looked up before either is checked. An unknown number
                        // stops the import with fatal message 34055 naming that number, and the
                        // line records added earlier stay in m_clBrks.
                        int lIndex1 = m_clPunkte.IndexNrSorted(csToken[1], out bIdentFound);
                        int lIndex2 = m_clPunkte.IndexNrSorted(csToken[2], out bIdentFound);
                        if (lIndex1 < 0)
                        {
                            ErrorMessage(34055, melbeVikRes.IDS_DGMLIB_34055,
                                DGM_ErrorLevel.DGM_FATAL_ERROR, csToken[1]);
                            sr.Close();
                            return false;
                        }
                        if (lIndex2 < 0)
                        {
                            ErrorMessage(34055, melbeVikRes.IDS_DGMLIB_34055,
                                DGM_ErrorLevel.DGM_FATAL_ERROR, csToken[2]);
                            sr.Close();
                            return false;
                        }
                        // Each LI line becomes its own two-point break line of type BRUCHKANTE,
                        // and its extreme values are computed from the point list.
                        clBrk.Add(lIndex1);
                        clBrk.Add(lIndex2);
                        clBrk.Extremwerte(m_clPunkte);
                        m_clBrks.Add(clBrk);
                        m_bMit_Bruchkanten = true;
                        m_bBRK_modified = true;
                    }
                }
            }

            sr.Close();

            // The base point is the lower-left corner of the extent, R_min and H_min. Z is left
            // unchanged.
            m_BasePoint.X = R_min;
            m_BasePoint.Y = H_min;
            // Removing duplicate points, which happens after the lines were attached, can also set
            // m_bKOO_modified. The OR keeps an earlier true.
            m_bKOO_modified |= m_clPunkte.DelDoppeltePunkte();
            return true;
        }
        #endregion

        #region RAW-AMTLICH-ÖSTERREICH
        /// <summary>
        /// Holt aus einem Datenpaket eine Spalte entsprechender Länge
        /// Nach dem Holen der Spalte werden diese Daten aus
        /// dem Datenpacket entfernt.
        /// </summary>
        /// <param name="csLine">Das gesamte Datenpacket</param>
        /// <param name="nMaxChars">Die gewünschte Länge der Spalte</param>
        /// <returns>der erhaltene Text</returns>
        private string getNextDataColumn_0(ref string csLine, int nMaxChars)
        {
            int n = -1; int nCut = -1; var csReturn = string.Empty;

            // The column runs up to the first space when that space lies within nMaxChars
            // characters, and is otherwise exactly nMaxChars characters long. For example, 'AB CD'
            // with 4 returns 'AB' and leaves 'CD', and 'ABCDEF GH' with 4 returns 'ABCD' and
            // leaves 'EF GH'.
            n = csLine.IndexOf(' ');
            if (n < 0 || n > nMaxChars) { nCut = nMaxChars; }
            else { nCut = n; }

            // Clamping to the line length keeps Substring from throwing on short lines, and an
            // empty line returns an empty string. The returned part is not trimmed, while the
            // remainder is trimmed at its start.
            nCut = Math.Min(nCut, csLine.Length);

            csReturn = csLine.Substring(0, nCut);

            csLine = csLine.Substring(nCut).TrimStart();

            return csReturn;
        }

        /// <summary>
        /// This is a fixed-width column reader. It removes exactly min(nMaxChars, length)
        /// characters and returns them trimmed, and it leaves the remainder untrimmed so that later
        /// fixed offsets still line up. For example, '45  1234' with 2 returns '45' and leaves '
        /// 1234'.
        /// </summary>
        private string getNextDataColumn(ref string csLine, int nMaxChars)
        {
            var csReturn = string.Empty;
            int n = -1;

            n = Math.Min(nMaxChars, csLine.Length);
            csReturn = csLine.Substring(0, n).Trim();
            csLine = csLine.Substring(n);

            return csReturn;
        }

        /// <summary>
        /// es muß die Punkte in der Datei lesbar sortiert sein !
        /// </summary>
        /// <param name="csLine_DA45"></param>
        /// <param name="clNewPunkt"></param>
        private string REB_ScanPunkt_DA45(string csLine_DA45, out CL_melbeVik_Punkt clNewPunkt)
        {
            // This reads one point from fixed columns: 7 characters for the number (trimmed and
            // upper-cased), one skipped character, and then three 10-character fields for X, Y and
            // Z, 38 characters in all.
            var csLine = csLine_DA45;
            var csTemp = string.Empty;
            double dTemp = 0.0;
            // The ID is one more than the current point count. The point is not added to the list
            // here; the caller does that.
            var lPktID = m_clPunkte.Count + 1;
            clNewPunkt = new CL_melbeVik_Punkt();

            csTemp = getNextDataColumn(ref csLine, 7);
            clNewPunkt.m_csPunktNr = csTemp.Trim().ToUpper();
            clNewPunkt.m_bBeruecksichtigen = true;
            clNewPunkt.m_lID = lPktID++;

            // This skips the one character between the number and X. Substring throws here if
            // nothing is left after the number.
            csLine = csLine.Substring(1);
            csTemp = getNextDataColumn(ref csLine, 10);
            // Coordinates are parsed with double.TryParse in the current culture and divided by
            // 1000, so '1234567' becomes 1234.567. A field that does not parse sets clNewPunkt to
            // null and returns the text left after that field, so the caller detects failure by
            // the null point.
            if (!double.TryParse(csTemp, out dTemp))
            {
                clNewPunkt = null;
                return csLine;
            }
            clNewPunkt.Koordinaten.X = dTemp / 1000.0;

            csTemp = getNextDataColumn(ref csLine, 10);
            if (!double.TryParse(csTemp, out dTemp))
            {
                clNewPunkt = null;
                return csLine;
            }
            clNewPunkt.Koordinaten.Y = dTemp / 1000.0;

            csTemp = getNextDataColumn(ref csLine, 10);
            if (!double.TryParse(csTemp, out dTemp))
            {
                clNewPunkt = null;
                return csLine;
            }
            clNewPunkt.Koordinaten.Z = dTemp / 1000.0;
            return csLine;
        }
        /// <summary>
        /// This is the token form of the 45 record. Tokens 0 to 3 hold the number, X, Y and Z of
        /// the first point, and exactly eight tokens add a second point from tokens 4 to 7. At
        /// least four tokens are needed, or the indexing throws.
        /// </summary>
        private bool REB_ScanPunkt_DA45(string[] csToken, out CL_melbeVik_Punkt clNewPunkt, out CL_melbeVik_Punkt clNewPunkt2)
        {
            _ = string.Empty;
            double dTemp = 0.0;
            // The first point gets the ID count+1 and the second point count+2.
            var lPktID = m_clPunkte.Count + 1;
            clNewPunkt = new CL_melbeVik_Punkt();
            clNewPunkt2 = null;

            clNewPunkt.m_csPunktNr = csToken[0].Trim().ToUpper();
            clNewPunkt.m_bBeruecksichtigen = true;
            clNewPunkt.m_lID = lPktID++;

            // A first point that fails to parse makes the method return false with clNewPunkt
            // null.
            if (!double.TryParse(csToken[1].Trim(), out dTemp))
            {
                clNewPunkt = null;
                return false;
            }
            clNewPunkt.Koordinaten.X = dTemp / 1000.0;

            if (!double.TryParse(csToken[2].Trim(), out dTemp))
            {
                clNewPunkt = null;
                return false;
            }
            clNewPunkt.Koordinaten.Y = dTemp / 1000.0;

            if (!double.TryParse(csToken[3].Trim(), out dTemp))
            {
                clNewPunkt = null;
                return false;
            }
            clNewPunkt.Koordinaten.Z = dTemp / 1000.0;

            if (csToken.Length == 8)
            {
                clNewPunkt2 = new CL_melbeVik_Punkt();
                clNewPunkt2.m_csPunktNr = csToken[4].Trim().ToUpper();
                clNewPunkt2.m_bBeruecksichtigen = true;
                clNewPunkt2.m_lID = lPktID++;

                // A second point that fails to parse only leaves clNewPunkt2 null. The method
                // still returns true, so the first point can still be used.
                if (!double.TryParse(csToken[5].Trim(), out dTemp))
                {
                    clNewPunkt2 = null;
                    return true;
                }
                clNewPunkt2.Koordinaten.X = dTemp / 1000.0;

                if (!double.TryParse(csToken[6].Trim(), out dTemp))
                {
                    clNewPunkt2 = null;
                    return true;
                }
                clNewPunkt2.Koordinaten.Y = dTemp / 1000.0;

                if (!double.TryParse(csToken[7].Trim(), out dTemp))
                {
                    clNewPunkt2 = null;
                    return true;
                }
                clNewPunkt2.Koordinaten.Z = dTemp / 1000.0;
            }

            return true;
        }

        /// <summary>
        /// es muß die Punkte in der Datei lesbar sortiert sein !
        /// </summary>
        /// <param name="csLine_DA45"></param>
        /// <param name="clNewPunkt"></param>
        /// <param name="clNewPunkt2"></param>
        private string REB_ScanPunkt_DA45(string csLine_DA45, out CL_melbeVik_Punkt clNewPunkt, out CL_melbeVik_Punkt clNewPunkt2)
        {
            var csLine = csLine_DA45;
            _ = new char[] { ' ' };
            clNewPunkt = new CL_melbeVik_Punkt();
            clNewPunkt2 = null;

            // clNewPunkt is replaced by the result of the single-point scan. That result is null
            // when a coordinate fails, and then no second point is tried.
            csLine = REB_ScanPunkt_DA45(csLine, out clNewPunkt);
            // After the first point, the next two characters are read. '58' means the rest of the
            // line is a different record, and it is returned untouched for the caller. Any other
            // code is dropped, and the text after it is parsed as a second point.
            if (clNewPunkt != null && csLine.Length > 0)
            {
                // prüfen, ob in der gleiche Zeile andere Datensätze stehen, wie 58 sein können
                var csTemp = getNextDataColumn(ref csLine, 2);
                if (csTemp.Equals("58")) { return csLine; }
                csLine = REB_ScanPunkt_DA45(csLine, out clNewPunkt2);
            }

            return csLine;
        }

        /// <summary>
        /// es muß die Punkte in der Datei lesbar sortiert sein !
        /// </summary>
        /// <param name="csFilename">Name der REB-Datei mit vollem Subfolder</param>
        /// <returns>true, falls alles o.k.</returns>
        public bool Load_REBfile_DA45(string csFilename)
        {
            var csLine = string.Empty;
            var csTemp = string.Empty;
            CL_melbeVik_Punkt clNewPunkt;
            CL_melbeVik_Punkt clNewPunkt2;

            System.IO.StreamReader sr = new System.IO.StreamReader(csFilename);
            if (sr == null) { return false; }

            // alle Punkte aktuell löschen
            Clear();

            // Reading continues until the end of the file or a record code of 99.
            while (sr.Peek() > -1)
            {
                csLine = sr.ReadLine();
                // Lines whose very first characters are '00' are skipped; this test runs before
                // the line is trimmed.
                if (!csLine.StartsWith("00"))
                {
                    // Tabs become spaces and the line is trimmed, so the first fixed-width column
                    // is the two-character record code. Only codes 45 and 99 are acted on; all
                    // others are ignored.
                    csLine = csLine.Replace('\t', ' ');
                    csLine = csLine.Trim();

                    csTemp = getNextDataColumn(ref csLine, 2);
                    if (csTemp.Equals("99")) { break; } //** Ende
                    else if (csTemp.Equals("45"))
                    {
                        csLine = REB_ScanPunkt_DA45(csLine, out clNewPunkt, out clNewPunkt2);
                        if (clNewPunkt != null)
                        {
                            this.m_clPunkte.Add(clNewPunkt);
                            // Because Clear runs first, the first point added makes the count 1
                            // and seeds the extremes. A second point from the same line only
                            // widens them.
                            if (m_clPunkte.Count == 1)
                            {
                                R_min = clNewPunkt.m_dKoord.X;
                                R_max = clNewPunkt.m_dKoord.X;
                                H_min = clNewPunkt.m_dKoord.Y;
                                H_max = clNewPunkt.m_dKoord.Y;
                                Z_min = clNewPunkt.m_dKoord.Z;
                                Z_max = clNewPunkt.m_dKoord.Z;
                            }
                            else
                            {
                                R_min = Math.Min(R_min, clNewPunkt.m_dKoord.X);
                                R_max = Math.Max(R_max, clNewPunkt.m_dKoord.X);
                                H_min = Math.Min(H_min, clNewPunkt.m_dKoord.Y);
                                H_max = Math.Max(H_max, clNewPunkt.m_dKoord.Y);
                                Z_min = Math.Min(Z_min, clNewPunkt.m_dKoord.Z);
                                Z_max = Math.Max(Z_max, clNewPunkt.m_dKoord.Z);
                            }
                            if (clNewPunkt2 != null)
                            {
                                this.m_clPunkte.Add(clNewPunkt2);
                                R_min = Math.Min(R_min, clNewPunkt2.m_dKoord.X);
                                R_max = Math.Max(R_max, clNewPunkt2.m_dKoord.X);
                                H_min = Math.Min(H_min, clNewPunkt2.m_dKoord.Y);
                                H_max = Math.Max(H_max, clNewPunkt2.m_dKoord.Y);
                                Z_min = Math.Min(Z_min, clNewPunkt2.m_dKoord.Z);
                                Z_max = Math.Max(Z_max, clNewPunkt2.m_dKoord.Z);
                            }
                        }
                    }
                }
            }

            sr.Close();
            // The method returns true even when no 45 record was found. Unlike
            // PunkteLesen_GEOgraf_OUT, it does not set m_BasePoint.
            return true;
        }

        /// <summary>
        /// This is the token form of the 58 record. Tokens 0 and 1 are not used, tokens 2 to 4 are
        /// the corner point numbers, and a sixth token gives a fourth corner. Each number is
        /// upper-cased and looked up in the point list. Corners that are not set stay -1, and the
        /// method always returns true.
        /// </summary>
        private bool REB_ScanPunkt_DA58(string[] csToken, out int[] nPktInd)
        {
            _ = string.Empty;
            _ = string.Empty;
            var csTemp = string.Empty;
            nPktInd = new int[4];
            bool bTemp;
            for (var i = 0; i < 4; i++) { nPktInd[i] = -1; }


            _ = csToken[0];
            _ = csToken[1];
            csTemp = csToken[2].ToUpper();
            nPktInd[0] = m_clPunkte.IndexNrSorted(csTemp, out bTemp);
            csTemp = csToken[3].ToUpper();
            nPktInd[1] = m_clPunkte.IndexNrSorted(csTemp, out bTemp);
            csTemp = csToken[4].ToUpper();
            nPktInd[2] = m_clPunkte.IndexNrSorted(csTemp, out bTemp);
            if (csToken.Length == 6)
            {
                csTemp = csToken[5].ToUpper();
                nPktInd[3] = m_clPunkte.IndexNrSorted(csTemp, out bTemp);
            }

            return true;
        }

        /// <summary>
        /// The whitespace-token form is tried first. Fixed columns are used only when the line does
        /// not split into five or six tokens.
        /// </summary>
        private string REB_ScanPunkt_DA58(string csLine_DA58, out int[] nPktInd)
        {
            var csLine = csLine_DA58;
            char[] cTrennzeichen = new char[] { ' ' };
            string[] csToken;

            _ = string.Empty;
            _ = string.Empty;
            var csTemp = string.Empty;

            csToken = csLine.Split(cTrennzeichen, StringSplitOptions.RemoveEmptyEntries);
            // The token form uses up the whole line, so an empty remainder is returned.
            if (csToken.Length == 5 || csToken.Length == 6)
            {
                _ = REB_ScanPunkt_DA58(csToken, out nPktInd);
                return string.Empty;
            }

            nPktInd = new int[4];
            bool bTemp;
            for (var i = 0; i < 4; i++) { nPktInd[i] = -1; }

            // In the fixed-column form, 5 characters are skipped, a 2-character column and a
            // 4-character column are read and discarded, and then three 8-character point numbers
            // follow, each after 2 skipped characters. A line shorter than these offsets makes
            // Substring throw.
            csLine = csLine.Substring(5);
            csTemp = getNextDataColumn(ref csLine, 2);
            csLine = csLine.Substring(7);
            csTemp = getNextDataColumn(ref csLine, 4);
            csLine = csLine.Substring(2);
            csTemp = getNextDataColumn(ref csLine, 8).ToUpper();
            nPktInd[0] = m_clPunkte.IndexNrSorted(csTemp, out bTemp);
            csLine = csLine.Substring(2);
            csTemp = getNextDataColumn(ref csLine, 8).ToUpper();
            nPktInd[1] = m_clPunkte.IndexNrSorted(csTemp, out bTemp);
            csLine = csLine.Substring(2);
            csTemp = getNextDataColumn(ref csLine, 8).ToUpper();
            nPktInd[2] = m_clPunkte.IndexNrSorted(csTemp, out bTemp);
            // Any text left after the third corner is read as a fourth corner, after 2 more
            // characters are skipped.
            if (csLine.Length > 0)
            {
                csLine = csLine.Substring(2);
                csTemp = getNextDataColumn(ref csLine, 8).ToUpper();
                nPktInd[3] = m_clPunkte.IndexNrSorted(csTemp, out bTemp);
            }

            return csLine;
        }

        /// <summary>
        /// es muß die Punkte in der Datei lesbar sortiert sein !
        /// </summary>
        /// <param name="csFilename">Name der REB-Datei mit vollem Subfolder</param>
        /// <returns>true, falls alles o.k.</returns>
        public bool Load_REBfile_DA58(string csFilename)
        {
            var csLine = string.Empty;
            var csTemp = string.Empty;
            int[] nPktInd;

            // With no points there is nothing to match corner numbers against, so false is
            // returned before the file is opened. The points from the 45 records must be loaded
            // first.
            if (m_clPunkte.Count <= 0) { return false; }

            System.IO.StreamReader sr = new System.IO.StreamReader(csFilename);
            if (sr == null) { return false; }

            // The IndexNrSorted lookups below come after this SortPktNr call, and PurgeSortPktNr
            // is called on both return paths. If sorting fails, message 34165 goes to the error
            // file when one is open, and false is returned.
            if (!m_clPunkte.SortPktNr())
            {
                sr.Close();
                m_clPunkte.PurgeSortPktNr();
                if (m_ErrorDatei != null) { m_ErrorDatei.WriteLine(melbeVikRes.IDS_DGMLIB_34165); }
                return false;
            }

            while (sr.Peek() > -1)
            {
                csLine = sr.ReadLine();
                if (!csLine.StartsWith("00"))
                {
                    csLine = csLine.Replace('\t', ' ');
                    csLine = csLine.Trim();

                    // The two-character record code decides what happens. Code 99 ends reading and
                    // 58 is parsed. A 45 line is used only when more than 78 characters remain
                    // after its code; any other code, or a shorter 45 line, is skipped.
                    csTemp = getNextDataColumn(ref csLine, 2);
                    if (csTemp.Equals("99")) { break; } //** Ende
                    else if (csTemp.Equals("45") && csLine.Length > 78)
                    {
                        // For a 45 line, the first 38 characters are skipped, which is one point
                        // field as REB_ScanPunkt_DA45 reads it (7 + 1 + 3 × 10). The following
                        // 2-character code is skipped too, and the rest is parsed as triangle
                        // data. The 78-character threshold equals 38 + 2 + 38.
                        _ = getNextDataColumn(ref csLine, 38);
                        csTemp = getNextDataColumn(ref csLine, 2);
                    }
                    else if (!csTemp.Equals("58")) { continue; }
                    // The scanner can return leftover text, but the loop moves to the next line
                    // without using it.
                    csLine = REB_ScanPunkt_DA58(csLine, out nPktInd);
                    // A triangle is added only when all of the first three corners were found. A
                    // missing number drops the whole record without a message.
                    if (nPktInd[0] >= 0 && nPktInd[1] >= 0 && nPktInd[2] >= 0)
                    {
                        AddDreieck(nPktInd[0], nPktInd[1], nPktInd[2]);
                        // A fourth corner adds a second triangle from corners 1, 3 and 4, so a
                        // quadrilateral becomes two triangles.
                        if (nPktInd[3] >= 0) { AddDreieck(nPktInd[0], nPktInd[2], nPktInd[3]); }
                    }
                }
            }
            // The sort data is removed again once the whole file has been read.
            m_clPunkte.PurgeSortPktNr();
            sr.Close();
            return true;
        }
        #endregion
        #endregion
    }
}
