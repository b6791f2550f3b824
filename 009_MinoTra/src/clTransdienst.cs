/*
 * Handles loc_trans loc files, whose table holds only a vertical translation, a standard deviation
 * and a height mode. CreateLoc builds and writes such a table. After Init hands in a loaded
 * clGlobal, ConvertToLocal takes the horizontal position from the GMP point and the height
 * according to the height mode, and ConvertToWGS84 adds the translation back.
 */
using System;

namespace MinoTra
{
    public class clTransdienst
    {
        private clGlobal Global = new clGlobal();

        /// <summary>
        /// Replaces the private clGlobal with the caller's, so both read the same loaded table.
        /// </summary>
        public void Init(clGlobal _Global)
        {
            Global = _Global;
        }

        public sLocal ConvertToLocal(sWGS84 GGApoint, sWGS84 GMPpoint, eAngleFormat format)
        {
            // The horizontal values come from GMPpoint and are converted to decimal degrees when
            // given as degree-minutes; GGApoint feeds the height cases below.
            PointDouble point2d = format == eAngleFormat.degreeMinutes ? Global.DegMin2Decimal(new PointDouble { X = GMPpoint.Latitude, Y = GMPpoint.Longitude })
                                    : new PointDouble { X = GMPpoint.Latitude, Y = GMPpoint.Longitude };
            sLocal localPoint = new sLocal { X = point2d.X, Y = point2d.Y, Z = GMPpoint.Altitude };

            switch (Global.TransformationTableTD.HeightMode)
            {
                // Ergebnis: Höhe = (Ellipsoiden-Höhe - V-Abstand)
                case eHeightMode.NoHeight:
                case eHeightMode.Local:
                    localPoint.Z = GGApoint.Altitude - Global.GetVtranslation(GGApoint.Latitude, GGApoint.Longitude);
                    break;

                // Ergebnis: Höhe = Ellipsoiden-Höhe als Höhe
                case eHeightMode.GNSS:
                    localPoint.Z = GGApoint.Altitude;
                    break;

                // Any other mode subtracts the translation from the GMP altitude instead of the
                // GGA one.
                default:
                    localPoint.Z -= Global.GetVtranslation(GGApoint.Latitude, GGApoint.Longitude);
                    break;
            }
            return localPoint;
        }

        public sWGS84 ConvertToWGS84(sLocal point)
        {
            sWGS84 wgs84 = new sWGS84 { Latitude = point.X, Longitude = point.Y, Altitude = point.Z };

            // Höhe = 0.0 --> keine Berechung von gLage V / SAP sonst V wird gerechnet!!!
            if (point.Z != 0)
            {
                // A height of exactly 0 passes through unchanged: Z = 0 stays 0, while Z = 100
                // with a translation of 47.3 gives 147.3.
                wgs84.Altitude += Global.TransformationTableTD.Vtranslation;
            }

            return wgs84;
        }

        public bool CreateLoc(double vTranslation, double stdDev, ref string locPath, eHeightMode heightMode, out string msg)
        {
            if (!clGlobal.CheckPath(locPath, ref locPath, Util.ToStringValue(heightMode), "loc_trans", out msg))  // Prüfung des Pfads
            {
                return false;
            }

            CreateTdStructure(vTranslation, stdDev, heightMode);

            try
            {
                LocSerializeTD.SerializeToXML(Global.TransformationTableTD, locPath);   // Create loc file
            }
            catch (Exception e)
            {
                msg = e.Message;
                return false;
            }

            return true;
        }

        private void CreateTdStructure(double Vtranslation, double stdDev, eHeightMode heightMode)
        {
            // Replaces the whole table on each call.
            Global.TransformationTableTD = new OBMENO_TD_xml
            {
                DateTime = DateTime.Now.ToString("dd MMM yyyy HH:mm:ss"),
                Vtranslation = Vtranslation,
                StdAbweichung = stdDev,
                HeightMode = heightMode
            };
        }
    }
}
