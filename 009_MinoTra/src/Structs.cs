/*
 * Declares the enums and plain value structs shared across the transformation code: location and
 * height modes, WGS84 and local points, Helmert parameter sets, plane parameters and angle
 * representations. None of them has methods.
 */
using System.ComponentModel;

namespace MinoTra
{
    public enum vendor { carlson, xyz, none };
    public enum ePointType { Festpunkt, Passpunkt, NichtBekannt };
    public enum eDatum { WGS84, None };

    public enum eHemisphere { north, south };
    /// <summary>
    /// XmlIo returns these values from file detection, with none for an unrecognised file.
    /// </summary>
    public enum eLocType { utmWithZone, utmWithoutZone, local, transGK, helmert4, helmert7, none };

    /// <summary>
    /// height transformation mode
    /// </summary>
    public enum eHeightMode
    {
        /// <summary>
        /// Util.ToStringValue returns the Description text, while XmlSerializer stores the member
        /// name, so changing a description and renaming a member affect different things.
        /// </summary>
        [Description("DHHN2016")]GCG2016,
        [Description("Local")]Local,
        [Description("GNSS")]GNSS,      // standard GNSS
        [Description("Trans_Height")]Transdienst,
        [Description("NoHeight")]NoHeight
    };
    public enum ePointAttributes { Lat, Lon, Ellipsoid_Elv, Geoid_Separation, Local_X, Local_Y, Local_Z, HRMS, VRMS, Use_Horizontal, Use_Vertical, Description };

    /// <summary>
    /// WGS84 Reference point
    /// </summary>
    public struct sWGS84
    {
        public double Latitude;
        public double Longitude;
        public double Altitude;
    }
    /// <summary>
    /// Local WGS84 point with distortion parameters
    /// </summary>
    public struct sLatLon
    {
        public double Latitude;
        public double Longitude;
        public double Scale;
        public double Convergence;
    }
    /// <summary>
    /// Local point
    /// </summary>
    public struct sLocal
    {
        public double X;
        public double Y;
        public double Z;
    }
    public struct p4
    {
        /// <summary>
        /// The names match OBMENO_xml's Helmert_X0, Helmert_Y0, Helmert_A and Helmert_O.
        /// </summary>
        public double X0;
        public double Y0;
        public double A;
        public double O;
    }
    public struct p7
    {
        public double dX;
        public double dY;
        public double dZ;
        public double Rot_X;
        public double Rot_Y;
        public double Rot_Z;
        public double m;
    }

    public struct PointDoubleEN
    {
        public double E;
        public double N;
    }
    public struct PointDoubleBL
    {
        public double B;
        public double L;
    }

    public struct sPlaneParameter
    {
        public double COG_X;
        public double COG_Y;
        public double E1;
        public double E2;
    }
    public enum eAngleFormat { decimalDegree, degreeMinutes, degreeMinutesSeconds }
    /// <summary>
    /// Holds one angle in all three eAngleFormat forms at once; ITransformation.AngleInAllFormats
    /// takes one by ref together with the source format.
    /// </summary>
    public struct sAngle
    {
        public double DecimalDegree;
        public sAngleDegMin DegreeMinutes;
        public sAngleDegMinSec DegreeMinutesSeconds;
    }

    public struct sAngleDegMin
    {
        public int degree;
        public double minutes;
    }

    public struct sAngleDegMinSec
    {
        public int degree;
        public int minutes;
        public double seconds;
    }
}
