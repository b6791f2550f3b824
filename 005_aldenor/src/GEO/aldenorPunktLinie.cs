/*
 * Holds a sequence of measurement points read from text, one point per line, and derives two axes
 * per point, m_dR and m_dH, plus their ranges and a total m_dLaenge. UpdateFromFile parses each
 * line with ScanInputLine and rewrites its values per eAldenorBWG with SetMesswertBWG. KoordToLine
 * then turns the coordinates into cumulative distance or height. The Dyn loaders read a date per
 * line with ScanInputLineDyn, and DatumToLine uses days since the first point as the axis. Each
 * load rewinds the stream and clears the list, and any line that fails to parse empties the list
 * and returns false.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace aldenor.GEO
{
    public class aldenorPunktLinie : List<aldenorMessPunkt>
    {
        /// <summary>
        /// m_dZmin/m_dZmax hold the value range found by ExtremaMesswerte. The m_dR and m_dH ranges
        /// are written by KoordToLine or DatumToLine.
        /// </summary>
        internal double m_dZmin, m_dZmax;
        internal double m_dRmin, m_dRmax;
        internal double m_dHmin, m_dHmax;
        /// <summary>
        /// The total path length, net height change or day span, depending on which axis method ran
        /// last.
        /// </summary>
        internal double m_dLaenge;

        /// <summary>
        /// Format string exposed through DateMaske; ScanInputLineDyn parses with its own literal
        /// pattern.
        /// </summary>
        internal string m_szDateMaske;

        public aldenorPunktLinie() : base()
        {
            m_dZmin = 0.0;
            m_dZmax = 0.0;
            m_dRmin = 0.0;
            m_dRmax = 0.0;
            m_dHmin = 0.0;
            m_dHmax = 0.0;
            m_dLaenge = 0.0;
            m_szDateMaske = "dd.MM.yyyy";   // defaut
        }

        /*******************************************************
          Eigenschaft       : Rmin
          Beschreibung      : Min-Wert im Gleisverlauf
          Rückgabewert Typ  : double Betrag
          Parameter         : 
          Typ               : 
        *******************************************************/
        public double Rmin
        {
            get { return m_dRmin; }
            set { m_dRmin = value; }
        }

        /*******************************************************
          Eigenschaft       : Rmax
          Beschreibung      : Max-Wert im Gleisverlauf
          Rückgabewert Typ  : double Betrag
          Parameter         : 
          Typ               : 
        *******************************************************/
        public double Rmax
        {
            get { return m_dRmax; }
            set { m_dRmax = value; }
        }

        /*******************************************************
          Eigenschaft       : Hmin
          Beschreibung      : Min-Wert im Höhenverlauf
          Rückgabewert Typ  : double Betrag
          Parameter         : 
          Typ               : 
        *******************************************************/
        public double Hmin
        {
            get { return m_dHmin; }
            set { m_dHmin = value; }
        }

        /*******************************************************
          Eigenschaft       : Hmax
          Beschreibung      : Max-Wert im Höhenverlauf
          Rückgabewert Typ  : double Betrag
          Parameter         : 
          Typ               : 
        *******************************************************/
        public double Hmax
        {
            get { return m_dHmax; }
            set { m_dHmax = value; }
        }

        /*******************************************************
          Eigenschaft       : Zmin
          Beschreibung      : 
          Rückgabewert Typ  : double Betrag
          Parameter         : 
          Typ               : 
        *******************************************************/
        public double Zmin
        {
            get { return m_dZmin; }
            set { m_dZmin = value; }
        }

        /*******************************************************
          Eigenschaft       : Zmax
          Beschreibung      : 
          Rückgabewert Typ  : double Betrag
          Parameter         : 
          Typ               : 
        *******************************************************/
        public double Zmax
        {
            get { return m_dZmax; }
            set { m_dZmax = value; }
        }

        /*******************************************************
          Eigenschaft       : Laenge
          Beschreibung      : 
          Rückgabewert Typ  : double Betrag
          Parameter         : 
          Typ               : 
        *******************************************************/
        public double Laenge
        {
            get { return m_dLaenge; }
            set { m_dLaenge = value; }
        }

        /*******************************************************
          Eigenschaft       : DateMask
          Beschreibung      : 
          Rückgabewert Typ  : string
          Parameter         : 
          Typ               : 
        *******************************************************/
        public string DateMaske
        {
            get { return m_szDateMaske; }
            set { m_szDateMaske = value; }
        }



        /*******************************************************
          Funktion          : ExtremaMesswerte
          Beschreibung      : für Punkte, die nicht 'Undefined' sind, werden 
                              die Extrema errechnet
          Rückgabewert Typ  : void
          Parameter         : 
          Typ               : 
        *******************************************************/
        public void ExtremaMesswerte(int nWelcher)
        {
            // Finds the range of the measured values of defined points: nWelcher 1 uses m_dZwert1,
            // 2 uses m_dZwert2 and 3 uses both. If there is no defined point, or nWelcher is
            // outside 1–3, both bounds stay 0. Example: defined m_dZwert1 values 3, −1 and 5 with
            // nWelcher 1 give −1 and 5.
            int a, nStart;

            m_dZmin = 0.0;
            m_dZmax = 0.0;

            if (Count == 0) // keine Elemente
                return;

            // alle Punkte durchforsten, bis Punkt definiert ist
            for (nStart = 0; nStart < Count; nStart++)
            {
                // The first defined point seeds both bounds, so the initial zeros are not mixed
                // into the range.
                if (this[nStart].m_bDefiniert == true)
                {
                    switch (nWelcher)
                    {
                        case 1: m_dZmin = m_dZmax = this[nStart].m_dZwert1; break;
                        case 2: m_dZmin = m_dZmax = this[nStart].m_dZwert2; break;
                        case 3:
                            m_dZmin = Math.Min(this[nStart].m_dZwert1, this[nStart].m_dZwert2);
                            m_dZmax = Math.Max(this[nStart].m_dZwert1, this[nStart].m_dZwert2);
                            break;

                    }   // end switch
                    break;
                }
            }

            if (nStart >= Count)  // keine Elemente
                return;

            for (a = nStart + 1; a < Count; a++)
            {
                if (this[a].m_bDefiniert == true)
                {
                    switch (nWelcher)
                    {
                        case 1:
                            m_dZmin = Math.Min(this[a].m_dZwert1, m_dZmin);
                            m_dZmax = Math.Max(this[a].m_dZwert1, m_dZmax);
                            break;
                        case 2:
                            m_dZmin = Math.Min(this[a].m_dZwert2, m_dZmin);
                            m_dZmax = Math.Max(this[a].m_dZwert2, m_dZmax);
                            break;
                        case 3:
                            m_dZmin = Math.Min(this[a].m_dZwert1, m_dZmin);
                            m_dZmin = Math.Min(this[a].m_dZwert2, m_dZmin);
                            m_dZmax = Math.Max(this[a].m_dZwert1, m_dZmax);
                            m_dZmax = Math.Max(this[a].m_dZwert2, m_dZmax);
                            break;
                        default: break;
                    }
                }
            }
        }
        /*******************************************************
          Funktion          : KoordToLine
          Beschreibung      :
          Rückgabewert Typ  : void
          Parameter         : Welche Werte der KoordPunkte werden genutzt ?
          Typ               : 
        *******************************************************/
        public void KoordToLine(bool bVertikal, bool bShowVertikalNN, int nWelcher)
        {
            // With bVertikal false, m_dR becomes the cumulative 2-D distance, m_dLaenge the total
            // and m_dH the chosen value. With bVertikal true, m_dH becomes the height along the
            // line, m_dLaenge the net height change and the chosen value goes to m_dR. Example,
            // horizontal: (0,0), (3,4), (3,10) give m_dR 0, 5, 11 and m_dLaenge 11.
            int a;
            double dDX, dDY;
            double dZval = 0.0;

            m_dLaenge = 0.0;

            if (Count == 0)
                return;

            // Längen des nichtorientierten Polygonzuges errechnen, auch m_dH in Grenzen setzen

            if (bVertikal == true)
            {
                // The first point anchors the height axis at 0, or at its own Z when
                // bShowVertikalNN is set.
                this[0].m_dH = 0.0 + (bShowVertikalNN ? this[0].m_clKoordinaten.Z : 0.0);
                m_dHmin = 0.0 + (bShowVertikalNN ? this[0].m_clKoordinaten.Z : 0.0);
                m_dHmax = 0.0 + (bShowVertikalNN ? this[0].m_clKoordinaten.Z : 0.0);
            }
            else
            {
                this[0].m_dR = 0.0;
                m_dRmin = 0.0;
                m_dRmax = 0.0;
            }

            for (a = 1; a < Count; a++)
            {
                if (bVertikal == true)      // Vertikal
                {
                    // Summing Z differences gives m_dH = Z − Z[0], plus Z[0] with bShowVertikalNN.
                    // Example: Z 100, 98, 103 give 0, −2, 3, or 100, 98, 103 with the flag;
                    // m_dLaenge is 3 in both cases and can be negative.
                    dZval = this[a].m_clKoordinaten.Z - this[a - 1].m_clKoordinaten.Z;

                    m_dLaenge += dZval;
                    this[a].m_dH = m_dLaenge + (bShowVertikalNN ? this[0].m_clKoordinaten.Z : 0.0);
                    m_dHmin = Math.Min(m_dHmin, this[a].m_dH);
                    m_dHmax = Math.Max(m_dHmax, this[a].m_dH);
                }
                else                  // // horizontal
                {
                    // Only X/Y enter the distance; Z is ignored in horizontal mode.
                    dDX = this[a].m_clKoordinaten.X - this[a - 1].m_clKoordinaten.X;
                    dDY = this[a].m_clKoordinaten.Y - this[a - 1].m_clKoordinaten.Y;

                    m_dLaenge += Math.Sqrt(dDX * dDX + dDY * dDY);
                    this[a].m_dR = m_dLaenge;
                    m_dRmin = Math.Min(m_dRmin, this[a].m_dR);
                    m_dRmax = Math.Max(m_dRmax, this[a].m_dR);
                }
            }

            // nun die Messwerte dem Punkt zuweisen
            for (a = 0; a < Count; a++)
            {
                // Undefined points take part as well, with whatever values they hold.
                switch (nWelcher)
                {
                    case 1: dZval = this[a].m_dZwert1; break;
                    case 2: dZval = this[a].m_dZwert2; break;
                }

                if (bVertikal == true)  // Vertikal
                {
                    // In vertical mode the axes swap: the measured value goes on m_dR, and the
                    // first point resets the m_dR range.
                    this[a].m_dR = dZval;
                    if (a == 0)
                    {
                        m_dRmin = this[a].m_dR;
                        m_dRmax = this[a].m_dR;
                    }
                    else
                    {
                        m_dRmin = Math.Min(m_dRmin, this[a].m_dR);
                        m_dRmax = Math.Max(m_dRmax, this[a].m_dR);
                    }
                }
                else                  // horizontal
                {
                    // In horizontal mode the value goes on m_dH, replacing the m_dH range with the
                    // value range.
                    this[a].m_dH = dZval;
                    if (a == 0)
                    {
                        m_dHmin = this[a].m_dH;
                        m_dHmax = this[a].m_dH;
                    }
                    else
                    {
                        m_dHmin = Math.Min(m_dHmin, this[a].m_dH);
                        m_dHmax = Math.Max(m_dHmax, this[a].m_dH);
                    }
                }
            }
        }


        /// <summary>
        /// m_dR becomes the days since the first point's date, which can be fractional or negative
        /// if earlier dates follow. m_dH becomes the chosen value, and m_dLaenge the days between
        /// the first and last point in list order. A point ten days after the first gets m_dR 10.
        /// nWelcher other than 1 or 2 leaves m_dH as it is.
        /// </summary>
        public void DatumToLine(int nWelcher)
        {
            m_dLaenge = 0.0;

            if (Count == 0)
                return;

            for (int a = 0; a < Count; a++)
            {
                this[a].m_dR = (this[a].m_dtDate - this[0].m_dtDate).TotalDays;
                switch (nWelcher)
                {
                    case 1: this[a].m_dH = this[a].m_dZwert1; break;
                    case 2: this[a].m_dH = this[a].m_dZwert2; break;
                }

                if (a == 0)
                {
                    m_dRmin = this[a].m_dR;
                    m_dRmax = this[a].m_dR;
                    m_dHmin = this[a].m_dH;
                    m_dHmax = this[a].m_dH;
                }
                else
                {
                    m_dRmin = Math.Min(m_dRmin, this[a].m_dR);
                    m_dRmax = Math.Max(m_dRmax, this[a].m_dR);

                    m_dHmin = Math.Min(m_dHmin, this[a].m_dH);
                    m_dHmax = Math.Max(m_dHmax, this[a].m_dH);
                }
            }

            m_dLaenge = (this[Count - 1].m_dtDate - this[0].m_dtDate).TotalDays;
        }

        /// <summary>
        /// Replaces each point's two values by the slope in percent to the next point, (next −
        /// this)·100 / Δm_dR, so m_dR must already be set. Results go into the earlier point of
        /// each pair, so the next pair still reads unchanged values, and the last point keeps its
        /// value. Example: m_dR 0 and 10 with m_dZwert1 100 and 102 give 20.
        /// </summary>
        public void GelaendeNeigung()
        {
            if (Count == 0)
                return;

            for (int a = 1; a < Count; a++)
            {
                double dX;
                int b;

                dX = this[a].m_dR - this[a - 1].m_dR;
                if (dX != 0.0)
                {
                    this[a - 1].m_dZwert1 = ((this[a].m_dZwert1 - this[a - 1].m_dZwert1) * 100.0) / dX;
                    this[a - 1].m_dZwert2 = ((this[a].m_dZwert2 - this[a - 1].m_dZwert2) * 100.0) / dX;
                }
                else
                {
                    // When two neighbours share m_dR, the earlier one copies the nearest defined
                    // point before it, which already holds a slope, or stays unchanged if there is
                    // none.
                    for (b = (a - 2); b >= 0; b--)
                    {
                        if (this[b].m_bDefiniert == true)
                        {
                            this[a - 1].m_dZwert1 = this[b].m_dZwert1;
                            this[a - 1].m_dZwert2 = this[b].m_dZwert2;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites a defined point's values for the chosen kind so that the value of interest sits
        /// in m_dZwert1, which the loaders pass to KoordToLine and DatumToLine. Kinds not listed
        /// leave the point unchanged.
        /// </summary>
        public void SetMesswertBWG(aldenorMessPunkt clAktPkt, eAldenorBWG eBwgWelcheDaten)
        {
            switch (eBwgWelcheDaten)
            {
                case eAldenorBWG.VERSCHIEBUNG_H:
                case eAldenorBWG.EPSILON_HH:
                case eAldenorBWG.KRUEMMUNG_H:
                // The four listed kinds move the second read value into the first slot.
                case eAldenorBWG.KR_RADIUS_H: clAktPkt.m_dZwert1 = clAktPkt.m_dZwert2; break;
                case eAldenorBWG.VERSCHIEBUNG_RH:   // verschiebung quer und Höhe: in Balkendiagramm muß Betrag erscheinen
                    {
                        double dX, dY;
                        dX = clAktPkt.m_dZwert1;
                        dY = clAktPkt.m_dZwert2;
                        // Combines both values into one magnitude, e.g. 3 and 4 give 5; m_dZwert2
                        // keeps its value.
                        clAktPkt.m_dZwert1 = Math.Sqrt(dX * dX + dY * dY);
                    }
                    break;  // Y gehört zur Höhe,X zur Station
                case eAldenorBWG.GELAENDE:
                case eAldenorBWG.GELAENDE_NEIGUNG:
                    // m_dZwert2 becomes Z plus one hundredth of the read value, and m_dZwert1
                    // becomes Z, e.g. Z 250 with value 40 gives 250 and 250.4. m_dZwert1 is read
                    // before it is overwritten.
                    clAktPkt.m_dZwert2 = clAktPkt.m_clKoordinaten.Z + (clAktPkt.m_dZwert1 / 100.0);
                    clAktPkt.m_dZwert1 = clAktPkt.m_clKoordinaten.Z;
                    break;
            }
        }

        /// <summary>
        /// Parses "number X Y Z [value1 [value2]]". Returns 0 if there are fewer than four tokens
        /// or a coordinate fails to parse, and a blank line gives no tokens. It returns −1 when the
        /// coordinates are read but value1 is missing or unreadable, and 1 otherwise. Fields are
        /// written as parsing proceeds, so clAktPkt can be partly filled when 0 is returned.
        /// </summary>
        internal int ScanInputLine(string szZeile, aldenorMessPunkt clAktPkt)
        {
            double val = 0.0;
            System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.InvariantCulture;

            char[] separators = { ' ', '\t', ';' };

            // RemoveEmptyEntries lets repeated or mixed separators, such as " ; ", count as one.
            string[] szParameter = szZeile.Trim().Split(separators, StringSplitOptions.RemoveEmptyEntries);

            if (szParameter == null || szParameter.Length < 4)
            {
                return (0);     // Fehler
            }

            clAktPkt.m_csPunktnr = szParameter[0];
            // Commas become dots before parsing with the invariant culture, so "12,5" and "12.5"
            // both read as 12.5.
            if (!double.TryParse(
                szParameter[1].Trim().Replace(',', '.'),
                System.Globalization.NumberStyles.Number,
                culture,
                out val)

                )
                return 0;           // Fehler

            clAktPkt.m_clKoordinaten.X = val;

            if (!double.TryParse(szParameter[2].Trim().Replace(',', '.'),
                System.Globalization.NumberStyles.Number,
                culture,
                out val))
                return 0;           // Fehler

            clAktPkt.m_clKoordinaten.Y = val;

            if (!double.TryParse(szParameter[3].Trim().Replace(',', '.'),
                System.Globalization.NumberStyles.Number,
                culture,
                out val))
                return 0;           // Fehler

            clAktPkt.m_clKoordinaten.Z = val;

            // 4 gelesen, nun die Messwerte auslesen
            if (szParameter.Length < 5)
            {
                // −1 tells the loaders the point has coordinates but no measurement.
                return (-1);   // 'undefined'
            }

            if (!double.TryParse(szParameter[4].Trim().Replace(',', '.'),
                System.Globalization.NumberStyles.Number,
                culture,
                out val))
                return (-1);

            clAktPkt.m_dZwert1 = val;

            // 5
            if (szParameter.Length < 6)
            {
                return (1);
            }

            // An unreadable value2 is stored as 0 without failing the line; tokens after it are
            // ignored.
            if (!double.TryParse(szParameter[5].Trim().Replace(',', '.'),
                System.Globalization.NumberStyles.Number,
                culture,
                out val))
                clAktPkt.m_dZwert2 = 0.0;
            else
                clAktPkt.m_dZwert2 = val;

            return 1;
        }


        /// <summary>
        /// Same rules as ScanInputLine with a date as the second field, which must match dd.MM.yyyy
        /// exactly. It needs five tokens: coordinates are tokens 2–4 and values are tokens 5–6,
        /// with the same return codes.
        /// </summary>
        internal int ScanInputLineDyn(string szZeile, aldenorMessPunkt clAktPkt)
        {
            double val = 0.0;
            System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.InvariantCulture;

            char[] separators = { ' ', '\t', ';' };

            string[] szParameter = szZeile.Trim().Split(separators, StringSplitOptions.RemoveEmptyEntries);

            if (szParameter == null || szParameter.Length < 5)
            {
                return (0);     // Fehler
            }

            clAktPkt.m_csPunktnr = szParameter[0];

            DateTime val2;

            if (!DateTime.TryParseExact(szParameter[1].Trim(), "dd.MM.yyyy", culture, System.Globalization.DateTimeStyles.None, out val2))
            {
                return 0;
            }
            clAktPkt.m_dtDate = val2;

            if (!double.TryParse(
                szParameter[2].Trim().Replace(',', '.'),
                System.Globalization.NumberStyles.Number,
                culture,
                out val)

                )
                return 0;           // Fehler

            clAktPkt.m_clKoordinaten.X = val;

            if (!double.TryParse(szParameter[3].Trim().Replace(',', '.'),
                System.Globalization.NumberStyles.Number,
                culture,
                out val))
                return 0;           // Fehler

            clAktPkt.m_clKoordinaten.Y = val;

            if (!double.TryParse(szParameter[4].Trim().Replace(',', '.'),
                System.Globalization.NumberStyles.Number,
                culture,
                out val))
                return 0;           // Fehler

            clAktPkt.m_clKoordinaten.Z = val;

            // 5 gelesen, nun die Messwerte auslesen
            if (szParameter.Length < 6)
            {
                return (-1);   // 'undefined'
            }

            if (!double.TryParse(szParameter[5].Trim().Replace(',', '.'),
                System.Globalization.NumberStyles.Number,
                culture,
                out val))
                return (-1);

            clAktPkt.m_dZwert1 = val;

            // 6
            if (szParameter.Length < 7)
            {
                return (1);
            }

            if (!double.TryParse(szParameter[6].Trim().Replace(',', '.'),
                System.Globalization.NumberStyles.Number,
                culture,
                out val))
                clAktPkt.m_dZwert2 = 0.0;
            else
                clAktPkt.m_dZwert2 = val;

            return 1;
        }

        /// <summary>
        /// Clears, then delegates; UpdateFromFile clears again itself.
        /// </summary>
        public bool CreateFromFile(StreamReader clReader, eAldenorBWG eBwgWelcheDaten, bool bVertikal, bool bShowVertikalNN)
        {
            Clear();    // aktuelle Inhalte löschen

            return UpdateFromFile(clReader, eBwgWelcheDaten, bVertikal, bShowVertikalNN);
        }

        /// <summary>
        /// Setting BaseStream.Position needs a seekable stream. DiscardBufferedData stops the
        /// reader from returning text it had buffered from the old position.
        /// </summary>
        public bool UpdateFromFile(StreamReader clReader, eAldenorBWG eBwgWelcheDaten, bool bVertikal, bool bShowVertikalNN)
        {
            clReader.BaseStream.Position = 0;   // auf Anfang
            clReader.DiscardBufferedData();

            Clear();    // aktuelle Inhalte löschen

            while (clReader.EndOfStream == false)
            {
                string szZeile;
                aldenorMessPunkt clAktPkt = new aldenorMessPunkt();
                int nParam;
                szZeile = clReader.ReadLine();

                nParam = ScanInputLine(szZeile, clAktPkt);

                // Loading is all-or-nothing: one unparsable line, including an empty one, empties
                // the list and returns false.
                if (nParam == 0) // Fehler
                {
                    Clear();
                    return false;
                }

                // Undefined points are still added, so coordinates and distances stay continuous,
                // but SetMesswertBWG is skipped for them.
                if (nParam == -1)
                    clAktPkt.m_bDefiniert = false;
                else
                    clAktPkt.m_bDefiniert = true;

                // This format carries no date, so every point gets DateTime.MinValue.
                clAktPkt.m_dtDate = DateTime.MinValue;

                if (clAktPkt.m_bDefiniert == true)
                {
                    // generalisierung nach Bemaßungsarten
                    SetMesswertBWG(clAktPkt, eBwgWelcheDaten);
                }

                Add(clAktPkt);
            }

            // damit man nun weiß, welche Werte überhaupt sinnvoll sind
            KoordToLine(bVertikal, bShowVertikalNN, 1);

            // GelaendeNeigung divides by the m_dR set by the first KoordToLine. The second call
            // then moves the new slope values onto the value axis and recomputes its range.
            if (eBwgWelcheDaten == eAldenorBWG.GELAENDE_NEIGUNG)
            {
                GelaendeNeigung();
                KoordToLine(bVertikal, bShowVertikalNN, 1);
            }

            return true;
        }


        public bool CreateFromFileDyn(StreamReader clReader, eAldenorBWG eBwgWelcheDaten)
        {
            Clear();    // aktuelle Inhalte löschen

            return UpdateFromFileDyn(clReader, eBwgWelcheDaten);
        }

        /// <summary>
        /// Same flow as UpdateFromFile, but with the date-bearing line format; the day axis from
        /// DatumToLine replaces KoordToLine.
        /// </summary>
        public bool UpdateFromFileDyn(StreamReader clReader, eAldenorBWG eBwgWelcheDaten)
        {
            clReader.BaseStream.Position = 0;   // auf Anfang
            clReader.DiscardBufferedData();

            Clear();    // aktuelle Inhalte löschen

            while (clReader.EndOfStream == false)
            {
                string szZeile;
                aldenorMessPunkt clAktPkt = new aldenorMessPunkt();
                int nParam;
                szZeile = clReader.ReadLine();

                nParam = ScanInputLineDyn(szZeile, clAktPkt);

                if (nParam == 0) // Fehler
                {
                    Clear();
                    return false;
                }

                if (nParam == -1)
                    clAktPkt.m_bDefiniert = false;
                else
                    clAktPkt.m_bDefiniert = true;

                if (clAktPkt.m_bDefiniert == true)
                {
                    // generalisierung nach Bemaßungsarten
                    SetMesswertBWG(clAktPkt, eBwgWelcheDaten);
                }

                Add(clAktPkt);
            }

            // damit man nun weiß, welche Werte überhaupt sinnvoll sind
            DatumToLine(1);

            return true;
        }

        public bool CreateFromFileDyn(StreamReader clReader, eAldenorBWG eBwgWelcheDaten, string szPunktNr)
        {
            Clear();

            return UpdateFromFileDyn(clReader, eBwgWelcheDaten, szPunktNr);
        }

        /// <summary>
        /// Loads only the first contiguous run of lines whose point number equals szPunktNr. If
        /// nothing matches, the list stays empty and true is returned.
        /// </summary>
        public bool UpdateFromFileDyn(StreamReader clReader, eAldenorBWG eBwgWelcheDaten, string szPunktNr)
        {
            clReader.BaseStream.Position = 0;   // auf Anfang
            clReader.DiscardBufferedData();

            Clear();    // aktuelle Inhalte löschen

            while (clReader.EndOfStream == false)
            {
                string szZeile;
                aldenorMessPunkt clAktPkt = new aldenorMessPunkt();
                int nParam;
                szZeile = clReader.ReadLine();

                nParam = ScanInputLineDyn(szZeile, clAktPkt);

                if (nParam == 0) // Fehler
                {
                    Clear();
                    return false;
                }

                // Lines are parsed before the number check, so a bad line before or inside the run
                // fails the load. The first differing number after the run stops reading, and
                // later lines are never parsed.
                if (clAktPkt.m_csPunktnr.CompareTo(szPunktNr) != 0)
                {
                    if (Count == 0)
                        continue;
                    else
                    {
                        break;
                    }                    
                }

                if (nParam == -1)
                    clAktPkt.m_bDefiniert = false;
                else
                    clAktPkt.m_bDefiniert = true;

                if (clAktPkt.m_bDefiniert == true)
                {
                    SetMesswertBWG(clAktPkt, eBwgWelcheDaten);
                }

                Add(clAktPkt);
            }

            // Day values are counted from the first line of the selected run.
            DatumToLine(1);

            return true;
        }


    }
}
