using System.Xml.Serialization;
using System.Collections.Generic;
using System;

namespace MinoTra
{
    /// <summary>
    /// Structure for point attributes.
    /// </summary>
    public class ValStruct
    {
        /// <summary>
        /// constructor.
        /// </summary>
        public ValStruct() { }

        /// <summary>
        /// constructor.
        /// </summary>
        /// <param name="name">Name of attribute: "ZoneOfPoint", "TypeOfTerrain", "MarkingType", "MarkingProb", "CheckState", "PointClass", "Level_1", "Level_2", "Level_3".</param>
        /// <param name="value">Value of named attribute: ZoneOfPoint = numeric or "auto", TypeOfTerrain="open", "building", "tree", "bridge", "other", MarkinType = ok"", "pillar", "pfosten", "schornstein,"tv", "monument", "wasserstand"</param>
        public ValStruct(string name, string value)
        {
            // Both fields are written as XML attributes, so the element carries no child content.
            Name = name;
            Value = value;
        }

        /// <summary>
        /// Attribute name.
        /// </summary>
        [XmlAttribute("name")]
        public string Name;

        /// <summary>
        /// Attribute value.
        /// </summary>
        [XmlAttribute("value")]
        public string Value;
    }

    /// <summary>
    /// LocEntry structure.
    /// </summary>
    public class LocEntry
    {
        private string m_id;
        private double m_restklaffeHoehe;
        private double m_restklaffeLage;
        /// <summary>
        /// Has 12 slots, one per ePointAttributes value in enum order. More than 12 enum values
        /// makes the constructors throw IndexOutOfRangeException. Fewer leaves trailing null
        /// entries.
        /// </summary>
        private ValStruct[] m_pointAttrs = new ValStruct[12];
        private bool m_useHoehe = true;
        private bool m_useLage = true;
        private ePointType m_pointType = ePointType.NichtBekannt;

        /// <summary>
        /// Constructor.
        /// </summary>
        public LocEntry()
        {
            // Every attribute starts with its enum name and an empty value. That gives each point
            // the full attribute list even before values are set.
            int i = 0;

            foreach (ePointAttributes item in Enum.GetValues(typeof(ePointAttributes)))
            {
                m_pointAttrs[i++] = new ValStruct(item.ToString(), "");
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public LocEntry(string id)
        {
            int i = 0;

            foreach (ePointAttributes item in Enum.GetValues(typeof(ePointAttributes)))
            {
                m_pointAttrs[i++] = new ValStruct(item.ToString(), "");
            }

            m_id = id;
        }

        /// <summary>
        /// Restklaffe Hoehe.
        /// </summary>
        [XmlIgnore]
        public double RestKlaffeHoehe
        {
            get { return m_restklaffeHoehe; }
            set { m_restklaffeHoehe = value; }
        }

        /// <summary>
        /// Restklaffe Lage.
        /// </summary>
        [XmlIgnore]
        public double RestKlaffeLage
        {
            get { return m_restklaffeLage; }
            set { m_restklaffeLage = value; }
        }

        /// <summary>
        /// Use Lage.
        /// </summary>
        [XmlIgnore]
        public bool UseLage
        {
            get { return m_useLage; }
            set { m_useLage = value; }
        }

        /// <summary>
        /// Use Hoehe.
        /// </summary>
        [XmlIgnore]
        public bool UseHoehe
        {
            get { return m_useHoehe; }
            set { m_useHoehe = value; }
        }

        /// <summary>
        /// Point Type.
        /// </summary>
        [XmlIgnore]
        public ePointType Pointtype
        {
            get { return m_pointType; }
            set { m_pointType = value; }
        }

        /// <summary>
        /// Gets or sets the point identifier.
        /// </summary>
        [XmlAttribute("id")]
        public string id
        {
            get { return m_id; }
            set { m_id = value; }
        }

        /// <summary>
        /// Attributes.
        /// </summary>
        public ValStruct[] PointAttrs
        {
            get { return m_pointAttrs; }
            set { m_pointAttrs = value; }
        }
    }

    /// <summary>
    /// Loc points.
    /// </summary>
    public class LocPoints
    {
        private string m_id;
        private List<LocEntry> m_points;
        /// <summary>
        /// Written as the units note unless a loaded file supplies its own.
        /// </summary>
        private ValStruct m_units = new ValStruct("Units", "WGS84, Decimal Degrees, Metric");

        /// <summary>
        /// Constructor.
        /// </summary>
        public LocPoints()
        {
            // The list is created in both constructors, so Points is non-null unless a caller
            // assigns null.
            m_points = new List<LocEntry>();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="id">Header Id.</param>
        public LocPoints(string id)
        {
            m_points = new List<LocEntry>();
            m_id = id;
        }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        [XmlAttribute("id")]
        public string id
        {
            get { return m_id; }
            set { m_id = value; }
        }

        /// <summary>
        /// Map points list.
        /// </summary>
        public List<LocEntry> Points
        {
            get { return m_points; }
            set { m_points = value; }
        }

        /// <summary>
        /// Unit message.
        /// </summary>
        public ValStruct Unitvalue
        {
            get { return m_units; }
            set { m_units = value; }
        }
    }
}
