/*
 * Holds a dense matrix of doubles, indexed by row and column, and provides two groups of
 * operations. One group builds and applies 4×4 homogeneous transforms for 3D points: translation,
 * rotation about an axis or about an arbitrary line, and point transformation, all resting on
 * general arithmetic such as multiplication, transpose, copy and a text dump. The other group,
 * mostly static and working on plain arrays, covers Gauss–Jordan inversion with full pivoting, LU
 * decomposition with scaled partial pivoting and its solver, a determinant, a Jacobi eigenvalue
 * routine on packed triangles, a packed in-place inversion and a singular value decomposition.
 * Machine epsilon, its square and a large power of two are computed lazily and cached in static
 * fields shared by all callers. The pivot tests and the determinant's limits read these cached
 * values.
 */
using aldenor.GEO;
using System;
using System.IO;
using System.Collections.Generic;


namespace aldenor.Matrix
{
    /// <summary>
    /// Diese Klasse dient zur Definition und Berechung von Matrizen
    /// </summary>
    public class  CL_aldenorMatrix
    {

        /// <summary>
        /// Binary exponent limit read only by maxroot, which halves it to 511 and returns 2 to that
        /// power.
        /// </summary>
        private static int MAX_EXP = 1023;                     // Maximum exponent 

        /// <summary>
        /// Anzahl der Zeilen der Matrix
        /// </summary>
        public Int32 m_nRow;

        /// <summary>
        /// Anzahl der Spalten der Matrix
        /// </summary>
        public Int32 m_nCol;

        /// <summary>
        /// Matrix
        /// </summary>
        public double[,] m_A;

        /// <summary>
        /// Cached result of mach_eps, valid only once epsilon_schon_berechnet is true; being
        /// static, it is shared by every matrix and every caller.
        /// </summary>
        static private double epsilon;

        /// <summary>
        /// Lazy-initialisation flags for the three cached constants; each is set the first time its
        /// method runs and never reset, so later calls return the stored value directly.
        /// </summary>
        private static bool epsilon_schon_berechnet = false;

        private static bool eps_quadschon_berechnet = false;

        private static bool maxroot_schon_berechnet = false;

        /// <summary>
        /// Stored epsilon squared, the lower bound below which GausDet treats its running product
        /// as zero.
        /// </summary>
        private static double save_mach_eps_quad;

        /// <summary>
        /// Stored 2^511 from maxroot, which GausDet uses as the upper bound for its factors and as
        /// the value it returns when the product grows too large.
        /// </summary>
        private static double save_maxroot;

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="nRow"></param>
        /// <param name="nCol"></param>
        public CL_aldenorMatrix(Int32 nRow, Int32 nCol)
        {
            // The dimensions are stored before allocation so that Clear can loop over them. Clear
            // then makes the new matrix an identity (ones on the main diagonal, zeros elsewhere)
            // rather than all zeros, and the 3D factory methods rely on this for every element
            // they do not set.
            m_nRow = nRow;
            m_nCol = nCol;
            m_A = new double[nRow, nCol];
            Clear();
        }


        /// <summary>
        /// Initialisierung der Matrix zur Translation des Koordnatensystems im 3D
        /// </summary>
        /// <param name="clTranslationVektor"></param>
        /// <returns></returns>
        public static CL_aldenorMatrix Translation_3D(Point3D clTranslationVektor)
        {
            // Starts from the 4×4 identity and places the vector in the last column, so applying
            // it to a homogeneous point (x, y, z, 1) adds X, Y and Z. Example: vector (2, 0, -1)
            // maps (1, 1, 1) to (3, 1, 0).
            CL_aldenorMatrix clMatrix = new CL_aldenorMatrix(4, 4) { [0, 3] = clTranslationVektor.X, [1, 3] = clTranslationVektor.Y, [2, 3] = clTranslationVektor.Z };

            return clMatrix;
        }


        /// <summary>
        /// Initialisierung der Matrix zur Rotation um den X-Anteil des Koordnatensystems im 3D
        /// </summary>
        /// <param name="dRotationRadiant"></param>
        /// <returns></returns>
        public static CL_aldenorMatrix RotationX_3D(double dRotationRadiant)
        {
            // Only the four sine and cosine entries of the Y/Z block differ from the identity, so
            // X coordinates stay fixed. For a quarter turn (π/2), (0, 1, 0) goes to (0, 0, 1), a
            // counter-clockwise turn seen from positive X.
            CL_aldenorMatrix clMatrix = new CL_aldenorMatrix(4, 4) { [0, 0] = 1, [3, 3] = 1, [1, 1] = Math.Cos(dRotationRadiant), [1, 2] = -Math.Sin(dRotationRadiant), [2, 1] = Math.Sin(dRotationRadiant), [2, 2] = Math.Cos(dRotationRadiant) };

            return clMatrix;
        }


        /// <summary>
        /// Initialisierung der Matrix zur Rotation um the Y-Anteil des Koordnatensystems im 3D
        /// </summary>
        /// <param name="dRotationRadiant"></param>
        /// <returns></returns>
        public static CL_aldenorMatrix RotationY_3D(double dRotationRadiant)
        {
            // The sine signs are mirrored relative to RotationX_3D and RotationZ_3D ([0,2]
            // positive, [2,0] negative), which keeps the turn counter-clockwise seen from positive
            // Y: for π/2, (0, 0, 1) goes to (1, 0, 0).
            CL_aldenorMatrix clMatrix = new CL_aldenorMatrix(4, 4) { [1, 1] = 1, [3, 3] = 1, [0, 0] = Math.Cos(dRotationRadiant), [0, 2] = Math.Sin(dRotationRadiant), [2, 0] = -Math.Sin(dRotationRadiant), [2, 2] = Math.Cos(dRotationRadiant) };

            return clMatrix;
        }


        /// <summary>
        /// Initialisierung der Matrix zur Rotation um Z-Anteil des Koordnatensystems im 3D
        /// </summary>
        /// <param name="dRotationRadiant"></param>
        /// <returns></returns>
        public static CL_aldenorMatrix RotationZ_3D(double dRotationRadiant)
        {
            // Rotates in the X/Y plane and leaves Z unchanged; for π/2, (1, 0, 0) goes to (0, 1,
            // 0).
            CL_aldenorMatrix clMatrix = new CL_aldenorMatrix(4, 4) { [2, 2] = 1, [3, 3] = 1, [0, 0] = Math.Cos(dRotationRadiant), [0, 1] = -Math.Sin(dRotationRadiant), [1, 0] = Math.Sin(dRotationRadiant), [1, 1] = Math.Cos(dRotationRadiant) };

            return clMatrix;
        }


        /// <summary>
        /// Initialisierung der Matrix zur Rotation um eine Linie im 3D
        /// </summary>
        /// <param name="clPoint1"></param>
        /// <param name="clPoint2"></param>
        /// <param name="dRotationRadiant"></param>
        /// <returns></returns>
        public static CL_aldenorMatrix RotationLine_3D(Point3D clPoint1, Point3D clPoint2, double dRotationRadiant)
        {
            // Builds the rotation about the line through clPoint1 and clPoint2 by composing
            // elementary steps. clPoint1 is moved to the origin, the line is turned about Z by eta
            // (its direction angle as converted by aldenorGeo) and about Y by its elevation phi so
            // that it lies on the X axis, the rotation about X is applied, and the alignment and
            // the move are then undone.
            Point3D clVector = new Point3D(clPoint1);

            double eta = aldenorGeo.RichtWklGon2MathCCRad(aldenorGeo.Richtungswinkel(clPoint1, clPoint2));
            // Elevation of the line: the asin of the height difference over the 3D length.
            // Example: from (0, 0, 0) to (3, 0, 4) the length is 5 and phi = asin(0.8), about
            // 0.927.
            double phi = Math.Asin((clPoint2.Z - clPoint1.Z) / clPoint1.Distance3D(clPoint2));

            // Dividing the copy by -1 gives the translation that moves clPoint1 to the origin.
            clVector.Divide(-1);

            CL_aldenorMatrix clHilf1 = CL_aldenorMatrix.Translation_3D(clVector);
            CL_aldenorMatrix clHilf2 = CL_aldenorMatrix.RotationZ_3D(-eta);
            CL_aldenorMatrix clHilf3 = CL_aldenorMatrix.RotationY_3D(-phi);
            CL_aldenorMatrix clHilf4 = CL_aldenorMatrix.RotationX_3D(dRotationRadiant);

            // Read right to left, as the steps act on a point: translate, RotationZ_3D(-eta),
            // RotationY_3D(phi), RotationX_3D(angle), RotationY_3D(-phi). When eta is the line's
            // counter-clockwise horizontal angle, the Z step leaves the direction as (cos phi, 0,
            // sin phi), and RotationY_3D(phi) takes that to (1, 0, 0), so the X rotation turns
            // around the line itself.
            CL_aldenorMatrix clMatrix = clHilf3.Multiply(clHilf4).Multiply(CL_aldenorMatrix.RotationY_3D(phi)).Multiply(clHilf2).Multiply(clHilf1);

            clHilf2 = CL_aldenorMatrix.RotationZ_3D(eta);
            clHilf1 = CL_aldenorMatrix.Translation_3D(clPoint1);

            // The inverse steps with the opposite angles and the positive translation are multiplied
            // in on the left, so they act after the rotation about X. Reordering any factor changes
            // the result, because these matrices do not commute.
            clMatrix = clHilf1.Multiply(clHilf2).Multiply(clMatrix);

            return clMatrix;
        }


        /// <summary>
        /// Initialisierung der Matrix zur Rotation um eine Linie im 3D
        /// </summary>
        /// <param name="clPoint1"></param>
        /// <param name="clPoint2"></param>
        /// <param name="dRotationRadiant"></param>
        /// <returns></returns>
        public static CL_aldenorMatrix RotationLine_3D_2(Point3D clPoint1, Point3D clPoint2, double dRotationRadiant)
        {
            // Produces the same kind of rotation as RotationLine_3D, but builds it directly. The
            // 3×3 block is the axis–angle rotation for the unit direction from clPoint1 to
            // clPoint2, and it is placed between two translations so that clPoint1 stays fixed.
            Point3D clVektorZeroPnt = new Point3D(clPoint1);
            Point3D clVektor = new Point3D(clPoint2);

            clVektor.Sub(clPoint1);
            // Dividing by the distance turns the direction into a unit vector; the entries below
            // form a rotation only when X² + Y² + Z² = 1.
            clVektor.Divide(clPoint1.Distance3D(clPoint2));

            CL_aldenorMatrix clHilfMatrix;
            CL_aldenorMatrix clMatrix = new CL_aldenorMatrix(4, 4);

            double xx = clVektor.X * clVektor.X;
            double yy = clVektor.Y * clVektor.Y;
            double zz = clVektor.Z * clVektor.Z;
            // m_cos holds 1 - cos(angle), the factor shared by every off-diagonal term.
            double m_cos = 1 - Math.Cos(dRotationRadiant);

            // Each diagonal entry x² + (1 - x²)·cos equals cos + x²(1 - cos). Each off-diagonal
            // pair shares the product term and differs only in the sign of the sine term; for
            // example, [0,1] subtracts z·sin and [1,0] adds it. Example: axis (0, 0, 1) reduces
            // the block to RotationZ_3D's.
            clMatrix[0, 0] = xx + (1 - xx) * Math.Cos(dRotationRadiant);
            clMatrix[0, 1] = clVektor.X * clVektor.Y * m_cos - clVektor.Z * Math.Sin(dRotationRadiant);
            clMatrix[0, 2] = clVektor.X * clVektor.Z * m_cos + clVektor.Y * Math.Sin(dRotationRadiant);

            clMatrix[1, 0] = clVektor.X * clVektor.Y * m_cos + clVektor.Z * Math.Sin(dRotationRadiant);
            clMatrix[1, 1] = yy + (1 - yy) * Math.Cos(dRotationRadiant);
            clMatrix[1, 2] = clVektor.Y * clVektor.Z * m_cos - clVektor.X * Math.Sin(dRotationRadiant);

            clMatrix[2, 0] = clVektor.X * clVektor.Z * m_cos - clVektor.Y * Math.Sin(dRotationRadiant);
            clMatrix[2, 1] = clVektor.Y * clVektor.Z * m_cos + clVektor.X * Math.Sin(dRotationRadiant);
            clMatrix[2, 2] = zz + (1 - zz) * Math.Cos(dRotationRadiant);

            clMatrix[3, 3] = 1;

            // Left factor: after the rotation about the origin, translate back to clPoint1.
            clHilfMatrix = CL_aldenorMatrix.Translation_3D(clVektorZeroPnt);
            clMatrix = clHilfMatrix.Multiply(clMatrix);

            // clVektorZeroPnt is reused and negated only now, after Translation_3D has already
            // copied its earlier coordinates into a matrix. The right factor moves clPoint1 to the
            // origin first, so a point is translated by -clPoint1, rotated, then translated by
            // +clPoint1.
            clVektorZeroPnt.Divide(-1);
            clHilfMatrix = CL_aldenorMatrix.Translation_3D(clVektorZeroPnt);
            clMatrix = clMatrix.Multiply(clHilfMatrix);

            return clMatrix;
        }


        /// <summary>
        /// Bewirkt eine Rotation um die X-Achse im 3D
        /// </summary>
        /// <param name="dRotationRadiant"></param>
        public void RotateXMatrix(double dRotationRadiant)
        {
            // All rotate, translate and transform members work on homogeneous 4×4 matrices and
            // throw for any other size.
            if (m_nCol != 4 || m_nRow != 4)
            {
                throw new Exception("RotateXMatrix: no 4*4 Matrix given");
            }

            CL_aldenorMatrix clHilfMatrix = CL_aldenorMatrix.RotationX_3D(dRotationRadiant);

            // The rotation is multiplied on the left, so on points it acts after the transform
            // this matrix already holds. CopyFrom writes the product back into this object, so
            // every reference to it sees the change.
            clHilfMatrix = clHilfMatrix.Multiply(this);
            this.CopyFrom(clHilfMatrix);
        }

        /// <summary>
        /// Bewirkt eine Rotation um die Y-Achse im 3D
        /// </summary>
        /// <param name="dRotationRadiant"></param>
        public void RotateYMatrix(double dRotationRadiant)
        {
            if (m_nCol != 4 || m_nRow != 4)
            {
                throw new Exception("RotateYMatrix: no 4*4 Matrix given");
            }

            CL_aldenorMatrix clHilfMatrix = CL_aldenorMatrix.RotationY_3D(dRotationRadiant);

            // Same left multiplication as RotateXMatrix, with the Y rotation.
            clHilfMatrix = clHilfMatrix.Multiply(this);
            this.CopyFrom(clHilfMatrix);
        }

        /// <summary>
        /// Bewirkt eine Rotation um die Z-Achse im 3D
        /// </summary>
        /// <param name="dRotationRadiant"></param>
        public void RotateZMatrix(double dRotationRadiant)
        {
            if (m_nCol != 4 || m_nRow != 4)
            {
                throw new Exception("RotateZMatrix: no 4*4 Matrix given");
            }

            CL_aldenorMatrix clHilfMatrix = CL_aldenorMatrix.RotationZ_3D(dRotationRadiant);

            // Same left multiplication as RotateXMatrix, with the Z rotation.
            clHilfMatrix = clHilfMatrix.Multiply(this);
            this.CopyFrom(clHilfMatrix);
        }


        /// <summary>
        /// Bewirkt eine Translation im 3D-Raum
        /// </summary>
        /// <param name="dX"></param>
        /// <param name="dY"></param>
        /// <param name="dZ"></param>
        public void TranslateMatrix(double dX, double dY, double dZ)
        {
            if (m_nCol != 4 || m_nRow != 4)
            {
                throw new Exception("TranslateMatrix: no 4*4 Matrix given");
            }

            // Adding to the last column equals left-multiplying by Translation_3D only while row 3
            // is (0, 0, 0, 1), as it is for matrices built by the factories here; the shift then
            // takes place after the existing transform.
            this.m_A[0, 3] += dX;
            this.m_A[1, 3] += dY;
            this.m_A[2, 3] += dZ;
        }

        /// <summary>
        /// Bewirkt eine Translation im 3D-Raum
        /// </summary>
        /// <param name="clPunkt"></param>
        public void TranslateMatrix(Point3D clPunkt)
        {
            if (m_nCol != 4 || m_nRow != 4)
            {
                throw new Exception("TranslateMatrix: no 4*4 Matrix given");
            }

            // Same effect as the three-value overload, with the point's coordinates as the
            // offsets.
            this.m_A[0, 3] += clPunkt.X;
            this.m_A[1, 3] += clPunkt.Y;
            this.m_A[2, 3] += clPunkt.Z;

        }


        /// <summary>
        /// Transformiert einen 3D Punkt 
        /// </summary>
        /// <param name="clPunkt"></param>
        /// <param name="clResult"></param>
        public void TransformPt(Point3D clPunkt, Point3D clResult)
        {
            if (m_nCol != 4 || m_nRow != 4)
            {
                throw new Exception("TransformPt: no 4*4 Matrix given");
            }

            // The point is given a fourth component of 0, so Multiply applies only the upper 3×3
            // block, and the last column is added explicitly afterwards. The result is R·p + t;
            // row 3 of the matrix is never read, so no homogeneous division takes place.
            double[] dPnt = new double[m_nRow];
            double[] dHilfPnt = new double[m_nRow];
            dPnt[0] = clPunkt.X;
            dPnt[1] = clPunkt.Y;
            dPnt[2] = clPunkt.Z;
            dPnt[3] = 0;

            dHilfPnt = Multiply(dPnt);

            // dHilfPnt is complete before any assignment, so clResult may be the same object as
            // clPunkt. Example: translation (1, 2, 3) with identity rotation maps (0, 0, 0) to (1,
            // 2, 3).
            clResult.X = dHilfPnt[0] + m_A[0, 3];
            clResult.Y = dHilfPnt[1] + m_A[1, 3];
            clResult.Z = dHilfPnt[2] + m_A[2, 3];
        }


        /// <summary>
        /// Transformiert einen 3D Punkt 
        /// </summary>
        /// <param name="clPunkt"></param>
        public void TransformRefPt(ref Point3D clPunkt)
        {
            if (m_nCol != 4 || m_nRow != 4)
            {
                throw new Exception("TransformPt: no 4*4 Matrix given");
            }

            // Replaces the caller's reference with a new object; the Point3D passed in keeps its
            // old coordinates, which matters when other code holds that instance.
            Point3D clResult = new Point3D();
            TransformPt(clPunkt, clResult);
            clPunkt = clResult;
        }

        /// <summary>
        /// Transformiert einen 3D Punkt 
        /// </summary>
        /// <param name="clPunkt"></param>
        public void Transform(Point3D clPunkt)
        {
            if (m_nCol != 4 || m_nRow != 4)
            {
                throw new Exception("Transform: no 4*4 Matrix given");
            }

            Point3D clResult = new Point3D();
            TransformPt(clPunkt, clResult);
            // Unlike TransformRefPt, this writes the result into the given instance through Set,
            // so every holder of that reference sees the transformed coordinates.
            clPunkt.Set(clResult);
        }


        /// <summary>
        /// Transformiert eine Liste von 3D Punkten
        /// </summary>
        /// <param name="clPunkte"></param>
        public void Transform(List<Point3D> clPunkte)
        {
            if (m_nCol != 4 || m_nRow != 4)
            {
                throw new Exception("Transform: no 4*4 Matrix given");
            }

            // Points are transformed in place one by one, and a Point3D that appears twice in the
            // list is transformed twice. The list's order and count stay unchanged.
            for (int i = 0; i < clPunkte.Count; i++)
            {
                this.Transform(clPunkte[i]);
            }
        }


        /// <summary>
        /// Access a matrix element
        /// </summary>
        /// <param name="nRow"></param>
        /// <param name="nCol"></param>
        /// <returns></returns>
        public double this[int nRow, int nCol]
        {
            get
            {
                // Has no bounds check of its own; an out-of-range index throws
                // IndexOutOfRangeException from the array.
                return this.m_A[nRow, nCol];
            }
            set
            {
                this.m_A[nRow, nCol] = value;
            }
        }

        /// <summary>
        /// Clear the matrix to zero
        /// </summary>
        public void Clear()
        {
            int i, j;

            for (i = 0; i < m_nRow; i++)
            {
                for (j = 0; j < m_nCol; j++)
                    this.m_A[i, j] = 0.0;

                // The guard limits the diagonal to the shorter dimension, so the result is an
                // identity, not a zero matrix: a 2×3 matrix becomes [1 0 0; 0 1 0] and a 3×2 one
                // becomes [1 0; 0 1; 0 0].
                if (i < m_nCol)
                    this.m_A[i, i] = 1.0;   // Set i. main diagonally to 1
            }
        }


        /// <summary>
        ///  Bildet die Matrix in einen Array ab
        /// </summary>
        /// <returns></returns>
        public double[] ToArray()
        {
            // Flattens row by row: a 2×2 matrix [a b; c d] becomes {a, b, c, d}.
            double[] dWert = new double[m_nRow * m_nCol];

            int i = 0;
            for (int nRow = 0; nRow < m_nRow; nRow++)
            {
                for (int nCol = 0; nCol < m_nCol; nCol++)
                {
                    dWert[i++] = this.m_A[nRow, nCol];
                }
            }

            return dWert;
        }
        
        
        /// <summary>
        /// Copy the matrix
        /// </summary>
        /// <returns></returns>
        public CL_aldenorMatrix Copy()
        {
            int nRow, nCol;
            // Deep copy with its own storage, so later changes to either matrix leave the other
            // untouched.
            CL_aldenorMatrix clResult = new CL_aldenorMatrix(m_nRow, m_nCol);

            for (nRow = 0; nRow < m_nRow; nRow++)
            {
                for (nCol = 0; nCol < m_nCol; nCol++)
                {
                    clResult[nRow, nCol] = this[nRow, nCol];
                }
            }
            return clResult;
        }

        
        /// <summary>
        /// Copy a matrix into a
        /// </summary>
        /// <param name="clMtrB"></param>
        public void CopyFrom(CL_aldenorMatrix clMtrB)
        {
            int nRow, nCol;

            // Reallocates only when a dimension differs; otherwise the existing array is
            // overwritten in place. Either way this object keeps its identity and takes on
            // clMtrB's size.
            if (m_nRow != clMtrB.m_nRow || m_nCol != clMtrB.m_nCol)
            {
                m_nRow = clMtrB.m_nRow;
                m_nCol = clMtrB.m_nCol;
                m_A = new double[m_nRow, m_nCol];
            }

            for (nRow = 0; nRow < m_nRow; nRow++)
            {
                for (nCol = 0; nCol < m_nCol; nCol++)
                {
                    this[nRow, nCol] = clMtrB[nRow, nCol];
                }
            }
        }


        /// <summary>
        /// Copy a matrix
        /// </summary>
        /// <param name="clMtrB"></param>
        public double[,] Copy(double[,] clMtrB)
        {
            int nRow, nCol;

            // Writes into the caller's array and returns that same array. The array must be at
            // least m_nRow by m_nCol; a larger array keeps its extra elements.
            for (nRow = 0; nRow < this.m_nRow; nRow++)
            {
                for (nCol = 0; nCol < this.m_nCol; nCol++)
                {
                    clMtrB[nRow, nCol] = this[nRow, nCol];
                }
            }

            return clMtrB;

        }


        /// <summary>
        /// Dump the matrix into a text file
        /// </summary>
        public bool Dump(string csFilename)
        {
            int nRow, nCol;
            StreamWriter writer;
            String cszWert = string.Empty;
            System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("en-US");

            // The StreamWriter constructor sits outside the try block, so an exception while
            // opening the file reaches the caller instead of producing false.
            writer = new StreamWriter(csFilename);
            if (writer == null)
            {
                return false;
            }
            try
            {
                cszWert = string.Format("   ");
                for (nCol = 0; nCol < m_nCol; nCol++)
                {
                    // The header starts with three spaces for the row-label column, followed by
                    // each 1-based column number right-aligned in 20 characters. Each row below
                    // starts with a zero-padded three-digit number and lists its values with eight
                    // decimals in the same 20-character columns, so headers and values line up.
                    cszWert = string.Format("{0}  {1,20:D}", cszWert, nCol + 1);
                }
                writer.WriteLine(cszWert);
                for (nRow = 0; nRow < m_nRow; nRow++)
                {
                    cszWert = string.Format("{0:D3}", nRow + 1);
                    for (nCol = 0; nCol < m_nCol; nCol++)
                    {
                        cszWert = string.Format("{0}  {1,20:F8}", cszWert, this[nRow, nCol]);
                    }
                    writer.WriteLine(cszWert);
                }
            }
            catch (Exception exc)
            {
                // An exception while writing is shown in a Windows Forms message box and reported
                // as false.
                System.Windows.Forms.MessageBox.Show(exc.Message);
                return false;
            }
            finally
            {
                // The finally block closes the writer on both the success and the error path,
                // flushing what was written.
                writer.Close();

            }


            return true;
        }

        /// <summary>
        /// Scale a matrix by dScale and return the result as another matrix
        /// </summary>
        /// <param name="dScale"></param>
        /// <returns></returns>
        public CL_aldenorMatrix Scale(double dScale)
        {
            int nRow, nCol;
            // Returns a new matrix; this one is not changed.
            CL_aldenorMatrix clResult = new CL_aldenorMatrix(m_nRow, m_nCol);

            for (nRow = 0; nRow < m_nRow; nRow++)
            {
                for (nCol = 0; nCol < m_nCol; nCol++)
                {
                    clResult[nRow, nCol] = dScale * this[nRow, nCol];
                }
            }

            return clResult;
        }

        /// <summary>
        /// Trace a quadratic matrix
        /// </summary>
        /// <returns></returns>
        public double Trace()
        {
            double dSum = 0;

            if (m_nRow != m_nCol)
            {
                return (double)m_nRow;
            }
            for (int i = 0; i < m_nRow; i++)
            {
                // Sums the diagonal, e.g. 2 + 3 = 5 for [2 1; 4 3].
                dSum += this.m_A[i, i];
            }
            return dSum;
        }

        /// <summary>
        /// Transpose a matrix and return the result as another matrix
        /// </summary>
        /// <returns></returns>
        public CL_aldenorMatrix Transpose()
        {
            // The result has swapped dimensions; a 2×3 input gives a 3×2 matrix.
            CL_aldenorMatrix clResult = new CL_aldenorMatrix(m_nCol, m_nRow);

            for (Int32 nRow = 0; nRow < m_nRow; nRow++)
            {
                for (Int32 nCol = 0; nCol < m_nCol; nCol++)
                {
                    clResult[nCol, nRow] = this[nRow, nCol];
                }
            }

            return clResult;
        }


        /// <summary>
        /// Add a matrix (clMtrB) to this and return the result as another matrix
        /// </summary>
        /// <param name="clMtrB"></param>
        /// <returns></returns>
        public CL_aldenorMatrix Add(CL_aldenorMatrix clMtrB)
        {
            int nRow, nCol;
            CL_aldenorMatrix clResult = new CL_aldenorMatrix(m_nRow, m_nCol);

            // There is no size check: clMtrB must be at least as large as this matrix, otherwise
            // its indexer throws, and any extra rows or columns of clMtrB are ignored.
            for (nRow = 0; nRow < m_nRow; nRow++)
            {
                for (nCol = 0; nCol < m_nCol; nCol++)
                {
                    clResult[nRow, nCol] = m_A[nRow, nCol] + clMtrB[nRow, nCol];
                }
            }

            return clResult;
        }

        /// <summary>
        /// Substract a matrix (clMtrB) from this and result as another matrix 
        /// </summary>
        /// <param name="clMtrB"></param>
        /// <returns></returns>
        public CL_aldenorMatrix Subtract(CL_aldenorMatrix clMtrB)
        {
            int nRow, nCol;
            CL_aldenorMatrix clResult = new CL_aldenorMatrix(m_nRow, m_nCol);

            // Same size rule as Add.
            for (nRow = 0; nRow < m_nRow; nRow++)
            {
                for (nCol = 0; nCol < m_nCol; nCol++)
                {
                    clResult[nRow, nCol] = m_A[nRow, nCol] - clMtrB[nRow, nCol];
                }
            }

            return clResult;
        }


        /// <summary>
        /// Multiply this matrix (A) with matrix (B), B is on the right side
        /// </summary>
        /// <param name="clMtrB"></param>
        /// <returns></returns>
        public CL_aldenorMatrix Multiply(CL_aldenorMatrix clMtrB)
        {
            int i, j, k;
            CL_aldenorMatrix clResult;

            // Incompatible sizes yield null rather than an exception, so callers that chain
            // Multiply need compatible sizes at every step.
            if (m_nCol != clMtrB.m_nRow)
            {
                //"zusammengehörende Inhalte von Matritzen sind nicht kompatibel"
                return null;
            }

            clResult = new CL_aldenorMatrix(m_nRow, clMtrB.m_nCol);

            for (i = 0; i < m_nRow; i++)
            {
                for (j = 0; j < clMtrB.m_nCol; j++)
                {
                    clResult[i, j] = 0.0;
                    for (k = 0; k < m_nCol; k++)
                    {
                        // Element [i,j] is the sum of m_A[i,k]·B[k,j] over k. The result is a new
                        // matrix, so either operand may be this matrix itself.
                        clResult[i, j] += m_A[i, k] * clMtrB[k, j];
                    }
                }
            }

            return clResult;
        }


        /// <summary>
        ///  Multiple this matrix (A) with a Vector (x), x is on the right side
        /// </summary>
        /// <param name="dVecB"></param>
        /// <returns></returns>
        public double[] Multiply(double[] dVecB)
        {
            int j, k;
            double[] clResult;

            // The vector's length must equal the column count, otherwise the result is null; on
            // success the result has m_nRow entries.
            if (m_nCol != dVecB.GetLength(0))
            {
                // "zusammengehörende Inhalte von Matritzen und Arrays sind nicht kompatibel"
                return null;
            }

            clResult = new double[m_nRow];

            for (j = 0; j < m_nRow; j++)
            {
                clResult[j] = 0.0;
                for (k = 0; k < m_nCol; k++)
                {
                    clResult[j] += m_A[j, k] * dVecB[k];
                }
            }

            return clResult;
        }

        /// <summary>
        /// Multiply this matrix (A) with a Point (x), x is on the right side
        /// </summary>
        /// <param name="dPoint"></param>
        /// <returns></returns>
        public Point3D Multiply(Point3D dPoint)
        {

            // Treats the point as the column vector (X, Y, Z) and requires exactly three columns.
            if (m_nCol != 3)
            {
                return null;
            }

            double[] dPnt = new double[m_nRow];
            dPnt[0] = dPoint.X;
            dPnt[1] = dPoint.Y;
            dPnt[2] = dPoint.Z;

            return new Point3D(Multiply(dPnt));
        }


        /// <summary>
        /// Multiply this matrix (A) with a Vector (x), x is on the left side
        /// </summary>
        /// <param name="dVecB"></param>
        /// <returns></returns>
        public double[] MultiplyLeft(double[] dVecB)
        {
            int j, k;
            double[] clResult;

            if (m_nRow != dVecB.GetLength(0))
            {
                return null;
            }

            clResult = new double[m_nCol];

            // Row-vector product xᵀ·A: entry j is the sum of m_A[k,j]·x[k] over the rows, which
            // equals Transpose().Multiply(x) without building the transpose.
            for (j = 0; j < m_nCol; j++)
            {
                clResult[j] = 0.0;
                for (k = 0; k < m_nRow; k++)
                {
                    clResult[j] += m_A[k, j] * dVecB[k];
                }
            }

            return clResult;
        }


        /// <summary>
        ///  Multiple this matrix (A) with a Point (x), x is on the left side
        /// </summary>
        /// <param name="dPoint"></param>
        /// <returns></returns>
        public Point3D MultiplyLeft(Point3D dPoint)
        {
            // Treats the point as a row vector and requires exactly three rows.
            if (m_nRow != 3)
            {
                return null;
            }

            double[] dPnt = new double[m_nRow];
            dPnt[0] = dPoint.X;
            dPnt[1] = dPoint.Y;
            dPnt[2] = dPoint.Z;

            return new Point3D(MultiplyLeft(dPnt));
        }


        /// <summary>
        /// Berechnung der Determinante ( 2 Zeielen * 2 Spalte ) der Matrix ( wird von CL_MstRoom.initRoom() verwendet )
        /// </summary>
        /// <returns></returns>
        public double Determinat22()
        {
            // Uses only the upper-left 2x2 block. The NaN return happens only when a dimension is
            // smaller than 2.
            if (m_nCol < 2 || m_nRow < 2)
            {
                return double.NaN;
            }

            return (this[0, 0] * this[1, 1] - this[0, 1] * this[1, 0]);
        }

        /// <summary>
        /// Berechnung der Determinante ( 3 Zeielen * 3 Spalte ) der Matrix ( Die Matrix muss eine quadratische Form haben )
        /// </summary>
        /// <returns></returns>
        public double Determinat33()
        {
            if (m_nCol != 3 && m_nRow != 3)
            {
                return double.NaN;
            }

            // Rule of Sarrus on the upper-left 3×3 block: the three products along the down-right
            // diagonals minus the three along the up-right ones. The doubled plus before the third
            // term acts as a unary plus. An identity matrix gives 1.
            return (this[0, 0] * this[1, 1] * this[2, 2] + this[0, 1] * this[1, 2] * this[2, 0] +
                    + this[0, 2] * this[1, 0] * this[2, 1] - this[2, 0] * this[1, 1] * this[0, 2]
                    - this[2, 1] * this[1, 2] * this[0, 0] - this[2, 2] * this[1, 0] * this[0, 1]);
        }
        

        /// <summary>
        /// Invert a matrix
        /// </summary>
        /// <param name="clMtrInv"></param>
        /// <param name="s"></param>
        /// <param name="cond"></param>
        /// <returns></returns>
        public int Pivot(CL_aldenorMatrix clMtrInv, ref double s, ref double cond)
        {
            // Inverts the square matrix by Gauss–Jordan exchange steps with complete pivoting,
            // writing the inverse into clMtrInv (at least m_nRow by m_nRow) and leaving this
            // matrix unchanged. Returns 1 for an empty matrix, 3 when no remaining pivot exceeds
            // machine epsilon in magnitude, and 0 on success, when s holds a residual and cond a
            // condition estimate. lpRi maps a pivot row to its column and lpSi a column to its
            // row, with -1 marking rows and columns not yet used.
            int[] lpRi = new int[m_nRow];
            int[] lpSi = new int[m_nRow];
            int i, j, k, lpIa = 0, lpIr = 0;
            int Nh;
            double dB, dC, dDiag, dLara, dZeilsu, dSpalsu, dHilf;

            if (m_nRow < 1)
                return 1;

            // All of the work happens in clMtrInv; only the final residual reads this matrix
            // again.
            for (i = 0; i < m_nRow; i++)
            {
                lpRi[i] = lpSi[i] = -1;
                for (k = 0; k < m_nRow; k++)
                    clMtrInv.m_A[i, k] = this.m_A[i, k];
            }

            // Each of the m_nRow steps searches every row and column not yet used for the entry of
            // largest magnitude and takes it as the pivot.
            for (k = 0; k < m_nRow; k++)
            {
                dDiag = 0;
                for (i = 0; i < m_nRow; i++)
                {
                    if (lpRi[i] == -1)
                    {
                        for (j = 0; j < m_nRow; j++)
                        {
                            if (lpSi[j] == -1 && (Math.Abs(dDiag) < Math.Abs(clMtrInv.m_A[i, j])))
                            {
                                dDiag = clMtrInv.m_A[i, j];
                                lpIr = i;
                                lpIa = j;
                            }
                        }
                    }
                }
                // A pivot below machine epsilon means the matrix is singular to working precision;
                // clMtrInv is then left partly transformed.
                if (Math.Abs(dDiag) < mach_eps())
                    return 3;
                lpRi[lpIr] = lpIa;
                lpSi[lpIa] = lpIr;
                // Exchange step with pivot p at (r, c): every other entry loses a[i,c]·a[r,j]/p,
                // column c becomes a[i,c]/p, row r becomes -a[r,j]/p, and the pivot becomes 1/p.
                // Example 1×1 [2]: the row becomes -1, then the pivot is set to 0.5, which is the
                // inverse.
                dC = 1.0 / dDiag;
                for (i = 0; i < m_nRow; i++)
                {
                    if (i != lpIr)
                    {
                        dLara = clMtrInv.m_A[i, lpIa] * dC;
                        for (j = 0; j < m_nRow; j++)
                            clMtrInv.m_A[i, j] -= clMtrInv.m_A[lpIr, j] * dLara;
                        clMtrInv.m_A[i, lpIa] = dLara;
                    }
                }
                // The pivot row is scaled only after the other rows, because they still needed its
                // old values; the pivot itself is overwritten with 1/p on the next line.
                for (j = 0; j < m_nRow; j++)
                    clMtrInv.m_A[lpIr, j] *= -dC;
                clMtrInv.m_A[lpIr, lpIa] = dC;
            }

            // After the exchanges, row r holds the inverse's row c, and column c holds its column
            // r. The swaps put the rows in order using lpRi and the columns using lpSi, updating
            // both maps so that later values of k still find their entries. Without them the
            // inverse would come out with its rows and columns permuted.
            for (k = 0; k < m_nRow; k++)
            {
                Nh = k;
                while ((Nh < m_nRow) && (lpRi[Nh] != k)) Nh++;
                if (Nh != k)
                {
                    for (j = 0; j < m_nRow; j++)
                    {
                        dHilf = clMtrInv.m_A[k, j];
                        clMtrInv.m_A[k, j] = clMtrInv.m_A[Nh, j];
                        clMtrInv.m_A[Nh, j] = dHilf;
                    }
                    lpRi[Nh] = lpRi[k];
                    lpRi[k] = k;
                }
                Nh = k;
                while ((Nh < m_nRow) && (lpSi[Nh] != k)) Nh++;
                if (Nh != k)
                {
                    for (j = 0; j < m_nRow; j++)
                    {
                        dHilf = clMtrInv.m_A[j, k];
                        clMtrInv.m_A[j, k] = clMtrInv.m_A[j, Nh];
                        clMtrInv.m_A[j, Nh] = dHilf;
                    }
                    lpSi[Nh] = lpSi[k];
                    lpSi[k] = k;
                }
            }
            // Quality checks against the original matrix: s sums |A·A⁻¹| over all entries, while
            // dB and dC collect the absolute row sums of A and of the inverse.
            dZeilsu = dSpalsu = s = 0;
            for (k = 0; k < m_nRow; k++)
            {
                dB = dC = 0;
                for (j = 0; j < m_nRow; j++)
                {
                    dDiag = 0;
                    for (i = 0; i < m_nRow; i++)
                        dDiag += this.m_A[k, i] * clMtrInv.m_A[i, j];
                    s += Math.Abs(dDiag);
                    dB += Math.Abs(this.m_A[k, j]);
                    dC += Math.Abs(clMtrInv.m_A[k, j]);
                }
                dSpalsu = Math.Max(dB, dSpalsu);
                dZeilsu = Math.Max(dC, dZeilsu);
                // cond is the largest absolute row sum of A times that of the inverse, the
                // infinity-norm condition number; for [2] it is 2·0.5 = 1.
                cond = dSpalsu * dZeilsu;
            }
            // For an exact inverse, |A·A⁻¹| is the identity, whose entries sum to n, so
            // subtracting n leaves 0; a larger value shows rounding error.
            s -= m_nRow;
            return 0;
        }



        /// <summary>
        /// Cholesky-Factorisation of a symmetrix Matrix
        /// </summary>
        /// <param name="a"></param>
        /// <param name="n"></param>
        /// <param name="z"></param>
        /// <returns></returns>
        public static int INVQAD(double[] a, int n, double[] z)
        {
            int k1, k2, k;
            int l1 = 0, l2;
            int m;
            double temp;

            // Works in place on a packed triangular array a, which must hold at least (n + 1)(n +
            // 2)/2 elements, with z as scratch space of length n. Each of the n passes takes the
            // last element as the pivot and returns the pass number k if the pivot's magnitude is
            // below 1.0E-10. Otherwise the pass moves the packed rows towards the end while
            // updating them. The method returns 0 when all passes succeed.
            int L = (n + 1)*(n + 2)/2;

            for (k = 1; k <= n; k++)
            {

                k1 = L - n;               /* adress of first summand in k-th row of L-factor */
                k2 = k1 - 1;              /* adress of last  summand in k-th row of L-factor */

                // Example n = 3: L = 10, so the pivot is a[9] and z receives a[6], a[7] and a[8].
                if (Math.Abs(a[L - 1]) < 1.0E-10) return k;

                temp = (-1.0) / a[L - 1];
                for (l2 = 1; l2 <= n; l2++)
                    z[l2 - 1] = a[k2 + l2 - 1];
                l2 = n;                  /* counter of summands in inner product */

                for (l1 = n; l1 >= 1; l1--)
                {

                    k2 -= l1;             /* adress of last summand in l1-th row of L-factor */
                    // Trace for n = 1 with a = {a0, a1, a2}: the pivot is a2, temp = -1/a2 and
                    // z[0] = a1. The pass writes a[2] = a0 - a1²/a2, then a[1] = a1/a2, and
                    // finally a[0] = -1/a2.
                    double temp1 = z[l1 - 1] * temp;

                    for (m = l1; m >= 1; m--)
                        a[k1 + m - 1] = a[k2 + m - 1] + temp1 * z[m - 1];

                    a[k1 - 1] = -temp1;
                    k1 -= l1;             /* adress of first summand in (l1-1)th row of L-factor */
                }
                a[0] = temp;              /* copy diagonal element of L^{-1} to the beginning */

            }
            return 0;

        }
       

        /// <summary>
        /// Compute eigenvalues and eigenvectors of real symmetric matrices
        /// </summary>
        /// <param name="A"></param>
        /// <param name="R"></param>
        /// <param name="n"></param>
        /// <param name="mv"></param>
        public static void Eigenwert_Vektor(double[] A, double[] R, int n, int mv)
        {

            int k, j, ip, iq, kp, kq, pp, qq, pq, rIdx, kOff, pOff, qOff, rowP, rowQ, rkP, rkQ, offIdx, changed;
            double norm, thresholdEnd, threshold, tmp, omega, sinT, sin2, cosT, cos2, sinCos;
            double EPS = 1.0E-12;

            /* initialize eigenvector matrix */

            if (mv == 0)
            {
                // With mv == 0 eigenvectors are wanted, so R, an n·n array, starts as the identity
                // and receives every rotation. Each rotation combines the n entries starting at
                // R[n·(p-1)] with those starting at R[n·(q-1)], so each eigenvector occupies n
                // consecutive entries. Any other mv leaves R untouched.
                kOff = -n;
                for (j = 0; j < n; j++)
                {
                    kOff += n;
                    for (k = 0; k < n; k++)
                    {
                        rIdx = kOff + k;
                        if (k == j)
                            R[rIdx] = 1.0;
                        else
                            R[rIdx] = 0.0;
                    }
                }
            }

            /* compute the norm of the off-diagonal elements of A */
            norm = 0.0;

            for (k = 1; k < n; k++)
            {
                for (j = k + 1; j <= n; j++)
                {
                    // A holds the upper triangle packed column by column: the 1-based element (k,
                    // j) with k ≤ j is at index k + (j² - j)/2 - 1. For n = 3 the order is a11,
                    // a12, a22, a13, a23, a33, so (2, 3) is A[4], and the eigenvalues end up at
                    // A[0], A[2] and A[5].
                    offIdx = k + (j * j - j) / 2 - 1;
                    norm += A[offIdx] * A[offIdx];
                }
            }

            // A zero off-diagonal norm means A is already diagonal, so nothing changes and R stays
            // as initialised; n = 1 always takes this path.
            if (norm > 0.0)
            {
                norm = Math.Sqrt(2.0 * norm);
                // norm is the Frobenius norm of the off-diagonal part, with each pair counted
                // twice. Each sweep divides the threshold by n, and the sweeps stop once it falls
                // to norm·1e-12/n or below.
                thresholdEnd = norm * EPS / n;
                threshold = norm;

                /* sweep: transform A to diagonal form */
                do
                {
                    threshold /= n;

                    /* begin search */
                    do
                    {
                        // Passes over all pairs repeat at the current threshold until one pass
                        // rotates nothing, so elements pushed back above the threshold are handled
                        // again.
                        changed = 0;

                        for (ip = 1; ip < n; ip++)
                        {
                            for (iq = ip + 1; iq <= n; iq++)
                            {

                                // qOff and pOff are the packed offsets of columns iq and ip; pq,
                                // pp and qq address A(ip,iq), A(ip,ip) and A(iq,iq).
                                qOff = (iq * iq - iq) / 2;
                                pOff = (ip * ip - ip) / 2;
                                pq = ip + qOff - 1;

                                /* examine a(ip,iq) */
                                if (Math.Abs(A[pq]) >= threshold)
                                {
                                    changed = 1;

                                    /* compute sin and cos */
                                    pp = ip + pOff - 1;                     /* A[ip,ip] */
                                    qq = iq + qOff - 1;                     /* A[iq,iq] */
                                    tmp = 0.5 * (A[pp] - A[qq]);
                                    // omega is sin 2θ for the rotation that zeroes A(ip,iq): -a_pq
                                    // divided by the root of a_pq² + ((a_pp - a_qq)/2)², with its
                                    // sign flipped when a_pp < a_qq.
                                    omega = -A[pq] / Math.Sqrt(A[pq] * A[pq] + tmp * tmp);

                                    if (tmp < 0) omega = -omega;

                                    // Gets sin θ from the half-angle identity sin θ = sin 2θ /
                                    // √(2(1 + cos 2θ)), using √(1 - ω²) as cos 2θ, which keeps |θ|
                                    // at or below π/4.
                                    sinT = omega / Math.Sqrt(2.0 * (1.0 + Math.Sqrt(1.0 - omega * omega)));

                                    sin2 = sinT * sinT;
                                    // cosT is the non-negative root. sin², cos² and sin·cos are
                                    // reused in the diagonal update.
                                    cosT = Math.Sqrt(1.0 - sin2);
                                    cos2 = cosT * cosT;
                                    sinCos = sinT * cosT;

                                    /* rotate columns ip and iq of A */
                                    k = 1;

                                    rowP = n * (ip - 1);        /* R[ip,ip] */
                                    rowQ = n * (iq - 1);        /* R[iq,iq] */

                                    do
                                    {
                                        kOff = (k * k - k) / 2;

                                        // For every other index k, the entries in rows and columns
                                        // ip and iq are rotated. Because only the upper triangle
                                        // is stored, kp and kq use the packed index with the
                                        // smaller coordinate first.
                                        if ((k != ip) && (k != iq))
                                        {
                                            if (k < iq) kq = k + qOff - 1;
                                            else kq = iq + kOff - 1;

                                            if (k < ip) kp = k + pOff - 1;
                                            else kp = ip + kOff - 1;

                                            tmp = A[kp] * cosT - A[kq] * sinT;
                                            A[kq] = A[kp] * sinT + A[kq] * cosT;
                                            A[kp] = tmp;
                                        }

                                        /* rotate entries from matrix R to get eigenvectors */

                                        if (mv == 0)
                                        {
                                            // Applies the same rotation to entry k of the two
                                            // eigenvector blocks in R.
                                            rkP = rowP + k - 1;
                                            rkQ = rowQ + k - 1;

                                            tmp = R[rkP] * cosT - R[rkQ] * sinT;

                                            R[rkQ] = R[rkP] * sinT + R[rkQ] * cosT;

                                            R[rkP] = tmp;
                                        }

                                        k++;
                                    }
                                    while (k <= n);

                                    // The 2×2 block (pp, pq, qq) is updated last from its old
                                    // values, which omega and tmp hold until all three results are
                                    // computed; A(ip,iq) comes out as zero up to rounding.
                                    tmp = 2.0 * A[pq] * sinCos;
                                    omega = A[pp] * cos2 + A[qq] * sin2 - tmp;
                                    tmp = A[pp] * sin2 + A[qq] * cos2 + tmp;
                                    A[pq] = (A[pp] - A[qq]) * sinCos + A[pq] * (cos2 - sin2);
                                    A[pp] = omega;
                                    A[qq] = tmp;
                                }
                            }
                        }
                    }
                    while (changed == 1);
                }
                while (threshold > thresholdEnd);
            }
        }

        /// <summary>
        /// Determine machine dependent parameters
        /// </summary>
        /// <returns></returns>
        public static double mach_eps()
        {
            if (!epsilon_schon_berechnet)
            {
                // Halves epsilon until adding it to 1.0 no longer changes the sum, then doubles it
                // back to the last value that did. For IEEE doubles this gives 2^-52, about
                // 2.22e-16, which is cached for all later calls.
                epsilon = 1.0;

                while ((1.0 + epsilon) > 1.0)
                {
                    epsilon = 0.5 * epsilon;
                }

                epsilon = 2.0 * epsilon;

                epsilon_schon_berechnet = true;
            }

            return epsilon;
        }


        /// <summary>
        /// Berechnung  des Absolutwertes  des Epsilon im Quadrat
        /// </summary>
        /// <returns></returns>
        public static double epsquad()
        {
            if (!eps_quadschon_berechnet)
            {
                // Squared epsilon, 2^-104 or about 4.93e-32 for IEEE doubles, computed only once.
                eps_quadschon_berechnet = true;
                save_mach_eps_quad = mach_eps() * mach_eps();
            }

            return save_mach_eps_quad;
        }

        /// <summary>
        /// Berechnung der groessten konvertierbaren Zahl
        /// </summary>
        /// <returns></returns>
        public static double maxroot()
        {
            if (!maxroot_schon_berechnet)
            {
                // Computes 2^(MAX_EXP / 2) by square-and-multiply. exp = 511 is all ones in
                // binary, so every step multiplies the base into save_maxroot and then squares the
                // base. The loop ends with 2^255 and a base of 2^256, whose product is 2^511,
                // about 6.7e153. Its square, 2^1022, still fits a double, so two factors of at
                // most this size cannot overflow.
                save_maxroot = 1.0;
                double save_base = 2.0;
                uint exp = ((uint)MAX_EXP);

                exp /= 2;

                while (exp > 1)
                {
                    if (exp % 2 != 0)
                    {
                        save_maxroot = save_maxroot * save_base;
                    }

                    exp /= 2;
                    save_base *= save_base;

                }

                save_maxroot *= save_base;

                maxroot_schon_berechnet = true;
            }

            return save_maxroot;
        }


        /// <summary>
        /// Bildet das Signum einer Zahl
        /// </summary>
        /// <param name="X"></param>
        /// <param name="Y"></param>
        /// <returns></returns>
        public static double SIGN(double X, double Y)
        {
            // Sign transfer: returns |X| with the sign of Y. Y = 0, -0.0 and NaN all give +|X|,
            // since none of them compares below zero.
            if (Y < 0)
                return(-Math.Abs(X));

            return(Math.Abs(X));
         }


        /// <summary>
        ///Loest ein lineares Gleichungssystem vom Typ   mat*x = b mittels Gauss-Verfahren mit Spaltenpivotisierung und  Skalierung
        /// </summary>
        /// <param name="mod"></param>
        /// <param name="n"></param>
        /// <param name="mat"></param>
        /// <param name="lumat"></param>
        /// <param name="perm"></param>
        /// <param name="b"></param>
        /// <param name="x"></param>
        /// <param name="signd"></param>
        /// <returns></returns>
        public static int Gauss(int mod, int n,
                 double[,] mat, double[,] lumat, int[] perm,
                 double[] b, double[] x, out int signd)
        {
            // signd stays 0 unless a decomposition runs; n < 1 is rejected with 1 before any mode
            // is chosen.
            signd = 0;
            if (n < 1)
                return 1;

            // mod 0 decomposes mat into lumat and perm and then solves for b. mod 1 only
            // decomposes, and mod 2 only solves, reusing lumat and perm from an earlier mod 1
            // call, so one factorisation can serve several right-hand sides. Any other mod returns
            // 5.
            switch (mod)
            {
                case 0:
                    int fehler = Gaudec(n, mat, lumat, perm, out signd);
                    if (fehler == 0)
                        return Gausol(n, lumat, perm, b, x);

                    return fehler;

                case 1:
                    return Gaudec(n, mat, lumat, perm, out signd);

                case 2:
                    return Gausol(n, lumat, perm, b, x);

                case 3:
                default:
                    return 5;
            }
        }


        /// <summary>
        /// Bildet die LU-Zerlegung einer Matrix ( mit gaussischer Elimination ) und berechnet die Permutationsmatrix
        /// </summary>
        /// <param name="n"></param>
        /// <param name="mat"></param>
        /// <param name="lumat"></param>
        /// <param name="perm"></param>
        /// <param name="signd"></param>
        /// <returns></returns>
        public static int Gaudec(int n,
                        double[,] mat, double[,] lumat, int[] perm,
                        out int signd)
        {
            int i, j, colind, a;
            double maxval, val;
            double[] scale = null;

            signd = 0;

            // Return codes are 1 for missing arguments or n < 1, 3 when a row is all zero, 4 when
            // the best scaled pivot is below machine epsilon, and 0 on success. On success lumat
            // holds, for the row-permuted matrix, the unit lower factor below the diagonal and the
            // upper factor on and above it.
            if (n < 1) return 1;
            if (mat == null || lumat == null) return 1;
            if (perm == null)  return 1;

                scale = new double[n];
            if (scale == null)  return 2;

            // lumat may be the same array as mat; the decomposition then overwrites mat in place.
            if (lumat != mat)
            {
                for (i = 0; i < n; i++)
                {
                    for (j = 0; j < n; j++)
                        lumat[i, j] = mat[i, j];
                }
            }

            // perm starts as the identity, and scale[i] is the reciprocal of the largest absolute
            // entry in row i, so pivots are compared relative to the size of their rows. Example:
            // rows [1 100] and [2 1] get scales 0.01 and 0.5, so column 0 compares 0.01 against
            // 1.0 and row 1 is chosen.
            for (i = 0; i < n; i++)
            {
                perm[i] = i;
                maxval = 0;
                for (j = 0; j < n; j++)
                {
                    val = Math.Abs(lumat[i, j]);
                    if (val > maxval) maxval = val;
                }
                if (maxval == 0.0)
                {
                    scale = null;
                    return 3;  //fehler
                }
                scale[i] = 1.0 / maxval;
            }

            signd = 1;  /* sign of permutation matrix */
            for (i = 0; i < n; i++)
            {
                // Scaled partial pivoting over rows i to n-1 of column i.
                maxval = Math.Abs(lumat[i, i]) * scale[i];
                colind = i;
                for (j = i + 1; j < n; j++)
                {
                    val = Math.Abs(lumat[j, i]) * scale[j];
                    if (maxval < val)
                    {
                        maxval = val;
                        colind = j;
                    }
                }
                if (maxval < mach_eps())
                {
                    signd = 0;
                    scale = null;
                    return 4;
                }
                // A row swap flips signd and exchanges the perm entries, the scales and the whole
                // rows, including the multipliers already stored left of column i, so those
                // multipliers stay with their row.
                if (colind != i)
                {
                    signd = -signd;
                    int kleva = perm[colind];
                    perm[colind] = perm[i];
                    perm[i] = kleva;
                    double scaleval = scale[colind];
                    scale[colind] = scale[i];
                    scale[i] = scaleval;
                    for (int k = 0; k < n; k++)
                    {
                        scaleval = lumat[colind, k];
                        lumat[colind, k] = lumat[i, k];
                        lumat[i, k] = scaleval;
                    }
                }

                for (j = i + 1; j < n; j++)
                {
                    if (lumat[j, i] != 0.0)
                    {
                        // Stores the multiplier in the eliminated position and subtracts the
                        // scaled pivot row from the rest of row j; rows whose entry is already
                        // zero are skipped.
                        lumat[j, i] = lumat[j, i] / lumat[i, i];
                        val = lumat[j, i];
                        for (a = i + 1; a < n; a++)
                        {
                            lumat[j, a] -= val * lumat[i, a];
                        }
                    }
                }
            }

            scale = null;
            return 0;
        }


        /// <summary>
        /// Gaussisches Eliminationsverfahren
        /// </summary>
        /// <param name="n"></param>
        /// <param name="lumat"></param>
        /// <param name="perm"></param>
        /// <param name="b"></param>
        /// <param name="x"></param>
        /// <returns></returns>
        public static int Gausol(int n,
            double[,] lumat, int[] perm,
            double[] b, double[] x)
        {
            int i, j;
            double dummy;

            if (n < 1) return 1;
            if (lumat == null || b == null || perm == null) return 1;

            /* forward solution and permutation */
            for (i = 0; i < n; i++)
            {
                // Forward substitution with the unit lower factor, reading b through perm so that
                // b stays in its original order. x must be a different array from b whenever perm
                // is not the identity, because x[i] overwrites values that are still to be read.
                x[i] = b[perm[i]];
                for (j = 0; j < i; j++)
                {
                    x[i] -= lumat[i, j] * x[j];
                }
            }

            /* backward solution */
            for (i = n - 1; i >= 0; i--)
            {
                // Back substitution with the upper factor, from the last row upwards.
                dummy = 0.0;
                for (j = i + 1; j < n; j++)
                    dummy += lumat[i, j] * x[j];
                // A zero diagonal in the upper factor returns 3 and leaves x only partly solved.
                if (lumat[i, i] == 0.0) return 3;
                x[i] = (x[i] - dummy) / lumat[i, i];
            }

            return 0;
        }

        /// <summary>
        /// Berechnung der Determinante einer Matrix mit Hilfe der Gaussischen Elimination
        /// </summary>
        /// <param name="n"></param>
        /// <param name="mat"></param>
        /// <returns></returns>
        public static double GausDet(int n,  double[,] mat)
        {
            // Returns sign·Π u_ii from Gaudec's factors. The result is 0.0 for n < 1 or a failed
            // decomposition, which includes a singular matrix, and maxroot() when magnitudes grow
            // too large. Example: [2 0; 0 3] needs no swap, so sign = 1 and det = 6.
            if (n < 1)  return 0.0;

            int i, fehler, sign;
            int[] perm;
            double det;
            double[,] lumat = new double[n, n];

            perm = new int[n];
            if (lumat == null || perm == null)
            {
                lumat = null;
                perm = null;
                return 0.0;
            }

            /* decompose given matrix */
            fehler = Gaudec(n, mat, lumat, perm, out sign);
            if (fehler != 0 || sign == 0)
            {
                lumat = null;
                perm = null;
                return 0.0;
            }
            det = (double)sign;

            for (i = 0; i < n; i++)
            {
                // Checked before each factor: a running product below epsilon² is reported as 0,
                // and a product or factor above 2^511 is reported as maxroot(). With both at most
                // 2^511, the next product stays within double range.
                if (Math.Abs(det) < epsquad())
                {
                    lumat = null;
                    perm = null;
                    return 0.0;
                }
                if (Math.Abs(det) > maxroot() || Math.Abs(lumat[i, i]) > maxroot())
                {
                    lumat = null;
                    perm = null;
                    return maxroot();
                }
                det *= lumat[i, i];
            }
            lumat = null;
            perm = null;
            return det;
        }


        /// <summary>
        ///  Hilfsroutine zur Berechnung des Betrags von u^2+v^2
        /// </summary>
        internal static double SWZ_Radius(double u, double v)
        {
            double x;
            double r;

            // Computes √(u² + v²) by factoring out the larger magnitude, so the squaring cannot
            // overflow or underflow. Example: u = 3, v = 4 gives x = 0.75 and 4·√1.5625 = 5; two
            // zeros give 0.
            u = Math.Abs(u);
            v = Math.Abs(v);

            if (u > v)
            {
                x = v / u;
                r = u * Math.Sqrt(1.0 + x * x);
            }
            else if (v != 0.0)
            {
                x = u / v;
                r = v * Math.Sqrt(1.0 + x * x);
            }
            else r = 0.0;

            return r;
        }


        /// <summary>
        ///  Singulaerwertzerlegung einer MxN Matrix a in 3 Komponenten   a        = p *diag(d) * q*
        /// </summary>

        /// <param name="a"></param>
        /// <param name="p"></param>
        /// <param name="d"></param>
        /// <param name="q"></param>
        /// <returns></returns>
        public static void Singulaerwertzerlegung(CL_aldenorMatrix a, CL_aldenorMatrix p, double[] d,  CL_aldenorMatrix q)
        {
            // Decomposes the m×n matrix a: p (at least m×n) first receives a and ends with the
            // left singular vectors, d (length n) receives the singular values, and q (n×n) the
            // right singular vectors in its columns. The steps are Householder reduction to a
            // bidiagonal form with diagonal d and superdiagonal e, accumulation of the right and
            // then the left transformations, and implicit-shift QR iterations, at most 30 per
            // value. The values are made non-negative but not sorted.
            int m = a.m_nRow;
            int n = a.m_nCol;
            int flag = 1;
            int i, j, k, iter;
            int l=0, l1, lk = 0;
            int ni = n - 1;
            int mi = m - 1;
            double f, g, h, s, x, y, z, q1, q2, c;
            double anorm = 0.0, scale = 0.0, gg = 0.0;
            double[] e = new double[n];

            for (i = 0; i < m; i++)
            {
                for (j = 0; j < n; j++)
                    p[i, j] = a.m_A[i, j];
            }
            /* Householder reduction to bidiagonal form */
            for (i = 0; i < n; i++)
            {
                l = i + 1;
                // e[i] receives the superdiagonal value from the previous row step. On the first
                // pass gg is still 0, so e[0] is always 0.
                e[i] = gg * scale;
                gg = s = scale = 0.0;
                // Column step: a Householder reflection of column i from the diagonal down, scaled
                // by the column's absolute sum to avoid overflow; its signed norm becomes d[i].
                if (i < m)
                {
                    for (j = i; j < m; j++)
                        scale += Math.Abs(p[j, i]);
                    if (scale != 0.0)
                    {
                        for (j = i; j < m; j++)
                        {
                            p[j, i] /= scale;
                            s += p[j, i] * p[j, i];
                        }
                        f = p[i, i];
                        // gg takes the sign opposite to f, so f - gg adds magnitudes instead of
                        // cancelling. h = f·gg - s equals -½‖v‖² for the reflection vector v.
                        gg = -SIGN(Math.Sqrt(s), f);
                        h = f * gg - s;
                        p[i, i] = f - gg;
                        if (i != ni)
                        {
                            for (j = l; j < n; j++)
                            {
                                for (s = 0.0, k = i; k < m; k++)
                                    s += p[k, i] * p[k, j];
                                f = s / h;
                                for (k = i; k < m; k++)
                                    p[k, j] += f * p[k, i];
                            }
                        }
                        for (j = i; j < m; j++)
                            p[j, i] *= scale;
                    }
                }
                d[i] = scale * gg;
                gg = s = scale = 0.0;
                // Row step: the same kind of reflection applied to row i right of the diagonal,
                // producing the superdiagonal value gg·scale that the next iteration stores in
                // e[i+1].
                if (i < m && i != ni)
                {
                    for (k = l; k < n; k++)
                        scale += Math.Abs(p[i, k]);

                    if (scale != 0.0)
                    {
                        for (k = l; k < n; k++)
                        {
                            p[i, k] /= scale;
                            s += p[i, k] * p[i, k];
                        }
                        f = p[i, l];
                        gg = -SIGN(Math.Sqrt(s), f);
                        h = f * gg - s;
                        p[i, l] = f - gg;

                        for (k = l; k < n; k++)
                            e[k] = p[i, k] / h;

                        if (i != mi)
                        {
                            for (j = l; j < m; j++)
                            {
                                for (s = 0.0, k = l; k < n; k++)
                                    s += p[j, k] * p[i, k];

                                for (k = l; k < n; k++)
                                    p[j, k] += s * e[k];
                            }
                        }
                        for (k = l; k < n; k++)
                            p[i, k] *= scale;
                    }
                }
                // anorm, the largest |d[i]| + |e[i]|, is the yardstick for the later tests x +
                // anorm == anorm, which treat x as zero when it is negligible next to anorm.
                anorm = Math.Max(anorm, (Math.Abs(d[i]) + Math.Abs(e[i])));
            }

            /* accumulate right hand transformation in V */
            for (i = ni; i >= 0; i--)
            {
                // Builds q from the stored row reflections, last to first; gg and l carry the
                // previous step's e value and column start into the next iteration.
                if (i < ni)
                {
                    if (gg != 0.0)
                    {
                        for (j = l; j < n; j++)        /* double division to avoid underflow */
                            q[j, i] = (p[i, j] / p[i, l]) / gg;

                        for (j = l; j < n; j++)
                        {
                            for (s = 0.0, k = l; k < n; k++)
                                s += p[i, k] * q[k, j];
                            for (k = l; k < n; k++)
                                q[k, j] += s * q[k, i];
                        }
                    }
                    for (j = l; j < n; j++)
                        q[i, j] = q[j, i] = 0.0;
                }
                q[i, i] = 1.0;
                gg = e[i];
                l = i;
            }

            /* accumulate left hand transformations in U */
            for (i = ni; i >= 0; i--)
            {
                // Builds the left vectors in p, in place, from the stored column reflections, last
                // to first. When d[i] is zero, column i from row i down becomes a unit vector once
                // 1 is added to p[i,i].
                l = i + 1;
                gg = d[i];
                if (i < ni)
                {
                    for (j = l; j < n; j++)
                        p[i, j] = 0.0;
                }
                if (gg != 0.0)
                {
                    gg = 1.0 / gg;
                    if (i != ni)
                    {
                        for (j = l; j < n; j++)
                        {
                            for (s = 0.0, k = l; k < m; k++)
                                s += p[k, i] * p[k, j];
                            f = (s / p[i, i]) * gg;
                            for (k = i; k < m; k++)
                                p[k, j] += f * p[k, i];
                        }
                    }
                    for (j = i; j < m; j++)
                        p[j, i] *= gg;
                }
                else
                {
                    for (j = i; j < m; j++)
                        p[j, i] = 0.0;
                }
                p[i, i] = p[i, i] + 1.0;
            }

            /* diagonalize the bidiagonal form */
            for (k = ni; k >= 0; k--)
            {  /* loop over singluar values */
                // Each singular value, from the last down, gets up to 30 QR sweeps, and the loop
                // breaks as soon as that value has split off.
                for (iter = 0; iter < 30; iter++)
                {      /* loop over allowed iteration */

                    flag = 1;
                    // Scans down from k for the start l1 of an unreduced block. A negligible e[l1]
                    // ends the scan with flag 0, while a negligible d[l1-1] ends it with flag
                    // still 1. Since e[0] is 0, the scan stops at l1 = 0 at the latest, so d[-1]
                    // is never read.
                    for (l1 = k; l1 >= 0; l1--)
                    {   /* test for splitting */

                        lk = l1 - 1;
                        if (Math.Abs(e[l1]) + anorm == anorm)
                        {
                            flag = 0;
                            break;
                        }
                        if (Math.Abs(d[lk]) + anorm == anorm) break;
                    }

                    // With d[l1-1] negligible, rotations between column l1-1 and column i of p
                    // zero the entries e[l1] to e[k] one by one, decoupling the block.
                    if (flag != 0)
                    {
                        c = 0.0;          /* cancellation of e[l1] if l1>0 */
                        s = 1.0;
                        for (i = l1; i <= k; i++)
                        {
                            f = s * e[i];
                            if (Math.Abs(f) + anorm != anorm)
                            {
                                g = d[i];
                                h = SWZ_Radius(f, g);
                                d[i] = h;
                                h = 1.0 / h;
                                c = g * h;
                                s = -f * h;
                                for (j = 0; j < m; j++)
                                {
                                    q1 = p[j, lk];
                                    q2 = p[j, i];
                                    p[j, lk] = q1 * c + q2 * s;
                                    p[j, i] = q2 * c - q1 * s;
                                }
                            }
                        }
                    }

                    // When l1 reaches k, e[k] is negligible and d[k] has converged.
                    z = d[k];
                    if (l1 == k)
                    {        /* convergence */

                        if (z < 0.0)
                        {        /* singular value is made non-negative */
                            d[k] = -z;
                            for (j = 0; j < n; j++) q[j, k] = -q[j, k];
                        }
                        break;
                    }

                    if (iter == 30) return;    /* non convergence */

                    // The shift comes from the trailing 2×2 block (d[k-1], e[k-1], e[k], d[k]). gg
                    // becomes the first rotation's input, so the sweep implicitly applies that
                    // shift to the block from l1 to k.
                    x = d[l1];
                    lk = k - 1;
                    y = d[lk];
                    g = e[lk];
                    h = e[k];
                    gg = ((y - z) * (y + z) + (g - h) * (g + h)) / (2.0 * h * y);
                    g = SWZ_Radius(gg, 1.0);
                    gg = ((x - z) * (x + z) + h * (y / (gg + SIGN(g, gg)) - h)) / x;

                    /* next QR transformation */
                    c = s = 1.0;
                    // Chases the bulge down the bidiagonal with pairs of Givens rotations, the
                    // first acting on q columns j and j+1 and the second on the same p columns;
                    // SWZ_Radius forms each rotation's radius without overflow.
                    for (j = l1; j <= lk; j++)
                    {
                        i = j + 1;
                        g = e[i]; y = d[i];
                        h = s * g;
                        g = c * g;
                        z = SWZ_Radius(gg, h);
                        e[j] = z;
                        c = gg / z;
                        s = h / z;
                        gg = x * c + g * s;
                        g = g * c - x * s;
                        h = y * s;
                        y = y * c;
                        for (l = 0; l < n; l++)
                        {
                            x = q[l, j];
                            z = q[l, i];
                            q[l, j] = x * c + z * s;
                            q[l, i] = z * c - x * s;
                        }
                        z = SWZ_Radius(gg, h);
                        d[j] = z;
                        // If the second radius is zero, c and s keep their values from the first
                        // rotation.
                        if (z != 0.0)
                        {
                            z = 1.0 / z;
                            c = gg * z;
                            s = h * z;
                        }
                        gg = (c * g) + (s * y);
                        x = (c * y) - (s * g);
                        for (l = 0; l < m; l++)
                        {
                            y = p[l, j];
                            z = p[l, i];
                            p[l, j] = y * c + z * s;
                            p[l, i] = z * c - y * s;
                        }
                    }
                    // Closes the sweep: e[l1] is set to zero again, and e[k] and d[k] take the
                    // updated values for the next convergence test.
                    e[l1] = 0.0;
                    e[k] = gg;
                    d[k] = x;
                }
            }
        }
        
    }
}
