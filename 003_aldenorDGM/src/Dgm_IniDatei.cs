using System;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Xml.Serialization;
using aldenor.DGM.Properties;


namespace aldenor.DGM
{
   /// <summary>
   ///  Stellt von einer Umgebung die Datenelemente und Funktionalität bereit.
   /// </summary>
   public class CL_melbeVik_EnvItem
   {
        #region Member deklarieren

        private string m_csName;
        private string m_csPath;
        private bool   m_bAktuell;

        #endregion


        #region Ctors/Dtors

        /// <summary>
        ///  Default Konstruktor
        /// </summary>
        public CL_melbeVik_EnvItem()
        {
            m_csName   = "*NN*";
            m_csPath   = "C:\\melbeVik\\Data";
            // A missing default folder falls back to the local application data folder.
            if( !PathExist )
            {
                m_csPath = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            }
            m_bAktuell = false;
        }

        /// <summary>
        ///  Initialisiert das Element mit den Werten einer anderen Instanz dieses Typs.
        /// </summary>
        public CL_melbeVik_EnvItem( CL_melbeVik_EnvItem clEnv )
        {
           // The stored path is copied, also when its folder is missing.
           m_csName  = clEnv.Name;
           m_csPath  = clEnv.m_csPath;
           m_bAktuell= clEnv.IsActual;
        }

		#endregion

		#region Properties


	    /// <summary>
	    ///  Name der Umgebung
	    /// </summary>
	    public string Name
	    {
		    get{ return m_csName; }
		    set{ m_csName = value; }
	    }


		/// <summary>
		///  Dateisystempfad (siehe auch Path.System ...)
		/// </summary>
	    [XmlIgnore]
	    public string Path
	    {
		    get
            { 
                // For a missing folder the local application data folder is returned; the stored
                // path is kept, so it is used again once the folder exists.
                if( !PathExist )
                {
                   return System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                }
                return m_csPath; 
            }
		    set
            {   m_csPath = value; 
            }
	    }

	    /// <summary>
	    ///  Der gespeicherte Pfad, wie er in die Datei geschrieben und aus ihr gelesen wird.
	    /// </summary>
	    [XmlElement("Path")]
	    public string StoredPath
	    {
		    get { return m_csPath; }
		    set { m_csPath = value; }
	    }

	    public bool IsActual
	    {
		    get
            { 
                return m_bAktuell; 
            }
		    set
            { 
                m_bAktuell = value; 
            }
	    }

        public bool PathExist
        {
              get { return System.IO.Directory.Exists( m_csPath ); }
        }

        public bool CreatePath()
        {
            // This returns true only if the folder exists afterwards. CreateDirectory can still
            // throw, for example on an invalid path or missing rights.
            bool bExist = System.IO.Directory.Exists(m_csPath);
            if (!bExist)
            {
                System.IO.Directory.CreateDirectory(m_csPath);
                bExist = System.IO.Directory.Exists(m_csPath);
            }
            return bExist;
        }


		
		#endregion
    }

    /// <summary>
    ///  Stellt Vergleichsoperatoren für 2 CL_melbeVik_EnvItem Instanzen bereit.
    /// </summary>
    class CL_melbeVik_Enviroment_Comparer : IComparer<CL_melbeVik_EnvItem>
    {
      /// <summary>
      ///  Vergleicht 2 Instanzen von CL_melbeVik_EnvItem miteinander. <see cref="Interface System.Collection.Icomparer"/> 
      /// </summary>
      public int Compare(CL_melbeVik_EnvItem clStyle1, CL_melbeVik_EnvItem clStyle2)
      {
        // This uses the culture-aware string comparison. A null Name on either item throws during
        // Sort.
        return clStyle1.Name.CompareTo(clStyle2.Name);
      }

    }



    /// <summary>
    /// Stellt von den definierten Styls die Datenelemente und Funktionalitäten bereit.
    /// </summary>
    [XmlInclude(typeof(CL_melbeVik_EnvItem))]
   public class CL_melbeVik_Enviroment
   {
        #region Member deklarieren

        private List<CL_melbeVik_EnvItem>   m_alDefEnvs;


		#endregion

		#region Ctors/Dtors

		/// <summary>
		///  Konstruktor der Klasse.
		/// </summary>
		public CL_melbeVik_Enviroment()
		{
            m_alDefEnvs = new List<CL_melbeVik_EnvItem>();
		}

        /// <summary>
        ///  Erzeugt eine neue Instanz dieser Klasse mit den Werten der übergebenen!
        /// </summary>
        public CL_melbeVik_Enviroment Clone()
        {
            CL_melbeVik_Enviroment clNew = new CL_melbeVik_Enviroment();
            for ( int i = 0; i < m_alDefEnvs.Count; i++ )
            {
                // Each item is copied, so changing IsActual or Path on the clone leaves the
                // original alone. Because Add removes duplicates, items with equal name and path
                // collapse into one.
                clNew.Add(new CL_melbeVik_EnvItem(this[i]));
            } 
            return clNew;
        }

		#endregion

		#region Properties

        /// <summary>
        ///  Ermittelt den Index der aktuellen Umgebung.
        /// </summary>
        public int IndexActEnviroment 
        { 
            get 
            {
                // This getter changes the list. On an empty list it adds a default item and marks
                // it active, so any read of the active index or item can grow Count from 0 to 1.
                if (m_alDefEnvs.Count == 0)
                {
                    CL_melbeVik_EnvItem cl = new CL_melbeVik_EnvItem();
                    cl.IsActual = true;
                    m_alDefEnvs.Add(cl);
                    return 0;
                }
                else
                {
                    for (int i = 0; i < m_alDefEnvs.Count; i++)
                    {
                        if (this[i].IsActual)
                            return i;
                    }

                    // If no item is marked active, the first item is marked active here, so later
                    // calls return the same index.
                    this[0].IsActual = true;
                    return 0;
                }

            }
        }
        /// <summary>
        /// liefert  Element der aktuellen Umgebung
        /// </summary>
        public CL_melbeVik_EnvItem ActEnviroment
        {
            get { return this[this.IndexActEnviroment]; }
        }

        /// <summary>
        ///  Definierte Umgebungen
        /// </summary>
        [XmlElement("Enviroments")]
        public List<CL_melbeVik_EnvItem> Enviroments
        {
            get { return m_alDefEnvs; }
            set { m_alDefEnvs = value; }
        }

        /// <summary>
        ///  Zugriff auf den Index
        /// </summary>
        [XmlIgnore]
        public CL_melbeVik_EnvItem this[int nIndex]
        {
            get
            {
                // Out-of-range reads return null instead of throwing. Callers such as SetAktuell
                // rely on this.
                if( nIndex < 0 || nIndex >= m_alDefEnvs.Count )
                {
                    return null;
                }
                return m_alDefEnvs[nIndex];
            }
            set
            {
                // The setter replaces only an existing slot. It never appends to the list.
                if ( this[nIndex] != null)
                {
                    m_alDefEnvs[nIndex] = value;
                }
                else
                {
                  throw new System.IndexOutOfRangeException("Es existiert keine Umgebung mit Index=" + nIndex.ToString());   
                }
                
            }
        }

        /// <summary>
        ///  Anzahl der definierten Umgebungen.
        /// </summary>
        public int Count
        {
            get { return m_alDefEnvs.Count; }
        }

		#endregion

		#region Methoden

        /// <summary>
        ///  Teste, ob noch nicht vorhanden, dann hinzufügen und sortieren.
        /// </summary>
        public int Add(CL_melbeVik_EnvItem clNewEnv)
        {
             // An item with the same name and path as an existing one is not added. The index of
             // the existing item is returned instead.
             int  nIndex = this.IndexOf(clNewEnv);
             if( nIndex >= 0 )
             {
                 return nIndex;
             }
             this.m_alDefEnvs.Add(clNewEnv);
             // Sorting after every insert keeps the list ordered by Name. Indexes already handed
             // out for other items may shift.
             this.m_alDefEnvs.Sort(new CL_melbeVik_Enviroment_Comparer());
             // This is a reference lookup, so it finds the instance just inserted even if another
             // item has the same name.
             return this.m_alDefEnvs.IndexOf(clNewEnv);
        }
        
        /// <summary>
        ///  Entferne ein Element.
        /// </summary>
        public void RemoveAt(int nIndex)
        {
                this.m_alDefEnvs.RemoveAt(nIndex);
        }

        /// <summary>
        ///  Anhand des Namens und Pfad den Index suchen.
        /// </summary>
        public int IndexOf( CL_melbeVik_EnvItem clEnv )
        {
            for ( int i = 0; i < m_alDefEnvs.Count; i++ )
            {
                // The stored paths are compared, so two items whose folders are both missing do
                // not compare as equal through the fallback folder.
                if (( this[i].Name.Equals(clEnv.Name))&&
                    ( this[i].StoredPath.Equals(clEnv.StoredPath)))
                {
                    return i;
                }
            }
            return -1;
        }

        public int SetAktuell(int nIndex)
        {
            // This is read before nIndex is checked, so it may add the default item to an empty
            // list first.
            int nIndexAct = this.IndexActEnviroment;
            // Only the previous active item is cleared. Other items that are also marked active
            // keep their flag.
            if (( this[nIndex] != null )&&
                ( nIndexAct != nIndex))
            {
                this[nIndexAct].IsActual = false;
                this[nIndex].IsActual = true;
                return nIndex;
            }
            // For an invalid or already active index, the current active index is returned
            // unchanged.
            return this.IndexActEnviroment;
        }


        #endregion

		#region Serialisieren und Deserialisieren
 
        /// <summary>
        ///  Serialisiert das Objekt in die angegebene Datei (update this)
        /// </summary>
        public bool Serialize(string csFileName)
		{
            // A null or empty file name writes nothing and returns false.
            if (csFileName ==null || csFileName.Length <= 0)
			{
				return false;
			}
			System.IO.TextWriter xwrTagWriter = null;
            try
			{
                // An existing file is overwritten. A failure while writing is caught and returns
                // false.
                xwrTagWriter = new System.IO.StreamWriter(csFileName);
                XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(this.GetType());
                serializer.Serialize(xwrTagWriter, this);
                return true;
            }
            catch (Exception exp)
            {
                string m = exp.Message;
                if (exp.InnerException != null)
                    m = exp.InnerException.Message;
                return false;
            }
            finally
            {
                if (xwrTagWriter != null)
                    xwrTagWriter.Close();
            }
		}

		/// <summary>
		///  Deserialisiert die angegebene Datei und erzeugt eine neue 
		///  Instanz. (update this)
		/// </summary>
        public static CL_melbeVik_Enviroment Deserialize(string csFilename)
		{
			// Callers get null for an empty name, a missing file or unreadable XML, and must
			// handle it.
			if ( string.IsNullOrEmpty(csFilename) )
			{
				return null;
			}
			if( !File.Exists( csFilename ) )
			{
				return null;
			}
			try
			{
				XmlSerializer serializer = new XmlSerializer(typeof(CL_melbeVik_Enviroment));

				System.IO.FileStream tr = new System.IO.FileStream(csFilename, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                try
                {
                    CL_melbeVik_Enviroment cl = (CL_melbeVik_Enviroment)serializer.Deserialize(tr);
                    tr.Close();
                    return cl;
                }
                catch (Exception exp)
                {
                    string m = exp.Message;
                    if (exp.InnerException != null)
                        m = exp.InnerException.Message;
                    if (tr != null)
                        tr.Close();
                    return null;
                }
              
			}
			catch (System.Exception exp)
			{
                string m = exp.Message;
                if (exp.InnerException != null)
                    m = exp.InnerException.Message;
                return null;
			}
          }

		#endregion
    }




    /// <summary>
    ///  Stellt von einem Elementeintrag in der Ini-Datei mit ...
    /// </summary>
    public class CL_melbeVik_PointSymbol
    {
        /// <summary>Benutzerdefinierter Symbolname</summary>
        internal string m_csUserKz;
        /// <summary> Interner Symbolname</summary>
        internal string m_csSymbol;
        /// <summary>Layer auf das das Symbol gelegt wird</summary>
        internal string m_csLayer;
        /// <summary>(A1, A2,UL,.. position zum Punkt)</summary>
        internal eDGM_PntSymAttrPosition m_ePosPktNr;
        /// <summary> Zuordnung Höhe (A1, ...) </summary>
        internal eDGM_PntSymAttrPosition m_ePosHoehe;
        /// <summary>Xmi Positionoffset </summary>
        internal double m_dXminus;
        internal double m_dXplus;
        internal double m_dYminus;
        internal double m_dYplus;


        /// <summary>
        ///  Standardkonstruktor 
        /// </summary>
        public CL_melbeVik_PointSymbol()
        {
            m_csUserKz    = string.Empty;
            m_csSymbol    = string.Empty;
            // Symbols without a layer field default to layer "0".
            m_csLayer     = "0";
            m_ePosPktNr   = eDGM_PntSymAttrPosition.None;
            m_ePosHoehe   = eDGM_PntSymAttrPosition.None;

            m_dXminus     = 0.0;
            m_dXplus      = 0.0;
            m_dYminus     = 0.0;
            m_dYplus      = 0.0;            
        }

        /// <summary> Benutzerdefinierter Symbolname </summary>
        public string UserSymbolName
        {
            get { return m_csUserKz; }
            set { m_csUserKz = value; }
        }
        /// <summary> Interner Symbolname </summary>
        public string InternalSymbolName
        {
            get { return m_csSymbol; }
            set { m_csSymbol = value; }
        }

        /// <summary>Layer auf das das Symbol gelegt wird</summary>
        public string Layer
        {
            get { return m_csLayer; }
            set { m_csLayer = value; }
        }

        /// <summary>(A1, A2,UL,.. position zum Punkt)</summary>
        public eDGM_PntSymAttrPosition PositionPointNo
        {
            get { return m_ePosPktNr; }
            set { m_ePosPktNr = value; }
        }

        /// <summary>(A1, A2,UL,.. position zur Höhe)</summary>
        public eDGM_PntSymAttrPosition PositionAttribute
        {
            get { return m_ePosHoehe; }
            set { m_ePosHoehe = value; }
        }

        /// <summary>Xmi Positionoffset  zum Punkt</summary>
        public double Xplus
        {
            get { return m_dXplus; }
            set { m_dXplus = value; }
        }

        public double Xminus
        {
            get { return m_dXminus; }
            set { m_dXminus = value; }
        }

        public double Yplus
        {
            get { return m_dYplus; }
            set { m_dYplus = value; }
        }

        public double Yminus
        {
            get { return m_dYminus; }
            set { m_dYminus = value; }
        }


        /// <summary>
        ///  Prüfe ob die Zeile gültig ist und entnimmt die Werte zur weitern Bearbeitung.
        /// </summary>
        /// <param name="csLine">Zeile unserer Punktsymboldatei.</param>
        internal bool ScanLine(string csLine)
        {
            char[] achTrim = { ' ', '\t', ';' };
            // Spaces, tabs and semicolons all separate fields, and repeated separators count as
            // one. For example, "P1;SYM  0;A1;UL" gives five fields.
            string[] zeile = csLine.Split(achTrim, StringSplitOptions.RemoveEmptyEntries);
            //Der schnelle Test davor ist zwingend erforderlich----- !!!
            if (zeile.Length < 5)
            {
                return false;
            }
            double dkey;
            // Offsets use a dot as the decimal mark whatever the machine culture is, so "0.5"
            // parses as one half.
            System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.InvariantCulture;

            try
            {
                m_csUserKz = zeile[0];
                m_csSymbol = zeile[1];
                m_csLayer  = zeile[2];

                // Matching ignores case. An unknown code leaves the position at its previous
                // value, which is None for a new symbol.
                switch (zeile[3].ToUpper())
                {
                    case "A1":
                        m_ePosPktNr = eDGM_PntSymAttrPosition.A1;
                        break;
                    case "A2":
                        m_ePosPktNr = eDGM_PntSymAttrPosition.A2;
                        break;
                    case "UR":
                        m_ePosPktNr = eDGM_PntSymAttrPosition.UR;
                        break;
                    case "UL":
                        m_ePosPktNr = eDGM_PntSymAttrPosition.UL;
                        break;
                    case "OR":
                        m_ePosPktNr = eDGM_PntSymAttrPosition.OR;
                        break;
                    case "OL":
                        m_ePosPktNr = eDGM_PntSymAttrPosition.OL;
                        break;
                    default:
                        break;
                }

                switch (zeile[4].ToUpper())
                {
                    case "A1":
                        m_ePosHoehe = eDGM_PntSymAttrPosition.A1;
                        break;
                    case "A2":
                        m_ePosHoehe = eDGM_PntSymAttrPosition.A2;
                        break;
                    case "UR":
                        m_ePosHoehe = eDGM_PntSymAttrPosition.UR;
                        break;
                    case "UL":
                        m_ePosHoehe = eDGM_PntSymAttrPosition.UL;
                        break;
                    case "OR":
                        m_ePosHoehe = eDGM_PntSymAttrPosition.OR;
                        break;
                    case "OL":
                        m_ePosHoehe = eDGM_PntSymAttrPosition.OL;
                        break;
                    default:
                        break;
                }

                // Offsets are read only when at least one position has an enum value above zero.
                // Otherwise all four stay at 0.0.
                if ((((int)m_ePosHoehe > 0) || ((int)m_ePosPktNr > 0)))
                {
                  // A field that does not parse leaves that offset at its previous value.
                  if (double.TryParse(zeile[5], System.Globalization.NumberStyles.Number, ci, out dkey))
                  {
                      m_dXminus = dkey;
                  }
                  if (double.TryParse(zeile[6], System.Globalization.NumberStyles.Number, ci, out dkey))
                  {
                      m_dXplus = dkey;
                  }
                  if (double.TryParse(zeile[7], System.Globalization.NumberStyles.Number, ci, out dkey))
                  {
                      m_dYminus = dkey;
                  }
                  if (double.TryParse(zeile[8], System.Globalization.NumberStyles.Number, ci, out dkey))
                  {
                      m_dYplus = dkey;
                  }
                }

            }
            catch
            {

            }

            // Once the first five fields exist, the line is accepted even if reading later fields
            // threw.
            return true;
        }
    }


    /// <summary>
    ///  Container für existierende Punktsymbole.
    /// </summary>
    public class CL_melbeVik_PointSymbolContainer : System.Collections.Generic.List<CL_melbeVik_PointSymbol>
    {
        /// <summary>
        ///  Wenn angegeben, wird dieser hier festgehaltene String bzw.  Datei gesetzt wenn es diese existiert.
        /// </summary>
        internal string m_csStdKzSymbol;
        /// <summary>
        ///  Wenn angegeben, wird dieser Punkt verwendet und einer eventuell gesetzte
        ///  Symbolkennung ignoriert.
        /// </summary>
        internal string m_csStdSymbolDatei;

        /// <summary>
        ///  Standardkonstruktor
        /// </summary>

        public CL_melbeVik_PointSymbolContainer()
        {
            m_csStdKzSymbol   = string.Empty;
            m_csStdSymbolDatei= string.Empty;
        }

        /// <summary>
        ///  Prüft, ihm bekannte oder angegebene Pfade auf eine gültige
        ///  Datei und würde sie verwenden. Im Anschluss wird
        ///  LoadFromFile() aufgerufen.
        /// </summary>

        public static CL_melbeVik_PointSymbolContainer Load_LastUsed( string csUserIniPath)
        {
             // The saved XML file takes priority. The text file is only read when no XML file
             // exists in the given folder.
             string csResultFile = System.IO.Path.Combine( csUserIniPath , aldenor.DGM.Properties.melbeVikRes.File_melbeVik_FMTX);
             if( System.IO.File.Exists( csResultFile))
             {
                 // This returns an empty container, never null, if the XML cannot be read.
                 return Deserialize( csResultFile );
             }
             csResultFile  = System.IO.Path.Combine( csUserIniPath , aldenor.DGM.Properties.melbeVikRes.File_aldenorSymSyt);
             CL_melbeVik_PointSymbolContainer cl = new CL_melbeVik_PointSymbolContainer();
             // If the text file is missing too, the result is an empty container.
             cl.LoadFromSytFile( csResultFile);
             return cl;
        }



        /// <summary>
        ///  Lade die Datei (syt) und überführe die Datensätzen in unsere Container.
        /// </summary>
        public void LoadFromSytFile( string csFileName )
        {
            // A missing file leaves the current contents untouched.
            if (!File.Exists( csFileName ) )
            {
                return;
            }

            StreamReader sr;
            try
            {
              sr = new System.IO.StreamReader(csFileName);
              if (sr == null) return;
            }
            catch (Exception )
            {
              return;
            }
            // The contents are cleared only after the file has been opened, so a failed open keeps
            // the old entries.
            this.Clear();

            while (!sr.EndOfStream)
            {
                string zeile = sr.ReadLine();
                // Trimming first lets comment lines that start with ';' be skipped even when they
                // are indented.
                zeile = zeile.Trim();
                if( !zeile.StartsWith(";") )
                {
                    CL_melbeVik_PointSymbol cl = new CL_melbeVik_PointSymbol();
                    bool bAdd = cl.ScanLine( zeile ); 
                    if (bAdd)
                    {
                       this.Add( cl );
                    } 
                }
            } //while
            sr.Close();

        }



        /// <summary>
        ///  Lese den angegebnen String, vergleiche ihn mit den gelesenen
        ///  Datenelement und gebe den Index zurück wobei -1 für eine nicht definierte Zeile steht.
        /// </summary>
        /// <param name="csText">Text d.h Line, der Datei enhält.</param>
        /// <returns>-1 für nicht definierte Zeile, sonst die gelesene Zeile.</returns>
        public int IndexOfSymbol( string csText )
        {
            if ( string.IsNullOrEmpty(csText ))
            {
                return -1;
            }

             for (int i = 0; i < Count; i++)
             {
                 // The first entry whose user symbol name matches exactly, case-sensitive, wins.
                 if(csText.Equals(this[i].m_csUserKz))
                 {
                     return  i;
                 }
             }
            return -1;
        }


        #region Serialisieren und Deserialisieren

	    /// <summary>
	    ///  Serialisiert das Objekt in die angegebene Datei (update this)
	    /// </summary>
        public bool Serialize(string csFileName)
		{
            // A null or empty file name writes nothing. Write failures are caught and return
            // false.
            if (csFileName == null || csFileName.Length <= 0)
			{
				return false;
			}
            System.IO.TextWriter xwrTagWriter = null;
            try
			{
                xwrTagWriter = new System.IO.StreamWriter(csFileName);
                XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(this.GetType());
                serializer.Serialize(xwrTagWriter, this);
                return true;
            }
            catch (Exception exp)
            {
                string m = exp.Message;
                if (exp.InnerException != null)
                    m = exp.InnerException.Message;
                return false;
            }
            finally
            {
                if (xwrTagWriter != null)
                   xwrTagWriter.Close();
            }
		}
		/// <summary>
		///  Deserialisiert die angegebene Datei und erzeugt eine neue 
		///  Instanz. (update this)
		/// </summary>
        public static CL_melbeVik_PointSymbolContainer Deserialize(string csFilename)
		{
			// Unlike the environment list, every failure here yields an empty container instead of
			// null.
			if ( string.IsNullOrEmpty(csFilename) )
			{
                return new CL_melbeVik_PointSymbolContainer();
			}
			

			try
			{
                XmlSerializer serializer = new XmlSerializer(typeof(CL_melbeVik_PointSymbolContainer));

				System.IO.FileStream tr = new System.IO.FileStream(csFilename, FileMode.Open, System.IO.FileAccess.Read);
                try
                {
                    CL_melbeVik_PointSymbolContainer cl = (CL_melbeVik_PointSymbolContainer)serializer.Deserialize(tr);
                    tr.Close();
                    return cl;
                }
                catch (Exception exp)
                {
                    string m = exp.Message;
                    if (exp.InnerException != null)
                        m = exp.InnerException.Message;
                    if (tr != null)
                        tr.Close();
                    return new CL_melbeVik_PointSymbolContainer();
                }
              
			}
			catch (System.Exception exp)
			{
                string m = exp.Message;
                if ( exp.InnerException != null )
                    m = exp.InnerException.Message;
                return new CL_melbeVik_PointSymbolContainer();
			}

		}


		#endregion
    }
}
