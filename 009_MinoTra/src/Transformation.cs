using System;
using System.IO;

namespace MinoTra
{
    /// <summary>
    /// Entry point. Creates or loads a loc file, then routes each conversion to the method that
    /// matches the loc type.
    /// </summary>
    public class Transformation : ITransformation
    {
        internal eLocType LocType = eLocType.none;
        internal clGlobal Global = new clGlobal();
        internal clNirwana Nirwana = new clNirwana();
        internal clUtm UTM = new clUtm();
        internal clTransdienst TransDienst = new clTransdienst();
        internal clHelmert4 Helmert4 = new clHelmert4();
        internal clHelmert7 Helmert7 = new clHelmert7();
        internal clGridAll GridAll = new clGridAll();
        internal clReverseTransformation ReverseTransformation = new clReverseTransformation();

        public Transformation()
        {
            Global.KV = new KarneyVeness();
            Global.LocType = eLocType.none;
        }

        /// <summary>
        /// Initializes an nirwana loc file.
        /// </summary>
        /// <param name="locType">Loc type to create nirwana loc file.</param>
        /// <param name="point">point for transformation data.</param>
        /// <param name="zone">Utm zone, 31 is default, -1 specifies unknown determine.</param>
        /// <param name="locPath">Output path for loc file.</param>
        public Transformation(eLocType locType, int zone, bool respectScale, double vTranslation, double stdDev, sWGS84 point, sPlaneParameter planeParameter, ref string locPath, eAngleFormat format)
            : this()
        {
            // respectScale and planeParameter are not passed on. Heights are created in GNSS mode
            // through the overload below.
            Initialize(locType, zone, vTranslation, stdDev, point, ref locPath, format);
        }

        /// <summary>
        /// Initializes a loc file.
        /// </summary>
        /// <param name="path">Loc path to initialize funtions. Must be a valid location of a loc file.</param>
        /// <exception cref="FileNotFoundException">Throws if loc file could not be found.</exception>
        public Transformation(string path)
            : this()
        {
            Initialize(path);
        }

        /// <summary>
        /// Initializes an nirwana loc file.
        /// </summary>
        /// <param name="locType">Loc type to create nirwana loc file.</param>
        /// <param name="point">point for transformation data.</param>
        /// <param name="zone">Utm zone, 31 is default, -1 specifies unknown determine.</param>
        /// <param name="locPath">Output path for loc file.</param>
        public bool Initialize(eLocType locType, int zone, double vTranslation, double stdDev, sWGS84 point, ref string locPath, eAngleFormat format, eHeightMode heightMode)
        {
            // GNSS mode would ignore the offset, so a non-zero V-translation switches the mode to
            // Local. That keeps the offset in use.
            if (heightMode == eHeightMode.GNSS && vTranslation != 0.0)
            {
                heightMode = eHeightMode.Local;
            }

            string msg = string.Empty;
            LocType = locType;

            // The local type keeps the computed projection scale; the UTM types store 1. Any error
            // text in msg is dropped, and only the bool is returned.
            switch (locType)
            {
                case eLocType.local:
                    return Nirwana.CreateLoc(locType, zone, respectScale: true, vTranslation, stdDev, point, ref locPath, format, heightMode, out msg);
                case eLocType.utmWithZone:
                case eLocType.utmWithoutZone:
                    return Nirwana.CreateLoc(locType, zone, respectScale: false, vTranslation, stdDev, point, ref locPath, format, heightMode, out msg);
                case eLocType.transGK:
                    return TransDienst.CreateLoc(vTranslation, stdDev, ref locPath, heightMode, out msg);
                case eLocType.none:
                default:
                    return false;
            }
        }

        public bool Initialize(eLocType locType, int zone, double vTranslation, double stdDev, sWGS84 point, ref string locPath, eAngleFormat format)
        {
            return Initialize(locType, zone, vTranslation, stdDev, point, ref locPath, format, eHeightMode.GNSS);
        }

        public bool InitializeH4(int zone, double vTranslation, double stdDev, sWGS84 point, sPlaneParameter planeParameter, ref string locPath, eAngleFormat format)
        {
            // stdDev and format are not passed to Helmert4.
            return Helmert4.CreateLoc(zone, respectScale: true, vTranslation, point, planeParameter, ref locPath);
        }

        public bool InitializeH7(int zone, double vTranslation, double stdDev, sWGS84 point, sPlaneParameter planeParameter, ref string locPath, eAngleFormat format)
        {
            return Helmert7.CreateLoc(zone, respectScale: true, vTranslation, point, planeParameter, ref locPath);
        }

        /// <summary>
        /// Loads loc file.
        /// </summary>
        /// <param name="path">Path of loc file.</param>
        /// <returns>False, if loading failes.</returns>
        public bool Initialize(string path)
        {
            // Thrown before the try block, so it reaches the caller instead of turning into false.
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("File " + path + " not found");
            }

            eLocType lType = eLocType.none;

            try
            {
                // The type must be known first, because Deserialize reads a different table layout
                // for each type.
                lType = XmlIo.DetermineLocType(path); // detects loc file type and must be checked first 

                LocType = lType;

                if (!Global.Deserialize(path, LocType))
                {
                    return false;
                }

                // init transformation
                switch (lType)
                {
                    case eLocType.utmWithZone:
                    case eLocType.utmWithoutZone:
                    case eLocType.local:
                    case eLocType.helmert4:
                        // Helmert4 reads its own copy of the file. The projection and the reverse
                        // transform are initialised from that copy, not from Global.
                        Helmert4.Global.Deserialize(path, LocType);

                        double prad = 180.0 / Math.PI;
                        // Same central-meridian formula as clNirwana: zone 32 gives 9 degrees in
                        // radians.
                        double lbhL = (((Helmert4.Global.TransformationTable.Zone - 30) * 6) - 3) / prad;

                        UTM.InitProjection(lbhL, Helmert4.Global.TransformationTable.SquFirstNumericExcentrity, Helmert4.Global.TransformationTable.SemiMajorAxis, Helmert4.Global.TransformationTable.ScaleMiddleMeridian, Global);
                        ReverseTransformation.Init(Helmert4.Global.TransformationTable);
                        break;
                    case eLocType.helmert7:
                        Helmert7.Global.Deserialize(path, LocType);
                        Helmert7.InitHelmert7P(
                            Helmert7.Global.TransformationTable7H.Helmert_dX,
                            Helmert7.Global.TransformationTable7H.Helmert_dY,
                            Helmert7.Global.TransformationTable7H.Helmert_dZ,
                            Helmert7.Global.TransformationTable7H.Helmert_RotX,
                            Helmert7.Global.TransformationTable7H.Helmert_RotY,
                            Helmert7.Global.TransformationTable7H.Helmert_RotZ,
                            Helmert7.Global.TransformationTable7H.Helmert_ScaleFactor
                        );
                        // The grid reads the 7H table loaded above and is the one Helmert7 searches.
                        GridAll.Global = Helmert7.Global;
                        Helmert7.GridAll = GridAll;
                        GridAll.Init();
                        break;
                    case eLocType.transGK:
                        TransDienst.Init(Global);
                        break;
                }

                if (lType == eLocType.helmert4)
                {
                    Helmert4.Init(
                        Helmert4.Global.TransformationTable.Helmert_X0,
                        Helmert4.Global.TransformationTable.Helmert_Y0,
                        Helmert4.Global.TransformationTable.Helmert_A,
                        Helmert4.Global.TransformationTable.Helmert_O
                    );
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns type of loc file under wich the object has been initialized.
        /// </summary>
        /// <returns>eLocType type of the loc file.</returns>
        public eLocType GetLocType()
        {
            return Global.LocType;
        }

        /// <summary>
        /// Transforms a point from wgs84 coordinates into transformation coordinates.
        /// </summary>
        /// <param name="GGApoint">Point in wgs84.</param>
        /// <returns>Point in local transformation coordinates.</returns>
        public sLocal WGS84ToLocal(sWGS84 GGApoint, eAngleFormat format)
        {
            // Passes a default second point. Only the transGK branch reads it.
            return WGS84ToLocal_TD(GGApoint, new sWGS84(), format);
        }

        public sLocal WGS84ToLocal_TD(sWGS84 GGApoint, sWGS84 GMPpoint, eAngleFormat format)
        {
            sLocal localPoint = new sLocal { X = 0, Y = 0, Z = 0 };

            // An unrecognised type returns the all-zero point.
            switch (Global.LocType)
            {
                case eLocType.transGK:
                    localPoint = TransDienst.ConvertToLocal(GGApoint, GMPpoint, format);
                    break;
                case eLocType.helmert4:
                    localPoint = Helmert4.ConvertToLocal(GGApoint, format);
                    break;
                case eLocType.utmWithZone:
                case eLocType.utmWithoutZone:
                case eLocType.local:
                    localPoint = UTM.ConvertToLocal(GGApoint, format);
                    break;
                case eLocType.helmert7:
                    localPoint = Helmert7.ConvertToLocal(GGApoint, format);
                    break;
            }
            return localPoint;
        }

        /// <summary>
        /// Transforms point from local transformation coordinates to wgs84.
        /// </summary>
        /// <param name="point">Local point.</param>
        /// <returns>Wgs84 point.</returns>
        public sWGS84 LocalToWGS84(sLocal point)
        {
            sWGS84 wgs84 = new sWGS84 { Latitude = 0, Longitude = 0, Altitude = 0 };

            switch (Global.LocType)
            {
                case eLocType.transGK:
                    wgs84 = TransDienst.ConvertToWGS84(point);
                    break;
                case eLocType.utmWithZone:
                    // Strips the zone prefix from the easting. Example: zone 32 and X = 32500000
                    // give 500000.
                    sLocal utmPoint = new sLocal { X = point.X - (Global.TransformationTable.Zone * 1e6), Y = point.Y, Z = point.Z };
                    PointDoubleBL wgs841 = ReverseTransformation.GetWgs84(utmPoint.X, utmPoint.Y);
                    wgs84 =
                         new sWGS84 { Latitude = wgs841.B, Longitude = wgs841.L, Altitude = utmPoint.Z + Global.TransformationTable.Vtranslation };
                    break;
                case eLocType.helmert7:
                    // helmert7 and none return the all-zero point.
                    break;
                case eLocType.none:
                    break;
                default:
                    {
                        wgs841 = ReverseTransformation.GetWgs84(point.X, point.Y);
                        wgs84 = new sWGS84 { Latitude = wgs841.B, Longitude = wgs841.L, Altitude = point.Z + Global.TransformationTable.Vtranslation };
                        break;
                    }
            }
            return wgs84;
        }

        /// <summary>
        /// This value serves to enhance the meridian convergence and the scale.
        /// </summary>
        /// <param name="height">Ellipsoidal height to be used.</param>
        public void InfoEllipsoidalHeight(double height)
        {
            Global.EllHeight = height;
        }

        /// <summary>
        /// Calculates UTM zone from given position.
        /// </summary>
        /// <param name="point">WGS84 coordinate to involved zone.</param>
        /// <returns>Zone number.</returns>
        public int GetZone(sWGS84 point)
        {
            return KarneyVeness.GetZoneKV(point.Latitude, point.Longitude);
        }

        /// <summary>
        /// Formats point given in degrees/minutes to decimal format.
        /// </summary>
        /// <param name="point2d">Point in degree/minutes format.</param>
        /// <returns>Point in decimal degree format.</returns>
        public PointDouble DegMin2Decimal(PointDouble point2d)
        {
            return Global.DegMin2Decimal(point2d);
        }

        private double Dec2Deg(double angle)
        {
            double i = Math.Floor(angle);
            // Decimal degrees to packed DDMM.mmm. Example: 12.5 gives 1230.
            return 100 * i + (angle - i) * 60;
        }

        private double Deg2Dec(double angle)
        {
            double i = Math.Floor(angle / 100);
            // Packed DDMM.mmm back to decimal degrees. Example: 1230 gives 12 + 30/60 = 12.5.
            return i + (angle - 100 * i) / 60;
        }

        /// <summary>
        /// Converts angle values in all possible angle formats.
        /// </summary>
        /// <param name="source">Source angle format of angle to convert in the other formarts.</param>
        /// <param name="angle">angle structure with all three angle formats.</param>
        public void AngleInAllFormats(eAngleFormat source, ref sAngle angle)
        {
            // Example: 12.5125° is the same as 12°30.75' and 12°30'45". Each branch fills in the
            // other two forms from its source.
            switch (source)
            {
                case eAngleFormat.decimalDegree:
                    double angle1 = Dec2Deg(angle.DecimalDegree);
                    angle.DegreeMinutes.degree = (int)Math.Floor(angle1 / 100);
                    angle.DegreeMinutesSeconds.degree = angle.DegreeMinutes.degree;
                    angle.DegreeMinutes.minutes = angle1 - angle.DegreeMinutes.degree * 100;
                    // Packs a second time into DDMMSS.sss. 1230.75 becomes 123045, which splits
                    // into minutes 30 and seconds 45.
                    double angle3 = Dec2Deg(angle1);     // Grad.Min.Sek
                    angle.DegreeMinutesSeconds.minutes = (int)Math.Floor((angle3 % 10000) / 100);
                    angle.DegreeMinutesSeconds.seconds = angle3 % 100;
                    break;
                case eAngleFormat.degreeMinutes:
                    double angle2 = Deg2Dec((angle.DegreeMinutes.degree * 100) + angle.DegreeMinutes.minutes);
                    angle.DecimalDegree = angle2;
                    angle.DegreeMinutesSeconds.degree = angle.DegreeMinutes.degree;
                    double angle4 = Dec2Deg(angle.DegreeMinutes.minutes);
                    angle.DegreeMinutesSeconds.minutes = (int)Math.Floor(angle4 / 100);
                    angle.DegreeMinutesSeconds.seconds = angle4 % 100;
                    break;
                case eAngleFormat.degreeMinutesSeconds:
                    // Packs minutes and seconds to get decimal minutes (30'45" gives 30.75), then
                    // reuses the degree-minutes branch to set the decimal value.
                    double angle5 = Deg2Dec((angle.DegreeMinutesSeconds.minutes * 100) + angle.DegreeMinutesSeconds.seconds);
                    angle.DegreeMinutes.degree = angle.DegreeMinutesSeconds.degree;
                    angle.DegreeMinutes.minutes = angle5;
                    AngleInAllFormats(eAngleFormat.degreeMinutes, ref angle);
                    break;
            }
        }

        /// <summary>
        /// Returns meridian convergence of former transformations.
        /// </summary>
        /// <returns>Meridian convergence value. Zero, if no loc file is load.</returns>
        public double GetMeridianConvergence()
        {
            switch (Global.LocType)
            {
                case eLocType.utmWithZone:
                case eLocType.utmWithoutZone:
                case eLocType.local:
                case eLocType.helmert4:
                // default is grouped with the 4-parameter types, so any unlisted type reads
                // TransformationTable.
                default:
                    return Global.TransformationTable.MeridianKonvergenz;
                case eLocType.helmert7:
                    return Global.TransformationTable7H.MeridianKonvergenz;
                case eLocType.none:
                    return 0;
            }
        }

        /// <summary>
        /// Returns rotation of former transformations.
        /// </summary>
        /// <returns>Rotation value. Zero, if no loc file is load.</returns>
        public double GetRotation()
        {
            switch (Global.LocType)
            {
                case eLocType.utmWithZone:
                case eLocType.utmWithoutZone:
                case eLocType.local:
                case eLocType.helmert4:
                default:
                    return Global.TransformationTable.Rotation;
                case eLocType.helmert7:
                    return Global.TransformationTable7H.Rotation;
                case eLocType.none:
                    return 0;
            }
        }

        public double GetVtranslation(double x, double y)
        {
            // A tilted height plane: V + E1·(x − COG_X) + E2·(y − COG_Y). Example: V = 40, E1 =
            // 0.001, x − COG_X = 1000, E2 = 0 gives 41.
            return
                Global.TransformationTable.Vtranslation +
                Global.TransformationTable.E1 * (x - Global.TransformationTable.COG_X) +
                Global.TransformationTable.E2 * (y - Global.TransformationTable.COG_Y);
        }
    }
}
