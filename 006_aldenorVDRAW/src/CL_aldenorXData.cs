using System;
using System.Collections.Generic;
using System.Linq;
using VectorDraw.Professional.vdObjects;

namespace aldenor.VDRAW
{
    /// <summary>
    /// One value within an xData list, tagged with the application name it is filtered by.
    /// </summary>
    public class CL_aldenorXDataItem
    {
        internal string m_csApplicationName;
        internal Object m_Value;

        public CL_aldenorXDataItem()
        {
            m_csApplicationName = "aldenorAPP";
            m_Value = null;
        }


        public CL_aldenorXDataItem(string csApplicationName,Object clObj )
        {
            m_csApplicationName =csApplicationName;
            m_Value = clObj;
        }

        public string ApplicationName { get { return m_csApplicationName; } set { m_csApplicationName = value; } }
        public Object Value { get { return m_Value; } set { m_Value = value; } }
    }


    /// <summary>
    /// Klasse für die Abspeicherung von benutzerdefinierten Daten in Zeichenelementen
    /// Die Klasse basiert auf vdXProperty(xData) und ist eine Sonderimplementierung für die aldenorTools
    /// Dadurch ergeben sich in der upperLayer erhebliche Vereinfachungen
    /// </summary>
    /// <remarks>
    /// Version 0.1.1
    /// Seit dieser Version können gruppierte XData angezeigt werden (VS_Mantel)
    /// </remarks>
    public class CL_aldenorXData
    {
        internal string m_csApplicationName;
        internal string m_csTheme;
        internal int m_nObjectKey;
        internal bool m_bUsesAcadGrouping;
        internal bool m_bGroupingClosed;


        /// <summary>
        /// Layout when grouping is used: "{", theme, object key, user values, "}". Without grouping
        /// it is theme, key, then values.
        /// </summary>
        internal List<CL_aldenorXDataItem> m_XData;


        /// <summary>
        /// Constructor
        /// </summary>
        public CL_aldenorXData()
        {
            m_csApplicationName = "aldenorAPP";
            m_csTheme = "*NN*";
            // Placeholder key used until a real one is set or decoded.
            m_nObjectKey = 99999999;
            m_bUsesAcadGrouping = false;
            m_bGroupingClosed = false;
            m_XData = new List<CL_aldenorXDataItem>();
        }


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="csApplicationName"></param>
        public CL_aldenorXData(string csApplicationName)
        {
            m_csApplicationName = csApplicationName;
            m_csTheme = "*NN*";
            m_nObjectKey = 99999999;
            m_bUsesAcadGrouping = false;
            m_bGroupingClosed = false;
            m_XData = new List<CL_aldenorXDataItem>();
        }


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="csApplicationName"></param>
        /// <param name="csTheme"></param>
        public CL_aldenorXData(string csApplicationName, string csTheme, int nObjectKey)
        {
            m_csApplicationName = csApplicationName;
            m_csTheme = csTheme;
            m_nObjectKey = nObjectKey;
            m_bUsesAcadGrouping = false;
            m_bGroupingClosed = false;
            m_XData = new List<CL_aldenorXDataItem>();
            // Only this constructor writes the heading. Grouping is still false at this point, so
            // no "{" is added here; with grouping set later it is added when the list is appended.
            Create_DefaultHeading();
        }

        public CL_aldenorXDataItem this[int nIndex]
        {
            get
            {
                try
                {
                    return m_XData[nIndex];
                }
                catch
                {
                    // Out-of-range access is rethrown as a plain Exception carrying the index and
                    // count.
                    throw new System.Exception(string.Format("XData out of range (get {0}/{1})",nIndex,m_XData.Count));
                }
            }
            set
            {
                try
                {
                    m_XData[nIndex]= value ;
                }
                catch
                {
                    throw new System.Exception(string.Format("XData out of range (set {0}/{1})",nIndex, m_XData.Count));
                }
            }
        }

        /// <summary>
        /// liefert die Anzahl der XData
        /// </summary>
        public int Count
        {
            get { return m_XData.Count; }
        }


        /// <summary>
        /// Mit diesem Attribut kann der Typ der benutzerdefinierten daten gewechselt werden
        /// </summary>
        public string ApplicationName { get => m_csApplicationName; set => m_csApplicationName = value; }

        /// <summary>
        /// Typenkennung f. Routine-interne Verwendung ( z.B. "FwPersonRoutine" )
        /// </summary>
        public string Theme { get => m_csTheme; set => m_csTheme = value; }

        /// <summary>
        /// Laufende Nummer zur Differenzierung bei mehrfacher Verwendung eines Objekt-Themas
        /// </summary>
        public int ObjectKey { get => m_nObjectKey; set => m_nObjectKey = value; }

        /// <summary>
        /// gibt an, ob die Daten in diese Klasse für die Verwendung im AVG_mantle_group gedacht sind
        /// </summary>
        public bool UsesAcadGrouping { get => m_bUsesAcadGrouping; set => m_bUsesAcadGrouping = value; }


        /// <summary>
        /// fügt einen xProperty zur Liste hinzu
        /// </summary>
        /// <param name="clXD_Item"></param>
        public void Add(CL_aldenorXDataItem clXD_Item)
        {
            
            // Once the group is closed, new items go before the trailing "}" so that brace stays
            // last. Example: with count 5, the item goes in at index 4.
            if (m_bUsesAcadGrouping && m_bGroupingClosed) {
                m_XData.Insert(m_XData.Count - 1,clXD_Item);
            }
            else
                m_XData.Add(clXD_Item);
        }


        /// <summary>
        /// fügt ein XD-Item zur Liste hinzu
        /// </summary>
        /// <param name="clObj"></param>
        public void Add(Object clObj)
        {
            CL_aldenorXDataItem obItem = new CL_aldenorXDataItem(m_csApplicationName, clObj);
            Add(obItem);
        }



        /// <summary>
        /// Obsolete
        /// fügt die Standards Themenname und Objektkey an den Anfang der Liste an
        /// ist keine Liste vorhanden, wird die Liste neu aufgebaut
        /// </summary>
        /// <remarks>
        /// Der UpdateLevel 1.1.4.a28 verrichtet diesen Service nicht mehr selbsttätig, deshalb
        /// ist die Routine hier markiert.
        /// </remarks>
        public void Add_Standard_Obsolete()
        {
            if (m_XData.Count == 0 )
            {
                if (m_bUsesAcadGrouping)
                {
                    // The opening brace must come first, ahead of theme and key, so decoding can
                    // recognise grouping.
                    m_XData.Add(new CL_aldenorXDataItem(m_csApplicationName, "{"));
                }
                m_XData.Add(new CL_aldenorXDataItem(m_csApplicationName, m_csTheme));
                m_XData.Add(new CL_aldenorXDataItem(m_csApplicationName, m_nObjectKey));
            }
        }


        /// <summary>
        /// fügt die Standards Themenname und Objektkey an den Anfang der Liste an
        /// ist keine Liste vorhanden, wird die Liste neu aufgebaut
        /// </summary>
        public void Create_DefaultHeading()
        {
            // Runs only on an empty list, so an existing heading is never duplicated or changed.
            if (m_XData.Count == 0)
            {
                if (m_bUsesAcadGrouping)
                {
                    m_XData.Add(new CL_aldenorXDataItem(m_csApplicationName, "{"));
                }
                m_XData.Add(new CL_aldenorXDataItem(m_csApplicationName, m_csTheme));
                m_XData.Add(new CL_aldenorXDataItem(m_csApplicationName, m_nObjectKey));
            }
        }


        /// <summary>
        /// schreibt die Daten in die zu Objekt gehörende VdProperties-Liste
        /// </summary>
        /// <param name="VdObjekt"></param>
        public void AppendList(VectorDraw.Professional.vdObjects.vdPrimary VdObjekt)
        {
            // Each item becomes its own vdXProperty named after its application, keeping the list
            // order. Any exception is swallowed, which can leave a partial write.
            try
            {
                VectorDraw.Professional.vdObjects.vdXProperty clXProp = null;
                CL_aldenorXDataItem clItem = null;
                for (int i=0; i< m_XData.Count;i++)
                {
                    clXProp = new VectorDraw.Professional.vdObjects.vdXProperty();
                    clItem = m_XData[i];
                    clXProp.Name = clItem.m_csApplicationName;
                    clXProp.PropValue = clItem.m_Value;
                    VdObjekt.XProperties.AddItem(clXProp);
                }
            }
            catch { }
        }


        /// <summary>
        /// fügt die Standards Themenname und Objektkey an den Anfang der Liste an
        /// ist keine Liste vorhanden, wird die Liste neu aufgebaut ansonsten werden die Werre am Kopf geändert
        /// </summary>
        /// <remarks>
        /// Die Routine arbeitet direkt mit den xVdProperties des Objekts zusammen. 
        /// Originalquelle CL_vdPrimary_ALDENOR_Ext.Add_XDataIndettity
        /// Der UpdateLevel 1.1.4.a28 verrichtet diesen Service nicht mehr selbsttätig, deshalb
        /// ist die Routine hier markiert.
        /// </remarks>
        public void Add_Standard_Obsolete(VectorDraw.Professional.vdObjects.vdPrimary VdObjekt)
        {
            if ( m_XData.Count == 0)
            {
                Create_DefaultHeading();
            }
            // Closes an open group before writing, once, with a missing "{" put in front; later Adds
            // go before the "}".
            if (m_bUsesAcadGrouping && !m_bGroupingClosed)
            {
                if (!(m_XData[0].m_Value is string && m_XData[0].m_Value.Equals("{")))
                {
                    m_XData.Insert(0, new CL_aldenorXDataItem(m_csApplicationName, "{"));
                }
                m_XData.Add(new CL_aldenorXDataItem(m_csApplicationName, "}")); //;1001
                m_bGroupingClosed = true;
            }

            AppendList(VdObjekt);
        }


        /// <summary>
        /// fügt die Standards Themenname und Objektkey an den Anfang der Liste an
        /// ist keine Liste vorhanden, wird die Liste neu aufgebaut
        /// </summary>
        /// <remarks>
        /// Die Routine arbeitet direkt mit den xVdProperties des Objekts zusammen. 
        /// Originalquelle CL_vdPrimary_ALDENOR_Ext.Add_XDataIndettity
        /// </remarks>
        public void AppendList_Or_DefaultsThemeAndKey(VectorDraw.Professional.vdObjects.vdPrimary VdObjekt)
        {
            if (m_XData.Count == 0)
            {
                Create_DefaultHeading();
            }
            if (m_bUsesAcadGrouping && !m_bGroupingClosed)
            {
                if (!(m_XData[0].m_Value is string && m_XData[0].m_Value.Equals("{")))
                {
                    m_XData.Insert(0, new CL_aldenorXDataItem(m_csApplicationName, "{"));
                }
                m_XData.Add(new CL_aldenorXDataItem(m_csApplicationName, "}")); //;1001
                m_bGroupingClosed = true;
            }

            AppendList(VdObjekt);
        }
    

        /// <summary>
        /// liefert die aldenor erweiterten XData aus den xProperties des übergebnen Objekts mit diesem Filter (Applicationname)
        /// </summary>
        /// <remarks>
        /// Originalquelle CL_ToolbaseExt.Decode_XProperties(  const eObject: IvcdbEntity ; const sFilter: WideString ) : CL_aldenorXData;
        /// </remarks>
        public static CL_aldenorXData Decode_XProperties(VectorDraw.Professional.vdObjects.vdPrimary VdObjekt, string csApplicationName)
        {
            CL_aldenorXData clXData = null;
            try
            {
                // A null result means the object has no data for this application.
                VectorDraw.Professional.vdCollections.vdXProperties clXProps = VdObjekt.XProperties.GetFilterData(csApplicationName);
                if (clXProps == null)
                {
                    return null;
                }
                VectorDraw.Professional.vdObjects.vdXProperty clProperty = null;
                CL_aldenorXDataItem clItem = null;
                clXData = new CL_aldenorXData(csApplicationName);
                for (int i = 0; i < clXProps.Count; i++)
                {
                    clProperty = clXProps[i];
                    clItem = new CL_aldenorXDataItem(csApplicationName, clProperty.PropValue);
                    // A null PropValue throws here, and the catch then makes the whole decode
                    // return null.
                    Type aType = clProperty.PropValue.GetType();
                    // The flags are still false during this loop, so Add always appends.
                    clXData.Add(clItem); 
                }

                clXData.m_csApplicationName = csApplicationName;
                // Grouping is detected by "{" at index 0, where Create_DefaultHeading writes it,
                // and only when there are more than two items.
                if (clXData.Count > 2)
                {
                    clItem = clXData[0];
                    if (clItem.m_Value is string && clItem.m_Value.Equals("{"))
                        clXData.m_bUsesAcadGrouping = true;
                    clItem = clXData[clXData.Count-1];
                    if (clItem.m_Value is string && clItem.m_Value.Equals("}") )
                        clXData.m_bGroupingClosed = true;
                }
            }
            catch
            {
                clXData = null ;
            }
            return clXData;
        }


        /// <summary>
        /// liefert die aldenor erweiterten XData aus den xProperties des übergebnen Objekts mit diesem Filter (Applicationname)
        /// wenn der Prozess erfolgreich ist, wird die Themenkennung und die Objektlaufnummer ergänzt
        /// </summary>
        /// <remarks>
        /// Originalquelle CL_ToolbaseExt.Decode_XPropertiesWithDefaultHeading(eObject: IvcdbEntity; const sFilter: WideString) : CL_aldenorXData;
        /// </remarks>
        public static CL_aldenorXData Decode_XPropertiesWithDefaultHeading(VectorDraw.Professional.vdObjects.vdPrimary VdObjekt, string csApplicationName)
        {
            CL_aldenorXData clXData = Decode_XProperties(VdObjekt, csApplicationName);
            if (clXData == null)
                return clXData;
            try
            {
                CL_aldenorXDataItem clItem = null;
                // The theme sits after the optional "{"; the key follows the theme.
                int nOff = (clXData.m_bUsesAcadGrouping ? 1 : 0);
                if (clXData.Count >= (0 + nOff + 1))
                {
                    clItem = clXData[0 + nOff];
                    if (clItem.m_Value is string)
                        clXData.m_csTheme = (string)clItem.m_Value;
                }
                int nKeyIndex = (clXData.m_bUsesAcadGrouping ? 2 : 1);
                if (clXData.Count >= (nKeyIndex + 1))
                {
                    clItem = clXData[nKeyIndex];
                    // The key is taken only when it is a boxed Int32; other numeric types leave
                    // the placeholder in place.
                    if (clItem.m_Value is Int32)
                        clXData.m_nObjectKey = (Int32)clItem.m_Value;
                }
            }
            catch
            {
                clXData = null;
            }
            return clXData;
        }
    }
}
