/*
 * Hands out unique point numbers, supplies the layer and description that new points receive, and
 * builds those points from a symbol definition. Every number issued here, and every number of a
 * point drawn by CL_obmenoPointContainer.Draw, goes into m_UsedPointNo. The number generators loop
 * until they reach a string not yet in that list. Two counters serve two modes: plain numbers from
 * m_nDefaultPointNo when m_bPunktNo_Auto is set, otherwise the point name, an underscore and
 * m_nPointNo. Layer and description each pair a flag with a text whose setters keep the two
 * consistent, and the GetNew_ factories read them through ActualLayername and ActualDescription.
 */
using System.Drawing;
using System.Collections.Generic;

using aldenor.GEO;
using System.IO;

namespace obmeno.PaL
{
    public class CL_obmenoPointManager
    {
        #region Attributes

        internal string m_csPointName = string.Empty;                                               // Punkt-Name
        /// <summary>
        /// Advances only in named mode and only when NewPointNo is read; VerifyPointNo leaves it
        /// alone.
        /// </summary>
        internal int m_nPointNo = 1;                                                                // Punkt-Nummer, wenn Nummernvergabe durch Namen
        internal int m_nDefaultPointNo = 1;                                                         // Punkt-Nummer, wenn Vergabe durch obmeno
        internal bool m_bPunktNo_Auto = true;                                                       // Punkt-Nummer wird von obmeno vergeben
        internal bool m_bNoDescription = true;                                                      // keine Beschreibung
        internal string m_csDescriptionText = string.Empty;                                         // Benutzerspezifische Beschreibung
        internal bool m_bLayer_Auto = true;                                                         // Layername wird gemäss Code gesetzt
        internal string m_csLayername = string.Empty;                                               // expliziter Layername
        internal List<string> m_UsedPointNo = new List<string>();                                   // Liste aller vergebenen Punktnummern

        #endregion

        public CL_obmenoPointManager()
        {
        }
        /// <summary>
        /// Switches NewPointNo between the two counters. Neither counter is reset, so switching
        /// back resumes where that mode left off.
        /// </summary>
        public bool PunktNo_Auto
        {
            get
            {
                return m_bPunktNo_Auto;
            }
            set
            {
                m_bPunktNo_Auto = value;
            }
        }

        public int PunktNo
        {
            get
            {
                return m_nPointNo;
            }
            set
            {
                m_nPointNo = value;
            }
        }

        public string PointName
        {
            get
            {
                return m_csPointName;
            }
            set
            {
                m_csPointName = value;
            }
        }

        /// <summary>
        /// Reading this allocates a number: it advances the active counter past every candidate
        /// already used, adds the result to m_UsedPointNo and returns it. In auto mode with
        /// m_nDefaultPointNo at 1 and used {"1","2"}, it tries 1, 2 and 3, returns "3" and leaves
        /// the counter at 4. In named mode with name "P" and m_nPointNo at 1, it returns "P_1".
        /// Counters never move backwards, so a number freed by RemovePointNo is issued again only
        /// if the counter has not yet passed it.
        /// </summary>
        public string NewPointNo
        {
            get
            {
                string csPointNo = string.Empty;

                do
                {
                    if (m_bPunktNo_Auto)
                    {
                        csPointNo = string.Format("{0}", m_nDefaultPointNo++);
                    }
                    else
                    {
                        csPointNo = string.Format("{0}_{1}", m_csPointName, m_nPointNo++);
                    }
                } while (m_UsedPointNo.Contains(csPointNo));                  // Wiederholspeere !!! Wichtig, damit PointNo unique ist

                m_UsedPointNo.Add(csPointNo);

                return csPointNo;
            }
        }
        /// <summary>
        /// Runs the same search as NewPointNo on local copies of both counters and records nothing.
        /// It shows what the next NewPointNo read returns, provided the counters, the mode, the
        /// name and the used list do not change in between.
        /// </summary>
        public string PreviewOfNextPointNo
        {
            get
            {
                string csPointNo = string.Empty;

                int nPointNo_Preview = m_nDefaultPointNo;
                int nPunktNo_Preview = m_nPointNo;

                do
                {
                    if (m_bPunktNo_Auto)
                    {
                        csPointNo = string.Format("{0}", nPointNo_Preview++);
                    }
                    else
                    {
                        csPointNo = string.Format("{0}_{1}", m_csPointName, nPunktNo_Preview++);
                    }
                } while (m_UsedPointNo.Contains(csPointNo));                  // Wiederholspeere !!! Wichtig, damit PointNo unique ist

                return csPointNo;
            }
        }

        /// <summary>
        /// Turning auto on clears the explicit name. Turning it off keeps the current name, which
        /// may be empty, and ActualLayername then returns that empty name.
        /// </summary>
        public bool DoAutoLayer
        {
            get
            {
                return m_bLayer_Auto;
            }
            set
            {
                m_bLayer_Auto = value;

                if (m_bLayer_Auto == true)
                    m_csLayername = string.Empty;
            }
        }

        /// <summary>
        /// Setting a blank or whitespace name switches back to automatic layers; any other name
        /// switches them off.
        /// </summary>
        public string Layername
        {
            get
            {
                return m_csLayername;
            }
            set
            {
                m_csLayername = value;

                if (string.IsNullOrWhiteSpace(m_csLayername))
                    m_bLayer_Auto = true;
                else
                    m_bLayer_Auto = false;
            }
        }

        /// <summary>
        /// Picks the layer for a new point: the standard layer passed in, which the factories take
        /// from the symbol, in auto mode, otherwise the explicit name.
        /// </summary>
        public string ActualLayername(string csStandardLayername)
        {
            if (m_bLayer_Auto == true)
                return csStandardLayername;
            else
                return m_csLayername;
        }

        /// <summary>
        /// Same flag-and-text pairing as the layer: setting the flag clears the text, and setting a
        /// blank text sets the flag.
        /// </summary>
        public bool DoNoDescription
        {
            get
            {
                return m_bNoDescription;
            }
            set
            {
                m_bNoDescription = value;

                if (m_bNoDescription == true)
                    m_csDescriptionText = string.Empty;
            }
        }

        public string DescriptionText
        {
            get
            {
                return m_csDescriptionText;
            }
            set
            {
                m_csDescriptionText = value;

                if (string.IsNullOrWhiteSpace(m_csDescriptionText))
                    m_bNoDescription = true;
                else
                    m_bNoDescription = false;
            }
        }

        /// <summary>
        /// Returns the user text only when descriptions are enabled, otherwise an empty string.
        /// </summary>
        public string ActualDescription()
        {
            if (m_bNoDescription == false)
                return m_csDescriptionText;

            return string.Empty;
        }

        /// <summary>
        /// Finds the first free number of the form name_n, starting at _nStartIndex, and writes its
        /// index back through the ref parameter. It returns true only when the starting index
        /// itself was free. With used {"P_1","P_2"} and start 1, it tries P_1, P_2 and P_3, returns
        /// false and sets the index to 3. It neither records the number nor touches m_nPointNo.
        /// </summary>
        public bool VerifyPointNo(string _csPointName, ref int _nStartIndex)
        {
            string csPointName = _csPointName;
            int nStartIndex = _nStartIndex;

            string csPointNo = string.Empty;

            do
            {
                csPointNo = string.Format("{0}_{1}", csPointName, nStartIndex++);
            } while (m_UsedPointNo.Contains(csPointNo));

            // The post-increment in the loop runs once more after the free candidate is built, so
            // this step back makes nStartIndex the index of that candidate.
            nStartIndex--;

            bool bResult = (nStartIndex == _nStartIndex);

            _nStartIndex = nStartIndex;
            return bResult;
        }


        /// <summary>
        /// The nested initializer sets properties on the Attributes object the constructor created
        /// rather than replacing it, so that object has to exist. Reading NewPointNo here consumes
        /// a point number. The symbol is stored as the bare file name of its relative path, and
        /// layer and description follow the manager's current settings.
        /// </summary>
        public CL_obmenoPoint GetNew_obmenoPoint(Point3D clPoint, CL_obmenoPointSymbol cl_obmenoPointSymbol,
                                           string csPrecision, string csDevice, WGS84Point clWGS84)
        {
            CL_obmenoPoint new_obmenoPoint = new CL_obmenoPoint(clPoint)
            {
                Attributes =
                {
                PointNo = this.NewPointNo,
                Code = cl_obmenoPointSymbol.Code,
                Scale = cl_obmenoPointSymbol.Scale,
                Layername = this.ActualLayername(cl_obmenoPointSymbol.Layername),
                Symbol = Path.GetFileName(cl_obmenoPointSymbol.PathRelative_Symbol),
                Description = this.ActualDescription(),
                Precision = csPrecision,
                DeviceInfo = csDevice,
                WGS84 = clWGS84,
                CreatedAt = System.DateTime.Now,
                LastChangedAt =  System.DateTime.Now
                }
            };

            return new_obmenoPoint;
        }

        /// <summary>
        /// Same as the overload above, plus the symbol colour stored as separate red, green and
        /// blue values; the alpha channel is not kept.
        /// </summary>
        public CL_obmenoPoint GetNew_obmenoPoint_WithSymbolColor(Point3D clPoint, CL_obmenoPointSymbol cl_obmenoPointSymbol,
                                           string csPrecision, string csDevice, WGS84Point clWGS84, Color symbolColor)
        {
            CL_obmenoPoint new_obmenoPoint = new CL_obmenoPoint(clPoint)
            {
                Attributes =
                {
                    PointNo = this.NewPointNo,
                    Code = cl_obmenoPointSymbol.Code,
                    Scale = cl_obmenoPointSymbol.Scale,
                    Layername = this.ActualLayername(cl_obmenoPointSymbol.Layername),
                    Symbol = Path.GetFileName(cl_obmenoPointSymbol.PathRelative_Symbol),
                    SymbolColorValueR = symbolColor.R,
                    SymbolColorValueG = symbolColor.G,
                    SymbolColorValueB = symbolColor.B,
                    Description = this.ActualDescription(),
                    Precision = csPrecision,
                    DeviceInfo = csDevice,
                    WGS84 = clWGS84,
                    CreatedAt = System.DateTime.Now,
                    LastChangedAt =  System.DateTime.Now
                }
            };

            return new_obmenoPoint;
        }

        /// <summary>
        /// Control points get an empty PointNo, so building one consumes no number and adds nothing
        /// to m_UsedPointNo.
        /// </summary>
        public CL_obmenoPoint GetNew_ControlPoint(Point3D clPoint, CL_obmenoPointSymbol cl_obmenoPointSymbol,
                                               string csPrecision, string csDevice, WGS84Point clWGS84)
        {
            CL_obmenoPoint new_obmenoPoint = new CL_obmenoPoint(clPoint)
            {
                Attributes =
                {
                PointNo = string.Empty,
                Code = cl_obmenoPointSymbol.Code,
                Scale = cl_obmenoPointSymbol.Scale,
                Layername = this.ActualLayername(cl_obmenoPointSymbol.Layername),
                Symbol = Path.GetFileName(cl_obmenoPointSymbol.PathRelative_Symbol),
                Description = this.ActualDescription(),
                Precision = csPrecision,
                DeviceInfo = csDevice,
                WGS84 = clWGS84,
                CreatedAt = System.DateTime.Now,
                LastChangedAt =  System.DateTime.Now
                }
            };

            return new_obmenoPoint;
        }

        /// <summary>
        /// Sets obmenoXDataID from the extra argument; otherwise the same as the first overload,
        /// including consuming a point number.
        /// </summary>
        public CL_obmenoPoint GetNew_obmenoPoint(Point3D clPoint, CL_obmenoPointSymbol cl_obmenoPointSymbol,
                                               string csPrecision, string csDevice, WGS84Point clWGS84,
                                               eOBMENO_XDataID eOBMENO_XData)
        {
            CL_obmenoPoint new_obmenoPoint = new CL_obmenoPoint(clPoint)
            {
                Attributes =
                {
                    PointNo = this.NewPointNo,
                    Code = cl_obmenoPointSymbol.Code,
                    Scale = cl_obmenoPointSymbol.Scale,

                    obmenoXDataID = eOBMENO_XData,
                    Layername = this.ActualLayername(cl_obmenoPointSymbol.Layername),
                    Symbol = Path.GetFileName(cl_obmenoPointSymbol.PathRelative_Symbol),
                    Description = this.ActualDescription(),
                    Precision = csPrecision,
                    DeviceInfo = csDevice,
                    WGS84 = clWGS84,
                    CreatedAt = System.DateTime.Now,
                    LastChangedAt =  System.DateTime.Now
                }
            };

            return new_obmenoPoint;
        }

        /// <summary>
        /// Combines the obmenoXDataID tag with the red, green and blue symbol colour.
        /// </summary>
        public CL_obmenoPoint GetNew_obmenoPoint_WithSymbolColor(Point3D clPoint, CL_obmenoPointSymbol cl_obmenoPointSymbol,
                                               string csPrecision, string csDevice, WGS84Point clWGS84,
                                               eOBMENO_XDataID eOBMENO_XData, Color symbolColor)
        {
            CL_obmenoPoint new_obmenoPoint = new CL_obmenoPoint(clPoint)
            {
                Attributes =
                {
                    PointNo = this.NewPointNo,
                    Code = cl_obmenoPointSymbol.Code,
                    Scale = cl_obmenoPointSymbol.Scale,

                    obmenoXDataID = eOBMENO_XData,
                    Layername = this.ActualLayername(cl_obmenoPointSymbol.Layername),
                    Symbol = Path.GetFileName(cl_obmenoPointSymbol.PathRelative_Symbol),
                    SymbolColorValueR = symbolColor.R,
                    SymbolColorValueG = symbolColor.G,
                    SymbolColorValueB = symbolColor.B,
                    Description = this.ActualDescription(),
                    Precision = csPrecision,
                    DeviceInfo = csDevice,
                    WGS84 = clWGS84,
                    CreatedAt = System.DateTime.Now,
                    LastChangedAt =  System.DateTime.Now
                }
            };

            return new_obmenoPoint;
        }

        /// <summary>
        /// Takes no WGS84 argument and stores a newly constructed WGS84Point instead.
        /// </summary>
        private CL_obmenoPoint GetNew_obmenoPoint(Point3D clPoint, CL_obmenoPointSymbol cl_obmenoPointSymbol,
                                               string csPrecision, string csDevice, eOBMENO_XDataID eOBMENO_XData)
        {
            CL_obmenoPoint new_obmenoPoint = new CL_obmenoPoint(clPoint)
            {
                Attributes =
                {
                    PointNo = this.NewPointNo,
                    Code = cl_obmenoPointSymbol.Code,
                    Scale = cl_obmenoPointSymbol.Scale,

                    obmenoXDataID = eOBMENO_XData,
                    Layername = this.ActualLayername(cl_obmenoPointSymbol.Layername),
                    Symbol = Path.GetFileName(cl_obmenoPointSymbol.PathRelative_Symbol),
                    Description = this.ActualDescription(),
                    Precision = csPrecision,
                    DeviceInfo = csDevice,
                    WGS84 = new WGS84Point(),
                    CreatedAt = System.DateTime.Now,
                    LastChangedAt =  System.DateTime.Now
                }
            };

            return new_obmenoPoint;
        }

        /// <summary>
        /// True when the number has been issued or registered.
        /// </summary>
        public bool Contains(string csNewPointNo)
        {
            bool bFound = false;

            if (m_UsedPointNo.Contains(csNewPointNo))
                bFound = true;

            return bFound;
        }

        /// <summary>
        /// Registers a number from outside this manager so NewPointNo will skip it; duplicates are
        /// ignored.
        /// </summary>
        public void AddPointNo(string csNewPointNo)
        {
            if (!m_UsedPointNo.Contains(csNewPointNo))
            {
                m_UsedPointNo.Add(csNewPointNo);
            }
        }

        /// <summary>
        /// Frees a number for reuse. List.Remove drops only the first match, which is enough
        /// because the adding paths in these two classes never store a number twice.
        /// </summary>
        public void RemovePointNo(string csPointNo)
        {
            m_UsedPointNo.Remove(csPointNo);
        }

        /// <summary>
        /// Frees the number stored on the point. A control point's empty number matches nothing
        /// unless an empty string was registered.
        /// </summary>
        public void RemovePointNo(CL_obmenoPoint clObmenoPoint)
        {
            m_UsedPointNo.Remove(clObmenoPoint.Attributes.PointNo);
        }
    }
}
