/*
 * Defines contour-line styles and a collection that picks the style for a given height.
 * CL_melbeVik_ContourStyle holds one style's step, color, line widths, spline, text and layer
 * settings, and can deep-copy itself. CL_melbeVik_Contours keeps its styles sorted ascending by
 * Step through CL_melbeVik_ContourStyle_Comparer whenever Add or Sort runs. GetStyle routes a
 * height either to the gradient path, which finds the bracketing styles and blends their colors,
 * or to GetIndexStyle, which matches the step exactly in Absolut mode and otherwise uses an fmod
 * test. MinLineFitted and MaxLineFitted snap a height range to the collection's Step, and
 * definitions are stored with XmlSerializer or read from an older line-based text format by
 * Load_OldVersion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Linq.Expressions;
using aldenor.Tools;

namespace aldenor.DGM
{
	/// <summary>
	/// Klasse mit einer Definition eines Höhenliniestiles (Höhlinienschlüssel)
	/// </summary>
    [XmlInclude(typeof(aldenor.DGM.CL_melbeVik_Color))]
	public class CL_melbeVik_ContourStyle
	{
        #region Members
		/// <summary>
		/// Sort key for the collection. In Absolut mode it is compared for exact equality with a
		/// height. In the other non-gradient modes, negative values serve heights below zero, 0
		/// marks the zero contour and positive values serve the rest. In Gradient mode it is the
		/// height at which this style's color applies exactly.
		/// </summary>
		private double m_dStep;				// Schrittweite (MinStep)
        private double m_dStep2;            // Zweiter Abstand für Markierungslinien
        private double m_dStepSpline;       // wird bei splinen verwendet
        private double m_dSplineGewicht;    // Splinegewicht
        private CL_melbeVik_Color m_clColor; 	// Farbe
        private bool m_b3D;                 // Steuert ob die Kontur mit Höhe oder in der Ebene gezeichnet wird
        private bool m_bSpline;             // Erzeuge Spline-Verlauf
        private bool m_bWithText;           // Kontur mit Text kennzeichnen?
        private double m_dWidth;            // Linienstärke
        /// <summary>
        /// Set to half of the main width by the constructors that take a width; GetStyle uses it as
        /// the line width of interpolated gradient contours.
        /// </summary>
        private double m_dWidth2;           // zweite Linienstärke
        private double m_dStepText;         // Abstand der Textanteile in der Kontur (DistanceText)
        private double m_dTextHeight;       // Höhe der Konturtexte
        private int m_nCountDezimal;        // Anzahl der Dezimalstellen bei der Beschriftung in der Kontur
        /// <summary>
        /// Exposed as LayerExtension and written to XML, whereas the full layer name below is
        /// excluded from XML.
        /// </summary>
        private string m_csLayer;           // Layer-Erweiterung bzw. für die Definition des Autocad-Layers (Layerpraefix)
        private string m_csFullLayer;       // Layername bzw. vollständige Layer-Definition
        /// <summary>
        /// Excluded from XML, so a deserialized style starts with false from the parameterless
        /// constructor.
        /// </summary>
        private bool m_bDelLayer;           // Zur Steuerung ob beim Start Konturlinien-Layer gelöscht werden?
        #endregion

        #region Constructors
        /// <summary>
        /// Parameterless constructor, needed by XmlSerializer and used by Clone and Load_OldVersion
        /// as the starting point before fields are overwritten.
        /// </summary>
        public CL_melbeVik_ContourStyle()
		{
			m_dStep=10;  
            m_dStep2=10; 
            m_dStepSpline = 5;

            m_dSplineGewicht = 0;
            // Each style gets its own color object, so changing one style's color does not touch
            // another style created here.
            m_clColor = new CL_melbeVik_Color();  
            m_b3D=false;            
            m_bSpline=false;
            m_bWithText = false;          
            m_dWidth = 0;
            m_dWidth2=0;
            m_dStepText = 100;
            m_dTextHeight = 10;
            m_nCountDezimal = 1;
            m_csLayer = "NN";
            m_csFullLayer = "NN";
            m_bDelLayer = false;
		}
		//-----------------------------------------------------------------------
		public CL_melbeVik_ContourStyle(double dStep,short sColor,string strLayer, double dWidth)
		{
			// Color given as an index. Fields are assigned directly, so the range checks in
			// LineWidth and the other setters do not apply here. The second width is half the
			// first, e.g. dWidth 0.5 gives LineWidth2 0.25.
			m_dStep=dStep; 
            m_dStep2=10;
            m_dStepSpline=5;
            m_dSplineGewicht = 0;
            m_clColor = new CL_melbeVik_Color();
            m_clColor.ColorIndex = sColor;
            m_clColor.ColorType = E_melbeVik_ColorTyp.byINDEX;            
            m_b3D=false;
            m_bSpline=false;
            m_dWidth = dWidth;
            m_dWidth2=dWidth*0.5;
            m_bWithText = false;
            m_dStepText = 100;
            m_dTextHeight = 10;
            m_nCountDezimal = 1;
            m_csLayer = strLayer;
            m_csFullLayer = "NN";
            m_bDelLayer = false;
		}
        //-----------------------------------------------------------------------
		public CL_melbeVik_ContourStyle(double dStep,Color clSysColor,string strLayer, double dWidth)
		{
			m_dStep=dStep; 
            m_dStep2=10;
            m_dStepSpline=5;
            m_dSplineGewicht = 0;
            m_clColor = new CL_melbeVik_Color(); 
            // Color given as a System.Drawing.Color and marked as ARGB, unlike the index-based
            // overloads.
            m_clColor.SysColor =clSysColor;
            m_clColor.ColorType = E_melbeVik_ColorTyp.byARGB;
            m_b3D=false;
            m_bSpline=false;                       
            m_dWidth = dWidth;
            m_dWidth2=dWidth*0.5;
            m_bWithText = false;
            m_dStepText = 100;
            m_dTextHeight = 10;
            m_nCountDezimal = 1;
            m_csLayer = strLayer;
            m_csFullLayer = "NN";
            m_bDelLayer = false;
		}                
        //-----------------------------------------------------------------------
		public CL_melbeVik_ContourStyle(double dStep,Color clSysColor,string strLayer,double dWidth, double dStepSpline)
		{
			m_dStep=dStep; 
            m_dStep2=10;
            m_dStepSpline = dStepSpline;
            m_dSplineGewicht = 0;
            m_clColor = new CL_melbeVik_Color();
            m_clColor.SysColor =clSysColor;
            m_clColor.ColorType = E_melbeVik_ColorTyp.byARGB;
            m_b3D=false;
            // Supplying a spline step is what switches splining on; the overloads without it leave
            // DoSpline false and StepSpline at 5.
            m_bSpline=true;
            m_dWidth = dWidth;
            m_dWidth2=dWidth*0.5;
            m_bWithText = false;
            m_dStepText = 100;
            m_dTextHeight = 10;
            m_nCountDezimal = 1;
            m_csLayer = strLayer;
            m_csFullLayer = "NN";
            m_bDelLayer = false;
		}
        //-----------------------------------------------------------------------
        public CL_melbeVik_ContourStyle(double dStep, short sColor, string strLayer, double dWidth,double dStepText, double dTextHeight, int nCountDezimal)
        {
            m_dStep = dStep;
            m_dStep2 = 10;
            m_dStepSpline = 5;
            m_dSplineGewicht = 0;
            m_clColor = new CL_melbeVik_Color();
            m_clColor.ColorIndex = sColor;
            m_clColor.ColorType = E_melbeVik_ColorTyp.byINDEX;
            m_b3D = false;
            m_bSpline = false;
            m_dWidth = dWidth;
            m_dWidth2 = dWidth * 0.5;
            // The text overloads enable labelling and store spacing, height and decimal count
            // unchecked, so a zero text height passed here is kept even though the TextHeight
            // setter would refuse it.
            m_bWithText = true;
            m_dStepText = dStepText;
            m_dTextHeight = dTextHeight;
            m_nCountDezimal = nCountDezimal;
            m_csLayer = strLayer;
            m_csFullLayer = "NN";
            m_bDelLayer = false;
        }
        //-----------------------------------------------------------------------
        public CL_melbeVik_ContourStyle(double dStep, Color clSysColor, string strLayer, double dWidth, double dStepText, double dTextHeight, int nCountDezimal)
        {
            m_dStep = dStep;
            m_dStep2 = 10;
            m_dStepSpline = 5;
            m_dSplineGewicht = 0;
            m_clColor = new CL_melbeVik_Color();
            m_clColor.SysColor = clSysColor;
            m_clColor.ColorType = E_melbeVik_ColorTyp.byARGB;
            m_b3D = false;
            m_bSpline = false;
            m_dWidth = dWidth;
            m_dWidth2 = dWidth * 0.5;
            m_bWithText = true;
            m_dStepText = dStepText;
            m_dTextHeight = dTextHeight;
            m_nCountDezimal = nCountDezimal;
            m_csLayer = strLayer;
            m_csFullLayer = "NN";
            m_bDelLayer = false;
        }
        //-----------------------------------------------------------------------
        public CL_melbeVik_ContourStyle(double dStep, Color clSysColor, string strLayer, double dWidth, double dStepText, double dTextHeight, int nCountDezimal,double dStepSpline)
        {
            m_dStep = dStep;
            m_dStep2 = 10;
            m_dStepSpline = dStepSpline;
            m_dSplineGewicht = 0;
            m_clColor = new CL_melbeVik_Color();
            m_clColor.SysColor = clSysColor;
            m_clColor.ColorType = E_melbeVik_ColorTyp.byARGB;
            m_b3D = false;
            // Only overload that enables both splining and labelling.
            m_bSpline = true;
            m_dWidth = dWidth;
            m_dWidth2 = dWidth * 0.5;
            m_bWithText = true;
            m_dStepText = dStepText;
            m_dTextHeight = dTextHeight;
            m_nCountDezimal = nCountDezimal;
            m_csLayer = strLayer;
            m_csFullLayer = "NN";
            m_bDelLayer = false;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Schrittweite mit der Hoehenlinien gezeichnet werden sollen
        /// </summary>
        public double Step
        {
            get { return m_dStep; }
            set { m_dStep = value; }
        }
        //-----------------------------------------------------------------------
        /// <summary>
        /// 2. Schrittweite mit der Hoehenlinien gezeichnet werden sollen
        /// </summary>
        public double Step2
        {
            get
            {
                return m_dStep2;
            }
            set
            {
                m_dStep2 = value;
            }
        }
        //-----------------------------------------------------------------------
        public double StepSpline
        {
            get
            {
                return m_dStepSpline;
            }
            set
            {
                m_dStepSpline = value;
            }
        }
        //-----------------------------------------------------------------------
        public double SplineGewicht
        {
            get
            {
                return m_dSplineGewicht;
            }
            set
            {
                m_dSplineGewicht = value;
            }
        }
        //-----------------------------------------------------------------------        
        /// <summary>
        /// soll diese Hoehenlinie gesplint werden
        /// </summary>
        public bool DoSpline
        {
            get
            {
                return m_bSpline;
            }
            set
            {
                m_bSpline = value;
            }
        }
        //-----------------------------------------------------------------------
        /// <summary>
        /// soll diese Hoehenlinie in 3D erstellt werden oder in 2D Layerhoehe
        /// </summary>
        public bool Add_Z
        {
            get
            {
                return m_b3D;
            }
            set
            {
                m_b3D = value;
            }
        }        
        //-----------------------------------------------------------------------
        /// <summary>
        /// gibt die Autocadfarbe der Hoehenlinie an
        /// </summary>
        public CL_melbeVik_Color Color
        {
            get
            {
                return m_clColor;
            }
            set 
            {
                m_clColor = value;
            }
        }             
        //-----------------------------------------------------------------------
        /// <summary>
        ///  gibt die Autocadbreite der Hoehenlinie an
        /// </summary>
        public double LineWidth
        {
            get
            {
                return m_dWidth;
            }
            set
            {
                // Negative widths are dropped silently and the old value stays; 0 is accepted.
                if (value >= 0)
                {
                    m_dWidth = value;
                }
            }
        }        
        //-----------------------------------------------------------------------
        /// <summary>
        ///  Autocadbreite der 2. Hoehenlinie
        /// </summary>
        public double LineWidth2
        {
            get
            {
                return m_dWidth2;
            }
            set
            {
                // Same rule as LineWidth: a negative value leaves the previous second width in
                // place.
                if (value >= 0)
                {
                    m_dWidth2 = value;
                }
            }
        }
        //-----------------------------------------------------------------------
        /// <summary>
        ///  gibt die Layererweiterung für die Hoehenlinie an
        /// </summary>
        public string LayerExtension
        {
            get
            {
                return m_csLayer;
            }
            set
            {
                m_csLayer=value;
            }
        }
        //-----------------------------------------------------------------------
        /// <summary>
        ///  gibt den vollständige Layer für die Hoehenlinie an
        /// </summary>
        [XmlIgnore]
        public string FullLayer
        {
            get
            {
                // Not written to XML, so a style read back from a file has the constructor's value
                // here.
                return m_csFullLayer;
            }
            set
            {
                m_csFullLayer = value;
            }
        }
        //-----------------------------------------------------------------------
        /// <summary>
        /// gibt an ob zu dieser Hoehenlinie ein Text geschrieben werden soll
        /// </summary>
        public bool WithText
        {
            get
            {
                return m_bWithText;
            }
            set
            {
                m_bWithText = value;
            }
        }
        //-----------------------------------------------------------------------
        /// <summary>
        /// gibt die Hoehenvon zu schreibenden Hoehenlinien Texten an
        /// </summary>
        public double TextHeight
        {
            get
            {
                return m_dTextHeight;
            }
            set
            {
                // Zero and negative heights are ignored and the previous value is kept.
                if (value > 0)
                {
                    m_dTextHeight = value;
                }
            }
        }        
        //-----------------------------------------------------------------------
        /// <summary>
        /// gibt den gewuenschten Abstand von Hoehenlinien Texten an
        /// </summary>
        public double DistanceText
        {
            get
            {
                return m_dStepText;
            }
            set
            {
                // As with TextHeight, only positive spacings are stored.
                if (value > 0)
                {
                    m_dStepText = value;
                }
            }
        }
        //-----------------------------------------------------------------------
        /// <summary>
        /// gibt die Anzahl Dezimalstellen von Hoehenlinien Texten an
        /// </summary>
        public int CountDezimal
        {
            get
            {
                return m_nCountDezimal;
            }
            set
            {
                // Zero decimals is allowed; only negative counts are refused.
                if (value >= 0)
                {
                    m_nCountDezimal = value;
                }
            }

        }
        //-----------------------------------------------------------------------
        [XmlIgnore]
        public bool DelLayer
        {
            get
            {
                return m_bDelLayer;
            }
            set
            {
                m_bDelLayer=value;
            }
        }
        #endregion

        #region Public Methods
        //-----------------------------------------------------------------------
        //  Clone
        //-----------------------------------------------------------------------
        public CL_melbeVik_ContourStyle Clone()
        {
            // Starts from a default style and then overwrites every field, so the copy matches the
            // source field for field.
            CL_melbeVik_ContourStyle clStyle = new CL_melbeVik_ContourStyle();

            clStyle.m_dStep = m_dStep;
            clStyle.m_dStep2 = m_dStep2;
            clStyle.m_dStepSpline = m_dStepSpline;
            clStyle.m_dSplineGewicht = m_dSplineGewicht;
            // A new color object is built from the source's instead of sharing the reference, so
            // assigning or changing the clone's Color leaves the original's Color object in place.
            clStyle.m_clColor = new CL_melbeVik_Color(m_clColor);
            clStyle.m_b3D = m_b3D;
            clStyle.m_bSpline = m_bSpline;
            clStyle.m_bWithText = m_bWithText;
            clStyle.m_dWidth = m_dWidth;
            clStyle.m_dWidth2 = m_dWidth2;            
            clStyle.m_dStepText = m_dStepText;
            clStyle.m_dTextHeight = m_dTextHeight;
            clStyle.m_nCountDezimal = m_nCountDezimal;
            clStyle.m_csLayer = m_csLayer;
            clStyle.m_csFullLayer = m_csFullLayer;
            clStyle.m_bDelLayer = m_bDelLayer;

            return clStyle;
        }
        
        #endregion

       
    }
    /// <summary>
    /// Orders styles by Step only, ascending. Styles with equal Step compare as 0, and List.Sort
    /// does not keep their relative order; a NaN Step also compares as equal to everything. Used by
    /// CL_melbeVik_Contours.Sort, which every Add goes through.
    /// </summary>
    internal class CL_melbeVik_ContourStyle_Comparer: IComparer<CL_melbeVik_ContourStyle>
    {
        /// <summary>
        /// Compare zum Vergleich zweier CL_melbeVik_ContourStyle
        /// </summary>
        /// <param name="clStyle1">1. Objekt</param>
        /// <param name="clStyle2">2. Objekt</param>
        /// <returns>-1, wenn style1 kleiner; 0 wenn style1 gleich style2; 1 wenn style1 größer</returns>
        public int Compare(CL_melbeVik_ContourStyle clStyle1, CL_melbeVik_ContourStyle clStyle2)
        {
            if (clStyle1.Step < clStyle2.Step)
            {
                return -1;
            }
            if (clStyle1.Step > clStyle2.Step)
            {
                return 1;
            }
            return 0;
        }

    }
    /// <summary>
	/// Klasse zum Verwalten der Höhenlinienstile (Konturdefinition)
	/// </summary>
    [XmlInclude(typeof(CL_melbeVik_ContourStyle))]
	public class CL_melbeVik_Contours
	{
        #region Konstruktor

		/// <summary>
		/// The list must exist before Clear runs, because Clear empties it rather than creating it.
		/// </summary>
		public CL_melbeVik_Contours()  // Standardkonstruktor
		{
            m_alStyles = new List<CL_melbeVik_ContourStyle>();
            
            Clear();
		}

        //-----------------------------------------------------------------------
        public CL_melbeVik_Contours Clone()
        {
            CL_melbeVik_Contours clCont = new CL_melbeVik_Contours();
            clCont.m_alStyles.Clear();
            
            for (int i = 0; i < m_alStyles.Count; i++)
            {
                // Each style is deep-copied, and Add re-sorts after every insert, so the copy's
                // list ends up ordered by Step even if the source list was set unsorted through
                // Styles.
                clCont.Add(this[i].Clone());
            }
            // The constructor's Clear reset these settings, so each one is copied over here,
            // including the XML-excluded file names and layer prefix.
            clCont.m_bFitMin = m_bFitMin;
            clCont.m_bFitMax = m_bFitMax;
            clCont.m_dStep = m_dStep;
            clCont.m_dMinLine = m_dMinLine;
            clCont.m_dMaxLine = m_dMaxLine;
            clCont.m_eDefType = m_eDefType;
            clCont.m_csFileName=m_csFileName;
            clCont.m_csFileNameLastUsed = m_csFileNameLastUsed;  
            clCont.m_bUseStdLayerPraefix = m_bUseStdLayerPraefix;
            clCont.m_csLayerPraefix = m_csLayerPraefix;

            return clCont;
        }

        #endregion
        #region Private Felder
        private bool m_bFitMin;             // ob die MinContour auf die Schrittweite eingepasst werden soll (wichtig bei Serialisieren)
		private bool m_bFitMax;             // ob die MaxContour auf die Schrittweite eingepasst werden soll (wichtig bei Serialisieren)
		/// <summary>
		/// Collection-wide step, separate from each style's Step: it drives MinLineFitted,
		/// MaxLineFitted and the tolerances in GetIndexStyle.
		/// </summary>
		private double m_dStep;             // Schrittweite für die Konturierung
        private double m_dMinLine;          // untere Schranke Konturabschnitt 
        private double m_dMaxLine;          // obere Schranke Konturabschnitt 
		private E_ContourDefType m_eDefType;    // relative, absolute oder farbliche Konturlinien 
        private List<CL_melbeVik_ContourStyle> m_alStyles; // Konturdefinitionen
        private string m_csFileName;            // Dateiname aktuelle Definition 
        private string m_csFileNameLastUsed;    // Zuletzt verwendetet Datei (ohne Pfad)
        private bool m_bUseStdLayerPraefix;    // soll Layerpraefix aus melbeVik verwendet werden oder nicht (Layerpräfix ist im Bereich der Layerkonfiguration)
        private string m_csLayerPraefix;     // Layerpraefix (wenn LayerPraefix von melbeVik nicht verwendet wird)
        #endregion

        #region Öffentliche Funktionen

        /// <summary>
        /// Serialized as repeated Styles elements. The setter stores the given list as it is,
        /// without sorting, so lookups that rely on ascending Step need a Sort call afterwards.
        /// </summary>
        [XmlElement("Styles")]
        public List<CL_melbeVik_ContourStyle> Styles
        {
            get
            {
                return m_alStyles;
            }
            set
            {
                m_alStyles=value;
            }
        }
        /// <summary>
        /// Index access that returns null for an out-of-range index instead of throwing.
        /// </summary>
        [XmlIgnore()]
        public CL_melbeVik_ContourStyle this[int nIndex] 
        {
            get
            {
                if ((nIndex < 0) || (nIndex >= m_alStyles.Count))
                {
                    return null;
                }
                return m_alStyles[nIndex];
            }
            set
            {
                // The setter reuses the getter's range check, so it only replaces an existing slot
                // and never grows the list; a slot that already holds null is treated as missing
                // and throws as well. Assigning does not re-sort.
                if (this[nIndex] != null)
                {
                    m_alStyles[nIndex] = value;
                    return;
                }
                throw new IndexOutOfRangeException("Es existiert kein ContourStyle mit Index="+nIndex.ToString());
            }
        }
        public int Count
        {
            get
            {
                return m_alStyles.Count;
            }
        }
        /// <summary>
        /// Read by MinLineFitted; when false the stored MinContour is returned unchanged.
        /// </summary>
        public bool FitMin
        {
            get
            {
                return m_bFitMin;
            }
            set
            {
                m_bFitMin = value;
            }
        }
        public bool FitMax
        {
            get 
            {
                return m_bFitMax;
            }
            set
            {
                m_bFitMax = value;
            }
        }
        public double Step
		{
			get 
			{
				return m_dStep;
			}
			set
			{
				// Zero and negative steps are ignored here, keeping the step positive when set
				// through this property; Load_OldVersion writes the field directly.
				if (value>0)
				{
					m_dStep = value;
				}
			}
		}
		public double MinContour
		{
			get 
			{
				return m_dMinLine;
			}
			set
			{
                   // No check against MaxContour; the two bounds may be stored in either order.
                   m_dMinLine = value;
			}
		}
		public double MaxContour
		{
			get
			{
				return m_dMaxLine;
			}
			set
			{
                m_dMaxLine = value;
			}
		}
		/// <summary>
		/// Gradient switches GetStyle to color blending, Absolut to exact step matching, and any
		/// other value to the fmod search in GetIndexStyle.
		/// </summary>
		public E_ContourDefType ContourDefinitionType
		{
			get
			{
				return m_eDefType;
			}
			set
			{
				m_eDefType = value;
			}
		}
        /// <summary>
        /// Property FileName
        /// </summary>
        [XmlIgnore()]
        public string FileName
        {
            get
            {
                return m_csFileName;
            }
            set
            {
                m_csFileName = value;
            }
        }
        /// <summary>
        /// Property FileNameLastUsed
        /// </summary>
        [XmlIgnore()]
        public string FileNameLastUsed
        {
            get
            {
                return m_csFileNameLastUsed;
            }
            set
            {
                m_csFileNameLastUsed = value;
            }
        }
        //-----------------------------------------------------------------------
        // Layerpräfix, der melbeVik-Layerpräfix kann verwendet werden wird aber 
        // so für die Serialisierung nicht benötigt (daher XmlIgnore)
        //-----------------------------------------------------------------------
        /// <summary>
        /// Property Layer-Präfix wenn der Layerpräfix von melbeVik nicht verwendet wird
        /// </summary>
        [XmlIgnore()]
        public string LayerPraefix
        {
            get
            {
                return m_csLayerPraefix;
            }
            set
            {
                m_csLayerPraefix=value;
            }
        }
        /// <summary>
        /// soll melbeVik-Layerpräfix verwendet werden oder nicht
        /// </summary>
        [XmlIgnore()]
        public bool UseStdLayerPraefix
        {
            get
            {
                return m_bUseStdLayerPraefix;
            }
            set
            {
                m_bUseStdLayerPraefix = value;
            }
        }

        //-----------------------------------------------------------------------
		public void Clear()
		{
            m_bFitMin = true;
            m_bFitMax = true;
            m_dStep = 10;
            m_dMinLine = 0.0;
            m_dMaxLine = 0.0;
            m_eDefType = E_ContourDefType.Relativ;
            m_csFileName = "";
            m_csFileNameLastUsed = "";
            m_bUseStdLayerPraefix = true;
            m_csLayerPraefix = "";

            m_alStyles.Clear();
        }
		//-----------------------------------------------------------------------
        public void CreateDefault()
        {
            // Adds one default style with step 10 without re-sorting.
            CL_melbeVik_ContourStyle clStyle = new CL_melbeVik_ContourStyle();
            m_alStyles.Add(clStyle);
        }
        //-----------------------------------------------------------------------
        public double MinLineFitted(double dZmin)
        {
            // Without fitting, or with a non-positive step, the stored MinContour is returned and
            // dZmin is ignored.
            if ((m_dStep <= 0) || (!m_bFitMin))
            {
                return m_dMinLine;
            }
            double dZ;
            // Returns the smallest multiple of the step not below dZmin. The cast truncates toward
            // zero, so the start is at or below dZmin for positive values and at or above it for
            // negative ones, and the loop only moves upward. Example, step 10: dZmin 23.4 starts
            // at 20 and ends at 30; dZmin -23.4 returns -20 directly.
            int nZ = ((int)(dZmin / m_dStep));
            dZ = m_dStep * nZ;
            // The 1e-11 slack lets a dZmin a hair above a multiple, such as 30.000000000001 with
            // step 10, still yield 30 instead of 40.
            while (dZ < dZmin - 0.00000000001)
            {
                nZ++;
                dZ = m_dStep * nZ;
            }
            // Rounding to six decimals removes floating-point residue such as 0.1 * 3 =
            // 0.30000000000000004; MaxLineFitted does not round.
            dZ = Math.Round(dZ, 6);
            return dZ;
        }
        //-----------------------------------------------------------------------
        public double MaxLineFitted(double dZmax)
        {
            // Same fallback to the stored MaxContour as in MinLineFitted.
            if ((m_dStep <= 0) || (!m_bFitMax))
			{
                return m_dMaxLine;
			}
            double dZ;
            // Returns the largest multiple of the step not above dZmax, starting one multiple
            // above the truncated quotient and stepping down. Example, step 10: dZmax 47.2 starts
            // at 50 and ends at 40; dZmax -23.4 starts at -10 and ends at -30.
            int nZ = ((int)(dZmax / m_dStep))+1;
            dZ = m_dStep * nZ;
            while (dZ > dZmax + 0.00000000001)
            {
                nZ--;
                dZ = m_dStep * nZ;
            }
            return dZ;
        }
        //-----------------------------------------------------------------------
        public int GetIndexStyle(double dZaktuell)
        {
            // Returns the position of the style for a height, or -1 for an empty list or when no
            // style fits.
            if (m_alStyles.Count == 0)
            {
                return -1;
            }
            int nReturn = -1;
            int i;
            if (this.m_eDefType == aldenor.DGM.E_ContourDefType.Absolut)
            {
                // Absolute mode wants an exact Step equal to the height.
                for (i = 0; i < m_alStyles.Count; i++)
                {
                    // Absolut mode needs bit-exact equality between Step and the height, so a
                    // height computed as 99.99999999 does not find a style with Step 100; the
                    // first equal entry wins.
                    if (this[i].Step == dZaktuell)
                    {
                        return i;
                    }
                }
                return -1;
            }
            double dTest;
            // an diesen Stellen nur Anpassung bei Relativ und Farbkonturen
            int nIndMittelkontur;
            // Tolerances scale with the collection step, not with the style being tested: step 10
            // gives dValue 1e-7 and dValue2 1.1e-7.
            double dValue = m_dStep*0.00000001;
            double dValue2 = m_dStep*0.000000011;
            nIndMittelkontur = -1;
             // Looks for a style with Step 0, the zero contour. The loop stops before the last
             // entry, so a zero style that is the only or the last entry is not found here; with
             // the list sorted it lies between the negative and positive steps.
             for ( i = 0; i < m_alStyles.Count - 1; i++)
             {
                 if (this[i].Step == 0)
                 {
                     nIndMittelkontur = i;// nicht ersetzen sonst falscher index
                     break;
                 }
             }
             // Mittelkontur?
             if (dZaktuell == 0 && nIndMittelkontur != -1)
             {
                 return nIndMittelkontur;
             }

            // Negative heights use the negative-step styles, but only if the first, smallest step
            // is negative; otherwise they fall through to the positive-step search with their
            // absolute value.
            if (dZaktuell < 0 && m_alStyles[0].Step < 0)
                {
                    // kontur trenner wird zuerst unter und dann über 0 abzahlen
                    for (i = 0; i < m_alStyles.Count - 1; i++)
                    {
                        // Walks from the most negative step toward zero and stops at the first
                        // non-negative one; this loop also skips the last entry. With steps -50,
                        // -10, 0, 10, 50 and height -100, the -50 style is tested first and
                        // returned as index 0 if it passes, before -10 is tried.
                        if (this[i].Step >= 0)
                        {
                            break;
                        }
                        dTest = Math.Abs(this[i].Step);
                        // The height's magnitude is offset by dValue before the fmod call and
                        // shifted back afterwards, and a style matches when the magnitude of that
                        // result stays below dValue2, a bound tied to the collection step.
                        if (Math.Abs(CL_aldenorTools.fmod(Math.Abs(dZaktuell) + dValue, dTest) - dValue) < dValue2)
                        {
                            nReturn = i;
                            break;
                        }
                    }
                }
            else
            {
                    // The positive branch walks from the largest step downward and stops at the
                    // first non-positive one, so when several styles pass, the one with the
                    // largest step is returned; e.g. with steps 10 and 50, a height passing both
                    // gets the 50 style.
                    for (i = m_alStyles.Count - 1; i >= 0; i--)
                    {
                        if (this[i].Step <= 0)
                        {
                            break;
                        }
                        dTest = this[i].Step;
                        if (Math.Abs(CL_aldenorTools.fmod(Math.Abs(dZaktuell) + dValue, dTest) - dValue) < dValue2)
                        {
                            nReturn = i;
                            break;
                        }
                    }
                }
            
             // -1 when no style passed, which GetStyle turns into null.
             return nReturn;
        }
        /// <summary>
        /// Gradient lookup on the ascending list: returns -1 below the first Step, the index i with
        /// Step[i] &lt;= height &lt; Step[i+1] when one exists, and otherwise the last index.
        /// Example with steps 0, 100, 200: height 150 gives 1, height 250 gives 2, height -5 gives
        /// -1.
        /// </summary>
        public int GetIndexStyleGradient(double dZaktuell)
        {
            if (m_alStyles.Count == 0)
            {
                return -1;
            }
            if (dZaktuell < this[0].Step)
		{
                return -1;
		}
            for (int i = 0; i < m_alStyles.Count - 1; i++)
            {
                if ((this[i].Step<=dZaktuell)&&(dZaktuell<this[i+1].Step))
                {
                    return i;
                }
            }
            return m_alStyles.Count - 1;
        }
        /// <summary>
        /// Blends the colors of the style at nIndex and the next one linearly by the height's
        /// position between their Steps; the caller must make sure nIndex + 1 exists.
        /// </summary>
        internal CL_melbeVik_Color GetColorGradient(double dValue, int nIndex)
        {
            // anteilige Farber zwischen zwei Styles ermitteln (mischen)
            CL_melbeVik_ContourStyle stark = (this[nIndex]);
            CL_melbeVik_ContourStyle ststgrade = (this[nIndex + 1]);
            // Fraction of the way from the lower to the upper step, e.g. steps 100 and 200 with
            // height 150 give 0.5.
            double dAnt = (dValue - stark.Step) / (ststgrade.Step - stark.Step);
            // At the lower bound the lower style's own color object is returned, not a copy.
            if (dAnt == 0)
            {
                // exakt der untere Grenzwert
                return stark.Color;
            }
            Color clColor1 = Color.FromArgb(stark.Color.Argb);
            Color clColor2 = Color.FromArgb(ststgrade.Color.Argb);
            // Each channel moves by the truncated share of the difference. Example, red (255,0,0)
            // to blue (0,0,255) at 0.5: R = 255 + (int)(-127.5) = 128, B = 0 + 127 = 127.
            // Color.FromArgb with three channels yields an opaque color, so the lower color's
            // alpha is not carried over.
            int nR = clColor1.R + (int)((clColor2.R - clColor1.R) * dAnt);
            int nG = clColor1.G + (int)((clColor2.G - clColor1.G) * dAnt);
            int nB = clColor1.B + (int)((clColor2.B - clColor1.B) * dAnt);
            CL_melbeVik_Color clTempColor = new CL_melbeVik_Color()
            {
                Argb = Color.FromArgb(nR, nG, nB).ToArgb()
            };
            return clTempColor;
        }
        /// <summary>
        /// in dieser Methode: berechne prozentualen Anteil (dAnt) des aktuellen Z
        /// von Style[z - 1] zu Style[Z]
        /// </summary>
        public CL_melbeVik_ContourStyle GetStyle(double dZaktuell)
        {
            
            int nIndex = -1;
            // Gradient mode returns a style for any height inside the covered step range; the
            // other modes return the stored style chosen by GetIndexStyle, or null.
            if (this.m_eDefType == E_ContourDefType.Gradient)
            {

                nIndex = GetIndexStyleGradient(dZaktuell);
                if (nIndex < 0)
                {
                    return null;
                }
                // At the last index only an exact hit is valid; heights above the top step get no
                // style.
                if (nIndex == ( Count-1))
                {
                    // oberster Wert ohne genaue Entsprechung
                    if (dZaktuell > this[nIndex].Step)
                    {
                        return null;
                    }
                }
                // An exact hit on a Step returns the stored style itself, so changes made by the
                // caller alter the collection.
                if (dZaktuell == this[nIndex].Step)
                {
                    return this[nIndex];
                }
                
                // Between two steps a clone of the lower style is returned with the second line
                // width, no text and the blended color; nIndex + 1 exists here because the last
                // index only gets past the checks above on an exact hit.
                CL_melbeVik_ContourStyle clTemp = this[nIndex].Clone();
                clTemp.LineWidth = clTemp.LineWidth2;
                clTemp.WithText = false;
                clTemp.Color=GetColorGradient(dZaktuell, nIndex);
                return clTemp;
            }
            // Non-gradient modes also return the stored instance, not a copy.
            nIndex = GetIndexStyle(dZaktuell);
            if (nIndex < 0)
            {
                return null;
            }
            return this[nIndex];

        }
        //-----------------------------------------------------------------------
		public int Add(CL_melbeVik_ContourStyle clNewStyle)
		{
			// Appends and then re-sorts the whole list, so the returned value is the new style's
			// sorted position. IndexOf compares by reference because this class has no Equals
			// override, so adding the same instance twice reports its first position.
			m_alStyles.Add(clNewStyle);
			Sort(-1);
			return m_alStyles.IndexOf(clNewStyle);
		}
        //-----------------------------------------------------------------------
		public void RemoveAt(int nIndex)
		{
            // Removal keeps the order intact, so no sort is needed; an invalid index throws from
            // List.RemoveAt.
            m_alStyles.RemoveAt(nIndex);
		}
        //-----------------------------------------------------------------------
        public int IndexOf(CL_melbeVik_ContourStyle clAktStyle)
        {
            return m_alStyles.IndexOf(clAktStyle);
        }
        //-----------------------------------------------------------------------
        public int Sort(int nAktIndex)
        {
            // Sorts by Step and returns where the style formerly at nAktIndex now sits, so a
            // caller's selection can follow it; -1 means no selection and comes back unchanged, as
            // does any index when fewer than two styles exist.
            if (m_alStyles.Count < 2)
            {
                return nAktIndex;
            }
            CL_melbeVik_ContourStyle clAkt = null;
            if (nAktIndex >= 0)
            {
                clAkt = this[nAktIndex];
            }
            m_alStyles.Sort(new CL_melbeVik_ContourStyle_Comparer());
            if (nAktIndex < 0)
            {
                return nAktIndex;
            }
            // An out-of-range nAktIndex gives a null clAkt, and the result is -1 unless the list
            // holds null entries.
            return m_alStyles.IndexOf(clAkt);
        }
        #endregion
        #region Datei I/O und Funktionen

        //-----------------------------------------------------------------------
        public bool Load_OldVersion(string csFileName)
        {
            // Success flag; stays false unless the whole parse finishes.
            bool bruck = false;
            // Clear wipes the file names, so both are saved first and restored afterwards.
            string strPathAktFile_Old = m_csFileName;
            string strPathLastUsedFile_old = m_csFileNameLastUsed;
            Clear();
            m_csFileName = strPathAktFile_Old;
            m_csFileNameLastUsed = strPathLastUsedFile_old;

            // The reader is opened before the try block, so a missing or unreadable file throws to
            // the caller instead of returning false.
            StreamReader sr = new StreamReader(csFileName);
            if (sr == null)
            {
                return false;
            }
            m_alStyles.Clear();
            try
            {
                string strZeile;
                strZeile = sr.ReadLine();
                char[] chSepa = { ' ', '\t', ';' };
                string[] strAuf; // splitfelder
                // The first line gives the number of style lines that follow. Each style line
                // holds eleven fields separated by space, tab or semicolon, in the order step,
                // color index, 3D flag, spline flag, text flag, text spacing, text height,
                // decimals, layer extension, line width, spline step.
                int nCount = Int32.Parse(strZeile.Trim());

                for (int i = 0; i < nCount; i++)
                {
                    strZeile = sr.ReadLine();
                    CL_melbeVik_ContourStyle clStyle = new CL_melbeVik_ContourStyle();
                    // Split with a limit of 2 peels off one field at a time and keeps the rest
                    // intact; a line with too few fields makes strAuf[1] fail, and the catch below
                    // turns that into a failed load. Numbers are parsed with the current culture's
                    // format.
                    strAuf = strZeile.Split(chSepa, 2);
                    clStyle.Step = double.Parse(strAuf[0].Trim());
                    strZeile = strAuf[1].Trim();
                    strAuf = strZeile.Split(chSepa, 2);
                    // The old format only knows index colors, so the type is forced to byINDEX.
                    clStyle.Color.ColorIndex = Int16.Parse(strAuf[0].Trim());
                    clStyle.Color.ColorType = E_melbeVik_ColorTyp.byINDEX;
                    strZeile = strAuf[1].Trim();
                    strAuf = strZeile.Split(chSepa, 2);
                    // A flag counts as true only for the value 1; any other integer gives false.
                    clStyle.Add_Z = (Int32.Parse(strAuf[0].Trim()) == 1);
                    strZeile = strAuf[1].Trim();
                    strAuf = strZeile.Split(chSepa, 2);
                    clStyle.DoSpline = (Int32.Parse(strAuf[0].Trim()) == 1);// 0/ 1
                    strZeile = strAuf[1].Trim();
                    strAuf = strZeile.Split(chSepa, 2);
                    clStyle.WithText = (Int32.Parse(strAuf[0].Trim()) == 1);
                    strZeile = strAuf[1].Trim();
                    strAuf = strZeile.Split(chSepa, 2);
                    // These go through the property setters, so a non-positive spacing or text
                    // height, or a negative decimal count or width, is ignored and the default
                    // stays.
                    clStyle.DistanceText = double.Parse(strAuf[0].Trim());
                    strZeile = strAuf[1].Trim();
                    strAuf = strZeile.Split(chSepa, 2);
                    clStyle.TextHeight = double.Parse(strAuf[0].Trim());
                    strZeile = strAuf[1].Trim();
                    strAuf = strZeile.Split(chSepa, 2);
                    clStyle.CountDezimal = Int32.Parse(strAuf[0].Trim());
                    strZeile = strAuf[1].Trim();
                    strAuf = strZeile.Split(chSepa, 2);
                    // The layer extension is a single token, since any of the separators ends it.
                    clStyle.LayerExtension = strAuf[0].Trim();
                    strZeile = strAuf[1].Trim();
                    strAuf = strZeile.Split(chSepa, 2);
                    clStyle.LineWidth = double.Parse(strAuf[0].Trim());
                    strZeile = strAuf[1].Trim();
                    strAuf = strZeile.Split(chSepa, 2);
                    clStyle.StepSpline = double.Parse(strAuf[0].Trim());
                    m_alStyles.Add(clStyle);

                }
                // If a line follows the styles, it holds the collection step, MinContour and
                // MaxContour, followed by the FitMin and FitMax flags.
                if (sr.Peek() > -1)
                {
                    strZeile = sr.ReadLine();
                    m_bFitMin = true;// Default
                    m_bFitMax = true;// Default
                    strAuf = strZeile.Split(chSepa, 2);
                    // Assigned directly, so unlike the Step setter a zero or negative step is
                    // accepted.
                    m_dStep = double.Parse(strAuf[0].Trim());
                    strZeile = strAuf[1].Trim();
                    strAuf = strZeile.Split(chSepa, 2);
                    m_dMinLine = double.Parse(strAuf[0].Trim());
                    strZeile = strAuf[1].Trim();
                    strAuf = strZeile.Split(chSepa, 2);
                    m_dMaxLine = double.Parse(strAuf[0].Trim());
                    strZeile = strAuf[1].Trim();
                    // Failures while reading the two fit flags are swallowed; each flag not yet
                    // parsed keeps the true set above.
                    try
                    {
                        strAuf = strZeile.Split(chSepa, 2);
                        m_bFitMin = (Int32.Parse(strAuf[0].Trim()) == 1);
                        strZeile = strAuf[1].Trim();
                        strAuf = strZeile.Split(chSepa, 2);
                        m_bFitMax = (Int32.Parse(strAuf[0].Trim()) == 1);
                        strZeile = strAuf[1].Trim();
                    }
                    catch
                    {

                    }


                }
                // Sorting restores the ascending Step order the lookups rely on, whatever order
                // the file used.
                Sort(-1);
                bruck = true;
            }
            catch
            {
             
            }
            finally
            {
                sr.Close();
            }
            // On failure the collection is reset to defaults and only the current file name is
            // restored, so FileNameLastUsed ends up empty.
            if (!bruck)
            {
                Clear();
                m_csFileName = strPathAktFile_Old;
            }
            return (bruck);
        }
        //-----------------------------------------------------------------------
        public bool Serialize(string csFileName)
        {
            // Returns false for a null or empty path or any write or serialization failure;
            // FileName is updated only after a successful write.
            if ((csFileName==null)||(csFileName.Length <= 0))
            {
                return false;
            }
            TextWriter textWriter = null;
            try
            {
                // StreamWriter replaces the contents of an existing file.
                textWriter = new StreamWriter(csFileName);
                // Properties marked XmlIgnore are not written: the file names, the layer prefix
                // settings, the indexer, and each style's FullLayer and DelLayer.
                XmlSerializer serializer = new XmlSerializer(this.GetType());
                serializer.Serialize(textWriter, this);
                m_csFileName = csFileName;
                return true;
            }
            catch (Exception ex)
            {
                // A file that could not be written returns false.
                string str = ex.Message;
                if (ex.InnerException != null)
                {
                    str += ex.InnerException.Message;
                }
                return false;
            }
            finally
            {
                // The writer is closed on every path, including after a failed serialization.
                if (textWriter != null)
                {
                    textWriter.Close();
                }
            }
        }
        //-----------------------------------------------------------------------
        public static CL_melbeVik_Contours Deserialize(string csFilename)
        {
            // Builds a new collection from an XML file and returns null instead of throwing for an
            // empty name, a missing file or any failure.
            if (String.IsNullOrEmpty(csFilename))
            {
                return null;
            }
            if (!File.Exists(csFilename))
            {
                return null;
            }
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(CL_melbeVik_Contours));
                FileStream fs = new FileStream(csFilename, FileMode.Open, FileAccess.Read);
                try
                {
                    // The loaded styles keep the file's order and are not re-sorted here; the
                    // XML-excluded properties hold the constructor's Clear defaults, and FileName
                    // is not set to csFilename.
                    CL_melbeVik_Contours clStyles = (CL_melbeVik_Contours)serializer.Deserialize(fs);

                    fs.Close();
                    return clStyles;
                }
                catch (Exception ex)
                {
                    string str = ex.Message;
                    if (ex.InnerException != null)
                    {
                        str += ex.InnerException.Message;
                    }
                    // Closing here covers a failed parse; the outer catch covers failures creating
                    // the serializer or opening the file.
                    if (fs != null)
                    {
                        fs.Close();
                    }
                    return null;
                }
            }
            catch (Exception ex)
            {
                string str = ex.Message;
                if (ex.InnerException != null)
                {
                    str += ex.InnerException.Message;
                }
                return null;
            }



        }
        #endregion
    }
}
