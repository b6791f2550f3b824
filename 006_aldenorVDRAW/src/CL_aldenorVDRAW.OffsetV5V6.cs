/*
 * Offsets a 3D polyline sideways by dHorizDist and then up or down by dVertDist, in two variants
 * that share a final step. Poly3D_Versetzen_V6 shifts each segment parallel to itself and joins
 * neighbouring shifted segments at their crossings. Poly3D_Versetzen_V5 moves each vertex along
 * the bisector of its two segments. Both variants record one Line3D per original vertex, and the
 * outer ends of these lines are chained into the result. Where the result would cross an earlier
 * part of itself, the loop is cut off at the crossing. For the right side, both variants reverse
 * the input first and reverse it back at the end, so the offset code only ever handles one side.
 */
using System;
using System.Collections.Generic;
using VectorDraw.Professional.vdObjects;
using aldenor.TG;
using aldenor.GEO;
#nullable disable
namespace aldenor.VDRAW
{
  public partial class CL_aldenorVDRAW
  {
    /// <summary>
    /// Passes null for the fourth argument of the fuller overload.
    /// </summary>
    public static vdHandle CreatePoly3D_Offset_EX(
      vdDocument clVdDocument,
      CL_aldenorPolyOffsetParameter clParameter,
      out PolyLine3D clPltPoly)
    {
      return CL_aldenorVDRAW.CreatePoly3D_Offset_EX(clVdDocument, clParameter, out clPltPoly, null);
    }

    /// <summary>
    /// The caller's clPolyPkt is changed in place by the cleanup calls below; only its direction is
    /// restored at the end.
    /// </summary>
    internal static bool Poly3D_Versetzen_V6(
      PolyLine3D clPolyPkt,
      out PolyLine3D clNewPolyPkt,
      out List<Line3D> clPktKante,
      double dStep,
      double dHorizDist,
      double dVertDist,
      bool bLinks)
    {
      clNewPolyPkt = new PolyLine3D();
      clPktKante = new List<Line3D>();
      if (clPolyPkt == null)
        return true;
      // Reversing the input moves the offset to the other side, so the rest of the method needs no
      // side-specific code.
      if (!bLinks)
        clPolyPkt.Invers();
      clPolyPkt.ClearIdentPoints_2D(1E-07);
      clPolyPkt.CheckClosed();
      PolyLine3D polyLinePkt1 = new PolyLine3D();
      PolyLine3D polyLinePkt2 = new PolyLine3D();
      // Counts segments, so a closed chain also gets the segment that runs from the last point
      // back to the first.
      int num1 = clPolyPkt.Closed ? clPolyPkt.Count - 1 : clPolyPkt.Count - 2;
      int index1 = 0;
      while (index1 <= num1)
      {
        int Index1Point1 = index1;
        int Index2Point2;
        Index2Point2 = index1 < clPolyPkt.Count - 1 ? index1 + 1 : 0;
        // Turns the segment direction by 100 gon, a quarter of the 400-gon circle, so the shift is
        // at right angles to the segment.
        double dDirGon = aldenorGeo.Richtungswinkel(clPolyPkt[Index1Point1], clPolyPkt[Index2Point2]) - 100.0;
        if (dDirGon < 0.0)
          dDirGon += 400.0;
        double dDirRad = dDirGon / aldenorGeo.Rho;
        Point3D Pt1;
        Pt1 = new Point3D(clPolyPkt[Index1Point1]);
        // X takes the sine and Y the cosine of the direction; the radians come from dividing the
        // gon value by aldenorGeo.Rho.
        Pt1.Set(clPolyPkt[Index1Point1].X + dHorizDist * Math.Sin(dDirRad), clPolyPkt[Index1Point1].Y + dHorizDist * Math.Cos(dDirRad), clPolyPkt[Index1Point1].Z);
        polyLinePkt1.Add(Pt1);
        // polyLinePkt2 keeps the unshifted endpoints at the same indices as polyLinePkt1, so index
        // k refers to the same vertex in both lists.
        polyLinePkt2.Add(new Point3D(clPolyPkt[Index1Point1]));
        Point3D Pt2;
        Pt2 = new Point3D(clPolyPkt[Index2Point2]);
        Pt2.Set(clPolyPkt[Index2Point2].X + dHorizDist * Math.Sin(dDirRad), clPolyPkt[Index2Point2].Y + dHorizDist * Math.Cos(dDirRad), clPolyPkt[Index2Point2].Z);
        polyLinePkt1.Add(Pt2);
        polyLinePkt2.Add(new Point3D(clPolyPkt[Index2Point2]));
        checked { ++index1; }
      }
      LINE_2D p1 = new LINE_2D();
      LINE_2D p2 = new LINE_2D();
      Point3D clCross = new Point3D();
      Point3D Pt1_1 = new Point3D();
      Point3D Pt2_1 = new Point3D();
      int num4 = 0;
      // Each segment adds two points, so a pair of neighbouring segments is (i, i+1) and (i+2,
      // i+3). For 4 open points there are 6 points, and the loop visits i = 0 and 2.
      int num5 = polyLinePkt1.Count - 3;
      // An open chain begins with a plain edge line at its first point. A closed chain starts at
      // -2, which pairs the last segment with the first one.
      if (!clPolyPkt.Closed)
      {
        Line3D line3D = new Line3D(polyLinePkt2[0], polyLinePkt1[0]);
        clPktKante.Add(line3D);
      }
      else
        num4 = -2;
      int num6 = checked (num5 - 1);
      for (int Index1Point1 = num4; Index1Point1 <= num6; Index1Point1 = checked (Index1Point1 + 2))
      {
        int Index1;
        int Index2;
        int index2;
        int Index1Point2;
        // Index -2 stands for the last segment, at Count-2 and Count-1, paired with the first
        // segment at 0 and 1.
        if (Index1Point1 < 0)
        {
          Index1 = checked (polyLinePkt1.Count - 2);
          Index2 = checked (polyLinePkt1.Count - 1);
          index2 = 0;
          Index1Point2 = 1;
        }
        else if (Index1Point1 >= checked (polyLinePkt1.Count - 2))
        {
          Index1 = checked (polyLinePkt1.Count - 2);
          Index2 = checked (polyLinePkt1.Count - 1);
          index2 = 0;
          Index1Point2 = 1;
        }
        else
        {
          Index1 = Index1Point1;
          Index2 = checked (Index1Point1 + 1);
          index2 = checked (Index1Point1 + 2);
          Index1Point2 = checked (Index1Point1 + 3);
        }
        p1.p1.Set(polyLinePkt1[Index1]);
        p1.p2.Set(polyLinePkt1[Index2]);
        p2.p1.Set(polyLinePkt1[index2]);
        p2.p2.Set(polyLinePkt1[Index1Point2]);
        int nWhere;
        // The position code nWhere decides which edge lines this vertex contributes.
        if (CLgtcTG.intersect_ls_where(p1, p2, clCross, out nWhere))
        {
          switch (nWhere)
          {
            case 0:
              CL_aldenorVDRAW.InterpoliereHoehe2(clCross, polyLinePkt1[Index1], polyLinePkt1[Index2], polyLinePkt1[index2], polyLinePkt1[Index1Point2]);
              double dLenA = polyLinePkt1[Index1].Distance2D(polyLinePkt1[Index2]);
              double dDistA = polyLinePkt1[Index1].Distance2D(clCross);
              // Example: if the segment is 10 long, the crossing is 8 from its start and
              // dHorizDist is 2, then 8-2 = 6 > 2, so dTrimA = 6 and dShiftA = -(10-6) = -4. If
              // 8-2 were not larger than dHorizDist, the value would be 0.75 * 8 instead.
              double dTrimA = dDistA - dHorizDist > dHorizDist ? dDistA - dHorizDist : dDistA * 0.75;
              double dShiftA = -(dLenA - dTrimA);
              Pt1_1.Set(polyLinePkt1[Index2]);
              Pt1_1.AddOffset3D(polyLinePkt1[Index1], dShiftA);
              Pt2_1.Set(polyLinePkt2[Index2]);
              Pt2_1.AddOffset3D(polyLinePkt2[Index1], dShiftA);
              Line3D line3D1 = new Line3D(Pt2_1, Pt1_1);
              clPktKante.Add(line3D1);
              Line3D line3D2 = new Line3D(polyLinePkt2[Index2], clCross);
              clPktKante.Add(line3D2);
              double dLenB = polyLinePkt1[index2].Distance2D(polyLinePkt1[Index1Point2]);
              double dDistB = polyLinePkt1[index2].Distance2D(clCross);
              // This mirrors dTrimA for the second segment, using the part of that segment that
              // lies beyond the crossing (dLenB - dDistB).
              double dShiftB = dLenB - dDistB - dHorizDist > dHorizDist ? -(dLenB - dDistB - dHorizDist) : -(dLenB - dDistB) * 0.75;
              Pt1_1.Set(polyLinePkt1[Index1Point2]);
              Pt1_1.AddOffset3D(polyLinePkt1[index2], dShiftB);
              Pt2_1.Set(polyLinePkt2[Index1Point2]);
              Pt2_1.AddOffset3D(polyLinePkt2[index2], dShiftB);
              Line3D line3D3 = new Line3D(Pt2_1, Pt1_1);
              clPktKante.Add(line3D3);
              continue;
            // Adds only the line from the original vertex to the crossing, with the crossing's Z
            // interpolated from both offset segments.
            case 1:
            case 2:
              CL_aldenorVDRAW.InterpoliereHoehe2(clCross, polyLinePkt1[Index1], polyLinePkt1[Index2], polyLinePkt1[index2], polyLinePkt1[Index1Point2]);
              Line3D line3D4 = new Line3D(polyLinePkt2[Index2], clCross);
              clPktKante.Add(line3D4);
              continue;
            case 3:
            case 6:
              CL_aldenorVDRAW.InterpoliereHoehe2(clCross, polyLinePkt1[Index1], polyLinePkt1[Index2], polyLinePkt1[index2], polyLinePkt1[Index1Point2]);
              Line3D line3D5 = new Line3D(polyLinePkt2[Index2], clCross);
              clPktKante.Add(line3D5);
              continue;
            // Uses no crossing: each offset segment gives one edge line from its own shifted
            // endpoint.
            case 4:
            case 5:
              Line3D line3D6 = new Line3D(polyLinePkt2[Index2], polyLinePkt1[Index2]);
              clPktKante.Add(line3D6);
              Line3D line3D7 = new Line3D(polyLinePkt2[index2], polyLinePkt1[index2]);
              clPktKante.Add(line3D7);
              continue;
            // Adds both endpoint edge lines plus the line from the vertex to the crossing between
            // them.
            case 7:
            case 8:
              CL_aldenorVDRAW.InterpoliereHoehe2(clCross, polyLinePkt1[Index1], polyLinePkt1[Index2], polyLinePkt1[index2], polyLinePkt1[Index1Point2]);
              Line3D line3D8 = new Line3D(polyLinePkt2[Index2], polyLinePkt1[Index2]);
              clPktKante.Add(line3D8);
              Line3D line3D9 = new Line3D(polyLinePkt2[Index2], clCross);
              clPktKante.Add(line3D9);
              Line3D line3D10 = new Line3D(polyLinePkt2[index2], polyLinePkt1[index2]);
              clPktKante.Add(line3D10);
              continue;
            default:
              continue;
          }
        }
        else if (polyLinePkt1[Index2].Distance3D(polyLinePkt1[index2]) < 1E-05)
        {
          Line3D line3D11 = new Line3D(polyLinePkt2[Index2], polyLinePkt1[Index2]);
          clPktKante.Add(line3D11);
        }
      }
      // For an open chain the last edge line joins the final original point to the final offset
      // point; a closed chain already has its edge there from the pair of last and first segment.
      Line3D line3D12 = new Line3D(polyLinePkt2[checked (polyLinePkt1.Count - 1)], polyLinePkt1[checked (polyLinePkt1.Count - 1)]);
      if (!clPolyPkt.Closed)
        clPktKante.Add(line3D12);
      LINE_2D u = new LINE_2D();
      LINE_2D v = new LINE_2D();
      Point3D Point3D_1 = new Point3D();
      int index3 = 0;
      // For a closed chain, this finds the three consecutive outer edge points whose break angle
      // is closest to 200 gon, which is a straight line. An exact match stops the search early.
      if (clPolyPkt.Closed)
      {
        Point3D Point3D_2 = new Point3D();
        Point3D Point3D_3 = new Point3D();
        Point3D Point3D_4 = new Point3D();
        double dBreakGon = 0.0;
        double dMinDev = 180.0;
        int nStraightest = 0;
        int num11 = checked (clPktKante.Count - 3);
        int index6 = 0;
        while (index6 <= num11)
        {
          Point3D_2.Set(clPktKante[index6].Pkt1);
          Point3D_3.Set(clPktKante[checked (index6 + 1)].Pkt1);
          Point3D_4.Set(clPktKante[checked (index6 + 2)].Pkt1);
          dBreakGon = aldenorGeo.Brechungswinkel(Point3D_2, Point3D_3, Point3D_4);
          if (Math.Abs(dBreakGon - 200.0) < dMinDev)
          {
            dMinDev = Math.Abs(dBreakGon - 200.0);
            nStraightest = checked (index6 + 1);
            if (dMinDev == 0.0)
              break;
          }
          checked { ++index6; }
        }
        // Moving the first nStraightest entries to the end makes the middle edge of that
        // straightest triple the start of the list.
        if (nStraightest > 0)
        {
          int num12 = checked (nStraightest - 1);
          int index4 = 0;
          while (index4 <= num12)
          {
            clPktKante.Add(clPktKante[0]);
            clPktKante.RemoveAt(0);
            checked { ++index4; }
          }
        }
      }
      // Both ends of every edge line are raised here, before the result is built, so the Z
      // interpolation below already works on the raised values.
      if (dVertDist != 0.0)
      {
        int num12 = checked (clPktKante.Count - 1);
        int index4 = 0;
        while (index4 <= num12)
        {
          clPktKante[index4].Pkt0.Z += dVertDist;
          clPktKante[index4].Pkt1.Z += dVertDist;
          checked { ++index4; }
        }
      }
      // The result begins with the first two outer points. Each later point is checked for
      // crossings before it is appended.
      clNewPolyPkt.Append(new Point3D(clPktKante[0].Pkt1));
      clNewPolyPkt.Append(new Point3D(clPktKante[1].Pkt1));
      int num15 = checked (clPktKante.Count - 1);
      for (int index5 = 2; index5 <= num15; ++index5)
      {
        index3 = checked (index5 - 1);
        // The Count-3 bound skips the last result segment, because it shares its end point with
        // the new segment being tested.
        int num8 = checked (clNewPolyPkt.Count - 3);
        int Index2 = 0;
        while (Index2 <= num8)
        {
          u.p1.Set(clNewPolyPkt[Index2]);
          u.p2.Set(clNewPolyPkt[checked (Index2 + 1)]);
          v.p1.Set(clPktKante[index3].Pkt1);
          v.p2.Set(clPktKante[index5].Pkt1);
          int nWhere;
          // At the first proper crossing with an earlier segment, the crossing takes that
          // segment's end point, with Z interpolated along it. All later points are dropped, which
          // removes the loop.
          if (CLgtcTG.intersect_ls_where(u, v, Point3D_1, out nWhere) && nWhere == 0)
          {
            Point3D_1.Interpoliere_Z(clNewPolyPkt[Index2], clNewPolyPkt[checked (Index2 + 1)]);
            clNewPolyPkt[checked (Index2 + 1)].Set(Point3D_1);
            while (clNewPolyPkt.Count > checked (Index2 + 2))
              clNewPolyPkt.RemoveAt(checked (clNewPolyPkt.Count - 1));
            break;
          }
          checked { ++Index2; }
        }
        clNewPolyPkt.Append(new Point3D(clPktKante[index5].Pkt1));
      }
      clNewPolyPkt.Closed = clPolyPkt.Closed;
      // Reverses the input and the result back, so both run in the caller's original direction.
      if (!bLinks)
      {
        clPolyPkt.Invers();
        clNewPolyPkt.Invers();
      }
      return true;
    }

    /// <summary>
    /// Works on vertices instead of segments: each vertex gets a single edge line from itself to
    /// its offset point. The caller's clPolyPkt is changed in place by PunktVerdichtung and the
    /// cleanup calls.
    /// </summary>
    internal static bool Poly3D_Versetzen_V5(
      PolyLine3D clPolyPkt,
      out PolyLine3D clNewPolyPkt,
      out List<Line3D> clPktKante,
      double dStep,
      double dHorizDist,
      double dVertDist,
      bool bLinks)
    {
      int index1 = 0;
      int index2 = 0;
      clPktKante = new List<Line3D>();
      clNewPolyPkt = new PolyLine3D();
      if (clPolyPkt == null)
        return true;
      if (!bLinks)
        clPolyPkt.Invers();
      // PunktVerdichtung is only called when dStep is positive, before the other cleanup calls.
      if (dStep > 0.0)
        clPolyPkt.PunktVerdichtung(dStep, true);
      clPolyPkt.ClearIdentPoints_2D(1E-07);
      clPolyPkt.CheckClosed();
      int num1 = checked (clPolyPkt.Count - 1);
      int index3 = 0;
      while (index3 <= num1)
      {
        // The open ends have only one neighbouring segment, so they are shifted at right angles to
        // it, as in V6.
        bool bOpenStart = !clPolyPkt.Closed && index3 == 0;
        bool bOpenEnd = !clPolyPkt.Closed && index3 == checked (clPolyPkt.Count - 1);
        double dHorizDist1 = dHorizDist;
        double Z = clPolyPkt[index3].Z;
        bool bBisector = false;
        double dDirGon;
        if (bOpenStart)
        {
          index2 = checked (index3 + 1);
          dDirGon = aldenorGeo.Richtungswinkel(clPolyPkt[index3], clPolyPkt[index2]) - 100.0;
          if (dDirGon < 0.0)
            dDirGon += 400.0;
        }
        else if (bOpenEnd)
        {
          index1 = checked (index3 - 1);
          dDirGon = aldenorGeo.Richtungswinkel(clPolyPkt[index1], clPolyPkt[index3]) - 100.0;
          if (dDirGon < 0.0)
            dDirGon += 400.0;
        }
        else
        {
          // In a closed chain, the neighbours of the first and last points wrap around to the
          // other end of the list.
          index1 = index3 != 0 ? checked (index3 - 1) : checked (clPolyPkt.Count - 1);
          index2 = index3 != checked (clPolyPkt.Count - 1) ? checked (index3 + 1) : 0;
          double dBackGon = Math.Round(aldenorGeo.Richtungswinkel(clPolyPkt[index3], clPolyPkt[index1]), 5);
          double dFwdGon = Math.Round(aldenorGeo.Richtungswinkel(clPolyPkt[index3], clPolyPkt[index2]), 5);
          // Adding 400 keeps the forward direction at or above the back direction, so their mean
          // falls between them. Example: back 300 and forward 100 become 300 and 500, with mean
          // 400, which is 0 gon.
          if (dFwdGon < dBackGon)
            dFwdGon += 400.0;
          dDirGon = (dBackGon + dFwdGon) * 0.5;
          double dHalfBreakGon = aldenorGeo.Brechungswinkel(clPolyPkt[index1], clPolyPkt[index3], clPolyPkt[index2]) * 0.5;
          // Dividing by the sine of half the break angle keeps the offset point dHorizDist away
          // from both segments. A straight 200-gon break gives sin(100 gon) = 1 and exactly
          // dHorizDist. A 100-gon corner with dHorizDist 2 gives 2 / 0.7071 ≈ 2.83.
          dHorizDist1 = dHorizDist / Math.Sin(dHalfBreakGon / aldenorGeo.Rho);
          bBisector = true;
        }
        double dDirRad = dDirGon / aldenorGeo.Rho;
        Point3D Pt1_1;
        Pt1_1 = new Point3D(clPolyPkt[index3]);
        Point3D Pt2 = new Point3D(Pt1_1.X + dHorizDist1 * Math.Sin(dDirRad), Pt1_1.Y + dHorizDist1 * Math.Cos(dDirRad), Z);
        // Bisector points take their Z from both neighbouring segments; the open-end points keep
        // the vertex Z.
        if (bBisector)
          CL_aldenorVDRAW.InterpoliereHoehe2(Pt2, clPolyPkt[index1], clPolyPkt[index3], clPolyPkt[index3], clPolyPkt[index2]);
        Line3D line3D = new Line3D(Pt1_1, Pt2);
        clPktKante.Add(line3D);
        checked { ++index3; }
      }
      LINE_2D p1 = new LINE_2D();
      LINE_2D p2 = new LINE_2D();
      Point3D clCross = new Point3D();
      // Builds the result and cuts its loops the same way as in V6.
      clNewPolyPkt.Append(new Point3D(clPktKante[0].Pkt1));
      clNewPolyPkt.Append(new Point3D(clPktKante[1].Pkt1));
      int num7 = checked (clPktKante.Count - 1);
      for (int index6 = 2; index6 <= num7; ++index6)
      {
        index1 = checked (index6 - 1);
        int num2 = checked (clNewPolyPkt.Count - 3);
        int Index1Point2 = 0;
        while (Index1Point2 <= num2)
        {
          p1.p1.Set(clNewPolyPkt[Index1Point2]);
          p1.p2.Set(clNewPolyPkt[checked (Index1Point2 + 1)]);
          p2.p1.Set(clPktKante[index1].Pkt1);
          p2.p2.Set(clPktKante[index6].Pkt1);
          int nWhere;
          if (CLgtcTG.intersect_ls_where(p1, p2, clCross, out nWhere) && nWhere == 0)
          {
            clCross.Interpoliere_Z(clNewPolyPkt[Index1Point2], clNewPolyPkt[checked (Index1Point2 + 1)]);
            clNewPolyPkt[checked (Index1Point2 + 1)].Set(clCross);
            while (clNewPolyPkt.Count > checked (Index1Point2 + 2))
              clNewPolyPkt.RemoveAt(checked (clNewPolyPkt.Count - 1));
            break;
          }
          checked { ++Index1Point2; }
        }
        clNewPolyPkt.Append(new Point3D(clPktKante[index6].Pkt1));
      }
      clNewPolyPkt.Closed = clPolyPkt.Closed;
      // The vertical offset is applied only after the result is built, and only to the outer ends
      // of the edge lines, so the original vertices keep their height.
      int num8 = checked (clPktKante.Count - 1);
      int index4 = 0;
      while (index4 <= num8)
      {
        clPktKante[index4].Pkt1.Z += dVertDist;
        checked { ++index4; }
      }
      int num9 = checked (clNewPolyPkt.Count - 1);
      int index5 = 0;
      while (index5 <= num9)
      {
        clNewPolyPkt[index5].Z += dVertDist;
        checked { ++index5; }
      }
      // Only the result is reversed here, through its List<Point3D> base, and the input is turned
      // back with Invers.
      if (!bLinks)
      {
        clPolyPkt.Invers();
        ((List<Point3D>) clNewPolyPkt).Reverse();
      }
      return true;
    }
  }
}
