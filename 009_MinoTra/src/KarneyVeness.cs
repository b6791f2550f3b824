/*
 * Converts between WGS84 geographic coordinates and UTM grid coordinates with sixth-order Krüger
 * series in the third flattening n. The ellipsoid constants, both coefficient tables and the
 * rectifying radius are static fields shared by the two directions. LatLon.ToUtm picks the zone,
 * with the Norway and Svalbard exceptions, and turns latitude into conformal latitude. It then
 * applies the α series and adds the false easting, plus the false northing when the northing is
 * negative. Utm.ToLatLon removes those offsets, reverses the projection with the β series and a
 * Newton iteration, and builds a validated LatLon. Both directions also compute meridian
 * convergence and point scale factor and return them rounded with the coordinates.
 */
using System;

namespace MinoTra {
	public class KarneyVeness {
		private static double falseEasting = 500000.0;
		private static double falseNorthing = 10000000.0;
		/// <summary>
		/// WGS84 semi-major axis a in metres, flattening f, and the UTM scale factor k0 that
		/// applies on the central meridian; e, n and A below are all derived from a and f.
		/// </summary>
		private static double a = 6.378137E+6, b = 6.356752314245E+6, f = 0.0033528106647474805, k0 = .9996;
		/// <summary>
		/// First eccentricity from e² = f(2−f); with f ≈ 1/298.257 this gives e ≈ 0.0818.
		/// </summary>
		private static double e = Math.Sqrt(f * (2 - f));
		/// <summary>
		/// Third flattening n = f/(2−f) ≈ 0.00168; its powers up to n⁶ build every series
		/// coefficient and A.
		/// </summary>
		private static double n = f / (2 - f);
		private static double n2 = n * n, n3 = n * n2, n4 = n * n3, n5 = n * n4, n6 = n * n5;
		/// <summary>
		/// Inverse-series coefficients used by ToLatLon; slot 0 is a placeholder so the loops can
		/// run j = 1..6 and use 2j directly as the harmonic multiplier.
		/// </summary>
		private static double[] β = { 0,        (0.5 * n) - (2.0 / 3.0 * n2) + (37.0 / 96.0 * n3) - (1.0 / 360.0 * n4) - (81.0 / 512.0 * n5) + (96199.0 / 604800.0 * n6),
			(1.0 / 48.0) * n2 + (1.0 / 15.0) * n3 - (437.0 / 1440.0) * n4 + (46.0 / 105.0) * n5 - (1118711.0 / 3870720) * n6,
		(17.0 / 480.0) * n3 - (37.0 / 840.0) * n4 - (209.0 / 4480.0) * n5 + (5569.0 / 90720.0) * n6,
		(4397.0 / 161280.0) * n4 - (11.0 / 504.0) * n5 - (830251.0 / 7257600) * n6,
		(4583.0 / 161280.0) * n5 - (108847.0 / 3991680.0) * n6,
		(20648693.0 / 638668800.0) * n6
		};
		/// <summary>
		/// Forward-series coefficients used by ToUtm, with the same layout and placeholder slot 0.
		/// </summary>
		private static double[] α = { 0,        (0.5 * n) - (2.0 / 3.0 * n2) + (5.0 / 16.0 * n3) + (41.0 / 180.0 * n4) - (127.0 / 288.0 * n5) + (7891.0 / 37800.0 * n6),
			(13.0 / 48.0) * n2 - (3.0 / 5.0) * n3 + (557.0 / 1440.0) * n4 + (281.0 / 630.0) * n5 - (1983433.0 / 1935360.0) * n6,
		(61.0 / 240.0) * n3 - (103.0 / 140.0) * n4 + (15061.0 / 26880.0) * n5 + (167603.0 / 181440.0) * n6,
		(49561.0 / 161280.0) * n4 - (179.0 / 168.0) * n5 + (6601661.0 / 7257600.0) * n6,
		(34729.0 / 80640.0) * n5 - (3418889.0 / 1995840.0) * n6,
		(212378941.0 / 319334400.0) * n6
		};
		/// <summary>
		/// Rectifying radius a/(1+n)·(1 + n²/4 + n⁴/64 + n⁶/256), about 6,367,449 m for WGS84; k0·A
		/// converts the dimensionless series values to metres.
		/// </summary>
		private static double A = a / (1 + n) * (1 + (1.0 / 4.0) * n2 + (1.0 / 64.0) * n4 + (1.0 / 256.0) * n6);

		public KarneyVeness() { }

		public Utm UTM { get; set; }
		internal LatLon LATLON { get; set; }

		private static double ConvertToRadians(double angle) {
			return (Math.PI / 180) * (angle);
		}

		private static double ConvertToDegrees(double angle) {
			return (180 / Math.PI) * (angle);
		}

		/// <summary>
		/// Hyperbolic arctan
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		private static double ATanh(double x) {
			// Uses ½·ln((1+x)/(1−x)), which is finite only for |x| < 1; callers pass e·sinφ, which
			// stays below e.
			return (Math.Log(1 + (x)) - Math.Log(1 - (x))) / 2.0;
		}

		///<summary>
		///inverse of the sinh function
		///</summary>
		private static double ASinh(double x) {
			// Uses ln(x + √(x²+1)), which is defined for every real x.
			return Math.Log(x + Math.Sqrt(x * x + 1));
		}
		
		/// <summary>
		/// Returns only the zone number, with the same band exceptions as LatLon.ToUtm. Example:
		/// longitude 5 and latitude 60 start at zone floor(185/6)+1 = 31 with band 'V', then move
		/// to zone 32 because the longitude is at least 3.
		/// </summary>
		public static int GetZoneKV(double latitude, double longitude) {
			int zoneNumber = (int)Math.Floor((longitude + 180) / 6) + 1;
			double centralMeridian = ConvertToRadians((zoneNumber - 1) * 6 - 180 + 3);
			// Each band letter covers 8°, indexed by floor(lat/8+10): −80 maps to 'C', 60 maps to
			// index 17 'V', and 72 to 84 map to the two trailing 'X' entries. Latitudes below −80
			// or from 88 up index outside the string and throw IndexOutOfRangeException.
			char letter = "CDEFGHJKLMNPQRSTUVWXX"[(int)Math.Floor(latitude / 8 + 10)];
			if (zoneNumber == 31 && letter == 'V' && longitude >= 3.0d) {
				zoneNumber++;
				centralMeridian += ConvertToRadians(6);
			}
			// In band X, zones 32, 34 and 36 are not used: each point moves to the western or
			// eastern neighbour depending on the split longitude 9°, 21° or 33°.
			if (zoneNumber == 32 && letter == 'X' && longitude < 9) {
				zoneNumber--;
				centralMeridian -= ConvertToRadians(6);
			}
			if (zoneNumber == 32 && letter == 'X' && longitude >= 9) {
				zoneNumber++;
				centralMeridian += ConvertToRadians(6);
			}
			if (zoneNumber == 34 && letter == 'X' && longitude < 21) {
				zoneNumber--;
				centralMeridian -= ConvertToRadians(6);
			}
			if (zoneNumber == 34 && letter == 'X' && longitude >= 21) {
				zoneNumber++;
				centralMeridian += ConvertToRadians(6);
			}
			if (zoneNumber == 36 && letter == 'X' && longitude < 33) {
				zoneNumber--;
				centralMeridian -= ConvertToRadians(6);
			}
			if (zoneNumber == 36 && letter == 'X' && longitude >= 33) {
				zoneNumber++;
				centralMeridian += ConvertToRadians(6);
			}
			return zoneNumber;
		}
        
		/// <summary>
		/// UTM coordinate together with the convergence and scale that ToUtm computed; ToLatLon
		/// reads only Zone, Hemisphere, Easting, Northing and Datum.
		/// </summary>
		public class Utm {
			public int Zone { get; set; }
			public eHemisphere Hemisphere { get; set; }
			public double Easting { get; set; }
			public double Northing { get; set; }
			public eDatum Datum { get; set; }
			public double Scale { get; set; }
			public double Convergence { get; set; }

			/// <summary>
			/// Convergence comes before scale in the parameter list, which is the order ToUtm
			/// passes them.
			/// </summary>
			public Utm(int zone, eHemisphere hemisphere, double easting, double northing, eDatum datum, double convergence, double scale) {
				Zone = zone;
				Hemisphere = hemisphere;
				Easting = easting;
				Northing = northing;
				Datum = datum;
				Scale = scale;
				Convergence = convergence;
			}

			/// <summary>
			/// Converts the UTM values to LatLon (Latitude, Longitude) values
			/// </summary>
			/// <returns>An eLLpoint instance containing the Latitude, Longitude values of the UTM coordinate pair</returns>
			internal LatLon ToLatLon() {
				int zoneNumber = Zone;
				eHemisphere hemisphere = Hemisphere;
				double xx = Easting;
				double yy = Northing;
				#region test for errors
				if (double.IsNaN(xx)) {
					throw new Exception("Easting is not a number!");
				}

				if (double.IsNaN(yy)) {
					throw new Exception("Northing is not a number!");
				}
				#endregion
				// Removing the 500 km false easting leaves the signed distance from the central
				// meridian.
				double xCoord = xx - falseEasting;

				// Only the south hemisphere subtracts the 10,000 km false northing; ToUtm adds it
				// exactly when a northing comes out negative.
				yy = ((hemisphere == eHemisphere.south) ? (yy - falseNorthing) : yy);

				// Both offsets are scaled by k0·A to dimensionless values. Here xi comes from the
				// easting and eta from the northing, and the loops below use them in those roles.
				double xi = (xCoord) / (k0 * A);
				double eta = (yy) / (k0 * A);
				double xip = eta;

				// Subtracting the six β harmonics from the northing term gives xip, the conformal
				// value that drives latitude.
				for (int j = 1; j <= 6; j++) {
					xip = xip - β[j] * Math.Sin(2 * j * eta) * Math.Cosh(2 * j * xi);
				}

				double etap = xi;

				for (int j = 1; j <= 6; j++) {
					etap = etap - β[j] * Math.Cos(2 * j * eta) * Math.Sinh(2 * j * xi);
				}

				double sinhEtap = Math.Sinh(etap);
				double sinXip = Math.Sin(xip);
				double cosXip = Math.Cos(xip);
				// taup is the tangent of conformal latitude, computed as sin xip / √(sinh²etap +
				// cos²xip).
				double taup = sinXip / Math.Sqrt(sinhEtap * sinhEtap + cosXip * cosXip);

				double tau = taup;
				double taupa;
				double deltaTau;

				// Newton iteration for tau = tanφ, starting from taup. Each pass maps tau to its
				// conformal tangent taupa, then corrects tau by the mismatch with taup scaled by
				// the derivative factor. The loop stops once a step is no larger than 1e-12.
				do {
					double sigma = Math.Sinh(e * ATanh(e * tau / Math.Sqrt(1 + tau * tau)));
					taupa = tau * Math.Sqrt(1 + sigma * sigma) - sigma * Math.Sqrt(1 + tau * tau);
					deltaTau = (taup - taupa) / Math.Sqrt(1 + taupa * taupa) * (1 + (1 - e * e) * tau * tau) / ((1 - e * e) * Math.Sqrt(1 + tau * tau));
					tau = tau + deltaTau;
				} while (Math.Abs(deltaTau) > 1e-12);

				double φPart1 = tau;
				// atan of tanφ gives latitude in radians within ±π/2.
				double latRad = Math.Atan(φPart1);

				// This longitude is relative to the central meridian; lambda0 is added further
				// down.
				double lamdaRad = Math.Atan2(sinhEtap, cosXip);
				double kPart1 = 1;
				// kPart1 and kPart2 are the real and imaginary parts of the β series derivative;
				// their angle gives gamma and their magnitude divides the scale.
				for (int j = 1; j <= 6; j++) {
					kPart1 = kPart1 - 2 * j * β[j] * Math.Cos(2 * j * eta) * Math.Cosh(2 * j * xi);
				}

				double kPart2 = 0;
				for (int j = 1; j <= 6; j++) {
					kPart2 = kPart2 + 2 * j * β[j] * Math.Sin(2 * j * eta) * Math.Sinh(2 * j * xi);
				}
				// υ is the convergence from the conformal coordinates alone; adding gamma gives
				// the meridian convergence in radians.
				double υ = Math.Atan(Math.Tan(xip) * Math.Tanh(etap));

				double gamma = Math.Atan2(kPart2, kPart1);

				double convergence = υ + gamma;
				double sinBeta = Math.Sin(latRad);
				// Point scale factor k0·√(1−e²sin²φ)·√(1+tan²φ)·√(sinh²etap+cos²xip)·A/a divided
				// by the magnitude of the series derivative.
				double deltaPart1 = Math.Sqrt(1 - e * e * sinBeta * sinBeta) * Math.Sqrt(1 + φPart1 * φPart1) * Math.Sqrt(sinhEtap * sinhEtap + cosXip * cosXip);
				double deltaPart2 = A / a / Math.Sqrt(kPart1 * kPart1 + kPart2 * kPart2);
				double delta = k0 * deltaPart1 * deltaPart2;

				// Central meridian of the zone; for example, zone 31 gives 30·6 − 180 + 3 = 3°.
				double zcm = (zoneNumber - 1) * 6 - 180 + 3;
				double lambda0 = ConvertToRadians(zcm);
				lamdaRad = lamdaRad + lambda0;

				// rounding
				double latitude = Math.Round(ConvertToDegrees(latRad), 11);
				// Longitude is rounded to 11 decimals of a degree, roughly a micrometre on the
				// ground; convergence is rounded to 9 decimals and scale to 12.
				double longitude = Math.Round(ConvertToDegrees(lamdaRad), 11);
				double convergence1 = Math.Round(ConvertToDegrees(convergence), 9);
				double scale = Math.Round(delta, 12);

				// The constructor rejects NaN and latitudes outside −80..84, so an inversion that
				// lands outside that band throws here.
				LatLon latLon = new LatLon(latitude, longitude, Datum);
				latLon.Convergence = convergence1;
				latLon.Scale = scale;

				return latLon;
			}
		}

		/// <summary>
		/// Geographic coordinate in degrees, validated on construction; ToUtm also writes the
		/// computed convergence and scale back onto the instance.
		/// </summary>
		internal class LatLon {
			public double Latitude { get; set; }
			public double Longitude { get; set; }
			public eDatum Datum { get; set; }
			public double Convergence { get; set; }
			public double Scale { get; set; }


			public LatLon(double lat, double lon, eDatum datum) {
				#region test for errors
				if (double.IsNaN(lat)) {
					throw new Exception("Latitude is not a number!");
				}

				if (double.IsNaN(lon)) {
					throw new Exception("Longitude is not a number!");
				}

				// Only latitudes from −80 to 84 inclusive are accepted.
				if (lat < -80 || lat > 84) {
					throw new Exception("Latitude out of range!");
				}
				#endregion
				Latitude = lat;
				Longitude = lon;
				Datum = eDatum.WGS84;
			}

			/// <summary>
			/// Converts a LatLon (Latitude, Longitude) value to UTM (Easting, Northing) value
			/// </summary>
			/// <returns>An eUTMpoint containing the Easting, Northing of the latlon pair coordinate</returns>
			public Utm ToUtm() {
				double longi = Longitude;

				// Zones are 6° strips counted from −180°; for example, longitude −74 gives
				// floor(106/6)+1 = 18.
				int zoneNumber = (int)Math.Floor((longi + 180) / 6) + 1;

				double centralMeridian = ConvertToRadians((zoneNumber - 1) * 6 - 180 + 3);

				// special zone for Norway
				char letter = "CDEFGHJKLMNPQRSTUVWXX"[(int)Math.Floor(Latitude / 8 + 10)];

				// These exceptions use the band letter computed just above; GetZoneKV shows how
				// latitude maps to that letter.
				if (zoneNumber == 31 && letter == 'V' && longi >= 3.0d) {
					zoneNumber++;
					centralMeridian += ConvertToRadians(6);
				}

				if (zoneNumber == 32 && letter == 'X' && longi < 9) {
					zoneNumber--;
					centralMeridian -= ConvertToRadians(6);
				}

				if (zoneNumber == 32 && letter == 'X' && longi >= 9) {
					zoneNumber++;
					centralMeridian += ConvertToRadians(6);
				}

				if (zoneNumber == 34 && letter == 'X' && longi < 21) {
					zoneNumber--;
					centralMeridian -= ConvertToRadians(6);
				}

				if (zoneNumber == 34 && letter == 'X' && longi >= 21) {
					zoneNumber++;
					centralMeridian += ConvertToRadians(6);
				}

				if (zoneNumber == 36 && letter == 'X' && longi < 33) {
					zoneNumber--;
					centralMeridian -= ConvertToRadians(6);
				}

				if (zoneNumber == 36 && letter == 'X' && longi >= 33) {
					zoneNumber++;
					centralMeridian += ConvertToRadians(6);
				}

				double latRad = ConvertToRadians(Latitude);
				// The zone shifts above also move centralMeridian, so lambda is measured from the
				// meridian of the zone that is reported.
				double lambda = ConvertToRadians(Longitude) - centralMeridian;
				double cosLambda = Math.Cos(lambda);
				double sinLambda = Math.Sin(lambda);
				double tanLambda = Math.Tan(lambda);
				double tanBeta = Math.Tan(latRad);
				// sigma and tauP turn tanφ into the tangent of conformal latitude, with
				// ATanh(e·sinφ) supplying the eccentricity correction.
				double sigma = Math.Sinh(e * ATanh(e * tanBeta / Math.Sqrt(1 + tanBeta * tanBeta)));
				double tauP = tanBeta * Math.Sqrt(1 + sigma * sigma) - sigma * Math.Sqrt(1 + tanBeta * tanBeta);
				// xiP and etaP are transverse Mercator coordinates on the conformal sphere, before
				// the α series refines them.
				double xiP = Math.Atan2(tauP, cosLambda);
				double etaP = ASinh(sinLambda / Math.Sqrt(tauP * tauP + cosLambda * cosLambda));
				double xi = xiP;

				// Adds six α harmonics; xi becomes the northing and eta the easting after scaling
				// by k0·A.
				for (int j = 1; j <= 6; j++) {
					xi = xi + α[j] * Math.Sin(2 * j * xiP) * Math.Cosh(2 * j * etaP);
				}
				double eta = etaP;
				for (int j = 1; j <= 6; j++) {
					eta = eta + α[j] * Math.Cos(2 * j * xiP) * Math.Sinh(2 * j * etaP);
				}

				// Example: at latitude 0 on the central meridian, tauP, xiP and etaP are all 0, so
				// every harmonic term vanishes and easting and northing are 0 before the offsets.
				double easting = k0 * A * eta;
				double northing = k0 * A * xi;

				double kPart1 = 1;
				for (int j = 1; j <= 6; j++) {
					kPart1 = kPart1 + 2 * j * α[j] * Math.Cos(2 * j * xiP) * Math.Cosh(2 * j * etaP);
				}
				double kPart2 = 0;
				for (int j = 1; j <= 6; j++) {
					kPart2 = kPart2 + 2 * j * α[j] * Math.Sin(2 * j * xiP) * Math.Sinh(2 * j * etaP);
				}

				double υ = Math.Atan(tauP / Math.Sqrt(1 + tauP * tauP) * tanLambda);

				double gamma = Math.Atan2(kPart2, kPart1);

				double convergence = υ + gamma;

				double sinPhi = Math.Sin(latRad);
				double deltaPart1 = Math.Sqrt(1 - e * e * sinPhi * sinPhi) * Math.Sqrt(1 + tanBeta * tanBeta) / Math.Sqrt(tauP * tauP + cosLambda * cosLambda);
				double deltaPart2 = A / a * Math.Sqrt(kPart1 * kPart1 + kPart2 * kPart2);
				double delta = k0 * deltaPart1 * deltaPart2;

				easting = easting + falseEasting;

				// Negative northings arise only south of the equator and get the 10,000 km false
				// northing; the hemisphere is set separately from the sign of Latitude.
				if (northing < 0) {
					northing = northing + falseNorthing;
				}

				// rounding
				easting = Math.Round(easting, 6);
				// Easting and northing are rounded to 6 decimals, which is micrometres.
				northing = Math.Round(northing, 6);
				double convergence1 = Math.Round(ConvertToDegrees(convergence), 9);
				double scale = Math.Round(delta, 12);
				// Casts 0 to eHemisphere for latitude ≥ 0 and 1 otherwise.
				eHemisphere hemisphere = (eHemisphere)((Latitude >= 0) ? 0 : 1);
				// Stores the rounded scale and convergence on this LatLon as well, so calling
				// ToUtm changes the instance.
				Scale = scale;
				Convergence = convergence1;

				return new Utm(zoneNumber, hemisphere, easting, northing, Datum, convergence1, scale);
			}

		}
	}
}
