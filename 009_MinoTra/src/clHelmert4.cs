/*
 * Fits and applies a two-dimensional four-parameter similarity (Helmert) transformation between
 * two sets of control points, and uses it to turn geographic points into local plane coordinates.
 * Each fit overload centres both point sets on their means and solves scale-rotation terms A and O
 * by closed-form least squares. It then derives the two offsets from the means, maps one extra
 * point and reports residuals and a standard deviation. Init stores parameters in static fields
 * that the short Transform overload and ConvertToLocal read, and the point count is also static,
 * so both are shared by every instance and Init must run before transforming.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;

namespace MinoTra {
	public class clHelmert4 {
		public clGlobal Global = new clGlobal();
		private clUtm UTM = new clUtm();
		/// <summary>
		/// Number of control points read from the input matrices and the length of every work
		/// array. It is static, so SetNrOfPoints changes it for all instances, and both input
		/// matrices need at least this many rows.
		/// </summary>
		private static int NR_OF_POINTS = 100;
		/// <summary>
		/// Parameters from the last Init call, shared by every instance and used by the
		/// two-argument Transform.
		/// </summary>
		private static double m_A = 0, m_O = 0, m_X0 = 0, m_Y0 = 0;

		public void Init(double X0, double Y0, double A, double O) {
			m_X0 = X0;
			m_Y0 = Y0;
			m_A = A;
			m_O = O;
		}

		/// <summary>
		/// Fits inko column 0 ≈ Y0 + A·inKO[,0] + O·inKO[,1] and column 1 ≈ X0 + A·inKO[,1] −
		/// O·inKO[,0]. pN receives inpn mapped through the fit, m = √(A²+O²) is the scale, rotation
		/// = −atan2(O, A) in radians, and sx is the standard deviation. klaffenLage gets per-point
		/// residual lengths, and devX and devY become new arrays of absolute column 1 and column 0
		/// residuals. pN and klaffenLage must already be allocated.
		/// </summary>
		public bool Global_Local_Helmert2d_Transformation(double[,] inKO, double[,] inko, double[] inpn, ref double sx, ref double rotation, ref double m, ref double[] klaffenLage, ref double[] pN, ref double X0, ref double Y0, ref double A, ref double O, ref double[] devX, ref double[] devY) {
			double[] dN = new double[NR_OF_POINTS];
			double[] dO = new double[NR_OF_POINTS];
			double[] dn = new double[NR_OF_POINTS];
			double[] dh = new double[NR_OF_POINTS];
			double meanN, meanO, meann, meanh;
			double[] dnr = new double[NR_OF_POINTS];
			double[] dhr = new double[NR_OF_POINTS];
			double[] dnrr = new double[NR_OF_POINTS];
			double[] dhrr = new double[NR_OF_POINTS];
			double[] dOm = new double[NR_OF_POINTS];
			double[] dhm = new double[NR_OF_POINTS];
			double[] dnm = new double[NR_OF_POINTS];
			double[] dnp = new double[NR_OF_POINTS];
			double[] dOp = new double[NR_OF_POINTS];
			double[] dhp = new double[NR_OF_POINTS];
			double[] dOhn = new double[NR_OF_POINTS];
			double[] dnhO = new double[NR_OF_POINTS];
			double[] dhnO = new double[NR_OF_POINTS];
			double[] dOnh = new double[NR_OF_POINTS];
			double dhhSum;
			double[] one = new double[NR_OF_POINTS];
			double[] B = new double[NR_OF_POINTS];
			double a1 = 0, b = 0, an, bn;
			double[] tnh = new double[NR_OF_POINTS];
			double[] tOh = new double[NR_OF_POINTS];
			double v = 0;
			double ALeft, ARight, z1, z2;
			// inpn[0] takes the role of inKO column 0 and inpn[1] the role of column 1 in the
			// final mapping.
			ALeft = inpn[1];
			ARight = inpn[0];

			VecInit(ref dN, ref inKO, 0, what.col);
			VecInit(ref dO, ref inKO, 1, what.col);
			VecInit(ref dn, ref inko, 0, what.col);
			VecInit(ref dh, ref inko, 1, what.col);
			meanN = Sum(dN) / Length(dN);
			meanO = Sum(dO) / Length(dO);
			meann = Sum(dn) / Length(dn);
			meanh = Sum(dh) / Length(dh);
			// Centring removes the translation, so A and O can be solved without knowing the
			// offsets.
			for (int i = 0; i < Length(dN); i++) {
				dnr[i] = dN[i] - meanN;
				dhr[i] = dO[i] - meanO;
				dnrr[i] = dn[i] - meann;
				dhrr[i] = dh[i] - meanh;
			}
			for (int i = 0; i < Length(dO); i++) {
				dnm[i] = dhr[i] * dnrr[i];
				dhm[i] = dnr[i] * dhrr[i];
				dOm[i] = Math.Pow(dhr[i], 2);
				dOp[i] = Math.Pow(dnr[i], 2);
				dhp[i] = Math.Pow(dhrr[i], 2);
				dnp[i] = Math.Pow(dnrr[i], 2);
				dOhn[i] = dhr[i] * dhrr[i];
				dnhO[i] = dnr[i] * dnrr[i];
			}
			// With primes for centred values, O = Σ(src1'·tgt0' − src0'·tgt1') / Σ(src0'²+src1'²)
			// and A = Σ(src0'·tgt0' + src1'·tgt1') over the same denominator; identical source
			// points make that denominator 0.
			kMinus(dnm, dhm, ref dhnO);
			kPlus(dOm, dOp, ref dOnh);
			dhhSum = Sum(dOnh);
			b = Sum(dhnO) / dhhSum;
			kPlus(dOhn, dnhO, ref dOnh);
			a1 = Sum(dOnh) / dhhSum;
			// The fitted transform maps the source centroid onto the target centroid, so each
			// offset is the target mean minus the transformed source mean.
			bn = meann - a1 * meanN - b * meanO;
			an = meanh - a1 * meanO + b * meanN;
			for (int i = 0; i < Length(dO); i++) {
				B[i] = bn + a1 * dN[i] + b * dO[i];
				one[i] = an + a1 * dO[i] - b * dN[i];
			}
			// tnh and tOh are the column 0 and column 1 residuals, observed minus fitted; dnp and
			// dhp are reused for their squares, column 1 then column 0.
			kMinus(dn, B, ref tnh);
			kMinus(dh, one, ref tOh);
			kPlus(tOh, tnh, ref dOnh);
			kTimes(tOh, tOh, ref dnp);
			kTimes(tnh, tnh, ref dhp);
			devX = Enumerable.Select(dnp, Math.Sqrt).ToArray();
			devY = Enumerable.Select(dhp, Math.Sqrt).ToArray();
			kSqrt(dnp, dhp, ref klaffenLage);
			// The divisor is 2·n observations minus 4 parameters. For example, 3 points divide the
			// squared-residual sum by 2, and fewer than 3 points leave the divisor at or below 0.
			v = Math.Sqrt((Sum(dnp) + Sum(dhp)) / (2 * Length(tOh) - 4));
			z1 = bn + a1 * ARight + b * ALeft;
			z2 = an + a1 * ALeft - b * ARight;
			// Example: source (0,0),(1,0) with target (0,0),(0,1) gives A = 0 and O = −1, so m = 1
			// and rotation = −atan2(−1, 0) = π/2.
			m = Math.Sqrt(Math.Pow(a1, 2) + Math.Pow(b, 2));
			sx = v;
			pN[0] = z1;
			pN[1] = z2;
			rotation = -((Math.Atan2(b, a1)));
			// X0 is the column 1 offset and Y0 the column 0 offset, the same roles both Transform
			// overloads give them.
			X0 = an;
			Y0 = bn;
			A = a1;
			O = b;
			return true;
		}

		/// <summary>
		/// Same fit, with O named b1 and the offset locals swapped (an for column 0, bn for column
		/// 1), so X0 and Y0 keep their meaning from the first overload. This overload returns no
		/// scale or per-axis deviations. Its rotation is the mean per-point angle in degrees
		/// between each centred source and target vector, which lies in 0..180 and has no sign.
		/// </summary>
		public bool Global_Local_Helmert2d_Transformation(double[,] inKO, double[,] inko, double[] inpn, ref double sx, ref double rotation, ref double[] klaffenLage, ref double[] pN, ref double X0, ref double Y0, ref double A, ref double O) {
			double[] dN = new double[NR_OF_POINTS];
			double[] dO = new double[NR_OF_POINTS];
			double[] dn = new double[NR_OF_POINTS];
			double[] dh = new double[NR_OF_POINTS];
			double meanN, meanO, meann, meanh;
			double[] dnr = new double[NR_OF_POINTS];
			double[] dhr = new double[NR_OF_POINTS];
			double[] dnrr = new double[NR_OF_POINTS];
			double[] dhrr = new double[NR_OF_POINTS];
			double[] dOm = new double[NR_OF_POINTS];
			double[] dnm = new double[NR_OF_POINTS];
			double[] dnh = new double[NR_OF_POINTS];
			double[] dnp = new double[NR_OF_POINTS];
			double[] dOp = new double[NR_OF_POINTS];
			double[] dhp = new double[NR_OF_POINTS];
			double[] dOhn = new double[NR_OF_POINTS];
			double[] dnhO = new double[NR_OF_POINTS];
			double[] dhnO = new double[NR_OF_POINTS];
			double dhhSum;
			double[] rho_zae = new double[NR_OF_POINTS];
			double[] r_pN = new double[NR_OF_POINTS];
			double[] B = new double[NR_OF_POINTS];
			double[] D = new double[NR_OF_POINTS];
			double b1, a1, an, bn;
			double[] tnh = new double[NR_OF_POINTS];
			double[] tOh = new double[NR_OF_POINTS];
			double v = 0;
			double[] ang = new double[NR_OF_POINTS];
			double ALeft, ARight, z1, z2;
			// ALeft = inpn[0] pairs with inKO column 0, as in the first overload.
			ARight = inpn[1];
			ALeft = inpn[0];

			VecInit(ref dN, ref inKO, 0, what.col);
			VecInit(ref dO, ref inKO, 1, what.col);
			VecInit(ref dn, ref inko, 0, what.col);
			VecInit(ref dh, ref inko, 1, what.col);
			meanN = Sum(dN) / Length(dN);
			meanO = Sum(dO) / Length(dO);
			meann = Sum(dn) / Length(dn);
			meanh = Sum(dh) / Length(dh);
			for (int i = 0; i < Length(dN); i++) {
				dnr[i] = dN[i] - meanN;
				dhr[i] = dO[i] - meanO;
				dnrr[i] = dn[i] - meann;
				dhrr[i] = dh[i] - meanh;
			}
			for (int i = 0; i < Length(dO); i++) {
				dOhn[i] = dhr[i] * dnrr[i];
				dnhO[i] = dnr[i] * dhrr[i];
				dnp[i] = Math.Pow(dhr[i], 2);
				dOp[i] = Math.Pow(dnr[i], 2);
				dhp[i] = Math.Pow(dnrr[i], 2);
				dOm[i] = Math.Pow(dhrr[i], 2);
				dnm[i] = dhr[i] * dhrr[i];
				dnh[i] = dnr[i] * dnrr[i];
				// The angle is acos of the dot product over the product of lengths. A point lying
				// exactly on its set's centroid gives 0/0, which is NaN, and that makes the
				// averaged rotation NaN.
				ang[i] = Math.Acos((dnm[i] + dnh[i]) / (Math.Sqrt(dnp[i] + dOp[i]) * Math.Sqrt(dhp[i] + dOm[i]))) * 180 / Math.PI;
			}
			kMinus(dOhn, dnhO, ref dhnO);
			kPlus(dnp, dOp, ref dOhn);
			dhhSum = Sum(dOhn);
			b1 = Sum(dhnO) / dhhSum;
			kPlus(dnm, dnh, ref dOhn);
			a1 = Sum(dOhn) / dhhSum;
			an = meann - a1 * meanN - b1 * meanO;
			bn = meanh - a1 * meanO + b1 * meanN;
			for (int i = 0; i < Length(dO); i++) {
				B[i] = an + a1 * dN[i] + b1 * dO[i];
				D[i] = bn + a1 * dO[i] - b1 * dN[i];
			}
			kMinus(dn, B, ref tnh);
			kMinus(dh, D, ref tOh);
			kPlus(tOh, tnh, ref dOhn);
			kTimes(tOh, tOh, ref rho_zae);
			kTimes(tnh, tnh, ref r_pN);
			kSqrt(rho_zae, r_pN, ref klaffenLage);
			v = Math.Sqrt((Sum(rho_zae) + Sum(r_pN)) / (2 * Length(tOh) - 4));
			z1 = an + a1 * ALeft + b1 * ARight;
			z2 = bn + a1 * ARight - b1 * ALeft;
			sx = v;
			pN[0] = z1;
			pN[1] = z2;
			// In the 90° example above, every per-point angle is 90, so the mean rotation is 90.
			rotation = Sum(ang) / Length(ang);
			X0 = bn;
			Y0 = an;
			A = a1;
			O = b1;
			return true;
		}

		/// <summary>
		/// Given the outputs of either fit, this reproduces that fit's pN; with A = 1 and O = 0 it
		/// is a pure shift. pN needs at least two elements.
		/// </summary>
		public void Global_Local_Helmert2d_Transform(double X0, double Y0, double A, double O, double[] inpn, ref double[] pN) {
			pN[0] = Y0 + A * inpn[0] + O * inpn[1];
			pN[1] = X0 + A * inpn[1] - O * inpn[0];
		}

		/// <summary>
		/// Before any Init call the static parameters are all 0, so every point maps to (0, 0).
		/// </summary>
		public void Global_Local_Helmert2d_Transform(double[] inpn, ref double[] pN) {
			Global_Local_Helmert2d_Transform(m_X0, m_Y0, m_A, m_O, inpn, ref pN);
		}

		enum what { col, row, none };

		void VecInit(ref double[] l, ref double[,] m, int index, what what) {
			for (int i = 0; i < NR_OF_POINTS; i++) {
				l[i] = m[i, index];
			}
		}

		public void SetNrOfPoints(int noP) {
			NR_OF_POINTS = noP;
		}

		/// <summary>
		/// Returns the length as a double, so the means above use floating-point division.
		/// </summary>
		double Length(double[] l) {
			return l.Count();
		}

		double Sum(double[] l) {
			double sum = 0;
			for (int i = 0; i < Length(l); i++) {
				sum += l[i];
			}
			return sum;
		}

		void kPlus(double[] s1, double[] s2, ref double[] result) {
			for (int i = 0; i < Length(s1); i++) {
				result[i] = s1[i] + s2[i];
			}
		}

		void kMinus(double[] s1, double[] s2, ref double[] result) {
			for (int i = 0; i < Length(s1); i++) {
				result[i] = s1[i] - s2[i];
			}
		}

		void kTimes(double[] s1, double[] s2, ref double[] result) {
			for (int i = 0; i < Length(s1); i++) {
				result[i] = s1[i] * s2[i];
			}
		}

		void kSqrt(double[] s1, double[] s2, ref double[] result) {
			for (int i = 0; i < Length(s1); i++) {
				result[i] = Math.Sqrt(s1[i] + s2[i]);
			}
		}

		/// <summary>
		/// Degree-minute input is converted to decimal first. Longitude and latitude then go to
		/// UTM.lbh2utm2 in the table's zone, and that result's Y then X become the two inputs of
		/// the Init-based transform. Height is the altitude minus the Global.GetVtranslation value
		/// at the transformed position.
		/// </summary>
		public sLocal ConvertToLocal(sWGS84 point, eAngleFormat format) {
			sLocal slocal = new sLocal();
			PointDouble degmin = format == eAngleFormat.degreeMinutes ? Global.DegMin2Decimal(new PointDouble() { X = point.Latitude, Y = point.Longitude }) : new PointDouble() { X = point.Latitude, Y = point.Longitude };
			PointDouble p;
			double[] e = new double[2];
			double[] f = new double[2];
			double z = Global.TransformationTable.MassstabProjektion, aaa = 0;
			p = UTM.lbh2utm2(Global.TransformationTable.Zone, degmin.Y, degmin.X, ref z, false, ref aaa);
			e[0] = p.Y;
			e[1] = p.X;
			Global_Local_Helmert2d_Transform(e, ref f);
			// Y takes the first transform result and X the second, matching the Y0 and X0 offsets.
			slocal.Y = f[0];
			slocal.X = f[1];
			slocal.Z = point.Altitude - Global.GetVtranslation(f[0], f[1]);
			return slocal;
		}

		public bool CreateLoc(int zone, bool respectScale, double vTranslation, sWGS84 point, sPlaneParameter planeParameter, ref string locPath) {
			bool ret = false;
			return ret;
		}
	}
}
