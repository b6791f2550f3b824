using System;
using System.Collections.Generic;
using System.IO;

namespace aldenor.GEO;

/// <summary>
/// Grid with a second height layer: ValueZ keeps the heights the grid was built with, Data holds
/// the current (worked) heights of the dynamic terrain model. The *_Data methods do the same as
/// the base methods, but on the Data heights. Data is indexed [R][H] like ValueZ.
/// </summary>
public class aldenorGridNetExtended : aldenorGridNet
{
    internal aldenorGridNet_ZItem[][] m_vdData;
    internal double m_dEinfallen;

    /// <summary>Kennung der .dg4x-Datei</summary>
    private const string csDg4xVersion = "DG4X V001";

    public aldenorGridNetExtended()
    {
        m_vdData = null;
        m_dEinfallen = 0.0;
    }

    public aldenorGridNet_ZItem[][] Data
    {
        get => m_vdData;
        set => m_vdData = value;
    }

    /// <summary>Einfallen (Neigung) des Rasters in gon</summary>
    public double Einfallen
    {
        get => m_dEinfallen;
        set => m_dEinfallen = value;
    }

    internal override void Initialize()
    {
        base.Initialize();
        m_vdData = null;
        m_dEinfallen = 0.0;
    }

    /// <summary>Creates the Data layer in the grid's current size, all nodes undefined.</summary>
    public void InitData()
    {
        m_vdData = new aldenorGridNet_ZItem[Count_RX][];
        for (int i = 0; i < Count_RX; i++)
        {
            m_vdData[i] = new aldenorGridNet_ZItem[Count_HY];
            for (int j = 0; j < Count_HY; j++)
                m_vdData[i][j] = new aldenorGridNet_ZItem();
        }
    }

    /// <summary>Resets every Data node; an array that is too small is rebuilt.</summary>
    public void ClearData()
    {
        if (m_vdData == null || m_vdData.Length < Count_RX)
            m_vdData = new aldenorGridNet_ZItem[Count_RX][];
        for (int i = 0; i < Count_RX; i++)
        {
            if (m_vdData[i] == null || m_vdData[i].Length < Count_HY)
                m_vdData[i] = new aldenorGridNet_ZItem[Count_HY];
            for (int j = 0; j < Count_HY; j++)
            {
                if (m_vdData[i][j] == null)
                    m_vdData[i][j] = new aldenorGridNet_ZItem();
                m_vdData[i][j].Clear();
            }
        }
    }

    /// <summary>Heights that are NaN (in ValueZ and Data) become NullValue and undefined.</summary>
    public void Update_NaN()
    {
        Update_NaN(m_vdZ);
        Update_NaN(m_vdData);
    }

    private void Update_NaN(aldenorGridNet_ZItem[][] vdItems)
    {
        if (vdItems == null) return;
        foreach (aldenorGridNet_ZItem[] vdRow in vdItems)
        {
            if (vdRow == null) continue;
            foreach (aldenorGridNet_ZItem clItem in vdRow)
            {
                if (clItem != null && double.IsNaN(clItem.Value))
                {
                    clItem.Value = m_dNullWert;
                    clItem.Defined = false;
                }
            }
        }
    }

    /// <summary>Grid node (ir, jh) with its Data height.</summary>
    private Point3D PunktKoordinaten_Data(int ir, int jh)
    {
        Point3D clPkt = PunktKoordinaten(ir, jh);
        clPkt.Z = m_vdData[ir][jh].Value;
        return clPkt;
    }

    /// <summary>
    /// Height of the Data surface at the point, in the two triangles of its cell as in
    /// Interpoliere; NaN outside the grid.
    /// </summary>
    public double Interpoliere_Data(Point3D clPunkt)
    {
        int nR = -1, nH = -1;
        double dVl = double.NaN;

        GkToRasterIndex(ref nR, ref nH, clPunkt);
        // The cell also needs the nodes nR+1 and nH+1.
        if (m_vdData == null || !Contains(nR, nH) || !Contains(nR + 1, nH + 1))
            return dVl;

        Point3D Da = PunktKoordinaten_Data(nR, nH);
        Point3D Di = PunktKoordinaten_Data(nR, nH + 1);
        Point3D Do = PunktKoordinaten_Data(nR + 1, nH);
        Point3D Dr = PunktKoordinaten_Data(nR + 1, nH + 1);
        dVl = clPunkt.InterpoliereDreieck(Dr, Di, Do);
        if (double.IsNaN(dVl))
            dVl = clPunkt.InterpoliereDreieck(Da, Di, Do);
        return dVl;
    }

    public double Interpoliere_Data(Point3D clPunkt, double dNullValue)
    {
        double dVl = Interpoliere_Data(clPunkt);
        return double.IsNaN(dVl) ? dNullValue : dVl;
    }

    /// <summary>Punkt unterhalb vom Raster (Data); off the grid false and NaN.</summary>
    public bool PunktUnterhalbVomRaster_Data(Point3D clPkt, out double dZ_Result)
    {
        dZ_Result = Interpoliere_Data(clPkt);
        if (double.IsNaN(dZ_Result))
            return false;
        return clPkt.Z < dZ_Result;
    }

    /// <summary>Punkt unterhalb vom oder auf Raster (Data)</summary>
    public bool PunktUnterhalbVomOderAufRaster_Data(Point3D clPkt, out double dZ_Result)
    {
        dZ_Result = Interpoliere_Data(clPkt);
        if (double.IsNaN(dZ_Result))
            return false;
        return clPkt.Z <= dZ_Result;
    }

    /// <summary>
    /// Like IntLineGrid, on the Data surface: the hit of segment point1-point2 closest to point1
    /// over both triangles of every cell in the index box of the end points.
    /// </summary>
    private bool IntLineGrid_Data(Point3D point1, Point3D point2, Point3D point3, bool bContinue)
    {
        bool bFound = bContinue;
        double dMinPath = bContinue ? point1.Distance3D(point3) : double.MaxValue;
        Point3D clPunkt = new Point3D();
        int nR1 = -1, nH1 = -1, nR2 = -1, nH2 = -1;

        GkToRasterIndex(ref nR1, ref nH1, point1);
        GkToRasterIndex(ref nR2, ref nH2, point2);

        int nMinR = Math.Max(Math.Min(nR1, nR2), 0);
        int nMaxR = Math.Min(Math.Max(nR1, nR2), m_lAnzR - 2);
        int nMinH = Math.Max(Math.Min(nH1, nH2), 0);
        int nMaxH = Math.Min(Math.Max(nH1, nH2), m_lAnzH - 2);

        for (int nR = nMinR; nR <= nMaxR; nR++)
        {
            for (int nH = nMinH; nH <= nMaxH; nH++)
            {
                Point3D Da = PunktKoordinaten_Data(nR, nH);
                Point3D Di = PunktKoordinaten_Data(nR, nH + 1);
                Point3D Do = PunktKoordinaten_Data(nR + 1, nH);
                Point3D Dr = PunktKoordinaten_Data(nR + 1, nH + 1);

                Point3D[][] vTriangles = { new[] { Da, Di, Do }, new[] { Dr, Di, Do } };
                foreach (Point3D[] vTr in vTriangles)
                {
                    Ebene clEbene = new Ebene(vTr[0], vTr[1], vTr[2]);
                    if (clEbene.CutLine(point1, point2, clPunkt) && clPunkt.PunktInDreieck(vTr[0], vTr[1], vTr[2]))
                    {
                        double dDist = point1.Distance3D(clPunkt);
                        if (!bFound || dDist < dMinPath)
                        {
                            point3.Set(clPunkt);
                            dMinPath = dDist;
                            bFound = true;
                        }
                    }
                }
            }
        }
        return bFound;
    }

    /// <summary>
    /// Intersection of the line from clPoint1 towards clPoint2 (bearing and slope of the two
    /// points, as in Get_IntersectionPoint) with the Data surface; the forward ray and the ray
    /// with the mirrored slope are searched, the hit nearest to clPoint1 wins.
    /// </summary>
    public bool Get_IntersectionPoint_Data(Point3D clPoint1, Point3D clPoint2, out Point3D clPoint3)
    {
        clPoint3 = new Point3D();
        if (m_vdData == null)
            return false;

        double dWklRad = Math.Atan((clPoint2.Z - clPoint1.Z) / clPoint1.Distance2D(clPoint2));
        double dRichtung = clPoint1.Richtungswinkel(clPoint2) / aldenorGeo.Rho;
        double dX = m_Pkt_or.X - m_Pkt_ul.X, dY = m_Pkt_or.Y - m_Pkt_ul.Y;
        double dLaenge = Math.Sqrt(dX * dX + dY * dY) * 5;

        Point3D clPointNew = new Point3D();
        clPointNew.X = clPoint1.X + dLaenge * Math.Sin(dRichtung);
        clPointNew.Y = clPoint1.Y + dLaenge * Math.Cos(dRichtung);
        clPointNew.Z = clPoint1.Z + dLaenge * Math.Tan(dWklRad);
        bool bOK = IntLineGrid_Data(clPoint1, clPointNew, clPoint3, false);

        clPointNew.Z = clPoint1.Z - dLaenge * Math.Tan(dWklRad);
        return IntLineGrid_Data(clPoint1, clPointNew, clPoint3, bOK);
    }

    /// <summary>
    /// Inserts a cut point wherever the trace crosses a grid line or a cell diagonal inside the
    /// grid; each cut carries the Data height as its interpolated value.
    /// </summary>
    public bool SchnittspurErweitern_Data(CL_aldenorProfilePoly clSpur, double dNotInterpoliert)
    {
        if (clSpur.Count < 2 || m_vdData == null)
            return false;

        int k = 0;
        int j = 1;
        while (j < clSpur.Count)
        {
            Point3D clP1 = clSpur[j - 1].m_clPoint, clP2 = clSpur[j].m_clPoint;
            // Grid index coordinates are an affine map of the position, so a crossing found in
            // index space has the same segment parameter in the drawing.
            Point3D clI1 = GkToRasterIndex(clP1), clI2 = GkToRasterIndex(clP2);
            List<double> vdT = new List<double>();
            AddCrossings(vdT, clI1.X, clI2.X);                          // lines R = const
            AddCrossings(vdT, clI1.Y, clI2.Y);                          // lines H = const
            AddCrossings(vdT, clI1.X + clI1.Y, clI2.X + clI2.Y);        // diagonals R + H = const
            vdT.Sort();

            double dLast = -1.0;
            foreach (double t in vdT)
            {
                if (t - dLast < 1e-9) continue;
                dLast = t;
                Point3D clCut = new Point3D(clP1.X + t * (clP2.X - clP1.X), clP1.Y + t * (clP2.Y - clP1.Y), clP1.Z + t * (clP2.Z - clP1.Z));
                double dZ = Interpoliere_Data(clCut);
                if (double.IsNaN(dZ)) continue;
                clCut.Z = dZ;
                aldenorPointCut3D clPktCut = new aldenorPointCut3D(clCut, dZ, false);
                clPktCut.m_csPunktnr = "CUT_" + (++k).ToString();
                clSpur.Insert(j, clPktCut);
                j++;
            }
            j++;
        }
        return true;
    }

    /// <summary>Parameters t in (0,1) where a value running from a to b passes a whole number.</summary>
    private static void AddCrossings(List<double> vdT, double a, double b)
    {
        if (Math.Abs(b - a) < 1e-12) return;
        double dLo = Math.Min(a, b), dHi = Math.Max(a, b);
        for (double n = Math.Floor(dLo) + 1.0; n < dHi; n += 1.0)
        {
            double t = (n - a) / (b - a);
            if (t > 1e-9 && t < 1.0 - 1e-9) vdT.Add(t);
        }
    }

    /// <summary>
    /// Original trace points get the Data height; points off the grid get dNotInterpoliert.
    /// </summary>
    public bool SchnittspurInterpolieren_Data(CL_aldenorProfilePoly clSpur, double dNotInterpoliert)
    {
        for (int i = 0; i < clSpur.Count; i++)
        {
            if (clSpur[i].m_bOrgPkt)
                clSpur[i].m_dZinterpoliert = Interpoliere_Data(clSpur[i].m_clPoint, dNotInterpoliert);
        }
        return true;
    }

    /// <summary>Writes the grid with both height layers to a binary .dg4x file.</summary>
    public bool Serialize(string csFileName)
    {
        try
        {
            using (BinaryWriter bw = new BinaryWriter(new FileStream(csFileName, FileMode.Create, FileAccess.Write)))
            {
                bw.Write(csDg4xVersion);
                foreach (Point3D clPkt in new[] { m_Pkt_ul, m_Pkt_or })
                {
                    bw.Write(clPkt.X); bw.Write(clPkt.Y); bw.Write(clPkt.Z);
                }
                bw.Write(m_dStepR); bw.Write(m_dStepH);
                bw.Write(m_lAnzR); bw.Write(m_lAnzH);
                bw.Write(m_dRichtung); bw.Write(m_dNullWert); bw.Write(m_dFaktorZ); bw.Write(m_dOffsetZ);
                bw.Write(m_bYReversed); bw.Write(m_dEinfallen); bw.Write(m_bWith_Z_Extension);
                WriteItems(bw, m_vdZ);
                WriteItems(bw, m_vdData);
            }
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    private void WriteItems(BinaryWriter bw, aldenorGridNet_ZItem[][] vdItems)
    {
        bw.Write(vdItems != null);
        if (vdItems == null) return;
        for (int i = 0; i < m_lAnzR; i++)
            for (int j = 0; j < m_lAnzH; j++)
            {
                bw.Write(vdItems[i][j].Value);
                bw.Write(vdItems[i][j].Defined);
                bw.Write(vdItems[i][j].Color);
            }
    }

    /// <summary>Reads a grid written by Serialize; null if the file is not a .dg4x grid.</summary>
    public static aldenorGridNetExtended Deserialize(string csFileName)
    {
        try
        {
            using (BinaryReader br = new BinaryReader(new FileStream(csFileName, FileMode.Open, FileAccess.Read)))
            {
                if (br.ReadString() != csDg4xVersion)
                    return null;
                aldenorGridNetExtended clGrid = new aldenorGridNetExtended();
                clGrid.m_Pkt_ul = new Point3D(br.ReadDouble(), br.ReadDouble(), br.ReadDouble());
                clGrid.m_Pkt_or = new Point3D(br.ReadDouble(), br.ReadDouble(), br.ReadDouble());
                clGrid.m_dStepR = br.ReadDouble();
                clGrid.m_dStepH = br.ReadDouble();
                clGrid.m_lAnzR = br.ReadInt32();
                clGrid.m_lAnzH = br.ReadInt32();
                double dRichtung = br.ReadDouble();
                clGrid.m_dNullWert = br.ReadDouble();
                clGrid.m_dFaktorZ = br.ReadDouble();
                clGrid.m_dOffsetZ = br.ReadDouble();
                clGrid.m_bYReversed = br.ReadBoolean();
                clGrid.Rotation = dRichtung;   // sets sine and cosine as well
                clGrid.m_dEinfallen = br.ReadDouble();
                clGrid.m_bWith_Z_Extension = br.ReadBoolean();
                clGrid.m_vdZ = clGrid.ReadItems(br);
                clGrid.m_vdData = clGrid.ReadItems(br);
                return clGrid;
            }
        }
        catch (Exception)
        {
            return null;
        }
    }

    private aldenorGridNet_ZItem[][] ReadItems(BinaryReader br)
    {
        if (!br.ReadBoolean()) return null;
        aldenorGridNet_ZItem[][] vdItems = new aldenorGridNet_ZItem[m_lAnzR][];
        for (int i = 0; i < m_lAnzR; i++)
        {
            vdItems[i] = new aldenorGridNet_ZItem[m_lAnzH];
            for (int j = 0; j < m_lAnzH; j++)
            {
                vdItems[i][j] = new aldenorGridNet_ZItem();
                vdItems[i][j].Value = br.ReadDouble();
                vdItems[i][j].Defined = br.ReadBoolean();
                vdItems[i][j].Color = br.ReadInt32();
            }
        }
        return vdItems;
    }
}
