using System;
using System.Collections.Generic;

using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdCollections;

namespace MeldaVik.Utilities
{
    /// <summary>
    /// Rückgabewert "object" von vdPrimary.GetXData erst in den echten Datentyp umwandeln
    /// </summary>
    public class XDataItem
    {
        /// <summary>
        /// Applikation auf die sich der Rest des Datensatzes bezieht.
        /// Der Name der Applikation muss in der DXF/DWG-Datei registriert sein.
        /// 
        /// </summary>
        internal string m_csApplicationName;
        /// <summary>
        /// Einzelner Wert 
        /// 
        /// </summary>
        internal object m_Value;

        /// <summary>
        /// Standard-Konstruktor
        /// 
        /// </summary>
        public XDataItem()
        {            
            // The default application name is the same as in the parameterless XData constructor.
            m_csApplicationName = "aldenorAPP";
            m_Value = null;
        }
        
        /// <summary>
        /// Standard-Konstruktor
        /// 
        /// </summary>
        /// <param name="csApplicationName">Applikation auf die sich der Rest des Datensatzes bezieht</param>
        /// <param name="clObj">Einzelnen Wert </param>
        public XDataItem(string csApplicationName, object clObj)
        {
            m_csApplicationName = csApplicationName;
            m_Value = clObj;
        }

        /// <summary>
        /// Eigenschaft: Applikation auf die sich der Rest des Datensatzes bezieht
        /// </summary>
        public string ApplicationName { get {return m_csApplicationName;} set {m_csApplicationName = value;} }

        /// <summary>
        /// Eigenschaft: Einzelnen Wert 
        /// </summary>
        public object Value { get {return m_Value;} set {m_Value = value;} }
    }

    /// <summary>
    /// Originaldatentyp vdXProperty lässt die Arbeit mit XDaten-Verwaltungssätzen nicht zu!
    /// </summary>
    public class XData
    {
        #region Members

        /// <summary>
        /// die Applikation auf die sich der Rest des Datensatzes bezieht
        /// </summary>
        internal string m_csApplicationName;

        /// <summary>
        /// das Thema auf das sich der Datensatz bezieht
        /// </summary>
        internal string m_csTheme;

        /// <summary>
        /// der Key (Zahl) auf das sich der Datensatz bezieht
        /// </summary>
        internal int m_nObjectKey;

        /// <summary>
        /// The grouping flag means the list is wrapped in "{" and "}"; closed means the final "}"
        /// is already present.
        /// </summary>
        internal bool m_bUsesAcadGrouping;
        internal bool m_bGroupingClosed;

        /// <summary>
        /// die eigentliche Entität, die ihre Daten hier ablegt
        /// </summary>
        internal List<XDataItem> m_XData;

        #endregion // Members

        #region Standardkonstruktor und -destruktor

        /// <summary>
        /// Standard-Konstruktor
        /// </summary>
        public XData()
        {
            m_csApplicationName = "aldenorAPP";
            m_csTheme = "*NN*";
            // Theme and key only fill a heading when Create_DefaultHeading runs; these defaults
            // apply only if no other values are set.
            m_nObjectKey = 99999999;
            m_bUsesAcadGrouping = false;
            m_bGroupingClosed = false;

            m_XData = new List<XDataItem>();
        }

        /// <summary>
        /// Standard-Konstruktor
        /// </summary>
        /// <param name="csApplicationName">die Applikation auf die sich der Rest des Datensatzes bezieht</param>
        public XData(string csApplicationName)
        {
            m_csApplicationName = csApplicationName;
            m_csTheme = "*NN*";
            m_nObjectKey = 99999999;
            m_bUsesAcadGrouping = false;
            m_bGroupingClosed = false;

            m_XData = new List<XDataItem>();
        }

        /// <summary>
        /// Konstruktor mit Defaultbezug auf Thema und Schlüssel
        /// </summary>
        public XData(string csApplicationName, string csTheme, int nObjectKey)
        {
            m_csApplicationName = csApplicationName;
            m_csTheme = csTheme;
            m_nObjectKey = nObjectKey;
            m_bUsesAcadGrouping = false;
            m_bGroupingClosed = false;

            m_XData = new List<XDataItem>();

            // Only this constructor writes the heading right away, so with UsesAcadGrouping set later
            // the leading "{" is added when the list is appended.
            Create_DefaultHeading();
        }

        #endregion // Standardkonstruktor und -destruktor

        #region Index-Funktionen

        /// <summary>
        /// Index-Eigenschaft
        /// </summary>
        public XDataItem this[int nIndex]
        {
            get
            {
                try
                {
                    // Any index error is rethrown as a plain Exception that carries the index and
                    // the count.
                    return m_XData[nIndex];
                }
                catch
                {
                    throw new System.Exception(String.Format("XData out of range (get {0}/{1})", nIndex, m_XData.Count));
                }
            }
            set
            {
                try
                {
                    m_XData[nIndex] = value;
                }
                catch
                {
                    throw new System.Exception(String.Format("XData out of range (set {0}/{1})", nIndex, m_XData.Count));
                }
            }
        }

        /// <summary>
        /// Eigenschaft: Anzahl der Elemente in der Liste
        /// </summary>
        public int Count { get { return m_XData.Count; } }

        #endregion // Indexfunktionen

        #region Properties

        /// <summary>
        /// Eigenschaft: die Applikation auf die sich der Rest des Datensatzes bezieht
        /// </summary>
        public string ApplicationName { get { return m_csApplicationName; } set { m_csApplicationName = value; } }

        /// <summary>
        /// Eigenschaft: das Thema auf das sich der Datensatz bezieht
        /// </summary>
        public string Theme { get { return m_csTheme; } set { m_csTheme = value; } }

        /// <summary>
        /// Eigenschaft: der Key (Zahl) auf das sich der Datensatz bezieht
        /// </summary>
        public int ObjectKey { get { return m_nObjectKey; } set { m_nObjectKey = value; } }

        /// <summary>
        /// Eigenschaft: Nach AutoCAD-Standard Blöcke bilden ?
        /// "True": es wird nach XData-Standard von AutoCAD mit { und } geklammert
        /// </summary>
        public bool UsesAcadGrouping { get { return m_bUsesAcadGrouping; } set { m_bUsesAcadGrouping = value; } }

        #endregion // Properties

        #region Funktionen

        /// <summary>
        /// Element anfügen
        /// </summary>
        /// <param name="clXD_Item">Element anfügen</param>
        public void Add(XDataItem clXD_Item)
        {
            // In a closed group new items go in before the final "}" so the closing bracket stays
            // last.
            if (m_bUsesAcadGrouping && m_bGroupingClosed)
            {
                m_XData.Insert(m_XData.Count - 1, clXD_Item);
            }
            else
            {
                m_XData.Add(clXD_Item);
            }
        }

        /// <summary>
        /// Element anfügen
        /// </summary>
        /// <param name="clObj">Element anfügen</param>
        public void Add(object clObj)
        {
            XDataItem Item = new XDataItem(m_csApplicationName, clObj);
            Add(Item);
        }

        /// <summary>
        /// Standard-Eintrag am Anfang generieren
        /// !! Obsolet !! Nicht mehr verwenden !!
        /// Stattdessen: void Create_DefaultHeading()
        /// </summary>
        public void Add_Standard_Obsolete()
        {
            // The heading is only written into an empty list, so calling it again does nothing.
            if (m_XData.Count == 0)
            {
                if (m_bUsesAcadGrouping)
                {
                    m_XData.Add(new XDataItem(m_csApplicationName, "{"));
                }
                m_XData.Add(new XDataItem(m_csApplicationName, m_csTheme));
                m_XData.Add(new XDataItem(m_csApplicationName, m_nObjectKey));
            }
        }

        /// <summary>
        /// Standard-Eintrag am Anfang erzeugen
        /// </summary>
        public void Create_DefaultHeading()
        {
            if (m_XData.Count == 0)
            {
                if (m_bUsesAcadGrouping)
                {
                    m_XData.Add(new XDataItem(m_csApplicationName, "{"));
                }
                m_XData.Add(new XDataItem(m_csApplicationName, m_csTheme));
                m_XData.Add(new XDataItem(m_csApplicationName, m_nObjectKey));
            }
        }

        /// <summary>
        /// Die in Decodierung angelegte XData-Liste dem GETEC-Objekt anfügen
        /// </summary>
        /// <param name="VdObjekt"></param>
        public void AppendList(vdPrimary VdObjekt)
        {
            // Exceptions are swallowed, so a failure can leave only part of the list on the
            // object.
            try
            {
                vdXProperty XPropertyItem = null;
                XDataItem Item = null;
                for (int i = 0; i < m_XData.Count; i++)
                {
                    XPropertyItem = new vdXProperty();

                    Item = this.m_XData[i];
                    XPropertyItem.Name = Item.m_csApplicationName;
                    XPropertyItem.PropValue = Item.m_Value;

                    VdObjekt.XProperties.AddItem(XPropertyItem);
                }
            }
            catch { }
        }

        /// <summary>
        /// Standard-Eintrag (d.h. die ersten drei Werte im XData nach AutoCAD-Standard) in das Objekt schreiben
        /// !! Obsolet !! Nicht mehr verwenden !!
        /// Stattdessen: void AppendList_Or_DefaultsThemeAndKey(vdPrimary VdObjekt)
        /// </summary>
        public void Add_Standard_Obsolete(vdPrimary VdObjekt)
        {
            if(m_XData.Count == 0)
            {
                Create_DefaultHeading();
            }

            // A missing opening "{" is put in front and the closing "}" is appended, once.
            if(m_bUsesAcadGrouping && !m_bGroupingClosed)
            {
                if (!(m_XData[0].m_Value is string && m_XData[0].m_Value.Equals("{")))
                {
                    m_XData.Insert(0, new XDataItem(m_csApplicationName, "{"));
                }
                m_XData.Add(new XDataItem(m_csApplicationName, "}"));
                m_bGroupingClosed = true;
            }

            AppendList(VdObjekt);
        }

        /// <summary>
        /// Kontrolle eingehend, ob der Standard-XData-Kopfstring im generierten XData vorhanden ist.
        /// Ist dazu aber entscheidend, dass die Eigenschaften m_csApplicationName, m_csTheme und m_nObjectKey auch
        /// gefüllt sind.
        /// Es würde dann der Standard_XData-Kopfstring automatisch generiiert, falls nicht vorhanden.
        /// </summary>
        /// <param name="VdObjekt">Objekt in das die generierten XData in VectorDraw angefügt werden.</param>
        public void AppendList_Or_DefaultsThemeAndKey(vdPrimary VdObjekt)
        {
            if (m_XData.Count == 0)
            {
                Create_DefaultHeading();
            }

            if (m_bUsesAcadGrouping && !m_bGroupingClosed)
            {
                if (!(m_XData[0].m_Value is string && m_XData[0].m_Value.Equals("{")))
                {
                    m_XData.Insert(0, new XDataItem(m_csApplicationName, "{"));
                }
                m_XData.Add(new XDataItem(m_csApplicationName, "}"));
                m_bGroupingClosed = true;
            }

            AppendList(VdObjekt);
        }

        /// <summary>
        /// Dekodierung in einer benutzerdefinierten XData-Liste als Ergebnis
        /// </summary>
        public static XData Decode_XProperties(vdPrimary VdObjekt, string csApplicationName)
        {
            XData Liste = null;
            try
            {
                vdXProperties ApplicationList = VdObjekt.XProperties.GetFilterData(csApplicationName);
                if (ApplicationList == null)
                {
                    return null;
                }

                vdXProperty Item = null;
                XDataItem XDItem = null;
                Liste = new XData(csApplicationName);

                for (int i = 0; i < ApplicationList.Count; i++)
                {
                    Item = ApplicationList[i];
                    XDItem = new XDataItem(csApplicationName, Item.PropValue);
                    // A null property value throws here, and the catch then turns the whole result
                    // into null.
                    Type theType = Item.PropValue.GetType();
                    Liste.Add(XDItem);
                }

                Liste.m_csApplicationName = csApplicationName;

                // The opening "{" is looked for at index 0, and only in lists of
                // more than two items.
                if(Liste.Count > 2)
                {
                    XDItem = Liste[0];
                    if(XDItem.m_Value is string && XDItem.m_Value.Equals("{"))
                    {
                        Liste.m_bUsesAcadGrouping = true;
                    }

                    XDItem = Liste[Liste.Count - 1];
                    if(XDItem.m_Value is string && XDItem.m_Value.Equals("}"))
                    {
                        Liste.m_bGroupingClosed = true;
                    }
                }
            }
            catch
            {
                Liste = null;
            }

            return Liste;
        }

        /// <summary>
        /// Dekodierung in einer benutzerdefinierten XData-Liste als Ergebnis, dann aber normgerechte Anlage.
        /// Da diese Routine ooptional den Kopf des XData analysiert, sollte der Kopfstring als "{" verschlüsselt
        /// im dxf-File auftauchen.
        /// Der Unterschied zu Decode_XProperties ist, dass hier die Schlüssel m_csTheme und m_csObjectKey gefüllt werden.
        /// Die Information über die Verwendung von Standard_AutoCAD Block-Mechanismen erfolgt aber nur, wenn die Gruppierung
        /// {} vorhanden ist, also m_bUsesAcadGrouping = true ist!
        /// </summary>
        public static XData Decode_XPropertiesWithDefaultHeading(vdPrimary VdObjekt, string csApplicationName)
        {
            XData Liste = Decode_XProperties(VdObjekt, csApplicationName);
            if(Liste == null)
            {
                return Liste;
            }

            try
            {
                XDataItem XDItem = null;
                // der Standard-Kopf besteht am Anfang aus "{", einem String-Wert als Theme und einer int-Zahl;
                // wenn "{" und "}" benutzt werden ist es nicht so schlimm, falls keine geklammerten Abschnitte
                // unbedingt als Blockverbund zu definieren sind.
                // Aber da eine pr-XData-Liste ja für mehrere GETEC-Objekte verwendet werden kann /-soll/-wird,
                // muss das generelle Organisationsmittel "{" "}" vom AutoCAD-Entwurfssteool zum Bilden von Operatoren
                // benutzt werden. Die Applikation kann aber auf die Informationen dann zugreifen.
                int nStartThemaPos = Liste.m_bUsesAcadGrouping ? 1 : 0;
                // The theme is read at position 1 with grouping or 0 without, and only when it is
                // a string; otherwise the "*NN*" default stays.
                if(Liste.Count >= (nStartThemaPos+ 1))
                {
                    XDItem = Liste[nStartThemaPos];
                    if(XDItem.m_Value is string)
                    {
                        Liste.m_csTheme = (string)XDItem.m_Value;
                    }                    
                }
                    
                int nStartObjectKeyPos = Liste.m_bUsesAcadGrouping ? 2 : 1;
                if(Liste.Count >= (nStartObjectKeyPos + 1))
                {
                    XDItem = Liste[nStartObjectKeyPos];
                    // The key is only taken when it is stored as an int; other numeric types keep
                    // the default key.
                    if(XDItem.m_Value is int)
                    {
                        Liste.m_nObjectKey = (int)XDItem.m_Value;
                    }
                }
            }
            catch
            {
                Liste = null;
            }

            return Liste;
        }
        #endregion // Funktionen
    }
}
