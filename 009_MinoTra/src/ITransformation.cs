/*
 * Declares the internal contract for a coordinate transformation. It covers setting the
 * transformation up from explicit parameters or from a path, converting points between WGS84 and
 * local coordinates, and reporting derived values such as meridian convergence, rotation and
 * vertical translation. Two small structs carried through these calls are declared beside it.
 */
namespace MinoTra
{
    interface ITransformation
    {
        bool InitializeH7(int zone, 
                      double vTranslation, 
                      double stdDev, 
                      sWGS84 point,
                      sPlaneParameter planeParameter,
                      ref string locPath,
                      eAngleFormat format);

        bool InitializeH4(int zone,
                         double vTranslation,
                         double stdDev,
                         sWGS84 point,
                         sPlaneParameter planeParameter,
                         ref string locPath,
                         eAngleFormat format);

        bool Initialize(eLocType locType,
                      int zone,
                      double vTranslation,
                      double stdDev,
                      sWGS84 point,
                      ref string locPath,
                      eAngleFormat format);

        /// <summary>
        /// Same as the previous overload with an added height mode; eHeightMode lists the choices,
        /// and OBMENO_xml and OBMENO_TD_xml default it to GNSS.
        /// </summary>
        bool Initialize(eLocType locType,
                        int zone,
                        double vTranslation,
                        double stdDev,
                        sWGS84 point,
                        ref string locPath,
                        eAngleFormat format,
                        eHeightMode heightMode);
        bool Initialize(string path);
        eLocType GetLocType();
        sLocal WGS84ToLocal(sWGS84 point, eAngleFormat format);
        sLocal WGS84ToLocal_TD(sWGS84 GGApoint, sWGS84 GMPpoint, eAngleFormat format);
        sWGS84 LocalToWGS84(sLocal point);
        void InfoEllipsoidalHeight(double height);
        int GetZone(sWGS84 point);
        PointDouble DegMin2Decimal(PointDouble point2d);
        void AngleInAllFormats(eAngleFormat source, ref sAngle angle);
        double GetMeridianConvergence();
        double GetRotation();
        double GetVtranslation(double x, double y); // get Vtranslation for given local coordinates.
    }

    /// <summary>
    /// Generic pair of doubles whose meaning depends on the caller: clUtm passes latitude in X and
    /// longitude in Y to DegMin2Decimal, but returns projected easting in X and northing in Y.
    /// </summary>
    public struct PointDouble
    {
        public double X;
        public double Y;
    }

    public struct Point3DUndul
    {
        public double x;    // Rechtswert, Latitude
        public double y;    // hochwert, Longitude
        public double u;    // Höhe der Fixpunkte
    }
}
