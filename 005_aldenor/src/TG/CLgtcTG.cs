/*
 * Provides XY-plane geometry: tolerance comparisons, an angle encoding with conversions, line and
 * circle intersections, common tangents of two circles, point-on-segment tests and
 * point-in-polygon tests on linked-list polygons. Every comparison goes through the PARM helpers,
 * which read the shared static tolerance georoundoff. Many routines report problems through the
 * shared static geostatus rather than exceptions, so callers read it right after the call.
 * CreatePoly2D rotates the input points, then orders them clockwise from the lowest point through
 * tg_orderpolygon. The polygon tests cast a horizontal ray and count edge crossings in xx_inside.
 */
#nullable disable

using System;
using System.Collections;
using aldenor.GEO;

namespace aldenor.TG
{
    public class CLgtcTG
    {
        /// <summary>
        /// Tolerance used by every PARM comparison. The zero tests use it as an absolute bound; the
        /// two-value tests add a part relative to the second argument. Changing it through
        /// georoundoff shifts every geometric decision in the class.
        /// </summary>
        private static double m_dGeoRoundoff = 1E-7;
        /// <summary>
        /// The georoundoff setter keeps this at twice the roundoff, so it should only be changed
        /// through that setter.
        /// </summary>
        private static double m_dGeoRoundoff2 = 2E-7;
        /// <summary>
        /// Last status code, 0 for success. Values set in this class include 1 for an unknown mode,
        /// 2 for coincident points in arcangle, 4 for a zero direction in normal_ple, 16 for
        /// concentric circles, 19 and 20 in angleparmtan, and 40 for a null polygon. Nested calls
        /// overwrite it: arcangle resets it through quadrant and angleparmtan.
        /// </summary>
        private static int m_nGeoStatus = 0;

        public static int geostatus
        {
            get { return m_nGeoStatus; }
            set { m_nGeoStatus = value; }
        }

        /// <summary>
        /// Setting the tolerance updates both roundoff fields together, keeping the second at
        /// double the first.
        /// </summary>
        public static double georoundoff
        {
            get { return m_dGeoRoundoff; }
            set
            {
                m_dGeoRoundoff = value;
                m_dGeoRoundoff2 = value + value;
            }
        }

        /// <summary>
        /// Used by the routines below to report a status without going through the public property.
        /// </summary>
        internal static void setgeostatus(int nValue) { CLgtcTG.m_nGeoStatus = nValue; }

        const int X = 0;
        const int Y = 1;
        const int Z = 2;

        const double ARADIAN = 57.2957795131;         // angle in degrees
        const double PI = 3.14159265358979323846;     // pi

        /// <summary>
        /// Quarter-turn boundaries that angleparmtan adds and quadrant tests against in radian
        /// mode.
        /// </summary>
        public const double RADIAN45 = (PI / 4.0);
        public const double RADIAN90 = (PI / 2.0);
        public const double RADIAN135 = (3.0 * PI / 4.0);
        public const double RADIAN180 = PI;
        public const double RADIAN225 = (5.0 * PI / 4.0);
        public const double RADIAN270 = (3.0 * PI / 2.0);
        public const double RADIAN315 = (7.0 * PI / 4.0);
        public const double RADIAN360 = (2.0 * PI);

        /// <summary>
        /// Splits off the floor, not the truncated integer part, so the returned fraction always
        /// lies in [0,1). For -1.25, dPart becomes -2 and the result is 0.75. In angleparmtan the
        /// input is already non-negative.
        /// </summary>
        public static double modf(double dValue, //IN
                                  out double dPart)  //OUT
        {
            return dValue - (dPart = Math.Floor(dValue));
        }

        /// <summary>
        /// The tolerance is roundoff plus roundoff times |parm2|, so it grows with the second
        /// argument only and swapping the arguments can change the answer for large values. With
        /// roundoff 1E-7 and parm2 = 1000 the tolerance is about 1.001E-4, so 1000.0001 counts as
        /// equal.
        /// </summary>
        public static bool PARMEQ(double parm1, double parm2)
        {
            if (Math.Abs(parm1 - parm2) <= CLgtcTG.georoundoff + CLgtcTG.georoundoff * Math.Abs(parm2))
                return true;
            return false;
        }

        /// <summary>
        /// Accepts parm1 down to parm2 minus the same tolerance as PARMEQ, so it is the exact
        /// complement of PARMLT.
        /// </summary>
        public static bool PARMGE(double parm1, double parm2)
        {
            if (parm1 >= parm2 - (CLgtcTG.georoundoff + CLgtcTG.georoundoff * Math.Abs(parm2)))
                return true;
            return false;
        }

        /// <summary>
        /// parm1 must exceed parm2 by more than the tolerance, making this the exact complement of
        /// PARMLE.
        /// </summary>
        public static bool PARMGT(double parm1, double parm2)
        {
            if (parm1 > parm2 + (CLgtcTG.georoundoff + CLgtcTG.georoundoff * Math.Abs(parm2)))
                return true;
            return false;
        }

        /// <summary>
        /// True whenever PARMGT is false; values slightly above parm2 still count as less-or-equal.
        /// </summary>
        public static bool PARMLE(double parm1, double parm2)
        {
            if (parm1 <= parm2 + (CLgtcTG.georoundoff + CLgtcTG.georoundoff * Math.Abs(parm2)))
                return true;
            return false;
        }

        /// <summary>
        /// True only when parm1 is below parm2 by more than the tolerance; exact complement of
        /// PARMGE.
        /// </summary>
        public static bool PARMLT(double parm1, double parm2)
        {
            if (parm1 < parm2 - (CLgtcTG.georoundoff + CLgtcTG.georoundoff * Math.Abs(parm2)))
                return true;
            return false;
        }

        /// <summary>
        /// Exact complement of PARMEQ, using the same asymmetric tolerance based on parm2.
        /// </summary>
        public static bool PARMNE(double parm1, double parm2)
        {
            if (Math.Abs(parm1 - parm2) > CLgtcTG.georoundoff + CLgtcTG.georoundoff * Math.Abs(parm2))
                return true;
            return false;
        }

        /// <summary>
        /// Uses the roundoff as an absolute bound with no relative part, so differences of large
        /// coordinates are judged more strictly than PARMEQ would judge the coordinates themselves.
        /// </summary>
        public static bool PARMZERO(double parm)
        {
            if (Math.Abs(parm) <= CLgtcTG.georoundoff)
                return true;
            return false;
        }

        /// <summary>
        /// The zero tests form complementary pairs: GEZERO with LTZERO, GTZERO with LEZERO, and
        /// ZERO with NOTZERO.
        /// </summary>
        public static bool PARMGEZERO(double parm)
        {
            if (parm >= -CLgtcTG.georoundoff)
                return true;
            return false;
        }

        public static bool PARMGTZERO(double parm)
        {
            if (parm > CLgtcTG.georoundoff)
                return true;
            return false;
        }

        public static bool PARMLEZERO(double parm)
        {
            if (parm <= CLgtcTG.georoundoff)
                return true;
            return false;
        }

        public static bool PARMLTZERO(double parm)
        {
            if (parm < -CLgtcTG.georoundoff)
                return true;
            return false;
        }

        public static bool PARMNOTZERO(double parm)
        {
            if (Math.Abs(parm) > CLgtcTG.georoundoff)
                return true;
            return false;
        }

        public static void settozero(double parm1)
        {
            if (PARMZERO(parm1))
                parm1 = 0.0;
        }

        /// <summary>
        /// Returns 0 instead of an infinite value when x lies within the roundoff of zero, so
        /// callers that cannot accept 0 test the value first, as intersect_ls does with its
        /// denominator.
        /// </summary>
        public static double inverse(double x)
        {
            if (PARMZERO(x))
                return 0.0;
            return 1.0 / x;
        }

        /// <summary>
        /// Returns num1 only when it beats num2 by more than the tolerance, so near-ties keep num2.
        /// tg_inonpolygon passes the running maximum second, so near-equal X values leave it
        /// unchanged.
        /// </summary>
        internal static double gu_max_number(double num1, double num2)
        {
            return PARMGT(num1, num2) ? num1 : num2;
        }

        /// <summary>
        /// Compares only X and Y with the absolute roundoff; Z is ignored.
        /// </summary>
        public static bool samepnt(Point3D p1, Point3D p2)
        {
            if (PARMZERO(p1.X - p2.X) && PARMZERO(p1.Y - p2.Y))
                return true;
            return false;
        }

        /// <summary>
        /// Planar distance, delegated to Point3D.Distance2D.
        /// </summary>
        public static double distance(Point3D p1, Point3D p2)
        {
            return p1.Distance2D(p2);
        }

        /// <summary>
        /// Gives the direction of ep seen from cp. It first builds a parameter in [0,4): the
        /// quarter index plus the tangent of half the angle inside that quarter. gmode 0 returns
        /// this raw parameter, 1 degrees, 2 radians and 3 the grad scale. For cp (0,0) and ep (1,1)
        /// the parameter is tanhalfangle(1) = 0.4142, and mode 2 turns it into 0.7854, which is
        /// RADIAN45.
        /// </summary>
        public static double arcangle(int gmode, Point3D cp, Point3D ep)
        {
            double tha, wi;
            Point3D p = new Point3D();

            // Coincident points have no direction: status 2 is set and 0 is returned.
            geostatus = 0;
            wi = 0.0;
            double dx = ep.X - cp.X;
            double dy = ep.Y - cp.Y;
            if (PARMZERO(dx) && PARMZERO(dy))
            {
                setgeostatus(2);
                return (0.0);
            }
            tha = 0.0;
            p.X = dx; p.Y = dy;
            // quadrant mode 0 classifies the difference vector. Points with a near-zero coordinate
            // go to the lower-numbered quarter: (0,1) gives 1, (-1,0) gives 2 and (0,-1) gives 4.
            int j = quadrant(0, tha, p);
            switch (j)
            {
                case 1:
                    // Inside the first quarter dy/dx is the tangent of the angle. dx near zero
                    // means straight up, which is exactly 1.0, a quarter turn.
                    if (PARMGTZERO(dx)) wi = tanhalfangle(dy / dx);
                    else wi = 1.0;
                    break;
                case 2:
                    // Measures the angle past the first quarter: -dx/dy is its tangent. For (-1,1)
                    // the parameter is 1 + 0.4142 = 1.4142, which is 135 degrees; dy near zero
                    // gives exactly 2.
                    if (PARMGTZERO(dy)) wi = 1.0 + tanhalfangle(-dx / dy);
                    else wi = 2.0;
                    break;
                case 3:
                    // For (-1,-1), dy/dx = 1, so the parameter is 2.4142, which is 225 degrees.
                    if (PARMLTZERO(dx)) wi = 2.0 + tanhalfangle(dy / dx);
                    else wi = 3.0;
                    break;
                case 4:
                    // For (1,-1), -dx/dy = 1, so the parameter is 3.4142, which is 315 degrees.
                    if (PARMLTZERO(dy)) wi = 3.0 + tanhalfangle(-dx / dy);
                    else wi = 0.0;
                    break;
            }
            // Each gmode is shifted by one when passed to angleparmtan; an unknown gmode sets
            // status 1 and returns 0.
            switch (gmode)
            {
                case 0: break;
                case 1: wi = angleparmtan(0, wi); break;
                case 2: wi = angleparmtan(1, wi); break;
                case 3: wi = angleparmtan(2, wi); break;
                default: setgeostatus(1); return (0.0);
            }
            return (wi);
        }

        /// <summary>
        /// Reverses arcangle's encoding. The integer part of tha picks the quarter, and the
        /// fraction f becomes 2·atan(f), an angle below a quarter turn. A matching quarter offset
        /// is then added in the chosen unit. Zero returns 0 with status 0, and negative input sets
        /// status 20 and returns 0. For tha = 1.4142 in mode 1, the fraction 0.4142 gives 0.7854,
        /// plus RADIAN90 makes 2.3562.
        /// </summary>
        public static double angleparmtan(int gmode, double tha)
        {
            double tw, xx;
            setgeostatus(0);	// korrekt
            xx = tha;
            if (PARMLEZERO(xx))
            {
                if (PARMZERO(xx))
                    return (0.0);
                setgeostatus(20); return (0.0);
            }
            // Removes whole turns so the quarter tests below see a value under 4.
            while (PARMGE(xx, 4.0))
                xx = xx - 4.0;
            double xx2;
            // Uses tan(2·atan(f)) in reverse: f is the tangent of half the angle inside the
            // quarter.
            tw = Math.Atan(modf(xx, out xx2)) * 2.0;
            // Each mode adds quarter offsets in its own unit: 90 for degrees, RADIAN90 for radians
            // and 100 for the grad scale.
            switch (gmode)
            {
                case 0:
                    double w = degrees(tw);
                    if (PARMLT(xx, 1.0)) return w;
                    if (PARMGE(xx, 1.0) && PARMLT(xx, 2.0)) return 90.0 + w;
                    if (PARMGE(xx, 2.0) && PARMLT(xx, 3.0)) return 180.0 + w;
                    if (PARMGE(xx, 3.0) && PARMLT(xx, 4.0)) return 270.0 + w;
                    // Status 19 marks a parameter that matched no quarter range under the
                    // tolerance tests.
                    setgeostatus(19);
                    return (0.0);
                case 1:
                    if (PARMLT(xx, 1.0)) return tw;
                    if (PARMGE(xx, 1.0) && PARMLT(xx, 2.0)) return RADIAN90 + tw;
                    if (PARMGE(xx, 2.0) && PARMLT(xx, 3.0)) return RADIAN180 + tw;
                    if (PARMGE(xx, 3.0) && PARMLT(xx, 4.0)) return RADIAN270 + tw;
                    setgeostatus(19);
                    return (RADIAN270 + tw);
                case 2:
                    double g = grad(tw);
                    if (PARMLT(xx, 1.0)) return g;
                    if (PARMGE(xx, 1.0) && PARMLT(xx, 2.0)) return 100.0 + g;
                    if (PARMGE(xx, 2.0) && PARMLT(xx, 3.0)) return 200.0 + g;
                    if (PARMGE(xx, 3.0) && PARMLT(xx, 4.0)) return 300.0 + g;
                    setgeostatus(19);
                    return (0.0);
                default:
                    setgeostatus(1);
                    return (0.0);
            }
        }

        /// <summary>
        /// Turns tan θ into tan(θ/2) using (sqrt(1+t²) − 1)/t, so non-negative input yields a value
        /// in [0,1). For t = 1 this gives 0.4142; for t = 1.732 it gives (2 − 1)/1.732 = 0.5774.
        /// The zero guard avoids dividing by zero and returns the limit value 0.
        /// </summary>
        public static double tanhalfangle(double tanparm)
        {
            if (PARMZERO(tanparm))
                return (0.0);
            return ((Math.Sqrt(1.0 + tanparm * tanparm) - 1.0) / tanparm);
        }

        /// <summary>
        /// Mode 0 uses the signs of p1's coordinates and ignores angle. Mode 1 normalises an
        /// arcangle parameter into [0,4) and answers only at the boundaries 0, 1, 2 and 3; any
        /// other value falls through to 0. Mode 2 works in degrees and any other mode in radians.
        /// Those last two use intervals closed at the top: exactly 90 is quarter 1, while 90.5 is
        /// quarter 2.
        /// </summary>
        public static int quadrant(int gmode, double angle, Point3D p1)
        {
            double test;
            setgeostatus(0);
            switch (gmode)
            {
                case 0:
                    if (PARMGEZERO(p1.X) && PARMGEZERO(p1.Y)) return 1;
                    if (PARMLTZERO(p1.X) && PARMGEZERO(p1.Y)) return 2;
                    if (PARMLTZERO(p1.X) && PARMLTZERO(p1.Y)) return 3;
                    return (4);
                case 1:
                    test = angle;
                    while (PARMLTZERO(test))
                        test += 4.0;
                    while (PARMGE(test, 4.0))
                        test -= 4.0;
                    if (PARMZERO(test)) return 1;
                    if (PARMEQ(test, 1.0)) return 2;
                    if (PARMEQ(test, 2.0)) return 3;
                    if (PARMEQ(test, 3.0)) return 4;
                    break;
                case 2:
                    test = angle;
                    while (PARMLTZERO(test))
                        test += 360.0;
                    while (PARMGE(test, 360.0))
                        test -= 360.0;
                    // Degree intervals are [0,90], (90,180] and (180,270]; everything else,
                    // including values just below 360, is quarter 4.
                    if (PARMGEZERO(test) && PARMLE(test, 90.0)) return 1;
                    if (PARMGT(test, 90.0) && PARMLE(test, 180.0)) return 2;
                    if (PARMGT(test, 180.0) && PARMLE(test, 270.0)) return 3;
                    return (4);
                default:
                    test = angle;
                    while (PARMLTZERO(test))
                        test += RADIAN360;
                    while (PARMGE(test, RADIAN360))
                        test -= RADIAN360;
                    if (PARMGEZERO(test) && PARMLE(test, RADIAN90)) return 1;
                    if (PARMGT(test, RADIAN90) && PARMLE(test, RADIAN180)) return 2;
                    if (PARMGT(test, RADIAN180) && PARMLE(test, RADIAN270)) return 3;
                    return (4);
            }
            return (0);
        }

        /// <summary>
        /// Multiplies a radian value by ARADIAN.
        /// </summary>
        public static double degrees(double angle)
        {
            return (angle * ARADIAN);
        }

        /// <summary>
        /// Scales a radian value by a fixed factor; angleparmtan's grad mode adds 100 per quarter
        /// turn to this result.
        /// </summary>
        public static double grad(double angle)
        {
            return (angle * 63.66197723676);
        }

        /// <summary>
        /// Reverse scaling of degrees().
        /// </summary>
        public static double RADIANS(double angle)
        {
            return (angle * 0.01745329252);
        }

        /// <summary>
        /// Reverse scaling of grad(); GonToRadMath relies on it.
        /// </summary>
        public static double RADIANSG(double angle)
        {
            return (angle * 0.01570796326795);
        }

        /// <summary>
        /// Mirrors the input about 100 (phi = 100 − value), lifts a negative result once by 400 and
        /// converts with RADIANSG. An input of 150 gives −50, then 350. Only one lift is applied,
        /// so inputs above 500 still give a negative phi.
        /// </summary>
        public static double GonToRadMath(double dWklGon)
        {
            double dWklngphi = 100 - dWklGon;
            if (dWklngphi < 0) dWklngphi += 400.0;  // Bereich 0 < phi < 400 Gon
            return CLgtcTG.RADIANSG(dWklngphi);  // BogenmaB für Kreisschnitt, Gegenrichtung!
        }


        /// <summary>
        /// Intersects a circle with the segment p1–p2. It computes both crossing points of the
        /// infinite line, then keeps those inside the segment's bounding box. When two survive,
        /// intp1 is the one nearer p1. For a unit circle at the origin and the segment
        /// (−2,0)–(2,0), both (−1,0) and (1,0) are found, nrint is 2, and intp1 is (−1,0).
        /// </summary>
        public static bool intcircleln_ls(CIRCLE_2D c1,       // the circle 
                                          Point3D p1, Point3D p2,   // the line ls
                                          Point3D intp1, Point3D intp2, // the intersection points
                                          out int nrint) // the number of intersection points with the circle c1 on ls
        {
            // Scratch storage used only while swapping the two intersection points.
            LINE_2D ls2 = new LINE_2D();
            nrint = 0;
            PM_LINE_2D ls1 = new PM_LINE_2D();
            ls1.xo = 0.0;
            ls1.yo = 0.0;
            ls1.dx = 0.0;
            ls1.dy = 0.0;
            LINE_2D l = new LINE_2D();
            l.p1.X = p1.X; l.p1.Y = p1.Y;
            l.p2.X = p2.X; l.p2.Y = p2.Y;

            // Builds a unit direction from p2 toward p1 with origin p1, so a line parameter equals
            // a signed distance from p1.
            lineeq_ple(p1, p2, ls1, true);
            // Translation zum Kreismittelpunkt
            double xh = c1.cp.X - ls1.xo;
            // (xh, yh) is the vector from the line origin to the circle centre.
            double yh = c1.cp.Y - ls1.yo;
            // senkrechter Abstand des Kreismittelpunkts der Geraden
            double a = ls1.dx * yh - ls1.dy * xh;
            // r² minus the squared distance is the squared half-chord; a negative value means the
            // line misses the circle.
            double b = c1.rad * c1.rad - a * a;
            if (PARMLTZERO(b))
                return false;	// Kreis und Gerade schneiden sich nicht an diesem Ort
            // a is reused as the dot product: the line parameter of the foot of the perpendicular
            // from the centre.
            a = ls1.dx * xh + ls1.dy * yh;
            if (PARMZERO(b))
            {
                // Gerade ist Tangente des Kreises im Punkt(xint1,yint1)
                // Berührungspunkt
                intp1.X = ls1.xo + ls1.dx * a;
                // A tangent yields the foot point, which counts only if it lies within the
                // segment's box.
                intp1.Y = ls1.yo + ls1.dy * a;
                intp1.Z = c1.cp.Z;
                if (inbetween(l, intp1))
                    nrint = 1;
            }
            else
            {
                // The crossing points lie one half-chord either side of the foot. In the
                // unit-circle example the foot parameter is −2 and the half-chord 1, giving
                // parameters −3 and −1, that is (1,0) and (−1,0).
                b = Math.Sqrt(b);
                double x1 = a - b;
                double x2 = a + b;
                intp1.X = ls1.xo + ls1.dx * x1;
                intp1.Y = ls1.yo + ls1.dy * x1;
                intp1.Z = c1.cp.Z;
                intp2.X = ls1.xo + ls1.dx * x2;
                intp2.Y = ls1.yo + ls1.dy * x2;
                intp2.Z = c1.cp.Z;
                // The points already lie on the line, so a bounding-box test is enough to tell
                // whether they lie on the segment.
                if (inbetween(l, intp1))
                    nrint++;
                if (inbetween(l, intp2))
                {
                    // Only the second point is on the segment, so it moves into intp1; intp1
                    // always holds the first valid point.
                    if (nrint == 0)
                    {
                        intp1.X = intp2.X;
                        intp1.Y = intp2.Y;
                        intp1.Z = c1.cp.Z;
                    }
                    else
                    {
                        // Both are valid, so they are ordered by distance from p1. In the example,
                        // (1,0) is 3 from p1 and (−1,0) is 1, so they swap.
                        xh = p1.X - intp1.X;
                        yh = p1.Y - intp1.Y;
                        a = Math.Sqrt(xh * xh + yh * yh);
                        xh = p1.X - intp2.X;
                        yh = p1.Y - intp2.Y;
                        if (Math.Sqrt(xh * xh + yh * yh) < a)
                        {
                            ls2.p1.X = intp1.X; ls2.p1.Y = intp1.Y;
                            intp1.X = intp2.X;
                            intp1.Y = intp2.Y;
                            intp1.Z = c1.cp.Z;
                            intp2.X = ls2.p1.X;
                            intp2.Y = ls2.p1.Y;
                            intp1.Z = c1.cp.Z;
                        }
                    }
                    nrint++;
                }
            }
            if (nrint > 0) return true;
            return false;
        }

        /// <summary>
        /// Same construction as intcircleln_ls, but for an infinite parametric line with no segment
        /// check. normal_ple rescales the direction of the line it is given. A tangent fills only
        /// intp1 and gives nrint 1; otherwise both points are filled and nrint is 2. No Z value is
        /// written.
        /// </summary>
        public static bool intcircleln_ple(CIRCLE_2D c1,       // the circle 
                                           PM_LINE_2D ple,         // the line ls
                                           Point3D intp1, Point3D intp2,   // the intersection points
                                           out int nrint) // the number of intersection points with the circle c1 on ls
        {
            setgeostatus(0);
            nrint = 0;
            PM_LINE_2D ls1 = ple;
            normal_ple(ls1);
            // A zero direction makes normal_ple set status 4, which is returned as failure.
            if (geostatus != 0)
                return false;	// bad geometry	, error is set
            // Translation zum Kreismittelpunkt
            double xh = c1.cp.X - ls1.xo;
            double yh = c1.cp.Y - ls1.yo;
            // senkrechter Abstand des Kreismittelpunkts der Geraden
            double a = ls1.dx * yh - ls1.dy * xh;
            double b = c1.rad * c1.rad - a * a;
            // A miss returns false while status stays 0, so callers can tell "no intersection"
            // apart from bad input.
            if (PARMLTZERO(b))
                return false;	// Kreis und Gerade schneiden sich nicht an diesem Ort, sont no error here
            a = ls1.dx * xh + ls1.dy * yh;
            if (PARMZERO(b))
            {
                // Gerade ist Tangente des Kreises im Punkt(xint1,yint1)
                // Berührungspunkt
                intp1.X = ls1.xo + ls1.dx * a;
                intp1.Y = ls1.yo + ls1.dy * a;
                nrint = 1;
                return (true);
            }
            b = Math.Sqrt(b);
            double x1 = a - b;
            double x2 = a + b;
            intp1.X = ls1.xo + ls1.dx * x1;
            intp1.Y = ls1.yo + ls1.dy * x1;
            intp2.X = ls1.xo + ls1.dx * x2;
            intp2.Y = ls1.yo + ls1.dy * x2;
            nrint = 2;
            return (true);
        }

        /// <summary>
        /// Finds where two circles cross. It locates the foot of the common chord on the centre
        /// line, then offsets perpendicular by half the chord. The return value equals nrint. For
        /// centres (0,0) and (8,0), both with radius 5, the foot is (4,0), the half-chord is 3,
        /// intp1 is (4,−3) and intp2 is (4,3). Z values come from c1.
        /// </summary>
        public static int intcircles(CIRCLE_2D c1,
                                     CIRCLE_2D c2,
                                     Point3D intp1, Point3D intp2,
                                     out int nrint)
        { //8.36.08 neu
            // intersection of 2 cricles
            nrint = 0;
            // r1 and r2 hold squared radii, not radii.
            double r1 = c1.rad * c1.rad;
            double r2 = c2.rad * c2.rad;
            double r2mr1 = r2 - r1;
            double denom;
            double rp = r1 + r2;
            double dx1 = c1.cp.X - c2.cp.X;
            double dy1 = c1.cp.Y - c2.cp.Y;
            denom = dx1 * dx1 + dy1 * dy1;
            // Coincident centres give no intersection, even for equal radii.
            if (PARMLEZERO(denom)) return (0);
            double x, y, y2;
            double a, b;
            // varA equals ((R1+R2)² − d²)(d² − (R1−R2)²) for radii R1, R2 and centre distance d.
            // It is negative when the circles are apart or one lies inside the other. In the
            // example, 2·50·64 − 64² − 0 = 2304.
            double varA = 2.0 * rp * denom - denom * denom - r2mr1 * r2mr1;
            if (PARMLTZERO(varA)) return (0);
            // denom now holds 1/(2d²), which is 1/128 in the example.
            denom = 0.5 / denom;
            // y is the fraction t of the way from c1 to c2 where the chord crosses the centre
            // line: t = 0.5 − (R2² − R1²)/(2d²), which is 0.5 for equal radii.
            y = 0.5 - r2mr1 * denom;
            // Moves from c1 toward c2 by t in each axis; the sign follows which centre has the
            // larger coordinate.
            if (PARMLEZERO(c1.cp.X - c2.cp.X))
                x = c1.cp.X + Math.Abs(dx1) * y;
            else
                x = c1.cp.X - Math.Abs(dx1) * y;
            if (PARMLEZERO(c1.cp.Y - c2.cp.Y))
                y2 = c1.cp.Y + Math.Abs(dy1) * y;
            else
                y2 = c1.cp.Y - Math.Abs(dy1) * y;
            // A near-zero varA means the circles touch; the test uses the absolute roundoff on a
            // quantity of the fourth power of length.
            if (PARMZERO(varA))
            {
                // tangenten
                nrint = 1;
                intp1.X = x;
                intp1.Y = y2;
                intp1.Z = c1.cp.Z;
                return (1);
            }
            nrint = 2;
            // sqrt(varA)/(2d²) times the centre difference (length d) gives a half-chord vector:
            // 48/128 · 8 = 3 in the example. It is applied perpendicular to the centre line.
            varA = denom * Math.Sqrt(varA);
            a = dx1 * varA;
            b = dy1 * varA;
            intp1.X = x - b;
            intp1.Y = y2 + a;
            intp1.Z = c1.cp.Z;
            intp2.X = x + b;
            intp2.Y = y2 - a;
            intp2.Z = c1.cp.Z;
            return (2);
        }

        // 8.09.00 neu
        public static int tantwocircles(CIRCLE_2D cm,
                                       CIRCLE_2D cn,
                                       out int nrtan,
                                       LINE_2D l1, LINE_2D l2,
                                       LINE_2D l3, LINE_2D l4)
        {
            // Builds up to four lines tangent to both circles; each line runs from its touching
            // point on one circle to its touching point on the other. It returns 16 for concentric
            // circles and 0 otherwise, and nrtan holds the number of lines attempted. The lines
            // are computed relative to ck, the circle with the smaller X, or the smaller Y when X
            // is equal.
            double xa, halfa, alpha, beta, gam, dx_dy_squared, fa, fb, temp, a, b;
            int i, err;

            Point3D intp1 = new Point3D();
            Point3D intp2 = new Point3D();
            IMP_LINE_2D implendexw = new IMP_LINE_2D();
            CIRCLE_2D ck = new CIRCLE_2D();
            CIRCLE_2D cl = new CIRCLE_2D();
            Point3D p_null = new Point3D();
            Point3D p_dxy = new Point3D();
            Point3D pint = new Point3D();
            PM_LINE_2D pple = new PM_LINE_2D();
            nrtan = 0;
            fb = 0;
            fa = 0;
            // The intersection count chooses nrtan. With no crossing and a centre distance greater
            // than both radii it is 4; touching circles give 3; crossing circles give 2, the outer
            // tangents only. Other cases leave it at 0.
            intcircles(cm, cn, intp1, intp2, out err);
            switch (err)
            {
                case 0:
                    // prueft auf gleiche punkte
                    if (samepnt(cm.cp, cn.cp))
                    {
                        nrtan = 0;
                        return (0);
                    }
                    // prueft auf minimalen abstand
                    beta = distance(cm.cp, cn.cp);
                    if ((beta > cm.rad) && (beta > cn.rad)) nrtan = 4;
                    break;
                case 1: nrtan = 3; break;    // radienberuehrung
                case 2: nrtan = 2; break;    // 2 punkte verwendet
            }
            // Orders the circles so ck is the left one, or the lower one when the X values match,
            // and cl is the other.
            if (PARMLEZERO(cm.cp.X - cn.cp.X))
            {
                if (PARMEQ(cm.cp.X, cn.cp.X))
                {
                    if (PARMLEZERO(cm.cp.Y - cn.cp.Y))
                    {
                        ck = cm; cl = cn;
                    }
                    else
                    {
                        ck = cn; cl = cm;
                    }
                }
                else
                {
                    ck = cm; cl = cn;
                }
            }
            else
            {
                ck = cn; cl = cm;
            }
            p_null.X = 0.0; p_null.Y = 0.0;
            p_dxy.X = cl.cp.X - ck.cp.X;
            p_dxy.Y = cl.cp.Y - ck.cp.Y;
            halfa = arcangle(2, p_null, p_dxy);
            alpha = RADIAN90 + halfa;
            if (PARMGE(alpha, RADIAN360)) alpha -= RADIAN360;
            xa = cl.rad - ck.rad;
            a = p_dxy.X * p_dxy.X;
            b = p_dxy.Y * p_dxy.Y;
            dx_dy_squared = a + b;
            // Coinciding centres admit no tangent line, so status and return value are both 16.
            if (PARMZERO(dx_dy_squared))
            {
                setgeostatus(16);   // concentric circles
                nrtan = 0;
                return (16);         // concentric circles
            }

            // Cases 0 and 1 give the radii the same sign, which yields the outer tangents; cases 2
            // and 3 give them opposite signs, which yields the inner tangents crossing between the
            // circles. Only cases below nrtan run.
            for (i = 0; i < nrtan; i++)
            {
                // fallunterscheidung bei 4 tangenten
                switch (i)
                {
                    case 0:
                        fa = cl.rad; fb = ck.rad;
                        break;
                    case 1:
                        fa = -cl.rad; fb = -ck.rad;
                        break;
                    case 2:
                        fa = -cl.rad; fb = ck.rad;
                        break;
                    case 3:
                        fa = cl.rad; fb = -ck.rad;
                        break;
                }
                xa = fa - fb;
                // gam = d² − (fa − fb)². When it is negative, that kind of tangent does not exist
                // and its output line is left untouched.
                gam = dx_dy_squared - xa * xa;
                if (PARMZERO(dx_dy_squared)) nrtan = 0;
                else if (PARMGEZERO(gam))
                {
                    gam = Math.Sqrt(Math.Max(0.0, gam));
                    temp = 1.0 / dx_dy_squared;
                    // (a, b) is a unit normal with a·dx + b·dy = −xa. c makes the signed distance
                    // of ck's centre equal to −fb and of cl's centre equal to −fa. For ck (0,0) r1
                    // and cl (10,0) r2 in case 0, this gives a = −0.1, b = 0.995, c = −1: distance
                    // 1 from the first centre and 2 from the second.
                    implendexw.a = (-xa * p_dxy.X - p_dxy.Y * gam) * temp;
                    implendexw.b = (-xa * p_dxy.Y + p_dxy.X * gam) * temp;
                    implendexw.c = -(fb + implendexw.a * ck.cp.X + implendexw.b * ck.cp.Y);
                    // Converts a·x + b·y + c = 0 to parametric form: the foot of the perpendicular
                    // from the origin, (−a·c, −b·c), with direction (b, −a).
                    pple.xo = -implendexw.a * implendexw.c;
                    pple.yo = -implendexw.b * implendexw.c;
                    pple.dx = implendexw.b;
                    pple.dy = -implendexw.a;
                    // Meeting each circle at a tangent gives the touching point, which is written
                    // straight into the output line's endpoint; both endpoints then take cm's Z.
                    switch (i)
                    {
                        case 0:
                            intcircleln_ple(ck, pple, l1.p1, pint, out err); //Schnittpkt = Zielpkt für Gk-Tangente
                            intcircleln_ple(cl, pple, l1.p2, pint, out err); //Schnittpkt = Zielpkt für Gk-Tangente
                            l1.p1.Z = cm.cp.Z; l1.p2.Z = cm.cp.Z;
                            break;
                        case 1:
                            intcircleln_ple(ck, pple, l2.p1, pint, out err); //Schnittpkt = Zielpkt für Gk-Tangente
                            intcircleln_ple(cl, pple, l2.p2, pint, out err); //Schnittpkt = Zielpkt für Gk-Tangente
                            l2.p1.Z = cm.cp.Z; l2.p2.Z = cm.cp.Z;
                            break;
                        case 2:
                            intcircleln_ple(ck, pple, l3.p1, pint, out err); //Schnittpkt = Zielpkt für Gk-Tangente
                            intcircleln_ple(cl, pple, l3.p2, pint, out err); //Schnittpkt = Zielpkt für Gk-Tangente
                            l3.p1.Z = cm.cp.Z; l3.p2.Z = cm.cp.Z;
                            break;
                        case 3:
                            intcircleln_ple(ck, pple, l4.p1, pint, out err); //Schnittpkt = Zielpkt für Gk-Tangente
                            intcircleln_ple(cl, pple, l4.p2, pint, out err); //Schnittpkt = Zielpkt für Gk-Tangente
                            l4.p1.Z = cm.cp.Z; l4.p2.Z = cm.cp.Z;
                            break;
                    }
                }
            }
            return (0);
        }

        // 8.17.04 geaendert
        public static bool intersect_ls(LINE_2D ls1,
                                        LINE_2D ls2,
                                        Point3D intp)
        {
            // Intersects two segments parametrically: r1 runs along ls1 and r2 along ls2, and both
            // must lie in [0,1] within the tolerance. For (0,0)–(2,2) and (0,2)–(2,0) the
            // denominator is 8, both parameters are 0.5, and intp becomes (1,1). Only X and Y are
            // written, and near-zero coordinates are snapped to 0.
            double dx1 = ls2.p2.X - ls2.p1.X;
            double dy1 = ls2.p2.Y - ls2.p1.Y;
            double dx2 = ls1.p2.X - ls1.p1.X;
            double dy2 = ls1.p2.Y - ls1.p1.Y;
            double dx3 = ls2.p1.X - ls1.p1.X;
            double dy3 = ls2.p1.Y - ls1.p1.Y;
            // The cross product of the two directions is zero for parallel or collinear segments,
            // which never yield a point.
            double denom = dx1 * dy2 - dy1 * dx2;
            if (PARMZERO(denom))
                return false;
            denom = inverse(denom);
            double r1 = (dx1 * dy3 - dy1 * dx3) * denom;
            double r2 = (dx2 * dy3 - dy2 * dx3) * denom;
            // The tolerance lets intersections just beyond an endpoint still count.
            if (PARMLTZERO(r1) || PARMGT(r1, 1.0) || PARMLTZERO(r2) || PARMGT(r2, 1.0))
                return (false);
            intp.X = ls1.p1.X + dx2 * r1;
            intp.Y = ls1.p1.Y + dy2 * r1;
            if (PARMZERO(intp.X)) intp.X = 0.0;
            if (PARMZERO(intp.Y)) intp.Y = 0.0;
            return true;
        }

        // 8.17.04 geaendert
        public static bool intersect_ls_where(Point3D ls1P1,
                                              Point3D ls1P2,
                                              Point3D ls2P1,
                                              Point3D ls2P2,
                                              Point3D intp,
                                              out int where)
        {
            where = -1;
            // Intersects the infinite lines through both segments and writes the point whenever
            // they are not parallel. where encodes the position: 0 when the point is on both
            // segments, plus 3 before or 6 after ls1, plus 1 before or 2 after ls2. With r1 = 1.5
            // and r2 = −0.2, where becomes 7. It stays −1 for parallel lines.
            double dx1 = ls2P2.X - ls2P1.X;
            double dy1 = ls2P2.Y - ls2P1.Y;
            double dx2 = ls1P2.X - ls1P1.X;
            double dy2 = ls1P2.Y - ls1P1.Y;
            double dx3 = ls2P1.X - ls1P1.X;
            double dy3 = ls2P1.Y - ls1P1.Y;
            double denom = dx1 * dy2 - dy1 * dx2;
            if (PARMZERO(denom))
                return false;
            denom = inverse(denom);
            double r1 = (dx1 * dy3 - dy1 * dx3) * denom;
            double r2 = (dx2 * dy3 - dy2 * dx3) * denom;
            intp.X = ls1P1.X + dx2 * r1;
            intp.Y = ls1P1.Y + dy2 * r1;
            if (PARMZERO(intp.X)) intp.X = 0.0;
            if (PARMZERO(intp.Y)) intp.Y = 0.0;

            where = 0; // on both lines
            if (PARMLTZERO(r1)) where = 3; // before line 1
            else if (PARMGT(r1, 1.0)) where = 6; // after line 1
            if (PARMLTZERO(r2)) where = where + 1;
            else if (PARMGT(r2, 1.0)) where = where + 2;
            return true;
        }

        // 8.17.04 geaendert
        public static bool intersect_ls_where(LINE_2D ls1,
                                              LINE_2D ls2,
                                              Point3D intp,
                                              out int where)
        {
            // Unpacks the LINE_2D endpoints and delegates to the point overload.
            return intersect_ls_where(ls1.p1, ls1.p2, ls2.p1, ls2.p2, intp, out where);
        }

        /// <summary>
        /// The values equal the codes built by intersect_ls_where, so the integer result can be
        /// cast directly; None stands for parallel lines.
        /// </summary>
        public enum aldenorIntersectionPosition  // 8.17.04 neu nach OICLL
        {
            // on: 0, before: 3, behind: 6
            None = -1,
            OnBothLines = 0,
            eInt_Wegkomponente_kleiner_gleich_Null = OnBothLines,
            OnLine1BeforeL2 = 1,
            OnLine1BehindL2 = 2,
            BeforeLine1OnLine2 = 3,
            BeforeLine1BeforeL2 = 4,
            BeforeLine1BehindL2 = 5,
            BehindLine1OnLine2 = 6,
            BehindLine1BeforeL2 = 7,
            BehindLine1BehindL2 = 8
        }

        public static bool intersect_ls_where(LINE_2D ls1,
                                              LINE_2D ls2,
                                              Point3D intp,
                                              out aldenorIntersectionPosition eWhere)
        {
            // The initial value is overwritten by the out parameter; parallel lines yield −1,
            // which casts to None.
            int nWhere = 0;
            bool bReturn = intersect_ls_where(ls1, ls2, intp, out nWhere);
            eWhere = (aldenorIntersectionPosition)nWhere;
            return bReturn;
        }


        // 8.17.04 neu
        public static bool Intersect2D(Point3D ls1p1,
                                       Point3D ls1p2,
                                       Point3D ls2p1,
                                       Point3D ls2p2,
                                       bool bOnlyInside,
                                       Point3D intp)
        {
            // The point is computed into scratch p, so intp changes only when an intersection is
            // accepted. With bOnlyInside, the point must lie on both segments.
            int nWhere;
            Point3D p = new Point3D();
            if (intersect_ls_where(ls1p1, ls1p2, ls2p1, ls2p2, p, out nWhere))
            {
                if (bOnlyInside && nWhere != 0) return (false);
                intp.Set(p);
                return true;
            }
            return false;
        }




        // 8.17.04 geaendert
        public static bool Schnittpunkt_2D(Point3D intp,
                                           Point3D ls1p1,
                                           Point3D ls1p2,
                                           Point3D ls2p1,
                                           Point3D ls2p2)
        {
            // Same segment test as intersect_ls, but the result point comes first and Z is set to
            // 0. Segments lying exactly parallel to an axis then take their exact shared
            // coordinate.
            double dx1 = ls2p2.X - ls2p1.X;
            double dy1 = ls2p2.Y - ls2p1.Y;
            double dx2 = ls1p2.X - ls1p1.X;
            double dy2 = ls1p2.Y - ls1p1.Y;
            double dx3 = ls2p1.X - ls1p1.X;
            double dy3 = ls2p1.Y - ls1p1.Y;
            double denom = dx1 * dy2 - dy1 * dx2;
            if (PARMZERO(denom))
                return false;
            denom = 1.0 / denom;
            double r1 = (dx1 * dy3 - dy1 * dx3) * denom;
            double r2 = (dx2 * dy3 - dy2 * dx3) * denom;
            if (PARMLTZERO(r1) || PARMGT(r1, 1.0) || PARMLTZERO(r2) || PARMGT(r2, 1.0))
                return (false);
            intp.X = ls1p1.X + dx2 * r1;
            intp.Y = ls1p1.Y + dy2 * r1;
            intp.Z = 0.0;
            // behandlung Parallele zur x- bzw. y-Achse
            if (ls1p1.X == ls1p2.X)
                intp.X = ls1p1.X;
            if (ls2p1.X == ls2p2.X)
                intp.X = ls2p1.X;
            if (ls1p1.Y == ls1p2.Y)
                intp.Y = ls1p1.Y;
            if (ls2p1.Y == ls2p2.Y)
                intp.Y = ls2p1.Y;
            if (PARMZERO(intp.X)) intp.X = 0.0;
            if (PARMZERO(intp.Y)) intp.Y = 0.0;
            return true;
        }

        /// <summary>
        /// Scales the direction to unit length in place. A near-zero direction sets status 4 and is
        /// left unchanged.
        /// </summary>
        internal static void normal_ple(PM_LINE_2D ple)
        {
            setgeostatus(0);
            double r = ple.dx * ple.dx + ple.dy * ple.dy;
            if (PARMZERO(r))
            {
                // gleicher Anfangs- und Endpunkt!
                setgeostatus(4);
                return;
            }
            r = 1.0 / Math.Sqrt(r);
            ple.dx = ple.dx * r;
            ple.dy = ple.dy * r;
        }

        /// <summary>
        /// Sets the origin to p1 and the direction to p1 − p2, optionally scaled to unit length.
        /// Coincident points return false and leave ple untouched.
        /// </summary>
        internal static bool lineeq_ple(Point3D p1, Point3D p2, PM_LINE_2D ple, bool normalglb)
        {
            double r = 1.0;
            double xint = p1.X;
            double yint = p1.Y;
            double dx = p1.X - p2.X;
            double dy = p1.Y - p2.Y;
            if (PARMZERO(dx) && PARMZERO(dy))
                return false;
            if (normalglb)
            {
                double d = dx * dx + dy * dy;
                r = 1.0 / Math.Sqrt(d);
            }
            ple.xo = xint;
            ple.yo = yint;
            ple.dx = dx * r;
            ple.dy = dy * r;
            return (true);
        }

        /// <summary>
        /// Tests the point against the segment's axis-aligned bounding box, widened by the
        /// tolerance. For a point already on the line this matches lying on the segment.
        /// </summary>
        internal static bool inbetween(LINE_2D ls, Point3D p1)
        {
            LINE_2D newls = new LINE_2D();
            newls.p1.X = Math.Min(ls.p1.X, ls.p2.X);
            newls.p1.Y = Math.Min(ls.p1.Y, ls.p2.Y);
            newls.p2.X = Math.Max(ls.p1.X, ls.p2.X);
            newls.p2.Y = Math.Max(ls.p1.Y, ls.p2.Y);
            if (PARMGE(p1.X, newls.p1.X) && PARMLE(p1.X, newls.p2.X) && PARMGE(p1.Y, newls.p1.Y) && PARMLE(p1.Y, newls.p2.Y))
                return (true);
            return (false);
        }

        /// <summary>
        /// Decides whether pnt lies on the segment, with separate branches for vertical, horizontal
        /// and sloped segments. A degenerate segment matches only its own point. A sloped segment
        /// needs the point inside its box with the same slope from p1 as the segment.
        /// </summary>
        public static bool pointonline(LINE_2D ls,
                                       Point3D pnt)
        {
            double dx = ls.p2.X - ls.p1.X;
            double dy = ls.p2.Y - ls.p1.Y;
            if (PARMZERO(dx))
            {
                // this is a vertical line;
                if (PARMZERO(dy))
                {
                    // here both lines are the same
                    if (PARMEQ(ls.p1.X, pnt.X) && PARMEQ(ls.p1.Y, pnt.Y))
                        return (true);
                    else return (false);
                }
                // The Y range is tested in both orders because p1 may lie above or below p2.
                if ((PARMGE(pnt.Y, ls.p1.Y) && PARMLE(pnt.Y, ls.p2.Y))
                  || (PARMGE(pnt.Y, ls.p2.Y) && PARMLE(pnt.Y, ls.p1.Y)))
                {
                    if (PARMEQ(pnt.X, ls.p1.X))
                        return (true);
                    else return (false);
                }
                else return (false);
            }
            if (PARMZERO(dy))
            {
                // this is a horizontal line
                if ((PARMGE(pnt.X, ls.p1.X) && PARMLE(pnt.X, ls.p2.X))
                    || (PARMGE(pnt.X, ls.p2.X) && PARMLE(pnt.X, ls.p1.X)))
                {
                    if (PARMEQ(pnt.Y, ls.p1.Y))
                        return (true);
                    else return (false);
                }
                else return (false);
            }
            // The box test restricts the slope comparison to the segment itself.
            if (inbetween(ls, pnt))
            {
                // 2 gleiche Punkte, hoert sich unsinnig an, aber sicher ist sicher
                if (samepnt(ls.p1, pnt) || samepnt(ls.p2, pnt))
                    return (true);
                double m1 = dy / dx;
                dx = pnt.X - ls.p1.X;
                if (PARMZERO(dx))
                    // here point and anfangspunkt Anfangspunkt coincide since the line possibilities are
                    // excluded above (2nd cond) and p1 and p2 not equal (1st cond)
                    return (false);
                double m2 = (pnt.Y - ls.p1.Y) / (pnt.X - ls.p1.X);
                // The slopes are compared with PARMEQ, whose tolerance grows with m2, so steep
                // lines allow a larger absolute slope difference.
                if (PARMEQ(m1, m2))
                    return (true);
            }
            return (false);
        }

        // 8.29.16 neu
        public static bool PointOnStraightLine(LINE_2D ls,
                                               Point3D pnt)
        {
            // Same tests as pointonline, except the sloped case skips the bounding box and so
            // accepts any point on the infinite line. The vertical and horizontal cases still
            // require the point to lie between the endpoints.
            double dx = ls.p2.X - ls.p1.X;
            double dy = ls.p2.Y - ls.p1.Y;
            if (PARMZERO(dx))
            {
                // this is a vertical line;
                if (PARMZERO(dy))
                {
                    // here both lines are the same
                    if (PARMEQ(ls.p1.X, pnt.X) && PARMEQ(ls.p1.Y, pnt.Y))
                        return (true);
                    else return (false);
                }
                if ((PARMGE(pnt.Y, ls.p1.Y) && PARMLE(pnt.Y, ls.p2.Y))
                  || (PARMGE(pnt.Y, ls.p2.Y) && PARMLE(pnt.Y, ls.p1.Y)))
                {
                    if (PARMEQ(pnt.X, ls.p1.X))
                        return (true);
                    else return (false);
                }
                else return (false);
            }
            if (PARMZERO(dy))
            {
                // this is a horizontal line
                if ((PARMGE(pnt.X, ls.p1.X) && PARMLE(pnt.X, ls.p2.X))
                    || (PARMGE(pnt.X, ls.p2.X) && PARMLE(pnt.X, ls.p1.X)))
                {
                    if (PARMEQ(pnt.Y, ls.p1.Y))
                        return (true);
                    else return (false);
                }
                else return (false);
            }
            // the line is diagonal; hard to believe but possible
            // 2 die selben Punkte, hoert sich unsinnig an, aber sicher ist sicher
            if (samepnt(ls.p1, pnt) || samepnt(ls.p2, pnt))
                return (true);
            double m1 = dy / dx;
            dx = pnt.X - ls.p1.X;
            if (PARMZERO(dx))
                // here point and anfangspunkt Anfangspunkt coincide since the line possibilities are
                // excluded above (2nd cond) and p1 and p2 not equal (1st cond)
                return (false);
            double m2 = (pnt.Y - ls.p1.Y) / (pnt.X - ls.p1.X);
            if (PARMEQ(m1, m2)) return (true);
            return (false);
        }

        public static bool tg_onpolygon(Point3D pnt, // given point
                                        link_list_hdr poly) // polygon to test. Anfangspunkt and last point of the polygon must be the same
        {
            // Walks every edge and returns true as soon as pointonline accepts one. It moves the
            // list's current pointer and leaves it where the walk stopped.
            POLY_2D li, li1;
            LINE_2D pl = new LINE_2D();
            if (poly == null) return false;   // totally wrong data
            // Starting from the tail point makes the first edge tail→head, closing the ring. When
            // the first and last points match, that edge is degenerate and matches only that
            // point.
            poly.ll_set_list_currpntr(link_loc.TG_TAIL);
            li = (POLY_2D)poly.ll_get_list_data();
            poly.ll_set_list_currpntr(link_loc.TG_HEAD);
            pl.p1.Set(li.pnt);
            do
            {
                li1 = (POLY_2D)poly.ll_get_list_data();
                pl.p2.Set(li1.pnt);
                if (pointonline(pl, pnt))
                    return (true);  // point on polygon
                pl.p1.Set(pl.p2);
            } while (poly.ll_set_list_currpntr(link_loc.TG_AFTER) == link_loc.TG_AFTER);
            return (false);
        }

        public static bool tg_inonpolygon(Point3D pnt, // given point
                                        link_list_hdr poly) // polygon to test. Anfangspunkt and last point of the polygon must be the same
        {
            // Returns true for points strictly inside or on the boundary. The crossing test runs
            // first and the costlier boundary walk only when it fails.
            LINE_2D newline = new LINE_2D();
            double maxx;
            if (poly == null) return false;   // totally wrong data
            // Fewer than three items cannot form a closed polygon.
            if (poly.ll_get_list_count() < 3) return (false); // ungueltige angaben
            poly.ll_set_list_currpntr(link_loc.TG_HEAD); // get max bound polygon
            // The scan for the largest X starts from double.MinValue, so the first point always
            // replaces it.
            maxx = double.MinValue;
            do
            {
                maxx = CLgtcTG.gu_max_number((((POLY_2D)poly.ll_get_list_data()).pnt.X), maxx);
            }
            while (poly.ll_set_list_currpntr(link_loc.TG_AFTER) == link_loc.TG_AFTER);
            newline.p1.Set(pnt);
            newline.p2.Set(pnt);
            // The ray runs horizontally from pnt to 1000 units past the polygon's largest X, so
            // every edge to the right of pnt can meet it.
            newline.p2.X = maxx + 1000.0;
            if (xx_inside(poly, pnt, newline))
                return (true);		// point inside polygon
            if (tg_onpolygon(pnt, poly))
                return true;
            return (false);
        }
        public static bool tg_inpolygon(Point3D pnt, // given point
                                        link_list_hdr poly) // polygon to test. Anfangspunkt and last point of the polygon must be the same
        {
            // Returns true only for points inside and not on the boundary; otherwise it builds the
            // same ray as tg_inonpolygon.
            LINE_2D newline = new LINE_2D();
            double maxx;
            if (poly == null) return false;   // totally wrong data
            if (poly.ll_get_list_count() < 3) return (false); // ungueltige angaben
            poly.ll_set_list_currpntr(link_loc.TG_HEAD); // get max bound polygon
            maxx = double.MinValue;
            do
            {
                maxx = CLgtcTG.gu_max_number((((POLY_2D)poly.ll_get_list_data()).pnt.X), maxx);
            }
            while (poly.ll_set_list_currpntr(link_loc.TG_AFTER) == link_loc.TG_AFTER);
            newline.p1.Set(pnt);
            newline.p2.Set(pnt);
            newline.p2.X = maxx + 1000.0;
            if (xx_inside(poly, pnt, newline) && !tg_onpolygon(pnt, poly))
                return (true);		// point inside polygon
            return (false);
        }



        public static link_list_hdr CreatePoly2D(ArrayList alPoint3D)
        {
            int n1 = 1, n2;
            link_list_hdr pHdr = new link_list_hdr();
            if (pHdr == null) return null;
            // Element 0 is never read; the polygon uses elements 1 through Count − 1, and at least
            // two elements are required.
            double xrmin = ((aldenor.GEO.Point3D)alPoint3D[1]).X;
            for (int i = 2; i < alPoint3D.Count; i++)
                xrmin = Math.Min(xrmin, ((aldenor.GEO.Point3D)alPoint3D[i]).X);

            n1 = 1; n2 = alPoint3D.Count - 1;
            // When both element 1 and the last element sit on the smallest X, the start moves to
            // the first later element off that X, so a run on the minimum X stays together. For
            // elements 1..4 at (0,0), (2,0), (2,2), (0,2), n1 becomes 2 and the list reads (2,0),
            // (2,2), (0,2), (0,0).
            if (((aldenor.GEO.Point3D)alPoint3D[n1]).X == xrmin && ((aldenor.GEO.Point3D)alPoint3D[n2]).X == xrmin)
            {

                for (int i = 2; i < alPoint3D.Count; i++)
                {
                    n1 = i;
                    if (((aldenor.GEO.Point3D)alPoint3D[n1]).X != xrmin) break;
                }
            }
            // prepare lower part
            if (n1 == alPoint3D.Count - 1) return (null);   // incorrect data
            int k = 0;
            // Appends from n1 to the end, numbering seqnr from 1 in list order; xx_horizontal,
            // xx_vertical and xx_inside compare these numbers to find the first and last points.
            for (int i = n1; i < alPoint3D.Count; i++)
            {
                ++k;
                POLY_2D psPoly = new POLY_2D(((aldenor.GEO.Point3D)alPoint3D[i]).X, ((aldenor.GEO.Point3D)alPoint3D[i]).Y, k);
                // A failed append discards the partly built list and returns null.
                if (psPoly == null || !pHdr.ll_add_list_item(link_loc.TG_TAIL, psPoly, eTG_ObjType.POLYPNT_2D))
                {
                    tg_purge_polygon(pHdr);
                    return (null);
                }
            }
            if (n1 > 1) // geschlossenes polygon muss gegebenenfalls noch verbunden werden
            {
                // Appends the skipped leading points after the rest, completing the rotation.
                for (int i = 1; i < n1; i++)
                {
                    ++k;
                    POLY_2D psPoly = new POLY_2D(((aldenor.GEO.Point3D)alPoint3D[i]).X, ((aldenor.GEO.Point3D)alPoint3D[i]).Y, k);
                    if (psPoly == null || !pHdr.ll_add_list_item(link_loc.TG_TAIL, psPoly, eTG_ObjType.POLYPNT_2D))
                    {
                        tg_purge_polygon(pHdr);
                        return (null);
                    }
                }
            }
            // Mode 2 leaves the polygon clockwise, starting from its lowest, then leftmost point.
            tg_orderpolygon(2, pHdr);
            return (pHdr);
        }




        /// <summary>
        /// Same construction as the ArrayList overload, for a typed list; element 0 is likewise
        /// never read.
        /// </summary>
        public static link_list_hdr CreatePoly2D(System.Collections.Generic.List<aldenor.GEO.Point3D> liPoint3D)
        {
            int n1 = 1, n2;
            link_list_hdr pHdr = new link_list_hdr();
            if (pHdr == null) return null;
            double xrmin = liPoint3D[1].X;
            for (int i = 2; i < liPoint3D.Count; i++)
                xrmin = Math.Min(xrmin, liPoint3D[i].X);

            n1 = 1; n2 = liPoint3D.Count - 1;
            if (liPoint3D[n1].X == xrmin && liPoint3D[n2].X == xrmin)
            {

                for (int i = 2; i < liPoint3D.Count; i++)
                {
                    n1 = i;
                    if (liPoint3D[n1].X != xrmin) break;
                }
            }
            // prepare lower part
            if (n1 == liPoint3D.Count - 1) return (null);   // incorrect data
            int k = 0;
            for (int i = n1; i < liPoint3D.Count; i++)
            {
                ++k;
                POLY_2D psPoly = new POLY_2D(liPoint3D[i].X, liPoint3D[i].Y, k);
                if (psPoly == null || !pHdr.ll_add_list_item(link_loc.TG_TAIL, psPoly, eTG_ObjType.POLYPNT_2D))
                {
                    tg_purge_polygon(pHdr);
                    return (null);
                }
            }
            if (n1 > 1) // geschlossenes polygon muss gegebenenfalls noch verbunden werden
            {
                for (int i = 1; i < n1; i++)
                {
                    ++k;
                    POLY_2D psPoly = new POLY_2D(liPoint3D[i].X, liPoint3D[i].Y, k);
                    if (psPoly == null || !pHdr.ll_add_list_item(link_loc.TG_TAIL, psPoly, eTG_ObjType.POLYPNT_2D))
                    {
                        tg_purge_polygon(pHdr);
                        return (null);
                    }
                }
            }
            tg_orderpolygon(2, pHdr);
            return (pHdr);
        }

        /// <summary>
        /// Public entry point for disposing of a polygon built by CreatePoly2D.
        /// </summary>
        public static void PurgePoly2D(link_list_hdr llPoly)
        {
            tg_purge_polygon(llPoly);
        }


        /*  # purges a polygon of dynamic elements
        *  Parameter:	PTR	list	pointer to polygon
        *  Errors:	LSC_PURGE_POLY_FAILED	falscher Datentyp */
        public static list_status_code tg_purge_polygon(link_list_hdr list)
        {
            // An empty list only needs the list purge. Otherwise items are deleted from the head
            // forward, then the list itself is purged. Any failure is reported as
            // LSC_PURGE_POLY_FAILED.
            if (list.head == null)
            {
                // empty polygon; should never happen,must be treated as an error
                if (list.ll_purge_list() != list_status_code.LSC_SUCCESS)
                    return (list_status_code.LSC_PURGE_POLY_FAILED);
                return (list_status_code.LSC_SUCCESS);
            }

            // The list's data type chooses the cast; an unknown type returns failure before
            // anything is purged.
            eTG_ObjType type = list.ll_get_datatype();
            bool brun = true;

            if (list.ll_set_list_currpntr(link_loc.TG_HEAD) == link_loc.TG_HEAD)
            {
                while (brun)
                {
                    switch (type)
                    {
                        case eTG_ObjType.POLYPNT_2D:
                            // Deletes the current item and moves forward; a null result means
                            // nothing is left, which ends the loop.
                            if ((POLY_2D)list.ll_delete_list_item(link_loc.TG_CURRENT, link_loc.TG_AFTER) == null)
                                brun = false;
                            break;
                        case eTG_ObjType.POLYPNT_3D:
                            if ((POLY_3D)list.ll_delete_list_item(link_loc.TG_CURRENT, link_loc.TG_AFTER) == null)
                                brun = false;
                            break;
                        default:
                            return (list_status_code.LSC_PURGE_POLY_FAILED);
                    }
                }
            }
            if (list.ll_purge_list() != list_status_code.LSC_SUCCESS)
                return (list_status_code.LSC_PURGE_POLY_FAILED);
            return (list_status_code.LSC_SUCCESS);
        }

        /*  # find_smalles_xy
            * find last pointer of the polygon with the smallest y-coordinate
            * and the smallest x-coordinate among all points having the smallest y
            * Parameter:	PTR	list	pointer to list
            * returns 	0 and sets the current pointer to that point, 1 if none was found
            */

        internal static int find_smallest_xy(link_list_hdr list)
        {
            // Scans every item and keeps the one with the lowest Y, then the lowest X among those.
            // Because PARMLE accepts equality, a later point tied on both wins.
            POLY_2D p;
            if (list.ll_set_list_currpntr(link_loc.TG_HEAD) != link_loc.TG_HEAD)
                return 1;   // empty polygon
            double xmin, ymin;
            xmin = double.MaxValue;
            ymin = double.MaxValue;
            dll_link ple = null;
            int n = 0;
            do
            {
                //do not test the flag "interior", since this
                //function is always called with polygons and not with boundaries
                p = (POLY_2D)list.ll_get_list_data();
                // The first test admits points at or below the current minimum; the inner split
                // treats equal Y as a tie to break on X and a lower Y as a new minimum.
                if (p != null && PARMLE(p.pnt.Y, ymin))
                {
                    if (PARMEQ(p.pnt.Y, ymin))
                    {
                        if (PARMLE(p.pnt.X, xmin))
                        {
                            ple = list.current;
                            xmin = p.pnt.X;
                        }
                    }
                    else
                    {
                        ple = list.current;
                        xmin = p.pnt.X;
                        ymin = p.pnt.Y;
                    }
                    n++;
                }

            } while (list.ll_set_list_currpntr(link_loc.TG_AFTER) == link_loc.TG_AFTER);
            // n stays 0 when every item's data is null; the current pointer is then left where the
            // scan ended.
            if (n == 0)
                return 1;
            list.current = ple;
            return 0;
        }



        /** get_poly2d_dir 
            Stellt die Richtung eines 2D-Polygons fest. CW/CCW will be returned. 
            Parameter:   PTR    Polygon            
            Fehler:   ERR
        */
        internal static eTG_PolyOrder get_poly2d_dir(link_list_hdr poly)
        {
            // Compares the directions from the head point to the tail point and to the second
            // point. It uses arcangle's raw parameter, which rises with the angle, so it orders
            // directions like angles. After tg_orderpolygon the head is the lowest point, so both
            // neighbours lie in [0, 180] degrees and no wrap occurs.
            if (poly.ll_get_list_count() < 3) return (eTG_PolyOrder.ERR);
            poly.ll_set_list_currpntr(link_loc.TG_TAIL);
            POLY_2D li0 = (POLY_2D)poly.ll_get_list_data(); // last point is same as first
            poly.ll_set_list_currpntr(link_loc.TG_HEAD);
            POLY_2D li10 = (POLY_2D)poly.ll_get_list_data();
            poly.ll_set_list_currpntr(link_loc.TG_AFTER);
            POLY_2D li20 = (POLY_2D)poly.ll_get_list_data();
            // With the head at (0,0), the second point at (2,0) gives a2 = 0 and the tail at (0,2)
            // gives a1 = 1; since a2 < a1, the result is CCW.
            double a1 = arcangle(0, li10.pnt, li0.pnt);
            double a2 = arcangle(0, li10.pnt, li20.pnt);
            if (PARMLT(a2, a1))
                return (eTG_PolyOrder.CCW);
            return (eTG_PolyOrder.CW);
        }


        /** orientiert ein 2D-polygon nach CCW bzw. CW
            Parameter:  PTR h_pol     Pointer auf 2D-Polygon
                            int gmode 0 : no change
                                      1 : CCW; first point the lower right one
                                      2 : CW; first point the lower right one
        */
        public static int tg_orderpolygon(int gmode, link_list_hdr poly)
        {
            // gmode = 0 : no change
            //       = 1 : CCW
            //       = 2 : CW
            geostatus = 0;
            // Mode 1 asks for CCW, mode 2 for CW and mode 0 for no orientation change. An unknown
            // mode sets status 1 and a null polygon status 40; each returns its code.
            if (gmode > 2)
            {
                geostatus = 1;
                return (1);
            }
            if (poly == null)
            {
                geostatus = 40;
                return (40);
            }
            // Moves the current pointer to the lowest, then leftmost point before the list is
            // rearranged; the return value is not checked.
            find_smallest_xy(poly);//Sucht den kleinsten Punkt im Polygon
            poly.ll_rearrange_list(link_dir.TG_FORWARD);
            // Mode 0 stops after the rearrangement, without looking at orientation.
            if (gmode == 0) return 0;
            eTG_PolyOrder m_order = get_poly2d_dir(poly);
            // Reverses only when the found orientation differs from the requested one. An ERR
            // result from short polygons never matches, so this branch sees at least three items.
            if ((m_order == eTG_PolyOrder.CW && gmode == 1)
                || (m_order == eTG_PolyOrder.CCW && gmode == 2))
            {
                poly.ll_set_list_currpntr(link_loc.TG_HEAD); // first move poly into linkform, then reorient and then swap first/last
                poly.ll_rearrange_list(link_dir.TG_BACKWARD);
                poly.ll_set_list_currpntr(link_loc.TG_HEAD); // eltyp in linkform has been destroyed: update data
                // Moves the last node to the front by relinking the pointers. poly.last must be
                // stepped back through pLast.prev before head.prev is cleared, because head is
                // pLast by then.
                dll_link pLast = poly.last;
                poly.last.prev.nxt = null;
                poly.head.prev = pLast;
                pLast.nxt = poly.head;
                poly.head = pLast;
                poly.last = poly.last.prev;
                poly.head.prev = null;
            }
            return 0;
        }

        /// <summary>
        /// Skips a run of points sharing curr's Y. It steps pnxt forward, wrapping from the last
        /// seqnr to the first, until Y changes, then steps back once. pnxt ends on the last point
        /// of the run. Stepping moves the list's current pointer, which xx_inside relies on.
        /// </summary>
        private static void xx_horizontal(link_list_hdr poly, POLY_2D curr, ref POLY_2D pnxt, POLY_2D first, POLY_2D last)
        {
            POLY_2D next = pnxt;
            while (PARMEQ(curr.pnt.Y, next.pnt.Y))
            {
                // Wrapping from the last point to the first is done by seqnr and does not move the
                // list pointer.
                if (next.seqnr == last.seqnr) next = first;
                else
                {
                    poly.ll_set_list_currpntr(link_loc.TG_AFTER);
                    next = (POLY_2D)poly.ll_get_list_data();
                }
            }
            // Stepping back one point makes pnxt the last point still on curr's Y, not the first
            // point past the run.
            if (next.seqnr == first.seqnr) next = last;
            else
            {
                poly.ll_set_list_currpntr(link_loc.TG_BEFORE);
                next = (POLY_2D)poly.ll_get_list_data();
            }
            pnxt = next;
        }

        /// <summary>
        /// Same skip as xx_horizontal, applied to runs sharing curr's X.
        /// </summary>
        private static void xx_vertical(link_list_hdr poly, POLY_2D curr, ref POLY_2D pnxt, POLY_2D first, POLY_2D last)
        {
            POLY_2D next = pnxt;
            while (PARMEQ(curr.pnt.X, next.pnt.X))
            {
                if (next.seqnr == last.seqnr) next = first;
                else
                {
                    poly.ll_set_list_currpntr(link_loc.TG_AFTER);
                    next = (POLY_2D)poly.ll_get_list_data();
                }
            }
            if (next.seqnr == first.seqnr) next = last;
            else
            {
                poly.ll_set_list_currpntr(link_loc.TG_BEFORE);
                next = (POLY_2D)poly.ll_get_list_data();
            }
            pnxt = next;
        }

        /// <summary>
        /// Classifies the edge curr→nxt against the horizontal ray running right from test_pnt. 0
        /// means no crossing; 1 means an ordinary edge that still needs a segment test; 2 means one
        /// crossing decided here; 3 means the ray only touches a vertex; 5 means a boundary case
        /// that is not counted.
        /// </summary>
        private static int xx_lint_type(Point3D test_pnt,
                                  POLY_2D prev,
                                  POLY_2D curr,
                                  POLY_2D nxt,
                                  POLY_2D nxtnxt)
        {
            int result = 99;
            // An edge that ends on the ray's level from below or above returns 0, so a vertex on
            // the ray is judged only once, by the edge starting there.
            if (PARMLT(curr.pnt.Y, test_pnt.Y) && PARMLE(nxt.pnt.Y, test_pnt.Y)) return (0);
            if (PARMGT(curr.pnt.Y, test_pnt.Y) && PARMGE(nxt.pnt.Y, test_pnt.Y)) return (0);
            // An edge lying wholly left of the test point cannot meet a ray pointing right.
            if (PARMLT(curr.pnt.X, test_pnt.X) && PARMLT(nxt.pnt.X, test_pnt.X)) return (0);
            // curr lies on the ray's level: result 0 means a single vertex there; result 1 means
            // the whole edge is horizontal on that level.
            if (PARMEQ(test_pnt.Y, curr.pnt.Y))
            {
                result = 0;
                if (PARMEQ(test_pnt.Y, nxt.pnt.Y)) result = 1;
            }
            switch (result)
            {
                case 0:
                    // The vertex counts as a crossing (2) only when prev and nxt lie on opposite
                    // sides and the vertex is not left of the test point. For a test point at
                    // (0,0), prev (2,−1), curr (1,0) and nxt (2,1) give 2; a vertex where the
                    // boundary only touches the ray gives 3.
                    if (PARMLT(prev.pnt.Y, test_pnt.Y))
                    {
                        if (PARMGT(nxt.pnt.Y, test_pnt.Y))
                        {
                            if (PARMLT(curr.pnt.X, test_pnt.X)) return (3);
                            return (2);
                        }
                        return (3);
                    }
                    else
                    {
                        if (PARMGT(prev.pnt.Y, test_pnt.Y))
                        {
                            if (PARMLT(nxt.pnt.Y, test_pnt.Y))
                            {
                                if (PARMLT(curr.pnt.X, test_pnt.X)) return (3);
                                return (2);
                            }
                            return (3);
                        }
                    }
                    return (3);
                case 1:
                    // A test point within the horizontal edge's X range lies on the boundary and
                    // is not counted.
                    if (PARMGE(test_pnt.X, nxt.pnt.X) && PARMLE(test_pnt.X, curr.pnt.X))
                        return (5);
                    if (PARMGE(test_pnt.X, curr.pnt.X) && PARMLE(test_pnt.X, nxt.pnt.X))
                        return (5);
                    // A horizontal edge counts once when the boundary passes from one side of the
                    // ray to the other across it, checked through prev and nxtnxt, and when the
                    // edge lies to the right of the test point.
                    if (PARMLT(prev.pnt.Y, test_pnt.Y))
                    {
                        if (PARMGT(nxtnxt.pnt.Y, test_pnt.Y))
                        {
                            if (PARMLT(test_pnt.X, nxt.pnt.X)) return (2);
                            return (5);
                        }
                        return (5);
                    }
                    else
                    {
                        if (PARMGT(prev.pnt.Y, test_pnt.Y))
                        {
                            if (PARMLT(nxtnxt.pnt.Y, test_pnt.Y))
                            {
                                if (PARMLT(test_pnt.X, nxt.pnt.X)) return (2);
                                return (5);
                            }
                            return (5);
                        }
                    }
                    return (5);
            }
            // Reached when curr is not on the ray's level: the edge spans the level and xx_inside
            // tests it against the ray.
            return (1);
        }


        internal static bool xx_inside(link_list_hdr poly,
                                      Point3D pnt,
                                      LINE_2D sl)
        {
            // cross_num counts ray crossings; an odd total means inside.
            int cross_num;          // outer cross_num
            int result;               // inner cross_num
            POLY_2D prev;
            POLY_2D current;
            POLY_2D next_pnt;
            POLY_2D first;
            POLY_2D last;
            LINE_2D newsl = new LINE_2D();
            Point3D p = new Point3D();
            cross_num = 0;
            // The window starts with prev at the last point and current at the first, so the
            // closing edge is judged like any other.
            poly.ll_set_list_currpntr(link_loc.TG_TAIL);
            last = (POLY_2D)poly.ll_get_list_data();
            poly.ll_set_list_currpntr(link_loc.TG_HEAD);
            first = (POLY_2D)poly.ll_get_list_data();
            prev = last;
            current = first;
            // A single-item list uses its only point as the next point too.
            if (current.seqnr == prev.seqnr) next_pnt = current;
            else
            {
                poly.ll_set_list_currpntr(link_loc.TG_AFTER);
                next_pnt = (POLY_2D)poly.ll_get_list_data();
            }
            // Horizontal or vertical runs starting at the first point are collapsed before the
            // loop so edges are judged between the run ends.
            if (PARMEQ(current.pnt.Y, next_pnt.pnt.Y))
            {
                xx_horizontal(poly, current, ref next_pnt, first, last);
            }

            if (PARMEQ(current.pnt.X, next_pnt.pnt.X))
                xx_vertical(poly, current, ref next_pnt, first, last);
            do
            {
                POLY_2D next_nxt;
                // next_nxt gives the lookahead that xx_lint_type needs for horizontal edges; it
                // wraps to the first point after the last seqnr.
                if (next_pnt.seqnr == last.seqnr) next_nxt = first;
                else
                {
                    poly.ll_set_list_currpntr(link_loc.TG_AFTER);
                    next_nxt = (POLY_2D)poly.ll_get_list_data();
                }
                // Collapses runs ahead of the window so the lookahead point lies beyond any
                // horizontal or vertical run.
                if (PARMEQ(next_pnt.pnt.Y, next_nxt.pnt.Y))
                    xx_horizontal(poly, next_pnt, ref next_nxt, first, last);
                if (PARMEQ(next_pnt.pnt.X, next_nxt.pnt.X))
                    xx_vertical(poly, next_pnt, ref next_nxt, first, last);
                result = xx_lint_type(pnt, prev, current, next_pnt, next_nxt);
                switch (result)
                {
                    // An ordinary edge is intersected with the ray segment; each hit adds one
                    // crossing.
                    case 1:         // linie, plinie
                        newsl.p1.Set(current.pnt);
                        newsl.p2.Set(next_pnt.pnt);
                        if (intersect_ls(sl, newsl, p))
                            cross_num++;
                        break;
                    case 2:
                        cross_num++;        // eine plinienspitze
                        break;
                    case 4:
                        cross_num++;
                        break;
                    case 0:
                        // keine weitere überprüfung notwendig
                        break;
                    case 5:
                        break;
                }
                if (result == 4)
                {
                    prev = next_pnt;
                    if (prev.seqnr == last.seqnr || current.seqnr == last.seqnr || prev.seqnr == first.seqnr)
                        current = null;
                    else
                    {
                        current = next_nxt;
                        if (poly.ll_set_list_currpntr(link_loc.TG_AFTER) == link_loc.TG_AFTER)
                            next_pnt = (POLY_2D)poly.ll_get_list_data();
                        else next_pnt = first;
                    }
                }
                else
                {
                    // Slides the window one edge forward; the walk ends once prev is the last
                    // point or the next point has wrapped to the first.
                    prev = current;
                    if (prev.seqnr == last.seqnr || next_pnt.seqnr == first.seqnr)
                        current = null;
                    else
                    {
                        current = next_pnt;
                    }
                    next_pnt = next_nxt;
                }
            } while (current != null);
            // Odd-even rule: an odd number of crossings means pnt is inside.
            return (cross_num % 2 == 1);
        }
    }
}
