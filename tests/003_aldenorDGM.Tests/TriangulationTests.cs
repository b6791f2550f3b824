/*
 * Checks triangulation results by geometry instead of by stored triangle lists. Helpers turn a
 * model into corner-coordinate triangles, point-index edge sets and corner sets. They then assert
 * that triangles are not degenerate, do not overlap, add up to the expected area, satisfy the
 * empty-circumcircle rule, and contain each boundary and breakline segment as an edge. All points
 * are shifted by large X0/Y0 offsets and given heights from a bilinear surface. The tests cover
 * point lists, polylines, .koo/.rnd/.brk files, .dg1 round trips, border setting, inserting points
 * and models, holes, breakline snapping and grid triangulation. Each instance has its own
 * temporary folder.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using aldenor.DGM;
using aldenor.GEO;
using Xunit;

namespace aldenorDGM.Tests
{
    // Triangulation (Akima) through the entry points 001/004/008 use.
    public class TriangulationTests : IDisposable
    {
        /// <summary>
        /// Local test coordinates are added to these offsets, and checks that need local values
        /// subtract them again.
        /// </summary>
        private const double X0 = 4512000.0, Y0 = 5412000.0;   // Gauss-Krueger-like coordinates
        private readonly string m_csDir = Path.Combine(Path.GetTempPath(), "dgmtri_" + Guid.NewGuid().ToString("N"));

        public TriangulationTests() { Directory.CreateDirectory(m_csDir); }
        public void Dispose() { Directory.Delete(m_csDir, true); }

        /// <summary>
        /// Height is 100 + 0.02xy - 0.1y in local coordinates, so P(10,10) = 100 + 2 - 1 = 101. The
        /// surface is not a plane, so interpolation checks compare against weighted corner heights
        /// instead of a formula.
        /// </summary>
        private static Point3D P(double x, double y) => new Point3D(X0 + x, Y0 + y, 100.0 + 0.02 * x * y - 0.1 * y);
        private static aldenorPointAttr Pa(string nr, double x, double y) => new aldenorPointAttr(P(x, y)) { m_csPunktnr = nr };
        /// <summary>
        /// Point number 1000 + 100x + y is unique for grid indices 0..10. For example, Nr(5,10) =
        /// "1510".
        /// </summary>
        private static string Nr(int x, int y) => (1000 + 100 * x + y).ToString();
        /// <summary>
        /// Twice the signed area of a-b-c: positive when c lies left of a-&gt;b, zero when the
        /// three are collinear.
        /// </summary>
        private static double Kreuz(Point3D a, Point3D b, Point3D c) => (b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X);

        /// <summary>
        /// Fan triangles from p[0] add up to the signed shoelace area for any simple polygon in
        /// vertex order. Math.Abs makes the orientation irrelevant.
        /// </summary>
        private static double Flaeche(IList<Point3D> p)
        {
            double s = 0;
            for (int i = 1; i < p.Count - 1; i++) s += Kreuz(p[0], p[i], p[i + 1]);
            return Math.Abs(s) / 2;
        }

        /// <summary>
        /// Entries whose first corner index is negative are skipped, so only those with valid
        /// indices are returned as coordinate triples.
        /// </summary>
        private static List<Point3D[]> Dreiecke(CL_melbeVik d)
        {
            var l = new List<Point3D[]>();
            for (int i = 0; i < d.Dreiecke.Count; i++)
            {
                var t = d.Dreiecke[i];
                if (t.m_lIndPkt1 >= 0) l.Add(new[] { d.Punkte[t.m_lIndPkt1].Koordinaten, d.Punkte[t.m_lIndPkt2].Koordinaten, d.Punkte[t.m_lIndPkt3].Koordinaten });
            }
            return l;
        }

        // the model as a set of triangles given by their (sorted) corner coordinates
        private static List<string> Satz(CL_melbeVik d) =>
            Dreiecke(d).Select(t => string.Join("|", t.Select(p => string.Format(CultureInfo.InvariantCulture, "{0:F6};{1:F6};{2:F6}", p.X, p.Y, p.Z)).OrderBy(s => s, StringComparer.Ordinal)))
                       .OrderBy(s => s, StringComparer.Ordinal).ToList();

        private static HashSet<(double, double)> Ecken(CL_melbeVik d) => new HashSet<(double, double)>(Dreiecke(d).SelectMany(t => t).Select(p => (p.X, p.Y)));

        /// <summary>
        /// Edges are stored as (smaller, larger) point indices, so a-b and b-a count as one edge.
        /// </summary>
        private static HashSet<(int, int)> Kanten(CL_melbeVik d)
        {
            var k = new HashSet<(int, int)>();
            for (int i = 0; i < d.Dreiecke.Count; i++)
            {
                var t = d.Dreiecke[i];
                int[] c = { t.m_lIndPkt1, t.m_lIndPkt2, t.m_lIndPkt3 };
                for (int j = 0; j < 3; j++) k.Add((Math.Min(c[j], c[(j + 1) % 3]), Math.Max(c[j], c[(j + 1) % 3])));
            }
            return k;
        }

        // every segment of every polygon is a triangle edge
        private static void PruefePolygonKanten(CL_melbeVik d, CL_melbeVik_POLYGON poly)
        {
            var k = Kanten(d);
            for (int i = 0; i < poly.Count - 1; i++)
                Assert.Contains((Math.Min(poly[i], poly[i + 1]), Math.Max(poly[i], poly[i + 1])), k);
        }

        // triangles not degenerate, no two overlapping, together as large as the area they must cover
        private static void PruefeNetz(CL_melbeVik d, double dSoll)
        {
            var tr = Dreiecke(d);
            Assert.All(tr, t => Assert.True(Math.Abs(Kreuz(t[0], t[1], t[2])) > 1e-6));
            Assert.Equal(dSoll, tr.Sum(t => Math.Abs(Kreuz(t[0], t[1], t[2]))) / 2, 4);
            for (int i = 0; i < tr.Count; i++)
                for (int j = i + 1; j < tr.Count; j++)
                    Assert.False(Ueberlappen(tr[i], tr[j]), "Dreiecke " + i + "/" + j + " ueberlappen");
        }

        /// <summary>
        /// Two triangles overlap when an edge of one properly crosses an edge of the other, or when
        /// one centroid lies strictly inside the other. The second check catches identical and
        /// nested triangles, which have no crossing edges. Shared edges and corners do not count.
        /// </summary>
        private static bool Ueberlappen(Point3D[] t, Point3D[] u)
        {
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    if (Trennt(t[i], t[(i + 1) % 3], u[j], u[(j + 1) % 3]) && Trennt(u[j], u[(j + 1) % 3], t[i], t[(i + 1) % 3])) return true;
            return Innen(t, u) || Innen(u, t);
        }

        /// <summary>
        /// True only if c and d lie strictly on opposite sides of line a-b by more than 1e-6. A
        /// point touching the line never counts.
        /// </summary>
        private static bool Trennt(Point3D a, Point3D b, Point3D c, Point3D d)
        {
            double s1 = Kreuz(a, b, c), s2 = Kreuz(a, b, d);
            return (s1 > 1e-6 && s2 < -1e-6) || (s1 < -1e-6 && s2 > 1e-6);
        }

        // centroid of t strictly inside u
        private static bool Innen(Point3D[] t, Point3D[] u)
        {
            var c = new Point3D((t[0].X + t[1].X + t[2].X) / 3, (t[0].Y + t[1].Y + t[2].Y) / 3, 0);
            double s1 = Kreuz(u[0], u[1], c), s2 = Kreuz(u[1], u[2], c), s3 = Kreuz(u[2], u[0], c);
            return (s1 > 1e-6 && s2 > 1e-6 && s3 > 1e-6) || (s1 < -1e-6 && s2 < -1e-6 && s3 < -1e-6);
        }

        // no corner lies inside the circumcircle of the triangle on the other side of an edge
        private static void PruefeDelaunay(CL_melbeVik d)
        {
            var gegen = new Dictionary<(int, int), List<int>>();
            for (int i = 0; i < d.Dreiecke.Count; i++)
            {
                var t = d.Dreiecke[i];
                int[] c = { t.m_lIndPkt1, t.m_lIndPkt2, t.m_lIndPkt3 };
                for (int j = 0; j < 3; j++)
                {
                    var key = (Math.Min(c[j], c[(j + 1) % 3]), Math.Max(c[j], c[(j + 1) % 3]));
                    if (!gegen.TryGetValue(key, out var l)) gegen[key] = l = new List<int>();
                    l.Add(c[(j + 2) % 3]);
                }
            }
            foreach (var kv in gegen.Where(kv => kv.Value.Count == 2))
            {
                Point3D a = d.Punkte[kv.Key.Item1].Koordinaten, b = d.Punkte[kv.Key.Item2].Koordinaten;
                Point3D c = d.Punkte[kv.Value[0]].Koordinaten, p = d.Punkte[kv.Value[1]].Koordinaten;
                // Coordinates are taken relative to a so the squares stay small despite the
                // million-sized offsets. u is the circumcentre of a, b, c relative to a, and the
                // squared radius is ux^2 + uy^2. For a=(0,0), b=(10,0), c=(0,10): dd=200, u=(5,5),
                // r^2=50. p=(10,10) gives exactly 50, and the relative 1e-9 margin lets such
                // cocircular grid corners pass.
                double bx = b.X - a.X, by = b.Y - a.Y, cx = c.X - a.X, cy = c.Y - a.Y, px = p.X - a.X, py = p.Y - a.Y;
                double dd = 2 * (bx * cy - by * cx);
                double ux = (cy * (bx * bx + by * by) - by * (cx * cx + cy * cy)) / dd;
                double uy = (bx * (cx * cx + cy * cy) - cx * (bx * bx + by * by)) / dd;
                Assert.False((px - ux) * (px - ux) + (py - uy) * (py - uy) < (ux * ux + uy * uy) * (1 - 1e-9),
                             "Kante " + d.Punkte[kv.Key.Item1].PunktNr + "-" + d.Punkte[kv.Key.Item2].PunktNr + " verletzt Umkreis");
            }
        }

        /// <summary>
        /// The path names the .koo, and LoadKomplett finds the saved model files by that name.
        /// </summary>
        private static CL_melbeVik Laden(string csKoo)
        {
            var d = new CL_melbeVik();
            Assert.True(d.LoadKomplett(csKoo, false));
            return d;
        }

        // L-shaped area on a 10 m grid: boundary (0,0)-(100,0)-(100,100)-(50,100)-(50,50)-(0,50), two
        // breaklines that cut across the grid cells
        private static List<aldenorPointAttr> LPunkte()
        {
            var l = new List<aldenorPointAttr>();
            for (int x = 0; x <= 10; x++)
                for (int y = 0; y <= 10; y++)
                    if (x >= 5 || y <= 5) l.Add(Pa(Nr(x, y), 10 * x, 10 * y));
            return l;
        }
        private static readonly List<string> LRand = new List<string> { Nr(0, 0), Nr(10, 0), Nr(10, 10), Nr(5, 10), Nr(5, 5), Nr(0, 5) };
        /// <summary>
        /// The "*" separates two breaklines: (10,10)-(40,30)-(80,40)-(90,80) and (60,60)-(70,90).
        /// </summary>
        private static readonly List<string> LBrk = new List<string> { Nr(1, 1), Nr(4, 3), Nr(8, 4), Nr(9, 8), "*", Nr(6, 6), Nr(7, 9) };

        [Fact]
        public void Punktwolke_ergibt_Delaunay_Netz_der_konvexen_Huelle_mit_Ebenenhoehen()
        {
            var rnd = new Random(7);
            var pkte = new List<aldenorPointAttr>();
            // The 6 x 6 grid covers 0..50 in 10 m steps, so its 20 perimeter points span the hull
            // square of area 2500. The random points lie inside it, and the fixed seed makes the
            // run repeatable.
            for (int i = 0; i < 36; i++) pkte.Add(Pa("G" + i, (i % 6) * 10, (i / 6) * 10));   // grid: collinear and cocircular points
            for (int i = 0; i < 60; i++) pkte.Add(Pa("R" + i, rnd.NextDouble() * 50, rnd.NextDouble() * 50));

            var dgm = new CL_melbeVik();
            Assert.True(dgm.DoTriangulationVektor(pkte, null, null, null, false));

            PruefeNetz(dgm, 2500.0);
            PruefeDelaunay(dgm);
            var ecken = Ecken(dgm);
            Assert.All(pkte, p => Assert.Contains((p.m_clPoint.X, p.m_clPoint.Y), ecken));
            // A triangulation of n points with h on the hull, all used as corners, has 2n - h - 2
            // triangles. Here that is 2*96 - 20 - 2 = 170.
            Assert.Equal(2 * pkte.Count - 20 - 2, dgm.Dreiecke.Count);   // 20 points on the hull

            int nIdx = -1;
            foreach (var t in Dreiecke(dgm))
            {
                // Weights 0.2, 0.3 and 0.5 add up to 1 and place q strictly inside t. Linear
                // interpolation must then return the same mix of corner heights.
                var q = new Point3D(0.2 * t[0].X + 0.3 * t[1].X + 0.5 * t[2].X, 0.2 * t[0].Y + 0.3 * t[1].Y + 0.5 * t[2].Y, 0);
                Assert.True(dgm.InterpolPktHoehe(q, ref nIdx));
                Assert.Equal(0.2 * t[0].Z + 0.3 * t[1].Z + 0.5 * t[2].Z, q.Z, 6);
            }
        }

        [Fact]
        public void Rand_und_Bruchkanten_aus_Listen_wie_aus_Dateien_und_nach_Speichern_Laden()
        {
            var pkte = LPunkte();
            var dgmV = new CL_melbeVik();
            Assert.True(dgmV.DoTriangulationVektor(pkte, LBrk, LRand, null, false));

            PruefeNetz(dgmV, 7500.0);
            // Centroids are taken back to local coordinates. The notch is x < 50 together with y >
            // 50, where no triangle may lie.
            Assert.All(Dreiecke(dgmV), t =>
            {
                double cx = (t[0].X + t[1].X + t[2].X) / 3 - X0, cy = (t[0].Y + t[1].Y + t[2].Y) / 3 - Y0;
                Assert.True(cy < 50 || cx > 50);   // not in the notch of the L
            });
            Assert.All(pkte, p => Assert.Contains((p.m_clPoint.X, p.m_clPoint.Y), Ecken(dgmV)));
            PruefePolygonKanten(dgmV, dgmV.Rand);
            Assert.Equal(dgmV.Rand[0], dgmV.Rand[dgmV.Rand.Count - 1]);
            Assert.Equal(2, dgmV.Bruchkanten.Count);
            for (int i = 0; i < 2; i++) PruefePolygonKanten(dgmV, dgmV.Bruchkanten[i]);
            Assert.True(dgmV.Bruchkanten[0].Count > 4);   // the breakline was split where it crosses the grid

            // the same data as .koo/.rnd/.brk files through LoadAndPrepareData (001 DGMWrapper)
            string csKoo = Path.Combine(m_csDir, "l.koo");
            // The "R" format writes doubles that read back bit-identical, so the file-built model
            // can match the list-built one to 6 decimals in Satz.
            File.WriteAllLines(csKoo, pkte.Select(p => string.Format(CultureInfo.InvariantCulture, "{0} {1:R} {2:R} {3:R}", p.m_csPunktnr, p.m_clPoint.X, p.m_clPoint.Y, p.m_clPoint.Z)));
            File.WriteAllLines(Path.ChangeExtension(csKoo, ".rnd"), LRand);
            File.WriteAllLines(Path.ChangeExtension(csKoo, ".brk"), LBrk);
            var dgmF = new CL_melbeVik { FileName_Pkt = csKoo };
            dgmF.ExistRndBrkFiles();
            Assert.True(dgmF.LoadAndPrepareData());
            Assert.True(dgmF.DoTriangulation(false));
            Assert.Equal(Satz(dgmF), Satz(dgmV));

            // .dg1 round trip
            dgmV.FileName_Pkt = Path.Combine(m_csDir, "v.koo");
            Assert.Equal(DGM_Result.OK, dgmV.SaveDgmToFile());
            var dgmL = Laden(dgmV.FileName_Pkt);
            Assert.Equal(Satz(dgmV), Satz(dgmL));
            Assert.Equal(Enumerable.Range(0, dgmV.Punkte.Count).Select(i => dgmV.Punkte[i].PunktNr), Enumerable.Range(0, dgmL.Punkte.Count).Select(i => dgmL.Punkte[i].PunktNr));
            Assert.Equal(Enumerable.Range(0, dgmV.Rand.Count).Select(i => dgmV.Rand[i]), Enumerable.Range(0, dgmL.Rand.Count).Select(i => dgmL.Rand[i]));
            Assert.Equal(2, dgmL.Bruchkanten.Count);
            PruefePolygonKanten(dgmL, dgmL.Bruchkanten[0]);

            // unknown point number in a breakline or boundary list: no model
            Assert.False(new CL_melbeVik().DoTriangulationVektor(LPunkte(), new List<string> { Nr(1, 1), "4711" }, LRand, null, false));
            Assert.False(new CL_melbeVik().DoTriangulationVektor(LPunkte(), LBrk, new List<string> { Nr(0, 0), "4711", Nr(10, 10) }, null, false));
        }

        [Fact]
        public void Polylinien_als_Rand_und_Bruchkante_Flaeche_wie_Randpolygon()
        {
            // The pentagon is concave, dipping to (40,30). The random points stay at least 1 m
            // inside its edges: y < 59 - 0.75x on the left and y < 0.75x - 1 on the right of x =
            // 40.
            var rand = new PolyLine3D { P(0, 0), P(80, 0), P(80, 60), P(40, 30), P(0, 60) };   // concave
            rand.Closed = true;
            var brk = new PolyLine3D { P(10, 10), P(30, 15), P(70, 20) };
            var rnd = new Random(3);
            var pkte = new List<Point3D>();
            while (pkte.Count < 40)
            {
                double x = 1 + rnd.NextDouble() * 78, y = 1 + rnd.NextDouble() * 58;
                if (y < 29 || (x < 40 ? y < 59 - 0.75 * x : y < 0.75 * x - 1)) pkte.Add(P(x, y));
            }

            var dgm = new CL_melbeVik();
            Assert.True(dgm.DoTriangulationVektor(pkte, new List<PolyLine3D> { brk }, rand, null, false));

            // The first out value is the ground area, and it must equal the boundary polygon's
            // area. The second one is not checked.
            dgm.Flaechen(out double dGrund, out double _);
            Assert.Equal(Flaeche(rand), dGrund, 4);
            PruefeNetz(dgm, Flaeche(rand));
            var ecken = Ecken(dgm);
            Assert.All(pkte.Concat(rand).Concat(brk), p => Assert.Contains((p.X, p.Y), ecken));
            PruefePolygonKanten(dgm, dgm.Bruchkanten[0]);
            PruefePolygonKanten(dgm, dgm.Rand);
        }

        // square 100 x 100 with random points inside, saved as .dg1 (no boundary is stored)
        private string QuadratDg1()
        {
            var rnd = new Random(11);
            var pkte = new List<aldenorPointAttr> { Pa("A", 0, 0), Pa("B", 100, 0), Pa("C", 100, 100), Pa("D", 0, 100) };
            for (int i = 0; i < 30; i++) pkte.Add(Pa("R" + i, 5 + rnd.NextDouble() * 90, 5 + rnd.NextDouble() * 90));
            var dgm = new CL_melbeVik();
            Assert.True(dgm.DoTriangulationVektor(pkte, null, null, null, false));
            dgm.FileName_Pkt = Path.Combine(m_csDir, "q.koo");
            Assert.Equal(DGM_Result.OK, dgm.SaveDgmToFile());
            return dgm.FileName_Pkt;
        }

        [Fact]
        public void Rand_setzen_und_Punkt_ausserhalb_vom_Rand_anfuegen()
        {
            // 001 DGMWrapper.AddPoints: a model saved without boundary gets its border, then a point outside
            var a = Laden(QuadratDg1());
            Assert.Equal(0, a.Rand.Count);
            var loch = new PolyLine3D { P(40, 40), P(60, 40), P(60, 60), P(40, 60) };
            loch.Closed = true;
            // The hole is cut first. RandSetzen must still return only the outer corners A-D,
            // closed by repeating the first index.
            Assert.True(a.DelTriangsInPolygon(loch));   // the hole's border is not the model's border
            Assert.True(a.RandSetzen());
            Assert.Equal(new[] { "A", "B", "C", "D" }, Enumerable.Range(0, 4).Select(i => a.Punkte[a.Rand[i]].PunktNr).OrderBy(s => s));
            Assert.Equal(a.Rand[0], a.Rand[4]);
            Assert.True(a.AddPunktAusserhalbVomRand(P(150, 50), 0));
            // The outside point adds triangle (100,0)-(150,50)-(100,100) of 2500, and the hole
            // removes 20*20 = 400: 10000 + 2500 - 400 = 12100.
            PruefeNetz(a, 12100.0);
            Assert.Contains(Enumerable.Range(0, a.Rand.Count), i => a.Punkte[a.Rand[i]].Koordinaten.X == X0 + 150);

            // concave border with a cavity (chamber 20..80 x 40..80, neck 40..60 up to the top): from a
            // point in the chamber the neck wall x=60 lies behind the chamber ceiling and stays out
            var hohl = new List<aldenorPointAttr>();
            for (int x = 0; x <= 10; x++)
                for (int y = 0; y <= 10; y++)
                    if (!((x > 2 && x < 8 && y > 4 && y < 8) || (x == 5 && y >= 8))) hohl.Add(Pa(Nr(x, y), 10 * x, 10 * y));
            var hohlRand = new List<string> { Nr(0, 0), Nr(10, 0), Nr(10, 10), Nr(6, 10), Nr(6, 8), Nr(8, 8), Nr(8, 4), Nr(2, 4), Nr(2, 8), Nr(4, 8), Nr(4, 10), Nr(0, 10) };
            var h = new CL_melbeVik();
            Assert.True(h.DoTriangulationVektor(hohl, null, hohlRand, null, false));
            PruefeNetz(h, 7200.0);
            Assert.True(h.AddPunktAusserhalbVomRand(P(21, 79), 0));
            // The added polygon is the region visible from (21,79) inside the cavity, bounded by
            // the chamber walls and the top of the neck at x = 40..60.
            PruefeNetz(h, 7200.0 + Flaeche(new[] { P(21, 79), P(60, 80), P(80, 80), P(80, 40), P(20, 40), P(20, 80), P(40, 80) }));
        }

        [Fact]
        public void Punkte_in_Dreiecke_einfuegen_und_Akima_Tausch_ergibt_Delaunay_Netz()
        {
            var rnd = new Random(5);
            string csQuadrat = QuadratDg1();
            var b = Laden(csQuadrat);
            var innen = new List<aldenorPointAttr>();
            for (int i = 0; i < 20; i++) innen.Add(Pa("I" + i, 30 + rnd.NextDouble() * 40, 30 + rnd.NextDouble() * 40));
            var dgm2 = new CL_melbeVik();
            // The inner points are triangulated on their own, and only their points are used by
            // InsertDgm2_OnlyPunkte.
            Assert.True(dgm2.DoTriangulationVektor(innen, null, null, null, false));
            // a model with a border fits only points along its border: inner points are not inserted, and it says so
            var mitRand = Laden(csQuadrat);
            Assert.True(mitRand.RandSetzen());
            // With a border set, inserting interior points is refused and reported as false.
            Assert.False(mitRand.InsertDgm2_OnlyPunkte(dgm2, 50));
            Assert.True(b.InsertDgm2_OnlyPunkte(dgm2, 50));
            var ecken = Ecken(b);
            Assert.All(innen, p => Assert.Contains((p.m_clPoint.X, p.m_clPoint.Y), ecken));
            PruefeNetz(b, 10000.0);
            PruefeDelaunay(b);
        }

        [Fact]
        public void Loch_im_Netz_und_eingesetztes_DGM_lassen_keine_Dreiecke_uebrig()
        {
            // 60 x 20 on a 5 m grid; hexagonal hole of 108 m2; an 8 x 8 pad with its border cut in
            var pkte = new List<aldenorPointAttr>();
            // 13 x 5 grid points every 5 m cover 0..60 x 0..20, 1200 m2. The hexagon is a 6 x 12
            // rectangle plus two triangles of base 12 and height 3: 72 + 18 + 18 = 108.
            for (int i = 0; i < 65; i++) pkte.Add(Pa("G" + i, 5 * (i % 13), 5 * (i / 13)));
            var dgm = new CL_melbeVik();
            Assert.True(dgm.DoTriangulationVektor(pkte, null, null, null, false));
            var loch = new PolyLine3D { P(6, 2), P(12, 2), P(15, 8), P(12, 14), P(6, 14), P(3, 8) };
            loch.Closed = true;
            Assert.True(dgm.DelTriangsInPolygon(loch));
            PruefeNetz(dgm, 1200.0 - 108.0);

            var netz = new CL_melbeVik();
            Assert.True(netz.DoTriangulationVektor(pkte, null, null, null, false));
            var pad = new CL_melbeVik();
            // An 8 x 8 square with a centre point and A-D as border. After InsertDgm2 the total
            // must still be 1200 without overlaps, so the net's triangles under the pad are
            // replaced.
            Assert.True(pad.DoTriangulationVektor(new List<aldenorPointAttr> { Pa("A", 41, 6), Pa("B", 49, 6), Pa("C", 49, 14), Pa("D", 41, 14), Pa("M", 45, 10) },
                null, new List<string> { "A", "B", "C", "D" }, null, false));
            Assert.True(netz.InsertDgm2(pad));
            PruefeNetz(netz, 1200.0);
        }

        [Fact]
        public void Absolute_Hoehenlinien_bekommen_auch_den_obersten_Stil()
        {
            var c = new CL_melbeVik_Contours { ContourDefinitionType = E_ContourDefType.Absolut };
            foreach (double h in new[] { 100.0, 105.0, 110.0 }) c.Add(new CL_melbeVik_ContourStyle { Step = h });
            // With absolute steps 100, 105 and 110, the highest one must also be found for height
            // 110.
            Assert.Equal(110.0, c.GetStyle(110.0).Step);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Bruchkante_die_knapp_vor_einer_anderen_endet_setzt_ihren_Endpunkt_in_diese(bool bKurzeZuerst)
        {
            // the vertical line C-E stops 3 mm short of the line A-B (y = 41.4286 at x = 25), within the snap radius
            var pkte = new List<aldenorPointAttr> { Pa("A", 15, 40), Pa("B", 85, 50), Pa("C", 25, 15), Pa("E", 25, 41.4256) };
            for (int x = 0; x <= 10; x++)
                for (int y = 0; y <= 10; y++) pkte.Add(Pa(Nr(x, y), 10 * x, 10 * y));
            var brk = bKurzeZuerst ? new List<string> { "C", "E", "*", "A", "B" } : new List<string> { "A", "B", "*", "C", "E" };
            var dgm = new CL_melbeVik();
            Assert.True(dgm.DoTriangulationVektor(pkte, brk, null, null, false));
            // Single fails unless exactly one breakline contains A. E must have been inserted into
            // that line.
            var ab = Enumerable.Range(0, dgm.Bruchkanten.Count).Select(i => dgm.Bruchkanten[i]).Single(b => Enumerable.Range(0, b.Count).Any(i => dgm.Punkte[b[i]].PunktNr == "A"));
            Assert.Contains(Enumerable.Range(0, ab.Count), i => dgm.Punkte[ab[i]].PunktNr == "E");
        }

        [Fact]
        public void Raster_mit_angefangener_letzter_Zeile_bekommt_den_Rand_des_vollen_Rasters()
        {
            // 3 rows of 4 points, then 2 points of an unfinished fourth row
            var dgm = new CL_melbeVik();
            // Indices 0..11 form three full rows of four, and 12 and 13 start a fourth. The
            // expected border runs once around the 3 x 4 block, 0-3-11-8 and back to 0, leaving 12
            // and 13 outside it.
            for (int i = 0; i < 14; i++) dgm.Punkte.AddNewPunkt(P(10 * (i % 4), 10 * (i / 4)), "R" + i, out _);
            Assert.True(dgm.DoTriangulationRaster());
            Assert.Equal(new[] { 0, 1, 2, 3, 7, 11, 10, 9, 8, 4, 0 }, Enumerable.Range(0, dgm.Rand.Count).Select(i => dgm.Rand[i]));
        }
    }
}
