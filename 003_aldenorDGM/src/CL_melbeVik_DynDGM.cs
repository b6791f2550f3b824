/*
 * Lays a strip of three parallel polylines (left, middle and right point lists that share one row
 * index) onto this terrain model and merges it in. The end search walks the rows after
 * m_nDynDGM_Start and drops single above-surface points down to the surface. It ends the sequence
 * at the first row that lies fully above, clipping that row to the surface, and then trims rows at
 * both ends whose first or last segments turn away from the overall middle direction. The
 * insertion reads the Start, End and direction fields that the search sets. It builds a separate
 * triangulated model from those rows, with a boundary ring and two helper breaklines, and passes
 * heights from it to this model's points. It then inserts its points and lines into this model.
 * Both methods insert and remove rows in all three lists together, so one index keeps addressing
 * the same cross-section.
 */
using System;
using System.Collections.Generic;
using aldenor.GEO;
using aldenor.TG;

namespace aldenor.DGM;

public partial class CL_melbeVik
{
    /// <summary>Sucht ab der Zeile nach 'm_nDynDGM_Start' das Ende der Sequenz. Liegen in einer Zeile nur einzelne Punkte oberhalb des DGMs,
    /// wird deren Höhe auf das DGM interpoliert. Liegen alle drei Punkte der Zeile oberhalb des DGMs, wird vor dieser Zeile eine Kopie eingefügt,
    /// deren Punkte auf den Schnittpunkt mit dem DGM gesetzt werden, sofern der vorherige Punkt unterhalb oder am DGM liegt. Dort endet die Sequenz.
    ///
    /// Optimierung des Streifenendes
    ///
    /// Der generale Richtungswinkel für das Streifenende wird mit der Richtung der mittleren Polylinie zwischen Start- und Endpunkt festgelegt.
    /// Start und Ende des Streifens werden so lange verschoben, bis die Anfangs/Endglieder maximal 100gon von dieser Richtung abweichen.
    /// </summary>
    /// <param name="bDrawPoints">Punkte der gefundenen Sequenz zeichnen</param>
    /// <returns>true, wenn ein Ende der Sequenz gefunden wurde, sonst false</returns>
    private bool DynDGM_FindEndOfSequence_UsingDGM_V2(bool bDrawPoints)
    {
        double dGelHoehe;
        double dGelHoehe_Mi;
        double dGelHoehe_Re;
        bool bLiUnterDGM;
        bool bMiUnterDGM;
        bool bReUnterDGM;
        // nSequenzModus starts at -1 and is passed by reference to every InterpolPktHoehe call in
        // the loop, so each call can leave a value for the next one.
        int nSequenzModus = -1;
        // The bound is read once before the loop; the only insertion into the lists happens
        // directly before the break, so the changed count never affects the iteration.
        int nLastAktIndex = m_vclDynDGM_Pkt_Li.Count;
        // End stays -1 unless a fully-above row is found, which is how the check after the loop
        // detects failure; the direction is reset so a failed search leaves no old value behind.
        m_nDynDGM_End = -1;
        m_dDynDGM_GlobalDirection = 0.0;

        // Row Start itself is not tested, so a found End is at least Start + 1.
        for (int nAktIndex = m_nDynDGM_Start + 1; nAktIndex < nLastAktIndex; nAktIndex++)
        {
            bLiUnterDGM = PunktUnterhalbVomOderAufDGM(m_vclDynDGM_Pkt_Li[nAktIndex], out dGelHoehe);
            bMiUnterDGM = PunktUnterhalbVomOderAufDGM(m_vclDynDGM_Pkt_Mi[nAktIndex], out dGelHoehe_Mi);
            bReUnterDGM = PunktUnterhalbVomOderAufDGM(m_vclDynDGM_Pkt_Re[nAktIndex], out dGelHoehe_Re);
            // Rows whose three points are all below or on the surface need no change and are
            // passed over.
            if ((bLiUnterDGM && bMiUnterDGM && bReUnterDGM) == false)
            {
                // Only a row with no point below or on the surface ends the sequence; a mixed row
                // falls through to the height interpolation further down.
                if ((bLiUnterDGM || bMiUnterDGM || bReUnterDGM) == false)
                {
                    //alle drei Punkte oberhalb des DGMs: Zeile einfügen und auf den Schnittpunkt mit dem DGM setzen
                    bLiUnterDGM = PunktUnterhalbVomOderAufDGM(m_vclDynDGM_Pkt_Li[nAktIndex - 1], out dGelHoehe);
                    // Like the left flag above, these flags are reused for the previous row, so an
                    // intersection is only searched on a side where the surface is crossed between
                    // the two rows.
                    bMiUnterDGM = PunktUnterhalbVomOderAufDGM(m_vclDynDGM_Pkt_Mi[nAktIndex - 1], out dGelHoehe_Mi);
                    bReUnterDGM = PunktUnterhalbVomOderAufDGM(m_vclDynDGM_Pkt_Re[nAktIndex - 1], out dGelHoehe_Re);
                    // A copy of the current row is inserted at nAktIndex and pushes the original
                    // to nAktIndex + 1. Example: with rows 0..9 and row 6 fully above, the copy
                    // sits at 6, the original moves to 7, and End becomes 6.
                    m_vclDynDGM_Pkt_Li.Insert(nAktIndex, new Point3D(m_vclDynDGM_Pkt_Li[nAktIndex]));
                    m_vclDynDGM_Pkt_Mi.Insert(nAktIndex, new Point3D(m_vclDynDGM_Pkt_Mi[nAktIndex]));
                    m_vclDynDGM_Pkt_Re.Insert(nAktIndex, new Point3D(m_vclDynDGM_Pkt_Re[nAktIndex]));
                    var clSchnittPkt = new Point3D();
                    // The intersection is taken on the segment from the previous row's point to
                    // the copy. On a side whose previous point is above, or where
                    // Get_IntersectionPoint finds nothing, the copy keeps the above-surface
                    // position.
                    if (bLiUnterDGM && Get_IntersectionPoint(m_vclDynDGM_Pkt_Li[nAktIndex - 1], m_vclDynDGM_Pkt_Li[nAktIndex], out clSchnittPkt))
                        m_vclDynDGM_Pkt_Li[nAktIndex].Set(clSchnittPkt);
                    if (bMiUnterDGM && Get_IntersectionPoint(m_vclDynDGM_Pkt_Mi[nAktIndex - 1], m_vclDynDGM_Pkt_Mi[nAktIndex], out clSchnittPkt))
                        m_vclDynDGM_Pkt_Mi[nAktIndex].Set(clSchnittPkt);
                    if (bReUnterDGM && Get_IntersectionPoint(m_vclDynDGM_Pkt_Re[nAktIndex - 1], m_vclDynDGM_Pkt_Re[nAktIndex], out clSchnittPkt))
                        m_vclDynDGM_Pkt_Re[nAktIndex].Set(clSchnittPkt);
                    // End refers to the inserted, clipped row; the rows after it are left as they
                    // are.
                    m_nDynDGM_End = nAktIndex;
                    break;
                }
                // In a mixed row, only the points above the surface get a new height from
                // InterpolPktHoehe, and the search goes on with the next row.
                if ((bLiUnterDGM == false))
                    InterpolPktHoehe(m_vclDynDGM_Pkt_Li[nAktIndex], ref nSequenzModus);
                if ((bMiUnterDGM == false))
                    InterpolPktHoehe(m_vclDynDGM_Pkt_Mi[nAktIndex], ref nSequenzModus);
                if ((bReUnterDGM == false))
                    InterpolPktHoehe(m_vclDynDGM_Pkt_Re[nAktIndex], ref nSequenzModus);
            }
        }
        // No fully-above row before the end of the lists means no end is found, and End is still
        // -1.
        if (m_nDynDGM_End < 0)
        {
            return false;
        }

        if (m_nDynDGM_End == m_nDynDGM_Start)
        {
            m_vclDynDGM_Pkt_Li.RemoveRange(0, m_nDynDGM_Start + 1);
            m_vclDynDGM_Pkt_Mi.RemoveRange(0, m_nDynDGM_Start + 1);
            m_vclDynDGM_Pkt_Re.RemoveRange(0, m_nDynDGM_Start + 1);
            m_nDynDGM_Start = -1;
            m_nDynDGM_End = -1;
            m_nDynDGM_Status = -1;
            return false;
        }
        if (bDrawPoints)
        {
            iDynDGM_DrawPointsOfActSequence(m_nDynDGM_Start, m_nDynDGM_End);
        }
        // The overall direction runs from the start row's middle point to the end row's middle
        // point. It is computed once, before trimming, so later shifts of Start and End do not
        // change it. A deviation above 100 gon means a segment points more than a right angle away
        // from it.
        m_dDynDGM_GlobalDirection = m_vclDynDGM_Pkt_Mi[m_nDynDGM_Start].Richtungswinkel(m_vclDynDGM_Pkt_Mi[m_nDynDGM_End]);
        double dDiffDir;
        // Trimming only runs for more than two rows; with two rows there is a single segment and
        // nothing to drop.
        if ((m_nDynDGM_End - m_nDynDGM_Start + 1) > 2)
        {
            dDiffDir = m_vclDynDGM_Pkt_Li[m_nDynDGM_Start].Richtungswinkel(m_vclDynDGM_Pkt_Li[m_nDynDGM_Start + 1]);
            var dLiDiffDir = aldenorGeo.MinAbsDiffWinkel(m_dDynDGM_GlobalDirection, dDiffDir);

            dDiffDir = m_vclDynDGM_Pkt_Mi[m_nDynDGM_Start].Richtungswinkel(m_vclDynDGM_Pkt_Mi[m_nDynDGM_Start + 1]);
            var dMiDiffDir = aldenorGeo.MinAbsDiffWinkel(m_dDynDGM_GlobalDirection, dDiffDir);

            dDiffDir = m_vclDynDGM_Pkt_Re[m_nDynDGM_Start].Richtungswinkel(m_vclDynDGM_Pkt_Re[m_nDynDGM_Start + 1]);
            var dReDiffDir = aldenorGeo.MinAbsDiffWinkel(m_dDynDGM_GlobalDirection, dDiffDir);

            // Start moves forward one row at a time while any of the three first segments deviates
            // by more than 100 gon, and it stops when only two rows remain. Example: with Start 4
            // and End 9, if the left segment 4→5 deviates by 140 gon, Start becomes 5 and segments
            // 5→6 are tested next, up to Start 8 at most.
            while (((dLiDiffDir > 100.0) || (dMiDiffDir > 100.0) || (dReDiffDir > 100.0)) && (m_nDynDGM_Start < m_nDynDGM_End - 1))
            {
                m_nDynDGM_Start++;
                dDiffDir = m_vclDynDGM_Pkt_Li[m_nDynDGM_Start].Richtungswinkel(m_vclDynDGM_Pkt_Li[m_nDynDGM_Start + 1]);
                dLiDiffDir = aldenorGeo.MinAbsDiffWinkel(m_dDynDGM_GlobalDirection, dDiffDir);
                dDiffDir = m_vclDynDGM_Pkt_Mi[m_nDynDGM_Start].Richtungswinkel(m_vclDynDGM_Pkt_Mi[m_nDynDGM_Start + 1]);
                dMiDiffDir = aldenorGeo.MinAbsDiffWinkel(m_dDynDGM_GlobalDirection, dDiffDir);
                dDiffDir = m_vclDynDGM_Pkt_Re[m_nDynDGM_Start].Richtungswinkel(m_vclDynDGM_Pkt_Re[m_nDynDGM_Start + 1]);
                dReDiffDir = aldenorGeo.MinAbsDiffWinkel(m_dDynDGM_GlobalDirection, dDiffDir);
            }
        }
        // The row count is checked again because trimming the start may have left only two rows.
        if ((m_nDynDGM_End - m_nDynDGM_Start + 1) > 2)
        {
            dDiffDir = m_vclDynDGM_Pkt_Li[m_nDynDGM_End - 1].Richtungswinkel(m_vclDynDGM_Pkt_Li[m_nDynDGM_End]);
            var dLiDiffDir = aldenorGeo.MinAbsDiffWinkel(m_dDynDGM_GlobalDirection, dDiffDir);

            dDiffDir = m_vclDynDGM_Pkt_Mi[m_nDynDGM_End - 1].Richtungswinkel(m_vclDynDGM_Pkt_Mi[m_nDynDGM_End]);
            var dMiDiffDir = aldenorGeo.MinAbsDiffWinkel(m_dDynDGM_GlobalDirection, dDiffDir);

            dDiffDir = m_vclDynDGM_Pkt_Re[m_nDynDGM_End - 1].Richtungswinkel(m_vclDynDGM_Pkt_Re[m_nDynDGM_End]);
            var dReDiffDir = aldenorGeo.MinAbsDiffWinkel(m_dDynDGM_GlobalDirection, dDiffDir);

            // This mirrors the start trim: End moves back while any last segment End-1→End
            // deviates by more than 100 gon, again keeping at least two rows. Trimmed rows stay in
            // the lists; only the two indices change.
            while (((dLiDiffDir > 100.0) || (dMiDiffDir > 100.0) || (dReDiffDir > 100.0)) && (m_nDynDGM_Start < m_nDynDGM_End - 1))
            {
                m_nDynDGM_End--;
                dDiffDir = m_vclDynDGM_Pkt_Li[m_nDynDGM_End - 1].Richtungswinkel(m_vclDynDGM_Pkt_Li[m_nDynDGM_End]);
                dLiDiffDir = aldenorGeo.MinAbsDiffWinkel(m_dDynDGM_GlobalDirection, dDiffDir);
                dDiffDir = m_vclDynDGM_Pkt_Mi[m_nDynDGM_End - 1].Richtungswinkel(m_vclDynDGM_Pkt_Mi[m_nDynDGM_End]);
                dMiDiffDir = aldenorGeo.MinAbsDiffWinkel(m_dDynDGM_GlobalDirection, dDiffDir);
                dDiffDir = m_vclDynDGM_Pkt_Re[m_nDynDGM_End - 1].Richtungswinkel(m_vclDynDGM_Pkt_Re[m_nDynDGM_End]);
                dReDiffDir = aldenorGeo.MinAbsDiffWinkel(m_dDynDGM_GlobalDirection, dDiffDir);
            }
        }
        // Status is set to 2 only on this success path.
        m_nDynDGM_Status = 2;
        return true;
    }

    /// <summary>
    /// Builds rows Start..End as their own triangulated model in clDGMNew and then merges that
    /// model into this one. While it runs, rows in the three lists may be removed, replaced or
    /// appended, and End is adjusted to match. It returns false when a point cannot be added to
    /// either model, and otherwise true, including when exceptions were swallowed along the way.
    /// </summary>
    protected bool iDynDGM_InsertSequence_UsingDGM_V4(CL_melbeVik clDGMNew,bool bDrawDGM)
    {
        // The nLast* values hold clDGMNew point indices of the previous accepted row and the nAkt*
        // values those of the current row. Bi marks the helper points next to the left and right
        // edges; the start row has none, hence -1.
        int nLastLi = 0;
        int nLastLiBi = -1;
        int nLastMi = 0;
        int nLastReBi = -1;
        int nLastRe = 0;
        int nAktLi = 0;
        int nAktLiBi = 0;
        int nAktMi = 0;
        int nAktReBi = 0;
        int nAktRe = 0;
        // A row counts as a duplicate when any one of its points lies within 0.01 in 2D of the
        // matching point of the previous accepted row.
        double dDiffTol = 0.01;
        double dLastRi = 0.0;
        double dGelHoehe = 0.0;
        var clZ_Lage = new Point3D();
        // polti_liB holds the point numbers of the strip's closed boundary ring, and
        // cogtctri_globalB holds the same ring as coordinates. polti_miB and ltsk_bAktD follow the
        // right-side helper points, while polti_reB and ltsk_bLastD follow the left-side ones, as
        // numbers and as coordinates.
        var polti_liB = new List<string>();
        var polti_miB = new List<string>();
        var polti_reB = new List<string>();
        var cogtctri_globalB = new List<Point3D>();
        var ltsk_bAktD = new List<Point3D>();
        var ltsk_bLastD = new List<Point3D>();
        // nAktAddPnt is the ring position where each new row's edge points are inserted; it grows
        // by one per added row.
        int nAktAddPnt = 1;
        int nInt;
        // Both indices are passed by reference to InterpolPktHoehe, so they carry a value from one
        // call to the next.
        int nDreieckIdx = -1;
        int nDreieckIdxOffset = -1;
        int nPnt_Mi;
        bool bInsideTriangHull = false;
        bool bPktHinzu;
        // The global rounding value is set to 1e-13 for the whole build and restored in finally,
        // so every return path, including the early false returns, puts the old value back.
        double dOldRoundOff = CLgtcTG.georoundoff;
        CLgtcTG.georoundoff = 1e-13;
        try
        {
        // The start row is added as three points with no helper points; if clDGMNew refuses any of
        // them, the method ends with false.
        if ((clDGMNew.Punkte.AddNewPunkt(new Point3D(m_vclDynDGM_Pkt_Li[m_nDynDGM_Start]), null, out nLastLi) == false))
        {
            return false;
        }
        if ((clDGMNew.Punkte.AddNewPunkt(new Point3D(m_vclDynDGM_Pkt_Mi[m_nDynDGM_Start]), null, out nLastMi) == false))
        {
            return false;
        }
        if ((clDGMNew.Punkte.AddNewPunkt(new Point3D(m_vclDynDGM_Pkt_Re[m_nDynDGM_Start]), null, out nLastRe) == false))
        {
            return false;
        }

        // The ring starts as Re, Li, Mi, Re, closed on the right start point. Each later row
        // inserts Li and then Re at nAktAddPnt, which puts Re in front of Li. Example after two
        // rows: Re0, Re1, Re2, Li2, Li1, Li0, Mi0, Re0, that is, out along the right edge, back
        // along the left edge and across the start row.
        polti_liB.Add(clDGMNew.Punkte[nLastRe].PunktNr);
        polti_liB.Add(clDGMNew.Punkte[nLastLi].PunktNr);
        polti_liB.Add(clDGMNew.Punkte[nLastMi].PunktNr);
        polti_liB.Add(clDGMNew.Punkte[nLastRe].PunktNr);
        cogtctri_globalB.Add(new Point3D(clDGMNew.Punkte[nLastRe].Koordinaten));
        cogtctri_globalB.Add(new Point3D(clDGMNew.Punkte[nLastLi].Koordinaten));
        cogtctri_globalB.Add(new Point3D(clDGMNew.Punkte[nLastMi].Koordinaten));
        cogtctri_globalB.Add(new Point3D(clDGMNew.Punkte[nLastRe].Koordinaten));
        // The right-side helper line starts at Re0 and the left-side one at Li0.
        polti_miB.Add(clDGMNew.Punkte[nLastRe].PunktNr);
        polti_reB.Add(clDGMNew.Punkte[nLastLi].PunktNr);
        ltsk_bAktD.Add(new Point3D(clDGMNew.Punkte[nLastRe].Koordinaten));
        ltsk_bLastD.Add(new Point3D(clDGMNew.Punkte[nLastLi].Koordinaten));
        nAktAddPnt = 1;
        // nInt is the index of the last row actually added to clDGMNew; the duplicate and
        // direction tests compare against it, not against nAktAddLi - 1.
        nInt = m_nDynDGM_Start;
        // m_nDynDGM_End is read again on each pass because rows are removed and appended inside
        // the loop.
        for (int nAktAddLi = m_nDynDGM_Start + 1; nAktAddLi <= m_nDynDGM_End; nAktAddLi++)
        {
            bPktHinzu = false;
            try
            {
                if ((m_vclDynDGM_Pkt_Li[nInt].Distance2D(m_vclDynDGM_Pkt_Li[nAktAddLi]) <= dDiffTol) || (m_vclDynDGM_Pkt_Mi[nInt].Distance2D(m_vclDynDGM_Pkt_Mi[nAktAddLi]) <= dDiffTol)
                    || (m_vclDynDGM_Pkt_Re[nInt].Distance2D(m_vclDynDGM_Pkt_Re[nAktAddLi]) <= dDiffTol))
                {
                    // The duplicate is removed from all three lists, and both End and the loop
                    // index drop by one, so the next pass sees the row that moved into this slot.
                    m_vclDynDGM_Pkt_Li.RemoveAt(nAktAddLi);
                    m_vclDynDGM_Pkt_Mi.RemoveAt(nAktAddLi);
                    m_vclDynDGM_Pkt_Re.RemoveAt(nAktAddLi);
                    m_nDynDGM_End--;
                    nAktAddLi--;
                    // Before the last row, the loop just moves on. If the removed row was the last
                    // one, nAktAddLi now equals End and the row is marked as handled, so no
                    // triangles are built and only the extension test below runs.
                    if (nAktAddLi < m_nDynDGM_End)
                        continue;
                    if ((m_nDynDGM_End == 0))
                        break;
                    bInsideTriangHull = false;
                    bPktHinzu = true;
                }
                if (bPktHinzu == false)
                {

                    // A row with any point inside a triangle already built in clDGMNew would fold
                    // the strip back over itself.
                    if ((clDGMNew.Dreiecke.Count > 0))
                    {
                        nAktLi = clDGMNew.SucheDreieckFuerPkt(m_vclDynDGM_Pkt_Li[nAktAddLi], 0);
                        nAktMi = clDGMNew.SucheDreieckFuerPkt(m_vclDynDGM_Pkt_Mi[nAktAddLi], 0);
                        nAktRe = clDGMNew.SucheDreieckFuerPkt(m_vclDynDGM_Pkt_Re[nAktAddLi], 0);
                        bInsideTriangHull = (nAktLi >= 0) || (nAktMi >= 0) || (nAktRe >= 0);
                    }
                    // Without such a hit, a middle segment from row nInt that deviates by more
                    // than 100 gon from the overall direction is treated the same way, but only
                    // while at least three rows remain.
                    if ((bInsideTriangHull == false))
                    {
                        dLastRi = m_vclDynDGM_Pkt_Mi[nInt].Richtungswinkel(m_vclDynDGM_Pkt_Mi[nAktAddLi]);
                        bInsideTriangHull = ((aldenorGeo.MinAbsDiffWinkel(m_dDynDGM_GlobalDirection, dLastRi) > 100) && (m_nDynDGM_Start < (m_nDynDGM_End - 1)));
                    }
                    if (bInsideTriangHull == true)
                    {
                        // A folded row that is not the last is dropped, again shifting End and the
                        // loop index back by one.
                        if (nAktAddLi < m_nDynDGM_End)
                        {
                            m_vclDynDGM_Pkt_Li.RemoveAt(nAktAddLi);
                            m_vclDynDGM_Pkt_Mi.RemoveAt(nAktAddLi);
                            m_vclDynDGM_Pkt_Re.RemoveAt(nAktAddLi);
                            m_nDynDGM_End--;
                            nAktAddLi--;
                            continue;
                        }
                        else
                        {
                            // The last row is kept but rebuilt as a copy of row nInt moved 0.05
                            // onward, so the strip still gets a final row. The step follows the
                            // last left-edge segment; when nInt is the start row there is no such
                            // segment, so the left-to-right direction of the start row turned by
                            // 100 gon is used.
                            nDreieckIdxOffset = -1;
                            if ((nInt > m_nDynDGM_Start))
                                dLastRi = m_vclDynDGM_Pkt_Li[nInt - 1].Richtungswinkel(m_vclDynDGM_Pkt_Li[nInt]);
                            else
                            {
                                dLastRi = m_vclDynDGM_Pkt_Li[nInt].Richtungswinkel(m_vclDynDGM_Pkt_Re[nInt]);
                                dLastRi = dLastRi + 100D;
                            }
                            m_vclDynDGM_Pkt_Li[nAktAddLi].Set(m_vclDynDGM_Pkt_Li[nInt]);
                            m_vclDynDGM_Pkt_Mi[nAktAddLi].Set(m_vclDynDGM_Pkt_Mi[nInt]);
                            m_vclDynDGM_Pkt_Re[nAktAddLi].Set(m_vclDynDGM_Pkt_Re[nInt]);
                            m_vclDynDGM_Pkt_Li[nAktAddLi].AddOffset2D_RiWklGon(dLastRi, 0.05);
                            m_vclDynDGM_Pkt_Mi[nAktAddLi].AddOffset2D_RiWklGon(dLastRi, 0.05);
                            m_vclDynDGM_Pkt_Re[nAktAddLi].AddOffset2D_RiWklGon(dLastRi, 0.05);
                            // Heights of the shifted points are interpolated from this model, not
                            // from clDGMNew.
                            InterpolPktHoehe(m_vclDynDGM_Pkt_Li[nAktAddLi], ref nDreieckIdxOffset);
                            InterpolPktHoehe(m_vclDynDGM_Pkt_Mi[nAktAddLi], ref nDreieckIdxOffset);
                            InterpolPktHoehe(m_vclDynDGM_Pkt_Re[nAktAddLi], ref nDreieckIdxOffset);
                        }
                    }
                    // The left helper point lies 0.05 from the left point toward the middle point.
                    // Interpoliere_Z gives it a height from those two points before the left
                    // point's own height is re-interpolated, so it uses the left point's height as
                    // it stood before that step.
                    dLastRi = m_vclDynDGM_Pkt_Li[nAktAddLi].Richtungswinkel(m_vclDynDGM_Pkt_Mi[nAktAddLi]);
                    clZ_Lage = new Point3D(m_vclDynDGM_Pkt_Li[nAktAddLi]);
                    clZ_Lage.AddOffset2D_RiWklGon(dLastRi, 0.05);
                    clZ_Lage.Interpoliere_Z(m_vclDynDGM_Pkt_Li[nAktAddLi], m_vclDynDGM_Pkt_Mi[nAktAddLi]);
                    InterpolPktHoehe(m_vclDynDGM_Pkt_Li[nAktAddLi], ref nDreieckIdx);
                    // Each row adds five points to clDGMNew in the order left, left helper,
                    // middle, right helper, right; any failure ends the method with false.
                    if ((clDGMNew.Punkte.AddNewPunkt(m_vclDynDGM_Pkt_Li[nAktAddLi], null, out nAktLi) == false))
                    {
                        return false;
                    }
                    if ((clDGMNew.Punkte.AddNewPunkt(clZ_Lage, null, out nAktLiBi) == false))
                    {
                        return false;
                    }
                    if ((clDGMNew.Punkte.AddNewPunkt(m_vclDynDGM_Pkt_Mi[nAktAddLi], null, out nAktMi) == false))
                    {
                        return false;
                    }
                    // The right helper is built the same way: 0.05 from the right point toward the
                    // middle, with its height taken before the right point is re-interpolated.
                    dLastRi = m_vclDynDGM_Pkt_Re[nAktAddLi].Richtungswinkel(m_vclDynDGM_Pkt_Mi[nAktAddLi]);
                    clZ_Lage = new Point3D(m_vclDynDGM_Pkt_Re[nAktAddLi]);
                    clZ_Lage.AddOffset2D_RiWklGon(dLastRi, 0.05);
                    clZ_Lage.Interpoliere_Z(m_vclDynDGM_Pkt_Re[nAktAddLi], m_vclDynDGM_Pkt_Mi[nAktAddLi]);
                    InterpolPktHoehe(m_vclDynDGM_Pkt_Re[nAktAddLi], ref nDreieckIdx);
                    if ((clDGMNew.Punkte.AddNewPunkt(clZ_Lage, null, out nAktReBi) == false))
                    {
                        return false;
                    }
                    if ((clDGMNew.Punkte.AddNewPunkt(m_vclDynDGM_Pkt_Re[nAktAddLi], null, out nAktRe) == false))
                    {
                        return false;
                    }

                    // Both edge points go into the ring at the same position, and the coordinate
                    // ring mirrors the number ring entry for entry.
                    polti_liB.Insert(nAktAddPnt, clDGMNew.Punkte[nAktLi].PunktNr);
                    polti_liB.Insert(nAktAddPnt, clDGMNew.Punkte[nAktRe].PunktNr);
                    cogtctri_globalB.Insert(nAktAddPnt, new Point3D(clDGMNew.Punkte[nAktLi].Koordinaten));
                    cogtctri_globalB.Insert(nAktAddPnt, new Point3D(clDGMNew.Punkte[nAktRe].Koordinaten));
                    polti_miB.Add(clDGMNew.Punkte[nAktReBi].PunktNr);
                    polti_reB.Add(clDGMNew.Punkte[nAktLiBi].PunktNr);
                    ltsk_bAktD.Add(new Point3D(clDGMNew.Punkte[nAktReBi].Koordinaten));
                    ltsk_bLastD.Add(new Point3D(clDGMNew.Punkte[nAktLiBi].Koordinaten));
                    nAktAddPnt++;
                    // The first row after the start has no previous helper points, so six
                    // triangles fan from the three start points. Every later row closes the four
                    // gaps between neighbouring columns (left to left helper, left helper to
                    // middle, middle to right helper, right helper to right) with two triangles
                    // each, eight per row.
                    if ((nLastLiBi < 0))
                    {
                        clDGMNew.AddDreieck(nLastLi, nAktLi, nAktLiBi);
                        clDGMNew.AddDreieck(nLastLi, nAktLiBi, nAktMi);
                        clDGMNew.AddDreieck(nLastLi, nLastMi, nAktMi);
                        clDGMNew.AddDreieck(nLastMi, nAktMi, nAktReBi);
                        clDGMNew.AddDreieck(nLastMi, nLastRe, nAktReBi);
                        clDGMNew.AddDreieck(nLastRe, nAktReBi, nAktRe);
                    }
                    else
                    {
                        clDGMNew.AddDreieck(nLastLi, nAktLi, nAktLiBi);
                        clDGMNew.AddDreieck(nLastLi, nLastLiBi, nAktLiBi);
                        clDGMNew.AddDreieck(nLastLiBi, nAktLiBi, nAktMi);
                        clDGMNew.AddDreieck(nLastLiBi, nLastMi, nAktMi);
                        clDGMNew.AddDreieck(nLastMi, nAktMi, nAktReBi);
                        clDGMNew.AddDreieck(nLastMi, nLastReBi, nAktReBi);
                        clDGMNew.AddDreieck(nLastReBi, nAktReBi, nAktRe);
                        clDGMNew.AddDreieck(nLastReBi, nLastRe, nAktRe);
                    }
                    nLastLi = nAktLi;
                    nLastLiBi = nAktLiBi;
                    nLastMi = nAktMi;
                    nLastReBi = nAktReBi;
                    nLastRe = nAktRe;
                    // nInt moves to this row, and later rows are compared against it.
                    nInt = nAktAddLi;
                } //If Not bPktHinzu
                // At the last row, if it was not folded back and PunktUnterhalbVomDGM reports any
                // of its points below this model, a copy row is appended after End. Each point of
                // the copy moves 0.05 along its own last segment and gets this model's height, and
                // End grows by one, so the loop goes on to process the new row.
                if ((nAktAddLi == m_nDynDGM_End) && (bInsideTriangHull == false))
                {
                    if (PunktUnterhalbVomDGM(m_vclDynDGM_Pkt_Li[m_nDynDGM_End], out dGelHoehe) || PunktUnterhalbVomDGM(m_vclDynDGM_Pkt_Mi[m_nDynDGM_End], out dGelHoehe)
                        || PunktUnterhalbVomDGM(m_vclDynDGM_Pkt_Re[m_nDynDGM_End], out dGelHoehe))
                    {
                        m_vclDynDGM_Pkt_Li.Insert(m_nDynDGM_End + 1, new Point3D(m_vclDynDGM_Pkt_Li[m_nDynDGM_End]));
                        m_vclDynDGM_Pkt_Mi.Insert(m_nDynDGM_End + 1, new Point3D(m_vclDynDGM_Pkt_Mi[m_nDynDGM_End]));
                        m_vclDynDGM_Pkt_Re.Insert(m_nDynDGM_End + 1, new Point3D(m_vclDynDGM_Pkt_Re[m_nDynDGM_End]));
                        dLastRi = m_vclDynDGM_Pkt_Li[m_nDynDGM_End - 1].Richtungswinkel(m_vclDynDGM_Pkt_Li[m_nDynDGM_End]);
                        m_vclDynDGM_Pkt_Li[m_nDynDGM_End + 1].AddOffset2D_RiWklGon(dLastRi, 0.05);
                        InterpolPktHoehe(m_vclDynDGM_Pkt_Li[m_nDynDGM_End + 1], ref nDreieckIdxOffset);
                        dLastRi = m_vclDynDGM_Pkt_Mi[m_nDynDGM_End - 1].Richtungswinkel(m_vclDynDGM_Pkt_Mi[m_nDynDGM_End]);
                        m_vclDynDGM_Pkt_Mi[m_nDynDGM_End + 1].AddOffset2D_RiWklGon(dLastRi, 0.05);
                        InterpolPktHoehe(m_vclDynDGM_Pkt_Mi[m_nDynDGM_End + 1], ref nDreieckIdxOffset);
                        dLastRi = m_vclDynDGM_Pkt_Re[m_nDynDGM_End - 1].Richtungswinkel(m_vclDynDGM_Pkt_Re[m_nDynDGM_End]);
                        m_vclDynDGM_Pkt_Re[m_nDynDGM_End + 1].AddOffset2D_RiWklGon(dLastRi, 0.05);
                        InterpolPktHoehe(m_vclDynDGM_Pkt_Re[m_nDynDGM_End + 1], ref nDreieckIdxOffset);
                        m_nDynDGM_End++;
                    }
                } //Wenn Letzte_Zeile      
            }
            catch { }
        } //For nAktAddLi                                    
        // The merge only runs when clDGMNew got triangles; otherwise true is returned without
        // changing this model.
        if ((clDGMNew.Dreiecke.Count > 0))
        {
            try
            {
                // When the last row was not folded back, the ring is closed across it: inserting
                // LiBi, Mi and ReBi at one position gives the order ReBi, Mi, LiBi between the
                // last right and left points. The last helper entries are then replaced by that
                // row's outer points, so each helper line ends on the edge.
                if ((bInsideTriangHull == false))
                {
                    polti_liB.Insert(nAktAddPnt, clDGMNew.Punkte[nAktLiBi].PunktNr);
                    polti_liB.Insert(nAktAddPnt, clDGMNew.Punkte[nAktMi].PunktNr);
                    polti_liB.Insert(nAktAddPnt, clDGMNew.Punkte[nAktReBi].PunktNr);
                    cogtctri_globalB.Insert(nAktAddPnt, new Point3D(clDGMNew.Punkte[nAktLiBi].Koordinaten));
                    cogtctri_globalB.Insert(nAktAddPnt, new Point3D(clDGMNew.Punkte[nAktMi].Koordinaten));
                    cogtctri_globalB.Insert(nAktAddPnt, new Point3D(clDGMNew.Punkte[nAktReBi].Koordinaten));
                    polti_miB[polti_miB.Count - 1] = clDGMNew.Punkte[nAktRe].PunktNr;
                    polti_reB[polti_reB.Count - 1] = clDGMNew.Punkte[nAktLi].PunktNr;
                    ltsk_bAktD[ltsk_bAktD.Count - 1].Set(clDGMNew.Punkte[nAktRe].Koordinaten);
                    ltsk_bLastD[ltsk_bLastD.Count - 1].Set(clDGMNew.Punkte[nAktLi].Koordinaten);
                }
            }
            catch { }
            try
            {
                // The ring becomes the boundary polygon of clDGMNew and the two helper lists
                // become its breaklines; exceptions here are swallowed.
                clDGMNew.LadeRandPolygoneVektor(polti_liB, false);
                clDGMNew.LadeBruchkantenVektor(polti_miB, false);
                clDGMNew.LadeBruchkantenVektor(polti_reB, false);
            }
            catch { }
            if ((bDrawDGM == true))
            {
                iDynDGM_Draw(clDGMNew);
            }

            // Every point of this model flagged Beruecksichtigen is passed to
            // clDGMNew.InterpolPktHoehe, with the shared triangle index starting from -1 again.
            nDreieckIdx = -1;
            for (int i = 0; i < Punkte.Count; i++)
            {
                try
                {
                    if ((Punkte[i].Beruecksichtigen == false))
                        continue;
                    clDGMNew.InterpolPktHoehe(Punkte[i].Koordinaten, ref nDreieckIdx);
                }
                catch { }
            }
            // Each point of clDGMNew is inserted into this model. With attributes enabled, the
            // attribute is read from this model at the point's position before the insertion and
            // written to the new point afterwards. NaN marks a failed read and leaves the
            // attribute unset, and a failed insertion ends the method with false.
            for (int i = 0; i < clDGMNew.Punkte.Count; i++)
            {
                try
                {
                    double dAttribut = 0.0;
                    if (MitAttributen && !InterpolPktAttribut(clDGMNew.Punkte[i].Koordinaten, ref nDreieckIdx, out dAttribut))
                    {
                        dAttribut = double.NaN;
                    }
                    if (!PunktInclTriangHinzufuegen(clDGMNew.Punkte[i].Koordinaten, -1, out nPnt_Mi))
                    {
                        return false;
                    }
                    if (MitAttributen && !double.IsNaN(dAttribut))
                    {
                        Punkte[nPnt_Mi].Attribut = dAttribut;
                    }
                }
                catch { }
                try
                {
                    // CheckSwapAkima(20) runs after every single insertion, in its own try, so an
                    // exception there does not stop the next point from being inserted.
                    CheckSwapAkima(20);
                }
                catch { }
            }
            try
            {
                int ltsknL2 = 0;
                int lTsknR2 = 0;
                Point3D[] fromcog = new Point3D[2];
                // Point numbers are sorted once, after all strip points are in and before any
                // breakline is inserted.
                Punkte.SortPktNr();
                fromcog[0] = new Point3D();
                fromcog[1] = new Point3D();
                CL_melbeVik_POLYGON polPol;
                // Each neighbouring pair of ring coordinates becomes a two-point breakline in this
                // model, and equal neighbours are skipped. The fromcog array is reused for every
                // call.
                for (int i = 0; i < cogtctri_globalB.Count - 1; i++)
                {
                    if (!cogtctri_globalB[i].Equals(cogtctri_globalB[i + 1]))
                    {
                        fromcog[0].Set(cogtctri_globalB[i]);
                        fromcog[1].Set(cogtctri_globalB[i + 1]);
                        InsertBrk(fromcog, 2, false, false, MitAttributen, out polPol);
                        if (polPol != null)
                        {
                            ltsknL2++;
                        }
                        else
                        {
                            lTsknR2++;
                        }
                    }
                }
                // The right-side helper line and then the left-side helper line are inserted the
                // same way, segment by segment.
                for (int i = 0; i < ltsk_bAktD.Count - 1; i++)
                {
                    if (!ltsk_bAktD[i].Equals(ltsk_bAktD[i + 1]))
                    {
                        fromcog[0].Set(ltsk_bAktD[i]);
                        fromcog[1].Set(ltsk_bAktD[i + 1]);
                        InsertBrk(fromcog, 2, false, false, MitAttributen, out polPol);
                        if (polPol != null)
                        {
                            ltsknL2++;
                        }
                        else
                        {
                            lTsknR2++;
                        }
                    }
                }
                for (int i = 0; i < ltsk_bLastD.Count - 1; i++)
                {
                    if (!ltsk_bLastD[i].Equals(ltsk_bLastD[i + 1]))
                    {
                        fromcog[0].Set(ltsk_bLastD[i]);
                        fromcog[1].Set(ltsk_bLastD[i + 1]);
                        InsertBrk(fromcog, 2, false, false, MitAttributen, out polPol);
                        if (polPol != null)
                        {
                            ltsknL2++;
                        }
                        else
                        {
                            lTsknR2++;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        // true is also returned when exceptions inside the loops were swallowed.
        return true;
        }
        finally
        {
            CLgtcTG.georoundoff = dOldRoundOff;
        }
    }

    /// <summary>
    /// The temporary strip model is a new CL_melbeVik on the same Application; because the method
    /// is virtual, a subclass can override it.
    /// </summary>
    protected virtual bool DynDGM_InsertSequence_UsingDGM_V4(bool bDrawDGM)
    {
        var clDGMNew = new CL_melbeVik(Application);

        return iDynDGM_InsertSequence_UsingDGM_V4(clDGMNew, bDrawDGM);
    }
}
