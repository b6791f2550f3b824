using System;

namespace aldenor.GEO;

/// <summary>
/// Holds the parameters of one reference ellipsoid and converts between earth-centred Cartesian,
/// latitude/longitude/height and Gauss-Krüger grid coordinates. Every conversion reads the current
/// parameters, so SetEllipsoid must be called first.
/// </summary>
public class CL_aldenorEarth {
    public double               m_dPolarRadiusInMeters;
    public double               m_dEquatorialRadiusInMeters;
    public double               m_dFlattening;
    public double               m_dEccentricitySquared;
    public eEARTH_ELLIPSOIDS    m_eEllipsoidID;
    public double               m_dScalingFactor;               //m_       Hilfsvariable für Balkenprojektionssystem
                                                                //          [Index(Angelsachsen): (m_)mFakN0]
    public double               m_dCentralMeridian;             //m_       mittlerer Längengrad [Hilfsvariable für Balkenprojektionssystem]
                                                                //          [Index(Angelsachsen): mittlerer Längengrad [Hilfsvariable für Balkenprojektionssystem]
        
    //m2  Konstruktor
    //    [Index(Angelsachsen): Constructor]
    public CL_aldenorEarth() {
        // The constructor leaves the scaling factor and central meridian at 0.0. The grid
        // conversions divide by the scaling factor, so they need SetEllipsoid to have run first.
        Initialize();
    }
    
    //m2  Initialisierung
    //    [Index(Angelsachsen): Initialize]
    public void Initialize() {
        // Resets only the ellipsoid id, radii, flattening and e². The scaling factor and central
        // meridian keep whatever values they had.
        m_eEllipsoidID              = eEARTH_ELLIPSOIDS.Unknown;
        m_dPolarRadiusInMeters      = 0.0;
        m_dEquatorialRadiusInMeters = 0.0; 
        m_dFlattening               = 0.0; 
        m_dEccentricitySquared      = 0.0;     
    }
    
    /// <summary>
    /// Berechnung der Quadrierten Exzentrizität
    /// </summary>
    public void ComputeEccentricitySquared() {
        // A sphere has zero flattening, so e² is zero as well.
        if (m_dFlattening == 0.0) {
            m_dEccentricitySquared = 0.0;
            return;
        }//if (m_dFlattening == 0.0) {
            
        // e² = 2f - f². For WGS 84, f ≈ 0.0033528 gives e² ≈ 0.0066944.
        m_dEccentricitySquared = (2.0 - m_dFlattening) * m_dFlattening;
    }
    
    /// <summary>
    /// berechnet die Erdabplattung [der Erdabplattungswert ist immer >= 0]
    /// </summary>
    private void ComputeFlattening() {
        // If either radius is zero, the previous flattening is kept. After the default branch's
        // Initialize that value is 0.0.
        if (m_dEquatorialRadiusInMeters == 0.0 || m_dPolarRadiusInMeters == 0.0) return;
        // f = (a - b) / a. Abs keeps f non-negative even if the polar radius is the larger one.
        m_dFlattening        = Math.Abs(m_dEquatorialRadiusInMeters - m_dPolarRadiusInMeters) / m_dEquatorialRadiusInMeters;
    } //ComputeFlattening()

    /// <summary>
    /// dCM0 is used only for Bessell_1841. Every other ellipsoid gets central meridian 0 and
    /// scaling factor 1.
    /// </summary>
    public void SetEllipsoid(eEARTH_ELLIPSOIDS eEllipsoid_identifier, double dCM0) {
        m_eEllipsoidID     = eEllipsoid_identifier;
        m_dScalingFactor   = 1.0;                   //Standard   [wird in Balkenprojektionssystemen genutzt
        m_dCentralMeridian = 0.0;
        
        switch (eEllipsoid_identifier) {
            case eEARTH_ELLIPSOIDS.Perfect_Sphere:
                //     IUGG 1975
                m_dEquatorialRadiusInMeters = 6378137.0;
                m_dPolarRadiusInMeters      = 6378137.0;
                break; //case eEARTH_ELLIPSOIDS.Perfect_Sphere:
            case eEARTH_ELLIPSOIDS.Airy:
                //     Airy 1830
                m_dEquatorialRadiusInMeters = 6377563.396;
                m_dPolarRadiusInMeters      = 6356256.909237000268;
                break; //case eEARTH_ELLIPSOIDS.Airy:
            case eEARTH_ELLIPSOIDS.Austrailian_National:
                //     Australian National
                m_dEquatorialRadiusInMeters = 6378160.0;
                m_dPolarRadiusInMeters      = 6356774.719195;
                break; //case eEARTH_ELLIPSOIDS.Austrailian_National:
            case eEARTH_ELLIPSOIDS.Bessell_1841:
                //     Bessell 1841
                m_dEquatorialRadiusInMeters = 6377397.155;
                m_dPolarRadiusInMeters      = 6356078.962818;
                m_dScalingFactor            = 1.0;              
                m_dCentralMeridian          = dCM0;
                break; //case eEARTH_ELLIPSOIDS.Bessell_1841:
            case eEARTH_ELLIPSOIDS.Bessel_1841_Nambia:
                //     Bessel 1841 (Nambia) 
                m_dEquatorialRadiusInMeters = 6377483.865;
                m_dPolarRadiusInMeters      = 6356165.382966;
                break; //case eEARTH_ELLIPSOIDS.Bessel_1841_Nambia
            case eEARTH_ELLIPSOIDS.Clarke_1866:
                //     Clarke 1866
                m_dEquatorialRadiusInMeters = 6378206.4;
                m_dPolarRadiusInMeters      = 6356583.799999;
                break; //case eEARTH_ELLIPSOIDS.Clarke_1866:
            case eEARTH_ELLIPSOIDS.Clarke_1880:
                //     Clarke 1880
                m_dEquatorialRadiusInMeters = 6378249.145;
                m_dPolarRadiusInMeters      = 6356514.8695499999820;
                break; //case eEARTH_ELLIPSOIDS.Clarke_1880:
            case eEARTH_ELLIPSOIDS.Everest:
                //     Everest
                m_dEquatorialRadiusInMeters = 6377276.345;
                m_dPolarRadiusInMeters      = 6356075.4131399998440;
                break; //case eEARTH_ELLIPSOIDS.Everest:
            case eEARTH_ELLIPSOIDS.Fischer_1960_Mercury:
                //     Fisher 1960 (Mercury)
                m_dEquatorialRadiusInMeters = 6378166.0;
                m_dPolarRadiusInMeters      = 6356784.283607;
                break; //case eEARTH_ELLIPSOIDS.Fischer_1960_Mercury:
            case eEARTH_ELLIPSOIDS.Fischer_1968:
                //     Fisher 1968
                m_dEquatorialRadiusInMeters = 6378150.0;
                m_dPolarRadiusInMeters      = 6356768.337244;
                break; //case eEARTH_ELLIPSOIDS.Fischer_1968:
            case eEARTH_ELLIPSOIDS.GRS_1967:
                //     GRS 1967
                m_dEquatorialRadiusInMeters = 6378160.0;
                m_dPolarRadiusInMeters      = 6356774.516091;
                break; //case eEARTH_ELLIPSOIDS.GRS_1967:
            case eEARTH_ELLIPSOIDS.GRS_1980:
                //     GRS 1980
                m_dEquatorialRadiusInMeters = 6378137.0;
                m_dPolarRadiusInMeters      = 6356752.31414;
                break; //case eEARTH_ELLIPSOIDS.GRS_1980:
            case eEARTH_ELLIPSOIDS.Helmert_1906:
                //     Helmert 1906
                m_dEquatorialRadiusInMeters = 6378200.0;
                m_dPolarRadiusInMeters      = 6356818.169628;
                break; //case eEARTH_ELLIPSOIDS.Helmert_1906:
            case eEARTH_ELLIPSOIDS.Hough:
                //     Hough
                m_dEquatorialRadiusInMeters = 6378270.0;
                m_dPolarRadiusInMeters      = 6356794.343434;
                break; //case eEARTH_ELLIPSOIDS.Hough:
            case eEARTH_ELLIPSOIDS.International:
                //     International
                m_dEquatorialRadiusInMeters = 6378388.0;
                m_dPolarRadiusInMeters      = 6356911.946128;
                break; //case eEARTH_ELLIPSOIDS.International:
            case eEARTH_ELLIPSOIDS.Krassovsky:
                //     Krassovsky
                m_dEquatorialRadiusInMeters = 6378245.0;
                m_dPolarRadiusInMeters      = 6356863.0187729997560;
                break; //case eEARTH_ELLIPSOIDS.Krassovsky:
            case eEARTH_ELLIPSOIDS.Modified_Airy:
                //     Modified Airy
                m_dEquatorialRadiusInMeters = 6377340.189;
                m_dPolarRadiusInMeters      = 6356034.447939;
                break; //case eEARTH_ELLIPSOIDS.Modified_Airy:
            case eEARTH_ELLIPSOIDS.Modified_Everest:
                //     Modified Everest
                m_dEquatorialRadiusInMeters = 6377304.063;
                m_dPolarRadiusInMeters      = 6356103.038993;
                break; //case eEARTH_ELLIPSOIDS.Modified_Everest:
            case eEARTH_ELLIPSOIDS.Modified_Fischer_1960:
                //     Modified Fisher 1960 
                m_dEquatorialRadiusInMeters = 6378155.0;
                m_dPolarRadiusInMeters      = 6356773.320483;
                break; //case eEARTH_ELLIPSOIDS.Modified_Fischer_1960:
            case eEARTH_ELLIPSOIDS.South_American_1969:
                //     South American 1969  
                m_dEquatorialRadiusInMeters = 6378160.0;
                m_dPolarRadiusInMeters      = 6356774.719195;
                break; //case eEARTH_ELLIPSOIDS.South_American_1969:
            case eEARTH_ELLIPSOIDS.Topex_Poseidon_Pathfinder_ITRF:
                //     Topex/Poseidon Pathfinder
                m_dEquatorialRadiusInMeters = 6378136.30;
                m_dPolarRadiusInMeters      = 6356751.600562938;
                break; //case eEARTH_ELLIPSOIDS.Topex_Poseidon_Pathfinder_ITRF:
            case eEARTH_ELLIPSOIDS.WGS_60:
                //     WGS 60
                m_dEquatorialRadiusInMeters = 6378165.0;
                m_dPolarRadiusInMeters      = 6356783.286959;
                break; //case eEARTH_ELLIPSOIDS.WGS_60:
            case eEARTH_ELLIPSOIDS.WGS_66:
                //     WGS 66    
                m_dEquatorialRadiusInMeters = 6378145.0;
                m_dPolarRadiusInMeters      = 6356759.769489;
                break; //case eEARTH_ELLIPSOIDS.WGS_66:
            case eEARTH_ELLIPSOIDS.WGS_72:
                //     WGS 72   
                m_dEquatorialRadiusInMeters = 6378135.0;
                m_dPolarRadiusInMeters      = 6356750.520016;
                break; //case eEARTH_ELLIPSOIDS.WGS_72:
            case eEARTH_ELLIPSOIDS.WGS_84:
                //     WGS 84
                m_dEquatorialRadiusInMeters = 6378137.0;
                m_dPolarRadiusInMeters      = 6356752.3142451792600;
                break; //case eEARTH_ELLIPSOIDS.WGS_84:
            // Unknown identifiers zero the radii. The scaling factor and central meridian set
            // above stay at 1.0 and 0.0.
            default:
                m_eEllipsoidID = eEARTH_ELLIPSOIDS.Unknown;
                Initialize();
                break;
        } // switch (eEllipsoid_identifier)

        // Flattening must be computed before e², because ComputeEccentricitySquared reads
        // m_dFlattening.
        ComputeFlattening();
        ComputeEccentricitySquared();
    }

    /// <summary>
    /// Berechnung von die polarer Koordinaten (horizontale SinusBogen, vertikaler SinusBogen und Hoehe) von kartesischer Koordinaten
    /// [lat / lon / Hoehe] 
    /// [[Index(Angelsachsen): Calculate the polar coordinates (horizontal sin arc, vertical sin arc, and
    /// height) of Cartesian coordinates [lat / lon / height]]]. 
    /// Berechnung erfolgt auf der Grundlage eines Referenzellipsoiden. 
    /// </summary>
    public void ConvertCartesian2Polar(Point3D CartKoord, CL_aldenorPolarPoint PolarKoord) {
        // Iterates tan(latitude) from X, Y, Z in metres and writes latitude and longitude in
        // degrees plus ellipsoidal height. After 1024 iterations without convergence, all three
        // outputs are set to zero.
        double  mdA          = 0.0; 
        double  mdB          = 0.0; 
        double  mdC          = 0.0; 
        double  mdD          = 0.0;
        double  mdE          = 0.0;
        double  mdH          = 0.0; 
        double  mdI          = 0.0; 
        double  mdL          = 0.0; 
        double  mdM          = 0.0;
        double  mdG          = 0.0;
        
        uint mdN          = 0;
        uint mnMaxIteration  = 1024;

        bool   mbConvergent = false; 
                                         
        // a·e², which is the numerator of the e²·N·cos(phi) correction applied in each step.
        mdA = m_dEquatorialRadiusInMeters * m_dEccentricitySquared;
        // Distance from the polar axis, sqrt(x² + y²).
        mdB = Math.Sqrt(CartKoord.X * CartKoord.X + CartKoord.Y * CartKoord.Y);  //x²+y² 
        mdD = CartKoord.Z;
        mdE = 1.0 - m_dEccentricitySquared;

        // The starting value is tan(phi) ≈ z / (p·(1 - e²)), which is exact at zero height.
        mdC = mdD / mdB / mdE;                                        
        while (!mbConvergent && mdN < mnMaxIteration ) {
            mdG = mdH;
            mdH = mdC;  
            mdI = mdE * mdC * mdC;
            // This equals e²·N·cos(phi), rewritten in terms of tan(phi) as a·e² / sqrt(1 + (1 -
            // e²)·tan²(phi)).
            mdL = mdA / Math.Sqrt(1 + mdI);
            mdM = mdB - mdL;
            mdC = mdD / mdM;
            mdN++;

            // The test is written as !(difference > 1E-21), so a NaN difference also ends the loop
            // as converged.
            // A value that repeats the one from two steps earlier is alternating between adjacent
            // doubles and counts as converged too.
            if (!(Math.Abs(mdC - mdH) > 1E-21) || mdC == mdG)  mbConvergent = true; 
        } //while (!mbConvergent) {                                        

        if (mbConvergent) {
            double mdPhi, mdSinphi, mdCosphi, mdW, mdN1, mdHeight;
            mdPhi = Math.Atan(mdC); 
            PolarKoord.m_dUpDownAngleInDegrees = aldenorGeo.Rad2Grad(mdPhi);
            mdSinphi   = Math.Sin(mdPhi);
            mdCosphi   = Math.Cos(mdPhi);
            
            double mdLambda = Math.Atan2(CartKoord.Y, CartKoord.X); 
            PolarKoord.m_dLeftRightAngleInDegrees = aldenorGeo.Rad2Grad(mdLambda); 

            // W = sqrt(1 - e²·sin²(phi)), the denominator of the prime-vertical radius N.
            mdW         = Math.Sqrt(1.0 - m_dEccentricitySquared * mdSinphi * mdSinphi); 
            mdN1        = m_dEquatorialRadiusInMeters / mdW;   

            // 0.7854 ≈ pi/4. Below 45° latitude the height is taken from p / cos(phi), and above
            // it from z / sin(phi), so the smaller of cos and sin is never the divisor.
            if (Math.Abs(mdPhi) < 0.7854) {                     
                mdHeight = mdB / mdCosphi - mdN1;
            } else {
                // h = z / sin(phi) - N·(1 - e²).
                mdHeight = mdD / mdSinphi - mdN1 + m_dEccentricitySquared * mdN1;
            }
            PolarKoord.m_dDistanceFromSurfaceInMeters = mdHeight; 
        } else {
            PolarKoord.m_dUpDownAngleInDegrees          = 0.0;
            PolarKoord.m_dLeftRightAngleInDegrees       = 0.0;
            PolarKoord.m_dDistanceFromSurfaceInMeters   = 0.0;            
        } //if (mbConvergent) {
    } //ConvertCartesian2Polar()
    
    //************************************************************************************
    //    Subroutine : Convert_Polar2Cartesian
    //
    //    Purpose    : Convert earth centered polar coordinates to earth centered cartesian coordinates given an appropriate ellipsoid.
    //    
    //    Inputs     : PolarKoord         Polar coordinates
    //    Outputs    : CartKoord          Cartesian coordinates
    //
    //    Calls      : Grad2Rad()
    //************************************************************************************
    public void ConvertPolar2Cartesian(CL_aldenorPolarPoint PolarKoord, Point3D CartKoord) {
        // Angles are in degrees and the height is in metres. For example, latitude 0, longitude 0
        // and height 0 on WGS 84 give X = 6378137, Y = 0, Z = 0.
        double  mdPhi        = 0.0;
        double  mdLambda     = 0.0; 
        double  mdSinphi     = 0.0;
        double  mdCoslambda  = 0.0;
        double  mdCosphi     = 0.0; 
        double  mdW          = 0.0; 
        double  mdH          = 0.0;

        mdPhi       = aldenorGeo.Grad2Rad(PolarKoord.m_dUpDownAngleInDegrees);
        mdLambda    = aldenorGeo.Grad2Rad(PolarKoord.m_dLeftRightAngleInDegrees);
 
        mdSinphi    = Math.Sin(mdPhi);
        mdCoslambda = Math.Cos(mdLambda);
        mdCosphi    = Math.Cos(mdPhi);
        // W = sqrt(1 - e²·sin²(phi)). The radius N is mdR on the next line.
        mdW         = Math.Sqrt(1 - m_dEccentricitySquared * mdSinphi * mdSinphi);
        double mdR  = m_dEquatorialRadiusInMeters / mdW;
 
        mdH = (mdR + PolarKoord.m_dDistanceFromSurfaceInMeters) * mdCosphi * mdCoslambda;
        CartKoord.X = mdH;
        mdH = (mdR + PolarKoord.m_dDistanceFromSurfaceInMeters) * mdCosphi * Math.Sin(mdLambda);
        CartKoord.Y = mdH;
        // The Z axis uses N·(1 - e²), because the meridian ellipse is flattened toward the poles.
        mdH = (mdR * (1- m_dEccentricitySquared) + PolarKoord.m_dDistanceFromSurfaceInMeters) * mdSinphi;
        CartKoord.Z = mdH;
    } //ConvertPolar2Cartesian
    
    //    Subroutine : PUWG_Iso2Geo
    //
    //    Purpose    : XYZ-Zuordnung (Berechnung der sphaerischen Breiten- und Laengenkoordinaten)
    //
    //    Inputs     : gkr,gkh            Koordination im Gauss-Krueger-System Rechtswert, Hochwert
    //    Outputs    : lgrad,bgrad        Geo-Koordinaten (bezogen auf das aktive Ellipsoid)
    
    public void Iso2Geo(double gkr, double gkh, out double lgrad, out double bgrad)
    {
        // 180/pi. Inputs are the Rechtswert (easting) and Hochwert (northing) in metres. Outputs
        // are longitude and latitude in degrees on the active ellipsoid.
        double rad = 57.29577951308232;
        double xE, yN, b, l, bf;
        double a, b_axis, c;

        xE = gkr;
        yN = gkh;

        a        = m_dEquatorialRadiusInMeters;
        c        = m_dEccentricitySquared;
        b_axis   = a*(1.0 - m_dFlattening);
        // n is the third flattening (a - b) / (a + b), which drives the meridian-arc series.
        double n        = (a - b_axis) / (a + b_axis);
        double n2 = n*n;
        double n3 = n2*n;
        double n4 = n2*n2;
        // Second eccentricity squared, e'² = e² / (1 - e²).
        double rho2 = c / (1.0 - c);

        yN /= m_dScalingFactor;
        // Removes the zone prefix, central meridian / 3 × 1,000,000. For example, meridian 9°
        // strips 3,000,000, then the 500,000 false easting is removed. Rechtswert 3,500,000
        // therefore maps to longitude 9°.
        xE -= m_dCentralMeridian / 3.0 * 1000000.0;
        xE = (xE - 500000.0) / m_dScalingFactor;

        // Rectifying latitude obtained from the northing by inverting the meridian arc length.
        double bs = (1.0 + n) / a * yN / (1.0 + n2 / 4.0 + n4 / 64.0);
        // Footpoint latitude, the latitude on the central meridian whose arc length equals the
        // northing.
        bf = bs
            + 1.5 * n * (1.0 - 0.5625 * n2) * Math.Sin(2.0 * bs)
            + n2 / 16.0 * (21.0 - 27.5 * n2) * Math.Sin(4.0 * bs)
            + 1.5729166666666667 * n3 * Math.Sin(6.0 * bs);

        double bhs = Math.Sin(bf);
        double bcs = Math.Cos(bf);
        double bcs2 = rho2*bcs*bcs;
        // Prime-vertical radius N at the footpoint latitude.
        double anb = a/Math.Sqrt(1.0-c*bhs*bhs);
        double ttbf = Math.Tan(bf);
        double ttbf2 = ttbf*ttbf;
        double ttbf4 = ttbf2*ttbf2;
        // Easting as a fraction of N. The series below is truncated after the e⁴ terms, so
        // accuracy drops as the distance from the central meridian grows.
        double e = xE/anb;
        double e2 = e * e;
        b = (bf - 0.5 * ttbf * e2 * (1.0 + bcs2 - (5.0 + 3.0 * ttbf2 + 6.0 * bcs2 - 6.0 * bcs2 * ttbf2) / 12.0 * e2)) * rad;
        l = (e / bcs * (1.0 - e2 / 6.0 * (1.0 + 2.0 * ttbf2 + bcs2 - (5.0 + 28.0 * ttbf2 + 24.0 * ttbf4) / 20.0 * e2))) * rad;

        // The series gives the longitude offset from the zone's central meridian.
        l = m_dCentralMeridian + l;

        lgrad = l;
        bgrad = b;
    } //Iso2Geo(double gkr, double gkh, out double lgrad, out double bgrad) 

    /// <summary>
    /// XYZ-Zuordnung (Berechnung der sphaerischen Breiten- und Laengenkoordinaten)
    /// [[Index(Angelsachsen): XYZ association (calculation of the spherical latitude and longitude coordinates)]]
    /// </summary>
    /// <param name="clPktCartesian">Koordinaten im Gauss-Krueger-System Hochwert, Rechtswert</param>
    /// [[Index(Angelsachsen): coordinates in the Gauss-Krueger system Vertical value, Legal value]]
    /// <param name="clPktPolar">Ausgabe Geo-Koordinaten (bezogen auf das aktive Ellipsoid)</param>
    /// [[Index(Angelsachsen): output Geo-coordinates (in relation to the active ellipsoid)]]
    public void Iso2Geo(Point3D clPktCartesian, CL_aldenorPolarPoint clPktPolar) {
        double LeftRight = 0.0; 
        double UpDown = 0.0;
        // X is read as the Rechtswert and Y as the Hochwert. The height of clPktPolar is left
        // unchanged.
        this.Iso2Geo(clPktCartesian.X, clPktCartesian.Y, out LeftRight, out UpDown);

        clPktPolar.m_dLeftRightAngleInDegrees = LeftRight;                
        clPktPolar.m_dUpDownAngleInDegrees = UpDown;
    }// public void Iso2Geo(Point3D clPktCartesian, CL_aldenorPolarPoint clPktPolar)

    
    public void Geo2Iso(double lgrad, double bgrad, out double gkr, out double gkh)
    {
        // Inverse of Iso2Geo. Takes longitude and latitude in degrees and returns the Rechtswert
        // (gkr) and Hochwert (gkh) in metres.
        double rad = 57.29577951308232;
        double yE, xN;
        double bh;

        double l = lgrad;
        double b = bgrad;
        double a = m_dEquatorialRadiusInMeters;
        double c = m_dEccentricitySquared;
        double a_axis = a*(1.0 - m_dFlattening);
        double n = (a - a_axis) / (a + a_axis);
        double n2 = n * n;
        double n3 = n2 * n;
        double n4 = n2 * n2;
        double rho2 = c / (1.0 - c);
        double dl1 = l - m_dCentralMeridian;
        bh = b/rad;
        dl1 /= rad;

        double bths = Math.Tan(bh);
        double bths2 = bths*bths;
        double bcs = Math.Cos(bh);
        double bcs2 = bcs*bcs;
        double rho2cs2 = rho2*bcs2;
        // Prime-vertical radius N, written as a² / sqrt(a²·cos² + b²·sin²).
        double anb = (a * a) / Math.Sqrt(a * a * bcs2 + a_axis * a_axis * Math.Sin(bh) * Math.Sin(bh));
        // Meridian arc length from the equator, as a series in n, scaled by a / (1 + n) on the
        // next line.
        double yN = (1.0 + 1.0 / 4.0 * n2 + 1.0 / 64.0 * n4) * bh - 3.0 / 2.0 * n * (1.0 - 1.0 / 8.0 * n2) * Math.Sin(2.0 * bh) + 15.0 / 16.0 * n2 * (1.0 - 1.0 / 4.0 * n2) * Math.Sin(4.0 * bh) - 35.0 / 48.0 * n3 * Math.Sin(6.0 * bh);
        yN = a / (1.0 + n) * yN;

        // Northing and easting series in the longitude offset dl1 (radians), truncated at the
        // fourth and fifth order respectively.
        xN = yN + anb / 2.0 * bths * (dl1 * dl1) * bcs2 * (1.0 + 1.0 / 12.0 * (5.0 - bths2 + 9.0 * rho2cs2) * (dl1 * dl1) * bcs2);
        yE = (anb * bcs * dl1 * (1.0 + 1.0 / 6.0 * (dl1 * dl1) * bcs2 * (1.0 - bths2 + rho2cs2 + 0.05 * (dl1 * dl1) * bcs2 * (5 - 18.0 * bths2 + bths2 * bths2))));
        xN = xN * m_dScalingFactor;
        yE = yE * m_dScalingFactor;
        yE += 500000.0;
        // Adds the 500,000 false easting and the zone prefix. This is the exact inverse of the
        // shift in Iso2Geo.
        yE += m_dCentralMeridian / 3.0 * 1000000.0;

        gkr = yE;
        gkh = xN;
    } //Geo2Iso(double lgrad, double bgrad, out double gkr, out double gkh)
    
    /// <summary>
    /// Berechnung der Gauss-Krueger-Koordinaten aus Breiten- und Laengenkoordinaten
    /// [[Index(Angelsachsen): calculation of Gauss-Krueger coordinates from latitude and longitude coordinates]]
    /// </summary>
    /// <param name="clPktPolar">Quellkoordinaten bezogen auf das aktive Ellipsoid</param>
    /// [[Index(Angelsachsen): Source coordinates related to the active ellipsoid]]
    /// <param name="clPktCartesian">Zielkoordinaten</param>
    /// [[Index(Angelsachsen): Target coordinates]]
    public void Geo2Iso(CL_aldenorPolarPoint clPktPolar, Point3D clPktCartesian) {
        double Gaus_Kruger_Hochwert = 0.0;                        
        double Gaus_Kruger_Rechtswert = 0.0;
        this.Geo2Iso(clPktPolar.m_dLeftRightAngleInDegrees, clPktPolar.m_dUpDownAngleInDegrees, 
                     out Gaus_Kruger_Hochwert, out Gaus_Kruger_Rechtswert);

        // X receives gkr (the easting) and Y receives gkh (the northing). This matches the order
        // Iso2Geo reads, so a point round-trips.
        clPktCartesian.X = Gaus_Kruger_Hochwert;
        clPktCartesian.Y = Gaus_Kruger_Rechtswert;
    }//public void Geo2Iso(CL_aldenorPolarPoint clPktPolar, Point3D clPktCartesian)       
    
    // m_       Dezimalgrad in die sexagesimale Graddarstellung
    //             [Index(Angelsachsen): decimal degrees in the sexagesimal degree representation]
    public static void DecDeg2SexaDeg(double l, out int lg, out int lm, out double ls) {
        double sl;
        // The int cast truncates toward zero, so for negative input the degrees, minutes and
        // seconds all come out negative. For example, 12.5125 gives 12°, 30', 45", and -12.5125
        // gives -12, -30, -45.
        int g = (int) l;
        sl = (l - g) * 60.0;
        int m = (int) sl;
        // Seconds are taken from the full fraction minus the whole minutes.
        sl = (l - g) * 3600.0 - m * 60.0;
        lg = g;
        lm = m;
        ls = sl;
    } //DecDeg2SexaDeg()

} //class CL_aldenorEarth
