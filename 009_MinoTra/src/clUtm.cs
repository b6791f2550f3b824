/*
 * Projects WGS84 latitude and longitude onto a transverse Mercator grid and turns the result into
 * a local point. InitProjection must run first. It stores the projection constants and
 * meridian-arc coefficients in static fields shared by every instance, and keeps the clGlobal that
 * supplies the transformation table and vertical translation. ConvertToLocal passes degrees to
 * lbh2utm2, which converts them to radians and calls KonformeKoordinaten for the series expansion.
 */
using System;

namespace MinoTra
{
    public class clUtm
    {
        private clGlobal Global;
        private static readonly double RHO = 57.29577951308232;     // 180/PI
        /// <summary>
        /// Static, so calling InitProjection on any instance changes the projection for all of
        /// them.
        /// </summary>
        private static double cL0, ce2, cA, cm0, cc, cE0, cE2, cE4, cE6;

        public void InitProjection(double L0, double e2, double A, double m0, clGlobal _Global)
        {
            cL0 = L0; 
            ce2 = e2; 
            cA = A;
            cm0 = m0;
            // cc is the polar radius of curvature a/√(1−e²), and c1Pe2 is the second eccentricity
            // squared; cE0 to cE6 are the meridian arc series coefficients evaluated in
            // Meridianbogenlaenge2.
            cc = A / Math.Sqrt(1.0 - e2);
            double c1Pe2 = e2 / (1.0 - e2);

            double ci2 = Math.Sqrt(c1Pe2);
            double ci4 = Math.Pow(c1Pe2, 2);
            double ci6 = Math.Pow(c1Pe2, 3);
            double ci8 = Math.Pow(c1Pe2, 4);
            cE0 = cc * (1.0 - 0.75 * c1Pe2 + 0.703125 * ci4 - 0.68359375 * ci6 + 0.67291259765625 * ci8);
            cE2 = cc * (-0.375 * Math.Pow(ci2, 2) + 0.46875 * ci4 - 0.5126953125 * ci6 + 0.538330078125 * ci8);
            cE4 = cc * (0.05859375 * ci4 - 0.1025390625 * ci6 + 0.13458251953125 * ci8);
            cE6 = cc * (-0.011393229166666666 * ci6 + 0.025634765625 * ci8);
            Global = _Global;
        }


        private PointDouble KonformeKoordinaten(double L, double B, double L0, double E_2,
                          double a, double m0, ref double m, bool recalculateMassstab, ref double merconv)
        {
            double nenner = Math.Sqrt(1.0 - E_2);
            double cosB = Math.Cos(B);
            double tanB = Math.Tan(B);
            double majorHalbachserRadius = a / nenner;
            // E_22 is the second eccentricity squared times cos²B, and qDach is the prime vertical
            // radius cc/√(1+E_22); the N terms form the transverse Mercator series in powers of
            // the longitude difference.
            double E_22 = E_2 / (1.0 - E_2) * Math.Pow(cosB, 2);
            double qDach = majorHalbachserRadius / Math.Sqrt(1.0 + E_22);

            double Nlq = m0 * qDach * cosB;
            double Nl3q = (m0 / 6.0) * qDach * Math.Pow(cosB, 3) * (1.0 - Math.Pow(tanB, 2) + E_22);
            double Nl5q = (m0 / 120.0) * qDach * Math.Pow(cosB, 5) * (5.0 - 18.0 * Math.Pow(tanB, 2) + Math.Pow(tanB, 4) + E_22 * (14.0 - 58.0 * Math.Pow(tanB, 2)));
            double Nqlq = (m0 / 2.0) * qDach * Math.Pow(cosB, 2) * tanB;
            double Nql4q = (m0 / 24.0) * qDach * Math.Pow(cosB, 4) * tanB * (5.0 - Math.Pow(tanB, 2) + 9.0 * E_22);
            double Nql6q = (m0 / 720.0) * qDach * Math.Pow(cosB, 6) * tanB * (61.0 - 58.0 * Math.Pow(tanB, 2) + Math.Pow(tanB, 4));
            double Mq0 = Meridianbogenlaenge2(B, Math.Sqrt(E_2), a);
            // L0 is subtracted from a longitude in radians, so InitProjection expects L0 in
            // radians.
            double lDachDach = L - L0;
            PointDouble pnt = new PointDouble();
            pnt.X = m0 * Mq0 + Nqlq * (Math.Pow(lDachDach, 2)) + Nql4q * (Math.Pow(lDachDach, 4)) + Nql6q * (Math.Pow(lDachDach, 6));
            pnt.Y = Nlq * lDachDach + Nl3q * (Math.Pow(lDachDach, 3)) + Nl5q * (Math.Pow(lDachDach, 5));

            // When the scale is not recalculated, m keeps the value the caller passed in.
            if (recalculateMassstab)
            {
                double Mqq = m0 / 2.0 * Math.Pow(cosB, 2) * (1 + E_22);
                double Mql4 = m0 / 24.0 * Math.Pow(cosB, 4) * (5 - 4 * Math.Pow(tanB, 2) + E_22 * (14 - 28 * Math.Pow(tanB, 2)));
                m = m0 + Mqq * Math.Pow(lDachDach, 2) + Mql4 * Math.Pow(lDachDach, 4);
            }
            double omega = Math.Cos(B) * Math.Tan(B);
            // cos B · tan B equals sin B, so this is the first-order convergence sin B · ΔL,
            // turned into degrees by RHO.
            merconv = omega * (L - L0) * RHO;
            return pnt;
        }

        /// <summary>
        /// Gives the arc length from the equator to latitude B in radians, using the coefficients
        /// cached by InitProjection.
        /// </summary>
        private double Meridianbogenlaenge2(double B, double e, double a)
        {
           return cE0 * B + cE2 * Math.Sin(2 * B) + cE4 * Math.Sin(4 * B) + cE6 * Math.Sin(6 * B);
        }

        public PointDouble lbh2utm2(double Zone, double Lin, double Bin, ref double MP, bool recalcMP, ref double merconv)
        {
            const double easting = 500000;

            double LongRad = Lin / RHO;
            double LatRad = Bin / RHO;

            PointDouble pnt = KonformeKoordinaten(LongRad, LatRad, cL0, ce2, cA, cm0, ref MP, recalcMP, ref merconv);

            // Both coordinates are divided by MP after the 500,000 false easting is added; with MP
            // = 1, a series offset of −12,345.6 m gives an easting of 487,654.4.
            double UTMEasting = (easting + pnt.Y) / MP;
            double UTMNorthing = 0;
            // A negative X means the point lies south of the equator, so 10,000,000 is added: X =
            // −1,000,000 with MP = 1 gives 9,000,000.
            if (pnt.X < 0)
            {
                UTMNorthing = (10000000 + pnt.X) / MP;
            }
            else
            {
                UTMNorthing = pnt.X / MP;
            }
            return new PointDouble() { X = UTMEasting, Y = UTMNorthing };
        }

        public sLocal ConvertToLocal(sWGS84 point, eAngleFormat format)
        {

            // Only degreeMinutes input is converted; values in other formats are used as decimal
            // degrees.
            PointDouble latlon = (format == eAngleFormat.degreeMinutes) ? 
                Global.DegMin2Decimal(new PointDouble() { X = point.Latitude, Y = point.Longitude }) :
                new PointDouble() { X = point.Latitude, Y = point.Longitude };
  
            PointDouble utm;


            double MP = Global.TransformationTable.MassstabProjektion;
            double merConv = 0;
            // Passing false keeps MP at the table's MassstabProjektion; longitude goes in as Lin
            // and latitude as Bin.
            utm = lbh2utm2(Global.TransformationTable.Zone, latlon.Y, latlon.X, ref MP, false, ref merConv);


            // The height becomes the altitude minus the vertical translation at this latitude and
            // longitude.
            sLocal loc = new sLocal() { X = utm.X, Y = utm.Y, Z = point.Altitude - Global.GetVtranslation(latlon.X, latlon.Y)};
            if(Global.LocType == eLocType.utmWithZone)
                loc.X += (Global.TransformationTable.Zone * 1000000.0);
            return loc;

        }
    }
}
