/*
 * Holds one triangulated terrain model: a point list, an outer boundary polygon, a set of
 * breakline polygons, a triangle list and contour lines, together with the file names derived from
 * the point file and an optional error log. Each constructor stores the application object and
 * then calls Initialize, which resets every option flag and replaces all containers with empty
 * ones. Clone and BaseCopy build deep copies, and the triangles must be copied before the points
 * because the point copy is given both the old and the new triangle set. ErrorMessage and
 * PrintMessage write only between OpenErrorDatei and CloseErrorDatei. The coordinate transforms
 * depend on two flags: whether the model was triangulated in the UCS, and whether the points are
 * currently stored in UCS coordinates.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Versioning;
using aldenor.GEO;

namespace aldenor.DGM
{
	//====================================================================
	#region Oberflaechen-COMMON
	//********************************************************************
	// aldenor.DGM    Hauptklasse zur Beschreibung des Dreiecknetz  
	//********************************************************************
	public partial class CL_melbeVik
	{
		#region private member
		private CL_melbeVik_App	m_clApp;
		private bool			m_bNurImWCS;			// alle Entscheidungen im WCS
		private	string			m_csProjektName;		// Projektname für melbeVik
		private	string			m_csBaseName;			// Basename der Datei ohne Pfad und Extension => darf nur bei New-Copy geaendert werden!
		private	string			m_csPktPathName;		// Name des Pktfiles mit PFAD
		private	string			m_csErrorPathName;		// Name des Errorfiles mit PFAD
		private StreamWriter	m_ErrorDatei;			// Zeiger auf Errordatei
		private	bool			m_bKOO_modified;		// Punktfile wurde geaendert
		private	bool			m_bBRK_modified;		// Bruchkantenfile wurde geaendert
		private	bool			m_bRND_modified;		// Randfile wurde geaendert
		private int				m_lError;				// Error

		private DGM_ErrorLevel	m_lErrorLevel;			// ist von Errors/Warnings abhaengig
		private	bool			m_bImBksTrianguliert;	// Dreiecknetz im BKS trianguliert
		private	bool			m_bMit_Aussenrand;
		private bool			m_bAussenrandByUser;
		private	bool			m_bMit_Innenrand;
		private	bool			m_bMit_Bruchkanten;
		private	bool			m_bMit_Datencheck;
		private bool			m_bMit_Attributen;
		private bool			m_bIsDG3;				// im DGM-File/CL_melbeVik_Punkt wird '.' verwendet
		private bool			m_bIsDynDGM;

		#endregion private member
		//--------------------------------------------------------------------
		#region public member
		internal CL_melbeVik_UCS	m_clBks;
		/// <summary>
		/// TransAllPktToUcs sets this flag and TransAllPktToWcs clears it. Together with
		/// m_bImBksTrianguliert it decides whether a transform call changes anything, so converting
		/// in the wrong direction twice is a no-op rather than a double transform.
		/// </summary>
		private	bool			m_bPktImBks;	// Dreiecknetz im BKS vorhanden    => alle Punkte werden im UCS gespeichert/angezeigt

		/// <summary>
		/// Origin for RoundKoord: coordinates are rounded as offsets from this point, which keeps
		/// the values multiplied by m_dGenau small before they are cast to long.
		/// </summary>
		private aldenor.GEO.Point3D	m_BasePoint;	// Basispunkt des 2D-Koordinatensystem	Koordinatendifferenz	== 0

		/// <summary>
		/// Used as a multiplier, not as a step width: Initialize sets 1000, so RoundKoord snaps X
		/// and Y to multiples of 1/1000 of a coordinate unit.
		/// </summary>
		private double			m_dGenau;		// 0.001 mm oder 0.00025 mm

		private	CL_melbeVik_Punkte		m_clPunkte;
		private	CL_melbeVik_POLYGON		m_clRand;
		private	CL_melbeVik_POLYGONE		m_clBrks;
		private	CL_melbeVik_TRIANGS		m_clDreieck;
		private	CL_melbeVik_ContourLines	m_clContourLines;

		#endregion public member
		#region Functions-public Test-Erweiterung

		/// <summary>
		/// Optional callback queried by CheckUserBreak; when it is null, a break is never reported.
		/// </summary>
		private aldenorFktChkUsrBreak	m_FktCheckUserBreak;

		protected List<aldenor.GEO.Point3D>	m_vclDynDGM_Pkt_Li;
		protected List<aldenor.GEO.Point3D>	m_vclDynDGM_Pkt_Mi;
		protected List<aldenor.GEO.Point3D>	m_vclDynDGM_Pkt_Re;
		protected int					m_nDynDGM_CountPoints;
		protected double				m_dDynDGM_GlobalDirection;
		protected aldenorGridNetExtended	m_dDynDGM_Grid;
		internal int					m_nIndTriang_Cut = -1;
		protected eDynDGM_Algorithmus	m_eDynDGM_Algorithmus = eDynDGM_Algorithmus.Using_DGM;
		protected int					m_nDynDGM_Status = -1;
		protected int					m_nDynDGM_Start = -1;
		protected int					m_nDynDGM_End = -1;
		protected byte					m_bDynDGM_Grid_CurrentAlphaBlending = 255;
		protected byte					m_bDynDGM_Grid_StandardAlphaBlending = 255;
		protected byte					m_bDynDGM_Grid_ReducedAlphaBlending = 125;

		/// <summary>
		/// Derives the application file name from the location of the executing assembly and points
		/// the static help file at melbeVik.chm in the application path. Because HelpFile is
		/// static, this affects every instance.
		/// </summary>
		public CL_melbeVik()
		{
			m_clApp = new CL_melbeVik_App();
			Assembly	csAss = Assembly.GetExecutingAssembly();
			m_clApp.AppFileName = csAss.Location;

			CL_melbeVik_App.HelpFile = Path.Combine(m_clApp.AppPath, @"melbeVik.chm");
			
			this.Initialize();
		}

		/// <summary>
		/// Takes the caller's application object as is. No user-break callback is set, so
		/// CheckUserBreak returns false until FktCheckUserBreak is assigned.
		/// </summary>
		public CL_melbeVik(CL_melbeVik_App clApp)
		{
			m_clApp = clApp;

			this.Initialize();
		}

		public CL_melbeVik(CL_melbeVik_App clApp, aldenorFktChkUsrBreak p_FktCheckUserBreak)
		{
			m_clApp = clApp;
			m_FktCheckUserBreak = p_FktCheckUserBreak;

			this.Initialize();
		}

		/// <summary>
		/// in ctor aufrufen!
		/// </summary>
		public void Initialize()
		{
			m_bNurImWCS = true;
			m_csBaseName = "";
			m_csPktPathName = "";
			m_csErrorPathName = "";
			m_ErrorDatei = null;

			m_bKOO_modified = false;
			m_bBRK_modified = false;
			m_bRND_modified = false;
			m_lError = 0;
			m_lErrorLevel = DGM_ErrorLevel.NULL;

			m_bImBksTrianguliert = false;
			m_bMit_Aussenrand = false;
			m_bAussenrandByUser = true;
			m_bMit_Innenrand = false;
			m_bMit_Bruchkanten = false;
			m_bMit_Datencheck = true;
			m_bMit_Attributen = false;
			m_bIsDG3 = false;

			m_clBks = new CL_melbeVik_UCS();
			m_bPktImBks = false;

			m_BasePoint = new aldenor.GEO.Point3D();
			m_dGenau = 1000;

			m_clPunkte = new CL_melbeVik_Punkte();
			m_clRand = new CL_melbeVik_POLYGON();
			m_clBrks = new CL_melbeVik_POLYGONE();
			m_clDreieck = new CL_melbeVik_TRIANGS();
			m_clContourLines = new CL_melbeVik_ContourLines();

		}

		/// <summary>
		/// erzeugt Kopie des aktuellen Objektes
		/// </summary>
		public CL_melbeVik Clone()
		{
			CL_melbeVik newCls = new CL_melbeVik(this.m_clApp);

			newCls.m_bNurImWCS = this.m_bNurImWCS;
			newCls.m_csBaseName = this.m_csBaseName;
			newCls.m_csPktPathName = this.m_csPktPathName;
			newCls.m_csErrorPathName = this.m_csErrorPathName;
			newCls.m_ErrorDatei = null;

			newCls.m_bKOO_modified = this.m_bKOO_modified;
			newCls.m_bBRK_modified = this.m_bBRK_modified;
			newCls.m_bRND_modified = this.m_bRND_modified;
			newCls.m_lError = this.m_lError;
			newCls.m_lErrorLevel = this.m_lErrorLevel;

			newCls.m_bImBksTrianguliert = this.m_bImBksTrianguliert;
			newCls.m_bMit_Aussenrand = this.m_bMit_Aussenrand;
			newCls.m_bAussenrandByUser = this.m_bAussenrandByUser;
			newCls.m_bMit_Innenrand = this.m_bMit_Innenrand;
			newCls.m_bMit_Bruchkanten = this.m_bMit_Bruchkanten;
			newCls.m_bMit_Datencheck = this.m_bMit_Datencheck;
			newCls.m_bMit_Attributen = this.m_bMit_Attributen;
			newCls.m_bIsDG3 = this.m_bIsDG3;
			newCls.m_bIsDynDGM = this.m_bIsDynDGM;

			if (this.m_clBks != null)
				newCls.m_clBks = m_clBks.Clone();
			newCls.m_bPktImBks = this.m_bPktImBks;

			newCls.m_BasePoint = new aldenor.GEO.Point3D(this.m_BasePoint);
			newCls.m_dGenau = this.m_dGenau;

			// Triangles are cloned first: the point clone below receives both the source and the
			// new triangle set, so the new triangle list must already exist at that moment.
			if (this.m_clDreieck != null)
				newCls.m_clDreieck = m_clDreieck.Clone();

			if (this.m_clPunkte != null)
				newCls.m_clPunkte = m_clPunkte.Clone(m_clDreieck, newCls.m_clDreieck);

			if (this.m_clRand != null)
				newCls.m_clRand = m_clRand.Clone();

			if (this.m_clBrks != null)
				newCls.m_clBrks = m_clBrks.Clone();

			if (this.m_clContourLines != null)
				newCls.m_clContourLines = m_clContourLines.Clone();

			return newCls;
		}

		/// <summary>
		/// this ist das Ziel! (Speicher wird reserviert)
		/// </summary>
		/// <param name="clDgmToCopy">Quelle (Copy FROM this)</param>
		public void BaseCopy(CL_melbeVik clDgmToCopy)
		{

			this.Clear();

			//-------------
			this.m_bNurImWCS = clDgmToCopy.m_bNurImWCS;
			this.m_csBaseName = clDgmToCopy.m_csBaseName;
			this.m_csPktPathName = clDgmToCopy.m_csPktPathName;
			this.m_csErrorPathName = clDgmToCopy.m_csErrorPathName;
			// A copied model starts without an open error file even if the source has one;
			// OpenErrorDatei must be called again before ErrorMessage writes anything.
			this.m_ErrorDatei = null;

			this.m_bKOO_modified = clDgmToCopy.m_bKOO_modified;
			this.m_bBRK_modified = clDgmToCopy.m_bBRK_modified;
			this.m_bRND_modified = clDgmToCopy.m_bRND_modified;
			this.m_lError = clDgmToCopy.m_lError;
			this.m_lErrorLevel = clDgmToCopy.m_lErrorLevel;

			this.m_bImBksTrianguliert = clDgmToCopy.m_bImBksTrianguliert;
			this.m_bMit_Aussenrand = clDgmToCopy.m_bMit_Aussenrand;
			this.m_bAussenrandByUser = clDgmToCopy.m_bAussenrandByUser;
			this.m_bMit_Innenrand = clDgmToCopy.m_bMit_Innenrand;
			this.m_bMit_Bruchkanten = clDgmToCopy.m_bMit_Bruchkanten;
			this.m_bMit_Datencheck = clDgmToCopy.m_bMit_Datencheck;
			this.m_bMit_Attributen = clDgmToCopy.m_bMit_Attributen;
			this.m_bIsDG3 = clDgmToCopy.m_bIsDG3;
			this.m_bIsDynDGM = clDgmToCopy.m_bIsDynDGM;

			if (this.m_clBks != null)
				this.m_clBks = clDgmToCopy.m_clBks.Clone();
			this.m_bPktImBks = clDgmToCopy.m_bPktImBks;

			this.m_BasePoint = new aldenor.GEO.Point3D(clDgmToCopy.m_BasePoint);
			this.m_dGenau = clDgmToCopy.m_dGenau;

			if (clDgmToCopy.m_clDreieck != null)
				this.m_clDreieck = clDgmToCopy.m_clDreieck.Clone();

			if (clDgmToCopy.m_clPunkte != null)
				this.m_clPunkte = clDgmToCopy.m_clPunkte.Clone(clDgmToCopy.m_clDreieck, this.m_clDreieck);

			if (clDgmToCopy.m_clRand != null)
				this.m_clRand = clDgmToCopy.m_clRand.Clone();

			if (clDgmToCopy.m_clBrks != null)
				this.m_clBrks = clDgmToCopy.m_clBrks.Clone();

			if (clDgmToCopy.m_clContourLines != null)
				this.m_clContourLines = clDgmToCopy.m_clContourLines.Clone();
		}

		public CL_melbeVik_App Application
		{
			get { return this.m_clApp; }
			set { this.m_clApp = value; }
		}

		public aldenorFktChkUsrBreak FktCheckUserBreak
		{
			set { this.m_FktCheckUserBreak = value; }
		}
		
		public static string DgmDGXversion
		{
			get { return Properties.melbeVikRes.DgmDGXversion; }
		}

		public static string DgmDGXaktVersion
		{
			get { return Properties.melbeVikRes.DgmDGXversion_6; }
		}

		public CL_melbeVik_Punkte Punkte
		{
			get { return this.m_clPunkte; }
		}
		/// <summary>
		/// m_clPunkte.Count - m_clPunkte.m_lAnzPktIdent;
		/// </summary>
		public int CountPoints
		{
			// Identical points remain in the list, and their count is kept in m_lAnzPktIdent. For
			// example, 120 stored points with 4 identical ones give 116.
			get { return this.m_clPunkte.Count - this.m_clPunkte.m_lAnzPktIdent; }
		}

		public int LastPktNr
		{
			get { return this.m_clPunkte.m_lLastPktNr; }
			set { this.m_clPunkte.m_lLastPktNr = value; }
		}

		public CL_melbeVik_POLYGON Rand
		{
			get { return this.m_clRand; }
			set { this.m_clRand = value; }
		}

		public CL_melbeVik_POLYGONE Bruchkanten
		{
			get { return this.m_clBrks; }
		}

		public CL_melbeVik_TRIANGS Dreiecke
		{
			get { return this.m_clDreieck; }
		}

		public CL_melbeVik_ContourLines ContourLines
		{
			get { return this.m_clContourLines; }
		}

		public DGM_ErrorLevel ErrorLevel
		{
			get { return this.m_lErrorLevel; }
		}

		public bool CoordinatesModified
		{
			get { return this.m_bKOO_modified; }
			set { this.m_bKOO_modified = value; }
		}

		public CL_melbeVik_UCS UCS
		{
			get { return this.m_clBks; }
			set { this.m_clBks = value; }
		}

		/// <summary>
		/// The getter returns a new Point3D and the setter copies values into the held instance, so
		/// callers never get a reference through which they could move the base point unnoticed.
		/// </summary>
		public aldenor.GEO.Point3D BasePoint
		{
			get { return new aldenor.GEO.Point3D(this.m_BasePoint); }
			set { this.m_BasePoint.Set(value); }
		}

		public double R_min
		{
			get { return this.m_clPunkte.m_dR_min; }
			set { this.m_clPunkte.m_dR_min = value; }
		}

		public double R_max
		{
			get { return this.m_clPunkte.m_dR_max; }
			set { this.m_clPunkte.m_dR_max = value; }
		}

		public double H_min
		{
			get { return this.m_clPunkte.m_dH_min; }
			set { this.m_clPunkte.m_dH_min = value; }
		}

		public double H_max
		{
			get { return this.m_clPunkte.m_dH_max; }
			set { this.m_clPunkte.m_dH_max = value; }
		}

		public double Z_min
		{
			get { return this.m_clPunkte.m_dZ_min; }
			set { this.m_clPunkte.m_dZ_min = value; }
		}

		public double Z_max
		{
			get { return this.m_clPunkte.m_dZ_max; }
			set { this.m_clPunkte.m_dZ_max = value; }
		}

		public double Attribute_min
		{
			get
			{
				// With attributes switched off or no points, double.MinValue is returned as a
				// marker instead of a real minimum. The scan covers all stored points, identical
				// ones included, and starting at index 0 only repeats one comparison.
				if (this.m_bMit_Attributen == false || this.m_clPunkte.Count < 1)
					return double.MinValue;

				double dMin = this.m_clPunkte[0].m_dAttribut;
				for (int i = 0; i < this.m_clPunkte.Count; i++)
				{
					if (dMin > this.m_clPunkte[i].m_dAttribut)
						dMin = this.m_clPunkte[i].m_dAttribut;
				}
				return dMin;
			}
		}

		public double Attribute_max
		{
			get
			{
				// Mirrors Attribute_min: double.MaxValue when attributes are off or the list is
				// empty, otherwise the largest m_dAttribut over every stored point.
				if (this.m_bMit_Attributen == false || this.m_clPunkte.Count < 1)
					return double.MaxValue;

				double dMax = this.m_clPunkte[0].m_dAttribut;
				for (int i = 0; i < this.m_clPunkte.Count; i++)
				{
					if (dMax < this.m_clPunkte[i].m_dAttribut)
						dMax = this.m_clPunkte[i].m_dAttribut;
				}
				return dMax;
			}
		}

		public bool MitBruchkanten
		{
			get { return this.m_bMit_Bruchkanten; }
			set { this.m_bMit_Bruchkanten = value; }
		}

		public bool MitAussenrand
		{
			get { return this.m_bMit_Aussenrand; }
			set { this.m_bMit_Aussenrand = value; }
		}

		public bool MitInnenrand
		{
			get { return this.m_bMit_Innenrand; }
			set { this.m_bMit_Innenrand = value; }
		}

		public bool MitAttributen
		{
			get { return this.m_bMit_Attributen; }
			set { this.m_bMit_Attributen = value; }
		}

		public bool IsDG3 
		{
			get { return this.m_bIsDG3; }
			set { this.m_bIsDG3 = value; }
		}

		public bool IsDynDGM
        {
			get { return this.m_bIsDynDGM; }
			set { this.m_bIsDynDGM = value; }
		}

		public bool MitDatencheck
		{
			get { return this.m_bMit_Datencheck; }
			set { this.m_bMit_Datencheck = value; }
		}

		public bool ImBksTrianguliert
		{
			get { return this.m_bImBksTrianguliert; }
			set { this.m_bImBksTrianguliert = value; }
		}

		public aldenorGridNetExtended DynDgmGrid
		{
			get { return this.m_dDynDGM_Grid; }
		}

		public string BaseName
		{
			get { return this.m_csBaseName; }
			set
			{
				// Only the stored name changes here. Unlike the FileName_Pkt setter, this does not
				// touch the point path, the error path or the application default path.
				if (this.m_csBaseName != value)
				{
					this.m_csBaseName = value;
				}
			}
		}

		public string Projektname
		{
			set { this.m_csProjektName = value; }
		}

		public string FileName_Pkt_AsIs
		{
            get { return this.m_csPktPathName; }
		}

		public string FileName_Pkt
		{
			get
			{
				// Builds a usable path even from incomplete input. An empty name becomes a random
				// file name, a bare name is placed in the application's DefaultDataPath, and any
				// other extension is replaced by the point-file extension. For example, "gel.txt"
				// with no directory becomes "<DefaultDataPath>\gel.<koo-ext>". The stored field
				// itself is left unchanged.
				string csFNExt, csFileName;
				csFileName = this.m_csPktPathName;
				if (string.IsNullOrEmpty(csFileName))
					csFileName = Path.GetRandomFileName();

				// prueft nur das Vorhandensein eines Pfades in dem gegebenen Pfad
				if (string.IsNullOrEmpty(Path.GetDirectoryName(csFileName)))
					csFileName = Path.Combine(m_clApp.DefaultDataPath, csFileName);
				
				csFNExt = Path.GetExtension(csFileName);
				if (string.IsNullOrEmpty(csFNExt) || csFNExt.CompareTo(Properties.melbeVikRes.FileExt_koo) != 0)
					csFileName = Path.ChangeExtension(csFileName, Properties.melbeVikRes.FileExt_koo);

				return csFileName;
			}

			set
			{
				// Base name is taken from the given value before any directory is added, so it
				// never contains a path.
				this.m_csPktPathName = value;
				this.m_csBaseName = Path.GetFileNameWithoutExtension(this.m_csPktPathName);

				// A bare file name here goes to LocalApplicationData, whereas the getter above
				// falls back to DefaultDataPath for a bare stored name.
				if (!string.IsNullOrEmpty(this.m_csPktPathName))
				{
					string csPath = Path.GetDirectoryName(this.m_csPktPathName);
					if (string.IsNullOrEmpty(csPath))
					{
						csPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
						this.m_csPktPathName = Path.Combine(csPath, this.m_csPktPathName);
					}
				}

				m_clApp.SetDefaultPath(this.m_csPktPathName);

				// The error-file path is always recomputed from the point path, so it follows
				// every change of the point file name.
				this.m_csErrorPathName = Path.ChangeExtension(this.m_csPktPathName, Properties.melbeVikRes.FileExt_dge);
			}
		}

		public string FileName_Err
		{
			get
            {
				// Each FileName_* getter swaps only the extension of the stored point path, so all
				// related files share the point file's folder and base name. When the stored path
				// is null, Path.ChangeExtension returns null.
				return Path.ChangeExtension(this.m_csPktPathName, Properties.melbeVikRes.FileExt_dge);
			}
		}

		public string FileName_Koo
		{
			get 
            {
				return Path.ChangeExtension(this.m_csPktPathName, Properties.melbeVikRes.FileExt_koo);
			}
		}

		public string FileName_Rnd
		{
			get
            {
				return Path.ChangeExtension(this.m_csPktPathName, Properties.melbeVikRes.FileExt_rnd);
			}
		}

		public string FileName_Brk
		{
			get
			{
				return Path.ChangeExtension(this.m_csPktPathName, Properties.melbeVikRes.FileExt_brk);
			}

		}

		public string FileName_Dg0
		{
			get
			{
				return Path.ChangeExtension(this.m_csPktPathName, Properties.melbeVikRes.FileExt_dg0);
			}
		}

		public string FileName_Dg1
		{
			get
			{
				return Path.ChangeExtension(this.m_csPktPathName, Properties.melbeVikRes.FileExt_dg1);
			}
		}

		public string FileName_Dg2
		{
			get
			{
				return Path.ChangeExtension(this.m_csPktPathName, Properties.melbeVikRes.FileExt_dg2);
			}
		}

		public string FileName_Dg3
		{
			get
			{
				return Path.ChangeExtension(this.m_csPktPathName, Properties.melbeVikRes.FileExt_dg3);
			}
		}

		public string FileName_Dg4x
		{
			get
			{
				return Path.ChangeExtension(this.m_csPktPathName, Properties.melbeVikRes.FileExt_dg4x);
			}
		}

		public string FileName_Dge
		{
			get
			{
				return Path.ChangeExtension(this.m_csPktPathName, Properties.melbeVikRes.FileExt_dge);
			}
		}

		public string FileName_Dgr
		{
			get
			{
				return Path.ChangeExtension(this.m_csPktPathName, Properties.melbeVikRes.FileExt_dgr);
			}
		}

        public string FileName_REB22
        {
            get
            {
				// Path.ChangeExtension replaces only the last extension with the whole suffix, so
				// "C:\data\gel.koo" becomes "C:\data\gel.REB22.dat".
				return Path.ChangeExtension(this.m_csPktPathName, ".REB22.dat");
			}
        }

        public string FileName_REB22_ResultPDF
        {
            get
            {
				return Path.ChangeExtension(this.m_csPktPathName, ".REB22_Result.pdf");
			}
        }

        public string FileName_REB22_Lst
        {
            get
			{
				return Path.ChangeExtension(this.m_csPktPathName, ".REB22.lst");
			}
        }

        public bool BrkFileExist
		{
			get
            {
				// File.Exists returns false rather than throwing for a null or invalid path, so
				// this is false when no point file name has been set.
				return File.Exists(FileName_Brk);
			}
		}

		public bool RndFileExist
		{
			get
			{
				return File.Exists(FileName_Rnd);
			}
		}

		public eDynDGM_Algorithmus DynDGM_Algorithmus
        {
			get
            {
				return m_eDynDGM_Algorithmus;
            }
			set
            {
				m_eDynDGM_Algorithmus = value;
            }
        }
		
		//----------------------------------------------------------
		internal bool CheckUserBreak()
		{
			// Treats a missing callback as "no break". The callback is invoked on each query, so
			// long loops pay its cost every time they call this.
			return m_FktCheckUserBreak != null && m_FktCheckUserBreak() == true;
		}
		
		//----------------------------------------------------------
		public void PurgeRand()
		{
			// Clears the existing boundary object's contents rather than replacing it, so
			// references obtained through Rand stay valid but see an empty polygon.
			if (m_clRand == null)
				return;

			m_clRand.Clear();
		}
		//----------------------------------------------------------
		public void PurgeBrk(int nIndex)
		{
			if (m_clBrks == null)
				return;

			// Index range checking is left to the breakline container; there is no bounds check
			// here.
			m_clBrks.RemoveAt(nIndex);
		}
		//----------------------------------------------------------
		public void PurgeAllBrk()
		{
			if (m_clBrks == null)
				return;

			m_clBrks.Clear();
		}

		//**********************************************************
		public void Loeschen()
		{
			// Unlike Clear, this also calls Initialize afterwards, which resets every option flag,
			// file name and error level and swaps in fresh empty containers and a fresh UCS.
			this.m_clPunkte.Clear();
			this.PurgeRand();
			this.PurgeAllBrk();
			this.m_clDreieck.Clear();

			this.Initialize();
		}
		//----------------------------------------------------------
		public virtual void Clear()
		{
			// Keeps all flags, file names, the UCS and the contour lines. Only points, boundary,
			// breaklines and triangles are emptied, in place.
			this.m_clPunkte.Clear();
			this.PurgeRand();
			this.PurgeAllBrk();
			this.m_clDreieck.Clear();
		}

		//**********************************************************
		//----------------------------------------------------------
		public bool OpenErrorDatei(string csAktCommandName)
		{
			// Opens the .dge file next to the point file and overwrites any earlier content, then
			// writes a header line with the command name and current time. The writer stays open
			// in m_ErrorDatei until CloseErrorDatei.
			this.m_ErrorDatei = new StreamWriter(this.FileName_Dge, false);
			if (this.m_ErrorDatei == null)
				return false;

			this.m_ErrorDatei.WriteLine(Properties.melbeVikRes.IDS_DGMLIB_34034, csAktCommandName, DateTime.Now.ToString());
			return true;
		}

		public bool OpenErrorDateiForAppend(string csAktCommandName)
		{
			// Same as OpenErrorDatei, except that the StreamWriter is created in append mode, so
			// earlier logs in the .dge file are kept and a new header is added below them.
			this.m_ErrorDatei = new StreamWriter(this.FileName_Dge, true);
			if (this.m_ErrorDatei == null)
				return false;

			this.m_ErrorDatei.WriteLine(Properties.melbeVikRes.IDS_DGMLIB_34034, csAktCommandName, DateTime.Now.ToString());
			return true;
		}
		//----------------------------------------------------------
		public void CloseErrorDatei(string csAktCommandName)
		{
			// Without an open file this returns at once. Otherwise it writes the closing line,
			// closes the writer and sets the field to null, so later ErrorMessage calls become
			// silent no-ops.
			if (this.m_ErrorDatei == null)
				return;

			this.m_ErrorDatei.WriteLine(Properties.melbeVikRes.IDS_DGMLIB_34035, csAktCommandName, DateTime.Now.ToString());
			this.m_ErrorDatei.Close();
			this.m_ErrorDatei = null;
		}
		//----------------------------------------------------------
		private bool ErrorDateiOpen
		{
			get { return this.m_ErrorDatei != null; }
		}
		//----------------------------------------------------------
		public void ErrorMessage(int nError, string csError, DGM_ErrorLevel nError_level, string csText = null)
		{
			// While no error file is open, neither the error number nor the level is recorded,
			// because the method returns before storing them.
			if (this.m_ErrorDatei == null)
				return;

			this.m_lError = nError;
			// The level only rises: a warning after an error leaves the stored level at the error,
			// assuming DGM_ErrorLevel values are ordered by severity as this comparison relies on.
			if (this.m_lErrorLevel < nError_level)
				this.m_lErrorLevel = nError_level;

			string csFmt;
			// Warnings use one resource format and every other level uses the second. Both are
			// given the error number, the message text and the extra text.
			if (nError_level == DGM_ErrorLevel.DGM_WARNING)
				csFmt = Properties.melbeVikRes.IDS_DGMLIB_34067;
			else
				csFmt = Properties.melbeVikRes.IDS_DGMLIB_34068;

			string cs_text;
			// A null extra text is written as a single space, so the format's third placeholder
			// always receives a value.
			if (csText == null)
				cs_text = " ";
			else
				cs_text = csText;

			this.m_ErrorDatei.WriteLine(csFmt, nError, csError, cs_text);
		}
		//----------------------------------------------------------
		public void PrintMessage(string csText)
		{
			if (this.m_ErrorDatei == null)
				return;

			this.m_ErrorDatei.WriteLine(csText);
		}
		public void PrintMessage(string csFmt, string csText)
		{
			if (this.m_ErrorDatei == null)
				return;

			this.m_ErrorDatei.WriteLine(string.Format(csFmt, csText));
		}
		#endregion Functions-public
		#region Functions-CheckPoints
		//----------------------------------------------------------
		private void ErrInfo_IdentPunkte()	// soll nur intern verwendet werden
		{
			{
				CL_melbeVik_Punkt clPunkt, clPunkt_Ident;
				string csError;
				// Identical points are taken to sit at the end of the list, so only the last
				// m_lAnzPktIdent entries are scanned, from the back. For example, Count 10 and 3
				// identical points visit indices 9, 8 and 7.
				for (int i = m_clPunkte.Count - 1; i >= m_clPunkte.Count - m_clPunkte.m_lAnzPktIdent; i--)
				{
					clPunkt = m_clPunkte[i];
					// A negative m_lIndexIdent means no partner point is recorded, so no warning
					// is written for that entry.
					if (clPunkt.m_lIndexIdent >= 0)
					{
						clPunkt_Ident = m_clPunkte[clPunkt.m_lIndexIdent];
						csError = clPunkt.m_csPunktNr + " = " + clPunkt_Ident.m_csPunktNr;
						this.ErrorMessage(34048, Properties.melbeVikRes.IDS_DGMLIB_34048,
								DGM_ErrorLevel.DGM_WARNING, csError);
					};
				}
			}

			// After the individual warnings, a summary line with the number of identical points
			// and a blank line are written, but only if the log is open.
			if (this.m_ErrorDatei != null)
			{
				this.m_ErrorDatei.WriteLine(Properties.melbeVikRes.IDS_DGMLIB_34002, m_clPunkte.m_lAnzPktIdent);
				this.m_ErrorDatei.WriteLine();
			}
		}
		#endregion Functions-CheckPoints
		#region Functions-Rounding

		//----------------------------------------------------------
		public void RoundKoord(int nIndex)
		{
			// Rounding is skipped for models triangulated in the UCS, which leaves their
			// coordinates untouched.
			if (this.m_bImBksTrianguliert == true)
				return;

			// Example with base X 0 and m_dGenau 1000: X 12.34567 gives 12345.67 + 0.5 = 12346.17,
			// which is cast to 12346 and then divided back to 12.346. Z is not rounded.
			long lRundAnteilX = (long)((m_clPunkte[nIndex].m_dKoord.X - this.m_BasePoint.X) * this.m_dGenau + 0.5);
			long lRundAnteilY = (long)((m_clPunkte[nIndex].m_dKoord.Y - this.m_BasePoint.Y) * this.m_dGenau + 0.5);

			double dX = lRundAnteilX;
			double dY = lRundAnteilY;

			m_clPunkte[nIndex].m_dKoord.X = dX / this.m_dGenau + this.m_BasePoint.X;
			m_clPunkte[nIndex].m_dKoord.Y = dY / this.m_dGenau + this.m_BasePoint.Y;
		}

		//----------------------------------------------------------
		public void RoundKoord(aldenor.GEO.Point3D dPunkt)
		{
			// Same rounding as RoundKoord(int), but applied in place to the given point object
			// instead of to a stored point.
			if (this.m_bImBksTrianguliert == true)
				return;

			long lRundAnteilX = (long)((dPunkt.X - this.m_BasePoint.X) * this.m_dGenau + 0.5);
			long lRundAnteilY = (long)((dPunkt.Y - this.m_BasePoint.Y) * this.m_dGenau + 0.5);

			double dX = lRundAnteilX;
			double dY = lRundAnteilY;

			dPunkt.X = dX / this.m_dGenau+ this.m_BasePoint.X;
			dPunkt.Y = dY / this.m_dGenau+ this.m_BasePoint.Y;
		}
		#endregion Functions-Rounding
		#region Functions-Convert

		#region KoordinatentransformationsManager
		#region Punktkoordinaten, Hoehen, Richtung, Gefaelle
		//----------------------------------------------------------
		public	aldenor.GEO.Point3D KoordWcs(int lIndex)
		{
			// Always returns a new point, so the stored coordinate is never changed. It is
			// transformed to the WCS only when the model was triangulated in the UCS and the
			// points are currently held in UCS coordinates; otherwise the stored value is already
			// in WCS.
			aldenor.GEO.Point3D dPunkt = new aldenor.GEO.Point3D(m_clPunkte[lIndex].m_dKoord);
			if (this.m_bImBksTrianguliert == false || this.m_bPktImBks == false)
				return dPunkt;

			this.m_clBks.PktUcsToWcs(dPunkt, dPunkt);
			return dPunkt;
		}
		//------------------------------
		public	void TransPktToWcs(int lIndex)
		{
			// Converts one stored point in place but leaves m_bPktImBks unchanged, so the caller
			// is responsible for keeping the point list consistent with the flag.
			if ((this.m_bImBksTrianguliert == false) || (this.m_bPktImBks == false))
				return;
			this.m_clBks.PktUcsToWcs(this.m_clPunkte[lIndex].m_dKoord, this.m_clPunkte[lIndex].m_dKoord);
		}
		public	void TransPktToUcs(int lIndex)
		{
			if ((this.m_bImBksTrianguliert == false) || (this.m_bPktImBks == true))
				return;
			this.m_clBks.PktWcsToUcs(this.m_clPunkte[lIndex].m_dKoord, this.m_clPunkte[lIndex].m_dKoord);
		}
		//------------------------------
		public	void TransPktToUcs(aldenor.GEO.Point3D clPktUcs, aldenor.GEO.Point3D clPktWcs)
		{
			// Converts the given WCS point into clPktUcs only while the stored points are in WCS.
			// If they are already in the UCS, clPktUcs is left unchanged.
			if ((this.m_bImBksTrianguliert == false) || (this.m_bPktImBks == true))
				return;
			this.m_clBks.PktWcsToUcs(clPktUcs, clPktWcs);
		}
		//------------------------------
		public	void TransAllPktToWcs()
		{
			// Converts every point and then clears the flag, so a second call returns at once
			// instead of transforming twice.
			if ((this.m_bImBksTrianguliert == false) || (this.m_bPktImBks == false))
				return;
			for (int i = 0; i < this.m_clPunkte.Count; i++)
			{
				this.m_clBks.PktUcsToWcs(this.m_clPunkte[i].m_dKoord, this.m_clPunkte[i].m_dKoord);
			}
			this.m_bPktImBks = false;
		}

		public	void TransAllPktToUcs()
		{
			// Counterpart of TransAllPktToWcs: it acts only when triangulated in the UCS and the
			// points are still in WCS, and it sets the flag afterwards.
			if ((this.m_bImBksTrianguliert == false) || (this.m_bPktImBks == true))
				return;
			for (int i = 0; i < this.m_clPunkte.Count; i++)
			{
				this.m_clBks.PktWcsToUcs(this.m_clPunkte[i].m_dKoord, this.m_clPunkte[i].m_dKoord);
			}
			this.m_bPktImBks = true;
		}
		//----------------------------------------------------------
		#region Translation/Scale

		//----------------------------------------------------------

		public void Translation_Z(double dMoveZ)
		{
			// Shifts every point and the stored Z bounds by the same amount, so the bounds stay
			// valid without a rescan. For example, Z_min 100 with dMoveZ -5 becomes 95.
			for (int i = 0; i < this.Punkte.Count; i++)
				this.Punkte[i].Koordinaten.Z += dMoveZ;
			this.Z_min += dMoveZ;
			this.Z_max += dMoveZ;

			this.CoordinatesModified = true;
		}

		/// <summary>
		/// Skalierung in Z-Richtung
		/// </summary>
		/// <param name="dScaleZ"></param>
		public void Scale_Z(double dScaleZ)
		{
			// Multiplies every Z and both bounds. With a negative factor the two bounds swap
			// order, since each one is scaled separately.
			for (int i = 0; i < this.Punkte.Count; i++)
				this.Punkte[i].Koordinaten.Z *= dScaleZ;

			this.Z_min *= dScaleZ;
			this.Z_max *= dScaleZ;

			this.CoordinatesModified = true;
		}
		//----------------------------------------------------------
		internal	void MittlereHoehe(aldenor.GEO.Point3D PktKoord, aldenor.GEO.Point3D PktVon1, aldenor.GEO.Point3D PktNach1, aldenor.GEO.Point3D PktVon2, aldenor.GEO.Point3D PktNach2)
		{
			// determiniert Hoehe auf der Kante (PktVon1, PktNach1)
			this.InterpoliereHoehe(PktKoord, PktVon1, PktNach1);
			// PktKoord.Z is overwritten by each interpolation, so the first result must be saved
			// before the second call. For example, 13 from edge 1 and 17 from edge 2 give 15.
			double dHoehe1 = PktKoord.Z;

			// determiniert Hoehe auf der Kante (PktVon2, PktNach2)
			this.InterpoliereHoehe(PktKoord, PktVon2, PktNach2);
			double dHoehe2 = PktKoord.Z;

			PktKoord.Z = 0.5 * (dHoehe1 + dHoehe2);
		}
		//----------------------------------------------------------
		private	void InterpoliereHoehe(aldenor.GEO.Point3D PktKoord, aldenor.GEO.Point3D PktVon1, aldenor.GEO.Point3D PktNach1)
		{
			//  Hoehe von Punkt PktKoord auf der Geraden PunktVon1-PunktNach1 interpolieren

			double dStrecke = PktVon1.Distance2D (PktNach1);
			// A zero-length edge cannot be used as a divisor. The height is copied only if the
			// point coincides in 2D with that edge point; otherwise PktKoord.Z is left unchanged.
			if (dStrecke == 0)		//	PktVon1 == PktNach1
			{
				if (PktKoord.IDENT_2D(PktVon1))
					PktKoord.Z = PktVon1.Z;
				return;
			}
			// Dreisatz	der Differenz der Strecken
			PktKoord.Z = PktVon1.Z + (PktNach1.Z - PktVon1.Z) * (PktKoord.Distance2D (PktVon1)) / dStrecke;
		}
		#endregion Translation/Scale
		#endregion Funktionen-BKS
		#endregion Function
		#endregion Functions-Convert

		#region Functions-Punkte
		//----------------------------------------------------------
		public int IsDgmPunkt(aldenor.GEO.Point3D clPunkt, bool bMitZkomponente)
		{
			// Linear scan that returns the first index matching in 2D. When Z is required, a 2D
			// match with a different Z does not stop the search, and later points are still
			// checked. Returns -1 if nothing matches.
			for (int i = 0; i < this.m_clPunkte.Count; i++)
			{
				if (this.m_clPunkte[i].Koordinaten.IDENT_2D(clPunkt))
				{
					if (bMitZkomponente == true)
					{
						if (this.m_clPunkte[i].Koordinaten.Z == clPunkt.Z)
							return i;
					}
					else
					{
						return i;
					}
				}
			}
			return -1;
		}
		//----------------------------------------------------------
		public	bool CheckIdentPkt(double dPktFangRadius)
		{
			return m_clPunkte.CheckIdentPkt(dPktFangRadius);
		}
		//----------------------------------------------------------
		public	bool DelDoppeltePunkte()
		{
			return m_clPunkte.DelDoppeltePunkte();
		}
		#endregion Functions-Punkt

		#region Functions-DGM

		//----------------------------------------------------------
		public	void SetToSameUcs(CL_melbeVik clDgm2)
		{
			// The order is required: the points are first brought to the WCS with this model's old
			// matrices, then both 4x4 matrices are copied from clDgm2, and only then are the
			// points converted back with the new matrices.
			TransAllPktToWcs();

			this.m_clBks.m_bUcsEqualWcs = clDgm2.m_clBks.m_bUcsEqualWcs;
			for (int p = 0; p < 4; p++)
				for (int q = 0; q < 4; q++)
				{
					this.m_clBks.m_MatUcsToWcs[p, q] = clDgm2.m_clBks.m_MatUcsToWcs[p, q];
					this.m_clBks.m_MatWcsToUcs[p, q] = clDgm2.m_clBks.m_MatWcsToUcs[p, q];
				}

			TransAllPktToUcs();
		}


		//----------------------------------------------------------
		private	CL_melbeVik_TRIANG DreieckExist(int ind1, int ind2, int ind3)
		{
			int nInd;
			// Finds the edge between ind1 and ind2. The return value is the edge's position in the
			// edge list of point nInd, and it is negative when there is no such edge.
			int nInd_Pkt = this.m_clPunkte.GetKante(ind1, ind2, out nInd);
			if (nInd_Pkt >= 0)
			{
				CL_melbeVik_Kante clKante = this.m_clPunkte[nInd].m_clKanten[nInd_Pkt];
				// An edge holds at most two adjacent triangles. The one whose third vertex, as
				// given by Index3 for this edge, equals ind3 is the existing triangle.
				if (clKante.m_clTriag1 != null && clKante.m_clTriag1.Index3(ind1, ind2) == ind3)
					return clKante.m_clTriag1;
				if (clKante.m_clTriag2 != null && clKante.m_clTriag2.Index3(ind1, ind2) == ind3)
					return clKante.m_clTriag2;
			}
			return null;
		}
		/// <summary>
		/// prueft, ob die Z-Komponenten der Triangle gleich sind
		/// </summary>
		/// <param name="clTriang"></param>
		public	bool TriangIdentZ(CL_melbeVik_TRIANG clTriang)
		{
			// A first vertex index of -1 marks an unused triangle, which is reported as not level.
			if (clTriang.m_lIndPkt1 == -1)	//  Triang ist nicht vorhanden
				return false;

			int nInd1, nInd2, nInd3;

			nInd1 = clTriang.m_lIndPkt1;
			nInd2 = clTriang.m_lIndPkt2;
			nInd3 = clTriang.m_lIndPkt3;

			// Exact double comparison, so heights that differ only by rounding count as different.
			if (this.m_clPunkte[nInd1].Koordinaten.Z == this.m_clPunkte[nInd2].Koordinaten.Z
				&& this.m_clPunkte[nInd1].Koordinaten.Z == this.m_clPunkte[nInd3].Koordinaten.Z)
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// prueft, ob die Z-Komponenten der Punkte gleich sind
		/// </summary>
		/// <param name="nIndTriang"></param>
		public	bool TriangIdentZ(int nIndTriang)
		{
			return TriangIdentZ(this.m_clDreieck[nIndTriang]);
		}
		/// <summary>
		/// Hinzufuegen eines Dreieckes
		/// </summary>
		/// <param name="_ind1"></param>
		/// <param name="_ind2"></param>
		/// <param name="_ind3"></param>
		/// <returns>
		/// Wenn das Dreieck schon existiert, wird das alte Dreieck zurueckgegeben.
		/// </returns>
		public	CL_melbeVik_TRIANG AddDreieck(int _ind1, int _ind2, int _ind3)
		{
			CL_melbeVik_TRIANG clNewTriang;
			int ind1 = _ind1;
			int ind2 = _ind2;
			int ind3 = _ind3;
			// A triple that repeats an index is degenerate and is rejected with null before any
			// lookup.
			if (ind1 == ind2 || ind1 == ind3 || ind2 == ind3)
				return null;

			//  Existiert Dreieck bereits ?
			clNewTriang = DreieckExist(ind1, ind2, ind3);
			if (clNewTriang == null)
			{
				clNewTriang = new CL_melbeVik_TRIANG(ind1, ind2, ind3);
				// The edges are registered before the triangle is added. If that fails, null is
				// returned and the triangle list stays unchanged.
				if (!m_clPunkte.SaveDreieckskanten(ind1, ind2, ind3, clNewTriang))
					return null;

				m_clDreieck.Add(clNewTriang);
				// Called after adding, with the point list, so the vertex order can be checked
				// against the coordinates.
				clNewTriang.CheckCounterClock(m_clPunkte);
			}

			//  markiere die Punkte, daß sie im Dreiecknetz verwendet werden
			m_clPunkte[ind1].Beruecksichtigen = true;
			m_clPunkte[ind2].Beruecksichtigen = true;
			m_clPunkte[ind3].Beruecksichtigen = true;
			return clNewTriang;
		}

        #endregion Funktionen-DGM
	}
}
#endregion Oberflaechen-COMMON
