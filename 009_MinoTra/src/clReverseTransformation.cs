/*
 * Turns local plane coordinates back into latitude and longitude. Init copies a loc table's
 * Helmert parameters, projection scale, zone and ellipsoid into static fields, so every instance
 * sees the last table given to any of them. GetWgs84 inverts the Helmert step in LocalToUtm,
 * applies the projection scale and evaluates the inverse transverse Mercator series in ENUTM2BL.
 * GetWgs84KV goes instead through the KarneyVeness UTM conversion in the instance's own clGlobal.
 */
using System;

namespace MinoTra
{
    public class clReverseTransformation
    {
        private clGlobal Global = new clGlobal();

        /// <summary>
        /// Static fields are shared by all instances and overwritten by each Init.
        /// </summary>
        private static int m_Zone;
        private static p4 params4h = new p4 { X0 = 0, Y0 = 0, A = 0, O = 0 };

        private static double m_A = 0;
        private static double m_O = 0;
        private static double m_X0 = 0;
        private static double m_Y0 = 0;
        private static double m_Massstab = 0;
        private static double m_vTrans = 0;
        private static double m_GrosseHalbachse;
        private static double m_e2;

        internal p4 Params4H
        {
            get { return params4h; }
            set { params4h = value; }
        }

        public static bool MassstabAnpassen { get; set; }

        /// <summary>
        /// Must run before GetWgs84 or LocalToUtm. Until then A and O are 0, so the A² + O²
        /// denominator there is zero.
        /// </summary>
        public void Init(OBMENO_xml table)
        {
            m_X0 = table.Helmert_X0;
            m_Y0 = table.Helmert_Y0;
            m_A = table.Helmert_A;
            m_O = table.Helmert_O;
            m_Massstab = table.MassstabProjektion;
            m_vTrans = table.Vtranslation;
            m_Zone = table.Zone;
            m_GrosseHalbachse = table.SemiMajorAxis;
            m_e2 = table.SquFirstNumericExcentrity;

            params4h = new p4 { X0 = m_X0, Y0 = m_Y0, A = m_A, O = m_O };
            // GetWgs84KV reads the same table and fills a UTM point of its own.
            Global.TransformationTable = table;
            Global.KV = new KarneyVeness { UTM = new KarneyVeness.Utm(table.Zone, eHemisphere.north, 0, 0, eDatum.WGS84, 0, 1) };
        }

        /// <summary>
        /// Inverts the plane transform given by X0, Y0, A and O by dividing by A² + O². With the
        /// Nirwana identity set (X0 = Y0 = 0, A = 1, O = 0), the denominator is 1, OEm = NEm = 0,
        /// and the result is E = xn, N = yn.
        /// </summary>
        public PointDoubleEN LocalToUtm(double xn, double yn)
        {
            double NEm, OEm, NZm, OZm;
            double E, N;
            OEm = (-m_Y0) * (m_O / (Math.Pow(m_A, 2) + Math.Pow(m_O, 2))) - m_X0 * (m_A / (Math.Pow(m_A, 2) + Math.Pow(m_O, 2)));
            NEm = (-m_Y0) * (m_A / (Math.Pow(m_A, 2) + Math.Pow(m_O, 2))) + m_X0 * (m_O / (Math.Pow(m_A, 2) + Math.Pow(m_O, 2)));
            NZm = OEm + m_A / (Math.Pow(m_A, 2) + Math.Pow(m_O, 2)) * xn + m_O / (Math.Pow(m_A, 2) + Math.Pow(m_O, 2)) * yn;
            OZm = NEm - m_O / (Math.Pow(m_A, 2) + Math.Pow(m_O, 2)) * xn + m_A / (Math.Pow(m_A, 2) + Math.Pow(m_O, 2)) * yn;
            E = NZm;
            N = OZm;
            return new PointDoubleEN { E = E, N = N };
        }

        //-------------------------------------------------------------
        // Zone      Zone
        // E + N     UTM-Koordinaten
        // a         große Halbachse
        // B,L       Breiten- u. Längengrad
        //-------------------------------------------------------------

        public PointDoubleBL ENUTM2BL(double E, double N, int Zone, double a, double E_2)
        {
            double Mittelmeridian, v, b, l, mh, grossbek, bek, H, Br, eta;
            double V, W, X, Y, Z, breite, langd, analeng, analbr;

            // Central meridian in degrees; for zone 33 this is 3 * 6 - 3 = 15.
            V = (Zone - 30) * 6 - 3;
            v = V;
            // The 500 000 m false easting is removed, while N is used directly as the meridian arc
            // with nothing subtracted.
            b = E - 500000.0;
            l = N;
            mh = 0.9996;
            Mittelmeridian = v / 57.29577951308232;
            // grossen Halbachse
            grossbek = a / (Math.Sqrt(1 - E_2));
            bek = Math.Sqrt((E_2) / (1 - (E_2)));
            // H is the footpoint latitude in radians. The terms that follow are series in the
            // reduced easting b: even powers correct the latitude and odd powers give the
            // longitude offset from the central meridian.
            H = GeographischeBreite(l, Math.Sqrt(E_2), a, mh);
            Br = Math.Tan(H);
            eta = Math.Sqrt((Math.Pow(bek, 2) * Math.Pow(Math.Cos(H), 2)));
            Y = grossbek / (Math.Sqrt(1 + (Math.Pow(eta, 2))));
            V = -(1 / (2 * (Math.Pow(mh, 2) * (Math.Pow(Y, 2))))) * Br * (1 + (Math.Pow(eta, 2)));
            W = 1 / (24 * (Math.Pow(mh, 4) * (Math.Pow(Y, 4)))) * Br * (5 + 3 * (Math.Pow(Br, 2)) + 6 * (Math.Pow(eta, 2)) * (1 - (Math.Pow(Br, 2))));
            X = -(1 / (720 * (Math.Pow(mh, 6) * (Math.Pow(Y, 6))))) * Br * (61 + 90 * (Math.Pow(Br, 2)) + 45 * (Math.Pow(Br, 4)));
            Z = 1 / (mh * Y * Math.Cos(H));
            analeng = -1 / (6 * (Math.Pow(mh, 3)) * (Math.Pow(Y, 3)) * Math.Cos(H)) * (1 + 2 * (Math.Pow(Br, 2)) + (Math.Pow(eta, 2)));
            analbr = 1 / (120 * (Math.Pow(mh, 5)) * (Math.Pow(Y, 5)) * (Math.Cos(H))) * (5 + 28 * (Math.Pow(Br, 2)) + 24 * (Math.Pow(Br, 4)));
            // 57.29577951308232 is 180/π, so both results are in decimal degrees.
            breite = (H + V * (Math.Pow(b, 2)) + W * (Math.Pow(b, 4)) + X * (Math.Pow(b, 6))) * 57.29577951308232;
            langd = (Mittelmeridian + Z * b + analeng * (Math.Pow(b, 3)) + analbr * (Math.Pow(b, 5))) * 57.29577951308232;
            return new PointDoubleBL { B = breite, L = langd };
        }

        /// <summary>
        /// M is a series for the rectifying radius in the second eccentricity, and F = H / (mh · M)
        /// is the rectifying latitude. The sin 2F, 4F and 6F terms convert F to geodetic latitude
        /// in radians.
        /// </summary>
        private double GeographischeBreite(double H, double e, double a, double mh)
        {
            double bek, bek2, M, F, I, Sin4B, Sin6B;
            double mb1, mb2, mb3;

            bek = a / Math.Sqrt(1 - Math.Pow(e, 2));
            bek2 = Math.Sqrt((Math.Pow(e, 2)) / (1 - (Math.Pow(e, 2))));
            M = bek * (1 - (0.75 * Math.Pow(bek2, 2)) + (0.703125 * Math.Pow(bek2, 4)) - (0.68359375 * Math.Pow(bek2, 6)) + (0.67291259765625 * Math.Pow(bek2, 8)));
            F = H / (mh * M);
            I = (0.375 * Math.Pow(bek2, 2)) - (0.1875 * Math.Pow(bek2, 4)) + (0.10400390625 * Math.Pow(bek2, 6));
            Sin4B = (0.08203125 * Math.Pow(bek2, 4)) - (0.08203125 * Math.Pow(bek2, 6));
            Sin6B = 0.0245768229166666666666666666666667 * Math.Pow(bek2, 6);
            mb1 = I * Math.Sin(2 * F);
            mb2 = Sin4B * Math.Sin(4 * F);
            mb3 = Sin6B * Math.Sin(6 * F);
            return F + mb1 + mb2 + mb3;
        }

        /// <summary>
        /// The stored projection scale is applied between the Helmert inverse and the UTM inverse.
        /// Nirwana stores 1 for UTM loc files and the point scale for local ones.
        /// </summary>
        public PointDoubleBL GetWgs84(double x, double y)
        {
            PointDoubleEN utmSystem = LocalToUtm(x, y);
            double E, N;

            E = utmSystem.E * m_Massstab;
            N = utmSystem.N * m_Massstab;

            return ENUTM2BL(E, N, m_Zone, m_GrosseHalbachse, m_e2);
        }

        /// <summary>
        /// The first argument is taken as northing and the second as easting, the reverse of
        /// GetWgs84. Zone, convergence and scale come from the table given to Init.
        /// </summary>
        public PointDoubleBL GetWgs84KV(double x, double y)
        {
            Global.KV.UTM.Easting = y;
            Global.KV.UTM.Northing = x;
            Global.KV.UTM.Zone = Global.TransformationTable.Zone;
            Global.KV.UTM.Hemisphere = eHemisphere.north;
            Global.KV.UTM.Datum = eDatum.WGS84;
            Global.KV.UTM.Convergence = Global.TransformationTable.MeridianKonvergenz;
            Global.KV.UTM.Scale = Global.TransformationTable.MassstabProjektion;

            Global.KV.LATLON = Global.KV.UTM.ToLatLon();

            sLatLon wgs84 = new sLatLon
            {
                Convergence = Global.KV.LATLON.Convergence,
                Latitude = Global.KV.LATLON.Latitude,
                Longitude = Global.KV.LATLON.Longitude,
                Scale = Global.KV.LATLON.Scale
            };
            return new PointDoubleBL { B = wgs84.Latitude, L = wgs84.Longitude };
        }
    }
}
