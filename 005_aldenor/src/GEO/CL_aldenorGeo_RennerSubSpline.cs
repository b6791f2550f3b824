/*
 * Fits a Renner subspline through 2D or 3D points and samples it at a fixed parameter step. The
 * subspline is a chain of cubic pieces that passes through every input point. RennerSpline copies
 * the points into a working matrix and calls RennerSpln, which computes unit tangents, parameter
 * lengths and cubic coefficients for each segment and may insert extra points to round corners.
 * RennerSpline then sums the segment lengths into a parameter axis and walks along it, calling
 * RennerWert at each step. RennerWert finds the segment with Intervall and evaluates it with
 * PolWert. The small vector helpers work on the first dim columns of rows in two-dimensional
 * arrays.
 */
#pragma warning disable CS0105 // Using directive appeared previously in this namespace
using System;
using System.Windows.Forms;
using aldenor.Matrix;

#pragma warning restore CS0105

namespace aldenor.GEO
{
    // Renner-Spline
    public class CL_aldenorGeo_RennerSubSpline
        {
              /// <summary>
              /// Returns false after a warning box if the fit fails; otherwise vclOutPkt holds
              /// nAnzOutPkt sampled points. Corner rounding is on only when dRundung lies strictly
              /// between 0 and 1. nDimension must be 2 or 3; with 2, every output Z is the Z of the
              /// first input point.
              /// </summary>
              public bool RennerSpline( Point3D[] vclInPkt, int nAnzInPkt,
                                        out Point3D[] vclOutPkt, out int nAnzOutPkt,
                                        bool bGeschlossen, double dStep, int nDimension, double dRundung)
              {
              int       nAnz;
              int       n;
              int       nmax;
              int       nErg;
              int       nIndex;

              nAnz = nAnzInPkt;
              // The working arrays get half as many spare rows again as there are input points,
              // because each rounded corner inserts one point; e.g. 10 input points give 15 rows.
              nmax = nAnzInPkt + nAnzInPkt/2;
              // n is the index of the last point, the form RennerSpln expects; it is passed by
              // reference and grows by one for each inserted corner point.
              n = nAnzInPkt - 1;

              double[,] dP = new double[nmax, nDimension];
              double[]  dT = new double[nmax];
              double[]  dInter = new double[nmax];
              double[,] dB = new double[nmax, nDimension];
              double[,] dC = new double[nmax, nDimension];
              double[,] dD = new double[nmax, nDimension];
              double[]  dS = new double[3];
              double[,] dp = new double[4, 3];

              nAnzOutPkt = 0;
              vclOutPkt = null;

              for( int k = 0; k < nAnz; k++)
                  {
                  dP[k,0] = vclInPkt[k].X;
                  dP[k,1] = vclInPkt[k].Y;
                  if( nDimension == 3)
                      dP[k,2] = vclInPkt[k].Z;
                  }

              // The limit passed is nmax-1, the highest row index; ecke_runden stops with code 4
              // once the last point index has reached it.
              nErg = RennerSpln(ref n, nmax-1, nDimension, ref dP, dRundung, dT, ref dB, ref dC, ref dD);
              // Recount after the fit: nAnz now includes any points inserted for corner rounding,
              // and dP holds their shifted positions.
              nAnz = n + 1;

              string csMsg = String.Empty;

              switch( nErg)
                  {
                  case 1:
                      csMsg = "RennerSpline: weniger als 5 Stützpunkte";
                      break;
                  case 2:
                      csMsg = "RennerSpline: Zwei aufeinanderfolgende Stützpunkte sind gleich";
                      break;
                  case 3:
                      csMsg = "RennerSpline: Speichermangel";
                      break;
                  case 4:
                      csMsg = "RennerSpline: zuwenig Platz fuer Eckenrundung";
                      break;
                  case 5:
                      csMsg = "RennerSpline: falsche Raumdimension";
                      break;
                  case 0:
                      break;
                  default:
                      csMsg = "RennerSpline: unbekannter Fehler";
                      break;
                  }

              // Any nonzero code stops before sampling, so the out values stay null and 0.
              if( nErg > 0)
                  {
                  MessageBox.Show( csMsg, "aldenorGeo - internal", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                  return false;
                  }

              // Stuetzstellen aufsummieren
              dInter[0] = 0.0;
              // dInter[k] is the spline parameter at knot k: the running sum of the segment
              // parameter lengths T, so dInter[nAnz-1] is the total.
              for( int k = 1; k < nAnz; k++)
                      dInter[k] = dInter[k-1] + dT[k-1];

              // The size allows one slot per full step over the whole range, one per knot
              // (snapping to a knot can add a sample) and one for the end.
              nAnzOutPkt = (int)(dInter[nAnz-1]/dStep) + nAnz + 1;
              vclOutPkt = new Point3D[nAnzOutPkt];
              nAnzOutPkt = 0;

              double  dZ = vclInPkt[0].Z;
              nIndex = 0;
              // Starting one step below zero makes the first sample land exactly at parameter 0.
              double  twert = -dStep;

              while( twert < dInter[nAnz-1])
                  {
                  twert = twert + dStep;
                  // When a step crosses the next knot, the sample is pulled back onto that knot so
                  // each knot is emitted, and later steps continue from there. Example: knots at
                  // 0, 2.5 and 5 with step 1 give the samples 0, 1, 2, 2.5, 3.5, 4.5 and 5.
                  if (twert > dInter[nIndex+1])
                      {
                      nIndex++;
                      twert = dInter[nIndex];
                      }
            
                  // RennerWert re-locates the segment by bisection when twert lies outside the
                  // segment that nIndex currently names.
                  RennerWert( nAnz-1, nDimension, ref nIndex, twert, dInter, dP, dB, dC, dD, dS, dp);
                  // Only the position in dS is used here; the derivatives written into dp are not
                  // read.
                  vclOutPkt[nAnzOutPkt++] = new Point3D( dS[0], dS[1], ( (nDimension == 3) ? dS[2] : dZ));
                  }

              return true;
              }


              //Notes: P   eingabe,  [0] ... [n]
              //       b, c, d   ausgabe, [0] ... [n-1]
              //       T   ausgabe, [0] ... [n-1]
              //
    private int RennerSpln( ref int n, int nmax, int dim,
                            ref double[,] P, double beta,
                            double[] T,
                            ref double[,] b, ref double[,] c, ref double[,] d)
              {
              // For each segment j, from P[j] to P[j+1], computes a cubic P[j] + b·x + c·x² + d·x³
              // over the parameter length T[j]. b[j] is the unit start tangent and q[j+1] the unit
              // end tangent. Each tangent blends the incoming and outgoing chords, weighted by how
              // sharply the neighbouring points bend. Returns 0, or an error code from 1 to 5 that
              // RennerSpline turns into a message.
              int     i, j, l = 0;
              int     j_n, i_j, n1;
              bool    flag;

              double  cor;
              double[,]   s = new double[4,3];
              double      t, u, v;
              double[]    help = new double[3];

              // At least five points (last index 4) are required, because each tangent looks two
              // chords back and two chords ahead.
              if (n < 4)    return 1;
              if (dim < 2 || dim > 3)    return 5;

              // Index des letzten Stuetzpunktes
              n1 = n;  	// const

              // Eckenrundung ?
              flag = beta > 0.0 && beta < 1.0;

              // Hilfsarrays erzeugen
              double[,] q = new double[nmax+1,dim];
              // r holds chord vectors shifted by two rows, r[j+2] = P[j+1] - P[j], plus two extra
              // chords before the first and after the last, so every point has two neighbours on
              // each side.
              double[,] r = new double[nmax+4,dim];

              if( q == null)
                  return 3;

              if( r == null)
                  return 3;

              // Tangenten-Vektoren der linearen Splines erzeugen
              for (j = 0; j < n1; j++)
                  {
                  j_n = dim;
                  while (j_n-- != 0)
                      r[j + 2, j_n] = P[j + 1, j_n] - P[j, j_n];

                  // Two equal consecutive points give a zero chord, which cannot be normalised, so
                  // the method returns code 2.
                  if (norm_max(r, j + 2, dim) < CL_aldenorMatrix.mach_eps())
                      return 2;
                  }

    int n_j;

              n_j = dim;
              while (n_j-- != 0)
                  help[n_j] = P[0, n_j] - P[n1, n_j];

              // If the first and last points coincide, the curve is treated as closed and the
              // extra chords wrap around. Otherwise two chords are extrapolated linearly at each
              // end, e.g. r[1] = 2·r[2] − r[3].
              if(  norm_max( help, dim) < CL_aldenorMatrix.mach_eps())
                  {
                  copy_vector(r, 0, r, n1,     0, dim);		// r[0] = r[-2]
                  copy_vector(r, 1, r, n1 + 1, 0, dim);		// r[1] = r[-1]
                  copy_vector(r, n1 + 2, r, 2, 0, dim);		// r[n + 2] = r[2]
                  copy_vector(r, n1 + 3, r, 3, 0, dim);		// r[n + 3] = r[3]
                  }

              else
                  {
                  for (j_n = 0; j_n < dim; j_n++)
                      {
                      r[0, j_n]      = 3.0*r[2, j_n    ] - 2.0*r[3, j_n];
                      r[1, j_n]      = 2.0*r[2, j_n    ] -     r[3, j_n];
                      r[n1 + 2, j_n] = 2.0*r[n1 + 1, j_n] -     r[n1, j_n];
                      r[n1 + 3, j_n] = 3.0*r[n1 + 1, j_n] - 2.0*r[n1, j_n];
                      }
                  }

              // Erzeuge Normalenvektoren zweier linearer Splines

              normieren(r, 0, s, 0, dim);
              normieren(r, 1, s, 1, dim);
              normieren(r, 2, s, 2, dim);
              // s is a sliding window of four unit chords. flaeche gives |sin| of the angle
              // between two unit vectors, so t is the bend at the point before the current one and
              // u the bend at the current point.
              t = flaeche(s, 0, s, 1, dim);
              u = flaeche(s, 1, s, 2, dim);

              // With rounding on, i..l is the range of point indices that may be rounded. For an
              // open curve this is 2..n-2, which keeps ecke_runden's reads of P[i-1] and P[i+2]
              // inside the data.
              if (flag)
                  {
                  i = 0;
                  l = 0;

                      if( norm_max( help, dim) < CL_aldenorMatrix.mach_eps())
                      {                                                                   // geschlossener Spline
                      normieren(r, 3, s, 3, dim);
                      v = flaeche(s, 2, s, 3, dim);
                      // A closed curve may have a corner exactly at the start point: straight on
                      // both sides but bent at P[0]. In that case points and chords are rotated by
                      // one, moving the corner to index n-1 where it can be rounded, and the t/u
                      // window shifts to match.
                      if (t + v < CL_aldenorMatrix.mach_eps() && u >= CL_aldenorMatrix.mach_eps())
                          {
                          for (j = -2; j <= n; j++)
                              {
                              if (j >= 0 && j < n)
                                  copy_vector(P, j, P, j + 1, 0, dim);

                              copy_vector(r, 2 + j, r, 2 + j + 1, 0, dim);
                              }
                          copy_vector(P, n, P, 0, 0, dim);
                          copy_vector(r, 2 + n + 1, r, 3, 0, dim);

                          for (i_j = 0; i_j < dim; i_j++)
                              {
                              cor = s[0, i_j];
                              for (j = 0; j < 3; j++)
                                  s[j,i_j] = s[j + 1,i_j];

                              s[3,i_j] = cor;
                              }

                          t = u;
                          u = v;
                          }

                      i = 1;
                      l = n - 1;
                      }

                  else 
                      {
                      i = 2;
                      l = n - 2;
                      }
                  }
              else
                  i = 0;

              // Main pass over every point j: v is the bend at P[j+1], so t, u and v are the bends
              // at P[j-1], P[j] and P[j+1].
              for (j = 0; j <= n; j++)
                  {
                  normieren(r, 2 + j + 1, s, 3, dim);
                  v = flaeche(s, 2, s, 3, dim);

                  double dd = v + t;
                  // When t and v are both about zero, the chords on each side of P[j] run straight
                  // and the blend weight t/(t+v) is undefined.
                  if (v + t < CL_aldenorMatrix.mach_eps())
                      {
                      // A real corner (u not zero) inside the allowed range is rounded by
                      // splitting P[j] in two. The window is then rebuilt and j is repeated for
                      // the first new point; l grows because every later index moved up by one.
                      if( flag && j >= i && j <= l && u >= CL_aldenorMatrix.mach_eps())
                          {
                          i_j = ecke_runden( ref n, nmax, dim, j, P, r, beta);
                          if (i_j != 0)    
                              return i_j;
    
                          normieren(r, 2 + j - 2, s, 0, dim);
                          normieren(r, 2 + j - 1, s, 1, dim);
                          normieren(r, 2 + j,     s, 2, dim);
                          t = flaeche(s, 0, s, 1, dim);
                          u = flaeche(s, 1, s, 2, dim);
        
                          l++;
                          j--;
                          }

                      else 
                          {
                          // Otherwise P[j] stays a kink: the tangent arriving at P[j] is the unit
                          // incoming chord, and the tangent leaving it is the unit outgoing chord.
                          copy_vector(q, j, s, 1, 0, dim);
                          if( j < n)
                              copy_vector(b, j, s, 2, 0, dim);
        
                          for( i_j = 0; i_j < dim; i_j++)
                              {
                              cor = s[0, i_j];
                              for (int k = 0; k < 3; k++)
                                  s[k,i_j] = s[k + 1,i_j];

                              s[3,i_j] = cor;
                              }

                          t = u;
                          u = v;
                          }
                      }

                  else 
                      {
                      // The weight is t/(t+v). If the previous point is straight (t = 0) the
                      // tangent is the incoming chord; if the next point is straight (v = 0) it is
                      // the outgoing chord; equal bends give the mean of the two chord vectors
                      // before normalising.
                      dd = t/(v + t);
                      i_j = dim;
                      while (i_j-- != 0)
                          // auf v, da r linear zwischen den Grenz-Normalenvektoren interpoliert werden soll
                          help[i_j] = r[2 + j - 1, i_j] + dd*(r[2 + j, i_j] - r[2 + j - 1, i_j]);

                      normieren(help, q, j, dim);
                      // At a smooth point, the start tangent of segment j equals the end tangent
                      // of segment j-1.
                      if (j < n)
                          copy_vector(b, j, q, j, 0, dim);

                      for( i_j = 0; i_j < dim; i_j++)
                          {
                          cor = s[0, i_j];
                          for (int k = 0; k < 3; k++)
                              s[k, i_j] = s[k + 1, i_j];

                          s[3, i_j] = cor;
                          }

                      t = u;
                      u = v;     
                      }
                  }

              // T[j] is the positive root of (16 − |h|²)T² + 12(r·h)T − 36|r|² = 0, where r is the
              // chord and h = b[j] + q[j+1]. Example: for a straight chord of length L with both
              // tangents along it, |h|² = 4 and r·h = 2L, so T = (−12L + 24L)/12 = L.
              for (j = 0; j < n; j++)
                  {
                  i_j = dim;
                  while (i_j-- != 0)
                      help[i_j] = b[j, i_j] + q[j + 1, i_j];

                  cor = 16.0 - norm22( help, dim);
                  double dSkal = 6.0*skalprod( r, 2 + j, help, dim);
                  double dNorm = 36.0*norm22(r, 2 + j, dim);

                  T[j] = (-dSkal + Math.Sqrt(dSkal*dSkal + cor*dNorm))/cor;
                  cor = 1.0/T[j];

                  i = 0;
                  while (i < dim)
                      {
                      // These c and d make the cubic end exactly at P[j+1] with derivative q[j+1]:
                      // at x = T, b·T + c·T² + d·T³ adds up to r, and b + 2c·T + 3d·T² equals
                      // q[j+1].
                      c[j, i] = (3.0*cor*r[2 + j, i] - 2.0*b[j, i] - q[j + 1, i])*cor;
                      d[j, i] = (help[i] - 2.0*cor*r[2 + j, i])*(cor*cor);
                      i++;
                      }
                  }

              return 0;
              }


              /// <summary>
              /// Squared Euclidean length of the first n entries of a row; the overload below does
              /// the same for a plain vector.
              /// </summary>
              double norm22(double[,] v, int nLine, int n)
              {
              double  a = 0.0;

              for (int i = 0; i < n; i++)
                  a = a + v[nLine, i]*v[nLine, i];

              return a;
              }

              double norm22(double[] v, int n)
              {
              double  a = 0.0;

              for (int i = 0; i < n; i++)
                  a = a + v[i]*v[i];

              return a;
              }

              /// <summary>
              /// Dot product of a matrix row with a vector, over n entries.
              /// </summary>
              double skalprod(double[,] v, int nLine, double[] w, int n)
              {
              double  a = 0.0;

              for (int i = 0; i < n; i++)
                  a = a + v[nLine, i]*w[i];

              return a;
              }

              /// <summary>
              /// Rounds the corner at point i by splitting it into two points. Rows i..n of P and
              /// their chords move up one; then the first copy moves back toward P[i-1] and the
              /// second forward toward P[i+2], each by beta times the shorter adjacent chord.
              /// Example: chords 10 and 4 long with beta 0.5 move both by 2, i.e. fractions 0.2 and
              /// 0.5. The three chords around the pair are recomputed and n grows by one; returns
              /// code 4 when n already equals nmax.
              /// </summary>
              int ecke_runden(ref int n, int nmax, int dim, int i, double[,] P, double[,] s, double beta)
              {
              double a, b, c, d;
              double[] help = new double[3];

              if (n == nmax)
                  return 4;

              copy_vector( s, 2 + n + 2, s, 2 + n + 1, 0, dim);

              for (int i_j = n; i_j >= i; i_j--)
                  {
                  copy_vector( P, i_j + 1, P, i_j, 0, dim);
                  copy_vector( s, 2 + i_j + 1, s, 2 + i_j, 0, dim);
                  }

              int dim_j = dim;
              while( dim_j-- != 0)
                  help[dim_j] = P[i, dim_j] - P[i - 1, dim_j];

              a = Math.Sqrt(norm22(help, dim));

              dim_j = dim;
              while( dim_j-- != 0)
                  help[dim_j] = P[i + 2, dim_j] - P[i + 1, dim_j];

              b = Math.Sqrt( norm22(help, dim));
              d = beta*Math.Min(a, b);		// extrahieren
              c = d/a;
              d = d/b;

              dim_j = dim;
              while( dim_j-- != 0)
                  {
                  P[i, dim_j] -= c*(P[i, dim_j] - P[i - 1, dim_j]);
                  P[i + 1, dim_j] += d*(P[i + 2, dim_j] - P[i + 1, dim_j]);
                  }

              for (int k = i - 1; k <= i + 1; k++)
                  {
                  dim_j = dim;
                  while( dim_j-- != 0)
                      s[2 + k, dim_j] = P[k + 1, dim_j] - P[k, dim_j];
                  }

              ++n;

              return 0;
              }

              /// <summary>
              /// Copies a row and scales it to unit length. A row shorter than mach_eps is copied
              /// unscaled, so a zero vector stays zero instead of being divided by zero.
              /// </summary>
              void normieren(double[,] s, int nLine1, double[,] s0, int nLine2, int n)
              {
              double  a = 0.0;
              int i = n;

              while (i-- != 0)
                  {
                  s0[nLine2, i] = s[nLine1, i];
                  a = a + s[nLine1, i]*s[nLine1, i];
                  }

              a = Math.Sqrt( a);
              if( a >= CL_aldenorMatrix.mach_eps())
                  {
                  i = n;
                  while( i-- != 0)
                      s0[nLine2, i] = s0[nLine2, i]/a;
                  }
              }

              void normieren(double[] s, double[,] s0, int nLine2, int n)
              {
              double  a = 0.0;
              int i = n;

              while (i-- != 0)
                  {
                  s0[nLine2, i] = s[i];
                  a = a + s[i]*s[i];
                  }

              a = Math.Sqrt( a);
              if( a >= CL_aldenorMatrix.mach_eps())
                  {
                  i = n;
                  while( i-- != 0)
                      s0[nLine2, i] = s0[nLine2, i]/a;
                  }
              }

              /// <summary>
              /// Largest absolute component (maximum norm); RennerSpln compares it with mach_eps to
              /// detect zero vectors.
              /// </summary>
              double norm_max(double[] vektor, int n)
              {
              double  c = 0.0;
              double  b;

              for (int k = 0; k < n; k++)
                  if ( (b = Math.Abs(vektor[k])) > c)
                      c = b;

              return c;
              }

              double norm_max(double[,] matrix, int nLine, int n)
              {
              double  c = 0.0;
              double  b;

              for (int k = 0; k < n; k++)
                  if ((b = Math.Abs(matrix[nLine,k])) > c)
                      c = b;

              return c;
              }

              double flaeche(double[] s, double[] t, int n)
              {
              double a;
              if (n == 2)
                  return Math.Abs(s[0]*t[1] - s[1]*t[0]);

              a = s[0]*t[0] + s[1]*t[1] + s[2]*t[2];
              return Math.Sqrt(1.0 - a*a);
              }

              /// <summary>
              /// |sin| of the angle between two unit rows: the absolute 2D cross product, or in 3D
              /// sqrt(1 − cos²) from the dot product, clamped at zero in case rounding pushes cos²
              /// slightly above 1.
              /// </summary>
              double flaeche(double[,] s, int nZeile1, double[,] t, int nZeile2, int n)
              {
              double  a;

              if( n == 2)
                  return Math.Abs( s[nZeile1, 0]*t[nZeile2, 1] - s[nZeile1, 1]*t[nZeile2, 0]);

              a = s[nZeile1, 0]*t[nZeile2, 0] + s[nZeile1, 1]*t[nZeile2, 1] + s[nZeile1, 2]*t[nZeile2, 2];
              return Math.Sqrt( Math.Max( 0.0, 1.0 - a*a));
              }

              /// <summary>
              /// Copies columns from nStart up to but not including nCount; every call in this
              /// class passes 0 and dim.
              /// </summary>
              void copy_vector(double[,] dZiel, int nToLine, double[,] dQuelle, int nFromLine, int nStart, int nCount)
              {
              for (int i = nStart; i < nCount; i++)
                  dZiel[nToLine, i] = dQuelle[nFromLine, i];
              }

          /// <summary>
          /// Evaluates the spline at parameter twert, searching by bisection only when twert leaves
          /// the segment nIndex names, so calls in rising order reuse the index. s receives the
          /// point. For each coordinate i, ds[0,i] holds the value and ds[1..3,i] the first three
          /// derivatives.
          /// </summary>
          internal void RennerWert( int n, int dim, ref int  nIndex, double twert, double[] t, double[,] a, double[,] b, double[,] c, double[,] d, double[] s, double[,] ds)
              {
              double[]    dp_i = new double[3];

              if (twert < t[nIndex] || twert >= t[nIndex+1])
                  nIndex = Intervall( n, twert, t);

              int i = dim;
              while (i-- != 0)
                  {
                  s[i] = PolWert(twert - t[nIndex], a[nIndex,i], b[nIndex,i], c[nIndex,i], d[nIndex,i], dp_i);

                  ds[0,i] = s[i];
                  for (int j = 1; j < 4; j++)
                      ds[j,i] = dp_i[j - 1];
                  }
              }

              /// <summary>
              /// Horner evaluation of a + b·x + c·x² + d·x³. dp receives the first, second and
              /// third derivatives: 3d·x² + 2c·x + b, 6d·x + 2c, and 6d.
              /// </summary>
              double PolWert(double x, double a, double b, double c, double d, double[] dp)
              {
              double bb, ccc, dd;
              dd = 3.0*d;
              bb = 2.0*c;
              ccc = 2.0*dd;

              dp[0] = (dd*x + bb)*x + b;
              dp[1] = ccc*x + bb;
              dp[2] = ccc;

              return ((d*x + c)*x + b)*x + a;
              }

              /// <summary>
              /// Bisection over ascending knots x[0..n]: returns the segment whose start is at or
              /// below xwert, kept within 0..n-1. Values below x[0] give 0, and values at or beyond
              /// x[n] give n-1. The loop head reads (ivon + n) &gt;&gt; 1, since + binds tighter
              /// than &gt;&gt;.
              /// </summary>
              int Intervall( int n, double xwert, double[] x)
              {
              int  ivon = 0;

              for( int i = ivon + n >> 1; i != ivon; i = ivon + n >> 1)
                  {
                  if (xwert < x[i])
                      n = i;
                  else 
                      ivon = i;
                  }

              return ivon;
              }
    }
}
