/*
 * Builds and writes a UTM-style loc file from one WGS84 point. The path is checked, the point is
 * converted to decimal degrees, and the zone is resolved. A fresh table is filled with WGS84 and
 * UTM defaults, then the point is projected in that zone so its scale and meridian convergence can
 * be stored before the table is serialized as XML.
 */
using System;

namespace MinoTra
{
    class clNirwana
    {
        private clGlobal Global = new clGlobal();
        private clUtm UTM = new clUtm();

        public bool CreateLoc(eLocType locType, int zone, bool respectScale, double vTranslation, double stdDev, sWGS84 point, ref string locPath, eAngleFormat format, eHeightMode heightMode, out string msg)
        {
            double massstab = 1.0;
            double meridSkonv = 0.0;

            // CheckPath can replace locPath through the ref argument, so the caller gets back the
            // path that is actually written; on failure msg carries its reason.
            if (!clGlobal.CheckPath(locPath, ref locPath, Util.ToStringValue(heightMode), "utm", out msg))  // Prüfung des Pfads
            {
                return false;
            }

            int iZone = zone;

            PointDouble point2d = new PointDouble { X = point.Latitude, Y = point.Longitude };

            // Degree-minute input is converted to decimal first, because GetZone and the
            // projection below are given decimal degrees.
            if (format == eAngleFormat.degreeMinutes)
            {
                point2d = Global.DegMin2Decimal(point2d);
            }

            // A zone of -1 means the zone is derived from the point.
            if (zone == -1) // Determine zone based on your location
            {
                iZone = Global.GetZone(new sWGS84 { Latitude = point2d.X, Longitude = point2d.Y, Altitude = point.Altitude });
            }

            // The table has to exist before the projection is set up, because the central meridian
            // below is read from its Zone.
            CreateNirwanaStructure(locType, iZone, vTranslation, stdDev, heightMode);

            double prad = 180.0 / Math.PI;

            // LBH-System
            double lbhL = ((Global.TransformationTable.Zone - 30) * 6 - 3) / prad;

            // The central meridian comes from the zone: for zone 32, (32 - 30) * 6 - 3 = 9
            // degrees, about 0.157 rad. The ellipsoid and the 0.9996 scale come from the defaults
            // just written.
            UTM.InitProjection(lbhL, Global.TransformationTable.SquFirstNumericExcentrity, Global.TransformationTable.SemiMajorAxis, Global.TransformationTable.ScaleMiddleMeridian, Global);
            // Longitude (Y) is passed before latitude (X). The point scale and the meridian
            // convergence come back through the ref arguments.
            UTM.lbh2utm2(iZone, point2d.Y, point2d.X, ref massstab, true, ref meridSkonv);

            // A local loc keeps the point's projection scale, while the UTM types store scale 1.
            // Any other type keeps the structure defaults of 1.0 and 0.
            if (locType == eLocType.local)
            {
                Global.TransformationTable.MassstabProjektion = massstab;
                Global.TransformationTable.MeridianKonvergenz = meridSkonv;
            }
            else if ((locType == eLocType.utmWithoutZone) || (locType == eLocType.utmWithZone))
            {
                Global.TransformationTable.MassstabProjektion = 1;
                Global.TransformationTable.MeridianKonvergenz = meridSkonv;
            }

            // Only the write is guarded; its exception message is returned in msg.
            try
            {
                LocSerialize.SerializeToXML(Global.TransformationTable, locPath);   // Create loc file
            }
            catch (Exception e)
            {
                msg = e.Message;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Replaces the whole table on every call with an identity Helmert set (X0 = Y0 = 0, A = 1,
        /// O = 0), which clReverseTransformation.LocalToUtm later turns into E = x, N = y.
        /// </summary>
        private void CreateNirwanaStructure(eLocType locType, int zone, double Vtranslation, double stdDev, eHeightMode heightMode)
        {
            // These are the WGS84 semi-major axis, the squared first eccentricity and the UTM
            // central-meridian scale.
            Global.TransformationTable = new OBMENO_xml
            {
                DateTime = DateTime.Now.ToString("dd MMM yyyy HH:mm:ss"),
                Helmert_X0 = 0,
                Helmert_Y0 = 0,
                Helmert_A = 1,
                Helmert_O = 0,
                Helmert_Massstab = 1,
                Vtranslation = Vtranslation,
                StdAbweichung = stdDev,
                Rotation = 0,

                MassstabProjektion = 1.0,
                ScaleMiddleMeridian = 0.9996,
                SemiMajorAxis = 6378137.000,
                SquFirstNumericExcentrity = 0.00669438002290,

                Zone = zone,
                MeridianKonvergenz = 0,
                COG_X = 0,
                COG_Y = 0,
                E1 = 0,
                E2 = 0,
            };

            // Zone
            if (locType == eLocType.utmWithZone)
            {
                Global.TransformationTable.ShowZone = true;
            }
            else
            {
                Global.TransformationTable.ShowZone = false;
            }

            // Height
            Global.TransformationTable.HeightMode = heightMode;
            // No height -> no V-translation
            if (heightMode == eHeightMode.NoHeight)
            {
                // With NoHeight, the vertical translation passed in is discarded and this fixed
                // value is stored instead.
                Global.TransformationTable.Vtranslation = 9999.999;
            }
        }
    }
}
