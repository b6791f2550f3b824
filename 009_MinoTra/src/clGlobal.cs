using System;
using System.IO;

namespace MinoTra
{
    /// <summary>
    /// Holds the tables of one loc file and the helpers the transformation classes share. The table
    /// that Deserialize fills depends on the loc type: TransformationTable for the UTM, local and
    /// 4-parameter files, TransformationTable7H for 7-parameter files, TransformationTableTD for
    /// loc_trans files.
    /// </summary>
    public class clGlobal
    {
        public KarneyVeness KV;
        public eLocType LocType = eLocType.none;
        /// <summary>
        /// Ellipsoidal height given by InfoEllipsoidalHeight.
        /// </summary>
        public double EllHeight;
        public OBMENO_xml TransformationTable;
        public OBMENO_7H_xml TransformationTable7H;
        public OBMENO_TD_xml TransformationTableTD;

        /// <summary>
        /// Checks the folder of path and builds the loc file name from it: name.extensionTag-heightMode,
        /// e.g. "C:\Daten\Baustelle" with "utm" and "GNSS" gives "C:\Daten\Baustelle.utm-GNSS".
        /// XmlIo.DetermineLocType reads the type back from that extension.
        /// </summary>
        public static bool CheckPath(string path, ref string newPath, string heightModeDescription, string extensionTag, out string msg)
        {
            msg = string.Empty;
            string name = string.IsNullOrEmpty(path) ? string.Empty : Path.GetFileNameWithoutExtension(path);
            if (name == string.Empty)
            {
                msg = "No file name given: " + path;
                return false;
            }
            string dir = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
            {
                msg = "Folder " + dir + " not found";
                return false;
            }
            newPath = Path.Combine(dir ?? string.Empty, name + "." + extensionTag + "-" + heightModeDescription);
            return true;
        }

        /// <summary>
        /// Reads the loc file into the table of its type and keeps the type in LocType.
        /// </summary>
        public bool Deserialize(string path, eLocType type)
        {
            try
            {
                switch (type)
                {
                    case eLocType.utmWithZone:
                    case eLocType.utmWithoutZone:
                    case eLocType.local:
                    case eLocType.helmert4:
                        TransformationTable = LocSerialize.DeSerializeFromXML(path);
                        break;
                    case eLocType.helmert7:
                        TransformationTable7H = LocSerialize7H.DeSerializeFromXML(path);
                        break;
                    case eLocType.transGK:
                        TransformationTableTD = LocSerializeTD.DeSerializeFromXML(path);
                        break;
                    default:
                        return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
            LocType = type;
            return true;
        }

        /// <summary>
        /// X = latitude, Y = longitude in the packed degree-minute form of the NMEA GGA sentence
        /// (DDMM.mmm, DDDMM.mmm). Example: 4807.038 gives 48 + 7.038/60 = 48.1173.
        /// </summary>
        public PointDouble DegMin2Decimal(PointDouble latLon)
        {
            return new PointDouble { X = DegMin2Decimal(latLon.X), Y = DegMin2Decimal(latLon.Y) };
        }

        private static double DegMin2Decimal(double angle)
        {
            double a = Math.Abs(angle);
            double degree = Math.Floor(a / 100);
            return Math.Sign(angle) * (degree + (a - 100 * degree) / 60);
        }

        public int GetZone(sWGS84 point)
        {
            return KarneyVeness.GetZoneKV(point.Latitude, point.Longitude);
        }

        /// <summary>
        /// Height offset at a position: the height plane V + E1·(x − COG_X) + E2·(y − COG_Y) of the
        /// loc table, for a loc_trans file its single Vtranslation.
        /// </summary>
        public double GetVtranslation(double x, double y)
        {
            if (LocType == eLocType.transGK)
            {
                return TransformationTableTD.Vtranslation;
            }
            return TransformationTable.Vtranslation
                + TransformationTable.E1 * (x - TransformationTable.COG_X)
                + TransformationTable.E2 * (y - TransformationTable.COG_Y);
        }
    }
}
