/*
 * Edits a triangulated point model held in m_clPunkte, m_clDreieck, the border m_clRand and the
 * polygon list m_clBrks. It can insert polylines as break lines or inner borders, cut triangles
 * inside or outside a polygon, merge a second model, and check polygons for crossings. InsertBrk
 * is the shared first step: each vertex is matched to a model point or added inside the triangle
 * that contains it, the polygon is split against existing break lines and appended to m_clBrks,
 * and the edges are rebuilt. The crossing checks, reached through DatenKonsistenz and PrepareData,
 * add intersection points into the polygons and set m_bKOO_modified, m_bBRK_modified or
 * m_bRND_modified.
 */
using aldenor.GEO;
using aldenor.TG;

using System;
using System.Globalization;

using aldenor.DGM.Properties;

namespace aldenor.DGM
{
  public partial class CL_melbeVik
  {
    #region public methods
    /// <summary>
    /// Inserts a polyline and returns the stored polygon in clNewBrk, or null with false. A closed
    /// polyline becomes INNENRAND, an open one BRUCHKANTE. bIntPolDgm picks which height wins at
    /// each vertex: when true, the model's height is written back into vPktPoly; when false, the
    /// polyline's height overwrites the model point. vPktPoly is changed in place and must hold at
    /// least nAnzPktPoly points. bIntPolAttribut additionally interpolates an attribute for newly
    /// added points.
    /// </summary>
    public bool InsertBrk(Point3D[] vPktPoly, int nAnzPktPoly, bool bPolyClosed,
                          bool bIntPolDgm, bool bIntPolAttribut,
                          out CL_melbeVik_POLYGON clNewBrk)
    {
      Point3D clPktWcs = new Point3D();

      clNewBrk = new CL_melbeVik_POLYGON();
      if (clNewBrk == null)
      {
        ErrorMessage(34044, melbeVikRes.IDS_DGMLIB_34044, DGM_ErrorLevel.DGM_FATAL_ERROR, null);
        return false;
      }

      clNewBrk.m_bGeschlossen = bPolyClosed;
      if (true == bPolyClosed)
        clNewBrk.m_eTyp = E_melbeVik_Poly.INNENRAND;
      else
        clNewBrk.m_eTyp = E_melbeVik_Poly.BRUCHKANTE;

      bool bRetValue = true;
      bool bError;

      int i = 0;
      // Each vertex either reuses an existing point or is added inside a triangle. A failure only
      // clears bRetValue, so the loop still visits every vertex and reports each one that cannot
      // be placed.
      for (; i < nAnzPktPoly; i++)
      {
        bError = false;
        int iPktIndex;
        // The tolerance is 0.0, so a point is reused only when it matches a model point exactly.
        if (m_clPunkte.PunktExistiert(vPktPoly[i], 0.0, out iPktIndex))
        {
          clNewBrk.Add(iPktIndex);
          if (bIntPolDgm)
            vPktPoly[i].Z = m_clPunkte[iPktIndex].Koordinaten.Z;
          else
            m_clPunkte[iPktIndex].Koordinaten.Z = vPktPoly[i].Z;
        }
        else
        {
          int lIndexDelaunay;
          string csMsg;
          double dAttribut = double.NaN;
          // Punkt liegt im Innern eines DGM-Dreieckes
          lIndexDelaunay = SucheDreieckFuerPkt(vPktPoly[i], 0);
          // A negative index means no containing triangle was found, for example a vertex outside
          // the triangulated area. That vertex is reported as a fatal error.
          if (lIndexDelaunay >= 0)
          {
            // Both interpolations run before PunktInclTriangHinzufuegen, while lIndexDelaunay
            // still refers to the triangle that was found for this vertex.
            if (bIntPolAttribut)
              dAttribut = InterpoliereDreieckAttribut(vPktPoly[i], lIndexDelaunay);

            if (bIntPolDgm)
              vPktPoly[i].Z = InterpoliereDreieck(vPktPoly[i], lIndexDelaunay);

            CL_melbeVik_TRIANG clDreieck = m_clDreieck[lIndexDelaunay];

            if (PunktInclTriangHinzufuegen(vPktPoly[i], clDreieck, out iPktIndex))
            {
              clNewBrk.Add(iPktIndex);
              // The attribute is stored only when the model carries attributes and a value was
              // actually interpolated.
              if (MitAttributen && !double.IsNaN(dAttribut))
                Punkte[iPktIndex].Attribut = dAttribut;
            }
            else
              bError = true;
          }
          else
          {
            bError = true;
          }
          if (bError)
          {
            // The vertex is converted from the UCS to WCS coordinates before it is formatted, so
            // the message shows world coordinates.
            m_clBks.PktUcsToWcs(clPktWcs, vPktPoly[i]);
            csMsg = string.Format("( {0:####.###}), {1:####.###})", clPktWcs.X, clPktWcs.Y);
            ErrorMessage(34066, melbeVikRes.IDS_DGMLIB_34066, DGM_ErrorLevel.DGM_FATAL_ERROR, csMsg);
            bRetValue = false;
          }
        }
      }
      // Splitting and storing happen only when every vertex was placed. Points added for earlier
      // vertices remain in the model even when a later vertex fails.
      if (bRetValue)
      {
        // fehlende Verbindung am Polygonanfang/Ende schließen
        clNewBrk.CheckUpClosed();

        // 'Neue Bruchkante' mit bestehenden vorhandenen vereinen
        int iIndexPt1, iIndexPt2;

        i = 0;
        // Walks consecutive vertex pairs of the new polygon. When IsBruchkante returns non-zero
        // for a pair, SplitAllPolygone2P splits existing polygons at that pair. Either a false
        // result or any exception rejects the polyline before it is stored.
        for (; i < nAnzPktPoly - 1; i++)
        {
          iIndexPt1 = clNewBrk[i];
          iIndexPt2 = clNewBrk[i + 1];
          if (m_clPunkte.IsBruchkante(iIndexPt1, iIndexPt2) != 0)
          { // schneidet eine der neuen Bruchkanten eine alte?
            try
            {
              if (!SplitAllPolygone2P(iIndexPt1, iIndexPt2))
                goto PolyNotAccepted;
            }
            catch
            {
              goto PolyNotAccepted;
            }
          }
        }
        // Consecutive identical points are removed and Extremwerte is computed only after the
        // point list is final.
        clNewBrk.CheckIdentPktInSerie();
        clNewBrk.Extremwerte(m_clPunkte);
        
        // The polygon must be in m_clBrks before RedefineDgmKanten runs so the rebuild sees it. If
        // the rebuild or BruchkantenEinpassen fails, it is removed again as the last element.
        m_clBrks.Add(clNewBrk);

        if (clNewBrk.m_eTyp == E_melbeVik_Poly.INNENRAND)
          m_bMit_Innenrand = true;
        else
          m_bMit_Bruchkanten = true;
        // BruchkantenEinpassen receives bIntPolDgm and the model's MitAttributen setting, not
        // bIntPolAttribut.
        bRetValue = RedefineDgmKanten();
        if (bRetValue)
          bRetValue = BruchkantenEinpassen(bIntPolDgm, MitAttributen);
        if (false == bRetValue)
          m_clBrks.RemoveAt(m_clBrks.Count - 1);
        else
          return true;
      }
    // Every failure path lands here. The presence flags are reset only when no polygon at all
    // remains in m_clBrks; otherwise they keep their current values.
    PolyNotAccepted:
      if (m_clBrks.Count == 0)
      {
        m_bMit_Innenrand = false;
        m_bMit_Bruchkanten = false;
      }
      clNewBrk = null;

      return false;
    } // InsertBrk

    /// <summary>
    /// Same as the main overload with attribute interpolation switched off.
    /// </summary>
    public bool InsertBrk(Point3D[] vPktPoly, int nAnzPktPoly, bool bPolyClosed,
                      bool bIntPolDgm,  out CL_melbeVik_POLYGON clNewBrk)
    {
      return InsertBrk(vPktPoly, nAnzPktPoly, bPolyClosed, bIntPolDgm, false, out clNewBrk);
    }

    /// <summary>
    /// Converts the polyline to a point vector using its own Closed flag. The vertex count comes
    /// from CreatePktVector.
    /// </summary>
    public bool InsertBrk(PolyLine3D clPoly, bool bIntPolDgm, out CL_melbeVik_POLYGON clNewBrk)
    {
      int nPktCount = 0;
      bool bPolyClosed = clPoly.Closed;
      Point3D[] vPktPoly = clPoly.CreatePktVector(out nPktCount, bPolyClosed);

      return InsertBrk(vPktPoly, nPktCount, bPolyClosed, bIntPolDgm, false, out clNewBrk);
    }

    /// <summary>
    /// Fügt einen Vektor von Punkten in ein bereits vorhandenes DGM ein.
    /// Die Punkte werden den bestehenden Dreiecken zugeordnet und die
    /// Dreiecksgefüge in diesen Bereichen neu zusammengestellt.
    /// </summary>
    /// <param name="vPktPoly">Vector mit den neuen Koordinaten</param>
    /// <param name="nAnzPktPoly">Anzahl der neuen Koordinaten</param>
    /// <returns>false, wenn ein Punkt nicht eingefügt werden konnte.</returns>
    internal bool InsertPunkteVektor_DgmOhneRand(Point3D[] vPktPoly, int nAnzPktPoly)
    {
      // Passes null as the triangle, unlike InsertBrk, which first locates one with
      // SucheDreieckFuerPkt. The method stops at the first point that fails; points inserted
      // before it stay in the model.
      for (int i = 0; i < nAnzPktPoly; i++)
      {
        if (!PunktInclTriangHinzufuegen(vPktPoly[i], null, out _))
          return false;
      }
      return true;
    } // InsertPunkteVektor_DgmOhneRand

    /// <summary>
    /// Without a border of at least two points, every point goes through
    /// InsertPunkteVektor_DgmOhneRand. Otherwise vPktPoly is treated as the border m_clRand with
    /// extra points in between. Both must start at the same 2D position. The while loop repeats
    /// until m_clRand has as many points as vPktPoly, so it depends on each insertion lengthening
    /// m_clRand.
    /// </summary>
    internal bool InsertPunkteVektor(Point3D[] vPktPoly, int nAnzPktPoly)
    {
      int iIndexPktPoly, iIndexPktDgmRand, iIndexPktDgmRand2;
      int lKanteNr, lTriangNr; // Indices
      int ii, i;

      CL_melbeVik_Kante clKante = null;
      if (m_clRand == null || m_clRand.Count <= 1)
        return InsertPunkteVektor_DgmOhneRand(vPktPoly, nAnzPktPoly);

      // Soll ein Rand angepasst werden. Die Punkte im Bereich des Randes in die DGM-Randkante einpassen
      ii = 0;
      iIndexPktDgmRand = m_clRand[ii];
      if (!vPktPoly[0].IDENT_2D(m_clPunkte[iIndexPktDgmRand].Koordinaten))
        return false;

      while (nAnzPktPoly > m_clRand.Count)
      { 
        // ist die Anzahl der neuen Punkte größer als die Anzahl der Punkte im DGM-Rand,
        // dann fehlen im DGM-Rand noch Punkte
        i = -1;
        // Finds the first position where vPktPoly and the border differ. If all m_clRand points
        // match, i stays -1 and the method fails. Example: border A,B,C and vPktPoly A,X,B,C
        // differ at j=1, giving i=0 (A) and the follow-up point B.
        for (int j = 0; j < m_clRand.Count; j++)
        {
          iIndexPktDgmRand = m_clRand[j];
          if (!vPktPoly[j].IDENT_2D(m_clPunkte[iIndexPktDgmRand].Koordinaten))
          { 
            i = j - 1;  // Index des letzten identischen Punktes
            break;
          }
        }
        if (i == -1)
          return false;

        iIndexPktDgmRand = m_clRand[i];       // Das ist der letzte identische Punkt im DGM
        iIndexPktDgmRand2 = m_clRand[i + 1];  // das ist der Folgepunkt im DGM

        // suche den nächsten Punkt im Poly, der mit dem Folgepunkt im DGM-Rand übereinstimmt 
        int ix = -1;
        // The border's follow-up point must reappear later in vPktPoly. Finding it directly at i+1
        // means there is nothing to insert, and the method fails. Example: for A,X,B,C the match
        // is at 3... no, B sits at index 2, so ix=2; only vPktPoly[1] (X) is then inserted in this
        // pass.
        for (int j = i + 1; j < nAnzPktPoly; j++)
        {
          if (vPktPoly[j].IDENT_2D(m_clPunkte[iIndexPktDgmRand2].Koordinaten))
          {
            ix = j;
            break;
          }
        }
        if (ix == -1 || ix == i + 1)
          return false;
        ix = i + 1;
        // suche die Kante im Dreieck, auf der der neue Punkt liegt
        lKanteNr = m_clPunkte.GetKante(iIndexPktDgmRand, iIndexPktDgmRand2, out lTriangNr);
        if (lTriangNr == -1 || lKanteNr == -1)
          return false;
        clKante = m_clPunkte[lTriangNr].m_clKanten[lKanteNr];
        // Kante hat wirklich nur ein Triangle
        if (clKante.m_clTriag1 == null || clKante.m_clTriag2 != null)
          return false;
        CL_melbeVik_TRIANG clTriag = clKante.m_clTriag1;
        // Punkt im Triangle dem DGM hinzufuegen
        if (!PunktInclTriangHinzufuegen(vPktPoly[ix], clTriag, out iIndexPktDgmRand))
          return false;
      }
      return true;
    }// InsertPunkteVektor


    // Fügt ein Netz 2 in ein bereits vorhandenes DGM Netz 1 ein.
    internal bool InsertNetz2InNetz1(CL_melbeVik clDGM2)
    {
      int lIndexNeu, i;
      int iNetzX, iNetzY, iNetzZ, iNetz1X, iNetz1Y, iNetz1Z;
      string csPktNr = "";

      // Vergleichen der Punkte ( Länge / Breite / nur der erste PktIdent ) 
      // DGM2 muss in DGM1 enthalten sein, falls nicht neuer Punkt
      for (i = 0; i < clDGM2.m_clPunkte.Count; i++)
      {
        if (m_clPunkte.PunktExistiert(clDGM2.m_clPunkte[i].Koordinaten, 0, out lIndexNeu) == false)
        {
          if (m_clPunkte.AddNewPunkt(clDGM2.m_clPunkte[i].Koordinaten, null, out lIndexNeu) == false)
            return false;
          m_bKOO_modified = true;
        }
        clDGM2.m_clPunkte[i].m_lIndexIdent = lIndexNeu;
      }
      // Erstellt neue Dreiecke
      for (int il2 = 0; il2 < clDGM2.m_clDreieck.Count; il2++)
      {
        // Triangles with a negative first point index are skipped.
        iNetzX = clDGM2.m_clDreieck[il2].m_lIndPkt1;
        if (iNetzX < 0)
          continue;
        iNetzY = clDGM2.m_clDreieck[il2].m_lIndPkt2;
        iNetzZ = clDGM2.m_clDreieck[il2].m_lIndPkt3;

        // Indexnummer in dem 1. Datensatz
        iNetz1X = clDGM2.m_clPunkte[iNetzX].m_lIndexIdent;
        iNetz1Y = clDGM2.m_clPunkte[iNetzY].m_lIndexIdent;
        iNetz1Z = clDGM2.m_clPunkte[iNetzZ].m_lIndexIdent;

        // nur durchführen wenn 3 verschiedene Punkte verwendet werden
        if (iNetz1X == iNetz1Y || iNetz1X == iNetz1Z || iNetz1Y == iNetz1Z)
          continue;

        if (iNetz1X < 0 || iNetz1Y < 0 || iNetz1Z < 0)
        {
          if (iNetz1X < 0)
            csPktNr = m_clPunkte[iNetzX].m_csPunktNr;
          if (iNetz1Y < 0)
            csPktNr = m_clPunkte[iNetzY].m_csPunktNr;
          if (iNetz1Z < 0)
            csPktNr = m_clPunkte[iNetzZ].m_csPunktNr;
          ErrorMessage(34065, melbeVikRes.IDS_DGMLIB_34065, DGM_ErrorLevel.DGM_FATAL_ERROR, csPktNr);
          return false;
        }
        // A triangle that cannot be added is reported as a fatal message, but the loop continues
        // and the method still returns true.
        if (AddDreieck(iNetz1X, iNetz1Y, iNetz1Z) == null)
        {
          string csMessage = string.Format(melbeVikRes.IDS_DGMLIB_34004,
             m_clPunkte[iNetz1X].m_csPunktNr, m_clPunkte[iNetz1Y].m_csPunktNr, m_clPunkte[iNetz1Z].m_csPunktNr);
          ErrorMessage(34004, csMessage, DGM_ErrorLevel.DGM_FATAL_ERROR, null);
        }
      }
      // Erstellen der Bruchkanten
      CL_melbeVik_POLYGON clBrk;
      for (int il = 0; il < clDGM2.m_clBrks.Count; il++)
      {
        CL_melbeVik_POLYGON clTempBrk = clDGM2.m_clBrks[il];
        // Polygons with fewer than two points are not copied. The rest are copied with mapped
        // indices, their closed flag and their type, and get their extremes computed from this
        // model's points.
        if (clTempBrk.Count < 2)
          continue;
        clBrk = new CL_melbeVik_POLYGON();
        if (clBrk != null)
        {
          for (int j = 0; j < clTempBrk.Count; j++)
          {
            iNetzX = clTempBrk[j];
            iNetz1X = clDGM2.m_clPunkte[iNetzX].m_lIndexIdent;
            clBrk.Add(iNetz1X);
          }
          clBrk.m_bGeschlossen = clTempBrk.m_bGeschlossen;
          clBrk.m_eTyp = clTempBrk.m_eTyp;
          clBrk.Extremwerte(m_clPunkte);
          m_clBrks.Add(clBrk);
        }
      }
      return true;
    } // InsertNetz2InNetz1

    /// <summary>
    /// The polygon is inserted with bIntPolDgm true, so its vertices take the model's heights. The
    /// points inside it are then deleted. DelInBrksSegsOhneTriang, PurgeAllDummyBrk and
    /// RedefineDgmKanten run in that order before the model is compressed. Any failing step returns
    /// false with the earlier steps already applied.
    /// </summary>
    public bool DelTriangsInPolygon(PolyLine3D clPoly)
    {
      CL_melbeVik_POLYGON clBrk;
      if (!InsertBrk(clPoly.ToArray(), clPoly.Count, clPoly.Closed, true, out clBrk))
        return false;
      if (!DeletePunkteInPolygon(clBrk))
        return false;
      if (!DelInBrksSegsOhneTriang())
        return false;
      PurgeAllDummyBrk();
      if (!RedefineDgmKanten())
        return false;
      KomprimiereDGM(true);
      return true;
    }

    /// <summary>
    /// Turns the inserted polygon into the new outer border. InsertBrk appends it to m_clBrks, so
    /// removing the last element takes it back out of the break lines. It then replaces m_clRand
    /// and is retyped AUSSENRAND.
    /// </summary>
    public bool DelTriangsOutOfPolygon(PolyLine3D clPoly)
    {

      CL_melbeVik_POLYGON clPolygon;
      if (!InsertBrk(clPoly.ToArray(), clPoly.Count, clPoly.Closed, true, out clPolygon))
        return false;

      m_clRand = null;
      m_clRand = clPolygon;
      clPolygon.m_eTyp = E_melbeVik_Poly.AUSSENRAND;
      m_clBrks.RemoveAt(m_clBrks.Count - 1);
      m_bMit_Aussenrand = true;
      // Recomputed because the polygon just removed may have been the only entry.
      m_bMit_Bruchkanten = m_clBrks.Count > 0;
      // Points are checked against the new border before edges are rebuilt and outside triangles
      // deleted.
      if (!CheckPunkteToAussenrand(false))
        return false;
      PurgeAllDummyBrk();
      if (!RedefineDgmKanten())
        return false;
      DelTriangOutOfAussenrand();
      KomprimiereDGM(true);
      return true;

    }

    /// <summary>
    /// Löscht alle Dreiecke, deren Eckpunkte alle außerhalb des Rechteckes liegen.
    /// </summary>
    public bool CreateSubSet(Point3D clPktMin, Point3D clPktMax)
    {
      // Die Dreiecke löschen, die keinen der Eckpunkte im Subset haben.
      Point3D a, b, c;
      // Runs from the last triangle to the first. A triangle is kept if any corner lies inside the
      // rectangle, bounds inclusive. Example: with min (0,0) and max (10,10), the triangle
      // (-5,5),(15,5),(5,-5) covers the rectangle's centre but has no corner inside, so it is
      // deleted.
      for (int ii = m_clDreieck.Count - 1; ii >= 0; ii--)
      {
        a = m_clPunkte[m_clDreieck[ii].m_lIndPkt1].m_dKoord;
        b = m_clPunkte[m_clDreieck[ii].m_lIndPkt2].m_dKoord;
        c = m_clPunkte[m_clDreieck[ii].m_lIndPkt3].m_dKoord;
        // ist wenigstens ein Punkt im Subset, dann bleibt dieses TTA erhalten
        if ((a.X >= clPktMin.X && a.X <= clPktMax.X && a.Y >= clPktMin.Y && a.Y <= clPktMax.Y)) continue;
        if ((b.X >= clPktMin.X && b.X <= clPktMax.X && b.Y >= clPktMin.Y && b.Y <= clPktMax.Y)) continue;
        if ((c.X >= clPktMin.X && c.X <= clPktMax.X && c.Y >= clPktMin.Y && c.Y <= clPktMax.Y)) continue;
        // löschen, wenn alle Punkte außerhalb liegen
        m_clDreieck.DreieckLoeschen(m_clDreieck[ii], m_clPunkte);
      }// for(int ii = m_clDreieck.Count -1; ii >= 0; ii--)
      return true;
    }// CreateSubSet

    /// <summary>
    /// PolygonAufspalten can change the number of break lines. Because the inner loop re-reads
    /// Bruchkanten.Count, polygons appended during a pass are visited in the same pass. Full passes
    /// repeat until one pass leaves the count unchanged.
    /// </summary>
    internal bool CheckBruchkantenAufspalten()
    {// alle Bruchkanten überprüfen, ob ein Punkt neu gesetzt wurde
      int iZahl = 0;
      CL_melbeVik_POLYGON clTheBrk = null;
      do
      {
        iZahl = Bruchkanten.Count;
        for (int j = 0; j < Bruchkanten.Count; j++)
        {
          clTheBrk = Bruchkanten[j];
          if (!PolygonAufspalten(clTheBrk))
            return false;
        }
      }
      while (iZahl != Bruchkanten.Count);
      return true;
    }

    /// <summary>
    /// DGM2 in das eigene einfügen. Der Rand von DGM2 wird als Bruchkante eingefügt,
    /// die Punkte innerhalb werden gelöscht und durch das Netz von DGM2 ersetzt.
    /// </summary>
    public bool InsertDgm2(CL_melbeVik clDgm2)
    {
      bool bClosed;
      int nPktCountPoly;
      Point3D[] vPktPolyNeu = null;
      CL_melbeVik_POLYGON clPolyingNeu = null;

      vPktPolyNeu = clDgm2.m_clRand.ToPunkteVektor(clDgm2.m_clPunkte, out nPktCountPoly, out bClosed);
      if (vPktPolyNeu == null || nPktCountPoly == 0) return false;

      m_clApp.SendDebugMessage("Insert Rand Netz1");
      if (!InsertBrk(vPktPolyNeu, nPktCountPoly, bClosed, false, out clPolyingNeu))
        return false;
      vPktPolyNeu = clPolyingNeu.ToPunkteVektor(m_clPunkte, out nPktCountPoly, out bClosed);
      if (vPktPolyNeu == null || nPktCountPoly == 0) return false;

      // A differing point count is only reported as a message and does not stop the merge.
      if (clDgm2.m_clRand.Count != clPolyingNeu.Count)
      {
        string cs = string.Format("ungleiche Punktanzahl 1 N1: {0}, N2 {1}",
                 clPolyingNeu.Count, clDgm2.m_clRand.Count);

        m_clApp.SendMessage(cs);
      }

      m_clApp.SendDebugMessage("Insert Punkte Netz2");
      if (!clDgm2.InsertPunkteVektor(vPktPolyNeu, nPktCountPoly))
        return false;

      if (clDgm2.m_clRand.Count != clPolyingNeu.Count)
      {
        string cs = string.Format("ungleiche Punktanzahl 1 N1: {0}, N2 {1}",
                 clPolyingNeu.Count, clDgm2.m_clRand.Count);

        m_clApp.SendMessage(cs);
      }

      m_clApp.SendDebugMessage("Delete Punkte In Brk");
      if (!DeletePunkteInPolygon(clPolyingNeu))
        return false;
      if (!DelInBrksSegsOhneTriang())
        return false;

      m_clApp.SendDebugMessage("PurgeAllDummyBrk");
      PurgeAllDummyBrk();
      if (!CheckBruchkantenAufspalten())
        return false;

      m_clApp.SendDebugMessage("Redefine Brk");
      if (!RedefineDgmKanten())
        return false;

      m_clApp.SendDebugMessage("Insert Netz2");
      if (!InsertNetz2InNetz1(clDgm2))
        return false;
      return true;
    }

    /// <summary>
    /// First, for every point flagged m_bBeruecksichtigen, clDgm2.InterpolPktHoehe is called on
    /// that point's coordinates. aktTria is passed by ref from one call to the next, starting at
    /// -1. Then all clDgm2 points go through InsertPunkteVektor, and CheckSwapAkima runs with
    /// nMaxLoops.
    /// </summary>
    public bool InsertDgm2_OnlyPunkte(CL_melbeVik clDgm2, int nMaxLoops)
    {
      int aktTria = -1;
      Point3D[] vPktPolyNeu = null;
      // aktuelles Dgm auf Position berechnen mit anderem Dgm
      for (int i = 0; i < m_clPunkte.Count; i++)
      {
        if (m_clPunkte[i].m_bBeruecksichtigen)
        {
          clDgm2.InterpolPktHoehe(m_clPunkte[i].Koordinaten, ref aktTria);
        }
      }
      // alle Punkte von clDgm2 einpassen
      vPktPolyNeu = clDgm2.m_clPunkte.ToArray();
      if (!InsertPunkteVektor(vPktPolyNeu, clDgm2.m_clPunkte.Count))
        return false;
      // Punkte wieder verdrehen wenn nötig
      CheckSwapAkima(nMaxLoops);
      return true;
    }


    /// <summary>
    /// Finds crossings between the segments of two polygons and inserts the crossing point into
    /// them. Returns false only after an allocation or insertion failure. A bounding-box test on
    /// the whole polygons, and then on each segment, skips pairs that cannot meet.
    /// </summary>
    internal bool CheckZweiBruchkanten(CL_melbeVik_POLYGON clDGMPolygon1, CL_melbeVik_POLYGON clDGMPolygon2,
                                      eZ_AS eHoeheMitteln)
    {
      int iPktNeu = -1;

      // local polyline und intersept-polyline
      Point3D clPktSchnitt = new Point3D();

      LINE_2D clLS1 = new LINE_2D();
      LINE_2D clLS2 = new LINE_2D();

      Point3D clPkt1 = new Point3D();

      int iIndex, iIndex2;
      double dXMin1, dXMax1, dYMin1, dYMax1;
      double dXMin2, dXMax2, dYMin2, dYMax2;

      string csInfo1, csInfo2;
      string csEinObjAus = "--";

      // check grobe Poly-Gebiete überschneiden sich nicht
      if (clDGMPolygon1.m_dXmax < clDGMPolygon2.m_dXmin ||
         clDGMPolygon1.m_dXmin > clDGMPolygon2.m_dXmax ||
         clDGMPolygon1.m_dYmax < clDGMPolygon2.m_dYmin ||
         clDGMPolygon1.m_dYmin > clDGMPolygon2.m_dYmax)
      {
        return true;
      }

      // mind 2 Punkt je Poly
      if (clDGMPolygon1.Count < 2 || clDGMPolygon2.Count < 2)
        return true;

      string csInfo;

      // jedes BruchkantenSegment in 1 gegen alle in 2
      for (int i1 = -1; i1 < clDGMPolygon1.Count - 2; )
      {
        i1++;
        iIndex = clDGMPolygon1[i1];
        iIndex2 = clDGMPolygon1[i1 + 1];

        // check kleine LS-Gebiete überschneiden sich nicht
        dXMin1 = Math.Min(m_clPunkte[iIndex].m_dKoord.X, m_clPunkte[iIndex2].m_dKoord.X);
        dXMax1 = Math.Max(m_clPunkte[iIndex].m_dKoord.X, m_clPunkte[iIndex2].m_dKoord.X);
        dYMin1 = Math.Min(m_clPunkte[iIndex].m_dKoord.Y, m_clPunkte[iIndex2].m_dKoord.Y);
        dYMax1 = Math.Max(m_clPunkte[iIndex].m_dKoord.Y, m_clPunkte[iIndex2].m_dKoord.Y);

        if (dXMax1 < clDGMPolygon2.m_dXmin || dXMin1 > clDGMPolygon2.m_dXmax ||
            dYMax1 < clDGMPolygon2.m_dYmin || dYMin1 > clDGMPolygon2.m_dYmax)
        {
          continue;
        }

        // übergebe LS-Objekte nicht Pkt
        clLS1.p1.Set(m_clPunkte[iIndex].m_dKoord.X, m_clPunkte[iIndex].m_dKoord.Y, 0.0);
        clLS1.p2.Set(m_clPunkte[iIndex2].m_dKoord.X, m_clPunkte[iIndex2].m_dKoord.Y, 0.0);

        // jedes  Bruchkantensegment in 2 gegen 1 prüfen wegen doppelter Bruchkanten
        for (int i2 = -1; i2 < clDGMPolygon2.Count - 2;)
        {
          i2++;
          iIndex = clDGMPolygon2[i2];
          iIndex2 = clDGMPolygon2[i2 + 1];

          dXMin2 = Math.Min(m_clPunkte[iIndex].m_dKoord.X, m_clPunkte[iIndex2].m_dKoord.X);
          dXMax2 = Math.Max(m_clPunkte[iIndex].m_dKoord.X, m_clPunkte[iIndex2].m_dKoord.X);
          dYMin2 = Math.Min(m_clPunkte[iIndex].m_dKoord.Y, m_clPunkte[iIndex2].m_dKoord.Y);
          dYMax2 = Math.Max(m_clPunkte[iIndex].m_dKoord.Y, m_clPunkte[iIndex2].m_dKoord.Y);

          if (dXMax1 < dXMin2 || dXMin1 > dXMax2 || dYMax1 < dYMin2 || dYMin1 > dYMax2)
          {
            continue;
          }

          // prüfe doppelte Bruchkanten
          if (iIndex == clDGMPolygon1[i1] || iIndex == clDGMPolygon1[i1 + 1] ||
             iIndex2 == clDGMPolygon1[i1] || iIndex2 == clDGMPolygon1[i1 + 1])
          {
            continue;
          }

          // schneiden sich die beiden LS
          clLS2.p1.Set(m_clPunkte[iIndex].m_dKoord.X, m_clPunkte[iIndex].m_dKoord.Y, 0.0);
          clLS2.p2.Set(m_clPunkte[iIndex2].m_dKoord.X, m_clPunkte[iIndex2].m_dKoord.Y, 0.0);
          int iWhereInt;
          if (CLgtcTG.intersect_ls_where(clLS1, clLS2, clPktSchnitt, out iWhereInt))
          {
            clPkt1.Set(clPktSchnitt.X, clPktSchnitt.Y, 0.0);
            // With HOEHE_MITTELN, the crossing height comes from MittlereHoehe over both segments.
            // Otherwise it is interpolated along the segment of polygon 2 only.
            if (eZ_AS.HOEHE_MITTELN == eHoeheMitteln)
              MittlereHoehe(clPkt1, m_clPunkte[clDGMPolygon1[i1]].m_dKoord,
                m_clPunkte[clDGMPolygon1[i1 + 1]].m_dKoord,
                m_clPunkte[clDGMPolygon2[i2]].m_dKoord,
                m_clPunkte[clDGMPolygon2[i2 + 1]].m_dKoord);

            else
              InterpoliereHoehe(clPkt1, m_clPunkte[clDGMPolygon2[i2]].m_dKoord,
                m_clPunkte[clDGMPolygon2[i2 + 1]].m_dKoord);
            bool bEinObjEin, bEinObjZwei;
            bEinObjEin = false;
            bEinObjZwei = false;
            // In case 0, the crossing snaps to a point within m_dPktFangRadius or becomes a new
            // point. It is inserted into every polygon where it is not already an endpoint of the
            // crossed segment. Cases 1 and 2 apply only to an open polygon 2's first or last
            // segment: the end point of polygon 2 is inserted into polygon 1 if the crossing lies
            // within the snap radius. Cases 3 and 6 work the same way with the roles swapped. Any
            // other value inserts nothing.
            switch (iWhereInt)
            {
              case 0:  // Int1
                if (!m_clPunkte.PunktExistiert(clPkt1, this.m_clApp.m_dPktFangRadius, out iPktNeu))
                {
                  if (!m_clPunkte.AddNewPunkt(clPkt1, null, out iPktNeu))
                    goto MemoryError;
                  m_bKOO_modified = true;
                }
                if (iPktNeu != clDGMPolygon1[i1] && iPktNeu != clDGMPolygon1[i1 + 1])
                  bEinObjEin = true;
                if (iPktNeu != clDGMPolygon2[i2] && iPktNeu != clDGMPolygon2[i2 + 1])
                  bEinObjZwei = true;
                break;
              case 1:  // Int2
                if (i2 <= 0 && !clDGMPolygon2.m_bGeschlossen
                  && CLgtcTG.PARMLE(clPkt1.Distance2D(m_clPunkte[clDGMPolygon2[i2]].m_dKoord), this.m_clApp.m_dPktFangRadius))
                {
                  bEinObjEin = true;
                  iPktNeu = clDGMPolygon2[i2];
                }
                break;
              case 2:  // Int3
                if (i2 >= clDGMPolygon2.Count - 2 && !clDGMPolygon2.m_bGeschlossen
                  && CLgtcTG.PARMLE(clPkt1.Distance2D(m_clPunkte[clDGMPolygon2[i2 + 1]].m_dKoord), this.m_clApp.m_dPktFangRadius))
                {
                  bEinObjEin = true;
                  iPktNeu = clDGMPolygon2[i2 + 1];
                }
                break;
              case 3:  // Int6
                if (i1 <= 0 && !clDGMPolygon1.m_bGeschlossen
                  && CLgtcTG.PARMLE(clPkt1.Distance2D(m_clPunkte[clDGMPolygon1[i1]].m_dKoord), this.m_clApp.m_dPktFangRadius))
                {
                  bEinObjZwei = true;
                  iPktNeu = clDGMPolygon1[i1];
                }
                break;
              case 6:  // Int7
                if (i1 >= clDGMPolygon1.Count - 2 && !clDGMPolygon1.m_bGeschlossen
                  && CLgtcTG.PARMLE(clPkt1.Distance2D(m_clPunkte[clDGMPolygon1[i1 + 1]].m_dKoord), this.m_clApp.m_dPktFangRadius))
                {
                  bEinObjZwei = true;
                  iPktNeu = clDGMPolygon1[i1 + 1];
                }
                break;
            }
            csInfo1 = "" + m_clPunkte[clDGMPolygon1[i1]].m_csPunktNr + "/" + m_clPunkte[clDGMPolygon1[i1 + 1]].m_csPunktNr;
            csInfo2 = "" + m_clPunkte[iIndex].m_csPunktNr + "/" + m_clPunkte[iIndex2].m_csPunktNr;

            if (bEinObjEin)
            {
              try
              {
                // After the insertion, segment i1 ends at the new point. Its box and clLS1.p2 are
                // recomputed so the remaining i2 tests use the shortened segment.
                clDGMPolygon1.InsertAfter(i1, iPktNeu);
              }
              catch
              {
                goto MemoryError;
              }

              if (clDGMPolygon1.PolyType == E_melbeVik_Poly.BRUCHKANTE)
                m_bBRK_modified = true;
              else
                m_bRND_modified = true;

              csEinObjAus = " <- ";
              // neues Intervall für das verkürzte Segment der ersten Bruchkante
              iIndex = clDGMPolygon1[i1];
              iIndex2 = clDGMPolygon1[i1 + 1];
              dXMin1 = Math.Min(m_clPunkte[iIndex].m_dKoord.X, m_clPunkte[iIndex2].m_dKoord.X);
              dXMax1 = Math.Max(m_clPunkte[iIndex].m_dKoord.X, m_clPunkte[iIndex2].m_dKoord.X);
              dYMin1 = Math.Min(m_clPunkte[iIndex].m_dKoord.Y, m_clPunkte[iIndex2].m_dKoord.Y);
              dYMax1 = Math.Max(m_clPunkte[iIndex].m_dKoord.Y, m_clPunkte[iIndex2].m_dKoord.Y);
              clLS1.p2.Set(m_clPunkte[iIndex2].m_dKoord.X, m_clPunkte[iIndex2].m_dKoord.Y, 0.0);
            }
            if (bEinObjZwei)
            {
              try
              {
                // The inserted point becomes polygon 2's next segment start, so the following i2
                // pass tests the remainder of that segment.
                clDGMPolygon2.InsertAfter(i2, iPktNeu);
              }
              catch
              {
                goto MemoryError;
              }

              if (clDGMPolygon2.PolyType == E_melbeVik_Poly.BRUCHKANTE)
                m_bBRK_modified = true;
              else
                m_bRND_modified = true;
              // When both polygons receive the point, " -> " is the direction shown in the
              // warning, because it is assigned last.
              csEinObjAus = " -> ";
            }
            if (bEinObjEin || bEinObjZwei)
            {
              csInfo = string.Format("{0,-12} {1,12:F2}, {2,12:F2}, {3,12:F2} ({4} {5} {6})",
                                     m_clPunkte[iPktNeu].m_csPunktNr,
                                     m_clPunkte[iPktNeu].m_dKoord.X, m_clPunkte[iPktNeu].m_dKoord.Y,
                                     m_clPunkte[iPktNeu].m_dKoord.Z, csInfo1, csEinObjAus, csInfo2);
              ErrorMessage(34060, melbeVikRes.IDS_DGMLIB_34060, DGM_ErrorLevel.DGM_WARNING, csInfo);
            }
          }
        }
      }

      return true;
    // Reached when adding a new point fails or InsertAfter throws, in which case any insertions
    // already made stay in place.
    MemoryError:
      ErrorMessage(34044, melbeVikRes.IDS_DGMLIB_34044, DGM_ErrorLevel.DGM_FATAL_ERROR, null);
      return false;
    }

    /// <summary>
    /// Prüft, ob ein Segment der Bruchkante ein anderes Segment einer eigenen Bruchkante schneidet.
    /// </summary>
    internal bool CheckBruchkanteSelbst(CL_melbeVik_POLYGON clDGMPolygon)
    {
      int iPktNeu;

      double dXMin1, dXMax1, dYMin1, dYMax1;
      double dXMin2, dXMax2, dYMin2, dYMax2;

      // local polyline und intersept-polyline
      Point3D clPktSchnitt = new Point3D();
      LINE_2D clLS1 = new LINE_2D();
      LINE_2D clLS2 = new LINE_2D();

      Point3D clPkt1 = new Point3D();
      int iIndex11, iIndex12, iIndex21, iIndex22;

      string csInfo1, csInfo2;
      string csEinObjAus = "--";

      // mind 4 Punkte im Polygon, sonst sind keine Überschneidungen möglich
      if (clDGMPolygon.Count < 4)
        return true;

      string csInfo;

      // Fewer than four points cannot cross, so the loops only pair segments that are at least two
      // segments apart. With 5 points, i1 runs 0..1 and i2 runs i1+2..Count-2, giving the pairs
      // (0,2), (0,3) and (1,3). Segments sharing a point index are skipped as well, which covers
      // the joint of a closed polygon.
      for (int i1 = -1; i1 < clDGMPolygon.Count - 4;)
      {
        i1++;
        iIndex11 = clDGMPolygon[i1];
        iIndex12 = clDGMPolygon[i1 + 1];

        clLS1.p1.Set(m_clPunkte[iIndex11].m_dKoord.X, m_clPunkte[iIndex11].m_dKoord.Y, 0.0);
        clLS1.p2.Set(m_clPunkte[iIndex12].m_dKoord.X, m_clPunkte[iIndex12].m_dKoord.Y, 0.0);

        dXMin1 = Math.Min(m_clPunkte[iIndex11].m_dKoord.X, m_clPunkte[iIndex12].m_dKoord.X);
        dXMax1 = Math.Max(m_clPunkte[iIndex11].m_dKoord.X, m_clPunkte[iIndex12].m_dKoord.X);
        dYMin1 = Math.Min(m_clPunkte[iIndex11].m_dKoord.Y, m_clPunkte[iIndex12].m_dKoord.Y);
        dYMax1 = Math.Max(m_clPunkte[iIndex11].m_dKoord.Y, m_clPunkte[iIndex12].m_dKoord.Y);

        for (int i2 = i1 + 1; i2 < clDGMPolygon.Count - 2;)
        {
          i2++;
          iIndex21 = clDGMPolygon[i2];
          iIndex22 = clDGMPolygon[i2 + 1];

          // check grobe Poly-Gebiete überschneiden sich nicht
          dXMin2 = Math.Min(m_clPunkte[iIndex21].m_dKoord.X, m_clPunkte[iIndex22].m_dKoord.X);
          dXMax2 = Math.Max(m_clPunkte[iIndex21].m_dKoord.X, m_clPunkte[iIndex22].m_dKoord.X);
          dYMin2 = Math.Min(m_clPunkte[iIndex21].m_dKoord.Y, m_clPunkte[iIndex22].m_dKoord.Y);
          dYMax2 = Math.Max(m_clPunkte[iIndex21].m_dKoord.Y, m_clPunkte[iIndex22].m_dKoord.Y);

          if (dXMax1 < dXMin2 || dXMin1 > dXMax2 || dYMax1 < dYMin2 || dYMin1 > dYMax2)
          {
            continue;
          }
          // nicht die selben Objekte testen
          if (iIndex11 == iIndex21 || iIndex11 == iIndex22 || iIndex12 == iIndex21 || iIndex12 == iIndex22)
            continue;
          clLS2.p1.Set(m_clPunkte[iIndex21].m_dKoord.X, m_clPunkte[iIndex21].m_dKoord.Y, 0.0);
          clLS2.p2.Set(m_clPunkte[iIndex22].m_dKoord.X, m_clPunkte[iIndex22].m_dKoord.Y, 0.0);

          if (CLgtcTG.intersect_ls(clLS1, clLS2, clPktSchnitt))
          {
            // neuen Punkt einfügen Höhe als Mitte der Höhe der beiden Polygone
            clPkt1.Set(clPktSchnitt.X, clPktSchnitt.Y, 0.0);
            MittlereHoehe(clPkt1,
              m_clPunkte[iIndex11].m_dKoord, m_clPunkte[iIndex12].m_dKoord,
              m_clPunkte[iIndex21].m_dKoord, m_clPunkte[iIndex22].m_dKoord);

            if (!m_clPunkte.PunktExistiert(clPkt1, this.m_clApp.m_dPktFangRadius, out iPktNeu))
            {
              if (!m_clPunkte.AddNewPunkt(clPkt1, null, out iPktNeu))
                return false;
              m_bKOO_modified = true;
            }

            csInfo1 = m_clPunkte[iIndex11].m_csPunktNr + "/" + m_clPunkte[iIndex12].m_csPunktNr;
            csInfo2 = m_clPunkte[iIndex21].m_csPunktNr + "/" + m_clPunkte[iIndex22].m_csPunktNr;

            bool bEinObjEin = false, bEinObjZwei = false;
            // neuen Punkt (iPktNeu) einfügen, Punkte die identisch sind mit iPktNeu nicht einfügen
            // 2 Möglichkeiten
            // iPktNeu != iIndex11: fPp an i11
            // iPktNeu != iIndex21: fPp an i21
            if (iPktNeu != iIndex21 && iPktNeu != iIndex22)
            {
              try
              {
                clDGMPolygon.InsertAfter(i2, iPktNeu);
              }
              catch
              {
                goto MemoryError;
              }
              bEinObjZwei = true;
              csEinObjAus = " -> ";
            }
            // After inserting at i1, every later index moves up by one. i2 is incremented to stay
            // on the segment just handled, and segment 1's end point and box are updated to the
            // shortened segment.
            if (iPktNeu != iIndex11 && iPktNeu != iIndex12)
            {
              try
              {
                clDGMPolygon.InsertAfter(i1, iPktNeu);
              }
              catch
              {
                goto MemoryError;
              }
              bEinObjEin = true;
              csEinObjAus = " <- ";
              // nach dem Einfügen des neuen Pktes an i1 muss die Schleife für die 2. Gerade neu
              // definiert werden, bzw. 2te Gerade muss der FP berechnet werden
              i2++;
              iIndex12 = clDGMPolygon[i1 + 1];
              // übergebe LS-Objekte nicht Pkt
              clLS1.p2.Set(m_clPunkte[iIndex12].m_dKoord.X, m_clPunkte[iIndex12].m_dKoord.Y, 0.0);

              dXMin1 = Math.Min(m_clPunkte[iIndex11].m_dKoord.X, m_clPunkte[iIndex12].m_dKoord.X);
              dXMax1 = Math.Max(m_clPunkte[iIndex11].m_dKoord.X, m_clPunkte[iIndex12].m_dKoord.X);
              dYMin1 = Math.Min(m_clPunkte[iIndex11].m_dKoord.Y, m_clPunkte[iIndex12].m_dKoord.Y);
              dYMax1 = Math.Max(m_clPunkte[iIndex11].m_dKoord.Y, m_clPunkte[iIndex12].m_dKoord.Y);
            }
            if (bEinObjEin || bEinObjZwei)
            {
              // This warning is formatted with en-US culture, while CheckZweiBruchkanten formats
              // the same warning with the current culture.
              csInfo = string.Format(new CultureInfo("en-US"), "{0,-12} {1,12:F2}, {2,12:F2}, {3,12:F2} ({4} {5} {6})",
                                m_clPunkte[iPktNeu].m_csPunktNr,
                                m_clPunkte[iPktNeu].m_dKoord.X, m_clPunkte[iPktNeu].m_dKoord.Y,
                                m_clPunkte[iPktNeu].m_dKoord.Z, csInfo1, csEinObjAus, csInfo2);
              ErrorMessage(34060, melbeVikRes.IDS_DGMLIB_34060, DGM_ErrorLevel.DGM_WARNING, csInfo);
              if (clDGMPolygon.PolyType == E_melbeVik_Poly.BRUCHKANTE)
                m_bBRK_modified = true;
              else
                m_bRND_modified = true;
            }
          }
        }
      }
      return true;
    MemoryError:
      ErrorMessage(34044, melbeVikRes.IDS_DGMLIB_34044, DGM_ErrorLevel.DGM_FATAL_ERROR, null);
      return false;
    } // CheckBruchkanteSelbst     


    /// <summary>
    /// Checks the border against itself and against each break line, then each break line against
    /// itself and each later break line, so every unordered pair is tested once. The polygons are
    /// changed in place, and the first failure aborts the rest.
    /// </summary>
    internal bool CheckBruchkanten()
    {
      if (m_clRand != null)
      {
        if (!CheckBruchkanteSelbst(m_clRand)) return false;
        for (int i1 = 0; i1 < m_clBrks.Count; i1++)
        {
          // duplicate Br
          if (!CheckZweiBruchkanten(m_clRand, m_clBrks[i1], eZ_AS.HOEHE_MITTELN))
            return false;
        }
      }
      if (m_clBrks.Count == 0)
        return true;

      for (int i1 = 0; i1 < m_clBrks.Count; i1++)
      {
        if (!CheckBruchkanteSelbst(m_clBrks[i1])) return false;
        if (i1 != m_clBrks.Count - 1)
        {
          for (int i2 = i1 + 1; i2 < m_clBrks.Count; i2++)
          {
            // duplicate Br
            if (!CheckZweiBruchkanten(m_clBrks[i1], m_clBrks[i2], eZ_AS.HOEHE_MITTELN))
              return false;
          }
        }
      }
      return true;
    }


    /// <summary>
    /// Runs CheckPunkteOnBrk, then the polygon crossing checks, then the outer-border check when
    /// one exists, and finally purges dummy polygons. It stops at the first failing step.
    /// </summary>
    public bool DatenKonsistenz()
    {
      if (!CheckPunkteOnBrk()) return false;

      if (!CheckBruchkanten()) return false;

      if (m_bMit_Aussenrand)
        if (!CheckPunkteToAussenrand(true)) return false;

      PurgeAllDummyBrk();
      return true;
    }

    /// <summary>
    /// The consistency check runs only when m_bMit_Datencheck is set and at least one kind of
    /// polygon is present. UpdateKooBrkRnd is reached only if that check passed or was skipped.
    /// </summary>
    public bool PrepareData(bool bSaveDataToFile)
    {
      if (this.m_bMit_Datencheck)
      {
        if (m_bMit_Bruchkanten || m_bMit_Aussenrand || m_bMit_Innenrand)
        {
          if (!DatenKonsistenz())
            return false;
        }
      }
      if (bSaveDataToFile)
        UpdateKooBrkRnd();
      return true;
    }
    #endregion public methods
  }
}
