/*
 * Holds transformation parameter sets as plain property bags and round-trips them through
 * XmlSerializer. OBMENO_xml carries projection and four-parameter Helmert values plus a list of
 * LocPoints, OBMENO_7H_xml carries seven-parameter Helmert values with a list of undulation
 * points, and OBMENO_TD_xml carries only a vertical translation, a deviation and a height mode.
 * Each class has its own static pair of methods that writes the whole object to a file or reads it
 * back. Scalars become XML attributes, so renaming an attribute makes older files load that value
 * as its default, because XmlSerializer skips attributes it does not know. XmlIo reads the root
 * element name and some attributes of these files to choose a location type.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.Xml;
using System.Globalization;

namespace MinoTra
{
    [Serializable()]
    public class OBMENO_xml
    {
        private const int MAX_TABLE_DIM = 1;

        private string m_dateTime;
        private int m_zone;
        private double m_squFirstNumericExcentrity;
        private double m_scaleMiddleMeridian;
        private double m_semiMajorAxis;
        private double m_helmert_A;
        private double m_helmert_O;
        private double m_helmert_X0;
        private double m_helmert_Y0;
        private double m_helmert_Massstab;
        private double m_helmert_Vtranslation;
        private double m_stdAbw;
        private double m_rotation;
        private double m_massstab;
        private double m_MerConv;
        private double m_cog_x;
        private double m_cog_y;
        private double m_e1;
        private double m_e2;
        private bool m_showZone;
        /// <summary>
        /// Starts empty rather than null, so both the parameterless constructor and the LocPoints
        /// constructor leave a list to add to.
        /// </summary>
        private List<LocPoints> m_locAll = new List<LocPoints>();
        /// <summary>
        /// GNSS is the value kept when a loaded file has no HeightMode attribute, since the field
        /// initializer runs before XmlSerializer assigns attributes.
        /// </summary>
        private eHeightMode m_eHeightMode = eHeightMode.GNSS;
        /// <summary>
        /// Private and without a public property, so XmlSerializer neither writes nor reads it.
        /// </summary>
        CultureInfo cultInfo = System.Globalization.CultureInfo.InvariantCulture;

        /// <summary>
        /// XmlSerializer builds the object through this constructor and then sets the public
        /// properties from the file; anything the file lacks stays zero, false or null.
        /// </summary>
        public OBMENO_xml()
        {
        }

        /// <summary>
        /// Creates a set holding exactly one LocPoints entry; further entries go through the table
        /// property.
        /// </summary>
        public OBMENO_xml(LocPoints lps)
        {
            m_locAll.Add(lps);
        }

        /// <summary>
        /// Nothing in this class fills it, unlike OBMENO_TD_xml, which stamps its creation time.
        /// </summary>
        [XmlAttribute("DateTime")]
        public string DateTime
        {
            get { return m_dateTime; }
            set { m_dateTime = value; }
        }

        /// <summary>
        /// clUtm.ConvertToLocal adds Zone × 1,000,000 to the easting when the location type is
        /// utmWithZone.
        /// </summary>
        [XmlAttribute("Zone")]
        public int Zone
        {
            get { return m_zone; }
            set { m_zone = value; }
        }

        [XmlAttribute("SquareOfFirstNumericExcentrity")]
        public double SquFirstNumericExcentrity
        {
            get { return m_squFirstNumericExcentrity; }
            set { m_squFirstNumericExcentrity = value; }
        }

        [XmlAttribute("ScaleOfMiddleMeridian")]
        public double ScaleMiddleMeridian
        {
            get { return m_scaleMiddleMeridian; }
            set { m_scaleMiddleMeridian = value; }
        }

        [XmlAttribute("SemiMajorAxis")]
        public double SemiMajorAxis
        {
            get { return m_semiMajorAxis; }
            set { m_semiMajorAxis = value; }
        }

        [XmlAttribute("Helmert_A")]
        public double Helmert_A
        {
            get { return m_helmert_A; }
            set { m_helmert_A = value; }
        }

        [XmlAttribute("Helmert_O")]
        public double Helmert_O
        {
            get { return m_helmert_O; }
            set { m_helmert_O = value; }
        }

        [XmlAttribute("Helmert_X0")]
        public double Helmert_X0
        {
            get { return m_helmert_X0; }
            set { m_helmert_X0 = value; }
        }

        [XmlAttribute("Helmert_Y0")]
        public double Helmert_Y0
        {
            get { return m_helmert_Y0; }
            set { m_helmert_Y0 = value; }
        }

        [XmlAttribute("Helmert_Massstab")]
        public double Helmert_Massstab
        {
            get { return m_helmert_Massstab; }
            set { m_helmert_Massstab = value; }
        }

        /// <summary>
        /// UtmType compares the raw text of this attribute with "1" to tell a UTM file from a local
        /// one, and clUtm.ConvertToLocal divides easting and northing by the value.
        /// </summary>
        [XmlAttribute("MassstabProjektion")]
        public double MassstabProjektion
        {
            get { return m_massstab; }
            set { m_massstab = value; }
        }

        [XmlAttribute("Vtranslation")]
        public double Vtranslation
        {
            get { return m_helmert_Vtranslation; }
            set { m_helmert_Vtranslation = value; }
        }

        [XmlAttribute("StdAbweichung")]
        public double StdAbweichung
        {
            get { return m_stdAbw; }
            set { m_stdAbw = value; }
        }

        [XmlAttribute("Rotation")]
        public double Rotation
        {
            get { return m_rotation; }
            set { m_rotation = value; }
        }

        [XmlAttribute("MeridianKonvergenz")]
        public double MeridianKonvergenz
        {
            get { return m_MerConv; }
            set { m_MerConv = value; }
        }

        /// <summary>
        /// When the scale is "1", UtmType reads this attribute as text: "false" yields
        /// utmWithoutZone, and any other text, including a missing attribute, yields utmWithZone.
        /// </summary>
        [XmlAttribute("ShowZone")]
        public bool ShowZone
        {
            get { return m_showZone; }
            set { m_showZone = value; }
        }

        [XmlAttribute("COG_X")]
        public double COG_X
        {
            get { return m_cog_x; }
            set { m_cog_x = value; }
        }

        [XmlAttribute("COG_Y")]
        public double COG_Y
        {
            get { return m_cog_y; }
            set { m_cog_y = value; }
        }

        [XmlAttribute("E1")]
        public double E1
        {
            get { return m_e1; }
            set { m_e1 = value; }
        }

        [XmlAttribute("E2")]
        public double E2
        {
            get { return m_e2; }
            set { m_e2 = value; }
        }

        /// <summary>
        /// Stored under the enum member name, such as GNSS, not the Description text, so renaming
        /// an eHeightMode member makes older files fail to load.
        /// </summary>
        [XmlAttribute("HeightMode")]
        public eHeightMode HeightMode
        {
            get { return m_eHeightMode; }
            set { m_eHeightMode = value; }
        }


        /// <summary>
        /// Has no XmlAttribute, so it is written as a child element named table that contains the
        /// LocPoints entries.
        /// </summary>
        public List<LocPoints> table
        {
            get { return m_locAll; }
            set { m_locAll = value; }
        }

    }
    /// <summary>
    /// Reads and writes OBMENO_xml files. Any IO or XML error propagates to the caller.
    /// </summary>
    static public class LocSerialize
    {
        /// <summary>
        /// StreamWriter opened with only a path replaces any existing file and writes UTF-8; the
        /// whole object, including table, goes into one document.
        /// </summary>
        static public void SerializeToXML(OBMENO_xml table, String path)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(OBMENO_xml));
            TextWriter writer = new StreamWriter(path);

            serializer.Serialize(writer, table);
            writer.Close();
        }

        static public OBMENO_xml DeSerializeFromXML(String path)
        {
            XmlSerializer deserializer = new XmlSerializer(typeof(OBMENO_xml));

            // Root element must be OBMENO_xml; helmertType relies on that name to tell this from
            // the 7H format.
            TextReader reader = new StreamReader(path);
            // Deserialize throws InvalidOperationException when the root element or a value does
            // not fit OBMENO_xml, for example when a seven-parameter file is passed here.
            OBMENO_xml myVi = (OBMENO_xml)deserializer.Deserialize(reader);
            reader.Close();
            return myVi;
        }
    }

    #region transformation7H
    /// <summary>
    /// Parameter set for the seven-parameter Helmert method. helmertType identifies the file by the
    /// root element name OBMENO_7H_xml, so renaming the class changes detection.
    /// </summary>
    [Serializable()]
    public class OBMENO_7H_xml
    {
        private const int MAX_TABLE_DIM = 1;

        private string m_dateTime;
        private double m_squFirstNumericExcentrity;
        private double m_referenceMeridian;
        private double m_scaleMiddleMeridian;
        private double m_semiMajorAxis80;
        private double m_semiMinorAxis80;
        private double m_semiMajorAxisGK;
        private double m_semiMinorAxisGK;
        private int m_zone;
        private double m_helmert_dX;
        private double m_helmert_dY;
        private double m_helmert_dZ;
        private double m_helmert_RotX;
        private double m_helmert_RotY;
        private double m_helmert_RotZ;
        private double m_helmert_ScaleFactor;
        private double m_stdAbw;
        private double m_rotation;
        private double m_massstab;
        private double m_MerConv;
        private double m_distXmean;
        private double m_distYmean;
        /// <summary>
        /// Starts empty; XmlSerializer writes each Point3DUndul as a child element with its x, y
        /// and u fields as sub-elements.
        /// </summary>
        private List<Point3DUndul> m_GridPoints = new List<Point3DUndul>();
        CultureInfo cultInfo = System.Globalization.CultureInfo.InvariantCulture;


        /// <summary>
        /// Used by XmlSerializer; unlike the seven-value constructor it sets no fixed eccentricity
        /// or meridian scale, so a file lacking those attributes loads them as zero.
        /// </summary>
        public OBMENO_7H_xml()
        {
        }

        /// <summary>
        /// Stores the seven Helmert values in argument order: three shifts, three rotations, then
        /// the scale factor. It also fixes the squared eccentricity and the middle-meridian scale
        /// to constants, while the axes, zone and reference meridian stay zero until they are set.
        /// </summary>
        public OBMENO_7H_xml(double h1, double h2, double h3, double h4, double h5, double h6, double h7)
        {
            m_helmert_dX = h1;
            m_helmert_dY = h2;
            m_helmert_dZ = h3;
            m_helmert_RotX = h4;
            m_helmert_RotY = h5;
            m_helmert_RotZ = h6;
            m_helmert_ScaleFactor = h7;
            m_squFirstNumericExcentrity = 0.00672267;
            m_scaleMiddleMeridian = 0.9996;
        }

        [XmlAttribute("DateTime")]
        public string DateTime
        {
            get { return m_dateTime; }
            set { m_dateTime = value; }
        }

        [XmlAttribute("Zone")]
        public int Zone
        {
            get { return m_zone; }
            set { m_zone = value; }
        }

        [XmlAttribute("SquareOfFirstNumericExcentrity")]
        public double SquFirstNumericExcentrity
        {
            get { return m_squFirstNumericExcentrity; }
            set { m_squFirstNumericExcentrity = value; }
        }

        [XmlAttribute("ReferenceMeridian")]
        public double ReferenceMeridian
        {
            get { return m_referenceMeridian; }
            set { m_referenceMeridian = value; }
        }

        [XmlAttribute("ScaleOfMiddleMeridian")]
        public double ScaleMiddleMeridian
        {
            get { return m_scaleMiddleMeridian; }
            set { m_scaleMiddleMeridian = value; }
        }

        [XmlAttribute("SemiMajorAxis80")]
        public double SemiMajorAxis80
        {
            get { return m_semiMajorAxis80; }
            set { m_semiMajorAxis80 = value; }
        }

        [XmlAttribute("SemiMinorAxis80")]
        public double SemiMinorAxis80
        {
            get { return m_semiMinorAxis80; }
            set { m_semiMinorAxis80 = value; }
        }

        [XmlAttribute("SemiMajorAxisGK")]
        public double SemiMajorAxisGK
        {
            get { return m_semiMajorAxisGK; }
            set { m_semiMajorAxisGK = value; }
        }

        [XmlAttribute("SemiMinorAxisGK")]
        public double SemiMinorAxisGK
        {
            get { return m_semiMinorAxisGK; }
            set { m_semiMinorAxisGK = value; }
        }

        [XmlAttribute("Helmert_dX")]
        public double Helmert_dX
        {
            get { return m_helmert_dX; }
            set { m_helmert_dX = value; }
        }

        [XmlAttribute("Helmert_dY")]
        public double Helmert_dY
        {
            get { return m_helmert_dY; }
            set { m_helmert_dY = value; }
        }

        [XmlAttribute("Helmert_dZ")]
        public double Helmert_dZ
        {
            get { return m_helmert_dZ; }
            set { m_helmert_dZ = value; }
        }

        [XmlAttribute("Helmert_RotX")]
        public double Helmert_RotX
        {
            get { return m_helmert_RotX; }
            set { m_helmert_RotX = value; }
        }

        [XmlAttribute("Helmert_RotY")]
        public double Helmert_RotY
        {
            get { return m_helmert_RotY; }
            set { m_helmert_RotY = value; }
        }

        [XmlAttribute("Helmert_RotZ")]
        public double Helmert_RotZ
        {
            get { return m_helmert_RotZ; }
            set { m_helmert_RotZ = value; }
        }

        [XmlAttribute("Helmert_ScaleFactor")]
        public double Helmert_ScaleFactor
        {
            get { return m_helmert_ScaleFactor; }
            set { m_helmert_ScaleFactor = value; }
        }

        [XmlAttribute("MassstabProjektion")]
        public double MassstabProjektion
        {
            get { return m_massstab; }
            set { m_massstab = value; }
        }

        [XmlAttribute("StdAbweichung")]
        public double StdAbweichung
        {
            get { return m_stdAbw; }
            set { m_stdAbw = value; }
        }

        [XmlAttribute("Rotation")]
        public double Rotation
        {
            get { return m_rotation; }
            set { m_rotation = value; }
        }

        [XmlAttribute("MeridianKonvergenz")]
        public double MeridianKonvergenz
        {
            get { return m_MerConv; }
            set { m_MerConv = value; }
        }

        [XmlAttribute("DistXmean")]
        public double DistXmean
        {
            get { return m_distXmean; }
            set { m_distXmean = value; }
        }

        [XmlAttribute("DistYmean")]
        public double DistYmean
        {
            get { return m_distYmean; }
            set { m_distYmean = value; }
        }

        /// <summary>
        /// Written as a GridPoints child element holding the point list.
        /// </summary>
        public List<Point3DUndul> GridPoints
        {
            get { return m_GridPoints; }
            set { m_GridPoints = value; }
        }

    }

    public static class LocSerialize7H
    {
        /// <summary>
        /// Replaces any file at path with the serialized seven-parameter set.
        /// </summary>
        static public void SerializeToXML(OBMENO_7H_xml table, String path)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(OBMENO_7H_xml));
            TextWriter writer = new StreamWriter(path);

            serializer.Serialize(writer, table);
            writer.Close();
        }

        static public OBMENO_7H_xml DeSerializeFromXML(String path)
        {
            XmlSerializer deserializer = new XmlSerializer(typeof(OBMENO_7H_xml));

            TextReader reader = new StreamReader(path);
            // A file whose root element is OBMENO_xml makes Deserialize throw
            // InvalidOperationException, so helmertType should classify the file first when its
            // kind is unknown.
            OBMENO_7H_xml myVi = (OBMENO_7H_xml)deserializer.Deserialize(reader);
            reader.Close();
            return myVi;
        }

    }
    #endregion

    #region Transformation Trans_Diensten
    /// <summary>
    /// Smallest parameter set: a vertical translation, its standard deviation and a height mode,
    /// plus a creation stamp, with no zone or plane parameters.
    /// </summary>
    [Serializable()]
    public class OBMENO_TD_xml
    {

        private string m_dateTime;
        private double m_vTranslation;
        private double m_stdAbw;
        private eHeightMode m_eHeightMode = eHeightMode.GNSS;
        CultureInfo cultInfo = System.Globalization.CultureInfo.InvariantCulture;

        public OBMENO_TD_xml()
        {
            // Stamps local time in the current culture, so the month abbreviation depends on the
            // machine's language. On load the stamp is replaced by the file's DateTime attribute
            // when present, because XmlSerializer assigns attributes after construction.
            m_dateTime = System.DateTime.Now.ToString("dd MMM yyyy HH:mm:ss");
        }

        /// <summary>
        /// Chains to the parameterless constructor so the timestamp is set too.
        /// </summary>
        public OBMENO_TD_xml(double vTrans)
            :this()
        {
            m_vTranslation = vTrans;
        }

        [XmlAttribute("DateTime")]
        public string DateTime
        {
            get { return m_dateTime; }
            set { m_dateTime = value; }
        }

        [XmlAttribute("Vtranslation")]
        public double Vtranslation
        {
            get { return m_vTranslation; }
            set { m_vTranslation = value; }
        }

        [XmlAttribute("StdAbweichung")]
        public double StdAbweichung
        {
            get { return m_stdAbw; }
            set { m_stdAbw = value; }
        }

        /// <summary>
        /// As in OBMENO_xml, a file without HeightMode loads as GNSS.
        /// </summary>
        [XmlAttribute("HeightMode")]
        public eHeightMode HeightMode
        {
            get { return m_eHeightMode; }
            set { m_eHeightMode = value; }
        }

    }
    public static class LocSerializeTD
    {
        /// <summary>
        /// Replaces any existing file at path.
        /// </summary>
        static public void SerializeToXML(OBMENO_TD_xml table, String path)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(OBMENO_TD_xml));
            TextWriter writer = new StreamWriter(path);

            serializer.Serialize(writer, table);
            writer.Close();
        }

        static public OBMENO_TD_xml DeSerializeFromXML(String path)
        {
            XmlSerializer deserializer = new XmlSerializer(typeof(OBMENO_TD_xml));

            TextReader reader = new StreamReader(path);
            // Throws InvalidOperationException when the root element is not OBMENO_TD_xml.
            OBMENO_TD_xml myVi = (OBMENO_TD_xml)deserializer.Deserialize(reader);
            reader.Close();
            return myVi;
        }

    }
    #endregion
}
