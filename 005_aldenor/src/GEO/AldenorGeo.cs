/*
 * Provides static helpers for geodesy and plane geometry. They cover angle units (gon, degrees,
 * radians), bearings, distances, perpendicular feet, rotations, side and crossing tests,
 * point-in-polygon tests, areas, line equations, a fitted plane's dip and strike, and Gauss-Krüger
 * projection. The class keeps no state besides two conversion factors, which no method writes.
 * Many methods build on others: bearings come from Richtungswinkel, segment distances use the
 * perpendicular-foot methods, TeilFlaeche sums trapezoids through Flaecheninhalt, and the zone
 * transformation chains TransIso2Geo into TransGeo2Iso. Bearings are in gon, measured from the +Y
 * axis toward the +X axis, with X used as easting and Y as northing.
 */
using aldenor.Matrix;
using aldenor.Tools;
using System;

namespace aldenor.GEO
{

	/// <summary>
	/// Holds only static members, and the instance constructor does nothing. The enum value
	/// eAldenorUnitAngle.Grad selects gon, with a full circle of 400. The methods Grad2Rad,
	/// Rad2Grad, Gon2Grad and Grad2Gon use "Grad" to mean degrees, so check which meaning a name
	/// carries before calling it.
	/// </summary>
	public class aldenorGeo
	{

		/*****************************************************************************
		 *																			 *
		 *						Allgemeine Drehmodule								 * 
		 *																			 *
		 ****************************************************************************/
		private static double m_dRho = 63.661977236758134308;
		/// <summary>
		/// Degrees per radian, 180/π. m_dRho above is the gon-per-radian factor, 200/π. Both are
		/// read through RHO, Rho and RhoDegree and are never assigned after initialisation.
		/// </summary>
		private static double m_dRhoDegree = 57.295779513082322865;
		/// <summary>
		/// Quarter circle, three-quarter circle and full circle in gon, for callers that work with
		/// bearings.
		/// </summary>
		public const double rechter_gon = 100.0;
		public const double dreiviertels_gon = 300.0;
		public const double vollgon = 400.0;

		public aldenorGeo()
		{
		}
		// ==========================================================================
		// Methode: Pi() : double
		// ==========================================================================
		public static double Pi
		{
			get{return System.Math.PI;}
		}
		// ==========================================================================
		// Methode: Rho() : double
		// ==========================================================================
		public static double Rho
		{
			// Gon per radian: multiplying an angle in radians by this gives gon, e.g. π/2 × 63.66…
			// = 100.
			get{return m_dRho;}
		}
		public static double RhoDegree
		{
			get{return m_dRhoDegree;}
		}
		// ==========================================================================
		// Methode: RHO(eUnit:eAldenorUnitAngle) : double
		// liefert den Umrechnungsfaktor von Radianten in die Einheit eUnit
		// ==========================================================================
        public static double RHO(eAldenorUnitAngle eUnit)
		{
			// Any unit other than Degree and Grad keeps the factor 1, so Angle2Rad and Rad2Angle
			// pass such values through unchanged.
			double dRho=1;
			switch(eUnit)
			{
			case eAldenorUnitAngle.Degree:
				dRho  = m_dRhoDegree;
				break;
			case eAldenorUnitAngle.Grad:
				dRho  = m_dRho;
				break;
			}
			return (dRho);
		}
		// ==========================================================================
		// Methode: DecDeg2SexaDeg(l:double,lg:Int32,lm:Int32,ls:double) : Void
		// Konvertiert einen Winkel im Dezimalformat in das Sexagesimalformat (deg,min,sec)
		// ==========================================================================
		public static void DecDeg2SexaDeg(double l,out int lg, out int lm, out double ls)
		{
			double	londec;
			int		intlond;

			// The cast truncates toward zero, so the degree part keeps the input's sign and all
			// three outputs share it. Example: 12.5125 gives 12 degrees, then 0.5125 × 60 = 30.75
			// minutes, which is truncated to 30.
			intlond = (int)l;
			londec  = (l - intlond) * 60;

			int intlonmin = (int)londec;
			// Seconds are computed from the whole fractional degree, not from the minute
			// remainder: 0.5125 × 3600 − 30 × 60 = 1845 − 1800 = 45, so 12.5125 becomes 12° 30′
			// 45″.
			londec  = ((l - intlond) * 3600) - (intlonmin * 60);
			ls = londec;
			lg = intlond;
			lm = intlonmin;
		}

		// ==========================================================================
		// Methode: WklGeZero(dWkl : double, eUnit:eAldenorUnitAngle) : double
		// ==========================================================================
        public static double AngleGeZero(double dWkl, eAldenorUnitAngle eUnit)
		{
			double dWkl_neu=dWkl;
			// The full circle defaults to 2π for units other than Degree and Grad; Grad uses 400
			// because it is gon.
			double FULL  = 6.283185307179586;
			switch(eUnit)
			{
			case eAldenorUnitAngle.Degree:
				FULL  = 360;
				break;
			case eAldenorUnitAngle.Grad:
				FULL  = 400;
				break;
			}
			// Only negative angles are raised, by whole turns; values at or above a full circle
			// are returned as they are. For example, −30 degrees becomes 330 but 370 stays 370.
			// The loop runs once per turn added.
			while(dWkl_neu < 0)
			{
				dWkl_neu  += FULL;
			}
			return (dWkl_neu);
		}

		// ==========================================================================
		// Methode: WklGeZeroLtMax(dWkl : double, eUnit:eAldenorUnitAngle) : double
		// ==========================================================================
        public static double AngleGeZeroLtMax(double dWkl, eAldenorUnitAngle eUnit)
		{
			double dWkl_neu=dWkl;
			double FULL  = 6.283185307179586;
			switch(eUnit)
			{
			case eAldenorUnitAngle.Degree:
				FULL  = 360;
				break;
			case eAldenorUnitAngle.Grad:
				FULL  = 400;
				break;
			}
			// Reduces the angle into the half-open range [0, FULL): 400 gon becomes 0, 810 gon
			// becomes 10, and −10 gon becomes 390.
			while(dWkl_neu >=FULL)
			{
				dWkl_neu  -= FULL;
			}
			while(dWkl_neu < 0)
			{
				dWkl_neu  += FULL;
			}
			return (dWkl_neu);
		}


        public static double Angle2Rad(double dWkl, eAldenorUnitAngle eUnit)
		{
			// Divides by the unit's factor from RHO; with Degree, 180 becomes π.
			return (dWkl/RHO(eUnit));
		}

        public static double Angle2Grad(double dWkl, eAldenorUnitAngle eUnit)
		{
			// The target unit is eAldenorUnitAngle.Grad, which RHO maps to gon, so 90 degrees
			// gives 100.
			return (aldenorGeo.ConvertAngle(eUnit,dWkl,eAldenorUnitAngle.Grad));
		}

		public static double ConvertAngle(eAldenorUnitAngle eSourceUnit,double dWkl,eAldenorUnitAngle eDestinationUnit)
		{
			// Converts through radians: the value is divided by the source unit's factor, then
			// multiplied by the destination unit's factor. Example: 90 in Degree becomes π/2,
			// which becomes 100 in Grad.
			return (Rad2Angle(Angle2Rad(dWkl,eSourceUnit),eDestinationUnit));
		}
		
        public static double Rad2Angle(double dRadians, eAldenorUnitAngle eUnit)
		{
			return (dRadians*RHO(eUnit));
		}

        public static double Rad2AngleRounded(double dRadians, eAldenorUnitAngle eUnit, int nDecimals)
		{
			// Rounding happens after the conversion, so nDecimals counts decimals of the target
			// unit, not of the radians.
			return (Math.Round(dRadians*RHO(eUnit),nDecimals));
		}

        public static double Rad2AngleGeZero(double dRadians, eAldenorUnitAngle eUnit)
		{
			// Converts, then raises negative results by whole turns through AngleGeZero. For
			// example, −π/2 with Degree gives 270. Values above one full turn are not reduced.
			return(AngleGeZero(dRadians*RHO(eUnit),eUnit));
		}

        public static double Rad2AngleRoundedGeZero(double dRadians, eAldenorUnitAngle eUnit, int nDecimals)
		{
			// Rounding comes before normalising, so a tiny negative angle that rounds to −0 stays
			// −0 instead of becoming a full turn.
			double dAngle = Rad2AngleRounded(dRadians,eUnit,nDecimals);
			return(AngleGeZero(dAngle,eUnit));			
		}



		// ==========================================================================
		// Methode: Grad2Rad(dWkl:double) : double
		// ==========================================================================
		public static double Grad2Rad(double dWkl)
		{
		   // Here "Grad" means degrees: the value is divided by the degree factor, so 180 gives π.
		   // This differs from the enum value Grad, which is gon.
		   return (dWkl/m_dRhoDegree);
		}

		// ==========================================================================
		// Methode: Rad2Grad(dWkl:double) : double
		// ==========================================================================
		public static double Rad2Grad(double dRadians)
		{
			return (dRadians*m_dRhoDegree);
		}

		// ==========================================================================
		// Methode: Gon2Rad(dWkl:double) : double
		// ==========================================================================
		public static double Gon2Rad(double dWkl)
		{
		   // Divides gon by m_dRho; 200 gon gives π.
		   return (dWkl/m_dRho);
		}

		// ==========================================================================
		// Methode: Gon2Grad(dWkl:double) : double
		// ==========================================================================
		public static double Gon2Grad(double dWkl)
		{
		   // Converts gon to degrees by the ratio 200 to 180; 100 gon gives 90.
		   return (dWkl/200*180);
		}

		// ==========================================================================
		// Methode: Grad2Gon(dWkl:double) : double
		// ==========================================================================
		public static double Grad2Gon(double dWkl)
		{
		   // Converts degrees to gon; 90 gives 100.
		   return (dWkl/180*200);
		}

		// ==========================================================================
		// Methode: Gon2MathRad(dWklGon:double) : double
		// ==========================================================================
		public static double Gon2MathRad(double dWklGon)
		{
			double dWklRad;
			// Turns a bearing measured from +Y toward +X into an angle measured from +X toward +Y.
			// It computes 100 − bearing, adds 400 once if that is negative, and converts to
			// radians. Example: bearing 150 gives −50, then 350 gon, about 5.50 rad. The gon value
			// lies in [0, 400) only for bearings in (−300, 500].
			dWklRad = 100.0 - dWklGon;
			if (dWklRad < 0.0)
				dWklRad = dWklRad + 400.0;
			return (aldenorGeo.Gon2Rad(dWklRad));
		}

		// ==========================================================================
		// Methode: RichtWklGon2MathCCGrad(dRiWklGon:double) : double
		// ==========================================================================
		public static double RichtWklGon2MathCCGrad(double dRiWklGon)
		{
			double dWklGon;
			// Does the same axis swap as Gon2MathRad, but in degrees. 500 − bearing adds a full
			// 400 gon so the value stays positive, and one subtraction of 360 brings it into [0,
			// 360) for bearings in (−300, 500]. Example: bearing 50 gives 450 gon, which is 405°,
			// then 45°.
			dWklGon = 500.0 - dRiWklGon;
			dWklGon = aldenorGeo.Gon2Grad(dWklGon);
			if (dWklGon >= 360.0)
				dWklGon = dWklGon - 360.0;
			return (dWklGon);
		}

		// ==========================================================================
		// Methode: RichtWklGon2MathCCRad(dRiWklGon:double) : double
		// ==========================================================================
		public static double RichtWklGon2MathCCRad(double dRiWklGon)
		{
			double dWklGon;
			// Matches RichtWklGon2MathCCGrad up to the last step, which converts the degree result
			// to radians through Grad2Rad.
			dWklGon = 500.0 - dRiWklGon;
			dWklGon = aldenorGeo.Gon2Grad(dWklGon);
			if (dWklGon >= 360.0)
				dWklGon = dWklGon-360.0;
			return (aldenorGeo.Grad2Rad(dWklGon));
		}

		// ==========================================================================
		// Methode: Richtungswinkel(dR:double,dH:double) : double
		//Berechnet den RICHTUNGSWINKEL einer Geraden
		// ==========================================================================
		public static double Richtungswinkel(double dX,double dY)
		{
			// A zero vector has no direction, so 0 is returned; as a result, coincident points
			// yield bearing 0.
			if ((dX==0.0) && (dY==0.0))
				return (0.0);
            // Atan2 takes the X difference first, so the angle is measured from the +Y axis toward
            // +X, then scaled from radians to gon. Examples: (1, 0) gives 100, (0, −1) gives 200,
            // and (−1, 0) gives −100, which is raised to 300.
            double Wkl = Math.Atan2(dX,dY)*aldenorGeo.Rho; 		
			if (Wkl < 0)
				Wkl += 400.0;
			// Adding 400 to a tiny negative angle can round to exactly 400.0; this folds it back
			// to 0 so the result stays in [0, 400).
			if (Wkl>=400.0)
				Wkl = Wkl-400.0;
				
			return (Wkl);
		}

		// ==========================================================================
		// Methode: Richtungswinkel(PktVon:Point3D,PktNach:Point3D) : double
		//Berechnet den RICHTUNGSWINKEL einer Geraden
		// ==========================================================================
		public static double Richtungswinkel(Point3D PktVon,Point3D PktNach)
		{
			// The differences run from PktVon to PktNach, so the bearing points toward PktNach;
			// only X and Y are used.
			double yDiff = PktNach.Y-PktVon.Y;
			double xDiff = PktNach.X-PktVon.X;
			return (aldenorGeo.Richtungswinkel(xDiff,yDiff));
		}

		// ==========================================================================
		// Methode: DiffRichtungswinkel(wkl1:double,wkl2:double) : double
		// berechnet den Winkel zwischen zwei Richtungen (wkl1 - wkl2)
		//Ergebnis [-200.0,200.0] 
		// ==========================================================================
		public static double DiffRichtungswinkel(double wkl1,double wkl2)
		{
			// One correction is enough when both inputs lie in [0, 400). Example: 10 − 390 = −380,
			// plus 400 gives 20; 390 − 10 = 380 gives −20. Exactly ±200 is kept.
			double wkl = wkl1-wkl2;
			if (wkl > 200.0)
				wkl = wkl - 400.0;
			if (wkl < -200.0)
				wkl = wkl + 400.0;
			return (wkl);
		}

		// ==========================================================================
		// Methode: WinkelInIntervall(wkl : double,wkl1:double,wkl2:double) : Integer
		// Test, ob wkl im Intervall [wkl1,wkl2] liegt.
		// ==========================================================================
		public static int WinkelInIntervall(double wkl, double wkl1,double wkl2)
		{
			int ret = 0;
			// Returns 0 when outside, 1 for an ordinary interval, and 2 when the interval wraps
			// past 400 through 0; both ends are inclusive. Example: wkl1 = 350, wkl2 = 50 and wkl
			// = 10 gives 2, while wkl = 100 gives 0.
			if (wkl1 > wkl2)
			{
				if ((wkl1 <= wkl && wkl<=400.0 ) || (0.0<=wkl && wkl<=wkl2))
				ret = 2;
			}
			else
			{
				if (wkl1 <= wkl && wkl <=wkl2)
					ret = 1;
			}
			return (ret);
		}

		// ==========================================================================
		// Methode: PunktZwischenEcken(r0:double,h0 : double,r1:double,h1:double,r2:double,h2:double,r : double,h:double,delta_p_g : double) : bool
		/// <summary>
        //	Annahme: Die Ecken (r1,h1) (r2,h2) (r0,h0) wurden in (0,0),(0,x),(x,o)
        //	movept so gedreht, dass die 2. Ecke in (0,0),(0,x),(x,0) liegt.
		/// </summary>
		/// <param name="r0">Pkt0</param>
		/// <param name="h0">Pkt0</param>
		/// <param name="r1">Pkt1</param>
		/// <param name="h1">Pkt1</param>
		/// <param name="r2">Pkt2</param>
		/// <param name="h2">Pkt2</param>
		/// <param name="r">zu transformierender Punkt</param>
		/// <param name="h">zu transformierender Punkt</param>
		/// <param name="delta_p_g">delta parallel zur Geraden Pkt1-Pkt2 Koordinatenschiebung</param>
		/// <param name="rwkl">zum Drehen wird die Sinnus/Cosinus Funktion benutzt; alternativ Richtungswinkel</param>
		/// <returns></returns>
		// ==========================================================================
		public static bool PunktZwischenEcken(double r0,  double h0,  double r1, double h1,  double r2, double h2,  double r, double h, out double delta_p_g, double rwkl )
		{
			double rr1, rh;

			// rwkl is in gon. Its sine and cosine feed TransH and TransR, which rotate every point
			// by that same angle.
			double sinus = Math.Sin(rwkl/m_dRho);
			double cosinus = Math.Cos(rwkl/m_dRho);
			
			rr1 = aldenorGeo.TransH(r1, h1, sinus, cosinus);
			double rr2 = aldenorGeo.TransH(r2, h2, sinus, cosinus);
			rh = aldenorGeo.TransH(r, h, sinus, cosinus);

			// The test is strict and needs corner 1's rotated h to be below corner 2's; with the
			// corners the other way round it is never true. A point level with either corner
			// counts as outside.
			if ((rr1 < rh) && (rh < rr2))
			{
				// The offset is the difference in rotated r between the tested point and Pkt0;
				// Pkt0 is used only as the origin of this offset.
				delta_p_g	= aldenorGeo.TransR(r, h, sinus, cosinus) - aldenorGeo.TransR(r0, h0, sinus, cosinus);
				return(true);
			}
			else
			{
				delta_p_g	= 0;
				return(false);
			}
		}

		// ==========================================================================
		// Methode: MinAbsDiffWinkel(dWkl1:double,dWkl2:double) : double
		// liefert die geringste absolute Winkeldifferenz zwischen 2 Winkelmaßen, das Ergebnis liegt im Intervall [0;200]
		// ==========================================================================
		public static double MinAbsDiffWinkel(double dWkl1,double dWkl2)
		{
			double dWkl;
			// Inputs in [0, 400) give a result in [0, 200]. Example: 10 and 390 differ by 380, and
			// 400 − 380 = 20.
			dWkl = Math.Abs(dWkl1-dWkl2);
			if (dWkl > 200)
				dWkl = 400-dWkl;
			return (dWkl);
		}
		// ==========================================================================
		// Methode: Brechungswinkel(PktQ : Point3D, Pkt : Point3D, PktNE : Point3D) : Double
		// rechtsweisenden Winkel von PktNE nach PktQ bezogen auf PktAnfangspunkt Z von A nach E
		//ist PktZ und/oder PktE identisch zu Pkt, ist die Berechnung nicht wohldefiniert
		//in diesem Fall wird ein Richtungswinkel von 0.0 benutzt
		// ==========================================================================
		public static double Brechungswinkel(Point3D PktPred, Point3D Pkt, Point3D PktNext)
		{
			double wklz,wklnext;
			double dXDiff,dYDiff;


			// Bearing from the middle point back to the preceding point.
			dXDiff = PktPred.X-Pkt.X;
			dYDiff = PktPred.Y-Pkt.Y;
			wklz = aldenorGeo.Richtungswinkel(dXDiff,dYDiff);

			dXDiff = PktNext.X-Pkt.X;
			dYDiff = PktNext.Y-Pkt.Y;
			wklnext = aldenorGeo.Richtungswinkel(dXDiff,dYDiff);

			// The bearing difference is raised to [0, 400). Example: the preceding point due north
			// of Pkt (bearing 0) and the next due east (bearing 100) give 100; the next due west
			// gives 300.
			double dWklRetour = wklnext-wklz;
			if (dWklRetour < 0.0)
				dWklRetour = dWklRetour+400.0;

			return (dWklRetour);


		}

        // ==========================================================================
        // Methode: Distance2D(dR1 : double, dH1 : double, dR2 : double, dH2 : double) : double
        // ==========================================================================
        public static double Distance2D(double dR1, double dH1, double dR2, double dH2)
		{
			// Euclidean distance in the plane from separate coordinates.
			double dx = dR2-dR1;
			double dy = dH2-dH1;

			return (Math.Sqrt(dx*dx+dy*dy));
		}

		// ==========================================================================
		// Methode: Distance2D( PktVon: Point3D , PktNach: Point3D) : double
		// ==========================================================================
		public static double Distance2D( Point3D PktVon, Point3D PktNach)
		{
			// Same distance from two points' X and Y; Z is ignored.
			double dYdiff = PktNach.Y-PktVon.Y;
			double dXdiff = PktNach.X-PktVon.X;
			return (Math.Sqrt(dXdiff*dXdiff+dYdiff*dYdiff));
		}

		// ==========================================================================
		// Methode: Distance2D(dDeltaX : double, dDeltaY : double) : double
		// ==========================================================================
		public static double Distance2D(double dDeltaX, double dDeltaY)
		{
			return (Math.Sqrt(dDeltaX*dDeltaX+dDeltaY*dDeltaY));
		}

		// ==========================================================================
		// Methode: DIST_2_DXDY(dDeltaX : double, dDeltaY : double) : double
		// ==========================================================================
		public static double DIST_2_DXDY(double dDeltaX, double dDeltaY)
		{
			// Squared distance without the square root, for comparing distances; 3 and 4 give 25.
			return (dDeltaX*dDeltaX+dDeltaY*dDeltaY);
		}
		
		// ==========================================================================
		// Methode: Distance3D( PktVon: Point3D , PktNach: Point3D) : double
		// ==========================================================================
		public static double Distance3D( Point3D PktVon, Point3D PktNach)
		{
			// Full distance including Z, unlike Distance2D.
			double dYdiff = PktNach.Y-PktVon.Y;
			double dXdiff = PktNach.X-PktVon.X;
			double dZdiff = PktNach.Z-PktVon.Z;
			return (Math.Sqrt(dXdiff*dXdiff+dYdiff*dYdiff+dZdiff*dZdiff));
		}

		// ==========================================================================
		// Methode: LotPntLine(Punkt : Point3D,PktVon: Point3D , PktNach : Point3D,bOnlyOnSeg:Boolean) : Point3D
		//Berechne den Lotfußpunkt eines Punktes zu einer Geraden oder Strecke im 3d Raum
		// ==========================================================================
		public static Point3D LotPntLine(Point3D Punkt, Point3D PktVon, Point3D PktNach, bool bOnlyOnSeg)
		{
			// Line3D supplies a base point Pkt0 and direction components dDX, dDY and dDZ; a line
			// flagged bUndef yields null.
			Line3D Line1 = new Line3D(PktVon,PktNach);
			if (Line1.bUndef == true)
				return(null);
			double delX1 = Punkt.X-Line1.Pkt0.X;
			double delY1 = Punkt.Y-Line1.Pkt0.Y;
			double delZ1 = Punkt.Z-Line1.Pkt0.Z;
			// Q3, −Q2 and Q1 are the x, y and z components of the cross product of the direction
			// with the vector from Pkt0 to Punkt.
			double Q1 = Line1.dDX * delY1 - Line1.dDY * delX1;
			double Q2 = Line1.dDX * delZ1 - Line1.dDZ * delX1;
			double Q3 = Line1.dDY * delZ1 - Line1.dDZ * delY1;
			// Crossing again gives (d·v)d − |d|²v, which is added to Punkt below. When the
			// direction has length one, this lands on Pkt0 + (d·v)d, the foot of the
			// perpendicular.
			delX1 = Line1.dDY * Q1 + Line1.dDZ * Q2;
			delY1 = Line1.dDZ * Q3 - Line1.dDX * Q1;
			delZ1 = -Line1.dDX * Q2 - Line1.dDY * Q3;
			Point3D LFP = new Point3D();
			LFP.X =  Punkt.X + delX1;
			LFP.Y =  Punkt.Y + delY1;
			LFP.Z =  Punkt.Z + delZ1;
			// The segment test compares the foot exactly against the endpoints' axis-aligned box,
			// so a foot beyond either end falls outside it and null is returned.
			if (bOnlyOnSeg == true)
			{
				double xmin = Math.Min(PktVon.X,PktNach.X);
				double xmax = Math.Max(PktVon.X,PktNach.X);

				double ymin = Math.Min(PktVon.Y,PktNach.Y);
				double ymax = Math.Max(PktVon.Y,PktNach.Y);

				double zmin = Math.Min(PktVon.Z,PktNach.Z);
				double zmax = Math.Max(PktVon.Z,PktNach.Z);

				if (xmin > LFP.X || LFP.X > xmax || ymin > LFP.Y || LFP.Y > ymax || zmin > LFP.Z || LFP.Z > zmax)
				{
					return(null);
				}
			}
			return (LFP);						

		}

		// ==========================================================================
		// Methode: LotPntLine2D(Punkt : Point3D,PktVon: Point3D , PktNach : Point3D,bOnlyOnSeg:Boolean) : Point3D
		//Berechne den Lotfußpunkt eines Punktes zu einer Geraden oder Strecke im 2d Raum
		// ==========================================================================
		public static Point3D LotPntLine2D(Point3D Punkt,Point3D PktVon,Point3D PktNach, bool bOnlyOnSeg,out bool bOnSegment)
		{
			// Z is removed from both ends, and set to 0 in the result, so the foot is computed in
			// the X-Y plane.
			Point3D P1 = new Point3D(PktVon.X,PktVon.Y,0.0);
			Point3D P2 = new Point3D(PktNach.X,PktNach.Y,0.0);
			Line3D Line1 = new Line3D(P1,P2);
			// This is set before the undefined-line check, so a null return from that check leaves
			// bOnSegment true.
			bOnSegment = true;
			if (Line1.bUndef == true)
				return(null);
			double delX1 = Punkt.X-Line1.Pkt0.X;
			double delY1 = Punkt.Y-Line1.Pkt0.Y;
			// 2D form of the same double cross product: Q1 is the scalar cross of direction and
			// offset. (dDY·Q1, −dDX·Q1) moves Punkt onto the line when the direction has length
			// one.
			double Q1 = Line1.dDX * delY1 - Line1.dDY * delX1;
			delX1 = Line1.dDY * Q1;
			delY1 = - Line1.dDX * Q1;
			Point3D LFP = new Point3D();
			LFP.X =  Punkt.X + delX1;
			LFP.Y =  Punkt.Y + delY1;
			LFP.Z =  0.0;

			// The box test runs whatever bOnlyOnSeg is, so bOnSegment always reports it; null
			// comes back only when the caller asked for feet on the segment.
			double xmin = Math.Min(PktVon.X,PktNach.X);
			double xmax = Math.Max(PktVon.X,PktNach.X);
			double ymin = Math.Min(PktVon.Y,PktNach.Y);
			double ymax = Math.Max(PktVon.Y,PktNach.Y);

			if (xmin > LFP.X || LFP.X > xmax || ymin > LFP.Y || LFP.Y > ymax)
			{
				bOnSegment = false;
			}
			if (bOnlyOnSeg == true && bOnSegment == false)
				return(null);

			return (LFP);						

		}

		public static Point3D LotPntLine2D(Point3D Punkt,Point3D PktVon,Point3D PktNach, bool bOnlyOnSeg)
		{
			// Convenience overload that discards the on-segment flag.
			bool bOnSegment = true;
			return(aldenorGeo.LotPntLine2D(Punkt,PktVon,PktNach,bOnlyOnSeg,out bOnSegment));
		}

		// ==========================================================================
		// Methode: DistPntLine(Punkt : Point3D,PktVon: Point3D , PktNach : Point3D) : double
		//Berechne den Distanz eines Punktes zu einer Geraden bzw. Strecke im 3D Raum.  
		// ==========================================================================
		public static double DistPntLine(Point3D Punkt,Point3D PktVon,Point3D PktNach)
		{
			// Double.MaxValue stands for "no foot on the segment" or an undefined line. A point
			// beyond either end gets this value, not its distance to the nearer endpoint, so in a
			// minimum over segments such a segment never wins.
			Point3D LFP = aldenorGeo.LotPntLine(Punkt,PktVon,PktNach,true);
			if (LFP == null)
				return(Double.MaxValue);
			return(aldenorGeo.Distance3D(Punkt,LFP));
						

		}

		// ==========================================================================
		// Methode: DistPntLine2D(Punkt : Point3D,PktVon: Point3D , PktNach : Point3D) : double
		//Berechne den Distanz eines Punktes zu einer Geraden bzw. Strecke im 2D Raum.  
		// ==========================================================================
		public static double DistPntLine2D(Point3D Punkt,Point3D PktVon,Point3D PktNach)
		{
			
			// Works like DistPntLine, but the foot and the distance are taken in the X-Y plane.
			Point3D LFP = aldenorGeo.LotPntLine2D(Punkt,PktVon,PktNach,true);
			if (LFP == null)
				return(Double.MaxValue);
			return(aldenorGeo.Distance2D(Punkt,LFP));
						

		}

		// ==========================================================================
		// Methode: Rotate(Pkt:double[],dWklRad:double)
		// rotates a point in 2d around origin
		// ==========================================================================
		public static void Rotate(double[] Pkt,double dWklRad)
		{
			// Rotates counterclockwise about the origin by an angle in radians, writing into
			// Pkt[0] and Pkt[1]. Both old values are saved first because each output needs both.
			// Example: (1, 0) rotated by π/2 gives about (0, 1).
			double sin_wkl = Math.Sin(dWklRad);
			double cos_wkl = Math.Cos(dWklRad);
			double dR = Pkt[0];
			double dH = Pkt[1];
			Pkt[0] = dR*cos_wkl-dH*sin_wkl;
			Pkt[1] = dR*sin_wkl+dH*cos_wkl;
		}
		// ==========================================================================
		// Methode: Rotate(Pkt:Point3D,dWklRad:double)
		// rotates a point in 2d around origin
		// ==========================================================================
		public static void Rotate(Point3D Pkt,double dWklRad)
		{
			// Same rotation applied to a Point3D in place; Z is untouched.
			double sin_wkl = Math.Sin(dWklRad);
			double cos_wkl = Math.Cos(dWklRad);
			double dR = Pkt.X;
			double dH = Pkt.Y;
			Pkt.X = dR*cos_wkl-dH*sin_wkl;
			Pkt.Y = dR*sin_wkl+dH*cos_wkl;
		}

		// ==========================================================================
		// Methode: Rotate(Pkt:Point3D,PktRef:Point3D,dWklRad:double)
		// rotates a point around PktRef 
		// ==========================================================================
		public static void Rotate(Point3D Pkt, Point3D PktRef,double dWklRad)
		{
			// Shifts by PktRef, rotates, then shifts back, so the point turns about PktRef; only X
			// and Y change.
			double sin_wkl = Math.Sin(dWklRad);
			double cos_wkl = Math.Cos(dWklRad);
			double dR = Pkt.X - PktRef.X;
			double dH = Pkt.Y - PktRef.Y;
			Pkt.X = dR*cos_wkl-dH*sin_wkl;
			Pkt.Y = dR*sin_wkl+dH*cos_wkl;
			Pkt.X += PktRef.X;
			Pkt.Y += PktRef.Y;
		}

		// ==========================================================================
		// Methode: Side(X1,Y1 X2,Y2 X3,Y3 : double) : double
		// liefert ein Ergebnis(<0,= 0,>0) gemäß der Lage des Punktes X3,Y3 auf der Linie von X1,Y1 nach X2,Y2 relativ zu Nord
		// ==========================================================================
		public static double SIDE(double X1,double Y1, double X2,double Y2, double X3,double Y3)
		{
			// Scalar cross product of (P2 − P1) and (P3 − P1). It is positive when P3 lies left of
			// the line from P1 to P2 (X right, Y up), negative on the right and 0 when collinear.
			// Example: P1 = (0,0), P2 = (0,1), P3 = (−1,0) gives 1.
			return((Y3-Y1)*(X2-X1)-(X3-X1)*(Y2-Y1));
		}

		// ==========================================================================
		// Methode: Cross(x,y,x1,y1,x2,y2 : double) : Integer
		// Diese Funktion bestimmt die Anzahl einer Überkreuzungz in positiver X-Richtung 
		// einer Gerade aus den Linien x1,y1 x2,y2 oder 0 wenn keine Überkreuzung vorliegt
		// ==========================================================================
		public static int Cross(double x,double y,	double x1,double y1, double x2,double y2)
		{
			bool bCross = false;
			// An edge can count only if y lies in the half-open range from its lower end
			// (included) to its upper end (excluded) and x is left of at least one end. The
			// half-open rule counts a shared vertex once for a ray toward +X; horizontal edges
			// never count.
			if (!((y < y1 && y < y2) || (y >= y1 && y >= y2) || (x >=x1 && x >=x2)))
			{
				// If the edge lies entirely right of the point, that is a crossing; otherwise the
				// edge's X at height y is interpolated from its left end and compared. Example:
				// edge (0,0)–(2,2) and point (0.5, 1) give crossing X = 1, so the result is 1.
				if (x < x1 && x < x2)
					bCross = true;
				else if (x1 < x2)
							 bCross = x < x1 + (y - y1)*(x2 - x1)/(y2-y1);
				else
							bCross = x < x2 + (y - y2)*(x1 - x2)/(y1-y2);
			}
			return bCross?1:0;
		}

		// ==========================================================================
		// Methode: Cross(P,P1,P2 : TPoint3D) : Integer
		// Diese Funktion bestimmt die Anzahl einer Überkreuzungz in positiver X-Richtung 
		// einer Gerade aus den Linien Pkt1,Pkt2 oder 0 wenn keine Überkreuzung vorliegt
		// ==========================================================================
		public static int Cross(Point3D P,Point3D P1,Point3D P2)
		{
			return aldenorGeo.Cross(P.X,P.Y,P1.X,P1.Y,P2.X,P2.Y);
		}

		// ==========================================================================
		// Methode: EinfallenStreichen(Koord:Tpoint3D,nPkt:Integer,dEinfallen:Double,dRiEinf:Double,dRiStr:Double) Integer
		// Diese Funktion bestimmt Einfallen und Streichen einer Fläche durch nPkt Punkten
		// ==========================================================================
		public static int EinfallenStreichen(Point3D[] Koord,int nPkt, ref double dEinfallen, ref double dRiEinf,ref double dRiStr)
		{
			int i;
			// MD collects sums of products of (Z, X, Y, 1) over the points, as the packed lower
			// triangle of a 4×4 symmetric matrix: ZZ; XZ, XX; YZ, XY, YY; Z, X, Y, n.
			double[] MD = new double[10];
			double[] A  = new double[3];

				for(i=0;i < 10;i++)
					MD[i] = 0;
				// Only the first nPkt entries of Koord are read; an nPkt of 0 leaves every sum at
				// zero.
				for(i=0;i < nPkt;i++)
				{
					MD[0] += Koord[i].Z*Koord[i].Z;
					MD[1] += Koord[i].X*Koord[i].Z;
					MD[2] += Koord[i].X*Koord[i].X;
					MD[3] += Koord[i].Y*Koord[i].Z;
					MD[4] += Koord[i].X*Koord[i].Y;
					MD[5] += Koord[i].Y*Koord[i].Y;
					MD[6] += Koord[i].Z;
					MD[7] += Koord[i].X;
					MD[8] += Koord[i].Y;
					MD[9] += 1;
				}
				// After a return of 0, MD[6] and MD[7] are used as the two horizontal slopes and
				// MD[8] as the constant of a height function. Any other return takes the fallback
				// branch.
				int ret = CL_aldenorMatrix.INVQAD(MD,3,A);
				if (ret==0)
				{
					double R,H,Y,Z;
					// Dip direction is Atan2(−MD[7], −MD[6]) in gon, the downhill direction of the
					// slopes, raised to [0, 400). Strike is that value plus 100, folded below 400.
					dRiEinf = Math.Atan2(-MD[7],-MD[6])*aldenorGeo.Rho;
					if (dRiEinf<0.0)
						dRiEinf += 400;
					dRiStr = dRiEinf + 100;
					if (dRiStr >= 400.0)
						dRiStr -= 400;

					Y = MD[8];
					R = 100*Math.Cos(dRiEinf/aldenorGeo.Rho);
					H = 100*Math.Sin(dRiEinf/aldenorGeo.Rho);
					Z = MD[6]*R+MD[7]*H+Y;
					// Z − Y is the height change over 100 horizontal units in the dip direction,
					// which works out to −100·√(MD[6]² + MD[7]²). The dip is therefore the
					// arctangent of the slope magnitude, in gon. Example: slopes 0.3 and 0.4 give
					// atan(0.5), about 29.5 gon.
					dEinfallen = Math.Atan(Math.Abs(Z-Y)/100.0)*aldenorGeo.Rho;
					return(ret);
				}
				else
				{
					// Fallback for a nonzero INVQAD result: a level plane with dip direction 0 and
					// strike 100. The return value passes INVQAD's code on.
					dRiEinf = 0;
					dRiStr  = 100;
					dEinfallen = 0;
					return(ret);
				}
		}

		// ===========================================
		//
		// Funktion: 	TransGeo2Iso
		//
		// Beschreibung: 	Koordinatentransformation, Umformung Geografische 
		// Koordinaten in eine Gauß-Krüger Koordinate
		// formuliert von Dr. Schaub, Teubner 1986,
		// Formeln 9-87, 9-97 und 9-98
		//
		//Gauss-Kruegerprojektion zum LGP redudant auch in ALDENORTools
		// ===========================================
		public static void TransGeo2Iso(double CM0,double lgrad,double bgrad,
		double A,double ALPHA,double M0,
		out double dGK_R,out double dGK_H)
		{
			double B ,B0 ,lobs ,NS;
			double N,T,SY,Y1,Y2,Y3,Q,AI ;
			double SB,V2,NQ,GK_R,GK_H;
			double RHO;

			// Local degrees per radian; all angles enter and leave this method in degrees.
			RHO = 57.29577951308232;//57.2958;bis incl Version 0.9.99

			// Derives ellipsoid quantities from the semi-major axis A and flattening ALPHA. B0 is
			// the semi-minor axis and NS the third flattening (A−B0)/(A+B0), with powers N, T and
			// SY. Q is the first eccentricity squared and AI the second eccentricity squared.
			B0 = A*(1-ALPHA);
			NS = (A-B0)/(A+B0);
			Q = ALPHA*(2-ALPHA);
			AI = Q/(1-Q);
			N = NS*NS;
			T = N*NS;
			SY = N*N;

			// Longitude is taken relative to the central meridian CM0, then both angles are
			// converted to radians.
			lobs = lgrad-CM0;
			B = bgrad/RHO;
			lobs /= RHO;

			NQ = Math.Tan(B);
			NQ = NQ*NQ;
			double Psi = Math.Cos(B);
			Psi = Psi*Psi;
			V2 = AI*Psi;

			// V is the prime-vertical radius of curvature, a²/√(a²cos²B + b²sin²B).
			double V = (A*A)/Math.Sqrt(((A*A)*Psi)+((B0*B0)*Math.Sin(B)*Math.Sin(B)));

			// Y1 is the meridian arc length from the equator to latitude B, evaluated as a series
			// in the third flattening.
			Y1 = (1+0.25*N+0.015625*SY)*B;
			Y1 -= 1.5*NS*(1-0.125*N)*Math.Sin(2.0*B);
			Y1 += 0.9375*N*(1-0.25*N)*Math.Sin(4.0*B);
			Y1 -= 0.7291666666666666*T*Math.Sin(6.0*B);
			Y1  = (A/(1+NS))*Y1;

			SB = Y1;

			// Y2 adds the second- and fourth-order longitude terms to the arc length, giving the
			// northing before scaling.
			double X = (V*Math.Tan(B))/2.0;
			double Y = (lobs*lobs)*Psi;
			Y2 = (X*Y);

			X = (((5.0-NQ+9.0*V2)*Y)/12.0);
			Y2 = (Y2*(1.0+X));
			Y2  = Y2+SB;

			// Y3 holds the easting from the central meridian as a series in the longitude
			// difference.
			Y3 =(((lobs*lobs)*Psi)/6.0)*(1.0-NQ+V2+(((lobs*lobs)*Psi)/20.0)*(5.0-18.0*NQ+(NQ*NQ)));
			Y3 = (V*Math.Cos(B))*lobs*(1.0+Y3);

			// Both results are scaled by the central-meridian factor M0.
			GK_H = Y2*M0;
			dGK_H = GK_H;
			Y3=Y3*M0;
			// Adds a false easting of 500000 and a prefix of CM0/3 × 1,000,000. For example, a
			// point on the meridian CM0 = 9 gets 3,500,000.
			GK_R = Y3+500000.0;
			dGK_R = GK_R+CM0/3.0*1000*1000;
		}

		// ===========================================
		//
		// Funktion: 	TransIso2Geo
		//
		// Beschreibung: 	Koordinatentransformation, Umformung Gauß-Krüger
		// Koordinaten in geografische Koordinaten
		// berechnet die geografische Länge und Breite
		// formuliert von Dr. E. Schaub, Teubner, 1986
		// Formeln 9-91, 9-92, 9-93, 9-94
		// ===========================================
		public static void TransIso2Geo(double CM0,
		double gkr_org, double gkh_org, double A,double ALPHA,
		double M0,
		out double lgrad,out double bgrad)
		{
			double gkr,gkh,bgm,lobs,
						 B ,NS,AI;
			double Q,N,T,SY,T1,T2,NQ,V,v2x;
			double c0,c1,Q1,SB ,s,c,V2,V3;
			double L;
			double RHO;

			RHO = 57.29577951308232;//bis incl Version 0999

			gkr = gkr_org;
			gkh = gkh_org;

			// Same ellipsoid quantities as in TransGeo2Iso; here B is the semi-minor axis, not a
			// latitude.
			Q = ALPHA*(2-ALPHA);
			B = A*(1-ALPHA);
			NS = (A-B)/(A+B);
			N = NS*NS;
			T = N*NS;
			SY = N*N;
			AI = Q/(1.0-Q);

			// Undoes TransGeo2Iso's scaling, prefix and false easting in reverse order. Example:
			// easting 3,500,000 with CM0 = 9 and M0 = 1 reduces to 0, a point on the central
			// meridian.
			gkh = gkh/M0;
			gkr -= (CM0/3.0)*(1000*1000);//bis incl Version 0.999
			gkr = (gkr-500000.0)/M0;

			// Computes the rectifying latitude from the northing, then the footpoint latitude bgm
			// by a series in the third flattening.
			Q1 = (1+NS)*gkh/A;
			SB  =  Q1/(1.0+N/4.0+SY/64.0);

			bgm = SB+1.5*NS*(1.0-0.5625*N)*Math.Sin(2.0*SB);
			bgm += N/16.0*(21.0-27.5*N)*Math.Sin(4.0*SB);
			bgm += 1.5729166666666667*T*Math.Sin(6.0*SB);

			s = Math.Sin(bgm);
			c = Math.Cos(bgm);

			V2 = AI*c*c;
			// V is the prime-vertical radius at the footpoint latitude; NQ is the reduced easting
			// divided by V, and v2x is its square.
			V  = A/(Math.Sqrt(1.0-Q*s*s));
			T1 = Math.Tan(bgm);
			T2 = T1*T1;

			V3 = T2*T2;
			NQ = gkr/V;
			v2x = NQ*NQ;
			// Latitude is the footpoint latitude reduced by the easting terms, then converted to
			// degrees.
			L  = bgm-(0.5*T1*v2x)*(1.0+V2-((5.0+3.0*T2+6.0*V2-(6.0*V2*T2))/12.0*v2x));
			bgrad = L*RHO;
			// The longitude difference c0·c1 is in radians; it is converted to degrees and added
			// to CM0.
			c0  = NQ/c;
			c1 = (1.0-v2x/6.0*(1.0+2.0*T2+V2-((5.0+28.0*T2+24.0*V3)/20.0*v2x)));
			L  = c0*c1;
			lobs = L*RHO;
			lgrad = CM0+lobs;
		}

		// ===========================================
		//
		// Funktion: 	ALDENOR_KoordTransformation
		//
		// Beschreibung:	transformiert eine 3-Streifen Lage
		// in die angegebene 2-Streifen Lage
		// ===========================================
		public static void ALDENOR_KoordTransformation(out double dR_neu,out double dH_neu,double dR_alt,double dH_alt,eAldenorTransform eTyp)
		{
			double a,alpha,lgrad,bgrad;
			double CM0_from,CM0_to;
			// The outputs stay 0 for any transform type not handled below.
			double r_neu = 0.0;
			double h_neu = 0.0;

			switch(eTyp)
			{
				case eAldenorTransform.Meridian2To3:
					// Both cases use the same ellipsoid constants and scale 1.0, differing only in
					// the central meridians: 6° with easting prefix 2 and 9° with prefix 3. Each
					// converts to geographic coordinates with TransIso2Geo and back with
					// TransGeo2Iso.
					a = 6377397.155;
					alpha = 0.0033427732134623774;
					CM0_from = 6.0;			//von 2 Streifen
					CM0_to = 9.0;
					aldenorGeo.TransIso2Geo(CM0_from, dR_alt, dH_alt, a,
					alpha, 1.0, out lgrad, out bgrad);
					aldenorGeo.TransGeo2Iso(CM0_to, lgrad, bgrad, a, alpha, 1.0,
					out r_neu, out h_neu);
					break;
				case eAldenorTransform.Meridian3To2:
					a = 6377397.155;
					alpha = 0.0033427732134623774;
					CM0_from = 9.0;			//von 3 Streifen
					CM0_to = 6.0;
					aldenorGeo.TransIso2Geo(CM0_from, dR_alt, dH_alt, a,
					alpha, 1.0, out lgrad, out bgrad);
					aldenorGeo.TransGeo2Iso(CM0_to, lgrad, bgrad, a,
					alpha, 1.0, out r_neu, out h_neu);
					break;
			}
			dR_neu = r_neu;
			dH_neu = h_neu;
		}

		// ==========================================================================
		// Methode: ALDENOR_KoordTransformation(clPkt:Point3D,eTyp:eAldenorTransform) : void
		// ==========================================================================
		public static void ALDENOR_KoordTransformation(Point3D clPkt,eAldenorTransform eTyp)
		{
			double dR_neu,dH_neu;
			// Overwrites X and Y of clPkt in place; Z is kept.
			aldenorGeo.ALDENOR_KoordTransformation(out dR_neu,out dH_neu,clPkt.X,clPkt.Y,eTyp);
			clPkt.X = dR_neu;
			clPkt.Y = dH_neu;
		}
		
		// ==========================================================================
		// Methode: PunktInPolygon(point : Point3D,polygon:Point3D[]) : Boolean
		// testet, ob Punkt im Polygon liegt, Polygon muss nicht geschlossen sein auch 
		// Randpunkte werden als im Polygon definiert
		// ==========================================================================
		public static bool PunktInPolygon(Point3D point, System.Collections.Generic.List<Point3D> polygon)
		{
			//nur zum Test in Geo_main.cs, via XLS muss die Punkteliste übergeben werden
			int i,ii,j;
			int ncross =0;
			double xmin,xmax,ymin,ymax,x;
			int cur = polygon.Count;
			int nPolyPkt = polygon.Count;
			if (polygon.Count < 2)	//mindestens 2 Punkte
				return(false);
			// A last point equal to the first is excluded from nPolyPkt, so the closing edge is
			// not a zero-length duplicate. nPolyPkt is the vertex count used from here on.
			if (polygon[0].X == polygon[cur-1].X && polygon[0].Y == polygon[cur-1].Y)	//geschlossen?
			{
				nPolyPkt--;
			}
			if (nPolyPkt < 2)
				return(false);
			xmin = polygon[0].X;xmax = polygon[0].X;ymin = polygon[0].Y;ymax = polygon[0].Y;

			for(i=1;i < nPolyPkt;i++)//Bereich bestimmen
			{
				xmin = Math.Min(polygon[i].X,xmin);
				xmax = Math.Max(polygon[i].X,xmax);
				ymin = Math.Min(polygon[i].Y,ymin);
				ymax = Math.Max(polygon[i].Y,ymax);
			}
			// Points outside the vertices' bounding box are rejected before any edge work.
			if (point.X < xmin || point.X > xmax || point.Y < ymin || point.Y > ymax)
				return(false);
			for(i=0;i < nPolyPkt; i++)
			{
				if (point.X == polygon[i].X && point.Y == polygon[i].Y)
					return(true);			//Punkt ist im Polygon
			}
			// Counts crossings of a vertical ray from the point toward −Y, with ii from SUCC as
			// each edge's second vertex. Each edge is handled by how its X range relates to
			// point.X.
			for(i=0;i < nPolyPkt;i++)
			{
				ii = CL_aldenorTools.SUCC(i,nPolyPkt);
			   	xmin = Math.Min(polygon[i].X,polygon[ii].X);
			   	xmax = Math.Max(polygon[i].X,polygon[ii].X);
			   	// When the edge strictly spans point.X, its Y is interpolated there: equal means
			   	// the point is on the edge, and below means the ray crosses it. Example: edge
			   	// (0,0)–(4,4) and point (1, 3) give edge Y = 1 < 3, so one crossing.
			   	if (xmin < point.X && point.X < xmax)
			   	{
					x = (polygon[ii].Y-polygon[i].Y)/(polygon[ii].X-polygon[i].X)*(point.X-polygon[i].X)+polygon[i].Y;
					if (x == point.Y)
						return(true);			//Punkt ist im Polygon
					if (x < point.Y)
						ncross += 1;
			   	}
			   	else if (polygon[i].X == point.X && polygon[ii].X == point.X)		//beide Punkte von Seite i-ii auf Geraden X
			   	{
					// For a vertical edge on the point's X, a point within its Y range lies on the
					// boundary.
					ymin = Math.Min(polygon[i].Y,polygon[ii].Y);
					ymax = Math.Max(polygon[i].Y,polygon[ii].Y);

					if (ymin <= point.Y && point.Y <= ymax)
						return(true);			//Punkt ist im Polygon
									
					// With the point above the vertical edge, the run of vertices at this X acts
					// as one touched vertex. k steps back past vertices sharing that X, and a
					// crossing counts only if j and k lie on opposite sides, not when the boundary
					// just touches the ray.
					j = CL_aldenorTools.SUCC(ii,nPolyPkt);
					if (point.Y > ymax && polygon[j].X != polygon[ii].X)
					{
						int k = CL_aldenorTools.PRED(i,nPolyPkt);
						while(polygon[k].X == polygon[ii].X && k != i)
							k = CL_aldenorTools.PRED(k,nPolyPkt);

						if ((polygon[j].X < polygon[ii].X && polygon[ii].X < polygon[k].X))
							ncross += 1;
						if ((polygon[j].X > polygon[ii].X && polygon[ii].X > polygon[k].X))
							ncross += 1;
					}
			   	}
				else if (polygon[ii].X == point.X  && polygon[ii].Y <= point.Y)
				{
					// When the edge's second vertex is on point.X at or below the point, the point
					// itself at that vertex is inside. Otherwise the ray passes through the
					// vertex, and it counts only if neighbours i and l lie on opposite sides.
					// Vertices on point.X are judged here as the end of their incoming edge.
					if (polygon[ii].Y == point.Y)
						return(true);			//Punkt ist im Polygon
					int l = CL_aldenorTools.SUCC(ii,nPolyPkt);
					if (polygon[l].X < polygon[ii].X && polygon[ii].X < polygon[i].X)
						ncross += 1;
					if (polygon[l].X > polygon[ii].X && polygon[ii].X > polygon[i].X)
						ncross += 1;
				}
			}
			// An odd number of crossings means inside.
			return ((ncross%2)==1);
		}

		/// <summary>
		/// Same algorithm over the first nAnzOrg entries of an array, which must hold at least that
		/// many points.
		/// </summary>
		public static bool PunktInPolygon(Point3D point, Point3D[] polygon, int nAnzOrg)
		{
			//nur zum Test in Geo_main.cs, via XLS muss die Punkteliste übergeben werden
			int i,ii,j;
			int ncross =0;
			double xmin,xmax,ymin,ymax,x;
			int nPolyPkt = nAnzOrg;//polygon.Count;
			if (nAnzOrg < 2)	//mindestens 2 Punkte
				return(false);
			if (polygon[0].X == polygon[nAnzOrg-1].X && polygon[0].Y == polygon[nAnzOrg-1].Y)	//geschlossen?
			{
				nPolyPkt--;
			}
			if (nPolyPkt < 2)
				return(false);
			xmin = polygon[0].X;xmax = polygon[0].X;ymin = polygon[0].Y;ymax = polygon[0].Y;

			for(i=1;i < nPolyPkt;i++)//Bereich bestimmen
			{
				xmin = Math.Min(polygon[i].X,xmin);
				xmax = Math.Max(polygon[i].X,xmax);
				ymin = Math.Min(polygon[i].Y,ymin);
				ymax = Math.Max(polygon[i].Y,ymax);
			}
			if (point.X < xmin || point.X > xmax || point.Y < ymin || point.Y > ymax)
				return(false);
			for(i=0;i < nPolyPkt; i++)
			{
				if (point.X == polygon[i].X && point.Y == polygon[i].Y)
					return(true);			//Punkt ist im Polygon
			}
			for(i=0;i < nPolyPkt;i++)
			{
				ii = CL_aldenorTools.SUCC(i,nPolyPkt);
				xmin = Math.Min(polygon[i].X,polygon[ii].X);
				xmax = Math.Max(polygon[i].X,polygon[ii].X);
				if (xmin < point.X && point.X < xmax)
				{
					x = (polygon[ii].Y-polygon[i].Y)/(polygon[ii].X-polygon[i].X)*(point.X-polygon[i].X)+polygon[i].Y;
					if (x == point.Y)
						return(true);			//Punkt ist im Polygon
					if (x < point.Y)
						ncross += 1;
				}
				else if (polygon[i].X == point.X && polygon[ii].X == point.X)		//beide Punkte von Seite i-ii auf Geraden X
				{
					ymin = Math.Min(polygon[i].Y,polygon[ii].Y);
					ymax = Math.Max(polygon[i].Y,polygon[ii].Y);

					if (ymin <= point.Y && point.Y <= ymax)
						return(true);			//Punkt ist im Polygon
									
					j = CL_aldenorTools.SUCC(ii,nPolyPkt);
					if (point.Y > ymax && polygon[j].X != polygon[ii].X)
					{
						int k = CL_aldenorTools.PRED(i,nPolyPkt);
						while(polygon[k].X == polygon[ii].X && k != i)
							k = CL_aldenorTools.PRED(k,nPolyPkt);

						if ((polygon[j].X < polygon[ii].X && polygon[ii].X < polygon[k].X))
							ncross += 1;
						if ((polygon[j].X > polygon[ii].X && polygon[ii].X > polygon[k].X))
							ncross += 1;
					}
				}
				else if (polygon[ii].X == point.X  && polygon[ii].Y <= point.Y)
				{
					if (polygon[ii].Y == point.Y)
						return(true);			//Punkt ist im Polygon
					int l = CL_aldenorTools.SUCC(ii,nPolyPkt);
					if (polygon[l].X < polygon[ii].X && polygon[ii].X < polygon[i].X)
						ncross += 1;
					if (polygon[l].X > polygon[ii].X && polygon[ii].X > polygon[i].X)
						ncross += 1;
				}
			}
			return ((ncross%2)==1);
		}


		// ==========================================================================
		// Methode: Flaecheninhalt(dPktFlae:TArrayPoint3D) : Double
		// berechnet den Flächeninhalt
		// ==========================================================================
		public static double Flaecheninhalt(System.Collections.Generic.List<Point3D> dPktFlae)
		{
			double InHalt=0;
			int n,cur;
			// Fewer than three points, or fewer than three after dropping a closing duplicate,
			// give 0.
			if (dPktFlae.Count < 3)
				return (InHalt);
			cur = dPktFlae.Count;
			n = dPktFlae.Count;
			if (dPktFlae[0].X == dPktFlae[cur-1].X && dPktFlae[0].Y == dPktFlae[cur-1].Y)
			{
				n--;
			}
			if (n > 2)
			{
				for(int i = 0;i < n; i++)
				{
					// j wraps to 0 after the last vertex, closing the ring without a repeated
					// point.
					int j = (i>=(n-1))?0:i+1;
					// Trapezoid form of the shoelace formula, with a signed result: positive for
					// counterclockwise vertices with X right and Y up. Example: (0,0), (1,0),
					// (1,1), (0,1) has only (1−0)(1+1) = 2 at i = 2, halved to 1; the reverse
					// order gives −1.
					InHalt += (dPktFlae[i].X-dPktFlae[j].X)*(dPktFlae[i].Y+dPktFlae[j].Y);
				}
				InHalt = InHalt * 0.5;
				
			}
			return(InHalt);
		}
		/// <summary>
		/// Array overload that uses only the first nAnzPktPoly entries; TeilFlaeche calls it with
		/// four trapezoid corners.
		/// </summary>
		public static double Flaecheninhalt(Point3D[] dPktFlae, int nAnzPktPoly)
		{
			double InHalt=0;
			int n,cur;
			if (nAnzPktPoly < 3)
				return (InHalt);
			cur = nAnzPktPoly;
			n = nAnzPktPoly;
			if (dPktFlae[0].X == dPktFlae[cur-1].X && dPktFlae[0].Y == dPktFlae[cur-1].Y)
			{
				n--;
			}
			if (n > 2)
			{
				for(int i = 0;i < n; i++)
				{
					int j = (i>=(n-1))?0:i+1;
					InHalt += (dPktFlae[i].X-dPktFlae[j].X)*(dPktFlae[i].Y+dPktFlae[j].Y);
				}
				InHalt = InHalt * 0.5;
				
			}
			return(InHalt);
		}
	
		// ==========================================================================
		// Methode: Teilfläche(ras_pkt:Point3D[],poly_pkt:System.Collections.Generic.List<Point3D>) : Double
		// berechnet Teilflaeche eines Polygons mit dem Begrenzungen eines Rasters
		// ==========================================================================
		public static double TeilFlaeche(Point3D[] ras_pkt, System.Collections.Generic.List<Point3D> poly_pkt)
		{
			int i,j,k,ii,n;
			double xmin,xmax,ymin,ymax,x,y,dx,dy,flae;
			
			// Scratch points reused for every edge: strecke holds the clipped edge, and fleck the
			// four corners of the trapezoid whose area is added or subtracted.
			Point3D[] strecke = new Point3D[2];
			Point3D[] fleck = new Point3D[4];
			
			for(ii=0;ii<2;ii++)
			{
				strecke[ii] = new Point3D();
			}
			for(ii=0;ii<4;ii++)
			{
				fleck[ii] = new Point3D();
			}
			flae=0;
			// Bereich bestimmen
			xmin = ras_pkt[0].X;xmax = ras_pkt[0].X;ymin = ras_pkt[0].Y;ymax = ras_pkt[0].Y;

			// The cell is the bounding box of the four ras_pkt corners, so ras_pkt needs four
			// entries.
			for(i=1;i < 4;i++)
			{
				xmin = Math.Min(ras_pkt[i].X,xmin);
				xmax = Math.Max(ras_pkt[i].X,xmax);
				ymin = Math.Min(ras_pkt[i].Y,ymin);
				ymax = Math.Max(ras_pkt[i].Y,ymax);
			}

			// Each edge from vertex i to its successor is clipped to the box. It adds the signed
			// area between itself and ymin, minus the signed area of its part above ymax. Edges
			// with equal X, including a repeated closing point, add nothing.
			for(i=0;i < poly_pkt.Count;i++)
			{
				j = i;
				k = CL_aldenorTools.SUCC(i,poly_pkt.Count);
				if (poly_pkt[j].X != poly_pkt[k].X)
				{
					int l=0;
					int m=1;
					// Endpoints are reordered so j is left of k, while l and m swap so strecke[0]
					// stays at the edge's start and strecke[1] at its end. This ties the
					// trapezoid's orientation, and so its sign, to the edge direction.
					if (poly_pkt[j].X > poly_pkt[k].X)
					{
						ii=j;
						j=k;
						k=ii;
						l=1;;
						m=0;
					}
					double x_min = Math.Min(poly_pkt[j].X,poly_pkt[k].X);
					double x_max = Math.Max(poly_pkt[j].X,poly_pkt[k].X);
					double y_min = Math.Min(poly_pkt[j].Y,poly_pkt[k].Y);
					double y_max = Math.Max(poly_pkt[j].Y,poly_pkt[k].Y);

					// Skips edges wholly left of, right of or below the box. Edges above it still
					// enter, and their two strips net to the band between ymin and ymax under the
					// edge.
					if (x_max >=xmin && x_min <= xmax && y_max >= ymin)
					{
						// Clips the left end to xmin by linear interpolation along the edge;
						// otherwise keeps the vertex.
						if (poly_pkt[j].X <xmin)		//schneide Linie
						{
							strecke[l].X = xmin;
							dx=poly_pkt[k].X-poly_pkt[j].X;
							x=xmin-poly_pkt[j].X;
							dy=poly_pkt[k].Y-poly_pkt[j].Y;
							strecke[l].Y = poly_pkt[j].Y+(dy*x)/dx;
						}
						else
						{
							strecke[l].X = poly_pkt[j].X;
							strecke[l].Y = poly_pkt[j].Y;
						}
					   	// Same clipping for the right end at xmax.
					   	if (poly_pkt[k].X > xmax)
						{
							strecke[m].X = xmax;
							dx=poly_pkt[k].X-poly_pkt[j].X;
							x=xmax-poly_pkt[j].X;
							dy=poly_pkt[k].Y-poly_pkt[j].Y;
							strecke[m].Y = poly_pkt[j].Y+(dy*x)/dx;
						}
					  	else
						{
							strecke[m].X = poly_pkt[k].X;
							strecke[m].Y = poly_pkt[k].Y;
						}
						// A clipped edge lying wholly at or below ymin bounds no area inside the
						// box.
						if (!(strecke[0].Y <= ymin && strecke[1].Y <= ymin))
						{
							// If the edge crosses ymin, its lower end is moved up to ymin along
							// the edge.
							if (strecke[l].Y > ymin && strecke[m].Y < ymin)
							{
								strecke[m].Y = ymin;
								dx=poly_pkt[k].X-poly_pkt[j].X;
								dy=poly_pkt[k].Y-poly_pkt[j].Y;
								y=ymin-poly_pkt[j].Y;
								strecke[m].X = poly_pkt[j].X+(dx*y)/dy;
							}
							if (strecke[m].Y > ymin && strecke[l].Y < ymin)
							{
								strecke[l].Y = ymin;
								dx=poly_pkt[k].X-poly_pkt[j].X;
								dy=poly_pkt[k].Y-poly_pkt[j].Y;
								y=ymin-poly_pkt[j].Y;
								strecke[l].X = poly_pkt[j].X+(dx*y)/dy;
							}
							// The trapezoid runs from the clipped edge straight down to ymin.
							// Flaecheninhalt gives it a positive area when the edge runs toward +X
							// and a negative one toward −X. Example: edge (0,1)→(1,1) with ymin =
							// 0 adds 1.
							fleck[0].X = strecke[0].X;
							fleck[0].Y = strecke[0].Y;
							fleck[1].X = strecke[0].X;
							fleck[1].Y = ymin;
							fleck[2].X = strecke[1].X;
							fleck[2].Y = ymin;
							fleck[3].X = strecke[1].X;
							fleck[3].Y = strecke[1].Y;
							n = 4;
							dx = Flaecheninhalt(fleck,n);
							flae += dx;
							// The edge is then clipped at ymax the same way, keeping its part
							// above ymax.
							if (strecke[l].Y > ymax && strecke[m].Y < ymax)
							{
								strecke[m].Y = ymax;
								dx=poly_pkt[k].X-poly_pkt[j].X;
								dy=poly_pkt[k].Y-poly_pkt[j].Y;
								y=ymax-poly_pkt[j].Y;
								strecke[m].X = poly_pkt[j].X+(dx*y)/dy;
							}
							if (strecke[m].Y > ymax && strecke[l].Y < ymax)
							{
								strecke[l].Y = ymax;
								dx=poly_pkt[k].X-poly_pkt[j].X;
								dy=poly_pkt[k].Y-poly_pkt[j].Y;
								y=ymax-poly_pkt[j].Y;
								strecke[l].X = poly_pkt[j].X+(dx*y)/dy;
							}
							// Area above ymax is removed by subtracting its trapezoid down to
							// ymax; an edge lying wholly below ymax subtracts nothing.
							if (strecke[0].Y >= ymax && strecke[1].Y >= ymax)
							{
								fleck[0].X = strecke[0].X;
								fleck[0].Y = strecke[0].Y;
								fleck[1].X = strecke[0].X;
								fleck[1].Y = ymax;
								fleck[2].X = strecke[1].X;
								fleck[2].Y = ymax;
								fleck[3].X = strecke[1].X;
								fleck[3].Y = strecke[1].Y;
								dx = Flaecheninhalt(fleck,n);
								flae -= dx;
							}
						}
					}
				}
			}
			return(flae);
		}	
		
		// ==========================================================================
		// Methode: AllgGeradengl_2P(r1,h1,r2,h2[,a,b,c]) : boolean
		// Herleitung Geradengleichung
		// y = ax+b
		//x = Rechtswert
		//y = Hochwert
		//allg x*a + y*b + c = 0	
		// ==========================================================================
		public static bool AllgGeradengl_2P(double r1,double h1,double r2,double h2, out double a,out double b,out double c)
		{
			double s_r, s_h, epsilon;
			// Runs with |r2 − r1| up to 1e-10 count as vertical.
			epsilon = 0.0000000001;
			s_r = r2-r1;
			s_h = h2-h1;
			a = 0; b=0; c=0;
			bool ret = false;

			// For a non-vertical line, a is the slope, b = −1 and c the intercept, so a·r − h + c
			// = 0. Example: (0,1) and (2,5) give a = 2 and c = 1.
			if (System.Math.Abs(s_r) > epsilon)
			{
				a=s_h/s_r;
				b=-1;
				c=h1 - r1*a;
				// Returns true when the second point lies left of the first, or, for a vertical
				// line, above it. It returns false otherwise, including for identical points.
				if (s_r < 0)		//Steigung einer Geraden ist immer im Quadranten I/II
					ret = true;
			}
			else				//parallele Geraden zu den Y-Koordinaten
			{
				// Vertical line: −r + r1 = 0.
				a=-1;
				b=0;
				c=r1;
				if (s_h > 0)
					ret = true;
			}
			return(ret);

		}

		// ==========================================================================
		// Methode: Schnittpkt_2AllgGGl(a1,b1,c1,a2,b2,c2[r,h : double]) : Integer
		// ==========================================================================
		public static int Schnittpkt_2AllgGGl(double a1, double b1, double c1, double a2, double b2, double c2 ,ref double r, ref double h )
		{

				/* Determinante*/
			double result;
			// Determinants smaller than 0.001 in absolute value count as parallel; the threshold
			// is absolute, so it depends on the coefficients' scale.
			double epsilon = 0.001;
				result = a1*b2-a2*b1;
				if (Math.Abs(result) < epsilon)
				{
					// Returns 1 only when the determinant is exactly 0 and the constants differ;
					// every other near-parallel case returns −1.
					if (result == 0 && c1 != c2)
						return(1);
					else
					{
						if  (b1==0)
						{
							r = c1;
						}
						else
						{
							h = a1*r+c1;
						}
						return(-1);
					}
				}
				// Cramer's rule for a1·r + b1·h = −c1 and a2·r + b2·h = −c2. Example: lines (2,
				// −1, 1) and (−1, −1, 4) give determinant −3, r = (−4 + 1)/−3 = 1 and h = (−1 −
				// 8)/−3 = 3.
				r=(b1*c2-b2*c1)/result;
				h=(c1*a2-c2*a1)/result;
				return(0);
		}

		// ==========================================================================
		// Methode: TransR(r,h : double,sinus,cosinus : double) : Double 
		// ==========================================================================
		public static double TransR(double r, double h,double sinus, double cosinus)
		{
			// TransR and TransH rotate (r, h) counterclockwise by the angle whose sine and cosine
			// are passed; PunktZwischenEcken rotates with them. Example: sinus = 1 and cosinus = 0
			// map (1, 0) to (0, 1).
			return (r*cosinus-h*sinus);
		}

		// ==========================================================================
		// Methode: TransH(r,h : double,sinus,cosinus : double) : Double 
		// ==========================================================================
		public  static double TransH(double r, double h,double sinus, double cosinus)
		{
			return (r*sinus+h*cosinus);
		}

		// ==========================================================================
		// Methode: TransZR(r,h : double,sinus,cosinus : double) : Double 
		// ==========================================================================
		public static double TransZR(double r, double h,double sinus, double cosinus)
		{
			// TransZR and TransZH apply the inverse rotation, so passing them TransR's and
			// TransH's results returns the original point. Example: (0, 1) with sinus = 1 and
			// cosinus = 0 gives back (1, 0).
			return (r*cosinus+h*sinus);
		}

		// ==========================================================================
		// Methode: TransZH(r,h : double,sinus,cosinus : double) : Double 
		// ==========================================================================
		public static double TransZH(double r, double h,double sinus, double cosinus)
		{
			return (h*cosinus-r*sinus);
		}
	}
}
