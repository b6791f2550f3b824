/*
 * Interpolates a sequence of 3D points with a smooth planar curve and samples it at a fixed
 * parameter step, copying the first input point's Z onto every output point. Spline picks one of
 * three paths: the Renner sub-spline class, a parametric cubic spline, or a parametric exponential
 * spline whose tension is the weight. The cubic path runs CubicSpline → parspl, which calls spline
 * once for X and once for Y, which calls trdiag or tzdiag, and then samples with GetPartabAnz and
 * partab_1. The exponential path runs CubicSpline2 → SplExp twice → GetPartabAnz2 and
 * SplExp_partab on 1-based arrays. The m_ fields carry interval widths and the factored spline
 * matrix from one spline call to the next, governed by m_bErsterAufruf.
 */
using global::aldenor.Matrix;
using System;

namespace aldenor.GEO
{
  public class CL_aldenorGeo_Spline
  {
    // Fields
    private string m_strErrorMsg;
    /// <summary>
    /// While true, the next spline call allocates the arrays below, recomputes interval widths and
    /// factors the matrix; while false, it reuses them, so that call must use the same nodes x.
    /// </summary>
    private bool m_bErsterAufruf;
    /// <summary>
    /// Widths of the parameter intervals, x[i+1] - x[i], each checked to be positive.
    /// </summary>
    private double[] m_h;
    /// <summary>
    /// Tridiagonal system for the interior second-derivative coefficients; trdiag and tzdiag
    /// overwrite these three in place with their factorization.
    /// </summary>
    private double[] m_lower;
    private double[] m_diag;
    private double[] m_upper;
    /// <summary>
    /// Extra last row and last column of the cyclic system, allocated only for the periodic
    /// condition with more than two intervals.
    /// </summary>
    private double[] m_lowrow;
    private double[] m_ricol;

    public CL_aldenorGeo_Spline()
    {
      this.m_strErrorMsg = "";
      this.m_bErsterAufruf = true;
      this.m_h = null;
      this.m_lower = null;
      this.m_diag = null;
      this.m_upper = null;
      this.m_lowrow = null;
      this.m_ricol = null;
    }

    /// <summary>
    /// Returns the object to its just-constructed state, so the next spline call rebuilds every
    /// cached array.
    /// </summary>
    public void Clear()
    {
      this.m_strErrorMsg = "";
      this.m_bErsterAufruf = true;
      this.m_h = null;
      this.m_lower = null;
      this.m_diag = null;
      this.m_upper = null;
      this.m_lowrow = null;
      this.m_ricol = null;
    }


    /// <summary>
    /// The Renner path needs more than 4 points and is the only one that uses nDimension and
    /// dRundung; fewer points fall through to the other two paths even when bUseRenner is set.
    /// </summary>
    public bool Spline(
      Point3D[] vclInPkt,
      int nAnzInPkt,
      out Point3D[] vclOutPkt,
      out int nAnzOutPkt,
      bool bGeschlossen,
      double dStep,
      double dGewicht,
      bool bUseRenner,
      int nDimension,
      double dRundung)
    {
      if (bUseRenner && nAnzInPkt > 4)
      {
        CL_aldenorGeo_RennerSubSpline subSpline = new CL_aldenorGeo_RennerSubSpline();
        return subSpline.RennerSpline(vclInPkt, nAnzInPkt, out vclOutPkt, out nAnzOutPkt, bGeschlossen, dStep, nDimension, dRundung);
      }
      // A zero weight selects the plain cubic spline; any other value becomes the per-interval
      // tension of the exponential spline.
      if (dGewicht == 0.0)
        return this.CubicSpline(vclInPkt, nAnzInPkt, out vclOutPkt, out nAnzOutPkt, bGeschlossen, dStep);
      return this.CubicSpline2(vclInPkt, nAnzInPkt, out vclOutPkt, out nAnzOutPkt, bGeschlossen, dStep, dGewicht);
    }

    /// <summary>
    /// Fits X(t) and Y(t) as cubic splines over chord-length t, drops coincident consecutive points
    /// until the fit succeeds, then samples every dStep of t. A closed curve needs its first and
    /// last points equal, otherwise parspl returns 3 or 4 and the call fails.
    /// </summary>
    public bool CubicSpline(
      Point3D[] vclInPkt,
      int nAnzInPkt,
      out Point3D[] vclOutPkt,
      out int nAnzOutPkt,
      bool bGeschlossen,
      double dStep)
    {
      int m = nAnzInPkt;
      double[] x = new double[m];
      double[] y = new double[m];
      double[] bx1 = new double[m];
      double[] cx1 = new double[m];
      double[] dx1 = new double[m];
      double[] by1 = new double[m];
      double[] cy1 = new double[m];
      double[] dy1 = new double[m];
      double[] t = new double[m];
      double[] marg_0 = new double[2]
      {
        0.0,
        0.0
      };
      double[] marg_n = new double[2]
      {
        0.0,
        0.0
      };
      int lentab = 0;

      vclOutPkt = null;
      nAnzOutPkt = 0;
      // Fewer than 3 points return false without setting m_strErrorMsg.
      if (m < 3)
        return false;
      for (int index = 0; index < m; ++index)
      {
        x[index] = vclInPkt[index].X;
        y[index] = vclInPkt[index].Y;
      }
      int cond_t;
      // End slopes are recomputed on every pass because a removed duplicate can change the first
      // or last chord.
      do
      {
        if (bGeschlossen)
        {
          // 3 is parspl's periodic condition.
          cond_t = 3;
        }
        else
        {
          // 4 makes parspl turn dy/dx slopes into end tangents; a vertical chord gets maxroot() as
          // a marker, which parspl recognizes with Math.Abs(...) >= maxroot().
          cond_t = 4;
          double num1 = x[1] - x[0];
          double num2 = y[1] - y[0];
          if (num1 != 0.0)
            marg_0[0] = num2 / num1;
          else
            marg_0[0] = CL_aldenorMatrix.maxroot();
          double num3 = x[m - 1] - x[m - 2];
          double num4 = y[m - 1] - y[m - 2];
          if (num3 != 0.0)
            marg_n[0] = num4 / num3;
          else
            marg_n[0] = CL_aldenorMatrix.maxroot();
        }
        // cond_t goes into parspl's marg_cond slot. The literal 0 in its cond_t slot makes parspl
        // compute chord-length parameters into t.
        lentab = this.parspl(m, x, y, cond_t, marg_0, marg_n, 0, t, bx1, cx1, dx1, by1, cy1, dy1);
        // A negative result -k means points k-1 and k coincide; point k is removed by shifting the
        // rest down. Example: P0,P1,P1,P2 gives -2, m becomes 3 and x[2] takes P2.
        if (lentab < 0)
        {
          --m;
          if (m < 3)
            return false;
          for (int index = -lentab; index < m; ++index)
          {
            x[index] = x[index + 1];
            y[index] = y[index + 1];
          }
        }
      }
      while (lentab < 0);
      // A positive result is an error code from parspl.
      if (lentab != 0)
      {
        this.m_strErrorMsg = string.Format("***Spline: parspl({0})", lentab);
        return false;
      }
      // Samples restart at each knot, so the output spacing is dStep inside a segment but shorter
      // just before each knot.
      int partabAnz = this.GetPartabAnz(m, t, dStep);
      double[] xtab = new double[partabAnz + 2];
      double[] ytab = new double[partabAnz + 2];
      if (xtab == null || ytab == null)
      {
        this.m_strErrorMsg = string.Format("***Spline: not enough Memory ({0})", 1);
        return false;
      }
      // partab_1 receives x and y as the constant coefficients, because a spline passes through
      // its nodes.
      int num5 = this.partab_1(m, dStep, partabAnz, t, x, bx1, cx1, dx1, y, by1, cy1, dy1, xtab, ytab, out lentab);
      if (num5 != 0)
      {
        this.m_strErrorMsg = string.Format("***Spline: partab({0})", num5);
        return false;
      }
      // All output points take the first input point's Z.
      double Z = vclInPkt[0].Z;
      vclOutPkt = new Point3D[lentab];
      for (int index = 0; index < lentab; ++index)
        vclOutPkt[index] = new Point3D(xtab[index], ytab[index], Z);
      nAnzOutPkt = lentab;
      return true;
    }

    /// <summary>
    /// Fits y over the strictly increasing nodes x as a cubic a+b*s+c*s^2+d*s^3 per interval, with
    /// s = x - x[i], a = y[i] and c half the second derivative. marg_cond selects the end
    /// condition: 0 not-a-knot, 1 given first derivatives, 2 given second derivatives, 3 given
    /// third derivatives, 4 periodic. It returns 0 on success, 2 for fewer than 3 nodes, 1 for an
    /// unknown condition, 4 for periodic data with unequal end values, -(i+1) when x[i+1] &lt;=
    /// x[i], and 4 plus the solver's code on a singular system.
    /// </summary>
    internal int spline(
      int m,
      double[] x,
      double[] y,
      int marg_cond,
      double marg_0,
      double marg_n,
      bool bSave,
      double[] b,
      double[] c,
      double[] d)
    {
      int length = m - 1;
      if (length < 2)
        return 2;
      if (marg_cond < 0 || marg_cond > 4)
        return 1;
      if (marg_cond == 4 && y[length] != y[0])
        return 4;
      // Arrays are sized by the interval count; a later call with the flag false must have the
      // same count.
      if (this.m_bErsterAufruf)
      {
        this.m_h = new double[length];
        this.m_lower = new double[length];
        this.m_diag = new double[length];
        this.m_upper = new double[length];
        if (marg_cond == 4 && length > 2)
        {
          this.m_lowrow = new double[length - 2];
          this.m_ricol = new double[length - 2];
        }
      }
      if (this.m_bErsterAufruf)
      {
        // Widths are only recomputed and checked on the first call; later calls trust the cached
        // ones.
        for (int index = 0; index < length; ++index)
        {
          this.m_h[index] = x[index + 1] - x[index];
          if (this.m_h[index] <= 0.0)
            return -(index + 1);
        }
      }
      // Right-hand side row i = 3 * (slope of interval i+1 - slope of interval i) for interior
      // node i+1; the matrix has 2*(h[i]+h[i+1]) on the diagonal and h[i+1] beside it.
      for (int index = 0; index < length - 1; ++index)
      {
        c[index] = 3.0 * ((y[index + 2] - y[index + 1]) / this.m_h[index + 1] - (y[index + 1] - y[index]) / this.m_h[index]);
        if (this.m_bErsterAufruf)
        {
          this.m_diag[index] = 2.0 * (this.m_h[index] + this.m_h[index + 1]);
          this.m_lower[index + 1] = this.m_upper[index] = this.m_h[index + 1];
        }
      }
      // Matrix edits are guarded by the flag because on later calls the arrays already hold
      // factors, and editing them again would corrupt the solve.
      switch (marg_cond)
      {
        // Folds c at both ends into the first and last interior equations, so the third derivative
        // stays continuous across the second and second-to-last nodes; with 3 nodes the single
        // equation reduces to one parabola.
        case 0:
          if (length == 2)
          {
            c[0] /= 3.0;
            if (this.m_bErsterAufruf)
            {
              this.m_diag[0] *= 0.5;
              break;
            }
            break;
          }
          c[0] *= this.m_h[1] / (this.m_h[0] + this.m_h[1]);
          c[length - 2] *= this.m_h[length - 2] / (this.m_h[length - 1] + this.m_h[length - 2]);
          if (this.m_bErsterAufruf)
          {
            this.m_diag[0] -= this.m_h[0];
            this.m_diag[length - 2] -= this.m_h[length - 1];
            this.m_upper[0] -= this.m_h[0];
            this.m_lower[length - 2] -= this.m_h[length - 1];
            break;
          }
          break;
        // Replaces the end coefficients by their values derived from the given end slopes marg_0
        // and marg_n.
        case 1:
          c[0] -= 1.5 * ((y[1] - y[0]) / this.m_h[0] - marg_0);
          c[length - 2] -= 1.5 * (marg_n - (y[length] - y[length - 1]) / this.m_h[length - 1]);
          if (this.m_bErsterAufruf)
          {
            this.m_diag[0] -= 0.5 * this.m_h[0];
            this.m_diag[length - 2] -= 0.5 * this.m_h[length - 1];
            break;
          }
          break;
        case 2:
          // marg_0 and marg_n are second derivatives, so the end c values are half of them.
          c[0] -= this.m_h[0] * 0.5 * marg_0;
          c[length - 2] -= this.m_h[length - 1] * 0.5 * marg_n;
          break;
        case 3:
          // marg_0 and marg_n are third derivatives; since 6*d = 2*(c[i+1]-c[i])/h, an end c
          // equals its neighbour minus or plus half the third derivative times h.
          c[0] += 0.5 * marg_0 * this.m_h[0] * this.m_h[0];
          c[length - 2] -= 0.5 * marg_n * this.m_h[length - 1] * this.m_h[length - 1];
          if (this.m_bErsterAufruf)
          {
            this.m_diag[0] += this.m_h[0];
            this.m_diag[length - 2] += this.m_h[length - 1];
            break;
          }
          break;
        case 4:
          // The periodic system has one more unknown, for the first node, whose row couples the
          // first and last intervals; those corner couplings h[0] go into ricol[0] and lowrow[0].
          c[length - 1] = 3.0 * ((y[1] - y[0]) / this.m_h[0] - (y[length] - y[length - 1]) / this.m_h[length - 1]);
          if (this.m_bErsterAufruf && length > 2)
          {
            this.m_diag[length - 1] = 2.0 * (this.m_h[0] + this.m_h[length - 1]);
            this.m_ricol[0] = this.m_lowrow[0] = this.m_h[0];
            break;
          }
          break;
      }
      int anzahl;
      // With 3 nodes there is one interior equation, solved by division; the periodic case has its
      // own closed form and sets the end values as opposites.
      if (length == 2)
      {
        if (marg_cond == 4)
        {
          c[1] = (3.0 * (y[0] - y[1])) / (x[2] - x[1]) / (x[1] - x[0]);
          c[2] = -c[1];
        }
        else
          c[1] = c[0] / this.m_diag[0];
      }
      else
      {
        // trdiag solves length-1 interior unknowns and tzdiag solves length cyclic ones; rep is
        // true only when reusing factors.
        anzahl = marg_cond != 4 ? this.trdiag(length - 1, this.m_lower, this.m_diag, this.m_upper, c, !this.m_bErsterAufruf) : this.tzdiag(length, this.m_lower, this.m_diag, this.m_upper, this.m_lowrow, this.m_ricol, c, !this.m_bErsterAufruf);
        if (anzahl != 0)
          return anzahl + 4;
        // Moves the solution from slots 0..length-2 up to 1..length-1, the node numbering, which
        // leaves c[0] and c[length] to be filled from the end condition.
        int index = length;
        while (index != 0)
        {
          c[index] = c[index - 1];
          --index;
        }
      }
      switch (marg_cond)
      {
        case 0:
          if (length == 2)
          {
            c[0] = c[2] = c[1];
            break;
          }
          // Linear extrapolation of c makes d[0] equal d[1], the not-a-knot rule.
          c[0] = c[1] + this.m_h[0] * (c[1] - c[2]) / this.m_h[1];
          c[length] = c[length - 1] + this.m_h[length - 1] * (c[length - 1] - c[length - 2]) / this.m_h[length - 2];
          break;
        case 1:
          // Solves b[0] = marg_0 for c[0]: c[0] = 1.5*(slope0 - marg_0)/h[0] - c[1]/2; the last
          // node follows the same way.
          c[0] = 1.5 * ((y[1] - y[0]) / this.m_h[0] - marg_0);
          c[0] = (c[0] - c[1] * this.m_h[0] * 0.5) / this.m_h[0];
          c[length] = -1.5 * ((y[length] - y[length - 1]) / this.m_h[length - 1] - marg_n);
          c[length] = (c[length] - c[length - 1] * this.m_h[length - 1] * 0.5) / this.m_h[length - 1];
          break;
        case 2:
          c[0] = marg_0 * 0.5;
          c[length] = marg_n * 0.5;
          break;
        case 3:
          c[0] = c[1] - marg_0 * 0.5 * this.m_h[0];
          c[length] = c[length - 1] + marg_n * 0.5 * this.m_h[length - 1];
          break;
        case 4:
          // Periodicity: the second derivative at the first node equals that at the last.
          c[0] = c[length];
          break;
      }
      for (int index = 0; index < length; ++index)
      {
        // With c known, b and d follow from matching y at the interval's right end and c at its
        // right node.
        b[index] = (y[index + 1] - y[index]) / this.m_h[index] - this.m_h[index] * (c[index + 1] + 2.0 * c[index]) / 3.0;
        d[index] = (c[index + 1] - c[index]) / (3.0 * this.m_h[index]);
      }
      // bSave true keeps the flag set, so the next call rebuilds everything; false leaves the
      // factors for reuse.
      if (bSave)
      {
        this.m_bErsterAufruf = true;
        return 0;
      }
      this.m_bErsterAufruf = false;
      return 0;
    }

    /// <summary>
    /// Fits the curve (x, y) as two splines over a common parameter t. marg_0 and marg_n hold the
    /// start and end data whose meaning depends on marg_cond. Returns 0, 1 for fewer than 3 points,
    /// 2 for an unknown condition, -i for coincident points i-1 and i, 3 or 4 for an unclosed
    /// periodic curve, 5 or 5+code for the X spline, and 20+code for the Y spline.
    /// </summary>
    internal int parspl(
      int m,
      double[] x,
      double[] y,
      int marg_cond,
      double[] marg_0,
      double[] marg_n,
      int cond_t,
      double[] t,
      double[] bx,
      double[] cx,
      double[] dx,
      double[] by,
      double[] cy,
      double[] dy)
    {
      int marg_cond1 = 0;
      double marg_0_val = 0.0;
      double marg_n_val = 0.0;
      double marg_0_val2 = 0.0;
      double marg_n_val2 = 0.0;
      int length = m - 1;
      if (length < 2)
        return 1;
      if (marg_cond < 0 || marg_cond > 4)
        return 2;
      // Chord-length parameters: each t step is the distance between neighbouring points, so zero
      // distance returns -index before any fitting.
      if (cond_t == 0)
      {
        t[0] = 0.0;
        for (int index = 1; index <= length; ++index)
        {
          double num1 = x[index] - x[index - 1];
          double num2 = y[index] - y[index - 1];
          double num3 = num1 * num1 + num2 * num2;
          if (num3 <= 0.0)
            return -index;
          t[index] = t[index - 1] + Math.Sqrt(num3);
        }
      }
      switch (marg_cond)
      {
        case 0:
          marg_cond1 = 0;
          break;
        // Slots are read across: marg_0 is (x', y') at the start and marg_n is (x', y') at the
        // end; the X spline gets marg_0_val and marg_0_val2, the Y spline marg_n_val and
        // marg_n_val2.
        case 1:
        case 2:
          marg_cond1 = marg_cond;
          marg_0_val = marg_0[0];
          marg_n_val = marg_0[1];
          marg_0_val2 = marg_n[0];
          marg_n_val2 = marg_n[1];
          break;
        case 3:
          // A closed curve maps to spline's periodic condition 4 and must end where it starts in
          // both coordinates.
          marg_cond1 = 4;
          if (x[length] != x[0])
            return 3;
          if (y[length] != y[0])
            return 4;
          marg_0_val = marg_0_val2 = 0.0;
          marg_n_val = marg_n_val2 = 0.0;
          break;
        case 4:
          // Each dy/dx slope becomes a unit tangent fed as first derivatives; for slope 0.75 the
          // magnitudes are 1/sqrt(1.5625) = 0.8 and 0.8*0.75 = 0.6. A slope at or beyond maxroot()
          // means a vertical tangent (0, ±1).
          marg_cond1 = 1;
          if (Math.Abs(marg_0[0]) >= CL_aldenorMatrix.maxroot())
          {
            marg_0_val = 0.0;
            marg_n_val = CL_aldenorMatrix.SIGN(1.0, y[1] - y[0]);
          }
          else
          {
            marg_0_val = CL_aldenorMatrix.SIGN(Math.Sqrt(1.0 / (1.0 + marg_0[0] * marg_0[0])), x[1] - x[0]);
            marg_n_val = marg_0_val * marg_0[0];
          }
          if (Math.Abs(marg_n[0]) >= CL_aldenorMatrix.maxroot())
          {
            marg_0_val2 = 0.0;
            marg_n_val2 = CL_aldenorMatrix.SIGN(1.0, y[length] - y[length - 1]);
            break;
          }
          marg_0_val2 = CL_aldenorMatrix.SIGN(Math.Sqrt(1.0 / (1.0 + marg_n[0] * marg_n[0])), x[length] - x[length - 1]);
          marg_n_val2 = marg_0_val2 * marg_n[0];
          break;
      }
      // The flag is forced on so the X fit rebuilds the matrix for these t nodes, and bSave true
      // keeps it on for the Y fit.
      this.m_bErsterAufruf = true;
      int num4 = this.spline(length + 1, t, x, marg_cond1, marg_0_val, marg_0_val2, true, bx, cx, dx);
      if (num4 < 0)
        return 5;
      if (num4 > 0)
        return num4 + 5;
      int num5 = this.spline(length + 1, t, y, marg_cond1, marg_n_val, marg_n_val2, false, by, cy, dy);
      if (num5 != 0)
        return num5 + 20;
      return 0;
    }

    /// <summary>
    /// Counts the samples partab_1 will write, using the same loop, plus one for the final point.
    /// Example t = 0, 2.5, 4 and delt = 1: 3 + 2 + 1 = 6. A step of zero or less gives 0, which
    /// partab_1 rejects.
    /// </summary>
    private int GetPartabAnz(int n, double[] t, double delt)
    {
      if (delt <= 0.0)
        return 0;
      int num = 0;
      for (int index = 0; index < n - 1; ++index)
      {
        for (double num2 = t[index]; num2 < t[index + 1]; num2 += delt)
          ++num;
      }
      return num + 1;
    }

    /// <summary>
    /// Evaluates both splines at t[i], t[i]+delt, ... below t[i+1] for each interval, then the end
    /// of the last interval. Returns 2 for a non-positive step and 3 if anzahl samples are written
    /// before the end; lentab is the count written.
    /// </summary>
    internal int partab_1(
      int n,
      double delt,
      int anzahl,
      double[] t,
      double[] ax,
      double[] bx,
      double[] cx,
      double[] dx,
      double[] ay,
      double[] by,
      double[] cy,
      double[] dy,
      double[] xtab,
      double[] ytab,
      out int lentab)
    {
      lentab = 0;
      if (delt <= 0.0)
        return 2;
      double num1 = 0.0;
      int index1 = 0;
      for (int index2 = 0; index2 < n - 1; ++index2)
      {
        double num2;
        for (num1 = t[index2]; num1 < t[index2 + 1]; num1 += num2)
        {
          double num3 = num1 - t[index2];
          // Horner form of a + b*s + c*s^2 + d*s^3 with s the offset from the interval's start.
          xtab[index1] = ((dx[index2] * num3 + cx[index2]) * num3 + bx[index2]) * num3 + ax[index2];
          ytab[index1] = ((dy[index2] * num3 + cy[index2]) * num3 + by[index2]) * num3 + ay[index2];
          int index3 = index1 + 1;
          num2 = delt;
          index1 = index3;
          if (index3 == anzahl)
          {
            lentab = index3;
            return 3;
          }
        }
      }
      // The last node is evaluated from the last interval at its full width, so the curve always
      // ends on the final input point.
      double num4 = t[n - 1] - t[n - 2];
      xtab[index1] = ((dx[n - 2] * num4 + cx[n - 2]) * num4 + bx[n - 2]) * num4 + ax[n - 2];
      ytab[index1] = ((dy[n - 2] * num4 + cy[n - 2]) * num4 + by[n - 2]) * num4 + ay[n - 2];
      int num5 = index1 + 1;
      lentab = num5;
      return 0;
    }

    /// <summary>
    /// Binary search for the interval holding xwert, with n as the upper bound. Results lie in
    /// 0..n-1, x[n] is never read, and values outside the range clamp to the first or last
    /// interval. Example x = 0, 2, 5, 9, n = 3, xwert 6: mids 1 then 2, returns 2.
    /// </summary>
    private int intervall(int n, double xwert, double[] x)
    {
      int num1 = 0;
      int num2 = num1 + n >> 1;
      while (num2 != num1)
      {
        if (xwert < x[num2])
          n = num2;
        else
          num1 = num2;
        num2 = num1 + n >> 1;
      }
      return num1;
    }

    /// <summary>
    /// lt is the index of the last written sample, raised before each write, so a caller starting
    /// at -1 fills from 0; writing stops once lt reaches anzahl, so the arrays need anzahl+1 slots.
    /// </summary>
    internal void partabh(
      double ta,
      double te,
      double dt,
      double ti,
      double ax,
      double bx,
      double cx,
      double dx,
      double ay,
      double by,
      double cy,
      double dy,
      double[] xt,
      double[] yt,
      int anzahl,
      ref int lt)
    {
      for (double x = ta; x < te; x += dt)
      {
        if (lt >= anzahl)
          break;
        ++lt;
        double num = x - ti;
        xt[lt] = ((dx * num + cx) * num + bx) * num + ax;
        yt[lt] = ((dy * num + cy) * num + by) * num + ay;
      }
    }

    /// <summary>
    /// Samples the splines over [tanf, tend], which may reach beyond the knots t[0]..t[n]; the end
    /// intervals' polynomials are then extended. Returns 1 if tanf &gt; tend and 2 for a
    /// non-positive step; lentab ends as the last written index, not a count.
    /// </summary>
    internal int partab(
      int n,
      double tanf,
      double tend,
      double delt,
      int anzahl,
      double[] t,
      double[] ax,
      double[] bx,
      double[] cx,
      double[] dx,
      double[] ay,
      double[] by,
      double[] cy,
      double[] dy,
      double[] xtab,
      double[] ytab,
      ref int lentab)
    {
      if (tanf > tend)
        return 1;
      if (delt <= 0.0)
        return 2;
      int index1;
      int index2;
      int index3 = index1 = this.intervall(n, tanf, t);
      int index4 = index2 = this.intervall(n, tend, t);
      // For tanf before t[0] the run starts one interval earlier, so the first partabh call covers
      // tanf..t[0] with interval 0's polynomial.
      if (tanf < t[0])
        --index3;
      if (tend > t[n])
        ++index4;
      lentab = -1;
      if (index3 < index4)
      {
        this.partabh(tanf, t[index3 + 1], delt, t[index1], ax[index1], bx[index1], cx[index1], dx[index1], ay[index1], by[index1], cy[index1], dy[index1], xtab, ytab, anzahl, ref lentab);
        for (int index5 = index3 + 1; index5 < index4; ++index5)
          this.partabh(t[index5], t[index5 + 1], delt, t[index5], ax[index5], bx[index5], cx[index5], dx[index5], ay[index5], by[index5], cy[index5], dy[index5], xtab, ytab, anzahl, ref lentab);
        tanf = t[index4];
        // Past the last knot the knot's exact value is written, then sampling continues delt later
        // on the last interval's polynomial.
        if (index4 == n && lentab < anzahl)
        {
          ++lentab;
          xtab[lentab] = ax[n];
          ytab[lentab] = ay[n];
          tanf += delt;
        }
        this.partabh(tanf, tend, delt, t[index2], ax[index2], bx[index2], cx[index2], dx[index2], ay[index2], by[index2], cy[index2], dy[index2], xtab, ytab, anzahl, ref lentab);
      }
      else
        this.partabh(tanf, tend, delt, t[index1], ax[index1], bx[index1], cx[index1], dx[index1], ay[index1], by[index1], cy[index1], dy[index1], xtab, ytab, anzahl, ref lentab);
      // The range tend..tend+delt/2 holds exactly one step, so this appends tend itself when there
      // is room.
      this.partabh(tend, tend + delt / 2.0, delt, t[index2], ax[index2], bx[index2], cx[index2], dx[index2], ay[index2], by[index2], cy[index2], dy[index2], xtab, ytab, anzahl, ref lentab);
      return 0;
    }

    /// <summary>
    /// LU solve of a tridiagonal system without pivoting, overwriting b with the solution. With rep
    /// false it first factors lower and diag in place; with rep true it reuses those factors.
    /// Returns 1 for n &lt; 2 or a null array and 2 for a pivot below machine epsilon.
    /// </summary>
    private int trdiag(
      int n,
      double[] lower,
      double[] diag,
      double[] upper,
      double[] b,
      bool rep)
    {
      if (n < 2)
        return 1;
      if (lower == null || diag == null || (upper == null || b == null))
        return 1;
      if (!rep)
      {
        for (int index = 1; index < n; ++index)
        {
          if (Math.Abs(diag[index - 1]) < CL_aldenorMatrix.mach_eps())
            return 2;
          lower[index] /= diag[index - 1];
          diag[index] -= lower[index] * upper[index - 1];
        }
      }
      if (Math.Abs(diag[n - 1]) < CL_aldenorMatrix.mach_eps())
        return 2;
      for (int index = 1; index < n; ++index)
        b[index] -= lower[index] * b[index - 1];
      b[n - 1] /= diag[n - 1];
      for (int index = n - 2; index >= 0; --index)
        b[index] = (b[index] - upper[index] * b[index + 1]) / diag[index];
      return 0;
    }

    /// <summary>
    /// Solves a cyclic tridiagonal system whose first and last rows also couple to each other.
    /// lowrow and ricol hold the last row and last column of the factorization, and only their [0]
    /// entries are read as input. Returns 1 for n &lt; 3 or a null array and 2 for a pivot below
    /// machine epsilon.
    /// </summary>
    private int tzdiag(
      int n,
      double[] lower,
      double[] diag,
      double[] upper,
      double[] lowrow,
      double[] ricol,
      double[] b,
      bool rep)
    {
      if (n < 3)
        return 1;
      if (lower == null || diag == null || (upper == null || lowrow == null) || ricol == null)
        return 1;
      if (!rep)
      {
        // The corner couplings live in ricol and lowrow, so these unused slots are zeroed before
        // factoring.
        lower[0] = upper[n - 1] = 0.0;
        if (Math.Abs(diag[0]) < CL_aldenorMatrix.mach_eps())
          return 2;
        double num1 = 1.0 / diag[0];
        upper[0] *= num1;
        ricol[0] *= num1;
        for (int index = 1; index < n - 2; ++index)
        {
          diag[index] -= lower[index] * upper[index - 1];
          if (Math.Abs(diag[index]) < CL_aldenorMatrix.mach_eps())
            return 2;
          double num2 = 1.0 / diag[index];
          upper[index] *= num2;
          ricol[index] = -lower[index] * ricol[index - 1] * num2;
        }
        diag[n - 2] -= lower[n - 2] * upper[n - 3];
        if (Math.Abs(diag[n - 2]) < CL_aldenorMatrix.mach_eps())
          return 2;
        for (int index = 1; index < n - 2; ++index)
          lowrow[index] = -lowrow[index - 1] * upper[index - 1];
        lower[n - 1] -= lowrow[n - 3] * upper[n - 3];
        upper[n - 2] = (upper[n - 2] - lower[n - 2] * ricol[n - 3]) / diag[n - 2];
        double num = 0.0;
        for (int index = 0; index < n - 2; ++index)
          num -= lowrow[index] * ricol[index];
        diag[n - 1] += num - lower[n - 1] * upper[n - 2];
        if (Math.Abs(diag[n - 1]) < CL_aldenorMatrix.mach_eps())
          return 2;
      }
      b[0] /= diag[0];
      for (int index = 1; index < n - 1; ++index)
        b[index] = (b[index] - b[index - 1] * lower[index]) / diag[index];
      double num3 = 0.0;
      for (int index = 0; index < n - 2; ++index)
        num3 -= lowrow[index] * b[index];
      b[n - 1] = (b[n - 1] + num3 - lower[n - 1] * b[n - 2]) / diag[n - 1];
      b[n - 2] -= b[n - 1] * upper[n - 2];
      for (int index = n - 3; index >= 0; --index)
        b[index] -= upper[index] * b[index + 1] + ricol[index] * b[n - 1];
      return 0;
    }

    /// <summary>
    /// Exponential spline on 1-based arrays x[1..N], y[1..N] with tension p[i] on interval i. y1[1]
    /// and y1[N] are given end slopes, and the interior derivatives y1[2..N-1] come from a
    /// tridiagonal solve. a, b, c, d serve as scratch and end holding the coefficients that
    /// SplExp_partab evaluates.
    /// </summary>
    internal void SplExp(
      int N,
      double[] x,
      double[] y,
      double[] p,
      double[] y1,
      double[] a,
      double[] b,
      double[] c,
      double[] d)
    {
      int num1 = N - 1;
      int num2 = 0;
      int index = 0;
      double num8 = 0.0;
      double num9 = 0.0;
      c[1] = 0.0;
      d[1] = 0.0;
      for (int index1 = 1; index1 <= num1; ++index1)
      {
        index = index1 + 1;
        double num11 = p[index1];
        // Above 0.1 the hyperbolic form is used. At or below 0 the cubic limits 6 and 2 apply. In
        // between, a rational approximation avoids the cancellation in sinh(p) - p; at p = 0 it
        // gives exactly 6 and 2.
        if (num11 > 0.1)
        {
          double num12 = Math.Sinh(num11);
          double num13 = Math.Cosh(num11);
          double num14 = 1.0 / (num12 - num11);
          a[index1] = num14 * num11 * num11 * num12;
          b[index1] = num14 * (num11 * num13 - num12);
        }
        else if (num11 <= 0.0)
        {
          a[index1] = 6.0;
          b[index1] = 2.0;
        }
        else
        {
          double num12 = num11 * num11;
          double d1 = 1.0 / 840.0;
          double num13 = 1.0 / (1.0 + num12 * (0.05 + d1 * num12));
          double num14 = 1.0 / 140.0;
          a[index1] = num13 * (6.0 + num12 * (1.0 + 0.05 * num12));
          b[index1] = num13 * (2.0 + num12 * (0.2 + num14 * num12));
        }
        double num15 = 1.0 / (x[index] - x[index1]);
        double num16 = num15 * a[index1];
        // a is reused here as 1/(b^2-1) and overwritten again at the end.
        a[index1] = 1.0 / (b[index1] * b[index1] - 1.0);
        double num17 = num16 * a[index1];
        double num18 = num15 * num17 * (1.0 + b[index1]) * (y[index] - y[index1]);
        // Forward elimination: c[1] = 0 makes the first row start clean, and the known end slopes
        // move to the right-hand side in the first and last interior rows.
        if (index1 > 1)
        {
          double num12 = 1.0 / (b[index1 - 1] * num8 + b[index1] * num17 - num8 * c[num2]);
          c[index1] = num12 * num17;
          double num13 = num9 + num18;
          if (index1 == 2)
            num13 -= num8 * y1[1];
          if (index1 == num1)
            num13 -= num17 * y1[N];
          d[index1] = num12 * (num13 - num8 * d[num2]);
        }
        num2 = index1;
        num8 = num17;
        num9 = num18;
      }
      // Back substitution fills y1 from N-1 down to 2.
      y1[num1] = d[num1];
      if (num1 > 2)
      {
        int num11 = num1 - 1;
        num2 = 2;
        for (; num2 <= num11; ++num2)
        {
          int index1 = N - num2;
          y1[index1] = d[index1] - c[index1] * y1[index1 + 1];
        }
      }
      // Rewrites each interval as y[i] and y[i+1] plus c and d weights of the hyperbolic basis, so
      // the curve passes through both nodes.
      for (int index1 = 1; index1 <= num1; ++index1)
      {
        index = index1 + 1;
        double num11 = a[index1] * (x[index] - x[index1]);
        double num12 = (y[index] - y[index1]) / (b[index1] - 1.0);
        c[index1] = num12 - num11 * (y1[index] + b[index1] * y1[index1]);
        d[index1] = -num12 + num11 * (y1[index1] + b[index1] * y1[index]);
        a[index1] = y[index1];
        b[index1] = y[index];
      }
    }

    /// <summary>
    /// Same count as GetPartabAnz over 1-based intervals 1..n-1, so t must have n+1 entries.
    /// </summary>
    private int GetPartabAnz2(int n, double[] t, double delt)
    {
      if (delt <= 0.0)
        return 0;
      int num = 0;
      for (int index = 1; index < n; ++index)
      {
        for (double num2 = t[index]; num2 < t[index + 1]; num2 += delt)
          ++num;
      }
      return num + 1;
    }

    /// <summary>
    /// Evaluates the exponential spline with u = (t - t[i])/(t[i+1] - t[i]) in [0,1): value =
    /// a*(1-u) + b*u + c*phi(1-u) + d*phi(u), where phi(u) = (sinh(p*u) - u*sinh(p))/(sinh(p) - p)
    /// is zero at u = 0 and u = 1. Returns 2 for a non-positive step and 3 when anzahl samples are
    /// written first.
    /// </summary>
    internal int SplExp_partab(
      int n,
      double delt,
      int anzahl,
      double[] t,
      double[] p,
      double[] ax,
      double[] bx,
      double[] cx,
      double[] dx,
      double[] ay,
      double[] by,
      double[] cy,
      double[] dy,
      double[] xtab,
      double[] ytab,
      out int lentab)
    {
      lentab = 0;
      if (delt <= 0.0)
        return 2;
      double num1 = 0.0;
      double num2 = 0.0;
      double num3 = 0.0;
      double num4 = 0.0;
      double num5 = 0.0;
      int index = 0;
      for (int index1 = 1; index1 < n; ++index1)
      {
        double num6;
        for (num1 = t[index1]; num1 < t[index1 + 1]; num1 += num6)
        {
          num2 = (num1 - t[index1]) / (t[index1 + 1] - t[index1]);
          num3 = 1.0 - num2;
          num4 = (Math.Sinh(p[index1] * num2) - num2 * Math.Sinh(p[index1])) / (Math.Sinh(p[index1]) - p[index1]);
          num5 = (Math.Sinh(p[index1] * num3) - num3 * Math.Sinh(p[index1])) / (Math.Sinh(p[index1]) - p[index1]);
          xtab[index] = ax[index1] * num3 + bx[index1] * num2 + cx[index1] * num5 + dx[index1] * num4;
          ytab[index] = ay[index1] * num3 + by[index1] * num2 + cy[index1] * num5 + dy[index1] * num4;
          int index2 = index + 1;
          num6 = delt;
          index = index2;
          if (index2 == anzahl)
          {
            lentab = index2;
            return 3;
          }
        }
      }
      // u = 1 on the last interval leaves only b, the final node's value.
      double num7 = 1.0;
      double num8 = 0.0;
      double num9 = (Math.Sinh(p[n - 1] * num7) - num7 * Math.Sinh(p[n - 1])) / (Math.Sinh(p[n - 1]) - p[n - 1]);
      double num10 = (Math.Sinh(p[n - 1] * num8) - num8 * Math.Sinh(p[n - 1])) / (Math.Sinh(p[n - 1]) - p[n - 1]);
      xtab[index] = ax[n - 1] * num8 + bx[n - 1] * num7 + cx[n - 1] * num10 + dx[n - 1] * num9;
      ytab[index] = ay[n - 1] * num8 + by[n - 1] * num7 + cy[n - 1] * num10 + dy[n - 1] * num9;
      int num11 = index + 1;
      lentab = num11;
      return 0;
    }

    /// <summary>
    /// Exponential-spline counterpart of CubicSpline on 1-based arrays: chord-length t, one SplExp
    /// fit for X and one for Y, then sampling every dStep.
    /// </summary>
    public bool CubicSpline2(
      Point3D[] vclInPkt,
      int nAnzInPkt,
      out Point3D[] vclOutPkt,
      out int nAnzOutPkt,
      bool bGeschlossen,
      double dStep,
      double dGewicht)
    {
      int length = nAnzInPkt;
      double[] x1 = new double[length + 1];
      double[] x2 = new double[length + 1];
      double[] y1 = new double[length + 1];
      double[] y11 = new double[length + 1];
      double[] p1 = new double[length + 1];
      double[] ssyA1 = new double[length + 1];
      double[] ssyB1 = new double[length + 1];
      double[] ssyC1 = new double[length + 1];
      double[] ssyD1 = new double[length + 1];
      double[] ssyA2 = new double[length + 1];
      double[] ssyB2 = new double[length + 1];
      double[] ssyC2 = new double[length + 1];
      double[] ssyD2 = new double[length + 1];
      double[] t = new double[length + 1];
      int lentab = 0;
      vclOutPkt = null;
      nAnzOutPkt = 0;
      if (length < 3)
        return false;
      for (int index = 0; index < length; ++index)
      {
        if (index == 0)
          t[1] = 0.0;
        else
          t[index + 1] = t[index] + vclInPkt[index].Distance2D(vclInPkt[index - 1]);
        x1[index + 1] = t[index + 1];
        x2[index + 1] = vclInPkt[index].X;
        p1[index + 1] = dGewicht;
        y1[index + 1] = 0.0;
      }
      // End slopes are dX/dt of the first and last chords; t[1] = 0 lets t[2] stand for the first
      // chord length.
      y1[1] = (x2[2] - x2[1]) / t[2];
      y1[length] = (x2[length] - x2[length - 1]) / (t[length] - t[length - 1]);
      this.SplExp(length, x1, x2, p1, y1, ssyA1, ssyB1, ssyC1, ssyD1);
      for (int index = 0; index < length; ++index)
      {
        x1[index + 1] = t[index + 1];
        x2[index + 1] = vclInPkt[index].Y;
        p1[index + 1] = dGewicht;
        y11[index + 1] = 0.0;
      }
      // y1 is reused for Y; SplExp reads only y1[1] and y1[N] and overwrites every interior entry,
      // so the values left from the X fit do not carry over.
      y1[1] = (x2[2] - x2[1]) / t[2];
      y1[length] = (x2[length] - x2[length - 1]) / (t[length] - t[length - 1]);
      this.SplExp(length, x1, x2, p1, y1, ssyA2, ssyB2, ssyC2, ssyD2);
      int partab2Anz = this.GetPartabAnz2(length, t, dStep);
      double[] ytab1 = new double[partab2Anz + 2];
      double[] ytab2 = new double[partab2Anz + 2];
      if (ytab1 == null || ytab2 == null)
      {
        this.m_strErrorMsg = string.Format("***Spline: not enough Memory ({0})", 1);
        return false;
      }
      this.SplExp_partab(length, dStep, partab2Anz, t, p1, ssyA1, ssyB1, ssyC1, ssyD1, ssyA2, ssyB2, ssyC2, ssyD2, ytab1, ytab2, out lentab);
      // The samples are X in ytab1 and Y in ytab2, with the first input point's Z on every output
      // point.
      double Z = vclInPkt[0].Z;
      vclOutPkt = new Point3D[lentab];
      for (int index = 0; index < lentab; ++index)
        vclOutPkt[index] = new Point3D(ytab1[index], ytab2[index], Z);
      nAnzOutPkt = lentab;
      return true;
    }
  }
}
