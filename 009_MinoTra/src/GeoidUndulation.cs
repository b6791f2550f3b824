using System;

namespace MinoTra
{
    public class TransPoint3D
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
    }

    /// <summary>
    /// Geometry of the 7-parameter path: WGS84/GRS80 positions to Cartesian coordinates, Cartesian
    /// coordinates on the Gauss-Krüger ellipsoid (Bessel 1841) back to latitude/longitude, and the
    /// Gauss-Krüger projection on that ellipsoid. Angles in degrees.
    /// </summary>
    public static class GeoidUndulation
    {
        private const double RHO = 180.0 / Math.PI;
        private const double a80 = 6378137.0, e2_80 = 0.00669438002290;           // GRS80
        private const double aGK = 6377397.155, bGK = 6356078.962818;             // Bessel 1841
        private static readonly double e2GK = (aGK * aGK - bGK * bGK) / (aGK * aGK);

        /// <summary>
        /// Latitude, longitude and ellipsoidal height on GRS80 to Cartesian X, Y, Z.
        /// </summary>
        public static TransPoint3D BLH2XYZ(double lat, double lon, double h)
        {
            double B = lat / RHO, L = lon / RHO;
            double N = a80 / Math.Sqrt(1 - e2_80 * Math.Pow(Math.Sin(B), 2));
            return new TransPoint3D
            {
                X = (N + h) * Math.Cos(B) * Math.Cos(L),
                Y = (N + h) * Math.Cos(B) * Math.Sin(L),
                Z = (N * (1 - e2_80) + h) * Math.Sin(B)
            };
        }

        /// <summary>
        /// Cartesian X, Y, Z to X = latitude, Y = longitude, Z = ellipsoidal height on the Bessel
        /// ellipsoid.
        /// </summary>
        public static TransPoint3D XYZ2BLH(double X, double Y, double Z)
        {
            double p = Math.Sqrt(X * X + Y * Y);
            double B = Math.Atan2(Z, p * (1 - e2GK));
            double h = 0;
            for (int i = 0; i < 10; i++)
            {
                double N = aGK / Math.Sqrt(1 - e2GK * Math.Pow(Math.Sin(B), 2));
                h = p / Math.Cos(B) - N;
                B = Math.Atan2(Z, p * (1 - e2GK * N / (N + h)));
            }
            return new TransPoint3D { X = B * RHO, Y = Math.Atan2(Y, X) * RHO, Z = h };
        }

        /// <summary>
        /// Gauss-Krüger coordinates of longitude L and latitude B on the Bessel ellipsoid, central
        /// meridian r (degrees, scale 1 there). X = Rechtswert with the strip number r/3 in front of
        /// 500 000 m, Y = Hochwert; m receives the point scale.
        /// </summary>
        public static PointDouble Konforme_Koordinaten_LB2GK_oe(double L, double B, double r, ref double m)
        {
            double b = B / RHO, l = (L - r) / RHO;
            double ep2 = e2GK / (1 - e2GK);
            double c = aGK / Math.Sqrt(1 - e2GK);
            double cosB = Math.Cos(b), t = Math.Tan(b);
            double eta2 = ep2 * cosB * cosB;
            double N = c / Math.Sqrt(1 + eta2);

            double E0 = c * (1 - 0.75 * ep2 + 0.703125 * Math.Pow(ep2, 2) - 0.68359375 * Math.Pow(ep2, 3) + 0.67291259765625 * Math.Pow(ep2, 4));
            double E2 = c * (-0.375 * ep2 + 0.46875 * Math.Pow(ep2, 2) - 0.5126953125 * Math.Pow(ep2, 3) + 0.538330078125 * Math.Pow(ep2, 4));
            double E4 = c * (0.05859375 * Math.Pow(ep2, 2) - 0.1025390625 * Math.Pow(ep2, 3) + 0.13458251953125 * Math.Pow(ep2, 4));
            double E6 = c * (-0.011393229166666666 * Math.Pow(ep2, 3) + 0.025634765625 * Math.Pow(ep2, 4));
            double G = E0 * b + E2 * Math.Sin(2 * b) + E4 * Math.Sin(4 * b) + E6 * Math.Sin(6 * b);

            double hoch = G
                + N * t * Math.Pow(cosB, 2) * l * l / 2
                + N * t * Math.Pow(cosB, 4) * (5 - t * t + 9 * eta2 + 4 * eta2 * eta2) * Math.Pow(l, 4) / 24
                + N * t * Math.Pow(cosB, 6) * (61 - 58 * t * t + Math.Pow(t, 4)) * Math.Pow(l, 6) / 720;
            double rechts = N * cosB * l
                + N * Math.Pow(cosB, 3) * (1 - t * t + eta2) * Math.Pow(l, 3) / 6
                + N * Math.Pow(cosB, 5) * (5 - 18 * t * t + Math.Pow(t, 4) + eta2 * (14 - 58 * t * t)) * Math.Pow(l, 5) / 120;

            m = 1 + Math.Pow(cosB, 2) * (1 + eta2) * l * l / 2
                + Math.Pow(cosB, 4) * (5 - 4 * t * t) * Math.Pow(l, 4) / 24;
            return new PointDouble { X = r / 3 * 1000000 + 500000 + rechts, Y = hoch };
        }
    }
}
