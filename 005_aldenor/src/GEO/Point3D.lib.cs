using System;
using aldenor.Matrix;
using aldenor.TG;

namespace aldenor.GEO
{
    /// <summary>
    /// 3D Punkt Klasse für div. Berechnungen
    /// </summary>
    [Serializable]
    public class Point3D
    {
        public double X;
        public double Y;
        public double Z;

        #region Konstruktoren

        /// <summary>
        /// Standardkonstruktor für die aldenor.GEO.Point3D
        /// </summary>
        public Point3D()
        {
            X = 0;
            Y = 0;
            Z = 0;
        }

        /// <summary>
        /// Konstruktor mit Koordinaten als Parameter
        /// </summary>
        /// <param name="dX"></param>
        /// <param name="dY"></param>
        /// <param name="dZ"></param>
        public Point3D(double dX, double dY, double dZ)
        {
            X = dX; Y = dY; Z = dZ;
        }

        /// <summary>
        /// Konstruktor mit Koordinaten als Parameter
        /// </summary>
        /// <param name="clPkt"></param>
        public Point3D(Point3D clPkt)
        {
            X = clPkt.X;
            Y = clPkt.Y;
            Z = clPkt.Z;
        }

        /// <summary>
        /// Konstruktor mit Koordinaten als Parameter
        /// als Array of Double
        /// </summary>
        /// <param name="dVector"></param>
        public Point3D(double[] dVector)
        {
            // Arrays shorter than 3 throw; extra elements are ignored.
            X = dVector[0];
            Y = dVector[1];
            Z = dVector[2];
        }

        /// <summary>
        /// Comparison of different datatypes
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(System.Object obj)
        {
            // Coordinates are compared exactly, so a point holding NaN is not equal even to
            // itself.
            if ((obj == null) || (GetType() != obj.GetType()))
                return false;
            Point3D p = (Point3D)obj;
            return X == p.X && Y == p.Y && Z == p.Z;
        }

        /// <summary>
        ///  Test auf identität
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        public static bool operator ==(Point3D p1, Point3D p2)
        {
            try
            {
                // The casts to object keep these null tests from calling this operator
                // recursively. Two nulls are equal; one null is not.
                if ((object)p1 == null || (object)p2 == null)
                {
                    if ((object)p1 == null && (object)p2 == null)
                        return true;
                    return false;
                }
                // As in Equals, a derived type never equals a base instance even when the
                // coordinates match.
                if (p1.GetType() != p2.GetType())
                    return false;
                return p1.X == p2.X && p1.Y == p2.Y && p1.Z == p2.Z;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Test auf ungleich
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        public static bool operator !=(Point3D p1, Point3D p2)
        {
            return !(p1 == p2);
        }

        /// <summary>
        /// Benötigt, wenn die Equals-Methode implementiert ist.
        /// Kann verwendet werden, um die Effizienz von aldenor.GEO.Point3D bei Verwendung in Hashtables zu steigern.
        /// Berechnet dazu den HashCode
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Equal points give equal hashes. Permuted coordinates collide, e.g. (1,2,3) and
            // (3,2,1). The fields are mutable, so a point used as a hash key must not be changed
            // while stored.
            return X.GetHashCode() ^ Y.GetHashCode() ^ Z.GetHashCode();
        }

        /// <summary>
        /// Deep Copy einer aldenor.GEO.Point3D
        /// </summary>
        /// <returns></returns>
        public Point3D Clone()
        {
            return new Point3D { X = this.X, Y = this.Y, Z = this.Z };
        }

        #endregion Konstruktoren

        #region Operation

        /// <summary>
        /// Vergleich zweier Punktelemente in 2D
        /// </summary>
        /// <param name="clWithPoint"></param>
        /// <returns></returns>
        public bool IDENT_2D(Point3D clWithPoint)
        {
            return (X == clWithPoint.X && Y == clWithPoint.Y);
        }

        /// <summary>
        /// Vergleich zweier Punktelemente in 2D
        /// </summary>
        /// <param name="clWithPoint"></param>
        /// <param name="dEpsilon">unterscheidet zwei Punkt</param>
        /// <returns></returns>
        public bool IDENT_2D(Point3D clWithPoint, double dEpsilon)
        {
            // The comparison is inclusive: points exactly dEpsilon apart count as identical.
            return (Distance2D(clWithPoint) <= dEpsilon);
        }

        /// <summary>
        /// Vergleich zweier Punktelemente in 3D
        /// </summary>
        /// <param name="clWithPoint"></param>
        /// <returns></returns>
        public bool IDENT_3D(Point3D clWithPoint)
        {
            return (X == clWithPoint.X && Y == clWithPoint.Y && Z == clWithPoint.Z);
        }

        /// <summary>
        /// Vergleich zweier Punktelemente in 3D
        /// </summary>
        /// <param name="clWithPoint"></param>
        /// <param name="dEpsilon">unterscheidet zwei Punkt</param>
        /// <returns></returns>
        public bool IDENT_3D(Point3D clWithPoint, double dEpsilon)
        {
            return (Distance3D(clWithPoint) <= dEpsilon);
        }

        /// <summary>
        /// prüft auf NULL == 0.0 , 0.0 , 0.0
        /// </summary>
        public bool IsNull
        {
            get
            {
                // -0.0 compares equal to 0.0, so it also counts as zero here.
                return (X == 0.0 && Y == 0.0 && Z == 0.0);
            }
        }

        /// <summary>
        /// Werte übertragen
        /// </summary>
        /// <param name="dX"></param>
        /// <param name="dY"></param>
        /// <param name="dZ"></param>
        public void Set(double dX, double dY, double dZ)
        {
            X = dX; Y = dY; Z = dZ;
        }

        /// <summary>
        /// Werte übertragen
        /// </summary>
        /// <param name="dPkt"></param>
        public void Set(double[] dPkt)
        {
            X = dPkt[0]; Y = dPkt[1]; Z = dPkt[2];
        }

        /// <summary>
        /// Werte übertragen
        /// </summary>
        /// <param name="dPkt"></param>
        public void Set(Point3D dPkt)
        {
            X = dPkt.X; Y = dPkt.Y; Z = dPkt.Z;
        }

        /// <summary>
        /// Stellt die Koordinaten auf bestimmtene Nachkommastellen dar.
        /// </summary>
        /// <param name="nDecimals">Anzahl Nachkommastellen</param>
        public void Round(int nDecimals)
        {
            // Math.Round defaults to rounding half to even: with 0 decimals 2.5 becomes 2 and 3.5
            // becomes 4. nDecimals outside 0..15 throws.
            X = Math.Round(X, nDecimals); Y = Math.Round(Y, nDecimals); Z = Math.Round(Z, nDecimals);
        }

        /// <summary>
        /// Punkte Addition
        /// </summary>
        /// <param name="dPkt">Neuer zusatz Punkt</param>
        public void Add(Point3D dPkt)
        {
            X += dPkt.X; Y += dPkt.Y; Z += dPkt.Z;
        }

        /// <summary>
        /// Punkte Subtraction
        /// </summary>
        /// <param name="dPkt">Neuer zusatz Punkt</param>
        public void Sub(Point3D dPkt)
        {
            X -= dPkt.X; Y -= dPkt.Y; Z -= dPkt.Z;
        }

        /// <summary>
        /// Punkt skalieren
        /// </summary>
        /// <param name="dScale">Skalierungs Faktor</param>
        public void Multiply(double dScale)
        {
            X *= dScale; Y *= dScale; Z *= dScale;
        }

        /// <summary>
        /// Punkt reduzieren
        /// </summary>
        /// <param name="dScale">Richtigungs Faktor</param>
        public void Divide(double dScale)
        {
            // A zero divisor yields infinity or NaN rather than an exception.
            X /= dScale; Y /= dScale; Z /= dScale;
        }

        /// <summary>
        /// Mittelpunkt zwischen den Eckpunkten (Start/ End)
        /// </summary>
        /// <param name="dPkt">Zielpunkt</param>
        /// <returns>Mittelpunkt</returns>
        public Point3D MidPoint(Point3D dPkt)
        {
            // Working on a copy keeps this point unchanged.
            Point3D dPkt2 = new Point3D(this);
            dPkt2.Add(dPkt);
            dPkt2.X *= 0.5;
            dPkt2.Y *= 0.5;
            dPkt2.Z *= 0.5;
            return dPkt2;
        }

        /// <summary>
        /// CAD interpolierung
        /// </summary>
        /// <param name="P1"></param>
        /// <param name="P2"></param>
        public void Interpoliere_Z(Point3D P1, Point3D P2)
        {
            // Abstand in x
            double Delta_X = P1.Distance2D(P2);
            double Delta_X2 = P1.Distance2D(this);
            double Delta_Z = P2.Z - P1.Z;
            Z = P1.Z + (((Delta_Z) / (Delta_X)) * Delta_X2);
        }

        /// <summary>
        /// CAD-interpoliert die Hoehe fuer einen Punkt, dessen Position linear
        /// innerhalb einer Strecke ist.
        /// </summary>
        /// <param name="P1"></param>
        /// <param name="P2"></param>
        /// <returns></returns>
        public bool HeightOnStraightLine(Point3D P1, Point3D P2)
        {
            // Linie testen
            if (!TG.CLgtcTG.PointOnStraightLine(new TG.LINE_2D(P1, P2), this))
                return false;
            // Abstände bestimmen
            double length = P1.Distance3D(P2);
            if (length == 0)
                return false;
            // Differenzen
            double Faktor1 = (P2.X - P1.X) / length;
            double Faktor2 = (P2.Y - P1.Y) / length;
            double Faktor3 = (P2.Z - P1.Z) / length;
            if (Faktor1 != 0)
            {
                double DiffLaenge = X - P1.X;
                Z = P1.Z + (Faktor3 * DiffLaenge / Faktor1);
                return true;
            }
            if (Faktor2 != 0)
            {
                double DiffLaenge = Y - P1.Y;
                Z = P1.Z + (Faktor3 * DiffLaenge / Faktor2);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Umwandlung des Punktes in ein vector
        /// </summary>
        /// <returns>Double [3] (X,Y,Z)</returns>
        public double[] Copy()
        {
            // This returns a new array, so changing it does not affect the point.
            return new double[] { X, Y, Z };
        }

        /// <summary>
        /// Distanz in 2D
        /// </summary>
        /// <param name="PktNach">anderer Punkt</param>
        /// <returns>Länge</returns>
        public double Distance2D(Point3D PktNach)
        {
            double dDiffX = PktNach.X - X;
            double dDiffY = PktNach.Y - Y;

            return Math.Sqrt(dDiffX * dDiffX + dDiffY * dDiffY);
        }

        /// <summary>
        /// Distanz in 2D
        /// </summary>
        /// <param name="PktNachX"></param>
        /// <param name="PktNachY"></param>
        /// <returns>Länge</returns>
        public double Distance2D(double PktNachX, double PktNachY)
        {
            double dDiffX = PktNachX - X;
            double dDiffY = PktNachY - Y;

            return Math.Sqrt(dDiffX * dDiffX + dDiffY * dDiffY);
        }

        /// <summary>
        /// Distanz in 3D
        /// </summary>
        /// <param name="PktNach">anderer Punkt</param>
        /// <returns>Länge</returns>
        public double Distance3D(Point3D PktNach)
        {
            double dDiffX = PktNach.X - X;
            double dDiffY = PktNach.Y - Y;
            double dDiffZ = PktNach.Z - Z;

            return Math.Sqrt(dDiffX * dDiffX + dDiffY * dDiffY + dDiffZ * dDiffZ);
        }

        /// <summary>
        /// Länge des Vektors 3D
        /// </summary>
        /// <returns></returns>
        public double Length3D()
        {
            return Math.Sqrt(X * X + Y * Y + Z * Z);
        }

        /// <summary>
        /// Skalarprodukt von 2 Vektoren
        /// </summary>
        /// <param name="clV"></param>
        /// <returns></returns>
        public double Skalarprodukt(Point3D clV)
        {
            return (X * clV.X + Y * clV.Y + Z * clV.Z);
        }

        /// <summary>
        /// Kreuzprolukt vom zwei Vektoren
        /// </summary>
        /// <param name="clP2">Vektor</param>
        /// <returns>P1 x P2</returns>
        public Point3D Kreuzprodukt(Point3D clP2)
        {
            return new Point3D((Y * clP2.Z) - (Z * clP2.Y),
                               (Z * clP2.X) - (X * clP2.Z),
                               (X * clP2.Y) - (Y * clP2.X));
        }

        /// <summary>
        /// Kreuzprolukt vom zwei Vektoren
        /// </summary>
        /// <param name="clP2">Vektor</param>
        /// <param name="clKrProd">P1 x P2</param>
        public void Kreuzprodukt(Point3D clP2, Point3D clKrProd)
        {
            clKrProd.Set((Y * clP2.Z) - (Z * clP2.Y),
                         (Z * clP2.X) - (X * clP2.Z),
                         (X * clP2.Y) - (Y * clP2.X));
        }

        /// <summary>
        /// Berechnung eines Normalenvektors
        /// (erster Buchstabe groß, nur als Methode, nicht als Objekt)
        /// </summary>
        /// <param name="clP1"></param>
        /// <param name="clP2"></param>
        /// <param name="clP3"></param>
        /// <returns>Normalenvektor</returns>
        public static Point3D Normaleneinheitsvektor(Point3D clP1, Point3D clP2, Point3D clP3)
        {
            Point3D clNormalEinheitsVector = new Point3D();
            CL_aldenorMatrix clMatrix = new CL_aldenorMatrix(3, 3);

            clMatrix[0, 0] = 1; clMatrix[1, 0] = 1; clMatrix[2, 0] = 1;
            clMatrix[0, 1] = clP1.Y; clMatrix[1, 1] = clP2.Y; clMatrix[2, 1] = clP3.Y;
            clMatrix[0, 2] = clP1.Z; clMatrix[1, 2] = clP2.Z; clMatrix[2, 2] = clP3.Z;
            clNormalEinheitsVector.X = clMatrix.Determinat33();

            clMatrix[0, 0] = clP1.X; clMatrix[1, 0] = clP2.X; clMatrix[2, 0] = clP3.X;
            clMatrix[0, 1] = 1; clMatrix[1, 1] = 1; clMatrix[2, 1] = 1;
            clMatrix[0, 2] = clP1.Z; clMatrix[1, 2] = clP2.Z; clMatrix[2, 2] = clP3.Z;
            clNormalEinheitsVector.Y = clMatrix.Determinat33();

            clMatrix[0, 0] = clP1.X; clMatrix[1, 0] = clP2.X; clMatrix[2, 0] = clP3.X;
            clMatrix[0, 1] = clP1.Y; clMatrix[1, 1] = clP2.Y; clMatrix[2, 1] = clP3.Y;
            clMatrix[0, 2] = 1; clMatrix[1, 2] = 1; clMatrix[2, 2] = 1;
            clNormalEinheitsVector.Z = clMatrix.Determinat33();

            // Collinear or coincident points give length 0, and dividing by it leaves every
            // component NaN without an exception.
            double Laenge_Norm = clNormalEinheitsVector.Length3D();
            clNormalEinheitsVector.Divide(Laenge_Norm);
            return (clNormalEinheitsVector);
        }

        /// <summary>
        /// Punkt befindet sich auf der Linie vom Pkt1 - Pkt2
        /// </summary>
        /// <param name="clPkt1">Startpunkt der Linie</param>
        /// <param name="clPkt2">Endpunkt der Linie</param>
        /// <param name="dTolerance">Abweichung/ Korektur in m</param>
        /// <returns>True: Punkt ist auf der Linie</returns>
        public bool PunktOnLine(Point3D clPkt1, Point3D clPkt2, double dTolerance)
        {
            // This is a shortcut. An endpoint would produce a zero vector and a zero cross product
            // anyway.
            if (this.Equals(clPkt1)) return true;
            if (this.Equals(clPkt2)) return true;

            Point3D clPL1 = new Point3D(clPkt1);
            Point3D clPL2 = new Point3D(clPkt2);

            clPL1.Sub(this); clPL2.Sub(this);

            Point3D clCross = clPL1.Kreuzprodukt(clPL2);
            // The length of the cross product is 2 * triangle area; divided by the segment length
            // it gives the distance from the line. The projection must lie between both ends.
            Point3D clDir = new Point3D(clPkt2);
            clDir.Sub(clPkt1);
            double dLen = clDir.Length3D();
            double dProj = -clPL1.Skalarprodukt(clDir);
            if (dLen > 0 && clCross.Length3D() <= dTolerance * dLen && dProj >= 0 && dProj <= dLen * dLen)
                return true;
            return false;
        }


        /// <summary>
        /// Prüft ob sich der Punkt in einem Dreieck befindet
        /// </summary>
        /// <param name="p1">Ecke 1</param>
        /// <param name="p2">Ecke 2</param>
        /// <param name="p3">Ecke 3</param>
        /// <returns>true wenn sich im Dreieck</returns>
        public bool PunktInDreieck(Point3D p1, Point3D p2, Point3D p3)
        {
            double xmin, xmax, ymin, ymax;

            xmin = Math.Min(p1.X, p2.X);
            xmin = Math.Min(p3.X, xmin);
            xmax = Math.Max(p1.X, p2.X);
            xmax = Math.Max(p3.X, xmax);
            ymin = Math.Min(p1.Y, p2.Y);
            ymin = Math.Min(p3.Y, ymin);
            ymax = Math.Max(p1.Y, p2.Y);
            ymax = Math.Max(p3.Y, ymax);

            // The bounding box rejects far points cheaply, before the crossing and edge tests run.
            if (X < xmin || X > xmax || Y < ymin || Y > ymax)
                return false;           // Punkt liegt nicht im QuickCheck Bereich

            // The sum of the three Cross results taken modulo 2 decides the inside case. An odd
            // sum means inside; anything else falls through to the edge tests below.
            if (((aldenorGeo.Cross(this, p1, p2) + aldenorGeo.Cross(this, p2, p3) + aldenorGeo.Cross(this, p3, p1)) % 2 == 1))
                return true;

            LINE_2D line = new LINE_2D(); // Punkt liegt auf der Verbindungslinie zweier Eckpunkte

            // Each edge is tested in both directions before the point is reported outside.
            line.Set(p1, p2);
            if (aldenor.TG.CLgtcTG.pointonline(line, this))
                return true;

            line.Set(p2, p1);
            if (aldenor.TG.CLgtcTG.pointonline(line, this))
                return true;

            line.Set(p1, p3);
            if (aldenor.TG.CLgtcTG.pointonline(line, this))
                return true;

            line.Set(p3, p1);
            if (aldenor.TG.CLgtcTG.pointonline(line, this))
                return true;

            line.Set(p2, p3);
            if (aldenor.TG.CLgtcTG.pointonline(line, this))
                return true;

            line.Set(p3, p2);
            if (aldenor.TG.CLgtcTG.pointonline(line, this))
                return true;

            return false;
        }

        /// <summary>
        /// Interpolation der Z-Koordinate (Hoehe)
        /// in Abhängigkeit von X und Y in einem Dreieck.
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <param name="p3"></param>
        /// <returns></returns>
        internal double Interpoliere(Point3D p1, Point3D p2, Point3D p3)
        {
            double dRealZ = 0;
            // andere Interpolierung, nicht mehr direkt in X und Y Richtung
            double X1_X = p1.X - X;
            double X2_X = p2.X - X;
            double X3_X = p3.X - X;

            double Y1_Y = p1.Y - Y;
            double Y2_Y = p2.Y - Y;
            double Y3_Y = p3.Y - Y;

            double XYDiff1_X = p2.X - p1.X;
            double XYDiff1_Y = p2.Y - p1.Y;

            double XYDiff2_X = p3.X - p2.X;
            double XYDiff2_Y = p3.Y - p2.Y;

            double XYDiff3_X = p1.X - p3.X;
            double XYDiff3_Y = p1.Y - p3.Y;

            // Each weight is the signed doubled area of the triangle formed by this point and the
            // two other corners, divided by the doubled area of p1,p2,p3. All three denominators
            // equal that same area. Example: p1 (0,0,10), p2 (2,0,20), p3 (0,2,30), point
            // (0.5,0.5) gives weights 0.5, 0.25 and 0.25, so Z is 17.5. Collinear corners make the
            // denominators 0 and the result NaN or infinite.
            dRealZ = (((X2_X * XYDiff2_Y) - (Y2_Y * XYDiff2_X)) /
                     ((XYDiff1_X * XYDiff2_Y) - (XYDiff1_Y * XYDiff2_X))) * p1.Z +
                     (((X3_X * XYDiff3_Y) - (Y3_Y * XYDiff3_X)) /
                     ((XYDiff2_X * XYDiff3_Y) - (XYDiff2_Y * XYDiff3_X))) * p2.Z +
                     (((X1_X * XYDiff1_Y) - (Y1_Y * XYDiff1_X)) /
                     ((XYDiff3_X * XYDiff1_Y) - (XYDiff3_Y * XYDiff1_X))) * p3.Z;
            // X und Y im mathemetischen Sinne vertauscht, denn
            // Y entspricht den Ostwerten und X den Nordwerten
            return dRealZ;
        }

        /// <summary>
        /// Interpolierung in einem Dreieck, Liegt der Punkt
        /// außerhalb des Dreiecks, wird ein NaN zurückgegeben.
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <param name="p3"></param>
        /// <returns></returns>
        internal double InterpoliereDreieck(Point3D p1, Point3D p2, Point3D p3)
        {
            // Callers must test with double.IsNaN, because NaN never compares equal.
            double dRealZ = double.NaN;

            if (PunktInDreieck(p1, p2, p3))
                dRealZ = Interpoliere(p1, p2, p3);

            return dRealZ;
        }

        /// <summary>
        /// Interpolierung in einem Dreieck, Liegt der Punkt
        /// außerhalb des Dreiecks, wird der NullValue zurückgegeben.
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <param name="p3"></param>
        /// <param name="dNullValue">Default Wert falls sich der Punkt außerhalb befindet</param>
        /// <returns></returns>
        internal double InterpoliereDreieck(Point3D p1, Point3D p2, Point3D p3, double dNullValue)
        {
            double dRealZ = dNullValue;

            // The NaN variant repeats the containment test, so it runs twice here.
            if (PunktInDreieck(p1, p2, p3))
                dRealZ = InterpoliereDreieck(p1, p2, p3);

            return dRealZ;
        }

        #region MarkScheider - https://stackoverflow.com/questions/3120357/get-closest-point-to-a-line/3122532#3122532

        /// <summary>
        ///     Given a line segment from A to B and a point P, computes the
        ///     closest point to P on the line through A and B.
        /// </summary>
        /// <param name="A">point A</param>
        /// <param name="B">point B</param>
        /// <param name="clClosestPoint">nearest point on line A to B</param>
        public bool ClosestPointToSegment_2D(Point3D A, Point3D B, out Point3D clClosestPoint)
        {
            Point3D v = new Point3D(), w = new Point3D();
            clClosestPoint = new Point3D();

            v.X = this.X - A.X; v.Y = this.Y - A.Y;
            w.X = B.X - A.X; w.Y = B.Y - A.Y;

            double c2 = w.X * w.X + w.Y * w.Y;
            // t is the projection of this point onto A->B as a fraction of AB. Example: A (0,0), B
            // (10,0), point (3,4) gives t 0.3 and closest point (3,0). A and B at the same plan
            // position make c2 0 and t NaN, so the result is false.
            double t = (v.X * w.X + v.Y * w.Y) / c2;
            // The closest point is on the infinite line even when false is returned, and its Z is
            // always 0.
            clClosestPoint.Set(A.X + w.X * t, A.Y + w.Y * t, 0.0);
            return t >= 0.0 && t <= 1.0;
        }

        #endregion MarkScheider - https://stackoverflow.com/questions/3120357/get-closest-point-to-a-line/3122532#3122532

        /// <summary>
        /// Berechnung des Azimutwinkels zwischen zwei Punkten CW von Nord
        /// </summary>
        /// <param name="PktNach">Zielpunkt</param>
        /// <returns>CW von Nord in Rad</returns>
        public double Richtungswinkel(Point3D PktNach)
        {
            return aldenorGeo.Richtungswinkel(this, PktNach);
        }

        /// <summary>
        /// Erstellt einen Offset Punkt in metric
        /// </summary>
        /// <param name="dWklRad">Azimut in Rad angeben</param>
        /// <param name="dLength">Länge des Offsets</param>
        public void AddOffset2D(double dWklRad, double dLength)
        {
            // The angle is measured mathematically: 0 moves along +X and pi/2 along +Y.
            X += Math.Cos(dWklRad) * dLength;
            Y += Math.Sin(dWklRad) * dLength;
        }

        /// <summary>
        /// Erstellt einen Offset Punkt in metric
        /// </summary>
        /// <param name="dWklRad">Azimut in Rad angeben</param>
        /// <param name="dDeltaX"></param>
        /// <param name="dDeltaY"></param>
        public void AddOffset2D(double dWklRad, double dDeltaX, double dDeltaY)
        {
            double dBR_sin = Math.Sin(dWklRad);
            double dBR_cos = Math.Cos(dWklRad);
            // Example: angle 0, dDeltaX 1, dDeltaY 0 moves Y by +1 and leaves X unchanged.
            X += (dBR_sin * dDeltaX - dBR_cos * dDeltaY);
            Y += (dBR_cos * dDeltaX + dBR_sin * dDeltaY);
        }

        /// <summary>
        /// Erstellt einen Offset Punkt in metric
        /// </summary>
        /// <param name="clFromPoint">poperliert von</param>
        /// <param name="dLength">Länge des Offsets</param>
        public void AddOffset2D(Point3D clFromPoint, double dLength)
        {
            double dWklGon = aldenorGeo.Richtungswinkel(clFromPoint, this);
            AddOffset2D_RiWklGon(dWklGon, dLength);
        }

        /// <summary>
        /// Erstellt einen Offset Punkt in metric
        /// </summary>
        /// <param name="clFromPoint">poperliert von</param>
        /// <param name="dLength">Länge des Offsets</param>
        public void AddOffset3D(Point3D clFromPoint, double dLength)
        {
            // The copy keeps the position before the offset, so the interpolation extends the
            // slope from clFromPoint through the old point to the new one.
            Point3D clThisPoint = new Point3D(this);
            double dWklGon = aldenorGeo.Richtungswinkel(clFromPoint, this);
            AddOffset2D_RiWklGon(dWklGon, dLength);
            Interpoliere_Z(clFromPoint, clThisPoint);
        }

        /// <summary>
        /// Erstellt einen Offset Punkt in metric
        /// RichtungsWinkel in Grad gegeben
        /// </summary>
        /// <param name="dWklGrad">Azimut in Grad angeben</param>
        /// <param name="dLength">Länge des Offsets</param>
        public void AddOffset2D_RiWklGrad(double dWklGrad, double dLength)
        {
            // The degrees are converted to gon first, so 90 degrees becomes 100 gon.
            double dWklRad = aldenorGeo.RichtWklGon2MathCCRad(dWklGrad / 180 * 200);
            AddOffset2D(dWklRad, dLength);
        }

        /// <summary>
        /// Erstellt einen Offset Punkt in metric
        /// RichtungsWinkel in Gon gegeben
        /// </summary>
        /// <param name="dWklGon">Azimut in Gon angeben</param>
        /// <param name="dLength">Länge des Offsets</param>
        public void AddOffset2D_RiWklGon(double dWklGon, double dLength)
        {
            double dWklRad = aldenorGeo.RichtWklGon2MathCCRad(dWklGon);
            AddOffset2D(dWklRad, dLength);
        }

        /// <summary>
        /// Rotation um X-Achse
        /// </summary>
        /// <param name="clBasePoint"></param>
        /// <param name="dRotation_Rad"></param>
        public void Rotation_X_Axis(Point3D clBasePoint, double dRotation_Rad)
        {
            double dDiffY = Y - clBasePoint.Y; double dDiffZ = Z - clBasePoint.Z;
            // Subtracting (offset - rotated offset) leaves base + rotated offset. Example: (1,0,0)
            // about the origin with pi/2 around Z becomes (0,1,0).
            Y -= (dDiffY - (dDiffY * Math.Cos(dRotation_Rad) - dDiffZ * Math.Sin(dRotation_Rad)));
            Z -= (dDiffZ - (dDiffY * Math.Sin(dRotation_Rad) + dDiffZ * Math.Cos(dRotation_Rad)));
        }

        /// <summary>
        /// Rotation um Y-Achse
        /// </summary>
        /// <param name="clBasePoint"></param>
        /// <param name="dRotation_Rad"></param>
        public void Rotation_Y_Axis(Point3D clBasePoint, double dRotation_Rad)
        {
            double dDiffX = X - clBasePoint.X; double dDiffZ = Z - clBasePoint.Z;
            // With this sign a positive angle turns +X toward +Z: (1,0,0) with pi/2 becomes
            // (0,0,1).
            X -= (dDiffX - (dDiffX * Math.Cos(dRotation_Rad) - dDiffZ * Math.Sin(dRotation_Rad)));
            Z -= (dDiffZ - (dDiffX * Math.Sin(dRotation_Rad) + dDiffZ * Math.Cos(dRotation_Rad)));
        }

        /// <summary>
        /// X-Y Ebene im mathematischen Sinne wie jede andere Achse
        /// CAD: CCW gegen Uhrzeigersinn
        /// </summary>
        /// <param name="clBasePoint"></param>
        /// <param name="dRotation_Rad"></param>
        public void Rotation_Z_Axis(Point3D clBasePoint, double dRotation_Rad)
        {
            double dDiffX = X - clBasePoint.X; double dDiffY = Y - clBasePoint.Y;
            X -= (dDiffX - (dDiffX * Math.Cos(dRotation_Rad) - dDiffY * Math.Sin(dRotation_Rad)));
            Y -= (dDiffY - (dDiffX * Math.Sin(dRotation_Rad) + dDiffY * Math.Cos(dRotation_Rad)));
        }

        /// <summary>
        /// um 2 punkt drehen
        /// </summary>
        /// <param name="clStartPunkt"></param>
        /// <param name="clEndPunkt"></param>
        /// <param name="dRotation_Rad"></param>
        private void Rotation_2P_Axis(Point3D clStartPunkt, Point3D clEndPunkt, double dRotation_Rad)
        {
            double gon25 = aldenorGeo.Gon2Rad(25.0);
            var L =
            CL_aldenorMatrix.RotationLine_3D(clStartPunkt, clEndPunkt, gon25);
            Point3D N = L.Multiply(this);
            this.Set(N);
        }

        #endregion Operation
    }
}
