namespace aldenor.GEO
{
    using System;

    /// <summary>
    /// A grid of Count_RX x Count_HY x Count_Z cells anchored at the bottom-left point, turned by
    /// Rotation and tilted by Einfallen. Index r runs along the rotated east axis, h along the
    /// rotated north axis, and z upward. Changing a step width or count does not touch the data
    /// array; InitData or ClearData must be called to match it.
    /// </summary>
    public class aldenorGridNet3D
    { // Datenfelder
        internal string m_szName;
        internal Point3D m_Pkt_ul; // Koordinaten links unten
        internal Point3D m_Pkt_or; // Koordinaten rechts oben
        internal double m_dStepR; // Rasterabstand in Richtung Osten
        internal double m_dStepH; // Rasterabstand in Richtung Norden
        internal double m_dStepZ; // Rasterabstand in Hoehe
        internal int m_lAnzR; // Anzahl der Rasterelemente in richtung Osten
        internal int m_lAnzH; // Anzahl der Rasterelemente in richtung Norden
        internal int m_lAnzZ; // Anzahl der Rasterelemente in Hoehe
        internal bool m_bIsOnly2D;
        internal double m_dRichtung;
        internal double m_dEinfallen;
        internal double m_dSinus;
        internal double m_dCosinus;
        internal double m_dSinEinf;
        internal double m_dCosEinf;
        internal double m_dNullWert;
        internal double m_dFaktorZ;
        internal double m_dOffsetZ;
        internal bool m_bYReversed;

        // Datenfeld
        internal aldenorGridNet_DataItem[,,] m_daData;

        /// <summary>
        /// The default is a 100 x 100 square with 25-unit steps, which gives 4 x 4 x 1 cells and an
        /// identity rotation (sine 0, cosine 1). The data array stays null until InitData or
        /// ClearData runs.
        /// </summary>
        public aldenorGridNet3D()
        {
            m_szName = string.Empty;
            m_Pkt_ul = new Point3D();
            m_Pkt_or = new Point3D(100, 100, 0);
            m_dStepR = 25;
            m_dStepH = 25;
            m_dStepZ = 25;
            m_lAnzR = 4;
            m_lAnzH = 4;
            m_lAnzZ = 1;
            m_bIsOnly2D = false;
            m_dRichtung = 0;
            m_dEinfallen = 0;
            m_dSinus = 0;
            m_dCosinus = 1;
            m_dSinEinf = 0;
            m_dCosEinf = 1;
            m_daData = null;
            m_dNullWert = 0;
            m_dFaktorZ = 1;
            m_dOffsetZ = 0;
            m_bYReversed = false;
        }

        /// <summary>
        /// Get DataArray
        /// </summary>
        public aldenorGridNet_DataItem[,,] Data => m_daData;

        /// <summary>
        /// BottomLeft
        /// </summary>
        public Point3D Point_BottomLeft
        {
            get => m_Pkt_ul;
            set => m_Pkt_ul = value;
        }

        /// <summary>
        /// TopRight
        /// </summary>
        public Point3D Point_TopRight
        {
            get => m_Pkt_or;
            set => m_Pkt_or = value;
        }

        /// <summary>
        /// Rasterstep in Ostrichtung
        /// </summary>
        public double Step_RX
        {
            get => m_dStepR;
            set => m_dStepR = value;
        }

        /// <summary>
        /// Rasterstep in Nordrichtung
        /// </summary>
        public double Step_HY
        {
            get => m_dStepH;
            set => m_dStepH = value;
        }

        /// <summary>
        /// Rasterstep in Hoehenrichtung
        /// </summary>
        public double Step_Z
        {
            get => m_dStepZ;
            set => m_dStepZ = value;
        }

        /// <summary>
        /// Anzahl der Rasterelemente in richtung Osten
        /// </summary>
        public int Count_RX
        {
            get => m_lAnzR;
            set => m_lAnzR = value;
        }

        /// <summary>
        /// Anzahl der Rasterelemente in richtung Norden
        /// </summary>
        public int Count_HY
        {
            get => m_lAnzH;
            set => m_lAnzH = value;
        }

        /// <summary>
        /// Anzahl der Rasterelemente in Hoehe
        /// </summary>
        public int Count_Z
        {
            get => m_lAnzZ;
            set => m_lAnzZ = value;
        }

        /// <summary>
        /// IsOnly2D
        /// </summary>
        public bool IsOnly2D
        {
            get => m_bIsOnly2D;
            set => m_bIsOnly2D = value;
        }

        /// <summary>
        /// NullValue
        /// </summary>
        public double NullValue
        {
            get => m_dNullWert;
            set => m_dNullWert = value;
        }

        /// <summary>
        /// ScaleZ
        /// </summary>
        public double ScaleZ
        {
            get => m_dFaktorZ;
            set => m_dFaktorZ = value;
        }

        /// <summary>
        /// m_dOffsetZ
        /// </summary>
        public double OffsetZ
        {
            get => m_dOffsetZ;
            set => m_dOffsetZ = value;
        }

        /// <summary>
        /// Rasterrichtung umgedrht
        /// </summary>
        public bool YReversed
        {
            get => m_bYReversed;

            set
            {
                m_bYReversed = value;

                // Setting YReversed to true also sets Rotation to 0, so the cached sine and cosine
                // are recomputed together with the flag.
                if (m_bYReversed) Rotation = 0;
            }
        }

        /// <summary>
        /// Rasterdrehung
        /// </summary>
        public double Rotation
        {
            get => m_dRichtung;

            // The cached sine and cosine are updated here and in ElementeErmitteln. Every
            // coordinate conversion reads the cached values, so assigning m_dRichtung directly
            // leaves them out of date until ElementeErmitteln runs.
            set
            {
                // Drehung auf 0 wenn YReversed
                m_dRichtung = m_bYReversed ? 0 : value;

                m_dSinus = Math.Sin(TG.CLgtcTG.RADIANSG(m_dRichtung));
                m_dCosinus = Math.Cos(TG.CLgtcTG.RADIANSG(m_dRichtung));
            }
        }

        /// <summary>
        /// Rasterdrehung im Mathemedians
        /// </summary>
        public double RadMathRotation
        {
            // Converts a grid bearing in gon (clockwise from north, 400 per circle) into a
            // mathematical angle counter-clockwise from east, as 100 - bearing wrapped into
            // 0..400. For example, a bearing of 150 gives -50, which wraps to 350 gon before the
            // conversion to radians.
            get
            {
                var gon = 100 - m_dRichtung;

                if (gon < 0)
                    gon += 400;

                return TG.CLgtcTG.RADIANSG(gon);
            }
        }

        /// <summary>
        /// Rasterdrehung im Mathemedians
        /// </summary>
        public double RadMathRotation100
        {
            get
            {
                // This equals -m_dRichtung, which is the angle of the perpendicular axis. A
                // bearing of 30 gives -30, which wraps to 370 gon.
                var gon = 100 - (m_dRichtung + 100);

                if (gon < 0) gon += 400;

                return TG.CLgtcTG.RADIANSG(gon);
            }
        }

        /// <summary>
        /// Rasterneigung
        /// </summary>
        public double Einfallen
        {
            get => m_dEinfallen;

            // The cached sine and cosine of the dip are used to shorten the north step (StepH *
            // cos) and to drop the height along the tilt (StepH * sin).
            set
            {
                m_dEinfallen = value;

                m_dSinEinf = Math.Sin(TG.CLgtcTG.RADIANSG(m_dEinfallen));
                m_dCosEinf = Math.Cos(TG.CLgtcTG.RADIANSG(m_dEinfallen));
            }
        }

        /// <summary>
        /// Rasterneigung im Mathemedians
        /// </summary>
        public double RadMathEinfallen
        {
            get
            {
                var gon = 100 - m_dEinfallen;

                if (gon < 0) gon += 400;

                return TG.CLgtcTG.RADIANSG(gon);
            }
        }

        /// <summary>
        /// Definiert das Datenfeld mit vorhanden Werten
        /// </summary>
        /// 
        /// <returns>
        /// true wenn erfolgreich,
        /// false wenn nicht
        /// </returns>
        public bool InitData()
        {
            // A larger array is kept as it is. Because the check compares the upper bound with the
            // count, an array exactly one element too small on an axis is also kept, and the else
            // branch then clears it.
            if (m_daData is object)
            {
                if (m_daData.GetUpperBound(0) < Count_RX || m_daData.GetUpperBound(1) < Count_HY || m_daData.GetUpperBound(2) < Count_Z)
                {
                    m_daData = null;
                }
            }

            if (m_daData is null)
            {
                // In .NET, new never returns null, so the null checks after allocation cannot
                // trigger and this method returns true.
                m_daData = new aldenorGridNet_DataItem[Count_RX, Count_HY, Count_Z];

                if (m_daData is null)
                {
                    return false;
                }

                for (int r = 0, loopTo = Count_RX - 1; r <= loopTo; r++)
                {
                    for (int h = 0, loopTo1 = Count_HY - 1; h <= loopTo1; h++)
                    {
                        for (int z = 0, loopTo2 = Count_Z - 1; z <= loopTo2; z++)
                        {
                            m_daData[r, h, z] = new aldenorGridNet_DataItem();

                            if (m_daData[r, h, z] is null)
                            {
                                m_daData = null;
                                return false;
                            }
                        }
                    }
                }
            }
            else
            {
                ClearData();
            }

            return true;
        }

        /// <summary>
        /// Datenfeld loeschen
        /// </summary>
        public void ClearData()
        {
            // A fresh array is allocated only when the current one is missing or smaller on some
            // axis. A larger array is reused, and its cells beyond the counts are left as they
            // are.
            if (m_daData is null || m_daData.GetLength(0) < Count_RX || m_daData.GetLength(1) < Count_HY || m_daData.GetLength(2) < Count_Z)
            {
                m_daData = new aldenorGridNet_DataItem[Count_RX, Count_HY, Count_Z];
            }

            for (int r = 0, loopTo = Count_RX - 1; r <= loopTo; r++)
            {
                for (int h = 0, loopTo1 = Count_HY - 1; h <= loopTo1; h++)
                {
                    for (int z = 0, loopTo2 = Count_Z - 1; z <= loopTo2; z++)
                    {
                        if (m_daData[r, h, z] is null)
                        {
                            m_daData[r, h, z] = new aldenorGridNet_DataItem();
                        }

                        m_daData[r, h, z].Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Datenfeld loeschen
        /// </summary>
        /// 
        /// <param name="dValue">
        /// Defaultwert
        /// </param>
        public void ClearData(double dValue)
        {
            // Uses the same reuse rule as ClearData(), but each cell is reset to dValue instead of
            // to its default.
            if (m_daData is null || m_daData.GetLength(0) < Count_RX || m_daData.GetLength(1) < Count_HY || m_daData.GetLength(2) < Count_Z)
            {
                m_daData = new aldenorGridNet_DataItem[Count_RX, Count_HY, Count_Z];
            }

            for (int r = 0, loopTo = Count_RX - 1; r <= loopTo; r++)
            {
                for (int h = 0, loopTo1 = Count_HY - 1; h <= loopTo1; h++)
                {
                    for (int z = 0, loopTo2 = Count_Z - 1; z <= loopTo2; z++)
                    {
                        if (m_daData[r, h, z] is null)
                        {
                            m_daData[r, h, z] = new aldenorGridNet_DataItem();
                        }

                        m_daData[r, h, z].Clear(dValue);
                    }
                }
            }
        }

        /// <summary>
        /// Duplicate the Class
        /// </summary>
        /// 
        /// <returns>
        /// The duplicatet Class
        /// </returns>
        public aldenorGridNet3D Clone()
        {
            // The bottom-left and top-right points are copied as new Point3D objects, so the
            // clone's corners are independent of this grid's corners.
            var clResult = new aldenorGridNet3D();

            // Daten kopieren
            clResult.m_Pkt_ul = new Point3D(m_Pkt_ul);
            clResult.m_Pkt_or = new Point3D(m_Pkt_or);
            clResult.m_dStepR = m_dStepR;
            clResult.m_dStepH = m_dStepH;
            clResult.m_dStepZ = m_dStepZ;
            clResult.m_lAnzR = m_lAnzR;
            clResult.m_lAnzH = m_lAnzH;
            clResult.m_lAnzZ = m_lAnzZ;
            clResult.m_bIsOnly2D = m_bIsOnly2D;
            clResult.m_dRichtung = m_dRichtung;
            clResult.m_dEinfallen = m_dEinfallen;
            clResult.m_dSinus = m_dSinus;
            clResult.m_dCosinus = m_dCosinus;
            clResult.m_dSinEinf = m_dSinEinf;
            clResult.m_dCosEinf = m_dCosEinf;
            clResult.m_dNullWert = m_dNullWert;
            clResult.m_dFaktorZ = m_dFaktorZ;
            // m_dOffsetZ and m_szName are not copied, so the clone keeps its constructor defaults
            // for them (0 and empty).
            clResult.m_bYReversed = m_bYReversed;

            // Each aldenorGridNet_DataItem is copied as well, so changing a cell through one grid
            // leaves the other unchanged.
            if (m_daData is object)
            {
                clResult.m_daData = (aldenorGridNet_DataItem[,,])m_daData.Clone();
                for (int r = 0; r < m_daData.GetLength(0); r++)
                    for (int h = 0; h < m_daData.GetLength(1); h++)
                        for (int z = 0; z < m_daData.GetLength(2); z++)
                        {
                            var clItem = m_daData[r, h, z];
                            if (clItem is object)
                                clResult.m_daData[r, h, z] = new aldenorGridNet_DataItem { m_dWert = clItem.m_dWert, m_nCountData = clItem.m_nCountData,
                                    m_bDefined = clItem.m_bDefined, m_nFarbe = clItem.m_nFarbe, m_nFlag = clItem.m_nFlag };
                        }
            }

            return clResult;
        }

        /// <summary>
        /// BottomLeft ueber X - Y - Z definieren
        /// </summary>
        /// 
        /// <param name="dX">
        /// X - Wert
        /// </param>
        /// 
        /// <param name="dY">
        /// Y - Wert
        /// </param>
        /// 
        /// <param name="dZ">
        /// Z - Wert
        /// </param>
        public void Set_PointUL(double dX, double dY, double dZ)
        {
            // These setters write into the existing point object instead of replacing it. Any
            // caller holding the reference returned by Point_BottomLeft sees the change.
            m_Pkt_ul.X = dX;
            m_Pkt_ul.Y = dY;
            m_Pkt_ul.Z = dZ;
        }

        /// <summary>
        /// BottomLeft ueber PointXYZ-Struktur definieren
        /// </summary>
        /// 
        /// <param name="clNewPoint">
        /// BottomLeft-Kordinate
        /// </param>
        public void Set_PointUL(Point3D clNewPoint)
        {
            m_Pkt_ul.X = clNewPoint.X;
            m_Pkt_ul.Y = clNewPoint.Y;
            m_Pkt_ul.Z = clNewPoint.Z;
        }

        /// <summary>
        /// TopRight ueber X - Y - Z definieren
        /// </summary>
        /// 
        /// <param name="dX">
        /// X - Wert
        /// </param>
        /// 
        /// <param name="dY">
        /// Y - Wert
        /// </param>
        /// 
        /// <param name="dZ">
        /// Z - Wert
        /// </param>
        /// 
        public void Set_PointOR(double dX, double dY, double dZ)
        {
            // Writes into the existing top-right object in place, so references obtained from
            // Point_TopRight follow the change.
            m_Pkt_or.X = dX;
            m_Pkt_or.Y = dY;
            m_Pkt_or.Z = dZ;
        }

        /// <summary>
        /// TopRight ueber PointXYZ-Struktur definieren
        /// </summary>
        /// 
        /// <param name="clNewPoint">
        /// TopRight-Kordinate
        /// </param>
        /// 
        public void Set_PointOR(Point3D clNewPoint)
        {
            m_Pkt_or.X = clNewPoint.X;
            m_Pkt_or.Y = clNewPoint.Y;
            m_Pkt_or.Z = clNewPoint.Z;
        }

        /// <summary>
        /// Ist Index 2D im Raster
        /// </summary>
        /// 
        /// <param name="nIndR">
        /// Index Rechtswert
        /// </param>
        /// 
        /// <param name="nIndH">
        /// Index Hochwert
        /// </param>
        /// 
        /// <returns>
        /// True wenn im Raster
        /// False wenn ausserhalb
        /// </returns>
        public bool Contains(int nIndR, int nIndH)
        {
            // Only the first two axes are checked, so any z index passes.
            return nIndR >= 0 && nIndR < m_lAnzR && nIndH >= 0 && nIndH < m_lAnzH;
        }

        /// <summary>
        /// Ist Index 3D im Raster
        /// </summary>
        /// 
        /// <param name="nIndR">
        /// Index Rechtswert
        /// </param>
        /// 
        /// <param name="nIndH">
        /// Index Hochwert
        /// </param>
        /// 
        /// <param name="nIndZ">
        /// Index Hochwert
        /// </param>
        /// 
        /// <returns>
        /// True wenn im Raster
        /// False wenn ausserhalb
        /// </returns>
        public bool Contains(int nIndR, int nIndH, int nIndZ)
        {
            return nIndR >= 0 && nIndR < m_lAnzR && nIndH >= 0 && nIndH < m_lAnzH && nIndZ >= 0 && nIndZ < m_lAnzZ;
        }

        /// <summary>
        /// Gauss-Krueger Kordinate ueber den Rasterindex ermitteln
        /// </summary>
        /// 
        /// <param name="Punkt">
        /// Gauss-Krueger Kordinate
        /// </param>
        /// 
        /// <param name="dr">
        /// Rechts Rasterindex (reelzahlig)
        /// </param>
        /// 
        /// <param name="dh">
        /// Hoch Rasterindex (reelzahlig)
        /// </param>
        /// 
        /// <param name="dz">
        /// Hoch Rasterindex (reelzahlig)
        /// </param>
        public void PunktKoordinaten(Point3D Punkt, double dr, double dh, double dz)
        {
            // The tilt shortens the map projection of a north step to StepH * cos(dip). For
            // example, a step of 25 at a dip of 100 gon would project to 0.
            double dShortStepH = m_dStepH * m_dCosEinf;

            // Moving along r shifts by StepR rotated by the bearing. Moving along h shifts by the
            // shortened north step, rotated the same way.
            Punkt.X = m_Pkt_ul.X + m_dStepR * dr * m_dCosinus + dShortStepH * dh * m_dSinus;
            Punkt.Y = m_Pkt_ul.Y - m_dStepR * dr * m_dSinus + dShortStepH * dh * m_dCosinus;
            // Height falls by StepH * sin(dip) for each h step along the tilt, and rises by StepZ
            // for each z step.
            Punkt.Z = m_Pkt_ul.Z - dh * m_dStepH * m_dSinEinf + dz * m_dStepZ;
        }

        /// <summary>
        /// Gauss-Krueger Kordinate ueber den Rasterindex ermitteln
        /// </summary>
        /// 
        /// <param name="Punkt">
        /// Gauss-Krueger Kordinate
        /// </param>
        /// 
        /// <param name="ir">
        /// Rechts Rasterindex
        /// </param>
        /// 
        /// <param name="ih">
        /// Hoch Rasterindex
        /// </param>
        /// 
        /// <param name="iz">
        /// Hoehe Rasterindex
        /// </param>
        public void PunktKoordinaten(Point3D Punkt, int ir, int ih, int iz)
        {
            // Same formula as the real-valued overload, applied to integer corner indices.
            double dShortStepH = m_dStepH * m_dCosEinf;

            Punkt.X = m_Pkt_ul.X + m_dStepR * ir * m_dCosinus + dShortStepH * ih * m_dSinus;
            Punkt.Y = m_Pkt_ul.Y - m_dStepR * ir * m_dSinus + dShortStepH * ih * m_dCosinus;
            Punkt.Z = m_Pkt_ul.Z - ih * m_dStepH * m_dSinEinf + iz * m_dStepZ;
        }

        /// <summary>
        /// Gauss-Krueger Kordinate ueber den Rasterindex ermitteln
        /// </summary>
        /// 
        /// <param name="ir">
        /// Rechts Rasterindex
        /// </param>
        /// 
        /// <param name="ih">
        /// Hoch Rasterindex
        /// </param>
        /// 
        /// <param name="iz">
        /// Hoehe Rasterindex
        /// </param>
        /// 
        /// <returns>
        /// Gauss-Krueger Kordinate
        /// </returns>
        public Point3D PunktKoordinaten(int ir, int ih, int iz)
        {
            var Point = new Point3D();
            PunktKoordinaten(Point, ir, ih, iz);
            return Point;
        }

        /// <summary>
        /// Gauss-Krueger Kordinate vom Trafopunkt im Element bestimmen
        /// </summary>
        /// 
        /// <param name="Punkt">
        /// Mittelpunkt (Gauß-Krüger) - Ausgabe
        /// </param>
        /// 
        /// <param name="ir">
        /// Index Rechtswert
        /// </param>
        /// 
        /// <param name="jh">
        /// Index Rechtswert
        /// </param>
        /// 
        /// <param name="nz">
        /// Index Hoehenwert
        /// </param>
        public void MidPoint(Point3D Punkt, int ir, int jh, int nz)
        {
            // Adding 0.5 to each index gives the centre of the cell, not its lower-left corner.
            // For example, cell (0,0,0) with a step of 25 and no rotation or tilt lies at the
            // corner plus (12.5, 12.5, 12.5).
            double dr = ir + 0.5;
            double dh = jh + 0.5;
            double dz = nz + 0.5;

            PunktKoordinaten(Punkt, dr, dh, dz);
        }

        /// <summary>
        /// Umrechnung Gauss-Krueger zu Raster
        /// </summary>
        /// 
        /// <param name="PktRas">
        /// Rasterkordinate (Ausgabe)
        /// </param>
        /// 
        /// <param name="PktGk">
        /// Gauss-Krueger Kordinate
        /// </param>
        public void GkToRaster(Point3D PktRas, Point3D PktGk)
        {
            // Only X and Y are shifted relative to the bottom-left point. Z is passed through
            // unchanged and is not rotated.
            var PktDif = new Point3D(PktGk.X - m_Pkt_ul.X, PktGk.Y - m_Pkt_ul.Y, PktGk.Z);

            // This is the inverse of the rotation used in PunktKoordinaten. With a bearing of 0,
            // the result is simply the offset from the bottom-left point.
            PktRas.X = PktDif.X * m_dCosinus - PktDif.Y * m_dSinus;
            PktRas.Y = PktDif.X * m_dSinus + PktDif.Y * m_dCosinus;
            PktRas.Z = PktGk.Z;
        }

        /// <summary>
        /// Umrechnung Gauss-Krueger zu Raster
        /// </summary>
        /// 
        /// <param name="PktGk">
        /// Gauss-Krueger Kordinate
        /// </param>
        /// 
        /// <returns>
        /// Rasterkordinate
        /// </returns>
        public Point3D GkToRaster(Point3D PktGk)
        {
            var Point = new Point3D();
            GkToRaster(Point, PktGk);
            return Point;
        }

        /// <summary>
        /// Umrechnung Rasterkordinate im Raster 
        /// </summary>
        /// 
        /// <param name="IdxRas">
        /// Rasterindelement (Ausgabe)
        /// </param>
        /// 
        /// <param name="PktGk">
        /// Rasterkordinate
        /// </param>
        public void GkToRasterIndex(Point3D IdxRas, Point3D PktGk)
        {
            // The bottom-left point always maps to (0, 0, its own Z), so only the Z difference
            // matters here.
            Point3D pktOldR = GkToRaster(m_Pkt_ul); // alterRechtswert  PktR
            Point3D pktNewR = GkToRaster(PktGk);    // neuerRechtswert PktR
            double dShortStepH = m_dStepH * m_dCosEinf;

            IdxRas.X = (pktNewR.X - pktOldR.X) / m_dStepR;
            IdxRas.Y = (pktNewR.Y - pktOldR.Y) / dShortStepH;
            // Adds back the height lost along the tilt before dividing by StepZ, which reverses
            // the Z formula of PunktKoordinaten.
            IdxRas.Z = ((pktNewR.Z - pktOldR.Z) + (IdxRas.Y * m_dStepH * m_dSinEinf)) / m_dStepZ;
        }

        /// <summary>
        /// Umrechnung Rasterkordinate im Raster 
        /// </summary>
        /// 
        /// <param name="PktGk">
        /// Rasterkordinate
        /// </param>
        /// 
        /// <returns>
        /// Rasterkordinate
        /// </returns>
        public Point3D GkToRasterIndex(Point3D PktGk)
        {
            var Point = new Point3D();
            GkToRasterIndex(Point, PktGk);
            return Point;
        }

        /// <summary>
        /// Umrechnung Rasterkordinate im Raster 
        /// </summary>
        /// 
        /// <param name="nIndX">
        /// X-Index des Rasterelements
        /// </param>
        /// 
        /// <param name="nIndY">
        /// Y-Index des Rasterlements
        /// /// </param>
        /// 
        /// <param name="nIndZ">
        /// Hoehenindex des Rasterlements
        /// </param>
        /// 
        /// <param name="PktGk">
        /// Rasterkordinate
        /// Ausgabe
        /// </param>
        public void GkToRasterIndex(ref int nIndX, ref int nIndY, ref int nIndZ, Point3D PktGk)
        {
            var pktOldR = GkToRaster(m_Pkt_ul); // alterRechtswert  PktR
            var pktNewR = GkToRaster(PktGk); // neuerRechtswert PktR

            double dShortStepH = m_dStepH * m_dCosEinf;
            double dyi = (pktNewR.Y - pktOldR.Y) / dShortStepH;

            // A tolerance of 0.0001 of a step is added before rounding down, so a point
            // exactly on a cell border that rounds to 3.99999 still yields index 4. Negative
            // offsets round down, so points just outside the low edge give index -1; use
            // Contains to reject them.
            nIndX = (int)Math.Floor((pktNewR.X - pktOldR.X + m_dStepR * 0.0001) / m_dStepR);
            // The tolerance here uses the unshortened StepH while the divisor is the shortened
            // step, so with a dip the tolerance is slightly larger than 0.0001 of a step.
            nIndY = (int)Math.Floor((pktNewR.Y - pktOldR.Y + m_dStepH * 0.0001) / dShortStepH);
            nIndZ = (int)Math.Floor((pktNewR.Z - pktOldR.Z + dyi * m_dStepH * m_dSinEinf + m_dStepZ * 0.0001) / m_dStepZ);
        }

        /// <summary>
        /// Rasterelemente nach Lage Eck- und Kantenpunkten + Raserweite bestimmen
        /// </summary>        
        public void ElementeErmitteln(bool bDoAnzZ)
        {
            // The sine and cosine are recomputed first, because GkToRaster and PunktKoordinaten
            // below depend on them.
            m_dSinus = Math.Sin(TG.CLgtcTG.RADIANSG(m_dRichtung));
            m_dCosinus = Math.Cos(TG.CLgtcTG.RADIANSG(m_dRichtung));
            m_dSinEinf = Math.Sin(TG.CLgtcTG.RADIANSG(m_dEinfallen));
            m_dCosEinf = Math.Cos(TG.CLgtcTG.RADIANSG(m_dEinfallen));

            // richtigen Rasterpunkt ermitteln            
            double dAbstand;
            // The corners are compared in grid axes, so a rotated grid is sized along its own axes
            // and not along map east and north.
            var m_Pkt_ulR = GkToRaster(m_Pkt_ul);
            var m_Pkt_orR = GkToRaster(m_Pkt_or);

            // The corners are swapped if they were entered in the wrong order, so the counts are
            // based on a positive extent.
            if (m_Pkt_ulR.X > m_Pkt_orR.X)
            {
                var doch_nicht_so = m_Pkt_ulR.X;
                m_Pkt_ulR.X = m_Pkt_orR.X;
                m_Pkt_orR.X = doch_nicht_so;
            }

            if (m_Pkt_ulR.Y > m_Pkt_orR.Y)
            {
                var doch_nicht_so = m_Pkt_ulR.Y;
                m_Pkt_ulR.Y = m_Pkt_orR.Y;
                m_Pkt_orR.Y = doch_nicht_so;
            }

            // Anzahl Elemente nach Abstandsberechnung ermitteln
            // Rechts-Elemente
            dAbstand = Math.Abs(m_Pkt_ulR.X - m_Pkt_orR.X);
            // Counts are rounded to the nearest whole number, with halves rounded up. For example,
            // an extent of 110 with a step of 25 gives 4.4, which rounds to 4 cells.
            m_lAnzR = (int)Math.Round(dAbstand / m_dStepR, 0, MidpointRounding.AwayFromZero);

            // Hoch-Elemente
            dAbstand = Math.Abs(m_Pkt_ulR.Y - m_Pkt_orR.Y);
            // Uses the projected north step, so for the same map extent a dipping grid gets more h
            // cells.
            m_lAnzH = (int)Math.Round(dAbstand / (m_dStepH * m_dCosEinf), 0, MidpointRounding.AwayFromZero);

            // Hoehen-Elemente
            if (bDoAnzZ)
            {
                // The height extent is measured from the tilted top of the grid at (AnzR, AnzH, 0)
                // up to the top-right height. A result of 0 is raised to 1, so at least one layer
                // always remains.
                dAbstand = Math.Abs(PunktKoordinaten(m_lAnzR, m_lAnzH, 0).Z - m_Pkt_orR.Z);
                m_lAnzZ = (int)Math.Round(dAbstand / m_dStepZ, 0, MidpointRounding.AwayFromZero);
                if (m_lAnzZ == 0) m_lAnzZ = 1;
            }

            // TopRight definieren
            PunktKoordinaten(m_Pkt_or, m_lAnzR, m_lAnzH, m_lAnzZ);
        }

        /// <summary>
        /// Punkt oben rechts errechnen
        /// </summary>
        public void DefinePointTopRight()
        {
            // Punkt oben rechts errechnen
            PunktKoordinaten(m_Pkt_or, m_lAnzR, m_lAnzH, m_lAnzZ);
        }

        /// <summary>
        /// Richtung im Raster ermitteln
        /// </summary>
        public void GetRichtung(Point3D PktFrom, Point3D PktTo)
        {
            double dDifW = PktTo.X - PktFrom.X;
            double dDifH = PktTo.Y - PktFrom.Y;

            m_dRichtung = aldenorGeo.Richtungswinkel(dDifW, dDifH);
            m_dSinus = Math.Sin(TG.CLgtcTG.RADIANSG(m_dRichtung));
            m_dCosinus = Math.Cos(TG.CLgtcTG.RADIANSG(m_dRichtung));
        }

        /// <summary>
        /// Verdichten des Rasters
        /// </summary>
        /// 
        /// <param name="dStepR">
        /// Rasterstep in Ostrichtung
        /// </param>
        /// 
        /// <param name="dStepH">
        /// Rasterstep in Nordrichtung
        /// </param>
        /// 
        /// <param name="dStepZ">
        /// Rasterstep in Hoehenrichtung
        /// </param>
        /// 
        public void VerdichtenStep(double dStepR, double dStepH, double dStepZ)
        {
            // definieren des Ziel-Rasters
            m_dStepR = dStepR;
            m_dStepH = dStepH;
            m_dStepZ = dStepZ;
            // Changing the steps resizes the counts and moves the top-right point, but the data
            // array keeps its old shape until InitData or ClearData runs.
            ElementeErmitteln(true);
        }

        /// <summary>
        /// Turns accumulated sums into averages by dividing by the cell count. Cells with 0 or 1
        /// entries are left unchanged, which also avoids dividing by zero. Running this twice
        /// divides again. It requires the data array to be allocated with at least the current
        /// counts.
        /// </summary>
        public void DataToMidVal()
        {
            for (int r = 0, loopTo = Count_RX - 1; r <= loopTo; r++)
            {
                for (int h = 0, loopTo1 = Count_HY - 1; h <= loopTo1; h++)
                {
                    for (int z = 0, loopTo2 = Count_Z - 1; z <= loopTo2; z++)
                    {
                        if (m_daData[r, h, z].m_nCountData > 1)
                            m_daData[r, h, z].m_dWert /= m_daData[r, h, z].m_nCountData;
                    }
                }
            }
        }

    }
}
