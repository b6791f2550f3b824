/*
 * Models a rotated rectangular grid given by a bottom-left point, step sizes, node counts and a
 * rotation angle, and converts between world coordinates and grid indices with one cached sine and
 * cosine pair. ElementeErmitteln derives the counts from the two corner points and GetStep derives
 * the steps, while the cached m_dSinus and m_dCosinus must match m_dRichtung before
 * PunktKoordinaten or the GkToRaster methods are used. The Rotation setter, GetRichtung, GetStep
 * and ElementeErmitteln refresh that pair. Interpoliere and IntLineGrid split each cell into two
 * triangles along the diagonal from node (r, h+1) to node (r+1, h). An optional jagged array of
 * aldenorGridNet_ZItem records holds one value per node once the Z extension is set up.
 */
using System;
using aldenor.TG;

namespace aldenor.GEO;

/// <summary>
/// Per-node record of the optional Z extension: a value, a flag telling whether it was set, and a
/// color number that both Clear overloads reset to 7.
/// </summary>
public class aldenorGridNet_ZItem
    {
      internal double m_dWert;
      internal bool m_bDefined;
      internal int m_nFarbe;
  

      // Without extension Z
      public aldenorGridNet_ZItem()
      {
        Clear();
      }
      /// <summary>
      /// Resets to value 0, undefined, color 7; the constructor relies on this for its defaults.
      /// </summary>
      public void Clear()
      {
        m_dWert = 0;
        m_bDefined = false;
        m_nFarbe = 7;
      }
      /// <summary>
      /// Same reset but stores dValue; the item still counts as undefined, so Defined has to be set
      /// separately once the value is real.
      /// </summary>
      public void Clear(double dValue)
      {
        m_dWert = dValue;
        m_bDefined = false;
        m_nFarbe = 7;
      }

      public double Value
      {
        get => m_dWert;
        set => m_dWert = value;
      }

      public bool Defined
      {
        get => m_bDefined;
        set => m_bDefined = value;
      }

      public int Color
      {
        get => m_nFarbe;
        set => m_nFarbe = value;
      }
    }
/// <summary>
/// Dies ist die aldenorGridNet-Klasse.
/// Grid-Punkte zählen von 0 bis n-1.
///             y        z
///            /       /
///           /       /
///          /       /
///         /
///        /
///       /   R
///      /      
///     /      
///    /
///    -- RASTER-SYSTEM -------------> x
///
/// System-GK-Koordinaten
///       \
///        \
///         \--  FW-SYSTEM --
///          \      H
///           x
///            \
///             \
///              \
///              x \
///                 \
///                  \
///
///            ^
///          RW 
///          x
///           \
///            \
///             \
///              \
///               \
///                x 
///                 \
///
/// </summary>
  public class aldenorGridNet
    {
      /// <summary>
      /// Bottom-left origin: node (0, 0) sits here, every node coordinate is offset from it, and
      /// its Z is copied to each computed node.
      /// </summary>
      internal Point3D m_Pkt_ul;
      /// <summary>
      /// Top-right corner; ElementeErmitteln and DefinePointTopRight move it onto node (m_lAnzR,
      /// m_lAnzH).
      /// </summary>
      internal Point3D m_Pkt_or;
      /// <summary>
      /// Spacing between nodes along the rotated R axis and, in the next field, along the H axis,
      /// in world units.
      /// </summary>
      internal double m_dStepR;
      internal double m_dStepH;
      /// <summary>
      /// Counts along R and H; Contains accepts indices 0 to count-1, and IntLineGrid tests cells
      /// up to count-2.
      /// </summary>
      internal int m_lAnzR;
      internal int m_lAnzH;

      /// <summary>
      /// Grid rotation angle; the next two fields cache its sine and cosine and must be refreshed
      /// whenever it changes.
      /// </summary>
      internal double m_dRichtung;
      internal double m_dSinus;
      internal double m_dCosinus;
      internal double m_dNullWert;
      internal double m_dFaktorZ;
      internal double m_dOffsetZ;
      /// <summary>
      /// When true, the Rotation setter pins the angle at 0.
      /// </summary>
      internal bool m_bYReversed;

      /// <summary>
      /// True once Init_ValueZ has built m_vdZ; Clone copies the node values only when this is set.
      /// </summary>
      internal bool m_bWith_Z_Extension = false;
      /// <summary>
      /// Node values indexed [r][h], with outer length Count_RX and inner length Count_HY; null
      /// until Init_ValueZ or a Clear_ValueZ overload builds it.
      /// </summary>
      internal aldenorGridNet_ZItem[][] m_vdZ;

      /// <summary>
      /// Default grid: a 100 by 100 square from the origin, step 25, four per axis, no rotation
      /// (sine 0, cosine 1).
      /// </summary>
      public aldenorGridNet()
      {
        m_Pkt_ul = new Point3D();
        m_Pkt_or = new Point3D(100.0, 100.0, 0.0);
        m_dStepR = 25.0;
        m_dStepH = 25.0;
        m_lAnzR = 4;
        m_lAnzH = 4;

        m_dRichtung = 0.0;
        m_dSinus = 0.0;
        m_dCosinus = 1.0;
        m_dNullWert = 0.0;
        m_dFaktorZ = 1.0;
        m_dOffsetZ = 0.0;
        m_bYReversed = false;

        m_bWith_Z_Extension = false;
        m_vdZ = null;
      }

      public Point3D Point_BottomLeft
      {
        get => m_Pkt_ul;
        set => m_Pkt_ul = value;
      }
      public Point3D Point_TopRight
      {
        get => m_Pkt_or;
        set => m_Pkt_or = value;
      }
      public double Step_RX
      {
        get => m_dStepR;
        set => m_dStepR = value;
      }
      public double Step_HY
      {
        get => m_dStepH;
        set => m_dStepH = value;
      }
      public int Count_RX
      {
        get => m_lAnzR;
        set => m_lAnzR = value;
      }
      public int Count_HY
      {
        get => m_lAnzH;
        set => m_lAnzH = value;
      }
      public double NullValue
      {
        get => m_dNullWert;
        set => m_dNullWert = value;
      }
      public double ScaleZ
      {
        get => m_dFaktorZ;
        set => m_dFaktorZ = value;
      }
      public double OffsetZ
      {
        get => m_dOffsetZ;
        set => m_dOffsetZ = value;
      }
      public bool YReversed
      {
        get => m_bYReversed;
        set {
          m_bYReversed = value;
          // Setting the flag also resets the rotation through the Rotation setter, which
          // recomputes sine and cosine for angle 0.
          if( m_bYReversed )
            Rotation = 0.0;
        }
      }
      public double Rotation
      {
        get => m_dRichtung;
        set {
          // While YReversed is set, any assigned angle is replaced by 0, so the grid axes stay
          // parallel to the world axes.
          if( m_bYReversed )
            m_dRichtung = 0.0;
          else
            m_dRichtung = value;
          // Keeps the cached sine and cosine in step with the angle for the projection methods.
          m_dSinus   = Math.Sin( CLgtcTG.RADIANSG( m_dRichtung ) );
          m_dCosinus = Math.Cos( CLgtcTG.RADIANSG( m_dRichtung ) );
        }
      }
      public double RadMathRotation
      {
        get {
          // Subtracts the angle from 100 and wraps negatives by adding 400, so with 400 as the
          // full turn, 100 is a quarter turn; for example 150 gives -50, wrapped to 350, then
          // converted to radians.
          double dRiWi=100.0-m_dRichtung;
          if( dRiWi < 0.0 )
            dRiWi=dRiWi+400.0;
          return( CLgtcTG.RADIANSG( dRiWi ) );
        }
      }

      public double RadMathRotation100
      {
        get {
          // Simplifies to the negated angle wrapped once: 30 gives -30 and then 370, while 0 stays
          // 0.
          double dRiWi=100.0-(m_dRichtung+100.0);
          if( dRiWi < 0.0 )
            dRiWi=dRiWi+400.0;
          return( CLgtcTG.RADIANSG( dRiWi ) );
        }
      }

      public bool With_Z_Extension
      {
        get => m_bWith_Z_Extension;
        set => m_bWith_Z_Extension = value;
      }
      public aldenorGridNet_ZItem[][] ValueZ
      {
        get => m_vdZ;
        set => m_vdZ = value;
      }

      /// <summary>
      /// Puts every field back to the constructor defaults and drops the node values; it is
      /// virtual, so derived grids can reset their own state through Clear.
      /// </summary>
      internal virtual void Initialize()
      {
        // Basic_information

        m_Pkt_ul = new Point3D();
        m_Pkt_or = new Point3D(100.0, 100.0, 0.0);
        m_dStepR = 25.0;
        m_dStepH = 25.0;
        m_lAnzR = 4;
        m_lAnzH = 4;

        // Additional_Information

        m_dRichtung = 0.0;
        m_dSinus = 0.0;
        m_dCosinus = 1.0;
        m_dNullWert = 0.0;
        m_dFaktorZ = 1.0;
        m_dOffsetZ = 0.0;
        m_bYReversed = false;

        // Value-Informationen

        m_bWith_Z_Extension = false;
        m_vdZ = null;
      }

      /// <summary>
      /// Copies the corner points into new Point3D objects, so moving a corner of the clone leaves
      /// this grid as it is.
      /// </summary>
      public aldenorGridNet Clone()
      {
        aldenorGridNet LClone = new aldenorGridNet();

        // Basis_Info

        LClone.m_Pkt_ul = new Point3D(m_Pkt_ul);
        LClone.m_Pkt_or = new Point3D(m_Pkt_or);

        LClone.m_dStepR = m_dStepR;
        LClone.m_dStepH = m_dStepH;
        LClone.m_lAnzR = m_lAnzR;
        LClone.m_lAnzH = m_lAnzH;

        // Add_Info

        LClone.m_dRichtung = m_dRichtung;
        LClone.m_dSinus = m_dSinus;
        LClone.m_dCosinus = m_dCosinus;
        LClone.m_dNullWert = m_dNullWert;
        LClone.m_dFaktorZ = m_dFaktorZ;
        LClone.m_dOffsetZ = m_dOffsetZ;
        LClone.m_bYReversed = m_bYReversed;

        LClone.m_bWith_Z_Extension = m_bWith_Z_Extension;
        // Each ZItem is copied as well, so a height set on one grid leaves the other unchanged.
        if( m_bWith_Z_Extension )
        {
          // The number of rows comes from Count_RX, while each row copy keeps the full length of
          // the source row.
          LClone.m_vdZ = new aldenorGridNet_ZItem[Count_RX][];
          for( int i = 0; i < Count_RX; i++ )
            LClone.m_vdZ[i] = Array.ConvertAll( m_vdZ[i], clZ => clZ == null ? null :
              new aldenorGridNet_ZItem { m_dWert = clZ.m_dWert, m_bDefined = clZ.m_bDefined, m_nFarbe = clZ.m_nFarbe } );
        }

        return( LClone );
      }

      /// <summary>
      /// Delegates to the virtual Initialize, so an override there also changes what Clear resets.
      /// </summary>
      public virtual void Clear()
      {
        Initialize();
      }

      // Z_Extension

      public bool Init_ValueZ()
      {
        // An existing array is kept only when its upper bound reaches Count_RX, that is, when it
        // has more than Count_RX rows; otherwise it is dropped and rebuilt.
        if( m_vdZ != null )
        {
          if( m_vdZ.GetUpperBound( 0 ) < Count_RX )
            m_vdZ=null;
        }

        // A fresh array gets a new default item (value 0, undefined) at every node; a kept array
        // is reset by Clear_ValueZ instead, which also replaces rows that are missing or too
        // short.
        if( m_vdZ == null )
        {
          m_vdZ = new aldenorGridNet_ZItem[Count_RX][];
          if( m_vdZ == null )
          {
            m_bWith_Z_Extension = false;
            return( false );
          }

          for( int i = 0; i < Count_RX; i++ )
          {
            if( (m_vdZ[i] == null) || ( m_vdZ[i].GetLength( 0 ) < Count_HY ) )
              m_vdZ[i] = new aldenorGridNet_ZItem[Count_HY];
            for( int j = 0; j < Count_HY; j++ )
            {
              m_vdZ[i][j] = new aldenorGridNet_ZItem();
              if( m_vdZ[i][j] == null )
              {
                m_vdZ = null;
                m_bWith_Z_Extension = false;
                return( false );
              }

            } // for
          } // for
        }
        else
          Clear_ValueZ();

        // Whichever path ran, the extension counts as present from here on.
        m_bWith_Z_Extension = true;
        return( true );
      }
      /// <summary>
      /// Reuses the outer array and any row that is long enough, allocates only what is missing or
      /// too short, then resets every node in the Count_RX by Count_HY range; nodes beyond that
      /// range in longer arrays are left untouched, and With_Z_Extension is not changed.
      /// </summary>
      public void Clear_ValueZ()
      {
        if( ( m_vdZ == null ) || ( m_vdZ.GetLength( 0 ) < Count_RX ) )
          m_vdZ=new aldenorGridNet_ZItem[Count_RX][];

        for( int i=0; i<Count_RX; i++ )
        {
          if( (m_vdZ[i] == null) || ( m_vdZ[i].GetLength( 0 ) < Count_HY ) )
            m_vdZ[i] = new aldenorGridNet_ZItem[Count_HY];
          for( int j=0; j<Count_HY; j++ )
          {
            if( m_vdZ[i][j] == null )
              m_vdZ[i][j]=new aldenorGridNet_ZItem();
            m_vdZ[i][j].Clear();
          }
        }
      }
      /// <summary>
      /// Like Clear_ValueZ, but every node in range gets dValue while staying undefined.
      /// </summary>
      public void Clear_ValueZ(double dValue)
      {
        if( ( m_vdZ == null ) || ( m_vdZ.GetLength( 0 ) < Count_RX ) )
          m_vdZ=new aldenorGridNet_ZItem[Count_RX][];

        for( int i=0; i<Count_RX; i++ )
        {
          if( (m_vdZ[i] == null) || ( m_vdZ[i].GetLength( 0 ) < Count_HY ) )
            m_vdZ[i] = new aldenorGridNet_ZItem[Count_HY];
          for( int j=0; j<Count_HY; j++ )
          {
            if( m_vdZ[i][j] == null )
              m_vdZ[i][j]=new aldenorGridNet_ZItem();
            m_vdZ[i][j].Clear(dValue);
          }
        }
      }
      /// <summary>
      /// Only the origin moves; counts, steps and the top-right point are not recomputed, so
      /// ElementeErmitteln or GetStep is needed afterwards when they have to match.
      /// </summary>
      public void Set_PointUL(double dX, double dY, double dZ)
      {
        m_Pkt_ul.X = dX;
        m_Pkt_ul.Y = dY;
        m_Pkt_ul.Z = dZ;
      }
      public void Set_PointUL(Point3D clPointUL)
      {
        m_Pkt_ul.Set( clPointUL );
      }
      /// <summary>
      /// As with the bottom-left setters, nothing is recomputed; a later ElementeErmitteln snaps
      /// this point onto a node.
      /// </summary>
      public void Set_PointOR(double dX, double dY, double dZ)
      {
        m_Pkt_or.X = dX;
        m_Pkt_or.Y = dY;
        m_Pkt_or.Z = dZ;
      }
      public void Set_PointOR(Point3D clPointOR)
      {
        m_Pkt_or.Set( clPointOR );
      }

      /// <summary>
      /// Returns a value indicating whether the specified row and column are contained in the grid.
      /// </summary>
      /// <param name="nIndR">The row index.</param>
      /// <param name="nIndH">The height/column index.</param>
      /// <returns>
      /// <c>true</c> if the specified row and column are contained in the grid; otherwise, <c>false</c>.
      /// </returns>
      public bool Contains(int nIndR, int nIndH)
      {
        return nIndR >= 0 && nIndR < m_lAnzR && nIndH >= 0 && nIndH < m_lAnzH;
      }

      /// <summary>
      /// Rotates both corners into the grid frame, derives the counts by rounding the spans up to
      /// whole steps, then moves the top-right corner onto the last node.
      /// </summary>
      public virtual void ElementeErmitteln()
      {
        m_dSinus=Math.Sin( CLgtcTG.RADIANSG( m_dRichtung ) );
        m_dCosinus=Math.Cos( CLgtcTG.RADIANSG( m_dRichtung ) );

        double dU,dH,dO,dR;

        // dU and dH are the bottom-left coordinates, and dO and dR the top-right ones, along the
        // grid's R and H axes.
        dU=m_Pkt_ul.X*m_dCosinus-m_Pkt_ul.Y*m_dSinus;
        dH=m_Pkt_ul.X*m_dSinus+m_Pkt_ul.Y*m_dCosinus;
        dO=m_Pkt_or.X*m_dCosinus-m_Pkt_or.Y*m_dSinus;
        dR=m_Pkt_or.X*m_dSinus+m_Pkt_or.Y*m_dCosinus;

        // Truncates to whole steps, and the checks below add one when a remainder is left, which
        // gives the ceiling. Example with no rotation, corners (0,0) and (100,90), step 25: R is
        // 100/25 = 4 with no remainder; H truncates 3.6 to 3, and 75 < 90 raises it to 4, so the
        // top-right corner becomes (100,100).
        m_lAnzR=(int)( Math.Abs( dU-dO )/m_dStepR );
        m_lAnzH=(int)( Math.Abs( dH-dR )/m_dStepH );

        double dSizeR=m_lAnzR*m_dStepR;
        double dSizeH=m_lAnzH*m_dStepH;

        if( Math.Abs( dU - dO ) > dSizeR )
          m_lAnzR++;
        if( Math.Abs( dH - dR ) > dSizeH )
          m_lAnzH++;
        // Snaps the top-right corner to node (m_lAnzR, m_lAnzH), so the grid extent becomes an
        // exact multiple of the steps.
        PunktKoordinaten( m_Pkt_or, m_lAnzR, m_lAnzH );
      }
      /// <summary>
      /// Snaps the top-right corner to node (Count_RX, Count_HY) using the current counts and
      /// steps, without recomputing either.
      /// </summary>
      public void DefinePointTopRight()
      {
        PunktKoordinaten( m_Pkt_or, m_lAnzR, m_lAnzH );
      }

      /// <summary>
      /// Sets the rotation to the bearing from PktFrom to PktTo, as computed by
      /// aldenorGeo.Richtungswinkel, and refreshes sine and cosine; unlike the Rotation setter, it
      /// does not check YReversed.
      /// </summary>
      public void GetRichtung(Point3D PktFrom, Point3D PktTo)
      {
        double dX, dY;

        dX=PktTo.X-PktFrom.X;
        dY=PktTo.Y-PktFrom.Y;
        m_dRichtung=aldenorGeo.Richtungswinkel( dX, dY );
        m_dSinus=Math.Sin( CLgtcTG.RADIANSG( m_dRichtung ) );
        m_dCosinus=Math.Cos( CLgtcTG.RADIANSG( m_dRichtung ) );
      }

      /// <summary>
      /// Counterpart of ElementeErmitteln: keeps the counts and derives the steps by dividing the
      /// rotated corner spans by them, so a span of 100 over a count of 4 gives step 25. A count of
      /// 0 makes the double division yield infinity or NaN.
      /// </summary>
      public void GetStep()
      {
        double dU, dH, dO, dR;
        double s, c;

        s=Math.Sin( CLgtcTG.RADIANSG( m_dRichtung ) );
        c=Math.Cos( CLgtcTG.RADIANSG( m_dRichtung ) );
        dU=m_Pkt_ul.X*c-m_Pkt_ul.Y*s;
        dH=m_Pkt_ul.X*s+m_Pkt_ul.Y*c;
        dO=m_Pkt_or.X*c-m_Pkt_or.Y*s;
        dR=m_Pkt_or.X*s+m_Pkt_or.Y*c;

        m_dSinus   = s;
        m_dCosinus = c;
        m_dStepR = Math.Abs( dO-dU ) / m_lAnzR;
        m_dStepH = Math.Abs( dR-dH ) / m_lAnzH;
      }

      /// <summary>
      /// Sets the new steps, then recomputes the counts and moves the top-right corner to match
      /// them.
      /// </summary>
      public void VerdichtenStep(double dStepR, double dStepH)
      {
        m_dStepR=dStepR;
        m_dStepH=dStepH;
        ElementeErmitteln();
      }

      /// <summary>
      /// Maps node indices to world coordinates by adding an R offset along (cos, -sin) and an H
      /// offset along (sin, cos) to the bottom-left point, which GkToRasterIndex reverses exactly.
      /// Z is always the bottom-left Z.
      /// </summary>
      public virtual void PunktKoordinaten(Point3D Punkt, int ir, int jh)
      {
        Punkt.X=m_Pkt_ul.X+m_dStepR*ir*m_dCosinus+m_dStepH*jh*m_dSinus;
        Punkt.Y=m_Pkt_ul.Y-m_dStepR*ir*m_dSinus+m_dStepH*jh*m_dCosinus;
        Punkt.Z=m_Pkt_ul.Z;
      }

      public virtual Point3D PunktKoordinaten(int ir, int jh)
      {
        Point3D Punkt=new Point3D();

        PunktKoordinaten( Punkt,ir,jh );
        return( Punkt );
      }

      /// <summary>
      /// Same mapping for fractional indices, so positions between nodes can be addressed; MidPoint
      /// uses it with +0.5.
      /// </summary>
      public virtual void PunktKoordinaten(Point3D Punkt, double dIndexR, double dIndexH)
      {
        Punkt.X=m_Pkt_ul.X+m_dStepR*dIndexR*m_dCosinus+m_dStepH*dIndexH*m_dSinus;
        Punkt.Y=m_Pkt_ul.Y-m_dStepR*dIndexR*m_dSinus+m_dStepH*dIndexH*m_dCosinus;
        Punkt.Z=m_Pkt_ul.Z;
      }

      public virtual Point3D PunktKoordinaten(double dIndexR, double dIndexH)
      {
        Point3D Punkt=new Point3D();

        PunktKoordinaten( Punkt, dIndexR, dIndexH );
        return( Punkt );
      }

      /// <summary>
      /// Centre of cell (ir, jh); for example, ir 2 and jh 0 map to indices 2.5 and 0.5.
      /// </summary>
      public virtual void MidPoint(Point3D Punkt, int ir, int jh)
      {
        double dIndexR=(double)ir+0.5;
        double dIndexH=(double)jh+0.5;
        PunktKoordinaten( Punkt, dIndexR, dIndexH );
      }

      /// <summary>
      /// Rotates world coordinates into the grid frame about the world origin, without subtracting
      /// the bottom-left point or dividing by the steps, so the result is a coordinate rather than
      /// an index.
      /// </summary>
      public virtual void GkToRaster(Point3D PktRas, Point3D PktGk)
      {
        PktRas.X=PktGk.X*m_dCosinus-PktGk.Y*m_dSinus;
        PktRas.Y=PktGk.X*m_dSinus+PktGk.Y*m_dCosinus;
        PktRas.Z=PktGk.Z;
      }

      public virtual Point3D GkToRaster( Point3D PktGk )
      {
        Point3D PktRa = new Point3D();

        GkToRaster( PktRa,PktGk );
        return( PktRa );
      }

      /// <summary>
      /// Inverse of the fractional PunktKoordinaten: subtracts the bottom-left point, rotates, and
      /// divides by the steps, giving fractional indices in X and Y.
      /// </summary>
      public virtual void GkToRasterIndex( Point3D IdxRas, Point3D PktGk )
      {
        double dX, dY;

        dX=PktGk.X-m_Pkt_ul.X;
        dY=PktGk.Y-m_Pkt_ul.Y;

        IdxRas.X=(    dX*m_dCosinus-dY*m_dSinus) / m_dStepR;
        IdxRas.Y=(    dX*m_dSinus+dY*m_dCosinus) / m_dStepH;
        IdxRas.Z=0.0;
      }
      public virtual Point3D GkToRasterIndex(Point3D PktGk)
      {
        Point3D Idx = new Point3D();

        GkToRasterIndex( Idx, PktGk );
        return( Idx );
      }
      public virtual void GkToRasterIndex( ref int nIdxR, ref int nIdxH, Point3D PktGk )
      {
        double dX, dY;

        dX=PktGk.X-m_Pkt_ul.X;
        dY=PktGk.Y-m_Pkt_ul.Y;

        // The casts truncate toward zero, so a point slightly below or left of the origin, for
        // example at index -0.3, still yields 0 and passes Contains.
        nIdxR=(int)( (    dX*m_dCosinus-dY*m_dSinus) / m_dStepR );
        nIdxH=(int)( (    dX*m_dSinus+dY*m_dCosinus) / m_dStepH );
      }

      /// <summary>
      /// Finds the cell holding the point and evaluates it on the cell's triangles with
      /// Point3D.InterpoliereDreieck; returns NaN when the cell is outside the grid or when both
      /// triangle evaluations give NaN.
      /// </summary>
      public double Interpoliere( Point3D clPunkt )
      {
        int nR = -1, nH = -1;
        double dVl = double.NaN;
        Point3D Da, Di, Do, Dr;

        GkToRasterIndex( ref nR, ref nH, clPunkt );

        if( !Contains(nR, nH) )
          return( dVl );

        // Oben-Hinks
        // -----------
        // Hinks-Unten
        // Unten-Rechts
        //       Rechts-Oben
        Da=PunktKoordinaten( nR, nH );
        Di=PunktKoordinaten( nR, nH + 1);
        Do=PunktKoordinaten( nR + 1, nH);
        Dr=PunktKoordinaten( nR + 1, nH + 1);
        // Tries the upper triangle first (nodes r+1/h+1, r/h+1, r+1/h), then the lower one, which
        // shares the diagonal Di-Do; only a NaN from the first moves on to the second.
        dVl = clPunkt.InterpoliereDreieck( Dr, Di, Do);
        if( double.IsNaN(dVl) )
          dVl = clPunkt.InterpoliereDreieck( Da, Di, Do );
        return( dVl );
      }
      /// <summary>
      /// Same as the other overload, but returns dNullValue in place of NaN in each failure case.
      /// </summary>
      public double Interpoliere(Point3D clPunkt, double dNullValue)
      {
        int nR=-1, nH=-1;
        double dVl=dNullValue;
        Point3D Da, Di, Do, Dr;

        GkToRasterIndex( ref nR, ref nH, clPunkt );

        if( !Contains(nR, nH) )
          return( dNullValue );

        // Oben-Hinks
        // -----------
        // Hinks-Unten
        // Unten-Rechts
        //       Rechts-Oben
        Da=PunktKoordinaten( nR, nH );
        Di=PunktKoordinaten( nR, nH+1);
        Do=PunktKoordinaten( nR+1, nH);
        Dr=PunktKoordinaten( nR+1, nH+1);
        dVl = clPunkt.InterpoliereDreieck( Dr, Di, Do );
        if( double.IsNaN(dVl) )
          dVl = clPunkt.InterpoliereDreieck( Da, Di, Do );
        if( double.IsNaN(dVl) )
          dVl = dNullValue;
        return( dVl );
      }

      /// <summary>
      /// Punkt unterhalb vom Raster
      /// </summary>
      public bool PunktUnterhalbVomRaster(Point3D clPkt, out double dZ_Result)
      {
        // The result stays NaN when interpolation fails, which lets callers tell a false for a
        // point outside the grid from a false for a point on or above the surface.
        dZ_Result = double.NaN;
        double dZ;

        dZ=Interpoliere( clPkt );
        if( double.IsNaN(dZ) )
          return( false );
        dZ_Result=dZ;
        // Strictly below; the next method also accepts a point exactly on the surface.
        return( clPkt.Z < dZ );
      }
      /// <summary>
      /// Punkt unterhalb vom oder auf Raster
      /// </summary>
      public bool PunktUnterhalbVomOderAufRaster(Point3D clPkt, out double dZ_Result)
      {
        dZ_Result = double.NaN;
        double dZ;

        dZ=Interpoliere( clPkt );
        if( double.IsNaN(dZ) )
          return( false );
        dZ_Result=dZ;
        return( clPkt.Z <= dZ );
      }

      /// <summary>
      /// Finds where the line from point1 to point2 crosses the triangulated grid surface, keeps
      /// the crossing nearest to point1 in 3D distance and writes it into point3. With bContinue,
      /// point3 already holds an earlier result and only a nearer crossing replaces it, and the
      /// method returns true even without a new hit; otherwise it returns true only when a hit was
      /// found.
      /// </summary>
      public bool IntLineGrid(Point3D point1, Point3D point2, Point3D point3, bool bContinue)
      {
        bool bDo_it;
        double dDeclines, dMinPath = double.MaxValue;
        Point3D clPunkt=new Point3D();

        if( bContinue )
        {
          bDo_it = false;
          dMinPath = point1.Distance3D( point3 );
        }
        else
          bDo_it = true;

        int nR_Idx = -1, nH_Idx = -1;
        int nBeginR_Idx = -1, nBeginH_Idx = -1;
        int nMaxR_Idx = -1, nMinH_Idx = -1, nMaxH_Idx = -1;

        // Limits the search to the cells in the index box spanned by both end points.
        GkToRasterIndex(ref nR_Idx, ref nH_Idx, point1);
        GkToRasterIndex(ref nBeginR_Idx, ref nBeginH_Idx, point2);

        int nMinIdxUR = Math.Min(nR_Idx, nBeginR_Idx);
        nMaxR_Idx = Math.Max(nR_Idx, nBeginR_Idx);
        nMinH_Idx = Math.Min(nH_Idx, nBeginH_Idx);
        nMaxH_Idx = Math.Max(nH_Idx, nBeginH_Idx);

        int nMinRasUR = Math.Max(nMinIdxUR, 0);
        // Limits the upper bound to Count-2 because each cell also reads index+1. The loops include
        // that bound, so the cells of both end points and the last row and column are tested.
        nMaxR_Idx = Math.Min(nMaxR_Idx, m_lAnzR - 2);
        int nMinIdxHO = Math.Max(nMinH_Idx, 0);
        nMaxH_Idx = Math.Min(nMaxH_Idx, m_lAnzH - 2);

        int nR, nH;

        // over/along the rows
        for(nR = nMinRasUR; nR <= nMaxR_Idx; nR++)
        {
          for(nH = nMinIdxHO; nH <= nMaxH_Idx; nH++)
          {
            Point3D DaHinksUnten, DiHinksOben, DoRechtsUnten, DrRechtsOben;
            DaHinksUnten = PunktKoordinaten(nR,nH);
            DiHinksOben = PunktKoordinaten(nR,nH + 1);
            DoRechtsUnten = PunktKoordinaten(nR + 1,nH);
            DrRechtsOben = PunktKoordinaten(nR + 1,nH + 1);

            // Ebene festlegen
            //  Punkte entgegen dem UhrZeigerSinn (von OM aus gesehen)
            Ebene clEbene1 = new Ebene(DaHinksUnten, DiHinksOben, DoRechtsUnten);
            // Second triangle of the cell, sharing the diagonal DiHinksOben-DoRechtsUnten with the
            // first, as in Interpoliere.
            Ebene clEbene2 = new Ebene(DrRechtsOben, DiHinksOben, DoRechtsUnten);
            bool bCutEbene1 = true;

            // A hit needs the plane cut to lie inside the triangle; when the first triangle is hit
            // the second is skipped, so a crossing on the shared diagonal is counted once.
            if(clEbene1.CutLine(point1,point2,clPunkt) && clPunkt.PunktInDreieck(DaHinksUnten, DiHinksOben, DoRechtsUnten))
            {
              bCutEbene1 = false;
              dDeclines = point1.Distance3D(clPunkt);
              // bDo_it marks that no crossing has been stored yet; the first one is taken as it
              // is, and later ones only if they are nearer.
              if(bDo_it)
              {
                point3.Set(clPunkt);
                dMinPath = dDeclines;
                bDo_it = false;
              }
              else
              {
                if(dDeclines < dMinPath)
                {
                  point3.Set(clPunkt);
                  dMinPath = dDeclines;
                }
              }
            }

            if(bCutEbene1 && clEbene2.CutLine(point1,point2,clPunkt) && clPunkt.PunktInDreieck(DrRechtsOben, DiHinksOben, DoRechtsUnten))
            {
              dDeclines = point1.Distance3D(clPunkt);
              if(bDo_it)
              {
                point3.Set(clPunkt);
                dMinPath = dDeclines;
                bDo_it = false;
              }
              else
              {
                if(dDeclines < dMinPath)
                {
                  point3.Set(clPunkt);
                  dMinPath = dDeclines;
                }
              }
            }
          }
        }

        if (bDo_it)
        {
            return false;
        }

        return( true );
      }

      /// <summary>
      /// This function can also be used for an incomplete grid surface
      /// </summary>
      private bool iGet_IntersectionPoint(Point3D clPoint1, Point3D clPoint2, double dWklRad, out Point3D clPoint3)
      {
        bool bOK = false;
        // Bearing from clPoint1 to clPoint2, converted to radians by dividing by aldenorGeo.Rho.
        double dRichtung = clPoint1.Richtungswinkel(clPoint2) / aldenorGeo.Rho;

        double dX = m_Pkt_or.X - m_Pkt_ul.X, dY = m_Pkt_or.Y - m_Pkt_ul.Y, dZ = m_Pkt_or.Z - m_Pkt_ul.Z;
        // Reach of the search line: five times the 3D distance between the grid corners, so a
        // diagonal of 100 gives 500 and the line extends past the grid.
        double dLaenge = Math.Sqrt( dX * dX + dY * dY + dZ * dZ ) * 5;
        Point3D clPointNew = new Point3D();

        // The far point below takes the sine on X and the cosine on Y, so the bearing is counted
        // from the Y axis, and Z climbs by the tangent of the slope angle over that reach.
        clPoint3 = new Point3D();

        //
        // forwards
        //
        clPointNew.X = clPoint1.X + dLaenge * Math.Sin( dRichtung );
        clPointNew.Y = clPoint1.Y + dLaenge * Math.Cos( dRichtung );
        clPointNew.Z = clPoint1.Z + dLaenge * Math.Tan( dWklRad );

        // The forward pass starts fresh, with bContinue false.
        bOK = IntLineGrid(clPoint1, clPointNew, clPoint3, false);

        //
        // backwards
        //
        clPointNew.Z = clPoint1.Z - dLaenge * Math.Tan( dWklRad );

        // The second line keeps the same plan end point and only mirrors Z; passing bOK as
        // bContinue keeps the nearer crossing of both passes, and the result is true if either
        // pass found one.
        bOK = IntLineGrid(clPoint1, clPointNew, clPoint3, bOK);

        return( bOK );
      }

      /// <summary>
      /// only ok when gridsurface is complete
      /// </summary>
      public bool Get_IntersectionPoint(Point3D clPoint1, Point3D clPoint2, double dWkl, out Point3D clPoint3)
      {
        // The angle is given in the unit divided by aldenorGeo.Rho to get radians, the same way
        // the bearing is converted above.
        double dWklRad = dWkl / aldenorGeo.Rho;

        return( iGet_IntersectionPoint( clPoint1, clPoint2, dWklRad, out clPoint3 ) );
      }

      /// <summary>
      /// calculate and correct the point3
      /// </summary>
      public bool Get_IntersectionPoint(Point3D clPoint1, Point3D clPoint2, out Point3D clPoint3)
      {
        // Rechtwinklig_Dreieck
        double dVert = clPoint2.Z - clPoint1.Z;
        // Slope angle from the height difference over the plan distance, so 10 over 100 gives
        // atan(0.1) ≈ 0.0997 rad. Points at the same plan position divide by zero, which gives
        // ±infinity and ±π/2, or NaN when Z is equal too.
        double dWklRad = Math.Atan(dVert / clPoint1.Distance2D(clPoint2));

        return( iGet_IntersectionPoint( clPoint1, clPoint2, dWklRad, out clPoint3 ) );
      }



    }
