/*
 * Models survey geometry in three types: a measured point record, a line segment with a unit
 * direction, and a plane stored as z = A·x + B·y + C together with a frame of origin, two tangents
 * and a normal. Ebene is filled from three points, from the first three of a list, or by a
 * least-squares fit over a whole list. Each successful path writes A, B, C, the frame,
 * m_dEinfallen, m_dStreichen and m_dRichtungEinfallen, with the angles kept in gon. Height,
 * GetPoint, NeigungInRichtung, CutLine and LotPunktAufParallelEbene read that shared state, so a
 * calculation must run first for meaningful results. After Clear the plane is flat at height 0
 * with an all-zero frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Xml.Serialization;
using aldenor.Tools;
using aldenor.TG;

using aldenor.Matrix;
using System.Security;

namespace aldenor.GEO
{
  /// <summary>
  /// <para>
  /// #de Geodatenmodell für das allgemeine GEO3D.
  /// </para>
  /// <para>
  /// #en Object for general Point definition. 
  /// </para>
  /// </summary>
  public class aldenorMessPunkt
  {
    /// <summary>
    /// <para>
    /// #de Messpunktnummer.
    /// </para>
    /// <para>
    /// #en Number of the point.
    /// </para>
    /// </summary>
    public String m_csPunktnr;
    /// <summary>
    /// <para>
    /// #de Zeitstempel.
    /// </para>
    /// <para>
    /// #en Time stamp.
    /// </para>
    /// </summary>
    public DateTime m_dtDate;
    /// <summary>
    /// <para>
    /// #de Koordinaten des Punktes.
    /// </para>
    /// <para>
    /// #en Coordinates for the point.
    /// </para>
    /// </summary>
    public Point3D m_clKoordinaten;
    /// <summary>
    /// <para>
    /// #de Codierung.
    /// </para>
    /// <para>
    /// #en Code. 
    /// </para>
    /// </summary>
    public double m_dZwert1;
    /// <summary>
    /// <para>	
    /// #de  Zweite Codierung.
    /// </para>
    /// <para>
    /// #en Second code.	
    /// </para>
    /// </summary>
    public double m_dZwert2;
    /// <summary>
    /// <para>
    /// #de Koordinaten sind definiert.
    /// </para>
    /// <para>	
    /// #en Coordinates are defined.
    /// </para>
    /// </summary>
    public bool m_bDefiniert;
    /// <summary>
    /// <para>	
    /// #de Senkrechte zum Zielstrahl.
    /// </para>
    /// <para>
    /// #en Deviation to the horizontal sight in 10mm.
    /// </para>
    /// </summary>
    public double m_dR;
    /// <summary>
    /// <para>
    /// #de Abweichung vom Zielstrahl.
    /// </para>
    /// <para>
    /// #en Deviation from the plan in 10mm.
    /// </para>
    /// </summary>
    public double m_dH;
    /// <summary>
    /// Default point: empty number, coordinates from a fresh Point3D, codes and deviations 0, and
    /// m_bDefiniert false; m_dtDate is not assigned and keeps default(DateTime).
    /// </summary>
    public aldenorMessPunkt()
    {
      m_csPunktnr = "";
      m_clKoordinaten = new Point3D();
      m_dZwert1 = 0.0;
      m_dZwert2 = 0.0;
      m_bDefiniert = false;
      m_dR = 0.0;
      m_dH = 0.0;
    }
    /// <summary>
    /// Stores a new Point3D built from clPoint rather than the caller's reference; m_bDefiniert
    /// stays false because no code value is given.
    /// </summary>
    public aldenorMessPunkt(Point3D clPoint)
    {
      m_csPunktnr = "";
      m_clKoordinaten = new Point3D(clPoint);
      m_dZwert1 = 0.0;
      m_dZwert2 = 0.0;
      m_bDefiniert = false;
      m_dR = 0.0;
      m_dH = 0.0;
    }
    /// <summary>
    /// Only this constructor marks the point as defined, since it receives a code value, kept in
    /// m_dZwert1; m_dZwert2 and the deviations start at 0.
    /// </summary>
    public aldenorMessPunkt(Point3D clPoint, double dValue)
    {
      m_csPunktnr = "";
      m_clKoordinaten = new Point3D(clPoint);
      m_dZwert1 = dValue;
      m_dZwert2 = 0.0;
      m_bDefiniert = true;
      m_dR = 0.0;
      m_dH = 0.0;
    }
  };

  /// <summary>
  /// Segment from Pkt0 to Pkt1 with its unit direction in dDX, dDY, dDZ; bUndef stays true when no
  /// direction can be formed.
  /// </summary>
  public class Line3D
  {
    public double dDX, dDY, dDZ;
    /// <summary>
    /// Created here because Clear calls Set on both endpoints, and field initializers run before
    /// any constructor body, so the objects are never null there.
    /// </summary>
    public Point3D Pkt0 = new Point3D();
    public Point3D Pkt1 = new Point3D();
    public bool bUndef;
    public Line3D()
    {
      Clear();
    }
    /// <summary>
    /// The copy gets new Point3D objects for its endpoints, so calling Set on the clone's endpoints
    /// leaves this line's Pkt0 and Pkt1 as they were.
    /// </summary>
    public Line3D Clone()
    {
      Line3D clLine3D = new Line3D();
      clLine3D.Pkt0 = new Point3D(Pkt0);
      clLine3D.Pkt1 = new Point3D(Pkt1);
      clLine3D.dDX = dDX;
      clLine3D.dDY = dDY;
      clLine3D.dDZ = dDZ;
      clLine3D.bUndef = bUndef;
      return clLine3D;
    }
    /// <summary>
    /// Stores both endpoints via Set and normalizes the difference vector; e.g. (0,0,0) to (3,4,0)
    /// gives length 5 and direction (0.6, 0.8, 0) with bUndef false.
    /// </summary>
    public Line3D(Point3D PktVon, Point3D PktNach)
    {
      double dDx, dDy, dDz;
      double dT;

      Clear();

      Pkt0.Set(PktVon);
      Pkt1.Set(PktNach);

      dDx = PktNach.X - PktVon.X;
      dDy = PktNach.Y - PktVon.Y;
      dDz = PktNach.Z - PktVon.Z;

      dT = 1.0;
      // Identical endpoints leave the direction at zero and bUndef true, as set by Clear.
      if (dDx == 0.0 && dDy == 0.0 && dDz == 0.0) return;

      dT = dDx * dDx + dDy * dDy + dDz * dDz;
      // Components too small to square without underflow can still give a zero sum, so this second
      // check keeps 1/sqrt from dividing by zero.
      if (dT == 0.0) return;

      dT = 1.0 / Math.Sqrt(dT);

      dDX = dDx * dT;
      dDY = dDy * dT;
      dDZ = dDz * dT;
      bUndef = false;
    }
    private void Clear()
    {
      Pkt0.Set(0.0, 0.0, 0.0);
      Pkt1.Set(0.0, 0.0, 0.0);
      dDX = 0.0;
      dDY = 0.0;
      dDZ = 0.0;
      bUndef = true;
    }
    /// <summary>
    /// Only the endpoints are handed to CLgtcTG.intersect_ls as LINE_2D values; the stored unit
    /// direction and bUndef are not consulted, and clIntPnt is passed through for the callee to
    /// fill.
    /// </summary>
    public bool Intersect(Line3D clLine2, Point3D clIntPnt)
    {
      LINE_2D l1 = new LINE_2D();
      LINE_2D l2 = new LINE_2D();

      l1.p1.Set(Pkt0);
      l1.p2.Set(Pkt1);

      l2.p1.Set(clLine2.Pkt0);
      l2.p2.Set(clLine2.Pkt1);

      return CLgtcTG.intersect_ls(l1, l2, clIntPnt);
    }
    /// <summary>
    /// Same hand-off as Intersect, but through intersect_ls_where, whose nWhere output reaches the
    /// caller unchanged.
    /// </summary>
    public bool Intersect_Where(Line3D clLine2, Point3D clIntPnt, out int nWhere)
    {
      LINE_2D l1 = new LINE_2D();
      LINE_2D l2 = new LINE_2D();

      l1.p1.Set(Pkt0);
      l1.p2.Set(Pkt1);

      l2.p1.Set(clLine2.Pkt0);
      l2.p2.Set(clLine2.Pkt1);

      return CLgtcTG.intersect_ls_where(l1, l2, clIntPnt, out nWhere);
    }
  };///<class name="Line3D"></class>

  /// <summary>
  /// #de	Ebene mit A, B, C ist im Raum definiert.
  /// 
  /// Azimut: Winkel zwischen Nordrichtung (+Y) im Uhrzeigersinn
  /// Im Raum: Von Nordrichtung im Uhrzeigersinn, Achse ist die Flächennormale
  /// Im Raum: Einfallen geht aus der Flächenennormale hervor!
  /// Azimut ist im Raum das Einfallen der Projektion der Fläche in eine Horizontale Fläche.
  /// </summary>
  public class Ebene
  {
    /// <summary>
    /// Coefficients of the plane z = A·x + B·y + C, as evaluated by Height.
    /// </summary>
    public double m_dA;
    public double m_dB;
    public double m_dC;
    /// <summary>
    /// Angle fields hold gon; the getters below convert on request.
    /// </summary>
    public double m_dEinfallen;
    public double m_dRichtungEinfallen;
    /// <summary>
    /// Frame after a calculation: R0 at (0, 0, C), U and V unit tangents above the X and Y axes,
    /// m_clKrProd their unit normal.
    /// </summary>
    public Point3D m_clR0 = new Point3D();
    public Point3D m_clU = new Point3D();
    public Point3D m_clV = new Point3D();
    public Point3D m_clKrProd = new Point3D();
    /// <summary>
    /// Starts at 100, the value Clear and every flat-plane branch also use.
    /// </summary>
    public double m_dStreichen = 100.0;

    public Ebene()
    {
      Clear();
    }
    public Ebene(Point3D clPoint1, Point3D clPoint2, Point3D clPoint3)
    {
      Clear();
      Calculate_3Points(clPoint1, clPoint2, clPoint3);
    }
    /// <summary>
    /// Reads only the first three points; a shorter list throws from the List indexer.
    /// </summary>
    public Ebene(List<Point3D> liPoints)
    {
      Clear();
      Calculate_3Points(liPoints);
    }
    /// <param name="eUnitAngles">#de Gewuenschte Masseinheit des Winkels. #en Unit of Measure for the Angle</param>
    public double Einfallen(eAldenorUnitAngle eUnitAngles)
    {
      // Grad returns the stored gon value unchanged, Degree and Radian convert it, and any other
      // member falls through to the stored value.
      switch (eUnitAngles)
      {
        case (eAldenorUnitAngle.Degree): return aldenorGeo.Gon2Grad(m_dEinfallen);
        case (eAldenorUnitAngle.Grad): return m_dEinfallen;
        case (eAldenorUnitAngle.Radian): return aldenorGeo.Gon2Rad(m_dEinfallen);
      }
      return m_dEinfallen;
    }

    /// <param name="eUnitAngles">#de Gewuenschte Masseinheit des Winkels. #en Unit of Measure for the Angle</param>
    public double RichtungEinfallen(eAldenorUnitAngle eUnitAngles)
    {
      // Same conversion scheme as Einfallen, applied to m_dRichtungEinfallen.
      switch (eUnitAngles)
      {
        case (eAldenorUnitAngle.Degree): return aldenorGeo.Gon2Grad(m_dRichtungEinfallen);
        case (eAldenorUnitAngle.Grad): return m_dRichtungEinfallen;
        case (eAldenorUnitAngle.Radian): return aldenorGeo.Gon2Rad(m_dRichtungEinfallen);
      }
      return m_dRichtungEinfallen;
    }

    /// <param name="eUnitAngles">#de Gewuenschte Masseinheit des Winkels. #en Unit of Measure for the Angle</param>
    public double Streichen(eAldenorUnitAngle eUnitAngles)
    {
      // Same conversion scheme, applied to m_dStreichen.
      switch (eUnitAngles)
      {
        case (eAldenorUnitAngle.Degree): return aldenorGeo.Gon2Grad(m_dStreichen);
        case (eAldenorUnitAngle.Grad): return m_dStreichen;
        case (eAldenorUnitAngle.Radian): return aldenorGeo.Gon2Rad(m_dStreichen);
      }
      return m_dStreichen;
    }


    /// <summary>
    /// Resets to a flat plane at height 0 with an all-zero frame; Height then returns 0 everywhere,
    /// and the zero normal makes LotPunktAufParallelEbene return the input coordinates.
    /// </summary>
    public void Clear()
    {
      m_clR0.Set(0.0, 0.0, 0.0);
      m_clU.Set(0.0, 0.0, 0.0);
      m_clV.Set(0.0, 0.0, 0.0);
      m_clKrProd.Set(0.0, 0.0, 0.0);

      m_dA = 0.0;
      m_dB = 0.0;
      m_dC = 0.0;
      m_dEinfallen = 0.0;
      m_dStreichen = 100.0;
      m_dRichtungEinfallen = 0.0;
    }
    /// <summary>
    /// <para>	
    /// #de  Pruefen, ob alle Z-Koordinate eines Punktefeldes gleich sind.
    /// </para>
    /// </summary>
    /// <param name="liPoints">#de Liste der Punkte, per Referenz übergeben.</param>
    internal bool PunktHoehenIdentisch(List<Point3D> liPoints, out double dHoehe)
    {
      // Exact comparison against the first Z; an empty list returns true with dHoehe 0, and a
      // single point returns true with its own Z.
      dHoehe = 0;
      bool bFirst = true;
      for (int nCounter = 0; nCounter < liPoints.Count; nCounter++)
      {
        if (bFirst)
        {
          bFirst = false;
          dHoehe = liPoints[nCounter].Z;
        }
        else
        {
          if (dHoehe != liPoints[nCounter].Z) return false;
        }
      }
      return true;
    }
    /// <summary>
    /// Returns a new Point3D holding U × V, divided by its Length3D so the result has length 1.
    /// </summary>
    public Point3D Kreuzprodukt(Point3D clU, Point3D clV)
    {
      Point3D clKrProd;
      double dLen;

      clKrProd = new Point3D(clU.Y * clV.Z - clU.Z * clV.Y, clU.Z * clV.X - clU.X * clV.Z, clU.X * clV.Y - clU.Y * clV.X);
      dLen = clKrProd.Length3D();
      clKrProd.Divide(dLen);
      return clKrProd;
    }
    /// <summary>
    /// Same unit cross product, written into the caller's object; the calculations use this form to
    /// refill m_clKrProd in place.
    /// </summary>
    public void Kreuzprodukt(Point3D clU, Point3D clV, Point3D clKrProd)
    {
      double dLen;
      clKrProd.Set(clU.Y * clV.Z - clU.Z * clV.Y, clU.Z * clV.X - clU.X * clV.Z, clU.X * clV.Y - clU.Y * clV.X);
      dLen = clKrProd.Length3D();
      clKrProd.Divide(dLen);
    }

    public void Calculate_3Points(Point3D clPoint1, Point3D clPoint2, Point3D clPoint3)
    {
      double dTmp;

      dTmp = clPoint1.Z;
      // When all three heights are equal, the cross product would have X and Y of zero and A, B
      // would be 0. This branch sets a horizontal frame directly. Streichen is set to 100 gon, as
      // after Clear.
      if ((clPoint2.Z == dTmp) && (clPoint3.Z == dTmp))
      {
        m_dA = 0.0;
        m_dB = 0.0;
        m_dC = dTmp;
        m_dEinfallen = 0.0;
        m_dStreichen = 100.0;
        m_dRichtungEinfallen = 0.0;

        m_clR0.Set(0.0, 0.0, m_dC);
        m_clU.Set(1.0, 0.0, 0.0);
        m_clV.Set(0.0, 1.0, 0.0);
        m_clKrProd.Set(0.0, 0.0, 1.0);
        return;
      }

      // General case: R0 and the two edge vectors from point 1 give a first normal of the plane
      // through the three points.
      m_clR0.X = clPoint1.X;
      m_clR0.Y = clPoint1.Y;
      m_clR0.Z = clPoint1.Z;
      m_clU.X = clPoint2.X - clPoint1.X;
      m_clU.Y = clPoint2.Y - clPoint1.Y;
      m_clU.Z = clPoint2.Z - clPoint1.Z;

      m_clV.X = clPoint3.X - clPoint1.X;
      m_clV.Y = clPoint3.Y - clPoint1.Y;
      m_clV.Z = clPoint3.Z - clPoint1.Z;

      Kreuzprodukt(m_clU, m_clV, m_clKrProd);

      double dQuotient;

      // n·P2 is the same for every point on the plane, so dividing by n.Z turns n·p = n·P2 into z
      // = A·x + B·y + C with A = -n.X/n.Z and B = -n.Y/n.Z.
      dQuotient = (m_clKrProd.X * clPoint2.X + m_clKrProd.Y * clPoint2.Y + m_clKrProd.Z * clPoint2.Z);

      m_dA = (-m_clKrProd.X / m_clKrProd.Z);
      m_dB = (-m_clKrProd.Y / m_clKrProd.Z);
      m_dC = (dQuotient / m_clKrProd.Z);


      double dHilf1;
      double dHilf2;

      // The frame is rebuilt from A and B: U = (1, 0, A) and V = (0, 1, B) scaled to unit length,
      // with R0 moved onto the Z axis at height C.
      dHilf1 = Math.Sqrt(1.0 + m_dA * m_dA);
      dHilf2 = Math.Sqrt(1.0 + m_dB * m_dB);

      m_clR0.Set(0.0, 0.0, m_dC);
      m_clU.Set(1.0 / dHilf1, 0.0, m_dA / dHilf1);
      m_clV.Set(0.0, 1.0 / dHilf2, m_dB / dHilf2);

      // Recomputed from the rebuilt U and V, the normal is proportional to (-A, -B, 1), so its Z
      // part is positive whatever order the three points came in.
      Kreuzprodukt(m_clU, m_clV, m_clKrProd);

      double dXtmp, dYtmp;
      double dZ01;
      double dX02, dY02, dZ02;
      double dDif0;
      double dRichtung, dRichtungIF;

      // A near-zero B would make -A/B explode, so strike starts at 0 there; otherwise rechter_gon
      // minus atan(-A/B), converted by Rho, gives the starting strike.
      if (Math.Abs(m_dB) < 0.000001)
      {
        dRichtung = 0.0;
      }
      else
      {
        dRichtung = aldenorGeo.rechter_gon - Math.Atan(-m_dA / m_dB) * aldenorGeo.Rho;
      }
      // The direction stored in m_dRichtungEinfallen is derived from the strike by adding
      // dreiviertels_gon and wrapping with fmod by vollgon.
      dRichtungIF = CL_aldenorTools.fmod(dRichtung + aldenorGeo.dreiviertels_gon, aldenorGeo.vollgon);

      dXtmp = 0.0; dYtmp = 0.0;
      // The slope is probed from (0, 0) with a 100-unit horizontal step along dRichtungIF, sin for
      // X and cos for Y; e.g. if the probe height drops by 10, dDif0 is -10 and m_dEinfallen
      // becomes atan(0.1)·Rho.
      dZ01 = ((m_dA * dXtmp + m_dB * dYtmp) + m_dC);
      dX02 = (dXtmp + 100.0 * Math.Sin(dRichtungIF / aldenorGeo.Rho)); dY02 = (dYtmp + 100.0 * Math.Cos(dRichtungIF / aldenorGeo.Rho)); dZ02 = ((m_dA * dX02 + m_dB * dY02) + m_dC);
      dDif0 = dZ02 - dZ01;
      m_dEinfallen = Math.Atan(Math.Abs(dDif0) / 100.0) * aldenorGeo.Rho;
      // A rising probe means dRichtungIF points uphill, so strike is turned by 200 and the
      // direction recomputed; a level probe sets strike to rechter_gon and the direction to 0.
      if (dDif0 > 0)
      {
        dRichtung = CL_aldenorTools.fmod(dRichtung + 200.0, aldenorGeo.vollgon);
        dRichtungIF = CL_aldenorTools.fmod(dRichtung + aldenorGeo.dreiviertels_gon, aldenorGeo.vollgon);
      }
      else if (dDif0 == 0.0) { dRichtung = aldenorGeo.rechter_gon; dRichtungIF = 0.0; }
      m_dStreichen = dRichtung;
      m_dRichtungEinfallen = dRichtungIF;
    }///<method name="Calculate_3Points"></method>

    /// <summary>
    /// Uses only the first three entries; a list with fewer throws from the indexer, and extra
    /// points are ignored.
    /// </summary>
    public void Calculate_3Points(List<Point3D> liPoints)
    {
      Calculate_3Points(liPoints[0], liPoints[1], liPoints[2]);
    }

    /// <summary>
    /// Same computation as Calculate_3Points, except the flat test runs over the whole list through
    /// PunktHoehenIdentisch, so an empty list yields a flat plane at height 0 instead of an index
    /// error.
    /// </summary>
    public void Calculate_3Points_Org(List<Point3D> liPoints)
    {
      double dTmp;

      if (PunktHoehenIdentisch(liPoints, out dTmp))
      {
        m_dA = 0.0;
        m_dB = 0.0;
        m_dC = dTmp;
        m_dEinfallen = 0.0;
        m_dStreichen = 100.0;
        m_dRichtungEinfallen = 0.0;

        m_clR0.Set(0.0, 0.0, m_dC);
        m_clU.Set(1.0, 0.0, 0.0);
        m_clV.Set(0.0, 1.0, 0.0);
        m_clKrProd.Set(0.0, 0.0, 1.0);
        return;
      }

      m_clR0.X = liPoints[0].X;
      m_clR0.Y = liPoints[0].Y;
      m_clR0.Z = liPoints[0].Z;
      m_clU.X = liPoints[1].X - liPoints[0].X;
      m_clU.Y = liPoints[1].Y - liPoints[0].Y;
      m_clU.Z = liPoints[1].Z - liPoints[0].Z;

      m_clV.X = liPoints[2].X - liPoints[0].X;
      m_clV.Y = liPoints[2].Y - liPoints[0].Y;
      m_clV.Z = liPoints[2].Z - liPoints[0].Z;

      Kreuzprodukt(m_clU, m_clV, m_clKrProd);

      double dQuotient;

      dQuotient = (m_clKrProd.X * liPoints[1].X + m_clKrProd.Y * liPoints[1].Y + m_clKrProd.Z * liPoints[1].Z);

      m_dA = (-m_clKrProd.X / m_clKrProd.Z);
      m_dB = (-m_clKrProd.Y / m_clKrProd.Z);
      m_dC = (dQuotient / m_clKrProd.Z);


      double dHilf1;
      double dHilf2;

      dHilf1 = Math.Sqrt(1.0 + m_dA * m_dA);
      dHilf2 = Math.Sqrt(1.0 + m_dB * m_dB);

      m_clR0.Set(0.0, 0.0, m_dC);
      m_clU.Set(1.0 / dHilf1, 0.0, m_dA / dHilf1);
      m_clV.Set(0.0, 1.0 / dHilf2, m_dB / dHilf2);

      Kreuzprodukt(m_clU, m_clV, m_clKrProd);

      double dXtmp, dYtmp;
      double dZ01;
      double dX02, dY02, dZ02;
      double dDif0;
      double dRichtung, dRichtungIF;

      if (Math.Abs(m_dB) < 0.000001)
      {
        dRichtung = 0.0;
      }
      else
      {
        dRichtung = aldenorGeo.rechter_gon - Math.Atan(-m_dA / m_dB) * aldenorGeo.Rho;
      }
      dRichtungIF = CL_aldenorTools.fmod(dRichtung + aldenorGeo.dreiviertels_gon, aldenorGeo.vollgon);

      dXtmp = 0.0; dYtmp = 0.0;
      dZ01 = ((m_dA * dXtmp + m_dB * dYtmp) + m_dC);
      dX02 = (dXtmp + 100.0 * Math.Sin(dRichtungIF / aldenorGeo.Rho)); dY02 = (dYtmp + 100.0 * Math.Cos(dRichtungIF / aldenorGeo.Rho)); dZ02 = ((m_dA * dX02 + m_dB * dY02) + m_dC);
      dDif0 = dZ02 - dZ01;
      m_dEinfallen = Math.Atan(Math.Abs(dDif0) / 100.0) * aldenorGeo.Rho;
      if (dDif0 > 0)
      {
        dRichtung = CL_aldenorTools.fmod(dRichtung + 200.0, aldenorGeo.vollgon);
        dRichtungIF = CL_aldenorTools.fmod(dRichtung + aldenorGeo.dreiviertels_gon, aldenorGeo.vollgon);
      }
      else if (dDif0 == 0.0) { dRichtung = aldenorGeo.rechter_gon; dRichtungIF = 0.0; }
      m_dStreichen = dRichtung;
      m_dRichtungEinfallen = dRichtungIF;
    }

    /// <summary>
    /// Least-squares plane through all points; returns true for the flat case and after a
    /// successful solve, false when INVQAD returns nonzero, in which case no field is changed.
    /// </summary>
    public bool EbeneAusgleichen(List<Point3D> liPoints)
    {
      double[] dNTrans = new double[10];
      double[] dV = new double[3];
      double dXtmp, dYtmp, dBerechnung, dBerechnung1, dBerechnung2;
      double dZ01;
      double dX02, dY02, dZ02;
      double dDif0;
      double dRichtung, dRichtungIF;
      double dHilf;

      // Equal heights, including an empty list, skip the fit and set the flat plane directly.
      if (PunktHoehenIdentisch(liPoints, out dHilf))
      {
        m_dA = 0.0;
        m_dB = 0.0;
        m_dC = dHilf;
        m_dEinfallen = 0.0;
        m_dStreichen = 100;
        m_dRichtungEinfallen = 0.0;

        m_clR0.Set(0.0, 0.0, m_dC);
        m_clU.Set(1.0, 0.0, 0.0);
        m_clV.Set(0.0, 1.0, 0.0);
        m_clKrProd.Set(0.0, 0.0, 1.0);
        return true;
      }

      // The array must start at zero because the loop below only accumulates into it.
      for (int nCounter = 0; nCounter < 10; ++nCounter) dNTrans[nCounter] = 0.0;

      // Sums of products of (Z, X, Y, 1) are stored row by row as the lower triangle of a
      // symmetric 4×4 matrix: ZZ; XZ, XX; YZ, XY, YY; Z, X, Y, 1, so entry 9 ends as the point
      // count.
      for (int nCounter = 0; nCounter < liPoints.Count; ++nCounter)
      {
        dNTrans[0] += (liPoints[nCounter].Z * liPoints[nCounter].Z);
        dNTrans[1] += (liPoints[nCounter].X * liPoints[nCounter].Z);
        dNTrans[2] += (liPoints[nCounter].X * liPoints[nCounter].X);
        dNTrans[3] += (liPoints[nCounter].Y * liPoints[nCounter].Z);
        dNTrans[4] += (liPoints[nCounter].X * liPoints[nCounter].Y);
        dNTrans[5] += (liPoints[nCounter].Y * liPoints[nCounter].Y);
        dNTrans[6] += liPoints[nCounter].Z;
        dNTrans[7] += liPoints[nCounter].X;
        dNTrans[8] += liPoints[nCounter].Y;
        dNTrans[9] += 1;
      }
      // The call receives the array with order 3 and dV; when it returns 0, the code reads A, B
      // and C from entries 6, 7 and 8.
      if (CL_aldenorMatrix.INVQAD(dNTrans, 3, dV) == 0)
      {
        m_dA = dBerechnung = dNTrans[6];
        m_dB = dBerechnung1 = dNTrans[7];
        m_dC = dBerechnung2 = dNTrans[8];

        // Frame built as in Calculate_3Points, with the unit normal taken from U × V.
        m_clR0.Set(0.0, 0.0, m_dC);
        m_clU.Set(1.0 / Math.Sqrt(1.0 + m_dA * m_dA), 0.0, m_dA / Math.Sqrt(1.0 + m_dA * m_dA));
        m_clV.Set(0.0, 1.0 / Math.Sqrt(1.0 + m_dB * m_dB), m_dB / Math.Sqrt(1.0 + m_dB * m_dB));
        Kreuzprodukt(m_clU, m_clV, m_clKrProd);

        // Strike, probe and m_dEinfallen follow Calculate_3Points, using dBerechnung, dBerechnung1
        // and dBerechnung2, which hold A, B and C.
        if (Math.Abs(dBerechnung1) < 0.000001)
        {
          dRichtung = 0.0;
        }
        else
        {
          dRichtung = aldenorGeo.rechter_gon - Math.Atan(-dBerechnung / dBerechnung1) * aldenorGeo.Rho;
        }
        dRichtungIF = CL_aldenorTools.fmod(dRichtung + aldenorGeo.dreiviertels_gon, aldenorGeo.vollgon);
        dXtmp = 0.0; dYtmp = 0.0;
        dZ01 = ((dBerechnung * dXtmp + dBerechnung1 * dYtmp) + dBerechnung2);
        dX02 = (dXtmp + 100.0 * Math.Sin(dRichtungIF / aldenorGeo.Rho)); dY02 = (dYtmp + 100.0 * Math.Cos(dRichtungIF / aldenorGeo.Rho)); dZ02 = ((dBerechnung * dX02 + dBerechnung1 * dY02) + dBerechnung2);
        dDif0 = dZ02 - dZ01;
        m_dEinfallen = Math.Atan(Math.Abs(dDif0) / 100.0) * aldenorGeo.Rho;
        if (dDif0 > 0)
        {
          dRichtung = CL_aldenorTools.fmod(dRichtung + 200.0, aldenorGeo.vollgon);
          dRichtungIF = CL_aldenorTools.fmod(dRichtung + aldenorGeo.dreiviertels_gon, aldenorGeo.vollgon);
        }
        else if (dDif0 == 0.0) { dRichtung = aldenorGeo.rechter_gon; dRichtungIF = 0.0; }
        // As in Calculate_3Points, these values stay in gon, the unit the getters convert from.
        m_dStreichen = dRichtung;
        m_dRichtungEinfallen = dRichtungIF;

        // Adds vollgon until each angle is non-negative, so a value such as -50 ends as vollgon -
        // 50.
        while (m_dStreichen < 0.0)
        {
          m_dStreichen += aldenorGeo.vollgon;
        }
        while (m_dRichtungEinfallen < 0.0)
        {
          m_dRichtungEinfallen += aldenorGeo.vollgon;
        }
      }
      else
      {
        return false;
      }
      return true;
    }//\Ebene_Ausgl

    /// <summary>
    /// Point at dLambda along U and dMue along V from R0; with unit U and V these are distances
    /// measured within the plane.
    /// </summary>
    public Point3D GetPoint(double dLambda, double dMue)
    {
      Point3D clPoint = new Point3D(m_clR0.X + m_clU.X * dLambda + m_clV.X * dMue,
        m_clR0.Y + m_clU.Y * dLambda + m_clV.Y * dMue,
        m_clR0.Z + m_clU.Z * dLambda + m_clV.Z * dMue);
      return clPoint;
    }

    /// <summary>
    /// Adds dZeta along the unit normal, so dZeta is the perpendicular offset from the plane.
    /// </summary>
    public Point3D GetPoint(double dLambda, double dMue, double dZeta)
    {
      Point3D clPoint = new Point3D(m_clR0.X + m_clU.X * dLambda + m_clV.X * dMue + m_clKrProd.X * dZeta,
        m_clR0.Y + m_clU.Y * dLambda + m_clV.Y * dMue + m_clKrProd.Y * dZeta,
        m_clR0.Z + m_clU.Z * dLambda + m_clV.Z * dMue + m_clKrProd.Z * dZeta);
      return clPoint;
    }
    /// <summary>
    /// Same as the three-value overload, with X, Y and Z of clDistance taken as dLambda, dMue and
    /// dZeta.
    /// </summary>
    public Point3D GetPoint(Point3D clDistance)
    {
      Point3D clPoint = new Point3D(m_clR0.X + m_clU.X * clDistance.X + m_clV.X * clDistance.Y + m_clKrProd.X * clDistance.Z,
        m_clR0.Y + m_clU.Y * clDistance.X + m_clV.Y * clDistance.Y + m_clKrProd.Y * clDistance.Z,
        m_clR0.Z + m_clU.Z * clDistance.X + m_clV.Z * clDistance.Y + m_clKrProd.Z * clDistance.Z);
      return clPoint;
    }//Ebene_GetPoint
    /// <summary>
    /// #de Höhencode des Punktes mittels dessen X/Y-Koordinaten aus der Ebene berechnen.
    /// </summary>
    public double Height(Point3D clFromPoint)
    {
      // Uses only X and Y of the point; its Z is ignored.
      return (m_dA * clFromPoint.X + m_dB * clFromPoint.Y + m_dC);
    }
    /// <summary>
    /// #de Höhencode des Punktes mittels der übergebenen X/Y-Koordinaten aus der Ebene berechnen.
    /// </summary>
    public double Height(double dX, double dY)
    {
      return (m_dA * dX + m_dB * dY + m_dC);
    }


    /// <summary>
    /// Slope along a direction: steps 10 units from clPkt, compares the plane heights at both
    /// positions and returns atan2 of the difference over 10; e.g. a rise of 1 gives atan2(1, 10) ≈
    /// 0.0997 rad, expressed in eUnitAngles, and a fall gives the negative.
    /// </summary>
    public double NeigungInRichtung(Point3D clPkt, double dRichtung, eAldenorUnitAngle eUnitAngles)
    {
      Point3D clTmp;
      double dHoehe, dHoehe2;

      // clTmp is a new Point3D, so the offset below does not move clPkt itself.
      clTmp = new Point3D(clPkt);
      clTmp.AddOffset2D_RiWklGon(aldenorGeo.Angle2Grad(dRichtung, eUnitAngles), 10.0);
      dHoehe = Height(clPkt);
      dHoehe2 = Height(clTmp);
      return aldenorGeo.Rad2Angle(Math.Atan2((dHoehe2 - dHoehe), 10.0), eUnitAngles);
    }//\Ebene_NeigungInRichtung


    public Point3D LotPunktAufParallelEbene(Point3D clFromPoint, double dZeta)
    {
      Point3D clTmp;

      // Moves the point by dZeta along m_clKrProd; since that normal has unit length after a
      // calculation, dZeta is the distance between input and result.
      clTmp = new Point3D(clFromPoint.X + dZeta * m_clKrProd.X, clFromPoint.Y + dZeta * m_clKrProd.Y, clFromPoint.Z + dZeta * m_clKrProd.Z);
      return clTmp;
    }//\Ebene_LotPunktAufPEbene



    /// <summary>
    /// #de Schnittpunkt Gerade mit Ebene.
    /// </summary>
    public bool CutLine(Point3D point1, Point3D point2, Point3D point3)
    {
      // point1 to point2 is the segment; point3 receives the intersection and is written only when
      // true is returned.
      double dx = point2.X - point1.X, dy = point2.Y - point1.Y, dz = point2.Z - point1.Z;
      double d, k, tmp;

      // d is the segment direction projected on the normal; a value PARMZERO accepts as zero means
      // the segment runs parallel to the plane.
      d = dx * m_clKrProd.X + dy * m_clKrProd.Y + dz * m_clKrProd.Z;
      // With the normal proportional to (-A, -B, 1), every point p on the plane satisfies n·p + k
      // = 0 for k = -n.Z·C.
      k = m_clKrProd.Z * -m_dC;
      if (CLgtcTG.PARMZERO(d)) return false;
      else
      { /* Parameter von Schnittpunkt bestimmen */
        // Example: flat plane z = 5 with normal (0, 0, 1) and segment (0,0,0) to (0,0,10): d = 10,
        // k = -5, tmp = 0.5, so point3 = (0, 0, 5).
        tmp = -(point1.X * m_clKrProd.X + point1.Y * m_clKrProd.Y + point1.Z * m_clKrProd.Z + k) / d;
        /* Wenn Schnttpunkt außerhalb der Strecke, dann kein Schnittpunkt */
        if ((tmp < 0) || (tmp > 1)) return false;
        point3.X = point1.X + dx * tmp; point3.Y = point1.Y + dy * tmp; point3.Z = point1.Z + dz * tmp;

        return true;
      }
    }
  };//\class Ebene
}
