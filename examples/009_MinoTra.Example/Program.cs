/*
 * Reads the reference point and loc type from the command line and passes them to
 * Transformation.Initialize, which writes the loc file. A second Transformation reads that file
 * and converts the same point to local coordinates and back. Exit codes: 1 for too few arguments,
 * 2 when no file was written, 0 on success.
 */
using System;
using System.Globalization;
using MinoTra;

// Writes a loc file for a reference point, loads it again and transforms a point there and back.
static class Program
{
    static int Main(string[] args)
    {
        if (args.Length < 5)
        {
            Console.WriteLine("usage: MinoTraExample <file without extension> <utmWithZone|utmWithoutZone|local|transGK> <lat> <lon> <ell. height> [V-translation]");
            return 1;
        }
        // The invariant culture makes "52.5" parse the same whatever the machine's locale.
        CultureInfo ci = CultureInfo.InvariantCulture;
        // Enum.Parse is case-sensitive here and throws for a name that is not an eLocType.
        eLocType type = (eLocType)Enum.Parse(typeof(eLocType), args[1]);
        var point = new sWGS84 { Latitude = double.Parse(args[2], ci), Longitude = double.Parse(args[3], ci), Altitude = double.Parse(args[4], ci) };
        double v = args.Length > 5 ? double.Parse(args[5], ci) : 0;

        string path = args[0];
        // path goes by ref, so the value Initialize leaves in it is the one printed on failure and
        // loaded below.
        if (!new Transformation().Initialize(type, -1, v, 0, point, ref path, eAngleFormat.decimalDegree))
        {
            Console.WriteLine("loc file not written: " + path);
            return 2;
        }
        var t = new Transformation(path);
        sLocal loc = t.WGS84ToLocal_TD(point, point, eAngleFormat.decimalDegree);
        sWGS84 back = t.LocalToWGS84(loc);
        Console.WriteLine(string.Format(ci, "loc file {0} ({1}), zone {2}", path, t.GetLocType(), t.GetZone(point)));
        Console.WriteLine(string.Format(ci, "local  X {0:F3}  Y {1:F3}  Z {2:F3}", loc.X, loc.Y, loc.Z));
        Console.WriteLine(string.Format(ci, "back   lat {0:F9}  lon {1:F9}  h {2:F3}", back.Latitude, back.Longitude, back.Altitude));
        return 0;
    }
}
