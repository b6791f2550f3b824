/*
 * Models one diagram axis, either value-based or date-based, running vertically or horizontally,
 * and draws it into a VectorDraw document as lines and texts. Draw dispatches by type to DrawWerte
 * or DrawDatum. These draw the base line, ticks, labels and legend, and record the absolute
 * drawing positions of labelled ticks in m_liGrid. DrawGrid later reads that list to draw full
 * grid lines or short crossing marks; the DrawPunktNr variants can replace the list with
 * point-number positions. Every entity gets an extended-data record from CreateXData and joins the
 * group named after m_nId. GetExtData reads that same record back to rebuild the axis settings
 * from a drawn entity.
 */
using System;
using System.Collections.Generic;
using VectorDraw.Geometry;
using VectorDraw.Professional.Constants;
using VectorDraw.Professional.ErrorManager;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Professional.vdSelections;
using aldenor.VDRAW;
using aldenor.GEO;

namespace aldenor.Achse
{
	/// <summary>
	/// Holds one axis's settings plus the grid positions gathered while drawing. The fields are
	/// internal, so code in the same assembly can bypass the properties.
	/// </summary>
	public class aldenorAchse
	{

		/// <summary>
		/// Selects which range fields apply. Value uses m_dMin through m_dFaktorFmt; any other type
		/// uses the date fields m_dtMinDate through m_eDoStepTxt with m_szMaske.
		/// </summary>
		internal eAchsTyp		m_eTyp;
		internal eAchsVersion	m_eVersion;
		/// <summary>
		/// Format mask for date labels and for the dates shown by Info. GetExtData restores it from
		/// record entry 25 only when that entry exists.
		/// </summary>
		internal string			m_szMaske;
		internal DateTime		m_dtMinDate;
		internal DateTime		m_dtMaxDate;
		/// <summary>
		/// Number of m_eDoStep units between unlabelled date ticks. DrawDatumTickMarks draws
		/// nothing unless this is positive.
		/// </summary>
		internal int			m_nStep;
		/// <summary>
		/// Number of m_eDoStepTxt units between labelled date ticks. DrawDatum advances by this on
		/// every pass.
		/// </summary>
		internal int			m_nStepTxt;
		internal eTicksEvery	m_eDoStep;
		internal eTicksEvery	m_eDoStepTxt;
		internal double			m_dMin;
		internal double			m_dMax;
		/// <summary>
		/// When true, the tick whose value equals m_dNoMarke exactly is left out entirely, with
		/// neither tick nor label.
		/// </summary>
		internal bool			m_bDoNoMarke;
		internal double			m_dNoMarke;
		/// <summary>
		/// Distance in value units between neighbouring ticks. DrawWerte divides by it to find the
		/// first and last candidate tick.
		/// </summary>
		internal double			m_dStep;
		/// <summary>
		/// Ticks whose value is a multiple of this (within the tolerance in iDoMarkierungText) get
		/// full length and a label. All other ticks are half length.
		/// </summary>
		internal double			m_dStepTxt;
		/// <summary>
		/// Composite format string applied with the invariant culture to each labelled value times
		/// m_dFaktorFmt.
		/// </summary>
		internal string			m_szFormat;
		/// <summary>
		/// Scales only the label text. For example, with a factor of 0.001 a tick at 5000 is
		/// labelled 5.00 under "{0:F2}", while its position still uses 5000.
		/// </summary>
		internal double			m_dFaktorFmt;
		/// <summary>
		/// Colour index passed to every created entity after a cast to short.
		/// </summary>
		internal int			m_nFarbe;
		internal double			m_dTextHoehe;
		/// <summary>
		/// Full tick length. Zero or negative selects twice the text height instead. Unlabelled
		/// ticks use half of whichever length applies.
		/// </summary>
		internal double			m_dLenMarks;
		/// <summary>
		/// When true, DrawWerte and DrawDatum append each labelled tick's coordinate to m_liGrid,
		/// except one that lies exactly on the base point.
		/// </summary>
		internal bool			m_bSaveGrid;
		internal eAchsRichtung	m_eRichtung;
		internal eAchsAusrichtung m_eAusrichtung;
		/// <summary>
		/// True puts ticks and labels on the negative side of the axis: left of a vertical axis,
		/// below a horizontal one. False mirrors them to the positive side.
		/// </summary>
		internal bool			m_bTextLinksUnten;
		/// <summary>
		/// Only every Nth distinct point gets its number as text. DrawPunktNrVertikal returns at
		/// once on zero, and the other point-number methods take a modulo by this value.
		/// </summary>
		internal int			m_nJedenNtenPunkt;
		/// <summary>
		/// Drawing units per value unit, or per day on a date axis. Every position along the axis
		/// is an offset from the minimum multiplied by this.
		/// </summary>
		internal double			m_dMasstab;
		internal string			m_szLegende;
		/// <summary>
		/// Drawing position of the axis minimum. All draw methods measure from here.
		/// </summary>
		internal Point3D		m_clBasePoint;
		/// <summary>
		/// CreateXData stores this point in every record and Info shows it, but GetExtData reads
		/// the stored point back into m_clBasePoint rather than into this field.
		/// </summary>
		internal Point3D		m_clBasePointOrg;
		internal bool			m_bOldBasePoint;
		/// <summary>
		/// Bit mask built from the ALDENOR_DIAGRAMM_GRID_* constants. DrawGrid and the point-number
		/// methods test individual bits.
		/// </summary>
		internal int			m_nGridTyp;
		/// <summary>
		/// Absolute drawing coordinates, as Y values on a vertical axis and X values on a
		/// horizontal one, at which DrawGrid places grid lines. Draw calls only append to it; only
		/// the point-number methods clear it, and only when the PKTNR bit is set.
		/// </summary>
		internal List<double>	m_liGrid;
		/// <summary>
		/// Set by Prepare: the range in value units, or in days for a date axis. The field below
		/// holds the same length multiplied by m_dMasstab, which DrawHorizont uses.
		/// </summary>
		internal double			m_dGesamtLaenge;
		internal double			m_dGesamtLaengePlt;
		
		internal string			m_szLayer;

		/// <summary>
		/// Written as the first entry of every record and passed to the decoder in GetExtData, so
		/// reading back needs the same application name.
		/// </summary>
		internal string			m_szApplikation;
		/// <summary>
		/// Forms the group name in AddEntityToGroup and is stored in each record. All four of these
		/// fields start at -1 or empty until SetApplikation or GetExtData sets them.
		/// </summary>
		internal int			m_nId;
		internal int			m_nAppXED;
		internal int			m_nAppKennung;

		/// <summary>
		/// Grid bit flags. R enables grids on horizontal axes and H on vertical ones; PKTNR makes
		/// point numbers supply the grid positions; MARKS draws short marks at intersections
		/// instead of full lines. The PKTNR value also serves as the record kind in the
		/// point-number methods.
		/// </summary>
		public const int ALDENOR_DIAGRAMM_GRID_NO		= 0x0000;
		public const int ALDENOR_DIAGRAMM_GRID_R		= 0x0001;
		public const int ALDENOR_DIAGRAMM_GRID_H		= 0x0002;
		public const int ALDENOR_DIAGRAMM_GRID_PKTNR	= 0x0004;
		public const int ALDENOR_DIAGRAMM_GRID_LINE		= 0x0010;
		public const int ALDENOR_DIAGRAMM_GRID_MARKS	= 0x0020;
		
		/// <summary>
		/// The first value is the marker at record entry 2 that identifies axis entities. The rest
		/// are stored in entry 6 to tell which part of the axis an entity is.
		/// </summary>
		public const int ALDENOR_ACHSE_XED				=  20000;
		public const int ALDENOR_ACHSE_XED_BASIS		=  20001;
		public const int ALDENOR_ACHSE_XED_GRID			=  20002;
		public const int ALDENOR_ACHSE_XED_TICKS		=  20003;
		public const int ALDENOR_ACHSE_XED_TICKS_TEXT	=  20004;
		public const int ALDENOR_ACHSE_XED_LEGENDE		=  20005;
		public const int ALDENOR_ACHSE_XED_TICKS_PKT	=  20006;
		public const int ALDENOR_ACHSE_XED_PKT_TEXT		=  20007;
		public const int ALDENOR_ACHSE_XED_LINE			=  20008;

		public const int XED_BG_ACHSLINIE_OLD		=   9970;
		public const int XED_BG_ACHSLINIE_DYN		=   9971;
		public const int XED_BG_ACHSLINIE			=   9972;
		public const int DGM_XDKZ_ACHSLINIE			=   9000;
		public const int DGM_XDKZ_ACHSE_0			=   9001;

		/// <summary>
		/// Resets every default for the chosen type via SetTyp. The other type's fields keep their
		/// zero defaults, and m_szLayer stays null until set.
		/// </summary>
		public aldenorAchse(eAchsTyp eTyp, eAchsRichtung eRichtung)
		{
			m_eVersion		= eAchsVersion.VERSION_1;

			SetTyp(eTyp);

			m_nFarbe		= 7;
			m_dTextHoehe	= 5.0;
			m_dLenMarks		= 0.0;
			m_eRichtung		= eRichtung;
			if(m_eRichtung == eAchsRichtung.Vertikal)
			{
				// A vertical axis defaults to horizontal grid lines, H | LINE (0x12); a horizontal
				// axis defaults to R | LINE (0x11), giving vertical lines.
				m_nGridTyp		= ALDENOR_DIAGRAMM_GRID_H | ALDENOR_DIAGRAMM_GRID_LINE;
			}
			else
			{
				m_nGridTyp		= ALDENOR_DIAGRAMM_GRID_R | ALDENOR_DIAGRAMM_GRID_LINE;
			}
			m_eAusrichtung	= eAchsAusrichtung.Horizontal;
			m_bTextLinksUnten	= true;
			m_nJedenNtenPunkt	= 1;
			m_bSaveGrid		= true;
			m_liGrid		= new List<double>();
			m_szApplikation	= "";
			m_nId			= -1;
			m_nAppXED		= -1;
			m_nAppKennung	= -1;

			m_clBasePoint		= new Point3D(0.0, 0.0, 0.0);
			m_clBasePointOrg	= new Point3D(0.0, 0.0, 0.0);
			m_bOldBasePoint		= false;

		} // aldenorAchse

		public eAchsVersion Version
		{
			get { return m_eVersion;}
			set { m_eVersion = value;}
		}

		public eAchsTyp Typ
		{
			get { return m_eTyp;}
			set { m_eTyp = value;}
		}

		public string Applikation
		{
			get { return m_szApplikation;}
			set { m_szApplikation = value;}
		}

		public int AppKennung
		{
			get { return m_nAppKennung;}
			set { m_nAppKennung = value;}
		}

		public int AppXEDKennung
		{
			get { return m_nAppXED;}
		}

		public string Layer
		{
			get { return m_szLayer;}
			set { m_szLayer = value;}
		}

		public DateTime MinDate
		{
			get { return m_dtMinDate;}
			set { m_dtMinDate = value;}
		}

		public DateTime MaxDate
		{
			get { return m_dtMaxDate;}
			set { m_dtMaxDate = value;}
		}

		public string DateFormat
		{
			get { return m_szMaske;}
			set { m_szMaske = value;}
		}

		public int StepTicksDate
		{
			get { return m_nStep;}
			set { m_nStep = value;}
		}

		public int StepTextDate
		{
			get { return m_nStepTxt;}
			set { m_nStepTxt = value;}
		}

		public eTicksEvery DoStepTicksDate
		{
			get { return m_eDoStep;}
			set { m_eDoStep = value;}
		}

		public eTicksEvery DoStepTextDate
		{
			get { return m_eDoStepTxt;}
			set { m_eDoStepTxt = value;}
		}

		public double MinValue
		{
			get { return m_dMin;}
			set { m_dMin = value;}
		}

		public double MaxValue
		{
			get { return m_dMax;}
			set { m_dMax = value;}
		}

		public bool DoNoMarkeValue
		{
			get { return m_bDoNoMarke;}
			set { m_bDoNoMarke = value;}
		}

		public double NoMarkeAtValue
		{
			get { return m_dNoMarke;}
			set { m_dNoMarke = value;}
		}

		public double StepTicksValue
		{
			get { return m_dStep;}
			set { m_dStep = value;}
		}

		public double StepTextValue
		{
			get { return m_dStepTxt;}
			set { m_dStepTxt = value;}
		}

		public string FormatValue
		{
			get { return m_szFormat;}
			set { m_szFormat = value;}
		}

		public double FaktorFormatValue
		{
			get { return m_dFaktorFmt;}
			set { m_dFaktorFmt = value;}
		}

		public double Massstab
		{
			get { return m_dMasstab;}
			set { m_dMasstab = value;}
		}

		public string Legende
		{
			get { return m_szLegende;}
			set { m_szLegende = value;}
		}

		public double LengthMarks
		{
			get { return m_dLenMarks;}
			set { m_dLenMarks = value;}
		}

		public int Farbe
		{
			get { return m_nFarbe;}
			set { m_nFarbe = value;}
		}

		public double TextHeight
		{
			get { return m_dTextHoehe;}
			set { m_dTextHoehe = value;}
		}

		public eAchsRichtung Richtung
		{
			get { return m_eRichtung;}
			set { m_eRichtung = value;}
		}

		public eAchsAusrichtung AchsAusrichtung
		{
			get { return m_eAusrichtung;}
			set { m_eAusrichtung = value;}
		}

		public bool TextLinksUnten
		{
			get { return m_bTextLinksUnten;}
			set { m_bTextLinksUnten = value;}
		}

		public int JedenNtenPunkt
		{
			get { return m_nJedenNtenPunkt;}
			set { m_nJedenNtenPunkt = value;}
		}

		/// <summary>
		/// The setter stores a new Point3D built from value rather than the caller's instance. The
		/// getter returns the field itself, so changing the returned point moves the axis.
		/// </summary>
		public Point3D BasePoint
		{
			get { return m_clBasePoint;}
			set { m_clBasePoint = new Point3D(value);}
		}

		public Point3D BasePointOrg
		{
			get { return m_clBasePointOrg;}
			set { m_clBasePointOrg = new Point3D(value);}
		}

		public bool OldBasePoint
		{
			get { return m_bOldBasePoint;}
			set{m_bOldBasePoint=value;}
		}

		public double GesamtLaenge
		{
			get { return m_dGesamtLaenge;}
			set { m_dGesamtLaenge = value;}
		}

		public double GesamtLaengePlt
		{
			get { return m_dGesamtLaengePlt;}
			set { m_dGesamtLaengePlt = value;}
		}

		/// <summary>
		/// Rounds range / targetSteps to 1, 2.5, 5 or 10 times a power of ten. Example: 73 / 10 =
		/// 7.3 gives magnitude 1, a leading digit of (int)7.8 = 7, promoted to 10, so the step is
		/// 10. Likewise 30 / 10 = 3 gives 5, and 17 / 10 = 1.7 gives 2.5. Both arguments must be
		/// positive for the logarithm to be meaningful.
		/// </summary>
		public static double CalcStepSize(double range, double targetSteps)
		{
			// Calculate an initial guess at step size
			double tempStep = range / targetSteps;
        
			// Get the magnitude of the step size
			double mag = Math.Floor(Math.Log10(tempStep));
			// tempStep / magPow lies in [1, 10), so after adding 0.5 and truncating, the leading
			// digit ranges from 1 to 10.
			double magPow = Math.Pow(10, mag);

			// Calculate most significant digit of the new step size
			double magMsd = (int)(tempStep / magPow + 0.5);

			// Promote the MSD to either 1, 2, or 5
			if (magMsd > 5.0)
			{
				magMsd = 10.0;
			}
			else if (magMsd > 2.5)
			{
				magMsd = 5.0;
			}
			else if (magMsd > 1.0)
			{
				magMsd = 2.5;
			}

			return magMsd * magPow;
		} // CalcStepSize

		/// <summary>
		/// Writes the axis settings to the document's prompt area, one line at a time, each
		/// followed by Prompt(null). With bKurzInfo only direction and scale are written. Enum
		/// values outside the listed cases print no line.
		/// </summary>
		public void Info(vdDocument clVdDocument, bool bKurzInfo)
		{
			switch(m_eRichtung)
			{
				case eAchsRichtung.Vertikal:
				{
					clVdDocument.Prompt("\r\nRichtung:          Hochachse");
					clVdDocument.Prompt(null);
					break;
				}
				case eAchsRichtung.Horizontal:
				{
					clVdDocument.Prompt("\r\nRichtung:          Rechtsachse");
					clVdDocument.Prompt(null);
					break;
				}
			} // switch

			if(bKurzInfo)
			{
				// Short info ends after the scale, so type, layout, ranges and layer are never
				// printed in this mode.
				clVdDocument.Prompt(string.Format("\r\nMaßstab:           {0:F2}\n", m_dMasstab));
				clVdDocument.Prompt(null);
				return;
			}

			switch(m_eTyp)
			{
				case eAchsTyp.Date:
				{
					clVdDocument.Prompt("\r\nTyp:               Datum");
					clVdDocument.Prompt(null);
					break;
				}
				case eAchsTyp.Value:
				{
					clVdDocument.Prompt("\r\nTyp:               Wert");
					clVdDocument.Prompt(null);
					break;
				}
			} // switch

			switch(m_eAusrichtung)
			{
				case eAchsAusrichtung.Vertikal:
				{
					clVdDocument.Prompt("\r\nAusrichtung:       vertikal");
					clVdDocument.Prompt(null);
					break;
				}
				case eAchsAusrichtung.Horizontal:
				{
					clVdDocument.Prompt("\r\nAusrichtung:       horizontal");
					clVdDocument.Prompt(null);
					break;
				}
			} // switch

			clVdDocument.Prompt(string.Format("\r\nVersion:           {0}", m_eVersion));
			clVdDocument.Prompt(null);

			clVdDocument.Prompt(string.Format("\r\nId:                {0}", m_nId));
			clVdDocument.Prompt(null);

			clVdDocument.Prompt(string.Format("\r\nFarbe:             {0}", m_nFarbe));
			clVdDocument.Prompt(null);

			clVdDocument.Prompt(string.Format("\r\nTexthöhe:          {0:F2}", m_dTextHoehe));
			clVdDocument.Prompt(null);

			clVdDocument.Prompt(string.Format("\r\nTextposition uli:  {0}", m_bTextLinksUnten));
			clVdDocument.Prompt(null);

			clVdDocument.Prompt(string.Format("\r\nGitter:            {0}, {1}", m_nGridTyp, m_bSaveGrid));
			clVdDocument.Prompt(null);

			clVdDocument.Prompt(string.Format("\r\nBasis:             {0:F3}, {1:F3}", m_clBasePointOrg.X, m_clBasePointOrg.Y));
			clVdDocument.Prompt(null);

			clVdDocument.Prompt(string.Format("\r\nLänge:             {0:F3}, {1:F3}", m_dGesamtLaenge, m_dGesamtLaengePlt));
			clVdDocument.Prompt(null);

			switch(m_eTyp)
			{
				case eAchsTyp.Date:
				{
					clVdDocument.Prompt(string.Format("\r\nMaske:             {0}", m_szMaske));
					clVdDocument.Prompt(null);

					// Both dates are formatted with m_szMaske, which the Date defaults in SetTyp
					// set. A null mask falls back to the default DateTime format.
					clVdDocument.Prompt(string.Format("\r\nmin. Datum:        {0}", m_dtMinDate.ToString(m_szMaske)));
					clVdDocument.Prompt(null);

					clVdDocument.Prompt(string.Format("\r\nmax. Datum:        {0}", m_dtMaxDate.ToString(m_szMaske)));
					clVdDocument.Prompt(null);

					clVdDocument.Prompt(string.Format("\r\nSchrittweite:      {0}, {1}", m_nStep, m_eDoStep));
					clVdDocument.Prompt(null);

					clVdDocument.Prompt(string.Format("\r\nSchrittweite Text: {0}, {1}", m_nStepTxt, m_eDoStepTxt));
					clVdDocument.Prompt(null);
					break;
				}
				case eAchsTyp.Value:
				{
					clVdDocument.Prompt(string.Format("\r\nmin. Wert:         {0:F2}", m_dMin));
					clVdDocument.Prompt(null);

					clVdDocument.Prompt(string.Format("\r\nmax. Wert:         {0:F2}", m_dMax));
					clVdDocument.Prompt(null);

					clVdDocument.Prompt(string.Format("\r\nno Marke:          {0}, {1:F2}", m_bDoNoMarke, m_dNoMarke));
					clVdDocument.Prompt(null);

					clVdDocument.Prompt(string.Format("\r\nSchrittweite:      {0:F2}", m_dStep));
					clVdDocument.Prompt(null);

					clVdDocument.Prompt(string.Format("\r\nSchrittweite Text: {0:F2}", m_dStepTxt));
					clVdDocument.Prompt(null);

					clVdDocument.Prompt(string.Format("\r\nFormat:            {0}", m_szFormat));
					clVdDocument.Prompt(null);
					break;
				}
			} // switch

			clVdDocument.Prompt(string.Format("\r\nMaßstab:           {0:F2}", m_dMasstab));
			clVdDocument.Prompt(null);

			clVdDocument.Prompt(string.Format("\r\nLegende:           {0}", m_szLegende));
			clVdDocument.Prompt(null);

			clVdDocument.Prompt(string.Format("\r\nLayer:             {0}", m_szLayer));
			clVdDocument.Prompt(null);
		} // Info

		/// <summary>
		/// Builds the same content as Info as a single string with tab-aligned fields separated by
		/// CR LF, for Info_ByMessageBox. Starting from an empty string covers direction values
		/// without a case.
		/// </summary>
		public string Get_InfoText(bool bKurzInfo)
		{
			string szRet = string.Empty;
			switch(m_eRichtung)
			{
				case eAchsRichtung.Vertikal:
				{
					szRet = "Richtung:\t\tHochachse";
					break;
				}
				case eAchsRichtung.Horizontal:
				{
					szRet = "Richtung:\t\tRechtsachse";
					break;
				}
			} // switch

			if(bKurzInfo)
			{
				szRet += $"\r\nMaßstab:\t\t{m_dMasstab:F2}";
				return szRet;
			}

			switch(m_eTyp)
			{
				case eAchsTyp.Date:
				{
					szRet += "\r\nTyp:\t\tDatum";
					break;
				}
				case eAchsTyp.Value:
				{
					szRet += "\r\nTyp:\t\tWert";
					break;
				}
			} // switch

			switch(m_eAusrichtung)
			{
				case eAchsAusrichtung.Vertikal:
				{
					szRet += "\r\nAusrichtung:\tvertikal";
					break;
				}
				case eAchsAusrichtung.Horizontal:
				{
					szRet += "\r\nAusrichtung:\thorizontal";
					break;
				}
			} // switch

			szRet += $"\r\nVersion:\t\t{m_eVersion}";
			szRet += $"\r\nId:\t\t{m_nId}";
			szRet += $"\r\nFarbe:\t\t{m_nFarbe}";
			szRet += $"\r\nTexthöhe:\t\t{m_dTextHoehe:F2}";
			szRet += $"\r\nTextposition uli:\t{m_bTextLinksUnten}";
			szRet += $"\r\nGitter:\t\t{m_nGridTyp}, {m_bSaveGrid}";
			szRet += $"\r\nBasis:\t\t{m_clBasePointOrg.X:F3}, {m_clBasePointOrg.Y:F3}";
			szRet += $"\r\nLänge:\t\t{m_dGesamtLaenge:F3}, {m_dGesamtLaengePlt:F3}";

			switch(m_eTyp)
			{
				case eAchsTyp.Date:
				{
					szRet += "\r\nMaske:\t\t" + m_szMaske;
					szRet += "\r\nmin. Datum:\t" + m_dtMinDate.ToString(m_szMaske);
					szRet += "\r\nmax. Datum:\t" + m_dtMaxDate.ToString(m_szMaske);
					szRet += $"\r\nSchrittweite:\t{m_nStep}, {m_eDoStep}";
					szRet += $"\r\nSchrittweite Text:\t{m_nStepTxt}, {m_eDoStepTxt}";
					break;
				}
				case eAchsTyp.Value:
				{
					szRet += $"\r\nmin. Wert:\t\t{m_dMin:F2}";
					szRet += $"\r\nmax. Wert:\t{m_dMax:F2}";
					szRet += $"\r\nno Marke:\t\t{m_bDoNoMarke}, {m_dNoMarke:F2}";
					szRet += $"\r\nSchrittweite:\t{m_dStep:F2}";
					szRet += $"\r\nSchrittweite Text:\t{m_dStepTxt:F2}";
					szRet += "\r\nFormat:\t\t" + m_szFormat;
					break;
				}
			} // switch

			szRet += $"\r\nMaßstab:\t\t{m_dMasstab:F2}";
			szRet += "\r\nLegende:\t\t" + m_szLegende;
			szRet += "\r\nLayer:\t\t" + m_szLayer;
			return szRet;
		} // Get_InfoText

		public void Info_ByMessageBox(bool bKurzInfo)
		{
			// Shows the text in a modal Windows Forms message box and discards the clicked button.
			_ = System.Windows.Forms.MessageBox.Show(Get_InfoText(bKurzInfo), "Achse Info", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
		} // Info_ByMessageBox

		/// <summary>
		/// Resets the range, steps, scale and legend for the chosen type, so changing type discards
		/// any range set earlier. Value defaults: 0 to 100 with a tick every 100 and a label every
		/// 500. Every type other than Value gets the date defaults: a one-year range, ticks every
		/// 10 days and labels every 30 days.
		/// </summary>
		public void SetTyp(eAchsTyp eTyp)
		{
			m_eTyp = eTyp;

			if(m_eTyp == eAchsTyp.Value)
			{
				m_dMin		= 0.0;
				m_dMax		= 100.0;
				m_bDoNoMarke = false;
				m_dNoMarke		= 0.0;
				m_dStep		= 100.0;
				m_dStepTxt	= 500.0;
				m_dMasstab	= 1.0;
				m_szLegende	= "Werte-Achse";
				m_szFormat	= "{0:F2}";
				m_dFaktorFmt = 1.0;
			}
			else
			{
				m_szMaske		= "dd.MM.yyyy";
				m_dtMinDate		= new DateTime(2007, 1, 1);
				m_dtMaxDate		= new DateTime(2008, 1, 1);
				m_nStep			= 10;
				m_nStepTxt		= 30;
				m_eDoStep		= eTicksEvery.Day;
				m_eDoStepTxt	= eTicksEvery.Day;
				m_dMasstab		= 1.0;
				m_szLegende		= "Zeit-Achse";
			}
		} // SetTyp

		/// <summary>
		/// Sets the fields written into every later CreateXData record and the group name, so call
		/// it before drawing.
		/// </summary>
		public void SetApplikation(string szAppl, int nId, int nAppXED, int nAppKennung)
		{
			m_szApplikation	= szAppl;
			m_nId			= nId;
			m_nAppXED		= nAppXED;
			m_nAppKennung	= nAppKennung;
		} // SetApplikation

		/// <summary>
		/// Draws the short, unlabelled date ticks strictly between dLastDate and dMaxDate at half
		/// the signed length dLenMarke. With labels every 30 days and ticks every 10, a call for
		/// days 0 to 30 draws ticks at days 10 and 20 only.
		/// </summary>
		internal void DrawDatumTickMarks(vdDocument clVdDocument, DateTime dLastDate, DateTime dMaxDate, double dLenMarke)
		{
			double		dGeoLen;
			Point3D		clP1;
			Point3D		clP2;
			vdHandle	VdHandle;

			if(m_eRichtung == eAchsRichtung.Vertikal)
			{
				clP1 = new Point3D(m_clBasePoint.X, m_clBasePoint.Y, 0.0);
				clP2 = new Point3D(m_clBasePoint.X + dLenMarke * 0.5, m_clBasePoint.Y, 0.0);
			}
			else
			{
				clP1 = new Point3D(m_clBasePoint.X, m_clBasePoint.Y, 0.0);
				clP2 = new Point3D(m_clBasePoint.X, m_clBasePoint.Y + dLenMarke * 0.5, 0.0);
			}

			// The first step happens before the loop, so the date dLastDate itself, which already
			// carries a labelled tick, is skipped. The strict < in the loop also skips dMaxDate.
			switch(m_eDoStep)
			{
				case eTicksEvery.Day:
				{
					dLastDate = dLastDate.AddDays(m_nStep);
					break;
				}
				case eTicksEvery.Month:
				{
					dLastDate = dLastDate.AddMonths(m_nStep);
					break;
				}
				case eTicksEvery.Year:
				{
					dLastDate = dLastDate.AddYears(m_nStep);
					break;
				}
			} // switch

			while(m_nStep > 0 && dLastDate < dMaxDate)
			{
				// Each tick's position is the number of days since the axis minimum times the
				// scale, so month or year steps follow the actual calendar length.
				dGeoLen = (dLastDate - m_dtMinDate).TotalDays * m_dMasstab;
				if(m_eRichtung == eAchsRichtung.Vertikal)
				{
					clP1.Y = m_clBasePoint.Y + dGeoLen;
					clP2.Y = m_clBasePoint.Y + dGeoLen;
				}
				else
				{
					clP1.X = m_clBasePoint.X + dGeoLen;
					clP2.X = m_clBasePoint.X + dGeoLen;
				}
				CL_aldenorXData Xp = CreateXData(ALDENOR_ACHSE_XED_TICKS);
				VdHandle = CL_aldenorVDRAW.CreateLine(clVdDocument, clP1, clP2, 0.0, m_szLayer, (short)m_nFarbe, Xp);
				AddEntityToGroup(clVdDocument, VdHandle);

				switch(m_eDoStep)
				{
					case eTicksEvery.Day:
					{
						dLastDate = dLastDate.AddDays(m_nStep);
						break;
					}
					case eTicksEvery.Month:
					{
						dLastDate = dLastDate.AddMonths(m_nStep);
						break;
					}
					case eTicksEvery.Year:
					{
						dLastDate = dLastDate.AddYears(m_nStep);
						break;
					}
				} // switch
			} // while
		} // DrawDatumTickMarks

		/// <summary>
		/// Draws a date axis: the base line, a labelled tick at the minimum and then at every
		/// m_nStepTxt units up to m_dtMaxDate, unlabelled ticks between labels, and the legend.
		/// dHoehe is the signed tick length, dStep the text offset and dRadius the legend offset.
		/// Example: text height 5, no m_dLenMarks, text on the low side: dHoehe -10; vertical gives
		/// dStep -15 and dRadius -70; horizontal gives dStep -12.5 and dRadius -30.
		/// </summary>
		internal void DrawDatum(vdDocument clVdDocument)
		{
			double			dGeoLen;
			double			dGeoPos;
			double			dStep;
			Point3D			clP1;
			Point3D			clP2;
			Point3D			clP3;
			double			dHoehe;
			double			dRadius;
			vdHandle		VdHandle;
			VdConstVerJust	eVerJust;
			VdConstHorJust	eHorJust;

			if(m_bTextLinksUnten)
			{
				if(m_dLenMarks <= 0.0)
				{
					dHoehe = -m_dTextHoehe * 2.0;
				}
				else
				{
					dHoehe = -m_dLenMarks;
				}

				if(m_eRichtung == eAchsRichtung.Vertikal)
				{
					dStep  = dHoehe - m_dTextHoehe;
					dRadius = -m_dTextHoehe * 2.0 * 7.0;

					eVerJust = VdConstVerJust.VdTextPointTop;
					eHorJust = VdConstHorJust.VdTextPointRight;
				}
				else
				{
					dStep  = dHoehe - m_dTextHoehe * 0.5;
					dRadius = -m_dTextHoehe * 2.0 * 3.0;
					eVerJust = VdConstVerJust.VdTextPointBottom;
					eHorJust = VdConstHorJust.VdTextPointTopLeft;
				}
			}
			else
			{
				if(m_dLenMarks <= 0.0)
				{
					dHoehe = m_dTextHoehe * 2.0;
				}
				else
				{
					dHoehe = m_dLenMarks;
				}

				if(m_eRichtung == eAchsRichtung.Vertikal)
				{
					dStep  = dHoehe + m_dTextHoehe;
					dRadius = m_dTextHoehe * 2.0 * 7.0;
					eVerJust = VdConstVerJust.VdTextPointTop;
					eHorJust = VdConstHorJust.VdTextPointLeft;
				}
				else
				{
					dStep  = dHoehe + m_dTextHoehe * 0.5;
					dRadius = m_dTextHoehe * 2.0 * 3.0;
					eVerJust = VdConstVerJust.VdTextPointTop;
					eHorJust = VdConstHorJust.VdTextPointTopLeft;
				}
			}

			// Axis length in drawing units: a 365-day range at scale 1 is 365 long.
			TimeSpan clTimeSpan = m_dtMaxDate - m_dtMinDate;
			dGeoLen		= clTimeSpan.TotalDays * m_dMasstab;

			clP1 = new Point3D(m_clBasePoint);
			clP2 = new Point3D(m_clBasePoint);
			clP3 = new Point3D();
			if(m_eRichtung == eAchsRichtung.Vertikal)
			{
				clP2.Y += dGeoLen;
			}
			else
			{
				clP2.X += dGeoLen;
			}

			CL_aldenorXData Xp = CreateXData(ALDENOR_ACHSE_XED_BASIS);
			VdHandle = CL_aldenorVDRAW.CreateLine(clVdDocument, clP1, clP2, 0.0, m_szLayer, (short)m_nFarbe, Xp);
			AddEntityToGroup(clVdDocument, VdHandle);
			// dMinDate is the date being labelled; dVorherDate is the previous label date, which
			// bounds the short ticks drawn between labels.
			DateTime dMinDate		= m_dtMinDate;
			DateTime dLastDate		= dMinDate;
			DateTime dVorherDate	= dMinDate;

			// The first labelled tick sits on the base point. P2 is the end of the tick, and P3 is
			// the text anchor one text offset beyond the axis.
			clP1.Set(m_clBasePoint.X, m_clBasePoint.Y, 0.0);
			if(m_eRichtung == eAchsRichtung.Vertikal)
			{
				clP2.Set(clP1.X + dHoehe, clP1.Y, 0.0);
				clP3.Set(clP1.X + dStep, clP1.Y, 0.0);
			}
			else
			{
				clP2.Set(clP1.X, clP1.Y + dHoehe, 0.0);
				clP3.Set(clP1.X, clP1.Y + dStep, 0.0);
			}

			// Each pass labels dMinDate and then advances by m_nStepTxt in the unit chosen by
			// m_eDoStepTxt. m_nStepTxt must be positive for the loop to end. The last label may lie
			// on m_dtMaxDate but never beyond it.
			while(dMinDate <= m_dtMaxDate)
			{
				Xp = CreateXData(ALDENOR_ACHSE_XED_TICKS);
				VdHandle = CL_aldenorVDRAW.CreateLine(clVdDocument, clP1, clP2, 0.0, m_szLayer, (short)m_nFarbe, Xp);
				AddEntityToGroup(clVdDocument, VdHandle);

				Xp = CreateXData(ALDENOR_ACHSE_XED_TICKS_TEXT);
				VdHandle = CL_aldenorVDRAW.CreateText(clVdDocument, clP3, dMinDate.ToString(m_szMaske), eVerJust, 
											   eHorJust, m_dTextHoehe, 0.0, m_szLayer, (short)m_nFarbe, Xp);
				AddEntityToGroup(clVdDocument, VdHandle);
				if(m_bSaveGrid)
				{
					if(m_eRichtung == eAchsRichtung.Vertikal)
					{
						// The base point position is left out of the grid because the axis line
						// already lies there. The test is an exact double comparison.
						if(clP3.Y != BasePoint.Y)
						{
							m_liGrid.Add(clP3.Y);
						}
					}
					else
					{
						if(clP3.X != BasePoint.X)
						{
							m_liGrid.Add(clP3.X);
						}
					}
				}
				// On the first pass dVorherDate equals dMinDate, so the first m_nStep jump already
				// reaches the upper bound and nothing is drawn. Later passes fill the gap behind
				// the current label.
				DrawDatumTickMarks(clVdDocument, dVorherDate, dMinDate, dHoehe);
				dVorherDate = dMinDate;
				dLastDate = dMinDate;
				// AddMonths and AddYears use calendar arithmetic: a month step from the 31st lands
				// on the last day of a shorter month. Positions are recomputed from elapsed days,
				// so label spacing varies with month length.
				switch(m_eDoStepTxt)
				{
					case eTicksEvery.Day:
					{
						dLastDate = dLastDate.AddDays(m_nStepTxt);
						break;
					}
					case eTicksEvery.Month:
					{
						dLastDate = dLastDate.AddMonths(m_nStepTxt);
						break;
					}
					case eTicksEvery.Year:
					{
						dLastDate = dLastDate.AddYears(m_nStepTxt);
						break;
					}
				} // switch

				clTimeSpan = dLastDate - m_dtMinDate;
				dGeoPos = clTimeSpan.TotalDays * m_dMasstab;
				if(m_eRichtung == eAchsRichtung.Vertikal)
				{
					clP1.Y = m_clBasePoint.Y + dGeoPos;
					clP2.Y = m_clBasePoint.Y + dGeoPos;
					clP3.Y = m_clBasePoint.Y + dGeoPos;
				}
				else
				{
					clP1.X = m_clBasePoint.X + dGeoPos;
					clP2.X = m_clBasePoint.X + dGeoPos;
					clP3.X = m_clBasePoint.X + dGeoPos;
				}
				dMinDate = dLastDate;
			} // while

			// Fills the ticks after the last label up to, but not including, m_dtMaxDate.
			DrawDatumTickMarks(clVdDocument, dVorherDate, m_dtMaxDate, dHoehe);

			// Reads Length, so m_szLegende must not be null. The legend sits at the far end of the
			// axis, rotated 90 degrees on a vertical axis, and offset by dRadius on the same side
			// as the labels.
			if(m_szLegende.Length > 0)
			{
				double	dRot;

				if(m_eRichtung == eAchsRichtung.Vertikal)
				{
					eVerJust = VdConstVerJust.VdTextPointTop;
					eHorJust = VdConstHorJust.VdTextPointRight;
					dRot	 = 90.0 / 180.0 * Math.PI;
					clP1.X = m_clBasePoint.X + dRadius;
					clP1.Y = m_clBasePoint.Y + dGeoLen;
				}
				else
				{
					eVerJust = VdConstVerJust.VdTextPointTop;
					eHorJust = VdConstHorJust.VdTextPointRight;
					dRot	= 0.0;
					clP1.X = m_clBasePoint.X + dGeoLen;
					clP1.Y = m_clBasePoint.Y + dRadius;
				}
				Xp = CreateXData(ALDENOR_ACHSE_XED_LEGENDE);
				VdHandle = CL_aldenorVDRAW.CreateText(clVdDocument, clP1, m_szLegende, eVerJust,
											   eHorJust, m_dTextHoehe * 1.5, dRot, m_szLayer, (short)m_nFarbe, Xp);
				AddEntityToGroup(clVdDocument, VdHandle);
			}
		} // DrawDatum

		/// <summary>
		/// True when dMarke is a multiple of dStepText within a relative tolerance. dPara is added
		/// before the remainder so a value just below a multiple gives a remainder near zero rather
		/// than near dStepText. Example with step 500: for 1000 the remainder of 1000.000005 is
		/// 0.000005, minus dPara is 0, below dDelta, so true. For 100 the result is 100, so false.
		/// Abs makes negative values behave like positive ones.
		/// </summary>
		internal bool iDoMarkierungText(double dMarke, double dStepText)
		{
			double dPara = dStepText * 1E-8;
			double dDelta = dStepText * 1.1E-8;

			if(Math.Abs(Tools.CL_aldenorTools.fmod(Math.Abs(dMarke) + dPara, dStepText) - dPara) < dDelta)
			{
				return true;
			}
			return false;
		} // iDoMarkierungText

		/// <summary>
		/// Draws a value axis with ticks on whole multiples of m_dStep, counted from zero, and
		/// labels where iDoMarkierungText accepts the value against m_dStepTxt. The layout values
		/// dHoehe and dStep follow the same rules as in DrawDatum. With the SetTyp defaults,
		/// candidates are 0, 100 and 200: 0 gets a full labelled tick, 100 a half tick, and 200
		/// lies past the axis end and is skipped.
		/// </summary>
		internal void DrawWerte(vdDocument clVdDocument)
		{
			double			dGeoLen;
			double			dStep;
			Point3D			clP1;
			Point3D			clP2;
			Point3D			clP3;
			double			dHoehe;
			double			dVorne;
			int				i;
			string	szText;
			vdHandle		VdHandle;
			VdConstVerJust	eVerJust;
			VdConstHorJust	eHorJust;
			double			dMarke;
			bool			bLen;
			int				n;

			if(m_bTextLinksUnten)
			{
				if(m_dLenMarks <= 0.0)
				{
					dHoehe = -m_dTextHoehe * 2.0;
				}
				else
				{
					dHoehe = -m_dLenMarks;
				}

				if(m_eRichtung == eAchsRichtung.Vertikal)
				{
					dStep  = dHoehe - m_dTextHoehe;

					eVerJust = VdConstVerJust.VdTextPointTop;
					eHorJust = VdConstHorJust.VdTextPointRight;
				}
				else
				{
					dStep  = dHoehe - m_dTextHoehe * 0.5;
					eVerJust = VdConstVerJust.VdTextPointBottom;
					eHorJust = VdConstHorJust.VdTextPointTopLeft;
				}
			}
			else
			{
				if(m_dLenMarks <= 0.0)
				{
					dHoehe = m_dTextHoehe * 2.0;
				}
				else
				{
					dHoehe = m_dLenMarks;
				}

				if(m_eRichtung == eAchsRichtung.Vertikal)
				{
					dStep  = dHoehe + m_dTextHoehe;
					eVerJust = VdConstVerJust.VdTextPointTop;
					eHorJust = VdConstHorJust.VdTextPointLeft;
				}
				else
				{
					dStep  = dHoehe + m_dTextHoehe * 0.5;
					eHorJust = VdConstHorJust.VdTextPointTopLeft;
					eVerJust = VdConstVerJust.VdTextPointTop;
				}
			}

			dGeoLen		= (m_dMax - m_dMin) * m_dMasstab;

			clP1 = new Point3D(m_clBasePoint);
			clP2 = new Point3D(m_clBasePoint);
			clP3 = new Point3D();
			if(m_eRichtung == eAchsRichtung.Vertikal)
			{
				clP2.Y += dGeoLen;
			}
			else
			{
				clP2.X += dGeoLen;
			}

			CL_aldenorXData Xp = CreateXData(ALDENOR_ACHSE_XED_BASIS);
			VdHandle = CL_aldenorVDRAW.CreateLine(clVdDocument, clP1, clP2, 0.0, m_szLayer, (short)m_nFarbe, Xp);
			AddEntityToGroup(clVdDocument, VdHandle);
			// The int cast truncates toward zero, so dMinValue is m_dMin cut down to a multiple of
			// the step toward zero: 37 with step 10 gives 30, and -37 gives -30. dMaxValue is the
			// truncated maximum plus one step: 100 with step 100 gives 200.
			double dMinValue = (int)(m_dMin / m_dStep) * m_dStep;
			double dMaxValue = ((int)(m_dMax / m_dStep) + 1) * m_dStep;

			// dVorne is the offset of the first candidate from the axis start and can be negative
			// (30 - 37 = -7). Candidates falling before the start are dropped by the range check
			// below.
			dVorne = dMinValue - m_dMin;
			// n is the number of steps between the first and last candidate, so the loop visits n
			// + 1 values: (200 - 0) / 100 = 2 gives three.
			n = (int)((dMaxValue - dMinValue) / m_dStep);

			clP1.Z = 0.0;
			clP2.Z = 0.0;
			clP3.Z = 0.0;

			// Despite its name, this holds the character count of the longest label. It pushes the
			// vertical legend clear of the labels.
			int nlTextHeightMax = 0;
			for(i = 0; i <= n; i++)
			{
				dMarke = dMinValue + i * m_dStep;
				if(m_bDoNoMarke)
				{
					// Exact double comparison, so m_dNoMarke must equal the computed dMarke bit
					// for bit to suppress it.
					if(dMarke == m_dNoMarke)
					{
						continue;
					}
				}

				bLen = iDoMarkierungText(dMarke, m_dStepTxt);
				if(m_eRichtung == eAchsRichtung.Vertikal)
				{
					clP1.X = m_clBasePoint.X;
					clP1.Y = m_clBasePoint.Y + (dVorne + i * m_dStep) * m_dMasstab;
					clP2.Y = clP1.Y;
					if(bLen)
					{
						clP2.X = m_clBasePoint.X + dHoehe;
					}
					else
					{
						clP2.X = m_clBasePoint.X + dHoehe * 0.5;
					}

					// The position is (dMarke - m_dMin) * scale from the base point. Candidates
					// outside the drawn axis are skipped after the checks above, so they also add
					// nothing to the grid.
					if(clP1.Y < m_clBasePoint.Y || clP1.Y > m_clBasePoint.Y + dGeoLen)
					{
						continue;
					}
					
					clP3.X	= m_clBasePoint.X + dStep;
					clP3.Y	= clP1.Y;
				}
				else
				{
					clP1.X = m_clBasePoint.X + (dVorne + i * m_dStep) * m_dMasstab;
					clP1.Y = m_clBasePoint.Y;
					clP2.X = clP1.X;
					if(bLen)
					{
						clP2.Y = m_clBasePoint.Y + dHoehe;
					}
					else
					{
						clP2.Y = m_clBasePoint.Y + dHoehe * 0.5;
					}

					if(clP1.X < m_clBasePoint.X || clP1.X > m_clBasePoint.X + dGeoLen)
					{
						continue;
					}

					clP3.X	= clP1.X;
					clP3.Y	= m_clBasePoint.Y + dStep;
				}

				// Marke
				Xp = CreateXData(ALDENOR_ACHSE_XED_TICKS);
				VdHandle = CL_aldenorVDRAW.CreateLine(clVdDocument, clP1, clP2, 0.0, m_szLayer, (short)m_nFarbe, Xp);
				AddEntityToGroup(clVdDocument, VdHandle);

				if(bLen)
				{
					// The invariant culture keeps a decimal point regardless of system locale: 500
					// under "{0:F2}" becomes "500.00".
					szText		= string.Format(System.Globalization.CultureInfo.InvariantCulture, m_szFormat, dMarke * m_dFaktorFmt);
					nlTextHeightMax = Math.Max(nlTextHeightMax, szText.Length);
					// Text
					Xp = CreateXData(ALDENOR_ACHSE_XED_TICKS_TEXT);
					VdHandle = CL_aldenorVDRAW.CreateText(clVdDocument, clP3, szText, eVerJust,
												   eHorJust, m_dTextHoehe, 0.0, m_szLayer, (short)m_nFarbe, Xp);
					AddEntityToGroup(clVdDocument, VdHandle);
					if(m_bSaveGrid)
					{
						if(m_eRichtung == eAchsRichtung.Vertikal)
						{
							if(clP3.Y != BasePoint.Y)
							{
								m_liGrid.Add(clP3.Y);
							}
						}
						else
						{
							if(clP3.X != BasePoint.X)
							{
								m_liGrid.Add(clP3.X);
							}
						}
					}
				}
			} // for

			// Legende
			if(m_szLegende.Length > 0)
			{
				double	dRot;

				if(m_eRichtung == eAchsRichtung.Vertikal)
				{
					eVerJust = VdConstVerJust.VdTextPointTop;
					eHorJust = VdConstHorJust.VdTextPointRight;
					dRot	 = 90.0 / 180.0 * Math.PI;
					// The legend moves outward by tick lengths in proportion to the longest label.
					// With 6 characters, (6 + 1) / 2 + 2 is 5 in integer arithmetic, so with
					// dHoehe -10 it sits 50 units left of the axis.
					clP1.X = m_clBasePoint.X + ((nlTextHeightMax + 1) / 2 + 2)*dHoehe;
					clP1.Y = m_clBasePoint.Y + dGeoLen;
				}
				else
				{
					eVerJust = VdConstVerJust.VdTextPointTop;
					eHorJust = VdConstHorJust.VdTextPointRight;
					dRot	= 0.0;
					clP1.X = m_clBasePoint.X + dGeoLen;
					// On a horizontal axis the legend is right-aligned at the axis end, three tick
					// lengths off the axis on the label side.
					clP1.Y = m_clBasePoint.Y + dHoehe * 3.0;
				}
				Xp = CreateXData(ALDENOR_ACHSE_XED_LEGENDE);
				VdHandle = CL_aldenorVDRAW.CreateText(clVdDocument, clP1, m_szLegende, eVerJust,
											   eHorJust, m_dTextHoehe * 1.5, dRot, m_szLayer, (short)m_nFarbe, Xp);
				AddEntityToGroup(clVdDocument, VdHandle);
			}
		} // DrawWerte

		/// <summary>
		/// Variant of DrawWerte whose ticks lie on multiples of m_dStep measured from
		/// dTickBasePoint rather than from zero, and whose labels show the distance from that
		/// point. Only Draw with a base point calls it.
		/// </summary>
		internal void DrawWerte(vdDocument clVdDocument, double dTickBasePoint)
		{
			double			dGeoLen;
			double			dStep;
			Point3D			clP1;
			Point3D			clP2;
			Point3D			clP3;
			double			dHoehe;
			double			dVorne;
			int				i;
			string	szText;
			vdHandle		VdHandle;
			VdConstVerJust	eVerJust;
			VdConstHorJust	eHorJust;
			double			dMarke;
			bool			bLen;
			int				n;
			double			dMinValue;
			double			dMaxValue;

			if(m_bTextLinksUnten)
			{
				if(m_dLenMarks <= 0.0)
				{
					dHoehe = -m_dTextHoehe * 2.0;
				}
				else
				{
					dHoehe = -m_dLenMarks;
				}

				if(m_eRichtung == eAchsRichtung.Vertikal)
				{
					dStep  = dHoehe - m_dTextHoehe;

					eVerJust = VdConstVerJust.VdTextPointTop;
					eHorJust = VdConstHorJust.VdTextPointRight;
				}
				else
				{
					dStep  = dHoehe - m_dTextHoehe * 0.5;
					eVerJust = VdConstVerJust.VdTextPointBottom;
					eHorJust = VdConstHorJust.VdTextPointTopLeft;
				}
			}
			else
			{
				if(m_dLenMarks <= 0.0)
				{
					dHoehe = m_dTextHoehe * 2.0;
				}
				else
				{
					dHoehe = m_dLenMarks;
				}

				if(m_eRichtung == eAchsRichtung.Vertikal)
				{
					dStep  = dHoehe + m_dTextHoehe;
					eVerJust = VdConstVerJust.VdTextPointTop;
					eHorJust = VdConstHorJust.VdTextPointLeft;
				}
				else
				{
					dStep  = dHoehe + m_dTextHoehe * 0.5;
					eHorJust = VdConstHorJust.VdTextPointTopLeft;
					eVerJust = VdConstVerJust.VdTextPointTop;
				}
			}

			dGeoLen		= (m_dMax - m_dMin) * m_dMasstab;

			clP1 = new Point3D(m_clBasePoint);
			clP2 = new Point3D(m_clBasePoint);
			clP3 = new Point3D();
			if(m_eRichtung == eAchsRichtung.Vertikal)
			{
				clP2.Y += dGeoLen;
			}
			else
			{
				clP2.X += dGeoLen;
			}

			CL_aldenorXData Xp = CreateXData(ALDENOR_ACHSE_XED_BASIS);
			VdHandle = CL_aldenorVDRAW.CreateLine(clVdDocument, clP1, clP2, 0.0, m_szLayer, (short)m_nFarbe, Xp);
			AddEntityToGroup(clVdDocument, VdHandle);
			dMinValue = dTickBasePoint;
			// Walks down from the base point while one more step stays at or above m_dMin, then up
			// while one more step stays at or below m_dMax. Example: range 0 to 100, step 30, base
			// 50 gives candidates 20, 50 and 80.
			while((dMinValue - m_dStep) >= m_dMin)
			{
				dMinValue -= m_dStep; 
			}
			dMaxValue = dTickBasePoint;
			while((dMaxValue + m_dStep) <= m_dMax)
			{
				dMaxValue += m_dStep; 
			}
			dVorne = dMinValue - m_dMin;
			n = (int)((dMaxValue - dMinValue) / m_dStep);

			clP1.Z = 0.0;
			clP2.Z = 0.0;
			clP3.Z = 0.0;

			int nlTextHeightMax = 0;
			for(i = 0; i <= n; i++)
			{
				dMarke = dMinValue + i * m_dStep;
				if(m_bDoNoMarke)
				{
					if(dMarke == m_dNoMarke)
					{
						continue;
					}
				}

				// Labels are chosen by distance from the base point, so with a label step of 30
				// the example above labels -30.00, 0.00 and 30.00.
				bLen = iDoMarkierungText((dMarke - dTickBasePoint), m_dStepTxt);
				if(m_eRichtung == eAchsRichtung.Vertikal)
				{
					clP1.X = m_clBasePoint.X;
					clP1.Y = m_clBasePoint.Y + (dVorne + i * m_dStep) * m_dMasstab;
					clP2.Y = clP1.Y;
					if(bLen)
					{
						clP2.X = m_clBasePoint.X + dHoehe;
					}
					else
					{
						clP2.X = m_clBasePoint.X + dHoehe * 0.5;
					}

					if(clP1.Y < m_clBasePoint.Y || clP1.Y > m_clBasePoint.Y + dGeoLen)
					{
						continue;
					}
					
					clP3.X	= m_clBasePoint.X + dStep;
					clP3.Y	= clP1.Y;
				}
				else
				{
					clP1.X = m_clBasePoint.X + (dVorne + i * m_dStep) * m_dMasstab;
					clP1.Y = m_clBasePoint.Y;
					clP2.X = clP1.X;
					if(bLen)
					{
						clP2.Y = m_clBasePoint.Y + dHoehe;
					}
					else
					{
						clP2.Y = m_clBasePoint.Y + dHoehe * 0.5;
					}

					if(clP1.X < m_clBasePoint.X || clP1.X > m_clBasePoint.X + dGeoLen)
					{
						continue;
					}

					clP3.X	= clP1.X;
					clP3.Y	= m_clBasePoint.Y + dStep;
				}

				// Marke
				Xp = CreateXData(ALDENOR_ACHSE_XED_TICKS);
				VdHandle = CL_aldenorVDRAW.CreateLine(clVdDocument, clP1, clP2, 0.0, m_szLayer, (short)m_nFarbe, Xp);
				AddEntityToGroup(clVdDocument, VdHandle);

				if(bLen)
				{
					szText		= string.Format(System.Globalization.CultureInfo.InvariantCulture, m_szFormat, ((dMarke - dTickBasePoint) * m_dFaktorFmt));
					nlTextHeightMax = Math.Max(nlTextHeightMax, szText.Length);
					// Text
					Xp = CreateXData(ALDENOR_ACHSE_XED_TICKS_TEXT);
					VdHandle = CL_aldenorVDRAW.CreateText(clVdDocument, clP3, szText, eVerJust,
												   eHorJust, m_dTextHoehe, 0.0, m_szLayer, (short)m_nFarbe, Xp);
					AddEntityToGroup(clVdDocument, VdHandle);
					if(m_bSaveGrid)
					{
						if(m_eRichtung == eAchsRichtung.Vertikal)
						{
							if(clP3.Y != BasePoint.Y)
							{
								m_liGrid.Add(clP3.Y);
							}
						}
						else
						{
							if(clP3.X != BasePoint.X)
							{
								m_liGrid.Add(clP3.X);
							}
						}
					}
				}
			} // for

			// Legende
			if(m_szLegende.Length > 0)
			{
				double	dRot;

				if(m_eRichtung == eAchsRichtung.Vertikal)
				{
					eVerJust = VdConstVerJust.VdTextPointTop;
					eHorJust = VdConstHorJust.VdTextPointRight;
					dRot	 = 90.0 / 180.0 * Math.PI;

					clP1.X = m_clBasePoint.X + ((nlTextHeightMax + 1) / 2 + 2) * dHoehe; 
					clP1.Y = m_clBasePoint.Y + dGeoLen;
				}
				else
				{
					eVerJust = VdConstVerJust.VdTextPointTop;
					eHorJust = VdConstHorJust.VdTextPointRight;
					dRot	= 0.0;
					clP1.X = m_clBasePoint.X + dGeoLen;
					clP1.Y = m_clBasePoint.Y + dHoehe * 3.0;
				}
				Xp = CreateXData(ALDENOR_ACHSE_XED_LEGENDE);
				VdHandle = CL_aldenorVDRAW.CreateText(clVdDocument, clP1, m_szLegende, eVerJust,
											   eHorJust, m_dTextHoehe * 1.5, dRot, m_szLayer, (short)m_nFarbe, Xp);
				AddEntityToGroup(clVdDocument, VdHandle);
			}
		} // DrawWerte

		/// <summary>
		/// Draws one line parallel to the axis, the full axis length, shifted by dAtPoint across
		/// the axis: along X for a vertical axis, along Y for a horizontal one. Range and scale
		/// follow the same type rule as Prepare.
		/// </summary>
		internal void DrawAchsParallele(vdDocument clVdDocument, double dAtPoint)
		{
			double		dGeoLen;
			vdHandle	VdHandle;

			if(m_eTyp == eAchsTyp.Value)
			{
				dGeoLen = (m_dMax - m_dMin) * m_dMasstab;
			}
			else
			{
				TimeSpan clTimeSpan = m_dtMaxDate - m_dtMinDate;
				dGeoLen		= clTimeSpan.TotalDays * m_dMasstab;
			}

			Point3D clP1 = new Point3D(m_clBasePoint);
			Point3D clP2 = new Point3D(m_clBasePoint);
			if(m_eRichtung == eAchsRichtung.Vertikal)
			{
				clP1.X += dAtPoint;
				clP2.X += dAtPoint;
				clP2.Y += dGeoLen;
			}
			else
			{
				clP2.X += dGeoLen;
				clP1.Y += dAtPoint;
				clP2.Y += dAtPoint;
			}

			CL_aldenorXData Xp = CreateXData(ALDENOR_ACHSE_XED_GRID);
			VdHandle = CL_aldenorVDRAW.CreateLine(clVdDocument, clP1, clP2, 0.0, m_szLayer, (short)m_nFarbe, Xp);
			AddEntityToGroup(clVdDocument, VdHandle);
		} // DrawAchsParallele
		
		/// <summary>
		/// Must run before DrawHorizont, which reads m_dGesamtLaengePlt. Example: value range 0 to
		/// 100 at scale 2 gives 100 and 200; a date axis measures in days.
		/// </summary>
		public void Prepare()
		{
			if(m_eTyp == eAchsTyp.Value)
			{
				m_dGesamtLaenge		= m_dMax - m_dMin;
				m_dGesamtLaengePlt	= m_dGesamtLaenge * m_dMasstab;
			}
			else
			{
				m_dGesamtLaenge		= (m_dtMaxDate - m_dtMinDate).TotalDays;
				m_dGesamtLaengePlt	= m_dGesamtLaenge * m_dMasstab;
			}
		}

		/// <summary>
		/// Every type other than Value is drawn as a date axis.
		/// </summary>
		public void Draw(vdDocument clVdDocument)
		{
			if(m_eTyp == eAchsTyp.Value)
			{
				DrawWerte(clVdDocument);
			}
			else
			{
				DrawDatum(clVdDocument);
			}
		} // Draw

		/// <summary>
		/// Only value axes are drawn; for a date axis this overload draws nothing.
		/// </summary>
		public void Draw(vdDocument clVdDocument, double dTickBasePoint)
		{ 
			if(m_eTyp == eAchsTyp.Value)
			{
				DrawWerte(clVdDocument, dTickBasePoint);
			}
		} // Draw

		/// <summary>
		/// Marks each point of clLine at its height m_dH with a short horizontal tick, either at
		/// the right edge dMaxX pointing outward or at the axis pointing left, and writes every Nth
		/// point number beside it. The height maps to (m_dH - m_dMin) * scale from the base point:
		/// 105 with minimum 100 and scale 2 lands 10 units up.
		/// </summary>
		public void DrawPunktNrVertikal(vdDocument clVdDocument, aldenorPunktLinie clLine, bool bRechts, double dMaxX)
		{
			Point3D			clP1;
			Point3D			clP2;
			VdConstVerJust	eVerJust = VdConstVerJust.VdTextPointTop;
			VdConstHorJust	eHorJust = VdConstHorJust.VdTextPointLeft;
			vdHandle		VdHandle;

			if(m_nJedenNtenPunkt == 0)
			{
				return;
			}
			if((m_nGridTyp & ALDENOR_DIAGRAMM_GRID_PKTNR) == ALDENOR_DIAGRAMM_GRID_PKTNR)
			{
				// With the PKTNR bit set, grid positions from earlier draw calls are discarded and
				// replaced by the heights of the numbered points.
				m_liGrid.Clear();
			}

			if(bRechts)
			{
				eVerJust = VdConstVerJust.VdTextPointTop;
				eHorJust = VdConstHorJust.VdTextPointLeft;
			}
			else
			{
				eVerJust = VdConstVerJust.VdTextPointTop;
				eHorJust = VdConstHorJust.VdTextPointRight;
			}

			// The tick is two text heights long and the text anchor sits two and a half text
			// heights out, so the number starts just past the tick.
			double dLen		= m_dTextHoehe * 2.0;
			double dStep	= m_dTextHoehe * 2.5;

			int			nCount		= 0;
			double		dVorherAnker = 0.0 - m_dMin;
			for(int i = 0; i < clLine.Count; i++)
			{
				if(i > 0)
				{
					// A point with the same coordinates as its predecessor is skipped and not
					// counted, so duplicates do not shift which points get numbers.
					if(clLine[i].m_clKoordinaten.IDENT_3D(clLine[i-1].m_clKoordinaten))
					{
						continue;
					}
				}
				if(bRechts)
				{
					clP1 = new Point3D(m_clBasePoint.X + dMaxX, m_clBasePoint.Y + (clLine[i].m_dH + dVorherAnker) * m_dMasstab, 0.0);
					clP2 = new Point3D(clP1.X + dLen, clP1.Y, 0.0);
				}
				else
				{
					clP1 = new Point3D(m_clBasePoint.X, m_clBasePoint.Y + (clLine[i].m_dH + dVorherAnker) * m_dMasstab, 0.0);
					clP2 = new Point3D(clP1.X - dLen, clP1.Y, 0.0);
				}
				// These entities carry the PKTNR flag value as their record kind, not one of the
				// ALDENOR_ACHSE_XED kinds.
				CL_aldenorXData Xp = CreateXData(ALDENOR_DIAGRAMM_GRID_PKTNR);
				VdHandle = CL_aldenorVDRAW.CreateLine(clVdDocument, clP1, clP2, 0.0, m_szLayer, (short)m_nFarbe, Xp);
				AddEntityToGroup(clVdDocument, VdHandle);

				if((nCount % m_nJedenNtenPunkt) == 0)
				{
					if(bRechts)
					{
						clP2.X = clP1.X + dStep;
					}
					else
					{
						clP2.X = clP1.X - dStep;
					}
					Xp = CreateXData(ALDENOR_DIAGRAMM_GRID_PKTNR);
					VdHandle = CL_aldenorVDRAW.CreateText(clVdDocument, clP2, clLine[i].m_csPunktnr, eVerJust,
												   eHorJust, m_dTextHoehe, 0.0, m_szLayer, (short)m_nFarbe, Xp);
					AddEntityToGroup(clVdDocument, VdHandle);
					if((m_nGridTyp & ALDENOR_DIAGRAMM_GRID_PKTNR) == ALDENOR_DIAGRAMM_GRID_PKTNR)
					{
						m_liGrid.Add(clP1.Y);
					}
				}
				nCount++;
			} // for
		} // DrawPunktNrVertikal

		/// <summary>
		/// Horizontal counterpart of DrawPunktNrVertikal: upward ticks at height dMaxY above the
		/// base point, at X = base.X + (m_dR + clLine.Rmin - m_dMin) * scale, with every Nth number
		/// written rotated 90 degrees. m_nJedenNtenPunkt must be non-zero: unlike the vertical
		/// variant there is no early return, and integer modulo by zero throws
		/// DivideByZeroException.
		/// </summary>
		public void DrawPunktNr(vdDocument clVdDocument, aldenorPunktLinie clLine, double dMaxY)
		{
			Point3D			clP1;
			Point3D			clP2;
			vdHandle		VdHandle;

			if((m_nGridTyp & ALDENOR_DIAGRAMM_GRID_PKTNR) == ALDENOR_DIAGRAMM_GRID_PKTNR)
			{
				m_liGrid.Clear();
			}

			double dLen		= m_dTextHoehe * 2.0;
			double dStep	= m_dTextHoehe * 2.5;

			int			nCount		= 0;
			double		dVorherAnker = clLine.Rmin - m_dMin;
			for(int i = 0; i < clLine.Count; i++)
			{
				if(i > 0)
				{
					if(clLine[i].m_clKoordinaten.IDENT_3D(clLine[i-1].m_clKoordinaten))
					{
						continue;
					}
				}
				clP1 = new Point3D(m_clBasePoint.X + (clLine[i].m_dR + dVorherAnker) * m_dMasstab,
								   m_clBasePoint.Y + dMaxY, 0.0);
				clP2 = new Point3D(clP1.X, clP1.Y + dLen, 0.0);

				CL_aldenorXData Xp = CreateXData(ALDENOR_DIAGRAMM_GRID_PKTNR);
				VdHandle = CL_aldenorVDRAW.CreateLine(clVdDocument, clP1, clP2, 0.0, m_szLayer, (short)m_nFarbe, Xp);
				AddEntityToGroup(clVdDocument, VdHandle);

				if((nCount % m_nJedenNtenPunkt) == 0)
				{
					clP2.Y = clP1.Y + dStep;
					Xp = CreateXData(ALDENOR_DIAGRAMM_GRID_PKTNR);
					VdHandle = CL_aldenorVDRAW.CreateText(clVdDocument, clP2, clLine[i].m_csPunktnr, VdConstVerJust.VdTextPointTop,
												   VdConstHorJust.VdTextPointLeft, m_dTextHoehe, Math.PI / 2.0, m_szLayer, (short)m_nFarbe, Xp);
					AddEntityToGroup(clVdDocument, VdHandle);
					if((m_nGridTyp & ALDENOR_DIAGRAMM_GRID_PKTNR) == ALDENOR_DIAGRAMM_GRID_PKTNR)
					{
						m_liGrid.Add(clP1.X);
					}
				}
				nCount++;
			} // for
		} // DrawPunktNr

		/// <summary>
		/// Marks points along a profile at their running length SchnittLaengeBis(i), less m_dMin,
		/// times the scale. dBaseY is an absolute Y, not an offset from the base point. Only points
		/// with m_bOrgPkt are drawn and counted. m_nJedenNtenPunkt must be non-zero here, as in the
		/// overload above.
		/// </summary>
		public void DrawPunktNr(vdDocument clVdDocument, CL_aldenorProfilePoly clSpur, double dBaseY, double dHoehe, bool bPunktnrOben)
		{
			Point3D			clP1;
			Point3D			clP2;
			double			dLen;
			double			dStep;
			double			dDeltaX = 0.0;
			VdConstVerJust	eVerJust = VdConstVerJust.VdTextPointTop;
			VdConstHorJust	eHorJust = VdConstHorJust.VdTextPointLeft;
			vdHandle		VdHandle;

			if((m_nGridTyp & ALDENOR_DIAGRAMM_GRID_PKTNR) == ALDENOR_DIAGRAMM_GRID_PKTNR)
			{
				m_liGrid.Clear();
			}

			// With numbers on top, the tick is two text heights and the text starts 2.5 text
			// heights up. Otherwise the tick spans the full dHoehe, and the rotated text starts
			// half a text height up and half a text height to the left, on its baseline.
			if(bPunktnrOben)
			{
				dLen	= m_dTextHoehe * 2.0;
				dDeltaX = 0.0;
				dStep	= m_dTextHoehe * 2.5;

				eVerJust = VdConstVerJust.VdTextPointTop;
				eHorJust = VdConstHorJust.VdTextPointLeft;
			}
			else
			{
				dLen	= dHoehe;
				dDeltaX = m_dTextHoehe * 0.5;
				dStep	= m_dTextHoehe * 0.5;

				eVerJust = VdConstVerJust.VdTextPointBaseLine;
				eHorJust = VdConstHorJust.VdTextPointLeft;
			}

			int			nCount		= 0;
			double		dVorherAnker = 0.0 - m_dMin;
			for(int i = 0; i < clSpur.Count; i++)
			{
				if(i > 0)
				{
					// Duplicate detection compares with the previous profile point whether or not
					// that point was drawn.
					if(clSpur[i].m_clPoint.IDENT_3D(clSpur[i-1].m_clPoint))
					{
						continue;
					}
				}
				if(clSpur[i].m_bOrgPkt)
				{
					clP1 = new Point3D(m_clBasePoint.X + (clSpur.SchnittLaengeBis(i) + dVorherAnker) * m_dMasstab,
									   dBaseY, 
									   0.0);
					clP2 = new Point3D(clP1.X, clP1.Y + dLen, 0.0);

					CL_aldenorXData Xp = CreateXData(ALDENOR_DIAGRAMM_GRID_PKTNR);
					VdHandle = CL_aldenorVDRAW.CreateLine(clVdDocument, clP1, clP2, 0.0, m_szLayer, (short)m_nFarbe, Xp);
					AddEntityToGroup(clVdDocument, VdHandle);

					if((nCount % m_nJedenNtenPunkt) == 0)
					{
						clP2.X = clP1.X - dDeltaX;
						clP2.Y = clP1.Y + dStep;
						Xp = CreateXData(ALDENOR_DIAGRAMM_GRID_PKTNR);
						VdHandle = CL_aldenorVDRAW.CreateText(clVdDocument, clP2, clSpur[i].m_csPunktnr, eVerJust,
													   eHorJust, m_dTextHoehe, Math.PI / 2.0, m_szLayer, (short)m_nFarbe, Xp);
						AddEntityToGroup(clVdDocument, VdHandle);
						if((m_nGridTyp & ALDENOR_DIAGRAMM_GRID_PKTNR) == ALDENOR_DIAGRAMM_GRID_PKTNR)
						{
							m_liGrid.Add(clP1.X);
						}
					}
					nCount++;
				}
			} // for
		} // DrawPunktNr

		/// <summary>
		/// First draws the closing edge opposite the axis: the top edge for a vertical axis, the
		/// right edge for a horizontal one. This happens even when no grid is configured. The grid
		/// itself uses the positions in m_liGrid, so the axis must have been drawn, or point
		/// numbers set, beforehand.
		/// </summary>
		public void DrawGrid(vdDocument clVdDocument, Point3D clMaxPoint, List<double> liZweiteAchse)
		{
			Point3D clP1;
			Point3D clP2;
			Point3D clP3 = new Point3D();

			if(m_eRichtung == eAchsRichtung.Vertikal)
			{
				clP1 = new Point3D(m_clBasePoint.X, clMaxPoint.Y, 0.0);
				clP2 = new Point3D(clMaxPoint.X, clMaxPoint.Y, 0.0);
			}
			else
			{
				clP1 = new Point3D(clMaxPoint.X, clMaxPoint.Y, 0.0);
				clP2 = new Point3D(clMaxPoint.X, m_clBasePoint.Y, 0.0);
			}

			CL_aldenorXData Xp = CreateXData(ALDENOR_ACHSE_XED_GRID);
			vdHandle VdHandle = CL_aldenorVDRAW.CreateLine(clVdDocument, clP1, clP2, 0.0, m_szLayer, (short)m_nFarbe, Xp);
			AddEntityToGroup(clVdDocument, VdHandle);

			if(m_nGridTyp == ALDENOR_DIAGRAMM_GRID_NO)
			{
				return;
			}

			// A vertical axis needs the H bit and a horizontal axis the R bit. The LINE bit is not
			// tested; absence of MARKS alone selects full lines.
			if((m_eRichtung == eAchsRichtung.Vertikal && (m_nGridTyp & ALDENOR_DIAGRAMM_GRID_H) != ALDENOR_DIAGRAMM_GRID_H) ||
			   (m_eRichtung == eAchsRichtung.Horizontal && (m_nGridTyp & ALDENOR_DIAGRAMM_GRID_R) != ALDENOR_DIAGRAMM_GRID_R))
			{
				return;
			}

			double dLen = m_dTextHoehe * 0.5;

			// With MARKS, a mark one text height long is drawn at every crossing of this axis's
			// positions with liZweiteAchse, read as coordinates in the other direction. Each mark
			// is clipped to the diagram between the base point and clMaxPoint.
			if((m_nGridTyp & ALDENOR_DIAGRAMM_GRID_MARKS) == ALDENOR_DIAGRAMM_GRID_MARKS)
			{
				foreach(double d in m_liGrid)
				{
					foreach(double d1 in liZweiteAchse)
					{
						if(m_eRichtung == eAchsRichtung.Vertikal)
						{
							clP3.X = d1;
							clP3.Y = d;
							clP1.X = clP3.X - dLen;
							clP1.Y = clP3.Y;
							if(clP1.X < m_clBasePoint.X)
							{
								clP1.X = m_clBasePoint.X;
							}
							clP2.X = clP3.X + dLen;
							clP2.Y = clP3.Y;
							if(clP2.X > clMaxPoint.X)
							{
								clP2.X = clMaxPoint.X;
							}
						}
						else
						{
							clP3.X = d;
							clP3.Y = d1;
							clP1.X = clP3.X;
							clP1.Y = clP3.Y - dLen;
							if(clP1.Y < m_clBasePoint.Y)
							{
								clP1.Y = m_clBasePoint.Y;
							}
							clP2.X = clP3.X;
							clP2.Y = clP3.Y + dLen;
							if(clP2.Y > clMaxPoint.Y)
							{
								clP2.Y = clMaxPoint.Y;
							}
						}
						Xp = CreateXData(ALDENOR_ACHSE_XED_GRID);
						VdHandle = CL_aldenorVDRAW.CreateLine(clVdDocument, clP1, clP2, 0.0, m_szLayer, (short)m_nFarbe, Xp);
						AddEntityToGroup(clVdDocument, VdHandle);
					}
				}
			}
			else
			{
				// Werte aus 1. Achse
				foreach(double d in m_liGrid)
				{
					// Without MARKS, each stored position gets a line across the whole diagram
					// from the axis to clMaxPoint.
					if(m_eRichtung == eAchsRichtung.Vertikal)
					{
						clP1.X = m_clBasePoint.X;
						clP1.Y = d;
						clP2.X = clMaxPoint.X;
						clP2.Y = clP1.Y;
					}
					else
					{
						clP1.X = d;
						clP1.Y = m_clBasePoint.Y;
						clP2.X = clP1.X;
						clP2.Y = clMaxPoint.Y;
					}
					Xp = CreateXData(ALDENOR_ACHSE_XED_GRID);
					VdHandle = CL_aldenorVDRAW.CreateLine(clVdDocument, clP1, clP2, 0.0, m_szLayer, (short)m_nFarbe, Xp);
					AddEntityToGroup(clVdDocument, VdHandle);
				}
			}
		} // DrawGrid

		/// <summary>
		/// Draws, for horizontal axes only, a line from 25 text heights left of BasePoint to the
		/// plotted axis length right of it. With a text height of 5 it starts 125 units left. A
		/// non-zero dHoehe adds a band above that line and a legend. The BasePoint parameter hides
		/// the property of the same name, and Prepare must have run so the length is set.
		/// </summary>
		internal void DrawHorizont(vdDocument clVdDocument, Point3D BasePoint, double dHoehe, string szLegende)
		{
			Point3D clP1;
			Point3D clP2;
			Point3D clP3;
			Point3D clP4;

			if(m_eRichtung == eAchsRichtung.Vertikal)
			{
				return;
			}

			clP1 = new Point3D(BasePoint);
			clP2 = new Point3D(BasePoint);
			clP1.X -= (m_dTextHoehe * 25.0);
			clP2.X += m_dGesamtLaengePlt;
			clP3 = new Point3D(clP1);
			clP4 = new Point3D(clP2);
			clP3.Y += dHoehe;
			clP4.Y += dHoehe;

			CL_aldenorXData Xp = CreateXData(ALDENOR_ACHSE_XED_LEGENDE);
			vdHandle VdHandle = CL_aldenorVDRAW.CreateLine(clVdDocument, clP1, clP2, 0.0, m_szLayer, (short)m_nFarbe, Xp);
			AddEntityToGroup(clVdDocument, VdHandle);

			// A zero height draws only the single line.
			if(dHoehe == 0.0)
			{
				return;
			}

			// The band is closed by vertical lines at both ends and one more at BasePoint, all
			// dHoehe high.
			Xp = CreateXData(ALDENOR_ACHSE_XED_LEGENDE);
			VdHandle = CL_aldenorVDRAW.CreateLine(clVdDocument, clP3, clP1, 0.0, m_szLayer, (short)m_nFarbe, Xp);
			AddEntityToGroup(clVdDocument, VdHandle);

			Xp = CreateXData(ALDENOR_ACHSE_XED_LEGENDE);
			VdHandle = CL_aldenorVDRAW.CreateLine(clVdDocument, clP4, clP2, 0.0, m_szLayer, (short)m_nFarbe, Xp);
			AddEntityToGroup(clVdDocument, VdHandle);

			clP1 = new Point3D(BasePoint);
			clP2 = new Point3D(BasePoint);
			clP2.Y += dHoehe;
			Xp = CreateXData(ALDENOR_ACHSE_XED_LEGENDE);
			VdHandle = CL_aldenorVDRAW.CreateLine(clVdDocument, clP1, clP2, 0.0, m_szLayer, (short)m_nFarbe, Xp);
			AddEntityToGroup(clVdDocument, VdHandle);

			if(szLegende != null)
			{
				if(szLegende.Length > 0)
				{
					// The legend starts half a text height in from the band's left end and a
					// quarter text height above the line, on its baseline.
					clP1 = new Point3D(BasePoint);
					clP1.X -= (m_dTextHoehe * 25.0);
					clP1.X += (m_dTextHoehe * 0.5);
					clP1.Y += (m_dTextHoehe * 0.25);
					Xp = CreateXData(ALDENOR_ACHSE_XED_LEGENDE);
					VdHandle = CL_aldenorVDRAW.CreateText(clVdDocument, clP1, szLegende, VdConstVerJust.VdTextPointBaseLine,
												   VdConstHorJust.VdTextPointLeft, m_dTextHoehe, 0.0, m_szLayer, (short)m_nFarbe, Xp);
					AddEntityToGroup(clVdDocument, VdHandle);
				}
			}
		} // DrawHorizont

		/// <summary>
		/// Builds the extended data written on every drawn entity. The order of entries is the
		/// record layout read back by GetExtData. Entry 0 is the application name, 1 is "{" and 2
		/// is the marker ALDENOR_ACHSE_XED that IstAchsElement tests, so any change must be made
		/// in both places.
		/// </summary>
		internal CL_aldenorXData CreateXData(int nKzXEDAchse)
		{
			CL_aldenorXData		Xp;
			gPoint			clgP;

			Xp = new CL_aldenorXData(m_szApplikation);

			// The record stores m_clBasePointOrg, while GetExtData writes the stored point into
			// m_clBasePoint.
			clgP = new gPoint(m_clBasePointOrg.X, m_clBasePointOrg.Y, m_clBasePointOrg.Z);

			// Entries 0 to 16 are the same for both types. Entries 17 to 25 hold either the value
			// range and format or the date range and mask, followed by the closing brace.
			if(m_eTyp == eAchsTyp.Value)
			{
				Xp.Add(m_szApplikation);
				Xp.Add("{");
				Xp.Add(ALDENOR_ACHSE_XED);
				Xp.Add((int)m_eTyp);
				Xp.Add(m_nId);
				Xp.Add((int)m_eVersion);
				Xp.Add(nKzXEDAchse);
				Xp.Add(m_nAppXED);
				Xp.Add(m_nAppKennung);
				Xp.Add(m_nFarbe);
				Xp.Add((int)m_eRichtung);
				Xp.Add((int)m_eAusrichtung);
				Xp.Add(m_bSaveGrid ? 1 : 0);
				Xp.Add(m_nGridTyp);
				Xp.Add(m_bTextLinksUnten ? 1 : 0);
				Xp.Add(m_nJedenNtenPunkt);
				Xp.Add(m_dTextHoehe);
				Xp.Add(m_dMin);
				Xp.Add(m_dMax);
				Xp.Add(m_bDoNoMarke ? 1 : 0);
				Xp.Add(m_dNoMarke);
				Xp.Add(m_dStep);
				Xp.Add(m_dStepTxt);
				Xp.Add(m_dMasstab);
				Xp.Add(clgP);
				Xp.Add(m_szFormat);
				Xp.Add("}");
			}
			else
			{
				Xp.Add(m_szApplikation);
				Xp.Add("{");
				Xp.Add(ALDENOR_ACHSE_XED);
				Xp.Add((int)m_eTyp);
				Xp.Add(m_nId);
				Xp.Add((int)m_eVersion);
				Xp.Add(nKzXEDAchse);
				Xp.Add(m_nAppXED);
				Xp.Add(m_nAppKennung);
				Xp.Add(m_nFarbe);
				Xp.Add((int)m_eRichtung);
				Xp.Add((int)m_eAusrichtung);
				Xp.Add(m_bSaveGrid ? 1 : 0);
				Xp.Add(m_nGridTyp);
				Xp.Add(m_bTextLinksUnten ? 1 : 0);
				Xp.Add(m_nJedenNtenPunkt);
				Xp.Add(m_dTextHoehe);
				// Dates are stored as fixed "dd.MM.yyyy" strings whatever m_szMaske is, so
				// GetExtData can parse them exactly. Any time of day is lost.
				Xp.Add(m_dtMinDate.ToString("dd.MM.yyyy"));
				Xp.Add(m_dtMaxDate.ToString("dd.MM.yyyy"));
				Xp.Add(m_nStep);
				Xp.Add(m_nStepTxt);
				Xp.Add((int)m_eDoStep);
				Xp.Add((int)m_eDoStepTxt);
				Xp.Add(m_dMasstab);
				Xp.Add(clgP);
				Xp.Add(m_szMaske);
				Xp.Add("}");
			}
			return Xp;
		} // CreateXData

		/// <summary>
		/// Takes the trimmed text only when the entity's runtime type is exactly vdText; subclasses
		/// are rejected by the type equality test.
		/// </summary>
		public bool GetLegendeText(vdFigure vdObj)
		{
			if(vdObj.GetType() == typeof(vdText))
			{
				vdText pVText;
				pVText = (vdText)vdObj;
				m_szLegende = pVText.TextString.Trim();
				return true;
			}
			return false;
		} // GetLegendeText

		/// <summary>
		/// All elements of one axis share a group named after m_nId. With the default id -1 every
		/// such axis ends up in the group "ALDENOR_DIAGRAMM-1".
		/// </summary>
		public void AddEntityToGroup(vdDocument clVdDocument, vdFigure vdObj)
		{
			string szGroupName = $"ALDENOR_DIAGRAMM{m_nId}";
			CL_aldenorVDRAW.AddToGroup(clVdDocument, szGroupName, vdObj);
		}

		/// <summary>
		/// Resolves the handle in the document. If nothing is found or the object is not a
		/// vdFigure, the entity silently joins no group.
		/// </summary>
		public void AddEntityToGroup(vdDocument clVdDocument, vdHandle VdHandle)
		{
			if(clVdDocument.FindFromHandle(VdHandle, typeof(vdFigure)) is vdFigure VdFigure)
			{
				AddEntityToGroup(clVdDocument, VdFigure);
			}
		} // AddEntityToGroup

		private bool IstAchsElement_Obsolete(vdXProperties xData)
		{
			if(xData[2].Name != "1070")
			{
				return false;
			}
			if((int)xData[2].PropValue != ALDENOR_ACHSE_XED)
			{
				return false;
			}
			return true;
		} // IstAchsElement_Obsolete

		/// <summary>
		/// An entity belongs to an axis only if entry 2 holds the integer marker
		/// ALDENOR_ACHSE_XED. Entity data of any other kind returns false.
		/// </summary>
		private bool IstAchsElement(CL_aldenorXData clXData)
		{
			if(clXData[2].Value is not int)
			{
				return false;
			}
			int i = 0;
			try
			{
				i = (int)clXData[2].m_Value; 
			}
			catch
			{
				return false;
			}

			if(i != ALDENOR_ACHSE_XED)
			{
				return false;
			}
			return true;
		} // IstAchsElement

		public bool GetExtData(vdFigure vdObj)
		{
			bool			bRetWert = false;
			gPoint			clgP;

			// Decodes with the current m_szApplikation as heading, so that name must match the one
			// the entity was written with. Null means the entity has no such data.
			CL_aldenorXData cXp = CL_aldenorXData.Decode_XPropertiesWithDefaultHeading(vdObj, m_szApplikation);
			if(cXp == null)
			{
				return bRetWert;
			}
			if(!IstAchsElement(cXp))
			{
				return bRetWert;
			}
			// Entries are read by the positions CreateXData writes. Any cast failure returns
			// false, but fields already assigned before the failing entry keep their new values.
			try
			{
				m_eTyp			= (eAchsTyp)cXp[3].m_Value;
				m_nId			= (int)cXp[4].m_Value;
				m_eVersion		= (eAchsVersion)cXp[5].m_Value;
				// The stored entity kind is read into a local and does not change the axis state.
				int m_nKzXEDAchse = (int)cXp[6].m_Value;
				m_nAppXED		= (int)cXp[7].m_Value;
				m_nAppKennung	= (int)cXp[8].m_Value;
				m_nFarbe		= (int)cXp[9].m_Value;
				m_eRichtung		= (eAchsRichtung)cXp[10].m_Value;
				m_eAusrichtung	= (eAchsAusrichtung)cXp[11].m_Value;
				m_bSaveGrid		= (int)cXp[12].m_Value == 1 ? true : false;
				m_nGridTyp		= (int)cXp[13].m_Value;
				m_bTextLinksUnten = (int)cXp[14].m_Value == 1 ? true : false;
				m_nJedenNtenPunkt = (int)cXp[15].m_Value;
				m_dTextHoehe	= (double)cXp[16].m_Value;

				if(m_eTyp == eAchsTyp.Value)
				{
					m_dMin			= (double)cXp[17].m_Value;
					m_dMax			= (double)cXp[18].m_Value;
					m_bDoNoMarke	= (int)cXp[19].m_Value == 1 ? true : false;
					m_dNoMarke		= (double)cXp[20].m_Value;
					m_dStep			= (double)cXp[21].m_Value;
					m_dStepTxt		= (double)cXp[22].m_Value;
					m_dMasstab		= (double)cXp[23].m_Value;
					clgP			= (gPoint)cXp[24].m_Value;
					// The stored base point goes into m_clBasePoint; m_clBasePointOrg keeps its
					// previous value.
					m_clBasePoint	= new Point3D(clgP.x, clgP.y, clgP.z);
					// Entry 25 is optional. Shorter records leave the current format string
					// unchanged.
					if(cXp.Count > 25)
					{
						m_szFormat		= (string)cXp[25].m_Value;
					}
				}
				else
				{
					// Parsed with the same fixed pattern and the invariant culture that
					// CreateXData writes, independent of m_szMaske.
					m_dtMinDate		= DateTime.ParseExact((string)cXp[17].m_Value,"dd.MM.yyyy",System.Globalization.CultureInfo.InvariantCulture);
					m_dtMaxDate		= DateTime.ParseExact((string)cXp[18].m_Value,"dd.MM.yyyy",System.Globalization.CultureInfo.InvariantCulture);
					m_nStep			= (int)cXp[19].m_Value;
					m_nStepTxt		= (int)cXp[20].m_Value;
					m_eDoStep		= (eTicksEvery)cXp[21].m_Value;
					m_eDoStepTxt	= (eTicksEvery)cXp[22].m_Value;
					m_dMasstab		= (double)cXp[23].m_Value;
					clgP			= (gPoint)cXp[24].m_Value;
					m_clBasePoint	= new Point3D(clgP.x, clgP.y, clgP.z);
					if(cXp.Count > 25)
					{
						m_szMaske		= (string)cXp[25].m_Value;
					}
				}
			}
			catch
			{
				return false;
			}
    
			// The layer comes from the entity itself and is set only after every entry was read
			// successfully.
			m_szLayer = vdObj.Layer.Name;

			return true;
		} // GetExtData
	} // class aldenorAchse
} // aldenor.Achse
