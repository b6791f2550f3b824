/*
 * Maps numeric values to colors. A scale keeps items sorted by threshold value, each carrying a
 * palette index and/or an ARGB color, and a lookup finds the half-open band a value falls in to
 * return that band's index or an RGB blended toward the next band's color. Scales are usually
 * built from a min/max/step range, where ScaleColor picks each item's color and a final
 * greater-or-equal item closes the scale. A container holds named scales, resolves an active scale
 * lazily and adds a default scale when it has none. It also writes itself to XML and reads itself
 * back, keeping the active scale's position. Lookups rely on sorted items, which Add keeps but the
 * indexer setter and the Colors setter do not.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

namespace aldenor.DGM
{
    /// <summary>
    /// Holds one color as a palette index and as a packed ARGB value; GetColorIndex reads
    /// ColorIndex and GetColor reads Argb, whatever ColorType says.
    /// </summary>
    public class CL_melbeVik_Color
    {
        private E_melbeVik_ColorTyp m_eTyp;
        private short m_nIndex;
        private Int32 m_nARGB;


        /// <summary>
        /// Index -1 means no palette entry, and Argb starts as opaque black, so an item given only
        /// a palette index still reports black through GetColor.
        /// </summary>
        public CL_melbeVik_Color()
        {
            m_eTyp  = E_melbeVik_ColorTyp.byARGB;
            m_nIndex = -1;
            m_nARGB  = System.Drawing.Color.Black.ToArgb(); 
        }

        /// <summary>
        /// Copies the three value-type fields, so the new object changes independently of clColor;
        /// item Clone relies on this.
        /// </summary>
        public CL_melbeVik_Color(CL_melbeVik_Color clColor)
        {
            m_eTyp   = clColor.m_eTyp;
            m_nIndex = clColor.m_nIndex;
            m_nARGB  = clColor.m_nARGB;
        }


        public E_melbeVik_ColorTyp ColorType
        {
            get
            {
                return m_eTyp;
            }
            set
            {
                m_eTyp = value;
            }
        }

        public short ColorIndex
        {
            get
            {
                return m_nIndex;
            }
            set
            {
                m_nIndex = value;
            }
        }

        public Int32 Argb
        {
            get
            {
                return m_nARGB;
            }
            set
            {
                m_nARGB = value;
            }
        }

        /// <summary>
        /// Not written to XML, since Argb is a public read/write property holding the same value
        /// and is what the file keeps.
        /// </summary>
        [XmlIgnore]
        public System.Drawing.Color SysColor
        {
            get
            {
                return System.Drawing.Color.FromArgb(m_nARGB);
            }
            set
            {
                m_nARGB = value.ToArgb();
            }
        }

        /// <summary>
        /// Keeps the stored RGB and forces alpha to 255; for example, a stored 0x80FF0000 comes
        /// back as opaque red.
        /// </summary>
        [XmlIgnore]
        public System.Drawing.Color SysColorRGB
        {
            get
            {
                return System.Drawing.Color.FromArgb(255, System.Drawing.Color.FromArgb(m_nARGB));
            }
        }
        



        /// <summary>
        /// Both an index and an ARGB are supplied, so the type becomes byBOTH.
        /// </summary>
        public void Set(short sIndex, Int32 nARGB)
        {
            m_eTyp  = E_melbeVik_ColorTyp.byBOTH;
            m_nIndex = sIndex;
            m_nARGB  = nARGB;
        }


        public void Set(short sIndex, int nRed, int nGreen, int nBlue)
        {
            m_eTyp = E_melbeVik_ColorTyp.byBOTH;
            m_nIndex = sIndex;
            // Color.FromArgb(r, g, b) gives alpha 255 and throws ArgumentException when a
            // component is outside 0..255.
            m_nARGB = System.Drawing.Color.FromArgb(nRed, nGreen, nBlue).ToArgb();
        }
    }



    /// <summary>
    /// One threshold of a scale: the item's color applies from Value up to the next item's Value.
    /// m_bGreaterEqual marks the closing item, which sorts after a plain item with the same Value.
    /// m_nDbId is internal and so is not written by XmlSerializer.
    /// </summary>
    [XmlInclude(typeof(CL_melbeVik_Color))]
    public class CL_melbeVik_ColorScaleItem
    {
        internal int m_nDbId;
        internal double m_dValue;
        internal bool m_bGreaterEqual;
        internal CL_melbeVik_Color m_clColor;

        public CL_melbeVik_ColorScaleItem()
        {
            m_nDbId         = -1;
            m_dValue        = 0.0;
            m_bGreaterEqual = false;
            m_clColor       = new CL_melbeVik_Color();
        }

        /// <summary>
        /// Palette-index item: the type is byINDEX and Argb keeps the black default from the color
        /// constructor.
        /// </summary>
        public CL_melbeVik_ColorScaleItem(int nID, double dValue, bool bGreaterEqual, short sColor)
        {
            m_nDbId = nID;
            m_dValue = dValue;
            m_bGreaterEqual = bGreaterEqual;
            m_clColor = new CL_melbeVik_Color();
            m_clColor.ColorIndex = sColor;
            m_clColor.ColorType = E_melbeVik_ColorTyp.byINDEX;
        }

        /// <summary>
        /// ARGB item: ColorIndex keeps its default of -1.
        /// </summary>
        public CL_melbeVik_ColorScaleItem(int nID, double dValue, bool bGreaterEqual, System.Drawing.Color clSysColor)
        {
            m_nDbId = nID;
            m_dValue = dValue;
            m_bGreaterEqual = bGreaterEqual;
            m_clColor = new CL_melbeVik_Color();
            m_clColor.SysColor  = clSysColor;
            m_clColor.ColorType = E_melbeVik_ColorTyp.byARGB;
        }



        /// <summary>
        /// The color is copied through the copy constructor, so changing the clone's color leaves
        /// this item alone; the range Add relies on this when it turns a copy of the last item into
        /// the closing item.
        /// </summary>
        public CL_melbeVik_ColorScaleItem Clone()
        {
            CL_melbeVik_ColorScaleItem clClone;

            clClone = new CL_melbeVik_ColorScaleItem();
            clClone.m_nDbId         = m_nDbId;
            clClone.m_dValue        = m_dValue;
            clClone.m_bGreaterEqual = m_bGreaterEqual;
            clClone.m_clColor       = new CL_melbeVik_Color(m_clColor);

            return clClone;
        }






        public double Value
        {
            get
            {
                return m_dValue;
            }
            set
            {
                m_dValue = value;
            }
        }

        public bool IsGreaterEqualItem
        {
            get
            {
                return m_bGreaterEqual;
            }
            set
            {
                m_bGreaterEqual = value;
            }
        }
        
        public CL_melbeVik_Color Color
        {
            get
            {
                return m_clColor;
            }
            // Stores the reference as given, so items that share one color object change together.
            set
            {
                m_clColor = value;
            }
        }

    }



    /// <summary>
    /// Orders items by ascending Value. On equal values a plain item comes before a
    /// greater-or-equal item, and equal flags give 0. Because List.Sort is not stable, such
    /// duplicates may trade places on each sort.
    /// </summary>
    internal class CL_melbeVik_ColorScaleItem_Comparer : IComparer<CL_melbeVik_ColorScaleItem>
    {
        public int

        Compare(CL_melbeVik_ColorScaleItem clItem1, CL_melbeVik_ColorScaleItem clItem2)
        {
            if (clItem1.Value < clItem2.Value)
                return -1;

            if (clItem1.Value > clItem2.Value)
                return 1;

            if (clItem1.IsGreaterEqualItem && !clItem2.IsGreaterEqualItem)
                return 1;

            if (!clItem1.IsGreaterEqualItem && clItem2.IsGreaterEqualItem)
                return -1;

            return 0;
        }
    }





    /// <summary>
    /// Ordered list of threshold items with a name. Every Add re-sorts, and the lookups scan
    /// neighbouring pairs assuming ascending order.
    /// </summary>
    [XmlInclude(typeof(CL_melbeVik_ColorScaleItem))]
    public class CL_melbeVik_ColorScale
    {
        internal int m_nDbId;
        internal string m_csName;
        internal List<CL_melbeVik_ColorScaleItem> m_alColors;


        /// <summary>
        /// Scales built this way carry the name "*NN*", which Clear also restores, and a DbId of
        /// -1.
        /// </summary>
        public CL_melbeVik_ColorScale()
        {
            m_nDbId   = -1;
            m_csName  = "*NN*";
            m_alColors = new List<CL_melbeVik_ColorScaleItem>();
        }


        /// <summary>
        /// Items come from the range Add, so the new scale ends with one closing greater-or-equal
        /// item.
        /// </summary>
        public CL_melbeVik_ColorScale(string csName, double dMinValue, double dMaxValue,
                                    double dStep, System.Drawing.Color clMinColor, System.Drawing.Color clMaxColor)
        {
            m_nDbId  = -1;
            m_csName = csName;

            m_alColors = new List<CL_melbeVik_ColorScaleItem>();
            this.Add(dMinValue, dMaxValue, dStep, clMinColor, clMaxColor);
        }



        /// <summary>
        /// Items go through Add, which re-sorts after each insert, so the clone comes out sorted
        /// even if the source was reordered through the indexer.
        /// </summary>
        public CL_melbeVik_ColorScale Clone()
        {
            CL_melbeVik_ColorScale clClone;

            clClone = new CL_melbeVik_ColorScale();

            for (int nI = 0; nI < m_alColors.Count; nI++)
                clClone.Add(this[nI].Clone());

            clClone.m_nDbId = m_nDbId;
            clClone.m_csName = m_csName;

            return clClone;
        }




        /// <summary>
        /// The setter takes the list as given and does not sort it.
        /// </summary>
        [XmlElement("Colors")]
        public List<CL_melbeVik_ColorScaleItem> Colors
        {
            get
            {
                return m_alColors;
            }
            set
            {
                m_alColors = value;
            }
        }

        /// <summary>
        /// The getter returns null for an index out of range instead of throwing. The setter throws
        /// IndexOutOfRangeException for such an index and does not re-sort after replacing.
        /// </summary>
        [XmlIgnore]
        public CL_melbeVik_ColorScaleItem this[int nIndex]
        {
            get
            {
                if (nIndex < 0 || nIndex >= m_alColors.Count)
                    return null;

                return m_alColors[nIndex];
            }
            set
            {
                if (this[nIndex] != null)
                    m_alColors[nIndex] = value;
                else
                    throw new System.IndexOutOfRangeException("Es existiert kein ColorScaleItem mit Index=" + nIndex.ToString());
            }
        }

        public int Count
        {
            get
            {
                return m_alColors.Count;
            }
        }

        public string Name
        {
            get
            {
                return m_csName;
            }
            set
            {
                m_csName = value;
            }
        }


        /// <summary>
        /// Items are added straight to the list in an order that is already sorted. Traced through
        /// GetColorIndex: values below 50 give 5, 50 up to under 75 give 4, and 75 or more give 1.
        /// These items carry palette indexes only.
        /// </summary>
        public static CL_melbeVik_ColorScale CreateDefaultColorScale()
        {
            CL_melbeVik_ColorScale clColorScale;


            clColorScale = new CL_melbeVik_ColorScale();

            clColorScale.Name = "Default";

            clColorScale.m_alColors.Add(new CL_melbeVik_ColorScaleItem(-1, 25.0, false, 5));
            clColorScale.m_alColors.Add(new CL_melbeVik_ColorScaleItem(-1, 50.0, false, 4));
            clColorScale.m_alColors.Add(new CL_melbeVik_ColorScaleItem(-1, 75.0, false, 3));
            clColorScale.m_alColors.Add(new CL_melbeVik_ColorScaleItem(-1, 75.0, true, 1));

            return clColorScale;
        }



        /// <summary>
        /// Unlike Update, this also resets the id and the name.
        /// </summary>
        public void Clear()
        {
            m_nDbId = -1;
            m_csName = "*NN*";
            m_alColors.Clear();
        }
        

        /// <summary>
        /// Sorting after every insert keeps the lookups valid at the cost of a full sort per item.
        /// </summary>
        public void Add(CL_melbeVik_ColorScaleItem clNewScaleItem)
        {
            m_alColors.Add(clNewScaleItem);
            Sort();
        }
        
        /// <summary>
        /// Removing keeps the remaining order; List.RemoveAt throws ArgumentOutOfRangeException for
        /// a bad index.
        /// </summary>
        public void RemoveAt(int nIndex)
        {
            m_alColors.RemoveAt(nIndex);
        }
        
        public int IndexOf(CL_melbeVik_ColorScaleItem clScaleItem)
        {
            return m_alColors.IndexOf(clScaleItem);
        }



        public void Sort()
        {
            m_alColors.Sort(new CL_melbeVik_ColorScaleItem_Comparer());
        }
        
        
        /// <summary>
        /// Gibt den Index des zum Wert gehörenden Item zurück.
        /// Achtung! Das m_alColor Array muss vorher sortiert sein -> Sort()
        /// </summary>
        /// <param name="dValue">Wert</param>
        /// <returns>Index des passenden Item</returns>
        public short GetColorIndex(double dValue)
        {
            CL_melbeVik_ColorScaleItem clItem = null;
            CL_melbeVik_ColorScaleItem clNextItem = null;


            // An empty scale has no index to give.
            if (m_alColors.Count == 0)
                return -1;

            // A value below the first threshold takes the first item's index, so the first item
            // covers everything under the second threshold.
            clItem = this[0];
            if (dValue < clItem.m_dValue)
                return (short)(clItem.m_clColor.ColorIndex);

            // A value at or above the last threshold takes the last item, which is the closing
            // item when the scale was built from a range.
            clItem = this[m_alColors.Count-1];
            if (dValue >= clItem.m_dValue)
                return (short)(clItem.m_clColor.ColorIndex);

            // Otherwise the value lies in a band [v(i), v(i+1)), and the lower item of that band
            // wins.
            for (int i = 0; i < m_alColors.Count-1; i++)
            {
                clItem     = this[i];
                clNextItem = this[i+1];

                if (dValue >= clItem.m_dValue && dValue < clNextItem.m_dValue)
                    return (short)(clItem.m_clColor.ColorIndex);
            }

            // Reached when no comparison holds, for example for NaN, where every test above is
            // false.
            return -1;
        }

        /// <summary>
        /// Gibt die System-Farbe zurück
        /// </summary>
        /// <param name="dValue">Wert der gecheckt werden soll</param>
        public System.Drawing.Color GetColor(double dValue)
        {
            CL_melbeVik_ColorScaleItem clItem = null;
            CL_melbeVik_ColorScaleItem clNextItem = null;


            // An empty scale yields white.
            if (m_alColors.Count == 0)
                return System.Drawing.Color.White;

            clItem = this[0];
            // Values outside the thresholds return the stored Argb with its own alpha and no
            // blending.
            if (dValue < clItem.m_dValue)
                return System.Drawing.Color.FromArgb(clItem.m_clColor.Argb);

            clItem = this[m_alColors.Count-1];
            if (dValue >= clItem.m_dValue)
                return System.Drawing.Color.FromArgb(clItem.m_clColor.Argb);


            for (int i = 0; i < m_alColors.Count-1; i++)
            {
                clItem     = this[i];
                clNextItem = this[i + 1];

                if (dValue >= clItem.m_dValue && dValue < clNextItem.m_dValue)
                {
                    double dUP;
                    
                    // Fraction of the way through the band, in [0, 1). The divisor is positive
                    // because the band test requires the next value to exceed this one. Items at
                    // 10 and 20 with value 15 give 0.5.
                    dUP = (dValue - clItem.m_dValue) / (clNextItem.m_dValue - clItem.m_dValue);

                    // Exactly on a threshold the stored color is returned with its stored alpha;
                    // blended results below are always opaque.
                    if (dUP == 0.0)
                        return System.Drawing.Color.FromArgb(clItem.m_clColor.Argb);

                    System.Drawing.Color clStartColor = System.Drawing.Color.FromArgb(clItem.m_clColor.Argb);
                    System.Drawing.Color clEndColor   = System.Drawing.Color.FromArgb(clNextItem.m_clColor.Argb);

                    // Truncation toward zero keeps each component between the two end colors, so
                    // no clamping is needed; blending black to white at 0.5 gives 0 + (int)(255 *
                    // 0.5) = 127.
                    int nR = clStartColor.R + (int)((clEndColor.R - clStartColor.R) * dUP);
                    int nG = clStartColor.G + (int)((clEndColor.G - clStartColor.G) * dUP);
                    int nB = clStartColor.B + (int)((clEndColor.B - clStartColor.B) * dUP);

                    return System.Drawing.Color.FromArgb(nR, nG, nB);
                }
            }

            // Reached for NaN or for unsorted items.
            return System.Drawing.Color.White;
        }

        /// <summary>
        /// Gibt die System-Farbe für einen Wert und ein Alpha-Wert zurück
        /// Alpha = 255 -> Farbe wird nicht verändert
        /// </summary>
        /// <param name="dValue">Wert der gecheckt werden soll</param>
        /// <param name="nAlpha">Alpha-Wert zwischen 0 ... 255</param>
        public System.Drawing.Color GetColor(double dValue, int nAlpha)
        {
            CL_melbeVik_ColorScaleItem clItem = null;
            CL_melbeVik_ColorScaleItem clNextItem = null;


            if (m_alColors.Count == 0)
                return System.Drawing.Color.White;

            clItem = this[0];
            // nAlpha is applied only to blended colors; values outside the thresholds or exactly
            // on one keep the stored alpha.
            if (dValue < clItem.m_dValue)
                return System.Drawing.Color.FromArgb(clItem.m_clColor.Argb);

            clItem = this[m_alColors.Count-1];
            if (dValue >= clItem.m_dValue)
                return System.Drawing.Color.FromArgb(clItem.m_clColor.Argb);


            for (int i = 0; i < m_alColors.Count-1; i++)
            {
                clItem     = this[i];
                clNextItem = this[i + 1];

                if (dValue >= clItem.m_dValue && dValue < clNextItem.m_dValue)
                {
                    double dUP;
                    
                    dUP = (dValue - clItem.m_dValue) / (clNextItem.m_dValue - clItem.m_dValue);

                    if (dUP == 0.0)
                        return System.Drawing.Color.FromArgb(clItem.m_clColor.Argb);

                    System.Drawing.Color clStartColor = System.Drawing.Color.FromArgb(clItem.m_clColor.Argb);
                    System.Drawing.Color clEndColor   = System.Drawing.Color.FromArgb(clNextItem.m_clColor.Argb);

                    int nR = clStartColor.R + (int)((clEndColor.R - clStartColor.R) * dUP);
                    int nG = clStartColor.G + (int)((clEndColor.G - clStartColor.G) * dUP);
                    int nB = clStartColor.B + (int)((clEndColor.B - clStartColor.B) * dUP);

                    // Color.FromArgb throws ArgumentException when nAlpha is outside 0..255.
                    return System.Drawing.Color.FromArgb(nAlpha, nR, nG, nB);
                }
            }

            return System.Drawing.Color.White;
        }





        /// <summary>
        /// Linear blend between two colors over [dMinValue, dMaxValue]. A value outside that range
        /// is extrapolated and then clamped per component.
        /// </summary>
        internal System.Drawing.Color ScaleColor(double dValue, 
                                                 double dMinValue,  double dMaxValue, 
                                                 System.Drawing.Color clMinColor, System.Drawing.Color clMaxColor)
        {
            // NaN gets red instead of a blended color.
            if (Double.IsNaN(dValue))
                return System.Drawing.Color.Red;

            // The position within [dMin, dMax] is a fraction from 0 to 1; for min 0, max 100,
            // value 25 it is 0.25. If min equals max, the fraction is taken as 0.
            double dUP = (dMaxValue != dMinValue) ? (dValue - dMinValue) / (dMaxValue - dMinValue) : 0.0;

            // From (0,0,255) to (255,0,0) with min 0, max 100 and value 25 (dUP 0.25): R = 63.75
            // and B = 191.25, which become 63 and 191 after truncation.
            double dR = clMinColor.R + ((clMaxColor.R - clMinColor.R) * dUP);
            double dG = clMinColor.G + ((clMaxColor.G - clMinColor.G) * dUP);
            double dB = clMinColor.B + ((clMaxColor.B - clMinColor.B) * dUP);

            // Clamping matters only outside the range; value 150 with min 0 and max 100 gives dUP
            // 1.5, and a component could then pass 255.
            dR = Math.Max(0.0, dR);
            dR = Math.Min(255.0, dR);

            dG = Math.Max(0.0, dG);
            dG = Math.Min(255.0, dG);

            dB = Math.Max(0.0, dB);
            dB = Math.Min(255.0, dB);

            // The result is always opaque.
            return System.Drawing.Color.FromArgb((int)dR, (int)dG, (int)dB);
        }

        
        
        /// <summary>
        /// Adds one item every dStep from min to max, colored by ScaleColor for this range alone,
        /// then a closing greater-or-equal copy of the last item. Any earlier closing items are
        /// dropped. Used by the range constructor, Update, Join and CreateOrJoin.
        /// </summary>
        public void Add(double _dMinValue, double _dMaxValue, double dStep,
                       System.Drawing.Color clMinColor, System.Drawing.Color clMaxColor)
        {
            CL_melbeVik_ColorScaleItem clItem = null;
            double dMinSetValue = _dMinValue;
            double dMaxSetValue = _dMaxValue;


            // Reversed bounds are swapped, so (10, 0) behaves like (0, 10).
            if (dMaxSetValue < dMinSetValue)
            {
                double d = dMaxSetValue;
                dMaxSetValue = dMinSetValue;
                dMinSetValue = d;
            }




            // The loop ends only for a positive dStep, and the last value may fall short of max: 0
            // to 10 step 4 gives 0, 4 and 8. Repeated addition can also leave a value slightly
            // off, such as 0.30000000000000004.
            for (double dVal = dMinSetValue; dVal <= dMaxSetValue; dVal += dStep)
            {
                System.Drawing.Color clColor = ScaleColor(dVal, dMinSetValue, dMaxSetValue, clMinColor, clMaxColor);
                clItem = new CL_melbeVik_ColorScaleItem(-1, dVal, false, clColor);
                this.Add(clItem);
            }


            // clItem is the item from the last pass; for numeric bounds the first pass always runs
            // because dVal starts at min. The clone gives the closing item its own color object.
            clItem = clItem.Clone();
            clItem.IsGreaterEqualItem = true;
            this.Add(clItem);




            // Keeps only a closing item in the last position. Joining 20..30 onto 0..10 sorts the
            // old closing item at 10 into the middle, where it is removed. Joining 0..5 instead
            // removes the new closing item at 5 and keeps the old one at 10. The i-- re-checks the
            // item that slid into the freed slot.
            for (int i = 0; i < this.Count - 1; i++)
            {
                if (this[i].IsGreaterEqualItem)
                {
                    this.RemoveAt(i);
                    i--;
                }
            }
        }


        

        /// <summary>
        /// Only the items are replaced; the name and id stay.
        /// </summary>
        public void Update(double dMinValue, double dMaxValue, double dStep, System.Drawing.Color clMinColor, System.Drawing.Color clMaxColor)
        {
            m_alColors.Clear();
            this.Add(dMinValue, dMaxValue, dStep, clMinColor, clMaxColor);
        }
    }



    /// <summary>
    /// Named scales plus the active one. m_clColorScaleToUse caches the active scale, and
    /// m_nIndexOfLastUsed is the position used to find it when the cache is empty.
    /// </summary>
    [XmlInclude(typeof(CL_melbeVik_ColorScale))]
    public class CL_melbeVik_ColorScaleContainer
    {
        internal List<CL_melbeVik_ColorScale> m_alColorScales;
        internal string m_csFileName;
        private string m_csFileNameLastUsed;
        internal CL_melbeVik_ColorScale m_clColorScaleToUse;
        internal int m_nIndexOfLastUsed;


        public CL_melbeVik_ColorScaleContainer()
        {
            m_csFileName = "";
            m_csFileNameLastUsed = "";
            m_alColorScales    = new List<CL_melbeVik_ColorScale>();
            m_clColorScaleToUse = null;
            m_nIndexOfLastUsed  = -1;
        }

        /// <summary>
        /// Clones every scale and points the clone's active scale at the copy of this container's
        /// active scale, matched by reference.
        /// </summary>
        public CL_melbeVik_ColorScaleContainer Clone()
        {
            CL_melbeVik_ColorScaleContainer clClone;


            clClone = new CL_melbeVik_ColorScaleContainer();

            for (int nI = 0; nI < m_alColorScales.Count; nI++)
            {
                clClone.Add(this[nI].Clone());

                if (m_clColorScaleToUse == this[nI])
                {
                    // The copy just added sits at the end of the clone's list, so it corresponds
                    // to this[nI].
                    clClone.ColorScaleToUse = clClone[clClone.Count-1];
                    // This writes the position into this container's field; the clone gets its
                    // active scale through the assignment above instead.
                    m_nIndexOfLastUsed      = nI;
                }
            }

            clClone.FileName = m_csFileName;
            clClone.FileNameLastUsed = m_csFileNameLastUsed;
            return clClone;
        }


        [XmlElement("ColorScales")]
        public List<CL_melbeVik_ColorScale> ColorScales
        {
            get
            {
                return m_alColorScales;
            }
            set
            {
                m_alColorScales = value;
            }
        }

        /// <summary>
        /// The getter returns null for an index out of range; the setter throws
        /// IndexOutOfRangeException then.
        /// </summary>
        [XmlIgnore]
        public CL_melbeVik_ColorScale this[int nIndex]
        {
            get
            {
                if (nIndex < 0 || nIndex >= m_alColorScales.Count)
                    return null;

                return m_alColorScales[nIndex];
            }
            set
            {
                if (this[nIndex] != null)
                    m_alColorScales[nIndex] = value;
                else
                    throw new System.IndexOutOfRangeException("Es existiert kein ColorScale mit Index=" + nIndex.ToString());
            }
        }

        public int Count
        {
            get
            {
                return m_alColorScales.Count;
            }
        }
        
        /// <summary>
        /// The getter resolves in order: the cached scale, the scale at a valid m_nIndexOfLastUsed,
        /// and otherwise the first scale. On an empty container it first adds the "Default" scale,
        /// so reading this property can change the list. The setter stores any reference without
        /// checking that it is in the list.
        /// </summary>
        [XmlIgnore]
        public CL_melbeVik_ColorScale ColorScaleToUse
        {
            get
            {
                if (m_clColorScaleToUse != null)
                    return m_clColorScaleToUse;

                if (m_nIndexOfLastUsed >= 0 && m_nIndexOfLastUsed < m_alColorScales.Count)
                {
                    m_clColorScaleToUse = this[m_nIndexOfLastUsed];
                    return m_clColorScaleToUse;
                }

                m_nIndexOfLastUsed = -1;

                if (m_alColorScales.Count <= 0)
                    m_alColorScales.Add(CL_melbeVik_ColorScale.CreateDefaultColorScale());

                m_clColorScaleToUse = this[0];
                return m_clColorScaleToUse;
            }
            set
            {
                m_clColorScaleToUse = value;
            }
        }

        /// <summary>
        /// Public and not ignored, so XmlSerializer writes and reads this position. The getter
        /// reads the cached field rather than ColorScaleToUse, so it never adds a default; it finds
        /// the active scale by reference and returns -1 when there is none or it was removed.
        /// </summary>
        public int IndexOfLastUsed
        {
            get
            {
                if (m_clColorScaleToUse != null)
                {
                    for (int i = 0; i < m_alColorScales.Count; i++)
                    {
                        if (this[i] == m_clColorScaleToUse)
                        {
                            m_nIndexOfLastUsed = i;
                            return i;
                        }
                    }
                }

                m_nIndexOfLastUsed = -1;
                return -1;
            }
            set
            {
                // The raw value is kept even when out of range; setting 5 with two scales makes
                // the first scale active, while the field keeps 5 until the getter recomputes it.
                m_nIndexOfLastUsed = value;
                
                if (value >= 0 && value < m_alColorScales.Count)
                {
                    m_clColorScaleToUse = this[value];
                    return;
                }

                if (m_alColorScales.Count > 0)
                {
                    m_clColorScaleToUse = this[0];
                    return;
                }

                m_clColorScaleToUse = null;
                return;
            }
        }

        [XmlIgnore]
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

        [XmlIgnore]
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


        /// <summary>
        /// m_nIndexOfLastUsed is left unchanged, but with no scales it fails the range check, so
        /// the next ColorScaleToUse read adds the default scale.
        /// </summary>
        public void Clear()
        {
            m_csFileName = "";
            m_csFileNameLastUsed = "";

            m_clColorScaleToUse = null;
            m_alColorScales.Clear();
        }


        /// <summary>
        /// No duplicate-name check and no change to the active scale; CreateNew does the name
        /// check.
        /// </summary>
        public void Add(CL_melbeVik_ColorScale clNewScale)
        {
            m_alColorScales.Add(clNewScale);
        }

        /// <summary>
        /// Returns false when a scale with that name already exists, compared case-insensitively in
        /// the current culture.
        /// </summary>
        public bool CreateNew(string csName, bool bSetActive, 
                              double dMinValue, double dMaxValue, double dStep,
                              System.Drawing.Color clMinColor, System.Drawing.Color clMaxColor)
        {
            if (this.Exists(csName, true))
                return false;

            CL_melbeVik_ColorScale clNewColorScale = new CL_melbeVik_ColorScale(csName, dMinValue, dMaxValue, dStep, clMinColor, clMaxColor);
            if (clNewColorScale == null)
                return false;

            this.Add(clNewColorScale);

            if (bSetActive)
                m_clColorScaleToUse = clNewColorScale;

            return true;
        }

        /// <summary>
        /// An existing scale keeps its stored name and object and gets its items rebuilt from the
        /// range, so references held elsewhere see the new items.
        /// </summary>
        public bool CreateOrUpdate(string csName, bool bSetActive, 
                                   double dMinValue, double dMaxValue, double dStep,
                                   System.Drawing.Color clMinColor, System.Drawing.Color clMaxColor)
        {
            CL_melbeVik_ColorScale clItem    = this.Find(csName, true);


            if (clItem != null)
            {
                clItem.Update(dMinValue, dMaxValue, dStep, clMinColor, clMaxColor);
            }
            else
            {
                clItem = new CL_melbeVik_ColorScale(csName, dMinValue, dMaxValue, dStep, clMinColor, clMaxColor);
                if (clItem == null)
                    return false;

                this.Add(clItem);
            }

            if (bSetActive)
                m_clColorScaleToUse = clItem;

            return true;
        }

        /// <summary>
        /// Merges the range into an existing scale and returns false when no scale has that name;
        /// unlike CreateOrJoin it creates nothing.
        /// </summary>
        public bool Join(string csName, bool bSetActive, 
                         double dMinValue, double dMaxValue, double dStep,
                         System.Drawing.Color clMinColor, System.Drawing.Color clMaxColor)
        {
            CL_melbeVik_ColorScale clItem    = this.Find(csName, true);

            if (clItem == null)
                return false;

            clItem.Add(dMinValue, dMaxValue, dStep, clMinColor, clMaxColor);
            return true;
        }

        /// <summary>
        /// An existing scale gets the range merged in through the range Add; otherwise a new scale
        /// is built from the range alone.
        /// </summary>
        public bool CreateOrJoin(string csName, bool bSetActive, 
                                 double dMinValue, double dMaxValue, double dStep,
                                 System.Drawing.Color clMinColor, System.Drawing.Color clMaxColor)
        {
            CL_melbeVik_ColorScale clItem    = this.Find(csName, true);


            if (clItem != null)
            {
                clItem.Add(dMinValue, dMaxValue, dStep, clMinColor, clMaxColor);
            }
            else
            {
                clItem = new CL_melbeVik_ColorScale(csName, dMinValue, dMaxValue, dStep, clMinColor, clMaxColor);
                if (clItem == null)
                    return false;

                this.Add(clItem);
            }

            if (bSetActive)
                m_clColorScaleToUse = clItem;

            return true;
        }

        /// <summary>
        /// The cached active scale is left in place even when it is the one removed;
        /// IndexOfLastUsed then reports -1 because its scan no longer finds it.
        /// </summary>
        public void RemoveAt(int nIndex)
        {
            m_alColorScales.RemoveAt(nIndex);
        }

        /// <summary>
        /// Linear scan in current-culture comparison; the first match decides.
        /// </summary>
        public bool Exists(string csName, bool bIgnoreCase)
        {
            for (int i = 0; i < m_alColorScales.Count; i++)
            {
                if (this[i].m_csName.Equals(csName, bIgnoreCase ? StringComparison.CurrentCultureIgnoreCase : StringComparison.CurrentCulture))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the first scale whose name matches, so with duplicate names the later ones are
        /// never found.
        /// </summary>
        public CL_melbeVik_ColorScale Find(string csName, bool bIgnoreCase)
        {
            for (int i = 0; i < m_alColorScales.Count; i++)
            {
                if (this[i].m_csName.Equals(csName, bIgnoreCase ? StringComparison.CurrentCultureIgnoreCase : StringComparison.CurrentCulture))
                    return this[i];
            }

            return null;
        }

        public int IndexOf(CL_melbeVik_ColorScale clScale)
        {
            return m_alColorScales.IndexOf(clScale);
        }

        
        /// <summary>
        /// Returns -1 when the active scale has no items or no band matches.
        /// </summary>
        public short GetColorIndex(double dValue)
        {
            // Goes through ColorScaleToUse, which resolves an active scale when none is cached.
            return ColorScaleToUse.GetColorIndex(dValue);
        }

        /// <summary>
        /// On a container with no scales this adds the default scale first.
        /// </summary>
        public System.Drawing.Color GetColor(double dValue)
        {
            return ColorScaleToUse.GetColor(dValue);
        }












        /// <summary>
        /// False when nothing was written: no file name, or the file could not be written.
        /// </summary>
        public bool Serialize(string csFileName)
        {
            // A null or empty name writes nothing.
            if (csFileName == null || csFileName.Length <= 0)
                return false;

            TextWriter clStreamWriter = null;

            try
            {
                // StreamWriter creates the file or overwrites an existing one.
                clStreamWriter = new StreamWriter(csFileName);

                XmlSerializer clSerializer;

                clSerializer = new XmlSerializer(this.GetType());
                // Only public read/write properties without XmlIgnore are written: the scale list
                // with names and items, and IndexOfLastUsed, the position of the active scale. File
                // names are not saved.
                clSerializer.Serialize(clStreamWriter, this);
                // FileName changes only after a successful write; FileNameLastUsed is not touched.
                m_csFileName = csFileName;
                return true;
            }
            catch (Exception clExc)
            {
                String csMsg;

                csMsg = clExc.Message;

                if (clExc.InnerException != null)
                    csMsg = clExc.InnerException.Message;
                return false;
            }
            finally
            {
                // The writer is closed on success and on failure; a failure part-way can leave a
                // partly written file.
                if (clStreamWriter != null)
                    clStreamWriter.Close();
            }
        }


        /// <summary>
        /// Returns null for an empty name, a missing file or any exception; otherwise the container
        /// always holds at least one scale.
        /// </summary>
        public static CL_melbeVik_ColorScaleContainer Deserialize(string csFilename)
        {
            if (String.IsNullOrEmpty(csFilename))
                return null;

            if (!File.Exists(csFilename))
                return null;

            try
            {
                CL_melbeVik_ColorScaleContainer clContainer;
                
                XmlSerializer clSerializer = new XmlSerializer(typeof(CL_melbeVik_ColorScaleContainer));
                // An exception while opening the file or building the serializer goes to the outer
                // catch.
                FileStream clFS = new FileStream(csFilename, FileMode.Open, FileAccess.Read);

                try
                {
                    // XmlSerializer creates the container through its parameterless constructor,
                    // so FileName on the result stays empty and must be set by the caller.
                    clContainer = ((CL_melbeVik_ColorScaleContainer)clSerializer.Deserialize(clFS));
                    clFS.Close();

                    // A file with no scales still yields a usable container with the default
                    // scale.
                    if (clContainer.Count <= 0)
                        clContainer.Add(CL_melbeVik_ColorScale.CreateDefaultColorScale());

                    // The active scale is the one at the position read from the file
                    // (IndexOfLastUsed); the first scale only when the file gave none.
                    if (clContainer.Count > 0 && clContainer.m_clColorScaleToUse == null)
                        clContainer.m_clColorScaleToUse = clContainer[0];

                    return clContainer;
                }
                catch (Exception e)
                {
                    String csMsg;

                    csMsg = e.Message;

                    if (e.InnerException != null)
                        csMsg = e.InnerException.Message;

                    // Closes the stream when reading fails after it was opened.
                    if (clFS != null)
                        clFS.Close();

                    return null;
                }
            }
            catch (Exception e)
            {
                String csMsg;

                csMsg = e.Message;

                if (e.InnerException != null)
                    csMsg = e.InnerException.Message;

                return null;
            }
        }
    }
}
