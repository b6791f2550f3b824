/*
 * Tests the MinoTra coordinate transformation between WGS84 and local systems. It covers location
 * files for UTM with and without zone prefix, local systems with scale and height offset,
 * 4-parameter Helmert with a tilted height plane, 7-parameter Helmert with an undulation grid, and
 * service-based Gauss-Krüger. It also tests telling a file's type from its name and content, error
 * paths, angle formats, UTM zones and a least-squares 2D Helmert fit. Expected values come from
 * independent series or closed formulas, and the tests check round trips back to WGS84. Each test
 * writes into its own temporary folder, which Dispose deletes.
 */
using System;
using System.IO;
using System.Linq;
using MinoTra;
using Xunit;

// One class: the transformation classes keep their parameters in static fields.
public class TransformationTests : IDisposable
{
    /// <summary>
    /// Created during field initialisation, so the folder exists before any test writes into it.
    /// </summary>
    readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "minotra_" + Guid.NewGuid().ToString("N"))).FullName;
    /// <summary>
    /// The reference point, in UTM zone 32, used by most tests.
    /// </summary>
    static readonly sWGS84 P = new sWGS84 { Latitude = 50.1, Longitude = 9.5, Altitude = 150 };
    // UTM 32 of P from an independent 4th-order Krüger series.
    const double E = 535759.076, N = 5549868.957;

    public void Dispose() => Directory.Delete(dir, true);

    /// <summary>
    /// The third argument is the height offset: with 40 in Local mode, Z comes out as 150 − 40 =
    /// 110. Initialize appends an extension for the type and height mode to path, for example site
    /// becomes site.utm-GNSS.
    /// </summary>
    string Create(eLocType type, double v, eHeightMode mode = eHeightMode.GNSS)
    {
        string path = Path.Combine(dir, "site");
        Assert.True(new Transformation().Initialize(type, -1, v, 0, P, ref path, eAngleFormat.decimalDegree, mode));
        return path;
    }

    /// <summary>
    /// An inclusive band: actual must lie in [expected − tol, expected + tol].
    /// </summary>
    static void Near(double expected, double actual, double tol) => Assert.InRange(actual, expected - tol, expected + tol);

    [Fact]
    public void UtmLocFile_WrittenAndReadBack_TransformsBothWays()
    {
        string path = Create(eLocType.utmWithZone, 0);
        Assert.EndsWith("site.utm-GNSS", path);
        var t = new Transformation(path);
        Assert.Equal(eLocType.utmWithZone, t.GetLocType());

        sLocal loc = t.WGS84ToLocal(P, eAngleFormat.decimalDegree);
        // With the zone, X gets the zone times one million added: 32e6 + 535759.076 =
        // 32535759.076.
        Near(32e6 + E, loc.X, 0.01);
        Near(N, loc.Y, 0.01);
        Assert.Equal(150, loc.Z);
        // 50°06' 9°30' in packed degree-minutes gives the same point.
        sLocal dm = t.WGS84ToLocal(new sWGS84 { Latitude = 5006.0, Longitude = 930.0, Altitude = 150 }, eAngleFormat.degreeMinutes);
        Near(loc.X, dm.X, 1e-6);
        Near(loc.Y, dm.Y, 1e-6);

        // In GNSS mode the height passes unchanged both ways, and the position comes back within
        // 1e-7 degrees.
        sWGS84 back = t.LocalToWGS84(loc);
        Near(P.Latitude, back.Latitude, 1e-7);
        Near(P.Longitude, back.Longitude, 1e-7);
        Assert.Equal(150, back.Altitude);
    }

    [Fact]
    public void LocalLocFile_UsesPointScaleAndHeightOffset()
    {
        // GNSS with an offset becomes Local.
        string path = Create(eLocType.local, 40);
        Assert.EndsWith("site.utm-Local", path);
        var t = new Transformation(path);
        Assert.Equal(eLocType.local, t.GetLocType());
        // The point scale at P is stored in the file. Local coordinates are UTM divided by it,
        // which is why loc.X * scale gives E back.
        double scale = LocSerialize.DeSerializeFromXML(path).MassstabProjektion;
        Near(0.999616, scale, 2e-6);
        // P lies 0.5° east of the zone's 9° meridian, so the convergence is about 0.5 · sin 50.1°
        // ≈ 0.38°.
        Near(Math.Sin(50.1 * Math.PI / 180) * 0.5, t.GetMeridianConvergence(), 1e-3);

        sLocal loc = t.WGS84ToLocal(P, eAngleFormat.decimalDegree);
        Near(E, loc.X * scale, 0.01);
        Near(N, loc.Y * scale, 0.01);
        Assert.Equal(110, loc.Z, 9);
        sWGS84 back = t.LocalToWGS84(loc);
        Near(P.Latitude, back.Latitude, 1e-7);
        Near(P.Longitude, back.Longitude, 1e-7);
        Assert.Equal(150, back.Altitude, 9);

        // The same point given in degree-minutes with its zone gets the same scale.
        string dmPath = Path.Combine(dir, "site-dm");
        // Zone 32 is given explicitly here, with the angles in degree-minutes. The stored scale
        // must match the one above to 1e-9.
        Assert.True(new Transformation().Initialize(eLocType.local, 32, 40, 0, new sWGS84 { Latitude = 5006.0, Longitude = 930.0, Altitude = 150 }, ref dmPath, eAngleFormat.degreeMinutes, eHeightMode.GNSS));
        Near(scale, LocSerialize.DeSerializeFromXML(dmPath).MassstabProjektion, 1e-9);
    }

    [Fact]
    public void NoHeightLocFile_StoresNoOffsetAndNoZonePrefix()
    {
        string path = Create(eLocType.utmWithoutZone, 12, eHeightMode.NoHeight);
        Assert.EndsWith("site.utm-NoHeight", path);
        // The file holds 9999.999 here instead of the 12 passed in.
        Assert.Equal(9999.999, LocSerialize.DeSerializeFromXML(path).Vtranslation);
        var t = new Transformation(path);
        Assert.Equal(eLocType.utmWithoutZone, t.GetLocType());
        // Without the zone prefix, X is the bare easting E.
        Near(E, t.WGS84ToLocal(P, eAngleFormat.decimalDegree).X, 0.01);
    }

    [Fact]
    public void Helmert4LocFile_AppliesParametersAndHeightPlane()
    {
        string path = Path.Combine(dir, "h.loc");
        // Written by hand with the .loc extension, which the file-type test maps to helmert4. A
        // projection scale of 1 feeds the UTM values straight into the Helmert step.
        LocSerialize.SerializeToXML(new OBMENO_xml
        {
            Zone = 32, SquFirstNumericExcentrity = 0.0066943800229, SemiMajorAxis = 6378137, ScaleMiddleMeridian = 0.9996,
            MassstabProjektion = 1, Helmert_A = 0.9, Helmert_O = 0.3, Helmert_X0 = 1000, Helmert_Y0 = -2000,
            Vtranslation = 40, E1 = 1e-4, COG_X = 1.6e6,
        }, path);
        var t = new Transformation(path);
        Assert.Equal(eLocType.helmert4, t.GetLocType());

        sLocal loc = t.WGS84ToLocal(P, eAngleFormat.decimalDegree);
        // Helmert with A 0.9 and O 0.3: y ≈ −2000 + 4994882.061 + 160727.723 = 5153609.784. The
        // height plane rises by E1 per metre of y from COG_X: 40 + 1e-4 · 3553609.784 ≈ 395.361,
        // so Z ≈ 150 − 395.361 = −245.361.
        double y = -2000 + 0.9 * N + 0.3 * E, x = 1000 + 0.9 * E - 0.3 * N;
        Near(x, loc.X, 0.01);
        Near(y, loc.Y, 0.01);
        Near(150 - (40 + 1e-4 * (y - 1.6e6)), loc.Z, 1e-5);
        sWGS84 back = t.LocalToWGS84(loc);
        Near(P.Latitude, back.Latitude, 1e-7);
        Near(P.Longitude, back.Longitude, 1e-7);
    }

    [Fact]
    public void Helmert7LocFile_ProjectsToGaussKruegerAndSubtractsGridUndulation()
    {
        // 7x7 grid, 0.1° apart; undulation quadratic in lat, which bicubic meets and bilinear misses.
        Func<double, double, double> und = (la, lo) => 40 + 100 * (la - 50) * (la - 50) + lo;
        // All seven parameters are zero, so there is no datum shift, only the change to the Bessel
        // ellipsoid. Grid points hold latitude in x, longitude in y and undulation in u.
        var table = new OBMENO_7H_xml(0, 0, 0, 0, 0, 0, 0) { DistXmean = 0.1, DistYmean = 0.1 };
        // Math.Round keeps the grid coordinates exact tenths: latitude 50.4 down to 49.8,
        // longitude 9.2 to 9.8.
        table.GridPoints = (from i in Enumerable.Range(0, 7) from j in Enumerable.Range(0, 7)
                            let la = Math.Round(50.4 - i * 0.1, 1) let lo = Math.Round(9.2 + j * 0.1, 1)
                            select new Point3DUndul { x = la, y = lo, u = und(la, lo) }).ToList();
        string path = Path.Combine(dir, "h7.loc");
        LocSerialize7H.SerializeToXML(table, path);
        var t = new Transformation(path);
        Assert.Equal(eLocType.helmert7, t.GetLocType());

        // 50.13/9.47 has a full 4×4 neighbourhood, so bicubic interpolation reproduces the
        // quadratic exactly.
        sLocal inner = t.WGS84ToLocal(new sWGS84 { Latitude = 50.13, Longitude = 9.47, Altitude = 200 }, eAngleFormat.decimalDegree);
        // GK strip 3 on Bessel from an independent Krüger series (no datum shift, only the ellipsoid change).
        Near(3533602.301, inner.X, 0.01);
        Near(5554778.159, inner.Y, 0.01);
        Near(200 - und(50.13, 9.47), inner.Z, 1e-6);                                  // bicubic
        sLocal edge = t.WGS84ToLocal(new sWGS84 { Latitude = 49.85, Longitude = 9.47, Altitude = 200 }, eAngleFormat.decimalDegree);
        // 49.85 lies in the bottom row cell, which has no row beyond it, so interpolation is
        // bilinear: (53.47 + 50.47) / 2 = 51.97, where the true surface gives 51.72.
        Near(200 - (und(49.8, 9.47) + und(49.9, 9.47)) / 2, edge.Z, 1e-6);            // edge cell: bilinear
        // Latitude 51 lies outside the grid, so the undulation is the 999999 marker.
        Assert.Equal(200 - 999999, t.WGS84ToLocal(new sWGS84 { Latitude = 51, Longitude = 9.5, Altitude = 200 }, eAngleFormat.decimalDegree).Z); // outside
        // For this type the inverse is expected to return latitude 0.
        Assert.Equal(0, t.LocalToWGS84(inner).Latitude);
    }

    // 7x7 grid, 0.1° apart from 49.8/lon0, undulation 40 + longitude; one grid point may be left out.
    Transformation Helmert7Grid(double lon0, double skipLat = 0, double skipLon = 0)
    {
        var table = new OBMENO_7H_xml(0, 0, 0, 0, 0, 0, 0) { DistXmean = 0.1, DistYmean = 0.1 };
        table.GridPoints = (from i in Enumerable.Range(0, 7) from j in Enumerable.Range(0, 7)
                            let la = Math.Round(50.4 - i * 0.1, 1) let lo = Math.Round(lon0 + j * 0.1, 1)
                            where la != skipLat || lo != skipLon
                            select new Point3DUndul { x = la, y = lo, u = 40 + lo }).ToList();
        string path = Path.Combine(dir, "g.loc");
        LocSerialize7H.SerializeToXML(table, path);
        return new Transformation(path);
    }

    static sWGS84 At(double lat, double lon) => new sWGS84 { Latitude = lat, Longitude = lon, Altitude = 200 };

    [Fact]
    public void Helmert7GridWestOfGreenwich_EdgeCellInterpolated()
    {
        // Longitudes run from −3.8 to −3.2, and −3.23 falls in the easternmost cell. The
        // undulation is linear in longitude, so the expected Z is 200 − 36.77 = 163.23.
        var t = Helmert7Grid(-3.8);
        Near(200 - (40 - 3.23), t.WGS84ToLocal(At(50.13, -3.23), eAngleFormat.decimalDegree).Z, 1e-6);
    }

    [Fact]
    public void Helmert7CellWithIncompleteNeighbourhood_EveryPointGetsTheMarker()
    {
        // 50.3/9.8 is left out. The cell around 9.47 never needs it. The cell from 9.6 to 9.7
        // does, and every point in it, such as 9.67 and 9.66, gets the marker instead of a value.
        var t = Helmert7Grid(9.2, 50.3, 9.8);
        Near(200 - (40 + 9.47), t.WGS84ToLocal(At(50.13, 9.47), eAngleFormat.decimalDegree).Z, 1e-6);
        Assert.Equal(200 - 999999, t.WGS84ToLocal(At(50.13, 9.67), eAngleFormat.decimalDegree).Z);
        Assert.Equal(200 - 999999, t.WGS84ToLocal(At(50.14, 9.66), eAngleFormat.decimalDegree).Z);
    }

    [Theory]
    [InlineData(eHeightMode.Local, 40, "Local", 110, 150)]
    [InlineData(eHeightMode.GNSS, 0, "GNSS", 150, 110)]
    [InlineData(eHeightMode.Transdienst, 40, "Trans_Height", 80, 150)]
    public void TransdienstLocFile_TakesPositionFromServiceAndHeightByMode(eHeightMode mode, double v, string suffix, double z, double backAltitude)
    {
        string path = Path.Combine(dir, "td");
        // With transGK, position comes from the service values passed in, and height follows the
        // mode. Local: 150 − 40 = 110, and back 110 + 40 = 150. GNSS: 150 unchanged, and back 110.
        // Transdienst: the service height 120 − 40 = 80, and back 150. The extension becomes
        // .loc_trans- plus the mode.
        Assert.True(new Transformation().Initialize(eLocType.transGK, 0, v, 0, P, ref path, eAngleFormat.decimalDegree, mode));
        Assert.EndsWith("td.loc_trans-" + suffix, path);
        var t = new Transformation(path);
        Assert.Equal(eLocType.transGK, t.GetLocType());

        var service = new sWGS84 { Latitude = 5549868.9, Longitude = 535759.1, Altitude = 120 };
        sLocal loc = t.WGS84ToLocal_TD(P, service, eAngleFormat.decimalDegree);
        // X is taken from the service's Latitude field and Y from its Longitude field, unchanged.
        Assert.Equal(new[] { 5549868.9, 535759.1, z }, new[] { loc.X, loc.Y, loc.Z });
        Assert.Equal(backAltitude, t.LocalToWGS84(new sLocal { X = 1, Y = 2, Z = 110 }).Altitude);
        // A local height of 0 gives altitude 0 in every mode.
        Assert.Equal(0, t.LocalToWGS84(new sLocal { X = 1, Y = 2, Z = 0 }).Altitude);
    }

    [Theory]
    [InlineData("a.utm-GNSS", "<OBMENO_xml MassstabProjektion=\"1\" />", eLocType.utmWithZone)]
    [InlineData("b.utm", "<OBMENO_xml ShowZone=\"false\" />", eLocType.local)]
    [InlineData("c.loc-x", "<OBMENO_xml />", eLocType.helmert4)]
    [InlineData("d.txt", "<OBMENO_xml />", eLocType.none)]
    public void LocType_FollowsExtensionAndRootAttributes(string name, string xml, eLocType expected)
    {
        string path = Path.Combine(dir, name);
        File.WriteAllText(path, xml);
        // Four cases: .utm-GNSS with a scale gives utmWithZone, .utm with ShowZone false gives
        // local, .loc-x gives helmert4, and .txt gives none.
        Assert.Equal(expected, XmlIo.DetermineLocType(path));
    }

    [Fact]
    public void ErrorPaths_MissingFileThrows_BadFilesAndFoldersGiveFalse()
    {
        // The constructor throws for a missing file. Initialize(path) instead returns false for a
        // non-numeric Zone or a .txt file.
        Assert.Throws<FileNotFoundException>(() => new Transformation(Path.Combine(dir, "none.utm")));
        string bad = Path.Combine(dir, "bad.utm");
        File.WriteAllText(bad, "<OBMENO_xml MassstabProjektion=\"1\" Zone=\"x\" />");
        Assert.False(new Transformation().Initialize(bad));
        string txt = Path.Combine(dir, "a.txt");
        File.WriteAllText(txt, "");
        Assert.False(new Transformation().Initialize(txt));
        string missingFolder = Path.Combine(dir, "no", "site");
        // A folder that does not exist makes Initialize return false, and no file appears under
        // the path left in the variable.
        Assert.False(new Transformation().Initialize(eLocType.utmWithZone, 32, 0, 0, P, ref missingFolder, eAngleFormat.decimalDegree));
        Assert.False(File.Exists(missingFolder));
    }

    [Fact]
    public void Angles_ConvertBetweenFormats_AndZonesFollowSpecialRules()
    {
        var t = new Transformation();
        // Packed degree-minutes: 4807.038 is 48 + 7.038/60 = 48.1173, and 1131.5 is 11 + 31.5/60 =
        // 11.525.
        PointDouble d = t.DegMin2Decimal(new PointDouble { X = 4807.038, Y = 1131.5 });
        Near(48.1173, d.X, 1e-9);
        Near(11.525, d.Y, 1e-9);
        var a = new sAngle { DecimalDegree = 12.5125 };
        // 12.5125° gives 12° 30.75', and 0.75' gives 30' 45". Zeroing DecimalDegree and converting
        // from the seconds form must give 12.5125 again.
        t.AngleInAllFormats(eAngleFormat.decimalDegree, ref a);
        Assert.Equal(12, a.DegreeMinutes.degree);
        Near(30.75, a.DegreeMinutes.minutes, 1e-9);
        Assert.Equal(30, a.DegreeMinutesSeconds.minutes);
        Near(45, a.DegreeMinutesSeconds.seconds, 1e-7);
        a.DecimalDegree = 0;
        t.AngleInAllFormats(eAngleFormat.degreeMinutesSeconds, ref a);
        Near(12.5125, a.DecimalDegree, 1e-9);
        Assert.Equal(32, t.GetZone(P));
        Assert.Equal(32, t.GetZone(new sWGS84 { Latitude = 60, Longitude = 4 }));   // 32V
        Assert.Equal(33, t.GetZone(new sWGS84 { Latitude = 78, Longitude = 10 }));  // Svalbard 33X
    }

    [Fact]
    public void Helmert2d_FitRecoversParametersFromControlPoints()
    {
        // Four control points mapped with a known transform, scale 1.001 and 30° rotation, so the
        // fit below has noiseless data.
        double[,] src = { { 100, 200 }, { 400, 250 }, { 350, 600 }, { 120, 500 } };
        double s = 1.001, A = s * Math.Cos(Math.PI / 6), O = s * Math.Sin(Math.PI / 6), X0 = 5000, Y0 = 7000;
        var h = new clHelmert4();
        var dst = new double[4, 2];
        for (int i = 0; i < 4; i++)
        {
            var p = new double[2];
            // The output puts Y first: p[0] is Y0 + A·x + O·y and p[1] is X0 + A·x − O·y.
            h.Global_Local_Helmert2d_Transform(X0, Y0, A, O, new[] { src[i, 0], src[i, 1] }, ref p);
            dst[i, 0] = p[0]; dst[i, 1] = p[1];
        }
        h.SetNrOfPoints(4);
        double sx = 0, rot = 0, m = 0, x0 = 0, y0 = 0, a = 0, o = 0;
        double[] res = new double[4], pN = new double[2], devX = null, devY = null;
        // Exact data lets the fit recover A, O, X0, Y0 and the scale to 1e-8, with the rotation as
        // −π/6 in radians. Residuals and deviations stay below 1e-6.
        Assert.True(h.Global_Local_Helmert2d_Transformation(src, dst, new double[2], ref sx, ref rot, ref m, ref res, ref pN, ref x0, ref y0, ref a, ref o, ref devX, ref devY));
        Assert.Equal(new[] { A, O, X0, Y0, s, -Math.PI / 6 }, new[] { a, o, x0, y0, m, rot }, new Tol(1e-8));
        Assert.All(res.Concat(devX).Concat(devY).Append(sx), r => Assert.True(r < 1e-6));

        // Loads the fitted parameters so the two-argument Transform uses them.
        h.Init(x0, y0, a, o);
        var q = new double[2];
        h.Global_Local_Helmert2d_Transform(new double[] { 300, 300 }, ref q);
        // With A ≈ 0.866891 and O = 0.5005: 7000 + 260.067 + 150.15 ≈ 7410.217 and 5000 + 260.067
        // − 150.15 ≈ 5109.917.
        Assert.Equal(new[] { Y0 + A * 300 + O * 300, X0 + A * 300 - O * 300 }, q, new Tol(1e-6));

        // The other overload gives the same parameters and the rotation in degrees.
        double[] res2 = new double[4];
        double sx2 = 0, rot2 = 0, x2 = 0, y2 = 0, a2 = 0, o2 = 0;
        // This overload gives the rotation as +30 in degrees, against −π/6 from the first.
        h.Global_Local_Helmert2d_Transformation(src, dst, new double[2], ref sx2, ref rot2, ref res2, ref pN, ref x2, ref y2, ref a2, ref o2);
        Assert.Equal(new[] { A, O, X0, Y0, 30 }, new[] { a2, o2, x2, y2, rot2 }, new Tol(1e-6));
    }

    /// <summary>
    /// Lets Assert.Equal compare double sequences within an absolute tolerance. GetHashCode returns
    /// the same value for every double, so equal-within-tolerance values never differ by hash.
    /// </summary>
    class Tol : System.Collections.Generic.IEqualityComparer<double>
    {
        readonly double tol;
        public Tol(double tol) { this.tol = tol; }
        public bool Equals(double x, double y) => Math.Abs(x - y) <= tol;
        public int GetHashCode(double d) => 0;
    }
}
